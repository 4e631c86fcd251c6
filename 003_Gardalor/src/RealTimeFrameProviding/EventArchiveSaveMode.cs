namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Задаёт способ сохранения архивных событий
    /// </summary>
    public enum EventArchiveSaveMode
    {
        /// <summary>
        /// не сохранять события
        /// </summary>
        None,
        /// <summary>
        /// сохранять в основную базу
        /// </summary>
        Basic,
        /// <summary>
        /// сохранять в специальную базу
        /// </summary>
        Special,
        /// <summary>
        /// сохранять как в основную, так и в специальную базу
        /// </summary>
        Both
    };
}
