/*
 * A GSM AMR frame with a fixed format of 8000 samples per second, 16 bits, mono and a bitrate of
 * 0; the constructors differ only in the data source.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class RawGSMAMRFrame : RawSoundFrame
    {

        public RawGSMAMRFrame()
        { }

        public RawGSMAMRFrame(IReferencedBytes refBytes)
        {
            this.Data = refBytes.CreateReusableArray();
            this.samplesRate = 8000;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = 0;
        }

        public RawGSMAMRFrame(byte[] data)
        {
            this.Data = data.AsReusableArray();
            this.samplesRate = 8000;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = 0;
        }

        /// <summary>
        /// The granularity is a constant 33, independent of any frame field.
        /// </summary>
        public static int Granularity()
        {
            return 33;
        }
    }
}
