/*
 * Registers a configurable effect that draws nothing itself and instead passes the source bitmap
 * and its bounds to the dialog it created, setting the bounds through Invoke on that dialog's
 * thread.
 */
using System;
using System.Drawing;
using PaintDotNet;
using PaintDotNet.Effects;
using System.Windows.Forms;

namespace AnimationEffect
{
    public class AnimationEffect : Effect
    {
        /// <summary>
        /// Kept from CreateConfigDialog so OnSetRenderInfo can reach the dialog; null until one is
        /// made.
        /// </summary>
        private AnimationHelper dlg = null;

        public AnimationEffect()
            : base(
            "AnimationHelper",
            Resource1.Icon,
            "Animation",
            EffectFlags.Configurable)
        {
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            dlg = new AnimationHelper();
            return dlg;
        }

        /// <summary>
        /// Left empty, so destination pixels are not written.
        /// </summary>
        public override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
        }

        protected override void OnSetRenderInfo(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            // A render repeated without opening the dialog has no player to feed.
            if (dlg == null)
                return;
            dlg.Img = srcArgs.Bitmap;
            // ImgRect is set through Invoke so it runs on the dialog's creating thread, while Img
            // is assigned directly.
            dlg.Invoke(
                new Action(() => { dlg.ImgRect = srcArgs.Bounds; }));
        }
    }
}
