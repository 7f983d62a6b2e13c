/*
 * Runs the F-transform calls that plug-ins use, all of which go through the native f_transform
 * library, on small inputs whose results can be worked out by hand. It checks component counts,
 * one- and two-dimensional direct and inverse transforms, and the image filter. It also checks how
 * bad arguments come back: as exceptions with the native error text, or as ArgumentException.
 */
using System;
using CALVITRO.FIC.Lib;
using CALVITRO.FIC.Lib.Basic.ArrayOps;
using CALVITRO.FTransformDLLProxy;
using Xunit;

namespace FIC.Tests
{
    /// <summary>
    /// The library's F-transform calls for plug-in authors, through the native f_transform library.
    /// </summary>
    public class FTransformTests
    {
        private static void Near(double[] expected, double[] actual)
        {
            // Equal lengths, then each value equal to 12 decimal places.
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i], actual[i], 12);
        }

        [Fact]
        public void ComponentCountsReachTheLastPointAndNeverFallBelowOne()
        {
            // The counts fit a node every 3 points from index 0 up to or past the last index: ten
            // points end at 9, so nodes 0,3,6,9 give 4; eleven end at 10, so a fifth node at 12 is
            // needed; a single point or a spacing of 0 still gives one.
            Assert.Equal(4, DLLProvider.CountNumberOfComponents(10, 3));
            Assert.Equal(5, DLLProvider.CountNumberOfComponents(11, 3));
            Assert.Equal(1, DLLProvider.CountNumberOfComponents(1, 4));
            Assert.Equal(1, DLLProvider.CountNumberOfComponents(10, 0));
            Assert.Equal(4 * 5, DLLProvider.CountNumberOfComponents2D(10, 11, 3));
        }

        [Fact]
        public void TheLibraryIsFoundInTheStartupFolderWithNoOtherCandidates()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Given only the startup folder and no other candidates, the library is found there
            // and that folder is returned.
            Assert.Equal(folder, AccessManager.MakeDLLAccessable(folder, null));
        }

        [Fact]
        public void OneDimensionalTransformAveragesOverTriangularBasesAndInvertsBetweenNodes()
        {
            double[] components = FTransformDouble.DirectFuzzyTransformation(new double[] { 0, 1, 2, 3, 4 }, 2);
            // Nodes sit at 0, 2 and 4, and each point is weighted by its distance to the node (1,
            // then ½): (0·1 + 1·½)/1.5 = 1/3, (½ + 2 + 1.5)/2 = 2, (1.5 + 4)/1.5 = 11/3.
            Near(new[] { 1.0 / 3, 2, 11.0 / 3 }, components);
            // The range 0..4 gives four points: nodes give their component back, and a point
            // midway between nodes gets the mean of the two.
            Near(new[] { 1.0 / 3, (1.0 / 3 + 2) / 2, 2, (2 + 11.0 / 3) / 2 }, FTransformDouble.InverseFuzzyTransformation(components, 2, 0, 4));

            byte[] flat = { 200, 200, 200, 200, 200, 200, 200 };
            // Seven equal bytes with spacing 3 give nodes 0, 3 and 6; a constant survives both
            // directions exactly.
            byte[] flatComponents = ArrFT.ByteArrayToFT(flat, 3);
            Assert.Equal(new byte[] { 200, 200, 200 }, flatComponents);
            Assert.Equal(flat, ArrFT.IFTToByteArray(flatComponents, 3, 0, 7));
        }

        [Fact]
        public void TwoDimensionalTransformByPointsPerBaseGivesAFlatImageBackExactly()
        {
            byte[] flat = new byte[5 * 7];
            for (int i = 0; i < flat.Length; i++) flat[i] = 255;
            byte[] components = DLLProvider.DirectFuzzyTransformation2D(flat, 5, 7, 2);
            // By the same count rule, sides of 5 and 7 with spacing 2 give 3 and 4 nodes.
            Assert.Equal(3 * 4, components.Length);
            Assert.Equal(flat, DLLProvider.InverseFuzzyTransformation2D(components, flat.Length, 5, 7, 2));

            double[] corners = FTransformDouble.DirectFuzzyTransformation2DByPointsPerBase(new double[] { 0, 0, 0, 9 }, 2, 2, 2);
            // The first node weighs the four points 1, ½, ½, ¼, so it gets 9·¼ / 2.25 = 1; the
            // last node lies at index 2, past the data, so only point (1,1) reaches it and it gets
            // exactly 9.
            Assert.Equal(new double[] { 9.0 / (3 * 3), 9 }, new[] { corners[0], corners[3] });
        }

        [Fact]
        public void TwoDimensionalTransformByNumberOfComponentsSpreadsNodesEvenly()
        {
            // A plane f(r, c) = r + 2c: the inner node lies on the middle point, where a plane's
            // component is its value.
            double[] plane = new double[5 * 5];
            for (int r = 0; r < 5; r++)
                for (int c = 0; c < 5; c++)
                    plane[r * 5 + c] = r + 2 * c;
            double[] components = DLLProvider.DirectFuzzyTransformation2DByNumberOfComponents(plane, 5, 5, 3);
            // Three components per side, nodes at 0, 2 and 4; index 4 is the middle node at (2,2).
            Assert.Equal(9, components.Length);
            Assert.Equal(2 + 2 * 2, components[4], 12);

            byte[] flat = { 9, 9, 9, 9, 9, 9 };
            byte[] flatComponents = DLLProvider.DirectFuzzyTransformation2DByNumberOfComponents(flat, 2, 3, 2);
            Assert.Equal(new byte[] { 9, 9, 9, 9 }, flatComponents);
            Assert.Equal(flat, DLLProvider.InverseFuzzyTransformation2DByNumberOfComponents(flatComponents, 2, 3));
        }

        [Fact]
        public void ImageFilterSmoothsInPlaceAndKeepsAFlatImage()
        {
            byte[] flat = { 7, 7, 7, 7, 7, 7, 7, 7, 7 };
            // 0 means success, and the array is filtered in place.
            Assert.Equal(0, DLLProvider.ImageFTFilter(flat, 3, 3, 2));
            Assert.Equal(new byte[] { 7, 7, 7, 7, 7, 7, 7, 7, 7 }, flat);

            double[] spike = { 0, 0, 0, 0, 90, 0, 0, 0, 0 };
            FTransformDouble.ImageFTFilter(spike, 3, 3, 2);
            // The value left at the spike is 90/4·(2/3)·(2/3) = 10.
            Assert.Equal(90.0 / 4 * (2.0 / 3) * (2.0 / 3), spike[4], 12);
        }

        [Fact]
        public void BadArgumentsComeBackAsExceptions()
        {
            // Errors from the native library come back as exceptions that carry its message text.
            Exception invalid = Assert.ThrowsAny<Exception>(() => DLLProvider.DirectFuzzyTransformation(new byte[] { 1, 2, 3 }, 1));
            Assert.Contains("Invalid argument", invalid.Message);
            Assert.Contains("Invalid argument", Assert.ThrowsAny<Exception>(() => DLLProvider.ImageFTFilter(new byte[4], 2, 2, 0)).Message);
            Assert.Contains("Invalid argument", Assert.ThrowsAny<Exception>(() => DLLProvider.DirectFuzzyTransformation2DByNumberOfComponents(new double[6], 2, 3, 3)).Message);
            // Five values cannot fill a 2×3 image, and the inverse is then given five components
            // where it expects a different count.
            Assert.Contains("size of data", Assert.ThrowsAny<Exception>(() => FTransformDouble.DirectFuzzyTransformation2DByPointsPerBase(new double[5], 2, 3, 2)).Message);
            Assert.Contains("size of component", Assert.ThrowsAny<Exception>(() => FTransformDouble.InverseFuzzyTransformation2DByPointsPerBase(new double[5], 6, 2, 3, 2)).Message);

            // These cases throw ArgumentException itself, not just any exception.
            Assert.Throws<ArgumentException>(() => DLLProvider.InverseFuzzyTransformation(new byte[] { 1 }, 2, 3, 3));
            Assert.Throws<ArgumentException>(() => DLLProvider.DirectFuzzyTransformation2DByNumberOfComponents(new byte[4], 2, 2, 1));
            Assert.Throws<ArgumentException>(() => DLLProvider.InverseFuzzyTransformation2DByNumberOfComponents(new byte[8], 3, 3));
        }
    }
}
