/*
 * Names the configurable effect Vibrato and holds its three integer amounts.
 */
namespace PaintDotNet.Effects
{
    public partial class UserScript
    {
        int Amount1;
        int Amount2;
        int Amount3;

        public UserScript()
            : base("Vibrato", null, null, EffectFlags.Configurable)
        {
        }
    }
}
