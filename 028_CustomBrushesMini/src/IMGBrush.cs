/*
 * Loads ordinary image files with the listed extensions as brushes by building a new Bitmap from
 * each file.
 */
using System.Drawing;

namespace CustomBrushesMini
{
    public class IMGBrush : PBrushFormat
    {
        string[] PBrushFormat.GetExtension()
        {
            return new string[] { ".png", ".gif", ".jpg", ".jpeg", ".bmp" };
        }

        Bitmap PBrushFormat.ReadBrush(string path)
        {
            return new Bitmap(Image.FromFile(path));
        }

    }
}
