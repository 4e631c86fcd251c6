using System;
using Gardalor.Archiving;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Возможности PTZ камеры
    /// </summary>
    [Serializable]
    public class RawChEv_PtzCapabilities : RawChannelEvent
    {
        /// <summary>
        /// Возможности PTZ камеры
        /// </summary>
        public readonly PtzCapabilities Capabilities;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="caps"></param>
        public RawChEv_PtzCapabilities(PtzCapabilities caps)
        {
            // Capabilities is readonly, so it is fixed here for the life of the event.
            Capabilities = caps;
        }

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // PTZ capability reports are not archived.
            get { return EventArchiveSaveMode.None; }
        }
    }
}
