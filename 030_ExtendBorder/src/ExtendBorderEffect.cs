// ExtendBorderEffect.cs

using System.Drawing;
using System.Collections.Generic;

using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace ExtendBorder
{
	/// <summary>
	/// Effect class for the extend border effect.
	/// </summary>
	public class ExtendBorderEffect : PropertyBasedEffect
	{
		#region Fields
		/// <summary>
		/// Built once per effect instance and used only to look up the slider labels.
		/// </summary>
		private PluginTrans pluginTrans;
		#endregion // Fields

		#region Constructor
		/// <summary>
		/// Initialize the effect itself.
		/// </summary>
		public ExtendBorderEffect()
			: base("Extend border", null,
				SubmenuNames.Distort, EffectFlags.Configurable)
		{
			pluginTrans = new PluginTrans();
		}
		#endregion // Constructor

		#region Methods

		/// <summary>
		/// Initialize the properties that the effect has for the configuration.
		/// </summary>
		/// <returns></returns>
		protected override PropertyCollection OnCreatePropertyCollection()
		{
			List<Property> props = new List<Property>();
			// Each side is a percentage from 0 to 100 of the image width or height, with a default
			// of 20, not a pixel count.
			props.Add(new Int32Property("Left", 20, 0, 100));
			props.Add(new Int32Property("Top", 20, 0, 100));
			props.Add(new Int32Property("Right", 20, 0, 100));
			props.Add(new Int32Property("Bottom", 20, 0, 100));

			return new PropertyCollection(props);
		}

		/// <summary>Translating the strings in the configuration window.
		/// </summary>
		protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
		{
			ControlInfo configUI = base.OnCreateConfigUI(props);

			// Keys such as "left" are looked up for the current UI language, and the English text
			// is used when no translation was loaded.
			configUI.SetPropertyControlType("Left", PropertyControlType.Slider);
			configUI.SetPropertyControlType("Top", PropertyControlType.Slider);
			configUI.SetPropertyControlType("Right", PropertyControlType.Slider);
			configUI.SetPropertyControlType("Bottom", PropertyControlType.Slider);

			// first call: left
			configUI.SetPropertyControlValue(
				"Left",
				ControlInfoPropertyNames.DisplayName,	// Label top
				pluginTrans.GetTrans("left", "Left"));	// Label left
			configUI.SetPropertyControlValue(
				"Top",
				ControlInfoPropertyNames.DisplayName,
				pluginTrans.GetTrans("top", "Top"));
			configUI.SetPropertyControlValue(
				"Right",
				ControlInfoPropertyNames.DisplayName,
				pluginTrans.GetTrans("right", "Right"));
			configUI.SetPropertyControlValue(
				"Bottom",
				ControlInfoPropertyNames.DisplayName,	// Label top
				pluginTrans.GetTrans("bottom", "Bottom"));	// Label bottom

			return configUI;
		}

		/// <summary>
		/// Render the result.
		/// </summary>
		/// <param name="renderRects">All rectangles that should be manipulated</param>
		/// <param name="startIndex">Internal chunk variable.</param>
		/// <param name="length">Internal chunk variable.</param>
		protected override void OnRender(
			Rectangle[] renderRects, int startIndex, int length)
		{
			// Token holds the values the user chose in the dialog, so all four percentages are
			// read before the pixel loop.
			int left = (int)Token.Properties["Left"].Value;
			int top = (int)Token.Properties["Top"].Value;
			int right = (int)Token.Properties["Right"].Value;
			int bottom = (int)Token.Properties["Bottom"].Value;
			int xStart = 0;	// Left border
			int yStart = 0;	// Upper border
			int xMax = DstArgs.Width; // Right border
			int yMax = DstArgs.Height;  // Lower border
			// The percentages become an inner rectangle in pixels, truncated toward zero. For
			// example, with width 200, left 20 and right 20, xStart is 40 and xMax is 160.
			double leftValue = left / 100.0 * DstArgs.Width;
			xStart = (int)leftValue;
			double topValue = top / 100.0 * DstArgs.Height;
			yStart = (int)topValue;
			double rightValue = right / 100.0 * DstArgs.Width;
			xMax = DstArgs.Width - (int)rightValue;
			double bottomValue = bottom / 100.0 * DstArgs.Height;
			yMax = DstArgs.Height - (int)bottomValue;

			// Only the rectangles from startIndex to startIndex plus length minus one are
			// processed in this call.
			for (int i = startIndex; i < (startIndex + length); ++i)
			{
				Rectangle roi = renderRects[i];

				for (int y = roi.Top; y < roi.Bottom; y++)
				{
					for (int x = roi.Left; x < roi.Right; x++)
					{
						// Cancellation is checked for every pixel, so pixels not yet reached keep
						// whatever the destination already held.
						if (IsCancelRequested)
						{
							return;
						}
						int rx = x;
						int ry = y;
						// A pixel outside the inner rectangle takes the nearest edge pixel of that
						// rectangle, which stretches the edge outward, while a pixel inside is
						// copied unchanged.
						if (x < xStart)
						{
							rx = xStart;
						}
						else if (x > xMax)
						{
							rx = xMax;
						}
						if (y < yStart)
						{
							ry = yStart;
						}
						else if (y > yMax)
						{
							ry = yMax;
						}
						// xStart can equal the width, for example when left is 100, so the source
						// coordinate is pulled back to the last valid column. ry is treated the
						// same way below.
						if (rx >= DstArgs.Width)
						{
							rx = DstArgs.Width - 1;
						}
						if (ry >= DstArgs.Height)
						{
							ry = DstArgs.Height - 1;
						}

						// Every read comes from the source surface and every write goes to the
						// destination, so no read ever sees a pixel that was already changed.
						DstArgs.Surface[x, y] = SrcArgs.Surface[rx, ry];
					}
				}
			}
		}
		#endregion // Methods
	}
}
