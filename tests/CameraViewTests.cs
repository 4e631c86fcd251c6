/*
 * Checks two CameraView helpers that need no server or UI: McMD5's hex fingerprint, against fixed
 * digests and the framework's MD5, and GridTypesHelper's layout arithmetic and its choice of grid
 * for a number of channels.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CameraView;
using CameraView.Grids;
using Xunit;

namespace Tests
{
    public class CameraViewTests
    {
        private static string Md5(byte[] data)
        {
            return new McMD5 { ValueAsByte = data }.FingerPrint;
        }

        [Fact]
        public void McMD5GivesTheKnownDigests()
        {
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Md5(new byte[0]));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5(Encoding.UTF8.GetBytes("abc")));
            Assert.Equal("9e107d9d372bb6826bd81d3542a419d6", Md5(Encoding.UTF8.GetBytes("The quick brown fox jumps over the lazy dog")));
            // These lengths sit at MD5's padding edges: 55 bytes still fit with the padding and
            // the 8-byte length into one 64-byte block, 56 need a second block, and 64 fill one
            // exactly.
            foreach (int length in new[] { 55, 56, 64, 1000 })
            {
                // The bytes are i * 7 cut to a byte, so they wrap past 255 from i = 37 on.
                var data = Enumerable.Range(0, length).Select(i => (byte)(i * 7)).ToArray();
                using (var md5 = MD5.Create())
                {
                    Assert.Equal(string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2"))), Md5(data));
                }
            }
        }

        [Fact]
        public void EveryGridTypeLaysOutItsCapacity()
        {
            var sorted = GridTypesHelper.SortedGridTypes;
            Assert.Equal(19, sorted.Count);
            Assert.DoesNotContain(GridTypes.None, sorted);
            Assert.Equal(GridTypes.GridType1, sorted.First());
            Assert.Equal(GridTypes.GridType100, sorted.Last());
            foreach (var gridType in sorted)
            {
                int span = GridTypesHelper.GetSpan(gridType);
                // A spanned cell fills a square of span + 1 positions a side but counts as one
                // cell, so each takes away (span + 1)² - 1 positions; with span 2, as GridType8
                // has, that is 8.
                int covered = GridTypesHelper.GetSpannedCells(gridType).Length * ((span + 1) * (span + 1) - 1);
                int cells = GridTypesHelper.GetColumns(gridType) * GridTypesHelper.GetRows(gridType) - covered;
                Assert.True(cells >= GridTypesHelper.TypeCapacity(gridType), gridType.ToString());
                // Usable cells must hold the capacity and leave fewer spare cells than one row is
                // wide.
                Assert.True(cells - GridTypesHelper.TypeCapacity(gridType) < GridTypesHelper.GetColumns(gridType), gridType.ToString());
            }
            Assert.Equal(3, GridTypesHelper.GetColumns(GridTypes.GridType3x2));
            Assert.Equal(2, GridTypesHelper.GetRows(GridTypes.GridType3x2));
            Assert.Equal(new[] { 0, 2, 8 }, GridTypesHelper.GetSpannedCells(GridTypes.GridType7));
            Assert.Equal(2, GridTypesHelper.GetSpan(GridTypes.GridType8));
        }

        [Fact]
        public void GridTypeIsChosenByTheNumberOfChannels()
        {
            Assert.Equal(GridTypes.GridType1, GridTypesHelper.GetGridTypeByChannelNum(1));
            Assert.Equal(GridTypes.GridType4, GridTypesHelper.GetGridTypeByChannelNum(3));
            Assert.Equal(GridTypes.GridType6, GridTypesHelper.GetGridTypeByChannelNum(5));
            Assert.Equal(GridTypes.GridType10, GridTypesHelper.GetGridTypeByChannelNum(10));
            // The choice stops at GridType16 for 40 channels, although larger types exist in the
            // sorted list.
            Assert.Equal(GridTypes.GridType16, GridTypesHelper.GetGridTypeByChannelNum(40));
            Assert.Equal(GridTypes.GridType9, GridTypesHelper.GetEqualSizeGridTypeByChannelNum(5, GridTypesHelper.SortedGridTypes));
        }
    }
}
