using System;

namespace Gardalor.RealTimeFrameProviding
{
	/// <summary>
	/// Сжатый, 8 кГц, 8 бит, одноканальный, закодированный по алгоритму G.711A
	/// </summary>
	[Serializable]
	public class RawG711AFrame : RawSoundFrame
	{
		#region construction

		public RawG711AFrame()
		{
		}

		public RawG711AFrame(byte[] data)
		{
			this.Data = data.AsReusableArray();

			// These values are fixed, so every frame of this type reports the same format whatever
			// the data length.
			samplesRate = 8000;
			bitsPerSample = 16;
			channels = 1;

			bitrate = 64000;
		}

		#endregion

		public static int Granularity()
		{
            return 80;
		}
	}
}
