/*
 * Holds a 4-bit value and merges it into one half of a byte without touching the other half;
 * clonePaletteImage uses it to pack two 4bpp pixel indices into each byte.
 */
using PaintDotNet;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing.Imaging;

namespace LowColor
{
    internal class Nybble
    {
        private enum ByteParts
        {
        Bottom4Bits = 15,
        Top4Bits = 240
        }
    
        private int nybValue;
    
        // Constructor A
        public Nybble(byte SourceByte, bool TopPart)
        {
            // Top half divides by 16 after masking: for 0xA7 the top nybble is 10 and the bottom
            // nybble is 7.
            if (TopPart) { nybValue = ((SourceByte & (int)ByteParts.Top4Bits) / 16); }
            else { nybValue = (SourceByte & (int)ByteParts.Bottom4Bits); }
        }

        // Constructor B
        public Nybble(int Value)
        {
            this.nybValue = Value;
        }

        public byte ByteOutput(byte SourceByte, bool TopPart)
        {
            // Masks out the half being written and ORs in the value, shifted up by 16 for the top
            // half.
            if (TopPart) { return (byte)((SourceByte & (int)ByteParts.Bottom4Bits) | (nybValue * 16)); }
            else { 	return (byte)((SourceByte & (int)ByteParts.Top4Bits) | (nybValue)); }
        }
    }
}
