/*
 * Turns the grid view's WinForms mouse events into hit tests, hover tracking, cell selection,
 * column and row resizing, freeze-boundary moves, header dragging, click sorting, tree and detail
 * toggling, editor start-up and error tooltips. The view forwards enter, leave, move, down, up and
 * double-click events to the Handle* methods. HitTest sorts a point into a HitTestTypeEnum.
 * HandleMove turns a border under an idle pointer into a Pre* state and cursor, HandleDown commits
 * it using the hit stored in _htDown, HandleDrag updates the marquee while the left button is
 * held, and HandleUp applies the result, raises the After* events and calls ResetMouse. _state,
 * _rowCol, _htDown and the drag limits carry a gesture from one call to the next, so the calls
 * must arrive in move, down, move, up order. Error text goes to a WinForms ToolTip or, through
 * reflection, to the ToolTip of the component assigned to C1SuperErrorProvider.
 */
using System;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Holds one auto-scroll Timer and one Marquee per view. The IDisposable implementation frees
    /// the timer and any error ToolTip created on the fly.
    /// </summary>
    internal class GridMouseHandler : IDisposable
    {
        /// <summary>
        /// Pixel band around a header border that counts as a resize hit. GetResizeColumn and
        /// GetResizeRow test "distance &lt; 3", so the distances 0, 1 and 2 from either edge of the
        /// cell hit.
        /// </summary>
        internal const int MOUSE_THRESHOLD_SIZE = 3;
        /// <summary>
        /// Distance in pixels the pointer must travel from the press point before a header press
        /// becomes a column or row drag. ScrollWhileDragging also scales it to bound the length of
        /// its scroll loops.
        /// </summary>
        internal const int MOUSE_THRESHOLD_DRAG = 10;
        /// <summary>
        /// Distance from an edge of _scroll within which a column or row drag scrolls the grid one
        /// step before the target is updated.
        /// </summary>
        internal const int MOUSE_THRESHOLD_SCRL = 3;
        /// <summary>
        /// Tick interval in milliseconds. Each tick while the pointer is outside the scrollable
        /// area replays a mouse move to keep the selection extending.
        /// </summary>
        internal const int MOUSE_TIMER_DELAY = 100;
        private bool _disposed;
        private BrateTraBase _view;
        /// <summary>
        /// Gesture phase. HandleMove sets Pre* values while hovering, HandleDown and HandleDrag
        /// move them to the active values, and ResetMouse returns the phase to None.
        /// </summary>
        private MouseStateEnum _state;
        /// <summary>
        /// Full-stage hit taken at mouse down. Later handlers read its row, column and type, and
        /// use its X/Y as the origin for drag distance and resize deltas.
        /// </summary>
        private HitTestInfo _htDown;
        /// <summary>
        /// X holds the column and Y the row being resized, frozen or dragged. A value of -1 means
        /// that axis takes no part in the gesture.
        /// </summary>
        private Point _rowCol;
        /// <summary>
        /// Scrollable rectangle captured when a drag starts. HandleDrag measures its edge zones
        /// against MOUSE_THRESHOLD_SCRL.
        /// </summary>
        private Rectangle _scroll;
        /// <summary>
        /// Gap index from GetTargetCol/GetTargetRow: the position before which a dragged column or
        /// row is inserted, or where the freeze boundary goes.
        /// </summary>
        private int _dragTarget;
        /// <summary>
        /// Lowest gap index a drag or freeze may target. It is set when the gesture starts.
        /// </summary>
        private int _dragMin;
        /// <summary>
        /// Highest index that may move. Targets are clamped to _dragMax + 1, the gap after it.
        /// </summary>
        private int _dragMax;
        private Timer _scrollTimer;
        /// <summary>
        /// Row selection captured when a Ctrl+click list selection starts. It is handed back to
        /// SelectList on every drag step so the toggling works against the starting state.
        /// </summary>
        private RowCollection _listSelection;
        /// <summary>
        /// Whether the list-selection gesture selects or deselects rows. It is the opposite of the
        /// clicked row's Selected flag at press time.
        /// </summary>
        private bool _listSelect;
        private Marquee _marquee;
        /// <summary>
        /// True while a selection drag that began in a frozen row stays in frozen rows.
        /// HandleDragSelection clears it once the pointer leaves them.
        /// </summary>
        private bool _frozenRow;
        /// <summary>
        /// Same as _frozenRow, for frozen columns.
        /// </summary>
        private bool _frozenCol;
        private ToolTip _errorTip;
        private Component _c1SuperErrorProvider;
        /// <summary>
        /// Set when the row border being resized belongs to a fixed footer row. It flips the sign
        /// of the height delta and the marquee clamp.
        /// </summary>
        private bool _isFooter;
        /// <summary>
        /// Limits for the resize marquee line, set when a resize starts. The unused side is
        /// Int32.MinValue or Int32.MaxValue, so it never clamps.
        /// </summary>
        private int _marqueeMin, _marqueeMax;

        /// <summary>
        /// The timer starts disabled, because a WinForms Timer is disabled by default. HandleDrag
        /// enables it only after a selection drag step.
        /// </summary>
        internal GridMouseHandler(BrateTraBase view)
        {
            _view = view;
            _scrollTimer = new Timer();
            _scrollTimer.Interval = GridMouseHandler.MOUSE_TIMER_DELAY;
            _scrollTimer.Tick += new EventHandler(this.TimerTick);
            _marquee = new Marquee(view);
        }

        /// <summary>
        /// The finalizer only marks the object disposed. The timer and ToolTip are managed objects
        /// and are released only on the explicit Dispose path.
        /// </summary>
        ~GridMouseHandler()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Repeat calls return at once because of _disposed. Managed resources are released only
        /// when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (_scrollTimer != null)
                    _scrollTimer.Dispose();
                DisposeErrorTip();
            }
            _disposed = true;
        }
        /// <summary>
        /// RemoveAll detaches the tip text from the view before the ToolTip is disposed.
        /// HandleMoveError also nulls _errorTip afterwards, so the next error builds a fresh
        /// ToolTip.
        /// </summary>
        private void DisposeErrorTip()
        {
            if (_errorTip != null)
            {
                _errorTip.RemoveAll();
                _errorTip.Dispose();
            }
        }

        /// <summary>
        /// Classifies a client point into a row, a column and a HitTestTypeEnum. The stage controls
        /// how far the tests go: the enum's default value stops at a plain Cell, Common adds
        /// header, resize and freeze checks (HandleMove uses this for hover cursors), and Full also
        /// checks checkboxes, editor buttons, outline and tree buttons, and the filter, expression,
        /// pin and column-picker glyphs in headers. Glyph hits return early with isFooter false.
        /// </summary>
        internal HitTestInfo HitTest(int x, int y, HitTestStage stage = HitTestStage.Full)
        {
            // Starts at -1/-1, so a point outside the client rectangle or between cells returns
            // type None.
            int row = -1, col = -1;
            bool isFooter = false;
            if (_view.ClientRectangle.Contains(x, y))
            {
                Point rc = _view.GetCellAt(x, y, true, false);
                if (rc.Y == 1)
                    rc = _view.GetCellAt(x, y, true, false); // HitTest for header row may be inaccurate, repeat calculation #2 time
                row = rc.Y;
                col = rc.X;
            }
            HitTestTypeEnum ht = HitTestTypeEnum.None;
            if (row > -1 && col > -1)
            {
                ht = HitTestTypeEnum.Cell;
                // With the default stage no border, freeze or glyph test runs, so even a header
                // cell is reported as Cell.
                if (stage == default(HitTestStage))
                    return new HitTestInfo(x, y, row, col, ht, isFooter);

                Rectangle r;
                // check for border/splitter
                if (row < _view.Rows.Fixed)
                {
                    // In header rows the hit is ColumnHeader unless the pointer is on a resizable
                    // column border. In the fixed corner a row border is also checked. A border
                    // hit replaces col or row with the index of the item to resize, which can
                    // differ from the cell under the pointer.
                    ht = HitTestTypeEnum.ColumnHeader;

                    // columns
                    int j = GetResizeColumn(x, y);
                    if (j >= 0)
                    {
                        ht = HitTestTypeEnum.ColumnResize;
                        col = j;
                    }

                    // rows
                    else if (col < _view.Cols.Fixed)
                    {
                        j = GetResizeRow(x, y);
                        if (j >= 0)
                        {
                            ht = HitTestTypeEnum.RowResize;
                            row = j;
                        }
                    }
                }

                // row headers
                else if (col < _view.Cols.Fixed)
                {
                    // In row headers a row border wins over the header. With fixed footers, a
                    // border that belongs to a footer row also sets isFooter, which HandleMove
                    // stores for inverted resizing.
                    ht = HitTestTypeEnum.RowHeader;

                    int j = GetResizeRow(x, y);
                    if (j >= 0)
                    {
                        if (_view.Footers.Fixed && _view.Rows[j].IsFooter)
                        {
                            isFooter = true;
                        }
                        ht = HitTestTypeEnum.RowResize;
                        row = j;
                    }
                }

                // freezing
                if (ht != HitTestTypeEnum.ColumnResize && GetFreezeColumn(x, y) > -1)
                    ht = HitTestTypeEnum.ColumnFreeze;
                else if (ht != HitTestTypeEnum.RowResize && GetFreezeRow(x, y) > -1)
                    ht = HitTestTypeEnum.RowFreeze;

                // Before this point a freeze marker overrides the hit type unless the point is
                // already a resize border on the same axis. Common-stage callers get the result
                // here without the editor and glyph tests.
                if (stage == HitTestStage.Common)
                    return new HitTestInfo(x, y, row, col, ht, isFooter);

                //Check if the cell has editor
                if ((ht == HitTestTypeEnum.Cell) ||
                    (ht == HitTestTypeEnum.RowHeader) ||
                    (ht == HitTestTypeEnum.ColumnHeader))
                {

                    // edit?
                    var se = _view.EditHandler.GetEditorType(row, col);
                    // The editor type decides the extra test. A checkbox glyph can hit in cells
                    // and headers, while editor buttons hit only in plain cells. The outline-bar
                    // and tree-button tests that follow then override both.
                    switch (se)
                    {
                        case EditorTypeEnum.Checkbox:
                            // checkbox?
                            C1.Win.BrateTra.Util.Styles.Style s = _view.GetStyleDisplay(row, col);
                            r = _view.GetCellRectDisplay(row, col);
                            
                            // A cell taller than its row's display height spans several rows.
                            // Measuring against one row keeps the checkbox where it is drawn for a
                            // single row.
                            if (r.Height > _view.Rows[row].HeightDisplay)
                            {
                                // left/center aligned, return a rectangle for default row height only
                                r = _view.GetCellRectDisplay(row, col, false, true);
                            }
                            // GetCheckRect narrows the cell to the glyph area using the display
                            // style. Only a point inside it becomes Checkbox, and the rest of the
                            // cell stays Cell.
                            r = _view.GetCheckRect(row, col, s, r);
                            if (r.Contains(x, y))
                                ht = HitTestTypeEnum.Checkbox;
                            break;
                        case EditorTypeEnum.DropDown:
                        case EditorTypeEnum.PopUp:
                        case EditorTypeEnum.PopEdit:
                        case EditorTypeEnum.DatePicker:
                        case EditorTypeEnum.DatePickerNullable:
                            // Drop-down, pop-up and date editors count as EditButton only when
                            // CellHasButton reports a button and the point lies inside the
                            // rectangle GetButtonRect cuts from the cell.
                            if (ht == HitTestTypeEnum.Cell && _view.CellHasButton(row, col, se))
                            {
                                r = _view.GetCellRectDisplay(row, col);
                                r = _view._editHandler.GetButtonRect(r);
                                if (r.Contains(x, y))
                                    ht = HitTestTypeEnum.EditButton;
                            }
                            break;
                    }

                    // Outline Bar
                    if (GetOutlineButton(x, y, row, col) > -1)
                        ht = HitTestTypeEnum.OutlineBar;
                    else if (GetTreeButton(x, y, row, col))
                        ht = HitTestTypeEnum.OutlineTree;
                }

                // check filter button
                if (ht == HitTestTypeEnum.ColumnHeader)
                {
                    // Header glyphs sit at the outer edge of the cell, from the edge inward:
                    // filter, expression, pin. Each band is offset by the widths of the bands
                    // before it, and a missing glyph adds zero width.
                    r = _view.GetCellRectDisplay(row, col);
                    var cFilter = _view._filterHandler.GetColumnFilter(col);

                    bool allowExpression = _view.GridModel.ExpressionHelper.IsColumnExpressionEditable(col);
                    bool canUnpin = _view.AllowPinning != AllowPinning.None;
                    // The glyph bands are tested only when the column has a filter, an editable
                    // expression, or pinning is allowed.
                    if (cFilter != null || allowExpression || canUnpin)
                    {
                        var rg = (_view as BrateTra).GetMergedRange(row, col);
                        // HotTrack stores the column in X and the row in Y, so the arguments are
                        // swapped to pass row then column. Glyphs count only when the hot cell and
                        // the glyph row both fall in the clicked merged header range and glyphs
                        // are visible.
                        if (rg.Contains(_view.HotTrack.Y, _view.HotTrack.X) && rg.Contains(_view.Rows.GetGlyphRow(), col) && _view.Rows.GlyphVisible)
                        {
                            //to filter
                            int filterIconSize = 0;
                            if (cFilter != null)
                            {
                                filterIconSize = _view.Glyphs[GlyphEnum.FilterEditor].Width;
                                // Left to right, the filter band is the last filterIconSize
                                // pixels. With r.Right = 200 and a 16-pixel glyph, x from 184 to
                                // 200 hits. In RTL the band mirrors to the left edge.
                                if (_view.Rtl ? x <= r.X + filterIconSize : x >= r.Right - filterIconSize)
                                {
                                    ht = HitTestTypeEnum.FilterIcon;
                                    return new HitTestInfo(x, y, row, col, ht, false);
                                }
                            }

                            // check if click event was rise on expression editor glyph
                            int expressionIconSize = 0;
                            if (allowExpression)
                            {
                                expressionIconSize = _view.Glyphs[GlyphEnum.ExpressionEditor].Width;
                                // Left to right with 16-pixel filter and expression glyphs and
                                // r.Right = 200, the expression band is 168 <= x < 184. Without a
                                // filter, filterIconSize is 0 and the band moves to the edge, 184
                                // <= x < 200.
                                if (_view.Rtl ? x > r.X + filterIconSize && !(x > r.X + filterIconSize + expressionIconSize) : x < r.Right - filterIconSize && !(x < r.Right - filterIconSize - expressionIconSize))
                                {
                                    ht = HitTestTypeEnum.ExpressionIcon;
                                    return new HitTestInfo(x, y, row, col, ht, false);
                                }
                            }

                            // check if unpin glyph
                            if (canUnpin)
                            {
                                int unpinIconSize = 0;
                                // The pin glyph width depends on whether the column is frozen
                                // (unpin glyph) or not (pin glyph). Fixed columns give width 0,
                                // which makes their band empty.
                                if (!_view.Cols.IsFixed(col))
                                {
                                    if (_view.Cols.IsFrozen(col))
                                        unpinIconSize = _view.Glyphs[GlyphEnum.Unpin].Width;
                                    else
                                        unpinIconSize = _view.Glyphs[GlyphEnum.Pin].Width;
                                }

                                // Next band inward. With three 16-pixel glyphs and r.Right = 200
                                // the pin band is 152 <= x < 168. The RTL branch mirrors this from
                                // r.X.
                                if (_view.Rtl ? x > r.X + filterIconSize + expressionIconSize && !(x > r.X + filterIconSize + expressionIconSize + unpinIconSize) 
                                              : x < r.Right - filterIconSize - expressionIconSize && !(x < r.Right - filterIconSize - expressionIconSize - unpinIconSize))
                                {
                                    ht = HitTestTypeEnum.PinIcon;
                                    return new HitTestInfo(x, y, row, col, ht, false);
                                }
                            }
                        }
                    }

                    // check ColumnPickerTool(0 pos, fixed,visible)
                    if (col == 0 && _view.ColumnPickerInfo.ShowToolButton)
                    {
                        // The column-picker button belongs to column 0 only. An empty caption
                        // centres the icon: with r.Left = 0, Width = 40 and a 16-pixel icon, x
                        // from 12 to 28 hits. Otherwise it uses a band at the trailing edge (the
                        // right edge, or the left edge in RTL).
                        bool isCaption = _view.GetDataDisplay(row, col).Length == 0;
                        int colCPIconSize = _view.ColumnPickerToolIcon.Width;
                        if ((isCaption && x <= r.Left + (r.Width + colCPIconSize) / 2 && x >= r.Left + (r.Width - colCPIconSize) / 2) || (!isCaption && (!_view.Rtl && x >= r.Right - colCPIconSize && x < r.Right || _view.Rtl && x > r.Left && x <= r.Left + colCPIconSize)))
                        {
                            ht = HitTestTypeEnum.ColumnPickerIcon;
                            return new HitTestInfo(x, y, row, col, ht, false);
                        }
                    }
                }
            }
            // Cells that match no special area keep the type chosen above: Cell, a header type, a
            // resize or freeze type, or None.
            return new HitTestInfo(x, y, row, col, ht, isFooter);
        }

        // State property
        internal MouseStateEnum State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                }
            }
        }

        // error provider
        internal Component C1SuperErrorProvider
        {
            get { return _c1SuperErrorProvider; }
            set
            {
                // Validation runs before the field is assigned, so a rejected component throws and
                // leaves the previous provider in place. Null clears it without any checks.
                SetSuperErrorProvider(value);
            }
        }

        private void SetSuperErrorProvider(Component errorProvider)
        {
            if (errorProvider != null)
            {
                CheckSuperErrorProvider(errorProvider);
            }
            _c1SuperErrorProvider = errorProvider;
        }

        /// <summary>
        /// Accepts a component of any type if reflection finds a ContainerControl property of type
        /// ContainerControl and a SetError(Control, string) method. Otherwise it throws
        /// ArgumentException.
        /// </summary>
        private void CheckSuperErrorProvider(Component cmp)
        {
            var tc1SuperErrorProvider = cmp.GetType();
            MethodInfo setErrorMethod = tc1SuperErrorProvider.GetMethod("SetError", 
                                                                        new Type[] { typeof(Control), typeof(string) });

            // compatible with any version of C1SuperErrorProvider
            if (tc1SuperErrorProvider.GetProperty("ContainerControl", typeof(ContainerControl)) == null ||
                setErrorMethod == null)
            {
                throw new ArgumentException(RuntimeStrings.Errors.NotC1SuperErrorProvider);
            }
        }

        // auto-scrolling timer
        internal void TimerTick(object sender, EventArgs e)
        {
            // stop when not dragging or focused
            if (_state == MouseStateEnum.None || !_view.Focused || !_view.Capture)
            {
                // Without focus or mouse capture, or with no gesture in progress, there is nothing
                // to continue, so the timer turns itself off.
                _scrollTimer.Enabled = false;
                return;
            }

            // stop when inside scrollable area
            Point pt = _view.PointToClient(Cursor.Position);
            // Once the pointer is back over scrollable cells, normal move events take over.
            // Otherwise a synthetic move with the live button state goes to HandleMove, then to
            // HandleDrag, which turns the timer off and back on while the selection keeps
            // extending.
            if (_view.ScrollableRectangle.Contains(pt))
            {
                _scrollTimer.Enabled = false;
                return;
            }

            // scroll
            HandleMove(new MouseEventArgs(Control.MouseButtons, 0, pt.X, pt.Y, 0));
        }

        /// <summary>
        /// Indicates whether the cursor is inside or outside of grid client area.
        /// </summary>
        internal bool MouseLeaved { get; private set; }

        internal void HandleLeave(EventArgs e)
        {
            // Hover highlights are cleared on leave and on enter, so no stale hovered cells
            // survive a pass outside the control.
            MouseLeaved = true;
            _view.ClearHoveredCells();
        }

        internal void HandleEnter(EventArgs e)
        {
            MouseLeaved = false;
            _view.ClearHoveredCells();
        }

        // MouseMove
        internal bool HandleMove(MouseEventArgs e)
        {
            // get cell under mouse
            HitTestInfo ht = HitTest(e.X, e.Y, HitTestStage.Common);

            // handle dragging
            bool drag = (e.Button & MouseButtons.Left) != 0;

            // While a header drag runs, the hot-tracked cell follows the pointer so the header
            // under it can repaint.
            if (drag && _state == MouseStateEnum.Dragging)
            {
                _view.HotTrack = new Point(ht.Column, ht.Row);
            }

            // determine selection range(reset any hover cells, here and in Hit)
            if (drag && _state == MouseStateEnum.SelectingStart)
            {
                // The first move with the button held after a cell press turns SelectingStart into
                // SelectingMove. Hover highlights are cleared whenever a gesture runs with the
                // button down.
                _state = MouseStateEnum.SelectingMove;
                _view.ClearHoveredCells();
            }
            else if (drag && _state != MouseStateEnum.None)
            {
                _view.ClearHoveredCells();
            }
            else if (!drag)
            {
                // With no left button, the hover range follows the cell under the pointer.
                _view.UpdateHoverRange(ht.Row, ht.Column);
            }

            // handle special states
            if (drag && !HandleDrag(e))
                return false;

            // handle normal states
            if (e.Button != MouseButtons.None)
                return false;

            // From here on no button is pressed, so any state left from an earlier gesture is
            // dropped together with its marquee, timer and list snapshot.
            if (_state != MouseStateEnum.None)
            {
                _marquee.Reset();
                _scrollTimer.Enabled = false;
                _listSelection = null;
            }

            // _rowCol and _isFooter are recomputed on every idle move. HandleDown therefore acts
            // on the border found at the latest hover, not on a fresh test at the press point.
            _rowCol = new Point(-1, -1);
            _isFooter = ht.IsFooter;
            _view.HotTrack = new Point(ht.Column, ht.Row);
            // A resize or freeze border stores its axis index, sets the matching Pre* state and
            // cursor, and returns true to tell the caller the cursor was set here.
            switch (ht.Type)
            {
                case HitTestTypeEnum.ColumnResize:
                    _rowCol.X = ht.Column;
                    _state = MouseStateEnum.PreResizing;
                    _view.SetTempCursor(GridCursors.ResizeCol);
                    return true;
                case HitTestTypeEnum.RowResize:
                    _rowCol.Y = ht.Row;
                    _state = MouseStateEnum.PreResizing;
                    _view.SetTempCursor(GridCursors.ResizeRow);
                    return true;

                case HitTestTypeEnum.ColumnFreeze:
                    _rowCol.X = ht.Column;
                    _state = MouseStateEnum.PreFreezing;
                    _view.SetTempCursor(GridCursors.FreezeCol);
                    return true;
                case HitTestTypeEnum.RowFreeze:
                    _rowCol.Y = ht.Row;
                    _state = MouseStateEnum.PreFreezing;
                    _view.SetTempCursor(GridCursors.FreezeRow);
                    return true;

                default:
                    // nothing valid hit...
                    _state = MouseStateEnum.None;
                    // Any other hit clears the gesture state and restores the default cursor
                    // before the OLE drag and error checks.
                    _view.SetTempCursor(GridCursors.Default);

                    // drag start?
                    if (_view._dragHandler.HandleMouseMove(e))
                    {
                        // If the drag handler accepts the move, PreOLEDrag makes the next
                        // HandleDown hand the press to the drag handler instead of selecting.
                        _state = MouseStateEnum.PreOLEDrag;
                        _view.SetTempCursor(GridCursors.OleDrag);
                        return true;
                    }

                    // handle error rendering (to show error cursor) 
                    if (_view._showErrors)
                    {
                        // Error tooltips are updated only on idle moves that hit no border and
                        // start no OLE drag, and only when error display is on.
                        HandleMoveError(e, ht.Row, ht.Column);
                    }
                    break;
            }
            return false;
        }

        // show/hide error tips
        internal bool HandleMoveError(MouseEventArgs e, int row, int col)
        {
            // show error as tooltip
            string tip = _view.GetErrorInfo(row, col);
            // In left-to-right layout the tip shows only near the error flag at the cell's left
            // edge. With r.X = 50 and a 16-pixel flag, e.X up to 70 keeps the tip. In RTL no
            // position limit applies.
            if (tip != null)
            {
                // show only if close to the flag
                var r = _view.GetCellRectDisplay(row, col);
                var szFlag = _view.Glyphs[GlyphEnum.ErrorInfo].Width;
                if (_view.Rtl == false && e.X > r.X + szFlag + 4)
                    tip = null;
            }
            
            // support for C1SuperErrorProvider
            var c1SuperTooltip = GetC1SuperErrorProviderToolTip();
            // The tooltip type is read once and passed to the reflection helpers, which look up
            // its methods by name.
            Type tSuperToolTip = null;
            if (c1SuperTooltip != null)
            {
                tSuperToolTip = c1SuperTooltip.GetType();
            } 

            // show the error info using WinForms ToolTip
            // or C1.Win.SuperTooltip.C1SuperTooltip, if is was specified as a ToolTip for C1SuperErrorProvider;
            bool isC1SuperToolTipUsed = false;
            if (tip != null)
            {
                // The provider's tooltip is tried first. The WinForms ToolTip is used only when
                // that tooltip is missing or lacks GetToolTip/SetToolTip.
                isC1SuperToolTipUsed = ShowC1ErrorProviderTip(tip, c1SuperTooltip, tSuperToolTip);
                if (!isC1SuperToolTipUsed) ShowErrorTip(tip);
            }
            else
            {
                // With no tip to show, the provider's tooltip is cleared through RemoveAll. Only
                // if that cannot be done is the WinForms ToolTip disposed and dropped. The method
                // returns true when the provider's tooltip was used or, without a provider
                // tooltip, when a WinForms ToolTip still exists.
                if (!HideC1ErrorProviderTip(c1SuperTooltip, tSuperToolTip))
                {
                    DisposeErrorTip();
                    _errorTip = null;
                }
            }

            // return whether we handled the event
            return c1SuperTooltip != null ? isC1SuperToolTipUsed : _errorTip != null;
        }

        // returns a ToolTip component assigned to C1SuperErrorProvider
        internal Component GetC1SuperErrorProviderToolTip()
        {
            // Reads the provider's ToolTip property through reflection. It returns null when no
            // provider is set, the property is absent, or its value is not a Component.
            if (_c1SuperErrorProvider != null)
            {
                var propInfo = _c1SuperErrorProvider.GetType().GetProperty("ToolTip");
                if (propInfo != null)
                {
                    return propInfo.GetValue(_c1SuperErrorProvider, null) as Component;
                }
            }
            return null;
        }

        private void ShowErrorTip(string errorText)
        {
            // The ToolTip is created on the first error with an InitialDelay of 1 ms, so it shows
            // almost at once.
            if (_errorTip == null)
            {
                _errorTip = new ToolTip();
                _errorTip.InitialDelay = 1;
            }
            // SetToolTip runs only when the text changes, so repeated moves over the same error do
            // not reset the displayed tip.
            if (_errorTip != null && errorText != _errorTip.GetToolTip(_view))
                _errorTip.SetToolTip(_view, errorText);
        }
        internal bool ShowC1ErrorProviderTip(string errorText, Component c1SuperTooltip, Type tSuperToolTip)
        {
            if (c1SuperTooltip != null && tSuperToolTip != null)
            {
                // Methods are found by name and exact parameter types, so any tooltip class with
                // matching GetToolTip(Control) and SetToolTip(Control, string) works.
                var getTooltipMethod = tSuperToolTip.GetMethod("GetToolTip", new Type[] { typeof(Control) });
                var setTooltipMethod = tSuperToolTip.GetMethod("SetToolTip", new Type[] { typeof(Control), typeof(string) });

                // compatible with any version of C1SuperErrorProvider
                if (getTooltipMethod != null && setTooltipMethod != null)
                {
                    var currTooltipText = getTooltipMethod.Invoke(c1SuperTooltip, new object[] { _view });
                    // The text is replaced only when the current text is not null and differs.
                    // Once both methods exist, true is returned, which stops the WinForms
                    // fallback.
                    if (currTooltipText != null && errorText != currTooltipText.ToString())
                    {
                        setTooltipMethod.Invoke(c1SuperTooltip, new object[] { _view, errorText });
                    }
                    return true;
                }
            }
            return false;
        }
        internal bool HideC1ErrorProviderTip(Component c1SuperTooltip, Type tSuperToolTip)
        {
            if (c1SuperTooltip != null && tSuperToolTip != null)
            {
                // Looks up a public method named RemoveAll and invokes it with no arguments. True
                // means the provider's tooltip was cleared.
                var removeAllMethod = tSuperToolTip.GetMethod("RemoveAll");

                // compatible with any version of C1SuperErrorProvider
                if (removeAllMethod != null)
                {
                    removeAllMethod.Invoke(c1SuperTooltip, null);
                    return true;
                }
            }
            return false;
        }

        // MouseDown
        internal bool HandleDown(MouseEventArgs e)
        {
            // button?
            if ((e.Button & MouseButtons.Left) == 0)
            {
                // A press without the left button cancels any gesture in progress. A press that is
                // not a single click returns false without changes, leaving double clicks to
                // HandleDblClick.
                ResetMouse();
                return false;
            }

            // simple click?
            if (e.Clicks != 1)
                return false;

            // handle OLE drag
            if (_state == MouseStateEnum.PreOLEDrag)
            {
                // When the last hover put the grid in PreOLEDrag, the press goes to the drag
                // handler and no selection or editing happens.
                ResetMouse();
                _view._dragHandler.HandleMouseDown(e);
                return true;
            }

            // get cell under mouse
            _htDown = HitTest(e.X, e.Y, HitTestStage.Full);

            // handlers
            if (_state == MouseStateEnum.PreResizing)
                return HandleDownResizing(e);
            // The order of the handlers matters: a Pre* state from hover wins, then the editor,
            // tree, detail, header and selection handlers, and the first one that handles the
            // press stops the chain.
            if (_state == MouseStateEnum.PreFreezing)
                return HandleDownFreezing(e);
            // The editor may start only when the last hover found no resize or freeze border,
            // meaning both components of _rowCol are -1.
            if (_rowCol.X < 0 && _rowCol.Y < 0 && HandleDownEditor(false))
                return true;
            if (HandleDownTree(e))
                return true;
            if (HandleDownDetail(e))
                return true;

            if (HandleDownHeaders(e)) // here we also try to start sorting by clicking a column header
                return true;
            // The header handler runs first, so a header press becomes PreDragging (for sort or
            // drag) before selection sees it. The selection result counts as handled only when no
            // handler cancelled the selection.
            if (HandleDownSelection(e)) // and not select the data cell just under the dragging mouse cursor (TwoClickSorting test)
                return !_view.SelHandler._selCancel;
            return false;
        }
        internal bool HandleDownResizing(MouseEventArgs e)
        {
            // resizing column?
            if (_rowCol.X > -1)
            {
                // HandleMove sets only one axis of _rowCol, so at most one branch applies. A
                // cancelled BeforeResize event leaves the state at PreResizing and returns false.
                RowColEventArgs args = new RowColEventArgs(-1, _rowCol.X);
                _view.OnBeforeResizeColumn(args);
                if (!args.Cancel)
                {
                    _state = MouseStateEnum.Resizing;
                    // Passing start = true fixes the marquee clamp limits from the column's edges
                    // before the first line is drawn.
                    UpdateResizeColumn(e, true);
                    return true;
                }
            }

            // resizing row?
            if (_rowCol.Y > -1)
            {
                RowColEventArgs args = new RowColEventArgs(_rowCol.Y, -1);
                _view.OnBeforeResizeRow(args);
                if (!args.Cancel)
                {
                    _state = MouseStateEnum.Resizing;
                    UpdateResizeRow(e, true);
                    return true;
                }
            }

            return false;
        }
        internal bool HandleDownFreezing(MouseEventArgs e)
        {
            // freezing col?
            if (_rowCol.X > -1)
            {
                // The event carries the current Frozen count, not the hovered column. Starting the
                // freeze also scrolls the grid to its first column or row.
                var args = new RowColEventArgs(-1, _view.Cols.Frozen);
                _view.OnBeforeFreezeColumn(args);
                if (!args.Cancel)
                {
                    _state = MouseStateEnum.Freezing;
                    UpdateFreezeCol(e, true);
                    return true;
                }
            }

            // freezing row?
            if (_rowCol.Y > -1)
            {
                var args = new RowColEventArgs(_view.Rows.Frozen, -1);
                _view.OnBeforeFreezeRow(args);
                if (!args.Cancel)
                {
                    _state = MouseStateEnum.Freezing;
                    UpdateFreezeRow(e, true);
                    return true;
                }
            }

            return false;
        }
        internal bool HandleDownHeaders(MouseEventArgs e)
        {
            // Presses outside any cell reach none of the header actions.
            if (_htDown.Column < 0 || _htDown.Row < 0)
                return false;

            // check filter button
            if (_htDown.Type == HitTestTypeEnum.FilterIcon)
            {
                ResetMouse();
                _view._filterHandler.HandleClick(_htDown);
                return true;
            }

            // check unpin button
            if (_htDown.Type == HitTestTypeEnum.PinIcon)
            {
                ResetMouse();
                var col = _htDown.Column;
                switch (_view.AllowPinning)
                {
                    // SingleColumn moves one column across the frozen boundary. With Fixed = 1 and
                    // Frozen = 3, unpinning column 2 drops Frozen to 2 and moves the column to
                    // index 3, just past the frozen block. Pinning column 7 with Frozen = 2 moves
                    // it to index 3 and then raises Frozen to 3.
                    case AllowPinning.SingleColumn:
                        // toggle only one column
                        if (_view.Cols.IsFrozen(col))
                        {
                            _view.Cols.Frozen--;
                            _view.Cols.Move(col, _view.Cols.Fixed + _view.Cols.Frozen);
                        }
                        else
                        {
                            _view.Cols.Move(col, _view.Cols.Fixed + _view.Cols.Frozen);
                            _view.Cols.Frozen++; 
                        }
                        return true;
                    // ColumnRange freezes everything up to the clicked column: with Fixed = 1,
                    // clicking column 4 sets Frozen to 4. Clicking the same column again while
                    // Frozen is already 4 unfreezes all columns.
                    case AllowPinning.ColumnRange:
                        // unfroze only columns
                        int newFreeze = col - _view.Cols.Fixed + 1;
                        if (_view.Cols.Frozen != newFreeze)
                            _view.Cols.Frozen = newFreeze;
                        else
                            _view.Cols.Frozen = 0;
                        return true;
                }
            }

            // check expression editor icon
            if (_htDown.Type == HitTestTypeEnum.ExpressionIcon)
            {
                // The expression editor opens only for the left button. No branch below matches
                // this hit type, so the method then returns false and HandleDown goes on to the
                // selection step.
                ResetMouse();
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    _view.GridModel.ExpressionHelper.OpenExpressionEditorForm(_htDown.Column);
                }
            }

            // A scrollable column header becomes PreDragging when dragging or sorting is allowed
            // and the modifiers are none or exactly Ctrl. Whether the press becomes a drag or a
            // sort is decided later by HandleDrag or HandleUp.
            if (_htDown.Type == HitTestTypeEnum.ColumnHeader)
            {
                // start dragging?
                if (_htDown.Column >= _view.Cols.Fixed &&
                    (AllowDragCol(_htDown.Column) || AllowSortCol(_htDown.Column)) &&
                    (Control.ModifierKeys == 0 || Control.ModifierKeys == Keys.Control))
                {
                    _state = MouseStateEnum.PreDragging;
                    _rowCol = new Point(_htDown.Column, -1);
                    _view.ShowCell(-1, _rowCol.X);
                    return true;
                }
            }

            if (_htDown.Type == HitTestTypeEnum.RowHeader)
            {
                // start dragging?
                if (AllowDragRow(_htDown.Row) && Control.ModifierKeys == 0)
                {
                    // Row headers enter PreDragging only when row dragging is allowed and no
                    // modifier key is held. Row headers never sort.
                    _state = MouseStateEnum.PreDragging;
                    _rowCol = new Point(-1, _htDown.Row);
                    _view.ShowCell(_rowCol.Y, -1);
                    return true;
                }
            }

            if (_htDown.Type == HitTestTypeEnum.ColumnPickerIcon)
            {
                // The column picker toggles at once, and the mouse state is left unchanged.
                _view.ShowOrCloseColumnPicker(null);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the index of the outline-bar button under the point, or -1. It needs a tree
        /// column, a valid non-footer row, the ButtonBar flag, at least one fixed row, and a cell
        /// whose display rectangle starts at or above the top of the client area.
        /// </summary>
        internal int GetOutlineButton(int x, int y, int rowIndex, int columnIndex)
        {
            GridTree t = _view.GridModel.Tree;
            if (t.TreeWidth(columnIndex) == 0)
                return -1;

            RowCollection rows = _view.Rows;
            if (rows == null)
                return -1;

            if (rowIndex < 0 || rows.Count <= rowIndex)
                return -1;

            Row row = rows[rowIndex];
            if (row == null)
                return -1;

            if (row.IsFooter)
                return -1;

            if (!t.IsFlagSet(TreeStyleFlags.ButtonBar) || rows.Fixed == 0)
                return -1;

            Rectangle rc = _view.GetCellRectDisplay(rowIndex, columnIndex);
            // _maxNodeLevel is the deepest node level. The bar holds one button per level plus one
            // more, so a maximum level of 2 gives buttons 0 to 3.
            int maxLevel = rows._maxNodeLevel;

            //Check mouse pos if row partially visible
            if (rc.Y > 0)
                return -1;

            //Visibiliy row with highest index
            Rectangle rcLast = _view.GetCellRectDisplay(rows.Count - 1, columnIndex);

            // Points below the bottom of the last row are ignored even when they fall inside the
            // outline cell's column.
            if (rcLast.Y + rcLast.Height < y)
                return -1;

            //Buttons for every level and for "+" button
            for (int i = 0; i <= maxLevel + 1; i++)
            {
                // GetButtonRect places button i inside the cell, and the first button containing
                // the point returns its index.
                var buttonRectangle = t.GetButtonRect(rc, i, _view.Rtl);
                if (buttonRectangle.Contains(x, y))
                    return i;
            }

            return -1;
        }
        internal bool GetTreeButton(int x, int y, int row, int col)
        {
            // True when the point falls inside the rectangle the tree reports for this cell's
            // expand or collapse button.
            return _view.Tree.GetButtonRect(row, col).Contains(x, y);
        }
        internal bool HandleDownTree(MouseEventArgs e)
        {
            // outline bar?
            int row = _htDown.Row, col = _htDown.Column;
            BrateTra c1fg = _view as BrateTra;
            if (c1fg != null && row > -1 && col > -1)// use merged cell top-left cell if exist
            {
                var rg = c1fg.GetMergedRange(row, col);
                row = rg.r1; col = rg.c1;
            }

            // A button-bar hit passes that level to Tree.Show and uses up the press.
            var level = GetOutlineButton(e.X, e.Y, row, col);
            if (level > -1)
            {
                // yes!
                _view.GridModel.Tree.Show(level);
                return true;
            }
            
            // tree button?
            if (GetTreeButton(e.X, e.Y, row, col))
            {
                // Looks up the node of the top-left cell of the merged range.
                Node node = _view.Rows[row].Node;

                // ctrl/shift+click to expand/collapse multi-levels
                if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) != 0)
                {
                    // With Shift or Ctrl the whole level changes. Clicking a collapsed node at
                    // level 1 calls Tree.Show(2), and clicking an expanded one calls Tree.Show(1).
                    level = node.Level;
                    if (node.Collapsed)
                        level++;
                    _view.GridModel.Tree.Show(level);
                }

                // specific node
                else
                {
                    // A plain click toggles only this node.
                    node.Collapsed = !node.Collapsed;
                }
                return true;
            }
            return false;
        }
        private bool HandleDownDetail(MouseEventArgs e)
        {
            // Detail toggling applies only to presses on a real cell in column 0 when fixed
            // columns exist, and only when the row is a RowWithDetails.
            int row = _htDown.Row, col = _htDown.Column;
            if (row < 0 || col < 0)
                return false;

            BrateTra c1fg = _view as BrateTra;
            var r = c1fg.Rows[row];
            if (c1fg != null && col == 0 && c1fg.Cols.Fixed > 0)
            {
                Rectangle rc = _view.GetCellRectDisplay(row, col);
                var rr = r as RowWithDetails;

                if (rr != null)
                {
                    // The glyph is chosen from the Collapsed flag and used only for its size,
                    // which centres the hit rectangle in the cell.
                    GlyphEnum g = rr.Collapsed ? GlyphEnum.DetailsExpanded : GlyphEnum.DetailsCollapsed;
                    System.Drawing.Image img = _view.Glyphs[g];
                    Rectangle buttonRect = Rectangle.Empty;
                    // RTL example: rc.Right = 400, width 20, glyph 10 gives x = 400 - 10 - 5 =
                    // 385, so the rectangle spans 385 to 395. Left to right, the same widths give
                    // x = 5.
                    if (_view.Rtl)
                        buttonRect = new Rectangle(rc.Right - img.Width - (rc.Width - img.Width) / 2, rc.Y + (rc.Height - img.Height) / 2, img.Width, img.Height);
                    else
                        buttonRect = new Rectangle((rc.Width - img.Width) / 2, rc.Y + (rc.Height - img.Height) / 2, img.Width, img.Height);

                    if (buttonRect.Contains(e.Location))
                    {
                        // A press inside the glyph flips the details state and ends mouse handling
                        // for this press.
                        rr.Collapsed = !rr.Collapsed;
                        return true;
                    }
                }
            }
            return false;
        }
        // Handle mouse down(selection)
        internal bool HandleDownSelection(MouseEventArgs e)
        {
            // At run time a selection press needs focus and mouse capture. In design mode, or
            // while the grid designer is active, both are skipped.
            if (!_view.GetDesignMode() && !_view.GridModel._designerActive)
            {
                if (!_view.Focused)
                    return false;

                if (!_view.Capture)
                    return false;
            }

            // Starts as a single-cell range at the press cell. An invalid press cell ends the
            // method with false.
            CellRange sel = new CellRange(_view.GridModel, _htDown.Row, _htDown.Column);
            if (sel.r1 < 0 || sel.c1 < 0)
                return false;

            bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
            bool ctrl = (Control.ModifierKeys & Keys.Control) != 0;

            // start selecting
            bool fRow = _view.Rows.IsFixed(sel.r1);
            bool fCol = _view.Cols.IsFixed(sel.c1);

            // adjust selection to fixed cells
            int i;
            // A press in a fixed header row selects the whole column, meaning every non-fixed row.
            // When there are no data rows, both ends become -1.
            if(fRow)
            {
                sel.r1 = _view.Rows.Fixed;
                sel.r2 = _view.Rows.Count - 1;
                if(sel.r1 > sel.r2) sel.r2 = sel.r1 = i = -1;
            }
            // A press in a fixed header column selects the whole row, meaning every non-fixed
            // column, or -1 when there are none.
            if(fCol)
            {
                sel.c1 = _view.Cols.Fixed;
                sel.c2 = _view.Cols.Count - 1;
                if(sel.c1 > sel.c2) sel.c2 = sel.c1 = i = -1;
            }

            // Frozen flags are recorded only for data rows and columns, so header presses never
            // use the frozen hit test during the drag.
            _frozenCol = !fCol && _view.Cols.IsFrozen(_htDown.Column);
            _frozenRow = !fRow && _view.Rows.IsFrozen(_htDown.Row);

            // adjust extension based on selection mode
            switch (_view.SelectionMode)
            {
                case SelectionModeEnum.Cell:
                case SelectionModeEnum.CellRange:
                case SelectionModeEnum.MultiRange:
                    // In cell modes a header press collapses the whole-row or whole-column range
                    // to the current row or column. For example, a column-header click selects
                    // that column's cell in the current row.
                    if (fRow) sel.r2 = sel.r1 = i = _view.Row;
                    if (fCol) sel.c2 = sel.c1 = i = _view.Col;

                    // multi-range?
                    if (shift)
                    {
                        // Shift extends the last range. Without Ctrl the stored ranges are
                        // cleared, so a plain click starts a single range.
                        _view.SelHandler.ExtendLastRange(sel);
                    }
                    // single range
                    else if (!ctrl)
                    {
                        _view.SelHandler.ClearRanges();
                    }
                    break;

                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                case SelectionModeEnum.ListBox:
                    // Row-based modes ignore presses on column headers, and row-header presses
                    // keep their row with the current column.
                    if (fRow)
                        return false;
                    if (fCol) sel.c2 = sel.c1 = i = _view.Col;
                    break;

                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    // Column modes ignore presses on row headers, and column-header presses keep
                    // their column with the current row.
                    if (fCol)
                        return false;
                    if (fRow) sel.r2 = sel.r1 = i = _view.Row;
                    break;

                case SelectionModeEnum.Default:
                    // can't change mode at this time, so go with rows
                    if (fRow && fCol)
                    {
                        // In Default mode the fixed corner selects all data cells. A second Select
                        // runs when a selection handler left a different range.
                        if (sel.IsValid)
                        {
                            _view.Select(sel, false);
                            if (!_view.Selection.Equals(sel))//algorithm can be changed by selection changed handler
                            {
                                _view.Select(sel, false);
                            }
                        }
                        return true;
                    }
                    break;
            }

            // list selection toggles items
            if (ctrl && _view.SelectionMode == SelectionModeEnum.ListBox)
            {
                // Ctrl+click in ListBox mode toggles rows. It records the current selection and
                // the desired state, applies it to the pressed row, and enters SelectingList for
                // the drag.
                if (_view.SelHandler._selCancel == false)
                {
                    _state = MouseStateEnum.SelectingList;
                    _listSelection = _view.Rows.Selected;
                    _listSelect = !_view.Rows[_htDown.Row].Selected;
                    _view.SelectList(_htDown.Row, _view.Col, _listSelect, null);
                    return true;
                }
            }

            // start selecting
            _state = MouseStateEnum.SelectingStart;

            // The drag state follows what was pressed. A column-header press drags across columns,
            // a row-header press drags across rows, and the corner leaves no drag state.
            if (fRow)
                _state = MouseStateEnum.SelectingCols;
            if (fCol)
                _state = MouseStateEnum.SelectingRows;
            if (fCol && fRow)
                _state = MouseStateEnum.None;

            // A grid with no data rows or columns gets -1 on that axis, which makes the range
            // invalid so nothing is selected.
            if (_view.Rows.Count == _view.Rows.Fixed)
                sel.r2 = sel.r1 = i = -1;
            if (_view.Cols.Count == _view.Cols.Fixed)
                sel.c2 = sel.c1 = i = -1;

            // extend selection dragging?
            if (shift && _view.SelHandler.CanExtend())
            {
                HandleDragSelection(e);
            }

            // reset selection to last down
            else
            {
                if (sel.IsValid)
                {
                    _view.Select(sel, false);
                    // Select is repeated only when the selection still differs and no selection
                    // event flag was raised. A handler that changed or cancelled the selection on
                    // purpose is therefore not overridden.
                    if (_view.Selection.Equals(sel) == false &&
                        sel.IsValid &&
                        !_view.SelHandler._selCancel &&
                        !_view._selChangedBeforeSelChanged &&
                        !_view._selChangedRowColChanged &&
                        !_view._selChangedAfterSelChanged &&
                        !_view._selChangedLeaveCell &&
                        !_view._selChangedEnterCell)
                    {
                        _view.Select(sel, false);
                    }
                }
            }
            // Returns true even when no range was valid, so HandleDown treats the press as handled
            // unless the selection was cancelled.
            return true;
        }
        // Handle mouse dragging
        internal bool HandleDrag(MouseEventArgs e)
        {
            // stop auto-scrolling
            _scrollTimer.Enabled = false;

            // button?
            if ((e.Button & MouseButtons.Left) == 0)
                return false;

            // get position
            if (_state == MouseStateEnum.Resizing)
            {
                // Resizing only moves the marquee line. The new size is applied in HandleUp.
                if (_rowCol.X > -1)
                    UpdateResizeColumn(e, false);

                if (_rowCol.Y > -1)
                    UpdateResizeRow(e, false);
                return true;
            }

            // dragging freeze marker
            if (_state == MouseStateEnum.Freezing)
            {
                // Freezing moves the boundary marker and updates _dragTarget. The Frozen count
                // changes only on mouse up.
                if (_rowCol.X > -1)
                    UpdateFreezeCol(e, false);

                if (_rowCol.Y > -1)
                    UpdateFreezeRow(e, false);
                return true;
            }

            // dragging column?
            if (_state == MouseStateEnum.Dragging && _rowCol.X >= 0)
            {
                int dx = 0;
                // Within MOUSE_THRESHOLD_SCRL pixels of an edge of _scroll, the grid scrolls one
                // step. The recursive call then reruns this method with the new scroll position.
                if (_scroll.Right - e.X < GridMouseHandler.MOUSE_THRESHOLD_SCRL)
                    dx = 1;
                if (e.X - _scroll.Left < GridMouseHandler.MOUSE_THRESHOLD_SCRL)
                    dx = -1;
                // ScrollWhileDragging sets the state back to PreDragging, so the recursive call
                // goes through the start-drag branch again. That recomputes _scroll and the drag
                // range, provided the pointer is still more than MOUSE_THRESHOLD_DRAG pixels from
                // the press point.
                if (dx != 0 && ScrollWhileDragging(dx, 0))
                    return HandleDrag(e);

                // Otherwise only the target gap and the marker line move.
                UpdateDragCol(e, false);
                return true;
            }

            // dragging row?
            if (_state == MouseStateEnum.Dragging && _rowCol.Y >= 0)
            {
                int dy = 0;
                if (_scroll.Bottom - e.Y < GridMouseHandler.MOUSE_THRESHOLD_SCRL)
                    dy = 1;
                if (e.Y - _scroll.Top < GridMouseHandler.MOUSE_THRESHOLD_SCRL)
                    dy = -1;
                if (dy != 0 && ScrollWhileDragging(0, dy))
                    return HandleDrag(e);

                UpdateDragRow(e, false);
                return true;
            }

            // start dragging?
            var distX = Math.Abs(e.X - _htDown.X);
            var distY = Math.Abs(e.Y - _htDown.Y);
            // A column drag starts only after more than 10 horizontal pixels. Pressing at x = 100
            // starts it at x = 111 but not at x = 110. Rows use the vertical distance in the same
            // way.
            if (_state == MouseStateEnum.PreDragging &&
                _rowCol.X >= _view.Cols.Fixed &&
                AllowDragCol(_rowCol.X) &&
                distX > GridMouseHandler.MOUSE_THRESHOLD_DRAG)
            {
                // start dragging columns!
                _scroll = _view.GetScrollableRectangle(false);
                // UpdateDragCol may refuse to start when no neighbouring column can move. The
                // state then stays PreDragging and the method still returns true.
                UpdateDragCol(e, true);
                return true;
            }
            else if (_state == MouseStateEnum.PreDragging &&
                     _rowCol.Y >= _view.Rows.Fixed &&
                     AllowDragRow(_rowCol.Y) &&
                     distY > GridMouseHandler.MOUSE_THRESHOLD_DRAG)
            {
                // start dragging rows!
                _scroll = _view.GetScrollableRectangle(false);
                UpdateDragRow(e, true);
                return true;
            }

            // update selection
            if (HandleDragSelection(e))
            {
                // start auto-scroll timer in case selection changed
                _scrollTimer.Enabled = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Moves the selection to the cell under the pointer according to the phase set at mouse
        /// down. Pointers past the grid map to the last row or column, and pointers over headers
        /// map to the first visible data row or column.
        /// </summary>
        internal bool HandleDragSelection(MouseEventArgs e)
        { // get dragging info
            var rows = _view.Rows;
            var cols = _view.Cols;
            // Two hit tests differ only in the third GetCellAt argument. rc1 is used for an axis
            // while the press began in frozen cells and the pointer is still in them, and rc2 is
            // used otherwise.
            Point rc1 = _view.GetCellAt(e.X, e.Y, true, true);
            Point rc2 = _view.GetCellAt(e.X, e.Y, false, true);
            Point rc = new Point(0, 0);
            rc.X = _frozenCol ? rc1.X : rc2.X;
            rc.Y = _frozenRow ? rc1.Y : rc2.Y;
            // Once the pointer leaves the frozen area, the flag is cleared for the rest of the
            // gesture, so later moves use rc2 on that axis.
            if (_frozenCol && !cols.IsFrozen(rc.X))
                _frozenCol = false;
            if (_frozenRow && !rows.IsFrozen(rc.Y))
                _frozenRow = false;
            // Values below -1 are replaced with the last index from GetLast, and -1 itself is
            // kept.
            if(rc.X < -1)
                rc.X = cols.GetLast();
            if(rc.Y < -1)
                rc.Y = rows.GetLast();
            // A pointer over the header rows snaps to the first visible data row by skipping
            // hidden rows. The scan stops at the last row even when that row is hidden.
            if (rc.Y < rows.Fixed && rows.Count > rows.Fixed)
            {
                rc.Y = rows.Fixed;
                while (rc.Y < rows.Count - 1 && !rows[rc.Y].IsVisible)
                    rc.Y++;
            }
            if (rc.X < cols.Fixed && cols.Count > cols.Fixed)
            {
                rc.X = cols.Fixed;
                while (rc.X < cols.Count - 1 && !cols[rc.X].IsVisible)
                    rc.X++;
            }

            // do it!
            bool drag = _view.SelHandler.CanExtend();
            // CanExtend decides whether to grow the range from its anchor or move a single
            // selection to the new cell.
            switch (_state)
            {
                case MouseStateEnum.SelectingStart:
                case MouseStateEnum.SelectingMove:
                    // multi?
                    if (_view.SelectionMode == SelectionModeEnum.MultiRange)
                    {
                        // In MultiRange, Shift extends the last stored range and no modifier
                        // clears the others. Ctrl keeps the earlier ranges so the new one is
                        // added.
                        if ((Control.ModifierKeys & Keys.Shift) != 0)
                            _view.SelHandler.ExtendLastRange(rc.Y, rc.X);
                        else if ((Control.ModifierKeys & Keys.Control) == 0)
                            _view.SelHandler.ClearRanges();
                    }

                    // extend/resize
                    if (drag)
                        _view.ExtendSelection(rc, true);
                    else
                        _view.Select(rc, true);
                    return true;

                // List selection applies the gesture's select or deselect state across rows, using
                // the snapshot taken at press time.
                case MouseStateEnum.SelectingList:
                    _view.SelectList(rc.Y, rc.X, _listSelect, _listSelection);
                    return true;

                // A row-header drag changes only the row end of the selection, keeping the column
                // end. The new row end is scrolled into view.
                case MouseStateEnum.SelectingRows:
                    if (drag)
                        _view.ExtendSelection(rc.Y, _view.ColSel, false);
                    else
                        _view.Select(rc.Y, _view.Col, true);
                    _view.ShowCell(_view.RowSel, -1);
                    return true;

                // A column-header drag changes only the column end and scrolls it into view.
                case MouseStateEnum.SelectingCols:
                    if (drag)
                        _view.ExtendSelection(_view.RowSel, rc.X, false);
                    else
                        _view.Select(_view.Row, rc.X, true);
                    _view.ShowCell(-1, _view.ColSel);
                    return true;
            }
            return false;
        }

        // MouseUp
        internal bool HandleUp(MouseEventArgs e)
        {// button?

            // Only left-button releases finish gestures. Other buttons return false and leave the
            // state unchanged.
            if ((e.Button & MouseButtons.Left) == 0)
                return false;

            // resizing?
            if (_state == MouseStateEnum.Resizing && _rowCol.X > -1 && e.X != _htDown.X)
            {
                var args = new RowColEventArgs(-1, _rowCol.X);
                // In RTL the delta is mirrored. A column 80 pixels wide, pressed at x = 200 and
                // released at x = 230 becomes 110 pixels, or 50 pixels in RTL. Results below 1 are
                // raised to 1.
                int dx = _view.Rtl ? _htDown.X - e.X : e.X - _htDown.X;
                int width = _view.Cols[_rowCol.X].WidthDisplay + dx;
                if (width < 1)
                    width = 1;
                // Uniform modes store the new width as the default and call ResizeCol with -1.
                // Other modes give the new width to the column or to the selected columns.
                if (ResizeUniform(_view.AllowResizing))
                {
                    _view.Cols.DefaultSize = width;
                    ResizeCol(_rowCol.X, -1);
                } 
                else
                {
                    ResizeCol(_rowCol.X, width);
                }                
                // The invalidate reset repaints the grid to remove the marquee before
                // AfterResizeColumn fires.
                ResetMouse(true);
                _view.OnAfterResizeColumn(args);
                return true;
            }
            if (_state == MouseStateEnum.Resizing && _rowCol.Y > -1 && e.Y != _htDown.Y)
            {
                var args = new RowColEventArgs(_rowCol.Y, -1);
                // Footer rows are resized from their top border, so moving up makes them taller.
                // The delta is inverted for them.
                int dy = _isFooter
                    ? _htDown.Y - e.Y
                    : e.Y - _htDown.Y;
                int height = _view.Rows[_rowCol.Y].HeightDisplay + dy;
                if (height < 1)
                    height = 1;

                if (ResizeUniform(_view.AllowResizing))
                {
                    _view.Rows.DefaultSize = height;
                    ResizeRow(_rowCol.Y, -1);
                }
                else
                {
                    ResizeRow(_rowCol.Y, height);
                }

                ResetMouse(true);
                _view.OnAfterResizeRow(args);
                return true;
            }

            // completed freeze?
            if (_state == MouseStateEnum.Freezing && _rowCol.X > -1)
            {
                // _dragTarget is the gap before which the boundary sits. With Fixed = 1 and a
                // target of 4, Frozen becomes 3.
                _view.Cols.Frozen = _dragTarget - _view.Cols.Fixed;
                var args = new RowColEventArgs(-1, _view.Cols.Frozen);
                ResetMouse(true);
                _view.OnAfterFreezeColumn(args);
                return true;
            }
            if (_state == MouseStateEnum.Freezing && _rowCol.Y > -1)
            {
                // Same calculation for rows. With Fixed = 1 and a target of 1, no rows stay
                // frozen.
                _view.Rows.Frozen = _dragTarget - _view.Rows.Fixed;
                var args = new RowColEventArgs(_view.Rows.Frozen, -1);
                ResetMouse(true);
                _view.OnAfterFreezeRow(args);
                return true;
            }

            // completed drag?
            if (_state == MouseStateEnum.Dragging && _rowCol.X > -1)
            {
                // but only if the target is different from the existing one
                int col = _rowCol.X;
                int pos = _dragTarget;
                // Gaps col and col + 1 border the dragged column itself, so dropping there moves
                // nothing. For a later gap, the index drops by one because removing the column
                // shifts later columns left: column 2 dropped at gap 6 ends at index 5.
                if (pos != col && pos != col + 1)
                {
                    if (pos > col)
                        pos--;
                    int colGroup = -1;
                    // In a multi-row layout the pressed header row is passed as the group, when
                    // the press lies in the multi-row range.
                    if (_view.MultiRow.Enabled && _view.MultiRow.IsInRange(_htDown.Row, col))
                    {
                        colGroup = _htDown.Row;
                    }
                    var args = new DragRowColEventArgs(colGroup, col, pos);
                    _view.OnBeforeDragColumn(args);
                    // Handlers may cancel the move or change its column and position. Cols.Move
                    // uses the values from the event arguments.
                    if (!args.Cancel)
                    {
                        _view.Cols.Move(args.Col, args.Position);
                        _view.OnAfterDragColumn(args);
                    }
                }
                ResetMouse(true);
                return true;
            }
            if (_state == MouseStateEnum.Dragging && _rowCol.Y > -1)
            {
                // but only if the target is different from the existing one
                int row = _rowCol.Y;
                int pos = _dragTarget;
                // Same gap arithmetic as for columns. The rest of the drop then moves the current
                // row to the computed position and raises AfterDragRow.
                if (pos != row && pos != row + 1)
                {
                    if (pos > row) pos--;
                    var args = new DragRowColEventArgs(row, -1, pos);
                    _view.OnBeforeDragRow(args);
                    if (!args.Cancel)
                    {
                        _view.Rows.Move(args.Row, args.Position);
                        // The current row is set to pos, which is computed before the event and
                        // not read from the arguments after handlers ran.
                        if (_view.Row != pos)
                            _view.Row = pos;
                        _view.OnAfterDragRow(args);
                    }
                }
                ResetMouse(true);
                return true;
            }

            // prepare for dragging?
            if (_state == MouseStateEnum.PreDragging && !_view.GetDesignMode())
            {
                // handle sorting
                Point rc = _view.GetCellAt(e.X, e.Y);
                // A release over the pressed column header sorts it, because a header press that
                // never became a drag is a sort request.
                int row = rc.Y, col = rc.X;
                if (_rowCol.X == col)// TwoClickSorting
                {
                    // In multi-row layouts the header position maps to its data column before the
                    // sort check. Releases over multi-row header rows return true without sorting
                    // or resetting.
                    col = _view.MultiRow.GetDataColumnIndex(row, col);
                    if (AllowSortCol(col))
                    {
                        if (_view.MultiRow.Enabled && row < _view.MultiRow.HeaderRowCount)
                            return true;
                        // Only a fixed (header) cell sorts. Holding exactly Ctrl is passed as the
                        // flag argument of MouseSort.
                        if (_view.GridModel.IsCellFixed(row, col))
                        {
                            // simple toggle sort
                            _view.MouseSort(col, Control.ModifierKeys == Keys.Control);
                            ResetMouse();
                            return true;
                        }
                    }
                }
            }

            // completed selection
            if (_state == MouseStateEnum.SelectingStart || _state == MouseStateEnum.SelectingMove)
            {
                // show selection extent (but not if it was cancelled!)
                if (!_view.SelHandler._selCancel)
                {
                    // The far corner of the finished range is scrolled into view unless a handler
                    // cancelled the selection.
                    CellRange sel = _view.SelHandler.GetRange();
                    _view.ShowCell(sel.r2, sel.c2);
                }

                // handle event before resetting
                if (_view.SelHandler.SelectionMode == SelectionModeEnum.MultiRange &&
                    (Control.ModifierKeys & Keys.Shift) == 0)
                    _view.SelHandler.AddCurrentToRanges();

                // done
                ResetMouse();
                return true;
            }

            // toggle selection and sort if mouse didn't move
            if (_state == MouseStateEnum.PreDragging)
            {
                // A header press that never dragged and did not sort selects the column or row, as
                // a plain click would.
                HandleDownSelection(e);
                ResetMouse();
                return true;
            }

            // mouse up not handled
            ResetMouse();
            // Any other release clears the state and tells the caller the release was not handled
            // here.
            return false;
        }
        /// <summary>
        /// Resizes one row, or every selected row when the selection spans all data columns and
        /// contains this row. Size -1 is passed by the uniform paths after Rows.DefaultSize is set.
        /// </summary>
        internal void ResizeRow(int row, int size)
        {
            // resize whole selected rows
            var sel = GetResizeSelection(false);
            if (sel.c1 == _view.Cols.Fixed && sel.c2 == _view.Cols.Count - 1  // not if full grid selected  (TWI ##202356)
                && sel.ContainsRow(row))
            {
                for (row = sel.r1; row <= sel.r2; row++)
                    _view.Rows[row].Height = size;
            }
            else _view.Rows[row].Height = size;

        }
        /// <summary>
        /// Resizes one column, or every selected column when the selection spans all data rows and
        /// contains this column. The uniform paths pass size -1.
        /// </summary>
        internal void ResizeCol(int col, int size)
        {
            // resize whole selected columns
            var sel = GetResizeSelection(true);
            if (sel.r1 == _view.Rows.Fixed && sel.r2 == _view.Rows.Count - 1  // not if full grid selected  (TWI ##202356)
                && sel.ContainsCol(col))
            {
                for (col = sel.c1; col <= sel.c2; col++)
                    _view.Cols[col].Width = size;
            }
            else _view.Cols[col].Width = size;

        }

        // Double-Click
        internal bool HandleDblClick(System.Windows.Forms.MouseEventArgs e)
        { // resize?
            // Double-clicking a column border auto-sizes that column. When the selection covers
            // whole columns and includes it, every selected column is auto-sized.
            if (_htDown.Type == HitTestTypeEnum.ColumnResize)
            {
                ResetMouse();

                int cx = GetResizeColumn(e.X, e.Y);
                if (cx > -1)
                {
                    var sel = GetResizeSelection(true);
                    if (sel.ContainsCol(cx) && (sel.r1 == _view.Rows.Fixed) && (sel.r2 == _view.Rows.Count - 1))
                    {
                        var cr = _view.Selection;
                        AutoSizeColumns(cr.LeftCol, cr.RightCol);
                    }
                    else
                    {
                        AutoSizeColumns(cx, cx);
                    }
                }
                return true;
            }

            // resize?
            if (_htDown.Type == HitTestTypeEnum.RowResize)
            {
                ResetMouse();

                int cy = GetResizeRow(e.X, e.Y);
                if (cy > -1)
                {
                    var sel = GetResizeSelection(false);
                    var m = _view.SelectionMode;

                    // use full-rows for Row, RowRange, ListBox
                    if (m == SelectionModeEnum.Row || m == SelectionModeEnum.RowRange || m == SelectionModeEnum.ListBox)
                    {
                        sel.c1 = _view.Cols.Fixed;
                        sel.c2 = _view.Cols.Count - 1;
                    }

                    if (sel.ContainsRow(cy) && sel.c1 == _view.Cols.Fixed && sel.c2 == _view.Cols.Count - 1)
                    {
                        // ListBox mode auto-sizes each selected row separately inside
                        // BeginUpdate/EndUpdate, since its selected rows need not be contiguous.
                        if (_view.SelectionMode == SelectionModeEnum.ListBox)
                        {
                            // for ListBox selection mode, autosize all selected rows
                            _view.BeginUpdate();
                            for (int i = 0; i < _view.Rows.Count; i++)
                                if (_view.Rows[i].Selected)
                                    AutoSizeRows(i, i);
                            _view.EndUpdate();
                        }
                        else
                        {
                            var cr = _view.Selection;
                            AutoSizeRows(cr.TopRow, cr.BottomRow);
                        }
                    }
                    else
                    {
                        AutoSizeRows(cy, cy);
                    }
                }
                return true;
            }

            // check editor
            if (_htDown.Type == HitTestTypeEnum.Cell || _htDown.Type == HitTestTypeEnum.EditButton)
            {
                if (HandleDownEditor(true))
                    return true;
            }

            // Mouse cancelled
            ResetMouse();
            return false;
        }
        /// <summary>
        /// Returns the current selection, widened to full rows for row-based modes when rows are
        /// resized and to full columns for column modes when columns are resized. The widened copy
        /// is what ResizeRow/ResizeCol test against.
        /// </summary>
        private CellRange GetResizeSelection(bool col)
        {
            var sel = _view.Selection;
            switch (_view.SelectionMode)
            {
                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                case SelectionModeEnum.ListBox:
                    if (!col)
                    {
                        sel.c1 = _view.Cols.Fixed;
                        sel.c2 = _view.Cols.Count - 1;
                    }
                    break;
                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    if (col)
                    {
                        sel.r1 = _view.Rows.Fixed;
                        sel.r2 = _view.Rows.Count - 1;
                    }
                    break;
            }
            return sel;
        }
        /// <summary>
        /// Auto-sizes each column in the range. A cancelled BeforeAutosizeColumn skips only that
        /// column. The After event reused is the resize event, not an autosize event.
        /// </summary>
        private void AutoSizeColumns(int col1, int col2)
        {
            for (int cx = col1; cx <= col2; cx++)
            {
                var args = new RowColEventArgs(-1, cx);
                _view.OnBeforeAutosizeColumn(args);
                if (!args.Cancel)
                {
                    // auto-size, update uniform
                    _view.AutoSizeCol(cx);
                    // In uniform modes the auto-sized width becomes the default for all columns,
                    // so the last column of the range sets the final default.
                    if (ResizeUniform(_view.AllowResizing))
                    {
                        _view.Cols.DefaultSize = _view.Cols[cx].WidthDisplay;
                        ResizeCol(cx, -1);
                    }
                    _view.OnAfterResizeColumn(args);
                }
            }
        }
        /// <summary>
        /// Row counterpart of AutoSizeColumns. Uniform modes spread the last auto-sized height
        /// through Rows.DefaultSize.
        /// </summary>
        private void AutoSizeRows(int row1, int row2)
        {
            for (int cy = row1; cy <= row2; cy++)
            {
                var args = new RowColEventArgs(cy, -1);
                _view.OnBeforeAutosizeRow(args);
                if (!args.Cancel)
                {
                    // auto-size, update uniform
                    _view.AutoSizeRow(cy);

                    if (ResizeUniform(_view.AllowResizing))
                    {
                        _view.Rows.DefaultSize = _view.Rows[cy].HeightDisplay;
                        ResizeRow(cy, -1);
                    }
                    _view.OnAfterResizeRow(args);
                }
            }
        }

        // Reset mouse-handling state
        internal void ResetMouse()
        {
            ResetMouse(false);
        }
        /// <summary>
        /// Clears every piece of gesture state: marquee, cursor, state, timer, target axes and list
        /// snapshot. It repaints only when asked, which HandleUp does after resize, freeze and drag
        /// gestures.
        /// </summary>
        internal void ResetMouse(bool invalidate)
        {
            _marquee.Reset();
            _view.SetTempCursor(GridCursors.Default);
            _state = MouseStateEnum.None;
            _scrollTimer.Enabled = false;
            _rowCol.X = _rowCol.Y = -1;
            _listSelection = null;
            if (invalidate) _view.Invalidate();
        }

        // cancel resizing/dragging (but reset state after the first cancel to allow selecting)
        internal void CancelDragResize()
        {
            // Only resize, freeze and header-drag states are cleared. Selection states are left as
            // they are, so a cancel does not interrupt a selection in progress.
            switch (_state)
            {
                case MouseStateEnum.Resizing:
                    ResetMouse(); break;
                case MouseStateEnum.Freezing:
                    ResetMouse(); break;
                case MouseStateEnum.PreDragging:
                    ResetMouse(); break;
                case MouseStateEnum.Dragging:
                    ResetMouse(); break;
            }
        }

        // editor handling
        internal bool HandleDownEditor(bool dblClick)
        {
            // get cell under mouse
            int row = _htDown.Row, col = _htDown.Column;
            // Editing uses the anchor cell of a merged range. A range that spills to the left
            // anchors on its right column, c2.
            BrateTra c1fg = _view as BrateTra;
            if (c1fg != null && row > -1 && col > -1)// use merged cell top-left cell if exist
            {
                var rg = c1fg.GetMergedRange(row, col);
                row = rg.r1; col = rg.Spill == SpillType.ToLeft ? rg.c2 : rg.c1;
            }
            if (_view.GridModel.IsBadRowCol(row, col))
                return false;

            // can edit it?
            var se = _view.CellHasEditor(row, col);
            if (se == false)
                return false;

            // can start editing?
            // this checks cell type, protect and ReadOnly properties
            var et = _view.EditHandler.GetEditorType(row, col);
            // Apart from checkboxes, fixed cells never edit, and a single click starts editing
            // only on cells with a button. Other cells need a double click.
            if (et != EditorTypeEnum.Checkbox)
            {
                if (_view.GridModel.IsCellFixed(row, col))
                    return false;
                if (!dblClick && !_view.CellHasButton(row, col, et))
                    return false;
            }

            // handle checkboxes
            if (et == EditorTypeEnum.Checkbox && _htDown.Type != HitTestTypeEnum.Checkbox)
                return false;

            // start editing
            if (!_view.StartEditing(row, col, _htDown.Point, dblClick))
                return false;

            // we did it!
            ResetMouse();
            return true;
        }

        // allow resizing/dragging verification
        private bool CanResize(bool rows, AllowResizingEnum ar)
        {
            // Both modes allow either axis. The Rows and Columns modes allow only their own axis,
            // and any other value allows none.
            switch (ar)
            {
                case AllowResizingEnum.Both:
                case AllowResizingEnum.BothUniform:
                    return true;

                case AllowResizingEnum.Rows:
                case AllowResizingEnum.RowsUniform:
                    return rows;

                case AllowResizingEnum.Columns:
                case AllowResizingEnum.ColumnsUniform:
                    return !rows;
            }

            return false;
        }
        /// <summary>
        /// True for the three Uniform modes, which resize through the collection DefaultSize
        /// instead of per item.
        /// </summary>
        private bool ResizeUniform(AllowResizingEnum ar)
        {
            switch (ar)
            {
                case AllowResizingEnum.BothUniform:
                case AllowResizingEnum.ColumnsUniform:
                case AllowResizingEnum.RowsUniform:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// True when either axis has more items than the fixed and frozen ones combined.
        /// </summary>
        private bool HasScrollableCells()
        {
            // check for scrollable rows
            RowColCollection rows = _view.Rows;
            if (rows.Count > rows.Fixed + rows.Frozen)
                return true;

            // check for scrollable columns
            RowColCollection cols = _view.Cols;
            if (cols.Count > cols.Fixed + cols.Frozen)
                return true;

            // not scrollable
            return false;
        }

        // hit-test for resizing
        private int GetResizeColumn(int x, int y)
        {
            // check for fixed cells
            var ar = _view.AllowResizing;
            // Only presses in header rows can resize columns. A point outside any cell, or in a
            // data row, gives -1 immediately.
            if (!CanResize(false, ar))
                return -1;
            Point rc = _view.GetCellAt(x, y);
            if (rc.X < 0 || rc.Y < 0 || rc.Y >= _view.Rows.Fixed)
                return -1;

            // get cell column
            int col = -1;
            // Left to right, if cell 3 spans x 100 to 180, then x = 178 is 2 pixels from the right
            // edge and gives column 3, while x = 101 is 1 pixel from the left edge and gives
            // column 2. RTL swaps which edge maps to the previous column.
            Rectangle r = _view.GetCellRectDisplay(rc.Y, rc.X);

            // look at borders
            if (r.Right - x < GridMouseHandler.MOUSE_THRESHOLD_SIZE)
                col = rc.X - (_view.Rtl ? 1 : 0);
            else if (x - r.X < GridMouseHandler.MOUSE_THRESHOLD_SIZE)
                col = rc.X - (_view.Rtl ? 0 : 1);

            // Hidden columns
            while (col > 0 && _view.Cols[col].SizeDisplay == 0)
                col--;

            // check column
            if (col < 0 || !_view.Cols[col].AllowResizing || _view.Cols[col].SizeDisplay == 0)
                return -1;

            // Do not resize column if the column, for header in, extends it
            if (_view.ExtendCol(col)) return -1;
            // Columns that disallow resizing, have no display size, or are extended to fill the
            // header give -1.
            return col;

        }
        private int GetResizeRow(int x, int y)
        {
            // check for fixed cells
            var ar = _view.AllowResizing;
            if (!CanResize(true, ar))
                return -1;
            // Only points in the fixed header columns can resize rows.
            Point rc = _view.GetCellAt(x, y);
            if (rc.X < 0 || rc.Y < 0 || rc.X >= _view.Cols.Fixed)
                return -1;

            // get cell row
            int row = -1;
            Rectangle r = _view.GetCellRectDisplay(rc.Y, rc.X);

            // look at borders
            if (_view.Footers.Fixed && _view.Rows[rc.Y].IsFooter)
            {
                if (r.Bottom - y < GridMouseHandler.MOUSE_THRESHOLD_SIZE)
                {
                    row = rc.Y + 1;
                    if (row > _view.Rows.Count - 1)
                        row = -1;
                }
                if (y - r.Y < GridMouseHandler.MOUSE_THRESHOLD_SIZE)
                    row = rc.Y;

            }
            else
            {
                // Regular rows: the bottom border resizes the row itself and the top border
                // resizes the row above.
                if (r.Bottom - y < GridMouseHandler.MOUSE_THRESHOLD_SIZE)
                    row = rc.Y;
                if (y - r.Y < GridMouseHandler.MOUSE_THRESHOLD_SIZE)
                    row =rc. Y - 1;
            }

            // hidden rows
            while (row > 0 && _view.Rows[row].SizeDisplay == 0)
                row--;

            // check row
            if (row < 0 || !_view.Rows[row].AllowResizing || _view.Rows[row].SizeDisplay == 0)
                return -1;
            return row;
        }

        // hit-test for freeze marker
        private int GetFreezeColumn(int x, int y)
        {
            // Detects the column freeze boundary by sampling one pixel on each side of the
            // pointer, mirrored in RTL. Returns the column whose edge is the boundary, or -1.
            AllowFreezingEnum allow = _view.AllowFreezing;
            switch (allow)
            {
                case AllowFreezingEnum.Columns:
                case AllowFreezingEnum.Both:
                    // look at next cells
                    var d = _view.Rtl ? -1 : +1;
                    Point rc1 = _view.GetCellAt(x - d, y);
                    Point rc2 = _view.GetCellAt(x + d, y);

                    // hit?
                    int col = _view.Cols.Fixed + _view.Cols.Frozen;
                    // The boundary lies before column Fixed + Frozen. With Fixed = 1 and Frozen =
                    // 2, a pointer whose samples fall in columns 2 and 3 returns 2, unless that
                    // column is extended to fill the header.
                    if (rc1.X < col && rc2.X >= col)
                    {
                        //In case that grid expand columns with the headder text and freeze
                        //multiple column at once, move the freeze point outside the extend column. 
                        //in this case the freeze position (rc2.X) will be already in the extend part
                        //and not even cause anything like a border due to it's position in almost header area
                        int maxPos = Math.Max(0, rc2.X - 1);
                        if (maxPos < 0 && col == 0 && _view.Cols.Count > 0)
                            maxPos = 0;
                        if (!_view.ExtendCol(maxPos))
                            return maxPos;
                    }

                    // or big jump? (S1 mouse > 1 row)
                    if (rc1.X != rc2.X && col > 0 && rc1.X > _view.RightCol)
                        return col;

                    // no freeze
                    break;
            }
            return -1;
        }
        /// <summary>
        /// Row counterpart of GetFreezeColumn, sampling one pixel above and below the pointer with
        /// no RTL mirroring.
        /// </summary>
        private int GetFreezeRow(int x, int y)
        {
            AllowFreezingEnum allow = _view.AllowFreezing;
            if (allow != AllowFreezingEnum.Rows && allow != AllowFreezingEnum.Both)
                return -1;

            // look at next cells
            var d = 1;
            Point rc1 = _view.GetCellAt(x, y - d);
            Point rc2 = _view.GetCellAt(x, y + d);

            // hit?
            int row = _view.Rows.Fixed + _view.Rows.Frozen;
            // With Fixed = 1 and Frozen = 0 the boundary sits before row 1. Samples in rows 0 and
            // 1 return 0, the row whose bottom edge marks it.
            if (rc1.Y < row && rc2.Y >= row)
            {
                int maxPos = rc2.Y - 1;
                if (maxPos < 0 && row == 0 && _view.Rows.Count > 0)
                    maxPos = 0;
                return maxPos;
            }

            // or big jump? (S1 mouse > 1 column)
            if (rc1.Y != rc2.Y && row > 0 && rc1.Y > _view.BottomRow)
                return row;
            return -1;
        }

        // marquees
        private void UpdateResizeColumn(MouseEventArgs e, bool start)
        {
            // starting column resize?
            if (start)
            {
                // calculate resizing area
                Rectangle r = _view.GetCellRectDisplay(0, _rowCol.X);
                // The resize area is the column's header strip. r itself is not used after this
                // block, and only the clamp limits set here matter.
                r.Y = 0;
                r.Height = _view.Rows[_view.Rows.Fixed - 1].Bottom;
                                
                //RTL
                if (_view.Rtl)
                {
                    // In RTL the line cannot move right of the column's right edge. Left to right
                    // it cannot move left of the left edge. With r.X = 100, a pointer at x = 80
                    // draws the line at x = 99.
                    _marqueeMin = Int32.MinValue;
                    _marqueeMax = r.Right;//start position of community rows
                    r.Width = r.Right;
                    r.X = 0;
                }
                else
                {
                    _marqueeMin = r.X;
                    _marqueeMax = Int32.MaxValue;
                    r.Width = _view.ClientRectangle.Right - r.X;
                }
            }
            // calculate line rectangle and update with marquee
            Rectangle rc = _view.ClientRectangle;
            // The marquee is a 3-pixel-wide, client-high line centred on the clamped pointer x.
            rc.X = Math.Min(_marqueeMax, Math.Max(_marqueeMin, e.X)) - 1;
            rc.Width = 3;
            _marquee.Update(rc);
        }
        private void UpdateResizeRow(MouseEventArgs e, bool start)
        {
            // starting row resize?
            if (start && _view.Rows.Fixed > 0)
            {
                // calculate resizing area
                Rectangle r = _view.GetCellRectDisplay(_rowCol.Y, 0);
                r.X = 0;
                r.Width = _view.Cols[_view.Cols.Fixed - 1].Right;
               
                if (_isFooter) 
                {
                    _marqueeMin = Int32.MinValue;
                    _marqueeMax = r.Bottom;
                }
                else
                {
                    r.Height = _view.ClientRectangle.Bottom - r.Y;
                    _marqueeMin = r.Y;
                    _marqueeMax = Int32.MaxValue;
                }
            }
            // cursor will control size

            // calculate line rectangle
            Rectangle rc = _view.ClientRectangle;
            // Only one side clamps, depending on footer status. The line is 3 pixels high and
            // centred on the pointer y.
            rc.Y = (_isFooter ? Math.Min(_marqueeMax, e.Y) : Math.Max(_marqueeMin, e.Y)) - 1;
            rc.Height = 3;

            // resize?
            _marquee.Update(rc);
        }
        internal void UpdateDragCol(MouseEventArgs e, bool start)
        {
            // starting column drag?
            if (start && _view.Rows.Fixed > 0)
            {
                // get target range
                _dragMax = _dragMin = _rowCol.X;
                while (_dragMin > _view.Cols.Fixed && AllowDragCol(_dragMin - 1)) _dragMin--;
                while (_dragMax < _view.Cols.Count - 1 && AllowDragCol(_dragMax + 1)) _dragMax++;
                if (_dragMax == _dragMin)
                    return;

                // start
                _state = MouseStateEnum.Dragging;
                _view.SetTempCursor(GridCursors.SizeWE);

                // calculate dragging area
                Rectangle r = _view.GetCellRectDisplay(0, _rowCol.X);
                r.Height = _view.Rows[_view.Rows.Fixed - 1].Bottom;
                r.Intersect(_view.ClientRectangle);
                r = _view.RectangleToScreen(r);
                Control control = GetTopLevelControl(_view);
                r = C1.Util.Win.Win32.GetDPIDependentRectangle(r, control);

                ControlPaint.FillReversibleRectangle(r, SystemColors.ControlLightLight);
            }

            // calculate target
            _dragTarget = GetTargetCol(e, true);

            // calculate marker to show position
            Rectangle rc = _view.ClientRectangle;
            rc.Width = 3;
            // The marker sits on the trailing edge of the column before the gap, the right edge or
            // the left in RTL. Gap 0 keeps the line at the client area's left edge.
            if (_dragTarget > 0)
            {
                Rectangle r = _view.GetCellRectDisplay(-1, _dragTarget - 1);
                rc.X = _view.Rtl ? r.X - 1 : r.Right - 1;
            }
            _marquee.Update(rc);

            // raise DraggingColumn event
            var args = new DragRowColEventArgs(-1, _rowCol.X, _dragTarget);
            // Handlers see the dragged column and the candidate gap on each move. Cancelling ends
            // the whole drag through ResetMouse.
            _view.OnDraggingColumn(args);
            if (args.Cancel) ResetMouse();
        }
        internal void UpdateDragRow(MouseEventArgs e, bool start)
        {
            // starting row drag?
            if (start)
            {
                // prepare drag
                _state = MouseStateEnum.Dragging;
                _view.SetTempCursor(GridCursors.SizeNS);

                // get target range
                _dragMax = _dragMin = _rowCol.Y;
                while (_dragMin > _view.Rows.Fixed && AllowDragRow(_dragMin - 1)) _dragMin--;
                while (_dragMax < _view.Rows.Count - 1 && AllowDragRow(_dragMax + 1)) _dragMax++;
                // The new-row placeholder is removed from the drag range. At least two rows must
                // remain so the row can move up or down.
                if (_view.Rows[_dragMax].IsNew) _dragMax--; // can't drag after the new row
                if (_dragMax <= _dragMin) // must be able to move up or down
                    return;

                // calculate dragging area
                Rectangle r = _view.GetCellRectDisplay(_rowCol.Y, 0);
                // The inverted strip covers the fixed header columns of the dragged row.
                r.Width = _view.Cols[_view.Cols.Fixed - 1].Right;
                r.Intersect(_view.ClientRectangle);
                r = _view.RectangleToScreen(r);
                Control control = GetTopLevelControl(_view);
                r = C1.Util.Win.Win32.GetDPIDependentRectangle(r, control);

                ControlPaint.FillReversibleRectangle(r, SystemColors.Window);
            }

            // calculate target
            _dragTarget = GetTargetRow(e, true);

            // calculate marker to show position
            Rectangle rc = _view.ClientRectangle;
            rc.Height = 3;
            if (_dragTarget > 0)
            {
                // The marker lies along the bottom edge of the row before the gap. Gap 0 keeps it
                // at the top of the client area.
                rc.Y = _view.GetCellRectDisplay(_dragTarget - 1, -1).Bottom - 1;
            }
            _marquee.Update(rc);

            // raise DraggingRow event
            var args = new DragRowColEventArgs(_rowCol.Y, -1, _dragTarget);
            _view.OnDraggingRow(args);
            if (args.Cancel) ResetMouse();
        }
        /// <summary>
        /// Uses TopLevelControl when the control has one. Otherwise it walks Parent links up to the
        /// outermost ancestor, so the DPI conversion always gets a control.
        /// </summary>
        private Control GetTopLevelControl(Control control)
        {
            if (control == null) return null;
            Control c = control.TopLevelControl;
            if (c != null) return c;
            c = control;
            while(c.Parent != null) c = c.Parent;
            return c;
        }

        private void UpdateFreezeCol(MouseEventArgs e, bool start)
        {
            // get target parameters
            if (start)
            {
                // The boundary may move anywhere among the data columns. LeftCol is reset to 0 so
                // the whole frozen region is visible while the marker moves.
                _dragMin = _view.Cols.Fixed;
                _dragMax = _view.Cols.Count - 1;
                _view.LeftCol = 0;
            }

            // get target
            _dragTarget = GetTargetCol(e, false);

            // calculate marker to show position
            Rectangle rc = _view.ClientRectangle;
            rc.Width = 3;
            if (_dragTarget > 0)
            {
                // The marker follows the trailing edge of the last column that would be frozen,
                // mirrored in RTL.
                Rectangle r = _view.GetCellRectDisplay(-1, _dragTarget - 1);
                rc.X = (_view.Rtl ? r.X : r.Right) - 1;
            }
            _marquee.Update(rc);
        }
        private void UpdateFreezeRow(MouseEventArgs e, bool start)
        {
            // get target parameters
            if (start)
            {
                // Row counterpart: any data row may become the boundary, and the grid scrolls back
                // to the top row.
                _dragMin = _view.Rows.Fixed;
                _dragMax = _view.Rows.Count - 1;
                _view.TopRow = 0;
            }

            // get target
            _dragTarget = GetTargetRow(e, false);

            // calculate marker to show position
            Rectangle rc = _view.ClientRectangle;
            rc.Height = 3;
            if (_dragTarget > 0)
            {
                // The marker lies along the bottom edge of the last row that would be frozen.
                rc.Y = _view.GetCellRectDisplay(_dragTarget - 1, -1).Bottom - 1;
            }
            _marquee.Update(rc);
        }

        // hit-test for dragging
        internal int GetTargetCol(MouseEventArgs e, bool dragging)
        {
            // adjust limits
            int min = dragging && _view.Cols.Frozen == 0 ? _view.LeftCol : _view.Cols.Fixed;

            // first part does normal hit-test
            Point rc = _view.GetCellAt(e.X, 0);
            int col = rc.X;
            // A pointer outside any column maps to the last column before the snap step.
            if (col < 0)
                col = _view.Cols.Count - 1;
            if (col < min && _view.Cols.Fixed < _view.Cols.Count)
                col = min;

            // second part snaps the pos to the closest border
            Rectangle r = _view.GetCellRectDisplay(0, col);
            // The pointer snaps to the nearer border of its column. If column 3 spans 100 to 180
            // (midpoint 140), x = 150 gives the gap after it, 4, and x = 130 gives 3. RTL mirrors
            // the test, and a next column off-screen maps to Cols.Count.
            if (e.X > r.X + r.Width / 2 && !_view.Rtl)
            {
                col = _view.GetCellAt(r.Right + 1, 0).X;
                if (col < 0)
                    col = _view.Cols.Count;
            }
            else if (e.X < r.X + r.Width / 2 && _view.Rtl)
            {
                col = _view.GetCellAt(r.Left - 1, 0).X;
                if (col < 0)
                    col = _view.Cols.Count;
            }

            // finish up
            if (col > _dragMax)
                col = _dragMax + 1;
            if (col < _dragMin)
                col = _dragMin;
            return col;
        }
        /// <summary>
        /// Row counterpart of GetTargetCol. It snaps to the bottom gap when the pointer is below
        /// the row's midpoint, with no RTL mirroring.
        /// </summary>
        internal int GetTargetRow(MouseEventArgs e, bool dragging)
        {
            // adjust limits
            int min = dragging && _view.Rows.Frozen == 0 ? _view.TopRow : _view.Rows.Fixed;

            // first part does normal hit-test
            Point rc = _view.GetCellAt(0, e.Y);
            int row = rc.Y;
            if (row < 0)
                row = _view.Rows.Count - 1;
            if (row < min && _view.Rows.Fixed < _view.Rows.Count)
                row = min;

            // second part snaps the pos to the closest border
            Rectangle r = _view.GetCellRectDisplay(row, 0);
            // With row 5 spanning y 200 to 220, a pointer at y = 215 targets the gap after row 5,
            // which is the row at y = 221 or Rows.Count.
            if (e.Y > r.Y + r.Height / 2)
            {
                row = _view.GetCellAt(0, r.Bottom + 1).Y;
                if (row < 0)
                    row = _view.Rows.Count;
            }

            // finish up
            if (row > _dragMax)
                row = _dragMax + 1;
            if (row < _dragMin)
                row = _dragMin;
            return row;
        }

        // allow dragging verifications
        private bool AllowDragCol(int col)
        {
            // Column dragging needs the grid-wide setting to include columns and the column's own
            // AllowDragging flag.
            switch (_view.AllowDragging)
            {
                case AllowDraggingEnum.Columns:
                case AllowDraggingEnum.Both:
                    return _view.Cols[col].AllowDragging;
            }
            return false;
        }
        private bool AllowDragRow(int row)
        {
            // Row dragging needs the grid-wide setting to include rows and the row's own
            // AllowDragging flag.
            AllowDraggingEnum allowDrag = _view.AllowDragging;
            if (allowDrag != AllowDraggingEnum.Rows && allowDrag != AllowDraggingEnum.Both)
                return false;
            return _view.Rows[row].AllowDragging;
        }
        private bool AllowSortCol(int col)
        {
            // Sorting needs a grid-wide setting other than None and the column's own AllowSorting
            // flag.
            if (_view.AllowSorting == AllowSortingEnum.None)
                return false;
            return _view.Cols[col].AllowSorting;
        }

        // auto-scroll while dragging with mouse
        private bool ScrollWhileDragging(int cols, int rows)
        {
            Point hPos = _view.ScrollPosition;

            // scroll horizontally
            int max = Math.Abs(cols) * GridMouseHandler.MOUSE_THRESHOLD_DRAG * 12;
            for (int c = 1; c < max; c += 12)
            {
                int np = hPos.X - c * cols;
                _view.ScrollPosition = new Point(np, hPos.Y);
                // If the grid stores a different X than requested, the scroll limit was reached
                // and the loop stops without repainting.
                if (_view.ScrollPosition.X != np)
                    break;
                _view.Update(); // repaint
            }

            // scroll vertically
            max = Math.Abs(rows) * GridMouseHandler.MOUSE_THRESHOLD_DRAG * 8;
            for (int r = 1; r < max; r += 8)
            {
                int np = hPos.Y - r * rows;
                _view.ScrollPosition = new Point(hPos.X, np);
                if (_view.ScrollPosition.Y != np)
                    break;
                _view.Update(); // repaint
            }

            // return true if we scrolled
            if (_view.ScrollPosition == hPos)
                return false;
            _state = MouseStateEnum.PreDragging;
            return true;
        }
    }
}
