using System;
using System.Collections;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Represents the comparer object.
    /// </summary>
    internal class RowComparer : System.Collections.IComparer
    {
        private DataItemList list;

        private EntityItem[] fields;

        private KeyIndex sortOrder;

        /// <summary>
        /// Null fields mean the comparison uses every column of the list's rowset.
        /// </summary>
        internal RowComparer(DataItemList list, EntityItem[] fields)
        {
            this.list = list;
            this.fields = fields;
            if (this.fields == null)
            {
                this.fields = this.list.GetTableSource().GetColumns();
            }
        }

        internal void SetSortOrder(KeyIndex sortOrder)
        {
            this.sortOrder = sortOrder;
        }

        /// <summary>
        /// Compares two objects and returns an integer that is less than zero, zero or more than zero.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Returns a signed number indicating the relative values of <paramref name="x" /> and <paramref name="y" />.</returns>
        public int Compare(object x, object y)
        {
            DataItem item = x as DataItem;
            DataItem item2 = y as DataItem;
            // Each argument may be a DataItem or a raw object[] of key values. This lets
            // BinarySearch compare a search key against rows. Any other type throws
            // InvalidCastException.
            KeyValue value2 = (item != null) ? new KeyValue(item, this.fields) : new KeyValue((object[])x, this.list.GetTableSource());
            KeyValue value3 = (item2 != null) ? new KeyValue(item2, this.fields) : new KeyValue((object[])y, this.list.GetTableSource());
            // An empty key, or two keys of different length, compare as equal (0) rather than
            // failing.
            if ((value2.Count == 0) || (value3.Count != value2.Count))
            {
                return 0;
            }
            // The sort order is optional. Without it, KeyValue compares in its own default order.
            if (this.sortOrder != null)
            {
                value2.SetSortOrder(this.sortOrder);
                value3.SetSortOrder(this.sortOrder);
            }
            return value2.CompareTo(value3);
        }
    }
}
