using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Кадр в MJPEG формате
    /// </summary>
    [Serializable]
    public class RawMJPEGFrame : RawVideoFrame
    {
        /// <summary>
        /// конструктор
        /// </summary>
        public RawMJPEGFrame()
        {
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="refBytes">данные</param>
        public RawMJPEGFrame(IReferencedBytes refBytes)
        {
            // The data comes from the referenced bytes. No format fields are set for MJPEG frames
            // here.
            Data = refBytes.CreateReusableArray();
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="data">данные</param>
        public RawMJPEGFrame(byte[] data)
        {
            Data = data.AsReusableArray();
        }
    }

    /// <summary>
    /// N-кадр в MJPEG формате
    /// </summary>
    [Serializable]
    public class RawNMJPEGFrame : RawMJPEGFrame
    {
        /// <summary>
        /// конструктор
        /// </summary>
        public RawNMJPEGFrame()
        {
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="data">данные</param>
        public RawNMJPEGFrame(IReferencedBytes data)
        {
            // RawNMJPEGFrame has only this referenced-bytes constructor, with no byte array
            // overload.
            Data = data.CreateReusableArray();
        }
    }
}
