/*
 * Holds integer counts in Bins, whose length fixes NBins; adding a PlanarBitmap passes each of its
 * planes to the plane overload of Add, and IndexOfMax finds the most populated bin.
 */
using IxriVia.Mathematics;
using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Data.Sorting;
using System.Diagnostics.Contracts;

namespace IxriVia.ImageProcessing
{
    public partial class BitmapHistogram
    {
        public int[] Bins;

        public int NBins
        {
            get
            {
                return Bins.Length;
            }
        }

        public BitmapHistogram(int nBins)
        {
            Bins = new int[nBins];
        }

        public void Zero()
        {
            for (int i = 0, n = NBins; i < n; i++)
                Bins[i] = 0;
        }

        public void Add(PlanarBitmap bitmap)
        {
            for (int c = 0; c < bitmap.PlaneCount; c++) Add(bitmap.Planes[c]);
        }

        /// <summary>
        /// Ties keep the lowest index, and when no bin is above zero the result is 0.
        /// </summary>
        public int IndexOfMax()
        {
            int res = 0;
            int max = 0;
            for (int i=0, n = NBins; i < n; i++)
            {
                if (Bins[i] > max)
                {
                    max = Bins[i];
                    res = i;
                }
            }
            return res;
        }
    }
}
