/*
 * Converts between text and C1HierarchicalPresenter. A string becomes a new presenter whose Header
 * is that text, and a presenter becomes the text of its Header.
 * C1HierarchicalPresenter.ItemConverter returns a new instance of this converter whenever no other
 * converter is set.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;

namespace C1.WPF.Core
{
    internal class C1HierarchicalPresenterConverter : C1.WPF.Core.StringTypeConverter
    {
        internal C1HierarchicalPresenterConverter()
            : base()
        {
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (typeof(C1.WPF.Core.C1HierarchicalPresenter).IsAssignableFrom(sourceType) || typeof(string).IsAssignableFrom(sourceType));
        }

        public override object ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            return new C1HierarchicalPresenter
            {
                Header = text
            };
        }

        public override string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            C1.WPF.Core.C1HierarchicalPresenter item = value as C1.WPF.Core.C1HierarchicalPresenter;
            if (item != null && item.Header != null)
            {
                return item.Header.ToString();
            }
            else
            {
                // Reached for values that are not presenters and for presenters without a Header.
                // For a presenter without a Header the text comes from its ToString, for example
                // "C1.WPF.Core.C1HierarchicalPresenter  Count=0".
                return value.ToString();
            }
        }
    }
}
