using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace C1.WPF.TreeView
{
    internal class NestedPaddingConverter : IValueConverter
    {
        internal Control Parent { get; set; }

        /// <summary>
        /// The bound value is ignored and only Parent's left padding counts. For example,
        /// Padding.Left 10 yields Thickness(25,0,0,0). Parent must be set before the first
        /// conversion.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //after 1st level and any further level, this padding allows childitem backgroundhighlight look well
            return new Thickness(Parent.Padding.Left + 15, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        { 
            return value;
        }
    }

    internal class NestedMarginConverter : IValueConverter
    {
        internal Panel Parent { get; set; }

        /// <summary>
        /// Same rule as the padding converter, but based on the panel's left margin. For example,
        /// Margin.Left 20 yields Thickness(35,0,0,0).
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //after 1st level and any further level, this padding allows childitem backgroundhighlight look well
            return new Thickness(Parent.Margin.Left + 15, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
