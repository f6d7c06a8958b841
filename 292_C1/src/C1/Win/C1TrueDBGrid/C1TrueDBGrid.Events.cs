// The grid's public events, which stand in no part: 131's Frame declares an empty protected virtual On... method for
// each ("Raises the <b>Xxx</b> event"; On_Init, On_AddNew and On_Scroll raise Init, AddNew and Scroll), and the
// frame's Notify... methods call them from the views (the hierarchical view's Expand/Collapse, the filter bar's
// FilterChange, the painting's FetchRowStyle, the Row property's BeforeRowColChange, ...). Each event is declared and
// raised by its override as 131's C1TrueDBDropdown does for the drop-down. FormatText, ButtonClick, AfterDelete,
// FetchSellaRex, RowColChange and Error are declared in Design.Unbound.cs.
using System;
using System.ComponentModel;

namespace C1.Win.C1TrueDBGrid
{
	public partial class C1TrueDBGrid
	{
		/// <summary>Occurs after a cell's changed value was written to the data source.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.AfterColUpdate", "Occurs after a cell's changed value was written to the data source.")]
		public event ColEventHandler AfterColUpdate;
		protected override void OnAfterColUpdate(ColEventArgs e)
		{
			if (AfterColUpdate != null) AfterColUpdate(this, e);
		}

		/// <summary>Occurs after a new row was added to the data source.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.AfterInsert", "Occurs after a new row was added to the data source.")]
		public event System.EventHandler AfterInsert;
		protected override void OnAfterInsert(System.EventArgs e)
		{
			if (AfterInsert != null) AfterInsert(this, e);
		}

		/// <summary>Occurs after a changed row was written to the data source.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.AfterUpdate", "Occurs after a changed row was written to the data source.")]
		public event System.EventHandler AfterUpdate;
		protected override void OnAfterUpdate(System.EventArgs e)
		{
			if (AfterUpdate != null) AfterUpdate(this, e);
		}

		/// <summary>Occurs before a cell's changed value is written; cancelling keeps the old value.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.BeforeColUpdate", "Occurs before a cell's changed value is written; cancelling keeps the old value.")]
		public event BeforeColUpdateEventHandler BeforeColUpdate;
		protected override void OnBeforeColUpdate(BeforeColUpdateEventArgs e)
		{
			if (BeforeColUpdate != null) BeforeColUpdate(this, e);
		}

		/// <summary>Occurs before rows are deleted; cancelling keeps them.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.BeforeDelete", "Occurs before rows are deleted; cancelling keeps them.")]
		public event System.ComponentModel.CancelEventHandler BeforeDelete;
		protected override void OnBeforeDelete(System.ComponentModel.CancelEventArgs e)
		{
			if (BeforeDelete != null) BeforeDelete(this, e);
		}

		/// <summary>Occurs before a new row is added; cancelling adds none.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.BeforeInsert", "Occurs before a new row is added; cancelling adds none.")]
		public event System.ComponentModel.CancelEventHandler BeforeInsert;
		protected override void OnBeforeInsert(System.ComponentModel.CancelEventArgs e)
		{
			if (BeforeInsert != null) BeforeInsert(this, e);
		}

		/// <summary>Occurs before a changed row is written; cancelling keeps it unwritten.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.BeforeUpdate", "Occurs before a changed row is written; cancelling keeps it unwritten.")]
		public event System.ComponentModel.CancelEventHandler BeforeUpdate;
		protected override void OnBeforeUpdate(System.ComponentModel.CancelEventArgs e)
		{
			if (BeforeUpdate != null) BeforeUpdate(this, e);
		}

		/// <summary>Occurs when a column is resized.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ColResize", "Occurs when a column is resized.")]
		public event ColResizeEventHandler ColResize;
		protected override void OnColResize(ColResizeEventArgs e)
		{
			if (ColResize != null) ColResize(this, e);
		}

		/// <summary>Occurs when a column header is clicked.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.HeadClick", "Occurs when a column header is clicked.")]
		public event ColEventHandler HeadClick;
		protected override void OnHeadClick(ColEventArgs e)
		{
			if (HeadClick != null) HeadClick(this, e);
		}

		/// <summary>Occurs when a column footer is clicked.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.FootClick", "Occurs when a column footer is clicked.")]
		public event ColEventHandler FootClick;
		protected override void OnFootClick(ColEventArgs e)
		{
			if (FootClick != null) FootClick(this, e);
		}

		/// <summary>Occurs when a cell of an owner-drawn column is painted.</summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.OwnerDrawCell", "Occurs when a cell of an owner-drawn column is painted.")]
		public event OwnerDrawCellEventHandler OwnerDrawCell;
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			if (OwnerDrawCell != null) OwnerDrawCell(this, e);
		}

		/// <summary>Occurs when a cell of an owner-drawn column is printed.</summary>
		[C1Category("Printing")]
		[C1Description("C1TrueDBGrid.OwnerDrawCellPrint", "Occurs when a cell of an owner-drawn column is printed.")]
		public event OwnerDrawCellEventHandler OwnerDrawCellPrint;
		protected override void OnOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
		{
			if (OwnerDrawCellPrint != null) OwnerDrawCellPrint(this, e);
		}

		/// <summary>Occurs when a printed page's header is drawn.</summary>
		[C1Category("Printing")]
		[C1Description("C1TrueDBGrid.OwnerDrawPageHeader", "Occurs when a printed page's header is drawn.")]
		public event OwnerDrawPageEventHandler OwnerDrawPageHeader;
		protected override void OnOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
		{
			if (OwnerDrawPageHeader != null) OwnerDrawPageHeader(this, e);
		}

		/// <summary>Occurs when a printed page's footer is drawn.</summary>
		[C1Category("Printing")]
		[C1Description("C1TrueDBGrid.OwnerDrawPageFooter", "Occurs when a printed page's footer is drawn.")]
		public event OwnerDrawPageEventHandler OwnerDrawPageFooter;
		protected override void OnOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
		{
			if (OwnerDrawPageFooter != null) OwnerDrawPageFooter(this, e);
		}

		/// <summary>Occurs before the current row or column changes; cancelling keeps them.</summary>
		[C1Category("Focus")]
		[C1Description("C1TrueDBGrid.BeforeRowColChange", "Occurs before the current row or column changes; cancelling keeps them.")]
		public event System.ComponentModel.CancelEventHandler BeforeRowColChange;
		protected override void OnBeforeRowColChange(System.ComponentModel.CancelEventArgs e)
		{
			if (BeforeRowColChange != null) BeforeRowColChange(this, e);
		}

		/// <summary>Occurs when the rows are resized.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.RowResize", "Occurs when the rows are resized.")]
		public event System.ComponentModel.CancelEventHandler RowResize;
		protected override void OnRowResize(System.ComponentModel.CancelEventArgs e)
		{
			if (RowResize != null) RowResize(this, e);
		}

		/// <summary>Occurs when the grid scrolls.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Scroll", "Occurs when the grid scrolls.")]
		public event System.ComponentModel.CancelEventHandler Scroll;
		protected override void On_Scroll(System.ComponentModel.CancelEventArgs e)
		{
			if (Scroll != null) Scroll(this, e);
		}

		/// <summary>Occurs when the selection changes.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.SelChange", "Occurs when the selection changes.")]
		public event System.ComponentModel.CancelEventHandler SelChange;
		protected override void OnSelChange(System.ComponentModel.CancelEventArgs e)
		{
			if (SelChange != null) SelChange(this, e);
		}

		/// <summary>Occurs when the current split changes.</summary>
		[C1Category("Focus")]
		[C1Description("C1TrueDBGrid.SplitChange", "Occurs when the current split changes.")]
		public event System.EventHandler SplitChange;
		protected override void OnSplitChange(System.EventArgs e)
		{
			if (SplitChange != null) SplitChange(this, e);
		}

		/// <summary>Occurs when a split was added.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.SplitAdded", "Occurs when a split was added.")]
		public event System.EventHandler SplitAdded;
		protected override void OnSplitAdded(System.EventArgs e)
		{
			if (SplitAdded != null) SplitAdded(this, e);
		}

		/// <summary>Occurs when a split was removed.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.SplitRemoved", "Occurs when a split was removed.")]
		public event System.EventHandler SplitRemoved;
		protected override void OnSplitRemoved(System.EventArgs e)
		{
			if (SplitRemoved != null) SplitRemoved(this, e);
		}

		/// <summary>Occurs when the text of the cell being edited changes.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Change", "Occurs when the text of the cell being edited changes.")]
		public event System.EventHandler Change;
		protected override void OnChange(System.EventArgs e)
		{
			if (Change != null) Change(this, e);
		}

		/// <summary>Occurs when an unbound column's cell needs its value.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.UnboundColumnFetch", "Occurs when an unbound column's cell needs its value.")]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch;
		protected override void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			if (UnboundColumnFetch != null) UnboundColumnFetch(this, e);
		}

		/// <summary>Occurs after an unbound column's cell was changed.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.UnboundColumnUpdated", "Occurs after an unbound column's cell was changed.")]
		public event UnboundColumnFetchEventHandler UnboundColumnUpdated;
		protected override void OnUnboundColumnUpdated(UnboundColumnFetchEventArgs e)
		{
			if (UnboundColumnUpdated != null) UnboundColumnUpdated(this, e);
		}

		/// <summary>Occurs after a cell's editing ended.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.AfterColEdit", "Occurs after a cell's editing ended.")]
		public event ColEventHandler AfterColEdit;
		protected override void OnAfterColEdit(ColEventArgs e)
		{
			if (AfterColEdit != null) AfterColEdit(this, e);
		}

		/// <summary>Occurs before a cell's editing begins; cancelling keeps the cell unedited.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.BeforeColEdit", "Occurs before a cell's editing begins; cancelling keeps the cell unedited.")]
		public event BeforeColEditEventHandler BeforeColEdit;
		protected override void OnBeforeColEdit(BeforeColEditEventArgs e)
		{
			if (BeforeColEdit != null) BeforeColEdit(this, e);
		}

		/// <summary>Occurs when the cell being edited is first changed.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ColEdit", "Occurs when the cell being edited is first changed.")]
		public event ColEventHandler ColEdit;
		protected override void OnColEdit(ColEventArgs e)
		{
			if (ColEdit != null) ColEdit(this, e);
		}

		/// <summary>Occurs when a split's first visible row changes.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.FirstRowChange", "Occurs when a split's first visible row changes.")]
		public event SplitEventHandler FirstRowChange;
		protected override void OnFirstRowChange(SplitEventArgs e)
		{
			if (FirstRowChange != null) FirstRowChange(this, e);
		}

		/// <summary>Occurs when a split's first visible column changes.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.LeftColChange", "Occurs when a split's first visible column changes.")]
		public event SplitEventHandler LeftColChange;
		protected override void OnLeftColChange(SplitEventArgs e)
		{
			if (LeftColChange != null) LeftColChange(this, e);
		}

		/// <summary>Occurs when an item of a column's combo box is selected.</summary>
		[Obsolete("Use the ComboSelected event")]
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ComboSelect", "Occurs when an item of a column's combo box is selected.")]
		public event ColEventHandler ComboSelect;
		[Obsolete("Use the ComboSelected event")]
		protected override void OnComboSelect(ColEventArgs e)
		{
			if (ComboSelect != null) ComboSelect(this, e);
		}

		/// <summary>Occurs after an item of a column's combo box was selected.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ComboSelected", "Occurs after an item of a column's combo box was selected.")]
		public event ComboEventHandler ComboSelected;
		protected override void OnComboSelected(ComboEventArgs e)
		{
			if (ComboSelected != null) ComboSelected(this, e);
		}

		/// <summary>Occurs when a typed value is not among the column's value items.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.ValueItemError", "Occurs when a typed value is not among the column's value items.")]
		public event ColEventHandler ValueItemError;
		protected override void OnValueItemError(ColEventArgs e)
		{
			if (ValueItemError != null) ValueItemError(this, e);
		}

		/// <summary>Occurs when a grouped row's cell asks for its style.</summary>
		[C1Category("Styles")]
		[C1Description("C1TrueDBGrid.FetchGroupSellaRex", "Occurs when a grouped row's cell asks for its style.")]
		public event FetchSellaRexEventHandler FetchGroupSellaRex;
		protected override void OnFetchGroupSellaRex(FetchSellaRexEventArgs e)
		{
			if (FetchGroupSellaRex != null) FetchGroupSellaRex(this, e);
		}

		/// <summary>Occurs when a row asks for its style.</summary>
		[C1Category("Styles")]
		[C1Description("C1TrueDBGrid.FetchRowStyle", "Occurs when a row asks for its style.")]
		public event FetchRowStyleEventHandler FetchRowStyle;
		protected override void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			if (FetchRowStyle != null) FetchRowStyle(this, e);
		}

		/// <summary>Occurs when a filter-bar cell asks for its style.</summary>
		[C1Category("Styles")]
		[C1Description("C1TrueDBGrid.FetchFilterStyle", "Occurs when a filter-bar cell asks for its style.")]
		public event FetchFilterStyleEventHandler FetchFilterStyle;
		protected override void OnFetchFilterStyle(FetchFilterStyleEventArgs e)
		{
			if (FetchFilterStyle != null) FetchFilterStyle(this, e);
		}

		/// <summary>Occurs when a new row is started.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.AddNew", "Occurs when a new row is started.")]
		public event System.EventHandler AddNew;
		protected override void On_AddNew(System.EventArgs e)
		{
			if (AddNew != null) AddNew(this, e);
		}

		/// <summary>Occurs when a column is moved.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.ColMove", "Occurs when a column is moved.")]
		public event ColMoveEventHandler ColMove;
		protected override void OnColMove(ColMoveEventArgs e)
		{
			if (ColMove != null) ColMove(this, e);
		}

		/// <summary>Occurs when a cell tip is to be shown.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.FetchCellTips", "Occurs when a cell tip is to be shown.")]
		public event FetchCellTipsEventHandler FetchCellTips;
		protected override void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			if (FetchCellTips != null) FetchCellTips(this, e);
		}

		/// <summary>Occurs when the grid is initialized.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.Init", "Occurs when the grid is initialized.")]
		public event System.EventHandler Init;
		protected override void On_Init(System.EventArgs e)
		{
			if (Init != null) Init(this, e);
		}

		/// <summary>Occurs when the data source changes.</summary>
		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.DataSourceChanged", "Occurs when the data source changes.")]
		public event System.EventHandler DataSourceChanged;
		protected override void OnDataSourceChanged(System.EventArgs e)
		{
			if (DataSourceChanged != null) DataSourceChanged(this, e);
		}

		/// <summary>Occurs when a band of the hierarchical view is closed; cancelling keeps it open.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Collapse", "Occurs when a band of the hierarchical view is closed; cancelling keeps it open.")]
		public event BandEventHandler Collapse;
		protected override void OnCollapse(BandEventArgs e)
		{
			if (Collapse != null) Collapse(this, e);
		}

		/// <summary>Occurs when a band of the hierarchical view is opened; cancelling keeps it closed.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Expand", "Occurs when a band of the hierarchical view is opened; cancelling keeps it closed.")]
		public event BandEventHandler Expand;
		protected override void OnExpand(BandEventArgs e)
		{
			if (Expand != null) Expand(this, e);
		}

		/// <summary>Occurs when a column is moved in or out of the grouping area.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.GroupColMove", "Occurs when a column is moved in or out of the grouping area.")]
		public event GroupColMoveEventHandler GroupColMove;
		protected override void OnGroupColMove(GroupColMoveEventArgs e)
		{
			if (GroupColMove != null) GroupColMove(this, e);
		}

		/// <summary>Occurs when a column header in the grouping area is clicked.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.GroupHeadClick", "Occurs when a column header in the grouping area is clicked.")]
		public event GroupColEventHandler GroupHeadClick;
		protected override void OnGroupHeadClick(GroupColEventArgs e)
		{
			if (GroupHeadClick != null) GroupHeadClick(this, e);
		}

		/// <summary>Occurs when a scroll tip is to be shown.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.FetchScrollTips", "Occurs when a scroll tip is to be shown.")]
		public event FetchScrollTipsEventHandler FetchScrollTips;
		protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			if (FetchScrollTips != null) FetchScrollTips(this, e);
		}

		/// <summary>Occurs when the filter bar's filter was applied.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.FilterChange", "Occurs when the filter bar's filter was applied.")]
		public event System.EventHandler FilterChange;
		protected override void OnFilterChange(System.EventArgs e)
		{
			if (FilterChange != null) FilterChange(this, e);
		}

		/// <summary>Occurs when a filter-bar cell's button is clicked.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.FilterButtonClick", "Occurs when a filter-bar cell's button is clicked.")]
		public event ColEventHandler FilterButtonClick;
		protected override void OnFilterButtonClick(ColEventArgs e)
		{
			if (FilterButtonClick != null) FilterButtonClick(this, e);
		}

		/// <summary>Occurs before a child grid opens; cancelling keeps it closed.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.BeforeOpen", "Occurs before a child grid opens; cancelling keeps it closed.")]
		public event System.ComponentModel.CancelEventHandler BeforeOpen;
		protected override void OnBeforeOpen(System.ComponentModel.CancelEventArgs e)
		{
			if (BeforeOpen != null) BeforeOpen(this, e);
		}

		/// <summary>Occurs before a child grid closes; cancelling keeps it open.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.BeforeClose", "Occurs before a child grid closes; cancelling keeps it open.")]
		public event System.ComponentModel.CancelEventHandler BeforeClose;
		protected override void OnBeforeClose(System.ComponentModel.CancelEventArgs e)
		{
			if (BeforeClose != null) BeforeClose(this, e);
		}

		/// <summary>Occurs when the rows are to be sorted.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Sort", "Occurs when the rows are to be sorted.")]
		public event FilterEventHandler Sort;
		protected override void OnSort(FilterEventArgs e)
		{
			if (Sort != null) Sort(this, e);
		}

		/// <summary>Occurs when the rows are to be filtered.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.Filter", "Occurs when the rows are to be filtered.")]
		public event FilterEventHandler Filter;
		protected override void OnFilter(FilterEventArgs e)
		{
			if (Filter != null) Filter(this, e);
		}

		/// <summary>Occurs after the rows were filtered.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.AfterFilter", "Occurs after the rows were filtered.")]
		public event FilterEventHandler AfterFilter;
		protected override void OnAfterFilter(FilterEventArgs e)
		{
			if (AfterFilter != null) AfterFilter(this, e);
		}

		/// <summary>Occurs after the rows were sorted.</summary>
		[C1Category("Action")]
		[C1Description("C1TrueDBGrid.AfterSort", "Occurs after the rows were sorted.")]
		public event FilterEventHandler AfterSort;
		protected override void OnAfterSort(FilterEventArgs e)
		{
			if (AfterSort != null) AfterSort(this, e);
		}

		/// <summary>Occurs when a grouped row's text is made.</summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.GroupText", "Occurs when a grouped row's text is made.")]
		public event GroupTextEventHandler GroupText;
		protected override void OnGroupText(GroupTextEventArgs e)
		{
			if (GroupText != null) GroupText(this, e);
		}

		/// <summary>Occurs when a grouped row's aggregate is made.</summary>
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.GroupAggregate", "Occurs when a grouped row's aggregate is made.")]
		public event GroupTextEventHandler GroupAggregate;
		protected override void OnGroupAggregate(GroupTextEventArgs e)
		{
			if (GroupAggregate != null) GroupAggregate(this, e);
		}

		/// <summary>Occurs when a row is placed in a group interval.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.GroupInterval", "Occurs when a row is placed in a group interval.")]
		public event GroupIntervalEventHandler GroupInterval;
		protected override void OnGroupInterval(GroupIntervalEventArgs e)
		{
			if (GroupInterval != null) GroupInterval(this, e);
		}

		/// <summary>Occurs when a column's filter editor opens.</summary>
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.CustomizeFilterEditor", "Occurs when a column's filter editor opens.")]
		public event CustomizeFilterEditorEventHandler CustomizeFilterEditor;
		protected override void OnCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
		{
			if (CustomizeFilterEditor != null) CustomizeFilterEditor(this, e);
		}
	}
}
