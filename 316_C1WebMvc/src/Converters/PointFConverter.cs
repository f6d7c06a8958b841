using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace C1.Web.Mvc.Converters
{
    /// <summary>
    /// Converts a <see cref="PointF"/> from one data type to another.
    /// </summary>
    public class PointFConverter : TypeConverter
    {
        #region ** overrides

        /// <summary>
        /// Returns a value indicating whether conversion from a source type 
        /// is supported.
        /// </summary>
        /// <param name="context">Provides a format context.</param>
        /// <param name="sourceType">Specifies the type to convert from.</param>
        /// <returns><c>true</c> if conversion from the specified type is supported; otherwise, <c>false</c>.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the specified object to a <see cref="PointF"/> object.
        /// </summary>
        /// <param name="context">Provides a format context. </param>
        /// <param name="culture">Specifies the culture for the conversion.</param>
        /// <param name="value">The object to convert. </param>
        /// <returns>If successful, a <see cref="PointF"/> object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                // Anything other than a string is passed to the base converter.
                return base.ConvertFrom(context, culture, value);
            }

            text = text.Trim();
            if (text.Length == 0)
            {
                // Blank or whitespace-only text converts to null, not to a point at the origin.
                return null;
            }

            if (culture == null)
            {
                culture = CultureInfo.CurrentCulture;
            }

            // Only the first character of the culture's list separator splits the text. The text
            // must split into exactly two parts, or an ArgumentException is thrown. For example,
            // "1.5, 2" under a culture whose separator is "," gives "1.5" and " 2".
            char listSep = culture.TextInfo.ListSeparator[0];
            var strArray = text.Split(new[] { listSep });
            if (strArray.Length != 2)
            {
                throw new ArgumentException(string.Format(Localization.Resources.Exception_CannotBeParsed, text));
            }

            var numArray = new float[strArray.Length];

            for (var i = 0; i < strArray.Length; i++)
            {
                float single;
                // NumberStyles.Any lets each part carry surrounding whitespace, so the space that
                // ConvertTo writes after the separator parses back. A part that is not a number
                // throws an ArgumentException naming that part.
                if (!float.TryParse(strArray[i], NumberStyles.Any, culture, out single))
                {
                    throw new ArgumentException(string.Format(Localization.Resources.Exception_NotValid, strArray[i]));
                }
                numArray[i] = single;
            }

            return new PointF(numArray[0], numArray[1]);
        }

        /// <summary>
        /// Returns a value indicating whether this converter can convert an object 
        /// to the given destination type.
        /// </summary>
        /// <param name="context">Provides a format context.</param>
        /// <param name="destinationType">Specifies the target type to convert to. </param>
        /// <returns><c>true</c> if the conversion is supported; otherwise, <c>false</c>.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the specified value object to the specified destination type.
        /// </summary>
        /// <param name="context">Provides a format context.</param>
        /// <param name="culture">Specifies the culture for the conversion.</param>
        /// <param name="value">The object to convert. </param>
        /// <param name="destinationType">The target type to convert to.</param>
        /// <returns>If successful, an object that represents the converted value.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the specified destination type is null.</exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            // Null and any value that is not a PointF go to the base converter.
            var pointF = value as PointF?;
            if (!pointF.HasValue)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            var p = pointF.Value;
            if (destinationType == typeof(string))
            {
                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }

                // The output is "X<separator> Y". For example, under the invariant culture, X =
                // 1.5 and Y = 2 give "1.5, 2". ConvertFrom reads that text back to the same point.
                return string.Join(culture.TextInfo.ListSeparator[0] + " ", new[] { p.X.ToString(culture), p.Y.ToString(culture) });
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Returns a collection of properties for the type of array specified by 
        /// the value parameter using the specified context and attributes.
        /// </summary>
        /// <param name="context">Provides a format context.</param>
        /// <param name="value">A value of type <see cref="PointF"/> to get properties for.</param>
        /// <param name="attributes">An array of type <see cref="Attribute"/> that will be used as a filter.</param>
        /// <returns>A collection of properties for the specified <see cref="PointF"/>, or null if there are no properties.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Sorted so that the grid always lists X before Y, whatever order the type descriptor
            // returns.
            return TypeDescriptor.GetProperties(typeof(PointF), attributes).Sort(new[] { "X", "Y" });
        }

        /// <summary>
        /// Returns a value indicating whether this object supports properties, using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns><c>true</c> if <see cref="GetProperties(ITypeDescriptorContext, object, Attribute[])"/> should be called to find 
        /// properties of this object; otherwise <c>false</c>.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        #endregion
    }
}
