using System;
using System.Drawing.Design;
using System.Collections;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a collection of <see cref="C1TopicLink"/> objects for a <see cref="C1TopicPage"/>.
	/// </summary>
	public class C1TopicLinkCollection : CollectionBase
	{
		/// <summary>
		/// Owning page; never null in shown use, since every hook dereferences it unconditionally.
		/// </summary>
		private readonly C1TopicPage _topicPage;

		internal C1TopicLinkCollection(C1TopicPage topicPage)
		{
			_topicPage = topicPage;
		}

		/// <summary>
		/// Gets or sets an item in the collection at a specific index.
		/// </summary>
		public C1TopicLink this[int index]
		{
			get
			{
				// Cast is safe only while every insert goes through the typed members; OnInsert
				// casts too and throws InvalidCastException on other types.
				return (C1TopicLink)this.List[index];
			}

			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Adds a new link to the collection.
		/// </summary>
		/// <param name="value">link item</param>
		/// <returns>index of the added link item</returns>
		public int Add(C1TopicLink value)
		{
			return this.List.Add(value);
		}

		/// <summary>
		/// Returns the index of a link in the collection.
		/// </summary>
		public int IndexOf(C1TopicLink value)
		{
			return this.List.IndexOf(value);
		}

		/// <summary>
		/// Inserts a new link in the collection at a specific position.
		/// </summary>
		public void Insert(int index, C1TopicLink value)
		{
			this.List.Insert(index, value);
		}

		/// <summary>
		/// Removes a link from the collection.
		/// </summary>
		public void Remove(C1TopicLink value)
		{
			this.List.Remove(value);
		}

		/// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		public bool Contains(C1TopicLink value)
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Performs additional custom processes before inserting a new element into the <see cref="C1TopicLinkCollection"/> instance.
		/// </summary>
		/// <param name="index">The index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, object value)
		{
			((C1TopicLink)(value)).SetInCollection(_topicPage.TopicBar, _topicPage);
		}

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the <see cref="C1TopicLinkCollection"/> instance.
		/// </summary>
		/// <param name="index">The index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			// A page not yet attached to a bar has no TopicBar; insertion then only links the
			// item, and layout is refreshed later by whoever attaches the page.
			if (_topicPage.TopicBar != null)
			{
				// Default text is set after the item is in the list and bound to its page, so it
				// can draw on its position or owner.
				if (_topicPage.TopicBar.IsDesignMode)
				{
					((C1TopicLink)(value)).SetDefaultText();
				}
				_topicPage.TopicBar.RefreshBounds();
				_topicPage.TopicBar.Invalidate();
			}
			base.OnInsertComplete(index, value);
		}

		/// <summary>
		/// Performs additional custom processes after clearing the contents of the <see cref="C1TopicLinkCollection"/> instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			C1TopicBar tb = _topicPage.TopicBar;
			if (tb != null)
			{
				// Clear drops the whole selection without checking which page it was on, unlike
				// removal of a single link.
				tb.Selected = null;
				tb.RefreshBounds();
			}
			base.OnClearComplete();
		}

		/// <summary>
		/// Performs additional custom processes after removing an element from the <see cref="C1TopicLinkCollection"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			C1TopicBar tb = _topicPage.TopicBar;
			if (tb != null)
			{
				// Only a selection that is the removed link is cleared; reference comparison, so a
				// selection elsewhere in the bar stays.
				if (tb.Selected == value)
				{
					tb.Selected = null;
				}
				tb.RefreshBounds();
				tb.Invalidate();
			}
			base.OnRemoveComplete(index, value);
		}

		/// <summary>
		/// Performs additional custom processes after setting a value in the <see cref="C1TopicLinkCollection"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// Replacing through the indexer calls OnSet, not OnInsert, so the new link is bound
			// to this page here, and the old one is deselected.
			((C1TopicLink)(newValue)).SetInCollection(_topicPage.TopicBar, _topicPage);
			if (_topicPage.TopicBar != null)
			{
				if (_topicPage.TopicBar.Selected == oldValue)
				{
					_topicPage.TopicBar.Selected = null;
				}
				_topicPage.TopicBar.RefreshBounds();
			}
			base.OnSetComplete(index, oldValue, newValue);
		}
	}
}
