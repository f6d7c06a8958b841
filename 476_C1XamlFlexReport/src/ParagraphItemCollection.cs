#if WINFORMS
using C1.Win.FlexReport.Rendering;
#else
using C1.Xaml.FlexReport.Rendering;
#endif
using System;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents a collection of paragraph items.
    /// </summary>
    public class ParagraphItemCollection : ReportObjectList<ParagraphItem>
    {
        /// <summary>
        /// Field that owns every item in the list; each added item gets it as its Owner, and
        /// removal or clearing sets Owner back to null.
        /// </summary>
        private ParagraphField _owner;

        internal ParagraphItemCollection(ParagraphField owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Detaches every item before emptying the list, so a cleared item can be added to another
        /// field afterwards.
        /// </summary>
        internal override void ClearInt()
        {
            foreach (var item in Items)
            {
                item.Owner = null;
            }
            Items.Clear();
        }

        internal override void AddInt(ParagraphItem item)
        {
            item.Owner = _owner;
            Items.Add(item);
        }

        /// <summary>
        /// Owner is cleared while the item is still reachable by index, before it leaves the list.
        /// </summary>
        internal override void RemoveAtInt(int index)
        {
            Items[index].Owner = null;
            Items.RemoveAt(index);
        }

        internal override void MoveInt(int index, int newIndex)
        {
            MoveItem(index, newIndex);
        }

        /// <summary>
        /// An item may belong to only one field; adding one that already has an Owner throws
        /// instead of moving it.
        /// </summary>
        internal override void InternalAdd(ParagraphItem item)
        {
            if (item.Owner != null)
            {
                throw new Exception(Strings.ParagraphItemAlreadyHasParentParagraphField);
            }

            base.InternalAdd(item);
        }

        /// <summary>
        /// Add a <see cref="ParagraphText"/> into the collection.
        /// </summary>
        /// <param name="text">The text value.</param>
        public ParagraphText Add(string text)
        {
            var item = new ParagraphText();
            item.Text.Value = text;
            InternalAdd(item);
            return item;
        }

        /// <summary>
        /// Add a <see cref="ParagraphItem"/> into the collection.
        /// </summary>
        /// <param name="item">The <see cref="ParagraphItem"/> will be added.</param>
        public void Add(ParagraphItem item)
        {
            InternalAdd(item);
        }

        /// <summary>
        /// Removes the item at the specified index in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the specified <see cref="ParagraphItem"/> from the collection.
        /// </summary>
        /// <param name="item">The <see cref="ParagraphItem"/> that you want to remove.</param>
        public void Remove(ParagraphItem item)
        {
            // Removing an item that is not in the collection does nothing.
            var index = IndexOf(item);
            if (index >= 0)
            {
                InternalRemoveAt(index);
            }
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            ClearInt();
        }

        /// <summary>
        /// Gets the <see cref="BraneLia"/> in which the parent field resides.
        /// </summary>
        public override BraneLia Report
        {
            get
            {
                // A collection without an owning field has no report, so null is returned.
                if (_owner != null)
                {
                    return _owner.ParentReport;
                }

                return null;
            }
        }
    }
}
