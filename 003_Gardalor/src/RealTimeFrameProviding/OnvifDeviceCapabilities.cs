using Gardalor.Config;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Возможности Onvif Device
    /// </summary>
    [System.Serializable]
    public class OnvifDeviceCapabilities
    {
        /// <summary>
        /// Конфигурации видеопотоков вида H264.
        /// </summary>
        public OnvifVideoConfiguration H264Configuration;
        /// <summary>
        /// Конфигурации видеопотоков вида Mpeg4.
        /// </summary>
        public OnvifVideoConfiguration Mpeg4Configuration;
        /// <summary>
        /// Each configuration stays null until it is filled in.
        /// </summary>
        public OnvifVideoConfiguration MjpegConfiguration;

        /// <summary>
        /// Флаг альтернативного подключения в мультиканальном режиме
        /// </summary>
        public bool AlternativeStreamInMultiChannelMode;

        /// <summary>
        /// Флаг поддержки обмена звуковой информацией.
        /// </summary>
        public bool SupportsAudio;

        /// <summary>
        /// Флаг поддержки PTZ
        /// </summary>
        public bool SupportPtz;

        /// <summary>
        /// Количество каналов на одном устройствм.
        /// </summary>
        public int ChannelsCount;

        /// <summary>
        /// Any format other than H264 and MPEG4_Part2 falls through to the MJPEG configuration,
        /// which may be null.
        /// </summary>
        public OnvifVideoConfiguration GetVideoConfigurationByFormat(VideoStreamFormats format)
        {
            if ( format == VideoStreamFormats.H264 )
                return H264Configuration;
            else if (format == VideoStreamFormats.MPEG4_Part2)
                return Mpeg4Configuration;
            return MjpegConfiguration;
        }
    }
}
