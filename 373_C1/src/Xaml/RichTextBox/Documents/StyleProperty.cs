using System;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents a style property definition.
    /// </summary>
    public class StyleProperty
    {
        /// <summary>
        /// When Encode/Decode are set, this holds the encoded form: DefaultValue decodes it on
        /// every read, and CodedDefaultValue returns it as stored.
        /// </summary>
        private object _defaultValue;

    	/// <summary>
    	/// Gets the default value of the property.
    	/// </summary>
    	public object DefaultValue 
        {
            get
            {
                if (Decode == null)
                {
                    return _defaultValue;
                }
                else
                {
                    return Decode(_defaultValue);
                } 
            }
            
            // Stored as given, without encoding, so with a Decode the caller must pass the encoded
            // form.
            internal set
            {
                _defaultValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the property&apos;s
        /// value will be inherited by the elements children according to document tree.
        /// </summary>
        public bool Inherited { get; internal set; }

        internal Func<object, object> Encode { get; private set; }
        internal Func<object, object> Decode { get; private set; }
        internal object CodedDefaultValue { get { return _defaultValue; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleProperty"/> class.
        /// </summary>
        /// <param name="defaultValue">Defines the default value.</param>
        public StyleProperty(object defaultValue)
        {
            // Public constructors never set Encode/Decode, and this one makes the property
            // inherited.
            _defaultValue = defaultValue;
            Inherited = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StyleProperty"/> class.
        /// </summary>
        /// <param name="defaultValue">Defines the default value.</param>
        /// <param name="inherited">Defines whether the style property can be inherited.</param>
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
            // The default is encoded once here; later reads decode it.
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
        /// Wraps typed converters to and from uint. defaultValue must be a Type, and a stored value
        /// that is not a boxed uint makes Decode throw InvalidCastException.
        /// </summary>
        internal static StyleProperty Create<Type>(object defaultValue, Func<Type, uint> encode, Func<uint, Type> decode)
        {
            return new StyleProperty(defaultValue, o => encode((Type)o), o => decode((uint)o));
        }
    }
}
