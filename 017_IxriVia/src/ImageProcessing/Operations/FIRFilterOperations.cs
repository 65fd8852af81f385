/*
 * Spatial (FIR) filters. A summed-area table gives box means in constant time per pixel. Smoothing
 * keeps one table per source plane until SourceChanged clears them. The kernel filter and the
 * min/max filter size each output plane to its source before filtering.
 */
using System;
using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Mathematics;
using IxriVia.Data.Sorting;

namespace IxriVia.ImageProcessing.Operations
{
    public static class FIRFilterExtensions
    {
        public static void FIRFilter(this PlanarBitmap bitmap, MatrixFloat Kernel, FIRFilterOperation.BorderHandlingType borderHandling)
        {
            new FIRFilterOperation() { DstBitmap = bitmap, Kernel = Kernel, BorderHandling = borderHandling }.Apply();
        }
    }

    /// <summary>
    /// A summed-area table over one plane, with box means over a square window.
    /// </summary>
    class BitmapRectSumLookup
    {
        BitmapPlaneDouble _sumLUT;
        int _width;
        int _height;        
        int _halfSize;
        float _meanScale;

        /// <summary>
        /// Fills the table from the plane; filterSize is the window width LocalMean averages.
        /// </summary>
        public BitmapRectSumLookup(BitmapPlane plane, int filterSize)
        {
            _width = plane.Width;
            _height = plane.Height;
            FilterSize = filterSize;
            _sumLUT = new BitmapPlaneDouble(_width, _height);
            for (int y = 0; y < _height; y++)
            {
                double rowSum = 0;
                for (int x = 0; x < _width; x++)
                {
                    rowSum += plane[x, y];
                    // Entry (x, y) holds the sum of all pixels with column ≤ x and row ≤ y: the
                    // running sum of this row plus the entry above.
                    _sumLUT[x, y] = rowSum + (y > 0 ? _sumLUT[x, y - 1] : 0);
                }
            }
        }

        public BitmapPlaneDouble SumLUT
        {
            get { return _sumLUT; }
        }

        public int FilterSize
        {
            // Always odd: setting 4 gives _halfSize = 2, and reading back gives 5.
            get { return _halfSize*2+1; }
            set
            {
                _halfSize = value / 2;
                // Interior windows multiply by this factor; clipped windows at the border divide
                // by their real pixel count.
                _meanScale = 1.0f / (_halfSize * 2 + 1).Sqr();
            }
        }

        /// <summary>
        /// Inclusive rectangle sum by inclusion–exclusion. Example for (1,1)-(2,2): S(2,2) − S(0,2)
        /// − S(2,0) + S(0,0). The branches for x1 or y1 equal to 0 skip terms that would index −1.
        /// </summary>
        private double Sum(int x1, int y1, int x2, int y2)
        {
            if (x1 == 0)
            {
                if (y1 == 0)
                    return _sumLUT[x2, y2];
                else
                    return _sumLUT[x2, y2] - _sumLUT[x2, y1 - 1];
            }
            else if (y1 == 0)
                return _sumLUT[x2, y2] - _sumLUT[x1 - 1, y2];
            else
                return _sumLUT[x2, y2] - _sumLUT[x1 - 1, y2]
                     - _sumLUT[x2, y1 - 1] + _sumLUT[x1 - 1, y1 - 1];
        }

        public float LocalMean(int x, int y)
        {
            // True only when the whole window of side 2·_halfSize+1 lies inside the plane.
            if (x >= _halfSize && y >= _halfSize && x < _width - _halfSize && y < _height - _halfSize)
                return (float)(Sum(x - _halfSize, y - _halfSize, x + _halfSize, y + _halfSize) * _meanScale);

            // Near the borders the window is clipped and divided by its real pixel count. With _halfSize
            // = 2 at (0, 0), that is 3 × 3 = 9.
            var left = x - _halfSize;
            if (left < 0) left = 0;
            var top = y - _halfSize;
            if (top < 0) top = 0;
            var right = x + _halfSize;
            if (right >= _width) right = _width - 1;
            var bottom = y + _halfSize;
            if (bottom >= _height) bottom = _height - 1;

            return (float)(Sum(left, top, right, bottom) / ((right - left + 1) * (bottom - top + 1)));
        }
    }


    /// <summary>
    /// Keeps one lookup table per plane across Apply calls until SourceChanged.
    /// </summary>
    public class FIRSmoothOperation : BitmapOperation
    {
        public int FilterSize;
        BitmapRectSumLookup[] _sumLUT;

        public override void SourceChanged()
        {
            _sumLUT = null;
        }

        public override void Apply()
        {
            // The array is sized from SrcBitmap, so Apply expects a source bitmap to be set.
            if (_sumLUT == null)
                _sumLUT = new BitmapRectSumLookup[SrcBitmap.PlaneCount];

            base.Apply();
            
        }
    }


    public class FIRFilterOperation : BitmapOperation
    {
        public MatrixFloat Kernel;
        public enum BorderHandlingType { RepeatPixels, IgnoreBorder }
        public BorderHandlingType BorderHandling;

        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            // The output plane takes the source's size before filtering.
            dstPlane.New(srcPlane.Width, srcPlane.Height);
        }
    }

    public partial class FIRMinMaxOperation : BitmapOperation
    {
        public enum OperationType
        {
            Min, Max
        }

        public OperationType Operation;
        public MatrixFloat Kernel;

        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            // An Operation value outside Min and Max throws NotImplementedException.
            switch (Operation)
            {
                case OperationType.Min:
                    MinFilter(srcPlane, dstPlane, Kernel);
                    break;

                case OperationType.Max:
                    MaxFilter(srcPlane, dstPlane, Kernel);
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Both output planes take the source's size.
        /// </summary>
        public static void MinMaxFilter(BitmapPlane srcPlane, BitmapPlane minPlane, BitmapPlane maxPlane, MatrixFloat kernel)
        {
            minPlane.New(srcPlane.Width, srcPlane.Height);
            maxPlane.New(srcPlane.Width, srcPlane.Height);
        }
    }
}
