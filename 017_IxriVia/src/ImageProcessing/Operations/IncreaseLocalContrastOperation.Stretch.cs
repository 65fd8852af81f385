using System;

namespace IxriVia.ImageProcessing.Operations
{
    public partial class IncreaseLocalContrastOperation
    {
        /// <summary>
        /// Widens every local range (max - min) narrower than 1 - MaxContrast to that width, so the
        /// stretch gain stays at most 1 / (1 - MaxContrast); MaxContrast 0 leaves pixels as they
        /// are. The widening is shared out in proportion to the room below min and above max, so
        /// the range stays within 0..1.
        /// </summary>
        private void EnsureMinimumDifference()
        {
            float minDifference = 1 - MaxContrast;
            for (int y = 0; y < _minPlane.Height; y++)
                for (int x = 0; x < _minPlane.Width; x++)
                {
                    float min = _minPlane[x, y];
                    float max = _maxPlane[x, y];
                    float extra = minDifference - (max - min);
                    if (extra > 0)
                    {
                        float room = 1 - (max - min);
                        _minPlane[x, y] = min - extra * min / room;
                        _maxPlane[x, y] = max + extra * (1 - max) / room;
                    }
                }
        }

        /// <summary>
        /// Maps the local range [min, max] onto 0..1; where the range is empty the value is kept.
        /// </summary>
        private float Stretch(float value, int x, int y)
        {
            float min = _minPlane[x, y];
            float range = _maxPlane[x, y] - min;
            return range > 0 ? (value - min) / range : value;
        }

        private void LocalHistogramStretch(BitmapPlane src, BitmapPlane dst)
        {
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                    dst[x, y] = Stretch(src[x, y], x, y);
        }

        /// <summary>
        /// Below the noise level the local contrast is taken as noise: as the local range falls
        /// from NoiseFilter to 0, the result moves from the stretched value back to the original
        /// pixel, smoothed by its 3x3 mean so the noise is not kept either.
        /// </summary>
        private float NoiseFiltered(float stretched, int x, int y, int planeIndex)
        {
            float weight = (_maxPlane[x, y] - _minPlane[x, y]) / NoiseFilter;
            if (weight >= 1)
                return stretched;
            return weight * stretched + (1 - weight) * _noiseFilterLookup[planeIndex].LocalMean(x, y);
        }

        private void LocalHistogramStretchAdaptiveSmooth(BitmapPlane src, BitmapPlane dst, int planeIndex)
        {
            if (_noiseFilterLookup[planeIndex] == null)
                _noiseFilterLookup[planeIndex] = new BitmapRectSumLookup(src, 3);

            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                    dst[x, y] = NoiseFiltered(Stretch(src[x, y], x, y), x, y, planeIndex);
        }

        /// <summary>
        /// Stretches as LocalHistogramStretch, then corrects the gamma around a threshold: the
        /// smoothed luminance (_midPlane) mapped by the same local stretch. Pixels darker than it
        /// follow a gamma curve over [0, threshold] whose exponent ln 0.5 / ln(0.5 - shadow gamma)
        /// lifts a value at 0.5 - gamma of the way to 0.5; lighter pixels follow the mirrored curve
        /// over [threshold, 1] with the highlight gamma. A gamma of 0 gives the exponent 1.
        /// </summary>
        private void LocalHistogramStretchGammaAdaptiveSmooth(BitmapPlane src, BitmapPlane dst, int planeIndex)
        {
            if (NoiseFilter > 0 && _noiseFilterLookup[planeIndex] == null)
                _noiseFilterLookup[planeIndex] = new BitmapRectSumLookup(src, 3);

            double shadowExponent = _log05 / Math.Log(0.5 - GammaCorrectShadow);
            double highlightExponent = _log05 / Math.Log(0.5 - GammaCorrectHighlight);

            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                {
                    float value = Stretch(src[x, y], x, y);
                    if (NoiseFilter > 0)
                        value = NoiseFiltered(value, x, y, planeIndex);

                    float threshold = Stretch(_midPlane[x, y], x, y);
                    if (value > 0 && value < threshold)
                        value = threshold * (float)Math.Pow(value / threshold, shadowExponent);
                    else if (value >= threshold && value < 1)
                        value = 1 - (1 - threshold) * (float)Math.Pow((1 - value) / (1 - threshold), highlightExponent);
                    dst[x, y] = value;
                }
        }
    }
}
