namespace Gardalor
{
    /// <summary>Типы потоков с камеры</summary>
    public enum StreamTypes
    {
        /// <summary>Основной поток</summary>
        Main,
        /// <summary>Дополнительный поток</summary>
        Alternative
    }
}
