/*
 * The caller sets all four base fields: sample rate, bits per sample, channels and desired portion
 * size, which defaults to 0.
 */
namespace Gardalor.OutputSound
{
    public class PCMOutputSoundCodec : OutputSoundCodec
    {
        public PCMOutputSoundCodec(int samplesRate, int bitsPerSample, int channels, int desiredCompressedPortionSize = 0)
        {
            _samplesRate = samplesRate;
            _bitsPerSample = bitsPerSample;
            _channels = channels;
            _desiredCompressedPortionSize = desiredCompressedPortionSize;
        }
    }
}
