using System;
using System.Runtime.InteropServices;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Тип события "Основные события"
    /// </summary>
    [Guid("00000000-0000-0000-0000-000000000010")]
    [EventGenerationFrequency(EventGenerationFrequencyMode.Middle)]
    [EventDatabaseName("basic")]
    [Serializable]
    public class RawArchive_BasicTableEvent : RawChannelEvent
    {
        /// <summary>
        /// Идентификатор типа События
        /// </summary>
        [EventFieldSaveable(0, false)]
        [EventFieldLocalizedNameGUI("ObriRio.BasicTableId")]
        public Guid EventType;

        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        { get { return EventArchiveSaveMode.Basic; } }
    }
}
