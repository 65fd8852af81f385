/*
 * Base classes for whole-bitmap operations that run plane by plane from SrcBitmap into DstBitmap.
 * Apply gives DstBitmap the source's plane count and gamma, then calls ApplyToPlane once per
 * plane. When SrcBitmap is null, the operation runs in place: the destination's planes are first
 * moved into a temporary source. The resize classes fill each destination plane by pasting the
 * source once, repeatedly, or alternating with mirrored and flipped copies.
 */
using System;
using System.Linq;
using IxriVia.Mathematics.LinearAlgebra;

namespace IxriVia.ImageProcessing.Operations
{
    public class BitmapOperation
    {
        public PlanarBitmap SrcBitmap;
        public PlanarBitmap DstBitmap;

        public virtual void SourceChanged()
        {
        }

        protected PlanarBitmap GetSource()
        {
            if (SrcBitmap != null)
                return SrcBitmap;
            else
                return DstBitmap;
        }

        protected virtual void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The default forwards to the two-argument overload, whose base version throws
        /// NotSupportedException, so a subclass must override one of them.
        /// </summary>
        protected virtual void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane, int planeIndex)
        {
            this.ApplyToPlane(srcPlane, dstPlane);
        }

        public virtual void Apply()
        {
            // In the in-place case, TakeOver moves the planes out of DstBitmap and leaves it with
            // none, so the New call below allocates fresh empty planes for the results.
            bool tempSource = SrcBitmap == null;
            if (tempSource)
            {
                SrcBitmap = new PlanarBitmap();
                SrcBitmap.TakeOver(DstBitmap);
            }

            try
            {
                DstBitmap.New(SrcBitmap.Planes.Count(), SrcBitmap.Gamma);
                for (int p = 0; p < SrcBitmap.Planes.Count(); p++)
                    this.ApplyToPlane(SrcBitmap.Planes[p], DstBitmap.Planes[p], p);
            }
            finally {
                if (tempSource)
                    SrcBitmap = null;
            }
        }
    }

    public abstract class AbstractResizeOperation : BitmapOperation 
    {
        public int NewWidth;
        public int NewHeight;


        public override void Apply()
        {
            if (NewWidth < 1 || NewHeight < 1)
                throw new Exception("Invalid size");
            base.Apply();
        }

    }

    public class ResizeCanvasOperation: AbstractResizeOperation
    {
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            // New zero-fills only when it reallocates, so on a freshly created plane any area
            // beyond the source stays 0.
            dstPlane.New(NewWidth, NewHeight);
            dstPlane.Paste(srcPlane, 0, 0);
        }

        public void Apply(BitmapPlane SrcPlane, BitmapPlane DstPlane)
        {
            ApplyToPlane(SrcPlane, DstPlane);
        }
    }


    /// <summary>
    /// Crops and repeats original image
    /// </summary>
    public class ResizeDuplicationOperation : ResizeCanvasOperation 
    {
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            dstPlane.New(NewWidth, NewHeight);
            // Tiles from the top-left corner in source-sized steps while Paste clips the last row
            // and column. A 100-wide source in a 250-wide result lands at 0, 100 and 200, and the
            // last copy is 50 columns wide.
            for (int y = 0; y < NewHeight; y += srcPlane.Height)
                for (int x = 0; x < NewWidth; x += srcPlane.Width)
                    dstPlane.Paste(srcPlane, x, y);
        }
    }

    /// <summary>
    /// Mirrors original image if enlarged, crops and pastes
    /// </summary>
    public class ResizeDuplicationMirrorOperation : ResizeCanvasOperation
    {
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            // tiles[x, y] holds the variant for even or odd tile columns and rows. The extra
            // variants are built only when the result grows in that direction, and only then do
            // the loops below reach them.
            BitmapPlane[,] tiles = new BitmapPlane[2, 2];
            tiles[0, 0] = srcPlane;
            if (NewWidth > srcPlane.Width)
            {
                tiles[1, 0] = new BitmapPlane();
                MirrorOperation.Apply(tiles[0, 0], tiles[1, 0]);
            }
            if (NewHeight > srcPlane.Height)
            {
                tiles[0, 1] = new BitmapPlane();
                FlipOperation.Apply(tiles[0, 0], tiles[0, 1]);
                if (NewWidth > srcPlane.Width)
                {
                    tiles[1, 1] = new BitmapPlane();
                    FlipOperation.Apply(tiles[1, 0], tiles[1, 1]);
                }
            }
            dstPlane.New(NewWidth, NewHeight);
            int top = 0;
            int yi = 0;
            while (top < NewHeight)
            {
                int left = 0;
                int xi = 0;
                while (left < NewWidth)
                {
                    dstPlane.Paste(tiles[xi, yi], left, top);
                    left += srcPlane.Width;
                    // Columns alternate between the original and its MirrorOperation copy: for
                    // width 100 and NewWidth 250, the tiles at 0, 100 and 200 use the original,
                    // mirrored and original variants.
                    xi = (xi + 1) % 2;
                }
                top += srcPlane.Height;
                yi = (yi + 1) % 2;
            }
        }
    }
}
