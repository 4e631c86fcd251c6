using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Перечислимый тип, задающий возможности сервиса работы с камерами
    /// </summary>
    [Flags]
    public enum DevType_Capabilities : ulong
    {
        /// <summary>
        /// Определяет, поддерживает ли сервис работу просто с устройствами, подключёнными к нему
        /// </summary>
        SupportsCameras = 1,
        /// <summary>
        /// Определяет, поддерживает ли сервис работу как с видеокамерами, так и с любыми другими устройствами, подключёнными к ним
        /// </summary>
        SupportsCamerasAndServers = 1 << 1,
        /// <summary>
        /// Определяет, поддерживает ли сервис второй поток видеокамеры
        /// </summary>
        SupportsAlternativeVideoStream = 1 << 2,
        /// <summary>
        /// Определяет, являются ли параметры кадра камеры независимыми от формата видеопотока 
        /// (например, способ установки разрешения в jpeg камере, которой может быть независим от формата видеопотока)
        /// </summary>
        DeviceParametersFormatIndependent = 1 << 3,
        /// <summary>
        /// устройство поддерживает работу с видеоархивом
        /// </summary>
        DeviceSupportsArchive = 1 << 4,
        /// <summary>
        /// устройство поддерживает показ кадров видеоархива в обратном порядке
        /// </summary>
        DeviceSupportsBackwardDirectionInArchive = 1 << 5,
        /// <summary>
        /// устройство поддерживает только аудио/видео сжатие потока (видеорегистратор)
        /// </summary>
        DeviceIsDvr = 1 << 6,
        /// <summary>
        /// устройство нумерует свои подключённые камеры с единицы
        /// </summary>
        ServerStartChannelFromOne = 1 << 7,
        /// <summary>
        /// метод получения возможностей устройства имеет смысл
        /// </summary>
        GettingCapabilitiesSupports = 1 << 8,
        /// <summary>
        /// Устройство использует SD-карты
        /// </summary>
        SupportsSDCards = 1 << 11,
        /// <summary>
        /// Устройство имеет видеодатчик с увеличенным углом захвата
        /// </summary>
        SupportsPanoramicCameras = 1 << 12,
        /// <summary>
        /// Устройство поддерживает PTZ-управление
        /// </summary>
        SupportsPtz = 1 << 13,
        /// <summary>
        /// Устройство поддерживает управление цифровыми выходами
        /// </summary>
        SupportsDigitalOutputs = 1 << 14,
        /// <summary>
        /// Устройство поддерживает управление очистителем
        /// </summary>
        SupportsWasherAdjusting = 1 << 15,
        /// <summary>
        /// Устройство использует практику отдельного подключения сетевых портов (медиа, команды, события) 
        /// (установление соединения по другим портам, отличным от того, по которому осуществлена первоначальная авторизация)
        /// </summary>
        ExternalNetworkPortsRequired = 1 << 16
    };
}
