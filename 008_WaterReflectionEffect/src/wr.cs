/*
 * Creates a Paint.NET distortion effect that mirrors the image below a waterline and ripples the
 * mirrored copy with sine waves. OnCreatePropertyCollection declares ten settings, and
 * OnCreateConfigUI labels them in French or English. OnSetRenderInfo copies the chosen values into
 * private fields. OnRender then passes each region of interest to RenderRI, which reads only those
 * fields and the source surface. Pixels on or above the waterline are copied unchanged unless
 * full-height distortion is on. Every other pixel is the average of a box of displaced, bilinearly
 * sampled source points, optionally faded in alpha with depth.
 */
using PaintDotNet;
using PaintDotNet.Effects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace WaterReflectionEffect
{
    public sealed class WaterReflectionFx : PropertyBasedEffect
    {
        /// <summary>
        /// The French title is returned only when the UI culture's English name equals "French"
        /// exactly; every other culture gets the English title.
        /// </summary>
        public static string StaticName
        {
            get
            {
                if (CICC == "French")
                {
                return "Réflexion liquide";
                }
            else
                {
                return "Water Reflection";
                }
            }
        }

        public static Bitmap StaticImage
        {
            get
            {
                return WaterReflection.Resource.WaterReflection;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Distort;
            }
        }
		
		/// <summary>
		/// Read once, when the class is first used, so a later culture change does not switch the
		/// language of the name or the dialog labels.
		/// </summary>
		public static string CICC = CultureInfo.CurrentUICulture.EnglishName;
/// <summary>
/// These keys tie each property to its dialog control and to the value read back in
/// OnSetRenderInfo, so adding a setting touches all three methods.
/// </summary>
public enum PropertyNames
        {
            Distance,
            Scale,
            Duration,
            Blur,
            Angle,
            WindX,
            DistortX,
            FullH,
            Formula,
            Alpha
        }
		
/// <summary>
/// These fields hold the dialog values; OnSetRenderInfo writes them and rendering only reads them.
/// </summary>
private double iDistance;
private double iScale;
private double iDuration;
private int iBlur;
private double iAngle;
private double iWindX;
private double iDistortX;
private bool iFormula;
private bool iFullH;
private bool iAlpha;

        /// <summary>
        /// The Configurable flag makes the host show the generated dialog before rendering.
        /// </summary>
        public WaterReflectionFx()
            : base(StaticName, StaticImage, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {

List<Property> props = new List<Property>();

        // Distance is the waterline as a percentage of image height; the default 50 puts it at
        // mid-height.
        props.Add(new DoubleProperty(PropertyNames.Distance,  50, 0,100));
        // The 0.01 minimum keeps Scale above zero, so height / Scale in RenderRI stays finite.
        props.Add(new DoubleProperty(PropertyNames.Scale, 10, 0.01, 400));
        // Duration is divided by 50 for the fade factor, so the default 100 gives 2.
        props.Add(new DoubleProperty(PropertyNames.Duration, 100, 0.01, 200));
        // Blur is a radius in pixels; the averaging box is 2 * Blur + 1 wide.
        props.Add(new Int32Property (PropertyNames.Blur, 0, 0, 10));
        props.Add(new DoubleProperty(PropertyNames.Angle,  0,-180,180));
        props.Add(new DoubleProperty(PropertyNames.WindX, 0, -100, 100));
        props.Add(new DoubleProperty(PropertyNames.DistortX,  0,-100,100));
        props.Add(new BooleanProperty(PropertyNames.Formula, false));
        props.Add(new BooleanProperty(PropertyNames.FullH, false));
        props.Add(new BooleanProperty(PropertyNames.Alpha, false));

        return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            // Starting from the generated controls means each property keeps its default control
            // unless one is overridden below.
            ControlInfo configUI = CreateDefaultConfigUI(props);
            if (CICC ==  "French")
        {
        configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, "Distance (0-100%,dft:50%)");
        configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.DisplayName, "Fréquence des vagues (0.01-400,dft:10)");
        configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.DisplayName, "Durée (0.01-200%,dft:100%)");
        configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.DisplayName, "Niveau de flou (0-10,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, "Angle de départ (-180-180,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.WindX, ControlInfoPropertyNames.DisplayName, "Vent (-100-100,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.DistortX, ControlInfoPropertyNames.DisplayName, "Déformation (-100-100,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.Formula, ControlInfoPropertyNames.Description, "Eau transparente");
        configUI.SetPropertyControlValue(PropertyNames.FullH, ControlInfoPropertyNames.Description, "Déformer sur toute la haute d'image");
        configUI.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.Description, "Utiliser la transparence comme rivage");
        }
        else
        {
        configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, "Distance (0-100%,dft:50%)");
        configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.DisplayName, "Waves period (0.01-400,dft:10)");
        configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.DisplayName, "Duration (0.01-200%,dft:100%)");
        configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.DisplayName, "Blur level (0-10,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, "Start angle (-180-180,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.WindX, ControlInfoPropertyNames.DisplayName, "Wind (-100-100,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.DistortX, ControlInfoPropertyNames.DisplayName, "Distort (-100-100,dft:0)");
        configUI.SetPropertyControlValue(PropertyNames.Formula, ControlInfoPropertyNames.Description, "Transparent water");
        configUI.SetPropertyControlValue(PropertyNames.FullH, ControlInfoPropertyNames.Description, "Distort full height");
        configUI.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.Description, "Use transparency as shore");
        }
        configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.SliderLargeChange, 5.0);
        configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.SliderSmallChange, 1.0);
        configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.UpDownIncrement, 1.0);
        configUI.SetPropertyControlValue(PropertyNames.Scale, ControlInfoPropertyNames.ShowHeaderLine, true);
        configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.SliderLargeChange, 5.0);
        configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.SliderSmallChange, 1.0);
        configUI.SetPropertyControlValue(PropertyNames.Duration, ControlInfoPropertyNames.UpDownIncrement, 1.0);
        configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.SliderLargeChange, 2);
        configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.SliderSmallChange, 1);
        configUI.SetPropertyControlValue(PropertyNames.Blur, ControlInfoPropertyNames.UpDownIncrement, 1);
        // Angle gets a dial instead of a slider; its value only shifts the phase of the vertical
        // wave.
        configUI.SetPropertyControlType (PropertyNames.Angle, PropertyControlType.AngleChooser);
        configUI.SetPropertyControlValue(PropertyNames.WindX, ControlInfoPropertyNames.SliderLargeChange, 5.0);
        configUI.SetPropertyControlValue(PropertyNames.WindX, ControlInfoPropertyNames.SliderSmallChange, 1.0);
        configUI.SetPropertyControlValue(PropertyNames.WindX, ControlInfoPropertyNames.UpDownIncrement, 1.0);
        configUI.SetPropertyControlValue(PropertyNames.DistortX, ControlInfoPropertyNames.SliderLargeChange, 5.0);
        configUI.SetPropertyControlValue(PropertyNames.DistortX, ControlInfoPropertyNames.SliderSmallChange, 1.0);
        configUI.SetPropertyControlValue(PropertyNames.DistortX, ControlInfoPropertyNames.UpDownIncrement, 1.0);
        // The three booleans are checkboxes whose text is their Description. Only the first gets a
        // caption, so they appear together under one "Options:" heading.
        configUI.SetPropertyControlValue(PropertyNames.Formula, ControlInfoPropertyNames.DisplayName,"Options:");
        configUI.SetPropertyControlValue(PropertyNames.FullH, ControlInfoPropertyNames.DisplayName,string.Empty);
        configUI.SetPropertyControlValue(PropertyNames.Alpha, ControlInfoPropertyNames.DisplayName,string.Empty);
            return configUI;
        }

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {

        // Every setting must be copied here, because RenderRI reads only the fields and never the
        // token.
        iDistance = newToken.GetProperty<DoubleProperty>(PropertyNames.Distance).Value;
        iScale = newToken.GetProperty<DoubleProperty>(PropertyNames.Scale).Value;
        iDuration = newToken.GetProperty<DoubleProperty>(PropertyNames.Duration).Value;
        iBlur = newToken.GetProperty<Int32Property>(PropertyNames.Blur).Value;
        iAngle = newToken.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
        iWindX = newToken.GetProperty<DoubleProperty>(PropertyNames.WindX).Value;
        iDistortX = newToken.GetProperty<DoubleProperty>(PropertyNames.DistortX).Value;
        iFormula = newToken.GetProperty<BooleanProperty>(PropertyNames.Formula).Value;
        iFullH = newToken.GetProperty<BooleanProperty>(PropertyNames.FullH).Value;
        iAlpha = newToken.GetProperty<BooleanProperty>(PropertyNames.Alpha).Value;

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            // Only the slice of rois from startIndex to startIndex + length - 1 is handled in this
            // call.
            for (int i = startIndex; i < startIndex + length; ++i)
            {
                RenderRI(DstArgs.Surface, SrcArgs.Surface, rois[i]);
            }
        }

        /// <summary>
        /// Every pixel of rect is written, either reflected or copied straight from the source.
        /// </summary>
        private void RenderRI(Surface dst, Surface src, Rectangle rect)
        {
            EnvironmentParameters.GetSelection(src.Bounds);
            // The selection's bounding box sets the wrap limit for mirrored rows, the right limit
            // for horizontal shifts and the top stop for the transparency scan.
            Rectangle aOuts = EnvironmentParameters.GetSelection(src.Bounds).GetBoundsInt();
            ColorBgra col = this.EnvironmentParameters.PrimaryColor;
            // Degrees to radians, since the multiplier is pi / 180.
            double iRad = 0.017453292519943295 * iAngle;
            // The mirror factor: 2 * mw - z reflects row z about the waterline row mw.
            double mRI = 2.0;
            // Horizontal ripple amplitude in pixels: 2 with no distortion, ranging from -98 to 102
            // across the slider.
            double xRI = 2.0 + iDistortX;
            double timeFact = (iDuration / 50.0);
            int max = dst.Height;
            // Horizontal wave phase offset. WindX 0 gives half the width, e.g. 400 on an 800-wide
            // image; -100 gives 1.5 widths and 100 gives -0.5.
            double dRI = dst.Width * (50.0 - iWindX) / 100.0;
            // Waterline row from the Distance percentage, e.g. 200 on a 400-high image at 50.
            double twmm = (dst.Height * iDistance) / 100.0;
            double mw = 0.0;
            // Base wave period in rows, e.g. 400 / 10 = 40.
            double period = dst.Height / iScale;

            for (int y = rect.Top; y < rect.Bottom; ++y)
            {
                // The box's rows are clamped to the image here; its columns are not, because the
                // sample point is adjusted and clamped later.
                int miny = y - iBlur;
                int maxy = y + iBlur;
                if (miny < 0)
                    miny = 0;
                if (maxy >= max)
                    maxy = max - 1;
                for (int x = rect.Left; x < rect.Right; ++x)
                {

                    // The scan walks upward from this row to the first row at or above the
                    // selection top, or to one whose source pixel in this column is not fully
                    // transparent. An opaque pixel stops the scan at its own row, so it is copied
                    // unchanged. If the scan never stops, as when y is 0, mw stays 0.
                    if (iAlpha == true)
                    {
                        mw = 0.0;
                        for (int i = y; i > 0; --i) {
                            if ((i <= aOuts.Top)||(src[x, i].A != 0))
                            {
                                mw = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        mw = twmm;
                    }
                    if ((iFullH == true)||(y > mw))
                   {
                    int minx = x - iBlur;
                    int maxx = x + iBlur;
                    int r = 0;
                    int g = 0;
                    int b = 0;
                    int a = 0;
                    int xx = 0;
                    // Every (z, zz) point in the box is summed. Blur 0 gives one sample; blur 1
                    // away from the edges gives nine.
                    for (int z = miny; z <= maxy; z++)
                    {
                    double periodZ = 0.0; 
                    // The wave period grows with distance from the waterline. With height 400,
                    // scale 10 and mw 200, period is 40, so at z = 300 the period is 40 * 100 / 200
                    // = 20. A waterline at row 0 (Distance 0) is divided as if at row 1, not by zero.
                    periodZ = period * (z - mw) / (mw == 0.0 ? 1.0 : mw);
                    // When z equals the waterline the period is zero, and both sine arguments
                    // would divide by it, so a tiny value is used instead.
                    if (periodZ == 0.0)
                    {
                        periodZ = 0.00001;
                        }
                        for (int zz = minx; zz <= maxx; zz++)
                    {
                        
                        float xa = 0.0f;
                        float ya = 0.0f;
                        // Horizontal ripple: the sine of the column over this row's period, scaled
                        // by xRI.
                        xa = (float)(xRI * Math.Sin((zz + dRI) / periodZ));
                        // The vertical offset adds the horizontal ripple to a wave whose height is
                        // the period itself. Its phase comes from the start angle plus WindX times
                        // the row.
                        ya = (float)(xa + periodZ * Math.Sin(iRad + iWindX * z / periodZ));
                        // The source row is the mirror of z about mw plus the wave offset. With mw
                        // 200, z 250 and no offset it is 150: fifty rows above the waterline, as z
                        // is fifty below.
                        float aaa = (float)(mRI * mw - z + ya);
 
                        // Rows outside 0 to the selection bottom are wrapped once by that bottom,
                        // e.g. -30 with bottom 400 becomes 370. A value more than one span out
                        // stays out of range.
                        if (aaa < 0)
                        {
                            aaa = (float)(aOuts.Bottom + aaa);
                        }
                        if (aaa >= aOuts.Bottom)
                        {
                            aaa = (float)(aaa - aOuts.Bottom);
                        }

                        float zzz = (float)(zz + xa);

                        // If the shift would cross the left edge, it is applied in the opposite
                        // direction.
                        if (zzz < 0)
                        {
                            zzz = (float)(zz - xa);
                        }

                         // Past the selection's right edge the shift is applied the other way too.
                         if (zzz >= aOuts.Right)
                        {
                            zzz = (float)(zz - xa);
                        }

                         // The sample point is fractional, so it is read with bilinear
                         // interpolation. Coordinates are clamped to the surface, so a point still
                         // out of range reads an edge pixel.
                         col = src.GetBilinearSampleClamped(zzz, aaa);
                        r += col.R;
                        g += col.G;
                        b += col.B;
                        a += col.A;
                        xx++;
                        }
                    }
                    double AlF = 1.0;
                    if (iFormula == true)
                    {
                        // Transparent water fades alpha linearly with depth. With mw 200 and the
                        // default factor 2, y 300 gives (400 - 300) / 200 = 0.5; rows past 400 go
                        // negative and clamp to zero alpha.
                        AlF = (timeFact*mw - y) / mw;
                    }
                    // The colour sums are divided by the sample count in integer arithmetic. The
                    // count is at least one, because the box always contains the pixel itself.
                    // Alpha is scaled by the fade factor before the byte clamp.
                    dst[x, y] = ColorBgra.FromBgra(Int32Util.ClampToByte((int)(b / xx + 0.5)), Int32Util.ClampToByte((int)(g / xx + 0.5)), Int32Util.ClampToByte((int)(r / xx + 0.5)), Int32Util.ClampToByte((int)((double)a / xx * AlF)));
                   }
				   else
				   {
					   // On or above the waterline, without FullH, the source pixel passes through
					   // unchanged.
					   dst[x, y] = src[x,y];
				   }
                }
            }
        }
    }
}
