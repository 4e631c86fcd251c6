/*
 * Configures a G711u output codec through inherited fields: 8000 samples per second by default, or
 * a given rate and an optional compressed portion size.
 */
namespace Gardalor.OutputSound
{
    /// <summary>
    /// Звуковой кодек G711u
    /// </summary>
    public class G711UOutputSoundCodec : OutputSoundCodec
    {
        public G711UOutputSoundCodec() { _samplesRate = 8000; }

        public G711UOutputSoundCodec(int samplesRate, int desiredCompressedPortionSize = 0)
        {
            _samplesRate = samplesRate;
            _desiredCompressedPortionSize = desiredCompressedPortionSize;
        }
    }
}
