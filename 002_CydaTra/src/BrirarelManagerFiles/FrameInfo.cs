using System;

namespace CydaTra.BrirarelManagerFiles
{
    /// <summary>
    /// Кадр, принятый от сервера: данные, тип содержимого, запрос и время кадра
    /// </summary>
    public class FrameInfo
    {
        public Guid ChannelId { get; set; }

        public Guid QueryId { get; set; }

        public string ContentType { get; set; }

        public byte[] Frame { get; set; }

        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Время приёма кадра (UTC)
        /// </summary>
        public DateTime Received { get; set; }

        public bool IsArchive { get; set; }

        public bool IsMjpegFrame()
        {
            // Case-insensitive substring match, so "image/jpeg" counts. A null ContentType is
            // never MJPEG.
            return ContentType != null && ContentType.ToLower().Contains("jpeg");
        }

        public bool IsIndependentFrame()
        {
            // Every MJPEG frame decodes on its own. Other types count only when marked "i-frame".
            // Queue trimming cuts only at such frames.
            return IsMjpegFrame() || (ContentType != null && ContentType.ToLower().Contains("i-frame"));
        }
    }

    /// <summary>
    /// Звуковой кадр (G.711u)
    /// </summary>
    public class SoundFrameInfo : FrameInfo
    {
    }
}
