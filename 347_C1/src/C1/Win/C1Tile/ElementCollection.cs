using System;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// This class represents a collection of template <see cref="C1.Win.C1Tile.BaseElement"/> objects.
	/// </summary>
	public class ElementCollection : Collection<BaseElement>
    {
        #region Fields

        /// <summary>
        /// The owner assigned to every element held by this collection and notified of each change.
        /// </summary>
        ElementOwner _tile;

        #endregion Fields
		
		#region Constructors

        internal ElementCollection(ElementOwner tile)
        {
            _tile = tile;
        }
        #endregion Constructors

        #region Collection<BaseElement> methods

        /// <summary>
        /// Removes all <see cref="C1.Win.C1Tile.BaseElement"/> instances from the <see cref="C1.Win.C1Tile.ElementCollection"/> 
        /// collection and optionally releases all resources used by the <see cref="C1.Win.C1Tile.BaseElement"/> instance.
        /// </summary>
        /// <param name="dispose">If true calls Dispose for each of the <see cref="C1.Win.C1Tile.BaseElement"/> instances prior
        /// removing.</param>
        public void Clear(bool dispose)
        {
            // With dispose true, the elements are copied out and cleared through ClearItems, which
            // releases their owner and raises one notification, before each element is disposed.
            if (dispose)
            {
                int count = Count;
                if (count > 0)
                {
                    BaseElement[] elms = (BaseElement[])Array.CreateInstance(typeof(BaseElement), count);
                    Items.CopyTo(elms, 0);
                    // Clearing first means no element is disposed while it is still owned by the
                    // collection.
                    base.Clear();
                    for (int i = 0; i < count; i++)
                        elms[i].Dispose();
                    return;
                }
            }

            base.Clear();
        }

        /// <summary>
        /// Inserts a <see cref="C1.Win.C1Tile.BaseElement"/> into the <see cref="C1.Win.C1Tile.ElementCollection"/> 
		/// collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the element is inserted.</param>
        /// <param name="element">The instance of the <see cref="C1.Win.C1Tile.BaseElement"/> derived class that is inserted.</param>
        protected override void InsertItem(int index, BaseElement element)
        {
            // Null elements are rejected because Owner is set on every element.
            if (element == null) throw new ArgumentNullException("element");

            base.InsertItem(index, element);
            // The owner is set after insertion, so it already finds the element in the collection
            // when notified.
            element.Owner = _tile;
            _tile.OnCollectionChanged();
        }

        /// <summary>
        /// Replaces an existing <see cref="C1.Win.C1Tile.BaseElement"/> element in the collection with another
		/// <see cref="C1.Win.C1Tile.BaseElement"/>.
        /// </summary>
		/// <param name="index">The index of the <see cref="C1.Win.C1Tile.BaseElement"/> to replace with the new instance.</param>
        /// <param name="element">The new <see cref="C1.Win.C1Tile.BaseElement"/> instance.</param>
        protected override void SetItem(int index, BaseElement element)
        {
            if (element == null) throw new ArgumentNullException("element");

            BaseElement old = this.Items[index];
            // Assigning the same element at its own index does nothing and raises no notification.
            if (element != old)
            {
                // The replaced element loses its owner but is not disposed; the caller keeps
                // responsibility for it.
                old.Owner = null;
                base.SetItem(index, element);
                element.Owner = _tile;
                _tile.OnCollectionChanged();
            }
        }

        /// <summary>
        /// Removes the <see cref="C1.Win.C1Tile.BaseElement"/> element at the specified index.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            BaseElement cur = this.Items[index];
            base.RemoveItem(index);
            // The removed element is detached but not disposed.
            cur.Owner = null;
            _tile.OnCollectionChanged();
        }

        /// <summary>
        /// Removes all the <see cref="C1.Win.C1Tile.BaseElement"/> instances from the collection. 
        /// </summary>
        protected override void ClearItems()
        {
            // A clear on an empty collection raises no notification. Otherwise owners are released
            // after the list is emptied, followed by a single notification.
            int count = Items.Count;
            if (count > 0)
            {
                BaseElement[] elms = (BaseElement[])Array.CreateInstance(typeof(BaseElement), count);
                Items.CopyTo(elms, 0);
                base.ClearItems();
                for (int i = 0; i < count; i++)
                    elms[i].Owner = null;
                _tile.OnCollectionChanged();
            }
        }
        #endregion Collection<BaseElement> methods

	}
}
