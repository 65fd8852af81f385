// Stand-in for the Paint.NET host's API (see README): the host's own effects that plug-ins run inside theirs.
using System;
using System.Drawing;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    /// <summary>Gaussian blur of the source into the destination, for the given rectangles only; alpha-weighted.</summary>
    public sealed class GaussianBlurEffect : PropertyBasedEffect
    {
        public enum PropertyNames
        {
            Radius
        }

        private int radius;

        public GaussianBlurEffect() : base("Gaussian Blur", null, SubmenuNames.Blurs, EffectFlags.Configurable) { }

        protected override PropertyCollection OnCreatePropertyCollection() =>
            new PropertyCollection(new Property[] { new Int32Property(PropertyNames.Radius, 2, 0, 500) });

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            radius = newToken.GetProperty<Int32Property>(PropertyNames.Radius).Value;
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            Surface src = SrcArgs.Surface, dst = DstArgs.Surface;
            int r = radius;
            double sigma = (r + 1) / 3.0;
            double[] w = new double[2 * r + 1];
            for (int k = -r; k <= r; k++)
                w[k + r] = Math.Exp(-k * k / (2 * sigma * sigma));

            for (int i = startIndex; i < startIndex + length; i++)
            {
                Rectangle roi = Rectangle.Intersect(rois[i], dst.Bounds);
                int x0 = Math.Max(0, roi.Left - r), x1 = Math.Min(src.Width, roi.Right + r);
                // vertical pass over the columns the horizontal pass reads: weight, alpha and premultiplied B, G, R sums
                double[,,] col = new double[roi.Height, x1 - x0, 5];
                for (int y = roi.Top; y < roi.Bottom; y++)
                    for (int x = x0; x < x1; x++)
                        for (int k = Math.Max(-r, -y); k <= r && y + k < src.Height; k++)
                        {
                            ColorBgra c = src[x, y + k];
                            double wk = w[k + r], wa = wk * c.A;
                            col[y - roi.Top, x - x0, 0] += wk;
                            col[y - roi.Top, x - x0, 1] += wa;
                            col[y - roi.Top, x - x0, 2] += wa * c.B;
                            col[y - roi.Top, x - x0, 3] += wa * c.G;
                            col[y - roi.Top, x - x0, 4] += wa * c.R;
                        }

                for (int y = roi.Top; y < roi.Bottom; y++)
                    for (int x = roi.Left; x < roi.Right; x++)
                    {
                        double[] s = new double[5];
                        for (int k = Math.Max(-r, x0 - x); k <= r && x + k < x1; k++)
                            for (int c = 0; c < 5; c++)
                                s[c] += w[k + r] * col[y - roi.Top, x + k - x0, c];
                        dst[x, y] = s[1] == 0
                            ? ColorBgra.Transparent
                            : ColorBgra.FromBgra(Round(s[2] / s[1]), Round(s[3] / s[1]), Round(s[4] / s[1]), Round(s[1] / s[0]));
                    }
            }
        }

        private static byte Round(double v) => Utility.ClampToByte((int)(v + 0.5));
    }

    /// <summary>Fractal value noise from (x, y, seed), from the primary to the secondary colour, blended Normal over the source.</summary>
    public sealed class CloudsEffect : PropertyBasedEffect
    {
        public enum PropertyNames
        {
            Scale,
            Power,
            Seed
        }

        private int scale;
        private double power;
        private int seed;
        private readonly UserBlendOps.NormalBlendOp normal = new UserBlendOps.NormalBlendOp();

        public CloudsEffect() : base("Clouds", null, SubmenuNames.Render, EffectFlags.Configurable) { }

        protected override PropertyCollection OnCreatePropertyCollection() =>
            new PropertyCollection(new Property[]
            {
                new Int32Property(PropertyNames.Scale, 250, 2, 1000),
                new DoubleProperty(PropertyNames.Power, 0.5, 0, 1),
                new Int32Property(PropertyNames.Seed, 0, 0, 255)
            });

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            scale = newToken.GetProperty<Int32Property>(PropertyNames.Scale).Value;
            power = newToken.GetProperty<DoubleProperty>(PropertyNames.Power).Value;
            seed = newToken.GetProperty<Int32Property>(PropertyNames.Seed).Value;
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            ColorBgra from = EnvironmentParameters.PrimaryColor, to = EnvironmentParameters.SecondaryColor;
            Surface src = SrcArgs.Surface, dst = DstArgs.Surface;
            for (int i = startIndex; i < startIndex + length; i++)
            {
                Rectangle roi = rois[i];
                for (int y = roi.Top; y < roi.Bottom; y++)
                    for (int x = roi.Left; x < roi.Right; x++)
                    {
                        double t = Fractal(x, y);
                        ColorBgra c = ColorBgra.FromBgra(Lerp(from.B, to.B, t), Lerp(from.G, to.G, t), Lerp(from.R, to.R, t), Lerp(from.A, to.A, t));
                        dst[x, y] = normal.Apply(src[x, y], c);
                    }
            }
        }

        /// <summary>0..1: octaves from the Scale-sized lattice down to single pixels, each weighted Power times the one before.</summary>
        private double Fractal(int x, int y)
        {
            double sum = 0, total = 0, amplitude = 1;
            for (int octave = 0; scale >> octave >= 1; octave++)
            {
                double cell = (double)scale / (1 << octave);
                sum += amplitude * Noise(x / cell, y / cell, seed * 31 + octave);
                total += amplitude;
                amplitude *= power;
            }
            return sum / total;
        }

        private static double Noise(double x, double y, int n)
        {
            int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
            double fx = Fade(x - ix), fy = Fade(y - iy);
            double top = Hash(ix, iy, n) + (Hash(ix + 1, iy, n) - Hash(ix, iy, n)) * fx;
            double bottom = Hash(ix, iy + 1, n) + (Hash(ix + 1, iy + 1, n) - Hash(ix, iy + 1, n)) * fx;
            return top + (bottom - top) * fy;
        }

        private static double Fade(double t) => t * t * t * (t * (t * 6 - 15) + 10);

        private static double Hash(int x, int y, int n)
        {
            uint h = (uint)(x * 374761393 + y * 668265263 + n * 1442695041);
            h = (h ^ (h >> 13)) * 1274126177u;
            h ^= h >> 16;
            return h / 4294967295.0;
        }

        private static byte Lerp(byte a, byte b, double t) => (byte)(a + (b - a) * t + 0.5);
    }

    /// <summary>Each pixel takes the most frequent intensity bucket of its neighbourhood, as that bucket's average colour.</summary>
    public sealed class OilPaintingEffect : PropertyBasedEffect
    {
        public enum PropertyNames
        {
            BrushSize,
            Coarseness
        }

        private int brushSize;
        private int coarseness;

        public OilPaintingEffect() : base("Oil Painting", null, SubmenuNames.Artistic, EffectFlags.Configurable) { }

        protected override PropertyCollection OnCreatePropertyCollection() =>
            new PropertyCollection(new Property[]
            {
                new Int32Property(PropertyNames.BrushSize, 3, 1, 8),
                new Int32Property(PropertyNames.Coarseness, 50, 3, 255)
            });

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            brushSize = newToken.GetProperty<Int32Property>(PropertyNames.BrushSize).Value;
            coarseness = newToken.GetProperty<Int32Property>(PropertyNames.Coarseness).Value;
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            Surface src = SrcArgs.Surface, dst = DstArgs.Surface;
            int[] count = new int[coarseness];
            long[,] sums = new long[coarseness, 4];
            for (int i = startIndex; i < startIndex + length; i++)
            {
                Rectangle roi = rois[i];
                for (int y = roi.Top; y < roi.Bottom; y++)
                    for (int x = roi.Left; x < roi.Right; x++)
                    {
                        Array.Clear(count, 0, count.Length);
                        Array.Clear(sums, 0, sums.Length);
                        int best = 0;
                        for (int ny = Math.Max(0, y - brushSize); ny <= Math.Min(src.Height - 1, y + brushSize); ny++)
                            for (int nx = Math.Max(0, x - brushSize); nx <= Math.Min(src.Width - 1, x + brushSize); nx++)
                            {
                                ColorBgra c = src[nx, ny];
                                int intensity = (7471 * c.B + 38470 * c.G + 19595 * c.R) >> 16;
                                int bucket = intensity * (coarseness - 1) / 255;
                                count[bucket]++;
                                sums[bucket, 0] += c.B;
                                sums[bucket, 1] += c.G;
                                sums[bucket, 2] += c.R;
                                sums[bucket, 3] += c.A;
                                if (count[bucket] > count[best])
                                    best = bucket;
                            }
                        int n = count[best];
                        dst[x, y] = ColorBgra.FromBgra((byte)(sums[best, 0] / n), (byte)(sums[best, 1] / n), (byte)(sums[best, 2] / n), (byte)(sums[best, 3] / n));
                    }
            }
        }
    }
}
