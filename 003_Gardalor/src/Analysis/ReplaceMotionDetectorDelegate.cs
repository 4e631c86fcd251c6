namespace Gardalor.Analysis
{
    /// <summary>
    /// Делегат для замены используемого детектора движения
    /// </summary>
    /// <param name="motionDetector">Новый детектор движения</param>
    public delegate void ReplaceMotionDetectorDelegate(MotionDetector motionDetector);
}
