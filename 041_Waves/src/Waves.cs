/*
 * Distorts an image into waves by moving the point each destination pixel samples in the source
 * along two combined sinusoids. The configuration dialog supplies three amounts, which Render
 * reads from the token and scales by 1/100 into an amplitude and two periods. Render handles only
 * the rectangles from startIndex to startIndex + length, so separate calls can split the work.
 */
using PaintDotNet.Effects;
using PaintDotNet;
using System;
using System.Drawing;
using static PaintDotNet.UserBlendOps;

namespace Waves
{
    public class Waves : Effect
    {
        public static string StaticSubMenuName
        {
            get
            {
                return PdnResources.GetString("DistortSubmenu.Name");
            }
        }

        private BlurEffect blurEffect;
        private BrightnessAndContrastAdjustment bcAdjustment;
        private ScreenBlendOp screenBlendOp;

        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            ThreeAmountsConfigToken paramsLib = (ThreeAmountsConfigToken)parameters;
            // Dividing by 100 turns the dialog's integer range of 1 to 50000 into 0.01 to 500. The
            // default of 600 gives an amplitude of 6 pixels.
            float amplitude = paramsLib.Amount1 / 100f;
            float cosPeriod = paramsLib.Amount2 / 100f;
            float sinPeriod = paramsLib.Amount3 / 100f;

            for (int i = startIndex; i < startIndex + length; i++)
            {
                Rectangle roi = rois[i];
                Surface dst = dstArgs.Surface;
                Surface src = srcArgs.Surface;

                for (int y = roi.Top; y < roi.Bottom; y++)
                {
                    for (int x = roi.Left; x < roi.Right; x++)
                    {
                        // With S as the sine term and C as the cosine term, the sample is taken at
                        // (x + amplitude*(S - C), y - amplitude*(S + C)), so each axis moves by at
                        // most 2*amplitude. With the defaults at (0,0), S = 0 and C = 1, so the
                        // sample lands at (-6, -6), and the wrapped bilinear lookup reads it from
                        // the opposite edges.
                        dst[x, y] = src.GetBilinearSampleWrapped(x + amplitude * (float)(Math.Sin((double)(x + y / sinPeriod) / (sinPeriod * 10f)) - Math.Cos((double)(y - x / cosPeriod) / (cosPeriod * 10f))), y - (float)(Math.Sin((double)(x + y / sinPeriod) / (sinPeriod * 10f)) + Math.Cos((double)(y - x / cosPeriod) / (cosPeriod * 10f))) * amplitude);
                    }
                }
            }
        }

        /// <summary>
        /// A minimum of 1 on each amount keeps the periods above zero, since Render divides by
        /// them.
        /// </summary>
        public override EffectConfigDialog CreateConfigDialog()
        {
            ThreeAmountsConfigDialog dialog = new ThreeAmountsConfigDialog();
            dialog.Amount1Label = Strings.Waves_Amount1_Name;
            dialog.Amount1Minimum = 1;
            dialog.Amount1Maximum = 50000;
            dialog.Amount1Default = 600;
            dialog.Amount2Label = Strings.Waves_Amount2_Name;
            dialog.Amount2Minimum = 1;
            dialog.Amount2Maximum = 50000;
            dialog.Amount2Default = 400;
            dialog.Amount3Label = Strings.Waves_Amount3_Name;
            dialog.Amount3Minimum = 1;
            dialog.Amount3Maximum = 50000;
            dialog.Amount3Default = 400;
            dialog.Text = Strings.Waves_Name;
            return dialog;
        }

        public Waves()
            : base(Strings.Waves_Name, Properties.Resources.Waves, StaticSubMenuName, EffectDirectives.None, true)
        {
            this.blurEffect = new BlurEffect();
            this.bcAdjustment = new BrightnessAndContrastAdjustment();
            this.screenBlendOp = new ScreenBlendOp();
        }
    }
}
