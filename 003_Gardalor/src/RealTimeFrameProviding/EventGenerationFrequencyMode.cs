namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Задаёт режим частоты генерации событий видеоаналитикой
    /// </summary>
    public enum EventGenerationFrequencyMode
    {
        /// <summary>
        /// высокая частота
        /// </summary>
        High,
        /// <summary>
        /// средняя частота
        /// </summary>
        Middle,
        /// <summary>
        /// низкая частота
        /// </summary>
        Low
    };
}
