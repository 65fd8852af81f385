using PaintDotNet;
using PaintDotNet.Effects;

// The effect config token is a container that stores your effect's settings.

namespace HexaGrid
{
    public class EffectPluginConfigToken : EffectConfigToken
    {
        public int SizeHexa;
        public float BrushWidth;
        public bool AntiAliased;
        public int DrawMode;
        
        public EffectPluginConfigToken()
            : base()
        {
            // Defaults shown before the user changes anything: 100 for the hexagon size and 2.0
            // for the line width.
            this.SizeHexa = 100;
            this.BrushWidth = 2.0f;
            this.AntiAliased = false;
            // DrawMode is a plain int, so any code that reads it must handle values it does not
            // expect.
            this.DrawMode = 1;
        }

        // This is a special "copy constructor"—it should retrieve a clone
        // of the argument EffectConfigToken object.
        protected EffectPluginConfigToken(EffectPluginConfigToken copyMe)
            : base(copyMe)
        {
            this.SizeHexa = copyMe.SizeHexa;
            this.BrushWidth = copyMe.BrushWidth;
            this.AntiAliased = copyMe.AntiAliased;
            this.DrawMode = copyMe.DrawMode;
        }

        /// <summary>
        /// Paint.NET copies tokens through Clone, so every field added here must also be copied in
        /// the copy constructor, or the copy falls back to the default.
        /// </summary>
        public override object Clone()
        {
            return new EffectPluginConfigToken(this);
        }
    }
}
