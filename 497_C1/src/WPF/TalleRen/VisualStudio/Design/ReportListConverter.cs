using C1.WPF.TalleRen.Design;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.TalleRen.VisualStudio.Design
{
    /// <summary>
    /// A converter to convert report file to report list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ReportListConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The result of conversion.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null binding value becomes an empty name, which yields the list holding only the
            // empty entry.
            return VisualStudioDesignerHelper.GetReportList(value == null ? string.Empty : value.ToString());
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The list is one-way; back-conversion returns an empty string.
            return string.Empty;
        }
    }

}
