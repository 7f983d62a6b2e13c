/*
 * Holds this plugin's forward statistics: the number of blocks found in each of the three colour
 * planes, and the average block length, both formatted as three values joined with " / ".
 */
namespace iSimilarBlock
{
    public class ForwardStatistics : CALVITRO.FIC.Lib.Basic.Classes.ForwardStatistics
    {
        private string _BlockCounts;
        public string BlockCounts
        {
            get { return _BlockCounts; }
            set { _BlockCounts = value; }
        }

        private string _AverageBlockLengths;
        public string AverageBlockLengths
        {
            get { return _AverageBlockLengths; }
            set { _AverageBlockLengths = value; }
        }

        public ForwardStatistics(string description, int[] blockCounts, int imageSize)
            : base (description)
        {
            this._BlockCounts = blockCounts[0] + " / " + blockCounts[1] + " / " + blockCounts[2];
            // Integer division of the pixel count by each plane's block count, so 10000 pixels in
            // 48 blocks gives 208. A block count of 0 throws DivideByZeroException.
            this._AverageBlockLengths = (imageSize / blockCounts[0]) + " / " + (imageSize / blockCounts[1]) + " / " + (imageSize / blockCounts[2]);
        }
    }
}
