/*
 * A G7221 sound frame that is always mono with 16 bits per sample, taking its sample rate and
 * bitrate from the caller. Data wraps either referenced bytes or a plain array.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class RawG7221Frame : RawSoundFrame
    {

        public RawG7221Frame()
        { }

        public RawG7221Frame(IReferencedBytes refBytes, int samplesrate, int bitrate)
        {
            this.Data = refBytes.CreateReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = bitrate;
        }

        public RawG7221Frame(byte[] data, int samplesrate, int bitrate)
        {
            this.Data = data.AsReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = bitrate;
        }

        /// <summary>
        /// Example: a bitrate of 24000 gives 24000 / 50 / 8 = 60; integer division truncates any
        /// remainder.
        /// </summary>
        public static int Granularity(int bitrate)
        {            
            return bitrate / 50 / 8;
        }
    }
}
