using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Collections.Generic;

namespace C1.WPF
{
	/// <summary>
	/// C1Window is a Window-like control, that holds content and can be docked into dialogs/windows.<br />
	/// When C1Window instance is the first one in its canvas to be shown with the Show method, its parent is set into the canvas; when the last one is closed, it is removed from the canvas.<br />
	/// Do not move that window from its canvas nor change its parent when at least one instance of C1Window exists in the canvas not closed yet.
	/// </summary>
    [System.ComponentModel.LicenseProviderAttribute()]
	[TemplatePart(Name = C1Window.DragElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = C1Window.RootElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = C1Window.CloseElementName, Type = typeof(Button))]
	[TemplatePart(Name = C1Window.ResizeElementName, Type = typeof(Border))]
	[TemplatePart(Name = C1Window.ContentElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = C1Window.MaximizeElementName, Type = typeof(Button))]
	[TemplatePart(Name = C1Window.MinimizeElementName, Type = typeof(Button))]
    [TemplateVisualState(Name = "Active", GroupName = "ActiveStates")]
    [TemplateVisualState(Name = "Inactive", GroupName = "ActiveStates")]
    [TemplateVisualState(Name = "Floating", GroupName = "WindowStateStates")]
    [TemplateVisualState(Name = "Maximized", GroupName = "WindowStateStates")]
    [TemplateVisualState(Name = "Minimized", GroupName = "WindowStateStates")]
    [TemplateVisualState(Name = "Dragged", GroupName = "DragStates")]
    [TemplateVisualState(Name = "Still", GroupName = "DragStates")]
    [TemplateVisualState(Name = "Open", GroupName = "OpenStates")]
    [TemplateVisualState(Name = "Closed", GroupName = "OpenStates")]
	public class C1Window : C1HeaderedContentControl
	{
		private C1TapHelper _tapHelper;
		private C1DragHelper _dragHelper;

		private const int ZIndex = -10000;
		private const int maxWindowHistory = 5;

		internal static Dictionary<System.Windows.Controls.Canvas, Context> _contexts = new Dictionary<System.Windows.Controls.Canvas, Context>();
		internal static System.Windows.Controls.Canvas _defaultCanvas;
		internal System.Windows.Controls.Canvas _canvas;
		internal Context _context;
		private Point _resizeDir;
		private double virtualWidth;
		private double virtualHeight;
		private Tuple<AdornerLayer, ContentAdorner> _activeAdorner;
		private bool _resizing = false;
		private bool _hasSetPreviousState = false;
		private Rect restore;
		private C1WindowState _previousState;
		private Size minSize;
        private bool internalLoaded = false;

		private bool _hasClosed;
        private Storyboard _closeStoryboard;

        private EventHandler winUnloadTimerTickHandler = null;
        private DispatcherTimer timer = null;

		private bool _throwIsActiveChanged = true;
		private bool _throwWindowStateChanged = true;

        /// <summary>
        /// Occurs after the C1Window instance has closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Occurs when the C1Window instance is closing.
        /// </summary>
        public event CancelEventHandler Closing;

		/// <summary>
		/// Initializes a new instance of the C1Window class.
		/// </summary>
		public C1Window()
		{
			Loaded += (a, b) =>
			{
				ChangeVisualStateActive(false);
				ChangeVisualStateWindowState(false);
				ChangeVisualStateDrag(false);
			};
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Brings the C1Window instance to the front of other C1 windows.
		/// </summary>
		public void BringToFront()
		{
			// Skipped after closing, and also while internalLoaded is set, which is the case after
			// a Loaded that comes within 100 ms of an Unloaded, as when the window is re-parented;
			// this keeps such a reload from reordering windows or stealing activation.
			if (!_hasClosed && !internalLoaded)
			{
				// Remove then Add moves this window to the end of WindowOrder, which is the top of
				// the z-order.
				_context.WindowOrder.Remove(this);
				_context.WindowOrder.Add(this);
				fixWindowOrder();
				IsActive = true;
			}
		}

		/// <summary>
		/// Centers the C1Window instance on screen.
		/// </summary>
        public void CenterOnScreen()
        {
            OnLayout(() => {
                // A window larger than the canvas is pinned to 0 instead of getting a negative
                // offset.
                if (CanvasWidth < this.ActualWidth)
                {
                    Left = 0;
                }
                else
                {
                    Left = (CanvasWidth - this.ActualWidth) / 2;
                }

                if (CanvasHeight < this.ActualHeight)
                {
                    Top = 0;
                }
                else
                {
                    Top = (CanvasHeight - this.ActualHeight) / 2;
                }
            });
        }

		/// <summary>
		/// Shows the C1Window instance, and gives it focus.
		/// </summary>
		public void Show()
		{
			VerifyCanShow();

			// The window is added to its canvas only once; showing it again just makes it visible
			// and brings it forward.
			if (!_canvas.Children.Contains(this))
			{
				_canvas.Children.Add(this);
			}
			// Throws when the default canvas holds windows but was never put into a visual tree,
			// except while the main window is still loading.
			VerifyDefaultCanvasInserted();


            this.Visibility = Visibility.Visible;
            this.IsEnabled = true;


			BringToFront();
			BringPopupToFront();
			
		}

		/// <summary>
		/// Shows C1Window instance as modal, and gives it focus.
		/// </summary>
		public void ShowModal()
		{
			VerifyCanShow();
			// Gets in the way of calling ShowModal again on a window that is already in its canvas
			// and visible.
			if (IsModalShown())
                throw new InvalidOperationException("ShowModal can be called only on hidden windows.");
			if (!_canvas.Children.Contains(this))
			{
				_canvas.Children.Add(this);
			}
			VerifyDefaultCanvasInserted();

			// Remove then Add puts this window last, so it becomes the top modal window in
			// fixWindowOrder.
			_context.ModalWindow.Remove(this);
			_context.ModalWindow.Add(this);

			this.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Cycle);

    
            // A high ZIndex puts the window above the others at once; fixWindowOrder later
            // replaces it with its computed slot.
            this.SetValue(Panel.ZIndexProperty, 100000);
			IsActive = true;


            this.Visibility = Visibility.Visible;
            this.IsEnabled = true;


			// If focus cannot be taken yet, focus is tried again on Loaded; the handler is never
			// removed, so each later Loaded focuses the window again.
			if (!this.Focus())
			{
				// Flipping IsTabStop on and off leaves the value false as before.
				this.IsTabStop = true;
				this.IsTabStop = false;

				this.Loaded += (s, e) => this.Focus();
			}

			BringPopupToFront();
		}

		internal bool IsModalShown() 
		{
            return _canvas.Children.Contains(this) && this.Visibility == Visibility.Visible;
        }


		/// <summary>
		/// Hides the C1Window instance.
		/// </summary>
		public void Hide()
		{
            // Hidden windows keep their place in WindowOrder and ModalWindow; fixWindowOrder only
            // leaves them out of the modal shading.
            this.Visibility = Visibility.Collapsed;
            this.IsEnabled = false;

			fixWindowOrder();
		}

		/// <summary>
		/// Closes the C1Window instance.
		/// </summary>
		public void Close()
		{
			// Close runs at most once; later calls do nothing, including the one made by
			// OnDialogResultChanged.
			if (_hasClosed)
			{
				return;
			}

			if (Closing != null)
			{
				var e = new CancelEventArgs();
				Closing(this, e);
				// A cancelled close resets DialogResult to None, so the same result can be set
				// again later and still reach Close.
				if (e.Cancel)
				{
					DialogResult = MessageBoxResult.None;
					return;
				}
			}

			VisualStateManager.GoToState(this, "Closed", true);
			// Without a "Closed" storyboard in the template the cleanup runs at once; otherwise
			// the storyboard's Completed handler added in OnAfterApplyTemplate runs it.
			if (_closeStoryboard == null)
			{
				OnCloseCompleted();
			}

			// The adorner made for the active application window in SetCustomDefaultValues is
			// removed here, so that per-window canvas leaves the visual tree.
			if (_activeAdorner != null && _activeAdorner.Item1 != null)
			{
				_activeAdorner.Item1.Remove(_activeAdorner.Item2);
				_activeAdorner = null;
			}
		}

		private void OnCloseCompleted()
		{
			_context.ModalWindow.Remove(this);
			if (this == _context.ActiveWindow)
			{
				_context.ActiveWindow = null;
			}
			while (_context.PreviousActiveWindows.Remove(this)) ;
			// Activation falls back to the most recent remaining window in the history.
			if (_context.PreviousActiveWindows.Count > 0)
			{
				_context.PreviousActiveWindows.Last().IsActive = true;
			}
			_context.WindowOrder.Remove(this);
			fixWindowOrder();



            // Collapsing before removing from the canvas keeps the window from being drawn in the
            // frame between the two steps.
            this.Visibility = Visibility.Collapsed;
			_canvas.SizeChanged -= CanvasSizeChanged;
			_canvas.Children.Remove(this);

			// Set only after the cleanup above, so the IsActive changes it triggers still run
			// against the context.
			_hasClosed = true;
			if (_context.ActiveWindow != null)
			{
				_context.ActiveWindow.Focus();
			}
			if (Closed != null)
				Closed(this, EventArgs.Empty);

			// Allow new window to do a GC
			if(_context.ModalWindow.Count == 0 && _context.PreviousActiveWindows.Count == 0 && _context.ActiveWindow == null)
			{
				_contexts.Remove(_canvas);
			}
		}

		/// <summary>
		/// Gets or sets the Canvas instance that is the parent of the C1Window instance. This value can be set only if the C1Window instance is not shown.
		/// </summary>
		/// <exception cref="ArgumentNullException">The value is null.</exception>
		/// <exception cref="InvalidOperationException">The C1Window instance has already opened.</exception>
        public System.Windows.Controls.Canvas Canvas
		{
			get
			{
				return _canvas;
			}
			set
			{
                // Null is rejected before any state changes, so a bad value leaves the old canvas
                // and context in place.
                if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// The canvas can only change while the window is not inside its current canvas and
				// has never been closed.
				if (_hasClosed || (_canvas != null && _canvas.Children.Contains(this)))
				{
					throw new InvalidOperationException("Cannot change Canvas when window has opened");
				}

				if (_canvas != null)
				{
					_canvas.SizeChanged -= CanvasSizeChanged;
					_context.WindowOrder.Remove(this);
					fixWindowOrder();
				}
				_canvas = value;
				var oldContext = _context;
				_canvas.SizeChanged += CanvasSizeChanged;

				// Windows that share a canvas share one Context, so ordering and activation work
				// only among windows in the same canvas.
				if (!_contexts.TryGetValue(_canvas, out _context))
				{
                    System.Windows.Controls.Canvas def = null;
					// When the new canvas has no context yet, the context of the old canvas is
					// dropped and emptied once no window is left in it, and a new one is made for
					// the new canvas.
					foreach (var kvp in _contexts)
					{
						if (kvp.Value.Equals(oldContext))
						{
							def = kvp.Key;
							break;
						}
					}

					if (def != null && oldContext.WindowOrder.Count == 0)
					{
						_contexts.Remove(def);
						oldContext.WindowOrder.Clear();
						oldContext.ModalWindow.Clear();
						oldContext.PreviousActiveWindows.Clear();
						oldContext.ActiveWindow = null;
					}
					_contexts[_canvas] = _context = new Context();
				}
				
				_context.WindowOrder.Add(this);
				// Runs the size handler once at once so position, modal layer size and clip match
				// the new canvas before any real resize.
				CanvasSizeChanged(_canvas, null);
			}
		}

		/// <summary>
		/// Adds default popup canvas to visual tree if it has not already been added. Required for this control to be able to open.
		/// </summary>
		/// <param name="panel">Popup will get inserted to this panel</param>
		public static void AddDefaultPopupToVisualTree(Panel panel)
		{

			InitializeDefaultCanvas();
			UIElement adorned = panel as UIElement;
			if (adorned == null)
				return;

			AdornerLayer layer = AdornerLayer.GetAdornerLayer(adorned);

			if (layer == null)
				return;

			layer.Add(new ContentAdorner(adorned, _defaultCanvas));
		}

		internal class ContentAdorner : Adorner
		{
			private UIElement Adorning;

			public ContentAdorner(UIElement adorned, UIElement adorning) : base(adorned)
			{
				Adorning = adorning;
				AddVisualChild(adorning);
			}

			protected override int VisualChildrenCount
			{
				get
				{
					return 1;
				}
			}

			protected override Visual GetVisualChild(int index)
			{
				if (index == 0 && Adorning != null)
					return Adorning;

				return base.GetVisualChild(index);
			}

			protected override Size ArrangeOverride(Size finalSize)
			{
				Adorning.Arrange(new Rect(new Point(), finalSize));

				return finalSize;
			}
		}

        /// <summary>
        /// Gets or sets the resources that should be used by the C1Window.
        /// </summary>
        public static System.Windows.ResourceDictionary ThemeResources
        {
            get
            {
                InitializeDefaultCanvas();
                return _defaultCanvas.Resources;
            }
            set
            {
                InitializeDefaultCanvas();
                _defaultCanvas.Resources = value;
            }
        }

		internal class Context
		{
			/// <summary>
			/// The active window.
			/// </summary>
			public C1Window ActiveWindow;

			/// <summary>
			/// Popup instance that everythings goes in.
			/// </summary>
			public Popup Popup;  

			/// <summary>
			///  Stores the previous active windows for when the C1Window instance closes.
			/// </summary>
			public List<C1Window> PreviousActiveWindows = new List<C1Window>();
			
			/// <summary>
			/// C1Window instances in z-order.
			/// </summary>
			public List<C1Window> WindowOrder = new List<C1Window>();
			/// <summary>
			/// Modal C1Window instances.
			/// </summary>
			public List<C1Window> ModalWindow = new List<C1Window>();
			/// <summary>
			/// Rectangle to block the content when modal window shown.
			/// </summary>
            public Rectangle ModalLayer = new Rectangle();
		}

		static C1Window()
		{
			LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(C1Window),
				new PropertyMetadata(
					// when Left is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						double oldValue = (double)e.OldValue;
						self.OnLeftChanged(oldValue);
					})
				)
			);

			TopProperty = DependencyProperty.Register("Top", typeof(double), typeof(C1Window),
				new PropertyMetadata(
					// when Top is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						double oldValue = (double)e.OldValue;
						self.OnTopChanged(oldValue);
					})
				)
			);

			IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(C1Window),
				new PropertyMetadata(
					// when IsActive is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						bool oldValue = (bool)e.OldValue;
						self.OnIsActiveChanged(oldValue);
						if (self.IsActiveChanged != null && self._throwIsActiveChanged)
						{
							self.IsActiveChanged(self, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
						}


						self.ChangeVisualStateActive(true);
					})
				)
			);

			IsResizableProperty = DependencyProperty.Register("IsResizable", typeof(bool), typeof(C1Window),
				new PropertyMetadata(
					// IsResizable = true
					true,
					// when IsResizable is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						bool oldValue = (bool)e.OldValue;
						self.OnIsResizableChanged(oldValue);
					})
				)
			);

			ModalBackgroundProperty = DependencyProperty.Register("ModalBackground", typeof(Brush), typeof(C1Window));

			ShowMaximizeButtonProperty = DependencyProperty.Register("ShowMaximizeButton", typeof(bool), typeof(C1Window),
				new PropertyMetadata(
					// CanMaximize = true
					true,
					// when CanMaximize is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						bool oldValue = (bool)e.OldValue;
						self.OnShowMaximizeButtonChanged(oldValue);
					})
				)
			);

			ShowCloseButtonProperty = DependencyProperty.Register("ShowCloseButton", typeof(bool), typeof(C1Window),
				new PropertyMetadata(
					// CanClose = true
					true,
					// when CanClose is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						bool oldValue = (bool)e.OldValue;
						self.OnShowCloseButtonChanged(oldValue);
					})
				)
			);

			DialogResultProperty = DependencyProperty.Register("DialogResult", typeof(MessageBoxResult), typeof(C1Window),
				new PropertyMetadata(
					// DialogResult = none
					MessageBoxResult.None,
					// when DialogResult is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						MessageBoxResult oldValue = (MessageBoxResult)e.OldValue;
						self.OnDialogResultChanged(oldValue);
					})
				)
			);

			ShowMinimizeButtonProperty = DependencyProperty.Register("ShowMinimizeButton", typeof(bool), typeof(C1Window),
				new PropertyMetadata(
					// CanMinimize = true
					true,
					// when CanMinimize is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						bool oldValue = (bool)e.OldValue;
						self.OnShowMinimizeButtonChanged(oldValue);
					})
				)
			);

			WindowStateProperty = DependencyProperty.Register("WindowState", typeof(C1WindowState), typeof(C1Window),
				new PropertyMetadata(
					// default is Floating
					C1WindowState.Floating,
					// when state is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						C1WindowState oldValue = (C1WindowState)e.OldValue;
						self.OnWindowStateChanged(oldValue);
						if (self.WindowStateChanged != null && self._throwWindowStateChanged)
						{
							self.WindowStateChanged(self, new PropertyChangedEventArgs<C1WindowState> { OldValue = (C1WindowState)e.OldValue, NewValue = (C1WindowState)e.NewValue });
						}

						self.ChangeVisualStateWindowState(true);
					})
				)
			);

			IsDraggableProperty = DependencyProperty.Register("IsDraggable", typeof(bool), typeof(C1Window),
				new PropertyMetadata(true));

			IsDraggingProperty = DependencyProperty.Register("IsDragging", typeof(bool), typeof(C1Window),
				new PropertyMetadata(
					// when dragging is changed
					new PropertyChangedCallback((d, e) =>
					{
						var self = d as C1Window;
						System.Diagnostics.Debug.Assert((self != null));
						self.ChangeVisualStateDrag(true);
					})
				)
			);

            MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1Window));

            PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1Window));
            ButtonBackgroundProperty = DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(C1Window));
            ButtonForegroundProperty = DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(C1Window));

			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Window), new FrameworkPropertyMetadata(typeof(C1Window)));
		}

		protected void ChangeVisualStateActive(bool useTransitions)
		{
			if (IsActive)
			{
				VisualStateHelper.GoToState(this, "Active", useTransitions);
			}
			else
			{
				VisualStateHelper.GoToState(this, "Inactive", useTransitions);
			}
		}

		protected void ChangeVisualStateWindowState(bool useTransitions)
		{
			switch (WindowState)
			{
				case C1WindowState.Floating:
					VisualStateHelper.GoToState(this, "Floating", useTransitions);
					break;
				case C1WindowState.Maximized:
					VisualStateHelper.GoToState(this, "Maximized", useTransitions);
					break;
				case C1WindowState.Minimized:
					VisualStateHelper.GoToState(this, "Minimized", useTransitions);
					break;
			}
		}

        internal void HideHeader()
        {
            if (_elementDrag != null)
            {
                _elementDrag.Visibility = Visibility.Collapsed;
            }
        }

		protected void ChangeVisualStateDrag(bool useTransitions)
		{
			if (IsDragging)
			{
				VisualStateHelper.GoToState(this, "Dragged", useTransitions);
			}
			else
			{
				VisualStateHelper.GoToState(this, "Still", useTransitions);
			}
		}

        private void SetCustomDefaultValues()
        {

            InitializeDefaultCanvas();


            this.IsEnabled = true;

			// Registered with handledEventsToo set, so a click inside the window raises it even
			// when a child control has already handled the press.
			AddHandler(C1Window.MouseLeftButtonDownEvent, new MouseButtonEventHandler((s, e) =>
			{
				e.Handled = true;
				BringToFront();
                var f = PlatformIndependent.C1GetLogicalFocusedElement(this);
				if (f != null && f != this)
				{
					// Focus is pulled to the window only when the focused element is outside it,
					// walking up visual and then logical parents; a root Popup with no parent
					// stops the walk so focus inside an open popup is kept.
					while (f != null)
					{
						if (f == this || (f is Popup && VisualTreeHelper.GetParent(f) == null && f.Parent == null))
							return;
						f = (VisualTreeHelper.GetParent(f) ?? f.Parent) as FrameworkElement;
					}

					Focus();
				}


			}), true);

			LostFocus += (s, e) =>
			{
				var f = PlatformIndependent.C1GetLogicalFocusedElement(this);
				// Deactivation happens only when focus moved outside the window, and never while
				// any modal window is registered in the context.
				if (!Extensions.IsVisualOrLogicalParentOf(this,f))
				{
					if (_context.ModalWindow.Count == 0)
						IsActive = false;
				}
			};


			// Every window starts in the shared default canvas; when the main window is not
			// active, it moves into a new canvas adorning the active window, so it shows over that
			// window.
			Canvas = _defaultCanvas;
            if (!System.Windows.Interop.BrowserInteropHelper.IsBrowserHosted)  
        {
                Application app = Application.Current;

                if (app != null && app.MainWindow != null && app.MainWindow.IsActive == false)
                {
                    foreach (Window win in app.Windows)
                    {
                        if (win.IsActive)
                        {
                            var adorned = win.Content as UIElement;
                            if (adorned == null)
                            {
                                adorned = win.FindFirstChild<Panel>();
                            }
                            if (adorned != null)
                            {
                                var layer = AdornerLayer.GetAdornerLayer(adorned);
                                var cont = new Canvas();
                                var adorner = new ContentAdorner(adorned, cont);
                                layer.Add(adorner);
                                Canvas = cont;
                                _activeAdorner = new Tuple<AdornerLayer, ContentAdorner>(layer, adorner);
                            }
                            break;
                        }
                    }
                }
            }

            // The last reported position lives in these locals, so PositionChanged carries the old
            // point and fires at most once per layout pass after a move.
            double _left = 0;
            double _top = 0;
            LayoutUpdated += (a, b) =>
                {
                    if (Left != _left || Top != _top)
                    {
                        if (PositionChanged != null)
                        {
                            PositionChanged(this, new PositionChangedEventArgs(new Point(_left, _top)));
                        }
                        _left = Left;
                        _top = Top;
                    }
                };


			Loaded += (a, b) => 
                {
                    VisualStateManager.GoToState(this, "Open", true);
                    if (timer != null)
                    {
                        internalLoaded = true;
                    }
                };
			// Each Unloaded restarts a 100 ms timer; a Loaded before it fires sets internalLoaded,
			// which blocks BringToFront until the tick clears it.
			Unloaded += (a, b) => 
                {
                    if (timer != null)
                    {
                        timer.Stop();
                        timer.Tick -= winUnloadTimerTickHandler;
                        timer = null;
                    }

                    timer = new DispatcherTimer();
                    timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                    winUnloadTimerTickHandler = new EventHandler(timer_Tick);
                    timer.Tick += winUnloadTimerTickHandler;
                    timer.Start();
                };

			VisualStateManager.GoToState(this, "Closed", false);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            internalLoaded = false;
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= winUnloadTimerTickHandler;
                timer = null;
            }
        }

		internal override void LicenseCheck()
		{
			LicenseHelper.License(typeof(C1Window), this);
		}

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            var f = PlatformIndependent.C1GetLogicalFocusedElement(this);
            if (Extensions.IsVisualOrLogicalParentOf(this,f))
            {
                BringToFront();
            }
        }

		private static void MainWindowLoaded()
		{
			AddAdorner();
			_loadingMainWindow = null;
			VerifyDefaultCanvasInserted();
		}

		private static void AddAdorner()
		{
			var adorned = _loadingMainWindow.Content as UIElement;
			if (adorned == null)
				return;

			var layer = AdornerLayer.GetAdornerLayer(adorned);
			if (layer == null)
				return;
			layer.Add(new ContentAdorner(adorned, _defaultCanvas));
		}

		/// <summary>
		/// Checks whether the default canvas has been inserted to visual tree. Throws InvalidOperationException otherwise.
		/// </summary>
		private static void VerifyDefaultCanvasInserted()
        {
            if (_loadingMainWindow == null && _defaultCanvas.Children.Count > 0 && VisualTreeHelper.GetParent(_defaultCanvas) == null)
            {
                throw new InvalidOperationException("Couldn't insert default C1Window canvas into the visual tree. Try setting the canvas manually.");
            }
        }

		/// <summary>
		/// The main window that the default canvas is inserted into once it has been loaded.
		/// </summary>
		private static Window _loadingMainWindow;

		/// <summary>
		/// Initializes the default Canvas if it doesn't already exist.
		/// </summary>
		private static void InitializeDefaultCanvas()
		{
			// The default canvas and its context are made lazily, once, and are shared by all
			// windows not given another canvas.
			if (_defaultCanvas == null)
			{
				_defaultCanvas = new Canvas();
				var context = new Context();
				_contexts[_defaultCanvas] = context;
				_defaultCanvas.SetValue(Panel.ZIndexProperty, ZIndex);

				var app = Application.Current;
				// Without an application or main window the canvas is not adorned anywhere;
				// VerifyDefaultCanvasInserted then throws once a window is added to it.
				if (app == null)
					return;

				_loadingMainWindow = app.MainWindow;
				if (_loadingMainWindow == null)
				{
					return;
				}
				// Dropping the reference on Closed makes the next InitializeDefaultCanvas build a
				// fresh canvas; existing windows keep the old one.
				_loadingMainWindow.Closed += (a, b) =>
				{
					_defaultCanvas = null;
				};
				if (_loadingMainWindow.IsLoaded)
				{
					MainWindowLoaded();
				}
				else
				{
					_loadingMainWindow.Loaded += (a, b) =>
					{
						MainWindowLoaded();
					};
				}
			}
		}

		private void BringPopupToFront()
        {
        }

		private void OnAfterApplyTemplate()
		{
			if (_elementContent != null)
			{
				_elementContent.SizeChanged += _elementContent_SizeChanged;
			}




			// The close storyboard is taken from the "Closed" state of the Root part's OpenStates
			// group; finishing that animation is what completes Close.
			var stackGroups = VisualStateManager.GetVisualStateGroups(_elementRoot).Cast<VisualStateGroup>();
			if (stackGroups != null)
			{
				var stateGroup = stackGroups.FirstOrDefault(vsg => vsg.Name == ("OpenStates"));
				if (stateGroup != null)
				{
					var closeState = stateGroup.States.Cast<VisualState>().FirstOrDefault(s => s.Name == ("Closed"));
					if (closeState != null && closeState.Storyboard != null)
					{
						_closeStoryboard = closeState.Storyboard;
						_closeStoryboard.Completed += (s, e) => OnCloseCompleted();
					}
				}
			}

			// The first restore rectangle is the template-time position and size, used if the
			// window starts maximized and is later restored.
			restore = new Rect(Left, Top, Width, Height);
            
			// set window state

			OnWindowStateChanged(C1WindowState.Floating);
			OnIsResizableChanged(false);
			OnShowMaximizeButtonChanged(false);
			OnShowMinimizeButtonChanged(false);
			OnShowCloseButtonChanged(false);

			// The content is wrapped in an AdornerDecorator so adorners of controls inside the
			// window get their own layer within the window.
			var brd = _elementContent.Parent as Border;
			if (brd != null)
			{
				var dec = new AdornerDecorator();
				brd.Child = dec;
				dec.Child = _elementContent;
			}
		}

		void _elementContent_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The content is clipped to its own size so oversized content does not paint outside
			// the window while resizing.
			var cp = sender as ContentPresenter;
			if (cp != null)
			{
				var rect = new RectangleGeometry
				{
					Rect = new Rect(0, 0, cp.ActualWidth, cp.ActualHeight)
				};

				_elementContent.Clip = rect;
			}
		}

		/// <summary>
		/// Occurs when window position is changed.
		/// </summary>
		public event EventHandler<PositionChangedEventArgs> PositionChanged;

		#region template-related methods & parts management

		#region drag part
		/// <summary>
		/// Represents the name of the optional Drag element.
		/// </summary>
		internal const string DragElementName = "Drag";
		internal FrameworkElement _elementDrag;
		internal const string RootElementName = "Root";
		internal FrameworkElement _elementRoot;

		private void InitializeDragPart()
		{
			_tapHelper = new C1TapHelper(_elementDrag, false);
			_dragHelper = new C1DragHelper(_elementDrag, C1DragHelperMode.TranslateXY, 1, true, false, false, false);

			_tapHelper.DoubleTapped += (s, e) =>
			{
				if (IsResizable)
					ToggleMaximized();
			};

			Point previousPoint = default(Point);
			_dragHelper.DragStarted += (s, e) =>
			{
				IsDragging = true;
				previousPoint = e.GetPosition(_canvas);
			};
			_dragHelper.DragCompleted += (s, e) => IsDragging = false;
			_dragHelper.DragDelta += (s, e) =>
			{
				// Moves are ignored while maximized, when dragging is turned off and after
				// closing.
				if (WindowState != C1WindowState.Maximized && IsDraggable && !_hasClosed)
				{
					var size = new Size(CanvasWidth, CanvasHeight);
					var pos = e.GetPosition(_canvas);

					// Both pointer positions are clamped to the canvas before taking the
					// difference, so the pointer leaving the canvas does not carry the window
					// further. Example: canvas 800 wide, pointer from 790 to 850 moves Left by 10,
					// not 60.
					Left += Math.Min(size.Width, Math.Max(pos.X, 0)) - Math.Min(size.Width, Math.Max(previousPoint.X, 0));
					Top += Math.Min(size.Height, Math.Max(pos.Y, 0)) - Math.Min(size.Height, Math.Max(previousPoint.Y, 0));
					previousPoint = pos;
					InvalidateMeasure();
				}
			};
		}
		#endregion drag part

		#region close part
		/// <summary>
		/// Represents the name of the optional Close element.
		/// </summary>
		internal const string CloseElementName = "Close";
		internal Button _elementClose;

		private void InitializeClosePart()
		{
			_elementClose.Click += (s, e) =>
				{
					// Close only sets DialogResult; the property change handler then calls Close.
					DialogResult = MessageBoxResult.Cancel;
				};
		}
		#endregion close part

		#region resize part
		/// <summary>
		/// Represents the name of the optional Resize element.
		/// </summary>
		internal const string ResizeElementName = "Resize";
		internal Border _elementResize;

		private void InitializeResizePart()
		{
			var dragHelper = new C1DragHelper(_elementResize, C1DragHelperMode.TranslateXY, 1, true, false, false, false);

			dragHelper.DragStarted += OnResizeStarted;
			dragHelper.DragDelta += OnResizeDelta;
			dragHelper.DragCompleted += OnResizeCompleted;

			_elementResize.MouseMove += (s, e) =>
				{
					if (!_hasClosed)
					{
						ResizeMouseMove(e);
					}
				};
		}
		#endregion resize part

		#region content part
		/// <summary>
		/// Represents the name of the Content element.
		/// </summary>
		internal const string ContentElementName = "Content";
		internal FrameworkElement _elementContent;
		#endregion content part

		#region maximize part
		/// <summary>
		/// Represents the name of the Maximize element.
		/// </summary>
		internal const string MaximizeElementName = "Maximize";
		internal Button _elementMaximize;

		private void InitializeMaximizePart()
		{
			_elementMaximize.Click += (s, e) => ToggleMaximized();
		}
		#endregion maximize part

		#region minimize part
		/// <summary>
		/// Represents the name of the optional Minimize element.
		/// </summary>
		internal const string MinimizeElementName = "Minimize";
		internal Button _elementMinimize;

		private void InitializeMinimizePart()
		{
			_elementMinimize.Click += (s, e) => ToggleMinimized();
		}
		#endregion minimize part

		private void ToggleMaximized()
		{
			WindowState = WindowState == C1WindowState.Maximized ? C1WindowState.Floating : C1WindowState.Maximized;
		}

		private void ToggleMinimized()
		{
			// Restoring from Minimized goes back to the state held before it, which _previousState
			// keeps from the last state change.
			WindowState = WindowState == C1WindowState.Minimized ? _previousState : C1WindowState.Minimized;
		}

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			var errors = string.Empty;

			base.OnApplyTemplate();

			_elementDrag = GetTemplateChild<FrameworkElement>(DragElementName, false, ref errors);
			if (_elementDrag != null)
				InitializeDragPart();

			_elementRoot = GetTemplateChild<FrameworkElement>(RootElementName, true, ref errors);

			_elementClose = GetTemplateChild<Button>(CloseElementName, false, ref errors);
			if (_elementClose != null)
				InitializeClosePart();

			_elementResize = GetTemplateChild<Border>(ResizeElementName, false, ref errors);
			if (_elementResize != null)
				InitializeResizePart();

			_elementContent = GetTemplateChild<FrameworkElement>(ContentElementName, true, ref errors);

			_elementMaximize = GetTemplateChild<Button>(MaximizeElementName, false, ref errors);
			if (_elementMaximize != null)
				InitializeMaximizePart();

			_elementMinimize = GetTemplateChild<Button>(MinimizeElementName, false, ref errors);
			if (_elementMinimize != null)
				InitializeMinimizePart();

			// A missing required part throws at run time but is ignored in the designer; with
			// errors none of the later state setup runs.
			if (!string.IsNullOrEmpty(errors))
			{
				if (Template == null)
					return;
				bool throwException = !PlatformIndependent.IsInDesignMode(this);

				if (throwException)
				{
					throw new InvalidOperationException(
						string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Window.\nDetails: {0}", errors));
				}
			}
			else
			{
				ChangeVisualStateActive(false);
				ChangeVisualStateWindowState(false);
				ChangeVisualStateDrag(false);
				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Gets an instance of template child with the specific name.
		/// </summary>
		/// <typeparam name="T">Type of the template child to retrieve.</typeparam>
		/// <param name="childName">Name of the template child to retrieve.</param>
		/// <param name="required">Determines if template child is required or not.</param>
		/// <param name="errors">List of errors, encountered while retrieving the template child and verifying it.</param>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors)
			where T : class
		{
			var element = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, element, required, ref errors);
			return element as T;
		}

		/// <summary>
		/// Gets an instance of template child resource with the specific name.
		/// </summary>
		/// <typeparam name="T">Type of the template child resource to retrieve.</typeparam>
		/// <param name="root">FrameworkElement instance to try to retrieve resource from.</param>
		/// <param name="resourceName">Name of the template child resource to retrieve.</param>
		/// <param name="required">Determines if template child resource is required or not.</param>
		/// <param name="errors">List of errors, encountered while retrieving the template child and verifying it.</param>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
			where T : class
		{
			var resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		/// <summary>
		/// Gets an instance of template child resource with the specific name.
		/// </summary>
		/// <param name="root">FrameworkElement instance to try to retrieve resource from.</param>
		/// <param name="resourceName">Name of the template child resource to retrieve.</param>
		/// <param name="required">Determines if template child resource is required or not.</param>
		/// <param name="errors">List of errors, encountered while retrieving the template child and verifying it.</param>
		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		#endregion template-related methods & parts management

		#region Properties

		#region Left

		/// <summary>
		/// Gets or sets the distance between the left side of the C1Window instance and its parent container.
		/// </summary>
		public double Left
		{
			get
			{
				return (double)GetValue(LeftProperty);
			}
			set
			{
				SetValue(LeftProperty, value);
			}
		}
		/// <summary>
		/// Identifies the Left property.
		/// </summary>
		public static readonly DependencyProperty LeftProperty;
		private void OnLeftChanged(double oldValue)
		{
			// The canvas position is rounded to whole pixels while Left keeps its exact value, so
			// dragging adds up fractional moves without drift.
			SetValue(Canvas.LeftProperty, Math.Round(Left));
		}
		#endregion Left

		#region Top

		/// <summary>
		/// Gets or sets the top of C1Window instance.
		/// </summary>
		public double Top
		{
			get
			{
				return (double)GetValue(TopProperty);
			}
			set
			{
				SetValue(TopProperty, value);
			}
		}
		/// <summary>
		/// Identifies the Top dependency property.
		/// </summary>
		public static readonly DependencyProperty TopProperty;
		private void OnTopChanged(double oldValue)
		{
			SetValue(Canvas.TopProperty, Math.Round(Top));
		}
		#endregion Top

		#region IsActive

		/// <summary>
		/// Gets or sets a value indicating whether the C1Window instance is the active C1Window instance.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return (bool)GetValue(IsActiveProperty);
			}
			set
			{
				SetValue(IsActiveProperty, value);
			}
		}

		/// <summary>
		/// Occurs when IsActive value is changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsActiveChanged;

		/// <summary>
		/// Identifies the IsActive dependency property.
		/// </summary>
		public static readonly DependencyProperty IsActiveProperty;
		private void OnIsActiveChanged(bool oldValue)
		{
			// A closed window no longer changes the shared context, so late IsActive changes
			// cannot bring it back as the active window.
			if (_hasClosed)
			{
				return;
			}
			// Records the window losing activation in the history, either when this window
			// deactivates itself or when another window takes over, and skips it if it is already
			// the last entry so a switch is not stored twice.
			if (IsActive == false && _context.ActiveWindow == this || _context.ActiveWindow != this && _context.ActiveWindow != null && _context.PreviousActiveWindows.LastOrDefault() != _context.ActiveWindow)
			{
				_context.PreviousActiveWindows.Add(_context.ActiveWindow);
				// The history keeps at most maxWindowHistory (5) entries, dropping the oldest
				// first.
				while (_context.PreviousActiveWindows.Count > maxWindowHistory)
				{
					_context.PreviousActiveWindows.RemoveAt(0);
				}
			}
			if (IsActive)
			{
				// Deactivating the former active window re-enters this handler on that window; it
				// then pushes itself to the history and clears ActiveWindow before this line sets
				// it.
				if (_context.ActiveWindow != this && _context.ActiveWindow != null) _context.ActiveWindow.IsActive = false;
				_context.ActiveWindow = this;
			}
			else if (_context.ActiveWindow == this) _context.ActiveWindow = null;
		}

		#endregion IsActive

		#region WindowState

		/// <summary>
		/// Gets or sets the window state, such as Normal, Maximized, or Minimized.
		/// </summary>
		public C1WindowState WindowState
		{
			get
			{
				return (C1WindowState)GetValue(WindowStateProperty);
			}
			set
			{
				SetValue(WindowStateProperty, value);
			}
		}

		/// <summary>
		/// Occurs when WindowState property has been changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<C1WindowState>> WindowStateChanged;

		/// <summary>
		/// Identifies the WindowState property.
		/// </summary>
		public static readonly DependencyProperty WindowStateProperty;
		private void OnWindowStateChanged(C1WindowState oldValue)
		{
			// This is the source of ToggleMinimized's return state, so it holds the state left by
			// the latest change, whatever it was.
			_previousState = oldValue;

			if (WindowState == C1WindowState.Maximized)
			{
				// Position and size are saved before maximizing so returning from Maximized
				// restores them exactly.
				restore = new Rect(Left, Top, Width, Height);
				Left = 0;
				Top = 0;

				// Stretching to the canvas is skipped on the first call from OnAfterApplyTemplate,
				// so the template pass does not overwrite a size given in markup.
				if (_hasSetPreviousState)
				{
					// calculate to bottom right corner - stretch normal
					Width = CanvasWidth;
					Height = CanvasHeight;
				}
			}
			else if (oldValue == C1WindowState.Maximized)
			{
				// re-set to previous settings
				Left = restore.Left;
				Top = restore.Top;
				Width = restore.Width;
				Height = restore.Height;
			}

			UpdateResize();

			_hasSetPreviousState = true;
		}

		private void UpdateResize()
		{
			if (_elementResize != null)
			{
				// The resize border reacts to the mouse only when resizing is on and the window is
				// Floating.
				_elementResize.IsHitTestVisible = IsResizable && WindowState == C1WindowState.Floating;
			}
		}
		#endregion WindowState

		#region IsResizable
		/// <summary>
		/// Gets or sets a value indicating whether the C1Window instance can be resized.
		/// </summary>
		public bool IsResizable
		{
			get
			{
				return (bool)GetValue(IsResizableProperty);
			}
			set
			{
				SetValue(IsResizableProperty, value);
			}
		}
		/// <summary>
		/// Identifies the IsResizable dependency property.
		/// </summary>
		public static readonly DependencyProperty IsResizableProperty;
		private void OnIsResizableChanged(bool oldValue)
		{
			if (_elementResize != null)
			{
				UpdateResize();
			}

			// can maximize depends on can resize
			OnShowMaximizeButtonChanged(ShowMaximizeButton);
		}

		/// <summary>
		/// Gets or sets a brush that describes the background of modality layer.
		/// </summary>
		public Brush ModalBackground
		{
			get { return (Brush)GetValue(ModalBackgroundProperty); }
			set { SetValue(ModalBackgroundProperty, value); }
		}

		/// <summary>
		/// Identifies the ModalBackground dependency property.
		/// </summary>
		public static readonly DependencyProperty ModalBackgroundProperty;
		#endregion IsResizable

		#region ShowMaximizeButton

		/// <summary>
		/// Gets or sets a value indicating whether the C1Window instance can be maximized.
		/// </summary>
		public bool ShowMaximizeButton
		{
			get
			{
				return (bool)GetValue(ShowMaximizeButtonProperty);
			}
			set
			{
				SetValue(ShowMaximizeButtonProperty, value);
			}
		}

		/// <summary>
		/// Identifies the ShowMaximizeButton dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMaximizeButtonProperty;
		private void OnShowMaximizeButtonChanged(bool oldValue)
		{
			if (_elementMaximize != null) _elementMaximize.Visibility = IsResizable && ShowMaximizeButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}
		#endregion ShowMaximizeButton

		#region ShowCloseButton

		/// <summary>
		/// Gets or sets a value indicating whether the Close button is visible or not.
		/// </summary>
		public bool ShowCloseButton
		{
			get
			{
				return (bool)GetValue(ShowCloseButtonProperty);
			}
			set
			{
				SetValue(ShowCloseButtonProperty, value);
			}
		}

		/// <summary>
		/// Identifies the ShowCloseButton dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowCloseButtonProperty;
		private void OnShowCloseButtonChanged(bool oldValue)
		{
			if (_elementClose != null) _elementClose.Visibility = ShowCloseButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}
		#endregion ShowCloseButton

		#region ShowMinimizeButton

		/// <summary>
		/// Gets or sets a value indicating whether the Minimize button is visible or not.
		/// </summary>
		public bool ShowMinimizeButton
		{
			get
			{
				return (bool)GetValue(ShowMinimizeButtonProperty);
			}
			set
			{
				SetValue(ShowMinimizeButtonProperty, value);
			}
		}

		/// <summary>
		/// Identifies the ShowMinimizeButton dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowMinimizeButtonProperty;
		private void OnShowMinimizeButtonChanged(bool oldValue)
		{
			if (_elementMinimize != null) _elementMinimize.Visibility = ShowMinimizeButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}
		#endregion ShowMinimizeButton

		#region DialogResult

		/// <summary>
		/// Gets or sets the DialogResult property. This is a dependency property.
		/// </summary>
		public MessageBoxResult DialogResult
		{
			get
			{
				return (MessageBoxResult)GetValue(DialogResultProperty);
			}
			set
			{
				SetValue(DialogResultProperty, value);
			}
		}

		/// <summary>
		/// Identifies the DialogResult dependency property.
		/// </summary>
		public static readonly DependencyProperty DialogResultProperty;
		private void OnDialogResultChanged(MessageBoxResult oldValue)
		{
			if (!(DesignerProperties.GetIsInDesignMode(this)))
			{

				// Any result other than None closes the window; setting None does nothing.
				if (DialogResult != MessageBoxResult.None)
				{
					Close();
				}
			}

		}
		#endregion

		#region IsDraggable

		/// <summary>
		/// Gets or sets the IsDraggable property. This is a dependency property.
		/// </summary>
		public bool IsDraggable
		{
			get
			{
				return (bool)GetValue(IsDraggableProperty);
			}
			set
			{
				SetValue(IsDraggableProperty, value);
			}
		}

		/// <summary>
		/// Identifies the IsDraggable dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDraggableProperty;
		#endregion IsDraggable

		#region IsDragging
		internal bool IsDragging
		{
			get
			{
				return (bool)GetValue(IsDraggingProperty);
			}
			set
			{
				SetValue(IsDraggingProperty, value);
			}
		}

		internal static readonly DependencyProperty IsDraggingProperty;
		#endregion IsDragging

		#region MouseOverBrush
		/// <summary>
		/// Gets or sets the brush used for Maximize/Close buttons on MouseOver.
		/// </summary>
		public Brush MouseOverBrush
		{
			get
			{
				return (Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}

		/// <summary>
		/// Identifies the MouseOverBrush dependency property.
		/// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty;
		#endregion MouseOverBrush

		#region PressedBrush
		/// <summary>
		/// Gets or sets the brush used for Maximize/Close buttons on MousePressed.
		/// </summary>
		public Brush PressedBrush
		{
			get
			{
				return (Brush)GetValue(PressedBrushProperty);
			}
			set
			{
				SetValue(PressedBrushProperty, value);
			}
		}

		/// <summary>
		/// Identifies the PressedBrush dependency property.
		/// </summary>
        public static readonly DependencyProperty PressedBrushProperty;
		#endregion PressedBrush

		#region ButtonBackground
		/// <summary>
		/// Gets or sets the brush used as the background color of Maximize/Close buttons.
		/// </summary>
		public Brush ButtonBackground
		{
			get
			{
				return (Brush)GetValue(ButtonBackgroundProperty);
			}
			set
			{
				SetValue(ButtonBackgroundProperty, value);
			}
		}

		/// <summary>
		/// Identifies the ButtonBackground dependency property.
		/// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty;
		#endregion ButtonBackground

		#region ButtonForeground
		/// <summary>
		/// Gets or sets the brush used as the foreground color of Maximize/Close buttons.
		/// </summary>
		public Brush ButtonForeground
		{
			get
			{
				return (Brush)GetValue(ButtonForegroundProperty);
			}
			set
			{
				SetValue(ButtonForegroundProperty, value);
			}
		}

		/// <summary>
		/// Identifies the ButtonForeground dependency property.
		/// </summary>
        public static readonly DependencyProperty ButtonForegroundProperty;
		#endregion ButtonForeground
		#endregion

		#region resize management
		private void OnResizeStarted(object sender, C1DragStartedEventArgs e)
		{
			_resizing = true;
			// The start size is copied from the actual size, replacing Auto, and tracked
			// separately so clamping does not lose the pointer's total movement.
			virtualWidth = Width = ActualWidth;
			virtualHeight = Height = ActualHeight;
		}

		private void OnResizeDelta(object sender, C1DragDeltaEventArgs e)
		{
			Resize(e.DeltaTranslation);
		}

		private void OnResizeCompleted(object sender, C1DragCompletedEventArgs e)
		{
			_resizeDir = new Point();
			_resizing = false;
		}

		private void ResizeMouseMove(MouseEventArgs e)
		{
			if (!_resizing)
			{
				_resizeDir = GetResizeDirection(e.GetPosition(_elementResize));
                // The property is looked up by reflection; under right-to-left flow the horizontal
                // direction is flipped, since the mouse position is mirrored.
                bool RTL = false;
                if (typeof(Control).GetProperty("FlowDirection") != null)
                {
                    if ((FlowDirection)(typeof(Control).GetProperty("FlowDirection").GetValue(this, null)) == FlowDirection.RightToLeft)
                    {
                        RTL = true;
                    }
                }
                if (RTL) _resizeDir.X = -_resizeDir.X;

				if ((_resizeDir.X == -1 && _resizeDir.Y == -1) || (_resizeDir.X == 1 && _resizeDir.Y == 1))
				{
					_elementResize.Cursor = Cursors.SizeNWSE;
				}
				else if ((_resizeDir.X == -1 && _resizeDir.Y == 1) || (_resizeDir.X == 1 && _resizeDir.Y == -1))
				{
					_elementResize.Cursor = Cursors.SizeNESW;
				}
				else if (_resizeDir.X != 0)
					_elementResize.Cursor = Cursors.SizeWE;
				else if (_resizeDir.Y != 0)
					_elementResize.Cursor = Cursors.SizeNS;
				else
					_elementResize.Cursor = Cursors.Arrow;
			}
		}

		internal void Resize(Point delta)
		{
			// The direction is -1, 0 or 1 per axis, so edges that are not grabbed ignore that axis
			// of the drag.
			var dx = _resizeDir.X * delta.X;
			var dy = _resizeDir.Y * delta.Y;
			virtualWidth += dx;
			virtualHeight += dy;
			var wid = BoundWidth(virtualWidth);
			var hei = BoundHeight(virtualHeight);
			// Left or Top moves by the size change actually applied, so a left or top edge drag
			// keeps the opposite edge still even when the size is clamped.
			var dw = (wid - Width);
			var dh = (hei - Height);
			if (_resizeDir.X < 0) Left -= dw;
			if (_resizeDir.Y < 0) Top -= dh;
			Width = wid;
			Height = hei;
		}

		// -1 for left or top, 1 for right or bottom
		private Point GetResizeDirection(Point pos)
		{
			// A point inside the left or top border thickness gives -1, inside the right or bottom
			// border gives 1, else 0.
			var res = new Point();
			if (pos.X < _elementResize.BorderThickness.Left) res.X = -1;
			else if (pos.X >= _elementResize.ActualWidth - _elementResize.BorderThickness.Right) res.X = 1;
			if (pos.Y < _elementResize.BorderThickness.Top) res.Y = -1;
			else if (pos.Y >= _elementResize.ActualHeight - _elementResize.BorderThickness.Bottom) res.Y = 1;
			return res;
		}

		private double BoundWidth(double width)
		{
			// The minimum grows to the chrome width around the content and never shrinks, so the
			// window cannot get narrower than its border and header.
			minSize.Width = Math.Max(minSize.Width, ActualWidth - _elementContent.ActualWidth);
			var minWidth = Math.Max(MinWidth, Math.Max(_elementRoot.MinWidth, minSize.Width));
			var maxWidth = Math.Min(MaxWidth, _elementRoot.MaxWidth);
			return Math.Min(Math.Max(width, minWidth), maxWidth);
		}

		private double BoundHeight(double height)
		{
			minSize.Height = Math.Max(minSize.Height, ActualHeight - _elementContent.ActualHeight);
			var minHeight = Math.Max(MinHeight, Math.Max(_elementRoot.MinHeight, minSize.Height));
			var maxHeight = Math.Min(MaxHeight, _elementRoot.MaxHeight);
			return Math.Min(Math.Max(height, minHeight), maxHeight);
		}
		#endregion resize management

		private double CanvasWidth
		{
			get
			{
				// Before the canvas has been laid out its ActualWidth is 0, so an explicit Width
				// is used instead when set.
				if (Canvas.ActualWidth == 0  && double.IsNaN(Canvas.Width) == false)
				{
					return Canvas.Width;
				}
				else
					return Canvas.ActualWidth;
			}
		}
		private double CanvasHeight
		{
			get
			{
				if (Canvas.ActualHeight == 0 && double.IsNaN(Canvas.Height) == false)
				{
					return Canvas.Height;
				}
				else
					return Canvas.ActualHeight;
			}
		}
		private void VerifyCanShow()
		{
			if (_hasClosed)
				throw new InvalidOperationException("Cannot call Show or ShowModal after window has closed.");

		}

		private void fixWindowOrder()
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{

				// Non-modal windows get ZIndex 0, 1, 2... in list order, so the last entry in
				// WindowOrder is drawn on top.
				int index = 0;
				foreach (C1Window window in _context.WindowOrder)
				{
					window.SetValue(Panel.ZIndexProperty, index++);
				}

				// The modal layer is always taken out first and put back only when a visible modal
				// window exists, so it is never left in the canvas after the last modal window
				// hides or closes.
				_canvas.Children.Remove(_context.ModalLayer);

				// Only visible modal windows count; a hidden modal window stays in ModalWindow but
				// does not keep the shading layer up.
				var l = _context.ModalWindow.Where(w => w.Visibility == System.Windows.Visibility.Visible).ToList();
				if (l.Count > 0)
				{
					 
					// Modal windows are numbered after every non-modal one, so any modal window
					// sits above all floating ones.
					foreach (var win in l)
					{
						win.SetValue(Panel.ZIndexProperty, (object)(index++));
					}

                    // The last visible modal window is lifted one slot above the layer and the
                    // layer takes the slot just below it. Example: 3 ordinary windows and 2 modal
                    // ones give ZIndex 0-2 and 3-4, then the layer gets 5 and the top modal window
                    // 6, so the other modal window is shaded too.
                    var top = l[l.Count - 1];
                    top.SetValue(Panel.ZIndexProperty, (object)(index + 1));
					// The shade uses the ModalBackground of the topmost modal window only.
					_context.ModalLayer.Fill = top.ModalBackground;
					_context.ModalLayer.SetValue(Panel.ZIndexProperty, (object)(index));
					_canvas.Children.Add(_context.ModalLayer);
				}
			}));
		}

		private void OnLayout(Action a)
		{
			// The handler is declared first so the lambda can remove itself; the action runs once,
			// on the first layout pass after the measure is invalidated.
			EventHandler handler = (s, e) => { };
			handler = (s, e) =>
			{
				a();
				LayoutUpdated -= handler;
			};
			LayoutUpdated += handler;
			InvalidateMeasure();
		}

		internal void CanvasSizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (WindowState == C1WindowState.Maximized)
			{
				// calculate to bottom right corner - stretch normal
				Width = Canvas.ActualWidth;
				Height = Canvas.ActualHeight;
			}
			else
			{

				// A floating window is pushed back inside the canvas, right and bottom first, then
				// left and top, so if it is bigger than the canvas its top-left corner stays
				// visible.
				if (Left + ActualWidth > Canvas.ActualWidth)
				{
					Left = Canvas.ActualWidth - ActualWidth;
				}
				if (Top + ActualHeight > Canvas.ActualHeight)
				{
					Top = Canvas.ActualHeight - ActualHeight;
				}

				if (Left < 0)
				{
					Left = 0;
				}
				if (Top < 0)
				{
					Top = 0;
				}
			}

			_context.ModalLayer.Width = Canvas.ActualWidth;
			_context.ModalLayer.Height = Canvas.ActualHeight;
			// The canvas is clipped to its own size so windows dragged partly out are cut at its
			// edge.
			_canvas.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight) };

			fixWindowOrder();

		}
	}
}
