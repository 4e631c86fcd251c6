namespace Gardalor.Analysis
{
    /// <summary>
    /// Интерфейс хоста для GUI настроек анализаторов видеопотока
    /// </summary>
    public interface ISettingsHost
    {
        /// <summary>
        /// Установить обработчик полученный кадров
        /// </summary>
        /// <param name="handler">Делегат для обработгик полученных кадров</param>
        void SetFramesHandler(OnFrameReceivedHandler handler);

        /// <summary>
        /// Запрос дополнительной информации с сервера
        /// </summary>
        /// <returns>Дополнительная информация</returns>
        object GetAdditionalInfoFromServer();
    }

    /// <summary>
    /// Делегат для получания кадров
    /// </summary>
    /// <param name="width">Ширина кадра</param>
    /// <param name="height">Высота кадра</param>
    /// <param name="stride">Ширина кадра в байтах</param>
    /// <param name="pixels">Байты кадра</param>
    public delegate void OnFrameReceivedHandler(int width, int height, int offset, int stride, byte[] pixels, int bpp);
}
