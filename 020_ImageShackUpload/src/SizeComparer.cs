using System.Collections.Generic;
using System.Drawing;

namespace ImageShackUpload
{
    public class SizeComparer : IComparer<Size>
    {
        /// <summary>
        /// Width first, height only breaks ties: 10x50 sorts before 20x1.
        /// </summary>
        public int Compare(Size x, Size y)
        {
            if (x.Width != y.Width)
            {
                return x.Width.CompareTo(y.Width);
            }
            return x.Height.CompareTo(y.Height);
        }
    }
}
