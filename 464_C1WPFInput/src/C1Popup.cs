namespace C1.WPF.Input
{
    using C1.WPF.Core;
    using C1.CodeGeneration;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;

    /// <summary>
    /// Represents a pop-up window with additional feature over native <see cref="Popup"/> class. The window can contain any UI.
    /// </summary>
    [C1Control]
    public class C1Popup : Popup, IDisposable
    {
        #region DependencyProps

        /// <summary>
        /// Identifies the <see cref="Child"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildProperty =
            DependencyPropertyEx.Register<C1Popup, FrameworkElement>(
                nameof(Child), null,
                null,
                (c, o, n) =>
                {
                    c.OnChildChanged();
                });

        [C1DependencyProperty]
        private FrameworkElement _child;

        /// <summary>
        /// Identifies the <see cref="PlacementTarget"/> dependency property.
        /// </summary>
        public new static readonly DependencyProperty PlacementTargetProperty =
            DependencyPropertyEx.Register<C1Popup, FrameworkElement>(
                nameof(PlacementTarget), null,
                null,
                (c, o, n) =>
                {
                    c.OnPlacementTargetChanged(o, n);
                });

        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private FrameworkElement _placementTarget;

        /// <summary>
        /// Identifies the <see cref="AutoClose"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCloseProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(
                nameof(AutoClose), true);

        [C1DependencyProperty]
        private bool _autoClose = true;

        /// <summary>
        /// Identifies the <see cref="CloseOnLostFocus"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseOnLostFocusProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(
                nameof(CloseOnLostFocus), true);

        [C1DependencyProperty]
        private bool _closeOnLostFocus = true;

        /// <summary>
        /// Identifies the <see cref="CloseOnWindowChanged"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseOnWindowChangedProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(
                nameof(CloseOnWindowChanged), false);

        [C1DependencyProperty]
        private bool _closeOnWindowChanged;

        /// <summary>
        /// Identifies the <see cref="CloseOnPlacementTargetPositionChangedProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseOnPlacementTargetPositionChangedProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(
                nameof(CloseOnPlacementTargetPositionChanged), false);

        [C1DependencyProperty]
        private bool _closeOnPlacementTargetPositionChanged;

        /// <summary>
        /// Identifies the <see cref="CheckBorders"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckBordersProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(
                nameof(CheckBorders), false);

        [C1DependencyProperty]
        private bool _checkBorders;

        /// <summary>
        /// Identifies the <see cref="IgnoreFlowDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IgnoreFlowDirectionProperty =
            DependencyPropertyEx.Register<C1Popup, bool>(
                nameof(IgnoreFlowDirection), false);

        [C1DependencyProperty]
        private bool _ignoreFlowDirection;

        /// <summary>
        /// Identifies the <see cref="GetLocations"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GetLocationsProperty =
            DependencyPropertyEx.Register<C1Popup, Func<List<AnchorMatching>>>(
                nameof(GetLocations), null);

        [C1DependencyProperty]
        private Func<List<AnchorMatching>> _getLocations;

        /// <summary>
        /// Identifies the <see cref="GetReferencePosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GetReferencePositionProperty =
            DependencyPropertyEx.Register<C1Popup, Func<Point>>(
                nameof(GetReferencePosition), null);

        [C1DependencyProperty]
        private Func<Point> _getReferencePosition;

        /// <summary>
        /// Identifies the <see cref="OverlapHorizontal"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OverlapHorizontalProperty =
            DependencyPropertyEx.Register<C1Popup, double>(
                nameof(OverlapHorizontal), 0d);

        [C1DependencyProperty]
        private double _overlapHorizontal;

        /// <summary>
        /// Identifies the <see cref="OverlapVertical"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OverlapVerticalProperty =
            DependencyPropertyEx.Register<C1Popup, double>(
                nameof(OverlapVertical), 0d);

        [C1DependencyProperty]
        private double _overlapVertical;

        #endregion DependencyProps

        #region Static Ctor

        /// <summary>
        /// The static constructor
        /// </summary>
        static C1Popup()
        {
            // Override default Popup style
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Popup), new FrameworkPropertyMetadata(typeof(C1Popup)));
        }
        #endregion

        #region Init
        private FrameworkElement _root;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Popup"/> class.
        /// </summary>
        public C1Popup()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1Popup), this);

            InitializeModel();
        }
        ~C1Popup()
        {
            this.Dispose(false);
        }
        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The dispose method implementation.
        /// </summary>
        /// <param name="disposing">True, if this is called from public Dispose() method, false if the object is being destructed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    if (this.IsUIInitialized)
                    {
                        this.IsUIInitialized = false;
                    }
                }
                this.IsDisposed = true;
            }
        }

        private void InitializeModel()
        {
            AllowsTransparency = true;
            // Relative placement makes HorizontalOffset and VerticalOffset relative to the target,
            // which is how UpdateLocation computes them.
            Placement = PlacementMode.Relative;
        }
        #endregion Init

        #region Public Properties

        /// <summary>
        /// Gets or sets an element that is displayed in this pop-up window.
        /// </summary>
        public FrameworkElement Child
        {
            get { return (FrameworkElement)GetValue(ChildProperty); }
            set { SetValue(ChildProperty, value); }
        }

        /// <summary>
        /// Sets the base Popup child, then drops it from this popup's logical children, in line
        /// with LogicalChildren yielding nothing.
        /// </summary>
        private void OnChildChanged()
        {
            base.Child = this.Child;
            RemoveLogicalChild(this.Child);
        }

        /// <summary>
        /// Gets or sets an object that defines the coordinate space for this pop-up.
        /// </summary>
        public new FrameworkElement PlacementTarget
        {
            get { return (FrameworkElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        /// <summary>
        /// The base property is hidden by this one, so the value is forwarded to it; the native
        /// Popup positions against base.PlacementTarget.
        /// </summary>
        private void OnPlacementTargetChanged(FrameworkElement oldValue, FrameworkElement newValue)
        {
            base.PlacementTarget = this.PlacementTarget;
        }

        /// <summary>
        /// Gets or sets value that specifies whether the pop-up window should be automatically closed.
        /// </summary>
        public bool AutoClose
        {
            get { return (bool)GetValue(AutoCloseProperty); }
            set { SetValue(AutoCloseProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that specifies whether the pop-up window should be closed when the focus is lost.
        /// </summary>
        public bool CloseOnLostFocus
        {
            get { return (bool)GetValue(CloseOnLostFocusProperty); }
            set { SetValue(CloseOnLostFocusProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the pop-up window should be closed when MainWindow position or size is changed or the pop-up window is deactivated.
        /// </summary>
        public bool CloseOnWindowChanged
        {
            get { return (bool)GetValue(CloseOnWindowChangedProperty); }
            set { SetValue(CloseOnWindowChangedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the pop-up window should be closed when the position of PlacementTarget is changed.
        /// </summary>
        public bool CloseOnPlacementTargetPositionChanged
        {
            get { return (bool)GetValue(CloseOnPlacementTargetPositionChangedProperty); }
            set { SetValue(CloseOnPlacementTargetPositionChangedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the pop-up window needs to check with or height bounds of screen and change position if it is not.
        /// </summary>
        public bool CheckBorders
        {
            get { return (bool)GetValue(CheckBordersProperty); }
            set { SetValue(CheckBordersProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the FlowDirection of this popup will be ignored for a popup alignment calculation.
        /// </summary>
        public bool IgnoreFlowDirection
        {
            get { return (bool)GetValue(IgnoreFlowDirectionProperty); }
            set { SetValue(IgnoreFlowDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a function that return list of preferred alignment of pop-up element and PlacementTarget.
        /// </summary>
        public Func<List<AnchorMatching>> GetLocations
        {
            get { return (Func<List<AnchorMatching>>)GetValue(GetLocationsProperty); }
            set { SetValue(GetLocationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a function that return position of this pop-up in PlacementTarget.
        /// </summary>
        public Func<Point> GetReferencePosition
        {
            get { return (Func<Point>)GetValue(GetReferencePositionProperty); }
            set { SetValue(GetReferencePositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the allowed overlapping of popup and PlacementTarget on horizontal.
        /// </summary>
        public double OverlapHorizontal
        {
            get { return (double)GetValue(OverlapHorizontalProperty); }
            set { SetValue(OverlapHorizontalProperty, value); }
        }

        /// <summary>
        /// Gets or sets the allowed overlapping of popup and PlacementTarget on vertical.
        /// </summary>
        public double OverlapVertical
        {
            get { return (double)GetValue(OverlapVerticalProperty); }
            set { SetValue(OverlapVerticalProperty, value); }
        }

        /// <summary>
        /// Gets the enumerator for logical children elements of this element.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                return GetLogicalChildren().GetEnumerator();
            }
        }

        private IEnumerable GetLogicalChildren()
        {
            // no logical children

            yield break; //Fake code: Yield must be in function body for return a valid enumerator
        }

        /// <summary>
        /// Gets or sets a value indicating whether UI elements inside were initialized.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }
        #endregion  Public Properties

        #region Internal properties

        /// <summary>
        /// Falls back to the logical parent when no PlacementTarget is set; it can still be null
        /// when neither exists.
        /// </summary>
        internal FrameworkElement ActualPlacementTarget
        {
            get
            {
                return this.PlacementTarget ?? this.Parent as FrameworkElement;
            }
        }

        #endregion Internal properties

        #region Public Methods

        /// <summary>
        /// Close popup window.
        /// </summary>
        private void Close()
        {
            base.IsOpen = false;
        }

        #endregion Public Methods

        #region Overridden Methods

        /// <summary>
        /// Overrides the method Opened and generates a event about opening of pop-up window.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // The root is the target's window, or the main window if it has none, or the root
            // visual when browser-hosted. ActualPlacementTarget must be non-null by now because it
            // is dereferenced here.
            this._root = BrowserInteropHelper.IsBrowserHosted ? (FrameworkElement)this.ActualPlacementTarget.C1GetRootVisual()
                : Window.GetWindow(this.ActualPlacementTarget) ?? Application.Current.MainWindow;
            // Handlers go on before the first UpdateLocation, so layout passes set off by that
            // call already reach OnChildLayoutChanged and OnPlacementTargetLayoutUpdated.
            AttachEvents();
            UpdateLocation();
        }

        /// <summary>
        /// Overrides the method Closed and generates a event about closing of pop-up window.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            DetachEvents();
        }

        private void AttachEvents()
        {
            this._root.PreviewMouseLeftButtonDown += OnRootMouseButtonDown;
            this._root.PreviewMouseRightButtonDown += OnRootMouseButtonDown;
            if (this.Child != null)
            {
                this.Child.LayoutUpdated += OnChildLayoutChanged;
            }
            if (this.ActualPlacementTarget != null)
            {
                if (CloseOnLostFocus)
                {
                    // CloseOnLostFocus is read only when the popup opens; changing it while the
                    // popup is open takes effect at the next open.
                    this.ActualPlacementTarget.LostKeyboardFocus += OnPlacementTargetLostFocus;
                }
                this.ActualPlacementTarget.LayoutUpdated += OnPlacementTargetLayoutUpdated;
            }
            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                var window = this._root as Window;
                if (window != null)
                {
                    window.SizeChanged += OnWindowSizeChanged;
                    //#638759: LocationChanged is not available in browser; use SizeChanged and PlacementTargetLayoutUpdate instead
                    window.LocationChanged += OnWindowLocationChanged;
                    window.Deactivated += OnWindowsDeactivated;
                }
            }
        }

        private void DetachEvents()
        {
            this._root.PreviewMouseLeftButtonDown -= OnRootMouseButtonDown;
            this._root.PreviewMouseRightButtonDown -= OnRootMouseButtonDown;
            if (this.Child != null)
            {
                this.Child.LayoutUpdated -= OnChildLayoutChanged;
            }
            if (this.ActualPlacementTarget != null)
            {
                // Removing a handler that was never added does nothing, so this runs whatever
                // CloseOnLostFocus held when the popup opened.
                this.ActualPlacementTarget.LostKeyboardFocus -= OnPlacementTargetLostFocus;
                this.ActualPlacementTarget.LayoutUpdated -= OnPlacementTargetLayoutUpdated;
            }
            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                var window = this._root as Window;
                if (window != null)
                {
                    window.SizeChanged -= OnWindowSizeChanged;
                    window.LocationChanged -= OnWindowLocationChanged;
                    window.Deactivated -= OnWindowsDeactivated;
                }
            }
        }

        private void OnChildLayoutChanged(object sender, EventArgs e)
        {
            UpdateLocation();
        }

        private void OnPlacementTargetLayoutUpdated(object sender, EventArgs e)
        {
            if (this.AutoClose && !this.IsOnScreen(this.ActualPlacementTarget))
            {
                Close();
            }
            var root = this.ActualPlacementTarget.GetParents(incluseThis: true).Last();
            var rect = this.ActualPlacementTarget.TransformToVisual(root).TransformBounds(new Rect(new Point(), this.ActualPlacementTarget.RenderSize));
            // A position only counts as changed against an earlier pass. The first pass ever
            // records one without closing or moving the popup. The stored value is not cleared on
            // close, so after a reopen the comparison is with the last position seen.
            var changedPosition = this._lastPlacementTargetPosition != null && rect != this._lastPlacementTargetPosition;

            if (this.CloseOnPlacementTargetPositionChanged && changedPosition)
            {
                Close();
            }
            this._lastPlacementTargetPosition = rect;
            // IsOpen is false here if Close ran above, so a closed popup is never repositioned.
            if (this.IsOpen && changedPosition)
            {
                UpdateLocation();
            }
        }

        private Rect? _lastPlacementTargetPosition;

        private void OnWindowSizeChanged(object sender, EventArgs e)
        {
            if (this.AutoClose && CloseOnWindowChanged)
            {
                Close();
            }
            else
            {
                UpdateLocation();
            }
        }

        private void OnWindowLocationChanged(object sender, EventArgs e)
        {
            if (this.AutoClose && this.CloseOnWindowChanged)
            {
                this.Close();
            }
            else
            {
                // A window move leaves the sizes and anchors as they were, so only the position is
                // refreshed and the anchor search is skipped.
                this.UpdatePosition();
            }
        }

        private void OnWindowsDeactivated(object sender, EventArgs e)
        {
            Close();
        }

        private void OnPlacementTargetLostFocus(object sender, RoutedEventArgs e)
        {
            // During LostKeyboardFocus, Keyboard.FocusedElement already holds the element
            // receiving focus. If that is null or not a FrameworkElement, the popup closes.
            var newFocus = Keyboard.FocusedElement as FrameworkElement;
            if (newFocus != null)
            {
                // goOverPopups makes focus inside a nested popup of the child still count as
                // inside.
                foreach (FrameworkElement visual in newFocus.GetParents(incluseThis: true, goOverPopups:true))
                {
                    if (visual == this.PlacementTarget ||
                        visual == this.Child)
                    {
                        return; // focus within placement target or popup - don't close
                    }
                }
            }
            this.Close();
        }

        private void OnRootMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!AutoClose)
                return;

            var inputElement = this.Child;
            var originalSourceElement = e.OriginalSource as UIElement;
            // Clicks on the placement target are left alone, so the target can handle them itself,
            // for example to toggle the popup.
            var hitPlacementTarget = new Rect(this.ActualPlacementTarget.RenderSize).Contains(e.GetPosition(this.ActualPlacementTarget));
            if (!hitPlacementTarget)
            {
                if (inputElement != null)
                {
                    // The popup content lives in its own window, so a click inside it is
                    // recognised through the ancestor chain, nested popups included, and failing
                    // that by bounds.
                    if (originalSourceElement != null && inputElement.IsAncestorOfPopupAware(originalSourceElement))
                        return;
                    var hitPopup = new Rect(inputElement.RenderSize).Contains(e.GetPosition(inputElement));
                    if (hitPopup)
                        return;
                }
                var hitHost = new Rect(this.ActualPlacementTarget.RenderSize).Contains(e.GetPosition(this.ActualPlacementTarget));
                if (hitHost)
                {
                    e.Handled = true;
                }
                Close();
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Marks clicks inside the popup handled before base runs, so they stop here instead of
            // routing on to the popup's parent.
            e.Handled = true;
            base.OnMouseDown(e);
        }
        #endregion Overrided Methods

        #region Child Property

        private void UpdateLocation(bool force = false)
        {
            if (!force && !this.IsOpen)
            {
                return;
            }
            // get main values

            var element = this.Child;
            var dir = this.FlowDirection;
            var useDir = this.IgnoreFlowDirection ? FlowDirection.LeftToRight : dir;
            // Child must be non-null here. DesiredSize is used, so the child must have been
            // measured for the border test to mean anything.
            var modelSize = element.DesiredSize;
            var borderSize = this._root.ActualSize();

            // An empty list is a usage error. If no entry fits inside the borders, the loop keeps
            // the last entry's position.
            var locations = this.GetLocations != null ? this.GetLocations() : this.GetDefaultLocations();
            if (locations.Count == 0)
            {
                throw new InvalidOperationException("Function GetLocations should provide at least one preferred location");
            }
            var loc = new Point();

            int i = 0;
            bool isOut;
            AnchorMatching now;
            do
            {
                now = locations[i];
                // GetReferencePosition is called on every try and once more below, so it has to
                // return the same point each time.
                loc = PopupUtil.TestPosition(
                    element, now.MoveableElementAnchor,
                    ActualPlacementTarget, now.FixedElementAnchor,
                    this.GetReferencePosition != null ? this.GetReferencePosition() : this.GetDefaultReferencePosition(),
                    this.OverlapHorizontal, this.OverlapVertical, useDir);

                // With CheckBorders off, isOut is false and the first entry is used as is.
                isOut = this.CheckBorders && OutOfBorders(loc, modelSize, borderSize, useDir);
                i++;

            } while (isOut && i < locations.Count);

            var appReferencePosition = this.GetReferencePosition != null ? this.GetReferencePosition() : this.GetDefaultReferencePosition();
            // In right-to-left layout, X grows leftward, so the offsets are mirrored before being
            // applied.
            if (useDir == FlowDirection.RightToLeft)
            {
                appReferencePosition.X *= -1;
                loc.X *= -1;
            }

            // The render transform moves the content back by the reference point, while the
            // offsets below are measured from that same point.
            this.RenderTransform = new TranslateTransform() { X = -appReferencePosition.X, Y = -appReferencePosition.Y };
            this.HorizontalOffset = loc.X - appReferencePosition.X;
            this.VerticalOffset = loc.Y - appReferencePosition.Y;

            // take into account the transformations of placementTarget.
            var t = this.ActualPlacementTarget.C1TransformToVisual(ActualPlacementTarget.C1GetRootVisual());
            Point newOffset;
            Point refOffset;
            // Maps the offsets back through the target's transform to the root visual. For
            // example, with the target scaled by 2, loc (0, 40) becomes (0, 20). If the transform
            // has no inverse, the untransformed offsets set above remain.
            if (t is Transform temp && temp.Inverse != null
                && temp.Inverse.TryTransform(loc, out newOffset) && temp.Inverse.TryTransform(appReferencePosition, out refOffset))
            {
                if (useDir == FlowDirection.RightToLeft)
                {
                    newOffset.X *= -1;
                    refOffset.X *= -1;
                }
                this.HorizontalOffset = newOffset.X - refOffset.X;
                this.VerticalOffset = newOffset.Y - refOffset.Y;
            }

            this.UpdatePosition();
        }


        /// <summary>
        /// The default places the popup's top-left corner at the target's bottom-left corner, so it
        /// drops down below the target.
        /// </summary>
        private List<AnchorMatching> GetDefaultLocations()
        {
            var alignment = new AnchorMatching()
            {
                FixedElementAnchor = Anchor.BottomLeft,
                MoveableElementAnchor = Anchor.TopLeft,
            };
            return new List<AnchorMatching>()
            {
                alignment
            };
        }

        /// <summary>
        /// With SystemParameters.MenuDropAlignment set, menus align to the right, and location.X is
        /// taken as the popup's right edge. For example, in left-to-right layout without it, loc
        /// (700, 50), size 150x100 and border 800x600 give 850 &gt; 800, which counts as out.
        /// </summary>
        private bool OutOfBorders(Point location, Size size, Size borderSize, FlowDirection flowDir)
        {
            if ((flowDir == FlowDirection.LeftToRight && !SystemParameters.MenuDropAlignment) ||
                (flowDir == FlowDirection.RightToLeft && SystemParameters.MenuDropAlignment))
            {
                return location.X < 0 || location.Y < 0 || (location.X + size.Width) > borderSize.Width || (location.Y + size.Height) > borderSize.Height;
            }
            else
            {
                return (location.X - size.Width) < 0 || location.Y < 0 || location.X > borderSize.Width || (location.Y + size.Height) > borderSize.Height;
            }
        }

        /// <summary>
        /// Any edge clipped by more than 0.001 counts as off screen; the tolerance absorbs
        /// rounding. For example, ActualHeight 100 with clip Bottom 90 leaves 10, so the element is
        /// not on screen.
        /// </summary>
        private bool IsOnScreen(FrameworkElement element)
        {
            var accClip = element.GetAccumulatedClip2(true);
            return accClip.Top <= 0.001 && accClip.Left <= 0.001 &&
                element.ActualHeight - accClip.Bottom <= 0.001 && element.ActualWidth - accClip.Right <= 0.001;
        }

        /// <summary>
        /// Gets the default reference point in PlacementTarget
        /// </summary>
        private Point GetDefaultReferencePosition()
        {
            return PopupUtil.GetPosition(this.ActualPlacementTarget, new Point());
        }
        #endregion Child Property
    }
}
