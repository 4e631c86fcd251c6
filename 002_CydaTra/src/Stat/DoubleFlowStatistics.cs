/*
 * Passes each raw double through unchanged as the sample value. A portion closes once it holds a
 * fixed number of items, so the statistics cover roughly the last analyseValuesCount values split
 * into portions.
 */
namespace CydaTra.Stat
{
    /// <summary>
    /// Статистика самих значений по последним analyseValuesCount значениям
    /// </summary>
    public class DoubleFlowStatistics : BaseFlowStatistics<double>
    {
        private readonly int _portionValuesCount;

        public DoubleFlowStatistics(int analyseValuesCount, int analysePortions = 5)
            : base(analysePortions)
        {
            // Integer division: 12 values over 5 portions gives 2 items per portion, while 3
            // values over 5 portions gives 0, which is raised to 1 below.
            _portionValuesCount = analyseValuesCount / AnalysePortions;
            if (_portionValuesCount < 1)
            {
                _portionValuesCount = 1;
            }
        }

        protected override double? GetValue(double rawValue)
        {
            return rawValue;
        }

        protected override bool IsPortionFull(double rawValue)
        {
            return PortionItemsCount >= _portionValuesCount;
        }

        protected override void BaseClear()
        {
        }
    }
}
