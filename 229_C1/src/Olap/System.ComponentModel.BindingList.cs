using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Olap
{
    /// <summary>
    /// ObservableCollection that also raises ListChanged, mapping each collection action onto the
    /// matching ListChangedType.
    /// </summary>
    public class BindingList<T> : ObservableCollection<T>, IBindingList
    {
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // Move and Reset actions, and anything else unmapped, are reported as a Reset.
            ListChangedType changeType = ListChangedType.Reset;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    changeType = ListChangedType.ItemAdded;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    changeType = ListChangedType.ItemDeleted;
                    break;
                case NotifyCollectionChangedAction.Replace:
                    changeType = ListChangedType.ItemChanged;
                    break;
            }
            // The change index is taken from NewStartingIndex (OldStartingIndex for a remove);
            // the old index is passed as the second argument.
            OnListChanged(new ListChangedEventArgs(changeType, e.Action == NotifyCollectionChangedAction.Remove ? e.OldStartingIndex : e.NewStartingIndex, e.OldStartingIndex));
        }

        private EventHandler<ListChangedEventArgs> _listChanged;

        /// <summary>
        /// Occurs when the list changes or an item in the list changes.
        /// </summary>
        public event EventHandler<ListChangedEventArgs> ListChanged
        {
            add { _listChanged += value; }
            remove { _listChanged -= value; }
        }

        /// <summary>
        /// Raises the ListChanged event.
        /// </summary>
        /// <param name="e">A <see cref="ListChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnListChanged(ListChangedEventArgs e)
        {
            if (_listChanged != null)
                _listChanged(this, e);
        }
    }
}
