/*
 * Registers a configurable Paint.NET effect. When the dialog is created, it records the current
 * primary color in GlobalData. Render composites the surface carried by the token over the source
 * image with normal blending.
 */
using System;
using PaintDotNet;
using PaintDotNet.Effects;
using System.Drawing;
using CustomBrushesMini;

namespace CustomBrushes
{
    public class EffectPlugin : Effect
    {
        public static string StaticName
        {
            get
            {
                return "Draw With Custom Brush";
            }
        }

        public static Bitmap StaticIcon
        {
            get
            {
                return Properties.Resources.ico;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return null;
            }
        }

        public EffectPlugin()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            // The primary color is stored globally before the dialog is returned.
            CBDraw d = new CBDraw();
            GlobalData.primarycol = EnvironmentParameters.PrimaryColor.ToColor();
            return d;
        }

        /// <summary>
        /// Does nothing when the token has no image.
        /// </summary>
        public override unsafe void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {

            CustomBrushesConfigToken token = parameters as CustomBrushesConfigToken;

            if (token.TheImage != null)
            {
                UserBlendOp blendOp = new UserBlendOps.NormalBlendOp();

                for (int rind = startIndex; rind < startIndex + length; ++rind)
                {
                    Rectangle roi = rois[rind];

                    // Each row loop stops at the nearer of the ROI bottom and the brush surface
                    // bottom, so cbsrc never reads past TheImage. For example, an ROI ending at
                    // y=500 over a 400-pixel-tall surface stops at 399.
                    for (int y = roi.Top; y < Math.Min(roi.Bottom, token.TheImage.Bounds.Bottom); y++)
                    {
                        ColorBgra* src = srcArgs.Surface.GetPointAddress(roi.Left, y);
                        ColorBgra* dst = dstArgs.Surface.GetPointAddress(roi.Left, y);
                        // The brush surface is addressed at the same coordinates as the source, so
                        // the two must share one coordinate space.
                        ColorBgra* cbsrc = token.TheImage.GetPointAddress(roi.Left, y);

                        for (int x = roi.Left; x < Math.Min(roi.Right, token.TheImage.Bounds.Right); x++)
                        {
                            // Writes one pixel: the brush pixel blended over the source pixel into
                            // dst, then all three pointers step right.
                            blendOp.Apply(dst, src, cbsrc, 1);
                            src++;
                            dst++;
                            cbsrc++;
                        }
                    }
                }
            }
        }
    }
}
