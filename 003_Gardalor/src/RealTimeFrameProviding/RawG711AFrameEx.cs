/*
 * Sound frame for G.711A data with a caller-chosen sample rate and channel count. Each data-taking
 * constructor wraps the bytes as the frame's reusable Data and fixes bitsPerSample at 16 and
 * bitrate at 64000.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
	/// <summary>
	/// Сжатый, переменная sample rate, 8 бит, одноканальный, закодированный по алгоритму G.711A
	/// </summary>
	[Serializable]
	public class RawG711AFrameEx : RawSoundFrame
	{
		#region construction

		public RawG711AFrameEx()
		{
		}

		/// <summary>
		/// Delegates to the three-argument byte[] constructor with one channel.
		/// </summary>
		public RawG711AFrameEx(byte[] data, int samplesRate): this(data, samplesRate, 1)
		{
		}

        /// <summary>
        /// Takes its Data from IReferencedBytes.CreateReusableArray instead of wrapping a plain
        /// array.
        /// </summary>
        public RawG711AFrameEx(IReferencedBytes refBytes, int samplesRate, int channels)
        {
            this.Data = refBytes.CreateReusableArray();

            this.samplesRate = samplesRate;
            bitsPerSample = 16;
            this.channels = channels;

            bitrate = 64000;
        }

        public RawG711AFrameEx(byte[] data, int samplesRate, int channels)
        {
            this.Data = data.AsReusableArray();

            this.samplesRate = samplesRate;
            bitsPerSample = 16;
            this.channels = channels;

            bitrate = 64000;
        }        

		#endregion

		public static int Granularity()
		{
            return 80;
		}
	}
}
