/*
 * Menu action that logs its start, copies the saved reset image into the working image surface,
 * asks for a canvas redraw and logs its end.
 */
using PaintDotNet;

namespace CustomBrushesMini
{
    public class Reset : PMenuItem
    {
        string PMenuItem.Text()
        {
            return "Reset";
        }

        System.Drawing.Image PMenuItem.Icon()
        {
            return CustomBrushesMini.Properties.Resources.arrow_left;
        }

        void PMenuItem.Run()
        {
            GlobalData.LogAction("Started reset.");
            GlobalData.image.CopySurface(Surface.CopyFromBitmap(GlobalData.resetimage));
            GlobalData.OnNeedsCanvasUpdate();
            GlobalData.LogAction("Finished reset.");
        }
    }
}
