/*
 * Shows one PDF page as a XAML Canvas, in one of two modes chosen by the constructor. The first
 * lays out bitmap tiles from a system renderer in a zoom-specific Grid. The second interprets the
 * page content stream. RunLoop reads objects, pushes operands onto _stack and sends each operator
 * to ExecuteCommand. ExecuteCommand updates the graphics and text states and adds Path, TextBlock,
 * Image and form-control elements to the current target canvas. LoadHeader must run first to set
 * the page clip and the transform from PDF space to the screen. LoadAnnotations then adds link hit
 * areas, widgets and notes, and switches _page.PdfObject to each form XObject while that form's
 * stream runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.PdfViewer
{
    internal partial class PdfPageElement : Canvas
    {
        /// <summary>
        /// Zoom of the tile grid last confirmed as complete. LoadPage compares a request's zoom
        /// with it to decide between building a new grid and adding tiles to the grid already
        /// shown.
        /// </summary>
        private double _previousZoom;
        /// <summary>
        /// Page size reported by the system renderer; LoadPage multiplies it by the zoom and
        /// divides by the cell count to size each tile cell.
        /// </summary>
        internal Size _pdfPageSize;
        /// <summary>
        /// Grids built for a new zoom that wait to be swapped in by AfterLoaded, keyed by the exact
        /// zoom value. AfterLoaded empties it after a swap, so at most the pending grid lives here.
        /// </summary>
        private Dictionary<double, Grid> _gridCollection;
        /// <summary>
        /// Set only by the PdfPage constructor; every content-stream, annotation and text method
        /// reads it, so those methods need this mode.
        /// </summary>
        internal PdfPage _page;
        /// <summary>
        /// Set only by the SystemPdfPage constructor; LoadImage and LoadPage use it to get rendered
        /// bitmaps.
        /// </summary>
        internal SystemPdfPage _systemPage;
        internal Windows.UI.Xaml.Shapes.Path selectionPath;
        /// <summary>
        /// Current graphics state: CTM, path points, fill and stroke brushes and color spaces,
        /// stroke settings, clip and the Canvas that receives painted elements. SaveGraphicsState
        /// stores clones of it and RestoreGraphicsState replaces it.
        /// </summary>
        private GraphicsState _gState;
        /// <summary>
        /// True between BT and ET operators.
        /// </summary>
        private bool _isStartText;
        private bool _hasTD;
        /// <summary>
        /// Font resolved from the token two positions before Tf or TL. q pushes it onto fontObjects
        /// and Q pops it back.
        /// </summary>
        private PdfObject fontObject;
        /// <summary>
        /// Font in effect at the most recent text-showing operator; ET clears it.
        /// </summary>
        private PdfObject _prePdfObject;
        /// <summary>
        /// Token seen just before the most recent text-showing operator; ET clears it.
        /// </summary>
        private object _preToken;
        /// <summary>
        /// Object parsed two steps back. RunLoop shifts preToken into it after each object. For
        /// "/F1 12 Tf", when Tf arrives preToken is 12 and this holds "/F1".
        /// </summary>
        private object prePreToken;
        private object preToken;
        private Dictionary<int, double> dicCharDx;
        /// <summary>
        /// Form controls keyed by widget annotation dictionary. Dictionary&lt;string, object&gt;
        /// uses reference equality, so only the same dictionary instance finds an entry. A null
        /// value means AddWidget reserved the widget and no control exists yet. The ShowForm*
        /// methods index this map directly, so the key has to be present before they run.
        /// </summary>
        internal Dictionary<Dictionary<string, object>, Control> _dicFormFieldControl = new Dictionary<Dictionary<string, object>, Control>();
        /// <summary>
        /// Operand stack. RunLoop pushes every non-operator object, and each operator handler pops
        /// its operands last-first. Operands that a handler does not pop stay here for later
        /// operators.
        /// </summary>
        private Stack<object> _stack = new Stack<object>();
        /// <summary>
        /// Pattern resource names pushed by PopColor while the color space is Pattern;
        /// FillStrokePath pops one for each fill that uses it.
        /// </summary>
        private Stack<string> _patterns = new Stack<string>();
        /// <summary>
        /// Token attached to deferred image decodes in AddImage; Close cancels it.
        /// </summary>
        private CancellationTokenSource cancel = new CancellationTokenSource();
        /// <summary>
        /// Tint transform functions for Separation/DeviceN spaces, keyed by colorant name and kept
        /// for this element's lifetime so the same colorant is parsed once.
        /// </summary>
        private Dictionary<string, PdfFunction> _functionDic = new Dictionary<string, PdfFunction>();
        /// <summary>
        /// XObjects being interpreted right now. AddInset and AddTilingPatterns add an object on
        /// entry and remove it on exit. A form that reaches itself again through nested Do calls is
        /// therefore skipped instead of recursing without end.
        /// </summary>
        private HashSet<PdfObject> _activeXObjects = new HashSet<PdfObject>();
        /// <summary>
        /// Text state: text and line matrices (Tm, Tlm), character and word spacing, horizontal
        /// scaling, leading, rise, render mode and the current font.
        /// </summary>
        private TextState _tState = new TextState();
        /// <summary>
        /// Filled in step with _gsStack by SaveGraphicsState, so one Restore pops matching graphics
        /// and text states.
        /// </summary>
        private Stack<TextState> _tsStack = new Stack<TextState>();
        private Stack<GraphicsState> _gsStack = new Stack<GraphicsState>();
        private Stack<PdfObject> fontObjects = new Stack<PdfObject>();
        /// <summary>
        /// TextAnnotation for each note annotation. AddWidget also checks it, so a note already
        /// built is not rendered again.
        /// </summary>
        internal Dictionary<Dictionary<string, object>, TextAnnotation> _pageAnnotationDictionary = new Dictionary<Dictionary<string, object>, TextAnnotation>();
        /// <summary>
        /// Link hit rectangles keyed by annotation dictionary. AddLinks stores null before
        /// validating, so rejected links are also remembered and never processed twice.
        /// </summary>
        internal Dictionary<Dictionary<string, object>, Rectangle> _dicLinkControl = new Dictionary<Dictionary<string, object>, Rectangle>();
        /// <summary>
        /// Starting character index of each TextBlock in the page text, counting a line break as
        /// one character. SetTextblockProperties fills it only in Extended render mode.
        /// </summary>
        private Dictionary<TextBlock, int> _textBlockIndex = new Dictionary<TextBlock, int>();

        /// <summary>
        /// Static, so one black brush is shared by the link rectangles of every page element.
        /// </summary>
        internal static SolidColorBrush _brBlack = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// Bitmap mode: the page is drawn from renderer images instead of by interpreting content,
        /// so no graphics state is created here.
        /// </summary>
        internal PdfPageElement(SystemPdfPage page)
        {
            this.ViewportGap = 1;

            _systemPage = page;
            _pdfPageSize = _systemPage.PageSize;
            _gridCollection = new Dictionary<double, Grid>();
           
            // LoadPage raises this when a zoom's grid is full; the handler swaps that grid in
            // through AfterLoaded.
            this.LoadImageCompleted += new EventHandler(PdfPageElement_LoadImageCompleted);
            this.Width = page.PageSize.Width;
            this.Height = page.PageSize.Height;
        }

        /// <summary>
        /// LoadPage passes the zoom, boxed as a double, as the sender, so this cast unboxes it.
        /// </summary>
        void PdfPageElement_LoadImageCompleted(object sender, EventArgs e)
        {
            var zoom = (double)sender;
            this.AfterLoaded(zoom);
        } 


        internal int ViewportGap = 1;

        /// <summary>
        /// Vector mode: the element's size is the page rectangle in points times
        /// PlatformIndependent.DPI. With DPI 2, a 612 x 792 page becomes 1224 x 1584.
        /// </summary>
        internal PdfPageElement(PdfPage page)
        {
            _gState = new GraphicsState() { Canvas = this };
            this._page = page;
            Rect rect = page.PageRectangle;
            this.Width = (rect.Width) * PlatformIndependent.DPI;
            this.Height = (rect.Height) * PlatformIndependent.DPI;
        }
        #region Properties

        /// <summary>
        /// Page index from whichever page object this element was built with, or -1 when it has
        /// neither.
        /// </summary>
        public int Index
        {
            get
            {
                if (this._page == null)
                {
                    if (this._systemPage == null)
                        return -1;
                    return this._systemPage.PageIndex;
                }
                if (this._page == null)
                {
                    return -1;
                }
                else
                {
                    return this._page.PageIndex;
                }
            }
        }
        #endregion

        /// <summary>
        /// Stores the zoom as current and, if a pending grid exists for it, makes that grid the
        /// visible child. When the canvas then holds two children, the old grid at index 0 is
        /// removed and layout is forced at once, so only one zoom level is shown. The pending cache
        /// is cleared even when the grid was already a child.
        /// </summary>
        internal void AfterLoaded(double zoom)
        {
            _previousZoom = zoom;
            if (_gridCollection.Keys.Contains(zoom))
            {
                Grid grid = _gridCollection[zoom];
                if (!this.Children.Contains(grid))
                {
                    this.Children.Add(grid);
                    if (this.Children.Count > 1)
                    {
                        this.Children.RemoveAt(0);
                        base.UpdateLayout();
                    }
                }
                _gridCollection.Clear();
            }
        }
        /// <summary>
        /// Raised by LoadPage with the zoom as sender once every tile of a pending grid is present.
        /// </summary>
        internal event EventHandler LoadImageCompleted;
        /// <summary>
        /// Renders the whole page into a single new Image and adds it to the canvas.
        /// </summary>
        internal void LoadImage()
        {
            var image = new Image();
            _systemPage.ConvertPageToImage(image);

            this.Children.Add(image);
        }

        /// <summary>
        /// Loads one bitmap tile at (row, column) for the given zoom. On the first tile of a new
        /// zoom it creates a ceil(zoom) x ceil(zoom) grid. The grid is shown at once only if the
        /// canvas is empty; otherwise it waits in _gridCollection. When the tile count reaches the
        /// size of the visible range, LoadImageCompleted fires and AfterLoaded swaps the grid in.
        /// The offset parameters are not read here.
        /// </summary>
        internal async Task LoadPage(int row, int column, double zoom, double verticalOffset, double horizontalOffset, Range range)
        {
            Grid grid = null;
            // Cells per axis is the zoom rounded up: zoom 2.5 gives a 3 x 3 grid, and zoom 1 or
            // 0.5 gives a single cell.
            int charLayoutCellSize = (int)Math.Ceiling(zoom);
            // Tile coordinates outside the grid are ignored, so a stale request for an older,
            // larger zoom does nothing.
            if (row < charLayoutCellSize && column < charLayoutCellSize)
            {
                // Cell size in zoomed units. For a 600-wide page at zoom 2.5 with 3 cells,
                // cellWidth is 600 * 2.5 / 3 = 500.
                double cellWidth = this._pdfPageSize.Width * zoom / charLayoutCellSize;
                double cellHeight = this._pdfPageSize.Height * zoom / charLayoutCellSize;
                //load base layer
                if (_previousZoom != zoom)
                {
                    // Zoom changed. A grid already built for this zoom is reused, so tiles from
                    // several calls build up in one grid; otherwise a new grid is made.
                    if (_gridCollection.Keys.Contains(zoom))
                    {
                        grid = _gridCollection[zoom];
                    }
                    else
                    {
                        grid = new Grid();
                        for (int i = 0; i < charLayoutCellSize; i++)
                        {
                            RowDefinition rowDefinition = new RowDefinition();
                            // The minimum is the cell size cut to a whole number. Auto sizing lets
                            // a row grow to fit its tile but never shrink below that.
                            rowDefinition.MinHeight = (uint)cellHeight;
                            rowDefinition.Height = new GridLength(0, GridUnitType.Auto);
                            grid.RowDefinitions.Add(rowDefinition);
                        }
                        for (int i = 0; i < charLayoutCellSize; i++)
                        {
                            ColumnDefinition columnDefinition = new ColumnDefinition();
                            columnDefinition.MinWidth = (uint)cellWidth;
                            columnDefinition.Width = new GridLength(0, GridUnitType.Auto);
                            grid.ColumnDefinitions.Add(columnDefinition);
                        }
                        // Only an empty canvas shows the new grid at once. Otherwise the old zoom
                        // stays visible until AfterLoaded swaps the new grid in.
                        if (this.Children.Count == 0)
                            this.Children.Add(grid);
                        _gridCollection.Add(zoom, grid);
                    }
                }
                else if (_previousZoom == zoom && grid == null)
                {
                    // Same zoom: tiles go into the grid already displayed, which is taken to be
                    // the first child.
                    grid = this.Children[0] as Grid;
                }
                Image img = null;              
                // Number of tiles in the visible range. Rows 0-1 and columns 0-2 give 2 * 3 = 6.
                int count = (range.EndRow - range.StartRow + 1) * (range.EndColumn - range.StartColumn + 1);
                // The foreach casts each child to Image. A tile already present is not rendered
                // again. If the grid is already full, the completion event is raised again so a
                // pending swap still happens.
                foreach (Image child in grid.Children)
                {
                    var r = (int)child.GetValue(Grid.RowProperty);
                    var c = (int)child.GetValue(Grid.ColumnProperty);
                    if (r == row && c == column)
                    {
                        if (grid.Children.Count == count)
                        {
                            LoadImageCompleted(zoom, new EventArgs());
                        }
                        return;
                    }
                }
                ScaleTransform st = new ScaleTransform();
                // While this await runs, other LoadPage calls can run and add tiles, so the
                // full-grid check below counts whatever children exist by then.
                var ret = await _systemPage.ConvertPageToImage(row, column, zoom);
                if (ret != null)
                {
                    img = new Image();
                    img.VerticalAlignment = VerticalAlignment.Top;
                    img.HorizontalAlignment = HorizontalAlignment.Left;
                    img.SetValue(Grid.ColumnProperty, column);
                    img.SetValue(Grid.RowProperty, row);
                    img.Source = ret;
                    img.Stretch = Stretch.None;
                    // Above zoom 1, each tile is stretched by one pixel around its center over the
                    // truncated cell size, which closes seams between tiles. A 500-wide cell
                    // scales by 501/500 = 1.002.
                    if (zoom > 1)
                    {
                        img.RenderTransformOrigin = new Point(0.5, 0.5);
                        img.RenderTransform = new ScaleTransform()
                        {
                            ScaleX = ((uint)cellWidth + 1) / (double)(uint)cellWidth,
                            ScaleY = ((uint)cellHeight + 1) / (double)(uint)cellHeight,
                        };
                    }
                    grid.Children.Add(img);
                    // The grid is laid out at zoom times the page size and scaled by 1/zoom back
                    // to page size. At zoom 2 it is twice the page and scaled by 0.5.
                    st.ScaleX = 1 / zoom;
                    st.ScaleY = 1 / zoom;
                    grid.RenderTransform = st;
                }
                // The event fires only while the grid is still pending in _gridCollection. After
                // AfterLoaded clears the cache, later tiles at the same zoom do not raise it
                // again.
                if (count == grid.Children.Count)
                {
                    if (this._gridCollection.Keys.Contains(zoom))
                        LoadImageCompleted(zoom, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Sets the canvas clip to the page's content rectangle and builds the render transform
        /// from PDF user space (points, y up) to screen space (DPI-scaled, y down), including the
        /// page's /Rotate. Shapes added later by the content stream are in PDF coordinates and rely
        /// on this transform.
        /// </summary>
        internal void LoadHeader()
        {
            Rect rect = _page.PageContentRectangle;
            switch ((int)_page.Rotate)
            {
                case 90:
                    // A content rectangle with exactly these four values is clipped to the whole
                    // element with width and height exchanged. Any other 90-degree page is clipped
                    // to its content rectangle with X/Y and width/height exchanged.
                    if ((_page.PageContentRectangle.X == 36 && _page.PageContentRectangle.Y == 36 && _page.PageContentRectangle.Width == 684 && _page.PageContentRectangle.Height == 504))
                    {
                        RectangleGeometry cGeometry = new RectangleGeometry();
                        cGeometry.Rect = new Rect(0, 0, this.Height, this.Width);
                        this.Clip = cGeometry;
                    }
                    else
                    {
                        RectangleGeometry cGeometry = new RectangleGeometry();
                        cGeometry.Rect = new Rect(rect.Y, rect.X, rect.Height, rect.Width);
                        this.Clip = cGeometry;
                    }
                    break;
                case 270:
                    RectangleGeometry clippingGeometry = new RectangleGeometry();
                    clippingGeometry.Rect = new Rect(rect.Y, rect.X, rect.Height, rect.Width);
                    this.Clip = clippingGeometry;
                    break;
                case 0:
                case 180:
                    RectangleGeometry clippingGeometry180 = new RectangleGeometry();
                    clippingGeometry180.Rect = new Rect(rect.X, rect.Y, rect.Width, rect.Height);
                    this.Clip = clippingGeometry180;
                    break;
            }
            // A TransformGroup applies its children in the order they are added: scale and flip,
            // translate, then the optional rotate and shift back into view.
            TransformGroup trans = new TransformGroup();
            this.RenderTransform = trans;
            ScaleTransform st = new ScaleTransform();
            st.ScaleX = PlatformIndependent.DPI;
            // A negative Y scale turns PDF's upward y axis into XAML's downward one.
            st.ScaleY = -PlatformIndependent.DPI;
            trans.Children.Add(st);

            TranslateTransform tt = new TranslateTransform();
            // After the flip, PDF y = 0 would sit at screen y = 0 and the page would extend upward
            // out of view. Moving down by Height puts PDF y = 0 at the bottom edge.
            tt.Y = this.Height;
            if (_page.PageRectangle.Height != _page.PageContentRectangle.Height)
            {
                // Extra vertical shift when the content box differs from the page box. Page height
                // 800, content height 780, content Y 10 and page Y 0 give 20/2 - (20 - 10 - 0) =
                // 0, so a centered box needs no shift. Content Y 0 gives 10 - 20 = -10 points,
                // times DPI.
                tt.Y = tt.Y + ((_page.PageRectangle.Height - _page.PageContentRectangle.Height) / 2 - (_page.PageRectangle.Height - _page.PageContentRectangle.Height - _page.PageContentRectangle.Y - _page.PageRectangle.Y)) * PlatformIndependent.DPI;
            }

            if (_page.PageRectangle.Width != _page.PageContentRectangle.Width)
            {
                // Horizontal version of the shift above. Page width 600, content width 560 and
                // content X 20 give 20 - 20 = 0. Content X 0 gives 20, so the content moves right
                // by 20 points times DPI.
                tt.X = ((_page.PageRectangle.Width - _page.PageContentRectangle.Width) / 2 - (_page.PageContentRectangle.X - _page.PageRectangle.X)) * PlatformIndependent.DPI;
            }

            trans.Children.Add(tt);

            if (_page.Rotate != 0)
            {
                RotateTransform rt = new RotateTransform();
                rt.Angle = _page.Rotate;
                trans.Children.Add(rt);

                TranslateTransform ttt = new TranslateTransform();
                switch ((int)_page.Rotate)
                {
                    // A 90-degree rotation maps (x, y) to (-y, x), so x falls in [-Height, 0].
                    // Shifting X by Height brings it back to [0, Height].
                    case 90: ttt.X = this.Height;
                        break;
                    case 180: ttt.X = this.Width; ttt.Y = this.Height;
                        break;
                    case 270: ttt.X = this.Width - this.Height; ttt.Y = this.Height;
                        break;
                }
                trans.Children.Add(ttt);
            }
        }

        /// <summary>
        /// True when no content reader exists yet or its stream is empty. ContinueLoadingCommands
        /// uses it to fetch content only once.
        /// </summary>
        public bool IsEmpty
        {
            get { return _binReader == null || _binReader.BaseStream == null || _binReader.BaseStream.Length == 0; }
        }

        /// <summary>
        /// Fetches the page content reader on first use, then interprets commands until the stream
        /// ends or the time budget runs out. True means finished. False means timed out, and the
        /// reader stays positioned, so a later call continues where this one stopped. TimeSpan.Zero
        /// means no time limit.
        /// </summary>
        public bool ContinueLoadingCommands(TimeSpan timeOut)
        {
            if (IsEmpty)
                _binReader = _page.GetContent();

            return RunLoop(_binReader, timeOut);
        }

        /// <summary>
        /// Processes each entry of the page's /Annots array. An entry can be an indirect object,
        /// whose dictionary is used, or an inline dictionary. Repeated calls do not duplicate
        /// controls because AddLinks and AddWidget remember what they have handled.
        /// </summary>
        public void LoadAnnotations()
        {
            var annots = PdfObject.Dereference(_page.PdfObject.GetValue("/Annots")) as List<object>;
            if (annots != null)
            {
                foreach (var item in annots)
                {
                    var annotObj = item as PdfObject;
                    if (annotObj != null && annotObj.Dictionary != null)
                    {
                        this.ProcessAnnotation(annotObj.Dictionary);
                    }
                    var annot = item as Dictionary<string, object>;
                    if (annot != null)
                    {
                        this.ProcessAnnotation(annot);
                    }
                }
            }
        }

        /// <summary>
        /// Reads objects from the reader one at a time. Operators found in the parser's operator
        /// table go to ExecuteCommand, and every other object is pushed onto _stack as an operand.
        /// The optional filter sees each operator name first. When it returns false the operator is
        /// not executed, so the filter must pop any operands it wants gone. The time check runs
        /// after each object, so one slow operator can run past the budget.
        /// </summary>
        private bool RunLoop(BinaryReader reader, TimeSpan timeOut, Func<string, bool> onExectuingCommand = null)
        {
            var t = DateTime.Now;
            do
            {
                var obj = _page.Parser.GetObject(reader);

                // A null object means the stream has ended. The token history is cleared so names
                // from this stream are not taken as font operands in the next one.
                if (obj == null)
                {
                    preToken = null;
                    prePreToken = null;
                    return true;
                }

                if (obj is string && PdfParser.Operators.ContainsKey(obj.ToString()))
                {
                    if (onExectuingCommand == null)
                        ExecuteCommand(obj.ToString(), reader);
                    else if (onExectuingCommand(obj as string))
                        ExecuteCommand(obj.ToString(), reader);
                }
                else
                    _stack.Push(obj);

                // After every object, operators included, the last two objects are shifted into
                // the history that Tf and TL read.
                prePreToken = preToken;
                preToken = obj;
            }
            while (timeOut == TimeSpan.Zero || (DateTime.Now - t) <= timeOut);

            return false;
        }
        /// <summary>
        /// Reading this property runs the whole content pipeline: header transform, all commands
        /// with no time limit, then annotations. The map is complete only after that.
        /// </summary>
        internal Dictionary<TextBlock, int> TextBlockIndex
        {
            get
            {
                LoadHeader();
                ContinueLoadingCommands(TimeSpan.Zero);
                LoadAnnotations();
                return this._textBlockIndex;
            }
        }

        /// <summary>
        /// Runs the whole content pipeline, finishes the page's text collection, and returns it. A
        /// second read runs LoadHeader again and continues with the existing reader.
        /// </summary>
        internal PdfTextPage TextPage
        {
            get
            {
                LoadHeader();
                ContinueLoadingCommands(TimeSpan.Zero);
                LoadAnnotations();
                FinishTextPage();
                return _page.PdfTextPage;
            }
        }

        internal void FinishTextPage()
        {
            this._page.PdfTextPage.Finish();
        }
        public bool IsFullyLoaded { get; set; }

        /// <summary>
        /// Dispatches by /Subtype. Links get hit rectangles, the listed drawing, markup and widget
        /// subtypes render through AddWidget, and any other subtype or a missing one is ignored.
        /// </summary>
        private void ProcessAnnotation(Dictionary<string, object> annot)
        {
            object objAnnot = null;
            annot.TryGetValue("/Subtype", out objAnnot);

            switch (objAnnot as string)
            {
                case "/Link":
                    this.AddLinks(annot);
                    break;
                case "/Widget":
                case "/Square":
                case "/Circle":
                case "/Line":
                case "/Polygon":
                case "/PolyLine":
                case "/Highlight":
                case "/Caret":
                case "/Text":
                case "/FreeText":
                case "/Ink":
                    this.AddWidget(annot);                   
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Adds an invisible, tappable rectangle over a link annotation that has a /Rect of at
        /// least four numbers and a /Dest or /A entry. Anything else returns without adding an
        /// element, but stays reserved.
        /// </summary>
        private void AddLinks(Dictionary<string, object> annot)
        {
            if (!_dicLinkControl.ContainsKey(annot))
            {
                // The entry is reserved with null before validation, so any later call with this
                // same dictionary returns at once, even for a link rejected below.
                this._dicLinkControl[annot] = null;
            }
            else
            {
                return;
            }
            object objRect;
            annot.TryGetValue("/Rect", out objRect);
            var r = objRect as List<object>;
            if (r == null || r.Count < 4)
                return;

            if (!(annot.ContainsKey("/Dest") || annot.ContainsKey("/A")))
            {
                return;
            }
            // The /Rect entries are read in their stored order as two opposite corners: x1, y1,
            // x2, y2.
            double left = Util.ParseDouble(r[0]);
            double top = Util.ParseDouble(r[1]);
            double right = Util.ParseDouble(r[2]);
            double bottom = Util.ParseDouble(r[3]);
            Rectangle rect = new Rectangle();
            rect.SetValue(Canvas.LeftProperty, left);
            // The top edge is the smaller y, and width and height are absolute, so either corner
            // order gives the same box. The left edge is the first x as given. These are PDF
            // units; the canvas transform from LoadHeader maps them to the screen.
            rect.SetValue(Canvas.TopProperty, Math.Min(top, bottom));
            rect.Width = Math.Abs(right - left);
            rect.Height = Math.Abs(bottom - top);
            // The rectangle is filled but fully transparent. A XAML shape with opacity 0 and a
            // Fill still receives pointer input, while a null Fill would not.
            rect.Fill = _brBlack;
            rect.Opacity = 0;
            rect.PointerEntered += (s, e) =>
            {
               Window.Current.CoreWindow.PointerCursor = new CoreCursor(CoreCursorType.Hand, 1);
            };
            rect.PointerExited += (s, e) =>
            {
                Window.Current.CoreWindow.PointerCursor = new CoreCursor(CoreCursorType.Arrow, 2);
            };
            // The handler reads the annotation back from Tag, so the rectangle needs no closure
            // over it.
            rect.Tag = annot;
            rect.Tapped += r_Tapped;
            this.Children.Add(rect);
            this._dicLinkControl[annot] = rect;
        }

        /// <summary>
        /// Passes the tapped link's annotation and the document's pages to the parser, which does
        /// the navigation.
        /// </summary>
        private void r_Tapped(object sender, TappedRoutedEventArgs e)
        {
            var r = sender as Rectangle;
            var annot = r.Tag as Dictionary<string, object>;
            _page.Parser.OnNavigateLink(annot, this._page.Parser.Pages);
        }
        /// <summary>
        /// Draws an annotation's normal appearance stream at the position given by its /Rect. Form
        /// fields with a field type are reserved in _dicFormFieldControl so they are handled once.
        /// Other annotations are skipped when a TextAnnotation already exists for them.
        /// </summary>
        private void AddWidget(Dictionary<string, object> annot)
        {
            if (AnnotationHelper.IsWiget(annot) && AnnotationHelper.GetFieldType(annot) != null)
            {
                if (!_dicFormFieldControl.ContainsKey(annot))
                {
                    this._dicFormFieldControl[annot] = null;
                }
                else
                {
                    return;
                }
            }
            if (this._pageAnnotationDictionary.ContainsKey(annot))
            {
                return;
            }
            object objRect;
            annot.TryGetValue("/Rect", out objRect);
            var r = objRect as List<object>;
            // A missing or short /Rect stops here. For a form field the null reservation above
            // stays, so no control is ever created for it.
            if (r == null || r.Count < 4)
                return;

            double left = Util.ParseDouble(r[0]);
            double top = Util.ParseDouble(r[1]);
            double right = Util.ParseDouble(r[2]);
            double bottom = Util.ParseDouble(r[3]);

            annot.TryGetValue("/AP", out objRect);
            var apDictionary = objRect as Dictionary<string, object>;
            if (apDictionary == null)
                return;
            // /N is either one appearance stream or a dictionary of named states. For a state
            // dictionary the first value in enumeration order is used. For a check box holding
            // /Yes and /Off, that can be either state.
            apDictionary.TryGetValue("/N", out objRect);
            var n = objRect as PdfObject;
            if (n == null)
            {
                var nn = objRect as Dictionary<string, object>;
                if (nn != null && nn.Count > 0)
                {
                    n = nn.Values.ToArray()[0] as PdfObject;
                }
            }
            if (n == null)
                return;

            SaveGraphicsState();
            // The graphics state is saved, the CTM is combined with a translation to the first
            // /Rect corner, and the appearance is drawn. The state is then restored, so the shift
            // does not leak into later page content.
            _gState.Matrix = Util.AppendMatrix(new Matrix(1, 0, 0, 1, left, top), _gState.Matrix);
            AddInset(n, annot);         
            RestoreGraphicsState();
        }

        /// <summary>
        /// Runs one content-stream operator on the operands already on _stack. Operands are popped
        /// in reverse of their written order. Operators with no case here, or with an empty case,
        /// do nothing, and their operands stay on the stack.
        /// </summary>
        private void ExecuteCommand(string command, BinaryReader br)
        {
            switch (command)
            {
                case "w":
                    _gState.StrokeThickness = PopDouble();
                    break;

                case "J":
                    SetPenCap(PopInt());
                    break;

                case "j":
                    SetPenJoin(PopInt());
                    break;

                case "M":
                    SetMiterLimit(PopDouble());
                    break;

                case "gs":
                    SetGraphicsState();
                    break;

                // For "[3 2] 0 d" the phase 0 is popped first, then the array gives dash 3 and gap
                // 2.
                case "d":
                    _gState.StrokeDashOffset = PopDouble();
                    _gState.StrokeDashArray = new DoubleCollection();
                    foreach (var item in _stack.Pop() as List<object>)
                    {
                        _gState.StrokeDashArray.Add(Util.ParseDouble(item));
                    }
                    break;

                // Rendering intent and flatness are ignored. Their operand is not popped.
                case "ri":
                    break;

                case "i":
                    break;

                // The current font is saved with the states, so a Tf inside q...Q does not outlast
                // the Q. A null font is not pushed, while Q pops whenever the font stack is
                // non-empty.
                case "q":
                    if (this.fontObject != null)
                        this.fontObjects.Push(this.fontObject);
                    SaveGraphicsState();
                    break;

                case "Q":
                    if (fontObjects.Count > 0)
                        this.fontObject = fontObjects.Pop();
                    RestoreGraphicsState();
                    break;

                case "cm":
                    ConcatenateTransform();
                    break;

                // m starts a new subpath, so a NaN separator point goes in before the new start
                // point.
                case "m":
                    AddSubPath();
                    AddPoints(1);
                    break;

                case "l":
                    AddPoints(1);
                    break;

                // The operands are x1 y1 x2 y2 x3 y3. The end point is popped first, then the
                // control points.
                case "c":
                    {
                        var p3 = PopPoint();
                        var p2 = PopPoint();
                        var p1 = PopPoint();
                        AddBezier(p1, p2, p3);
                        break;
                    }
                // v uses the current point, the last path entry, as its first control point, so
                // the path must already have a point.
                case "v":
                    {
                        var p3 = PopPoint();
                        var p2 = PopPoint();
                        var p1 = _gState.Path[_gState.Path.Count - 1];
                        AddBezier(p1, p2, p3);
                        break;
                    }

                // y uses the end point as its second control point as well.
                case "y":
                    {
                        var p3 = PopPoint();
                        var p1 = PopPoint();
                        AddBezier(p1, p3, p3);
                        break;
                    }

                case "h":
                    ClosePath();
                    break;

                // re appends a closed rectangle as a separate subpath.
                case "re":
                    AddRectangle();
                    break;

                // S only strokes. The fill rule argument is not used for the fill because fill is
                // false.
                case "S":
                    FillStrokePath(false, true, FillRule.EvenOdd);
                    break;

                case "s":
                    ClosePath();
                    FillStrokePath(false, true, FillRule.EvenOdd);
                    break;

                case "f":
                case "F":
                    FillStrokePath(true, false, FillRule.Nonzero);
                    break;

                case "f*":
                    FillStrokePath(true, false, FillRule.EvenOdd);
                    break;

                case "B":
                    FillStrokePath(true, true, FillRule.Nonzero);
                    break;

                case "B*":
                    FillStrokePath(true, true, FillRule.EvenOdd);
                    break;

                case "b":
                    ClosePath();
                    FillStrokePath(true, true, FillRule.Nonzero);
                    break;

                case "b*":
                    ClosePath();
                    FillStrokePath(true, true, FillRule.EvenOdd);
                    break;

                // n discards the path without painting. A clip from a W or W* just before it is
                // already stored in the graphics state and stays.
                case "n":
                    _gState.Path.Clear();
                    break;

                // W sets the clip from the current path but keeps the path, so the following
                // painting operator or n still sees it.
                case "W":
                    _gState.SetClippingPath(FillRule.Nonzero);
                    break;

                case "W*":
                    _gState.SetClippingPath(FillRule.EvenOdd);
                    break;

                // BT resets both the text matrix and the line matrix to identity, so every text
                // object starts at the origin of the current CTM.
                case "BT":
                    SetTextMatrix(Matrix.Identity);
                    _isStartText = true;
                    break;

                // ET keeps a copy of the text state in _pretState and clears the flags and tokens
                // that belong to one text object.
                case "ET":
                    this.firstChar = true;
                    this._pretState = _tState.Clone();
                    _isStartText = false;
                    _hasTD = false;
                    this._prePdfObject = null;
                    this._preToken = null;
                    break;

                case "Tc":
                    SetCharSpacing();
                    break;

                case "Tw":
                    SetWordSpacing();
                    break;

                case "Tz":
                    SetHorizontalTextScaling();
                    break;

                case "TL":
                    // The font is looked up from the token two back. For "14 TL" that is whatever
                    // came before the 14.
                    if (this.prePreToken != null)
                        this.fontObject = _page.GetFont(this.prePreToken.ToString());
                    SetTextLeading();
                    break;

                case "Tf":
                    // For "/F1 12 Tf" the token two back is "/F1", so fontObject is set before
                    // SetTextFontAndSize pops the same operands.
                    if (this.prePreToken != null)
                        this.fontObject = _page.GetFont(this.prePreToken.ToString());
                    SetTextFontAndSize();
                    break;

                case "Tr":
                    SetTextRenderingMode();
                    break;

                case "Ts":
                    SetTextRise();
                    break;

                case "Td":
                    MoveTextPosition(false);
                    break;

                case "TD":
                    // TD moves like Td and also sets the leading to the negative of its y offset.
                    MoveTextPosition(true);
                    _hasTD = true;
                    break;

                case "Tm":
                    SetTextMatrix();
                    break;

                case "T*":
                    MoveTextPositionToNextLine();
                    break;

                // After showing text, the font and the token before the operator are recorded for
                // this text object.
                case "Tj":
                    ShowTj();
                    _prePdfObject = this.fontObject;
                    _preToken = this.preToken;
                    break;

                case "TJ":
                    ShowTJ();
                    _prePdfObject = this.fontObject;
                    _preToken = this.preToken;
                    break;

                // The ' operator moves to the next line by the leading, then shows its string.
                case "'":
                    MoveTextPositionToNextLine();
                    ShowTj();
                    _prePdfObject = this.fontObject;
                    _preToken = this.preToken;
                    break;

                // The " operator's operands are aw ac string. The string is popped first and
                // pushed back after Tc = ac and Tw = aw are set, so ShowTj finds it on top.
                case "\"":
                    {
                        object stroke = _stack.Pop();
                        _tState.Tc = PopDouble();
                        _tState.Tw = PopDouble();
                        _stack.Push(stroke);

                        MoveTextPositionToNextLine();
                        ShowTj();
                        _prePdfObject = this.fontObject;
                        _preToken = this.preToken;
                        break;
                    }
                // Picking a stroke color space resets the stroke to a default color. Device,
                // Separation and DeviceN spaces get opaque black; Pattern and Unsupported get
                // transparent black. SC/SCN keep the current alpha, so a stroke in those last two
                // spaces stays transparent after a color is set.
                case "CS":
                    {
                        _gState.StrokeColorSpace = PopColorSpace();

                        switch (_gState.StrokeColorSpace)
                        {
                            case ColorSpace.Gray:
                            case ColorSpace.RGB:
                            case ColorSpace.CMYK:
                            case ColorSpace.Separation:
                            case ColorSpace.DeviceN:
                                _gState.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
                                break;
                            case ColorSpace.Pattern:
                            case ColorSpace.Unsupported:
                                _gState.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                break;
                        }
                        break;
                    }

                // Same as CS for fill, except that the Pattern space gets opaque black here rather
                // than transparent.
                case "cs":
                    _gState.FillColorSpace = PopColorSpace();
                    switch (_gState.FillColorSpace)
                    {
                        case ColorSpace.Gray:
                        case ColorSpace.RGB:
                        case ColorSpace.CMYK:
                        case ColorSpace.Separation:
                        case ColorSpace.DeviceN:
                            _gState.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
                            break;
                        case ColorSpace.Pattern:
                            _gState.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0x00));
                            break;
                        case ColorSpace.Unsupported:
                            _gState.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            break;
                    }
                    break;

                // The new color keeps the alpha of the current brush, so an opacity set earlier
                // through gs /CA survives a color change.
                case "SC":
                case "SCN":
                    _gState.Stroke = PopColor(_gState.Stroke.Color.A, _gState.StrokeColorSpace);
                    break;

                case "sc":
                case "scn":
                    _gState.Fill = PopColor(_gState.Fill.Color.A, _gState.FillColorSpace);
                    break;

                case "G":
                    _gState.StrokeColorSpace = ColorSpace.Gray;
                    _gState.Stroke = PopColor(_gState.Stroke.Color.A, ColorSpace.Gray);
                    break;

                case "g":
                    _gState.FillColorSpace = ColorSpace.Gray;
                    _gState.Fill = PopColor(_gState.Fill.Color.A, ColorSpace.Gray);
                    break;

                case "RG":
                    _gState.StrokeColorSpace = ColorSpace.RGB;
                    _gState.Stroke = PopColor(_gState.Stroke.Color.A, ColorSpace.RGB);
                    break;

                case "rg":
                    _gState.FillColorSpace = ColorSpace.RGB;
                    _gState.Fill = PopColor(_gState.Fill.Color.A, ColorSpace.RGB);
                    break;

                case "K":
                    _gState.StrokeColorSpace = ColorSpace.CMYK;
                    _gState.Stroke = PopColor(_gState.Stroke.Color.A, ColorSpace.CMYK);
                    break;

                case "k":
                    _gState.FillColorSpace = ColorSpace.CMYK;
                    _gState.Fill = PopColor(_gState.Fill.Color.A, ColorSpace.CMYK);
                    break;

                // sh paints the named shading from the /Shading resources. Only an indirect object
                // is used, and AddShadingPatterns without a fill callback adds output only for
                // radial (type 3) shadings.
                case "sh":
                    if (_stack.Count > 0)
                    {
                        var patternDict = _page.PdfObject.GetResource("/Shading");

                        if (patternDict != null && patternDict != null)
                        {
                            object shd = null;
                            if (patternDict.TryGetValue(_stack.Pop().ToString(), out shd) && shd is PdfObject)
                            {
                                AddShadingPatterns(shd as PdfObject);
                            }
                        }
                    }
                    break;

                case "BI": //Inline Image
                    // An inline image is read from the same reader, which moves past the image
                    // data, so RunLoop continues after it.
                    var img = _page.ReadInlineImage(br);
                    if (img == null)
                        break;
                    AddImage(img);
                    break;

                case "Do":
                    InvokeXObject();
                    break;

                // Marked content and compatibility sections are ignored. Their tags and property
                // lists stay on the operand stack.
                case "MP": //Marked Content
                case "DP":
                case "BMC":
                case "BDC":
                case "EMC":
                    break;

                case "BX": //Compatibility
                case "EX":
                    break;
            }
        }

        /// <summary>
        /// Maps the PDF line cap code to a XAML cap: 0 Flat, 1 Round, 2 Triangle. Any other value
        /// keeps the current cap.
        /// </summary>
        private void SetPenCap(int value)
        {
            var cap = _gState.StrokeLineCap;

            switch (value)
            {
                case 0: cap = PenLineCap.Flat; break;
                case 1: cap = PenLineCap.Round; break;
                case 2: cap = PenLineCap.Triangle; break;
            }

            _gState.StrokeLineCap = cap;
        }

        /// <summary>
        /// Maps the PDF line join code: 0 Miter, 1 Round, 2 Bevel. Any other value keeps the
        /// current join.
        /// </summary>
        private void SetPenJoin(int value)
        {
            var joint = _gState.StrokeLineJoin;

            switch (value)
            {
                case 0: joint = PenLineJoin.Miter; break;
                case 1: joint = PenLineJoin.Round; break;
                case 2: joint = PenLineJoin.Bevel; break;
            }

            _gState.StrokeLineJoin = joint;
        }

        private void SetMiterLimit(double value)
        {
            _gState.StrokeMiterLimit = value;
        }

        /// <summary>
        /// Applies a named graphics-state parameter dictionary (the gs operator). Every entry of
        /// /ExtGState is visited. The entry whose name equals the popped operand has its
        /// dictionary, inline or indirect, applied key by key. Any other entry is passed to the
        /// two-argument overload with its own name as the key, which changes nothing unless that
        /// name is one of the handled parameter keys.
        /// </summary>
        private void SetGraphicsState()
        {
            if (_stack.Count > 0)
            {
                string strGS = _stack.Pop() as string;
                var extGState = _page.PdfObject.GetResource("/ExtGState");


                if (extGState != null)
                {
                    foreach (var keyName in extGState.Keys)
                    {
                        if (keyName.Equals(strGS))
                        {
                            var dicGS = extGState[strGS] as Dictionary<string, object>;
                            if (dicGS == null)
                            {
                                var inputPdfObj = extGState[strGS] as PdfObject;
                                dicGS = inputPdfObj.Dictionary;
                            }
                            if (dicGS != null)
                            {
                                foreach (var item in dicGS)
                                {
                                    var kvp = item;
                                    this.SetGraphicsState(kvp.Key, kvp.Value);
                                }
                            }
                        }
                        else
                        {
                            this.SetGraphicsState(keyName, extGState[keyName]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies one graphics-state parameter. The value is parsed as an invariant-culture number
        /// first, and a parse failure leaves the state unchanged for every handled key. Keys not
        /// listed here are ignored.
        /// </summary>
        private void SetGraphicsState(string key, object value)
        {
            double a;
            bool isSuccess = double.TryParse(value.ToString(),
                                              System.Globalization.NumberStyles.Any,
                                              System.Globalization.CultureInfo.InvariantCulture,
                                              out a);
            switch (key)
            {      
                case "/SA": //Stroking alpha constant            
                    break;
                case "/CA" :
                    if (isSuccess)
                    {
                        Color c = _gState.Stroke.Color;
                        // Alpha 0..1 becomes a byte by multiplying by 255 and truncating: 0.5
                        // gives 127 and 1 gives 255. The RGB of the current brush is kept.
                        byte v = (byte)(a * 255);
                        _gState.Stroke = new SolidColorBrush(Windows.UI.Color.FromArgb(v, c.R, c.G, c.B));
                    }
                    break;
                case "/ca" ://Nonstroking alpha constant
                    // The fill brush is checked for null before its color is read.
                    if (isSuccess && this._gState.Fill != null)
                    {
                        Color c = _gState.Fill.Color;
                        byte v = (byte)(a * 255);
                        _gState.Fill = new SolidColorBrush(Windows.UI.Color.FromArgb(v, c.R, c.G, c.B));
                    }
                    break;
                case "/LW"://Line width
                    if (isSuccess)
                    {
                        this._gState.StrokeThickness = a;
                    }
                    break;
                case "/LC": //Line cap style
                    if (isSuccess)
                    {
                        this.SetPenCap((int)a);
                    }
                    break;
                case "/LJ": //Line join style
                    if (isSuccess)
                    {
                        this.SetPenJoin((int)a);
                    }
                    break;
                case "/ML":  //Miter limit
                    if (isSuccess)
                    {
                        this.SetMiterLimit(a);
                    }
                    break;
               
            }
        }

        /// <summary>
        /// Pushes clones of both states, so changes until the matching restore affect only the live
        /// copies.
        /// </summary>
        private void SaveGraphicsState()
        {
            _gsStack.Push(_gState.Clone());
            _tsStack.Push(_tState.Clone());
        }

        /// <summary>
        /// Each stack is popped only when non-empty, so an extra Q leaves the current state as it
        /// is.
        /// </summary>
        private void RestoreGraphicsState()
        {
            if (_gsStack.Count > 0)
                _gState = _gsStack.Pop();

            if (_tsStack.Count > 0)
                _tState = _tsStack.Pop();
        }

        private void ConcatenateTransform()
        {
            // The cm matrix is combined with the current CTM through Util.AppendMatrix and becomes
            // the new CTM for everything drawn after it.
            var mtx = PopMatrix();
            mtx = Util.AppendMatrix(mtx, _gState.Matrix);
            this._gState.Matrix = mtx;
        }

        /// <summary>
        /// Closes the current subpath by adding its start point again when the last point differs,
        /// then adds a NaN separator so the next points begin a new subpath. An empty path is left
        /// as it is.
        /// </summary>
        private void ClosePath()
        {
            var path = this._gState.Path;
            if (path.Count > 0)
            {
                var firstPoint = GetFirstPoint();

                if (firstPoint != path[path.Count - 1])
                    AddPoints(firstPoint);

                AddSubPath();
            }
        }

        /// <summary>
        /// Returns the first point of the last subpath: the point just after the last NaN
        /// separator, or the first point if there is none. For [A, B, NaN, C, D] it returns C. The
        /// loop stops one short of the end, so a trailing NaN is never used to index past the list.
        /// </summary>
        private Point GetFirstPoint()
        {
            var path = this._gState.Path;
            var firstPoint = path[0];

            for (int i = 1; i < path.Count - 1; i++)
            {
                if (double.IsNaN(path[i].X))
                    firstPoint = path[i + 1];
            }

            return firstPoint;
        }

        /// <summary>
        /// A separator is added only after at least one point, so a path never starts with NaN.
        /// </summary>
        private void AddSubPath()
        {
            if (_gState.Path.Count > 0)
                _gState.Path.Add(new Point(double.NaN, double.NaN));
        }

        private void AddPoints(params Point[] points)
        {
            foreach (var pt in points)
            {
                _gState.Path.Add(pt);
            }
        }

        /// <summary>
        /// Pops cnt points and inserts each at the same index. Because the last point pops first
        /// and later ones go in front of it, the points end up in written order.
        /// </summary>
        private void AddPoints(int cnt)
        {
            int index = _gState.Path.Count;

            for (int i = 0; i < cnt; i++)
            {
                var pt = PopPoint();
                _gState.Path.Insert(index, pt);
            }
        }

        /// <summary>
        /// Approximates a cubic Bezier from the current point with 40 line segments, adding 40
        /// points. The last one, at t = 1, is exactly p3. At t = 0.5 the four weights are 1/8, 3/8,
        /// 3/8 and 1/8. If the path is empty there is no start point and the curve is dropped.
        /// </summary>
        private void AddBezier(Point p1, Point p2, Point p3)
        {
            var curve = _gState.Path;
            if (curve.Count > 0)
            {
                const int segments = 40;

                var p0 = curve[curve.Count - 1];
                for (int i = 1; i <= segments; i++)
                {
                    var t = i / (double)segments;
                    var t1 = 1 - t;
                    var x = t1 * t1 * t1 * p0.X +
                            3 * t * t1 * t1 * p1.X +
                            3 * t * t * t1 * p2.X +
                            t * t * t * p3.X;
                    var y = t1 * t1 * t1 * p0.Y +
                           3 * t * t1 * t1 * p1.Y +
                           3 * t * t * t1 * p2.Y +
                           t * t * t * p3.Y;
                    curve.Add(new Point(x, y));
                }
            }
        }

        /// <summary>
        /// Operands are x y w h, popped last-first. The four corners go into a new subpath, which
        /// ClosePath closes back to (x, y). Unlike PopPoint, no page offset is added to these
        /// corners.
        /// </summary>
        private void AddRectangle()
        {
            double h = PopDouble();
            double w = PopDouble();
            double y = PopDouble();
            double x = PopDouble();

            AddSubPath();
            _gState.Path.Add(new Point(x, y));
            _gState.Path.Add(new Point(x + w, y));
            _gState.Path.Add(new Point(x + w, y + h));
            _gState.Path.Add(new Point(x, y + h));
            ClosePath();
        }

        /// <summary>
        /// Turns the current path into a XAML Path with the CTM applied, sets its fill and stroke,
        /// adds it to the target canvas, and clears the path. Nothing happens for an empty path.
        /// </summary>
        private void FillStrokePath(bool fill, bool stroke, FillRule rule)
        {
            if (_gState.Path.Count == 0)
                return;

            // The stroke color goes to BuildXamlPath as a string, and only for stroking operators.
            string strcolor = null;
            if (stroke)
            {
                var colorstr = this._gState.Stroke.Color;
                strcolor = colorstr.ToString();
            }
            var path = _gState.BuildXamlPath(rule, strcolor);
            _gState.ApplyTransforms(path);

            if (fill)
            {
                // A pending pattern name from a Pattern-space color makes the fill come from that
                // pattern. The callback uses only linear gradients, so other brushes leave the
                // path unfilled.
                if (_patterns.Count > 0)
                {
                    string key = _patterns.Pop();
                    Action<Brush> action = p =>
                    {
                        if (p is LinearGradientBrush)
                        {
                            if (!_gState.Matrix.IsIdentity)
                            {
                                LinearGradientBrush lgb = p as LinearGradientBrush;
                                try
                                {
                                    // The gradient points are mapped through the inverse of the
                                    // path's transform, unless the CTM is identity. If the
                                    // transform cannot be inverted, the brush is used unchanged.
                                    var trans = (path.RenderTransform).Inverse;
                                    lgb.StartPoint = trans.TransformPoint(lgb.StartPoint);
                                    lgb.EndPoint = trans.TransformPoint(lgb.EndPoint);
                                    path.Fill = lgb;
                                }
                                catch      
                                {
                                    path.Fill = p;
                                }                              
                            }
                            else
                            {
                                path.Fill = p;
                            }
                        }
                    };
                    FillPattern(key, action);
                }
                else
                {
                    path.Fill = _gState.Fill;
                }
            }
            if (stroke)
            {
                foreach (double i in this._gState.StrokeDashArray)
                {
                    double a = (double)i;
                    path.StrokeDashArray.Add(a);
                }
                path.StrokeDashOffset = this._gState.StrokeDashOffset;

                var mt = (path.RenderTransform as MatrixTransform).Matrix;

                // sf is the length of the transform's first row, its scale along x. A CTM scaling
                // by 0.5 gives sf = 0.5.
                var sf = Math.Sqrt(mt.M11 * mt.M11 + mt.M12 * mt.M12);

                // The stroke is kept at least 1/sf user units wide, about one screen unit. With sf
                // = 0.5 a 0-width line becomes 2 user units, which shows as 1.
                path.StrokeThickness = Math.Max(1 / sf, _gState.StrokeThickness);
                path.StrokeEndLineCap = path.StrokeStartLineCap = (PenLineCap)this._gState.StrokeLineCap;
                path.StrokeLineJoin = this._gState.StrokeLineJoin;
                path.StrokeMiterLimit = this._gState.StrokeMiterLimit;
            }

            // The path is cleared after painting, and the shape goes to the current target canvas,
            // which can be a nested canvas inside a form or pattern.
            _gState.Path.Clear();
            _gState.Canvas.Children.Add(path);
        }

        private void SetCharSpacing()
        {
            _tState.Tc = PopDouble();
        }

        private void SetWordSpacing()
        {
            _tState.Tw = PopDouble();
        }

        private void SetHorizontalTextScaling()
        {
            _tState.Th = PopDouble();
        }

        /// <summary>
        /// Leading is the distance T*, ' and " move down per line.
        /// </summary>
        private void SetTextLeading()
        {
            _tState.Tl = PopDouble();
        }

        /// <summary>
        /// Pops size then font name ("/F1 12 Tf"). The name is resolved through the page resources,
        /// then through the font dictionary. A new PdfObject with ids -1 wraps the dictionary only
        /// when no registered object already holds that same dictionary. The parser-wide
        /// FontObjects map then supplies or gets a shared FontObject, so all pages reuse one cache
        /// entry per font.
        /// </summary>
        private void SetTextFontAndSize()
        {

            _tState.Tfs = PopDouble();
            var currentFont = _stack.Pop().ToString();
            _tState.FontObject = _page.GetFont(currentFont);

            if (_tState.FontObject == null)
            {
                var dicFont = _page.GetDictionaryFont(currentFont);
                var parentObj = _page.Parser.FontObjects.Keys.FirstOrDefault(x => x.Dictionary == dicFont);
                if (parentObj == null)
                {
                    parentObj = new PdfObject(_page.Parser, -1, -1);
                    parentObj.Content = dicFont;
                }
                _tState.FontObject = parentObj;
            }
            FontObject fontObj = null;

            if (!_tState.FontObject.Parser.FontObjects.ContainsKey(_tState.FontObject))
            {
                fontObj = new FontObject();
                _tState.FontObject.Parser.FontObjects.Add(_tState.FontObject, fontObj);
            }
            else
            {
                fontObj = _tState.FontObject.Parser.FontObjects[_tState.FontObject];
            }
            _tState.CurrentFontObject = fontObj;
            // Glyph widths and the renderable font are built from the resolved font object. Text
            // shown afterwards relies on CurrentPdfFont being set here.
            _tState.CreateFontWidths(_tState.FontObject);
            _tState.InitialPdfFont(_tState.FontObject, _page.Parser);

        }

        /// <summary>
        /// Render mode 3 means invisible text; SetTextblockProperties then gives the TextBlock no
        /// foreground.
        /// </summary>
        private void SetTextRenderingMode()
        {
            _tState.Tr = (int)PopDouble();
        }

        private void SetTextRise()
        {
            _tState.Trise = PopDouble();
        }

        /// <summary>
        /// Operands are tx ty, popped as ty then tx. The translation is combined with the line
        /// matrix, and both text matrices are reset to the result. With setLeading (TD), "0 -14 TD"
        /// also sets the leading to 14.
        /// </summary>
        private void MoveTextPosition(bool setLeading)
        {
            double ty = PopDouble();
            double tx = PopDouble();

            if (setLeading)
                _tState.Tl = -ty;

            var mtx = Matrix.Identity;
            mtx.OffsetX = tx;
            mtx.OffsetY = ty;
            mtx = Util.AppendMatrix(mtx, _tState.Tlm);
            SetTextMatrix(mtx);
        }

        /// <summary>
        /// Pushes 0 and -leading as if they were Td operands. With leading 14 this moves the line
        /// origin by (0, -14).
        /// </summary>
        private void MoveTextPositionToNextLine()
        {
            _stack.Push(0);
            _stack.Push(-_tState.Tl);
            MoveTextPosition(false);
        }

        private void SetTextMatrix()
        {
            SetTextMatrix(PopMatrix());
        }

        /// <summary>
        /// The text and line matrices both get m, and the advance offset along the line goes back
        /// to 0.
        /// </summary>
        private void SetTextMatrix(Matrix m)
        {
            _tState.Tlm = _tState.Tm = m;
            _tState.Offset = 0;
        }
        private TextState _pretState;
        private bool firstChar;

        /// <summary>
        /// Pops a string operand and renders it. The resulting characters go to the page's text
        /// collection in the same order for search and selection. An empty string does nothing.
        /// </summary>
        private void ShowTj()
        {
            var bytes = _stack.Pop() as byte[];
            if (bytes.Length < 1)
                return;

            var charObjects = RenderText(bytes);
            _page.PdfTextPage.Add(charObjects);
        }

        /// <summary>
        /// Gets positioned character objects from the current font and renders each through the
        /// font. Without TextBlock rendering, each glyph that has outlines becomes its own element.
        /// With TextBlock rendering, ShowCharObjects groups the characters into TextBlocks
        /// afterwards. Every character is returned either way.
        /// </summary>
        private List<CharObject> RenderText(byte[] bytes)
        {
            var pdfFont = _tState.CurrentPdfFont;
            var charObjects = pdfFont.GetCharObjects(bytes, _tState, _page.Parser);
            List<CharObject> lstCharObjectsReturn = new List<CharObject>();
            foreach (var item in charObjects)
            {
                pdfFont.RenderCharObject(item, this._tState, this._gState, this.RenderTransform as TransformGroup);
                lstCharObjectsReturn.Add(item);
                if (!pdfFont.RenderTextWithTextBlock && item.Outlines != null)
                {
                    var textBlock = C1UIHelper.CreateGlyphFromCharObject(item);
                    if (textBlock != null)
                    {
                        this._gState.Canvas.Children.Add(textBlock);
                    }
                }
            }
            if (pdfFont.RenderTextWithTextBlock)
            {
                this.ShowCharObjects(charObjects.ToArray());
            }
            return lstCharObjectsReturn;
        }

        /// <summary>
        /// Renders a TJ array. Strings are shown and numbers adjust the text matrix through
        /// UpdateTm, which changes the spacing before the next string. All characters go to the
        /// text page in one batch at the end.
        /// </summary>
        private void ShowTJ()
        {
            var array = _stack.Pop() as List<object>;
            List<CharObject> lstCharObjs = new List<CharObject>();
            for (int i = 0; i < array.Count; i++)
            {
                var item = array[i];
                if (item is byte[])
                {
                    lstCharObjs.AddRange(RenderText(item as byte[]));
                }
                else
                {
                    double disp = Util.ParseDouble(item.ToString());
                    _tState.UpdateTm(disp);
                }
            }
            _page.PdfTextPage.Add(lstCharObjs);
        }

        /// <summary>
        /// Two characters are on the same line when one's vertical extent lies inside the other's.
        /// Previous 10-20 and current 12-18 are on the same line. Current 25-35, or a partial
        /// overlap such as 15-25, counts as a break. No previous character, or an empty rectangle,
        /// never counts as a break.
        /// </summary>
        internal bool IsLineBreak(CharObject charObject, CharObject preCharObject)
        {
            var previousCharObject = preCharObject;
            if (previousCharObject == null || previousCharObject.BoundingRect == Rect.Empty)
                return false;
            double previousTop = previousCharObject.BoundingRect.Top;
            double previousBottom = previousCharObject.BoundingRect.Bottom;

            double currentTop = charObject.BoundingRect.Top;
            double currentBottom = charObject.BoundingRect.Bottom;

            if ((previousTop >= currentTop && previousBottom <= currentBottom) || (previousTop <= currentTop && previousBottom >= currentBottom))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Turns character objects into TextBlocks. Runs of spaces at or above a threshold become
        /// separate space blocks, and other runs become text blocks. Type3 fonts, and runs that
        /// ValidateNeedSplitChars rejects, are split into single characters first. Each block is
        /// scaled so its measured width matches the PDF width.
        /// </summary>
        private void ShowCharObjects(CharObject[] charObjects, double totalDis = 0)
        {
            Action<bool, CharObject[]> showCharObjs = (isChars, charObjs) =>
            {
                // Character spacing is added once per character in text-space units: 5 characters
                // with Tc 1 and size 10 add 0.5.
                double sapcingCharsWidth = charObjs.Length * (_tState.Tc / _tState.Tfs);
                int spaceCount = charObjs.Where(x => x.IsSpaceChar).Count();

                double avgInsert = 0;
                if (totalDis != 0)
                {
                    // Callers in this file pass no totalDis, so avgInsert stays 0 and charObjStart
                    // equals the summed glyph width.
                    avgInsert = totalDis / charObjs.Length;
                }
                double charObjWidth = GetCharObjectsWidth(charObjs);
                double charObjStart = charObjWidth - charObjs.Length * avgInsert;

                double s1 = charObjStart + sapcingCharsWidth;
                var tmpObj = this._tState.FontObject.GetValue("/Subtype");
                if (tmpObj != null && tmpObj.ToString() == "/Type3")
                {
                    // Type3 glyph widths are in glyph space, so they are scaled by the font
                    // matrix's x scale.
                    var fontMatrix = PdfObject.AsMatrix(_tState.FontObject.GetValue("/FontMatrix"));
                    charObjStart = charObjWidth * fontMatrix.M11;
                    s1 = (charObjWidth + sapcingCharsWidth) * fontMatrix.M11;
                }

                if (isChars)
                {
                    var tb = this.RenderTextBlock(charObjs);
                    double renderWidth = GetTextBlockWidth(tb);
                    // A negative summed width is replaced by the TextBlock's measured width.
                    if (charObjWidth < 0)
                    {
                        charObjStart = renderWidth;
                        s1 = charObjStart + sapcingCharsWidth;
                    }
                    SetTextblockProperties(tb, charObjStart, renderWidth, charObjs);
                }
                else
                {
                    // A space group is drawn as one space character whose width is forced to the
                    // group's full width, spacing included.
                    var tb = ShowCharObjectsCore(" ");

                    double renderWidth = GetTextBlockWidth(tb);
                    if (charObjWidth < 0)
                    {
                        s1 = (renderWidth * charObjs.Length) + sapcingCharsWidth;
                    }

                    SetTextblockProperties(tb, s1, renderWidth, charObjs);
                }
            };

            // Space runs of 2 or more become separate blocks by default. With positive word
            // spacing (over 0.01) a single space is enough, so every space can take the extra
            // spacing.
            int cnt = 2;// default 
            if ((_tState.Tw > 0.01))
                cnt = 1;

            var tmpStr = this._tState.FontObject.GetValue("/Subtype");
            if (tmpStr != null && tmpStr.ToString() == "/Type3")
            {
                for (int i = 0; i < charObjects.Length; i++)
                {
                    this.SplitCharObjects(new CharObject[] { charObjects[i] }, showCharObjs, cnt);
                }
            }
            else
            {
                bool needSplit = this.ValidateNeedSplitChars(charObjects);
                if (needSplit)
                {
                    for (int i = 0; i < charObjects.Length; i++)
                    {
                        this.SplitCharObjects(new CharObject[] { charObjects[i] }, showCharObjs, cnt);
                    }
                }
                else
                    this.SplitCharObjects(charObjects, showCharObjs, cnt);
            }
        }
        /// <summary>
        /// Returns true when characters must be placed one by one: any right-to-left character,
        /// character spacing above 0.01, small positive spacing together with positive word
        /// spacing, or a control character or "_" in a short string. One TextBlock could not match
        /// per-character PDF positions in those cases.
        /// </summary>
        private bool ValidateNeedSplitChars(CharObject[] charObjects)
        {
            var cobject = charObjects.FirstOrDefault(x => (x as CharObjectT).IsRightToLeft);
            if (cobject != null)
                return true;

            double tc = Math.Abs(_tState.Tc);
            double tw = Math.Abs(_tState.Tw);

            if (tc > 0.01)
                return true;

            if (tc > 0 && tw > 0)
                return true;

            if (charObjects.Any(x => (x.UnicodeString.Length < 5 && x.UnicodeString[0] < 32) || x.UnicodeString == "_"))
                return true;

            return false;
        }
        /// <summary>
        /// Scans left to right, collecting text characters. A space run of at least mergeSpaceCount
        /// first emits the text collected so far, then emits the run as its own group. A shorter
        /// run joins the text. With threshold 2, "a  b" gives [a], [two spaces], [b], and "a b"
        /// stays one group.
        /// </summary>
        private void SplitCharObjects(CharObject[] charObjects, Action<bool, CharObject[]> onSplitedGroup, int mergeSpaceCount)
        {
            List<CharObject> charObjs = new List<CharObject>();
            List<CharObject> spaceObjs = new List<CharObject>();

            for (int i = 0; i < charObjects.Length; i++)
            {
                var charObj = charObjects[i];
                int count = GetSpaceCharCount(charObjects, i, spaceObjs);

                if (count >= mergeSpaceCount)
                {
                    if (charObjs.Count > 0)
                    {
                        onSplitedGroup(true, charObjs.ToArray());
                        charObjs.Clear();
                    }
                    // Skips the rest of the run; the loop's own increment passes its last space.
                    i += count - 1;
                    onSplitedGroup(false, spaceObjs.ToArray());
                    spaceObjs.Clear();
                }
                else if (count > 0)
                {
                    charObjs.AddRange(spaceObjs);
                    spaceObjs.Clear();
                }
                else
                    charObjs.Add(charObj);
            }
            if (charObjs.Count > 0)
                onSplitedGroup(true, charObjs.ToArray());
        }

        /// <summary>
        /// Counts consecutive space characters starting at startIndex and appends them to
        /// outSpaceObjects. The caller clears that list after using it.
        /// </summary>
        private int GetSpaceCharCount(CharObject[] charObjects, int startIndex, List<CharObject> outSpaceObjects)
        {
            int cnt = 0;
            for (int i = startIndex; i < charObjects.Length; i++)
            {
                var n = charObjects[i];
                if (!n.IsSpaceChar)
                    break;
                cnt++;
                outSpaceObjects.Add(charObjects[i]);
            }
            return cnt;
        }

        /// <summary>
        /// Joins the characters' text and shows it in a new TextBlock. Normal spaces are replaced
        /// with U+00A0 no-break spaces first.
        /// </summary>
        private TextBlock RenderTextBlock(CharObject[] charObjects)
        {
            string txt = "";
            foreach (var item in charObjects)
            {
                txt += item.ToString();
            }
            txt = txt.Replace(' ', '\u00A0');
            var tb = ShowCharObjectsCore(txt);

            return tb;
        }

        /// <summary>
        /// Measures with unlimited space so the width is not limited by any layout bound.
        /// </summary>
        private double GetTextBlockWidth(TextBlock tb)
        {
            double width = 0;
            tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            width = tb.ActualWidth;
            return width;
        }

        /// <summary>
        /// Sets the block's transform, foreground and text index. In Extended render mode it also
        /// records the block's starting index in the page text and moves the running index past it,
        /// counting one extra character for each line break found between consecutive characters,
        /// including across blocks.
        /// </summary>
        private void SetTextblockProperties(TextBlock tb, double actualWidth, double controlActualWidth, CharObject[] charObjects)
        {
            // The measured width is divided by 1000 before the scale is computed. Target 2.5 and
            // measured 2000 give 2000/1000 = 2, so the scale is 1.25.
            controlActualWidth = controlActualWidth / 1000.0;
            var trans = GenerateTransform(actualWidth, controlActualWidth, charObjects);
            tb.RenderTransform = trans;

            // Render mode 3 is invisible text: the block stays for selection but draws nothing.
            if (_tState.Tr == 3)
                tb.Foreground = null;
            else if (this._gState.Fill != null)
            {
                // A fully transparent fill from an unsupported color space is made opaque with the
                // same RGB, so such text still shows.
                if (this._gState.Fill.Color.A == 0 && this._gState.FillColorSpace == ColorSpace.Unsupported)
                {
                    var color = this._gState.Fill.Color;
                    tb.Foreground = new SolidColorBrush(Windows.UI.Color.FromArgb(0xff, color.R, color.G, color.B));
                }
                else
                {
                    tb.Foreground = this._gState.Fill;
                }

            }
            if (this._page.Parser.RenderMode == RenderMode.Extended)
            {
                foreach (var c in charObjects)
                {
                    if (this.IsLineBreak(c, this.preCharObj))
                    {
                        // A line break counts as one extra character, so a block that starts a new
                        // line begins one index later. "Hi" gets index 0, and a next block on a
                        // new line gets 3.
                        this._textIndex++;
                    }
                    this.preCharObj = c;
                }
                this._textBlockIndex[tb] = this._textIndex;
                this._textIndex += tb.Text.Length;
            }
        }
        /// <summary>
        /// The parser is told about each new block before it goes on the target canvas.
        /// </summary>
        private TextBlock ShowCharObjectsCore(string txt)
        {
            var textBlock = _tState.GetTextBlock();
            textBlock.Text = txt;
            _page.Parser.OnTextBlockAdded(textBlock);
            _gState.Canvas.Children.Add(textBlock);
            return textBlock;
        }

        private double GetCharObjectsWidth(CharObject[] charObjects)
        {
            double sumWidth = 0;
            for (int i = 0; i < charObjects.Length; i++)
            {
                sumWidth += charObjects[i].Width;
            }
            return sumWidth;
        }
        /// <summary>
        /// Starts from the first character's TextBlock matrix and stretches the axis that carries
        /// the text direction by actualWidth / renderWidth. Unrotated text (M11 non-zero) scales
        /// M11. Text turned 90 degrees has M11 = 0, so M12 is scaled instead. A zero renderWidth
        /// leaves the scale at 1.
        /// </summary>
        private MatrixTransform GenerateTransform(double actualWidth, double renderWidth, CharObject[] charObjects)
        {
            var mtx = ((CharObjectT)charObjects[0]).TransformMatrixForTextBlock;

            double scale = 1;
            if (renderWidth != 0)
            {
                scale = actualWidth / renderWidth;
            }
            if (mtx.M11 != 0)
            {
                mtx = new Matrix(
                  mtx.M11 * scale,
                  mtx.M12,
                  mtx.M21,
                  mtx.M22,
                  mtx.OffsetX,
                  mtx.OffsetY);
            }
            else
            {
                mtx = new Matrix(
                  mtx.M11,
                  mtx.M12 * scale,
                  mtx.M21,
                  mtx.M22,
                  mtx.OffsetX,
                  mtx.OffsetY);
            }
            MatrixTransform trans = new MatrixTransform { Matrix = mtx };
            return trans;
        }
        /// <summary>
        /// Tint function of the most recent Separation/DeviceN space. PopColorSpace resets it, and
        /// GetColorSpace sets it.
        /// </summary>
        private string _currentFunctionKey = null;

        /// <summary>
        /// Maps the popped color space name to a ColorSpace. Device names and Pattern are
        /// recognized directly. Other names go through the /ColorSpace resources, where an array
        /// entry is identified by its first element. ICCBased is chosen by its /N component count,
        /// Lab is treated as RGB, and Separation and DeviceN go through GetColorSpace. Anything
        /// else is Unsupported.
        /// </summary>
        private ColorSpace PopColorSpace()
        {
            _currentFunctionKey = null;
            var name = (string)_stack.Pop();
            switch (name)
            {
                case "/Pattern": return ColorSpace.Pattern;
                case "/DeviceGray": return ColorSpace.Gray;
                case "/DeviceRGB": return ColorSpace.RGB;
                case "/DeviceCMYK": return ColorSpace.CMYK;
            }

            //look for ColorSpace in resources
            var colorSpaceDict = _page.PdfObject.GetResource("/ColorSpace");
            if (colorSpaceDict == null)
                return ColorSpace.Unsupported;

            object csObj;
            if (!colorSpaceDict.TryGetValue(name, out csObj))
                return ColorSpace.Unsupported;

            //it is possible that ColorSpaceDict refers to an array, 
            //we only need the first item from it
            var csArray = PdfObject.Dereference(csObj) as List<object>;
            // A resource entry is either a name or an array such as [/ICCBased stream]. An entry
            // that is neither becomes Unsupported.
            string csName = null;

            if (csArray != null)
                csName = (string)csArray[0];
            else if (csObj is string)
                csName = csObj as string;

            if (csName == null)
                return ColorSpace.Unsupported;

            switch (csName)
            {
                case "/CalGray": return ColorSpace.Gray;
                case "/CalRGB": return ColorSpace.RGB;
                case "/DeviceRGB": return ColorSpace.RGB;
                case "/Lab": return ColorSpace.RGB;
                case "/ICCBased":
                    {
                        if (csArray != null && csArray.Count > 1)
                        {
                            // /N of the ICC stream is the number of components: 1 gray, 3 RGB, 4
                            // CMYK. Other counts drop through to Unsupported.
                            var inputProfile = (PdfObject)csArray[1];
                            switch (inputProfile.GetString("/N"))
                            {
                                case "1": return ColorSpace.Gray;
                                case "3": return ColorSpace.RGB;
                                case "4": return ColorSpace.CMYK;
                            }
                        }
                        break;
                    }
                case "/Separation":
                    {
                        return GetColorSpace(csArray, ColorSpace.Separation);
                    }
                case "/Pattern": return ColorSpace.Pattern;
                case "/DeviceN":
                    {
                        return GetColorSpace(csArray, ColorSpace.DeviceN);
                    }
            }

            return ColorSpace.Unsupported;
        }

        /// <summary>
        /// For a four-element [/Separation-or-/DeviceN name /DeviceCMYK tintTransform] array, makes
        /// the tint transform available as the current function. It takes a cached one by colorant
        /// name or parses and caches a new one. If the current page object gives a PdfObject for
        /// /DeviceCMYK, the result is CMYK. Otherwise it is the given space.
        /// </summary>
        private ColorSpace GetColorSpace(List<object> colorSpaceArray, ColorSpace oringnalSpace)
        {
            var deviceCMYK = this._page.PdfObject.GetPdfObject("/DeviceCMYK");
            if (colorSpaceArray.Count == 4 && colorSpaceArray[2] is string && (string)colorSpaceArray[2] == "/DeviceCMYK")
            {
                string funKey = "";
                if (colorSpaceArray[1] is string)
                {
                    // A Separation colorant is a single name. For DeviceN, the first name of the
                    // colorant array is the key.
                    funKey = colorSpaceArray[1].ToString();
                }
                else if (colorSpaceArray[1] is List<object>)
                {
                    var listFirst = colorSpaceArray[1] as List<object>;
                    if (listFirst.Count > 0)
                    {
                        funKey = listFirst[0].ToString();
                    }
                }
                if (this._functionDic.ContainsKey(funKey))
                {
                    this._currentFunctionKey = funKey;
                }
                else
                {
                    var obj = colorSpaceArray[3];
                    Dictionary<string, object> dicFunc = null;
                    if (obj is PdfObject)
                    {
                        dicFunc = (obj as PdfObject).Content as Dictionary<string, object>;
                    }
                    else if (obj is Dictionary<string, object>)
                    {
                        dicFunc = obj as Dictionary<string, object>;
                    }
                    if (dicFunc != null)
                    {
                        try
                        {
                            var function = PdfFunction.getFunction(dicFunc);
                            // A sampled (type 0) function needs its sample data from the stream,
                            // which only an indirect object has.
                            if (function is FunctionType0 && obj is PdfObject)
                            {
                                var tmpFun = function as FunctionType0;
                                tmpFun.readSamples((obj as PdfObject).GetStreamData());
                                this._currentFunctionKey = funKey;
                                this._functionDic.Add(funKey, tmpFun);
                            }
                            else
                            {
                                this._currentFunctionKey = funKey;
                                this._functionDic.Add(funKey, function);
                            }

                        }
                        catch (PdfParserException)
                        {
                        }
                    }
                }
            }
            // When this returns CMYK, PopColor reads four components and the tint function is not
            // used.
            if (deviceCMYK != null)
                return ColorSpace.CMYK;
            else
                return oringnalSpace;
        }
        /// <summary>
        /// Pops the components for the given color space and returns an opaque or translucent brush
        /// that keeps the given alpha. Components are popped last-first. Values in 0..1 become
        /// bytes by multiplying by 255 and truncating. If a pop fails, the channels stay 0, giving
        /// black at that alpha. In the Pattern space the pattern name is queued for the next fill
        /// and the color stays black.
        /// </summary>
        private SolidColorBrush PopColor(byte alpha, ColorSpace colorSpace)
        {
            Color color = new Color();
            color.A = alpha;

            switch (colorSpace)
            {
                case ColorSpace.Gray:
                    {
                        double? gray = null;
                        if (TryPopDouble(out gray))
                        {
                            // Gray 0.5 gives 127 in all three channels.
                            color.R = color.G = color.B = (byte)(gray.Value * 255);
                        }
                        break;
                    }
                case ColorSpace.RGB:
                    {
                        // The operands are r g b, so blue is popped first.
                        if (TryPopDouble(out double? blue) && TryPopDouble(out double? green) && TryPopDouble(out double? red))
                        {
                            color.R = (byte)(red.Value * 255);
                            color.G = (byte)(green.Value * 255);
                            color.B = (byte)(blue.Value * 255);
                        }
                        break;
                    }
                case ColorSpace.CMYK:
                    {
                        // The operands are c m y k, popped k first. The formula below equals (1 -
                        // c)(1 - k) * 255: c = 0.2 and k = 0.5 give 0.8 * 0.5 * 255 = 102.
                        if (TryPopDouble(out double? k) && TryPopDouble(out double? y) && TryPopDouble(out double? m) && TryPopDouble(out double? c))
                        {
                            //see http://www.adobe.com/content/dam/Adobe/en/devnet/acrobat/pdfs/pdfmark_reference.pdf
                            color.R = (byte)((c.Value * (k.Value - 1) + 1 - k.Value) * 255);
                            color.G = (byte)((m.Value * (k.Value - 1) + 1 - k.Value) * 255);
                            color.B = (byte)((y.Value * (k.Value - 1) + 1 - k.Value) * 255);
                        }
                        break;
                    }
                case ColorSpace.Separation:
                case ColorSpace.DeviceN:
                    {
                        if (TryPopDouble(out double? tint))
                        {
                            // With a cached tint function, the tint goes through it. Type 0 and
                            // type 2 outputs are read as four CMYK components. Other function
                            // types fall back to gray. If calculation throws, the color stays
                            // white.
                            if (_currentFunctionKey != null && this._functionDic.ContainsKey(_currentFunctionKey))
                            {
                                var fun = _functionDic[_currentFunctionKey];
                                try
                                {
                                    color = Windows.UI.Color.FromArgb(0xff, 0xff, 0xff, 0xff);
                                    switch (fun.Type)
                                    {
                                        case 0:
                                        case 2:
                                            {
                                                double[] arrTint = new[] { tint.Value };
                                                double[] arrResult = new double[4];
                                                fun.calculate(arrTint, 0, arrResult, 0);
                                                double k = arrResult[3];
                                                double y = arrResult[2];
                                                double m = arrResult[1];
                                                double c = arrResult[0];
                                                //see http://www.adobe.com/content/dam/Adobe/en/devnet/acrobat/pdfs/pdfmark_reference.pdf
                                                color.R = (byte)((c * (k - 1) + 1 - k) * 255);
                                                color.G = (byte)((m * (k - 1) + 1 - k) * 255);
                                                color.B = (byte)((y * (k - 1) + 1 - k) * 255);
                                            }
                                            break;
                                        case 1:
                                        case 3:
                                        case 4:
                                        default:
                                            {
                                                // We don't know what it is
                                                color.R = color.G = color.B = (byte)((1 - tint.Value) * 255);
                                                break;
                                            }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                // We don't know what it is
                                color.R = color.G = color.B = (byte)((1 - tint.Value) * 255);
                            }
                        }
                        break;
                    }
                case ColorSpace.Pattern:
                    {
                        // The pattern name is queued for FillStrokePath. Numeric components before
                        // it, as in an uncolored pattern, stay on the stack.
                        if (_stack.Count > 0)
                        {
                            var name = _stack.Pop().ToString();
                            _patterns.Push(name);
                        }
                        break;
                    }
            }
            return new SolidColorBrush(color);
        }

        /// <summary>
        /// Looks up a pattern by name in the /Pattern resources. Tiling patterns (type 1) draw
        /// their cell content directly. Shading patterns (type 2) pass a brush to pathFill.
        /// Missing, non-indirect or untyped patterns draw nothing.
        /// </summary>
        private void FillPattern(string key,Action<Brush> pathFill = null)
        {
            var dic = _page.PdfObject.GetResource("/Pattern");
            object val;
            if (dic != null && dic.TryGetValue(key, out val) && val is PdfObject)
            {
                double patternType;
                var xObject = val as PdfObject;
                var type = xObject.GetValue("/PatternType");
                if (type != null && Util.TryParseDouble(type, out patternType))
                {
                    switch ((int)patternType)
                    {
                        case 0: break;
                        case 1:
                            AddTilingPatterns(xObject);
                            break;
                        case 2: //Shading
                            {
                                AddShadingPatterns(xObject, pathFill);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Interprets a form XObject or an annotation appearance stream as a nested content stream.
        /// It keeps a recursion guard, saves state, applies the form /Matrix and clips to its
        /// /BBox, and resolves resources through the form while it runs. The stream is dispatched
        /// by annotation kind. Everything is restored afterwards.
        /// </summary>
        private void AddInset(PdfObject xObject, Dictionary<string, object> annot=null)
        {
            if (!_activeXObjects.Add(xObject))
                return;

            SaveGraphicsState();

            double tilingType = 0;
            var obj = xObject.GetValue("/TilingType");
            if (obj != null && Util.TryParseDouble(obj, out tilingType))
            {
                // Tiling type 3 starts from an identity CTM instead of the caller's.
                if (tilingType == 3)
                {
                    _gState.Matrix = Matrix.Identity;
                }
            }

            // The form matrix is combined with the current CTM, so form space maps through the
            // page's placement.
            var listObj = xObject.GetValue("/Matrix") as List<object>;
            if (listObj != null)
            {
                _gState.Matrix = Util.AppendMatrix(
                    new Matrix(
                        Util.ParseDouble(listObj[0]),
                        Util.ParseDouble(listObj[1]),
                        Util.ParseDouble(listObj[2]),
                        Util.ParseDouble(listObj[3]),
                        Util.ParseDouble(listObj[4]),
                        Util.ParseDouble(listObj[5])), _gState.Matrix);
            }
            var listBBox = xObject.GetValue("/BBox") as List<object>;
            if (listBBox != null)
            {
                // The four /BBox numbers are read as x, y, w, h, and the clip below uses w and h
                // as the opposite corner's coordinates.
                double x = Util.ParseDouble(listBBox[0]);
                double y = Util.ParseDouble(listBBox[1]);
                double w = Util.ParseDouble(listBBox[2]);
                double h = Util.ParseDouble(listBBox[3]);
                if (annot != null)
                {
                    if (AnnotationHelper.IsWiget(annot))
                    {
                        // A widget with a zero-width or zero-height box gets its annotation
                        // rectangle's size for the clip instead.
                        if (w == 0 || h == 0)
                        {
                            Size size = GetSize(annot);
                            w = size.Width;
                            h = size.Height;
                        }
                    }
                }
                // The box outline is added as a path and turned into a nonzero clip, then the path
                // is cleared so the form's own drawing starts clean.
                _gState.Path.Add(new Point(x, y));
                _gState.Path.Add(new Point(x, h));
                _gState.Path.Add(new Point(w, h));
                _gState.Path.Add(new Point(w, y));
                _gState.Path.Add(new Point(x, y));
                _gState.Path.Add(new Point(x, y));
                _gState.SetClippingPath(FillRule.Nonzero);                           
                _gState.Path.Clear();                
            }
            // Resource lookups such as fonts, XObjects, color spaces and patterns use
            // _page.PdfObject, so it points at the form while the form runs. The form's parent
            // link is set to the previous object; both are restored below.
            var parentObj = _page.PdfObject;
            var oldPatentPageObj = xObject.PageParentForXObject;
            _page.PdfObject = xObject;
            xObject.PageParentForXObject = parentObj;

            var buf = PdfPage.GetContentData(xObject);

            using (var stream = new MemoryStream(buf))
            {
                using (var reader = new BinaryReader(stream, Encoding.Default))
                {
                    // Plain forms run normally. Non-signature widgets become live form controls,
                    // highlights and text notes build their annotation objects, and other
                    // annotations draw their appearance as content.
                    if (annot == null)
                    {
                        RunLoop(reader, TimeSpan.Zero);
                    }
                    else if (AnnotationHelper.IsWiget(annot)&&AnnotationHelper.GetFieldType(annot) != "/Sig")
                    {
                        InitialAcroForm(reader, annot);
                    }
                    else if (AnnotationHelper.IsHighLight(annot))
                    {
                        AddHightlightStickyNote(reader, annot);
                    }
                    else if (AnnotationHelper.IsText(annot))
                    {
                        AddTextStickyNote(reader, annot);
                    }
                    else
                        RunLoop(reader, TimeSpan.Zero);
                }
            }
            // The old resources and parent link come back and the guard entry is removed, so the
            // same form can be drawn again later, for example by another Do.
            _page.PdfObject = parentObj;
            xObject.PageParentForXObject = oldPatentPageObj;
            _activeXObjects.Remove(xObject);

            RestoreGraphicsState();
        }

        /// <summary>
        /// Builds a shading from a pattern's /Shading dictionary, or from the object's own
        /// dictionary for the sh operator. With a fill callback, only an axial (type 2) shading
        /// produces a brush. Without one, only a radial (type 3) shading adds an element, sized to
        /// the page content rectangle. Parser errors skip the shading without drawing.
        /// </summary>
        private void AddShadingPatterns(PdfObject xObject, Action<Brush> fill = null)
        {

            var dict = xObject.GetDictionary("/Shading");
            if (dict == null)
            {
                dict = xObject.Content as Dictionary<string, object>;
            }

            if (dict != null)
            {
                try
                {
                    var shader = PdfShader.GetShader(dict);
                    if (fill != null)
                    {
                        if (shader is ShaderType2)
                        {
                            ShaderType2 s2 = shader as ShaderType2;
                            fill(s2.GetBrush());
                        }
                    }
                    else
                    {
                        if (shader is ShaderType3)
                        {
                            ShaderType3 s3 = shader as ShaderType3;
                            var img = s3.GetShaderFill(this._page.PageContentRectangle);

                            if (img != null)
                            {
                                this._gState.Canvas.Children.Add(img);
                            }
                        }
                    }
                }
                catch (PdfParserException)
                {
                }
            }
        }
        /// <summary>
        /// Draws a tiling pattern's cell content once, with recursion guarding and resource
        /// switching as in AddInset. The pattern /Matrix replaces the CTM instead of combining with
        /// it. Each Do inside the pattern first gets a new nested canvas as its drawing target.
        /// </summary>
        private void AddTilingPatterns(PdfObject xObject)
        {
            if (!_activeXObjects.Add(xObject))
                return;

            SaveGraphicsState();

            double tilingType = 0;
            var obj = xObject.GetValue("/TilingType");
            if (obj != null && Util.TryParseDouble(obj, out tilingType))
            {
                switch ((int)tilingType)
                {
                    case 1: //Constant Spacing
                    case 2: //No distortion of tiles
                        // Tiling types 1 and 2 first clip to the path being filled, if there is
                        // one, and clear it.
                        if (_gState.Path.Count != 0)
                        {
                            _gState.SetClippingPath(FillRule.Nonzero);
                            _gState.Path.Clear();
                        }
                        break;
                }
            }

            var listObj = xObject.GetValue("/Matrix") as List<object>;
            if (listObj != null)
            {
                _gState.Matrix = new Matrix(
                    Util.ParseDouble(listObj[0]),
                    Util.ParseDouble(listObj[1]),
                    Util.ParseDouble(listObj[2]),
                    Util.ParseDouble(listObj[3]),
                    Util.ParseDouble(listObj[4]),
                    Util.ParseDouble(listObj[5]));
            }

            var parentObj = _page.PdfObject;
            var oldPatentPageObj = xObject.PageParentForXObject;
            _page.PdfObject = xObject;
            xObject.PageParentForXObject = parentObj;

            var buf = PdfPage.GetContentData(xObject);

            using (var stream = new MemoryStream(buf))
            {
                using (var reader = new BinaryReader(stream, Encoding.Default))
                {
                    RunLoop(reader, TimeSpan.Zero, tok =>
                    {
                        // Before each Do, the current transform moves to a new child canvas, which
                        // becomes the drawing target, and the CTM is reset so the XObject is not
                        // transformed twice. For tiling type 2, the canvas is also shifted by -M22
                        // along y. Returning true lets the Do run.
                        if (tok == "Do")
                        {
                            //special case for pattern type 2:
                            //1. pattern matrix should use canvas.RenderTransform, not image.RenderTransform.
                            // 2. render transform should be offset negatively along y-axis by image height.
                            var canvas = new Canvas();
                            _gState.ApplyTransforms(canvas);
                            _gState.Canvas.Children.Add(canvas);
                            _gState.Canvas = canvas;

                            var tinfo = canvas.RenderTransform as MatrixTransform;
                            var m = tinfo.Matrix;

                            tinfo.Matrix = new Matrix(
                                m.M11, m.M12,
                                m.M21, m.M22,
                                m.OffsetX, m.OffsetY - ((int)tilingType == 2 ? m.M22 : 0)
                            );

                            _gState.Matrix = Matrix.Identity;
                        }
                        return true;
                    });
                }
            }

            _page.PdfObject = parentObj;
            xObject.PageParentForXObject = oldPatentPageObj;
            _activeXObjects.Remove(xObject);

            RestoreGraphicsState();
        }

        
        /// <summary>
        /// Turns a widget's appearance stream into a live control according to its field type: text
        /// or password box for /Tx, list or combo box for /Ch, and push button, check box or radio
        /// button for /Btn. The other drawing operators still run, so borders and backgrounds from
        /// the appearance are painted behind the control.
        /// </summary>
        private void InitialAcroForm(BinaryReader br, Dictionary<string, object> annot)
        {
            string fieldType = AnnotationHelper.GetFieldType(annot);
            string fullName = AnnotationHelper.GetFieldFullName(annot);
            var parent = AnnotationHelper.GetParent(annot);
            uint Ff = AnnotationHelper.GetFf(annot);
            switch (fieldType)
            {
                case "/Tx":
                    {
                        string renderString = "";
                        double tfs = 0;
                        PdfObject tempFontObj = null;
                        // Text-showing operators are taken over: their strings are collected
                        // instead of drawn, and Tf records the size and font without rendering.
                        // Array operands of TJ fail the byte[] cast, so they are popped and
                        // dropped.
                        RunLoop(br, TimeSpan.Zero, tok =>
                        {

                            switch (tok)
                            {
                                case "TJ":
                                case "Tj":
                                    {
                                        var bytes = _stack.Pop() as byte[];
                                        if (bytes != null)
                                        {

                                            renderString += _tState.GetString(bytes);
                                        }
                                        return false;
                                    }
                                case "Tf":
                                    {
                                        tfs = PopDouble();
                                        var name = _stack.Pop().ToString();
                                        _tState.FontObject = _page.GetFont(name);
                                        return false;
                                    }
                            }
                            return true;
                        });
                        // Flag 14 picks a password box. The collected appearance text becomes its
                        // password, and the control is raised above the drawn appearance.
                        if (IsPasswordBox(Ff))
                        {
                            var passwordBox = ShowFormPasswordBox(annot);
                            SetAppearnce(passwordBox, annot);
                            passwordBox.Password = renderString;
                            Canvas.SetZIndex(passwordBox, 1);
                            passwordBox.BorderThickness = new Thickness(0);
                            passwordBox.MinHeight = 0;
                            passwordBox.MinWidth = 0;
                            SetControlPasswordBoxTemplate(passwordBox);
                        }
                        else
                        {
                            var textBox = ShowFormTextBox(annot, tempFontObj);
                            SetAppearnce(textBox, annot);
                            // The text collected from the appearance replaces any /V value set
                            // when the box was first created. A font size from Tf overrides the
                            // one from /DA.
                            textBox.Text = renderString;
                            if (tfs > 0)
                            {
                                textBox.FontSize = tfs;
                            }
                            Canvas.SetZIndex(textBox, 1);
                            textBox.BorderThickness = new Thickness(0);
                            textBox.IsReadOnly = IsReadOnly(Ff);
                        }
                        break;
                    }
                case "/Ch":
                    {
                        var control = ShowFormChoice(annot);
                        int selectIndex = -1;
                        // The selection comes from the first /I index. If there is none, the /V
                        // value is looked up among the items. If neither gives a match the index
                        // is -1, which means no selection.
                        if (annot.ContainsKey("/I"))
                        {
                            var indsInOPT = annot["/I"] as List<object>;
                            if (indsInOPT != null)
                            {
                                selectIndex = Convert.ToInt32(indsInOPT[0].ToString());
                            }
                        }
                        if (annot.ContainsKey("/V") && selectIndex == -1)
                        {
                            var valObj = annot["/V"] as byte[];
                            if (valObj != null)
                            {
                                string valInV = GetStringRemoveUnicodeHead(valObj);
                                selectIndex = (control as Selector).Items.IndexOf(valInV);
                            }
                        }
                        (control as Selector).SelectedIndex = selectIndex;
                        control.Padding = new Thickness(0, 0, 0, 0);
                        SetAppearnce(control, annot);
                        Canvas.SetZIndex(control, 1);
                        control.BorderThickness = new Thickness(0);

                        string chRenderString = "";
                        RunLoop(br, TimeSpan.Zero, tok =>
                        {

                            switch (tok)
                            {
                                case "TJ":
                                case "Tj":
                                    {
                                        var bytes = _stack.Pop() as byte[];
                                        if (bytes != null)
                                        {

                                            chRenderString += _tState.GetString(bytes);
                                        }
                                        return false;
                                    }
                                // Fill operators are skipped only for list boxes; combo boxes
                                // still get the appearance's fills.
                                case "F":
                                case "f":
                                    {
                                        if (control is ListBox)
                                            return false;
                                        else
                                            return true;
                                    }
                            }
                            return true;
                        });
                        break;
                    }
                case "/Btn":
                    {

                        if (IsButton(Ff))
                        {
                            var control = this.ShowFormButton<Button>(annot, null);
                            this.SetAppearnce(control, annot, (tok, mkChild) =>
                            {
                                if (tok == "/CA")
                                {
                                    // A push button's caption is its /MK /CA string.
                                    control.Content = PdfEncoding.GetString(mkChild as byte[]);
                                }
                            });
                            this.SetControlButtonTemplate(control);
                            control.Padding = new Thickness(0);
                        }
                        else if (IsCheckBox(Ff))
                        {
                            var control = this.ShowFormButton<CheckBox>(annot, (buttonbase) =>
                            {
                                // The check box template draws a 12-unit glyph, so the control is
                                // scaled by min(width, height) / 12. Radio buttons use 20.
                                AlignAtCenter(buttonbase, 12);
                            });
                            SetAppearnce(control, annot);
                            if (annot.ContainsKey("/AS"))
                            {
                                // A check box or radio button is checked unless its appearance
                                // state /AS is /Off. A widget with no /AS is unchecked.
                                control.IsChecked = (annot["/AS"].ToString() != "/Off");
                            }
                            else
                            {
                                control.IsChecked = false;
                            }
                            SetControlCheckBoxTemplate(control);
                        }
                        else if (IsRadioButton(Ff))
                        {
                            var control = this.ShowFormButton<RadioButton>(annot, (buttonbase) =>
                            {
                                AlignAtCenter(buttonbase, 20);
                            });
                            SetAppearnce(control, annot, null, null,
                                new SolidColorBrush(Colors.White),
                                new SolidColorBrush(Colors.Black));

                            // The full field name is the group, so radio widgets of one field
                            // exclude each other.
                            control.GroupName = fullName;

                            if (annot.ContainsKey("/AS"))
                            {
                                control.IsChecked = (annot["/AS"].ToString() != "/Off");
                            }
                            else
                            {
                                control.IsChecked = false;
                            }
                            SetControlRadioButtonTemplate(control);
                        }
                        string btnRenderString = "";
                        // The button appearance runs with its text dropped, because the control
                        // shows its own content.
                        RunLoop(br, TimeSpan.Zero, tok =>
                        {

                            switch (tok)
                            {
                                case "TJ":
                                case "Tj":
                                    {
                                        var bytes = _stack.Pop() as byte[];
                                        if (bytes != null)
                                        {

                                            btnRenderString += _tState.GetString(bytes);
                                        }
                                        return false;
                                    }
                            }
                            return true;
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Styles a form control. The background defaults to transparent and the foreground to
        /// black. /MK entries other than /BC and /BG go to the callback. /DA, from the annotation
        /// or else its parent field, can set the font family and size (from Tf) and the RGB
        /// foreground (from rg). Border, background and foreground are then always assigned.
        /// </summary>
        private void SetAppearnce(Control control, Dictionary<string, object> annot, Action<string, object> mkCallback = null,
            SolidColorBrush borderBrush = null, SolidColorBrush backgroundBrush = null, SolidColorBrush foregroundBrush = null)
        {
            object dicAnnot = null;
            if (backgroundBrush == null)
            {
                backgroundBrush = new SolidColorBrush(Colors.Transparent);
            }
            if (foregroundBrush == null)
            {
                foregroundBrush = new SolidColorBrush(Colors.Black);
            }
            if (annot.TryGetValue("/MK", out dicAnnot))
            {
                var dicMk = dicAnnot as Dictionary<string, object>;
                foreach (var item in dicMk)
                {
                    var keyInMK = item;
                    if (keyInMK.Key != "/BC" && keyInMK.Key != "/BG" && mkCallback != null)
                        mkCallback(keyInMK.Key, keyInMK.Value);
                }
            }
            object da = null;
            byte[] DA = null;

            if (annot.TryGetValue("/DA", out da))
            {
                DA = da as byte[];
            }
            else
            {
                var pdfObj = AnnotationHelper.GetParent(annot);
                if (pdfObj != null)
                {
                    DA = pdfObj.GetValue("/DA") as byte[];
                }
            }
            if (DA != null)
            {
                // After the slashes are removed, "/Helv 10 Tf 1 0 0 rg" splits into Helv, 10, Tf,
                // 1, 0, 0, rg. That gives family Helv, size 10 and a red foreground. Gray (g) and
                // CMYK (k) colors are not read.
                var daString = Encoding.Default.GetString(DA, 0, DA.Length).Replace("/", "");
                var arrDas = daString.Split(' ');
                Windows.UI.Xaml.Media.FontFamily fd = null;
                double size = 0;
                Color foreColor = Colors.Black;
                for (int i = 0; i < arrDas.Length; i++)
                {
                    if (arrDas[i] == "Tf")
                    {
                        fd = new Windows.UI.Xaml.Media.FontFamily(arrDas[i - 2]);
                        size = Util.ParseDouble(arrDas[i - 1]);
                    }
                    else if (arrDas[i] == "rg")
                    {
                        double red = Util.ParseDouble(arrDas[i - 3]);
                        double green = Util.ParseDouble(arrDas[i - 2]);
                        double blue = Util.ParseDouble(arrDas[i - 1]);
                        foreColor = Color.FromArgb(0xff, (byte)(red * 255), (byte)(green * 255), (byte)(blue * 255));
                        foregroundBrush = new SolidColorBrush(foreColor);
                    }
                }
                if (size > 0)
                {
                    control.FontSize = size;
                }
                control.Foreground = foregroundBrush;
                if (fd != null)
                {
                    control.FontFamily = fd;
                }
            }
            // These run whether or not /DA exists. The brushes given as arguments win over any /MK
            // colors, which are never read here.
            control.BorderBrush = borderBrush;
            control.Background = backgroundBrush;
            control.Foreground = foregroundBrush;
        }
        /// <summary>
        /// Sizes the element to the annotation rectangle.
        /// </summary>
        private void SetElementSize(FrameworkElement element, Dictionary<string, object> annot)
        {
            Size size = GetSize(annot);
            element.Width = size.Width;
            element.Height = size.Height;
        }
        /// <summary>
        /// Origin corner of the annotation rectangle, which highlight quads are measured from.
        /// </summary>
        private Point GetStartPoint(Dictionary<string, object> annot)
        {
            Rect rect = AnnotationHelper.GetRect(annot);
            return new Point(rect.X, rect.Y);
        }
        /// <summary>
        /// Builds a color from a PDF color array by its length: 0 is transparent, 1 gray, 3 RGB, 4
        /// CMYK, and any other length white. CMYK uses the same (1 - c)(1 - k) conversion as
        /// PopColor.
        /// </summary>
        private Color GetColorbyCount(List<object> listObj)
        {
            if (listObj.Count == 0)
                return Colors.Transparent;
            double[] arrNum = new double[listObj.Count];
            for (int i = 0; i < arrNum.Length; i++)
            {
                arrNum[i] = Util.ParseDouble(listObj[i].ToString());
            }
            if (arrNum.Length == 1)
            {
                return Color.FromArgb(0xff, (byte)(arrNum[0] * 255), (byte)(arrNum[0] * 255), (byte)(arrNum[0] * 255));
            }
            else if (arrNum.Length == 3)
            {
                return Color.FromArgb(0xff, (byte)(arrNum[0] * 255), (byte)(arrNum[1] * 255), (byte)(arrNum[2] * 255));
            }
            else if (arrNum.Length == 4)
            {
                var c = arrNum[0];
                var m = arrNum[1];
                var y = arrNum[2];
                var k = arrNum[3];

                //see http://www.adobe.com/content/dam/Adobe/en/devnet/acrobat/pdfs/pdfmark_reference.pdf
                byte r = (byte)((c * (k - 1) + 1 - k) * 255);
                byte g = (byte)((m * (k - 1) + 1 - k) * 255);
                byte b = (byte)((y * (k - 1) + 1 - k) * 255);
                return Color.FromArgb(0xff, r, g, b);
            }
            return Colors.White;
        }

        /// <summary>
        /// Decodes a PDF text string. A FE FF byte-order mark followed by data means UTF-16
        /// big-endian; anything else goes through PdfEncoding. A string holding only the two mark
        /// bytes is not treated as UTF-16.
        /// </summary>
        private string GetStringRemoveUnicodeHead(byte[] data)
        {
            if (data.Length > 2 && data[0] == 0xFE && data[1] == 0xFF)
            {
                byte[] displayText = new byte[data.Length - 2];
                Array.Copy(data, 2, displayText, 0, displayText.Length);
                data = displayText;
                return Encoding.BigEndianUnicode.GetString(displayText, 0, displayText.Length);
            }
            return PdfEncoding.GetString(data);
        }

        /// <summary>
        /// Gives a combo box a custom template parsed from inline XAML. If parsing gives null, the
        /// default template stays.
        /// </summary>
        private void SetControlComboBoxTemplate(ComboBox comboBox)
        {
            ControlTemplate btnTemplate = null;
            string controlXaml =
            @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' 
         xmlns:System='clr-namespace:System;assembly=mscorlib' TargetType='ComboBox'>
        <Grid>
                            <Grid.Resources>
<Style x:Name='comboToggleStyle' TargetType='ToggleButton'>
                                    <Setter Property='Foreground' Value='#FF333333'/>
                                    <Setter Property='Background' Value='#FF1F3B53'/>
                                    <Setter Property='BorderBrush'>
                                        <Setter.Value>
                                            <LinearGradientBrush EndPoint='0.5,1' StartPoint='0.5,0'>
                                                <GradientStop Color='#FFA3AEB9' Offset='0'/>
                                                <GradientStop Color='#FF8399A9' Offset='0.375'/>
                                                <GradientStop Color='#FF718597' Offset='0.375'/>
                                                <GradientStop Color='#FF617584' Offset='1'/>
                                            </LinearGradientBrush>
                                        </Setter.Value>
                                    </Setter>
                                    <Setter Property='BorderThickness' Value='1'/>
                                    <Setter Property='Padding' Value='3'/>
                                    <Setter Property='Template'>
                                        <Setter.Value>
                                            <ControlTemplate TargetType='ToggleButton'>
                                                <Grid>
                                                    <VisualStateManager.VisualStateGroups>
                                                        <VisualStateGroup x:Name='CommonStates'>
                                                            <VisualState x:Name='Normal'/>
                                                            <VisualState x:Name='MouseOver'>
                                                                <Storyboard>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundOverlay'/>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#7FFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#CCFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                                                </Storyboard>
                                                            </VisualState>
                                                            <VisualState x:Name='Pressed'>
                                                                <Storyboard>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundOverlay2'/>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='Highlight'/>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#E5FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#BCFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#6BFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                                                </Storyboard>
                                                            </VisualState>
                                                            <VisualState x:Name='Disabled'/>
                                                        </VisualStateGroup>
                                                        <VisualStateGroup x:Name='CheckStates'>
                                                            <VisualState x:Name='Checked'>
                                                                <Storyboard>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='BackgroundOverlay3'/>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='Highlight'/>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='BackgroundGradient2'/>
                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>
                                                                    <ColorAnimation Duration='0' To='#E5FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>
                                                                    <ColorAnimation Duration='0' To='#BCFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>
                                                                    <ColorAnimation Duration='0' To='#6BFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>
                                                                    <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>
                                                                </Storyboard>
                                                            </VisualState>
                                                            <VisualState x:Name='Unchecked'/>
                                                        </VisualStateGroup>
                                                        <VisualStateGroup x:Name='FocusStates'>
                                                            <VisualState x:Name='Focused'>
                                                                <Storyboard>
                                                                    <ObjectAnimationUsingKeyFrames Duration='0' Storyboard.TargetProperty='Visibility' Storyboard.TargetName='FocusVisualElement'>
                                                                        <DiscreteObjectKeyFrame KeyTime='0'>
                                                                            <DiscreteObjectKeyFrame.Value>
                                                                                <Visibility>Visible</Visibility>
                                                                            </DiscreteObjectKeyFrame.Value>
                                                                        </DiscreteObjectKeyFrame>
                                                                    </ObjectAnimationUsingKeyFrames>
                                                                </Storyboard>
                                                            </VisualState>
                                                            <VisualState x:Name='Unfocused'/>
                                                        </VisualStateGroup>
                                                    </VisualStateManager.VisualStateGroups>
                                                    <Rectangle x:Name='Background' Fill='{TemplateBinding Background}' RadiusY='3' RadiusX='3' Stroke='{TemplateBinding BorderBrush}' StrokeThickness='{TemplateBinding BorderThickness}'/>
                                                    <Rectangle x:Name='BackgroundOverlay' Fill='#FF448DCA' Opacity='0' RadiusY='3' RadiusX='3' Stroke='#00000000' StrokeThickness='{TemplateBinding BorderThickness}'/>
                                                    <Rectangle x:Name='BackgroundOverlay2' Fill='#FF448DCA' Opacity='0' RadiusY='3' RadiusX='3' Stroke='#00000000' StrokeThickness='{TemplateBinding BorderThickness}'/>
                                                    <Rectangle x:Name='BackgroundGradient' Opacity='0' Margin='{TemplateBinding BorderThickness}' RadiusY='2' RadiusX='2' Stroke='#FFFFFFFF' StrokeThickness='1'>
                                                        <Rectangle.Fill>
                                                            <LinearGradientBrush EndPoint='.7,1' StartPoint='.7,0'>
                                                                <GradientStop Color='#FFFFFFFF' Offset='0'/>
                                                                <GradientStop Color='#F9FFFFFF' Offset='0.375'/>
                                                                <GradientStop Color='#E5FFFFFF' Offset='0.625'/>
                                                                <GradientStop Color='#C6FFFFFF' Offset='1'/>
                                                            </LinearGradientBrush>
                                                        </Rectangle.Fill>
                                                    </Rectangle>
                                                    <Rectangle x:Name='BackgroundOverlay3' Fill='#FF448DCA' Opacity='0' RadiusY='3' RadiusX='3' Stroke='#00000000' StrokeThickness='{TemplateBinding BorderThickness}'/>
                                                    <Rectangle x:Name='BackgroundGradient2' Margin='{TemplateBinding BorderThickness}' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FFFFFFFF' StrokeThickness='1'>
                                                        <Rectangle.Fill>
                                                            <LinearGradientBrush EndPoint='.7,1' StartPoint='.7,0'>
                                                                <GradientStop Color='#FFFFFFFF' Offset='0'/>
                                                                <GradientStop Color='#F9FFFFFF' Offset='0.375'/>
                                                                <GradientStop Color='#E5FFFFFF' Offset='0.625'/>
                                                                <GradientStop Color='#C6FFFFFF' Offset='1'/>
                                                            </LinearGradientBrush>
                                                        </Rectangle.Fill>
                                                    </Rectangle>
                                                    <Rectangle x:Name='Highlight' IsHitTestVisible='false' Margin='{TemplateBinding BorderThickness}' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FF6DBDD1' StrokeThickness='1'/>
                                                    <ContentPresenter x:Name='contentPresenter' ContentTemplate='{TemplateBinding ContentTemplate}' Content='{TemplateBinding Content}' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' Margin='{TemplateBinding Padding}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}'/>
                                                    <Rectangle x:Name='FocusVisualElement' IsHitTestVisible='false' Margin='1' RadiusY='3.5' RadiusX='3.5' Stroke='#FF6DBDD1' StrokeThickness='1' Visibility='Collapsed'/>
                                                </Grid>
                                            </ControlTemplate>
                                        </Setter.Value>
                                    </Setter>
                                </Style>
                                <ControlTemplate x:Key='ValidationToolTipTemplate'>
                                    <Grid x:Name='Root' Margin='5,0' Opacity='0' RenderTransformOrigin='0,0'>
                                        <Grid.RenderTransform>
                                            <TranslateTransform x:Name='xform' X='-25'/>
                                        </Grid.RenderTransform>
                                        <VisualStateManager.VisualStateGroups>
                                            <VisualStateGroup x:Name='OpenStates'>
                                                <VisualStateGroup.Transitions>
                                                    <VisualTransition GeneratedDuration='0'/>
                                                    <VisualTransition GeneratedDuration='0:0:0.2' To='Open'>
                                                        <Storyboard>
                                                            <DoubleAnimation Duration='0:0:0.2' To='0' Storyboard.TargetProperty='X' Storyboard.TargetName='xform'>
                                                                <DoubleAnimation.EasingFunction>
                                                                    <BackEase Amplitude='.3' EasingMode='EaseOut'/>
                                                                </DoubleAnimation.EasingFunction>
                                                            </DoubleAnimation>
                                                            <DoubleAnimation Duration='0:0:0.2' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='Root'/>
                                                        </Storyboard>
                                                    </VisualTransition>
                                                </VisualStateGroup.Transitions>
                                                <VisualState x:Name='Closed'>
                                                    <Storyboard>
                                                        <DoubleAnimation Duration='0' To='0' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='Root'/>
                                                    </Storyboard>
                                                </VisualState>
                                                <VisualState x:Name='Open'>
                                                    <Storyboard>
                                                        <DoubleAnimation Duration='0' To='0' Storyboard.TargetProperty='X' Storyboard.TargetName='xform'/>
                                                        <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='Root'/>
                                                    </Storyboard>
                                                </VisualState>
                                            </VisualStateGroup>
                                        </VisualStateManager.VisualStateGroups>
                                        <Border Background='#052A2E31' CornerRadius='5' Margin='4,4,-4,-4'/>
                                        <Border Background='#152A2E31' CornerRadius='4' Margin='3,3,-3,-3'/>
                                        <Border Background='#252A2E31' CornerRadius='3' Margin='2,2,-2,-2'/>
                                        <Border Background='#352A2E31' CornerRadius='2' Margin='1,1,-1,-1'/>
                                        <Border Background='#FFDC000C' CornerRadius='2'/>
                                        <Border CornerRadius='2'>
                                            <TextBlock Foreground='White' MaxWidth='250' Margin='8,4,8,4' TextWrapping='Wrap' Text='{Binding (Validation.Errors)[0].ErrorContent}' UseLayoutRounding='false'/>
                                        </Border>
                                    </Grid>
                                </ControlTemplate>                               
                            </Grid.Resources>
                            <VisualStateManager.VisualStateGroups>
                                <VisualStateGroup x:Name='CommonStates'>
                                    <VisualState x:Name='Normal'/>
                                    <VisualState x:Name='MouseOver'/>
                                    <VisualState x:Name='Disabled'>
                                        <Storyboard>
                                            <DoubleAnimation Duration='00:00:00' To='.55' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='DisabledVisualElement'/>
                                        </Storyboard>
                                    </VisualState>
                                </VisualStateGroup>
                                <VisualStateGroup x:Name='FocusStates'>
                                    <VisualState x:Name='Focused'>
                                        <Storyboard>
                                            <DoubleAnimation Duration='00:00:00' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='FocusVisualElement'/>
                                        </Storyboard>
                                    </VisualState>
                                    <VisualState x:Name='Unfocused'/>
                                    <VisualState x:Name='FocusedDropDown'>
                                        <Storyboard>
                                            <ObjectAnimationUsingKeyFrames Duration='00:00:00' Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='PopupBorder'>
                                                <DiscreteObjectKeyFrame KeyTime='00:00:00'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                        <Visibility>Visible</Visibility>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                        </Storyboard>
                                    </VisualState>
                                </VisualStateGroup>
                                <VisualStateGroup x:Name='ValidationStates'>
                                    <VisualState x:Name='Valid'/>
                                    <VisualState x:Name='InvalidUnfocused'>
                                        <Storyboard>
                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='Visibility' Storyboard.TargetName='ValidationErrorElement'>
                                                <DiscreteObjectKeyFrame KeyTime='0'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                        <Visibility>Visible</Visibility>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                        </Storyboard>
                                    </VisualState>
                                    <VisualState x:Name='InvalidFocused'>
                                        <Storyboard>
                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='Visibility' Storyboard.TargetName='ValidationErrorElement'>
                                                <DiscreteObjectKeyFrame KeyTime='0'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                        <Visibility>Visible</Visibility>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='IsOpen' Storyboard.TargetName='validationTooltip'>
                                                <DiscreteObjectKeyFrame KeyTime='0'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                 <System:Boolean>True</System:Boolean>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                        </Storyboard>
                                    </VisualState>
                                </VisualStateGroup>
                            </VisualStateManager.VisualStateGroups>
                            <Border x:Name='ContentPresenterBorder' Background='{TemplateBinding Background}'>
                                <Grid>
                                    <ToggleButton x:Name='DropDownToggle' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' Background='{TemplateBinding Background}' HorizontalAlignment='Stretch' HorizontalContentAlignment='Right' Margin='0' Style='{StaticResource comboToggleStyle}' VerticalAlignment='Stretch'>
                                       <Path x:Name='BtnArrow' Data='F1 M 301.14,-189.041L 311.57,-189.041L 306.355,-182.942L 301.14,-189.041 Z ' HorizontalAlignment='Right' Height='4' Margin='0,0,6,0' Stretch='Uniform' Width='8'>
                                            <Path.Fill>
                                                <SolidColorBrush x:Name='BtnArrowColor' Color='#FF333333'/>
                                            </Path.Fill>
                                        </Path>
                                    </ToggleButton>
                                    <ContentPresenter x:Name='ContentPresenter' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' Margin='{TemplateBinding Padding}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}'>
                                       <TextBlock Text=' '/>
                                    </ContentPresenter>
                                </Grid>
                            </Border>
                            <Rectangle x:Name='DisabledVisualElement' Fill='White' IsHitTestVisible='false' Opacity='0' RadiusY='3' RadiusX='3'/>
                            <Rectangle x:Name='FocusVisualElement' IsHitTestVisible='false' Margin='1' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FF6DBDD1' StrokeThickness='1'/>
                            <Border x:Name='ValidationErrorElement' BorderBrush='#FFDB000C' BorderThickness='1' CornerRadius='1' Visibility='Collapsed'>
                                <ToolTipService.ToolTip>
                                    <ToolTip x:Name='validationTooltip' DataContext='{Binding RelativeSource={RelativeSource TemplatedParent}}' Placement='Right' PlacementTarget='{Binding RelativeSource={RelativeSource TemplatedParent}}' Template='{StaticResource ValidationToolTipTemplate}'>
                                        <ToolTip.Triggers>
                                            <EventTrigger RoutedEvent='Canvas.Loaded'>
                                                <BeginStoryboard>
                                                    <Storyboard>
                                                        <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='IsHitTestVisible' Storyboard.TargetName='validationTooltip'>
                                                            <DiscreteObjectKeyFrame KeyTime='0'>
                                                                <DiscreteObjectKeyFrame.Value>
                                                           <System:Boolean>True</System:Boolean>
                                                                 </DiscreteObjectKeyFrame.Value>
                                                            </DiscreteObjectKeyFrame>
                                                        </ObjectAnimationUsingKeyFrames>
                                                    </Storyboard>
                                                </BeginStoryboard>
                                            </EventTrigger>
                                        </ToolTip.Triggers>
                                    </ToolTip>
                                </ToolTipService.ToolTip>
                                <Grid Background='Transparent' HorizontalAlignment='Right' Height='12' Margin='1,-4,-4,0' VerticalAlignment='Top' Width='12'>
                                    <Path Data='M 1,0 L6,0 A 2,2 90 0 1 8,2 L8,7 z' Fill='#FFDC000C' Margin='1,3,0,0'/>
                                    <Path Data='M 0,0 L2,0 L 8,6 L8,8' Fill='#ffffff' Margin='1,3,0,0'/>
                                </Grid>
                            </Border>
                            <Popup x:Name='Popup'>
                                <Border x:Name='PopupBorder' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' CornerRadius='3' HorizontalAlignment='Stretch' Height='Auto'>
                                    <Border.Background>
                                        <LinearGradientBrush EndPoint='0.5,1' StartPoint='0.5,0'>
                                            <GradientStop Color='#FFFFFFFF' Offset='0'/>
                                            <GradientStop Color='#FFFEFEFE' Offset='1'/>
                                        </LinearGradientBrush>
                                    </Border.Background>
                                    <ScrollViewer x:Name='ScrollViewer' BorderThickness='0' Padding='1'>
                                        <ItemsPresenter/>
                                    </ScrollViewer>
                                </Border>
                            </Popup>
                        </Grid>
        </ControlTemplate>";
            btnTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(controlXaml);
            if (btnTemplate != null)
            {
                comboBox.Template = btnTemplate;
            }
        }

        /// <summary>
        /// Without /Ff a choice field becomes a list box. Otherwise flag 18 decides between a combo
        /// box (set) and a list box.
        /// </summary>
        private Windows.UI.Xaml.Controls.ItemsControl ShowFormChoice(Dictionary<string, object> annot)
        {
            object objFf = null;
            if (!annot.TryGetValue("/Ff", out objFf))
                return ShowFormListBox(annot);

            uint Ff = uint.Parse(objFf.ToString());

            bool isCombox=IsCombobox(Ff);
            if (isCombox)
            {
                return ShowFormComboBox(annot);
            }
            else
            { 
                return ShowFormListBox(annot);
            }          
        }

        /// <summary>
        /// Creates the list box the first time this widget is seen and returns the cached one after
        /// that. Creation sizes it, places it through the current transform, adds it to the canvas
        /// and fills its items. The annotation has to be a key in _dicFormFieldControl already, as
        /// AddWidget ensures.
        /// </summary>
        private Windows.UI.Xaml.Controls.ListBox ShowFormListBox(Dictionary<string, object> annot)
        {
            ListBox listbox = null;
            if (this._dicFormFieldControl[annot] == null)
            {
                listbox = new ListBox();

                this.SetElementSize(listbox, annot);
                this.InitElementTransform(annot, listbox);
                InitChProperty(annot, listbox);

                this._dicFormFieldControl[annot] = listbox;
            }
            listbox = this._dicFormFieldControl[annot] as ListBox;
            return listbox;
        }

        /// <summary>
        /// Same create-once pattern as ShowFormListBox, for a combo box.
        /// </summary>
        private Windows.UI.Xaml.Controls.ComboBox ShowFormComboBox(Dictionary<string, object> annot)
        {
            ComboBox comboBox = null;
            if (this._dicFormFieldControl[annot] == null)
            {
                comboBox = new ComboBox();
                this.SetElementSize(comboBox, annot);
                this.InitElementTransform(annot, comboBox);
                InitChProperty(annot, comboBox);

                this._dicFormFieldControl[annot] = comboBox;
            }
            comboBox = this._dicFormFieldControl[annot] as ComboBox;
            return comboBox;
        }
        /// <summary>
        /// Fills items from /Opt. Each entry is either a plain string or an [export display] pair,
        /// from which the display text at index 1 is used. Pairs with fewer than two elements are
        /// skipped.
        /// </summary>
        private void InitChProperty(Dictionary<string, object> annot, ItemsControl itemsControl)
        {
            var itemsOfOPT = annot["/Opt"] as List<object>;
            for (int i = 0; i < itemsOfOPT.Count; i++)
            {
                var listOptItems = itemsOfOPT[i] as List<object>;
                if (listOptItems != null)
                {
                    if (listOptItems.Count > 1)
                    {
                        var arr = listOptItems[1] as byte[];
                        string strItem = GetStringRemoveUnicodeHead(arr);
                        itemsControl.Items.Add(strItem);
                    }
                }
                else
                {
                    var arr = itemsOfOPT[i] as byte[];
                    string strItem = GetStringRemoveUnicodeHead(arr);
                    itemsControl.Items.Add(strItem);
                }
            }
        }
        /// <summary>
        /// Tests field flag 18 through ParseFfCore; InitialAcroForm's choice handling uses it to
        /// pick a combo box.
        /// </summary>
        private bool IsCombobox(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 18);
        }

        /// <summary>
        /// Gives a password box a flat template with no border in the enabled state. The
        /// theme-resource reference below is spliced into the XAML for the disabled border and
        /// text.
        /// </summary>
        private void SetControlPasswordBoxTemplate(PasswordBox passwordBox)
        {
            string border = "{ThemeResource TextBoxDisabledBorderThemeBrush}";
            ControlTemplate tem = null;
            string controlXaml = @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
    xmlns:System='clr-namespace:System;assembly=mscorlib' TargetType='PasswordBox'>
       <Grid Background='Transparent'>
    <Grid.Resources>   
              <ControlTemplate x:Key='DisabledPasswordBoxTemplate' TargetType='PasswordBox'>
            <Border x:Name='ContentElement' BorderThickness='0'  Padding='{TemplateBinding Padding}'/>
        </ControlTemplate>
       </Grid.Resources>
                            <VisualStateManager.VisualStateGroups>
                                <VisualStateGroup x:Name='CommonStates'>
                                    <VisualState x:Name='Normal'/>
                                    <VisualState x:Name='MouseOver'/>
                                    <VisualState x:Name='Disabled'>
                                        <Storyboard>
                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='Visibility' Storyboard.TargetName='EnabledBorder'>
                                                <DiscreteObjectKeyFrame KeyTime='0'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                        <Visibility>Collapsed</Visibility>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='Visibility' Storyboard.TargetName='DisabledBorder'>
                                                <DiscreteObjectKeyFrame KeyTime='0'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                        <Visibility>Visible</Visibility>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                        </Storyboard>
                                    </VisualState>
                                </VisualStateGroup>
                                <VisualStateGroup x:Name='FocusStates'>

                                    <VisualState x:Name='Focused'>
                                    </VisualState>
                                    <VisualState x:Name='Unfocused'/>
                                </VisualStateGroup>
                            </VisualStateManager.VisualStateGroups>
                            <Border x:Name='EnabledBorder' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='0' Background='{TemplateBinding Background}'  >
                                <Border x:Name='ContentElement' BorderThickness='0' Margin='0' Padding='0,0,0,0'/>
                            </Border>
                            <Border x:Name='DisabledBorder' BorderBrush='" + border + @"' BorderThickness='{TemplateBinding BorderThickness}' Background='Transparent' Margin='0' Visibility='Collapsed'>
                                <PasswordBox x:Name='DisabledContent' Background='Transparent' Foreground='" + border + @"' Password='{TemplateBinding Password}' PasswordChar='{TemplateBinding PasswordChar}' Template='{StaticResource DisabledPasswordBoxTemplate}'/>
                            </Border>
                        </Grid>
        </ControlTemplate>";
            tem = PlatformIndependent.C1LoadXaml<ControlTemplate>(controlXaml);
            if (tem != null)
            {
                passwordBox.Template = tem;
            }
        }
        /// <summary>
        /// Creates the text box once per widget from the text state, sized and placed like the
        /// other controls, with its initial text from /V. Later calls return the cached control.
        /// </summary>
        private TextBox ShowFormTextBox(Dictionary<string, object> annot, PdfObject fontObject=null)
        {
            TextBox textBox = null;
            if (this._dicFormFieldControl[annot] == null)
            {
                textBox = _tState.GetTextBox(fontObject);

                SetElementSize(textBox, annot);
                this.InitElementTransform(annot, textBox);
                object vObj = null;
                if (annot.TryGetValue("/V", out vObj))
                {
                    var bytes = vObj as byte[];
                    var valueStr = GetStringRemoveUnicodeHead(bytes);
                    textBox.Text = valueStr;
                }
                
                this._dicFormFieldControl[annot] = textBox;
            }
            textBox = this._dicFormFieldControl[annot] as TextBox;
            return textBox;
        }

        /// <summary>
        /// Creates the password box once per widget with its initial password from /V; later calls
        /// return the cached control.
        /// </summary>
        private PasswordBox ShowFormPasswordBox(Dictionary<string, object> annot)
        {
            PasswordBox passwordBox = null;
            if (this._dicFormFieldControl[annot] == null)
            {
                passwordBox = new PasswordBox();
                SetElementSize(passwordBox, annot);
                this.InitElementTransform(annot, passwordBox);
                object vObj = null;
                if (annot.TryGetValue("/V", out vObj))
                {
                    var bytes = vObj as byte[];
                    passwordBox.Password = PdfEncoding.GetString(bytes);
                }
                this._dicFormFieldControl[annot] = passwordBox;
            }
            passwordBox = this._dicFormFieldControl[annot] as PasswordBox;
            return passwordBox;
        }

        /// <summary>
        /// Read-only is flag 1, password flag 14; InitialAcroForm uses these for /Tx fields.
        /// </summary>
        private bool IsReadOnly(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 1);
        }
        private bool IsPasswordBox(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 14);
        }

        /// <summary>
        /// Gives push buttons an inline-XAML template with hover, pressed, disabled and focus
        /// visuals. If loading fails, the default template stays.
        /// </summary>
        private void SetControlButtonTemplate(Button button)
        {
            ControlTemplate btnTemplate = null;
            string controlXaml =
            @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='Button'>
         <Grid>
                            <VisualStateManager.VisualStateGroups>
                                <VisualStateGroup x:Name='CommonStates'>
                                    <VisualState x:Name='Normal'/>
                                    <VisualState x:Name='MouseOver'>
                                        <Storyboard>
                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundAnimation'/>
                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>
                                            <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                            <ColorAnimation Duration='0' To='#CCFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                            <ColorAnimation Duration='0' To='#7FFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                        </Storyboard>
                                    </VisualState>
                                    <VisualState x:Name='Pressed'>
                                        <Storyboard>
                                            <ColorAnimation Duration='0' To='#FF6DBDD1' Storyboard.TargetProperty='(Border.Background).(SolidColorBrush.Color)' Storyboard.TargetName='Background'/>
                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>
                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundAnimation'/>
                                            <ColorAnimation Duration='0' To='#D8FFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                            <ColorAnimation Duration='0' To='#C6FFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                            <ColorAnimation Duration='0' To='#8CFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                            <ColorAnimation Duration='0' To='#3FFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>
                                        </Storyboard>
                                    </VisualState>
                                    <VisualState x:Name='Disabled'>
                                        <Storyboard>
                                            <DoubleAnimation Duration='0' To='.55' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='DisabledVisualElement'/>
                                        </Storyboard>
                                    </VisualState>
                                </VisualStateGroup>
                                <VisualStateGroup x:Name='FocusStates'>
                                    <VisualState x:Name='Focused'>
                                        <Storyboard>
                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='FocusVisualElement'/>
                                        </Storyboard>
                                    </VisualState>
                                    <VisualState x:Name='Unfocused'/>
                                </VisualStateGroup>
                            </VisualStateManager.VisualStateGroups>
                            <Border x:Name='Background' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' Background='{TemplateBinding Background}' CornerRadius='3'>
                                <Grid Background='{TemplateBinding Background}' Margin='1'>
                                    <Border x:Name='BackgroundAnimation' Background='#FF448DCA' Opacity='0'/>
                                    <Rectangle x:Name='BackgroundGradient' Opacity='0'>
                                        <Rectangle.Fill>
                                            <LinearGradientBrush EndPoint='.7,1' StartPoint='.7,0'>
                                                <GradientStop Color='#FFFFFFFF' Offset='0'/>
                                                <GradientStop Color='#F9FFFFFF' Offset='0.375'/>
                                                <GradientStop Color='#E5FFFFFF' Offset='0.625'/>
                                                <GradientStop Color='#C6FFFFFF' Offset='1'/>
                                            </LinearGradientBrush>
                                        </Rectangle.Fill>
                                    </Rectangle>
                                </Grid>
                            </Border>
                            <ContentPresenter x:Name='contentPresenter' ContentTemplate='{TemplateBinding ContentTemplate}' Content='{TemplateBinding Content}' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' Margin='{TemplateBinding Padding}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}'/>
                            <Rectangle x:Name='DisabledVisualElement' Fill='#FFFFFFFF' IsHitTestVisible='false' Opacity='0' RadiusY='3' RadiusX='3'/>
                            <Rectangle x:Name='FocusVisualElement' IsHitTestVisible='false' Margin='1' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FF6DBDD1' StrokeThickness='1'/>
                        </Grid>
        </ControlTemplate>";
            btnTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(controlXaml);
            if (btnTemplate != null)
            {
                button.Template = btnTemplate;
            }
        }
        /// <summary>
        /// Check box template: a 12 x 12 box with a check-mark path that only the Checked state
        /// shows. The 12 matches the size AlignAtCenter scales by.
        /// </summary>
        private void SetControlCheckBoxTemplate(CheckBox checkBox)
        {
            ControlTemplate btnTemplate = null;
            string controlXaml =
            @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='CheckBox'>
        <Grid>
                <VisualStateManager.VisualStateGroups>
                    <VisualStateGroup x:Name='CheckStates'>
                        <VisualState x:Name='Unchecked'>
                            <Storyboard>
                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>
                                    <DiscreteObjectKeyFrame KeyTime='0'>
                                        <DiscreteObjectKeyFrame.Value>
                                            <Visibility>Collapsed</Visibility>
                                        </DiscreteObjectKeyFrame.Value>
                                    </DiscreteObjectKeyFrame>
                                </ObjectAnimationUsingKeyFrames>
                            </Storyboard>
                        </VisualState>
                        <VisualState x:Name='Checked'>
                            <Storyboard>
                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>
                                    <DiscreteObjectKeyFrame KeyTime='0'>
                                        <DiscreteObjectKeyFrame.Value>
                                            <Visibility>Visible</Visibility>
                                        </DiscreteObjectKeyFrame.Value>
                                    </DiscreteObjectKeyFrame>
                                </ObjectAnimationUsingKeyFrames>
                            </Storyboard>
                        </VisualState>
                    </VisualStateGroup>
                </VisualStateManager.VisualStateGroups>
                <Grid HorizontalAlignment='Center'  VerticalAlignment='Center' Background='#00000000'>
                    <Border x:Name='CheckBackground' BorderBrush='Black'  Opacity='0' Background='{TemplateBinding Background}' HorizontalAlignment='Left' Height='12' IsHitTestVisible='False' VerticalAlignment='Center' Width='12'  />
                    <Path x:Name='CheckMark' Data='M0,119 L31,92 L119,185 L267,0 L300,24 L122,250 z' Fill='Black' HorizontalAlignment='Center' Height='12' Width='12' IsHitTestVisible='False' Stretch='Fill' StrokeThickness='1' StrokeLineJoin='Round' Visibility='Collapsed' VerticalAlignment='Center' />
                </Grid>
            </Grid>
        </ControlTemplate>";
            btnTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(controlXaml);
            if (btnTemplate != null)
            {
                checkBox.Template = btnTemplate;
            }
        }

        /// <summary>
        /// Radio button template: a 12-unit outlined circle with an 8-unit dot in the foreground
        /// color, shown only when checked.
        /// </summary>
        private void SetControlRadioButtonTemplate(RadioButton radioButton)
        {
            ControlTemplate btnTemplate = null;
            string controlXaml =
            @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='RadioButton'>
            <Grid>
                <VisualStateManager.VisualStateGroups>
                    <VisualStateGroup x:Name='CheckStates'>
                        <VisualState x:Name='Checked'>
                            <Storyboard>
                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>
                                    <DiscreteObjectKeyFrame KeyTime='0'>
                                        <DiscreteObjectKeyFrame.Value>
                                            <Visibility>Visible</Visibility>
                                        </DiscreteObjectKeyFrame.Value>
                                    </DiscreteObjectKeyFrame>
                                </ObjectAnimationUsingKeyFrames>
                            </Storyboard>
                        </VisualState>
                        <VisualState x:Name='Unchecked'>
                            <Storyboard>
                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>
                                    <DiscreteObjectKeyFrame KeyTime='0'>
                                        <DiscreteObjectKeyFrame.Value>
                                            <Visibility>Collapsed</Visibility>
                                        </DiscreteObjectKeyFrame.Value>
                                    </DiscreteObjectKeyFrame>
                                </ObjectAnimationUsingKeyFrames>
                            </Storyboard>
                        </VisualState>
                    </VisualStateGroup>
                </VisualStateManager.VisualStateGroups>
                <Grid Background='#00000000' HorizontalAlignment='Center' VerticalAlignment='Center'>
                    <Ellipse x:Name='EnabledCheckBackground' Fill='{TemplateBinding Background}' HorizontalAlignment='Center' Height='12' IsHitTestVisible='False' VerticalAlignment='Center' Width='12' Stroke='Black' StrokeThickness='1' />
                    <Ellipse x:Name='CheckMark'  Fill='{TemplateBinding Foreground}' HorizontalAlignment='Center' Height='8' IsHitTestVisible='False' Visibility='Collapsed' VerticalAlignment='Center' Width='8'/>
                </Grid>
            </Grid>
        </ControlTemplate>";
            btnTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(controlXaml);
            if (btnTemplate != null)
            {
                radioButton.Template = btnTemplate;
            }
        }

        /// <summary>
        /// Flag 17 marks a push button. Radio needs flag 16 set and flag 17 clear. Check box is any
        /// /Btn with both clear.
        /// </summary>
        private bool IsButton(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 17);
        }

        private bool IsRadioButton(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 16)&&(!AnnotationHelper.ParseFfCore(Ff, 17));
        }

        private bool IsCheckBox(uint Ff)
        {
            return !AnnotationHelper.ParseFfCore(Ff, 16) && (!AnnotationHelper.ParseFfCore(Ff, 17));
        }

        /// <summary>
        /// Scales a control's existing transform so a glyph drawn at squareSize fills the smaller
        /// side of the control. A 24 x 30 check box with size 12 gets factor 2. The existing
        /// RenderTransform has to be a MatrixTransform, as AdjustWidgetTransform also expects.
        /// </summary>
        private void AlignAtCenter(Control control, double squareSize)
        {
            Matrix oldMatrix = (Matrix)((MatrixTransform)control.RenderTransform).Matrix;
            double s = Math.Min(control.Width, control.Height);
            double f = s / squareSize;
            Matrix scaleTransform = new Matrix(f, 0, 0, f, 0, 0);
            Matrix matNew = Util.AppendMatrix(oldMatrix, scaleTransform);
            control.RenderTransform = new MatrixTransform { Matrix = matNew };
        }
        /// <summary>
        /// Width and height of the annotation rectangle.
        /// </summary>
        private Size GetSize(Dictionary<string, object> annot)
        {
            Rect rect = AnnotationHelper.GetRect(annot);
            return new Size(rect.Width, rect.Height);
        }
        /// <summary>
        /// Tags the element with its annotation, gives it the current graphics transform, adds it
        /// to the target canvas, then adjusts the transform for widgets.
        /// </summary>
        private void InitElementTransform(Dictionary<string, object> annot, FrameworkElement element)
        {
            element.Tag = annot;

            _gState.ApplyTransforms(element);
            this._gState.Canvas.Children.Add(element);
            AdjustWidgetTransform(element);
        }
        /// <summary>
        /// Sets the transform origin to the element's center and divides the x and y scales by 1.2.
        /// M22 is also negated, which reverses the element's vertical direction under the flipped
        /// page transform. An M11 of 10 becomes about 8.33.
        /// </summary>
        private void AdjustWidgetTransform(FrameworkElement element)
        {
            var transform = element.RenderTransform as MatrixTransform;
            var m = transform.Matrix;
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            transform.Matrix = new Matrix(m.M11 / 1.2,
                                   m.M12,
                                   m.M21,
                                   -m.M22 / 1.2,
                                   m.OffsetX,
                                   m.OffsetY);
            element.RenderTransform = transform;
        }

        /// <summary>
        /// Moves one highlight quad (8 numbers, 4 points) to coordinates relative to startPoint and
        /// returns the points' bounding rectangle.
        /// </summary>
        private Rect GetInnerRect(Point startPoint, double[] quadPointsGroup)
        {
            Point[] pointArr = new Point[4];
            pointArr[0] = new Point(quadPointsGroup[0] - startPoint.X, quadPointsGroup[1] - startPoint.Y);
            pointArr[1] = new Point(quadPointsGroup[2] - startPoint.X, quadPointsGroup[3] - startPoint.Y);
            pointArr[2] = new Point(quadPointsGroup[4] - startPoint.X, quadPointsGroup[5] - startPoint.Y);
            pointArr[3] = new Point(quadPointsGroup[6] - startPoint.X, quadPointsGroup[7] - startPoint.Y);
            var rect = _gState.GetPointsRect(pointArr.ToList());
            return rect;
        }

        /// <summary>
        /// Draws a text note's appearance into a new nested canvas after removing the current
        /// canvas's clip, then creates the sticky-note TextAnnotation at the rectangle's origin and
        /// records it.
        /// </summary>
        private void AddTextStickyNote(BinaryReader br, Dictionary<string, object> annot)
        {
            _gState.Canvas.Clip = null;
            Canvas wCanvas = new Canvas();
            this._gState.Canvas.Children.Add(wCanvas);
            _gState.Canvas = wCanvas;
            RunLoop(br, TimeSpan.Zero);

            var rect = AnnotationHelper.GetRect(annot);
            Point startPoint = new Point(rect.X, rect.Y);
            TextAnnotation annotation = new TextAnnotation(wCanvas, annot, startPoint,this);
            annotation.CreateStickyNode(wCanvas,true);
            this._pageAnnotationDictionary[annot] = annotation;
        }
        private void AddHightlightStickyNote(BinaryReader br, Dictionary<string, object> annot)
        {
            // Every /QuadPoints value is cast to string, so the array has to hold string tokens.
            // The values are then handled in groups of 8 numbers, one quad per group. The
            // appearance stream reader passed in is not read.
            var listQuadPoints = (annot["/QuadPoints"] as List<object>).Cast<string>().ToList();
            Point startPoint = GetStartPoint(annot);
            Rectangle rectFork = null;
            Point MinCoordinatePoint=new Point();
            for (int i = 0; i < listQuadPoints.Count; i = i + 8)
            {
                double[] pointArr = new double[8];
                for (int j = 0; j < 8; j++)
                {
                    pointArr[j] = Util.ParseDouble(listQuadPoints[i + j]);
                }
                var rectInner = GetInnerRect(startPoint, pointArr);
                // Each quad becomes a half-transparent rectangle in the /C color, offset inside
                // the annotation and placed through the current transform. With no /C the
                // rectangle has no fill.
                rectFork = new Rectangle();
                rectFork.RenderTransform = new MatrixTransform
                {
                    Matrix = new Matrix(1, 0, 0, 1, rectInner.X, rectInner.Y)
                };
                rectFork.Width = rectInner.Width;
                rectFork.Height = rectInner.Height;

                object objColor = null;
                if (annot.TryGetValue("/C", out objColor))
                {
                    var c = GetColorbyCount(objColor as List<object>);
                    rectFork.Fill = new SolidColorBrush(c);
                }
                rectFork.Opacity = 0.5;
                InitElementTransform(annot, rectFork);
                var rectForkMatrix = (((rectFork.RenderTransform) as MatrixTransform).Matrix);
                // The anchor is the rectangle with the largest y offset after transforming, with
                // ties going to the smaller x offset. The note object is attached there.
                if (i == 0)
                {
                    MinCoordinatePoint = new Point(rectForkMatrix.OffsetX, rectForkMatrix.OffsetY);
                }
                else if (rectForkMatrix.OffsetY > MinCoordinatePoint.Y)
                {
                    MinCoordinatePoint = new Point(rectForkMatrix.OffsetX, rectForkMatrix.OffsetY);
                }
                else if (rectForkMatrix.OffsetY == MinCoordinatePoint.Y && rectForkMatrix.OffsetX < MinCoordinatePoint.X)
                {
                    MinCoordinatePoint = new Point(rectForkMatrix.OffsetX, rectForkMatrix.OffsetY);
                }
            }
            TextAnnotation annotation = new TextAnnotation(_gState.Canvas, annot, MinCoordinatePoint,this);
            this._pageAnnotationDictionary[annot] = annotation;
        }


        /// <summary>
        /// Runs the Do operator: pops the XObject name and draws it as an image or interprets it as
        /// a form. Other subtypes do nothing. If the page has no /XObject resources, nothing is
        /// popped.
        /// </summary>
        private void InvokeXObject()
        {
            var dic = _page.PdfObject.GetResource("/XObject");
            if (dic == null)
                return;

            if (_stack.Count < 1)
                return;

            PdfObject xObject = null;

            string xName = _stack.Pop() as string;

            object obj = null;

            if (dic.TryGetValue(xName, out obj))
                xObject = obj as PdfObject;

            if (xObject == null)
                return;

            if (object.Equals(xObject.GetValue("/Subtype"), "/Image"))
            {
                AddImage(xObject);
            }
            else if (object.Equals(xObject.GetValue("/Subtype"), "/Form"))
            {
                AddInset(xObject);
            }
        }

        /// <summary>
        /// Places an image XObject. Size comes from /Width and /Height or their short forms /W and
        /// /H. An image whose width plus height is over 16000 uses the composition path with no
        /// element up front. Otherwise an image element, or a Rectangle for a stencil mask, goes
        /// into the canvas now at the right draw order. Decoding happens later if no decoded source
        /// is cached.
        /// </summary>
        private void AddImage(PdfObject xObject)
        {
            double width = double.Parse(xObject.GetString("/Width") ?? xObject.GetString("/W"));
            double height = double.Parse(xObject.GetString("/Height") ?? xObject.GetString("/H"));

            // A 10000 x 7000 image (sum 17000) takes the composition path; 4000 x 3000 does not.
            bool useComposition = width + height > 16000;

            FrameworkElement element = null;

            if (!useComposition)
            {
                // A stencil mask (/ImageMask true) becomes a Rectangle filled with the current
                // fill color.
                element = InitialImageElement(object.Equals(xObject.GetValue("/ImageMask") ?? xObject.GetValue("/IM"), "true"));
            }

            var bmp = xObject.ImageSource;
            if (bmp == null)
            {
                // Decoding is queued on the dispatcher at low priority so page interpretation can
                // continue. The queued task carries the token that Close cancels.
                this.Dispatcher.RunAsync(CoreDispatcherPriority.Low, () =>
                {
                    this.RenderImage(element, bmp, xObject, width, height, useComposition);
                }).AsTask(this.cancel.Token);
            }
            else
            {
                this.RenderImage(element, bmp, xObject, width, height, useComposition);
            }
        }
        /// <summary>
        /// Decodes the image when needed and attaches it to the prepared element, then applies
        /// /SMask and /Mask transparency. A failed decode shows the "not available" image. For a
        /// large image that failure also creates the element it still lacks.
        /// </summary>
        private async void RenderImage(FrameworkElement element, ImageSource bmp, PdfObject xObject, double width, double height, bool useComposition)
        {
            if (bmp == null)
            {
                bmp = await PdfImageDecoder.GetImage(_page.PdfObject.GetResource("/ColorSpace"), xObject);
                if (bmp == null)
                {
                    bmp = PdfImageDecoder.ImageNotAvailable;
                    if (useComposition)
                    {
                        element =
                            InitialImageElement(
                                object.Equals(xObject.GetValue("/ImageMask") ?? xObject.GetValue("/IM"), "true"));
                    }
                }
                else if (width + height < 3000)
                {
                    // Only images whose width plus height is under 3000 keep their decoded source
                    // on the XObject for reuse.
                    xObject.ImageSource = bmp;
                }
            }

            // For a stencil Rectangle, the image becomes its ImageBrush fill, replacing the solid
            // fill.
            if (element is Rectangle)
            {
                var rect = element as Rectangle;
                var imgBrush = new ImageBrush();
                imgBrush.ImageSource = bmp;
                rect.Fill = imgBrush;
            }
            else if (element == null && bmp is ImageComposition)
            {
                // A composed large image is drawn by its own control, which is scaled from its
                // pixel size to the unit square, flipped in y and moved by M22, then added
                // directly to the canvas.
                var ds = (bmp as ImageComposition).RenderControl;
                var m = new Matrix(_gState.Matrix.M11/ds.Width,
                                       _gState.Matrix.M12,
                                       _gState.Matrix.M21,
                                       -(_gState.Matrix.M22/ds.Height),
                                       _gState.Matrix.OffsetX,
                                       _gState.Matrix.OffsetY + _gState.Matrix.M22);
                ds.RenderTransform = new MatrixTransform { Matrix = m };
            
                this._gState.Canvas.Children.Add(ds);
            }
            else
            {
                (element as Image).Source = bmp;
            }

            // The soft mask is decoded as an image mask and its alpha copied into the bitmap.
            var sMask = xObject.GetPdfObject("/SMask");
            if (sMask != null)
            {
                ImageSource imageSourceMask = GetBitmapImageMask(sMask);
                element = SetImageMask(element, bmp, imageSourceMask);
            }

            // /Mask is decoded as a regular image and its alpha copied the same way.
            var mask = xObject.GetPdfObject("/Mask");
            if (mask != null)
            {
                var imageMask = await PdfImageDecoder.GetImage(this._page.PdfObject.GetResource("/ColorSpace"), mask);
                element = this.SetImageMask(element, bmp, imageMask);
            }

        }

        /// <summary>
        /// Copies the mask's alpha into the image bitmap when a mask was decoded, and returns the
        /// element unchanged.
        /// </summary>
        private FrameworkElement SetImageMask(FrameworkElement element, ImageSource bmp, ImageSource mask)
        {
            if (mask != null)
            {
                SetImageMaskforWINRT(bmp as WriteableBitmap,
                    mask as WriteableBitmap);
            }
            return element;
        }
        /// <summary>
        /// Creates a 1 x 1 element, an Image or a fill-colored Rectangle for stencil masks, because
        /// image space is the unit square that the CTM maps onto the page. The preset matrix maps y
        /// to 1 - y, so (0, 0) goes to (0, 1) and image rows stored top first end up upright in
        /// y-up space. The current transforms are then applied and the element is added to the
        /// target canvas.
        /// </summary>
        private FrameworkElement InitialImageElement(bool isImageMask)
        {
            FrameworkElement element;
            if (isImageMask)
            {
                var rect = new Rectangle();
                rect.Fill = this._gState.Fill;
                element = rect;                
            }
            else
            {
                var image = new Image();
                image.Stretch = Stretch.Fill;
                element = image;                
            }
            element.HorizontalAlignment =HorizontalAlignment.Left;
            element.VerticalAlignment= VerticalAlignment.Top;
            element.Height =element.Width = 1;
            var matrix = new Matrix(1, 0, 0, -1, 0, 1);
            element.RenderTransform = new MatrixTransform { Matrix = matrix };

            _gState.ApplyTransforms(element);
            this._gState.Canvas.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Writes the fourth byte of each 4-byte mask pixel over the fourth byte of the matching
        /// source pixel. For 16-byte buffers that is indexes 3, 7, 11 and 15. Nothing happens when
        /// either bitmap is missing or the buffer lengths differ.
        /// </summary>
        private void SetImageMaskforWINRT(WriteableBitmap source, WriteableBitmap mask)
        {
            if (source == null || mask == null)
                return;
            if (source.PixelBuffer.Length != mask.PixelBuffer.Length)
                return;
            var std = source.PixelBuffer.AsStream();

            for (uint i = 3; i < mask.PixelBuffer.Length; i = i + 4)
            {
                var newValue = mask.PixelBuffer.GetByte(i);
                std.Seek(i, SeekOrigin.Begin);
                std.WriteByte(newValue);
            }
            std.Flush();
        }

        /// <summary>
        /// Pops an operand as an int, unboxing it directly or parsing its text.
        /// </summary>
        private int PopInt()
        {
            var obj = _stack.Pop();
            if (obj is int)
                return (int)obj;

            return int.Parse(obj.ToString());
        }

        private double PopDouble()
        {
            var obj = _stack.Pop();
            return Util.ParseDouble(obj);
        }

        /// <summary>
        /// Returns false on an empty stack or an unparsable value. An unparsable operand is still
        /// removed.
        /// </summary>
        private bool TryPopDouble(out double? d)
        {
            d = null;
            if (_stack.Count <= 0)
                return false;
            object obj = _stack.Pop();
            double di;
            if (Util.TryParseDouble(obj, out di))
            {
                d = di;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Operands are x y, so y is popped first. The page offsets are added to both coordinates.
        /// </summary>
        private Point PopPoint()
        {
            double y = _page.YOffset + PopDouble();
            double x = _page.XOffset + PopDouble();
            return new Point(x, y);
        }

        /// <summary>
        /// Operands are a b c d e f, popped f first. The page offsets go onto the translation parts
        /// e and f, as in PopPoint.
        /// </summary>
        private Matrix PopMatrix()
        {
            double f = PopDouble();
            double e = PopDouble();
            double d = PopDouble();
            double c = PopDouble();
            double b = PopDouble();
            double a = PopDouble();

            var matrix = Matrix.Identity;
            matrix.M11 = a;
            matrix.M12 = b;
            matrix.M21 = c;
            matrix.M22 = d;
            matrix.OffsetX = _page.XOffset + e;
            matrix.OffsetY = _page.YOffset + f;
            return matrix;
        }
        /// <summary>
        /// Returns the decoded mask only for an XObject of subtype /Image, otherwise null.
        /// </summary>
        private ImageSource GetBitmapImageMask(PdfObject maskObject)
        {
            if (maskObject != null && object.Equals(maskObject.GetValue("/Subtype"), "/Image"))
            {
                var rm = PdfImageDecoder.GetImageMask(maskObject);
                if (rm != null)
                    return rm;
            }
            return null;
        }


        /// <summary>
        /// Disposes the content stream and drops the reader, so IsEmpty is true again and the next
        /// ContinueLoadingCommands fetches the content again. It also cancels the token attached to
        /// queued image decodes.
        /// </summary>
        internal void Close()
        {
            if (_binReader != null)
            {
                _binReader.BaseStream.Dispose();
                _binReader = null;
            }
            if (cancel != null)
            {
                cancel.Cancel();
            }
        }

     
        /// <summary>
        /// Content-stream reader kept between ContinueLoadingCommands calls so interpretation can
        /// resume after a timeout.
        /// </summary>
        private BinaryReader _binReader;
        /// <summary>
        /// Running character index in the page text, advanced by SetTextblockProperties in Extended
        /// render mode.
        /// </summary>
        int _textIndex = 0;
        /// <summary>
        /// Last character placed in a TextBlock. The first character of the next block is compared
        /// with it to detect line breaks across blocks.
        /// </summary>
        CharObject preCharObj = null;
    }
}
