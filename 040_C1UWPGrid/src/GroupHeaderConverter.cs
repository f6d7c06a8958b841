using System;
using System.Text.RegularExpressions;
#if WINDOWS_UWP
using Windows.UI.Xaml.Data;
namespace C1.UWP.Grid
#else
using System.Windows.Data;
namespace C1.WPF.Grid
#endif
{
    // Convert string format to work with named arguments instead of indices
    internal class GroupHeaderConverter : IValueConverter
    {
        /// <summary>
        /// Each placeholder becomes a positional index, so "{count:N0}" turns into "{3:N0}". The
        /// format part takes any characters up to the closing brace, so "{value:0.00}" becomes
        /// "{1:0.00}".
        /// </summary>
        private static Regex regex = new Regex(@"{(?<name>name|value|level|count)(?<format>:[^}]*)?\}");
        private static System.Collections.Generic.List<string> values =
            System.Linq.Enumerable.ToList("name|value|level|count".Split('|'));

        public GroupHeaderConverter(FlexGrid grid)
        {
            Grid = grid;
        }

        public FlexGrid Grid { get; set;  }

#if WINDOWS_UWP
        public object Convert(object value, Type targetType, object parameter, string culture)
#else
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
#endif
        {
            // The row comes from the converter parameter, not the value; any other parameter
            // returns the value as it is.
            if (parameter is GridGroupRow row)
                return string.Format(
                    regex.Replace(Grid.GroupHeaderFormat, match =>
                    {
                        // The index follows the order in values, which has to match the argument
                        // order passed to string.Format.
                        var index = values.IndexOf(match.Groups[1].Value).ToString();
                        var format = "";
                        if (match.Groups[2].Success)
                        {
                            format = match.Groups[2].Value;
                        }
                        return "{" + index + format + "}";
                    }), row.GroupName, row.GroupText, row.Level, row.ItemsCount
                );
            return value;
        }

#if WINDOWS_UWP
        public object ConvertBack(object value, Type targetType, object parameter, string culture)
#else
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
#endif
        {
            return value;
        }
    }
}
