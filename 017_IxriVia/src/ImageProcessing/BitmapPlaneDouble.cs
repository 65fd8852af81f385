/*
 * Double-precision counterpart of BitmapPlane, a MatrixDouble addressed by x and y with Width as
 * columns and Height as rows. Its BitmapPlane constructor resolves to
 * MatrixDouble.Assign(MatrixFloat), which copies each float into a double.
 */
using IxriVia.Mathematics.LinearAlgebra;

namespace IxriVia.ImageProcessing
{
    public class BitmapPlaneDouble : MatrixDouble
    {
        public BitmapPlaneDouble()
        {
        }

        public BitmapPlaneDouble(int width, int height)
            : base(height, width)
        {
        }

        public BitmapPlaneDouble(BitmapPlane source)
        {
            this.Assign(source);
        }

        public int Width { get { return base.NCols; } }
        public int Height { get { return base.NRows; } }

        public void New(int width, int height)
        {
            base.New(height, width);
        }


        public double this[int x, int y]
        {
            get { return _elements[y, x]; }
            set { _elements[y, x] = value; }
        }
    }
}
