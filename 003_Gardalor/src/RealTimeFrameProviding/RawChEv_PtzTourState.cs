using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Событие доставляет состояние тура PTZ камеры
    /// </summary>
    [Serializable]
    public class RawChEv_PtzTourState : RawChannelEvent
    {
        /// <summary>
        /// Идентификатор тура PTZ камеры
        /// </summary>
        public Guid TourId;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="tourId"></param>
        public RawChEv_PtzTourState(Guid tourId)
        {
            // The tour id is stored as given, without any check.
            TourId = tourId;
        }

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // Tour state reports are not archived.
            get { return EventArchiveSaveMode.None; }
        }
    }
}
