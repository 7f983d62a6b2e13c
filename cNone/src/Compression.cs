/*
 * Stores data unchanged behind the base class's compression interface. Compress writes the given
 * bytes to the target stream as they are, and Decompress reads the whole source stream back into a
 * new array. The source stream must support Length and Position, so a round trip returns the
 * original bytes.
 */
using CALVITRO.FIC.Lib.Basic.Compression;
using System.IO;

namespace cNone
{
    public class Compression : CALVITRO.FIC.Lib.Basic.Compression.Compression
    {
        #region Compression Members

        public override void Compress(byte[] sourceData, long sourceDataLength, System.IO.Stream targetStream)
        {
            // Only the first sourceDataLength bytes are written, so a 10-byte array with length 4
            // writes 4 bytes; the length must fit in an int.
            targetStream.Write(sourceData, 0, (int)sourceDataLength);
            targetStream.Flush();
        }

        public override void Decompress(System.IO.Stream sourceStream, ref byte[] targetData, ref long targetDataLength)
        {
            // The stream's full length sets both the array size and targetDataLength, so a 4-byte
            // stream gives a 4-byte array.
            targetDataLength = sourceStream.Length;
            targetData = new byte[targetDataLength];
            // Reads from the start, and again until every byte is in, as a single Read may return
            // fewer bytes than asked.
            sourceStream.Position = 0;
            int read = 0, count;
            while (read < targetDataLength && (count = sourceStream.Read(targetData, read, (int)targetDataLength - read)) > 0)
                read += count;
        }

        public override string Author
        {
            get { return "Sample Author"; }
        }

        public override string Name
        {
            get { return "No compression"; }
        }

        public override string Description
        {
            get { return "No compression, just data rewrited as bytes to disc"; }
        }

        #endregion
    }
}
