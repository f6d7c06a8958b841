// The iOS form of the grid base, which no iOS part holds: the Android grid's GridBase (005_C1AndroidGrid/src/GridBase.SelectionAndInteraction.cs)
// carried over to UIKit (views, colours, fonts, the scroll view holding the root panel of the four cell panels), with
// what only the Android grid has left out (cell recycling and animations, frozen panels, drag-to-move and
// auto-scrolling, action-mode menus, scroll bar settings). Members only the iOS files call are in GridBase.iOS.cs.
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Base class for grid controls.
    /// </summary>
    /// <remarks>
    /// Cell factory should be implemented and passed to the deriving classes.
    /// </remarks>
    public partial class GridBase : ViewGroup, IDependencyObject
    {
        #region Animation



        #endregion

        #region Selection and editing

        /// <summary>
        /// Gets the active (current) cell in the grid.
        /// </summary>
        public GridCellRange CursorRange
        {
            get { return _cursorRange; }
        }

        /// <summary>
        /// Sets the cursor to the given cell.
        /// </summary>
        /// <param name="row">Row number to move the cursor to.</param>
        /// <param name="column">Column number to move the cursor to.</param>
        /// <returns><c>True</c> if the cursor was successfully set, otherwise <c>False</c>.</returns>
        public bool SetCursor(int row, int column)
        {
            return SetCursor(new GridCellRange(row, column), true);
        }

        /// <summary>
        /// A null range clears the cursor and skips validation. Setting the same range again
        /// returns true without raising events.
        /// </summary>
        internal bool SetCursor(GridCellRange range, bool cancellable)
        {
            if (range != null && !CellFactory.IsValidRange(CellFactory.ConvertToGlobalRange(GridCellType.Cell, range)))
            {
                return false;
            }

            if (range == CursorRange)
            {
                return true;
            }

            // A pending edit must be committed first. If that commit is vetoed, the cursor stays
            // where it is.
            var success = FinishEditing(false, cancellable);
            if (!success)
            {
                return false;
            }

            if (!OnCursorChanging(cancellable, range))
            {
                return false;
            }

            var oldCursor = CursorRange;
            _cursorRange = range;

            // Both the old and the new cell are rebound so their current-cell look updates.
            if (oldCursor != null)
            {
                Rebind(CellFactory.ConvertToGlobalRange(GridCellType.Cell, oldCursor));
            }
            if (CursorRange != null)
            {
                Rebind(CellFactory.ConvertToGlobalRange(GridCellType.Cell, CursorRange));
            }

            SelectionLayer?.InvalidateLayer();
            OnCursorChanged(range);
            return true;
        }

        /// <summary>
        /// Moves the cursor without validation, without ending the edit and without a veto. The
        /// changing event is raised, but its result is ignored, and the editor follows the range.
        /// </summary>
        internal void MoveCursor(GridCellRange range)
        {
            OnCursorChanging(false, range);

            _cursorRange = range;

            OnCursorChanged(range);
        }

        internal virtual bool OnCursorChanging(bool cancellable, GridCellRange range)
        {
            var e = new GridCellRangeEventArgs(cancellable, GridCellType.Cell, range);
            OnCursorChanging(e);
            return !e.Cancel;
        }

        internal virtual void OnCursorChanged(GridCellRange range)
        {
            OnCursorChanged(new GridCellRangeEventArgs(false, GridCellType.Cell, range));
        }

        /// <summary>
        /// Gets the current cell editor.
        /// </summary>
        public View ActiveEditor
        {
            get { return _editHandler.ActiveEditor; }
        }

        /// <summary>
        /// Gets the cell that is currently being edited.
        /// </summary>
        public GridCellRange EditorRange
        {
            get { return _editHandler.EditorRange; }
        }

        internal bool FullEdit
        {
            get { return _editHandler.FullEdit; }
        }

        /// <summary>
        /// Begins editing at the specified row and column.
        /// </summary>
        /// <param name="row">The row index to begin editing at.</param>
        /// <param name="col">The column index to begin editing at.</param>
        /// <param name="fullEdit">if set to <c>true</c> all cells in the same row will enter full-edit mode and editors will appear in all cells. 
        /// If set to <c>false</c>, only cells in the same column will enter full-edit mode, and editors will appear in them.</param>
        /// <returns>
        /// Returns <c>true</c> if the edit operation was successful, otherwise <c>false</c>.
        /// </returns>
        public virtual bool StartEditing(int row, int col, bool fullEdit = true)
        {
            return _editHandler.StartEditing(row, col, fullEdit);
        }

        /// <summary>
        /// Ends cell editing.
        /// </summary>
        /// <param name="cancelEdits">If <c>true</c> cell editing is canceled.
        /// If <c>false</c> changes are committed.</param>
        /// <returns><c>True</c> if edit operation finished successfully. <c>False</c> otherwise.</returns>
        public bool FinishEditing(bool cancelEdits = false)
        {
            return FinishEditing(cancelEdits, false);
        }

        internal bool FinishEditing(bool cancelEdits, bool cancellable)
        {
            return _editHandler.FinishEditing(cancelEdits, cancellable);
        }

        internal virtual bool OnBeginningEdit(GridCellRange range)
        {
            var e = new GridCellEditEventArgs(true, GridCellType.Cell, range, null, false);
            OnBeginningEdit(e);
            return !e.Cancel;
        }

        internal virtual void OnPrepareCellForEdit(GridCellRange range, View editor)
        {
            var e = new GridCellEditEventArgs(false, GridCellType.Cell, range, editor, false);
            OnPrepareCellForEdit(e);
        }

        internal virtual bool OnCellEditEnding(GridCellRange range, bool cancelEdits, bool cancellable)
        {
            var e = new GridCellEditEventArgs(cancellable, GridCellType.Cell, range, ActiveEditor, cancelEdits);
            OnCellEditEnding(e);
            // A non-cancellable end always succeeds, whatever the handler set.
            return !cancellable || !e.Cancel;
        }

        internal virtual void OnCellEditEnded(GridCellRange range, bool cancelEdits)
        {
            var e = new GridCellEditEventArgs(false, GridCellType.Cell, range, null, cancelEdits);
            OnCellEditEnded(e);
        }

        #endregion

        #region Adorners and layers
        /// <summary>
        /// Apply and update our custom UI...
        /// </summary>
        void CreateAdorners()
        {
            // Manipulation adorners.
            ManipulationLayer.InitializeUI(this);

            // Selection adorners.
            SelectionLayer.InitializeUI(this);

            UpdateSelectionAdornersColors();
        }

        void UpdateSelectionAdornersColors()
        {
            // Layers exist only after load, so calls made before that do nothing.
            if (!IsLoaded)
                return;
            SelectionLayer.UpdateSelectionAdornersColors();
            ManipulationLayer.UpdateResizingLineColor();
        }
        internal void InvalidateSelectionLayer()
        {
            if (!IsLoaded)
                return;
            SelectionLayer.InvalidateLayer();
        }

        void OnFreezingSeparatorsChanged()
        {
            if (IsLoaded)
            {
                UpdateDisplayRanges();
            }
        }

        void OnShowMarqueeChanged()
        {
            if (!IsLoaded)
                return;
            SelectionLayer.InvalidateLayer();
        }
        #endregion

        #region Manipulation
#pragma warning disable 0649

        //Manipulating
        private int? _manipulatingColumnEdge { get; set; }
        private int? _manipulatingRowEdge { get; set; }

        //Resizing
        private int? _resizingColumn { get; set; }
        private int? _resizingRow { get; set; }
        private double _resizingColumnWidth { get; set; }
        private double _resizingRowHeight { get; set; }

        //Dragging
        private int? _draggingColumn { get; set; }
        private int? _draggingRow { get; set; }
        private int _dropIndex { get; set; }
#pragma warning restore 0649
#endregion

        #region Handle interactions
        internal bool TryHitCell(GaldaZoEventArgs e, out GridCellsPanelRange range)
        {
            GridCellView cell;
            return TryHitCell(e, out range, out cell);
        }

        internal bool TryHitCell(GaldaZoEventArgs e, out GridCellsPanelRange range, out GridCellView cell)
        {
            cell = e.HitTest<GridCellView>();


            if (cell != null)
            {
                range = cell.Range;
                if (range != null && CellFactory.IsValidRange(range))
                {
                    return true;
                }
            }

            range = null;
            return false;
        }

        internal void OnTapped(object sender, C1TappedEventArgs e)
        {
            // A tap at the end of a resize gesture must not also select a cell.
            if (_manipulatingColumnEdge != null
                || _manipulatingRowEdge != null)
            { // resizing is in progress...
                return;
            }

            GridCellsPanelRange range;
            if (!TryHitCell(e, out range))
            {
                return;
            }

            var locatedCell = CellFactory.ConvertToPanelRange(range);
            bool isMouseClick = e.PointerDeviceType == C1PointerDeviceType.Mouse;
            if (isMouseClick || e.IsDown)
            {
                // A mouse or pen barrel click acts on pointer-down for data cells and on release
                // for header cells. A touch acts only on release.
                if (!isMouseClick || (e.IsDown != (locatedCell.Item1 == GridCellType.Cell)))
                {
                    return;
                }
            }

            OnCellTapped(locatedCell.Item1.Value, locatedCell.Item2, e);
            SelectionLayer.ShowAdorners = e.PointerDeviceType == C1PointerDeviceType.Touch;
            if (EditorRange == null)
            {
                // Marks the focus as coming from a tap, while no editor holds focus.
                _focusedByTap = true;
                this.Focus();
            }
        }

        internal void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            int column, row;
            // A double tap near a header edge auto-sizes that column or row, since NaN resets the
            // size. Elsewhere it raises the cell double-tap event.
            GetClosestHeaderEdges(SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer)), GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out column, out row);

            if (column >= 0)
            {
                if (CellFactory.CanSetColumnWidth(column))
                {
                    CellFactory.SetColumnWidth(column, Double.NaN);
                }
            }
            else if (row >= 0)
            {
                if (CellFactory.CanSetRowHeight(row))
                {
                    CellFactory.SetRowHeight(row, Double.NaN);
                }
            }
            else
            {
                GridCellsPanelRange range;
                if (!TryHitCell(e, out range))
                {
                    return;
                }

                var locatedCell = CellFactory.ConvertToPanelRange(range);
                OnCellDoubleTapped(locatedCell.Item1.Value, locatedCell.Item2, e);

            }
            e.Handled = true;
        }

        internal void OnHolding(object sender, C1TappedEventArgs e)
        {
            GridCellsPanelRange range;
            if (!TryHitCell(e, out range))
            {
                return;
            }

            var locatedCell = CellFactory.ConvertToPanelRange(range);
            OnCellLongPressed(locatedCell.Item1.Value, locatedCell.Item2, e);
        }

        void OnManipulationStarted(object sender, GaldaZoEventArgs e)
        {
            int column, row;
            GetClosestHeaderEdges(SelectionLayer.ConvertFromAdornerLayerPoint(e.GetPosition(SelectionLayer)), GaldaZoEventArgs.GetDefaultThreshold(e.PointerDeviceType), out column, out row);

            if (column >= 0)
            {
                if (CellFactory.CanSetColumnWidth(column))
                {
                    _manipulatingColumnEdge = column;
                    // The resize line is shown only for touch input.
                    ManipulationLayer.ResizingColumn = e.PointerDeviceType != C1PointerDeviceType.Touch ? (int?)null : _manipulatingColumnEdge;
                }
            }
            else if (row >= 0 && CellFactory.CanSetRowHeight(row))
            {
                _manipulatingRowEdge = row;
                ManipulationLayer.ResizingRow = e.PointerDeviceType != C1PointerDeviceType.Touch ? (int?)null : _manipulatingRowEdge;
            }
        }

        void OnManipulationCompleted(object sender, GaldaZoEventArgs e)
        {
            if (_manipulatingColumnEdge != null)
            {
                _manipulatingColumnEdge = null;
                ManipulationLayer.ResizingColumn = null;
            }
            if (_manipulatingRowEdge != null)
            {
                _manipulatingRowEdge = null;
                ManipulationLayer.ResizingRow = null;
            }

            EnableScrollViewerInteraction();
        }



        private void EnableScrollViewerInteraction()
        {
        }


        void HideSelectionAdorners()
        {
            SelectionLayer.ShowAdorners = false;
        }
        #endregion
    }
}
