using System;
using System.Collections.Generic;

namespace Gardalor.Analysis
{
    /// <summary>
    /// Базовый интерфейс дополнительных плагинов, предназначенных для работы с потоком данных канала.
    /// Обрабатываемые изображения должны иметь формат BGR с 8-битной глубиной в 24 бит на пиксел.
    /// </summary>
    public abstract class VideoAnalyst : IDisposable
    {
        //
        // Поля
        //
        /// <summary>
        /// Получить интерфейс для управления потоком исходящих данных
        /// </summary>
        public Gardalor.RealTimeFrameProviding.GenerateEventDelegate GenerateEvent;
        /// <summary>
        /// Обратный вызов метода для замены используемого детектора движения
        /// </summary>
        public ReplaceMotionDetectorDelegate ReplaceMotionDetector;

        /// <summary>
        /// Поддержка частично декодированных фреймов Mpeg4 для данного плагина.
        /// </summary>
        public virtual bool SupportsPartlyDecodedFrames { get { return false; } }

        /// <summary>
        /// Поддержка данным плагином фона.
        /// </summary>
        public virtual bool NeedBackground { get { return false; } }

        /// <summary>
        /// Формат изображения, поступающего плагину
        /// </summary>
        public virtual VAPixelFormat PixelFormat { get { return VAPixelFormat.BGR24; } }

        //
        // Методы
        //
        /// <summary>
        /// Инициализация плагина
        /// </summary>
        public abstract void Initialize(Guid Id, Gardalor.Archiving.IArchiveEventsReader archiveEventsReader, System.Collections.Generic.List<MDZone> mdZones, PluginSettings settings);

        /// <summary>
        /// Обработать кадр и детекцию движения
        /// </summary>
        public abstract void Process(ImageData image, MotionMap motionMap, BackgroundImage background);

        /// <summary>
        /// Обработка команд
        /// </summary>
        /// <param name="cmdObj">Объект команды</param>
        public abstract object ProcessCommand(object cmdObj);

        /// <summary>
        /// Освобождение ресурсов плагина
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Передача на GUI компонент настроек плагина
        /// </summary>
        public abstract PluginSettings SetSettings(ISettingsHost settingsHost, PluginSettings settings);

        /// <summary>
        /// Метод получения дополнительной информации
        /// </summary>
        public virtual object GetAdditionalInfo()
        {
            // Base default is null, so callers of GetAdditionalInfo must handle null from analysts
            // that do not override it. An override may return any object, and its type is agreed
            // between the analyst and its caller. The other virtual members default the same way
            // unless a subclass overrides them: BGR24 frames, no partly decoded frames, no
            // background.
            return null;
        }
    }
}
