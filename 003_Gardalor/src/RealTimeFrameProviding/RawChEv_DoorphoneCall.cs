/*
 * Declares two doorphone event types. The call event is tagged for database storage, the client
 * log and low generation frequency, and reports save mode Basic. The end-of-call event carries
 * only a Guid and Serializable and reports save mode None.
 */
using System;
using System.Runtime.InteropServices;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// Вызов видеодомофона
    /// </summary>
    [Guid("B85E15A3-0B6D-479F-938C-9CDBAE4DD3C4")]
    [EventDatabaseName("doorphonecall")]
    [EventAddToClientLogByDefault]
    [EventLocalizedNameGUI("ObriRio.DoorphoneCall")]
    [EventGenerationFrequency(EventGenerationFrequencyMode.Low)]
    [Serializable]
    public class RawChEv_DoorphoneCall : RawChannelEvent
    {
        /// <summary>
        /// Определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            get { return EventArchiveSaveMode.Basic; }
        }
    }

    /// <summary>
    /// завершение вызова видеодомофона
    /// </summary>
    [Guid("A5661F49-802A-4C4C-9931-B9D8346A3618")]
    [Serializable]
    public class RawChEv_DoorphoneEndOfCall : RawChannelEvent
    {
        /// <summary>
        /// определяет необходимость сохранения события
        /// </summary>
        public override EventArchiveSaveMode SaveMode
        {
            // This differs from the call event, which returns Basic; here the save mode is None.
            get { return EventArchiveSaveMode.None; }
        }
    }
}
