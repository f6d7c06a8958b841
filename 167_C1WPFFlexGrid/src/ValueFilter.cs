using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Encapsulates value filter information.
    /// </summary>
    public class ValueFilter
    {
        /// <summary>
        /// Initializes a new instance of ValueFilter class.
        /// </summary>
        /// <param name="dataType">Data type of column this filter is associated with.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ValueFilter(Type dataType)
        {
            this.DataType = dataType;
        }

        /// <summary>
        /// Used as a set of allowed values. Only the keys matter, and duplicates collapse into one
        /// entry.
        /// </summary>
        private Dictionary<object, bool> _values = new Dictionary<object, bool>();

        /// <summary>
        /// Gets data type of column this filter is associated with.
        /// </summary>
        public Type DataType { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this filter is active.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return this._values.Count > 0;
            }
        }

        /// <summary>
        /// Removes value filter.
        /// </summary>
        public void Clear()
        {
            this._values.Clear();
        }

        /// <summary>
        /// Gets or sets values to be shown.
        /// </summary>
        public IEnumerable<object> Values
        {
            get
            {
                return this._values.Keys;
            }

            set
            {
                // Setting replaces the whole set. Null or an empty sequence leaves the filter
                // inactive.
                this._values.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        this._values[item] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a Boolean value indicating whether an item fits the filter.
        /// </summary>
        /// <param name="value">Value of an item column specified by the Path property.</param>
        /// <returns>True, if an item fits filter.</returns>
        public bool Apply(object value)
        {
            // An empty set means nothing is filtered, so every row passes.
            if (this._values.Count == 0)
            {
                return true;
            }

            // Null cells map to one shared marker, so rows with no value can be picked by
            // including NullValue.Value in Values.
            if (NullValue.IsNull(value))
            {
                value = NullValue.Value;
            }

            if (this._values.ContainsKey(value))
            {
                return true;
            }

            // For reference columns other than string, and for entities, a value also matches when
            // its text is in the set. For example, a stored "X" matches an object whose ToString
            // gives "X".
            return ((this.DataType != null && this.DataType != typeof(string) && !this.DataType.IsValueType) || value.IsLightSwitchEntity()) && this._values.ContainsKey(value.ToString());
        }
    }
}
