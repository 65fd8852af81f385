/*
 * Adds a Gaussian blur to Paint.NET's Blurs menu that can limit the blur to alpha or to one colour
 * channel and then blend the result with the original. The constructor creates an inner built-in
 * blur effect and its property set once. OnSetRenderInfo copies the user's settings into fields
 * and configures that inner blur. OnRender then has the inner blur write into the destination,
 * rewrites each pixel from the source and blurred values for the chosen channel, and applies the
 * chosen blend mode. OnRender depends on OnSetRenderInfo having run first, because it reads only
 * the fields that method fills.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GaussianBlurPlus
{
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "Gaussian Blur+")]
    public class GaussianBlurPlusPlugin : PropertyBasedEffect
    {
        public static string StaticName
        {
            // The host's own blur name with a plus appended, which the base constructor uses as
            // the menu name.
            get { return PdnResources.GetString("BlurEffect.Name") + "+"; }
        }

        public static Image StaticIcon
        {
            // Loads the BlurPlusIcon.png resource embedded beside this type, creating a new Bitmap
            // on every read.
            get { return new Bitmap(typeof(GaussianBlurPlusPlugin), "BlurPlusIcon.png"); }
        }

        /// <summary>
        /// The inner blur does the actual blurring into the destination surface, and blurProps is
        /// the template each new token for it is built from.
        /// </summary>
        private PaintDotNet.Effects.GaussianBlurEffect blurEffect;
        private PaintDotNet.PropertySystem.PropertyCollection blurProps;

        private UserBlendOp blendOp;
        private PaintDotNet.UserBlendOps.NormalBlendOp normalBlendOp = new PaintDotNet.UserBlendOps.NormalBlendOp();

        /// <summary>
        /// Copied from the config token in OnSetRenderInfo so that every OnRender call reads the
        /// same settings.
        /// </summary>
        int radius, channel;
        bool useDarkestAlpha;

        public GaussianBlurPlusPlugin()
            : base(StaticName, StaticIcon, SubmenuNames.Blurs, EffectFlags.Configurable)
        {
            this.blurEffect = new PaintDotNet.Effects.GaussianBlurEffect();
            this.blurProps = this.blurEffect.CreatePropertyCollection();
        }

        public enum PropertyNames
        {
            Radius,
            Channel,
            UseDarkestAlpha,
            BlendOp,
        }

        public enum ChoiceList
        {
            ALL,
            ALPHA,
            RED,
            GREEN,
            BLUE,
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();
            // Radius runs from 0 to 200 and starts at 2.
            props.Add(new Int32Property(PropertyNames.Radius, 2, 0, 200));
            props.Add(StaticListChoiceProperty.CreateForEnum(PropertyNames.Channel, ChoiceList.ALL, false));
            props.Add(new BooleanProperty(PropertyNames.UseDarkestAlpha, false));
            Type[] ops = PaintDotNet.UserBlendOps.GetBlendOps();
            int defaultIndex = Array.IndexOf(ops, PaintDotNet.UserBlendOps.GetDefaultBlendOp());
            // The choices are the blend-op Types themselves, and the list starts on the first one
            // GetBlendOps returns.
            props.Add(new StaticListChoiceProperty(PropertyNames.BlendOp, ops, 0, false));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo controlInfo = CreateDefaultConfigUI(props);
            controlInfo.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BlurEffect.ConfigDialog.SliderLabel"));

            controlInfo.SetPropertyControlValue(PropertyNames.Channel, ControlInfoPropertyNames.DisplayName, "Choose channel for bluring");
            PropertyControlInfo propCtrl = controlInfo.FindControlForPropertyName(PropertyNames.Channel);
            propCtrl.SetValueDisplayName(ChoiceList.ALL, "All Channels");
            propCtrl.SetValueDisplayName(ChoiceList.ALPHA, "Alpha channel only");
            propCtrl.SetValueDisplayName(ChoiceList.RED, "Red and Alpha");
            propCtrl.SetValueDisplayName(ChoiceList.GREEN, "Green and Alpha");
            propCtrl.SetValueDisplayName(ChoiceList.BLUE, "Blue and Alpha");

            // The heading is left empty, so the Description text alone labels this checkbox.
            controlInfo.SetPropertyControlValue(PropertyNames.UseDarkestAlpha, ControlInfoPropertyNames.DisplayName, "");
            controlInfo.SetPropertyControlValue(PropertyNames.UseDarkestAlpha, ControlInfoPropertyNames.Description, "Use most opaque alpha");

            PropertyControlInfo blendOpComboBox = controlInfo.FindControlForPropertyName(PropertyNames.BlendOp);
            blendOpComboBox.ControlProperties[ControlInfoPropertyNames.DisplayName].Value = PdnResources.GetString("CloudsEffect.ConfigDialog.BlendModeHeader.Text");
            Type[] blendoptypes = PaintDotNet.UserBlendOps.GetBlendOps();
            // Gives each blend-op Type in the combo box its readable name, so the list shows names
            // instead of type names.
            foreach (Type t in blendoptypes)
            {
                string friendlyName = PaintDotNet.UserBlendOps.GetBlendOpFriendlyName(t);
                blendOpComboBox.SetValueDisplayName(t, friendlyName);
            }

            return controlInfo;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            this.radius = newToken.GetProperty<Int32Property>(PropertyNames.Radius).Value;
            // We need to create a new token for the effect because if we 
            // pop up the effect's own config dialog, its token's properties 
            // can be out of sync with our token's.
            PropertyBasedEffectConfigToken gct = new PropertyBasedEffectConfigToken(this.blurProps);
            // The inner blur gets one more than the slider value, so a slider of 0 still blurs
            // with radius 1 and the default of 2 blurs with radius 3.
            gct.SetPropertyValue(PaintDotNet.Effects.GaussianBlurEffect.PropertyNames.Radius, this.radius + 1);
            this.blurEffect.SetRenderInfo(gct, dstArgs, srcArgs);
            // The cast turns the ChoiceList value into its position, which the switch in OnRender
            // compares with the ChoiceList members.
            this.channel = (int)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Channel).Value;
            this.useDarkestAlpha = newToken.GetProperty<BooleanProperty>(PropertyNames.UseDarkestAlpha).Value;
            // The choice value is one of the Types offered in OnCreatePropertyCollection, so it
            // casts back to Type and yields a fresh blend-op instance.
            Type blendOpType = (Type)(newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.BlendOp).Value);
            this.blendOp = PaintDotNet.UserBlendOps.CreateBlendOp(blendOpType);
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        unsafe protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // The inner blur must fill these destination rectangles first, because the loop below
            // reads its output back from DstArgs.
            this.blurEffect.Render(rois, startIndex, length);
            ColorBgra bg, src;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Rectangle roi = rois[i];

                for (int y = roi.Top; y < roi.Bottom; y++)
                {
                    // Both pointers start at the row's left edge and step one pixel per x, so they
                    // always address the same pixel in source and destination.
                    ColorBgra* srcPixelPtr = SrcArgs.Surface.GetPointAddress(roi.X, y);
                    ColorBgra* blurPixelPtr = DstArgs.Surface.GetPointAddress(roi.X, y);

                    for (int x = roi.Left; x < roi.Right; x++)
                    {
                        bg = *blurPixelPtr;
                        src = *srcPixelPtr;

                        switch(channel)
                        {
                            case (int)ChoiceList.ALL:
                                // With the darkest-alpha option, the more opaque of the two alphas
                                // wins: a source alpha of 255 over a blurred alpha of 180 stays
                                // 255.
                                if (useDarkestAlpha && src.A > bg.A)
                                {
                                    bg.A = src.A;
                                }
                                break;
                            // Colour comes back from the source, so only the transparency keeps
                            // the blur.
                            case (int)ChoiceList.ALPHA:
                                bg.R = src.R;
                                bg.G = src.G;
                                bg.B = src.B;
                                if (useDarkestAlpha && src.A > bg.A)
                                {
                                    bg.A = src.A;
                                }
                                break;
                            // For an opaque or partly opaque source pixel, green and blue are
                            // restored, so only red and alpha stay blurred. Where the source is
                            // fully transparent, green and blue become 0, and the pixel becomes
                            // fully transparent unless blurred red spread into it. For example,
                            // blurred red of 40 keeps red at 40 with the blurred alpha, while
                            // blurred red of 0 clears the pixel.
                            case (int)ChoiceList.RED:
                                if (src.A > 0)
                                {
                                    bg.G = src.G;
                                    bg.B = src.B;
                                    if (useDarkestAlpha && src.A > bg.A)
                                    {
                                        bg.A = src.A;
                                    }
                                }
                                else
                                {
                                    bg.G = 0;
                                    bg.B = 0;
                                    if (bg.R == 0) { bg.A = 0; }
                                }
                                break;
                            // This mirrors the red case, with green as the kept channel.
                            case (int)ChoiceList.GREEN:
                                if (src.A > 0)
                                {
                                    bg.R = src.R;
                                    bg.B = src.B;
                                    if (useDarkestAlpha && src.A > bg.A)
                                    {
                                        bg.A = src.A;
                                    }
                                }
                                else
                                {
                                    bg.R = 0;
                                    bg.B = 0;
                                    if (bg.G == 0) { bg.A = 0; }
                                }
                                break;
                            // This mirrors the red case, with blue as the kept channel.
                            case (int)ChoiceList.BLUE:
                                if (src.A > 0)
                                {
                                    bg.R = src.R;
                                    bg.G = src.G;
                                    if (useDarkestAlpha && src.A > bg.A)
                                    {
                                        bg.A = src.A;
                                    }
                                }
                                else
                                {
                                    bg.R = 0;
                                    bg.G = 0;
                                    if (bg.B == 0) { bg.A = 0; }
                                }
                                break;
                        }

                        *blurPixelPtr = bg;
                        ++srcPixelPtr;
                        ++blurPixelPtr;
                    }
                }

                // With Normal chosen, the processed pixels stay as written. Any other mode
                // combines the source and the processed pixels of this rectangle and writes the
                // result back into the destination.
                if (!(blendOp is PaintDotNet.UserBlendOps.NormalBlendOp))
                {
                    this.blendOp.Apply(DstArgs.Surface, rois[i].Location, SrcArgs.Surface, rois[i].Location, DstArgs.Surface, rois[i].Location, rois[i].Size);
                }
            }
        }
    }
}
