namespace CydaTra
{
    /// <summary>
    /// Общие настройки библиотеки
    /// </summary>
    public static class LibState
    {
        static LibState()
        {
            EnableH264 = true;
        }

        /// <summary>
        /// Запрашивать H.264 у каналов, которые его поддерживают
        /// </summary>
        public static bool EnableH264 { get; set; }
    }
}
