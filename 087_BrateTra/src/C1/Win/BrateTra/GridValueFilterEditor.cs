/*
 * Builds a checklist of the distinct values in one grid column and writes the user's choices back
 * to that column's ValueFilter. Initialize collects values from rows that pass the other columns'
 * active filters and maps them through the column's DataMap. It formats each value as display text
 * and adds one checkbox per distinct text, checked when the current filter accepts any value
 * behind that text. ApplyChanges turns the checked texts back into the raw values in ShowValues.
 * Initialize sets _filter, _type, _format and _uniqueValues, which the later calls read, so it
 * must run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using C1.Win.Localization;
using C1.Framework;
using C1.Framework.Theming;
using System.Reflection;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents a <see cref="ValueFilter"/> UI element.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class GridValueFilterEditor : C1.Framework.ListBoxElement, IC1ColumnFilterEditor
    {
        ValueFilter _filter;
        private Type _type;
        private string _format;
        private bool _jpCulture;
        private UniqueValueList _uniqueValues;
        private string _nullText;
        private BrateTraBase _grid;
        private C1.Framework.Style _defaultItemStyle;
        private C1.Framework.Style _selectedItemStyle;

        /// <summary>
        /// Represents a <see cref="ValueFilter"/> UI element.
        /// </summary>
        public GridValueFilterEditor()
        {
            // If reading the culture throws, the catch leaves the flag false, so GetFormattedValue
            // never takes its culture-specific date path.
            try
            {
                _jpCulture = (System.Windows.Forms.Application.CurrentCulture.LCID == 1041);
            }
            catch { }
        }

        /// <summary>
        /// Initializes the filter editor UI element.
        /// </summary>
        /// <param name="grid">The <see cref="BrateTraBase"/> to bind the filter to.</param>
        /// <param name="columnIndex">The index of the column to bind the filter to.</param>
        /// <param name="filter">The <see cref="IC1ColumnFilter"/> that represents the filter.</param>
        void IC1ColumnFilterEditor.Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            // Both labels are looked up for the grid's own culture, with the English text as the
            // fallback.
            CheckAll.Text = StringsManager.GetString(typeof(RuntimeStrings), "Forms.ValueFilterEditor._lbSelectAll.Text", "(Select All)", RuntimeStrings.GetCulture(grid));
            _nullText = StringsManager.GetString(typeof(RuntimeStrings), "Forms.ValueFilterEditor._lblNull.Text", "(null)", RuntimeStrings.GetCulture(grid));
            RightToLeft = (grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes);
            _grid = grid;
            Column col = grid.Cols[columnIndex];
            _type = ColumnFilterHelper.GetDataType(col);
            _format = col.Format;           

            _filter = filter as ValueFilter;
            // Clears the flag left by an earlier scan, so it reflects only the GetUniqueValues
            // call below.
            _filter._reachedLimit = false;

            // The grid's NullEmptyString is localized only while it still equals the value
            // declared in the property's DefaultValueAttribute. In that case each half, split on
            // ';', is replaced by localized text, with the original half as the fallback. A custom
            // value is used as given. Index [1] requires the default to contain at least one ';'.
            DefaultValueAttribute da = typeof(BrateTraBase).GetProperty("NullEmptyString").GetCustomAttribute<DefaultValueAttribute>() as DefaultValueAttribute;
            if (da != null && (string)da.Value == grid.NullEmptyString)
            {
                this.NullEmptyString = string.Join(";", Localization.StringsManager.GetString(typeof(RuntimeStrings), "NullString", grid.NullEmptyString.Split(';')[0], RuntimeStrings.GetCulture(grid)), C1.Win.Localization.StringsManager.GetString(typeof(RuntimeStrings), "EmptyString", grid.NullEmptyString.Split(';')[1], RuntimeStrings.GetCulture(grid)));
            } else
            {
                this.NullEmptyString = grid.NullEmptyString;
            }
            // Once the value limit is passed, _uniqueValues is null here, and the list is built
            // with no value items.
            _uniqueValues = GetUniqueValues(grid, columnIndex);
            Dictionary<string, bool> values = GetListBoxValues();
            // The flag is raised while the items are rebuilt and cleared before the select-all box
            // state is computed from the finished list.
            UpdateCheckList = true;
            ClearItems();
            foreach (string key in values.Keys)
            {
                bool state = values[key];
                AddItem(key, state);
            }
            UpdateCheckList = false;
            UpdateSelectAllCheckState();
            Invalidate();
        }

        /// <summary>
        /// Applies changes to the filter.
        /// </summary>
        void IC1ColumnFilterEditor.ApplyChanges()
        {
            // When every item is checked, a null ShowValues is stored rather than a full array.
            if (AreAllItemsChecked(true))
            {
                _filter.ShowValues = null;
                return;
            }
            List<object> showValues = new List<object>();
            // Each raw value is formatted again and matched by its text. All values that share a
            // checked text are kept, so the filter stores raw values even though the user chose
            // texts.
            foreach (object value in _uniqueValues)
            {
                string text = GetFormattedValue(value);
                if (IsItemChecked(text))
                    showValues.Add(value);
            }
            _filter.ShowValues = showValues.ToArray();
        }

        bool IC1ColumnFilterEditor.KeepFormOpen { get { return false; } }

        /// <summary>
        /// Gets the formatted value based on grid settings.
        /// </summary>
        /// <param name="value">A value from the column.</param>
        /// <returns>A formatted string representation of the value.</returns>
        private string GetFormattedValue(object value)
        {
            // A column format takes priority. If formatting throws, the catch falls through to the
            // plain path below. Null is not IFormattable, so it always reaches the null branch.
            if (!string.IsNullOrEmpty(_format))
            {
                // The culture flag, a format longer than one character and a DateTime value must
                // all hold before DataBinder's custom formatter is used.
                if (_jpCulture && _format.Length > 1 && value is DateTime)
                {
                    return DataBinder.GetCustomFormattedValue(_format, (DateTime)value);
                }
                if (value is IFormattable)
                {
                    try
                    {
                        return ((IFormattable)value).ToString(_format, System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch { }
                }
            }
            // The grid's NullString wins over the localized "(null)" label. DBNull is treated the
            // same as null.
            if (value == null || value == DBNull.Value)
            {
                if (!string.IsNullOrEmpty(NullString))
                    return NullString;
                return _nullText;
            }
            // Line breaks are removed so that each value fits on one list line. For example,
            // "a\r\nb" is shown as "ab". Two values that differ only in line breaks share one
            // item.
            string str = value.ToString().Replace("\r", string.Empty).Replace("\n", string.Empty);
            if (string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(EmptyString))
            {
                return EmptyString;
            }
            return str;
        }



        /// <summary>
        /// Keys are display texts, so raw values that format alike merge into one entry. The state
        /// is an OR over them: the item is checked if the filter accepts any of the merged values.
        /// For example, if 1.0m and 1.00m are both shown as "1" and the filter accepts only 1.00m,
        /// the single "1" item is checked.
        /// </summary>
        internal Dictionary<string, bool> GetListBoxValues()
        {
            Dictionary<string, bool> retVal = new Dictionary<string, bool>();
            if (_uniqueValues != null)
            {
                foreach (object value in _uniqueValues)
                {
                    string str = GetFormattedValue(value);
                    bool state;
                    retVal.TryGetValue(str, out state);
                    state |= _filter.Apply(value);
                    retVal[str] = state;
                }
            }
            return retVal;
        }

        internal UniqueValueList GetUniqueValues(BrateTraBase grid, int columnIndex)
        {
            // Bool and enum columns are seeded with every possible value in declaration order and
            // are not sorted. This lists values that no row holds, and the seeded values count
            // toward ValuesLimit.
            bool sort = true;
            UniqueValueList uniqueValues = new UniqueValueList();
            Column col = grid.Cols[columnIndex];
            if (_type == typeof(bool))
            {
                sort = false;
                uniqueValues.Add(true);
                uniqueValues.Add(false);
            }
            else if (_type != null && _type.IsEnum)
            {
                sort = false;
                foreach (object value in Enum.GetValues(_type))
                {
                    uniqueValues.Add(value);
                }
            }

            int rowCount = grid.Rows.GetRowCount();
            // Tracks, per column, whether that column's filter still has to clear its
            // _appliedValues during this call. Each filter is cleared once, just before its first
            // Apply, and not once per row.
            List<bool> clearConditionFilters = new List<bool>();
            for (int c = 0; c < grid.Cols.Count; c++)
            {
                clearConditionFilters.Add(true);
            }

            for (int r = grid.Rows.Fixed; r < rowCount; r++)
            {
                // Node rows are skipped, so only data rows supply values.
                if (grid.Rows[r].IsNode)
                    continue;
                bool skip = false;
                for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
                {
                    IC1ColumnFilter cf = grid.Cols[c].Filter;
                    // A row supplies a value only if it passes every active filter on the other
                    // non-fixed columns. This column's own filter is ignored, so values it
                    // currently hides stay listed and can be checked again.
                    if (cf != null && cf.IsActive && c != columnIndex)
                    {
                        if (clearConditionFilters[c])
                        {
                            if (cf is ConditionFilter)
                            {
                                ((ConditionFilter)cf)._appliedValues?.Clear();
                            } else if (cf is ColumnFilter)
                            {
                                ((ColumnFilter)cf).ConditionFilter._appliedValues?.Clear();
                            }
                            clearConditionFilters[c] = false;
                        }

                        // The mapped value is what other filters test, the same value used for
                        // this column below.
                        object value = GetMappedCellValue(grid, r, c);

                        if (!cf.Apply(value))
                        {
                            skip = true;
                            break;
                        }
                    }
                }
                if (!skip)
                {
                    object value = GetMappedCellValue(grid, r, columnIndex);
                    // A ValuesLimit of zero or less turns the limit off.
                    if (_filter.ValuesLimit > 0)
                    {
                        uniqueValues.Add(value);
                        if (uniqueValues.Count > _filter.ValuesLimit)
                        {
                            _filter._reachedLimit = true;
                            // Returning null leaves _uniqueValues null, and GetListBoxValues then
                            // yields no entries. The limit is checked after each add, so with a
                            // limit of 3 the fourth distinct value ends the scan.
                            return null;
                        }
                    }
                    else
                    {
                        uniqueValues.Add(value);
                    }
                }
            }

            if (sort)
            {
                try
                {
                    // Values are sorted in ascending order unless the column's Sort is exactly
                    // Descending. If sorting throws, the catch keeps the unsorted order.
                    var ascending = col.Sort != SortFlags.Descending;
                    uniqueValues.Sort(ascending);
                }
                catch
                {
                }
            }

            return uniqueValues;
        }

        private object GetMappedCellValue(BrateTraBase grid, int row, int col)
        {
            // When the column has a DataMap, the list shows and filters the mapped values rather
            // than the stored keys. A null cell is returned without a lookup.
            object value = grid.GetData(row, col, true);
            IDictionary map = grid.Cols[col].DataMap;
            if (value == null || map == null)
                return value;

            return map[value];
        }


        /// <summary>
        /// Handles the item checked event.
        /// </summary>
        /// <param name="e">A <see cref="ListBoxElement.C1ItemCheckEventArgs"/> that contains event data.</param>
        protected override void OnItemChecked(C1ItemCheckEventArgs e)
        {
            base.OnItemChecked(e);

            // An index of -1 stands for the select-all box and is handled below.
            if (e.Index > Items.Count || e.Index < -1)
                return;

            CheckBoxButtonElement item;
            if (e.Index >= 0)
                item = Items[e.Index] as CheckBoxButtonElement;
            else
                item = this.CheckAll;

            // An indeterminate select-all box takes the selected style, the same as a checked one.
            // These styles are set in ApplyStyle, which should have run first.
            if (e.NewValue == System.Windows.Forms.CheckState.Checked || e.NewValue == System.Windows.Forms.CheckState.Indeterminate)
                item.Style = _selectedItemStyle;
            else
                item.Style = _defaultItemStyle;

        }

        /// <summary>
        /// Updates the style.
        /// </summary>
        /// <param name="ds">The <see cref="DynamicStyle"/> to update.</param>
        /// <param name="targetElement">The styled element within the UI element.</param>
        /// <returns>True if ds was updated, otherwise False.</returns>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {            
            // The three item styles are handled together, and the state picks the grid style.
            // Hover wins over checked, and checked wins over default. Only the back brush, border
            // brush and fore color are copied.
            if (ds.Name == "ListItemDefault" || ds.Name == "ListItemHot" || ds.Name == "ListItemSelected")
            {                
                CheckBoxButtonElement item = targetElement as CheckBoxButtonElement;
                Style ds2;
                if (item.IsHot)
                    ds2 = _grid.TranslateStyle("ListItemHot");
                else if (item.Checked)
                    ds2 = _grid.TranslateStyle("ListItemSelected");
                else
                    ds2 = _grid.TranslateStyle("ListItemDefault");
                ds.BackBrushProvider = ds2.BackBrushProvider;
                ds.BorderBrush = ds2.BorderBrush;
                ds.ForeColor = ds2.ForeColor;
                return true;
            }
            else if (ds.Name == "ListArea")
            {
                // ListArea copies no border brush, unlike the item and condition styles.
                Style ds1 = _grid.TranslateStyle(ds.Name);
                ds.BackBrushProvider = ds1.BackBrushProvider;
                ds.ForeColor = ds1.ForeColor;
                return true;
            }
            else if (ds.Name == "ConditionArea")
            {
                Style ds1 = _grid.TranslateStyle(ds.Name);
                ds.BackBrushProvider = ds1.BackBrushProvider;
                ds.BorderBrush = ds1.BorderBrush;
                ds.ForeColor = ds1.ForeColor;
                return true;
            }
            // Any other style name falls through to the base element.
            return base.UpdateStyle(ds, targetElement);
        }

        internal void ApplyStyle(StyleSet styleSet, ColorSet colorSet)
        {
            // Each style is cloned from the style set, then takes its geometry from the color set
            // and is scaled for DPI. Item styles also take the color set's font. The list area
            // does not.
            Style s = styleSet.GetStyleFromName("ListArea").Clone();
            Style cs = colorSet.GetStyleFromName("ListArea");

            UpdateGeometry(s, cs);
            Style = s;
            ScaleToDeviceDPI(Style);

            _defaultItemStyle = styleSet.GetStyleFromName("ListItemDefault").Clone();
            Style c = colorSet.GetStyleFromName("ListItemDefault");
            _defaultItemStyle.Font = c.Font;
            UpdateGeometry(_defaultItemStyle, c);
            ScaleToDeviceDPI(_defaultItemStyle);

            Style sHot = styleSet.GetStyleFromName("ListItemHot").Clone();
            Style cHot = colorSet.GetStyleFromName("ListItemHot");
            sHot.Font = cHot.Font;
            UpdateGeometry(sHot, cHot);
            ScaleToDeviceDPI(sHot);

            _selectedItemStyle = styleSet.GetStyleFromName("ListItemSelected").Clone();
            Style cs2 = colorSet.GetStyleFromName("ListItemSelected");
            _selectedItemStyle.Font = cs2.Font;
            UpdateGeometry(_selectedItemStyle, cs2);
            ScaleToDeviceDPI(_selectedItemStyle);

            // One hover style object is shared by the default and selected item styles.
            _defaultItemStyle.Hot = sHot;
            _selectedItemStyle.Hot = sHot;
            // Existing items are restyled to match their current check state, so calling this
            // after Initialize updates the list already shown.
            if (CheckAll.Checked)
                CheckAll.Style = _selectedItemStyle;
            else
                CheckAll.Style = _defaultItemStyle;
            foreach (CheckBoxButtonElement b in this.Items)
            {
                if (b.Checked)
                    b.Style = _selectedItemStyle;
                else
                    b.Style = _defaultItemStyle;
            }

            // s and sHot stay in use as Style and as the Hot style of the item styles, so they
            // are not disposed here.
        }


        /// <summary>
        /// Only values the source actually sets are copied. Padding, margins and corners count as
        /// set when they differ from Empty. Border counts as set when it differs from Zero. Unset
        /// values keep what dest already has.
        /// </summary>
        private void UpdateGeometry(Style dest, Style source)
        {
            if (source.Padding != Thickness.Empty)
            {
                dest.Padding = source.Padding;
            }
            if (source.Margins != Thickness.Empty)
            {
                dest.Margins = source.Margins;
            }
            if (source.Corners != Corners.Empty)
            {
                dest.Corners = source.Corners;
            }
            if (source.Border != Thickness.Zero)
            {
                dest.Border = source.Border;
            }
        }

        internal void ApplyTheme(object theme)
        {
            // With no theme, or before the scrollable list has content, the current scrollbar
            // styles are left as they are.
            if (theme == null)
                return;
            if (new ThemeAdapter(theme) == null)
                return;
            if (ScrollableCheckList.ContentElement == null)
                return;
            // The styles on the existing scrollbar parts are disposed before new ones are read
            // from the theme's scrollbar section and applied to the vertical bar only.
            ScrollableCheckList.ScrollBarVertical.Children.Cast<Element>().ToList().ForEach(x => x.Style?.Dispose());
            C1.Win.Shared.Themes.ScrollBarElementStyles Styles = new C1.Win.Shared.Themes.ScrollBarElementStyles();
            Styles.StoreScrollBarElementStyles(theme, @"BaseThemeProperties\ScrollBars");
            Styles.ApplyScrollBarElementStyles(ScrollableCheckList.ScrollBarVertical, false);
        }
    }
}
