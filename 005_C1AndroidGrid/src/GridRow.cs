// Written for the build from its callers (this part's row kinds, FlexGrid, the cell factory): the grid row of the
// Android grid, after the Xamarin.Forms grid's GridRow (201) with Android's views and nullable colours, as the
// Android GridColumn has them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Views;
using Android.Widget;
using C1.Android.Core;
using Color = Android.Graphics.Color;

namespace C1.Android.Grid
{
    /// <summary>
    /// Represents a row in <see cref="FlexGrid"/>. 
    /// </summary>
    /// <remarks>
    /// Provides properties and methods for setting
    /// and getting all cell styles, alignments and values in the corresponding row.
    /// It gives full control for customizing data representation
    /// and determines which action should be done before and after edit.
    /// Use the <see cref="GridRowCollection"/> class to access and manipulate a collection of <see cref="GridRow"/> objects.
    /// </remarks>
	public class GridRow : GridRowCol, INotifyPropertyChanged
	{
        /// <summary>
        /// Lazily created stores keyed by int. They are allocated on the first read of DataItem or
        /// HeaderDataItem, never in the constructor.
        /// </summary>
        private Dictionary<int, object> _dataItem;
        private Dictionary<int, object> _headerDataItem;
        /// <summary>
        /// Row sizing defaults: height 47, minimum 0, and no upper bound on maximum height.
        /// </summary>
        // In pixels, as the column width: 47 dips on the device.
        internal static double DEFAULT_ROW_HEIGHT = ContextEx.ConvertDipsToPixels(global::Android.App.Application.Context, 47);
        internal const double DEFAULT_ROW_MINHEIGHT = 0d;
        internal const double DEFAULT_ROW_MAXHEIGHT = Double.PositiveInfinity;

        private bool _isVisible = true;
        private GridRowCollection _rows;
        /// <summary>
        /// Starts as GridLengthEx.Default. ActualDefaultHeight cascades from Height to the
        /// collection's ActualDefaultSize.
        /// </summary>
        private GridLength _height = GridLengthEx.Default;
        /// <summary>
        /// Null means "not set", and Level is then derived from Parent.
        /// </summary>
        private int? _level;
        private Color? _backgroundColor;
        private Color? _textColor;
        private Color? _headerBackgroundColor;
        private Color? _headerTextColor;

        /// <summary>
        /// Gets or sets a value that indicates whether user can resize a <see cref="GridRow"/>
        /// with the mouse.
        /// </summary>
        /// <remarks>
        /// Note that even if <b>AllowResizing</b> is set to <b>true</b> in the row, the user
        /// will not be able to resize rows if this feature is disabled at the
        /// grid level by setting its <see cref="FlexGrid.AllowResizing"/> property to
        /// <b>false</b> or <b>GridAllowResizing.Columns</b>.
        /// </remarks>
		public bool AllowResizing { get; set; } = true;

        /// <summary>
        /// Gets or sets a value that indicates whether the user can drag
        /// the row to a different position with the mouse.
        /// </summary>
        /// <remarks>
        /// Note that even if <b>AllowDragging</b> is set to <b>true</b> in the row, the user
        /// will not be able to drag rows if this feature is disabled at the
        /// grid level by setting its <see cref="FlexGrid.AllowDragging"/> property to
        /// <b>false</b> or <b>GridAllowDragging.Columns</b>.
        /// </remarks>
		public bool AllowDragging { get; set; } = true;

        /// <summary>
        /// Hooks for subclasses. They are raised by the Rows setter whenever the row joins or
        /// leaves a collection.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetached()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridRow"/> class.
        /// </summary>
        public GridRow()
        {
            // A value of -1 means "inherit": ActualMinHeight and ActualMaxHeight fall back to the
            // collection only for negative values. Zero counts as a real limit.
            MinHeight = -1;
            MaxHeight = -1;
        }

        /// <summary>
        /// Gets the <see cref="FlexGrid"/> object containing the <see cref="GridRow"/>.
        /// </summary>
        public FlexGrid Grid
        {
            // Null while the row is not in a collection. ActualHeight, EditingState, IsHeader and
            // the cell methods dereference Grid without a check, so they require an attached row.
            get { return Rows == null ? null : Rows.Grid; }
        }

        /// <summary>
        /// Gets the <see cref="GridRowCollection"/> object containing the <see cref="GridRow"/>.
        /// </summary>
        protected internal GridRowCollection Rows
        {
            get { return _rows; }
            internal set
            {
                // Detach runs before the field changes, so OnDetached still sees the old
                // collection; OnAttached sees the new one. Assigning the same collection again
                // still fires both hooks.
                if (_rows != null)
                {
                    OnDetached();
                }
                _rows = value;
                if (_rows != null)
                {
                    OnAttached();
                }
            }
        }

        /// <summary>
        /// Gets the data object that is bound to this <see cref="GridRow"/>.
        /// </summary>
        /// <remarks>
        /// The object returned depends on the data source of the <see cref="FlexGrid"/> object.
        /// </remarks>
        public virtual object DataItem
        {
            get
            {
                if (_dataItem == null)
                {
                    _dataItem = new Dictionary<int, object>();
                }
                return _dataItem;
            }
        }

        internal Dictionary<int, object> HeaderDataItem
        {
            get
            {
                if (_headerDataItem == null)
                {
                    _headerDataItem = new Dictionary<int, object>();
                }
                return _headerDataItem;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="GridRow"/> is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // Assigning the current value does nothing: there are no notifications and no
                // cell-factory updates.
                if (_isVisible != value)
                {
                    OnIsVisibleChanging();
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        public GridGroupRow Parent { get; internal set; }

        /// <summary>
        /// Gets or sets an outline level of the <see cref="GridRow"/>.
        /// </summary>
        public int Level
        {
            get
            {
                if (_level.HasValue)
                    return _level.Value;

                // An explicit value wins. Otherwise the level is the parent's level plus 1, and a
                // row with no parent is level 0. Example: a row under a level-1 group row is level
                // 2.
                return Parent?.Level + 1 ?? 0;
            }
            set
            {
                _level = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the <see cref="GridRow"/> in star sizing units.
        /// </summary>
        public GridLength Height
        {
            get
            {
                return _height;
            }
            set
            {
                // Only a real change notifies the cell factory. Setting an equal length avoids a
                // layout pass.
                if (!GridLengthEx.IsSame(_height, value))
                {
                    _height = value;
                    // A dimension change is sent for this row's index in the header or data area.
                    // Without a grid, only PropertyChanged is raised.
                    Grid?.CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateDimensionChange(IsHeader, Index));
                    OnPropertyChanged("Height");
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum height of the <see cref="GridRow"/>.
        /// </summary>
        /// <remarks>
        /// Negative value means row will have its height as <see cref="GridRowCollection.MinSize"/>.
        /// </remarks>
		public double MinHeight { get; set; }

        /// <summary>
        /// Gets or sets the maximum height of the <see cref="GridRow"/>.
        /// </summary>
        /// <remarks>
        /// Negative value means row will have its height as <see cref="GridRowCollection.MaxSize"/>.
        /// </remarks>
		public double MaxHeight { get; set; }

        /// <summary>
        /// Gets the actual height of the <see cref="GridRow"/> in pixels.
        /// </summary>
        public double ActualHeight
        {
            get
            {
                // Any collection other than Grid.Rows is treated as header rows here. IsHeader, by
                // contrast, matches only ColumnHeaderRows.
                bool headerRows = Rows != Grid.Rows;
                return Grid.CellFactory.GetRowInfo(headerRows, Index).GetRenderHeight();
            }
        }

        /// <summary>
        /// Gets the actual visibility of the <see cref="GridRow"/>.
        /// </summary>
        public bool ActualVisible
        {
            get
            {
                // Checks visibility up the parent chain. ActualIsVisible checks collapse state up
                // the chain instead.
                return IsVisible && (Parent == null || Parent.ActualVisible);
            }
        }

        internal virtual double ActualMinHeight
        {
            get
            {
                // Example: MinHeight -1 uses Rows.ActualMinSize, while MinHeight 0 forces a
                // minimum of 0.
                return MinHeight >= 0 ? MinHeight : Rows.ActualMinSize;
            }
        }

        internal virtual double ActualMaxHeight
        {
            get
            {
                return MaxHeight >= 0 ? MaxHeight : Rows.ActualMaxSize;
            }
        }

        internal virtual GridLength ActualDefaultHeight
        {
            get { return GridLengthEx.Cascade(() => Height, () => Rows.ActualDefaultSize); }
        }

        internal GridRowEditingState EditingState
        {
            get
            {
                // Editing state is kept by the grid per row index, not on the row. It changes if
                // the row's Index changes.
                return Grid.GetRowEditingState(Index);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="GridRow"/> can be merged with other rows in the same column. 
        /// </summary>
		public bool AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the <see cref="GridRow"/> is read-only (not available for user editing).
        /// </summary>
		public bool IsReadOnly { get; set; }
		#region intenal properties
		
        private bool IsHeader
        {
            get
            {
                return Rows == Grid.ColumnHeaderRows;
            }
        }

        internal bool ParentIsCollapsed
        {
            get
            {
                // Recursive: any collapsed ancestor, at any depth, hides this row.
                return Parent != null && (Parent.IsCollapsed || Parent.ParentIsCollapsed);
            }
        }

        internal bool ActualIsVisible
        {
            get
            {
                return IsVisible && !ParentIsCollapsed;
            }
        }

        internal bool ActualAllowResizing
        {
            get
            {
                // Both the grid flag and the row flag must allow it. Example: Grid.AllowResizing =
                // Columns (1) gives 1 & 2 = 0, so no row can be resized whatever its own
                // AllowResizing is.
                return
                    (Grid.AllowResizing & GridAllowResizing.Rows) == GridAllowResizing.Rows &&
                    AllowResizing;
            }
        }

        internal bool ActualAllowDragging
        {
            get
            {
                return
                    (Grid.AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows &&
                    AllowDragging;
            }
        }
        #endregion 
        #region UI

        /// <summary>
        /// Gets or sets the background color of the <see cref="GridRow"/>.
        /// </summary>
        public Color? BackgroundColor
        {
            get { return _backgroundColor; }
            // The colour setters raise PropertyChanged on every set, even when the value is equal.
            // Unlike Height, they send nothing to the cell factory.
            set { _backgroundColor = value; OnPropertyChanged("BackgroundColor"); }
        }

        /// <summary>
        /// Gets or sets the text color of the <see cref="GridRow"/>.
        /// </summary>
        public Color? TextColor
        {
            get { return _textColor; }
            set { _textColor = value; OnPropertyChanged("TextColor"); }
        }

		/// <summary>
		/// Gets or sets the header background color of the <see cref="GridRow"/>.
		/// </summary>
		public Color? HeaderBackgroundColor
		{
			get { return _headerBackgroundColor; }
            set { _headerBackgroundColor = value; OnPropertyChanged("HeaderBackgroundColor"); }
		}

		/// <summary>
        /// Gets or sets the header text color of the <see cref="GridRow"/>.
		/// </summary>
		public Color? HeaderTextColor
		{
			get { return _headerTextColor; }
            set { _headerTextColor = value; OnPropertyChanged("HeaderTextColor"); }
        }

		/// <summary>
        /// Gets or sets whether text should wrap in cells of this <see cref="GridRow"/>.
		/// </summary>
		public bool? WordWrap { get; set; }
		#endregion

		#region protected methods

        /// <summary>
        /// Adjusts cell's appearance depending on row.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <param name="cell">Cell to adjust.</param>
        /// <remarks>This method is called each time when UI for the cell is requested.</remarks>
        protected internal virtual void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            if (cellType == GridCellType.Cell)
            {
                // Index 0 counts as even, so the first row uses RowBackgroundColor. Odd rows
                // cascade from AlternatingRowBackgroundColor to RowBackgroundColor.
                cell.SetBackground(Index % 2 == 0
                    ? Grid.RowBackgroundColor
                    : ColorEx.Cascade(
                    () => Grid.AlternatingRowBackgroundColor,
                    () => Grid.RowBackgroundColor));
				// Only the first column is indented for the outline. Example: Level 2 with
				// ActualTreeIndent 10 gives a left padding of 20. Other cells get 0, so reused
				// cell views do not keep an old indent.
				double indent = cellType == GridCellType.Cell && col.Index == 0
                                ? Level * Grid.ActualTreeIndent
				                : 0;
				cell.Padding = ThicknessEx.Create(indent, 0, 0, 0);
            }

            // Order matters: row defaults first, then the column, then the row's explicit colours.
            // A row's own BackgroundColor or HeaderBackgroundColor therefore overrides the column.
            col.PrepareCell(cellType, this, cell);

            if (cellType == GridCellType.Cell && !BackgroundColor.IsDefaultColor())
                cell.SetBackground(BackgroundColor);

            if (cellType == GridCellType.RowHeader && !HeaderBackgroundColor.IsDefaultColor())
                cell.SetBackground(HeaderBackgroundColor);
        }

        /// <summary>
        /// Gets a valid key for cell content invisible to UI. Return the same key to use same cell content for multiple cells.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <returns>A valid key for cell content invisible to UI.</returns>
        protected internal virtual object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            return col.GetCellContentType(cellType, this);
        }

        /// <summary>
        /// Creates content keyed by <paramref name="cellContentType"/>.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <param name="cellContentType">Key of cell content to create.</param>
        /// <returns>Created content visible to UI.</returns>
        /// <remarks>This method is only called when content for the cell is requested by UI and no such content was added before.</remarks>
        protected internal virtual View CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            return col.CreateCellContent(cellType, cellContentType, this);
        }

        /// <summary>
        /// Adjusts content depending on cell.
        /// </summary>
        /// <param name="cellContent">Content to adjust.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        /// <remarks>This method is only called when content for the cell is requested by UI.</remarks>
        protected internal virtual void BindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            // The column binds first, so the row text colours and WordWrap below take precedence
            // over what the column set.
            col.BindCellContent(cellContent, cellType, this);

            var label = cellContent as TextView;
            if (label != null)
            {
                if (cellType == GridCellType.Cell)
                {
                    // The row's TextColor wins. Otherwise the colour follows the same parity rule
                    // as the background.
                    var fg = ColorEx.Cascade(
                        () => TextColor,
                        () => Index % 2 == 0
                        ? Grid.RowTextColor
                        : ColorEx.Cascade(
                           () => Grid.AlternatingRowTextColor,
                           () => Grid.RowTextColor));

                    // A default colour leaves the foreground the column applied.
                    if (!fg.IsDefaultColor())
                        label.SetForeground(fg);
                }

                if (cellType == GridCellType.RowHeader && !HeaderTextColor.IsDefaultColor())
                    label.SetForeground(HeaderTextColor);

                // Null leaves the line break mode as the column set it.
                if (WordWrap.HasValue)
                {
                    label.SetLineBreakMode(WordWrap.Value ? LineBreakModeEx.WordWrap : LineBreakModeEx.NoWrap);
                }
            }
        }

        /// <summary>
        /// Called when cell content should be released.
        /// </summary>
        /// <param name="cellContent">Cell content to release.</param>
        /// <param name="cellType">Cell type.</param>
        /// <param name="col">Column.</param>
        protected internal virtual void UnbindCellContent(View cellContent, GridCellType cellType, GridColumn col)
        {
            col.UnbindCellContent(cellContent, cellType, this);
        }

        /// <summary>
        /// Gets cell value.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="column">Column.</param>
        /// <returns>The cell value.</returns>
        protected internal virtual object GetCellValue(GridCellType cellType, GridColumn column)
        {
            return column.GetCellValue(cellType, this);
        }

        /// <summary>
        /// Gets cell text.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="column">Column.</param>
        /// <returns>The text.</returns>
        protected internal virtual string GetCellText(GridCellType cellType, GridColumn column)
        {
            return column.GetCellText(cellType, this);
        }

        /// <summary>
        /// Determines how range should be displayed.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="range">Range to display.</param>
        /// <returns>Merged range to display.</returns>
        /// <remarks>This method is only called when UI for the cell is requested.</remarks>
        protected internal virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            return range;
        }

        /// <summary>
        /// Sets cell value.
        /// </summary>
        /// <param name="cellType">Cell type.</param>
        /// <param name="column">Column.</param>
        /// <param name="value">Cell value.</param>
        protected internal virtual void SetCellValue(GridCellType cellType, GridColumn column, object value)
        {
            column.SetCellValue(cellType, this, value);
        }

		/// <summary>
        /// Gets whether the cell is allowed to start editing.
		/// </summary>
		/// <param name="column">Column.</param>
        /// <returns><c>true</c> if cell is allowed to start editing, <c>false</c> otherwise</returns>
        /// <remarks>If <see cref="IsReadOnly"/> is <c>true</c>, it always returns <c>false</c>.</remarks>
		protected internal virtual bool AllowEditing(GridColumn column)
		{
            // IsReadOnly short-circuits, so the column is not consulted.
            if (IsReadOnly)
                return false;

            return column.AllowEditing(this);
		}

		/// <summary>
		/// Creates cell editor for the selected cell.
		/// </summary>
		/// <param name="column">Column.</param>
		/// <returns>The cell editor for the selected cell.</returns>
		protected internal View CreateCellEditor(GridColumn column)
		{
			return column.CreateCellEditor(this);
		}

		/// <summary>
		/// Retrieves value of display element in cell for given row and column
		/// </summary>
		/// <param name="column">Column.</param>
		/// <param name="editor">Editor element</param>
		/// <returns>The cell value.</returns>
		protected internal object GetEditorValue(GridColumn column, View editor)
		{
			return column.GetEditorValue(this, editor);
		}

		internal void OnEditEnded(GridCellRange range, GridColumn column, View editor, bool editCancelled)
		{
			column.OnEditEnded(range, this, editor, editCancelled);
		}

        /// <summary>
        /// Called when <see cref="IsVisible"/> is about to change.
        /// </summary>
        private void OnIsVisibleChanging()
        {
            // Sent before the field changes, so !IsVisible is the target state. Both notifications
            // describe one row at this index.
            Grid?.CellFactory.OnRowsChanging(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, !IsVisible, Rows.AnimationsEnabled));
            OnPropertyChanging("IsVisible");
        }

        /// <summary>
        /// Called when <see cref="IsVisible"/> changed.
        /// </summary>
        private void OnIsVisibleChanged()
        {
            // Sent after the change, so IsVisible here is the same target state announced in
            // OnIsVisibleChanging.
            Grid?.CellFactory.OnRowsChanged(GridCellFactoryNotifyChange.CreateVisibilityChange(IsHeader, Index, 1, IsVisible, Rows.AnimationsEnabled));
            OnPropertyChanged("IsVisible");
        }

		#endregion
    }
}
