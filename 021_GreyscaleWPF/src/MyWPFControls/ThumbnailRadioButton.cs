/*
 * A radio button that shows a thumbnail image and keeps its own red, green and blue weights and
 * lock flag; each weight setter also updates that weight's label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using PaintDotNet;

namespace MyWPFControls
{
	public partial class ThumbnailRadioButton : RadioButton
	{
		public ThumbnailRadioButton() {
			InitializeComponent();
		}
		
		public Image Thumbnail {
			get {
				return this.ThumbnailImage;
			}
			set {
				this.ThumbnailImage = value;
			}
		}
		/// <summary>
		/// Stored per thumbnail, so switching thumbnails restores the lock checkbox as well.
		/// </summary>
		private bool locked = true;
		public bool Locked {
			get {
				return locked;
			}
			set {
				locked = value;
			}
		}
		private double red = 30;
		public double Red {
			get {
				return red;
			}
			set {
				red = value;
				// The "###.##" format prints nothing for 0 and drops the leading zero, so 0.5
				// shows ".5". Zero and negative values are shown as "0" instead.
				if(red <= 0)
					redLabel.Content = "0";
				else
					redLabel.Content = red.ToString("###.##",CultureInfo.InvariantCulture);
			}
		}
		private double green = 59;
		public double Green {
			get {
				return green;
			}
			set {
				green = value;
				if(green <= 0)
					greenLabel.Content = "0";
				else
					greenLabel.Content = green.ToString("###.##",CultureInfo.InvariantCulture);
			}
		}
		private double blue = 11;
		public double Blue {
			get {
				return blue;
			}
			set {
				blue = value;
				if(blue <= 0)
					blueLabel.Content = "0";
				else
					blueLabel.Content = blue.ToString("###.##",CultureInfo.InvariantCulture);
			}
		}
	}
}
