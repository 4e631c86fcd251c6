namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Тип сетевого порта
    /// </summary>
    public enum NetworkPortType
    {
        /// <summary>
        /// Локальный порт
        /// </summary>
        Local,

        /// <summary>
        /// Удалённый порт
        /// </summary>
        Remote
    };
}
