/*
 * Paints opaque black scan lines over the selected part of an image. CreateConfigDialog sets up
 * three sliders. The public Render copies their values into Amount1, Amount2 and Amount3, then
 * runs the private Render over each rectangle in its slice of rois. Each selected pixel is copied
 * from source to destination. It becomes black when its row (or column) lies within the brush
 * width after a multiple of the scanline width.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    public partial class UserScript : Effect
    {

        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)parameters;
            this.Amount1 = token.Amount1;
            this.Amount2 = token.Amount2;
            this.Amount3 = token.Amount3;

            // Covers rois[startIndex] through rois[startIndex + length - 1]; each call handles
            // only that slice.
            for (int i = startIndex; i < (startIndex + length); i++)
            {
                Render(dstArgs.Surface, srcArgs.Surface, rois[i]);
            }
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            ThreeAmountsConfigDialog dialog = new ThreeAmountsConfigDialog();
            dialog.Text = "Scan Lines";

            dialog.Amount1Label = "Scanline Width";
            dialog.Amount1Minimum = 2;
            dialog.Amount1Maximum = 25;
            dialog.Amount1Default = 5;

            dialog.Amount2Label = "Brush Width";
            dialog.Amount2Minimum = 1;
            dialog.Amount2Maximum = 5;
            dialog.Amount2Default = 1;

            // The private Render reads 0 here as horizontal lines and 1 as vertical.
            dialog.Amount3Label = "Horizontal                            Vertical";
            dialog.Amount3Minimum = 0;
            dialog.Amount3Maximum = 1;
            dialog.Amount3Default = 0;

            return dialog;
        }

        void Render(Surface dst, Surface src, Rectangle rect)
        {
            int scanwidth = this.Amount1;
            
            PdnRegion selectRegion = this.EnvironmentParameters.GetSelection(src.Bounds);
            this.EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            
            ColorBgra pix;
            bool drawPixel = false;
            
            int brushwidth = this.Amount2;
            // Only 0 gives horizontal lines; any other value gives vertical ones.
            bool horiz = this.Amount3 == 0;
            
            ColorBgra lineColor = new ColorBgra();
            lineColor.A = 255;
            lineColor.R = 0;
            lineColor.G = 0;
            lineColor.B = 0;

            for (int y = rect.Top; y < rect.Bottom; ++y)
            {
                for (int i = rect.Left; i < rect.Right; ++i)
                {
                    // Pixels outside the selection are never written to dst.
                    if (selectRegion.IsVisible(i, y))
                    {
                        pix = src[i, y];
                        drawPixel = false;
                        // A pixel is on a line if any of the brushwidth coordinates ending at it
                        // is a multiple of scanwidth. With scanwidth 5 and brushwidth 2, rows 0,
                        // 1, 5, 6, 10, 11 and so on are drawn. At y = 0, j = 1 gives -1 % 5 = -1,
                        // so nothing wraps around.
                        for (int j = 0; j < brushwidth; j++)
                        {
                            if (horiz)
                            {
                                if ((y-j) % scanwidth == 0)
                                {
                                    drawPixel = true;
                                }
                            }
                            else
                            {
                                if ((i-j) % scanwidth == 0)
                                {
                                    drawPixel = true;
                                }
                            }
                        }
                        // All four channels are replaced, so line pixels become fully opaque black
                        // whatever their source alpha.
                        if (drawPixel)
                        {
                            pix.R = lineColor.R;
                            pix.G = lineColor.G;
                            pix.B = lineColor.B;
                            pix.A = lineColor.A;
                        }
                        dst[i, y] = pix;
                    }
                    
                }
            }
        }
    }
}
