using System.Drawing;

namespace CustomBrushesMini
{
    /// <summary>
    /// A brush file format; FormatDirectory lists them.
    /// </summary>
    public interface PBrushFormat
    {
        string[] GetExtension();
        Bitmap ReadBrush(string path);
    }
}
