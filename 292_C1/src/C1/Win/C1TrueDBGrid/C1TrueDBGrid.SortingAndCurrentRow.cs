// The control's members that stand in no part: written from their callers (451's C1TrueDBGrid files, the column
// collections, the accessible objects, the delimited export, the group-by views). Sorting and grouping through the
// bound list, the active cell, writing the current row, the position kept across a rebinding, and small settings.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	public partial class C1TrueDBGrid
	{
		private bool m_columnHeaders = true;
		private bool m_columnFooters;
		private bool m_allowFilter = true;
		private bool m_filterActive;
		/// <summary>Whether the grid moves the bound list's position with its current row.</summary>
		private readonly SyncPosition _syncPos = new SyncPosition();

		private class SyncPosition
		{
			internal bool _syncPosition = true;
		}

		/// <summary>The language of the grid's own texts (the filter editors, the messages).</summary>
		[DefaultValue(Util.Localization.Language.Default)]
		public Util.Localization.Language Language { get; set; }

		/// <summary>Whether the filter bar filters the rows.</summary>
		[DefaultValue(true)]
		public bool AllowFilter
		{
			get { return m_allowFilter; }
			set { m_allowFilter = value; }
		}

		/// <summary>Whether the filter bar's cells are being edited.</summary>
		[Browsable(false)]
		public bool FilterActive
		{
			get { return m_filterActive; }
			set { m_filterActive = value; }
		}

		/// <summary>Whether the grid can sort: sorting is allowed and it is bound to a list that sorts.</summary>
		internal bool canSort()
		{
			if (!AllowSort || m_currencyManager == null)
				return false;
			IBindingList bl = m_currencyManager.List as IBindingList;
			return bl != null && bl.SupportsSorting;
		}

		/// <summary>Sorts the bound list by a column in its sort direction.</summary>
		internal void SortData(C1DataColumn dc)
		{
			if (!canSort() || dc.m_desc == null)
				return;
			IBindingList bl = (IBindingList)m_currencyManager.List;
			if (dc.SortDirection == SortDirEnum.None)
				bl.RemoveSort();
			else
				bl.ApplySort(dc.m_desc, dc.SortDirection == SortDirEnum.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
			Invalidate();
		}

		/// <summary>Every column's sort direction back to none.</summary>
		internal void clearColSortDirections()
		{
			foreach (C1DataColumn dc in m_gridColumns)
				dc.SortDirection = SortDirEnum.None;
		}

		/// <summary>The grouped columns sort the list first, so equal groups lie together.</summary>
		internal void regroup()
		{
			if (m_currencyManager == null || _groupedColumns.Count == 0)
			{
				Invalidate();
				return;
			}
			DataView dv = m_currencyManager.List as DataView;
			if (dv != null)
			{
				System.Text.StringBuilder sort = new System.Text.StringBuilder();
				foreach (C1DataColumn dc in _groupedColumns)
				{
					if (dc.IsUnboundColumn)
						continue;
					if (sort.Length > 0)
						sort.Append(", ");
					sort.Append('[').Append(dc.DataField).Append(']');
					if (dc.SortDirection == SortDirEnum.Descending)
						sort.Append(" DESC");
				}
				dv.Sort = sort.ToString();
			}
			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>The rows the current split shows (the bound list's, less the filtered out).</summary>
		internal int getMaxViewRows()
		{
			View v = m_views.CurrentView;
			int n = 0;
			for (int i = 0; i < v.MaxRows; i++)
				if (v.m_rows[i].Visible)
					n++;
			return n;
		}

		/// <summary>Makes a cell current in the current split.</summary>
		internal void SetActiveCell(int row, int col)
		{
			View v = m_views.CurrentView;
			if (row >= 0 && row < v.MaxRows)
				SetCurrentRow(row);
			v.SetCurrentColumn(col);
		}

		/// <summary>Writes the current row's edit to the list and ends the list's edit of the row.</summary>
		internal void updateCurrentRow(bool raise)
		{
			m_views.CurrentView.ExitEdit(true, true);
			if (m_currencyManager != null && m_currencyManager.Position >= 0)
			{
				try
				{
					m_currencyManager.EndCurrentEdit();
				}
				catch (Exception)
				{
					if (m_throwException)
						throw;
				}
			}
		}

		/// <summary>Drops the grid's cached view of the list (the bound list is read again).</summary>
		internal void ClearBindingListCache()
		{
			m_views.InitializeRows(getMaxRows());
		}

		/// <summary>The rows again from the list; resetting the layout too clears the splits' scroll positions.</summary>
		internal void Reset(bool layout)
		{
			Reset();
			if (layout)
				foreach (View v in m_splits)
				{
					v.m_topRow = 0;
					v.m_leftCol = 0;
				}
		}

		internal void Reset()
		{
			m_views.InitializeRows(getMaxRows());
			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>Each grid column takes its property of the bound list again.</summary>
		internal void AttachGridCols()
		{
			foreach (C1DataColumn dc in m_gridColumns)
				dc.m_desc = AttachSchemaCol(dc) ?? dc.m_desc;
		}

		/// <summary>The splits again for a new data view (group-by, inverted, form, multiple lines...).</summary>
		private void _recreateViews()
		{
			View old = m_views.CurrentView;
			m_splits.Clear();
			View v = CreateDataView(old);
			m_splits.Add(v);
			m_views = new ViewList(v, this);
			OnCreated();
			m_views.InitializeRows(getMaxRows());
			ComputeSize();
			Attach();
		}

		private View CreateDataView(View old)
		{
			switch (m_dataView)
			{
				case DataViewEnum.GroupBy: return new GroupByView(this);
				case DataViewEnum.Inverted: return new InvertedView(this);
				case DataViewEnum.Form: return new FormView(this);
				case DataViewEnum.Hierarchical: return new HierarchicalView(this);
				case DataViewEnum.MultipleLines: return new MultipleLinesView(this);
				case DataViewEnum.MultipleLinesFixed: return new MultipleLinesFixedView(this);
			}
			return new Split(this);
		}

		/// <summary>Whether a point is in the group area above the splits.</summary>
		private bool ptInGroup(Point p)
		{
			return m_groupVisible && _groupRect.Contains(p);
		}

		/// <summary>The grouped column whose header in the group area is under a point, or -1.</summary>
		private int _pointInGroupColHeader(Point p)
		{
			if (!ptInGroup(p) || _groupedColumns.Count == 0)
				return -1;
			int w = _groupRect.Width / Math.Max(1, _groupedColumns.Count);
			int i = (p.X - _groupRect.X) / Math.Max(1, w);
			return i < _groupedColumns.Count ? i : -1;
		}

		/// <summary>The child grid lost the focus: the grid shows its own current row again.</summary>
		private void OnChildLostFocus(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>Keeps the pictures the user set (saving a layout writes them with it).</summary>
		private void saveImages()
		{
			m_propImages.Clear();
			foreach (DictionaryEntry e in m_userResources)
				if (e.Value is Image)
					m_propImages.Add((Image)e.Value);
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>Where the current cell is to go (split, row, column), set before the move is made.</summary>
	internal class _DestinationProps
	{
		internal int Split { get; set; } = -1;
		internal int Row { get; set; } = -1;
		internal int Col { get; set; } = -1;

		internal void Set(int split, int row, int col)
		{
			Split = split;
			Row = row;
			Col = col;
		}

		internal void Reset()
		{
			Set(-1, -1, -1);
		}
	}

	/// <summary>The grid's current row (as its item of the list) and column, to return to after a rebinding.</summary>
	internal class GridPosition
	{
		internal readonly object Item;
		internal readonly int Row;
		internal readonly int Col;
		internal readonly int TopRow;

		internal GridPosition(Frame f)
		{
			View v = f.m_views.CurrentView;
			Row = v.m_currentRow;
			Col = v.m_currentColumn;
			TopRow = v.m_topRow;
			Item = f.RowItem(Row);
		}
	}

	public abstract partial class Frame
	{
		internal _DestinationProps m_destProps = new _DestinationProps();

		/// <summary>Returns to a saved position: the saved item's row if it is still in the list, else the saved row.</summary>
		internal void RestorePosition(GridPosition pos, bool keepTop)
		{
			if (pos == null)
				return;
			int row = pos.Row;
			if (pos.Item != null && m_currencyManager != null)
			{
				int i = m_currencyManager.List.IndexOf(pos.Item);
				if (i >= 0)
					row = i;
			}
			if (row >= getMaxRows())
				row = getMaxRows() - 1;
			if (row >= 0)
				SetCurrentRow(row);
			View v = m_views.CurrentView;
			v.SetCurrentColumn(pos.Col);
			if (keepTop)
				v.m_topRow = Math.Max(0, Math.Min(pos.TopRow, Math.Max(0, v.MaxRows - 1)));
			Invalidate();
		}
	}
}
