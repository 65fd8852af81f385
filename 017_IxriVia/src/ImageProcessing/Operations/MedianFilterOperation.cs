/*
 * Median filtering and an adaptive variant built on it. LocalMedian gathers a clipped window into
 * a caller buffer and selects its middle value. The adaptive filter caches per-plane medians and
 * high-pass weights and combines them with the source in WeightedAverage. Its setters and
 * SourceChanged clear only the caches they affect.
 */
using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Mathematics;
using IxriVia.Data.Sorting;

namespace IxriVia.ImageProcessing.Operations
{
    static class FilterExtensions
    {
        public static void MedianFilter(this PlanarBitmap bitmap, int filterSize)
        {
            new MedianFilterOperation() { DstBitmap = bitmap, FilterSize = filterSize }.Apply();
        }
    }

    public partial class MedianFilterOperation : BitmapOperation
    {
        public int FilterSize = 3;

        /// <summary>
        /// The buffer neighborhood must hold at least FilterSize² floats, the count for a window
        /// that is not clipped.
        /// </summary>
        unsafe public float LocalMedian(BitmapPlane SrcPlane, int x, int y, float* neighborhood)
        {
            // Size 3 gives 1 and 1; size 4 gives 2 and 1, so even windows reach one pixel further
            // up and left.
            var tl = FilterSize / 2; // top left
            var br = (FilterSize - 1) / 2; // bottom right
            
            var left = x - tl;
            if (left < 0) left = 0;
            var right = x + br;
            if (right >= SrcPlane.Width) right = SrcPlane.Width - 1;
            var top = y - tl;
            if (top < 0) top = 0;
            var bottom = y + br;
            if (bottom >= SrcPlane.Height) bottom = SrcPlane.Height - 1;
            
            // Clipping shrinks the sample count at borders: size 3 at (0, 0) takes 2 × 2 = 4
            // samples.
            int count = 0;

            for (var ky = top; ky <= bottom; ky++)
                for (var kx = left; kx <= right; kx++)
                {
                    neighborhood[count] = SrcPlane[kx, ky];
                    count++;
                }

            // Passes the last index count − 1 and the middle position count / 2. With 9 samples these are
            // 8 and 4. With an even count the upper middle is taken.
            return SortUtils.QuickSelect(neighborhood, count - 1, count / 2);
        }

        public void Apply(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            ApplyToPlane(srcPlane, dstPlane);
        }
    }


    public partial class AdaptiveMedianFilterOperation : BitmapOperation
    {       
        /// <summary>
        /// Per-plane caches, reused across Apply calls until a setter or SourceChanged clears them.
        /// </summary>
        private PlanarBitmap _medianBitmap;
        /// <summary>
        /// Null means stale; Apply rebuilds a cleared cache, and ApplyToPlane fills each plane on
        /// demand.
        /// </summary>
        private PlanarBitmap _weightBitmap;

        MedianFilterOperation _medianFilter = new MedianFilterOperation();
        IIRHighpassOperation _highpassFilter = new IIRHighpassOperation();

        public int MedianFilterSize
        {
            get
            {
                return _medianFilter.FilterSize;
            }
            set
            {
                // Only a changed size clears the medians, so setting the same value keeps the
                // cache.
                if (value != _medianFilter.FilterSize)
                {
                    _medianBitmap = null;
                    _medianFilter.FilterSize = value;
                }
            }
        }

        public float HighpassFilterSize
        {
            get
            {
                return _highpassFilter.FilterSize;
            }
            set
            {
                if (value != _highpassFilter.FilterSize)
                {
                    // The weights come from the high-pass, so its size and strength both clear
                    // them, but not the medians.
                    _weightBitmap = null;
                    _highpassFilter.FilterSize = value;
                }
            }
        }

        public float FilterStrength
        {
            get
            {
                return _highpassFilter.Scale;
            }
            set
            {
                if (value != _highpassFilter.Scale)
                {
                    _weightBitmap = null;
                    _highpassFilter.Scale = value;
                }
            }
        }

        /// <summary>
        /// A new source makes the cached medians and weights stale.
        /// </summary>
        public override void SourceChanged()
        {
            _medianBitmap = null;
            _weightBitmap = null;
        }

        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {   
            // The index comes from the name that Apply gave the plane.
            int planeIndex = int.Parse(srcPlane.Name);
            
            // A cache plane whose Elements is still null has not been computed since the last
            // reset.
            if (_medianBitmap.Planes[planeIndex].Elements == null)
            {
                _medianFilter.Apply(srcPlane, _medianBitmap.Planes[planeIndex]);
            }

            if (_weightBitmap.Planes[planeIndex].Elements == null)
            {
                // Weights: copy the source, high-pass it, take Abs, add 1, then ElementInvert.
                _weightBitmap.Planes[planeIndex].Assign(srcPlane);
                _highpassFilter.Apply(_weightBitmap.Planes[planeIndex]);
                _weightBitmap.Planes[planeIndex].Abs();
                _weightBitmap.Planes[planeIndex].Add(1);
                _weightBitmap.Planes[planeIndex].ElementInvert();
            }

            WeightedAverage(srcPlane, _medianBitmap.Planes[planeIndex], _weightBitmap.Planes[planeIndex], dstPlane);
        }

        public override void Apply()
        {
            // Names the first three source planes by index for ApplyToPlane. This needs a source
            // with at least three planes.
            GetSource().Planes[0].Name = "0";
            GetSource().Planes[1].Name = "1";
            GetSource().Planes[2].Name = "2";

            // Caches are created only when null, so results carry over between Apply calls.
            if (_medianBitmap == null)
                _medianBitmap = new PlanarBitmap(3, 1);

            if (_weightBitmap == null)
                _weightBitmap = new PlanarBitmap(3, 1);

            base.Apply();
        }
    }
}
