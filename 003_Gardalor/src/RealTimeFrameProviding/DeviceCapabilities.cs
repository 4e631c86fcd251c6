using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Возможности устройства (могут различаться у отдельных девайсов, в зависимости от прошивки версии и т.п.)
    /// </summary>
    [Serializable]
    public class DeviceCapabilities
    {
        /// <summary>
        /// Версия прошивки устройства
        /// </summary>
        public readonly string FirmwareVersion;
        /// <summary>
        /// FirmwareVersion is readonly and is set only here, so an instance never changes after
        /// construction.
        /// </summary>
        public DeviceCapabilities(string firmwareVersion)
        {
            FirmwareVersion = firmwareVersion;
        }
    }
}
