using Gardalor.Archiving;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Класс для обработки событий
    /// </summary>
    public abstract class EventProcessor
    {
        /// <summary>
        /// Установка параметров плагина
        /// </summary>
        /// <param name="archiveReader"></param>
        /// <param name="settings"></param>
        public abstract void Initialize(IArchiveEventsReader archiveReader, PluginSettings settings);

        /// <summary>
        /// Установка параметров плагина
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public abstract PluginSettings SetSettings(PluginSettings settings);

        /// <summary>
        /// Делегат на метод из хоста, вызываемый для генерации события
        /// </summary>
        public GenerateEventDelegate GenerateEvent;

        /// <summary>
        /// Делегат на метод из хоста, вызываемый для выполнения команд на сервере
        /// </summary>
        public ExecuteCommandExDelegate ExecuteCommand;

        /// <summary>
        /// Делегат на метод из хоста, вызываемый при получении нового события (только для доверенных клиентов)
        /// </summary>
        public ReceiveEventDelegate OnChannelEventReceived;
    }
}
