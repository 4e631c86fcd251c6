namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Перечисление задаёт номера сетевых портов устройства
    /// </summary>
    public enum DefaultNetworkPort
    {
        /// <summary>
        /// Порт для медиа-данных
        /// </summary>
        Media,

        /// <summary>
        /// Порт для управляющих команд
        /// </summary>
        Control,

        /// <summary>
        /// Порт для приёма событий
        /// </summary>
        Events

    };
}
