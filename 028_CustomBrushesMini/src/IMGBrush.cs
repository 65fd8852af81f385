using System.Drawing;

namespace CustomBrushesMini
{
    public class IMGBrush : PBrushFormat
    {
        string[] PBrushFormat.GetExtension()
        {
            // Extensions carry the leading dot and match the image patterns in
            // SupportedImageFormats.
            string[] arr = { ".png", ".gif", ".jpg", ".jpeg", ".bmp" };
            return arr;
        }

        Bitmap PBrushFormat.ReadBrush(string path)
        {
            // The loaded image is copied into a new Bitmap, which is returned.
            Bitmap result = new Bitmap(Image.FromFile(path));
            return result;
        }

    }
}
