namespace Gardalor
{
    /// <summary>Тип запрашиваемого потока</summary>
    public enum PreferableStreamTypes
    {
        /// <summary>Сервер сам выбирает поток(предпочтительнее основной вбе остальные случаи)</summary>
        Auto,

        /// <summary>Только основной поток</summary>
        Main,

        /// <summary>Только дополнительный поток</summary>
        Alternative
    }
}
