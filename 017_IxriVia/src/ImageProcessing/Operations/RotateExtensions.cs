/*
 * Rotates a bitmap by the given angle in radians by running a WarpOperation on it, with only the
 * destination bitmap assigned.
 */
using IxriVia.Mathematics.LinearAlgebra;

namespace IxriVia.ImageProcessing.Operations
{
    public static class RotateExtensions
    {
        public static void Rotate(this PlanarBitmap bitmap, float angleRad)
        {
            new WarpOperation()
            {
                // No SrcBitmap is set; WarpOperation.Apply takes its input from GetSource.
                DstBitmap = bitmap,   // we support in-place rotation!
                Transformation = new Matrix3x3f(angleRad, 1, 1, 0, 0)
            }.Apply();
        }
    }
}
