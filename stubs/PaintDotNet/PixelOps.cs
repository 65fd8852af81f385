// Stand-in for the Paint.NET host's API (see README): per-pixel operations and layer blend modes.
using System;
using System.Drawing;

namespace PaintDotNet
{
    public abstract class UnaryPixelOp
    {
        public abstract ColorBgra Apply(ColorBgra color);
    }

    public static class UnaryPixelOps
    {
        public class Identity : UnaryPixelOp
        {
            public override ColorBgra Apply(ColorBgra color) => color;
        }

        public class Invert : UnaryPixelOp
        {
            public override ColorBgra Apply(ColorBgra color) =>
                ColorBgra.FromBgra((byte)(255 - color.B), (byte)(255 - color.G), (byte)(255 - color.R), color.A);
        }

        public class Desaturate : UnaryPixelOp
        {
            public override ColorBgra Apply(ColorBgra color)
            {
                byte i = (byte)((7471 * color.B + 38470 * color.G + 19595 * color.R) >> 16);
                return ColorBgra.FromBgra(i, i, i, color.A);
            }
        }

        /// <summary>hueDelta in degrees, satDelta a percentage (100 = unchanged), lightness -100..100 (0 = unchanged).</summary>
        public class HueSaturationLightness : UnaryPixelOp
        {
            private readonly int hueDelta;
            private readonly int satFactor;
            private readonly int lightness;

            public HueSaturationLightness(int hueDelta, int satDelta, int lightness)
            {
                this.hueDelta = hueDelta;
                this.satFactor = satDelta;
                this.lightness = lightness;
            }

            public override ColorBgra Apply(ColorBgra color)
            {
                // saturation: move each channel away from (or toward) the pixel's grey by satFactor %
                int grey = (7471 * color.B + 38470 * color.G + 19595 * color.R) >> 16;
                int r = grey + (color.R - grey) * satFactor / 100;
                int g = grey + (color.G - grey) * satFactor / 100;
                int b = grey + (color.B - grey) * satFactor / 100;
                ColorBgra c = ColorBgra.FromBgra(Utility.ClampToByte(b), Utility.ClampToByte(g), Utility.ClampToByte(r), color.A);
                if (hueDelta != 0)
                {
                    HsvColor hsv = HsvColor.FromColor(c.ToColor());
                    hsv.Hue = ((hsv.Hue + hueDelta) % 360 + 360) % 360;
                    Color rgb = hsv.ToColor();
                    c = ColorBgra.FromBgra(rgb.B, rgb.G, rgb.R, color.A);
                }
                if (lightness > 0)
                    c = ColorBgra.FromBgra((byte)(c.B + (255 - c.B) * lightness / 100), (byte)(c.G + (255 - c.G) * lightness / 100), (byte)(c.R + (255 - c.R) * lightness / 100), c.A);
                else if (lightness < 0)
                    c = ColorBgra.FromBgra((byte)(c.B * (100 + lightness) / 100), (byte)(c.G * (100 + lightness) / 100), (byte)(c.R * (100 + lightness) / 100), c.A);
                return c;
            }
        }
    }

    /// <summary>Apply(lhs, rhs): rhs (the top layer) composited over lhs (the bottom).</summary>
    public abstract class BinaryPixelOp
    {
        public abstract ColorBgra Apply(ColorBgra lhs, ColorBgra rhs);

        public virtual unsafe void Apply(ColorBgra* dst, ColorBgra* lhs, ColorBgra* rhs, int length)
        {
            for (int i = 0; i < length; i++)
                dst[i] = Apply(lhs[i], rhs[i]);
        }
    }

    public abstract class UserBlendOp : BinaryPixelOp
    {
        /// <summary>The mode's colour for one channel: bottom a, top b, both 0..255.</summary>
        protected abstract int Blend(int a, int b);

        public override ColorBgra Apply(ColorBgra lhs, ColorBgra rhs)
        {
            int la = lhs.A, ra = rhs.A;
            int outA = ra + la * (255 - ra) / 255;
            if (outA == 0)
                return ColorBgra.Transparent;
            return ColorBgra.FromBgra(Mix(lhs.B, rhs.B, la, ra, outA), Mix(lhs.G, rhs.G, la, ra, outA), Mix(lhs.R, rhs.R, la, ra, outA), (byte)outA);
        }

        private byte Mix(int a, int b, int la, int ra, int outA)
        {
            // top alone, both (the mode's colour), bottom alone; weighted by coverage
            int both = Blend(a, b);
            long sum = (long)ra * (255 - la) * b + (long)ra * la * both + (long)(255 - ra) * la * a;
            return Utility.ClampToByte((int)(sum / (255L * outA)));
        }

        public unsafe void Apply(Surface dst, Point dstOffset, Surface lhs, Point lhsOffset, Surface rhs, Point rhsOffset, Size roiSize)
        {
            for (int y = 0; y < roiSize.Height; y++)
            {
                ColorBgra* d = dst.GetPointAddress(dstOffset.X, dstOffset.Y + y);
                ColorBgra* l = lhs.GetPointAddress(lhsOffset.X, lhsOffset.Y + y);
                ColorBgra* r = rhs.GetPointAddress(rhsOffset.X, rhsOffset.Y + y);
                Apply(d, l, r, roiSize.Width);
            }
        }
    }

    public static class UserBlendOps
    {
        public class NormalBlendOp : UserBlendOp { protected override int Blend(int a, int b) => b; }
        public class MultiplyBlendOp : UserBlendOp { protected override int Blend(int a, int b) => a * b / 255; }
        public class AdditiveBlendOp : UserBlendOp { protected override int Blend(int a, int b) => Math.Min(255, a + b); }
        public class ColorBurnBlendOp : UserBlendOp { protected override int Blend(int a, int b) => b == 0 ? 0 : Math.Max(0, 255 - (255 - a) * 255 / b); }
        public class ColorDodgeBlendOp : UserBlendOp { protected override int Blend(int a, int b) => b == 255 ? 255 : Math.Min(255, a * 255 / (255 - b)); }
        public class ReflectBlendOp : UserBlendOp { protected override int Blend(int a, int b) => b == 255 ? 255 : Math.Min(255, a * a / (255 - b)); }
        public class GlowBlendOp : UserBlendOp { protected override int Blend(int a, int b) => a == 255 ? 255 : Math.Min(255, b * b / (255 - a)); }
        public class OverlayBlendOp : UserBlendOp { protected override int Blend(int a, int b) => a < 128 ? 2 * a * b / 255 : 255 - 2 * (255 - a) * (255 - b) / 255; }
        public class DifferenceBlendOp : UserBlendOp { protected override int Blend(int a, int b) => Math.Abs(a - b); }
        public class NegationBlendOp : UserBlendOp { protected override int Blend(int a, int b) => 255 - Math.Abs(255 - a - b); }
        public class LightenBlendOp : UserBlendOp { protected override int Blend(int a, int b) => Math.Max(a, b); }
        public class DarkenBlendOp : UserBlendOp { protected override int Blend(int a, int b) => Math.Min(a, b); }
        public class ScreenBlendOp : UserBlendOp { protected override int Blend(int a, int b) => 255 - (255 - a) * (255 - b) / 255; }
        public class XorBlendOp : UserBlendOp { protected override int Blend(int a, int b) => a ^ b; }

        public static Type[] GetBlendOps() => new[]
        {
            typeof(NormalBlendOp), typeof(MultiplyBlendOp), typeof(AdditiveBlendOp), typeof(ColorBurnBlendOp),
            typeof(ColorDodgeBlendOp), typeof(ReflectBlendOp), typeof(GlowBlendOp), typeof(OverlayBlendOp),
            typeof(DifferenceBlendOp), typeof(NegationBlendOp), typeof(LightenBlendOp), typeof(DarkenBlendOp),
            typeof(ScreenBlendOp), typeof(XorBlendOp)
        };

        public static Type GetDefaultBlendOp() => typeof(NormalBlendOp);

        /// <summary>
        /// The name here is the class name with "BlendOp" removed, so two-word modes come out
        /// joined, as "ColorBurn" or "ColorDodge", whereas Paint.NET gives its own display names
        /// with a space, such as "Color Burn".
        /// </summary>
        public static string GetBlendOpFriendlyName(Type opType) => opType.Name.Replace("BlendOp", "");

        public static UserBlendOp CreateBlendOp(Type opType) => (UserBlendOp)Activator.CreateInstance(opType);
    }
}
