/*
 * Holds the emboss offsets DX and DY, both 1 by default.
 */
namespace IxriVia.ImageProcessing.Operations
{
    public class EmbossOperation : BitmapOperation
    {
        public int DX = 1;
        public int DY = 1;
    }
}
