// Stand-in for the Paint.NET host's API (see README): effects, their tokens and the environment the host gives them.
using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects
{
    [Flags]
    public enum EffectFlags
    {
        None = 0,
        Configurable = 1
    }

    [Flags]
    public enum EffectDirectives
    {
        None = 0,
        SingleThreaded = 1
    }

    public enum EffectCategory
    {
        Effect,
        Adjustment
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EffectCategoryAttribute : Attribute
    {
        public EffectCategoryAttribute(EffectCategory category)
        {
            Category = category;
        }

        public EffectCategory Category { get; }
    }

    public enum EffectTypeHint
    {
        Null
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EffectTypeHintAttribute : Attribute
    {
        public EffectTypeHintAttribute(EffectTypeHint hint)
        {
            Hint = hint;
        }

        public EffectTypeHint Hint { get; }
    }

    public static class SubmenuNames
    {
        public const string Artistic = "Artistic";
        public const string Blurs = "Blurs";
        public const string Distort = "Distort";
        public const string Photo = "Photo";
        public const string Render = "Render";
    }

    public class EffectEnvironmentParameters
    {
        private readonly PdnRegion selection;

        /// <summary>selection: null when nothing is selected.</summary>
        internal EffectEnvironmentParameters(ColorBgra primaryColor, ColorBgra secondaryColor, float brushWidth, PdnRegion selection, Surface sourceSurface)
        {
            PrimaryColor = primaryColor;
            SecondaryColor = secondaryColor;
            BrushWidth = brushWidth;
            this.selection = selection;
            SourceSurface = sourceSurface;
        }

        internal static EffectEnvironmentParameters DefaultParameters =>
            new EffectEnvironmentParameters(ColorBgra.FromBgr(0, 0, 0), ColorBgra.FromBgr(255, 255, 255), 2, null, null);

        public ColorBgra PrimaryColor { get; }
        public ColorBgra SecondaryColor { get; }
        public ColorBgra BackColor => SecondaryColor;
        public float BrushWidth { get; }
        public Surface SourceSurface { get; }

        public PdnRegion GetSelection(Rectangle boundingRect)
        {
            if (selection == null)
                return new PdnRegion(boundingRect);
            Rectangle r = selection.GetBoundsInt();
            r.Intersect(boundingRect);
            return new PdnRegion(r);
        }
    }

    public abstract class EffectConfigToken : ICloneable
    {
        protected EffectConfigToken() { }

        protected EffectConfigToken(EffectConfigToken copyMe) { }

        public abstract object Clone();
    }

    public abstract class Effect
    {
        protected Effect(string name, Image image, string subMenuName, EffectFlags flags)
        {
            Name = name;
            Image = image;
            SubMenuName = subMenuName;
            EffectFlags = flags;
        }

        protected Effect(string name, Image image, string subMenuName, EffectDirectives directives, bool isConfigurable)
            : this(name, image, subMenuName, isConfigurable ? EffectFlags.Configurable : EffectFlags.None)
        {
            EffectDirectives = directives;
        }

        protected Effect(string name, Image image, Keys shortcutKeys, string subMenuName, EffectDirectives directives, bool isConfigurable)
            : this(name, image, subMenuName, directives, isConfigurable) { }

        protected Effect(string name, Image image, string subMenuName, bool isConfigurable)
            : this(name, image, subMenuName, isConfigurable ? EffectFlags.Configurable : EffectFlags.None) { }

        protected Effect(string name, Image image, bool isConfigurable) : this(name, image, null, isConfigurable) { }

        protected Effect(string name, Image image, EffectFlags flags) : this(name, image, null, flags) { }

        protected Effect(string name, Image image, string subMenuName) : this(name, image, subMenuName, EffectFlags.None) { }

        protected Effect(string name, Image image) : this(name, image, null, EffectFlags.None) { }

        internal string Name { get; }
        internal Image Image { get; }
        internal string SubMenuName { get; }
        internal EffectFlags EffectFlags { get; }
        internal EffectDirectives EffectDirectives { get; }

        public EffectEnvironmentParameters EnvironmentParameters { get; set; } = EffectEnvironmentParameters.DefaultParameters;

        /// <summary>This host never cancels a render.</summary>
        protected bool IsCancelRequested => false;

        public virtual EffectConfigDialog CreateConfigDialog() => null;

        public void SetRenderInfo(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs) =>
            OnSetRenderInfo(parameters, dstArgs, srcArgs);

        protected virtual void OnSetRenderInfo(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs) { }

        public virtual void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length) { }
    }

    public abstract class Effect<TToken> : Effect where TToken : EffectConfigToken
    {
        protected Effect(string name, Image image, string subMenuName, EffectFlags flags) : base(name, image, subMenuName, flags) { }

        protected TToken Token { get; private set; }
        protected RenderArgs DstArgs { get; private set; }
        protected RenderArgs SrcArgs { get; private set; }

        protected sealed override void OnSetRenderInfo(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs)
        {
            Token = (TToken)parameters;
            DstArgs = dstArgs;
            SrcArgs = srcArgs;
            OnSetRenderInfo(Token, dstArgs, srcArgs);
        }

        protected virtual void OnSetRenderInfo(TToken newToken, RenderArgs dstArgs, RenderArgs srcArgs) { }

        public sealed override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length) =>
            Render(rois, startIndex, length);

        public void Render(Rectangle[] rois, int startIndex, int length) => OnRender(rois, startIndex, length);

        protected abstract void OnRender(Rectangle[] rois, int startIndex, int length);
    }

    public abstract class PropertyBasedEffect : Effect<PropertyBasedEffectConfigToken>
    {
        protected PropertyBasedEffect(string name, Image image, string subMenuName, EffectFlags flags) : base(name, image, subMenuName, flags) { }

        protected abstract PropertyCollection OnCreatePropertyCollection();

        public PropertyCollection CreatePropertyCollection() => OnCreatePropertyCollection();

        protected virtual ControlInfo OnCreateConfigUI(PropertyCollection props) => CreateDefaultConfigUI(props);

        protected static ControlInfo CreateDefaultConfigUI(PropertyCollection props) => new ControlInfo(props);

        protected virtual void OnCustomizeConfigUIWindowProperties(PropertyCollection props) { }

        /// <summary>The plug-in's UI description, as the host asks for it.</summary>
        internal ControlInfo CreateConfigUI(PropertyCollection props) => OnCreateConfigUI(props);

        /// <summary>The window's settings (its title among them) after the plug-in has customised them.</summary>
        internal PropertyCollection CreateWindowProperties()
        {
            PropertyCollection window = PropertyControlInfo.CreateControlProperties();
            window[ControlInfoPropertyNames.WindowTitle].Value = Name;
            OnCustomizeConfigUIWindowProperties(window);
            return window;
        }

        /// <summary>Property-based effects have the host's generated dialog, which this stand-in does not show.</summary>
        public sealed override EffectConfigDialog CreateConfigDialog() => null;
    }

    public class PropertyBasedEffectConfigToken : EffectConfigToken
    {
        public PropertyBasedEffectConfigToken(PropertyCollection props)
        {
            Properties = props.Clone();
        }

        public PropertyCollection Properties { get; }

        public Property GetProperty(object propertyName) => Properties[propertyName];

        public T GetProperty<T>(object propertyName) where T : Property => (T)Properties[propertyName];

        public void SetPropertyValue(object propertyName, object newValue) => Properties[propertyName].Value = newValue;

        public override object Clone() => new PropertyBasedEffectConfigToken(Properties);
    }

    /// <summary>The host's own Blur effect; plug-ins only construct it.</summary>
    public sealed class BlurEffect : Effect
    {
        public BlurEffect() : base(PdnResources.GetString("BlurEffect.Name"), null, SubmenuNames.Blurs, EffectFlags.Configurable) { }
    }

    /// <summary>The host's own Brightness / Contrast adjustment; plug-ins only construct it.</summary>
    public sealed class BrightnessAndContrastAdjustment : Effect
    {
        public BrightnessAndContrastAdjustment() : base("Brightness / Contrast", null, null, EffectFlags.Configurable) { }
    }
}
