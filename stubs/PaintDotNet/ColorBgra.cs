// Stand-in for the Paint.NET host's API (see README): a 32-bit BGRA pixel.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    [Serializable]
    [StructLayout(LayoutKind.Explicit)]
    public struct ColorBgra
    {
        [FieldOffset(0)] public byte B;
        [FieldOffset(1)] public byte G;
        [FieldOffset(2)] public byte R;
        [FieldOffset(3)] public byte A;
        [FieldOffset(0)] private uint bgra;

        public uint Bgra { get => bgra; set => bgra = value; }

        public static ColorBgra Transparent => default(ColorBgra);

        public static ColorBgra FromBgra(byte b, byte g, byte r, byte a)
        {
            ColorBgra c = default(ColorBgra);
            c.B = b; c.G = g; c.R = r; c.A = a;
            return c;
        }

        public static ColorBgra FromBgr(byte b, byte g, byte r) => FromBgra(b, g, r, 255);

        public static ColorBgra FromColor(Color c) => FromBgra(c.B, c.G, c.R, c.A);

        public Color ToColor() => Color.FromArgb(A, R, G, B);

        public static ColorBgra FromOpaqueInt32(int rgb) =>
            FromBgr((byte)rgb, (byte)(rgb >> 8), (byte)(rgb >> 16));

        public static int ToOpaqueInt32(ColorBgra c) => (c.R << 16) | (c.G << 8) | c.B;

        public double GetIntensity() => (0.114 * B + 0.587 * G + 0.299 * R) / 255.0;

        public override string ToString() => $"B: {B}, G: {G}, R: {R}, A: {A}";
    }
}
