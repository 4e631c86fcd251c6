namespace Gardalor
{
    /// <summary>
    /// Ptz возможности.
    /// </summary>
    [System.Serializable]
    public class PtzCapabilities
    {
        /// <summary>
        /// Поддержка позиции Home.
        /// </summary>
        public bool HomePositionSupports;
        /// <summary>
        /// Поддержка горизонтального и вертикального позиционирования в конкретную позицию.
        /// </summary>
        public bool MoveToSupports;
        /// <summary>
        /// Поддержка зуммирования квадрата.
        /// </summary>
        public bool AreaZoomSupports;
        /// <summary>
        /// Поддержка управления изменением зума.
        /// </summary>
        public bool ZoomSupports;
        /// <summary>
        /// Поддержка непрерывного изменения зума.
        /// </summary>
        public bool ContiniousZoomSupports;
        /// <summary>
        /// Поддержка изменения зума с заданием конкретных целевых параметров.
        /// </summary>
        public bool AbsoluteZoomSupports;
        /// <summary>
        /// Поддержка перехода в максимальный и минимальный зум.
        /// </summary>
        public bool MaxMinZoomSupports;
        /// <summary>
        /// Поддержка автофокуса.
        /// </summary>
        public bool AutoFocusSupports;
        /// <summary>
        /// Поддержка ручной фокусировки.
        /// </summary>
        public bool ManualFocusSupports;
        /// <summary>
        /// Поддержка непрерывной фокусировки.
        /// </summary>
        public bool ContiniousFocusSupports;
        /// <summary>
        /// Поддержка автоэкспозиции.
        /// </summary>
        public bool AutoIrisSupports;
        /// <summary>
        /// Поддержка ручной настройки экспозиции.
        /// </summary>
        public bool ManualIrisSupports;
        /// <summary>
        /// Поддержка включения и выключения ИК подсветки.
        /// </summary>
        public bool InfraredLightSupports;
        /// <summary>
        /// Поддержка вкл/выкл/однопроходного режима дворников.
        /// </summary>
        public bool WipersControlSupports;
        /// <summary>
        /// Поддержка включения/выключения обмывки.
        /// </summary>
        public bool WasherControlSupports;
        /// <summary>
        /// Поддерживаюмые направления ручного контроля.
        /// </summary>
        public PanTiltDirection SupportedStepMoveDirections;
        /// <summary>
        /// Поддерживаемые контроллером направления непрерывного контроля.
        /// </summary>
        public PanTiltDirection SupportedContiniousMoveDirections = PanTiltDirection.Any;
    };
}
