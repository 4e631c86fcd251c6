using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Параметры, которые можно устанавливать устройствам. Перечисляемое значение используется также как
    /// битовая маска для определения возможностей устройств.
    /// Например, если устройство поддерживает установку разрешения и частоты кадров в второстепенном потоке,
    /// то в параметре capabilities соответствующего структуры будет установлен (OR) бит, отвечающий
    /// за параметры разрешения и частоты кадров
    /// </summary>
    [Flags]
    public enum DeviceParameters : ulong
    {
        /// <summary>
        /// отсутствующие параметры
        /// </summary>
        Null = 0,
        /// <summary>
        /// разрешение кадра
        /// </summary>
        Resolution = 1,
        /// <summary>
        /// частота кадров
        /// </summary>
        FramesPerSecond = 1 << 1,
        /// <summary>
        /// степень компрессии видеопотока
        /// </summary>
        Compression = 1 << 2,
        /// <summary>
        /// все доступные параметры
        /// </summary>
        All = Resolution | FramesPerSecond | Compression
    };

}
