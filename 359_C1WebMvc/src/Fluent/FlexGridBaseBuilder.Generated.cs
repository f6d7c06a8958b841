namespace C1.Web.Mvc.Fluent
{
    using System;

    /// <summary>
    /// builder for base grid
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TControl">FlexGridBase</typeparam>
    /// <typeparam name="TBuilder">FlexGridBaseBuilder</typeparam>
    public abstract partial class FlexGridBaseBuilder<T, TControl, TBuilder> : ItemsBoundControlBuilder<T, TControl, TBuilder>
        where TControl : FlexGridBase<T>
        where TBuilder : FlexGridBaseBuilder<T, TControl, TBuilder>
    {

        /// <summary>
        /// Constructor of FlexGridBaseBuilder
        /// </summary>
        /// <param name="component"></param>
        protected FlexGridBaseBuilder(TControl component)
            : base(component)
        {

        }

        /// <summary>Indicates whether the control allows adding new items.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AllowAddNew(bool value)
        {
            // Only this flag is stored. Nothing here checks it against IsReadOnly, so the two can
            // be set independently.
            this.Object.AllowAddNew = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the control allows users to insert and delete items.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AllowDelete(bool value)
        {
            this.Object.AllowDelete = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid allows dragging columns and/or rows into other places within the grid.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AllowDragging(C1.Web.Mvc.Grid.AllowDragging value)
        {
            this.Object.AllowDragging = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid allows merging cells into multiple columns and/or rows.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AllowMerging(C1.Web.Mvc.Grid.AllowMerging value)
        {
            this.Object.AllowMerging = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the user can resize columns and/or rows with the mouse.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AllowResizing(C1.Web.Mvc.Grid.AllowResizing value)
        {
            this.Object.AllowResizing = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid shall sort items when clicking on column headers.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Please use SortingType instead.")]
        public virtual TBuilder AllowSorting(bool value)
        {
            // This is kept for existing callers. SortingType writes a separate property, and no
            // code here keeps the two in step.
            this.Object.AllowSorting = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid handles clipboard operations automatically.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AutoClipboard(bool value)
        {
            this.Object.AutoClipboard = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid shall generate a column for each property in the item source.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AutoGenerateColumns(bool value)
        {
            this.Object.AutoGenerateColumns = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid shall automatically resize columns to fit their content.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AutoSizeMode(C1.Web.Mvc.Grid.AutoSizeMode value)
        {
            this.Object.AutoSizeMode = value;
            return this as TBuilder;
        }

        /// <summary>Name of the property that contains an item's child items.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ChildItemsPath(string value)
        {
            this.Object.ChildItemsPath = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the number of frozen columns.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder FrozenColumns(int value)
        {
            // The count is stored as given, with no range check here. A negative value or one
            // above the column count reaches the grid unchanged.
            this.Object.FrozenColumns = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the number of frozen rows.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder FrozenRows(int value)
        {
            // The count is stored as given, with no range check here, the same as for
            // FrozenColumns.
            this.Object.FrozenRows = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the format string used to create group header content.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder GroupHeaderFormat(string value)
        {
            this.Object.GroupHeaderFormat = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value determining whether to show row and column headers in the grid.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder HeadersVisibility(C1.Web.Mvc.Grid.HeadersVisibility value)
        {
            this.Object.HeadersVisibility = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether users may edit items using the grid user interface.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder IsReadOnly(bool value)
        {
            this.Object.IsReadOnly = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the selection behavior of the grid.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder SelectionMode(C1.Web.Mvc.Grid.SelectionMode value)
        {
            this.Object.SelectionMode = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the grid should display column group headers at the top.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ShowGroups(bool value)
        {
            this.Object.ShowGroups = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid should display ascending and descending sort symbols next to column headers.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ShowSort(bool value)
        {
            this.Object.ShowSort = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the number of pixels to indent child items in tree mode.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder TreeIndent(int value)
        {
            this.Object.TreeIndent = value;
            return this as TBuilder;
        }

        /// <summary>Raises the AutoSizedColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientAutoSizedColumn(string value)
        {
            // The string is stored unchanged, and the same holds for every OnClient setter below.
            // Nothing here checks that it names a client-side function.
            this.Object.OnClientAutoSizedColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the AutoSizedRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientAutoSizedRow(string value)
        {
            this.Object.OnClientAutoSizedRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises the AutoSizingColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientAutoSizingColumn(string value)
        {
            this.Object.OnClientAutoSizingColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the AutoSizingRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientAutoSizingRow(string value)
        {
            this.Object.OnClientAutoSizingRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises the BeginningEdit event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientBeginningEdit(string value)
        {
            this.Object.OnClientBeginningEdit = value;
            return this as TBuilder;
        }

        /// <summary>Raises the CellEditEnded event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientCellEditEnded(string value)
        {
            this.Object.OnClientCellEditEnded = value;
            return this as TBuilder;
        }

        /// <summary>Raises the CellEditEnding event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientCellEditEnding(string value)
        {
            this.Object.OnClientCellEditEnding = value;
            return this as TBuilder;
        }

        /// <summary>Raises the Copied event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientCopied(string value)
        {
            this.Object.OnClientCopied = value;
            return this as TBuilder;
        }

        /// <summary>Raises the Copying event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientCopying(string value)
        {
            this.Object.OnClientCopying = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DeletedRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDeletedRow(string value)
        {
            this.Object.OnClientDeletedRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DeletingRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDeletingRow(string value)
        {
            this.Object.OnClientDeletingRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DraggedColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDraggedColumn(string value)
        {
            this.Object.OnClientDraggedColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DraggedRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDraggedRow(string value)
        {
            this.Object.OnClientDraggedRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DraggingColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDraggingColumn(string value)
        {
            this.Object.OnClientDraggingColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DraggingRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDraggingRow(string value)
        {
            this.Object.OnClientDraggingRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises when the grid needs to display an item.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientFormatItem(string value)
        {
            this.Object.OnClientFormatItem = value;
            return this as TBuilder;
        }

        /// <summary>Raises the GroupCollapsedChanged event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientGroupCollapsedChanged(string value)
        {
            this.Object.OnClientGroupCollapsedChanged = value;
            return this as TBuilder;
        }

        /// <summary>Raises the GroupCollapsedChanging event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientGroupCollapsedChanging(string value)
        {
            this.Object.OnClientGroupCollapsedChanging = value;
            return this as TBuilder;
        }

        /// <summary>Raises the ItemsSourceChanged event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientItemsSourceChanged(string value)
        {
            this.Object.OnClientItemsSourceChanged = value;
            return this as TBuilder;
        }

        /// <summary>Raises the LoadedRows event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientLoadedRows(string value)
        {
            this.Object.OnClientLoadedRows = value;
            return this as TBuilder;
        }

        /// <summary>Raises the LoadingRows event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientLoadingRows(string value)
        {
            this.Object.OnClientLoadingRows = value;
            return this as TBuilder;
        }

        /// <summary>Raises the Pasted event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientPasted(string value)
        {
            this.Object.OnClientPasted = value;
            return this as TBuilder;
        }

        /// <summary>Raises the Pasting event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientPasting(string value)
        {
            this.Object.OnClientPasting = value;
            return this as TBuilder;
        }

        /// <summary>Raises the PrepareCellForEdit event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientPrepareCellForEdit(string value)
        {
            this.Object.OnClientPrepareCellForEdit = value;
            return this as TBuilder;
        }

        /// <summary>Raises the ResizedColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientResizedColumn(string value)
        {
            this.Object.OnClientResizedColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the ResizedRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientResizedRow(string value)
        {
            this.Object.OnClientResizedRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises the ResizingColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientResizingColumn(string value)
        {
            this.Object.OnClientResizingColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the ResizingRow event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientResizingRow(string value)
        {
            this.Object.OnClientResizingRow = value;
            return this as TBuilder;
        }

        /// <summary>Raises the RowAdded event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientRowAdded(string value)
        {
            this.Object.OnClientRowAdded = value;
            return this as TBuilder;
        }

        /// <summary>Raises the RowEditEnded event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientRowEditEnded(string value)
        {
            this.Object.OnClientRowEditEnded = value;
            return this as TBuilder;
        }

        /// <summary>Raises the RowEditEnding event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientRowEditEnding(string value)
        {
            this.Object.OnClientRowEditEnding = value;
            return this as TBuilder;
        }

        /// <summary>Raises the ScrollPositionChanged event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientScrollPositionChanged(string value)
        {
            this.Object.OnClientScrollPositionChanged = value;
            return this as TBuilder;
        }

        /// <summary>Raises the SelectionChanged event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientSelectionChanged(string value)
        {
            this.Object.OnClientSelectionChanged = value;
            return this as TBuilder;
        }

        /// <summary>Raises the SelectionChanging event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientSelectionChanging(string value)
        {
            this.Object.OnClientSelectionChanging = value;
            return this as TBuilder;
        }

        /// <summary>Raises the SortedColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientSortedColumn(string value)
        {
            this.Object.OnClientSortedColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the SortingColumn event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientSortingColumn(string value)
        {
            this.Object.OnClientSortingColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the UpdatedLayout event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientUpdatedLayout(string value)
        {
            this.Object.OnClientUpdatedLayout = value;
            return this as TBuilder;
        }

        /// <summary>Raises the UpdatingLayout event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientUpdatingLayout(string value)
        {
            this.Object.OnClientUpdatingLayout = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the client-side script function that is called when UpdatedView event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientUpdatedView(string value)
        {
            this.Object.OnClientUpdatedView = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the client-side script function that is called when the UpdatingView event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientUpdatingView(string value)
        {
            this.Object.OnClientUpdatingView = value;
            return this as TBuilder;
        }

        /// <summary>Function to be called when rendering each cell in the FlexGrid. Typically set by the client application.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ItemFormatter(string value)
        {
            this.Object.ItemFormatter = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets custom templates to render cell content for the controls's row headers.</summary>
        /// <param name="build">An Action to build the CellTemplate</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder RowHeadersTemplate(Action<CellTemplateBuilder> build)
        {
            // The action edits the template object the grid already holds instead of replacing it,
            // so repeated calls add to earlier settings. A null action throws when invoked.
            build(new CellTemplateBuilder(this.Object.RowHeadersTemplate));
            return this as TBuilder;
        }

        /// <summary>Gets or sets custom templates to render cell content for the column headers.</summary>
        /// <param name="build">An Action to build the CellTemplate</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ColumnHeadersTemplate(Action<CellTemplateBuilder> build)
        {
            // This works in place the same way as RowHeadersTemplate.
            build(new CellTemplateBuilder(this.Object.ColumnHeadersTemplate));
            return this as TBuilder;
        }

        /// <summary>Gets or sets custom templates to render cell content for the grid's data cells.</summary>
        /// <param name="build">An Action to build the CellTemplate</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder CellsTemplate(Action<CellTemplateBuilder> build)
        {
            // This works in place the same way as RowHeadersTemplate.
            build(new CellTemplateBuilder(this.Object.CellsTemplate));
            return this as TBuilder;
        }

        /// <summary>Gets or sets custom templates to render cell content for the grid's top left cell.</summary>
        /// <param name="build">An Action to build the CellTemplate</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder TopLeftCellsTemplate(Action<CellTemplateBuilder> build)
        {
            // This works in place the same way as RowHeadersTemplate.
            build(new CellTemplateBuilder(this.Object.TopLeftCellsTemplate));
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the to defer resizing</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder DeferResizing(bool value)
        {
            this.Object.DeferResizing = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the index of the row in the grid that will be used for column sorting.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder SortRowIndex(int? value)
        {
            // Passing null clears a previously set index.
            this.Object.SortRowIndex = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a semicolon-delimited list of column names that determines initial columns ordering and sizing.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ColumnLayout(string value)
        {
            this.Object.ColumnLayout = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the control should support marquee style selection.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ShowMarquee(bool value)
        {
            this.Object.ShowMarquee = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value determining whether the control should highlight headers of selected grid cells.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ShowSelectedHeaders(C1.Web.Mvc.Grid.HeadersVisibility value)
        {
            this.Object.ShowSelectedHeaders = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the column and row headers should stick to the edges of the control when scrolling.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder StickyHeaders(bool value)
        {
            this.Object.StickyHeaders = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether ime is enabled.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ImeEnabled(bool value)
        {
            this.Object.ImeEnabled = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the outline state should be preserved during data refreshes.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder PreserveOutlineState(bool value)
        {
            this.Object.PreserveOutlineState = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the selection state should be preserved during data refreshes.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder PreserveSelectedState(bool value)
        {
            this.Object.PreserveSelectedState = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether a balloon tooltip should be used to show cell editing errors.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ShowErrors(bool value)
        {
            this.Object.ShowErrors = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the grid should check the validateEdits callback before committing cell changes to the underlying item.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ValidateEdits(bool value)
        {
            this.Object.ValidateEdits = value;
            return this as TBuilder;
        }

        /// <summary>Raises the RowEditStarted event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientRowEditStarted(string value)
        {
            this.Object.OnClientRowEditStarted = value;
            return this as TBuilder;
        }

        /// <summary>Raises the RowEditStarting event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientRowEditStarting(string value)
        {
            this.Object.OnClientRowEditStarting = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets whether the new row is displayed at the top.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder NewRowAtTop(bool value)
        {
            this.Object.NewRowAtTop = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DraggingColumnOver event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDraggingColumnOver(string value)
        {
            this.Object.OnClientDraggingColumnOver = value;
            return this as TBuilder;
        }

        /// <summary>Raises the DraggingRowOver event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientDraggingRowOver(string value)
        {
            this.Object.OnClientDraggingRowOver = value;
            return this as TBuilder;
        }

        /// <summary>Raises the PastedCell event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientPastedCell(string value)
        {
            this.Object.OnClientPastedCell = value;
            return this as TBuilder;
        }

        /// <summary>Raises the PastingCell event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientPastingCell(string value)
        {
            this.Object.OnClientPastingCell = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether row shaddings.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        [Obsolete("ShowAlternatingRows has been deprecated; please use AlternatingRowStep instead.")]
        public virtual TBuilder ShowAlternatingRows(bool value)
        {
            this.Object.ShowAlternatingRows = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets custom templates to render cell content for the grid's column footers.</summary>
        /// <param name="build">An Action to build the CellTemplate</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ColumnFootersTemplate(Action<CellTemplateBuilder> build)
        {
            // The existing footer template is edited in place, the same way as the other template
            // setters.
            build(new CellTemplateBuilder(this.Object.ColumnFootersTemplate));
            return this as TBuilder;
        }

        /// <summary>Gets or sets custom templates to render cell content for the grid's bottom left cell.</summary>
        /// <param name="build">An Action to build the CellTemplate</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder BottomLeftCellsTemplate(Action<CellTemplateBuilder> build)
        {
            // The existing template is edited in place, the same way as the other template
            // setters.
            build(new CellTemplateBuilder(this.Object.BottomLeftCellsTemplate));
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether to use clone to enhance performance if there exists frozen rows/columns. This property is deprecated, please refer to FlexGridBase.CloneCells property.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder CloneFrozenCells(bool? value)
        {
            // The type is nullable, so null can be stored and is kept distinct from false.
            this.Object.CloneFrozenCells = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the name of a validator function</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ItemValidator(string value)
        {
            this.Object.ItemValidator = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the effect of pressing the ENTER key.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder KeyActionEnter(C1.Web.Mvc.Grid.KeyAction value)
        {
            this.Object.KeyActionEnter = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the effect of pressing the TAB key.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder KeyActionTab(C1.Web.Mvc.Grid.KeyAction value)
        {
            this.Object.KeyActionTab = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the name of the property that contains a flat grid's row header.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder RowHeaderPath(string value)
        {
            this.Object.RowHeaderPath = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether to use quickautosize</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder QuickAutoSize(bool? value)
        {
            // The type is nullable, so null is kept distinct from false.
            this.Object.QuickAutoSize = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets wahether to show items selector</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ShowDropDown(bool value)
        {
            this.Object.ShowDropDown = value;
            return this as TBuilder;
        }

        /// <summary>Performance settings: items fit in this number of rows will not be virtualized.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Please use VirtualizationThresholds instead of.")]
        public virtual TBuilder VirtualizationThreshold(int value)
        {
            // This writes the single-value property. VirtualizationThresholds writes a separate
            // two-element array, and nothing here reconciles the two.
            this.Object.VirtualizationThreshold = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether to scroll as mouse moving during dragging and selecting cells or columns/rows.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public TBuilder AutoScroll(bool value)
        {
            // This method is not virtual, unlike most setters here, so derived builders cannot
            // override it.
            this.Object.AutoScroll = value;
            return this as TBuilder;
        }

        /// <summary>Raises the ItemsSourceChanging event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public TBuilder OnClientItemsSourceChanging(string value)
        {
            // This method is not virtual, so derived builders cannot override it.
            this.Object.OnClientItemsSourceChanging = value;
            return this as TBuilder;
        }

        /// <summary>Enable built-in search: while on the grid, entering alphanumeric chars will select the first cell with matching text.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public TBuilder AutoSearch(bool value)
        {
            // This method is not virtual. CaseSensitiveSearch tunes this search.
            this.Object.AutoSearch = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the deafult row height.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder DefaultRowSize(int value)
        {
            this.Object.DefaultRowSize = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the default column width.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder DefaultColumnSize(int value)
        {
            this.Object.DefaultColumnSize = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets the number of rows to shift co creat a shadow striping effect.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AlternatingRowStep(int value)
        {
            this.Object.AlternatingRowStep = value;
            return this as TBuilder;
        }

 
        /// <summary>Gets or sets the tooltip used to show cell editing errors.</summary>
        /// <param name="build">An Action to build the ErrorTip</param>
        /// <returns>Current builder</returns>
        public TBuilder ErrorTip(Action<ErrorTooltipBuilder> build)
        {
            // The existing ErrorTip object is configured in place. A null action throws.
            build(new ErrorTooltipBuilder(this.Object.ErrorTip));
            return this as TBuilder;
        } 

        /// <summary>auto render the rows height</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AutoRowHeights(bool value)
        {
            this.Object.AutoRowHeights = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether render on display</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder LazyRender(bool value)
        {
            this.Object.LazyRender = value;
            return this as TBuilder;
        }

        /// <summary>Specifies whether to call bind on self when editing</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder RefreshOnEdit(bool value)
        {
            this.Object.RefreshOnEdit = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets a value indicating whether the grid shall sort items when clicking on column headers</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder SortingType(C1.Web.Mvc.Grid.AllowSorting value)
        {
            this.Object.SortingType = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets whether row/column headers will be copied together with cell content to the clipboard.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder CopyHeaders(C1.Web.Mvc.Grid.CopyHeader value)
        {
            this.Object.CopyHeaders = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the grid allows column pinning or not</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Please use PinningType instead.")]
        public virtual TBuilder AllowPinning(bool value)
        {
            this.Object.AllowPinning = value;
            return this as TBuilder;
        }

        /// <summary>Raises the PinningColumn event</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientPinningColumn(string value)
        {
            this.Object.OnClientPinningColumn = value;
            return this as TBuilder;
        }

        /// <summary>Raises the PinnedColumn event</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder OnClientPinnedColumn(string value)
        {
            this.Object.OnClientPinnedColumn = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets whether a control pin button will be displayed as well as the UI context menu item or not.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder PinningType(C1.Web.Mvc.Grid.PinningType value)
        {
            this.Object.PinningType = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether to increase the size of the checkbox cells.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder BigCheckboxes(bool value)
        {
            this.Object.BigCheckboxes = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether to preserve the whitespace or not</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder PreserveWhiteSpace(bool value)
        {
            this.Object.PreserveWhiteSpace = value;
            return this as TBuilder;
        }

        /// <summary>Indicates whether the auto-search is case sensitive.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public TBuilder CaseSensitiveSearch(bool value)
        {
            // This method is not virtual. The flag has a visible effect only when AutoSearch is
            // on.
            this.Object.CaseSensitiveSearch = value;
            return this as TBuilder;
        }

        /// <summary>expand the selection with first row/column selected when copying or pasting</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public TBuilder ExpandSelectionOnCopyPaste(bool value)
        {
            // This method is not virtual, so derived builders cannot override it.
            this.Object.ExpandSelectionOnCopyPaste = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets whether the flexGrid show placeholders for virtualized rendering</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder ShowPlaceholders(bool value)
        {
            this.Object.ShowPlaceholders = value;
            return this as TBuilder;
        }

        /// <summary>Gets or sets whether to stop selecting on reaching the copy range of 10,000 cells</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public virtual TBuilder AnchorCursor(bool value)
        {
            this.Object.AnchorCursor = value;
            return this as TBuilder;
        }
    }
}
