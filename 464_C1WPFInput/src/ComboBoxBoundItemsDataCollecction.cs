/*
 * Supplies C1ComboBoxItem rows for an ungrouped source, or for the members of one group. Each
 * source entry is projected into a generated row, and rows already created are cached. When the
 * source changes, the cached rows' DataIndex values are shifted to their new source positions
 * before the base cache handles the change. The nested select collection builds rows linked to the
 * parent group row and the owning combo box.
 */
using System.Collections.Specialized;
using C1.DataCollection;

namespace C1.WPF.Input
{
    internal class ComboBoxBoundItemsDataCollecction : C1CacheDataCollection<C1ComboBoxItem>
    {
        public ComboBoxBoundItemsDataCollecction(IDataCollection<object> source, C1ComboBoxGroupItem parent, C1ComboBox owner)
      : base(new ComboBoxBoundItemsSelectDataCollection(source, parent, owner))
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches the wrapped select collection from this cache.
            Source = null;
        }

        protected override void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Indices are adjusted before the base handler runs, so the cache sees rows whose
            // DataIndex already fits the new source layout.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Rows at or after the insertion point move down by the count added: inserting
                    // 2 at index 3 turns a row at 5 into 7.
                    foreach (var loadedItem in GetCachedItems(fromIndex: e.NewStartingIndex))
                        loadedItem.Item.DataIndex += e.NewItems.Count;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Only rows after the removed block shift: removing 2 at index 3 moves a row
                    // at 6 to 4.
                    foreach (var loadedItem in GetCachedItems(fromIndex: e.OldStartingIndex + e.OldItems.Count))
                        loadedItem.Item.DataIndex -= e.OldItems.Count;
                    break;

                case NotifyCollectionChangedAction.Replace:
                    // A replace that changes the count shifts the rows after the replaced block by
                    // the difference: replacing 1 item with 3 at index 2 moves a row at 4 to 6.
                    var indexDelta = e.NewItems.Count - e.OldItems.Count;
                    if (indexDelta != 0)
                    {
                        foreach (var loadedItem in GetCachedItems(fromIndex: e.OldStartingIndex + e.OldItems.Count))
                            loadedItem.Item.DataIndex += indexDelta;
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    // The moved block shifts by the distance of the move. Example: moving 2 items
                    // from index 1 to 4 adds 3 to each of them, and items 3..5 shift back by 2.
                    var originalDelta = e.NewStartingIndex - e.OldStartingIndex;

                    foreach (var loadedItem in GetCachedItems(fromIndex: e.OldStartingIndex, toIndex: e.OldStartingIndex + e.OldItems.Count - 1))
                        loadedItem.Item.DataIndex += originalDelta;

                    var down = originalDelta > 0;
                    // These are the rows the block passes over. Moving up is the mirror of the
                    // example above: moving 2 items from 4 to 1 shifts rows 1..3 forward by 2.
                    var otherStartingIndex = down ? e.OldStartingIndex + e.OldItems.Count : e.NewStartingIndex;
                    var otherEndIndex = down ? e.NewStartingIndex + e.OldItems.Count - 1 : e.OldStartingIndex - 1;
                    foreach (var loadedItem in GetCachedItems(fromIndex: otherStartingIndex, toIndex: otherEndIndex))
                        loadedItem.Item.DataIndex += down ? -e.OldItems.Count : e.OldItems.Count;

                    break;
            }

            base.OnSourceCollectionChanged(sender, e);
        }

        private class ComboBoxBoundItemsSelectDataCollection : C1SelectDataCollection<object, C1ComboBoxItem>
        {
            C1ComboBox _owner;
            private C1ComboBoxGroupItem Parent { get; set; }

            public ComboBoxBoundItemsSelectDataCollection(IDataCollection<object> source, C1ComboBoxGroupItem parent, C1ComboBox owner)
          : base(source, (index, item) => new C1ComboBoxItem(source, index) { Parent = parent, IsGenerated = true, Owner = owner })
            {
                this.Parent = parent;
                _owner = owner;
            }

            /// <summary>
            /// The indexer returns a fresh row on every access, with the same settings as the
            /// selector passed to the base.
            /// </summary>
            public override C1ComboBoxItem this[int index] => new C1ComboBoxItem(Source as IDataCollection<object>, index) { Parent = Parent, IsGenerated = true, Owner = _owner };
        }
    }
}
