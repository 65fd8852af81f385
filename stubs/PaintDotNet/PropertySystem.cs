// Stand-in for the Paint.NET host's API (see README): named, typed, clamped values that make effect tokens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.PropertySystem
{
    public abstract class Property
    {
        private object value;

        protected Property(object name, object defaultValue, bool readOnly)
        {
            Name = name;
            DefaultValue = defaultValue;
            ReadOnly = readOnly;
            value = defaultValue;
        }

        public object Name { get; }
        internal object DefaultValue { get; }
        internal bool ReadOnly { get; }

        public object Value
        {
            get => value;
            set => this.value = Validate(value);
        }

        /// <summary>Converts a value given by the host to this property's type, clamped to its range.</summary>
        internal abstract object Validate(object newValue);

        /// <summary>The range or the choices, for the host's listing.</summary>
        internal virtual string RangeText => "";

        internal Property Clone()
        {
            Property copy = (Property)MemberwiseClone();
            return copy;
        }
    }

    public abstract class Property<T> : Property
    {
        protected Property(object name, T defaultValue, bool readOnly) : base(name, defaultValue, readOnly) { }

        public new T Value => (T)base.Value;
    }

    public sealed class Int32Property : Property<int>
    {
        public Int32Property(object name, int defaultValue, int minValue, int maxValue) : base(name, defaultValue, false)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        internal int MinValue { get; }
        internal int MaxValue { get; }
        internal override string RangeText => $"{MinValue}..{MaxValue}";

        internal override object Validate(object v) => Math.Max(MinValue, Math.Min(MaxValue, Convert.ToInt32(v)));
    }

    public sealed class DoubleProperty : Property<double>
    {
        public DoubleProperty(object name, double defaultValue, double minValue, double maxValue) : base(name, defaultValue, false)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        internal double MinValue { get; }
        internal double MaxValue { get; }
        internal override string RangeText => $"{MinValue}..{MaxValue}";

        internal override object Validate(object v) => Math.Max(MinValue, Math.Min(MaxValue, Convert.ToDouble(v)));
    }

    public sealed class BooleanProperty : Property<bool>
    {
        public BooleanProperty(object name, bool defaultValue) : base(name, defaultValue, false) { }

        internal override object Validate(object v) => Convert.ToBoolean(v);
    }

    public sealed class StringProperty : Property<string>
    {
        private readonly int maxLength;

        public StringProperty(object name, string defaultValue) : this(name, defaultValue, int.MaxValue) { }

        public StringProperty(object name, string defaultValue, int maxLength) : this(name, defaultValue, maxLength, false) { }

        public StringProperty(object name, string defaultValue, int maxLength, bool readOnly) : base(name, defaultValue, readOnly)
        {
            this.maxLength = maxLength;
        }

        internal override object Validate(object v)
        {
            string s = v?.ToString() ?? "";
            return s.Length > maxLength ? s.Substring(0, maxLength) : s;
        }
    }

    /// <summary>Value is the chosen object itself.</summary>
    public sealed class StaticListChoiceProperty : Property<object>
    {
        public StaticListChoiceProperty(object name, object[] choices) : this(name, choices, 0) { }

        public StaticListChoiceProperty(object name, object[] choices, int defaultChoiceIndex) : this(name, choices, defaultChoiceIndex, false) { }

        public StaticListChoiceProperty(object name, object[] choices, int defaultChoiceIndex, bool readOnly)
            : base(name, choices[defaultChoiceIndex], readOnly)
        {
            ValueChoices = choices;
        }

        internal object[] ValueChoices { get; }
        internal override string RangeText => string.Join("|", ValueChoices.Select(c => c.ToString()));

        public static StaticListChoiceProperty CreateForEnum<TEnum>(object name, TEnum defaultValue, bool readOnly)
        {
            object[] choices = Enum.GetValues(typeof(TEnum)).Cast<object>().ToArray();
            return new StaticListChoiceProperty(name, choices, Array.IndexOf(choices, defaultValue), readOnly);
        }

        internal override object Validate(object v)
        {
            if (Array.IndexOf(ValueChoices, v) < 0)
                throw new ArgumentOutOfRangeException(Name.ToString(), $"'{v}' is not one of {RangeText}");
            return v;
        }
    }

    public sealed class DoubleVectorProperty : Property<Pair<double, double>>
    {
        public DoubleVectorProperty(object name, Pair<double, double> defaultValues, Pair<double, double> minValues, Pair<double, double> maxValues)
            : base(name, defaultValues, false)
        {
            MinValues = minValues;
            MaxValues = maxValues;
        }

        internal Pair<double, double> MinValues { get; }
        internal Pair<double, double> MaxValues { get; }
        internal override string RangeText => $"({MinValues})..({MaxValues})";

        internal override object Validate(object v)
        {
            Pair<double, double> p = (Pair<double, double>)v;
            return Pair.Create(Math.Max(MinValues.First, Math.Min(MaxValues.First, p.First)),
                               Math.Max(MinValues.Second, Math.Min(MaxValues.Second, p.Second)));
        }
    }

    /// <summary>A value of any type with no rule (the UI's own settings, such as a window title).</summary>
    internal sealed class ObjectProperty : Property
    {
        public ObjectProperty(object name, object defaultValue) : base(name, defaultValue, false) { }

        internal override object Validate(object v) => v;
    }

    public abstract class PropertyCollectionRule
    {
    }

    /// <summary>
    /// Only holds its four values: in this stub nothing reads a collection's Rules, so the target
    /// property never turns read-only, unlike Paint.NET, where the rule makes the target read-only
    /// while the source property holds ValueForReadOnly, or while it does not when inverse is set.
    /// </summary>
    public sealed class ReadOnlyBoundToValueRule<TValue, TProperty> : PropertyCollectionRule
        where TProperty : Property<TValue>
    {
        public ReadOnlyBoundToValueRule(object targetPropertyName, object sourcePropertyName, TValue valueForReadOnly, bool inverse)
        {
            TargetPropertyName = targetPropertyName;
            SourcePropertyName = sourcePropertyName;
            ValueForReadOnly = valueForReadOnly;
            Inverse = inverse;
        }

        internal object TargetPropertyName { get; }
        internal object SourcePropertyName { get; }
        internal TValue ValueForReadOnly { get; }
        internal bool Inverse { get; }
    }

    /// <summary>Properties by name; names compare by their text (an enum member, a string).</summary>
    public class PropertyCollection : IEnumerable<Property>
    {
        private readonly List<Property> properties;

        public PropertyCollection(IEnumerable<Property> props) : this(props, Enumerable.Empty<PropertyCollectionRule>()) { }

        public PropertyCollection(IEnumerable<Property> props, IEnumerable<PropertyCollectionRule> rules)
        {
            properties = props.ToList();
            Rules = rules.ToList();
        }

        internal List<PropertyCollectionRule> Rules { get; }

        internal bool TryGet(object propertyName, out Property property)
        {
            string key = propertyName.ToString();
            property = properties.FirstOrDefault(p => p.Name.ToString() == key);
            return property != null;
        }

        public Property this[object propertyName]
        {
            get
            {
                if (!TryGet(propertyName, out Property p))
                    throw new KeyNotFoundException($"no property named '{propertyName}'");
                return p;
            }
        }

        internal PropertyCollection Clone() => new PropertyCollection(properties.Select(p => p.Clone()), Rules);

        public IEnumerator<Property> GetEnumerator() => properties.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
