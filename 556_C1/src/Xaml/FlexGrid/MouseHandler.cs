/*
 * Turns pointer, drag-helper, tap, double-tap and Escape-key input on a BrateTra into column and
 * row resizing, moving the frozen boundary, reordering rows and columns by drag, sorting from
 * header taps, and cell or row selection. A press or tap goes through HandleClick, which hit-tests
 * the point and stores the resize and freeze candidates in _cellResize and _cellFreeze.
 * Drag-helper events then feed DragDelta and HandleDrag, which act on whichever candidate was
 * stored, and OnDragCompleted commits the result before ResetMouseState clears it. Mouse header
 * reordering has its own path: a press starts _tmDrag, its tick captures the pointer, and later
 * moves and the release drive DragDelta and HandleRowColDrag. The selection-corner adorners have
 * separate handlers that extend the selection directly.
 */
using C1.Util;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using Windows.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DragHelper = C1.Xaml.C1DragHelper;
using Image = Windows.UI.Xaml.Controls.Image;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Routes pointer, touch, tap and keyboard input for a BrateTra into resizing, freezing,
    /// row/column drag-reordering, sorting and selection. One instance serves one grid; drag state
    /// lives in the fields below and is cleared by ResetMouseState.
    /// </summary>
    internal partial class MouseHandler
    {
        /// <summary>
        /// Grid whose panels are hit-tested and whose sizes, frozen counts, selection and sort
        /// state these handlers change.
        /// </summary>
        private BrateTra _grid;
        /// <summary>
        /// Hit test from the latest drag move; HandleRowColDrag reads its panel and internal cell
        /// type to decide how a dropped row or column is moved, and OnDragTimerTick acts only when
        /// its Panel is null.
        /// </summary>
        private HitTestInfo _htMove;
        /// <summary>
        /// Hit test where the current drag-helper drag began; while it is non-null IsMouseDown
        /// reports true, and ResetMouseState sets it back to null.
        /// </summary>
        private HitTestInfo _htDragStarted;
        DragHelper _dragHelper;
        /// <summary>
        /// Scroll position at the start of a touch drag.
        /// </summary>
        private Point _startScrollPosition;
        /// <summary>
        /// True when a touch drag started on a single selected cell or row header; it decides
        /// whether that drag selects and whether the scroll timer starts or stops.
        /// </summary>
        private bool _startOverSelectedCell;
        /// <summary>
        /// Set when a press lands on a scrollbar and cleared on the next press, release or tap, so
        /// pointer moves leave the cursor alone while the scrollbar is in use.
        /// </summary>
        bool _isScrolling;
        /// <summary>
        /// Timer started at the start of a selecting drag and stopped on inertia, completion and
        /// reset.
        /// </summary>
        private Timer _tmScroll;

        /// <summary>
        /// Row or column whose edge is being dragged to resize it; -1 in a coordinate means no
        /// resize on that axis, and ResetMouseState sets it to CellRange.Empty.
        /// </summary>
        private CellRange _cellResize;
        /// <summary>
        /// Drop position of a row or column reorder, written by UpdateDragTargetCell: the column
        /// index with Row -1 for columns, or the row index with Column -1 for rows.
        /// </summary>
        private CellRange _dragTarget;
        /// <summary>
        /// Row or column index at the frozen boundary being dragged, as found by GetFreezeCell; -1
        /// means no freeze drag on that axis.
        /// </summary>
        private CellRange _cellFreeze;

        /// <summary>
        /// Reorder indicators created by CreateDragRects: a highlight over the dragged header and a
        /// thin insertion bar. A non-null _rcInsert means a reorder is under way, and its
        /// Grid.Column or Grid.Row attached value holds the source index.
        /// </summary>
        private Rectangle _rcHighlight, _rcInsert;
        /// <summary>
        /// Size of the row or column before resizing, captured by GetResizeCell; HandleDrag adds
        /// the pointer offset to it, and CancelDrag writes it back.
        /// </summary>
        private Size _szCell;
        /// <summary>
        /// Selected state that a ListBox-mode Ctrl or touch drag gives every row in the dragged
        /// span.
        /// </summary>
        private bool _lbSelState;
        /// <summary>
        /// Rows that were selected when a ListBox-mode Ctrl or touch drag began; rows outside the
        /// dragged span go back to this state.
        /// </summary>
        private Dictionary<int, bool> _lbSelRows;

        /// <summary>
        /// Non-null start hit test means a drag-helper drag is in progress.
        /// </summary>
        internal bool IsMouseDown { get { return _htDragStarted != null; } }
        private const int WHEEL_SCROLLLINES = 3;
        private const int WHEEL_DELTA = 120;
        private const int SCROLL_DELAY = 100;
        /// <summary>
        /// Pixel distance that a header drag must pass before a reorder starts, and the tolerance
        /// for hitting a row edge.
        /// </summary>
        private const int MOUSE_THRESHOLD = 3;
        private const int TOUCH_THRESHOLD = 16;
        /// <summary>
        /// Edge tolerance in pixels for touch when looking for resize and freeze edges; mouse input
        /// uses 3.
        /// </summary>
        private const int RESIZE_TOUCH_THRESHOLD = 30;
        /// <summary>
        /// Extra pixels passed to every auto-size call made here.
        /// </summary>
        private const int AUTOSIZE_EXTRA = 6;
        /// <summary>
        /// Narrowest column width, in pixels, that a resize drag can produce.
        /// </summary>
        private const int MinColumnWidth = 8;
        /// <summary>
        /// Fixed corner of the selection while a selection adorner is dragged, taken from the
        /// corner opposite the pressed adorner.
        /// </summary>
        private int htDownRow;
        private int htDownCol;
        /// <summary>
        /// Opacity that CancelDragEffect gives back to the grid after the drag effect.
        /// </summary>
        private double _initialOpacity;
        /// <summary>
        /// Adorner opacities saved on press, because moving hides both adorners; they are restored
        /// when capture is lost.
        /// </summary>
        private double _origionTopAdornerOpacity;
        private double _origionBottomAdornerOpacity;
        /// <summary>
        /// Set by a mouse press on a draggable header and cleared on release; _tmDrag_Tick starts a
        /// header drag only while it is still true.
        /// </summary>
        private bool _isPressed;
        /// <summary>
        /// Set once the press delay has passed on the same header cell; while it is true, mouse
        /// moves go to DragDelta as a header drag.
        /// </summary>
        private bool _isRowColumnHeaderPressed;
        /// <summary>
        /// True while the mouse is dragging a selection adorner; moves are ignored otherwise.
        /// </summary>
        bool _isAdornerPressed;

        /// <summary>
        /// Header hit test recorded by _tmDrag_Tick; it is the drag source for mouse header
        /// reordering and is cleared on release.
        /// </summary>
        private HitTestInfo _htDragColumnRowHeaderStarted;
        /// <summary>
        /// Bitmap snapshot of the dragged header or row that follows the pointer during a reorder.
        /// </summary>
        private Image _shadowImage;
        /// <summary>
        /// Grid opacity during a header drag.
        /// </summary>
        private const double DRAGANIMATIONOPACITY = 0.9;
        /// <summary>
        /// One-shot delay timer started by a mouse press on a draggable header.
        /// </summary>
        Timer _tmDrag;
        /// <summary>
        /// Pointer, hit test and source element recorded at press time and read by the delay tick.
        /// </summary>
        DragInfoArgs _dragInfoArgs;
        /// <summary>
        /// Canvas in the adorner layer that holds the composed row strips rendered for the row drag
        /// shadow.
        /// </summary>
        Canvas _imageHelper;
        private const double PRESS_DELAY = 500.0;
        /// <summary>
        /// Grid manipulation mode saved while a column header drag runs and restored on release.
        /// </summary>
        ManipulationModes _origionManuplationMoade;
        /// <summary>
        /// Adorner layer manipulation mode saved while a selection adorner is pressed and restored
        /// when capture is lost.
        /// </summary>
        ManipulationModes _origionAdornerLayerMode;

        //For drag and drop indicator
        private bool _startDragging;

        /// <summary>
        /// Sets up the drag helper before a drag starts. Column headers use pointer-only mode, and
        /// for a draggable column pressed with a mouse, away from any resize edge, the enclosing
        /// Border is rendered into _shadowImage in advance. Row headers also allow manipulation,
        /// with a 1-pixel start threshold for non-touch input. On a resize edge, non-touch input
        /// captures the element on press so the resize keeps getting moves.
        /// </summary>
        private void OnDragStarting(object sender, C1DragStartingEventArgs e)
        {
            var ht = _grid.HitTest(((GaldaZoEventArgs)e).OriginalEventArgs);
            if (ht.CellType == CellType.ColumnHeader)
            {
                e.Mode = C1DragHelperMode.Pointer;
                // columnResize is true only when neither a row edge nor a column edge is under the
                // pointer, so it enables the shadow rather than a resize.
                bool columnResize = _cellResize.Column == -1 && _cellResize.Row == -1;
                if (ht.CellType == CellType.ColumnHeader && AllowDragColumn(ht) && ((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse && columnResize)
                {
                    if (((GaldaZoEventArgs)e).OriginalSource is FrameworkElement element)
                    {
                        var border = element.GetParents(true).OfType<Border>().FirstOrDefault();
                        if (border != null)
                        {
                            CreateElementShadow(border);
                        }
                    }
                }
            }

            if (ht.CellType == CellType.RowHeader)
            {
                e.Mode = C1DragHelperMode.PointerAndManipulation;
                if (((GaldaZoEventArgs)e).PointerDeviceType != C1PointerDeviceType.Touch)
                {
                    e.InitialThreshold = 1;
                }
            }
            if (_cellResize != CellRange.Empty && ((GaldaZoEventArgs)e).PointerDeviceType != C1PointerDeviceType.Touch)
            {
                e.CaptureElementOnPointerPressed = true;
                e.InitialThreshold = 1;
            }
        }

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // The drag origin is given relative to the root; the inverse of the grid's transform
            // maps it into grid coordinates before hit-testing.
            var pos = _grid.C1TransformToVisual(null).Inverse.Transform(e.Origin);
            _htDragStarted = _grid.HitTest(pos);
            if (((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Touch)
            {
                // remember properties that may change during drag
                _startScrollPosition = _grid.ScrollPosition;
                // Touch drags select only if they begin on one already selected cell or row
                // header; the flag also gates the scroll timer here and in OnDragInertiaStarted.
                _startOverSelectedCell = (_htDragStarted.CellType == CellType.Cell || _htDragStarted.CellType == CellType.RowHeader) && _htDragStarted.CellRange.IsSingleCell && _grid.GetSelectedState(_htDragStarted.CellRange) != SelectedState.None;
                // A touch drag on a resize edge hides the selection adorners so they do not get in
                // the way of the resizing header.
                if (_cellResize.Column > -1 || _cellResize.Row > -1)
                {
                    _grid.HideAdorners();
                }
            }
            // Row resizes start neither a selection nor the scroll timer.
            if (_cellResize.Row == -1)
            {
                // select after touch drag
                if (((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse || _startOverSelectedCell)
                {
                    if (((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Touch)
                    {
                        // A touch press does not select (see HandleClick), so the touch path
                        // selects the start cell here; for the mouse the press has already
                        // selected it.
                        HandleSelection(Kbd.IsShiftPressed(), true, _htDragStarted, _htDragStarted, true);
                    }
                    _tmScroll.Start();
                }
            }
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Drags on the selection adorners are handled by the Adorner_ handlers, so the drag
            // helper leaves them alone.
            if (((GaldaZoEventArgs)e).OriginalEventArgs != null)
            {
                if (((GaldaZoEventArgs)e).OriginalSource == _grid.TopAdorner || ((GaldaZoEventArgs)e).OriginalSource == _grid.BottomAdorner)
                {
                    return;
                }
            }
            
            // Inertial deltas after release are ignored, so a flick neither keeps resizing nor
            // keeps selecting.
            if (!e.IsInertial)
            {
                // For cell drags the start hit test is replaced by the current point on every
                // move, so the down point used by HandleDrag follows the pointer; header drags
                // keep their original start.
                if (_htDragStarted.CellType == CellType.Cell)
                {
                    _htDragStarted = _grid.HitTest(((GaldaZoEventArgs)e).GetPosition(_grid));
                }

                DragDelta(((GaldaZoEventArgs)e).OriginalEventArgs, _htDragStarted);
            }
        }

        /// <summary>
        /// Stops the scroll timer at once when inertia starts, for drags that started it (mouse, or
        /// touch over a selected cell).
        /// </summary>
        private void OnDragInertiaStarted(object sender, C1DragInertiaStartedEventArgs e)
        {
            // stop rather than wait for inertia to end
            if (((GaldaZoEventArgs)e).PointerDeviceType == C1PointerDeviceType.Mouse || _startOverSelectedCell)
            {
                _tmScroll.Stop();
            }
        }

        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            // Commits the result of the drag in this order: a resize if one is active, then a
            // frozen-boundary change, and otherwise a row or column reorder if an insertion bar
            // exists.
            _tmScroll.Stop();

            if (_htDragStarted != null)
            {
                // apply resize or freeze
                if (_cellResize.Row > -1 || _cellResize.Column > -1)
                {
                    if (_cellResize.Row > -1)
                    {
                        _grid.OnResizedRow(new CellRangeEventArgs(_htDragStarted.Panel, _cellResize));
                        // After a header resize, the new row height is copied to the other
                        // selected rows as well.
                        if (_htDragStarted.Panel.CellType == CellType.RowHeader)
                        {
                            // trying to resize Rows on RowHeaders resizes others too :-(
                            ResizeSelectedRows(false);
                        }
                    }
                    else if (_cellResize.Column > -1 && _htDragStarted.Panel != null)
                    {
                        _grid.OnResizedColumn(new CellRangeEventArgs(_htDragStarted.Panel, _cellResize));
                        // After a header resize, the new column width is copied to the other
                        // selected columns as well.
                        if (_htDragStarted.Panel.CellType == CellType.ColumnHeader)
                        {
                            // trying to resize Columns on ColumnHeaders resizes others too :-(
                            ResizeSelectedColumns(false);
                        }
                    }
                }
                else
                {
                    // The frozen count was already changed during the drag; this only raises the
                    // final event.
                    if ((_cellFreeze.Row > -1 || _cellFreeze.Column > -1) && _htDragStarted.Panel != null)
                    {
                        if (_cellFreeze.Row > -1)
                        {
                            _grid.OnDraggedFrozenRow(new CellRangeEventArgs(_htDragStarted.Panel, _cellFreeze));
                        }
                        else if (_cellFreeze.Column > -1)
                        {
                            _grid.OnDraggedFrozenColumn(new CellRangeEventArgs(_htDragStarted.Panel, _cellFreeze));
                        }
                    }
                    else
                    {
                        // drag rows and columns
                        if (_rcInsert != null && _htDragStarted.CellType != CellType.None)
                        {
                            // A reorder happens only if CreateDragRects ran during the drag, which
                            // leaves _rcInsert non-null.
                            HandleRowColDrag(_htDragStarted);
                        }
                    }
                }
            }

            // Clears all drag state and completes the drag helper; event args are passed, so the
            // cursor is reset below rather than inside.
            ResetMouseState(((GaldaZoEventArgs)e).OriginalEventArgs, ref _htDragStarted);
            // Checks the hover target at the release point again, so an edge under the pointer is
            // armed for the next press.
            HandleMove(_grid.HitTest(((GaldaZoEventArgs)e).OriginalEventArgs));
            _grid.UpdateAdornerLocation();
            SetCursor(CoreCursorType.Arrow);
        }

        private void OnPointerPressed(
            object sender,
            PointerRoutedEventArgs e)
        {
            // Each press starts out assuming no scrollbar interaction.
            _isScrolling = false;

            // don't mess with scrollbars
            var scrollBar = e.OriginalSource is UIElement uie
                ? uie.GetParentOfType(typeof(ScrollBar), _grid) as ScrollBar
                : null;
            // Scrollbar presses are marked handled and bypass all grid hit-testing.
            if (scrollBar != null)
            {
                _isScrolling = true;
                e.Handled = true;
                return;
            }

            // get target information
            var ht = _grid.HitTest(e);
            // Stores the resize candidate at once so the manipulation mode below can follow it;
            // HandleClick computes it again later.
            _cellResize = GetResizeCell(ht);

            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse && ht.Panel != null)
            {
                // Locks panel manipulation to the resize axis: horizontal for a column edge,
                // vertical for a row edge, system behavior otherwise.
                ht.Panel.ManipulationMode = _cellResize.Column > -1 ? ManipulationModes.TranslateX : _cellResize.Row > -1 ? ManipulationModes.TranslateY : ManipulationModes.System;

                bool isRowHeaderCell = (ht.CellType == CellType.ColumnHeader && AllowDragColumn(ht)) || (ht.CellType == CellType.RowHeader && AllowDragRow(ht));
                bool columnResize = _cellResize.Column == -1 && _cellResize.Row == -1;

                // A press on a draggable header away from a resize edge does not drag at once;
                // _tmDrag_Tick turns it into a drag only if the button is still down on the same
                // cell.
                if (isRowHeaderCell && columnResize)
                {
                    ht.Panel.ManipulationMode = ManipulationModes.TranslateRailsX;

                    _isPressed = true;

                    _dragInfoArgs = new DragInfoArgs(ht, e.Pointer, e.OriginalSource);
                    _tmDrag.Start();
                }

            }

            //Check if the press has occured on the editor
            var pt = GaldaZoEventArgs.GetPosition(e, null);
            // When another element has already handled the press, only an unselected cell with no
            // editor open is selected; focus and the usual click handling are skipped.
            if (e.Handled)
            {
                if (ht.CellType == CellType.Cell && _grid.GetSelectedState(ht.CellRange) == SelectedState.None && _grid.ActiveEditor == null)
                {
                    HandleClick(e, false);
                }
                return;
            }
            if (!e.Handled)
            {
                // Focus moves to the grid unless it is already inside the grid and the press hits
                // the active editor, so clicks inside an editor keep its caret.
                if (!_grid.ContainsFocus() || (_grid.ActiveEditor == null || !_grid.HitTestProjectionWorkaround(pt).Contains(_grid.ActiveEditor)))
                {
                    _grid.SetFocus();
                }

                HandleClick(e, false);
            }
        }

        /// <summary>
        /// Mouse presses on a selection adorner turn off adorner-layer manipulation, fix the anchor
        /// at the corner opposite the pressed adorner (bottom-right for the top adorner, top-left
        /// for the bottom one) and capture the pointer.
        /// </summary>
        private void Adorner_PointerPressed(
            object sender,
            PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                _origionAdornerLayerMode = _grid.AdornerLayer.ManipulationMode;
                _grid.AdornerLayer.ManipulationMode = ManipulationModes.None;
                _isAdornerPressed = true;
                var shape = sender as Shape;
                if (shape != null)
                {
                    if (shape == _grid.TopAdorner)
                    {
                        htDownRow = _grid.Selection.BottomRow;
                        htDownCol = _grid.Selection.RightColumn;
                    }
                    else if (shape == _grid.BottomAdorner)
                    {
                        htDownRow = _grid.Selection.TopRow;
                        htDownCol = _grid.Selection.LeftColumn;
                    }
                    // Opacities are saved before moves hide the adorners, and
                    // Adorner_PointerCaptureLost restores them.
                    _origionTopAdornerOpacity = _grid.TopAdorner.Opacity;
                    _origionBottomAdornerOpacity = _grid.BottomAdorner.Opacity;
                    shape.CapturePointer(e.Pointer);
                    e.Handled = true;
                }
            }
        }

        private void Adorner_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            //mouse only
            if (_isAdornerPressed && e.Pointer.IsInContact && e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                // Stops the scroll viewer from panning while the adorner drags the selection.
                _grid.ScrollViewer.CancelDirectManipulations();
                _grid.TopAdorner.Opacity = 0.0;
                _grid.BottomAdorner.Opacity = 0.0;
                HitTestInfo ht = null;
                try
                {
                    // A failed hit test ends this move without changing anything.
                    ht = _grid.HitTest(e.GetCurrentPoint(_grid).Position);
                }
                catch
                {
                }
                // keep dragging
                if (ht != null)
                {
                    //scroll the selection to adorner position
                    int plusRow = ht.Row + 1;
                    // Scrolls one row and one column past the pointer, clamped to the last index,
                    // so the view keeps going ahead while dragging: a pointer on row 4 of 10
                    // brings row 5 into view, but on row 9 it stays on row 9.
                    plusRow = plusRow > _grid.Rows.Count - 1 ? ht.Row : plusRow;
                    int plusColumn = ht.Column + 1;
                    plusColumn = plusColumn > _grid.Columns.Count - 1 ? ht.Column : plusColumn;
                    _grid.ScrollIntoView(plusRow, plusColumn);
                    //clamp to decide which direction you are scrolling
                    var topAdorner_Row = Math.Max(ht.Row, 0);
                    var topAdorner_Column = Math.Max(ht.Column, 0);
                    var lastColumn = _grid.Selection.Column;
                    // Selects from the pointer cell to the fixed anchor chosen when the adorner
                    // was pressed.
                    _grid.Select(topAdorner_Row, topAdorner_Column, htDownRow, htDownCol, true);

                    var curColumn = _grid.Selection.Column;
                    // The previous and new active columns are passed so the resize area can follow
                    // a change of column.
                    _grid.UpdateResizeArea(lastColumn, curColumn, true);
                }
            }
        }

        private void Adorner_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                // Ending the adorner drag removes any drag effect and releases capture; restoring
                // modes and opacities happens in the capture-lost handler.
                _isAdornerPressed = false;
                Shape shape = sender as Shape;
                if (shape != null)
                {
                    CancelDragEffect();
                    shape.ReleasePointerCapture(e.Pointer);
                }
            }
        }

        private void Adorner_PointerCaptureLost(object sender, PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                // Puts back the adorner-layer manipulation mode and adorner opacities saved on
                // press and places the adorners at the final selection.
                if (sender == _grid.TopAdorner || sender == _grid.BottomAdorner)
                {
                    _grid.AdornerLayer.ManipulationMode = _origionAdornerLayerMode;
                    _grid.UpdateAdornerLocation();
                    _grid.TopAdorner.Opacity = _origionTopAdornerOpacity;
                    _grid.BottomAdorner.Opacity = _origionBottomAdornerOpacity;
                }
            }
        }

        // Used to delay dragging rows and columns
        private void _tmDrag_Tick(object sender, EventArgs e)
        {
            // The tick acts only if the header press is still active and the same pointer is still
            // touching; in every case the timer stops and the press info is dropped, so each press
            // fires at most once.
            if (_isPressed && _dragInfoArgs != null && _dragInfoArgs.Pointer.IsInContact)
            {
                bool _isPointerValid = true;
                PointerPoint _pointerPosition = null;
                try
                {
                    // GetCurrentPoint throws once the pointer id is no longer valid, and that case
                    // is treated as a released pointer.
                    _pointerPosition = PointerPoint.GetCurrentPoint(_dragInfoArgs.Pointer.PointerId);
                }
                catch
                {
                    _isPointerValid = false;
                }
                if (_isPointerValid)
                {
                    var pt = _grid.C1TransformToVisual(null).Inverse.Transform(_pointerPosition.Position);
                    HitTestInfo ht = _grid.HitTest(pt);

                    // The drag starts only when the pointer is still over the same row and column
                    // as at press time; a pointer that moved off the cell during the delay cancels
                    // it.
                    if (_dragInfoArgs.HitTestInfo.Row.Equals(ht.Row) && _dragInfoArgs.HitTestInfo.Column.Equals(ht.Column))
                    {
                        _htDragColumnRowHeaderStarted = _dragInfoArgs.HitTestInfo;
                        _isRowColumnHeaderPressed = true;
                        // Capturing on the grid keeps pointer moves arriving while the header is
                        // dragged outside its cell.
                        _grid.CapturePointer(_dragInfoArgs.Pointer);
                        ApplyDragEffect();
                        if (_dragInfoArgs.DragSource is FrameworkElement element &&
                            _htDragColumnRowHeaderStarted.CellType == CellType.ColumnHeader)
                        {
                            // Grid manipulation is turned off for a column header drag and
                            // restored in OnPointerReleased.
                            _origionManuplationMoade = _grid.ManipulationMode;
                            //if grid's translate and rotate manipulations are opened, frameworkelement manipulationDelta event can not fired while dragging.
                            _grid.ManipulationMode = ManipulationModes.None;

                            // The snapshot is taken from the Border that encloses the pressed
                            // header content.
                            var parent = element.GetParentOfType(typeof(Border));
                            if (parent != null)
                            {
                                CreateElementShadow(parent as UIElement);
                            }
                        }
                    }
                }
            }

            _dragInfoArgs = null;
            _tmDrag.Stop();
        }

        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            // Taps go through HandleClick as clicks, which sorts, selects all, selects on touch
            // and raises the grid's click.
            _isScrolling = false;

            HandleClick(e.OriginalEventArgs, true);

            var ht = _grid.HitTest(e.OriginalEventArgs);
            // Header rows and detail rows keep their focus unchanged after the tap.
            if (ht.Row == -1)
            {
                return;
            }

            // ignore taps on detail rows
            if (ht.CellType == CellType.Cell && _grid.Rows[ht.Row] is DetailRow)
            {
                return;
            }

            //If the click is not on editor, Set focus on the grid
            var pt = e.GetPosition(null);
            // Same focus rule as on press: the grid takes focus unless the tap is on the active
            // editor.
            if (!_grid.ContainsFocus() || (_grid.ActiveEditor == null || !_grid.HitTestProjectionWorkaround(pt).Contains(_grid.ActiveEditor)))
            {
                _grid.SetFocus();
            }
        }

        /// <summary>
        /// Double taps either auto-size (see HandleDoubleClick) or reach the grid's handlers;
        /// marking them handled stops them from going further.
        /// </summary>
        private void OnDoubleTapped(object sender, C1TappedEventArgs e)
        {
            HandleDoubleClick(e);
            ((GaldaZoEventArgs)e).Handled = true;
        }

        private void OnPointerMoved(
            object sender,
            PointerRoutedEventArgs e)
        {
            HitTestInfo ht = null;
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                // drag row or column header
                if (_isRowColumnHeaderPressed && e.Pointer.IsInContact)
                {
                    var dragtarget = _htDragColumnRowHeaderStarted.Panel.HitTest(e);
                    if (dragtarget.CellRange.IsValid && !AllowDragRow(dragtarget) && _htDragColumnRowHeaderStarted.CellType == CellType.RowHeader)
                    {
                        return;
                    }
                    // Passing true cancels the scroll viewer's direct manipulation so the grid
                    // does not pan while the header is dragged.
                    DragDelta(e, _htDragColumnRowHeaderStarted, true);
                    return;
                }
            }
            {
                // get hit element
                if (ht == null)
                {
                    ht = _grid.HitTest(e);
                }

                // handle move if mouse is OUT
                if (!e.Pointer.IsInContact)
                {
                    // Hovering with no button down updates only the cursor and leaves _cellResize
                    // as it was.
                    HandleMove(ht, false);
                }

                // don't mess with cursors if we are scrolling
                if (_isScrolling)
                {
                    return;
                }

                // not in middle of dragging?
                if (_htDragStarted == null || _htDragStarted.Panel == null)
                {
                    if (ht == null)
                    {
                        ht = _grid.HitTest(e);
                    }
                    HandleMove(ht);
                }
            }
        }

        private void OnKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // detect escape
            if (e.Key == VirtualKey.Escape)
            {
                // Escape during an active drag with a move recorded puts back the size saved when
                // the resize started.
                if (_htMove != null && _htDragStarted != null)
                {
                    CancelDrag(_htDragStarted);
                }

                ResetMouseState(null, ref _htDragStarted);
            }
        }
        private void OnDragTimerTick(object sender, EventArgs e)
        {
            // Repeats the last drag only while the pointer was last outside every panel, using its
            // stored event args, so drags can continue while the pointer is outside the panels.
            if (_htMove != null && _htMove.Panel == null)
            {
                HandleDrag(_htMove.MouseEventArgs, _htDragStarted, _htMove);
            }
        }
        /// <summary>
        /// Each adorner attached here needs a matching DetachAdornerEvent call with the same
        /// Ellipse to remove its handlers.
        /// </summary>
        internal void AttachAdornerEvents(Ellipse adorner)
        {
            adorner.PointerPressed += Adorner_PointerPressed;
            adorner.PointerMoved += Adorner_PointerMoved;
            adorner.PointerReleased += Adorner_PointerReleased;
            adorner.PointerCaptureLost += Adorner_PointerCaptureLost;
        }

        internal void DetachAdornerEvent(Ellipse adorner)
        {
            adorner.PointerPressed -= Adorner_PointerPressed;
            adorner.PointerMoved -= Adorner_PointerMoved;
            adorner.PointerReleased -= Adorner_PointerReleased;
            adorner.PointerCaptureLost -= Adorner_PointerCaptureLost;
        }

        /// <summary>
        /// Builds a horizontal strip standing in for one row: a clone of the header element, then
        /// clones of its frozen-column cells, then of the visible columns from the view's left
        /// column up to, not including, its right one. The strip is placed in _imageHelper inside
        /// the adorner layer and arranged at the grid's size so CreateElementShadow can render it.
        /// </summary>
        UIElement GetRowEffectElement(UIElement element, int startRowIndex)
        {
            var start = _grid.ViewRange.LeftColumn;
            var end = _grid.ViewRange.RightColumn;
            var index = startRowIndex;

            var stkPanel = new StackPanel() { Orientation = Orientation.Horizontal, Background = _grid.Background };
            UIElement newObj = DeepClone(element);
            stkPanel.Children.Add(newObj);

            FrameworkElement fc;
            // Cell elements are read from the panel that GetGridPanel picks for each cell, at
            // column i + 1 and, for rows inside the frozen area, at row index + 1.
            var currentIndex = index < _grid.FrozenRows ? index + 1 : index;

            for (int i = 0; i < _grid.FrozenColumns; i++)
            {
                var cr = new CellRange(index, i);
                fc = _grid.GetGridPanel(cr).GetCellElement(new CellRange(currentIndex, i + 1));
                if (fc != null)
                {
                    var fcNewObject = DeepClone(fc);
                    stkPanel.Children.Add(fcNewObject);
                }
            }

            for (int i = start; i < end; i++)
            {
                var cr = new CellRange(index, i);
                fc = _grid.GetGridPanel(cr).GetCellElement(new CellRange(currentIndex, i + 1));
                if (fc != null)
                {
                    var fcNewObject = DeepClone(fc);
                    stkPanel.Children.Add(fcNewObject);
                }
            }

            // The helper canvas is added to the adorner layer only once; later strips are appended
            // to it.
            if (!_grid.AdornerLayer.Children.Contains(_imageHelper))
            {
                _grid.AdornerLayer.Children.Add(_imageHelper);
            }

            _imageHelper.Children.Add(stkPanel);
            // Arranging gives the strip a layout size before it is rendered to a bitmap.
            stkPanel.Arrange(new Rect(0, 0, _grid.ActualWidth, _grid.ActualHeight));

            return stkPanel;
        }

        // Create a clone by copying the element's properties and children
        private T DeepClone<T>(T source) where T : UIElement
        {
            // Creates a new instance of the runtime type; a type with no public parameterless
            // constructor makes Activator throw. Properties are copied first and children second.
            var type = source.GetType();
            var result = Activator.CreateInstance(type) as T;

            CopyProperties(source, result, type);
            DeepCopyChildren(source, result);

            return result;
        }

        // more expensive but no need for parent copy
        private void DeepCopyChildren<T>(T source, T result) where T : UIElement
        {
            // For a Border, CopyProperties has already given the result a cloned Child through its
            // UIElement branch; that child is cloned again and put in its place. Panels expose
            // Children with no setter, so their children are cloned and added here one by one.
            var border = source as Border;
            if (border != null)
            {
                if (result is Border rb && rb.Child != null)
                {
                    var child = DeepClone(rb.Child);
                    rb.Child = child;
                }
            }

            var sourcePanel = source as Panel;
            if (sourcePanel != null)
            {
                if (result is Panel resultPanel)
                {
                    foreach (UIElement child in sourcePanel.Children)
                    {
                        var newChild = DeepClone(child);
                        resultPanel.Children.Add(newChild);
                    }
                }
            }
        }

        private void CopyProperties<T>(T source, T result, Type type) where T : UIElement
        {
            // Copies each readable and writable runtime property except Name and Resources.
            // UIElement values are cloned recursively instead of shared, because a XAML element
            // can have only one parent; other values are assigned as they are, and setters that
            // throw are skipped.
            foreach (var property in type.GetRuntimeProperties())
            {
                if (property.Name != "Name" && property.Name != "Resources" && property.CanWrite && property.CanRead)
                {
                    var sourceValue = property.GetValue(source);
                    var uie = sourceValue as UIElement;
                    if (uie != null)
                    {
                        var sourceChild = DeepClone(uie);
                        property.SetValue(result, sourceChild);
                    }
                    else
                    {
                        try
                        {
                            property.SetValue(result, sourceValue);
                        }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an animation on the grid's first render transform in a TransformGroup; path names
        /// the transform and property, for example ScaleTransform.ScaleX, so the group needs to be
        /// in place before the storyboard starts.
        /// </summary>
        DoubleAnimation GetAnimation(string path, double animationTo, double duration)
        {
            var animation = new DoubleAnimation();
            animation.To = animationTo;
            animation.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
            Storyboard.SetTarget(animation, _grid);
            Storyboard.SetTargetProperty(animation, $"(UIElement.RenderTransform).(TransformGroup.Children)[0].({path})");
            return animation;
        }
        private void ApplyDragEffect()
        {
            // Shrinks the grid to 98% over 150 ms and dims it to 0.9 opacity to show a header
            // drag. For a 400×300 grid the scale center is (200, 150), so it shrinks toward its
            // middle.
            var storyboard = new Storyboard();
            var scaleXAnimation = GetAnimation("ScaleTransform.ScaleX", 0.98, 150);
            var scaleYAnimation = GetAnimation("ScaleTransform.ScaleY", 0.98, 150);
            storyboard.Children.Add(scaleXAnimation);
            storyboard.Children.Add(scaleYAnimation);

            // The TransformGroup with its ScaleTransform at index 0 is what GetAnimation's
            // property path expects.
            var transGroup = new TransformGroup();
            var childTransGroup = transGroup.Children;
            var scaleTrans = new ScaleTransform() { CenterX = _grid.ActualWidth / 2, CenterY = _grid.ActualHeight / 2 };
            childTransGroup.Add(scaleTrans);
            _grid.RenderTransform = transGroup;
            _grid.Opacity = DRAGANIMATIONOPACITY;
            storyboard.Begin();
        }

        /// <summary>
        /// Removes the scale transform and puts back the saved opacity.
        /// </summary>
        private void CancelDragEffect()
        {
            _grid.RenderTransform = null;
            _grid.Opacity = _initialOpacity;
        }

        /// <summary>
        /// Renders element into a bitmap asynchronously and shows it through _shadowImage. An
        /// ArgumentException during rendering is swallowed and the bitmap is used as it is. The
        /// image stays collapsed until DragDelta positions it and makes it visible.
        /// </summary>
        private async void CreateElementShadow(UIElement element, bool needDestory = false)
        {
            var bmp = new RenderTargetBitmap();
            try
            {
                await bmp.RenderAsync(element);
            }
            catch (ArgumentException) { } // for weired heights

            if (needDestory)
            {
                element = null;
            }

            // Clearing the source first makes the image pick up the new bitmap even if the same
            // instance was set before.
            _shadowImage.Source = null;
            _shadowImage.Source = bmp;
            _shadowImage.Visibility = Visibility.Collapsed;
            // The shadow is given a ZIndex of 5, above the drag indicator rectangles at 1.
            _shadowImage.SetValue(Canvas.ZIndexProperty, 5);
        }

        private void OnPointerReleased(
            object sender,
            PointerRoutedEventArgs e)
        {
            // Releasing ends any scrollbar interaction.
            _isScrolling = false;

            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
            {
                _isPressed = false;
                // Ends a mouse header drag: restores the grid manipulation mode, removes the
                // shrink effect, applies the reorder if an insertion bar exists, then clears
                // state.
                if (_isRowColumnHeaderPressed)
                {
                    _grid.ManipulationMode = _origionManuplationMoade;
                    _isRowColumnHeaderPressed = false;
                    CancelDragEffect();
                    if (_htDragColumnRowHeaderStarted != null && _rcInsert != null && _htDragColumnRowHeaderStarted.CellType != CellType.None)
                    {
                        HandleRowColDrag(_htDragColumnRowHeaderStarted);
                    }
                    // false keeps the drag helper's timer and Complete call out of it, since this
                    // path never went through the drag helper.
                    ResetMouseState(null, ref _htDragColumnRowHeaderStarted, false);
                    _grid.UpdateAdornerLocation();
                    _grid.ShowAdorners();
                }
                // Releases the capture taken in _tmDrag_Tick; this also runs after an ordinary
                // mouse release.
                _grid.ReleasePointerCapture(e.Pointer);
            }
        }

        private void SetCursor(CoreCursorType c)
        {
            // The cursor is set on the current thread's CoreWindow, so it covers the whole window,
            // not just the grid.
            CoreWindow.GetForCurrentThread().PointerCursor = new CoreCursor(c, 0);
        }

        /// <summary>
        /// Hit-tests the current point and forwards it to HandleDrag. Without frozen cells the
        /// source panel is hit-tested alone; with frozen cells the whole grid is, because the
        /// target may lie in another panel.
        /// </summary>
        private void DragDelta(RoutedEventArgs args, HitTestInfo dragSource, bool cancelDirectManipulations = false)
        {
            if (dragSource != null && dragSource.Panel != null)
            {
                if (!_grid.HasFrozen)
                {
                    _htMove = dragSource.Panel.HitTest(args);
                }
                else
                {
                    _htMove = _grid.HitTest(args);
                }

                // The shadow follows the pointer 16 px to its right, but only for pointer events,
                // outside a column resize, over a panel, and after CreateDragRects has started a
                // reorder.
                if (args as PointerRoutedEventArgs is { } ptArgs && _cellResize.Column < 0 && _htMove.Panel != null && _startDragging)
                {
                    _htMove.Panel.AddAdorner(_shadowImage);
                    var p = ptArgs.GetCurrentPoint(_htMove.Panel);
                    Canvas.SetTop(_shadowImage, p.Position.Y);
                    Canvas.SetLeft(_shadowImage, p.Position.X + 16);
                    _shadowImage.Visibility = Visibility.Visible;
                }

                // Cancelling direct manipulation keeps the scroll viewer from panning while the
                // header is dragged.
                if (cancelDirectManipulations)
                {
                    _grid.ScrollViewer.CancelDirectManipulations();
                }
                HandleDrag(args, dragSource, _htMove);
            }
        }

        private void CancelDrag(HitTestInfo htDown)
        {
            // Puts back the width or height saved in _szCell when the resize began and raises the
            // resizing event so listeners see the restored size.
            if (htDown != null && htDown.CellType != CellType.None)
            {
                if (_cellResize.Column > -1)
                {
                    htDown.Panel.Columns[_cellResize.Column].Width = new GridLength(_szCell.Width);
                    _grid.OnResizingColumn(new CellRangeEventArgs(htDown.Panel, _cellResize));
                }
                else if (_cellResize.Row > -1)
                {
                    htDown.Panel.Rows[_cellResize.Row].Height = _szCell.Height;
                    _grid.OnResizingRow(new CellRangeEventArgs(htDown.Panel, _cellResize));
                }
            }
        }

        /// <summary>
        /// The htMove argument is replaced at once by a new hit test on the source panel. The
        /// checks run in a fixed order: column resize, row resize, frozen column, frozen row,
        /// column reorder, row reorder, and selection as the last case; the first one that applies
        /// handles the move.
        /// </summary>
        private void HandleDrag(RoutedEventArgs e, HitTestInfo htDown, HitTestInfo htMove)
        {
            htMove = htDown.Panel.HitTest(e);
            if (htMove != null && htDown != null && htDown.CellType != CellType.None)
            {
                HitTestInfo htManip = htMove;
                var cellType = htManip.CellType;
                // Offset of the pointer from the press point within the source panel; resizes add
                // it to the saved size and reorders compare it with MOUSE_THRESHOLD.
                var pt = GetMouseDelta(htDown, e);
                var rng = htManip.CellRange;
                bool isTouchMode = false;
                // This flag is true only for mouse pointer events or mouse manipulation events; it
                // decides whether the column-resize branch checks the selection and is passed on
                // to CreateDragRects and HandleSelection.
                if (e as PointerRoutedEventArgs is { } pe && pe.Pointer.PointerDeviceType == PointerDeviceType.Mouse)
                {
                    isTouchMode = true;

                    if (cellType == CellType.RowHeader)
                    {
                        if (htManip.CellRange.IsValid && AllowDragRow(htManip))
                        {
                            if (htManip.CellRange.Row > -1 && htManip.CellRange.Row2 > -1 && !htManip.CellRange.IsValid)
                            {
                                rng = new CellRange(htManip.CellRange.Row, 0, htManip.CellRange.Row2, 0);
                            }
                        }
                    }
                }
                if (e as ManipulationDeltaRoutedEventArgs is { } me && me.PointerDeviceType == PointerDeviceType.Mouse)
                {
                    isTouchMode = true;
                }

                // check for resizing
                if (_cellResize.Column > -1)
                {
                    // resize column on non-touch mode, touche mode resizing only if column has a selection
                    if ((_grid.Selection.Column == _cellResize.Column && (_grid.Selection.TopRow != -1 || _grid.Selection.BottomRow != -1) && isTouchMode) || !isTouchMode)
                    {
                        // Listeners can cancel the resizing event, and then this move leaves the
                        // width alone.
                        var cre = new CellRangeEventArgs(htDown.Panel, _cellResize);
                        _grid.OnResizingColumn(cre);

                        if (cre.Cancel)
                        {
                            return;
                        }

                        // Adds the horizontal offset to the saved width: a 100 px column dragged
                        // by -30 becomes 70 px. Dragged by -95 it would be 5 px, below
                        // MinColumnWidth, so the move is ignored and the column keeps its last
                        // width.
                        var width = (int)Math.Max(0, _szCell.Width + pt.X);

                        var isValid = true;

                        if (width < MinColumnWidth)
                        {
                            isValid = false;
                        }

                        if (!isValid)
                        {
                            return;
                        }

                        // Indices past the panel's own columns address its ExtraColumns; the
                        // column header panel's matching column gets the same width so headers and
                        // cells stay aligned.
                        if (_cellResize.Column >= htDown.Panel.Columns.Count)
                        {
                            htDown.Panel.ExtraColumns[_cellResize.Column - htManip.Panel.Columns.Count].Width = new GridLength(width);
                            _grid.ColumnHeaders.Columns[_cellResize.Column - htDown.Panel.Columns.Count].Width = new GridLength(width);
                        }
                        else
                        {
                            htDown.Panel.Columns[_cellResize.Column].Width = new GridLength(width);
                        }
                        // The grid recomputes its visible range after every size change so cells
                        // fill the new layout.
                        _grid.UpdateViewRange();
                        return;
                    }
                }
                // Row resizing has no minimum; the height is clamped only at 0. Indices past the
                // panel's rows address ExtraRows, and the row header panel is updated to match.
                if (_cellResize.Row > -1)
                {
                    var cre = new CellRangeEventArgs(htDown.Panel, _cellResize);
                    _grid.OnResizingRow(cre);

                    if (!cre.Cancel)
                    {
                        var height = (int)Math.Max(0, _szCell.Height + pt.Y);
                        if (_cellResize.Row >= htDown.Panel.Rows.Count)
                        {
                            htDown.Panel.ExtraRows[_cellResize.Row - htManip.Panel.Rows.Count].Height = height;
                            _grid.RowHeaders.Rows[_cellResize.Row - htManip.Panel.Rows.Count].Height = height;
                        }
                        else
                        {
                            htDown.Panel.Rows[_cellResize.Row].Height = height;
                        }
                        _grid.UpdateViewRange();
                    }
                }
                else
                {
                    // check for freezing
                    if (_cellFreeze.Column > -1)
                    {
                        // Moving the frozen column boundary raises a cancellable event first;
                        // SizeWestEast is shown while it is allowed.
                        var cre = new CellRangeEventArgs(htDown.Panel, _cellFreeze);
                        _grid.OnDraggingFrozenColumn(cre);

                        if (!cre.Cancel)
                        {
                            SetCursor(CoreCursorType.SizeWestEast);
                            // A pointer left of every column, or on a cell with no left edge,
                            // unfreezes all columns.
                            if (htManip.Column < 0 || htManip.RectInternal.Left == double.NegativeInfinity)
                            {
                                _grid.FrozenColumns = 0;
                            }
                            else if (htManip.Column >= _grid.FrozenColumns)
                            {

                                // Past the frozen area, the boundary moves out once the pointer
                                // passes half the cell's width, or half of Left + Right for cells
                                // in frozen rows.
                                if (htManip.Row >= _grid.FrozenRows && htMove.Point.X >= Math.Abs(htManip.RectInternal.Left - htManip.RectInternal.Right) / 2
                                    || htManip.Row < _grid.FrozenRows && htMove.Point.X >= Math.Abs(htManip.RectInternal.Left + htManip.RectInternal.Right) / 2)
                                {
                                    // The new count includes the hovered column, clamped to the
                                    // panel's column count: with 2 frozen and the pointer past the
                                    // middle of column 3, FrozenColumns becomes 4 if the panel has
                                    // more than 4 columns, otherwise 3.
                                    _grid.FrozenColumns = htManip.Column + 1 < htManip.Panel.Columns.Count ? htManip.Column + 1 : htManip.Column;
                                }
                            }
                            else if (htManip.Column < _grid.FrozenColumns)
                            {

                                // Inside the frozen area the boundary shrinks to the hovered
                                // column when the pointer is close enough to that column's width.
                                if (Math.Abs(htMove.Point.X - _grid.Columns[htManip.Column].ActualWidth) <=
                                    Math.Abs(htManip.RectInternal.Left + htManip.RectInternal.Right) / 2)
                                {
                                    _grid.FrozenColumns = htManip.Column > 0 ? htManip.Column : 0;
                                }
                            }

                            _grid.UpdateViewRange();
                        }
                    }
                    else if (_cellFreeze.Row > -1)
                    {
                        // Moving the frozen row boundary follows the same rules as columns, with
                        // Y, Top and Bottom in place of X, Left and Right.
                        CellRangeEventArgs cre = new CellRangeEventArgs(htDown.Panel, _cellFreeze);
                        _grid.OnDraggingFrozenRow(cre);

                        if (!cre.Cancel)
                        {
                            SetCursor(CoreCursorType.SizeNorthSouth);
                            if (htManip.Row < 0 || htManip.RectInternal.Top == double.NegativeInfinity)
                            {
                                _grid.FrozenRows = 0;
                            }
                            else if (htManip.Row >= _grid.FrozenRows)
                            {
                                if (htManip.Column >= _grid.FrozenColumns && htMove.Point.Y >= Math.Abs(htManip.RectInternal.Top - htManip.RectInternal.Bottom) / 2
                                    || htManip.Column < _grid.FrozenColumns && htMove.Point.Y >= Math.Abs(htManip.RectInternal.Top + htManip.RectInternal.Bottom) / 2)
                                {
                                    _grid.FrozenRows = htManip.Row + 1 < htManip.Panel.Rows.Count ? htManip.Row + 1 : htManip.Row;
                                }
                            }
                            else if (htManip.Row < _grid.FrozenRows)
                            {
                                if (Math.Abs(htMove.Point.Y - _grid.Rows[htManip.Row].ActualHeight) <=
                                    Math.Abs(htManip.RectInternal.Top + htManip.RectInternal.Bottom) / 2)
                                {
                                    _grid.FrozenRows = htManip.Row > 0 ? htManip.Row : 0;
                                }
                            }
                            _grid.UpdateViewRange();
                        }
                    }
                    else
                    {
                        // check for column dragging
                        if (cellType == CellType.ColumnHeader)
                        {
                            // Column reorder: the insertion bar is created once the pointer has
                            // moved more than MOUSE_THRESHOLD pixels horizontally while still over
                            // the pressed column, unless listeners cancel the dragging event.
                            if (htManip.CellRange.IsValid && AllowDragColumn(htManip) && _cellResize.Column < 0)
                            {
                                if (_rcInsert == null && Math.Abs(pt.X) > MOUSE_THRESHOLD)
                                {
                                    // drag column operation
                                    if (htManip.Column == htDown.Column)
                                    {
                                        CellRangeEventArgs cre = new CellRangeEventArgs(htDown.Panel, htDown.CellRange);
                                        _grid.OnDraggingColumn(cre);

                                        if (!cre.Cancel)
                                        {
                                            // Create indicator
                                            CreateDragRects(htManip.CellRange, htDown, isTouchMode);
                                            SetCursor(CoreCursorType.Hand);
                                        }
                                    }
                                }

                                // Once the indicators exist every move updates the drop position;
                                // the return keeps column header drags out of selection.
                                if (_rcInsert != null)
                                {
                                    UpdateDragTargetCell(e, htDown);
                                }
                                return;
                            }
                        }

                        // Row reorder works like column reorder, with vertical offset, plus a
                        // snapshot of the whole row as the shadow.
                        if (cellType == CellType.RowHeader && rng.IsValid && AllowDragRow(htManip))
                        {
                            if (_rcInsert == null && Math.Abs(pt.Y) > MOUSE_THRESHOLD)
                            {
                                if (htManip.Row == htDown.Row)
                                {
                                    var cre = new CellRangeEventArgs(htDown.Panel, htDown.CellRange);
                                    _grid.OnDraggingRow(cre);

                                    if (!cre.Cancel)
                                    {
                                        // Create indicator
                                        CreateDragRects(rng, htDown, isTouchMode);
                                        var element = htDown.Panel.GetCellElement(new CellRange(htDown.Row, 0));
                                        // The row snapshot is built only if no shadow bitmap
                                        // exists yet, so one drag renders it once.
                                        if (element != null && _shadowImage.Source == null)
                                        {
                                            var row = GetRowEffectElement(element, htDown.Row);
                                            CreateElementShadow(row, true);
                                        }
                                        SetCursor(CoreCursorType.Hand);
                                    }
                                }
                            }

                            if (_rcInsert != null)
                            {
                                UpdateDragTargetCell(e, htDown);
                            }
                        }

                        // neither, handle mouse as selection
                        else if (_rcInsert == null && _cellResize.Column < 0)
                        {
                            // Selection is extended only when no reorder and no column resize is
                            // under way, and only over cells or row headers.
                            if (cellType == CellType.Cell || cellType == CellType.RowHeader)
                            {
                                HandleSelection(true, false, htDown, htMove, isTouchMode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects from htDown to htMove. With extend true the selection's current Row2 and Column2
        /// stay fixed and the active corner moves to the pointer; otherwise the pointer cell alone
        /// is selected. Nothing happens if the press row is negative (a column header).
        /// </summary>
        private void HandleSelection(bool extend, bool starting, HitTestInfo htDown, HitTestInfo htMove, bool isTouchMode = false)
        {
            var sel = _grid.Selection;
            var ct = htMove.CellType;
            // Header hits report -1; clamping keeps the selection on row or column 0.
            var mouseRow = Math.Max(htMove.Row, 0);
            var mouseCol = Math.Max(htMove.Column, 0);

            // extend or pretend to extend selection
            if (htDown.Row > -1)
            {
                // handle cell range on ListBox selection mode
                if (_grid.SelectionMode == SelectionMode.ListBox)
                {
                    // In ListBox mode a Ctrl press or the touch-mode flag starts a toggle drag:
                    // the current selected rows are copied and the new state is the opposite of
                    // the pressed row's state. Without either, _lbSelRows stays null and the
                    // normal path below runs.
                    if (starting)
                    {
                        _lbSelRows = null;

                        if (Kbd.IsControlPressed() || isTouchMode)
                        {
                            _lbSelState = !_grid.Rows[mouseRow].Selected;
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

                    // Rows between the press row and the pointer get the toggle state and every
                    // other row goes back to its copied state. Example: rows 1 and 7 selected,
                    // Ctrl-press on unselected row 3 and drag to row 5: rows 3 to 5 become
                    // selected, 1 and 7 stay selected, the rest stay clear.
                    if (_lbSelRows != null)
                    {
                        var min = Math.Min(mouseRow, htDown.Row);
                        var max = Math.Max(mouseRow, htDown.Row);
                        for (int i = 0; i < _grid.Rows.Count; i++)
                        {
                            _grid.Rows[i].Selected = i >= min && i <= max ? _lbSelState : _lbSelRows.ContainsKey(i);
                        }

                        return;
                    }
                }

                // A row header selects whole rows, from column 0 to the last column.
                if (ct == CellType.RowHeader)
                {
                    var lastCol = _grid.Columns.Count - 1;
                    if (extend)
                    {
                        _grid.Select(mouseRow, 0, sel.Row2, lastCol, true);
                    }
                    else
                    {
                        _grid.Select(mouseRow, 0, mouseRow, lastCol, true);
                    }
                }
                else if (htDown.Column > -1)
                {
                    if (extend)
                    {
                        _grid.Select(mouseRow, mouseCol, sel.Row2, sel.Column2, true);
                    }
                    else
                    {
                        _grid.Select(mouseRow, mouseCol);
                    }
                }
                // The previous and new active columns are passed so the resize area can follow the
                // selection.
                _grid.UpdateResizeArea(sel.Column, _grid.Selection.Column, isTouchMode);
            }
        }

        /// <summary>
        /// Returns how far the pointer has moved from the press point, both in the source panel's
        /// coordinates: pressed at (50, 10) and now at (80, 4) gives (30, -6).
        /// </summary>
        private Point GetMouseDelta(
            HitTestInfo htDown, RoutedEventArgs e)
        {
            // get mouse location relative to where mouse went down
            var ptDown = htDown.Point;
            var pt = e.GetPosition(htDown.Panel);
            return new Point(pt.X - ptDown.X, pt.Y - ptDown.Y);
        }

        /// <summary>
        /// Used on press (isClick false) and on tap (isClick true). It hit-tests the point, stores
        /// the resize and freeze candidates for later drag steps, and then, by cell type, scrolls
        /// to a frozen boundary, selects, sorts or selects all. Only taps raise the grid's click.
        /// </summary>
        private void HandleClick(RoutedEventArgs e, bool isClick)
        {
            // Presses on the selection adorners are left to their own handlers.
            if (e.OriginalSource == _grid.BottomAdorner || e.OriginalSource == _grid.TopAdorner)
            {
                return;
            }

            // get element being clicked
            var ht = _grid.HitTest(e);
            var touchMode = GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Touch;

            // handle cells freeze/resize or new selection
            _cellResize = GetResizeCell(ht);
            // The freeze candidate is stored on every press and tap, and later drag moves act on
            // it.
            _cellFreeze = GetFreezeCell(ht);

            switch (ht.CellType)
            {
                case CellType.Cell:
                    // On a press, or on a mouse tap, at a frozen boundary, the view scrolls back
                    // to 0 on that axis so the boundary is visible, and no selection is made.
                    if (_cellFreeze.Row != -1 || _cellFreeze.Column != -1)
                    {
                        if (!isClick || touchMode == false)
                        {
                            // scroll the freeze row or column into view
                            Point scroll = _grid.ScrollPosition;
                            if (_cellFreeze.Row != -1)
                            {
                                scroll.Y = 0;
                            }
                            else if (_cellFreeze.Column != -1)
                            {
                                scroll.X = 0;
                            }
                            _grid.ScrollPosition = scroll;
                            break;
                        }
                    }
                    // When freezing is off, a tap on row 0 makes no selection.
                    if (isClick && _grid.AllowFreezing == AllowFreezing.None && ht.Row == 0)
                    {
                        break;
                    }
                    goto case CellType.RowHeader;

                case CellType.RowHeader:
                    // The break here decides who selects. Mouse press: selects, unless on a row
                    // header with a row edge under it. Touch press: skipped. Mouse tap: skipped,
                    // since the press already selected. Touch tap: selects.
                    if ((isClick == false || touchMode == false) && (isClick || touchMode || ht.CellType != CellType.Cell && _cellResize.Row != -1))
                    {
                        break;
                    }

                    // for touch, show adorner for selection
                    if (touchMode)
                    {
                        // Touch selections show the corner adorners for extending the selection;
                        // mouse selections hide them.
                        _grid.ApplyAdorner = true;
                    }
                    else
                    {
                        _grid.ApplyAdorner = false;
                    }

                    HandleSelection(Kbd.IsShiftPressed(), true, ht, ht, touchMode);
                    break;

                // A tap on a column header sorts unless it is on a resize edge; a mouse tap also
                // hides the adorners.
                case CellType.ColumnHeader:
                    // sort on header click
                    if (isClick && ht.Column > -1 && _cellResize.Column == -1)
                    {
                        HandleSort(ht);
                    }
                    if (touchMode == false)
                    {
                        _grid.ApplyAdorner = false;
                    }
                    break;

                case CellType.TopLeft:
                    // A tap on the top-left corner selects the whole grid; touch shows and places
                    // the adorners.
                    if (isClick)
                    {
                        _grid.SelectAll();

                        if (touchMode == true)
                        {
                            _grid.ApplyAdorner = true;
                            _grid.UpdateAdornerLocation();
                        }
                        else
                        {
                            _grid.ApplyAdorner = false;
                        }
                    }
                    break;
            }

            if (isClick)
            {
                _grid.OnClick(e);
            }
        }

        private void HandleDoubleClick(C1TappedEventArgs e)
        {
            // The grid's double-click handlers run first and can set Handled to stop the
            // auto-sizing below.
            _grid.OnDoubleClick(e.OriginalEventArgs);
            if (!e.Handled)
            {
                var ht = _grid.HitTest(e.OriginalEventArgs);
                if (ht == null || ht.Panel == null)
                    return;

                // Auto-sizing uses the resize candidate, so it happens only on a header edge, not
                // anywhere in the header.
                _cellResize = GetResizeCell(ht);
                CellRange rng = _cellResize;
                var cre = new CellRangeEventArgs(ht.Panel, rng);

                // auto-resize on double-click
                if (ht.CellType == CellType.ColumnHeader && rng.Column > -1)
                {
                    _grid.AutoSizeColumn(rng.Column, AUTOSIZE_EXTRA);
                    _grid.OnResizedColumn(cre);

                    // The auto-sized column's neighbors in a full-column selection are auto-sized
                    // too.
                    ResizeSelectedColumns(true);
                    e.Handled = true;
                }
                else if (ht.CellType == CellType.RowHeader && rng.Row > -1)
                {
                    _grid.AutoSizeRow(rng.Row, AUTOSIZE_EXTRA);
                    _grid.OnResizedRow(cre);

                    ResizeSelectedRows(true);
                    e.Handled = true;
                }
                else if (ht.CellType == CellType.TopLeft)
                {
                    // On the top-left corner a fixed row and a fixed column can both be auto-sized
                    // if both edges are under the point; layout and the view range are refreshed
                    // after each.
                    if (rng.Row > -1)
                    {
                        _grid.AutoSizeFixedRow(rng.Row, AUTOSIZE_EXTRA);
                        _grid.OnResizedRow(cre);
                        _grid.UpdateLayout();
                        _grid.UpdateViewRange();
                        e.Handled = true;
                    }
                    if (rng.Column > -1)
                    {
                        _grid.AutoSizeFixedColumn(rng.Column, AUTOSIZE_EXTRA);
                        _grid.OnResizedColumn(cre);
                        _grid.UpdateLayout();
                        _grid.UpdateViewRange();
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the cursor for the hovered point, in priority order: row resize, column resize,
        /// frozen row edge, frozen column edge, otherwise the arrow. needSetCellResize false
        /// updates the cursor without arming a resize.
        /// </summary>
        private void HandleMove(HitTestInfo htMove, bool needSetCellResize = true)
        {
            // resize cells
            var rng = GetResizeCell(htMove);
            if (needSetCellResize)
            {
                _cellResize = rng;
            }

            // freeze cells
            var rngFrz = GetFreezeCell(htMove);
            SetCursor(
                rng.Row > -1 ? CoreCursorType.SizeNorthSouth :
                rng.Column > -1 ? CoreCursorType.SizeWestEast :
                rngFrz.Row > -1 ? CoreCursorType.SizeNorthSouth :
                rngFrz.Column > -1 ? CoreCursorType.SizeWestEast :
                 CoreCursorType.Arrow);
        }

        /// <summary>
        /// Moves the dragged row or column to the drop target and restores the selection.
        /// </summary>
        /// <param name="htDown">Original target position</param>
        private void HandleRowColDrag(HitTestInfo htDown)
        {
            // Any edit in progress is finished before rows or columns move under it.
            _grid.FinishEditing();
            if (htDown.CellType == CellType.ColumnHeader && _dragTarget.Column > -1)
            {
                var selRange = _grid.Selection;
                // The selection's end columns are kept as objects so that after the move their new
                // Index values can restore the same selected columns.
                var col = selRange.Column > -1 ? _grid.Columns[selRange.Column] : null;
                var col2 = selRange.Column2 > -1 ? _grid.Columns[selRange.Column2] : null;
                // The source index is the Grid.Column attached value that CreateDragRects put on
                // the insertion bar.
                int di = (int)_rcInsert.GetValue(Grid.ColumnProperty);
                // The target index counts the source as still present, so targets to its right
                // drop by one: moving column 2 to insertion point 5 puts it at index 4.
                int dst = _dragTarget.Column;
                if (dst > di)
                    dst--;

                // If the last move was outside every panel, nothing is moved and the drop is
                // ignored.
                if (_htMove.Panel == null)
                    return;

                // freeze column header
                if (!_grid.HasFrozen)
                {
                    // Without frozen cells a move in the source panel is enough.
                    htDown.Panel.Columns.MoveElement(di, dst);
                }
                else
                {
                    // With frozen cells, a column coming from or dropped on the top-left-type area
                    // also has to rearrange the ExtraColumns of the panels and of the row headers,
                    // so both regions list the columns in the new order.
                    if (htDown.CellTypeInternal == CellType.TopLeft)
                    {
                        if (_htMove.CellTypeInternal == CellType.TopLeft)
                        {
                            htDown.Panel.ExtraColumns.MoveElement(di, dst);
                            _htMove.Panel.RemoveExtraColumns(di, 0);
                            _htMove.Panel.RemoveExtraColumns(dst, 0);
                            _grid.RowHeaders.RemoveExtraColumns(di, 0);
                            _grid.RowHeaders.RemoveExtraColumns(dst, 0);
                        }
                        else
                        {
                            if (_htMove.Panel.Columns.Count > _grid.FrozenColumns)
                            {
                                var extraColumn = _htMove.Panel.Columns[_grid.FrozenColumns];
                                htDown.Panel.ExtraColumns.RemoveAt(di);
                                htDown.Panel.ExtraColumns.Add(extraColumn);
                                htDown.Panel.RemoveExtraColumns(di, _grid.FrozenColumns - di);
                                _grid.RowHeaders.RemoveExtraColumns(di, _grid.FrozenColumns - di);
                            }
                        }
                    }
                    else
                    {
                        if (_htMove.CellTypeInternal == CellType.TopLeft && dst != _grid.FrozenColumns)
                        {
                            var extraColumn = htDown.Panel.Columns[di];
                            _htMove.Panel.ExtraColumns.RemoveAt(_grid.FrozenColumns - 1);
                            _htMove.Panel.ExtraColumns.Insert(dst, extraColumn);
                            _htMove.Panel.RemoveExtraColumns(dst, _grid.FrozenColumns - dst);
                            _grid.RowHeaders.RemoveExtraColumns(dst, _grid.FrozenColumns - dst);
                        }
                    }
                    // With frozen cells the column header panel's columns are moved as well.
                    _grid.ColumnHeaders.Columns.MoveElement(di, dst);
                }

                // raise a drag column event
                // this object and drop event arguments
                _grid.OnDraggedColumn(
                    new CellRangeEventArgs(
                        htDown.Panel,
                        new CellRange(-1, dst)));

                // restore active and selected range
                if (col != null && col2 != null)
                {
                    // Selects the same columns again at their new positions; the row span is kept.
                    _grid.Select(selRange.Row, col.Index, selRange.Row2, col2.Index, false);
                }
            }
            else if (htDown.CellType == CellType.RowHeader && _dragTarget.Row > -1)
            {
                var selRange = _grid.Selection;
                var row = selRange.Row > -1 ? _grid.Rows[selRange.Row] : null;
                var row2 = selRange.Row2 > -1 ? _grid.Rows[selRange.Row2] : null;
                // The source index is the Grid.Row attached value that CreateDragRects put on the
                // insertion bar; the target is corrected for the removal the same way as for
                // columns.
                int di = (int)_rcInsert.GetValue(Grid.RowProperty);
                int dst = _dragTarget.Row;
                if (dst > di)
                    dst--;

                // With frozen rows, a row coming from or dropped on the top-left-type area also
                // rearranges the ExtraRows lists of the panels and the headers.
                if (htDown.CellTypeInternal == CellType.TopLeft)
                {
                    if (_htMove.CellTypeInternal == CellType.TopLeft)
                    {
                        htDown.Panel.ExtraRows.MoveElement(di, dst);
                        _htMove.Panel.RemoveExtraRows(di, 0);
                        _htMove.Panel.RemoveExtraRows(dst, 0);
                        _grid.ColumnHeaders.RemoveExtraRows(di, 0);
                        _grid.ColumnHeaders.RemoveExtraRows(dst, 0);
                    }
                    else
                    {
                        var row2Element = _htMove.Panel.Rows[_grid.FrozenRows];
                        htDown.Panel.ExtraRows.RemoveAt(di);
                        htDown.Panel.ExtraRows.Add(row2Element);
                        htDown.Panel.RemoveExtraRows(di, _grid.FrozenRows - di);
                        _grid.RowHeaders.RemoveExtraRows(di, _grid.FrozenRows - di);
                    }
                }
                else
                {
                    if (_htMove.CellTypeInternal == CellType.TopLeft && dst != _grid.FrozenRows)
                    {
                        var extraRow = htDown.Panel.Rows[di];
                        _htMove.Panel.ExtraRows.RemoveAt(_grid.FrozenRows - 1);
                        _htMove.Panel.ExtraRows.Insert(dst, extraRow);
                        _htMove.Panel.RemoveExtraRows(dst, _grid.FrozenRows - dst);
                        _grid.RowHeaders.RemoveExtraRows(dst, _grid.FrozenRows - dst);
                    }
                }
                _grid.RowHeaders.Rows.MoveElement(di, dst);

                // raise dragged row event
                _grid.OnDraggedRow(
                    new CellRangeEventArgs(
                        htDown.Panel,
                        new CellRange(dst, -1)));

                // When the whole grid was selected the end rows are read again at the same indices
                // after the move, so the selection still covers every row.
                if (selRange.LeftColumn == 0 && selRange.RightColumn == _grid.Columns.Count - 1
                    && selRange.TopRow == 0 && selRange.BottomRow == _grid.Rows.Count - 1)
                {
                    row = selRange.Row > -1 ? _grid.Rows[selRange.Row] : null;
                    row2 = selRange.Row2 > -1 ? _grid.Rows[selRange.Row2] : null;
                }

                // restore active and selected range
                if (row != null && row2 != null)
                {
                    // Selects the same rows again at their new positions; the column span is kept.
                    _grid.Select(row.Index, selRange.Column, row2.Index, selRange.Column2, false);
                }
            }
        }

        private void HandleSort(HitTestInfo htDown)
        {
            // AllowSortColumn commits pending edits and checks grid, column and collection-view
            // settings before anything changes.
            if (AllowSortColumn(htDown))
            {
                var cv = _grid.CollectionView as IC1CollectionView;
                var col = _grid.Columns[htDown.Column];
                ListSortDirection lsd = ListSortDirection.Ascending;
                var sds = cv.SortDescriptions;
                // Columns whose normalized sort name is empty are not sorted.
                var sort = _grid.GetNormalizedSortDescription(col.BoundPropertyName);

                if (!string.IsNullOrEmpty(sort))
                {
                    // An existing ascending sort on this property becomes descending; any other
                    // state, including an existing descending sort, becomes ascending.
                    foreach (SortDescription sd in sds)
                    {
                        if (sd.PropertyName == sort && sd.Direction == ListSortDirection.Ascending)
                        {   // toggle sort direction
                            lsd = ListSortDirection.Descending;
                            break;
                        }
                    }

                    // Listeners can cancel the sort through the sorting event.
                    var cre = new CellRangeEventArgs(htDown.Panel, htDown.CellRange);
                    _grid.OnSortingColumn(cre);

                    if (!cre.Cancel)
                    {
                        try
                        {
                            // DeferRefresh makes the clear and add cause one refresh. With Ctrl
                            // held the sort is only cleared, which removes all sorting. Exceptions
                            // are swallowed once the clear has happened.
                            using (cv.DeferRefresh())
                            {
                                sds.Clear();
                                if (!Kbd.IsControlPressed())
                                {
                                    sds.Add(new SortDescription(sort, lsd));
                                }
                            }
                        }
                        catch { } // clear at least

                        // raise sorted event
                        _grid.OnSortedColumn(cre);
                        // AllowSortColumn set _isSorting; it is cleared once the sorted event has
                        // been raised.
                        _grid._isSorting = false;
                    }
                }
                // The selection adorners are placed again because sorting moves rows under them.
                _grid.UpdateAdornerLocation();
            }
        }
        /// <summary>
        /// Clears a drag: removes the shadow from the adorner layer, removes the indicators if the
        /// drag had a panel, resets the resize and drop targets to Empty, and nulls both _htMove
        /// and the given drag-source field. With useDragHelper it also stops the scroll timer and
        /// completes the drag helper.
        /// </summary>
        private void ResetMouseState(RoutedEventArgs e, ref HitTestInfo dragSource, bool useDragHelper = true)
        {
            // Remove shadow
            _shadowImage.Source = null;
            _startDragging = false;
            // besides the adorner layer please remove it too, otherwise if you press on a row multiple times, the shadow thing will accumulate on top of each other and get darker and darker
            if (_grid.AdornerLayer.Children.Contains(_shadowImage))
            {
                // Removing the shadow from the layer stops each new press from adding another copy
                // on top of the last one.
                _grid.AdornerLayer.Children.Remove(_shadowImage);
                _shadowImage.Source = null;
            }

            // remove drag effect
            if (dragSource != null && dragSource.Panel != null)
            {
                if (_rcHighlight != null)
                {
                    _rcHighlight.RemoveFromParent();
                    _rcHighlight = null;
                }
                if (_rcInsert != null)
                {
                    _rcInsert.RemoveFromParent();
                    _rcInsert = null;
                }
            }

            // no more dragging
            _cellResize = _dragTarget = CellRange.Empty;
            // dragSource is passed by ref, so whichever field the caller passed (the drag-helper
            // start or the header-drag start) becomes null.
            _htMove = dragSource = null;
            if (useDragHelper)
            {
                _tmScroll.Stop();
                _dragHelper.Complete();
            }
            // reset the cursor only when there are no event args
            if (e == null)
            {
                // With event args, the cursor is left for the caller to set.
                SetCursor(CoreCursorType.Arrow);
            }
        }

        /// <summary>
        /// Finds the frozen boundary next to the point, if any, as a range with Row and/or Column
        /// set to the boundary index and -1 elsewhere. Only cells count, and freezing has to be
        /// allowed. A boundary counts only at the current frozen count, so the edge of the frozen
        /// area can be dragged but no other edge.
        /// </summary>
        private CellRange GetFreezeCell(HitTestInfo ht)
        {
            // get indices and keep track of differences
            int r = ht.RowInternal;
            int c = ht.ColumnInternal;
            var p = ht.Panel;

            // get rectangle to diplay freeze range
            Rect rc = ht.RectInternal; ;
            CellRange rng = CellRange.Empty;

            // retrieve threshold so TOUCH users can freeze rows and columns easily
            C1PointerDeviceType devType = GaldaZoEventArgs.GetPointerType(ht.MouseEventArgs);
            // Touch gets a 30 px tolerance instead of 3 px for hitting the boundary.
            int thres = (devType == C1PointerDeviceType.Mouse) ? 3 : RESIZE_TOUCH_THRESHOLD;

            // Comparing the panel's row and column counts with the grid's tells which region the
            // cell is in: both frozen axes, frozen columns only, frozen rows only, or neither.
            // Each region measures the boundary from a different cell edge.
            if (ht.CellType == CellType.Cell && _grid.AllowFreezing != AllowFreezing.None)
            {
                // frozen rows and columns
                if (p.Columns.Count != _grid.Columns.Count && p.Rows.Count != _grid.Rows.Count)
                {
                    // get freeze column (option 1)
                    if (Math.Abs(ht.Point.X - rc.Right) <= thres && c >= 0)
                    {
                        // Example: with 2 frozen columns, a point within 3 px of column 2's edge
                        // yields Column 2; next to column 3 it yields -1.
                        rng.Column = _grid.Columns[c].Visible && _grid.FrozenColumns == c ? c : -1;
                    }
                    // get freeze row (option 2)
                    if (Math.Abs(ht.Point.Y - rc.Bottom) <= thres && r >= 0)
                    {
                        rng.Row = _grid.Rows[r].Visible && _grid.FrozenRows == r ? r : -1;
                    }
                }
                else
                {
                    // freeze column only
                    if (p.Columns.Count != _grid.Columns.Count)
                    {
                        // In this region the boundary lies one column width past the cell, and it
                        // matches only when this column is the last frozen one; the result is the
                        // next column, or -1 if none.
                        if (Math.Abs(ht.Point.X - (rc.Right + _grid.Columns[c].ActualWidth)) <= thres && c >= 0 && c + 1 == _grid.FrozenColumns)
                        {
                            rng.Column = c + 1 < _grid.Columns.Count ? c + 1 : -1;
                        }
                        // get freeze row (option 2)
                        if (Math.Abs(ht.Point.Y - rc.Top) <= thres && r >= 0)
                        {
                            rng.Row = _grid.Rows[r].Visible && _grid.FrozenRows == r ? r : -1;
                        }
                    }
                    else if (p.Rows.Count != _grid.Rows.Count)
                    {
                        // get freeze column (option 1)
                        if (Math.Abs(ht.Point.X - rc.Left) <= thres && c >= 0)
                        {
                            rng.Column = _grid.Columns[c].Visible && _grid.FrozenColumns == c ? c : -1;
                        }
                        // get freeze row
                        if (Math.Abs(ht.Point.Y - (rc.Bottom + _grid.Rows[r].ActualHeight)) <= thres && r >= 0 && r + 1 == _grid.FrozenRows)
                        {
                            rng.Row = r + 1 < _grid.Rows.Count ? r + 1 : -1;
                        }
                    }
                    else
                    {
                        // get freeze column (option 1)
                        if (Math.Abs(ht.Point.X - rc.Left) <= thres && c >= 0)
                        {
                            rng.Column = _grid.Columns[c].Visible && _grid.FrozenColumns == c ? c : -1;
                        }
                        // get freeze row (option 2)
                        if (Math.Abs(ht.Point.Y - rc.Top) <= thres && r >= 0)
                        {
                            rng.Row = _grid.Rows[r].Visible && _grid.FrozenRows == r ? r : -1;
                        }
                    }
                }
            }

            // handle options
            switch (_grid.AllowFreezing)
            {
                // The AllowFreezing setting then removes any axis it does not allow.
                case AllowFreezing.Rows:
                    rng.Column = -1;
                    break;
                case AllowFreezing.Columns:
                    rng.Row = -1;
                    break;
                case AllowFreezing.None:
                    rng.Row = rng.Column = -1;
                    break;
            }

            // done
            return rng;
        }

        /// <summary>
        /// Finds the row or column whose edge is under the point, or -1 on each axis. It also
        /// stores the candidate's current size in _szCell, which later resize moves and CancelDrag
        /// use, so a call here replaces the saved size.
        /// </summary>
        private CellRange GetResizeCell(HitTestInfo ht)
        {
            // get indices and keep track of differences
            int r = ht.RowInternal;
            int c = ht.ColumnInternal;
            var p = ht.Panel;

            // get rectangle so we can detect edges
            Rect rc = ht.RectInternal;
            CellRange rng = CellRange.Empty;

            // retrieve threshold so TOUCH users can resize easily
            var devType = GaldaZoEventArgs.GetPointerType(ht.MouseEventArgs);
            // Touch gets a 30 px tolerance instead of 3 px for hitting the edge.
            int thres = (devType == C1PointerDeviceType.Mouse) ? 3 : RESIZE_TOUCH_THRESHOLD;

            // column-resizing
            if (ht.CellType == CellType.ColumnHeader || ht.CellType == CellType.TopLeft)
            {
                // On touch, a column narrower than 40 px (30 + 10) can be resized from anywhere
                // inside it, since its edges are hard to hit.
                int colResizeWidth = 10;
                // touch users: narrow columns can be resized from anywhere inside the cell
                if (devType == C1PointerDeviceType.Touch && c > -1 && rc.Width < thres + colResizeWidth)
                {
                    var resizeCol = c >= ht.Panel.Columns.Count ? ht.Panel.ExtraColumns[c - ht.Panel.Columns.Count] : ht.Panel.Columns[c];
                    if (resizeCol != null)
                    {
                        rng.Column = (resizeCol.AllowResizing ? c : -1);
                    }
                }
                // dragging left edge: look for resizable column on the left (skip zero-width columns)
                else if (Math.Abs(ht.Point.X - rc.X) <= thres && c > 0)
                {
                    // get resizable column (including zero-width columns)
                    int colResizeInt = GetResizableColumn(ht.Panel, Math.Max(0, c - 1));
                    var resizeCol = colResizeInt >= ht.Panel.Columns.Count ? ht.Panel.ExtraColumns[colResizeInt - _grid.TopLeftCells.Columns.Count] : ht.Panel.Columns[colResizeInt];
                    if (resizeCol != null)
                    {
                        rng.Column = resizeCol.AllowResizing ? colResizeInt : -1;
                        if (rng.Column == _grid.FrozenColumns - 1)
                        {
                            rng.Column = -1;
                        }
                        if (!resizeCol.IsVisible)
                        {
                            rng.Column = -1;
                        }
                    }
                }
                // dragging right edge: don't skip zero-width columns
                else if (Math.Abs(ht.Point.X - rc.Right) <= thres)
                {
                    // Near the right edge the column itself, or a narrow resizable column
                    // following it, is resized.
                    int colResize = GetResizableColumn(ht.Panel, c);
                    var resizeCol = colResize >= ht.Panel.Columns.Count ? ht.Panel.ExtraColumns[colResize - ht.Panel.Columns.Count] : ht.Panel.Columns[colResize];
                    if (resizeCol != null)
                    {
                        rng.Column = resizeCol.AllowResizing ? colResize : -1;
                        if (!resizeCol.IsVisible)
                        {
                            rng.Column = -1;
                        }
                    }
                }
            }

            // row-resizing
            if (ht.CellType == CellType.RowHeader || ht.CellType == CellType.TopLeft)
            {
                // look for first visible row
                if (Math.Abs(ht.Point.Y - rc.Y) <= MOUSE_THRESHOLD)
                {
                    // Near a row's top edge the resize goes to the nearest visible row above it,
                    // skipping hidden rows. The last frozen row is excluded, and the search stops
                    // at the first visible row whether or not it can be resized.
                    for (int nextRow = r - 1; nextRow > -1; nextRow--)
                    {
                        var resizeRow = nextRow >= ht.Panel.Rows.Count ? ht.Panel.ExtraRows[nextRow - ht.Panel.Rows.Count] : ht.Panel.Rows[nextRow];
                        if (resizeRow.IsVisible)
                        {
                            rng.Row = resizeRow.AllowResizing ? nextRow : -1;
                            // restrict resizing row until the frozen row cells have no content (issues #72626)
                            if (rng.Row == _grid.FrozenRows - 1)
                            {
                                rng.Row = -1;
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                // get current row
                else if (Math.Abs(ht.Point.Y - rc.Bottom) <= MOUSE_THRESHOLD)
                {
                    // Near the bottom edge the row itself is resized if it allows resizing.
                    var resizeRow = r >= ht.Panel.Rows.Count ? ht.Panel.ExtraRows[r - ht.Panel.Rows.Count] : ht.Panel.Rows[r];
                    rng.Row = resizeRow.AllowResizing ? r : -1;
                }
            }

            // handle options
            switch (_grid.AllowResizing)
            {
                // The AllowResizing setting then removes any axis it does not allow.
                case AllowResizing.Rows:
                    rng.Column = -1;
                    break;
                case AllowResizing.Columns:
                    rng.Row = -1;
                    break;
                case AllowResizing.None:
                    rng.Row = rng.Column = -1;
                    break;
            }

            // that's all
            if (rng.Column > -1)
            {
                // Indices past the panel's own columns are measured from the grid's columns at the
                // offset past the panel's count; other indices come from the panel.
                _szCell.Width = rng.Column >= ht.Panel.Columns.Count
                    ? _grid.Columns.GetItemSize(rng.Column - ht.Panel.Columns.Count) : ht.Panel.Columns.GetItemSize(rng.Column, false);
            }
            if (rng.Row > -1)
            {
                _szCell.Height = rng.Row >= ht.Panel.Rows.Count ? _grid.Rows.GetItemSize(rng.Row - ht.Panel.Rows.Count) : ht.Panel.Rows.GetItemSize(rng.Row, false);
            }
            return rng;
        }

        // includes following narrow resizable columns in the column to resize
        private int GetResizableColumn(GridPanel p, int c)
        {
            // Moves right from c over following narrow columns (width above 0 but at most
            // MOUSE_THRESHOLD) and returns the last visible, resizable one among them, so slivers
            // can still be grabbed. Example: column 2 is 80 px, columns 3 and 4 are 2 px each and
            // resizable, column 5 is 50 px: the result is 4. A zero-width or wider column ends the
            // search.
            int cBase = c;
            for (int i = c + 1; i < p.Columns.Count; i++)
            {
                var col = p.Columns[i];
                if (col.ActualWidth > MOUSE_THRESHOLD || col.ActualWidth == 0)  // stop on first wider or zero-width column to the right
                {
                    return cBase;
                }
                if (col.Visible && col.AllowResizing)
                {
                    cBase = i;
                }
            }
            return cBase;
        }

        // check for multi-selection for resizing, Auto-Sizing and apply same size to other selected rows
        private void ResizeSelectedRows(bool autoSize)
        {
            // In ListBox mode, resizing a selected row sets every selected row to the same height,
            // or auto-sizes each of them.
            if (_grid.SelectionMode == SelectionMode.ListBox &&
                _cellResize.Row >= 0 && _grid.Rows[_cellResize.Row].Selected)
            {
                for (int i = 0; i < _grid.Rows.Count; i++)
                {
                    if (_grid.Rows[i].Selected)
                    {
                        ResizeSelectedRow(i, autoSize);
                    }
                }
                return;
            }

            // check if rows are selected
            var sel = _grid.Selection;
            // Otherwise the other rows are resized only when the selection contains the resized
            // row and covers every column. Example: rows 3 to 6 fully selected and row 4 resized
            // makes rows 3, 5 and 6 match it.
            if (sel.ContainsRow(_cellResize.Row) &&
                sel.LeftColumn == 0 && sel.RightColumn == _grid.Columns.Count - 1)
            {
                for (int i = sel.TopRow; i <= sel.BottomRow; i++)
                {
                    ResizeSelectedRow(i, autoSize);
                }
            }
        }

        // apply single row resize.
        private void ResizeSelectedRow(int r, bool auto)
        {
            // The row that was dragged is skipped. Each other row raises resizing and resized
            // events on the main cells and either copies the dragged row's height or is
            // auto-sized.
            int sel = _cellResize.Row;
            if (r != sel)
            {
                var cre = new CellRangeEventArgs(_grid.Cells, new CellRange(r, -1));
                _grid.OnResizingRow(cre);

                if (auto)
                {
                    _grid.AutoSizeRow(r, AUTOSIZE_EXTRA);
                }
                else
                {
                    _grid.Rows[r].Height = _grid.Rows[sel].Height;
                }

                _grid.OnResizedRow(cre);
            }
        }

        // check for multi-selection for resizing and Auto-Sizing- and apply same size to other selected columns
        private void ResizeSelectedColumns(
            bool autoSize)
        {
            // check if columns are selected
            int sel = _cellResize.Column;
            // Other columns change only when the selection contains the resized column and covers
            // every row; each one then copies its width or is auto-sized, with events raised on
            // the main cells.
            var s = _grid.Selection;
            if (s.ContainsColumn(sel) &&
                s.TopRow == 0 && s.BottomRow == _grid.Rows.Count - 1)
            {
                for (int c = s.LeftColumn; c <= s.RightColumn; c++)
                {
                    if (c != sel)
                    {
                        var cre = new CellRangeEventArgs(
                            _grid.Cells,
                            new CellRange(-1, c));
                        _grid.OnResizingColumn(cre);
                        if (autoSize)
                        {
                            _grid.AutoSizeColumn(c, AUTOSIZE_EXTRA);
                        }
                        else
                        {
                            _grid.Columns[c].Width =
                                _grid.Columns[sel].Width;
                        }
                        _grid.OnResizedColumn(cre);

                    }
                }
            }
        }

        /// <summary>
        /// Moves the insertion bar to the drop position under the pointer and keeps the highlight
        /// on the source header. Returns _dragTarget, which stays as it was when the pointer is not
        /// over a header of the dragged kind.
        /// </summary>
        private CellRange UpdateDragTargetCell(
            RoutedEventArgs e,
            HitTestInfo htDown)
        {
            var p = htDown.Panel;
            // Get Target
            // hit test the dragged panel, or the whole grid when it has frozen cells
            HitTestInfo htTarget = null;
            // Without frozen cells the source panel is hit-tested alone; with frozen cells the
            // whole grid is, since the drop may be in the other region.
            if (!_grid.HasFrozen) //(fix 66468)
                htTarget = p.HitTest(e);
            else
                htTarget = _grid.HitTest(e);

            CellType dstType = htTarget.CellType;

            switch (dstType)
            {
                case CellType.ColumnHeader:

                    // The target column is scrolled into view, so dragging near an edge scrolls
                    // the grid.
                    _grid.ScrollIntoView(-1, htTarget.Column);
                    int origin = (int)_rcInsert.GetValue(Grid.ColumnProperty);
                    // The target is clamped so the column never passes a column that does not
                    // allow dragging.
                    int dst = GetValidDestination(_grid.ColumnHeaders.Columns, origin, htTarget.Column);


                    // Create DragDrop target indicator at dst (fix 64622)
                    Rect rcOut = Rect.Empty;
                    // fix 69582
                    if (htTarget.CellTypeInternal == CellType.ColumnHeader)
                        rcOut = htTarget.Panel.GetCellRect(htDown.Row, dst);
                    else if (htTarget.CellTypeInternal == CellType.TopLeft)
                        rcOut = htTarget.Panel.GetCellRect(htDown.Row, dst + htTarget.Panel.Columns.Count);
                    // The right half of the cell means the drop goes after it. Example: a cell at
                    // X 100, 80 px wide, with the pointer at X 150 (past 140) puts a 3 px bar at X
                    // 178 and adds one to dst; on the left half the bar sits at X 98.
                    if (htTarget.Point.X > rcOut.X + rcOut.Width / 2) // on right
                    {
                        rcOut.X = rcOut.Right - 2;
                        dst++;
                    }
                    else // on left
                    {
                        rcOut.X = rcOut.X - 2;
                    }
                    rcOut.Width = 3;

                    // put inside hit test panel
                    htTarget.Panel.AddAdorner(_rcInsert);
                    // The bar is placed in the panel that was hit, so it can show up in the frozen
                    // or the scrolling region.
                    _rcInsert.Width = rcOut.Width;
                    _rcInsert.Height = rcOut.Height;
                    _rcInsert.SetValue(Canvas.LeftProperty, rcOut.Left);
                    _rcInsert.SetValue(Canvas.TopProperty, rcOut.Top);

                    // Update _dragTarget
                    _dragTarget.SetRange(-1, dst);

                    break;

                case CellType.RowHeader:

                    // The row case mirrors the column case on the vertical axis: scroll, clamp to
                    // rows that allow dragging, then put a 3 px bar above or below the target and
                    // add one to dst on the lower half.
                    _grid.ScrollIntoView(htTarget.Row, -1);
                    int di = (int)_rcInsert.GetValue(Grid.RowProperty);
                    dst = GetValidDestination(_grid.RowHeaders.Rows, di, htTarget.Row);

                    // Create DragDrop target indicator at dst (fix 64622)
                    rcOut = Rect.Empty;
                    // fix 69582
                    if (htTarget.CellTypeInternal == CellType.RowHeader)
                        rcOut = htTarget.Panel.GetCellRect(dst, htDown.Column);
                    else if (htTarget.CellTypeInternal == CellType.TopLeft)
                        rcOut = htTarget.Panel.GetCellRect(dst + htTarget.Panel.Rows.Count, htDown.Column);
                    if (htTarget.Point.Y > rcOut.Y + rcOut.Height / 2) // on botom
                    {
                        rcOut.Y = rcOut.Bottom - 2;
                        dst++;
                    }
                    else // on top
                    {
                        rcOut.Y = rcOut.Y - 2;
                    }
                    rcOut.Height = 3;

                    // put inside hit test panel
                    htTarget.Panel.AddAdorner(_rcInsert);
                    _rcInsert.SetValue(Canvas.LeftProperty, rcOut.Left);
                    _rcInsert.SetValue(Canvas.TopProperty, rcOut.Top);

                    _rcInsert.Width = rcOut.Width;
                    _rcInsert.Height = rcOut.Height;

                    _dragTarget.SetRange(dst, -1);
                    break;
            }

            // update hightlight rect
            var rcHL = new CellRange(_rcHighlight);
            // The highlight stays on the source header; a source in the top-left-type area is
            // shifted by one row or column to match that panel's layout.
            if (htDown.CellType == CellType.RowHeader && htDown.CellTypeInternal == CellType.TopLeft)
            {
                rcHL = new CellRange(rcHL.Row + 1, rcHL.Column);
            }
            else if (htDown.CellTypeInternal == CellType.TopLeft)
                rcHL = new CellRange(rcHL.Row, rcHL.Column + 1);
            var rc = p.GetCellRect(rcHL);
            _rcHighlight.Width = rc.Width;
            _rcHighlight.Height = rc.Height;
            _rcHighlight.SetValue(Canvas.LeftProperty, rc.Left);
            _rcHighlight.SetValue(Canvas.TopProperty, rc.Top);
            return _dragTarget;
        }

        /// <summary>
        /// Limits a move from src toward dst so it never passes an item whose AllowDragging is
        /// false. Example: moving from 1 to 4 with item 3 locked: checking item 2 is fine, item 3
        /// is locked so dst becomes 2, and the loop stops. The leftward scan works the same way in
        /// the other direction.
        /// </summary>
        private int GetValidDestination(
            IList items,
            int src,
            int dst)
        {
            for (int i = src; i < dst; i++) // scan moving right
            {
                if (!((RowCol)items[i + 1]).AllowDragging)
                {
                    dst = i;
                }
            }
            for (int i = src; i > dst && i > -1; i--) // scan moving left
            {
                if (!((RowCol)items[i - 1]).AllowDragging)
                {
                    dst = i;
                }
            }
            return dst;
        }

        /// <summary>
        /// Creates the highlight and insertion rectangles at ZIndex 1 in the source panel, both
        /// filled with the grid's indicator brush. Their Grid.Column and Grid.Row attached values
        /// store the source range's indices, which HandleRowColDrag and UpdateDragTargetCell read
        /// later. Setting _startDragging lets DragDelta show the shadow.
        /// </summary>
        private void CreateDragRects(CellRange rng, HitTestInfo htDown, bool isTouchMode = false)
        {
            _startDragging = true;
            var p = htDown.Panel;
            // create two rectangles to indicate the two kinds of drags we support:
            // row/col highlight and row/col insertion
            for (int i = 0; i < 2; i++)
            {
                var rc = new Rectangle();
                rc.SetValue(Canvas.ZIndexProperty, 1);
                rc.SetValue(Grid.ColumnProperty, rng.Column);
                rc.SetValue(Grid.RowProperty, rng.Row);
                if (i == 0)
                {
                    _rcHighlight = rc;
                }
                else
                {
                    _rcInsert = rc;
                }
                rc.Fill = _grid.DragDropIndicatorBrush;
                p.AddAdorner(rc);
            }
        }

        /// <summary>
        /// A column can be dragged only when the grid allows column dragging and the hit column's
        /// own AllowDragging is not false.
        /// </summary>
        private bool AllowDragColumn(HitTestInfo ht)
        {
            // You can only drag columns when dragging is enabled
            if (_grid.AllowDragging != AllowDragging.Columns && _grid.AllowDragging != AllowDragging.Both)
                return false;

            // Check to see if the column constraints the dragging
            if (_grid.Columns[ht.Column].AllowDragging == false)
                return false;

            return true;
        }

        private bool AllowDragRow(HitTestInfo ht)
        {
            // Grouped data and any grid that allows sorting turn off row dragging, whatever the
            // per-row settings are.
            if (_grid.CollectionView != null && (_grid.CollectionView.CollectionGroups?.Count > 0 || _grid.AllowSorting))
            {
                return false;
            }

            // You can only drag rows when dragging is enabled
            if (_grid.AllowDragging != AllowDragging.Rows && _grid.AllowDragging != AllowDragging.Both)
                return false;

            // Check to see if the row constraints the dragging
            if (!_grid.Rows[ht.Row].AllowDragging)
                return false;

            return true;
        }

        private bool AllowSortColumn(HitTestInfo ht)
        {
            // Sorting needs a collection view that can sort, grid sorting turned on, a real
            // column, and that column's AllowSorting.
            var cv = _grid.CollectionView as IC1CollectionView;
            bool isCvSortable = cv != null && cv.CanSort;
            bool isSortable = _grid.AllowSorting && ht.Column > -1 && _grid.Columns[ht.Column].AllowSorting;
            // This check also sets the grid's _isSorting flag, which HandleSort clears after the
            // sort.
            _grid._isSorting = isCvSortable && isSortable;

            // check if the source allows sorting and is not currently being edited
            // also, commit any edits so they don't get overwritten after the sort
            if (_grid.AllowSorting)
            {
                // commit/exit editing before sorting
                _grid.FinishEditing();
                // Editing is finished before sorting; if an editor is still open, sorting is
                // refused.
                if (_grid.ActiveEditor != null)
                    return false;

                // check if the collection view is editable above (CollectionView may be null)
                var icvEditable = cv as IEditableCollectionView;
                // Pending adds and edits in an editable view are committed so the sort does not
                // overwrite them; if either is still pending afterwards, sorting is refused.
                if (icvEditable != null)
                {
                    if (icvEditable.IsAddingNew) icvEditable.CommitNew();
                    if (icvEditable.IsEditingItem) icvEditable.CommitEdit();
                    if (icvEditable.IsAddingNew || icvEditable.IsEditingItem) return false;
                }

            }
            return isCvSortable && isSortable && _grid.ActiveEditor == null;
        }
    }
}
