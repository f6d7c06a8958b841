/*
 * Builds the text for group header rows from localized format strings. Property groups show the
 * property's display name and a formatted group value; other groups show the group name. Both also
 * show the item count. The constructor caches a map from screen item names to display names and
 * loads four format strings. Convert reads the grid's group description for the row's level and
 * uses the column's format and culture to render the value.
 */
namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Windows.Data;

    using C1.LightSwitch.FlexGrid.Resources;
    using C1.Silverlight.FlexGrid;

    using Microsoft.LightSwitch.Presentation;
    
    #endregion

    public class LSGroupHeaderConverter : IValueConverter
    {
        #region Fields (5) 

        /// <summary>
        /// Keyed by child content item Name; a later child with the same name overwrites the
        /// earlier one.
        /// </summary>
        private Dictionary<string, string> _dict;
        private string _propGroupPlural;
        private string _propGroupSingular;
        private string _groupPlural;
        private string _groupSingular;

        #endregion Fields 

        #region Constructors (1) 

        public LSGroupHeaderConverter(IContentItem content)
            : base()
        {
            this._dict = new Dictionary<string, string>();
            foreach (IContentItem screen in content.ChildItems)
            {
                this._dict[screen.Name] = screen.DisplayName;
            }
            LocalizedStrings strings = new LocalizedStrings();
            // The property formats take {0} display name, {1} group value and {2} item count. The
            // plain group formats take {0} group name and {1} item count.
            this._propGroupPlural = strings["PropertyGroupPlural"];
            this._propGroupSingular = strings["PropertyGroupSingular"];
            this._groupPlural = strings["GroupPlural"];
            this._groupSingular = strings["GroupSingular"];
        }

        #endregion Constructors 

        #region Methods (5) 

        private string GetDisplayName(string name)
        {
            // Names with no matching content item are shown as they are.
            if (!_dict.ContainsKey(name))
            {
                    return name;
            }
            return _dict[name];
        }

        private string GetDisplayFormat(string name, BrateTra grid)
        {
            if (!grid.Columns.Contains(name))
            {
                // Returns null when no column has this name, and the group value is then left
                // unformatted.
                return null;
            }
            return grid.Columns[name].Format;
        }

        private System.Globalization.CultureInfo GetCultureInfo(string name, BrateTra grid)
        {
            // The column binding's ConverterCulture takes priority. Otherwise CurrentUICulture is
            // used, and the culture passed to Convert is ignored.
            Column column = grid.Columns.Contains(name) ? grid.Columns[name] : null;
            if (column != null && column.Binding != null && column.Binding.ConverterCulture != null)
            {
                return column.Binding.ConverterCulture;
            }
            return System.Globalization.CultureInfo.CurrentUICulture;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a GroupRow passed as the converter parameter, with a string target, is
            // converted. Anything else returns the value unchanged.
            GroupRow row = parameter as GroupRow;
            System.Windows.Data.CollectionViewGroup group = row != null ? row.Group : null;
            if (group != null && row != null && targetType == typeof(string))
            {
                // The row's Level indexes the view's GroupDescriptions, so a row at level 1 uses
                // the second description.
                PropertyGroupDescription pgd = row.Grid.CollectionView.GroupDescriptions[row.Level] as PropertyGroupDescription;
                // Picks the singular format for exactly one item and the plural format otherwise.
                bool single = group.ItemCount == 1;
                if (pgd != null)
                {
                    object groupValue = group.Name;
                    IFormattable fv = groupValue as IFormattable;
                    string format = this.GetDisplayFormat(pgd.PropertyName, row.Grid);
                    // Applies the column's format only when the group value is IFormattable. For
                    // example, a date group with column format "d" is rendered through that format
                    // and the column's culture.
                    if (fv != null && !string.IsNullOrEmpty(format))
                    {
                        groupValue = fv.ToString(format, this.GetCultureInfo(pgd.PropertyName, row.Grid));
                    }
                    // Grouping by "Status" with display name "Order Status", value "Open" and 3
                    // items calls the plural format with ("Order Status", "Open", 3).
                    return string.Format(single ? _propGroupSingular : _propGroupPlural, this.GetDisplayName(pgd.PropertyName), groupValue, group.ItemCount);
                }
                else
                {
                    return string.Format(single ? _groupSingular : _groupPlural, group.Name, group.ItemCount);
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion Methods 
    }
}
