using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml
{
    /// <summary>
    /// Simple text view for UWP TextBox
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextBoxTextView : TextViewBase, IDisposable
    {
        /// <summary>
        /// Text box instance that we bound
        /// </summary>
        private TextBox _textBox;
        /// <summary>
        /// Holds the content of the text being display inside TextBox
        /// </summary>
        private ScrollContentPresenter _textBoxContentPresenter;
        /// <summary>
        /// Inner scroll viewer with TextBox
        /// </summary>
        private ScrollViewer _textBoxScrollViewer;
        /// <summary>
        /// Adorner canvas
        /// </summary>
        private Canvas _adornerLayer;
        /// <summary>
        /// Hidden text block that have same properties with TextBox
        /// we can use this to calculate text widht and measure height for empyt text TextBox
        /// </summary>
        private TextBlock _measureTextBlock;
        /// <summary>
        /// Helper object for convert between TextBox position and ACP position
        /// </summary>
        private TextBoxPositionMapper _textBoxPosMapper;
        /// <summary>
        /// Dispose status indicator
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Intialize a TextBoxTextView instance.
        /// </summary>
        /// <param name="textBox">TextBox used in TIP service.</param>
        public TextBoxTextView(TextBox textBox)
        {
            _textBox = textBox;
            _textBoxPosMapper = new TextBoxPositionMapper(textBox);

            Intialize();
        }

        /// <summary>
        /// Initialize TextBox innner properties
        /// </summary>
        private void Intialize()
        {
            // Registers the TextBox with the base class; Dispose clears this collection.
            Specialities.Add(_textBox);

            _textBox.SelectionChanged += new RoutedEventHandler(OnInnerTextBoxSelectionChanged);
            _textBox.TextChanged += new TextChangedEventHandler(OnInnerTextBoxTextChanged);

            _measureTextBlock = new TextBlock();
            _measureTextBlock.SetBinding(TextBlock.FontFamilyProperty, new Binding() { Source = _textBox, Path = new PropertyPath("FontFamily")});
            _measureTextBlock.SetBinding(TextBlock.FontSizeProperty, new Binding() { Source = _textBox, Path = new PropertyPath("FontSize") });
            _measureTextBlock.SetBinding(TextBlock.FontStretchProperty, new Binding() { Source = _textBox, Path = new PropertyPath("FontStretch") });
            _measureTextBlock.SetBinding(TextBlock.FontStyleProperty, new Binding() { Source = _textBox, Path = new PropertyPath("FontStyle") });
            _measureTextBlock.SetBinding(TextBlock.FontWeightProperty, new Binding() { Source = _textBox, Path = new PropertyPath("FontWeight") });
            // A single character is enough to give the block a height of one line.
            _measureTextBlock.Text = "X";
        }

        #region Helper Method

        /// <summary>
        /// Found lazily and cached, since the template parts may not exist before the TextBox is
        /// loaded.
        /// </summary>
        private ScrollContentPresenter TextBoxContentPresenter
        {
            get
            {
                if(_textBoxContentPresenter == null)
                {
                    _textBoxContentPresenter = FindElement<ScrollContentPresenter>(_textBox);
                }

                return _textBoxContentPresenter;
            }
        }

        /// <summary>
        /// Found once and cached. Vertical scrolling is switched to Auto on first lookup.
        /// </summary>
        private ScrollViewer TextBoxScrollViewer
        {
            get
            {
                if(_textBoxScrollViewer == null)
                {
                    _textBoxScrollViewer = FindElement<ScrollViewer>(_textBox);
                    if (_textBoxScrollViewer != null)
                    {
                        _textBoxScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    }
                }

                return _textBoxScrollViewer;
            }
        }

        /// <summary>
        /// Depth-first search that returns the first element of type T, including the root itself,
        /// or null when none exists or the root is null.
        /// </summary>
        private T FindElement<T>(DependencyObject rootElemnet) where T:FrameworkElement
        {
            if (rootElemnet == null)
            {
                return default(T);
            }

            if(rootElemnet is T)
            {
                return rootElemnet as T;
            }

            int lgCount = VisualTreeHelper.GetChildrenCount(rootElemnet);
            for (int i = 0; i < lgCount; i++)
            {
                T p = FindElement<T>(VisualTreeHelper.GetChild(rootElemnet, i));
                if (p != null)
                {
                    return p;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Maps a rect from targetView into window content coordinates, then shifts it by the
        /// window's top-left so it is relative to the screen.
        /// </summary>
        private static Rect TransformToScreen(Rect rectangle, UIElement targetView)
        {
            var windowsBounds = Windows.UI.Xaml.Window.Current.Bounds;

            GeneralTransform transform = targetView.TransformToVisual(Windows.UI.Xaml.Window.Current.Content);
            rectangle = transform.TransformBounds(rectangle);

            var tr = new TranslateTransform()
            {
                X = windowsBounds.Left,
                Y = windowsBounds.Top
            };

            rectangle = tr.TransformBounds(rectangle);

            return rectangle;
        }

        /// <summary>
        /// Point version of the rect transform above, with the same window offset.
        /// </summary>
        private static Point TransformToScreen(Point point, UIElement targetView)
        {
            var windowsBounds = Windows.UI.Xaml.Window.Current.Bounds;

            GeneralTransform transform = targetView.TransformToVisual(Windows.UI.Xaml.Window.Current.Content);
            point = transform.TransformPoint(point);

            var tr = new TranslateTransform()
            {
                X = windowsBounds.Left,
                Y = windowsBounds.Top
            };

            point = tr.TransformPoint(point);

            return point;
        }

        /// <summary>
        /// Returns the bounds from the leading edge of start to the trailing edge of end, in the
        /// text box's own text coordinates. Positions at or past the text length are clamped to the
        /// last character's trailing edge, e.g. with Text "hello" (length 5), start 5 becomes index
        /// 4 with trailingEdge true, so the rect sits just after the "o".
        /// </summary>
        private Rect GetTextExtWithoutAnyTransform(int start, int end)
        {
            // With no text there is no character to ask for a rect, so a zero-width rect one line
            // high at the origin stands in.
            if(string.IsNullOrEmpty(_textBox.Text))
            {
                return GetEmptyTextHeight();
            }

            int textLg = _textBox.Text.Length;
            int newStart = start;
            int newEnd = end;
            bool startTrailingEdge = false;
            bool endTrailingEdge = false;
            if (start >= textLg)
            {
                newStart = textLg - 1;
                startTrailingEdge = true;
            }
            if(end >= textLg)
            {
                newEnd = textLg - 1;
                endTrailingEdge = true;
            }

            //Get the rect of the letter in start and end index what we need.
            Rect startRect = _textBox.GetRectFromCharacterIndex(newStart, startTrailingEdge);
            Rect endRect = _textBox.GetRectFromCharacterIndex(newEnd, endTrailingEdge);
            // Both rects take the height of one measured line, so the result always spans exactly
            // one line height whatever the font reports per character.
            Rect emptyHeight = GetEmptyTextHeight();
            startRect.Height = emptyHeight.Height;
            endRect.Height = emptyHeight.Height;

            // If start and end sit on different lines, this single rect spans from the start
            // line's top to the end line's bottom.
            Rect rect = new Rect(new Point(startRect.Left, startRect.Top), new Point(endRect.Right, endRect.Bottom));

            return rect;
        }

        #region Measurement

        /// <summary>
        /// Measures the hidden one-character TextBlock, which shares the TextBox font through
        /// bindings, to get one line's height even when the TextBox is empty.
        /// </summary>
        private Rect GetEmptyTextHeight()
        {
            _measureTextBlock.Measure(new Size(0, 0));
            _measureTextBlock.Arrange(new Rect(0, 0, 0, 0));

            double h = _measureTextBlock.ActualHeight;
            Rect rect = new Rect(0, 0, 0, h);
            return rect;
        }

        #endregion

        /// <summary>
        /// Get the rects of a text range, one rect for each line the range covers.
        /// </summary>
        /// <param name="start">Text start position.</param>
        /// <param name="end">Text end position.</param>
        /// <returns>Range infos, one for each line.</returns>
        private IEnumerable<TextBoxTextRangeInfo> GetMultiRangeTextExtWithoutAnyTransform(int start, int end)
        {
            if (string.IsNullOrEmpty(_textBox.Text))
            {
                return new TextBoxTextRangeInfo[] { new TextBoxTextRangeInfo() { Bounds = GetEmptyTextHeight() } };
            }

            int newStart = start;
            int newEnd = end;
            bool startTrailingEdge = false;
            bool endTrailingEdge = false;
            int textLg = _textBox.Text.Length;
            if (start >= textLg)
            {
                newStart = textLg - 1;
                startTrailingEdge = true;
            }
            if (end >= textLg)
            {
                newEnd = textLg - 1;
                endTrailingEdge = true;
            }

            Rect startRect = _textBox.GetRectFromCharacterIndex(newStart, startTrailingEdge);
            Rect endRect = _textBox.GetRectFromCharacterIndex(newEnd, endTrailingEdge);
            Rect emptyHeight = GetEmptyTextHeight();
            startRect.Height = emptyHeight.Height;
            endRect.Height = emptyHeight.Height;

            //Whole range is on a single line
            if (startRect.Y == endRect.Y)
            {
                Rect rect = new Rect(new Point(startRect.Left, startRect.Top), new Point(endRect.Right, endRect.Bottom));
                return new TextBoxTextRangeInfo[] { new TextBoxTextRangeInfo() { Bounds = rect, RangeStart = start, RangeEnd = end } };
            }

            var infos = new List<TextBoxTextRangeInfo>();
            Rect lineStartRect = startRect;
            int lineStart = start;
            int index = start;
            Rect currentRect = startRect;
            Rect previousRect = currentRect;
            // Detects a line break when a character's rect moves down compared with the previous
            // one. Index equal to the text length has no character of its own, so the trailing
            // edge of the last character stands in.
            while (++index <= end)
            {
                if (index == textLg)
                {
                    currentRect = _textBox.GetRectFromCharacterIndex(index - 1, true);
                }
                else
                {
                    currentRect = _textBox.GetRectFromCharacterIndex(index, false);
                }

                if (currentRect.Y > previousRect.Y)
                {
                    //A new line starts here, close the rect of the previous line
                    previousRect = _textBox.GetRectFromCharacterIndex(index - 1, true);
                    Rect lineRect = new Rect(new Point(lineStartRect.Left, lineStartRect.Top), new Point(previousRect.Right, previousRect.Bottom));
                    lineRect.Height = emptyHeight.Height;
                    // RangeEnd is the first index of the next line, so consecutive infos share
                    // their boundary index, e.g. lines 0..4 and 4..9.
                    infos.Add(new TextBoxTextRangeInfo() { Bounds = lineRect, RangeStart = lineStart, RangeEnd = index });
                    lineStartRect = currentRect;
                    lineStart = index;
                    previousRect = currentRect;
                }
                else
                {
                    previousRect = currentRect;
                }
            }

            // The last line runs from its first character to the end rect computed above, which
            // already handles an end past the text length.
            Rect lastRect = new Rect(new Point(lineStartRect.Left, lineStartRect.Top), new Point(endRect.Right, endRect.Bottom));
            lastRect.Height = emptyHeight.Height;
            infos.Add(new TextBoxTextRangeInfo() { Bounds = lastRect, RangeStart = lineStart, RangeEnd = end });
            return infos;
        }

        #endregion

        #region Inner Textbox event handle

        /// <summary>
        /// Leverage the event that TextBox's TextChanged to update talet text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInnerTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Leverage the event that TextBox's SelectionChanged to update talet selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnInnerTextBoxSelectionChanged(object sender, RoutedEventArgs e)
        {
            //If onle the selection start changes, this event is also fired by TextBox,
            //But now there is no way to get selection start in this handle.
            OnSelectionChanged(EventArgs.Empty);
        }

        #endregion

        #region IFrameworkTextView Members

        /// <summary>
        /// Initialize Adorner layer for that TextStore render composition effect.
        /// Call this method firstly in attached code.
        /// </summary>
        /// <param name="adorner">The adorner layer used to render composition effect from TSF service.</param>
        public void InitializeAdornerLayer(Canvas adorner)
        {
            if (_adornerLayer != null)
            {
                _adornerLayer.SizeChanged -= _adornerLayer_SizeChanged;
            }

            _adornerLayer = adorner;

            if (_adornerLayer != null)
            {
                _adornerLayer.SizeChanged += _adornerLayer_SizeChanged;
            }
        }

        /// <summary>
        /// Get rect from start and end position of text range.
        /// </summary>
        /// <param name="start">Text start position.</param>
        /// <param name="end">Text end position.</param>
        /// <returns>Rect object.</returns>
        private IEnumerable<TextBoxTextRangeInfo> GetTextExtWithTransformToControl(int start, int end)
        {
            IEnumerable<TextBoxTextRangeInfo> infos = GetMultiRangeTextExtWithoutAnyTransform(start, end);
            ScrollContentPresenter textBoxContentPresenter = TextBoxContentPresenter;
            foreach (TextBoxTextRangeInfo info in infos)
            {
                Rect textBounds = info.Bounds;
                //If there is a scroll layer in TextBox, the rect above is relative to viewport.
                if (textBoxContentPresenter != null)
                {
                    GeneralTransform transform = textBoxContentPresenter.TransformToVisual(_textBox);

                    textBounds = transform.TransformBounds(textBounds);
                }

                //Viewport coordinate system transform to Logical coordinate system
                textBounds = TransformFromLogicalViewToViewPort(textBounds);
                info.Bounds = textBounds;
            }

            return infos;
        }

        /// <summary>
        /// Transform rect coordinate system from logical coordinate to view port coordinate.
        /// </summary>
        /// <param name="rectangle">Rect in logical coordinate.</param>
        /// <returns></returns>
        private Rect TransformToControl(Rect rectangle)
        {
            ScrollContentPresenter textBoxContentPresenter = TextBoxContentPresenter;

            if (textBoxContentPresenter != null)
            {
                GeneralTransform transform = textBoxContentPresenter.TransformToVisual(_textBox);
                rectangle = transform.TransformBounds(rectangle);
            }

            return rectangle;
        }

        /// <summary>
        /// Transform rect coordinate system from logical coordinate to view port coordinate.
        /// </summary>
        /// <param name="rectangleLogical">Rect in logical coordinate.</param>
        /// <returns></returns>
        private Rect TransformFromLogicalViewToViewPort(Rect rectangleLogical)
        {
            Rect viewRect = rectangleLogical;
            ScrollViewer scrollviewer = TextBoxScrollViewer;
            if(scrollviewer != null)
            {
                var translate = new TranslateTransform() 
                {
                    X = -scrollviewer.HorizontalOffset,
                    Y = -scrollviewer.VerticalOffset
                };

                viewRect = translate.TransformBounds(viewRect);
            }

            return viewRect;
        }

        /// <summary>
        /// Clip center for the RectangleGeometry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _adornerLayer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _adornerLayer.Clip = new RectangleGeometry()
            {
                Rect = new Rect(0, 0, _adornerLayer.ActualWidth, _adornerLayer.ActualHeight),
            };
        }

        #endregion

        /// <summary>
        /// Using this transform if the current system have set scale in display system(for example it's 125% in Win8)
        /// Without doing this transform the text range in tablet is not correct of the TextBox length.
        /// </summary>
        /// <param name="bounds">Text range rect.</param>
        /// <returns>Transform Rect.</returns>
        private Rect TransformForDPIScale(Rect bounds)
        {
            ResolutionScale scale = DisplayProperties.ResolutionScale;
            double scaleRatio = 1;

            switch (scale)
            {
                case ResolutionScale.Scale100Percent:
                case ResolutionScale.Invalid:
                    //Don't need transform in this condition
                    return bounds;
                case ResolutionScale.Scale140Percent:
                    scaleRatio = 1.4;
                    break;
                case ResolutionScale.Scale180Percent:
                    scaleRatio = 1.8;
                    break;
                default:
                    return bounds;
            }

            var transform = new ScaleTransform();
            transform.ScaleX = scaleRatio;
            transform.ScaleY = scaleRatio;

            return transform.TransformBounds(bounds);
        }

        #region Position convert

        /// <summary>
        /// Because acp position include the "\r\n" for TextBox, here we do convert between
        /// TextBox real position and acp position.
        /// </summary>
        /// <param name="position">TextBox real position.</param>
        /// <returns>position in acp position system.</returns>
        private int TextBoxPositionToCharPosition(int position)
        {
            return _textBoxPosMapper.TextBoxPositionToCharPosition(position);
        }


        /// <summary>
        /// Because acp position include the "\r\n" for TextBox, here we do convert between
        /// TextBox real position and acp position.
        /// </summary>
        /// <param name="charPosition">position in acp position system.</param>
        /// <returns>TextBox real position.</returns>
        private int CharPositionToTextBoxPosition(int charPosition)
        {
            return _textBoxPosMapper.CharPositionToTextBoxPosition(charPosition);
        }

        #endregion

        #region IFrameworkTextView Members
        /// <summary>
        /// Converts acp positions to TextBox positions, then moves text coordinates through scroll
        /// offset, control, window and display scale to screen pixels. The order matters because
        /// each step expects the coordinate space the previous one produced.
        /// </summary>
        public override void GetTextExt(int start, int end, out NativeMethods.RECT rect, out bool clipped)
        {
            start = CharPositionToTextBoxPosition(start);
            end = CharPositionToTextBoxPosition(end);
            //get text in tablet coordiate system
            Rect textRect = GetTextExtWithoutAnyTransform(start, end);
            //convert tablet coordinate system to control view coordinate system
            textRect = TransformFromLogicalViewToViewPort(textRect);
            UIElement source = _textBox;

            // When the template has a content presenter, text rects are relative to it rather than
            // to the TextBox itself.
            if (TextBoxContentPresenter != null)
            {
                source = TextBoxContentPresenter;
            }

            //control view coordinate to screen coordinate system
            textRect = TransformToScreen(textRect, source);
            textRect = TransformForDPIScale(textRect);

            // Fractions are truncated toward zero by the int casts.
            rect = new NativeMethods.RECT();
            rect.left = (int)textRect.Left;
            rect.top = (int)textRect.Top;
            rect.right = (int)textRect.Right;
            rect.bottom = (int)textRect.Bottom;

            clipped = false;
        }

        /// <summary>
        /// Screen rect of the text area: origin of the presenter, or the TextBox without one, sized
        /// by the TextBox's actual size.
        /// </summary>
        public override void GetScreenExt(out NativeMethods.RECT rect)
        {
            Point point = new Point();

            UIElement source = _textBox;

            if (TextBoxContentPresenter != null)
            {
                source = TextBoxContentPresenter;
            }

            point = TransformToScreen(point, source);

            //To use actualwidth and actualheight, because textbox screen with isn't contain IME panel
            Rect textBoxScreenRect = new Rect(point, new Size(_textBox.ActualWidth, _textBox.ActualHeight));
            textBoxScreenRect = TransformForDPIScale(textBoxScreenRect);

            rect = new NativeMethods.RECT();
            rect.top = (int)textBoxScreenRect.Y;
            rect.left = (int)textBoxScreenRect.X;
            rect.bottom = (int)textBoxScreenRect.Bottom;
            rect.right = (int)textBoxScreenRect.Right;
        }

        /// <summary>
        /// Reads the TextBox text directly; assigning to this property has no effect.
        /// </summary>
        public override string Text
        {
            get
            {
                return _textBox.Text;
            }
            set {}
        }

        /// <summary>
        /// Positions arrive in acp form and are converted before touching the TextBox. selectionEnd
        /// must be at least selectionStart, since the difference is passed as a length.
        /// </summary>
        public override void InsertTextAtSelection(string str, int selectionStart, int selectionEnd)
        {
            selectionStart = CharPositionToTextBoxPosition(selectionStart);
            selectionEnd = CharPositionToTextBoxPosition(selectionEnd);

            //Select the text range for TextBox.Selection to replace it with str
            _textBox.Select(selectionStart, selectionEnd - selectionStart);
            _textBox.SelectedText = str;
            // The replaced text may add or remove newlines, so the cached newline positions are
            // dropped before the store is told to resync and reads positions again.
            _textBoxPosMapper.InvalidMapping();
            OnSynTextFromTextStore(EventArgs.Empty);

            //Move caret to the end of insert string
            _textBox.Select(selectionStart + str.Length, 0);
        }

        public override int SelectionStartACP
        {
            get
            {
                //Convert from TextBox selection start to acp selection start
                int start = TextBoxPositionToCharPosition(_textBox.SelectionStart);
                return start;
            }
        }

        public override int SelectionEndACP
        {
            get
            {
                //Convert from TextBox selection end to acp selection end
                int end = TextBoxPositionToCharPosition(_textBox.SelectionStart + _textBox.SelectionLength);
                return end;
            }
        }

        /// <summary>
        /// With an empty selection the caret is the selection start. Otherwise the caret can sit at
        /// either end, so its drawn position decides which end is reported.
        /// </summary>
        public override int GetCaretPos()
        {
            if (_textBox.SelectionLength == 0)
            {
                return SelectionStartACP;
            }

            //When _textBox has been forcused, in InsertTextAtSelection we will lost caret
            //info, So here have to calculate caret pos.
            if(TextBoxContentPresenter != null)
            {
                // The first Rectangle found under the content presenter is taken as the caret.
                Rectangle caret = FindElement<Rectangle>(TextBoxContentPresenter);
                if(caret != null)
                {
                    GeneralTransform transfrom = caret.TransformToVisual(TextBoxContentPresenter);
                    Point caretPos = new Point(0.0, 0.0);
                    caretPos = transfrom.TransformPoint(caretPos);

                    Rect selectionStartPos = GetTextExtWithoutAnyTransform(_textBox.SelectionStart, _textBox.SelectionStart);

                    // Only an exact match with the selection start rect counts as the caret being
                    // at the start; every other case reports the selection end.
                    if(Math.Abs(caretPos.X - selectionStartPos.X) < double.Epsilon
                        && Math.Abs(caretPos.Y - selectionStartPos.Y) < double.Epsilon)
                    {
                        return SelectionStartACP;
                    }
                }
            }

            return SelectionEndACP;
        }

        /// <summary>
        /// Inputs may come in either order; the smaller becomes the start and the difference the
        /// length.
        /// </summary>
        public override void Select(int selectionStart, int selectionEnd)
        {
            selectionStart = CharPositionToTextBoxPosition(selectionStart);
            selectionEnd = CharPositionToTextBoxPosition(selectionEnd);

            int selectionLength = Math.Abs(selectionStart - selectionEnd);
            selectionStart = Math.Min(selectionStart, selectionEnd);

            // Select is called only when start or length would actually change.
            if (_textBox.SelectionStart != selectionStart || _textBox.SelectionLength != selectionLength)
            {
                _textBox.Select(selectionStart, selectionLength);
            }
        }

        /// <summary>
        /// Redraws all composition decorations from scratch: every child of the adorner layer is
        /// removed first, so ranges from an earlier call never linger.
        /// </summary>
        public override void OnRenderCompositionAdorner(List<TextRange> ranges)
        {
            //TextStore doesn't init Adorner layer
            if (_adornerLayer == null)
            {
                return;
            }

            _adornerLayer.Children.Clear();

            foreach (TextRange range in ranges)
            {
                int rangStart = CharPositionToTextBoxPosition(range.start);
                int rangeEnd = CharPositionToTextBoxPosition(range.end);

                IEnumerable<TextBoxTextRangeInfo> infos = GetTextExtWithTransformToControl(rangStart, rangeEnd);

                //Used for draw adorner
                SolidColorBrush lineColor = _textBox.Foreground as SolidColorBrush ;
                // Lines fall back to black when the foreground is not a solid brush, since no
                // single colour can be read from other brushes.
                var solidLineColor = Colors.Black;
                if (lineColor != null)
                {
                    solidLineColor = lineColor.Color;
                }

                Color screenLineColor = range.DisplayAttr.GetLineColor(solidLineColor);
                //Create Pen Color
                lineColor = new SolidColorBrush(screenLineColor);


                var uiElements = new List<UIElement>();
                if(range.DisplayAttr.TextColor != NativeMethods.TF_DA_COLORTYPE.TF_CT_NONE ||
                    range.DisplayAttr.TextBGColor != NativeMethods.TF_DA_COLORTYPE.TF_CT_NONE)
                {
                    //Get Text Box background to create the highlight color
                    SolidColorBrush textboxBackground = _textBox.Background as SolidColorBrush;
                    // Highlights fall back to white when the background is not a solid brush.
                    var solidBackground = Colors.White;

                    if (textboxBackground != null)
                    {
                        solidBackground = textboxBackground.Color;
                    }

                    //Transfrom the COLORREF to Color, Customer can specify its behaviour of render attribute.
                    Color screenFrontColor = range.DisplayAttr.GetTextColor(solidLineColor);

                    Color screenBackColor = range.DisplayAttr.GetTextBGColor(solidBackground);

                    var frontBrush = new SolidColorBrush(screenFrontColor);
                    var BackBrush = new SolidColorBrush(screenBackColor);

                    // The highlight is drawn at least as tall as the inner Rectangle found in the
                    // presenter, and the text copy is pushed down by the difference so it stays at
                    // the bottom of the taller highlight.
                    double textBoxInnerPresenterHeight = 0.0;
                    // Shifts highlights and their text one unit down.
                    double offsetY = 1.0;
                    //TextBoxContentPresenter sometime is null
                    Rectangle innerPresenter = FindElement<Rectangle>(TextBoxContentPresenter);
                    if(innerPresenter != null)
                    {
                        textBoxInnerPresenterHeight = innerPresenter.Height;
                    }

                    foreach (TextBoxTextRangeInfo info in infos)
                    {
                        Rect textBounds = info.Bounds;
                        // Each line gets a filled background rect plus a TextBlock redrawing that
                        // line's text in the highlight colour on top of it.
                        Rectangle textRect = new Rectangle();
                        textRect.StrokeThickness = 0.0;
                        textRect.Width = textBounds.Width;
                        textRect.Height = Math.Max(textBounds.Height, textBoxInnerPresenterHeight);
                        textRect.SetValue(Canvas.LeftProperty, textBounds.Left);
                        textRect.SetValue(Canvas.TopProperty, textBounds.Top + offsetY);

                        textRect.Fill = BackBrush;

                        uiElements.Add(textRect);

                        //Create backbround text
                        var textBlock = new TextBlock();
                        textBlock.FontFamily = _textBox.FontFamily;
                        textBlock.FontSize = _textBox.FontSize;
                        textBlock.Foreground = frontBrush;
                        textBlock.FontStretch = _textBox.FontStretch;
                        textBlock.FontWeight = _textBox.FontWeight;

                        //Make sure charactor index is not out of range for TextBox part text.
                        int textBoxInnerStartPosition = TextBoxPositionToCharPosition(info.RangeStart);
                        int textBoxInnerEndPosition = TextBoxPositionToCharPosition(info.RangeEnd);
                        if (textBoxInnerEndPosition > _textBox.Text.Length)
                        {
                            textBoxInnerEndPosition = _textBox.Text.Length;
                        }

                        if (textBoxInnerStartPosition > textBoxInnerEndPosition)
                        {
                            textBoxInnerStartPosition = textBoxInnerEndPosition;
                        }

                        textBlock.Text = _textBox.Text.Substring(textBoxInnerStartPosition, textBoxInnerEndPosition - textBoxInnerStartPosition);
                        textBlock.SetValue(Canvas.LeftProperty, textBounds.Left);
                        double toppos = 0.0;
                        if (textBoxInnerPresenterHeight > textBounds.Height)
                        {
                            toppos = textBoxInnerPresenterHeight - textBounds.Height;
                        }
                        textBlock.SetValue(Canvas.TopProperty, textBounds.Top + offsetY + toppos);
                        uiElements.Add(textBlock);
                    }
                }

                // Squiggle is three one-unit dash rows at bottom - 1.5, bottom - 0.5 and bottom +
                // 0.5. The rows use patterns 1-on 3-off, 1-on 1-off, 1-on 3-off offset by 1, 0 and
                // 3, so together they form a zigzag.
                if (range.DisplayAttr.LineStyle == NativeMethods.TF_DA_LINESTYLE.TF_LS_SQUIGGLE)
                {
                    // The transformed origin of the text coordinate space serves as a fixed
                    // anchor. Dash offsets measured from it keep the pattern in phase across lines
                    // and while scrolling.
                    Rect newRect = new Rect(0, 0, 1.0, 1.0);
                    newRect = TransformToControl(newRect);
                    newRect = TransformFromLogicalViewToViewPort(newRect);
                    //Draw squiggle for all text rect info
                    foreach (TextBoxTextRangeInfo info in infos)
                    {
                        Rect textBounds = info.Bounds;
                        double left = textBounds.X;
                        double bottom = textBounds.Bottom;
                        double right = textBounds.Right;

                        double delta = left - newRect.X;

                        Line line1 = new Line();
                        line1.X1 = left;
                        line1.Y1 = bottom - 1.5;
                        line1.X2 = right;
                        line1.Y2 = bottom - 1.5;
                        var dash1 = new DoubleCollection();
                        dash1.Add(1.0);
                        dash1.Add(3.0);
                        line1.StrokeDashArray = dash1;
                        line1.StrokeDashOffset = delta + 1;
                        line1.Stroke = lineColor;


                        Line line2 = new Line();
                        line2.X1 = left;
                        line2.Y1 = bottom - 0.5;
                        line2.X2 = right;
                        line2.Y2 = bottom - 0.5;
                        var dash2 = new DoubleCollection();
                        dash2.Add(1.0);
                        dash2.Add(1.0);
                        line2.StrokeDashArray = dash2;
                        line2.StrokeDashOffset = delta + 0;
                        line2.Stroke = lineColor;

                        Line line3 = new Line();
                        line3.X1 = left;
                        line3.Y1 = bottom + 0.5;
                        line3.X2 = right;
                        line3.Y2 = bottom + 0.5;
                        var dash3 = new DoubleCollection();
                        dash3.Add(1.0);
                        dash3.Add(3.0);
                        line3.StrokeDashArray = dash3;
                        line3.StrokeDashOffset = delta + 3;
                        line3.Stroke = lineColor;

                        uiElements.Add(line1);
                        uiElements.Add(line2);
                        uiElements.Add(line3);
                    }
                }
                else if (range.DisplayAttr.LineStyle == NativeMethods.TF_DA_LINESTYLE.TF_LS_SOLID)
                {
                    //Draw single line for all rect
                    foreach (TextBoxTextRangeInfo info in infos)
                    {
                        Rect bounds = info.Bounds;
                        //Calculate the line thickness
                        var line = new Line();
                        // Thickness is about 4% of the line height rounded to whole units, never
                        // below 1. Example: height 20 gives (int)(0.79 + 0.5) = 1, and height 40
                        // gives (int)(1.58 + 0.5) = 2.
                        double lineThickness = Math.Max(1.0, (int)(bounds.Height * 0.0395 + 0.5));
                        if (range.DisplayAttr.IsBoldLine)
                        {
                            //Double line thickness if platform indicated
                            lineThickness = lineThickness * 2.0;
                        }
                        line.StrokeThickness = lineThickness;

                        // Lifting the line by half its thickness keeps the whole stroke inside the
                        // text bounds.
                        double offsetY = lineThickness / 2.0;

                        line.Stroke = lineColor;
                        line.X1 = bounds.Left;
                        line.X2 = bounds.Right;
                        line.Y1 = bounds.Bottom - offsetY;
                        line.Y2 = bounds.Bottom - offsetY;
                        uiElements.Add(line);
                    }
                }
                else if(range.DisplayAttr.LineStyle == NativeMethods.TF_DA_LINESTYLE.TF_LS_DASH)
                {
                    // The same collection is appended to on every loop pass and shared by every
                    // line of this range.
                    var dash = new DoubleCollection();
                    Rect newRect = new Rect(0, 0, 1.0, 1.0);
                    newRect = TransformToControl(newRect);
                    newRect = TransformFromLogicalViewToViewPort(newRect);
                    //Draw dash line for all text rect info
                    foreach (TextBoxTextRangeInfo info in infos)
                    {
                        Rect textBounds = info.Bounds;
                        var line = new Line();

                        // Dash and dot lines use a slightly larger factor. Example: height 40
                        // gives (int)(1.748 + 0.5) = 2.
                        double lineThickness = Math.Max(1.0, (int)(textBounds.Height * 0.0437 + 0.5));
                        if(range.DisplayAttr.IsBoldLine)
                        {
                            //Double line thickness if platform indicated
                            lineThickness = lineThickness * 2.0;
                        }
                        line.StrokeThickness = lineThickness;

                        double offsetY = lineThickness / 2.0;
                        //Mapping (length 6) and (interval 2) to dash path
                        dash.Add(6.0 / lineThickness);
                        dash.Add(2.0 / lineThickness);
                        line.StrokeDashArray = dash;
                        // The offset is also measured in multiples of thickness, anchored to the
                        // text origin so the dashes line up from one line to the next.
                        line.StrokeDashOffset = (textBounds.Left - newRect.Left - 1.0) / lineThickness;
                        line.Stroke = lineColor;

                        line.X1 = textBounds.Left;
                        line.X2 = textBounds.Right;
                        line.Y1 = textBounds.Bottom - offsetY;
                        line.Y2 = textBounds.Bottom - offsetY;
                        uiElements.Add(line);
                    }
                }
                else if (range.DisplayAttr.LineStyle == NativeMethods.TF_DA_LINESTYLE.TF_LS_DOT)
                {
                    // As with dashes, this collection is appended to on every loop pass and shared
                    // by all lines of the range.
                    var dash = new DoubleCollection();
                    Rect newRect = new Rect(0, 0, 1.0, 1.0);
                    newRect = TransformToControl(newRect);
                    newRect = TransformFromLogicalViewToViewPort(newRect);
                    //Draw dot line for all text rect info
                    foreach (TextBoxTextRangeInfo info in infos)
                    {
                        Rect textBounds = info.Bounds;
                        var line = new Line();

                        double lineThickness = Math.Max(1.0, (int)(textBounds.Height * 0.0437 + 0.5));
                        if (range.DisplayAttr.IsBoldLine)
                        {
                            //Double line thickness if platform indicated
                            lineThickness = lineThickness * 2.0;
                        }
                        line.StrokeThickness = lineThickness;

                        double offsetY = lineThickness / 2.0;
                        //Mapping (length 3) and (interval 3) to dash path
                        dash.Add(3.0 / lineThickness);
                        dash.Add(3.0 / lineThickness);
                        line.StrokeDashArray = dash;
                        line.StrokeDashOffset = (textBounds.Left - newRect.Left - 1.0) / lineThickness;
                        line.Stroke = lineColor;

                        line.X1 = textBounds.Left;
                        line.X2 = textBounds.Right;
                        line.Y1 = textBounds.Bottom - offsetY;
                        line.Y2 = textBounds.Bottom - offsetY;
                        uiElements.Add(line);
                    }
                }

                // Elements are collected per range and added at the end, with backgrounds and text
                // before underlines, so underlines draw on top.
                foreach (UIElement element in uiElements)
                {
                    _adornerLayer.Children.Add(element);
                }
            }
        }

        public override InputScope GetInputScope()
        {
            return _textBox.InputScope;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its body once; later calls do nothing. Event handlers are removed before the
        /// TextBox reference is dropped so the TextBox no longer holds this view alive.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                Specialities.Clear();

                if (_adornerLayer != null)
                {
                    _adornerLayer.SizeChanged -= _adornerLayer_SizeChanged;
                    _adornerLayer.Children.Clear();
                    _adornerLayer = null;
                }

                if (_textBox != null)
                {
                    _textBox.SelectionChanged -= OnInnerTextBoxSelectionChanged;
                    _textBox.TextChanged -= OnInnerTextBoxTextChanged;
                    _textBox = null;
                }

                if (_textBoxPosMapper != null)
                {
                    _textBoxPosMapper.Dispose();
                    _textBoxPosMapper = null;
                }

                if (_measureTextBlock != null)
                {
                    // Clearing the bindings detaches the measuring block from the TextBox's font
                    // properties.
                    _measureTextBlock.ClearValue(TextBlock.FontFamilyProperty);
                    _measureTextBlock.ClearValue(TextBlock.FontSizeProperty);
                    _measureTextBlock.ClearValue(TextBlock.FontStretchProperty);
                    _measureTextBlock.ClearValue(TextBlock.FontStyleProperty);
                    _measureTextBlock.ClearValue(TextBlock.FontWeightProperty);
                    _measureTextBlock = null;
                }

                _disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Helper class for convert between TextBox text position and acp position.
        /// </summary>
        internal class TextBoxPositionMapper
        {
            private TextBox _textBox;

            /// <summary>
            /// Store each new line position in Textbox
            /// </summary>
            private List<int> _newLinePositions;

            /// <summary>
            /// Initialize the TextBoxPositionMapper instance.
            /// </summary>
            /// <param name="textBox">TextBox used in service.</param>
            public TextBoxPositionMapper(TextBox textBox)
            {
                _textBox = textBox;
                // The mapper keeps its own TextChanged subscription so its cache is dropped even
                // when the owning view does not call InvalidMapping.
                _textBox.TextChanged += new TextChangedEventHandler(OnTextBoxTextChanged);
            }

            /// <summary>
            /// Dispose object.
            /// </summary>
            internal void Dispose()
            {
                _textBox.TextChanged -= new TextChangedEventHandler(OnTextBoxTextChanged);
                _textBox = null;
            }

            /// <summary>
            /// Lazy loading of text box position mapper
            /// </summary>
            private List<int> NewLinePositions
            {
                get
                {
                    if (_newLinePositions == null)
                    {
                        //Lazy Loading new line position.
                        _newLinePositions = GetNewLinePositions();
                    }

                    return _newLinePositions;
                }
            }

            /// <summary>
            /// position in TextBox.Text to Charactor position.
            /// </summary>
            /// <param name="position">position to transform</param>
            /// <returns>position in Charactor position.</returns>
            public int TextBoxPositionToCharPosition(int position)
            {
                int pos = position;
                List<int> newLinePositions = NewLinePositions;
                // The list is in ascending order from GetNewLinePositions, so the loop can stop at
                // the first newline at or after the position.
                for (int i = 0; i < newLinePositions.Count; i++)
                {
                    if (pos <= newLinePositions[i])
                    {
                        break;
                    }
                    pos = pos + 1;
                }

                return pos;
            }

            /// <summary>
            /// position in Charactor position to TextBox.Text position.
            /// </summary>
            /// <param name="charPosition">position to transform</param>
            /// <returns>position in TextBox.Text position.</returns>
            public int CharPositionToTextBoxPosition(int charPosition)
            {
                List<int> newLinePositions = NewLinePositions;
                int delta = 0;
                for (int i = 0; i < newLinePositions.Count; i++)
                {
                    //The new line position is split with \r\n, so it means it can't "<"
                    //should not equal to the new line position.
                    if (charPosition <= newLinePositions[i])
                    {
                        break;
                    }
                    delta++;
                }

                // delta never exceeds the number of newlines, so a non-negative input stays
                // non-negative only while it is at least the count of newlines passed.
                int pos = charPosition - delta;

                return pos;
            }

            /// <summary>
            /// New line position information changed.
            /// </summary>
            public void InvalidMapping()
            {
                ClearNewLinePositionsCache();
            }

            /// <summary>
            /// Leverage the TextChanged event to update new line position.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
            {
                ClearNewLinePositionsCache();
            }

            /// <summary>
            /// Calculate new line positions.
            /// </summary>
            /// <returns></returns>
            private List<int> GetNewLinePositions()
            {
                var newLinePositions = new List<int>();
                int index = _textBox.Text.IndexOf(Environment.NewLine);

                while (index >= 0)
                {
                    newLinePositions.Add(index);
                    // Searching again from index + 1 steps past the match's first character, so
                    // each newline is found once.
                    index = _textBox.Text.IndexOf(Environment.NewLine, index + 1);
                }

                return newLinePositions;
            }

            /// <summary>
            /// Clear new line position.
            /// </summary>
            private void ClearNewLinePositionsCache()
            {
                _newLinePositions = null;
            }
        }

        /// <summary>
        /// RangeStart and RangeEnd are TextBox positions, and Bounds are in the coordinate space of
        /// whichever step last set them.
        /// </summary>
        private class TextBoxTextRangeInfo
        {
            public Rect Bounds { get; set; }

            public int RangeStart { get; set; }
            public int RangeEnd { get; set; }
        }
    }
}
