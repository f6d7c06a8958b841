using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Xml;

namespace C1.Framework
{
    /// <summary>
    /// Represents an ordered set of sizes and <see cref="C1.Framework.C1Icon"/> objects which should be visualized 
    /// at those sizes. Computer displays aren't limited to the same resolution settings as traditional monitors. 
    /// You need to create icons in different sizes in order for them to look great in high definition desktop scenarios
    /// where icons can scale up to 256 by 256 pixels and beyond.
    /// </summary>
    public class IconSet : KeyedCollection<Size, C1Icon>, INotifyCollectionChanged
    {
        /// <summary>
        /// Gets the <b>C1Icon</b> by size. It will try to find nearest icon depending on different size. 
        /// If can't found the exact saved size icon, it will return the smallest icon that is taller than the requested size,
        /// or the largest icon if there is none. 
        /// One example: Do have width 32 and 64 two images. Want to get one icon for size of 36; In this case the method will return the width 64 image.
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public C1Icon GetNextAvailableIcon(Size size)
        {
            // An empty set has nothing to choose from, so callers must handle null.
            if (Count == 0)
            {
                return null;
            }
            // An exact size match wins over any nearest-size search.
            if (Contains(size))
            {
                return this[size];
            }
            // Keys are copied and sorted by height first, then by width, so the loop below can
            // scan from largest to smallest.
            List<Size> sizes = new List<Size>(Dictionary.Keys);
            sizes.Sort(new SizeComparer());
            // Falls back to the largest stored size when no icon is taller than the request.
            Size result = sizes[Count - 1];
            // Walks downward and overwrites result on every taller candidate, so the last hit is
            // the smallest height still above the request. Example: heights 16, 32, 64 and a
            // request of 36 give 64; a request of 100 keeps 64 as the fallback. Only height is
            // compared, so width does not affect the choice.
            for (var i = Count - 2; i >= 0; i--)
            {
                Size newSize = sizes[i];
                if (newSize.Height > size.Height)
                {
                    result = newSize;
                }
            }
            return this[result];
        }

        /// <summary>
        /// Orders sizes by height and breaks ties by width, so sizes with equal height still sort
        /// in a stable, deterministic order.
        /// </summary>
        internal class SizeComparer : IComparer<Size>
        {
            public int Compare(Size x, Size y)
            {
                int compare = x.Height.CompareTo(y.Height);
                if (compare == 0)
                {
                    compare = x.Width.CompareTo(y.Width);
                }
                return compare;
            }
        }

        /// <summary>
        /// When items are added, removed, or cleared, a CollectionChanged event with NotifyCollectionChangedEventArgs is raised.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        /// <summary>
        /// Provide GetKeyForItem method for creating <see cref="IconSet"/>.
        /// </summary>
        /// <param name="item">The <see cref="C1.Framework.C1Icon"/></param>
        /// <returns>Size to use as the Key of <see cref="IconSet"/>.</returns>
        protected override Size GetKeyForItem(C1Icon item)
        {
            // Each icon is keyed by its own Size, so the set can hold at most one icon per exact
            // size.
            return item.Size;
        }
        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertItem(int index, C1Icon item)
        {
            // An empty size cannot serve as a usable key, so such icons are rejected before
            // insertion.
            if(item.Size.IsEmpty)
            {
                throw new ArgumentException("Icon size should be set before adding to collection.", "C1Icon.Size");
            }
            // Checked here so a duplicate size raises a clear message instead of the generic error
            // the keyed base collection would give.
            if(Contains(GetKeyForItem(item)))
            {
                throw new ArgumentException("Icon of this size already exists in collection.", "C1Icon.Size");
            }
            // Notification is raised only after the base insert succeeds, so listeners never see
            // an item that failed to go in.
            base.InsertItem(index, item);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, index, item);
        }

        /// <summary>
        /// Removes the element at the specified index of the <b>IconSet</b>.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The item is read before removal because the index no longer refers to it afterwards,
            // and the event needs it.
            var item = this[index];
            base.RemoveItem(index);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, index, item);
        }

        /// <summary>
        /// Removes all elements from the IconSet.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            // Reset carries no item or index. Listeners must re-read the whole set.
            OnCollectionChanged(NotifyCollectionChangedAction.Reset, -1, null);
        }
        /// <summary>
        /// Raise CollectionChanged event on every modification.
        /// </summary>
        /// <param name="action">The action that was taken.</param>
        /// <param name="index">The index where the action took place.</param>
        /// <param name="item">The item affected by the action.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedAction action, int index, C1Icon item)
        {
            // Event arguments are built only when at least one handler is attached.
            if(CollectionChanged != null)
            {
                NotifyCollectionChangedEventArgs e = null;
                switch(action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Remove:
                        // Add and Remove report the single item and its position.
                        e = new NotifyCollectionChangedEventArgs(action, item, index);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                    default:
                        e = new NotifyCollectionChangedEventArgs(action);
                        break;
                }
                CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// Write contents of <see cref="IconSet"/> to xml.
        /// </summary>
        /// <param name="writer">The xml writer</param>
        /// <param name="postfix">Optional postfix</param>
        public void WriteXml(XmlWriter writer, string postfix = "")
        {
            // An empty set writes no element at all, not even an empty iconSet element. Readers
            // must treat a missing element as empty.
            if (Count == 0)
            {
                return;
            }

            // The postfix lets several icon sets coexist under one parent with distinct element
            // names.
            writer.WriteStartElement("iconSet" + postfix);

            foreach (var item in this)
            {
                item.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Initialize contents of <see cref="IconSet"/> from xml.
        /// </summary>
        /// <param name="node">The xml node</param>
        public void ReadXml(XmlNode node)
        {
            // Non-element nodes such as comments and whitespace are skipped, as are elements with
            // unrecognised names.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    C1Icon newIcon = null;
                    switch (child.Name)
                    {
                        case "bitmapIcon":
                            newIcon = new C1BitmapIcon();
                            break;
                        case "fontIcon":
                            newIcon = new C1FontIcon();
                            break;
                        case "pathIcon":
                            newIcon = new C1PathIcon();
                            break;
                        case "polygonIcon":
                            newIcon = new C1PolygonIcon();
                            break;
                        case "compositeIcon":
                            newIcon = new C1CompositeIcon();
                            break;
                    }
                    if (newIcon != null)
                    {
                        // The size is known only after reading, so the duplicate check has to come
                        // after ReadXml.
                        newIcon.ReadXml(child);
                        // Removing an existing icon first avoids the duplicate-size exception in
                        // InsertItem. A later element with the same size replaces an earlier one.
                        if (Contains(newIcon.Size))
                        {
                            Remove(newIcon.Size);
                        }
                        Add(newIcon);
                    }
                }
            }
        }
    }
}
