using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Mathematics;
using System.Drawing.Imaging;

namespace IxriVia.ImageProcessing.Operations
{
    /// <summary>
    /// There is no threshold logic; only the parameter is declared.
    /// </summary>
    public class ThresholdOperation : InPlaceBitmapOperation
    {
       /// <summary>
        /// Threshold. Use values below 0.001 to display binary bitmaps in grayscale.
        /// Use values above 0.001 to display any values around zero in black.
        /// </summary>
        public float Threshold=0;
    }
}
