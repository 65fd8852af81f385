/*
 * Resizing shortcuts. ResizeCanvas builds the result in a temporary plane and moves its array back
 * with TakeOver, so callers keep the same plane object. ResizeBilinear runs in place by leaving
 * SrcBitmap unset.
 */
namespace IxriVia.ImageProcessing.Operations
{
    public static class ResizeExtensions
    {
        public static void ResizeCanvas(this BitmapPlane plane, int newWidth, int newHeight)
        {
            BitmapPlane tempPlane = new BitmapPlane();
            new ResizeCanvasOperation() { NewWidth = newWidth, NewHeight = newHeight }.Apply(plane, tempPlane);
            plane.TakeOver(tempPlane);
        }

        public static void ResizeBilinear(this PlanarBitmap bitmap, int newWidth, int newHeight)
        {
            new ResizeBilinearOperation() { NewWidth = newWidth, NewHeight = newHeight, DstBitmap = bitmap }.Apply();
        }
    }
}
