using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.Util;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents the scroll viewer used in context menu.
    /// </summary>
    [C1ControlAttribute(NeedsInitializeStatic = true), C1TemplatePart(Name = "ScrollViewer", Type = typeof(ScrollViewer)), TemplatePart(Name = "ScrollViewer", Type = typeof(ScrollViewer))]
    public class C1MenuScrollViewer : ContentControl, IComponent, IDisposable
    {
        /// <summary>
        /// Gets a static instance of up <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveUpCommand;
        /// <summary>
        /// Gets an instance of down <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveDownCommand;
        /// <summary>
        /// Gets an instance of right <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveRightCommand;
        /// <summary>
        /// Gets an instance of left <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveLeftCommand;
        /// <summary>
        /// Gets an instance of top <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveTopCommand;
        /// <summary>
        /// Gets an instance of bottom <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveBottomCommand;
        /// <summary>
        /// Gets an instance of right end <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveRightEndCommand;
        /// <summary>
        /// Gets an instance of left end <see cref="RoutedCommand"/>.
        /// </summary>
        public static readonly RoutedCommand MoveLeftEndCommand;

        /// <summary>
        /// Each field marked C1DependencyProperty sits beside the registered property of the same
        /// name. The public accessors read and write only the registered property, so its
        /// registered default is what callers see.
        /// </summary>
        [C1DependencyProperty]
        private double _extentHeight;

        /// <summary>
        /// Identifies the <see cref="ExtentHeight" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtentHeightProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(ExtentHeight), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _extentWidth;

        /// <summary>
        /// Identifies the <see cref="ExtentWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExtentWidthProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(ExtentWidth), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _horizontalOffset;

        /// <summary>
        /// Identifies the <see cref="HorizontalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(HorizontalOffset), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _scrollableHeight;

        /// <summary>
        /// Identifies the <see cref="ScrollableHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollableHeightProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(ScrollableHeight), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _scrollableWidth;

        /// <summary>
        /// Identifies the <see cref="ScrollableWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollableWidthProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(ScrollableWidth), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _verticalOffset;

        /// <summary>
        /// Identifies the <see cref="VerticalOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(VerticalOffset), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _viewportHeight;

        /// <summary>
        /// Identifies the <see cref="ViewportHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportHeightProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(ViewportHeight), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _viewportWidth;

        /// <summary>
        /// Identifies the <see cref="ViewportWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportWidthProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(ViewportWidth), 0d, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private bool _canScrollUp;

        /// <summary>
        /// Identifies the <see cref="CanScrollUp"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanScrollUpProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, bool>(nameof(CanScrollUp), false, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private bool _canScrollRight;

        /// <summary>
        /// Identifies the <see cref="CanScrollRight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanScrollRightProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, bool>(nameof(CanScrollRight), false, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private bool _canScrollLeft;

        /// <summary>
        /// Identifies the <see cref="CanScrollLeft"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanScrollLeftProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, bool>(nameof(CanScrollLeft), false, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private bool _canScrollDown;

        /// <summary>
        /// Identifies the <see cref="CanScrollDown"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanScrollDownProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, bool>(nameof(CanScrollDown), false, null, (c, o, n) => { }, false);

        /// <summary>
        /// The registered default of 20 is the step ScrollLeft and ScrollRight use until set. A
        /// step of zero makes them no-ops, and a negative step reverses their direction.
        /// </summary>
        [C1DependencyProperty]
        private double _horizontalSmallChange = 20;

        /// <summary>
        /// Identifies the <see cref="HorizontalSmallChange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalSmallChangeProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(HorizontalSmallChange), 20, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private double _verticalSmallChange = 20;

        /// <summary>
        /// Identifies the <see cref="VerticalSmallChange"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalSmallChangeProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, double>(nameof(VerticalSmallChange), 20, null, (c, o, n) => { }, false);

        /// <summary>
        /// This value, not the inner viewer's bars, gates CanScrollUp and CanScrollDown in the
        /// layout handler. It does not stop ScrollUp or ScrollDown from scrolling.
        /// </summary>
        [C1DependencyProperty]
        private Visibility _verticalScrollBarVisibility;

        /// <summary>
        /// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, Visibility>(nameof(VerticalScrollBarVisibility), Visibility.Visible, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private Visibility _horizontalScrollBarVisibility;

        /// <summary>
        /// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, Visibility>(nameof(HorizontalScrollBarVisibility), Visibility.Visible, null, (c, o, n) => { }, false);

        [C1DependencyProperty]
        private ClickMode _scrollMode;

        /// <summary>
        /// Identifies the ScrollMode dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollModeProperty = DependencyPropertyEx.Register<C1MenuScrollViewer, System.Windows.Controls.ClickMode>(nameof(ScrollMode), System.Windows.Controls.ClickMode.Release, null, (c, o, n) => { }, false);

        /// <summary>
        /// Stays null until OnApplyTemplate finds the template part. All scroll methods require it
        /// to be set.
        /// </summary>
        ScrollViewer _elementScrollViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuScrollViewer"/> class.
        /// </summary>
        public C1MenuScrollViewer()
        {
            // The theme is created per instance and is released in Dispose.
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1MenuScrollViewer), this);
        }

        /// <summary>
        /// A single handler serves all eight class commands. The cast holds because the bindings
        /// are registered only for this type, and an unmatched command does nothing.
        /// </summary>
        private static void OnCommand(object target, ExecutedRoutedEventArgs args)
        {
            var c1Scroll = (C1MenuScrollViewer)target;
            if (args.Command == MoveUpCommand)
            {
                c1Scroll.ScrollUp();
            }
            else if (args.Command == MoveDownCommand)
            {
                c1Scroll.ScrollDown();
            }
            else if (args.Command == MoveRightCommand)
            {
                c1Scroll.ScrollRight();
            }
            else if (args.Command == MoveLeftCommand)
            {
                c1Scroll.ScrollLeft();
            }
            else if (args.Command == MoveTopCommand)
            {
                c1Scroll.ScrollToTop();
            }
            else if (args.Command == MoveBottomCommand)
            {
                c1Scroll.ScrollToBottom();
            }
            else if (args.Command == MoveRightEndCommand)
            {
                c1Scroll.ScrollToRightEnd();
            }
            else if (args.Command == MoveLeftEndCommand)
            {
                c1Scroll.ScrollToLeftEnd();
            }
        }

        /// <summary>
        /// Scrolls to vertical offset by the specified value.
        /// </summary>
        /// <param name="offset">The offset to scroll.</param>
        public void ScrollToVerticalOffset(double offset)
        {
            EnsureIsLoaded();
            // Out-of-range requests, such as a negative offset from ScrollUp near the top, are
            // passed on unchanged for the inner ScrollViewer to handle.
            _elementScrollViewer.ScrollToVerticalOffset(offset);
        }

        /// <summary>
        /// Scrolls to horizontal offset by the specified value.
        /// </summary>
        /// <param name="offset">The offset to scroll</param>
        public void ScrollToHorizontalOffset(double offset)
        {
            EnsureIsLoaded();
            _elementScrollViewer.ScrollToHorizontalOffset(offset);
        }

        /// <summary>
        /// Scrolls up by <see cref="VerticalSmallChange"/>.
        /// </summary>
        public void ScrollUp()
        {
            // With the default step of 20, an offset of 50 requests 30 and an offset of 10
            // requests -10.
            ScrollToVerticalOffset(VerticalOffset - VerticalSmallChange);
        }

        /// <summary>
        /// Scrolls down by <see cref="VerticalSmallChange"/>.
        /// </summary>
        public void ScrollDown()
        {
            ScrollToVerticalOffset(VerticalOffset + VerticalSmallChange);
        }

        /// <summary>
        /// Scrolls to right by <see cref="HorizontalSmallChange"/>.
        /// </summary>
        public void ScrollRight()
        {
            ScrollToHorizontalOffset(HorizontalOffset + HorizontalSmallChange);
        }

        /// <summary>
        /// Scrolls left by <see cref="HorizontalSmallChange"/>.
        /// </summary>
        public void ScrollLeft()
        {
            ScrollToHorizontalOffset(HorizontalOffset - HorizontalSmallChange);
        }

        /// <summary>
        /// Scrolls to home.
        /// </summary>
        public void ScrollToHome()
        {
            // The two axes are independent, so the order of these calls does not change the final
            // position.
            ScrollToTop();
            ScrollToLeftEnd();
        }

        /// <summary>
        /// Scrolls to end.
        /// </summary>
        public void ScrollToEnd()
        {
            ScrollToBottom();
            ScrollToRightEnd();
        }

        /// <summary>
        /// Scrolls to top.
        /// </summary>
        public void ScrollToTop()
        {
            ScrollToVerticalOffset(0);
        }

        /// <summary>
        /// Scrolls to bottom.
        /// </summary>
        public void ScrollToBottom()
        {
            // The largest vertical offset is extent minus viewport. Example: extent 500 and
            // viewport 200 request 300, while extent 100 and viewport 200 request -100.
            ScrollToVerticalOffset(this.ExtentHeight - this.ViewportHeight);
        }

        /// <summary>
        /// Scrolls to right end.
        /// </summary>
        public void ScrollToRightEnd()
        {
            // Same rule as ScrollToBottom: extent width 400 and viewport width 150 request 250.
            ScrollToHorizontalOffset(ExtentWidth - ViewportWidth);
        }

        /// <summary>
        /// Scrolls to left end.
        /// </summary>
        public void ScrollToLeftEnd()
        {
            ScrollToHorizontalOffset(0);
        }

        /// <summary>
        /// Runs after every WPF layout pass, not only this control's, so the four CanScroll flags
        /// follow content, size and offset changes without any other trigger. It reads the mirrored
        /// copies set up in InitializeUI, not the inner viewer directly.
        /// </summary>
        private void _elementScrollViewer_LayoutUpdated(object sender, EventArgs e)
        {
            // Both this control's VerticalScrollBarVisibility and the inner viewer's computed
            // visibility must convert to true before either vertical flag can be set.
            bool canVerticallyScroll = this.VerticalScrollBarVisibility.ToBool() && _elementScrollViewer.ComputedVerticalScrollBarVisibility.ToBool();
            // The ScrollableHeight > 0 test keeps both vertical flags false when the content fits,
            // even if the offsets were left over from a larger layout.
            this.CanScrollUp = (canVerticallyScroll && this.VerticalOffset > 0 && this.ScrollableHeight > 0);
            // Down is possible while the offset is below its maximum. Example: extent 500 and
            // viewport 200 give a maximum of 300, so at offset 300 CanScrollDown is false and
            // CanScrollUp is true.
            this.CanScrollDown = (canVerticallyScroll && this.VerticalOffset < this.ExtentHeight - ViewportHeight && this.ScrollableHeight > 0);


            // The horizontal flags follow the same rules as the vertical ones, using the width,
            // horizontal offset and horizontal visibility values.
            bool canHorizontallyScroll = this.HorizontalScrollBarVisibility.ToBool() && _elementScrollViewer.ComputedHorizontalScrollBarVisibility.ToBool();
            this.CanScrollLeft = (canHorizontallyScroll && this.HorizontalOffset > 0 && this.ScrollableWidth > 0);
            this.CanScrollRight = (canHorizontallyScroll && this.HorizontalOffset < this.ExtentWidth - ViewportWidth && this.ScrollableWidth > 0);
        }

        /// <summary>
        /// Called before any use of the inner viewer so that a call before template application
        /// fails with a clear message instead of a null dereference.
        /// </summary>
        private void EnsureIsLoaded()
        {
            if (_elementScrollViewer == null)
            {
                throw new Exception("Template not applied");
            }
        }

        static C1MenuScrollViewer()
        {
            // Commands are created before InitializeStatic runs, because building a CommandBinding
            // around a null command throws.
            MoveUpCommand = new RoutedCommand("MoveUp", typeof(C1MenuScrollViewer));
            MoveDownCommand = new RoutedCommand("MoveDown", typeof(C1MenuScrollViewer));
            MoveRightCommand = new RoutedCommand("MoveRight", typeof(C1MenuScrollViewer));
            MoveLeftCommand = new RoutedCommand("MoveLeft", typeof(C1MenuScrollViewer));
            MoveTopCommand = new RoutedCommand("MoveTop", typeof(C1MenuScrollViewer));
            MoveBottomCommand = new RoutedCommand("MoveBottom", typeof(C1MenuScrollViewer));
            MoveRightEndCommand = new RoutedCommand("MoveRightEnd", typeof(C1MenuScrollViewer));
            MoveLeftEndCommand = new RoutedCommand("MoveLeftEnd", typeof(C1MenuScrollViewer));

            // Lets the theme's default style for this type supply the template. Without it the
            // control keeps the ContentControl template, which has no ScrollViewer part.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MenuScrollViewer), new FrameworkPropertyMetadata(typeof(C1MenuScrollViewer)));
            InitializeStatic();
        }

        private static void InitializeStatic()
        {
            // Class-level bindings let every instance handle these commands when they are routed
            // to it, with no per-instance CommandBindings. OnCommand then picks the action.
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveUpCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveDownCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveRightCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveLeftCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveTopCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveBottomCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveRightEndCommand, OnCommand));
            CommandManager.RegisterClassCommandBinding(typeof(C1MenuScrollViewer), new CommandBinding(C1MenuScrollViewer.MoveLeftEndCommand, OnCommand));
        }

        /// <summary>
        /// Expects _elementScrollViewer to be set. The assignments below dereference it, so this
        /// must run only after the part lookup in OnApplyTemplate.
        /// </summary>
        private void InitializeUI()
        {
            // These bindings mirror the inner viewer's metrics onto this control. ScrollUp,
            // ScrollToBottom and the layout handler read only these mirrored values.
            SetBinding(C1MenuScrollViewer.VerticalOffsetProperty,
                new Binding().From(_elementScrollViewer, x => x.VerticalOffset));
            SetBinding(C1MenuScrollViewer.HorizontalOffsetProperty,
                new Binding().From(_elementScrollViewer, x => x.HorizontalOffset));
            SetBinding(C1MenuScrollViewer.ExtentHeightProperty,
                new Binding().From(_elementScrollViewer, x => x.ExtentHeight));
            SetBinding(C1MenuScrollViewer.ExtentWidthProperty,
                new Binding().From(_elementScrollViewer, x => x.ExtentWidth));
            SetBinding(C1MenuScrollViewer.ScrollableHeightProperty,
                new Binding().From(_elementScrollViewer, x => x.ScrollableHeight));
            SetBinding(C1MenuScrollViewer.ScrollableWidthProperty,
                new Binding().From(_elementScrollViewer, x => x.ScrollableWidth));
            SetBinding(C1MenuScrollViewer.ViewportHeightProperty,
                new Binding().From(_elementScrollViewer, x => x.ViewportHeight));
            SetBinding(C1MenuScrollViewer.ViewportWidthProperty,
                new Binding().From(_elementScrollViewer, x => x.ViewportWidth));

            // Hidden keeps the inner viewer scrollable while never showing its bars. Scrolling is
            // driven by this control's commands and methods instead.
            _elementScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            _elementScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

            // Must stay paired with the removal in FinalizeUI. Each template application adds
            // exactly one handler and removes the previous one.
            _elementScrollViewer.LayoutUpdated += _elementScrollViewer_LayoutUpdated;
        }

        private void FinalizeUI()
        {
            // The reference can be null when the template had no matching part. IsUIInitialized is
            // set in that case too.
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.LayoutUpdated -= _elementScrollViewer_LayoutUpdated;
            }
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets extent height.
        /// </summary>
        public double ExtentHeight
        {
            get
            {
                return (double)GetValue(ExtentHeightProperty);
            }
            set
            {
                SetValue(ExtentHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets extent width.
        /// </summary>
        public double ExtentWidth
        {
            get
            {
                return (double)GetValue(ExtentWidthProperty);
            }
            set
            {
                SetValue(ExtentWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal offset.
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return (double)GetValue(HorizontalOffsetProperty);
            }
            set
            {
                SetValue(HorizontalOffsetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the scrollable Height.
        /// </summary>
        public double ScrollableHeight
        {
            get
            {
                return (double)GetValue(ScrollableHeightProperty);
            }
            set
            {
                SetValue(ScrollableHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the scrollable Width.
        /// </summary>
        public double ScrollableWidth
        {
            get
            {
                return (double)GetValue(ScrollableWidthProperty);
            }
            set
            {
                SetValue(ScrollableWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical offset.
        /// </summary>
        public double VerticalOffset
        {
            get
            {
                return (double)GetValue(VerticalOffsetProperty);
            }
            set
            {
                SetValue(VerticalOffsetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the viewport height.
        /// </summary>
        public double ViewportHeight
        {
            get
            {
                return (double)GetValue(ViewportHeightProperty);
            }
            set
            {
                SetValue(ViewportHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the viewport width.
        /// </summary>
        public double ViewportWidth
        {
            get
            {
                return (double)GetValue(ViewportWidthProperty);
            }
            set
            {
                SetValue(ViewportWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to scroll up.
        /// </summary>
        public bool CanScrollUp
        {
            get
            {
                return (bool)GetValue(CanScrollUpProperty);
            }
            set
            {
                SetValue(CanScrollUpProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to scroll right.
        /// </summary>
        public bool CanScrollRight
        {
            get
            {
                return (bool)GetValue(CanScrollRightProperty);
            }
            set
            {
                SetValue(CanScrollRightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to scroll left.
        /// </summary>
        public bool CanScrollLeft
        {
            get
            {
                return (bool)GetValue(CanScrollLeftProperty);
            }
            set
            {
                SetValue(CanScrollLeftProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to scroll down.
        /// </summary>
        public bool CanScrollDown
        {
            get
            {
                return (bool)GetValue(CanScrollDownProperty);
            }
            set
            {
                SetValue(CanScrollDownProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal small change.
        /// </summary>
        public double HorizontalSmallChange
        {
            get
            {
                return (double)GetValue(HorizontalSmallChangeProperty);
            }
            set
            {
                SetValue(HorizontalSmallChangeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical small change.
        /// </summary>
        public double VerticalSmallChange
        {
            get
            {
                return (double)GetValue(VerticalSmallChangeProperty);
            }
            set
            {
                SetValue(VerticalSmallChangeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the vertical scrollbar visibility.
        /// </summary>
        public Visibility VerticalScrollBarVisibility
        {
            get
            {
                return (Visibility)GetValue(VerticalScrollBarVisibilityProperty);
            }
            set
            {
                SetValue(VerticalScrollBarVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the horizontal scrollbar visibility.
        /// </summary>
        public Visibility HorizontalScrollBarVisibility
        {
            get
            {
                return (Visibility)GetValue(HorizontalScrollBarVisibilityProperty);
            }
            set
            {
                SetValue(HorizontalScrollBarVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the scroll mode.
        /// </summary>
        public ClickMode ScrollMode
        {
            get { return (ClickMode)GetValue(ScrollModeProperty); }
            set { SetValue(ScrollModeProperty, value); }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// True from the first template application until Dispose. It tells Dispose and
        /// OnApplyTemplate whether a handler may need removing.
        /// </summary>
        private bool IsUIInitialized { get; set; }
        internal ThemeEx Theme { get; set; }
        #endregion

        #region Implementation of IComponent

        /// <summary>
        /// Occurs when the component is disposed by a call to the <see cref="IDisposable.Dispose" /> method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite" /> associated with the <see cref="T:System.ComponentModel.IComponent" />.
        /// </summary>
        /// <returns>The <see cref="T:System.ComponentModel.ISite" /> object associated with the component; or null, if the component does not have a site.</returns>
        public ISite Site { get; set; }

        /// <summary>
        /// Gets or sets if the component has already been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #endregion

        #region Implementation of IDisposable
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // A second call skips the unhook and the theme release, because both were cleared on
            // the first call, but it still raises Disposed.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;

            Disposed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Unhooks LayoutUpdated from the previous part before the reference is replaced.
            // Otherwise a reapplied template would leave the old ScrollViewer calling the handler.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();

            // The flag is set even when no part is found, which is why FinalizeUI checks the
            // reference for null.
            IsUIInitialized = true;
            // This is null when the template has no element named "ScrollViewer" or it is not a
            // ScrollViewer. Every scroll method then throws through EnsureIsLoaded.
            _elementScrollViewer = this.GetTemplateChild("ScrollViewer") as ScrollViewer;
            if (_elementScrollViewer != null)
            {
                InitializeUI();
            }
        }
        #endregion
    }
}
