/*
 * Mirrors the image across a line, replacing the pixels on one chosen side with their reflections
 * from the other side. CreateConfigDialog shrinks the source surface so its longer side is 256
 * pixels and gives that thumbnail to the configuration dialog. OnRender asks the token for the
 * line in full-image pixel coordinates, then walks every pixel of each rectangle it is given.
 * Pixels on the chosen side take a bilinear sample at their reflected position, and all others are
 * copied unchanged.
 */
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    class MirrorOverLineEffect : Effect<MirrorOverLineConfigToken>
    {
        public MirrorOverLineEffect() :
            base("Mirror over line", null, "Mirror", EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            int imgWidth = this.EnvironmentParameters.SourceSurface.Width;
            int imgHeight = this.EnvironmentParameters.SourceSurface.Height;
            float imgRatio;

            // Scales the longer side to 256 and the other side by the same ratio, truncating to
            // int; a 1024x512 source gives ratio 4 and a 256x128 thumbnail.
            if (imgWidth > imgHeight)
            {
                imgRatio = imgWidth / 256f;
                imgWidth = (int)(imgWidth / imgRatio);
                imgHeight = (int)(imgHeight / imgRatio);
            }
            else
            {
                imgRatio = imgHeight / 256f;
                imgWidth = (int)(imgWidth / imgRatio);
                imgHeight = (int)(imgHeight / imgRatio);
            }

            Surface sThumb = new Surface(imgWidth, imgHeight);
            sThumb.FitSurface(ResamplingAlgorithm.SuperSampling, EnvironmentParameters.SourceSurface);

            MirrorOverLineConfigDialog dlg = new MirrorOverLineConfigDialog();
            dlg.SetThumbnailImage(new Bitmap(sThumb.CreateAliasedBitmap()));
            return dlg;
        }

        protected override unsafe void OnRender(Rectangle[] renderRects, int startIndex, int length)
        {
            Surface sDest = this.DstArgs.Surface;
            Surface sSrc = this.SrcArgs.Surface;

            // Built once per call from the whole source size, so every rectangle shares one line.
            EO2DLine line = Token.BuildLine(EnvironmentParameters.SourceSurface.Width, EnvironmentParameters.SourceSurface.Height);

            // Handles length rectangles starting at startIndex, which is advanced at the end of
            // each pass.
            for (; length > 0; --length)
            {
                Rectangle r = renderRects[startIndex];

                for (int y = r.Top; y < r.Bottom; y++)
                {
                    for (int x = r.Left; x < r.Right; x++)
                    {
                        EOVector2D pt = new EOVector2D(x, y);

                        float ptDist = line.PointDistance(pt);

                        // The sign of the distance tells the side, and BOverA picks which side is
                        // overwritten; a pixel exactly on the line (distance 0) is always copied
                        // as is.
                        if (((Token.BOverA == true) && (ptDist < 0f)) ||
                            ((Token.BOverA == false) && (ptDist > 0f)))
                        {
                            EOVector2D rpt = line.ReflectPoint(pt);
                            *(sDest.GetPointAddress(x, y)) = sSrc.GetBilinearSample(rpt.x, rpt.y);
                        }
                        else *(sDest.GetPointAddress(x, y)) = *(sSrc.GetPointAddress(x, y));
                    }
                }

                ++startIndex;
            }
        }
    }
}
