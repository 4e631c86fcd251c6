namespace Gardalor.Analysis
{
    /// <summary>
    /// Источник карты движения
    /// </summary>
    public enum MotionMapSource
    {
        /// <summary>
        /// Из детектора движения
        /// </summary>
        MotionDetector = 0,
        /// <summary>
        /// Из классификатора движения
        /// </summary>
        ClassifierDetector = 1,
    }
}
