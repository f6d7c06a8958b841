// The split matrix's layout members, which stand in no part for the grid (104's list has them: C1ListBase's
// Insert/RemoveHorizontalSplit and Insert/RemoveVerticalSplit, Split.SplitSize/SplitSizeMode, ViewList's
// InsertHorzView/SetHorzWidth/SetSplitSize): written after them for the grid's split matrix (SplitCollection's
// Splits[row, col], RowCount, ColCount; 131's Frame sizes split rows through ViewList.InsertVertView/SetVertHeight).
// As in the list, a horizontal split is a split column: splits side by side, each with its own columns and
// horizontal scroll position, sharing the rows; a vertical split is a split row, stacked.
using System;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public partial class View
	{
		/// <summary>The split's size: a share (Scalable), pixels (Exact) or a number of columns (NumberOfColumns).</summary>
		internal int _splitSize = 1;
		internal SizeModeEnum _splitSizeMode = SizeModeEnum.Scalable;

		/// <summary>The width of the first n visible columns, with the record selectors.</summary>
		internal int WidthOfColumns(int n)
		{
			int w = StatusWidth + GetLeftStartPos();
			for (int i = 0; i < MaxCols && n > 0; i++)
				if (m_columns[i].Visible)
				{
					w += m_columns[i].Width + m_columns[i].ColumnDivider.Width;
					n--;
				}
			return w;
		}
	}
}

namespace C1.Win.C1TrueDBGrid
{
	public partial class Split
	{
		/// <summary>The split's size, read by its SplitSizeMode: a share of the grid's width, pixels or columns.</summary>
		[DefaultValue(1)]
		public int SplitSize
		{
			get { return _splitSize; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				SetSplitSize(value, _splitSizeMode);
			}
		}

		/// <summary>How SplitSize sizes the split: Scalable, Exact or NumberOfColumns.</summary>
		[DefaultValue(SizeModeEnum.Scalable)]
		public SizeModeEnum SplitSizeMode
		{
			get { return _splitSizeMode; }
			set { SetSplitSize(_splitSize, value); }
		}

		private void SetSplitSize(int size, SizeModeEnum mode)
		{
			if (m_owner == null || m_owner.m_views == null || m_owner.m_splits.IndexOf(this) < 0)
			{
				_splitSize = size;
				_splitSizeMode = mode;
				return;
			}
			m_owner.m_views.SetSplitSize(this, size, mode);
			m_owner.Invalidate();
		}
	}

	public partial class C1TrueDBGrid
	{
		/// <summary>Adds a split column at idx: a split beside the others, with its own columns and scroll position.</summary>
		public void InsertHorizontalSplit(int idx)
		{
			if (idx < 0 || idx > m_splits.ColCount)
				throw new ArgumentOutOfRangeException("idx");
			m_views.InsertHorzView(idx);
			// the new split starts as wide as the others: every Scalable split an equal share
			foreach (View v in m_splits)
				if (v._splitSizeMode == SizeModeEnum.Scalable)
					v._splitSize = 1;
			RelayoutSplits();
		}

		/// <summary>Removes the split column at idx; the last one stays.</summary>
		public void RemoveHorizontalSplit(int idx)
		{
			if (m_splits.ColCount == 1)
				throw new InvalidOperationException(C1Localizer.GetString("The last horizontal split can not be removed."));
			if (idx < 0 || idx >= m_splits.ColCount)
				throw new ArgumentOutOfRangeException("idx");
			m_views.RemoveHorzView(idx);
			// a single split column fills the grid again
			if (m_splits.ColCount == 1)
				foreach (View v in m_splits)
				{
					v._splitSize = 1;
					v._splitSizeMode = SizeModeEnum.Scalable;
				}
			RelayoutSplits();
		}

		/// <summary>Adds a split row at idx (after the row before it), the rows' height shared evenly.</summary>
		public void InsertVerticalSplit(int idx)
		{
			if (idx < 0 || idx > m_splits.RowCount)
				throw new ArgumentOutOfRangeException("idx");
			// ViewList inserts a copy of a row after the one it is given
			if (idx == 0)
			{
				m_views.InsertVertView(0);
				for (int j = 0; j < m_splits.ColCount; j++)
				{
					View moved = m_splits.GetBaseView(1, j);
					m_splits.RemoveAt(m_splits.ColCount + j);
					m_splits.Insert(j, moved);
				}
			}
			else
				m_views.InsertVertView(idx - 1);
			ShareRowHeights();
		}

		/// <summary>Removes the split row at idx; the last one stays.</summary>
		public void RemoveVerticalSplit(int idx)
		{
			if (m_splits.RowCount == 1)
				throw new InvalidOperationException(C1Localizer.GetString("The last vertical split can not be removed."));
			if (idx < 0 || idx >= m_splits.RowCount)
				throw new ArgumentOutOfRangeException("idx");
			m_views.RemoveVertView(idx);
			ShareRowHeights();
		}

		/// <summary>The data area's height shared evenly among the split rows (less the gaps), the last taking the rest.</summary>
		private void ShareRowHeights()
		{
			int rows = m_splits.RowCount, each = (m_dataRect.Height - (rows - 1) * ViewList.BorderThickness) / rows;
			for (int i = 0; i < rows; i++)
				m_views.SetVertHeight(i, i == rows - 1 ? m_dataRect.Height - (rows - 1) * (each + ViewList.BorderThickness) : each);
			RelayoutSplits();
		}

		private void RelayoutSplits()
		{
			m_views.AllowHorzSplit = m_allowHorzSplit;
			m_views.AllowVertSplit = m_allowVertSplit;
			m_views.AdjustViewWidths();
			m_views.ComputeViewSize(m_dataRect);
			m_views.OnSizeChanged();
			Invalidate();
		}
	}
}
