using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System.Windows.Forms;

//Main frame
namespace SpiralTextEffect
{
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "SpiralText")]
    public class SpiralTextEffectPlugin : PropertyBasedEffect
    {
        string TEXT = "0123456789";  // Text for Original TEXT
        FontFamily DISPLAYFONT = new FontFamily("Arial");  // Family(Name)for formation
        int FONTSIZE = 20;    // Text SIZES
        int REDUCTION = 5;    // Text size Reduction rate
        bool Bold = false; // Bold Switch.
        bool Italic = false;  // Italic Switch
        Pair<double, double> Center = Pair.Create(0.0, 0.0);  // Center point
        bool Direction = true;  // spiral direction switch
        int RADIUS = 200;  //  spiral radius
        int Repeat = 5;  // element repeat number
        int Division = 36;  // element DEGREE
        int Pitch = 20;       // Text spiral pitch 
        double Angle = 0;                   //  Spiral start angle 
        int finer = 0;             //  Contrl over

        /// <summary>
        /// Effect name
        /// </summary>
        public static string StaticName
        {
            get { return "Spiral Text v1.1"; }
        }

        /// <summary>
        /// Effect icon
        /// </summary>
        public static Image StaticIcon
        {
            get { return null; }
        }

        /// <summary>
        /// GUI properties--Check name
        /// </summary>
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
            Amount9,
            Amount10,
            Amount11,
            Amount12,
            Amount13,
            Amount14,
        }

        // 1. Standard Contractor.
        /// <summary>
        /// Instantiate an instance of this effect for Paint.NET
        /// </summary>
        /// <returns>An instance of this effect</returns>
        public SpiralTextEffectPlugin() : base(StaticName, StaticIcon, "Text Formations", EffectFlags.Configurable)
        {
        }

        // 2. InitialProperty GUI
        /// <summary>
        /// To find relationship of property(Sub-system/data)
        /// </summary>
        /// <returns></returns>
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // For Text
            props.Add(new StringProperty(PropertyNames.Amount1, "", 64));

            // For Fonts--only for all installed fonts
            FontFamily[] fonts = new InstalledFontCollection().Families;

            // Font showing 
            props.Add(new StaticListChoiceProperty(PropertyNames.Amount2, fonts, 0, false));

            // Basic data
            props.Add(new Int32Property(PropertyNames.Amount3, 20, 8, 288));
            // The 0..10 range keeps the divisor (11 - REDUCTION) in the render step positive.
            props.Add(new Int32Property(PropertyNames.Amount4, 5, 0, 10));

            // Main GUI
            props.Add(new BooleanProperty(PropertyNames.Amount5, false));
            props.Add(new BooleanProperty(PropertyNames.Amount6, false));

            // Center setting
            props.Add(new DoubleVectorProperty(PropertyNames.Amount7, Pair.Create(0.0, 0.0), Pair.Create(-1.0, -1.0), Pair.Create(1.0, 1.0)));

            //  Spiral condition
            props.Add(new BooleanProperty(PropertyNames.Amount8, true));
            // Radius is measured in pixels from the center.
            props.Add(new Int32Property(PropertyNames.Amount9, 200, 0, 1000));
            props.Add(new Int32Property(PropertyNames.Amount10, 5, 1, 100));
            // A minimum of 1 prevents division by zero when computing the step angle.
            props.Add(new Int32Property(PropertyNames.Amount11, 36, 1, 180));
            props.Add(new Int32Property(PropertyNames.Amount12, 20, 0, 100));
            // Start angle is in degrees and is passed straight to RotateTransform.
            props.Add(new DoubleProperty(PropertyNames.Amount13, 0.0, -180, 180));
            // This is a horizontal pixel offset applied to every glyph in its rotated frame.
            props.Add(new Int32Property(PropertyNames.Amount14, 0, -100, 100));


            return new PropertyCollection(props);
        }

        // 3. GUI appearance
        /// <summary>
        /// GUI/word communication language (control and property)
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {

            ControlInfo configUI = CreateDefaultConfigUI(props);

            // Text input BOX 
            configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Text");

            // Font Displaying  
            configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "Font");

            PropertyControlInfo fontProperty = configUI.FindControlForPropertyName(PropertyNames.Amount2);

            // Enumerates the installed fonts again, in the same way as the property list.
            FontFamily[] fonts = new InstalledFontCollection().Families;

            // Gives each list entry its family name, since the choice list holds FontFamily
            // objects.
            foreach (FontFamily font in fonts)
            {
                // set font name from UI window--using GDI 
                fontProperty.SetValueDisplayName(font, font.Name);
            }

            // font size
            configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "Font Size");

            // font reduction rate by repeat
            configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Reduction ratio of the font size");

            // Bold GUI
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.Description, "bold");

            // Italic GUI
            configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.Description, "Italic");

            // Center setting GUI
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, "Center");
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.UpDownIncrementY, 0.01);

            // Get current scene bitmap: Surface
            Surface source = this.EnvironmentParameters.SourceSurface;
            // The current image is shown under the center picker so the point can be chosen by
            // eye.
            Bitmap snapshot = source.CreateAliasedBitmap();
            ImageResource image = ImageResource.FromImage(snapshot);
            configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.StaticImageUnderlay, image);

            // Spiral 
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.Description, "Clockwise");

            // Spiral Radius
            configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, "Radius");

            // Element Repeat number
            configUI.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.DisplayName, "Repeat");

            // Gap degree of  numbers as units along with the "elements"
            configUI.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.DisplayName, "Division");

            // Element Pitch
            configUI.SetPropertyControlValue(PropertyNames.Amount12, ControlInfoPropertyNames.DisplayName, "Pitch");

            // Angle of Start 
            configUI.SetPropertyControlValue(PropertyNames.Amount13, ControlInfoPropertyNames.DisplayName, "Angle of start");
            configUI.SetPropertyControlValue(PropertyNames.Amount13, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Amount13, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Amount13, ControlInfoPropertyNames.UpDownIncrement, 0.01);

            configUI.SetPropertyControlValue(PropertyNames.Amount14, ControlInfoPropertyNames.DisplayName, "finer adjustment");

            return configUI;
        }

        // 4. Initial Process
        /// <summary>
        /// Write into Variables: GUI->FilterEngine
        /// </summary>
        /// <param name="newToken"></param>
        /// <param name="dstArgs"></param>
        /// <param name="srcArgs"></param>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            //for text
            TEXT = ((StringProperty)newToken.GetProperty(PropertyNames.Amount1)).Value;
            // for Font 
            FontFamily answer = (FontFamily)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.Amount2)).Value;
            // A new family is built from the chosen name rather than using the list entry
            // directly.
            DISPLAYFONT = new FontFamily(answer.Name);
            FONTSIZE = ((Int32Property)newToken.GetProperty(PropertyNames.Amount3)).Value;
            REDUCTION = ((Int32Property)newToken.GetProperty(PropertyNames.Amount4)).Value;

            // Bold and Italic 
            Bold = ((BooleanProperty)newToken.GetProperty(PropertyNames.Amount5)).Value;
            Italic = ((BooleanProperty)newToken.GetProperty(PropertyNames.Amount6)).Value;

            // Spiral
            Center = ((DoubleVectorProperty)newToken.GetProperty(PropertyNames.Amount7)).Value;
            Direction = ((BooleanProperty)newToken.GetProperty(PropertyNames.Amount8)).Value;
            RADIUS = ((Int32Property)newToken.GetProperty(PropertyNames.Amount9)).Value;
            Repeat = ((Int32Property)newToken.GetProperty(PropertyNames.Amount10)).Value;
            Division = ((Int32Property)newToken.GetProperty(PropertyNames.Amount11)).Value;
            Pitch = ((Int32Property)newToken.GetProperty(PropertyNames.Amount12)).Value;
            Angle = ((DoubleProperty)newToken.GetProperty(PropertyNames.Amount13)).Value;
            finer = ((Int32Property)newToken.GetProperty(PropertyNames.Amount14)).Value;

            // The base class must still receive the token after the fields have been read.
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        // 5. Main project
        /// <summary>
        /// Effect Handler
        /// </summary>
        /// <param name="rois"></param>
        /// <param name="startIndex"></param>
        /// <param name="length"></param>
        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // An empty batch has no rectangles to render.
            if (length == 0) return;

            // Only the rectangles in the range from startIndex to startIndex + length belong to
            // this call.
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }
        }

        /// <summary>
        /// Effect processor
        /// </summary>
        /// <param name="dst"></param>
        /// <param name="src"></param>
        /// <param name="rect"></param>
        private void Render(Surface dst, Surface src, Rectangle rect)
        {

            // Character Color 
            ColorBgra primaryColor = this.EnvironmentParameters.PrimaryColor;

            // get source area--always the size of current bitmap             
            int br = dst.Bounds.Right;
            int bb = dst.Bounds.Bottom;

            // get center location
            var ratioX = (this.Center.First + 1) / 2;
            var ratioY = (this.Center.Second + 1) / 2;

            // Center runs from -1 to 1 and is mapped to 0..1 of the image size. For example, 0.5
            // on an 800 px wide image gives 0.75 * 800 = 600.
            int pointX = (int)System.Math.Round(ratioX * br);
            int pointY = (int)System.Math.Round(ratioY * bb);

            string repeatedText = "";

            string messageStart = " You can not use Font-";

            // only for the showing
            string messageEnd = " . \n It does not support FontStyle-Regular.\n Changes Font-Arial";

            // The font is drawn with a style derived from Regular. A family without Regular is
            // replaced by Arial before any drawing happens.
            if (!DISPLAYFONT.IsStyleAvailable(FontStyle.Regular))       // EMBBED/Font name check
            {
                // Show error message
                System.Windows.Forms.MessageBox.Show(messageStart + DISPLAYFONT.Name + messageEnd, "Font Error");
                DISPLAYFONT = new FontFamily("Arial");
            };

            // paint Base image
            for (int y = rect.Top; y < rect.Bottom; ++y)
            {
                for (int x = rect.Left; x < rect.Right; ++x)
                {
                    // The source is copied first so the text is drawn on top of the original
                    // pixels instead of on whatever the destination held before.
                    this.DstArgs.Surface[x, y] = this.SrcArgs.Surface[x, y];
                }
            }

            // expand string with REPEAT, unit size measurement as string length
            if (TEXT != "")
            {
                int unitSize = TEXT.Length;

                // place for the centerring
                string[] WarehouseChar = new string[Repeat * unitSize];

                for (int i = 0; i < this.Repeat; i++)
                {
                    // The text is concatenated Repeat times. Repeat is at least 1, so the buffer
                    // is never empty here.
                    repeatedText = repeatedText + TEXT;
                }

                // store into the variable
                for (int i = 0; i < unitSize * this.Repeat; i++)
                {
                    // repeatedText holds unitSize * Repeat characters, so each index gets exactly
                    // one character.
                    WarehouseChar[i] = repeatedText.Substring(i, 1);
                }

                // Paint with color
                SolidBrush stringBrush = new SolidBrush(System.Drawing.Color.FromArgb(primaryColor.A, primaryColor.R, primaryColor.G, primaryColor.B));
                // The drawing surface for this Graphics is dst, the same surface that was filled
                // with the source pixels above.
                RenderArgs renderArgs = new RenderArgs(dst);
                Graphics g = renderArgs.Graphics;

                // AntiAlias formation
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                // Smaller processing
                g.SetClip(rect);

                // Adjust starting degree to start along+X axis
                float firstangle = 360;
                firstangle = (float)this.Angle;

                // Round size
                float divAngle = 360;
                // This is the angle between neighbouring characters. Division 36 gives 10 degrees.
                // Division has a minimum of 1 in the property, so the division by zero cannot
                // happen.
                divAngle = divAngle / this.Division;

                // Moving to the center
                g.TranslateTransform(pointX, pointY);

                // main loop, repeat by unit size and custom repeat                
                for (int i = 0; i < unitSize * this.Repeat; i++)
                {
                    // Change font size
                    int currentFontSize = FONTSIZE - (i / (11 - REDUCTION));

                    // A reduction of 0 means no shrinking at all, not the slowest shrink the
                    // formula would give.
                    if (REDUCTION == 0) currentFontSize = FONTSIZE;

                    // Long strings or many repeats can push the size to zero or below, and Font
                    // needs a positive size, so it is clamped to 1.
                    if (currentFontSize <= 0) currentFontSize = 1;

                    // Call Font
                    Font stringFont = new Font(DISPLAYFONT, currentFontSize);

                    // B, I, BI---Defaul: Regular
                    if ((Bold == false) && (Italic == true))
                    {
                        stringFont.Dispose();
                        stringFont = new Font(DISPLAYFONT, currentFontSize, FontStyle.Italic);
                    }

                    if ((Bold == true) && (Italic == false))
                    {
                        stringFont.Dispose();
                        stringFont = new Font(DISPLAYFONT, currentFontSize, FontStyle.Bold);
                    }

                    if ((Bold == true) && (Italic == true))
                    {
                        stringFont.Dispose();
                        stringFont = new Font(DISPLAYFONT, currentFontSize, FontStyle.Bold | FontStyle.Italic);
                    }

                    // Counter-clock or Clockwise
                    if (Direction == true)
                    {
                        // Back to the orginal position at the first start
                        if (i == 0) g.RotateTransform(-divAngle + firstangle);

                        // Calculate pitch distance
                        int dist = i * this.Pitch / 10;

                        g.RotateTransform(divAngle);

                        // Draw strings one by one
                        g.DrawString(WarehouseChar[i], stringFont, stringBrush, finer, ((-currentFontSize * 2 / 3) - RADIUS + dist));
                    }

                    if (Direction == false)
                    {
                        // back to orginal position
                        if (i == 0) g.RotateTransform(divAngle - firstangle);

                        // Calculate pitch 
                        int dist = i * this.Pitch / 10;

                        g.RotateTransform(-divAngle);

                        // Draw strings one by one
                        g.DrawString(WarehouseChar[i], stringFont, stringBrush, finer, (RADIUS - dist));
                    }

                    stringFont.Dispose();
                }

                renderArgs.Dispose();
                stringBrush.Dispose();
            }

        }

    }
}
