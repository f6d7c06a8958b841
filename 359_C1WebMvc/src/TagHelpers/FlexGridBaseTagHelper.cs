using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the <see cref="FlexGridBase{T}"/> control.
    /// </summary>
    /// <typeparam name="T">The type of objects in <see cref="FlexGridBase{T}.ItemsSource"/> collection.</typeparam>
    /// <typeparam name="TControl">Type of the target element control that inherits FlexGrid.</typeparam>
    public abstract class FlexGridBaseTagHelper<T, TControl> : ItemsBoundControlTagHelper<T, TControl>
        where TControl : FlexGridBase<T>
    {
        #region ** fields

        /// <summary>
        /// Holds the raw OrderBy text so the getter can return what the page author wrote. The
        /// parsed form lives in TObject.SortDescriptions.
        /// </summary>
        private string _orderBy;
        /// <summary>
        /// Holds the raw GroupBy text. The parsed form lives in TObject.GroupDescriptions.
        /// </summary>
        private string _groupBy;
        #endregion ** fields

        #region ** options

        /// <summary>
        /// Gets or sets a value indicating whether the user can use the last line in the grid to add new items 
        /// to the underlying data source.
        /// </summary>
        public virtual bool AllowAddNew
        {
            // Each property in this class forwards straight to TObject, so the tag helper keeps no
            // state of its own apart from the OrderBy and GroupBy text.
            get { return TObject.AllowAddNew; }
            set { TObject.AllowAddNew = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can delete selected rows by pressing the Delete key.
        /// </summary>
        public virtual bool AllowDelete
        {
            get { return TObject.AllowDelete; }
            set { TObject.AllowDelete = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can drag rows, columns, or both rows and columns 
        /// with the mouse.
        /// </summary>
        public virtual Grid.AllowDragging AllowDragging
        {
            get { return TObject.AllowDragging; }
            set { TObject.AllowDragging = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the user is allowed to merge cells in this 
        /// <see cref="FlexGridBase{T}"/>.
        /// </summary>
        public virtual Grid.AllowMerging AllowMerging
        {
            get { return TObject.AllowMerging; }
            set { TObject.AllowMerging = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can resize columns and/or rows with the mouse.
        /// </summary>
        public virtual Grid.AllowResizing AllowResizing
        {
            get { return TObject.AllowResizing; }
            set { TObject.AllowResizing = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can sort columns by clicking on them.
        /// This property is deprecated.
        /// </summary>
        [Obsolete("Please use SortingType instead.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool AllowSorting
        {
            // Kept so older markup still binds. New pages should set SortingType, which controls
            // sorting through the Grid.AllowSorting enum.
            get { return TObject.AllowSorting; }
            set { TObject.AllowSorting = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid should automatically put data in the ClipBoard 
        /// when the user does a selection. <b>False</b> by default.
        /// </summary>
        public virtual bool AutoClipboard
        {
            get { return TObject.AutoClipboard; }
            set { TObject.AutoClipboard = value; }
        }

        /// <summary>
        /// Gets or sets a Boolean value that determines whether columns are automatically created for 
        /// each property on the items source.
        /// </summary>
        public virtual bool AutoGenerateColumns
        {
            get { return TObject.AutoGenerateColumns; }
            set { TObject.AutoGenerateColumns = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating what to do when the grid size changes.
        /// </summary>
        public virtual Grid.AutoSizeMode AutoSizeMode
        {
            get { return TObject.AutoSizeMode; }
            set { TObject.AutoSizeMode = value; }
        }

        /// <summary>
        /// Gets or sets the name of the property that contains child items.
        /// </summary>
        public virtual string ChildItemsPath
        {
            get { return TObject.ChildItemsPath; }
            set { TObject.ChildItemsPath = value; }
        }

        /// <summary>
        /// Gets or sets the number of frozen columns.
        /// </summary>
        public virtual int FrozenColumns
        {
            get { return TObject.FrozenColumns; }
            set { TObject.FrozenColumns = value; }
        }

        /// <summary>
        /// Gets or sets the number of frozen rows.
        /// </summary>
        public virtual int FrozenRows
        {
            get { return TObject.FrozenRows; }
            set { TObject.FrozenRows = value; }
        }

        /// <summary>
        /// Gets or sets a format string used to build content for the header row 
        /// that contains group information.
        /// </summary>
        public virtual string GroupHeaderFormat
        {
            get { return TObject.GroupHeaderFormat; }
            set { TObject.GroupHeaderFormat = value; }
        }

        /// <summary>
        /// Gets or sets which header cells are visible.
        /// </summary>
        public virtual Grid.HeadersVisibility HeadersVisibility
        {
            get { return TObject.HeadersVisibility; }
            set { TObject.HeadersVisibility = value; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether the data in the grid is read-only.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the current selection mode.
        /// </summary>
        public virtual Grid.SelectionMode SelectionMode
        {
            get { return TObject.SelectionMode; }
            set { TObject.SelectionMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show groups.
        /// </summary>
        public virtual bool ShowGroups
        {
            get { return TObject.ShowGroups; }
            set { TObject.ShowGroups = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show sort direction indicators in headers.
        /// </summary>
        public virtual bool ShowSort
        {
            get { return TObject.ShowSort; }
            set { TObject.ShowSort = value; }
        }

        /// <summary>
        /// Gets or sets the width of each tree indent level.
        /// </summary>
        public virtual int TreeIndent
        {
            get { return TObject.TreeIndent; }
            set { TObject.TreeIndent = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a column is autosized by the user.
        /// </summary>
        public virtual string AutoSizedColumn
        {
            // The event properties store only the name of a client-side handler. The name is
            // passed to the control as it is and is not checked here.
            get { return TObject.OnClientAutoSizedColumn; }
            set { TObject.OnClientAutoSizedColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a row is autosized by the user.
        /// </summary>
        public virtual string AutoSizedRow
        {
            get { return TObject.OnClientAutoSizedRow; }
            set { TObject.OnClientAutoSizedRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a column is about to be autosized by the user.
        /// </summary>
        public virtual string AutoSizingColumn
        {
            get { return TObject.OnClientAutoSizingColumn; }
            set { TObject.OnClientAutoSizingColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a row is about to be autosized by the user.
        /// </summary>
        public virtual string AutoSizingRow
        {
            get { return TObject.OnClientAutoSizingRow; }
            set { TObject.OnClientAutoSizingRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before a cell edit begins.
        /// </summary>
        public virtual string BeginningEdit
        {
            get { return TObject.OnClientBeginningEdit; }
            set { TObject.OnClientBeginningEdit = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a cell edit ends.
        /// </summary>
        public virtual string CellEditEnded
        {
            get { return TObject.OnClientCellEditEnded; }
            set { TObject.OnClientCellEditEnded = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a cell edit is ending.
        /// </summary>
        public virtual string CellEditEnding
        {
            get { return TObject.OnClientCellEditEnding; }
            set { TObject.OnClientCellEditEnding = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when the user copies grid data to the clipboard.
        /// </summary>
        public virtual string Copied
        {
            get { return TObject.OnClientCopied; }
            set { TObject.OnClientCopied = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when grid content is about to be copied to the clipboard.
        /// </summary>
        public virtual string Copying
        {
            get { return TObject.OnClientCopying; }
            set { TObject.OnClientCopying = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after rows are deleted.
        /// </summary>
        public virtual string DeletedRow
        {
            get { return TObject.OnClientDeletedRow; }
            set { TObject.OnClientDeletedRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when rows are about to be deleted.
        /// </summary>
        public virtual string DeletingRow
        {
            get { return TObject.OnClientDeletingRow; }
            set { TObject.OnClientDeletingRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a column is moved by dragging.
        /// </summary>
        public virtual string DraggedColumn
        {
            get { return TObject.OnClientDraggedColumn; }
            set { TObject.OnClientDraggedColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a row is moved by dragging.
        /// </summary>
        public virtual string DraggedRow
        {
            get { return TObject.OnClientDraggedRow; }
            set { TObject.OnClientDraggedRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a column drag operation has started.
        /// </summary>
        public virtual string DraggingColumn
        {
            get { return TObject.OnClientDraggingColumn; }
            set { TObject.OnClientDraggingColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a row drag operation has started.
        /// </summary>
        public virtual string DraggingRow
        {
            get { return TObject.OnClientDraggingRow; }
            set { TObject.OnClientDraggingRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a grid cell's content has been created, 
        /// allowing you to customize both content and styling of individual grid cells.
        /// </summary>
        public virtual string FormatItem
        {
            get { return TObject.OnClientFormatItem; }
            set { TObject.OnClientFormatItem = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after grid group is collapsed or unfolded.
        /// </summary>
        public virtual string GroupCollapsedChanged
        {
            get { return TObject.OnClientGroupCollapsedChanged; }
            set { TObject.OnClientGroupCollapsedChanged = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before grid group is collapsed or unfolded.
        /// </summary>
        public virtual string GroupCollapsedChanging
        {
            get { return TObject.OnClientGroupCollapsedChanging; }
            set { TObject.OnClientGroupCollapsedChanging = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after the value of the ItemsSource property changes.
        /// </summary>
        public virtual string ItemsSourceChanged
        {
            get { return TObject.OnClientItemsSourceChanged; }
            set { TObject.OnClientItemsSourceChanged = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after new data rows have been added to the grid.
        /// </summary>
        public virtual string LoadedRows
        {
            get { return TObject.OnClientLoadedRows; }
            set { TObject.OnClientLoadedRows = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before new data rows are added to the grid. 
        /// </summary>
        public virtual string LoadingRows
        {
            get { return TObject.OnClientLoadingRows; }
            set { TObject.OnClientLoadingRows = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after the user has pasted content into the grid.
        /// </summary>
        public virtual string Pasted
        {
            get { return TObject.OnClientPasted; }
            set { TObject.OnClientPasted = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when the user is about to paste content into the grid.
        /// </summary>
        public virtual string Pasting
        {
            get { return TObject.OnClientPasting; }
            set { TObject.OnClientPasting = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before a cell is edited to allow user code to prepare the editor.
        /// </summary>
        public virtual string PrepareCellForEdit
        {
            get { return TObject.OnClientPrepareCellForEdit; }
            set { TObject.OnClientPrepareCellForEdit = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a column has been resized.
        /// </summary>
        public virtual string ResizedColumn
        {
            get { return TObject.OnClientResizedColumn; }
            set { TObject.OnClientResizedColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a row has been resized.
        /// </summary>
        public virtual string ResizedRow
        {
            get { return TObject.OnClientResizedRow; }
            set { TObject.OnClientResizedRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a column resizing operation is about to begin.
        /// </summary>
        public virtual string ResizingColumn
        {
            get { return TObject.OnClientResizingColumn; }
            set { TObject.OnClientResizingColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a row resizing operation is about to begin.
        /// </summary>
        public virtual string ResizingRow
        {
            get { return TObject.OnClientResizingRow; }
            set { TObject.OnClientResizingRow = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a new row has been added.
        /// </summary>
        public virtual string RowAdded
        {
            get { return TObject.OnClientRowAdded; }
            set { TObject.OnClientRowAdded = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a row edit ends.
        /// </summary>
        public virtual string RowEditEnded
        {
            get { return TObject.OnClientRowEditEnded; }
            set { TObject.OnClientRowEditEnded = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called a row edit is ending.
        /// </summary>
        public virtual string RowEditEnding
        {
            get { return TObject.OnClientRowEditEnding; }
            set { TObject.OnClientRowEditEnding = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after the scroll position changes.
        /// </summary>
        public virtual string ScrollPositionChanged
        {
            get { return TObject.OnClientScrollPositionChanged; }
            set { TObject.OnClientScrollPositionChanged = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after the selection has changed.
        /// </summary>
        public virtual string SelectionChanged
        {
            get { return TObject.OnClientSelectionChanged; }
            set { TObject.OnClientSelectionChanged = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before the selection changes, allowing cancellation.
        /// </summary>
        public virtual string SelectionChanging
        {
            get { return TObject.OnClientSelectionChanging; }
            set { TObject.OnClientSelectionChanging = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a column is sorted by the user.
        /// </summary>
        public virtual string SortedColumn
        {
            get { return TObject.OnClientSortedColumn; }
            set { TObject.OnClientSortedColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a column is about to be sorted by the user, allowing cancellation.
        /// </summary>
        public virtual string SortingColumn
        {
            get { return TObject.OnClientSortingColumn; }
            set { TObject.OnClientSortingColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after the grid has refreshed its layout.
        /// </summary>
        public virtual string UpdatedLayout
        {
            get { return TObject.OnClientUpdatedLayout; }
            set { TObject.OnClientUpdatedLayout = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before the grid is about to refresh its layout.
        /// </summary>
        public virtual string UpdatingLayout
        {
            get { return TObject.OnClientUpdatingLayout; }
            set { TObject.OnClientUpdatingLayout = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when <see cref="ICollectionView.Refresh()"/> completes. 
        /// </summary>
        public virtual string UpdatedView
        {
            get { return TObject.OnClientUpdatedView; }
            set { TObject.OnClientUpdatedView = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before <see cref="ICollectionView.Refresh()"/> is executed.
        /// </summary>
        public virtual string UpdatingView
        {
            get { return TObject.OnClientUpdatingView; }
            set { TObject.OnClientUpdatingView = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is used to customize cell content.
        /// </summary>
        public virtual string ItemFormatter
        {
            // Like the OnClient properties, this stores a handler name for client code to resolve,
            // not server-side logic.
            get { return TObject.ItemFormatter; }
            set { TObject.ItemFormatter = value; }
        }

        /// <summary>
        /// Gets or sets the current selection as a <see cref="CellRange"/>. 
        /// </summary>
        public virtual Grid.CellRange Selection
        {
            get { return TObject.Selection; }
            set { TObject.Selection = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to apply resizing changes during mouse drag or at the end of the drag.
        /// </summary>
        public virtual bool DeferResizing
        {
            get { return TObject.DeferResizing; }
            set { TObject.DeferResizing = value; }
        }

        /// <summary>
        /// Gets or sets the index of a row that should always appear at the top of the scrollable area.
        /// Can be overridden by <see cref="FrozenRows"/> property.
        /// </summary>
        public virtual int? SortRowIndex
        {
            // Nullable, so leaving this unset is different from row index 0.
            get { return TObject.SortRowIndex; }
            set { TObject.SortRowIndex = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="String" /> representation of the layout definition used to populate the grid's column layout system.
        /// </summary>
        public virtual string ColumnLayout
        {
            get { return TObject.ColumnLayout; }
            set { TObject.ColumnLayout = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a marquee when copying rectangular areas of the grid.
        /// </summary>
        public virtual bool ShowMarquee
        {
            get { return TObject.ShowMarquee; }
            set { TObject.ShowMarquee = value; }
        }

        /// <summary>
        /// Gets or sets which header cells are visible among selected rows and columns.
        /// </summary>
        public virtual Grid.HeadersVisibility ShowSelectedHeaders
        {
            get { return TObject.ShowSelectedHeaders; }
            set { TObject.ShowSelectedHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid makes its best effort to keep the column headers always visible.
        /// </summary>
        public virtual bool StickyHeaders
        {
            get { return TObject.StickyHeaders; }
            set { TObject.StickyHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable IME(Input Method Editor).
        /// </summary>
        public virtual bool ImeEnabled
        {
            get { return TObject.ImeEnabled; }
            set { TObject.ImeEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to keep expanded/collapsed state of groups and nodes when data is reloaded.
        /// </summary>
        public virtual bool PreserveOutlineState
        {
            get { return TObject.PreserveOutlineState; }
            set { TObject.PreserveOutlineState = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid preserves selection state when its data source changes.
        /// </summary>
        public virtual bool PreserveSelectedState
        {
            get { return TObject.PreserveSelectedState; }
            set { TObject.PreserveSelectedState = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show column footers.
        /// </summary>
        public virtual bool ShowColumnFooters
        {
            get { return TObject.ShowColumnFooters; }
            set { TObject.ShowColumnFooters = value; }
        }

        /// <summary>
        /// Gets or sets the default text to show in the corner cell of the frozen footers panel.
        /// </summary>
        public virtual string ColumnFootersRowHeaderText
        {
            get { return TObject.ColumnFootersRowHeaderText; }
            set { TObject.ColumnFootersRowHeaderText = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a red triangle on cells with invalid values.
        /// </summary>
        public virtual bool ShowErrors
        {
            get { return TObject.ShowErrors; }
            set { TObject.ShowErrors = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether edit operations are subject to validation.
        /// </summary>
        public virtual bool ValidateEdits
        {
            get { return TObject.ValidateEdits; }
            set { TObject.ValidateEdits = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a row edit has started.
        /// </summary>
        public virtual string RowEditStarted
        {
            get { return TObject.OnClientRowEditStarted; }
            set { TObject.OnClientRowEditStarted = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before a row edit starts.
        /// </summary>
        public virtual string RowEditStarting
        {
            get { return TObject.OnClientRowEditStarting; }
            set { TObject.OnClientRowEditStarting = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the new row at top when end user click add button.
        /// </summary>
        public virtual bool NewRowAtTop
        {
            get { return TObject.NewRowAtTop; }
            set { TObject.NewRowAtTop = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before a column drag operation crosses another column.
        /// </summary>
        public virtual string DraggingColumnOver
        {
            get { return TObject.OnClientDraggingColumnOver; }
            set { TObject.OnClientDraggingColumnOver = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before a row drag operation crosses another row.
        /// </summary>
        public virtual string DraggingRowOver
        {
            get { return TObject.OnClientDraggingRowOver; }
            set { TObject.OnClientDraggingRowOver = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after the user pastes data into a cell.
        /// </summary>
        public virtual string PastedCell
        {
            get { return TObject.OnClientPastedCell; }
            set { TObject.OnClientPastedCell = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before the user pastes data into a cell.
        /// </summary>
        public virtual string PastingCell
        {
            get { return TObject.OnClientPastingCell; }
            set { TObject.OnClientPastingCell = value; }
        }
      
        /// <summary>
        /// Gets or sets a value indicating whether to show alternating rows in a different color.
        /// This property is deprecated.
        /// </summary>
        [Obsolete("ShowAlternatingRows has been deprecated; please use AlternatingRowStep instead.")]
        public virtual bool ShowAlternatingRows
        {
            // Kept for older markup. AlternatingRowStep is the setting that replaces it.
            get { return TObject.ShowAlternatingRows; }
            set { TObject.ShowAlternatingRows = value; }
        }

        /// <summary>
        /// Gets or sets the grid's current scroll position.
        /// </summary>
        public virtual System.Drawing.Point ScrollPosition
        {
            get { return TObject.ScrollPosition; }
            set { TObject.ScrollPosition = value; }
        }

        /// <summary>
        /// Gets or sets whether frozen cells are cloned to the corners of the grid. This option is set to true by default when the <see cref="FlexGridBase{T}.ItemsSource"/> is set to an <see cref="ICollectionView{T}"/>. 
        /// In this case the frozen row/column headers will stay in view when the end users scroll the grid. Otherwise the frozen cells wouldn't be always in view when the grid scrolled.
        /// </summary>
		public virtual bool? CloneFrozenCells
        {
            // Nullable, so an unset value can be told apart from an explicit false.
            get { return TObject.CloneFrozenCells; }
            set { TObject.CloneFrozenCells = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when committing a new or edited item in the underlying data collection.
        /// </summary>
        public virtual string ItemValidator
        {
            get { return TObject.ItemValidator; }
            set { TObject.ItemValidator = value; }
        }

        /// <summary>
        /// Gets or sets the action to perform when enter key is pressed.
        /// </summary>
        public virtual Grid.KeyAction KeyActionEnter
        {
            get { return TObject.KeyActionEnter; }
            set { TObject.KeyActionEnter = value; }
        }

        /// <summary>
        /// Gets or sets the action to perform when tab key is pressed.
        /// </summary>
        public virtual Grid.KeyAction KeyActionTab
        {
            get { return TObject.KeyActionTab; }
            set { TObject.KeyActionTab = value; }
        }

        /// <summary>
        /// Gets or sets the name of the property to use as row header text. If null, you can get/set row headers in the RowHeader's property of the flexgrid.
        /// </summary>
        public virtual string RowHeaderPath
        {
            get { return TObject.RowHeaderPath; }
            set { TObject.RowHeaderPath = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether auto-sizing rows and columns should use the quick (but less accurate) measuring algorithm.
        /// </summary>
        public virtual bool? QuickAutoSize
        {
            // Nullable for the same reason as CloneFrozenCells: null means the option was never
            // set.
            get { return TObject.QuickAutoSize; }
            set { TObject.QuickAutoSize = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether drop-down buttons are shown for columns with a value list.
        /// </summary>
        public virtual bool ShowDropDown
        {
            get { return TObject.ShowDropDown; }
            set { TObject.ShowDropDown = value; }
        }

        /// <summary>
        /// Gets or sets the minimum number of virtual global rows in row data to enable the Virtualization mode. This property is deprecated.
        /// </summary>
        [Obsolete("Please use VirtualizationThresholds instead of.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual int VirtualizationThreshold
        {
            // Single-value form kept for older markup. VirtualizationThresholds takes a row and a
            // column threshold together.
            get { return TObject.VirtualizationThreshold; }
            set { TObject.VirtualizationThreshold = value; }
        }

        /// <summary>
        /// Obtains or Sets a value indicating whether scrollbars are automatically shown or hidden as needed.
        /// </summary>
        public bool AutoScroll
        {
            get { return TObject.AutoScroll; }
            set { TObject.AutoScroll = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before the value of <see cref="FlexGridBase{T}.ItemsSource"/> is changed.
        /// </summary>
        public string ItemsSourceChanging
        {
            get { return TObject.OnClientItemsSourceChanging; }
            set { TObject.OnClientItemsSourceChanging = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the AutoSearch feature.
        /// </summary>
        public bool AutoSearch
        {
            get { return TObject.AutoSearch; }
            set { TObject.AutoSearch = value; }
        }

        /// <summary>
        /// Gets or sets a default row size measured in pixels.
        /// </summary>
        public virtual int DefaultRowSize
        {
            get { return TObject.DefaultRowSize; }
            set { TObject.DefaultRowSize = value; }
        }

        /// <summary>
        /// Gets or sets a default column size measured in pixels.
        /// </summary>
        public virtual int DefaultColumnSize
        {
            get { return TObject.DefaultColumnSize; }
            set { TObject.DefaultColumnSize = value; }
        }

        /// <summary>
        /// Gets or sets the header template.
        /// </summary>
        public virtual HeaderTemplate HeaderTemplate
        {
            get { return TObject.HeaderTemplate; }
            set { TObject.HeaderTemplate = value; }
        }

        /// <summary>
        /// Gets or sets the alternating row step.
        /// </summary>
        public virtual int AlternatingRowStep
        {
            get { return TObject.AlternatingRowStep; }
            set { TObject.AlternatingRowStep = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether row heights adapt to the content of the cells.
        /// </summary>
        public virtual bool AutoRowHeights 
        {
            get { return TObject.AutoRowHeights; }
            set { TObject.AutoRowHeights = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether rows are rendered in chunks to improve initial rendering time.
        /// </summary>
        public virtual bool LazyRender
        {
            get { return TObject.LazyRender; }
            set { TObject.LazyRender = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid should refresh itself when a cell has been edited.
        /// </summary>
        public virtual bool RefreshOnEdit
        {
            get { return TObject.RefreshOnEdit; }
            set { TObject.RefreshOnEdit = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid columns can be sorted, and if so, which columns can be sorted.
        /// </summary>
        public virtual Grid.AllowSorting SortingType
        {
            get { return TObject.SortingType; }
            set { TObject.SortingType = value; }
        }

        /// <summary>
        /// Gets or sets the way of the header row copy to the data inside clipboard.
        /// </summary>
        public virtual Grid.CopyHeader CopyHeaders
        {
            get { return TObject.CopyHeaders; }
            set { TObject.CopyHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to freeze/unfreeze columns. This property is deprecated.
        /// </summary>
        [Obsolete("Please use PinningType instead.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool AllowPinning
        {
            // Kept for older markup. PinningType is the setting that replaces it.
            get { return TObject.AllowPinning;  }
            set { TObject.AllowPinning = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called before a column is pinned or unpinned.
        /// </summary>
        public virtual string PinningColumn
        {
            get { return TObject.OnClientPinningColumn; }
            set { TObject.OnClientPinningColumn = value; }
        }

        /// <summary>
        /// Gets or sets the name of the event handler that is called after a column has been pinned or unpinned.
        /// </summary>
        public virtual string PinnedColumn
        {
            get { return TObject.OnClientPinnedColumn; }
            set { TObject.OnClientPinnedColumn = value; }
        }

        /// <summary>
        /// Gets or sets the allow columns to remain fixed (frozen/pinned) in view when the end users scroll horizontally.
        /// </summary>
        public virtual Grid.PinningType PinningType
        {
            get { return TObject.PinningType; }
            set { TObject.PinningType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable big checkboxes.
        /// </summary>
        public virtual bool BigCheckboxes
        {
            get { return TObject.BigCheckboxes; }
            set { TObject.BigCheckboxes = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether white space in data cells is preserved as entered.
        /// </summary>
        public virtual bool PreserveWhiteSpace
        {
            get { return TObject.PreserveWhiteSpace; }
            set { TObject.PreserveWhiteSpace = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search is case sensitive.
        /// </summary>
        public bool CaseSensitiveSearch
        {
            get { return TObject.CaseSensitiveSearch; }
            set { TObject.CaseSensitiveSearch = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selection should expand to include the pasted range.
        /// </summary>
        public bool ExpandSelectionOnCopyPaste
        {
            get { return TObject.ExpandSelectionOnCopyPaste; }
            set { TObject.ExpandSelectionOnCopyPaste = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a number in the row header of the placeholders row.
        /// </summary>
        public virtual bool ShowPlaceholders
        {
            get { return TObject.ShowPlaceholders; }
            set { TObject.ShowPlaceholders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a static cursor element instead of relying on the browser cursor rendering (for extension use).
        /// </summary>
        public virtual bool AnchorCursor
        {
            get { return TObject.AnchorCursor; }
            set { TObject.AnchorCursor = value; }
        }

        /// <summary>
        /// Gets or sets the minimum number of virtual global rows in row data to enable the Virtualization mode.
        /// The format is rows,columns.
        /// </summary>
        public virtual string VirtualizationThresholds
        {
            // Reads the first two entries of VirtualizationThresholds, so that collection must
            // hold at least two items. Rows come first, then columns, e.g. "50,10".
            get { return string.Format("{0},{1}", TObject.VirtualizationThresholds[0], TObject.VirtualizationThresholds[1]); }
            set
            {
                // Splits on commas only. Spaces are left in place, but int.TryParse accepts
                // leading and trailing white space, so "50, 10" still parses.
                string[] val = value.Split(new char[] { ',' });
                // Both thresholds start at zero. Any part that is missing or not a number
                // therefore ends up as 0, because int.TryParse also writes 0 when it fails.
                int rowThreshold = 0, colThreshold = 0;
                // String.Split always returns at least one element, so this is true even for an
                // empty string. An empty string gives a row threshold of 0.
                if(val.Length > 0)
                    int.TryParse(val[0], out rowThreshold);
                // With a single value, such as "50", the column threshold stays 0 and the result
                // is rows 50, columns 0.
                if(val.Length > 1)
                    int.TryParse(val[1], out colThreshold);
                // Both entries are written every time. "abc,10" gives rows 0 and columns 10, and
                // nothing from an earlier setting is kept.
                TObject.VirtualizationThresholds[0] = rowThreshold;
                TObject.VirtualizationThresholds[1] = colThreshold;
            }
        }
        
        /// <summary>
        /// Gets or sets how the records in the grid are to be sorted.
        /// The format is &lt;Property-name1&gt; [asc|desc]|&lt;Property-name2&gt; [asc|desc]... where
        /// note the vertical bar should be set to seperate properties.
        /// </summary>
        public virtual string OrderBy
        {
            // Returns the string exactly as it was last assigned. It is not rebuilt from
            // TObject.SortDescriptions, so sort descriptions added to TObject in other ways do not
            // show up here.
            get { return _orderBy; }
            set
            {
                // The raw string is stored before any parsing, so the getter returns it unchanged
                // even when parsing fails.
                _orderBy = value;
                // Assigning this property replaces all existing sort descriptions on TObject. It
                // never adds to them.
                TObject.SortDescriptions.Clear();
                // Null or empty text leaves the grid with no sort descriptions at all.
                if (string.IsNullOrEmpty(_orderBy))
                {
                    return;
                }

                // Parsing uses the shared collection-view helper, so OrderBy here and on
                // collection view tag helpers follow the same "Name [asc|desc]|Name2 ..." syntax.
                // An example is "Country desc|Name".
                TObject.AddSortDescriptions(BaseCollectionViewServiceTagHelper<object, CollectionViewService<object>>.GetSortDesciptions(value));
            }
        }

        /// <summary>
        /// Gets or sets the way in which records in the grid are to be grouped.
        /// The format is &lt;Property-name1&gt; [asc|desc]|&lt;Property-name2&gt; [asc|desc]... where
        /// note the vertical bar should be set to seperate properties.
        /// </summary>
        public virtual string GroupBy
        {
            // Returns the last assigned text. It is not rebuilt from TObject.GroupDescriptions.
            get { return _groupBy; }
            set
            {
                // The raw value is stored first, so the getter gives back exactly what was set.
                _groupBy = value;
                // Setting GroupBy always replaces the current group descriptions on TObject. It
                // never merges with them.
                TObject.GroupDescriptions.Clear();
                // Null or empty text leaves the grid ungrouped.
                if (string.IsNullOrEmpty(_groupBy))
                {
                    return;
                }

                // Uses the same parser family as the collection view tag helpers, so the
                // pipe-separated syntax matches theirs.
                TObject.AddGroupDescriptions(BaseCollectionViewServiceTagHelper<object, CollectionViewService<object>>.GetGroupDescriptions(value));
            }
        }

        /// <summary>
        /// Gets or sets the default width based on the type of the column cells contain.
        /// Format : (string)&lt;Datatype name1&gt; ("Global.DataType.Object", etc), (int) &lt;Default width&gt;,(string)&lt;Datatype name2&gt;, (int)&lt;Default width&gt;...
        /// where the delemiter is colma(,)".
        /// </summary>
        public virtual string DefaultTypeWidth
        {
            get
            {
                // The getter builds its text from TObject.DefaultTypeWidth, so it also reports
                // widths that were added without going through this property.
                System.Collections.Generic.IDictionary<string, int> wifth = TObject.DefaultTypeWidth;
                string retVal = "";
                foreach (string key in wifth.Keys)
                {
                    // A comma goes between pairs, but not before the first one. Two entries give
                    // "k1,w1,k2,w2".
                    if (retVal != "")
                    {
                        retVal += ",";
                    }
                    // Keys are written as they are stored. The setter stores them as the numeric
                    // enum value in text, so the output uses numbers, not enum names.
                    retVal += string.Format("{0},{1}", key, wifth[key]);
                }
                return retVal;
            }
            set
            {
                // Entries are updated in place in the existing dictionary. Types not named in the
                // value keep their current widths.
                System.Collections.Generic.IDictionary<string, int> wifth = TObject.DefaultTypeWidth;
                // The text is read as alternating type/width pairs separated by commas, e.g.
                // "Number,100,String,200".
                string[] values = value.Split(new char[] { ','});
                // Steps two items at a time. If there is an odd item left at the end, it has no
                // width and is skipped.
                for (int i = 0; i < values.Length - 1; i+=2)
                {
                    // Enum.Parse accepts either a Grid.DataType member name or its number. The key
                    // is stored as the integer value in text, so name and number forms of the same
                    // type map to one entry. An unknown name throws ArgumentException.
                    string key = ((int)System.Enum.Parse(typeof(Grid.DataType), values[i])).ToString();
                    // A repeated type overwrites the earlier width, so in "Number,100,Number,150"
                    // the later 150 wins.
                    if (wifth.ContainsKey(key))
                    {
                        // int.Parse throws FormatException on a width that is not a number. Pairs
                        // processed before that point have already been written to the dictionary.
                        wifth[key] = int.Parse(values[i + 1]);
                    }
                    else
                    {
                        // A new type key is added only when the dictionary does not already hold
                        // it. This avoids the duplicate-key exception that Add would raise.
                        wifth.Add(key, int.Parse(values[i + 1]));
                    }
                }
            }
        }
        #endregion options
    }
}
