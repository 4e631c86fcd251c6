using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Задаёт типы потоков канала
    /// </summary>
    [Flags]
    public enum ChannelStreamTypes : ulong
    {
        /// <summary>
        /// Основной видеопоток
        /// </summary>
        MainVideo = 1 << 0,

        /// <summary>
        /// Альтернативный видеопоток
        /// </summary>
        AlternativeVideo = 1 << 1,

        /// <summary>
        /// Основной поток аудио (входной)
        /// </summary>
        MainSound = 1 << 2,

        /// <summary>
        /// Альтернативный поток аудио (входной)
        /// </summary>
        AlternativeSound = 1 << 3,

        /// <summary>
        /// поток аудио (выходной)
        /// </summary>
        OutputSound = 1 << 4,

        /// <summary>
        /// Поток детекции движения
        /// </summary>
        MotionDetection = 1 << 5,

        /// <summary>
        /// IO-события
        /// </summary>
        IO = 1 << 6,

        /// <summary>
        /// Видеоархив
        /// </summary>
        ArchiveVideo = 1 << 7,
        /// <summary>
        /// Аудиоархив
        /// </summary>
        ArchiveSound = 1 << 8
    }
}
