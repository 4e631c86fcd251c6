using System;
using System.Runtime.Serialization;
using Gardalor.Config;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Параметры дополнительного потока
    /// </summary>
    [Serializable]
    public class SubStreamParameters
    {
        private StreamTypes streamType;        
        private VideoStreamFormats streamFormat;

        /// <summary>
        /// By default the camera's own frame rate, resolution and compression are used. The values
        /// 10, 640x480 and 5 take effect only when the matching flag is false.
        /// </summary>
        private bool isUsingCamFrameRateSetting = true;
        private int liveFrameRate = 10;

        private bool isUsingCamResolutionSetting = true;
        private VideoResolutions videoResolution = VideoResolutions.Res640x480;

        private bool isUsingCamCompressionSetting = true;
        private int compressionLevel = 5;        
        /// <summary>
        /// A NonSerialized field comes back null after deserialization, because field initializers
        /// do not run then. OnDeserializingMethod recreates it.
        /// </summary>
        [NonSerialized]
        private CompressionRangeValues compressionRange = new CompressionRangeValues();

        private string additionalParams; //дополнительные параметры
        private OnvifSubParameters _onvifSubParameters; //параметры ONVIF потоков

        #region Properties

     
        /// <summary>
        /// Only the stream type is set here. Every other setting keeps its field default.
        /// </summary>
        public SubStreamParameters(StreamTypes streamType)
        {
            this.streamType = streamType;
        }

        /// <summary>
        /// Вид потока (Live, Archive, ...)
        /// </summary>
        public StreamTypes StreamType
        {
            get { return streamType; }
            set { streamType = value; }
        }

        /// <summary>
        /// Тип постока видеокадров (mjpeg, mpeg4, mp3, mp261, mp263, h264, ...)
        /// </summary>
        public VideoStreamFormats StreamFormat
        {
            get { return streamFormat; }
            set { streamFormat = value; }
        }

        /// <summary>
        /// Флаг указывающий на то, что используется значение параметра "Широта канала" из 
        /// настроек камеры. Если Flase, то используется установленное пользователем значение
        /// параметра.
        /// Свойство представляет соответствующий бит из General.OptionsFlag
        /// </summary>
        public bool IsUsingCamFrameRateSetting
        {
            get { return isUsingCamFrameRateSetting; }
            set { isUsingCamFrameRateSetting = value; }
        }

        /// <summary>
        /// Широта канала (От 1 до 25). Имеет смысл, только если IsUsingCamFrameRateSetting False.
        /// Свойство представляет соответствующий бит из General.OptionsFlag
        /// </summary>
        public int LiveFrameRate
        {
            get { return liveFrameRate; }
            // The value is stored as given, with no range check.
            set { liveFrameRate = value; }
        }


        /// <summary>
        /// Флаг указывающий на то, что используется значение параметра "Разрешение" из 
        /// настроек камеры. Если Flase, то используется установленное пользователем значение
        /// параметра.
        /// Свойство представляет соответствующий бит из General.OptionsFlag
        /// </summary>
        public bool IsUsingCamResolutionSetting
        {
            get { return isUsingCamResolutionSetting; }
            set { isUsingCamResolutionSetting = value; }
        }

        /// <summary>
        /// Установленное в настройках камеры разрешение транслируемого видео.
        /// </summary>
        public VideoResolutions VideoResolution
        {
            get { return videoResolution; }
            set { videoResolution = value; }
        }


        /// <summary>
        /// Флаг указывающий на то, что используется значение параметра "Компрессия" из 
        /// настроек камеры. Если Flase, то используется установленное пользователем значение
        /// параметра.
        /// Свойство представляет соответствующий бит из General.OptionsFlag
        /// </summary>
        public bool IsUsingCamCompressionSetting
        {
            get { return isUsingCamCompressionSetting; }
            set { isUsingCamCompressionSetting = value; }
        }
        /// <summary>
        /// Компрессия (От 1 до 100). Имеет смысл, только если IsUsingCamCompressionSetting False.
        /// Свойство представляет соответствующий бит из General.OptionsFlag
        /// </summary>
        public int CompressionLevel
        {
            get { return compressionLevel; }
            // The value is stored as given, with no check against CompressionRange.
            set { compressionLevel = value; }
        }

        /// <summary>
        /// Диапазон возможных значений компрессии 
        /// </summary>
        public CompressionRangeValues CompressionRange
        {
            // There is no setter, but the returned object is mutable, so callers can change its
            // MinValue and MaxValue.
            get { return compressionRange; }
        }


        /// <summary>
        /// Дополнительные параметры.(например для trassir формируются строками типа LinkTo="rtsp://192.168.1.100/ch4"
        /// этот тег в ответе камеры указывает на то, что нужно использовать для запроса вместо 192.168.1.100 айпи на который отправлен запрос)
        /// </summary>
        public string AdditionalParams
        {
            get { return additionalParams; }
            set { additionalParams = value; }
        }

        /// <summary>
        /// Параметры ONVIF потоков
        /// </summary>
        public OnvifSubParameters OnvifSubParameters
        {
            get { return _onvifSubParameters; }
            set { _onvifSubParameters = value; }
        }

        #endregion

        /// <summary>
        /// This runs before the fields are restored, so CompressionRange is never null on a
        /// deserialized instance.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializingMethod(StreamingContext context)
        {
            compressionRange = new CompressionRangeValues();
        }

        /// <summary>
        /// Ширина кадра в пикселах.
        /// </summary>
        public int FrameWidth
        {
            get
            {
                // The enum name must look like "Res<width>x<height>". For "Res640x480", 'x' is at
                // index 6, so Substring(3, 3) gives "640". Any other name shape throws.
                return int.Parse(videoResolution.ToString().Substring(3, videoResolution.ToString().IndexOf('x') - 3));
            }
        }

        /// <summary>
        /// Высота кадра в пикселах.
        /// </summary>
        public int FrameHeight
        {
            get
            {
                // This takes everything after 'x'. For "Res640x480": the start is 7 and the length
                // is 10 - 6 - 1 = 3, giving "480".
                return int.Parse(videoResolution.ToString().Substring(videoResolution.ToString().IndexOf('x') + 1, videoResolution.ToString().Length - videoResolution.ToString().IndexOf('x') - 1));
            }
        }
    }

}
