using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace C1.DataFilter
{
    /// <summary>
    /// ObservableCollectionBase class implements a ObservableCollection with the CollectionResetting event.
    /// </summary>
    public class ObservableCollectionBase<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Raised every time the collection is reseting.
        /// </summary>
        public event EventHandler CollectionResetting;

        private void OnCollectionResetting(EventArgs e)
        {
            if (CollectionResetting != null)
                CollectionResetting(this, e);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // This is raised before the items are removed, because the Reset notification from
            // ClearItems carries no old items. Handlers can still read the items here.
            OnCollectionResetting(EventArgs.Empty);
            base.ClearItems();
        }
    }
}
