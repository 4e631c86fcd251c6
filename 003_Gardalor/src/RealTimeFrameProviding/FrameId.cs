/*
 * Identifies a frame by its session Guid and its sequence number. It packs both into a 24-byte
 * array and reads them back, and it compares and hashes by both fields.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
	[Serializable]
	public struct FrameId
	{
		public const int Len=24;
		/// <summary>
		/// сгенерированый Guid сеанса получения кадров
		/// </summary>
		public System.Guid SeqId;
		/// <summary>
		/// порядковый номер кадра в сеансе, считая от 0 
		/// </summary>
		public long NumInSeq;

		/// <summary>
		/// Bytes 0–7 hold NumInSeq in the byte order BitConverter uses and bytes 8–23 hold the
		/// Guid, so Len is 8 + 16.
		/// </summary>
		public byte[] ToByteArray()
		{
			byte[] bytes = new byte[Len];
			System.Buffer.BlockCopy(BitConverter.GetBytes(NumInSeq),0,bytes,0,8);
			System.Buffer.BlockCopy(SeqId.ToByteArray(),0,bytes,8,16);
			return bytes;
		}

		/// <summary>
		/// Reads the same layout starting at offset, so bytes must contain at least offset + 24
		/// bytes.
		/// </summary>
		public void FromByteArray(byte[] bytes, int offset)
		{
			NumInSeq = System.BitConverter.ToInt64(bytes,offset);
			byte[] guidBytes = new byte[16];
			System.Buffer.BlockCopy(bytes,offset+8,guidBytes, 0, 16);
			SeqId =	new System.Guid(guidBytes);
		}

		public bool Equals(FrameId comparedId)
		{
			return SeqId.Equals(comparedId.SeqId) && NumInSeq==comparedId.NumInSeq;
		}

		public override bool Equals(object obj)
		{
			if(obj==null || !(obj is FrameId))
				return false;
			FrameId comparedId = (FrameId)obj;
			return Equals(comparedId);
		}

		public static bool operator == (FrameId fr1, FrameId fr2)
		{
			return fr1.Equals(fr2);
		}

		public static bool operator != (FrameId fr1, FrameId fr2)
		{
			return !(fr1==fr2);
		}

		public override int GetHashCode()
		{
			return NumInSeq.GetHashCode() ^ SeqId.GetHashCode();
		}

		/// <summary>
		/// Has an all-default Guid and NumInSeq 0, so it is equal to default(FrameId).
		/// </summary>
		public static FrameId Empty
		{
			get
			{
				return new FrameId();
			}
		}
	}
}
