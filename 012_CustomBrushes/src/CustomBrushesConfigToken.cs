/*
 * Carries the rendered brush surface from the dialog to Render.
 */
using PaintDotNet;
using PaintDotNet.Effects;

namespace CustomBrushes
{
    class CustomBrushesConfigToken : EffectConfigToken
    {
        public Surface TheImage;

        public CustomBrushesConfigToken()
        {
        }

        /// <summary>
        /// Copies only the reference, so clones share the same Surface.
        /// </summary>
        public CustomBrushesConfigToken(CustomBrushesConfigToken copyMe)
        {
            TheImage = copyMe.TheImage;
        }

        public override object Clone()
        {
            return new CustomBrushesConfigToken(this);
        }
    }
}
