using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;

using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.Data;
using PaintDotNet.PropertySystem;


// Plugin Information
[assembly: AssemblyTitle("Outline")]
[assembly: AssemblyDescription("Simple outline effect. Works with the Lasso Select")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Object Outline")]
[assembly: AssemblyCopyright("Copyright ©2007-2009 by Pat Example")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: PluginSupportInfo(typeof(altaRa.PluginSupportInfo), DisplayName="Object Outline")]

namespace altaRa
{
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "Object Outline")]
    public class OutlineObjectPlugin : PropertyBasedEffect
    {
        public static string StaticName
        {
            get { return "Outline"; }
        }
 
        public static Image StaticIcon
        {
            // Builds a new Bitmap from the embedded icon resource each time the property is read.
            get { return new Bitmap(typeof(OutlineObjectPlugin), "evralixOutlineIcon.png"); }
        }


        private GaussianBlurEffect blurEffect; // native paint.net effect
        private UserBlendOps.NormalBlendOp normalBlendOp = new UserBlendOps.NormalBlendOp();
        /// <summary>
        /// Kept so that each render setup can build a fresh token from the blur's own property
        /// schema.
        /// </summary>
        private PropertyCollection blurProps;

        private int featherAmount;
        private int effectStrength;

        /// <summary>
        /// Alpha multipliers indexed by Strength minus one, so Strength's range of 1 to 10 covers
        /// all ten entries.
        /// </summary>
        private int[] Weights = { 1, 2, 4, 8, 16, 32, 40, 64, 96, 256 };

        public OutlineObjectPlugin()
            : base(StaticName, StaticIcon, "Object", EffectFlags.Configurable)
        {
            blurEffect = new GaussianBlurEffect();
            blurProps = blurEffect.CreatePropertyCollection();
        }


        public enum PropertyNames
        {
            FeatherAmount,
            EffectStrength,
        }


        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // Default 2, range 1 to 10, passed unchanged to the blur as its radius.
            props.Add(new Int32Property(PropertyNames.FeatherAmount, 2, 1, 10));
            // Default 5, range 1 to 10, which selects the Weights entry, so the default gives a
            // multiplier of 16.
            props.Add(new Int32Property(PropertyNames.EffectStrength, 5, 1, 10));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo ui = CreateDefaultConfigUI(props);

            ui.SetPropertyControlValue(PropertyNames.FeatherAmount, ControlInfoPropertyNames.DisplayName, "Radius");
            ui.SetPropertyControlValue(PropertyNames.EffectStrength, ControlInfoPropertyNames.DisplayName, "Strength");

            return ui;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {

            featherAmount = newToken.GetProperty<Int32Property>(PropertyNames.FeatherAmount).Value;
            effectStrength = newToken.GetProperty<Int32Property>(PropertyNames.EffectStrength).Value;
            
            PropertyBasedEffectConfigToken blurToken = new PropertyBasedEffectConfigToken(blurProps);
            
            blurToken.SetPropertyValue(GaussianBlurEffect.PropertyNames.Radius, featherAmount);
            
            // The blur is bound to the same destination and source surfaces, so its output lands
            // in dst, where OnRender reads it back.
            blurEffect.SetRenderInfo(blurToken, dstArgs, srcArgs);

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);

        }

        protected override unsafe void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // Blurs every rectangle in the batch into the destination before the per-pixel pass,
            // which relies on dst already holding the blurred pixels.
            blurEffect.Render(rois, startIndex, length);

            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Rectangle rect = rois[i];

                for (int y = rect.Top; y < rect.Bottom; ++y)
                {
                    ColorBgra* src = SrcArgs.Surface.GetPointAddress(rect.X, y);
                    ColorBgra* dst = DstArgs.Surface.GetPointAddress(rect.X, y);
                    for (int x = rect.Left; x < rect.Right; ++x)
                    {
                        // Starts from the blurred pixel so that its alpha, the spread coverage, is
                        // kept while its color is replaced. The tinted pixel is then blended with
                        // the original source pixel by the normal blend op.
                        ColorBgra bgSrc = *dst;
                        bgSrc.R = EnvironmentParameters.PrimaryColor.R;
                        bgSrc.G = EnvironmentParameters.PrimaryColor.G;
                        bgSrc.B = EnvironmentParameters.PrimaryColor.B;
                        // Amplifies and clamps the blurred alpha. At Strength 5, alpha 10 becomes
                        // 10 × 16 = 160, and alpha 20 becomes 320, clamped to 255, which firms up
                        // the soft edge.
                        bgSrc.A = Utility.ClampToByte(bgSrc.A * Weights[effectStrength - 1]);

                        if (bgSrc.A != 0 && effectStrength == 100)
                        {
                            bgSrc.A = 255;
                        }
                        
                        *dst = normalBlendOp.Apply(bgSrc, *src);

                        // Both pointers advance together with x, since each row was addressed from
                        // rect.X.
                        ++src; ++dst;
                    }
                }
            }
        }
    }
    public class PluginSupportInfo : IPluginSupportInfo
    {
        public string Author
        {
            get { return "Pat Example"; }
        }

        public string Copyright
        {
            // Relies on the AssemblyCopyright attribute declared at the top of the file and uses
            // the first one found.
            get { return ((AssemblyCopyrightAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright; }
        }

        public string DisplayName
        {
            // Reads the display name from the AssemblyProduct attribute declared at the top of the
            // file.
            get { return ((AssemblyProductAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product; }
        }

        public Version Version
        {
            get { return GetType().Assembly.GetName().Version; }
        }

        public Uri WebsiteUri
        {
            get { return new Uri("http://www.pat-example.example"); } 
        }
    }
}
