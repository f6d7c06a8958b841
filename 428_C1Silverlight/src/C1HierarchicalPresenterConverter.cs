using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

namespace C1.Silverlight
{
    /// <summary>
    /// Converts between C1HierarchicalPresenter and text, in the designer.
    /// </summary>
    internal class C1HierarchicalPresenterConverter : StringTypeConverter
    {
        internal C1HierarchicalPresenterConverter()
        {
        }

        /// <summary>
        /// Determines whether this converter instance can convert from a string 
        /// or a C1HierarchicalPresenter.
        /// </summary>
        /// <param name="context">Provides contextual information.</param>
        /// <param name="sourceType">Type from which the conversion is occurring.</param>
        /// <returns>Whether a string or a C1HierarchicalPresenter can be converted.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // string is accepted so that designer text can be turned into an item.
            return typeof(C1HierarchicalPresenter).IsAssignableFrom(sourceType)
                || typeof(string).IsAssignableFrom(sourceType);
        }

        /// <summary>
        /// Converts from a string to a C1HierarchicalPresenter.
        /// </summary>
        /// <param name="context">Provides contextual information.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use for the conversion.</param>
        /// <param name="text">The header of the C1HierarchicalPresenter.</param>
        /// <returns>A new C1HierarchicalPresenter whose header is <i>text</i>.</returns>
        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            // Any text becomes the Header as is, including an empty string. No parsing is done.
            return new C1HierarchicalPresenter()
            {
                Header = text
            };
        }

        /// <summary>
        /// Converts from a C1HierarchicalPresenter to a string.
        /// </summary>
        /// <param name="context">Provides contextual information.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use for the conversion.</param>
        /// <param name="value">The C1HierarchicalPresenter object to convert.</param>
        /// <returns>A string whose value is the header of the C1HierarchicalPresenter.</returns>
        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null value is rejected here. A presenter with a null Header falls back to the
            // presenter's own ToString().
            if (value == null) throw new ArgumentNullException("value");
            if (value is C1HierarchicalPresenter && (value as C1HierarchicalPresenter).Header != null)
            {
                return (value as C1HierarchicalPresenter).Header.ToString();
            }

            return value.ToString();
        }
    }
}
