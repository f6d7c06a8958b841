/*
 * Element behaviors that the MSHTML engine calls to paint over table elements. The base class
 * serves as the behavior, its own factory and the painter. Init stores the site, which also serves
 * as the paint site. GetPainterInfo reports the paint flags, the z-order and BorderMargin as
 * bounds. Draw reaches the subclass only while IsActive is true. TableSliderBehavior draws a
 * dashed guide line at a cursor offset for a row or column resize. TableSelectionBehavior works
 * out which cells are selected, either from the browser's text selection or from a given list,
 * records their rectangles relative to the body and fills them when drawn. COM references gathered
 * while walking elements are released through Common.ReleaseComObject.
 */
namespace C1.Win.NormeRel.Internal
{
    using System;
    using System.Drawing;
    using C1.Win.NormeRel.Internal.HTML;
    using System.Collections.Generic;

    internal abstract class RenderingBehaviorBase : IHTMLPainter, IElementBehavior, IElementBehaviorFactory, IDisposable
    {
        /// <summary>
        /// Set by Init; null before Init and after Dispose.
        /// </summary>
        private IElementBehaviorSite _behaviorSite;
        private HTML_PAINTER _painter;
        /// <summary>
        /// The behavior site cast to IHTMLPaintSite; Init throws InvalidCastException if the site
        /// does not implement it, and Invalidate does nothing while this is null.
        /// </summary>
        protected IHTMLPaintSite _paintsite;
        private HTML_PAINT_ZORDER _zorder;
        /// <summary>
        /// Reported to the engine as rcBounds in GetPainterInfo; an empty rectangle unless set.
        /// </summary>
        private Rectangle _borderMargin;
        private Pen _borderPen;
        private bool _isActive;

        public RenderingBehaviorBase()
        {
            _painter = HTML_PAINTER.HTMLPAINTER_TRANSPARENT;
            _zorder = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_BELOW_CONTENT;
            _isActive = true;
        }

        #region IElementBehavior implementation
        void IElementBehavior.Detach() { }
        void IElementBehavior.Init(IElementBehaviorSite pBehaviorSite)
        {
            _behaviorSite = pBehaviorSite;
            _paintsite = (IHTMLPaintSite)_behaviorSite;
        }
        void IElementBehavior.Notify(int dwEvent, IntPtr pVar)
        {
            Notify(dwEvent, pVar);
        }
        #endregion

        #region IElementBehaviorFactory implementation
        /// <summary>
        /// Returns this instance for any behavior name, URL or site, so the same object acts as
        /// factory and behavior.
        /// </summary>
        IElementBehavior IElementBehaviorFactory.FindBehavior(
            string bstrBehavior, string bstrBehaviorUrl, IElementBehaviorSite pSite)
        {
            return this;
        }
        #endregion
        #region IHTMLPainter implementation
        /// <summary>
        /// Only the element bounds and the device context reach the subclass; the update rectangle,
        /// draw flags and draw object are dropped, and nothing is drawn while inactive.
        /// </summary>
        void IHTMLPainter.Draw(int leftBounds, int topBounds, int rightBounds,
            int bottomBounds, int leftUpdate, int topUpdate, int rightUpdate,
            int bottomUpdate, int lDrawFlags, IntPtr hdc, IntPtr pvDrawObject)
        {
            if (IsActive)
                Draw(leftBounds, topBounds, rightBounds, bottomBounds, hdc);
        }

        void IHTMLPainter.GetPainterInfo(HTML_PAINTER_INFO pInfo)
        {
            pInfo.lFlags = (int)_painter;
            pInfo.lZOrder = (int)_zorder;
            pInfo.iidDrawObject = Guid.Empty; // we dont provide our own IHTMLPainter COM object
            pInfo.rcBounds = new RECT();
            pInfo.rcBounds.left = _borderMargin.Left;
            pInfo.rcBounds.top = _borderMargin.Top;
            pInfo.rcBounds.right = _borderMargin.Right;
            pInfo.rcBounds.bottom = _borderMargin.Bottom;
        }

        /// <summary>
        /// Always reports a miss, so the painted area never counts as a hit.
        /// </summary>
        bool IHTMLPainter.HitTestPoint(int ptx, int pty, int[] pbHit, int[] plPartID)
        {
            // not hit
            return false;
        }

        void IHTMLPainter.OnResize(int cx, int cy) { }

        #endregion

        /// <summary>
        /// Asks the paint site to re-read painter info; does nothing before Init or after Dispose.
        /// </summary>
        public void Invalidate()
        {
            if (_paintsite != null)
                _paintsite.InvalidatePainterInfo();
        }

        #region properties
        public Rectangle BorderMargin
        {
            get { return _borderMargin; }
            set { _borderMargin = value; }
        }

        public Pen BorderPenStyle
        {
            get { return _borderPen; }
            set { _borderPen = value; }
        }

        public HTML_PAINTER PaintFlag
        {
            get { return _painter; }
            set { _painter = value; }
        }

        public HTML_PAINT_ZORDER ZOrderFlag
        {
            get { return _zorder; }
            set { _zorder = value; }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                // Only a real change invalidates, so assigning the same value again requests no
                // repaint.
                if (_isActive != value)
                {
                    _isActive = value;
                    Invalidate();
                }
            }
        }
        #endregion

        /// <summary>
        /// Drops the site references; subclasses release their own state first and then call this.
        /// </summary>
        public virtual void Dispose()
        {
            _paintsite = null;
            _behaviorSite = null;
        }

        protected virtual void Notify(int dwEvent, IntPtr pVar) { }
        protected virtual void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc) { }

    }

    internal class TableSliderBehavior : RenderingBehaviorBase
    {
        // fields for column/row slider
        private int _cursorX;
        private int _cursorY;
        /// <summary>
        /// Chooses what Draw renders: true draws a horizontal line at CursorY, false a vertical
        /// line at CursorX.
        /// </summary>
        private bool _isHorizontalSlider;
        /// <summary>
        /// Stored only; starts at 0.
        /// </summary>
        private int _cookie;
        private Pen _sliderPen;

        /// <summary>
        /// Starts inactive and above the content, so nothing is drawn until IsActive is set to
        /// true.
        /// </summary>
        public TableSliderBehavior()
            : base()
        {
            ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_ABOVE_CONTENT;
            IsActive = false;
            _cookie = 0;
            // A one-pixel gray dashed pen used by every Draw call.
            _sliderPen = new Pen(Color.Gray, 1);
            _sliderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        }

        #region Draw
        /// <summary>
        /// Cursor values are offsets from the element's top-left corner. For example, with bounds
        /// left 10, top 20 and right 210, a horizontal slider with CursorY 35 draws from (10,55) to
        /// (210,55).
        /// </summary>
        protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
        {
            using (var g = Graphics.FromHdc(hdc))
            {
                if (IsHorizontalSlider)
                    g.DrawLine(_sliderPen, leftBounds, topBounds + _cursorY, rightBounds, topBounds + _cursorY);
                else
                    g.DrawLine(_sliderPen, leftBounds + _cursorX, topBounds, leftBounds + _cursorX, bottomBounds);
            }
        }
        #endregion

        #region properties
        public int CursorX
        {
            get { return _cursorX; }
            set
            {
                if (_cursorX != value)
                {
                    _cursorX = value;
                    // Invalidates only when the changed coordinate is the one being drawn;
                    // changing CursorX on a horizontal slider just stores the value.
                    if (!IsHorizontalSlider)
                        Invalidate();
                }
            }
        }
        public int CursorY
        {
            get { return _cursorY; }
            set
            {
                if (_cursorY != value)
                {
                    _cursorY = value;
                    if (IsHorizontalSlider)
                        Invalidate();
                }
            }
        }
        /// <summary>
        /// The setter requests no repaint, so a change of orientation shows only after the next
        /// invalidation.
        /// </summary>
        public bool IsHorizontalSlider
        {
            get { return _isHorizontalSlider; }
            set
            {
                _isHorizontalSlider = value;
            }
        }
        public int Cookie
        {
            get { return _cookie; }
            set { _cookie = value; }
        }
        #endregion
    }

    internal sealed class TableSelectionBehavior : RenderingBehaviorBase
    {
        private int _cookie;
        private C1WebBrowserBase _browser;

        private List<Rectangle> _rectangles;
        private List<IHTMLElement> _selectedElements;
        /// <summary>
        /// Parent tags that mark a text selection as lying inside a table structure; the lookup
        /// compares lowercased tag names.
        /// </summary>
        private static List<string> _tableTags = new List<string> { "table", "tbody", "tfoot", "thead", "tr" };

        public TableSelectionBehavior(C1WebBrowserBase browser)
            : base()
        {
            _cookie = 0;
            // Paints in place of the element background, with a transparent painter.
            ZOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_REPLACE_BACKGROUND;
            PaintFlag = HTML_PAINTER.HTMLPAINTER_TRANSPARENT;

            _rectangles = new List<Rectangle>();
            _selectedElements = new List<IHTMLElement>();
            _browser = browser;
        }

        /// <summary>
        /// Adds up offsetLeft and offsetTop along the offsetParent chain, stopping at body or null,
        /// so the point is relative to the body. For example, a cell at offsetLeft 5 inside a table
        /// at offsetLeft 40 gives x = 45. Ancestors passed on the way are released; the given
        /// element is not.
        /// </summary>
        private Point GetPosition(IHTMLElement elem)
        {
            int x = 0, y = 0;
            IHTMLElement _elem = elem;
            while (_elem != null && String.Compare(_elem.tagName, "body", true) != 0)
            {
                x += _elem.offsetLeft;
                y += _elem.offsetTop;
                var curElem = _elem;
                _elem = _elem.offsetParent;
                if (curElem != elem)
                    Common.ReleaseComObject(curElem);
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Walks parentElement upward until it meets an IHTMLTable. It returns the start element
        /// itself if that element is a table, and null if no ancestor is. Intermediate ancestors
        /// are released.
        /// </summary>
        private IHTMLTable GetTable(IHTMLElement element)
        {
            var _elem = element;

            while (_elem != null && !(_elem is IHTMLTable))
            {
                var curElem = _elem;
                _elem = _elem.parentElement;
                if (curElem != element)
                    Common.ReleaseComObject(curElem);
            }
            return _elem is IHTMLTable ? _elem as IHTMLTable : null;
        }

        /// <summary>
        /// Walks upward to the enclosing cell. A caption met on the way is swapped for the first
        /// cell of its parent table, so a selection in the caption maps into the table. Returns
        /// null when no cell is found.
        /// </summary>
        private IHTMLTableCell GetTableCell(IHTMLElement element)
        {
            var _elem = element;
            while (_elem != null && !(_elem is IHTMLTableCell))
            {
                if (IsTableCaption(_elem))
                {
                    var table = _elem.parentElement as IHTMLTable;
                    if (_elem != element)
                        Common.ReleaseComObject(_elem);
                    _elem = GetFirstTableCell(table);
                    Common.ReleaseComObject(table);

                    break;
                }

                var curElem = _elem;
                _elem = _elem.parentElement;
                if (curElem != element)
                    Common.ReleaseComObject(curElem);
            }

            return _elem is IHTMLTableCell ? _elem as IHTMLTableCell : null;
        }

        private bool IsTableCaption(IHTMLElement element)
        {
            if (element == null)
                return false;

            return String.Equals(element.tagName, "caption", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Both loops break after their first pass, so the result is the first cell of the first
        /// row, or null when the table is null or has no rows or cells.
        /// </summary>
        private IHTMLElement GetFirstTableCell(IHTMLTable table)
        {
            IHTMLElement firstCell = null;
            if (table != null)
            {
                var rows = table.rows;
                foreach (IHTMLTableRow row in rows)
                {
                    var cells = row.cells;
                    foreach (IHTMLElement cell in cells)
                    {
                        firstCell = cell;
                        break;
                    }
                    Common.ReleaseComObject(cells);
                    break;
                }
                Common.ReleaseComObject(rows);
            }

            return firstCell;
        }

        /// <summary>
        /// Clears the previous selection before anything else. If the range's parent is not a table
        /// tag, nothing is added and painting turns off. Otherwise markup pointers placed at the
        /// range ends give the start and end elements, which map to their enclosing cells. All
        /// cells are then scanned in row order.
        /// </summary>
        private void ProcessSimpleSelection(IHTMLTxtRange txtRange)
        {
            ReleaseAndClearElements();
            var pElem = txtRange.parentElement();
            if (pElem != null)
            {
                if (_tableTags.Contains(pElem.tagName.ToLowerInvariant()))
                {
                    IMarkupServices mrkSvc = _browser.Document as IMarkupServices;
                    IMarkupPointer ptrStart;
                    mrkSvc.CreateMarkupPointer(out ptrStart);
                    IMarkupPointer ptrEnd;
                    mrkSvc.CreateMarkupPointer(out ptrEnd);
                    mrkSvc.MovePointersToRange(txtRange, ptrStart, ptrEnd);
                    IHTMLElement startElem;
                    ptrStart.CurrentScope(out startElem);
                    IHTMLElement endElem;
                    ptrEnd.CurrentScope(out endElem);
                    Common.ReleaseComObject(ptrStart);
                    Common.ReleaseComObject(ptrEnd);

                    var startCell = GetTableCell(startElem);
                    var endCell = GetTableCell(endElem);
                    // The start and end elements are released only when they are not themselves
                    // the cells found, because those cells are compared later.
                    if (startElem != startCell)
                        Common.ReleaseComObject(startElem);
                    if (endElem != endCell)
                        Common.ReleaseComObject(endElem);
                    var table = GetTable(pElem);
                    var rows = table.rows;
                    bool startDetected = false, endDetected = false;
                    int cellsCount = 0;
                    // The start flag is set before the add and the end flag after it, so both ends
                    // are included. With cells A, B, C, D, start B and end C, B and C are added.
                    // If the end cell comes first or the start cell is never met, nothing is
                    // added.
                    foreach (IHTMLTableRow row in rows)
                    {
                        var cells = row.cells;
                        Common.ReleaseComObject(row);
                        cellsCount += cells.length;
                        foreach (IHTMLTableCell cell in cells)
                        {
                            if (cell == startCell)
                                startDetected = true;
                            if (startDetected && !endDetected)
                                AddElement(cell as IHTMLElement);
                            if (cell == endCell)
                                endDetected = true;

                            Common.ReleaseComObject(cell);
                        }
                    }

                    // check if we have an IHTMLTable object selected instead of a regular table cell(s)
                    if (cellsCount == _selectedElements.Count)
                    {
                        // Reached when the selected count equals the table's total cell count,
                        // which counts as the whole table being selected, so the caption is
                        // painted as well. Cells without an id are never added, so they can keep
                        // this from matching.
                        var caption = table.caption;
                        if (caption != null)
                        {
                            var captionElem = caption as IHTMLElement;
                            if (captionElem != null)
                                AddElement(captionElem);
                            Common.ReleaseComObject(caption);
                        }
                    }

                    Common.ReleaseComObject(rows);
                    if (table != pElem)
                        Common.ReleaseComObject(table);
                }
                Common.ReleaseComObject(pElem);
            }

            SetPaintedAreasForSelectedElements();
        }

        /// <summary>
        /// Rebuilds the rectangles from the stored elements, keeping only cells and captions. It
        /// then invalidates and turns painting on only when at least one rectangle exists.
        /// </summary>
        private void SetPaintedAreasForSelectedElements()
        {
            _rectangles.Clear();

            foreach (var elem in _selectedElements)
            {
                if (elem is IHTMLTableCell || this.IsTableCaption(elem))
                {
                    var topLeftPoint = this.GetPosition(elem);
                    _rectangles.Add(new Rectangle(topLeftPoint.X, topLeftPoint.Y, elem.offsetWidth, elem.offsetHeight));
                }
            }

            this.Invalidate();
            this.IsActive = _rectangles.Count > 0;
        }

        private void ReleaseAndClearElements()
        {
            foreach (var elem in _selectedElements)
                Common.ReleaseComObject(elem);
            _selectedElements.Clear();
        }

        /// <summary>
        /// Skips elements without an id, and adds nothing if the document is not IHTMLDocument3. It
        /// stores the reference returned by getElementById instead of the caller's, so
        /// ReleaseAndClearElements releases only references obtained here. Duplicate ids can be
        /// added twice.
        /// </summary>
        private void AddElement(IHTMLElement element)
        {
            var doc = _browser.Document as IHTMLDocument3;
            if (doc != null && !String.IsNullOrEmpty(element.id))
            {
                var elem = doc.getElementById(element.id);
                if (elem != null)
                    _selectedElements.Add(elem);
            }
        }

        #region Draw
        /// <summary>
        /// Each rectangle is inset by 2 pixels at the top-left and 1 at the bottom-right. For
        /// example, a 50x30 cell at (10,20) within bounds at (0,0) is filled at (12,22) with size
        /// 47x27.
        /// </summary>
        protected override void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
        {
            using (var g = Graphics.FromHdc(hdc))
            {
                foreach (var rec in this._rectangles)
                {
                    g.FillRectangle(Brushes.Black,
                                    leftBounds + rec.Left + 2,
                                    topBounds + rec.Top + 2,
                                    rec.Width - 3,
                                    rec.Height - 3);
                }
            }
        }
        #endregion

        /// <summary>
        /// Recomputes positions and sizes for the current elements, picking up layout changes
        /// without changing the selection.
        /// </summary>
        public void RefreshSelection()
        {
            SetPaintedAreasForSelectedElements();
        }

        /// <summary>
        /// The caller's list and its elements are neither kept nor released; only the references
        /// found by id are stored.
        /// </summary>
        public void ProcessCustomSelectionChanged(List<IHTMLElement> selectedElements)
        {
            ReleaseAndClearElements();

            foreach (var elem in selectedElements)
                AddElement(elem);

            SetPaintedAreasForSelectedElements();
        }

        /// <summary>
        /// Acts only when the selection yields exactly one text range. With zero or several ranges,
        /// the previous selection and its rectangles stay as they were.
        /// </summary>
        public void ProcessSimpleSelectionChanged()
        {
            object selection = null;
            object txtRanges = null;
            try
            {
                selection = _browser.Document.selection;
                if (selection == null)
                    return;
                var sel2 = selection as IHTMLSelectionObject2;
                if (sel2 == null)
                    return;

                txtRanges = sel2.createRangeCollection();
                if (txtRanges == null)
                    return;

                var textRangesCollection = txtRanges as IHTMLTxtRangeCollection;
                if (textRangesCollection == null)
                    return;
                if (textRangesCollection.length == 1)
                {
                    foreach (IHTMLTxtRange txtRange in textRangesCollection)
                    {
                        ProcessSimpleSelection(txtRange);
                        Common.ReleaseComObject(txtRange);
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early returns, so the selection and range
                // collection are always released.
                if (selection != null)
                    Common.ReleaseComObject(selection);
                if (txtRanges != null)
                    Common.ReleaseComObject(txtRanges);
            }
        }

        public int Cookie
        {
            get { return _cookie; }
            set { _cookie = value; }
        }

        #region IDisposable

        /// <summary>
        /// Releases the held element references before the base class clears the site references.
        /// </summary>
        public override void Dispose()
        {
            ReleaseAndClearElements();
            base.Dispose();
        }

        #endregion
    }

}
