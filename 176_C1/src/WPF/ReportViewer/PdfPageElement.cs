/*
 * Draws one PDF page into a WPF canvas by interpreting its content stream. RunLoop reads tokens
 * from the page parser and pushes operands onto a shared operand stack. ExecuteCommand then pops
 * what each operator needs and either updates the current graphics and text state or adds Path,
 * TextBlock, Image and Rectangle children to the current canvas. Form XObjects, tiling patterns
 * and annotation appearance streams run through the same loop on their own streams, with the
 * page's resource object swapped while they run. Form fields, links and sticky notes are stored
 * per annotation dictionary, so loading the annotations again skips them. The TextPage getter
 * shows the call order: LoadHeader, then ContinueLoadingCommands until it returns true, then
 * LoadAnnotations.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using C1.WPF.RichTextBox;
using System.Xaml;
using System.Windows.Markup;


namespace C1.WPF.ReportViewer  
{
    /// <summary>
    /// Represents a canvas containing the elements specified by the page parameters and content stream.
    /// </summary>
    internal class PdfPageElement : Canvas
    {
        private static string[] _ligatures = { "ff", "fi", "fj", "fl", "fr", "ft", "fy", "tf", "ti", "tj", "tl", "tr", "tt", "ty", "Fi", "Ff", "tu" };  //VSWB4265
        /// <summary>
        /// A single shared black brush used as the fill of the link hot-spot rectangles. Because
        /// the fill is not null, a rectangle at opacity 0 still receives mouse input.
        /// </summary>
        internal static SolidColorBrush _brBlack = new SolidColorBrush(Colors.Black);
        /// <summary>
        /// The page being drawn. It supplies size, rotation, the content reader, the parser and,
        /// through its PdfObject property, the resources; AddInset and AddTilingPatterns swap that
        /// property while a nested stream runs.
        /// </summary>
        internal PdfPage _page;
        internal System.Windows.Shapes.Path selectionPath;

        /// <summary>
        /// The reader over the page content stream. ContinueLoadingCommands creates it and keeps
        /// it, so the next call resumes from the point where a timed-out RunLoop stopped.
        /// </summary>
        private System.IO.BinaryReader _binReader;
        /// <summary>
        /// Cleared whenever the text matrix is set and at every ET.
        /// </summary>
        private TextBlock _textBlock;
        /// <summary>
        /// Form field controls, keyed by the annotation dictionary instance, so lookups compare
        /// references, not contents. A null value marks a field that AddWidget has reserved and
        /// whose control has not been built yet. The ShowForm* methods read this map with the
        /// indexer, so the key must already exist when they run.
        /// </summary>
        internal Dictionary<Dictionary<string, object>, Control> _dicFormFieldControl = new Dictionary<Dictionary<string, object>, Control>();
        /// <summary>
        /// Link hot spots per annotation dictionary. AddLinks reserves the key with null before it
        /// checks anything, so an annotation skipped once is also skipped on every later load.
        /// </summary>
        internal Dictionary<Dictionary<string, object>, Rectangle> _dicLinkControl = new Dictionary<Dictionary<string, object>, Rectangle>();
        /// <summary>
        /// The operand stack shared by all operators. Operands are pushed in the order they appear,
        /// so operators pop them last-first; for "10 20 m", PopPoint pops 20 as y and then 10 as x.
        /// </summary>
        private Stack<object> _stack = new Stack<object>();
        /// <summary>
        /// Pattern names queued when a colour is set in a Pattern space. The next filling operator
        /// in FillStrokePath consumes one name.
        /// </summary>
        private Stack<string> _patterns = new Stack<string>();
        /// <summary>
        /// Cache of tint-transform functions for Separation/DeviceN spaces that have a DeviceCMYK
        /// alternate, keyed by colorant name. The first function stored under a name is reused for
        /// every later space with that name.
        /// </summary>
        private Dictionary<string, PdfFunction> _functionDic = new Dictionary<string, PdfFunction>();
        /// <summary>
        /// XObjects whose content is being interpreted right now. AddInset and AddTilingPatterns
        /// will not enter an object that is already in this set, so a form that invokes itself does
        /// not recurse forever.
        /// </summary>
        private HashSet<PdfObject> _runningXObjects = new HashSet<PdfObject>();
        private Dictionary<int, double> dicCharDx;

        /// <summary>
        /// Selects the cached function for the current Separation/DeviceN space. PopColorSpace
        /// clears it and GetColorSpace sets it, so PopColor applies only the function chosen by the
        /// most recent CS or cs.
        /// </summary>
        private string _currentFunctionKey;
        /// <summary>
        /// The current text parameters: line and text matrices, spacing, scaling, leading, rise,
        /// rendering mode and font. Save/RestoreGraphicsState clone and restore it together with
        /// the graphics state.
        /// </summary>
        private TextState _tState = new TextState();
        /// <summary>
        /// A copy of the text state, taken at each ET.
        /// </summary>
        private TextState _pretState;
        /// <summary>
        /// SaveGraphicsState pushes onto this stack and the one below together, and
        /// RestoreGraphicsState pops both. That is why q/Q restores text parameters as well as
        /// graphics parameters.
        /// </summary>
        private System.Collections.Generic.Stack<TextState> _tsStack = new System.Collections.Generic.Stack<TextState>();
        private System.Collections.Generic.Stack<GraphicsState> _gsStack = new System.Collections.Generic.Stack<GraphicsState>();
        private bool firstChar;
        /// <summary>
        /// True between BT and ET.
        /// </summary>
        private bool _isStartText;
        /// <summary>
        /// Set when TD runs inside the current text object; ET clears it.
        /// </summary>
        private bool _hasTD;
        /// <summary>
        /// The current graphics state: transform, the path being built, colours, stroke settings,
        /// clip, and the Canvas that receives new elements. That Canvas starts as this element;
        /// tiling patterns and text sticky notes point it at nested canvases.
        /// </summary>
        private GraphicsState _gState;
        /// <summary>
        /// text annotation
        /// </summary>
        internal Dictionary<Dictionary<string, object>, TextAnnotation> _pageAnnotationDictionary = new Dictionary<Dictionary<string, object>, TextAnnotation>();
        /// <summary>
        /// PdfPageElement constructor.
        /// </summary>
        /// <param name="page"></param>
        internal PdfPageElement(PdfPage page)
        {
            // Drawing starts on this element. The Canvas property is the only place new children
            // are added, so nested content can redirect it.
            _gState = new GraphicsState() { Canvas = this };
            _page = page;
            // set size
            Rect rcPage = page.PageRectangle;
            // The element size is the page rectangle times the platform DPI factor. The
            // translations in LoadHeader are built from these Width and Height values.
            Width = rcPage.Width * PlatformIndependent.DPI;
            Height = rcPage.Height * PlatformIndependent.DPI;
        }
        /// <summary>
        /// PdfPage object index.
        /// </summary>
        public int Index
        {
            // Returns -1 when no page is attached.
            get { return _page == null ? -1 : _page.PageIndex; }
        }

        /// <summary>
        /// Builds transformation matrix needed to properly align the PdfPageElement object to page ruler.
        /// </summary>
        /// 
        internal void LoadHeader()
        {
            // Initialize matrices (note that PDF coordinates start from the bottom left) for PdfPageElement in all rotations:
            Rect rc = _page.PageContentRectangle;
            // Clips to the content rectangle in unscaled page units. For 90 and 270 degrees, X
            // with Y and width with height are swapped to match the turned layout. Any other
            // rotation value leaves Clip unchanged.
            switch ((int)_page.Rotate)
            {
                case 0:
                case 180:
                    this.Clip = new RectangleGeometry() { Rect = new Rect(rc.X, rc.Y, rc.Width, rc.Height) };
                    break;
                case 90:
                    // For any content rectangle other than this one literal rectangle, the clip
                    // swaps its axes. For exactly that rectangle, the clip covers the element's
                    // whole area, with height and width exchanged.
                    bool flag = rc.X != 36 || rc.Y != 36 || rc.Width != 684 || rc.Height != 504;
                    this.Clip = flag ? new RectangleGeometry() { Rect = new Rect(rc.Y, rc.X, rc.Height, rc.Width) } : new RectangleGeometry() { Rect = new Rect(0, 0, this.Height, this.Width) };
                    break;
                case 270:
                    this.Clip = new RectangleGeometry() { Rect = new Rect(rc.Y, rc.X, rc.Height, rc.Width) };
                    break;
            }

            // transforms
            TransformGroup tg = new TransformGroup();
            // A TransformGroup applies its children in the order they were added: scale,
            // translate, then the optional rotate and second translate. Each step therefore works
            // on the coordinates produced by the step before it.
            RenderTransform = tg;

            // scale and negate y-axis (2)
            ScaleTransform st = new ScaleTransform();
            // The negative y scale turns PDF's bottom-up y axis into WPF's top-down one. With DPI
            // 1, a point at y 100 goes to -100, and the translate by Height that follows brings it
            // back inside the element.
            st.ScaleX = PlatformIndependent.DPI;
            st.ScaleY = -PlatformIndependent.DPI;
            tg.Children.Add(st);

            // translate (1)
            TranslateTransform tt = new TranslateTransform();
            // Shifting by the full element height puts PDF y 0 at the bottom edge once y has been
            // negated.
            tt.Y = this.Height;

            // calculate vertical offset
            if (_page.PageRectangle.Height != _page.PageContentRectangle.Height)
            {
                // The vertical offset only applies when the content box is shorter than the page.
                // Example: page height 11 and content height 10 with both Y at 0 gives (1 / 2 - (1
                // - 0 - 0)) = -0.5, times DPI. Content Y 0.5 instead gives 0.5 - 0.5 = 0, so no
                // shift.
                tt.Y += ((_page.PageRectangle.Height - _page.PageContentRectangle.Height) / 2 - (_page.PageRectangle.Height - _page.PageContentRectangle.Height - _page.PageContentRectangle.Y - _page.PageRectangle.Y)) * PlatformIndependent.DPI;
            }

            // calculate horizontal offset
            if (_page.PageRectangle.Width != _page.PageContentRectangle.Width)
            {
                // Horizontal counterpart. Page width 10, content width 8, page X 0: content X 1
                // gives (2 / 2 - 1) = 0, while content X 0 gives 1 × DPI to the right.
                tt.X = ((_page.PageRectangle.Width - _page.PageContentRectangle.Width) / 2 - (_page.PageContentRectangle.X - _page.PageRectangle.X)) * PlatformIndependent.DPI;
            }
            tg.Children.Add(tt);

            // Rotation turns the already flipped page about the element origin, which moves it
            // outside the element. The second translate moves it back by the extent it occupies
            // after rotating.
            if (_page.Rotate != 0.0)
            {
                RotateTransform rt = new RotateTransform();
                rt.Angle = _page.Rotate;
                tg.Children.Add(rt);

                TranslateTransform tt2 = new TranslateTransform();

                switch ((int)_page.Rotate)
                {
                    // A positive 90-degree WPF rotation maps (x, y) to (-y, x), so content ends up
                    // in negative x. It is shifted right by the element height, which is its width
                    // once turned.
                    case 90:
                        tt2.X = this.Height;
                        break;
                    // 180 degrees maps (x, y) to (-x, -y), so the element is moved back by its
                    // full width and height.
                    case 180:
                        tt2.X = this.Width;
                        tt2.Y = this.Height;
                        break;
                    case 270:
                        tt2.X = this.Width - this.Height;
                        tt2.Y = this.Height;
                        break;
                }
                tg.Children.Add(tt2);
            }
        }
        /// <summary>
        /// Indicates whether the PdfPageElement object contains the loaded page content.
        /// </summary>
        /// 
        public bool IsEmpty
        {
            // True until a content stream with at least one byte has been obtained. An empty page
            // content therefore keeps reporting empty, and the next ContinueLoadingCommands call
            // fetches it again.
            get { return _binReader == null || _binReader.BaseStream == null || _binReader.BaseStream.Length == 0; }
        }

        /// <summary>
        /// Continues loading this page commands with the specified time-out.
        /// </summary>
        /// <remarks>
        /// You need to reperform this method until it returns true (meaning loading is complete).
        /// At that time the <see cref="IsEmpty"/> property indicates whether this object has loaded the page content.
        /// The specified value 0 of the time-out indicates load all date until it is complete.
        /// </remarks>
        public bool ContinueLoadingCommands(TimeSpan timeOut)
        {
            if (IsEmpty)
            {
                // On the first call, or on any call while the content is still empty, the page is
                // asked for a reader. Later calls reuse _binReader and carry on from its current
                // position.
                _binReader = _page.GetContent();
            }

            // Returns true once the stream is exhausted and false if the time-out ran out first.
            // TimeSpan.Zero reads everything in one call.
            return RunLoop(_binReader, timeOut);
        }

        public void LoadAnnotations()
        {
            // /Annots may hold indirect objects or inline dictionaries; both forms reach
            // ProcessAnnotation. A missing or non-array /Annots adds nothing.
            List<object> annotObjs = PdfObject.Dereference(_page.PdfObject.GetValue("/Annots")) as List<object>;
            if (annotObjs != null)
            {
                foreach (var obj in annotObjs)
                {
                    PdfObject objPdf = obj as PdfObject;
                    if (objPdf != null)
                    {
                        ProcessAnnotation(objPdf.Dictionary);
                    }
                    Dictionary<string, object> annot = obj as Dictionary<string, object>;
                    if (annot != null)
                    {
                        ProcessAnnotation(annot);
                    }
                }
            }
        }

        /// <summary>
        /// Interprets a content stream one token at a time. Operands go on _stack and recognised
        /// operators are executed. When a callback is given and returns false for an operator, that
        /// operator is dropped; its operands stay on the stack unless the callback popped them
        /// itself.
        /// </summary>
        private bool RunLoop(System.IO.BinaryReader reader, TimeSpan timeOut, Func<string, bool> onExectuingCommand = null)
        {
            // The clock is only checked between tokens, so one slow command can run past the
            // time-out.
            var start = DateTime.Now;
            do
            {
                object token = _page.Parser.GetObject(reader);

                // A null token means the end of the stream. The two-token history is cleared so
                // the next stream does not start with a stale font name, and true reports
                // completion.
                if (token == null)
                {
                    preToken = null;
                    prePreToken = null;
                    return true;
                }

                // Only strings found in the parser's operator table count as operators. Names,
                // numbers, strings and arrays are all pushed as operands.
                if ((token as string) != null && PdfParser.Operators.ContainsKey((string)token))
                {
                    if (onExectuingCommand == null)
                        ExecuteCommand((string)token, reader);
                    else
                    {
                        if (onExectuingCommand(token as string))
                            ExecuteCommand((string)token, reader);
                    }
                }
                else
                    _stack.Push(token);
                // Keeps the two most recent tokens for the Tf case. After "/F1 12", prePreToken is
                // "/F1" and preToken is 12 when Tf runs.
                prePreToken = preToken;
                preToken = token;
            } while (timeOut == TimeSpan.Zero || (DateTime.Now - start) <= timeOut);

            // The time-out was reached with tokens still unread. The reader keeps its position for
            // the next call.
            return false;
        }

        internal PdfTextPage TextPage
        {
            get
            {
                // Runs the whole pipeline synchronously. On an element that has already loaded,
                // the content reader is at its end, so the command pass returns at once.
                LoadHeader();
                ContinueLoadingCommands(TimeSpan.Zero);
                LoadAnnotations();
                FinishTextPage();
                return _page.PdfTextPage;
            }
        }

        internal void FinishTextPage()
        {
            _page.PdfTextPage.Finish();
        }

        /// <summary>
        /// The font looked up from the token two positions back at each Tf or TL. q pushes it onto
        /// fontObjects only when it is set, and Q pops it back whenever that stack is not empty.
        /// </summary>
        private PdfObject fontObject;
        private System.Collections.Generic.Stack<PdfObject> fontObjects = new System.Collections.Generic.Stack<PdfObject>();

        /// <summary>
        /// The font and the token just before the most recent text-showing operator in the current
        /// text object. ET clears both.
        /// </summary>
        private PdfObject _prePdfObject;
        private object _preToken;

        /// <summary>
        /// Indicates whether this object loaded the specified page.
        /// </summary>
        public bool IsFullyLoaded // info for unit tests
        {
            get;
            set;
        }

        /// <summary>
        /// The two most recent tokens from RunLoop, newest in preToken. They are reset at the end
        /// of every stream.
        /// </summary>
        private object prePreToken;
        private object preToken;
        private void ProcessAnnotation(Dictionary<string, object> annot)
        {
            object o = null;
            annot.TryGetValue("/Subtype", out o);
            // Dispatches on /Subtype. The drawn annotation kinds render their appearance through
            // AddWidget, /Link becomes a clickable rectangle, and any other or missing subtype is
            // ignored.
            switch (o as string)
            {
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
                    AddWidget(annot);
                    break;
                case "/Link":
                    AddLinks(annot);
                    break;
                default:
                    break;
            }
        }

        private void AddWidget(Dictionary<string, object> annot)
        {
            // A widget with a field type reserves its slot here with a null control. AddInset
            // later builds the real control through the ShowForm* methods, which require this key
            // to exist.
            if (AnnotationHelper.IsWiget(annot) && AnnotationHelper.GetFieldType(annot) != null)
            {
                if (_dicFormFieldControl.ContainsKey(annot))
                {
                    return;
                }
                else
                {
                    _dicFormFieldControl[annot] = null;
                }
            }
            // Sticky notes are recorded in _pageAnnotationDictionary once built, so a second load
            // leaves them alone.
            if (_pageAnnotationDictionary.ContainsKey(annot))
            {
                return;
            }
            object o;
            annot.TryGetValue("/Rect", out o);
            List<object> rect = o as List<object>;
            // With fewer than four /Rect numbers there is nothing to place, so the annotation is
            // skipped.
            if (rect == null || rect.Count < 4) return;
            // Placement uses only the lower-left corner (rect[0], rect[1]). The size comes from
            // the appearance /BBox or, for widgets, from the annotation rectangle inside AddInset.
            double left = Util.ParseDouble(rect[0]);
            double top = Util.ParseDouble(rect[1]);
            //S#92751 not support right and bottom
            double right = Util.ParseDouble(rect[2]);
            double bottom = Util.ParseDouble(rect[3]);
            annot.TryGetValue("/AP", out o);
            Dictionary<string, object> apDic = o as Dictionary<string, object>;
            if (apDic == null) return;
            // /N is either a single appearance stream or a dictionary of streams, one per state
            // such as /On and /Off. For a dictionary, its first stored value is drawn, whichever
            // state that is.
            apDic.TryGetValue("/N", out o);
            PdfObject normal = o as PdfObject;
            if (normal == null)
            {
                var ap = o as Dictionary<string, object>;
                if (ap != null && ap.Count > 0)
                {
                    normal = ap.Values.ToArray()[0] as PdfObject;
                }
            }
            if (normal == null) return;
            // The move to the rectangle corner sits between Save and RestoreGraphicsState, so it
            // does not leak into later annotations or page content.
            SaveGraphicsState();
            // For /Rect [100 200 150 220], the appearance origin moves to (100, 200) before the
            // appearance's own /Matrix is applied in AddInset.
            _gState.Matrix = Util.AppendMatrix(new Matrix(1, 0, 0, 1, left, top), _gState.Matrix);
            AddInset(normal, annot);
            RestoreGraphicsState();
        }

        private void AddLinks(Dictionary<string, object> annot)
        {
            // Reserves the slot before validating, so a link without /Rect or destination is not
            // examined again on the next load.
            if (_dicLinkControl.ContainsKey(annot))
            {
                return;
            }
            else
            {
                _dicLinkControl[annot] = null;
            }
            object o;
            annot.TryGetValue("/Rect", out o);
            List<object> rect = o as List<object>;
            if (rect == null || rect.Count < 4) return;
            // A link with neither a destination nor an action has nothing to navigate to, so it
            // gets no rectangle.
            if (!annot.ContainsKey("/Dest") && !annot.ContainsKey("/A")) return;
            double left = Util.ParseDouble(rect[0]);
            double top = Util.ParseDouble(rect[1]);
            double right = Util.ParseDouble(rect[2]);
            double bottom = Util.ParseDouble(rect[3]);
            Rectangle r = new Rectangle();
            r.SetValue(Canvas.LeftProperty, left);
            // Coordinates are PDF units that the page render transform flips, so Top takes the
            // lower y and Height the absolute difference. For /Rect [72 700 200 680]: Left 72, Top
            // 680, Width 128, Height 20.
            r.SetValue(Canvas.TopProperty, Math.Min(top, bottom));
            r.Width = Math.Abs(right - left);
            r.Height = Math.Abs(bottom - top);
            r.Fill = _brBlack;
            // Opacity 0 keeps the rectangle invisible while it still receives input. The hover
            // handlers raise it to 0.1 as a faint highlight and reset it on leave.
            r.Opacity = 0;
            r.Cursor = Cursors.Hand;
            // The annotation travels in Tag so the click handler can hand it to the parser.
            r.Tag = annot;
            r.MouseEnter += r_MouseEnter;
            r.MouseLeave += r_MouseLeave;
            r.MouseLeftButtonDown += r_MouseLeftButtonDown;
            this.Children.Add(r);
            _dicLinkControl[annot] = r;
        }

        private void r_MouseEnter(object sender, MouseEventArgs e)
        {
            Rectangle r = sender as Rectangle;
            r.Opacity = 0.1;
        }

        private void r_MouseLeave(object sender, MouseEventArgs e)
        {
            Rectangle r = sender as Rectangle;
            r.Opacity = 0;
        }

        private void r_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle r = sender as Rectangle;
            Dictionary<string, object> annot = r.Tag as Dictionary<string, object>;
            // Navigation is left to the parser, which also gets the page list to resolve the
            // target.
            _page.Parser.OnNavigateLink(annot, _page.Parser.Pages);
        }

        /// <summary>
        /// Executes one operator. Each handled case pops its own operands from _stack. Operators
        /// that are accepted but ignored (ri, i, marked content, d0, d1, BX/EX) leave their
        /// operands on the stack, beneath later operands.
        /// </summary>
        private void ExecuteCommand(string command, System.IO.BinaryReader br)
        {
            switch (command)
            {
                #region General Graphics Operators (11 commands)

                case "w":  // set line width
                    _gState.StrokeThickness = PopDouble();
                    break;
                case "J":  // set line cap
                    SetPenCap(PopInt());
                    break;
                case "j":  // set line join
                    SetPenJoin(PopInt());
                    break;
                case "M":  // set miter limit
                    SetMiterLimit(PopDouble());
                    break;
                case "gs":  // set graphics state
                    SetGraphicsState();
                    break;
                case "d": // set line dash pattern
                    // The operands are "array phase d", so the phase is on top and popped first,
                    // then the dash array, whose entries replace the previous pattern. "[3 2] 0 d"
                    // gives offset 0 and dashes 3, 2.
                    _gState.StrokeDashOffset = PopDouble();
                    {
                        _gState.StrokeDashArray = new DoubleCollection();
                        foreach (var dash in ((List<object>)_stack.Pop()))
                        {
                            _gState.StrokeDashArray.Add(Util.ParseDouble(dash));
                        }
                    }
                    break;
                case "ri":  // set color rendering intent
                    break;
                case "i":  // set flatness tolerance
                    break;
                case "q": //save
                    // The graphics and text states are cloned onto their stacks. The font object
                    // is pushed separately and only when one is set.
                    if (fontObject != null) fontObjects.Push(fontObject);
                    SaveGraphicsState();
                    break;
                case "Q": //restore
                    if (fontObjects.Count > 0) fontObject = fontObjects.Pop();
                    RestoreGraphicsState();
                    break;
                case "cm":
                    // The cm operands form a matrix that is combined with the current transform.
                    ConcatenateTransform();
                    break;
                #endregion

                #region Path Construction and Path-Painting Operators (23 commands)

                case "m"://moveto
                    // m starts a new subpath. A NaN separator is added first when points already
                    // exist, then the popped point.
                    AddSubPath();
                    AddPoints(1);
                    break;
                case "l": //lineto
                    AddPoints(1);
                    break;
                case "c": //curveto
                    {
                        Point p3 = PopPoint();
                        Point p2 = PopPoint();
                        Point p1 = PopPoint();
                        AddBezier(p1, p2, p3);
                    }
                    break;
                // The first control point is the current point, so only the second control point
                // and the end point are popped.
                case "v":  // inital point is current point in this case
                    {
                        Point p3 = PopPoint();
                        Point p2 = PopPoint();
                        Point p1 = _gState.Path[_gState.Path.Count - 1];
                        AddBezier(p1, p2, p3);
                    }
                    break;
                // The second control point equals the end point, so the end point is passed twice.
                case "y": // final point assumed same as current in this case
                    {
                        Point p2 = PopPoint();
                        Point p1 = PopPoint();
                        AddBezier(p1, p2, p2);
                    }
                    break;
                case "h": //close
                    ClosePath();
                    break;
                case "re":
                    AddRectangle();
                    break;
                case "S":
                    // S strokes without filling. Each painting case hands the whole accumulated
                    // path, all subpaths included, to FillStrokePath.
                    FillStrokePath(false, true, FillRule.EvenOdd);
                    break;
                case "s":
                    // s closes the subpath first, so the final segment back to its start is
                    // stroked too.
                    ClosePath();
                    FillStrokePath(false, true, FillRule.EvenOdd);
                    break;
                case "f":
                case "F":
                    // f and F behave the same and fill with the non-zero winding rule.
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
                    // b and b* close the subpath before filling and stroking, like s.
                    ClosePath();
                    FillStrokePath(true, true, FillRule.Nonzero);
                    break;
                case "b*":
                    ClosePath();
                    FillStrokePath(true, true, FillRule.EvenOdd);
                    break;
                case "n":
                    // n ends the path without painting. W and W* call SetClippingPath as soon as
                    // they run, so the clip request has already been made when n clears the
                    // points.
                    _gState.Path.Clear();
                    break;
                case "W":
                    _gState.SetClippingPath(FillRule.Nonzero);
                    break;
                case "W*":
                    _gState.SetClippingPath(FillRule.EvenOdd);
                    break;
                #endregion

                #region Text Operators (30 commands)

                case "BT":
                    // A text object starts from the identity text matrix.
                    SetTextMatrix(new Matrix());
                    _isStartText = true;
                    break;
                case "ET":
                    // Text that was collected as a clipping path during this object is finished
                    // first. Then the per-object state is reset and a copy of the text state is
                    // kept in _pretState.
                    if (_gState.HasTextToPathForClipping)
                        _gState.FinishTextToPathForClipping();

                    firstChar = true;
                    _pretState = _tState.Clone();
                    _textBlock = null;
                    _isStartText = false;
                    _hasTD = false;
                    _prePdfObject = null;
                    _preToken = null;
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
                    if (prePreToken != null)
                        fontObject = _page.GetFont(prePreToken.ToString());
                    SetTextLeading();
                    break;
                case "Tf":
                    if (prePreToken != null)
                    {
                        // For "/F1 12 Tf", prePreToken is "/F1" and becomes fontObject.
                        // SetTextFontAndSize then pops 12 and "/F1" off the stack itself.
                        fontObject = _page.GetFont(prePreToken.ToString());
                    }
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
                    // TD also sets the leading to the negated y offset: "0 -14 TD" makes the
                    // leading 14 for later T*, ' and ".
                    MoveTextPosition(true);
                    _hasTD = true;
                    break;
                case "Tm":
                    SetTextMatrix();
                    break;
                case "T*":
                    MoveTextPositionToNextLine();
                    break;
                case "Tj":
                    ShowTj();
                    // After every showing operator, the active font and the token before the
                    // operator are recorded; ET clears both.
                    _prePdfObject = fontObject;
                    _preToken = preToken;
                    break;
                case "TJ":
                    ShowTJ();
                    _prePdfObject = fontObject;
                    _preToken = preToken;
                    break;
                case "'":
                    // ' is T* followed by Tj on the string still on the stack.
                    MoveTextPositionToNextLine();
                    ShowTj();
                    _prePdfObject = fontObject;
                    _preToken = preToken;
                    break;
                case "\"":
                    // The operands are "aw ac string". The string is lifted off, ac becomes
                    // character spacing, aw becomes word spacing, and the string is pushed back
                    // for ShowTj after the move to the next line.
                    var t = _stack.Pop();
                    _tState.Tc = PopDouble();
                    _tState.Tw = PopDouble();
                    _stack.Push(t);
                    MoveTextPositionToNextLine();
                    ShowTj();
                    _prePdfObject = fontObject;
                    _preToken = preToken;
                    break;
                case "d0":
                    break;
                case "d1":
                    break;

                #endregion

                #region Color Operators (14 commands)

                case "CS":
                    // Choosing a stroking space resets the stroke to that space's starting colour:
                    // opaque black for device, Separation and DeviceN spaces, and fully
                    // transparent for Pattern and unsupported spaces.
                    _gState.StrokeColorSpace = PopColorSpace();
                    var cs = _gState.StrokeColorSpace;
                    switch (cs)
                    {
                        case ColorSpace.Gray:
                        case ColorSpace.RGB:
                        case ColorSpace.CMYK:
                        case ColorSpace.Separation:
                        case ColorSpace.DeviceN:
                            _gState.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                            break;
                        case ColorSpace.Pattern:
                        case ColorSpace.Unsupported:
                            _gState.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            break;
                    }
                    break;
                case "cs":
                    // Unlike CS, a Pattern fill space starts opaque black. Only an unsupported
                    // space gives a transparent fill, and SetTextblockProperties later makes that
                    // fill opaque again for text.
                    _gState.FillColorSpace = PopColorSpace();
                    switch (_gState.FillColorSpace)
                    {
                        case ColorSpace.Gray:
                        case ColorSpace.RGB:
                        case ColorSpace.CMYK:
                        case ColorSpace.Separation:
                        case ColorSpace.DeviceN:
                            _gState.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                            break;
                        case ColorSpace.Pattern:
                            _gState.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                            break;
                        case ColorSpace.Unsupported:
                            _gState.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            break;
                    }
                    break;
                case "SC":
                case "SCN":
                    // SC/SCN keep the current alpha, which an ExtGState /CA may have lowered, and
                    // read as many components as the current space needs.
                    _gState.Stroke = PopColor(_gState.Stroke.Color.A, _gState.StrokeColorSpace);
                    break;
                case "sc":
                case "scn":
                    _gState.Fill = PopColor(_gState.Fill.Color.A, _gState.FillColorSpace);
                    break;
                case "G":
                    // The device-colour shortcuts set the space and the colour together, again
                    // keeping the current alpha.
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

                #endregion

                #region Shading, Inline image, XObject (5 commands)


                case "sh":
                    // sh paints a named shading from the /Shading resources directly onto the
                    // canvas. Without a fill callback, AddShadingPatterns only produces an element
                    // for type 3 shadings.
                    if (_stack.Count > 0)
                    {
                        Dictionary<string, object> dicShading = _page.PdfObject.GetResource("/Shading");
                        if ((dicShading != null) && (dicShading != null))
                        {
                            object d = null;
                            string nameShading = _stack.Pop().ToString();
                            if (dicShading.TryGetValue(nameShading, out d))
                            {
                                if (d is PdfObject)
                                {
                                    AddShadingPatterns(d as PdfObject);
                                }
                            }

                        }
                    }
                    break;
                case "BI":
                    // The page reads the inline image from the same reader the loop uses. A null
                    // result draws nothing.
                    PdfObject obj = _page.ReadInlineImage(br);
                    if (obj == null)
                        break;
                    AddImage(obj);
                    break;
                case "Do": //XObject
                    // Do pops an XObject name and draws an image or runs a form, depending on its
                    // subtype.
                    InvokeXObject();
                    break;
                #endregion

                #region Marked Content Operators (5 commands)

                case "MP":
                    break;
                case "DP":
                    break;
                case "BMC":
                    break;
                case "BDC":
                    break;
                case "EMC":
                    break;
                #endregion

                #region Compatibility Operators (5 commands)

                case "BX":
                    break;
                case "EX":
                    break;
                #endregion

                default:
                    break;
            }
        }

        private void SetPenCap(int value)
        {
            // Cap styles 0, 1 and 2 map to Flat, Round and Triangle. Any other value keeps the
            // current cap.
            var cap = _gState.StrokeLineCap;
            switch (value)
            {
                case 0:
                    cap = PenLineCap.Flat;
                    break;
                case 1:
                    cap = PenLineCap.Round;
                    break;
                case 2:
                    cap = PenLineCap.Triangle;
                    break;
            }
            _gState.StrokeLineCap = cap;
        }

        private void SetPenJoin(int value)
        {
            // Join styles 0, 1 and 2 map to Miter, Round and Bevel. Any other value leaves the
            // join unchanged.
            var joint = _gState.StrokeLineJoin;
            switch (value)
            {
                case 0:
                    joint = PenLineJoin.Miter;
                    break;
                case 1:
                    joint = PenLineJoin.Round;
                    break;
                case 2:
                    joint = PenLineJoin.Bevel;
                    break;
            }
            _gState.StrokeLineJoin = joint;
        }

        private void SetMiterLimit(double value)
        {
            _gState.StrokeMiterLimit = value;
        }

        private void SetGraphicsState()
        {
            // get graphics state parameters from the dictionary
            if (_stack.Count > 0)
            {
                // gs pops a resource name. The matching /ExtGState entry may be an inline
                // dictionary or an indirect object; either way its entries are applied one at a
                // time through SetGraphicsState(key, value).
                string g = _stack.Pop() as string;
                var states = _page.PdfObject.GetResource("/ExtGState");
                if (states != null)
                {
                    foreach (string key in states.Keys)
                    {
                        if (key.Equals(g))
                        {
                            var dicState = states[g] as Dictionary<string, object>;
                            if (dicState == null)
                            {
                                var dicStateObj = states[g] as PdfObject;
                                dicState = dicStateObj.Dictionary;
                            }
                            if (dicState != null)
                            {
                                foreach (var kvp in dicState)
                                {
                                    SetGraphicsState(kvp.Key, kvp.Value);
                                }
                            }
                        }
                        else
                        {
                            SetGraphicsState(key, states[key]);
                        }
                    }
                }
            }
        }

        private void SetGraphicsState(string key, object value)
        {
            double d;
            // The value is parsed as a number once, and keys that need a number are ignored when
            // parsing fails. /SA and unknown keys have no effect.
            bool parsed = double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out d);

            switch (key)
            {
                case "/SA": //auto stroke adjustment
                    break;
                case "/CA": //stroking alpha
                    if (!parsed) break;
                    Color cs = _gState.Stroke.Color;
                    // The brush is replaced with the same RGB and alpha d × 255, truncated: /CA
                    // 0.5 gives 127.5, stored as 127.
                    byte alphaVal = (byte)(d * 255);
                    _gState.Stroke = new SolidColorBrush(Color.FromArgb(alphaVal, cs.R, cs.G, cs.B));
                    break;
                case "/ca": //nonstroking alpha
                    // /ca is skipped when there is no fill brush to copy the colour from.
                    if (!parsed || _gState.Fill == null) break;
                    Color cf = _gState.Fill.Color;
                    alphaVal = (byte)(d * 255);
                    _gState.Fill = new SolidColorBrush(Color.FromArgb(alphaVal, cf.R, cf.G, cf.B));
                    break;
                case "/LW": //line width
                    if (!parsed) break;
                    _gState.StrokeThickness = d;
                    break;
                case "/LC": //line cap
                    if (!parsed) break;
                    SetPenCap((int)d);
                    break;
                case "/LJ": //line join
                    if (!parsed) break;
                    SetPenJoin((int)d);
                    break;
                case "/ML": //miter limit
                    if (!parsed) break;
                    SetMiterLimit(d);
                    break;
            }
        }

        private void SaveGraphicsState()
        {
            // Both states are cloned, so later changes to _gState and _tState do not reach the
            // saved copies.
            _gsStack.Push(_gState.Clone());
            _tsStack.Push(_tState.Clone());
        }

        private void RestoreGraphicsState()
        {
            // A Q with nothing saved is ignored and the current state stays as it is.
            if (_gsStack.Count > 0)
                _gState = _gsStack.Pop();

            if (_tsStack.Count > 0)
                _tState = _tsStack.Pop();
        }

        private void ConcatenateTransform()
        {
            var matrix = PopMatrix();
            // PopMatrix has already added the page offsets to the translation. Util.AppendMatrix
            // combines the result with the current transform, and that becomes the new transform.
            matrix = Util.AppendMatrix(matrix, _gState.Matrix);
            _gState.Matrix = matrix;
        }

        private void ClosePath()
        {
            var points = _gState.Path;
            // An empty path is left as it is. Otherwise the first point is added again if the last
            // point differs, then a separator.
            if (points.Count > 0)
            {
                Point firstPoint = GetFirstPoint();
                if (firstPoint != points[points.Count - 1])
                    AddPoints(firstPoint);
                AddSubPath();
            }
        }

        private Point GetFirstPoint()
        {
            var points = _gState.Path;
            // Finds the start of the last subpath, which is the point after the last NaN
            // separator. For [A, B, NaN, C, D] it returns C; with no separator it returns A. The
            // loop stops before the final index, so a trailing separator there is not considered.
            Point firstPoint = points[0];
            for (int i = 1; i < points.Count - 1; i++)
            {
                if (double.IsNaN(points[i].X))
                {
                    firstPoint = points[i + 1];
                }
            }
            return firstPoint;
        }

        private void AddSubPath()
        {
            // Subpaths share one point list separated by (NaN, NaN). No separator is added to an
            // empty list, so a path never begins with one.
            if (_gState.Path.Count > 0)
                _gState.Path.Add(new Point(Double.NaN, Double.NaN));
        }

        private void AddPoints(params Point[] points)
        {
            foreach (var p in points)
            {
                _gState.Path.Add(p);
            }
        }

        private void AddPoints(int cnt)
        {
            // Every popped point is inserted at the same index, so the points end up in the order
            // they were written. For cnt 2, the last point is popped first and the earlier one is
            // inserted in front of it.
            int pos = _gState.Path.Count;
            for (int i = 0; i < cnt; i++)
            {
                Point pt = PopPoint();
                _gState.Path.Insert(pos, pt);
            }
        }

        private void AddBezier(Point p1, Point p2, Point p3)
        {
            if (_gState.Path.Count > 0)
            {
                // Turns a cubic Bézier starting at the current last point into 40 line points,
                // using the Bernstein weights. At t 0.5 the four weights are 0.125, 0.375, 0.375
                // and 0.125. The start point is not added again, and with an empty path nothing is
                // drawn.
                int cBezier = 40;
                Point pt = _gState.Path[_gState.Path.Count - 1];
                for (int i = 1; i <= cBezier; i++)
                {
                    double t = (double)i / (double)cBezier;
                    double a = 1.0 - t;
                    double x = a * a * a * pt.X + 3.0 * t * a * a * p1.X + 3.0 * t * t * a * p2.X + t * t * t * p3.X;
                    double y = a * a * a * pt.Y + 3.0 * t * a * a * p1.Y + 3.0 * t * t * a * p2.Y + t * t * t * p3.Y;
                    _gState.Path.Add(new Point(x, y));
                }
            }
        }

        private void AddRectangle()
        {
            // "x y w h re" is popped in reverse order.
            double h = PopDouble();
            double w = PopDouble();
            double y = PopDouble();
            double x = PopDouble();

            // Opens a new subpath, adds the four corners counter-clockwise from (x, y), and closes
            // it, which repeats (x, y) and adds a separator. "10 20 30 40 re" gives (10,20),
            // (40,20), (40,60), (10,60), (10,20).
            AddSubPath();
            _gState.Path.Add(new Point(x, y));
            _gState.Path.Add(new Point(x + w, y));
            _gState.Path.Add(new Point(x + w, y + h));
            _gState.Path.Add(new Point(x, y + h));
            ClosePath();
        }

        private void FillStrokePath(bool fill, bool stroke, FillRule rule)
        {
            // Turns the collected path into one WPF Path, styles it and adds it to the current
            // canvas. The point list is cleared afterwards, so each painting operator uses up the
            // path. An empty path paints nothing.
            if (_gState.Path.Count == 0) return;
            string color = null;
            if (stroke)
                color = _gState.Stroke.Color.ToString();

            Path path = _gState.BuildXamlPath(rule, color);
            _gState.ApplyTransforms(path);

            if (fill)
            {
                // A queued pattern name wins over the solid fill. It is popped here, so one
                // pattern applies to one fill only.
                if (_patterns.Count > 0)
                {
                    string patternName = _patterns.Pop();
                    // This callback only applies linear gradient brushes. When the current matrix
                    // is not the identity, the gradient end points are mapped through the inverse
                    // of the path's render transform. If that fails, the brush is used unchanged.
                    Action<Brush> pathFill = (p) =>
                    {
                        if (p is LinearGradientBrush)
                        {
                            if (!_gState.Matrix.IsIdentity)
                            {
                                LinearGradientBrush brush = p as LinearGradientBrush;
                                try
                                {
                                    GeneralTransform gt = path.RenderTransform.Inverse;
                                    brush.StartPoint = gt.Transform(brush.StartPoint);
                                    brush.EndPoint = gt.Transform(brush.EndPoint);
                                    path.Fill = brush;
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
                    FillPattern(patternName, pathFill);
                }
                else
                {
                    path.Fill = _gState.Fill;
                }
            }

            if (stroke)
            {
                // The dash entries and offset from the graphics state are copied onto the path.
                foreach (double d in _gState.StrokeDashArray)
                {
                    var dasharray = (double)d;
                    path.StrokeDashArray.Add(dasharray);
                }
                path.StrokeDashOffset = _gState.StrokeDashOffset;
                Matrix pathMatrix = (path.RenderTransform as MatrixTransform).Matrix;
                // scale is the length of the transform's first row. Thickness is clamped to at
                // least 1 / scale so a thin line stays at least one unit wide after the transform.
                // With M11 0.01 and M12 0, a PDF width of 0 becomes 100 user units.
                double scale = Math.Sqrt(pathMatrix.M11 * pathMatrix.M11 + pathMatrix.M12 * pathMatrix.M12);
                path.StrokeThickness = Math.Max(1 / scale, _gState.StrokeThickness);
                path.StrokeStartLineCap = path.StrokeEndLineCap = _gState.StrokeLineCap;
                path.StrokeLineJoin = _gState.StrokeLineJoin;
                path.StrokeMiterLimit = _gState.StrokeMiterLimit;
            }
            _gState.Path.Clear();

            // The path goes to _gState.Canvas, which may be a nested canvas rather than this
            // element.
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

        private void SetTextLeading()
        {
            _tState.Tl = PopDouble();
        }

        private void SetTextFontAndSize()
        {
            // The Tf operands are "name size", so the size is popped first.
            _tState.Tfs = PopDouble();
            string strm = _stack.Pop().ToString();
            _tState.FontObject = _page.GetFont(strm);
            // If the name does not resolve to a font, a PdfObject already registered with the
            // parser is reused when its dictionary is the same instance as the resource
            // dictionary. Otherwise a detached PdfObject with id -1 is wrapped around that
            // dictionary.
            if (_tState.FontObject == null)
            {
                var dicFont = _page.GetDictionaryFont(strm);
                var fpdf = _page.Parser.FontObjects.Keys.FirstOrDefault(x => x.Dictionary == dicFont);
                if (fpdf == null)
                {
                    fpdf = new PdfObject(_page.Parser, -1, -1) { Content = dicFont };
                }
                _tState.FontObject = fpdf;
            }
            FontObject fo = null;
            // FontObject instances are cached per PdfObject in the parser's FontObjects map, so
            // every page read by this parser shares one FontObject per font object.
            if (!_tState.FontObject.Parser.FontObjects.ContainsKey(_tState.FontObject))
            {
                fo = new FontObject();
                _tState.FontObject.Parser.FontObjects.Add(_tState.FontObject, fo);
            }
            else
            {
                fo = _tState.FontObject.Parser.FontObjects[_tState.FontObject];
            }
            _tState.CurrentFontObject = fo;
            // Widths and the renderable PdfFont are prepared from the resolved object; RenderText
            // uses CurrentPdfFont afterwards.
            _tState.CreateFontWidths(_tState.FontObject);
            _tState.InitialPdfFont(_tState.FontObject, _page.Parser);
        }

        private void SetTextRenderingMode()
        {
            // The rendering mode is truncated to an integer. Mode 3 later gives text blocks no
            // foreground.
            _tState.Tr = (int)PopDouble();
        }

        private void SetTextRise()
        {
            _tState.Trise = PopDouble();
        }

        private void MoveTextPosition(bool setLeading)
        {
            // "tx ty" are popped y first. The new line matrix is a translation by (tx, ty)
            // combined with the current line matrix, and both Tm and Tlm are reset to it. "0 -14
            // Td" moves one 14-unit line down in text space.
            var y = PopDouble();
            var x = PopDouble();
            if (setLeading)
                _tState.Tl = -y;
            Matrix rmtx;
            rmtx = new Matrix();          
            rmtx.OffsetX = x;
            rmtx.OffsetY = y;
            rmtx = Util.AppendMatrix(rmtx, _tState.Tlm);
            SetTextMatrix(rmtx);
        }

        private void MoveTextPositionToNextLine()
        {
            // T* is turned into "0 -leading Td" by pushing those operands and reusing
            // MoveTextPosition. With leading 14 it pushes 0 and -14.
            _stack.Push(0);
            _stack.Push(-_tState.Tl);
            MoveTextPosition(false); // don't set leading
        }

        private void SetTextMatrix()
        {
            SetTextMatrix(PopMatrix());
        }

        private void SetTextMatrix(Matrix m)
        {
            // Both matrices are reset together and the advance offset goes back to 0, so the next
            // glyph starts at the new line origin.
            _tState.Tlm = _tState.Tm = m;
            _textBlock = null; //this will restart to pick up _tm
            _tState.Offset = 0d;
        }

        private void ShowTj()
        {
            // Tj pops one string, and an empty string draws nothing. The rendered characters are
            // then added to the page's text model.
            object preParam = _stack.Pop();
            byte[] data = preParam as byte[];
            if (data.Length < 1) return;

            _page.PdfTextPage.Add(RenderText(data));
        }

        private List<CharObject> RenderText(byte[] bytes)
        {
            // Converts the bytes to character objects through the current font and lets the font
            // position each one against both states and this element's render transform. Outline
            // fonts then get one Path per glyph; TextBlock fonts are grouped by ShowCharObjects.
            // The returned list is what the text model receives.
            PdfFont currentPdfFont = _tState.CurrentPdfFont;

            var charObjs = currentPdfFont.GetCharObjects(bytes, _tState, _page.Parser);

            IEnumerable<CharObject> charObjects = charObjs;
            List<CharObject> charObjectList = new List<CharObject>();
            foreach (var charObject in charObjects)
            {
                currentPdfFont.RenderCharObject(charObject, _tState, _gState, this.RenderTransform as TransformGroup);

                charObjectList.Add(charObject);
                if (!currentPdfFont.RenderTextWithTextBlock)
                {
                    // Each outline glyph is drawn on its own and linked to its CharObject through
                    // UIElement. In this mode a character without outlines draws nothing.
                    if (charObject.Outlines != null)
                    {
                        var pathTem = C1UIHelper.CreateGlyphFromCharObject(charObject);
                        if (pathTem != null)
                        {
                            charObject.UIElement = pathTem;
                            _gState.Canvas.Children.Add(pathTem);
                        }
                    }
                }
            }
            // TextBlock output is built once for the whole string, after every character has been
            // positioned.
            if (currentPdfFont.RenderTextWithTextBlock)
            {
                ShowCharObjects(charObjects.ToArray());
            }
            return charObjectList;
        }

        private void ShowTJ()
        {
            // TJ arrays mix strings and numbers. Strings render as they would for Tj; numbers go
            // to UpdateTm and shift the text matrix before the next string. For [(A) -250 (B)], A
            // is rendered, -250 is applied, then B is rendered. All characters reach the text
            // model once, as one list.
            var props = _stack.Pop() as List<object>;
            var charObjects = new List<CharObject>();
            for (var i = 0; i < props.Count; i++)
            {
                var prop = props[i];
                if (prop is byte[])
                {
                    charObjects.AddRange(RenderText(prop as byte[]));
                }
                else
                {
                    double dis = double.Parse(prop.ToString(), CultureInfo.InvariantCulture);
                    _tState.UpdateTm(dis);
                }
            }
            _page.PdfTextPage.Add(charObjects);
        }

        private void ShowCharObjects(CharObject[] charObjects, double totalDis = 0)
        {
            // group the charactors to separate spaces and non-spaces
            Action<bool, CharObject[]> onSplitedGroup = (isChars, charObjs) =>
            {
                //cal the real width of the CharObject base on fontsize
                double sw = _tState.Tc / _tState.Tfs;
                double swnospace = _tState.Tw / _tState.Tfs;

                // The character and word spacing are divided by the font size, so Tc 0.5 at Tfs 10
                // gives 0.05 per character and a four-character run has cwidth 0.2.
                double cwidth = charObjs.Length * sw;
                double scount = charObjs.Where(x => x.IsSpaceChar).Count();
                double avrg = 0;
                // totalDis defaults to 0 and the call in RenderText passes nothing, so avrg stays
                // 0 and indent equals the summed character widths.
                if (totalDis != 0.0)
                {
                    avrg = totalDis / charObjs.Length;
                }
                // The widths the PDF assigns to the characters, summed. Each block's horizontal
                // scale is matched to this sum.
                double actualWidth = GetCharObjectsWidth(charObjs);
                double indent = actualWidth - charObjs.Length * avrg;
                double actualWidthCharSpace = indent + cwidth;

                // For Type 3 fonts both widths are scaled by the font matrix M11; a summed width
                // of 500 with M11 0.001 gives 0.5.
                if (_tState.FontObject.GetValue("/Subtype").ToString() == "/Type3")
                {
                    var fontMatriMatrix = PdfObject.AsMatrix(_tState.FontObject.GetValue("/FontMatrix"));
                    indent = actualWidth*fontMatriMatrix.M11;
                    actualWidthCharSpace = (actualWidth + cwidth) * fontMatriMatrix.M11;
                }

                if (isChars)
                {
                    var tb = RenderTextBlock(charObjs);

                    double controlActualWidth = GetTextBlockWidth(tb);
                    // A negative summed width falls back to the block's own measured width.
                    if (actualWidth < 0)
                    {
                        indent = controlActualWidth;
                        actualWidthCharSpace = indent + cwidth;
                    }
                    SetTextblockProperties(tb, indent, controlActualWidth, charObjs);

                    // For a base font whose name contains the checked string, a block holding an
                    // ellipsis or a right single quote switches to a font family of that name.
                    if (_tState.FontObject != null)
                    {
                        var cobj = _tState.FontObject.GetValue("/BaseFont");
                        if (cobj != null)
                        {
                            var fstr = cobj.ToString();
                            if (fstr.Contains("TimesNewRoman") && tb.Text != null && (tb.Text.Contains("…") || tb.Text.Contains("’")))
                            {
                                tb.FontFamily = new FontFamily("TimesNewRoman");
                            }
                        }
                    }
                }
                else
                {
                    // A run of spaces is drawn as one " " block, stretched to cover the whole run
                    // plus its character spacing. Three spaces of width 0.25 each with cwidth 0.15
                    // span 0.9.
                    var tb = ShowCharObjectsCore(" ");
                    double controlActualWidth = GetTextBlockWidth(tb);
                    if (actualWidth < 0)
                    {
                        // With a negative summed width, the measured width of one space times the
                        // run length stands in.
                        actualWidthCharSpace = controlActualWidth * charObjs.Length + cwidth;
                    }

                    SetTextblockProperties(tb, actualWidthCharSpace, controlActualWidth, charObjs);
                };
            };


            // A run of spaces becomes its own block when it has at least this many spaces: 2
            // normally, and 1 when word spacing is above 0.01, so then even a single space is
            // drawn as a separate stretched block.
            int wordSpacingPadding = 2;            
            if (_tState.Tw > 0.01)
            {
                wordSpacingPadding = 1;
            }


            // Type 3 text is always laid out one character per group.
            if (_tState.FontObject.GetValue("/Subtype").ToString() == "/Type3")
            { 
                 for (int i = 0; i < charObjects.Length; i++)
                    SplitCharObjects(new CharObject[] { charObjects[i] }, onSplitedGroup, wordSpacingPadding);
            }
            else
            {
                // When ValidateNeedSplitChars says so, every character gets its own TextBlock,
                // placed by its own matrix, instead of relying on WPF's measurement of a longer
                // run. Otherwise the whole string is split only at space runs.
                if (ValidateNeedSplitChars(charObjects))
                {
                    //#122629#133183 multi fontSize
                    for (int i = 0; i < charObjects.Length; i++)
                        SplitCharObjects(new CharObject[] { charObjects[i] }, onSplitedGroup, wordSpacingPadding);
                }
                else
                {
                    SplitCharObjects(charObjects, onSplitedGroup, wordSpacingPadding);
                }
            }

        }

        /// <summary>
        /// Check if the char objects contain cross-platform specified characters
        /// <para>Calibri and leading-spaces will cause character error</para>
        /// </summary>
        /// <param name="charObjects"></param>
        /// <returns></returns>
        private bool ValidateNeedSplitChars(CharObject[] charObjects)
        {
            bool retVal = false;

            object obj = _tState.FontObject.GetValue("/BaseFont");
            if (obj != null)
            {
                string baseFont = obj.ToString();
                // Any base font whose name contains this string forces one block per character.
                if (baseFont.Contains("Calibri"))
                {
                    return true;
                }
                if (baseFont.Contains("TimesNewRoman"))
                {
                    var firstItem = charObjects.Any(x => x.UnicodeString == "’");
                    if (firstItem)
                    {
                        return true;
                    }
                }
            }
            // Any right-to-left character forces splitting. Every element is cast to CharObjectT
            // here.
            var itemArb = charObjects.FirstOrDefault(x => (x as CharObjectT).IsRightToLeft);
            if (itemArb != null)
            {
                return true;
            }

            // Character spacing above 0.01 in size forces splitting, and so does any positive Tc
            // combined with positive Tw. Tc 0.005 with Tw 0.2 splits; Tc 0.005 alone does not.
            double tc = Math.Abs(_tState.Tc);
            double tw = Math.Abs(_tState.Tw);
            if (tc > 0.01)
            {
                return true;
            }
            if (tc > 0 && tw > 0)
            {
                return true;
            }

            // first char < 32?
            var item = charObjects.Any(x => x.UnicodeString.Length < 5 && x.UnicodeString[0] < 32||x.UnicodeString=="_");
            if (item)
            {
                return true;
            }
            return retVal;
        }

        /// <summary>
        /// Split the charObjects to groups (space group and non-space group)
        /// </summary>
        private void SplitCharObjects(CharObject[] charObjects, Action<bool, CharObject[]> onSplitedGroup, int mergeSpaceCount)
        {
            List<CharObject> chars = new List<CharObject>();
            List<CharObject> spaces = new List<CharObject>();
            for (int i = 0; i < charObjects.Length; i++)
            {
                var charObject = charObjects[i];
                // GetSpaceCharCount counts the spaces that follow in a row from i and appends them
                // to spaces. Trace for A, space, space, B with mergeSpaceCount 2: A goes into
                // chars; at i 1 the count is 2, so [A] is emitted, i moves to 2 and the space
                // group is emitted; B is collected and emitted after the loop.
                int spaceCount = GetSpaceCharCount(charObjects, i, spaces);
                if (spaceCount >= mergeSpaceCount) //  merge space
                {
                    if (chars.Count > 0)
                    {
                        onSplitedGroup(true, chars.ToArray());
                        chars.Clear();
                    }
                    // Skips the spaces just emitted; the loop's own increment then moves past the
                    // last one.
                    i += (spaceCount - 1);
                    onSplitedGroup(false, spaces.ToArray());
                    spaces.Clear();
                }
                else if (spaceCount > 0) //  should not merge space
                {
                    // A shorter space run stays inside the text run. With the merge counts of 1 or
                    // 2 used here, this branch only sees single spaces, so i does not need to
                    // advance.
                    chars.AddRange(spaces);
                    spaces.Clear();
                }
                else
                {
                    chars.Add(charObject);
                }
            }
            // Whatever is still collected after the last space run becomes the final text group.
            if (chars.Count > 0) onSplitedGroup(true, chars.ToArray());
        }

        private int GetSpaceCharCount(CharObject[] charObjects, int startIndex, List<CharObject> outSpaceObjects)
        {
            // Counts consecutive space characters from startIndex and appends each to
            // outSpaceObjects. Returns 0 without touching the list when startIndex is not a space.
            int retVal = 0;
            for (int i = startIndex; i < charObjects.Length; i++)
            {
                if (!charObjects[i].IsSpaceChar)
                    break;
                retVal++;
                outSpaceObjects.Add(charObjects[i]);
            }
            return retVal;
        }

        private TextBlock RenderTextBlock(CharObject[] charObjects)
        {
            // Joins the text of the characters into one TextBlock. Only the first character is
            // linked to it.
            string str = "";
            foreach (CharObject obj in charObjects)
            {
                str = str + obj.ToString();
            }
            var tb = ShowCharObjectsCore(str);
            charObjects[0].UIElement = tb;    //save to feture index IndexTextBlocks
            return tb;
        }

        private double GetTextBlockWidth(TextBlock tb)
        {

            double width = 0;

            // Measuring with unbounded space gives the natural single-line width of the block with
            // its current font settings.
            tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            width = tb.DesiredSize.Width;

            return width;
        }

        /// <summary>
        /// Set properties for TextBlock to make the browser display the TextBlock like 
        /// the expected.
        /// </summary>
        private void SetTextblockProperties(TextBlock tb,
            double actualWidth,
            double controlActualWidth,
            CharObject[] charObjects)
        {
            // normalize
            controlActualWidth = controlActualWidth / 1000.0;
            // add scale transfrom
            var tm = GenerateTransform(actualWidth, controlActualWidth, charObjects);
            // GenerateTransform receives the measured width divided by 1000. A PDF width of 2.4
            // against a measured 1200 gives 1.2, and a horizontal scale of 2.
            tb.RenderTransform = tm;

            // With mode 3, invisible text, the block is kept but has no foreground, so no glyphs
            // are painted.
            if (_tState.Tr == 3)
            {
                tb.Foreground = null;
            }
            else
            {

                if (_gState.Fill != null)
                {

                    Color fillColor = _gState.Fill.Color;

                    // A transparent fill that comes from an unsupported colour space would hide
                    // the text, so that text is drawn with the same RGB at full opacity. A fill
                    // made transparent by /ca in a supported space stays transparent.
                    if (fillColor.A == 0
                       && _gState.FillColorSpace == ColorSpace.Unsupported)
                    {
                        Color convertedColor = _gState.Fill.Color;
                        tb.Foreground = new SolidColorBrush(Color.FromArgb(255, convertedColor.R, convertedColor.G, convertedColor.B));
                    }
                    else
                    {
                        tb.Foreground = _gState.Fill;
                    }
                }
            }
        }

        private TextBlock ShowCharObjectsCore(string txt)
        {
            // The text state supplies the TextBlock. The parser is told about it before it joins
            // the current canvas.
            TextBlock tb = _tState.GetTextBlock();
            tb.Text = txt;
            _page.Parser.OnTextBlockAdded(tb);
            _gState.Canvas.Children.Add(tb);
            return tb;
        }

        private double GetCharObjectsWidth(CharObject[] charObjects)
        {
            double ret = 0;
            for (int i = 0; i < charObjects.Length; i++)
            {
                ret += charObjects[i].Width;
            }
            return ret;
        }

        private MatrixTransform GenerateTransform(double actualWidth, double renderWidth, CharObject[] charObjects)
        {
            // Starts from the first character's TextBlock matrix and stretches its horizontal part
            // by actualWidth / renderWidth, or by 1 when renderWidth is 0. When M11 is 0, as for
            // text turned 90 degrees, the stretch goes into M12 instead: M11 0, M12 1 and scale 2
            // give M12 2.
            var m2 = (charObjects[0] as CharObjectT).TransformMatrixForTextBlock;
            double hscale = 1;
            if (renderWidth != 0)
                hscale = actualWidth / renderWidth;
            if (m2.M11 != 0)
                m2 = new Matrix(m2.M11 * hscale, m2.M12, m2.M21, m2.M22, m2.OffsetX, m2.OffsetY);
            else
                m2 = new Matrix(m2.M11, m2.M12 * hscale, m2.M21, m2.M22, m2.OffsetX, m2.OffsetY);
            MatrixTransform mtx = new MatrixTransform();
            mtx.Matrix = m2;
            return mtx;
        }

        private ColorSpace PopColorSpace()
        {
            // Clearing the key here means a Separation/DeviceN function is only active until the
            // next CS or cs.
            _currentFunctionKey = null;
            string name = (string)_stack.Pop();
            switch (name)
            {
                case "/Pattern":
                    return ColorSpace.Pattern;

                case "/DeviceGray":
                    return ColorSpace.Gray;

                case "/DeviceRGB":
                    return ColorSpace.RGB;

                case "/DeviceCMYK":
                    return ColorSpace.CMYK;
            }
            // Names other than the device families are looked up in /ColorSpace resources. The
            // value there is either a family name or an array whose first entry is the family.
            // Anything that does not resolve is Unsupported.
            Dictionary<string, object> dic = _page.PdfObject.GetResource("/ColorSpace");
            if (dic == null) return ColorSpace.Unsupported;
            object o;
            if (!dic.TryGetValue(name, out o)) return ColorSpace.Unsupported;
            List<object> array = PdfObject.Dereference(o) as List<object>;
            string space = null;
            if (array != null)
            {
                space = (string)array[0];
            }
            else if (o is string)
            {
                space = (string)o;
            }
            if (space == null) return ColorSpace.Unsupported;
            switch (space)
            {
                case "/CalGray":
                    return ColorSpace.Gray;
                case "/CalRGB":
                case "/DeviceRGB":
                // /Lab is treated as RGB, so its three components are read as r, g and b.
                case "/Lab":
                    return ColorSpace.RGB;
                // /ICCBased uses the component count /N from its stream: 1, 3 or 4 give gray, RGB
                // or CMYK. Any other count falls through to Unsupported.
                case "/ICCBased":
                    if (array != null && array.Count > 1)
                    {
                        PdfObject stream = (PdfObject)array[1];
                        switch (stream.GetString("/N"))
                        {
                            case "1":
                                return ColorSpace.Gray;
                            case "3":
                                return ColorSpace.RGB;
                            case "4":
                                return ColorSpace.CMYK;
                        }
                    }
                    break;
                case "/Separation":
                    return GetColorSpace(array, ColorSpace.Separation);
                case "/Pattern":
                    return ColorSpace.Pattern;
                case "/DeviceN":
                    return GetColorSpace(array, ColorSpace.DeviceN);
            }
            return ColorSpace.Unsupported;
        }

        private ColorSpace GetColorSpace(List<object> colorSpaceArray, ColorSpace oringnalSpace)
        {
            // For a four-entry array with a /DeviceCMYK alternate, the tint function is built or
            // reused under the colorant name and made current. The result is CMYK whenever the
            // current resource object yields a /DeviceCMYK object; otherwise the original
            // Separation or DeviceN is returned.
            var pdfColorSpace = _page.PdfObject.GetPdfObject("/DeviceCMYK");
            if (colorSpaceArray.Count == 4
                && colorSpaceArray[2] is string && (string)colorSpaceArray[2] == "/DeviceCMYK")
            {

                // The key is the colorant name, or, when that entry is an array as in DeviceN, its
                // first name.
                string key = "";
                if (colorSpaceArray[1] is string)
                {
                    key = colorSpaceArray[1].ToString();

                }
                else if (colorSpaceArray[1] is List<object>)
                {
                    var colorObjs = colorSpaceArray[1] as List<object>;
                    if (colorObjs.Count > 0)
                    {
                        key = colorObjs[0].ToString();
                    }
                }

                if (_functionDic.ContainsKey(key))
                {
                    _currentFunctionKey = key;
                }
                else
                {
                    object function = colorSpaceArray[3];

                    Dictionary<string, object> dicPdfFunction = null;
                    if (function is PdfObject)
                    {
                        dicPdfFunction = (function as PdfObject).Content as Dictionary<string, object>;

                    }
                    else if (function is Dictionary<string, object>)
                    {
                        dicPdfFunction = function as Dictionary<string, object>;
                    }

                    if (dicPdfFunction != null)
                    {
                        // A PdfParserException while building the function leaves nothing cached,
                        // and PopColor then falls back to the inverted tint.
                        try
                        {
                            var pdfFunction = PdfFunction.getFunction(dicPdfFunction);
                            // A sampled type 0 function needs its sample data, which only exists
                            // when the function is an indirect stream object.
                            if (pdfFunction is FunctionType0 && function is PdfObject)
                            {
                                FunctionType0 functionType0 = pdfFunction as FunctionType0;
                                functionType0.readSamples((function as PdfObject).GetStreamData());
                                _currentFunctionKey = key;
                                _functionDic.Add(key, functionType0);
                            }
                            else
                            {
                                _currentFunctionKey = key;
                                _functionDic.Add(key, pdfFunction);
                            }


                        }
                        catch (PdfParserException)
                        {
                        }
                    }
                }
            }
            if (pdfColorSpace != null)
            {
                return ColorSpace.CMYK;
            }
            return oringnalSpace;
        }

        private SolidColorBrush PopColor(byte alpha, ColorSpace colorSpace)
        {
            // Pops the components for the given space and returns a solid brush with the supplied
            // alpha. Components are popped last-first: "1 0 0 rg" pops b 0, g 0, r 1 and gives
            // red. If any pop fails, the colour stays black with that alpha.
            Color color = new Color();
            color.A = alpha;
            double g, b, r, k, y, m, c;
            switch (colorSpace)
            {
                case ColorSpace.Gray:
                    // Gray 0.5 gives 127, because the byte cast truncates 127.5.
                    if (TryPopDouble(out g))
                        color.R = color.G = color.B = (byte)(g * 255);
                    break;
                case ColorSpace.RGB:
                    if (TryPopDouble(out b) && TryPopDouble(out g) && TryPopDouble(out r))
                    {
                        color.R = (byte)(r * 255);
                        color.G = (byte)(g * 255);
                        color.B = (byte)(b * 255);
                    }
                    break;
                case ColorSpace.CMYK:
                    if (TryPopDouble(out y) && TryPopDouble(out m) && TryPopDouble(out c) && TryPopDouble(out k))
                    {// from Gonzalez & Woods
                        color.R = (byte)((k * (y - 1) + 1 - y) * 255);
                        color.G = (byte)((c * (y - 1) + 1 - y) * 255);
                        color.B = (byte)((m * (y - 1) + 1 - y) * 255);
                    }
                    break;
                case ColorSpace.Separation:
                case ColorSpace.DeviceN:
                    if (TryPopDouble(out g))
                    {
                        // With a cached type 0 or 2 function, the tint becomes four CMYK outputs,
                        // converted as (1 - c)(1 - k) and so on, written here as c*(k-1)+1-k; c
                        // 0.2 with k 0.5 gives R 102. Without a function, the tint is inverted
                        // into gray: tint 1 gives black and 0 gives white.
                        if (_currentFunctionKey != null && _functionDic.ContainsKey(_currentFunctionKey))
                        {
                            var fun = _functionDic[_currentFunctionKey];
                            try
                            {
                                // The colour starts as opaque white, so this branch is always
                                // opaque. A function that throws leaves it white.
                                color = Color.FromArgb(255, 255, 255, 255);
                                switch (fun.Type)
                                {
                                    case 0:
                                    case 2:
                                        var d = new double[] { g };
                                        var desti = new double[4];
                                        fun.calculate(d, 0, desti, 0);
                                        k = desti[3];
                                        y = desti[2];
                                        m = desti[1];
                                        c = desti[0];
                                        color.R = (byte)((c * (k - 1) + 1 - k) * 255);
                                        color.G = (byte)((m * (k - 1) + 1 - k) * 255);
                                        color.B = (byte)((y * (k - 1) + 1 - k) * 255);
                                        break;
                                    default:
                                        color.R = color.G = color.B = (byte)((1.0 - g) * 255);
                                        break;
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                        else
                        {
                            color.R = color.G = color.B = (byte)((1.0 - g) * 255);
                        }
                    }
                    break;
                // In a Pattern space the operand is a pattern name, which is queued for the next
                // fill. The returned brush is black with the given alpha.
                case ColorSpace.Pattern:
                    // set pattern
                    if (_stack.Count > 0)
                        _patterns.Push(_stack.Pop().ToString());
                    break;
            }
            return new SolidColorBrush(color);
        }

        private void FillPattern(string key, Action<Brush> pathFill = null)
        {
            // Looks up the name in /Pattern resources. Type 1 tiling patterns run their content
            // through AddTilingPatterns; type 2 shading patterns pass a brush to the callback.
            // Unknown names or types draw nothing.
            var dicPatterns = _page.PdfObject.GetResource("/Pattern");
            object p;
            if (dicPatterns != null && dicPatterns.TryGetValue(key, out p))
            {
                if (p is PdfObject)
                {
                    var px = p as PdfObject;
                    double patternType;
                    var tem1 = px.GetValue("/PatternType");
                    if (tem1 != null && Util.TryParseDouble(tem1, out patternType))
                    {
                        switch ((int)patternType)
                        {
                            case 1:
                                AddTilingPatterns(px);
                                break;
                            case 2:
                                AddShadingPatterns(px, pathFill);
                                break;
                        }
                    }
                }
            }
        }

        private void AddInset(PdfObject xObject, Dictionary<string, object> annot = null)
        {
            // Runs a form XObject or appearance stream in its own saved state. It applies the
            // object's /Matrix, clips to its /BBox, points resource lookups at the object, and
            // picks how to interpret the stream from the annotation kind.
            SaveGraphicsState();
            var type = xObject.GetValue("/TilingType");
            double tilingType;
            if (type != null && Util.TryParseDouble(type, out tilingType))
            {
                switch ((int)tilingType)
                {
                    // /TilingType 3 replaces the current transform with the identity before
                    // /Matrix is combined in.
                    case 3: _gState.Matrix = Matrix.Identity; break;
                }
            }
            var matrix = xObject.GetValue("/Matrix") as List<object>;
            if (matrix != null)
            {
                _gState.Matrix = Util.AppendMatrix(new Matrix(Util.ParseDouble(matrix[0]), Util.ParseDouble(matrix[1]),
                    Util.ParseDouble(matrix[2]), Util.ParseDouble(matrix[3]),
                    Util.ParseDouble(matrix[4]), Util.ParseDouble(matrix[5])), _gState.Matrix);
            }
            // The BBox becomes a clipping path. The point list is cleared straight after, so the
            // rectangle does not become part of the object's own drawing.
            var bbox = xObject.GetValue("/BBox") as List<object>;
            if (bbox != null)
            {
                double left = Util.ParseDouble(bbox[0]);
                double top = Util.ParseDouble(bbox[1]);
                double right = Util.ParseDouble(bbox[2]);
                double bottom = Util.ParseDouble(bbox[3]);
                if (annot != null)
                {
                    if (AnnotationHelper.IsWiget(annot))
                    {
                        // A widget appearance with a zero width or height in its box takes its
                        // size from the annotation rectangle.
                        if (right == 0 || bottom == 0)
                        {
                            var size = GetSize(annot);
                            right = size.Width;
                            bottom = size.Height;
                        }
                    }
                }
                _gState.Path.Add(new Point(left, top));
                _gState.Path.Add(new Point(left, bottom));
                _gState.Path.Add(new Point(right, bottom));
                _gState.Path.Add(new Point(right, top));
                _gState.Path.Add(new Point(left, top));
                _gState.Path.Add(new Point(left, top));

                _gState.SetClippingPath(FillRule.Nonzero);
                _gState.Path.Clear();
            }

            // Returns at once, with the state restored, when this object is already being run
            // higher up the call chain.
            if (!_runningXObjects.Add(xObject))
            {
                RestoreGraphicsState();
                return;
            }
            // Resource lookups go through _page.PdfObject, so for the duration it points at the
            // XObject, and the object records the previous holder in PageParentForXObject. Both
            // are put back afterwards.
            var tmp = _page.PdfObject;
            var preParent = xObject.PageParentForXObject;
            _page.PdfObject = xObject;
            xObject.PageParentForXObject = tmp;
            try
            {
                // The whole stream runs in one go with no time-out, on the same operand stack and
                // states as the page.
                byte[] data = PdfPage.GetContentData(xObject);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(data))
                    using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms, Encoding.Default))
                    {
                        if (annot == null)
                        {
                            RunLoop(br, TimeSpan.Zero);
                        }
                        else if (AnnotationHelper.IsWiget(annot) && AnnotationHelper.GetFieldType(annot) != "/Sig")
                        {
                            InitialAcroForm(br, annot);
                        }
                        else if (AnnotationHelper.IsHighLight(annot))
                        {
                            AddHightlightStickyNote(br, annot);
                        }
                        else if (AnnotationHelper.IsText(annot))
                        {
                            AddTextStickyNote(br, annot);
                        }
                        else
                        {
                            RunLoop(br, TimeSpan.Zero);
                        }
                    }
            }
            finally
            {
                _runningXObjects.Remove(xObject);
            }

            _page.PdfObject = tmp;
            xObject.PageParentForXObject = preParent;
            RestoreGraphicsState();
        }

        private void AddShadingPatterns(PdfObject xObject, Action<Brush> fill = null)
        {
            // The shading dictionary is either nested under /Shading or is the object's own
            // content.
            var shaderDic = xObject.GetDictionary("/Shading");
            if (shaderDic == null)
                shaderDic = xObject.Content as Dictionary<string, object>;
            if (shaderDic != null)
            {
                try
                {
                    var shader = PdfShader.GetShader(shaderDic);
                    // With a fill callback only axial (type 2) brushes are used. Without one, only
                    // type 3 shadings produce an element, covering the page content rectangle. A
                    // PdfParserException draws nothing.
                    if (fill != null)
                    {
                        if (shader is ShaderType2)
                        {
                            fill((shader as ShaderType2).GetBrush());
                        }
                    }
                    else
                    {
                        if (shader is ShaderType3)
                        {
                            var img = (shader as ShaderType3).GetShaderFill(_page.PageContentRectangle);
                            if (img != null)
                            {
                                _gState.Canvas.Children.Add(img);
                            }
                        }
                    }
                }
                catch (PdfParserException)
                {
                    // do nothing
                }
            }
        }

        private void AddTilingPatterns(PdfObject xObject)
        {
            // Runs a tiling pattern's cell stream in its own saved state. For tiling types 1 and 2
            // it first clips to the path being filled and clears that path.
            SaveGraphicsState();
            double tilingType = 0;
            var type = xObject.GetValue("/TilingType");
            if (type != null && Util.TryParseDouble(type, out tilingType))
            {
                switch ((int)tilingType)
                {
                    case 1:
                    case 2:
                        if (_gState.Path.Count != 0)
                        {
                            _gState.SetClippingPath(FillRule.Nonzero);
                            _gState.Path.Clear();
                        }
                        break;
                }
            }
            var matrix = xObject.GetValue("/Matrix") as List<object>;
            if (matrix != null)
            {
                // The pattern matrix replaces the current transform instead of being combined with
                // it.
                _gState.Matrix = new Matrix(Util.ParseDouble(matrix[0]), Util.ParseDouble(matrix[1]),
                    Util.ParseDouble(matrix[2]), Util.ParseDouble(matrix[3]),
                    Util.ParseDouble(matrix[4]), Util.ParseDouble(matrix[5]));
            }
            // Same recursion guard and resource swap as AddInset.
            if (!_runningXObjects.Add(xObject))
            {
                RestoreGraphicsState();
                return;
            }
            var tmp = _page.PdfObject;
            var preParent = xObject.PageParentForXObject;
            _page.PdfObject = xObject;
            xObject.PageParentForXObject = tmp;
            try
            {
                byte[] data = PdfPage.GetContentData(xObject);
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(data))
                    using (System.IO.BinaryReader br = new System.IO.BinaryReader(ms, Encoding.Default))
                        RunLoop(br, TimeSpan.Zero, (tok) =>
                        {
                            // Before each Do runs, a child canvas carrying the current transform
                            // is inserted and becomes the drawing target, and the transform is
                            // reset to the identity so the canvas alone places the XObject. For
                            // tiling type 2 the canvas moves by its own M22: M22 50 takes 50 off
                            // OffsetY. Returning true lets Do itself run.
                            if (tok == "Do")
                            {
                                Canvas canvas = new Canvas();
                                _gState.ApplyTransforms(canvas);
                                _gState.Canvas.Children.Add(canvas);
                                _gState.Canvas = canvas;
                                var mt = canvas.RenderTransform as MatrixTransform;
                                var m = mt.Matrix;
                                mt.Matrix = new Matrix(m.M11, m.M12, m.M21, m.M22, m.OffsetX, m.OffsetY -  ((int)tilingType == 2 ? m.M22 : 0));
                                _gState.Matrix = Matrix.Identity;
                            }
                            return true;
                        });
            }
            finally
            {
                _runningXObjects.Remove(xObject);
            }

            _page.PdfObject = tmp;
            xObject.PageParentForXObject = preParent;
            RestoreGraphicsState();
        }

        private void InitialAcroForm(System.IO.BinaryReader br, Dictionary<string, object> annot)
        {
            // Builds the control for a widget from its field type and flags. It then runs the
            // appearance stream with text operators intercepted, so the field text is collected
            // instead of drawn.
            var fieldType = AnnotationHelper.GetFieldType(annot);
            var fieldName = AnnotationHelper.GetFieldFullName(annot);
            var parent = AnnotationHelper.GetParent(annot);
            var Ff = AnnotationHelper.GetFf(annot);            
            
            switch (fieldType)
            {
                case "/Tx":
                    #region textbox
                    string renderString = "";
                    double tfs = 0d;
                    PdfObject ofont = null;
                    // Tj strings are decoded with the current text state and appended. Tf takes
                    // the size and font and is not executed. Returning false suppresses drawing,
                    // while other operators run normally. For TJ the popped value is an array
                    // rather than bytes, so nothing is appended, but the array is still removed.
                    RunLoop(br, TimeSpan.Zero, (tok) =>
                    {                        
                        switch (tok)
                        {
                            case "TJ":
                            case "Tj":
                                {
                                    var bs = _stack.Pop() as byte[];
                                    if (bs != null)
                                    {
                                        renderString += _tState.GetString(bs);
                                    }
                                    return false;
                                }
                            case "Tf":
                                tfs = PopDouble();
                                string w = _stack.Pop().ToString();
                                _tState.FontObject = _page.GetFont(w);
                                return false;
                        }
                        return true;
                    });

                    // Flag position 14 selects a password box, and the text collected from the
                    // appearance becomes its password.
                    if (IsPasswordBox(Ff))
                    {
                        var passwordBox = ShowFormPasswordBox(annot);
                        SetAppearnce(passwordBox, annot);
                        passwordBox.Password = renderString;
                        Panel.SetZIndex(passwordBox, 1);
                        passwordBox.BorderThickness = new Thickness(0);
                        passwordBox.MinHeight = 0;
                        passwordBox.MinWidth = 0;
                        SetControlPasswordBoxTemplate(passwordBox);
                    }
                    else
                    {
                        var tb = ShowFormTextBox(annot, ofont);
                        SetAppearnce(tb, annot);
                        tb.Text = renderString;
                        // A positive Tf size from the appearance stream overrides any size set
                        // from /DA.
                        if (tfs > 0d)
                        {
                            tb.FontSize = tfs;
                        }
                        Panel.SetZIndex(tb, 1);
                        tb.BorderThickness = new Thickness(0);
                        // Flag position 1 makes the text box read-only.
                        tb.IsReadOnly = IsReadOnly(Ff);
                    }
                    #endregion
                    break;
                case "/Ch":
                    #region ComboBox and ListBox
                    var combo = ShowFormChoice(annot);
                    int selectedIndex = -1;
                    // /I holds the selected indices, and only the first is used. Without it, /V is
                    // matched against the item text; no match leaves the selection at -1.
                    if (annot.ContainsKey("/I"))
                    {
                        var indexes = annot["/I"] as List<object>;
                        if (indexes != null)
                        {
                            selectedIndex = Convert.ToInt32(indexes[0].ToString());
                        }
                    }
                    if (annot.ContainsKey("/V") && selectedIndex == -1)
                    {
                        var V = annot["/V"] as byte[];
                        if (V != null)
                        {
                            var ch = GetStringRemoveUnicodeHead(V);
                            selectedIndex = (combo as Selector).Items.IndexOf(ch);
                        }
                    }
                    (combo as Selector).SelectedIndex = selectedIndex;
                    combo.Padding = new Thickness(0, 0, 0, 0);
                    SetAppearnce(combo, annot);
                    Panel.SetZIndex(combo, 1);
                    combo.BorderThickness = new Thickness(0);
                    string chRenderString = "";
                    // Text is suppressed here. Fill operators are suppressed for list boxes but
                    // still run for combo boxes.
                    RunLoop(br, TimeSpan.Zero, (tok) =>
                    {
                        switch (tok)
                        {
                            case "TJ":
                            case "Tj":
                                {
                                    var bs = _stack.Pop() as byte[];
                                    if (bs != null)
                                    {
                                        chRenderString += _tState.GetString(bs);
                                    }
                                    return false;
                                }
                            case "F":
                            case "f":
                                return !(combo is ListBox);
                        }
                        return true;
                    });
                    #endregion
                    break;
                case "/Btn":
                    #region button radio checkbox
                    // Flag positions 17 and 16 choose push button (17), radio button (16 without
                    // 17) or check box (neither).
                    if (IsButton(Ff))
                    {
                        var btn = ShowFormButton<Button>(annot);
                        // The /MK /CA entry supplies the push button caption.
                        SetAppearnce(btn, annot, (tok, mkChild) =>
                        {
                            if (tok == "/CA")
                            {
                                btn.Content = PdfEncoding.GetString(mkChild as byte[]);
                            }
                        });
                        SetControlButtonTemplate(btn);
                    }
                    else if (IsCheckBox(Ff))
                    {
                        var ckbox = ShowFormButton<CheckBox>(annot, buttonbase =>
                        {
                            AlignAtCenter(buttonbase, 12);
                        });
                        SetAppearnce(ckbox, annot);
                        // Any /AS state other than /Off counts as checked; no /AS means unchecked.
                        if (annot.ContainsKey("/AS"))
                        {
                            ckbox.IsChecked = annot["/AS"].ToString() == "/Off" ? false : true;
                        }
                        else
                        {
                            ckbox.IsChecked = false;
                        }
                        SetControlCheckBoxTemplate(ckbox);
                    }
                    else if (IsRadioButton(Ff))
                    {
                        var radioBox = ShowFormButton<RadioButton>(annot, buttonbase =>
                        {
                            AlignAtCenter(buttonbase, 20);
                        });
                        SetAppearnce(radioBox, annot, null, null, new SolidColorBrush(Colors.White), new SolidColorBrush(Colors.Black));
                        // Grouping by the full field name makes the buttons of one field mutually
                        // exclusive.
                        radioBox.GroupName = fieldName;
                        if (annot.ContainsKey("/AS"))
                        {
                            radioBox.IsChecked = annot["/AS"].ToString() == "/Off" ? false : true;
                        }
                        else
                        {
                            radioBox.IsChecked = false;
                        }
                        SetControlRadioButtonTemplate(radioBox);
                    }

                    string btnRenderString = "";
                    // The appearance stream still runs so its graphics are drawn, but its text is
                    // only collected.
                    RunLoop(br, TimeSpan.Zero, (tok) =>
                    {
                        switch (tok)
                        {
                            case "TJ":
                            case "Tj":
                                {
                                    var bs = _stack.Pop() as byte[];
                                    if (bs != null)
                                    {
                                        btnRenderString += _tState.GetString(bs);
                                    }
                                    return false;
                                }
                        }
                        return true;
                    });

                    #endregion
                    break;
            }

        }

        /// <summary>
        /// Set form appearance according the form annotation form value, border color, background color , font color are set here.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="annot"></param>
        /// <param name="mkCallback"></param>
        /// <param name="borderBrush"></param>
        /// <param name="backgroundBrush"></param>
        /// <param name="foregroundBrush"></param>
        private void SetAppearnce(Control control, Dictionary<string, object> annot,
            Action<string, object> mkCallback = null,
            SolidColorBrush borderBrush = null, SolidColorBrush backgroundBrush = null, SolidColorBrush foregroundBrush = null)
        {
            object mkObj = null;

            #region set backgroundBrush
            if (backgroundBrush == null)
            {
                backgroundBrush = new SolidColorBrush(Colors.Transparent);
            }
            #endregion

            #region set foregroundBrush
            if (foregroundBrush == null)
            {
                foregroundBrush = new SolidColorBrush(Colors.Black);
            }
            #endregion

            #region set MK
            // /MK entries other than the border and background colours go to the callback; /BC and
            // /BG are not applied here.
            if (annot.TryGetValue("/MK", out mkObj))
            {
                var mkDic = mkObj as Dictionary<string, object>;
                foreach (var kvp in mkDic)
                {
                    if (kvp.Key != "/BC" && kvp.Key != "/BG" && mkCallback != null)
                    {
                        mkCallback(kvp.Key, kvp.Value);
                    }
                }
            }
            #endregion

            #region set DA
            object dac;
            byte[] dab = null;
            // /DA comes from the annotation or, if it has none, from its parent field.
            if (annot.TryGetValue("/DA", out dac))
            {
                dab = dac as byte[];
            }
            else
            {
                var p = AnnotationHelper.GetParent(annot);
                if (p != null)
                {
                    dab = p.GetValue("/DA") as byte[];
                }
            }
            if (dab != null)
            {
                // Slashes are removed and the string is split on spaces; each operator then reads
                // its operands backwards. "/F1 12 Tf 0 0 1 rg" sets family F1, size 12 and blue
                // text. "0 Tf", auto size, leaves the font size unchanged.
                string sdab = Encoding.Default.GetString(dab, 0, dab.Length).Replace("/", "");
                string[] datc = sdab.Split(' ');
                FontFamily ff = null;
                double realFontSize = 0;
                var realForegroundBrush = Colors.Black;
                for (int i = 0; i < datc.Length; i++)
                {
                    if (datc[i] == "Tf")
                    {
                        ff = new FontFamily(datc[i - 2]);
                        realFontSize = double.Parse(datc[i - 1], CultureInfo.InvariantCulture);
                    }
                    else if (datc[i] == "rg")
                    {
                        double r = double.Parse(datc[i - 3], CultureInfo.InvariantCulture);
                        double g = double.Parse(datc[i - 2], CultureInfo.InvariantCulture);
                        double b = double.Parse(datc[i - 1], CultureInfo.InvariantCulture);
                        realForegroundBrush = Color.FromArgb(255, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
                        foregroundBrush = new SolidColorBrush(realForegroundBrush);
                    }
                }
                if (realFontSize > 0)
                {
                    control.FontSize = realFontSize;
                }
                control.Foreground = foregroundBrush;
                if (ff != null)
                {
                    control.FontFamily = ff;
                }
            }
            // The border brush is whatever the caller passed, null by default. The foreground is
            // the /DA colour or the default black.
            control.BorderBrush = borderBrush;
            control.Background = backgroundBrush;
            control.Foreground = foregroundBrush;
            #endregion
        }

        private void SetElementSize(FrameworkElement element, Dictionary<string, object> annot)
        {
            Size size = GetSize(annot);
            element.Width = size.Width;
            element.Height = size.Height;
        }

        private Point GetStartPoint(Dictionary<string, object> annot)
        {
            var rect = AnnotationHelper.GetRect(annot);
            return new Point(rect.X, rect.Y);
        }

        private Color GetColorbyCount(List<object> listObj)
        {
            // Converts an annotation colour array by its length: empty gives transparent, 1 entry
            // gray, 3 RGB, 4 CMYK via (1 - c)(1 - k) and so on; any other length gives white. [1 1
            // 0] is yellow.
            if (listObj.Count == 0)
            {
                return Colors.Transparent;
            }

            var arrayColors = new double[listObj.Count];
            for (int i = 0; i < arrayColors.Length; i++)
            {
                arrayColors[i] = double.Parse(listObj[i].ToString(), CultureInfo.InvariantCulture);
            }
            if (arrayColors.Length == 1)
            {
                return Color.FromArgb(255, (byte)(arrayColors[0] * 255), (byte)(arrayColors[0] * 255), (byte)(arrayColors[0] * 255));
            }
            else if (arrayColors.Length == 3)
            {
                return Color.FromArgb(255, (byte)(arrayColors[0] * 255), (byte)(arrayColors[1] * 255), (byte)(arrayColors[2] * 255));
            }
            else if (arrayColors.Length == 4)
            {
                double c = arrayColors[0];
                double m = arrayColors[1];
                double y = arrayColors[2];
                double k = arrayColors[3];
                byte r = (byte)((c * (k - 1) + 1 - k) * 255);
                byte g = (byte)((m * (k - 1) + 1 - k) * 255);
                byte b = (byte)((y * (k - 1) + 1 - k) * 255);
                return Color.FromArgb(255, r, g, b);
            }
            return Colors.White;
        }

        private string GetStringRemoveUnicodeHead(byte[] data)
        {
            // A string starting with bytes 254 255 is decoded as UTF-16 big-endian without those
            // two bytes. Every other string goes through PdfEncoding, including one that is only
            // two bytes long.
            if (data.Length > 2)
            {
                if (data[0] == 254 && data[1] == 255)
                {
                    byte[] newData = new byte[data.Length - 2];
                    Array.Copy(data, 2, newData, 0, newData.Length);
                    data = newData;
                    return Encoding.BigEndianUnicode.GetString(newData, 0, newData.Length);
                }
            }
            return PdfEncoding.GetString(data);
        }

        private void SetControlComboBoxTemplate(ComboBox comboBox)
        {
            ControlTemplate myControlTemplate = null;
            var xml = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' \r\n" +
         "         xmlns:System='clr-namespace:System;assembly=mscorlib' TargetType='ComboBox'>\r\n" +
            "        <Grid>\r\n" +
            "                            <Grid.Resources>\r\n" +
            "<Style x:Name='comboToggleStyle' TargetType='ToggleButton'>\r\n" +
            "                                    <Setter Property='Foreground' Value='#FF333333'/>\r\n" +
            "                                    <Setter Property='Background' Value='#FF1F3B53'/>\r\n" +
            "                                    <Setter Property='BorderBrush'>\r\n" +
            "                                        <Setter.Value>\r\n" +
            "                                            <LinearGradientBrush EndPoint='0.5,1' StartPoint='0.5,0'>\r\n" +
            "                                                <GradientStop Color='#FFA3AEB9' Offset='0'/>\r\n" +
            "                                                <GradientStop Color='#FF8399A9' Offset='0.375'/>\r\n" +
            "                                                <GradientStop Color='#FF718597' Offset='0.375'/>\r\n" +
            "                                                <GradientStop Color='#FF617584' Offset='1'/>\r\n" +
            "                                            </LinearGradientBrush>\r\n" +
            "                                        </Setter.Value>\r\n" +
            "                                    </Setter>\r\n" +
            "                                    <Setter Property='BorderThickness' Value='1'/>\r\n" +
            "                                    <Setter Property='Padding' Value='3'/>\r\n" +
            "                                    <Setter Property='Template'>\r\n" +
            "                                        <Setter.Value>\r\n" +
            "                                            <ControlTemplate TargetType='ToggleButton'>\r\n" +
            "                                                <Grid>\r\n" +
            "                                                    <VisualStateManager.VisualStateGroups>\r\n" +
            "                                                        <VisualStateGroup x:Name='CommonStates'>\r\n" +
            "                                                            <VisualState x:Name='Normal'/>\r\n" +
            "                                                            <VisualState x:Name='MouseOver'>\r\n" +
            "                                                                <Storyboard>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundOverlay'/>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#7FFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#CCFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                </Storyboard>\r\n" +
            "                                                            </VisualState>\r\n" +
            "                                                            <VisualState x:Name='Pressed'>\r\n" +
            "                                                                <Storyboard>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundOverlay2'/>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='Highlight'/>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#E5FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#BCFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#6BFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                </Storyboard>\r\n" +
            "                                                            </VisualState>\r\n" +
            "                                                            <VisualState x:Name='Disabled'/>\r\n" +
            "                                                        </VisualStateGroup>\r\n" +
            "                                                        <VisualStateGroup x:Name='CheckStates'>\r\n" +
            "                                                            <VisualState x:Name='Checked'>\r\n" +
            "                                                                <Storyboard>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='BackgroundOverlay3'/>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='Highlight'/>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='BackgroundGradient2'/>\r\n" +
            "                                                                    <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#E5FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#BCFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#6BFFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>\r\n" +
            "                                                                    <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Shape.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient2'/>\r\n" +
            "                                                                </Storyboard>\r\n" +
            "                                                            </VisualState>\r\n" +
            "                                                            <VisualState x:Name='Unchecked'/>\r\n" +
            "                                                        </VisualStateGroup>\r\n" +
            "                                                        <VisualStateGroup x:Name='FocusStates'>\r\n" +
            "                                                            <VisualState x:Name='Focused'>\r\n" +
            "                                                                <Storyboard>\r\n" +
            "                                                                    <ObjectAnimationUsingKeyFrames Duration='0' Storyboard.TargetProperty='Visibility' Storyboard.TargetName='FocusVisualElement'>\r\n" +
            "                                                                        <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                                                            <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                                                <Visibility>Visible</Visibility>\r\n" +
            "                                                                            </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                                        </DiscreteObjectKeyFrame>\r\n" +
            "                                                                    </ObjectAnimationUsingKeyFrames>\r\n" +
            "                                                                </Storyboard>\r\n" +
            "                                                            </VisualState>\r\n" +
            "                                                            <VisualState x:Name='Unfocused'/>\r\n" +
            "                                                        </VisualStateGroup>\r\n" +
            "                                                    </VisualStateManager.VisualStateGroups>\r\n" +
            "                                                    <Rectangle x:Name='Background' Fill='{TemplateBinding Background}' RadiusY='3' RadiusX='3' Stroke='{TemplateBinding BorderBrush}' StrokeThickness='{TemplateBinding BorderThickness}'/>\r\n" +
            "                                                    <Rectangle x:Name='BackgroundOverlay' Fill='#FF448DCA' Opacity='0' RadiusY='3' RadiusX='3' Stroke='#00000000' StrokeThickness='{TemplateBinding BorderThickness}'/>\r\n" +
            "                                                    <Rectangle x:Name='BackgroundOverlay2' Fill='#FF448DCA' Opacity='0' RadiusY='3' RadiusX='3' Stroke='#00000000' StrokeThickness='{TemplateBinding BorderThickness}'/>\r\n" +
            "                                                    <Rectangle x:Name='BackgroundGradient' Opacity='0' Margin='{TemplateBinding BorderThickness}' RadiusY='2' RadiusX='2' Stroke='#FFFFFFFF' StrokeThickness='1'>\r\n" +
            "                                                        <Rectangle.Fill>\r\n" +
            "                                                            <LinearGradientBrush EndPoint='.7,1' StartPoint='.7,0'>\r\n" +
            "                                                                <GradientStop Color='#FFFFFFFF' Offset='0'/>\r\n" +
            "                                                                <GradientStop Color='#F9FFFFFF' Offset='0.375'/>\r\n" +
            "                                                                <GradientStop Color='#E5FFFFFF' Offset='0.625'/>\r\n" +
            "                                                                <GradientStop Color='#C6FFFFFF' Offset='1'/>\r\n" +
            "                                                            </LinearGradientBrush>\r\n" +
            "                                                        </Rectangle.Fill>\r\n" +
            "                                                    </Rectangle>\r\n" +
            "                                                    <Rectangle x:Name='BackgroundOverlay3' Fill='#FF448DCA' Opacity='0' RadiusY='3' RadiusX='3' Stroke='#00000000' StrokeThickness='{TemplateBinding BorderThickness}'/>\r\n" +
            "                                                    <Rectangle x:Name='BackgroundGradient2' Margin='{TemplateBinding BorderThickness}' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FFFFFFFF' StrokeThickness='1'>\r\n" +
            "                                                        <Rectangle.Fill>\r\n" +
            "                                                            <LinearGradientBrush EndPoint='.7,1' StartPoint='.7,0'>\r\n" +
            "                                                                <GradientStop Color='#FFFFFFFF' Offset='0'/>\r\n" +
            "                                                                <GradientStop Color='#F9FFFFFF' Offset='0.375'/>\r\n" +
            "                                                                <GradientStop Color='#E5FFFFFF' Offset='0.625'/>\r\n" +
            "                                                                <GradientStop Color='#C6FFFFFF' Offset='1'/>\r\n" +
            "                                                            </LinearGradientBrush>\r\n" +
            "                                                        </Rectangle.Fill>\r\n" +
            "                                                    </Rectangle>\r\n" +
            "                                                    <Rectangle x:Name='Highlight' IsHitTestVisible='false' Margin='{TemplateBinding BorderThickness}' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FF6DBDD1' StrokeThickness='1'/>\r\n" +
            "                                                    <ContentPresenter x:Name='contentPresenter' ContentTemplate='{TemplateBinding ContentTemplate}' Content='{TemplateBinding Content}' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' Margin='{TemplateBinding Padding}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}'/>\r\n" +
            "                                                    <Rectangle x:Name='FocusVisualElement' IsHitTestVisible='false' Margin='1' RadiusY='3.5' RadiusX='3.5' Stroke='#FF6DBDD1' StrokeThickness='1' Visibility='Collapsed'/>\r\n" +
            "                                                </Grid>\r\n" +
            "                                            </ControlTemplate>\r\n" +
            "                                        </Setter.Value>\r\n" +
            "                                    </Setter>\r\n" +
            "                                </Style>\r\n" +
            "                                <ControlTemplate x:Key='ValidationToolTipTemplate'>\r\n" +
            "                                    <Grid x:Name='Root' Margin='5,0' Opacity='0' RenderTransformOrigin='0,0'>\r\n" +
            "                                        <Grid.RenderTransform>\r\n" +
            "                                            <TranslateTransform x:Name='xform' X='-25'/>\r\n" +
            "                                        </Grid.RenderTransform>\r\n" +
            "                                        <VisualStateManager.VisualStateGroups>\r\n" +
            "                                            <VisualStateGroup x:Name='OpenStates'>\r\n" +
            "                                                <VisualStateGroup.Transitions>\r\n" +
            "                                                    <VisualTransition GeneratedDuration='0'/>\r\n" +
            "                                                    <VisualTransition GeneratedDuration='0:0:0.2' To='Open'>\r\n" +
            "                                                        <Storyboard>\r\n" +
            "                                                            <DoubleAnimation Duration='0:0:0.2' To='0' Storyboard.TargetProperty='X' Storyboard.TargetName='xform'>\r\n" +
            "                                                                <DoubleAnimation.EasingFunction>\r\n" +
            "                                                                    <BackEase Amplitude='.3' EasingMode='EaseOut'/>\r\n" +
            "                                                                </DoubleAnimation.EasingFunction>\r\n" +
            "                                                            </DoubleAnimation>\r\n" +
            "                                                            <DoubleAnimation Duration='0:0:0.2' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='Root'/>\r\n" +
            "                                                        </Storyboard>\r\n" +
            "                                                    </VisualTransition>\r\n" +
            "                                                </VisualStateGroup.Transitions>\r\n" +
            "                                                <VisualState x:Name='Closed'>\r\n" +
            "                                                    <Storyboard>\r\n" +
            "                                                        <DoubleAnimation Duration='0' To='0' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='Root'/>\r\n" +
            "                                                    </Storyboard>\r\n" +
            "                                                </VisualState>\r\n" +
            "                                                <VisualState x:Name='Open'>\r\n" +
            "                                                    <Storyboard>\r\n" +
            "                                                        <DoubleAnimation Duration='0' To='0' Storyboard.TargetProperty='X' Storyboard.TargetName='xform'/>\r\n" +
            "                                                        <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='Root'/>\r\n" +
            "                                                    </Storyboard>\r\n" +
            "                                                </VisualState>\r\n" +
            "                                            </VisualStateGroup>\r\n" +
            "                                        </VisualStateManager.VisualStateGroups>\r\n" +
            "                                        <Border Background='#052A2E31' CornerRadius='5' Margin='4,4,-4,-4'/>\r\n" +
            "                                        <Border Background='#152A2E31' CornerRadius='4' Margin='3,3,-3,-3'/>\r\n" +
            "                                        <Border Background='#252A2E31' CornerRadius='3' Margin='2,2,-2,-2'/>\r\n" +
            "                                        <Border Background='#352A2E31' CornerRadius='2' Margin='1,1,-1,-1'/>\r\n" +
            "                                        <Border Background='#FFDC000C' CornerRadius='2'/>\r\n" +
            "                                        <Border CornerRadius='2'>\r\n" +
            "                                            <TextBlock Foreground='White' MaxWidth='250' Margin='8,4,8,4' TextWrapping='Wrap' Text='{Binding (Validation.Errors)[0].ErrorContent}' UseLayoutRounding='false'/>\r\n" +
            "                                        </Border>\r\n" +
            "                                    </Grid>\r\n" +
            "                                </ControlTemplate>                               \r\n" +
            "                            </Grid.Resources>\r\n" +
            "                            <VisualStateManager.VisualStateGroups>\r\n" +
            "                                <VisualStateGroup x:Name='CommonStates'>\r\n" +
            "                                    <VisualState x:Name='Normal'/>\r\n" +
            "                                    <VisualState x:Name='MouseOver'/>\r\n" +
            "                                    <VisualState x:Name='Disabled'>\r\n" +
            "                                        <Storyboard>\r\n" +
            "                                            <DoubleAnimation Duration='00:00:00' To='.55' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='DisabledVisualElement'/>\r\n" +
            "                                        </Storyboard>\r\n" +
            "                                    </VisualState>\r\n" +
            "                                </VisualStateGroup>\r\n" +
            "                                <VisualStateGroup x:Name='FocusStates'>\r\n" +
            "                                    <VisualState x:Name='Focused'>\r\n" +
            "                                        <Storyboard>\r\n" +
            "                                            <DoubleAnimation Duration='00:00:00' To='1' Storyboard.TargetProperty='(UIElement.Opacity)' Storyboard.TargetName='FocusVisualElement'/>\r\n" +
            "                                        </Storyboard>\r\n" +
            "                                    </VisualState>\r\n" +
            "                                    <VisualState x:Name='Unfocused'/>\r\n" +
            "                                    <VisualState x:Name='FocusedDropDown'>\r\n" +
            "                                        <Storyboard>\r\n" +
            "                                            <ObjectAnimationUsingKeyFrames Duration='00:00:00' Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='PopupBorder'>\r\n" +
            "                                                <DiscreteObjectKeyFrame KeyTime='00:00:00'>\r\n" +
            "                                                    <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                        <Visibility>Visible</Visibility>\r\n" +
            "                                                    </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                </DiscreteObjectKeyFrame>\r\n" +
            "                                            </ObjectAnimationUsingKeyFrames>\r\n" +
            "                                        </Storyboard>\r\n" +
            "                                    </VisualState>\r\n" +
            "                                </VisualStateGroup>\r\n" +
            "                                <VisualStateGroup x:Name='ValidationStates'>\r\n" +
            "                                    <VisualState x:Name='Valid'/>\r\n" +
            "                                    <VisualState x:Name='InvalidUnfocused'>\r\n" +
            "                                        <Storyboard>\r\n" +
            "                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='Visibility' Storyboard.TargetName='ValidationErrorElement'>\r\n" +
            "                                                <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                                    <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                        <Visibility>Visible</Visibility>\r\n" +
            "                                                    </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                </DiscreteObjectKeyFrame>\r\n" +
            "                                            </ObjectAnimationUsingKeyFrames>\r\n" +
            "                                        </Storyboard>\r\n" +
            "                                    </VisualState>\r\n" +
            "                                    <VisualState x:Name='InvalidFocused'>\r\n" +
            "                                        <Storyboard>\r\n" +
            "                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='Visibility' Storyboard.TargetName='ValidationErrorElement'>\r\n" +
            "                                                <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                                    <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                        <Visibility>Visible</Visibility>\r\n" +
            "                                                    </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                </DiscreteObjectKeyFrame>\r\n" +
            "                                            </ObjectAnimationUsingKeyFrames>\r\n" +
            "                                            <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='IsOpen' Storyboard.TargetName='validationTooltip'>\r\n" +
            "                                                <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                                    <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                 <System:Boolean>True</System:Boolean>\r\n" +
            "                                                    </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                </DiscreteObjectKeyFrame>\r\n" +
            "                                            </ObjectAnimationUsingKeyFrames>\r\n" +
            "                                        </Storyboard>\r\n" +
            "                                    </VisualState>\r\n" +
            "                                </VisualStateGroup>\r\n" +
            "                            </VisualStateManager.VisualStateGroups>\r\n" +
            "                            <Border x:Name='ContentPresenterBorder' Background='{TemplateBinding Background}'>\r\n" +
            "                                <Grid>\r\n" +
            "                                    <ToggleButton x:Name='DropDownToggle' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' Background='{TemplateBinding Background}' HorizontalAlignment='Stretch' HorizontalContentAlignment='Right' Margin='0' Style='{StaticResource comboToggleStyle}' VerticalAlignment='Stretch'>\r\n" +
            "                                       <Path x:Name='BtnArrow' Data='F1 M 301.14,-189.041L 311.57,-189.041L 306.355,-182.942L 301.14,-189.041 Z ' HorizontalAlignment='Right' Height='4' Margin='0,0,6,0' Stretch='Uniform' Width='8'>\r\n" +
            "                                            <Path.Fill>\r\n" +
            "                                                <SolidColorBrush x:Name='BtnArrowColor' Color='#FF333333'/>\r\n" +
            "                                            </Path.Fill>\r\n" +
            "                                        </Path>\r\n" +
            "                                    </ToggleButton>\r\n" +
            "                                    <ContentPresenter x:Name='ContentPresenter' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' Margin='{TemplateBinding Padding}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}'>\r\n" +
            "                                       <TextBlock Text=' '/>\r\n" +
            "                                    </ContentPresenter>\r\n" +
            "                                </Grid>\r\n" +
            "                            </Border>\r\n" +
            "                            <Rectangle x:Name='DisabledVisualElement' Fill='White' IsHitTestVisible='false' Opacity='0' RadiusY='3' RadiusX='3'/>\r\n" +
            "                            <Rectangle x:Name='FocusVisualElement' IsHitTestVisible='false' Margin='1' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FF6DBDD1' StrokeThickness='1'/>\r\n" +
            "                            <Border x:Name='ValidationErrorElement' BorderBrush='#FFDB000C' BorderThickness='1' CornerRadius='1' Visibility='Collapsed'>\r\n" +
            "                                <ToolTipService.ToolTip>\r\n" +
            "                                    <ToolTip x:Name='validationTooltip' DataContext='{Binding RelativeSource={RelativeSource TemplatedParent}}' Placement='Right' PlacementTarget='{Binding RelativeSource={RelativeSource TemplatedParent}}' Template='{StaticResource ValidationToolTipTemplate}'>\r\n" +
            "                                        <ToolTip.Triggers>\r\n" +
            "                                            <EventTrigger RoutedEvent='Canvas.Loaded'>\r\n" +
            "                                                <BeginStoryboard>\r\n" +
            "                                                    <Storyboard>\r\n" +
            "                                                        <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='IsHitTestVisible' Storyboard.TargetName='validationTooltip'>\r\n" +
            "                                                            <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                                                <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                           <System:Boolean>True</System:Boolean>\r\n" +
            "                                                                 </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                                            </DiscreteObjectKeyFrame>\r\n" +
            "                                                        </ObjectAnimationUsingKeyFrames>\r\n" +
            "                                                    </Storyboard>\r\n" +
            "                                                </BeginStoryboard>\r\n" +
            "                                            </EventTrigger>\r\n" +
            "                                        </ToolTip.Triggers>\r\n" +
            "                                    </ToolTip>\r\n" +
            "                                </ToolTipService.ToolTip>\r\n" +
            "                                <Grid Background='Transparent' HorizontalAlignment='Right' Height='12' Margin='1,-4,-4,0' VerticalAlignment='Top' Width='12'>\r\n" +
            "                                    <Path Data='M 1,0 L6,0 A 2,2 90 0 1 8,2 L8,7 z' Fill='#FFDC000C' Margin='1,3,0,0'/>\r\n" +
            "                                    <Path Data='M 0,0 L2,0 L 8,6 L8,8' Fill='#ffffff' Margin='1,3,0,0'/>\r\n" +
            "                                </Grid>\r\n" +
            "                            </Border>\r\n" +
            "                            <Popup x:Name='Popup'>\r\n" +
            "                                <Border x:Name='PopupBorder' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' CornerRadius='3' HorizontalAlignment='Stretch' Height='Auto'>\r\n" +
            "                                    <Border.Background>\r\n" +
            "                                        <LinearGradientBrush EndPoint='0.5,1' StartPoint='0.5,0'>\r\n" +
            "                                            <GradientStop Color='#FFFFFFFF' Offset='0'/>\r\n" +
            "                                            <GradientStop Color='#FFFEFEFE' Offset='1'/>\r\n" +
            "                                        </LinearGradientBrush>\r\n" +
            "                                    </Border.Background>\r\n" +
            "                                    <ScrollViewer x:Name='ScrollViewer' BorderThickness='0' Padding='1'>\r\n" +
            "                                        <ItemsPresenter/>\r\n" +
            "                                    </ScrollViewer>\r\n" +
            "                                </Border>\r\n" +
            "                            </Popup>\r\n" +
            "                        </Grid>\r\n" +
            "        </ControlTemplate>";
            // The template is parsed from markup text on every call. A null result leaves the
            // control's default template in place.
            myControlTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(xml);
            if (myControlTemplate != null)
            {
                comboBox.Template = myControlTemplate;
            }
        }

        private ItemsControl ShowFormChoice(Dictionary<string, object> annot)
        {
            object obj = null;
            // Flag position 18 selects a combo box. Otherwise, and also when /Ff is missing, a
            // list box is used.
            if (annot.TryGetValue("/Ff", out obj))
            {
                uint Ff = uint.Parse(obj.ToString());
                bool isCombobox = IsCombobox(Ff);
                if (isCombobox)
                {
                    return ShowFormComboBox(annot);
                }
                else
                {
                    return ShowFormListBox(annot);
                }
            }
            else
            {
                return ShowFormListBox(annot);
            }
        }

        private ListBox ShowFormListBox(Dictionary<string, object> annot)
        {
            ListBox listBox = null;
            // Built once per annotation: the first call sizes it, puts it on the current canvas
            // and fills it from /Opt. Later calls return the stored control.
            if (_dicFormFieldControl[annot] == null)
            {
                listBox = new ListBox();
                SetElementSize(listBox, annot);
                InitElementTransform(annot, listBox);
                InitChProperty(annot, listBox);
                _dicFormFieldControl[annot] = listBox;
            }
            listBox = _dicFormFieldControl[annot] as ListBox;
            return listBox;
        }

        private ComboBox ShowFormComboBox(Dictionary<string, object> annot)
        {
            ComboBox combobox = null;
            if (_dicFormFieldControl[annot] == null)
            {
                combobox = new ComboBox();
                SetElementSize(combobox, annot);
                InitElementTransform(annot, combobox);
                InitChProperty(annot, combobox);
                _dicFormFieldControl[annot] = combobox;
            }
            combobox = _dicFormFieldControl[annot] as ComboBox;
            return combobox;
        }

        private void InitChProperty(Dictionary<string, object> annot, ItemsControl itemsControl)
        {
            // /Opt entries are either strings or [export display] pairs. For a pair, the second,
            // displayed string becomes the item.
            List<object> opt = annot["/Opt"] as List<object>;
            for (int i = 0; i < opt.Count; i++)
            {
                List<object> oi = opt[i] as List<object>;
                if (oi != null)
                {
                    if (oi.Count > 1)
                    {
                        byte[] vi = oi[1] as byte[];
                        string valueI = GetStringRemoveUnicodeHead(vi);
                        itemsControl.Items.Add(valueI);
                    }
                }
                else
                {
                    byte[] vi = opt[i] as byte[];
                    string valueI = GetStringRemoveUnicodeHead(vi);
                    itemsControl.Items.Add(valueI);
                }
            }
        }

        private bool IsCombobox(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 18);
        }

        private void SetControlPasswordBoxTemplate(PasswordBox passwordBox)
        {
            ControlTemplate myControlTemplate = null;
            var xml = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'\r\n" +
            "    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'\r\n" +
                    "    xmlns:System='clr-namespace:System;assembly=mscorlib' TargetType='{x:Type PasswordBox}'>\r\n" +
                    "                        <ControlTemplate.Resources>\r\n" +
                    "                            <SolidColorBrush x:Key='TextBox.Static.Border' Color='#FFABAdB3'/>\r\n" +
                    "                            <SolidColorBrush x:Key='TextBox.MouseOver.Border' Color='#FF7EB4EA'/>\r\n" +
                    "                            <SolidColorBrush x:Key='TextBox.Focus.Border' Color='#FF569DE5'/>\r\n" +
                    "                        </ControlTemplate.Resources>\r\n" +
                    "                        <Border x:Name='border' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' Background='{TemplateBinding Background}' SnapsToDevicePixels='True'>\r\n" +
                    "                            <ScrollViewer x:Name='PART_ContentHost' Focusable='false' HorizontalScrollBarVisibility='Hidden' VerticalScrollBarVisibility='Hidden'/>\r\n" +
                    "                        </Border>\r\n" +
                    "                        <ControlTemplate.Triggers>\r\n" +
                    "                            <Trigger Property='IsEnabled' Value='false'>\r\n" +
                    "                                <Setter Property='Opacity' TargetName='border' Value='0.56'/>\r\n" +
                    "                            </Trigger>\r\n" +
                    "                            <Trigger Property='IsMouseOver' Value='true'>\r\n" +
                    "                                <Setter Property='BorderBrush' TargetName='border' Value='{StaticResource TextBox.MouseOver.Border}'/>\r\n" +
                    "                            </Trigger>\r\n" +
                    "                            <Trigger Property='IsKeyboardFocused' Value='true'>\r\n" +
                    "                                <Setter Property='BorderBrush' TargetName='border' Value='{StaticResource TextBox.Focus.Border}'/>\r\n" +
                    "                            </Trigger>\r\n" +
                    "                        </ControlTemplate.Triggers>\r\n" +
                    "                    </ControlTemplate>";
            // The template is applied only when the markup loads successfully.
            myControlTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(xml);
            if (myControlTemplate != null)
            {
                passwordBox.Template = myControlTemplate;
            }
        }

        private TextBox ShowFormTextBox(Dictionary<string, object> annot, PdfObject fontObject = null)
        {
            TextBox tb = null;
            // Built once per annotation. /V provides the first text, which InitialAcroForm then
            // replaces with the text collected from the appearance stream.
            if (_dicFormFieldControl[annot] == null)
            {
                tb = _tState.GetTextBox(fontObject);
                SetElementSize(tb, annot);
                InitElementTransform(annot, tb);
                object obj = null;
                if (annot.TryGetValue("/V", out obj))
                {
                    byte[] strb = obj as byte[];
                    tb.Text = GetStringRemoveUnicodeHead(strb);
                }
                _dicFormFieldControl[annot] = tb;
            }
            tb = _dicFormFieldControl[annot] as TextBox;
            return tb;
        }

        private PasswordBox ShowFormPasswordBox(Dictionary<string, object> annot)
        {
            PasswordBox passwordBox = null;
            // Built once per annotation. Its starting password comes from /V decoded through
            // PdfEncoding, without the byte-order-mark handling used for text boxes.
            if (_dicFormFieldControl[annot] == null)
            {
                passwordBox = new PasswordBox();
                SetElementSize(passwordBox, annot);
                InitElementTransform(annot, passwordBox);
                object obj = null;
                if (annot.TryGetValue("/V", out obj))
                {
                    byte[] strb = obj as byte[];
                    passwordBox.Password = PdfEncoding.GetString(strb);
                }
                _dicFormFieldControl[annot] = passwordBox;
            }
            passwordBox = _dicFormFieldControl[annot] as PasswordBox;
            return passwordBox;
        }

        private bool IsReadOnly(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 1);
        }

        private bool IsPasswordBox(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 14);
        }

        private void SetControlButtonTemplate(Button button)
        {
            ControlTemplate myControlTemplate = null;
            var xml = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='Button'>\r\n" +
         "         <Grid>\r\n" +
                         "                            <VisualStateManager.VisualStateGroups>\r\n" +
                         "                                <VisualStateGroup x:Name='CommonStates'>\r\n" +
                         "                                    <VisualState x:Name='Normal'/>\r\n" +
                         "                                    <VisualState x:Name='MouseOver'>\r\n" +
                         "                                        <Storyboard>\r\n" +
                         "                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundAnimation'/>\r\n" +
                         "                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#F2FFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#CCFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#7FFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                        </Storyboard>\r\n" +
                         "                                    </VisualState>\r\n" +
                         "                                    <VisualState x:Name='Pressed'>\r\n" +
                         "                                        <Storyboard>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#FF6DBDD1' Storyboard.TargetProperty='(Border.Background).(SolidColorBrush.Color)' Storyboard.TargetName='Background'/>\r\n" +
                         "                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='BackgroundAnimation'/>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#D8FFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[0].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#C6FFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[1].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#8CFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[2].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                            <ColorAnimation Duration='0' To='#3FFFFFFF' Storyboard.TargetProperty='(Rectangle.Fill).(GradientBrush.GradientStops)[3].(GradientStop.Color)' Storyboard.TargetName='BackgroundGradient'/>\r\n" +
                         "                                        </Storyboard>\r\n" +
                         "                                    </VisualState>\r\n" +
                         "                                    <VisualState x:Name='Disabled'>\r\n" +
                         "                                        <Storyboard>\r\n" +
                         "                                            <DoubleAnimation Duration='0' To='.55' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='DisabledVisualElement'/>\r\n" +
                         "                                        </Storyboard>\r\n" +
                         "                                    </VisualState>\r\n" +
                         "                                </VisualStateGroup>\r\n" +
                         "                                <VisualStateGroup x:Name='FocusStates'>\r\n" +
                         "                                    <VisualState x:Name='Focused'>\r\n" +
                         "                                        <Storyboard>\r\n" +
                         "                                            <DoubleAnimation Duration='0' To='1' Storyboard.TargetProperty='Opacity' Storyboard.TargetName='FocusVisualElement'/>\r\n" +
                         "                                        </Storyboard>\r\n" +
                         "                                    </VisualState>\r\n" +
                         "                                    <VisualState x:Name='Unfocused'/>\r\n" +
                         "                                </VisualStateGroup>\r\n" +
                         "                            </VisualStateManager.VisualStateGroups>\r\n" +
                         "                            <Border x:Name='Background' BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' Background='{TemplateBinding Background}' CornerRadius='3'>\r\n" +
                         "                                <Grid Background='{TemplateBinding Background}' Margin='1'>\r\n" +
                         "                                    <Border x:Name='BackgroundAnimation' Background='#FF448DCA' Opacity='0'/>\r\n" +
                         "                                    <Rectangle x:Name='BackgroundGradient' Opacity='0'>\r\n" +
                         "                                        <Rectangle.Fill>\r\n" +
                         "                                            <LinearGradientBrush EndPoint='.7,1' StartPoint='.7,0'>\r\n" +
                         "                                                <GradientStop Color='#FFFFFFFF' Offset='0'/>\r\n" +
                         "                                                <GradientStop Color='#F9FFFFFF' Offset='0.375'/>\r\n" +
                         "                                                <GradientStop Color='#E5FFFFFF' Offset='0.625'/>\r\n" +
                         "                                                <GradientStop Color='#C6FFFFFF' Offset='1'/>\r\n" +
                         "                                            </LinearGradientBrush>\r\n" +
                         "                                        </Rectangle.Fill>\r\n" +
                         "                                    </Rectangle>\r\n" +
                         "                                </Grid>\r\n" +
                         "                            </Border>\r\n" +
                         "                            <ContentPresenter x:Name='contentPresenter' ContentTemplate='{TemplateBinding ContentTemplate}' Content='{TemplateBinding Content}' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' Margin='{TemplateBinding Padding}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}'/>\r\n" +
                         "                            <Rectangle x:Name='DisabledVisualElement' Fill='#FFFFFFFF' IsHitTestVisible='false' Opacity='0' RadiusY='3' RadiusX='3'/>\r\n" +
                         "                            <Rectangle x:Name='FocusVisualElement' IsHitTestVisible='false' Margin='1' Opacity='0' RadiusY='2' RadiusX='2' Stroke='#FF6DBDD1' StrokeThickness='1'/>\r\n" +
                         "                        </Grid>\r\n" +
                         "        </ControlTemplate>";
            // As with the other templates, a null load result keeps the default look.
            myControlTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(xml);
            if (myControlTemplate != null)
            {
                button.Template = myControlTemplate;
            }
        }

        private void SetControlCheckBoxTemplate(CheckBox checkBox)
        {
            ControlTemplate myControlTemplate = null;
            string xml = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='CheckBox'>\r\n" +
            "        <Grid>\r\n" +
            "                <VisualStateManager.VisualStateGroups>\r\n" +
            "                    <VisualStateGroup x:Name='CheckStates'>\r\n" +
            "                        <VisualState x:Name='Unchecked'>\r\n" +
            "                            <Storyboard>\r\n" +
            "                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>\r\n" +
            "                                    <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                        <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                            <Visibility>Collapsed</Visibility>\r\n" +
            "                                        </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                    </DiscreteObjectKeyFrame>\r\n" +
            "                                </ObjectAnimationUsingKeyFrames>\r\n" +
            "                            </Storyboard>\r\n" +
            "                        </VisualState>\r\n" +
            "                        <VisualState x:Name='Checked'>\r\n" +
            "                            <Storyboard>\r\n" +
            "                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>\r\n" +
            "                                    <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                        <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                            <Visibility>Visible</Visibility>\r\n" +
            "                                        </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                    </DiscreteObjectKeyFrame>\r\n" +
            "                                </ObjectAnimationUsingKeyFrames>\r\n" +
            "                            </Storyboard>\r\n" +
            "                        </VisualState>\r\n" +
            "                    </VisualStateGroup>\r\n" +
            "                </VisualStateManager.VisualStateGroups>\r\n" +
            "                <Grid HorizontalAlignment='Center'  VerticalAlignment='Center' Background='#00000000'>\r\n" +
            "                    <Border x:Name='CheckBackground' BorderBrush='Black'  Opacity='0' Background='{TemplateBinding Background}' HorizontalAlignment='Left' Height='12' IsHitTestVisible='False' VerticalAlignment='Center' Width='12'  />\r\n" +
            "                    <Path x:Name='CheckMark' Data='M0,119 L31,92 L119,185 L267,0 L300,24 L122,250 z' Fill='Black' HorizontalAlignment='Center' Height='12' Width='12' IsHitTestVisible='False' Stretch='Fill' StrokeThickness='1' StrokeLineJoin='Round' Visibility='Collapsed' VerticalAlignment='Center' />\r\n" +
            "                </Grid>\r\n" +
            "            </Grid>\r\n" +
            "        </ControlTemplate>";
            // The check mark is shown or hidden purely through the Checked and Unchecked visual
            // states in the markup.
            myControlTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(xml);
            if (myControlTemplate != null)
            {
                checkBox.Template = myControlTemplate;
            }
        }

        private void SetControlRadioButtonTemplate(RadioButton radioButton)
        {
            ControlTemplate myControlTemplate = null;
            string xml = "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='RadioButton'>\r\n" +
            "            <Grid>\r\n" +
            "                <VisualStateManager.VisualStateGroups>\r\n" +
            "                    <VisualStateGroup x:Name='CheckStates'>\r\n" +
            "                        <VisualState x:Name='Checked'>\r\n" +
            "                            <Storyboard>\r\n" +
            "                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>\r\n" +
            "                                    <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                        <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                            <Visibility>Visible</Visibility>\r\n" +
            "                                        </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                    </DiscreteObjectKeyFrame>\r\n" +
            "                                </ObjectAnimationUsingKeyFrames>\r\n" +
            "                            </Storyboard>\r\n" +
            "                        </VisualState>\r\n" +
            "                        <VisualState x:Name='Unchecked'>\r\n" +
            "                            <Storyboard>\r\n" +
            "                                <ObjectAnimationUsingKeyFrames Storyboard.TargetProperty='(UIElement.Visibility)' Storyboard.TargetName='CheckMark'>\r\n" +
            "                                    <DiscreteObjectKeyFrame KeyTime='0'>\r\n" +
            "                                        <DiscreteObjectKeyFrame.Value>\r\n" +
            "                                            <Visibility>Collapsed</Visibility>\r\n" +
            "                                        </DiscreteObjectKeyFrame.Value>\r\n" +
            "                                    </DiscreteObjectKeyFrame>\r\n" +
            "                                </ObjectAnimationUsingKeyFrames>\r\n" +
            "                            </Storyboard>\r\n" +
            "                        </VisualState>\r\n" +
            "                    </VisualStateGroup>\r\n" +
            "                </VisualStateManager.VisualStateGroups>\r\n" +
            "                <Grid Background='#00000000' HorizontalAlignment='Center' VerticalAlignment='Center'>\r\n" +
            "                    <Ellipse x:Name='EnabledCheckBackground' Fill='{TemplateBinding Background}' HorizontalAlignment='Center' Height='12' IsHitTestVisible='False' VerticalAlignment='Center' Width='12' Stroke='Black' StrokeThickness='1' />\r\n" +
            "                    <Ellipse x:Name='CheckMark'  Fill='{TemplateBinding Foreground}' HorizontalAlignment='Center' Height='8' IsHitTestVisible='False' Visibility='Collapsed' VerticalAlignment='Center' Width='8'/>\r\n" +
            "                </Grid>\r\n" +
            "            </Grid>\r\n" +
            "        </ControlTemplate>";
            // The inner ellipse uses the control's Foreground, which SetAppearnce sets, as the dot
            // colour.
            myControlTemplate = PlatformIndependent.C1LoadXaml<ControlTemplate>(xml);
            if (myControlTemplate != null)
            {
                radioButton.Template = myControlTemplate;
            }
        }

        private bool IsButton(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 17);
        }

        private bool IsRadioButton(uint Ff)
        {
            return AnnotationHelper.ParseFfCore(Ff, 16) && !AnnotationHelper.ParseFfCore(Ff, 17);
        }

        private bool IsCheckBox(uint Ff)
        {
            return !AnnotationHelper.ParseFfCore(Ff, 16) && !AnnotationHelper.ParseFfCore(Ff, 17);
        }

        private T ShowFormButton<T>(Dictionary<string, object> annot, Action<Control> onCreateControl = null) where T : ButtonBase, new()
        {
            T button = null;
            button = null;
            // Built once per annotation with the size of the annotation rectangle, a hand cursor
            // and no keyboard focus. The optional callback runs before the graphics transform is
            // applied. Later calls return the stored control; z-index 1 and a zero border are set
            // again on every call.
            if (_dicFormFieldControl[annot] == null)
            {
                button = new T();
                button.Cursor = Cursors.Hand;
                button.Focusable = false;
                SetElementSize(button, annot);
                if (onCreateControl != null)
                {
                    onCreateControl(button);
                }
                InitElementTransform(annot, button);
                _dicFormFieldControl[annot] = button;
            }
            button = _dicFormFieldControl[annot] as T;
            Panel.SetZIndex(button, 1);
            button.BorderThickness = new Thickness(0);
            return button;
        }

        private void AlignAtCenter(Control control, double squareSize)
        {
            // Scales the control's current transform so a square of squareSize fills its smaller
            // side. A 24 by 18 field with squareSize 12 gets scale 1.5.
            var matrix = (control.RenderTransform as MatrixTransform).Matrix;
            var scale = Math.Min(control.Width, control.Height) / squareSize;
            var matrixTemp = new Matrix(scale, 0, 0, scale, 0, 0);
            var newMatrix = Util.AppendMatrix(matrix, matrixTemp);
            control.RenderTransform = new MatrixTransform { Matrix = newMatrix };
        }

        private Size GetSize(Dictionary<string, object> annot)
        {
            var rect = AnnotationHelper.GetRect(annot);
            return new Size(rect.Width, rect.Height);
        }

        private void InitElementTransform(Dictionary<string, object> annot, FrameworkElement element)
        {
            // Tags the element with its annotation, gives it the current graphics transform and
            // adds it to the current canvas. AdjustWidgetTransform runs only after the transform
            // is in place.
            element.Tag = annot;
            _gState.ApplyTransforms(element);
            _gState.Canvas.Children.Add(element);
            AdjustWidgetTransform(element);
        }

        private void AdjustWidgetTransform(FrameworkElement element)
        {
            var mtx = element.RenderTransform as MatrixTransform;
            Matrix m = mtx.Matrix;
            element.RenderTransformOrigin = new Point(0.5, 0.5);
            // Shrinks both axes by 1.2 around the element centre and negates the vertical scale,
            // which cancels the y flip of the page transform so the element is not upside down.
            // M11 1 and M22 1 become 0.833 and -0.833.
            mtx.Matrix = new Matrix(m.M11 / 1.2, m.M12, m.M21, -m.M22 / 1.2, m.OffsetX, m.OffsetY);
            element.RenderTransform = mtx;
        }

        private Rect GetInnerRect(Point startPoint, double[] quadPointsGroup)
        {
            Point[] points = new Point[4];
            // The four quad corners are made relative to the annotation origin, and their bounding
            // rectangle is returned. Corners from x 110 to 150 with origin x 100 give X 10 and
            // width 40.
            points[0] = new Point(quadPointsGroup[0] - startPoint.X, quadPointsGroup[1] - startPoint.Y);    //left_bottom
            points[1] = new Point(quadPointsGroup[2] - startPoint.X, quadPointsGroup[3] - startPoint.Y);    //right_bottom
            points[2] = new Point(quadPointsGroup[4] - startPoint.X, quadPointsGroup[5] - startPoint.Y);    //right_top
            points[3] = new Point(quadPointsGroup[6] - startPoint.X, quadPointsGroup[7] - startPoint.Y);    //left_top
            return _gState.GetPointsRect(points.ToList());
        }

        /// <summary>
        /// Add Txt sticky notes
        /// </summary>
        /// <param name="br"></param>
        /// <param name="annot"></param>
        private void AddTextStickyNote(System.IO.BinaryReader br, Dictionary<string, object> annot)
        {
            // Removes the clip of the current canvas and draws the appearance into a new child
            // canvas. That canvas is wrapped in a TextAnnotation anchored at the rectangle's
            // lower-left corner, and the note is stored so later loads skip it.
            _gState.Canvas.Clip = null;
            var stic = new Canvas();
            _gState.Canvas.Children.Add(stic);
            _gState.Canvas = stic;
            RunLoop(br, TimeSpan.Zero);
            var rect = AnnotationHelper.GetRect(annot);
            var orgposition = new Point(rect.X, rect.Y);
            var textAnnotation = new TextAnnotation(stic, annot, orgposition, this);
            textAnnotation.CreateStickyNode(stic, true);
            _pageAnnotationDictionary[annot] = textAnnotation;
        }

        /// <summary>
        /// Add HightLight sticky notes
        /// </summary>
        /// <param name="br"></param>
        /// <param name="annot"></param>
        private void AddHightlightStickyNote(System.IO.BinaryReader br, Dictionary<string, object> annot)
        {
            // /QuadPoints entries are expected to be strings, eight per quad.
            var quad = (from item in (annot["/QuadPoints"] as List<object>)
                        select item).Cast<string>().ToList();

            var orgposition = GetStartPoint(annot);
            Rectangle r = null;
            Point maxPoint = new Point();
            for (int i = 0; i < quad.Count; i = i + 8)
            {
                double[] points = new double[8];
                for (int j = 0; j < 8; j++)
                {
                    points[j] = double.Parse(quad[i + j], CultureInfo.InvariantCulture);
                }
                // Each quad becomes a half-transparent rectangle in the /C colour. Without /C the
                // rectangle has no fill and shows nothing.
                var rectinner = GetInnerRect(orgposition, points);
                r = new Rectangle();
                r.RenderTransform = new MatrixTransform() { Matrix = new Matrix(1, 0, 0, 1, rectinner.X, rectinner.Y) };
                r.Width = rectinner.Width;
                r.Height = rectinner.Height;
                object dicColor = null;
                if (annot.TryGetValue("/C", out dicColor))
                {
                    var colors = GetColorbyCount(dicColor as List<object>);
                    r.Fill = new SolidColorBrush(colors);
                }
                r.Opacity = 0.5;
                InitElementTransform(annot, r);
                var mtx = r.RenderTransform as MatrixTransform;
                Matrix m = mtx.Matrix;
                // The anchor for the note is the rectangle with the largest OffsetY, and among
                // equal OffsetY values the smallest OffsetX.
                if (i == 0)
                {
                    maxPoint = new Point(m.OffsetX, m.OffsetY);
                }
                if (m.OffsetY > maxPoint.Y)
                {
                    maxPoint = new Point(m.OffsetX, m.OffsetY);
                }
                else if (m.OffsetY == maxPoint.Y && m.OffsetX < maxPoint.X)
                {
                    maxPoint = new Point(m.OffsetX, m.OffsetY);
                }
            }
            {
                var textAnnotation = new TextAnnotation(_gState.Canvas, annot, maxPoint, this);
                _pageAnnotationDictionary[annot] = textAnnotation;
            }
        }

        private void InvokeXObject()
        {
            // Looks the name up in the /XObject resources of the current holder, which is an
            // XObject while AddInset runs. Images are drawn, forms are interpreted through
            // AddInset, and other subtypes or unknown names are ignored.
            Dictionary<string, object> resources = _page.PdfObject.GetResource("/XObject");
            if (resources == null) return;
            if (_stack.Count < 1) return;
            PdfObject obj = null;
            string name = _stack.Pop() as string;
            object xObject;
            if (resources.TryGetValue(name, out xObject))
            {
                obj = xObject as PdfObject;
            }
            if (obj == null) return;
            if (Equals(obj.GetValue("/Subtype"), "/Image"))
            {
                AddImage(obj);
                return;
            }
            if (Equals(obj.GetValue("/Subtype"), "/Form"))
            {
                AddInset(obj);
                return;
            }
        }

        private void AddImage(PdfObject xObject)
        {
            FrameworkElement element = null;
            // Inline images may use the short keys /W and /H instead of /Width and /Height.
            int width = int.Parse(xObject.GetString("/Width") ?? xObject.GetString("/W"));
            int height = int.Parse(xObject.GetString("/Height") ?? xObject.GetString("/H"));
            // Images with width plus height over 16000, such as 10000 by 7000, take the
            // composition path, where no element is created up front.
            bool useComposition = width + height > 16000;
            if (!useComposition)
            {
                // An image mask (/ImageMask or /IM true) becomes a rectangle in the current fill
                // colour, with the image later used as its opacity mask.
                element = InitialImageElement(Equals(xObject.GetValue("/ImageMask") ?? xObject.GetValue("/IM"), "true"));
            }
            ImageSource bmp = xObject.ImageSource;
            RenderImage(element, bmp, xObject, width, height, useComposition);
        }

        private void RenderImage(FrameworkElement element, ImageSource bmp, PdfObject xObject, double width, double height, bool useComposition)
        {
            // Decodes the image when the object has no cached source. Only small images are cached
            // on the object: width plus height under 3000, such as 1000 by 1500. A failed decode
            // shows a placeholder image.
            if (bmp == null)
            {
                bmp = PdfImageDecoder.GetImage(_page.PdfObject.GetResource("/ColorSpace"), xObject);
                if (bmp == null)
                {
                    bmp = PdfImageDecoder.ImageNotAvailable;
                    if (useComposition)
                    {
                        element = InitialImageElement(Equals(xObject.GetValue("/ImageMask") ?? xObject.GetValue("/IM"), "true"));
                        _gState.Canvas.Children.Add(element);
                    }
                }
                else if ((width + height) < 3000)
                {
                    xObject.ImageSource = bmp;
                }
            }

            if (element is Rectangle)
            {
                (element as Rectangle).OpacityMask = new ImageBrush { ImageSource = bmp };
            }
            else if (element == null && bmp is ImageComposition)
            {
                // The composition's control is mapped onto the unit square by dividing by its size
                // and flipping it vertically. Adding M22 to OffsetY moves the origin to the edge
                // that the flip leaves on top.
                var ft = (bmp as ImageComposition).RenderControl as FrameworkElement;
                var m = new Matrix(_gState.Matrix.M11 / ft.Width, _gState.Matrix.M12, _gState.Matrix.M21, -(_gState.Matrix.M22 / ft.Height),
                    _gState.Matrix.OffsetX, _gState.Matrix.OffsetY + _gState.Matrix.M22);
                ft.RenderTransform = new MatrixTransform { Matrix = m };
                _gState.Canvas.Children.Add(ft);
            }
            else
            {
                (element as Image).Source = bmp;
            }

            // A /SMask or /Mask image replaces the element with a rectangle that is filled with
            // the image and masked by the mask.
            PdfObject maskObject = xObject.GetPdfObject("/SMask");
            if (maskObject != null)
            {
                var mask = GetBitmapImageMask(maskObject);
                element = SetImageMask(element, bmp, mask);
            }

            PdfObject mask2 = xObject.GetPdfObject("/Mask");
            if (mask2 != null)
            {
                var mask = PdfImageDecoder.GetImage(_page.PdfObject.GetResource("/ColorSpace"), mask2);
                element = SetImageMask(element, bmp, mask);
            }
            // Composition output was already added above, or through the placeholder branch.
            if (!useComposition) _gState.Canvas.Children.Add(element);
        }

        private FrameworkElement SetImageMask(FrameworkElement element, ImageSource bmp, ImageSource mask)
        {
            // Without a mask, the element is returned unchanged.
            if (mask != null)
            {
                element = InitialImageElement(true);
                if (bmp != null)
                {
                    (element as Rectangle).Fill = new ImageBrush { ImageSource = bmp };
                }
                element.OpacityMask = new ImageBrush { ImageSource = mask };
            }
            return element;
        }

        private FrameworkElement InitialImageElement(bool isImageMask)
        {
            FrameworkElement element;
            // Images are drawn as a 1 by 1 element. The (1, 0, 0, -1, 0, 1) matrix flips the unit
            // square so the image's top row lands at y 1, the top in PDF space. The current
            // transform then stretches that square to the image's placement.
            if (isImageMask)
            {
                element = new Rectangle() { Fill = _gState.Fill };
            }
            else
            {
                element = new Image() { Stretch = Stretch.Fill };
            }
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Top;
            element.Width = element.Height = 1d;

            var m = new Matrix(1, 0, 0, -1, 0, 1);
            element.RenderTransform = new MatrixTransform() { Matrix = m };
            _gState.ApplyTransforms(element);
            return element;
        }

        private FrameworkElement CreateImageElement(ImageSource src, bool isImageMask)
        {
            // The same unit-square construction as InitialImageElement, with the source or mask
            // set when the element is created.
            FrameworkElement element;
            if (isImageMask)
            {
                element = new Rectangle()
                {
                    OpacityMask = new ImageBrush { ImageSource = src },
                    Fill = _gState.Fill
                };
            }
            else
            {
                element = new Image()
                {
                    Stretch = Stretch.Fill,
                    Source = src
                };
            }
            element.HorizontalAlignment = HorizontalAlignment.Left;
            element.VerticalAlignment = VerticalAlignment.Top;
            element.Width = element.Height = 1d;

            var m = new Matrix(1, 0, 0, -1, 0, 1);
            element.RenderTransform = new MatrixTransform() { Matrix = m };
            _gState.ApplyTransforms(element);
            return element;
        }

        private int PopInt()
        {
            // Accepts a boxed int or any token whose text parses as an integer; "1.0" does not
            // parse and throws.
            object t = _stack.Pop();
            if (t is int) return (int)t;
            return int.Parse(t.ToString());
        }

        private double PopDouble()
        {
            object t = _stack.Pop();
            return Util.ParseDouble(t);
        }

        private bool TryPopDouble(out double d)
        {
            // Returns false without throwing on an empty stack. A non-numeric token is still
            // removed from the stack.
            d = 0;
            if (_stack.Count <= 0) return false;
            return Util.TryParseDouble(_stack.Pop(), out d);
        }

        private Point PopPoint()
        {
            // The operands are "x y", so y is popped first. The page offsets are added to both.
            double y = _page.YOffset + PopDouble();
            double x = _page.XOffset + PopDouble();
            return new Point(x, y);
        }

        private Matrix PopMatrix()
        {
            // "a b c d e f" is popped from f back to a, and the page offsets are added to the
            // translation. "1 0 0 1 50 60 cm" with zero offsets translates by (50, 60).
            double f = PopDouble();
            double e = PopDouble();
            double d = PopDouble();
            double c = PopDouble();
            double b = PopDouble();
            double a = PopDouble();

            Matrix m = new Matrix()
            {
                M11 = a,
                M12 = b,
                M21 = c,
                M22 = d,
                OffsetX = _page.XOffset + e,
                OffsetY = _page.YOffset + f
            };

            return m;
        }

        private ImageSource GetBitmapImageMask(PdfObject maskObject)
        {
            // Only soft masks with the image subtype are decoded; anything else gives no mask.
            if (maskObject == null)
                return null;
            if (!Equals(maskObject.GetValue("/Subtype"), "/Image"))
                return null;
            return PdfImageDecoder.GetImageMask(maskObject);
        }
    }
}
