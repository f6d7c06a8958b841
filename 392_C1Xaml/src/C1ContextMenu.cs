/*
 * Implements a context menu on top of C1Menu that draws its items inside a template Popup and
 * places the main panel on a Canvas stretched over the window content. Show raises a cancelable
 * Opening event, hosts the control in a nearby Panel or a new Popup when it has no parent, applies
 * the template, opens the popup, positions it, attaches events, takes focus and raises Opened.
 * CloseMenu and Hide close the popup and detach events, and AutoClose lets taps on the full-window
 * canvas or a loss of focus close the menu. UpdateMenuLocation turns the target position plus
 * offset into root coordinates, mirrors it for right-to-left layouts and, when DetectBoundaries is
 * set, tries several anchors to keep the menu inside the window. Most members do nothing until
 * OnApplyTemplate has found all three template parts and set _isLoaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;

namespace C1.Xaml
{
    /// <summary>
    /// The <see cref="C1ContextMenu"/> control provides a generic context menu/submenu that can be bound 
    /// to a collection of data or used directly by adding C1MenuItems.
    /// </summary>
    [TemplatePart(Name = "PositioningPanel", Type = typeof(Windows.UI.Xaml.Controls.Canvas))]
    [TemplatePart(Name = "MainPanel", Type = typeof(Windows.UI.Xaml.Controls.Grid))]
    [TemplatePart(Name = "ContextMenuPopup", Type = typeof(Windows.UI.Xaml.Controls.Primitives.Popup))]
    public partial class C1ContextMenu : C1Menu, IC1ContextMenu
    {
        #region [*** Private fields ***]

        /// <summary>
        /// Window content element taken in OnAfterApplyTemplate; it is the coordinate space for
        /// placement and gives the bounds that the positioning canvas and the boundary check use.
        /// </summary>
        private FrameworkElement _root;
        /// <summary>
        /// Last offset passed to UpdateMenuLocation, reused by the size-change and layout handlers
        /// so they can recompute the position without the original caller.
        /// </summary>
        private Point _offset;
        private bool _needsInitialization;
        /// <summary>
        /// Set to true whenever CloseMenu runs or Hide closes without focus inside the menu; while
        /// it is true the right-tap handler does not move the menu and only clears the flag once
        /// the popup is open again.
        /// </summary>
        bool _isMousePosDirty = false;

        /// <summary>
        /// True only after OnApplyTemplate has resolved every required part; Show, Hide,
        /// UpdateMenuLocation and OnAutoCloseChanged check it before touching the part fields.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// Template parts resolved in OnApplyTemplate: a canvas covering the root, the grid holding
        /// the items (moved with Canvas.Left/Top) and the popup that hosts them.
        /// </summary>
        internal Canvas _elementPositioningPanel;
        internal const string PositioningPanelElementName = "PositioningPanel";
        internal Grid _elementMainPanel;
        internal const string MainPanelElementName = "MainPanel";
        internal Popup _elementContextMenuPopup;
        internal const string ContextMenuPopupElementName = "ContextMenuPopup";

        #endregion [*** Private fields ***]

        #region [*** Private methods ***]
        private void InitializeContextMenuPopupPart()
        {
            // Right-to-left layout is applied later to the positioning panel and through the
            // popup's render transform in UpdateMenuLocation, so the popup itself starts
            // left-to-right, and closed until Show opens it.
            _elementContextMenuPopup.FlowDirection = FlowDirection.LeftToRight;
            _elementContextMenuPopup.IsOpen = false;
        }

        private void InitializePositioningPanelPart()
        {
            // A transparent brush, unlike a null background, makes the whole-window canvas
            // hit-testable, so taps outside the menu reach the Tapped and RightTapped handlers
            // that auto-close it.
            _elementPositioningPanel.Background = AutoClose ? new SolidColorBrush(Colors.Transparent) : null;
        }

        /// <summary>
        /// Raises AutoClosing with Cancel false; a handler that sets Cancel keeps the menu open,
        /// otherwise Hide runs and AutoClosed follows. Hide raises Closing and Closed only when
        /// focus is inside the menu.
        /// </summary>
        private void AutoCloseCtxMenu()
        {
            CancelEventArgs e = new CancelEventArgs { Cancel = false };
            OnAutoClosing(e);

            if (!e.Cancel)
            {
                Hide();
                OnAutoClosed(new EventArgs());
            }
        }

        #endregion [*** Private methods ***]

        #region [*** Event infrastructure ***]
        #region OffsetChanged event

        /// <summary>
        /// Occurs when the value of the Offset  
        /// dependency property changes. 
        /// </summary>
        public event EventHandler OffsetChanged;

        #endregion OffsetChanged event
        #region Closing event

        /// <summary>
        /// Occurs before the C1ContextMenu is closed.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        #endregion Closing event
        #region Opening event

        /// <summary>
        /// Occurs before the C1ContextMenu opens to allow pre-processing.
        /// </summary>
        public event EventHandler<CancelEventArgs> Opening;

        #endregion Opening event
        #region Opened event

        /// <summary>
        /// Occurs after the C1ContextMenu is opened.
        /// </summary>
        public event EventHandler Opened;

        #endregion Opened event
        #region Closed event

        /// <summary>
        /// Occurs after the C1ContextMenu is closed.
        /// </summary>
        public event EventHandler Closed;

        #endregion Closed event
        #endregion [*** Event infrastructure ***]

        #region [*** Event launchers ***]

        #region OnClosed
        /// <summary>
        /// Raises the <see cref="Closed"/> event.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnClosed(EventArgs e)
        {
            if (Closed != null)
                Closed(this, e);
        }
        #endregion OnClosed

        #region OnOpened
        /// <summary>
        /// Raises the <see cref="Opened"/> event.
        /// </summary>
        protected virtual void OnOpened(EventArgs e)
        {
            if (Opened != null)
                Opened(this, e);
        }
        #endregion OnOpened

        #region OnClosing
        /// <summary>
        /// Raises the <see cref="Closing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnClosing(CancelEventArgs e)
        {
            // Handlers can set e.Cancel to stop CloseMenu, which then leaves the popup open and
            // its events attached.
            if (Closing != null)
                Closing(this, e);
        }
        #endregion OnClosing

        #region OnOpening
        /// <summary>
        /// Raises the <see cref="Opening"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnOpening(CancelEventArgs e)
        {
            // Show raises this after it has assigned PlacementTarget, so handlers can read the
            // target; setting e.Cancel skips hosting, opening and Opened.
            if (Opening != null)
                Opening(this, e);
        }
        #endregion OnOpening

        #region OnOffsetChanged
        /// <summary>
        /// Raises the <see cref="OffsetChanged"/> event.
        /// </summary>
        /// <param name="previousOffset">The previous value of the Offset property.</param>
        private void OnOffsetChanged(Point previousOffset)
        {
            // The event fires only when the stored Offset really differs from the previous value.
            if (previousOffset != Offset && OffsetChanged != null)
            {
                OffsetChanged(this, new EventArgs());
            }
        }
        #endregion OnOffsetChanged
        #endregion [*** Event launchers ***]

        #region [*** Event handlers ***]
        /// <summary>
        /// A right tap on the covering canvas while the menu is open either moves the menu to the
        /// new tap point, when the elements hit at that point include PlacementTarget, or
        /// auto-closes it. Any exception thrown while hit testing or placing is caught and ignored,
        /// so the menu stays as it was.
        /// </summary>
        private void _elementPositioningPanel_RightTapped(object sender, Windows.UI.Xaml.Input.RightTappedRoutedEventArgs e)
        {
            if (!_isMousePosDirty)
            {
                try
                {

                    if (_root.HitTestProjectionWorkaround(e.GetPosition(_root)).Contains(PlacementTarget))
                    {
                        // The tap position relative to the target becomes the new offset, in the
                        // same form that Show receives.
                        var offset = e?.GetPosition(PlacementTarget) ?? new Point();

                        // close all the submenus
                        foreach (C1MenuItem item in this.MenuItems)
                        item.OnSubmenuClosing(new CancelSourceEventArgs { Source = item, Cancel = false });

                        // refresh
                        HighlightedItem = null;
                        UpdateMenuLocation(PlacementTarget, offset);
                        Offset = offset;
                    }
                    else
                    {
                        // The right tap fell outside the placement target, so it counts as a click
                        // outside and goes through the cancelable auto-close path.
                        AutoCloseCtxMenu();
                    }
                }
                catch
                {

                }              
            }
            else if (_elementContextMenuPopup.IsOpen)
                _isMousePosDirty = false;
        }

        /// <summary>
        /// Fires for taps that reach the covering canvas; nothing happens unless AutoClose is set,
        /// and AutoClosing can still cancel the close.
        /// </summary>
        private void _elementPositioningPanel_Tapped(object sender, Windows.UI.Xaml.Input.TappedRoutedEventArgs e)
        {
            if (AutoClose)
                AutoCloseCtxMenu();
        }

        /// <summary>
        /// Re-runs placement with the stored offset so the menu stays anchored and its boundary
        /// check uses the new size.
        /// </summary>
        private void child_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateMenuLocation(PlacementTarget, _offset);
        }

        /// <summary>
        /// When the window content is resized, the canvas size and the boundary limits change, so
        /// placement is recomputed with the stored offset.
        /// </summary>
        private void root_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateMenuLocation(PlacementTarget, _offset);
        }

        /// <summary>
        /// Runs after all parts resolved. It takes the window content as the root, sizes the canvas
        /// to cover it and applies the AutoClose background. Nothing is set in design mode, so
        /// _root stays null there.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // if in design mode, do nothing
            if (PlatformIndependent.IsInDesignMode(this))
                return;

            _root = Window.Current.Content as FrameworkElement;

            //fix for TFS 87321
            _elementPositioningPanel.Width = _root.ActualWidth;
            _elementPositioningPanel.Height = _root.ActualHeight;

            // The argument is ignored; OnAutoCloseChanged reads the current AutoClose value.
            OnAutoCloseChanged(false);
        }

        private void OnPlacementTargetChanged(FrameworkElement oldValue)
        {
        }

        protected override void OnAutoCloseChanged(bool oldValue)
        {
            // Before the template loads, the positioning panel does not exist yet;
            // InitializePositioningPanelPart applies the same brush once it does.
            if (_isLoaded)
                _elementPositioningPanel.Background = AutoClose ? new SolidColorBrush(Colors.Transparent) : null;
        }
        // TFS 42460:  Make sure that keyboard navigation works in standalone menus, too. //
        internal override void OnKeyDown(C1KeyEventArgs e)
        {
            // Keys are handled only while the popup is open. After base handling, if nothing is
            // highlighted, Down highlights the first item and Up the last; with three items, Up
            // highlights Items[2]. Other keys highlight nothing.
            if (_elementContextMenuPopup != null && _elementContextMenuPopup.IsOpen == true)
            {
                base.OnKeyDown(e);
                if ((this.HighlightedItem == null) && this.HasItems)
                {
                    object itemToFocus = null;
                    if (e.Key == VirtualKey.Down)
                    {
                        itemToFocus = this.Items[0];
                    }
                    else if (e.Key == VirtualKey.Up)
                    {
                        itemToFocus = this.Items[this.Items.Count - 1];
                    }
                    if (itemToFocus != null)
                    {
                        // Items may be data objects, so the generated container is looked up;
                        // containers that are not C1MenuItem are skipped.
                        var item = GetContainer(itemToFocus) as C1MenuItem;
                        if (item != null)
                        {
                            item.IsHighlighted = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the C1ContextMenu is currently open.
        /// </summary>
        internal bool IsOpen
        {
            get
            {
                // Reads false before the template is applied, because the popup field is still
                // null then.
                return _elementContextMenuPopup != null && _elementContextMenuPopup.IsOpen;
            }
        }
        /// <summary>
        /// Raises Closing first; if it is cancelled nothing changes. Otherwise base closing runs,
        /// the mouse-position flag is set, the popup closes, events are detached and Closed is
        /// raised.
        /// </summary>
        internal override void CloseMenu()
        {
            CancelEventArgs e = new CancelEventArgs { Cancel = false }; ;
            OnClosing(e);
            if (!e.Cancel)
            {
                base.CloseMenu();
                _isMousePosDirty = true;
                _elementContextMenuPopup.IsOpen = false;
                DetachEvents();
                OnClosed(EventArgs.Empty);
            }

        }


        internal override void ShowAutoCloseAreas()
        {

            // The base call is passed to C1BeginInvoke rather than run inline, so the auto-close
            // areas are set up after the current work completes.
            PlatformIndependent.C1BeginInvoke(this, () =>
            {
                base.ShowAutoCloseAreas();
            });

        }
        /// <summary>
        /// Left empty because the covering canvas and focus loss already provide outside-click
        /// closing for this menu.
        /// </summary>
        internal override void UpdateAutoCloseAreas()
        {
            // do nothin
        }

        /// <summary>
        /// Overridden with no body, so base focus handling does not run for the context menu.
        /// </summary>
        internal override void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }
        internal override void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var focusedElement = PlatformIndependent.C1GetLogicalFocusedElement(this);

            // Closes only when focus went nowhere or to an element outside the menu, and only if
            // the popup is open and AutoClose is set; moving focus between items keeps the menu
            // open.
            if (focusedElement == null || !BelongsToMenu(focusedElement))
            {
                if (_elementContextMenuPopup.IsOpen && AutoClose)
                    CloseMenu();
            }
        }

        /// <summary>
        /// Displays the context menu at specified anchor.
        /// </summary>
        /// <param name="placementTarget">The element to use as placement target.</param>
        /// <param name="offset">The relative location where to display the menu relative to <paramref name="placementTarget"/>.</param>
        public void Show(FrameworkElement placementTarget, Point offset)
        {
            // Assigned before Opening so handlers see it; it stays assigned even when opening is
            // cancelled.
            PlacementTarget = placementTarget;

            CancelEventArgs e = new CancelEventArgs { Cancel = false };
            OnOpening(e);
            if (!e.Cancel)
            {

                // A menu created in code belongs to no tree and cannot get its template. It is
                // hosted in the target if that is a Panel, else in the target's first descendant
                // Panel, else in its nearest Panel ancestor. When none exists, or adding throws, a
                // new Popup holds it instead.
                if (Parent == null && VisualTreeHelper.GetParent(this) == null)
                {
                    FrameworkElement element = placementTarget ?? _root;
                    Panel panel = element as Panel;
                    if (panel == null)
                    {
                        panel = element.GetChildren<Panel>().FirstOrDefault();
                    }
                    if (panel == null)
                    {
                        panel = (element.GetAllParents()).FirstOrDefault(fe => fe is Panel) as Panel;
                    }

                    if (panel != null)
                    {
                        try
                        {

                            panel.Children.Add(this);
                        }
                        catch
                        {
                            panel = null;
                        }
                    }
                    if (panel == null)
                    {
                        Popup popup = new Popup();
                        popup.Child = this;
                        // The fallback popup opens only if the menu is visible, matching how the
                        // template popup is opened below.
                        popup.IsOpen = Visibility == Windows.UI.Xaml.Visibility.Visible;
                    }
                    ApplyTemplate();
                }
                // A second attempt for menus that were already parented but whose template has not
                // loaded yet; if the parts still fail, the rest is skipped.
                if (!_isLoaded)
                    ApplyTemplate();

                if (_isLoaded)
                {
                    if (_needsInitialization)
                    {
                        _needsInitialization = false;
                    }

                    // True only when Show is called again on a menu that is already open with
                    // AutoClose off; such a repeat call reopens the open submenu below instead of
                    // leaving it closed.
                    var previousOpenValue = _elementContextMenuPopup.IsOpen && !AutoClose;

                    // The popup opens only for a visible menu, but events are still attached and
                    // Opened is raised when it is collapsed.
                    _elementContextMenuPopup.IsOpen = Visibility == Windows.UI.Xaml.Visibility.Visible;
                    _elementMainPanel.IsHitTestVisible = IsHitTestVisible;
                    UpdateMenuLocation(placementTarget, offset);

                    // keep open submenus opened
                    foreach (C1MenuItem menuItem in MenuItems)
                    {
                        if (menuItem.IsSubmenuOpen)
                        {
                            if (menuItem._elementSubItemsPopup != null)
                                menuItem._elementSubItemsPopup.IsOpen = false;
                            if (previousOpenValue)
                                menuItem._elementSubItemsPopup.IsOpen = true;
                            break;
                        }
                    }

                    // Focus goes to the menu so keyboard navigation works and a later focus loss
                    // can trigger OnLostFocus auto-closing.
                    AttachEvents();
                    this.Focus();
                    //TFS 109747 A2..
                    OnOpened(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Hides the C1ContextMenu.
        /// </summary>
        public void Hide()
        {
            // Does nothing before the template loads. The full CloseMenu, with its Closing and
            // Closed events, runs only when focus is inside the menu; otherwise only the
            // mouse-position flag is set. The popup is closed and events detached whether or not
            // Closing was cancelled.
            if (_isLoaded)
            {
                base.CloseMenu();
                var focused = FocusManager.GetFocusedElement() as FrameworkElement;

                if (BelongsToMenu(focused))
                    CloseMenu();
                else
                    _isMousePosDirty = true;

                _elementContextMenuPopup.IsOpen = false;

                DetachEvents();
            }
        }

        private bool IsRigthToLeft
        {
            get
            {
                // True when the menu itself is right-to-left while its parent is not, or when it
                // has no FrameworkElement parent and is right-to-left. A menu whose parent is also
                // right-to-left returns false and takes the second mirroring branch in
                // UpdateMenuLocation.
                var parent = Parent as FrameworkElement;

                if (parent != null)
                    return parent.FlowDirection != FlowDirection.RightToLeft && FlowDirection == FlowDirection.RightToLeft;
                else
                    return FlowDirection == FlowDirection.RightToLeft;
            }
        }

        private void UpdateMenuLocation(FrameworkElement placementTarget, Point offset)
        {

            //TFS TP#194761: Detect boundaries for right to left UI (if applicable)
            if (_isLoaded)
            {
                // The control's own position in the root visual; the popup is shifted back by it
                // so popup content starts at the root origin, plus ActualWidth when right-to-left
                // so the mirrored origin lines up.
                var point = this.C1TransformToVisual(this.C1GetRootVisual()).Transform(new Point());

           
                    if (this.FlowDirection == FlowDirection.RightToLeft)
                        _elementContextMenuPopup.RenderTransform = new TranslateTransform { X = -point.X + ActualWidth, Y = -point.Y };
                    else
                        _elementContextMenuPopup.RenderTransform = new TranslateTransform { X = -point.X, Y = -point.Y };
         

                // Falls back to the root when no target is given, so the offset is then taken from
                // the window's origin.
                FrameworkElement element = placementTarget ?? _root;

                if (_root != null)
                {
                    _elementPositioningPanel.FlowDirection = FlowDirection;
                    //fix for TFS 87296
                    _elementPositioningPanel.Width = _root.ActualWidth;
                    _elementPositioningPanel.Height = _root.ActualHeight;
                }

                //offset
                Point targetPoint = element.C1TransformToVisual(_root).Transform(new Point());
                // Target origin in root coordinates plus offset; for a target at (100,50) and
                // offset (10,20) this gives (110,70). With a root 800 wide, the first branch below
                // gives X = 800 - 110 = 690, and the inherited right-to-left branch gives 800 + 10
                // - 100 = 710.
                var point2 = new Point(offset.X + targetPoint.X, offset.Y + targetPoint.Y);

                if (IsRigthToLeft)
                    point2.X = _root.ActualWidth - point2.X;
                else if (FlowDirection == FlowDirection.RightToLeft)//TFS 120913
                    point2.X = _root.ActualWidth + offset.X - targetPoint.X;

                // The boundary search can replace the point with a location anchored at another
                // corner of the menu; without DetectBoundaries the menu's top-left corner sits
                // exactly at the point.
                if (this.DetectBoundaries)
                    UpdateOffset(ref point2);

                Canvas.SetTop(_elementMainPanel, point2.Y);
                Canvas.SetLeft(_elementMainPanel, point2.X);


            }
            // Stored even when the template is not loaded, so later size and layout handlers reuse
            // them; assigning Offset raises OffsetChanged when the value differs.
            PlacementTarget = placementTarget;
            _offset = offset;
            Offset = _offset;
        }
        #endregion [*** Event handlers ***]

        #region [*** Specific methods ***]
        /// <summary>
        /// Prepares the specified element to display the specified item. This method is called just before
        /// the element is added to the visual tree.
        /// </summary>
        /// <param name="element">The element used to display the specified item.</param>
        /// <param name="item">The item to display.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            // From the standalone context menu, we want to attach a behavior to the item which provides
            // us with keyboard navigation, this is mouse events since we have to manage when ismouseover should be updated
            // also, standalone ctx submenus can be opened via keyboard.
            var menuItem = element as C1MenuItem;
            if (menuItem != null)
                menuItem.MenuBehavior = new C1ContextMenuItemBehavior(menuItem);
        }

        /// <summary>
        /// Closing on navigation goes through CloseMenu, so a Closing handler can still keep the
        /// menu open.
        /// </summary>
        private void rootFrame_Navigated(object sender, Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            // Close the C1ContextMenu
            CloseMenu();
        }
        #endregion [*** Specific methods ***]

        #region [*** IC1ContextMenu members ***]
        #region Offset property

        /// <summary>
        /// Gets the offset from the control that invoked the context menu.
        /// </summary>
        public Point Offset
        {
            get { return (Point)GetValue(OffsetProperty); }
            // The setter is private; only placement code changes Offset, and callers only read it.
            private set { SetValue(OffsetProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Offset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty =
            DependencyProperty.Register("Offset", typeof(Point), typeof(C1ContextMenu),
                new PropertyMetadata(new Point(), OnOffsetPropertyChanged));

        private static void OnOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1ContextMenu;
            // The old value is unboxed as Point. The default metadata value is an empty Point, so
            // the very first change also unboxes safely.
            Point oldValue = (Point)e.OldValue;
            // Passes the old value so OnOffsetChanged can compare it with the new one.
            ctl.OnOffsetChanged(oldValue);

        }
        #endregion Offset property
        #region PlacementTarget property

        /// <summary>
        /// Gets or sets the FrameworkElement to use as placement target.
        /// </summary>
        public FrameworkElement PlacementTarget
        {
            get { return (FrameworkElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="PlacementTarget"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.Register("PlacementTarget", typeof(FrameworkElement), typeof(C1ContextMenu),
                new PropertyMetadata(null, OnPlacementTargetPropertyChanged));

        private static void OnPlacementTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1ContextMenu;
            FrameworkElement oldValue = (FrameworkElement)e.OldValue;
            // Forwarded to OnPlacementTargetChanged, which has no body, so changing the target
            // does not reposition the menu until the next placement.
            ctl.OnPlacementTargetChanged(oldValue);

        }
        #endregion PlacementTarget property
        #region HighlightedBackground property

        /// <summary>
        /// Gets or sets the background color of the <see cref="T:C1.Xaml.C1MenuItem"/> highlighted.
        /// </summary>
        public Brush HighlightedBackground
        {
            // Registered with null metadata, so the brush defaults to null and no change callback
            // runs.
            get { return (Brush)GetValue(HighlightedBackgroundProperty); }
            set { SetValue(HighlightedBackgroundProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="HighlightedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightedBackgroundProperty =
            DependencyProperty.Register("HighlightedBackground", typeof(Brush), typeof(C1ContextMenu),
                null);

        #endregion HighlightedBackground property
        #region OpenedBackground property

        /// <summary>
        /// Gets or sets the background color of the <see cref="T:C1.Xaml.C1MenuItem"/> opened.
        /// </summary>
        public Brush OpenedBackground
        {
            get { return (Brush)GetValue(OpenedBackgroundProperty); }
            set { SetValue(OpenedBackgroundProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="OpenedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty =
            DependencyProperty.Register("OpenedBackground", typeof(Brush), typeof(C1ContextMenu),
                null);

        #endregion OpenedBackground property
        #endregion [*** IC1ContextMenu members ***]

        #region [*** Constructor(s) ***]
        /// <summary>
        /// 	Initializes a new instance of the <see cref="C1ContextMenu"/> class.
        /// </summary>
        public C1ContextMenu()
        {
            // Define the style key to get the right style for this custom control
            DefaultStyleKey = typeof(C1ContextMenu);
            SetCustomDefaultValues();
        }
        #endregion [*** Constructor(s) ***]

        #region [*** C1Menu methods override ***]
        /// <summary>
        /// Invoked when the control template is applied; looks up the template parts.
        /// </summary>
        protected override void OnApplyTemplate()
        {

            // Errors
            string errors = string.Empty;

            // _isLoaded is set optimistically and reset below if any required part is missing or
            // has the wrong type.
            base.OnApplyTemplate();
            _isLoaded = true;


            _elementPositioningPanel = GetTemplateChild<Canvas>(PositioningPanelElementName, true, ref errors);
            if (_elementPositioningPanel != null)
            {
                InitializePositioningPanelPart();
            }

            //Always take place after menuholder and positioning panel
            _elementMainPanel = GetTemplateChild<Grid>(MainPanelElementName, true, ref errors);

            _elementContextMenuPopup = GetTemplateChild<Popup>(ContextMenuPopupElementName, true, ref errors);
            if (_elementContextMenuPopup != null)
            {
                InitializeContextMenuPopupPart();
            }

            // A part failure leaves the menu unloaded. With no template it returns quietly, at run
            // time it throws with the collected details, and in design mode it stays unloaded
            // without an error.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1ContextMenu.\nDetails: {0}", errors));
                }
            }
            else
                OnAfterApplyTemplate();
        }

        /// <summary>
        /// Starts true so the first layout pass runs placement once. UpdateOffset sets it again
        /// when the main panel has no measured size while the popup is open, so the next layout
        /// pass retries after measuring.
        /// </summary>
        private bool _needUpdatemenuLocation = true;
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // VerifyTemplateChild appends a message to errors when a required part is missing or
            // has the wrong type; the cast then returns null rather than throwing.
            DependencyObject d = base.GetTemplateChild(childName);

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, d, required, ref errors);

            return d as T;
        }
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Same checking as GetTemplateChild, but the lookup is made in a resource dictionary
            // of the given element instead of the template.
            object d = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, d, required, ref errors);
            return d as T;
        }
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion [*** C1Menu methods override ***]
      
        private void menu_LayoutUpdated(object s, Object e)
        {
            // The flag is cleared before placement, so each request causes exactly one
            // recomputation, even though LayoutUpdated fires often.
            if (_needUpdatemenuLocation)
            {
                _needUpdatemenuLocation = false;
                UpdateMenuLocation(PlacementTarget, _offset);
            }
        }
        /// <summary>
        /// Tries the preferred anchors in order and stops at the first that fits inside the root;
        /// if none fits, the last one tried is used. Example: point (700,500), menu 200x150, root
        /// 800x600: TopLeft gives right edge 900, TopRight gives (500,500) with bottom 650,
        /// BottomLeft gives (700,350) with right edge 900, and BottomRight gives (500,350), which
        /// fits.
        /// </summary>
        private void UpdateOffset(ref Point offset)
        {



            // Get prefered locations
            var locations = GetPreferedLocations();

            Point location;
            var i = 0;
            var isOutOfBorders = false;





            do
            {
                // Get current location
                var pos = locations[i];

                // A zero desired size means the panel is not measured yet, so every anchor yields
                // the same point; placement is requested again on the next layout pass.
                if (_elementMainPanel.DesiredSize.Height == 0)
                {
                    if (_elementMainPanel.DesiredSize.Width == 0 && _elementContextMenuPopup.IsOpen)
                        _needUpdatemenuLocation = true;
                }
                location = TestPosition(offset, _elementMainPanel.DesiredSize, pos.MoveableElementAnchor);
                if (_root != null)
                    isOutOfBorders = IsOutOfBorders(location, _elementMainPanel.DesiredSize, _root.ActualSize());


                i++;
            }
            while (isOutOfBorders && i < locations.Count);
            offset.X = location.X;
            offset.Y = location.Y;
        }
        private List<AnchorMatching> GetPreferedLocations()
        {
            // Only MoveableElementAnchor is read by UpdateOffset. The fifth entry repeats the
            // first, so when nothing fits the menu falls back to the top-left anchoring at the
            // point.
            return new List<AnchorMatching>
                       {                      
                           new AnchorMatching {FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft},
                           new AnchorMatching {FixedElementAnchor = Anchor.BottomRight, MoveableElementAnchor = Anchor.TopRight},
                           new AnchorMatching {FixedElementAnchor = Anchor.TopLeft, MoveableElementAnchor = Anchor.BottomLeft},
                           new AnchorMatching {FixedElementAnchor = Anchor.TopRight, MoveableElementAnchor = Anchor.BottomRight},
                           new AnchorMatching {FixedElementAnchor = Anchor.BottomLeft, MoveableElementAnchor = Anchor.TopLeft}
                       };
        }
        /// <summary>
        /// Converts an anchor point into the menu's top-left corner: right anchors subtract the
        /// width and bottom anchors subtract the height. A NaN size counts as 0. For BottomRight,
        /// point (700,500) and size 200x150 give (500,350).
        /// </summary>
        private Point TestPosition(Point offset, Size movableElementSize, Anchor movableElementAnchor)
        {
            try
            {
                var anchorOffset = new Point(0, 0);


                if (movableElementAnchor == Anchor.TopRight ||
                    movableElementAnchor == Anchor.BottomRight)
                {
                    anchorOffset.X += double.IsNaN(movableElementSize.Width) ? 0 : movableElementSize.Width;

                }
                if (movableElementAnchor == Anchor.BottomLeft ||
                    movableElementAnchor == Anchor.BottomRight)
                {
                    anchorOffset.Y += double.IsNaN(movableElementSize.Height) ? 0 : movableElementSize.Height;

                }

                // Get location
                return new Point(offset.X - anchorOffset.X, offset.Y - anchorOffset.Y);
            }
            catch (Exception)
            {
                // offset exception
                return new Point();
            }
        }

        // Test first if a position if inside boundaries
        private bool IsOutOfBorders(Point location, Size size, Size borderSize)
        {
            // Edges are inclusive: a menu at X 600 with width 200 fits a border 800 wide, because
            // 800 > 800 is false. Any negative coordinate counts as out of bounds.
            try
            {
                return location.X < 0 ||
                   location.Y < 0 ||
                   location.X + size.Width > borderSize.Width ||
                   location.Y + size.Height > borderSize.Height;
            }
            catch
            {
                throw;
            }
        }
    }
}
