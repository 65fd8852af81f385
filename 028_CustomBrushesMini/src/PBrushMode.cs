using System.Drawing;
using PaintDotNet;

namespace CustomBrushesMini
{
    /// <summary>
    /// A way of turning a brush image into stamps (colour, mask); ModeDirectory lists them.
    /// </summary>
    public interface PBrushMode
    {
        string GetName();
        string GetId();
        SizeBrush RenderBrush(Image brush);
        void DrawBrush(Surface scratch, Image brush, Size size, Point brushLoc);
    }
}
