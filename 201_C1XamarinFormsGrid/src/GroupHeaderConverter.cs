/*
 * Turns a grid group row into header text by rewriting the grid's GroupHeaderFormat placeholders
 * {name}, {value}, {level} and {count} into numbered String.Format slots, then filling them from
 * the row passed as the converter parameter.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    internal class GroupHeaderConverter : IValueConverter
    {
        public GroupHeaderConverter(FlexGrid grid)
        {
            Grid = grid;
        }

        public FlexGrid Grid { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The row comes from the parameter, not the bound value, which is returned unchanged
            // when no group row is given.
            var groupRow = parameter as GridGroupRow;
            if (groupRow != null)
            {
                // For example, "{value:N0} ({count})" becomes "{1:N0} ({3})", because each
                // placeholder's index in values matches its argument position below.
                var format = regex.Replace(Grid.GroupHeaderFormat, match =>
                {
                    var value2 = values.IndexOf(match.Groups[1].Value).ToString();
                    var format2 = "";
                    if (match.Groups[2].Success)
                    {
                        format2 = match.Groups[2].Value;
                    }
                    return "{" + value2 + format2 + "}";
                });
                return String.Format(format, groupRow.GroupName, groupRow.GroupText, groupRow.Level, groupRow.ItemsCount);
            }
            return value;
        }

        /// <summary>
        /// Named groups are numbered from one, so Groups[1] is the name and Groups[2] is the
        /// optional format with its leading colon.
        /// </summary>
        static Regex regex = new Regex(@"{(?<name>name|value|level|count)(?<format>:[^}]*)?\}");
        static List<string> values = "name|value|level|count".Split('|').ToList();

        /// <summary>
        /// Conversion is one-way: the value passes back untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
