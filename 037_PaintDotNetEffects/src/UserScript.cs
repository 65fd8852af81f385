/*
 * Warps a circular area centred on the selection: an anchor point inside the circle shows what was
 * at the circle's centre, and the rest of the disc is stretched between that anchor and the rim.
 * The public Render copies the three slider values from the config token into the Amount fields
 * and then calls the private Render for each assigned rectangle; the private method reads those
 * fields, so they must be set first. CreateConfigDialog defines the sliders for the radius and the
 * horizontal and vertical position of the anchor. Pixels outside the disc are copied unchanged,
 * and pixels inside it are resampled bilinearly from the source.
 */
using System;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    public partial class UserScript:Effect
    {
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            ThreeAmountsConfigToken token = (ThreeAmountsConfigToken)parameters;
            this.Amount1 = token.Amount1;
            this.Amount2 = token.Amount2;
            this.Amount3 = token.Amount3;
            // Loop through each region we are suppose to render
            for (int idx = startIndex; idx < startIndex + length; ++idx)
            {
                // Only the rectangles from rois[startIndex] to rois[startIndex + length - 1]
                // belong to this call.
                Render(dstArgs.Surface, srcArgs.Surface, rois[idx]);
            }
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            // The radius slider scales the smaller half-side of the selection; the two stretch
            // sliders move the anchor right or left and up or down, and at 0 the anchor sits
            // almost exactly at the centre.
            ThreeAmountsConfigDialog dlg = new ThreeAmountsConfigDialog();
            dlg.Text = "PowerStretch";
            dlg.Amount1Label = "Distorted Area Radius";
            dlg.Amount1Minimum = 0;
            dlg.Amount1Maximum = 100;
            dlg.Amount1Default = 50;
            dlg.Amount2Label = "Horizontal Stretch";
            dlg.Amount2Minimum = -50;
            dlg.Amount2Maximum = 50;
            dlg.Amount2Default = 0;
            dlg.Amount3Label = "Vertical Stretch";
            dlg.Amount3Minimum = -50;
            dlg.Amount3Maximum = 50;
            dlg.Amount3Default = 0;
            return dlg;
        }

        private void Render(Surface dst, Surface src, Rectangle rect)
        {
            int selectionWidth = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt().Right - EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt().Left;
            int selectionHeight = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt().Bottom - EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt().Top;
            // x0, y0 is the selection centre, found by integer halving of its width and height.
            long x0 = (selectionWidth / 2) + EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt().Left;
            long y0 = (selectionHeight / 2) +EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt().Top;
            var primaryColor = EnvironmentParameters.PrimaryColor;
            var secondaryColor = EnvironmentParameters.SecondaryColor;
            var brushWidth = EnvironmentParameters.BrushWidth;
            ColorBgra px;
            double a, b, c, d, f, k, q;
            //max r au nord au sud a l'est a l'ouest
            double r = (Amount1 * (selectionWidth > selectionHeight ? selectionHeight / 2 : selectionWidth / 2) / 101);
            // (a, b) is the anchor in centred coordinates with y pointing up; each slider step
            // moves it by r/52, so the ±50 ends stay just inside the circle.
            a = (Amount2 * r / 52d) + 0.11;
            b = (Amount3 * r / 52d) - 0.09;
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    px = src[x, y];//preserve original source image in case we do not need to make any change to angular pixels.
                    //if pixel is entirely outside of the elliptic limit rectangle just write the original pixel to dst.
                    if (x<(x0-r) || y<(y0-r))
                    {
                        dst[x, y] = px;
                    }
                    else if (x>(x0+r) || y>(y0+r))
                    {
                        dst[x, y] = px;
                    }
                    else
                    {    
                        //initialisation of variables
                        double xf, yf, xk, yk, k2, k3;
                        xf = x-x0;
                        // yf is flipped so that positive values point up, matching b.
                        yf = y0-y;
                        k2 = 0d;//to get rid of variable not initialized
                        if (xf==a) { a+=0.01; }//to get rid of infiniatable slope results.
                        if (xf * xf + yf * yf < r * r)//enter function only if the point is within the circle
                        {
                            if (!(a == 0 && b == 0))//don't waste time doing nothing
                            {
                                // c is the slope of the line from the anchor through the pixel;
                                // the next lines solve where that line meets the circle x² + y² =
                                // r², as the quadratic d·x² + 2f·x + q = 0.
                                c = (yf - b) / (xf - a);
                                k = a * c;
                                d = c * c + 1;
                                f = c * (b - k);
                                q = k * (k - 2 * b) + b * b - r * r;
                                // The root kept is the one on the pixel's side of the anchor, so
                                // (k2, k3) is the rim point Q where the ray from the anchor
                                // through the pixel leaves the circle.
                                if (xf<a)
                                { k2 = (-f - Math.Sqrt(f * f - d * q)) / d; }
                                if (xf>a)
                                { k2 = (-f + Math.Sqrt(f * f - d * q)) / d; }
                                k3 = c * k2 + b - k;
                                // k becomes the cross product of the anchor and Q; it is zero when
                                // Q lies on the line through the centre and the anchor, which
                                // would make the division below fail.
                                k = a * k3 - b * k2;
                                if (k==0)//point belongs to major and minor axis so the slope multiply to zero issue pops up
                                {
                                    //so we offset the point to prevent this to happen.
                                    yf += 0.011;
                                    // This nudge moves the pixel slightly off that line and
                                    // repeats the same solve.
                                    xf -= 0.021;
                                    c = (yf - b) / (xf - a);
                                    k = a * c;
                                    d = c * c + 1;
                                    f = c * (b - k);
                                    q = k * (k - 2 * b) + b * b - r * r;
                                    if (xf<a)
                                    { k2 = (-f - Math.Sqrt(f * f - d * q)) / d; }
                                    if (xf>a)
                                    { k2 = (-f + Math.Sqrt(f * f - d * q)) / d; }
                                    k3 = c * k2 + b - k;
                                    k = a * k3 - b * k2;
                                    // When this happens, the pixel is written unchanged.
                                    if (k==0)//just to be safe we advoid the crash if the issue remains.
                                    {dst[x, y] = px; continue;}
                                }
                                // If the pixel lies the fraction s of the way from the anchor to
                                // Q, then (a·yf − b·xf)/k equals s, and the sample is taken the
                                // fraction s of the way from the centre to Q. For example, a pixel
                                // halfway to the rim samples halfway from the centre, the anchor
                                // samples the centre, and rim pixels keep their own colour.
                                xk = x0 + k2 * (a * yf - b * xf) / k;
                                yk = y0 - k3 * (a * yf - b * xf) / k;
                                double dx = Math.Floor(xk);
                                double dy = Math.Floor(yk);
                                // These are bilinear weights from the fractional parts of (xk,
                                // yk); the four weights sum to 1, so each channel is a weighted
                                // average of four neighbouring source values.
                                double x1y1 = (dx - xk + 1) * (dy - yk + 1);
                                double x2y1 = (xk - dx) * (dy - yk + 1);
                                double x1y2 = (dx - xk + 1) * (yk - dy);
                                double x2y2 = (xk - dx) * (yk - dy);
                                px.R = (byte)((src[(int)(dx), (int)(dy)]).R * x1y1 + (src[(int)(dx + 1), (int)(dy)]).R * x2y1 + (src[(int)(dx), (int)(dy + 1)]).R * x1y2 + (src[(int)(dx + 1), (int)(dy + 1)]).R * x2y2);
                                px.G = (byte)((src[(int)(dx), (int)(dy)]).G * x1y1 + (src[(int)(dx + 1), (int)(dy)]).G * x2y1 + (src[(int)(dx), (int)(dy + 1)]).G * x1y2 + (src[(int)(dx + 1), (int)(dy + 1)]).G * x2y2);
                                px.B = (byte)((src[(int)(dx), (int)(dy)]).B * x1y1 + (src[(int)(dx + 1), (int)(dy)]).B * x2y1 + (src[(int)(dx), (int)(dy + 1)]).B * x1y2 + (src[(int)(dx + 1), (int)(dy + 1)]).B * x2y2);
                                px.A = (byte)((src[(int)(dx), (int)(dy)]).A * x1y1 + (src[(int)(dx + 1), (int)(dy)]).A * x2y1 + (src[(int)(dx), (int)(dy + 1)]).A * x1y2 + (src[(int)(dx + 1), (int)(dy + 1)]).A * x2y2);
                            }
                        }
                        // Pixels inside the square but outside the circle reach this line still
                        // holding their unchanged source value.
                        dst[x, y] = px;
                    }
                }
            }      
        } 
    }
}
