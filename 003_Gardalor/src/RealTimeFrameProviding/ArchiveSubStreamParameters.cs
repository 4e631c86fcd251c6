/*
 * Holds the start time, playback speed and direction for an archive substream; Forward is
 * nullable, so direction may be left unset.
 */
using System;

namespace Gardalor.RealTimeFrameProviding
{
    public class ArchiveSubStreamParameters
    {
        public DateTime StartTime;
        public double Speed;
        public bool? Forward;
        public ArchiveSubStreamParameters(DateTime startTime, bool? forward, double speed)
        {
            StartTime = startTime;
            Forward = forward;
            Speed = speed;
        }
    }
}
