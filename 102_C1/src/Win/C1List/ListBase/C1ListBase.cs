using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Globalization;
using C1.Util.Localization;
using C1.Win.C1List.Design;
using C1.Win.C1List.Util;

namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Represents an ArrayList represented by a grid.
	/// </summary>
	public abstract class C1ListBase : Frame
	{
		private IContainer components;

		private const int DEFAULT_CELLTIPS_DELAY = 500;

		internal GridLines m_rowSubDivider;
		internal bool m_valueTranslate;
		internal bool m_isFromCombo;
		internal DataModeEnum m_dataMode;
		internal DataTable m_dataTable;
		internal DataViewEnum m_dataView;
		internal object m_selectedValue;
		private bool _selIndexSetting;
		private bool _selChanged;

		internal bool m_RowTracking = true;
		internal int m_DisplayRows = -1;
		internal string m_displayMember = string.Empty;
		internal string m_valueMember = string.Empty;
		internal int m_willbeIndex = -1;
		internal char m_addItemSeparator = ';';

		#region Events
		private static readonly Object EVENT_HeadClick = new Object();
		private static readonly Object EVENT_FootClick = new Object();
		private static readonly Object EVENT_ColResize = new Object();
		private static readonly Object EVENT_RowResize = new Object();
		private static readonly Object EVENT_ColMove = new Object();
		private static readonly Object EVENT_ColSel = new Object();
		private static readonly Object EVENT_Scroll = new Object();
		private static readonly Object EVENT_RowChange = new Object();
		private static readonly Object EVENT_RowColChange = new Object();
		private static readonly Object EVENT_TopIndexChange = new Object();
		private static readonly Object EVENT_LeftColChange = new Object();
		private static readonly Object EVENT_SelChange = new Object();
		private static readonly Object EVENT_SplitChange = new Object();
		private static readonly Object EVENT_SplitRemoved = new Object();
		private static readonly Object EVENT_DataSourceChanged = new Object();
		private static readonly Object EVENT_FetchRowStyle = new Object();
		private static readonly Object EVENT_UnboundColumnFetch = new Object();
		private static readonly Object EVENT_FetchSellaRex = new Object();
		private static readonly Object EVENT_FormatText = new Object();
		private static readonly Object EVENT_OnError = new Object();
		private static readonly Object EVENT_OwnerDrawCell = new Object();
		private static readonly Object EVENT_LayoutReady = new Object();
		private static readonly Object EVENT_FetchScrollTips = new Object();
		private static readonly Object EVENT_FetchCellTips = new Object();
		private static readonly Object EVENT_AfterSort = new Object();

		internal static readonly object EVENT_DisplayMemberChanged = new object();
		internal static readonly object EVENT_ValueMemberChanged = new object();
		internal static readonly object EVENT_SelectedValueChanged = new object();

		// needed for Reset
		internal EventHandler _reset;


		//properly fire selchange and rowchange envets -- it is needed for combobox
		internal void FireRowChangeEvent()
		{
			EventArgs e = new EventArgs();
			OnRowChange(e);
		}
		internal bool FireSelChangeEvent()
		{
			CancelEventArgs e = new CancelEventArgs();
			OnSelChange(e);
			if (e.Cancel == true)
				return false;
			return true;
		}

		internal bool FireSelChangeEvent(int index)
		{
			m_willbeIndex = index;
			bool retVal = FireSelChangeEvent();
			if(!retVal)m_willbeIndex = -1;
			return retVal;
		}

		/// <summary>
		/// Initializes a new instance of the list base.
		/// </summary>
		protected C1ListBase()
		{
			m_dataTable = new DataTable();
			m_dataMode = DataModeEnum.Normal;
			RowDivider.Style = LineStyleEnum.None;
			m_rowDivider.LineChanged += new GridLines.LineStyleEventHandler(RowDividerChanged);
			m_rowSubDivider = new GridLines(m_rowDivider);
			m_deadAreaBackColor = SystemColors.ControlDark;
			if (Splits[0] != null && DisplayMember != string.Empty && Splits[0].DisplayColumns.Count > 0)
			{
				Splits[0].DisplayColumns[DisplayMember].Style.BackColor = SystemColors.Info;
			}
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			m_rowDivider.LineChanged -= new GridLines.LineStyleEventHandler(RowDividerChanged);
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		[C1Description("Signals the object that initialization is complete.")]
		public override void EndInit()
		{
			base.EndInit();
			if (m_IntegralHeight)
			{
				ReCalculateSize();
			}
			if (SpringMode)
			{
				foreach (View v in m_splits)
				{
					v.CalcSpringColumnRatio();
				}
			}
			SynzentaToer();
		}

		internal override View CreateView()
		{
			return new ListBaseView((Frame)this);
		}

		internal override View CreateView(View other)
		{
			View view = new ListBaseView(other);
			return view;
		}

		/// <summary>
		/// Initializes the styles of the list.
		/// </summary>
		protected override void InitializeStyles()
		{
			base.InitializeStyles();
		}

		internal override void OnCreated()
		{
			if (m_data == null && IsDesignMode())
			{
				C1DataColumn column = new C1DataColumn();
				column.Ordinal = 0;
				m_gridColumns.Add(column);
				column = new C1DataColumn();
				column.Ordinal = 1;
				m_gridColumns.Add(column);
			}
			base.OnCreated();
		}

		internal override void OnCurrentPositionChanged(int newpos)
		{
			if (SelectedIndex != newpos)
			{
				SelectedIndex = newpos;
			}
			base.OnCurrentPositionChanged(newpos);
		}

		/// <summary>
		/// Sets the data source of the list.
		/// </summary>
		protected override void SetDataSource(object datasource, BindingMemberInfo newDisplayMember, bool force)
		{
			base.SetDataSource(datasource, newDisplayMember, force);
			SynzentaToer();
		}

		internal void SynzentaToer()
		{
		}

		#region Event handlers
		/// <summary>
		/// Adds an event handler to the ColHeadClick event.
		/// </summary>
		[C1Description("Fires when the headers of the control is clicked.")]
		public event ColEventHandler ColHeadClick
		{
			add { Events.AddHandler(EVENT_HeadClick, value); }
			remove { Events.RemoveHandler(EVENT_HeadClick, value); }
		}
		/// <summary>
		/// Raises the ColHeadClick event.
		/// </summary>
		protected override void OnHeadClick(ColEventArgs e)
		{
			FireColEvent(EVENT_HeadClick, e);
		}
		/// <summary>
		/// Adds an event handler to the ColFootClick event.
		/// </summary>
		[C1Description("Fires when the footer of the control is clicked.")]
		public event ColEventHandler ColFootClick
		{
			add { Events.AddHandler(EVENT_FootClick, value); }
			remove { Events.RemoveHandler(EVENT_FootClick, value); }
		}
		/// <summary>
		/// Raises the ColFootClick event.
		/// </summary>
		protected override void OnFootClick(ColEventArgs e)
		{
			FireColEvent(EVENT_FootClick, e);
		}
		/// <summary>
		/// Adds an event handler to the ColMove event.
		/// </summary>
		[C1Description("Fires when the user has finished moving the selected columns.")]
		public event ColMoveEventHandler ColMove
		{
			add { Events.AddHandler(EVENT_ColMove, value); }
			remove { Events.RemoveHandler(EVENT_ColMove, value); }
		}
		/// <summary>
		/// Raises the ColMove event.
		/// </summary>
		protected override void OnColMove(ColMoveEventArgs e)
		{
			ColMoveEventHandler handler = (ColMoveEventHandler)Events[EVENT_ColMove];
			if (handler != null) handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the ColSelected event.
		/// </summary>
		[C1Description("Fires when a column is selected.")]
		public event ColEventHandler ColSelected
		{
			add { Events.AddHandler(EVENT_ColSel, value); }
			remove { Events.RemoveHandler(EVENT_ColSel, value); }
		}
		/// <summary>
		/// Raises the ColSelected event.
		/// </summary>
		protected override void OnColSelected(ColEventArgs e)
		{
			ColEventHandler handler = (ColEventHandler)Events[EVENT_ColSel];
			if (handler != null) 
				handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the ColResize event.
		/// </summary>
		[C1Description("Fires after the user has finished resizing a column.")]
		public event ColResizeEventHandler ColResize
		{
			add { Events.AddHandler(EVENT_ColResize, value); }
			remove { Events.RemoveHandler(EVENT_ColResize, value); }
		}
		/// <summary>
		/// Raises the ColResize event.
		/// </summary>
		protected override void OnColResize(ColResizeEventArgs e)
		{
			ColResizeEventHandler handler = (ColResizeEventHandler)Events[EVENT_ColResize];
			if (handler != null) 
				handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the RowResize event.
		/// </summary>
		[C1Description("Fires when the user has finished resizing a list row.")]
		public event CancelEventHandler RowResize
		{
			add { Events.AddHandler(EVENT_RowResize, value); }
			remove { Events.RemoveHandler(EVENT_RowResize, value); }
		}
		/// <summary>
		/// Raises the RowResize event.
		/// </summary>
		protected override void OnRowResize(CancelEventArgs e)
		{
			FireCancelEvent(EVENT_RowResize, e);
		}
		/// <summary>
		/// Adds an event handler to the Scroll event.
		/// </summary>
		[C1Description("Fires when the user scrolls the list horizontally or vertically using the scroll bars.")]
		public event CancelEventHandler OnScroll
		{
			add { Events.AddHandler(EVENT_Scroll, value); }
			remove { Events.RemoveHandler(EVENT_Scroll, value); }
		}
		/// <summary>
		/// Raises the Scroll event.
		/// </summary>
		protected override void OnScroll1(CancelEventArgs e)
		{
			FireCancelEvent(EVENT_Scroll, e);
		}
		/// <summary>
		/// Adds an event handler to the RowChage event.
		/// </summary>
		[C1Description("Fires when the user changes a row in the list.")]
		public event EventHandler RowChange
		{
			add { Events.AddHandler(EVENT_RowChange, value); }
			remove { Events.RemoveHandler(EVENT_RowChange, value); }
		}
		/// <summary>
		/// Raises the RowChange event.
		/// </summary>
		protected virtual void OnRowChange(EventArgs e)
		{
			FireEvent(EVENT_RowChange, e);
		}

		internal event RowColChangeEventHandler RowColChange
		{
			add { Events.AddHandler(EVENT_RowColChange, value); }
			remove { Events.RemoveHandler(EVENT_RowColChange, value); }
		}
		protected override void OnRowColChange(RowColChangeEventArgs e)
		{
			RowColChangeEventHandler handler = (RowColChangeEventHandler) Events[EVENT_RowColChange];
			if (handler != null) handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the TopIndexChange event.
		/// </summary>
		[C1Description("Fires when the first displayed row of a control or split is changed.")]
		public event SplitEventHandler TopIndexChange
		{
			add { Events.AddHandler(EVENT_TopIndexChange, value); }
			remove { Events.RemoveHandler(EVENT_TopIndexChange, value); }
		}
		/// <summary>
		/// Raises the TopIndexChange event.
		/// </summary>
		protected override void OnTopIndexChange(SplitEventArgs e)
		{
			SplitEventHandler handler = (SplitEventHandler)Events[EVENT_TopIndexChange];
			if (handler != null) 
				handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the LeftColChange event.
		/// </summary>
		[C1Description("Fires when the first visible column of a list or split is changed.")]
		public event SplitEventHandler LeftColChange
		{
			add { Events.AddHandler(EVENT_LeftColChange, value); }
			remove { Events.RemoveHandler(EVENT_LeftColChange, value); }
		}
		/// <summary>
		/// Raises the LeftColChange event.
		/// </summary>
		protected override void OnLeftColChange(SplitEventArgs e)
		{
			SplitEventHandler handler = (SplitEventHandler)Events[EVENT_LeftColChange];
			if (handler != null) 
				handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the SelChange event.
		/// </summary>
		[C1Description("Fires when the user selects a different range of rows or columns.")]
		public event CancelEventHandler SelChange
		{
			add { Events.AddHandler(EVENT_SelChange, value); }
			remove { Events.RemoveHandler(EVENT_SelChange, value); }
		}
		/// <summary>
		/// Raises the SelChange event.
		/// </summary>
		protected override void OnSelChange(CancelEventArgs e)
		{
			FireCancelEvent( EVENT_SelChange, e );
		}
		/// <summary>
		/// Adds an event handler to the SplitChange event.
		/// </summary>
		[C1Description("Occurs whenever a Split changes focus.")]
		public event EventHandler SplitChange
		{
			add { Events.AddHandler(EVENT_SplitChange, value); }
			remove { Events.RemoveHandler(EVENT_SplitChange, value); }
		}
		/// <summary>
		/// Raises the SplitChange event.
		/// </summary>
		protected override void OnSplitChange(EventArgs e)
		{
			FireEvent( EVENT_SplitChange, e );
		}
		/// <summary>
		/// Adds an event handler to the SplitRemoved event.
		/// </summary>
		[C1Description("Occurs whenever horizontal or vertical splits are removed.")]
		public event EventHandler SplitRemoved
		{
			add { Events.AddHandler(EVENT_SplitRemoved, value); }
			remove { Events.RemoveHandler(EVENT_SplitRemoved, value); }
		}
		/// <summary>
		/// Raises the SplitRemoved event.
		/// </summary>
		protected override void OnSplitRemoved(EventArgs e)
		{
			FireEvent( EVENT_SplitRemoved, e );
		}
		/// <summary>
		/// Occurs when the DisplayMember property changes.
		/// </summary>
		[C1Description("Occurs when the DisplayMember property changes.")]
		public event EventHandler DisplayMemberChanged
		{
			add { Events.AddHandler(EVENT_DisplayMemberChanged, value); }
			remove { Events.RemoveHandler(EVENT_DisplayMemberChanged, value); }
		}
		/// <summary>
		/// Raises the DisplayMemberChanged event.
		/// </summary>
		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			FireEvent( EVENT_DisplayMemberChanged, e );
		}
		/// <summary>
		/// Adds an event handler to the DataSourceChanged event.
		/// </summary>
		[C1Description("Fires when a bound data source is changed or requeried.")]
		public event EventHandler DataSourceChanged
		{
			add { Events.AddHandler(EVENT_DataSourceChanged, value); }
			remove { Events.RemoveHandler(EVENT_DataSourceChanged, value); }
		}
		/// <summary>
		/// Raises the DataSourceChanged event.
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			FireEvent( EVENT_DataSourceChanged, e );
		}
		 /// <summary>
		 /// Occurs when the ValueMember property changes.
		 /// </summary>
		[C1Description("Occurs when the ValueMember property changes.")]
		public event EventHandler ValueMemberChanged
		{
			add { Events.AddHandler(EVENT_ValueMemberChanged, value); }
			remove { Events.RemoveHandler(EVENT_ValueMemberChanged, value); }
		}
		/// <summary>
		/// Raises the ValueMemberChanged event.
		/// </summary>
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			FireEvent( EVENT_ValueMemberChanged, e );
		}
		/// <summary>
		/// Occurs when the SelectedValue property changes.
		/// </summary>
		[C1Description("Occurs when the SelectedValue property changes.")]
		public event EventHandler SelectedValueChanged
		{
			add
			{
				Events.AddHandler(EVENT_SelectedValueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_SelectedValueChanged, value);
			}
		}

		/// <summary>
		/// Raises the SelectedValueChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			FireEvent(EVENT_SelectedValueChanged, e);
		}

		private void PatchEvents()
		{
			m_willbeIndex = -1;
			FireSelChangeEvent();
			FireRowChangeEvent();
			if (this.ValueMember.Trim() != string.Empty)
			{
				EventArgs e = new EventArgs();
				OnSelectedValueChanged(e);
			}
		}

		/// <summary>
		/// Adds an event handler to the FetchRowStyle event.
		/// </summary>
		[C1Description("Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
		public event FetchRowStyleEventHandler FetchRowStyle
		{
			add { Events.AddHandler(EVENT_FetchRowStyle, value); }
			remove { Events.RemoveHandler(EVENT_FetchRowStyle, value); }
		}
		/// <summary>
		/// Raises the FetchRowStyle event.
		/// </summary>
		protected override void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			FetchRowStyleEventHandler handler = (FetchRowStyleEventHandler)Events[EVENT_FetchRowStyle];
			if (handler != null) handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the UnboundColumnFetch event.
		/// </summary>
		[C1Description("Fires when the control needs to display the value of a cell in an unbound column.")]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch
		{
			add { Events.AddHandler(EVENT_UnboundColumnFetch, value); }
			remove { Events.RemoveHandler(EVENT_UnboundColumnFetch, value); }
		}
		/// <summary>
		/// Raises the UnboundColumnFetch event.
		/// </summary>
		protected override void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			UnboundColumnFetchEventHandler handler = (UnboundColumnFetchEventHandler)Events[EVENT_UnboundColumnFetch];
			if (handler != null) handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the FetchSellaRex event.
		/// </summary>
		[C1Description("Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
		public event FetchSellaRexEventHandler FetchSellaRex
		{
			add { Events.AddHandler(EVENT_FetchSellaRex, value); }
			remove { Events.RemoveHandler(EVENT_FetchSellaRex, value); }
		}
		/// <summary>
		/// Raises the FetchSellaRex event.
		/// </summary>
		protected override void OnFetchSellaRex(FetchSellaRexEventArgs e)
		{
			FetchSellaRexEventHandler handler = (FetchSellaRexEventHandler)Events[EVENT_FetchSellaRex];
			if (handler != null) 
				handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the FetchCellTips event.
		/// </summary>
		[C1Description("Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
		public event FetchCellTipsEventHandler FetchCellTips
		{
			add { Events.AddHandler(EVENT_FetchCellTips, value); }
			remove { Events.RemoveHandler(EVENT_FetchCellTips, value); }
		}
		/// <summary>
		/// Raises the FetchCellTips event.
		/// </summary>
		protected override void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			FetchCellTipsEventHandler handler = (FetchCellTipsEventHandler)Events[EVENT_FetchCellTips];
			if (handler != null) 
				handler(this, e);
		}

		private void RowDividerChanged(object sender, EventArgs e)
		{
			Color color = m_rowSubDivider.Color;
			m_rowSubDivider = new GridLines(m_rowDivider);
			m_rowSubDivider.Color = color;
			m_views.OnSizeChanged();
			Invalidate();
		}

		internal void ReCalculateSize()
		{
			if (IntegralHeight == false) return;

			int clientHeight = this.ClientRectangle.Height;
		
			if(_caption.Length > 0)
			{
				clientHeight -= this.m_CaptionHeight;
			}
			if (m_views.CurrentView._strCaption.Length > 0)
			{
				clientHeight -= m_views.CurrentView._nCaptionHeight;
			}
			if(_bShowColHeaders)
			{
				clientHeight -= m_views.CurrentView._nColHeaderHeight;
			}
			if(m_columnFooters)
			{
				clientHeight -= m_views.CurrentView._nColFooterHeight;
			}
			if(m_views.CurrentView.m_horzSB.Visible)
			{
				clientHeight -= m_views.CurrentView.m_horzSB.Height;
			}
			int visibleRowCount = GetVisibleRowCount();
			int heightPerLine = this._rowHeight + this.RowDivider.Width;
			int newViewHeight = heightPerLine * visibleRowCount;

			if (visibleRowCount <= 1)
				return;

			// make the rows disappear
			int heightDiff = newViewHeight - clientHeight;

			if (heightDiff < 0) 
				heightDiff = -heightDiff;
		
			this.Size = new Size(this.Size.Width, this.Size.Height - heightDiff);

			Invalidate();
		}

		/// <summary>
		/// Adds an event handler to the FormatText event.
		/// </summary>
		[C1Description("Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]
		public event FormatTextEventHandler FormatText
		{
			add { Events.AddHandler(EVENT_FormatText, value); }
			remove { Events.RemoveHandler(EVENT_FormatText, value); }
		}
		/// <summary>
		/// Raises the FormatText event.
		/// </summary>
		protected override void OnFormatText(FormatTextEventArgs e)
		{
			FormatTextEventHandler handler = (FormatTextEventHandler)Events[EVENT_FormatText];
			if (handler != null) 
				handler(this, e);
		}
		/// <summary>
		/// Adds an event handler to the Error event.
		/// </summary>
		[C1Description("Fires when a data access error occurs.")]
		public event ErrorEventHandler Error
		{
			add { Events.AddHandler(EVENT_OnError, value); }
			remove { Events.RemoveHandler(EVENT_OnError, value); }
		}
		/// <summary>
		/// Raises the Error event.
		/// </summary>
		protected override void OnError(ErrorEventArgs e)
		{
			ErrorEventHandler handler = (ErrorEventHandler)Events[EVENT_OnError];
			if (handler != null) 
				handler(this, e);

			if (!e.Handled)
			{
				m_inError = true;
                MessageBox.Show(e.Exception.Message, "C1List", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				m_inError = false;
			}
		}
		/// <summary>
		/// Adds an event handler to the OwnerDrawCell event.
		/// </summary>
		[C1Description("Fires just before the cell is to be painted when the column's OwnerDraw is true.")]
		public event OwnerDrawCellEventHandler OwnerDrawCell
		{
			add { Events.AddHandler(EVENT_OwnerDrawCell, value); }
			remove { Events.RemoveHandler(EVENT_OwnerDrawCell, value); }
		}
		/// <summary>
		/// Raises the OwnerDrawCell event.
		/// </summary>
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			OwnerDrawCellEventHandler handler = (OwnerDrawCellEventHandler)Events[EVENT_OwnerDrawCell];
			if (handler != null) 
				handler(this, e);
		}

		/// <summary>
		/// Adds an event handler to the LayoutReady event.
		/// </summary>
		[C1Description("Fires when asynchronous downloading of a control layout file has been completed.")]
		public event EventHandler LayoutReady
		{
			add { Events.AddHandler(EVENT_LayoutReady, value); }
			remove { Events.RemoveHandler(EVENT_LayoutReady, value); }
		}
		/// <summary>
		/// Raises the LayoutReady event.
		/// </summary>
		protected override void OnLayoutReady(EventArgs e)
		{
			FireEvent( EVENT_LayoutReady, e );
		}

		/// <summary>
		/// Adds an event handler to the FetchScrollTips event.
		/// </summary>
		[C1Description("Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
		public event FetchScrollTipsEventHandler FetchScrollTips
		{
			add { Events.AddHandler(EVENT_FetchScrollTips, value); }
			remove { Events.RemoveHandler(EVENT_FetchScrollTips, value); }
		}
		/// <summary>
		/// Raises the FetchScrollTips event.
		/// </summary>
		protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			FetchScrollTipsEventHandler handler = (FetchScrollTipsEventHandler)Events[EVENT_FetchScrollTips];
			if (handler != null) 
				handler(this, e);
		}
		#endregion
		#endregion

		#region Infrastructure
		private int GetViewRowCount()
		{
			int rows = 0;
			foreach(Split s in m_splits)
			{
				if (s.m_rows.Count > rows)
					rows = s.m_rows.Count;
			}
			return rows;
		}

		internal int GetRowSelected(int bookmark)
		{
			int selectedRows = this.SelectedIndices.Count;
			if (selectedRows == 0)
				return -1;
			
			int rowSelected = -1;
			for (int i = 0; i < selectedRows; i++)
			{
				if (bookmark == this.SelectedIndices[i])
				{
					rowSelected = i;
					break;
				}
			}
			return rowSelected;
		}

		internal bool IsSelected(int bookmark)
		{
			int selectedRows = this.SelectedIndices.Count;
			if (selectedRows == 0)
				return false;
			
			return this.SelectedIndices.Contains(bookmark);
		}

		/// <summary>
		/// Checks whether the given row is selected.
		/// </summary>
		/// <param name="index">row index</param>
		/// <returns>true/false</returns>
		[C1Description("Checks whether the given row is selected.")]
		public bool GetSelected(int index)
		{
			return this.IsSelected(index);
		}
	
		/// <summary>
		/// Selects or unselects a row from the code.
		/// </summary>
		/// <param name="index">row index</param>
		/// <param name="value">true to select the row, false to unselect it</param>
		[C1Description("Selects or unselects a row from the code.")]
		public void SetSelected(int index, bool value)
		{
			if (m_selectionMode == SelectionModeEnum.None) return;
			if (value)
			{
				if (!IsSelected(index))
				{
					m_selRows.Add(index, true);					
				}
			}
			else
			{
				UnSelectBookmark(index);			
			}
		}

		/// <summary>
		/// Selects the row for the passed in bookmark.
		/// </summary>
		internal void SelectBookmark(int bookmark)
		{
			if (SelectedIndices.IndexOf(bookmark) == - 1)
			{
				SelectedIndices.Add(bookmark);
			}
		}

		/// <summary>
		/// Unselects the row for the bookmark passed in.
		/// </summary>
		internal void UnSelectBookmark(int bookmark)
		{
			int index = SelectedIndices.IndexOf(bookmark);
			if (index >= 0)
			{
				SelectedIndices.RemoveAt(index, true);
			}
		}

		/// <summary>
		/// Unselects all currently selected rows.
		/// </summary>
		internal void UnSelectAllBookmarks()
		{
			SelectedIndices.Clear();
		}

		internal void MoveToPosition(int oldRow, int newRow)
		{
			if (oldRow != newRow)
			{
				// Unselect current bookmark
				if (oldRow >= 0) 
				{
					UnSelectBookmark(oldRow);
				}

				SelectedIndex = newRow;
				if (SelectedIndex == oldRow)
				{
					SelectBookmark(oldRow);
				}
			}
		}

		internal void _recreateViews()
		{
			// going to recreate all the views and start
			// from scratch a little bit
			for(int row=0; row < m_splits.m_rowCount; row ++)
			{
				for(int col=0; col < m_splits.m_colCount; col ++)
				{
					View av = m_splits[row, col];
					View newView = null;
					switch(m_dataView)
					{
						case DataViewEnum.Normal:
							newView = new ListBoxView(av);
							break;
						case DataViewEnum.MultipleLines:
							newView = new MultipleLinesView(av);
							break;
					}
					newView.AllowHorizontalSplit = av.AllowHorizontalSplit;
					newView.AllowVerticalSplit = av.AllowVerticalSplit;

					av.Dispose(true);

					m_splits[row, col] = (Split) newView;
					if (m_views.CurrentView == av)
						m_views.SetCurrentView(newView);
				}
			}
			ClearSelections(true);
			m_views.OnSizeChanged();
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			SolidBrush brush = new SolidBrush(m_deadAreaBackColor);
			if(BackgroundImage == null)
			{
				e.Graphics.FillRectangle(brush, e.ClipRectangle);
			}
			brush.Dispose();
			base.OnPaint (e);
		}

		internal string GetMemberName(string st)
		{
			int ipos = st.LastIndexOf(".");
			if(ipos < 0)
			{
				return st.Trim();
			}
			return st.Substring(ipos + 1);
		}

		#region ** properties

		/// <summary>
		/// Specifies if a user is allowed to resize the rows in the list.
		/// </summary>
		[Browsable(false)]
		[C1Category("Behavior")]
		[C1Description("Specifies if a user is allowed to resize the rows in the list.")]
		[DefaultValue(RowSizingEnum.AllRows)]
		[Layout]
		public RowSizingEnum AllowRowSizing
		{
			get { return m_views.CurrentView._allowRowSizing; }
			set
			{
				if (value != this.AllowRowSizing)
				{
					foreach(Split s in m_splits)
					{
						s.AllowRowSizing = value;
					}
				}
			}
		}//end of AllowRowSizing

		/// <summary>
		/// Specifies if a user is allowed to create horizontal splits.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Specifies if a user is allowed to create horizontal splits.")]
		[DefaultValue(false)]
		[Layout]
		public bool AllowHorizontalSplit
		{
			get { return m_allowHorzSplit; }
			set
			{
				m_allowHorzSplit = value;
				m_views.AllowHorzSplit = value;
				if (this.DesignMode) SynzentaToer();
			}
		}

		/// <summary>
		/// Specifies if a user is allowed to create vertical splits.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Specifies if a user is allowed to create vertical splits.")]
		[DefaultValue(false)]
		[Layout]
		public bool AllowVerticalSplit
		{
			get { return m_allowVertSplit; }
			set
			{
				m_allowVertSplit = value;
				m_views.AllowVertSplit = value;
				if (this.DesignMode) SynzentaToer();
			}
		}

		/// <summary>
		/// Determines if a list or split displays odd-numbered rows in one style
		/// and even-numbered rows in another.
		/// </summary> 
		[C1Category("Appearance")]
		[C1Description("Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")]
		[DefaultValue(false)]
		[Layout]
		public bool AlternatingRows
		{
			get { return m_views.CurrentView._bAlternatingRows; }
			set
			{
				foreach(Split s in m_splits)
				{
					s.AlternatingRowStyle = value;
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Determines the separation string for columns when using the AddItem
		/// method.  
		/// </summary>
		[C1Category("Data")]
		[C1Description("Determines the separation string for columns when using the AddItem method in AddItem mode.")]
		public char AddItemSeparator
		{
			get
			{
				return m_addItemSeparator;
			}
			set
			{
				m_addItemSeparator = value;
			}
		}

		/// <summary>
		/// Enables/disables interactive column movement.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Enables/disables interactive column movement.")]
		[DefaultValue(true)]
		public bool AllowColMove
		{
			get { return m_views.CurrentView._bAllowColMove; }
			set
			{
				foreach(Split s in m_splits)
				{
					s.AllowColMove = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the bookmark identifying the current row in the 
		/// list.  
		/// </summary>
		[C1Description("Returns or sets the bookmark identifying the current row in the list.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Bookmark
		{
			get
			{
				if (m_currencyManager != null)
					return m_currencyManager.Position;			
				else return -1;
			}
			set
			{
				if (m_currencyManager != null)
				{
					m_currencyManager.Position = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of the
		/// caption area.  
		/// </summary>
		[C1Category("Styles")]
		[C1Description("Returns or sets the Style object that controls the appearance of the caption area.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style CaptionStyle
		{
			get
			{
				return m_styleCaption;
			}
			set
			{
				m_styleCaption = value;
			}
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when
		/// the cursor is idle.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Determines whether the list displays a pop-up text window when the cursor is idle.")]
		[DefaultValue(CellTipEnum.NoCellTips)]
		[Layout]
		public CellTipEnum CellTips
		{
			get { return m_cellTipType; }
			set
			{
				m_cellTipType = value;

				if(value != CellTipEnum.NoCellTips)
				{
					m_cellTipTimer.Stop();
					m_cellTipTimer.Start();
				}
				else
				{
					m_cellTipTimer.Stop();
				}
			}
		}

		/// <summary>
		/// Determines the amount of time before the cell tip window is displayed.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Determines the amount of time before the cell tip window is displayed.")]
		[DefaultValue(DEFAULT_CELLTIPS_DELAY)]
		[Layout]
		public int CellTipsDelay
		{
			get { return m_cellTipsDelay; }
			set
			{
				if(value != m_cellTipsDelay)
				{
					if(value <= 0)
						value = DEFAULT_CELLTIPS_DELAY;

					m_cellTipsDelay = value;
					m_cellTipTimer.Interval = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the width of the cell tip window.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Returns or sets the width of the cell tip window.")]
		[DefaultValue(0)]
		[Layout]
		public int CellTipsWidth
		{
			get
			{
				return m_cellTipWidth;
			}
			set
			{
				if (value < -1) 
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("Value should be greater than -1.")); 
				
				m_cellTipWidth = value;
			}
		}

		/// <summary>
		/// Returns or sets the column position of the current cell.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns or sets the column position of the current cell.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Col
		{
			get { return m_views.CurrentView.m_currentColumn; }
			set { m_views.CurrentView.setCurrentColumn(value); }
		}
		/// <summary>
		/// Specifies whether footers are displayed.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Specifies whether footers are displayed.")]
		[DefaultValue(false)]
		[Layout]
		public bool ColumnFooters
		{
			get { return m_columnFooters; }
			set
			{
				if (m_columnFooters != value)
				{
					m_columnFooters = value;
					foreach(View v in m_splits)
					{
						v._bShowColFooters = value;
					}
					m_views.OnSizeChanged();
					this.Invalidate();
				}
			}
		}
		/// <summary>
		/// Specifies whether headers are displayed.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Specifies whether headers are displayed.")]
		[DefaultValue(true)]
		[Layout]
		public bool ColumnHeaders
		{
			get { return this._bShowColHeaders; }
			set
			{
				if (this._bShowColHeaders != value)
				{
					foreach(View v in m_splits)
					{
						v._bShowColHeaders = value;
					}
					this._bShowColHeaders = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns or sets the height of the column headers.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Returns or sets the height of the column headers.")]
		public int ColumnCaptionHeight
		{
			get { return m_views.CurrentView._nColHeaderHeight; }
			set
			{
				if(value < 0)
					throw new ArgumentOutOfRangeException("Value can not be less than zero.");
				if (m_views.CurrentView._nColHeaderHeight != value)
				{
					if(value == 0)
					{
						m_views.CurrentView._nColHeaderHeight = m_views.CurrentView.m_styleCaption.Font.Height + 4;
					}
					else
					{
						m_views.CurrentView._nColHeaderHeight = value;
					}
					m_views.CurrentView.OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ColumnCaptionHeight property should be persisted.
		/// </summary>
		/// <returns>True if property should be persisted.</returns>
		protected virtual bool ShouldSerializeColumnCaptionHeight()
		{
			bool retVal = true;
			if(m_views.CurrentView.m_styleHeading != null && m_views.CurrentView.m_styleHeading.Font != null)
			{
				retVal = m_views.CurrentView._nColHeaderHeight != m_views.CurrentView.m_styleHeading.Font.Height + 4;
			}
			return retVal;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		protected virtual void ResetColumnCaptionHeight()
		{
			if(m_views.CurrentView.m_styleHeading != null && m_views.CurrentView.m_styleHeading.Font != null)
			{
				m_views.CurrentView._nColHeaderHeight = m_views.CurrentView.m_styleHeading.Font.Height + 4;
			}
		}

		/// <summary>
		/// Returns or sets the height of the column footers.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Returns or sets the height of the column footers.")]
		public int ColumnFooterHeight
		{
			get { return m_views.CurrentView._nColFooterHeight; }
			set
			{
				if(value < 0)
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("Value greater than or equal to zero is valid.")); 
				if (m_views.CurrentView._nColFooterHeight != value)
				{
					if(value == 0)
					{
						m_views.CurrentView._nColFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
					}
					else
					{
						m_views.CurrentView._nColFooterHeight = value;
					}					
					m_views.CurrentView.OnSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ColumnFooterHeight property should be persisted.
		/// </summary>
		/// <returns>True if property should be persisted.</returns>
		protected virtual bool ShouldSerializeColumnFooterHeight()
		{
			bool retVal = true;
			if(m_views.CurrentView.m_styleFooter != null && m_views.CurrentView.m_styleFooter.Font != null)
			{
				retVal = m_views.CurrentView._nColFooterHeight != m_views.CurrentView.m_styleFooter.Font.Height + 4;
			}
			return retVal;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		protected virtual void ResetColumnFooterHeight()
		{
			if(m_views.CurrentView.m_styleFooter != null && m_views.CurrentView.m_styleFooter.Font != null)
			{
				m_views.CurrentView._nColFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
			}
		}

		/// <summary>
		/// Returns a Collection of C1DataColumn objects.
		/// </summary>
		[C1Category("Data")]
		[C1Description("Returns a collection of C1DataColumn objects.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DataColumnCollection Columns
		{
			get { return m_gridColumns; }
		}

		/// <summary>
		/// Returns or sets the visibility of the current cell.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns or sets the visibility of the current cell.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Will be removed.")]
		public bool CurrentCellVisible
		{
			get { return  ((Split)m_views.CurrentView).CurrentCellVisible; }
			set 
			{
				if(value)
				{
					foreach(Split s in m_splits) s.CurrentCellVisible = true;
				}
			}
		}

		/// <summary>
		/// Specifies the normal or additem mode.
		/// </summary>
		///
		[C1Category("Data")]
		[C1Description("Specifies the normal or additem mode.")]
		[DefaultValue(DataModeEnum.Normal)]
		public DataModeEnum DataMode
		{
			get { return m_dataMode; }
			set
			{
				if(m_dataMode != value)
				{
					m_dataMode = value;
					if( value == DataModeEnum.Normal )
					{
						m_isBoundMode = true;
					}
					else
					{
						m_isBoundMode = false;
						// create default table:
						m_dataTable = new DataTable();
						SetDataSource(m_dataTable, new BindingMemberInfo(""), false);
					}
				}
			}
		}

		/// <summary>
		/// Returns or sets the method by which the list will display data.
		/// </summary>
		///
		[C1Category("Display")]
		[C1Description("Returns or sets the method by which the list will display data.")]
		[DefaultValue(DataViewEnum.Normal)]
		[Layout]
		public DataViewEnum DataView
		{
			get { return m_dataView; }
			set
			{
				if (m_dataView != value)
				{
					m_dataView = value;
					_recreateViews();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Controls the background color of the dead area in the list.
		/// </summary>
				[C1Category("Appearance")]
		[C1Description("Controls the background color of the dead area in the list.")]
		public Color DeadAreaBackColor
		{
			get
			{
				return m_deadAreaBackColor;
			}
			set
			{
				if( m_deadAreaBackColor != value )
				{
					m_deadAreaBackColor = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Specifies column width for auto-created columns.
		/// </summary>
		[C1Category("Data")]
		[C1Description("Specifies column width for auto-created columns.")]
		[DefaultValue(0)]
		[Layout]
		public int DefColWidth
		{
			get { return m_defColWidth; }
			set { m_defColWidth = value; }
		}

		/// <summary>
		/// Indicates which list column will be the destination after cell
		/// movement. 
		/// </summary>
		[Browsable(false)]
		[C1Description("Indicates which list column will be the destination after cell movement.")]
		[Obsolete("Will be removed.")]		
		public int DestinationCol
		{
			get { return m_destProps.Col; }
		}

		/// <summary>
		/// Indicates which list row will be the destination after cell
		/// movement. 
		/// </summary>
		[Browsable(false)]
		[C1Description("Indicates which list row will be the destination after cell movement.")]
		[Obsolete("Will be removed.")]
		public int DestinationRow
		{
			get { return m_destProps.Row; }
		}

		/// <summary>
		/// Indicates which list split will be the destination after cell
		/// movement. 
		/// </summary>
		[Browsable(false)]
		[C1Description("Indicates which list split will be the destination after cell movement.")]
		[Obsolete("Will be removed.")]
		public int DestinationSplit
		{
			get { return m_destProps.Split; }
		}

		/// <summary>
		/// Returns or sets a value that determines how the list displays rows
		/// below the last data row.  
		/// </summary>

		[C1Category("Display")]
		[C1Description("Returns or sets a value that determines how the list displays rows below the last data row.")]
		[DefaultValue(false)]
		[Layout]
		public bool EmptyRows
		{
			get { return m_emptyRows; }
			set
			{
				if (m_emptyRows != value)
				{
					m_emptyRows = value;
					Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an
		/// even-numbered row.
		/// </summary>
		
		[C1Category("Styles")]
		[C1Description("Returns or sets the Style object that controls the appearance of an even-numbered row.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style EvenRowStyle
		{
			get {
				m_isNotSetNormalStyle = true;
				return m_styleEvenRow;
			}
			set { m_styleEvenRow = value; }
		}

		/// <summary>
		/// True if text is right aligned instead of left aligned.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("When True, applies right to left text functionality.")]
		public new RightToLeft RightToLeft      
		{
			get	{
				return base.RightToLeft;
			}
			set	{
				base.RightToLeft = value;
				m_views.OnSizeChanged();
				Invalidate();

			}
		}

		/// <summary>
		/// Returns or sets whether the last column will extend to fill the dead
		/// area of the list.
		/// </summary>

		[C1Category("Display")]
		[C1Description("Returns or sets whether the last column will extend to fill the dead area of the list.")]
		[DefaultValue(false)]
		[Layout]
		public bool ExtendRightColumn
		{
			get
			{
				return m_views.CurrentView._bExtendRightCol;
			}
			set
			{
				foreach(View v in m_splits)
				{
					v._bExtendRightCol = value;
				}
				m_views.OnSizeChanged();
				Invalidate();
			}
		}

		/// <summary>
		/// Specifies whether the FetchRowStyle event will be fired.
		/// </summary>
		
		[C1Category("Behavior")]
		[C1Description("Specifies whether the FetchRowStyle event will be fired.")]
		[DefaultValue(false)]
		public bool FetchRowStyles
		{
			get { return m_views.CurrentView._bFetchRowStyle; }
			set
			{
				foreach(View v in m_splits)
				{
					v._bFetchRowStyle = value;
				}
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Returns or sets a value containing the bookmark for the first
		/// visible row in a list or split.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns or sets a value containing the bookmark for the first visible row in a list or split.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TopIndex
		{
			get
			{
				return  ((Split)m_views.CurrentView).FirstRow;
			}
			set
			{
				foreach(Split s in m_splits)
				{
					s.FirstRow = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the column width for each column in the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Returns or sets the column width for each column in the control.")]
		[DefaultValue( -1 )]
		public int ColumnWidth
		{
			get
			{
				if (this.Columns.Count == 0)
					return -1;
				else
				{
					if ((this.Splits.Count > 0) && (this.Splits[0] != null))
					{
						if (this.IsUniformColumnWidth())
						{	
							if ((this.FocusedSplit != null) && (this.FocusedSplit.DisplayColumns.Count > 0))
								return this.Splits[0].DisplayColumns[0].Width;
							else
								return -1;
						}
						else
							return -1;
					}
					else
						return -1;
				}
			}
			set
			{
				if (value < -1 || value > Int32.MaxValue / 2)
				{
					throw new System.ArgumentOutOfRangeException();
				}
				foreach (Split s in Splits)
				{
					foreach (C1DisplayColumn c in s.DisplayColumns)
					{
						c.Width = value;
					}
				}
			}
		}

		private bool IsUniformColumnWidth()
		{
			int width = -1;
			foreach (Split s in Splits)
			{
				foreach (C1DisplayColumn c in s.DisplayColumns)
				{
					if ((width != -1) && (width != c.Width))
						return false;
					width = c.Width;
				}
			}
			return true;
		}

		/// <summary>
		/// Determines the appearance of the list.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Determines the appearance of the list.")]
		[DefaultValue(FlatModeEnum.System)]
		[Layout]
		public FlatModeEnum FlatStyle
		{
			get { return m_flatMode; }
			set
			{
				if (m_flatMode != value) 
				{
					if (C1XpTheme.Available)
					{
						if (value == FlatModeEnum.System)
						{
							Bitmap open = (Bitmap)m_resources[ImageResourcesEnum.Close];
							int width = open.Width;
							int height = open.Height;
							Bitmap close = new Bitmap(width, height);
							using (Graphics g = Graphics.FromImage(close))
								_theme.DrawGlyphTreeOpenClose(g, new Rectangle(0, 0, width, height), true);
							m_resources[ImageResourcesEnum.Close] = close;
							Bitmap open1 = new Bitmap(width, height);
							using (Graphics g = Graphics.FromImage(open1))
								_theme.DrawGlyphTreeOpenClose(g, new Rectangle(0, 0, width, height), false);
							m_resources[ImageResourcesEnum.Open] = open1;
						}
						else if (m_flatMode == FlatModeEnum.System)
						{
							LoadOpenResource();
							LoadCloseResource();
						}
					}
							
					m_flatMode = value;
					switch (value) 
					{
						case FlatModeEnum.Standard:
						case FlatModeEnum.System:
							this.m_styleHeading.Borders.BorderType = Util.BorderTypeEnum.Raised;
							break;
						case FlatModeEnum.Flat:
						case FlatModeEnum.Popup: 
							this.m_styleHeading.Borders.BorderType = Util.BorderTypeEnum.Flat;
							this.m_styleHeading.Borders.Left = 0;
							this.m_styleHeading.Borders.Top = 0;
							break;
					}
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column
		/// footers. 
		/// </summary>
		
		[C1Category("Styles")]
		[C1Description("Returns the Style object that controls the appearance of column footers.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style FooterStyle
		{
			get { return m_styleFooter; }
			set { m_styleFooter = value; }
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column
		/// heading.  
		/// </summary>
		
		[C1Category("Styles")]
		[C1Description("Returns the Style object that controls the appearance of column heading.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style HeadingStyle
		{
			get { return m_styleHeading; }
			set { m_styleHeading = value; }
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of hight light
		/// row.      
		/// </summary>
		
		[C1Category("Styles")]
		[C1Description("Returns the Style object that controls the appearance of hight light row.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style HighLightRowStyle
		{
			get { return m_styleHighLightRow; }
			set { m_styleHighLightRow = value; }
		}

		/// <summary>
		/// Returns the HBar object that controls the appearance of the
		/// horizontal scrollbar.
		/// </summary>
		
		[Browsable(true)]
		[C1Category("ScrollBars")]
		[C1Description("Returns the HBar object that controls the appearance of the horizontal scrollbar.")]
		public HBar HScrollBar
		{
			get 
			{
				if(m_views.CurrentView != null)
					return m_views.CurrentView.m_horzSB;
				return null;
			}
		}
		/// <summary>
		/// Returns or sets the VBar object that controls the appearance of the
		/// vertical scrollbar.  
		/// </summary>
		
		[C1Category("ScrollBars")]
		[C1Description("Returns or sets the VBar object that controls the appearance of the vertical scrollbar.")]
		public VBar VScrollBar
		{
			get
			{
				if(m_views.CurrentView != null)
					return m_views.CurrentView.m_vertSB;
				return null;
			}
		}

		/// <summary>
		/// Controls whether partial rows are displayed.
		/// </summary>
		
		[Browsable(false)]
		[C1Description("Controls whether partial rows are displayed.")]
		[DefaultValue(false)]
		public bool IntegralHeight
		{
			get { return m_IntegralHeight; }
			set
			{
				m_IntegralHeight = value;
				if (!IsDesignMode())
				{
					ReCalculateSize();
				}
			}
		}

		/// <summary>
		/// Returns or sets the zero-based index of the leftmost column in a
		/// list or split.  
		/// </summary>
		
		[Browsable(false)]
		[C1Description("Returns or sets the zero-based index of the leftmost column in a list or split.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get { return  m_views.CurrentView.getLeftCol(); }
			set { foreach(Split s in m_splits) s.LeftCol = value; }
		}

		/// <summary>
		/// Returns or sets the DataSource field used for incremental search.
		/// </summary>
		
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[C1Category("Data")]
		[C1Description("Returns or sets the DataSource field used for incremental search.")]
		public string DisplayMember
		{
			get
			{
				return m_displayMember;
			}
			set
			{
                if (value == null)
                    value = string.Empty;
				if(m_displayMember != value)
				{
					m_displayMember = value;
					EventArgs e = new EventArgs();
					OnDisplayMemberChanged(e);
				}
			}
		}
		#region ** value member and value regarely

		/// <summary>
		/// Internal function that resolves a value into a row index.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="dc"></param>
		/// <returns></returns>
		private int FindRow(object value, C1DataColumn dc)
		{
			Type columnDataType = dc.DataType;
			Type valueType = value.GetType();

			int maxRows = getMaxRows();
			int RetValue = -1;
			
			for(int i = 0; i < maxRows; i++)
			{
				object column = GetData(i, dc);
				
				if (Convert. IsDBNull(value)) 
				{ 
					if (Convert.IsDBNull(column)) 
					{ 
						RetValue = i; 
						break; 
					} 
					continue; 
				} 
				
				bool isMatch = false;

				try
				{
					if (columnDataType == typeof(int))
						isMatch = ((Convert.ToInt32(column, CultureInfo.InvariantCulture) == Convert.ToInt32(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(short))
						isMatch = ((Convert.ToInt16(column, CultureInfo.InvariantCulture) == Convert.ToInt16(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(long))
						isMatch = ((Convert.ToInt64(column, CultureInfo.InvariantCulture) == Convert.ToInt64(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(string))
						isMatch = (string.Compare(Convert.ToString(column, CultureInfo.InvariantCulture), Convert.ToString(value, CultureInfo.InvariantCulture), true, CultureInfo.InvariantCulture) == 0);
					else if (columnDataType == typeof(bool))
						isMatch = ((Convert.ToBoolean(column, CultureInfo.InvariantCulture) == Convert.ToBoolean(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(float))
						isMatch = ((Convert.ToSingle(column, CultureInfo.InvariantCulture) == Convert.ToSingle(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(double))
						isMatch = ((Convert.ToDouble(column, CultureInfo.InvariantCulture) == Convert.ToDouble(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(decimal))
						isMatch = ((Convert.ToDecimal(column, CultureInfo.InvariantCulture) == Convert.ToDecimal(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(DateTime))
						isMatch = ((Convert.ToDateTime(column, CultureInfo.InvariantCulture) == Convert.ToDateTime(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(byte))
						isMatch = ((Convert.ToByte(column, CultureInfo.InvariantCulture) == Convert.ToByte(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(char))
						isMatch = ((Convert.ToChar(column, CultureInfo.InvariantCulture) == Convert.ToChar(value, CultureInfo.InvariantCulture)));
					else if (columnDataType == typeof(Guid))
						isMatch = (((Guid)column).CompareTo(value) == 0);
					else if (columnDataType.IsEnum && columnDataType == valueType)
						isMatch = (Convert.ToString(column, CultureInfo.InvariantCulture) == Convert.ToString(value, CultureInfo.InvariantCulture));
					else
						isMatch = (column == value);
				}
				catch {continue;}
				
				if (isMatch == true) 
				{ 
					RetValue = i; 
					break;  
				}

			}
			
			return RetValue;
		}

		/// <summary>
		/// Returns or sets the value of the member property specified by the ValueMember property.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the value of the member property specified by the ValueMember property.")]
		public object SelectedValue
		{
			get 
			{
				if(this.ValueMember == string.Empty)
					return null;

				if (SelectedIndex < 0)
					return null;
				
				string strColumnName = GetMemberName(this.ValueMember);
				
				C1DataColumn clmColumn = Columns[strColumnName];
				
				if (clmColumn != null)
					return clmColumn.CellValue(SelectedIndex);
				else
					return null;
			}
			set 
			{
				if(value == null)
					throw new System.ArgumentNullException();

				if(this.ValueMember == string.Empty)
					return;

				string strColumnName = GetMemberName(this.m_valueMember);
				C1DataColumn clmColumn = Columns[strColumnName];
				int nRow = FindRow(value, clmColumn);
				if(nRow == -1)
				{
					SelectedIndex = -1;
					return;
				}
				if(SelectedIndex != nRow)
				{
					SelectedIndex = nRow;
				}
			}
		}

		/// <summary>
		/// Gets or sets the text of the current selected row specified by the DisplayMember property.
		/// </summary>
		[Browsable(false)]
		[Bindable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets the text of the current selected row specified by the DisplayMember property.")]
		public string SelectedText
		{
			get 
			{  
				return this.GetDisplayText(this.SelectedIndex);
			}
		}

		/// <summary>
		/// Specifies the field name for binding purposes.
		/// </summary>
		[C1Category("Data")]
		[DefaultValue("")]
		[C1Description("Specifies the field name for binding purposes.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueMember
		{
			get
			{
				return m_valueMember;
			}
			set
			{
                if (value == null)
                    value = string.Empty;
				if(m_valueMember != value)
				{
					m_valueMember = value;
					EventArgs e = new EventArgs();
					OnValueMemberChanged(e);
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an
		/// odd-numbered row.  
		/// </summary>
		
		[C1Category("Styles")]
		[C1Description("Returns or sets the Style object that controls the appearance of an odd-numbered row.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style OddRowStyle
		{
			get {
				m_isNotSetNormalStyle = true;
				return m_styleOddRow;
			}
			set { m_styleOddRow = value; }
		}

		/// <summary>
		/// True if rightmost column can be clipped to the edge of a split.
		/// </summary>
		[Browsable(false)]
		[C1Description("True if rightmost column can be clipped to the edge of a split.")]
		[DefaultValue(false)]
		[Obsolete("This property is obsolete.")]
		public bool PartialRightColumn
		{
			get { return  m_views.CurrentView.m_partialRightColumn; }
			set
			{
				if (value != PartialRightColumn)
				{
					foreach(Split s in m_splits)
						s.m_partialRightColumn = value;
				}
			}
		}

		/// <summary>
		/// Returns or sets the position of current list row relative to the
		/// first displayed row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("Returns or sets the position of current list row relative to the first displayed row.")]
		public int Row
		{
			
			get { return m_views.CurrentView.m_currentRow - m_views.CurrentView.getTopRow(); }
			set { m_views.SetCurrentRowIndex(value); }
		}

		/// <summary>
		/// Determines the style of the border drawn between list rows.
		/// </summary>

		[C1Category("Appearance")]
		[C1Description("Determines the style of the border drawn between list rows.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Layout]
		public GridLines RowDivider
		{
			get { return m_rowDivider; }
			set
			{
				if (value != m_rowDivider)
				{
					if (m_rowDivider != null)
					{
						m_rowDivider.LineChanged -=
							new GridLines.LineStyleEventHandler(RowDividerChanged);
					}
					m_rowDivider = new GridLines(value);
					m_rowDivider.LineChanged += 
						new GridLines.LineStyleEventHandler(RowDividerChanged);
					Invalidate();
				}
			}
		}

		internal GridLines RowSubDivider
		{
			get { return m_rowSubDivider; }
			set
			{
				if (m_rowSubDivider != value)
				{
					m_rowSubDivider = new GridLines(value);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns or sets the color of a RowSubDivider.
		/// </summary>

		[C1Category("Appearance")]
		[Browsable(false)]
		[C1Description("Returns or sets the color of a RowSubDivider.")]
		public Color RowSubDividerColor
		{
			get
			{
				return m_rowSubDivider.Color;
			}
			set
			{
				if (m_rowSubDivider.Color != value)
				{
					m_rowSubDivider.Color = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns or sets the height of all list rows.
		/// </summary>

		[Layout]
		[C1Category("Appearance")]
		[C1Description("Returns or sets the height of all list rows.")]
		public int ItemHeight
		{
			get { return _rowHeight; }
			set
			{
				if (value <= 0)
				{
					value = m_styleNormal.Font.Height + 2;
				}
				if (_rowHeight != value)
				{
					_rowHeight = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the ItemHeight property should be persisted.
		/// </summary>
		/// <returns>True if property should be persisted.</returns>
		protected virtual bool ShouldSerializeItemHeight()
		{
			bool retVal = true;
			if(m_styleNormal != null && m_styleNormal.Font != null)
			{
				retVal = _rowHeight != m_styleNormal.Font.Height + 2;
			}
			return retVal;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		protected virtual void ResetItemHeight()
		{
			if(m_styleNormal != null && m_styleNormal.Font != null)
			{
				_rowHeight = m_styleNormal.Font.Height + 2;
			}
		}

		/// <summary>
		/// Returns the split that currently has the focus.
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Split FocusedSplit
		{
			get { return (Split) m_views.CurrentView; }
		}

		/// <summary>
		/// Controls whether rows are automatically highlighted as the mouse is
		/// moved over the C1List control.  
		/// </summary>

		[Obsolete("Will be removed in next release.")]
		[C1Category("Behavior")]
		[C1Description("Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.")]
		[DefaultValue(true)]
		public bool RowTracking
		{
			get { return m_RowTracking; }
			set
			{
				m_RowTracking = value;
			}
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when
		/// the scrollbar thumb is dragged.
		/// </summary>
		[C1Category("Display")]
		[C1Description("Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
		[DefaultValue(false)]
		[Layout]
		public bool ScrollTips
		{
			get { return m_scrollTips; }
			set { m_scrollTips = value; }
		}

		/// <summary>
		/// Returns or sets the bookmark of the currently selected item.
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true)]
		[C1Description("Returns or sets the bookmark of the currently selected item.")]
		public int SelectedIndex
		{
			get { return m_views.CurrentView.m_currentRow; }
			set
			{
				if (_selIndexSetting == true)
					return;

				_selIndexSetting = false;

				if (m_selectionMode == SelectionModeEnum.None)
					return;
			
				if (value < -1 || value >= ListCount)
					return;

				if (value >= m_views.CurrentView.m_rows.Count)
					return;
				
				if (value == SelectedIndex)
				{
					if (value != -1 && !m_selRows.Contains(value))
						SelectBookmark(value);
					return;
				}
				
				m_willbeIndex = value;
				bool retValue = FireSelChangeEvent();
				if(retValue == false)
				{
					m_willbeIndex = -1;
					return;
				}

				if (m_selectionMode == SelectionModeEnum.One)
					m_selRows.Clear(true);

				if (this.m_selectionMode == SelectionModeEnum.MultiExtended)
				{
					Keys modifiers = ModifierKeys;
					if ((modifiers & Keys.Control) == 0)
						m_selRows.Clear(true);
				}
				try
				{
					// need to avoid problem with current row (-1)
					if(value != -1) 
						SelectBookmark(value);
				}
				catch{}

				_selIndexSetting = true;
				Row = value;
				Bookmark = value;
				_selIndexSetting = false;
				FireRowChangeEvent();

				if(this.ValueMember.Trim() != string.Empty)
				{
					EventArgs e = new EventArgs();
					OnSelectedValueChanged(e);
				}

				_selChanged = (value != -1);
			}
		}

		/// <summary>
		/// Returns the bookmark identifying the will-be selected item in a control.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns the bookmark identifying the will-be selected item in a control.")]
		public int WillChangeToIndex
		{
			get { return (IsDesignMode()) ? -1 : m_willbeIndex; }
		}
		
		/// <summary>
		/// Returns the string identifying the text for the item to be selected.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns the string identifying the text for the item to be selected.")]
		public string WillChangeToText
		{
			get { return GetDisplayText(m_willbeIndex); }
		}

		internal string GetDisplayText(int index)
		{
			if(IsDesignMode()) return string.Empty;
			if(index < 0) return string.Empty;

			if(DisplayMember.Length == 0)
				return GetItemText(index, 0);
			return GetItemText(index, this.DisplayMember);
		}

		/// <summary>
		/// Returns the object identifying the value to be selected.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns the object identifying the value to be selected.")]
		public object WillChangeToValue
		{
			get 
			{ 
				if(IsDesignMode()) return null;
				if(m_valueMember.Length == 0) return null;

				string strColumnName = GetMemberName(m_valueMember);
		        
				C1DataColumn clmColumn = Columns[strColumnName];

				if (WillChangeToIndex == -1)
					return null;

				return Columns[strColumnName].CellValue(m_willbeIndex);
			}
		}

		/// <summary>
		/// Returns the SelectedRowCollection object.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns the SelectedRowCollection object.")]
		public SelectedRowCollection SelectedIndices
		{
			get { return m_selRows; }
		}

		/// <summary>
		/// Returns the SelectedColumnCollection object.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns the SelectedColumnCollection object.")]
		public SelectedColumnCollection SelectedCols
		{
			get { return m_selCols; }
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of selected cells.
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Returns the Style object that controls the appearance of selected cells.")]
		[C1Category("Styles")]
		public Style SelectedStyle
		{
			get { return m_styleSelected; }
			set { m_styleSelected = value; }
		}

		/// <summary>
		/// Returns current split number.
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Category("Display")]
		[C1Description("Returns current split number.")]
		public int Split
		{
			get	{ return m_splits.IndexOf(m_views.CurrentView); }
		}
		/// <summary>
		/// Returns a Collection of Split objects.
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Display")]
		[C1Description("Returns a Collection of Split objects.")]
		public SplitCollection Splits
		{
			get	{ return m_splits; }
		}

		/// <summary>
		/// Sets/returns index of the current split in the grid
		/// </summary>
		[Browsable(false)]
		[C1Category("Display")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Sets/returns index of the current split in the grid")]
		public int SplitIndex
		{
			get
			{
				return m_splits.IndexOf(m_views.CurrentView);								
			}
			set 
			{ 
				m_views.SetCurrentView( m_splits[value] );
			}
		}

		/// <summary>
		/// Specifies whether the columns will resize when the list is resized.
		/// </summary>
		
		[C1Category("Behavior")]
		[C1Description("Specifies whether the columns will resize when the list is resized.")]
		[DefaultValue(false)]
		public bool SpringMode
		{
			get { return  m_views.CurrentView._springMode; }
			set 
			{ 
				foreach (View v in this.m_splits)
				{
					v._springMode = value;
				}
				if (value && !DesignMode)
				{
					m_views.CalcSpringColumnRatio();
				}
			}
		}

		/// <summary>
		/// Returns or sets the normal Style object for the list.
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("Returns or sets the normal Style object for the list.")]
		public Style Style
		{
			get { return m_styleNormal; }
			set { m_styleNormal = value; }
		}

		/// <summary>
		/// Returns a collection of named Style objects.
		/// </summary>
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("Returns a collection of named Style objects.")]
		public GridStyleCollection Styles
		{
			get { return m_namedStyles; }
		}

		/// <summary>
		/// Determines whether translated values are used.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		[Obsolete("Will be removed.")]	
		public bool ValueTranslate
		{

			get { return m_valueTranslate; }
			set { m_valueTranslate = value; }
		}

		/// <summary>
		/// Returns the number of visible columns in the current split.
		/// </summary>
		
		[Browsable(false)]
		[C1Description("Returns the number of visible columns in the current split.")]
		public int VisibleCols
		{
			get { return m_views.CurrentView.VisibleCols; }
		}
		/// <summary>
		/// Returns the number of visible rows in the list.
		/// </summary>
		
		[Browsable(false)]
		[C1Description("Returns the number of visible rows in the list.")]
		public int VisibleRows
		{
			get 
			{ 
				int lr = m_views.CurrentView.getBottomRow();
				int fr = m_views.CurrentView.getTopRow();
				if ((lr == -1) || (fr == -1))
					return 0;
				return lr - fr + 1;
			}
		}

		#endregion

		#region ** methods
		/// <summary>
		/// Controls the font and color of cells within a list, column, or split
		/// according to their value.
		/// </summary>
		
		[C1Description("Controls the font and color of cells within a list, column, or split according to value.")]
		public void AddSellaRex(SellaRexFlag condition,  Style style)
		{
			m_styleNormal.addStatusCondition(condition, style);
			this.Invalidate();
		}

		/// <summary>
		/// Controls the font and color of cells within a list, column, or split
		/// according to their contents.
		/// </summary>
		[C1Description("Controls the font and color of cells within a list, column, or split according to their contents.")]
		public void AddRegexSellaRex(SellaRexFlag condition,  Style style, string regex)
		{
			m_styleNormal.addRegexCondition( condition, regex, style );
			this.Invalidate();
		}

		public void ClearRegexSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearRegexCondition(condition, "");
			this.Invalidate();
		}

		public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
		{
			m_styleNormal.clearRegexCondition(condition, regex);
			this.Invalidate();
		}

		/// <summary>
		/// Sets the column titles in the AddItem mode.
		/// </summary>
		
		[C1Description("Sets the column titles in the AddItem mode.")]
		public void AddItemTitles(string titles)
		{
			if(m_dataMode != DataModeEnum.AddItem) return;
			string[] vtitles = titles.Split(';');
			int newNrTitles = vtitles.Length;
			int nrCols = AddItemCols;
			if(newNrTitles > nrCols)
			{
				AddItemCols = newNrTitles;
			}
			for(int i=0; i < newNrTitles; i++)
			{
				m_dataTable.Columns[i].ColumnName = vtitles[i];
			}
			deriveLayout();
		}

		/// <summary>
		/// Add a new item to the end in the AddItem mode.
		/// </summary>
		
		[C1Description("Add a new item to the end in the AddItem mode.")]
		public void AddItem(string newItem)
		{
			if(m_dataMode != DataModeEnum.AddItem) return;
			int nrRows = m_dataTable.Rows.Count;

			InsertItem(newItem, nrRows);
		}

		/// <summary>
		/// Inserts a new item at the index position in the AddItem mode.
		/// </summary>
		
		[C1Description("Inserts a new item at the index position in the AddItem mode.")]
		public void InsertItem(string item, int index)
		{
			if(m_dataMode != DataModeEnum.AddItem) 
				return;
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			string[] vItem = item.Split(m_addItemSeparator);
			int NrCols = vItem.Length;
			if(NrCols > this.AddItemCols)
			{
				AddItemCols = NrCols;
			}
			DataRow drow = m_dataTable.NewRow();
			for(int i=0; i < NrCols; i++)
			{
				drow[i] = vItem[i];
			}
			m_dataTable.Rows.InsertAt(drow, index);
			if (m_ignoreNotifications == false)
				m_dataTable.AcceptChanges();
			OnListCountChanged();
		}

		/// <summary>
		/// Removes the item at the given position in the AddItem mode.
		/// </summary>
		
		[C1Description("Removes the item at the given position in the AddItem mode.")]
		public void RemoveItem(int index)
		{
			if(m_dataMode != DataModeEnum.AddItem) return;

			// since it is very bad to assume that the control will really clean
			// its datasource, we need the BeforeDelete and AfterDelete events.
			CancelEventArgs cancelDelete = new CancelEventArgs();
			OnBeforeDelete(cancelDelete);

			if(cancelDelete.Cancel) 
				return ;

			try
			{				
				// convert row for AddItem cases
				int cp = this.SelectedIndex;
				m_bindingList.RemoveAt(index);
				m_dataTable.AcceptChanges();
				OnAfterDelete(EventArgs.Empty);

				if(index < cp) cp--;
				if(cp >= ListCount) cp = ListCount - 1;
				if(cp >= 0) this.SelectedIndex = cp;
			}
			catch {}
			OnListCountChanged();
		}

		/// <summary>
		/// Clear all of the items in the AddItem mode.
		/// </summary>
		
		[C1Description("Clear all of the items in the AddItem mode.")]
		public void ClearItems()
		{
			if(m_dataMode != DataModeEnum.AddItem) return;	


			if (this.m_bindingList != null)
			{
				m_bindingList.RemoveSort();
			}

			int nrRows = m_dataTable.Rows.Count;
			if(nrRows <= 0) return;
			if(m_isBoundMode == false)
			{
				m_rowUnboundPosition = -1;
			}
			m_dataTable.Rows.Clear();
			// since we are going to clear the list we don't care about old AcceptChanges mode
			m_dataTable.AcceptChanges();
			OnListCountChanged();
		}

		/// <summary>
		/// Called when the number of items in the AddItem mode changes.
		/// </summary>
		protected virtual void OnListCountChanged()
		{
		}

		/// <summary>
		/// Temporary suspension of data binding notifications from the
		/// datasource.  
		/// </summary>
		[C1Description("Temporary suspension of data binding notifications from the datasource.")]
		public void SuspendBinding()
		{
			if(m_currencyManager != null)
			{
				m_ignoreNotifications = true;
				m_currencyManager.SuspendBinding();
			}
		}

		/// <summary>
		/// Resumes data binding notification from the datasource.
		/// </summary>
		[C1Description("Resumes data binding notification from the datasource.")]
		public void ResumeBinding()
		{
			try
			{
				if(m_currencyManager != null)
				{
					m_currencyManager.ResumeBinding();
					m_dataTable.AcceptChanges();
					Reset();
				}
			}
			catch {}
			finally
			{
				m_ignoreNotifications = false;
			}
		}

		/// <summary>
		/// Returns the total row number for the control.
		/// </summary>
		[Browsable(false)]
		[C1Description("Returns the total row number for the control.")]
		public int ListCount
		{
			get { return getMaxRows(); }
		}

		#region ** AddItem
		/// <summary>
		/// Returns or sets the column number for the AddItem mode.
		/// </summary>
		
		[Browsable(false)]
		[C1Category("Data")]
		[C1Description("Returns or sets the column number for the AddItem mode.")]
		[DefaultValue(0)]
		public int AddItemCols
		{
			get { return m_dataTable.Columns.Count; }
			set 
			{ 
				if(value < 0)
				{
					throw new ArgumentOutOfRangeException();
				}
				int cur_cols = m_dataTable.Columns.Count; 
				if(value == cur_cols)
					return;
				if(value > cur_cols)
				{
					for(int i=cur_cols; i < value; i++)
					{
						DataColumn newCol = new DataColumn();
						if(m_gridColumns != null &&  
							i < m_gridColumns.Count)
						{
							var cColumn = m_gridColumns[i];
							if (string.IsNullOrEmpty(cColumn.DataField))
								cColumn.DataField = cColumn.Caption;
							newCol.ColumnName = cColumn.Caption;
    
						    C1.Win.C1List.Util.NumberFormat.InitDataColumnType( newCol, m_gridColumns[i].NumberFormat );
						}
						else
						{
							newCol.ColumnName = "Column " + i.ToString(CultureInfo.InvariantCulture);
    
						    C1.Win.C1List.Util.NumberFormat.InitDataColumnType( newCol, string.Empty );
						}
						// add more columns:
						m_dataTable.Columns.Add(newCol);
					}
				}
				else
				{
					int pos = value;
					// remove the columns:
					for(int i=0; i < cur_cols - value; i++)
					{
						m_dataTable.Columns.RemoveAt(pos);
					}
				}
				deriveLayout();
			}
		}
		#endregion

		#region ** Extra Methods
		/// <summary>
		/// Returns the cell position for a set of coordinates.
		/// </summary>
		
		[C1Description("Returns the cell position for a set of coordinates.")]
		public bool CellContaining(int x, int y, out int rowAt, out int colAt)
		{
			rowAt = -1;
			colAt = -1;
			int idx = SplitContaining(x, y);
			if (idx != -1)
			{
				View sv = m_splits[idx] ;
				
				Point p = new Point(x, y);
				return sv.cellAt(p, out rowAt, out colAt);
			}
			return false;
		}

		/// <summary>
		/// Updates the cell data for the AddItem mode.
		/// </summary>
		
		[C1Description("Updates the cell data for the AddItem mode.")]
		public void SetAddItemData(int row, int col, string data)
		{
			if(m_dataMode != DataModeEnum.AddItem) return;
			if(m_dataTable == null)
				return;
			int nrRows = m_dataTable.Rows.Count;
			int nrCols = m_dataTable.Columns.Count;
			if(row < 0 || col < 0 || row > nrRows-1 || col > nrCols-1)
			{
				throw new ArgumentOutOfRangeException();
			}
			m_dataTable.Rows[row][col] = data;
		}
		#endregion

		/// <summary>
		/// Returns no image.
		/// </summary>
		/// <returns>Always null.</returns>
		[Browsable(false)]
		public Image CaptureImage()
		{
			return null;
		}

		/// <summary>
		/// Removes a cell condition established with a previous call to the
		/// AddSellaRex method.
		/// </summary>
		
		[C1Description("Removes a cell condition established with a previous call to the AddSellaRex method.")]
		public void ClearSellaRex(SellaRexFlag condition)
		{
			m_styleNormal.clearStatusCondition(condition);
			this.Invalidate();
		}

		/// <summary>
		/// Deselects all selected columns in the current split.
		/// </summary>
		
		[C1Description("Deselects all selected columns in the current split.")]
		public void ClearSelCols()
		{
			m_selCols.Clear();
		}

		/// <summary>
		/// Clears all selected rows.
		/// </summary>
		[C1Description("Clears all selected rows.")]
		public void ClearSelected()
		{
			m_selRows.Clear();
		}

		/// <summary>
		/// Returns the column index containing the specified coordinate.
		/// </summary>
		
		[C1Description("Returns the column index containing the specified coordinate.")]
		public int ColContaining(int x)
		{
			int ci = -1;
			Point p = new Point(x, 0);
			foreach(View v in m_splits)
			{
				if(v.columnAt(p, out ci))
					break;
			}
			return ci;
		}

		internal override string GetDisplayData(int row, C1DataColumn dc)
		{
			String strRetVal = base.GetDisplayData(row, dc).ToString(CultureInfo.InvariantCulture);
			string fmt = dc.NumberFormat;
			if(fmt != null && fmt.Length > 0)
			{
				if( fmt ==  "FormatText Event" )
				{
					FormatTextEventArgs args = new FormatTextEventArgs(m_gridColumns.IndexOf(dc), row, strRetVal );
					OnFormatText( args );
					strRetVal = args.Value;
				}
				else
					strRetVal = NumberFormat.DoFormat(strRetVal, fmt, dc.m_desc);
			}
			return strRetVal;
		}

		/// <summary>
		/// Gets the display text for the specified row and column.
		/// </summary>
		[C1Description("Gets the display text for the specified row and column.")]
		public string GetDisplayText(int rowIndex, int colIndex)
		{
			C1DataColumn clm = Splits[0].DisplayColumns[colIndex].DataColumn;

			return GetDisplayData(rowIndex, clm);
		}

		internal string GetTranslateDisplayText(int rowIndex, int colIndex)
		{
			string strRetVal = this.GetItemText(rowIndex, colIndex);
			C1DataColumn dc = Columns[colIndex];
			ValueItems vi = dc.ValueItems;
			if(vi != null && vi.Translate)
			{
				strRetVal = (string)vi.getDisplayValue(strRetVal);
			}
			return strRetVal;
		}
		
		internal string GetTranslateDisplayText(int rowIndex, string colName)
		{
			string strRetVal = this.GetItemText(rowIndex, colName);
			
			C1DataColumn dc = this.Columns[colName];
			
			ValueItems vi = dc.ValueItems;

			if(vi != null && vi.Translate)
			{
				strRetVal = (string)vi.getDisplayValue(strRetVal);
			}
			return strRetVal;
		}

		/// <summary>
		/// Gets the cell text for any cell.
		/// </summary>
		/// <param name="rowIndex">row index</param>
		/// <param name="colIndex">column index</param>
		/// <returns>the cell text</returns>

		[C1Description("Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, int colIndex)
		{
			return Columns[colIndex].CellText(rowIndex);
		}

		/// <summary>
		/// Gets the cell text for any cell.
		/// </summary>
		[C1Description("Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, string colName)
		{
			if (colName.Length == 0)
				return Columns[0].CellText(rowIndex);
			else
				return Columns[colName].CellText(rowIndex);
		}

		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		
		[C1Description("Sorts a specific column for the control.")]
		public void Sort(int col, SortDirEnum dir)
		{
			this.ClearSorts();
			this.ClearSelCols();
		    C1DataColumn dc = Columns[col];
			if (canSort() && dc.m_desc != null)
			{
				dc.m_sortDir = dir;
				if (dir == SortDirEnum.None)
				{
					if(m_bindingList.IsSorted)
						m_bindingList.RemoveSort();
				}
				else
				{
					m_bindingList.ApplySort(dc.m_desc, (dir == SortDirEnum.ASC) ? ListSortDirection.Ascending : ListSortDirection.Descending);

				   	OnAfterSort( new FilterEventArgs(string.Empty) );
				}
			}
		}

		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		
		[C1Description("Sorts a specific column for the control.")]
		public void Sort(string colName, SortDirEnum dir)
		{
			this.ClearSorts();
			this.ClearSelCols();
			C1DataColumn dc = Columns[colName];
			if (canSort() && dc.m_desc != null)
			{
				dc.m_sortDir = dir;
				if (dir == SortDirEnum.None)
				{
					return;
				}
				else
				{
					m_bindingList.ApplySort(dc.m_desc, (dir == SortDirEnum.ASC) ? ListSortDirection.Ascending : ListSortDirection.Descending);

					OnAfterSort( new FilterEventArgs(string.Empty) );
				}
			}
		
		}

		/// <summary>
		/// Fires after a column is sorted by clicking the column header.
		/// </summary>
		[C1Description("Fires after a column is sorted by clicking the column header.")]
		public event  FilterEventHandler AfterSort
		{
			add { Events.AddHandler(EVENT_AfterSort, value); }
			remove { Events.RemoveHandler(EVENT_AfterSort, value); }
		}
		
		/// <summary>
		/// Raises the AfterSort event.
		/// </summary>
		protected override void OnAfterSort( FilterEventArgs e )
		{
			FilterEventHandler handler = (FilterEventHandler)Events[EVENT_AfterSort];
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Holds the current column/field layout.
		/// </summary>
		
		[C1Description("Holds the current column/field layout.")]
		public void HoldFields()
		{
			this.m_holdFields = true;
		}

		/// <summary>
		/// Returns one of the PointAtEnum constants, which indicates the kind
		/// of list element beneath the specified coordinate pair.
		/// </summary>
		
		[C1Description("Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
		public PointAtEnum PointAt(int x, int y)
		{
			if (!this.ClientRectangle.Contains(x, y))
				return PointAtEnum.NotInList;

			Rectangle rcD = m_dataRect;
			Rectangle rcC = new Rectangle(0, 0, rcD.Width, rcD.Y);
			if (rcD.Y > 0 && rcC.Contains(x, y))
				return PointAtEnum.AtCaption;

			int idx = this.SplitContaining(x, y);
			if (idx >= 0)
				return this.Splits[idx].PointAt(x, y);
				
			if (this.m_resizeType == ResizeType.Horizontal ||
				this.m_resizeType == ResizeType.Vertical ||
				this._canHSize(x, y) || this._canVSize(x, y))
				return PointAtEnum.AtSplitSizeBox;
									
			if (rcD.Contains(x, y))
				return PointAtEnum.AtDataArea;
				
			return PointAtEnum.NotInList;

		}

		/// <summary>
		/// Returns the Y coordinate of the top of a visible row.
		/// </summary>
		[C1Description("Returns the Y coordinate of the top of a visible row.")]
		public int RowTop(int row)
		{
			View v = m_views.CurrentView;
			return v.getRowTop(row);
		}

		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		
		[C1Description("Re-establishes the connection with the bound data source.")]
		public void Rebind()
		{
			rebindData();
		}

		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		
		[C1Description("Re-establishes the connection with the bound data source.")]
		public void Rebind(bool holdFields)
		{
			rebindData(holdFields);
		}

		/// <summary>
		/// Returns the zero-based index of the display row containing the
		/// specified coordinate.
		/// </summary>
		
		[C1Description("Returns the zero-based index of the display row containing the specified coordinate.")]
		public int RowContaining(int y)
		{
			int ri = -1;
			Point p = new Point(0, y);
			foreach(View v in m_splits)
			{
				if(v.rowAt(p, out ri))
					break;
			}
			return ri;
		}

		internal void clickColumnHeader(Point p)
		{
			int cp = -1;

			foreach (View v in m_splits)
			{
				if (v.clickedColumnHeader(p, out cp))
				{
					NotifyHeadClick(new ColEventArgs(cp));

					// do not try to sort/range select header that a resizing cursor above
					Cursor currentVCursor = v.Cursor;

					if (currentVCursor == v.colSelectCursor() || currentVCursor == Cursors.Default)
					{
						v.m_isColSorting = true;
						v.sortOn(cp);
						v.selectCol(cp);
					}
					
					break;
				}
				else // could be on footer
				{
					int fp = v.PointInColFooter(p);
					if(fp != -1)
						NotifyFootClick(new ColEventArgs(fp));
				}
			}
		}

		/// <summary>
		/// Returns the row index for a given point.
		/// </summary>
		
		[C1Description("Returns the row index for a given point.")]
		public int IndexFromPoint(Point p)
		{
			return RowContaining(p.Y);
		}
		/// <summary>
		/// Returns the Index value of the split containing the specified
		/// coordinate pair.    
		/// </summary>
		
		[C1Description("Returns the Index value of the split containing the specified coordinate pair.")]
		public int SplitContaining(int x, int y)
		{
			for (int i = 0; i < m_splits.Count; i++)
				if (m_splits[i].ClientRect.Contains(x, y))
					return i;

			return -1;
		}

		/// <summary>
		/// Scrolls the list data area by the specified number of rows and columns.
		/// </summary>
		
		[C1Description("Scrolls the list data area by the specified number of rows and columns.")]
		public void ScrollCtl(int cols, int rows)
		{
			scrollControl(cols, rows);
		}

		/// <summary>
		/// Exports the specified rows from the list to the specified file as
		/// delimited ascii text.
		/// </summary>
		
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, RowSelectorEnum selector)
		{
			ExportDelimitedFile eif = new ExportDelimitedFile(outPath);
			if (!eif.OpenFile())
				throw new Exception(C1Localizer.GetString("File path can not be found."));
			eif.ExportToDelimitedFile( this, selector );
		}

		/// <summary>
		/// Exports the specified rows from the list to the specified file as
		/// delimited ascii text.
		/// </summary>
		
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath,
			RowSelectorEnum selector, 
			string delim)
		{
			ExportDelimitedFile eif = new ExportDelimitedFile(outPath);
			if (!eif.OpenFile())
				throw new Exception(C1Localizer.GetString("File path can not be found."));
            eif.ExportToDelimitedFile( this, selector, delim );
		}

		/// <summary>
		/// Exports the specified rows from the list to the specified file as
		/// delimited ascii text.
		/// </summary>
		
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath,
			RowSelectorEnum selector, 
			string delim,
			string prefix) 
		{
			ExportDelimitedFile eif = new ExportDelimitedFile(outPath);
			if (!eif.OpenFile())
				throw new Exception(C1Localizer.GetString("File path can not be found."));
            eif.ExportToDelimitedFile( this, selector, delim, prefix );
		}

		/// <summary>
		/// Exports the specified rows from the list to the specified file as
		/// delimited ascii text.
		/// </summary>
		
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath, 
			RowSelectorEnum selector, string delim,
			string prefix, 
			string suffix)
		{
			ExportDelimitedFile eif = new ExportDelimitedFile(outPath);
			if (!eif.OpenFile())
				throw new Exception(C1Localizer.GetString("File path can not be found."));
            
			eif.ExportToDelimitedFile( this, selector, delim, prefix, suffix );
		}

		/// <summary>
		/// Exports the specified rows from the list to the specified file as
		/// delimited ascii text.
		/// </summary>
		
		[C1Description("Exports the specified rows from the list to the specified file as delimited ASCII text.")]
		public void ExportToDelimitedFile(string outPath,
			RowSelectorEnum selector, 
			string delim,
			string prefix,
			string suffix, 
			bool headers)
		{
			ExportDelimitedFile eif = new ExportDelimitedFile(outPath);
			if (!eif.OpenFile())
				throw new Exception(C1Localizer.GetString("File path can not be found."));
            eif.ExportToDelimitedFile( this, selector, 
				delim, prefix, suffix, headers );
		}

		/// <summary>
		/// Inserts a vertical split at the specified index.
		/// </summary>
		
		[C1Description("Inserts a vertical split at the specified index.")]
		public void InsertVerticalSplit(int idx)
		{
			Rectangle rcArea = m_dataRect;
			int TotalHeight = rcArea.Height;

			this.m_views.InsertVertView(idx);
			
			int nrRows = this.m_splits.m_rowCount;
			int rowHeight = (TotalHeight - (nrRows - 1) * 5) / nrRows;
			
			for(int i=0; i < nrRows; i++)
			{
				this.m_views.SetVertHeight(i, rowHeight);
				TotalHeight -= rowHeight;
			}
			TotalHeight -= (nrRows - 1) * 5;
			if (TotalHeight != 0)
			{
				this.m_views.SetVertHeight(this.m_splits.m_rowCount - 1, rowHeight + TotalHeight);
			}

			this.m_views.AllowVertSplit = m_allowVertSplit;
			this.m_views.ComputeViewSize(this.m_dataRect);

			this.m_views.OnSizeChanged();
			this.m_views.syncHorzScroll();
			this.Invalidate();
		}

		/// <summary>
		/// Removes a vertical split at the specified index.
		/// </summary>
		
		[C1Description("Removes a vertical split at the specified index.")]
		public void RemoveVerticalSplit(int idx)
		{
			if (this.m_splits.m_rowCount == 1)
				throw new Exception(C1Localizer.GetString("Can't remove the last Vertical Split."));
		
			Rectangle rcArea = m_dataRect;
			int TotalHeight = rcArea.Height;

			this.m_views.RemoveVertView(idx);

			int nrRows = this.m_splits.m_rowCount;
			int rowHeight = (TotalHeight - (nrRows - 1) * 5) / nrRows;
			
			for(int i=0; i < nrRows; i++)
			{
				this.m_views.SetVertHeight(i, rowHeight);
				TotalHeight -= rowHeight;
			}
			TotalHeight -= (nrRows - 1) * 5;
			if (TotalHeight != 0)
			{
				this.m_views.SetVertHeight(this.m_splits.m_rowCount - 1, rowHeight + TotalHeight);
			}

			this.m_views.AllowVertSplit = m_allowVertSplit;
			this.m_views.ComputeViewSize(this.m_dataRect);

			this.m_views.OnSizeChanged();
			this.Invalidate();
		
		}

		/// <summary>
		/// Inserts a horizontal split at the specified index.
		/// </summary>
		
		[C1Description("Inserts a horizontal split at the specified index.")]
		public void InsertHorizontalSplit(int idx)
		{
			Rectangle rcArea = m_dataRect;
			int TotalWidth = rcArea.Width;

			this.m_views.InsertHorzView(idx);

			int nrCols = this.m_splits.m_colCount;
			int colWidth = (TotalWidth - (nrCols - 1) * 5) / nrCols;
			
			for(int i=0; i < nrCols; i++)
			{
				this.m_views.SetHorzWidth(i, colWidth);
				TotalWidth -= colWidth;
			}
			TotalWidth -= (nrCols - 1) * 5;
			if (TotalWidth != 0)
			{
				this.m_views.SetHorzWidth(nrCols - 1, colWidth + TotalWidth);
			}

			this.m_views.AllowHorzSplit = m_allowHorzSplit;
			this.m_views.ComputeViewSize(this.m_dataRect);

			this.m_views.OnSizeChanged();
			this.m_views.syncVertScroll();
			this.Invalidate();
		}

		/// <summary>
		/// Removes a horizontal split at the specified index.
		/// </summary>
		
		[C1Description("Removes a horizontal split at the specified index.")]
		public void RemoveHorizontalSplit(int idx)
		{
			if (this.m_splits.m_colCount == 1)
				throw new Exception(C1Localizer.GetString("Can't remove the last Horizontal Split."));
		
			Rectangle rcArea = m_dataRect;
			int TotalWidth = rcArea.Width;

			this.m_views.RemoveHorzView(idx);

			int nrCols = this.m_splits.m_colCount;
			int colWidth = (TotalWidth - (nrCols - 1) * 5) / nrCols;
			
			for(int i=0; i < nrCols; i++)
			{
				this.m_views.SetHorzWidth(i, colWidth);
				TotalWidth -= colWidth;
			}
			TotalWidth -= (nrCols - 1) * 5;
			if (TotalWidth != 0)
			{
				this.m_views.SetHorzWidth(nrCols - 1, colWidth + TotalWidth);
			}

			if (this.m_splits.m_colCount == 1)
				this.m_views.SetSplitSize(0, 1, SizeModeEnum.Scalable);

			this.m_views.AllowHorzSplit = m_allowHorzSplit;
			this.m_views.ComputeViewSize(this.m_dataRect);

			this.m_views.OnSizeChanged();
			this.Invalidate();
		}
		#endregion

		#region ** TH notify
		internal void FireColEvent(object evobj, ColEventArgs e)
		{
			ColEventHandler handler = (ColEventHandler)Events[evobj];
			if (handler != null) 
				handler(this, e);
		}

		internal void FireCancelEvent( object evobj, CancelEventArgs e )
		{
			CancelEventHandler handler = (CancelEventHandler) Events[evobj];
			if(handler != null)
				handler( this, e );
		}

		internal void FireEvent( object evobj, EventArgs e )
		{
			EventHandler handler = (EventHandler) Events[evobj];
			if(handler != null)
				handler( this, e );
		}
		#endregion

		internal override void AutoSelect()
		{
			if (_autoSelect == true)
			{
				SelectedIndex = RowPosition;
				if (RowPosition == -1 && _selChanged == true) 
				{
					PatchEvents();
					_selChanged = false;
					return;
				}
			}
			else
			{
				SelectedIndex = SelectedIndex;
				if(_selChanged == true)
				{
					PatchEvents();
					_selChanged = false;
				}
			}
		}

		#region ** Selection related properties methods
		/// <summary>
		/// Returns or sets the type of selection allowed in the list.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("Returns or sets the type of selection allowed in the list.")]
		[DefaultValue(SelectionModeEnum.One)]
		public SelectionModeEnum SelectionMode
		{
			get { return m_selectionMode; }
			set
			{
				if (value != m_selectionMode)
				{
					if (value == SelectionModeEnum.None || 
						value == SelectionModeEnum.One)
					{
						if (m_selRows.Count > 0)
						{
							m_selRows.Clear();
							SelectedIndex = -1;
						}
					}
					SelectionModeEnum prevMode = m_selectionMode;
					m_selectionMode = value;
					bool isCheckBox = value == SelectionModeEnum.CheckBox;
					foreach(Split split in m_splits)
					{
						split.m_recordSelectorVisible = isCheckBox;
						if (prevMode == SelectionModeEnum.CheckBox)
						{
							if (split.m_columns.Count > 0)
								split.SetLeftColumn(split.getLeftCol());
						}
						split.OnSize();
					}
					Invalidate(false);
				}
			}
		}
		#endregion

		protected internal override bool canCreateSplits()
		{
			return true;
		}

	}
}
