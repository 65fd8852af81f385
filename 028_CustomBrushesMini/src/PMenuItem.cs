using System.Drawing;

namespace CustomBrushesMini
{
    /// <summary>
    /// A toolbar item of the painting window; ItemDirectory lists them.
    /// </summary>
    public interface PMenuItem
    {
        string Text();
        Image Icon();
        void Run();
    }
}
