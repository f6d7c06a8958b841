using System;
using System.Collections;

namespace C1.Framework
{
    /// <summary>
    /// Collection of Element items.
    /// </summary>
    public class ElementList : ArrayList
    {
        /// <summary>
        /// The element that every item in this list is parented to; it is also the element marked
        /// dirty whenever the list changes.
        /// </summary>
        private Element _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementList"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="Element"/> object that owns the collection.</param>
        public ElementList(Element owner)
            : base()
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets the owner of the collection.
        /// </summary>
        public Element Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Moves the elements in collection by specified amount of pixels.
        /// </summary>
        /// <param name="x">Distance in pixels to move the elements horizontally.</param>
        /// <param name="y">Distance in pixels to move the elements vertically.</param>
        public void Offset(int x, int y)
        {
            // Covers the whole list, so an empty list moves nothing.
            Offset(x, y, 0, Count);
        }

        /// <summary>
        /// Moves the subset of the elements in collection by specified amount of pixels.
        /// </summary>
        /// <param name="x">Distance in pixels to move the elements horizontally.</param>
        /// <param name="y">Distance in pixels to move the elements vertically.</param>
        /// <param name="first">The index of the first element to move.</param>
        /// <param name="count">The number of the elements to move.</param>
        public void Offset(int x, int y, int first, int count)
        {
            // Indexes from first to first + count - 1. An empty or negative count moves nothing.
            for (int i = 0; i < count; i++)
            {
                this[first + i].Offset(x, y);
            }
        }

        /// <summary>
        /// Searches forward from start to end, both inclusive, for the first visible, enabled and
        /// focusable element. When tabStopOnly is set, the element must also carry the TabStop
        /// flag. Null slots are skipped. The method returns null when nothing qualifies.
        /// </summary>
        internal Element GetNextElement(int start, int end, bool tabStopOnly, bool nested)
        {
            for (int i = start; i <= end; i++)
            {
                Element element = this[i];
                if (element != null)
                {
                    // A matching element wins before its own children are searched, so a parent
                    // comes ahead of its descendants in forward order.
                    if (element.Visible && element.Enabled && element.Focusable)
                    {
                        if (!tabStopOnly || element.GetFlags(Element.ElementFlags.TabStop))
                        {
                            return element;
                        }
                    }
                    // When nested is set, the search goes depth-first into an element that did not
                    // match itself, or whose children follow it.
                    if (nested && element.HasChildren)
                    {
                        // Children are searched over their full range, from first to last. The
                        // nested flag is passed on, so the search reaches every depth.
                        element = element.Children.GetNextElement(0, element.Children.Count - 1, tabStopOnly, true);
                        if (element != null)
                        {
                            return element;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The mirror of GetNextElement: it walks from start down to end, both inclusive, so start
        /// must be the larger index.
        /// </summary>
        internal Element GetPreviousElement(int start, int end, bool tabStopOnly, bool nested)
        {
            for (int i = start; i >= end; i--)
            {
                Element element = this[i];
                if (element != null)
                {
                    // As in the forward search, the element itself is tested before its children.
                    // In backward order this means a parent is still found ahead of its
                    // descendants.
                    if (element.Visible && element.Enabled && element.Focusable)
                    {
                        if (!tabStopOnly || element.GetFlags(Element.ElementFlags.TabStop))
                        {
                            return element;
                        }
                    }
                    if (nested && element.HasChildren)
                    {
                        // Children are searched from the last one down to the first, which keeps
                        // the order backward at every depth.
                        element = element.Children.GetPreviousElement(element.Children.Count - 1, 0, tabStopOnly, true);
                        if (element != null)
                        {
                            return element;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Called when an element is added or removed from the collection.
        /// </summary>
        protected virtual void OnListChanged()
        {
            // Every structural change marks the owner dirty, so layout runs again on the next
            // pass.
            _owner.SetDirty();
        }

        /// <summary>
        /// Gets or sets an item at the specified index.
        /// </summary>
        public Element this[int index]
        {
            get { return (Element)base[index]; }
            set
            {
                // The old item is detached before the new one is attached. Assigning the same
                // element again does nothing and does not dirty the owner.
                Element previous = (Element)base[index];
                if (value != previous)
                {
                    if (previous != null)
                    {
                        previous.SetParent(null);
                    }
                    base[index] = value;
                    if (value != null)
                    {
                        value.SetParent(_owner);
                    }
                    OnListChanged();
                }
            }
        }

        /// <summary>
        /// Appends an element to the end of the collection.
        /// </summary>
        /// <param name="value">The item to be added to the end of the collection.</param>
        /// <returns>The index at which the value has been added.</returns>
        public override int Add(object value)
        {
            // The index is taken before inserting, so it is the position the new item ends up in.
            int index = Count;
            Insert(index, value);
            return index;
        }

        /// <summary>
        /// Inserts an element into the collection at the specified index in collection.
        /// </summary>
        /// <param name="index">The index at which the value has to be inserted.</param>
        /// <param name="value">The value to insert.</param>
        public override void Insert(int index, object value)
        {
            // The cast rejects anything that is not an Element; null is let through and stored as
            // an empty slot.
            Element element = (Element)value;
            if (element != null)
            {
                element.SetParent(_owner);
            }
            base.Insert(index, element);
            OnListChanged();
        }

        /// <summary>
        /// Inserts the elements from a collection into this collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index location at which the range will be inserted.</param>
        /// <param name="c">The <see cref="ICollection"/> whose elements will be inserted into this collection. The collection itself cannot be null, but it can contain elements that are null.</param>
        public override void InsertRange(int index, ICollection c)
        {
            // Parents are set before the base insert. The foreach cast also means a non-Element
            // item throws before anything is inserted.
            foreach (Element e in c)
            {
                if (e != null)
                {
                    e.SetParent(_owner);
                }
            }
            base.InsertRange(index, c);
            OnListChanged();
        }

        /// <summary>
        /// Removes the element at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public override void RemoveAt(int index)
        {
            // The element is detached while it is still reachable at this index, and only then is
            // it removed.
            this[index]?.SetParent(null);
            base.RemoveAt(index);
            OnListChanged();
        }

        /// <summary>
        /// Removes a range of elements from this collection.
        /// </summary>
        /// <param name="index">The zero-based index where the range starts.</param>
        /// <param name="count">The number of elements to remove.</param>
        public override void RemoveRange(int index, int count)
        {
            // Each removal shifts the remaining items down, so removing at the same index count
            // times takes out the whole range. Each removal also dirties the owner once.
            for (int i = 0; i < count; i++)
            {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Reverses the order of the elements in the specified range.
        /// </summary>
        /// <param name="index">The zero-based starting index of the range to reverse.</param>
        /// <param name="count">The number of elements in the range to reverse.</param>
        public override void Reverse(int index, int count)
        {
            // Reordering keeps parents unchanged, but layout order depends on position, so the
            // owner is still marked dirty.
            base.Reverse(index, count);
            OnListChanged();
        }

        /// <summary>
        /// Reverses the order of the elements in the entire collection.
        /// </summary>
        public override void Reverse()
        {
            base.Reverse();
            OnListChanged();
        }

        /// <summary>
        /// Clears the collection elements.
        /// </summary>
        public override void Clear()
        {
            // Every element is detached before the storage is cleared. Null slots are skipped.
            foreach (object e in this)
            {
                ((Element)e)?.SetParent(null);
            }
            base.Clear();
            OnListChanged();
        }


        /// <summary>
        /// Gets or sets the last element in the <see cref="ElementList"/>.
        /// </summary>
        public Element Last
        {
            get
            {
                // An empty list gives null here rather than throwing.
                if (Count <= 0)
                {
                    return null;
                }
                return this[Count - 1];
            }
            // The setter replaces the last slot through the indexer, so the parent bookkeeping
            // still applies.
            set { this[Count - 1] = value; }
        }
    }
}
