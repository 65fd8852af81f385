/*
 * Flips a plane vertically by copying each row of the row-major Elements array into the mirrored
 * row of a destination resized to the same dimensions.
 */
using System;
using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Mathematics;

namespace IxriVia.ImageProcessing.Operations
{
    public class FlipOperation : BitmapOperation
    {
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            Apply(srcPlane, dstPlane);
        }

        public static void Apply(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            dstPlane.New(srcPlane.Width, srcPlane.Height);
            // Row i lands at row Height-1-i; with Height 4, row 0 goes to row 3 and row 3 to row
            // 0.
            for (int i=0; i < srcPlane.Height; i++)
                Array.Copy(srcPlane.Elements, i * srcPlane.Width, dstPlane.Elements, (srcPlane.Height-1 - i) * srcPlane.Width, srcPlane.Width);
        }
    }
}
