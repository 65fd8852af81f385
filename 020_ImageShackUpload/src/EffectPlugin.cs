/*
 * Registers the upload tool with Paint.NET as a configurable effect named "Upload to..." in the
 * Tools submenu. All of its work happens in the EffectForm dialog, and Render draws nothing.
 */
using System.Drawing;
using System.Runtime;

using PaintDotNet;
using PaintDotNet.Effects;

namespace ImageShackUpload
{
    public class EffectPlugin
        : PaintDotNet.Effects.Effect
    {
        public static string StaticName
        {
            get
            {
                return "Upload to...";
            }
        }

        public static Bitmap StaticIcon
        {
            get
            {
                // A blank 10x10 bitmap serves as the menu icon.
                return new Bitmap(10, 10);
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return "Tools";
            }
        }

        /// <summary>
        /// EffectFlags.Configurable makes Paint.NET call CreateConfigDialog, which is where the
        /// upload form comes from.
        /// </summary>
        public EffectPlugin()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            return new EffectForm();
        }

        /// <summary>
        /// Writes nothing into dstArgs, so applying the effect itself changes no pixels.
        /// </summary>
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
        }
    }
}
