using System;
using System.Collections;

namespace C1.Win.CalviNix 
{
	/// <summary>
	/// A strongly typed collection that defines the pages for the topic bar.
	/// </summary>
	public class C1TopicPageCollection : CollectionBase
	{
		/// <summary>
		/// Passed to each page on insert and checked for null before any layout or repaint work, so
		/// a collection built without a bar still stores pages.
		/// </summary>
		private readonly C1TopicBar _owner;

		internal C1TopicPageCollection( C1TopicBar owner )
		{
			_owner = owner;
		}

		/// <summary>
		/// Accesses the C1TopicPage object stored at the specified index.
		/// </summary>
		public C1TopicPage this[int index]
		{
			get
			{
				return (C1TopicPage)List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		/// <summary>
		/// Adds a C1TopicPage object to the collection and returns the index value.
		/// </summary>
		public int Add(C1TopicPage value)
		{
			return List.Add( value );
		}

		/// <summary>
		/// Returns the ordinal index of the specified C1TopicPage object.
		/// </summary>
		public int IndexOf(C1TopicPage value)
		{
			return( List.IndexOf( value ) );
		}

		/// <summary>
		/// Inserts a C1TopicPage object into the collection at the specified location.
		/// </summary>
		public void Insert(int index, C1TopicPage value)
		{
			List.Insert( index, value );
		}

		/// <summary>
		/// Removes a C1TopicPage object from the collection.
		/// </summary>
		public void Remove(C1TopicPage value)
		{
			// A null argument is ignored rather than passed to the list.
			if( value != null )
			{
                // The page's links are cleared before it leaves the list, so they are emptied even
                // if the page is not in this collection.
                value.Links.Clear();
                List.Remove( value );
            }
		}

		/// <summary>
		/// Determines whether a specified C1TopicPage object is stored in the Pages collection.
		/// </summary>
		public bool Contains(C1TopicPage value)
		{
			return( List.Contains( value ) );
		}

		/// <summary>
		/// Handles additional actions before inserting new page.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{ 
            ((C1TopicPage)value).SetOwner(_owner);
		}

		/// <summary>
		/// Handles additional actions after inserting success.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{	
			if (_owner == null)
				return;

			// Default text is filled in only at design time, so pages added in code at run time
			// keep their own text.
			if (_owner.InDesignMode)
				((C1TopicPage)value).EnsureDefaultText();

			_owner.UpdateScrollLayout();
            _owner.Invalidate();

			base.OnInsertComplete( index, value );
			// Called after the base handler so the designer sees the collection in its final
			// state.
			RefreshGlyphList();
		}

		/// <summary>
		/// Handles additional actions after clear success.
		/// </summary>
		protected override void OnClearComplete()
		{
			if (_owner == null)
				return;

			// The pressed target may point into a page that no longer exists, so it is dropped
			// before relayout.
			_owner.MouseDownTarget = null;
			_owner.UpdateScrollLayout();
            _owner.Invalidate();

			base.OnClearComplete();
			RefreshGlyphList();
		}
		
		/// <summary>
		/// Handles additional actions after remove success.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			if (_owner != null)
			{
				// Reference comparison: the pressed target is cleared only when it is the removed
				// page itself.
				if (_owner.MouseDownTarget == value)
				{
					_owner.MouseDownTarget = null;
				}

				_owner.UpdateScrollLayout();
                _owner.Invalidate(); 
			}

			// Unlike insert, clear and set, this still calls the base handler and refreshes glyphs
			// when there is no owner.
			base.OnRemoveComplete(index, value);
			RefreshGlyphList();
		}

		/// <summary>
		/// Handles additional actions after set success.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			((C1TopicPage)newValue).SetOwner(_owner);
			if (_owner == null)
				return;

			// The replaced page must not stay the pressed target. Replacing a page relayouts but
			// does not repaint here.
			if (_owner.MouseDownTarget == oldValue)
			{
				_owner.MouseDownTarget = null;
			}
			_owner.UpdateScrollLayout();

			base.OnSetComplete(index, oldValue, newValue);
			RefreshGlyphList();
		}

		private void RefreshGlyphList()
		{
            // Only touches the designer service at design time and when a designer helper has been
            // registered.
            if (_owner != null && _owner.InDesignMode && CalviNix.BarDesignerHelper != null)
            {
                CalviNix.BarDesignerHelper.GetTopicBarDesigner(_owner).RefreshGlyphList();
			}
		}
	}
}
