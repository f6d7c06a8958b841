/*
 * Builds the header text for a grid group row from the grid's group header format. Named
 * placeholders are rewritten to positional indices with any format suffix kept, and string.Format
 * then fills them from the row's name, text, level and item count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using C1;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    internal class GroupHeaderConverter : IValueConverter
    {
        /// <summary>
        /// Any characters up to the closing brace are captured as a format, so a format such as
        /// "0.00" is matched and that placeholder is rewritten to its index.
        /// </summary>
        static Regex regex = new Regex("{(?<name>name|value|level|count)(?<format>:[^}]*)?\\}");
        /// <summary>
        /// The position of each name in this list is the argument index used below, so the order
        /// must match the argument order passed to string.Format.
        /// </summary>
        static List<string> values = "name|value|level|count".Split('|').ToList();

        public GroupHeaderConverter(FlexGrid grid)
        {
            this.Grid = grid;
        }

        public FlexGrid Grid { get; set; }

        public object Convert(object value, Type targetType, object parameter, string culture)
        {
            GridGroupRow groupRow = parameter as GridGroupRow;
            if (groupRow != null)
            {
                return string.Format(regex.Replace(Grid.GroupHeaderFormat, delegate (Match match)
                {
                    // For "{count:N0}", the index is "3" and the suffix is ":N0", so the
                    // placeholder becomes "{3:N0}".
                    var valueIndex = values.IndexOf(match.Groups[1].Value).ToString();
                    var formatString = "";
                    if (match.Groups[2].Success)
                    {
                        formatString = match.Groups[2].Value;
                    }
                    return "{" + valueIndex + formatString + "}";
                }), groupRow.GroupName, groupRow.GroupText, groupRow.Level, groupRow.ItemsCount);
            }
            else
            {
                // Input that is not a group row is passed through unchanged.
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string culture)
        {
            return value;
        }
    }
}
