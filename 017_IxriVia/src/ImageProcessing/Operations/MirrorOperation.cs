namespace IxriVia.ImageProcessing.Operations
{
    public class MirrorOperation : BitmapOperation
    {
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            Apply(srcPlane, dstPlane);
        }

        /// <summary>
        /// Mirror srcPlane horizontally and put the result into dstPlane.
        /// </summary>
        /// <param name="srcPlane">Source plane</param>
        /// <param name="dstPlane">Destination plane</param>
        public static void Apply(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            dstPlane.New(srcPlane.Width, srcPlane.Height);

            // The last column index; x = 0 maps to Width-1, and for Width 1 the plane is copied
            // unchanged.
            int mirrorCoord = srcPlane.Width-1;

            for (int y = 0; y < srcPlane.Height; y++)
                for (int x = 0; x < srcPlane.Width; x++)
                    dstPlane[mirrorCoord - x, y] = srcPlane[x, y];
        }

    }
}
