namespace C1.Framework
{
    /// <summary>
    /// Defines a collection that contains <see cref="TreeRow"/> objects.
    /// </summary>
    public class TreeRowCollection : TreeCollection<TreeRow>
    {
        /// <summary>
        /// Create a new instance of the TreeRowCollection class.
        /// </summary>
        public TreeRowCollection(TreeRow parent)
            : base(parent)
        {

        }

        /// <summary>
        /// Gets the parent tree row.
        /// </summary>
        public TreeRow ParentRow
        {
            // Null for the panel's root collection.
            get { return (TreeRow)Parent; }
        }

        /// <summary>
        /// Removes all elements from the <see cref="TreeRowCollection"/>.
        /// </summary>
        protected override void ClearItems()
        {
            //clear parent for children elements
            foreach (TreeRow item in this)
            {
                // Entries are not null-checked here as the other overrides do, so a null item
                // would throw.
                item.ParentRow = null;
            }
            base.ClearItems();
        }

        /// <summary>
        /// Inserts an element into the Collection at the specified index. 
        /// </summary>
        /// <param name="index">The zero-based index at which item </param>
        /// <param name="item">The Element to insert.</param>
        protected override void InsertItem(int index, TreeRow item)
        {
            if (item != null)
            {
                // Root rows get a null ParentRow, which makes their Level 0.
                item.ParentRow = ParentRow;
            }
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item"></param>
        protected override void SetItem(int index, TreeRow item)
        {
            if (this[index] != null)
            {
                // The outgoing row loses its parent, so its Level drops to 0 if reused elsewhere.
                this[index].ParentRow = null;
            }
            if (item != null)
            {
                item.ParentRow = ParentRow;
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
                this[index].ParentRow = null;
            }
            base.RemoveItem(index);
        }
    }
}
