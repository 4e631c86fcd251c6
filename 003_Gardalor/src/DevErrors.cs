namespace Gardalor
{
    /// <summary>
    /// Делегат, предназначенный для обработки появления ошибок в устройстве.
    /// </summary>
    /// <param name="message">Описание ошибки.</param>
    public delegate void DevErrors(string message);
}
