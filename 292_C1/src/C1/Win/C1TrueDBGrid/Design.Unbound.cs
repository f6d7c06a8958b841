// The grid's members that the design assembly's value list editor (ValueListCtl, a grid of unbound value items) and
// the Excel export call, standing in no part: written from those callers. The events are raised through the frame's
// On... hooks (131's Frame_cs), which the frame's Notify... methods call.
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid
{
	public delegate void FetchSellaRexEventHandler(object sender, FetchSellaRexEventArgs e);
	public delegate void RowColChangeEventHandler(object sender, RowColChangeEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

	/// <summary>Where the current row stands with respect to adding a new row.</summary>
	public enum AddNewModeEnum
	{
		/// <summary>The current row is a row of the list.</summary>
		NoAddNew,
		/// <summary>The current row is the add-new row after the last.</summary>
		AddNewCurrent,
		/// <summary>A new row has been started and is not written yet.</summary>
		AddNewPending
	}

	public partial class C1TrueDBGrid
	{
		/// <summary>Raised when a cell's text is to be formatted (a column whose NumberFormat is FormatText Event).</summary>
		public event FormatTextEventHandler FormatText;
		/// <summary>Raised when a cell's button is clicked.</summary>
		public event ColEventHandler ButtonClick;
		/// <summary>Raised after rows were deleted.</summary>
		public event EventHandler AfterDelete;
		/// <summary>Raised for a cell's style when its column fetches styles.</summary>
		public event FetchSellaRexEventHandler FetchSellaRex;
		/// <summary>Raised when the current row or column changed.</summary>
		public event RowColChangeEventHandler RowColChange;
		/// <summary>Raised when writing a value failed; Handled keeps the exception from being thrown.</summary>
		public event ErrorEventHandler Error;

		protected override void OnFormatText(FormatTextEventArgs e) { FormatText?.Invoke(this, e); }
		protected override void OnButtonClick(ColEventArgs e) { ButtonClick?.Invoke(this, e); }
		protected override void OnAfterDelete(EventArgs e) { AfterDelete?.Invoke(this, e); }
		protected override void OnFetchSellaRex(FetchSellaRexEventArgs e) { FetchSellaRex?.Invoke(this, e); }
		protected override void OnRowColChange(RowColChangeEventArgs e) { RowColChange?.Invoke(this, e); }
		protected override void OnError(ErrorEventArgs e) { Error?.Invoke(this, e); }

		/// <summary>Whether the last column of each split takes the splits' free width.</summary>
		[DefaultValue(false)]
		public bool ExtendRightColumn
		{
			get { return m_views.CurrentView.m_extendRightCol; }
			set
			{
				foreach (Split split in m_splits)
					split.m_extendRightCol = value;
				m_views.OnSizeChanged();
				Invalidate();
			}
		}
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	public abstract partial class Frame
	{
		private int m_updateCount;

		/// <summary>
		/// Binds the grid again: a bound grid to its data source (keeping its columns); an unbound grid gets a new
		/// table of unbound rows, with a text column for each of its columns.
		/// </summary>
		public void SetDataBinding()
		{
			if (IsBoundMode)
			{
				SetDataBinding(m_data, m_displayBindingMember.BindingMember, true);
				return;
			}
			if (_unboundDS != null)
			{
				_unboundDS = null;
				SetDataSource(null, new BindingMemberInfo(string.Empty), true);
			}
			AddRows(1);
			_unboundDS.Rows.Clear();
		}

		/// <summary>Deletes the rows from start up to (not including) end.</summary>
		public void Delete(int start, int end)
		{
			if (m_currencyManager == null || end <= start)
				return;
			System.Collections.IList list = m_currencyManager.List;
			for (int r = Math.Min(end, list.Count) - 1; r >= Math.Max(start, 0); r--)
				list.RemoveAt(r);
			NotifyAfterDelete(EventArgs.Empty);
			Invalidate();
		}

		/// <summary>A cell's value by row and column index; a value that can't be written raises Error.</summary>
		public object this[int row, int col]
		{
			get { return GetData(row, m_gridColumns[col]); }
			set
			{
				try
				{
					SetData(row, m_gridColumns[col], value);
				}
				catch (Exception x)
				{
					ErrorEventArgs e = new ErrorEventArgs(x);
					NotifyError(e);
					if (!e.Handled)
						throw;
				}
			}
		}

		/// <summary>Whether the current cell is being edited; setting it starts or ends (writing) the edit.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool EditActive
		{
			get { return m_views.CurrentView != null && m_views.CurrentView.m_editActive; }
			set
			{
				View v = m_views.CurrentView;
				if (v == null || value == v.m_editActive)
					return;
				if (value)
					v.BeginEdit('\0', true, true);
				else
					v.ExitEdit(true, true);
			}
		}

		/// <summary>Where the current row stands with respect to adding a row.</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AddNewModeEnum AddNewMode
		{
			get
			{
				View v = m_views.CurrentView;
				if (v == null || !AllowAddNew)
					return AddNewModeEnum.NoAddNew;
				DataRowView drv = RowItem(v.m_currentRow) as DataRowView;
				if (drv != null && drv.IsNew)
					return AddNewModeEnum.AddNewPending;
				return v.m_currentRow >= getMaxRows() ? AddNewModeEnum.AddNewCurrent : AddNewModeEnum.NoAddNew;
			}
		}

		/// <summary>Repaints the current row.</summary>
		public void RefreshRow()
		{
			if (m_views.CurrentView != null)
				m_views.RefreshVisibleRow(m_views.CurrentView.m_currentRow);
		}

		/// <summary>Drops the current cell's unwritten edit and shows the current row's data again.</summary>
		public void RefetchRow()
		{
			View v = m_views.CurrentView;
			if (v != null && v.m_editActive)
				v.ExitEdit(false, true);
			m_curCellModified = null;
			RefreshRow();
		}

		/// <summary>The columns' default width (a new column's, and the one an exported sheet takes).</summary>
		[DefaultValue(0)]
		public int DefColWidth
		{
			get { return m_defColWidth; }
			set { m_defColWidth = value; }
		}

		/// <summary>Holds the grid's layout and painting until EndUpdate (calls nest).</summary>
		public void BeginUpdate()
		{
			if (m_updateCount++ == 0)
				SuspendLayout();
		}

		/// <summary>Ends an update: the last one lays the splits out and repaints.</summary>
		public void EndUpdate()
		{
			if (m_updateCount == 0 || --m_updateCount > 0)
				return;
			ResumeLayout(false);
			m_views.OnSizeChanged();
			Invalidate();
		}
	}
}
