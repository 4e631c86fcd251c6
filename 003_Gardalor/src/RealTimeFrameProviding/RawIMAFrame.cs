/*
 * An IMA sound frame whose caller sets the sample rate, bits per sample and channels, while the
 * bitrate stays at its default of zero. Data comes from referenced bytes or wraps a plain array.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class RawIMAFrame : RawSoundFrame
    {
        public RawIMAFrame()
        { }

        public RawIMAFrame(IReferencedBytes refBytes, int samplesrate, int bitspersample, int channels)
        {
            this.Data = refBytes.CreateReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = bitspersample;
            this.channels = channels;
        }

        public RawIMAFrame(byte[] data, int samplesrate, int bitspersample, int channels)
        {
            this.Data = data.AsReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = bitspersample;
            this.channels = channels;
        }
    }
}
