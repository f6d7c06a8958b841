namespace C1.Framework
{
    /// <summary>
    /// Represents a generic collection of <see cref="GridColumn"/> serviced by <see cref="TreePanel"/> object.
    /// </summary>
    /// <seealso cref="C1.Framework.TreeCollection{GridColumn}"/>
    public class TreeColumnCollection : TreeCollection<GridColumn>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeColumnCollection"/> class.
        /// </summary>
        /// <param name="treePanel">The tree panel/parent object which owns this collection object.</param>
        public TreeColumnCollection(TreePanel treePanel) : base(treePanel)
        {
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Columns are detached before the base clears the list, while the items can still be
            // enumerated.
            foreach (GridColumn item in this)
            {
                item?.SetParent(null);
            }
            base.ClearItems();
        }

        /// <summary>
        /// Inserts the specified <see cref="GridColumn"/> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The <see cref="GridColumn"/>.</param>
        protected override void InsertItem(int index, GridColumn item)
        {
            // Each column is parented to the panel so it shares the panel's coordinate space; null
            // items are stored without a parent.
            item?.SetParent(Parent);
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Sets the <see cref="GridColumn"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The <see cref="GridColumn"/>.</param>
        protected override void SetItem(int index, GridColumn item)
        {
            // The replaced column is detached before the new one is attached, so it no longer
            // points at the panel.
            this[index]?.SetParent(null);
            item?.SetParent(Parent);
            base.SetItem(index, item);
        }

        /// <summary>
        /// Removes the <see cref="GridColumn"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            this[index]?.SetParent(null);
            base.RemoveItem(index);
        }
    }
}
