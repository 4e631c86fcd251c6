namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Тип основной и специальной базы архивных событий
    /// </summary>
    public enum EventArchiveDatabase
    {
        /// <summary>
        /// FireBird
        /// </summary>
        Firebird,

        /// <summary>
        /// SQLite
        /// </summary>
        SQLite
    };

}
