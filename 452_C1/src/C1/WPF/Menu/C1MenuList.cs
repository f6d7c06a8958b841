using System;
using System.Linq;
using C1.WPF.Core;
using C1.WPF.Input;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using C1.Util.Licensing;
using System.Windows.Threading;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents a selection and grouping control that items can be added to in a hierarchical context.
    /// </summary>
    [C1.CodeGeneration.C1Control]
    [StyleTypedProperty(Property = "ItemStyle", StyleTargetType = typeof(C1MenuItem))]
    [StyleTypedProperty(Property = "SeparatorStyle", StyleTargetType = typeof(C1MenuSeparator))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1Border))]
    [StyleTypedProperty(Property = "SubMenuStyle", StyleTargetType = typeof(C1MenuList))]
    [StyleTypedProperty(Property = "OpenIconStyle", StyleTargetType = typeof(ContentControl))]
    public class C1MenuList : C1HierarchicalPresenter, System.ComponentModel.IComponent, IDisposable
    {
        private C1MenuItem _highlightedItem;
        /// <summary>
        /// Item to highlight again when focus returns to the list.
        /// </summary>
        private C1MenuItem _lastFocus;

        private Panel _itemsPanel = null;
        private DispatcherTimer _lostFocusTimer;
        private Window _parentWindow;
        /// <summary>
        /// Set when the timer has closed the menu, so a later GotFocus skips stopping the timer.
        /// </summary>
        private bool _isLostFocusTimerTriggerred;
        /// <summary>
        /// Maps a non-empty group name to its member items. Empty lists are never kept.
        /// </summary>
        private Dictionary<string, List<C1MenuItem>> _checkGRoups = new Dictionary<string, List<C1MenuItem>>();

        [C1.CodeGeneration.C1DependencyProperty(OnChangedCallback = "OnAutoCloseChanged")]
        private bool _autoClose;
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _detectBoundaries;
        [C1.CodeGeneration.C1DependencyProperty]
        private Orientation _orientation;
        [C1.CodeGeneration.C1DependencyProperty]
        private BorderAlignment _borderAlignment;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _itemStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _separatorStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _popupStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _subMenuStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private C1IconTemplate _openIconTemplate;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _openIconStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _isSubMenuOpenedStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _highlightedBackground;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _openedBackground;

        /// <summary>
        /// Root visual that holds the auto-close click handler; null while no handler is attached.
        /// </summary>
        private FrameworkElement _root;

        /// <summary>
        /// Identifies the MenuOpenDelay dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuOpenDelayProperty = DependencyPropertyEx.Register<C1MenuList, int>(nameof(MenuOpenDelay), 600);

        /// <summary>
        /// Identifies the AutoClose dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCloseProperty = DependencyPropertyEx.Register<C1MenuList, bool>(nameof(AutoClose), false,
         null, (c, o, n) => c.OnAutoCloseChanged());

        /// <summary>
        /// Identifies the DetectBoundaries dependency property.
        /// </summary>
        public static readonly DependencyProperty DetectBoundariesProperty = DependencyPropertyEx.Register<C1MenuList, bool>(nameof(DetectBoundaries), false);

        /// <summary>
        /// Identifies the Orientation dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1MenuList, Orientation>(nameof(Orientation), Orientation.Horizontal,
        null, (c, o, n) => c.OnOrientationChanged());

        /// <summary>
        /// Identifies the SubMenuMaxHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty SubMenuMaxHeightProperty = DependencyPropertyEx.Register<C1MenuList, double>(nameof(SubMenuMaxHeight), double.PositiveInfinity);

        /// <summary>
        /// Identifies the BorderAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderAlignmentProperty = DependencyPropertyEx.Register<C1MenuList, BorderAlignment>(nameof(BorderAlignment), default(BorderAlignment));

        /// <summary>
        /// Identifies the ItemStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemStyleProperty = DependencyPropertyEx.Register<C1MenuList, Style>(nameof(ItemStyle), null);

        /// <summary>
        /// Identifies the SeparatorStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty SeparatorStyleProperty = DependencyPropertyEx.Register<C1MenuList, Style>(nameof(SeparatorStyle), null);

        /// <summary>
        /// Identifies the PopupStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty = DependencyPropertyEx.Register<C1MenuList, Style>(nameof(PopupStyle), null);

        /// <summary>
        /// Identifies the SubMenuStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty SubMenuStyleProperty = DependencyPropertyEx.Register<C1MenuList, Style>(nameof(SubMenuStyle), null);

        /// <summary>
        /// Identifies the OpenIconTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconTemplateProperty = DependencyPropertyEx.Register<C1MenuList, C1IconTemplate>(nameof(OpenIconTemplate), null);

        /// <summary>
        /// Identifies the OpenIconStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconStyleProperty = DependencyPropertyEx.Register<C1MenuList, Style>(nameof(OpenIconStyle), null);

        /// <summary>
        /// Identifies the IsSubMenuOpenedStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubMenuOpenedStyleProperty = DependencyPropertyEx.Register<C1MenuList, Style>(nameof(IsSubMenuOpenedStyle), null);

        /// <summary>
        /// Identifies the HighlightedBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightedBackgroundProperty = DependencyPropertyEx.Register<C1MenuList, Brush>(nameof(HighlightedBackground), null);

        /// <summary>
        /// Identifies the OpenedBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty = DependencyPropertyEx.Register<C1MenuList, Brush>(nameof(OpenedBackground), null);

        /// <summary>
        /// Gets or sets menu open delay.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private int _menuOpenDelay = 600;

        /// <summary>
        /// Gets or sets max height of submenu.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private double _subMenuMaxHeight = double.PositiveInfinity;

        /// <summary>
        /// Occurs when an item is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;

        /// <summary>
        /// Occurs when an item is opening.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemOpening;

        /// <summary>
        /// Occurs when an item is opened.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemOpened;

        /// <summary>
        /// Occurs when an item is closing.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemClosing;

        /// <summary>
        /// Occurs when an item is closed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClosed;

        /// <summary>
        /// Occurs when an item is checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemChecked;

        /// <summary>
        /// Occurs when an item is unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemUnchecked;

        /// <summary>
        /// Occurs when menu list is about to auto close.
        /// </summary>
        public event EventHandler<CancelEventArgs> AutoClosing;

        /// <summary>
        /// Occurs when menu list is auto closed.
        /// </summary>
        public event EventHandler<EventArgs> AutoClosed;

        /// <summary>
        /// Occurs when item is clicked.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when item is opening.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
        {
            ItemOpening?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when item is opened.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void OnItemOpened(SourcedEventArgs e)
        {
            ItemOpened?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when item is closing.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
        {
            ItemClosing?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when item is closed.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void OnItemClosed(SourcedEventArgs e)
        {
            ItemClosed?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when item is checked.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void OnItemChecked(SourcedEventArgs e)
        {
            ItemChecked?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when item is unchecked.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
        {
            ItemUnchecked?.Invoke(this, e);
        }

        /// <summary>
        /// Set preferred submenu location
        /// </summary>
        /// <returns>List of prefered anchor locations</returns>
        protected internal virtual List<AnchorMatching> GetPreferedLocations()
        {
            // Anchor pairings in order of preference. The first puts the submenu's top-left at the
            // item's top-right, so it opens to the right, aligned at the top.
            return new List<AnchorMatching>()
            {
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.TopRight,
                    MoveableElementAnchor = Anchor.TopLeft
                },
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.TopLeft,
                    MoveableElementAnchor = Anchor.TopRight
                },
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.BottomRight,
                    MoveableElementAnchor = Anchor.BottomLeft
                },
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.BottomLeft,
                    MoveableElementAnchor = Anchor.BottomRight
                },
                new AnchorMatching()
                {
                    FixedElementAnchor = Anchor.TopRight,
                    MoveableElementAnchor = Anchor.TopLeft
                }
            };
        }

        internal virtual void OnKeyUp(C1KeyEventArgs e)
        {
            // Enter is acted on at key-up by simulating a click on the highlighted item.
            if (HighlightedItem != null && e.Key == Key.Enter)
            {
                HighlightedItem.OnMouseClick(null, null);
            }
        }

        internal virtual void OnPreviewKeyDown(C1KeyEventArgs e)
        {
            // Escape closes the whole menu. Enter is skipped here because key-up handles it.
            if (e.Key == Key.Escape)
            {
                CloseMenu();
            }
            else if (e.Key != Key.Enter)
            {
                // If the highlighted item hosts any tab-stop control, the key is left to that
                // control and the highlight does not move.
                var focusableElements = HighlightedItem?.GetChildren(true, true).OfType<Control>().Where(c => c.IsTabStop);
                if (focusableElements != null && focusableElements.Any())
                    return;
                // With nothing highlighted, navigation starts from the first menu item.
                var itemToHighlight = HighlightedItem?.HandleKey(e.Key) ?? MenuItems.Cast<C1MenuItem>().FirstOrDefault();
                if (itemToHighlight == null)
                    return;
                // Moving the highlight onto the parent item means leaving its submenu, so that
                // submenu is closed before the parent is highlighted.
                if (HighlightedItem?.ParentItem == itemToHighlight)
                {
                    itemToHighlight.OnSubmenuClosing(new CancelSourceEventArgs() { Source = itemToHighlight, Cancel = false });
                }
                // All ancestor submenus are opened so the item that is about to be highlighted is
                // on screen.
                EnsureVisible(itemToHighlight);
                itemToHighlight.IsHighlighted = true;
                // The key is marked handled only when it was raised on the list itself, so keys
                // coming from nested elements keep routing.
                if ((e.Args as RoutedEventArgs).OriginalSource == this)
                {
                    e.Handled = true;
                }
            }
        }

        private void EnsureVisible(C1MenuItem menuItem)
        {
            OpenHierarchy(menuItem);
        }

        /// <summary>
        /// The recursion runs before the opening call, so ancestors open outermost first. For an
        /// item two levels deep, the grandparent's submenu opens, then the parent's. Ancestors that
        /// are already open stop the walk.
        /// </summary>
        private void OpenHierarchy(C1MenuItem menuItem)
        {
            if (menuItem.ParentItem != null && !menuItem.ParentItem.IsSubmenuOpen)
            {
                OpenHierarchy(menuItem.ParentItem);
                menuItem.ParentItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = menuItem.ParentItem, Cancel = false });
            }
        }

        /// <summary>
        /// Fires once, 150 ms after focus left the menu with AutoClose on. Clearing _lastFocus
        /// makes the next focus start at the first item.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            CloseMenu();
            _lastFocus = null;
            _isLostFocusTimerTriggerred = true;
            _lostFocusTimer.Stop();
        }

        /// <summary>
        /// Only focus arriving on the list itself counts. Returning within the timer interval stops
        /// the pending auto-close.
        /// </summary>
        internal virtual void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (e != null && e.OriginalSource != this)
                return;

            if (!_isLostFocusTimerTriggerred)
                _lostFocusTimer.Stop();
            if (MenuItems.Count > 0 && HighlightedItem == null)
            {
                // With no remembered item, for example after the timer closed the menu, the first
                // item is highlighted.
                if (_lastFocus == null)
                {
                    (MenuItems[0] as C1MenuItem).IsHighlighted = true;
                    return;
                }
                _lastFocus.IsHighlighted = true;
            }
        }

        /// <summary>
        /// Only focus leaving the list itself counts. With AutoClose on and focus moving outside
        /// the menu, closing is deferred to the timer and the current highlight is not remembered.
        /// </summary>
        internal virtual void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (e != null && e.OriginalSource != this)
                return;
            FrameworkElement focusedElement = Keyboard.FocusedElement as FrameworkElement;
            if (AutoClose)
            {
                if (focusedElement == null || !BelongsToMenu(focusedElement))
                {
                    _lostFocusTimer.Start();
                    _isLostFocusTimerTriggerred = false;

                    return;
                }
            }
            _lastFocus = HighlightedItem;
        }

        /// <summary>
        /// An element belongs to this menu if it is the list, lies anywhere beneath it (popups
        /// included), or sits inside a C1MenuItem whose Menu is this list.
        /// </summary>
        internal bool BelongsToMenu(FrameworkElement target)
        {
            bool result = false;
            if (target != null)
            {
                if (target == this)
                {
                    result = true;
                }
                else
                {
                    IList<FrameworkElement> parents = GetAllParents(target);
                    if (parents.Contains(this))
                    {
                        result = true;
                    }
                    else
                    {
                        // The parents list is ordered nearest first, so this picks the closest
                        // enclosing menu item.
                        C1MenuItem item = parents.FirstOrDefault(fe => typeof(C1MenuItem).IsAssignableFrom(fe.GetType())) as C1MenuItem;
                        if (item != null && item.Menu == this)
                        {
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks upward from the element, nearest ancestor first, and stops when neither a visual
        /// parent nor a Popup parent is found. The element itself is not included.
        /// </summary>
        private IList<FrameworkElement> GetAllParents(FrameworkElement elem)
        {
            List<FrameworkElement> list = new List<FrameworkElement>();
            if (elem == null)
            {
                return list;
            }
            FrameworkElement element = elem;
            bool stop = false;
            while (!stop)
            {
                FrameworkElement parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
                // The root of a popup's content has no visual parent in the window's tree. Its
                // logical parent is the Popup, so falling back to it lets the walk reach the menu
                // that owns the popup.
                parent = parent ?? element.Parent as Popup;
                if (parent != null)
                {
                    element = parent;
                    list.Add(element);
                }
                stop = parent == null;
            }
            return list;
        }

        /// <summary>
        /// Closes the menu.
        /// </summary>
        public void Close()
        {
            CloseMenu();
        }

        /// <summary>
        /// Closes every top-level submenu, then clears the highlight.
        /// </summary>
        internal virtual void CloseMenu()
        {
            foreach (C1MenuItem item in MenuItems)
            {
                item.OnSubmenuClosing(new CancelSourceEventArgs() { Source = item, Cancel = false });
            }
            if (HighlightedItem != null)
            {
                HighlightedItem.IsHighlighted = false;
                HighlightedItem = null;
            }
        }

        protected virtual void OnAutoCloseChanged()
        {

        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already a C1MenuItem or C1MenuSeparator are used as their own
            // containers. Any other item is wrapped in a new C1MenuItem.
            return item is C1MenuItem || item is C1MenuSeparator;
        }

        /// <summary>
        /// Containers are wired to this list, then bound to its style and brush properties so that
        /// later changes on the list reach every item.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // SetPanel runs first so the items panel picks up Orientation as soon as a container
            // exists.
            SetPanel();
            C1MenuItem containerForItem = element as C1MenuItem;
            if (containerForItem != null)
            {
                containerForItem.MenuList = this;
                base.PrepareContainerForItemOverride(element, item);
                containerForItem.MenuBehavior = new C1MenuItemBehavior.C1MenuItemNonFirstLevel(containerForItem);

                BindingEx.SetBinding(containerForItem, Control.ForegroundProperty, this, "Foreground", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.HighlightedBackgroundProperty, this, "HighlightedBackground", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.OpenedBackgroundProperty, this, "OpenedBackground", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.SubMenuMaxHeightProperty, this, "SubMenuMaxHeight", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.PopupStyleProperty, this, "PopupStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.SeparatorStyleProperty, this, "SeparatorStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.OpenIconTemplateProperty, this, "OpenIconTemplate", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.OpenIconStyleProperty, this, "OpenIconStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(containerForItem, C1MenuItem.MenuStyleProperty, this, "SubMenuStyle", BindingMode.Default, null, false);
                // Registers the container in its group as if it were moving from no group.
                containerForItem.UpdateGroupChecks(string.Empty, containerForItem.GroupName);
            }

            C1MenuSeparator containerForSeparator = item as C1MenuSeparator;
            if (containerForSeparator != null)
            {
                // Separators run across the list, so their orientation is the opposite of the
                // list's. A vertical list gets horizontal separators.
                containerForSeparator.SetBinding(C1MenuSeparator.OrientationProperty, new Binding() { Path = new PropertyPath("Orientation"), Source = this, Converter = DelegateConverter.Create((value, type, parameter, culture) => (Orientation)value == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical) });
                BindingEx.SetBinding(containerForSeparator, Control.BackgroundProperty, this, "Background", BindingMode.Default, null, true);
            }
        }

        /// <summary>
        /// The items panel is found as the visual parent of the first container, so it stays null
        /// until a container is generated. Only a StackPanel takes the orientation.
        /// </summary>
        private void SetPanel()
        {
            if (_itemsPanel == null && ItemContainerGenerator.ContainerFromIndex(0) != null)
            {
                _itemsPanel = VisualTreeHelper.GetParent(ItemContainerGenerator.ContainerFromIndex(0)) as Panel;
            }
            if (_itemsPanel != null && _itemsPanel is StackPanel)
            {
                _itemsPanel.SetValue(StackPanel.OrientationProperty, Orientation);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1MenuItem();
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            C1MenuItem menuItem = element as C1MenuItem;
            if (menuItem != null)
            {
                // In the designer the container is not removed from its group.
                if (!this.IsDesignTime())
                    menuItem.UpdateGroupChecks(menuItem.GroupName, string.Empty);
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            // A Reset carries no NewItems, so every current item is processed instead.
            IList newItems = e.Action != NotifyCollectionChangedAction.Reset ? e.NewItems : Items;
            if (newItems != null && !this.IsDesignTime())
            {
                foreach (object item in newItems)
                {
                    C1HierarchicalPresenter presenter = item as C1HierarchicalPresenter;
                    if (presenter != null)
                        presenter.InitializePresenter(this, this);
                    C1MenuItem menuItem = item as C1MenuItem;
                    if (menuItem != null)
                    {
                        // Passing the same name as old and new group removes one entry and adds it
                        // back. An item that was already registered stays listed once, and a new
                        // one is added.
                        MoveToGroupName(menuItem.GroupName, menuItem.GroupName, menuItem);
                        UpdateGroupChecks(menuItem);
                        // Items in nested submenus are registered in the same group dictionary, so
                        // a group can span menu levels.
                        foreach (C1MenuItem submenuItem in menuItem.ToList<C1MenuItem>())
                        {
                            MoveToGroupName(submenuItem.GroupName, submenuItem.GroupName, submenuItem);
                            UpdateGroupChecks(submenuItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moving, resizing or deactivating the window leaves popups detached from the menu, so
        /// they are closed when AutoClose is set.
        /// </summary>
        private void OnParentWindowLocationChanged(object sender, EventArgs e)
        {
            if (AutoClose)
            {
                CloseMenu();
            }
        }

        private void OnParentWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (AutoClose)
            {
                CloseMenu();
            }
        }

        private void OnParentWindowDeactivated(object sender, EventArgs e)
        {
            if (AutoClose)
            {
                CloseMenu();
            }
        }

        /// <summary>
        /// Hiding the list always closes its submenus, whatever AutoClose is set to.
        /// </summary>
        private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                CloseMenu();
            }
        }

        /// <summary>
        /// Negative delays are clamped to zero. For example, -100 is stored as 0.
        /// </summary>
        private void SetMenuOpenDelayValue(int value)
        {
            SetValue(MenuOpenDelayProperty, Math.Max(0, value));
        }

        /// <summary>
        /// A non-null _root means the handler is already attached, so repeated calls never
        /// subscribe twice. The preview event lets the root see a click before the clicked element
        /// handles it.
        /// </summary>
        internal virtual void ShowAutoCloseAreas()
        {
            if (AutoClose)
            {
                if (_root != null)
                {
                    return;
                }
                _root = this.C1GetRootVisual() as FrameworkElement;
                if (_root == null)
                {
                    return;
                }
                _root.PreviewMouseLeftButtonDown += HandleAutoClose;
            }
        }

        /// <summary>
        /// Detaches the click handler and clears _root so a later ShowAutoCloseAreas can attach
        /// again.
        /// </summary>
        internal void HideAutoCloseAreas()
        {
            if (_root == null)
            {
                return;
            }
            _root.PreviewMouseLeftButtonDown -= HandleAutoClose;
            _root = null;
        }

        /// <summary>
        /// Clicks inside this menu's own items, or inside any C1MenuScrollViewer, leave the menu
        /// open. Any other click raises AutoClosing, and cancelling that event keeps the menu open.
        /// </summary>
        private void HandleAutoClose(object sender, MouseEventArgs e)
        {
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            if (source != null)
            {
                C1MenuItem item = source.GetParents(true, false).OfType<C1MenuItem>().FirstOrDefault();
                if (item != null && item.Menu == this)
                {
                    return;
                }

                var scrollViewer = source.GetParents(true, false).OfType<C1MenuScrollViewer>().FirstOrDefault();
                if (scrollViewer != null)
                {
                    return;
                }
            }
            CancelEventArgs cae = new CancelEventArgs() { Cancel = false };
            OnAutoClosing(cae);
            if (!cae.Cancel)
            {
                CloseMenu();
                OnAutoClosed(new EventArgs());
            }
        }

        /// <summary>
        /// Occurs when the <see cref="C1MenuList"/> is about to auto close.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnAutoClosing(CancelEventArgs e)
        {
            if (AutoClosing != null)
            {
                AutoClosing(this, e);
            }
        }

        /// <summary>
        /// Occurs when the <see cref="C1MenuList"/> is auto closed.
        /// </summary>
        /// <param name="e">.</param>
        protected virtual void OnAutoClosed(EventArgs e)
        {
            if (AutoClosed != null)
            {
                AutoClosed(this, e);
            }
        }

        /// <summary>
        /// Keeps at most one item checked per group. Nothing happens when the item is unchecked or
        /// has a null or empty group name.
        /// </summary>
        internal void UpdateGroupChecks(C1MenuItem checkedItem)
        {
            if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
            {
                List<C1MenuItem> checkedList = null;
                if (_checkGRoups.TryGetValue(checkedItem.GroupName, out checkedList))
                {
                    foreach (C1MenuItem item in checkedList)
                    {
                        if (item.IsChecked && item != checkedItem)
                        {
                            item.IsChecked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty group names are never tracked, and a group is dropped from the dictionary
        /// once its last member leaves.
        /// </summary>
        internal void MoveToGroupName(string oldGroup, string newGroup, C1MenuItem item)
        {
            List<C1MenuItem> checkedList = null;
            if (!string.IsNullOrEmpty(oldGroup) && _checkGRoups.TryGetValue(oldGroup, out checkedList))
            {
                checkedList.Remove(item);
                if (checkedList.Count == 0)
                {
                    _checkGRoups.Remove(oldGroup);
                }
            }
            if (!string.IsNullOrEmpty(newGroup))
            {
                if (!_checkGRoups.ContainsKey(newGroup))
                {
                    _checkGRoups.Add(newGroup, new List<C1MenuItem>());
                }
                _checkGRoups[newGroup].Add(item);
            }
        }

        #region internal stuff

        bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        static C1MenuList()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MenuList),
                new FrameworkPropertyMetadata(typeof(C1MenuList)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuList"/> class.
        /// </summary>
        public C1MenuList()
        {
            Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(typeof(C1MenuList), this);

            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The flag is set before InitializeUI runs, and Dispose clears it.
            IsUIInitialized = true;

            InitializeUI();
        }

        #endregion

        #region IDisposable DependencyObject

        /// <summary>
        /// Gets a value indicating whether the object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// <para>Gets or sets the <see cref="T:System.ComponentModel.ISite" /> associated with the <see cref="T:System.ComponentModel.IComponent" />.</para>
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the component is disposed by a call to the <see cref="M:System.ComponentModel.IComponent.Dispose" />
        /// method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// Perform all object cleanup in this method, such as closing any database connections.
        /// </summary>
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }
            base.Dispose();

            // Theme is disposed and cleared after the base cleanup, then Disposed is raised last.
            Theme?.Dispose();
            Theme = null;
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region private initialization methods

        private void InitializeModel()
        {
            // The list is its own focus scope, and Tab visits it only once instead of stepping
            // through every item.
            FocusManager.SetIsFocusScope(this, true);
            this.IsTabStop = true;
            ItemContainerStyleSelector = new MenuListStyleSelector(this);
            KeyboardNavigation.SetTabNavigation(this, KeyboardNavigationMode.Once);
            PreviewKeyDown += (s, e) => OnPreviewKeyDown(new C1KeyEventArgs(e));
            KeyUp += (s, e) => OnKeyUp(new C1KeyEventArgs(e));
            IsVisibleChanged += OnVisibleChanged;
            LostFocus += OnLostFocus;
            GotFocus += OnGotFocus;
            InitializePresenter(this, null);
            // The timer is created only at runtime, so _lostFocusTimer stays null in the designer.
            if (!this.IsDesignTime())
            {
                _lostFocusTimer = new DispatcherTimer();
                // The 150 ms delay gives focus time to return to the list before the menu is
                // closed.
                _lostFocusTimer.Interval = new TimeSpan(0, 0, 0, 0, 150);
                _lostFocusTimer.Tick += timer_Tick;
            }
        }

        private void InitializeUI()
        {
            // A new template may bring a new items panel, so the cached one is dropped.
            _itemsPanel = null;
            _parentWindow = Window.GetWindow(this);
            if (_parentWindow != null)
            {
                // Window handlers are attached on Loaded and removed on Unloaded, so an unloaded
                // list does not react to its old window.
                Loaded += (a, c) =>
                {
                    _parentWindow.Deactivated += OnParentWindowDeactivated;
                    _parentWindow.SizeChanged += OnParentWindowSizeChanged;
                    _parentWindow.LocationChanged += OnParentWindowLocationChanged;
                };

                Unloaded += (a, c) =>
                {
                    _parentWindow.Deactivated -= OnParentWindowDeactivated;
                    _parentWindow.SizeChanged -= OnParentWindowSizeChanged;
                    _parentWindow.LocationChanged -= OnParentWindowLocationChanged;
                };
            }
        }
        #endregion private initialization methods

        #region public dependency properties

        /// <summary>
        /// Gets or sets menu open delay.
        /// </summary>
        public int MenuOpenDelay
        {
            get { return (int)GetValue(MenuOpenDelayProperty); }
            set { SetValue(MenuOpenDelayProperty, value); }
        }

        /// <summary>
        /// Gets or sets if menu should closed on focus lost.
        /// </summary>
        public bool AutoClose
        {
            get { return (bool)GetValue(AutoCloseProperty); }
            set { SetValue(AutoCloseProperty, value); }
        }

        /// <summary>
        /// Gets or sets if menus should be aligned bottom when there is not enough space to display them.
        /// </summary>
        public bool DetectBoundaries
        {
            get { return (bool)GetValue(DetectBoundariesProperty); }
            set { SetValue(DetectBoundariesProperty, value); }
        }

        /// <summary>
        /// Gets or sets orientation of the menu items.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        private void OnOrientationChanged()
        {
            SetPanel();
        }

        /// <summary>
        /// Gets or sets a max height of submenu.
        /// </summary>
        public double SubMenuMaxHeight
        {
            get { return (double)GetValue(SubMenuMaxHeightProperty); }
            set { SetValue(SubMenuMaxHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets submenu alignment property value.
        /// </summary>
        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets item style property value.
        /// </summary>
        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets separator item style property value.
        /// </summary>
        public Style SeparatorStyle
        {
            get { return (Style)GetValue(SeparatorStyleProperty); }
            set { SetValue(SeparatorStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style being used for the <see cref="C1MenuItem"/> submenu.
        /// An easy way of defining this style is to override it in Blend and use the "ItemsPresenter.Popup" style.
        /// </summary>
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style being used for the <see cref="C1MenuItem"/> submenu.
        /// An easy way of defining this style is to override it in Blend and use the "MenuList" style.
        /// </summary>
        public Style SubMenuStyle
        {
            get { return (Style)GetValue(SubMenuStyleProperty); }
            set { SetValue(SubMenuStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style which draws an icon for submenu.
        /// </summary>
        public C1IconTemplate OpenIconTemplate
        {
            get { return (C1IconTemplate)GetValue(OpenIconTemplateProperty); }
            set { SetValue(OpenIconTemplateProperty, value); }
        }

        /// <summary>
        /// The style of icon that will be applied to item icons.
        /// </summary>
        public Style OpenIconStyle
        {
            get { return (Style)GetValue(OpenIconStyleProperty); }
            set { SetValue(OpenIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style being used for the <see cref="C1MenuItem"/> submenu open icon when the submenu is open.
        /// An easy way of defining this style is to override it in Blend and use the "OpenIcon" trigger.
        /// </summary>
        public Style IsSubMenuOpenedStyle
        {
            get { return (Style)GetValue(IsSubMenuOpenedStyleProperty); }
            set { SetValue(IsSubMenuOpenedStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets highlighted background color for submenu items.
        /// </summary>
        public Brush HighlightedBackground
        {
            get { return (Brush)GetValue(HighlightedBackgroundProperty); }
            set { SetValue(HighlightedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets background of submenu item which has opened submenu.
        /// </summary>
        public Brush OpenedBackground
        {
            get { return (Brush)GetValue(OpenedBackgroundProperty); }
            set { SetValue(OpenedBackgroundProperty, value); }
        }

        #endregion public dependency properties

        #region public properties

        /// <summary>
        /// Gets parent menu item of menu list.
        /// </summary>
        public C1MenuItem ParentMenuItem { get; internal set; }

        /// <summary>
        /// Gets submenu level
        /// </summary>
        public int Level
        {
            get
            {
                // The root list is level 0. A submenu is one deeper than its parent item.
                var result = ParentMenuItem == null ? 0 : ParentMenuItem.Level + 1;
                return result;
            }
        }

        /// <summary>
        /// Setting a different item, or null, unhighlights the previous one.
        /// </summary>
        internal C1MenuItem HighlightedItem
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

        /// <summary>
        /// True when any top-level item has its submenu open.
        /// </summary>
        internal bool IsSubmenuOpen
        {
            get
            {
                foreach (object item in MenuItems)
                {
                    if ((item as C1MenuItem).IsSubmenuOpen)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a new list on every call with only the C1MenuItem containers. Separators and
        /// items that have no generated container are skipped. Because it is a copy, iterating it
        /// is not affected by changes to Items.
        /// </summary>
        internal IList MenuItems
        {
            get
            {
                IList list = new List<object>();
                foreach (object item in Items)
                {
                    C1MenuItem container = GetContainer(item) as C1MenuItem;
                    if (container != null)
                    {
                        list.Add(container);
                    }
                }
                return list;
            }
        }
        #endregion public properties

        /// <summary>
        /// Picks SeparatorStyle for separator containers and ItemStyle for every other container.
        /// </summary>
        internal class MenuListStyleSelector : C1StyleSelector
        {
            C1MenuList MenuList { get; set; }

            public MenuListStyleSelector(C1MenuList menuList)
            {
                this.MenuList = menuList;
            }

            public override Style SelectStyle(object item, DependencyObject container)
            {
                if (container is C1MenuSeparator)
                {
                    return MenuList.SeparatorStyle;
                }
                else
                {
                    return MenuList.ItemStyle;
                }
            }
        }
    }
}
