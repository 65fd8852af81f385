/*
 * Supplies the folder where custom brushes live, under Paint.NET's user data path, and a
 * file-dialog filter for the image formats accepted as brushes.
 */
using System.IO;

namespace CustomBrushes
{
    class CBInfo
    {
        #region Variables
        public static string BrushDirectory
        {
            get
            {
                return Path.Combine(PaintDotNet.PdnInfo.UserDataPath, "Custom Brushes");
            }
        }
        public static string BrushFilterString
        {
            get
            {
                return "All Brushes|*.bmp;*.png;*.gif;*.tif;*.jpg;*.jpeg;*.emf;*.wmf";
            }
        }
        #endregion
    }
}
