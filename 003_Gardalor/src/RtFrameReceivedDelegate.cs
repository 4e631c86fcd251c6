using Gardalor.RealTimeFrameProviding;

using System;

namespace Gardalor
{
    /// <summary>Делегат для обработки событий на уровне плагина.</summary>
    public delegate void EventsHandler(System.Guid channelId, RawChannelEvent channelEvent, bool isAlarm);
}
