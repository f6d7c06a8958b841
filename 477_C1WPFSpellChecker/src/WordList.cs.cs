/*
 * List of distinct words, keyed by each string's hash code and tied to a LandeRoChecker. Adding,
 * removing or clearing a non-empty list calls RefreshAllMonitors(true) on that checker. Replacing
 * an item throws.
 */
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.WPF.SpellChecker
{
    public class WordList : KeyedCollection<int, string>
    {
        private LandeRoChecker _spell;

        internal WordList(LandeRoChecker spell)
        {
            _spell = spell;
        }

        protected override void ClearItems()
        {
            if (this.Count > 0)
            {
                base.ClearItems();
                OnListChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void InsertItem(int index, string item)
        {
            // An item already in the list is skipped without error and without a refresh.
            if (!this.Contains(item))
            {
                base.InsertItem(index, item);
                OnListChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnListChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, null, index));
        }

        /// <summary>
        /// Replacing an item through the indexer always throws NotSupportedException; remove the
        /// item and add a new one instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetItem(int index, string item)
        {
            throw new NotSupportedException("Cannot change items in the list.");
        }

        protected override int GetKeyForItem(string item)
        {
            return item.GetHashCode();
        }

        /// <summary>
        /// Only refreshes the checker, and does nothing when the list was created without one.
        /// </summary>
        private void OnListChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_spell != null)
            {
                _spell.RefreshAllMonitors(true);
            }
        }
    }
}
