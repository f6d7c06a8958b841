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
    /// Represents a collection of <see cref="Slide"/> objects.
    /// </summary>
    public class SlideCollection : Collection<Slide>
    {
        private Template _template;

        internal SlideCollection(Template template)
        {
            _template = template;
        }

        #region IList<Slide> implementation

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
            if (dispose)
            {
                int count = this.Count;
                if (count > 0)
                {
                    Slide[] items = new Slide[count];
                    Items.CopyTo(items, 0);

                    // Clearing goes through ClearItems, which detaches each slide before it is
                    // disposed.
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
        /// Inserts a <see cref="Slide"/> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of where element should be inserted.</param>
        /// <param name="slide">The object to insert. The value can be <b>null</b>.</param>
        protected override void InsertItem(int index, Slide slide)
        {
            if (slide == null)
                throw new ArgumentNullException("slide");
            // Ownership is checked and set before insertion, so a slide already in a template is
            // rejected before the list changes.
            SetTemplate(slide);
            base.InsertItem(index, slide);
            _template.InvalidateSlides();
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="slide">The new value for the element at the specified index. The value can be <b>null</b>.</param>
        protected override void SetItem(int index, Slide slide)
        {
            if (slide == null)
                throw new ArgumentNullException("slide");

            Slide oldItem = Items[index];
            if (slide != oldItem)
            {
                // The new slide is validated first, so a rejected slide leaves the old one in
                // place and still owned.
                SetTemplate(slide);
                base.SetItem(index, slide);
                // The old template link is cleared only after the replacement succeeds.
                ClearTemplate(oldItem);
                _template.InvalidateSlides();
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            Slide slide = Items[index];
            base.RemoveItem(index);
            ClearTemplate(slide);
            _template.InvalidateSlides();
        }

        /// <summary>
        /// Removes all elements from the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // A snapshot is needed because base.ClearItems empties Items before the template links
            // are reset.
            int count = Items.Count;
            if (count > 0)
            {
                Slide[] items = new Slide[count];
                Items.CopyTo(items, 0);

                base.ClearItems();

                for (int i = 0; i < count; i++)
                {
                    ClearTemplate(items[i]);
                }

                _template.InvalidateSlides();
            }
        }

        private void ClearTemplate(Slide slide)
        {
            slide.SetTemplate(null);
        }

        private void SetTemplate(Slide slide)
        {
            // Unlike groups and templates, a slide already in any template is rejected, even the
            // same one.
            if (slide.Template != null)
                Util.ThrowAlreadyAdded("Slide");
            slide.SetTemplate(_template);
        }

        #endregion
    }
}
