/*
 * Server-side model of the MultiRow grid. A MultiRow<T> holds ordered CellGroups, each with
 * ordered Cells, plus optional header groups. Its constructor resets several inherited grid
 * defaults, such as column generation, dragging and merging, to off. GetColumn maps a CellInfo (a
 * group index plus a cell index) back to a Cell, and GetFlatColumns lists every group's cells in
 * order. Lists are created on first read, and the HtmlHelper reaches groups and cells when they
 * are built through the fluent builders.
 */
#pragma warning disable 1591
namespace C1.Web.Mvc.MultiRow {
	/// <summary>
	/// Represents a group of <see cref="Cell"/> objects related to a data column
	/// that get displayed underneath the parent column's cell.
	/// </summary>
	public class CellGroup {
		/// <summary>
		/// Created on first read of Cells, so a group never exposes a null list.
		/// </summary>
		private global::System.Collections.Generic.IList<Cell> _cells;
		private readonly global::System.Web.Mvc.HtmlHelper _helper;

		/// <summary>
		/// The parameterless form leaves Helper null, so cells built later through
		/// CellGroupBuilder.Cells also get a null helper.
		/// </summary>
		public CellGroup() : this((global::System.Web.Mvc.HtmlHelper)null) {
		}

		/// <summary>
		/// Initialize only sets Colspan to 1 and IsRowHeader to false. These values match the
		/// DefaultValue attributes below, so the two must be changed together.
		/// </summary>
		internal CellGroup(global::System.Web.Mvc.HtmlHelper helper) {
			Initialize();
			_helper = helper;
		}

		private global::System.Collections.Generic.IList<Cell> _GetCells() {
			if (_cells != null) {
				return _cells;
			}
			return _cells = new global::System.Collections.Generic.List<Cell>();
		}

		private void Initialize() {
			Colspan = 1;
			IsRowHeader = false;
		}

		public string Header {
			get;
			set;
		}

		[global::System.ComponentModel.DefaultValue(1)]
		public int Colspan {
			get;
			set;
		}

		public global::System.Collections.Generic.IList<Cell> Cells {
			get { return _GetCells(); }
		}

		[global::System.ComponentModel.DefaultValue(false)]
		public bool IsRowHeader {
			get;
			set;
		}

		/// <summary>
		/// Gets a reference to the MultiRow container HTML helper.
		/// </summary>
		[global::SmartAssembly.Attributes.DoNotObfuscateAttribute]
		internal global::System.Web.Mvc.HtmlHelper Helper {
			get { return _helper; }
		}
	}
	/// <summary>
	/// The MultiRow control enables you to create tables where each data item may span multiple rows.
	/// </summary>
	[global::C1.Web.Mvc.WebResources.Scripts(typeof(global::C1.Web.Mvc.MultiRow.WebResources.Definitions.MultiRow))]
	public class MultiRow<T> : FlexGridBase<T> {
		/// <summary>
		/// Both layout lists are created on first access through the getters below.
		/// </summary>
		private global::System.Collections.Generic.IList<CellGroup> _layoutDefinition;
		private global::System.Collections.Generic.IList<HeaderCellGroup> _headerLayoutDefinition;
		/// <summary>
		/// Key under which the static constructor registers the CellInfo sort descriptor.
		/// </summary>
		private const string MultiRowSort = "MultiRowSort";
		/// <summary>
		/// Returned as ClientSubModule.
		/// </summary>
		private const string ClientModuleMultirow = "grid.multirow.";

		private global::System.Collections.Generic.IList<CellGroup> _GetLayoutDefinition() {
			return _layoutDefinition ?? (_layoutDefinition = new global::System.Collections.Generic.List<CellGroup>());
		}

		private global::System.Collections.Generic.IList<HeaderCellGroup> _GetHeaderLayoutDefinition() {
			return _headerLayoutDefinition ?? (_headerLayoutDefinition = new global::System.Collections.Generic.List<HeaderCellGroup>());
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::System.Collections.Generic.IList<Column> Columns {
			get { return base.Columns; }
		}

		/// <summary>
		/// MultiRowBuilder never writes these two properties, because its setters for them return
		/// without assigning.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string OnClientDraggingColumnOver {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string OnClientDraggingRowOver {
			get;
			set;
		}

		public MultiRow(global::System.Web.Mvc.HtmlHelper helper, string selector = null) : base(helper, selector) {
			Initialize();
		}

		/// <summary>
		/// Replaces inherited defaults: the grid does not generate columns, drag or merge unless a
		/// view asks, headers are centered vertically, and header collapsing is off. Each value
		/// matches the DefaultValue attribute on its property.
		/// </summary>
		private void Initialize() {
			AutoGenerateColumns = false;
			AllowDragging = global::C1.Web.Mvc.Grid.AllowDragging.None;
			AllowMerging = global::C1.Web.Mvc.Grid.AllowMerging.None;
			CenterHeadersVertically = true;
			CollapsedHeaders = false;
			ShowHeaderCollapseButton = false;
			MultiRowGroupHeaders = false;
		}

		[global::C1.JsonNet.Json(2)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.DefaultValue(false)]
		public override bool AutoGenerateColumns {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.DefaultValue(global::C1.Web.Mvc.Grid.AllowDragging.None)]
		public override global::C1.Web.Mvc.Grid.AllowDragging AllowDragging {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.DefaultValue(global::C1.Web.Mvc.Grid.AllowMerging.None)]
		public override global::C1.Web.Mvc.Grid.AllowMerging AllowMerging {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string ChildItemsPath {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string OnClientDraggedColumn {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string OnClientDraggedRow {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string OnClientDraggingColumn {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string OnClientDraggingRow {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override string ColumnLayout {
			get;
			set;
		}

		/// <summary>
		/// Cell groups in display order. GetColumn indexes into this list by CellInfo.Group.
		/// </summary>
		public global::System.Collections.Generic.IList<CellGroup> LayoutDefinition {
			get { return _GetLayoutDefinition(); }
		}

		public override bool NewRowAtTop {
			get;
			set;
		}

		[global::System.ComponentModel.DefaultValue(true)]
		public bool CenterHeadersVertically {
			get;
			set;
		}

		/// <summary>
		/// Nullable, so a view can store null, although construction sets it to false.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(false)]
		public bool? CollapsedHeaders {
			get;
			set;
		}

		[global::System.ComponentModel.DefaultValue(false)]
		public bool ShowHeaderCollapseButton {
			get;
			set;
		}

		public string OnClientCollapsedHeadersChanging {
			get;
			set;
		}

		public string OnClientCollapsedHeadersChanged {
			get;
			set;
		}

		[global::System.ComponentModel.DefaultValue(false)]
		public bool MultiRowGroupHeaders {
			get;
			set;
		}

		public global::System.Collections.Generic.IList<HeaderCellGroup> HeaderLayoutDefinition {
			get { return _GetHeaderLayoutDefinition(); }
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override bool AllowPinning {
			get;
			set;
		}

		/// <summary>
		/// A static constructor in a generic class runs once per closed type, so the descriptor is
		/// registered once for each T used. For example, MultiRow&lt;Order&gt; and
		/// MultiRow&lt;Customer&gt; together register it twice.
		/// </summary>
		static MultiRow() {
			global::C1.Web.Mvc.Grid.SortHelper.AddSortDescriptor<CellInfo>(MultiRowSort);
		}

		internal override global::System.Type LicenseDetectorType {
			get { return typeof(LicenseDetector); }
		}

		internal override string ClientSubModule {
			get { return ClientModuleMultirow; }
		}

		internal override bool SupportsUnobtrusiveValidation {
			get { return true; }
		}

		/// <summary>
		/// Flattens the groups in order, and the cells in order within each group: groups A(a1, a2)
		/// and B(b1) yield a1, a2, b1. The sequence is lazy, so it reflects LayoutDefinition as it
		/// stands when enumerated.
		/// </summary>
		internal override global::System.Collections.Generic.IEnumerable<ColumnBase> GetFlatColumns() {
			return global::System.Linq.Enumerable.SelectMany(LayoutDefinition, g => g.Cells);
		}

		/// <summary>
		/// Resolves a cell by its group index, then by its index within that group, and returns
		/// null when either is out of range. With two groups holding 2 and 1 cells, Group 1 with
		/// Index 0 gives the second group's only cell, while Group 2, or Group 1 with Index 1,
		/// gives null. A CellInfo left at its default Group of -1 also gives null.
		/// </summary>
		internal override ColumnBase GetColumn(ColumnInfo columnInfo) {
			CellInfo cellInfo = columnInfo as CellInfo;
			if (cellInfo.Group < 0 || cellInfo.Group >= LayoutDefinition.Count) {
				return null;
			}
			CellGroup group = LayoutDefinition[cellInfo.Group];
			if (cellInfo.Index < 0 || cellInfo.Index >= group.Cells.Count) {
				return null;
			}
			return group.Cells[cellInfo.Index];
		}
	}
	/// <summary>
	/// Represents a cell in the <see cref="MultiRow{T}"/> control.
	/// </summary>
	public class Cell : ColumnBase {
		private readonly global::System.Web.Mvc.HtmlHelper _helper;

		/// <summary>
		/// Dragging, resizing and visibility start on, and Colspan starts at 1, matching their
		/// DefaultValue attributes. AllowMerging and Rowspan stay at false and 0.
		/// </summary>
		private void Initialize() {
			AllowDragging = true;
			AllowResizing = true;
			Visible = true;
			Colspan = 1;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override bool AllowMerging {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.DefaultValue(true)]
		public override bool AllowDragging {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.DefaultValue(true)]
		public override bool AllowResizing {
			get;
			set;
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.DefaultValue(true)]
		public override bool Visible {
			get;
			set;
		}

		[global::System.ComponentModel.DefaultValue(1)]
		public int Colspan {
			get;
			set;
		}

		public int Rowspan {
			get;
			set;
		}

		public Cell() : this((global::System.Web.Mvc.HtmlHelper)null) {
		}

		/// <summary>
		/// The helper is passed to ColumnBase and is also kept in _helper.
		/// </summary>
		internal Cell(global::System.Web.Mvc.HtmlHelper helper) : base(helper) {
			Initialize();
			_helper = helper;
		}
	}
}
namespace C1.Web.Mvc.MultiRow {
	/// <summary>
	/// Identifies a cell by its group and its position for GetColumn.
	/// </summary>
	public class CellInfo : ColumnInfo {
		public CellInfo() {
			// A value of -1 means no group, and GetColumn returns null for it.
			Group = -1;
		}

		public int Group {
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the index of a Column in a flat list.
		/// </summary>
		public override int Index {
			get { return base.Index; }
			set { base.Index = value; }
		}
	}
}
