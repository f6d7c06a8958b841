using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.ListView
{
    /// <summary>
    /// ValueConverter for enable  ListView.CaptionContent property when SelectionMode is not CheckBox.
    /// </summary>
    public class CaptionEnableConverter : IValueConverter
    {
        /// <summary>
        /// Convert Method.
        /// </summary>
        /// <param name="value">The source SelectionMode.</param>
        /// <param name="targetType">Target value Type.</param>
        /// <param name="parameter">Additional parameter.</param>
        /// <param name="culture">Culture Info</param>
        /// <returns>Converted bool value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing cast: value must be a boxed C1SelectionMode, so null or any other type
            // throws. Every mode except CheckBox enables the caption.
            return ((C1.WPF.Core.C1SelectionMode)value != C1.WPF.Core.C1SelectionMode.CheckBox);
        }

        /// <summary>
        /// ConvertBack method. Not used now.
        /// </summary>
        /// <param name="value">Passed value.</param>
        /// <param name="targetType">Target value Type.</param>
        /// <param name="parameter">Additional parameter.</param>
        /// <param name="culture">Culture Info</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding through this converter must be one-way, since writing back throws.
            throw new NotSupportedException();
        }
    }
}
