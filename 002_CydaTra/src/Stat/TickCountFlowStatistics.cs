/*
 * Turns successive Environment.TickCount readings into the intervals between them. A portion
 * closes once it spans a fixed number of milliseconds. GetValue keeps the previous reading between
 * calls, and BaseClear drops it, so the first reading after a clear yields no interval.
 */
namespace CydaTra.Stat
{
    /// <summary>
    /// Статистика интервалов между отметками Environment.TickCount
    /// </summary>
    public class TickCountFlowStatistics : BaseFlowStatistics<int>
    {
        private readonly double _portionAnalyseWindowMs;
        private int? _lastValueTicks;

        public TickCountFlowStatistics(double analyseWindowMs = 5000, int analysePortions = 5)
            : base(analysePortions)
        {
            // 5000 ms over 5 portions gives 1000 ms per portion; a window smaller than the portion
            // count gives less than 1 and is raised to 1.
            _portionAnalyseWindowMs = analyseWindowMs / AnalysePortions;
            if (_portionAnalyseWindowMs < 1)
            {
                _portionAnalyseWindowMs = 1;
            }
        }

        protected override double? GetValue(int rawValue)
        {
            double? res = null;
            // The first reading has no predecessor, and a reading below the last one (such as
            // after TickCount wraps around) gives no interval; both still become the new
            // reference.
            if (_lastValueTicks.HasValue && rawValue >= _lastValueTicks.Value)
            {
                res = rawValue - _lastValueTicks.Value;
            }
            _lastValueTicks = rawValue;
            return res;
        }

        protected override bool IsPortionFull(int rawValue)
        {
            // Elapsed milliseconds since the portion's first raw reading, against the per-portion
            // window.
            return rawValue - PortionFirstItemRawValue >= _portionAnalyseWindowMs;
        }

        protected override void BaseClear()
        {
            _lastValueTicks = null;
        }
    }
}
