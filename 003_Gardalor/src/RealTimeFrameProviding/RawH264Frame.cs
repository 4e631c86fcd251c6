using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// базовый класс для кадров H264
    /// </summary>
    [Serializable]
    public abstract class RawH264Frame : RawVideoFrame
    {
        /// <summary>
        /// The class is abstract, so only a concrete H264 frame type can be created.
        /// </summary>
        public RawH264Frame()
        {
        }

        public RawH264Frame(byte[] data)
        {
            Data = data.AsReusableArray();
        }
    }
}
