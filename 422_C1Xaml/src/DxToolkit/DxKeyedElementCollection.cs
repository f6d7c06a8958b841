/*
 * Extends the element collection for a panel that also keeps key lookups, asking the panel to
 * update those lookups around each replace, remove and clear.
 */
namespace C1.Xaml.DxToolkit
{
    internal class DxKeyedElementCollection : DxElementCollection
    {
        internal DxKeyedElementCollection(DxBasePanel panel) : base(panel)
        {
        }
        protected override void SetItem(int index, DxElement element)
        {
            base.SetItem(index, element);
            Panel.CheckOrphanedKeys();
        }
        protected override void RemoveItem(int index)
        {
            // Runs before the base removal, so the element is still at index. A disposing removal
            // drops that element's key, while a plain removal asks the panel to check for orphaned
            // keys.
            if (DisposingItems)
                Panel.RemoveFromKeys(this.Items[index]);
            else
                Panel.CheckOrphanedKeys();
            base.RemoveItem(index);
        }
        protected override void ClearItems()
        {
            if (DisposingItems)
                Panel.ClearKeys();
            else
                Panel.CheckOrphanedKeys();
            base.ClearItems();
        }
    }
}
