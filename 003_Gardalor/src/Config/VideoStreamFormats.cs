using System;

namespace Gardalor.Config
{
    /// <summary>Перечень избранных а также поддерживаемых видеопоточных форматов для потоков с камеры.</summary>
    [Serializable]
    public enum VideoStreamFormats
    {
        /// <summary>
        /// NotSelected is 0, the default value of the enum.
        /// </summary>
        NotSelected,
        MJPEG,
        MPEG4_Part2,
        H264
    };
}
