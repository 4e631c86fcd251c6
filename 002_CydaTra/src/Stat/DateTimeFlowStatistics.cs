/*
 * Feeds the base flow statistics with the milliseconds between consecutive DateTime samples, and
 * closes each analysis portion once it spans a fixed share of the window.
 */
using System;

namespace CydaTra.Stat
{
    public class DateTimeFlowStatistics : BaseFlowStatistics<DateTime>
    {
        private readonly double _portionAnalyseWindowMs;
        private DateTime _lastValueTicks;
        public DateTimeFlowStatistics(double analyseWindowMs = 5000, int analysePortions = 5)
            : base(analysePortions)
        {
            lock (ObjLocker)
            {
                // With the defaults, 5000 ms over 5 portions gives 1000 ms per portion; the result
                // is never allowed below 1 ms.
                _portionAnalyseWindowMs = analyseWindowMs / analysePortions;
                if (_portionAnalyseWindowMs < 1)
                {
                    _portionAnalyseWindowMs = 1;
                }
            }
        }
        protected override double? GetValue(DateTime rawValue)
        {
            double? res = null;
            // The first sample after construction or BaseClear only records its time and yields
            // null, and a sample earlier than the previous one also yields null.
            if (_lastValueTicks != default(DateTime))
            {

                TimeSpan delta = rawValue - _lastValueTicks;
                res = delta.TotalMilliseconds;
            }
            if (res < 0 && res != null)
            {
                res = null;
            }
            _lastValueTicks = rawValue;
            return res;
        }

        protected override bool IsPortionFull(DateTime rawValue)
        {
            return (rawValue - PortionFirstItemRawValue).TotalMilliseconds >= _portionAnalyseWindowMs;
        }


        protected override void BaseClear()
        {
            _lastValueTicks = default(DateTime);
        }
    }
}
