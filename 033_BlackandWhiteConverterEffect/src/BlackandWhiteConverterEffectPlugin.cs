/*
 * Converts each pixel of the rectangles it is given to a gray level and can then tint it.
 * OnCreatePropertyCollection and OnCreateConfigUI define nine settings, OnSetRenderInfo copies
 * their values into private fields, and OnRender passes each rectangle to Render, which reads only
 * those fields. Render builds lookup tables indexed in tenths of a gray level (0 to 2550): one for
 * tone and contrast, and three for the tint's red, green and blue ramps. Each pixel's gray comes
 * from luma weights or a channel-mix color. It is shifted by the white and black levels, clamped
 * and passed through the tone table, then written as gray or through the tint tables, keeping the
 * source alpha.
 */
#region UICode
using System;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing;
using System.Drawing.Imaging;
#endregion

namespace BlackandWhiteConverterEffect
{
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "Black and White Converter")]
    public class BlackandWhiteConverterEffectPlugin
        : PropertyBasedEffect
    {
        #region UICode
        public static string StaticName
        {
            get
            {
                return "Black and White Converter";
            }
        }

        public static Image StaticIcon
        {
            get
            {
                return new Bitmap(typeof(BlackandWhiteConverterEffectPlugin), "BWLogo.png");
            }
        }

        public enum PropertyNames
        {
            Amount1,
            Amount2,
            Amount3,
            Amount4,
            Amount5,
            Amount6,
            Amount7,
            Amount8,
            Amount9
        }

        /// <summary>
        /// Settings filled by OnSetRenderInfo. Amount1 is the channel-mix color and Amount7 the
        /// tint color. Amount2 enables mixing, Amount8 enables the tint and Amount9 limits the tint
        /// to hue and saturation.
        /// </summary>
        private ColorBgra Amount1 = ColorBgra.FromBgr(0,0,0);
        private bool Amount2;
        private int Amount3;
        private int Amount4;
        private int Amount5;
        private int Amount6;
        private ColorBgra Amount7 = ColorBgra.FromBgr(0,0,0);
        private bool Amount8;
        private bool Amount9 = true;
        #endregion


        #region UICode
        public BlackandWhiteConverterEffectPlugin()
            : base(StaticName, StaticIcon, SubmenuNames.Photo, EffectFlags.Configurable)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // The primary color is stored as an opaque 24-bit integer, so 0x000000 to 0xffffff
            // spans every RGB color and alpha is dropped.
            props.Add(new Int32Property(PropertyNames.Amount1, ColorBgra.ToOpaqueInt32(ColorBgra.FromBgra(EnvironmentParameters.PrimaryColor.B, EnvironmentParameters.PrimaryColor.G, EnvironmentParameters.PrimaryColor.R, 255)), 0x000000, 0xffffff));
            props.Add(new BooleanProperty(PropertyNames.Amount2, false));
            props.Add(new Int32Property(PropertyNames.Amount3, 0, -100, 100));
            props.Add(new Int32Property(PropertyNames.Amount4, 0, -100, 100));
            props.Add(new Int32Property(PropertyNames.Amount5, 0, -90, 90));
            props.Add(new Int32Property(PropertyNames.Amount6, 0, -90, 90));
            // Same encoding for the tint, which defaults to the secondary color.
            props.Add(new Int32Property(PropertyNames.Amount7, ColorBgra.ToOpaqueInt32(ColorBgra.FromBgra(EnvironmentParameters.SecondaryColor.B, EnvironmentParameters.SecondaryColor.G, EnvironmentParameters.SecondaryColor.R, 255)), 0x000000, 0xffffff));
            props.Add(new BooleanProperty(PropertyNames.Amount8, false));
            props.Add(new BooleanProperty(PropertyNames.Amount9, true));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Channel Mixer");
            configUI.SetPropertyControlType(PropertyNames.Amount1, PropertyControlType.ColorWheel);
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.Description, "Enable (disabled = standard grayscale)");
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "White Level");
            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Black Level");
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, "Tone (Dark / Bright)");
            configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, "Contrast");
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, "Tint");
            configUI.SetPropertyControlType(PropertyNames.Amount7, PropertyControlType.ColorWheel);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.Description, "Enable");
            configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.Description, "Pick hue and saturation only");

            return configUI;
        }

        /// <summary>
        /// Must run before rendering, because Render reads only these fields. The colors are
        /// converted back from their opaque integer form.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            Amount1 = ColorBgra.FromOpaqueInt32(newToken.GetProperty<Int32Property>(PropertyNames.Amount1).Value);
            Amount2 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount2).Value;
            Amount3 = newToken.GetProperty<Int32Property>(PropertyNames.Amount3).Value;
            Amount4 = newToken.GetProperty<Int32Property>(PropertyNames.Amount4).Value;
            Amount5 = newToken.GetProperty<Int32Property>(PropertyNames.Amount5).Value;
            Amount6 = newToken.GetProperty<Int32Property>(PropertyNames.Amount6).Value;
            Amount7 = ColorBgra.FromOpaqueInt32(newToken.GetProperty<Int32Property>(PropertyNames.Amount7).Value);
            Amount8 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount8).Value;
            Amount9 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount9).Value;
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        /// <summary>
        /// Handles only rois[startIndex] through rois[startIndex + length - 1], so the rectangle
        /// list can be processed in separate batches.
        /// </summary>
        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds all four lookup tables on every call, so their cost is paid once per rectangle.
        /// It writes only locals and dst and changes no fields.
        /// </summary>
        void Render(Surface dst, Surface src, Rectangle rect)
        {
            byte old_red, old_green, old_blue, old_alpha;
            float mix_red, mix_green, mix_blue;
            float new_red, new_green, new_blue;
            float relative_red, relative_green, relative_blue;
            ColorBgra CurrentPixel;
            bool Amount2val = this.Amount2;
            bool Amount8val = this.Amount8;
            bool Amount9val = this.Amount9;
            double WhiteLevelVal = this.Amount3;
            double BlackLevelVal = this.Amount4;
            double ToneVal = this.Amount5;
            double ContrastVal = this.Amount6;

            // Maps a level from -100..100 to a factor of 0..2. For example, White Level 20 gives
            // 1.2, and 0 gives 1, which is skipped below.
            float levelpositive = (float)WhiteLevelVal;
            levelpositive += 100;
            levelpositive = levelpositive / 100;

            // Same mapping for the black level: Black Level -30 gives 0.7.
            float blackpositive = (float)BlackLevelVal;
            blackpositive += 100;
            blackpositive = blackpositive / 100;

            ColorBgra PR = this.Amount1;

            mix_red = PR.R;
            mix_green = PR.G;
            mix_blue = PR.B;


            // A black mixer color would make the weighted mean divide by zero, so it becomes equal
            // weights (1,1,1). Those reduce to the plain mean of R, G and B.
            if ((mix_red + mix_green + mix_blue) == 0)
            {
                mix_red = 1;
                mix_green = 1;
                mix_blue = 1;
            }

            ColorBgra SP = this.Amount7;

            new_red = SP.R;
            new_green = SP.G;
            new_blue = SP.B;


            // A black tint becomes (1,1,1), which is neutral and so switches the tint off at the
            // next check.
            if ((new_red + new_green + new_blue) == 0)
            {
                new_red = 1;
                new_green = 1;
                new_blue = 1;
            }


            // A tint with equal channels is a gray and would change nothing, so tinting is turned
            // off.
            if ((new_red == new_green) && (new_green == new_blue))
            {
                Amount8val = false;
            }

            if (Amount8val)
            {
                if (Amount9val)
                {
                    // Scales the tint so its largest channel is 100, which discards its
                    // brightness. For example, (200, 100, 50) gets multiplier 0.5 and becomes
                    // (100, 50, 25).
                    float bigger, max, multiplier;

                    bigger = System.Math.Max(new_red, (System.Math.Max(new_green, new_blue)));
                    max = 100;
                    multiplier = max / bigger;

                    new_red *= multiplier;
                    new_green *= multiplier;
                    new_blue *= multiplier;
                }

            }



            if ((new_red == new_green) && (new_green == new_blue))
            {
                Amount8val = false;
            }


            // Luma of the tint, using the standard 0.299/0.587/0.114 weights. A pixel whose gray
            // equals this value takes exactly the tint color.
            float Grayscale = (0.114f * new_blue) + (0.587f * new_green) + (0.299f * new_red);
            // Below that luma, each channel rises linearly from 0 at black to the tint's channel
            // value.
            float mixplus_red = new_red / Grayscale;
            float mixplus_green = new_green / Grayscale;
            float mixplus_blue = new_blue / Grayscale;

            // Above it, each channel rises linearly from the tint channel to 255, so white stays
            // white: at gray 255 the result is (255 - luma) * difference + channel = 255.
            float difference_red = (255 - new_red) / (255 - Grayscale);
            float difference_green = (255 - new_green) / (255 - Grayscale);
            float difference_blue = (255 - new_blue) / (255 - Grayscale);

            // The 2551 entries cover gray 0.0 to 255.0 in steps of 0.1, and the stored values are
            // also in tenths.
            int[] ToneVector = new int[2550 + 1];

            for (int ToneRow = 0; ToneRow < 2551; ToneRow++)
            {
                // Positive tone gives an exponent below 1, which brightens. For example, tone 50
                // gives 0.5, so row 1275 maps to 2550 * 0.5^0.5 ≈ 1803 (gray 180.3). Negative tone
                // gives 1 / (1 - |tone|/100), so -50 gives 2, which darkens. The ±90 range keeps
                // the exponent between 0.1 and 10.
                double tonepositive = 1 - (ToneVal / 100);

                if (ToneVal < 0)
                {
                    tonepositive = 1.0 / (1.0 - (-ToneVal / 100));
                }

                double toneitem = ToneRow;
                if ((ToneVal < 0) || (ToneVal > 0))
                {
                    toneitem = 2550 * (System.Math.Pow((toneitem / 2550), tonepositive));
                }

                // Positive contrast gives 1 / (1 - c/100), so 50 gives 2. Negative contrast gives
                // 1 - |c|/100. The ±90 range keeps the denominator above zero.
                double contrastpositive = 1.0 / (1.0 - (ContrastVal / 100));

                if (ContrastVal < 0)
                {
                    contrastpositive = 1 - (-ContrastVal / 100);
                }

                if ((ContrastVal < 0) || (ContrastVal > 0))
                {
                    // Each half is curved separately around the midpoint 1275 (gray 127.5). An
                    // exponent above 1 pushes values toward 0 or 2550, which raises contrast; an
                    // exponent below 1 pulls them toward the middle. The midpoint and both ends
                    // stay fixed.
                    if (toneitem < 1275)
                    {
                        toneitem = 1275 * (System.Math.Pow((toneitem / 1275), contrastpositive));
                    }
                    else
                    {
                        toneitem = 2550 - 1275 * (System.Math.Pow(((2550 - toneitem) / 1275), contrastpositive));
                    }
                }

                // Truncation keeps the result as a whole number of tenths, ready to index the
                // channel tables.
                ToneVector[ToneRow] = (int)(toneitem);
            }

            //create red vector
            int[] RedVector = new int[2550 + 1];

            for (int RedRow = 0; RedRow < 2551; RedRow++)
            {
                // Converts the row index from tenths back to a gray level, so that it can be
                // compared with the tint luma.
                float number = RedRow;
                number = number / 10;

                if (number <= Grayscale)
                {
                    number = number * mixplus_red;
                }
                else
                {
                    number = (number - Grayscale) * difference_red + new_red;
                }
                // Rounded to whole channel values; ClampToByte limits them when the pixel is
                // written.
                RedVector[RedRow] = (int)Math.Round(number, 0);
            }

            // create green vector
            int[] GreenVector = new int[2550 + 1];

            for (int GreenRow = 0; GreenRow < 2551; GreenRow++)
            {
                float number = GreenRow;
                number = number / 10;

                if (number <= Grayscale)
                {
                    number = number * mixplus_green;
                }
                else
                {
                    number = (number - Grayscale) * difference_green + new_green;
                }
                GreenVector[GreenRow] = (int)Math.Round(number, 0);
            }

            //create blue vector
            int[] BlueVector = new int[2550 + 1];

            for (int BlueRow = 0; BlueRow < 2551; BlueRow++)
            {
                float number = BlueRow;
                number = number / 10;

                if (number <= Grayscale)
                {
                    number = number * mixplus_blue;
                }
                else
                {
                    number = (number - Grayscale) * difference_blue + new_blue;
                }
                BlueVector[BlueRow] = (int)Math.Round(number, 0);
            }

            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    CurrentPixel = src[x, y];

                    old_red = CurrentPixel.R;
                    old_green = CurrentPixel.G;
                    old_blue = CurrentPixel.B;
                    old_alpha = CurrentPixel.A;

                    // * rgb factor
                    if (Amount2val)
                    {
                        // The mixer path computes (mix_red*R + mix_green*G + mix_blue*B) /
                        // (mix_red + mix_green + mix_blue). For example, mix (255,0,0) on pixel
                        // (200,100,50) gives relative_red 200, newgray 66.67 and division 1/3, so
                        // the gray is 200, the red channel alone.
                        relative_red = mix_red / 255;
                        relative_green = mix_green / 255;
                        relative_blue = mix_blue / 255;

                        relative_red *= old_red;
                        relative_green *= old_green;
                        relative_blue *= old_blue;

                        float division = mix_red + mix_green + mix_blue;
                        division = division / 765;

                        float newgray = (relative_red + relative_green + relative_blue) / 3;
                        newgray = newgray / division;

                        // Grayscale now holds the pixel's gray. The tint luma it held before is no
                        // longer needed because the tint tables are already built.
                        Grayscale = newgray;

                    }
                    else
                    {

                        Grayscale = ((0.114f * old_blue) + 0.587f * old_green + 0.299f * old_red);
                    }

                    if ((WhiteLevelVal < 0) || (WhiteLevelVal > 0))
                    {
                        Grayscale *= levelpositive;
                    }

                    if ((BlackLevelVal < 0) || (BlackLevelVal > 0))
                    {

                        // Scales the distance from white. With factor 1.2, gray 200 becomes 255 -
                        // 55 * 1.2 = 189, which darkens; factors below 1 lighten.
                        Grayscale = 255 - (255 - Grayscale) * blackpositive;
                    }

                    // Clamping to 0..255 keeps the tenths index below within 0..2550.
                    if (Grayscale < 0)
                    {
                        Grayscale = 0;
                    }

                    if (Grayscale > 255)
                    {
                        Grayscale = 255;
                    }

                    // For example, gray 127.56 gives index 1275. ToneVector returns its result in
                    // tenths.
                    int lookupval10 = (int)(Grayscale * 10.0);
                    Grayscale = ToneVector[lookupval10];

                    // When tinting, the tone result in tenths indexes the channel tables directly.
                    // Otherwise it is divided by 10 to give a plain gray level.
                    if (Amount8val)
                    {
                        new_red = RedVector[(int)Grayscale];
                        new_green = GreenVector[(int)Grayscale];
                        new_blue = BlueVector[(int)Grayscale];
                    }
                    else
                    {
                        Grayscale = Grayscale / 10;
                        new_red = Grayscale;
                        new_green = Grayscale;
                        new_blue = Grayscale;
                    }


                    // Each channel is clamped to 0..255, and alpha is copied unchanged from the
                    // source pixel.
                    CurrentPixel = ColorBgra.FromBgra(Utility.ClampToByte(new_blue), Utility.ClampToByte(new_green), Utility.ClampToByte(new_red), old_alpha);
                    dst[x, y] = CurrentPixel;
                }
            }
        }
    }
}
