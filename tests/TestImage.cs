using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Makes small pictures and runs PdnHost's own command line on them.</summary>
    public static class TestImage
    {
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "pdnhost-tests-" + Guid.NewGuid().ToString("N"));

        static TestImage()
        {
            // the plug-ins' user settings (Mono keeps user.config there) go to a folder of the tests' own, not the user's
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Temp("data"));
        }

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

        /// <summary>Runs an effect on the picture through PdnHost and gives the picture it wrote.</summary>
        public static Bitmap Render(string effect, string input, params string[] settings)
        {
            string output = Temp("out.png");
            var (code, text) = Run(new[] { "run", effect, input, output }.Concat(settings).ToArray());
            Assert.True(code == 0, text);
            return Load(output);
        }

        /// <summary>The same with --dialog: shown works on the dialog as a user would and closes it.</summary>
        public static Bitmap Render(Action<Form> shown, string effect, string input, params string[] settings)
        {
            PdnHost.Program.DialogShown += shown;
            try
            {
                return Render(effect, input, settings.Concat(new[] { "--dialog" }).ToArray());
            }
            finally
            {
                PdnHost.Program.DialogShown -= shown;
            }
        }

        public static Bitmap Load(string path)
        {
            using (Bitmap b = new Bitmap(path))
                return new Bitmap(b);
        }
    }
}
