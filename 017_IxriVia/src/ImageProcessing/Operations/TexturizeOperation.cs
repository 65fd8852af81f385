/*
 * Blends a texture into the image through the emboss operation. Each Apply resizes the texture to
 * the source size into a private bitmap before base.Apply runs.
 */
using System;
using IxriVia.Mathematics.LinearAlgebra;
using IxriVia.Mathematics;
using System.Drawing;

namespace IxriVia.ImageProcessing.Operations
{
    public class TexturizeOperation : EmbossOperation
    {
        public PlanarBitmap Texture;
        public enum TextureScaleMethods { Mirror, Duplicate, Stretch }
        public TextureScaleMethods TextureScaleMethod;
        public float Amplitude = 0.5f;

        private PlanarBitmap _texture;


        public override void Apply()
        {
            // The generated default is stored in Texture, so later calls reuse it.
            if (Texture == null)
                Texture = TextureGenerator.TextureBitmap(TextureGenerator.CreatePixelTexture(10, 10));

            _texture = new PlanarBitmap();

            AbstractResizeOperation resizeOperation = null;

            // Mirror, Duplicate and Stretch each map to a resize operation; another value would
            // leave it null.
            switch (TextureScaleMethod)
            {
                case TextureScaleMethods.Stretch:
                    resizeOperation = new ResizeBilinearOperation();
                    break;
                case TextureScaleMethods.Duplicate:
                    resizeOperation = new ResizeDuplicationOperation();
                    break;
                case TextureScaleMethods.Mirror:
                    resizeOperation = new ResizeDuplicationMirrorOperation();
                    break;
            }

            // The texture is resized to the source's width and height.
            resizeOperation.NewWidth = GetSource().Width;
            resizeOperation.NewHeight = GetSource().Height;
            resizeOperation.SrcBitmap = Texture;
            resizeOperation.DstBitmap = _texture;
            resizeOperation.Apply();
            // Runs after _texture is built, so the texture matches the image size.
            base.Apply();
        }
    }
}
