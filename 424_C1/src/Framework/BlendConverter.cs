using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Text;

namespace C1.Framework
{
    /// <summary>
    /// Type converter for <see cref="Blend"/> that allows setting and retrieving
    /// blend factors and positions as strings.
    /// </summary>
    internal class BlendConverter : TypeConverter
    {
        /// <summary>
        /// Overrides TypeConverter.CanConvertFrom.
        /// Returns true if source type is string.
        /// </summary>
        /// <param name="context">Format context.</param>
        /// <param name="sourceType">Type to convert from.</param>
        /// <returns>True if conversion is supported.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Only string sources are accepted, which matches what ConvertFrom parses.
            return sourceType == typeof(string);
        }

        /// <summary>
        /// Overrides TypeConverter.CanConvertTo.
        /// Returns true if destination type is string.
        /// </summary>
        /// <param name="context">Format context.</param>
        /// <param name="destinationType">Type to convert to.</param>
        /// <returns>True if conversion is supported.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        /// <summary>
        /// Overrides <see cref="TypeConverter.ConvertTo(ITypeDescriptorContext,CultureInfo,Object,Type)"/>.
        /// </summary>
        /// <param name="context">Format context.</param>
        /// <param name="culture">Culture info.</param>
        /// <param name="value">Object to convert.</param>
        /// <param name="destinationType">Destination type.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
            object value, Type destinationType)
        {
            Blend blend = value as Blend;
            if (blend != null && destinationType == typeof(string))
            {
                StringBuilder sb = new StringBuilder();
                // Positions is indexed with the same i as Factors, so both arrays must have the
                // same length.
                for (int i = 0; i < blend.Factors.Length; i++)
                {
                    // Invariant culture keeps '.' as the decimal mark, so the ',' and ';'
                    // separators stay unambiguous. "0.##" rounds to two decimals: positions {0,
                    // 0.333, 1} and factors {0, 1, 0.5} give "0,0;0.33,1;1,0.5".
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0}{1:0.##},{2:0.##}",
                        i == 0 ? string.Empty : ";", blend.Positions[i], blend.Factors[i]);
                }
                return sb.ToString();
            }
            // A non-Blend value or a non-string target falls through to the base converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Overrides <see cref="TypeConverter.ConvertFrom(ITypeDescriptorContext,CultureInfo,Object)"/>.
        /// </summary>
        /// <param name="context">Format context.</param>
        /// <param name="culture">Culture info.</param>
        /// <param name="value">Object to convert.</param>
        /// <returns>The converted object.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            Blend blend = null;
            string text = value as string;
            if (text != null)
            {
                // Trimming before the empty test makes whitespace-only text return null instead of
                // throwing.
                text = text.Trim();
            }
            // Null, a non-string value or empty text returns a null Blend rather than an
            // exception.
            if (!string.IsNullOrEmpty(text))
            {
                string[] sets = text.Split(';');
                int count = sets.Length;
                // Split always returns at least one element, so count is never zero here.
                if (count > 0)
                {
                    // NumberStyles.Any with the invariant culture accepts padding such as " 0.5 ",
                    // but a comma decimal mark would already have been split as a pair separator.
                    NumberStyles styles = NumberStyles.Any;
                    CultureInfo provider = CultureInfo.InvariantCulture;
                    float[] positions = new float[count];
                    float[] factors = new float[count];

                    // parse and check strings
                    for (int i = 0; i < count; i++)
                    {
                        string[] pair = sets[i].Split(',');
                        if (pair.Length != 2)
                        {
                            throw new ArgumentException("Invalid Blend string: format is 'p1,f1;p2,f2;...' where p are positions and f are factors between 0 and 1.");
                        }
                        if (!float.TryParse(pair[0], styles, provider, out positions[i])
                            || !float.TryParse(pair[1], styles, provider, out factors[i]))
                        {
                            throw new ArgumentException("Invalid Blend string: can't parse float values.");
                        }
                    }
                    // Because the first position must be 0 and the last must be 1, a single pair
                    // can never pass, so at least two pairs are required.
                    if (positions[0] != 0 || positions[count - 1] != 1)
                    {
                        throw new ArgumentException("Invalid Blend string: first position must be 0, last must be 1.");
                    }
                    for (int i = 0; i < count; i++)
                    {
                        if (factors[i] < 0 || factors[i] > 1 || positions[i] < 0 || positions[i] > 1)
                        {
                            throw new ArgumentException("Invalid Blend string: positions and factors must be between 0 and 1.");
                        }
                        // Equal neighbouring positions pass this test; only a decrease throws.
                        if (i > 0 && positions[i] < positions[i - 1])
                        {
                            throw new ArgumentException("Invalid Blend string: positions are not strictly ascending.");
                        }
                    }

                    // assign values
                    blend = new Blend(count);
                    // The parsed arrays replace the ones the constructor sized, so their length
                    // equals count.
                    blend.Positions = positions;
                    blend.Factors = factors;
                }
            }
            return blend;
        }

        /// <summary>
        /// Overrides TypeConverter.GetCreateInstanceSupported and only
        /// returns true in cases where you want to create an instance
        /// of the type the converter works for from a set of properties/values.
        /// </summary>
        /// <param name="context">Format context.</param>
        /// <returns>False.</returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            // Returning false means designers never rebuild a Blend from property values; only the
            // string form is used.
            return false;
        }

    }
}
