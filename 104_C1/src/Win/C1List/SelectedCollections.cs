using System;
using System.Collections;

namespace C1.Win.C1List
{
	/// <summary>
	/// Represents the collection of the selected columns.
	/// </summary>
	public class SelectedColumnCollection : C1DataColumnCollection
	{
		internal SelectedColumnCollection(C1.Win.C1List.ListBase.Frame owner) : base(owner) 
		{ }

		/// <summary>
		/// Clears the selected flags without redrawing the columns, unlike the public Clear.
		/// </summary>
		internal void internalClear()
		{
			for(int i = 0; i < this.InnerList.Count; i++)
				this[i].m_selected = false;

			// The flag stays false only for the base call and is set back to true after it.
			m_updateViews = false;
			base.Clear();
			m_updateViews = true;
		}

		/// <summary>
		/// Clears up the collection.
		/// </summary>
		protected override void OnClear()
		{}

		/// <summary>
		/// Clears up the collection.
		/// </summary>
		public void Clear()
		{
			// Flags are cleared and each column is redrawn before the list is emptied, because the
			// loop reads the columns through the list.
			for(int i = 0; i < this.InnerList.Count; i++)
			{
				C1DataColumn dc = this[i];
				dc.m_selected = false;
				m_owner.m_views.RefreshColumn(dc);
			}

			m_updateViews = false;
			base.Clear();
			m_updateViews = true;
		}

		/// <summary>
		/// Removes a column at the specified index from the collection.
		/// </summary>
		/// <param name="index">zero-based index of the column to remove.</param>
		public void RemoveAt(int index)
		{
			// The flag is cleared before the refresh so the redraw shows the column as unselected.
			this[index].m_selected = false;

			C1DataColumn dc = this[index];
			m_owner.m_views.RefreshColumn(dc);

			m_updateViews = false;
			base.RemoveAt(index);
			m_updateViews = true;
		}

		/// <summary>
		/// Marks the column selected without redrawing it.
		/// </summary>
		internal int internalAdd(C1DataColumn dc)
		{
			dc.m_selected = true;
			return InnerList.Add(dc);
		}

		/// <summary>
		/// Adds a column to the end of the collection.
		/// </summary>
		/// <param name="dc">C1DataColumn to add.</param>
		/// <returns>Index of the a column in the collection.</returns>
		public override int Add(C1DataColumn dc)
		{
			// Adds straight to the inner list, so the base Add is not run.
			dc.m_selected = true;
			m_owner.m_views.RefreshColumn(dc);
			return InnerList.Add(dc);
		}

		/// <summary>
		/// Inserts a column to the collection at the specified index.
		/// </summary>
		/// <param name="index">Index to insert into.</param>
		/// <param name="dc">C1DataColumn to add.</param>
		public override void Insert(int index, C1DataColumn dc)
		{
			dc.m_selected = true;
			m_owner.m_views.RefreshColumn(dc);

			m_updateViews = false;
			base.Insert(index, dc);
			m_updateViews = true;
		}

	}

	/// <summary>
	/// Represents the collection of the selected rows.
	/// </summary>
	public class SelectedRowCollection : System.Collections.CollectionBase
	{
		private C1.Win.C1List.ListBase.Frame m_owner;
		private bool m_refresh = true;

		/// <summary>
		/// Copies the row numbers into a new list that shares the same owner.
		/// </summary>
		internal SelectedRowCollection(SelectedRowCollection other)
		{
			this.m_owner = other.m_owner;
			this.InnerList.AddRange(other.InnerList);
		}

		internal SelectedRowCollection(C1.Win.C1List.ListBase.Frame owner)
		{
			this.m_owner = owner;
		}

		/// <summary>
		/// Gets or sets index of a selected row in the collection.
		/// </summary>
		public int this[int index]
		{
			get
			{
				return (int)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Suppresses redrawing for this one call; redrawing is turned back on afterwards.
		/// </summary>
		internal void Clear(bool refresh)
		{
			this.m_refresh = refresh;
			this.Clear();
			this.m_refresh = true;
		}

		/// <summary>
		/// Clears up the collection.
		/// </summary>
		public void Clear()
		{
			// A copy is taken before clearing so the removed rows can still be redrawn.
			ArrayList oldselection = (ArrayList)this.InnerList.Clone();
			base.Clear();

			// No row is redrawn while m_selRange is set.
			if(!this.m_owner.m_selRange && m_refresh)
			{
				for(int i = 0; i < oldselection.Count; i++)
				{
					int row = (int)oldselection[i];
					this.m_owner.m_views.RefreshRow(row);				
				}
			}
		}

		internal void RemoveAt(int index, bool refresh)
		{
			this.m_refresh = refresh;
			this.RemoveAt(index);
			this.m_refresh = true;
		}

		/// <summary>
		/// Removes a row at the specified index from the collection.
		/// </summary>
		/// <param name="index">zero-based index of the row to remove.</param>
		public void RemoveAt(int index)
		{
			// The row number is read before removal, because it is needed for the redraw.
			int row = this[index];
			base.RemoveAt(index);

			if(!this.m_owner.m_selRange && m_refresh)
			{
				this.m_owner.m_views.RefreshRow(row);
			}
		}

		internal int Add(int row, bool refresh)
		{
			this.m_refresh = refresh;
			int res = this.Add(row);
			this.m_refresh = true;

			return res;
		}

		/// <summary>
		/// Adds a row number to the collection of selected rows.
		/// </summary>
		/// <param name="row">The number of row to add.</param>
		/// <returns>The index at which row was added.</returns>
		public int Add(int row)
		{
			// Rows outside 0 to getMaxRows() - 1, or a missing owner, give -1 and change nothing.
			// Duplicates are not checked.
			if(m_owner == null || row < 0 || row >= m_owner.getMaxRows())
			{
				return -1;
			}

			int res = InnerList.Add(row);

			if(!this.m_owner.m_selRange && m_refresh)
			{
				this.m_owner.m_views.RefreshRow(row);
			}

			return res;
		}

		internal void Insert(int index, int row, bool refresh)
		{
			this.m_refresh = refresh;
			this.Insert(index, row);
			this.m_refresh = true;
		}

		/// <summary>
		/// Inserts a new row to the collection of selected rows.
		/// </summary>
		/// <param name="index">Index to insert at.</param>
		/// <param name="row">The number of row to add.</param>
		public void Insert(int index, int row)
		{
			// Out-of-range rows are ignored without any error.
			if(m_owner == null || row < 0 || row >= m_owner.getMaxRows())
			{
				return;
			}
			
			InnerList.Insert(index, row);

			if(!this.m_owner.m_selRange && m_refresh)
			{
				this.m_owner.m_views.RefreshRow(row);
			}
		}

		/// <summary>
		/// Adds the rows with no range check and no redraw.
		/// </summary>
		internal void AddRange(ICollection c)
		{
			InnerList.AddRange(c);
		}

		/// <summary>
		/// Gets the index of the selected row with given index.
		/// </summary>
		public int IndexOf(int row)
		{
			return this.InnerList.IndexOf(row);
		}
		
		/// <summary>
		/// Returns a value indicating whether the row with the given index is selected row.
		/// </summary>
		public bool Contains(int row)
		{
			return this.InnerList.Contains(row);
		}
	}
}
