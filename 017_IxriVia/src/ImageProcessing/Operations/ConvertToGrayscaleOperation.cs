/*
 * Extension methods on PlanarBitmap that build an operation with the bitmap as DstBitmap and apply
 * it, so each changes that bitmap in place. Also defines the grayscale, gamma and saturation
 * operations. These read SrcBitmap when it is set and otherwise work on DstBitmap itself.
 */
using IxriVia.Mathematics.LinearAlgebra;

namespace IxriVia.ImageProcessing.Operations
{
    public static class ColorExtensions
    {
        public static void SetGamma(this PlanarBitmap bitmap, double newGamma, bool updatePixels)
        {
            new SetGammaOperation() { DstBitmap = bitmap, NewGamma = newGamma, ConvertPixels = updatePixels }.Apply();
        }

        public static BitmapPlane ToGrayscalePlane(this PlanarBitmap bitmap)
        {
            // Returns a new plane and leaves the bitmap unchanged.
            return ConvertToGrayscaleOperation.ConvertToGrayscale(bitmap);
        }

        public static void ConvertToGrayscale(this PlanarBitmap bitmap, bool flatternPlanes)
        {
            new ConvertToGrayscaleOperation() { DstBitmap = bitmap, FlatternPlanes = flatternPlanes }.Apply();
        }

        public static void AdjustSaturation(this PlanarBitmap bitmap, float saturation)
        {
            new SaturationOperation() { DstBitmap = bitmap, Saturation = saturation }.Apply();
        }

        public static void ApplyThreshold(this PlanarBitmap bitmap, float threshold)
        {
            new ThresholdOperation() { DstBitmap = bitmap, Threshold = threshold }.Apply();
        }
    }

    public partial class ConvertToGrayscaleOperation : BitmapOperation
    {
        public bool FlatternPlanes;
        
        public override void Apply()
        { 
            // With a source, the destination is rebuilt from the source's gamma and plane count.
            if (SrcBitmap != null)
            {
                var grayPlane = ConvertToGrayscale(SrcBitmap);

                if (FlatternPlanes)
                {
                    // Flattening leaves one plane, and that plane is the gray plane object itself.
                    DstBitmap.New(1, SrcBitmap.Gamma);
                    DstBitmap.Planes[0] = grayPlane;
                }
                else
                {
                    DstBitmap.New(SrcBitmap.PlaneCount, SrcBitmap.Gamma);
                    DstBitmap.Planes[0] = grayPlane;
                    // Plane 0 holds grayPlane, and each later plane is given its pixels through
                    // Assign.
                    for (int c=1; c<DstBitmap.PlaneCount; c++)
                        DstBitmap.Planes[c].Assign(grayPlane);
                }
            }
            else if (DstBitmap.PlaneCount > 1)
            {
                var grayPlane = ConvertToGrayscale(DstBitmap);

                if (FlatternPlanes)
                {
                    DstBitmap.New(1, DstBitmap.Gamma);
                    DstBitmap.Planes[0] = grayPlane;
                }
                else
                {
                    // Without flattening, the plane count is kept and only the pixels change.
                    DstBitmap.Planes[0] = grayPlane;
                    for (int c = 1; c < DstBitmap.PlaneCount; c++)
                        DstBitmap.Planes[c].Assign(grayPlane);
                }
            }
        }
    }

    public class SetGammaOperation : BitmapOperation
    { 
        public double NewGamma = BitmapGammaLookup.DefaultMonitorGamma;
        public bool ConvertPixels = true;

        /// <summary>
        /// Taken before base.Apply, when the destination still holds the old gamma.
        /// </summary>
        private double _oldGamma;

        public override void Apply()
        {
            if (SrcBitmap != null)
                _oldGamma = SrcBitmap.Gamma;
            else
                _oldGamma = DstBitmap.Gamma;

            base.Apply();
        
            // Written only after base.Apply, so the bitmap reports the old gamma while its pixels
            // are processed.
            DstBitmap.Gamma = NewGamma;
        }
    }

    public class SaturationOperation : BitmapOperation
    {
        public float Saturation = 1;

        /// <summary>
        /// Cached across Apply calls; only SourceChanged clears it.
        /// </summary>
        private BitmapPlane _grayPlane;

        public override void Apply()
        {
            // The gray plane is computed before base.Apply, so in place it comes from the
            // unmodified pixels.
            if (_grayPlane == null)
                if (SrcBitmap != null)
                    _grayPlane = SrcBitmap.ToGrayscalePlane();
                else
                    _grayPlane = DstBitmap.ToGrayscalePlane();

            base.Apply();
        }

        public override void SourceChanged()
        {
            _grayPlane = null;
        }
    }
}
