/*
 * Compresses a byte array into a stream as an 8-byte length prefix followed by raw Deflate data,
 * and expands such a stream back into a new array. Decompress seeks to position 0, so the stream
 * must start with the prefix that Compress wrote. That prefix bounds how many bytes are inflated
 * and is checked against the count actually produced.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;

using CALVITRO.FIC.Lib.Basic.Compression;

namespace cDeflate {
    public class DeflateCompression : Compression {
        #region Compression Members
        public override void Compress(byte[] sourceData, long sourceDataLength, Stream targetStream) {
            // The prefix is the Int64 in the machine's byte order, so Decompress must run with the
            // same byte order to read it back.
            Byte[] tmpCount = BitConverter.GetBytes(sourceDataLength);
            //Write length of source data as well, so we will be able to read it at the end
            targetStream.Write(tmpCount, 0, tmpCount.Length);
            DeflateStream compressionStream = new DeflateStream(targetStream, CompressionMode.Compress, true);
            // Only the first sourceDataLength bytes of sourceData are compressed.
            compressionStream.Write(sourceData, 0, (int)sourceDataLength);
            // Closing flushes the final Deflate block into targetStream, while leaveOpen keeps
            // targetStream usable.
            compressionStream.Close();
        }

        /// <summary>
        /// Expands a Deflate-compressed data to the target array
        /// </summary>
        /// <param name="sourceStream"></param>
        /// <param name="targetData"></param>
        /// <param name="targetDataLength"></param>
        public override void Decompress(Stream sourceStream, ref byte[] targetData, ref long targetDataLength) {
            sourceStream.Position = 0;
            Int64 dataCountWAG = 0; //Data size without alignment and padding
            Byte[] tmpCount = new Byte[8];
            sourceStream.Read(tmpCount, 0, 8);
            dataCountWAG = BitConverter.ToInt64(tmpCount, 0);
            // The loop below casts the remaining count to int, so lengths outside 0 to
            // int.MaxValue are rejected first.
            if (dataCountWAG < 0 || dataCountWAG > int.MaxValue) {
                throw new Exception("Decompression failed - stored data length is out of range!");
            }

            DeflateStream decompressionStream = new DeflateStream(sourceStream, CompressionMode.Decompress, true);
            
            targetDataLength = dataCountWAG;
            MemoryStream decompressedData = new MemoryStream();
            Byte[] buffer = new Byte[81920];
            long count = 0;
            int read;
            // Each read asks for at most the remaining bytes. For example, with 100000 expected,
            // the first read asks for up to 81920 and the next for up to 18080.
            while (count < dataCountWAG && (read = decompressionStream.Read(buffer, 0, (int)Math.Min(buffer.Length, dataCountWAG - count))) > 0) {
                decompressedData.Write(buffer, 0, read);
                count += read;
            }
            // Passing true above leaves the caller's stream open when this one is closed.
            decompressionStream.Close();
            // A short count means the Deflate data ended before reaching the stored length.
            if (count != dataCountWAG) {
                throw new Exception("Decompression failed - expected component count is not equal to loaded!");
            }
            targetData = decompressedData.ToArray();
        }

        public override string Author {
            get { return "Alex Sample"; }
        }

        public override string Name {
            get { return "Deflate (ZIP) compression"; }
        }

        public override string Description {
            get { return "Default compression made by MS .NET Framework"; }
        }
        #endregion
    }
}
