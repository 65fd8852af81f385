// Stand-in for the Paint.NET host's API (see README): file types, their save settings, the document they
// save and load, and the host's colour quantizer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet
{
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double percent)
        {
            Percent = percent;
        }

        public double Percent { get; }
    }

    [Flags]
    public enum FileTypeFlags
    {
        None = 0,
        SupportsLoading = 1,
        SupportsSaving = 2
    }

    public interface IFileTypeFactory
    {
        FileType[] GetFileTypeInstances();
    }

    /// <summary>A picture of one layer: what the file types save and load.</summary>
    public sealed class Document
    {
        internal Document(Surface surface)
        {
            Surface = surface;
        }

        internal Surface Surface { get; }

        public static Document FromImage(Image image)
        {
            using (Bitmap bitmap = new Bitmap(image))
                return new Document(Surface.CopyFromBitmap(bitmap));
        }

        /// <summary>Flattens the document into args.Surface: its one layer, whether or not the background is cleared first.</summary>
        public void Render(RenderArgs args, bool clearBackground) => args.Surface.CopySurface(Surface);
    }

    public abstract class FileType
    {
        protected FileType(string name, FileTypeFlags flags, string[] extensions)
        {
            Name = name;
            Flags = flags;
            Extensions = extensions;
        }

        internal string Name { get; }
        internal FileTypeFlags Flags { get; }
        internal string[] Extensions { get; }

        protected virtual Document OnLoad(Stream input) => throw new NotSupportedException($"{Name} can't be loaded");

        internal Document Load(Stream input) => OnLoad(input);

        /// <summary>
        /// Reduces the picture to at most maxColors colours (median cut), dithered by ditherAmount (0..8, the share
        /// of each pixel's error that is spread to its neighbours, Floyd-Steinberg), as an 8-bit indexed bitmap
        /// whose palette starts with those colours (the unused entries are opaque black). With enableTransparency, pixels under half opacity take a
        /// palette entry of alpha 0.
        /// </summary>
        protected Bitmap Quantize(Surface quantizeMe, int ditherAmount, int maxColors, bool enableTransparency, ProgressEventHandler progressCallback)
        {
            int w = quantizeMe.Width, h = quantizeMe.Height;
            maxColors = Math.Max(2, Math.Min(256, maxColors));
            bool IsClear(ColorBgra c) => enableTransparency && c.A < 128;
            bool anyClear = false;
            Dictionary<int, int> histogram = new Dictionary<int, int>();
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    ColorBgra c = quantizeMe[x, y];
                    if (IsClear(c)) { anyClear = true; continue; }
                    int rgb = ColorBgra.ToOpaqueInt32(c);
                    histogram.TryGetValue(rgb, out int n);
                    histogram[rgb] = n + 1;
                }
            progressCallback?.Invoke(this, new ProgressEventArgs(25));

            List<Color> palette = MedianCut(histogram, anyClear ? maxColors - 1 : maxColors);
            int clearIndex = -1;
            if (anyClear)
            {
                clearIndex = palette.Count;
                palette.Add(Color.FromArgb(0, 255, 255, 255));
            }
            progressCallback?.Invoke(this, new ProgressEventArgs(50));

            Bitmap result = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
            ColorPalette entries = result.Palette;
            for (int i = 0; i < entries.Entries.Length; i++)
                entries.Entries[i] = i < palette.Count ? palette[i] : Color.Black; // unused entries are opaque
            result.Palette = entries;

            // Floyd-Steinberg, with the error scaled by the dither level
            double share = Math.Max(0, Math.Min(8, ditherAmount)) / 8.0;
            double[,] err = new double[2, (w + 2) * 3];
            Dictionary<int, byte> nearest = new Dictionary<int, byte>();
            BitmapData data = result.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            try
            {
                for (int y = 0; y < h; y++)
                {
                    int cur = y & 1, next = cur ^ 1;
                    for (int i = 0; i < err.GetLength(1); i++) err[next, i] = 0;
                    for (int x = 0; x < w; x++)
                    {
                        ColorBgra c = quantizeMe[x, y];
                        byte index;
                        if (IsClear(c))
                            index = (byte)clearIndex;
                        else
                        {
                            int k = (x + 1) * 3;
                            int r = Utility.ClampToByte((int)Math.Round(c.R + err[cur, k]));
                            int g = Utility.ClampToByte((int)Math.Round(c.G + err[cur, k + 1]));
                            int b = Utility.ClampToByte((int)Math.Round(c.B + err[cur, k + 2]));
                            int key = (r << 16) | (g << 8) | b;
                            if (!nearest.TryGetValue(key, out index))
                                nearest[key] = index = Nearest(palette, r, g, b, palette.Count - (anyClear ? 1 : 0));
                            Color p = palette[index];
                            double[] e = { (r - p.R) * share, (g - p.G) * share, (b - p.B) * share };
                            for (int ch = 0; ch < 3; ch++)
                            {
                                err[cur, k + 3 + ch] += e[ch] * 7 / 16;
                                err[next, k - 3 + ch] += e[ch] * 3 / 16;
                                err[next, k + ch] += e[ch] * 5 / 16;
                                err[next, k + 3 + ch] += e[ch] * 1 / 16;
                            }
                        }
                        System.Runtime.InteropServices.Marshal.WriteByte(data.Scan0, y * data.Stride + x, index);
                    }
                }
            }
            finally
            {
                result.UnlockBits(data);
            }
            progressCallback?.Invoke(this, new ProgressEventArgs(100));
            return result;
        }

        private static byte Nearest(List<Color> palette, int r, int g, int b, int count)
        {
            int best = 0, bestDistance = int.MaxValue;
            for (int i = 0; i < count; i++)
            {
                int dr = palette[i].R - r, dg = palette[i].G - g, db = palette[i].B - b;
                int d = dr * dr + dg * dg + db * db;
                if (d < bestDistance) { best = i; bestDistance = d; }
            }
            return (byte)best;
        }

        /// <summary>Splits the colours into boxes at the median of their widest channel until there are enough.</summary>
        private static List<Color> MedianCut(Dictionary<int, int> histogram, int count)
        {
            List<List<KeyValuePair<int, int>>> boxes = new List<List<KeyValuePair<int, int>>>();
            if (histogram.Count > 0)
                boxes.Add(histogram.ToList());
            int Channel(int rgb, int shift) => (rgb >> shift) & 255;
            int Range(List<KeyValuePair<int, int>> box, int shift) => box.Max(p => Channel(p.Key, shift)) - box.Min(p => Channel(p.Key, shift));
            while (boxes.Count < count)
            {
                var box = boxes.Where(bx => bx.Count > 1).OrderByDescending(bx => new[] { 16, 8, 0 }.Max(s => Range(bx, s))).FirstOrDefault();
                if (box == null)
                    break;
                int widest = new[] { 16, 8, 0 }.OrderByDescending(s => Range(box, s)).First();
                box.Sort((a, b) => Channel(a.Key, widest).CompareTo(Channel(b.Key, widest)));
                long total = box.Sum(p => (long)p.Value), seen = 0;
                int cut = 1;
                for (; cut < box.Count - 1; cut++)
                {
                    seen += box[cut - 1].Value;
                    if (seen * 2 >= total)
                        break;
                }
                boxes.Remove(box);
                boxes.Add(box.GetRange(0, cut));
                boxes.Add(box.GetRange(cut, box.Count - cut));
            }
            return boxes.Select(bx =>
            {
                long n = bx.Sum(p => (long)p.Value);
                return Color.FromArgb(
                    (int)(bx.Sum(p => (long)Channel(p.Key, 16) * p.Value) / n),
                    (int)(bx.Sum(p => (long)Channel(p.Key, 8) * p.Value) / n),
                    (int)(bx.Sum(p => (long)Channel(p.Key, 0) * p.Value) / n));
            }).ToList();
        }
    }

    public class SaveConfigToken
    {
    }

    public class PropertyBasedSaveConfigToken : SaveConfigToken
    {
        public PropertyBasedSaveConfigToken(PropertyCollection props)
        {
            Properties = props.Clone();
        }

        public PropertyCollection Properties { get; }
    }

    public abstract class PropertyBasedFileType : FileType
    {
        protected PropertyBasedFileType(string name, FileTypeFlags flags, string[] extensions) : base(name, flags, extensions) { }

        public abstract PropertyCollection OnCreateSavePropertyCollection();

        public virtual ControlInfo OnCreateSaveConfigUI(PropertyCollection props) => new ControlInfo(props);

        protected abstract void OnSaveT(Document input, Stream output, PropertyBasedSaveConfigToken token, Surface scratchSurface, ProgressEventHandler progressCallback);

        internal void Save(Document input, Stream output, PropertyBasedSaveConfigToken token, ProgressEventHandler progressCallback)
        {
            using (Surface scratch = new Surface(input.Surface.Width, input.Surface.Height))
                OnSaveT(input, output, token, scratch, progressCallback);
        }
    }
}
