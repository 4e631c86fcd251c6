/*
 * Maps each GridTypes value to what a layout grid needs: description text, slot capacity, image
 * name, row and column counts, and which cells are enlarged and by how much. The selection methods
 * walk a list of types in order and return the first whose capacity covers a given number, while
 * SortedGridTypes builds a capacity-ordered list of all enum members by reflection. GetNumber
 * combines GetSpan, GetSpannedCells and GetColumns to turn a control's Grid row and column into
 * its slot index. GetCellWidth and GetCellHeight divide a parent's actual size by GetColumns and
 * GetRows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

namespace CameraView.Grids
{
    public static class GridTypesHelper
    {
        #region static consts

        /// <summary>
        /// Built anew on every get, so a caller may change the returned list without affecting the
        /// next caller. Its entries rise in capacity (1, 4, 6, 6, 7, 8, 9, 10, 13, 16), and
        /// GetGridTypeByChannelNum relies on that order when it uses this list as its default.
        /// </summary>
        public static List<GridTypes> GridTypesAllowedByDefault
        {
            get
            {
                return new List<GridTypes>
                           {
                               GridTypes.GridType1,
                               GridTypes.GridType4,
                               GridTypes.GridType6,
                               GridTypes.GridType3x2,
                               GridTypes.GridType7,
                               GridTypes.GridType8,
                               GridTypes.GridType9,
                               GridTypes.GridType10,
                               GridTypes.GridType13,
                               GridTypes.GridType16
                           };
            }
        }


        /// <summary>
        /// Also a fresh list on every get; it holds only GridType1.
        /// </summary>
        public static List<GridTypes> GridTypesLocked
        {
            get
            {
                return new List<GridTypes>
                           {
                               GridTypes.GridType1
                           };
            }
        }

        #endregion


        /// <summary>
        /// GridType3x2 and GridType4x2 reuse the GridType6 and GridType8 texts, and any value not
        /// listed falls back to the GridType1 text.
        /// </summary>
        public static String TypeDescription(GridTypes type)
        {
            switch (type)
            {
                case GridTypes.GridType1:
                    return Localization.Localization.GridType1;
                case GridTypes.GridType2:
                    return Localization.Localization.GridType2;
                case GridTypes.GridType4:
                    return Localization.Localization.GridType4;
                case GridTypes.GridType6:
                    return Localization.Localization.GridType6;
                case GridTypes.GridType7:
                    return Localization.Localization.GridType7;
                case GridTypes.GridType8:
                    return Localization.Localization.GridType8;
                case GridTypes.GridType9:
                    return Localization.Localization.GridType9;
                case GridTypes.GridType10:
                    return Localization.Localization.GridType10;
                case GridTypes.GridType12:
                    return Localization.Localization.GridType12;
                case GridTypes.GridType13:
                    return Localization.Localization.GridType13;
                case GridTypes.GridType16:
                    return Localization.Localization.GridType16;
                case GridTypes.GridType20:
                    return Localization.Localization.GridType20;
                case GridTypes.GridType24:
                    return Localization.Localization.GridType24;
                case GridTypes.GridType25:
                    return Localization.Localization.GridType25;
                case GridTypes.GridType36:
                    return Localization.Localization.GridType36;
                case GridTypes.GridType3x2:
                    return Localization.Localization.GridType6;
                case GridTypes.GridType4x2:
                    return Localization.Localization.GridType8;
                case GridTypes.GridType64:
                    return Localization.Localization.GridType64;
                case GridTypes.GridType100:
                    return Localization.Localization.GridType100;
                default:
                    return Localization.Localization.GridType1;
            }
        }

        public static String TypeDescriptionShort(GridTypes type)
        {
            return "";
        }

        /// <summary>
        /// Number of slots a layout offers. GridType3x2 gives 6 and GridType4x2 gives 8, matching
        /// GridType6 and GridType8, and unlisted values count as 1. Sorting and both selection
        /// methods compare these numbers.
        /// </summary>
        public static Int32 TypeCapacity(GridTypes type)
        {
            switch (type)
            {
                case GridTypes.GridType1:
                    return 1;
                case GridTypes.GridType2:
                    return 2;
                case GridTypes.GridType4:
                    return 4;
                case GridTypes.GridType6:
                    return 6;
                case GridTypes.GridType7:
                    return 7;
                case GridTypes.GridType8:
                    return 8;
                case GridTypes.GridType9:
                    return 9;
                case GridTypes.GridType10:
                    return 10;
                case GridTypes.GridType12:
                    return 12;
                case GridTypes.GridType13:
                    return 13;
                case GridTypes.GridType16:
                    return 16;
                case GridTypes.GridType20:
                    return 20;
                case GridTypes.GridType24:
                    return 24;
                case GridTypes.GridType25:
                    return 25;
                case GridTypes.GridType36:
                    return 36;
                case GridTypes.GridType3x2:
                    return 6;
                case GridTypes.GridType4x2:
                    return 8;
                case GridTypes.GridType64:
                    return 64;
                case GridTypes.GridType100:
                    return 100;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Base file name that GridButton uses to build image paths such as "3x2.png" and
        /// "3x2_a.png"; unlisted values map to "1".
        /// </summary>
        public static String ImageName(GridTypes type)
        {
            switch (type)
            {
                case GridTypes.GridType1:
                    return "1";
                case GridTypes.GridType2:
                    return "2";
                case GridTypes.GridType4:
                    return "4";
                case GridTypes.GridType6:
                    return "6";
                case GridTypes.GridType7:
                    return "7";
                case GridTypes.GridType8:
                    return "8";
                case GridTypes.GridType9:
                    return "9";
                case GridTypes.GridType10:
                    return "10";
                case GridTypes.GridType12:
                    return "12";
                case GridTypes.GridType13:
                    return "13";
                case GridTypes.GridType16:
                    return "16";
                case GridTypes.GridType20:
                    return "20";
                case GridTypes.GridType24:
                    return "24";
                case GridTypes.GridType25:
                    return "25";
                case GridTypes.GridType36:
                    return "36";
                case GridTypes.GridType3x2:
                    return "3x2";
                case GridTypes.GridType4x2:
                    return "4x2";
                case GridTypes.GridType64:
                    return "64";
                case GridTypes.GridType100:
                    return "100";
                default:
                    return "1";
            }
        }

        /// <summary>
        /// True only for the square layouts 1, 4, 9, 16, 25, 36, 64 and 100. For these, GetRows and
        /// GetColumns derive the side from the capacity, and GetSpan and GetSpannedCells report no
        /// enlarged cells.
        /// </summary>
        public static Boolean IsEqualSizeGrid(GridTypes type)
        {
            switch (type)
            {
                case GridTypes.GridType1:
                    return true;
                case GridTypes.GridType4:
                    return true;
                case GridTypes.GridType9:
                    return true;
                case GridTypes.GridType16:
                    return true;
                case GridTypes.GridType25:
                    return true;
                case GridTypes.GridType36:
                    return true;
                case GridTypes.GridType64:
                    return true;
                case GridTypes.GridType100:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Сортированный список объединений
        /// </summary>
        public static List<GridTypes> SortedGridTypes
        {
            get
            {
                var newSortedList = new List<GridTypes>();
           
                // The enum's public static fields are its members; each field value is read back
                // as a GridTypes value.
                foreach (GridTypes v in typeof(GridTypes).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.GetValue(null)))
                {
                    // The member whose value is 0 is left out of the result.
                    if ((int)v == 0) continue;
                    int indexForInsert = 0;
                    // Insertion sort that steps past every entry whose capacity is not greater, so
                    // a new item lands after equal ones. If GridType6 is already in the list when
                    // GridType3x2 (also 6) arrives, GridType3x2 goes right after it, so ties keep
                    // the order reflection returned.
                    for (int i = 0; i < newSortedList.Count; i++)
                    {
                        if (TypeCapacity(newSortedList[i]) > TypeCapacity(v))
                            break;
                        indexForInsert++;
                    }
                    newSortedList.Insert(indexForInsert, v);
                }
                return newSortedList;
            }
        }

        /// <summary>
        /// Индекс по умолчанию сетки на основе номера канала
        /// </summary>
        public static GridTypes GetGridTypeByChannelNum(int num, List<GridTypes> availableGridTypes = null)
        {
            // A null list means the default list.
            if (availableGridTypes == null)
            {
                availableGridTypes = GridTypesAllowedByDefault;
            }

            // First() throws on an empty list; this starting value is overwritten inside the loop
            // whenever the list has entries.
            var res = availableGridTypes.First();

            // Returns the first entry, in list order, whose capacity is at least num, or the last
            // entry if none fits. With the default list, num 5 passes GridType1 and GridType4 and
            // stops at GridType6, while num 20 fits nothing and yields GridType16. The list is not
            // re-sorted here, so its given order decides the result.
            foreach(var v in availableGridTypes)
            {
                res = v;
                if (num <= TypeCapacity(v)) return v;
            }

            return res;
        }

        /// <summary>
        /// Класический режим 1х1, 2х2, 3х3 ...
        /// </summary>
        public static GridTypes GetEqualSizeGridTypeByChannelNum(int num, List<GridTypes> availableGridTypes)
        {

            // There is no null default here. If the list has no square layout, the loop never runs
            // and the first entry is returned even though it is not square.
            var res = availableGridTypes.First();

            // Only square layouts are tried, in list order. With the default list, num 5 checks 1
            // and 4, then returns GridType9, while num 20 ends at GridType16.
            foreach (var v in availableGridTypes.Where(IsEqualSizeGrid))
            {
                res = v;
                if (num <= TypeCapacity(v)) return v;
            }

            return res;
        }

        /// <summary>
        /// How many extra rows and columns each enlarged cell covers, so a block is span + 1 cells
        /// on a side. A value of 1 gives 2x2 blocks. GridType8's value of 2 gives one 3x3 block in
        /// a 4x4 grid, leaving 7 single cells, so 8 slots in all.
        /// </summary>
        public static int GetSpan(GridTypes gridType)
        {
            if (IsEqualSizeGrid(gridType)) return 0;

            switch (gridType)
            {
                case GridTypes.GridType6:
                    return 1;
                case GridTypes.GridType7:
                    return 1;
                case GridTypes.GridType10:
                    return 1;
                case GridTypes.GridType13:
                    return 1;
                case GridTypes.GridType8:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Linear indices (row * columns + column) of the top-left cell of each enlarged block. For
        /// GridType7 on its 4x4 grid, blocks start at 0, 2 and 8, so three 2x2 blocks use 12 cells
        /// and 4 single cells remain, 7 slots in all.
        /// </summary>
        public static int[] GetSpannedCells(GridTypes gridType)
        {
            if (IsEqualSizeGrid(gridType)) return new int[0];

            switch (gridType)
            {
                case GridTypes.GridType6:
                    return new[] { 0 };
                case GridTypes.GridType7:
                    return new[] { 0, 2, 8 };
                case GridTypes.GridType8:
                    return new[] { 0 };
                case GridTypes.GridType10:
                    return new[] { 0, 2 };
                case GridTypes.GridType13:
                    return new[] { 0 };
                default:
                    return new int[0];
            }
        }

        /// <summary>
        /// For square layouts the side is ceil(sqrt(capacity)), so 16 gives 4 and 100 gives 10.
        /// Other layouts come from the table, and a type not listed gives 0.
        /// </summary>
        public static int GetColumns(GridTypes gridType)
        {
            if (IsEqualSizeGrid(gridType))
            {
                var capacity = TypeCapacity(gridType);
                var span = (int)Math.Ceiling(Math.Sqrt(capacity));
                return span;
            }
            switch (gridType)
            {
                case GridTypes.GridType2:
                    return 2;
                case GridTypes.GridType6:
                    return 3;
                case GridTypes.GridType7:
                    return 4;
                case GridTypes.GridType8:
                    return 4;
                case GridTypes.GridType10:
                    return 4;
                case GridTypes.GridType12:
                    return 4;
                case GridTypes.GridType13:
                    return 4;
                case GridTypes.GridType20:
                    return 5;
                case GridTypes.GridType24:
                    return 6;
                case GridTypes.GridType3x2:
                    return 3;
                case GridTypes.GridType4x2:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Same rule as GetColumns for square layouts. GridType6 sits on a 3x3 grid whose 2x2 block
        /// at cell 0 leaves 5 single cells.
        /// </summary>
        public static int GetRows(GridTypes gridType)
        {
            if (IsEqualSizeGrid(gridType))
            {
                var capacity = TypeCapacity(gridType);
                var span = (int)Math.Ceiling(Math.Sqrt(capacity));
                return span;
            }
            switch (gridType)
            {
                case GridTypes.GridType2:
                    return 1;
                case GridTypes.GridType6:
                    return 3;
                case GridTypes.GridType7:
                    return 4;
                case GridTypes.GridType8:
                    return 4;
                case GridTypes.GridType10:
                    return 4;
                case GridTypes.GridType12:
                    return 3;
                case GridTypes.GridType13:
                    return 4;
                case GridTypes.GridType20:
                    return 4;
                case GridTypes.GridType24:
                    return 4;
                case GridTypes.GridType3x2:
                    return 2;
                case GridTypes.GridType4x2:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts a control's Grid row and column into its slot number. It counts the cells, up
        /// to and including its own, that lie inside an enlarged block without being that block's
        /// top-left cell, and subtracts that count from the control's linear index.
        /// </summary>
        public static int GetNumber(GridTypes gridType, UserControl uc)
        {
            var result = 0;
            var span = GetSpan(gridType);
            var spanned = GetSpannedCells(gridType);
            var columns = GetColumns(gridType);
            var cell = Grid.GetRow(uc)*columns + Grid.GetColumn(uc);
            // The loop runs to cell inclusive. The check i > v keeps each block's own start cell
            // uncounted, so the large cell keeps its index.
            for (var i = 0; i <= cell; i++)
            {
                foreach (var v in spanned)
                {
                    // Cell i lies in the block starting at v when both its column offset and its
                    // row offset from v are below span + 1. For GridType6 (3 columns, span 1,
                    // block at 0), a control at row 1, column 2 has cell 5. Cells 1, 3 and 4 are
                    // covered, so its number is 5 - 3 = 2.
                    if (i > v && (i - v)%columns < span + 1 && (i - v)/columns < span + 1)
                    {
                        result++;
                    }
                }
            }

            result = cell - result;
            return result;
        }

        public static int MaxGridTypesInClient = 10;

        /// <summary>
        /// Width of one cell, rounded up to a whole pixel: a parent 1000 wide with GridType6's 3
        /// columns gives ceil(333.33) = 334.
        /// </summary>
        public static int GetCellWidth(UserControl parent, GridTypes gridType, UserControl uc)
        {
            return (int)Math.Ceiling(parent.ActualWidth / GetColumns(gridType));  
        }

        /// <summary>
        /// Height is worked out the same way from GetRows: GridType3x2 has 2 rows, so a parent 600
        /// high gives 300.
        /// </summary>
        public static int GetCellHeight(UserControl parent, GridTypes gridType, UserControl uc)
        {
            return (int)Math.Ceiling(parent.ActualHeight / GetRows(gridType));  
        }
    }

    

}
