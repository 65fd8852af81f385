using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace LightningEffect
{
	[PluginSupportInfo(typeof(PluginSupportInfo),
					   DisplayName = "Lightning")]
	public class LightningEffectPlugin : PropertyBasedEffect
	{
		[ThreadStatic] // Every running thread generates its own value.
		private static Random RandomNumber;

		private int randomSeed;
		// randomSeed is the user parameter he supplies in the seed box of the effect user interface.
		// We set it according to what he supplies.

		private int instanceSeed;
		// instanceSeed is a random number that will be supplied once and only once for every instance of our effect.
		// Every time this effect is started, a new instance has to be created.
		// (PdN might create more than one instance of an effect if Rendering is happening)
		// The instance number will be stored until this effect is finished or exits.

		public static string StaticName
		{
			get
			{
				return "Lightning";
			}
		}

		public static Image StaticIcon
		{
			get
			{
				return new Bitmap(typeof(LightningEffectPlugin), "Lightning.png");
			}
		}

		public LightningEffectPlugin()
			: base(LightningEffectPlugin.StaticName, LightningEffectPlugin.StaticIcon, SubmenuNames.Render, EffectFlags.Configurable)
		{
			// The tick count is truncated to 32 bits; only its variation between instances matters
			// for seeding.
			this.instanceSeed = (int)DateTime.Now.Ticks;
		}

		public enum PropertyNames
		{
			Amount1,
			Amount2,
			Amount3,
			Amount4,
			Amount5,
			Amount6,
			Amount7,
			Amount8,
			Amount9,
		}

		public enum Amount6Options
		{
			Amount6Option1,
			Amount6Option2,
		}

		#region Properties

		private int Amount1;

		private int Amount2;

		private int Amount3;

		private double Amount4 = 0.36;

		private int Amount5 = 128;

		private byte Amount6;

		private byte Amount7 = 1;

		private bool Amount8;

		private int Amount9 = 50;


		protected override PropertyCollection OnCreatePropertyCollection()
		{
			List<Property> props = new List<Property>();


			props.Add(new Int32Property(PropertyNames.Amount1, 0, -12, 12));
			props.Add(new Int32Property(PropertyNames.Amount2, 0, -12, 12));
			props.Add(new Int32Property(PropertyNames.Amount3, 0, -12, 12));
			props.Add(new DoubleProperty(PropertyNames.Amount4, 0.36, 0.0, 1.0));
			props.Add(new Int32Property(PropertyNames.Amount5, 128, 2, 1000));
			props.Add(StaticListChoiceProperty.CreateForEnum<Amount6Options>(PropertyNames.Amount6, 0, false));
			props.Add(new Int32Property(PropertyNames.Amount7, 0, 0, 255));
			props.Add(new BooleanProperty(PropertyNames.Amount8, false));
			props.Add(new Int32Property(PropertyNames.Amount9, 50, 0, 100));

			return new PropertyCollection(props);
		}

		protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
		{
			ControlInfo configUI = CreateDefaultConfigUI(props);

			configUI.SetPropertyControlValue(PropertyNames.Amount1, ControlInfoPropertyNames.DisplayName, "Red Tint");
			configUI.SetPropertyControlValue(PropertyNames.Amount2, ControlInfoPropertyNames.DisplayName, "Green Tint");
			configUI.SetPropertyControlValue(PropertyNames.Amount3, ControlInfoPropertyNames.DisplayName, "Blue Tint");
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.DisplayName, "Roughness");
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.SliderLargeChange, 0.25);
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.SliderSmallChange, 0.05);
			configUI.SetPropertyControlValue(PropertyNames.Amount4, ControlInfoPropertyNames.UpDownIncrement, 0.01);
			configUI.SetPropertyControlValue(PropertyNames.Amount5, ControlInfoPropertyNames.DisplayName, "Scale");
			configUI.SetPropertyControlValue(PropertyNames.Amount6, ControlInfoPropertyNames.DisplayName, "Palette");
			configUI.SetPropertyControlType(PropertyNames.Amount6, PropertyControlType.RadioButton);
			PropertyControlInfo Amount6Control = configUI.FindControlForPropertyName(PropertyNames.Amount6);
			Amount6Control.SetValueDisplayName(Amount6Options.Amount6Option1, "Color");
			Amount6Control.SetValueDisplayName(Amount6Options.Amount6Option2, "Mono");
			configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.DisplayName, String.Empty);
			configUI.SetPropertyControlType(PropertyNames.Amount7, PropertyControlType.IncrementButton);
			configUI.SetPropertyControlValue(PropertyNames.Amount7, ControlInfoPropertyNames.ButtonText, "Reseed");
			configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.DisplayName, String.Empty);
			configUI.SetPropertyControlValue(PropertyNames.Amount8, ControlInfoPropertyNames.Description, "Transparent Background");
			configUI.SetPropertyControlValue(PropertyNames.Amount9, ControlInfoPropertyNames.DisplayName, "Transparency Amount");

			return configUI;
		}

		protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
		{
			this.Amount1 = newToken.GetProperty<Int32Property>(PropertyNames.Amount1).Value;
			this.Amount2 = newToken.GetProperty<Int32Property>(PropertyNames.Amount2).Value;
			this.Amount3 = newToken.GetProperty<Int32Property>(PropertyNames.Amount3).Value;
			this.Amount4 = newToken.GetProperty<DoubleProperty>(PropertyNames.Amount4).Value;
			this.Amount5 = newToken.GetProperty<Int32Property>(PropertyNames.Amount5).Value;
			// The choice value is an enum boxed as object, so it is unboxed to int before it is
			// narrowed to byte.
			this.Amount6 = (byte)(int)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Amount6).Value;
			// The increment-button value is limited to 0 to 255, so the byte cast keeps it intact.
			this.Amount7 = (byte)newToken.GetProperty<Int32Property>(PropertyNames.Amount7).Value;
			this.randomSeed = this.Amount7;
			this.Amount8 = newToken.GetProperty<BooleanProperty>(PropertyNames.Amount8).Value;
			this.Amount9 = newToken.GetProperty<Int32Property>(PropertyNames.Amount9).Value;
			base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
		}

		protected override void OnCustomizeConfigUIWindowProperties(PropertyCollection props)
		{
			// Change the effect's window title to our special title
			props[ControlInfoPropertyNames.WindowTitle].Value = "Lightning by Sample Author";
			base.OnCustomizeConfigUIWindowProperties(props);
		}

		#endregion

		#region Rendering

		protected override void OnRender(Rectangle[] rois, int startIndex, int length)
		{
			// With an empty batch there is no rois[startIndex] to seed from, so the method returns
			// early.
			if (length == 0)
			{
				// this happens sometimes.
				return;
			}
			// The generator is rebuilt from the first rectangle of each batch; the field is per
			// thread, so concurrent batches on different threads do not share one Random.
			RandomNumber = GetRandomNumberGenerator(rois, startIndex);

			for (int i = startIndex; i < startIndex + length; ++i)
			{
				Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
			}
		}

		private Random GetRandomNumberGenerator(Rectangle[] rois, int startIndex)
		{
			Rectangle rect = rois[startIndex];

			// So we've computed some data to construct a random number with. It's not truly "random", because we're
			// using the same regions every time. In order to get a new random sequence everytime, 'instanceSeed'
			// will be different every time we run (since we use DateTime.Now.Ticks as its source).
			// 'randomSeed' will change between different effect renders depending on what the user supplies.
			uint rif = (uint)instanceSeed;
			// The user seed is shifted into the high bits and the tile's X and Y into lower bits,
			// so each tile's generator differs from its neighbours and reseeding changes all of
			// them; XOR with instanceSeed then varies the result per instance.
			uint rsxy = (uint)(randomSeed << 16 ^ rect.X << 8 ^ rect.Y);
			// (note that the two 'random seed' components will combine in as many ways as possible with these merges.)

			return new Random((int)(rif ^ rsxy));
		}


		private PropertyCollection cloudProps;
		private CloudsEffect RendCloud = new CloudsEffect();
		private UnaryPixelOps.Invert invertOp = new UnaryPixelOps.Invert();
		private UnaryPixelOps.Desaturate desaturateOp = new UnaryPixelOps.Desaturate();
		private UserBlendOps.DifferenceBlendOp differenceOp = new UserBlendOps.DifferenceBlendOp();

		private unsafe void Render(Surface dst, Surface src, Rectangle rect)
		{
			// A fresh property collection and token are built for every rectangle, so the cloud
			// settings always follow the current Roughness, Scale and seed values.
			cloudProps = RendCloud.CreatePropertyCollection();
			PropertyBasedEffectConfigToken newToken = new PropertyBasedEffectConfigToken(cloudProps);

			newToken.SetPropertyValue(CloudsEffect.PropertyNames.Power, Amount4);
			newToken.SetPropertyValue(CloudsEffect.PropertyNames.Scale, Amount5);
			// The Reseed counter also serves as the cloud seed, so pressing Reseed changes the
			// cloud pattern.
			newToken.SetPropertyValue(CloudsEffect.PropertyNames.Seed, (int)Amount7);

			RendCloud.SetRenderInfo(newToken, new RenderArgs(dst), new RenderArgs(src));

			// Clouds are rendered into dst for this rectangle only; the loop below reads them back
			// from dst before overwriting each pixel.
			RendCloud.Render(new Rectangle[] { rect }, 0, 1);

			// We will now recreate Edge Detect Effect's routine but skip the diff angle stuff and
			// we won't use the real source image, we'll use the Cloud's rendering that we just
			// rendered into our dst surface canvas.

			// Let's do the regular effect stuff.
			{
				for (int y = rect.Top; y < rect.Bottom; ++y)
				{
					ColorBgra* srcPtr = src.GetPointAddressUnchecked(rect.Left, y);
					ColorBgra* dstPtr = dst.GetPointAddressUnchecked(rect.Left, y);

					for (int x = rect.Left; x < rect.Right; ++x)
					{
						ColorBgra pixel0 = *srcPtr;

						// Normally, we would compute template coefficients
						// from the source image. Instead we'll pull from the cloud image we already rendered.
						{
							// The dst pixel holds the clouds just rendered into this rectangle, so
							// the difference blend combines that cloud output with the source
							// pixel.
							pixel0 = differenceOp.Apply(*dstPtr, pixel0);
							pixel0 = this.invertOp.Apply(pixel0);
							// Integer division: with Amount1 at 0 the factor is 255 / 17 = 15, so
							// a channel of 238 maps to 0 and 255 maps to 255. Amount1 ranges from
							// -12 to 12, so the divisor stays between 5 and 29 and is never zero.
							pixel0.R = Int32Util.ClampToByte(((pixel0.R - 238 + Amount1) * (255 / (17 + Amount1))));
							// Same stretch for green: 255 / 13 = 19 at a tint of 0, and the
							// divisor stays between 1 and 25.
							pixel0.G = Int32Util.ClampToByte(((pixel0.G - 242 + Amount2) * (255 / (13 + Amount2))));
							// Same stretch for blue: 255 / 23 = 11 at a tint of 0, and the divisor
							// stays between 11 and 35.
							pixel0.B = Int32Util.ClampToByte(((pixel0.B - 232 + Amount3) * (255 / (23 + Amount3))));
							if (Amount8 == true)
							{
								// Alpha is set from the channels already stretched above, so this
								// step must follow them. A mean of 200 at Amount9 = 50 gives 200 *
								// 50 / 100 = 100.
								pixel0.A = Int32Util.ClampToByte((((pixel0.R + pixel0.G) + pixel0.B) / 3) * Amount9 / 100);
							}
							// Option1 keeps the tinted colour and Option2 desaturates the pixel
							// after the alpha step.
							switch (Amount6)
							{
								case (int)Amount6Options.Amount6Option1:
									break;

								// Convert to monochrome and write to destination
								case (int)Amount6Options.Amount6Option2:
									pixel0 = this.desaturateOp.Apply(pixel0);
									break;
							}
						}

						*dstPtr = pixel0;

						++srcPtr;
						++dstPtr;
					}
				}
			}

		}
		#endregion

	}
}
