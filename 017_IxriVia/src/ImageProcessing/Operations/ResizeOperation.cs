using System;
using System.Linq;
using IxriVia.Mathematics.LinearAlgebra;

namespace IxriVia.ImageProcessing.Operations
{
    public partial class ResizeBilinearOperation : AbstractResizeOperation
    {
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            ApplyToPlane(srcPlane, dstPlane, srcPlane.Width, srcPlane.Height);
        }
    }


    /// <summary>
    /// Creates bitmap half the size of source
    /// </summary>
    partial class ResizeHalfOperation : BitmapOperation
    {
        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            Apply(srcPlane, dstPlane);
        }
    }



    public class ResizeOperation : ResizeBilinearOperation
    {
        private AnalyzerPluginOperations _analyzerPlugin;
        private ResizeHalfOperation _resizeHalf;

        public override void Apply()
        {
            PlanarBitmap src = GetSource();
            // The plug-in is loaded only on the first enlargement in both dimensions.
            if (_analyzerPlugin == null && NewWidth > src.Width && NewHeight > src.Height)
            {
                _analyzerPlugin = new AnalyzerPluginOperations("FloatMapProc.dll");
                _analyzerPlugin.OperationTag = 2;
            }
            else if (_resizeHalf == null && src.Width / 2 >= NewWidth && src.Height / 2 >= NewHeight)
                _resizeHalf = new ResizeHalfOperation();
            
            base.Apply();
        }

        protected override void ApplyToPlane(BitmapPlane srcPlane, BitmapPlane dstPlane)
        {
            int enlargements = 0;

            //enlarge
            while (srcPlane.Width < NewWidth && srcPlane.Height < NewHeight)
            {
                BitmapPlane tempPlane = new BitmapPlane();
                _analyzerPlugin.Apply(srcPlane, tempPlane);
                srcPlane = tempPlane;
                enlargements ++;
            }
            if (enlargements > 0)
            {
                // The shrink by the number of steps is bounded by the target size before the final
                // bilinear pass.
                ApplyToPlane(srcPlane, dstPlane, Math.Max(NewWidth, srcPlane.Width - enlargements), Math.Max(NewHeight, srcPlane.Height - enlargements));
                return;
            }


            // Each halving keeps the image at least as large as the target, so the bilinear step
            // only shrinks by under 2x.
            while (srcPlane.Width / 2 >= NewWidth && srcPlane.Height / 2 >= NewHeight)
            {
                BitmapPlane tempPlane = new BitmapPlane();
                _resizeHalf.Apply(srcPlane, tempPlane);
                srcPlane = tempPlane;
            }

            ApplyToPlane(srcPlane, dstPlane, srcPlane.Width, srcPlane.Height);
        }
    }
}
