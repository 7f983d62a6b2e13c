/*
 * Pins down the byte rules in ArrOperator and ArrConverter. Arrays are joined behind a two-byte
 * count, with three-byte lengths when asked, and SplitArrays reads that form back. Bytes are
 * spliced into and cut out of an array at an index. Two- and three-byte integers are written
 * big-endian, either as lists or at a running index that each call moves past what it wrote or
 * read.
 */
using System;
using CALVITRO.FIC.Lib.Basic.ArrayOps;
using Xunit;

namespace FIC.Tests
{
    /// <summary>
    /// The stored format of every plug-in rests on these rules.
    /// </summary>
    public class ArrayRulesTests
    {
        [Fact]
        public void JoinArraysWritesCountLengthsAndDataThatSplitArraysReadsBack()
        {
            byte[] joined = null;
            // joined starts null; JoinArrays fills it through the ref, and the empty third array
            // still gets its own length entry.
            ArrOperator.JoinArrays(ref joined, true, new byte[] { 1, 2 }, new byte[] { 3, 4, 5, 6, 7 }, new byte[0]);

            // Count 3 as 0,3, then lengths 2, 5 and 0 as 0,0,2 / 0,0,5 / 0,0,0, then the seven
            // data bytes; the empty array adds no data, and SplitArrays still hands it back as an
            // empty array.
            Assert.Equal(new byte[] { 0, 3, 0, 0, 2, 0, 0, 5, 0, 0, 0, 1, 2, 3, 4, 5, 6, 7 }, joined);
            byte[][] split = ArrOperator.SplitArrays(joined);
            Assert.Equal(3, split.Length);
            Assert.Equal(new byte[] { 1, 2 }, split[0]);
            Assert.Equal(new byte[] { 3, 4, 5, 6, 7 }, split[1]);
            Assert.Empty(split[2]);

            ArrOperator.JoinArrays(ref joined, false, new byte[] { 1, 2 }, new byte[] { 3 });
            // With false, only the count 0,2 is written and the data follows with no lengths, so
            // the borders between arrays are lost.
            Assert.Equal(new byte[] { 0, 2, 1, 2, 3 }, joined);
        }

        [Fact]
        public void InsertToArrayAndRemoveFromArraySpliceAtTheGivenIndex()
        {
            byte[] array = { 1, 2, 5 };
            ArrOperator.InsertToArray(new byte[] { 3, 4 }, ref array, 2);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, array);

            byte[] removed;
            // Cuts 3 bytes starting at index 1, {2,3,4}, and leaves {1,5}.
            ArrOperator.RemoveFromArray(ref array, 1, 3, out removed);
            Assert.Equal(new byte[] { 2, 3, 4 }, removed);
            Assert.Equal(new byte[] { 1, 5 }, array);

            ArrOperator.RemoveFromArray(ref array, 1);
            Assert.Equal(new byte[] { 1 }, array);
        }

        [Fact]
        public void TwoAndThreeByteIntegersAreBigEndianAndRefuseOverflow()
        {
            // 300 = 1·256 + 44; 65536 needs a third byte, so it overflows, and 66051 = 1·65536 +
            // 2·256 + 3.
            Assert.Equal(new byte[] { 1, 44 }, ArrConverter.IntTo2ByteList(300).ToArray());
            Assert.Equal(new byte[] { 255, 255 }, ArrConverter.IntTo2ByteList(65535).ToArray());
            Assert.Throws<OverflowException>(() => ArrConverter.IntTo2ByteList(65536));
            Assert.Equal(new byte[] { 1, 2, 3 }, ArrConverter.IntTo3ByteList(66051).ToArray());
            Assert.Throws<OverflowException>(() => ArrConverter.IntTo3ByteList(16777216));

            byte[] block = new byte[6];
            int index = 1;
            ArrConverter.IntTo2ByteArray(ref block, ref index, 65535);
            // Starting at index 1, the two-byte write moves the index to 3 and the three-byte
            // write moves it to 6, filling the block to its end.
            ArrConverter.IntTo3ByteArray(ref block, ref index, 16777215);
            Assert.Equal(6, index);
            index = 1;
            Assert.Equal(65535, ArrConverter.IntFrom2ByteArray(block, ref index));
            Assert.Equal(16777215, ArrConverter.IntFrom3ByteArray(block, ref index));
            Assert.Equal(6, index);
        }
    }
}
