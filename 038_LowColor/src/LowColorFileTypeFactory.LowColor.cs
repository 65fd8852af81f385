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
        /// makes no fewer than PDN_MINIMUM_COLS colours: fewer (black and white, or a small custom count)
        /// are merged from those afterwards, the quantizer then taking 80 percent of the progress.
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

                byte[] map = new byte[256];
                for (int i = 0; i < 256; i++)
                {
                    Color c = entries[i];
                    map[i] = (byte)Enumerable.Range(0, kept.Count).OrderBy(k => c.A == 0 ? (kept[k].A == 0 ? 0 : 1) : (kept[k].A == 0 ? int.MaxValue :
                        (c.R - kept[k].R) * (c.R - kept[k].R) + (c.G - kept[k].G) * (c.G - kept[k].G) + (c.B - kept[k].B) * (c.B - kept[k].B))).First();
                }
                for (int i = 0; i < indices.Length; i++)
                {
                    indices[i] = map[indices[i]];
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
