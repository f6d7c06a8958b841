using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using C1.Xaml.Document.Serialization;
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Ordered list of report objects whose order can be changed in place, either by swapping two
    /// positions or by moving one item to a new position.
    /// </summary>
    public abstract class ReportObjectList<TItem> :ReportObjectCollection<TItem> where TItem : ReportObject
    {
        private readonly List<TItem> _items = new List<TItem>();

        protected ReportObjectList()
        {
        }

        internal override bool InternalIsReadOnly()
        {
            return false;
        }
        /// <summary>
        /// Swaps the items at the two indexes, so both positions change and nothing else moves;
        /// both indexes must be within the list.
        /// </summary>
        internal void MoveItemsForGroups(int index, int newIndex)
        {
            var temp = _items[index];
            _items[index] = _items[newIndex];
            _items[newIndex] = temp;
        }

        /// <summary>
        /// Removes the item and reinserts it, shifting the items in between; newIndex counts
        /// positions after removal, e.g. moving index 0 to 2 in [A,B,C] gives [B,C,A].
        /// </summary>
        internal void MoveItem(int index, int newIndex)
        {
            var item = _items[index];
            _items.RemoveAt(index);
            _items.Insert(newIndex, item);
        }

        internal List<TItem> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public override int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Gets a ReportObject in the collection by index.
        /// </summary>
        public override TItem this[int index]
        {
            get
            {
                return _items[index];
            }
        }
    }
}
