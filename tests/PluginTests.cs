/*
 * Runs each plug-in the way the program chains them: an implementation turns an image into
 * components, a compression writes them, the implementation restores an image and rates it against
 * the source. Draw and Gradient build the test images, and RoundTrip does the chain and checks its
 * shared outcomes. Further cases cover how statistics are printed, the three compressions on four
 * bytes, errors that reach the user, and the text files written when SaveResultsAsTXTFiles is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using CALVITRO.FIC.Lib.Basic.Classes;
using Xunit;
using Compression = CALVITRO.FIC.Lib.Basic.Compression.Compression;

namespace FIC.Tests
{
    /// <summary>
    /// Each plug-in joined as the program joins them: implementation, compression, restore, quality.
    /// </summary>
    public class PluginTests
    {
        internal static Bitmap Draw(int width, int height, Func<int, int, Color> color)
        {
            // Built pixel by pixel with SetPixel, so the colour function sets each pixel's exact
            // value.
            Bitmap image = new Bitmap(width, height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    image.SetPixel(x, y, color(x, y));
            return image;
        }

        internal static Bitmap Gradient(int width, int height)
        {
            // At 24×18 the channels stay in range (R 40–178, G 115–200, B 100–180); Color.FromArgb
            // throws for values outside 0–255, so much larger sizes would fail here.
            return Draw(width, height, (x, y) => Color.FromArgb(40 + 6 * x, 200 - 5 * y, 100 + 2 * x + 2 * y));
        }

        private static void RoundTrip(Implementation implementation, Settings settings, Image source, out QualityStatistics quality)
        {
            ForwardStatistics forward;
            InverseStatistics inverse;
            // ImageToComponents reports its figures through forward.
            byte[] components = implementation.ImageToComponents(source, settings, out forward);
            MemoryStream stream = new MemoryStream();
            // Deflate only shows that the components can be written; the image is restored from
            // the in-memory components, not from this stream.
            new cDeflate.DeflateCompression().Compress(components, components.Length, stream);
            Image restored = implementation.ComponentsToImage(components, out inverse);
            quality = implementation.GetQualityStatistic(source, restored);

            // CompressedLength counts the component bytes before any compression.
            Assert.Equal(components.Length, forward.CompressedLength);
            Assert.True(stream.Length > 0);
            Assert.NotNull(inverse);
            Assert.Equal(source.Size, restored.Size);
            Assert.NotEmpty(forward.ToInfoString() + inverse.ToInfoString() + quality.ToInfoString());
        }

        /// <summary>
        /// Feeds the theory: each row is a plug-in, its settings, and the highest average error
        /// allowed on the gradient; the grayscale rows allow up to 40.
        /// </summary>
        public static IEnumerable<object[]> Implementations()
        {
            // implementation, settings, largest average error on the colour gradient
            yield return new object[] { new CALVITRO.FIC.Implementations.iBasic.Implementation(), new CALVITRO.FIC.Implementations.iBasic.Settings(), 10.0 };
            yield return new object[] { new CALVITRO.FIC.Implementations.iBasic.Implementation(), new CALVITRO.FIC.Implementations.iBasic.Settings { IsGrayscale = true }, 40.0 };
            yield return new object[] { new iBasic2D.Implementation(), new iBasic2D.Settings(), 3.0 };
            yield return new object[] { new iBasic2D.Implementation(), new iBasic2D.Settings { IsGrayscale = true }, 40.0 };
            yield return new object[] { new iDaC.Implementation(), new iDaC.Settings(), 10.0 };
            yield return new object[] { new iDaC.Implementation(), new iDaC.Settings { UseYUV = true }, 12.0 };
            yield return new object[] { new iDifferentPPB.Implementation(), new iDifferentPPB.Settings(), 20.0 };
            yield return new object[] { new iSimilarBlock.Implementation(), new iSimilarBlock.Settings(), 8.0 };
        }

        [Theory]
        [MemberData(nameof(Implementations))]
        public void ImplementationRestoresAnImageCloseToTheSource(Implementation implementation, Settings settings, double maxAverageError)
        {
            QualityStatistics quality;
            RoundTrip(implementation, settings, Gradient(24, 18), out quality);
            Assert.InRange(quality.AverageError, 0, maxAverageError);

            // A single grey on a 9×7 image must come back without any error at all.
            Bitmap flat = Draw(9, 7, (x, y) => Color.FromArgb(90, 90, 90));
            RoundTrip(implementation, settings, flat, out quality);
            Assert.Equal(0, quality.MaxError);
        }

        private class RatioStatistics : CALVITRO.FIC.Lib.Basic.Classes.Statistics
        {
            /// <summary>
            /// The base is given a name, and the public float property is what ToInfoString prints.
            /// </summary>
            public RatioStatistics() : base("ratio") { }
            public float Ratio => 0.25f;
        }

        [Fact]
        public void StatisticsPrintFloatPropertiesAsNumbers()
        {
            // The expected text uses the same culture formatting, N7, so it holds for any decimal
            // separator.
            Assert.Contains("Ratio: " + 0.25.ToString("N7"), new RatioStatistics().ToInfoString());
        }

        [Fact]
        public void CompressionsWriteTheComponentsAndGiveThemBack()
        {
            // Includes 0 and 255, so both ends of the byte range are covered.
            byte[] data = { 7, 255, 0, 42 };
            Func<Compression, MemoryStream> compress = compression =>
            {
                MemoryStream stream = new MemoryStream();
                compression.Compress(data, data.Length, stream);
                // Rewound, so the stream can be read back from its first byte.
                stream.Position = 0;
                return stream;
            };
            Func<Compression, MemoryStream, byte[]> decompress = (compression, stream) =>
            {
                byte[] target = null;
                long length = 0;
                compression.Decompress(stream, ref target, ref length);
                // Decompress has to report the original length as well as the bytes.
                Assert.Equal(data.Length, length);
                return target;
            };

            MemoryStream plain = compress(new cNone.Compression());
            Assert.Equal(data, plain.ToArray());
            Assert.Equal(data, decompress(new cNone.Compression(), plain));
            // cBytesWriter writes each byte as three decimal digits and a space.
            Assert.Equal("007 255 000 042 ", Encoding.UTF8.GetString(compress(new cBytesWriter.Compression()).ToArray()));
            Assert.Equal(data, decompress(new cDeflate.DeflateCompression(), compress(new cDeflate.DeflateCompression())));
        }

        [Fact]
        public void ErrorsThatReachTheUserAreExceptions()
        {
            Bitmap image = Gradient(8, 8);
            Assert.Contains("Invalid argument", Assert.ThrowsAny<Exception>(() =>
                new iDifferentPPB.Implementation().ImageToComponents(image, new iDifferentPPB.Settings { Rppb = 1 })).Message);
            Assert.Contains("Settings type", Assert.ThrowsAny<Exception>(() =>
                new iBasic2D.Implementation().ImageToComponents(image, new iDaC.Settings())).Message);

            // A flat channel is one leaf: its length prefix, after the image size, the settings and
            // the joined arrays' count and lengths, is turned into a split with no room for children.
            byte[] components = new iDaC.Implementation().ImageToComponents(Draw(8, 8, (x, y) => Color.Gray), new iDaC.Settings());
            // The 2 + 3·3 part matches JoinArrays' two-byte count and three three-byte lengths, so
            // three arrays are joined; at offset 26, -8 is written over the prefix in the
            // machine's byte order.
            BitConverter.GetBytes(-8).CopyTo(components, 4 + 2 + 9 + 2 + 3 * 3);
            Assert.Throws<ArgumentException>(() => new iDaC.Implementation().ComponentsToImage(components));
        }

        [Fact]
        public void SaveResultsAsTXTFilesWritesTheMiddleResultsIntoTheCurrentFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fic-test-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string previous = Environment.CurrentDirectory;
            // The plug-ins write their text files into the current folder, so a fresh temp folder
            // is made current and restored afterwards.
            Environment.CurrentDirectory = folder;
            try
            {
                Bitmap image = Draw(6, 5, (x, y) => Color.FromArgb(10 * x, 20, 30 * y));
                new CALVITRO.FIC.Implementations.iBasic.Implementation().ImageToComponents(image, new CALVITRO.FIC.Implementations.iBasic.Settings());
                new iBasic2D.Implementation().ImageToComponents(image, new iBasic2D.Settings());
                // With the default settings, nothing is written.
                Assert.Empty(Directory.GetFiles(folder));

                new CALVITRO.FIC.Implementations.iBasic.Implementation().ImageToComponents(image, new CALVITRO.FIC.Implementations.iBasic.Settings { PointsPerBase = 5, SaveResultsAsTXTFiles = true });
                new iBasic2D.Implementation().ImageToComponents(image, new iBasic2D.Settings { SaveResultsAsTXTFiles = true });
                new iBasic2D.Implementation().ImageToComponents(image, new iBasic2D.Settings { IsGrayscale = true, SaveResultsAsTXTFiles = true });
                // One line per channel value: 6·5 pixels × 3 channels = 90.
                Assert.Equal(6 * 5 * 3, File.ReadAllLines("iBasic_ImageArray.txt").Length);
                // 90 values with 5 points per base give ceil(89/5) + 1 = 19 components, one per
                // line.
                Assert.Equal(1 + (6 * 5 * 3 - 1 + 4) / 5, File.ReadAllLines("iBasic_Components.txt").Length);
                // The first six R values are those of the top row, x·10, so values are written row
                // by row.
                Assert.Equal(new[] { 0.0, 10, 20, 30, 40, 50 }, Array.ConvertAll(File.ReadAllLines("iBasic2D_R_ImageArray.txt"), double.Parse).Take(6));
                Assert.Equal(2 * 3, File.ReadAllLines("iBasic2D_B_Components.txt").Length);
                // The grayscale run writes one value for each of the 30 pixels.
                Assert.Equal(6 * 5, File.ReadAllLines("iBasic2D_ImageArray.txt").Length);
                // Ten files in all: two from iBasic, six from the colour iBasic2D run, and two
                // from the grayscale one.
                Assert.Equal(2 + 6 + 2, Directory.GetFiles(folder).Length);
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }
    }
}
