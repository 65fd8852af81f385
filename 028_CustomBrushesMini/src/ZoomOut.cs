/*
 * Menu action that lowers the zoom stage by one and asks for a rezoom. At stage 1 or below it does
 * nothing, so 1 is the lowest stage.
 */
namespace CustomBrushesMini
{
    public class ZoomOut : PMenuItem
    {
        string PMenuItem.Text()
        {
            return "Zoom Out";
        }

        System.Drawing.Image PMenuItem.Icon()
        {
            return CustomBrushesMini.Properties.Resources.zoomout;
        }

        void PMenuItem.Run()
        {
            if (GlobalData.ZoomStage > 1)
            {
                GlobalData.ZoomStage--;
                GlobalData.OnNeedsZoom();
            }
        }
    }
}
