/*
 * Sets up the destination size and the inverse mapping for a warp before base.Apply runs the
 * per-plane work. When both DstBitmapSize values are negative, the four source corners are
 * transformed, the result is sized to their bounding box and the transform is shifted so that box
 * starts at the origin before inversion. Otherwise the forced size and the plain inverse are used.
 * The bounds, size and inverse live in fields, so they must be prepared from the source dimensions
 * before base.Apply.
 */
using System;
using System.Linq;
using IxriVia.Mathematics.LinearAlgebra;
using System.Drawing;
using IxriVia.Mathematics;

namespace IxriVia.ImageProcessing.Operations
{
    public class WarpOperation : BitmapOperation
    {
        /// <summary>
        /// Transformation matrix, maybe affine. Uses left-top origin coordinates.
        /// </summary>
        public Matrix3x3f Transformation;

        /// <summary>
        /// Forces the destination bitmap size
        /// </summary>
        public Point DstBitmapSize = new Point(-1, -1);

        Vector2f _minBounds, _maxBounds;
        Point _resultSize;
        Matrix3x3f _invTransformation;


        private void PrepareTransformation(int srcWidth, int srcHeight)
        {
            // Only both values negative selects automatic sizing; one negative value alone takes
            // the forced branch with that value.
            if (DstBitmapSize.X < 0 && DstBitmapSize.Y < 0)
            {
                _minBounds = new Vector2f(float.PositiveInfinity, float.PositiveInfinity);
                _maxBounds = new Vector2f(float.NegativeInfinity, float.NegativeInfinity);
                Vector2f[] corners = new Vector2f[]
                {
                    new Vector2f(0, 0),
                    new Vector2f(srcWidth-1, 0),
                    new Vector2f(0, srcHeight-1),
                    new Vector2f(srcWidth-1, srcHeight-1)
                };

                for (int i = 0; i < corners.Length; i++)
                {
                    Vector2f p = Transformation.Transform(corners[i]);

                    _minBounds.X = Math.Min(_minBounds.X, p.X);
                    _minBounds.Y = Math.Min(_minBounds.Y, p.Y);
                    _maxBounds.X = Math.Max(_maxBounds.X, p.X);
                    _maxBounds.Y = Math.Max(_maxBounds.Y, p.Y);
                }

                // Adding 0.9 and truncating rounds up most fractions: a span of 99.2 gives 100, a
                // span of 99.05 gives 99.
                _resultSize.X = (int)(_maxBounds.X - _minBounds.X + 0.9);
                _resultSize.Y = (int)(_maxBounds.Y - _minBounds.Y + 0.9);

                _invTransformation = Transformation;
                // Subtracting the minimum bounds from M13 and M23 moves the transformed box so its
                // minimum corner lands on 0,0 before the matrix is inverted.
                _invTransformation.M13 -= _minBounds.X;
                _invTransformation.M23 -= _minBounds.Y;

                _invTransformation = _invTransformation.Invert();
            }
            else
            {
                _resultSize = DstBitmapSize;
                _invTransformation = Transformation.Invert();
            }
        }

        public override void Apply()
        {
            PlanarBitmap srcBitmap = GetSource();
            // The source dimensions must be known before base.Apply, so preparation happens here
            // rather than per plane.
            PrepareTransformation(srcBitmap.Width, srcBitmap.Height);
            base.Apply();
        }
    }
}
