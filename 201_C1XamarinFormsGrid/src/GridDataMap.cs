namespace C1.Xamarin.Forms.Grid
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using C1.Xamarin.Forms.Core;

    using global::Xamarin.Forms;

    /// <summary>
    /// Maps key values to display values using a collection of items.
    /// </summary>
    public class GridDataMap : BindableObject
    {
        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindablePropertyEx.Register<GridDataMap, IEnumerable>(nameof(ItemsSource));

        /// <summary>
        /// Identifies the <see cref="SelectedValuePath"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SelectedValuePathProperty =
            BindablePropertyEx.Register<GridDataMap, string>(nameof(SelectedValuePath), "");

        /// <summary>
        /// Identifies the <see cref="DisplayMemberPath"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DisplayMemberPathProperty =
            BindablePropertyEx.Register<GridDataMap, string>(nameof(DisplayMemberPath), "");

        /// <summary>
        ///  Gets or sets a collection used to generate the values for the <see cref="GridDataMap"/>.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Gets or sets a value binding path to the property that returns key values
        /// corresponding to the displayed values.
        /// </summary>
        public string SelectedValuePath
        {
            get => (string)GetValue(SelectedValuePathProperty);
            set => SetValue(SelectedValuePathProperty, value);
        }

        /// <summary>
        /// Gets or sets a value binding path to the property that returns data values
        /// corresponding to the key values.
        /// </summary>
        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        /// <summary>
        /// Retrieves the display value corresponding to the specified key value, based on the current <see cref="ItemsSource"/>.
        /// </summary>
        /// <param name="value">Key value.</param>
        public object GetDisplayValue(object value)
        {
            // A null key maps to null without reading ItemsSource. Any other key needs ItemsSource
            // to be set, because Cast on a null source throws.
            if (value != null)
            {
                // Static Equals also compares boxed types, so an int key of 1 does not match a
                // stored long 1. Null items are skipped, and with duplicate keys the first item
                // wins.
                var item = ItemsSource.Cast<object>().FirstOrDefault(i => i != null && Equals(i.GetPropertyValue(SelectedValuePath), value));
                if (item != null)
                {
                    return item.GetPropertyValue(DisplayMemberPath);
                }
            }

            // Reached for a null key or when no item matches.
            return null;
        }

        /// <summary>
        /// Retrieves the key value corresponding to the specified display value, based on the current <see cref="ItemsSource"/>.
        /// </summary>
        /// <param name="value">Data value.</param>
        public object GetKeyValue(object value)
        {
            if (value != null)
            {
                var item = ItemsSource.Cast<object>().FirstOrDefault(i => i != null && Equals(i.GetPropertyValue(DisplayMemberPath), value));
                if (item != null)
                {
                    return item.GetPropertyValue(SelectedValuePath);
                }
            }

            // Unlike GetDisplayValue, a null or unmatched display value is returned unchanged
            // rather than null.
            return value;
        }

        /// <summary>
        /// Both sequences are lazy and follow ItemsSource order, so the nth display value pairs
        /// with the nth key while the source is unchanged.
        /// </summary>
        internal IEnumerable<object> GetDisplayValues() => ItemsSource.Cast<object>().Select(i => i.GetPropertyValue(DisplayMemberPath));

        internal IEnumerable<object> GetKeyValues() => ItemsSource.Cast<object>().Select(i => i.GetPropertyValue(SelectedValuePath));
    }
}
