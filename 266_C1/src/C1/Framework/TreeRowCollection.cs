/*
 * Keeps each row's ParentRow in step with its collection: inserted or assigned rows get the owning
 * row, and removed, replaced or cleared rows get null.
 */
namespace C1.Framework
{
    /// <summary>
    /// Represents a generic collection of <see cref="TreeRow"/> serviced by <see cref="TreePanel"/> object.
    /// </summary>
    public class TreeRowCollection : TreeCollection<TreeRow>
    {
        public TreeRowCollection(TreeRow parent) : base(parent)
        {
        }

        /// <summary>
        /// Parent comes only from the TreeRow constructor argument, so the cast holds; it is null
        /// for the panel's top-level rows.
        /// </summary>
        public TreeRow ParentRow => (TreeRow)Parent;

        protected override void ClearItems()
        {
            // Null rows are skipped during clearing.
            foreach (TreeRow item in this)
            {
                if (item != null)
                {
                    item.ParentRow = null;
                }
            }
            base.ClearItems();
        }

        protected override void InsertItem(int index, TreeRow item)
        {
            if (item != null)
            {
                item.ParentRow = ParentRow;
            }
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, TreeRow item)
        {
            // The old row is detached before the new one is attached, so assigning a row to its
            // own index leaves it attached.
            if (this[index] != null)
            {
                this[index].ParentRow = null;
            }
            if (item != null)
            {
                item.ParentRow = ParentRow;
            }
            base.SetItem(index, item);
        }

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
