/*
 * A toolbar item that moves one entry forward in GlobalData's history, when a later entry exists,
 * and restores the canvas from it. It requests a canvas repaint in every case.
 */
#region UICode

using System.Drawing;

#endregion

namespace CustomBrushesMini
{
    public class Redo : PMenuItem
    {
        #region PluginCode

        string PMenuItem.Text()
        {
            return "Redo";
        }

        Image PMenuItem.Icon()
        {
            return Properties.Resources.arrow_redo;
        }

        void PMenuItem.Run()
        {
            GlobalData.LogAction("Started Redo.");
            if (GlobalData.HistoryPos < GlobalData.History.Count - 1)
            {
                GlobalData.HistoryPos++;
                GlobalData.SetCanvasToHistory();
            }
            GlobalData.OnNeedsCanvasUpdate();
            GlobalData.LogAction("Finished Redo.");
        }

        #endregion
    }
}
