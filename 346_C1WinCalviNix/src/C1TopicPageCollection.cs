using System;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
	#region TopicPageCollection 

	/// <summary>
	/// Represents a collection of <see cref="C1TopicPage"/>.
	/// </summary>
	public class C1TopicPageCollection : System.Collections.CollectionBase
	{
		private readonly C1TopicBar _topicBar;
		
		internal C1TopicPageCollection( C1TopicBar topicBar )
		{
			_topicBar = topicBar;
		}

		/// <summary>
		/// Gets or sets the <see cref="C1TopicPage"/> at the given index in the collection.
		/// </summary>
		public C1TopicPage this[int index]
		{
			get
			{
				return (C1TopicPage)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Adds a <see cref="C1TopicPage"/> to the end of the collection.
		/// </summary>
		/// <param name="value">The <see cref="C1TopicPage"/> to be added to the end of the collection. </param>
		public int Add( C1TopicPage value )
		{
			return List.Add( value );
		}

		/// <summary>
		/// Returns the index in the collection of the specified <see cref="C1TopicPage"/>.
		/// </summary>
		public int IndexOf( C1TopicPage value )
		{
			return List.IndexOf( value );
		}

		/// <summary>
		/// Inserts a <see cref="C1TopicPage"/> into the collection at the specified index.
		/// </summary>
		public void Insert( int index, C1TopicPage value )
		{
			List.Insert( index, value );
		}

		/// <summary>
		/// Removes a specified <see cref="C1TopicPage"/> from the collection. 
		/// </summary>
		public void Remove( C1TopicPage value )
		{
			// A null page is ignored rather than passed to the list. Its links are cleared before
			// it leaves the collection.
			if ( value != null )
			{
				value.Links.Clear();
				List.Remove( value );
			}
		}

		/// <summary>
		/// Returns a value indicating whether the collection contains a specific <see cref="C1TopicPage"/>.
		/// </summary>
		public bool Contains( C1TopicPage value )
		{
			return List.Contains( value );
		}

		/// <summary>
		/// Performs additional custom processes before inserting a new element into the <see cref="C1TopicPageCollection"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert( int index, object value )
		{
			( (C1TopicPage)value ).SetInCollection( _topicBar );
		}

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the <see cref="C1TopicPageCollection"/> instance. 
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete( int index, object value )
		{
			// A null bar means no control owns this collection yet, so there is nothing to lay out
			// or repaint.
			if ( _topicBar == null )
			{
				return;
			}

			// Default text is given only while designing, so pages built at run time keep whatever
			// text they were given.
			if ( _topicBar.IsDesignMode )
			{
				( (C1TopicPage)value ).SetDefaultText();
			}

			// Bounds are recomputed before Invalidate so the repaint uses the new page layout.
			_topicBar.RefreshBounds();
			_topicBar.Invalidate();

			base.OnInsertComplete( index, value );

			// Keeps the designer's glyph list matched to the page list after every change.
			RefreshDesign();
		}

		/// <summary>
		/// Performs additional custom processes after clearing the contents of the <see cref="C1TopicPageCollection"/>. 
		/// </summary>
		protected override void OnClearComplete()
		{
			if ( _topicBar == null )
			{
				return;
			}

			// Clearing drops every page, so no selection can survive.
			_topicBar.Selected = null;

			_topicBar.RefreshBounds();
			_topicBar.Invalidate();
			base.OnClearComplete();

			RefreshDesign();
		}

		/// <summary>
		/// Performs additional custom processes when removing an element from the <see cref="C1TopicPageCollection"/> instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to remove value.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete( int index, object value )
		{
			if ( _topicBar != null )
			{
				// A removed page must not stay selected; other selections are kept.
				if ( _topicBar.Selected == value )
				{
					_topicBar.Selected = null;
				}

				_topicBar.RefreshBounds();
				_topicBar.Invalidate();
			}

			base.OnRemoveComplete( index, value );

			RefreshDesign();
		}

		/// <summary>
		/// Performs additional custom processes after setting a value in the <see cref="C1TopicPageCollection"/> instance. 
		/// </summary>
		/// <param name="index">The zero-based index at which oldValue can be found.</param>
		/// <param name="oldValue">The value to replace with newValue.</param>
		/// <param name="newValue">The new value of the element at index.</param>
		protected override void OnSetComplete( int index, object oldValue, object newValue )
		{
			( (C1TopicPage)newValue ).SetInCollection( _topicBar );
			if ( _topicBar == null )
			{
				return;
			}
			if ( _topicBar.Selected == oldValue )
			{
				_topicBar.Selected = null;
			}
			// Replacing a page changes layout but, unlike insert and remove, this path does not
			// invalidate the bar.
			_topicBar.RefreshBounds();

			base.OnSetComplete( index, oldValue, newValue );

			RefreshDesign();
		}

		private void RefreshDesign()
		{
			// Runs only in design mode and only when a designer helper has been registered.
			if ( _topicBar != null && _topicBar.IsDesignMode && CalviNix.BarDesignerHelper != null )
			{
				CalviNix.BarDesignerHelper.GetTopicBarDesigner( _topicBar ).RefreshGlyphList();
			}
		}
	}

	#endregion
}
