using System;
using System.Windows.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Controls.Primitives;
using C1.Util.Licensing;

namespace C1.Xaml
{
	/// <summary>
	/// Represents a control that hosts the content with a custom built-in scrollbars.
	/// </summary>
	[TemplatePart(Name = ScrollViewerElementName, Type = typeof(ScrollViewer))]
	public partial class C1ScrollViewer : ContentControl
	{
		#region static

		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveUpCommand;
		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveDownCommand;
		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveRightCommand;
		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveLeftCommand;
		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveTopCommand;
		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveBottomCommand;
		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveRightEndCommand;
		/// <summary>
		/// Internal use
		/// </summary>
		public static readonly CalviNix MoveLeftEndCommand;

		/// <summary>
		/// Internal use
		/// </summary>
		internal ScrollViewer _elementScrollViewer = null;

		/// <summary>
		/// This name must match the x:Name of the ScrollViewer in the control template.
		/// </summary>
		internal const string ScrollViewerElementName = "ScrollViewer";

		/// <summary>
		/// Identifies the ExtentHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty ExtentHeightProperty;

		/// <summary>
		/// Identifies the ExtentWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty ExtentWidthProperty;

		/// <summary>
		/// Identifies the HorizontalOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalOffsetProperty;

		/// <summary>
		/// Identifies the ScrollableHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollableHeightProperty;

		/// <summary>
		/// Identifies the ScrollableWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty ScrollableWidthProperty;

		/// <summary>
		/// Identifies the VerticalOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalOffsetProperty;

		/// <summary>
		/// Identifies the ViewportHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewportHeightProperty;

		/// <summary>
		/// Identifies the ViewportWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewportWidthProperty;

		/// <summary>
		/// Identifies the CanScrollUp dependency property.
		/// </summary>
		public static readonly DependencyProperty CanScrollUpProperty;

		/// <summary>
		/// Identifies the CanScrollRight dependency property.
		/// </summary>
		public static readonly DependencyProperty CanScrollRightProperty;

		/// <summary>
		/// Identifies the CanScrollLeft dependency property.
		/// </summary>
		public static readonly DependencyProperty CanScrollLeftProperty;

		/// <summary>
		/// Identifies the CanScrollDown dependency property.
		/// </summary>
		public static readonly DependencyProperty CanScrollDownProperty;

		/// <summary>
		/// Identifies the HorizontalSmallChange dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalSmallChangeProperty;

		/// <summary>
		/// Identifies the VerticalSmallChange dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalSmallChangeProperty;

		/// <summary>
		/// Identifies the VerticalScrollBarVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty;

		/// <summary>
		/// Identifies the HorizontalScrollBarVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty;

		public static readonly DependencyProperty ScrollModeProperty;

		/// <summary>
		/// Each command is created before the class bindings below that refer to it.
		/// </summary>
		static C1ScrollViewer()
		{
			MoveUpCommand = new CalviNix("MoveUp", typeof(C1ScrollViewer));
			MoveDownCommand = new CalviNix("MoveDown", typeof(C1ScrollViewer));
			MoveRightCommand = new CalviNix("MoveRight", typeof(C1ScrollViewer));
			MoveLeftCommand = new CalviNix("MoveLeft", typeof(C1ScrollViewer));
			MoveTopCommand = new CalviNix("MoveTop", typeof(C1ScrollViewer));
			MoveBottomCommand = new CalviNix("MoveBottom", typeof(C1ScrollViewer));
			MoveRightEndCommand = new CalviNix("MoveRightEnd", typeof(C1ScrollViewer));
			MoveLeftEndCommand = new CalviNix("MoveLeftEnd", typeof(C1ScrollViewer));

			ExtentHeightProperty = DependencyProperty.Register("ExtentHeight", typeof(double), typeof(C1ScrollViewer), null);
			ExtentWidthProperty = DependencyProperty.Register("ExtentWidth", typeof(double), typeof(C1ScrollViewer), null);
			HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(C1ScrollViewer), null);
			ScrollableHeightProperty = DependencyProperty.Register("ScrollableHeight", typeof(double), typeof(C1ScrollViewer), null);
			ScrollableWidthProperty = DependencyProperty.Register("ScrollableWidth", typeof(double), typeof(C1ScrollViewer), null);
			VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(C1ScrollViewer), null);
			ViewportHeightProperty = DependencyProperty.Register("ViewportHeight", typeof(double), typeof(C1ScrollViewer), null);
			ViewportWidthProperty = DependencyProperty.Register("ViewportWidth", typeof(double), typeof(C1ScrollViewer), null);
			// The CanScroll flags stay false until the first LayoutUpdated after a template is
			// applied.
			CanScrollUpProperty = DependencyProperty.Register("CanScrollUp", typeof(bool), typeof(C1ScrollViewer), null);
			CanScrollRightProperty = DependencyProperty.Register("CanScrollRight", typeof(bool), typeof(C1ScrollViewer), null);
			CanScrollLeftProperty = DependencyProperty.Register("CanScrollLeft", typeof(bool), typeof(C1ScrollViewer), null);
			CanScrollDownProperty = DependencyProperty.Register("CanScrollDown", typeof(bool), typeof(C1ScrollViewer), null);
			// Each button step moves 20 pixels unless it is overridden.
			HorizontalSmallChangeProperty = DependencyProperty.Register("HorizontalSmallChange", typeof(double), typeof(C1ScrollViewer), new PropertyMetadata(20.0));
            VerticalSmallChangeProperty = DependencyProperty.Register("VerticalSmallChange", typeof(double), typeof(C1ScrollViewer), new PropertyMetadata(20.0));
            // With null metadata, the defaults are the first enum values, Visibility.Visible and
            // ClickMode.Release.
            VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility", typeof(Windows.UI.Xaml.Visibility), typeof(C1ScrollViewer), null);
		    HorizontalScrollBarVisibilityProperty = DependencyProperty.Register("HorizontalScrollBarVisibility", typeof(Windows.UI.Xaml.Visibility), typeof(C1ScrollViewer), null);
		    ScrollModeProperty = DependencyProperty.Register("ScrollMode", typeof(Windows.UI.Xaml.Controls.ClickMode), typeof(C1ScrollViewer), null);

			// These class-level bindings make every instance handle the eight commands without any
			// per-instance setup. All of them route to the single OnCommand.
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveUpCommand, new ExecutedRoutedEventHandler(OnCommand)));
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveDownCommand, new ExecutedRoutedEventHandler(OnCommand)));
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveRightCommand, new ExecutedRoutedEventHandler(OnCommand)));
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveLeftCommand, new ExecutedRoutedEventHandler(OnCommand)));
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveTopCommand, new ExecutedRoutedEventHandler(OnCommand)));
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveBottomCommand, new ExecutedRoutedEventHandler(OnCommand)));
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveRightEndCommand, new ExecutedRoutedEventHandler(OnCommand)));
			CommandManager.RegisterClassCommandBinding(typeof(C1ScrollViewer), new CommandBinding(MoveLeftEndCommand, new ExecutedRoutedEventHandler(OnCommand)));
		}

		/// <summary>
		/// The target is always a C1ScrollViewer, because the bindings are registered for that type
		/// only. A command not in the list does nothing.
		/// </summary>
		private static void OnCommand(object target, ExecutedRoutedEventArgs args)
		{
			C1ScrollViewer scroll = (C1ScrollViewer)target;

			if (args.Command == MoveUpCommand)
			{
				scroll.ScrollUp();
			}
			else if (args.Command == MoveDownCommand)
			{
				scroll.ScrollDown();
			}
			else if (args.Command == MoveRightCommand)
			{
				scroll.ScrollRight();
			}
			else if (args.Command == MoveLeftCommand)
			{
				scroll.ScrollLeft();
			}
			else if (args.Command == MoveTopCommand)
			{
				scroll.ScrollToTop();
			}
			else if (args.Command == MoveBottomCommand)
			{
				scroll.ScrollToBottom();
			}
			else if (args.Command == MoveRightEndCommand)
			{
				scroll.ScrollToRightEnd();
			}
			else if (args.Command == MoveLeftEndCommand)
			{
				scroll.ScrollToLeftEnd();
			}
		}

		#endregion static

		#region API
		/// <summary>
		/// Scrolls the content to the specified vertical offset.
		/// </summary>
		/// <param name="offset">Value of <see cref="VerticalOffset"/> of the destination.</param>
		public void ScrollToVerticalOffset(double offset)
		{
			// Throws until OnApplyTemplate has found the inner ScrollViewer, so scrolling cannot
			// be requested before the template loads.
			EnsureIsLoaded();

			_elementScrollViewer.ScrollToVerticalOffset(offset);
		}

		/// <summary>
		/// Scrolls the content to the specified horizontal offset.
		/// </summary>
		/// <param name="offset">Value of <see cref="HorizontalOffset"/> of the destination.</param>
		public void ScrollToHorizontalOffset(double offset)
		{
			EnsureIsLoaded();

			_elementScrollViewer.ScrollToHorizontalOffset(offset);
		}

		/// <summary>
		/// Scroll the content vertically towards the beginning.
		/// </summary>
		public void ScrollUp()
		{
		    // The offset is not clamped here. At offset 10 with a step of 20, -10 is passed to the
		    // inner ScrollViewer.
		    ScrollToVerticalOffset(VerticalOffset - VerticalSmallChange);
		}

		/// <summary>
		/// Scroll the content vertically towards the end.
		/// </summary>
		public void ScrollDown()
		{
            ScrollToVerticalOffset(VerticalOffset + VerticalSmallChange);
		}

		/// <summary>
		/// Scroll the content horizontally towards the end.
		/// </summary>
		public void ScrollRight()
		{
			// The sum is passed on unclamped, and it may exceed ScrollableWidth.
			ScrollToHorizontalOffset(HorizontalOffset + HorizontalSmallChange);
		}

		/// <summary>
		/// Scroll the content horizontally towards the beginning.
		/// </summary>
		public void ScrollLeft()
		{
			ScrollToHorizontalOffset(HorizontalOffset - HorizontalSmallChange);
		}

		/// <summary>
		/// Scroll the content to its top left corner.
		/// </summary>
		public void ScrollToHome()
		{
			// These are two separate calls, each checking the template. The vertical move happens
			// before the horizontal one.
			ScrollToTop();
			ScrollToLeftEnd();
		}

		/// <summary>
		/// Scroll the content to its bottom right corner.
		/// </summary>
		public void ScrollToEnd()
		{
			ScrollToBottom();
			ScrollToRightEnd();
		}

		/// <summary>
		/// Scroll the content towards the beginning.
		/// </summary>
		public void ScrollToTop()
		{
			ScrollToVerticalOffset(0);
		}

		/// <summary>
		/// Scroll the content towards the end.
		/// </summary>
		public void ScrollToBottom()
		{
			// The target is ExtentHeight - ViewportHeight, for example 1000 - 400 = 600. When the
			// content is shorter than the viewport this is negative, and it is passed on
			// unchanged.
			ScrollToVerticalOffset(ExtentHeight - ViewportHeight);
		}

		/// <summary>
		/// Scroll the content horizontally towards end.
		/// </summary>
		public void ScrollToRightEnd()
		{
			// The target is ExtentWidth - ViewportWidth and goes unchanged to the inner viewer,
			// even when it is negative.
			ScrollToHorizontalOffset(ExtentWidth - ViewportWidth);
		}

		/// <summary>
		/// Scroll the content horizontally towards beginning.
		/// </summary>
		public void ScrollToLeftEnd()
		{
			ScrollToHorizontalOffset(0);
		}
		#endregion API

		private void InitializeScrollViewerPart()
		{
			// These one-way bindings are the only source of the offset, extent, scrollable and
			// viewport values, because their properties expose getters only. Until a template is
			// applied they read as the double default 0.
			SetBinding(VerticalOffsetProperty, (new Binding()).From(_elementScrollViewer, x => x.VerticalOffset));
			SetBinding(HorizontalOffsetProperty, (new Binding()).From(_elementScrollViewer, x => x.HorizontalOffset));
			SetBinding(ExtentHeightProperty, (new Binding()).From(_elementScrollViewer, x => x.ExtentHeight));
			SetBinding(ExtentWidthProperty, (new Binding()).From(_elementScrollViewer, x => x.ExtentWidth));
			SetBinding(ScrollableHeightProperty, (new Binding()).From(_elementScrollViewer, x => x.ScrollableHeight));
			SetBinding(ScrollableWidthProperty, (new Binding()).From(_elementScrollViewer, x => x.ScrollableWidth));
			SetBinding(ViewportHeightProperty, (new Binding()).From(_elementScrollViewer, x => x.ViewportHeight));
			SetBinding(ViewportWidthProperty, (new Binding()).From(_elementScrollViewer, x => x.ViewportWidth));
			// The inner bars are set to Hidden so that only the custom buttons show. CanScroll*
			// still reads the inner viewer's computed visibility, combined with this control's own
			// VerticalScrollBarVisibility and HorizontalScrollBarVisibility.
			_elementScrollViewer.VerticalScrollBarVisibility = Windows.UI.Xaml.Controls.ScrollBarVisibility.Hidden;
			_elementScrollViewer.HorizontalScrollBarVisibility = Windows.UI.Xaml.Controls.ScrollBarVisibility.Hidden;
			// This handler is attached once per template application, to the part found by that
			// application.
			_elementScrollViewer.LayoutUpdated += _elementScrollViewer_LayoutUpdated;
		}

		#region Private
		private void SetCustomDefaultValues()
		{
            // Licensing runs once per instance, from the constructor.
            LicenseHelper.License(typeof(C1ScrollViewer), this);
        }
        
		/// <summary>
		/// Runs after every layout pass of the inner ScrollViewer, so the four CanScroll flags
		/// follow scrolling, resizing and content changes without separate change handlers. A
		/// direction counts as scrollable only when this control's own visibility setting and the
		/// inner viewer's computed visibility both allow it, and the offset is not yet at that
		/// edge. For example, with extent 1000, viewport 400 and offset 600: CanScrollUp is true,
		/// and CanScrollDown is false because 600 &lt; 600 fails.
		/// </summary>
		private void _elementScrollViewer_LayoutUpdated(object sender, object e)
		{
			var vScrollbarVis = VerticalScrollBarVisibility.ToBool() && _elementScrollViewer.ComputedVerticalScrollBarVisibility.ToBool();
			CanScrollUp = vScrollbarVis && VerticalOffset > 0 && ScrollableHeight > 0;
			CanScrollDown = vScrollbarVis && VerticalOffset < ExtentHeight - ViewportHeight && ScrollableHeight > 0;

			var hScrollBarVis = HorizontalScrollBarVisibility.ToBool() && _elementScrollViewer.ComputedHorizontalScrollBarVisibility.ToBool();
			CanScrollLeft = hScrollBarVis && HorizontalOffset > 0 && ScrollableWidth > 0;
			CanScrollRight = hScrollBarVis && HorizontalOffset < ExtentWidth - ViewportWidth && ScrollableWidth > 0;
		}

		/// <summary>
		/// This is the single guard used by both offset methods, so every public scroll method has
		/// the same precondition.
		/// </summary>
		private void EnsureIsLoaded()
		{
			if (_elementScrollViewer == null)
			{
				throw new Exception("Template not applied");
			}
		}
		#endregion Private

		#region public properties
		/// <summary>
		/// Gets the height of the content.
		/// </summary>
		public double ExtentHeight
		{
			get { return (double)GetValue(ExtentHeightProperty); }
		}

		/// <summary>
		/// Gets the width of the content.
		/// </summary>
		public double ExtentWidth
		{
			get { return (double)GetValue(ExtentWidthProperty); }
		}

		/// <summary>
		/// Gets the horizontal distance the content has been scrolled.
		/// </summary>
		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
		}

		/// <summary>
		/// Gets the vertical scrollable range.
		/// </summary>
		public double ScrollableHeight
		{
			get { return (double)GetValue(ScrollableHeightProperty); }
		}

		/// <summary>
		/// Gets the horizontal scrollable range.
		/// </summary>
		public double ScrollableWidth
		{
			get { return (double)GetValue(ScrollableWidthProperty); }
		}

		/// <summary>
		/// Gets the vertical distance the content has been scrolled.
		/// </summary>
		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
		}

		/// <summary>
		/// Gets the height of the content currently visible in the scroller.
		/// </summary>
		public double ViewportHeight
		{
			get { return (double)GetValue(ViewportHeightProperty); }
		}

		/// <summary>
		/// Gets the width of the current visible content.
		/// </summary>
		public double ViewportWidth
		{
			get { return (double)GetValue(ViewportWidthProperty); }
		}

		/// <summary>
		/// Gets a value that indicates it's possible to scroll up (vertically towards the beginning).
		/// </summary>
		public bool CanScrollUp
		{
			get { return (bool)GetValue(CanScrollUpProperty); }
			internal set { SetValue(CanScrollUpProperty, value); }
		}

		/// <summary>
		/// Gets a value that indicates it's possible to scroll right (horizontally towards the end).
		/// </summary>
		public bool CanScrollRight
		{
			get { return (bool)GetValue(CanScrollRightProperty); }
			internal set { SetValue(CanScrollRightProperty, value); }
		}

		/// <summary>
		/// Gets a value that indicates it's possible to scroll left (horizontally towards the beginning).
		/// </summary>
		public bool CanScrollLeft
		{
			get { return (bool)GetValue(CanScrollLeftProperty); }
			internal set { SetValue(CanScrollLeftProperty, value); }
		}

		/// <summary>
		/// Gets a value that indicates it's possible to scroll down (vertically towards the end).
		/// </summary>
		public bool CanScrollDown
		{
			get { return (bool)GetValue(CanScrollDownProperty); }
			internal set { SetValue(CanScrollDownProperty, value); }
		}

		/// <summary>
		/// Gets or sets small change amount for horizontal scrolling.
		/// </summary>
		public double HorizontalSmallChange
		{
			get { return (double)GetValue(HorizontalSmallChangeProperty); }
			set { SetValue(HorizontalSmallChangeProperty, value); }
		}

		/// <summary>
		/// Gets or sets small change amount for vertical scrolling.
		/// </summary>
		public double VerticalSmallChange
		{
			get { return (double)GetValue(VerticalSmallChangeProperty); }
			set { SetValue(VerticalSmallChangeProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the vertical scroll bar is visible.
		/// </summary>
		public Visibility VerticalScrollBarVisibility
		{
			get { return (Visibility)GetValue(VerticalScrollBarVisibilityProperty); }
			set { SetValue(VerticalScrollBarVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the horizontal scroll bar is visible.
		/// </summary>
		public Visibility HorizontalScrollBarVisibility
		{
			get { return (Visibility)GetValue(HorizontalScrollBarVisibilityProperty); }
			set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the scrolling mode for <see cref="C1ScrollViewer"/> buttons.
		/// </summary>
		public Windows.UI.Xaml.Controls.ClickMode ScrollMode
		{
			get { return (Windows.UI.Xaml.Controls.ClickMode)GetValue(ScrollModeProperty); }
			set { SetValue(ScrollModeProperty, value); }
		}
		#endregion public properties

		public C1ScrollViewer()
		{
			// This selects the default style keyed to this type, which supplies the template
			// holding the "ScrollViewer" part.
			DefaultStyleKey = typeof(C1ScrollViewer);
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Errors are collected first, then decided on. A null Template returns silently, design
		/// mode never throws, and otherwise a missing required part raises
		/// InvalidOperationException with the collected details.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			OnBeforeApplyTemplate();

			var errorDetails = string.Empty;
			base.OnApplyTemplate();
			// With required set to true, a missing or wrongly typed "ScrollViewer" part is
			// recorded in errorDetails. The field then becomes null, and every scroll call after
			// that throws.
			_elementScrollViewer = GetTemplateChild<ScrollViewer>(ScrollViewerElementName, required: true, errors: ref errorDetails);
			// Bindings and the layout handler are set up only when the part exists, so nothing is
			// attached to null.
			if (_elementScrollViewer != null)
			{
				InitializeScrollViewerPart();
			}

			if (!string.IsNullOrEmpty(errorDetails))
			{
				if (Template == null)
				{
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1ScrollViewer.\nDetails: {0}", errorDetails));
				}
			}
		}

		#region Improved templating API
		/// <summary>
		/// The as cast yields null both when the child is absent and when it has another type. The
		/// helper is given the raw child so it can record which case occurred.
		/// </summary>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var foundChild = GetTemplateChild(childName);

			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, foundChild, required, ref errors);

			return foundChild as T;
		}

		/// <summary>
		/// This reads from the given root's Resources rather than from the template's named parts.
		/// Errors are appended to the same string as the part errors.
		/// </summary>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var foundChild = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, foundChild, required, ref errors);

			return foundChild as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
		#endregion
	}

	/// <summary>
	/// This maps true to 1 and false to 0 for Opacity. The value must be a bool, and any other
	/// value fails the cast. Only one-way use is supported.
	/// </summary>
	public class OpacityConverter : Windows.UI.Xaml.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			return (bool)value ? 1 : 0;
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Reveals its content by reporting a fraction, Slide, of its measured size along
	/// SlideDirection.
	/// </summary>
	public class C1SlideContentControl : Windows.UI.Xaml.Controls.ContentControl
	{
		public C1SlideContentControl()
		{
			// Stretching makes the content fill the reduced arrange size rather than aligning
			// inside it.
			HorizontalContentAlignment = Windows.UI.Xaml.HorizontalAlignment.Stretch;
			VerticalContentAlignment = Windows.UI.Xaml.VerticalAlignment.Stretch;

		}

		public C1ExpandDirection SlideDirection
		{
			get { return (C1ExpandDirection)GetValue(SlideDirectionProperty); }
			set { SetValue(SlideDirectionProperty, value); }
		}

		public double Slide
		{
			get { return (double)GetValue(SlideProperty); }
			set { SetValue(SlideProperty, value); }
		}

		public static readonly Windows.UI.Xaml.DependencyProperty SlideDirectionProperty =
			Windows.UI.Xaml.DependencyProperty.Register("SlideDirection", typeof(C1ExpandDirection), typeof(C1SlideContentControl), new Windows.UI.Xaml.PropertyMetadata(C1ExpandDirection.Down, OnPropertyChanged));

		public static readonly Windows.UI.Xaml.DependencyProperty SlideProperty =
			Windows.UI.Xaml.DependencyProperty.Register("Slide", typeof(double), typeof(C1SlideContentControl), new Windows.UI.Xaml.PropertyMetadata(1.0, OnPropertyChanged));

		/// <summary>
		/// Both properties only invalidate measure. The resulting layout pass then re-runs
		/// ArrangeOverride, which updates the clip.
		/// </summary>
		static void OnPropertyChanged(Windows.UI.Xaml.DependencyObject d, Windows.UI.Xaml.DependencyPropertyChangedEventArgs a)
		{
			(d as C1SlideContentControl).InvalidateMeasure();
		}

		protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
		{
			var size = base.MeasureOverride(availableSize);
			// Only the axis named by SlideDirection is scaled by Slide, and the other keeps its
			// measured size. For example, content measuring 300x200 with Down and Slide 0.25
			// reports 300x50. With the default Slide of 1 it reports full size.
			return new Windows.Foundation.Size(size.Width * ((SlideDirection == C1ExpandDirection.Left || SlideDirection == C1ExpandDirection.Right) ? Slide : 1), 
												size.Height * ((SlideDirection == C1ExpandDirection.Up || SlideDirection == C1ExpandDirection.Down) ? Slide : 1));
		}

		protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size finalSize)
		{
			finalSize = base.ArrangeOverride(finalSize);
			// The content is arranged inside the reduced size. Clipping to that size hides
			// whatever the content draws beyond it while partly slid. The clip starts at 0,0, so
			// the top-left portion stays visible for every SlideDirection. Slide of 1 or more
			// removes the clip.
			if (Slide < 1)
			{
				var mask = new Windows.UI.Xaml.Media.RectangleGeometry();
				mask.Rect = new Windows.Foundation.Rect(0, 0, finalSize.Width, finalSize.Height);
				this.Clip = mask;
			}
			else
			{
				this.Clip = null;
			}
			return finalSize;
		}
	}
}
