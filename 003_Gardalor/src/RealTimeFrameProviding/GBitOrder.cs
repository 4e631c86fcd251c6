namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Порядок следования битов в видео-данных
    /// </summary>
    public enum GBitOrder
    {
        /// <summary>
        /// Идущие друг за другом битовые значения видео-данных начинаются со стороны младшего значащего разряда
        /// </summary>
        LittleEndian,

        /// <summary>
        /// Идущие друг за другом битовые значения видео-данных начинаются со стороны старшего значащего разряда
        /// </summary>
        BigEndian
    };
}
