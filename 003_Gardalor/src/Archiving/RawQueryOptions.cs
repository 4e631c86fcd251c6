/*
 * Builds a description of an archive query. It holds a list of OR-joined comparison groups, where
 * each group is an AND chain of column comparisons, plus ORDER BY directions, column updates, and
 * a limit and offset. Each group gets a sequence number from maxCompareOrder, and GetComparison
 * later uses that number to find the group. Comparison kinds become SQL-style operator text
 * through GetStringByDbDataComparisonTypes. Clear resets everything, including the counter, so
 * numbering restarts at 0.
 */
using System.Collections.Generic;

namespace Gardalor.Archiving
{
    [System.Serializable]
    public class RawQueryOptionsItem
    {
        public string DbDataComparisonTypesString{ get { return GetStringByDbDataComparisonTypes(DbDataComparisonTypes); } }

        public int ColIndex; // tEvents.OptionColumnsEventsIndex
        public ArchiveDbDataComparisonTypes DbDataComparisonTypes;
        public object Data;
        /// <summary>
        /// This is the group number, shared by every item in one AND chain and assigned by
        /// RawQueryOptions.
        /// </summary>
        public int CompareOrder;

        public RawQueryOptionsItem(int colIndex, ArchiveDbDataComparisonTypes dbDataComparisonTypes, object data, int order)
        {
            this.ColIndex = colIndex;
            this.DbDataComparisonTypes = dbDataComparisonTypes;
            this.Data = data;
            this.CompareOrder = order;
        }

        /// <summary>
        /// Each of the seven listed kinds maps to its operator text, for example NotEqual gives
        /// "&lt;&gt;" and Like gives "LIKE". Any other value throws ArgumentException, which also
        /// surfaces through DbDataComparisonTypesString.
        /// </summary>
        public static string GetStringByDbDataComparisonTypes(ArchiveDbDataComparisonTypes types)
        {
            switch (types)
            {
                case ArchiveDbDataComparisonTypes.Smaller: return "<";
                case ArchiveDbDataComparisonTypes.SmallerOrEqual: return "<=";
                case ArchiveDbDataComparisonTypes.Equal: return "=";
                case ArchiveDbDataComparisonTypes.BiggerOrEqual: return ">=";
                case ArchiveDbDataComparisonTypes.Bigger: return ">";
                case ArchiveDbDataComparisonTypes.NotEqual: return "<>";
                case ArchiveDbDataComparisonTypes.Like: return "LIKE";
                default: throw new System.ArgumentException();
            }
        }
    }

    [System.Serializable]
    public class RawQueryOptions
    {
        public List<List<RawQueryOptionsItem>> Comparisons = new List<List<RawQueryOptionsItem>>();
        public Dictionary<int, bool> OrderByMap = new Dictionary<int, bool>(); // tEvents.OptionColumnsEventsIndex, IsAscending
        public int? Limit = null;
        public int? Offset = null;

        /// <summary>
        /// Holds the next group number to hand out, which equals the number of groups added since
        /// construction or the last Clear.
        /// </summary>
        private int maxCompareOrder = 0;

        public void Clear()
        {
            this.maxCompareOrder = 0;
            this.Limit = null;
            this.Offset = null;
            this.Comparisons.Clear();
            this.OrderByMap.Clear();
            this.UpdateMap.Clear();
        }

        /// <summary>
        /// Добавить условие, которое будет формировать следующий блок 'OR': (Cond 1) OR ... OR (Cond n)
        /// </summary>
        public void AddComparison(int colIndex, ArchiveDbDataComparisonTypes dbDataComparisonTypes, object data)
        {
            var comparison = new List<RawQueryOptionsItem>();
            // The post-increment gives the first single comparison order 0 and leaves the counter
            // at 1.
            comparison.Add(new RawQueryOptionsItem(colIndex, dbDataComparisonTypes, data, this.maxCompareOrder++));
            this.Comparisons.Add(comparison);
        }

        /// <summary>
        /// Добавить цепочку '... AND ...' в блок 'Cond OR'
        /// </summary>
        public void AddComparison(List<int> colsList, List<ArchiveDbDataComparisonTypes> comparisonTypesList, List<object> dataList)
        {
            // The three lists are parallel, so item i is built from colsList[i],
            // comparisonTypesList[i] and dataList[i]. A null list or unequal lengths throw. Empty
            // lists pass the check and add an empty group that still uses up a number.
            if (colsList == null || comparisonTypesList == null || dataList == null ||
                colsList.Count != comparisonTypesList.Count || colsList.Count != dataList.Count)
                throw new System.ArgumentException();

            var comparison = new List<RawQueryOptionsItem>();
            for (var i = 0; i < colsList.Count; i++)
                comparison.Add(new RawQueryOptionsItem(colsList[i], comparisonTypesList[i], dataList[i], maxCompareOrder));
            this.Comparisons.Add(comparison);
            this.maxCompareOrder++;
        }

        /// <summary>
        /// ORDER BY [colName1] [DESC], [colName2] [DESC]
        /// </summary>
        public void AddOrderBy(int colIndex, bool isAscending)
        {
            // Adding the same column again overwrites its direction instead of adding a second
            // entry.
            if (!this.OrderByMap.ContainsKey(colIndex)) this.OrderByMap.Add(colIndex, isAscending);
            else this.OrderByMap[colIndex] = isAscending;
        }

        public void AddUpdate(int colIndex, object value)
        {
            if (!this.UpdateMap.ContainsKey(colIndex)) this.UpdateMap.Add(colIndex, value);
            else this.UpdateMap[colIndex] = value;
        }

        /// <summary>
        /// Counts groups, not items, so a three-item chain counts once.
        /// </summary>
        public int ComparisonsCount
        {
            get { return this.maxCompareOrder; }
        }

        public int OrderCount { get { return OrderByMap.Count; } }

        /// <summary>
        /// Переопределена в связи с невозможностью использования сортировки в Comparers.
        /// </summary>
        /// <param name="comparisonIndex"></param>
        /// <returns></returns>
        public List<RawQueryOptionsItem> GetComparison(int comparisonIndex)
        {
            // Groups are found by the CompareOrder of their first item, not by list position.
            // Empty groups are skipped, and an unknown index yields a new empty list rather than
            // null.
            for (var i = 0; i < this.Comparisons.Count; i++)
                if (this.Comparisons[i].Count > 0 && this.Comparisons[i][0].CompareOrder == comparisonIndex) return this.Comparisons[i];

            return new List<RawQueryOptionsItem>();
        }

        public Dictionary<int, object> UpdateMap = new Dictionary<int,object>();
    }
}
