using System.ComponentModel;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Перечислимый тип задаёт сетевые протоколы подключения к серверу устройства
    /// </summary>
    public enum NetworkConnectionTypes
    {
        /// <summary>
        /// HTTP
        /// </summary>
        [Description("HTTP")]
        HTTP = 1,
        /// <summary>
        /// TCP
        /// </summary>
        [Description("TCP")]
        TCP,
        /// <summary>
        /// UDP
        /// </summary>
        [Description("UDP")]
        UDP,
        /// <summary>
        /// RTP over HTTP
        /// </summary>
        [Description("RTP over HTTP")]
        RTPoverHTTP,
        /// <summary>
        /// RTP over TCP
        /// </summary>
        [Description("RTP over TCP")]
        RTPoverTCP,
        /// <summary>
        /// RTP over UDP
        /// </summary>
        [Description("RTP over UDP")]
        RTPoverUDP
    };
}
