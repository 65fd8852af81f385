/*
 * Holds the settings of a conditional hue and saturation effect: hue and saturation ranges, a hue
 * action with its parameter, a saturation parameter, and a second action with its own parameter.
 * Clone goes through the protected copy constructor, which copies each field.
 */
namespace PaintDotNet.Effects
{
    public class CondHSConfigToken : EffectConfigToken
    {
	    public double LSatRange, USatRange;
	    public double LHueRange, UHueRange;

        public int HueAction; //0 = none, 1 = arbitrary, 2 = abs to <param>, 3 = offset by <param>,
                                //4 = multiply by <param>, 5 = Superimpose <param>

	    public double HueParam;

	    public double LParam;
        public int SatParam;
        public int LAction;           //0 = none, 1 = arbitrary, 2 = abs to <LParam>, 3 = offset by <LParam>,
                                        //4 = multiply by <LParam>,5 = add <LParam>,  6 = superimpose <LParam>

	    public override object Clone()
	    {
		    return new CondHSConfigToken(this);
	    }

	    /// <summary>
	    /// The defaults select hue action 1 and a saturation range of 0.01 to 1, so a fresh token
	    /// already reports an action.
	    /// </summary>
	    public  CondHSConfigToken(double DefaultLowerHue, double DefaultUpperHue, double DefaultHueParam) :
		    base()
	    {

		    LHueRange = DefaultLowerHue;
		    UHueRange = DefaultUpperHue;
		    HueParam = DefaultHueParam;

		    LSatRange = 0.01;
		    USatRange = 1f;
		    SatParam = 100;

		    HueAction = 1;
		    LAction = 0;
		    LParam = 0;
	    }
	    protected CondHSConfigToken(CondHSConfigToken copyMe)
		    :base(copyMe)
	    {
            LSatRange	= copyMe.LSatRange;
            USatRange	= copyMe.USatRange;
            LHueRange	= copyMe.LHueRange;
            UHueRange	= copyMe.UHueRange;
            HueAction	= copyMe.HueAction;
            HueParam	= copyMe.HueParam;
            SatParam	= copyMe.SatParam;
            LAction		= copyMe.LAction;
            LParam		= copyMe.LParam;
	    }

        public bool HaveAction()
        {
            // SatParam counts as an action whenever it differs from 100, its default.
            if(HueAction != 0 || LAction != 0 || SatParam != 100)
                return true;
            else
                return false;
        }
    }
}
