/*
 * Builds a new array of seven toolbar items on each call, undo and redo first.
 */
namespace CustomBrushesMini
{
    public static class ItemDirectory
    {
        public static PMenuItem[] GetItems()
        {
            return new PMenuItem[]{ new Undo(), new Redo(), new Reset(), new ZoomIn(), new ZoomOut(),
                new AddBrush(), new ViewBrushes() };
        }
    }
}
