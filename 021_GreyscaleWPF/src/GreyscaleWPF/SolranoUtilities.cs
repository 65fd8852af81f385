/*
 * Two helpers: one scales a size to fit a box while keeping its aspect ratio, the other clamps an
 * int into the byte range.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;

namespace GreyscaleWPF
{
	public class SolranoUtilities
	{
		public static Size FitSizeKeepProportions(Size source, Size target)
		{
			Size toReturn = new Size();
			double heightRatio = (double)target.Height / (double)source.Height;
			double widthRatio = (double)target.Width / (double)source.Width;
			// The smaller ratio wins. Fitting 800x600 into 180x150 gives ratios 0.25 and 0.225, so
			// width becomes 180 and height 600 × 0.225 = 135.
			if (heightRatio < widthRatio)
			{
				toReturn.Height = target.Height;
				toReturn.Width = (int)(source.Width * heightRatio);
			}
			else
			{
				toReturn.Height = (int)(source.Height * widthRatio);
				toReturn.Width = target.Width;
			}
			return toReturn;
		}

		/// <summary>
		/// For example, 300 gives 255 and -5 gives 0.
		/// </summary>
		public static byte LimitToByte(int value)
		{
			if (value > byte.MaxValue)
			{
				return byte.MaxValue;
			}
			if (value < byte.MinValue)
			{
				return byte.MinValue;
			}
			return (byte)value;
		}
	}
}
