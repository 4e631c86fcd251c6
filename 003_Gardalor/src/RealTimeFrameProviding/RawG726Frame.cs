/*
 * A G726 sound frame that records a bit order alongside its bitrate. The four constructors differ
 * only in taking referenced bytes or a plain array, and in an optional sample rate that otherwise
 * is 8000. Each sets 16 bits per sample and one channel.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public class RawG726Frame : RawSoundFrame
    {
        /// <summary>
        /// Порядок битов
        /// </summary>
        GBitOrder bitOrder;

        /// <summary>
        /// Leaves every field at its default, including the bit order and Data.
        /// </summary>
        public RawG726Frame()
        { }

        public RawG726Frame(IReferencedBytes refBytes, int bitrate, GBitOrder bitorder, int samplesrate)
        {
            this.Data = refBytes.CreateReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = bitrate;
            this.bitOrder = bitorder;            
        }
        public RawG726Frame(IReferencedBytes refBytes, int bitrate, GBitOrder bitorder)
        {
            this.Data = refBytes.CreateReusableArray();
            this.samplesRate = 8000;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = bitrate;
            this.bitOrder = bitorder;
        }

        public RawG726Frame(byte[] data, int bitrate, GBitOrder bitorder)
        {
            this.Data = data.AsReusableArray();
            this.samplesRate = 8000;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = bitrate;
            this.bitOrder = bitorder;            
        }

        public RawG726Frame(byte[] data, int bitrate, GBitOrder bitorder, int samplesrate)
        {
            this.Data = data.AsReusableArray();
            this.samplesRate = samplesrate;
            this.bitsPerSample = 16;
            this.channels = 1;
            this.bitrate = bitrate;
            this.bitOrder = bitorder;
        }

        /// <summary>
        /// биты в порядке MSB.
        /// </summary>
        public GBitOrder BitOrder
        {
            get { return bitOrder; }
            // The setter lets a frame's bit order change after construction.
            set {bitOrder = value; }
        }

        /// <summary>
        /// The granularity is a fixed 8 whatever the bitrate, unlike RawG7221Frame, where it
        /// depends on the bitrate.
        /// </summary>
        public static int Granularity()
        { return 8; }
    }
}
