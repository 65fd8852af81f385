using PaintDotNet;
using PaintDotNet.Effects;

namespace PointBlur
{
}
