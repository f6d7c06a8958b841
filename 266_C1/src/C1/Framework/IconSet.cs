using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Xml;

namespace C1.Framework
{
    /// <summary>
    /// Contains a collection of multiple <see cref="C1Icon"/> objects with diffrent sizes.
    /// </summary>
    public class IconSet : KeyedCollection<Size, C1Icon>, INotifyCollectionChanged, ICloneable
    {
        /// <summary>
        /// Gets the next available icon based on <paramref name="size"/> or null if there are no icons in collection.
        /// </summary>
        /// <param name="size">The size the icon is required in.</param>
        /// <returns>The icon with given <paramref name="size"/> or next closest based on height, then width, or null if there are no icons.</returns>
        public C1Icon GetNextAvailableIcon(Size size)
        {
            // An empty set returns null; callers must handle that.
            if (Count == 0)
                return null;

            // An exact size match wins before any nearest-size search.
            if (Contains(size))
                return this[size];

            // store the sizes in list, sort them, and return closest icon based on height or else biggest icon
            var szs = new List<Size>(Dictionary.Keys);
            // Sorted by height, then width, so the last entry is the tallest (widest among ties)
            // and is the fallback.
            szs.Sort(new SizeComparer());
            Size sizeToUse = szs[Count - 1];
            // Walks downward from the second-largest, so the last assignment is the smallest size
            // taller than requested. For example, with heights 16, 24 and 32 and a request of 20,
            // the result is 24. Only height is tested, so a size of equal height but different
            // width is never picked here.
            for (int i = Count - 2; i >= 0; i--)
            {
                Size s = szs[i];
                if (s.Height > size.Height)
                    sizeToUse = s;
            }
            return this[sizeToUse];
        }

        internal class SizeComparer : IComparer<Size>
        {
            public int Compare(Size a, Size b)
            {
                int c = a.Height.CompareTo(b.Height);
                if (c == 0)
                    c = a.Width.CompareTo(b.Width);
                return c;
            }
        }

        /// <summary>
        /// Extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>The key for the specified element.</returns>
        protected override Size GetKeyForItem(C1Icon item)
        {
            return item.Size;
        }

        /// <summary>
        /// Inserts an element into the <see cref="IconSet"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
        /// <param name="item">The <see cref="C1Icon"/> to insert.</param>
        /// <exception cref="ArgumentException"><see cref="C1Icon.Size"/> is not set.</exception>
        /// <exception cref="ArgumentException">Icon of this size already exists in collection.</exception>
        protected override void InsertItem(int index, C1Icon item)
        {
            // Size is the collection key, so an icon without one cannot be stored or looked up.
            if (item.Size.IsEmpty)
                throw new ArgumentException("Icon size should be set before adding to collection.", "C1Icon.Size");
            // Checked here so a duplicate size throws this message instead of the one from
            // KeyedCollection's own duplicate-key check.
            if (Contains(GetKeyForItem(item)))
                throw new ArgumentException("Icon of this size already exists in collection.", "C1Icon.Size");
            base.InsertItem(index, item);
            // Raised after the base insert, so handlers see the updated collection.
            OnCollectionChanged(NotifyCollectionChangedAction.Add, index, item);
        }

        /// <summary>
        /// Removes the element at the specified index from the <see cref="IconSet"/>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // Captured before removal so the event can report the removed icon.
            C1Icon icon = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, index, icon);
        }

        /// <summary>
        /// Removes all elements from the <see cref="IconSet"/>.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Reset carries no items or index, so listeners must rebuild from the collection.
            OnCollectionChanged(NotifyCollectionChangedAction.Reset, -1, null);
        }

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises the <see cref="CollectionChanged"/> event with the provided arguments.
        /// </summary>
        /// <param name="action">The action that caused the event.</param>
        /// <param name="index">The index at which inserted or removed <see cref="C1Icon"/> occured.</param>
        /// <param name="item">The <see cref="C1Icon"/> that is involved in the change.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action, int index, C1Icon item)
        {
            if (CollectionChanged != null)
            {
                NotifyCollectionChangedEventArgs e = null;
                switch (action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Remove:
                        // Add and Remove carry the single item and its index; every other action
                        // falls through to the itemless constructor.
                        e = new NotifyCollectionChangedEventArgs(action, item, index);
                        break;
                    default:
                        e = new NotifyCollectionChangedEventArgs(action);
                        break;
                }
                CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Saves the current <see cref="IconSet"/> to <see cref="XmlWriter"/> for serialization.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> to save <see cref="IconSet"/>.</param>
        /// <param name="postfix">The XML trailing element name.</param>
        public void WriteXml(XmlWriter writer, string postfix = "")
        {
            // Nothing is written for an empty set, so the element's absence in XML means empty.
            if (Count == 0)
                return;
            // The postfix lets several icon sets sit side by side under one parent element with
            // distinct names.
            writer.WriteStartElement("iconSet" + postfix);
            foreach (var icon in this)
            {
                icon.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads the <see cref="IconSet"/> from xml node.
        /// </summary>
        /// <param name="node">The <see cref="XmlNode"/> contains the XML data for <see cref="IconSet"/>.</param>
        public void ReadXml(XmlNode node)
        {
            // Non-element nodes and unknown element names are skipped silently.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.NodeType == XmlNodeType.Element)
                {
                    C1Icon icon = null;
                    switch (n.Name)
                    {
                        case "bitmapIcon":
                            icon = new C1BitmapIcon();
                            break;
                        case "fontIcon":
                            icon = new C1FontIcon();
                            break;
                        case "pathIcon":
                            icon = new C1PathIcon();
                            break;
                        case "polygonIcon":
                            icon = new C1PolygonIcon();
                            break;
                        case "compositeIcon":
                            icon = new C1CompositeIcon();
                            break;
                    }
                    if (icon != null)
                    {
                        icon.ReadXml(n);
                        // An icon whose size already exists replaces the old one, so the last one
                        // in the XML wins rather than InsertItem throwing.
                        if (Contains(icon.Size))
                            Remove(icon.Size);
                        Add(icon);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance. 
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            IconSet set = new IconSet();
            foreach (C1Icon icon in Items)
            {
                // Icons are cloned, so the copy can be edited without affecting this set.
                set.Add(icon.Clone() as C1Icon);
            }
            return set;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            IconSet icons = obj as IconSet;
            int c1 = Items.Count;
            // Sets are equal only when they are the same length and match position by position, so
            // the same icons in a different order compare unequal.
            bool b = icons != null && c1 == icons.Items.Count;
            if (b)
            {
                for (int i = 0; i < c1; i++)
                {
                    if (!Items[i].Equals(icons.Items[i]))
                        return false;
                }
            }
            return b;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns> A hash code for the current object. </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
