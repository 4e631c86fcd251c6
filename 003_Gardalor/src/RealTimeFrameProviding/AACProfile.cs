using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Профиль AAC-кодека. Нужен для аудио кадров
    /// </summary>
    [Serializable]
    public enum AACProfile
    {
        /// <summary>
        /// Main
        /// </summary>
        MAIN = 1,
        /// <summary>
        /// LC - Low Complexity (for low bitrates)
        /// </summary>
        LC,
        /// <summary>
        /// SSR - Scalable Sampling Rate
        /// </summary>
        SSR,
        /// <summary>
        /// LTP - Long Term Prediction
        /// </summary>
        LTP
    }
}
