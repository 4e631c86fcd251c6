namespace Gardalor.Analysis
{
    /// <summary>
    /// Описание движущегося объекта
    /// </summary>
    public interface IMotionObjectDescription
    {
        /// <summary>
        /// Область срабатывания
        /// </summary>
        System.Windows.Rect Response { get; }

        /// <summary>
        /// Создать копию описания
        /// </summary>
        IMotionObjectDescription Clone();
    }
}
