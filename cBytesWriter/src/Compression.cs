/*
 * Turns a byte buffer into decimal text on a stream through the compression base class's hooks,
 * and cannot read that text back.
 */
using System;
using System.IO;
using CALVITRO.FIC.Lib.Basic.Compression;

namespace cBytesWriter
{
    public class Compression : CALVITRO.FIC.Lib.Basic.Compression.Compression
    {
        #region Compression Members

        public override void Compress(byte[] sourceData, long sourceDataLength, Stream targetStream)
        {

            StreamWriter writer = new StreamWriter(targetStream);

            // Only the first sourceDataLength bytes are written. The format "000 " gives four
            // characters per byte, so 7 becomes "007 " and 255 becomes "255 ".
            for (int i = 0; i < sourceDataLength; i++)
                writer.Write(sourceData[i].ToString("000 "));

            // Flush pushes the buffered text into targetStream. The writer is not disposed, so the
            // stream stays open for the caller.
            writer.Flush();

        }

        public override void Decompress(Stream sourceStream, ref byte[] targetData, ref long targetDataLength)
        {
            // Any call throws, so this format is write-only.
            throw new NotSupportedException();
        }

        public override string Author
        {
            get { return "John Sample"; }
        }

        public override string Name
        {
            get { return "Text-writed bytes"; }
        }

        public override string Description
        {
            get { return "Writing byte-values (numbers) to disc."; }
        }

        #endregion
    }
}
