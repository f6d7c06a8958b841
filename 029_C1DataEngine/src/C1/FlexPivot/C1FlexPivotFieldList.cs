using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.FlexPivot.Internal;

namespace C1.FlexPivot
{
    /// <summary>
    /// Represents a collection of the fields that can be sorted on the user interface.
    /// Clicking on a column sorts the data on that column. 
    /// To sort on multiple columns, 
    /// click on the first column and then click on the additional columns while holding the shift key.
    /// </summary>
    public class C1FlexPivotFieldList : BindingList<C1FlexPivotField>
    {
        /// <summary>
        /// Fields are looked up in this engine's field set, so the list only holds fields of that
        /// engine.
        /// </summary>
        C1FlexPivotEngine _fp;
        int _maxItems = -1;

        C1FlexPivotFieldList() : base()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FlexPivotFieldList(C1FlexPivotEngine fp)
        {
            _fp = fp;
        }

        /// <summary>
        /// Defines the maximum number of items in the collection that are sorted 
        /// as a result of clicking a column or otherwise. A value of -1 (the default)
        /// means an unlimited number of items. A value of 1 means that each new item 
        /// added to the collection replaces the previous values.
        /// </summary>
        public int MaxItems
        {
            get { return _maxItems; }
            set { _maxItems = value; }
        }

        /// <summary>
        /// Gets a FlexPivot field from the list based on its name.
        /// </summary>
        /// <param name="fieldName">Name of the field to look for.</param>
        /// <returns></returns>
        public C1FlexPivotField this[string fieldName]
        {
            get
            {
                // Name lookup ignores case, so "Sales" and "sales" find the same field.
                var index = this.IndexOf(fieldName);
                if (index < 0)
                {
                    throw new IndexOutOfRangeException(string.Format("Field '{0}' not found.", fieldName));
                }

                return this[index];
            }
        }

        /// <summary>
        /// Adds fields to the list.
        /// </summary>
        /// <param name="fieldNames">List of field names to add.</param>
        public void Add(params string[] fieldNames)
        {
            foreach (string name in fieldNames)
            {
                Insert(this.Count, name);
            }
        }

        /// <summary>
        /// Adds field to the list at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index to insert the field at.</param>
        /// <param name="fieldName">A field name.</param>
        public void Insert(int index, string fieldName)
        {
            // Top-level engine fields win over cube sub-fields of the same name. An unknown name
            // is silently ignored.
            C1FlexPivotField field = null;
            this.GetFlexPivotField(fieldName, ref field);
            if (field == null)
            {
                this.GetCubeField(fieldName, ref field);
            }
            if (field != null)
            {
                this.Insert(index, field);
            }
        }

        void GetFlexPivotField(string fieldName, ref C1FlexPivotField fpField)
        {
            foreach (C1FlexPivotField field in _fp.Fields)
            {
                if (field.Name == fieldName)
                {
                    fpField = field;
                    break;
                }
            }
        }

        void GetCubeField(string fieldName, ref C1FlexPivotField fpField)
        {
            foreach (C1FlexPivotField field in _fp.Fields)
            {
                var cubeField = field as C1CubeField;
                if (cubeField != null)
                {
                    // Searches the sub-field tree of each cube field, not the cube field's own
                    // name.
                    GetCubeFieldFromSubFields(fieldName, cubeField.SubFields, ref fpField);

                    if (fpField != null)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search. The loop still visits later siblings after a deeper match, so a
        /// later node with the same name overwrites the earlier one. Name matching here is
        /// case-sensitive, unlike IndexOf.
        /// </summary>
        void GetCubeFieldFromSubFields(string fieldName, List<C1CubeField> Fields, ref C1FlexPivotField fpField)
        {
            foreach (C1CubeField field in Fields)
            {
                if (field.Name == fieldName)
                {
                    fpField = field;
                    break;
                }

                GetCubeFieldFromSubFields(fieldName, field.SubFields, ref fpField);
            }
        }

        /// <summary>
        /// Gets the index of the field with the given name, or -1 if the field is not in the list.
        /// </summary>
        /// <param name="fieldName">Name of the field to look for.</param>
        /// <returns></returns>
        public int IndexOf(string fieldName)
        {
            for (int i = 0; i < this.Count; i++)
            {
                string name = this[i].Name;
                if (string.Equals(name, fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        #region Protected

        /// <summary>
        /// Inserts a <see cref="C1FlexPivotField"/> object to the collection. 
        /// Attempts to insert invalid items will be ignored.
        /// </summary>
        /// <param name="index">The zero-based index number.</param>
        /// <param name="item">The <see cref="C1FlexPivotField"/> object to insert.</param>
        protected override void InsertItem(int index, C1FlexPivotField item)
        {
            // Null items and duplicates are dropped, so each field appears at most once.
            if (item != null && !Contains(item))
            {
                // Exceptions from the base insert (for example, an index out of range) are
                // swallowed. IsActive is still raised even when the insert failed.
                try
                {
                    base.InsertItem(index, item);
                }
                catch
                {
                }
                // The field's IsActive depends on membership, so it must be notified after the
                // list changes.
                item.OnPropertyChanged("IsActive");
            }
        }

        /// <summary>
        /// Removes the <see cref="C1FlexPivotField"/> object with the specified name
        /// from the collection, if it is present..
        /// </summary>
        /// <param name="fieldName">Name of the element to remove from the collection.</param>
        /// <returns></returns>
        public bool Remove(string fieldName)
        {
            // Removes only the first case-insensitive match.
            for (int i = 0; i < this.Count; i++)
            {
                string name = this[i].Name;
                if (string.Equals(name, fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    return base.Remove(this[i]);
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the <see cref="C1FlexPivotField"/> object at the specified index
        /// from the collection.
        /// </summary>
        /// <param name="index">The zero-based index number.</param>
        protected override void RemoveItem(int index)
        {
            // Keep a reference before removal so the field can be notified afterwards.
            var item = this[index];
            base.RemoveItem(index);
            item.OnPropertyChanged("IsActive");
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Removes items one at a time, not in bulk, so every removed field gets its IsActive
            // notification.
            while (this.Count > 0)
            {
                this.RemoveItem(0);
            }
        }

        /// <summary>
        /// Replaces the <see cref="C1FlexPivotField"/> object with the specified one
        /// at a specified index.
        /// </summary>
        /// <param name="index">The zero-based index number.</param>
        /// <param name="item">A <see cref="C1FlexPivotField"/> object, the new value of the element at the specified index.</param>
        protected override void SetItem(int index, C1FlexPivotField item)
        {
            // Only the incoming item is notified; the replaced item gets no IsActive notification.
            base.SetItem(index, item);
            item.OnPropertyChanged("IsActive");
        }

        #endregion Protected
    }
}
