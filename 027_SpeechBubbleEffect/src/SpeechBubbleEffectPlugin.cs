/*
 * Paints a speech bubble onto the image as a Paint.NET effect: each region first gets a copy of
 * the source pixels, then a filled bubble, then an outline and the user's text.
 * OnCreatePropertyCollection defines the eleven settings and their ranges, and OnCreateConfigUI
 * labels and tunes their controls. OnSetRenderInfo copies the chosen values into the Amount
 * fields, which OnRender and Render then only read. The bubble is a rounded rectangle or an
 * ellipse with a tail on the left or right. It is filled with the secondary color and outlined
 * with the primary color, and the text is drawn in the primary color.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Reflection;

namespace SpeechBubbleEffect
{
    public class PluginSupportInfo : IPluginSupportInfo
    {
        public string Author
        {
            get
            {
                return "ExampleAuthor";
            }
        }


        public string Copyright
        {
            get
            {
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

    /// <summary>
    /// Links the metadata class above to this effect, so the host can read its author, version and
    /// names.
    /// </summary>
    [PluginSupportInfo(typeof(PluginSupportInfo), DisplayName = "SpeechBubble")]
    public class SpeechBubbleEffectPlugin : PropertyBasedEffect
    {

        public static string StaticName
        {
            get
            {
                return "Speech Bubble";
            }
        }

        public static Image StaticIcon
        {
            get
            {
                // Loads a bitmap resource embedded in this type's assembly, with the name scoped
                // by the type's namespace; every call builds a new Bitmap.
                return new Bitmap(typeof(SpeechBubbleEffectPlugin), "bub.png");
            }
        }

        /// <summary>
        /// Each member keys one property in the collection and in the config token. The labels set
        /// in OnCreateConfigUI give their roles: 1 shape, 2 bubble position, 3 and 4 width and
        /// height scale, 5 outline width, 6 text, 7 font, 8 size, 9 and 10 text offset, 11 tail
        /// direction.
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
            Amount11
        }

        public enum Amount1Options
        {
            Amount1Option1,
            Amount1Option2
        }

        public enum Amount11Options
        {
            Amount11Option1,
            Amount11Option2
        }

        /// <summary>
        /// These fields hold the settings last copied in by OnSetRenderInfo, and Render reads them
        /// for every region; the numeric initial values match the property defaults below.
        /// </summary>
        private byte Amount1 = (byte)((int)Amount1Options.Amount1Option1);
        private Pair<double, double> Amount2 = Pair.Create(0.0, 0.0);
        private double Amount3 = 1.0;
        private double Amount4 = 1.0;
        private int Amount5 = 3;
        private string Amount6 = "";
        private System.Drawing.FontFamily Amount7 = new FontFamily("Arial");
        private int Amount8 = 12;
        private int Amount9 = 0;
        private int Amount10 = 0;
        private byte Amount11 = (byte)((int)Amount11Options.Amount11Option1);

        public SpeechBubbleEffectPlugin()
            : base(StaticName, StaticIcon, "Text Formations", EffectFlags.Configurable)
		{
		}

		protected override PropertyCollection OnCreatePropertyCollection()
		{
			List<Property> props = new List<Property>();
                                props.Add(StaticListChoiceProperty.CreateForEnum<Amount1Options>(PropertyNames.Amount1, Amount1Options.Amount1Option1, false));
                                // Each axis ranges from -1 to 1 and starts at (0, 0); Render maps
                                // this to a 0..1 fraction of the selection.
                                props.Add(new DoubleVectorProperty(PropertyNames.Amount2, Pair.Create(0.0, 0.0), Pair.Create(-1.0, -1.0), Pair.Create(1.0, 1.0)));
                                // A scale factor from 1 to 10 that multiplies the bubble's base
                                // layout of 80 units wide; the next line scales its 80 units of
                                // height the same way.
                                props.Add(new DoubleProperty(PropertyNames.Amount3, 1, 1, 10));
                                props.Add(new DoubleProperty(PropertyNames.Amount4, 1, 1, 10));
                                // Outline width in pixels from 0 to 5; with 0, Render skips every
                                // outline stroke.
                                props.Add(new Int32Property(PropertyNames.Amount5, 3, 0, 5));
                                props.Add(new StringProperty(PropertyNames.Amount6, "", 32767));
                                // The font choices are the installed families, and the default is
                                // index 0, the first family in the collection's order.
                                FontFamily[] family = new InstalledFontCollection().Families;
                                // The choice values are FontFamily objects, which is why
                                // OnSetRenderInfo casts the chosen value back to FontFamily.
                                props.Add(new StaticListChoiceProperty(PropertyNames.Amount7, family, 0, false));
                                props.Add(new Int32Property(PropertyNames.Amount8, 12, 6, 48));
                                props.Add(new Int32Property(PropertyNames.Amount9, 0, 0, 100));
                                props.Add(new Int32Property(PropertyNames.Amount10, 0, 0, 100));
                                props.Add(StaticListChoiceProperty.CreateForEnum<Amount11Options>(PropertyNames.Amount11, Amount11Options.Amount11Option1, false));

			return new PropertyCollection(props);
		}

		protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
		{
			// Builds one default control per property; the calls below only rename and tune those
			// controls, so every property must already exist in the collection.
			ControlInfo configUI = CreateDefaultConfigUI(props);

                                configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Shape");
                                PropertyControlInfo Amount1Control = configUI.FindControlForPropertyName(PropertyNames.Amount1);
                                Amount1Control.SetValueDisplayName(Amount1Options.Amount1Option1, "Rectangle");
                                Amount1Control.SetValueDisplayName(Amount1Options.Amount1Option2, "Ellipse");


                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "Position of Bubble");
                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderLargeChangeX, 0.25);
                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.UpDownIncrementX, 0.01);
                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.UpDownIncrementY, 0.01);  
                                // Shows the source image behind the position picker, so the
                                // bubble's anchor is picked on the picture itself.
                                Surface surface = base.EnvironmentParameters.SourceSurface;
                                Bitmap bitmap = surface.CreateAliasedBitmap();

                                ImageResource image = ImageResource.FromImage(bitmap);
                                configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.StaticImageUnderlay, image);


                                configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "Width of Bubble");
                                configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.SliderLargeChange, 0.25);   
                                configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.SliderSmallChange, 0.05);
                                configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.UpDownIncrement, 0.01);
                               
                                configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Hight of Bubble");
                                configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.SliderLargeChange, 0.25);
                                configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.SliderSmallChange, 0.05);
                                configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.UpDownIncrement, 0.01);

                                configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, "Width of Outline");
           

                                configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, "Text");
                                configUI.SetPropertyControlType(PropertyNames.Amount6, PropertyControlType.MultiLineText);
                                configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.WantsReturn, true); 


                                configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, "Font");
 
                                PropertyControlInfo Amount7Control = configUI.FindControlForPropertyName(PropertyNames.Amount7);
                                // Labels each font choice with its family name instead of the
                                // default text for the object.
                                FontFamily[] family = new InstalledFontCollection().Families;
                                foreach (FontFamily typeface in family)
                                {
                                    Amount7Control.SetValueDisplayName(typeface, typeface.Name);
                                }

                                configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, "Size");

                               configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, "X position of Text");
                               configUI.SetPropertyControlValue(PropertyNames.Amount10, ControlInfoPropertyNames.DisplayName, "Y position of Text");

                               configUI.SetPropertyControlValue(PropertyNames.Amount11, ControlInfoPropertyNames.DisplayName, "Direction");
                               PropertyControlInfo Amount11Control = configUI.FindControlForPropertyName(PropertyNames.Amount11);
                               Amount11Control.SetValueDisplayName(Amount11Options.Amount11Option1, "Left");
                               Amount11Control.SetValueDisplayName(Amount11Options.Amount11Option2, "Right");

            return configUI;
		}

        // called when the user modifies properties. We need to then update.
        protected override void OnSetRenderInfo(
            PropertyBasedEffectConfigToken newToken,
            RenderArgs dstArgs,
            RenderArgs srcArgs)
        {
            // The enum choice is stored as a byte, and Render compares it with the enum's int
            // value, so Option1 is 0 and Option2 is 1.
            Amount1 = (byte)((int)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Amount1).Value);
            Amount2 = newToken.GetProperty<DoubleVectorProperty>(PropertyNames.Amount2).Value;
            Amount3 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount3).Value;
            Amount4 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount4).Value;

            Amount5 = newToken.GetProperty<Int32Property>(PropertyNames.Amount5).Value;
            Amount6 = newToken.GetProperty<StringProperty>(PropertyNames.Amount6).Value;
            FontFamily temp = (FontFamily)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Amount7).Value;
            // Render keeps its own FontFamily, created by name from the chosen one, instead of the
            // instance held by the token.
            Amount7 = new FontFamily(temp.Name);
            Amount8 = newToken.GetProperty<Int32Property>(PropertyNames.Amount8).Value;
            Amount9 = newToken.GetProperty<Int32Property>(PropertyNames.Amount9).Value;
            Amount10 = newToken.GetProperty<Int32Property>(PropertyNames.Amount10).Value;
            Amount11 = (byte)((int)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Amount11).Value);

            // Lets the base class finish its own update after the fields are set.
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnCustomizeConfigUIWindowProperties(
            PropertyCollection props)
        {
            props[ControlInfoPropertyNames.WindowTitle].Value = "Speech Bubble v1.0";

            base.OnCustomizeConfigUIWindowProperties(props);
        }
        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // Nothing to draw for an empty batch; otherwise each listed rectangle from startIndex
            // is rendered on its own.
            if (length == 0) return;
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                // Render works out the whole bubble again for each rectangle and clips to it, so
                // the rectangles can be drawn in any order.
                Render(base.DstArgs.Surface, base.SrcArgs.Surface, rois[i]);
            }
        }

        void Render(Surface dst, Surface src, Rectangle rect)
        {
            // The bubble is placed relative to the selection's bounds, not to the whole image.
            Rectangle selection = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            ColorBgra PrimaryColor = EnvironmentParameters.PrimaryColor;
            ColorBgra SecondaryColor = EnvironmentParameters.SecondaryColor;
            // The outline width sets both the pen width and how far the ellipse shape's inner
            // refill is inset.
            int Width = Amount5;

            System.Drawing.SolidBrush primaryBrush = new System.Drawing.SolidBrush(Color.FromArgb(PrimaryColor.A, PrimaryColor.R, PrimaryColor.G, PrimaryColor.B));
            System.Drawing.SolidBrush secondaryBrush = new System.Drawing.SolidBrush(Color.FromArgb(SecondaryColor.A, SecondaryColor.R, SecondaryColor.G, SecondaryColor.B));
            System.Drawing.Pen outlinePen = new Pen(primaryBrush, Width);


            // Copies the source into this rectangle first, so pixels the bubble doesn't cover keep
            // the original image.
            for (int y = rect.Top; y < rect.Bottom; ++y)
            {
                for (int x = rect.Left; x < rect.Right; ++x)
                {
                    dst[x, y] = src[x, y];
                }
            }
            int w = selection.Right - selection.Left;
            int h = selection.Bottom - selection.Top;

            // Maps the -1..1 position onto 0..1: -1 gives 0, 0 gives 0.5, and 1 gives 1.
            double X = (Amount2.First + 1.0) / 2.0;
            double Y = (Amount2.Second + 1.0) / 2.0;

            // Turns the 0..1 fraction into pixels of the selection size from the selection's
            // corner; for example, w = 400 and X = 0.5 give x1 = selection.Left + 200. Every shape
            // below is drawn relative to this point.
            int x1 = selection.Left + (int)System.Math.Round(X * w);
            int y1 = selection.Top + (int)System.Math.Round(Y * h);

            // Wraps the destination surface, so the Graphics below draws straight onto dst.
            RenderArgs renderArgs = new RenderArgs(dst);
            System.Drawing.Graphics g = renderArgs.Graphics;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            // The clip keeps this call from drawing outside its own rectangle, which other calls
            // render.
            g.SetClip(rect);
            // After this translation, every coordinate below is relative to (x1, y1), the bubble's
            // top-left anchor.
            g.TranslateTransform(x1, y1);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;


            int TailLeft = 0;
            int TailMiddle = 0;
            int TailRight = 0;

            // Horizontal layout on an 80-unit grid, scaled by Amount3 and truncated to int; for
            // example, Amount3 = 1.5 gives LeftBlock 15, RightHalf 90 and Right 120.
            int Left = (int)(Amount3 * 0);
            int LeftBlock = (int)(Amount3 * 10);
            int LeftHalf = (int)(Amount3 * 20);
            int LeftRoundEnd = (int)(Amount3 * 30);
            int RightRoundStart = (int)(Amount3 * 50);
            int RightHalf = (int)(Amount3 * 60);
            int RightBlock = (int)(Amount3 * 70);
            int Right = (int)(Amount3 * 80);

            // Option1 (shown as Left) puts the tail base between x 10 and 20 with its tip at x 0;
            // the other option puts it between 60 and 70 with its tip at 80, all times Amount3.
            if (Amount11 == (int)Amount11Options.Amount11Option1)
            {
                TailLeft = LeftBlock;
                TailMiddle = Left;
                TailRight = LeftHalf;
            }
            else
            {
                TailLeft = RightHalf;
                TailMiddle = Right;
                TailRight = RightBlock;
            }

            // Vertical layout scaled by Amount4; y grows downward, so Bottom = 0 is the topmost
            // edge, the body ends at 60 and the tail tip reaches 80.
            int Bottom = 0;
            int Top2 = (int)(Amount4 * 10);
            int TopHalf = (int)(Amount4 * 40);
            int TopEnd2 = (int)(Amount4 * 50);
            int BottomStart2 = (int)(Amount4 * 60);
            int Bottom2 = (int)(Amount4 * 80);

            // Bounding size of the four corner ellipses, 20 by 20 at scale 1, which gives a corner
            // radius of 10.
            int StripWidth = (int)(Amount3 * 20);
            int StripHight = (int)(Amount4 * 20);


            // Rectangle
            if (Amount1 == (int)Amount1Options.Amount1Option1)
            {
                // The third and fourth arguments are width and height, so at scale 1 this fills x
                // 0..80 and y 10..50, the full-width middle band.
                g.FillRectangle(secondaryBrush, Left, Top2, Right, TopHalf);


                // Fills the narrower vertical band, x 10..70 from y 0 to 60, with the tail's three
                // points placed in its lower edge.
                Point[] vertices = {
                                    new Point(LeftBlock,Bottom),   new Point(LeftBlock,BottomStart2),  new Point(TailLeft,BottomStart2), 
                                    new Point(TailMiddle,Bottom2), new Point(TailRight,BottomStart2),  new Point(RightBlock,BottomStart2),
                                    new Point(RightBlock,Bottom)
                };

                g.FillPolygon(secondaryBrush, vertices);

                // The four ellipses sit at (0,0), (60,0), (60,40) and (0,40), and round off the
                // corners left open by the two bands.
                g.FillEllipse(secondaryBrush, Left, Bottom, StripWidth, StripHight);
                g.FillEllipse(secondaryBrush, RightHalf, Bottom, StripWidth, StripHight);
                g.FillEllipse(secondaryBrush, RightHalf, TopHalf, StripWidth, StripHight);
                g.FillEllipse(secondaryBrush, Left, TopHalf, StripWidth, StripHight);

                if (Amount5 != 0)
                {
                    // The top edge and the two side edges; the ±1 extends each straight segment by
                    // a pixel so it meets the corner arcs.
                    g.DrawLine(outlinePen, LeftBlock - 1, Bottom, RightBlock + 1, Bottom);
                    g.DrawLine(outlinePen, Left, Top2 - 1, Left, TopEnd2 + 1);
                    g.DrawLine(outlinePen, Right, Top2 - 1, Right, TopEnd2 + 1);

                    Point[] outlineVertices = {  
						new Point(LeftBlock - 1,BottomStart2),   new Point(TailLeft,BottomStart2),  new Point(TailMiddle,Bottom2),   
                        new Point(TailRight,BottomStart2), new Point(RightBlock + 1,BottomStart2)
					};

                    // Open polyline for the bottom edge, running down the tail and back up.
                    g.DrawLines(outlinePen, outlineVertices);
                    // With GDI+ angles measured clockwise from the x-axis, the start angles 180,
                    // 270, 0 and 90, each sweeping 90 degrees, trace the top-left, top-right,
                    // bottom-right and bottom-left quarter circles.
                    g.DrawArc(outlinePen, Left, Bottom, StripWidth, StripHight, 180, 90);
                    g.DrawArc(outlinePen, RightHalf, Bottom, StripWidth, StripHight, 270, 90);
                    g.DrawArc(outlinePen, RightHalf, TopHalf, StripWidth, StripHight, 0, 90);
                    g.DrawArc(outlinePen, Left, TopHalf, StripWidth, StripHight, 90, 90);
                }
            }

            // Ellipse
            if (Amount1 == (int)Amount1Options.Amount1Option2)
            {
                // At scale 1 the ellipse's bounding box runs from x 0 to 80 and from y 0 to 60.
                g.FillEllipse(secondaryBrush, Left, Bottom, Right, BottomStart2);

                if (Amount5 != 0)
                {
                    g.DrawEllipse(outlinePen, Left, Bottom, Right, BottomStart2);
                }

                // A triangle from (30, 40) to the tail tip to (50, 40); its base lies inside the
                // ellipse, so the fill joins body and tail.
                Point[] vertices = {
						new Point(LeftRoundEnd,TopHalf),   new Point(TailMiddle,Bottom2),  new Point(RightRoundStart,TopHalf)                    
					};

                g.FillPolygon(secondaryBrush, vertices);

                if (Amount5 != 0)
                {
                    Point[] outlineVertices = {  
						new Point(LeftRoundEnd,TopHalf),   new Point(TailMiddle,Bottom2),  new Point(RightRoundStart,TopHalf)
					};
                    // Draws only the tail's two sides, because DrawLines doesn't close the shape.
                    g.DrawLines(outlinePen, outlineVertices);
                }

                // Fills the ellipse again, shrunk by half the outline width on each side, to cover
                // the tail strokes and fill that fall inside the body. For example, Width 4 gives
                // an inset of 2 and a 76 by 56 ellipse at scale 1; Width 3 gives an inset of 1
                // because of integer division.
                g.FillEllipse(secondaryBrush, Left + (Width / 2), Bottom + (Width / 2), Right - Width, BottomStart2 - Width);

            }

            g.TextRenderingHint = TextRenderingHint.AntiAlias;

            // The size is in points, since this Font constructor uses the point unit by default.
            System.Drawing.Font drawFont = new Font(Amount7, Amount8);

            // The text starts 10 pixels in from the bubble anchor, plus offsets of 0 to 100. It is
            // clipped only to the region, not to the bubble.
            g.DrawString(Amount6, drawFont, primaryBrush, (10 + Amount9), (10 + Amount10));
            // Every GDI object is created for each Render call, so each one is released here
            // before the call returns.
            drawFont.Dispose();
            renderArgs.Dispose();
            outlinePen.Dispose();
            primaryBrush.Dispose();
            secondaryBrush.Dispose();
       }
    }
}
