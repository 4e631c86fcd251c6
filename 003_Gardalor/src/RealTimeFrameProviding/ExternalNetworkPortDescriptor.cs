using System.Net.Sockets;
using Gardalor.Util;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Every property has a private setter, so a descriptor cannot change after construction.
    /// </summary>
    public class ExternalNetworkPortDescriptor
    {
        #region Properties

        /// <summary>
        /// Получает тип протокола порта
        /// </summary>
        public ProtocolType ProtocolType { get; private set; }

        /// <summary>
        /// Получает тип сетевого порта
        /// </summary>
        public NetworkPortType PortType { get; private set; }

        /// <summary>
        /// Получает рекомендуемое значение порта
        /// </summary>
        public int DefaultValue { get; private set; }

        /// <summary>
        /// Получает ссылку на ключ локализованного имени порта
        /// </summary>
        public string NameLocalizationKey { get; private set; }

        /// <summary>
        /// Получает ссылку на ключ локализованного комментария к порту
        /// </summary>
        public string CommentLocalizationKey { get; private set; }

        #endregion Properties

        /// <summary>
        /// Creates a new instance of the ExternalNetworkPortDescriptor class
        /// </summary>
        /// <param name="defaultValue">Рекомендованное значение порта</param>
        /// <param name="localizedNameKey">Ключ локализации имени порта</param>
        /// <param name="localizedCommentKey">Ключ локализации комментария к порту</param>
        /// <param name="portType">Тип порта</param>
        /// <param name="protocolType">Тип протокола порта</param>
        public ExternalNetworkPortDescriptor(int defaultValue, string localizedNameKey, string localizedCommentKey = null, NetworkPortType portType = NetworkPortType.Remote, ProtocolType protocolType = ProtocolType.Tcp)
        {
            // Only the default port and the name key are required. The comment key defaults to
            // null, the type to Remote and the protocol to Tcp. The port value is not
            // range-checked.
            DefaultValue = defaultValue;
            NameLocalizationKey = localizedNameKey;
            CommentLocalizationKey = localizedCommentKey;
            PortType = portType;
            ProtocolType = protocolType;
        }
    }
}
