using System;

namespace Gardalor.Analysis
{
    /// <summary>
    /// detectedMap is passed by ref, so an implementation may replace the caller's instance rather
    /// than only filling it in.
    /// </summary>
    public abstract class Tracker
    {
        /// <summary>
        /// Отслеживает движущиеся объекты.
        /// </summary>
        /// <param name="width">Ширина изображения.</param>
        /// <param name="height">Высота изображения.</param>
        /// <param name="offset">Смещение.</param>
        /// <param name="stride">Размер выравнивания картинки в памяти (количество байт на одну строку).</param>
        /// <param name="bgr24bytes">Данные картинки.</param>
        /// <param name="timestamp">Метка времени картинки.</param>
        /// <param name="detectedMap">Обнаруженное изменение.</param>
        public abstract void Process(int width, int height, int offset, int stride, byte[] bgr24bytes, DateTime timestamp, ref MotionMap detectedMap);
    }
}
