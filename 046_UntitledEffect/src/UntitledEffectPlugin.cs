/*
 * Defines a configurable Paint.NET effect with one integer angle setting, which distorts the
 * selection by mapping each pixel to a bent, rotated source point. The host builds the property
 * and its dialog through OnCreatePropertyCollection and OnCreateConfigUI. Before OnRender hands
 * each region of interest to Render, the host calls OnSetRenderInfo, which copies the chosen angle
 * into the Amount1 field. Render reads only that field, the selection and the source surface, and
 * writes to the destination surface.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Effects;
using System.Drawing;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using PaintDotNet;

namespace UntitledEffect
{
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName="Untitled")]
    public class UntitledEffectPlugin : PropertyBasedEffect
    {
        public static string StaticName
        {
            get
            {
                return "Velbero_Strange Bulger";
            }
        }

        public static Image StaticIcon
        {
            get
            {
                return null;
            }
        }

        public enum PropertyNames
        {
            Amount1 = 0
        }

        /// <summary>
        /// Holds the angle in degrees that Render uses. OnSetRenderInfo replaces it with the dialog
        /// value.
        /// </summary>
        int Amount1 = 45;

        public UntitledEffectPlugin()
            : base(UntitledEffectPlugin.StaticName, UntitledEffectPlugin.StaticIcon, "Velbero", EffectFlags.Configurable)
        {

        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();


            props.Add(new Int32Property(PropertyNames.Amount1, 45, -180, 180));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = PropertyBasedEffect.CreateDefaultConfigUI(props);


            configUI.SetPropertyControlValue(
                    PropertyNames.Amount1,
                    ControlInfoPropertyNames.DisplayName,
                    "Angle Chooser");
            return configUI;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
             Amount1 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount1)).Value;

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            if (length == 0) return;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Render(this.DstArgs.Surface, this.SrcArgs.Surface, rois[i]);
            }
        }

        #region Algorithm Code
        private void Render(Surface dst, Surface src, Rectangle rect)
        {
            int maskX, maskY;
            int centerPointX = 0;
            int centerPointY = 0;
            int divisor = 0;

            Rectangle selection = this.EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            double angle;
            divisor = 1000;
            // Converts degrees to radians, so the default of 45 gives about 0.785.
            angle = Amount1 * Math.PI / 180;
            int midX = (selection.Left + selection.Right) / 2;
            int midY = (selection.Top + selection.Bottom) / 2;
            // A selection one pixel across at the picture's left or top edge has its midpoint at 0.
            if (midX <= 0) midX = 1;
            // Keeps midY at least 1, because both midpoints are used as divisors below.
            if (midY <= 0) midY = 1;

            if (divisor <= 0) divisor = 1;
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    maskX = midX - x;
                    maskY = y;

                    // Bends the coordinates. With midX 100 and x 90, maskX becomes 10*10/100 = 1.
                    // y is squared as it stands rather than relative to the midpoint, so y 50 with
                    // midY 100 gives 25.
                    maskX = maskX * maskX / midX;
                    maskY = maskY * maskY / midY;

                    // Keeps the bent x, because the next line overwrites maskX before the y
                    // formula needs it.
                    int bentX = maskX;
                    // Adds the rotated offset of the pixel from its bent point. At angle 0 the
                    // example gives maskX 90+89 = 179 and maskY 50+25 = 75.
                    maskX = (int)(x + (x - maskX) * Math.Cos(angle) + (y - maskY) * Math.Sin(angle));
                    maskY = (int)(y + (x - bentX) * Math.Sin(angle) + (y - maskY) * Math.Cos(angle));
                    // Code Translation
                    maskX -= centerPointX;     //Translate
                    maskY -= centerPointY;

                    // With centerPoint 0 and divisor 1000, the translate and scale steps leave the
                    // point unchanged.
                    maskX = maskX * 1000 / divisor;    //Scale
                    maskY = maskY * 1000 / divisor;

                    if (true)
                    {
                        // Shifts the point by whole selection widths and heights until it lies
                        // inside the selection bounds, which tiles the source across the
                        // selection.
                        while (maskX < selection.Left)
                        {
                            maskX += selection.Width;
                        }
                        while (maskX > selection.Right - 1)
                        {
                            maskX -= selection.Width;
                        }
                        while (maskY < selection.Top)
                        {
                            maskY += selection.Height;
                        }
                        while (maskY > selection.Bottom - 1)
                        {
                            maskY -= selection.Height;
                        }
                    }

                    // Samples the source bilinearly at the integer point.
                    dst[x, y] = src.GetBilinearSample(maskX, maskY);   //Draw
                }
            }
        }
        #endregion
    }
}
