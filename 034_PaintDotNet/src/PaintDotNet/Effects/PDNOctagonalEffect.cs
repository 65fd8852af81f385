/*
 * Maps the image through a polygon region of 4 or 8 control points, each pairing a position and a
 * texture coordinate given as fractions of the image. The config token holds those points and
 * builds an EOPolyRgn2D from them. Render scales that region to the source size and tests each
 * pixel. Pixels outside the region become transparent; pixels inside keep the source (matte) or
 * sample it at the texture coordinate IsPointIn returns. Their alpha can also be scaled by a
 * feather weight.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using PaintDotNet;

namespace PaintDotNet.Effects
{
    internal class PDNOctagonal
        : Effect
    {
        public PDNOctagonal()
            : base("Octagonal/quad reshape/matte",
                   null,
                   null,
                   EffectFlags.Configurable)
        {
        }
        public override EffectConfigDialog CreateConfigDialog()
        {
            return new PDNOctagonalConfigDialog();
        }

        /// <summary>
        /// Same mapping as the dialog's preview, at full size: matte keeps the source inside the
        /// region, reshape reads the source at the texture coordinate, outside is transparent.
        /// </summary>
        public unsafe override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            PDNOctagonalConfigToken token = (PDNOctagonalConfigToken)parameters;
            Surface dst = dstArgs.Surface;
            Surface src = srcArgs.Surface;

            // The region caches its last scan line, so this call gets its own copy in pixels.
            EOPolyRgn2D rgn = new EOPolyRgn2D(token.BuildRegion(), src.Width, src.Height);

            EOPolyRgn2D.Vertex surfv = new EOPolyRgn2D.Vertex();
            EOVector2D v = new EOVector2D();
            // Texture coordinates from 0 to 1 are scaled to the last pixel index and truncated;
            // with width 101, a texc.x of 0.5 reads column 50.
            float wLast = src.Width - 1;
            float hLast = src.Height - 1;

            // Only the rectangles from startIndex through startIndex + length − 1 are rendered.
            for (int ri = startIndex; ri < startIndex + length; ++ri)
            {
                Rectangle roi = rois[ri];
                for (int y = roi.Top; y < roi.Bottom; ++y)
                {
                    ColorBgra* dstPtr = dst.GetPointAddress(roi.Left, y);
                    for (int x = roi.Left; x < roi.Right; ++x, ++dstPtr)
                    {
                        v.Set(x, y);
                        // IsPointIn also fills surfv, whose texture coordinate is used below when
                        // matte is off.
                        if (!rgn.IsPointIn(v, ref surfv))
                        {
                            *dstPtr = ColorBgra.FromBgra(0, 0, 0, 0);
                            continue;
                        }

                        ColorBgra c;
                        if (token.Matte) c = src.GetPoint(x, y);
                        else c = src.GetPoint((int)(surfv.texc.x * wLast), (int)(surfv.texc.y * hLast));

                        // The alpha is multiplied by the region's feather weight for this pixel,
                        // and the cast truncates the result.
                        if (token.Feather)
                            c.A = (byte)(c.A * rgn.GetPointFeatherWeight(v, token.FeatherRadius));

                        *dstPtr = c;
                    }
                }
            }
        }
    }

    /// <summary>
    /// verts and tcoords are parallel arrays of equal length, both in fractions of the image. prgn
    /// is the region object that BuildRegion refills.
    /// </summary>
    public class PDNOctagonalConfigToken : EffectConfigToken
    {
        public EOVector2D[] verts;
        public EOVector2D[] tcoords;
        public EOPolyRgn2D prgn;
        public bool Matte;
        public bool Feather;
        public float FeatherRadius;
        /// <summary>
        /// Defaults to matte mode with feathering off and a 10-pixel feather radius, then builds
        /// the control points.
        /// </summary>
        public PDNOctagonalConfigToken(int controlPoints)
        {
            Matte = true;			// Do by default
            Feather = false;		// Don't feather
            FeatherRadius = 10;		// feather over 10 pixel radius

            Reinit(controlPoints);

        }

        /// <summary>
        /// Each vector is newly constructed and the region is copied through its own copy
        /// constructor, so changing a clone's points leaves the source token alone.
        /// </summary>
        protected PDNOctagonalConfigToken(PDNOctagonalConfigToken copyMe)
        {
            int size = copyMe.verts.Length;

            prgn = new EOPolyRgn2D(copyMe.prgn);
            verts = new EOVector2D[size];
            tcoords = new EOVector2D[size];

            Matte = copyMe.Matte;
            Feather = copyMe.Feather;
            FeatherRadius = copyMe.FeatherRadius;

            for (int i = 0; i < copyMe.verts.Length; i++)
            {
                verts[i] = new EOVector2D(copyMe.verts[i]);
                tcoords[i] = new EOVector2D(copyMe.tcoords[i]);
            }

        }
        /// <summary>
        /// Clears the token's own prgn, refills it from verts and tcoords in order, and returns
        /// that same object. Render then wraps it in a new region sized to the image.
        /// </summary>
        public EOPolyRgn2D BuildRegion()
        {
            int i;
            int size= verts.Length;
            prgn.Clear();
            for (i = 0; i < size; i++)
            {
                prgn.AddVertex(verts[i], tcoords[i]);
            }
            return prgn;
        }
        public override object Clone()
        {
            return new PDNOctagonalConfigToken(this);
        }

        /// <summary>
        /// A count of 4 gives the corners of the unit square. Any other count fills eight entries,
        /// so the arrays must hold at least eight.
        /// </summary>
        public void Reinit(int controlPoints)
        {
            prgn = new EOPolyRgn2D();
            verts = new EOVector2D[controlPoints];
            tcoords = new EOVector2D[controlPoints];

            // The texture coordinates start equal to the positions.
            if (controlPoints == 4)
            {
                verts[0] = new EOVector2D(0, 0);
                verts[1] = new EOVector2D(1, 0);
                verts[2] = new EOVector2D(1, 1);
                verts[3] = new EOVector2D(0, 1);

                tcoords[0] = new EOVector2D(0, 0);
                tcoords[1] = new EOVector2D(1, 0);
                tcoords[2] = new EOVector2D(1, 1);
                tcoords[3] = new EOVector2D(0, 1);
                return;
            }

            
            // The eight points run around the unit square in image coordinates (y downward):
            // top-left, top middle, top-right, right middle, bottom-right, bottom middle,
            // bottom-left, left middle.
            verts[0] = new EOVector2D(0, 0);				// OctC
            verts[1] = new EOVector2D(0.5f, 0);
            verts[2] = new EOVector2D(1, 0);
            verts[3] = new EOVector2D(1, 0.5f);
            verts[4] = new EOVector2D(1, 1);
            verts[5] = new EOVector2D(0.5f, 1);
            verts[6] = new EOVector2D(0, 1);
            verts[7] = new EOVector2D(0, 0.5f);


            tcoords[0] = new EOVector2D(0, 0);			// OctC
            tcoords[1] = new EOVector2D(0.5f, 0);
            tcoords[2] = new EOVector2D(1, 0);
            tcoords[3] = new EOVector2D(1, 0.5f);
            tcoords[4] = new EOVector2D(1, 1);
            tcoords[5] = new EOVector2D(0.5f, 1);
            tcoords[6] = new EOVector2D(0, 1);
            tcoords[7] = new EOVector2D(0, 0.5f);
            
        }


    }
}
