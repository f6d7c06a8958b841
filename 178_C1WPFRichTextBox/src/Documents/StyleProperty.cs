using SmartAssembly.Attributes;
using System;

namespace C1.WPF.RichTextBox.Documents
{

    /// <summary>
    /// Represents a property for style. Might define a default value and if the property is inherited or not.
    /// </summary>
    public class StyleProperty
    {
        object _defaultValue;
        bool _inherited;

        /// <summary>
        /// Creates a new instance of the <see cref="StyleProperty"/> class.
        /// </summary>
        public StyleProperty(object defaultValue)
        {
            _defaultValue = defaultValue;
            Inherited = true;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StyleProperty"/> class.
        /// </summary>
        /// <param name="inherited">True if the property is a CSS inherited property; false otherwise.</param>
        public StyleProperty(object defaultValue, bool inherited)
        {
            _defaultValue = defaultValue;
            Inherited = inherited;
        }

        /// <summary>A property whose values are coerced (e.g. clamped) as they are stored.</summary>
        internal StyleProperty(object defaultValue, Func<object, object> coerce) : this(defaultValue, coerce, v => v)
        {
        }

        internal StyleProperty(object defaultValue, Func<object, object> encode, Func<object, object> decode)
        {
            // The default is stored in its encoded form, so encode runs once here; DefaultValue
            // decodes it back on every read.
            _defaultValue = encode(defaultValue);
            Encode = encode;
            Decode = decode;
            Inherited = true;
        }

        internal StyleProperty(object defaultValue, Func<object, object> encode, Func<object, object> decode, bool inherited)
        {
            _defaultValue = encode(defaultValue);
            Encode = encode;
            Decode = decode;
            Inherited = inherited;
        }

        /// <summary>
        /// Wraps typed encode and decode delegates as object delegates; the stored encoded value
        /// must be a boxed uint or the decode cast throws.
        /// </summary>
        internal static StyleProperty Create<Type>(object defaultValue, Func<Type, uint> encode, Func<uint, Type> decode)
        {
            return new StyleProperty(
                defaultValue,
                o => encode((Type)o),
                o => decode((uint)o));
        }

        /// <summary>
        /// Gets the default value of the style property.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                // Without a decoder the stored value is returned as given, so plain properties
                // keep their raw default.
                if (Decode == null)
                    return _defaultValue;
                return Decode(_defaultValue);
            }
            // Stores the value as given with no encoding, so callers must pass an already encoded
            // value when Decode is set.
            internal set
            {
                _defaultValue = value;
            }
        }

        internal Func<object, object> Encode { get; private set; }

        internal Func<object, object> Decode { get; private set; }

        /// <summary>
        /// The raw stored value, encoded when Encode is set, for code that works with encoded
        /// values directly.
        /// </summary>
        internal object CodedDefaultValue { get { return _defaultValue; } }

        /// <summary>
        /// Gets a value indicating if the property is a CSS inherited property.
        /// </summary>
        public bool Inherited
        {
            get { return _inherited; }
            // This attribute keeps the setter's name intact, so anything reaching the setter by
            // name still finds it.
            [DoNotObfuscate]
            internal set { _inherited = value; }
        }
    }
}
