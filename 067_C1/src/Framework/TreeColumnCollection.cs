namespace C1.Framework
{
    /// <summary>
    /// Defines a collection that contains <see cref="GridColumn"/> objects.
    /// </summary>
    public class TreeColumnCollection : TreeCollection<GridColumn>
    {
        /// <summary>
        /// Create a new instance of the TreeColumnCollection class.
        /// </summary>
        public TreeColumnCollection(TreePanel treePanel)
            : base(treePanel)
        {
        }

        /// <summary>
        /// Removes all elements from the <see cref="TreeColumnCollection"/>.
        /// </summary>
        protected override void ClearItems()
        {
            //clear parent for children elements
            foreach (GridColumn column in this)
            {
                // Null entries are allowed; they are skipped when detaching.
                if (column != null)
                {
                    // Each removed column is detached so it no longer points back at this panel.
                    column.SetParent(null);
                }
            }
            base.ClearItems();
        }

        /// <summary>
        /// Inserts an element into the Collection at the specified index. 
        /// </summary>
        /// <param name="index">The zero-based index at which item </param>
        /// <param name="item">The Element to insert.</param>
        protected override void InsertItem(int index, GridColumn item)
        {
            if (item != null)
            {
                // Inserted columns are attached to the owning panel.
                item.SetParent(Parent);
            }
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item"></param>
        protected override void SetItem(int index, GridColumn item)
        {
            if (this[index] != null)
            {
                // The replaced column is detached before the new one takes its slot and owner.
                this[index].SetParent(null);
            }
            if (item != null)
            {
                item.SetParent(Parent);
            }
            base.SetItem(index, item);
        }

        /// <summary>
        /// Removes the element at the specified index of the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            if (this[index] != null)
            {
                this[index].SetParent(null);
            }
            base.RemoveItem(index);
        }
    }
}
