/*
 * Implements a menu control whose first-level items are C1MenuItem containers generated from
 * Items, and opens or closes submenus through each item's OnSubmenuOpening and OnSubmenuClosing
 * calls. Key events go through C1Menu_KeyDown and C1Menu_KeyUp into OnKeyDown and OnKeyUp, which
 * ask the highlighted item for the next item, open that item's ancestor chain and then highlight
 * it. HighlightedItem is shared state: assigning a new item clears the old one's highlight, and
 * the focus handlers save and restore it through _lastFocus. When AutoClose is set, a popup
 * covering the root visual holds four transparent canvases around the menu, and their
 * pointer-press handler raises AutoClosing, then closes the menu and raises AutoClosed unless the
 * close is cancelled. Items that share a GroupName are tracked in a dictionary, so checking one of
 * them unchecks the others.
 */
using C1.Xaml.Wijmo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
namespace C1.Xaml
{
    /// <summary>
    /// Represents a menu that consists of <see cref="C1MenuItem"/> instances.
    /// </summary>
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    public partial class C1Menu : C1HierarchicalPresenter
    {
        #region fields

        /// <summary>
        /// The one item currently highlighted at any level; the HighlightedItem setter clears the
        /// previous item's IsHighlighted when a different value is assigned.
        /// </summary>
        private C1MenuItem _highlightedItem;

        /// <summary>
        /// Highlighted item saved when the menu loses focus, so OnGotFocus can restore it instead
        /// of highlighting the first item; it is reset to null when AutoClose closes the menu on
        /// focus loss.
        /// </summary>
        private C1MenuItem _lastFocus;
        /// <summary>
        /// Panel that hosts the generated first-level containers, found lazily by SetPanel as the
        /// visual parent of container 0.
        /// </summary>
        private Panel _itemsPanel;
        /// <summary>
        /// Window whose Closed and SizeChanged events close the menu when AutoClose is set;
        /// C1Menu_Loaded subscribes to both.
        /// </summary>
        private Window _parentWindow;

        /// <summary>
        /// Four transparent canvases laid out inside _mainArea, which is as large as the root
        /// visual; together they cover everything except the menu's own rectangle.
        /// </summary>
        private Canvas _leftArea;
        private Canvas _rightArea;
        private Canvas _topArea;
        private Canvas _bottomArea;
        private Canvas _mainArea;

        /// <summary>
        /// Popup holding _mainArea; it is created on the first ShowAutoCloseAreas call and reused
        /// after that.
        /// </summary>
        private Popup _autoClosePopup;

        /// <summary>
        /// Last root and menu sizes seen by C1Menu_LayoutUpdated; the auto-close areas are
        /// recomputed only when one of these four values changes, because LayoutUpdated is raised
        /// often.
        /// </summary>
        private double _prevRootWidth = 0;
        private double _prevRootHeight = 0;
        private double _prevMenuWidth = 0;
        private double _prevMenuHeight = 0;

        /// <summary>
        /// Maps a check-group name to its member items; MoveToGroupName keeps the membership and
        /// drops a key once its list is empty, and UpdateGroupChecks reads it to uncheck siblings.
        /// </summary>
        private Dictionary<string, List<C1MenuItem>> _checkGRoups;
        #endregion

        // --------------------------------------------------------------------
        #region dependency properties

        /// <summary>
        /// Identifies the <see cref="MenuOpenDelay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuOpenDelayProperty =
            DependencyProperty.Register("MenuOpenDelay", typeof(int), typeof(C1Menu), new PropertyMetadata(600));

        /// <summary>
        /// Identifies the <see cref="AutoClose"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCloseProperty =
            DependencyProperty.Register("AutoClose", typeof(bool), typeof(C1Menu), new PropertyMetadata(false, OnAutoClosePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="DetectBoundaries"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DetectBoundariesProperty =
            DependencyProperty.Register("DetectBoundaries", typeof(bool), typeof(C1Menu), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="Orientation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1Menu), new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SubMenuMaxHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubMenuMaxHeightProperty =
            DependencyProperty.Register("SubMenuMaxHeight", typeof(double), typeof(C1Menu), new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Identifies the <see cref="SeparatorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeparatorStyleProperty =
            DependencyProperty.Register("SeparatorStyle", typeof(Style), typeof(C1Menu), null);

        /// <summary>
        /// Identifies the <see cref="FirstLevelStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstLevelStyleProperty =
            DependencyProperty.Register("FirstLevelStyle", typeof(Style), typeof(C1Menu), null);

        /// <summary>
        /// Identifies the <see cref="NonFirstLevelStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty NonFirstLevelStyleProperty =
            DependencyProperty.Register("NonFirstLevelStyle", typeof(Style), typeof(C1Menu), null);

        /// <summary>
        /// Backs IsFocused; the change callback moves the control between the Focused and Unfocused
        /// visual states with transitions.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1Menu), new PropertyMetadata(false, new PropertyChangedCallback(OnIsFocusedPropertyChanged)));

        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1Menu), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1Menu), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Brush that PrepareContainerForItemOverride binds onto each first-level item's
        /// HighlightedBackground.
        /// </summary>
        public static readonly DependencyProperty HighlightedBackgroundProperty =
            DependencyProperty.Register("HighlightedBackground", typeof(Brush), typeof(C1Menu), null);

        /// <summary>
        /// When a receiver object is in the opened state (either by user interaction or programmatic modification), the OpenedBackground property supplies the XAML authoring capability to paint the content area of the receiver.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty =
         DependencyProperty.Register("OpenedBackground", typeof(Brush), typeof(C1Menu), null);

        /// <summary>
        /// Picks the visual state from IsFocused. The property callback calls it with transitions,
        /// and OnApplyTemplate calls it without them so the initial state appears at once.
        /// </summary>
        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }
        #endregion

        // --------------------------------------------------------------------
        #region private

        /// <summary>
        /// Gets the currently selected/highlighted item.
        /// </summary>
        internal C1MenuItem HighlightedItem
        {
            get { return _highlightedItem; }
            // Only the previous item is changed here; the new value's own IsHighlighted is left as
            // it is. Assigning null clears the old highlight and leaves no highlighted item.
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
        /// True when any first-level item reports an open submenu; HideAutoCloseAreas uses it to
        /// keep the popup while a submenu is still shown.
        /// </summary>
        internal bool IsSubmenuOpen
        {
            get
            {
                foreach (C1MenuItem item in MenuItems)
                {
                    if (item.IsSubmenuOpen)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the list of direct <see cref="C1MenuItem"/> children of the menu.
        /// </summary>
        internal IList MenuItems
        {
            // Builds a new list on every access by mapping each entry of Items to its container.
            // Entries whose container is not a C1MenuItem, such as separators, are skipped, so
            // indexes here can differ from indexes in Items.
            get
            {
                IList items = new List<object>();
                foreach (object dataItem in this.Items)
                {
                    C1MenuItem menuItem = GetContainer(dataItem) as C1MenuItem;
                    if (menuItem != null)
                    {
                        items.Add(menuItem);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Pushes IsEnabled to Items entries that are themselves C1MenuItem instances. The test is
        /// made on the item, not on its container, so containers generated for plain data objects
        /// are not reached by this loop.
        /// </summary>
        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            foreach (var item in Items)
            {
                var menuItem = item as C1MenuItem;
                if (menuItem != null)
                {
                    menuItem.SetIsEnableFromMenu(IsEnabled);
                }
            }
        }

        /// <summary>
        /// Negative delays are clamped to 0, so setting -100 through MenuOpenDelay stores 0.
        /// Calling SetValue on the property directly bypasses this clamp.
        /// </summary>
        private void SetMenuOpenDelayValue(int value)
        {
            SetValue(MenuOpenDelayProperty, Math.Max(0, value));
        }

        /// <summary>
        /// With AutoClose set, resizing the window closes every open submenu and clears the
        /// highlight.
        /// </summary>
        private void ParentWindow_SizeChanged(object sender, WindowSizeChangedEventArgs e)
        {
            if (this.AutoClose)
            {
                this.CloseMenu();
            }
        }

        private void ParentWindow_Closed(object sender, CoreWindowEventArgs e)
        {
            if (this.AutoClose)
            {
                this.CloseMenu();
            }
        }
        #endregion

        // --------------------------------------------------------------------
        #region public

        /// <summary>
        /// Occurs when a menu item has been selected.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;

        /// <summary>
        /// Occurs before a menu item's submenu is opened.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemOpening;

        /// <summary>
        /// Occurs after a menu item's submenu has been opened.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemOpened;

        /// <summary>
        /// Occurs before a menu item's submenu is closed.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> ItemClosing;

        /// <summary>
        /// Occurs after a menu item's submenu has been closed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClosed;

        /// <summary>
        /// Occurs before a menu item has been checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemChecked;

        /// <summary>
        /// Occurs before a menu item has been unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemUnchecked;

        /// <summary>
        /// Occurs when an menu is closing.
        /// </summary>
        public event EventHandler<CancelEventArgs> AutoClosing;

        /// <summary>
        /// Occurs after a menu has been closed.
        /// </summary>
        public event EventHandler<EventArgs> AutoClosed;

        /// <summary>
        /// Each On* raiser invokes its event with the menu as sender and does nothing when there
        /// are no subscribers; being protected internal virtual, they can be called from the
        /// assembly and overridden by subclasses.
        /// </summary>
        protected internal virtual void OnItemClick(SourcedEventArgs e)
        {
            if (ItemClick != null)
            {
                ItemClick(this, e);
            }
        }

        protected internal virtual void OnItemOpening(CancelSourceEventArgs e)
        {
            if (ItemOpening != null)
            {
                ItemOpening(this, e);
            }
        }

        protected internal virtual void OnItemOpened(SourcedEventArgs e)
        {
            if (ItemOpened != null)
            {
                ItemOpened(this, e);
            }
        }

        protected internal virtual void OnItemClosing(CancelSourceEventArgs e)
        {
            if (ItemClosing != null)
            {
                ItemClosing(this, e);
            }
        }

        protected internal virtual void OnItemClosed(SourcedEventArgs e)
        {
            if (ItemClosed != null)
            {
                ItemClosed(this, e);
            }
        }

        protected internal virtual void OnItemChecked(SourcedEventArgs e)
        {
            if (ItemChecked != null)
            {
                ItemChecked(this, e);
            }
        }

        protected internal virtual void OnItemUnchecked(SourcedEventArgs e)
        {
            if (ItemUnchecked != null)
            {
                ItemUnchecked(this, e);
            }
        }

        /// <summary>
        /// Enter is handled on key-up by simulating a tap on the highlighted item with null sender
        /// and arguments; OnKeyDown skips Enter so the key is not handled twice.
        /// </summary>
        internal virtual void OnKeyUp(C1KeyEventArgs e)
        {
            // invoke item click
            if (HighlightedItem != null && e.Key == VirtualKey.Enter)
            {
                HighlightedItem.OnPointerTapped(null, null);
            }
        }

        internal virtual void OnKeyDown(C1KeyEventArgs e)
        {
            // Escape closes all first-level submenus, clears the highlight and returns before any
            // navigation logic.
            if (e.Key == VirtualKey.Escape)
            {
                CloseMenu();
                return;
            }

            // handle key press logic
            if (HighlightedItem != null && e.Key != VirtualKey.Enter)
            {
                // HandleKey on the current item decides which item is highlighted next for the
                // pressed key.
                C1MenuItem nextHighlither = HighlightedItem.HandleKey(e.Key);

                // When navigation moved up to the current item's parent, for example Left from
                // inside a submenu, that parent's submenu is closed so the child level disappears.
                if (HighlightedItem.ParentItem == nextHighlither)
                {
                    nextHighlither.OnSubmenuClosing(new CancelSourceEventArgs() { Source = nextHighlither, Cancel = false });
                }

                // Opens every closed ancestor of the target first, so the item is on screen before
                // it is highlighted.
                EnsureVisible(nextHighlither);
                nextHighlither.IsHighlighted = true;

                // Only navigation keys are marked handled; other keys still bubble on even though
                // HandleKey saw them.
                if (e.Key == VirtualKey.Left || e.Key == VirtualKey.Right
                    || e.Key == VirtualKey.Up || e.Key == VirtualKey.Down
                    || e.Key == VirtualKey.Home || e.Key == VirtualKey.End)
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
        /// Recurses to the outermost closed ancestor before opening anything, so submenus open from
        /// the outside in. Example: C inside B inside first-level A, all closed: OpenHierarchy(C)
        /// calls OpenHierarchy(B), which calls OpenHierarchy(A); A is first-level, so that call
        /// stops, B's call then opens A, and C's call then opens B. The walk also stops at an
        /// ancestor whose submenu is already open.
        /// </summary>
        private void OpenHierarchy(C1MenuItem menuItem)
        {
            if (!menuItem.IsFirstLevel && menuItem.ParentItem != null && !menuItem.ParentItem.IsSubmenuOpen)
            {
                OpenHierarchy(menuItem.ParentItem);
                menuItem.ParentItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = menuItem.ParentItem, Cancel = false });
            }
        }

        internal virtual void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Reacts only when the menu itself received focus, not when focus landed on an element
            // inside it.
            if (e != null && e.OriginalSource != this)
            {
                return;
            }

            // Restores the highlight only when nothing is highlighted yet: the item saved by
            // OnLostFocus if there is one, otherwise the first menu item.
            if (this.MenuItems.Count > 0 && HighlightedItem == null)
            {
                if (_lastFocus == null)
                {
                    ((C1MenuItem)this.MenuItems[0]).IsHighlighted = true;
                }
                else
                {
                    _lastFocus.IsHighlighted = true;
                }
            }
        }

        internal virtual void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // As in OnGotFocus, focus changes on inner elements are ignored.
            if (e != null && e.OriginalSource != this)
            {
                return;
            }

            // Focus has already moved at this point, so the focused element is the new target, or
            // null when none can be found.
            FrameworkElement target = FocusManager.GetFocusedElement() as FrameworkElement;
            if (AutoClose)
            {
                // With AutoClose set, the menu closes when focus went to nothing or to an element
                // outside the menu and its submenu popups.
                if (target == null || !BelongsToMenu(target))
                {
                    CloseMenu();
                    _lastFocus = null;
                    return;
                }
            }

            // Otherwise the current highlight is saved so that focusing the menu again restores
            // it.
            _lastFocus = HighlightedItem;
        }

        /// <summary>
        /// True when the target is the menu itself, one of its visual descendants, or an element
        /// whose nearest C1MenuItem ancestor reports this menu as its Menu; false for null.
        /// </summary>
        internal bool BelongsToMenu(FrameworkElement target)
        {
            bool belongsToMenu = false;
            if (target != null)
            {
                if (target == this)
                {
                    belongsToMenu = true;
                }
                else
                {
                    IList<FrameworkElement> parents = GetAllParents(target);
                    if (parents.Contains(this))
                    {
                        belongsToMenu = true;
                    }
                    else
                    {
                        // Submenu content can sit in a popup whose ancestor chain does not reach
                        // the menu, so the nearest C1MenuItem on the chain is asked which menu it
                        // belongs to.
                        C1MenuItem tempItem = parents.FirstOrDefault(fe => typeof(C1MenuItem).IsAssignableFrom(fe.GetType())) as C1MenuItem;
                        if (tempItem != null && tempItem.Menu == this)
                        {
                            belongsToMenu = true;
                        }
                    }
                }
            }

            return belongsToMenu;
        }

        /// <summary>
        /// Returns the ancestors of elem, nearest first and without elem itself, walking until no
        /// parent is found; an empty list comes back for null.
        /// </summary>
        private IList<FrameworkElement> GetAllParents(FrameworkElement elem)
        {
            var list = new List<FrameworkElement>();

            if (elem == null)
            {
                return list;
            }

            FrameworkElement el = elem;
            bool refFalse = false;
            while (!refFalse)
            {
                FrameworkElement test = VisualTreeHelper.GetParent(el) as FrameworkElement;
                // can be popped up
                test = test ?? el.Parent as Popup;
                if (test != null)
                {
                    el = test;
                    list.Add(el);
                }
                refFalse = test == null;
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
        /// Asks each first-level item to close its submenu with uncancelled arguments, then removes
        /// the highlight. Close, Escape, window events, focus loss and auto-close presses all end
        /// up here.
        /// </summary>
        internal virtual void CloseMenu()
        {
            foreach (C1MenuItem item in this.MenuItems)
            {
                item.OnSubmenuClosing(new CancelSourceEventArgs() { Source = item, Cancel = false });
            }

            if (HighlightedItem != null)
            {
                HighlightedItem.IsHighlighted = false;
                HighlightedItem = null;
            }
        }

        private void OnOrientationChanged(Orientation oldValue)
        {
            // Reapplies Orientation to the items panel; if the panel is not known yet,
            // PrepareContainerForItemOverride applies it later through SetPanel.
            this.SetPanel();
        }

        /// <summary>
        /// Called when the <see cref="AutoClose"/> property changes.
        /// </summary>
        /// <param name="oldValue">The old value of the property.</param>
        protected virtual void OnAutoCloseChanged(bool oldValue)
        {
        }
        #endregion public

        // --------------------------------------------------------------------
        #region overrides
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // C1MenuItem and C1Separator items serve as their own containers; any other data item
            // gets a new C1MenuItem from GetContainerForItemOverride.
            return item is C1MenuItem || item is C1Separator;
        }

        /// <summary>
        /// The selector's choice is computed first, but a non-null ItemTemplate is then assigned
        /// over it. With a selector alone the selector's template is used, and with neither the
        /// result is null.
        /// </summary>
        private DataTemplate GetItemDataTemplate(C1MenuItem menuItem, object dataItem)
        {
            DataTemplate dataTemplate = null;
            if (this.ItemTemplateSelector != null)
            {
                dataTemplate = this.ItemTemplateSelector.SelectTemplate(dataItem, menuItem);
            }

            if (this.ItemTemplate != null)
            {
                dataTemplate = this.ItemTemplate;
            }
            return dataTemplate;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // Called for every container so orientation is applied as soon as the items panel can
            // be found.
            SetPanel();

            var menuItem = element as C1MenuItem;
            if (menuItem != null)
            {
                base.PrepareContainerForItemOverride(element, item);

                // Containers created here are first-level items; FirstLevelStyle is applied only
                // when the item has no style of its own.
                menuItem.IsFirstLevel = true;
                if (menuItem.Style == null && FirstLevelStyle != null)
                {
                    menuItem.Style = FirstLevelStyle;
                }

                // Gives the item the behavior object for first-level items; HandleKey and the
                // submenu logic live in item code.
                menuItem.MenuBehavior = new C1MenuItemFirstLevel(menuItem);

                // Font settings are bound one-way from the menu, so changing the menu's font
                // updates every first-level item.
                menuItem.SetBinding<C1Menu>(Control.FontFamilyProperty, this, m => m.FontFamily);
                menuItem.SetBinding<C1Menu>(Control.FontSizeProperty, this, m => m.FontSize);
                menuItem.SetBinding<C1Menu>(Control.FontStretchProperty, this, m => m.FontStretch);
                menuItem.SetBinding<C1Menu>(Control.FontStyleProperty, this, m => m.FontStyle);
                menuItem.SetBinding<C1Menu>(Control.FontWeightProperty, this, m => m.FontWeight);

                menuItem.SetBinding<C1Menu>(Control.BackgroundProperty, this, m => m.Background);
                menuItem.SetBinding<C1Menu>(Control.ForegroundProperty, this, m => m.Foreground);

                // The header brushes follow the menu's Background and Foreground as well as the
                // item's own brushes.
                menuItem.SetBinding<C1Menu>(C1MenuItem.HeaderBackgroundProperty, this, m => m.Background);
                menuItem.SetBinding<C1Menu>(C1MenuItem.HeaderForegroundProperty, this, m => m.Foreground);

                menuItem.SetBinding<C1Menu>(Control.BorderBrushProperty, this, m => m.BorderBrush);
                menuItem.SetBinding<C1Menu>(UIElement.OpacityProperty, this, m => m.Opacity);

                menuItem.SetBinding<C1Menu>(C1MenuItem.HighlightedBackgroundProperty, this, m => m.HighlightedBackground);
                menuItem.SetBinding<C1Menu>(C1MenuItem.OpenedBackgroundProperty, this, m => m.OpenedBackground);

                // Binds the submenu height limit so every first-level item's SubMenuMaxHeight
                // follows the menu value.
                menuItem.SetBinding<C1Menu>(C1MenuItem.SubMenuMaxHeightProperty, this, m => m.SubMenuMaxHeight);

                // Called with an empty old group and the item's GroupName, the reverse of the call
                // in ClearContainerForItemOverride, so preparing and clearing a container add and
                // remove its group membership in pairs.
                menuItem.UpdateGroupChecks(string.Empty, menuItem.GroupName);
            }

            // This tests the item, not the element; a separator is its own container, so both are
            // the same object.
            var separator = item as C1Separator;
            if (separator != null)
            {
                // The separator's orientation is bound to the menu's Orientation, and its style is
                // set from SeparatorStyle, even to null.
                separator.SetBinding(C1Separator.OrientationProperty, new Binding().From<C1Menu>(this, x => x.Orientation));
                separator.Style = SeparatorStyle;
                separator.SetBinding<C1Menu>(Control.BackgroundProperty, this, m => m.Background);
            }
        }

        private void SetPanel()
        {
            // The panel is looked up only once, and only after the first container exists.
            if (_itemsPanel == null && ItemContainerGenerator.ContainerFromIndex(0) != null)
            {
                _itemsPanel = VisualTreeHelper.GetParent(ItemContainerGenerator.ContainerFromIndex(0)) as Panel;
            }

            // Only a StackPanel receives the orientation; any other panel type is left as it is.
            if (_itemsPanel != null && _itemsPanel is StackPanel)
            {
                _itemsPanel.SetValue(StackPanel.OrientationProperty, Orientation);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Data items that are not menu items or separators are wrapped in a new C1MenuItem.
            return new C1MenuItem();
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            var menuItem = element as C1MenuItem;

            // Group bookkeeping is skipped in design mode; otherwise the item leaves its group by
            // moving to the empty name.
            if (menuItem != null && !PlatformIndependent.IsInDesignMode(this))
            {
                menuItem.UpdateGroupChecks(menuItem.GroupName, string.Empty);
            }
        }
        #endregion

        // --------------------------------------------------------------------
        #region auto close functionality

        internal virtual void ShowAutoCloseAreas()
        {
            // Steps run in order: create the popup once, size the four areas, attach them, then
            // open the popup. Nothing happens when AutoClose is off.
            if (AutoClose)
            {
                if (_autoClosePopup == null)
                {
                    CreateAutoCloseAreas();
                }

                UpdateAutoCloseAreas();
                AttachAutoCloseAreas();

                _autoClosePopup.IsOpen = true;
            }
        }

        internal void HideAutoCloseAreas()
        {
            // The popup stays open while any first-level submenu is still open.
            if (_autoClosePopup != null && !IsSubmenuOpen)
            {
                DetachAutoCloseAreas();
                _autoClosePopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Builds the popup tree once. The transparent, non-null backgrounds make the canvases
        /// hit-testable so pointer presses on the empty areas are received.
        /// </summary>
        private void CreateAutoCloseAreas()
        {
            _mainArea = new Canvas();

            this._leftArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
            this._rightArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
            this._topArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
            this._bottomArea = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };

            _mainArea.Children.Add(_leftArea);
            _mainArea.Children.Add(_rightArea);
            _mainArea.Children.Add(_topArea);
            _mainArea.Children.Add(_bottomArea);

            _autoClosePopup = new Popup();
            _autoClosePopup.IsOpen = true;

            _autoClosePopup.Child = _mainArea;
        }

        internal virtual void UpdateAutoCloseAreas()
        {
            // Nothing is resized until the menu is in the visual tree, because the transform to
            // the root needs it there.
            if (PlatformIndependent.IsInVisualTree(this))
            {
                var root = UIElementEx.C1GetRootVisual(this) as FrameworkElement;
                // Menu rectangle expressed in root-visual coordinates; bottomRight is topLeft plus
                // the menu's actual size.
                var topLeft = this.TransformToVisual(UIElementEx.C1GetRootVisual(this)).Transform(new Point(0, 0));
                var bottomRight = new Point(topLeft.X + this.ActualWidth, topLeft.Y + this.ActualHeight);

                // main area
                _mainArea.Height = root.ActualHeight;
                _mainArea.Width = root.ActualWidth;

                // left area
                topLeft.X = topLeft.X < 0 ? 0 : topLeft.X;
                topLeft.X = topLeft.X > root.ActualWidth ? root.ActualWidth : topLeft.X;

                topLeft.Y = topLeft.Y < 0 ? 0 : topLeft.Y;
                topLeft.Y = topLeft.Y > root.ActualHeight ? root.ActualHeight : topLeft.Y;

                bottomRight.X = bottomRight.X < 0 ? 0 : bottomRight.X;
                bottomRight.X = bottomRight.X > root.ActualWidth ? root.ActualWidth : bottomRight.X;

                bottomRight.Y = bottomRight.Y < 0 ? 0 : bottomRight.Y;
                bottomRight.Y = bottomRight.Y > root.ActualHeight ? root.ActualHeight : bottomRight.Y;

                // Example with an 800x600 root and a 300x40 menu at (100,50): bottomRight is
                // (400,90); the left area is 100x600 at x 0, the right area 400x600 at x 400, the
                // top area 300x50 at x 100, and the bottom area 300x510 at (100,90).
                _leftArea.Height = root.ActualHeight;
                _leftArea.Width = topLeft.X;

                // right area
                _rightArea.Height = root.ActualHeight;
                _rightArea.Width = root.ActualWidth - bottomRight.X;
                _rightArea.SetValue(Canvas.LeftProperty, bottomRight.X);

                // top area
                _topArea.Height = topLeft.Y;
                _topArea.Width = bottomRight.X - topLeft.X;
                _topArea.SetValue(Canvas.LeftProperty, topLeft.X);

                // bottom area
                _bottomArea.Height = root.ActualHeight - bottomRight.Y;
                _bottomArea.Width = bottomRight.X - topLeft.X;
                _bottomArea.SetValue(Canvas.LeftProperty, topLeft.X);
                _bottomArea.SetValue(Canvas.TopProperty, bottomRight.Y);
            }
        }

        /// <summary>
        /// Raises AutoClosing with Cancel false; if no handler cancels, the areas are detached, the
        /// menu is closed and AutoClosed is raised.
        /// </summary>
        private void AutoCloseArea_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            CancelEventArgs cArgs = new CancelEventArgs() { Cancel = false };
            OnAutoClosing(cArgs);
            if (!cArgs.Cancel)
            {
                DetachAutoCloseAreas();
                CloseMenu();
                OnAutoClosed(new EventArgs());
            }
        }

        protected virtual void OnAutoClosing(CancelEventArgs e)
        {
            if (AutoClosing != null)
            {
                AutoClosing(this, e);
            }
        }

        protected virtual void OnAutoClosed(EventArgs e)
        {
            if (AutoClosed != null)
            {
                AutoClosed(this, e);
            }
        }
        #endregion

        // --------------------------------------------------------------------
        #region private

        private void C1Menu_LayoutUpdated(object sender, object e)
        {
            // Runs the recomputation only when the root or menu size differs from the values
            // cached last time, then stores the new sizes.
            var root = UIElementEx.C1GetRootVisual(this) as FrameworkElement;
            if (_prevRootHeight != root.ActualHeight
                || _prevRootWidth != root.ActualWidth
                || _prevMenuWidth != ActualWidth
                || _prevMenuHeight != ActualHeight)
            {
                _prevRootHeight = root.ActualHeight;
                _prevRootWidth = root.ActualWidth;
                _prevMenuWidth = ActualWidth;
                _prevMenuHeight = ActualHeight;

                UpdateAutoCloseAreas();
            }
        }

        /// <summary>
        /// Acts only when the item has a group name and is now checked; every other checked member
        /// of that group is unchecked. Example: Small and Large in group size with Small checked;
        /// checking Large sets Small to false. The item != checkedItem test keeps the caller
        /// checked.
        /// </summary>
        internal void UpdateGroupChecks(C1MenuItem checkedItem)
        {
            if (!string.IsNullOrEmpty(checkedItem.GroupName) && checkedItem.IsChecked)
            {
                List<C1MenuItem> items = null;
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

        /// <summary>
        /// Removes the item from its old group, deleting the group once it is empty, then adds it
        /// to the new group, creating the list on first use. An empty or null name on either side
        /// skips that half.
        /// </summary>
        internal void MoveToGroupName(string oldGroup, string newGroup, C1MenuItem item)
        {
            List<C1MenuItem> items;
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
                    _checkGRoups.Add(newGroup, new List<C1MenuItem>());
                }
                _checkGRoups[newGroup].Add(item);
            }
        }
        #endregion

        // --------------------------------------------------------------------
        #region object model

        /// <summary>
        /// Gets or sets the time, in milliseconds, to wait before opening the sub-menus
        /// when the user mouse overs the menu items.
        /// </summary>
        public int MenuOpenDelay
        {
            get
            {
                return (int)GetValue(MenuOpenDelayProperty);
            }
            // Goes through SetMenuOpenDelayValue so negative values are clamped to 0.
            set { SetMenuOpenDelayValue(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the menu should close
        /// when the user clicks outside the menu, user scrolls the parent
        /// element, parent window size changes or the parent window closes.
        /// </summary>
        public bool AutoClose
        {
            get
            {
                return (bool)GetValue(AutoCloseProperty);
            }
            set
            {
                SetValue(AutoCloseProperty, value);
            }
        }

        private static void OnAutoClosePropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1Menu;
            var oldValue = (bool)e.OldValue;
            // Forwards the old value to the virtual hook so subclasses can react; the new value is
            // read from the property.
            source.OnAutoCloseChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the expandables in the menu
        /// should keep their layout within the parent visual boundaries.
        /// </summary>
        public bool DetectBoundaries
        {
            get
            {
                return (bool)GetValue(DetectBoundariesProperty);
            }
            set
            {
                SetValue(DetectBoundariesProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the orientation of the menu. The value defines whether
        /// the top level items are aligned horizontally, or vertically.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        private static void OnOrientationPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var source = d as C1Menu;
            var oldValue = (Orientation)e.OldValue;
            // Forwards to OnOrientationChanged, which reapplies orientation to the items panel.
            source.OnOrientationChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the maximum height of a submenu.
        /// </summary>
        public double SubMenuMaxHeight
        {
            get
            {
                return (double)GetValue(SubMenuMaxHeightProperty);
            }
            set
            {
                SetValue(SubMenuMaxHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style of the separator.
        /// </summary>
        public Style SeparatorStyle
        {
            get
            {
                return (Style)GetValue(SeparatorStyleProperty);
            }
            set
            {
                SetValue(SeparatorStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style for C1MenuItem controls in the first level.
        /// </summary>
        public Style FirstLevelStyle
        {
            get
            {
                return (Style)GetValue(FirstLevelStyleProperty);
            }
            set
            {
                SetValue(FirstLevelStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style for C1MenuItem controls that are not in the first level.
        /// </summary>
        public Style NonFirstLevelStyle
        {
            get
            {
                return (Style)GetValue(NonFirstLevelStyleProperty);
            }
            set
            {
                SetValue(NonFirstLevelStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="C1Menu"/> object has focus.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return (bool)GetValue(IsFocusedProperty);
            }
            internal set
            {
                SetValue(IsFocusedProperty, value);
            }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            ((d as C1Menu)).ChangeVisualStateFocus(true);
        }

        public Visibility FocusCuesVisibility
        {
            get
            {
                return (Visibility)GetValue(FocusCuesVisibilityProperty);
            }
            set
            {
                SetValue(FocusCuesVisibilityProperty, value);
            }
        }

        public Visibility DisabledCuesVisibility
        {
            get
            {
                return (Visibility)GetValue(DisabledCuesVisibilityProperty);
            }
            set
            {
                SetValue(DisabledCuesVisibilityProperty, value);
            }
        }

        public Brush HighlightedBackground
        {
            get
            {
                return (Brush)GetValue(HighlightedBackgroundProperty);
            }
            set
            {
                SetValue(HighlightedBackgroundProperty, value);
            }
        }

        /// <summary>
        /// When a receiver object is in the opened state (either by user interaction or programmatic modification), the OpenedBackground property supplies the XAML authoring capability to paint the content area of the receiver.
        /// </summary>
        public Brush OpenedBackground
        {
            get
            {
                return (Brush)GetValue(OpenedBackgroundProperty);
            }
            set
            {
                SetValue(OpenedBackgroundProperty, value);
            }
        }

        #endregion object model

        //virtue of these handlers we make sure that IsFocused property will be correctly synced with actual focus state in managed code.
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // This handler and C1Control_GotFocus keep IsFocused in step with the control's actual
            // focus, which drives the Focused and Unfocused visual states.
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        protected override void OnApplyTemplate()
        {
            // Runs the pre-template hook before the base template is applied.
            OnBeforeApplyTemplate();
            string errMsg = string.Empty;
            base.OnApplyTemplate();
            if (!string.IsNullOrEmpty(errMsg))
            {
                if (this.Template == null)
                {
                    // the failure was because the control template is assigned null.
                    // this is absolutely OK for us.
                    return;
                }
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1Menu.\nDetails: {0}", errMsg));
                }
            }
            else
            {
                // Puts the new template into the state matching IsFocused without animation.
                ChangeVisualStateFocus(false);
            }
        }

        private void C1Menu_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // IsMouseOver follows the pointer entering and leaving the menu.
            IsMouseOver = true;
        }

        private void C1Menu_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            IsMouseOver = false;
        }

        private void C1Menu_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Wraps the platform key arguments so OnKeyDown can set Handled through
            // C1KeyEventArgs.
            OnKeyDown(new C1KeyEventArgs(e));
        }

        private void C1Menu_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            OnKeyUp(new C1KeyEventArgs(e));
        }

        private void C1Menu_Loaded(object sender, RoutedEventArgs e)
        {
            // Window events are subscribed on Loaded; their handlers close the menu only while
            // AutoClose is set.
            _parentWindow.Closed += ParentWindow_Closed;
            _parentWindow.SizeChanged += ParentWindow_SizeChanged;
        }
    }
}
