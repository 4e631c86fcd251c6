/*
 * All three constructors fill only the sample rate and portion size, and the rate defaults to
 * 8000.
 */
namespace Gardalor.OutputSound
{
    public class IMAOutputSoundCodec : OutputSoundCodec
    {
        public IMAOutputSoundCodec()
        {
            _samplesRate = 8000;
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, not this one; the
        /// result is the same.
        /// </summary>
        public IMAOutputSoundCodec(int desiredCompressedPortionSize = 0)
        {
            _samplesRate = 8000;
            _desiredCompressedPortionSize = desiredCompressedPortionSize;
        }

        public IMAOutputSoundCodec(int samplesRate, int desiredCompressedPortionSize)
        {
            _samplesRate = samplesRate;
            _desiredCompressedPortionSize = desiredCompressedPortionSize;
        }
    }
}
