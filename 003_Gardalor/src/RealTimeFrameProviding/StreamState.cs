using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Состояние потока устройства
    /// </summary>
    [Serializable]
    public enum StreamState
    {
        /// <summary>
        /// приостановленное состояние
        /// </summary>
        Stopped = 1,
        /// <summary>
        /// активное состояние
        /// </summary>
        Active,
        /// <summary>
        /// прекращение работы сервиса по обслуживанию потоков реального времени
        /// </summary>
        NoConnection
    };
}
