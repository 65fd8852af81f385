using PaintDotNet;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LowColor
{
    /// <summary>
    /// Saves a Paint.NET document as a low-colour PNG. The document is flattened into the scratch
    /// surface, reduced by createLowColor with transparency enabled, then repacked by
    /// clonePaletteImage into a bitmap whose pixel format matches the colour count (1, 4 or 8 bpp)
    /// before GDI+ writes it as PNG. Loading and the property set with its UI come from
    /// LowColorFileTypeFactory, shared with the BMP and GIF types.
    /// </summary>
    public class PNGSave : PropertyBasedFileType
    {
        public PNGSave()
            : base("PNG (Low color)",
                   FileTypeFlags.SupportsSaving |
                   FileTypeFlags.SupportsLoading,
                   new string[] { ".png" })
        { }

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
                // Renders every visible layer into the scratch surface, which is the surface
                // passed on for quantizing.
                input.Render(args, true);
            }

            // First reduce the colour of the exported image using PDN's quantizer. 
            using (Bitmap ExportImage = LowColorFileTypeFactory.createLowColor(scratchSurface, Settings.CustomColors, Settings.ColorMode, Settings.DitherLevel, true, progressCallback, this))
            // The same bitmap copying trick as Bitmap of creating another bitmap with the same palette and image data.
            using (Bitmap IndexedBitmapCopy = LowColorFileTypeFactory.clonePaletteImage(Settings.CustomColors, ExportImage))
            {
                // The indexed copy is what gets written, so the PNG keeps a palette; both bitmaps
                // are disposed when the using blocks end, also when Save throws.
                IndexedBitmapCopy.Save(output, ImageFormat.Png);
            }
        }
    }
}
