namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Перечислимый тип записи, в коротой задаются возможности устройства
    /// </summary>
    public struct RTFR_Capabilities
    {
        /// <summary>
        /// методы работы устройства с потоками (видеопотоками, архивом, детекцией движения, IO-событиями, звуком) и управления ими(стартом и остановом)
        /// </summary>
        public ChannelStreamTypes SupportedStreamTypes;
        /// <summary>
        /// перечень параметров потока для изменения его атрибутов
        /// </summary>
        public DeviceParameters[] SupportedExtraParameters;
        /// <summary>
        /// перечень параметров работы устройства с видеопотоками и их настройка
        /// </summary>
        public DeviceParameters[] SupportedDeviceParameters;
    };
}
