namespace Localization
{
    /// <summary>
    /// Менеджер локализации. Содержит в себе набор строк для перевода на один язык
    /// </summary>
    public interface ILocalizationManager
    {
        /// <summary>
        /// "переводит" строку по идентификатору переводимой строки
        /// </summary>
        /// <param name="key">идентификатор переводимой строки</param>
        /// <returns>перевод строки</returns>
        string Translate(string key);
    }
}
