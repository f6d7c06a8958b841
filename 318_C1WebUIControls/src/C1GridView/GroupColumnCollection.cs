/*
 * Keeps the grid's grouped columns in group order, with each column's GroupPos equal to its index.
 * Adding or inserting hides the column, sets its group position to Header and sorts it ascending;
 * removing or clearing reverses that. The constructor rebuilds the list from the columns' saved
 * Grouped and GroupPos values.
 */
using System.Collections;
using System;
using System.Collections.Generic;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Contains a collection of columns used as group keys.
	/// </summary>
	public class GroupColumnCollection : CollectionBase
	{
		private C1GridView _owner;

		internal GroupColumnCollection(C1GridView owner)
		{
			_owner = owner;
			
			List<C1BaseField> sortedColumns = new List<C1BaseField>(16);
			
			// Counts grouped columns, then for each level from 0 picks the first column whose
			// GroupPos equals that level. Example: grouped columns with GroupPos 1 and 0 are
			// listed as the 0 one, then the 1 one.
			int groupedCols = 0;
			
			foreach (C1BaseField col in owner.Columns.Traverse())
			{
				C1Field c1Col = col as C1Field;
				
				if (c1Col != null && c1Col.Grouped)
				{
					groupedCols++;
				}
				
				sortedColumns.Add(col);
			}
			
			int level = 0;
			
			while (level != groupedCols)
			{
				for (int i = 0; i < sortedColumns.Count; i++)
				{
					C1Field c1Col = sortedColumns[i] as C1Field;
					
					if (c1Col != null && c1Col.GroupPos == level)
					{
						this.List.Add(c1Col);
						level++;
						break;
					}
				}
			}
		}

		public C1Field this[int index]
		{
			get
			{
				return (C1Field)this.List[index];
			}
		}

		#region Methods
		public void Add(C1Field col)
		{
			// Ignores a column already listed or owned by another grid. A blank group header
			// becomes the header text plus ": {0}", e.g. "City: {0}".
			if (!this.List.Contains(col) && col.GridOwner == _owner)
			{
				this.List.Add(col);
				col.Visible = false;
				col.GroupInfo.Position = GroupPosition.Header;
				col.SortDirection = C1SortDirection.Ascending;

				if (col.GroupInfo.HeaderText.Length == 0)
				{
					col.GroupInfo.HeaderText = col.HeaderText + ": {0}";
				}
				this.renum();
			}
		}

		public int IndexOf(C1Field col)
		{
			return this.List.IndexOf(col);
		}

		public void Insert(int index, C1Field col)
		{
			if (index < 0 || index > this.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			// Unlike Add, leaves the group header text as it is.
			if (col != null && !this.List.Contains(col) && col.GridOwner == _owner)
			{
				this.List.Insert(index, col);
				col.Visible = false;
				col.GroupInfo.Position = GroupPosition.Header;
				col.SortDirection = C1SortDirection.Ascending;
				this.renum();
			}
		}

		public void Remove(C1Field col)
		{
			this.List.Remove(col);
		}
		#endregion
		protected override void OnClear()
		{
			foreach (C1Field col in this.List)
			{
				col.Visible = true;
				col.GroupInfo.Position = GroupPosition.None;
				col.GroupPos = -1;
				col.SortDirection = C1SortDirection.NotSet;
			}
			
			base.OnClear();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			C1Field col = (C1Field)value;
			col.Visible = true;
			col.GroupInfo.Position = GroupPosition.None;
			col.GroupPos = -1;
			col.SortDirection = C1SortDirection.NotSet;
			col.GroupInfo.ExpandInfo.Clear();

			this.renum();
		}

		/// <summary>
		/// RemoveAt fires OnRemoveComplete, which resets the column and renumbers; Insert then
		/// groups it again at dst.
		/// </summary>
		internal void exchange(int src, int dst)
		{
			C1Field col = (C1Field)this.List[src];
			
			this.List.RemoveAt(src);
			this.Insert(dst, col);

			((C1Field)this.List[src]).GroupInfo.ExchangeExpandInfo(((C1Field)this.List[dst]).GroupInfo);
		}

		/// <summary>
		/// Sets each GroupPos to its index in the list.
		/// </summary>
		private void renum()
		{
			int level = 0;
			
			foreach (C1Field c1Col in List)
			{
				c1Col.GroupPos = level;
				level++;
			}
		}
	}
}
