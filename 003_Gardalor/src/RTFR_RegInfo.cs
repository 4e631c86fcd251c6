namespace Gardalor
{
    /// <summary>
    /// Информация о плагине трансляции видеопотока и состояния камер
    /// </summary>
    public struct RTFR_RegInfo
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="isCameraProvider">Трансляция видеопотока</param>
        /// <param name="isCameraViewer">Отображение видеопотока</param>
        /// <param name="isDeviceStateProvider">Внешний компонент, определяющий доступность устройств</param>
        /// <param name="isDeviceStateViewer">Отображение статуса доступности устройств</param>
        public RTFR_RegInfo(bool isCameraProvider, bool isCameraViewer, bool isDeviceStateProvider, bool isDeviceStateViewer)
        {
            // The four flags are set only here, and the private setters allow no other change from
            // outside. default(RTFR_RegInfo) has all four false. Being a struct, it is copied by
            // value when passed to RegisterRTFR.
            IsCameraProvider = isCameraProvider;
            IsCameraViewer = isCameraViewer;
            IsDeviceStateProvider = isDeviceStateProvider;
            IsDeviceStateViewer = isDeviceStateViewer;
        }

        /// <summary>
        /// Трансляция видеопотока
        /// </summary>
        public bool IsCameraProvider { get; private set; }

        /// <summary>
        /// Отображение видеопотока
        /// </summary>
        public bool IsCameraViewer { get; private set; }

        /// <summary>
        /// Внешний компонент, определяющий доступность устройств
        /// </summary>
        public bool IsDeviceStateProvider { get; private set; }

        /// <summary>
        /// Отображение статуса доступности устройств
        /// </summary>
        public bool IsDeviceStateViewer { get; private set; }
    }
}
