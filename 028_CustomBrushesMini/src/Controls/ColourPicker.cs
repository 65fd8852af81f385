using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomBrushesMini.Controls
{
    /// <summary>
    /// A colour field (hue across, white at the top to black at the bottom) over a swatch of the
    /// selected colour. Picking in the field sets SelectedColour and raises ColourChanged; setting
    /// SelectedColour from code raises nothing.
    /// </summary>
    public class ColourPicker : UserControl
    {
        private const int SwatchHeight = 24;
        private Color selectedColour = Color.Black;
        private Bitmap fieldImage;

        public event EventHandler ColourChanged;

        public ColourPicker()
        {
            DoubleBuffered = true;
        }

        public Color SelectedColour
        {
            get { return selectedColour; }
            set
            {
                selectedColour = value;
                Invalidate();
            }
        }

        private Bitmap Field
        {
            get
            {
                // Bitmap needs at least 1x1, so a control no taller than the swatch gets a one-row
                // field. The field is rebuilt only when the size changes.
                int w = Math.Max(1, Width), h = Math.Max(1, Height - SwatchHeight);
                if (fieldImage == null || fieldImage.Width != w || fieldImage.Height != h)
                {
                    fieldImage = new Bitmap(w, h);
                    for (int x = 0; x < w; x++)
                    {
                        // Hue runs 0 to 6 across the width: x = 0 gives red (r 1, g 0, b 0), and x
                        // = w/2 gives hue 3, cyan (r 0, g 1, b 1).
                        float hue = x * 6f / w;
                        float r = Clamp(Math.Abs(hue - 3) - 1), g = Clamp(2 - Math.Abs(hue - 2)), b = Clamp(2 - Math.Abs(hue - 4));
                        for (int y = 0; y < h; y++)
                        {
                            // 1 at the top row, down to 1/h at the bottom row, so black itself is
                            // never drawn.
                            float light = 1 - (float)y / h;
                            fieldImage.SetPixel(x, y, Color.FromArgb(Mix(r, light), Mix(g, light), Mix(b, light)));
                        }
                    }
                }
                return fieldImage;
            }
        }

        private static float Clamp(float v)
        {
            return Math.Max(0, Math.Min(1, v));
        }

        /// <summary>
        /// Light 1 is white, 0.5 the pure hue and 0 black.
        /// </summary>
        private static int Mix(float pure, float light)
        {
            // For pure 0 and light 0.75: 0 + 1 * 0.25 * 2 = 0.5, which is 128 after rounding.
            float v = light >= 0.5f ? pure + (1 - pure) * (light - 0.5f) * 2 : pure * light * 2;
            return (int)(v * 255 + 0.5f);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawImageUnscaled(Field, 0, 0);
            using (SolidBrush swatch = new SolidBrush(selectedColour))
            {
                e.Graphics.FillRectangle(swatch, 0, Height - SwatchHeight, Width, SwatchHeight);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Any button picks on press; dragging picks only with the left button.
            Pick(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                Pick(e);
            }
        }

        private void Pick(MouseEventArgs e)
        {
            Bitmap f = Field;
            // Points on the swatch or outside the field are ignored.
            if (e.X < 0 || e.Y < 0 || e.X >= f.Width || e.Y >= f.Height)
            {
                return;
            }
            SelectedColour = f.GetPixel(e.X, e.Y);
            // The only place ColourChanged is raised.
            if (ColourChanged != null) ColourChanged(this, EventArgs.Empty);
        }
    }
}
