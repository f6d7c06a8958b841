/*
 * Turns a grid group row into header text. The grid's GroupHeaderFormat template uses named
 * placeholders such as {name} or {count:N0}; these are rewritten into a positional string.Format
 * pattern and filled from the row's fields.
 */
using C1.Android.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.Android.Grid
{
    internal class GroupHeaderConverter : IValueConverter
    {
        public FlexGrid Grid { get; set; }

        static Regex regex = new Regex(@"{(?<name>name|value|level|count)(?<format>:[^}]*)?\}");
        static List<string> values = "name|value|level|count".Split('|').ToList();

        public GroupHeaderConverter(FlexGrid grid)
        {
            Grid = grid;
        }

        public object Convert(object value, Type targetType, object parameter, string culture)
        {
            var group = parameter as GridGroupRow;
            if (group != null)
            {
                return string.Format(
                    regex.Replace(Grid.GroupHeaderFormat, match =>
                    { // convert template to string.Format
                        // The placeholder's position in values becomes its argument index, so
                        // {count:N0} becomes {3:N0}, and the format text keeps its leading colon.
                        var i = values.IndexOf(match.Groups[1].Value).ToString();
                        var format = "";
                        if (match.Groups[2].Success)
                        {
                            format = match.Groups[2].Value;
                        }
                        return "{" + i + format + "}";
                    }),
                    new object[] { group.GroupName, group.GroupText, group.Level, group.ItemsCount });
            }
            // Anything whose parameter is not a GridGroupRow passes through unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string culture)
        {
            return value;
        }
    }
}
