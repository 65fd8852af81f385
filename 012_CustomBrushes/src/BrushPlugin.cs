using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CustomBrushes
{
    /// <summary>
    /// Every Draw call receives the surface, colour, position and size as arguments, so a brush
    /// needs no stored state to draw. callssincepress lets a stroke change the longer the button is
    /// held.
    /// </summary>
    public interface BrushPlugin //interface of custom brushes
    {
        /// <summary>
        /// Search keywords for the brush
        /// </summary>
        string SearchKeywords { get; }
        /// <summary>
        /// Thumbnail image for the brush. The contract sets no size for it.
        /// </summary>
        Image BrushThumbnail { get; }

        /// <summary>
        /// Called when the brush is loaded
        /// </summary>
        void OnLoad();

        /// <summary>
        /// Drawing method of the brush
        /// </summary>
        /// <param name="g">Graphics being drawn on</param>
        /// <param name="selectedcolour">Currently selected brush color</param>
        /// <param name="cursorargs">Position of the cursor</param>
        /// <param name="brushsize">Currently selected brush size</param>
        /// <param name="callssincepress">Number of calls since the mouse button was pressed</param>
        void Draw(Graphics g, Color selectedcolour, MouseEventArgs cursorargs, int brushsize, int callssincepress);
    }
}
