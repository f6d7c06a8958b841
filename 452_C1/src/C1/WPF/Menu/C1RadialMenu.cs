/*
 * Runs a radial menu control that hosts itself in a popup or in a panel found near its placement
 * target, showing a ring of items around a central navigation button. OnApplyTemplate fetches the
 * named parts and storyboards, and InitializeUI then wires tap, key, size and window handlers.
 * Show and Hide open and close the popup, and Expand and Collapse toggle the ring. Each of these
 * raises cancellable events first. OpenSubmenu and GoBack move CurrentItem, which builds a history
 * stack, or open the color presenter or the radial slider, tracked by two flags.
 * UpdateMenuLocation places the main panel on a canvas the size of the root visual and clamps it
 * to the root's bounds. Most of these paths dereference template parts, so the template must be
 * applied first.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.Menu
{
    /// <summary>
    /// The <see cref="C1RadialMenu"/> enables end users to perform tasks using a radial interface.
    /// </summary>
    [C1ControlAttribute]
    [C1TemplatePart(Name = "ContextMenuPopup", Type = typeof(Popup))]
    [C1TemplatePart(Name = "CurrentItemPresenter", Type = typeof(C1RadialMenuItemsPresenter))]
    [C1TemplatePart(Name = "ColorPresenter", Type = typeof(C1RadialColorItemsPresenter))]
    [C1TemplatePart(Name = "RadialSlider", Type = typeof(C1RadialSlider))]
    [C1TemplatePart(Name = "CurrentItemRing", Type = typeof(C1RadialBackgroundPresenter))]
    [C1TemplatePart(Name = "ItemsContainer", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "MainPanel", Type = typeof(Grid))]
    [C1TemplatePart(Name = "NavigationButton", Type = typeof(Button))]
    [C1TemplatePart(Name = "PositioningPanel", Type = typeof(Canvas))]
    [C1TemplatePart(Name = "ToolTip", Type = typeof(ToolTip))]
    [C1TemplatePart(Name = "Expand", Type = typeof(Storyboard))]
    [C1TemplatePart(Name = "Collapse", Type = typeof(Storyboard))]
    [C1TemplatePart(Name = "SubmenuOpen", Type = typeof(Storyboard))]
    [C1TemplatePart(Name = "SubmenuClose", Type = typeof(Storyboard))]
    [C1TemplatePart(Name = "ColorSubmenuOpen", Type = typeof(Storyboard))]
    [C1TemplatePart(Name = "ColorSubmenuClose", Type = typeof(Storyboard))]
    [C1TemplatePart(Name = "RadialSliderOpen", Type = typeof(Storyboard))]
    [C1TemplatePart(Name = "RadialSliderClose", Type = typeof(Storyboard))]
    [StyleTypedPropertyAttribute(Property = "NavigationButtonStyle", StyleTargetType = typeof(Button))]
    [TemplatePart(Name = "ContextMenuPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "CurrentItemPresenter", Type = typeof(C1RadialMenuItemsPresenter))]
    [TemplatePart(Name = "ColorPresenter", Type = typeof(C1RadialColorItemsPresenter))]
    [TemplatePart(Name = "RadialSlider", Type = typeof(C1RadialSlider))]
    [TemplatePart(Name = "CurrentItemRing", Type = typeof(C1RadialBackgroundPresenter))]
    [TemplatePart(Name = "ItemsContainer", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "MainPanel", Type = typeof(Grid))]
    [TemplatePart(Name = "NavigationButton", Type = typeof(Button))]
    [TemplatePart(Name = "PositioningPanel", Type = typeof(Canvas))]
    [TemplatePart(Name = "ToolTip", Type = typeof(ToolTip))]
    [TemplatePart(Name = "Expand", Type = typeof(Storyboard))]
    [TemplatePart(Name = "Collapse", Type = typeof(Storyboard))]
    [TemplatePart(Name = "SubmenuOpen", Type = typeof(Storyboard))]
    [TemplatePart(Name = "SubmenuClose", Type = typeof(Storyboard))]
    [TemplatePart(Name = "ColorSubmenuOpen", Type = typeof(Storyboard))]
    [TemplatePart(Name = "ColorSubmenuClose", Type = typeof(Storyboard))]
    [TemplatePart(Name = "RadialSliderOpen", Type = typeof(Storyboard))]
    [TemplatePart(Name = "RadialSliderClose", Type = typeof(Storyboard))]
    public partial class C1RadialMenu : ItemsControl, IC1ContextMenu, IComponent, IDisposable
    {
        #region Private Member

        // Taps on the positioning canvas go to _elementPositioningPanel_Tapped. A left tap that
        // hits no Ellipse collapses the menu; a right tap may move it.
        private C1.WPF.Core.C1TapHelper _positioningPanelTapHelper;
        // A tap on the current item ring goes back one level.
        private C1.WPF.Core.C1TapHelper _currentItemRingTapHelper;

        // The root visual found in InitializeUI. Its ActualWidth and ActualHeight size the
        // positioning canvas and the popup root, and they bound the clamping in UpdateOffset; menu
        // coordinates are computed relative to it.
        private FrameworkElement _root;

        // Set by InitializeModel and cleared by Show once the UI is initialized.
        private bool _needsInitialization;
        // Set by Hide and cleared by Show. While it is set, a right tap on the positioning panel
        // does not move the menu, and the flag is cleared by such a tap only if the popup is open.
        private bool _isMousePosDirty;

        // Back glyph used when BackIcon is null. It is a single TextBlock instance, so as a visual
        // it can be the Content of only one element at a time.
        private TextBlock defaultBackIcon = new TextBlock
        {
            Text = '\u00df'.ToString(),
            FontSize = 18,
            FontFamily = new FontFamily("Wingdings"),
            Margin = new Thickness(0, 0, 0, -4)
        };

        // Accessed through HighlightedItem, whose setter clears the previous item's highlight.
        private C1RadialMenuItem _highlightedItem;
        // Set in SetCurrentItem and cleared in GoBack. While it is set, CurrentPresenter returns
        // the color presenter and GoBack closes that presenter before any other step.
        private bool _colorPresenterIsOpen;
        // Set when SetCurrentItem opens a numeric item in the slider and cleared in GoBack; GoBack
        // checks it after the color flag and before the history stack.
        private bool _radialSliderIsOpen;

        internal bool isLeftMouseButtonDown;

        // The item OpenSubmenu last opened. OnCurrentItemChanged resets it to null, so the same
        // item can be opened again after navigation.
        private C1RadialMenuItem _openingItem;

        // Template parts filled in OnApplyTemplate through GetTemplateChild with "as"; each is
        // null when the template lacks the part or it has another type.
        private Popup _elementContextMenuPopup;
        private C1RadialMenuItemsPresenter _elementCurrentItemPresenter;
        private C1RadialColorItemsPresenter _elementColorPresenter;
        private C1RadialSlider _elementRadialSlider;
        private C1RadialBackgroundPresenter _elementCurrentItemRing;
        private FrameworkElement _elementItemsContainer;
        private Grid _elementMainPanel;
        private Button _elementNavigationButton;
        private Canvas _elementPositioningPanel;
        private ToolTip _elementToolTip;
        // The storyboards may be replaced in InitializeUI by entries of the same key in
        // MainPanel's resources. When a storyboard is null, the matching method changes Visibility
        // or Opacity directly instead.
        private Storyboard _elementExpand;
        private Storyboard _elementCollapse;
        private Storyboard _elementSubmenuOpen;
        private Storyboard _elementSubmenuClose;
        private Storyboard _elementColorSubmenuOpen;
        private Storyboard _elementColorSubmenuClose;
        private Storyboard _elementRadialSliderOpen;
        private Storyboard _elementRadialSliderClose;
        #endregion

        #region Constructors
        // Overrides the default style key so the control's own default style and template are
        // applied.
        static C1RadialMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialMenu), new FrameworkPropertyMetadata(typeof(C1RadialMenu)));
        }

        public C1RadialMenu()
        {
            // The theme and licence check run before InitializeModel, while no template part
            // exists yet.
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1RadialMenu), this);
            // Setting CurrentItem inside InitializeModel already runs OnCurrentItemChanged. It is
            // harmless then because IsCollapsed is set first, which skips the Focus call, and
            // OnIconChanged checks the button for null.
            InitializeModel();
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when the value of the IsExpanded property changes from true to false.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;
        // Called by Hide; a handler that sets Cancel keeps the popup open.
        protected virtual void OnClosing(CancelEventArgs e)
        {
            HideTip();
            if (Closing != null)
            {
                Closing(this, e);
            }
        }

        /// <summary>
        /// Occurs when the value of the IsExpanded property changes from false to true.
        /// </summary>
        public event EventHandler<CancelEventArgs> Opening;
        protected virtual void OnOpening(CancelEventArgs e)
        {
            if (Opening != null)
            {
                Opening(this, e);
            }
        }

        /// <summary>
        /// The Opened event is raised when the C1ContextMenu initial opening animation is finished.
        /// </summary>
        public event EventHandler Opened;
        // Called at the end of Show, once the popup is open and the menu has been placed.
        protected virtual void OnOpened(EventArgs e)
        {
            if (this.Opened != null)
            {
                this.Opened(this, e);
            }
        }

        /// <summary>
        /// The Closed event is raised when the C1ContextMenu initial closing animation is finished.
        /// </summary>
        public event EventHandler Closed;
        protected virtual void OnClosed(EventArgs e)
        {
            if (this.Closed != null)
            {
                this.Closed(this, e);
            }
        }

        /// <summary>
        /// Occurs when the C1RadialMenu collapses.
        /// </summary>
        public event EventHandler<CancelEventArgs> Collapsing;
        // Called first by Collapse; setting Cancel leaves the ring expanded.
        protected virtual void OnCollapsing(CancelEventArgs e)
        {
            HideTip();
            if (Collapsing != null)
            {
                Collapsing(this, e);
            }
        }

        /// <summary>
        /// Occurs when the C1RadialMenu is collapsed.
        /// </summary>
        public event EventHandler<EventArgs> Collapsed;
        // Called from Collapse's completion handler, after the Collapse storyboard finishes or
        // immediately when there is none.
        protected virtual void OnCollapsed(EventArgs e)
        {
            if (Collapsed != null)
            {
                Collapsed(this, e);
            }
        }

        /// <summary>
        /// Occurs when the C1RadialMenu expands.
        /// </summary>
        public event EventHandler<CancelEventArgs> Expanding;
        // Called first by Expand; setting Cancel keeps the menu collapsed.
        protected virtual void OnExpanding(CancelEventArgs e)
        {
            if (Expanding != null)
            {
                Expanding(this, e);
            }
        }

        /// <summary>
        /// Occurs when the C1RadialMenu is expanded.
        /// </summary>
        public event EventHandler<EventArgs> Expanded;
        protected virtual void OnExpanded(EventArgs e)
        {
            if (Expanded != null)
            {
                Expanded(this, e);
            }
        }

        /// <summary>
        /// Occurs when a C1RadialMenuItem is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;
        // A C1RadialMenuItem whose HasContent is false raises no ItemClick; any other source,
        // including a non-item, is passed to handlers.
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            var menuItem = e.Source as C1RadialMenuItem;
            if (menuItem != null && !menuItem.HasContent)
            {
                return;
            }

            if (ItemClick != null)
            {
                ItemClick(this, e);
            }
        }

        /// <summary>
        /// Occurs when a C1RadialMenuItem is about to open submenu.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemOpening;
        // Raised by OpenSubmenu before navigating; Cancel keeps the current level.
        protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
        {
            if (ItemOpening != null)
            {
                ItemOpening(this, e);
            }
        }

        /// <summary>
        /// Occurs when a C1RadialMenuItem opens submenu.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemOpened;
        protected internal virtual void OnItemOpened(SourcedEventArgs e)
        {
            if (ItemOpened != null)
            {
                ItemOpened(this, e);
            }
        }

        /// <summary>
        /// Occurs when a C1RadialMenuItem is closing submenu.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemClosing;
        // Raised by each of GoBack's three branches; Cancel leaves the color presenter, slider or
        // submenu open.
        protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
        {
            if (ItemClosing != null)
            {
                ItemClosing(this, e);
            }
        }
        /// <summary>
        /// Occurs when a C1RadialMenuItem closes submenu.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClosed;
        protected internal virtual void OnItemClosed(SourcedEventArgs e)
        {
            if (ItemClosed != null)
            {
                ItemClosed(this, e);
            }
        }

        /// <summary>
        /// Occurs when a C1RadialMenuItem is checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemChecked;
        protected internal virtual void OnItemChecked(SourcedEventArgs e)
        {
            if (ItemChecked != null)
            {
                ItemChecked(this, e);
            }
        }

        /// <summary>
        /// Occurs when a C1RadialMenuItem is unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemUnchecked;
        protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
        {
            if (ItemUnchecked != null)
            {
                ItemUnchecked(this, e);
            }
        }
        #endregion

        #region Internal Members
        // The setter only unhighlights the previous item, and only when a different item or null
        // is assigned. It leaves the new item's IsHighlighted flag as it is, so OnKeyDown sets
        // that flag itself.
        internal C1RadialMenuItem HighlightedItem
        {
            get { return _highlightedItem; }
            set
            {
                if (_highlightedItem != null && _highlightedItem != value)
                {
                    _highlightedItem.IsHighlighted = false;
                }


                _highlightedItem = value;
            }
        }

        // A new list is built on every read, in Items order, skipping entries whose container is
        // not a C1RadialMenuItem; callers must not expect changes to it to affect the menu.
        internal IList<C1RadialMenuItem> MenuItems
        {
            get
            {
                IList<C1RadialMenuItem> containers = new List<C1RadialMenuItem>();

                foreach (var current in Items)
                {
                    var container = this.GetContainer(current) as C1RadialMenuItem;
                    if (container != null)
                    {
                        containers.Add(container);
                    }
                }

                return containers;
            }
        }
        #endregion

        #region Internal properties
        // True when Items holds at least one entry.
        public bool HasItems
        {
            get
            {
                return Items.Count > 0;
            }
        }


        /// <summary>
        /// Gets whether the C1RadialMenu is collapsed
        /// </summary>
        public bool IsCollapsed
        {
            // Starts true in InitializeModel. Expand sets it false at once, but Collapse sets it
            // true only in its completion handler, so during the Collapse storyboard it still
            // reads false.
            get;
            private set;
        }

        // The MainPanel template part; null before the template is applied.
        public FrameworkElement RootElement
        {
            get
            {
                return _elementMainPanel;
            }
        }

        internal C1RadialSlider Slider
        {
            get
            {
                return _elementRadialSlider;
            }
        }

        #endregion

        #region Internal Members
        #region Part initialization Members
        // The popup starts closed; Show opens it.
        private void InitializeContextMenuPopupPart()
        {
            _elementContextMenuPopup.IsOpen = false;
        }

        private void InitializePositioningPanelPart()
        {
            // Whether empty canvas area receives taps depends on the background that
            // OnAutoCollapseChanged sets, applied on the next line now that the panel exists.
            _positioningPanelTapHelper = new C1TapHelper(_elementPositioningPanel, false, false, true);
            _positioningPanelTapHelper.Tapped += _elementPositioningPanel_Tapped;
            OnAutoCollapseChanged();
        }

        private void InitializeCurrentItemPresenterPart()
        {
            _elementCurrentItemPresenter.Menu = this;
        }

        private void InitializeItemsContainerPart()
        {
        }
        private void InitializeCurrentItemRingPart()
        {
            _elementCurrentItemRing.Menu = this;
            _currentItemRingTapHelper = new C1TapHelper(_elementCurrentItemRing, false, false, true);
            // Going back from the ring marks the tap handled.
            _currentItemRingTapHelper.Tapped += (s, e) =>
            {
                GoBack();
                e.Handled = true;
            };
        }

        private void InitializeColorPresenterPart()
        {
            _elementColorPresenter.Menu = this;
            // The color presenter and the slider start out not hit-testable. SetCurrentItem
            // enables them when they open and GoBack disables them again, so hidden overlays do
            // not catch input.
            _elementColorPresenter.IsHitTestVisible = false;
        }

        private void InitializeRadialSliderPart()
        {
            _elementRadialSlider.Menu = this;
            _elementRadialSlider.IsHitTestVisible = false;
        }

        private void InitializeNavigationButtonPart()
        {
            // The button's Click, not a tap helper, drives expand, back and collapse.
            _elementNavigationButton.Click += _elementNavigationButton_Tapped;
            // The button is resized on the menu's and its own SizeChanged. SetNavigationButtonSize
            // assigns only when the size differs, which stops the button's own resize from
            // looping.
            this.SizeChanged += (s, e) =>
            {
                SetNavigationButtonSize();
            };
            // Key presses on the button take the same path as key presses on the menu.
            _elementNavigationButton.KeyDown += (s, e) => OnKeyDown(new C1KeyEventArgs(e));
            _elementNavigationButton.SizeChanged += (s, e) => SetNavigationButtonSize();
            // Sets the initial button content now that the button exists.
            OnIconChanged();
        }

        private void SetNavigationButtonSize()
        {
            // For example, a 200 by 300 menu with NavigationButtonRelativeSize 0.15 gives 30, and
            // the button becomes 30 by 30.
            var size = Math.Min(ActualHeight, ActualWidth) * NavigationButtonRelativeSize;
            if (_elementNavigationButton.Width != size || _elementNavigationButton.Height != size)
            {
                _elementNavigationButton.Width = _elementNavigationButton.Height = size;
            }
        }

        private void InitializeToolTipPart()
        {
            _elementToolTip.Opened += delegate (object s, RoutedEventArgs e)
            {
            };
        }
        #endregion

        // Returns without showing when ShowToolTip is false, the ToolTip part is missing, the item
        // has no tooltip, or the tooltip is a string of only whitespace.
        internal void ShowTip(C1RadialMenuItem item)
        {
            if (this.ShowToolTip && _elementToolTip != null && item.ToolTipInternal != null)
            {
                if (item.ToolTipInternal is string && string.IsNullOrEmpty(((string)item.ToolTipInternal).Trim()))
                {
                    return;
                }

                // The main panel becomes the placement target only the first time; a target set
                // elsewhere is kept.
                if (_elementToolTip.PlacementTarget == null)
                {
                    _elementToolTip.PlacementTarget = _elementMainPanel;
                }

                _elementToolTip.Content = item.ToolTipInternal;
                // Color items paint the tooltip in their own brush and foreground. Other items
                // clear those local values so the tooltip's style applies again.
                if (item is C1RadialColorItem)
                {
                    _elementToolTip.Background = ((C1RadialColorItem)item).Brush;
                    _elementToolTip.Foreground = ((C1RadialColorItem)item).Foreground;
                }
                else
                {
                    _elementToolTip.ClearValue(Control.BackgroundProperty);
                    _elementToolTip.ClearValue(Control.ForegroundProperty);
                }

                ShowTip();
            }
        }

        // Unlike the item overload, this trims the text and always clears the color overrides.
        internal void ShowTip(string tip)
        {
            if (this.ShowToolTip && _elementToolTip != null && !string.IsNullOrEmpty(tip))
            {
                if (_elementToolTip.PlacementTarget == null)
                {
                    _elementToolTip.PlacementTarget = _elementMainPanel;
                }

                _elementToolTip.Content = tip.Trim();
                _elementToolTip.ClearValue(Control.BackgroundProperty);
                _elementToolTip.ClearValue(Control.ForegroundProperty);

                ShowTip();
            }
        }

        // The offset is computed once before opening and again after, using the size measured
        // while the tooltip is open.
        private void ShowTip()
        {
            SetToolTipOffsetByPlacement();
            _elementToolTip.IsOpen = true;

            SetToolTipOffsetByPlacement();
        }

        private void SetToolTipOffsetByPlacement()
        {
            double xOffset = 0.0;
            double yOffset = 0.0;

            // Measuring with a different constraint first keeps the second, unconstrained Measure
            // from reusing an earlier result, so DesiredSize is the tooltip's natural size.
            _elementToolTip.Measure(new Size(0, 0));
            _elementToolTip.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            switch (_elementToolTip.Placement)
            {
                case PlacementMode.Bottom:
                case PlacementMode.Top:
                    // Centers the tooltip horizontally over the menu. For example, a menu 300 wide
                    // and a tooltip 100 wide give 100. When MenuDropAlignment is true the sign
                    // flips to -100.
                    xOffset = (ActualWidth - _elementToolTip.DesiredSize.Width) / 2.0;
                    if (SystemParameters.MenuDropAlignment)
                    {
                        xOffset = -xOffset;
                    }

                    break;
                case PlacementMode.Left:
                case PlacementMode.Right:
                    // Centers the tooltip vertically. When MenuDropAlignment is true, x also moves
                    // by the menu width plus the tooltip width; for 300 and 80 that is -380 for
                    // Left and 380 for Right.
                    yOffset = (ActualHeight - _elementToolTip.DesiredSize.Height) / 2.0;
                    if (SystemParameters.MenuDropAlignment)
                    {
                        if (_elementToolTip.Placement == PlacementMode.Left)
                        {
                            xOffset = -(ActualWidth + _elementToolTip.DesiredSize.Width);
                        }
                        else
                        {
                            xOffset = ActualWidth + _elementToolTip.DesiredSize.Width;
                        }
                    }

                    break;
            }

            // Placements other than Top, Bottom, Left and Right keep both offsets at 0.
            _elementToolTip.VerticalOffset = yOffset;
            _elementToolTip.HorizontalOffset = xOffset;
        }

        internal void HideTip()
        {
        }

        // A collapsed menu expands. Otherwise the button goes back when there is history or the
        // slider is visible (Opacity not 0), and in any other case it collapses. An open color
        // presenter with empty history therefore reaches Collapse, whose completion handler closes
        // the presenter through GoBack.
        private void _elementNavigationButton_Tapped(object sender, RoutedEventArgs e)
        {
            if (IsCollapsed)
            {
                Expand();
                e.Handled = true;
                return;
            }
            if (_history.Count > 0 || _elementRadialSlider.Opacity != 0)
            {
                GoBack();
                e.Handled = true;
                return;
            }
            Collapse();
            e.Handled = true;
        }

        // In design mode the content is set at once; otherwise the assignment is handed to
        // C1BeginInvoke instead of being made here.
        private void UpdateIcon(object newValue)
        {
            if (PlatformIndependent.IsInDesignMode(this))
            {
                _elementNavigationButton.Content = newValue;
            }
            else
            {
                this.C1BeginInvoke(() =>
                {
                    _elementNavigationButton.Content = newValue;
                });
            }
        }

        /// <summary>
        /// Makes the menu visible
        /// </summary>
        /// <param name="placementTarget">The placement target for the menu.</param>
        /// <param name="offset">The offset for the menu depending on the placementtarget.</param>
        public void Show(FrameworkElement placementTarget, Point offset)
        {
            Show(placementTarget, offset, false);
        }

        /// <summary>
        /// Makes the menu visible
        /// </summary>
        /// <param name="placementTarget">The placement target for the menu.</param>
        /// <param name="offset">The offset for the menu depending on the placementtarget.</param>
        /// <param name="expand">Whether to expand the showing menu</param>
        public void Show(FrameworkElement placementTarget, Point offset, bool expand)
        {
            // PlacementTarget is set before the Opening event. A collapsed menu, or one with no
            // CurrentItem, restarts at its top level.
            PlacementTarget = placementTarget;
            if (IsCollapsed || CurrentItem == null)
            {
                CurrentItem = this;
            }

            var e = new CancelEventArgs() { Cancel = false };
            OnOpening(e);
            if (e.Cancel == false)
            {
                // With no logical or visual parent, the menu hosts itself. It looks for a panel
                // first in the target or root itself, then its first descendant panel, then its
                // first ancestor panel. If adding fails, it falls back to a new Popup that opens
                // only when the menu is Visible.
                if (Parent == null && VisualTreeHelper.GetParent(this) == null)
                {
                    var rootElem = placementTarget ?? _root;

                    var panel = rootElem as Panel ??
                        rootElem.GetChildren(true, true).OfType<Panel>().FirstOrDefault() ??
                        rootElem.GetParents(true, false).OfType<Panel>().FirstOrDefault();

                    if (panel != null)
                    {
                        try
                        {
                            panel.Children.Add((UIElement)this);
                        }
                        catch
                        {
                            panel = null;
                        }
                    }

                    if (panel == null)
                    {
                        var popup = new Popup();
                        popup.FlowDirection = FlowDirection;
                        popup.Child = (UIElement)this;
                        popup.IsOpen = (Visibility == Visibility.Visible);
                    }

                    // Forces the template so the IsUIInitialized check below can pass on this
                    // first show.
                    base.ApplyTemplate();
                }

                if (IsUIInitialized)
                {
                    OnAutoCollapseChanged();
                    if (_needsInitialization)
                    {
                        _needsInitialization = false;
                    }

                    // The popup's open state follows Visibility, and the main panel's hit testing
                    // mirrors the menu's own IsHitTestVisible.
                    _elementContextMenuPopup.IsOpen = Visibility == Visibility.Visible;
                    _elementMainPanel.IsHitTestVisible = this.IsHitTestVisible;

                    // For example, offset (50,80) with Offset (10,0) and Height 200 becomes
                    // (60,-20), so the menu's vertical center sits at the requested point.
                    offset.X += Offset.X;
                    offset.Y += Offset.Y - this.Height / 2;

                    // The menu is placed only when the root can hold it; otherwise the root's
                    // SizeChanged handler places it later from the stored _offset.
                    if (this._root.ActualHeight >= this.Height && this._root.ActualWidth >= this.Width)
                    {
                        UpdateMenuLocation(placementTarget, offset);
                    }

                    // Clears the flag Hide set, so right taps can move the menu again.
                    _isMousePosDirty = false;

                    OnOpened(new EventArgs());
                }
            }

            // Expand runs only when no Opening handler cancelled the show.
            if (expand && !e.Cancel)
            {
                this.Expand();
            }
        }

        /// <summary>
        /// Makes the C1RadialMenu invisible.
        /// </summary>
        public void Hide()
        {
            // Does nothing and raises no event unless the template is applied and the popup is
            // open. A Collapsing handler that cancels stops only the collapse; the popup still
            // closes and Closed is raised.
            if (IsUIInitialized && _elementContextMenuPopup.IsOpen)
            {
                var e = new CancelEventArgs() { Cancel = false };
                OnClosing(e);
                if (e.Cancel == true)
                {
                    return;
                }

                this.Collapse();
                _isMousePosDirty = true;
                _elementContextMenuPopup.IsOpen = false;

                OnClosed(new EventArgs());
            }
        }
        /// <summary>
        /// Expands the C1RadialMenu
        /// </summary>
        public void Expand()
        {
            // Expanding an already expanded menu returns without raising events.
            if (!this.IsCollapsed)
            {
                return;
            }

            var e = new CancelEventArgs() { Cancel = false };
            this.OnExpanding(e);
            if (e.Cancel == true)
            {
                return;
            }


            if (_elementExpand != null)
            {
                this._elementExpand.Begin();
            }
            else
            {
                _elementItemsContainer.Visibility = Visibility.Visible;
            }

            // Items of the top level, not of the current submenu, run their enter animation.
            foreach (var item in MenuItems)
            {
                item.AnimateEnter();
            }

            // Focus lets key presses reach OnKeyDown.
            this.Focus();

            // IsCollapsed must be false before OnAutoCollapseChanged so the tappable background is
            // applied. UpdateRing reads CurrentItem.Items, so CurrentItem must not be null here.
            this.IsCollapsed = false;
            this.OnAutoCollapseChanged();
            this.OnExpanded(new EventArgs());
            UpdateRing();
        }

        /// <summary>
        /// Collapses the C1RadialMenu
        /// </summary>
        public void Collapse()
        {
            // Collapsing an already collapsed menu returns without raising events.
            if (this.IsCollapsed)
            {
                return;
            }

            var e = new CancelEventArgs() { Cancel = false };
            this.OnCollapsing(e);
            if (e.Cancel == true)
            {
                return;
            }

            // The top-level icon is restored at once, bypassing the queued UpdateIcon.
            _elementNavigationButton.Content = Icon;

            EventHandler handler = null;
            // The handler removes itself from Completed so repeated collapses do not stack
            // handlers on the shared storyboard.
            handler = (s, evt) =>
            {
                if (_elementCollapse != null)
                {
                    _elementCollapse.Completed -= handler;
                }

                // Set before the GoBack calls so their close storyboards jump to their end state
                // through SkipToFill.
                this.IsCollapsed = true;

                // The first GoBack closes an open color presenter or slider. If a handler cancels
                // that, the flag stays set and the loop below is skipped, leaving the history as
                // it is.
                if (_radialSliderIsOpen || _colorPresenterIsOpen)
                {
                    this.GoBack();
                }

                // Each pass pops one history entry even when an ItemClosing handler cancels, so
                // the loop ends once the stack is empty.
                while (_history.Count > 0 && !_radialSliderIsOpen && !_colorPresenterIsOpen)
                {
                    this.GoBack();
                }

                OnAutoCollapseChanged();
                HighlightedItem = null;
                this.OnCollapsed(new EventArgs());
            };


            // With a storyboard, the state changes wait for Completed; without one, the container
            // is hidden and the handler runs at once with null arguments.
            if (_elementCollapse != null)
            {
                _elementCollapse.Completed += handler;
                this._elementCollapse.Begin();
            }
            else
            {
                _elementItemsContainer.Visibility = Visibility.Collapsed;
                handler.Invoke(this, null);
            }
        }

        internal bool CanNavigate
        {
            // Reads or writes the navigation button's IsEnabled, so it needs the template applied.
            get { return _elementNavigationButton.IsEnabled; }
            set { _elementNavigationButton.IsEnabled = value; }
        }

        // Returns the item presenter even while the slider is open; only the color presenter
        // overrides it.
        internal ItemsControl CurrentPresenter
        {
            get
            {
                if (this._colorPresenterIsOpen)
                {
                    return _elementColorPresenter;
                }

                return _elementCurrentItemPresenter;
            }
        }

        // Holds the levels to return to. OnCurrentItemChanged pushes and clears it, and GoBack
        // pops it.
        private Stack<ItemsControl> _history = new Stack<ItemsControl>();
        // Either the menu itself at its top level or a submenu item; only this assembly can set
        // it.
        public ItemsControl CurrentItem
        {
            get { return (ItemsControl)GetValue(CurrentItemProperty); }
            internal set { SetValue(CurrentItemProperty, value); }
        }

        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(ItemsControl), typeof(C1RadialMenu), new PropertyMetadata(null, OnCurrentItemChanged));

        // Forwards the old value to the instance handler.
        private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = d as C1RadialMenu;
            if (self != null)
            {
                self.OnCurrentItemChanged((ItemsControl)e.OldValue);
            }
        }

        private void OnCurrentItemChanged(ItemsControl oldValue)
        {
            _openingItem = null;
            HideTip();

            // Returning to the top level empties the history. A level is pushed only when the new
            // item is a direct child of the old one. For example, going from root to A to B pushes
            // root and then A; GoBack from B sets A, whose ParentItem is root, not B, so nothing
            // is pushed.
            if ((CurrentItem == this))
            {
                _history.Clear();
            }
            else
            {
                var item = CurrentItem as C1RadialMenuItem;
                if (item != null && item.ParentItem == oldValue)
                {
                    _history.Push(oldValue);
                }
            }

            OnIconChanged();

            if (!IsCollapsed)
            {
                // Focus is taken only while the menu is expanded.
                this.Focus();
            }
        }

        internal void OpenSubmenu(C1RadialMenuItem item)
        {
            // An item needs children and must not already be current. The same item is not
            // reopened while it is _openingItem, except color and numeric items: SetCurrentItem
            // leaves CurrentItem unchanged for them, so _openingItem is never reset and they could
            // not open twice otherwise.
            if (item.HasItems && CurrentItem != item)
            {
                if ((_openingItem != item) || (_openingItem is C1RadialColorItem) || (_openingItem is C1RadialNumericItem))
                {
                    var e = new CancelSourceEventArgs() { Source = item };
                    this.OnItemOpening(e);
                    if (e.Cancel == false)
                    {
                        _openingItem = item;
                        SetCurrentItem(item);
                        // ItemOpened is raised right after SetCurrentItem, while a submenu
                        // storyboard may still be running.
                        this.OnItemOpened(new SourcedEventArgs() { Source = e.Source });
                    }
                }
            }
        }

        // Closes the color presenter if it is open, otherwise the radial slider, otherwise returns
        // to the previous history level. Each step is one level per call and can be cancelled
        // through ItemClosing.
        public void GoBack()
        {
            if (_colorPresenterIsOpen)
            {
                var e1 = new CancelSourceEventArgs() { Source = _elementColorPresenter.CurrentItem };
                this.OnItemClosing(e1);
                if (e1.Cancel == false)
                {
                    if (_elementColorSubmenuClose != null)
                    {
                        _elementColorSubmenuClose.Begin();
                        // When collapsed, the close animation jumps straight to its end state.
                        if (this.IsCollapsed)
                        {
                            _elementColorSubmenuClose.SkipToFill();
                        }
                    }
                    else
                    {
                        // Without a storyboard, the item presenter comes back and the color
                        // presenter is hidden through Opacity.
                        _elementColorPresenter.Opacity = 0;
                        _elementCurrentItemPresenter.Visibility = Visibility.Visible;
                    }

                    _colorPresenterIsOpen = false;
                    _elementColorPresenter.IsHitTestVisible = false;

                    this.OnItemClosed(new SourcedEventArgs() { Source = e1.Source });


                    // Inside a submenu the button keeps the back glyph; at the top level it shows
                    // Icon again.
                    object newValue = null;
                    if (CurrentItem != this)
                    {
                        newValue = BackIcon != null ? (object)BackIcon : defaultBackIcon;
                    }
                    else
                    {
                        newValue = Icon;
                    }

                    this.UpdateIcon(newValue);
                }
            }
            else if (_radialSliderIsOpen)
            {
                var e1 = new CancelSourceEventArgs() { Source = _elementRadialSlider.RadialNumericItem };
                this.OnItemClosing(e1);
                if (e1.Cancel == false)
                {
                    if (_elementRadialSliderClose != null)
                    {
                        _elementRadialSliderClose.Begin();
                        if (this.IsCollapsed)
                        {
                            _elementRadialSliderClose.SkipToFill();
                        }
                    }
                    else
                    {
                        _elementCurrentItemPresenter.Visibility = Visibility.Visible;
                        _elementRadialSlider.Opacity = 0;
                    }

                    _radialSliderIsOpen = false;
                    _elementRadialSlider.IsHitTestVisible = false;

                    this.OnItemClosed(new SourcedEventArgs() { Source = e1.Source });

                    object newValue = null;
                    if (CurrentItem != this)
                    {
                        newValue = BackIcon != null ? (object)BackIcon : defaultBackIcon;
                    }
                    else
                    {
                        newValue = Icon;
                    }

                    this.UpdateIcon(newValue);
                }
            }
            else if (_history.Count > 0)
            {
                // The entry is removed before the cancel check, so a cancelled ItemClosing still
                // drops that level from the history.
                var ic = _history.Pop();
                if (ic != null)
                {
                    var e1 = new CancelSourceEventArgs() { Source = CurrentItem };
                    this.OnItemClosing(e1);
                    if (e1.Cancel == false)
                    {
                        // A plain item goes through SetCurrentItem's submenu storyboards, so
                        // CurrentItem may change only after they finish.
                        SetCurrentItem(ic);
                        this.OnItemClosed(new SourcedEventArgs() { Source = e1.Source });
                    }
                }
            }
        }

        private void UpdateRing()
        {
            if (_elementCurrentItemRing != null)
            {
                // The ring shows the current level's items; CurrentItem must not be null.
                _elementCurrentItemRing.ItemsSource = CurrentItem.Items;
            }
        }

        // Color and numeric items open an overlay and leave CurrentItem unchanged, so they push no
        // history and do not run OnCurrentItemChanged. Any other value becomes CurrentItem, either
        // after the submenu storyboards or at once.
        private void SetCurrentItem(ItemsControl newValue)
        {
            if (newValue is C1RadialColorItem)
            {
                _elementColorPresenter.CurrentItem = newValue;
                _elementColorPresenter.ItemsSource = newValue.Items;
                _elementColorPresenter.IsHitTestVisible = true;

                // The color storyboard runs only while expanded; otherwise the presenters are
                // switched directly.
                if (!IsCollapsed && _elementColorSubmenuOpen != null)
                {
                    _elementColorSubmenuOpen.Begin();
                }
                else
                {
                    _elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
                    _elementColorPresenter.Opacity = 1;
                }

                _colorPresenterIsOpen = true;

                UpdateIcon(BackIcon != null ? BackIcon : defaultBackIcon);

                return;
            }

            // The slider storyboard runs whether or not the menu is expanded.
            if (newValue is C1RadialNumericItem)
            {
                _elementRadialSlider.RadialNumericItem = (C1RadialNumericItem)newValue;

                HideTip();

                if (_elementRadialSliderOpen != null)
                {
                    _elementRadialSliderOpen.Begin();
                }
                else
                {
                    _elementCurrentItemPresenter.Visibility = Visibility.Collapsed;
                    _elementRadialSlider.Opacity = 1;
                }

                _radialSliderIsOpen = true;

                _elementRadialSlider.IsHitTestVisible = true;


                UpdateIcon(BackIcon != null ? BackIcon : defaultBackIcon);

                return;
            }

            if (!IsCollapsed && _elementSubmenuClose != null)
            {
                EventHandler handler = null;
                handler = (s, e) =>
                {
                    _elementSubmenuClose.Completed -= handler;
                    // Cleanup runs before CurrentItem changes so it acts on the level being left,
                    // and the ring is refreshed only after the open storyboard completes.
                    Cleanup();
                    CurrentItem = newValue;

                    if (_elementSubmenuOpen != null)
                    {
                        EventHandler handler1 = null;
                        handler1 = (s1, e1) =>
                          {
                              _elementSubmenuOpen.Completed -= handler1;
                              UpdateRing();

                          };
                        _elementSubmenuOpen.Completed += handler1;
                        _elementSubmenuOpen.Begin();
                    }
                    else
                    {
                        UpdateRing();
                    }
                };
                _elementSubmenuClose.Completed += handler;
                _elementSubmenuClose.Begin();
            }
            else
            {
                // Without an expanded menu and a SubmenuClose storyboard, the switch is immediate
                // and UpdateRing is not called here.
                Cleanup();
                CurrentItem = newValue;
            }
        }

        private void Cleanup()
        {
            // Clears the highlight, then lets each item of the current level clean up; a null
            // CurrentItem only clears the highlight.
            HighlightedItem = null;

            if (CurrentItem is C1RadialMenuItem)
            {
                foreach (var child in ((C1RadialMenuItem)CurrentItem).MenuItems)
                {
                    child.Cleanup();
                }
            }
            else if (CurrentItem == this)
            {
                foreach (var child in MenuItems)
                {
                    child.Cleanup();
                }
            }
        }

        internal IList<C1RadialMenuItem> GetCurrentItems()
        {
            // Reads the containers from the item presenter, not from CurrentPresenter.
            return _elementCurrentItemPresenter.GetContainers<C1RadialMenuItem>();
        }

        void rootWindow_LocationChanged(object sender, EventArgs e)
        {
            // Changing VerticalOffset and restoring it makes the popup place itself again, since
            // it does not follow its window when the window moves.
            var offset = _elementContextMenuPopup.VerticalOffset;
            _elementContextMenuPopup.VerticalOffset = offset + 1;
            _elementContextMenuPopup.VerticalOffset = offset;
        }

        private void _elementPositioningPanel_Tapped(object sender, C1TappedEventArgs e)
        {
            if (e.IsRightTapped)
            {
                _elementPositioningPanel_RightTapped(sender, e);
                return;
            }

            // The hit test stops at the first Ellipse under the tap point. A tap over no Ellipse
            // counts as outside the menu and collapses it.
            Ellipse ellipse = null;

            VisualTreeHelper.HitTest(_elementPositioningPanel, null, (hit) =>
            {
                ellipse = hit.VisualHit as Ellipse;
                if (ellipse != null)
                {
                    return HitTestResultBehavior.Stop;
                }

                return HitTestResultBehavior.Continue;
            }, new PointHitTestParameters(e.GetPosition((FrameworkElement)sender)));

            if (ellipse == null)
            {
                this.Collapse();
            }
        }

        private void _elementPositioningPanel_RightTapped(object sender, C1TappedEventArgs e)
        {
            // The first right tap after Hide is ignored, and it clears the flag only when the
            // popup is open.
            if (_isMousePosDirty)
            {
                if (_elementContextMenuPopup.IsOpen)
                {
                    _isMousePosDirty = false;
                }

                return;
            }

            try
            {
                // Right taps coming from elements whose parents include the positioning panel are
                // ignored.
                if (e.OriginalSource != null && e.OriginalSource is FrameworkElement && (e.OriginalSource as FrameworkElement).GetParents(true, false).Contains(_elementPositioningPanel))
                {
                    return;
                }

                // When PlacementTarget is among the elements hit at the tap point, the menu moves
                // there, positioned relative to the target. Otherwise it collapses. Any exception
                // on this path is swallowed.
                if (_root.HitTestProjectionWorkaround(e.GetPosition(_root)).Contains(PlacementTarget))
                {
                    var position = e?.GetPosition(PlacementTarget) ?? new Point(0, 0);

                    HighlightedItem = null;
                    UpdateMenuLocation(PlacementTarget, position);
                }
                else
                {
                    this.Collapse();
                }
            }
            catch
            {
            }
        }

        internal virtual void OnKeyDown(C1KeyEventArgs e)
        {
            // Escape steps out one level at a time: back through the history, then collapse, then
            // hide. It is always handled.
            if (e.Key == Key.Escape)
            {
                if (_history.Count > 0)
                {
                    GoBack();
                    e.Handled = true;
                }
                else if (!IsCollapsed)
                {
                    Collapse();
                    e.Handled = true;
                }
                else
                {
                    Hide();
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Enter && _elementNavigationButton.IsMouseOver)
            {
                if (_history.Count > 0)
                {
                    GoBack();
                    e.Handled = true;
                }
                else if (IsCollapsed)
                {
                    Expand();
                    e.Handled = true;
                }
            }
            else if (HighlightedItem != null)
            {
                // The highlighted item maps the key to another item, which becomes highlighted; a
                // null result leaves the key unhandled.
                var item = HighlightedItem.HandleKey(e.Key);
                if (item != null)
                {
                    item.IsHighlighted = true;
                    e.Handled = true;
                }
            }

            // With AutoCollapse, any key not handled above collapses the menu and returns focus to
            // the placement target when it is a Control.
            if (!e.Handled && AutoCollapse)
            {
                Collapse();

                if (PlacementTarget != null && PlacementTarget is Control)
                {
                    ((Control)PlacementTarget).Focus();
                }
            }
        }

        // Clamps the menu's top-left point inside the root. For example, root 800 by 600, panel
        // 300 by 300 and offset (650,-20) in left-to-right layout become (500,0).
        private void UpdateOffset(ref Point offset)
        {
            // Before the main panel has been measured, the offset is left as it is and
            // LayoutUpdated is asked to place the menu again.
            if (_elementMainPanel.DesiredSize.Height == 0 && _elementMainPanel.DesiredSize.Width == 0 && _elementContextMenuPopup.IsOpen)
            {
                _needUpdatemenuLocation = true;
                return;
            }

            var desiredOffset = offset;
            if (desiredOffset.Y < 0)
            {
                desiredOffset.Y = 0;
            }

			if (desiredOffset.Y + _elementMainPanel.DesiredSize.Height > _root.ActualHeight)
            {
                desiredOffset.Y = _root.ActualHeight - _elementMainPanel.DesiredSize.Height;
            }

			if (desiredOffset.X < 0)
            {
                desiredOffset.X = 0;
            }

            // The right-to-left check uses the menu's Width instead of the panel's DesiredSize.
            // For root 800, Width 300 and X 600, 800 - 600 - 300 is below 0, so X becomes 500.
            if (IsRigthToLeft)
            {
                if (_root.ActualWidth - desiredOffset.X - this.Width < 0)
                {
                    desiredOffset.X = _root.ActualWidth - this.Width;
                }
            }
            else if (desiredOffset.X + _elementMainPanel.DesiredSize.Width > _root.ActualWidth)
            {
                desiredOffset.X = _root.ActualWidth - _elementMainPanel.DesiredSize.Width;
            }

            offset.X = desiredOffset.X;
            offset.Y = desiredOffset.Y;
        }

        private bool IsRigthToLeft
        {
          
            get
            {
                // True only when the menu is right-to-left and its FrameworkElement parent is not.
                // A menu that inherits right-to-left from its parent gets false and is handled by
                // the mirroring branch in UpdateMenuLocation.
                var parentAsFrameworkElement = this.Parent as FrameworkElement;
                if (parentAsFrameworkElement != null)
                {
                    return (parentAsFrameworkElement.FlowDirection != FlowDirection.RightToLeft && this.FlowDirection == FlowDirection.RightToLeft);
                }

                return this.FlowDirection == FlowDirection.RightToLeft;
            }
        }

        private void UpdateMenuLocation(FrameworkElement placementTarget, Point offset)
        {
            // Positioning happens only with the template applied and the popup open;
            // PlacementTarget and _offset are stored in every case.
            if (IsUIInitialized && _elementContextMenuPopup.IsOpen)
            {
                UpdatePopupRoot();

                // The menu's own offset from the root visual is undone by translating the popup,
                // so the positioning canvas starts at the root's top-left corner.
                var contextMenuWindowOffset = this.C1TransformToVisual(this.C1GetRootVisual()).Transform(new Point(0, 0));
                if (this.FlowDirection == FlowDirection.RightToLeft)
                {
                    ((UIElement)_elementContextMenuPopup).RenderTransform = new TranslateTransform { X = -contextMenuWindowOffset.X + this.Width, Y = -contextMenuWindowOffset.Y };
                }
                else
                {
                    ((UIElement)_elementContextMenuPopup).RenderTransform = new TranslateTransform { X = -contextMenuWindowOffset.X, Y = -contextMenuWindowOffset.Y };
                }

                var target = placementTarget;
                if (placementTarget == null)
                {
                    target = _root;
                }

                _elementPositioningPanel.FlowDirection = FlowDirection;
                _elementPositioningPanel.Width = _root.ActualWidth;
                _elementPositioningPanel.Height = _root.ActualHeight;
                // The target's origin relative to the root; a null target falls back to _root and
                // gives (0,0).
                var pointRelativeToMainWindow = target.C1TransformToVisual(_root).Transform(new Point(0, 0));


                // For example, a target at (100,50) with offset (20,30) gives (120,80).
                var point = new Point(offset.X + pointRelativeToMainWindow.X, offset.Y + pointRelativeToMainWindow.Y);

                // With root width 800 and the point from the example, the first branch gives 680,
                // and the inherited right-to-left branch gives 800 + (20 - 100) = 720.
                if (IsRigthToLeft)
                {
                    point.X = _root.ActualWidth - point.X;
                }
                else if (this.FlowDirection == FlowDirection.RightToLeft)
                {
                    point.X = _root.ActualWidth + (offset.X - pointRelativeToMainWindow.X);
                }

                UpdateOffset(ref point);

                Canvas.SetTop(_elementMainPanel, point.Y);
                Canvas.SetLeft(_elementMainPanel, point.X);

            }

            // Stored even when nothing was positioned, so later size and layout handlers and
            // OnOffsetChanged start from this point.
            PlacementTarget = placementTarget;
            _offset = offset;
        }

        // Walks up the visual parents of the popup's child to the popup root, matched by its
        // ToString text, and sizes it to the root visual. If no such parent is found, nothing
        // changes.
        private void UpdatePopupRoot()
        {
            var popupRoot = this._elementContextMenuPopup.Child as DependencyObject;
            do
            {
                popupRoot = VisualTreeHelper.GetParent(popupRoot);
                if (popupRoot != null && popupRoot.ToString() == "System.Windows.Controls.Primitives.PopupRoot")
                {
                    (popupRoot as FrameworkElement).Height = _root.ActualHeight;
                    (popupRoot as FrameworkElement).Width = _root.ActualWidth;

                    return;
                }
            }
            while (popupRoot != null);
        }

        internal void UpdateGroupChecks(C1RadialMenuItem checkedItem)
        {
            // Makes a named group behave like radio buttons. Checking one member unchecks every
            // other checked member. An empty group name or an unchecked item changes nothing.
            if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
            {
                List<C1RadialMenuItem> elements = null;
                if (_checkGRoups.TryGetValue(checkedItem.GroupName, out elements))
                {
                    foreach (var item in elements)
                    {
                        if (item.IsChecked && item != checkedItem)
                        {
                            item.IsChecked = false;
                        }
                    }
                }
            }
        }

        // Maps a group name to its member items, maintained only through MoveToGroupName.
        private Dictionary<string, List<C1RadialMenuItem>> _checkGRoups = new Dictionary<string, List<C1RadialMenuItem>>();

        internal void MoveToGroupName(string oldGroup, string newGroup, C1RadialMenuItem item)
        {
            List<C1RadialMenuItem> elements = null;

            // Leaving a group removes the item and drops the group once it is empty.
            if (!string.IsNullOrEmpty(oldGroup) && _checkGRoups.TryGetValue(oldGroup, out elements))
            {
                elements.Remove(item);
                if (elements.Count == 0)
                {
                    _checkGRoups.Remove(oldGroup);
                }
            }

            // Joining creates the group list on first use; the list does not check for duplicates,
            // so adding the same item twice stores it twice.
            if (!string.IsNullOrEmpty(newGroup))
            {
                if (!_checkGRoups.ContainsKey(newGroup))
                {
                    _checkGRoups.Add(newGroup, new List<C1RadialMenuItem>());
                }

                _checkGRoups[newGroup].Add(item);
            }

        }
        #endregion

        // Every change re-stamps ParentItem on all direct items. OnCurrentItemChanged relies on
        // that link to decide whether to push history.
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in Items)
            {
                var menuItem = item as C1RadialMenuItem;
                if (menuItem != null)
                {
                    menuItem.ParentItem = this;
                }
            }

            base.OnItemsChanged(e);
        }

        // Starts true so the first LayoutUpdated places the menu; UpdateOffset sets it again while
        // the panel is still unmeasured.
        private bool _needUpdatemenuLocation = true;

        #region ** implicit Theme

        // Set true in OnApplyTemplate and false in Dispose; Show, Hide, UpdateMenuLocation and
        // OnAutoCollapseChanged check it before touching parts.
        bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }
        #endregion

        #region Template and lifetime
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set before the parts are fetched, so the part fields are null for the moment between
            // these two steps.
            IsUIInitialized = true;

            _elementContextMenuPopup = GetTemplateChild("ContextMenuPopup") as Popup;
            _elementCurrentItemPresenter = GetTemplateChild("CurrentItemPresenter") as C1RadialMenuItemsPresenter;
            _elementColorPresenter = GetTemplateChild("ColorPresenter") as C1RadialColorItemsPresenter;
            _elementRadialSlider = GetTemplateChild("RadialSlider") as C1RadialSlider;
            _elementCurrentItemRing = GetTemplateChild("CurrentItemRing") as C1RadialBackgroundPresenter;
            _elementItemsContainer = GetTemplateChild("ItemsContainer") as FrameworkElement;
            _elementMainPanel = GetTemplateChild("MainPanel") as Grid;
            _elementNavigationButton = GetTemplateChild("NavigationButton") as Button;
            _elementPositioningPanel = GetTemplateChild("PositioningPanel") as Canvas;
            _elementToolTip = GetTemplateChild("ToolTip") as ToolTip;
            _elementExpand = GetTemplateChild("Expand") as Storyboard;
            _elementCollapse = GetTemplateChild("Collapse") as Storyboard;
            _elementSubmenuOpen = GetTemplateChild("SubmenuOpen") as Storyboard;
            _elementSubmenuClose = GetTemplateChild("SubmenuClose") as Storyboard;
            _elementColorSubmenuOpen = GetTemplateChild("ColorSubmenuOpen") as Storyboard;
            _elementColorSubmenuClose = GetTemplateChild("ColorSubmenuClose") as Storyboard;
            _elementRadialSliderOpen = GetTemplateChild("RadialSliderOpen") as Storyboard;
            _elementRadialSliderClose = GetTemplateChild("RadialSliderClose") as Storyboard;

            // InitializeUI needs every part field assigned first.
            InitializeUI();
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        public ISite Site
        {
            get;
            set;
        }

        public event EventHandler Disposed;

        // Clears IsUIInitialized so later calls skip the template parts, disposes the theme and
        // raises Disposed.
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            Theme?.Dispose();
            Theme = null;
            Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
            // IsCollapsed is set before CurrentItem so OnCurrentItemChanged skips focusing.
            IsCollapsed = true;
            CurrentItem = this;
            IsTabStop = true;
            // Tab navigation Once makes the menu and its children together a single stop in the
            // tab order.
            KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Once);
            _needsInitialization = true;

            KeyDown += (s, e) => OnKeyDown(new C1KeyEventArgs(e));
            // Runs at most one pending placement per request, clearing the flag before placing.
            LayoutUpdated += (s, e) =>
            {
                if (_needUpdatemenuLocation)
                {
                    _needUpdatemenuLocation = false;
                    UpdateMenuLocation(PlacementTarget, _offset);
                }
            };
            // Every size change places the menu again from the last stored offset.
            SizeChanged += (s, e) => UpdateMenuLocation(PlacementTarget, _offset);
            // Mouse moves with the left button pressed are marked handled.
            MouseMove += (s, e) =>
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    e.Handled = true;
                }
            };
        }

        private void InitializeUI()
        {
            // The popup is closed first; later steps set the button content and the canvas
            // background now that those parts exist.
            InitializeContextMenuPopupPart();
            InitializeCurrentItemPresenterPart();
            InitializeColorPresenterPart();
            InitializeRadialSliderPart();
            InitializeCurrentItemRingPart();
            InitializeItemsContainerPart();
            InitializeNavigationButtonPart();
            InitializePositioningPanelPart();
            InitializeToolTipPart();

            if (!PlatformIndependent.IsInDesignMode(this))
            {
                // The popup centers on the root visual, and the canvas covers the whole root so
                // taps anywhere in the window can reach it.
                _root = this.C1GetRootVisual() as FrameworkElement;
                _elementContextMenuPopup.PlacementTarget = _root;
                _elementContextMenuPopup.Placement = PlacementMode.Center;
                _elementPositioningPanel.Width = _root.ActualWidth;
                _elementPositioningPanel.Height = _root.ActualHeight;

                if (_root != null)
                {
                    _root.SizeChanged += (s, e) =>
                    {
                        // The menu is moved on root resize only while the root can still hold it.
                        if (_root.ActualHeight >= this.Height && _root.ActualWidth >= this.Width)
                        {
                            UpdateMenuLocation(PlacementTarget, _offset);
                        }
                    };

                    // Window handlers are attached only outside browser hosting and only when the
                    // root is a Window: a move makes the popup place itself again, and
                    // deactivation hides the menu.
                    if (!BrowserInteropHelper.IsBrowserHosted)
                    {
                        var rootWindow = _root as Window;
                        if (rootWindow != null)
                        {
                            rootWindow.LocationChanged += rootWindow_LocationChanged;
                            rootWindow.Deactivated += (s, e) => Hide();
                        }
                    }
                }
            }

            // Runs the navigation handler now that the parts exist: the history is cleared because
            // CurrentItem is the menu, and the button gets its icon.
            OnCurrentItemChanged((ItemsControl)null);

            // Storyboards found in MainPanel's resources replace the ones from GetTemplateChild
            // when their key is present.
            var resources = _elementMainPanel.Resources;
            if (resources.Contains("Expand"))
            {
                _elementExpand = resources["Expand"] as Storyboard;
            }

            if (resources.Contains("Collapse"))
            {
                _elementCollapse = resources["Collapse"] as Storyboard;
            }

            if (resources.Contains("SubmenuOpen"))
            {
                _elementSubmenuOpen = resources["SubmenuOpen"] as Storyboard;
            }

            if (resources.Contains("SubmenuClose"))
            {
                _elementSubmenuClose = resources["SubmenuClose"] as Storyboard;
            }

            if (resources.Contains("ColorSubmenuClose"))
            {
                _elementColorSubmenuClose = resources["ColorSubmenuClose"] as Storyboard;
            }

            if (resources.Contains("ColorSubmenuOpen"))
            {
                _elementColorSubmenuOpen = resources["ColorSubmenuOpen"] as Storyboard;
            }

            if (resources.Contains("RadialSliderClose"))
            {
                _elementRadialSliderClose = resources["RadialSliderClose"] as Storyboard;
            }

            if (resources.Contains("RadialSliderOpen"))
            {
                _elementRadialSliderOpen = resources["RadialSliderOpen"] as Storyboard;
            }
        }
        #endregion

    }
}
