/*
 * Sound frame for G.729A data at a fixed 8000 samples per second, one channel, 16 bits per sample
 * and a bitrate of 8000. The parameterless constructor sets none of these fields.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
	[Serializable]
	public class RawG729AFrame : RawSoundFrame
	{
		#region construction

		public RawG729AFrame()
		{
		}

		public RawG729AFrame(byte[] data)
		{
			this.Data = data.AsReusableArray();

			samplesRate = 8000;
			bitsPerSample = 16;
			channels = 1;

			bitrate = 8000;
		}

        /// <summary>
        /// Applies the same settings, with Data created from IReferencedBytes.
        /// </summary>
        public RawG729AFrame(IReferencedBytes refBytes)
        {
            this.Data = refBytes.CreateReusableArray(); 

            samplesRate = 8000;
            bitsPerSample = 16;
            channels = 1;

            bitrate = 8000;
        }

		#endregion

		public static int Granularity()
		{
            return 10;
		}
	}
}
