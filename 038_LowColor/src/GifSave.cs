using PaintDotNet;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LowColor
{
    public class GIFSave : PropertyBasedFileType
    {
        public GIFSave()
            : base("GIF (Low color)",
                   FileTypeFlags.SupportsSaving |
                   FileTypeFlags.SupportsLoading,
                   new string[] { ".gif" })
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

        /// <summary>
        /// Saves through GDI+ into memory, then copies the bytes to the output, rewriting the flag
        /// byte, trimming the palette and adding a transparency index on the way.
        /// </summary>
        protected override void OnSaveT(Document input, Stream output, PropertyBasedSaveConfigToken token, Surface scratchSurface, PaintDotNet.ProgressEventHandler progressCallback)
        {
            // Bytes skipped in the memory stream after the kept palette part: for 16 colours, 768
            // minus 48 equals 720.
            int SkippedBytes = 720;
            int PaletteSize = 48;

            LowColorFileTypeFactory.TokenSettings Settings = LowColorFileTypeFactory.ReadToken(token);
            
            using (RenderArgs args = new RenderArgs(scratchSurface))
            {
                input.Render(args, true);
            }

            // First reduce the colour of the exported image using PDN's quantizer. 
            Bitmap ExportImage = LowColorFileTypeFactory.createLowColor(scratchSurface, Settings.CustomColors, Settings.ColorMode, Settings.DitherLevel, false, progressCallback, this);
            // Find out if the image has any transparent colours. 
            int ImageTransparency = -1; 
            // Stops at the first fully transparent palette entry; setting i to the count ends the
            // loop.
            for (int i = 0; i < Settings.CustomColors; i++)
            {
                if (ExportImage.Palette.Entries[i].A == 0) { ImageTransparency = i; i = Settings.CustomColors; }
            }
                        
            // Images over 16 colours don't need to make all these byte shifts,
            // so override these variables to not make any position changes.
            if ((Settings.CustomColors > 16))
            {
                // 768 bytes is a full 256 entry palette of 3 bytes each, so nothing is skipped.
                PaletteSize = 768;
                SkippedBytes = 0;
            }
            
            // 2 colours require a *smaller* palette, and skip further along in the stream
            if (Settings.CustomColors == 2)
            {
                PaletteSize = 6;
                // 720 + 42 = 762 skipped, which with the 6 kept bytes again makes 768.
                SkippedBytes += 42;
            }

            // Save the amended colour data into a MemoryStream object that we'll process before writing it to the real output stream.
            System.IO.MemoryStream GifStream = new System.IO.MemoryStream();
            // ExportImage is disposed right after this and is not read again.
            ExportImage.Save(GifStream, ImageFormat.Gif);
            ExportImage.Dispose();
            GifStream.Position = 0;  

            // Now send it to the actual output stream and make the processing changes on the fly.
            System.IO.BinaryWriter Wr = new BinaryWriter(output);
            

            // Copy the initial 10 bytes from the MemoryStream unchanged.
            for (int i = 0; i++ < 10; ) {   Wr.Write((byte)GifStream.ReadByte()); }

            // The colour count was written to file at byte 10, along with transparency and ordering information, so replace that byte.

            int b = GifStream.ReadByte();    
            
            // The byte read into b is dropped and replaced by a fixed value picked from the colour
            // count.
            if (Settings.CustomColors == 2)
            {
                Wr.Write((byte)128);
            } else if (Settings.CustomColors > 16) {
                Wr.Write((byte)247);
                
            } else {
                Wr.Write((byte)179);
            }
            
            // These two bytes follow the replaced one and are copied unchanged before the palette.
            Wr.Write((byte)GifStream.ReadByte());
            Wr.Write((byte)GifStream.ReadByte());

            // Copy the palette: 768 bytes over 16 colours, 6 for 2 colours, and 48 otherwise.
            for (int i = 0; i < PaletteSize; i++) { b = GifStream.ReadByte(); Wr.Write((byte)b); }

            // There's some white space now until the end of the colour megastream data. 
            GifStream.Position += SkippedBytes;

            // There's a small number of bytes here. Just write these out unchanged.
            for (int i = 0; i < 3; i++) { b = GifStream.ReadByte(); Wr.Write((byte)b); }

            // If we found a transparent index colour, need to write which colour is transparent.
            if (ImageTransparency != -1)
            {
                // Write the flag byte to say that a transparency setting is coming afterwards.                            
                Wr.Write((byte)1);
                // Skips the source's own flag byte, since a 1 was written in its place.
                GifStream.Position += 1;
                // Next two bytes are the same as the standard bytes, just copy them.
                b = GifStream.ReadByte();
                Wr.Write((byte)b); 
                b = GifStream.ReadByte();
                Wr.Write((byte)b); 
                // Then write the transparent colour's index in place of the original byte, and skip over that one.
                Wr.Write((byte)ImageTransparency);
                // The index and the skip keep the input and output streams the same length from
                // here on.
                GifStream.Position += 1;
                
            }

            // Now just copy the rest of the stream to the output, we're done!
            b = GifStream.ReadByte();
            // ReadByte returns -1 only at the end of the memory stream, so this copies everything
            // left.
            while (b != -1) { Wr.Write((byte)b); b = GifStream.ReadByte(); }
            Wr.Flush();
        }
    }
}
