/*
 * Builds the header text of a group row when a binding passes the GroupRow as ConverterParameter
 * and asks for a string. The row's Level picks the PropertyGroupDescription from the grid's
 * collection view. If the grid has a column for that property with a Format, that format is
 * applied to the group value. Any other request gets the value back unchanged, and ConvertBack
 * does the same.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace C1.WPF.FlexGrid
{
    internal class GroupHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            GroupRow gr = parameter as GroupRow;
            var group = gr != null ? gr.Group : null;
            
            if (group != null && gr != null && targetType == typeof(System.String))
            {
                var cvs = gr.Grid.CollectionView;
                var val = group.Name;
                int cnt = group.ItemCount;
                // Only a count of exactly one is singular; zero items reads "items".
                string cs = cnt == 1 ? "item" : "items";
                //Text: [value] ([count])
                string sVal = val != null ? val.ToString() : string.Empty;
                // A group keyed by the unset-value marker shows an empty value.
                if (sVal == "{DependencyProperty.UnsetValue}")
                    sVal = string.Empty;

                // Level indexes GroupDescriptions, and a level past the end gives no description
                // and the short form below.
                PropertyGroupDescription pgd = cvs != null 
                    && gr.Level < cvs.GroupDescriptions.Count ? cvs.GroupDescriptions[gr.Level] as PropertyGroupDescription : null;

                var formattable = val as IFormattable;
                if (formattable != null && pgd != null 
                    && gr.Grid.Columns.Contains(pgd.PropertyName))
                {
                    var column = gr.Grid.Columns[pgd.PropertyName];
                    if (column != null && !String.IsNullOrEmpty(column.Format) && formattable != null)
                    {
                        // A format the value rejects leaves the plain ToString text.
                        try
                        {
                            sVal = formattable.ToString(column.Format, culture);
                        }
                        catch { }
                    }
                }

                // n0 writes the count without decimals and with group separators. Without a
                // description, value 5 with 3 items gives "5 (3 items)"; with one on [Country],
                // value France gives "Country: France (3 items)".
                if (pgd == null)
                    return string.Format("{0} ({1:n0} {2})", val, cnt, cs);
                return string.Format("{0}: {1} ({2:n0} {3})", TrimBrackets(pgd.PropertyName), sVal, cnt, cs);
            }
            return value;
        }

        /// <summary>
        /// Strips one pair of surrounding square brackets, so "[Name]" becomes "Name"; null and
        /// other strings come back unchanged.
        /// </summary>
        private static string TrimBrackets(string s)
        {
            if (s == null || !s.StartsWith("[") || !s.EndsWith("]"))
                return s;
            return s.Substring(1, s.Length - 2);            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
