using System;
using System.Linq;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Implements the <see cref="IValueConverter"/> interface to convert a group
    /// header object into a string with the name, count, and parent grid CultureInfo with Column.Format.
    /// </summary>
    /// <remarks>
    /// This converter is built into the framework as the default converter for 
    /// group rows on the flex grid.
    /// 
    /// <para>You may replace it with a different converter if you wish by
    /// exposing it as a resource shared by all grids (or set a value for
    /// the <see cref="BrateTra.GroupHeaderFormat"/> property).
    /// </para>
    ///
    /// <para>For example, add the following XAML to your application:</para>
    /// 
    /// <code language="xml">
    /// &lt;Application xmlns:c1=&quot;using:C1.Xaml.FlexGrid&quot;&gt;
    ///   &lt;Application.Resources&gt;
    ///     &lt;c1:GroupHeaderConverter x:Key=&quot;GroupHeaderConverter&quot; /&gt;
    ///   &lt;/Application.Resources&gt;
    /// &lt;/Application&gt;
    /// </code>
    /// </remarks>
    public class GroupHeaderConverter : IValueConverter
    {
        /// <summary>
        /// Text shown for a group whose name is null or empty.
        /// </summary>
        public string NullEmptyString { get; set; }
        #region IValueConverter Members

        /// <summary>
        /// Formats only when parameter is a GroupRow and the target type is string. Otherwise value
        /// is returned unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // only helps if source is a GroupRow
            GroupRow gr = parameter as GroupRow;
            if (gr != null && targetType == typeof(string))
            {
                // we have a group, all right
                Windows.UI.Xaml.Data.ICollectionViewGroup group = gr.Group;
                if (group != null)
                {
                    // check to see whether there is a format that we should use to format the value
                    IC1CollectionView cv = gr.Grid.CollectionView as IC1CollectionView;
                    object groupObj = null;
                    int itemCount = 0;
                    CollectionViewGroup cvg = group as CollectionViewGroup;
                    if (cvg != null)
                    {
                        groupObj = cvg.Name;
                        itemCount = cvg.ItemCount;
                    }
                    else
                    {
                        groupObj = group.Group;
                        itemCount = System.Linq.Enumerable.Count(group.GroupItems);
                    }
                    // "item" is used only for a count of exactly 1, so 0 gives "items".
                    string txt = itemCount == 1 ? "item" : "items";
                    string v = groupObj != null ? groupObj.ToString() : string.Empty; // #262097, was (NullEmptyString) -- see also #251716
                    if (v == "{DependencyProperty.UnsetValue}") v = string.Empty;     // prevent problem with Grouping greater Outlines with SubTotals
                    // The group level picks the group description. Levels beyond the last
                    // description produce the plain form without a property name.
                    PropertyGroupDescription pgd = cv != null && gr.Level < cv.GroupDescriptions.Count
                            ? cv.GroupDescriptions[gr.Level] as PropertyGroupDescription
                            : null;
                    IFormattable f = groupObj as IFormattable;
                    // Column.Format is applied only when the group value is IFormattable and a
                    // column matches the property name. For a format error, the plain ToString
                    // text is kept.
                    if (f != null && pgd != null && gr.Grid.Columns.Contains(pgd.PropertyName))
                    {
                        // we have format and a source object to apply the format to, so...
                        Column column = gr.Grid.Columns[pgd.PropertyName];
                        if (column != null && !String.IsNullOrEmpty(column.Format) && f != null)
                        {
                            try
                            {
                                v = f.ToString(column.Format, gr.Grid.GetCultureInfo());
                            }
                            catch
                            {
                                // we are formatting too late, and the data did not match; apparently
                                // it's impossible to test for this, we should perform the test in 
                                // the grid itself; in that case, we may have marshaled the value to string
                            }
                        }
                    }
                    var columnPropertyName = pgd != null
                        ? TrimBrackets(pgd.PropertyName)
                        : null;
                    // Without a description the result looks like "Name (1,234 items)"; with one
                    // it looks like "Prop: Name (3 items)".
                    return pgd == null
                        ? string.Format("{0} ({1:n0} {2})", groupObj ?? NullEmptyString, itemCount, txt)
                        : string.Format("{0}: {1} ({2:n0} {3})", columnPropertyName, string.IsNullOrEmpty(v) ? NullEmptyString : v, itemCount, txt);
                }
            }
            return value;
        }

        /// <summary>
        /// "[Price]" becomes "Price". A string that is not fully enclosed in brackets is returned
        /// unchanged.
        /// </summary>
        private static string TrimBrackets(string s)
        {
            return s != null && s.StartsWith("[") && s.EndsWith("]")
               ? s.Substring(1, s.Length - 2)
               : s;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return value;
        }

        #endregion
    }
}
