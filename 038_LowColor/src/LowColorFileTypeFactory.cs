/*
 * Registers the BMP, GIF and PNG low-colour file types with Paint.NET and holds the shared pieces
 * their handlers call: the save property collection and its UI, loading through GDI+, reading a
 * save token, and packing a quantized bitmap into a true indexed bitmap. A save handler calls
 * ReadToken first, then createLowColor, then clonePaletteImage with the same colour count, so the
 * pixel format chosen matches the palette size. showQuantProgress reads the shared static fields
 * ProgressCallBack and customPercent, which must be set before it runs.
 */
using System;
using System.Collections.Generic;
using PaintDotNet;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LowColor
{
    public partial class LowColorFileTypeFactory : IFileTypeFactory
    {
        /// <summary>
        /// These values are the property names, used as keys both when the properties are built in
        /// CreateProperties and when they are read back in ReadToken.
        /// </summary>
        internal enum TokenProperties
        {
            ColorMode,
            CustomColors,
            Dither
        }

        internal enum ColorOptions 
        {
            BlackAndWhite,
            SixteenColor,
            NinetySixColor,
            Custom
        }

        internal const int PDN_MINIMUM_COLS = 8;
        public static ProgressEventHandler QuantizeProgress;
        internal static ProgressEventHandler ProgressCallBack;
        /// <summary>
        /// ReadToken compares the chosen string against these entries, and the read-only rule uses
        /// entry 3, so reordering them changes which mode forces which colour count.
        /// </summary>
        public static string[] ColorModes = new string[] { "Black and white", "16 color", "96 color", "Custom (2-256)" };
        internal struct TokenSettings
        {
            public string ColorMode;
            public int DitherLevel;
            public int CustomColors;
        }

        /// <summary>
        /// When true, showQuantProgress reports 80% of the quantizer's percentage, e.g. 50 becomes
        /// 40.
        /// </summary>
        internal static bool customPercent = false;

        public FileType[] GetFileTypeInstances()
        {
            return new FileType[] { new BMPSave(), new GIFSave(), new PNGSave() };
        }

        internal static ControlInfo SaveConfigUI(ControlInfo DefaultUI)
        {
            // Shows the colour modes as radio buttons instead of the default control for a list
            // choice.
            DefaultUI.SetPropertyControlType(LowColorFileTypeFactory.TokenProperties.ColorMode, PropertyControlType.RadioButton);
            return DefaultUI;
        }

        internal static PropertyCollection CreateProperties()
        {
            List<Property> props = new List<Property>();

            // Default choice is index 1, "16 color".
            props.Add(new StaticListChoiceProperty(TokenProperties.ColorMode, ColorModes, 1));
            // Custom colour count defaults to 16 and is limited to 2–256.
            props.Add(new Int32Property(TokenProperties.CustomColors, 16, 2, 256));
            // Dither level defaults to 3, range 0–8.
            props.Add(new Int32Property(TokenProperties.Dither, 3, 0, 8));

            List<PropertyCollectionRule> rules = new List<PropertyCollectionRule>();

            // 256 custom colour slider only enabled when custom options enabled.
            ReadOnlyBoundToValueRule<object, StaticListChoiceProperty> readOnlyRule = new ReadOnlyBoundToValueRule<object, StaticListChoiceProperty> (TokenProperties.CustomColors, TokenProperties.ColorMode, LowColorFileTypeFactory.ColorModes[3], true);
            // With the inverse flag set, the custom colour slider is read-only unless the mode is
            // "Custom (2-256)".
            rules.Add(readOnlyRule);

            return new PropertyCollection(props, rules);
        }

        internal static Document Load(Stream input)
        {
            Image img = Image.FromStream(input);
            return Document.FromImage(img); 
        }

        internal static TokenSettings ReadToken(PropertyBasedSaveConfigToken Token)
        {
            
            TokenSettings Settings = new TokenSettings();
            // The list property's value is the chosen string itself, so ToString gives a text
            // comparable with ColorModes.
            Settings.ColorMode = Token.Properties[TokenProperties.ColorMode].Value.ToString();
            Settings.CustomColors = (int) Token.Properties[TokenProperties.CustomColors].Value;
            Settings.DitherLevel = (int) Token.Properties[TokenProperties.Dither].Value;
        
            // Preset modes override the slider: black and white gives 2, 16 color gives 16, 96
            // color gives 96. With the slider at 200 and "16 color" chosen, the result is 16; only
            // Custom keeps the slider value.
            if (Settings.ColorMode == ColorModes[0]) { Settings.CustomColors = 2; }
            if (Settings.ColorMode == ColorModes[1]) { Settings.CustomColors = 16; }
            if (Settings.ColorMode == ColorModes[2]) { Settings.CustomColors = 96; }
            
      
            return Settings;
        }

        internal unsafe static Bitmap clonePaletteImage(int CustomColors, Bitmap SourceImage)
        {

            // Set up the destination image: Width, height and pixel format
            PixelFormat format = PixelFormat.Format4bppIndexed;
            // More than 16 colours gives 8bpp, exactly 2 gives 1bpp, and 3–16 gives 4bpp; e.g. 96
            // gives 8bpp and 10 gives 4bpp.
            if (CustomColors > 16) { format = PixelFormat.Format8bppIndexed; }
            if (CustomColors == 2) { format = PixelFormat.Format1bppIndexed; }
            Bitmap IndexedBitmapCopy = new Bitmap(SourceImage.Width, SourceImage.Height, format);
            
            // Fill the output image's palette with the source image's colours.
            ColorPalette palette = IndexedBitmapCopy.Palette;
            // Copies as many source entries as the target palette holds (2, 16 or 256), so the
            // source palette must have at least that many. Bitmap.Palette returns a copy, hence
            // the edited palette is assigned back on the next line.
            for (int i = 0; i < IndexedBitmapCopy.Palette.Entries.Length; ++i) { palette.Entries.SetValue(SourceImage.Palette.Entries[i], i);  }
            IndexedBitmapCopy.Palette = palette;

            if (format == PixelFormat.Format8bppIndexed)
            {
                // For 8bpp the result is a clone of the source, keeping the source's own pixel
                // format and palette.
                IndexedBitmapCopy = (Bitmap)SourceImage.Clone();
            }
            else
            {
                BitmapData IndexedBitmapData = IndexedBitmapCopy.LockBits(new Rectangle(0, 0, IndexedBitmapCopy.Width, IndexedBitmapCopy.Height), ImageLockMode.ReadWrite, IndexedBitmapCopy.PixelFormat);
                BitmapData SourceBitmapData = SourceImage.LockBits(new Rectangle(0, 0, SourceImage.Width, SourceImage.Height), ImageLockMode.ReadOnly, SourceImage.PixelFormat);

                // output pntr
                byte* outpbyte = (byte*) 0;
                
                for (int y = 0; y < SourceBitmapData.Height; y++)
                {
                    for (int x = 0; x < IndexedBitmapData.Width; x++)
                    {
                        // The source is read as one byte per pixel, each byte being a palette
                        // index.
                        byte* inpbyte = ((byte*)SourceBitmapData.Scan0) + (y * SourceBitmapData.Stride) + x;

                        // 1bpp packs eight pixels per byte, most significant bit first: x = 10
                        // lands in byte 1 with bit value 2^(7-2) = 32. Any non-zero index sets the
                        // bit, so only palette entries 0 and 1 appear.
                        if (IndexedBitmapCopy.PixelFormat == PixelFormat.Format1bppIndexed)
                        {
                            // 1bpp pixel format: set the pixel's bit when the source index is not zero.
                            outpbyte = ((byte*)IndexedBitmapData.Scan0) + (y * IndexedBitmapData.Stride) + x / 8;
                            int OldByte = *outpbyte;
                            int BitValue = Convert.ToByte(Math.Pow(2, 7 - x % 8));
                            int BitSet = 0; if (*inpbyte == 0) { BitSet = 0; } else { BitSet = 1; }

                            *outpbyte = Convert.ToByte(OldByte | (BitValue * BitSet));

                        }
                        else
                        {
                            // 4bpp pixel format: write the source index into the right nybble.
                            outpbyte = ((byte*)IndexedBitmapData.Scan0) + (y * IndexedBitmapData.Stride) + x / 2;
                            // 4bpp packs two pixels per byte: even x goes into the top nybble, odd
                            // x into the bottom, e.g. x = 3 fills the low half of byte 1. Only the
                            // low 4 bits of the source index are kept.
                            Nybble Nyb = new Nybble(*inpbyte, false);
                            *outpbyte = Nyb.ByteOutput(*outpbyte, x % 2 == 0);
                        }
                    }
                }

                IndexedBitmapCopy.UnlockBits(IndexedBitmapData);
                SourceImage.UnlockBits(SourceBitmapData);
            }
            
            return IndexedBitmapCopy;
        }

        /// <summary>
        /// Forwards quantizer progress to ProgressCallBack, scaled down to 80% when customPercent
        /// is set.
        /// </summary>
        private static void showQuantProgress(object sender, ProgressEventArgs ProgEventArgs)
        {
            double ProgEventValue = ProgEventArgs.Percent;
            if (LowColorFileTypeFactory.customPercent)
            {
                ProgEventValue *= 0.80; 
            }
            LowColorFileTypeFactory.ProgressCallBack(sender, new ProgressEventArgs(ProgEventValue));
        }
    }
}
