/*
 * Renders a grid of lines, a checkerboard or a field of dots over the current selection as a
 * Paint.NET effect, using the primary and secondary colours for the pattern and the background.
 * Render reads all its settings from the config token and works out the line width and pattern
 * offsets from the selection bounds. It then walks each rectangle of interest row by row and
 * decides for each pixel whether it falls on the pattern. Pattern pixels get the line colour;
 * other pixels get the background colour unless the source is kept. Alpha-only mode changes
 * transparency alone.
 */
using System;
using System.Drawing;
using PaintDotNet.Effects;
using PaintDotNet;

namespace GridMaker
{
    public class EffectPlugin
        : Effect
    {
        public static string StaticSubMenuName
        {
            get { return SubmenuNames.Render; }
        }

        public static string StaticName
        {
            get { return "Grid/CheckerBoard Maker "; }
        }

        /// <summary>
        /// Builds a new Bitmap from the embedded resource located through this type each time the
        /// property is read.
        /// </summary>
        public static Bitmap StaticIcon
        {
            get { return new Bitmap(typeof(EffectPlugin), "EffectPluginIcon.png"); }
        }

        /// <summary>
        /// Passes the static name, icon and submenu to the base class; the Configurable flag makes
        /// Paint.NET show the dialog from CreateConfigDialog before rendering.
        /// </summary>
        public EffectPlugin()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            return new EffectPluginConfigDialog();
        }

        /// <summary>
        /// Works only on rois[startIndex] through rois[startIndex + length - 1], so several calls
        /// can split one rendering job. GridStepX and GridStepY must be non-zero, because both are
        /// divided by below.
        /// </summary>
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            EffectPluginConfigToken token = (EffectPluginConfigToken)parameters;

            int stepX = token.GridStepX;
            int stepY = token.GridStepY;
            bool keepAlpha = token.Alpha;
            bool keepBG = token.KeepBG;
            bool invert = token.Invert;
            bool useWidth = token.UseBrushWidth;
            bool useVariation = token.UseVariation;
            bool linked = token.Linked;
            int type = token.Type;
            int start = token.DrawMode;

            EffectEnvironmentParameters env = base.EnvironmentParameters;
            // dx and dy are the selection's width and height, and midX and midY are its centre;
            // the draw modes anchor the pattern to these values.
            Rectangle selection = env.GetSelection(srcArgs.Surface.Bounds).GetBoundsInt();

            int dx = (selection.Right - selection.Left);
            int dy = (selection.Bottom - selection.Top);
            int midX = ((selection.Right - selection.Left) / 2) + selection.Left;
            int midY = ((selection.Bottom - selection.Top) / 2) + selection.Top;

            ColorBgra RGBA, RGBB, RGBC, lineColor, backColor;
            bool LineOrNot = false;

            float lineWidth = env.BrushWidth;
            // Without the brush-width option, lines are one pixel wide; the checkerboard (type 1)
            // ignores width entirely, which also keeps width out of its offsets.
            if (!useWidth) lineWidth = 1;

            if (type == 1) lineWidth = 0;
            // Invert swaps which palette colour draws the pattern and which one fills the rest.
            if (invert == true) 
            {
                lineColor = env.SecondaryColor;
                backColor = env.PrimaryColor;
            }
            else 
            {
                lineColor = env.PrimaryColor;
                backColor = env.SecondaryColor;
            }

            for (int ri = startIndex; ri < (startIndex + length); ++ri)
            {
                Rectangle rect = rois[ri];

                // Copies the source into the rectangle before the pattern pass writes each pixel
                // again.
                for (int y = rect.Top; y < rect.Bottom; ++y)
                {
                    for (int x = rect.Left; x < rect.Right; ++x)
                    {
                        dstArgs.Surface[x, y] = srcArgs.Surface[x, y];
                    }
                }


                for (int y = rect.Top; y < rect.Bottom; ++y)
                {
                    // Three-sample window along the row: RGBA is the oldest, RGBB the previous and
                    // RGBC the current sample, and every slot starts at the background colour.
                    RGBB = backColor;
                    RGBA = backColor;
                    RGBC = backColor;

                    int mySampleW = 0;
                    int addy = 0;
                    int addy2 = 0;

                    // Vertical offsets per draw mode: 0 anchors the pattern to the selection's
                    // height, 1 to its centre, 2 to the centre shifted by half a step, and 3 to
                    // the image origin with no shift. addy includes the line width and is used for
                    // lines and checks; addy2 leaves the width out and is used for dots.
                    switch (start)
                    {

                        case 0: 
                            addy = (int)(-(dy - lineWidth - stepY)); 
                            addy2 = -(dy - stepY);
                            break;
                        case 1: 
                            addy = -(int)(midY - lineWidth/2); 
                            addy2 = -midY;
                            break;
                        case 2: 
                            addy = -(int)(midY - lineWidth/2 - stepY/2f); 
                            addy2 = -(int)(midY - stepY/2f);
                            break;
                        case 3: 
                            break;

                    }

                    for (int x = rect.Left; x < rect.Right; ++x)
                    {
                        int modX = 0;
                        int dotModX = 0;



                        // Makes the same choice for columns; for example, mode 1 with midX 50 and
                        // lineWidth 1 gives modX = -(int)49.5 = -49, so the first vertical line
                        // lands at x = 49.
                        switch (start)
                        {

                            case 0: 
                                modX = -(int)(dx - lineWidth - stepX); 
                                dotModX = -(dx - stepX); 
                                break;

                            case 1: 
                                modX = -(int)(midX - lineWidth/2); 
                                dotModX = -midX; 
                                break;

                            case 2: 
                                modX = -(int)(midX - lineWidth/2 - stepX/2f); 
                                dotModX = -(int)(midX - stepX/2f); 
                                break; 

                            case 3: 
                                break;

                        }



                        // Adds a whole multiple of the step before integer division and remainder,
                        // so a sum with a negative offset stays non-negative as long as the offset
                        // is no more negative than maxX; C# truncates toward zero, which would
                        // otherwise break the band alternation around zero.
                        int maxX = (dx / stepX + 2) * stepX;
                        int maxY = (dy / stepY + 2) * stepY;
                        // Shifts the window one pixel to the right before sampling the new current
                        // pixel.
                        RGBA = RGBB;
                        RGBB = RGBC;
                        RGBC = srcArgs.Surface.GetBilinearSample((float)x, (float)y);
                        ColorBgra sample = RGBC;

                        // Counts how many samples in the window are real, up to 2. mySampleW is
                        // reset on every row, so it is 1 on the row's first pixel and 2 after.
                        if (mySampleW < 2)
                        {
                            mySampleW++;
                        }

                        LineOrNot = false;

                        switch (type)
                        {
                            case 0: 
                                LineOrNot = false;
                                // Grid: a pixel is on a line if any of the lineWidth positions
                                // ending at it is a multiple of the step; with no offset, stepX 10
                                // and width 3, columns 10, 11 and 12 are line pixels. A negative
                                // remainder is still 0 on multiples, so the test works on both
                                // sides of zero.
                                for (int i = 0; i < lineWidth; i++)
                                {
                                    if ((x + modX - i) % stepX == 0 || (y + addy - i) % stepY == 0) LineOrNot = true;
                                }
                                break;
                            case 1: 
                                // Checkerboard: the pixel takes the line colour when its column
                                // band index and row band index are both even or both odd; with
                                // step 10, maxX and maxY 120 and no offsets, pixel (5, 5) gives
                                // 125 / 10 = 12 for both, so it is a pattern cell.
                                LineOrNot = true; 
                                if ((maxX + x + modX) / stepX % 2 == 0) LineOrNot = false;
                                if ((maxY + y + addy) / stepY % 2 == 0) LineOrNot = !LineOrNot;
                                break;
                            case 2: 
                                LineOrNot = false;
                                // Dots: without variation the radius is half the step, which
                                // centres the dot in each cell; with variation the radius is the
                                // window's averaged brightness (0 to just under 1) times the step,
                                // divided by 1.5.
                                float vary1 = 1;
                                float vary2 = 2;
                                if (useVariation)
                                {
                                    vary1 = RGBC.R + RGBC.G + RGBC.B;
                                    if (mySampleW > 1)
                                    {
                                        vary1 = vary1 + RGBB.R + RGBB.G + RGBB.B;
                                    }
                                    if (mySampleW > 2)
                                    {
                                        vary1 = vary1 + RGBA.R + RGBA.G + RGBA.B;
                                    }
                                    vary1 = vary1 / (mySampleW * 3 * 256);
                                    vary2 = 1.5f;
                                }
                                float myCircleR = vary1 * stepX / vary2;
                                float myCircleR2 = vary1 * stepY / vary2;
                                // Measures the distance from the pixel's position in the cell to
                                // the point (myCircleR, myCircleR2); the pixel is inside the dot
                                // if the rounded distance is below both radii minus half the line
                                // width. With step 10, radius 5 and width 1, cell position (9, 5)
                                // is 4 away and is drawn, while (0, 5) is 5 away and is not.
                                float distance1 = (maxX + x + dotModX) % stepX - myCircleR;
                                float distance2 = (maxY + y + addy2) % stepY - myCircleR2;
                                int roundedDistance = (int)(0.5 + Math.Sqrt(distance1 * distance1 + distance2 * distance2));
                                if (roundedDistance < (myCircleR - lineWidth / 2) && roundedDistance < (myCircleR2 - lineWidth / 2)) 
                                {
                                    LineOrNot = true;
                                }
                                break;
                        }

                        if (LineOrNot == true)
                        {
                            // Alpha mode keeps the source RGB and takes only the colour's alpha,
                            // so the pattern shows up as transparency.
                            if (!keepAlpha) 
                            { 
                                RGBC.R = lineColor.R; 
                                RGBC.G = lineColor.G; 
                                RGBC.B = lineColor.B; 
                            }
                            RGBC.A = lineColor.A;
                        }
                        else if (!keepBG) 
                        {
                            // Reached only when the background is not kept; with KeepBG set,
                            // non-pattern pixels stay as sampled.
                            if (!keepAlpha)
                            {
                                RGBC.R = backColor.R;
                                RGBC.G = backColor.G;
                                RGBC.B = backColor.B;
                            }
                            RGBC.A = backColor.A;
                        }

                        dstArgs.Surface[x, y] = RGBC;
                        // The window goes on with the source sample, not the colour painted here.
                        RGBC = sample;

                    }
                }
            }
        }
    }
}
