/*
 * Builds and runs a floating note panel for one PDF annotation dictionary on a page element. The
 * panel is a bordered grid that shows the author, the creation date and editable contents, and a
 * line connects it to an anchor point. The constructor puts the panel into a canvas, adds that
 * canvas to the page element, and wires three inputs: a tap on the mark element toggles the panel
 * and line, a drag moves the panel, and an optional sticky node can be dragged to move the anchor.
 * When the panel loads it is shown and placed once: against the right edge of the page, below the
 * previous annotation's panel. UpdateConnectLine recomputes the line's end points after layout
 * passes, drags and visibility changes.
 */
using System;
using System.Collections.Generic;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Controls = Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Shapes;
using Windows.Foundation;
using System.Linq;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Represents the class which covers main operation about text annotation.
    /// </summary>
    internal class TextAnnotation
    {
        // private fields.
        private Point _startPoint;
        /// <summary>
        /// Pointer position inside _rootBorder, recorded when a panel drag starts and subtracted on
        /// every delta so the panel does not jump to put its corner under the pointer.
        /// </summary>
        private Point _movePoint;
        private TextBlock _txtAuthor;
        private TextBlock _txtDate;
        private Border _rootBorder;
        private TextBox _textContent;
        /// <summary>
        /// Canvas that holds the connecting line and the panel; it is added to pageElement and
        /// carries the Y-negating render transform.
        /// </summary>
        private Canvas rootCanvas;
        private Line _connectLine;
        /// <summary>
        /// Point in pageElement coordinates where the line starts; it is transformed into
        /// rootCanvas space each time the line is updated.
        /// </summary>
        private Point _anchorPoint;
        private Button _closeButton;
        private PdfPageElement pageElement;
        /// <summary>
        /// Pointer offset inside the sticky node at drag start, used like _movePoint but for the
        /// sticky node.
        /// </summary>
        private Point _stickyNodePoint;

        //A flag used to determine whether dialog box should display in a specified point or not.
        private bool _isInitShowLocation;

        //Represents whether the marked button is dragged.
        private bool _isDraging;

        #region pubic methods

        /// <summary>
        /// Get the mark button of the annotation.
        /// </summary>
        internal FrameworkElement MarkElement { get; private set; }

        /// <summary>
        /// Get the annotations dictionary.
        /// </summary>
        internal Dictionary<string, object> Annotation { get; private set; }

        /// <summary>
        /// Get or set the sticky node.
        /// </summary>
        private FrameworkElement StickyNode { get; set; }

        /// <summary>
        /// Get the current annotation area of the annotation.
        /// </summary>
        public Rect CurrentArea
        {
            // The position comes from the Canvas.Left/Top attached values and the size is the
            // fixed 150 x 150 set in CreateAnnotationPanel, all in rootCanvas space; GetInitialY
            // of the next annotation reads this to stack its panel below.
            get { return new Rect(Canvas.GetLeft(_rootBorder), Canvas.GetTop(_rootBorder), _rootBorder.Width, _rootBorder.Height); }
        }
        /// <summary>
        /// Create the sticky node.
        /// </summary>
        /// <param name="element">The element that used to represent the sticky node.</param>
        /// <param name="canDrag">Whether the element can be dragged.</param>
        public void CreateStickyNode(FrameworkElement element, bool canDrag)
        {
            // Stored even when canDrag is false. For draggable nodes, stickNodeDragDelta casts the
            // node to Canvas and reads its first child, so such a node must be a Canvas with at
            // least one child.
            StickyNode = element;

            if (canDrag)
            {
                var stickHelper = new C1DragHelper(element, C1DragHelperMode.TranslateXY, 10);
                
                stickHelper.DragStarting += stickNodeDraging;
                stickHelper.DragDelta += stickNodeDragDelta;
                // Completion clears the drag flag, so taps on the mark element toggle the panel
                // again, and it hides the line that was shown during the drag.
                stickHelper.DragCompleted += drag_DragCompleted;
            }
        }

        private void drag_DragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            _isDraging = false;
            SwitchLine(false);
        }

        private void stickNodeDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // This local shadows the rootCanvas field: the sticky node moves within its own parent
            // canvas, not within the panel's canvas.
            var rootCanvas = StickyNode.Parent as Canvas;
            var currentPoint = e.GetPosition(rootCanvas);
            // Subtracting the grab offset keeps the grabbed spot under the pointer; grabbed at
            // (5,3) with the pointer at (100,50), the node is placed at left 95, top 47.
            var targetPoint = new Point(currentPoint.X - _stickyNodePoint.X, currentPoint.Y - _stickyNodePoint.Y);

            Canvas.SetLeft(StickyNode, targetPoint.X);
            Canvas.SetTop(StickyNode, targetPoint.Y);
            // The anchor becomes the origin of the node's first child, expressed in pageElement
            // coordinates, so the connecting line follows the node while it moves.
            _anchorPoint = (StickyNode as Canvas).Children[0].TransformToVisual(pageElement).TransformPoint(new Point(0, 0));

            SwitchLine(true);
            UpdateConnectLine();
            // While this is set, tapHelper_Tapped ignores taps, so dragging the sticky node does
            // not also toggle the panel.
            _isDraging = true;
        }

        private void stickNodeDraging(object sender, C1DragStartingEventArgs e)
        {
            _stickyNodePoint = e.GetPosition(StickyNode);
        }

        #endregion pubic methods

        #region private methods

        /// <summary>
        /// Initializes a new instance of the <see cref="TextAnnotation"/> class.
        /// </summary>
        /// <param name="markElement">The mark element.</param>
        /// <param name="annotation">The annotation.</param>
        /// <param name="anchorPoint">The anchor point.</param>
        /// <param name="pdfPageElement">The pdf page element.</param>
        public TextAnnotation(FrameworkElement markElement, Dictionary<string, object> annotation, Point anchorPoint, PdfPageElement pdfPageElement)
        {
            // Must be assigned before CreateAnnotationPanel, which adds the new canvas to
            // pageElement.Children.
            pageElement = pdfPageElement;
            _anchorPoint = anchorPoint;
            CreateAnnotationPanel();
            // Assigned after the panel is built; GetInitialY needs it, but that only runs later
            // from SwitchAnnotationPanel, at the earliest when the panel loads.
            Annotation = annotation;
            MarkElement = markElement;
            // Re-running UpdateConnectLine on every layout pass keeps the line's ends in step when
            // the page element is laid out again.
            _connectLine.LayoutUpdated += _connectLine_LayoutUpdated;

            // Creates the drag behavior.
            C1TapHelper tapHelper = new C1TapHelper(MarkElement);
            tapHelper.Tapped += tapHelper_Tapped;

            // The whole bordered panel, contents included, is the drag target.
            C1DragHelper dragHelper = new C1DragHelper(_rootBorder, C1DragHelperMode.TranslateXY);
            dragHelper.DragStarting += dragHelper_DragStarting;
            dragHelper.DragDelta += dragHelper_DragDelta;

            // Fills the author, contents and date text from the dictionary after the panel's
            // controls exist.
            SetAnnotationInfo(annotation);
        }

        private void tapHelper_Tapped(object sender, C1TappedEventArgs e)
        {
            if (_isDraging)
            {
                return;
            }
            var point = e.GetPosition(MarkElement);
            // The panel and the line toggle together, based on the panel's current visibility.
            var visible = _rootBorder.Visibility == Visibility.Visible;
            SwitchAnnotationPanel(!visible);
            SwitchLine(!visible);

        }

        private void _connectLine_LayoutUpdated(object sender, object e)
        {
            UpdateConnectLine();
        }

        private void dragHelper_DragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Uses the rootCanvas field, the panel's own canvas, so the Canvas.Left/Top values set
            // below are in the same space that CurrentArea and UpdateConnectLine read.
            Point point = e.GetPosition(rootCanvas);
            Canvas.SetLeft(_rootBorder, point.X - _movePoint.X);
            Canvas.SetTop(_rootBorder, point.Y - _movePoint.Y);
            UpdateConnectLine();
        }

        private void dragHelper_DragStarting(object sender, C1DragStartingEventArgs e)
        {
            _movePoint = e.GetPosition(_rootBorder);
        }

        /// <summary>
        /// Create the annotation panel.
        /// </summary>
        private void CreateAnnotationPanel()
        {
            rootCanvas = new Canvas();
            _rootBorder = new Border();
            // Hover makes the panel opaque and shows the line; leaving restores translucency and
            // hides the line.
            _rootBorder.PointerEntered += _rootBorder_MouseEnter;
            _rootBorder.PointerExited += _rootBorder_MouseLeave;

            // Create the grid elements.
            var contentGrid = new Grid();
            _rootBorder.Child = contentGrid;
            _rootBorder.BorderBrush = new SolidColorBrush(Colors.Black);
            _rootBorder.BorderThickness = new Thickness(1);
            // Fixed size; CurrentArea, the right-edge placement in SwitchAnnotationPanel and the
            // stacking in GetInitialY all depend on it.
            _rootBorder.Height = 150;
            _rootBorder.Width = 150;

            // Rows: 0 holds the author and close button, 1 the date, 2 the splitter; the star row
            // 3 takes the remaining height for the scrollable text box.
            contentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            contentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            contentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
            contentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Star) });
            // Alpha 175 is the translucent resting state; SetGridBackground switches only the
            // alpha between 255 and 175 and keeps this RGB.
            contentGrid.Background = new SolidColorBrush(Color.FromArgb(175, 255, 255, 230));
            _txtAuthor = new TextBlock();
            _txtAuthor.Margin = new Thickness(10, 2, 0, 2);
            Grid.SetRow(_txtAuthor, 0);
            contentGrid.Children.Add(_txtAuthor);
            _txtDate = new TextBlock();
            _txtDate.Margin = new Thickness(10, 2, 0, 4);
            Grid.SetRow(_txtDate, 1);
            // Shares row 0 with the author text and sits at its top-right corner.
            _closeButton = new Controls.Button() { Width = 12, Height = 12 };
            _closeButton.VerticalAlignment = VerticalAlignment.Top;
            _closeButton.HorizontalAlignment = HorizontalAlignment.Right;
            _closeButton.Margin = new Thickness(0, 2, 5, 2);
            _closeButton.Template = CreateCloseButtonTemplate();
            Rectangle rect = new Rectangle() { Height = 2, Width = 8, RadiusX = 1, RadiusY = 1};
            rect.Fill = new SolidColorBrush(Color.FromArgb(255, 130, 130, 87));
            // Hiding leaves _isInitShowLocation set, so a reopened panel keeps its last position
            // instead of being placed again.
            _closeButton.Click += (s, e) => HideAnnotationPanel();
            _closeButton.Content = rect;
            contentGrid.Children.Add(_closeButton);
            Grid.SetRow(_closeButton, 0);

            // Create the splittter line.
            Rectangle splitter = new Rectangle();
            splitter.Height = 0.5f;
            splitter.Fill = new SolidColorBrush(Colors.Black);
            splitter.Stroke = new SolidColorBrush(Colors.Black);
            splitter.HorizontalAlignment = HorizontalAlignment.Stretch;
            splitter.VerticalAlignment = VerticalAlignment.Top;
            splitter.Margin = new Thickness(10, 0, 10, 0);
            contentGrid.Children.Add(splitter);
            Grid.SetRow(splitter, 2);

            // Create the scroll view and text box.
            ScrollViewer sc = new ScrollViewer();
            sc.Margin = new Thickness(4, 12, 4, 12);
            // Wrapping inside a stretched ScrollViewer lets long contents scroll vertically within
            // the fixed-height panel.
            _textContent = new TextBox() { TextWrapping = TextWrapping.Wrap };
            _textContent.VerticalAlignment = sc.VerticalAlignment = VerticalAlignment.Stretch;
            _textContent.HorizontalAlignment = sc.HorizontalAlignment = HorizontalAlignment.Stretch;
            sc.Content = _textContent;
            contentGrid.Children.Add(sc);
            Grid.SetRow(sc, 3);

            // Placed in row 1 earlier by Grid.SetRow; only added to the grid here.
            contentGrid.Children.Add(_txtDate);
            _connectLine = new Line() { Stroke = new SolidColorBrush(Colors.Black), StrokeThickness = 1 };
            // The line is added before the border, and the border also gets the higher ZIndex
            // below, so the panel draws over the line.
            rootCanvas.Children.Add(_connectLine);
            rootCanvas.Children.Add(_rootBorder);


            pageElement.Children.Add(rootCanvas);
            // Starts collapsed; the Loaded handler shows it and computes its first position.
            _rootBorder.Visibility = Visibility.Collapsed;

            // Create the matrix transform.
            Matrix matrix = new Matrix(1, 0, 0, -1, 0, 0);
            // The matrix negates Y, so everything in rootCanvas is mirrored vertically relative to
            // its parent.
            rootCanvas.RenderTransform = new MatrixTransform() { Matrix = matrix };
            // ZIndex 1 orders rootCanvas among the page element's children; ZIndex 5 puts the
            // panel above the line within rootCanvas.
            Canvas.SetZIndex(rootCanvas, 1);
            Canvas.SetZIndex(_rootBorder, 5);

            // Showing on Loaded defers the first placement until the panel's canvas is in the
            // visual tree, which the transforms in SwitchAnnotationPanel and UpdateConnectLine
            // need.
            _rootBorder.Loaded += _rootBorder_Loaded;
        }

        private void _rootBorder_Loaded(object sender, RoutedEventArgs e)
        {
            SwitchAnnotationPanel(true);
        }

        private void SetGridBackground(byte alpha)
        {
            // Assumes the Child is the Grid with a SolidColorBrush background built in
            // CreateAnnotationPanel; the brush's Color is changed in place rather than replaced.
            var grid = _rootBorder.Child as Grid;
            var brush = grid.Background as SolidColorBrush;
            var color = brush.Color;
            brush.Color = Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        /// <summary>
        /// Make the annotation panel opaque and show the line when the pointer enters.
        /// </summary>
        private void _rootBorder_MouseEnter(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            SetGridBackground(255);
            SwitchLine(true);
        }


        /// <summary>
        /// Make the annotation panel translucent again and hide the line when the pointer leaves.
        /// </summary>
        private void _rootBorder_MouseLeave(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            SetGridBackground(175);
            SwitchLine(false);
        }

        /// <summary>
        /// Create the control template for the close button.
        /// </summary>
        /// <returns>A ControlTemplate object.</returns>
        private ControlTemplate CreateCloseButtonTemplate()
        {
            // Visual states switch the hover border and background color, fade in the disabled
            // overlay and show the focus rectangle; each Storyboard.TargetName must match an
            // x:Name inside the template.
            const string XAML = @"
            <ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='Button'>
                        <Grid>
                            <VisualStateManager.VisualStateGroups>
                                <VisualStateGroup x:Name='CommonStates'>
                                    <VisualState x:Name='Normal'/>
                                    <VisualState x:Name='MouseOver'>
                                        <Storyboard>
                                            <ObjectAnimationUsingKeyFrames BeginTime='00:00:00' Duration='00:00:00.0010000' Storyboard.TargetName='MouseOverElement' Storyboard.TargetProperty='(UIElement.Visibility)'>
                                                <DiscreteObjectKeyFrame KeyTime='00:00:00'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                        <Visibility>Visible</Visibility>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                            <ColorAnimationUsingKeyFrames BeginTime='00:00:00' Duration='00:00:00.0010000' Storyboard.TargetName='Background' Storyboard.TargetProperty='(Border.Background).(SolidColorBrush.Color)'>
                                                <EasingColorKeyFrame KeyTime='00:00:00' Value='#FFFEFE80'/>
                                            </ColorAnimationUsingKeyFrames>
                                        </Storyboard>
                                        
                                    </VisualState>
                                    <VisualState x:Name='Pressed'>
                                        <Storyboard>
                                            <ObjectAnimationUsingKeyFrames BeginTime='00:00:00' Duration='00:00:00.0010000' Storyboard.TargetName='MouseOverElement' Storyboard.TargetProperty='(UIElement.Visibility)'>
                                                <DiscreteObjectKeyFrame KeyTime='00:00:00'>
                                                    <DiscreteObjectKeyFrame.Value>
                                                        <Visibility>Visible</Visibility>
                                                    </DiscreteObjectKeyFrame.Value>
                                                </DiscreteObjectKeyFrame>
                                            </ObjectAnimationUsingKeyFrames>
                                        </Storyboard>
                                        
                                    </VisualState>
                                    <VisualState x:Name='Disabled'>
                                        <Storyboard>
                                            <DoubleAnimationUsingKeyFrames Storyboard.TargetName='DisabledVisualElement' Storyboard.TargetProperty='Opacity'>
                                                <SplineDoubleKeyFrame KeyTime='0' Value='.55'/>
                                            </DoubleAnimationUsingKeyFrames>
                                        </Storyboard>
                                    </VisualState>
                                </VisualStateGroup>
                                <VisualStateGroup x:Name='FocusStates'>
                                    <VisualState x:Name='Focused'>
                                        <Storyboard>
                                            <DoubleAnimationUsingKeyFrames Storyboard.TargetName='FocusVisualElement' Storyboard.TargetProperty='Opacity'>
                                                <SplineDoubleKeyFrame KeyTime='0' Value='1'/>
                                            </DoubleAnimationUsingKeyFrames>
                                        </Storyboard>
                                    </VisualState>
                                    <VisualState x:Name='Unfocused'/>
                                </VisualStateGroup>
                            </VisualStateManager.VisualStateGroups>
                            <Border x:Name='Background' BorderThickness='1' BorderBrush='#FFB3B383' CornerRadius='1' Background='#FFEAEAC9'/>
                            <Border x:Name='MouseOverElement' BorderThickness='1' BorderBrush='#FFFEFE80' CornerRadius='2' Margin='-1' Visibility='Collapsed'/>
                            <ContentPresenter x:Name='contentPresenter' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}' Content='{TemplateBinding Content}' ContentTemplate='{TemplateBinding ContentTemplate}'/>
                            <Rectangle x:Name='DisabledVisualElement' Fill='#FFFFFFFF' RadiusX='3' RadiusY='3' IsHitTestVisible='false' Opacity='0'/>
                            <Rectangle x:Name='FocusVisualElement' Stroke='#FF6DBDD1' StrokeThickness='1' RadiusX='2' RadiusY='2' Margin='1' IsHitTestVisible='false' Opacity='0'/>
                        </Grid>
                    </ControlTemplate>";
            // Parsed at runtime into a ControlTemplate; the ContentPresenter displays the small
            // rectangle set as the button's content.
            return PlatformIndependent.C1LoadXaml<ControlTemplate>(XAML);
        }

        /// <summary>
        /// Set the annotation information.
        /// </summary>
        /// <param name="annot">Annotation dictionary.</param>
        internal void SetAnnotationInfo(Dictionary<string, object> annot)
        {
            // Values are expected as byte[] and decoded with PdfEncoding; a missing key leaves
            // that text unchanged, so calling this again only overwrites the fields that are
            // present.
            object str = null;
            if (annot.TryGetValue("/T", out str))
            {
                _txtAuthor.Text = PdfEncoding.GetString(str as byte[]);
            }
            if (annot.TryGetValue("/Contents", out str))
            {
                _textContent.Text = PdfEncoding.GetString(str as byte[]);
            }
            if (annot.TryGetValue("/CreationDate", out str))
            {
                _txtDate.Text = CreateDateString(PdfEncoding.GetString(str as byte[]));
            }
        }

        /// <summary>
        /// Construct date string.
        /// </summary>
        /// <param name="str">The string which format is '(D:20150630170352-00'00')'</param>
        /// <returns>The date string you want.</returns>
        private string CreateDateString(string str)
        {
            // Needs at least the four year digits. A shorter input is padded from "0101000000"
            // starting at its own length minus 4: "201506" (length 6) gets "01000000" and becomes
            // "20150601000000", read as 2015/06/01/ 00:00:00.
            string result = "";
            // The "D:" prefix of a PDF date is optional, so it is removed only when present. The
            // fields after the 4 year digits may be omitted: month and day default to 01, time to
            // 00. For "D:20150630170352" the result is "2015/06/30/ 17:03:52", and any time zone
            // suffix is dropped.
            if (str.StartsWith("D:"))
            {
                str = str.Remove(0, 2);
            }
            if (str.Length < 14)
            {
                str += "0101000000".Substring(str.Length - 4);
            }
            result = str.Substring(0, 4) + "/";
            result += str.Substring(4, 2) + "/";
            result += str.Substring(6, 2) + "/ ";
            result += str.Substring(8, 2) + ":";
            result += str.Substring(10, 2) + ":";
            result += str.Substring(12, 2);
            return result;
        }

        /// <summary>
        /// Switch the annotation panel's visibility.
        /// </summary>
        /// <param name="isShow">Whether the annotation panel should show.</param>
        internal void SwitchAnnotationPanel(bool isShow)
        {
            // Placement runs only on the first call, whether it shows or hides; later calls only
            // change visibility.
            if (!_isInitShowLocation)
            {
                // Converts the anchor from page element coordinates into the panel canvas, where
                // Canvas.Left/Top are applied.
                Point t = pageElement.TransformToVisual(rootCanvas).TransformPoint(_anchorPoint);
                // Puts the panel's right edge on the page rectangle's right edge; with a page
                // width of 612 and the 150-wide panel, left becomes 462.
                double place = pageElement._page.PageRectangle.Width - _rootBorder.Width;
                Canvas.SetLeft(_rootBorder, place);

                // NaN marks the first annotation on the page, whose panel is aligned with the
                // anchor's Y. Any other panel goes 10 below the previous panel's bottom: previous
                // top 40 plus height 150 gives 190, so top is 200.
                double y = GetInitialY();
                if (double.IsNaN(y))
                {
                    Canvas.SetTop(_rootBorder, t.Y);
                }
                else
                {
                    Canvas.SetTop(_rootBorder, y + 10);
                }
                // The line stays hidden after the first placement even when the panel is shown;
                // hover or a sticky-node drag makes it visible.
                SwitchLine(false);
                _isInitShowLocation = true;
            }
            var v = isShow ? Visibility.Visible : Visibility.Collapsed;
            _rootBorder.Visibility = v;
            // Recomputes the line's ends; this takes effect only when the panel has just become
            // visible.
            UpdateConnectLine();
        }

        /// <summary>
        /// Get the initial Y coordinate.
        /// </summary>
        /// <returns>The coordinate.</returns>
        private double GetInitialY()
        {
            // The order of the page's annotation dictionary decides stacking. The Annotation
            // dictionary is looked up as a key, and the value before it supplies the previous
            // panel's area.
            var index = pageElement._pageAnnotationDictionary.Keys.ToList().IndexOf(Annotation);
            if (index == 0)
                return double.NaN;
            var list = pageElement._pageAnnotationDictionary.Keys.ToList();
            int format = list.IndexOf(Annotation) - 1;
            // The previous entry's value is a TextAnnotation, whose CurrentArea gives its panel's
            // position and fixed size in its own canvas.
            Rect rect = pageElement._pageAnnotationDictionary[list[format]].CurrentArea;
            return rect.Y + rect.Height;
        }

        /// <summary>
        /// Switch the line's visibility.
        /// </summary>
        /// <param name="isShow">Whether the line should show.</param>
        internal void SwitchLine(bool isShow)
        {
            var v = isShow ? Visibility.Visible : Visibility.Collapsed;
            // Changes only the line; the panel's visibility is unaffected.
            _connectLine.Visibility = v;
        }

        /// <summary>
        /// Hide the annotation panel.
        /// </summary>
        internal void HideAnnotationPanel()
        {
            // Hides both at once without resetting the stored position or the placement flag.
            _rootBorder.Visibility = Visibility.Collapsed;
            _connectLine.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Update the line of the annotation panel.
        /// </summary>
        internal void UpdateConnectLine()
        {
            // TransformToVisual between the page element and rootCanvas needs both to be in the
            // same visual tree, so nothing is computed before that.
            if (!PlatformIndependent.IsInVisualTree(rootCanvas))
            {
                return;
            }
            // When the page has no size yet or the panel is hidden, the line keeps its previous
            // end points.
            if (pageElement.ActualHeight > 0 && pageElement.ActualWidth > 0 && _rootBorder.Visibility == Visibility.Visible)
            {
                // The line starts at the anchor, converted into rootCanvas space, and ends at the
                // panel's top-left corner.
                Point t = pageElement.TransformToVisual(rootCanvas).TransformPoint(_anchorPoint);
                _connectLine.X1 = t.X;
                _connectLine.Y1 = t.Y;
                _connectLine.X2 = Canvas.GetLeft(_rootBorder);
                _connectLine.Y2 = Canvas.GetTop(_rootBorder);
            }
        }
        #endregion private methods
    }
}
