/*
 * Sets only the sample rate and portion size, with a default of 8000 samples per second; bits per
 * sample and channels stay zero.
 */
namespace Gardalor.OutputSound
{
    public class G711AOutputSoundCodec : OutputSoundCodec
    {
        public G711AOutputSoundCodec()
        {
            _samplesRate = 8000;
        }

        public G711AOutputSoundCodec(int samplesRate, int desiredCompressedPortionSize = 0)
        {
            _samplesRate = samplesRate;
            _desiredCompressedPortionSize = desiredCompressedPortionSize;
        }
    }
}
