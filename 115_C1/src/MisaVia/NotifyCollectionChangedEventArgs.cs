/*
 * Describes a collection change. Every constructor funnels into Initialize, which wraps the new
 * and old items in read-only lists and stores both starting indexes. Initialize then checks that
 * the combination fits the action and throws ArgumentException when it does not. Single-item
 * overloads first wrap the item in a one-element array. After construction, the values can only be
 * read through the five properties.
 */
using System;
using System.Collections;
using System.Security.Permissions;

namespace C1.MisaVia
{
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            // This overload is only valid for Reset, which needs no items and both indexes at -1.
            Initialize(action, null, null, -1, -1);
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList changedItems) : this(action, changedItems, -1)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem) : this(action, new object[] { changedItem })
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList newItems, IList oldItems) : this(action, newItems, oldItems, -1)
        {
        }

        /// <summary>
        /// The startingIndex argument becomes the new index for Add and the old index for Remove.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList changedItems, int startingIndex)
        {
            // One list starts on both sides, and the side that does not apply is then dropped.
            // Example: Add at index 3 gives new index 3, old items null and old index -1; Remove
            // at index 2 gives old index 2 and new index -1.
            IList newItems = changedItems;
            IList oldItems = changedItems;
            int newIndex = startingIndex;
            int oldIndex = startingIndex;

            if (action == NotifyCollectionChangedAction.Add)
            {
                oldItems = null;
                oldIndex = -1;
            }
            else if (action == NotifyCollectionChangedAction.Remove)
            {
                newItems = null;
                newIndex = -1;
            }
            Initialize(action, newItems, oldItems, newIndex, oldIndex);
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem, int index) : this(action, new object[] { changedItem }, index)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object newItem, object oldItem) : this(action, new object[] { newItem }, new object[] { oldItem })
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList newItems, IList oldItems, int startingIndex)
        {
            // The same index is used for both sides, as Replace expects; the old and new items are
            // kept as given.
            Initialize(action, newItems, oldItems, startingIndex, startingIndex);
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList changedItems, int index, int oldIndex)
        {
            // Used for Move: one list on both sides with separate new and old indexes, both of
            // which Initialize requires to be 0 or more.
            Initialize(action, changedItems, changedItems, index, oldIndex);
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object changedItem, int index, int oldIndex) : this(action, new object[] { changedItem }, index, oldIndex)
        {
        }

        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, object newItem, object oldItem, int index) : this(action, new object[] { newItem }, new object[] { oldItem }, index)
        {
        }

        /// <summary>
        /// The parameters are typed object so both lists and single items pass through ItemAsList;
        /// a null argument stays null, but a one-element array holding null still counts as items.
        /// </summary>
        private void Initialize(NotifyCollectionChangedAction action, object newItem, object oldItem, int index, int oldIndex)
        {
            m_action = action;
            m_newItems = ItemAsList(newItem);
            m_oldItems = ItemAsList(oldItem);
            m_newIndex = index;
            m_oldIndex = oldIndex;

            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Add needs new items and no old side, and Remove is the mirror image; a
                    // negative index counts as no index.
                    if (m_newItems == null || m_oldItems != null || m_oldIndex >= 0)
                    {
                        throw new ArgumentException("Add");
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (m_oldItems == null || m_newItems != null || m_newIndex >= 0)
                    {
                        throw new ArgumentException("Remove");
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    if (m_oldItems == null || m_newItems == null || m_newIndex < 0 || m_oldIndex < 0)
                    {
                        throw new ArgumentException("Move");
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Replace checks only the item lists, so its indexes may be -1.
                    if (m_oldItems == null || m_newItems == null)
                    {
                        throw new ArgumentException("Replace");
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    if (m_newItems != null || m_oldItems != null || index >= 0 || oldIndex >= 0)
                    {
                        throw new ArgumentException("Reset");
                    }
                    break;
                default:
                    // Any value outside the five actions is rejected here.
                    throw new NotSupportedException(action.ToString());
            }
        }

        public NotifyCollectionChangedAction Action
        {
            get { return m_action; }
        }

        public IList NewItems
        {
            get { return m_newItems; }
        }

        public int NewStartingIndex
        {
            get { return m_newIndex; }
        }

        public IList OldItems
        {
            get { return m_oldItems; }
        }

        public int OldStartingIndex
        {
            get { return m_oldIndex; }
        }

        private static IList ItemAsList(object item)
        {
            if (item == null)
            {
                return null;
            }

            IList list = item as IList;
            if (list != null)
            {
                // A list that is not already read-only, including an array from the single-item
                // overloads, is wrapped with ArrayList.ReadOnly, so the reported items cannot be
                // changed through NewItems or OldItems.
                if (!list.IsReadOnly)
                {
                    list = ArrayList.ReadOnly(list);
                }
            }
            else
            {
                // Any object that is not a list becomes a read-only one-element list.
                list = ArrayList.ReadOnly(new object[] { item });
            }
            return list;
        }

        private NotifyCollectionChangedAction m_action;
        private IList m_newItems;
        private int m_newIndex;
        private IList m_oldItems;
        private int m_oldIndex;
    }
}
