using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using C1.Web.Mvc;
using C1.Web.Mvc.Grid;
using System.Web.Mvc;
using System.Web.UI;
using System.Web;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using C1.Web;
using C1.JsonNet;
using System.Linq;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
	/// <summary>
	/// FlexGridBase.
	/// </summary>
	public abstract class FlexGridBase<T> : ItemsBoundControl<T>, IExtendable
	{

		#region fields

		/// <summary>
		/// This is one static instance shared by every grid. It is only the reference value that
		/// _ShouldSerializeSelection compares against.
		/// </summary>
		static readonly CellRange _defaultSelection = new CellRange(0, 0);
		/// <summary>
		/// Each grid has its own dictionary, so an entry added through one grid is not seen by
		/// others.
		/// </summary>
		readonly Dictionary<string, int> _defaultTypeWidth = new Dictionary<string, int>();

		/// <summary>
		/// Each grid starts from its own Clone of the shared default, not the shared object itself.
		/// Changes to a grid's selection therefore never touch the comparison value.
		/// </summary>
		CellRange _selection = _defaultSelection.Clone();
		IList<Column> _columns;
		CellTemplate _rowHeadersTemplate;
		CellTemplate _columnHeadersTemplate;
		CellTemplate _cellsTemplate;
		CellTemplate _topLeftCellsTemplate;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexGridBase{T}"/> class.
		/// </summary>
		/// <param name="helper">The <see cref="HtmlHelper" />.</param>
		/// <param name="selector">A CSS selector.</param>
		protected FlexGridBase(HtmlHelper helper, string selector = null)
			: base(helper, selector)
		{
			// Each default assigned in Initialize matches the [DefaultValue] attribute on its
			// property. When changing either one, change the other too.
			Initialize();
		}

		void Initialize()
		{
			AllowDragging = AllowDragging.Columns;
			AllowMerging = AllowMerging.None;
			AllowResizing = AllowResizing.Columns;
			// AllowSorting and SortingType are assigned separately here. Nothing in this class
			// derives one from the other.
			AllowSorting = true;
			AutoClipboard = true;
			AutoGenerateColumns = true;
			AutoSizeMode = AutoSizeMode.Both;
			HeadersVisibility = HeadersVisibility.All;
			SelectionMode = SelectionMode.CellRange;
			ShowGroups = true;
			ShowSort = true;
			TreeIndent = 14;

			DeferResizing = false;
			SortRowIndex = null;
			ShowSelectedHeaders = HeadersVisibility.None;
			PreserveOutlineState = true;
			PreserveSelectedState = true;
			ShowErrors = true;
			ValidateEdits = true;
			// ShowAlternatingRows has no field of its own. Setting it to true writes
			// AlternatingRowStep = 1.
			ShowAlternatingRows = true;
			KeyActionEnter = KeyAction.MoveDown;
			KeyActionTab = KeyAction.None;
			ShowDropDown = true;
			AutoScroll = true;
			// This runs after ShowAlternatingRows was set above, and that setter writes this same
			// property, so the value assigned here is the one that holds.
			AlternatingRowStep = 1;
			LazyRender = true;
			RefreshOnEdit = true;
			SortingType = C1.Web.Mvc.Grid.AllowSorting.SingleColumn;
			CopyHeaders = CopyHeader.None;
			// The same applies to AllowPinning and PinningType: each is set on its own, with no
			// link between them.
			AllowPinning = false;
			PinningType = PinningType.None;
			BigCheckboxes = false;
			PreserveWhiteSpace = false;
			ExpandSelectionOnCopyPaste = true;
		}

		#region Options

		/// <summary>
		/// Gets /sets a value that determines whether users can add rows in the grid interface.
		/// </summary>
		[Json(1)]
		public virtual bool AllowAddNew { get; set; }


		/// <summary>
		/// Gets /sets a value that determines whether users can delete rows in the grid interface.
		/// </summary>
		public virtual bool AllowDelete { get; set; }

		/// <summary>
		/// Gets /sets a value that determines what can be dragged using the mouse.
		/// </summary>
		[DefaultValue(AllowDragging.Columns)]
		public virtual AllowDragging AllowDragging { get; set; }

		/// <summary>
		/// Gets /sets a value that determines which cells should be merged when specific data is shown.
		/// </summary>
		[DefaultValue(AllowMerging.None)]
		public virtual AllowMerging AllowMerging { get; set; }

		/// <summary>
		/// Gets /sets a value that determines whether users can resize rows and columns with the mouse.
		/// </summary>
		[DefaultValue(AllowResizing.Columns)]
		public virtual AllowResizing AllowResizing { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether users can sort columns by clicking the
		/// column header cells.
		/// </summary>
		/// <remarks>
		/// This property has been deprecated; please use SortingType instead.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Obsolete("Please use SortingType instead.")]
		[DefaultValue(true)]
		public virtual bool AllowSorting { get; set; }

		/// <summary>
		/// Gets/sets a value that determines whether the grid should provide built-in support for clipboard copy and paste.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool AutoClipboard { get; set; }

		/// <summary>
		/// Gets /sets a value that determines whether columns are generated automatically according to the item source.
		/// </summary>
		[Json(2)]
		[DefaultValue(true)]
		public virtual bool AutoGenerateColumns { get; set; }

		/// <summary>
		/// Gets /sets a value that determines whether rows or columns are automatically sized to fit their content.
		/// </summary>
		[DefaultValue(AutoSizeMode.Both)]
		public virtual AutoSizeMode AutoSizeMode { get; set; }


		/// <summary>
		/// Gets/sets a value that determines the name of the property to get child rows from and adds a C1TreeView to the FlexGrid row headers.
		/// </summary>
		public virtual string ChildItemsPath { get; set; }

		/// <summary>
		/// Gets /sets a value that determines the number of columns frozen in place at the left side of the grid (they do not scroll horizontally with the rest of the grid's content).
		/// </summary>
		public virtual int FrozenColumns { get; set; }

		/// <summary>
		/// Gets /sets a value that determines the number of rows frozen in place at the top of the grid (they do not scroll vertically with the rest of the grid's content).
		/// </summary>
		public virtual int FrozenRows { get; set; }

		/// <summary>
		/// Gets /sets a value that determines the format string that describes the group header.
		/// </summary>
		public virtual string GroupHeaderFormat { get; set; }

		/// <summary>
		/// Gets /sets a value that determines whether to show column or row headers or both, or none.
		/// </summary>
		[DefaultValue(HeadersVisibility.All)]
		public virtual HeadersVisibility HeadersVisibility { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether users can edit cells in the grid interface.
		/// </summary>
		public virtual bool IsReadOnly { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the element (if any) that users can select
		/// by dragging the mouse or by using the keyboard. The default value is <see cref="SelectionMode.CellRange" />.
		/// </summary>
		[DefaultValue(SelectionMode.CellRange)]
		public virtual SelectionMode SelectionMode { get; set; }

		/// <summary>
		/// Gets /sets a value that determines whether 
		/// the GroupRow rows are generated depending on the GroupDescription specified.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool ShowGroups { get; set; }

		/// <summary>
		/// Gets /sets a value that determines whether column headers contain elements that
		/// users can click to sort the rows in the grid.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool ShowSort { get; set; }

		/// <summary>
		/// Gets /sets a value that determines the number of pixels to indent child cells
		/// to represent the grid's tree structure.
		/// </summary>
		[DefaultValue(14)]
		public virtual int TreeIndent { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user has finished autosizing a column width.
		/// </summary>
		public virtual string OnClientAutoSizedColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user has finished autosizing a row height.
		/// </summary>
		public virtual string OnClientAutoSizedRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user has double-clicked a column boundary.
		/// </summary>
		public virtual string OnClientAutoSizingColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user has double-clicked a row boundary.
		/// </summary>
		public virtual string OnClientAutoSizingRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when a cell is about to enter editing mode.
		/// </summary>
		public virtual string OnClientBeginningEdit { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called right after the user has finished editing a cell.
		/// </summary>
		public virtual string OnClientCellEditEnded { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called just before the user finished editing a cell.
		/// </summary>
		public virtual string OnClientCellEditEnding { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user has
		/// copied a range of cells to the clipboard.
		/// </summary>
		public virtual string OnClientCopied { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user is about to copy a range
		/// of cells to the clipboard.
		/// </summary>
		public virtual string OnClientCopying { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user
		/// has deleted one or more rows.
		/// </summary>
		public virtual string OnClientDeletedRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user is about to delete one or more rows.
		/// </summary>
		public virtual string OnClientDeletingRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user has
		/// finished dragging a column.
		/// </summary>
		public virtual string OnClientDraggedColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user has
		/// finished dragging a row.
		/// </summary>
		public virtual string OnClientDraggedRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user
		/// starts dragging a column, but before any actual drag operation occurs.
		/// </summary>
		public virtual string OnClientDraggingColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user
		/// starts dragging a row, but before any actual drag operation occurs.
		/// </summary>
		public virtual string OnClientDraggingRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after an item is loaded into the grid.	
		/// </summary>
		public virtual string OnClientFormatItem { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after a group row is collapsed or expanded.
		/// </summary>
		public virtual string OnClientGroupCollapsedChanged { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called before a group row is collapsed or expanded.
		/// </summary>
		public virtual string OnClientGroupCollapsedChanging { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the value of the ItemsSource property has changed.
		/// </summary>
		public virtual string OnClientItemsSourceChanged { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after new items are added to the grid.
		/// </summary>
		[Json(true, 2, "loadedRows")]
		public virtual string OnClientLoadedRows { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called before
		/// new items are added to the grid.
		/// </summary>
		[Json(true, 2, "loadingRows")]
		public virtual string OnClientLoadingRows { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user has
		/// pasted data from the clipboard into the grid.
		/// </summary>
		public virtual string OnClientPasted { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called before the user is about
		/// to paste data from the clipboard into the grid.
		/// </summary>
		public virtual string OnClientPasting { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when a cell is about to enter editing mode.
		/// </summary>
		public virtual string OnClientPrepareCellForEdit { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user
		/// has finished resizing a column.
		/// </summary>
		public virtual string OnClientResizedColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user
		/// has finished resizing a row.
		/// </summary>
		public virtual string OnClientResizedRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user 
		/// is resizing a column, the column size has changed but the operation is not finished yet.
		/// </summary>
		public virtual string OnClientResizingColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user
		/// is resizing a row but the operation is not finished yet.
		/// </summary>
		public virtual string OnClientResizingRow { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user
		/// has added a new row.
		/// </summary>
		public virtual string OnClientRowAdded { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called right after
		/// the user committed or canceled an edit to the current row.
		/// </summary>
		public virtual string OnClientRowEditEnded { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called just before
		/// the user is about to commit or cancel an edit to the current row.
		/// </summary>
		public virtual string OnClientRowEditEnding { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the grid is scrolled.
		/// </summary>
		public virtual string OnClientScrollPositionChanged { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user has changed
		/// the current selection.
		/// </summary>
		public virtual string OnClientSelectionChanged { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called while the user is changing
		/// the current selection.
		/// </summary>
		public virtual string OnClientSelectionChanging { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user
		/// has sorted a column.
		/// </summary>
		public virtual string OnClientSortedColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user is about to sort a column.
		/// </summary>
		public virtual string OnClientSortingColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the grid layout has been updated.
		/// </summary>
		public virtual string OnClientUpdatedLayout { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called while the grid layout is being updated.
		/// </summary>
		public virtual string OnClientUpdatingLayout { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the grid view has been updated.
		/// </summary>
		public virtual string OnClientUpdatedView { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called while the view is being updated.
		/// </summary>
		public virtual string OnClientUpdatingView { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the value of the ItemsSource property has changing.
		/// </summary>
		public string OnClientItemsSourceChanging { get; set; }

		/// <summary>
		/// Gets /sets a value to customize how items are displayed in the grid.
		/// </summary>
		[JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
		public virtual string ItemFormatter { get; set; }

		/// <summary>
		/// Gets/sets a value that determines the set of cells current selected in the grid.
		/// </summary>
		public virtual CellRange Selection
		{
			get { return _GetSelection(); }
			// The setter keeps the given reference as is, and the getter returns that same object.
			set { _SetSelection(value); }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelection()
		{
			return _ShouldSerializeSelection();
		}

		/// <summary>
		/// Gets a collection of<see cref="C1.Web.Mvc.Grid.Column" /> instances that
		/// define columns in the grid.
		/// </summary>
		[Json(2)]
		public virtual IList<Column> Columns
		{
			get { return _GetColumns(); }
		}

		/// <summary>
		/// Gets a cell template that hosts row header cells.
		/// </summary>
		public virtual CellTemplate RowHeadersTemplate
		{
			get { return _GetRowHeadersTemplate(); }
		}

		/// <summary>
		/// Gets a cell template that hosts column header cells.
		/// </summary>
		public virtual CellTemplate ColumnHeadersTemplate
		{
			get { return _GetColumnHeadersTemplate(); }
		}

		/// <summary>
		/// Gets a cell template that hosts grid cells.
		/// </summary>
		public virtual CellTemplate CellsTemplate
		{
			get { return _GetCellsTemplate(); }
		}

		/// <summary>
		/// Gets a cell template that hosts top-left cells.
		/// </summary>
		public virtual CellTemplate TopLeftCellsTemplate
		{
			get { return _GetTopLeftCellsTemplate(); }
		}

		#region flex grid specific
		/// <summary>
		/// Gets/sets a value indicating whether the grid should defer resizing to better support large numbers of columns or rows (>500).
		/// </summary>
		/// <remarks>
		/// By default, FlexGrid auto-sizes rows and columns when it loads. Since version 2, this auto-sizing is done
		/// lazily using a delay. This behavior greatly improves scrolling performance (it is faster than BrateTra in VB6).
		/// However, it may cause a slight flicker when the grid is loaded and also requires that calculations be repeated
		/// each time the window is resized or rows are added. If your application has many rows and columns that are all
		/// formatted the same, you may want to turn off auto-sizing (set this property to true).
		/// </remarks>
		[DefaultValue(false)]
		public virtual bool DeferResizing { get; set; }

		/// <summary>
		/// Gets/sets the index of the row used to display sort glyphs. Set to <c>null</c> to clear the sort glyphs.
		/// </summary>
		[DefaultValue(null)]
		public virtual int? SortRowIndex { get; set; }

		/// <summary>
		/// Gets or sets the column layout definition of the grid.
		/// </summary>
		public virtual string ColumnLayout { get; set; }


		/// <summary>
		/// Returns a value indicates whether the property needs to be serialized.
		/// </summary>
		/// <remarks>
		/// Please do not remove the EditorBrowsable attribute to avoid breaking changes.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColumnLayout()
		{
			return _ShouldSerializeColumnLayout();
		}

		/// <summary>
		/// Gets/sets a value indicating whether the grid should animate the horizontal scrolling to the "marquee" column
		/// when the user hits ENTER or tab in the last column.
		/// </summary>
		public virtual bool ShowMarquee { get; set; }

		/// <summary>
		/// Gets/sets a value indicating whether this grid should highlight selected row and/or column headers.
		/// </summary>
		[DefaultValue(HeadersVisibility.None)]
		public virtual HeadersVisibility ShowSelectedHeaders { get; set; }

		/// <summary>
		/// Gets/sets a value indicating whether grid sorts, column groups and outlines should have sticky headers.
		/// </summary>
		public virtual bool StickyHeaders { get; set; }

		/// <summary>
		/// Gets/sets a value that determines whether Input Method Editors (IME) support is enabled.
		/// </summary>
		public virtual bool ImeEnabled { get; set; }

		/// <summary>
		/// Gets/sets a value that determines whether to preserve the expanded state of nodes in a grouped grid.
		/// </summary>
		/// <remarks>
		/// See also the <see cref="PreserveSelectedState"/> property.
		/// </remarks>
		[DefaultValue(true)]
		public virtual bool PreserveOutlineState { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether to preserve the selected state on collection refresh.
		/// </summary>
		/// <remarks>
		/// Use this property in conjunction with <see cref="PreserveOutlineState" /> property to preserve the
		/// grid appearance on refresh.
		/// </remarks>
		[DefaultValue(true)]
		public virtual bool PreserveSelectedState { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether the column footers are visible.
		/// </summary>
		public virtual bool ShowColumnFooters { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the text shown in the row header area of the column footers.
		/// </summary>
		public virtual string ColumnFootersRowHeaderText { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether to show visual indication when there are errors in the edited cells.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool ShowErrors { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether cells in the edited row are validated as users set their values.
		/// </summary>
		/// <remarks>
		/// The property works in conjunction with the <see cref="ShowErrors"/> property.
		/// </remarks>
		[DefaultValue(true)]
		public virtual bool ValidateEdits { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user has
		/// started editing the current row.
		/// </summary>
		public virtual string OnClientRowEditStarted { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user is about to
		/// start editing the current row.
		/// </summary>
		public virtual string OnClientRowEditStarting { get; set; }

		/// <summary>
		/// Gets/sets a value that determines whether a new row appears at the top or the bottom of the new row template.
		/// </summary>
		[Json(2)]
		public virtual bool NewRowAtTop { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when a row or column is dragged
		/// over some area of the grid that can accept the dragged element.
		/// </summary>
		public virtual string OnClientDraggingColumnOver
		{
			get;
			set;
		}

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when a row or column is dragged
		/// over some area of the grid that can accept the dragged element.
		/// </summary>
		public virtual string OnClientDraggingRowOver
		{
			get;
			set;
		}

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after the user has pasted data from the clipboard into a cell.
		/// </summary>
		public virtual string OnClientPastedCell
		{
			get;
			set;
		}

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when the user is about to paste data from the clipboard into a cell.
		/// </summary>
		public virtual string OnClientPastingCell
		{
			get;
			set;
		}


		/// <summary>
		/// Gets/sets a value that determines whether to show alternating (zebra) backgrounds for row cells.
		/// The cells are not affected if this property is set to false.
		/// </summary>
		/// <remarks>
		/// This property has been deprecated; please use AlternatingRowStep instead.
		/// </remarks>
		[System.Obsolete("ShowAlternatingRows has been deprecated; please use AlternatingRowStep instead.")]
		[DefaultValue(true)]
		public virtual bool ShowAlternatingRows
		{
			get { return _GetShowAlternatingRows(); }
			set { _SetShowAlternatingRows(value); }
		}

		/// <summary>
		/// Gets a cell template that hosts column footer cells.
		/// </summary>
		public virtual CellTemplate ColumnFootersTemplate
		{
			get { return _GetColumnFootersTemplate(); }
		}

		/// <summary>
		/// Gets a cell template that host bottom-left footer cells.
		/// </summary>
		public virtual CellTemplate BottomLeftCellsTemplate
		{
			get { return _GetBottomLeftCellsTemplate(); }
		}

		/// <summary>
		/// Gets/sets a value that determines the current scrolling position.
		/// </summary>
		public virtual Point ScrollPosition { get; set; }

		/// <summary>
		/// Gets/sets a value that determines whether the grid should display frozen cells using a separate control to improve rendering speed.
		/// </summary>
		/// <remarks>
		/// FlexGrid can render frozen rows and columns by using either one or five instances of the grid control. The first method
		/// allows CSS for the entire grid (it is also used when no rows or columns are frozen). The second
		/// method renders much faster, but only allows the following CSS to be applied: font, font-size, font-style, font-weight,
		/// font-family, background-color, color (only frozen rows and columns will use these properties, the body of the grid
		/// will use the original properties).
		/// </remarks>
		public virtual bool? CloneFrozenCells { get; set; }

		/// <summary>
		/// Gets/sets a value to validate cell values being committed / a method to validate row.
		/// </summary>
		[JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
		public virtual string ItemValidator { get; set; }

#endregion

		/// <summary>
		/// Gets / sets a value that determines an action when users press the ENTER key
		/// while editing a cell in the grid.
		/// </summary>
		[DefaultValue(KeyAction.MoveDown)]
		public virtual KeyAction KeyActionEnter { get; set; }

		/// <summary>
		/// Gets / sets a value that determines an action when users press the TAB key while
		/// editing a cell in the grid.
		/// </summary>
		[DefaultValue(KeyAction.None)]
		public virtual KeyAction KeyActionTab { get; set; }
		
		/// <summary>
		/// Gets or sets the property used to get the item's content for the row headers.
		/// </summary>
		public virtual string RowHeaderPath {
			get;
			set;
		}

		/// <summary>
		/// Gets / sets a value that determines whether automatic sizing of columns
		/// should use the first 200 items in the owning grid (true) or all items (false).
		/// </summary>
		public virtual bool? QuickAutoSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets / sets a value that determines whether to show the dropdown list in column filters.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool ShowDropDown { get; set; }

		/// <summary>
		/// Gets or sets the threshold that determines if virtualization is enabled
		/// </summary>
		[C1Ignore]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Please use VirtualizationThresholds instead of.")]
		public virtual int VirtualizationThreshold
		{
			get { return _GetVirtualizationThreshold(); }
			set { _SetVirtualizationThreshold(value); }
		}

		/// <summary>
		/// Gets / sets a value that determines whether AutoScroll is on.
		/// </summary>
		[DefaultValue(true)]
		public bool AutoScroll { get; set; }

		/// <summary>
		/// Gets or sets the threshold values that determines if virtualization is enabled
		/// </summary>
		/// <remarks>
		/// The first value is used for row virtualization.
		/// The second value is used for column virtualization.
		/// </remarks>
		[Json("virtualizationThreshold")]
		public virtual int[] VirtualizationThresholds
		{
			get { return _GetVirtualizationThresholds(); }
		}

		/// <summary>
		/// Returns a value indicates whether the property needs to be serialized.
		/// </summary>
		/// <remarks>
		/// Please do not remove the EditorBrowsable attribute to avoid breaking changes.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVirtualizationThresholds()
		{
			return _ShouldSerializeVirtualizationThresholds();
		}

		/// <summary>
		/// Gets / sets a value that determines whether column autoSearch is on.
		/// </summary>
		public bool AutoSearch { 
			get;
			set;
		}

		/// <summary>
		/// Gets / sets the default row height (height for rows with no explicitly specified <see cref="Row.Height"/>).
		/// </summary>
		public virtual int DefaultRowSize { get; set; }

		/// <summary>
		/// Gets / sets the default column width (width for columns with no explicitly specified <see cref="Column.Width"/>).
		/// </summary>
		public virtual int DefaultColumnSize { get; set; }

		/// <summary>
		/// Gets/sets the HeaderTemplate for column filter dialog.
		/// </summary>
		public virtual HeaderTemplate HeaderTemplate
		{
			get { return _GetHeaderTemplate(); }
			set { _SetHeaderTemplate(value); }
		}

		/// <summary>
		/// Gets / sets a value that determines how frequent row alternating background should be applied.
		/// </summary>
		[DefaultValue(1)]
		public virtual int AlternatingRowStep { get; set; }

		/// <summary>
		/// Gets a value the tooltip settings when there is an cell validation error.
		/// </summary>
		public ErrorTooltip ErrorTip
		{
			get { return _GetErrorTip(); }
		}

		/// <summary>
		/// Gets or sets a value that determines whether FlexGrid sizes each row individually based on their content.
		/// </summary>
		/// <remarks>
		/// AutoRowHeights setting is similar to AutoSizeMode property. The AutoRowHeights property uses new algorithm
		/// that sizes rows based on visible elements, and considers CSS styles (font-size, font-style, font-weight, padding)
		/// for optimal performance. The auto-sizing is executed after the data is loaded to ensure
		/// that cell content, on which the row auto-sizing is based, is already set.
		/// </remarks>
		public virtual bool AutoRowHeights { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether data is shown immediately after loaded to the Grid,
		/// or delays rendering using asynchronous process.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool LazyRender { get; set; }

		/// <summary>
		/// Gets/sets a value that determines whether the grid will be refreshed after users edit values.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool RefreshOnEdit { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether users can sort columns by clicking the
		/// column header cells.
		/// </summary>
		[DefaultValue(C1.Web.Mvc.Grid.AllowSorting.SingleColumn)]
		public virtual AllowSorting SortingType { get; set; }

		/// <summary>
		/// Gets a dictionary that maps type name strings to pixel widths.
		/// </summary>
		public virtual IDictionary<string, int> DefaultTypeWidth
		{
			get { return _GetDefaultTypeWidth(); }
		}

		/// <summary>
		/// Gets / sets a value thate determines whether cells in the header rows or the row header cells should be copied
		/// to the clipboard when copying data from the grid.
		/// </summary>
		[DefaultValue(CopyHeader.None)]
		public virtual CopyHeader CopyHeaders { get; set; }

#region FlexGrid Specific

		/// <summary>
		/// Gets/sets a value indicating whether columns can be pinned or unpinned through the user interface.
		/// </summary>
		/// <remarks>
		/// This property has been deprecated; please use PinningType instead.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Please use PinningType instead.")]
		[DefaultValue(false)]
		public virtual bool AllowPinning { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called when a column is about to be pinned or unpinned.
		/// </summary>
		public virtual string OnClientPinningColumn { get; set; }

		/// <summary>
		/// Gets / sets a value that determines the javascript function called after a column is pinned or unpinned.
		/// </summary>
		public virtual string OnClientPinnedColumn { get; set; }

		/// <summary>
		/// Gets or sets the type of pinning applied within the grid.
		/// </summary>
		[DefaultValue(PinningType.None)]
		public virtual PinningType PinningType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the grid uses big check boxes.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool BigCheckboxes { get; set; }

		/// <summary>
		/// Gets / sets a value that determines whether white space in the cell content is preserved.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool PreserveWhiteSpace { get; set; }

		/// <summary>
		/// Gets or sets whether the grid shows placeholders for virtualized rendering.
		/// </summary>
		public virtual bool ShowPlaceholders { get; set; }

		/// <summary>
		/// Gets or sets whether to stop selecting on reaching the copy range of 10,000 cells.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool AnchorCursor { get; set; }

#endregion

		/// <summary>
		/// Gets/sets a value indicating whether searching on the filter text box should be case-sensitive.
		/// </summary>
		public bool CaseSensitiveSearch { get; set; }

		/// <summary>
		/// Gets/sets a value that determines whether the grid should expand the target selection to match the size
		/// of the source selection when pasting data from the clipboard.
		/// </summary>
		/// <remarks>
		/// For example, suppose you select a range with ten rows and paste data into it with only five rows. If this
		/// property is true, the target range will be repeated twice in order to match the source dimensions and paste
		/// all the available data. If the property is set to false, or if the target selection exceeds the source
		/// dimensions, paste will only fill the target selection.
		/// </remarks>
		[DefaultValue(true)]
		public bool ExpandSelectionOnCopyPaste { get; set; }

		#endregion

		#region Behaviors

		int[] _virtualThresholds;
		int[] _GetVirtualizationThresholds()
		{
			// The array is created on first read with two zero slots: [0] for rows and [1] for
			// columns. It is never replaced, and callers may write into its elements directly.
			return _virtualThresholds ?? (_virtualThresholds = new int[2]);
		}

		/// <summary>
		/// This writes only the row slot; the column slot keeps its value. For example, setting 500
		/// on a fresh grid gives { 500, 0 }.
		/// </summary>
		void _SetVirtualizationThreshold(int value)
		{
			VirtualizationThresholds[0] = value;
		}

		int _GetVirtualizationThreshold()
		{
			// Reading this creates the array if needed. Because an all-zero array is not
			// serialized, a read alone changes no output.
			return VirtualizationThresholds[0];
		}

		/// <summary>
		/// The thresholds count as set only if some slot is non-zero. Both null and { 0, 0 } mean
		/// nothing is written.
		/// </summary>
		bool _ShouldSerializeVirtualizationThresholds()
		{
			if (_virtualThresholds == null || _virtualThresholds.Length != 2)
			{
				return false;
			}
			return _virtualThresholds[0] != 0 || _virtualThresholds[1] != 0;
		}

		HeaderTemplate _headerTemplate;
		HeaderTemplate _GetHeaderTemplate()
		{
			return _headerTemplate;
		}

		void _SetHeaderTemplate(HeaderTemplate value)
		{
			_headerTemplate = value;
		}

		bool _ShouldSerializeHeaderTemplate()
		{
			return _headerTemplate != null;
		}

		CellRange _GetSelection()
		{
			return _selection;
		}

		void _SetSelection(CellRange value)
		{
			_selection = value;
		}

		bool _ShouldSerializeSelection()
		{
			// Selection is serialized only when it is not Equal to the default 0,0 range.
			return !_defaultSelection.Equals(_selection);
		}

		bool _ShouldSerializeColumnLayout()
		{
			// Null and empty are treated alike: neither is serialized.
			return !String.IsNullOrEmpty(ColumnLayout);
		}

		IList<Column> _GetColumns()
		{
			if (_columns == null)
			{
				_columns = new List<Column>();
			}
			return _columns;
		}

		/// <summary>
		/// All template getters create their template on first read, so they never return null.
		/// Reading a property is enough to allocate its template.
		/// </summary>
		CellTemplate _GetRowHeadersTemplate()
		{
			if (_rowHeadersTemplate == null)
			{
				_rowHeadersTemplate = new CellTemplate();
			}
			return _rowHeadersTemplate;
		}

		CellTemplate _GetColumnHeadersTemplate()
		{
			if (_columnHeadersTemplate == null)
			{
				_columnHeadersTemplate = new CellTemplate();
			}
			return _columnHeadersTemplate;
		}

		CellTemplate _GetCellsTemplate()
		{
			if (_cellsTemplate == null)
			{
				_cellsTemplate = new CellTemplate();
			}
			return _cellsTemplate;
		}

		CellTemplate _GetTopLeftCellsTemplate()
		{
			if (_topLeftCellsTemplate == null)
			{
				_topLeftCellsTemplate = new CellTemplate();
			}
			return _topLeftCellsTemplate;
		}

		CellTemplate _columnFootersTemplate;
		CellTemplate _GetColumnFootersTemplate()
		{
			if (_columnFootersTemplate == null)
			{
				_columnFootersTemplate = new CellTemplate();
			}
			return _columnFootersTemplate;
		}

		CellTemplate _bottomLeftCellsTemplate;
		CellTemplate _GetBottomLeftCellsTemplate()
		{
			if (_bottomLeftCellsTemplate == null)
			{
				_bottomLeftCellsTemplate = new CellTemplate();
			}
			return _bottomLeftCellsTemplate;
		}

		#endregion

		#region IExtendable
		IList<Extender> _extenders;
		/// <summary>
		/// Gets a collection of <see cref="Extender"/> instances extending this control.
		/// </summary>
		[Ignore]
		public IList<Extender> Extenders
		{
			// The list is created on first read. Extenders added here are the ones walked when
			// startup scripts are written.
			get { return _extenders ?? (_extenders = new List<Extender>()); }
		}
		#endregion

		#region flex grid specific

		/// <summary>
		/// The setter maps true to 1 and false to 0. Setting true after the step was 3 therefore
		/// resets it to 1, not back to 3.
		/// </summary>
		void _SetShowAlternatingRows(bool value)
		{
			AlternatingRowStep = value ? 1 : 0;
		}

		bool _GetShowAlternatingRows()
		{
			// Any positive step reads as true. For example, a step of 2 shows alternating rows.
			return AlternatingRowStep > 0;
		}

		ErrorTooltip _errorTip;
		ErrorTooltip _GetErrorTip()
		{
			return _errorTip ?? (_errorTip = new ErrorTooltip());
		}

		/// <summary>
		/// This returns the grid's own dictionary, not a copy.
		/// </summary>
		Dictionary<string, int> _GetDefaultTypeWidth()
		{
			return _defaultTypeWidth;
		}

		[DoNotObfuscate]
		internal virtual IEnumerable<ColumnBase> GetFlatColumns()
		{
			// The base returns Columns unchanged. Derived grids may override this to supply a
			// different set of columns, which the startup scripts then walk.
			return Columns;
		}

		IList<SortDescription> _sortDescriptions;
		[C1Ignore]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IList<SortDescription> SortDescriptions
		{
			get { return _sortDescriptions ?? (_sortDescriptions = new List<SortDescription>()); }

		}

		internal void AddSortDescriptions(IEnumerable<SortDescription> sds)
		{
			// A null sequence is ignored. Each item is added to both this grid's list and
			// ItemsSource, so ItemsSource must be non-null whenever the sequence has items.
			if (sds != null)
			{
				foreach (var sd in sds)
				{
					// Duplicates are not checked, so passing the same description twice adds it
					// twice to both lists.
					SortDescriptions.Add(sd);
					ItemsSource.SortDescriptions.Add(sd);
				}
			}
		}

		IList<GroupDescription> _groupDescriptions;
		[C1Ignore]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IList<GroupDescription> GroupDescriptions
		{
			get { return _groupDescriptions ?? (_groupDescriptions = new List<GroupDescription>()); }
		}


		internal void AddGroupDescriptions(IEnumerable<GroupDescription> gds)
		{
			// This follows the same rules as AddSortDescriptions: null is ignored, each item is
			// added to both lists, and duplicates are kept.
			if (gds != null)
			{
				foreach (var gd in gds)
				{
					GroupDescriptions.Add(gd);
					ItemsSource.GroupDescriptions.Add(gd);
				}
			}
		}

		//need to copy from base to support both @{Html.BrateTra<Model>} and @{Html.BrateTraFor<Model, List<Model>>}
		[DoNotObfuscate]
		internal virtual bool SupportsUnobtrusiveValidation
		{
			get { return false; } // disable unobtrusive validation
		}

		IDictionary<string, IDictionary<string, object>> _validationAttributesMap;

		/// <summary>
		/// Gets the Map of unobtrusive validation attributes.
		/// </summary>
		/// <remarks>
		/// The Key is linked column name and the Value is a dictionary of unobtrusive validation attributes for the column.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IDictionary<string, IDictionary<string, object>> ValidationAttributesMap
		{
			get
			{
				// The base value is false, so this getter returns null unless a derived class
				// overrides SupportsUnobtrusiveValidation.
				if (!SupportsUnobtrusiveValidation)
				{
					return null;
				}
				// The map is built once and then reused, so later changes to the item source or
				// model are not reflected. When no metadata was found the field stays null, and
				// the lookup runs again on every read.
				if (_validationAttributesMap != null)
				{
					return _validationAttributesMap;
				}

				var metys = GetMetadatas();
				if (metys != null)
				{
					_validationAttributesMap = new Dictionary<string, IDictionary<string, object>>();
					foreach (var met in metys)
					{
						var attributes = Helper.GetUnobtrusiveValidationAttributes(met.PropertyName, met);
						// Only properties that carry at least one validation attribute get an
						// entry. A property with none is absent from the map rather than mapped to
						// an empty dictionary.
						if (attributes != null && attributes.Count > 0)
						{
							_validationAttributesMap[met.PropertyName] = attributes;
						}
					}
				}

				return _validationAttributesMap;
			}
		}

		IEnumerable<ModelMetadata> GetMetadatas()
		{
			Type itemType = null;
			if (typeof(T) != typeof(object))
			{
				itemType = typeof(T);
			}
			else if (ItemsSource != null && ItemsSource.SourceCollection != null)
			{
				// This relies on the runtime type of the source collection, not on T. For example,
				// a List<Order> behind a FlexGridBase<object> gives Order.
				itemType = ItemsSource.SourceCollection.GetType().GetGenericArguments()[0];
			}

			// This is the last fallback, used when neither T nor the source collection named a
			// concrete item type. The view's model metadata is used instead, and a null model
			// metadata means no validation metadata at all.
			if (itemType == null || itemType == typeof(object))
			{
				var metadata = Helper.ViewContext.ViewData.ModelMetadata;
				if (metadata == null)
				{
					return null;
				}
				// String is excluded because it implements IEnumerable<char>, so the interface
				// lookup below would otherwise treat a string model as a list of chars. A string
				// model leaves itemType as it was, which may be null (no metadata) or object.
				if (metadata.ModelType != typeof(string))
				{
					if (metadata.ModelType.IsArray)
					{
						// For example, an Order[] model gives Order.
						itemType = metadata.ModelType.GetElementType();
					}
					else
					{
						// For example, a List<Order> model gives Order. Any IEnumerable<X> the
						// type implements is matched, even if it is not the declared type.
						Type IEnumerableType = ClosedGenericMatcher.ExtractGenericInterface(metadata.ModelType, typeof(IEnumerable<>));
						itemType = IEnumerableType != null ? IEnumerableType.GetGenericArguments()[0] : null;
						if (itemType == null)
						{
							// The model is not an array and has no IEnumerable<X> interface. Using
							// object gives an empty property list rather than null, so the map
							// below becomes an empty dictionary instead of staying null.
							itemType = typeof(object);
						}
					}
				}
			}

			if (itemType == null)
			{
				return null;
			}

			return _GetMetadatas(itemType);
		}

		IEnumerable<ModelMetadata> _GetMetadatas(Type type)
		{
			// Metadata comes from data annotation attributes on the item type. The null container
			// means no model instance is read; only the type's properties are described.
			var provider = new DataAnnotationsModelMetadataProvider();
			return provider.GetMetadataForProperties(null, type);
		}
		#endregion

		#region view model

		/// <summary>
		/// Gets or sets number of the record in the page
		/// </summary>
		[C1Ignore]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int PageSize { get; set; }
		#endregion

		#region DataFilter
		protected override void RegisterStartupScript(HtmlTextWriter writer)
		{
			foreach (var column in GetFlatColumns())
			{
				//render valueMap's items source scripts
				if (column.DataMap.ShouldSerializeItemsSource())
				{
					// Only item sources of type BaseCollectionViewService<object> write scripts
					// here. Any other source type is skipped without notice.
					var itemSourse = column.DataMap.ItemsSource as BaseCollectionViewService<object>;
					if (itemSourse != null)
					{
						itemSourse.RenderScripts(writer, false);
					}
				}
			}

			base.RegisterStartupScript(writer);

			foreach (var extender in Extenders)
			{
				// Only filters whose type argument matches this grid's T have their value-filter
				// lookup lists written. Every extender, filter or not, still writes its own script
				// below.
				var filter = extender as FlexGridFilter<T>;
				if (filter != null)
				{
					foreach (var item in filter.ColumnFilters)
					{
						//render ListFilter items source scripts
						var dataMap = item.ValueFilter.DataMap;
						if (dataMap.ShouldSerializeItemsSource())
						{
							var itemSourse = dataMap.ItemsSource as BaseCollectionViewService<object>;
							if (itemSourse != null)
							{
								itemSourse.RenderScripts(writer, false);
							}
						}
					}
				}
				extender.RenderScripts(writer, false);
			}
		}
		#endregion

		#region Sorting display values

		internal override bool HandleCallBack(CallbackManager cbm)
		{
			// Only a CollectionViewService<T> item source gets the display-value sort hook. Any
			// other item source is handled by the base alone.
			var service = ItemsSource as CollectionViewService<T>;
			if (service != null)
			{
				// The handler is attached before the base handles the callback. That way it is in
				// place for any query that the base starts.
				service.BeginningQuery += ItemSource_BeginningQuery;
			}
			return base.HandleCallBack(cbm);
		}

		private void ItemSource_BeginningQuery(CollectionViewRequest<T> requestData)
		{
			// Each sort column in the request is resolved to a column of this grid. A column
			// without a DataMap, or whose DataMap has SortByDisplayValues off, yields null.
			// Otherwise the lookup list's source collection is handed to SortHelper.
			SortHelper.ExecuteWithRequest(requestData, columnInfo =>
			{
				var col = GetColumn(columnInfo);
				if (col == null || col.DataMap == null || !col.DataMap.SortByDisplayValues)
				{
					return null;
				}
				return col.DataMap.ItemsSource.SourceCollection;
			});
		}

		[DoNotObfuscate]
		internal virtual ColumnBase GetColumn(ColumnInfo columnInfo)
		{
			// The index is a position in Columns. A negative or too large index, for example 7
			// when there are 5 columns, gives null, so that column gets no display-value lookup.
			if (columnInfo.Index < 0 || columnInfo.Index >= Columns.Count)
			{
				return null;
			}
			return Columns[columnInfo.Index];
		}

		#endregion
	}
}
