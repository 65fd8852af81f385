/*
 * Registers a configurable Paint.NET distort effect that moves each destination pixel to a source
 * position, so the image narrows or widens step by step from one edge to the opposite one, much
 * like perspective. OnCreatePropertyCollection and OnCreateConfigUI define six settings.
 * OnSetRenderInfo copies their current values into private fields, and OnRender then passes each
 * region of interest to Render, which reads those fields. Render first copies the region from
 * source to destination, then recomputes every pixel using nearest-neighbour or bilinear sampling.
 * Positions that fall outside the source get the primary color made fully transparent.
 * PluginSupportInfo supplies the plugin's metadata, mostly read from assembly attributes.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;


namespace PerspectiveEffect
{
    public class PluginSupportInfo : IPluginSupportInfo
    {
        public string Author
        {
            get
            {
                return "Kim Lorne";
            }
        }

        public string Copyright
        {
            get
            {
                // Takes element 0 of the AssemblyCopyrightAttribute array, so the assembly must
                // declare that attribute or the indexer throws.
                return ((AssemblyCopyrightAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
            }
        }

        public string DisplayName
        {
            get
            {
                return ((AssemblyProductAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
            }
        }

        public Version Version
        {
            get
            {
                return GetType().Assembly.GetName().Version;
            }
        }

        public Uri WebsiteUri
        {
            get
            {
                return new Uri("http://plugins.example/");
            }
        }
    }

    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "Perspective")]
    public class PerspectiveEffectPlugin : PropertyBasedEffect
    {
        public static string StaticName
        {
            get
            {
                return "Perspective";
            }
        }

        public static System.Drawing.Image StaticIcon
        {
            get
            {
                // The Bitmap(Type, string) constructor looks up "perspective.png" as a manifest
                // resource scoped to this type's namespace, and each read of the property creates
                // a new Bitmap.
                return new System.Drawing.Bitmap(typeof(PerspectiveEffectPlugin), "perspective.png");
            }
        }


        // Constructors
        public PerspectiveEffectPlugin()
            : base(StaticName, StaticIcon, SubmenuNames.Distort, EffectFlags.Configurable)
        {
        }


        // Setup Properties
        public enum PropertyNames
        {
            Amount1,
            Amount2,
            Amount3,
            Amount4,
            Amount5,
            Amount6,
        }

        public enum Amount4Options
        {
            Amount4Option1,
            Amount4Option2,
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // All three ratios have a minimum of 0.01, so 1.0 / Amount3 in Render never divides by
            // zero. With the defaults of 1.0, the mapping is the identity: r = 1, xfx = ix, yfy =
            // iy.
            props.Add(new DoubleProperty(PropertyNames.Amount1, 1.0, 0.01, 16.0));
            props.Add(new DoubleProperty(PropertyNames.Amount2, 1.0, 0.01, 16.0));
            props.Add(new DoubleProperty(PropertyNames.Amount3, 1.0, 0.01, 16.0));
            // The index of the chosen option becomes Amount4 in OnSetRenderInfo: 0 selects the
            // vertical branch of Render and 1 selects the horizontal one.
            props.Add(StaticListChoiceProperty.CreateForEnum<Amount4Options>(PropertyNames.Amount4, Amount4Options.Amount4Option1, false));
            props.Add(new BooleanProperty(PropertyNames.Amount5, false));
            props.Add(new BooleanProperty(PropertyNames.Amount6, true));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Ratio1-Top or Left");
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.UpDownIncrement, 0.01);

            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "Ratio2-Bottom or Right");
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.UpDownIncrement, 0.01);

            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "Ratio3-Hight or Width");
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.UpDownIncrement, 0.01);

            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Vertical/Horizontal");
            PropertyControlInfo amount4Control = configUI.FindControlForPropertyName(PropertyNames.Amount4);
            amount4Control.SetValueDisplayName(Amount4Options.Amount4Option1, "Vertical Perspective");
            amount4Control.SetValueDisplayName(Amount4Options.Amount4Option2, "Horizontal Perspective");

            // The display name is blank, so the checkbox shows only its description text.
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.Description, "Linked Ratio1 and Ratio2 ( use the slider of Ratio1 )");

            configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.Description, "High Quality");

            return configUI;
        }

        /// <summary>
        /// These fields hold the last token values for Render, and their initial values match the
        /// property defaults.
        /// </summary>
        private double Amount1 = 1.0d;
        private double Amount2 = 1.0d;
        private double Amount3 = 1.0d;
        private byte Amount4;
        private bool Amount5;
        private bool Amount6 = true;

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            Amount1 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount1).Value;
            Amount2 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount2).Value;
            Amount3 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount3).Value;
            // Converts the choice to its enum index and then to a byte; with two options this is
            // only ever 0 or 1.
            Amount4 = Utility.ClampToByte((int)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Amount4).Value);
            Amount5 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount5).Value;
            Amount6 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount6).Value;

            // The base call runs after the fields are set, keeping the base class's render state
            // in step with this token.
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // A zero-length slice has no regions to process.
            if (length == 0)
            {
                return;
            }

            // Handles only rois[startIndex] through rois[startIndex + length - 1].
            for (int i = startIndex; i < startIndex + length; i++)
            {
                Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }

        }

        /// <summary>
        /// Inverse mapping: each destination pixel (ix, iy) computes the source coordinate (xfx,
        /// yfy) it should show, so every pixel in rect is written exactly once.
        /// </summary>
        private void Render(Surface dst, Surface src, Rectangle rect)
        {
            double r;
            // Both axes share 1 / Amount3. With Amount3 = 2, output row 100 samples source row 50
            // in vertical mode, which stretches the image twofold along that axis.
            double yRatio = 1.0 / this.Amount3;
            double xRatio = 1.0 / this.Amount3;
            double dy;
            double dx;
            double fx;
            double fy;
            double fxyR;
            double fxy1R;
            double fxyG;
            double fxy1G;
            double fxyB;
            double fxy1B;
            double fxyA;
            double fxy1A;
            double xfx = 0f;
            double yfy = 0f;
            int iy;
            int ix;
            int ixt;
            int ixtP;
            int iyt;
            int iytP;
            double width = dst.Bounds.Right - dst.Bounds.Left;
            double height = dst.Bounds.Bottom - dst.Bounds.Top;
            ColorBgra oc, pc, pcx1, pcy1, pcx1y1;
            ColorBgra c = this.EnvironmentParameters.PrimaryColor;
            ColorBgra sc = this.EnvironmentParameters.SecondaryColor;
            // Out-of-range pixels use the primary color with alpha forced to 0, so only its RGB
            // survives.
            ColorBgra border = c;

            // With the ratios linked, Amount2 equals Amount1 and the divisor in r stops varying.
            // For example, Amount1 = 2 gives r = 0.5 on every row, a uniform 2x zoom about the
            // center.
            if (this.Amount5)
            {
                this.Amount2 = this.Amount1;
            }

            // Fills the region with an unchanged copy before the per-pixel remap below overwrites
            // it.
            for (iy = rect.Top; iy < rect.Bottom; iy++)
            {
                for (ix = rect.Left; ix < rect.Right; ix++)
                {
                    dst[ix, iy] = src[ix, iy];
                }
            }

            for (iy = rect.Top; iy < rect.Bottom; iy++)
            {
                for (ix = rect.Left; ix < rect.Right; ix++)
                {
                    if (this.Amount4 == 0)
                    {//vertical
                        // r shrinks as the ratio grows. Example: Amount1 = 1, Amount2 = 2, Amount3
                        // = 1, height 100, width 200, iy = 50 gives r = 1 / 1.5 ≈ 0.667. Then ix =
                        // 0 maps to xfx ≈ 33.3, so that row magnifies its central part. For rows
                        // whose source row lies inside the image, the divisor lies between Amount1
                        // and Amount2.
                        r = 1.0 / (this.Amount1 + ((this.Amount2 - this.Amount1) * yRatio * iy / height));
                        // Scaling is about the horizontal center, so the center column maps to
                        // itself for any r.
                        xfx = r * (ix - width / 2) + width / 2;
                        yfy = yRatio * iy;
                    }
                    else if (this.Amount4 == 1)
                    {//horizontal
                        // Mirror of the vertical case: ratio and column swap roles, and scaling is
                        // about the vertical center.
                        r = 1.0 / (this.Amount1 + ((this.Amount2 - this.Amount1) * xRatio * ix / width));
                        yfy = r * (iy - height / 2) + height / 2;
                        xfx = xRatio * ix;
                    }

                    if (!this.Amount6)
                    {
                        // The upper limit is width - 0.5 rather than width so that rounding xfx +
                        // 0.5 down can reach at most width - 1. For example, 199.4 rounds to 199,
                        // and 199.5 goes to the border branch.
                        if (xfx >= 0 && xfx < width - 0.5 && yfy >= 0 && yfy < height - 0.5)
                        {
                            ixt = (int)(xfx + 0.5);
                            iyt = (int)(yfy + 0.5);
                            dst[ix, iy] = src[ixt, iyt];
                        }
                        else
                        {
                            // Reset on every use because border is a local copy of the primary
                            // color.
                            border.A = 0;
                            dst[ix, iy] = border;
                        }
                    }
                    else if (this.Amount6)
                    {
                        // Bilinear mode accepts any coordinate below width, because the neighbour
                        // indices below are clamped instead of rounded.
                        if (xfx >= 0 && xfx < width && yfy >= 0 && yfy < height)
                        {
                            ixt = (int)xfx;
                            if (ixt < 0)
                            {
                                ixt = 0;
                            }

                            ixtP = ixt + 1;
                            // On the last column there is no right neighbour, so both samples use
                            // column ixt, and the weights then sum to that single pixel.
                            if (ixtP > width - 1)
                            {
                                ixtP = ixt;
                            }

                            iyt = (int)yfy;
                            if (iyt < 0)
                            {
                                iyt = 0;
                            }

                            iytP = iyt + 1;
                            if (iytP > height - 1)
                            {
                                iytP = iyt;
                            }

                            // dx and dy are the fractional parts. For xfx = 10.25, dx = 0.25 and
                            // fx = 0.75, so the result is 0.75 of column 10 plus 0.25 of column
                            // 11.
                            dx = xfx - ixt;
                            fx = 1 - dx;
                            dy = yfy - iyt;
                            fy = 1 - dy;
                            // oc starts as the copied pixel, but all four channels are replaced
                            // below.
                            oc = dst[ix, iy];
                            pc = src[ixt, iyt];
                            pcx1 = src[ixtP, iyt];
                            pcy1 = src[ixt, iytP];
                            pcx1y1 = src[ixtP, iytP];

                            // Blends horizontally along row iyt, then along row iytP, then mixes
                            // the two rows vertically with fy and dy. The same steps repeat for G,
                            // B and A.
                            fxyR = (pc.R * fx) + (pcx1.R * dx);
                            fxy1R = (pcy1.R * fx) + (pcx1y1.R * dx);
                            // The weights are non-negative and sum to 1, so the result stays
                            // within 0..255. The byte cast truncates instead of rounding.
                            oc.R = (byte)((fxyR * fy) + (fxy1R * dy));

                            fxyG = (pc.G * fx) + (pcx1.G * dx);
                            fxy1G = (pcy1.G * fx) + (pcx1y1.G * dx);
                            oc.G = (byte)((fxyG * fy) + (fxy1G * dy));

                            fxyB = (pc.B * fx) + (pcx1.B * dx);
                            fxy1B = (pcy1.B * fx) + (pcx1y1.B * dx);
                            oc.B = (byte)((fxyB * fy) + (fxy1B * dy));

                            fxyA = (pc.A * fx) + (pcx1.A * dx);
                            fxy1A = (pcy1.A * fx) + (pcx1y1.A * dx);
                            oc.A = (byte)((fxyA * fy) + (fxy1A * dy));

                            dst[ix, iy] = oc;
                        }
                        else
                        {
                            // Same transparent border as the nearest-neighbour branch, for
                            // coordinates outside [0, width) × [0, height).
                            border.A = 0;
                            dst[ix, iy] = border;
                        }

                    }
                }
            }
        }

    }
}
