using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Makes small pictures and runs PdnHost's own command line on them.</summary>
    public static class TestImage
    {
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "pdnhost-tests-" + Guid.NewGuid().ToString("N"));

        public static string Temp(string name)
        {
            Directory.CreateDirectory(Dir);
            return Path.Combine(Dir, Guid.NewGuid().ToString("N").Substring(0, 8) + "-" + name);
        }

        public static string Make(int width, int height, Func<int, int, Color> pixel)
        {
            string path = Temp("in.png");
            using (Bitmap b = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        b.SetPixel(x, y, pixel(x, y));
                b.Save(path, ImageFormat.Png);
            }
            return path;
        }

        public static (int Code, string Output) Run(params string[] args)
        {
            TextWriter old = Console.Out;
            StringWriter output = new StringWriter();
            string cwd = Environment.CurrentDirectory;
            Console.SetOut(output);
            try
            {
                return (PdnHost.Program.Main(args), output.ToString());
            }
            finally
            {
                Console.SetOut(old);
                Environment.CurrentDirectory = cwd;
            }
        }

        public static Bitmap Load(string path)
        {
            using (Bitmap b = new Bitmap(path))
                return new Bitmap(b);
        }
    }
}
