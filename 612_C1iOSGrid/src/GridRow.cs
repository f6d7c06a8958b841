using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.CollectionView;
using C1.iOS.Core;
using Foundation;
using UIKit;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents a particular row (header or data row) available in the grid.
    /// </summary>
    public class GridRow : GridRowCol, INotifyPropertyChanged
    {
        /// <summary>
        /// Created lazily on first read of DataItem and keyed by int.
        /// </summary>
        private Dictionary<int, object> _dataItem;
        private Dictionary<int, object> _headerDataItem;
        private GridRowCollection _rows;
        private int? _level;
        private GridLength? _height;

        /// <summary>
        /// Default height and limits; a maximum of positive infinity means unbounded.
        /// </summary>
        internal const double DEFAULT_ROW_HEIGHT = 38;
        internal const double DEFAULT_ROW_MINHEIGHT = 0;
        internal const double DEFAULT_ROW_MAXHEIGHT = double.PositiveInfinity;

        /// <summary>
        /// Gets or sets a bool value indicating whether the row is resizable.
        /// </summary>
        public bool AllowResizing
        {
            get;
            set;
        } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the row is draggable.
        /// </summary>
        public bool AllowDragging
        {
            get;
            set;
        } = true;

        private bool _isVisible = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridRow"/> class.
        /// </summary>
        public GridRow()
        {
            // A negative value means "unset": the actual limits then come from the owning
            // collection.
            MinHeight = -1;
            MaxHeight = -1;
        }

        /// <summary>
        /// Called when the row is attached to a grid.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called when the row is detached from the grid.
        /// </summary>
        protected virtual void OnDetached()
        {
        }

        /// <summary>
        /// Gets the owner grid.
        /// </summary>
        public FlexGrid Grid
        {
            get
            {
                // A row not yet in a collection has no grid; members that dereference Grid throw
                // in that state.
                if (Rows == null) return null;
                return Rows.Grid;
            }
        }

        /// <summary>
        /// Gets the owner collection.
        /// </summary>
        protected internal GridRowCollection Rows
        {
            get
            {
                return _rows;
            }
            internal set
            {
                // The old collection is detached before the new one is stored, so OnDetached still
                // sees the previous owner.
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
        /// Gets the data item bound to this row.
        /// </summary>
        public virtual object DataItem
        {
            get 
            {
                if(_dataItem == null)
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
        /// Gets or sets a bool indicating whether the row is visible or not.
        /// </summary>
        public bool IsVisible
        {
            get 
            {
                return _isVisible;
            }
            set
            {
                if(_isVisible != value)
                {
                    _isVisible = value;
                    OnIsVisibleChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Parent of this row.
        /// </summary>
        public GridGroupRow Parent
        {
            get;
            internal set;
        }

        /// <summary>
        ///  Gets or sets the row group level.
        /// </summary>
        public int Level
        {
            get
            {
                if (_level.HasValue)
                {
                    return _level.Value;
                }
                else if (Parent != null)
                {
                    // Without an explicit level, depth follows the parent chain: top level 0, each
                    // parent adds 1.
                    return Parent.Level + 1;
                }
                return 0;
            }
            set
            {
                _level = value;
            }
        }

        /// <summary>
        /// Gets or sets the height of the row in <see cref="GridLength"/> units.
        /// </summary>
        public GridLength? Height
        {
            get { return _height; }
            set
            {
                // Setting an equal length does nothing, so no layout pass or change event.
                if(!GridLengthEx.IsSame(_height, value))
                {
                    _height = value;
                    if(Grid != null)
                    {
                        // Layout is refreshed before PropertyChanged fires, so handlers see the
                        // updated grid.
                        Grid.AfterChangingRowHeight(IsHeader, Index);
                    }
                    OnPropertyChanged(nameof(Height));
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum height of the row in pixels. 
        /// </summary>
        public double MinHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum height of the row in pixels.
        /// </summary>
        public double MaxHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a bool value indicating whether row and all of its parents (it's parent, parent of the parent) are set
        /// to visible or not.
        /// </summary>
        public bool ActualVisible
        {
            get
            {
                return IsVisible && (Parent == null || Parent.ActualVisible);
            }
        }

        internal virtual double ActualMinHeight
        {
            // Written as !(x >= 0) so NaN also counts as unset, along with negatives.
            get { return !(MinHeight >= 0) ? Rows.ActualMinSize : MinHeight; }
        }

        internal virtual double ActualMaxHeight
        {
            get { return !(MaxHeight >= 0) ? Rows.ActualMaxSize : MaxHeight; }
        }

        internal virtual GridLength ActualDefaultHeight
        {
            get { return Height ?? Rows.ActualDefaultSize; }
        }

        internal GridRowEditingState EditingState
        {
            get
            {
                return Grid.GetRowEditingState(Index);
            }
        }
        
        /// <summary>
        /// Gets or sets a bool value indicating whether the row can be merged vertically.
        /// </summary>
        public bool AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets a bool value indicating whether the row is read-only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        bool IsHeader
        {
            get
            {
                // Header rows are those owned by the grid's column header collection.
                return Rows == Grid.ColumnHeaderRows;
            }
        }

        internal bool ParentIsCollapsed
        {
            get
            {
                // Any collapsed ancestor hides the row, not only the direct parent.
                return Parent != null && (Parent.IsCollapsed || Parent.ParentIsCollapsed);
            }
        }

        internal bool ActualIsVisible
        {
            get
            {
                // Unlike ActualVisible, this ignores ancestors' own IsVisible and checks only
                // their collapsed state.
                return IsVisible && !ParentIsCollapsed;
            }
        }

        internal bool ActualAllowResizing
        {
            get
            {
                // Both the grid's row flag and the row's own setting must allow it.
                return (Grid.AllowResizing & GridAllowResizing.Rows) == GridAllowResizing.Rows && AllowResizing;
            }
        }

        internal bool ActualAllowDragging
        {
            get
            {
                return (Grid.AllowDragging & GridAllowDragging.Rows) == GridAllowDragging.Rows && AllowDragging;
            }
        }

        /// <summary>
        /// Prepares the cell applying styles.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="cell"><see cref="GridCellView"/></param>
        protected internal virtual void PrepareCell(GridCellType cellType, GridColumn col, GridCellView cell)
        {
            if (cellType == GridCellType.Cell)
            {
                // Odd indices use the alternating colour only when one is set; otherwise every row
                // uses the normal background.
                cell.SetBackgroundColor((Index % 2 != 0 && !ColorEx.IsDefaultColor(Grid.AlternatingRowBackgroundColor)) ? Grid.AlternatingRowBackgroundColor : Grid.RowBackgroundColor);
                // Column 0 is indented by level; e.g. level 2 with a tree indent of 16 gives 32
                // points of left padding.
                double offset = (cellType == GridCellType.Cell && col.Index == 0) ? Level * Grid.ActualTreeIndent : 0;
                cell.Padding = ThicknessEx.Create(offset, 0, 0, 0);
            }
            // Row styling goes first, so the column can override it.
            col.PrepareCell(cellType, this, cell);
        }

        /// <summary>
        /// Gets the content type of the cell content.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <returns>Type of the cell.</returns>
        protected internal virtual object GetCellContentType(GridCellType cellType, GridColumn col)
        {
            return col.GetCellContentType(cellType, this);
        }

        /// <summary>
        /// Creates a cell content based on the cell type, column definition and the cell content type.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="cellContentType">Type of the cell.</param>
        /// <returns>
        /// Cell content that represents a cell in the view.
        /// </returns>
        protected internal virtual UIView CreateCellContent(GridCellType cellType, GridColumn col, object cellContentType)
        {
            return col.CreateCellContent(cellType, cellContentType, this);
        }

        /// <summary>
        /// Binds the cell content to the data item of the row, based on the information provided by the cell type
        /// and the column definition.
        /// </summary>
        /// <param name="cellContent">Content of the cell.</param>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        protected internal virtual void BindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
        {
            col.BindCellContent(cellContent, cellType, this);
            if (cellType == GridCellType.Cell)
            {
                var label = cellContent as C1Label;
                if (label != null)
                {
                    // A default colour here leaves the column-set foreground unchanged.
                    UIColor foreground = Index % 2 != 0 && !ColorEx.IsDefaultColor(Grid.AlternatingRowTextColor) ? Grid.AlternatingRowTextColor : Grid.RowTextColor;
                    if (!ColorEx.IsDefaultColor(foreground))
                    {
                        label.SetForegroundColor(foreground);
                    }
                }
            }
        }

        /// <summary>
        /// Unbinds the cell content and unregister the event handlers.
        /// </summary>
        /// <param name="cellContent">Content of the cell.</param>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="col"><see cref="GridColumn"/> of the cell.</param>
        protected internal virtual void UnbindCellContent(UIView cellContent, GridCellType cellType, GridColumn col)
        {
            col.UnbindCellContent(cellContent, cellType, this);
        }

        /// <summary>
        /// Gets the value of the cell in the specified column.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="column"><see cref="GridColumn"/> of the cell.</param>
        /// <returns>Value stored at the intersection between the cell type, row and column.</returns>
        protected internal virtual object GetCellValue(GridCellType cellType, GridColumn column)
        {
            return column.GetCellValue(cellType, this);            
        }
        
        /// <summary>
        /// Gets the text of the cell in the specified column.
        /// </summary>
        /// <param name="cellType">Type of the cell.</param>
        /// <param name="column">Column of the cell.</param>
        /// <returns>String value stored at the intersection between the cell type, row and column.</returns>
        protected internal virtual string GetCellText(GridCellType cellType, GridColumn column)
        {
            return column.GetCellText(cellType, this);
        }

        /// <summary>
        /// Sets the value of the cell in the specified column.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="column"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="value">The value to set to the cell.</param>
        protected internal virtual void SetCellValue(GridCellType cellType, GridColumn column, object value)
        {
            column.SetCellValue(cellType, this, value);
        }

        /// <summary>
        /// Gets the whole span of range for the merged cells.
        /// </summary>
        /// <param name="cellType"><see cref="GridCellType"/> of the cell.</param>
        /// <param name="range">Range of the merged cells.</param>
        /// <returns>Range of the merged cells.</returns>
        protected internal virtual GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range)
        {
            return range;
        }

        /// <summary>
        /// Defines whether the <see cref="GridCell"/> can be editable or not.
        /// </summary>
        /// <param name="column"><see cref="GridColumn"/> of the cell.</param>
        /// <returns></returns>
        protected internal virtual bool AllowEditing(GridColumn column)
        {
            // A read-only row overrides any column that allows editing.
            if (IsReadOnly)
            {
                return false;
            }
            return column.AllowEditing(this);
        }

        /// <summary>
        /// Creates a cell content bassed on the column definition.
        /// </summary>
        /// <param name="column"><see cref="GridColumn"/> of the cell.</param>
        /// <returns>
        /// Instance representing the editor element.
        /// </returns>
        protected internal UIView CreateCellEditor(GridColumn column)
        {
            return column.CreateCellEditor(this);
        }

        /// <summary>
        /// Gets the value of the editor depanding on the column definition.
        /// </summary>
        /// <param name="column"><see cref="GridColumn"/> of the cell.</param>
        /// <param name="editor">Instance representing the editor element.</param>
        /// <returns>
        /// The value of the editor.
        /// </returns>
        protected internal object GetEditorValue(GridColumn column, UIView editor)
        {
            return column.GetEditorValue(this, editor);
        }

        internal void OnEditEnded(GridCellRange range, GridColumn column, UIView editor, bool editCancelled)
        {
            column.OnEditEnded(range, this, editor, editCancelled);
        }

        private void OnIsVisibleChanged()
        {
            // Layout is updated before PropertyChanged is raised; a row with no grid skips the layout
            // update.
            if (Grid != null)
            {
                Grid.AfterChangingRowsVisibility(IsHeader, Index, 1, IsVisible);
            }
            OnPropertyChanged(nameof(IsVisible));
        }
    }
}
