using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using PaintDotNet;

namespace LowColor
{
    public partial class LowColorFileTypeFactory
    {
        /// <summary>
        /// Reduces the flattened picture to CustomColors colours with PDN's quantizer and returns its 8 bit
        /// indexed bitmap, the palette's first CustomColors entries being the colours used. The quantizer
        /// makes no fewer than PDN_MINIMUM_COLS colours: fewer (black and white, or a small custom count of
        /// those) are kept and the picture is dithered against them afterwards, the quantizer then taking 80
        /// percent of the progress.
        /// </summary>
        internal static Bitmap createLowColor(Surface SourceSurface, int CustomColors, string ColorMode, int DitherLevel, bool Transparency, ProgressEventHandler progressCallback, FileType fileType)
        {
            ProgressCallBack = progressCallback;
            ColorOptions option = (ColorOptions)Array.IndexOf(ColorModes, ColorMode);
            int quantizeColours = Math.Max(CustomColors, PDN_MINIMUM_COLS);
            customPercent = quantizeColours != CustomColors;

            Bitmap ExportImage = new PDNQuantize().ReduceColours(SourceSurface, DitherLevel, quantizeColours, Transparency, showQuantProgress);
            if (!customPercent)
            {
                return ExportImage;
            }

            List<Color> kept;
            BitmapData data = ExportImage.LockBits(new Rectangle(0, 0, ExportImage.Width, ExportImage.Height), ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
            try
            {
                byte[] indices = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, indices, 0, indices.Length);
                Color[] entries = ExportImage.Palette.Entries;

                // Black and white keeps exactly those two; a custom count keeps the most used colours.
                if (option == ColorOptions.BlackAndWhite)
                {
                    kept = new List<Color> { Color.Black, Color.White };
                }
                else
                {
                    int[] uses = new int[256];
                    for (int y = 0; y < data.Height; y++)
                        for (int x = 0; x < data.Width; x++)
                            uses[indices[y * data.Stride + x]]++;
                    kept = Enumerable.Range(0, 256).Where(i => uses[i] > 0).OrderByDescending(i => uses[i]).Take(CustomColors).Select(i => entries[i]).ToList();
                }

                // Each pixel takes the nearest kept colour, Floyd-Steinberg spreading its error scaled by the dither
                // level as the quantizer does; a pixel the quantizer made transparent takes a transparent one.
                double share = DitherLevel / 8.0;
                double[,] err = new double[data.Height + 1, (data.Width + 2) * 3];
                for (int y = 0; y < data.Height; y++)
                {
                    for (int x = 0; x < data.Width; x++)
                    {
                        ColorBgra s = SourceSurface[x, y];
                        int e = (x + 1) * 3;
                        Color c = entries[indices[y * data.Stride + x]].A == 0 ? Color.Transparent : Color.FromArgb(Utility.ClampToByte((int)Math.Round(s.R + err[y, e])),
                            Utility.ClampToByte((int)Math.Round(s.G + err[y, e + 1])), Utility.ClampToByte((int)Math.Round(s.B + err[y, e + 2])));
                        int n = Enumerable.Range(0, kept.Count).OrderBy(k => c.A == 0 ? (kept[k].A == 0 ? 0 : 1) : (kept[k].A == 0 ? int.MaxValue :
                            (c.R - kept[k].R) * (c.R - kept[k].R) + (c.G - kept[k].G) * (c.G - kept[k].G) + (c.B - kept[k].B) * (c.B - kept[k].B))).First();
                        indices[y * data.Stride + x] = (byte)n;
                        int[] diff = { c.R - kept[n].R, c.G - kept[n].G, c.B - kept[n].B };
                        for (int ch = 0; c.A != 0 && ch < 3; ch++)
                        {
                            err[y, e + 3 + ch] += diff[ch] * share * 7 / 16;
                            err[y + 1, e - 3 + ch] += diff[ch] * share * 3 / 16;
                            err[y + 1, e + ch] += diff[ch] * share * 5 / 16;
                            err[y + 1, e + 3 + ch] += diff[ch] * share / 16;
                        }
                    }
                }
                Marshal.Copy(indices, 0, data.Scan0, indices.Length);
            }
            finally
            {
                ExportImage.UnlockBits(data);
            }
            ColorPalette palette = ExportImage.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                palette.Entries[i] = i < kept.Count ? kept[i] : Color.Black;
            }
            ExportImage.Palette = palette;
            ProgressCallBack(fileType, new ProgressEventArgs(100));
            return ExportImage;
        }
    }
}
