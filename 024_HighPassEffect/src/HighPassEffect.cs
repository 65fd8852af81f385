/*
 * Implements a Paint.NET high-pass filter effect with optional sharpening and greyscale output.
 * The host reads the property schema and dialog layout, and OnSetRenderInfo copies the chosen
 * values into fields before any OnRender call. Render first writes a Gaussian blur of the source
 * into the destination rectangle. It then blends each source pixel with its blurred counterpart
 * and overlays the result onto itself. Finally it can overlay the result onto the original pixel
 * and desaturate it, and it always restores the source alpha.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace HighPassEffect
{
    public class PluginSupportInfo : IPluginSupportInfo
    {
        public string Author
        {
            get
            {
                return "Plugin Author";
            }
        }

        public string Copyright
        {
            get
            {
                return ((AssemblyCopyrightAttribute)GetType().Assembly.
                    GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
            }
        }

        public string DisplayName
        {
            get
            {
                return ((AssemblyProductAttribute)GetType().Assembly.
                    GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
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
                return new Uri("http://www.getpaint.net/redirect/plugins.html");
            }
        }
    }

    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "HighPass")]
    public class HighPassEffectPlugin : PropertyBasedEffect
    {
        public static string StaticName
        {
            get
            {
                return "High Pass";
            }
        }

        public static Image StaticIcon
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// These defaults match the property defaults; OnSetRenderInfo overwrites all five before
        /// rendering.
        /// </summary>
        private int Amount1 = 5;
        private int Amount2 = 0;
        private bool Amount3 = false;
        private int Amount4 = 0;
        private bool Amount5 = false;

        /// <summary>
        /// These operator instances are stateless helpers shared by every Render call on this
        /// effect instance.
        /// </summary>
        private UnaryPixelOps.Invert invertOp = new UnaryPixelOps.Invert();
        private UnaryPixelOps.Desaturate desaturateOp = new UnaryPixelOps.Desaturate();
        private UserBlendOps.NormalBlendOp normalOp = new UserBlendOps.NormalBlendOp();
        private UserBlendOps.OverlayBlendOp overlay = new UserBlendOps.OverlayBlendOp();
        public enum PropertyNames
        {
            Amount1,
            Amount2,
            Amount3,
            Amount4,
            Amount5,
        }

        public HighPassEffectPlugin()
            : base(StaticName, StaticIcon, SubmenuNames.Photo, EffectFlags.Configurable)
        {

        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // Ranges bound the fields used in Render: radius 0–100, and sharpen 0–510 so that it
            // splits into at most two overlay passes of 0–255 each.
            props.Add(new Int32Property(PropertyNames.Amount1, 5, 0, 100));
            props.Add(new Int32Property(PropertyNames.Amount2, 0, 0, 510));
            props.Add(new BooleanProperty(PropertyNames.Amount3, false));
            props.Add(new Int32Property(PropertyNames.Amount4, 0, 0, 255));
            props.Add(new BooleanProperty(PropertyNames.Amount5, false));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "High Pass Radius");
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "High Pass Sharpen");
            // The caption text for these checkboxes is supplied through Description instead of
            // DisplayName.
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, String.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.Description, "Sharpen Image");

            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Image Sharpen");
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, String.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.Description, "Greyscale");
            return configUI;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            Amount1 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount1)).Value;
            Amount2 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount2)).Value;
            Amount3 = ((BooleanProperty)newToken.GetProperty(PropertyNames.Amount3)).Value;
            Amount4 = ((Int32Property)newToken.GetProperty(PropertyNames.Amount4)).Value;
            Amount5 = ((BooleanProperty)newToken.GetProperty(PropertyNames.Amount5)).Value;
            // The fields must be set before the host calls OnRender, because Render reads them on
            // every pixel.
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // An empty batch does nothing; otherwise each rectangle from rois[startIndex] through
            // rois[startIndex + length - 1] is rendered in turn.
            if (length == 0) return;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }
        }

        void Render(Surface dst, Surface src, Rectangle rect)
        {
            // A fresh blur effect is configured for each rectangle and renders only that
            // rectangle, so dst holds blurred pixels before the loop reads them. The blur still
            // reads source pixels outside the rectangle as its radius requires.
            GaussianBlurEffect blur = new GaussianBlurEffect();
            PropertyCollection bprops = blur.CreatePropertyCollection();
            PropertyBasedEffectConfigToken blurToken = new PropertyBasedEffectConfigToken(bprops);
            blurToken.SetPropertyValue(GaussianBlurEffect.PropertyNames.Radius, Amount1);
            blur.SetRenderInfo(blurToken, new RenderArgs(dst), new RenderArgs(src));
            blur.Render(new Rectangle[] { rect }, 0, 1);
            for (int y = rect.Top; y < rect.Bottom; ++y)
            {
                for (int x = rect.Left; x < rect.Right; ++x)
                {
                    ColorBgra srcPixel = src[x, y];
                    srcPixel = invertOp.Apply(srcPixel);
                    ColorBgra dstPixel = dst[x, y];
                    // Halving the blurred alpha makes the normal blend a roughly even mix of the
                    // blurred pixel and the inverted source; alpha 255 becomes 127. Inverting
                    // again then leaves flat areas near mid-grey while edges stand out.
                    dstPixel.A = Int32Util.ClampToByte(dstPixel.A / 2);
                    srcPixel = normalOp.Apply(srcPixel, dstPixel);
                    srcPixel = invertOp.Apply(srcPixel);
                    ColorBgra background = srcPixel;
                    ColorBgra foreground = srcPixel;
                    ColorBgra foreground2 = srcPixel;
                    // Up to 255, one overlay pass is used at that opacity. Above 255, a
                    // full-opacity pass is followed by a second pass with the remainder; for
                    // example, 300 gives passes at 255 and 45.
                    if (Amount2 <= 255)
                    {
                        foreground.A = Int32Util.ClampToByte(Amount2);
                        srcPixel = overlay.Apply(background, foreground);
                    }
                    else
                    {
                        foreground.A = 255;
                        foreground2.A = Int32Util.ClampToByte(Amount2 - 255);
                        srcPixel = overlay.Apply(background, foreground);
                        srcPixel = overlay.Apply(srcPixel, foreground2);
                    }
                    if (Amount3 == true)
                    {
                        ColorBgra original = src[x, y];
                        // Lowering alpha by 255 − Amount4 and clamping at 0 sets how strongly the
                        // high-pass layer sharpens the original. Amount4 = 0 drives alpha to 0,
                        // while alpha 255 with Amount4 = 200 gives 200.
                        srcPixel.A = Int32Util.ClampToByte(srcPixel.A - (255 - Amount4));
                        srcPixel = overlay.Apply(original, srcPixel);
                    }
                    if (Amount5 == true)
                    {
                        srcPixel = desaturateOp.Apply(srcPixel);
                    }
                    // The output takes the source pixel's alpha, so the original transparency
                    // survives the blends whatever alpha they produced.
                    srcPixel.A = src[x, y].A;
                    // dst[x, y] is overwritten only after its blurred value was read above, so
                    // later pixels still see their own blurred values.
                    dst[x, y] = srcPixel;
                }
            }
        }
    }

}
