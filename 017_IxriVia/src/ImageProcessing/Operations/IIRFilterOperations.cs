/*
 * Recursive (IIR) smoothing, high-pass, sharpening and min/max filters. The extensions run them in
 * place on a bitmap or on a single plane. The plane overloads call ApplyToPlane with the same
 * plane as input and output.
 */
using IxriVia.Mathematics.LinearAlgebra;
using System;

namespace IxriVia.ImageProcessing.Operations
{
    public static class IIRFilterExtensions
    {
        public static void IIRSmooth(this PlanarBitmap bitmap, float filterSize)
        {
            new IIRSmoothOperation() { DstBitmap = bitmap, FilterSize = filterSize }.Apply();
        }

        public static void IIRSmooth(this BitmapPlane plane, float filterSize)
        {
            new IIRSmoothOperation() { FilterSize = filterSize }.Apply(plane);
        }

        public static void IIRHighpass(this PlanarBitmap bitmap, float filterSize, float scale, float bias)
        {
            new IIRHighpassOperation() { DstBitmap = bitmap, FilterSize = filterSize, Scale = scale, Bias = bias }.Apply();
        }

        public static void IIRSharpen(this PlanarBitmap bitmap, float filterStrength, float filterSize)
        {
            new IIRSharpenOperation() { DstBitmap = bitmap, FilterStrength = filterStrength, FilterSize = filterSize }.Apply();
        }
    }

    public partial class IIRSmoothOperation : InPlaceBitmapOperation
    {
        public float FilterSize = 10; // amplitude for a 3dB ringing (or 0.707)

        public void Apply(BitmapPlane plane)
        {
            // Skips the bitmap loop and filters this plane alone, in place.
            ApplyToPlane(plane, plane);
        }
    }

    public partial class IIRHighpassOperation : InPlaceBitmapOperation
    {
        public float FilterSize = 10; // Cut-off amplitude, 3db
        public float Scale = 1;
        public float Bias;

        public void Apply(BitmapPlane plane)
        {
            ApplyToPlane(plane, plane);
        }
    }


    public class IIRSharpenOperation : BitmapOperation
    {
        public float FilterStrength = 1;
        public float FilterSize = 1; // should be a small number, >= 1

        /// <summary>
        /// Copies the source, high-passes the copy with Scale set to FilterStrength and Bias left
        /// at 0, then adds the source back. The result is the source plus its scaled high-pass.
        /// </summary>
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            dstPlane.Assign(srcPlane);
            new IIRHighpassOperation() { Scale = FilterStrength, FilterSize = FilterSize }.Apply(dstPlane);
            dstPlane.Add(srcPlane);
        }
    }

    public partial class IIRMinMaxOperation : InPlaceBitmapOperation
    {
        public enum OperationType
        {
            Min, Max
        }

        public OperationType Operation;
        public float FilterSize = 100; // amplitude for a 3dB ringing (or 0.707)

        /// <summary>
        /// Only dstPlane is used; the in-place base passes the same plane as both arguments.
        /// </summary>
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            switch (Operation)
            {
                case OperationType.Min:
                    MinFilter(dstPlane, FilterSize);
                    break;

                case OperationType.Max:
                    MaxFilter(dstPlane, FilterSize);
                    break;

                default:
                    throw new NotImplementedException();
            }
        }
    }
}
