namespace IxriVia.ImageProcessing
{
    /// <summary>
    /// One colour read from a PlanarBitmap, each component nominally 0..1.
    /// </summary>
    public struct PlanarPixel
    {
        public float R;
        public float G;
        public float B;
    }
}
