/*
 * Holds the settings for mirroring over a line: two points as fractions of the image size, plus
 * the BOverA flag. BuildLine scales the points to pixels, and Clone copies all three fields.
 */
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;

namespace PaintDotNet.Effects
{
    internal class MirrorOverLineConfigToken : EffectConfigToken
    {
        public PointF Point1;
        public PointF Point2;
        public bool BOverA;

        public MirrorOverLineConfigToken(PointF point1, PointF point2, bool bOverA)
        {
            this.Point1 = point1;
            this.Point2 = point2;
            this.BOverA = bOverA;
        }

        public EO2DLine BuildLine(int imageWidth, int imageHeight)
        {
            // On a 200×100 image, point (0.5, 0.25) becomes pixel (100, 25).
            EOVector2D realPt1 = new EOVector2D(imageWidth * Point1.X, imageHeight * Point1.Y);
            EOVector2D realPt2 = new EOVector2D(imageWidth * Point2.X, imageHeight * Point2.Y);
            return new EO2DLine(realPt1, realPt2);
        }
        public override object Clone()
        {
            return new MirrorOverLineConfigToken(Point1, Point2, BOverA);
        }
    };
}
