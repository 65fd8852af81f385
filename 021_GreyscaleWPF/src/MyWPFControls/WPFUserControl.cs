/*
 * Mixer panel with four thumbnail presets, three sliders, a lock checkbox and a preview checkbox.
 * Each thumbnail keeps its own weights, and the Red, Green and Blue properties read and write the
 * checked one, so one thumbnail must be checked. Setting OriginalThumbnail fills all four previews
 * with greyscale versions. Slider moves write the checked thumbnail and re-render it, and whenever
 * preview is ticked OnFinishUpdate is raised so the host dialog refreshes. The ignore flag keeps
 * slider writes made in code from re-entering the slider handler.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using WF = System.Windows.Forms;

namespace MyWPFControls {
	/// <summary>
	/// Interaction logic for WPFUserControl.xaml
	/// </summary>
	public partial class WPFUserControl : UserControl {
		private bool ignore = false;
		private Surface originalThumbnail;
		/// <summary>
		/// Invoked directly whenever preview is ticked; the host dialog subscribes to it in its
		/// constructor.
		/// </summary>
		public EventHandler OnFinishUpdate;

		/// <summary>
		/// Frees the GDI bitmaps created by GetHbitmap, which the garbage collector does not
		/// release.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);
		
		public WPFUserControl() : base() {
			InitializeComponent();
			thumbnail1.Checked += OnRadioButtonCheckedChanged;
			thumbnail2.Checked += OnRadioButtonCheckedChanged;
			thumbnail3.Checked += OnRadioButtonCheckedChanged;
			thumbnail4.Checked += OnRadioButtonCheckedChanged;
		}
		
		public Surface OriginalThumbnail {
			get {
				return originalThumbnail;
			}
			set {
				originalThumbnail = value;
				CreateThumbnails();
			}
		}
		
		private void CreateThumbnails() {
			// One HBITMAP feeds all four image sources; once they are built, it is deleted and the
			// bitmap is disposed.
			Bitmap bmp = originalThumbnail.CreateAliasedBitmap();
			IntPtr ptr = bmp.GetHbitmap();
			thumbnail1.Thumbnail.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
			thumbnail2.Thumbnail.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
			thumbnail3.Thumbnail.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
			thumbnail4.Thumbnail.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(ptr, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
			DeleteObject(ptr);
			bmp.Dispose();

			// Preset weights in slider units. Each thumbnail is greyed with its own mix, and then
			// UpdateImage renders the checked one again.
			thumbnail1.Red = 30; thumbnail1.Green = 59; thumbnail1.Blue = 11;
			RenderThumbnail(thumbnail1);
			
			thumbnail2.Red = 76; thumbnail2.Green = 14; thumbnail2.Blue = 10;
			RenderThumbnail(thumbnail2);

			thumbnail3.Red = 51; thumbnail3.Green = 16; thumbnail3.Blue = 33;
			RenderThumbnail(thumbnail3);

			thumbnail4.Red = 10; thumbnail4.Green = 40; thumbnail4.Blue = 50;
			RenderThumbnail(thumbnail4);
			UpdateImage();
		}
		
		private void RenderThumbnail(ThumbnailRadioButton target) {
			Surface greyThumbnail = new Surface(originalThumbnail.Width, originalThumbnail.Height);
			Rectangle rectangle = originalThumbnail.Bounds;
			ColorBgra mycolor;
			int mygrey = 0;
			byte mypix;
			for (int my = rectangle.Top; my < rectangle.Bottom; ++my)
				for (int mx = rectangle.Left; mx < rectangle.Right; ++mx) {
					mycolor = originalThumbnail[mx, my];
					// Each weight is divided by its slider's Maximum, so a weight equal to the
					// maximum counts its channel in full. The result is clamped to 0..255.
					mygrey = (int)((target.Red / redSlider.Maximum) * mycolor.R + (target.Green / greenSlider.Maximum) * mycolor.G + (target.Blue / blueSlider.Maximum) * mycolor.B);
					mypix = GreyscaleWPF.SolranoUtilities.LimitToByte(mygrey);
					mycolor.R = mypix;
					mycolor.G = mypix;
					mycolor.B = mypix;
					greyThumbnail[mx, my] = mycolor;
				}
			
			Bitmap bmp = null;
			IntPtr hbitmap = IntPtr.Zero;
			try {
				// Copies the aliased bitmap so greyThumbnail can be disposed in finally. A
				// conversion failure leaves the previous image in place and still frees the
				// handle.
				bmp = new Bitmap(greyThumbnail.CreateAliasedBitmap());
				hbitmap = bmp.GetHbitmap();
				target.Thumbnail.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
			} catch (System.Exception) { } finally {
				DeleteObject(hbitmap);
				if (bmp != null) bmp.Dispose();
				greyThumbnail.Dispose();
			}
			
			// CreateThumbnails calls this once per thumbnail, so with preview ticked the host is
			// asked to update several times in a row.
			if (previewCheckbox.IsChecked.HasValue && previewCheckbox.IsChecked.Value) {
				OnFinishUpdate(this, EventArgs.Empty);
			}
		}
		
		private ThumbnailRadioButton GetActiveRadioButton() {
			if (thumbnail1.IsChecked.HasValue && thumbnail1.IsChecked.Value) {
				return thumbnail1;
			}
			if (thumbnail2.IsChecked.HasValue && thumbnail2.IsChecked.Value) {
				return thumbnail2;
			}
			if (thumbnail3.IsChecked.HasValue && thumbnail3.IsChecked.Value) {
				return thumbnail3;
			}
			if (thumbnail4.IsChecked.HasValue && thumbnail4.IsChecked.Value) {
				return thumbnail4;
			}
			return null;
		}
		
		public void UpdateSliders() {
			// Set while the sliders are loaded from the selected thumbnail, so the resulting
			// value-change events neither write back nor re-render.
			ignore = true;
			ThumbnailRadioButton selected =  GetActiveRadioButton();
			lockCheckbox.IsChecked = selected.Locked;
			redSlider.Value = selected.Red;
			greenSlider.Value = selected.Green;
			blueSlider.Value = selected.Blue;
			if (previewCheckbox.IsChecked.HasValue && previewCheckbox.IsChecked.Value) {
				OnFinishUpdate(this, EventArgs.Empty);
			}
			ignore = false;
		}
		
		private void OnRadioButtonCheckedChanged(object sender, RoutedEventArgs e) {
			UpdateSliders();
		}
		
		public double Red {
			get {
				return GetActiveRadioButton().Red;
			}
			set {
				GetActiveRadioButton().Red = value;
			}
		}
		
		public double Green {
			get {
				return GetActiveRadioButton().Green;
			}
			set {
				GetActiveRadioButton().Green = value;
			}
		}
		
		public double Blue {
			get {
				return GetActiveRadioButton().Blue;
			}
			set {
				GetActiveRadioButton().Blue = value;
			}
		}
		
		/// <summary>
		/// With lock ticked, the other two sliders are shifted toward a total of 100. Then all
		/// three values are written to the checked thumbnail, which is re-rendered.
		/// </summary>
		private void OnSliderValueChanged(object sender, EventArgs e) {
			if (!ignore) {
				ignore = true;
				if (sender is Slider) {
					Slider s = (Slider) sender;
					if (lockCheckbox.IsChecked.HasValue && lockCheckbox.IsChecked.Value) {
						if (s == redSlider) {
							AdjustSliders(redSlider, greenSlider, blueSlider);
						} else if (s == greenSlider) {
							AdjustSliders(greenSlider, blueSlider, redSlider);
						} else if (s == blueSlider) {
							AdjustSliders(blueSlider, redSlider, greenSlider);
						}
					}
					Red = redSlider.Value;
					Green = greenSlider.Value;
					Blue = blueSlider.Value;
					UpdateImage();
				}
				ignore = false;
			}
		}
		
		private void OnPreview(object sender, RoutedEventArgs e) {
			if (previewCheckbox.IsChecked.HasValue && previewCheckbox.IsChecked.Value) {
				OnFinishUpdate(this, EventArgs.Empty);
			}
		}
		
		private void OnLockedChanged(object sender, RoutedEventArgs e) {
			ThumbnailRadioButton selected =  GetActiveRadioButton();
			selected.Locked = lockCheckbox.IsChecked.Value;
		}
		
		private void UpdateImage() {
			RenderThumbnail(GetActiveRadioButton());
		}
		
		private void AdjustSliders(Slider changedSlider, Slider otherSliderColor1, Slider otherSliderColor2) {
			if (changedSlider == null || otherSliderColor1 == null || otherSliderColor2 == null) return;
			// Works in fractions of 100. Diff is half the amount by which the three exceed 1, and
			// it is taken from each of the other sliders. Moving red to 50 with green 59 and blue
			// 11 gives diff 0.1, so green becomes 0.49 and blue 0.01, set back as 49 and 1.
			double changedColor = changedSlider.Value / 100;
			double otherColor1 = otherSliderColor1.Value / 100;
			double otherColor2 = otherSliderColor2.Value / 100;
			double diff = (changedColor + otherColor1 + otherColor2 - 1)/2;
			double Adjusted1 = 0;
			double Adjusted2 = 0;
			double Overflow1 = 0;
			double Overflow2 = 0;
			Adjusted1 = otherColor1 - diff;
			Adjusted2 = otherColor2 - diff;
			Overflow1 = 0;
			Overflow2 = 0;
			// A value pushed past its slider's limit is clamped, and the excess goes to the other
			// slider. With a minimum of 0, red at 95, green 9 and blue 1 give green 0.065 and blue
			// -0.015; blue becomes 0 and green 0.05, which is set back as 5.
			if (Adjusted1 < otherSliderColor1.Minimum) {
				Overflow1 = Adjusted1;
				Adjusted1 = otherSliderColor1.Minimum;
			} else if (Adjusted1 > otherSliderColor1.Maximum) {
				Overflow1 = Adjusted1 - otherSliderColor1.Maximum;
				Adjusted1 = otherSliderColor1.Maximum;
			}
			if (Adjusted2 < otherSliderColor2.Minimum) {
				Overflow2 = Adjusted2;
				Adjusted2 = otherSliderColor2.Minimum;
			} else if (Adjusted2 > otherSliderColor2.Maximum) {
				Overflow1 = Adjusted2 - otherSliderColor2.Maximum;
				Adjusted2 = otherSliderColor2.Maximum;
			}
			otherSliderColor1.Value = (Adjusted1 + Overflow2) * 100;
			otherSliderColor2.Value = (Adjusted2 + Overflow1) * 100;
		}
	}
}
