/*
 * Wraps IncreaseLocalContrastOperation as a configurable Paint.NET effect.
 * OnCreatePropertyCollection and OnCreateConfigUI define the controls; OnSetRenderInfo copies the
 * source into a PlanarBitmap when the source bitmap changes, converts control values into
 * operation parameters and sets _paramsChanged on any change. OnRender then reruns Apply at most
 * once per change and copies the result into the destination, or copies the source when the
 * Preview box is checked. Both methods lock on _operation, so parameters and the cached result are
 * not touched while Apply runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.IndirectUI;
using System.Drawing;
using PaintDotNetImageProcessing;
using IxriVia.ImageProcessing;
using IxriVia.ImageProcessing.Operations;
using IxriVia.Mathematics;

namespace IxriVia.PaintDotNet.Plugins.IncreaseLocalContrast
{
    public class EffectPlugin : PropertyBasedEffect
    {
        #region Strings
        public static string StaticName
        {
            get
            {
                return "Increase local contrast";
            }
        }

        public static Bitmap StaticIcon
        {
            get
            {
                // The Bitmap(Type, string) constructor loads an embedded resource named relative
                // to EffectPlugin's namespace, and each access creates a new Bitmap.
                return new Bitmap(typeof(EffectPlugin), "EffectPluginIcon.png");
            }
        }

        public static string StaticSubMenuName//optional
        {
            get
            {
                return SubmenuNames.Photo;
            }
        } //e.g.: SubmenuNames.Artistic

        #endregion

        #region Effect Parameters

        public enum PropertyNames
        {
            FilterSize = 0,
            MaxContrast = 1,
            GammaCorrectShadow=2,
            GammaCorrectHighlight = 3,
            Operation = 4,
            ShowOriginal = 5,
        }        

        /// <summary>
        /// Values are cast straight to IncreaseLocalContrastOperation.OperationType in
        /// OnSetRenderInfo, so 0, 1, 3 and 4 must stay equal to IIRIncreaseLocalContrastGray,
        /// IIRIncreaseLocalContrastRGB, IIRMin and IIRMax.
        /// </summary>
        public enum OperationList
        {
            LocalContrastIIR_RGB=1, //order of parameters matters!
            LocalContrastIIR_Gray=0,
            MinIIR = 3,
            MaxIIR = 4,
        }


        #endregion

        #region Constructor

        public EffectPlugin()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        #endregion

        #region Property Processing

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props = new List<Property>();

            // FilterSize is a percent of the image diagonal from 1 to 200, default 50; MaxContrast
            // is a percent from 0 to 100, later divided by 100.
            props.Add(new DoubleProperty(PropertyNames.FilterSize, 50, 1, 200));
            props.Add(new DoubleProperty(PropertyNames.MaxContrast, 100, 0, 100));
            // Gamma values range from 0 to 0.4 and are passed on unscaled; 0 disables that
            // correction.
            props.Add(new DoubleProperty(PropertyNames.GammaCorrectShadow, 0, 0, 0.4));
            props.Add(new DoubleProperty(PropertyNames.GammaCorrectHighlight, 0, 0, 0.4));
            
            props.Add(StaticListChoiceProperty.CreateForEnum<OperationList>(PropertyNames.Operation, OperationList.LocalContrastIIR_RGB, false));

            props.Add(new BooleanProperty(PropertyNames.ShowOriginal, false));
            

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.FilterSize, ControlInfoPropertyNames.DisplayName, "Contrast neighbourhood size");
            configUI.SetPropertyControlValue(PropertyNames.MaxContrast, ControlInfoPropertyNames.DisplayName, "Maximum contrast");
            configUI.SetPropertyControlValue(PropertyNames.GammaCorrectShadow, ControlInfoPropertyNames.DisplayName, "Shadow gamma correction");
            configUI.SetPropertyControlValue(PropertyNames.GammaCorrectHighlight, ControlInfoPropertyNames.DisplayName, "Highlight gamma correction");
            configUI.SetPropertyControlValue(PropertyNames.Operation, ControlInfoPropertyNames.DisplayName, "Operation");

            // Display names are set per enum value, so a new OperationList entry needs its own
            // name here.
            PropertyControlInfo operationCI = configUI.FindControlForPropertyName(PropertyNames.Operation);
            operationCI.SetValueDisplayName(OperationList.LocalContrastIIR_RGB, "Increase local contrast (RGB based)");
            operationCI.SetValueDisplayName(OperationList.LocalContrastIIR_Gray, "Increase local contrast (luminance based)");
            operationCI.SetValueDisplayName(OperationList.MinIIR, "Local minimum");
            operationCI.SetValueDisplayName(OperationList.MaxIIR, "Local maximum");

            configUI.SetPropertyControlValue(PropertyNames.ShowOriginal, ControlInfoPropertyNames.DisplayName, "Preview");
            configUI.SetPropertyControlValue(PropertyNames.ShowOriginal, ControlInfoPropertyNames.Description, "Show original");
            return configUI;
        }

        #endregion

        /// <summary>
        /// _srcBitmap remembers the last source by reference to detect a new image; _paramsChanged
        /// tells OnRender to run Apply again.
        /// </summary>
        bool _showOriginal;
        Bitmap _srcBitmap;
        IncreaseLocalContrastOperation _operation = new IncreaseLocalContrastOperation();
        bool _paramsChanged;
        /// <summary>
        /// Nop is not used.
        /// </summary>
        UnaryPixelOps.Identity Nop = new UnaryPixelOps.Identity();

        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            // OnRender takes the same lock, so parameters cannot change while Apply is running.
            lock (_operation)
            {
                // A new source is copied into a fresh PlanarBitmap with Gamma set to 1 before
                // Assign, and SourceChanged drops all planes cached from the previous image.
                if (SrcArgs.Bitmap!=_srcBitmap)
                {
                    _srcBitmap=SrcArgs.Bitmap;
                    _operation.SrcBitmap = new PlanarBitmap();
                    _operation.SrcBitmap.Gamma = 1;
                    _operation.SrcBitmap.Assign(_srcBitmap);

                    _operation.SourceChanged();
                    _paramsChanged = true;
                }
                // The destination bitmap is created once and reused across renders.
                if (_operation.DstBitmap == null)
                    _operation.DstBitmap = new PlanarBitmap();

                // translate from percent to image coordinates
                float newFilterSize = (float)(newToken.GetProperty<DoubleProperty>(PropertyNames.FilterSize).Value*0.01 * Math.Sqrt(RealMath.Sqr(_srcBitmap.Width) + RealMath.Sqr(_srcBitmap.Height)));
                // The percent is scaled by the image diagonal: 50 on a 3000x4000 image gives 0.5 *
                // 5000 = 2500; the FilterSize setter also flags the min/max and mid planes for
                // recomputation.
                if (newFilterSize != _operation.FilterSize)
                {
                    _operation.FilterSize = newFilterSize;
                    _paramsChanged = true;
                }

                // 100 percent becomes 1.0; any value below 1 makes Apply call
                // EnsureMinimumDifference.
                float newMaxContrast = (float)(newToken.GetProperty<DoubleProperty>(PropertyNames.MaxContrast).Value * 0.01);
                if (newMaxContrast != _operation.MaxContrast)
                {
                    _operation.MaxContrast = newMaxContrast;
                    _paramsChanged = true;
                }

                float newGammaShadow= (float)(newToken.GetProperty<DoubleProperty>(PropertyNames.GammaCorrectShadow).Value);
                // A gamma value above 0 in either field selects the gamma-correcting path in
                // Apply.
                if (newGammaShadow != _operation.GammaCorrectShadow)
                {
                    _operation.GammaCorrectShadow = newGammaShadow;
                    _paramsChanged = true;
                }

                float newGammaHighlight = (float)(newToken.GetProperty<DoubleProperty>(PropertyNames.GammaCorrectHighlight).Value);
                if (newGammaHighlight != _operation.GammaCorrectHighlight)
                {
                    _operation.GammaCorrectHighlight = newGammaHighlight;
                    _paramsChanged = true;
                }

                // The list value is cast directly, relying on OperationList sharing its numbers
                // with OperationType.
                IncreaseLocalContrastOperation.OperationType newOpt = (IncreaseLocalContrastOperation.OperationType)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.Operation).Value;
                if (_operation.Operation!=newOpt)
                {
                    _operation.Operation = newOpt;
                    _paramsChanged = true;
                }

                // ShowOriginal does not set _paramsChanged, because it only decides what OnRender
                // copies.
                _showOriginal = newToken.GetProperty<BooleanProperty>(PropertyNames.ShowOriginal).Value;
            }

            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
        }

        #region Render

        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            lock(_operation)
            {
                // Concurrent render calls wait on the lock, and only the first one after a change
                // runs Apply; the rest find the flag cleared.
                if (_paramsChanged)
                {
                    _operation.Apply();
                    _paramsChanged = false;
                }
            }

            if (_showOriginal)
            {
                // When source and destination are the same surface, the original pixels are
                // already in place.
                if (SrcArgs.Surface != DstArgs.Surface)
                {
                    foreach (Rectangle rect in rois)
                    {
                        DstArgs.Surface.CopySurface(SrcArgs.Surface, rect.Location, rect);
                    }
                }
                // Returning here skips copying the processed result.
                return;
            }

            // Every destination pixel is written on each call, regardless of the rectangles passed
            // in rois.
            for (int y = 0; y < DstArgs.Surface.Height; y++)
                for (int x = 0; x < DstArgs.Surface.Width; x++)
                {

                    // UGLY - but problem is that the planar bitmap contains negative coordinates
                    // that col.ToColorBgra clips!

                    if ((x >= 0) && (x < _operation.DstBitmap.Planes[0].Width) && (y >= 0) && (y < _operation.DstBitmap.Planes[0].Height))
                    {
                        // Pixels outside the processed bitmap's first plane become transparent;
                        // inside, the source pixel at the same position is passed to ToColorBgra.
                        DstArgs.Surface[x, y] = _operation.DstBitmap.GetPixel(x, y).ToColorBgra(SrcArgs.Surface[x, y]);
                    }
                    else
                        DstArgs.Surface[x, y] = ColorBgra.Transparent;
                }
        }

        #endregion
    }
}
