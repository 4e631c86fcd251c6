namespace Gardalor
{
    /// <summary>
    /// Image and audio formats share one implicit numbering starting at Undefined = 0.
    /// </summary>
    public enum FrameEncodingFormats
    {
        /// <summary>Фрейм не содержит кодированных данных</summary>
        Undefined = 0,
        // изображения
        /// <summary>Фрейм содержит данные в формате MJPEG</summary>
        MJPEG,
        /// <summary>Фрейм содержит данные I-Frame в формате MPEG4</summary>
        MPEG4_I,
        /// <summary>Фрейм содержит данные P-Frame в формате MPEG4</summary>
        MPEG4_P,

        // звуковые фреймы
        /// <summary>Фрейм содержит данные в формате AAC</summary>
        AAC,
        /// <summary>Фрейм содержит данные в формате Windows BMP</summary>
        BMP,      
        /// <summary>Фрейм содержит данные I-Frame H.264</summary>
        H264_I,
        /// <summary>Фрейм содержит данные P-Frame H.264</summary>
        H264_P,
        /// <summary>
        /// H264_P is 7, so PCM is 8 and MSADPCM 16; inserting a member above shifts every later
        /// value.
        /// </summary>
        PCM, 
        G711A, 
        G711U, 
        G72221,
        G726, 
        G729A, 
        GSMAMR, 
        IMA, 
        MSADPCM,
    };
}
