/*
 * Turns the source image into a pastel look by running Paint.NET's built-in oil painting effect
 * and then recolouring each pixel it produced. The user's two settings are passed to the oil
 * painting effect in OnSetRenderInfo, which must run before OnRender uses that effect. OnRender
 * then converts each destination pixel to HSV, snaps the hue to one of 36 steps and lifts the
 * brightness, and converts it back to RGB. The HSV helpers mark an undefined hue with -999.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace Pastel
{
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "Pastel")]
    public class PastelPlugin : PropertyBasedEffect
    {

        /// <summary>
        /// Inner effect that does the brush-stroke pass; it renders into the same destination
        /// surface this effect then recolours.
        /// </summary>
        private OilPaintingEffect oilPaintEffect;
        /// <summary>
        /// Property set of the inner effect; OnSetRenderInfo builds a fresh token from it on every
        /// call.
        /// </summary>
        private PropertyCollection oilPaintProps;
        private int brushsize;
        private int courseness;

        public static string StaticName
        {
            get
            {
                return "Pastel";
            }
        }

        public static Image StaticIcon
        {
            get
            {
                return new Bitmap(typeof(PastelPlugin), "PastelIcon.png");
            }
        }

        public PastelPlugin()
            : base(PastelPlugin.StaticName, PastelPlugin.StaticIcon, SubmenuNames.Artistic, EffectFlags.Configurable)
        {

            // The inner effect and its property collection are created once per plugin instance
            // and reused for every render.
            this.oilPaintEffect = new OilPaintingEffect();
            this.oilPaintProps = this.oilPaintEffect.CreatePropertyCollection();
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            
            List<Property> props = new List<Property>();

            // Default 3 in the range 1 to 8; the value is passed unchanged as the oil painting
            // brush size.
            props.Add(new Int32Property(PropertyNames.BrushSize, 3, 1, 8));
            // Default 50 in the range 3 to 255; the maximum fits a byte, so the cast in
            // OnSetRenderInfo keeps the value unchanged.
            props.Add(new Int32Property(PropertyNames.Coarseness, 50, 3, 255));

            return new PropertyCollection(props);


        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI;
            configUI = CreateDefaultConfigUI(props);
            // Only the labels change; the property names and ranges stay those set in
            // OnCreatePropertyCollection.
            configUI.SetPropertyControlValue(PropertyNames.BrushSize, ControlInfoPropertyNames.DisplayName, "Pastel Size");    
            configUI.SetPropertyControlValue(PropertyNames.Coarseness, ControlInfoPropertyNames.DisplayName, "Roughness");

            return configUI;
        }

        public enum PropertyNames
        {
            BrushSize,
            Coarseness
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {

            brushsize = newToken.GetProperty<Int32Property>(PastelPlugin.PropertyNames.BrushSize).Value;
            courseness = (byte)newToken.GetProperty<Int32Property>(PastelPlugin.PropertyNames.Coarseness).Value;
            // The inner effect gets its own token, so its settings stay apart from this effect's
            // token.
            PropertyBasedEffectConfigToken OPToken = new PropertyBasedEffectConfigToken(this.oilPaintProps);

            OPToken.SetPropertyValue(OilPaintingEffect.PropertyNames.BrushSize, brushsize);
            OPToken.SetPropertyValue(OilPaintingEffect.PropertyNames.Coarseness, courseness);

            // Configures the inner effect with the same surfaces, so its Render writes into the
            // destination that OnRender reads back.
            this.oilPaintEffect.SetRenderInfo(OPToken, dstArgs, srcArgs);
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        /// <summary>
        /// Each call first lets the oil painting effect render the given rectangles, then rewrites
        /// those same rectangles pixel by pixel.
        /// </summary>
        protected override unsafe void OnRender(Rectangle[] rois, Int32 startIndex, Int32 length)
        {

            ColorBgra returnColor;

            double H = 0;
            double S = 0;
            double V = 0;
            // 36 hue steps give SampleHue = 360 / 36 = 10 degrees per step.
            double HueValues = 36;
            // Dividing by 1 leaves saturation unchanged.
            double SaturationReduce = 1;
            double ValueReduce = 30;
            double SampleHue = 360 / HueValues;

            this.oilPaintEffect.Render(rois,startIndex,length);
                                                                                                                         
            for (Int32 i = startIndex; i < startIndex + length; ++i)
            {
                Rectangle rect = rois[i];
                for(Int32 y = rect.Top; y < rect.Bottom; ++y)
                {
                    ColorBgra* src = SrcArgs.Surface.GetPointAddress(rect.Left, y);
                    ColorBgra* dst = DstArgs.Surface.GetPointAddress(rect.Left, y);

                    for (Int32 x = rect.Left; x < rect.Right; ++x)
                    {

                        // Reads from the destination, which now holds the oil painting result, not
                        // the untouched source.
                        returnColor = *dst;

                        //Convert color to HSV
                        ObnozoRGBtoHSV(returnColor.R, returnColor.G, returnColor.B, ref H, ref S, ref V);

                        //Now reduce hue via Hue mean shifting (sort of)
                        H = SampleHue * (Math.Round(H / SampleHue));

                        //Now reduce that color
                        S = S / SaturationReduce;

                        //Now start brightening up
                        V = V * 100;
                        // Together these compute V / 3 + 0.8, so every pixel gets at least 0.8
                        // brightness: V = 0 gives 0.8 and V = 0.6 already reaches 1.0.
                        V = V / (ValueReduce * 10.0);
                        V = V + 1.0 - ValueReduce / 100 + 0.1;
                        // Clamps the top of the range, since V = 1 would give about 1.13.
                        if (V > 1) { V = 1; }

                        //Convert back to RGB
                        ObnozoHSVtoRGB(H, S, V, ref returnColor.R, ref returnColor.G, ref returnColor.B);

                        //Save new color
                        *dst = returnColor;

                        src++;
                        dst++;
                    }
                }
            }
        }

        /// <summary>
        /// Standard six-sector HSV to RGB with H in degrees and S and V in 0 to 1; channels are
        /// scaled by 255 and truncated.
        /// </summary>
        public void ObnozoHSVtoRGB(double H, double S, double V, ref byte bR, ref byte bG, ref byte bB)
        {

            // Grey pixels arrive with S = 0, so this branch catches them even after the hue
            // snapping in OnRender has turned -999 into -1000.
            if(S==0 || H == -999)
            {
                //achromatic (grey)
                byte sendV = (byte)(V * 255);
                bR = sendV;
                bG = sendV;
                bB = sendV;
            }
            else
            {
                // Snapping can round a hue such as 357 up to 360, which this folds back to 0 so
                // the sector index stays 0 to 5.
                if (H >= 360) { H = AngleConstrain(H); }
                //sector 0 to 5
                double outR = V;
                double outG = V;
                double outB = V;
                // Example: H = 90 gives sector 1 and f = 0.5; with S = 1 and V = 1, q = 0.5, so
                // the result is R 127, G 255, B 0.
                double HS = Math.Floor(H / 60);
                double f = ((H / 60) - HS);
                double p = V * (1 - S);
                double q = V * (1 - f * S);
                double t = V * (1 - (1 - f) * S);

                if(HS == 0) { outR = V; outG = t; outB = p; }
                else if(HS == 1) { outR = q; outG = V; outB = p; }
                else if(HS == 2) { outR = p; outG = V; outB = t; }
                else if(HS == 3) { outR = p; outG = q; outB = V; }
                else if(HS == 4) { outR = t; outG = p; outB = V; }
                else if(HS == 5) { outR = V; outG = p; outB = q; }

                //scale each to 255
                int outRi = (int)(outR * 255);
                int outGi = (int)(outG * 255);
                int outBi = (int)(outB * 255);

                bR = (byte)outRi;
                bG = (byte)outGi;
                bB = (byte)outBi;
            }
        }

        //ObnozoRGBtoHSV
        public void ObnozoRGBtoHSV(int R, int G, int B, ref double outH, ref double outS, ref double outV)
        {
            // Channels are scaled to 0 to 1 before the max, min and hue formulas are applied.
            double r = (double)R / 255;
            double g = (double)G / 255;
            double b = (double)B / 255;
            double Cmax = ObnozoMax3(r, g, b);
            double Cmin = ObnozoMin3(r, g, b);
            double diff = Cmax - Cmin;

            // Pure black has no saturation or hue; returning early avoids dividing by a zero Cmax.
            if (Cmax == 0) { outV = 0; outH = -999; outS = 0; return; }

            outV = Cmax; outS = diff / Cmax; //Saturation

            if (Cmax == Cmin)
            {
                outH = -999; //grey, hue undefined
            }
            else
            {
                // Example: R 255, G 128, B 0 gives r as the maximum, diff 1, and H = 0.502 × 60,
                // about 30 degrees.
                if (r == Cmax)
                {
                    outH = (g - b) / diff * 60.0; //Dominant region of red
                }
                else
                    if (g == Cmax)
                    {
                        outH = (2.0 + (b - r) / diff) * 60.0; //dominant region of green
                    }
                    else
                        outH = (4 + (r - g) / diff) * 60.0; //dominant region of blue

                // Only the red sector can go negative, by at most 60 degrees, so a single +360
                // brings it into range.
                if (outH < 0) { outH = outH + 360; } //convert to an angle
            }

        }

        //ObnozoMax3
        public double ObnozoMax3(double x, double y, double z)
        {
            // On ties the later argument is returned, which is the same value.
            if (x > y)
            {
                if (x > z)
                    return x;
                else
                    return z;
            }
            else
            {
                if (y > z)
                    return y;
                else
                    return z;
            }
        }

        //Evanmin3
        public double ObnozoMin3(double x, double y, double z)
        {
           
            // Same tie handling as ObnozoMax3, applied to the minimum.
            if (x < y)
            {
                if (x < z)
                    return x;
                else
                    return z;
            }
            else
            {
                if (y < z)
                    return y;
                else
                    return z;
            }
        }
       
              
        //Angle Constrain
        public double AngleConstrain(double MyAngle)
        {
            // Subtracts whole turns: 725 becomes 725 - 2 × 360 = 5.
            if (MyAngle >= 360) { MyAngle = MyAngle - Math.Floor(MyAngle / 360) * 360; }
            // Adds only one turn, so it handles angles down to -360, such as -30 becoming 330.
            if (MyAngle < 0) { MyAngle = MyAngle + 360; }
            return MyAngle;
        }


        //End Effect
    }
}
