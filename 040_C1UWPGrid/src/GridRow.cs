using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
#if WINDOWS_UWP
using C1.UWP.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
namespace C1.UWP.Grid
#else
using C1.WPF.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// Represents a data row in a <see cref="FlexGrid"/>.
    /// </summary>
    public class GridRow : GridRowCol, INotifyPropertyChanged
    {
        private Dictionary<int, object> _dataItem;
        private Dictionary<int, object> _headerDataItem;
        private GridRowCollection _rows;
        internal static readonly double DEFAULT_ROW_HEIGHT = 38;
        internal static readonly double DEFAULT_ROW_MINHEIGHT = 0;
        internal static readonly double DEFAULT_ROW_MAXHEIGHT = double.PositiveInfinity;
        private int? _level;
        private GridLength? _height;
        private bool _isVisible = true;

        /// <summary>
        /// Gets or sets a value that determines whether the user can resize the row. This property overrides the <see cref="C1.UWP.Grid.FlexGrid.AllowResizing"/> settings.
        /// </summary>
        public bool AllowResizing { get; set; } = true;

        /// <summary>
        /// Gets or sets a value that determines whether the user can drag the row to a new position.
        /// </summary>
        public bool AllowDragging { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridRow"/> class.
        /// </summary>
        public GridRow() : base()
        {
            // A negative MinHeight or MaxHeight means "not set", so ActualMinHeight and
            // ActualMaxHeight fall back to the collection-wide limits until a value of zero or
            // more is assigned.
            MinHeight = -1;
            MaxHeight = -1;
        }

        /// <summary>
        /// Method is called after the row is attached to the grid <see cref="Rows"/> collection.
        /// </summary>
        protected virtual void OnAttached() { }

        /// <summary>
        /// Method is called after the row is removed from the grid <see cref="Rows"/> collection.
        /// </summary>
        protected virtual void OnDetached() { }

        /// <summary>
        /// Gets the <see cref="FlexGrid"/> that owns this row.
        /// </summary>
        public FlexGrid Grid
        {
            get
            {
                if (Rows == null)
                    return null;
                return Rows.Grid;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="GridRowCollection"/> that contains this row.
        /// </summary>
        protected internal GridRowCollection Rows
        {
            get
            {
                return _rows;
            }
            internal set
            {
                // The old collection gets OnDetached before the field changes, so an override can
                // still reach the previous Rows and Grid there.
                if (_rows != null)
                {
                    OnDetached();
                }

                _rows = value;

                // Assigning null only detaches, while moving a row straight from one collection to
                // another raises OnDetached and then OnAttached.
                if (_rows != null)
                {
                    OnAttached();
                }
            }
        }

        /// <summary>
        /// Gets a data item associated with this row.
        /// </summary>
        public virtual object DataItem
        {
            get
            {
                // The dictionary is created on first access, so DataItem never returns null, even
                // on a row that has no data.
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
        /// Gets or sets a value that determines whether the row is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // Assigning the current value again does nothing, so the grid is only told about
                // real visibility changes.
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the parent group row.
        /// </summary>
        public GridGroupRow Parent { get; internal set; }

        /// <summary>
        /// Gets or sets a value that represents the hierarchical level of the current row.
        /// Each 'Group' or 'Header' row creates a new level.
        /// </summary>
        public int Level
        {
            get
            {
                // An explicit Level wins over the computed one. Once set, the level no longer
                // follows Parent, and it cannot be cleared back to the computed value.
                if (_level != null)
                {
                    return _level.Value;
                }
                else
                {
                    // Without an explicit level, depth counts group parents, so a row under two
                    // nested groups gets Level 2 and a top-level row gets 0.
                    return Parent != null ? Parent.Level + 1 : 0;
                }
            }
            set
            {
                _level = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the height of the given element.
        /// </summary>
        public GridLength? Height
        {
            get
            {
                return _height;
            }
            set
            {
                // Only an actual change notifies the grid and raises PropertyChanged, so
                // reassigning an equal length does not trigger relayout.
                if (!GridLengthEx.IsSame(_height, value))
                {
                    _height = value;
                    // A row that is not in a collection has no grid yet, so the new height is only
                    // stored and the grid reads it later through ActualDefaultHeight.
                    if (Grid != null)
                    {
                        Grid.AfterChangingRowHeight(IsHeader, Index);
                    }
                    OnPropertyChanged(nameof(Height));
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum height of the given element.
        /// </summary>
        public double MinHeight { get; set; }

        /// <summary>
        /// Gets or sets the maximum height of the given element.
        /// </summary>
        public double MaxHeight { get; set; }

        /// <summary>
        /// Gets a value indicating whether the row is visible together with all its parents.
        /// </summary>
        public bool ActualVisible
        {
            // Walks up the Parent chain, so hiding any group row hides every row nested under it.
            get { return IsVisible && (Parent == null || Parent.ActualVisible); }
        }

        internal virtual double ActualMinHeight
        {
            get
            {
                // Needs Rows, so this throws for a detached row that has no MinHeight of its own.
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
            get
            {
                // A null Height means the row takes the default size set on its collection.
                return Height ?? Rows.ActualDefaultSize;
            }
        }

        internal GridRowEditingState EditingState
        {
            get
            {
                // Needs Grid, so this works only on a row that is attached to a grid.
                return Grid.GetRowEditingState(Index);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether cells in this row can be merged with adjacent cells.
        /// </summary>
        public bool AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can edit values in this row using the UI.
        /// </summary>
        public bool IsReadOnly { get; set; }

        private bool IsHeader
        {
            // True for rows in the column header collection. IsHeader tells the grid which of its
            // row sets a height or visibility change belongs to.
            get { return Rows == Grid.ColumnHeaderRows; }
        }

        internal bool ParentIsCollapsed
        {
            get
            {
                // A row is hidden by collapsing at any level above it, not just by its direct
                // parent.
                return Parent != null && (Parent.IsCollapsed || Parent.ParentIsCollapsed);
            }
        }

        internal bool ActualIsVisible
        {
            get
            {
                // This differs from ActualVisible: it looks at IsVisible on this row alone
                // together with collapsed ancestors, and ignores IsVisible on ancestors.
                return IsVisible && !ParentIsCollapsed;
            }
        }

        /// <summary>
        /// Gets resulting 'AllowResizing' flag
        /// </summary>
        internal bool ActualAllowResizing
        {
            get
            {
                // Resizing needs both the Rows flag on the grid and the flag on this row, so each
                // of them can turn it off but neither can turn it on by itself.
                return ((Grid.AllowResizing & GridAllowResizing.Rows) == GridAllowResizing.Rows) && this.AllowResizing;
            }
        }

        /// <summary>
        /// Gets resulting 'AllowDragging' flag
        /// </summary>
        internal bool ActualAllowDragging
        {
            get
            {
                return ((Grid.AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows) && this.AllowDragging;
            }
        }

        /// <summary>
        /// Called by the FlexGrid to apply formatting to the specified cell.
        /// </summary>
        /// <param name="cellType">GridCellType of cell to be prepared.</param>
        /// <param name="col">GridColumn that contains the value to display in the cell.</param>
        /// <param name="cell">GridCellView to be prepared.</param>
        protected internal virtual void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            // apply alternate row background to cells
            if (cellType == GridCellType.Cell)
            {
                // Even-indexed rows use RowBackground. Odd rows use AlternatingRowBackground and
                // fall back to RowBackground when that is null.
                cell.Background = (Index % 2 == 0) ? Grid.RowBackground
                     : Grid.AlternatingRowBackground ?? Grid.RowBackground;

                // apply indentation to cells in row tree
                var indent = cellType == GridCellType.Cell && col.Index == 0
                    ? Level * Grid.ActualTreeIndent
                    : 0;
                // Only the first column is indented, by Level times the tree indent. With Level 2
                // and an indent of 16 the left padding is 32.
                cell.Padding = ThicknessEx.Create(indent, 0, 0, 0);
            }

            // The column prepares the cell last, so its formatting overrides the row background
            // and padding set above.
            col.PrepareCell(cellType, this, cell);
        }

        /// <summary>
        /// Gets the type key used by FlexGrid to generate, recycle and reuse cell controls
        /// for currently displayed range of cells.
        /// </summary>
        /// <param name="cellType">GridCellType of cell.</param>
        /// <param name="col">GridColumn associated with cell.</param>
        /// <returns>Cell content type key.</returns>
        protected internal virtual object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            return col.GetCellContentType(cellType, this);
        }

        /// <summary>
        /// Method is called when FlexGrid needs to create a cell control for the specified cell and type.
        /// </summary>
        /// <param name="cellType">GridCellType of cell content to create.</param>
        /// <param name="col">GridColumn associated with cell.</param>
        /// <param name="cellContentType">Cell content type.</param>
        /// <returns>Cell content control.</returns>
        protected internal virtual FrameworkElement CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            return col.CreateCellContent(cellType, cellContentType, this);
        }

        /// <summary>
        /// Method is called when cell control is about to be reused for a given range of cells.
        /// </summary>
        /// <param name="cellContent">Control to be bound.</param>
        /// <param name="cellType">GridCellType of cell content.</param>
        /// <param name="col">GridColumn associated with cell.</param>
        protected internal virtual void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            col.BindCellContent(cellContent, cellType, this);
            // The column binds first. The row then sets the text color only on plain TextBlock
            // contents of data cells.
            if (cellType == GridCellType.Cell && cellContent is TextBlock label)
            {
                var foreground = (Index % 2 == 0) ? Grid.RowForeground :
                    (Grid.AlternatingRowForeground.IsDefaultColor() ? Grid.RowForeground : Grid.AlternatingRowForeground);
                if (!foreground.IsDefaultColor())
                    label.SetForegroundColor(foreground);
            }
        }

        /// <summary>
        /// Method is called when cell control should be unbound before it can be reused for another range of cells.
        /// </summary>
        /// <param name="cellContent">Control to be unbound.</param>
        /// <param name="cellType">GridCellType of cell content.</param>
        /// <param name="col">GridColumn associated with cell.</param>
        protected internal virtual void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridColumn col)
        {
            col.UnbindCellContent(cellContent, cellType, this);
        }

        /// <summary>
        /// Retrieves the value of a specific cell.
        /// </summary>
        /// <param name="cellType">GridCellType of cell.</param>
        /// <param name="column">GridColumn associated with cell.</param>
        /// <returns>Cell value.</returns>
        protected internal virtual object GetCellValue(GridCellType cellType, GridColumn column)
        {
            return column.GetCellValue(cellType, this);
        }

        /// <summary>
        /// Retrieves the text format of a specific cell.
        /// </summary>
        /// <param name="cellType">GridCellType of cell.</param>
        /// <param name="column">GridColumn associated with cell.</param>
        /// <returns>Cell text.</returns>
        protected internal virtual string GetCellText(GridCellType cellType, GridColumn column)
        {
            return column.GetCellText(cellType, this);
        }

        /// <summary>
        /// Sets the value of the specified cell.
        /// </summary>
        /// <param name="cellType">GridCellType of cell.</param>
        /// <param name="column">GridColumn associated with cell.</param>
        /// <param name="value">Value to assign in the cell range.</param>
        protected internal virtual void SetCellValue(GridCellType cellType, GridColumn column, object value)
        {
            column.SetCellValue(cellType, this, value);
        }

        /// <summary>
        /// Gets the merged range of cell associated with another original cell range.
        /// </summary>
        /// <param name="cellType">GridCellType of cell.</param>
        /// <param name="range">Original merged range if cell merging is enabled.</param>
        /// <returns>Actual merged range of cells.</returns>
        protected internal virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            // By default a row does not change the merged range. Derived rows can widen or narrow
            // it.
            return range;
        }

        /// <summary>
        /// Determines whether the cell can be edited.
        /// </summary>
        /// <param name="column"><see cref="GridColumn"/> in which the cell is located.</param>
        /// <returns>Whether the cell can be edited.</returns>
        protected internal virtual bool AllowEditing(GridColumn column)
        {
            // A read-only row blocks editing before the column is even asked.
            if (IsReadOnly)
            {
                return false;
            }

            return column.AllowEditing(this);
        }

        /// <summary>
        /// Method is called when grid needs an editor element for the specified cell.
        /// </summary>
        /// <param name="column"><see cref="GridColumn"/> in which the cell is located.</param>
        /// <returns>Returns the appropriate editor element for the cell.</returns>
        protected internal FrameworkElement CreateCellEditor(GridColumn column)
        {
            return column.CreateCellEditor(this);
        }

        /// <summary>
        /// Gets the value of the specified editor.
        /// </summary>
        /// <param name="column"><see cref="GridColumn"/> in which the cell is located.</param>
        /// <param name="editor">The editor.</param>
        /// <returns>The value of the specified editor.</returns>
        protected internal object GetEditorValue(GridColumn column, FrameworkElement editor)
        {
            return column.GetEditorValue(this, editor);
        }

        internal void OnEditEnded(GridCellRange range, GridColumn column, FrameworkElement editor, bool editCancelled)
        {
            column.OnEditEnded(range, this, editor, editCancelled);
        }

        private void OnIsVisibleChanged()
        {
            // Reports a change of one row at this index; a row with no grid skips the layout
            // update.
            if (Grid != null)
            {
                Grid.AfterChangingRowsVisibility(IsHeader, Index, 1, IsVisible);
            }
            OnPropertyChanged(nameof(IsVisible));
        }
    }
}
