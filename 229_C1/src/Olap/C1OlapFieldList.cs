using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace C1.Olap
{
    /// <summary>
    /// Represents a collection of <see cref="C1OlapField"/> objects.
    /// </summary>
    /// <remarks>
    /// A <see cref="C1OlapField"/> is considered 'active' when it is part of one
    /// of the <see cref="C1OlapEngine"/> collections: <see cref="C1OlapEngine.RowFields"/>, 
    /// <see cref="C1OlapEngine.ColumnFields"/> or <see cref="C1OlapEngine.ValueFields"/>.
    /// </remarks>
    public class C1OlapFieldList : BindingList<C1OlapField>
    {
        // ** ctor

        private int _maxItems = -1;
        /// <summary>
        /// The engine whose Fields collection resolves names passed to Insert and Add.
        /// </summary>
        private C1OlapEngine _olap;
        internal C1OlapEngine Engine { get { return _olap; } }

        /// <summary>
        /// Only used so the list cannot be created without an engine from outside.
        /// </summary>
        private C1OlapFieldList() { }
        internal C1OlapFieldList(C1OlapEngine olap)
        {
            _olap = olap;
        }

        /// <summary>
        /// Gets or sets the maximum number of items allowed in this <see cref="C1OlapFieldList"/>.
        /// The default value is -1 (unlimited).
        /// </summary>
        public int MaxItems
        {
            get
            {
                return _maxItems;
            }
            set
            {
                // The limit is stored only; nothing in this class enforces it.
                _maxItems = value;
            }
        }

        // ** object model

        /// <summary>
        /// Gets a <see cref="C1OlapField"/> from this <see cref="C1OlapFieldList"/> given its field name.
        /// </summary>
        /// <param name="fieldName">The name of the field to retrieve.</param>
        /// <remarks>
        /// If the specified field is not included in this collection, an <see cref="IndexOutOfRangeException"/> is thrown.
        /// </remarks>
        public C1OlapField this[string fieldName]
        {
            get
            {
                // Lookup is case-insensitive and returns the first match.
                int index = IndexOf(fieldName);
                if (index < 0)
                {
                    throw new IndexOutOfRangeException(string.Format("Field '{0}' not found.", fieldName));
                }
                return this[index];
            }
        }
        /// <summary>
        /// Adds one or more items to this <see cref="C1OlapFieldList"/>.
        /// </summary>
        /// <param name="fieldNames">The field names to add at the end of the list.</param>
        public void Add(params string[] fieldNames)
        {
            foreach (string fieldName in fieldNames)
            {
                // Each name is appended in order, so Add("A","B") leaves A before B.
                this.Insert(this.Count, fieldName);
            }
        }
        /// <summary>
        /// Inserts an item at the specified index in this <see cref="C1OlapFieldList"/>.
        /// </summary>
        /// <param name="index">The zero-based index at which the item should be added.</param>
        /// <param name="fieldName">The field name to add to this list.</param>
        /// <remarks>
        /// A field can only be included in a given <see cref="C1OlapFieldList"/> if it is <b>
        /// inactive</b> in the associated <see cref="C1OlapEngine"/>. In other words, before 
        /// moving a field to this collection, you must remove it from wherever it is now.
        /// </remarks>
        public void Insert(int index, string fieldName)
        {
            // The name is resolved through the engine's Fields indexer, so an unknown name fails
            // there before anything is inserted.
            C1OlapField fld = _olap.Fields[fieldName];
            this.Insert(index, fld);
        }
        /// <summary>
        /// Gets the zero-based index of the specified field name in this <see cref="C1OlapFieldList"/>. 
        /// </summary>
        /// <param name="fieldName">The field to locate in the <see cref="C1OlapFieldList"/>.</param>
        /// <returns>The zero-based index of the field requested. If the field is not in the list, the method returns minus one.</returns>
        public int IndexOf(string fieldName)
        {
            for (int i = 0; i < this.Count; i++)
            {
                string str = this[i].Name;
                if (string.Equals(str, fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Inserts a <see cref="C1OlapField"/> into the <see cref="Collection{C1OlapField}"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The field to add to this list.</param>
        /// <remarks>
        /// A field can only be included in a given <see cref="C1OlapFieldList"/> if it is <b>
        /// inactive</b> in the associated <see cref="C1OlapEngine"/>. In other words, before 
        /// moving a field to this collection, you must remove it from wherever it is now.
        /// </remarks>
        protected override void InsertItem(int index, C1OlapField item)
        {
            // Null and duplicates are ignored silently, so adding the same field twice keeps a
            // single entry.
            if (item != null && !this.Contains(item))
            {
                // Failures from the base insert are swallowed, yet the IsActive notification is
                // still raised and the engine refreshed.
                try
                {
                    base.InsertItem(index, item);
                }
                catch
                {
                }
                item.OnPropertyChanged("IsActive");
            }
        }
        /// <summary>
        /// Removes the first occurrence of a specific field name from the <see cref="C1OlapFieldList"/>.
        /// </summary>
        /// <param name="fieldName">The field to remove from the this <see cref="C1OlapFieldList"/>.</param>
        /// <returns><b>True</b> if the passed item was successfully removed from the <see cref="C1OlapFieldList"/>, <b>
        /// false</b> if the field was not found in the collection.</returns>
        public bool Remove(string fieldName)
        {
            for (int i = 0; i < this.Count; i++)
            {
                string str = this[i].Name;
                if (string.Equals(str, fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    // Matching is case-insensitive and only the first match is removed.
                    return this.Remove(this[i]);
                }
            }
            return false;              
        }
        /// <summary>
        /// Removes the item at the specified index of the <see cref="Collection{C1OlapField}"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The field is captured before removal so it can be notified after it has left the
            // list.
            C1OlapField fld = this[index];
            base.RemoveItem(index);
            fld.OnPropertyChanged("IsActive");
        }
        /// <summary>
        /// Removes all elements from the <see cref="Collection{C1OlapField}"/>.
        /// </summary>
        protected override void ClearItems()
        {
            // Items are removed one at a time so each removed field raises its own IsActive
            // notification, unlike a single bulk reset.
            while (this.Count > 0)
            {
                this.RemoveItem(0);
            }
        }
        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace. </param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, C1OlapField item)
        {
            base.SetItem(index, item);
            // Only the incoming field is notified; the replaced field gets no IsActive
            // notification, and no duplicate check is made here.
            item.OnPropertyChanged("IsActive");
        }       
    }
}
