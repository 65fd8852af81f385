using PaintDotNet;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;


namespace LowColor
{
    /// <summary>
    /// Save format that writes 1, 4 or 8 bit indexed bitmaps, picking the depth from the colour
    /// count in the save settings.
    /// </summary>
    public class BMPSave : PropertyBasedFileType
    {
        // No point in 16bit colour bitmap as these can't have a palette section in the underlying file format
        // so we'll just have B&W, 16 and 256 colour options.
        public BMPSave()
            : base("Bitmap (Low color)",
                   FileTypeFlags.SupportsSaving |
                   FileTypeFlags.SupportsLoading,
                   new string[] { ".bmp" })
        {
        }

        public override ControlInfo OnCreateSaveConfigUI(PropertyCollection props)
        {
            return LowColorFileTypeFactory.SaveConfigUI(base.OnCreateSaveConfigUI(props));
        }

        public override PropertyCollection OnCreateSavePropertyCollection()
        {
            return LowColorFileTypeFactory.CreateProperties();    
        }

        protected override Document OnLoad(Stream input)
        {
            return LowColorFileTypeFactory.Load(input);
        }

        protected override void OnSaveT(Document input, Stream output, PropertyBasedSaveConfigToken token, Surface scratchSurface, PaintDotNet.ProgressEventHandler progressCallback)
        {
            LowColorFileTypeFactory.TokenSettings Settings = LowColorFileTypeFactory.ReadToken(token);

            using (RenderArgs args = new RenderArgs(scratchSurface))
            {
                // Flattens every layer onto the scratch surface, so the quantizer sees only the
                // composited image.
                input.Render(args, true);
            }

            // First use PDN's quantizer to reduce the colour of the exported image. 
            using (Bitmap ExportImage = LowColorFileTypeFactory.createLowColor(scratchSurface, Settings.CustomColors, Settings.ColorMode, Settings.DitherLevel, false, progressCallback, this))
            // Now we have an image with 16 colours, if we try and save it, we'll get a 24-bit colour picture saved, so we need to create a 
            // new Bitmap of the right pixel format, fill its palette with the right colours and then set the pixel data for it.
            // So we've got 3 bitmaps in total, the output one, the 24-bit colour image and the 16 (or less) colour image.
            using (Bitmap IndexedBitmapCopy = LowColorFileTypeFactory.clonePaletteImage(Settings.CustomColors, ExportImage))
            {
                // Only the indexed copy is saved; saving the quantized image directly would give a
                // 24-bit file. Both bitmaps are disposed after saving, also when Save throws.
                IndexedBitmapCopy.Save(output, ImageFormat.Bmp);
            }
        }
    }
}
