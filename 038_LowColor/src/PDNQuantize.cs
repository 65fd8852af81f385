/*
 * Exposes Paint.NET's protected FileType.Quantize through a public ReduceColours method; it is
 * built with no flags and no extensions, and loading throws.
 */
using System;
using PaintDotNet;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LowColor
{
    public class PDNQuantize : FileType
    {
        public PDNQuantize() : base("Dummy quantizer", FileTypeFlags.None, new string[0]) { }

        protected override Document OnLoad(Stream input)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Bitmap ReduceColours(Surface SourceSurface, int Dither, int MaxColors, bool Transparency, PaintDotNet.ProgressEventHandler QuantProgress)
        {
            return base.Quantize(SourceSurface, Dither, MaxColors, Transparency, QuantProgress);
        }
    }
}
