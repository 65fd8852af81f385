using System;
using System.Linq;
using System.Diagnostics.Contracts;
using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Mathematics;

namespace IxriVia.ImageProcessing.Operations
{
    /// <summary>
    /// Increases the contrast locally by stretching the local histogram to fit the whole tone range
    /// </summary>
    public partial class IncreaseLocalContrastOperation : BitmapOperation
    {
        //Increase local histogram variation

        private const double _log05 = -0.69314718056;

        /// <summary>
        /// Luminance of the source, computed once per source and reused by the min/max and mid
        /// passes; cleared only by SourceChanged.
        /// </summary>
        private BitmapPlane _grayPlane;
        private BitmapPlane _minComponentPlane;
        private BitmapPlane _maxComponentPlane;
        private BitmapPlane _minPlane;
        private BitmapPlane _maxPlane;
        private BitmapPlane _midPlane;
        /// <summary>
        /// One lookup slot per plane, allocated on first use by the noise-filter and gamma paths.
        /// </summary>
        private BitmapRectSumLookup[] _noiseFilterLookup;
        private bool _useTempSource;
        /// <summary>
        /// Set when a parameter affecting the local min/max planes changes, so Apply recomputes
        /// them instead of reusing the cached planes.
        /// </summary>
        private bool _updateMinMax;
        /// <summary>
        /// Set only by FilterSize, because the smoothed mid plane depends on the filter size and
        /// nothing else.
        /// </summary>
        private bool _updateMid;

        /// <summary>
        /// Size of the local filter (radius)
        /// </summary>
        private float _filterSize = 100.0f;
        public float FilterSize
        {
            get 
            {
                return _filterSize;
            }
            set
            {
                // Only a real change invalidates the caches, so setting the same size again keeps
                // the cached planes.
                if (value != _filterSize)
                {
                    _filterSize = value;
                    _updateMinMax = true;
                    _updateMid = true;
                }
            }
        }

        /// <summary>
        /// Maximum contrast enhancement
        /// </summary>
        private float _maxContrast = 1;
        public float MaxContrast
        {
            get 
            {
                return _maxContrast;
            }
            set
            {
                // MaxContrast affects only the min/max limiting, so the mid plane stays valid.
                if (value != _maxContrast)
                {
                    _maxContrast = value;
                    _updateMinMax = true;
                }
            }
        }

        /// <summary>
        /// Minimum contrast enhancement. Pixel goes back to the original value if the local
        /// contrast is below the noice filter level
        /// </summary>
        public float NoiseFilter { get; set; }

        /// <summary>
        /// Applies a gamma correction with the given exponent for all pixel
        /// darker than the gamma correction threshold defined by the 
        /// local histogram stretch
        /// </summary>
        public float GammaCorrectShadow;

        /// <summary>
        /// Applies a gamma correction with the given exponent for all pixel
        /// lighter than the gamma correction threshold defined by the 
        /// local histogram stretch
        /// </summary>
        public float GammaCorrectHighlight;

        /// <summary>
        /// Kind of operation to perform
        /// </summary>
        public enum OperationType
        {
            /// <summary>
            /// Increase local contrast in luminance space (grayscale), fast method
            /// </summary>
            IIRIncreaseLocalContrastGray=0,

            /// <summary>
            /// Increase local contrast in RGB space (uses the minimum color
            /// differences between the components)
            /// </summary>
            IIRIncreaseLocalContrastRGB=1,

            /// <summary>
            /// Increase local contrast in luminance space (grayscale), slow but
            /// high quality method
            /// </summary>
            FIRIncreaseLocalContrastGray=2,

            /// <summary>
            /// Perform only a local minimum filter, fast method
            /// </summary>
            IIRMin=3,

            /// <summary>
            /// Perform only a local maximum filter, fast method
            /// </summary>
            IIRMax=4,

            /// <summary>
            /// Perform only a local minimum filter, slow but high quality method (uses a separable linear filter)
            /// </summary>
            FIRMin=5,

            /// <summary>
            /// Perform only a local maximum filter, slow but high quality method (uses a separable linear filter)
            /// </summary>
            FIRMax=6,
        }

        /// <summary>
        /// Defines the operation to perform
        /// </summary>
        private OperationType _operation;
        public OperationType Operation
        {
            get { return _operation; }
            set
            {
                // Switching between gray, RGB and FIR changes how min/max are built, so they must
                // be recomputed.
                if (value != _operation)
                {
                    _operation = value;
                    _updateMinMax = true;
                }
            }
        }

        /// <summary>
        /// A new source makes every cached plane stale; all are dropped and rebuilt lazily on the
        /// next Apply.
        /// </summary>
        public override void SourceChanged()
        {
            _grayPlane = null;
            _midPlane = null;
            _minComponentPlane = null;
            _maxComponentPlane = null;
            _noiseFilterLookup = null;
            _minPlane = null;
            _maxPlane = null;
        }

        protected BitmapPlane CreateGaussFilter()
        {
            // Kernel width is about four radii plus one, always odd so it has a centre pixel;
            // FilterSize 10 gives 20*2+1 = 41.
            return TextureGenerator.CreateGaussTexture(IntMath.Round(FilterSize * 2.0f) * 2 + 1, FilterSize);
        }

        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane, int planeIndex)
        {
            switch (Operation)
            {
                case OperationType.IIRMin:
                    // With a temporary source the destination already holds the input, and the IIR
                    // filters work in place on dstPlane, so no copy is needed.
                    if (!_useTempSource)
                        dstPlane.Assign(srcPlane);
                    IIRMinMaxOperation.MinFilter(dstPlane, FilterSize);
                    break;

                case OperationType.IIRMax:
                    if (!_useTempSource)
                        dstPlane.Assign(srcPlane);
                    IIRMinMaxOperation.MaxFilter(dstPlane, FilterSize);
                    break;

                case OperationType.FIRMin:
                    FIRMinMaxOperation.MinFilter(srcPlane, dstPlane, CreateGaussFilter());
                    break;

                case OperationType.FIRMax:
                    FIRMinMaxOperation.MaxFilter(srcPlane, dstPlane, CreateGaussFilter());
                    break;

                default:
                    // The local-contrast modes are handled in Apply and never reach this per-plane
                    // path.
                    throw new NotImplementedException();
            }
        }

        private void UpdateMinMaxIIR_Gray()
        {
            if (_grayPlane == null)
                _grayPlane = SrcBitmap.ToGrayscalePlane();

            if (_minPlane == null)
                _minPlane = new BitmapPlane(_grayPlane);
            else
                _minPlane.Assign(_grayPlane);

            // Half the filter size is used as the min/max radius, while the mid plane below uses
            // the full size.
            IIRMinMaxOperation.MinFilter(_minPlane, FilterSize/2.0f);

            if (_maxPlane == null)
                _maxPlane = new BitmapPlane(_grayPlane);
            else
                _maxPlane.Assign(_grayPlane);

            IIRMinMaxOperation.MaxFilter(_maxPlane, FilterSize/2.0f);

            // The destination gets the source's size, plane count and gamma before the per-plane
            // stretch writes into it.
            DstBitmap.New(SrcBitmap.Width, SrcBitmap.Height, SrcBitmap.PlaneCount, SrcBitmap.Gamma);
        }

        private void UpdateMinMaxIIR_RGB()
        {
            // store min and max over all components
            if (_minComponentPlane == null)
            {
                // Per pixel minimum over all colour components, built once per source and copied
                // before filtering so the cache stays unfiltered.
                _minComponentPlane = new BitmapPlane(SrcBitmap.Planes[0]);
                for (int c = 1; c < SrcBitmap.PlaneCount; c++)
                {
                    _minComponentPlane.Min(SrcBitmap.Planes[c]);
                }
            }
            if (_minPlane == null)
                _minPlane = new BitmapPlane(_minComponentPlane);
            else
                _minPlane.Assign(_minComponentPlane);

            IIRMinMaxOperation.MinFilter(_minPlane, FilterSize/2.0f);

            if (_maxComponentPlane == null)
            {
                // Per pixel maximum over all components, cached the same way as the minimum.
                _maxComponentPlane = new BitmapPlane(SrcBitmap.Planes[0]);
                for (int c = 1; c < SrcBitmap.PlaneCount; c++)
                {
                    _maxComponentPlane.Max(SrcBitmap.Planes[c]);
                }
            }
            if (_maxPlane == null)
                _maxPlane = new BitmapPlane(_maxComponentPlane);
            else
                _maxPlane.Assign(_maxComponentPlane);

            IIRMinMaxOperation.MaxFilter(_maxPlane, FilterSize/2.0f);

            DstBitmap.New(SrcBitmap.Width, SrcBitmap.Height, SrcBitmap.PlaneCount, SrcBitmap.Gamma);
        }

        private void UpdateMinMaxFIR_Gray()
        {
            if (_grayPlane==null)
                _grayPlane = SrcBitmap.ToGrayscalePlane();

            if (_minPlane == null)
                _minPlane = new BitmapPlane();
            if (_maxPlane == null)
                _maxPlane = new BitmapPlane();
            // The FIR filter fills both output planes in one pass, so they are only allocated
            // here, not copied from the gray plane.
            FIRMinMaxOperation.MinMaxFilter(_grayPlane, _minPlane, _maxPlane, CreateGaussFilter());

            DstBitmap.New(SrcBitmap.Width, SrcBitmap.Height, SrcBitmap.PlaneCount, SrcBitmap.Gamma);
        }

        public override void Apply()
        {
            // With no source set, the destination is used as input and the source is released
            // again in finally.
            _useTempSource = (SrcBitmap == null);

            if (Operation == OperationType.IIRIncreaseLocalContrastGray || Operation == OperationType.IIRIncreaseLocalContrastRGB || Operation == OperationType.FIRIncreaseLocalContrastGray )
            {
                if (_useTempSource)
                {
                    SrcBitmap = new PlanarBitmap();
                    // The destination's contents move into a temporary source so the result can be
                    // written back into the destination.
                    SrcBitmap.TakeOver(DstBitmap);
                }
                try
                {
                    // find local histogram maximum/minimum

                    if (_updateMinMax || _minPlane == null || _maxPlane == null)
                    {
                        // Cleared before recomputing; if the update throws, the flag stays false,
                        // but the null checks still force a rebuild when a plane is missing.
                        _updateMinMax = false;
                        switch (Operation)
                        {
                            case OperationType.IIRIncreaseLocalContrastGray:
                                UpdateMinMaxIIR_Gray();
                                break;
                            
                            case OperationType.IIRIncreaseLocalContrastRGB:
                                UpdateMinMaxIIR_RGB();
                                break;

                            case OperationType.FIRIncreaseLocalContrastGray:
                                UpdateMinMaxFIR_Gray();
                                break;

                            default:
                                throw new NotImplementedException();
                        }

                        // limit the maximum/minimum to obtain limited contrast enhancement

                        if (MaxContrast < 1.0f)
                            EnsureMinimumDifference();
                    }
                    else
                        DstBitmap.New(SrcBitmap.Width, SrcBitmap.Height, SrcBitmap.PlaneCount, SrcBitmap.Gamma);

                    // Gamma correction takes precedence; the noise filter is applied inside that
                    // path rather than as a separate branch.
                    if (GammaCorrectShadow > 0 || GammaCorrectHighlight > 0)
                    {
                        // Noise filtering and Gamma Correction

                        if (_noiseFilterLookup == null)
                            _noiseFilterLookup = new BitmapRectSumLookup[SrcBitmap.PlaneCount];

                        if (_grayPlane == null)
                            _grayPlane = SrcBitmap.ToGrayscalePlane();

                        if (_midPlane == null)
                        {
                            _midPlane = new BitmapPlane(_grayPlane);
                            // The mid plane is a smoothed luminance at the full filter size,
                            // rebuilt only when the size changed.
                            _midPlane.IIRSmooth(FilterSize);
                        }
                        else if (_updateMid)
                        {
                            _midPlane.Assign(_grayPlane);
                            _midPlane.IIRSmooth(FilterSize);
                        }
                        // Cleared even when the mid plane was just created, so a later Apply does
                        // not smooth it again.
                        _updateMid = false;

                        for (int c = 0; c < SrcBitmap.PlaneCount; c++)
                        {
                            LocalHistogramStretchGammaAdaptiveSmooth(SrcBitmap.Planes[c], DstBitmap.Planes[c], c);
                        }
                    }
                    else  if (NoiseFilter > 0)
                    {
                        // Noise filtering

                        if (_noiseFilterLookup == null)
                            _noiseFilterLookup = new BitmapRectSumLookup[SrcBitmap.PlaneCount];

                        for (int c = 0; c < SrcBitmap.PlaneCount; c++)
                        {
                            LocalHistogramStretchAdaptiveSmooth(SrcBitmap.Planes[c], DstBitmap.Planes[c], c);
                        }
                    }
                    else
                    {
                        // no noise filtering, no gamma correction

                        for (int c = 0; c < SrcBitmap.PlaneCount; c++)
                        {
                            LocalHistogramStretch(SrcBitmap.Planes[c], DstBitmap.Planes[c]);
                        }

                    }
                }
                finally
                {
                    // Releases the temporary source so the next Apply again treats the destination
                    // as input.
                    if (_useTempSource)
                        SrcBitmap = null;
                }
            }
            else
                base.Apply();
        }
    }
}
