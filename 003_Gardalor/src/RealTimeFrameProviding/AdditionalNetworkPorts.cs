using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Сетевые порты подключения к устройству
    /// </summary>
    [Serializable]
    [Obsolete("Устарело от 21.01.2014. Используется для совместимости")]
    public struct AdditionalNetworkPorts
    {
        /// <summary>
        /// порт для подключения потоковых данных (видео, аудио)
        /// </summary>
        public int MediaPort;

        /// <summary>
        /// порт передачи управляющих команд
        /// </summary>
        public int ControlPort;

        /// <summary>
        /// порт передачи событий (нажатия кнопки, открытие двери)
        /// </summary>
        public int EventsPort;
    }
}
