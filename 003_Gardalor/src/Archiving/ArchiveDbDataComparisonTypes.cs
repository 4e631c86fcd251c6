using System;
using Gardalor.RealTimeFrameProviding;

namespace Gardalor.Archiving
{
    /// <summary>
    /// Members start at 1, so default(ArchiveDbDataComparisonTypes) is 0 and matches no named
    /// comparison.
    /// </summary>
    [Serializable]
    public enum ArchiveDbDataComparisonTypes
    {
        /// <summary>Сравнить "меньше"</summary>
        Smaller = 1,
        /// <summary>Сравнить "меньше или равно"</summary>
        SmallerOrEqual,
        /// <summary>Сравнить "равно"</summary>
        Equal,
        /// <summary>Сравнить "больше или равно"</summary>
        BiggerOrEqual,
        /// <summary>Сравнить "больше"</summary>
        Bigger,
        /// <summary>Сравнить "не равно"</summary>
        NotEqual,
        /// <summary>Сравнить "строки содержат подстроку"</summary>
        Like
    }
}
