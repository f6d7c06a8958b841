using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>
	/// Holds a view's rows and sets each added row's owner to this list so the row can report back
	/// to the view.
	/// </summary>
	public class ViewRowList : CollectionBase
	{
		//********************************************************************
		// Private members
		//********************************************************************
		private View _view				= null;		// context

		//********************************************************************
		// Construction and initialization
		//********************************************************************
		internal ViewRowList(View v)
			: base()
		{
			_view = v;
		}

		/// <summary>The view the rows belong to.</summary>
		internal View Owner
		{
			get { return _view; }
		}

		/// <summary>
		/// Copies rows by cloning, so the new list never shares row objects with the other list.
		/// </summary>
		internal ViewRowList(View v, ViewRowList other)
			: base()
		{
			_view = v;

			// for each item in other
			for (int i = 0; i < other.Count; i++)
			{
				// copy item to this list
				AddViewRow(other[i].Clone());
			}
		}
		//********************************************************************
		// Event handling
		//********************************************************************
		internal void OnVisibilityChanged(ViewRow r)
		{
			// Rows can exist without a view; notifications are then dropped.
			if (_view != null)
				_view.RowVisibilityChanged(r);
		}

		internal void RowSizeChanged()
		{
			// if the view is available
			if (_view != null)
			{
				_view.LayoutRects();
				// The add-new row is recomputed after the layout because it depends on the new
				// rectangles.
				_view.UpdateForAddNew();
			}
		}
		/// <summary>
		/// Indexer in context of the view. It should work like legacy ViewRows array
		/// </summary>
		public ViewRow this[int index]  
		{
			get 
			{
				return ((ViewRow)InnerList[index]);
			}
			set
			{
				InnerList[index] = value;
			}
		} // indexer
		//********************************************************************
		// Interface methods
		//********************************************************************
		/// <summary>
		/// Adds c to collection's items
		/// </summary>
		internal int AddViewRow(ViewRow c)
		{
			// arregar referencia al dueño
			c.m_owner = this;

			// add to inner list
			return InnerList.Add(c);
		} // AddViewRow

		/// <summary>
		/// Inserts ViewRow in collection
		/// </summary>
		internal void InsertViewRow(int index, ViewRow c)
		{
			// arregar referencia al dueño
			c.m_owner = this;

			// insert in inner list
			InnerList.Insert(index, c);
		} // InsertViewRow

		/// <summary>
		/// Returns the index of the specified item in the collection (or -1 if n/a).
		/// </summary>
		internal int IndexOf(ViewRow value)
		{
			return InnerList.IndexOf(value);
		} // IndexOfViewRow
		
		internal void AutoSize(ViewRow row)
		{
			// The index is looked up by identity; a row not in the list gives -1.
			if(_view != null)
				_view.AutoSizeRow(IndexOf(row));
		}
	}// ViewRowList
}// C1.Win.C1TrueDBGrid.BaseGrid
