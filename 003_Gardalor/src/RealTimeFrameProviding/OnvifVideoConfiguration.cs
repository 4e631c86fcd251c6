using System;
using System.Collections.Generic;
using Gardalor.Util;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Конфигурационная информация по видеопотоку. 
    /// </summary>
    [Serializable]
    public class OnvifVideoConfiguration
    {
        /// <summary>
        /// Список всех комбинаций разрешений видеопотоков.
        /// </summary>
        public Dictionary<string, List<OnvifVideoSourceResolution>> VideoEncoderResolutionsMap = 
            new Dictionary<string, List<OnvifVideoSourceResolution>>();
        /// <summary>
        /// Диапазон частоты отправки кадров.
        /// </summary>
        public IntRange FrameRateRange;
        /// <summary>
        /// Диапазон длины кадра Дельты.
        /// </summary>
        public IntRange GovLengthRange;
    }
}
