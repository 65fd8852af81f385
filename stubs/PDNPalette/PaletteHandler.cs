// Stand-in for the PDNPalette library (see README): writes a palette as a Paint.NET palette file, one colour a
// line as hex AARRGGBB, into the user's palettes folder.
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace PDNPalette
{
    public class PaletteHandler
    {
        /// <summary>A palette holds at most this many colours.</summary>
        private const int PaletteSize = 96;

        /// <summary>The palettes folder of the host's user files (PDN_USER_DATA overrides where they are).</summary>
        private static string PalettesFolder =>
            Path.Combine(Environment.GetEnvironmentVariable("PDN_USER_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "paint.net User Files"), "Palettes");

        /// <summary>
        /// Saves the palette's first 96 colours. With newFile, the file gets a name not yet taken; without it, "Palette.txt" is overwritten.
        /// </summary>
        public void SavePalette(ColorPalette palette, bool newFile)
        {
            var colours = palette.Entries.Take(PaletteSize);
            Directory.CreateDirectory(PalettesFolder);
            string path = Path.Combine(PalettesFolder, "Palette.txt");
            for (int n = 1; newFile && File.Exists(path); n++)
                path = Path.Combine(PalettesFolder, $"Palette {n}.txt");
            File.WriteAllLines(path, new[] { "; Palette from image" }.Concat(colours.Select(c => c.ToArgb().ToString("X8"))));
        }
    }
}
