// C1Column, the base of the grid's columns, which no part declares: written from its callers (the grid, its column
// collections, its group builder, the fixed-part tables, the template, edit-command and hyperlink columns, the layout
// serializer and the designer). A column keeps its settings in its own view state, builds the header, footer and
// group-area cells that every column kind shares, and leaves the data cells to its kinds. The callers name some
// members under several names (Clone and CreateCopy; Grid, ColumnOwner and Owner; IsGrouped, IsGrouping and MU;
// ColumnWidth and MW): each pair is one member.
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;
using C1.Web.C1WebGrid.Util.Serialization;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Represents a column of the C1WebGrid control.
	/// </summary>
	[Intellisense(true)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1Column : IStateManager
	{
		private StateBag _viewState = new StateBag();
		private TableItemStyle _headerStyle;
		private TableItemStyle _footerStyle;
		private TableItemStyle _itemStyle;
		private GroupInfo _groupInfo;
		private C1WebGrid _grid;
		private bool _tracking;
		// position at which the column was first added to its collection; saved with the state so that a reordered
		// collection finds each column's state again
		internal int OriginalOrder = -1;

		public C1Column()
		{
		}

		/// <summary>
		/// Copies the settings of another column (its view state, styles and grouping), not its grid.
		/// </summary>
		internal C1Column(C1Column other)
		{
			// the settings, not the values the other column was bound to
			foreach (string key in other._viewState.Keys)
			{
				if (key != "GroupValues")
					_viewState[key] = other._viewState[key];
			}
			if (other._headerStyle != null)
				HeaderStyle.CopyFrom(other._headerStyle);
			if (other._footerStyle != null)
				FooterStyle.CopyFrom(other._footerStyle);
			if (other._itemStyle != null)
				ItemStyle.CopyFrom(other._itemStyle);
			if (other._groupInfo != null)
				GroupInfo.CopyViewStateFrom(other._groupInfo);
		}

		internal virtual C1Column Clone()
		{
			return new C1Column(this);
		}

		internal virtual C1Column CreateCopy()
		{
			return Clone();
		}

		#region grid

		[Browsable(false)]
		internal C1WebGrid Grid
		{
			get { return _grid; }
			set { _grid = value; }
		}

		internal C1WebGrid ColumnOwner
		{
			get { return Grid; }
			set { Grid = value; }
		}

		internal C1WebGrid Owner
		{
			get { return Grid; }
			set { Grid = value; }
		}

		protected bool DesignMode
		{
			get { return _grid != null && _grid.InDesignMode; }
		}

		/// <summary>Tells the grid that a setting of the column changed.</summary>
		protected virtual void OnColumnChanged()
		{
			if (_grid != null)
				_grid.NotifyColumnsChanged();
		}

		#endregion

		#region settings

		[DefaultValue("")]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual string HeaderText
		{
			get { object o = ViewState["HeaderText"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["HeaderText"] = value; OnColumnChanged(); }
		}

		[DefaultValue("")]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual string FooterText
		{
			get { object o = ViewState["FooterText"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["FooterText"] = value; OnColumnChanged(); }
		}

		[DefaultValue("")]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual string SortExpression
		{
			get { object o = ViewState["SortExpression"]; return o == null ? string.Empty : (string)o; }
			set { ViewState["SortExpression"] = value; OnColumnChanged(); }
		}

		[DefaultValue(C1SortDirection.NotSet)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual C1SortDirection SortDirection
		{
			get { object o = ViewState["SortDirection"]; return o == null ? C1SortDirection.NotSet : (C1SortDirection)o; }
			set { ViewState["SortDirection"] = value; OnColumnChanged(); }
		}

		[DefaultValue(true)]
		[Layout(LayoutTypeFlags.Columns)]
		public virtual bool Visible
		{
			get { object o = ViewState["Visible"]; return o == null ? true : (bool)o; }
			set { ViewState["Visible"] = value; OnColumnChanged(); }
		}

		/// <summary>Whether the column stays in the fixed (non-scrolling) part of the grid.</summary>
		[DefaultValue(false)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual bool Fixed
		{
			get { object o = ViewState["Fixed"]; return o == null ? false : (bool)o; }
			set { ViewState["Fixed"] = value; OnColumnChanged(); }
		}

		[DefaultValue(true)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual bool AllowAutoSize
		{
			get { object o = ViewState["AllowAutoSize"]; return o == null ? true : (bool)o; }
			set { ViewState["AllowAutoSize"] = value; OnColumnChanged(); }
		}

		/// <summary>The aggregate shown for the column in group header and footer rows.</summary>
		[DefaultValue(AggregateEnum.None)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual AggregateEnum Aggregate
		{
			get { object o = ViewState["Aggregate"]; return o == null ? AggregateEnum.None : (AggregateEnum)o; }
			set { ViewState["Aggregate"] = value; OnColumnChanged(); }
		}

		/// <summary>Whether runs of equal values in the column are merged into one cell.</summary>
		[DefaultValue(RowMergeEnum.None)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual RowMergeEnum RowMerge
		{
			get { object o = ViewState["RowMerge"]; return o == null ? RowMergeEnum.None : (RowMergeEnum)o; }
			set { ViewState["RowMerge"] = value; OnColumnChanged(); }
		}

		/// <summary>The position of the column among the grid's grouped columns; -1 when it is not grouped.</summary>
		[Browsable(false)]
		[DefaultValue(-1)]
		public virtual int GroupedIndex
		{
			get { object o = ViewState["GroupedIndex"]; return o == null ? -1 : (int)o; }
			set { ViewState["GroupedIndex"] = value; }
		}

		internal bool IsGrouped
		{
			get { return GroupedIndex >= 0; }
		}

		internal bool IsGrouping
		{
			get { return IsGrouped; }
		}

		internal bool MU
		{
			get { return IsGrouped; }
		}

		/// <summary>The width the column was given; empty when unset.</summary>
		internal Unit ColumnWidth
		{
			get { return _itemStyle == null ? Unit.Empty : _itemStyle.Width; }
		}

		internal Unit MW
		{
			get { return ColumnWidth; }
		}

		/// <summary>The width written for the column: its own, else the grid's default column width.</summary>
		internal Unit RenderedWidth
		{
			get
			{
				Unit width = ColumnWidth;
				if (width.IsEmpty && _grid != null)
					return _grid.DefaultColumnWidth;
				return width;
			}
		}

		/// <summary>The values the column's data cells were bound to, by item index, kept across postbacks.</summary>
		internal ArrayList GroupValues
		{
			get
			{
				ArrayList values = (ArrayList)ViewState["GroupValues"];
				if (values == null)
				{
					values = new ArrayList();
					ViewState["GroupValues"] = values;
				}
				return values;
			}
		}

		/// <summary>Stores the value of the data cell of one item.</summary>
		internal void SetGroupValue(int itemIndex, object value)
		{
			if (itemIndex < 0)
				return;
			ArrayList values = GroupValues;
			while (values.Count <= itemIndex)
				values.Add(null);
			values[itemIndex] = value == null || value == System.DBNull.Value ? string.Empty : value.ToString();
			// the list is changed in place: mark it so that it is saved
			ViewState.SetItemDirty("GroupValues", true);
		}

		#endregion

		#region styles and grouping

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[Layout(LayoutTypeFlags.Styles)]
		public virtual TableItemStyle HeaderStyle
		{
			get { return _headerStyle ?? (_headerStyle = NewStyle()); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[Layout(LayoutTypeFlags.Styles)]
		public virtual TableItemStyle FooterStyle
		{
			get { return _footerStyle ?? (_footerStyle = NewStyle()); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[Layout(LayoutTypeFlags.Styles)]
		public virtual TableItemStyle ItemStyle
		{
			get { return _itemStyle ?? (_itemStyle = NewStyle()); }
		}

		internal TableItemStyle HeaderStyleOrNull { get { return _headerStyle; } }

		internal TableItemStyle FooterStyleOrNull { get { return _footerStyle; } }

		internal TableItemStyle ItemStyleOrNull { get { return _itemStyle; } }

		private TableItemStyle NewStyle()
		{
			TableItemStyle style = new TableItemStyle();
			if (_tracking)
				((IStateManager)style).TrackViewState();
			return style;
		}

		/// <summary>How the grid groups its rows on this column.</summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[Layout(LayoutTypeFlags.Behavior)]
		public virtual GroupInfo GroupInfo
		{
			get
			{
				if (_groupInfo == null)
				{
					_groupInfo = new GroupInfo();
					_groupInfo.OwnerColumn = this;
				}
				return _groupInfo;
			}
		}

		internal GroupInfo RawGroupInfo
		{
			get { return _groupInfo; }
		}

		#endregion

		#region cells

		/// <summary>Builds the cell of this column in a row of the given type.</summary>
		internal void InitializeCell(TableCell cell, int index, C1ListItemType itemType)
		{
			OnInitializeCell(cell, index, itemType);
		}

		internal virtual void OnInitializeCell(TableCell cell, int index, C1ListItemType itemType)
		{
			OnCellBinding(cell, index, itemType);
		}

		/// <summary>
		/// The cells every column kind shares: the header (a sort link when the grid sorts, and the image of the
		/// column's sort direction), the footer text and the column's cell in the group area.
		/// </summary>
		internal virtual void OnCellBinding(TableCell cell, int index, C1ListItemType itemType)
		{
			switch (itemType)
			{
				case C1ListItemType.Header:
				{
					string text = HeaderText.Length == 0 ? "&nbsp;" : HeaderText;
					string sortExpression = SortExpression;
					C1BoundColumn bound = this as C1BoundColumn;
					if (sortExpression.Length == 0 && bound != null)
						sortExpression = bound.DataField;
					if (_grid != null && _grid.AllowSorting && sortExpression.Length > 0 && !DesignMode)
					{
						ColorInheritingLinkButton link = new ColorInheritingLinkButton();
						link.Text = text;
						link.CommandName = "Sort_" + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
						link.CommandArgument = sortExpression;
						link.CausesValidation = false;
						cell.Controls.Add(link);
					}
					else
						cell.Text = text;
					AddSortImage(cell);
					break;
				}
				case C1ListItemType.Footer:
					cell.Text = FooterText.Length == 0 ? "&nbsp;" : FooterText;
					break;
				case C1ListItemType.GroupColumn:
					cell.Controls.Add(new LiteralControl(HeaderText.Length == 0 ? "&nbsp;" : HeaderText));
					AddSortImage(cell);
					break;
			}
		}

		private void AddSortImage(TableCell cell)
		{
			if (_grid == null || SortDirection == C1SortDirection.NotSet)
				return;
			Image image = new Image();
			image.ImageUrl = SortDirection == C1SortDirection.Ascending ? _grid.ImageSortAscending : _grid.ImageSortDescending;
			image.BorderStyle = BorderStyle.None;
			if (cell.Controls.Count == 0 && cell.Text.Length > 0)
			{
				// the text and the image both as controls, for a cell renders either its text or its controls
				cell.Controls.Add(new LiteralControl(cell.Text));
				cell.Text = string.Empty;
			}
			cell.Controls.Add(image);
		}

		/// <summary>Forgets what the column found in the data source it was last bound to.</summary>
		internal virtual void ResetBindings()
		{
		}

		public override string ToString()
		{
			return HeaderText;
		}

		#endregion

		#region view state

		protected StateBag ViewState
		{
			get { return _viewState; }
		}

		protected bool IsTrackingViewState
		{
			get { return _tracking; }
		}

		protected virtual void TrackViewState()
		{
			_tracking = true;
			((IStateManager)_viewState).TrackViewState();
			if (_headerStyle != null)
				((IStateManager)_headerStyle).TrackViewState();
			if (_footerStyle != null)
				((IStateManager)_footerStyle).TrackViewState();
			if (_itemStyle != null)
				((IStateManager)_itemStyle).TrackViewState();
		}

		/// <summary>
		/// The state is never null: it carries the column's first position, by which its collection matches it to
		/// the column again. Its slots: bag, header, footer and item styles, grouping, first position.
		/// </summary>
		protected virtual object SaveViewState()
		{
			object[] state = new object[6];
			state[0] = ((IStateManager)_viewState).SaveViewState();
			state[1] = _headerStyle != null ? ((IStateManager)_headerStyle).SaveViewState() : null;
			state[2] = _footerStyle != null ? ((IStateManager)_footerStyle).SaveViewState() : null;
			state[3] = _itemStyle != null ? ((IStateManager)_itemStyle).SaveViewState() : null;
			state[4] = _groupInfo != null ? ((IStateManager)_groupInfo).SaveViewState() : null;
			state[5] = OriginalOrder;
			return state;
		}

		protected virtual void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			if (state[0] != null)
				((IStateManager)_viewState).LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager)HeaderStyle).LoadViewState(state[1]);
			if (state[2] != null)
				((IStateManager)FooterStyle).LoadViewState(state[2]);
			if (state[3] != null)
				((IStateManager)ItemStyle).LoadViewState(state[3]);
			if (state[4] != null)
				((IStateManager)GroupInfo).LoadViewState(state[4]);
			OriginalOrder = (int)state[5];
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return IsTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			return SaveViewState();
		}

		void IStateManager.LoadViewState(object state)
		{
			LoadViewState(state);
		}

		#endregion
	}

	/// <summary>
	/// A range of rows of one column: IJ (Top) is its first row, IL (Bottom) its last, IK its column. Written from
	/// its callers (the group builder and the fixed-part table), which name the rows both ways.
	/// </summary>
	internal class RowSpanRange
	{
		internal int IJ;
		internal int IK;
		internal int IL;

		internal RowSpanRange(int row, int column)
		{
			IJ = row;
			IL = row;
			IK = column;
		}

		internal int Top
		{
			get { return IJ; }
			set { IJ = value; }
		}

		internal int Bottom
		{
			get { return IL; }
			set { IL = value; }
		}
	}

	/// <summary>
	/// The value a grid cell shows, as the group builder and the row merging compare it, and the row merging of the
	/// grid's main table (the split layout merges in its fixed-part tables instead). Written from its callers, which
	/// name the value both GetCellValue and ka.
	/// </summary>
	internal class CellValueHelper
	{
		private C1WebGrid _grid;
		private ColumnHeaderTable _table;

		internal CellValueHelper(C1WebGrid grid, ColumnHeaderTable table)
		{
			_grid = grid;
			_table = table;
		}

		/// <summary>The text of the cell, or of the text controls in it (links, labels, bound literals, text boxes).</summary>
		internal static string GetCellValue(C1Column col, TableCell cell)
		{
			if (!cell.HasControls())
				return cell.Text;
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			foreach (Control control in cell.Controls)
			{
				ITextControl textControl = control as ITextControl;
				if (textControl != null)
					text.Append(textControl.Text);
				else if (control is LiteralControl)
					text.Append(((LiteralControl)control).Text);
			}
			return text.ToString();
		}

		internal static string ka(C1Column col, TableCell cell)
		{
			return GetCellValue(col, cell);
		}

		/// <summary>Merges the runs of equal values of each visible column whose RowMerge asks for it.</summary>
		internal void Apply()
		{
			if (_table == null || _grid.allColumns == null)
				return;
			for (int colIndex = 0; colIndex < _grid.allColumns.Count; colIndex++)
			{
				C1Column col = _grid.allColumns[colIndex];
				if (col.Visible && col.RowMerge != RowMergeEnum.None)
					MergeColumnRows(colIndex, col);
			}
		}

		private void MergeColumnRows(int colIndex, C1Column col)
		{
			TableRowCollection rows = _table.Rows;
			for (int r = 0; r < rows.Count; r++)
			{
				RowSpanRange range = GetRange(r, colIndex, col);
				if (range.Bottom != range.Top)
				{
					rows[range.Top].Cells[colIndex].RowSpan = range.Bottom - range.Top + 1;
					for (int i = range.Top + 1; i <= range.Bottom; i++)
						rows[i].Cells[colIndex].Visible = false;
					r = range.Bottom;
				}
			}
		}

		private static bool IsDataItem(TableRow row)
		{
			C1GridItem item = row as C1GridItem;
			if (item == null)
				return false;
			switch (item.ItemType)
			{
				case C1ListItemType.AlternatingItem:
				case C1ListItemType.EditItem:
				case C1ListItemType.Item:
				case C1ListItemType.SelectedItem:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The run of equal values that starts at a row; a Restricted column's run is clipped to the run at the same
		/// row of the nearest visible column on its left.
		/// </summary>
		private RowSpanRange GetRange(int rowIndex, int colIndex, C1Column col)
		{
			TableRowCollection rows = _table.Rows;
			RowSpanRange range = new RowSpanRange(rowIndex, colIndex);
			if (!IsDataItem(rows[rowIndex]) || rows[rowIndex].Cells.Count <= colIndex)
				return range;
			string value = GetCellValue(col, rows[rowIndex].Cells[colIndex]);
			while (range.Bottom < rows.Count - 1)
			{
				TableRow next = rows[range.Bottom + 1];
				if (!IsDataItem(next) || next.Cells.Count <= colIndex || GetCellValue(col, next.Cells[colIndex]) != value)
					break;
				range.Bottom++;
			}
			if (col.RowMerge == RowMergeEnum.Restricted)
			{
				for (int left = colIndex - 1; left >= 0; left--)
				{
					C1Column leftCol = _grid.allColumns[left];
					if (!leftCol.Visible)
						continue;
					RowSpanRange leftRange = GetRange(rowIndex, left, leftCol);
					range.Bottom = System.Math.Min(range.Bottom, leftRange.Bottom);
					break;
				}
			}
			return range;
		}
	}

	/// <summary>A data cell for the Netscape and Gecko browsers, whose width and height the grid sets itself.</summary>
	internal class BrowserCell : TableCell
	{
	}

	/// <summary>A header cell for the Netscape and Gecko browsers, whose width and height the grid sets itself.</summary>
	internal class BrowserHeaderCell : TableHeaderCell
	{
	}
}
