/*
 * Holds the outcome of an archive event query: an array of channel events plus the earliest event
 * time of the limited selection. Each RawArchiveChannelEvent pairs a channel id and an alarm flag
 * with a RawChannelEvent. It orders by that event's EventTime both as an IComparer and as
 * IComparable, so an array of them can be sorted with either form of Array.Sort. Both types are
 * marked Serializable.
 */
using System;

namespace Gardalor.Archiving
{
    /// <summary>
    /// Результат запроса событий.
    /// Ограниченная (<see cref="Limit"/>) выборка значений 
    /// </summary>
    [Serializable]
    public class RawArchiveEventsResult
    {
        //                               ExternalEventArguments     
        public RawArchiveChannelEvent[] RawArchiveChEv_ExternalArray;

        /// <summary>
        /// Ограниченное выборкой <see cref="RawQueryOptions.Limit"/> время самого раннего события из запроса
        /// </summary>
        public DateTime? minArchiveTime;

        /// <summary>
        /// Both references are stored as passed, and neither is checked for null.
        /// </summary>
        public RawArchiveEventsResult(DateTime? minArchiveTime, RawArchiveChannelEvent[] RawArchiveChEv_ExternalArray)
        {
            this.minArchiveTime = minArchiveTime;
            this.RawArchiveChEv_ExternalArray = RawArchiveChEv_ExternalArray;
        }
    }

    [Serializable]
    public class RawArchiveChannelEvent : System.Collections.IComparer, IComparable
    {
        public Guid ChannelId;

        /// <summary>
        /// The alarm flag is kept as an int and stored exactly as given.
        /// </summary>
        public int IsAlarm;

        public Gardalor.RealTimeFrameProviding.RawChannelEvent ExternalEvent;

        public RawArchiveChannelEvent(Guid channelId, int isAlarm, Gardalor.RealTimeFrameProviding.RawChannelEvent externalEvent)
        {
            this.ChannelId = channelId;
            this.IsAlarm = isAlarm;
            this.ExternalEvent = externalEvent;
        }

        /// <summary>
        /// Сравнивает при помощи IComparable.
        /// </summary>
        /// <param name="x">RawArchiveEvent</param>
        /// <param name="y">RawArchiveEvent</param>
        /// <returns>1 => x быльше чем y
        ///         -1 => x меньше чем y 
        ///          0 => x == y </returns>
        public int Compare(object x, object y)
        {
            var _x = (RawArchiveChannelEvent)x;
            var _y = (RawArchiveChannelEvent)y;
            // If either side has no ExternalEvent, the pair compares as equal, so such entries
            // don't throw but get no fixed place in a sort. A null argument passes the cast and
            // then throws on the field access. Example: for events at 10:00 and 10:05, Compare
            // returns -1.
            if (_x.ExternalEvent == null || _y.ExternalEvent == null) return 0;
            else if (_x.ExternalEvent.EventTime > _y.ExternalEvent.EventTime) return 1;
            else if (_x.ExternalEvent.EventTime < _y.ExternalEvent.EventTime) return -1;
            else return 0;
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            var _x = this;
            var _y = (RawArchiveChannelEvent)obj;
            // This is the same ordering as Compare, with this as the left side; an obj of another
            // type throws InvalidCastException at the cast.
            if (_x.ExternalEvent == null || _y.ExternalEvent == null) return 0;
            else if (_x.ExternalEvent.EventTime > _y.ExternalEvent.EventTime) return 1;
            else if (_x.ExternalEvent.EventTime < _y.ExternalEvent.EventTime) return -1;
            else return 0;
        }

        #endregion
    }
}
