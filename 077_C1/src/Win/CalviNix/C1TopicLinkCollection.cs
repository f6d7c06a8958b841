using System;
using System.Collections;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents the collection of <see cref="C1TopicLink"/> elements.
    /// </summary>
    public class C1TopicLinkCollection : CollectionBase
    {
        private readonly C1TopicPage _topicPage;
        /// <summary>
        /// Internal, so only the page creates its link collection.
        /// </summary>
        internal C1TopicLinkCollection(C1TopicPage topicPage)
        {
            // The owning page is fixed for the collection's lifetime; every hook reads the bar
            // through it.
            this._topicPage = topicPage;
        }
        #region Override
        /// <summary>
        /// Gets or sets the topic link element at the specified index. [C#] In C#, this property is the indexer for the <see cref="C1TopicLinkCollection"/> class.
        /// </summary>
        public C1TopicLink this[int index]
        {
            // The cast throws InvalidCastException if a non-C1TopicLink item was stored through
            // the untyped IList view.
            get { return (C1TopicLink)List[index]; }
            // A set runs OnSet and OnSetComplete, not OnInsert; OnSetComplete ties the new link
            // to this page and bar.
            set { List[index] = value; }
        }

        #endregion

        #region Method

        /// <summary>
        /// Adds an object to the end of the <see cref="C1TopicLinkCollection"/>.
        /// </summary>
        /// <param name="value">The <see cref="C1TopicLink"/> to be added to the end of the <see cref="C1TopicLinkCollection"/>.</param>
        /// <returns>The <see cref="C1TopicLinkCollection"/> index at which the value has been added.</returns>
        public int Add(C1TopicLink value)
        {
            // Add goes through OnInsert and OnInsertComplete, which tie the link to this page and
            // its bar and refresh the bar.
            return this.List.Add(value);
        }

        /// <summary>
        /// Returns the index of a specified object in the collection.
        /// </summary>
        /// <param name="value">The <see cref="C1TopicLink"/> for which to search.</param>
        /// <returns>The index of the specified object in the collection, if found; otherwise, -1.</returns>
        public int IndexOf(C1TopicLink value)
        {
            return this.List.IndexOf(value);
        }

        /// <summary>
        /// Inserts an element into the <see cref="C1TopicLinkCollection"/> at the specified index.
        /// </summary>
        /// <param name="index">The index at which the <see cref="C1TopicLink"/> is to be inserted.</param>
        /// <param name="value">The <see cref="C1TopicLink"/> to insert.</param>
        /// <exception cref="ArgumentOutOfRangeException">The parameter index is not a valid index in the <see cref="C1TopicLinkCollection"/>. </exception>
        public void Insert(int index, C1TopicLink value)
        {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// Removes the particular object from the <see cref="C1TopicLinkCollection"/>.
        /// </summary>
        /// <param name="value">The <see cref="C1TopicLink"/> to remove from the <see cref="C1TopicLinkCollection"/>.</param>
        public void Remove(C1TopicLink value)
        {
            this.List.Remove(value);
        }

        /// <summary>
        /// Returns a value indicating whether the collection contains the specified object.
        /// </summary>
        /// <param name="value">The object to locate in the collection..</param>
        public bool Contains(C1TopicLink value)
        {
            return this.List.Contains(value);
        }

        #endregion

        #region Event

        /// <summary>
        /// Called when inserting object in collection.Call base class to fire event.
        /// </summary>
        /// <param name="index">The object index</param>
        /// <param name="value">The object</param>
        protected override void OnInsert(int index, object value)
        {
            ((C1TopicLink)value).Control(this._topicPage.TopicBar, this._topicPage);
        }


        /// <summary>
        /// Called when inserting object in collection done.Call base class to fire event.
        /// </summary>
        /// <param name="index">The object index</param>
        /// <param name="value">The object</param>
        protected override void OnInsertComplete(int index, object value)
        {
            // TopicBar is read once into tb so the designer refresh after the base call uses the
            // same bar; the null check skips repaint and designer work for a page not yet placed
            // on a bar.
            C1TopicBar tb = this._topicPage.TopicBar;
            if (this._topicPage.TopicBar != null)
            {
                if (this._topicPage.TopicBar.IsDesignMode)
                    ((C1TopicLink)value).LinkChanged();
                this._topicPage.TopicBar.UpdateControl();
                this._topicPage.TopicBar.Invalidate();
            }

            // The base call follows the bar update, so anything running there sees the bar already
            // laid out with the new link.
            base.OnInsertComplete(index, value);
            if (tb != null)
                if (tb.IsDesignMode)
                    if (CalviNix.BarDesignerHelper != null)
                        CalviNix.BarDesignerHelper.GetDesigner(tb).RefreshGlyphList();
        }

        /// <summary>
        /// Called when the collection clear done.Call base class to fire event.
        /// </summary>
        protected override void OnClearComplete()
        {
            C1TopicBar tb = this._topicPage.TopicBar;
            if (tb != null)
            {
                // Clearing drops every link, so any selection is stale; it is cleared before
                // UpdateControl so the layout is not built around a link that is gone.
                tb.Selected = null;
                tb.UpdateControl();
            }

            // The design-time handles are refreshed after the base call, so they are rebuilt from
            // the collection in its final state.
            base.OnClearComplete();

            if (tb != null)
                if (tb.IsDesignMode)
                    if (CalviNix.BarDesignerHelper != null)
                        CalviNix.BarDesignerHelper.GetDesigner(tb).RefreshGlyphList();
        }


        /// <summary>
        /// Called when removing object from collection done.Call base class to fire event.
        /// </summary>
        /// <param name="index">The object index</param>
        /// <param name="value">The object</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            C1TopicBar tb = this._topicPage.TopicBar;
            if (tb != null)
            {
                // Selection is cleared only when the removed link is the selected one, matched by
                // reference; a selection on another link survives the removal.
                if (tb.Selected == value)
                {
                    tb.Selected = null;
                }
                tb.UpdateControl();
                tb.Invalidate();
            }

            // As with insert, the base call follows the bar update and repaint.
            base.OnRemoveComplete(index, value);

            if (tb != null)
                if (tb.IsDesignMode)
                    if (CalviNix.BarDesignerHelper != null)
                        CalviNix.BarDesignerHelper.GetDesigner(tb).RefreshGlyphList();
        }

        /// <summary>
        /// Called when settting object in collection done.Call base class to fire event.
        /// </summary>
        /// <param name="index">The object index</param>
        /// <param name="oldValue">The old object</param>
        /// <param name="newValue">The new object</param>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // Replacing a link refreshes the layout but does not repaint or clear a selection that
            // pointed at the old link, unlike removal.
            ((C1TopicLink)newValue).Control(this._topicPage.TopicBar, this._topicPage);
            if (this._topicPage.TopicBar != null)
            {
                this._topicPage.TopicBar.UpdateControl();
            }
            base.OnSetComplete(index, oldValue, newValue);
        }

        #endregion
    }
}
