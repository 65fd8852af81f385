/*
 * Copies SrcBitmap into DstBitmap when a source is set, then filters each destination plane in
 * place. Each ApplyToPlane call gets the same plane as input and output, and the plane index.
 */
using System;
using System.Linq;

namespace IxriVia.ImageProcessing.Operations
{
    public class InPlaceBitmapOperation : BitmapOperation
    {
        public override void Apply()
        {
            if (SrcBitmap != null)
                DstBitmap.Assign(SrcBitmap);
            for (int i = 0; i < DstBitmap.Planes.Count(); i++)
                ApplyToPlane(DstBitmap.Planes[i], DstBitmap.Planes[i], i);
        }
    }
}
