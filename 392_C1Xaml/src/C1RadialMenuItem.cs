using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
    [TemplatePart(Name = C1RadialMenuItem.IconPresenterElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = C1RadialMenuItem.HeaderPresenterElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = C1RadialMenuItem.HeaderPanelElementName, Type = typeof(Grid))]
    [TemplatePart(Name = C1RadialMenuItem.ExpandButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = C1RadialMenuItem.CheckElementElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = C1RadialMenuItem.EnterStoryboardElementName, Type = typeof(Storyboard))]
    [TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Highlighted", GroupName = "HighlightedStates")]
    [TemplateVisualState(Name = "NonHighlighted", GroupName = "HighlightedStates")]
    public partial class C1RadialMenuItem : ItemsControl
    {
        #region Fields

        /// <summary>
        /// Cached nearest ItemsControl ancestor. It is filled on first read of ParentItem, or set
        /// directly by the parent's OnItemsChanged and by MenuItems for synthesized color items.
        /// </summary>
        private ItemsControl _parent;
        /// <summary>
        /// Cached owning menu. It is filled on first read of Menu, or assigned for items that are
        /// never placed in the tree (synthesized color items and selected children that lack one).
        /// The pointer handlers read this field directly.
        /// </summary>
        private C1RadialMenu _menu;
        /// <summary>
        /// Cached result of the SelectedItem getter. OnSelectedIndexChanged clears it so that the
        /// next read looks the child up again.
        /// </summary>
        private C1RadialMenuItem _selectedItem;
        /// <summary>
        /// Gates the IsPointerOverChanged event. While it is false, the visual state still updates,
        /// but subscribers are not told about the change.
        /// </summary>
        private bool _throwIsPointerOverChanged = true;

        /// <summary>
        /// Set to true at the start of OnApplyTemplate and back to false when the template has
        /// errors. While it is false, GroupName changes are not moved inside the menu, and
        /// highlighting does not set Menu.HighlightedItem.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// True only after every part verification passed. OnAfterApplyTemplate relies on it to
        /// know that _elementHeaderPanel, the one required part, is not null.
        /// </summary>
        internal bool _templateLoadedProperly;
        
        /// <summary>
        /// Template part that displays the icon, either this item's own or the selected child's.
        /// Every use checks it for null because the part is optional.
        /// </summary>
        internal ContentControl _elementIconPresenter;
        internal const string IconPresenterElementName = "IconPresenter";

        internal ContentControl _elementHeaderPresenter;
        internal const string HeaderPresenterElementName = "HeaderPresenter";

        internal Grid _elementHeaderPanel;
        internal const string HeaderPanelElementName = "HeaderPanel";

        internal Button _elementExpandButton;
        internal const string ExpandButtonElementName = "ExpandButton";

        internal FrameworkElement _elementCheckElement;
        internal const string CheckElementElementName = "CheckElement";

        /// <summary>
        /// Filled from the template by name first. OnAfterApplyTemplate then replaces it with the
        /// HeaderPanel resource of the same key when that resource exists.
        /// </summary>
        internal Storyboard _elementEnterStoryboard;
        internal const string EnterStoryboardElementName = "EnterStoryboard";
        #endregion Fields

        #region Public Properties

        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register(
                "Angle",
                typeof(double),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(default(double))
            );

        /// <summary>
        /// Default thickness of 25 for the expand area. The template reads this value; this class
        /// never does.
        /// </summary>
        public static readonly DependencyProperty ExpandAreaThicknessProperty =
            DependencyProperty.Register(
                "ExpandAreaThickness",
                typeof(double),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(25d)
            );

        public static readonly DependencyProperty CenterPointProperty =
            DependencyProperty.Register(
                "CenterPoint",
                typeof(Point),
                typeof(C1RadialMenuItem),
                null
            );

        public static readonly DependencyProperty OuterArcProperty =
            DependencyProperty.Register(
                "OuterArc",
                typeof(ArcSegmentDef),
                typeof(C1RadialMenuItem),
                null
            );

        public static readonly DependencyProperty ExpandArcProperty =
            DependencyProperty.Register(
                "ExpandArc",
                typeof(ArcSegmentDef),
                typeof(C1RadialMenuItem),
                null
            );

        public static readonly DependencyProperty CheckArcProperty =
            DependencyProperty.Register(
                "CheckArc",
                typeof(ArcSegmentDef),
                typeof(C1RadialMenuItem),
                null
            );

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(null, OnCommandPropertyChanged)
            );

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(
                "CommandParameter",
                typeof(object),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(null, OnCommandParameterPropertyChanged)
            );

        /// <summary>
        /// Lets menu code force the PointerOver visual state without a real pointer. Any change
        /// re-runs ChangeVisualStateCommon, so setting it back to false returns the item to Normal
        /// unless the pointer really is over it.
        /// </summary>
        internal static readonly DependencyProperty ForcePointerOverProperty =
            DependencyProperty.Register(
                "ForcePointerOver",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(false, new PropertyChangedCallback(OnForcePointerOverPropertyChanged)));

        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register(
                "GroupName",
                typeof(string),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(null, new PropertyChangedCallback(OnGroupNamePropertyChanged)));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(object),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(null, new PropertyChangedCallback(OnHeaderPropertyChanged)));

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(
                "HeaderTemplate",
                typeof(DataTemplate),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(null, new PropertyChangedCallback(OnHeaderTemplatePropertyChanged)));

        public static readonly DependencyProperty AccentBrushProperty =
            DependencyProperty.Register(
                "AccentBrush",
                typeof(Brush),
                typeof(C1RadialMenuItem),
                null);

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(
                "Icon",
                typeof(object),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(null, OnIconPropertyChanged));

        public static readonly DependencyProperty IconStyleProperty =
            DependencyProperty.Register(
                "IconStyle",
                typeof(Style),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(null, OnIconStylePropertyChanged));

        public static readonly DependencyProperty IsCheckableProperty =
            DependencyProperty.Register(
                "IsCheckable",
                typeof(bool),
                typeof(C1RadialMenuItem),
                null);

        /// <summary>
        /// Changes run OnIsCheckedChanged, which refreshes the check mark, lets the menu reconcile
        /// the item's group, and raises Checked or Unchecked.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(
                "IsChecked",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(false,
                    OnIsCheckedPropertyChanged));

        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register(
                "IsHighlighted",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(false,
                    OnIsHighlightedPropertyChanged));

        public static readonly DependencyProperty IsPointerOverProperty =
            DependencyProperty.Register(
                "IsPointerOver",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(false, OnIsPointerOverPropertyChanged));

        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register(
                "TextAlignment",
                typeof(TextAlignment),
                typeof(C1RadialMenuItem),
                null);

        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register(
                "TextWrapping",
                typeof(TextWrapping),
                typeof(C1RadialMenuItem),
                null);

        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.Register(
                "ToolTip",
                typeof(object),
                typeof(C1RadialMenuItem),
                null);

        /// <summary>
        /// When false, SelectedItem always returns null, so the header, icon, check mark, tooltip
        /// and click target come from this item itself.
        /// </summary>
        public static readonly DependencyProperty ShowSelectedItemProperty =
            DependencyProperty.Register(
                "ShowSelectedItem",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(false));

        /// <summary>
        /// Flags that choose which parts of the selected child are mirrored. The default, All, is
        /// tested against the Header and Icon flags in OnHeaderChanged and OnIconChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedItemOptionsProperty =
            DependencyProperty.Register(
                "SelectedItemOptions",
                typeof(SelectedItemOptions),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(SelectedItemOptions.All, OnSelectedItemOptionsPropertyChanged));

        /// <summary>
        /// Defaults to 0, so an item with ShowSelectedItem on and at least one child mirrors its
        /// first entry in MenuItems until something else is chosen. A value of -1 or one past the
        /// end yields no selected item.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(
                "SelectedIndex",
                typeof(int),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(0, OnSelectedIndexPropertyChanged));

        /// <summary>
        /// Read on the parent. When true, a click on a selectable child makes the parent's
        /// SelectedIndex equal to that child's Index.
        /// </summary>
        public static readonly DependencyProperty AutoSelectProperty =
            DependencyProperty.Register(
                "AutoSelect",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true. When false, clicking this item leaves the parent's SelectedIndex
        /// unchanged even if the parent has AutoSelect.
        /// </summary>
        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register(
                "IsSelectable",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(true));

        /// <summary>
        /// The default of -1 is kept as-is; this class never reads the value.
        /// </summary>
        public static readonly DependencyProperty SectorCountProperty =
            DependencyProperty.Register(
                "SectorCount",
                typeof(int),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(-1));

        public static readonly DependencyProperty DisplayIndexProperty =
            DependencyProperty.Register(
                "DisplayIndex",
                typeof(int),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(-1));

        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register(
                "ItemContainerStyle",
                typeof(Style),
                typeof(C1RadialMenuItem),
                null);

        /// <summary>
        /// Only leaf items collapse the menu on click. An item that has children ignores this flag
        /// in OnClick.
        /// </summary>
        public static readonly DependencyProperty CollapseOnClickProperty =
            DependencyProperty.Register(
                "CollapseOnClick",
                typeof(bool),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(false));

        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register(
                "FocusCuesVisibility",
                typeof(Visibility),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register(
                "DisabledCuesVisibility",
                typeof(Visibility),
                typeof(C1RadialMenuItem),
                new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register(
                "HeaderBackground",
                typeof(Brush),
                typeof(C1RadialMenuItem),
                null);

        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register(
                "HeaderForeground",
                typeof(Brush),
                typeof(C1RadialMenuItem),
                null);

        #region View State

        /// <summary>
        /// Changes the visual state for the current tree node item.
        /// </summary>
        /// <param name="useTransitions">Value indicating whether transitions should be used.</param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Starts from IsEnabled. An item with children may narrow that to its Command's
            // CanExecute or to the selected child's IsEnabled, because its header stands in for
            // that command or that child.
            var isEnabled = IsEnabled;
            if (HasItems)
            {
                // A disabled item stays disabled whatever its command or selected child say; only
                // an enabled item can be narrowed further.
                if (isEnabled)
                {
                    // A Command takes precedence over the selected child. For example, an enabled
                    // parent whose Command.CanExecute returns false shows Disabled even if its
                    // selected child is enabled.
                    if (Command != null)
                        isEnabled = Command.CanExecute(CommandParameter);
                    else
                        if (ShowSelectedItem && SelectedItem != null)
                            isEnabled = SelectedItem.IsEnabled;
                }
                // Only items with children toggle hit testing here. Leaf items get it from
                // RefreshCommandIsEnableProperty, so a disabled header cannot be pressed.
                if (_elementHeaderPanel != null)
                    _elementHeaderPanel.IsHitTestVisible = isEnabled;

            }
            if (isEnabled)
            {
                // ForcePointerOver shows the hover state even when the real pointer is elsewhere.
                if (IsPointerOver || ForcePointerOver)
                    VisualStateHelper.GoToState(this, "PointerOver", useTransitions);
                else
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }
            else
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
        }

        private void OnIsPointerOverChanged(bool oldValue)
        {
            ChangeVisualStateCommon(true);
        }

        private void OnForcePointerOverChanged(bool oldValue)
        {
            ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Changes the highlighted visual state for the current tree node item.
        /// </summary>
        /// <param name="useTransitions">When true, the control uses transitions to sync UI State with the visual states.</param>
        protected void ChangeVisualStateHighlighted(bool useTransitions)
        {
            if (IsHighlighted)
                VisualStateHelper.GoToState(this, "Highlighted", useTransitions);
            else
                VisualStateHelper.GoToState(this, "NonHighlighted", useTransitions);
        }
        #endregion View State

        /// <summary>
        /// Occurs when a <see cref="C1.Xaml.C1RadialMenuItem"/> has been clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// Performs additional actions when the item is clicked.
        /// </summary>
        /// <param name="e">Provides information about Click event.</param>
        protected virtual void OnClick(SourcedEventArgs e)
        {
            // Subscribers run first, then the menu-level notification, then the command, and the
            // collapse happens last, so handlers still see an expanded menu.
            if (Click != null)
                Click(this, e);
            Menu.OnItemClick(e);

            // CanExecute is checked again right before Execute. This means a command that became
            // unavailable since the visual state was set is not run.
            if (Command != null && IsEnabled && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);

            // A null or empty Items collection counts as a leaf.
            if (CollapseOnClick && (Items == null || Items.Count == 0))
                Menu.Collapse();
        }

        /// <summary>
        /// Returns a value indicating whether the <see cref="C1RadialMenuItem.Click"/> event is being handled.
        /// </summary>
        protected bool IsClickSubscribed
        {
            get { return Click != null; }
        }

        /// <summary>
        /// Occurs when a <see cref="C1RadialMenuItem"/> has been checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Checked;

        /// <summary>
        /// Performs additional actions when IsChecked property changes to true.
        /// </summary>
        /// <param name="e">Provides information about IsChecked event.</param>
        protected virtual void OnChecked(SourcedEventArgs e)
        {
            if (Checked != null)
                Checked(this, e);
            if (Menu != null)
                Menu.OnItemChecked(e);
        }

        /// <summary>
        /// Occurs when a <see cref="C1RadialMenuItem"/> has been unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Unchecked;

        /// <summary>
        /// Performs additional actions when IsChecked property changes to false.
        /// </summary>
        /// <param name="e">Provides information about IsChecked event.</param>
        protected virtual void OnUnchecked(SourcedEventArgs e)
        {
            if (Unchecked != null)
                Unchecked(this, e);
            if (Menu != null)
                Menu.OnItemUnchecked(e);
        }

        /// <summary>
        /// Gets the index of the radial menu item relative to its container.
        /// </summary>
        public virtual int Index
        {
            get
            {
                // The index comes from the menu's current item presenter rather than from
                // ParentItem. If that presenter is missing the getter returns 0. If this item is
                // not a container of that presenter, ItemContainerGenerator.IndexFromContainer
                // yields -1.
                var presenter = Menu._elementCurrentItemPresenter;
                if (presenter != null)
                    return presenter.ItemContainerGenerator.IndexFromContainer(this);
                return 0;
            }
        }
        
        /// <summary>
        /// Gets a value indicating whether this item contains a <see cref="C1RadialMenuItem"/>.
        /// </summary>
        public bool HasItems
        {
            get { return Items.Count > 0; }
        }

        /// <summary>
        /// Gets a value indicating whether this item contains some content.
        /// </summary>
        public virtual bool HasContent
        {
            // Items with nothing to show count as empty sectors. HandlePointerReleased ignores
            // them and UpdateIsHighlighted never highlights them.
            get { return HasItems || Header != null || Icon != null || DataContext != null; }
        }
        internal C1RadialMenuItemBehavior MenuBehavior { get; set; }

        /// <summary>
        /// Gets the parent item this item belongs to.
        /// </summary>
        public ItemsControl ParentItem
        {
            get
            {
                // The lookup runs again on every read while no ancestor has been found, because a
                // null result is not cached.
                if (_parent == null)
                    _parent = VTreeHelper.GetParentOfType(this, typeof(ItemsControl)) as ItemsControl;
                return _parent;
            }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Gets the <see cref="C1RadialMenu"/> this item belongs to, or null if this item is not part of one.
        /// </summary>
        public C1RadialMenu Menu
        {
            get
            {
                // Same lazy lookup as ParentItem, but it stops at the nearest C1RadialMenu
                // ancestor instead of any ItemsControl.
                if (_menu == null)
                    _menu =  VTreeHelper.GetParentOfType(this, typeof(C1RadialMenu)) as C1RadialMenu;
                return _menu;
            }
            internal set { _menu = value; }
        }

        internal IList<C1RadialMenuItem> MenuItems
        {
            get
            {
                // A new list is built on every read. Its positions are what SelectedIndex refers
                // to, so they can differ from positions in Items when some entries produce no
                // container.
                var result = new List<C1RadialMenuItem>();
                foreach (var item in Items)
                {
                    // The normal case: a generated or explicit C1RadialMenuItem container for the
                    // entry.
                    var c = C1RadialMenuExtensions.GetContainer(this, item) as C1RadialMenuItem;
                    if (c != null)
                        result.Add(c);
                    else
                    {
                        // Color items with no generated container synthesize a detached
                        // C1RadialColorItem per entry. Any other item without a container is
                        // skipped, so MenuItems.Count can be smaller than Items.Count.
                        if (this is C1RadialColorItem)
                        {
                            // The synthesized item is never in the visual tree, so Menu and
                            // ParentItem are assigned by hand; a tree walk from it would find
                            // nothing.
                            var i = new C1RadialColorItem();
                            i.Menu = Menu;
                            i.ParentItem = this;
                            // A Brush entry sets Brush and a Color entry sets Color. An entry of
                            // any other type still yields an item, with neither set.
                            if (item is Brush)
                                i.Brush = item as Brush;
                            else
                                if (item is Color)
                                    i.Color = (Color)item;
                            result.Add(i);
                        }
                    }
                }
                return result;
            }
        }

        internal virtual object ToolTipInternal
        {
            get
            {
                // Resolution order: selected child, then own ToolTip, then the header's text, then
                // DataContext. For example, with no ToolTip and Header "Bold" the result is
                // "Bold".
                object tt = null;
                // This recurses, so a chain of items that each show a selected child reports the
                // deepest child's tooltip.
                if (SelectedItem != null)
                    tt = SelectedItem.ToolTipInternal;
                tt = tt ?? ToolTip;
                // A TextBlock header contributes its Text. Any other FrameworkElement header is
                // skipped, so a Button header falls through to DataContext; a non-element header
                // such as a string is used as-is.
                if (tt == null && Header != null)
                {
                    if (Header is TextBlock)
                        tt = ((TextBlock)Header).Text;
                    else
                        if (!(Header is FrameworkElement))
                            tt = Header;
                }
                return tt ?? DataContext;
            }
        }

        protected C1RadialMenuItem SelectedItem
        {
            get
            {
                // The lookup runs only while nothing is cached, ShowSelectedItem is on and the
                // index is in range. For example, SelectedIndex 2 with three MenuItems gives the
                // third item, and SelectedIndex 3 gives null.
                if (_selectedItem == null && ShowSelectedItem && 
                    SelectedIndex >= 0 && SelectedIndex < MenuItems.Count)
                {
                    // MenuItems is read a second time here. For synthesized color items this
                    // creates a new instance, and the cache keeps that instance.
                    _selectedItem = MenuItems[SelectedIndex];
                    // A selected child that is not in the visual tree could not find the menu
                    // itself, so it borrows this item's menu.
                    if (_selectedItem.Menu == null)
                        _selectedItem.Menu = Menu;
                }
                return _selectedItem;
            }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialMenuItem"/> class.
        /// </summary>
        public C1RadialMenuItem()
        {
            // Makes the control look up its default style under this type's key, which is the
            // style that supplies the template and its named parts.
            this.DefaultStyleKey = typeof(C1RadialMenuItem);
            SetCustomDefaultValues();
        }
        /// <summary>
        /// Runs before the new template's parts are fetched. It empties the old presenters so that
        /// header and icon objects they host are released before new presenters try to host them.
        /// </summary>
        private void OnBeforeApplyTemplate()
        {
            Cleanup();
        }

        #endregion Constructors

        #region Template Parts

        /// <summary>
        /// Template part initialization method.
        /// </summary>
        private void InitializeHeaderPanelPart()
        {
        }

        private void InitializeHeaderPresenterPart()
        {
        }

        private void InitializeIconPresenterPart()
        {
        }

        /// <summary>
        /// The lambdas are attached to whichever button the current template provides; a new
        /// template brings a new button with its own handlers.
        /// </summary>
        private void InitializeExpandButtonPart()
        {
            // A tap on the expand button opens this item's submenu and is marked handled, so it is
            // not treated as a click on the item.
            _elementExpandButton.Tapped += (s, e) =>
            {
                Menu.OpenSubmenu(this);
                e.Handled = true;
            };
            // Dragging onto the expand button with the pointer in contact (touch, pen or a pressed
            // mouse) opens the submenu without a tap. Highlighting is refreshed first, so the item
            // shows as pointed-at but not highlighted.
            _elementExpandButton.PointerEntered += (s, e) =>
            {
                UpdateIsHighlighted();
                if (!e.Handled && e.GetCurrentPoint(this).IsInContact)
                {
                    Menu.OpenSubmenu(this);
                    e.Handled = true;
                }
            };
            // Leaving the button re-evaluates highlighting, since the item body may still be under
            // the pointer.
            _elementExpandButton.PointerExited += (s, e) => UpdateIsHighlighted();
        }

        /// <summary>
        /// Chooses the item whose header is displayed: the selected child when it has a header and
        /// SelectedItemOptions includes Header, otherwise this item. Calling Cleanup on that child
        /// makes it drop its own presenter's content, because one element instance can sit in only
        /// one place in the visual tree.
        /// </summary>
        protected virtual void OnHeaderChanged(object oldValue)
        {
            if (_elementHeaderPresenter != null)
            {
                var tn = this;
                if (SelectedItem != null &&
                    SelectedItem.Header != null &&
                    (SelectedItemOptions & SelectedItemOptions.Header) != 0)
                {
                    tn = SelectedItem;
                    SelectedItem.Cleanup();
                }
                // A parent ItemTemplate means the item was generated from data. The template is
                // applied to Header, or to DataContext when Header is null, so a bound data object
                // renders through the parent's template.
                if (tn.ParentItem != null && tn.ParentItem.ItemTemplate != null)
                {
                    _elementHeaderPresenter.ContentTemplate = tn.ParentItem.ItemTemplate;
                    _elementHeaderPresenter.Content = tn.Header ?? tn.DataContext;
                }
                else
                {
                    // The child's own HeaderTemplate wins. This item's template is the fallback,
                    // so a mirrored child without one is drawn with the parent's template.
                    _elementHeaderPresenter.ContentTemplate = tn.HeaderTemplate ?? HeaderTemplate;
                    _elementHeaderPresenter.Content = tn.Header;
                }
            }
        }

        /// <summary>
        /// The header is rebuilt on this item and also on a parent that currently mirrors this
        /// item, because the parent's presenter uses this item's HeaderTemplate.
        /// </summary>
        private void OnHeaderTemplateChanged(DataTemplate oldValue)
        {
            OnHeaderChanged(null);
            var p = ParentItem as C1RadialMenuItem;
            if (p != null && p.SelectedItem == this)
                p.OnHeaderChanged(null);
        }


        /// <summary>
        /// Same selection rule as OnHeaderChanged, gated by the Icon flag instead. The selected
        /// child is emptied first so that its icon element can move into this presenter.
        /// </summary>
        private void OnIconChanged(object oldValue)
        {
            if (_elementIconPresenter != null)
            {
                var tn = this;
                if (SelectedItem != null &&
                    SelectedItem.Icon != null &&
                    (SelectedItemOptions & SelectedItemOptions.Icon) != 0)
                {
                    tn = SelectedItem;
                    SelectedItem.Cleanup();
                }
                // The child's IconStyle wins and this item's is the fallback. Assigning null
                // clears any earlier style.
                _elementIconPresenter.Style = (tn.IconStyle ?? IconStyle); 
                _elementIconPresenter.Content = tn.Icon;
            }
        }

        /// <summary>
        /// Like OnHeaderTemplateChanged, it refreshes a parent that mirrors this item, since that
        /// parent styles its icon with this item's IconStyle.
        /// </summary>
        private void OnIconStyleChanged(Style oldValue)
        {
            OnIconChanged(null);
            var p = ParentItem as C1RadialMenuItem;
            if (p != null && p.SelectedItem == this)
                p.OnIconChanged(null);
        }
        #endregion Template Parts

        /// <summary>
        /// Pushes the current property values into the freshly fetched parts, because
        /// property-changed callbacks that ran before the template existed found no parts to
        /// update.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            if (_templateLoadedProperly)
            {
                #region Initialization
                // The header panel is required, so it is not null here; the storyboard is looked
                // up among its resources under the same key as the template part.
                if (_elementHeaderPanel.Resources.Contains(EnterStoryboardElementName))
                    _elementEnterStoryboard = _elementHeaderPanel.Resources[EnterStoryboardElementName] as Storyboard;

                // Re-announces an existing highlight to the menu, since _isLoaded was false when
                // IsHighlighted might have been set.
                OnIsHighlightedChanged(false);

                OnIconChanged(null);
                OnHeaderChanged(null);
                
                // No transitions on the first state after templating, so the item does not animate
                // into its initial look.
                ChangeVisualStateCommon(false);
                UpdateCheckSign();
                #endregion Initialization
            }
        }

        /// <summary>
        /// Only content is cleared; templates and styles stay. OnHeaderChanged and OnIconChanged
        /// call it on a selected child before borrowing its header or icon.
        /// </summary>
        internal void Cleanup()
        {
            if (_elementIconPresenter != null)
                _elementIconPresenter.Content = null;
            if (_elementHeaderPresenter != null)
                _elementHeaderPresenter.Content = null;
        }

        internal void AnimateEnter()
        {
            // The enter animation plays only when the template provided a storyboard and the item
            // is in the visual tree.
            if (_elementEnterStoryboard != null && PlatformIndependent.IsInVisualTree(this))
                _elementEnterStoryboard.Begin();
        }

        #region Properties Changed Handlers

        /// <summary>
        /// The cache must be cleared before the refresh calls, because each of them reads
        /// SelectedItem and would otherwise keep showing the previously selected child.
        /// </summary>
        protected virtual void OnSelectedIndexChanged(int oldValue)
        {           
            _selectedItem = null;
            OnIconChanged(null);
            OnHeaderChanged(null);
            ChangeVisualStateCommon(true);
            UpdateCheckSign();
        }

        /// <summary>
        /// Re-applies the options by rebuilding both presenters; the arguments passed are not used
        /// by those handlers.
        /// </summary>
        private void OnSelectedItemOptionsChanged(SelectedItemOptions oldValue)
        {
            OnIconChanged(Icon);
            OnHeaderChanged(Header);
        }

        /// <summary>
        /// The check mark is refreshed before Checked or Unchecked is raised, so handlers see the
        /// updated visual.
        /// </summary>
        private void OnIsCheckedChanged(bool oldValue)
        {
            UpdateCheckSign();
            // Lets the menu reconcile other items that share this item's GroupName.
            if (Menu != null)
                Menu.UpdateGroupChecks(this);
            if (IsChecked)
                OnChecked(new SourcedEventArgs{Source = this});
            else
                OnUnchecked(new SourcedEventArgs{Source = this});
        }

        /// <summary>
        /// Hides the mark first and shows it only when the source item is both checkable and
        /// checked. For a parent mirroring a checked, checkable child the mark is visible even if
        /// the parent is unchecked.
        /// </summary>
        private void UpdateCheckSign()
        {
            if (_elementCheckElement != null)
            {
                _elementCheckElement.Visibility = Visibility.Collapsed;

                var i = this;
                if (HasItems && SelectedItem != null)
                    i = SelectedItem;
                if (i.IsCheckable && i.IsChecked)
                    _elementCheckElement.Visibility = Visibility.Visible;
            }            
        }

        /// <summary>
        /// Before the template is applied the change is not passed to the menu; the new GroupName
        /// is simply stored.
        /// </summary>
        private void OnGroupNameChanged(string oldGroup)
        {
            if (_isLoaded)
                UpdateGroupChecks(oldGroup, GroupName);
        }

        /// <summary>
        /// Moves this item's registration in the menu from the old group name to the new one, then
        /// reconciles checks within the new group. It expects Menu to be set.
        /// </summary>
        internal void UpdateGroupChecks(string oldGroup, string newGroup)
        {
            Menu.MoveToGroupName(oldGroup, newGroup, this);
            Menu.UpdateGroupChecks(this);
        }

        /// <summary>
        /// Only turning highlighting on updates the menu. Turning it off leaves
        /// Menu.HighlightedItem pointing at this item until another item claims it.
        /// </summary>
        private void OnIsHighlightedChanged(bool oldValue)
        {
            if (_isLoaded)
                if (IsHighlighted)
                    Menu.HighlightedItem = this;
        }

        /// <summary>
        /// Being over the expand button counts as being over the item. The item body is highlighted
        /// only when the pointer is over the item but not over that button. For example, a pointer
        /// on the expand button gives IsPointerOver true and IsHighlighted false, while the menu
        /// still records this item as HighlightedItem.
        /// </summary>
        private void UpdateIsHighlighted()
        {
            if (_elementExpandButton != null && _elementExpandButton.IsPointerOver)
                IsPointerOver = true;
            // Empty sectors never become highlighted or the menu's highlighted item.
            if (HasContent)
            {
                if (IsPointerOver)
                    Menu.HighlightedItem = this;
                IsHighlighted = IsPointerOver &&
                    (_elementExpandButton == null || !_elementExpandButton.IsPointerOver);
            }
        }
        #endregion Properties Changed Handlers

        #region Event Handlers

        /// <summary>
        /// Direct C1RadialMenuItem children are told their parent before the base class runs. Data
        /// items that get generated containers are not touched here and find their parent through
        /// the visual tree.
        /// </summary>
        protected override void OnItemsChanged(object e)
        {
            foreach (var item in Items)
                if (item is C1RadialMenuItem)
                    ((C1RadialMenuItem)item).ParentItem = this;
            base.OnItemsChanged(e);
        }
        
        /// <summary>
        /// A mouse that enters with the left button held is treated as pressed, so releasing over
        /// this item after a drag counts as a click in HandlePointerReleased.
        /// </summary>
        protected override void OnPointerEntered(PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse &&
                e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            {
                _menu.isLeftMouseButtonDown = true;
            }
            IsPointerOver = true;

            base.OnPointerEntered(e);

            // Without a behavior, highlighting is not updated on enter; only IsPointerOver and the
            // visual state change.
            if (MenuBehavior == null)
                return;
            MenuBehavior.OnPointerEntered(this, e);

            UpdateIsHighlighted();
        }

        /// <summary>
        /// Leaving clears the menu-wide pressed flag, so a mouse release elsewhere is not taken as
        /// a click unless that item sees the button still down on entry.
        /// </summary>
        protected override void OnPointerExited(PointerRoutedEventArgs e)
        {
            _menu.isLeftMouseButtonDown = false;
            IsPointerOver = false;

            base.OnPointerExited(e);
            if (MenuBehavior == null)
                return;

            MenuBehavior.OnPointerExited(this, e);

            UpdateIsHighlighted();
        }

        /// <summary>
        /// Right taps are marked handled after the base call, so they stop at this item and do not
        /// bubble to its ancestors.
        /// </summary>
        protected override void OnRightTapped(RightTappedRoutedEventArgs e)
        {
            base.OnRightTapped(e);
            e.Handled = true;
        }

        /// <summary>
        /// The release is processed before the base class, so by the time base handling runs the
        /// click has happened and the event may already be marked handled.
        /// </summary>
        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            HandlePointerReleased(e);
            base.OnPointerReleased(e);
        }

        /// <summary>
        /// Records a left mouse press in the menu. HandlePointerReleased requires this flag for
        /// mouse releases, so a right-button release is ignored.
        /// </summary>
        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse &&
                e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            {
                _menu.isLeftMouseButtonDown = true;
            }
            base.OnPointerPressed(e);
        }

        /// <summary>
        /// The release is turned into a click on a target item, which is the selected child when
        /// there is one. A null argument means keyboard activation through HandleKey, which skips
        /// the mouse-press check.
        /// </summary>
        private void HandlePointerReleased(PointerRoutedEventArgs e)
        {
            // An empty sector ignores the release, and so does a mouse release without a recorded
            // left press.
            if (!HasContent || (e != null && e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse && !_menu.isLeftMouseButtonDown))
                return;
            _menu.isLeftMouseButtonDown = false;
            // The click target follows the mirrored child. For example, a parent showing its
            // second child toggles and clicks that child, not itself.
            var t = this;
            if (HasItems && SelectedItem != null)
                t = SelectedItem;

            if (t.IsCheckable)
            {
                // Flipping IsChecked fires the target's own OnIsCheckedChanged, which already
                // updates the target's mark and raises Checked or Unchecked.
                t.IsChecked = !t.IsChecked;
                Menu.UpdateGroupChecks(t);
                // This refreshes this item's mark as well, which matters when the toggled target
                // is the selected child that this item mirrors.
                UpdateCheckSign();
            }

            // The behavior is called with the resolved target. A null MenuBehavior is not checked
            // here.
            MenuBehavior.OnPointerReleased(t, e);
            // Focus returns to the menu so that keyboard handling continues after a pointer click.
            Menu.Focus();
            if (e != null)
                e.Handled = true;
            var args = new SourcedEventArgs();
            args.Source = t;

            // Selection uses this item's position within its parent, so it happens before Click is
            // raised and handlers see the new SelectedIndex.
            HandleSelection();

            t.OnClick(args);
        }

        /// <summary>
        /// With AutoSelect on the parent and IsSelectable on this item, the parent's SelectedIndex
        /// becomes this item's Index. That triggers the parent's OnSelectedIndexChanged, which
        /// mirrors this item.
        /// </summary>
        private void HandleSelection()
        {
            var p = ParentItem as C1RadialMenuItem;
            if (p != null && IsSelectable && p.AutoSelect)
                p.SelectedIndex = Index;
        }

        /// <summary>
        /// Enter acts on this item and returns null; every other key is passed to MenuBehavior and
        /// its result is returned unchanged.
        /// </summary>
        internal C1RadialMenuItem HandleKey(VirtualKey e)
        {
            if (e == VirtualKey.Enter)
            {
                // Enter opens the submenu when the pointer rests on the expand button. Otherwise
                // it queues a keyboard click through C1BeginInvoke, so the click runs after the
                // current key handling finishes.
                if (_elementExpandButton != null && _elementExpandButton.IsPointerOver)
                    Menu.OpenSubmenu(this);
                else
                    PlatformIndependent.C1BeginInvoke(this, () => HandlePointerReleased(null));
                return null;
            }
            return MenuBehavior.HandleKey(e);
        }

        /// <summary>
        /// The handler moves from the old command to the new one, so the old command can no longer
        /// refresh this item. The state is then refreshed once, because the new command's
        /// CanExecute may differ.
        /// </summary>
        private void OnCommandChanged(ICommand oldValue)
        {
            if (oldValue != null)
                oldValue.CanExecuteChanged -= RefreshCommandCanExecute;

            if (Command != null)
                Command.CanExecuteChanged += RefreshCommandCanExecute;

            // Also runs when the command is cleared to null; RefreshCommandIsEnableProperty then
            // treats the item as enabled.
            RefreshCommandCanExecute(this, EventArgs.Empty);
        }

        private void OnCommandParameterChanged(object oldValue)
        {
            RefreshCommandCanExecute(this, EventArgs.Empty);
        }

        /// <summary>
        /// Leaf items map CanExecute straight to hit testing and visual state. Items with children
        /// go through ChangeVisualStateCommon, which combines the command with their selected
        /// child.
        /// </summary>
        private void RefreshCommandCanExecute(object sender, EventArgs e)
        {
            if (!HasItems)
                RefreshCommandIsEnableProperty();
            else
                ChangeVisualStateCommon(false);
            // A parent mirroring this item takes its enabled state from it when the parent has no
            // Command of its own, so the parent is refreshed too.
            var p = ParentItem as C1RadialMenuItem;
            if (p != null && p.ShowSelectedItem && p.SelectedItem == this)
                p.ChangeVisualStateCommon(false);
        }

        /// <summary>
        /// It does nothing for a disabled item, which leaves the Disabled state to
        /// ChangeVisualStateCommon. For an enabled item it goes straight to Normal without checking
        /// the pointer, so a hovered item loses PointerOver until the next state change.
        /// </summary>
        private void RefreshCommandIsEnableProperty()
        {
            if (IsEnabled)
            {
                // A missing command counts as executable.
                if (Command == null || Command.CanExecute(CommandParameter))
                {
                    if (_elementHeaderPanel != null)
                        _elementHeaderPanel.IsHitTestVisible = true;
                    VisualStateHelper.GoToState(this, "Normal", false);
                }
                else
                {
                    if (_elementHeaderPanel != null)
                        _elementHeaderPanel.IsHitTestVisible = false;
                    VisualStateHelper.GoToState(this, "Disabled", false);
                }
            }
        }
        #endregion Event Handlers

        #region Dependency Properties' accessors

        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        public double ExpandAreaThickness
        {
            get { return (double)GetValue(ExpandAreaThicknessProperty); }
            set { SetValue(ExpandAreaThicknessProperty, value); }
        }

        public Point CenterPoint
        {
            get { return (Point)GetValue(CenterPointProperty); }
            set { SetValue(CenterPointProperty, value); }
        }

        public ArcSegmentDef OuterArc
        {
            get { return (ArcSegmentDef)GetValue(OuterArcProperty); }
            set { SetValue(OuterArcProperty, value); }
        }

        public ArcSegmentDef ExpandArc
        {
            get { return (ArcSegmentDef)GetValue(ExpandArcProperty); }
            set { SetValue(ExpandArcProperty, value); }
        }

        public ArcSegmentDef CheckArc
        {
            get { return (ArcSegmentDef)GetValue(CheckArcProperty); }
            set { SetValue(CheckArcProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        /// <summary>
        /// Each static callback casts the sender to C1RadialMenuItem and forwards to the matching
        /// instance handler. They are registered only for this type, so the sender is always this
        /// class or a subclass.
        /// </summary>
        private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (ICommand)e.OldValue;
            item.OnCommandChanged(oldValue);
        }
        public object CommandParameter
        {
            get { return (object)GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        private static void OnCommandParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = e.OldValue;
            item.OnCommandParameterChanged(oldValue);
        }

        internal bool ForcePointerOver
        {
            get { return (bool)GetValue(ForcePointerOverProperty); }
            set { SetValue(ForcePointerOverProperty, value); }
        }
        private static void OnForcePointerOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (bool)e.OldValue;
            item.OnForcePointerOverChanged(oldValue);
        }

        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }
        private static void OnGroupNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (string)e.OldValue;
            item.OnGroupNameChanged(oldValue);
        }
        public object Header
        {
            get { return (object)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, (object)value); }
        }
        private static void OnHeaderPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = e.OldValue;
            item.OnHeaderChanged(oldValue);
        }
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }
        private static void OnHeaderTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (DataTemplate)e.OldValue;
            item.OnHeaderTemplateChanged(oldValue);
        }

        public Brush AccentBrush
        {
            get { return (Brush)GetValue(AccentBrushProperty); }
            set { SetValue(AccentBrushProperty, value); }
        }
        public object Icon
        {
            get { return (object)GetValue(IconProperty); }
            set { SetValue(IconProperty, (object)value); }
        }
        private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = e.OldValue;
            item.OnIconChanged(oldValue);
        }

        public Style IconStyle
        {
            get { return (Style)GetValue(IconStyleProperty); }
            set { SetValue(IconStyleProperty, value); }
        }
        private static void OnIconStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (Style)e.OldValue;
            item.OnIconStyleChanged(oldValue);
        }
        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        private static void OnIsCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (bool)e.OldValue;
            item.OnIsCheckedChanged(oldValue);

        }
        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, (bool)value); }
        }
        /// <summary>
        /// The menu is told about the highlight before the visual state changes, and the state
        /// change uses transitions.
        /// </summary>
        private static void OnIsHighlightedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (bool)e.OldValue;
            item.OnIsHighlightedChanged(oldValue);
            item.ChangeVisualStateHighlighted(true);
        }

        /// <summary>
        /// The setter is internal, so only the pointer handlers and UpdateIsHighlighted inside the
        /// assembly set it; other code can only read it.
        /// </summary>
        public bool IsPointerOver
        {
            get { return (bool)GetValue(IsPointerOverProperty); }
            internal set { SetValue(IsPointerOverProperty, value); }
        }
        /// <summary>
        /// Raised after the common visual state has been updated for the new value, and only while
        /// _throwIsPointerOverChanged is true.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsPointerOverChanged;
        private static void OnIsPointerOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (bool)e.OldValue;
            item.OnIsPointerOverChanged(oldValue);
            // The event carries both the old and the new boolean so that subscribers can tell
            // entering from leaving.
            if (item.IsPointerOverChanged != null && item._throwIsPointerOverChanged)
                item.IsPointerOverChanged(item, new PropertyChangedEventArgs<bool>
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue,
                });
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public object ToolTip
        {
            get { return (object)GetValue(ToolTipProperty); }
            set { SetValue(ToolTipProperty, value); }
        }

        public bool ShowSelectedItem
        {
            get { return (bool)GetValue(ShowSelectedItemProperty); }
            set { SetValue(ShowSelectedItemProperty, value); }
        }

        public SelectedItemOptions SelectedItemOptions
        {
            get { return (SelectedItemOptions)GetValue(SelectedItemOptionsProperty); }
            set { SetValue(SelectedItemOptionsProperty, value); }
        }
        private static void OnSelectedItemOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (SelectedItemOptions)e.OldValue;
            item.OnSelectedItemOptionsChanged(oldValue);
        }

        /// <summary>
        /// Setting this clears the cached selected child and rebuilds the header, icon, state and
        /// check mark through OnSelectedIndexChanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
        private static void OnSelectedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialMenuItem;
            var oldValue = (int)e.OldValue;
            item.OnSelectedIndexChanged(oldValue);
        }

        public bool AutoSelect
        {
            get { return (bool)GetValue(AutoSelectProperty); }
            set { SetValue(AutoSelectProperty, value); }
        }

        public bool IsSelectable
        {
            get { return (bool)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        public int SectorCount
        {
            get { return (int)GetValue(SectorCountProperty); }
            set { SetValue(SectorCountProperty, value); }
        }

        public int DisplayIndex
        {
            get { return (int)GetValue(DisplayIndexProperty); }
            set { SetValue(DisplayIndexProperty, value); }
        }

        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        public bool CollapseOnClick
        {
            get { return (bool)GetValue(CollapseOnClickProperty); }
            set { SetValue(CollapseOnClickProperty, value); }
        }

        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }
        #endregion Dependency Properties' accessors

        #region Template Utilities
        /// <summary>
        /// Helper method for getting template part of specified type from the template.
        /// </summary>
        /// <typeparam name="T">The type of the template part.</typeparam>
        /// <param name="childName">The name of the template part.</param>
        /// <param name="required">True when the part is required; otherwise, false.</param>
        /// <param name="errors">A <see cref="String"/> value that receives the error message if there are errors in the template.</param>
        /// <returns>A part of specified type from the template if part is present; otherwise, null.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            // The part is fetched by name and handed to ApplyTemplateHelper.VerifyTemplateChild,
            // which can add a message to errors; a part of the wrong type comes back as null from
            // the as cast.
            var part = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part, required, ref errors);
            return part as T;
        }

        /// <summary>
        /// Helper method for getting template resource of specified type from the template.
        /// </summary>
        /// <typeparam name="T">The type of the template resource.</typeparam>
        /// <param name="root">The root element.</param>
        /// <param name="resourceName">The name of the template resource.</param>
        /// <param name="required">True when the resource is required; otherwise, false.</param>
        /// <param name="errors">A <see cref="String"/> value that receives the error message if there are errors in the template.</param>
        /// <returns>A part of specified type from the template if resource is present; otherwise, null.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            // The same verification as for template parts, but the object is read from the root's
            // resource dictionary by key.
            var y = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, y, required, ref errors);
            return y as T;
        }

        /// <summary>
        /// Wrapper for verifying Storyboard resource of specified type from the template.
        /// </summary>
        /// <param name="root">The root element.</param>
        /// <param name="resourceName">The name of the template resource.</param>
        /// <param name="required">True when the resource is required; otherwise, false.</param>
        /// <param name="errors">A <see cref="String"/> value that receives the error message if there are errors in the template.</param>
        /// <returns>Returns a Storyboard part from the template if resource is present; otherwise, returns null.</returns>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        /// <summary>
        /// Old presenters are emptied first, then the parts are fetched, and only when no errors
        /// were collected are the visual states and content applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            OnBeforeApplyTemplate();
            string errors = string.Empty;
            base.OnApplyTemplate();

            // Set before the parts are fetched, so it stays true only if verification passes; the
            // error branch resets it.
            _isLoaded = true;

            #region UpdatingPrefixToken
            _elementIconPresenter = GetTemplateChild<ContentControl>(IconPresenterElementName, false, ref errors);
            if (_elementIconPresenter != null)
                InitializeIconPresenterPart();

            _elementHeaderPresenter = GetTemplateChild<ContentControl>(HeaderPresenterElementName, false, ref errors);
            if (_elementHeaderPresenter != null)
                InitializeHeaderPresenterPart();

            // This is the only part passed as required, so its absence always produces an error.
            _elementHeaderPanel = GetTemplateChild<Grid>(HeaderPanelElementName, true, ref errors);
            if (_elementHeaderPanel != null)
                InitializeHeaderPanelPart();

            _elementExpandButton = GetTemplateChild<Button>(ExpandButtonElementName, false, ref errors);
            if (_elementExpandButton != null)
                InitializeExpandButtonPart();

            _elementCheckElement = GetTemplateChild<FrameworkElement>(CheckElementElementName, false, ref errors);

            // The storyboard may be found here or later among the header panel's resources in
            // OnAfterApplyTemplate.
            _elementEnterStoryboard = GetTemplateChild<Storyboard>(EnterStoryboardElementName, false, ref errors);

            #endregion
            // Any collected error makes the item unloaded and skips OnAfterApplyTemplate, so the
            // parts keep no content.
            if (!string.IsNullOrEmpty(errors))
            {
                _templateLoadedProperly = false;
                _isLoaded = false;

                // With no template at all the method returns quietly instead of throwing.
                if (Template == null)
                {// because of designer  
                    return;
                }
                // In design mode a broken template is tolerated; at run time it throws
                // InvalidOperationException listing every collected error.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException("Template cannot be applied to C1RadialMenuItem.\nDetails: " + errors);
                }
            }
            else
            {
                _templateLoadedProperly = true;

                // The highlighted state is set without transitions before OnAfterApplyTemplate, so
                // a freshly templated item shows its current highlight immediately.
                ChangeVisualStateHighlighted(false);

                OnAfterApplyTemplate();
            }
        }
        #endregion
    }
}
