/*
 * Holds the settings the render pass reads: the grid step in each direction, the pattern type and
 * the draw mode. It also carries flags for alpha-only drawing, keeping the background, swapping
 * colours, using the brush width, brightness-scaled dots and linked steps.
 */
using PaintDotNet;
using PaintDotNet.Effects;

namespace GridMaker
{
    public class EffectPluginConfigToken
        : EffectConfigToken
    {
        public int GridStepX;
        public int GridStepY;
        public int Type;
        public int DrawMode;
        public bool Alpha;
        public bool KeepBG;
        public bool Invert;
        public bool UseBrushWidth;
        public bool UseVariation;
        public bool Linked;

        /// <summary>
        /// The defaults give a 10 by 10 one-pixel grid anchored by draw mode 0, with linked steps
        /// turned on.
        /// </summary>
        public EffectPluginConfigToken()
        {
            this.GridStepX = 10;
            this.GridStepY = 10;
            this.Type = 0;
            this.DrawMode = 0;
            this.Alpha = false;
            this.KeepBG = false;
            this.Invert = false;
            this.UseBrushWidth = false;
            this.UseVariation = false;
            this.Linked = true;
        }

        protected EffectPluginConfigToken(EffectPluginConfigToken copyMe)
            : base(copyMe)
        {
            this.GridStepX = copyMe.GridStepX;
            this.GridStepY = copyMe.GridStepY;
            this.Type = copyMe.Type;
            this.DrawMode = copyMe.DrawMode;
            this.Alpha = copyMe.Alpha;
            this.KeepBG = copyMe.KeepBG;
            this.Invert = copyMe.Invert;
            this.UseBrushWidth = copyMe.UseBrushWidth;
            this.UseVariation = copyMe.UseVariation;
            this.Linked = copyMe.Linked;
        }

        /// <summary>
        /// Copies through the protected copy constructor, field by field, so the result is a
        /// separate token.
        /// </summary>
        public override object Clone()
        {
            return new EffectPluginConfigToken(this);
        }
    }
}
