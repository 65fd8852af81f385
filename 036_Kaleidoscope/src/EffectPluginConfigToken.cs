using PaintDotNet;
using PaintDotNet.Effects;

namespace Kaleidoscope
{
	/// <summary>
	/// This is the class that is used to communicate information from the GUI to the plugin effect
	/// </summary>
	public class EffectPluginConfigToken : EffectConfigToken
	{
		//A class for the main effect to communicate with the GUI
		public int NbPce;
		public int SelPce;
		public int ColorAdj;
		public int RadAdj;
		public int DisplayOption;
		public float AngleRot;
		public bool Helper;

		/// <summary>
		/// These defaults set 16 wedges, the first wedge selected, full radius and rotation only.
		/// </summary>
		public EffectPluginConfigToken()
		{
			//initialize the class with "default" settings
			NbPce = 4;
			SelPce = 0;
			ColorAdj = 1;
			RadAdj = 100;
			DisplayOption = 1;
			AngleRot = 0f;
			Helper = false;
		}

		/// <summary>
		/// Any new field must also be copied here, or settings are lost when Paint.NET clones the
		/// token.
		/// </summary>
		protected EffectPluginConfigToken(EffectPluginConfigToken copyMe) : base(copyMe)
		{
			//a clone constructor
			NbPce = copyMe.NbPce;
			SelPce = copyMe.SelPce;
			ColorAdj = copyMe.ColorAdj;
			RadAdj = copyMe.RadAdj;
			DisplayOption = copyMe.DisplayOption;
			AngleRot = copyMe.AngleRot;
			Helper = copyMe.Helper;
		}

		public override object Clone()
		{ 
			//Return a copy of this class. This is a requirement of the Effect class
			return new EffectPluginConfigToken(this); 
		}
	}
}
