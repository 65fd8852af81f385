/*
 * Copies one color channel of each pixel into another as a Paint.NET adjustment. Two list
 * properties built from the enums are relabelled Output and Input in the dialog. OnSetRenderInfo
 * turns the chosen options into the channel indexes Amount1 and Amount2. OnRender then passes each
 * assigned rectangle to Render, which reads the source surface, overwrites the output channel with
 * the input channel and writes the destination.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using PaintDotNet;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Effects; // required for EffectCategory

namespace InputToOutputEffect
{
    /// <summary>
    /// The support type gives the author and version details the host displays, and the category
    /// attribute places the effect among the adjustments.
    /// </summary>
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "InputToOutput")]
    [EffectCategory(PaintDotNet.Effects.EffectCategory.Adjustment)]
    public class InputToOutputEffectPlugin : PropertyBasedEffect
    {
        public static string StaticName
        {
            get
            {
                return "Input To Output";
            }
        }

        /// <summary>
        /// Builds a new Bitmap on every read from the embedded resource of that name, looked up
        /// beside this type's namespace; the constructor throws if the assembly lacks that
        /// resource.
        /// </summary>
        public static Image StaticIcon
        {
            get
            {
                return new Bitmap(typeof(InputToOutputEffectPlugin), "inputtooutputgo1.png");
            }
        }

        /// <summary>
        /// Passes no submenu name and the Configurable flag, so the host shows the dialog built
        /// from OnCreatePropertyCollection and OnCreateConfigUI.
        /// </summary>
        public InputToOutputEffectPlugin()
            : base(StaticName, StaticIcon, null, EffectFlags.Configurable)
        {
        }

        public enum PropertyNames
        {
            Amount1,
            Amount2,
        }

        /// <summary>
        /// Member order is the channel index Render switches on: Red, Green, Blue, Alpha as 0 to 3;
        /// reordering members changes which channel each label drives.
        /// </summary>
        public enum Amount1Options
        {
            Amount1Option1,
            Amount1Option2,
            Amount1Option3,
            Amount1Option4,
        }

        /// <summary>
        /// Same index order as Amount1Options, read as the channel copied from.
        /// </summary>
        public enum Amount2Options
        {
            Amount2Option1,
            Amount2Option2,
            Amount2Option3,
            Amount2Option4,
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // Both lists default to their first option, so a fresh dialog picks Red into Red and
            // leaves pixels as read; the false argument is the read-only flag.
            props.Add(StaticListChoiceProperty.CreateForEnum<Amount1Options>(PropertyNames.Amount1,
                    Amount1Options.Amount1Option1, false));
            props.Add(StaticListChoiceProperty.CreateForEnum<Amount2Options>(PropertyNames.Amount2,
                Amount2Options.Amount2Option1, false));

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Output");
            PropertyControlInfo Amount1MapControl = configUI.FindControlForPropertyName(PropertyNames.Amount1);
            // Labels are set per enum member, so index 0 to 3 shows as Red, Green, Blue, Alpha,
            // matching the cases in Render.
            Amount1MapControl.SetValueDisplayName(Amount1Options.Amount1Option1, "Red");
            Amount1MapControl.SetValueDisplayName(Amount1Options.Amount1Option2, "Green");
            Amount1MapControl.SetValueDisplayName(Amount1Options.Amount1Option3, "Blue");
            Amount1MapControl.SetValueDisplayName(Amount1Options.Amount1Option4, "Alpha");
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "Input");
            PropertyControlInfo Amount2MapControl = configUI.FindControlForPropertyName(PropertyNames.Amount2);
            Amount2MapControl.SetValueDisplayName(Amount2Options.Amount2Option1, "Red");
            Amount2MapControl.SetValueDisplayName(Amount2Options.Amount2Option2, "Green");
            Amount2MapControl.SetValueDisplayName(Amount2Options.Amount2Option3, "Blue");
            Amount2MapControl.SetValueDisplayName(Amount2Options.Amount2Option4, "Alpha");
            return configUI;
        }
        
        /// <summary>
        /// Channel indexes 0 to 3 for the output and input choices; OnSetRenderInfo fills them from
        /// the token and Render reads them for every pixel.
        /// </summary>
        byte Amount1;
        byte Amount2;

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            // The list value is the chosen enum member, so the int cast yields its position; for
            // example Output Blue and Input Alpha give Amount1 2 and Amount2 3, and Render then
            // sets B from A.
            Amount1 = Utility.ClampToByte((int)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Amount1).Value);
            Amount2 = Utility.ClampToByte((int)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Amount2).Value);
            
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {

            // Returns at once when handed no rectangles.
            if (length == 0)
            {
                return;
            }

            // Handles only the slice of rois from startIndex for length entries; rectangles
            // outside that slice are not touched here.
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }
        }

        /// <summary>
        /// Reads each pixel of rect from src, replaces at most one channel, chosen by Amount1, with
        /// the channel chosen by Amount2, and stores the result at the same position in dst; the
        /// other channels pass through as read.
        /// </summary>
        void Render(Surface dst, Surface src, Rectangle rect)
        {
            {
                ColorBgra pixel;
                for (int y = rect.Top; y < rect.Bottom; ++y)
                {
                    for (int x = rect.Left; x < rect.Right; ++x)
                    {
                        pixel = src[x, y];
                        // The outer switch picks the channel written and the inner one the channel
                        // read; when both indexes match, the pixel is stored as read. Example:
                        // Amount1 0 and Amount2 1 set R from G, so a pixel with R 10 and G 200 is
                        // written with R 200.
                        switch (Amount1)
                        {
                            case 0:
                                switch (Amount2)
                                {
                                    case 0:
                                        pixel.R = pixel.R;
                                        break;
                                    case 1:
                                        pixel.R = pixel.G;
                                        break;
                                    case 2:
                                        pixel.R = pixel.B;
                                        break;
                                    case 3:
                                        pixel.R = pixel.A;
                                        break;
                                }
                                break;
                            case 1:
                                switch (Amount2)
                                {
                                    case 0:
                                        pixel.G = pixel.R;
                                        break;
                                    case 1:
                                        pixel.G = pixel.G;
                                        break;
                                    case 2:
                                        pixel.G = pixel.B;
                                        break;
                                    case 3:
                                        pixel.G = pixel.A;
                                        break;
                                }
                                break;
                            case 2:
                                switch (Amount2)
                                {
                                    case 0:
                                        pixel.B = pixel.R;
                                        break;
                                    case 1:
                                        pixel.B = pixel.G;
                                        break;
                                    case 2:
                                        pixel.B = pixel.B;
                                        break;
                                    case 3:
                                        pixel.B = pixel.A;
                                        break;
                                }
                                break;
                            case 3:
                                switch (Amount2)
                                {
                                    case 0:
                                        // Writing into alpha changes opacity: with Input Red, a
                                        // pixel whose R is 0 becomes fully transparent.
                                        pixel.A = pixel.R;
                                        break;
                                    case 1:
                                        pixel.A = pixel.G;
                                        break;
                                    case 2:
                                        pixel.A = pixel.B;
                                        break;
                                    case 3:
                                        pixel.A = pixel.A;
                                        break;
                                }
                                break;
                        }
                        // Every pixel of the rectangle is written, including unchanged ones, so
                        // dst holds a full copy of the source rectangle.
                        dst[x, y] = pixel;
                    }
                }
            }
        }
    }
}
