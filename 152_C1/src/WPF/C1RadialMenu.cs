namespace C1.WPF
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Represents a context menu in radial form.
    /// </summary>
    [TemplatePart(Name = C1RadialMenu.ContextMenuPopupElementName, Type = typeof(Popup))]
    [TemplatePart(Name = C1RadialMenu.MainPanelElementName, Type = typeof(Grid))]
    [TemplatePart(Name = C1RadialMenu.SubmenuCloseElementName, Type = typeof(Storyboard))]
    [TemplatePart(Name = C1RadialMenu.SubmenuOpenElementName, Type = typeof(Storyboard))]
    [TemplatePart(Name = C1RadialMenu.ExpandElementName, Type = typeof(Storyboard))]
    [TemplatePart(Name = C1RadialMenu.ToolTipElementName, Type = typeof(ToolTip))]
    [TemplatePart(Name = C1RadialMenu.ColorPresenterElementName, Type = typeof(C1RadialColorItemsPresenter))]
    [TemplatePart(Name = C1RadialMenu.RadialSliderElementName, Type = typeof(C1RadialSlider))]
    [TemplatePart(Name = C1RadialMenu.CurrentItemRingElementName, Type = typeof(C1RadialBackgroundPresenter))]
    [TemplatePart(Name = C1RadialMenu.ItemsContainerElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = C1RadialMenu.NavigationButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = C1RadialMenu.PositioningPanelElementName, Type = typeof(Canvas))]
    [TemplatePart(Name = C1RadialMenu.ColorSubmenuOpenElementName, Type = typeof(Storyboard))]
    [StyleTypedProperty(Property = "NavigationButtonStyle", StyleTargetType = typeof(Button))]
    [TemplatePart(Name = C1RadialMenu.CollapseElementName, Type = typeof(Storyboard))]
    [LicenseProvider]
    [TemplatePart(Name = C1RadialMenu.CurrentItemPresenterElementName, Type = typeof(C1RadialMenuItemsPresenter))]
    [TemplatePart(Name = C1RadialMenu.ColorSubmenuCloseElementName, Type = typeof(Storyboard))]
    [TemplatePart(Name = C1RadialMenu.RadialSliderOpenElementName, Type = typeof(Storyboard))]
    [TemplatePart(Name = C1RadialMenu.RadialSliderCloseElementName, Type = typeof(Storyboard))]
    public partial class C1RadialMenu : ItemsControl, IC1ContextMenu
    {
        #region Named Parts
        internal const string ContextMenuPopupElementName = "ContextMenuPopup";
        internal const string CurrentItemPresenterElementName = "CurrentItemPresenter";
        internal const string ColorPresenterElementName = "ColorPresenter";
        internal const string RadialSliderElementName = "RadialSlider";
        internal const string CurrentItemRingElementName = "CurrentItemRing";
        internal const string ItemsContainerElementName = "ItemsContainer";
        internal const string MainPanelElementName = "MainPanel";
        internal const string NavigationButtonElementName = "NavigationButton";
        internal const string PositioningPanelElementName = "PositioningPanel";
        internal const string ToolTipElementName = "ToolTip";
        internal const string ExpandElementName = "Expand";
        internal const string CollapseElementName = "Collapse";
        internal const string SubmenuOpenElementName = "SubmenuOpen";
        internal const string SubmenuCloseElementName = "SubmenuClose";
        internal const string ColorSubmenuOpenElementName = "ColorSubmenuOpen";
        internal const string ColorSubmenuCloseElementName = "ColorSubmenuClose";
        internal const string RadialSliderOpenElementName = "RadialSliderOpen";
        internal const string RadialSliderCloseElementName = "RadialSliderClose";

        internal bool _isLoaded;
        internal Popup _elementContextMenuPopup;
        internal C1RadialMenuItemsPresenter _elementCurrentItemPresenter;
        internal C1RadialColorItemsPresenter _elementColorPresenter;
        internal C1RadialSlider _elementRadialSlider;
        internal C1RadialBackgroundPresenter _elementCurrentItemRing;
        internal FrameworkElement _elementItemsContainer;
        internal Grid _elementMainPanel;
        internal Button _elementNavigationButton;
        internal Canvas _elementPositioningPanel;
        internal ToolTip _elementToolTip;
        internal Storyboard _elementExpand;
        internal Storyboard _elementCollapse;
        internal Storyboard _elementSubmenuOpen;
        internal Storyboard _elementSubmenuClose;
        internal Storyboard _elementColorSubmenuOpen;
        internal Storyboard _elementColorSubmenuClose;
        internal Storyboard _elementRadialSliderOpen;
        internal Storyboard _elementRadialSliderClose;

        private C1RadialMenuItem _openingItem;
        #endregion
        #region events
        /// <summary>
        /// Raise an event when the event is closed.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> Closing;

        /// <summary>
        /// Raise the Closing event
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelEventArgs"/> to contain the data for this event.
        /// The Cancel property can be used to cancel the event.
        /// </param>
        protected virtual void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            HideTip();

            if (Closing != null)
                Closing(this, e);
        }

        /// <summary>
        /// Occurs before the menu is opened.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> Opening;

        /// <summary>
        /// Raise the Opening event
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelEventArgs"/> to contain the data for this event.
        /// The Cancel property can be used to cancel the event.
        /// </param>
        protected virtual void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            if (Opening != null)
                Opening(this, e);
        }

        /// <summary>
        /// Occurs when the control is opened.
        /// </summary>
        public event EventHandler Opened;

        /// <summary>
        /// Raise the Opened event
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> to contain the data for this event.
        /// </param>
        protected virtual void OnOpened(EventArgs e)
        {
            if (Opened != null)
                Opened(this, e);
        }

        /// <summary>
        /// Occurs when the control is closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Raise the Closed event
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> to contain the data for this event.
        /// </param>
        protected virtual void OnClosed(EventArgs e)
        {
            if (Closed != null)
                Closed(this, e);
        }

        /// <summary>
        /// Occurs before the root menu is collapsed.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> Collapsing;

        /// <summary>
        /// Raise the Collapsing event
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelEventArgs"/> to contain the data for this event.
        /// The Cancel property can be used to cancel the event.
        /// </param>
        protected virtual void OnCollapsing(System.ComponentModel.CancelEventArgs e)
        {
            HideTip();

            if (Collapsing != null)
                Collapsing(this, e);
        }

        /// <summary>
        /// Occurs when the root menu is collapsed.
        /// </summary>
        public event EventHandler<EventArgs> Collapsed;

        /// <summary>
        /// Raise the Collapsed event
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> to contain the data for this event.
        /// </param>
        protected virtual void OnCollapsed(EventArgs e)
        {
            if (Collapsed != null)
                Collapsed(this, e);
        }

        /// <summary>
        /// Occurs before the root menu is expanded.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> Expanding;

        /// <summary>
        /// Raise the Expanding event
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelEventArgs"/> to contain the data for this event.
        /// The Cancel property can be used to cancel the event.
        /// </param>
        protected virtual void OnExpanding(System.ComponentModel.CancelEventArgs e)
        {
            if (Expanding != null)
                Expanding(this, e);
        }

        /// <summary>
        /// Occurs when the root menu is expanded.
        /// </summary>
        public event EventHandler<EventArgs> Expanded;

        /// <summary>
        /// Raise the Expanded event
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> to contain the data for this event.
        /// </param>
        protected virtual void OnExpanded(EventArgs e)
        {
            if (Expanded != null)
                Expanded(this, e);
        }

        /// <summary>
        /// Occurs when a item is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;
        /// <summary>
        /// Raise the event
        /// </summary>
        /// <param name="e">
        /// A <see cref="SourcedEventArgs"/> to contain the data for this event.
        /// </param>
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            C1RadialMenuItem item = e.Source as C1RadialMenuItem;
            if (item != null && !item.HasContent)
            {
                return;
            }

            if (ItemClick != null)
                ItemClick(this, e);
        }

        /// <summary>
        /// Occurs before a sub-menu is opened.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemOpening;
        /// <summary>
        /// Raise the ItemOpening event
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelSourceEventArgs"/> to contain the data for this event.
        /// The Cancel property can be used to cancel the event.
        /// </param>
        protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
        {
            if (ItemOpening != null)
                ItemOpening(this, e);
        }

        /// <summary>
        /// Occurs after a sub-menu is opened.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemOpened;
        /// <summary>
        /// Raise the ItemOpened event
        /// </summary>
        /// <param name="e">
        /// A <see cref="SourcedEventArgs"/> to contain the data for this event.
        /// </param>
        protected internal virtual void OnItemOpened(SourcedEventArgs e)
        {
            if (ItemOpened != null)
                ItemOpened(this, e);
        }

        /// <summary>
        /// Occurs before a sub-menu is closed.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemClosing;
        /// <summary>
        /// Raise the ItemClosing event
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelSourceEventArgs"/> to contain the data for this event.
        /// The Cancel property can be used to cancel the event.
        /// </param>
        protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
        {
            if (ItemClosing != null)
                ItemClosing(this, e);
        }

        /// <summary>
        /// Occurs after a sub-menu is closed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClosed;

        /// <summary>
        /// Raise the ItemClosed event
        /// </summary>
        /// <param name="e">
        /// A <see cref="SourcedEventArgs"/> to contain the data for this event.
        /// </param>
        protected internal virtual void OnItemClosed(SourcedEventArgs e)
        {
            if (ItemClosed != null)
                ItemClosed(this, e);
        }

        /// <summary>
        /// Occurs when a item is checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemChecked;

        /// <summary>
        /// Raise the ItemChecked event
        /// </summary>
        /// <param name="e">
        /// A <see cref="SourcedEventArgs"/> to contain the data for this event.
        /// </param>
        protected internal virtual void OnItemChecked(SourcedEventArgs e)
        {
            if (ItemChecked != null)
                ItemChecked(this, e);
        }

        /// <summary>
        /// Occurs when a item is unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemUnchecked;

        /// <summary>
        /// Raise the ItemUnchecked event
        /// </summary>
        /// <param name="e">
        /// A <see cref="SourcedEventArgs"/> to contain the data for this event.
        /// </param>
        protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
        {
            if (ItemUnchecked != null)
                ItemUnchecked(this, e);
        }
        #endregion
        #region Highlighted logic

        C1RadialMenuItem _highlightedItem;
        internal C1RadialMenuItem HighlightedItem
        {
            get
            {
                return _highlightedItem;
            }
            set
            {
                if (_highlightedItem != null && _highlightedItem != value)
                {
                    _highlightedItem.IsHighlighted = false;
                }

                _highlightedItem = value;
            }
        }

        #endregion

        #region Internal Properties
        internal IList<C1RadialMenuItem> MenuItems
        {
            get
            {
                IList<C1RadialMenuItem> items = new List<C1RadialMenuItem>();
                C1RadialMenuItem ritem;
                foreach (object item in Items)
                {
                    ritem = this.GetContainer(item) as C1RadialMenuItem;
                    if (ritem != null)
                    {
                        items.Add(ritem);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Gets a value indicating that this context menu has child items.
        /// </summary>
        public bool HasItems
        {
            get 
            { 
                return Items.Count > 0; 
            }
        }

        private bool _colorPresenterIsOpen;
        private bool _radialSliderIsOpen;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this root menu is visible or not.
        /// ReadOnly property is only for root menu
        /// </summary>
        public bool IsCollapsed { get; private set; }

        /// <summary>
        /// Gets the FrameworkElement that activates the RadialMenu.
        /// </summary>
        public System.Windows.FrameworkElement RootElement
        {
            get { return _elementMainPanel; }
        }

        internal bool isLeftMouseButtonDown = false;

        /// <summary>
        /// Identifies the <see cref="CurrentItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register(
                "CurrentItem",
                typeof(ItemsControl),
                typeof(C1RadialMenu),
                new PropertyMetadata(null, OnCurrentItemChanged));

        /// <summary>
        /// Gets or sets the menu to the root of the menu. 
        /// ReadOnly property is set up for root menu
        /// </summary>
        public ItemsControl CurrentItem
        {
            get { return (ItemsControl)GetValue(CurrentItemProperty); }
            internal set { SetValue(CurrentItemProperty, value); }
        }

        private static void OnCurrentItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenu menu = d as C1RadialMenu;
            if (menu != null)
            {
                menu.OnCurrentItemChanged((ItemsControl)e.OldValue);
            }
        }

        private void OnCurrentItemChanged(ItemsControl oldValue)
        {
            _openingItem = null;
            HideTip();

            if (CurrentItem == this)
            {
                _history.Clear();
            }
            else
            {
                C1RadialMenuItem item = CurrentItem as C1RadialMenuItem;
                if (item != null && item.ParentItem == oldValue)
                {
                    _history.Push(oldValue);
                }
            }

            OnIconChanged(null);

            if (!IsCollapsed)
            {
                Focus();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialMenu"/> class.
        /// </summary>
        public C1RadialMenu()
        {
            DefaultStyleKey = typeof(C1RadialMenu);
            SetCustomDefaultValues();
        }


        private Stack<ItemsControl> _history = new Stack<ItemsControl>();


        #endregion

        #region Template

        /// <summary>
        /// Builds the visual tree when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            OnBeforeApplyTemplate();
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;

            _elementContextMenuPopup = GetTemplateChild<Popup>(ContextMenuPopupElementName, true, ref errors);
            if (_elementContextMenuPopup != null)
            {
                InitializeContextMenuPopupPart();
            }

            _elementCurrentItemPresenter = GetTemplateChild<C1RadialMenuItemsPresenter>(CurrentItemPresenterElementName, true, ref errors);
            if (_elementCurrentItemPresenter != null)
            {
                InitializeCurrentItemPresenterPart();
            }

            _elementColorPresenter = GetTemplateChild<C1RadialColorItemsPresenter>(ColorPresenterElementName, true, ref errors);
            if (_elementColorPresenter != null)
            {
                InitializeColorPresenterPart();
            }

            _elementRadialSlider = GetTemplateChild<C1RadialSlider>(RadialSliderElementName, true, ref errors);
            if (_elementRadialSlider != null)
            {
                InitializeRadialSliderPart();
            }

            _elementCurrentItemRing = GetTemplateChild<C1RadialBackgroundPresenter>(CurrentItemRingElementName, false, ref errors);
            if (_elementCurrentItemRing != null)
            {
                InitializeCurrentItemRingPart();
            }

            _elementItemsContainer = GetTemplateChild<FrameworkElement>(ItemsContainerElementName, true, ref errors);
            if (_elementItemsContainer != null)
            {
                InitializeItemsContainerPart();
            }

            _elementMainPanel = GetTemplateChild<Grid>(MainPanelElementName, true, ref errors);

            _elementNavigationButton = GetTemplateChild<Button>(NavigationButtonElementName, true, ref errors);
            if (_elementNavigationButton != null)
            {
                InitializeNavigationButtonPart();
            }

            _elementPositioningPanel = GetTemplateChild<Canvas>(PositioningPanelElementName, true, ref errors);
            if (_elementPositioningPanel != null)
            {
                InitializePositioningPanelPart();
            }

            _elementToolTip = GetTemplateChild<ToolTip>(ToolTipElementName, true, ref errors);
            if (_elementToolTip != null)
            {
                InitializeToolTipPart();
            }

            _elementExpand = GetTemplateChild<Storyboard>(ExpandElementName, false, ref errors);
            _elementCollapse = GetTemplateChild<Storyboard>(CollapseElementName, false, ref errors);
            _elementSubmenuOpen = GetTemplateChild<Storyboard>(SubmenuOpenElementName, false, ref errors);
            _elementSubmenuClose = GetTemplateChild<Storyboard>(SubmenuCloseElementName, false, ref errors);
            _elementColorSubmenuOpen = GetTemplateChild<Storyboard>(ColorSubmenuOpenElementName, false, ref errors);
            _elementColorSubmenuClose = GetTemplateChild<Storyboard>(ColorSubmenuCloseElementName, false, ref errors);
            _elementRadialSliderOpen = GetTemplateChild<Storyboard>(RadialSliderOpenElementName, false, ref errors);
            _elementRadialSliderClose = GetTemplateChild<Storyboard>(RadialSliderCloseElementName, false, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template != null && !PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1RadialMenu.\nDetails: {0}", errors));
                }
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion

        #region Part Initializations

        private System.Windows.Threading.DispatcherTimer _tipCloseDelayTimer;


        private System.Windows.FrameworkElement _root;
        private System.Windows.Point _offset;

        private bool _needUpdatemenuLocation = true;
        private TextBlock defaultBackIcon = new TextBlock() { Text = 'ß'.ToString(), FontSize = 18, FontFamily = new FontFamily("Wingdings"), Margin = new Thickness(0, 0, 0, -4) };
        private bool _needsInitialization;
        private bool _isMousePosDirty;


        // Windows store has no support for the DefaultStyleKeyProperty, so setting values only in initialization.
        private void SetCustomDefaultValues()
        {
            IsCollapsed = true;
            CurrentItem = this;
            IsTabStop = true;
            KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Once);
            _needsInitialization = true;
            KeyDown += (s, e) => { OnKeyDown(new C1KeyEventArgs(e)); };
            LayoutUpdated += (s, e) =>
                {
                    if (_needUpdatemenuLocation)
                    {
                        _needUpdatemenuLocation = false;
                        UpdateMenuLocation(PlacementTarget, _offset);
                    }
                };
            SizeChanged += (s, e) => { UpdateMenuLocation(PlacementTarget, _offset); };
            MouseMove += (s, e) =>
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    e.Handled = true;
                }
            };
        }

        private C1TapHelper _positioningPanelTapHelper;
        private C1TapHelper _currentItemRingTapHelper;

        private void InitializeContextMenuPopupPart()
        {
            _elementContextMenuPopup.IsOpen = false;
        }

        private void InitializePositioningPanelPart()
        {
            _positioningPanelTapHelper = new C1TapHelper(_elementPositioningPanel, false);
            _positioningPanelTapHelper.Tapped += _elementPositioningPanel_Tapped;
            _positioningPanelTapHelper.RightTapped += _elementPositioningPanel_RightTapped;
            OnAutoCollapseChanged(false);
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
            _currentItemRingTapHelper = new C1TapHelper(_elementCurrentItemRing, false);
            _currentItemRingTapHelper.Tapped += (s, e) =>
            {
                GoBack();
                e.Handled = true;
            };
        }

        private void InitializeColorPresenterPart()
        {
            _elementColorPresenter.Menu = this;
            _elementColorPresenter.IsHitTestVisible = false;
        }

        private void InitializeRadialSliderPart()
        {
            _elementRadialSlider.Menu = this;
            _elementRadialSlider.IsHitTestVisible = false;
        }

        private void InitializeNavigationButtonPart()
        {
            _elementNavigationButton.Click += _elementNavigationButton_Tapped;
            SizeChanged += (s, e) => { SetNavigationButtonSize(); };
            _elementNavigationButton.KeyDown += (s, e) => { OnKeyDown(new C1KeyEventArgs(e)); };
            _elementNavigationButton.SizeChanged += (s, e) => { SetNavigationButtonSize(); };
            OnIconChanged(Icon);
        }

        private void SetNavigationButtonSize()
        {
            double wh = Math.Min(ActualHeight, ActualWidth) * NavigationButtonRelativeSize;
            if (_elementNavigationButton.Width != wh || _elementNavigationButton.Height != wh)
                _elementNavigationButton.Width = _elementNavigationButton.Height = wh;
        }


        private void InitializeToolTipPart()
        {
            _elementToolTip.Opened += (s, e) =>
            {
                if (!ShowToolTip)
                {
                    _elementToolTip.IsOpen = false;
                }
            };

            _tipCloseDelayTimer = new System.Windows.Threading.DispatcherTimer();
            _tipCloseDelayTimer.Interval = TimeSpan.FromMilliseconds(10);
            _tipCloseDelayTimer.Tick += (s, e) =>
            {
                _tipCloseDelayTimer.Stop();
                _elementToolTip.IsOpen = false;
            };
        }

        #endregion

        #region Tool Tip logic

        internal void ShowTip(C1RadialMenuItem item)
        {
            if (ShowToolTip && _elementToolTip != null && item.ToolTipInternal != null)
            {
                if (item.ToolTipInternal is string && string.IsNullOrEmpty(((string)item.ToolTipInternal).Trim()))
                {
                    return;
                }

                if (_elementToolTip.PlacementTarget == null)
                {
                    _elementToolTip.PlacementTarget = _elementMainPanel;
                }

                _tipCloseDelayTimer.Stop();
                _elementToolTip.Content = item.ToolTipInternal;


                if (item is C1RadialColorItem)
                {
                    _elementToolTip.Background = ((C1RadialColorItem)item).Brush;
                    _elementToolTip.Foreground = ((C1RadialColorItem)item).Foreground;
                }
                else
                {
                    _elementToolTip.ClearValue(BackgroundProperty);
                    _elementToolTip.ClearValue(ForegroundProperty);
                }

                ShowTip();
            }
        }

        internal void ShowTip(string tip)
        {
            if (ShowToolTip && _elementToolTip != null && !string.IsNullOrEmpty(tip))
            {
                _tipCloseDelayTimer.Stop();

                if (_elementToolTip.PlacementTarget == null)
                {
                    _elementToolTip.PlacementTarget = _elementMainPanel;
                }
                _elementToolTip.Content = tip.Trim();
                _elementToolTip.ClearValue(BackgroundProperty);
                _elementToolTip.ClearValue(ForegroundProperty);

                ShowTip();
            }
        }

        private void ShowTip()
        {
            SetToolTipOffsetByPlacement();
            _elementToolTip.IsOpen = true;
            SetToolTipOffsetByPlacement();
        }

        private void SetToolTipOffsetByPlacement()
        {
            double horizontal = 0.0;
            double vertical = 0.0;

            _elementToolTip.Measure(new Size(0, 0));
            _elementToolTip.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

            switch (_elementToolTip.Placement)
            {
                case PlacementMode.Bottom:
                case PlacementMode.Top:
                    horizontal = (ActualWidth - _elementToolTip.DesiredSize.Width) / 2;
                    if (SystemParameters.MenuDropAlignment)
                        horizontal = -horizontal;
                    break;
                case PlacementMode.Right:
                case PlacementMode.Left:
                    vertical = (ActualHeight - _elementToolTip.DesiredSize.Height) / 2;
                    if (SystemParameters.MenuDropAlignment)
                        if (_elementToolTip.Placement == PlacementMode.Left)
                            horizontal = -(ActualWidth + _elementToolTip.DesiredSize.Width);
                        else
                            horizontal = ActualWidth + _elementToolTip.DesiredSize.Width;
                    break;
                case PlacementMode.Center: break;
            }

            _elementToolTip.VerticalOffset = vertical;
            _elementToolTip.HorizontalOffset = horizontal;
        }

        internal void HideTip()
        {
            if (_elementToolTip != null && _elementToolTip.IsOpen && !_tipCloseDelayTimer.IsEnabled)
            {
                _tipCloseDelayTimer.Start();
            }
        }
        #endregion

        #region Navigation button logic
        private void _elementNavigationButton_Tapped(object sender, RoutedEventArgs e)
        {
            if (IsCollapsed)
            {
                Expand();
                e.Handled = true;
            }
            else if (_history.Count > 0 || _elementRadialSlider.Opacity != 0)
            {
                GoBack();
                e.Handled = true;
            }
            else
            {
                Collapse();
                e.Handled = true;
            }
        }
        #endregion

        #region Element part initialization
        private void OnBeforeApplyTemplate()
        {

        }

        private void OnAfterApplyTemplate()
        {
            if (!PlatformIndependent.IsInDesignMode(this))
            {
                _root = UIElementEx.C1GetRootVisual(this) as FrameworkElement;

                _elementContextMenuPopup.PlacementTarget = _root;
                _elementContextMenuPopup.Placement = PlacementMode.Center;

                _elementPositioningPanel.Width = _root.ActualWidth;
                _elementPositioningPanel.Height = _root.ActualHeight;

                if (_root != null)
                {
                    _root.SizeChanged += (s, e) =>
                        {
                            if (_root.ActualHeight < this.Height || _root.ActualWidth < this.Width)
                            {
                                return;
                            }

                            UpdateMenuLocation(PlacementTarget, _offset);
                        };



                    // http://silverlight.net/forums/p/15612/310231.aspx
                    if (!BrowserInteropHelper.IsBrowserHosted)
                    {
                        Window rootWindow = _root as Window;
                        if (rootWindow != null)
                        {
                            rootWindow.LocationChanged += rootWindow_LocationChanged;
                            rootWindow.Deactivated += (s, e) => { Hide(); };
                        }
                    }
                }
            }

            // Items and Current item
            OnCurrentItemChanged(null);

            // workaround for loading resources
            if (_elementMainPanel.Resources.Contains(ExpandElementName))
            {
                _elementExpand = _elementMainPanel.Resources[ExpandElementName] as Storyboard;
            }
            if (_elementMainPanel.Resources.Contains(CollapseElementName))
            {
                _elementCollapse = _elementMainPanel.Resources[CollapseElementName] as Storyboard;
            }
            if (_elementMainPanel.Resources.Contains(SubmenuOpenElementName))
            {
                _elementSubmenuOpen = _elementMainPanel.Resources[SubmenuOpenElementName] as Storyboard;
            }
            if (_elementMainPanel.Resources.Contains(SubmenuCloseElementName))
            {
                _elementSubmenuClose = _elementMainPanel.Resources[SubmenuCloseElementName] as Storyboard;
            }
            if (_elementMainPanel.Resources.Contains(ColorSubmenuCloseElementName))
            {
                _elementColorSubmenuClose = _elementMainPanel.Resources[ColorSubmenuCloseElementName] as Storyboard;
            }
            if (_elementMainPanel.Resources.Contains(ColorSubmenuOpenElementName))
            {
                _elementColorSubmenuOpen = _elementMainPanel.Resources[ColorSubmenuOpenElementName] as Storyboard;
            }
            if (_elementMainPanel.Resources.Contains(RadialSliderCloseElementName))
            {
                _elementRadialSliderClose = _elementMainPanel.Resources[RadialSliderCloseElementName] as Storyboard;
            }
            if (_elementMainPanel.Resources.Contains(RadialSliderOpenElementName))
            {
                _elementRadialSliderOpen = _elementMainPanel.Resources[RadialSliderOpenElementName] as Storyboard;
            }
        }

        #endregion

        #region OnAutoCollapse logic

        /// <summary>
        /// Identifies the <see cref="AutoCollapse"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCollapseProperty = DependencyProperty.Register(
          "AutoCollapse",
          typeof(bool),
          typeof(C1RadialMenu),
          new PropertyMetadata(false, new PropertyChangedCallback(OnAutoCollapsePropertyChanged)));

        /// <summary>
        /// Gets or sets the a value indicating whether the menu is automatically collapsed.
        /// </summary>
        public bool AutoCollapse
        {
            get { return (bool)GetValue(AutoCollapseProperty); }
            set { SetValue(AutoCollapseProperty, value); }
        }

        private static void OnAutoCollapsePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenu menu = d as C1RadialMenu;
            var oldValue = (bool)e.OldValue;
            menu.OnAutoCollapseChanged(oldValue);
        }

        /// <summary>
        /// Called when the <see cref="AutoCollapse"/> value or the collapsed state changes.
        /// </summary>
        /// <param name="oldValue">The previous value.</param>
        protected virtual void OnAutoCollapseChanged(bool oldValue)
        {
            if (_isLoaded)
            {
                _elementPositioningPanel.Background = IsCollapsed || !AutoCollapse ? null : new SolidColorBrush(Color.FromArgb(1, 1, 1, 1));
            }
        }
        #endregion

        private void _elementPositioningPanel_Tapped(object sender, C1TappedEventArgs e)
        {
            Ellipse element = null;
            VisualTreeHelper.HitTest(_elementPositioningPanel, null,
                hit =>
                {
                    element = hit.VisualHit as Ellipse;
                    if (element != null)
                    {
                        return HitTestResultBehavior.Stop;
                    }
                    return HitTestResultBehavior.Continue;
                },
                new PointHitTestParameters(e.GetPosition((UIElement)sender)));
            if (element == null)
            {
                Collapse();
            }
        }

        private void _elementPositioningPanel_RightTapped(object sender, C1TappedEventArgs e)
        {
            if (!_isMousePosDirty)
            {
                try
                {
                    if (e.OriginalSource != null && e.OriginalSource is FrameworkElement)
                    {
                        if (((FrameworkElement)e.OriginalSource).GetParents(true).Contains(_elementPositioningPanel))
                        {
                            return;
                        }
                    }

                    if (_root.HitTestProjectionWorkaround(e.GetPosition(_root)).Contains(PlacementTarget))
                    {
                        Point offset = (e != null) ? e.GetPosition(PlacementTarget) : new Point();
                        HighlightedItem = null;
                        UpdateMenuLocation(PlacementTarget, offset);
                    }
                    else
                    {
                        Collapse();
                    }
                }
                catch
                {
                }

            }
            else if (_elementContextMenuPopup.IsOpen)
            {
                _isMousePosDirty = false;
            }

        }

        #region Animations
        internal virtual void OnKeyDown(C1KeyEventArgs e)
        {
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
                C1RadialMenuItem item = HighlightedItem.HandleKey(e.Key);
                if (item != null)
                {
                    item.IsHighlighted = true;
                    e.Handled = true;
                }
            }

            if (!e.Handled)
            {
                if (AutoCollapse)
                {
                    Collapse();
                    if (PlacementTarget != null && PlacementTarget is Control)
                    {
                        ((Control)PlacementTarget).Focus();
                    }
                }
            }
        }

        #endregion

        #region Location logic

        /// <summary>
        /// Identifies the <see cref="PlacementTarget"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.Register(
                "PlacementTarget",
                typeof(FrameworkElement),
                typeof(C1RadialMenu),
                new PropertyMetadata(new PropertyChangedCallback(OnPlacementTargetPropertyChanged)));

        /// <summary>
        /// Gets or sets the element that is used for the placement target when the menu is opened.
        /// </summary>
        public FrameworkElement PlacementTarget
        {
            get { return (FrameworkElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        private static void OnPlacementTargetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenu menu = d as C1RadialMenu;
            FrameworkElement oldValue = (FrameworkElement)e.OldValue;
            menu.OnPlacementTargetChanged(oldValue);
        }

        private void OnPlacementTargetChanged(FrameworkElement oldValue)
        {
        }

        /// <summary>
        /// Identifies the <see cref="Offset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OffsetProperty =
            DependencyProperty.Register(
                "Offset",
                typeof(Point),
                typeof(C1RadialMenu),
                new PropertyMetadata(new PropertyChangedCallback(OnOffsetPropertyChanged)));
        /// <summary>
        /// Gets or sets the distance added to the default position of the menu.
        /// </summary>
        public Point Offset
        {
            get { return (Point)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }

        private static void OnOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenu menu = d as C1RadialMenu;
            Point oldValue = (Point)e.OldValue;
            menu.OnOffsetChanged(oldValue);
        }

        private void OnOffsetChanged(Point previousOffset)
        {
            if (previousOffset != Offset)
            {
                Point offset = new Point(_offset.X - previousOffset.X + Offset.X, _offset.Y - previousOffset.Y + Offset.Y);
                UpdateMenuLocation(PlacementTarget, offset);
            }
        }

        private void UpdateOffset(ref Point offset)
        {
#if !WIN8
            if (_elementMainPanel.DesiredSize.Height == 0 && _elementMainPanel.DesiredSize.Width == 0 && _elementContextMenuPopup.IsOpen)
            {
                _needUpdatemenuLocation = true;
                return;
            }
#endif

            // update popup position
            var p = offset;
            if (p.Y < 0)
            {
                p.Y = 0;
            }
            if (p.Y + _elementMainPanel.DesiredSize.Height > _root.ActualHeight)
            {
                p.Y = _root.ActualHeight - _elementMainPanel.DesiredSize.Height;
            }
            if (p.X < 0)
            {
                p.X = 0;
            }
            if (IsRigthToLeft)
            {
                if (_root.ActualWidth - p.X - Width < 0)
                {
                    p.X = _root.ActualWidth - Width;
                }
            }
            else if (p.X + _elementMainPanel.DesiredSize.Width > _root.ActualWidth)
            {
                p.X = _root.ActualWidth - _elementMainPanel.DesiredSize.Width;
            }
            offset.X = p.X;
            offset.Y = p.Y;
        }

        // http://stackoverflow.com/questions/1936942/wpf-control-flowdirection
        private bool IsRigthToLeft
        {
            get
            {
                var parent = Parent as FrameworkElement;
                if (parent != null)
                {
                    return (parent.FlowDirection != FlowDirection.RightToLeft && FlowDirection == FlowDirection.RightToLeft);
                }
                return (FlowDirection == FlowDirection.RightToLeft);
            }
        }

        private void UpdateMenuLocation(FrameworkElement placementTarget, Point offset)
        {
            if (_isLoaded && _elementContextMenuPopup.IsOpen)
            {
                UpdatePopupRoot();

                Point rootOffser = Extensions.C1TransformToVisual(this, UIElementEx.C1GetRootVisual(this)).Transform(new Point());
                if (this.FlowDirection == FlowDirection.RightToLeft)
                {
                    _elementContextMenuPopup.RenderTransform = new TranslateTransform { X = -rootOffser.X + Width, Y = -rootOffser.Y };
                }
                else
                {
                    _elementContextMenuPopup.RenderTransform = new TranslateTransform { X = -rootOffser.X, Y = -rootOffser.Y };
                }

                FrameworkElement target = placementTarget;

                if (target == null)
                {
                    target = _root;
                }

                _elementPositioningPanel.FlowDirection = this.FlowDirection;
                _elementPositioningPanel.Width = _root.ActualWidth;
                _elementPositioningPanel.Height = _root.ActualHeight;

                Point pos = target.C1TransformToVisual(_root).Transform(new Point());
                Point location = new Point(offset.X + pos.X, offset.Y + pos.Y);
                if (IsRigthToLeft)
                {
                    location.X = _root.ActualWidth - location.X;
                }
                else if (this.FlowDirection == FlowDirection.RightToLeft)
                {
                    location.X = _root.ActualWidth + offset.X - pos.X;
                }
                UpdateOffset(ref location);
                Canvas.SetTop(_elementMainPanel, location.Y);
                Canvas.SetLeft(_elementMainPanel, location.X);
            }
            PlacementTarget = placementTarget;
            _offset = offset;
        }

        #endregion

        #region Puts the specified greater of its or its parents to the top of the visual tree, to enable the context menu to appear on top of all controls
        private void rootWindow_LocationChanged(object sender, EventArgs e)
        {
            // http://silverlight.net/forums/p/15612/310231.aspx
            double vertOffset = _elementContextMenuPopup.VerticalOffset;
            _elementContextMenuPopup.VerticalOffset = vertOffset + 1;
            _elementContextMenuPopup.VerticalOffset = vertOffset;
        }

        private void UpdatePopupRoot()
        {
            DependencyObject item = _elementContextMenuPopup.Child;
            do
            {
                item = VisualTreeHelper.GetParent(item);
                if (item != null && item.ToString() == "System.Windows.Controls.Primitives.PopupRoot")
                {
                    var fe = item as FrameworkElement;
                    fe.Height = _root.ActualHeight;
                    fe.Width = _root.ActualWidth;
                    break;
                }
            } while (item != null);
        }
        #endregion
        #region Implement groupping (CheckGroupName & IsChecked) logic
        internal void UpdateGroupChecks(C1RadialMenuItem checkedItem)
        {
            if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
            {
                List<C1RadialMenuItem> items = null;
                if (_checkGRoups.TryGetValue(checkedItem.GroupName, out items))
                {
                    foreach (var item in items)
                    {
                        if (item.IsChecked && item != checkedItem)
                        {
                            item.IsChecked = false;
                        }
                    }
                }
            }
        }

        private Dictionary<string, List<C1RadialMenuItem>> _checkGRoups = new Dictionary<string, List<C1RadialMenuItem>>();

        internal void MoveToGroupName(string oldGroup, string newGroup, C1RadialMenuItem item)
        {
            List<C1RadialMenuItem> items;

            if (!string.IsNullOrEmpty(oldGroup) && _checkGRoups.TryGetValue(oldGroup, out items))
            {
                items.Remove(item);
                if (items.Count == 0)
                {
                    _checkGRoups.Remove(oldGroup);
                }
            }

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
        #region Items control

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            foreach (var item in Items)
            {
                var ritem = item as C1RadialMenuItem;
                if (ritem != null)
                {
                    ritem.ParentItem = this;
                }
            }
            base.OnItemsChanged(e);
        }
        #endregion
        #region Dependency properties.
        /// <summary>
        /// Identifies the <see cref="ExpandAreaThickness"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ExpandAreaThicknessProperty =
          DependencyProperty.Register(
            "ExpandAreaThickness",
            typeof(double),
            typeof(C1RadialMenu),
            new PropertyMetadata(25.0));

        /// <summary>
        /// Gets or sets the thickness of the area around the root menu that does not respond to the Left Mouse button being pressed.
        /// </summary>
        public double ExpandAreaThickness
        {
            get { return (double)GetValue(ExpandAreaThicknessProperty); }
            set { SetValue(ExpandAreaThicknessProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="AccentBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AccentBrushProperty =
          DependencyProperty.Register(
            "AccentBrush",
            typeof(Brush),
            typeof(C1RadialMenu),
            null);
        /// <summary>
        /// Gets or sets the brush used to create the accent and highlight graphics.
        /// </summary>
        public Brush AccentBrush
        {
            get { return (Brush)GetValue(AccentBrushProperty); }
            set { SetValue(AccentBrushProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
          DependencyProperty.Register(
            "Icon",
            typeof(object),
            typeof(C1RadialMenu),
            new PropertyMetadata("A", new PropertyChangedCallback(OnIconPropertyChanged)));
        /// <summary>
        /// Gets or sets the character displayed on the menu navigational button.
        /// </summary>
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialMenu menu = d as C1RadialMenu;
            object oldValue = e.OldValue;
            menu.OnIconChanged(oldValue);
        }

        private void OnIconChanged(object oldValue)
        {
            if (_elementNavigationButton != null)
            {
                if (CurrentItem == this && _elementRadialSlider.Opacity == 0)
                {
                    UpdateIcon(Icon);
                    return;
                }
                UpdateIcon(BackIcon ?? defaultBackIcon);
            }
        }

        private void UpdateIcon(object newValue)
        {
            if (PlatformIndependent.IsInDesignMode(this))
            {
                _elementNavigationButton.Content = newValue;
                return;
            }
            PlatformIndependent.C1BeginInvoke(this, new Action(() => { _elementNavigationButton.Content = newValue; }));
        }

        /// <summary>
        /// Identifies the <see cref="ItemIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemIconStyleProperty =
          DependencyProperty.Register(
            "ItemIconStyle",
            typeof(Style),
            typeof(C1RadialMenu),
            null);

        /// <summary>
        /// Gets or sets the <see cref="Style"/> to apply to all items in the menu.
        /// </summary>
        public Style ItemIconStyle
        {
            get { return (Style)GetValue(ItemIconStyleProperty); }
            set { SetValue(ItemIconStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ColorItemStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorItemStyleProperty =
          DependencyProperty.Register(
            "ColorItemStyle",
            typeof(Style),
            typeof(C1RadialMenu),
            null);

        /// <summary>
        /// Gets or sets the <see cref="Style"/> to apply to all items in the color picker.
        /// </summary>
        public Style ColorItemStyle
        {
            get { return (Style)GetValue(ColorItemStyleProperty); }
            set { SetValue(ColorItemStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="RadialSliderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RadialSliderStyleProperty =
          DependencyProperty.Register(
            "RadialSliderStyle",
            typeof(Style),
            typeof(C1RadialMenu),
            null);

        /// <summary>
        /// Gets or sets the <see cref="Style"/> to apply to the slider.
        /// </summary>
        public Style RadialSliderStyle
        {
            get { return (Style)GetValue(RadialSliderStyleProperty); }
            set { SetValue(RadialSliderStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NavigationButtonRelativeSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationButtonRelativeSizeProperty =
          DependencyProperty.Register(
            "NavigationButtonRelativeSize",
            typeof(double),
            typeof(C1RadialMenu),
            new PropertyMetadata(.15));

        /// <summary>
        /// Gets or sets the size of the navigation button relative to the root menu size
        /// </summary>
        public double NavigationButtonRelativeSize
        {
            get { return (double)GetValue(NavigationButtonRelativeSizeProperty); }
            set { SetValue(NavigationButtonRelativeSizeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="NavigationButtonStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationButtonStyleProperty =
          DependencyProperty.Register(
            "NavigationButtonStyle",
            typeof(Style),
            typeof(C1RadialMenu),
            null);

        /// <summary>
        /// Gets or sets the <see cref="Style"/> to apply to the navigation button.
        /// </summary>
        public Style NavigationButtonStyle
        {
            get { return (Style)GetValue(NavigationButtonStyleProperty); }
            set { SetValue(NavigationButtonStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ToolTipPlacement"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipPlacementProperty =
            DependencyProperty.Register(
                "ToolTipPlacement",
                typeof(PlacementMode),
                typeof(C1RadialMenu),
                new PropertyMetadata(PlacementMode.Top));

        /// <summary>
        /// Gets or sets the position of the tool tip relative to the target element.
        /// </summary>
        public PlacementMode ToolTipPlacement
        {
            get { return (PlacementMode)GetValue(ToolTipPlacementProperty); }
            set { SetValue(ToolTipPlacementProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ToolTipTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipTemplateProperty =
            DependencyProperty.Register(
                "ToolTipTemplate",
                typeof(DataTemplate),
                typeof(C1RadialMenu),
                null);

        /// <summary>
        /// Gets or sets the custom tool tip Content template.
        /// </summary>
        public DataTemplate ToolTipTemplate
        {
            get { return (DataTemplate)GetValue(ToolTipTemplateProperty); }
            set { SetValue(ToolTipTemplateProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="ShowToolTip"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowToolTipProperty =
            DependencyProperty.Register(
                "ShowToolTip",
                typeof(bool),
                typeof(C1RadialMenu),
                new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether the tool tip is shown.
        /// </summary>
        public bool ShowToolTip
        {
            get { return (bool)GetValue(ShowToolTipProperty); }
            set { SetValue(ShowToolTipProperty, value); }
        }


        /// <summary>
        /// Identifies the <see cref="SectorCount"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SectorCountProperty =
            DependencyProperty.Register(
                "SectorCount",
                typeof(int),
                typeof(C1RadialMenu),
                new PropertyMetadata(-1));

        /// <summary>
        /// Gets or sets the number of sectors in the radial menu. 
        /// The value should be bigger than 11. The default is -1 and indicates that a special correction of the ItemsControl adds only the minimum amount of sectors for correct displaying.
        /// </summary>
        public int SectorCount
        {
            get { return (int)GetValue(SectorCountProperty); }
            set { SetValue(SectorCountProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="BackIcon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackIconProperty =
          DependencyProperty.Register(
            "BackIcon",
            typeof(object),
            typeof(C1RadialMenu),
            null);

        /// <summary>
        /// Gets or sets the icon on the navigation button that is displayed when the back command is available.
        /// </summary>
        public object BackIcon
        {
            get { return GetValue(BackIconProperty); }
            set { SetValue(BackIconProperty, value); }
        }


        #endregion
    }
}
