namespace Gardalor
{
    /// <summary>
    /// Предназначен для хранения настроек плагина в канале и общих.
    /// </summary>
    public struct PluginSettings
    {
        /// <summary>
        /// Ссылка на класс с настройками в канале
        /// </summary>
        public object channelSpecificSettings;

        /// <summary>
        /// Ссылка на класс с общими настройками
        /// </summary>
        public object generalSettings;
    }
}
