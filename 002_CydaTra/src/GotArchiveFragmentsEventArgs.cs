/*
 * Result data for an archive query: the channel, the FromTime–ToTime span, and the recorded
 * intervals found in it, all held as settable properties.
 */
using System;
using System.Collections.Generic;

namespace CydaTra
{
    /// <summary>
    /// Записанный в архив интервал
    /// </summary>
    public class ArchiveFragment
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }

    public class GotArchiveFragmentsEventArgs : EventArgs
    {
        public Guid ChannelId { get; set; }

        public DateTime FromTime { get; set; }

        public DateTime ToTime { get; set; }

        public List<ArchiveFragment> Fragments { get; set; }
    }
}
