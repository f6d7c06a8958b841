/*
 * A string list that raises CollectionChanged after each insert, remove, replace or clear. Between
 * BeginUpdate and the matching EndUpdate, notifications are only recorded, and the outermost
 * EndUpdate raises a single Refresh if anything changed. Calls nest through a counter, so every
 * BeginUpdate needs its own EndUpdate.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.C1DataExtender
{
    [Editor(typeof(C1.C1DataExtender.Design.StringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class CatalogCollection : System.Collections.ObjectModel.Collection<string>
    {
        /// <summary>
        /// Depth of open BeginUpdate calls; at 0, notifications are raised immediately.
        /// </summary>
        private int _updateNesting;
        /// <summary>
        /// Set when a change happens during an update, and cleared when the outermost EndUpdate
        /// flushes it.
        /// </summary>
        private bool _suppressedChanges;
        private CollectionChangeEventHandler _collectionChangedHandler;

        public void BeginUpdate()
        {
            _updateNesting++;
        }

        public void EndUpdate()
        {
            // EndUpdate at depth 0 is ignored, so the counter never goes negative.
            if (_updateNesting > 0)
            {
                _updateNesting--;
                // For example, BeginUpdate, BeginUpdate, Add, EndUpdate leaves depth 1 and raises
                // nothing. The next EndUpdate reaches 0 and raises one Refresh instead of the Add.
                if (_updateNesting == 0 && _suppressedChanges)
                {
                    _suppressedChanges = false;
                    OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
                }
            }
        }

        internal event CollectionChangeEventHandler CollectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _collectionChangedHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _collectionChangedHandler -= value;
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        protected override void InsertItem(int index, string item)
        {
            base.InsertItem(index, item);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Add, item));
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal so the event can name it.
            string item = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Remove, item));
        }

        protected override void SetItem(int index, string item)
        {
            base.SetItem(index, item);
            // A replacement is reported as Refresh with no element, not as a Remove plus an Add.
            OnCollectionChanged(new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        private void OnCollectionChanged(CollectionChangeEventArgs e)
        {
            if (_updateNesting == 0)
            {
                if (_collectionChangedHandler != null)
                    _collectionChangedHandler(this, e);
            }
            else
                _suppressedChanges = true;
        }
    }
}
