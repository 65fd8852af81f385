/*
 * Finds the plugin's folders for brushes, their thumbnail cache and history, makes them on first
 * run, and builds the file-dialog filter for brush files. Each path is rebuilt on every read,
 * which keeps the thumbnail folder inside the brush folder, while history goes to the system temp
 * folder.
 */
using System.IO;
using System.Windows.Forms;

namespace CustomBrushesMini
{
    internal class CBInfo
    {

        public static string BrushDirectory
        {
            get { return Path.Combine(PaintDotNet.PdnInfo.UserDataPath, "Custom Brushes"); }
        }

        public static string ThumbCacheDirectory
        {
            get { return Path.Combine(BrushDirectory, "ThumbCache"); }
        }

        public static string HistoryDirectory
        {
            get { return Path.Combine(Path.GetTempPath(), "CBHistory"); }
        }
        

        /// <summary>
        /// First startup checks -- makes new directories if needed.
        /// </summary>
        public static void CreateFileStructure()
        {
            if (!Directory.Exists(BrushDirectory))
            {
                Directory.CreateDirectory(BrushDirectory);
                // The two bundled brushes are written only when the brush folder itself was
                // missing, so deleting them later does not bring them back.
                CustomBrushesMini.Properties.Resources.thebrush.Save(Path.Combine(BrushDirectory, "thebrush.png"));
                CustomBrushesMini.Properties.Resources.spraypaint.Save(Path.Combine(BrushDirectory, "spraypaint.png"));
            }
            if (!Directory.Exists(ThumbCacheDirectory))
            {
                Directory.CreateDirectory(ThumbCacheDirectory);
            }
            if (!Directory.Exists(HistoryDirectory))
            {
                Directory.CreateDirectory(HistoryDirectory);
            }
        }

        public static string SupportedImageFormats
        {
            get
            {
                string imageExtensions = "*.bmp;*.png;*.gif;*.jpg;*.jpeg";
                string gimpExtensions = "*.gbr";
                // Gives three name|pattern pairs, the first combining both lists, in the form file
                // dialogs expect.
                return "All Brushes|" + imageExtensions + ";" + gimpExtensions +
                        "|Image Brushes|" + imageExtensions +
                        "|GIMP brushes|" + gimpExtensions;
            }
        }
        

    }
}
