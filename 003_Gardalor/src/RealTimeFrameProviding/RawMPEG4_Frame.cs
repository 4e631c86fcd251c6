using System;

namespace Gardalor.RealTimeFrameProviding
{
    [Serializable]
    public abstract class RawMPEG4_Frame : RawVideoFrame
    {
    }

    [Serializable]
    public class RawMPEG4_I_Frame : RawMPEG4_Frame
    {
        /// <summary>
        /// Leaves Data and SpecInitData null.
        /// </summary>
        public RawMPEG4_I_Frame()
        {
        }

        /// <summary>
        /// Создает фрйм на основе массива байт, где содержится фрейм без заголовка и признака.
        /// </summary>
        /// <param name="refBytes"></param>
        public RawMPEG4_I_Frame(IReferencedBytes refBytes)
        {
            Data = refBytes.CreateReusableArray();
        }

        /// <summary>
        /// MPEG-4 spec config data
        /// </summary>
        public byte[] SpecInitData;
    }

    [Serializable]
    public class RawMPEG4_P_Frame : RawMPEG4_Frame
    {
        /// <summary>
        /// Leaves Data null.
        /// </summary>
        public RawMPEG4_P_Frame()
        {
        }

        /// <summary>
        /// Создает фрйм на основе массива байт, где содержится фрейм без заголовка и признака.
        /// </summary>
        /// <param name="refBytes"></param>
        public RawMPEG4_P_Frame(IReferencedBytes refBytes)
        {
            Data = refBytes.CreateReusableArray();
        }
    }
}
