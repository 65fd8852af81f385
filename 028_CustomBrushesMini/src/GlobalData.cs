using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PaintDotNet;

namespace CustomBrushesMini
{
    /// <summary>
    /// The painting window's shared state: the brush settings, the painted layer and the undo
    /// history, whose snapshots are PNG files in CBInfo.HistoryDirectory.
    /// </summary>
    public static class GlobalData
    {
        public static int Size;
        public static int ZoomStage;
        public static int rcspacing;
        public static int BrushType;
        public static Bitmap CurrentBrush;
        public static SizeBrush[] ModeBrushes;
        public static Color primarycol;

        public static Surface SourceSurface;
        public static Surface image;
        public static Graphics g;
        public static Bitmap resetimage;

        public static List<string> History;
        public static int HistoryPos;

        public static event EventHandler NeedsCanvasUpdate;
        public static event EventHandler NeedsZoom;
        public static event EventHandler NeedsReindex;

        public static void OnNeedsCanvasUpdate()
        {
            if (NeedsCanvasUpdate != null) NeedsCanvasUpdate(null, EventArgs.Empty);
        }

        public static void OnNeedsZoom()
        {
            if (NeedsZoom != null) NeedsZoom(null, EventArgs.Empty);
        }

        public static void OnNeedsReindex()
        {
            if (NeedsReindex != null) NeedsReindex(null, EventArgs.Empty);
        }

        /// <summary>
        /// Starts a new window: default settings, no brush, no layer, empty history, and no handlers
        /// left from an earlier window.
        /// </summary>
        public static void InitVars()
        {
            ZoomStage = 10;
            rcspacing = 50;
            BrushType = 0;
            CurrentBrush = null;
            image = null;
            ModeBrushes = new SizeBrush[ModeDirectory.GetBrushModes().Length];
            History = new List<string>();
            HistoryPos = -1;
            NeedsCanvasUpdate = null;
            NeedsZoom = null;
            NeedsReindex = null;
        }

        public static void LogAction(string action)
        {
            Debug.WriteLine(action, "Custom Brushes");
        }

        /// <summary>
        /// Keeps the layer as it is now for Reset, and as the first history step.
        /// </summary>
        public static void ResetSave()
        {
            resetimage = new Bitmap(image.CreateAliasedBitmap());
            UndoSave();
        }

        /// <summary>
        /// Saves the layer as the step after the current one; steps that were undone are dropped.
        /// </summary>
        public static void UndoSave()
        {
            History.RemoveRange(HistoryPos + 1, History.Count - HistoryPos - 1);
            string file = Path.Combine(CBInfo.HistoryDirectory, History.Count + ".png");
            using (Bitmap layer = image.CreateAliasedBitmap())
            {
                layer.Save(file, ImageFormat.Png);
            }
            History.Add(file);
            HistoryPos = History.Count - 1;
            LogAction("Saved history step " + HistoryPos + ".");
        }

        /// <summary>
        /// Puts the history step at HistoryPos back on the layer.
        /// </summary>
        public static void SetCanvasToHistory()
        {
            using (Bitmap step = new Bitmap(History[HistoryPos]))
            {
                image.CopySurface(Surface.CopyFromBitmap(step));
            }
        }
    }
}
