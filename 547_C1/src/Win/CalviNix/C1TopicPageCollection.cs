using System;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents the topic page collection for <see cref="C1TopicBar"/>.
	/// </summary>
	public class C1TopicPageCollection : System.Collections.CollectionBase
	{
		#region ** fields
		// ref to owner TopicBar
		private readonly C1TopicBar _topicBar;
		#endregion

		#region ** ctor
		/// <summary>
		/// The owner may be null. Every completion hook below checks for that and then skips
		/// layout, repaint and designer refresh, while the list itself is still changed.
		/// </summary>
		internal C1TopicPageCollection(C1TopicBar topicBar)
		{
			_topicBar = topicBar;
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets the topic page at the given index
		/// </summary>
		public C1TopicPage this[int index]
		{
			get {return (C1TopicPage)List[index];}
			set {List[index]=value;}
		}
		/// <summary>
		/// Adds a topic page to the end of the collection.
		/// </summary>
		/// <param name="value">topic page to be added to the end of the collection.</param>
		/// <returns></returns>
		public int Add(C1TopicPage value)
		{
			return List.Add(value);
		}
		/// <summary>
		/// Returns the index in the collection of the specified topic page.
		/// </summary>
		/// <param name="value">The Topic page whose index is sought.</param>
		/// <returns></returns>
		public int IndexOf(C1TopicPage value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Inserts a topic page into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where value should be inserted.</param>
		/// <param name="value">The C1TopicPage to insert at index.</param>
		public void Insert(int index, C1TopicPage value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Removes the first occurrence of a specific topic page from the the collection.
		/// </summary>
		/// <param name="value">The topic page to remove from the collection.</param>
		public void Remove(C1TopicPage value)
		{
			// remove links
			if (value != null)
			{
				// The page's links are cleared before the page leaves the list, so a removed page
				// keeps no links even though the page object outlives the removal. A null value is
				// ignored rather than passed to the list.
				value.Links.Clear();
				List.Remove(value);
			}
		}
		/// <summary>
		/// Returns true if the collection contains the specified topic page.
		/// </summary>
		/// <param name="value">The topic page to search for within the collection</param>
		/// <returns></returns>
		public bool Contains(C1TopicPage value)
		{
			return List.Contains(value);
		}
		#endregion

		#region ** notifications
		/// <summary>
		/// This method will execute when we perform an Insert operation.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void  OnInsert(int index, object value)
		{
 			((C1TopicPage)value).SetInCollection(_topicBar);
		}
		/// <summary>
		/// This method will execute after Insert operation has finished.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value)
		{
			if (_topicBar == null)
				return;
			// set default text if it is blank - needed for proper work in the designer
			if (_topicBar.IsDesignMode)
				((C1TopicPage)value).SetDefaultText();
			// Bounds are recomputed before Invalidate so that the repaint uses the layout that
			// includes the new page.
			_topicBar.RefreshBounds();
			_topicBar.Invalidate();
			base.OnInsertComplete(index, value);
			// update designer
			RefreshDesign();
		}
		///<summary>
		/// This method will execute when Clear has completed.
		///</summary> 
		protected override void OnClearComplete()
		{
			// With no owner, Clear has still emptied the list; only the selection reset and
			// repaint are skipped.
			if (_topicBar == null)
				return;
			// clear selected reference
			_topicBar.Selected = null;
			// adjust
			_topicBar.RefreshBounds();
			_topicBar.Invalidate();
			base.OnClearComplete();
			// update designer
			RefreshDesign();
		}
		/// <summary>
		/// This method will execute after Remove has completed.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnRemoveComplete(int index, object value)
		{
			// When there is no owner, the base call and the designer refresh below still run.
			if (_topicBar != null)
			{
				// Selection is dropped only when the removed page is the selected one, compared by
				// reference; other selections are kept.
				if (_topicBar.Selected == value)
					_topicBar.Selected = null;
				// adjust
				_topicBar.RefreshBounds();
				_topicBar.Invalidate();
			}
			base.OnRemoveComplete(index, value);
			// update designer
			RefreshDesign();
		}
		/// <summary>
		/// This method will execute when Set operation has completed.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			((C1TopicPage)newValue).SetInCollection(_topicBar);
			if (_topicBar == null)
				return;
			if (_topicBar.Selected == oldValue)
				_topicBar.Selected = null;
			// Replacing a page only recomputes bounds here; unlike insert, clear and remove, no
			// Invalidate call follows.
			_topicBar.RefreshBounds();
			base.OnSetComplete(index, oldValue, newValue);
			// update designer
			RefreshDesign();

		}
		/// <summary>
		/// Updates design time controls.
		/// </summary>
		void RefreshDesign()
		{
			// Designer glyphs are refreshed only in design mode and only when a designer helper is
			// registered; otherwise this does nothing.
			if (_topicBar != null && _topicBar.IsDesignMode && CalviNix.BarDesignerHelper != null)
				CalviNix.BarDesignerHelper.GetTopicBarDesigner(_topicBar).RefreshGlyphList();
		}
		#endregion
	}
}
