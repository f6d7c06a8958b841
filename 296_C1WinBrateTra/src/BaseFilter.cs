using System;
using System.Linq;
using System.Globalization;
using System.Xml;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Implements <see cref="IC1ColumnFilter2"/> interface and provides a convinient base class with basic 
    /// functions used in column filters.
    /// </summary>
    public abstract class BaseFilter : IC1ColumnFilter2
    {
        /// <inheritdoc/>
        public abstract bool IsActive { get; }
        /// <inheritdoc/>
        public abstract bool Apply(object value);
        /// <inheritdoc/>
        public abstract IC1ColumnFilterEditor GetEditor();
        /// <inheritdoc/>
        public abstract void Reset();
        /// <inheritdoc/>
        public abstract void ReadXmlDefinition(XmlReader xr);
        /// <inheritdoc/>
        public abstract void WriteXmlDefinition(XmlWriter xw);

        /// <summary>
        /// Cast string to specified type. Processes nullable types and enums.
        /// </summary>
        /// <param name="value">String value to cast.</param>
        /// <param name="valueType">The destination type.</param>
        /// <returns>The cast value or string if casting is not possible.</returns>
        protected object DecodeXmlValue(string value, Type valueType)
        {
            // With no type, object, or string, the text is returned as stored.
            if (valueType == null || valueType == typeof(object) || valueType == typeof(string))
            {
                return value;
            }
            // For a nullable type, an empty or missing value means null; any other value is parsed
            // as the underlying type.
            if (valueType != null && valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                if (string.IsNullOrEmpty(value))
                {
                    return null;
                }
                valueType = Nullable.GetUnderlyingType(valueType);
            }

            if (valueType.IsEnum)
            {
                // Enum names are matched without regard to case; an unknown name throws here, and
                // it is not turned back into the string.
                return Enum.Parse(valueType, value, true);
            }

            // Invariant culture matches EncodeXmlValue, so saved numbers and dates read back the
            // same on any locale. If the text cannot be converted, the raw string is returned.
            try
            {
                return Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
            }
            catch
            {
                return value;
            }
        }
        /// <summary>
        /// Cast input value to string using invariant culture.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <returns>Output string.</returns>
        protected string EncodeXmlValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Formattable values are written with invariant culture, so "1.5" does not turn into
            // "1,5" on some locales.
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }
        /// <summary>
        /// Get 'DataType' of filter from current node of input <see cref="XmlReader"/>.
        /// </summary>
        /// <param name="xmlReader">Input XmlRender should be positioned on node with 'DataType' attribute.</param>
        /// <returns>Input filter data type or null if attribute is not set or <see cref="Type"/> was not found.</returns>
        protected Type GetDataType(XmlReader xmlReader)
        {
            // Moves past whitespace and declarations onto the element, so the attribute can be
            // read from the right node.
            xmlReader.MoveToContent();
            string typeName = xmlReader.GetAttribute("DataType");
            // Type.GetType returns null for a name it cannot resolve, so an unknown type falls
            // back to string handling in DecodeXmlValue.
            return typeName != null ? Type.GetType(typeName) : null;
        }
    }
}
