/*
 * Builds a sticky-note style popup for a PDF text annotation on a page element: a 150x150 bordered
 * panel showing the author, the formatted creation date and editable contents, plus a line joining
 * the panel to an anchor point on the page. The constructor builds the visuals, adds them to the
 * page, wires tap and drag helpers and fills the text from the annotation dictionary. Tapping the
 * mark element toggles the panel, and dragging the panel or an optional sticky node moves it.
 * Every move and layout pass calls UpdateConnectLine so the line follows both ends. The first time
 * the panel is shown, it is placed at the page's right edge, below the previous annotation's panel
 * on the same page.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Text;
using System.Collections.Generic;
using System.Windows.Input;

using System.Linq;
using C1.WPF;

namespace C1.WPF.ReportViewer
{
	/// <summary>
	/// Holds the visuals of one annotation. Instances are stored as values of the page's
	/// _pageAnnotationDictionary, keyed by their annotation dictionaries, and GetInitialY relies on
	/// that to stack panels.
	/// </summary>
	internal class TextAnnotation
	{
		#region Field

		/// <summary>
		/// Pointer offset inside the panel, captured in dragHelper_DragStarting so that dragging
		/// keeps the grabbed point under the pointer.
		/// </summary>
		private Point _startPoint;
		/// <summary>
		/// Anchor of the connecting line, in pageElement coordinates; it is turned into rootCanvas
		/// coordinates each time the line is redrawn.
		/// </summary>
		private Point _movePoint;

		private TextBlock _txtAuthor;
		private TextBlock _txtDate;
		private Border _rootBorder;
		private TextBox _textContent;

		/// <summary>
		/// Overlay canvas that holds the connecting line and the panel; it is added to pageElement
		/// and its y axis is mirrored.
		/// </summary>
		private Canvas rootCanvas;
		private Line _connectLine;
		private Point _anchorPoint;
		private Button _closeButton;
		private PdfPageElement pageElement;
		/// <summary>
		/// Pointer offset inside the sticky node, captured when its drag starts.
		/// </summary>
		private Point _stickyNodePoint;
		/// <summary>
		/// Set after the first SwitchAnnotationPanel call has placed the panel, so later calls only
		/// change its visibility.
		/// </summary>
		private bool _isInitShowLocation;
		/// <summary>
		/// Set by every sticky-node drag delta and cleared on drag completion; while it is set,
		/// taps on the mark element are ignored.
		/// </summary>
		private bool _isDraging;
		#endregion

		#region Public Property

		internal FrameworkElement MarkElement { get; private set; }
		internal Dictionary<string,Object> Annotation { get; private set;}

		private FrameworkElement StickyNode { get; set; }

		#endregion

		#region Public method

		/// <summary>
		/// Panel bounds on rootCanvas, built from the Canvas attached properties and the fixed
		/// Width/Height. Left and top are NaN until the panel has been placed.
		/// </summary>
		public Rect CurrentArea
		{
			get {
				return new Rect(Canvas.GetLeft(_rootBorder),Canvas.GetTop(_rootBorder),_rootBorder.Width,_rootBorder.Height);
			}
		}  

		/// <summary>
		/// Records the element as the sticky node and, when canDrag is true, attaches drag
		/// handlers. stickNodeDragDelta expects the element to be a Canvas whose first child marks
		/// the anchor, and expects its parent to be a Canvas.
		/// </summary>
		public void CreateStickyNode(FrameworkElement element, bool canDrag)
		{
			StickyNode = element;
			if (canDrag)
			{
				C1DragHelper drag = new C1DragHelper(element, C1DragHelperMode.Both, 10d, true, false, false, false);
				drag.DragStarting+= new EventHandler<C1DragStartingEventArgs>(stickNodeDraging);
				drag.DragDelta += new EventHandler<C1DragDeltaEventArgs>(stickNodeDragDelta);
				drag.DragCompleted += new EventHandler<C1DragCompletedEventArgs>(drag_DragCompleted);
			}
		}

		/// <summary>
		/// Ends a sticky-node drag: clears the flag that suppresses taps and hides the connecting
		/// line again.
		/// </summary>
		void drag_DragCompleted(object sender, C1DragCompletedEventArgs e)
		{
			_isDraging = false;
			SwitchLine(false);
		}

		/// <summary>
		/// Moves the sticky node so the grab point stays under the pointer. Example: grabbed at
		/// (5,3), pointer at (100,50) in the parent, so left becomes 95 and top becomes 47. The
		/// anchor is then moved to the first child's origin in page coordinates, and the line is
		/// shown and redrawn.
		/// </summary>
		void stickNodeDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			var parent = StickyNode.Parent as Canvas;
			Point point = e.GetPosition(parent);
			Point newPoint = new Point(point.X - _stickyNodePoint.X, point.Y - _stickyNodePoint.Y);
			Canvas.SetLeft(StickyNode, newPoint.X);
			Canvas.SetTop(StickyNode, newPoint.Y);
			// Taking the origin of the first child as the new anchor keeps the line attached to
			// the node as it moves.
			_anchorPoint = (StickyNode as Canvas).Children[0].TransformToVisual(pageElement).Transform(new Point(0d, 0d));
			SwitchLine(true);
			UpdateConnectLine();
			_isDraging = true;
		}

		/// <summary>
		/// Stores where inside the sticky node the drag began, for use in stickNodeDragDelta.
		/// </summary>
		void stickNodeDraging(object sender, C1DragStartingEventArgs e)
		{
			_stickyNodePoint = e.GetPosition(StickyNode);
		}

		#endregion

		/// <summary>
		/// Create annotation panel and set anchorPoint
		/// </summary>
		/// <param name="markElement"></param>
		/// <param name="annotation"></param>
		/// <param name="anchorPoint"></param>
		/// <param name="pdfPageElement"></param>
		public TextAnnotation(FrameworkElement markElement, Dictionary<string,Object> annotation,Point anchorPoint,PdfPageElement pdfPageElement)
		{
			// pageElement must be assigned before CreateAnnotationPanel, which adds rootCanvas to
			// pageElement.Children.
			pageElement=pdfPageElement;
			_anchorPoint = anchorPoint;
			CreateAnnotationPanel();
			Annotation = annotation;
			MarkElement = markElement;
			// Redraws the line after every layout pass of the line, so it tracks page and panel
			// position changes that happen outside the drag handlers.
			_connectLine.LayoutUpdated += new EventHandler(_connectLine_LayoutUpdated);
			C1TapHelper tapHelper = new C1TapHelper(MarkElement, false);
			tapHelper.Tapped += new EventHandler<C1TappedEventArgs>(tapHelper_Tapped);

			// Dragging the panel itself only moves it; its handlers update the line but never
			// change the anchor.
			C1DragHelper dragHandle = new C1DragHelper(_rootBorder, C1DragHelperMode.Both, 1d, true, false, false, false);
			dragHandle.DragStarting+= new EventHandler<C1DragStartingEventArgs>(dragHelper_DragStarting);
			dragHandle.DragDelta += new EventHandler<C1DragDeltaEventArgs>(dragHelper_DragDelta);
			SetAnnotationInfo(annotation);
		}

		/// <summary>
		/// Toggles the panel and line together. isHidden is actually true when the panel is
		/// visible, so passing !isHidden flips the current state.
		/// </summary>
		void tapHelper_Tapped(object sender, C1TappedEventArgs e)
		{
			if (_isDraging)
			{
				return;
			}
			Point clickPoint = e.GetPosition(MarkElement);
			bool isHidden = (_rootBorder.Visibility == Visibility.Visible);
			SwitchAnnotationPanel(!isHidden);
			SwitchLine(!isHidden);
		}

		void _connectLine_LayoutUpdated(object sender, EventArgs e)
		{
			UpdateConnectLine();
		}

		/// <summary>
		/// Drag the annotation panel
		/// </summary>
		void dragHelper_DragDelta(object sender, C1DragDeltaEventArgs e)
		{
			// Places the panel at the pointer position on rootCanvas minus the grab offset, then
			// redraws the line to follow it.
			Point newPoint = e.GetPosition(rootCanvas);
			Canvas.SetLeft(_rootBorder, newPoint.X - _movePoint.X);
			Canvas.SetTop(_rootBorder, newPoint.Y - _movePoint.Y);
			UpdateConnectLine();
		}

		void dragHelper_DragStarting(object sender, C1DragStartingEventArgs e)
		{
			_movePoint = e.GetPosition(_rootBorder);
		}

		/// <summary>
		/// Create annotation panel
		/// </summary>
		private void CreateAnnotationPanel()
		{
			// Grid layout: row 0 holds the author and the right-aligned close button, row 1 the
			// date, row 2 a thin separator, and the star-sized row 3 the scrollable, wrapping
			// contents box.
			rootCanvas = new Canvas();
			_rootBorder = new Border();

			_rootBorder.MouseEnter += new System.Windows.Input.MouseEventHandler(_rootBorder_MouseEnter);
			_rootBorder.MouseLeave += new System.Windows.Input.MouseEventHandler(_rootBorder_MouseLeave);

			Grid grid = new Grid();
			_rootBorder.Child = grid;
			_rootBorder.BorderBrush = new SolidColorBrush(Colors.Black);
			_rootBorder.BorderThickness = new Thickness(1);
			_rootBorder.Height = 150d;
			_rootBorder.Width = 150d;
			grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
			grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
			grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
			grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
			// Alpha 175 makes the note translucent; SetGridBackground mutates this same brush to
			// 255 on mouse enter and back to 175 on mouse leave.
			grid.Background =
				new SolidColorBrush(Color.FromArgb(175, 255, 255, 230));
			_txtAuthor = new TextBlock();
			_txtAuthor.Margin = new Thickness(10,2,0,2);
			Grid.SetRow(_txtAuthor,0);
			grid.Children.Add(_txtAuthor);


			_txtDate = new TextBlock();
			_txtDate.Margin = new Thickness(10,2,0,4);
			Grid.SetRow(_txtDate, 1);

			_closeButton = new Button() { Width = 12d, Height = 12d };
			_closeButton.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			_closeButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
			_closeButton.Margin = new Thickness(0d,2d,5d,2d);
			_closeButton.Template = CreateCloseButtonTemplate();
			Rectangle rectangle = new Rectangle() { Height = 2d, Width=8d,RadiusX=1,RadiusY=1};
			rectangle.Fill = new SolidColorBrush(Color.FromArgb(255, 130, 130, 87));
			
			// Closing only collapses the panel and line; the annotation and its visuals stay on
			// the page and can be shown again by a tap.
			_closeButton.Click += new RoutedEventHandler((s, e) =>
			{
				HideAnnotationPanel();
			});
			_closeButton.Content = rectangle;
	
			grid.Children.Add(_closeButton);
			Grid.SetRow(_closeButton, 0);

			Rectangle lineBorder = new Rectangle();
			lineBorder.Height = 0.5d;
			lineBorder.Fill=new SolidColorBrush(Colors.Black);
			lineBorder.Stroke = new SolidColorBrush(Colors.Black);
			lineBorder.HorizontalAlignment =System.Windows.HorizontalAlignment.Stretch;
			lineBorder.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			lineBorder.Margin = new Thickness(10, 0, 10, 0);
			grid.Children.Add(lineBorder);
			Grid.SetRow(lineBorder, 2);

			ScrollViewer scroll = new ScrollViewer(){Margin=new Thickness(4,12,4,12)};
			_textContent = new TextBox()
			{
				TextWrapping = TextWrapping.Wrap
			};
			scroll.VerticalAlignment = _textContent.VerticalAlignment=System.Windows.VerticalAlignment.Stretch;
			scroll.HorizontalAlignment=_textContent.HorizontalAlignment=System.Windows.HorizontalAlignment.Stretch;
			scroll.Content = _textContent;
			grid.Children.Add(scroll);
			Grid.SetRow(scroll,3);

			grid.Children.Add(_txtDate);
			
			//Create connect line
			_connectLine = new Line()
			{
				Stroke = new SolidColorBrush(Colors.Black),
				StrokeThickness = 1d
			};

			// The line is added before the border, so the panel draws over the line's end.
			rootCanvas.Children.Add(_connectLine);
			rootCanvas.Children.Add(_rootBorder);
			
			pageElement.Children.Add(rootCanvas);

			// The panel starts collapsed; the Loaded handler shows and places it once it enters
			// the visual tree.
			_rootBorder.Visibility = System.Windows.Visibility.Collapsed;
			// This matrix mirrors the canvas vertically. Positions are mapped into rootCanvas
			// through TransformToVisual, so they account for the flip.
			Matrix matrix = new Matrix(1, 0, 0, -1, 0, 0);
			rootCanvas.RenderTransform = new MatrixTransform() { Matrix = matrix };

			Panel.SetZIndex(rootCanvas, 1);
			Panel.SetZIndex(_rootBorder, 5);

			_rootBorder.Loaded += new RoutedEventHandler(_rootBorder_Loaded);
		}

		/// <summary>
		/// First display happens here because placement needs the page width and the transform
		/// between page and canvas.
		/// </summary>
		void _rootBorder_Loaded(object sender, RoutedEventArgs e)
		{
			SwitchAnnotationPanel(true);
		}

		/// <summary>
		/// Changes only the alpha of the grid's existing SolidColorBrush and keeps its RGB. It
		/// assumes the background is still the brush set in CreateAnnotationPanel.
		/// </summary>
		private void SetGridBackground(byte alpha)
		{
			var grid = _rootBorder.Child as Grid;
			var background = grid.Background as SolidColorBrush;
			var color = background.Color;
			background.Color = Color.FromArgb(alpha, color.R, color.G,color.B);
		}

		/// <summary>
		/// Hovering makes the note opaque and shows the connecting line; leaving restores the
		/// translucency and hides the line.
		/// </summary>
		void _rootBorder_MouseEnter(object sender, MouseEventArgs e)
		{
			SetGridBackground(255);
			SwitchLine(true);
		}

		void _rootBorder_MouseLeave(object sender, MouseEventArgs e)
		{
			SetGridBackground(175);
			SwitchLine(false);
		}

		/// <summary>
		/// Parses a XAML template for the close button with Normal, MouseOver, Pressed, Disabled,
		/// Focused and Unfocused states. The content presenter shows the small rectangle that
		/// serves as the button's glyph.
		/// </summary>
		private ControlTemplate CreateCloseButtonTemplate()
		{
			string xaml = "\r\n            <ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='Button'>\r\n" +
				"                        <Grid>\r\n" +
				"                            <VisualStateManager.VisualStateGroups>\r\n" +
				"                                <VisualStateGroup x:Name='CommonStates'>\r\n" +
				"                                    <VisualState x:Name='Normal'/>\r\n" +
				"                                    <VisualState x:Name='MouseOver'>\r\n" +
				"                                        <Storyboard>\r\n" +
				"                                            <ObjectAnimationUsingKeyFrames BeginTime='00:00:00' Duration='00:00:00.0010000' Storyboard.TargetName='MouseOverElement' Storyboard.TargetProperty='(UIElement.Visibility)'>\r\n" +
				"                                                <DiscreteObjectKeyFrame KeyTime='00:00:00'>\r\n" +
				"                                                    <DiscreteObjectKeyFrame.Value>\r\n" +
				"                                                        <Visibility>Visible</Visibility>\r\n" +
				"                                                    </DiscreteObjectKeyFrame.Value>\r\n" +
				"                                                </DiscreteObjectKeyFrame>\r\n" +
				"                                            </ObjectAnimationUsingKeyFrames>\r\n" +
				"                                            <ColorAnimationUsingKeyFrames BeginTime='00:00:00' Duration='00:00:00.0010000' Storyboard.TargetName='Background' Storyboard.TargetProperty='(Border.Background).(SolidColorBrush.Color)'>\r\n" +
				"                                                <EasingColorKeyFrame KeyTime='00:00:00' Value='#FFFEFE80'/>\r\n" +
				"                                            </ColorAnimationUsingKeyFrames>\r\n" +
				"                                        </Storyboard>\r\n" +
				"                                        \r\n    " +
				"                                </VisualState>\r\n" +
				"                                    <VisualState x:Name='Pressed'>\r\n" +
				"                                        <Storyboard>\r\n" +
				"                                            <ObjectAnimationUsingKeyFrames BeginTime='00:00:00' Duration='00:00:00.0010000' Storyboard.TargetName='MouseOverElement' Storyboard.TargetProperty='(UIElement.Visibility)'>\r\n" +
				"                                                <DiscreteObjectKeyFrame KeyTime='00:00:00'>\r\n" +
				"                                                    <DiscreteObjectKeyFrame.Value>\r\n" +
				"                                                        <Visibility>Visible</Visibility>\r\n" +
				"                                                    </DiscreteObjectKeyFrame.Value>\r\n" +
				"                                                </DiscreteObjectKeyFrame>\r\n" +
				"                                            </ObjectAnimationUsingKeyFrames>\r\n" +
				"                                        </Storyboard>\r\n" +
				"                                        \r\n    " +
				"                                </VisualState>\r\n" +
				"                                    <VisualState x:Name='Disabled'>\r\n" +
				"                                        <Storyboard>\r\n" +
				"                                            <DoubleAnimationUsingKeyFrames Storyboard.TargetName='DisabledVisualElement' Storyboard.TargetProperty='Opacity'>\r\n" +
				"                                                <SplineDoubleKeyFrame KeyTime='0' Value='.55'/>\r\n" +
				"                                            </DoubleAnimationUsingKeyFrames>\r\n" +
				"                                        </Storyboard>\r\n" +
				"                                    </VisualState>\r\n" +
				"                                </VisualStateGroup>\r\n" +
				"                                <VisualStateGroup x:Name='FocusStates'>\r\n" +
				"                                    <VisualState x:Name='Focused'>\r\n" +
				"                                        <Storyboard>\r\n" +
				"                                            <DoubleAnimationUsingKeyFrames Storyboard.TargetName='FocusVisualElement' Storyboard.TargetProperty='Opacity'>\r\n" +
				"                                                <SplineDoubleKeyFrame KeyTime='0' Value='1'/>\r\n" +
				"                                            </DoubleAnimationUsingKeyFrames>\r\n" +
				"                                        </Storyboard>\r\n" +
				"                                    </VisualState>\r\n" +
				"                                    <VisualState x:Name='Unfocused'/>\r\n" +
				"                                </VisualStateGroup>\r\n" +
				"                            </VisualStateManager.VisualStateGroups>\r\n" +
				"                            <Border x:Name='Background' BorderThickness='1' BorderBrush='#FFB3B383' CornerRadius='1' Background='#FFEAEAC9'/>\r\n" +
				"                            <Border x:Name='MouseOverElement' BorderThickness='1' BorderBrush='#FFFEFE80' CornerRadius='2' Margin='-1' Visibility='Collapsed'/>\r\n" +
				"                            <ContentPresenter x:Name='contentPresenter' HorizontalAlignment='{TemplateBinding HorizontalContentAlignment}' VerticalAlignment='{TemplateBinding VerticalContentAlignment}' Content='{TemplateBinding Content}' ContentTemplate='{TemplateBinding ContentTemplate}'/>\r\n" +
				"                            <Rectangle x:Name='DisabledVisualElement' Fill='#FFFFFFFF' RadiusX='3' RadiusY='3' IsHitTestVisible='false' Opacity='0'/>\r\n" +
				"                            <Rectangle x:Name='FocusVisualElement' Stroke='#FF6DBDD1' StrokeThickness='1' RadiusX='2' RadiusY='2' Margin='1' IsHitTestVisible='false' Opacity='0'/>\r\n" +
				"                        </Grid>\r\n" +
				"                    </ControlTemplate>";
			return PlatformIndependent.C1LoadXaml<ControlTemplate>(xaml);
		}

		/// <summary>
		/// Copies the PDF annotation entries /T, /Contents and /CreationDate into the author,
		/// contents and date fields. Each value is expected to be a byte array, and a missing key
		/// leaves that field unchanged.
		/// </summary>
		internal void SetAnnotationInfo(Dictionary<string, Object> annot)
		{
			Object value=null;
			if (annot.TryGetValue("/T", out value))
			{
				_txtAuthor.Text = PdfEncoding.GetString(value as byte[]);
			}

			if (annot.TryGetValue("/Contents", out value))
			{
				_textContent.Text = PdfEncoding.GetString(value as byte[]);
			}

			if (annot.TryGetValue("/CreationDate", out value))
			{
				_txtDate.Text = CreateDateString(PdfEncoding.GetString(value as byte[]));
			}
		}

		/// <summary>
		/// The input is expected in the form "D:" followed by at least the 4 year digits, up to
		/// seconds. Missing trailing fields take the defaults month and day 01, time 00.
		/// </summary>
		private string CreateDateString(string str)
		{
			// Worked example: "D:YYYYMM" loses its prefix and becomes six characters, then takes
			// "0101000000".Substring(2) = "01000000", which gives "YYYY/MM/01/ 00:00:00".
			string date="";
			
			if (str.StartsWith("D:"))
			{
				str = str.Remove(0, 2);
			}
			// The padding source holds the default tail after the year, so starting at Length - 4
			// appends only the missing fields. Input shorter than 4 characters gives a negative
			// start and Substring throws; characters beyond 14, such as a time zone, are ignored.
			if (str.Length < 14)
			{
				str += "0101000000".Substring(str.Length - 4);
			}
			date = str.Substring(0, 4)+"/";
			date += str.Substring(4, 2)+"/";
			date += str.Substring(6, 2) + "/ ";
			date += str.Substring(8, 2) + ":";
			date += str.Substring(10, 2) + ":";
			date += str.Substring(12,2);
			
			return date;
		}

		/// <summary>
		/// On the first call, puts the panel's left edge at the page width minus the panel width.
		/// Example: a 600-wide page gives left 450. The top is the anchor's y for the first
		/// annotation, otherwise 10 below the previous panel's bottom. Each call then sets
		/// visibility and redraws the line.
		/// </summary>
		internal void SwitchAnnotationPanel(bool isShow)
		{
			if (!_isInitShowLocation)
			{
				//show panel at right of page and top of the last one
				Point point = pageElement.TransformToVisual(rootCanvas).Transform(_anchorPoint);

				double x = (pageElement._page.PageRectangle.Width - this._rootBorder.Width);

				Canvas.SetLeft(_rootBorder, x);
				double iniY = GetInitialY();
				if (Double.IsNaN(iniY))
				{
					Canvas.SetTop(_rootBorder, point.Y);
				}
				else
				{
					Canvas.SetTop(_rootBorder, iniY + 10);
				}
				SwitchLine(false);
				_isInitShowLocation = true;
			}
			Visibility isHidden = isShow ? Visibility.Visible : Visibility.Collapsed;
			_rootBorder.Visibility = isHidden;
			UpdateConnectLine();
		}

		/// <summary>
		/// Returns NaN for the first key of the page's annotation dictionary, which makes the
		/// caller use the anchor's y. Otherwise it returns the bottom of the panel belonging to the
		/// preceding key. Stacking therefore follows the key enumeration order of that dictionary,
		/// and Annotation must be one of its keys.
		/// </summary>
		private double GetInitialY()
		{
			if (pageElement._pageAnnotationDictionary.Keys.ToList().IndexOf(Annotation) == 0)
			{
				return Double.NaN;
			}
			else
			{
				List<Dictionary<string, Object>> list = pageElement._pageAnnotationDictionary.Keys.ToList();
				var index = list.IndexOf(Annotation) - 1;
				// The preceding panel's CurrentArea is used as-is; if that panel was never placed,
				// its NaN top carries through to the result.
				var area = pageElement._pageAnnotationDictionary[list[index]].CurrentArea;
				return area.Y + area.Height;
			}
		}

		internal void SwitchLine(bool isShow)
		{
			Visibility isHidden = isShow ? Visibility.Visible : Visibility.Collapsed;
			_connectLine.Visibility = isHidden;
		}

		/// <summary>
		/// Unlike SwitchAnnotationPanel(false), this neither places the panel nor redraws the line;
		/// it only collapses both.
		/// </summary>
		internal void HideAnnotationPanel()
		{
			_rootBorder.Visibility = Visibility.Collapsed;
			_connectLine.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Draws the line from the anchor, mapped into rootCanvas, to the panel's top-left corner.
		/// It returns early unless rootCanvas is in the visual tree, because TransformToVisual
		/// needs a shared tree. It also does nothing while the page has no size yet or while the
		/// panel is hidden.
		/// </summary>
		internal void UpdateConnectLine()
		{
			if (!PlatformIndependent.IsInVisualTree(rootCanvas))
			{
				return;
			}
			if (pageElement.ActualHeight > 0 && pageElement.ActualWidth > 0 && _rootBorder.Visibility == Visibility.Visible)
			{
				Point trans_point = pageElement.TransformToVisual(rootCanvas).Transform(_anchorPoint);
				_connectLine.X1 = trans_point.X;
				_connectLine.Y1 = trans_point.Y;
				_connectLine.X2 = Canvas.GetLeft(_rootBorder);
				_connectLine.Y2 = Canvas.GetTop(_rootBorder);
			}
		}
	}
}
