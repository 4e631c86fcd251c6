/*
 * Keeps rolling statistics over a stream of raw values grouped into portions. Subclasses decide
 * with IsPortionFull when a new portion starts, and with GetValue which number, if any, a raw
 * value contributes. Add, Avg, Min, Max, IsStatisticsActual and Clear all lock ObjLocker. The
 * queue keeps only the newest analysePortions portions, the current one included, so older data
 * drops out as portions turn over.
 */
using System;
using System.Collections.Generic;

namespace CydaTra.Stat
{
    /// <summary>
    /// Статистика потока значений: значения копятся порциями, в расчёт идут последние analysePortions порций
    /// </summary>
    public abstract class BaseFlowStatistics<T>
    {
        /// <summary>
        /// The lock is protected so subclasses can guard their own fields with it; GetValue,
        /// IsPortionFull and BaseClear already run while it is held.
        /// </summary>
        protected readonly object ObjLocker = new object();
        private readonly int _analysePortions;
        private readonly Queue<Portion> _portions = new Queue<Portion>();
        private Portion _currentPortion;
        private int _lastAddTicks;

        protected BaseFlowStatistics(int analysePortions)
        {
            // Values below 1 become 1, so the current portion is kept in the analysis.
            _analysePortions = analysePortions < 1 ? 1 : analysePortions;
        }

        protected int AnalysePortions
        {
            get { return _analysePortions; }
        }

        /// <summary>
        /// Исходное значение, с которого началась текущая порция
        /// </summary>
        protected T PortionFirstItemRawValue { get; private set; }

        /// <summary>
        /// Количество исходных значений в текущей порции
        /// </summary>
        protected int PortionItemsCount
        {
            get { return _currentPortion == null ? 0 : _currentPortion.ItemsCount; }
        }

        protected abstract double? GetValue(T rawValue);

        protected abstract bool IsPortionFull(T rawValue);

        protected abstract void BaseClear();

        public void Add(T rawValue)
        {
            lock (ObjLocker)
            {
                _lastAddTicks = Environment.TickCount;
                // The raw value that fills a portion opens the next one: it becomes
                // PortionFirstItemRawValue and is counted there.
                if (_currentPortion == null || IsPortionFull(rawValue))
                {
                    _currentPortion = new Portion();
                    PortionFirstItemRawValue = rawValue;
                    _portions.Enqueue(_currentPortion);
                    // With analysePortions set to 3, starting the fourth portion drops the first,
                    // leaving the current one and the two before it.
                    while (_portions.Count > _analysePortions)
                    {
                        _portions.Dequeue();
                    }
                }
                // ItemsCount counts every raw value, while ValuesCount in Portion.Add counts only
                // those that GetValue turned into a number.
                _currentPortion.ItemsCount++;
                double? value = GetValue(rawValue);
                if (value.HasValue)
                {
                    _currentPortion.Add(value.Value);
                }
            }
        }

        public double Avg
        {
            get
            {
                lock (ObjLocker)
                {
                    double sum = 0;
                    int count = 0;
                    foreach (var portion in _portions)
                    {
                        sum += portion.Sum;
                        count += portion.ValuesCount;
                    }
                    // All kept values are averaged together rather than averaging the per-portion
                    // means; with no values the result is 0.
                    return count == 0 ? 0 : sum / count;
                }
            }
        }

        public double Min
        {
            get { return Extreme(p => p.Min, Math.Min); }
        }

        public double Max
        {
            get { return Extreme(p => p.Max, Math.Max); }
        }

        /// <summary>
        /// Есть ли значения и приходили ли они за последние ms миллисекунд
        /// </summary>
        public bool IsStatisticsActual(int ms)
        {
            lock (ObjLocker)
            {
                // Clear leaves _lastAddTicks alone, but the null current portion makes this false
                // until the next Add.
                return _currentPortion != null && !Common.IsTimeOver(_lastAddTicks, ms);
            }
        }

        public void Clear()
        {
            lock (ObjLocker)
            {
                _portions.Clear();
                _currentPortion = null;
                BaseClear();
            }
        }

        private double Extreme(Func<Portion, double> value, Func<double, double, double> choose)
        {
            lock (ObjLocker)
            {
                double? result = null;
                foreach (var portion in _portions)
                {
                    // Portions without values are skipped so their zero Min and Max do not count;
                    // if none are left the result is 0.
                    if (portion.ValuesCount > 0)
                    {
                        result = result.HasValue ? choose(result.Value, value(portion)) : value(portion);
                    }
                }
                return result ?? 0;
            }
        }

        private class Portion
        {
            public int ItemsCount;
            public int ValuesCount;
            public double Sum;
            public double Min;
            public double Max;

            public void Add(double value)
            {
                Min = ValuesCount == 0 ? value : Math.Min(Min, value);
                Max = ValuesCount == 0 ? value : Math.Max(Max, value);
                Sum += value;
                ValuesCount++;
            }
        }
    }
}
