/*
 * Measures how far a restored image departs from its source by comparing the two images' double
 * arrays index by index. The constructor does all the work: absolute error minimum, maximum and
 * mean, then RMSE, then a logarithmic figure against 255 derived from that RMSE. Each figure also
 * has a trimmed form that skips the first and last elements.
 */
using System;
using System.Linq;

namespace CALVITRO.FIC.Lib.Basic.Classes
{
    public class QualityStatistics : Statistics
    {
        #region Fields
        private Double _AverageError;
        private Double _AverageErrorTrimmed;
        private Double _MaxError;
        private Double _MaxErrorTrimmed;
        private Double _MinError;
        private Double _MinErrorTrimmed;

        private Double _RMSE;
        private Double _RMSETrimmed;
        private Double _PNSR;
        private Double _PNSRTrimmed;
        #endregion

        #region Properties

        public Double AverageError
        {
            get { return _AverageError; }
            private set { _AverageError = value; }
        }
        public Double AverageErrorTrimmed
        {
            get { return _AverageErrorTrimmed; }
            private set { _AverageErrorTrimmed = value; }
        }
        public Double MaxError
        {
            get { return _MaxError; }
            private set { _MaxError = value; }
        }
        public Double MaxErrorTrimmed
        {
            get { return _MaxErrorTrimmed; }
            private set { _MaxErrorTrimmed = value; }
        }
        public Double MinError
        {
            get { return _MinError; }
            private set { _MinError = value; }
        }
        public Double MinErrorTrimmed
        {
            get { return _MinErrorTrimmed; }
            private set { _MinErrorTrimmed = value; }
        }
        public Double RMSE
        {
            get { return _RMSE; }
            set { _RMSE = value; }
        }
        public Double RMSETrimmed
        {
            get { return _RMSETrimmed; }
            set { _RMSETrimmed = value; }
        }
        public Double PNSR
        {
            get { return _PNSR; }
        }
        public Double PNSRTrimmed
        {
            get { return _PNSRTrimmed; }
        }
        #endregion

        
        public QualityStatistics(String description, System.Drawing.Image source, System.Drawing.Image restored)
            : base(description+" - quality statistics")
        {
            // Minimums start at Double.MaxValue so the first difference replaces them, and stay
            // there on an empty array; maximums start at the default 0, which no absolute
            // difference is below.
            MinError = Double.MaxValue;
            MinErrorTrimmed = Double.MaxValue;

            Double total = 0, totalTrimmed = 0;
            Double[] sourceArray = ImageToArrayProcessor.GetDoubleArrayFromColorImage(source);
            // Both loops index targetArray by sourceArray's length, so the restored array must be
            // at least as long.
            Double[] targetArray = ImageToArrayProcessor.GetDoubleArrayFromColorImage(restored);
            
            // Max i Min
            for (Int32 i = 0; i < sourceArray.Length; i++)
            {
                Double diff = Math.Abs(sourceArray[i] - targetArray[i]);
                // Example: source [10,20,30] and target [12,20,27] give diffs 2, 0 and 3, so
                // AverageError is 5/3 ≈ 1.67, while the trimmed sums see only the middle 0.
                if ((i > 0) && (i < sourceArray.Length - 1))
                {
                    MinErrorTrimmed = Math.Min(MinErrorTrimmed, diff);
                    MaxErrorTrimmed = Math.Max(MaxErrorTrimmed, diff);
                    totalTrimmed += diff;
                }
                MinError = Math.Min(MinError, diff);
                MaxError = Math.Max(MaxError, diff);
                total += diff;
            }
            total /= sourceArray.Length;
            // Divides by two fewer elements to match the trimmed loop; with exactly two elements
            // this is 0/0, giving NaN rather than an exception.
            totalTrimmed /= (sourceArray.Length - 2);
            
            AverageError = total;
            AverageErrorTrimmed = totalTrimmed;

            //  RMSE i PNSR
            CalculateRMSE(sourceArray, targetArray, out _RMSE, out _RMSETrimmed);
            // Reads the RMSE properties, which hold what the preceding call wrote into their
            // backing fields, so these two calls must stay in this order.
            CalculatePNSR(this.RMSE, this.RMSETrimmed, out _PNSR, out _PNSRTrimmed);

        }
        /// <summary>
        /// For the example above: sqrt((4+0+9)/3) ≈ 2.08 in full, sqrt(0/1) = 0 trimmed.
        /// </summary>
        private static void CalculateRMSE(Double[] source, Double[] target, out Double rmse, out Double rmseTrimmed)
        {
            Double rmseTotal = 0;
            Double rmseTotalTrimmed = 0;
            for (Int32 i = 0; i < source.Length; i++)
            {
                rmseTotal += Math.Pow((source[i] - target[i]), 2);
                if (i > 0 && i < source.Length - 1)
                    rmseTotalTrimmed += Math.Pow((source[i] - target[i]), 2);
            }
            rmseTotal /= source.Length;
            rmseTotalTrimmed /= (source.Length - 2);
            rmse = Math.Sqrt(rmseTotal);
            rmseTrimmed = Math.Sqrt(rmseTotalTrimmed);
        }
        /// <summary>
        /// Runs CalculateRMSE on the arrays and passes both results to the RMSE-based overload.
        /// </summary>
        private static void CalculatePNSR(Double[] source, Double[] target, out Double pnsr, out Double pnsrTrimmed)
        {
            Double rmse, rmseTrimmed;
            CalculateRMSE(source, target, out rmse, out rmseTrimmed);
            CalculatePNSR(rmse, rmseTrimmed, out pnsr, out pnsrTrimmed);
        }
        /// <summary>
        /// With rmse ≈ 2.08, 20·log10(255/2.08) ≈ 41.8; a zero rmse makes 255/0 positive infinity,
        /// so the trimmed example yields infinity.
        /// </summary>
        private static void CalculatePNSR(Double rmse, Double rmseTrimmed, out Double pnsr, out Double pnsrTrimmed)
        {
            Double rmax = 255.0/rmse;
            pnsr = 20 * Math.Log10( rmax );

            rmax = 255.0/rmseTrimmed;
            pnsrTrimmed = 20 * Math.Log10(rmax);
        }
    }
}
