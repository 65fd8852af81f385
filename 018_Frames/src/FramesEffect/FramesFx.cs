/*
 * Adds a configurable Paint.NET render effect that draws a rectangular frame inside the selection,
 * with one to three bands and seven styles. OnCreatePropertyCollection defines the settings, and
 * OnCreateConfigUI labels them in French or English. OnSetRenderInfo copies the chosen values into
 * fields. OnRender passes each rectangle to RenderRI, which works out the band edges from the
 * selection's bounding box and prepares the colours. For each pixel in the selection shape,
 * RenderRI starts from the source pixel, overwrites it with a frame colour where a band strip
 * covers it, then adds optional outlines on top.
 */
using System;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing;
using System.Globalization;

namespace FramesEffect
{
    /// <summary>
    /// Paint.NET builds the dialog through the two OnCreate overrides and passes the chosen
    /// settings to OnSetRenderInfo before OnRender runs. The i-prefixed fields carry those settings
    /// from OnSetRenderInfo into the render calls.
    /// </summary>
    public sealed class FramesFx : PropertyBasedEffect
    {
        /// <summary>
        /// Menu name, chosen from CICC. The French text is used only when the UI culture's English
        /// name is exactly "French"; any other culture gets the English text.
        /// </summary>
        public static string StaticName
        {
            get
            {
                if (CICC == "French") return "Cadres";
                return "Frames";
            }
        }

        /// <summary>
        /// Menu icon, read from the project's embedded resource.
        /// </summary>
        public static Bitmap StaticImage
        {
            get
            {
                return Frames.Resource.Frames;
            }
        }

        /// <summary>
        /// Places the effect in Paint.NET's Render submenu.
        /// </summary>
        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Render;
            }
        }

        /// <summary>
        /// A static initializer runs once, when the type is first used, so a later change of UI
        /// culture is not seen. StaticName and OnCreateConfigUI both compare this value by exact
        /// string.
        /// </summary>
        public static string CICC = CultureInfo.CurrentUICulture.EnglishName;

        /// <summary>
        /// EffectFlags.Configurable makes Paint.NET show the dialog from OnCreateConfigUI before
        /// rendering.
        /// </summary>
        public FramesFx()
            : base(StaticName, StaticImage, StaticSubMenuName, EffectFlags.Configurable)
        { }

        /// <summary>
        /// These values are the keys that OnCreatePropertyCollection, OnCreateConfigUI and
        /// OnSetRenderInfo all use to look up the same properties. A name changed in one place must
        /// change in all three.
        /// </summary>
        public enum PropertyNames
        {
            Choice,
            Distance,
            Width1,
            WidthU,
            Width2,
            Width3,
            Alpha,
            Lines,
            Invert,
        }

        /// <summary>
        /// The declared order sets the integer that OnSetRenderInfo stores in iChoice, and RenderRI
        /// picks its branch by that integer: PC 0, SC 1, BC 2, FR1 3, FR2 4, FR3 5, FR4 6.
        /// Reordering or inserting a member changes which drawing each choice gets.
        /// </summary>
        public enum ChoiceList
        {
            PC,
            SC,
            BC,
            FR1,
            FR2,
            FR3,
            FR4,
        }

        /// <summary>
        /// OnSetRenderInfo copies these settings from the token and RenderRI reads them. iChoice
        /// holds the ChoiceList member as an int.
        /// </summary>
        int iChoice;
        int iDistance;
        int iWidth1;
        int iWidth2;
        int iWidth3;
        int iAlpha;
        /// <summary>
        /// When iWidthU is true, RenderRI overwrites iWidth2 and iWidth3 with iWidth1.
        /// </summary>
        bool iWidthU;
        bool iInvert;
        bool iLines;

        /// <summary>
        /// Defines each setting with its default and range. CreateDefaultConfigUI lays the controls
        /// out in this list order.
        /// </summary>
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // The default style is FR1.
            props.Add(StaticListChoiceProperty.CreateForEnum<ChoiceList>(PropertyNames.Choice, ChoiceList.FR1, false));
            // Margin and band widths are in pixels, from 0 to 200. A width of 0 makes a band's
            // start and end edges equal, so its strip tests match no pixel.
            props.Add(new Int32Property(PropertyNames.Distance, 0, 0, 200));
            props.Add(new Int32Property(PropertyNames.Width1, 10, 0, 200));
            props.Add(new Int32Property(PropertyNames.Width2, 10, 0, 200));
            props.Add(new Int32Property(PropertyNames.Width3, 10, 0, 200));
            // RenderRI reads 255 as "keep the palette colours' own alpha"; any lower value
            // replaces that alpha.
            props.Add(new Int32Property(PropertyNames.Alpha, 255, 0, 255));
            // All three options start off.
            props.Add(new BooleanProperty(PropertyNames.WidthU, false));
            props.Add(new BooleanProperty(PropertyNames.Invert, false));
            props.Add(new BooleanProperty(PropertyNames.Lines, false));

            return new PropertyCollection(props);
        }

        /// <summary>
        /// Builds the default dialog, then replaces its captions with French or English text chosen
        /// by CICC. The two branches set the same controls and differ only in wording, so a control
        /// changed in one should be changed in the other.
        /// </summary>
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            if (CICC == "French")
            {
                configUI.SetPropertyControlValue(PropertyNames.Choice, ControlInfoPropertyNames.DisplayName, "Choisissez le type de cadre");
                PropertyControlInfo Choice = configUI.FindControlForPropertyName(PropertyNames.Choice);
                Choice.SetValueDisplayName(ChoiceList.PC, "Bord simple Couleur primaire");
                Choice.SetValueDisplayName(ChoiceList.SC, "Bord simple Couleur secondaire");
                Choice.SetValueDisplayName(ChoiceList.BC, "Bord double Couleur primaire + secondaire");
                Choice.SetValueDisplayName(ChoiceList.FR1, "Cadre avec deux coins inversés");
                Choice.SetValueDisplayName(ChoiceList.FR2, "Cadre avec quatre coins inversés");
                Choice.SetValueDisplayName(ChoiceList.FR3, "Cadre avec trois facettes et deux coins inversés");
                Choice.SetValueDisplayName(ChoiceList.FR4, "Cadre avec trois facettes et quatre coins inversés");
                // Shows the seven frame styles as radio buttons instead of the default control.
                configUI.SetPropertyControlType(PropertyNames.Choice, PropertyControlType.RadioButton);
                configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, "Distance du bord (marge)");
                configUI.SetPropertyControlValue(PropertyNames.Width1, ControlInfoPropertyNames.DisplayName, "Largeur du bord externe");
                configUI.SetPropertyControlValue(PropertyNames.Width2, ControlInfoPropertyNames.DisplayName, "Largeur du bord interne");
                configUI.SetPropertyControlValue(PropertyNames.Width3, ControlInfoPropertyNames.DisplayName, "Largeur du bord central");
                configUI.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.DisplayName, "Niveau de transparence");
                configUI.SetPropertyControlValue(PropertyNames.WidthU, ControlInfoPropertyNames.DisplayName, "Options");
                configUI.SetPropertyControlValue(PropertyNames.WidthU, ControlInfoPropertyNames.Description, "Cochez pour Largeurs identiques");
                // An empty display name removes the caption above Invert, so only its description
                // labels the checkbox. WidthU keeps "Options" as a heading over the three
                // consecutive checkboxes.
                configUI.SetPropertyControlValue(PropertyNames.Invert, ControlInfoPropertyNames.DisplayName, string.Empty);
                configUI.SetPropertyControlValue(PropertyNames.Invert, ControlInfoPropertyNames.Description, "Inverser Couleurs Primaire / Secondaire");
                configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.DisplayName, string.Empty);
                configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.Description, "Ajouter les lignes");
            }
            else
            {
                configUI.SetPropertyControlValue(PropertyNames.Choice, ControlInfoPropertyNames.DisplayName, "Choose the frame mode");
                PropertyControlInfo Choice = configUI.FindControlForPropertyName(PropertyNames.Choice);
                Choice.SetValueDisplayName(ChoiceList.PC, "Single border using primary color");
                Choice.SetValueDisplayName(ChoiceList.SC, "Single border using secondary color");
                Choice.SetValueDisplayName(ChoiceList.BC, "Double border using Prim.Second.colors");
                Choice.SetValueDisplayName(ChoiceList.FR1, "Frame with two reversed corners");
                Choice.SetValueDisplayName(ChoiceList.FR2, "Frame with four reversed corners");
                Choice.SetValueDisplayName(ChoiceList.FR3, "Frame with middle face and two reversed corners");
                Choice.SetValueDisplayName(ChoiceList.FR4, "Frame with middle face and four reversed corners");
                configUI.SetPropertyControlType(PropertyNames.Choice, PropertyControlType.RadioButton);
                configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, "Distance from the edge");
                configUI.SetPropertyControlValue(PropertyNames.Width1, ControlInfoPropertyNames.DisplayName, "Width of external border");
                configUI.SetPropertyControlValue(PropertyNames.Width2, ControlInfoPropertyNames.DisplayName, "Width of internal border");
                configUI.SetPropertyControlValue(PropertyNames.Width3, ControlInfoPropertyNames.DisplayName, "Width of middle border");
                configUI.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.DisplayName, "Transparency level");
                configUI.SetPropertyControlValue(PropertyNames.WidthU, ControlInfoPropertyNames.DisplayName, "Options");
                configUI.SetPropertyControlValue(PropertyNames.WidthU, ControlInfoPropertyNames.Description, "Check for same width amount");
                configUI.SetPropertyControlValue(PropertyNames.Invert, ControlInfoPropertyNames.DisplayName, string.Empty);
                configUI.SetPropertyControlValue(PropertyNames.Invert, ControlInfoPropertyNames.Description, "Invert Primary / Secondary Colors");
                configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.DisplayName, string.Empty);
                configUI.SetPropertyControlValue(PropertyNames.Lines, ControlInfoPropertyNames.Description, "Add lines");
            }

            return configUI;
        }

        /// <summary>
        /// Reads every setting into a field once, so RenderRI does no property lookups per pixel.
        /// Each cast must match the property type created in OnCreatePropertyCollection.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            // Value holds the enum member, and the int cast gives its declared position, 0 to 6.
            iChoice = (int)((StaticListChoiceProperty)newToken.GetProperty(PropertyNames.Choice)).Value;
            iDistance = ((Int32Property)newToken.GetProperty(PropertyNames.Distance)).Value;
            iWidth1 = ((Int32Property)newToken.GetProperty(PropertyNames.Width1)).Value;
            iWidth2 = ((Int32Property)newToken.GetProperty(PropertyNames.Width2)).Value;
            iWidth3 = ((Int32Property)newToken.GetProperty(PropertyNames.Width3)).Value;
            iAlpha = ((Int32Property)newToken.GetProperty(PropertyNames.Alpha)).Value;
            iWidthU = ((BooleanProperty)newToken.GetProperty(PropertyNames.WidthU)).Value;
            iInvert = ((BooleanProperty)newToken.GetProperty(PropertyNames.Invert)).Value;
            iLines = ((BooleanProperty)newToken.GetProperty(PropertyNames.Lines)).Value;
            // Lets the base class process the new token as well.
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        /// <summary>
        /// Paint.NET may call this several times, each time with its own slice of rois. One call
        /// draws only rois[startIndex] through rois[startIndex + length - 1].
        /// </summary>
        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // Each rectangle is handled on its own by RenderRI, which reads only the fields and
            // the environment.
            for (int i = startIndex; i < (startIndex + length); ++i)
            {
                Rectangle rect = rois[i];
                RenderRI(DstArgs.Surface, SrcArgs.Surface, rect);
            }
        }

        /// <summary>
        /// Draws the frame into one rectangle of dst. All geometry comes from the selection bounds,
        /// not from rect, so every call computes the same edges and the bands line up across
        /// rectangles.
        /// </summary>
        private void RenderRI(Surface dst, Surface src, Rectangle rect)
        {
            // selRegion is the exact selection shape and is tested per pixel. selection is its
            // bounding rectangle and sets the frame edges. For a non-rectangular selection the
            // frame follows the bounding box and is clipped wherever it leaves the shape.
            PdnRegion selRegion = EnvironmentParameters.GetSelection(src.Bounds);
            Rectangle selection = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();

            // These assignments write the fields themselves, so the changed widths remain until
            // OnSetRenderInfo reads the token again. Example: widths 10, 4 and 7 with WidthU on
            // become 10, 10 and 10.
            if (iWidthU == true)
            {
                iWidth2 = iWidth1;
                iWidth3 = iWidth1;
            }
            // Band 3 is drawn only by FR3 and FR4 (iChoice 5 and above). For the other styles its
            // width is set equal to band 2's.
            if (iChoice < 5) iWidth3 = iWidth2;
            // The x and y tested in the loops below are image coordinates; the corner diagonals
            // measure them from the selection's edges (lx1, ty1, rx1, by1).
            // Each side has five edges stepping inward: the selection edge, then margin, band 1,
            // band 2 and band 3. Example: Left = 0, Distance = 5 and all widths 10 give lx = 0, 5,
            // 15, 25, 35.
            int lx1 = selection.Left;
            int lx2 = lx1 + iDistance;
            int lx3 = lx2 + iWidth1;
            int lx4 = lx3 + iWidth2;
            int lx5 = lx4 + iWidth3;
            // Right and Bottom of a System.Drawing.Rectangle are exclusive, so rx1 and by1 lie one
            // past the last column and row. This is why strips test x < rx2 and outlines use rx2 -
            // 1. Example: Left 0, Width 100, Distance 5 and Width1 10 give rx2 95 and rx3 85, so
            // the right strip covers columns 85 to 94. Nothing keeps the left edges left of the
            // right ones, so on a narrow selection the strips overlap and the later test decides
            // the pixel.
            int rx1 = selection.Right;
            int rx2 = rx1 - iDistance;
            int rx3 = rx2 - iWidth1;
            int rx4 = rx3 - iWidth2;
            int rx5 = rx4 - iWidth3;
            int ty1 = selection.Top;
            int ty2 = ty1 + iDistance;
            int ty3 = ty2 + iWidth1;
            int ty4 = ty3 + iWidth2;
            int ty5 = ty4 + iWidth3;
            int by1 = selection.Bottom;
            int by2 = by1 - iDistance;
            int by3 = by2 - iWidth1;
            int by4 = by3 - iWidth2;
            int by5 = by4 - iWidth3;
            // The colours are read from the current palette on each call.
            ColorBgra PrimaryColor = EnvironmentParameters.PrimaryColor;
            ColorBgra SecondaryColor = EnvironmentParameters.SecondaryColor;
            // Invert swaps the colours before anything else reads them, so every style, the
            // average and the outline colour follow the swap.
            if (iInvert == true)
            {
                SecondaryColor = EnvironmentParameters.PrimaryColor;
                PrimaryColor = EnvironmentParameters.SecondaryColor;
            }
            // At 255 each colour keeps its own palette alpha; below 255 both colours get exactly
            // iAlpha. Example: Alpha 128 makes an opaque primary half transparent, and it also
            // raises a primary whose alpha was 50 to 128.
            if (iAlpha < 255)
            {
                SecondaryColor.A = (byte)iAlpha;
                PrimaryColor.A = (byte)iAlpha;
            }
            // MyColorR fills the single band of PC and SC, MyColorG fills the flat middle ring of
            // FR3 and FR4, and MyColorO draws the outlines.
            ColorBgra MyColorR = PrimaryColor;
            ColorBgra MyColorG = PrimaryColor;
            ColorBgra MyColorO = PrimaryColor;
            // Each channel is the mean of the two colours, truncated by the byte cast. Example:
            // primary R 200 and secondary R 51 give 251 / 2 = 125.5, stored as 125. Black and
            // white give 127 in every channel.
            MyColorG.R = (byte)(((float)PrimaryColor.R + (float)SecondaryColor.R) / 2);
            MyColorG.G = (byte)(((float)PrimaryColor.G + (float)SecondaryColor.G) / 2);
            MyColorG.B = (byte)(((float)PrimaryColor.B + (float)SecondaryColor.B) / 2);
            MyColorG.A = (byte)(((float)PrimaryColor.A + (float)SecondaryColor.A) / 2);
            // The outline colour is the complement of the mean in R, G and B. Its alpha stays the
            // primary's, not the mean's. Black and white give 255 - 127 = 128 grey.
            MyColorO.R = (byte)(255 - MyColorG.R);
            MyColorO.G = (byte)(255 - MyColorG.G);
            MyColorO.B = (byte)(255 - MyColorG.B);
            // SC differs from PC only in drawing its band with the secondary colour.
            if (iChoice == 1)
            {
                MyColorR = SecondaryColor;
            }
            // Every branch has the same shape. It starts from the source pixel, lets each strip
            // test that contains (x, y) overwrite it so the last match wins, draws any outlines
            // over everything, and stores the result.
            if (iChoice == 0 || iChoice == 1)
            {
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    for (int x = rect.Left; x < rect.Right; x++)
                    {
                        // Pixels outside the selection shape are not written at all.
                        if (selRegion.IsVisible((float)x, (float)y))
                        {
                            ColorBgra CurrentPixel = src[x, y];

                            // These are the four strips of band 1. The left and right strips span
                            // the full band height and the top and bottom span the full width, so
                            // each corner is painted twice with the same colour.
                            if (x >= lx2 && x < lx3 && y >= ty2 && y < by2) CurrentPixel = MyColorR;
                            if (x >= rx3 && x < rx2 && y >= ty2 && y < by2) CurrentPixel = MyColorR;
                            if (x >= lx2 && x < rx2 && y >= ty2 && y < ty3) CurrentPixel = MyColorR;
                            if (x >= lx2 && x < rx2 && y >= by3 && y < by2) CurrentPixel = MyColorR;
                            if (iLines == true)
                            {
                                // Draws one-pixel outlines on both edges of the band: the outer
                                // ring at lx2 and ty2, the inner at lx3 and ty3. The right and
                                // bottom outlines use rx - 1 and by - 1 because those edges are
                                // exclusive. With the earlier example the right outlines fall on
                                // columns 94 and 84.
                                if (x == lx2 || x == rx2 - 1) { if (y >= ty2 && y < by2) { CurrentPixel = MyColorO; } }
                                if (x == lx3 || x == rx3 - 1) { if (y >= ty3 && y < by3) { CurrentPixel = MyColorO; } }
                                if (y == ty2 || y == by2 - 1) { if (x >= lx2 && x < rx2) { CurrentPixel = MyColorO; } }
                                if (y == ty3 || y == by3 - 1) { if (x >= lx3 && x < rx3) { CurrentPixel = MyColorO; } }
                            }
                            // Pixels inside the selection but outside every strip keep their
                            // source value.
                            dst[x, y] = CurrentPixel;
                        }
                    }
                }
            }
            else if (iChoice == 2)
            {
                // BC draws band 1 in primary and band 2 just inside it in secondary. The two bands
                // do not overlap, because band 2 starts at lx3 and ty3, where band 1 ends.
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    for (int x = rect.Left; x < rect.Right; x++)
                    {
                        if (selRegion.IsVisible((float)x, (float)y))
                        {
                            ColorBgra CurrentPixel = src[x, y];

                            if (x >= lx2 && x < lx3 && y >= ty2 && y < by2) CurrentPixel = PrimaryColor;
                            if (x >= rx3 && x < rx2 && y >= ty2 && y < by2) CurrentPixel = PrimaryColor;
                            if (x >= lx2 && x < rx2 && y >= ty2 && y < ty3) CurrentPixel = PrimaryColor;
                            if (x >= lx2 && x < rx2 && y >= by3 && y < by2) CurrentPixel = PrimaryColor;
                            if (x >= lx3 && x < lx4 && y >= ty3 && y < by3) CurrentPixel = SecondaryColor;
                            if (x >= rx4 && x < rx3 && y >= ty3 && y < by3) CurrentPixel = SecondaryColor;
                            if (x >= lx3 && x < rx3 && y >= ty3 && y < ty4) CurrentPixel = SecondaryColor;
                            if (x >= lx3 && x < rx3 && y >= by4 && y < by3) CurrentPixel = SecondaryColor;
                            if (iLines == true)
                            {
                                if (x == lx2 || x == rx2 - 1) { if (y >= ty2 && y < by2) { CurrentPixel = MyColorO; } }
                                if (x == lx3 || x == rx3 - 1) { if (y >= ty3 && y < by3) { CurrentPixel = MyColorO; } }
                                // A third outline ring at edge 4 marks the inner edge of band 2.
                                if (x == lx4 || x == rx4 - 1) { if (y >= ty4 && y < by4) { CurrentPixel = MyColorO; } }
                                if (y == ty2 || y == by2 - 1) { if (x >= lx2 && x < rx2) { CurrentPixel = MyColorO; } }
                                if (y == ty3 || y == by3 - 1) { if (x >= lx3 && x < rx3) { CurrentPixel = MyColorO; } }
                                if (y == ty4 || y == by4 - 1) { if (x >= lx4 && x < rx4) { CurrentPixel = MyColorO; } }
                            }
                            dst[x, y] = CurrentPixel;
                        }
                    }
                }
            }
            else if (iChoice == 3)
            {
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    for (int x = rect.Left; x < rect.Right; x++)
                    {
                        if (selRegion.IsVisible((float)x, (float)y))
                        {
                            ColorBgra CurrentPixel = src[x, y];

                            // FR1 splits each band's side strips along a diagonal, giving the
                            // two-tone bevel. The inner band uses the opposite
                            // colours, so the two rings look reversed against each other.
                            if (x >= lx2 && x < lx3 && y >= ty2 && y < by2) { if (x - lx1 <= y - ty1) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            // The right and bottom strips mirror the diagonal test by measuring
                            // from rx1 and by1 instead of from lx1 and ty1.
                            if (x >= rx3 && x < rx2 && y >= ty2 && y < by2) { if (rx1 - x <= by1 - y) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            // The outer top and bottom strips run only from lx3 to rx3. This
                            // leaves the corner squares to the left and right strips, whose
                            // diagonal tests then set the corner colours.
                            if (x >= lx3 && x < rx3 && y >= ty2 && y < ty3) { if (rx1 - x < y - ty1) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            if (x >= lx3 && x < rx3 && y >= by3 && y < by2) { if (x - lx1 < by1 - y) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            // The inner band repeats the outer diagonals with the colours swapped.
                            // Example for the outer left strip with Left 0, Top 0, Distance 5 and
                            // Width1 10 (columns 5 to 14): pixel (10, 8) has 10 > 8 and takes
                            // primary, while (10, 20) has 10 <= 20 and takes secondary.
                            if (x >= lx3 && x < lx4 && y >= ty3 && y < by3) { if (x - lx1 <= y - ty1) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            if (x >= rx4 && x < rx3 && y >= ty3 && y < by3) { if (rx1 - x <= by1 - y) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            // The inner top and bottom strips run from lx4 to rx4, again leaving
                            // band 2's corners to its side strips.
                            if (x >= lx4 && x < rx4 && y >= ty3 && y < ty4) { if (rx1 - x < y - ty1) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            if (x >= lx4 && x < rx4 && y >= by4 && y < by3) { if (x - lx1 < by1 - y) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            if (iLines == true)
                            {
                                if (x == lx2 || x == rx2 - 1) { if (y >= ty2 && y < by2) { CurrentPixel = MyColorO; } }
                                if (x == lx3 || x == rx3 - 1) { if (y >= ty3 && y < by3) { CurrentPixel = MyColorO; } }
                                if (x == lx4 || x == rx4 - 1) { if (y >= ty4 && y < by4) { CurrentPixel = MyColorO; } }
                                if (y == ty2 || y == by2 - 1) { if (x >= lx2 && x < rx2) { CurrentPixel = MyColorO; } }
                                if (y == ty3 || y == by3 - 1) { if (x >= lx3 && x < rx3) { CurrentPixel = MyColorO; } }
                                if (y == ty4 || y == by4 - 1) { if (x >= lx4 && x < rx4) { CurrentPixel = MyColorO; } }
                            }
                            dst[x, y] = CurrentPixel;
                        }
                    }
                }

            }
            else if (iChoice == 4)
            {
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    for (int x = rect.Left; x < rect.Right; x++)
                    {
                        if (selRegion.IsVisible((float)x, (float)y))
                        {
                            ColorBgra CurrentPixel = src[x, y];

                            // FR2 adds a second condition to the left strip (x - lx1 < by1 - y), so the
                            // split changes at both the top and the bottom corner. All four
                            // corners of each ring get a diagonal.
                            if (x >= lx2 && x < lx3 && y >= ty2 && y < by2) { if (x - lx1 <= y - ty1 && x - lx1 < by1 - y) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            // The right strip mirrors the left. The extra - 1 in rx1 - x - 1 makes
                            // the last column, x = rx1 - 1, count as distance 0 from the right
                            // edge, matching x - lx1 = 0 on the left.
                            if (x >= rx3 && x < rx2 && y >= ty2 && y < by2) { if (rx1 - x <= by1 - y && rx1 - x - 1 <= y - ty1) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            // The outer top and bottom strips are flat primary; the inner ones
                            // below are flat secondary.
                            if (x >= lx3 && x < rx3 && y >= ty2 && y < ty3) CurrentPixel = PrimaryColor;
                            if (x >= lx3 && x < rx3 && y >= by3 && y < by2) CurrentPixel = PrimaryColor;
                            // The inner side strips use the same two diagonals with the colours
                            // swapped. Example for the outer left strip with a 0 to 100 selection,
                            // Distance 5 and Width1 10: (10, 50) passes both tests and is
                            // secondary, while (10, 92) has by1 - y = 8, fails 10 < 8 and is
                            // primary, so the strip is primary at both ends.
                            if (x >= lx3 && x < lx4 && y >= ty3 && y < by3) { if (x - lx1 <= y - ty1 && x - lx1 < by1 - y) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            if (x >= rx4 && x < rx3 && y >= ty3 && y < by3) { if (rx1 - x <= by1 - y && rx1 - x - 1 <= y - ty1) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            if (x >= lx4 && x < rx4 && y >= ty3 && y < ty4) CurrentPixel = SecondaryColor;
                            if (x >= lx4 && x < rx4 && y >= by4 && y < by3) CurrentPixel = SecondaryColor;
                            if (iLines == true)
                            {
                                if (x == lx2 || x == rx2 - 1) { if (y >= ty2 && y < by2) { CurrentPixel = MyColorO; } }
                                if (x == lx3 || x == rx3 - 1) { if (y >= ty3 && y < by3) { CurrentPixel = MyColorO; } }
                                if (x == lx4 || x == rx4 - 1) { if (y >= ty4 && y < by4) { CurrentPixel = MyColorO; } }
                                if (y == ty2 || y == by2 - 1) { if (x >= lx2 && x < rx2) { CurrentPixel = MyColorO; } }
                                if (y == ty3 || y == by3 - 1) { if (x >= lx3 && x < rx3) { CurrentPixel = MyColorO; } }
                                if (y == ty4 || y == by4 - 1) { if (x >= lx4 && x < rx4) { CurrentPixel = MyColorO; } }
                            }
                            dst[x, y] = CurrentPixel;
                        }
                    }
                }

            }
            else if (iChoice == 5)
            {
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    for (int x = rect.Left; x < rect.Right; x++)
                    {
                        if (selRegion.IsVisible((float)x, (float)y))
                        {
                            // Example for the outer left strip below, with a 0 to 100 selection,
                            // Distance 5 and Width1 10: (10, 8) meets 10 > 8 and is secondary, and
                            // (10, 50) meets 10 < 50 and is secondary. Pixel (10, 92) fails both
                            // 10 > 92 and 10 < 8, so only the bottom end of this strip turns
                            // primary.
                            ColorBgra CurrentPixel = src[x, y];

                            // FR3 uses three rings. The outer and inner rings are bevelled, and
                            // the middle ring is a flat band of the averaged colour.
                            if (x >= lx2 && x < lx3 && y >= ty2 && y < by2) { if (x - lx1 > y - ty1 || x - lx1 < by1 - y) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            // The right strip turns secondary only where both tests fail, near its
                            // top end. Example with Right 100: at x = 90, y = 8, both 10 > 92 and
                            // 9 <= 8 are false, giving secondary; at y = 50, 9 <= 50 holds, giving
                            // primary.
                            if (x >= rx3 && x < rx2 && y >= ty2 && y < by2) { if (rx1 - x > by1 - y || rx1 - x - 1 <= y - ty1) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            // In FR3 the outer top strip is secondary and the outer bottom strip
                            // is primary. The inner ring swaps these.
                            if (x >= lx3 && x < rx3 && y >= ty2 && y < ty3) CurrentPixel = SecondaryColor;
                            if (x >= lx3 && x < rx3 && y >= by3 && y < by2) CurrentPixel = PrimaryColor;
                            // Band 2 is a flat ring of the averaged colour. Its strips start at
                            // lx3 and ty3, so they lie entirely inside band 1.
                            if (x >= lx3 && x < lx4 && y >= ty3 && y < by3) CurrentPixel = MyColorG;
                            if (x >= rx4 && x < rx3 && y >= ty3 && y < by3) CurrentPixel = MyColorG;
                            if (x >= lx3 && x < rx3 && y >= ty3 && y < ty4) CurrentPixel = MyColorG;
                            if (x >= lx3 && x < rx3 && y >= by4 && y < by3) CurrentPixel = MyColorG;
                            // Band 3 repeats band 1's diagonal tests, still measured from the
                            // selection edges rather than from the band's own edges, with the
                            // colours swapped.
                            if (x >= lx4 && x < lx5 && y >= ty4 && y < by4) { if (x - lx1 > y - ty1 || x - lx1 < by1 - y) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            if (x >= rx5 && x < rx4 && y >= ty4 && y < by4) { if (rx1 - x > by1 - y || rx1 - x - 1 <= y - ty1) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            // The inner top is primary and the inner bottom secondary, the
                            // opposite of the outer ring.
                            if (x >= lx5 && x < rx5 && y >= ty4 && y < ty5) CurrentPixel = PrimaryColor;
                            if (x >= lx5 && x < rx5 && y >= by5 && y < by4) CurrentPixel = SecondaryColor;
                            if (iLines == true)
                            {
                                if (x == lx2 || x == rx2 - 1) { if (y >= ty2 && y < by2) { CurrentPixel = MyColorO; } }
                                if (x == lx3 || x == rx3 - 1) { if (y >= ty3 && y < by3) { CurrentPixel = MyColorO; } }
                                if (x == lx4 || x == rx4 - 1) { if (y >= ty4 && y < by4) { CurrentPixel = MyColorO; } }
                                // With three bands there are four outline rings, at edges 2, 3, 4
                                // and 5.
                                if (x == lx5 || x == rx5 - 1) { if (y >= ty5 && y < by5) { CurrentPixel = MyColorO; } }
                                if (y == ty2 || y == by2 - 1) { if (x >= lx2 && x < rx2) { CurrentPixel = MyColorO; } }
                                if (y == ty3 || y == by3 - 1) { if (x >= lx3 && x < rx3) { CurrentPixel = MyColorO; } }
                                if (y == ty4 || y == by4 - 1) { if (x >= lx4 && x < rx4) { CurrentPixel = MyColorO; } }
                                if (y == ty5 || y == by5 - 1) { if (x >= lx5 && x < rx5) { CurrentPixel = MyColorO; } }
                            }
                            dst[x, y] = CurrentPixel;
                        }
                    }
                }
            }
            else
            {
                // This branch handles FR4 and any iChoice above 6. It puts the FR2 four-corner
                // tests on the outer and inner rings around a flat middle ring of the averaged
                // colour.
                for (int y = rect.Top; y < rect.Bottom; y++)
                {
                    for (int x = rect.Left; x < rect.Right; x++)
                    {
                        if (selRegion.IsVisible((float)x, (float)y))
                        {
                            ColorBgra CurrentPixel = src[x, y];

                            if (x >= lx2 && x < lx3 && y >= ty2 && y < by2) { if (x - lx1 <= y - ty1 && x - lx1 < by1 - y) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            if (x >= rx3 && x < rx2 && y >= ty2 && y < by2) { if (rx1 - x <= by1 - y && rx1 - x - 1 <= y - ty1) { CurrentPixel = SecondaryColor; } else { CurrentPixel = PrimaryColor; } }
                            // The outer top and bottom strips are flat primary and the inner ones
                            // flat secondary, as in FR2.
                            if (x >= lx3 && x < rx3 && y >= ty2 && y < ty3) CurrentPixel = PrimaryColor;
                            if (x >= lx3 && x < rx3 && y >= by3 && y < by2) CurrentPixel = PrimaryColor;
                            if (x >= lx3 && x < lx4 && y >= ty3 && y < by3) CurrentPixel = MyColorG;
                            if (x >= rx4 && x < rx3 && y >= ty3 && y < by3) CurrentPixel = MyColorG;
                            if (x >= lx3 && x < rx3 && y >= ty3 && y < ty4) CurrentPixel = MyColorG;
                            if (x >= lx3 && x < rx3 && y >= by4 && y < by3) CurrentPixel = MyColorG;
                            // The inner ring swaps colours against the outer ring's four-corner
                            // split, so each corner shows the reversed pair.
                            if (x >= lx4 && x < lx5 && y >= ty4 && y < by4) { if (x - lx1 <= y - ty1 && x - lx1 < by1 - y) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            if (x >= rx5 && x < rx4 && y >= ty4 && y < by4) { if (rx1 - x <= by1 - y && rx1 - x - 1 <= y - ty1) { CurrentPixel = PrimaryColor; } else { CurrentPixel = SecondaryColor; } }
                            // Both inner top and bottom are secondary here, unlike FR3, where the
                            // inner top and bottom differ.
                            if (x >= lx5 && x < rx5 && y >= ty4 && y < ty5) CurrentPixel = SecondaryColor;
                            if (x >= lx5 && x < rx5 && y >= by5 && y < by4) CurrentPixel = SecondaryColor;
                            if (iLines == true)
                            {
                                if (x == lx2 || x == rx2 - 1) { if (y >= ty2 && y < by2) { CurrentPixel = MyColorO; } }
                                if (x == lx3 || x == rx3 - 1) { if (y >= ty3 && y < by3) { CurrentPixel = MyColorO; } }
                                if (x == lx4 || x == rx4 - 1) { if (y >= ty4 && y < by4) { CurrentPixel = MyColorO; } }
                                if (x == lx5 || x == rx5 - 1) { if (y >= ty5 && y < by5) { CurrentPixel = MyColorO; } }
                                if (y == ty2 || y == by2 - 1) { if (x >= lx2 && x < rx2) { CurrentPixel = MyColorO; } }
                                if (y == ty3 || y == by3 - 1) { if (x >= lx3 && x < rx3) { CurrentPixel = MyColorO; } }
                                if (y == ty4 || y == by4 - 1) { if (x >= lx4 && x < rx4) { CurrentPixel = MyColorO; } }
                                if (y == ty5 || y == by5 - 1) { if (x >= lx5 && x < rx5) { CurrentPixel = MyColorO; } }
                            }
                            dst[x, y] = CurrentPixel;
                        }
                    }
                }
            }

        }

    }
}
