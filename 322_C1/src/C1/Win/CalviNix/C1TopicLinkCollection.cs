/*
 * Holds a page's links in order and keeps each link and the topic bar in step with list changes. A
 * link is attached to the owner page and its bar before it enters the list. After an insert,
 * removal, clear or replacement, the bar's scroll layout is rebuilt. A link that is removed, or a
 * list that is cleared, stops being the bar's mouse-down target. In design mode new links get a
 * default text and the designer's glyphs are refreshed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	public class C1TopicLinkCollection : System.Collections.CollectionBase
	{
		#region Fields

		/// <summary>
		/// The page every stored link is attached to; its TopicBar may be null.
		/// </summary>
		readonly C1TopicPage _ownerPage;

		#endregion

		#region Constructors

		internal C1TopicLinkCollection(
			C1TopicPage  ownerPage)
		{
			_ownerPage = ownerPage;
		}

		#endregion

		#region Public methods

		public C1TopicLink this[int index]
		{
			get
			{
				return (C1TopicLink) List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(C1TopicLink value)
		{
			return List.Add(value);
		}

		public int IndexOf(C1TopicLink value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, C1TopicLink value)
		{
			List.Insert(index, value);
		}

		public void Remove(C1TopicLink value)
		{
			List.Remove(value);
		}

		public bool Contains(C1TopicLink value)
		{
			return List.Contains(value);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Runs before the item enters the list, so the link already knows its page and bar when
		/// the completion handlers run.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			((C1TopicLink)value).Attach(
				_ownerPage.TopicBar,
				_ownerPage);
		}

		protected override void OnInsertComplete(int index, object value)
		{
            C1TopicBar topicBar = _ownerPage.TopicBar;
			if (_ownerPage.TopicBar != null)
			{
				// Only in design mode does an empty-text link get a numbered default text that is
				// unique on the page.
				if (_ownerPage.TopicBar.InDesignMode)
				{
                    ((C1TopicLink)value).AssignDefaultText();
				}
				_ownerPage.TopicBar.UpdateScrollLayout();
				_ownerPage.TopicBar.Invalidate();
			}
		    base.OnInsertComplete(index, value);

            if(topicBar != null && topicBar.InDesignMode && CalviNix.BarDesignerHelper != null)
                CalviNix.BarDesignerHelper.GetTopicBarDesigner(topicBar).RefreshGlyphList();

		}

		protected override void OnClearComplete()
		{
            C1TopicBar topicBar = _ownerPage.TopicBar;
            if (topicBar != null)
            {
                // No link is left in the list after a clear, so any pending mouse-down target is
                // dropped.
                topicBar.MouseDownTarget = null;
                topicBar.UpdateScrollLayout();
            }
		    base.OnClearComplete();

            if(topicBar != null && topicBar.InDesignMode && CalviNix.BarDesignerHelper != null)
                CalviNix.BarDesignerHelper.GetTopicBarDesigner(topicBar).RefreshGlyphList();
        }

		protected override void OnRemoveComplete(int index, object value)
		{
            C1TopicBar topicBar = _ownerPage.TopicBar;
            if (topicBar != null)
            {
                // Clears the bar's mouse-down target only when it is the link being removed.
                if (topicBar.MouseDownTarget == (C1TopicLink)value)
                {
                    topicBar.MouseDownTarget = null;
                }
                topicBar.UpdateScrollLayout();
                topicBar.Invalidate();
            }
		    base.OnRemoveComplete(index, value);

            if(topicBar != null && topicBar.InDesignMode && CalviNix.BarDesignerHelper != null)
                CalviNix.BarDesignerHelper.GetTopicBarDesigner(topicBar).RefreshGlyphList();
        }

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The new item is attached to the page; it is not repainted here, only the scroll
			// layout is rebuilt.
			((C1TopicLink)newValue).Attach(_ownerPage.TopicBar, _ownerPage);
			if (_ownerPage.TopicBar != null)
			{
				_ownerPage.TopicBar.UpdateScrollLayout();
			}
			base.OnSetComplete(index, oldValue, newValue);
		}

		#endregion
	}
}
