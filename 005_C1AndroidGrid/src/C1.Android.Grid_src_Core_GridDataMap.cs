using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.Android.Core;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a BindingMap for the specified column.
    /// </summary>
    public class GridDataMap : IDependencyObject
    {
        /// <summary>
        /// Backing field for <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<GridDataMap, IEnumerable>("ItemsSource", null);

        /// <summary>
        /// Backing field for <see cref="SelectedValuePath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>("SelectedValuePath", "");

        /// <summary>
        /// Backing field for <see cref="DisplayMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>("DisplayMemberPath", "");

        /// <summary>The source of the data map. </summary>
        /// <value>
        /// The data source that contains the items that are shown when the binding map is displayed. This source
        /// can be any collection that implements <see cref="IEnumerable"/> or that inherits from
        /// <see cref="System.Collections.ObjectModel.ObservableCollection{T}"/>.
        /// </value>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary >Gets or sets the name of the property in the ItemsSource collection whose value is stored in
        /// the underlying column.</summary>
        /// <value>The name of the property. </value>
        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }

        /// <summary>Gets or sets the name of the property in the ItemsSource collection whose value is retrieved from
        /// this map and displayed as the content of a cell in the underlying column. </summary>
        /// <value>The column name from which to retrieve the display text.</value>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        #region IDependencyObject
        private void SetValue(DependencyProperty dp, Object value)
        {
            // The third argument is passed for every property this map sets; its effect is defined
            // by DependencyProperty.SetValue.
            dp.SetValue(this, value, true);
        }

        private Object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        #endregion

        /// <summary>
        /// Gets the display value for the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns>Display value.</returns>
        public object GetDisplayValue(object value)
        {
            // A null value is never looked up and maps to null, so an empty cell shows no text.
            if (value != null)
            {
                // Items are scanned in order and the first whose key equals the value wins, so
                // duplicate keys resolve to the earliest item. Null items are skipped.
                // Object.Equals compares boxed values by type, so a stored int 1 does not match a
                // long 1 key.
                var item = ItemsSource.Cast<object>().FirstOrDefault(i =>
                    i != null && Equals(i.GetPropertyValue<object>(SelectedValuePath), value));
                if (item != null)
                {
                    return item.GetPropertyValue<object>(DisplayMemberPath);
                }
            }
            // An unmatched value also yields null rather than the raw value, unlike GetKeyValue.
            return null;
        }

        /// <summary>
        /// Gets the key value for the specified value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns>Key value.</returns>
        public object GetKeyValue(object value)
        {
            // This is the reverse lookup: text shown in a cell is turned back into the key stored
            // in the column.
            if (value != null)
            {
                // Matching is on the display member, so when two items share the same display text
                // the first item's key is returned.
                var item = ItemsSource.Cast<object>().FirstOrDefault(i =>
                    i != null && Equals(i.GetPropertyValue<object>(DisplayMemberPath), value));
                if (item != null)
                {
                    return item.GetPropertyValue<object>(SelectedValuePath);
                }
            }
            // A null or unmatched value is returned unchanged, so text with no matching item
            // passes through as the key itself.
            return value;
        }

        internal IEnumerable<object> GetDisplayValues()
        {
            // Unlike the lookups above, null items are not skipped here; the sequence is lazy and
            // reads ItemsSource each time it is enumerated.
            return ItemsSource.Cast<object>().Select(i => i.GetPropertyValue<object>(DisplayMemberPath));
        }

        internal IEnumerable<object> GetKeyValues()
        {
            // Yields keys in the same item order as GetDisplayValues, so the two sequences can be
            // paired by position.
            return ItemsSource.Cast<object>().Select(i => i.GetPropertyValue<object>(SelectedValuePath));    
        }
    }
}
