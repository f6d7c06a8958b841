using System;
using System.Linq;
using System.Collections.Generic;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Provides mapping between cell values and display strings.
    /// </summary>
    /// <remarks>
    /// Use this class to create columns that allow selection of values from a
    /// drop-down list instead of editing values directly.
    /// The <see cref="GridDataMap"/> contains a collection of data, a row in the bound
    /// collection, and paths to the properties that should be used
    /// as the column's value and's its display string.
    /// </remarks>
    public class GridDataMap: IDependencyObject
    {
        #region DependencyPropery

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<GridDataMap, System.Collections.IEnumerable>(p => p.ItemsSource, null);

        /// <summary>
        /// Identifies the <see cref="SelectedValuePath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>(p => p.SelectedValuePath, "");

        /// <summary>
        /// Identifies the <see cref="DisplayMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>(p => p.DisplayMemberPath, "");

        /// <summary>
        /// Helper method to set dependency property value.
        /// </summary>
        /// <param name="dp">Identifies the dependency property to set.</param>
        /// <param name="value">The new value of the property.</param>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        /// <summary>
        /// Helper method to get dependency property value.
        /// </summary>
        /// <param name="dp">Identifies the dependency property to get.</param>
        /// <returns>The value of the property.</returns>
        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        #endregion DependencyProperties

        #region ** object model

        /// <summary>
        /// Gets or sets the collection that is used to generate the content for the data map.
        /// </summary>
        /// <remarks>
        /// For example, if you want a column to display numbers as strings,
        /// you could set the <see cref="ItemsSource"/>  to a collection of
        /// numbers and a {see cref="SelectedValuePath"/> to an empty string.
        /// <para>If you want a column to display enumerators as strings, you
        /// can set this property to an enumerator.</para>
        /// </remarks>
        public System.Collections.IEnumerable ItemsSource
        {
            get { return (System.Collections.IEnumerable)GetValue(GridDataMap.ItemsSourceProperty); }
            set { this.SetValue(GridDataMap.ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property path that is used to get keys for the data map.
        /// </summary>
        /// <remarks>
        /// If this property is not set, the items in <see cref="ItemsSource"/> are used
        /// as keys.
        /// </remarks>
        public string SelectedValuePath
        {
            get { return (string)GetValue(GridDataMap.SelectedValuePathProperty); }
            set { this.SetValue(GridDataMap.SelectedValuePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path to the property that is displayed.
        /// </summary>
        /// <remarks>
        /// If this property is not set, the items in <see cref="ItemsSource"/> are used
        /// as display strings.
        /// </remarks>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(GridDataMap.DisplayMemberPathProperty); }
            set { this.SetValue(GridDataMap.DisplayMemberPathProperty, value); }
        }

        #endregion

        #region ** implementation

        /// <summary>
        /// Gets the display value corresponding to a given key value.
        /// </summary>
        /// <param name="value">The key value to look up.</param>
        /// <returns>The content string corresponding to a given key value.</returns>
        public object GetDisplayValue(object value)
        {
            if (value != null)
            {
                // Items are matched by their key with Equals, so the key type must match; for
                // example, an int key does not match a long value.
                var result = (object)ItemsSource.Cast<object>().FirstOrDefault(
                    i => i != null && object.Equals(i.GetPropertyValue<object>(this.SelectedValuePath), value));
                if (result != null)
                {
                    return result.GetPropertyValue<object>(this.DisplayMemberPath);
                }
            }
            // A null or unmatched key maps to null.
            return null;
        }

        /// <summary>
        /// Gets the key value corresponding to a given display value.
        /// </summary>
        /// <param name="value">The display value value to look up.</param>
        /// <returns>The key value corresponding to a given display value.</returns>
        public object GetKeyValue(object value)
        {
            if (value != null)
            {
                var result = (object)ItemsSource.Cast<object>().FirstOrDefault(
                    i => i != null && object.Equals(i.GetPropertyValue<object>(this.DisplayMemberPath), value));
                if (result != null)
                {
                    return result.GetPropertyValue<object>(SelectedValuePath);
                }
            }
            // An unmatched display value is returned as it is, so free text passes through.
            return value;
        }

        internal IEnumerable<object> GetDisplayValues()
        {
            // The order of ItemsSource sets picker row order, and GetKeyValues must enumerate it
            // in the same order.
            return ItemsSource.Cast<object>().Select(i => i.GetPropertyValue<object>(DisplayMemberPath));
        }

        internal IEnumerable<object> GetKeyValues()
        {
            return ItemsSource.Cast<object>().Select(i => i.GetPropertyValue<object>(SelectedValuePath));
        }

        #endregion
    }
}
