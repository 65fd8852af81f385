namespace PaletteFromImage
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using PaintDotNet;
    using PaintDotNet.Effects;
    using PDNPalette;
    
    public class SavePalette: Effect
    {
        
        bool saved;
        readonly object savedLock = new object();
        public SavePalette() : 
                base("Palette from image", System.Drawing.Image.FromStream(typeof(SavePalette).Assembly.GetManifestResourceStream("PaletteFromImage.SavePalette.png")), "Tools")
        {
        }
        
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            // Render runs once per batch of regions, on several threads at once, so this flag,
            // read and set under the lock, keeps the palette from being built and saved more than
            // once per effect instance.
            lock (savedLock)
            {
                if (!saved)
                {
                    PDNQuantize q= new PDNQuantize();
                    PaletteHandler handler = new PaletteHandler();
                    handler.SavePalette(q.ReduceColours(srcArgs.Surface), true);
                    saved = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Derives from FileType only to reach its protected Quantize method; it is never registered as
    /// a loadable format.
    /// </summary>
    public class PDNQuantize : FileType
    {
        
        public PDNQuantize() : 
                base("Dummy quantizer", FileTypeFlags.None, new string[0])
        {
        }
        
        protected override Document OnLoad(System.IO.Stream input)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        
        public ColorPalette ReduceColours(Surface SourceSurface)
        {
            // Asks for at most 96 colours and returns only the resulting palette.
            return base.Quantize(SourceSurface, 0, 96, true, null).Palette;
        }
    }
}
