using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using C1.Web.C1WebGrid.Design;
using System.Web.UI.Design;
using C1.Util.Localization;

namespace C1.Web.C1WebGrid
{
	/// <summary>
    /// Provides a collection of <see cref="C1Column"/> objects
	/// </summary>
	public class GroupColumnCollection : C1ColumnCollection
	{
        /// <summary>
        /// Rebuilds the group list from the grid's columns ordered by GroupedIndex 0, 1, 2 and so
        /// on.
        /// </summary>
        internal GroupColumnCollection(C1WebGrid owner): base(owner)
		{
			int totalCount = 0;
			foreach(C1Column col in owner.Columns)
			{
				if (col.IsGrouping)
					totalCount++;
			}

			int gIndex = 0;
			// Loops until one column is found per grouping column; if no column has the next
			// GroupedIndex the loop stops.
			while(gIndex != totalCount)
			{
				bool found = false;
				foreach(C1Column col in owner.Columns)
				{
					if (col.GroupedIndex == gIndex)
					{
						base.Add(col);
						gIndex++;
						found = true;
						break;
					}
				}			
				if (!found)
					break;
			}		
		}

        /// <summary>
        /// Adds a <see cref="C1Column"/> object to the end of the collection.
        /// </summary>
		public override void Add(C1Column col)
		{
			// Nulls, duplicates and columns from another grid are silently ignored.
			if (col != null && !this.InnerList.Contains(col) && col.ColumnOwner == Grid)
			{
				base.Add(col);
		
				// Set properties according to requirements.
				col.Visible = false;
				col.GroupInfo.Position = GroupPositionEnum.Header;
				col.SortDirection = C1SortDirection.Ascending;

				// The default group header is the column header followed by a placeholder for the
				// group value, for example "City: {0}".
				if (col.GroupInfo.HeaderText.Length == 0)
					col.GroupInfo.HeaderText = col.HeaderText + ": {0}";

				// Renumbers GroupedIndex so that it always equals the position in this list.
				SetGroupIndex();
			}
		}

        /// <summary>
        /// Inserts a <see cref="C1Column"/> object into the collection at specified position.
        /// </summary>
		public override void Insert(int index, C1Column col)
		{
			// Equal to Count is allowed and appends.
			if (index < 0 || index > base.Count)
				throw new System.ArgumentOutOfRangeException("index");

			if (col != null && !this.InnerList.Contains(col) && col.ColumnOwner == Grid)
			{
				base.Insert(index, col);
		
				// Set properties according to requirements.
				col.Visible = false;
				col.GroupInfo.Position = GroupPositionEnum.Header;
				col.SortDirection = C1SortDirection.Ascending;

				if (col.GroupInfo.HeaderText.Length == 0)
					col.GroupInfo.HeaderText = col.HeaderText + ": {0}";

                SetGroupIndex();
			}
		}

        /// <summary>
        /// Removes the <see cref="C1Column"/> object in the collection.
        /// </summary>
		public override void Remove(C1Column col)
		{
			base.Remove(col);
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the collection.
		/// </summary>
		protected override void OnClear()
		{			
			// Restores each grouped column to its ungrouped state before the list is emptied.
			foreach(C1Column col in InnerList)
			{
				col.Visible = true;
				col.GroupInfo.Position = GroupPositionEnum.None;
				col.GroupedIndex = -1;
				col.SortDirection = C1SortDirection.NotSet;
			}

			base.OnClear();
		}

		/// <summary>
		/// Performs additional custom processes after removing an element from the collection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			// Runs after a removal: the column is shown again and its group settings are reset,
			// then the rest are renumbered.
			C1Column gridColumn = (C1Column)value;
			gridColumn.Visible = true;
			gridColumn.GroupInfo.Position = GroupPositionEnum.None;
			gridColumn.GroupedIndex = -1;
			gridColumn.SortDirection = C1SortDirection.NotSet;

            SetGroupIndex();
		}

		internal void MoveGroupColumn(int from, int to)
		{
			C1Column col = (C1Column)InnerList[from];
			// Moves directly on InnerList, so no insert or remove hooks run; renumbering is done
			// here instead.
			InnerList.RemoveAt(from);
			InnerList.Insert(to, col);

			SetGroupIndex();
		}

		private void SetGroupIndex()
		{
			// An extra check after move to ensure correct group indexes.
			int index = 0;
			foreach(C1Column col in InnerList)
			{
				col.GroupedIndex = index;
				index++;
			}
		}
	}
}
