namespace Gardalor.Analysis
{
    /// <summary>
    /// Plain holder: every field stays null until assigned, and nothing here ties the array lengths
    /// to the image size.
    /// </summary>
    public class BackgroundImage
    {
        /// <summary>
        /// Фоновое изображение
        /// </summary>
        public ImageData Background;

        public ImageDataBase<float> FloatBackground;

        /// <summary>
        /// Вектор для определения точки, являются сегментом фона или нет
        /// </summary>
        public bool[] IsBackground;

        /// <summary>
        /// Вектор для определения точки, являются сегментом движения
        /// </summary>
        public bool[] IsMotion;
    }
}
