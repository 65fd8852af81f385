/*
 * Implements an image-editor photo effect that applies color balance, saturation, white and black
 * levels, tone and contrast to each pixel. The host first builds the properties and dialog, then
 * calls OnSetRenderInfo, which copies the chosen token values into the Amount fields. After that,
 * OnRender is called with batches of rectangles, and Render reads those fields. For each
 * rectangle, Render rebuilds a tone/contrast lookup table, adjusts each source pixel in floating
 * point, clamps it, and maps it through the table into the destination. Alpha passes through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Drawing;

namespace BasicPhotoAdjustmentsEffect
{
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "BasicPhotoAdjustments")]
    public class BasicPhotoAdjustmentsEffectPlugin : PropertyBasedEffect
    {
		public static string StaticName
        {
			get
            {
				return "Basic Adjustments";
            }
		}

        public static Image StaticIcon
        {
            get
            {
                // The Bitmap(Type, string) constructor loads an embedded resource from this type's
                // assembly, and a new Bitmap is created on every read.
                return new Bitmap(typeof(BasicPhotoAdjustmentsEffectPlugin), "logo31.png");
            }
        }
        /// <summary>
        /// The members map in order to the dialog controls: color wheel, enable balance, color as
        /// gray target, keep highlights neutral, white level, black level, tone, contrast and
        /// saturation.
        /// </summary>
        public enum PropertyNames
        {
            Amount1, Amount2, Amount3, Amount4, Amount5, Amount6, Amount7, Amount8, Amount9
        }

        private ColorBgra Amount1 = ColorBgra.FromBgr(0, 0, 0);
        private bool Amount2;
        private bool Amount3;
        private bool Amount4;
        private int Amount5;
        private int Amount6;
        private int Amount7;
        private int Amount8;
        /// <summary>
        /// A value of 100 is the neutral point for saturation and leaves the pixels unchanged.
        /// </summary>
        private int Amount9 = 100;

		public BasicPhotoAdjustmentsEffectPlugin()
			: base(StaticName, StaticIcon, SubmenuNames.Photo, EffectFlags.Configurable)
		{
		
		}

		protected override PropertyCollection OnCreatePropertyCollection()
		{
            List<Property> props = new List<Property>();
            // The default color comes from the primary color with alpha forced to 255 and is
            // stored as an opaque RGB integer in the range 0 to 0xFFFFFF.
            props.Add(new Int32Property(PropertyNames.Amount1, ColorBgra.ToOpaqueInt32(ColorBgra.FromBgra(this.EnvironmentParameters.PrimaryColor.B, this.EnvironmentParameters.PrimaryColor.G, this.EnvironmentParameters.PrimaryColor.R, 255)), 0x000000, 0xffffff));
            props.Add(new BooleanProperty(PropertyNames.Amount2, false));
            props.Add(new BooleanProperty(PropertyNames.Amount3, false));
            props.Add(new BooleanProperty(PropertyNames.Amount4, false));
            props.Add(new Int32Property(PropertyNames.Amount5, 0, -100, 100));
            props.Add(new Int32Property(PropertyNames.Amount6, 0, -100, 100));
            props.Add(new Int32Property(PropertyNames.Amount7, 0, -90, 90));
            props.Add(new Int32Property(PropertyNames.Amount8, 0, -90, 90));
            props.Add(new Int32Property(PropertyNames.Amount9, 100, 0, 200));
            return new PropertyCollection(props);
		}

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Color Balance");
            configUI.SetPropertyControlType(PropertyNames.Amount1, PropertyControlType.ColorWheel);
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.Description, "Enable");
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.Description, "Color as Gray Target");
            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.Description, "Keep Highlights Neutral");
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, "White Level");
            configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, "Black Level");
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, "Tone (Dark / Bright)");
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, "Contrast");
            configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, "Saturation");
            
            return configUI;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            // These fields must be filled before OnRender runs, because Render reads only the
            // fields and never the token.
            Amount1 = ColorBgra.FromOpaqueInt32(newToken.GetProperty<Int32Property>(PropertyNames.Amount1).Value);
            Amount2 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount2).Value;
            Amount3 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount3).Value;
            Amount4 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount4).Value;
            Amount5 = newToken.GetProperty<Int32Property>(PropertyNames.Amount5).Value;
            Amount6 = newToken.GetProperty<Int32Property>(PropertyNames.Amount6).Value;
            Amount7 = newToken.GetProperty<Int32Property>(PropertyNames.Amount7).Value;
            Amount8 = newToken.GetProperty<Int32Property>(PropertyNames.Amount8).Value;
            Amount9 = newToken.GetProperty<Int32Property>(PropertyNames.Amount9).Value;
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

		protected override void OnRender(Rectangle[] rois, int startIndex, int length)
		{
			for (int i = startIndex; i < startIndex+length; ++i)
			{
				Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
			}
		}

        private void Render(Surface dst, Surface src, Rectangle rect)
        {
            ColorBgra CurrentPixel;
            double Balance = Amount5;
            double Balance2 = Amount6;
            double Tone = Amount7;
            double Contrast = Amount8;
            bool colorBalance = Amount2;
            bool colorAsGrayTarget = Amount3;
            bool keepHighlightsNeutral = Amount4;
            ColorBgra TempPixel = ColorBgra.FromBgr(0, 0, 0);

            // The white factor is (Balance + 100) / 100, which maps the slider range -100..100
            // onto 0..2. A slider value of 50 gives 1.5.
            double w = Balance;
            w = w + 100;
            w = w / 100;
            double w2 = Balance2;
            w2 = w2 + 100;
            w2 = w2 / 100;
            TempPixel = this.Amount1;
            int hv;
            // By default, the picked color's hue is rotated by 180 degrees and that complement is
            // made neutral. For example, picking orange neutralizes blue, which shifts the image
            // toward orange. With the checkbox set, the picked color itself is made gray.
            if (colorAsGrayTarget == false)
            {
                HsvColor hsvColor = HsvColor.FromColor(TempPixel.ToColor());
                hv = hsvColor.Hue;
                hv += 180;
                if (hv > 360)
                {
                    hv -= 360;
                }
                hsvColor.Hue = hv;
                TempPixel = ColorBgra.FromColor(hsvColor.ToColor());
            }

            byte tpr = TempPixel.R;
            byte tpg = TempPixel.G;
            byte tpb = TempPixel.B;
            // Adding 0.001 keeps the divisions below away from zero when a channel is 0.
            double R = tpr + 0.001;
            double G = tpg + 0.001;
            double B = tpb + 0.001;
            double targetMean = (R + G + B) / 3;
            // These per-channel gains turn the target color into its own mean. For example,
            // (150,100,50) has a mean of 100 and gains of about 0.67, 1 and 2, so the target
            // becomes (100,100,100).
            double Rd2 = targetMean / R;
            double Gd2 = targetMean / G;
            double Bd2 = targetMean / B;

            // The table has 2551 entries, indexed in tenths of a level from 0 to 2550. Each entry
            // holds the final 0..255 byte.
            int[] _lut = new int[2551];
            for (int index = 0; index < 2551; ++index)
            {
                #region RGB LUT (Tone, Contrast)
                // Tone is applied as a power curve. Tone 50 gives an exponent of 0.5, which
                // brightens. Tone -50 gives 1 / 0.5 = 2, which darkens. The range -90..90 keeps
                // the exponent between 0.1 and 10.
                double zone = 1 - Tone / 100;
                if (Tone < 0)
                {
                    zone = 1 / (1 - -Tone / 100);
                }
                double level = index;
                if ((Tone < 0) || (Tone > 0))
                {
                    level = 2550 * Math.Pow(level / 2550, zone);
                }

                // Contrast bends each half of the range around the midpoint 1275. Contrast 50
                // gives an exponent of 2, which pulls darks down and pushes lights up. Contrast
                // -50 gives 0.5, which flattens both halves toward the middle.
                double zone2 = 1 / (1 - Contrast / 100);
                if (Contrast < 0)
                {
                    zone2 = 1 - -Contrast / 100;
                }
                if ((Contrast < 0) || (Contrast > 0))
                {
                    if (level < 1275)
                    {
                        level = 1275 * Math.Pow(level / 1275, zone2);
                    }
                    else
                    {
                        level = 2550 - 1275 * Math.Pow((2550 - level) / 1275, zone2);
                    }
                }
                _lut[index] = (int)Math.Round(level / 10, 0);
                #endregion
            }

            #region Main Render Loop
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    CurrentPixel = src[x, y];
                    double Saturation = Amount9;
                    double rtemp = CurrentPixel.R + 0.001;
                    double gtemp = CurrentPixel.G + 0.001;
                    double btemp = CurrentPixel.B + 0.001;
                    byte atemp = CurrentPixel.A;

                    double pixelMean = (rtemp + gtemp + btemp) / 3;
                    if (colorBalance)    // Colour Balance
                    {
                        #region Colour Balance
                        double CBPow = 1;
                        // Above a mean of 235, the balance strength fades linearly. A mean of 235
                        // gives 1, 245 gives 0.5, and 255 gives 0, so near-white pixels keep their
                        // neutrality.
                        if ((keepHighlightsNeutral) && (pixelMean > 235))
                        {
                            CBPow = 0.05 * (255 - pixelMean);
                        }

                        double rd3 = (Rd2 - 1) * CBPow + 1;
                        double gd3 = (Gd2 - 1) * CBPow + 1;
                        double bd3 = (Bd2 - 1) * CBPow + 1;
                        rtemp = rtemp * rd3;
                        gtemp = gtemp * gd3;
                        btemp = btemp * bd3;
                        #endregion
                    }

                    // Boosts are stretched threefold. A slider value of 150 becomes 250, and 200
                    // becomes 400. Cuts below 100 stay linear.
                    if (Saturation > 100)
                    {
                        Saturation = (Saturation - 100) * 3 + 100;
                    }
                    if ((Saturation < 100) || (Saturation > 100))
                    {
                        // Multiplying by 10.24 and dividing by 1024 reduces to a factor of
                        // Saturation/100, so 250 becomes 2.5. Each channel is then pushed away
                        // from, or toward, the luma-weighted gray Gr.
                        Saturation = Saturation * 10.24;
                        double Gr = (0.114 * btemp) + (0.587 * gtemp) + (0.299 * rtemp);
                        rtemp = (Gr * 1024 + (rtemp - Gr) * Saturation) / 1024;
                        gtemp = (Gr * 1024 + (gtemp - Gr) * Saturation) / 1024;
                        btemp = (Gr * 1024 + (btemp - Gr) * Saturation) / 1024;
                    }

                    if ((Balance < 0) || (Balance > 0))
                    {
                        rtemp = rtemp * w;
                        gtemp = gtemp * w;
                        btemp = btemp * w;
                    }
                    // Black level scales the distance from 255. A factor of 1.5 maps 200 to 172.5.
                    // A factor below 1 lifts 0 to 255 × (1 − factor).
                    if ((Balance2 < 0) || (Balance2 > 0))
                    {
                        rtemp = 255 - (255 - rtemp) * w2;
                        gtemp = 255 - (255 - gtemp) * w2;
                        btemp = 255 - (255 - btemp) * w2;
                    }

                    #region Range Check
                    // Clamping keeps the values within 0..255, so the table index computed below
                    // stays within 0..2550.
                    if (rtemp < 0)
                    {
                        rtemp = 0;
                    }
                    if (gtemp < 0)
                    {
                        gtemp = 0;
                    }
                    if (btemp < 0)
                    {
                        btemp = 0;
                    }

                    if (rtemp > 255)
                    {
                        rtemp = 255;
                    }
                    if (gtemp > 255)
                    {
                        gtemp = 255;
                    }
                    if (btemp > 255)
                    {
                        btemp = 255;
                    }
                    #endregion

                    // Truncating to tenths selects the table entry, and the table supplies the
                    // tone and contrast result already rounded to a byte.
                    int RLut = (int)(rtemp * 10);
                    int GLut = (int)(gtemp * 10);
                    int BLut = (int)(btemp * 10);
                    
                    CurrentPixel.R = (byte)_lut[RLut];
                    CurrentPixel.G = (byte)_lut[GLut];
                    CurrentPixel.B = (byte)_lut[BLut];
                    // The original alpha is restored because only the color channels went through
                    // the adjustments.
                    CurrentPixel.A = atemp;

                    dst[x, y] = CurrentPixel;
                }
            }
            #endregion
        }
    }
}
