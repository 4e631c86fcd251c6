using System;
using System.Runtime.InteropServices;
using Gardalor.Util;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Базовый класс событий канала
    /// </summary>
    [Serializable]
    public abstract class RawChannelEvent
    {
        /// <summary>
        /// Время события
        /// </summary>
        public DateTime EventTime;

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Comment;

        /// <summary>
        /// Является ли событие локальным
        /// </summary>
        public bool IsLocal;

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public abstract EventArchiveSaveMode SaveMode { get; }

        /// <summary>
        /// Надо ли сохранять событие
        /// </summary>
        public bool Save = true;

        /// <summary>
        /// конструктор
        /// </summary>
        public RawChannelEvent()
        {
            // Base constructors run first, so video events later overwrite this time with the
            // frame timestamp. Save defaults to true, independently of SaveMode.
            EventTime = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Событие, адресованное определенному клиенту
    /// </summary>
    [Serializable]
    public abstract class RawTargetedEvent : RawChannelEvent
    {
        /// <summary>
        /// Идентификатор клиента
        /// </summary>
        public int ClientId;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="clientId"></param>
        public RawTargetedEvent(int clientId)
        {
            // ClientId is stored as given. Nothing checks it.
            ClientId = clientId;
        }
    }

    /// <summary>
    /// Событие, привязанное к видеокадру
    /// </summary>
    [Serializable]
    public abstract class RawChEv_VideoEvent : RawChannelEvent
    {
        /// <summary>
        /// Идентификатор кадра
        /// </summary>
        public FrameId frameId;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="frameId"></param>
        /// <param name="eventTime"></param>
        public RawChEv_VideoEvent(FrameId frameId, DateTime eventTime)
        {
            // This replaces the creation time set by the base constructor. Video events therefore
            // carry the frame time, not the time they were created.
            EventTime = eventTime;
            this.frameId = frameId;
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="frame"></param>
        public RawChEv_VideoEvent(RawVideoFrame frame)
            : this(frame.Id, frame.TimeStamp)
        {
        }
    }

    /// <summary>
    /// Событие отсутствия соединения для получения данных
    /// </summary>
    [Guid("E37AC864-824F-4848-BC25-7DC87FB145C7")]
    [EventLocalizedNameGUI("ObriRio.NoDataConnectionEvent")]
    [Serializable]
    public class RawChEv_NoDataConnection : RawChannelEvent
    {
        /// <summary>
        /// Маска типов потоков
        /// </summary>
        public ChannelStreamTypes StreamTypesMask;

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // A lost data connection is reported but not archived.
            get { return EventArchiveSaveMode.None; }
        }
    }

    /// <summary>
    /// Событие длительного отсутствия соединения
    /// </summary>
    [Guid("EC94AD4B-6DF0-4CD7-B2F7-9B4EFF7E6413")]
    [EventGeneratesAlarmByDefault]
    [EventLocalizedNameGUI("ObriRio.ContiniousNoConnectionEvent")]
    [Serializable]
    public class RawChEv_ContiniousNoConnection : RawChannelEvent
    {
        /// <summary>
        /// Длительность обрыва в секундах
        /// </summary>
        [EventFieldSaveable(0, false)]
        [EventFieldOptions(60, true)]
        [EventFieldNameGUI("Длительность обрыва в секундах")]
        public int DurationInSeconds;

        /// <summary>
        /// Маска типов потоков
        /// </summary>
        public ChannelStreamTypes StreamTypesMask;

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // This event is not archived either. DurationInSeconds is filled in by whoever raises
            // it.
            get { return EventArchiveSaveMode.None; }
        }
    }

    /// <summary>
    /// Событие установления соединения для получения данных
    /// </summary>
    [Guid("8EE14B08-FC12-4B0F-A11B-3C859D4F4848")]
    [EventLocalizedNameGUI("ObriRio.EtsablishedDataConnectionEvent")]
    [Serializable]
    public class RawChEv_EstablishedDataConnection : RawChannelEvent
    {
        /// <summary>
        /// Тип потока
        /// </summary>
        public ChannelStreamTypes StreamType;

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // An established connection is reported but not archived.
            get { return EventArchiveSaveMode.None; }
        }
    }

    /// <summary>
    /// Событие окончания данных в архиве
    /// </summary>
    [Guid("E4A3FB89-6F21-4577-8229-04F7A7090CE0")]
    [Serializable]
    public class RawChEv_ArchiveEndOfData : RawChEv_NoDataConnection
    {
        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // This type derives from RawChEv_NoDataConnection. Code that tests for
            // RawChEv_NoDataConnection with is or as also matches the end of archive data. It also
            // inherits StreamTypesMask.
            get { return EventArchiveSaveMode.None; }
        }
    }

    /// <summary>
    /// События алгоритма детекций движения
    /// </summary>
    [Guid("00000000-0000-0000-0000-000000000033")]
    [EventGeneratesAlarmByDefault]
    [EventLocalizedNameGUI("ObriRio.MotionDetectionEvent")]
    [Serializable]
    public class RawChEv_MDresults : RawChEv_VideoEvent
    {
        /// <summary>
        /// ширина массива данных
        /// </summary>
        public int Width;

        /// <summary>
        /// высота массива данных
        /// </summary>
        public int Height;

        /// <summary>
        /// Карта цветов
        /// </summary>
        public byte[] ColorMap;

        /// <summary>
        /// Относительные прямоугольники объектов детекции
        /// </summary>
        private System.Drawing.RectangleF[] motionObjectsRects;

        /// <summary>
        /// Ids and info line up with the rectangles by index when the three-argument constructor
        /// fills them.
        /// </summary>
        private System.Guid[] motionObjectsIds;
        private string[] motionObjectsInfo;

        /// <summary>
        /// Коллекция относительных прямоугольников
        /// объектов детекции
        /// </summary>
        public System.Windows.Rect[] MorionObjectsRects
        {
            // A new array is built on every read, converting each stored float rectangle back to
            // double.
            get
            {
                System.Windows.Rect[] result = null;
                // Null rectangles give null here, not an empty array.
                if (motionObjectsRects != null)
                {
                    result = new System.Windows.Rect[motionObjectsRects.Length];
                    for (int i = 0; i < motionObjectsRects.Length; i++)
                        result[i] = new System.Windows.Rect(motionObjectsRects[i].Left, motionObjectsRects[i].Top,
                                                            motionObjectsRects[i].Width, motionObjectsRects[i].Height);
                }
                return result;
            }
        }

        /// <summary>
        /// Коллекция относительных прямоугольников
        /// объектов детекции
        /// </summary>
        public System.Drawing.RectangleF[] MotionObjectsRectsF
        {
            // This returns the internal array itself, so changes made to it change the event.
            get { return motionObjectsRects; }
        }

        /// <summary>
        /// Коллекция идентификаторов объектов детекции
        /// </summary>
        public System.Guid[] MotionObjectsIds
        {
            get { return motionObjectsIds; }
        }

        /// <summary>
        /// Коллекция информации об движущихся  объектах,
        /// выявленных в ходе анализа видеопотока
        /// </summary>
        public string[] MotionObjectsInfo
        {
            get { return motionObjectsInfo; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="frameId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="motionObjectsRects"></param>
        /// <param name="motionObjectsIds"></param>
        /// <param name="motionObjectsInfo"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="colorMap"></param>
        public RawChEv_MDresults(FrameId frameId, DateTime timeStamp, System.Windows.Rect[] motionObjectsRects, System.Guid[] motionObjectsIds, string[] motionObjectsInfo,
            int width, int height, byte[] colorMap)
            : base(frameId, timeStamp)
        {
            // Rectangles are narrowed to float. A value of 0.1 comes back from MorionObjectsRects
            // as 0.100000001490116.
            if (motionObjectsRects != null)
            {
                this.motionObjectsRects = new System.Drawing.RectangleF[motionObjectsRects.Length];
                for (int i = 0; i < motionObjectsRects.Length; i++)
                    this.motionObjectsRects[i] = new System.Drawing.RectangleF((float)motionObjectsRects[i].Left, (float)motionObjectsRects[i].Top,
                                                                               (float)motionObjectsRects[i].Width, (float)motionObjectsRects[i].Height);
            }

            // Ids, info and the colour map are stored as given. Their lengths are not checked
            // against the rectangles or against Width and Height.
            this.motionObjectsIds = motionObjectsIds;
            this.motionObjectsInfo = motionObjectsInfo;
            Width = width;
            Height = height;
            ColorMap = colorMap;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="frameId"></param>
        /// <param name="timeStamp"></param>
        /// <param name="motionObjectsRects"></param>
        public RawChEv_MDresults(FrameId frameId, DateTime timeStamp, System.Windows.Rect[] motionObjectsRects)
            : base(frameId, timeStamp)
        {
            if (motionObjectsRects != null)
            {
                this.motionObjectsRects = new System.Drawing.RectangleF[motionObjectsRects.Length];
                for (int i = 0; i < motionObjectsRects.Length; i++)
                    this.motionObjectsRects[i] = new System.Drawing.RectangleF((float)motionObjectsRects[i].Left, (float)motionObjectsRects[i].Top,
                                                                               (float)motionObjectsRects[i].Width, (float)motionObjectsRects[i].Height);
            }

            // Each rectangle gets an unset id and a null info string, so all three arrays line up
            // by index. With null rectangles, all three stay null.
            if (motionObjectsRects != null)
            {
                motionObjectsIds = new System.Guid[motionObjectsRects.Length];
                this.motionObjectsInfo = new string[motionObjectsRects.Length];
                // This constructor carries no colour map.
                Width = 0;
                Height = 0;
                ColorMap = null;
            }
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="motionObjectsRects"></param>
        public RawChEv_MDresults(RawVideoFrame frame, System.Windows.Rect[] motionObjectsRects)
            : this(frame.Id, frame.TimeStamp, motionObjectsRects)
        {
        }

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // Motion detection results are not archived through SaveMode.
            get { return EventArchiveSaveMode.None; }
        }
    }

    /// <summary>
    /// Событие отсутствия детекции
    /// </summary>
    [Serializable]
    public class RawChEv_NoDetection : RawChEv_VideoEvent
    {
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="frameId"></param>
        /// <param name="timeStamp"></param>
        public RawChEv_NoDetection(FrameId frameId, DateTime timeStamp)
            : base(frameId, timeStamp)
        {
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="frame"></param>
        public RawChEv_NoDetection(RawVideoFrame frame)
            : this(frame.Id, frame.TimeStamp)
        {
        }

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // A no-detection event is not archived.
            get { return EventArchiveSaveMode.None; }
        }
    }
}
