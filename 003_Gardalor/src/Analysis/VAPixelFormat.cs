using System;

namespace Gardalor.Analysis
{
    /// <summary>
    /// Формат изображения, обрабатываемого аналитикой.
    /// </summary>
    [Flags]
    public enum VAPixelFormat
    {
        /// <summary>
        /// 8-битной RGB изображение, занимающее 24 бит каждый
        /// </summary>
        BGR24 = 1,
        /// <summary>
        /// 8-битное BGRA изображение, 32 бита на пиксел
        /// </summary>
        BGRA32 = 2,
        /// <summary>
        /// Одноцветный 8-битный формат
        /// </summary>
        GRAY = 4,
    }
}
