using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents a collection of <see cref="BaseElement"/> objects.
    /// </summary>
    public class ElementCollection : Collection<BaseElement>
    {
        private IElementCollectionOwner _owner;

        internal ElementCollection(IElementCollectionOwner owner)
        {
            _owner = owner;
        }

        #region IList<BaseElement> implementation

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        /// <param name="dispose">Specifies whether the collection items must be disposed.</param>
        /// <remarks>
        /// This method is intended to be used in situations where the tile
        /// control content should be recreated dynamically.
        /// </remarks>
        public void Clear(bool dispose)
        {
            // The items are copied and the collection is cleared before disposing, so each element
            // is already detached when Dispose runs.
            if (dispose)
            {
                int count = this.Count;
                if (count > 0)
                {
                    BaseElement[] items = new BaseElement[count];
                    Items.CopyTo(items, 0);

                    base.Clear();

                    for (int i = 0; i < count; i++)
                    {
                        items[i].Dispose();
                    }
                }
            }
            else
                base.Clear();
        }

        #endregion

        #region protected members

        /// <summary>
        /// Inserts an element into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of where element should be inserted.</param>
        /// <param name="element">The object to insert. The value can be <b>null</b>.</param>
        protected override void InsertItem(int index, BaseElement element)
        {
            // Null is rejected even though the inherited docs say null is allowed, because every
            // element needs an owner link.
            if (element == null)
                throw new ArgumentNullException("element");

            base.InsertItem(index, element);
            // The owner is set after the base insert, so a failed insert leaves the element
            // unowned.
            element.Owner = _owner;
            _owner.Invalidate();
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="element">The new value for the element at the specified index. The value can be <b>null</b>.</param>
        protected override void SetItem(int index, BaseElement element)
        {
            if (element == null)
                throw new ArgumentNullException("element");

            // Putting back the same instance changes nothing and keeps its owner link.
            BaseElement oldItem = Items[index];
            if (element != oldItem)
            {
                oldItem.Owner = null;
                base.SetItem(index, element);
                element.Owner = _owner;
                _owner.Invalidate();
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The element is read before removal so its owner can be cleared afterwards.
            BaseElement element = Items[index];
            base.RemoveItem(index);
            element.Owner = null;
            _owner.Invalidate();
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // A snapshot is needed because base.ClearItems empties Items before the owner links
            // are cleared.
            int count = Items.Count;
            if (count > 0)
            {
                BaseElement[] items = new BaseElement[count];
                Items.CopyTo(items, 0);

                base.ClearItems();

                for (int i = 0; i < count; i++)
                {
                    items[i].Owner = null;
                }
                // An empty collection triggers no repaint.
                _owner.Invalidate();
            }
        }

        #endregion
    }
}
