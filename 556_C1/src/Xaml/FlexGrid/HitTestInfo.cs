using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Provides information about a specific point on the grid.
    /// </summary>
    public class HitTestInfo
    {
        private BrateTra _grid;
        private GridPanel _panel;
        private Point _pt;
        private int _row, _col;
        private RoutedEventArgs _me;
        private CellType _cellType;
        private GridPanel _panelInternal;
        private int _rowInternal, _colInternal;
        private CellType _cellTypeInternal;
        private Rect _rectInternal;

        /// <overloads>Initializes a new instance of the <see cref="HitTestInfo"/> class.</overloads>
        /// <summary>
        /// Initializes a new instance of the <see cref="HitTestInfo"/> class.
        /// </summary>
        /// <param name="grid">The <see cref="BrateTra"/> that contains the given point.</param>
        /// <param name="e">The event args on the test mouse event.</param>
        internal HitTestInfo(BrateTra grid, RoutedEventArgs e)
        {
            _me = e;
            Point pt = new Point();

            pt = GaldaZoEventArgs.GetPosition(e, grid);
            Initialize(grid, pt);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HitTestInfo"/> class.
        /// </summary>
        /// <param name="panel">The <see cref="GridPanel"/> that contians the given point.</param>
        /// <param name="e">The event args on the test mouse event.</param>
        internal HitTestInfo(GridPanel panel, RoutedEventArgs e)
        {
            _me = e;
            Point pt = new Point();

            pt = GaldaZoEventArgs.GetPosition(e, panel);
            Initialize(panel, pt);

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HitTestInfo"/> class.
        /// </summary>
        /// <param name="grid">The <see cref="BrateTra"/> that contains the given point.</param>
        /// <param name="pt">The point on the grid coordinate system.</param>
        internal HitTestInfo(BrateTra grid, Point pt)
        {
            Initialize(grid, pt);
        }

#region Internal Properties
        internal GridPanel PanelInternal
        {
            get
            {
                return _panelInternal;
            }
        }

        internal CellType CellTypeInternal
        {
            get
            {
                return _cellTypeInternal;
            }
        }

        internal int RowInternal
        {
            get { return _rowInternal; }
        }

        internal int ColumnInternal
        {
            get { return _colInternal; }
        }

        internal Rect RectInternal
        {
            get
            {
                // In the Cell and ColumnHeader cases the logical indexes are used to find the
                // rect, because the internal ones can point into another panel.
                if (_panel != null && _rowInternal != -1 && _colInternal != -1)
                {
                    Rect rct = Rect.Empty;
                    if (CellTypeInternal == CellType.ColumnHeader ||
                        CellTypeInternal == CellType.Cell)
                    {
                        rct = _panel.GetCellRect(_row, _col);
                    }
                    else
                    {
                        rct = _panel.GetCellRect(_rowInternal, _colInternal);
                    }
                    return rct;
                }
                return Rect.Empty;
            }
        }
#endregion //internal Properties

#region Public Properties

        /// <summary>
        /// Gets the type of the cell at the tested point.
        /// </summary>
        public CellType CellType
        {
            get
            {
                return _cellType;
            }
        }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> that contains the tested point.
        /// </summary>
        public GridPanel Panel
        {
            get
            {
                return _panel;
            }
        }

        /// <summary>
        /// Gets the tested point in the grid's coordinate space.
        /// </summary>
        public Point Point
        {
            get
            {
                return _pt;
            }
        }

        /// <summary>
        /// Gets the <see cref="Row"/> index at the tested point.
        /// </summary>
        public int Row
        {
            get
            {
                return _row;
            }
        }

        /// <summary>
        /// Gets the <see cref="Column"/> index at the test point.
        /// </summary>
        public int Column
        {
            get
            {
                return _col;
            }
        }

        /// <summary>
        /// Gets the <see cref="CellRange"/> at the test point.
        /// </summary>
        public CellRange CellRange
        {
            get
            {
                // Gives (-1,-1) when the point hit no cell.
                return new CellRange(_row, _col);
            }
        }

        /// <summary>
        /// Gets the <see cref="Rect"/> of the cell at the test point.
        /// </summary>
        public Rect Rect
        {
            get
            {
                // This is Rect.Empty whenever no panel was found or an index is -1.
                if (_panel != null && _rowInternal > -1 && _colInternal > -1)
                {
                    return _rectInternal;
                }
                return Rect.Empty;
            }
        }

        /// <summary>
        /// Gets the original event args at the test point.
        /// </summary>
        public RoutedEventArgs MouseEventArgs
        {
            get
            {
                return _me;
            }
        }
#endregion //Public Properties

#region Methods

        private void Initialize(BrateTra grid, Point pt)
        {
            _grid = grid;
            _pt = pt;
            _row = _col = -1;

            // if the grid element hasn't been rendered, there's nothing to do
            grid.UpdateLayout();
            if (grid.RenderSize.Width == 0 || grid.RenderSize.Height == 0)
                return;

            // get the GridPanel corresponding to the given point
            var panel = default(GridPanel);
            var tst = pt;
            try
            {
                // Window coordinates are needed for the element search; on failure the
                // grid-relative point is tried.
                tst = grid.TransformToVisual(null).TransformPoint(pt);
            }
            catch
            {
                // ignore errors
            }
            foreach(var element in VisualTreeHelper.FindElementsInHostCoordinates(tst, grid))
            {
                panel = element as GridPanel;
                // Panels from nested grids are skipped; only this grid's panels count.
                if (panel != null && panel.Grid == _grid)
                    break;
            }
            // forward to panel
            if (panel != null)
            {
                // find point in panel's coordinates and perform the hit-test on the panel
                pt = grid.TransformToVisual(panel).TransformPoint(pt);
                Initialize(panel, pt);
            }
        }

        private void Initialize(GridPanel panel, Point pt)
        {
            _grid = panel.Grid;
            _panel = panel;
            _pt = pt;
            _row = _col = -1;

            // convert to page coordinates
            var offset = _panel.Columns.GetFrozenSize();
            var ofsy = _panel.Rows.GetFrozenSize();
            pt.X += offset;
            pt.Y += ofsy;

            // look inside grid
            _row = _panel.Rows.GetItemAt(pt.Y); // find the row
            _col = _panel.Columns.GetItemAt(pt.X); // find the column
            _colInternal = _col;
            _rowInternal = _row;
            _cellTypeInternal = _panel != null ? _panel.CellType : CellType.None;
            // The panel's own type can differ from the cell type at the point, since frozen data
            // cells are drawn inside header panels.
            _cellType = _panel.GetActualCellType(pt); // find out if we're in a header
            _panelInternal = _grid.GetGridPanel(_cellType);

            if (_grid.HasFrozen)
            {
                if (_cellTypeInternal == CellType.ColumnHeader)
                {
                    if (_cellType == CellType.Cell)
                    {
                        // A frozen data cell drawn in the column header panel: the header row
                        // height is taken off, and the row is found in the data rows.
                        _row = _grid.Rows.GetItemAt(pt.Y - _panel.Rows.GetTotalSize());
                    }
                    _rectInternal = _panel.GetCellRect(_row, _col);
                    // The rect is shifted right by the frozen column width to line up with the
                    // grid.
                    _rectInternal.X += _grid.Columns.GetFrozenSize();
                    _colInternal = _col;
                    _rowInternal = _row;
                    return;
                }
                else if (_cellTypeInternal == CellType.RowHeader)
                {
                    if (_cellType == CellType.Cell)
                    {
                        _col = _grid.Columns.GetItemAt(pt.X - _panel.Columns.GetTotalSize());
                    }
                    _rectInternal = _panel.GetCellRect(_row, _col);
                    _rectInternal.Y += _grid.Rows.GetFrozenSize();
                    _colInternal = _col;
                    _rowInternal = _row;
                    return;
                }
                else if (_cellTypeInternal == CellType.TopLeft)
                {
                    if (_cellType != CellType.TopLeft)
                    {
                        // Indexes are capped to the frozen counts; the internal indexes are
                        // shifted past the top-left header rows and columns so they address the
                        // panel's frozen area.
                        _row = Math.Min(_grid.FrozenRows - 1, _grid.Rows.GetItemAt(pt.Y - _panel.Rows.GetTotalSize()));
                        _col = Math.Min(_grid.FrozenColumns - 1, _grid.Columns.GetItemAt(pt.X - _panel.Columns.GetTotalSize()));
                        _rowInternal = _row + _grid.TopLeftCells.Rows.Count;
                        _colInternal = _col + _grid.TopLeftCells.Columns.Count;
                        _rectInternal = _panel.GetCellRect(_rowInternal, _colInternal);
                        _rectInternal.X -= _panel.Columns.GetTotalSize();
                        _rectInternal.Y -= _panel.Rows.GetTotalSize();
                        // A -1 from GetItemAt is clamped to 0, so a point just past the frozen
                        // area maps to the first frozen cell.
                        _row = Math.Max(0, _row);
                        _col = Math.Max(0, _col);
                        return;
                    }
                }
                else if (_cellTypeInternal == CellType.Cell)
                {
                    // Body cells keep their own indexes; only the rect is offset by the frozen row
                    // and column sizes.
                    _rectInternal = _panel.GetCellRect(_rowInternal, _colInternal);
                    _rectInternal.X += _grid.Columns.GetFrozenSize();
                    _rectInternal.Y += _grid.Rows.GetFrozenSize();
                    return;
                }
            }
            if (_rowInternal > -1 && _colInternal > -1)
            {
                _rectInternal = _panel.GetCellRect(_rowInternal, _colInternal);
            }
        }

        #endregion //Methods
    }
}
