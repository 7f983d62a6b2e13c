using CALVITRO.FIC.Lib.Basic.Compression;
using System.IO;

namespace cNone
{
    public class Compression : CALVITRO.FIC.Lib.Basic.Compression.Compression
    {
        #region Compression Members

        public override void Compress(byte[] sourceData, long sourceDataLength, System.IO.Stream targetStream)
        {
            // The cast to int limits one call to int.MaxValue bytes; a larger length overflows.
            targetStream.Write(sourceData, 0, (int)sourceDataLength);
            targetStream.Flush();
        }

        public override void Decompress(System.IO.Stream sourceStream, ref byte[] targetData, ref long targetDataLength)
        {
            // Length requires a seekable stream and counts every byte, so the stream must hold
            // only this payload.
            targetDataLength = sourceStream.Length;
            targetData = new byte[targetDataLength];
            // Reads from the stream's current position, so the caller must position it at the
            // start; a single Read may return fewer bytes than asked, and the return value is not
            // checked.
            sourceStream.Read(targetData, 0, (int)targetDataLength);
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
