/*
 * Turns pointer input on the grid (mouse presses, taps, double taps, drags, wheel turns and the
 * Escape key) into cell selection, sorting, row and column resizing, and row and column
 * reordering. The constructor wires a C1DragHelper, a C1TapHelper and direct grid events. A press
 * goes through OnMouseLeftButtonDown or OnTapped into HandleClick, which records in _cellResize
 * whether the pointer sits on a resize edge. The drag events then read that state to choose
 * between resizing, header dragging and extending the selection. The drag-origin hit-test, the
 * latest move hit-test, the two indicator rectangles and the saved cursor are shared by these
 * handlers, and ResetMouseState clears them together when a drag completes or Escape is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using C1.Util;

namespace C1.WPF.FlexGrid
{
    // contains the logic for FlexGrid's mouse handling
    internal class MouseHandler
    {
        // mouse handling values
        const int WHEEL_SCROLLLINES = 3;            // scroll 3 lines per wheel click
        /// <summary>
        /// One wheel notch reports a Delta of 120, so OnWheelChanged scales Delta by
        /// WHEEL_SCROLLLINES / WHEEL_DELTA: a delta of 120 gives 3 scroll units.
        /// </summary>
        const int WHEEL_DELTA = 120;                // wheel delta for one wheel click
        const int SCROLL_DELAY = 100;               // ms
        /// <summary>
        /// Serves several purposes: the edge tolerance for mouse column resizing and for all row
        /// resizing, the minimum travel before a header drag begins, and the width at or below
        /// which GetResizableColumn treats a column as collapsed.
        /// </summary>
        const int MOUSE_THRESHOLD = 3;              // mouse sensitivity (for column resizing)
        const int TOUCH_THRESHOLD = 16;             // touch sensitivity
        /// <summary>
        /// Replaces MOUSE_THRESHOLD for non-mouse pointers, but only when GetResizeCell tests
        /// column edges; row edges always use MOUSE_THRESHOLD.
        /// </summary>
        const int RESIZE_TOUCH_THRESHOLD = 30;      // touch sensitivity (for column resizing)
        /// <summary>
        /// Passed as the extra-space argument to every auto-size call made on double click and when
        /// propagating sizes to selected rows or columns.
        /// </summary>
        const int AUTOSIZE_EXTRA = 6;               // extra space for autosize
        const double DRAGANIMATIONOPACITY = .9;     // drag and drop animation end opacity
        const double PRESS_DELAY = 500;             // touch press threshold

        // minimum sizes
        const int MinColumnWidth = 8;

        // the grid being handled
        BrateTra _grid;

        // track mouse sources, targets, and settings
        HitTestInfo _htMove;
        /// <summary>
        /// Hit-test at the drag origin. It is non-null from OnDragStarted until ResetMouseState,
        /// which is what IsMouseDown reports. While it holds a panel, OnMouseMove stops updating
        /// the hover cursor.
        /// </summary>
        HitTestInfo _htDragStarted;
        C1DragHelper _dragHelper;
        /// <summary>
        /// Scroll position captured when a touch drag starts; touch panning adds the cumulative
        /// translation to this value instead of adding each delta.
        /// </summary>
        Point _startScrollPosition;
        /// <summary>
        /// True when a touch drag begins on a single cell or row header that is already selected;
        /// such a drag then extends the selection instead of panning. It is recomputed only for
        /// touch drags.
        /// </summary>
        bool _startOverSelectedCell;
        /// <summary>
        /// Set when a press lands inside a ScrollBar, and cleared by the next button press, button
        /// release or tap; while it is set, OnMouseMove does nothing.
        /// </summary>
        bool _isScrolling = false;

        // mouse scroll
        Timer _tmScroll;

        // mouse resize emulation
        CellRange _cellResize;

        // column drag
        CellRange _dragTarget;
        /// <summary>
        /// Created together by CreateDragRects when a header drag begins. A non-null _rcInsert
        /// marks a row or column drag in progress, and its Grid.Column or Grid.Row attached value
        /// keeps the source index.
        /// </summary>
        Rectangle _rcHighlight, _rcInsert;
        /// <summary>
        /// Size of the row or column at the resize edge, captured by GetResizeCell. HandleDrag adds
        /// the total pointer delta to it, so each move sets the size relative to the starting size
        /// instead of accumulating.
        /// </summary>
        Size _szCell;
        /// <summary>
        /// _cursor holds the grid's cursor from before the first override, and _hasCursor says
        /// whether an override is currently in effect (see SetCursor).
        /// </summary>
        bool _hasCursor;
        Cursor _cursor;

        // list box selection mode
        bool _lbSelState;
        /// <summary>
        /// In ListBox mode with Ctrl held at drag start, this holds the rows that were selected at
        /// that moment. When it is null, drags fall through to normal range selection.
        /// </summary>
        Dictionary<int, bool> _lbSelRows;

        // ** ctor
        internal MouseHandler(BrateTra grid)
        {
            // save reference to grid
            this._grid = grid;

            // resize
            this._cellResize = this._dragTarget = CellRange.Empty;

            // timer that keeps updating the drag while the pointer is down
            _tmScroll = new Timer();
            // While it runs, each tick re-applies the last move so the drag keeps updating without
            // new pointer events; it runs from OnDragStarted until inertia starts or the drag
            // completes.
            _tmScroll.Tick += OnDragTimerTick;
            _tmScroll.Interval = TimeSpan.FromMilliseconds(SCROLL_DELAY);

            // init drag helper
            C1DragHelperMode mode = C1DragHelperMode.CellSelection | C1DragHelperMode.ColumnResizing | C1DragHelperMode.RowResizing;
            int threshold = 1;
            bool captureElementOnPointerPressed = false;
            bool ignoreTouchWhileFlicking = false;
            bool conflictResolution = false;
            bool directManipulationWorkaround = false;

            // The helper starts in selection and resizing mode; OnDragStarting switches it to
            // column or row dragging when the press is on a header.
            _dragHelper = new C1DragHelper(_grid, mode, threshold
                , captureElementOnPointerPressed, ignoreTouchWhileFlicking, conflictResolution, directManipulationWorkaround);

            // The helper raises DragStarting first (mode decision), then DragStarted (origin
            // hit-test), repeated DragDelta, and finally DragCompleted; the handlers rely on that
            // order to set and clear _htDragStarted.
            _dragHelper.DragStarting += OnDragStarting;
            _dragHelper.DragStarted += OnDragStarted;
            _dragHelper.DragDelta += OnDragDelta;
            _dragHelper.DragCompleted += OnDragCompleted;
            _dragHelper.DragInertiaStarted += OnDragInertiaStarted;

            // Tapped routes into HandleClick with isClick true, so sorting, select-all and the
            // Click notification happen on a completed tap. DoubleTapped routes into
            // HandleDoubleClick.
            var _tapHelper = new C1TapHelper(_grid, false);
            _tapHelper.Tapped += OnTapped;
            _tapHelper.DoubleTapped += OnDoubleTapped;

            // handle other events
            this._grid.KeyDown += OnKeyDown;
            this._grid.MouseWheel += OnWheelChanged;
            this._grid.MouseMove += OnMouseMove;

            // need handledEventsToo: true to handle clicks and double-clicks over cell template content
            this._grid.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseLeftButtonUp), true);
            // Button-down sets focus, records the resize edge and starts mouse selection before
            // any drag begins.
            this._grid.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnMouseLeftButtonDown), true);
        }

        #region Drag drop helpers
        /// <summary>
        /// True between OnDragStarted and ResetMouseState.
        /// </summary>
        internal bool IsMouseDown
        {
            get
            {
                return this._htDragStarted != null;
            }
        }

        /// <summary>
        /// Picks the drag mode from the press location: header presses switch to column or row
        /// dragging. If a non-touch press sits on a resize edge (recorded earlier by HandleClick or
        /// HandleMove), the element is captured and the threshold is lowered to 1 so the resize
        /// follows the pointer at once.
        /// </summary>
        void OnDragStarting(object sender, C1DragStartingEventArgs e)
        {
            var ht = this._grid.HitTest(e.OriginalEventArgs);
            if (ht.CellType == CellType.ColumnHeader)
            {
                e.Mode = C1DragHelperMode.ColumnDragging;
            }
            if (ht.CellType == CellType.RowHeader)
            {
                e.Mode = C1DragHelperMode.RowDragging;
            }
            if (_cellResize != CellRange.Empty && e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                e.CaptureElementOnPointerPressed = true;
                e.InitialThreshold = 1;
            }
        }

        /// <summary>
        /// C1TransformToVisual maps grid coordinates to the root, so its inverse brings e.Origin
        /// back into grid coordinates before the hit-test.
        /// </summary>
        void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            var tr = UIElementEx.C1TransformToVisual(this._grid, null);
            var pt = tr.Inverse.Transform(e.Origin);
            this._htDragStarted = this._grid.HitTest(pt);

            // Only touch drags need the starting scroll position and the started-on-selection
            // flag, because only they can pan.
            if (e.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                this._startScrollPosition = this._grid.ScrollPosition;
                _startOverSelectedCell = 
                    (this._htDragStarted.CellType == CellType.Cell || this._htDragStarted.CellType == CellType.RowHeader)
                    && this._htDragStarted.CellRange.IsSingleCell
                    && this._grid.GetSelectedState(this._htDragStarted.CellRange) != SelectedState.None;
            }

            // When the press is not on a row resize edge, mouse drags and touch drags from a
            // selected cell start the repeat timer. Touch additionally re-anchors the selection at
            // the origin, and Shift extends it.
            if (this._cellResize.Row == -1)
            {
                if (e.PointerDeviceType == C1PointerDeviceType.Mouse || _startOverSelectedCell)
                {
                    if (e.PointerDeviceType == C1PointerDeviceType.Touch)
                    {
                        this.HandleSelection(Kbd.IsShiftPressed(), true, this._htDragStarted, this._htDragStarted, true);
                    }
                    _tmScroll.Start();
                }
            }
        }

        /// <summary>
        /// A touch drag that did not start on a selection pans: each coordinate is the start
        /// position plus the cumulative translation, capped at 0. For example, a start Y of -200
        /// and a translation of +250 give min(50, 0) = 0.
        /// </summary>
        void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch && !_startOverSelectedCell)
            {
                this._grid.ScrollPosition = new Point(
                    Math.Min(this._startScrollPosition.X + e.CumulativeTranslation.X, 0d),
                    Math.Min(this._startScrollPosition.Y + e.CumulativeTranslation.Y, 0d)
                );
                return;
            }

            // Inertial deltas are ignored for selection, resizing and header dragging, so only
            // real pointer movement changes them.
            if (!e.IsInertial)
            {
                this.DragDelta(e.OriginalEventArgs, this._htDragStarted);
            }
        }

        /// <summary>
        /// Hit-tests against the panel where the drag began, so row and column indices stay in that
        /// panel's terms. The result is kept in _htMove for the repeat timer.
        /// </summary>
        void DragDelta(RoutedEventArgs args, HitTestInfo dragSource, bool cancelDirectManipulations = false)
        {
            if (dragSource != null && dragSource.Panel != null)
            {
                this._htMove = dragSource.Panel.HitTest(args);
                this.HandleDrag(args, dragSource, this._htMove);
            }
        }

        /// <summary>
        /// Stops the repeat timer for the drags that started it in OnDragStarted.
        /// </summary>
        void OnDragInertiaStarted(object sender, C1DragInertiaStartedEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Mouse || _startOverSelectedCell)
            {
                _tmScroll.Stop();
            }
        }

        /// <summary>
        /// A resize raises the Resized event and, when it started in a header panel, copies the new
        /// size to the other selected rows or columns. Otherwise, an existing insert rectangle
        /// commits the row or column move. State is then reset, and the hover cursor is recomputed
        /// for the final pointer position.
        /// </summary>
        void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            this._tmScroll.Stop();

            if (this._htDragStarted != null)
            {
                // When both a row and a column edge are set (possible in the top-left corner), the
                // row resize wins.
                if (this._cellResize.Row > -1 || this._cellResize.Column > -1)
                {
                    if (this._cellResize.Row > -1)
                    {
                        // ** complete row resizing
                        this._grid.OnResizedRow(new CellRangeEventArgs(this._htDragStarted.Panel, this._cellResize));

                        // resize other selected rows
                        if (this._htDragStarted.Panel.CellType == CellType.RowHeader)
                        {
                            this.ResizeSelectedRows(false);
                        }
                    }
                    else if (this._cellResize.Column > -1 && this._htDragStarted.Panel != null)
                    {
                        // ** complete column resizing
                        this._grid.OnResizedColumn(new CellRangeEventArgs(this._htDragStarted.Panel, this._cellResize));
                        // resize other selected columns
                        if (this._htDragStarted.Panel.CellType == CellType.ColumnHeader)
                        {
                            this.ResizeSelectedColumns(false);
                        }
                    }
                }
                else if (this._rcInsert != null && this._htDragStarted.CellType != CellType.None)
                {
                    // ** complete column dragging
                    this.HandleRowColDrag(this._htDragStarted);
                }
            }

            // Clears _htDragStarted through the ref parameter, removes the indicator rectangles
            // and completes the helper. Because the event args are non-null, the cursor is not
            // restored here; the HandleMove call below sets it.
            this.ResetMouseState(e.OriginalEventArgs, ref this._htDragStarted);

            // handle new mouse position
            this.HandleMove(this._grid.HitTest(e.OriginalEventArgs));
        }
        #endregion

        // ** private stuff

        void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _isScrolling = false;
            // Walks up the visual parents from the original source, stopping at the grid, looking
            // for a ScrollBar. Presses on the scrollbars are consumed and set _isScrolling, so
            // they neither select nor resize.
            var scrollbar = VTreeHelper.GetParentOfType(e.OriginalSource as UIElement, typeof(ScrollBar), _grid as DependencyObject) as ScrollBar;
            if (scrollbar != null)
            {
                _isScrolling = true;
                e.Handled = true;
                return;
            }

            var ht = _grid.HitTest(e);
            var pos = GaldaZoEventArgs.GetPosition(e, (UIElement)null);

            // Because the handler is registered with handledEventsToo, this branch sees presses
            // already consumed by cell content. It only selects an unselected cell, and only while
            // no editor is open.
            if (e.Handled)
            {
                // event already handled by cell content, so just select the cell
                // when it is not selected yet and no editor is active
                if (ht.CellType == CellType.Cell && _grid.GetSelectedState(ht.CellRange) == SelectedState.None && _grid.ActiveEditor == null)
                    HandleClick(e, false);
            }
            else
            {
                // Focus moves to the grid unless the grid already holds focus and the press lands
                // on the active editor, so clicking inside an open editor keeps its focus.
                var wasFocused = C1.Util.Util.ContainsFocus(_grid);
                if (!wasFocused || _grid.ActiveEditor == null || !UIElementEx.HitTestProjectionWorkaround(_grid, pos).Contains((UIElement)_grid.ActiveEditor))
                {
                    C1.Util.Util.SetFocus(_grid);
                }

                // isClick false: for mouse this starts the selection and records the resize edge,
                // while sorting, select-all and OnClick wait for the tap.
                HandleClick(e, false);
                e.Handled = true;
            }
        }

        void OnTapped(object sender, C1TappedEventArgs e)
        {
            _isScrolling = false;

            // Runs the click actions before focus is handled; touch selection, header sorting,
            // select-all on the top-left cell and OnClick all happen here.
            HandleClick(e.OriginalEventArgs, true);
            
            var pos = e.GetPosition((UIElement)null);
            var wasFocused = C1.Util.Util.ContainsFocus(_grid);
            if (!wasFocused || _grid.ActiveEditor == null || !UIElementEx.HitTestProjectionWorkaround(_grid, pos).Contains((UIElement)_grid.ActiveEditor))
            {
                C1.Util.Util.SetFocus(_grid);
            }
        }

        void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            // Marks the tap handled after HandleDoubleClick, whether or not it auto-sized
            // anything.
            HandleDoubleClick(e);
            e.Handled = true;
        }

        void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends scrollbar suppression so later moves update the hover cursor again.
            _isScrolling = false;
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            HitTestInfo ht = null;
            if (_isScrolling)
            {
                return;
            }

            // Hover tracking only runs while no drag holds a panel; during a drag, DragDelta does
            // the hit-testing instead.
            if (this._htDragStarted == null || this._htDragStarted.Panel == null)
            {
                if (ht == null)
                {
                    ht = this._grid.HitTest(e);
                }
                this.HandleMove(ht);
            }
        }

        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape cancels a drag or resize without committing it. With null args,
                // ResetMouseState also restores the cursor.
                ResetMouseState(null, ref this._htDragStarted);
            }
        }

        void OnWheelChanged(object sender, MouseWheelEventArgs e)
        {
            bool isCtrlPressed = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            bool isShiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            int delta = e.Delta;

            // Ctrl+wheel is left untouched here. Example: delta 120 gives 120*3/120 = 3 units;
            // delta 20 gives 60/120 = 0, raised to Sign(20) = 1, so small deltas still move; -120
            // gives -3. Shift multiplies the result by 10, so one notch becomes 30 units.
            if (!e.Handled && !isCtrlPressed)
            {
                // get scroll info
                int offunits = delta * WHEEL_SCROLLLINES / WHEEL_DELTA;
                if (offunits == 0) offunits = Math.Sign(delta);

                // when SHIFT is pressed, we scroll faster
                if (isShiftPressed) offunits *= 10;

                // scroll appropriately
                Point pos = this._grid.ScrollPosition;
                // Each unit moves by the vertical scrollbar's SmallChange; a positive delta raises
                // ScrollPosition.Y.
                pos.Y += offunits * this._grid.ScrollBarVertical.SmallChange;
                this._grid.ScrollPosition = pos;
            }
        }

        void OnDragTimerTick(object sender, EventArgs e)
        {
            // The tick repeats HandleDrag with the stored event args only when the last move
            // hit-test has no panel.
            if (this._htMove != null && this._htMove.Panel == null)
            {
                this.HandleDrag(this._htMove.MouseEventArgs, this._htDragStarted, this._htMove);
            }
        }

        /// <summary>
        /// Checked in this order: column resize, row resize, column header drag, row header drag,
        /// otherwise selection extension. Distances are measured from the press point with
        /// GetMouseDelta, so sizes follow the total movement.
        /// </summary>
        void HandleDrag(RoutedEventArgs e, HitTestInfo htDown, HitTestInfo htMove)
        {
            // don't continue if we didn't start the drag operation
            if (htMove == null || htDown == null || htDown.CellType == CellType.None)
                return;

            // get drag info
            var ht = htMove;
            var ct = ht.CellType;
            var pt = GetMouseDelta(htDown, e);
            var rng = ht.CellRange;
            var isTouchMode = false;

            // column resizing
            if (_cellResize.Column > -1)
            {
                // calculate new column width and constrain so it is never negative
                int w = (int)Math.Max(0, _szCell.Width + pt.X);
                htDown.Panel.Columns[_cellResize.Column].Width = new GridLength(w);
                this._grid.OnResizingColumn(new CellRangeEventArgs(htDown.Panel, _cellResize));
            } // row resizing
            else if (_cellResize.Row > -1)
            {
                // calculate new row height and constrain so it is never negative
                var h = (int)Math.Max(0, _szCell.Height + pt.Y);
                htDown.Panel.Rows[_cellResize.Row].Height = h;

                // notify client
                this._grid.OnResizingRow(new CellRangeEventArgs(htDown.Panel, _cellResize));
            } // column dragging
            else if (ct == CellType.ColumnHeader && ht.CellRange.IsValid && AllowDragColumn(ht) && _cellResize.Column < 0)
            {
                // A column drag begins only after more than 3 pixels of horizontal travel while
                // still over the pressed column, and only if no OnDraggingColumn handler cancels
                // it. Creating the rectangles sets _rcInsert, so this block runs once per drag.
                if (_rcInsert == null && Math.Abs(pt.X) > MOUSE_THRESHOLD && ht.Column == htDown.Column)
                {
                    var args = new CellRangeEventArgs(htDown.Panel, htDown.CellRange);
                    this._grid.OnDraggingColumn(args);
                    if (!args.Cancel)
                    {
                        this.CreateDragRects(ht.CellRange, htDown, isTouchMode);
                        this.SetCursor(Cursors.Hand);
                    }
                }

                // if we're dragging a column, update target and move drag rectangle
                if (_rcInsert != null)
                {
                    // Once the rectangles exist, every move repositions the insertion bar and
                    // records the drop target.
                    UpdateDragTargetCell(e, htDown);
                }
            } // row dragging
            else if (ct == CellType.RowHeader && rng.IsValid && AllowDragRow(ht))
            {
                // Same start rule as column dragging, measured on the vertical axis.
                if (_rcInsert == null && Math.Abs(pt.Y) > MOUSE_THRESHOLD && ht.Row == htDown.Row)
                {
                    var args = new CellRangeEventArgs(htDown.Panel, htDown.CellRange);
                    this._grid.OnDraggingRow(args);
                    if (!args.Cancel)
                    {
                        this.CreateDragRects(rng, htDown, isTouchMode);
                        this.SetCursor(Cursors.Hand);
                    }
                }

                // if we're dragging a row, update target and move drag rectangle
                if (_rcInsert != null)
                {
                    UpdateDragTargetCell(e, htDown);
                }
            } // neither column nor row dragging
            else if (_rcInsert == null && _cellResize.Column < 0)
            {
                // making selection by click and drag 
                if (ct == CellType.Cell || ct == CellType.RowHeader)
                {
                    // extend is true and starting is false, so the selection runs from the current
                    // cell back to the kept corner, and the ListBox Ctrl snapshot is reused, not
                    // retaken.
                    HandleSelection(true, false, htDown, htMove, isTouchMode);
                }
            }
        }

        /// <summary>
        /// Negative indices from a hit above or left of the cells are clamped to 0, so dragging
        /// past an edge selects up to the first row or column. Nothing changes if the press itself
        /// had no row.
        /// </summary>
        void HandleSelection(bool extend, bool starting, HitTestInfo htDown, HitTestInfo htMove, bool isTouchMode = false)
        {
            // make sure the cell being dragged over is valid 
            var sel = _grid.Selection;
            var ct = htMove.CellType;
            int r = Math.Max(htMove.Row, 0);
            int c = Math.Max(htMove.Column, 0);

            // if mouse down wasn't top-left, update selection
            if (htDown.Row > -1)
            {
                if (_grid.SelectionMode == SelectionMode.ListBox)
                {
                    // listbox selection mode:
                    if (starting)
                    {
                        // first time: initialize
                        _lbSelRows = null;
                        // Ctrl at drag start: the target state is the opposite of the pressed
                        // row's current state, and the currently selected rows are snapshotted so
                        // rows outside the dragged span keep their state.
                        if (Kbd.IsControlPressed())
                        {
                            // remember previously selected rows
                            _lbSelState = !_grid.Rows[r].Selected;
                            _lbSelRows = new Dictionary<int, bool>();
                            for (int i = 0; i < _grid.Rows.Count; i++)
                            {
                                if (_grid.Rows[i].Selected)
                                {
                                    _lbSelRows[i] = true;
                                }
                            }
                        }
                    }
                    if (_lbSelRows != null)
                    {
                        // select/unselect range of rows
                        int min = Math.Min(r, htDown.Row);
                        int max = Math.Max(r, htDown.Row);
                        for (int i = 0; i < _grid.Rows.Count; i++)
                        {
                            _grid.Rows[i].Selected = i >= min && i <= max
                                ? _lbSelState
                                : _lbSelRows.ContainsKey(i);
                        }
                        return;
                    }
                }

                // row-oriented selection
                if (ct == CellType.RowHeader)
                {
                    // select row range
                    int endCol = _grid.Columns.Count - 1;
                    // Whole rows are selected across all columns. Extending keeps sel.Row2, so
                    // with Row2 = 3 and the pointer on row 7, rows 7 through 3 are selected.
                    if (extend) _grid.Select(r, 0, sel.Row2, endCol, true);
                    else _grid.Select(r, 0, r, endCol, true);
                }
                else if (htDown.Column > -1)
                {
                    // not from row header: cell selection
                    if (extend)
                    {
                        // adding to selection
                        _grid.Select(r, c, sel.Row2, sel.Column2, true);
                    }
                    else
                    {
                        // starting new selection
                        _grid.Select(r, c);
                    }                    
                }

            }
        }
        
        /// <summary>
        /// Returns the pointer position in the source panel minus the stored press point;
        /// HandleDrag uses X for column widths and Y for row heights.
        /// </summary>
        Point GetMouseDelta(HitTestInfo htDown, RoutedEventArgs e)
        {
            var pt1 = htDown.Point;
            var pt2 = C1.Util.Util.GetPosition(e, htDown.Panel);
            return new Point(pt2.X - pt1.X, pt2.Y - pt1.Y);
        }

        void HandleClick(RoutedEventArgs e, bool isClick)
        {
            // get header info
            var ht = this._grid.HitTest(e);
            // Records the resize edge before acting, so OnDragStarting and HandleDrag see whether
            // this press began a resize.
            C1PointerDeviceType pointerDeviceType = GaldaZoEventArgs.GetPointerType(e);

            // check for resize cursor
            this._cellResize = this.GetResizeCell(ht);

            // perform appropriate action
            switch (ht.CellType)
            {
                case CellType.Cell:
                case CellType.RowHeader:
                    // Touch selects on the tap, while other pointers select on button-down. A row
                    // header press on a row resize edge does not select, so a resize leaves the
                    // selection alone.
                    if (isClick && pointerDeviceType == C1PointerDeviceType.Touch || 
                        !isClick && pointerDeviceType != C1PointerDeviceType.Touch && (ht.CellType == CellType.Cell || _cellResize.Row == -1))
                        HandleSelection(Kbd.IsShiftPressed(), true, ht, ht, pointerDeviceType == C1PointerDeviceType.Touch);
                    break;

                case CellType.ColumnHeader:
                    // Sorting needs a completed click on a real column that is not on a column
                    // resize edge.
                    if (isClick && ht.Column > -1 && _cellResize.Column == -1)
                        this.HandleSort(ht);
                    break;
                case CellType.TopLeft:
                    if (isClick)
                        this._grid.SelectAll();
                    break;
            }

            // notify client
            if (isClick)
            {
                // With the as cast, OnClick receives null when the click did not come from
                // MouseButtonEventArgs.
                this._grid.OnClick(e as MouseButtonEventArgs);
            }
        }

        void HandleDoubleClick(C1TappedEventArgs ea)
        {
            // Clients are notified first. Auto-sizing runs only when the tap args are still
            // unhandled afterwards, and only on a resize edge, because the range comes from
            // GetResizeCell.
            this._grid.OnDoubleClick(ea.OriginalEventArgs as MouseButtonEventArgs);
            if (!ea.Handled)
            {
                // get header info
                var ht = this._grid.HitTest(ea.OriginalEventArgs);
                if (ht == null || ht.Panel == null)
                    return;

                _cellResize = GetResizeCell(ht);
                var rng = _cellResize;
                var panel = ht.Panel;
                var args = new CellRangeEventArgs(panel, rng);

                // auto-resize column or row
                if (ht.CellType == CellType.ColumnHeader && rng.Column > -1)
                {
                    this._grid.AutoSizeColumn(rng.Column, AUTOSIZE_EXTRA);
                    this._grid.OnResizedColumn(args);
                    // The double-clicked column is already sized; the other selected columns are
                    // then auto-sized too when the selection spans every row.
                    this.ResizeSelectedColumns(true);
                    ea.Handled = true;
                }
                else if (ht.CellType == CellType.RowHeader && rng.Row > -1)
                {
                    this._grid.AutoSizeRow(rng.Row, AUTOSIZE_EXTRA);
                    this._grid.OnResizedRow(args);
                    this.ResizeSelectedRows(true);
                    ea.Handled = true;
                }
                else if (ht.CellType == CellType.TopLeft)
                {
                    // In the top-left corner, a double click on both a row edge and a column edge
                    // auto-sizes both the fixed row and the fixed column.
                    if (rng.Row > -1)
                    {
                        this._grid.AutoSizeFixedRow(rng.Row, AUTOSIZE_EXTRA);
                        this._grid.OnResizedRow(args);
                        ea.Handled = true;
                    }
                    if (rng.Column > -1)
                    {
                        this._grid.AutoSizeFixedColumn(rng.Column, AUTOSIZE_EXTRA);
                        this._grid.OnResizedColumn(args);
                        ea.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shows vertical resize arrows over a row edge and horizontal ones over a column edge, and
        /// restores the saved cursor elsewhere. Passing false leaves _cellResize unchanged and
        /// updates only the cursor.
        /// </summary>
        void HandleMove(HitTestInfo htMove, bool needSetCellResize = true)
        {
            // update cell resize info
            var rng = this.GetResizeCell(htMove);
            if (needSetCellResize)
                this._cellResize = rng;

            // set resize cursor
            this.SetCursor(
                rng.Row > -1  ? Cursors.SizeNS :
                rng.Column > -1 ? Cursors.SizeWE : (Cursor)null);
        }

        void HandleRowColDrag(HitTestInfo htDown)
        {
            // commit any edits in progress
            _grid.FinishEditing();

            // column dragging
            if (htDown.CellType == CellType.ColumnHeader && _dragTarget.Column > -1)
            {
                // The Column objects at the selection corners are captured before the move, so the
                // selection can follow them by their new Index afterwards.
                var rng = _grid.Selection;

                // get columns to select after moving
                Column oldCol1 = rng.Column > -1 ? _grid.Columns[rng.Column] : null;
                Column oldCol2 = rng.Column2 > -1 ? _grid.Columns[rng.Column2] : null;
                var colSrc = (int)_rcInsert.GetValue(Grid.ColumnProperty);
                var colDst = _dragTarget.Column;
                // _dragTarget is an insertion slot, and removing the source shifts later items
                // down by one. Example: dragging column 2 to slot 5 (right of column 4) lands it
                // at index 4, while dragging column 5 to slot 1 keeps 1.
                if (colDst > colSrc) colDst--;
                htDown.Panel.Columns.MoveElement(colSrc, colDst);
                // The dragged event reports the column's final index.
                this._grid.OnDraggedColumn(new CellRangeEventArgs(htDown.Panel, new CellRange(-1, colDst)));

                // update selection
                if (oldCol1 != null && oldCol2 != null)
                {
                    _grid.Select(rng.Row, oldCol1.Index, rng.Row2, oldCol2.Index, false);
                }
            } // row dragging
            else if (htDown.CellType == CellType.RowHeader && _dragTarget.Row > -1)
            {
                var rng = _grid.Selection;

                // get rows to select after moving
                Row oldRow1 = rng.Row > -1 ? _grid.Rows[rng.Row] : null;
                Row oldRow2 = rng.Row2 > -1 ? _grid.Rows[rng.Row2] : null;
                var rowSrc = (int)_rcInsert.GetValue(Grid.RowProperty);
                var rowDst = _dragTarget.Row;
                // Same slot-to-index correction as for columns: moving row 1 to slot 4 ends at
                // index 3.
                if (rowDst > rowSrc) rowDst--;
                htDown.Panel.Rows.MoveElement(rowSrc, rowDst);
                this._grid.OnDraggedRow(new CellRangeEventArgs(htDown.Panel, new CellRange(rowDst, -1)));

                // update selection
                if (oldRow1 != null && oldRow2 != null)
                {
                    _grid.Select(oldRow1.Index, rng.Column, oldRow2.Index, rng.Column2, false);
                }
            }
        }

        /// <summary>
        /// Clicking toggles the column: if its property is already sorted ascending it becomes
        /// descending, otherwise ascending. All other sort descriptions are replaced, and
        /// Ctrl+click clears sorting. Changes go inside DeferRefresh so the view refreshes once
        /// when it is disposed.
        /// </summary>
        void HandleSort(HitTestInfo htDown)
        {
            // check if we are allowed to sort columns
            if (this.AllowSortColumn(htDown))
            {
                // get some stuff
                var ccv = this._grid.CollectionView;
                var col = this._grid.Columns[htDown.Column];
                var order = ListSortDirection.Ascending;
                var sds = ccv.SortDescriptions;
                // With a null or empty normalized name, nothing is sorted and no sorting events
                // are raised.
                var name = this._grid.GetNormalizedSortDescription(col.BoundPropertyName);

                // get the sort direction from the property with the same name
                if (!string.IsNullOrEmpty(name))
                {
                    // Example: a column sorted ascending becomes descending; clicked again, it is
                    // no longer ascending, so it returns to ascending.
                    foreach (var sd in sds)
                    {
                        // reverse the order if the property is already sorted ascending
                        if (sd.PropertyName == name &&
                            sd.Direction == ListSortDirection.Ascending)
                        {
                            order = ListSortDirection.Descending;
                            break;
                        }
                    }

                    // copy the sort args so people don't mess things up
                    var args = new CellRangeEventArgs(htDown.Panel, htDown.CellRange);

                    // notify clients and check for cancel
                    this._grid.OnSortingColumn(args);
                    if (!args.Cancel)
                    {
                        // update sort descriptions
                        try
                        {
                            // If the view throws while sorting, the exception is swallowed and
                            // OnSortedColumn is still raised.
                            using (ccv.DeferRefresh())
                            {
                                sds.Clear();
                                if (!Kbd.IsControlPressed())
                                {
                                    sds.Add(new SortDescription(name, order));
                                }
                            }
                        }
                        catch
                        {   // ignore collection views that fail to sort
                        }

                        // notify clients that sort has finished
                        this._grid.OnSortedColumn(args);
                    }
                }
            }
        }

        /// <summary>
        /// The indicator rectangles are removed only when the drag source has a panel. The resize
        /// and target ranges, _htMove and the caller's variable (through ref) are cleared. The
        /// timer and the drag helper are stopped unless useDragHelper is false, and the cursor is
        /// restored only when e is null.
        /// </summary>
        void ResetMouseState(RoutedEventArgs e, ref HitTestInfo dragSource, bool useDragHelper = true)
        {
            if (dragSource != null && dragSource.Panel != null)
            {
                // remove drag targets if needed
                if (this._rcHighlight != null)
                {
                    dragSource.Panel.Children.Remove(_rcHighlight);
                    _rcHighlight = null;
                }
                if (_rcInsert != null)
                {
                    dragSource.Panel.Children.Remove(_rcInsert);
                    _rcInsert = null;
                }
            }

            // reset stuff
            this._cellResize = this._dragTarget = CellRange.Empty;
            // Assigning null to the ref parameter clears the caller's field, so IsMouseDown
            // becomes false.
            this._htMove = dragSource = null;

            // stop scrolling when we finish the resizing / dragging operations
            if (useDragHelper)
            {
                this._tmScroll.Stop();
                this._dragHelper.Complete();
            }

            // restore the cursor only when not called from a pointer event
            if (e == null)
            {
                this.SetCursor(null);
            }
        }

        /// <summary>
        /// The first override saves the grid's current cursor. Passing null restores it and clears
        /// the flag, so the next override saves again. Example: with Arrow set, SetCursor(SizeWE)
        /// saves Arrow, SetCursor(Hand) keeps Arrow saved, and SetCursor(null) restores Arrow.
        /// </summary>
        void SetCursor(Cursor c)
        {
            if (!this._hasCursor)
            {
                this._cursor = _grid.Cursor;
                this._hasCursor = true;
            }
            _grid.Cursor = c == null ? this._cursor : c;
            this._hasCursor = c != null;
        }

        /// <summary>
        /// Column edges are tested in column headers and the top-left area, and row edges in row
        /// headers and the top-left area. As a side effect, the size of the hit row or column is
        /// stored in _szCell, which HandleDrag later uses as the starting size.
        /// </summary>
        CellRange GetResizeCell(HitTestInfo ht)
        {
            var rng = CellRange.Empty;
            C1PointerDeviceType ptrType = GaldaZoEventArgs.GetPointerType(ht.MouseEventArgs);
            // Example: with a cell rectangle starting at X 100, a mouse at X 102 is within 3
            // pixels of the left edge, while touch accepts up to 30 pixels.
            int threshold = ptrType == C1PointerDeviceType.Mouse ? MOUSE_THRESHOLD : RESIZE_TOUCH_THRESHOLD;

            if (ht.CellType == CellType.ColumnHeader || ht.CellType == CellType.TopLeft)
            {
                // resizing a column
                int col, wcol;
                Column gridCol, wgridCol;
                // ht.Column > 0 keeps the left edge of the first column from being a resize
                // target. A left-edge hit resizes the column before it, after GetResizableColumn
                // skips collapsed neighbors.
                if (Math.Abs(ht.Point.X - ht.Rect.X) <= threshold && ht.Column > 0)
                {
                    // resize the column to the left
                    col = this.GetResizableColumn(ht.Panel, Math.Max(0, ht.Column - 1));
                    gridCol = ht.Panel.Columns[col];
                    rng.Column = gridCol.AllowResizing ? col : -1;
                    // Hidden columns are never resize targets.
                    if (!gridCol.IsVisible)
                    {
                        rng.Column = -1;
                    }
                }
                else if (Math.Abs(ht.Point.X - ht.Rect.Right) <= threshold)
                {
                    // resize the column to the right
                    wcol = this.GetResizableColumn(ht.Panel, ht.Column);
                    wgridCol = ht.Panel.Columns[wcol];
                    rng.Column = wgridCol.AllowResizing ? wcol : -1;
                    if (!wgridCol.IsVisible)
                    {
                        rng.Column = -1;
                    }
                }
            }
            if (ht.CellType == CellType.RowHeader || ht.CellType == CellType.TopLeft)
            {
                // resizing a row
                int row;
                Row gridRow;
                if (Math.Abs(ht.Point.Y - ht.Rect.Y) <= MOUSE_THRESHOLD)
                {
                    // resize the first visible row before
                    for (row = ht.Row - 1; row > -1; row--)
                    {
                        gridRow = ht.Panel.Rows[row];
                        if (gridRow.IsVisible)
                        {
                            rng.Row = gridRow.AllowResizing ? row : -1;
                            break;
                        }
                    }
                }
                else if (Math.Abs(ht.Point.Y - ht.Rect.Bottom) <= MOUSE_THRESHOLD)
                {
                    row = ht.Row;
                    gridRow = ht.Panel.Rows[row];
                    rng.Row = gridRow.AllowResizing ? row : -1;
                }
            }

            // if resizing is not allowed, reset appropriate row/column
            switch (this._grid.AllowResizing)
            {
                case AllowResizing.Rows:
                    rng.Column = -1;
                    break;
                case AllowResizing.Columns:
                    rng.Row = -1;
                    break;
                case AllowResizing.None:
                    rng.Row = -1;
                    rng.Column = -1;
                    break;
            }

            // get size of cell being hit (to prevent resizing down too much)
            if (rng.Column > -1) _szCell.Width = ht.Panel.Columns.GetItemSize(rng.Column, false);
            if (rng.Row > -1) _szCell.Height = ht.Panel.Rows.GetItemSize(rng.Row, false);

            // done
            return rng;
        }

        // starting at the given column, skip following columns that have (almost) no width
        // and return the last visible resizable one among them,
        // this is done to allow expanding a collapsed column next to the given one.
        int GetResizableColumn(GridPanel p, int c)
        {
            int result = c;
            // Example: column 3 at width 50, column 4 at width 0 (visible, resizable), column 5 at
            // width 2 (hidden), and column 6 at width 60, starting at 3. Column 4 becomes the
            // result, column 5 is skipped because it is not visible, and column 6 is wider than 3,
            // so the method returns 4.
            for (int i = c + 1; i < p.Columns.Count; i++)
            {
                Column col = p.Columns[i];
                if (col.ActualWidth > MOUSE_THRESHOLD)
                {
                    return result;
                }
                if (col.Visible && col.AllowResizing)
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// In ListBox mode every selected row follows the resized one. In other modes the rows
        /// follow only when the selection contains the resized row and spans all columns.
        /// </summary>
        void ResizeSelectedRows(bool autoSize)
        {
            if (_grid.SelectionMode == SelectionMode.ListBox)
            {
                for (int r = 0; r < _grid.Rows.Count; r++)
                {
                    if (_grid.Rows[r].Selected)
                    {
                        ResizeSelectedRow(r, autoSize);
                    }
                }
                return;
            }

            // for other selection modes
            var sel = _grid.Selection;
            if (sel.ContainsRow(this._cellResize.Row) && sel.LeftColumn == 0 && sel.RightColumn == _grid.Columns.Count - 1)
            {
                for (int r = sel.TopRow; r <= sel.BottomRow; r++)
                {
                    ResizeSelectedRow(r, autoSize);
                }
            }
        }

        /// <summary>
        /// The resized row itself is skipped. Each other row gets Resizing and Resized
        /// notifications for the cells panel around either an auto-size or a copy of the resized
        /// row's height.
        /// </summary>
        void ResizeSelectedRow(int r, bool auto)
        {
            int ri = _cellResize.Row;
            if (r != ri)    // already resized
            {
                var args = new CellRangeEventArgs(_grid.Cells, new CellRange(r, -1));
                _grid.OnResizingRow(args);
                if (auto)
                {
                    _grid.AutoSizeRow(r, AUTOSIZE_EXTRA);
                }
                else
                {
                    _grid.Rows[r].Height = _grid.Rows[ri].Height;
                }
                _grid.OnResizedRow(args);
            }
        }

        /// <summary>
        /// Other selected columns follow the resized one only when the selection contains it and
        /// spans every row; each then gets an auto-size or a copy of its width, between Resizing
        /// and Resized notifications.
        /// </summary>
        void ResizeSelectedColumns(bool autoSize)
        {
            // get index of column being resized
            int ci = this._cellResize.Column;

            // resize other selected columns
            var sel = _grid.Selection;
            if (sel.ContainsColumn(ci) && sel.TopRow == 0 && sel.BottomRow == _grid.Rows.Count - 1)
            {
                for (int c = sel.LeftColumn; c <= sel.RightColumn; c++)
                {
                    if (c != ci)    // already resized
                    {
                        var args = new CellRangeEventArgs(_grid.Cells, new CellRange(-1, c));
                        _grid.OnResizingColumn(args);
                        if (autoSize)
                        {
                            _grid.AutoSizeColumn(c, AUTOSIZE_EXTRA);
                        }
                        else
                        {
                            _grid.Columns[c].Width = _grid.Columns[ci].Width;
                        }
                        _grid.OnResizedColumn(args);
                    }
                }
            }
        }

        /// <summary>
        /// Re-hit-tests within the source panel, scrolls the target into view, limits the
        /// destination with GetValidDestination, and places a 3-pixel insertion bar on the nearer
        /// edge of the target cell. Example: a target rectangle at X 200 with width 80 and the
        /// pointer at X 250 (past the midpoint 240) puts the bar at X 278 and sets the slot to
        /// destination + 1.
        /// </summary>
        CellRange UpdateDragTargetCell(RoutedEventArgs e, HitTestInfo htDown)
        {
            // get source and target panels
            var panel = htDown.Panel;
            HitTestInfo htMove = panel.HitTest(e);

            // move drag insert rectangle appropriately
            switch (htMove.CellType)
            {
                case CellType.ColumnHeader:
                    {
                        _grid.ScrollIntoView(-1, htMove.Column);

                        // The source index is read back from the insert rectangle's attached value
                        // set in CreateDragRects.
                        int colSrc = (int)_rcInsert.GetValue(Grid.ColumnProperty);
                        int colDst = GetValidDestination(panel.Columns, colSrc, htMove.Column);

                        // htDown.Row supplies the header row, so the bar aligns with the header
                        // the drag started in.
                        Rect rc = panel.GetCellRect(htDown.Row, colDst);
                        if (htMove.Point.X > rc.X + rc.Width / 2)
                        {
                            rc.X = rc.Right - 2;
                            colDst++;
                        }
                        else
                        {
                            // Left of the midpoint, the bar straddles the cell's left edge and the
                            // slot stays at the destination index.
                            rc.X -= 2;
                        }
                        rc.Width = 3;
                        _rcInsert.Arrange(rc);
                        _dragTarget.SetRange(-1, colDst);
                    } break;

                case CellType.RowHeader:
                    {
                        _grid.ScrollIntoView(htMove.Row, -1);

                        int rowSrc = (int)_rcInsert.GetValue(Grid.RowProperty);
                        int rowDst = GetValidDestination(panel.Rows, rowSrc, htMove.Row);

                        Rect rc = panel.GetCellRect(rowDst, htDown.Column);
                        // Same midpoint rule vertically: below the middle of the target row, the
                        // slot is the row after it.
                        if (htMove.Point.Y > rc.Y + rc.Height / 2)
                        {
                            rc.Y = rc.Bottom - 2;
                            rowDst++;
                        }
                        else
                        {
                            rc.Y -= 2;
                        }
                        rc.Height = 3;
                        _rcInsert.Arrange(rc);
                        _dragTarget.SetRange(rowDst, -1);
                    } break;

            }

            // update selection highlight
            var rng = new CellRange(_rcHighlight);
            // The highlight is re-arranged to the current rectangle of the range built from
            // _rcHighlight.
            _rcHighlight.Arrange(panel.GetCellRect(rng));

            // done
            return _dragTarget;
        }

        /// <summary>
        /// The destination is stopped just before the first item that disallows dragging between
        /// source and destination, and a found block also ends the loop. Example: src 1, dst 5 with
        /// item 3 locked gives dst 2; src 5, dst 1 with item 3 locked gives dst 4.
        /// </summary>
        int GetValidDestination(IList items, int src, int dst)
        {
            // moving towards larger indices
            for (int i = src; i < dst; i++)
            {
                if (((RowCol)items[i + 1]).AllowDragging == false)
                {
                    dst = i;
                }
            }

            // moving towards smaller indices
            for (int i = src; i > dst && i > -1; i--)
            {
                if (((RowCol)items[i - 1]).AllowDragging == false)
                {
                    dst = i;
                }
            }

            // done
            return dst;
        }

        /// <summary>
        /// Builds two rectangles at z-index 1, placed on the source cell through Grid.Column and
        /// Grid.Row and filled with DragDropIndicatorBrush. The first becomes the highlight and the
        /// second the insertion bar; both stay in the panel until ResetMouseState removes them.
        /// </summary>
        void CreateDragRects(CellRange rng, HitTestInfo htDown, bool isTouchMode = false)
        {
            var panel = htDown.Panel;
            for (int i = 0; i < 2; i++)
            {
                var rc = new Rectangle();
                rc.SetValue(Panel.ZIndexProperty, 1);
                rc.SetValue(Grid.ColumnProperty, rng.Column);
                rc.SetValue(Grid.RowProperty, rng.Row);
                if (i == 0) _rcHighlight = rc;
                else _rcInsert = rc;
                rc.Fill = _grid.DragDropIndicatorBrush;
                panel.Children.Add(rc);
            }
        }

        #region Column and row drag/drop permissions
        /// <summary>
        /// The grid-level AllowDragging must include columns, and then the column's own flag
        /// decides.
        /// </summary>
        bool AllowDragColumn(HitTestInfo ht)
        {
            if (_grid.AllowDragging != AllowDragging.Columns && _grid.AllowDragging != AllowDragging.Both)
            {
                return false;
            }
            return _grid.Columns[ht.Column].AllowDragging;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, row dragging is refused when the view has both
        /// grouping and sorting active, or whenever the grid's AllowSorting is true. Then the
        /// grid-level setting and the row's own flag decide.
        /// </summary>
        bool AllowDragRow(HitTestInfo ht)
        {
            if (_grid.CollectionView != null)
            {
                if (_grid.CollectionView.CanGroup && _grid.CollectionView.GroupDescriptions.Count > 0 &&
                    _grid.CollectionView.CanSort && _grid.CollectionView.SortDescriptions.Count > 0 ||
                    _grid.AllowSorting)
                {
                    return false;
                }
            }
            if (_grid.AllowDragging != AllowDragging.Rows && _grid.AllowDragging != AllowDragging.Both)
            {
                return false;
            }
            return _grid.Rows[ht.Row].AllowDragging;
        }

        /// <summary>
        /// This check changes state: it finishes grid editing and commits a pending add or edit in
        /// an editable view. It refuses if an editor stays open or the view is still adding or
        /// editing, and also when there is no view, the view cannot sort, or sorting is disabled on
        /// the grid or the column.
        /// </summary>
        bool AllowSortColumn(HitTestInfo ht)
        {
            var ccv = _grid.CollectionView;

            // commit changes before sorting
            _grid.FinishEditing();
            if (_grid.ActiveEditor != null)
                return false;

            // commit any pending changes
            var iecv = ccv as IEditableCollectionView;
            if (iecv != null)
            {
                // commit pending changes before sorting data
                if (iecv.IsAddingNew)
                {
                    iecv.CommitNew();
                }
                if (iecv.IsEditingItem)
                {
                    iecv.CommitEdit();
                }

                // can't sort now
                if (iecv.IsAddingNew || iecv.IsEditingItem)
                {
                    return false;
                }
            }

            // take allowing of sorting into account
            return ccv != null
                && ccv.CanSort
                && _grid.AllowSorting
                && _grid.ActiveEditor == null
                && ht.Column > -1 && _grid.Columns[ht.Column].AllowSorting;
        }
        #endregion
    }
}
