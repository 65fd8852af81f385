using System.IO;

namespace CustomBrushesMini
{
    public static class StreamTools
    {
        /// <summary>
        /// Reads an unsigned big-endian number of the given byte count, as GIMP brush headers hold.
        /// </summary>
        public static int ReadNumber(Stream s, int bytes)
        {
            int n = 0;
            for (int i = 0; i < bytes; i++)
            {
                n = (n << 8) | s.ReadByte();
            }
            return n;
        }
    }
}
