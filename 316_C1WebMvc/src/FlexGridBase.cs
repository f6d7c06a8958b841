using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Collections.ObjectModel;
using C1.JsonNet;
using C1.Web.Mvc.Fx.Html;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using AllowDragging = C1.Web.Mvc.Grid.AllowDragging;
using AutoSizeMode = C1.Web.Mvc.Grid.AutoSizeMode;
using HeadersVisibility = C1.Web.Mvc.Grid.HeadersVisibility;
using System;
using C1.Web.Mvc.Fx;

namespace C1.Web.Mvc
{
    public abstract partial class FlexGridBase<T> : ItemsBoundControl<T>, IExtendable, ISupportUpdater
    {
        private static readonly CellRange _defaultSelection = new CellRange(0, 0);

        /// <summary>
        /// A clone is used so that changing the instance's selection never alters the shared static
        /// default used for comparison.
        /// </summary>
        private CellRange _selection = _defaultSelection.Clone();

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridBase{T}"/> class.
        /// </summary>
        protected FlexGridBase()
        {
            // All defaults are assigned in one place. They must match the DefaultValue attributes
            // so that properties still at their default are recognized as unchanged.
            Initialize();
        }

        private void Initialize()
        {
            AllowDragging = AllowDragging.Columns;
            AllowMerging = AllowMerging.None;
            AllowResizing = AllowResizing.Columns;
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
            // Null means no sort row has been chosen; client script uses -1 for the same thing.
            SortRowIndex = null;
            ShowSelectedHeaders = HeadersVisibility.None;
            PreserveOutlineState = true;
            PreserveSelectedState = true;
            ShowErrors = true;
            ValidateEdits = true;
            ShowAlternatingRows = true;
            KeyActionEnter = KeyAction.MoveDown;
            KeyActionTab = KeyAction.None;
            ShowDropDown = true;
            AutoScroll = true;
            AlternatingRowStep = 1;
            LazyRender = true;
            RefreshOnEdit = true;
            SortingType = Grid.AllowSorting.SingleColumn;
            CopyHeaders = CopyHeader.None;
            AllowPinning = false;
            PinningType = PinningType.None;
            BigCheckboxes = false;
            PreserveWhiteSpace = false;
            ExpandSelectionOnCopyPaste = true;
        }

        #endregion

        #region Public members

        #region Properties

        
        /// <summary>
        /// A value indicating whether the user can add items to the view.
        /// </summary>
        [Json(1)]
        public virtual bool AllowAddNew { get; set; }

        /// <summary>
        /// A value indicating whether the user can delete items from the view.
        /// </summary>
        public virtual bool AllowDelete
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that specifies whether users can drag rows and columns.
        /// </summary>
        [DefaultValue(AllowDragging.Columns)]
        public virtual AllowDragging AllowDragging { get; set; }
        
        /// <summary>
        /// Gets or sets which parts of the grid provide cell merging.
        /// </summary>
        [DefaultValue(AllowMerging.None)]
        public virtual AllowMerging AllowMerging { get; set; }
        
        /// <summary>
        /// Gets or sets a value that specifies whether users can resize rows and columns with the mouse.
        /// </summary>
        [DefaultValue(AllowResizing.Columns)]
        public virtual AllowResizing AllowResizing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether users can sort columns by clicking the column headers.
        /// </summary>
        [Obsolete("Please use SortingType instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        [DefaultValue(true)]
        public virtual bool AllowSorting { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether users can copy data to the clipboard using Ctrl+C and Ctrl+V.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool AutoClipboard { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether to create columns automatically based on the item source.
        /// </summary>
        [Json(2)]
        [DefaultValue(true)]
        public virtual bool AutoGenerateColumns { get; set; }
        
        /// <summary>
        /// Gets or sets a value that determines whether the size of the rows and columns
        /// is adjusted automatically when the content changes.
        /// </summary>
        [DefaultValue(AutoSizeMode.Both)]
        public virtual AutoSizeMode AutoSizeMode { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that contains an item's child items.
        /// </summary>
        public virtual string ChildItemsPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of columns that remain unscrollable to the left of the scrollable cells.
        /// </summary>
        public virtual int FrozenColumns
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the number of rows that remain unscrollable below the column headers.
        /// </summary>
        public virtual int FrozenRows
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a composite format string used to create content for cells in group header rows.
        /// </summary>
        public virtual string GroupHeaderFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets which grid-level headers are displayed to users.
        /// </summary>
        [DefaultValue(HeadersVisibility.All)]
        public virtual HeadersVisibility HeadersVisibility { get; set; }
        
        /// <summary>
        /// Gets or sets whether the cells in grid are read-only.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating how selection is displayed in the grid.
        /// </summary>
        [DefaultValue(SelectionMode.CellRange)]
        public virtual SelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets whether a row shows information about the group(s) it represents.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ShowGroups { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether to display sort buttons and sort indicators in column
        /// headers.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ShowSort { get; set; }

        /// <summary>
        /// Gets or sets the indentation of cells in a hierarchical grid.
        /// </summary>
        [DefaultValue(14)]
        public virtual int TreeIndent { get; set; }

        #endregion

        #region Server side events name for external script

        /// <summary>
        /// Gets or sets a client side event handler that is executed after a column has been automatically resized.
        /// </summary>
        public virtual string OnClientAutoSizedColumn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after a row has been automatically resized.
        /// </summary>
        public virtual string OnClientAutoSizedRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before a column is automatically resized.
        /// </summary>
        public virtual string OnClientAutoSizingColumn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before a row is automatically resized.
        /// </summary>
        public virtual string OnClientAutoSizingRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed when the user starts editing a cell.
        /// </summary>
        public virtual string OnClientBeginningEdit
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is invoked after a cell edit has been committed or rolled back.
        /// </summary>
        public virtual string OnClientCellEditEnded
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the client side event handler that is invoked before committing or rolling back changes made to a cell editor.
        /// </summary>
        public virtual string OnClientCellEditEnding
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after content has been copied to the clipboard.
        /// </summary>
        public virtual string OnClientCopied
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the client side event handler that is executed when content is about to be copied to the clipboard.
        /// </summary>
        public virtual string OnClientCopying
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after the user deletes a row by pressing Ctrl+Minus.
        /// </summary>
        public virtual string OnClientDeletedRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before the user deletes a row by pressing Ctrl+Minus.
        /// </summary>
        public virtual string OnClientDeletingRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after the user has dragged a grid column.
        /// </summary>
        public virtual string OnClientDraggedColumn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is called after a dragging operation has finished.
        /// </summary>
        public virtual string OnClientDraggedRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed as the user drags columns around.
        /// </summary>
        public virtual string OnClientDraggingColumn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is called as the user drags rows.
        /// </summary>
        public virtual string OnClientDraggingRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is called as the grid generates content for cell elements.
        /// </summary>
        public virtual string OnClientFormatItem
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after a group row is collapsed or expanded.
        /// </summary>
        public virtual string OnClientGroupCollapsedChanged
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before a group row is collapsed or expanded.
        /// </summary>
        public virtual string OnClientGroupCollapsedChanging
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a client side event handler that is executed when the value of the 
        /// <see cref="ItemsBoundControl{T}.ItemsSource"/> property has changed.
        /// </summary>
        public virtual string OnClientItemsSourceChanged
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after the grid has finished
        /// loading rows on demand when scrolling (virtual scrolling).
        /// </summary>
        [Json(true, 2, "loadedRows")]
        public virtual string OnClientLoadedRows
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before the grid loads
        /// rows on demand when scrolling (virtual scrolling).
        /// </summary>
        [Json(true, 2, "loadingRows")]
        public virtual string OnClientLoadingRows
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client event handler that is executed after content has been pasted from the clipboard.
        /// </summary>
        public virtual string OnClientPasted
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the client side event handler that is executed when content is about to be pasted from the clipboard.
        /// </summary>
        public virtual string OnClientPasting
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed immediately before an editor is shown for a cell.
        /// </summary>
        public virtual string OnClientPrepareCellForEdit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a client side event handler that is executed after a column has been resized.
        /// </summary>
        public virtual string OnClientResizedColumn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is called after a row has been resized.
        /// </summary>
        public virtual string OnClientResizedRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed while resizing a column.
        /// </summary>
        public virtual string OnClientResizingColumn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is called as the user resizes a row.
        /// </summary>
        public virtual string OnClientResizingRow
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after a row has been added to the grid 
        /// with the Insert key.
        /// </summary>
        public virtual string OnClientRowAdded
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after a row is removed from edit mode.
        /// </summary>
        public virtual string OnClientRowEditEnded
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before a row is removed from edit mode.
        /// </summary>
        public virtual string OnClientRowEditEnding
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after the scroll position has been changed.
        /// </summary>
        public virtual string OnClientScrollPositionChanged
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed when the value of the 
        /// <see cref="Selection"/> property has changed.
        /// </summary>
        public virtual string OnClientSelectionChanged
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before the value of the 
        /// <see cref="Selection"/> property is changed.
        /// </summary>
        public virtual string OnClientSelectionChanging
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a client side event handler that is executed after a column has been sorted by the user.
        /// </summary>
        public virtual string OnClientSortedColumn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler called before a column has been sorted by the user allowing
        /// sorting to be canceled by the client script.
        /// </summary>
        /// 
        /// <remarks>The columns will sort by the <see cref="Column.Binding"/> property.</remarks>
        public virtual string OnClientSortingColumn
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a client side event handler that is executed after the layout definition of the grid changes.
        /// </summary>
        public virtual string OnClientUpdatedLayout
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before the layout definition of the grid changes.
        /// </summary>
        public virtual string OnClientUpdatingLayout
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed after the view definition (sorting, grouping, filtering) changes.
        /// </summary>
        public virtual string OnClientUpdatedView
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed before the view definition (sorting, grouping, filtering) changes.
        /// </summary>
        public virtual string OnClientUpdatingView
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function used to customize the display of the data in rendered cells.
        /// </summary>
        /// <remarks>
        /// This function is called when the grid renders or re-renders each cell. To customize the 
        /// display of cell content, simply set the contents of the cell's host element (innerHTML)
        /// and optionally apply style attributes to the host element. The structure of the host
        /// element should not be modified as it is used by the grid for layout and scrolling.
        /// <p>
        /// For example, the code below shows how the ItemFormatter can be used 
        /// to change the background color of cells that contain negative values:
        /// </p>
        /// <p>
        /// Example:
        /// </p>
        /// <blockquote>
        /// <p>
        /// <b>C#: </b> <br />
        /// var flex = new FlexGrid();<br />
        /// ...<br />
        /// flex.ItemFormatter = @"function(panel, r, c, cell) {
        ///   // only apply to data cells
        ///   if(panel.cellType == 1) {
        ///     cell.innerHTML = 'Column ' + c + ' Row ' + r;
        ///   }
        /// }";
        /// </p>
        /// <p>
        /// 2. <b>JavaScript:</b>
        /// </p>
        /// <p id="codeBlock">
        /// &lt;script type=&quot;text/javascript&quot;&gt;
        /// function formatItem(panel, r, c, cell) {
        /// if (panel.cellType == 1) {
        /// cell.innerHTML = &apos;Column &apos; + c + &apos; Row &apos; + r;
        /// }
        /// }
        /// &lt;/script&gt;
        /// </p>
        /// </blockquote>
        [C1Ignore]
        public virtual string ItemFormatter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current selection.
        /// </summary>
        [C1Ignore]
        public virtual CellRange Selection
        {
            get { 
                return _GetSelection();
            }
            set {
                _SetSelection(value);
            }
        }

        #endregion

        #region Server side methods

        #region ShouldSerialize

        /// <summary>
        /// Gets a value that indicates whether the <see cref="FlexGridClientApi.Selection"/> property should be persisted.
        /// </summary>
        /// <returns>
        /// True if the <see cref="Selection"/> property differs from its default value; otherwise false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSelection()
        {
            return _ShouldSerializeSelection();
        }

        #endregion

        #endregion

        #region Readonly child properties

        /// <summary>
        /// Gets a collection of <see cref="Column"/> objects representing the columns in the grid.
        /// </summary>
        [Json(2)]
        [C1TagHelperIsAttribute(false)]
        public virtual IList<Column> Columns
        {
            get
            {
                return _GetColumns();
            }
        }

        /// <summary>
        /// Gets an object that defines the template used to create row headers.
        /// </summary>
        [C1Ignore]
        public virtual CellTemplate RowHeadersTemplate
        {
            get
            {
                return _GetRowHeadersTemplate();
            }
        }
        
        /// <summary>
        /// Gets an object that defines the template used to create column headers.
        /// </summary>
        [C1Ignore]
        public virtual CellTemplate ColumnHeadersTemplate
        {
            get
            {
                return _GetColumnHeadersTemplate();
            }
        }

        /// <summary>
        /// Gets an object that defines the template used to create cells.
        /// </summary>
        [C1Ignore]
        public virtual CellTemplate CellsTemplate
        {
            get
            {
                return _GetCellsTemplate();
            }
        }

        /// <summary>
        /// Gets an object that defines the template used to create frozen column header and row header 
        /// cells in the upper left corner of the grid.
        /// </summary>
        [C1Ignore]
        public virtual CellTemplate TopLeftCellsTemplate
        {
            get
            {
                return _GetTopLeftCellsTemplate();
            }
        }

        #endregion

        #region 3.0v1 options

        /// <summary>
        /// Gets or sets a value indicating whether the grid will delay resizing columns 
        /// while the user drags a column separator.
        /// </summary>
        /// <value>
        /// Default value is false.
        /// </value>
        [DefaultValue(false)]
        public virtual bool DeferResizing { get; set; }

        /// <summary>
        /// Gets or sets the index of the row used to display sort indicators and customize column sorting.
        /// </summary>
        /// <value>
        /// Use -1 instead of null in javascript.<br/>
        /// Default value is null.
        /// </value>
        [DefaultValue(null)]
        public virtual int? SortRowIndex { get; set; }

        /// <summary>
        /// Gets or sets a JSON string that can be used to persist the column
        /// layout (i.e. order and widths).
        /// </summary>
        [C1Ignore]
        public virtual string ColumnLayout { get; set; }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="FlexGridClientApi.ColumnLayout"/> property should be persisted.
        /// </summary>
        /// <returns>
        /// True if the <see cref="ColumnLayout"/> property isn't null; otherwise false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColumnLayout()
        {
            return _ShouldSerializeColumnLayout();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid shows a rectangle around the
        /// selected cell range with a dotted line as the user selects a range.
        /// </summary>
        public virtual bool ShowMarquee
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets which headers show indicators reflecting the current selection.
        /// </summary>
        [DefaultValue(HeadersVisibility.None)]
        public virtual HeadersVisibility ShowSelectedHeaders { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the column and row headers should stick to the edge 
        /// of the control when the user scrolls the cells.
        /// </summary>
        [C1Ignore]
        public virtual bool StickyHeaders
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether to enable Input Method Editor (IME) when the grid has focus.
        /// </summary>
        public virtual bool ImeEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid keeps track of collapsed/expanded groups
        /// across view changes.
        /// </summary>
        /// 
        /// <remarks>
        /// This property allows you to customize the behavior of the grid when its <see cref="ItemsBoundControl{T}.ItemsSource"/> 
        /// changes. The purpose is to preserve the user-defined group outline state even when the user 
        /// sorts or filters the data.
        /// 
        /// Outline state is persisted by key, so it will work even if the collection list is re-created when the 
        /// collection changes. If the application changes the keys of the data items, then the outline state will 
        /// be lost.
        /// </remarks>
        [C1Ignore]
        [DefaultValue(true)]
        public virtual bool PreserveOutlineState { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether to maintain selection across data refreshes.
        /// </summary>
        /// 
        /// <remarks>
        /// This property allows you to customize the behavior of the grid when its <see cref="FlexGridClientApi.Selection"/>
        /// changes. The purpose is to preserve the user-defined item selection even when the user 
        /// sorts or filters the data.
        /// 
        /// Selected items are persisted by reference, so it will work even if the collection list is re-created when the 
        /// collection changes. If the application changes the items data, then the previosly selected items will 
        /// be lost.
        /// </remarks>
        [C1Ignore]
        [DefaultValue(true)]
        public virtual bool PreserveSelectedState { get; set; }
        
        /// <summary>
        /// Gets or sets a value that determines whether to show or hide column footers.
        /// </summary>
        public virtual bool ShowColumnFooters
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets the text displayed above the row headers and to the left of the column footers.
        /// </summary>
        [C1Ignore]
        public virtual string ColumnFootersRowHeaderText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show invalid edits to the user by
        /// canceling the edit operation and optionally displaying an error tooltip.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ShowErrors
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether to validate cell and row edits
        /// using the data type and the <see cref="IDataErrorInfo"/> interfaces on the bound objects.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ValidateEdits
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a client event handler that is executed after a row is put in edit mode.
        /// </summary>
        public virtual string OnClientRowEditStarted
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a client event handler that is executed before a row is put in edit mode.
        /// </summary>
        public virtual string OnClientRowEditStarting
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether new rows appear at the top (or at the bottom by default.).
        /// </summary>
        [Json(2)]
        public virtual bool NewRowAtTop
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a client side event handler triggered as the user drags columns around.
        /// </summary>
        public virtual string OnClientDraggingColumnOver
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler is called as the user drags rows in-place, immediately after the element is created.
        /// </summary>
        public virtual string OnClientDraggingRowOver
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler is executed after content has been pasted into individual cells.
        /// </summary>
        public virtual string OnClientPastedCell
        {
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a client side event handler is executed when content is about to be pasted into individual cells.
        /// </summary>
        public virtual string OnClientPastingCell
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether the grid shows alternating row background colors.
        /// </summary>
        [C1Ignore]
        [Obsolete("ShowAlternatingRows has been deprecated; please use AlternatingRowStep instead.")]
        [DefaultValue(true)]
        public virtual bool ShowAlternatingRows {
            get
            {
                return _GetShowAlternatingRows();
            }
            set
            {
                _SetShowAlternatingRows(value);
            }
        }

        /// <summary>
        /// Gets an object that defines the template used to create the column footers.
        /// </summary>
        [C1Ignore]
        public virtual CellTemplate ColumnFootersTemplate
        {
            get
            {
                return _GetColumnFootersTemplate();
            }
        }

        /// <summary>
        /// Gets an object that defines the template used to create cells in the lower left area of the grid.
        /// </summary>
        [C1Ignore]
        public virtual CellTemplate BottomLeftCellsTemplate
        {
            get
            {
                return _GetBottomLeftCellsTemplate();
            }
        }

        /// <summary>
        /// Gets or sets the visible part of the grid.
        /// </summary>
        [C1HtmlHelperConverter(typeof(PointHtmlHelperConverter))]
        [C1HtmlHelperBuilderName("ScrollIntoView")]
        [C1TagHelperConverter(typeof(ViewPointConverter))]
        public virtual Point ScrollPosition { get; set; }

        /// <summary>
        /// Indicates whether to pin frozen cells to the page top/left so they remain visible when the grid is inside a scrollable element.
        /// </summary>
        [C1Ignore]
        public virtual bool? CloneFrozenCells
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function used to verify the validity of new or updated cell values.
        /// </summary>
        /// <remarks>
        /// This function should be implemented by client scripts that require custom
        /// validation of grid edits. For details on validation, see <see cref="FlexGridClientApi.ValidateEdits"/>
        /// and <see cref="FlexGridClientApi.ShowErrors"/> properties and the <see cref="IDataErrorInfo" /> interface.
        /// </remarks>
        [C1Ignore]
        public virtual string ItemValidator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the behavior of the ENTER key.
        /// </summary>
        [C1Ignore]
        [DefaultValue(KeyAction.MoveDown)]
        public virtual KeyAction KeyActionEnter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the behavior of the TAB key.
        /// </summary>
        [C1Ignore]
        [DefaultValue(KeyAction.None)]
        public virtual KeyAction KeyActionTab
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the property that contains the string displayed as the row's header.
        /// </summary>
        [C1Ignore]
        public virtual string RowHeaderPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicates whether the <see cref="FlexGridClientApi.AutoSizeColumn(int, int, bool)"/>, <see cref="FlexGridClientApi.AutoSizeColumns(int, int, bool)"/>, 
        /// <see cref="FlexGridClientApi.AutoSizeRow(int, int, bool)"/> or <see cref="FlexGridClientApi.AutoSizeRows(int, int, bool)"/>method should perform a quick sizing
        /// operation based on a limited number of rows or columns.
        /// </summary>
        public virtual bool? QuickAutoSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether the grid shows the drop-down secondary button on the cell editing elements.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public virtual bool ShowDropDown
        {
            get;
            set;
        }
        
        // VirtualizationThresholds

        /// <summary>
        /// Gets or sets the number of rows and columns after which the grid will start generating rows and columns on demand.
        /// </summary>
        [C1Ignore]
        [Obsolete("Please use VirtualizationThresholds instead of.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int VirtualizationThreshold
        {
            get
            {
                return _GetVirtualizationThreshold();
            }
            set
            {
                _SetVirtualizationThreshold(value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid auto-scrolls when dragging near the control's edge.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoScroll { get; set; }
        
        /// <summary>
        /// Gets or sets a client side event handler that is executed when the value of the 
        /// <see cref="ItemsBoundControl{T}.ItemsSource"/> property is about to change.
        /// </summary>
        [C1Ignore]
        public string OnClientItemsSourceChanging { get; set; }

        /// <summary>
        /// Gets or sets the minimum number of rows and columns to generate at a time.
        /// </summary>
        [C1Ignore]
        [Json("virtualizationThreshold")]
        public virtual int[] VirtualizationThresholds
        {
            get
            {
                return _GetVirtualizationThresholds();
            }
        }
        
        /// <summary>
        /// Gets a value that indicates whether the <see cref="VirtualizationThresholds"/> property should be persisted.
        /// </summary>
        /// <returns>
        /// True if any of the <see cref="VirtualizationThresholds"/> values isn't zero; otherwise false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVirtualizationThresholds()
        {
            return _ShouldSerializeVirtualizationThresholds();
        }

        /// <summary>
        /// Gets or sets whether to highlight cells that match the current search string; include extenders#FlexGridSearch.
        /// When this setting is null, a search highlight is defined if a FlexGridSearch extender is bound to the grid and the
        /// <see cref="FlexGridSearchExtender.HighlightMatches"/> option is true.
        /// </summary>
        public bool AutoSearch {
            get; set;
        }

        /// <summary>
        /// Gets or sets the grid default row size. 
        /// </summary>
        public virtual int DefaultRowSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the grid default column size.
        /// </summary>
        public virtual int DefaultColumnSize
        {
            get;
            set;
        }

        #region HeaderTemplate


        /// <summary>
        /// Gets or sets a template (with all parameters on a single string) that will be used when rendering column and row headers.
        /// </summary>
        [C1Ignore]
        public virtual HeaderTemplate HeaderTemplate
        {
            get
            {
                return _GetHeaderTemplate();
            }
            set
            {
                _SetHeaderTemplate(value);
            }
        }
        #endregion

        #endregion

        #region 3.2 options

        /// <summary>
        /// Gets or sets a value that determines the number of regular rows between alternating rows.
        /// </summary>
        /// <remarks>
        /// Set this property to 0 to disable alternating rows.<br/>
        /// AlternatingRowStep default value is 1.
        /// </remarks>
        [C1Ignore]
        [DefaultValue(1)]
        public virtual int AlternatingRowStep { get; set; }

        /// <summary>
        /// Gets an object used to configure error tooltips.
        /// </summary>
        [C1TagHelperIsAttribute(false)]
        public ErrorTooltip ErrorTip
        {
            get
            {
                return _GetErrorTip();
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether rows should automatically adjust their height to fit their content or not.
        /// </summary>
        public virtual bool AutoRowHeights { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the grid should use lazy rendering to enhance performance.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool LazyRender { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether the grid is updated after edits.
        /// </summary>
        /// <remarks>
        /// If this property is set to true, any errors in bound data will be displayed right away.
        /// If it is set to false, cell contents will be updated after the edit is committed.
        /// </remarks>
        [DefaultValue(true)]
        public virtual bool RefreshOnEdit { get; set; }

        /// <summary>
        /// Gets or sets a value that determines how the grid will react when the user clicks on the column headers.
        /// </summary>
        /// <remarks>
        /// Set <see cref="SortingType"/> to define custom sorting.<br/>
        /// Default value is <see cref="Grid.AllowSorting.SingleColumn"/>
        /// </remarks>
        [DefaultValue(Grid.AllowSorting.SingleColumn)]
        public virtual AllowSorting SortingType { get; set; }

        /// <summary>
        /// Gets or sets the default column sizes for different data types.
        /// </summary>
        /// <remarks>
        /// Used by <see cref="FlexGridClientApi.AutoSizeColumns(int, int, bool)"/> and <see cref="FlexGridClientApi.AutoSizeColumn(int, int, bool)"/> functions.
        /// </remarks>
        [C1Ignore]
        public virtual IDictionary<string, int> DefaultTypeWidth { get { return _GetDefaultTypeWidth(); } }

        /// <summary>
        /// Gets or sets a value that determines whether to include headers when copying cell contents.
        /// </summary>
        [DefaultValue(CopyHeader.None)]
        public virtual CopyHeader CopyHeaders { get; set; }

        /// <summary>
        /// A value indicating whether to allow column pinning.
        /// </summary>
        [Obsolete("Please use PinningType instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public virtual bool AllowPinning
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the client side event handler that is executed before a column is pinned, allowing the client to cancel the operation.
        /// </summary>
        public virtual string OnClientPinningColumn 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Gets or sets the client side event handler that is executed after a column was pinned.
        /// </summary>
        public virtual string OnClientPinnedColumn
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that allows frozen columns to be reordered in the region they were created or to be updated when they are dragged outside.
        /// </summary>
        [DefaultValue(PinningType.None)]
        public virtual PinningType PinningType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether checkboxes in this grid are displayed as two-state checkboxes or three-state checkboxes.
        /// By default all checkboxes in grid have only two states: checked and unchecked.
        /// </summary>

        [DefaultValue(false)]
        public virtual bool BigCheckboxes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether to preserve white spaces when rendering cells as HTML elements.
        /// </summary>
        /// <remarks>
        /// Setting the <see cref="PreserveWhiteSpace"/> to this property to true allows you
        /// to have multiple spaces in cell elements. For example, the following cell element:
        /// <code>
        /// &lt;div&gt;This  uses   many   spaces.&lt;/div&gt;
        /// </code>
        /// 
        /// Would normally be rendered as follows because HTML removes extra spaces:
        /// 
        /// <code>
        /// This uses many spaces.
        /// </code>
        /// 
        /// But if you set <see cref="PreserveWhiteSpace"/> to true, it will be rendered exactly as it appears in the element:
        /// 
        /// <code>
        /// This  uses   many   spaces.
        /// </code>
        /// 
        /// Setting the <see cref="PreserveWhiteSpace"/> to value to true will result in slightly slower rendering times
        /// in browsers such as Firefox or Safari. It has no effect on Internet Explorer or Chrome.
        /// 
        /// If you want to control spaces at a cell level, you can simply apply the CSS style
        /// <code>white-space:pre</code> to the HTML elements.
        /// </remarks>

        [DefaultValue(false)]
        public virtual bool PreserveWhiteSpace
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to maintain 'search found' matches based on exact character case.
        /// </summary>

        public bool CaseSensitiveSearch
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that determines whether copy and paste operations
        /// apply to the whole rows (for multiple selection) or to the current cell.
        /// </summary>
        /// 
        /// <remarks>
        /// Determines how copy and paste operations are handled when the grid is in multiple selection mode.
        /// When ExpandSelectionOnCopyPaste is true, content is copied/pasted one row at a time (the
        /// cell selection is expanded to include the whole rows).
        /// When ExpandSelectionOnCopyPaste is false, content is copied/pasted cell-by-cell
        /// (the cell selection does not expand to include the whole rows).
        /// </remarks>

        [DefaultValue(true)]
        public bool ExpandSelectionOnCopyPaste
        {
            get; set;
        }

        #endregion

        #endregion

        #region Private members

        #region Fields

        
        private int[] _virtualThresholds;

        private HeaderTemplate _headerTemplate;

        #region EF specific
       
        private IList<Column> _columns;

        private CellTemplate _rowHeadersTemplate;

        private CellTemplate _columnHeadersTemplate;

        private CellTemplate _cellsTemplate;

        private CellTemplate _topLeftCellsTemplate;

        private CellTemplate _columnFootersTemplate;

        private CellTemplate _bottomLeftCellsTemplate;
        #endregion
        #endregion Fields

        private IList<Extender> _extenders;

        private ErrorTooltip _errorTip;

        #region Support methods

        #region VirtualizationThreshold

        /// <summary>
        /// Lazily creates a two-slot array; slot 0 is the old single threshold. It is allocated on
        /// first read, so reading alone makes the array non-null.
        /// </summary>
        private int[] _GetVirtualizationThresholds()
        {
            return _virtualThresholds ?? (_virtualThresholds = new int[2]);
        }

        private void _SetVirtualizationThreshold(int value)
        {
            // The obsolete single-value setter writes slot 0 only and leaves slot 1 unchanged.
            VirtualizationThresholds[0] = value;
        }

        private int _GetVirtualizationThreshold()
        {
            return VirtualizationThresholds[0];
        }

        /// <summary>
        /// Serialized only when the array exists, has exactly two items, and at least one of them
        /// is non-zero. For example, {0, 0} is skipped and {50, 0} is written.
        /// </summary>
        private bool _ShouldSerializeVirtualizationThresholds()
        {
            if (_virtualThresholds == null)
            {
                return false;
            }

            if (_virtualThresholds.Length != 2)
            {
                return false;
            }

            return _virtualThresholds[0] != 0 || _virtualThresholds[1] != 0;
        }

        #endregion

        #region HeaderTemplate

        private HeaderTemplate _GetHeaderTemplate()
        {
            return _headerTemplate;
        }

        private void _SetHeaderTemplate(HeaderTemplate value)
        {
            _headerTemplate = value;
        }

        private bool _ShouldSerializeHeaderTemplate()
        {
            return _headerTemplate != null;
        }

        #endregion

        #region Selection

        private CellRange _GetSelection()
        {
            return _selection;
        }

        private void _SetSelection(CellRange value)
        {
            _selection = value;
        }

        /// <summary>
        /// Compared by value against the default range (0, 0), so a selection equal to (0, 0) is
        /// not persisted even if it was assigned explicitly.
        /// </summary>
        private bool _ShouldSerializeSelection()
        {
            return !(_defaultSelection.Equals(_selection));
        }

        #endregion

        #region ColumnLayout

        /// <summary>
        /// An empty string is treated the same as null and is not persisted.
        /// </summary>
        private bool _ShouldSerializeColumnLayout()
        {
            return !string.IsNullOrEmpty(ColumnLayout);
        }

        #endregion
        
        #region Columns

        private IList<Column> _GetColumns()
        {
            return _columns ?? (_columns = new List<Column>());
        }

        #endregion

        #region HeadersTemplates
        
        private CellTemplate _GetRowHeadersTemplate()
        {
            return _rowHeadersTemplate ?? (_rowHeadersTemplate = new CellTemplate());
        }

        private CellTemplate _GetColumnHeadersTemplate()
        {
            return _columnHeadersTemplate ?? (_columnHeadersTemplate = new CellTemplate());
        }
        #endregion

        #region CellsTemplates

        private CellTemplate _GetCellsTemplate()
        {
            return _cellsTemplate ?? (_cellsTemplate = new CellTemplate());
        }

        private CellTemplate _GetTopLeftCellsTemplate()
        {
            return _topLeftCellsTemplate ?? (_topLeftCellsTemplate = new CellTemplate());
        }

        private CellTemplate _GetColumnFootersTemplate()
        {
            return _columnFootersTemplate ?? (_columnFootersTemplate = new CellTemplate());
        }

        private CellTemplate _GetBottomLeftCellsTemplate()
        {
            return _bottomLeftCellsTemplate ?? (_bottomLeftCellsTemplate = new CellTemplate());
        }

       
        #endregion

        #region Extenders

        [Ignore]
        public IList<Extender> Extenders
        {
            // Extenders are created lazily, and BeforeSerialize adds to them without checking for
            // duplicates.
            get { return _extenders ?? (_extenders = new List<Extender>()); }
        }

        #endregion

        #region ShowAlternatingRows
        /// <summary>
        /// Maps the obsolete flag onto the step. true becomes 1 and false becomes 0. Reading back
        /// checks for a step above 0, so a step of 3 reads as true, but writing true resets the
        /// step to 1.
        /// </summary>
        private void _SetShowAlternatingRows(bool value)
        {
            AlternatingRowStep = value ? 1 : 0;
        }

        private bool _GetShowAlternatingRows()
        {
            return AlternatingRowStep > 0;
        }

        #endregion

        #region ErrorTooltip

        private ErrorTooltip _GetErrorTip()
        {
            return _errorTip ?? (_errorTip = new ErrorTooltip());
        }
        
        #endregion

        #region DefaultTypeWidth

        /// <summary>
        /// Each grid instance has its own dictionary, so entries added through one grid do not
        /// appear in others.
        /// </summary>
        private readonly Dictionary<string, int> _defaultTypeWidth = new Dictionary<string, int>();
        
        private Dictionary<string, int> _GetDefaultTypeWidth()
        {
            return _defaultTypeWidth;
        }
        #endregion

        #endregion
       
        #region ASP.NET MVC3

        private C1Point _c1ScrollPosition;

        /// <summary>
        /// Gets or sets the visible part of the grid.
        /// </summary>
        [DisplayName("ScrollPosition")]
        [C1Ignore]
        [IgnoreTemplateParameter]
        public C1Point DesignScrollPosition
        {
            // Creates the wrapper on first access, copying the current ScrollPosition. After that,
            // any change to the wrapper writes ScrollPosition back, but direct changes to
            // ScrollPosition after creation are not reflected into the wrapper.
            get
            {
                if (_c1ScrollPosition == null)
                {
                    _c1ScrollPosition = new C1Point
                    {
                        X = ScrollPosition.X,
                        Y = ScrollPosition.Y
                    };

                    _c1ScrollPosition.PropertyChanged += (s, e) => {
                        ScrollPosition = new Point(_c1ScrollPosition.X, _c1ScrollPosition.Y);
                    };
                }

                return _c1ScrollPosition;
            }
        }

        /// <summary>
        /// Gets or set value indicates whether validate data annotations.
        /// </summary>
        /// <remarks>
        /// May cause performance issue, recommended set value as false or turn off client validation in web.config (Validation.EnableValidation = false)
        /// </remarks>
        [C1Ignore]
        public bool EnableValidation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the grid control type.
        /// </summary>
        [C1Ignore]
        public virtual GridControlType ControlType
        {
            get { return GridControlType.Grid; }
        }

        /// <summary>
        /// Gets or set a value that indicates paging is allowed.
        /// </summary>
        [C1Ignore]
        public bool AllowPaging { get; set; }


        /// <summary>
        /// Reports whether the generated code needs the richer binding form. It does when any
        /// editing, batch edit, client-only reads, an initial count, paging, enabled grouping or
        /// sorting, or validation is in play. The checks are ordered cheapest first and the first
        /// match returns.
        /// </summary>
        [C1Ignore]
        public bool UseComplexBind
        {
            get
            {
                // Editing is on by default because IsReadOnly defaults to false, so a fresh grid
                // already returns true here.
                if (AllowAddNew || !IsReadOnly || AllowDelete)
                {
                    return true;
                }

                // A batch URL counts only together with BatchEdit enabled; either one alone does
                // not.
                if (!string.IsNullOrEmpty(ItemsSource.BatchEditActionUrl) && ItemsSource.BatchEdit)
                {
                    return true;
                }

                if (ItemsSource.DisableServerRead)
                {
                    return true;
                }

                if (ItemsSource.InitialItemsCount.HasValue || ItemsSource.PageIndex > 0 || ItemsSource.PageSize > 0)
                {
                    return true;
                }


                // Enabled is checked per entry. The lists are prefilled with one entry for every
                // model property, so only the ones switched on count.
                if (DesignGroupDescriptions.Any(g => g.Enabled))
                {
                    return true;
                }

                if (DesignSortDescriptions.Any(s => s.Enabled))
                {
                    return true;
                }

                return EnableValidation;
            }
        }
        #endregion

        #region ASP.NET MVC extension & group panel

        /// <summary>
        /// Gets group description.
        /// </summary>
        [C1Ignore]
        public ObservableCollection<DesignPropertyGroupDescription> DesignGroupDescriptions
        {
            get
            {
                return _designGroupDescriptions ??
                    (_designGroupDescriptions = new ObservableCollection<DesignPropertyGroupDescription>());
            }
        }

        private ObservableCollection<DesignPropertyGroupDescription> _designGroupDescriptions;

        /// <summary>
        /// Gets or sets value that indicates whether to show group panel.
        /// </summary>
        [C1Ignore]
        public bool ShowGroupPanel
        {
            get;
            set;
        }

        private FlexGridGroupPanel<T> _groupPanel;

        /// <summary>
        /// Gets an extension used to initialize FlexGrid group panel.
        /// </summary>
        [C1HtmlHelperBuilderName("ShowGroupPanel")]
        [C1TagHelperIsAttribute(false)]
        public FlexGridGroupPanel<T> GroupPanel
        {
            // The group panel is created on first access and bound to this grid. It is serialized
            // only when ShowGroupPanel is true.
            get { return _groupPanel ?? (_groupPanel = new FlexGridGroupPanel<T>(this)); }
        }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="GroupPanel"/> property should be persisted.
        /// </summary>
        /// <returns>
        /// True if the <see cref="ShowGroupPanel"/> property is true; otherwise false.
        /// </returns>
        public bool ShouldSerializeGroupPanel()
        {
            return ShowGroupPanel;
        }

        #endregion

        #region ASP.NET MVC extension & filter

        /// <summary>
        /// Gets or sets value that indicates whether need to add filtering to grid.
        /// </summary>
        [C1Ignore]
        public bool AllowFiltering
        {
            get;
            set;
        }

        private FlexGridFilter<T> _filter;

        /// <summary>
        /// Gets an extension used to initialize FlexGrid filter.
        /// </summary>
        [C1HtmlHelperBuilderName("Filterable")]
        [C1TagHelperIsAttribute(false)]
        public virtual FlexGridFilter<T> FilterExtension
        {
            // The filter extension is created on first access and bound to this grid. It is
            // serialized only when AllowFiltering is true.
            get { return _filter ?? (_filter = new FlexGridFilter<T>(this)); }
        }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="FilterExtension"/> property should be persisted.
        /// </summary>
        /// <returns>
        /// True if the <see cref="AllowFiltering"/> property is true; otherwise false.
        /// </returns>
        public bool ShouldSerializeFilterExtension()
        {
            return AllowFiltering;
        }
        #endregion

        #region ASP.Net MVC Sort

        /// <summary>
        /// Gets sort description.
        /// </summary>
        [C1Ignore]
        public ObservableCollection<DesignSortDescription> DesignSortDescriptions
        {
            get
            {
                return _designSortDescriptions ??
                    (_designSortDescriptions = new ObservableCollection<DesignSortDescription>());
            }
        }

        private ObservableCollection<DesignSortDescription> _designSortDescriptions;
        #endregion

        #region Design time properties

        private bool _designAutoGenerateColumns;

        /// <summary>
        /// Gets or sets a value indicating whether to create columns automatically based on the item source.
        /// </summary>
        /// <remarks>
        /// This property is used to create columns while we are in design mode.
        /// </remarks>
        [C1Ignore]
        [IgnoreTemplateParameter]
        public virtual bool DesignAutoGenerateColumns
        {
            // Setting this to true also turns on AutoGenerateColumns. Setting it to false leaves
            // AutoGenerateColumns unchanged.
            get { return _designAutoGenerateColumns; }
            set
            {
                var previousValue = _designAutoGenerateColumns;
                _designAutoGenerateColumns = value;
                if (value)
                {
                    AutoGenerateColumns = true;
                }

                // Design columns are rebuilt from the model properties only on a false-to-true
                // change, or when the list is empty. Re-setting true over a non-empty list keeps
                // the user's columns.
                if (value && 
                    (!previousValue || IsDesignColumnsEmpty))
                {
                    FillDesignColumns();
                }
            }
        }

        /// <summary>
        /// True only when the list exists and has no items. Because DesignColumns lazily creates
        /// its list, it is never null through the getter.
        /// </summary>
        internal virtual bool IsDesignColumnsEmpty
        {
            get { return DesignColumns != null && !DesignColumns.Any(); }
        }

        internal virtual void ClearDesignColumns()
        {
            DesignColumns.Clear();
        }

        /// <summary>
        /// Two modes. The default rebuilds one design column for each selected model property.
        /// forUpdate instead moves the existing Columns into DesignColumns, then clears Columns.
        /// </summary>
        internal virtual void FillDesignColumns(bool forUpdate = false)
        {
            ClearDesignColumns();
            if (forUpdate)
            {
                // With auto-generation on, forUpdate only clears the design columns and leaves
                // Columns alone.
                if (AutoGenerateColumns) return;

                DesignGroupDescriptions.Clear();
                DesignSortDescriptions.Clear();
                // Design auto-generation is set to false before columns are moved. Its setter
                // never refills the list on false, so the moved columns are not overwritten.
                DesignAutoGenerateColumns = false;
                foreach (var column in Columns)
                {
                    DesignColumns.Add(column);
                    // Every moved column also gets a group entry and an ascending sort entry keyed
                    // by its Binding, so the grouping and sorting lists mirror the columns.
                    DesignGroupDescriptions.Add(new DesignPropertyGroupDescription
                    {
                        PropertyName = column.Binding
                    });
                    DesignSortDescriptions.Add(new DesignSortDescription
                    {
                        Property = column.Binding,
                        Ascending = true
                    });
                }
                // Columns is emptied after the move so that BeforeSerialize, which copies
                // DesignColumns back into Columns, does not duplicate them.
                Columns.Clear();
                return;
            }

            // With no model selected there is nothing to generate, and the cleared list stays
            // empty.
            if (SelectedModelProperties == null) return;
            foreach (var p in SelectedModelProperties)
            {
                var c = new Column
                {
                    Binding = p.Name
                };
                DesignColumns.Add(c);
            }
        }

        private List<ColumnBase> designColumns;

        /// <summary>
        /// Gets or sets columns.
        /// </summary>
        [C1Ignore]
        [IgnoreTemplateParameter]
        public virtual List<ColumnBase> DesignColumns
        {
            get
            {
                if (designColumns == null)
                {
                    designColumns = new List<ColumnBase>();
                }
                return designColumns;
            }
            // The setter is private and discards the value, so the list can only change through
            // the getter's instance.
            private set
            {
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Only these handler names are registered as client events in this class.
        /// </summary>
        protected override List<ClientEvent> CreateClientEvents()
        {
            return new[]
            {
                "OnClientBeginningEdit",
                "OnClientCellEditEnded",
                "OnClientCellEditEnding",
                "OnClientDeletedRow",
                "OnClientDeletingRow",
                "OnClientFormatItem",
                "OnClientPrepareCellForEdit",
                "OnClientRowAdded",
                "OnClientRowEditEnded",
                "OnClientRowEditEnding",
                "OnClientSelectionChanged",
                "OnClientSelectionChanging",
                "OnClientRowEditStarted",
                "OnClientRowEditStarting"
            }.Select(e => new ClientEvent(e)).ToList();
        }
        
        /// <summary>
        /// A new model type resets all design state. It syncs design auto-generation first, then
        /// rebuilds the columns, group entries and sort entries from the new properties. Any
        /// earlier user edits to these lists are lost.
        /// </summary>
        protected override void OnSelectedModelTypeChanged(EventArgs args)
        {
            base.OnSelectedModelTypeChanged(args);
            // Going through the property setter may already fill the columns. The following
            // explicit FillDesignColumns call clears and rebuilds them, so the outcome is the same
            // either way.
            DesignAutoGenerateColumns = AutoGenerateColumns;
            FillDesignColumns();
            InitializeGroupDescriptions();
            InitializeSortDescriptions();
            
        }

        /// <summary>
        /// Creates one ascending sort entry for each model property, all in property order, so the
        /// designer can choose which to enable.
        /// </summary>
        private void InitializeSortDescriptions()
        {
            DesignSortDescriptions.Clear();
            
            if (SelectedModelProperties != null)
            {
                SelectedModelProperties.ToList().ForEach(p =>
                {
                    var sortDescription = new DesignSortDescription
                    {
                        Property = p.Name,
                        Ascending = true
                    };
                    DesignSortDescriptions.Add(sortDescription);
                });
            }
        }

        /// <summary>
        /// Creates one group entry for each model property, in property order. How Enabled starts
        /// out depends on the description type's default.
        /// </summary>
        private void InitializeGroupDescriptions()
        {
            DesignGroupDescriptions.Clear();
            
            if (SelectedModelProperties != null)
            {
                SelectedModelProperties.ToList().ForEach(p =>
                {
                    var groupDescription = new DesignPropertyGroupDescription
                    {
                        PropertyName = p.Name
                    };
                    DesignGroupDescriptions.Add(groupDescription);
                });
            }
        }

        internal virtual bool ShouldApplyColumns 
        {
            get
            {
                return designColumns != null && designColumns.Any();
            }
        }

        #endregion

        /// <summary>
        /// Converts design-time state into serializable settings. It only appends to
        /// FilterExtension.ColumnFilters, Extenders, Columns, SortDescriptions and
        /// GroupDescriptions and never clears them first, so each extra call on the same instance
        /// adds the filter extender, group panel, columns, sorts and groups again.
        /// </summary>
        public override void BeforeSerialize()
        {
            base.BeforeSerialize();

            // Only design columns whose FilterType differs from the enum default get an explicit
            // column filter; the rest are left to the filter extension's own handling.
            if (AllowFiltering && DesignColumns != null)
            {
                foreach (var column in DesignColumns)
                {
                    if (column.FilterType != default(FilterType))
                    {
                        FilterExtension.ColumnFilters.Add(new ColumnFilter
                        {
                            Column = column.Binding,
                            FilterType = column.FilterType
                        });
                    }
                }
                // The filter extender is registered only when filtering is allowed, which matches
                // ShouldSerializeFilterExtension returning AllowFiltering.
                Extenders.Add(FilterExtension);
            }

            if (ShowGroupPanel)
            {
                Extenders.Add(GroupPanel);
            }

            // Explicit design columns win unless design auto-generation is on; AutoGenerateColumns
            // is forced to false so the client does not add generated columns beside the explicit
            // ones.
            if (!DesignAutoGenerateColumns && ShouldApplyColumns)
            {
                AutoGenerateColumns = false;
                foreach (var c in DesignColumns)
                {
                    // The cast requires every design column to be a Column; a DesignColumns entry
                    // of any other ColumnBase subtype throws InvalidCastException here.
                    Columns.Add((Column)c);
                }
            }
            else if (DesignAutoGenerateColumns)
            {
                AutoGenerateColumns = true;
                Columns.Clear();
            }

            // Paging settings are reset to zero when paging is off. UseComplexBind treats a
            // PageIndex or PageSize above zero as needing complex binding, so a stale paging value
            // would otherwise still switch it on.
            if (!AllowPaging)
            {
                ItemsSource.PageIndex = 0;
                ItemsSource.PageSize = 0;
            }

            // Only enabled design sort entries reach the items source, in list order; that order
            // is the sort priority.
            foreach (var ds in DesignSortDescriptions)
            {
                if (ds.Enabled)
                {
                    ItemsSource.SortDescriptions.Add(new SortDescription
                    {
                        Property = ds.Property,
                        Ascending = ds.Ascending
                    });
                }
            }

            // Only enabled design group entries become group descriptions, in list order, which
            // sets the grouping nesting.
            foreach (var dg in DesignGroupDescriptions)
            {
                if (dg.Enabled)
                {
                    ItemsSource.GroupDescriptions.Add(new PropertyGroupDescription
                    {
                        PropertyName = dg.PropertyName
                    });
                }
            }

            // Runs last so the action URLs reflect the final editing flags and the batch-edit
            // setting.
            ApplyActionUrls();
        }

        /// <summary>
        /// Derives action names from the control Id. For example, Id "grid" gives "grid_Create",
        /// "grid_Update", "grid_Delete" or "grid_BatchEdit", plus "grid_GetError" when validation
        /// is enabled.
        /// </summary>
        protected void ApplyActionUrls()
        {
            // OData sources supply their own service endpoints, so no action URLs are generated
            // for them, not even GetError.
            if (BaseODataSource != null)
            {
                return;
            }

            var ctrlId = Id;
            // Batch edit and per-row create/update/delete are mutually exclusive. In batch mode a
            // single batch URL replaces all three.
            if (!ItemsSource.BatchEdit)
            {
                if (AllowAddNew)
                {
                    ItemsSource.CreateActionUrl = ctrlId + "_Create";
                }

                // Update is implied by the grid not being read-only, not by a separate flag.
                if (!IsReadOnly)
                {
                    ItemsSource.UpdateActionUrl = ctrlId + "_Update";
                }

                if (AllowDelete)
                {
                    ItemsSource.DeleteActionUrl = ctrlId + "_Delete";
                }
            }
            else
            {
                ItemsSource.BatchEditActionUrl = ctrlId + "_BatchEdit";
            }
            // GetError is always overwritten. Turning validation off clears any earlier value to
            // null.
            ItemsSource.GetError = EnableValidation ? ctrlId + "_GetError" : null;
        }

        /// <summary>
        /// IME input matters only when cells can be edited, so it is serialized only for a grid
        /// that is not read-only.
        /// </summary>
        public bool ShouldSerializeImeEnabled()
        {
            return !IsReadOnly && ImeEnabled;
        }

        /// <summary>
        /// An explicit read action URL always forces serialization, even in OData mode. Without
        /// one, an OData source suppresses the items source so that the OData builder properties
        /// serialize it instead.
        /// </summary>
        internal override bool _ShouldSerializeItemsSource()
        {
            if (!string.IsNullOrEmpty(ItemsSource.ReadActionUrl))
            {
                return true;
            }

            if (IsODataSourceMode)
            {
                return false;
            }

            return base._ShouldSerializeItemsSource();
        }
        #region Data Provides

        /// <summary>
        /// Gets OData source connected to the grid.
        /// </summary>
        [C1HtmlHelperBuilderName("BindODataVirtualSource")]
        [C1TagHelperIsAttribute(false)]
        [C1TagHelperConverter(typeof(CollectionViewServiceConverter))]
        [C1HtmlHelperConverter(typeof(CollectionViewServiceConverter))]
        public ODataVirtualCollectionViewService<T> ODataVirtualSource
        {
            get
            {
                // The typed OData views are simple casts of ItemsSource and are null for any other
                // source type.
                return ItemsSource as ODataVirtualCollectionViewService<T>;
            }
        }

        /// <summary>
        /// Gets OData source connected to the grid.
        /// </summary>
        [C1HtmlHelperBuilderName("BindODataSource")]
        [C1TagHelperIsAttribute(false)]
        [C1TagHelperConverter(typeof(CollectionViewServiceConverter))]
        [C1HtmlHelperConverter(typeof(CollectionViewServiceConverter))]
        public ODataCollectionViewService<T> ODataSource
        {
            get
            {
                return ItemsSource as ODataCollectionViewService<T>;
            }
        }

        /// <summary>
        /// Gets OData source in base type.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public BaseODataCollectionViewService<T> BaseODataSource
        {
            get
            {
                return ItemsSource as BaseODataCollectionViewService<T>;
            }
        }

        /// <summary>
        /// Gets a value indicates whether there is an OData source.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public bool IsODataSourceMode
        {
            get
            {
                return BaseODataSource != null;
            }
        }

        /// <summary>
        /// Gets or sets the parsed control settings.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting
        {
            get;
            set;
        }
        #endregion
        #endregion
    }
}
