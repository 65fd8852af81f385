// Stand-in for the Paint.NET host's API (see README): the UI description of a property-based effect, stored only.
using System;
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.IndirectUI
{
    public enum ControlInfoPropertyNames
    {
        DisplayName,
        Description,
        ShowHeaderLine,
        WindowTitle,
        ButtonText,
        WantsReturn,
        StaticImageUnderlay,
        SliderSmallChange,
        SliderLargeChange,
        UpDownIncrement,
        SliderSmallChangeX,
        SliderSmallChangeY,
        SliderLargeChangeX,
        SliderLargeChangeY,
        UpDownIncrementX,
        UpDownIncrementY
    }

    public enum PropertyControlType
    {
        Slider,
        ColorWheel,
        RadioButton,
        AngleChooser,
        IncrementButton,
        MultiLineText
    }

    public class PropertyControlInfo
    {
        internal PropertyControlInfo(object propertyName)
        {
            PropertyName = propertyName;
            ControlProperties = CreateControlProperties();
        }

        internal object PropertyName { get; }
        internal PropertyControlType? ControlType { get; set; }
        internal Dictionary<object, string> ValueDisplayNames { get; } = new Dictionary<object, string>();

        public PropertyCollection ControlProperties { get; }

        internal static PropertyCollection CreateControlProperties() =>
            new PropertyCollection(Enum.GetValues(typeof(ControlInfoPropertyNames)).Cast<object>()
                .Select(n => (Property)new ObjectProperty(n, null)));

        public void SetValueDisplayName(object value, string displayName) => ValueDisplayNames[value] = displayName;
    }

    public class ControlInfo
    {
        private readonly List<PropertyControlInfo> controls = new List<PropertyControlInfo>();

        internal ControlInfo(PropertyCollection props)
        {
            foreach (Property p in props)
                controls.Add(new PropertyControlInfo(p.Name));
        }

        public PropertyControlInfo FindControlForPropertyName(object propertyName)
        {
            string key = propertyName.ToString();
            PropertyControlInfo control = controls.FirstOrDefault(c => c.PropertyName.ToString() == key);
            if (control == null)
            {
                control = new PropertyControlInfo(propertyName);
                controls.Add(control);
            }
            return control;
        }

        public void SetPropertyControlValue(object propertyName, object controlPropertyName, object value) =>
            FindControlForPropertyName(propertyName).ControlProperties[controlPropertyName].Value = value;

        public void SetPropertyControlType(object propertyName, PropertyControlType type) =>
            FindControlForPropertyName(propertyName).ControlType = type;

        /// <summary>The caption the plug-in gave a property, for the host's listing.</summary>
        internal string GetCaption(object propertyName) =>
            FindControlForPropertyName(propertyName).ControlProperties[ControlInfoPropertyNames.DisplayName].Value as string;
    }
}
