using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Represents a custom dictionary made up only of a known list of words. This is used for restricting 
    /// the spell checkers accepted words to a particular list (i.e for surname fields).
    /// </summary>
    /// <seealso cref="LandeRoChecker.WordList"/>
    /// <seealso cref="LandeRoChecker.WordListEnabled"/>
    public class WordList : KeyedCollection<int, string>
    {
        /// <summary>
        /// Null is allowed; changes then raise no refresh.
        /// </summary>
        LandeRoChecker _spell;

        internal WordList(LandeRoChecker spell)
        {
            _spell = spell;
        }

        /// <summary>
        /// Clears the list of words.
        /// </summary>
        protected override void ClearItems()
        {
            // Clearing an empty list raises no refresh.
            if (this.Count > 0)
            {
                base.ClearItems();
                OnListChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Inserts a word at the specified index.
        /// </summary>
        /// <param name="index">The index to insert the word at.</param>
        /// <param name="item">The word to insert.</param>
        protected override void InsertItem(int index, string item)
        {
            // Duplicates are dropped silently, so adding an existing word neither inserts nor
            // refreshes.
            if (!Contains(item))
            {
                base.InsertItem(index, item);
                OnListChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            }
        }

        /// <summary>
        /// Removes the word at the specified index.
        /// </summary>
        /// <param name="index">The index of the word to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The word is read before removal so it can be passed with the change.
            var item = Items[index];
            base.RemoveItem(index);
            OnListChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        /// <summary>
        /// Invoking this will cause an exception.
        /// </summary>
        /// <param name="index">The index of the word</param>
        /// <param name="item">The word.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetItem(int index, string item)
        {
            // Replacing an item is refused; remove and insert instead.
            throw new NotSupportedException("Cannot change items in the list.");
        }

        /// <summary>
        /// Gets the key value for an item.
        /// </summary>
        /// <param name="item">The item to get the key value for.</param>
        /// <returns>The key value.</returns>
        protected override int GetKeyForItem(string item)
        {
            // Keys are hash codes, so two different words with the same hash count as the same key
            // and the second cannot be added.
            return item.GetHashCode();
        }

        void OnListChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_spell != null)
                _spell.RefreshAllMonitors(dictChanged: true);
        }
    }
}
