using System.Drawing;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// базовый класс для команд, управляющих PTZ камерой напрямую
    /// </summary>
    public class RawPtzCommand : RawCameraCommand
    {
        /// <summary>
        /// This class is not abstract, so a bare RawPtzCommand can be created. It carries no
        /// parameters.
        /// </summary>
        public RawPtzCommand()
        {
        }
    }

    /// <summary>
    /// команда перейти в выбранный пресет
    /// </summary>
    public class RawGoToPresetPtzCommand : RawPtzCommand
    {
        /// <summary>
        /// индекс выбранного пресета
        /// </summary>
        public int PresetIndex { get; private set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="presetIndex">индекс выбранного пресета</param>
        public RawGoToPresetPtzCommand(int presetIndex)
        {
            // The setters are private, so a command is fixed once built.
            // RawStartChangeFocusPtzCommand.Speed is the only value in this file that can be set
            // later.
            PresetIndex = presetIndex;
        }
    }

    /// <summary>
    /// команда перейти в домашнюю точку
    /// </summary>
    public class RawGoHomePtzCommand : RawPtzCommand
    {
        /// <summary>
        /// конструктор
        /// </summary>
        public RawGoHomePtzCommand()
        {
        }
    }

    /// <summary>
    /// команда остановить все движения
    /// </summary>
    public class RawStopPtzCommand : RawPtzCommand
    {
        /// <summary>
        /// конструктор
        /// </summary>
        public RawStopPtzCommand()
        {
        }
    }

    /// <summary>
    /// команда сделать один шаг PTZ (для клиентской стороны)
    /// </summary>
    public class RawMovePtzCommand : RawPtzCommand
    {
        /// <summary>
        /// Шаг в соответствующем направлении
        /// </summary>
        public int PanStep { get; private set; }

        /// <summary>
        /// Шаг в соответствующем направлении
        /// </summary>
        public int TiltStep { get; private set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="panStep">Шаг в соответствующем направлении</param>
        /// <param name="tiltStep">Шаг в соответствующем направлении</param>
        public RawMovePtzCommand(int panStep, int tiltStep)
        {
            // Steps are stored as given, with no limit or sign check.
            PanStep = panStep;
            TiltStep = tiltStep;
        }
    }

    /// <summary>
    /// команда сделать один шаг зума PTZ (для клиентской стороны)
    /// </summary>
    public class RawZoomPtzCommand : RawPtzCommand
    {
        /// <summary>
        /// Шаг в соответствующем направлении
        /// </summary>
        public int ZoomStep { get; private set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="zoomStep">Шаг в соответствующем направлении</param>
        public RawZoomPtzCommand(int zoomStep)
        {
            ZoomStep = zoomStep;
        }
    }

    /// <summary>
    /// команда осущетвить "непрерывное" движение (вертикальная и горизонтальная составляющие) PTZ
    /// </summary>
    public class RawStartMovePtzCommand : RawPtzCommand
    {
        /// <summary>
        /// От -100 до 100
        /// </summary>
        public int PanSpeed { get; private set; }

        /// <summary>
        /// От -100 до 100
        /// </summary>
        public int TiltSpeed { get; private set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="panSpeed">От -100 до 100</param>
        /// <param name="tiltSpeed">От -100 до 100</param>
        public RawStartMovePtzCommand(int panSpeed, int tiltSpeed)
        {
            // The range of -100 to 100 is documented but not enforced here. Values outside it pass
            // through unchanged.
            PanSpeed = panSpeed;
            TiltSpeed = tiltSpeed;
        }
    }

    /// <summary>
    /// команда осущетвить "непрерывный" зум PTZ
    /// </summary>
    public class RawStartZoomPtzCommand : RawPtzCommand
    {
        /// <summary>
        /// От -100 до 100
        /// </summary>
        public int ZoomSpeed { get; private set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="zoomSpeed">От -100 до 100</param>
        public RawStartZoomPtzCommand(int zoomSpeed)
        {
            ZoomSpeed = zoomSpeed;
        }
    }

    /// <summary>
    /// Переход к позиции в кадре.
    /// </summary>
    public class RawMoveToPtzCommand : RawPtzCommand
    {
        /// <summary>
        /// точка в кадре
        /// </summary>
        public System.Drawing.Point Point { get; private set; }

        /// <summary>
        /// размер кадра в котором расположен Point
        /// </summary>
        public System.Drawing.Size FrameSize { get; private set; }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="point"></param>
        /// <param name="frameSize"></param>
        public RawMoveToPtzCommand(System.Drawing.Point point, System.Drawing.Size frameSize)
        {
            // Point is meaningful only together with FrameSize. For example, (320, 240) in a 640 ×
            // 480 frame is the centre, whatever the real size of the frame.
            Point = point;
            FrameSize = frameSize;
        }
    }

    /// <summary>
    /// команда для показа определенной области изображения в клиенте
    /// </summary>
    public class RawShowRectPtzCommand : RawPtzCommand
    {
        /// <summary>
        /// These fields are readonly, so the area and the frame size cannot change after
        /// construction.
        /// </summary>
        private readonly Rectangle _rect;
        private readonly Size _frameSize;

        public Rectangle Rect
        {
            get { return _rect; }
        }

        public Size FrameSize
        {
            get { return _frameSize; }
        }

        public RawShowRectPtzCommand(Rectangle rect, Size frameSize)
        {
            // Rect is paired with FrameSize, so its coordinates are read against that frame size.
            _rect = rect;
            _frameSize = frameSize;
        }
    }

    /// <summary>
    /// команда включить на камере автофокус (Только на стороне клиента, на сервере не обрабатывается)
    /// </summary>
    public class RawSetAutoFoucsPtzCommand : RawPtzCommand
    {
        public RawSetAutoFoucsPtzCommand()
        {
        }
    }

    /// <summary>
    /// команда задать скорость изменения фокуса на камере (смещение от текущего)
    /// </summary>
    public class RawChangeFocusPtzCommand : RawPtzCommand
    {
        public int FocusStep { get; private set; }

        /// <summary>
        /// The step is an offset from the current focus and is stored without a range check.
        /// </summary>
        public RawChangeFocusPtzCommand(int focusStep)
        {
            FocusStep = focusStep;
        }
    }

    /// <summary>
    /// команда задать скорость изменения фокуса на камере
    /// </summary>
    public class RawStartChangeFocusPtzCommand : RawPtzCommand
    {
        /// <summary>
        /// The setter is public, so unlike the other PTZ commands this speed can be changed after
        /// construction.
        /// </summary>
        public int Speed { get; set; }

        public RawStartChangeFocusPtzCommand(int speed)
        {
            Speed = speed;
        }
    }
}
