namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Диапазон возможных значений компрессии
    /// </summary>
    public class CompressionRangeValues
    {
        /// <summary>
        /// Unless they are set, MinValue is 0 and MaxValue is 10.
        /// </summary>
        public int MinValue;
        public int MaxValue = 10;      
    }
}
