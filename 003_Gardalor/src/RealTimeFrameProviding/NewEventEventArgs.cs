using System;

namespace Gardalor.RealTimeFrameProviding
{
    /// <summary>
    /// класс аргументов события NewEvent
    /// </summary>
    public class NewEventEventArgs : EventArgs
    {
        /// <summary>
        /// новое событие в структурированном формате
        /// </summary>
        public RawChannelEvent channelEvent;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="channelEvent">новое событие в структурированном формате</param>
        public NewEventEventArgs(RawChannelEvent channelEvent)
        {
            // The event is stored by reference in a public field. Every handler sees the same
            // object and can replace it.
            this.channelEvent = channelEvent;
        }
    }
}
