using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents a C1MenuItem.
    /// </summary>
    [TemplatePart(Name = "MenuList", Type = typeof(C1MenuList))]
    [TemplatePart(Name = "HeaderPanel", Type = typeof(Grid))]
    [TemplatePart(Name = "OpenIcon", Type = typeof(ContentControl))]
    [TemplatePart(Name = "MenuIcon", Type = typeof(ContentControl))]
    [TemplatePart(Name = "CheckIcon", Type = typeof(C1CheckBox))]
    [TemplatePart(Name = "SubItemsPopup", Type = typeof(C1Popup))]
    [TemplateVisualState(Name = "Opened", GroupName = "OpenedStates")]
    [TemplateVisualState(Name = "Closed", GroupName = "OpenedStates")]
    [TemplateVisualState(Name = "Highlighted", GroupName = "HighlightedStates")]
    [TemplateVisualState(Name = "NonHighlighted", GroupName = "HighlightedStates")]
    [TemplateVisualState(Name = "Indented", GroupName = "IndentedStates")]
    [TemplateVisualState(Name = "NonIndented", GroupName = "IndentedStates")]
    [StyleTypedProperty(Property = nameof(OpenIconStyle), StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = nameof(PopupStyle), StyleTargetType = typeof(C1PopupBorder))]
    [StyleTypedProperty(Property = nameof(SeparatorStyle), StyleTargetType = typeof(C1MenuSeparator))]
    [StyleTypedProperty(Property = nameof(MenuStyle), StyleTargetType = typeof(C1MenuList))]
    [C1ControlAttribute(NeedsInitializeStatic = true)]
    [C1TemplatePart(Name = "MenuList", Type = typeof(C1MenuList))]
    [C1TemplatePart(Name = "HeaderPanel", Type = typeof(Grid))]
    [C1TemplatePart(Name = "OpenIcon", Type = typeof(ContentControl))]
    [C1TemplatePart(Name = "MenuIcon", Type = typeof(ContentControl))]
    [C1TemplatePart(Name = "CheckIcon", Type = typeof(C1CheckBox))]
    [C1TemplatePart(Name = "SubItemsPopup", Type = typeof(C1Popup))]
    [C1VisualState(Name = "Opened", GroupName = "Opened", Condition = "IsSubmenuOpenVisual")]
    [C1VisualState(Name = "Closed", GroupName = "Opened")]
    [C1VisualState(Name = "Highlighted", GroupName = "Highlighted", Condition = "IsHighlighted")]
    [C1VisualState(Name = "NonHighlighted", GroupName = "Highlighted")]
    [C1VisualState(Name = "Indented", GroupName = "Indented", Condition = "IsIndented")]
    [C1VisualState(Name = "NonIndented", GroupName = "Indented")]
    public class C1MenuItem : C1HierarchicalPresenter, INotifyPropertyChanged
    {
        private C1HoverHelper hoverHelper;

        #region ** fields

        /// <summary>
        /// Backing field for <see cref="TextAlignment"/>.
        /// </summary>
        [C1DependencyProperty]
        private TextAlignment _textAlignment = TextAlignment.Left;
        /// <summary>
        /// Backing field for <see cref="TextDecorations"/>.
        /// </summary>
        [C1DependencyProperty]
        private TextDecorationCollection _textDecorations;
        /// <summary>
        /// Backing field for <see cref="TextWrapping"/>.
        /// </summary>
        [C1DependencyProperty]
        private TextWrapping _textWrapping;
        /// <summary>
        /// Backing field for <see cref="Icon"/>.
        /// </summary>
        [C1DependencyProperty]
        private object _icon;
        /// <summary>
        /// Backing field for <see cref="IconTemplate"/>.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _iconTemplate;
        /// <summary>
        /// Backing field for <see cref="IsSubmenuOpen"/>.
        /// </summary>
        [C1DependencyProperty]
        private bool _isSubmenuOpen;
        /// <summary>
        /// Backing field for <see cref="IsSubmenuOpenVisual"/>.
        /// </summary>
        [C1DependencyProperty]
        private bool _isSubmenuOpenVisual;
        /// <summary>
        /// Backing field for <see cref="IsCheckable"/>.
        /// </summary>
        [C1DependencyProperty]
        private bool _isCheckable;
        /// <summary>
        /// Backing field for <see cref="IsChecked"/>.
        /// </summary>
        [C1DependencyProperty]
        private bool _isChecked;
        /// <summary>
        /// Backing field for <see cref="IsHighlighted"/>.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private bool _isHighlighted;
        /// <summary>
        /// Backing field for <see cref="GroupName"/>.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private string _groupName;
        /// <summary>
        /// Backing field for <see cref="SubMenuMaxHeight"/>.
        /// </summary>
        [C1DependencyProperty]
        private double _subMenuMaxHeight = double.PositiveInfinity;
        /// <summary>
        /// Backing field for <see cref="Command"/>.
        /// </summary>
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private ICommand _command;
        /// <summary>
        /// Backing field for <see cref="CommandParameter"/>.
        /// </summary>
        [C1DependencyProperty]
        private object _commandParameter;
        /// <summary>
        /// Backing field for <see cref="InputGestureText"/>.
        /// </summary>
        [Obsolete("Use HotKey instead.", true)]
        [C1DependencyProperty]
        private string _inputGestureText;
        /// <summary>
        /// Backing field for <see cref="HotKey"/>.
        /// </summary>
        [C1DependencyProperty]
        private string _hotKey = null;
        /// <summary>
        /// Backing field for <see cref="OpenIconStyle"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _openIconStyle;
        /// <summary>
        /// Backing field for <see cref="PopupStyle"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _popupStyle;
        /// <summary>
        /// Backing field for <see cref="SeparatorStyle"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _separatorStyle;
        /// <summary>
        /// Backing field for <see cref="MenuStyle"/>.
        /// </summary>
        [C1DependencyProperty]
        private Style _menuStyle;
        /// <summary>
        /// Backing field for <see cref="OpenIconTemplate"/>.
        /// </summary>
        [C1DependencyProperty]
        private C1IconTemplate _openIconTemplate = C1IconTemplate.ChevronRight;
        /// <summary>
        /// Backing field for <see cref="ShowOpenIcon"/>.
        /// </summary>
        [C1DependencyProperty]
        private bool _showOpenIcon = true;
        /// <summary>
        /// Backing field for <see cref="IsIndented"/>.
        /// </summary>
        [C1DependencyProperty]
        private bool _isIndented;
        /// <summary>
        /// Backing field for <see cref="IndentBackground"/>.
        /// </summary>
        [C1DependencyProperty]
        private Brush _indentBackground;
        /// <summary>
        /// Backing field for <see cref="HighlightedBackground"/>.
        /// </summary>
        [C1DependencyProperty]
        private Brush _highlightedBackground;
        /// <summary>
        /// Backing field for <see cref="IsHighlightSupported"/>.
        /// </summary>
        [C1DependencyProperty]
        [DefaultValue(true)]
        private bool _isHighlightSupported = true;
        /// <summary>
        /// Backing field for <see cref="OpenedBackground"/>.
        /// </summary>
        [C1DependencyProperty]
        private Brush _openedBackground;

        private C1MenuList _elementMenuList;
        private Grid _elementHeaderPanel;
        private ContentControl _elementOpenIcon;
        private ContentControl _elementMenuIcon;
        private C1CheckBox _elementCheckIcon;
        private C1Popup _elementSubItemsPopup;

        #endregion

        #region ** dependency properties

        /// <summary>
        /// Identifies the <see cref="TextAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyPropertyEx.Register<C1MenuItem, TextAlignment>(nameof(TextAlignment), TextAlignment.Left, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="TextDecorations"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty = DependencyPropertyEx.Register<C1MenuItem, TextDecorationCollection>(nameof(TextDecorations), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="TextWrapping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyPropertyEx.Register<C1MenuItem, TextWrapping>(nameof(TextWrapping), TextWrapping.WrapWithOverflow, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyPropertyEx.Register<C1MenuItem, object>(nameof(Icon), null, null, (c, o, n) => { c.OnIconChanged(); });
        /// <summary>
        /// Identifies the <see cref="IconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconTemplateProperty = DependencyPropertyEx.Register<C1MenuItem, C1IconTemplate>(nameof(IconTemplate), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="IsSubmenuOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubmenuOpenProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsSubmenuOpen), false, null, (c, o, n) => { c.OnIsSubmenuOpenChanged(); });
        /// <summary>
        /// Identifies the <see cref="IsSubmenuOpenVisual"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubmenuOpenVisualProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsSubmenuOpenVisual), false, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="IsCheckable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckableProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsCheckable), false, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="IsChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsChecked), false, null, (c, o, n) => { c.OnIsCheckedChanged(); });
        /// <summary>
        /// Identifies the <see cref="IsHighlighted"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsHighlighted), false, null, (c, o, n) => { c.OnIsHighlightedChanged(o, n); });
        /// <summary>
        /// Identifies the <see cref="GroupName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyPropertyEx.Register<C1MenuItem, string>(nameof(GroupName), null, null, (c, o, n) => { c.OnGroupNameChanged(o, n); });
        /// <summary>
        /// Identifies the <see cref="SubMenuMaxHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubMenuMaxHeightProperty = DependencyPropertyEx.Register<C1MenuItem, double>(nameof(SubMenuMaxHeight), double.PositiveInfinity, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyPropertyEx.Register<C1MenuItem, ICommand>(nameof(Command), null, null, (c, o, n) => { c.OnCommandChanged(o, n); });
        /// <summary>
        /// Identifies the <see cref="CommandParameter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyPropertyEx.Register<C1MenuItem, object >(nameof(CommandParameter), null, null, (c, o, n) => { c.OnCommandParameterChanged(); });
        /// <summary>
        /// Identifies the <see cref="InputGestureText"/> dependency property.
        /// </summary>
        [Obsolete]
        public static readonly DependencyProperty InputGestureTextProperty = DependencyPropertyEx.Register<C1MenuItem, string>(nameof(InputGestureText), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="HotKey"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HotKeyProperty = DependencyPropertyEx.Register<C1MenuItem, string>(nameof(HotKey), null, null, (c, o, n) => { c.OnHotKeyChanged(); });
        /// <summary>
        /// Identifies the <see cref="OpenIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(OpenIconStyle), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(PopupStyle), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="SeparatorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeparatorStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(SeparatorStyle), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="MenuStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(MenuStyle), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="IsIndented"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsIndentedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsIndented), false, null, (c, o, n) => { c.OnIsIndentedChanged(); });
        /// <summary>
        /// Identifies the <see cref="IndentBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IndentBackgroundProperty = DependencyPropertyEx.Register<C1MenuItem, Brush>(nameof(IndentBackground), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="OpenIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconTemplateProperty = DependencyPropertyEx.Register<C1MenuItem, C1IconTemplate>(nameof(OpenIconTemplate), C1IconTemplate.ChevronRight, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="ShowOpenIcon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOpenIconProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(ShowOpenIcon), true, null, (c, o, n) => { c.OnShowOpenIconChanged(); });
        /// <summary>
        /// Identifies the <see cref="HighlightedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightedBackgroundProperty = DependencyPropertyEx.Register<C1MenuItem, Brush>(nameof(HighlightedBackground), null, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="IsHighlightSupported"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHighlightSupportedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsHighlightSupported), true, null, (c, o, n) => { });
        /// <summary>
        /// Identifies the <see cref="OpenedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty = DependencyPropertyEx.Register<C1MenuItem, Brush>(nameof(OpenedBackground), null, null, (c, o, n) => { });

        #endregion

        #region ** behavior properties

        internal C1MenuItemBehavior MenuBehavior { get; set; }
        /// <summary>
        /// Gets the parent menu list of this item.
        /// </summary>
        public C1MenuList MenuList { get; internal set; }
        /// <summary>
        /// Gets the root list of this item.
        /// </summary>
        public C1MenuList Menu { get => MenuList.ParentMenuItem == null ? MenuList : MenuList.ParentMenuItem.Menu; }
        /// <summary>
        /// Gets the nested level of this item.
        /// </summary>
        public int Level
        {
            get
            {
                // The assigned MenuList wins over the presenter parent. −1 means the item is in no
                // list.
                if (MenuList != null) return MenuList.Level;
                if (ParentPresenter is C1MenuList parent) return parent.Level;
                return -1;
            }
        }
        /// <summary>
        /// Gets the ancestor item of this item, or null if it doesn't have any.
        /// </summary>
        public C1MenuItem ParentItem
        {
            get
            {
                // Same precedence as Level. Null means the item is top-level or detached.
                if (MenuList != null)
                    return MenuList?.ParentMenuItem;
                if (ParentPresenter is C1MenuList parent)
                    return parent.ParentMenuItem;
                return null;
            }
        }
        // Only sub items whose container is a C1MenuItem are included. The list is rebuilt on
        // every read.
        internal IList<C1MenuItem> MenuItems
        {
            get
            {
                var items = new List<C1MenuItem>();
                foreach (var i in this.Items)
                {
                    if (this.GetContainer(i) is C1MenuItem item)
                        items.Add(item);
                }
                return items;
            }
        }
        /// <summary>
        /// Gets the visibility of the templated OpenIcon ContentControl.
        /// </summary>
        public Visibility OpenIconVisibility { get => HasContent && ShowOpenIcon ? Visibility.Visible : Visibility.Collapsed; }
        /// <summary>
        /// Gets a value indicating whether the MenuItem has content hiddenwithin the Header.
        /// </summary>
        public virtual bool HasContent { get => HasItems; }
        #endregion

        #region ** events
        /// <summary>
        /// Occurs when this menu item is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Click;
        /// <summary>
        /// Occurs when this submenu is opened.
        /// </summary>
        public event EventHandler<SourcedEventArgs> SubmenuOpened;
        /// <summary>
        /// Occurs when this submenu is closed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> SubmenuClosed;
        /// <summary>
        /// Occurs when this submenu is opening.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> SubmenuOpening;
        /// <summary>
        /// Occurs when this submenu is closing.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> SubmenuClosing;
        /// <summary>
        /// Occurs when this check is checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Checked;
        /// <summary>
        /// Occurs when this check is unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Unchecked;
        /// <summary>
        /// Occurs when a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Performs the action when the SubmenuOpened event occurs.
        /// </summary>
        /// <param name="e">
        /// The source and arguments of the event.
        /// </param>
        protected virtual void OnSubmenuOpened(SourcedEventArgs e)
        {
            SubmenuOpened?.Invoke(this, e);
            Menu.OnItemOpened(e);
        }
        /// <summary>
        /// Performs the action when the SubmenuClosed event occurs.
        /// </summary>
        /// <param name="e">
        /// The source and arguments of the event.
        /// </param>
        protected virtual void OnSubmenuClosed(SourcedEventArgs e)
        {
            SubmenuClosed?.Invoke(this, e);
            Menu.OnItemClosed(e);
        }
        /// <summary>
        /// Performs the action when the Click event occurs.
        /// </summary>
        /// <param name="e">
        /// The source and arguments of the event.
        /// </param>
        protected virtual void OnClick(SourcedEventArgs e)
        {
            Click?.Invoke(this, e);
            Menu.OnItemClick(e);
            // Click handlers and the root are notified before the command runs. The command runs
            // only if the item is enabled and CanExecute is true at click time.
            if (Command != null && IsEnabled && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
        /// <summary>
        /// Performs the action when the SubmenuClosing event occurs.
        /// </summary>
        /// <param name="e">
        /// The source and arguments of the event.
        /// </param>
        protected internal virtual void OnSubmenuClosing(CancelSourceEventArgs e)
        {
            // Closing runs bottom-up. Every child item is asked to close first, and any child that
            // cancels also cancels this item. Does nothing when the submenu is already closed, so
            // e.Cancel is left untouched.
            if (IsSubmenuOpen)
            {
                var cancel = false;
                // MenuItems builds a new list on each read, so children changing state during the
                // loop does not alter the collection being enumerated.
                foreach (var menuItem in MenuItems)
                {
                    var arg = new CancelSourceEventArgs { Source = menuItem, Cancel = false };
                    menuItem.OnSubmenuClosing(arg);
                    cancel = cancel || arg.Cancel;
                }
                // The children's combined veto overwrites e.Cancel before handlers run. The item's
                // and the root's handlers can still change it, and only their final answer decides
                // whether the submenu closes.
                e.Cancel = cancel;
                SubmenuClosing?.Invoke(this, e);
                Menu.OnItemClosing(e);
                // Setting IsSubmenuOpen to false runs OnIsSubmenuOpenChanged, which closes the
                // pop-up and raises SubmenuClosed.
                if (!e.Cancel)
                    IsSubmenuOpen = false;
            }
        }
        /// <summary>
        /// Performs the action when the SubmenuOpening event occurs.
        /// </summary>
        /// <param name="e">
        /// The source and arguments of the event.
        /// </param>
        protected internal virtual void OnSubmenuOpening(CancelSourceEventArgs e)
        {
            // Opening is a no-op when already open. Because of this, the parent chain can be asked
            // to open repeatedly without raising SubmenuOpening again.
            if (!IsSubmenuOpen)
            {
                SubmenuOpening?.Invoke(this, e);
                Menu.OnItemOpening(e);
                if (!e.Cancel)
                    IsSubmenuOpen = true;
            }
        }
        /// <summary>
        /// Performs the action when the Checked event occurs.
        /// </summary>
        /// <param name="e">
        /// The source and arguments of the event.
        /// </param>
        protected virtual void OnChecked(SourcedEventArgs e)
        {
            Checked?.Invoke(this, e);
            Menu.OnItemChecked(e);
        }
        /// <summary>
        /// Performs the action when the Unchecked event occurs.
        /// </summary>
        /// <param name="e">
        /// The source and arguments of the event.
        /// </param>
        protected virtual void OnUnchecked(SourcedEventArgs e)
        {
            Unchecked?.Invoke(this, e);
            Menu.OnItemUnchecked(e);
        }
        /// <summary>
        /// Performs the action when a property value is changed.
        /// </summary>
        /// <param name="propertyName">
        /// The property name.
        /// </param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion

        #region ** dependency property implementation
        private void UpdateIcon()
        {
            if (_elementMenuIcon != null)
            {
                // The icon part collapses only when both Icon and IconTemplate are null.
                _elementMenuIcon.Visibility = Icon == null && IconTemplate == null ? Visibility.Collapsed : Visibility.Visible;
                _elementMenuIcon.Content = Icon;
                _elementMenuIcon.ContentTemplate = IconTemplate;
            }
        }

        #endregion

        #region ** HotKey

        /// <summary>
        /// Gets the visibility of the templated HotKey TextBock.
        /// </summary>
        public Visibility HotKeyVisibility { get; private set; } = Visibility.Collapsed;

        private void UpdateHotKeyVisibility()
        {
            // A whitespace-only hot key is hidden as well. HotKeyVisibility is a plain property,
            // so PropertyChanged is raised for bindings.
            HotKeyVisibility = string.IsNullOrWhiteSpace(HotKey) ? Visibility.Collapsed : Visibility.Visible;
            OnPropertyChanged(nameof(HotKeyVisibility));
        }

        #endregion

        #region ** behavior methods

        /// <summary>
        /// MouseEnter event handler.
        /// </summary>
        protected internal virtual void OnMouseEnter(object sender, GaldaZoEventArgs e)
        {
            // Hover is ignored until a MenuItemBehavior is attached.
            if (MenuBehavior == null) return;

            MenuBehavior.OnMouseEnter();
            // The highlight follows IsMouseOver rather than the kind of event, so it stays set
            // while the pointer is still over this item.
            IsHighlighted = IsMouseOver;
        }

        /// <summary>
        /// MouseLeave event handler.
        /// </summary>
        protected internal virtual void OnMouseLeave(object sender, GaldaZoEventArgs e)
        {
            if (MenuBehavior == null) return;

            MenuBehavior.OnMouseLeave();
            IsHighlighted = IsMouseOver;
        }

        /// <summary>
        /// OnMouseRightButtonDown event handler
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            // Marked handled so a right-button press on an item does not bubble to containing
            // elements.
            e.Handled = true;
        }


        /// <summary>
        /// Handles a tap on the header: clicks act on the press rather than the release, and the press is marked
        /// handled (the tiles menu item overrides it).
        /// </summary>
        protected virtual void OnTapped(object sender, C1TappedEventArgs e)
        {
            if (e.IsDown)
            {
                e.Handled = true;
                // OnMouseClick does not read its event argument, so a null from the cast has
                // no effect.
                OnMouseClick(sender, e.OriginalEventArgs as MouseEventArgs);
            }
        }

        /// <summary>
        /// Mouse click event handler.
        /// </summary>
        internal virtual void OnMouseClick(object sender, MouseEventArgs e)
        {
            // The check is toggled before Click is raised. Checked or Unchecked and the group
            // update therefore happen first, and Click handlers see the new state. MenuBehavior
            // must be set here, as it is read without a null check.
            if (IsCheckable)
                IsChecked = !IsChecked;
            MenuBehavior.OnMouseClick();
            // Keyboard focus goes to the root list so keyboard navigation continues from the menu
            // after a click.
            Keyboard.Focus(this.Menu);
            OnClick(new SourcedEventArgs { Source = this });
        }

        /// <summary>
        /// Opens the submenu belonging to this element.
        /// </summary>
        internal void OpenSubMenu()
        {
            // Order: show the pop-up, then raise SubmenuOpened for this item and the root, then
            // update the visual state. Handlers therefore see the pop-up already open.
            Open();
            OnSubmenuOpened(new SourcedEventArgs { Source = this });
            ChangeVisualStateOpened(true);
        }

        private void CloseSubMenu()
        {
            Close();
            OnSubmenuClosed(new SourcedEventArgs { Source = this });
            // CloseSubMenu lowers highlights and hides the pop-up before SubmenuClosed is raised.
            ChangeVisualStateOpened(true);
        }

        #region Events & methods that handle Groupname property behevior

        // The item is moved from the old group to the new one before exclusivity is reapplied.
        // Reversing the order would check exclusivity against the old group.
        internal void UpdateGroupChecks(string oldGroup, string newGroup)
        {
            Menu.MoveToGroupName(oldGroup, newGroup, this);
            Menu.UpdateGroupChecks(this);
        }

        #endregion

        private void RefreshCommandCanExecute(object sender, EventArgs e)
        {
            RefreshCommandIsEnableProperty();
        }

        // The command's CanExecute affects only hit testing and the Normal/Disabled state. The
        // IsEnabled property itself is never changed here. A null Command counts as executable.
        private void RefreshCommandIsEnableProperty()
        {
            if (IsEnabled)
            {
                bool isEnabled = Command == null || Command.CanExecute(CommandParameter);
                ToggleIsEnabled(isEnabled);
            }
            else
                ToggleIsEnabled(false);
        }
        
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsEnabled changes are mirrored straight into hit testing and the Normal/Disabled
            // state.
            if (e.Property.Name == nameof(IsEnabled))
                ToggleIsEnabled(IsEnabled);
        }
        // Both the header panel and the item stop hit testing, so hover, taps and clicks are all
        // ignored while disabled. The header panel may be null before the template is applied.
        private void ToggleIsEnabled(bool isEnabled)
        {
            if (isEnabled)
            {
                if (_elementHeaderPanel != null)
                    _elementHeaderPanel.IsHitTestVisible = true;

                IsHitTestVisible = true;
                VisualStateManagerEx.GoToState(this, "Normal", true);
            }
            else
            {
                if (_elementHeaderPanel != null)
                    _elementHeaderPanel.IsHitTestVisible = false;

                IsHitTestVisible = false;
                VisualStateManagerEx.GoToState(this, "Disabled", true);
            }
        }
        internal C1MenuItem HandleKey(Key e)
        {
            return MenuBehavior.HandleKey(e);
        }
        // Header panel bounds in the root list's coordinates. This requires the template to be
        // applied.
        internal Rect Bounds
        {
            get
            {
                var container = this.Menu;
                var point = _elementHeaderPanel.C1TransformToVisual(container).Transform(new Point(0, 0));
                return new Rect(point.X, point.Y, _elementHeaderPanel.ActualWidth, _elementHeaderPanel.ActualHeight);
            }
        }
        // Siblings are collapsed first, so at most one submenu per level is open. Opening then
        // propagates upward: the parent is asked to open, which in turn asks its parent, so a
        // nested item can be opened directly.
        private void Open()
        {
            CollapseSibling();
            if (HasContent)
            {
                if (ParentItem != null)
                    ParentItem.OnSubmenuOpening(new CancelSourceEventArgs { Source = ParentItem, Cancel = false });

                Menu.ShowAutoCloseAreas();
                // open the submenu
                if (IsUIInitialized && !_elementSubItemsPopup.IsOpen)
                {
                    ShowSubItems();
                    IsHighlighted = true;
                }
            }
        }
        // Every child item's highlight is cleared even when the submenu has no content. The pop-up
        // is closed only once the template is applied.
        private void Close()
        {
            foreach (var item in MenuItems)
            {
                item.IsHighlighted = false;
            }
            if (HasContent)
            {
                if (IsUIInitialized)
                    _elementSubItemsPopup.IsOpen = false;
            }
            Menu.HideAutoCloseAreas();
        }
        // The parent containers include this item itself, so it is skipped. A sibling may cancel
        // its own closing, but that does not stop this item from opening.
        internal void CollapseSibling()
        {
            foreach (var menu in GetParentContainers<C1MenuItem>())
            {
                if (menu != this)
                    menu.OnSubmenuClosing(new CancelSourceEventArgs { Source = menu, Cancel = false });
            }
        }
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // OpenIconVisibility depends on HasItems, so listeners are told whenever the items
            // change.
            OnPropertyChanged(nameof(OpenIconVisibility));
            // The new items are captured before base processing. For Reset, e.NewItems is null, so
            // the whole Items collection is treated as new.
            IList newItems = (e.Action == NotifyCollectionChangedAction.Reset) ? Items : e.NewItems;
            base.OnItemsChanged(e);

            if (newItems != null && !this.IsDesignTime())
            {
                var root = RootPresenter as C1MenuList;
                foreach (var item in newItems)
                {
                    if (item is C1HierarchicalPresenter container)
                        container.InitializePresenter(null, this);

                    // Group membership is registered with the root list under the item's current
                    // name. Old and new names are the same here, so this only adds the item. The
                    // group's exclusive check is then reapplied.
                    if (item is C1MenuItem menuItem && root != null)
                    {
                        root.MoveToGroupName(menuItem.GroupName, menuItem.GroupName, menuItem);
                        root.UpdateGroupChecks(menuItem);
                        // Descendants of an added item are registered too, so an attached subtree
                        // joins the root's groups with every nested checkable item, not only its
                        // top item.
                        foreach (var child in menuItem.ToList<C1MenuItem>())
                        {
                            root.MoveToGroupName(child.GroupName, child.GroupName, child);
                            root.UpdateGroupChecks(child);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the index of the menu item.
        /// </summary>
        public int Index { get => GetParentContainers<C1MenuItem>().IndexOf(this); }
        internal C1MenuItem FirstLevelMenu { get => GetFirstLevelMenu(this); }
        // Climbs parents until it reaches level 0. It returns null if the chain ends first, for
        // example at a detached item with level −1.
        private C1MenuItem GetFirstLevelMenu(C1MenuItem currentItem)
        {
            if (currentItem == null || currentItem.Level == 0)
                return currentItem;
            return GetFirstLevelMenu(currentItem.ParentItem);
        }
        internal void ShowSubItems()
        {
            // Without boundary detection, in a vertical menu the pop-up is moved right by the
            // item's width and up by its height. For a 120×24 item the offset is (120, −24).
            if (!Menu.DetectBoundaries && Menu.Orientation == Orientation.Vertical)
                _elementSubItemsPopup.RenderTransform = new TranslateTransform { X = ActualWidth, Y = -ActualHeight };
            _elementSubItemsPopup.IsOpen = true;
        }
        private bool IsUIInitialized { get; set; }

        #endregion

        #region ** constructor

        static C1MenuItem()
        {
            // Templates are looked up under this type. The access key class handler is registered
            // once for all instances.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MenuItem), new FrameworkPropertyMetadata(typeof(C1MenuItem)));
            InitializeStatic();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuItem"/> class.
        /// </summary>
        public C1MenuItem()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1MenuItem), this);
            InitializeModel();
        }

        #endregion

        #region ** overrides

        public override void OnApplyTemplate()
        {
            // The template can be applied more than once. The old icon part's content is cleared
            // before the new parts are looked up, so the same icon object is not left parented to
            // a discarded part.
            if (IsUIInitialized) FinalizeUI();

            base.OnApplyTemplate();
            // The flag is set before the parts are read and InitializeUI runs, so property
            // handlers triggered during that setup already act on the template.
            IsUIInitialized = true;

            _elementMenuList = GetTemplateChild("MenuList") as C1MenuList;
            _elementHeaderPanel = GetTemplateChild("HeaderPanel") as Grid;
            _elementOpenIcon = GetTemplateChild("OpenIcon") as ContentControl;
            _elementMenuIcon = GetTemplateChild("MenuIcon") as ContentControl;
            _elementCheckIcon = GetTemplateChild("CheckIcon") as C1CheckBox;
            _elementSubItemsPopup = GetTemplateChild("SubItemsPopup") as C1Popup;

            // The initial states are applied without transitions, so a newly templated item shows
            // its current state at once instead of animating into it.
            ChangeVisualStateOpened(false);
            ChangeVisualStateHighlighted(false);
            ChangeVisualStateIndented(false);

            InitializeUI();
        }

        // Template parts are released only on explicit disposal, and only once.
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }

                    _elementMenuList?.Dispose();
                    _elementCheckIcon?.Dispose();
                    _elementSubItemsPopup?.Dispose();

                    _elementMenuList = null;
                    _elementHeaderPanel = null;
                    _elementOpenIcon = null;
                    _elementMenuIcon = null;
                    _elementCheckIcon = null;
                    _elementSubItemsPopup = null;
                }
            }

            base.Dispose(disposing);
        }

        private static void InitializeStatic()
        {
            EventManager.RegisterClassHandler(typeof(C1MenuItem), AccessKeyManager.AccessKeyPressedEvent, new AccessKeyPressedEventHandler(OnAccessKeyPressed));
        }
        // Class handler for access keys on every C1MenuItem. It decides whether later access keys
        // are scoped to this item, so that they resolve only among its sub items. When that
        // happens the event is marked handled and keyboard focus moves here.
        private static void OnAccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            var menu = sender as C1MenuItem;
            bool shouldOpen = false;
            if (e.Target == null)
            {
                // With no target yet, the item claims the key only while the mouse is free or
                // captured by a menu item. If another element holds capture, the key is swallowed
                // so it is not routed elsewhere.
                if (Mouse.Captured == null || Mouse.Captured is C1MenuItem)
                {
                    e.Target = menu;

                    // Scoping only happens when the key came from this item itself and its submenu
                    // is already open, so the next keys go to the open submenu's entries.
                    if (e.OriginalSource == menu && menu.IsSubmenuOpen)
                        shouldOpen = true;
                }
                else
                    e.Handled = true;
            }
            else
            {
                // A target already exists but has no scope. Scoping applies when the target is
                // another menu item, or when the source sits inside one of this item's own item
                // containers.
                if (e.Scope == null)
                {
                    if (e.Target != menu && e.Target is C1MenuItem)
                    {
                        shouldOpen = true;
                    }
                    else
                    {
                        // Walks up the visual tree from the source. It stops without scoping on
                        // reaching this item, so keys from the item's own header do not scope to
                        // it.
                        DependencyObject current = e.Source as DependencyObject;
                        while (current != null)
                        {
                            if (current == menu)
                                break;

                            UIElement container = current as UIElement;
                            // ItemsControlFromItemContainer returns the items control that
                            // generated the container. A match means the source lies in one of
                            // this item's sub items.
                            if (container != null && ItemsControl.ItemsControlFromItemContainer(container) == menu)
                            {
                                shouldOpen = true;
                                break;
                            }
                            current = VisualTreeHelper.GetParent(current);
                        }
                    }
                }
            }
            if (shouldOpen)
            {
                e.Scope = menu;
                e.Handled = true;
                Keyboard.Focus(menu);
            }
        }
        // A unique access key match behaves like a click: the check is toggled, the behavior is
        // notified and Click is raised. Unlike a mouse click, keyboard focus is not moved to the
        // root list. Multiple matches are left to base handling.
        protected override void OnAccessKey(AccessKeyEventArgs e)
        {
            if (!e.IsMultiple)
            {
                if (IsCheckable)
                    IsChecked = !IsChecked;
                MenuBehavior.OnMouseClick();
                OnClick(new SourcedEventArgs { Source = this });
            }
            else
            {
                base.OnAccessKey(e);
            }
        }
        #endregion

        #region ** initialization methods

        private void InitializeModel()
        {
            // Items are not tab stops. Keyboard movement goes through the menu's key handling.
            IsTabStop = false;
            // Enablement is refreshed once loaded, so a command bound before loading is reflected
            // in hit testing and visual state.
            Loaded += (sender, e) =>
            {
                RefreshCommandIsEnableProperty();
            };
        }

        private void InitializeUI()
        {
            if (_elementMenuList != null)
            {
                _elementMenuList.ParentMenuItem = this;
                // The nested list inherits this item's styles. MenuStyle is bound to both its
                // Style and its SubMenuStyle, so deeper levels get the same style. ItemsSource is
                // bound to Items, so the nested list shows this item's sub items.
                BindingEx.SetBinding(_elementMenuList, C1MenuList.PopupStyleProperty, this, "PopupStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, FrameworkElement.StyleProperty, this, "MenuStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.SubMenuStyleProperty, this, "MenuStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.SeparatorStyleProperty, this, "SeparatorStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.OpenIconStyleProperty, this, "OpenIconStyle", BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.OpenIconTemplateProperty, this, "OpenIconTemplate", BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.ItemsSourceProperty, this, "Items", BindingMode.Default, null, true);
                BindingEx.SetBinding(_elementMenuList, C1ItemsControl.ItemTemplateProperty, this, "ItemTemplate", BindingMode.Default, null, false);
                _elementMenuList.ItemConverter = ItemConverter;
            }

            // Hover and tap are tracked on the header panel only, so the pointer over the open
            // submenu does not count as hovering or tapping this header.
            hoverHelper = new C1HoverHelper(_elementHeaderPanel);
            hoverHelper.PointerEntered += OnMouseEnter;
            hoverHelper.PointerExited += OnMouseLeave;

            var tapHelper = new C1TapHelper(_elementHeaderPanel, false, true, true);
            tapHelper.Tapped += OnTapped;

            // Any exception while wiring the pop-up is swallowed, for example when there is no
            // SubItemsPopup part or no parent list. The remaining setup, including the open icon,
            // the check state and the menu icon, still runs.
            try
            {
                // The pop-up takes its auto-close and boundary settings from the root list when
                // the template is applied. Later changes on the root are not copied here.
                _elementSubItemsPopup.AutoClose = Menu.AutoClose;
                _elementSubItemsPopup.CloseOnWindowChanged = Menu.AutoClose;
                _elementSubItemsPopup.PlacementTarget = this;
                _elementSubItemsPopup.CheckBorders = Menu.DetectBoundaries;
                if (Menu.DetectBoundaries)
                {
                    // With boundary detection on, candidate placements are supplied by this item's
                    // own list rather than by a fixed offset.
                    _elementSubItemsPopup.GetLocations = () =>
                    {
                        return MenuList.GetPreferedLocations();
                    };
                }
                // While the submenu is open, each layout pass reapplies the offset from
                // ShowSubItems, so the pop-up follows the item's current ActualWidth and
                // ActualHeight.
                _elementSubItemsPopup.LayoutUpdated += (s, e) =>
                {
                    if (_elementSubItemsPopup.IsOpen && IsSubmenuOpen && HasContent && !this.IsDesignTime())
                        ShowSubItems();
                };
                // When the pop-up closes by itself (auto-close or a window change), IsSubmenuOpen
                // is set back to false, which raises the close events. The guard skips this when
                // the property is already false, so closing through the property does not recurse.
                _elementSubItemsPopup.Closed += (s, e) =>
                {
                    if (IsSubmenuOpen && HasContent && !this.IsDesignTime())
                        IsSubmenuOpen = false;
                };
            }
            catch { }

            // Replays state that was set before the template existed. OnIsSubmenuOpenChanged
            // returns early until then, and the check part was null until now.
            if (IsUIInitialized)
            {
                if (_elementOpenIcon != null)
                    _elementOpenIcon.Content = OpenIconTemplate?.CreateIcon();
                if (_elementCheckIcon != null)
                {
                    _elementCheckIcon.Visibility = IsCheckable ? Visibility.Visible : Visibility.Collapsed;
                    _elementCheckIcon.IsChecked = IsChecked;
                }
                if (IsSubmenuOpen)
                    OnIsSubmenuOpenChanged();
                // Passing the negated value as the old value makes this look like a false-to-true
                // change, so the root's HighlightedItem is set for an item that was already
                // highlighted.
                if (IsHighlighted)
                    OnIsHighlightedChanged(!IsHighlighted, IsHighlighted);
            }

            UpdateIcon();
        }

        private void FinalizeUI()
        {
            if (_elementMenuIcon != null) _elementMenuIcon.Content = null;
        }

        #endregion

        #region ** object model

        #region TextAlignment
        /// <summary>
        /// Gets or sets a value indicating the alignment of the text of this item.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
        #endregion

        #region TextDecorations
        /// <summary>
        /// Gets or sets the text decorations of this item.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }
        #endregion

        #region TextWrapping
        /// <summary>
        /// Gets or sets a value indicating whether the text of this item should wrap on lines.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }
        #endregion

        #region Icon
        /// <summary>
        /// Gets or sets the icon to show at the left of the item header.
        /// </summary>
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
        private void OnIconChanged()
        {
            UpdateIcon();
        }

        #endregion

        #region IconTemplate
        /// <summary>
        /// Gets or sets the icon template to show at the left of the item header.
        /// </summary>
        public C1IconTemplate IconTemplate
        {
            get { return (C1IconTemplate)GetValue(IconTemplateProperty); }
            set { SetValue(IconTemplateProperty, value); }
        }
        #endregion

        #region IsSubmenuOpen

        /// <summary>
        /// Gets or sets a value indicating whether this submenu is open.
        /// </summary>
        public bool IsSubmenuOpen
        {
            get { return (bool)GetValue(IsSubmenuOpenProperty); }
            set { SetValue(IsSubmenuOpenProperty, value); }
        }

        // Nothing happens before the template is applied, and InitializeUI replays an open state
        // later. IsSubmenuOpenVisual is true only when there are sub items, so an item without
        // content never enters the Opened state even though it still raises SubmenuOpened.
        private void OnIsSubmenuOpenChanged()
        {
            if (!IsUIInitialized) return;
            // The Opened visual state follows this flag rather than IsSubmenuOpen.
            IsSubmenuOpenVisual = IsSubmenuOpen && HasContent;
            if (IsSubmenuOpen)
                OpenSubMenu();
            else
                CloseSubMenu();
        }
        #endregion

        #region IsSubmenuOpenVisual

        /// <summary>
        /// Special property for the template to force state transition, do not actually do any work.
        /// </summary>
        public bool IsSubmenuOpenVisual
        {
            get { return (bool)GetValue(IsSubmenuOpenVisualProperty); }
            set { SetValue(IsSubmenuOpenVisualProperty, value); }
        }
        #endregion

        #region IsCheckable

        /// <summary>
        /// Gets a value indicating whether this item is checkable (has a checkbox on the left) or not.
        /// </summary>
        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }
        #endregion

        #region IsChecked

        /// <summary>
        /// Gets a value indicating whether this item is checked (has a checkbox on the left).
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        // Checked and Unchecked are raised only for checkable items whose template is applied. The
        // group update with the root list runs in every case, but only when a root list is found.
        private void OnIsCheckedChanged()
        {
            if (IsCheckable && _elementCheckIcon != null)
            {
                _elementCheckIcon.IsChecked = IsChecked;
                var arg = new SourcedEventArgs() { Source = this };
                if (IsChecked)
                    OnChecked(arg);
                else
                    OnUnchecked(arg);
            }
            var menu = RootPresenter as C1MenuList;
            menu?.UpdateGroupChecks(this);
        }
        #endregion

        #region IsHighligted

        /// <summary>
        /// Gets a value indicating whether this item is highlighted or not.
        /// </summary>
        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }
        private void OnIsHighlightedChanged(bool oldValue, bool newValue)
        {
            if (IsUIInitialized)
            {
                // The root's HighlightedItem is updated only on a false-to-true change, so
                // clearing the highlight never resets it.
                if (!oldValue && IsHighlighted)
                    Menu.HighlightedItem = this;

                // When IsHighlightSupported is false, neither highlighting nor unhighlighting
                // changes the visual state.
                if (IsHighlightSupported)
                    ChangeVisualStateHighlighted(true);
            }
        }
        #endregion

        #region GroupName

        /// <summary>
        /// Gets or sets the name of the group which this item belongs to, used when IsCheckable=true to get mutual exclusive behavior.
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }
        private void OnGroupNameChanged(string oldValue, string newValue)
        {
            // Group name changes made before the template is applied are not moved here.
            // OnItemsChanged registers the item under its name at that time instead.
            if (IsUIInitialized)
                UpdateGroupChecks(oldValue, newValue);
        }
        #endregion

        #region SubMenuMaxHeight

        /// <summary>
        /// Gets or sets the maximum height of the pop-up submenu.
        /// </summary>
        public double SubMenuMaxHeight
        {
            get { return (double)GetValue(SubMenuMaxHeightProperty); }
            set { SetValue(SubMenuMaxHeightProperty, value); }
        }
        #endregion

        #region Command

        /// <summary>
        /// Gets or sets the command to invoke when this item is clicked.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        // The handler is removed from the old command so that command no longer refreshes this
        // item. Enablement is then re-evaluated once for the new command.
        private void OnCommandChanged(ICommand oldValue, ICommand newValue)
        {
            if (oldValue != null)
                oldValue.CanExecuteChanged -= RefreshCommandCanExecute;
            if (Command != null)
                Command.CanExecuteChanged += RefreshCommandCanExecute;

            RefreshCommandCanExecute(this, EventArgs.Empty);

            // when no Header is set, a RoutedUICommand supplies its text as the header.
            if (Header == null && Command is RoutedUICommand uiCommand)
                Header = uiCommand.Text;
        }
        #endregion

        #region CommandParameter
        /// <summary>
        /// Gets or sets the command parameter to pass to <see cref="Command"/> when it's executed.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }
        private void OnCommandParameterChanged()
        {
            RefreshCommandCanExecute(this, EventArgs.Empty);
        }
        #endregion

        #region InputGestureText

        /// <summary>
        /// Gets or sets a human readable string for keyboard shortcut.
        /// </summary>
        [Obsolete("Use HotKey instead.", true)]
        public string InputGestureText
        {
            get { return (string)GetValue(InputGestureTextProperty); }
            set { SetValue(InputGestureTextProperty, value); }
        }
        #endregion

        #region HotKey
        /// <summary>
        /// Gets or sets a value indicating the hotkey of this item.
        /// </summary>
        public string HotKey
        {
            get { return (string)GetValue(HotKeyProperty); }
            set { SetValue(HotKeyProperty, value); }
        }
        private void OnHotKeyChanged()
        {
            UpdateHotKeyVisibility();
        }
        #endregion

        #region OpenIconStyle
        /// <summary>
        /// Gets or sets the style of open icon in the context menu
        /// </summary>
        public Style OpenIconStyle
        {
            get { return (Style)GetValue(OpenIconStyleProperty); }
            set { SetValue(OpenIconStyleProperty, value); }
        }
        #endregion

        #region PopupStyle
        /// <summary>
        /// Gets or sets the style of popup in the context menu
        /// </summary>
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }
        #endregion

        #region SeparatorStyle
        /// <summary>
        /// Gets or sets the style of seperator.
        /// </summary>
        public Style SeparatorStyle
        {
            get { return (Style)GetValue(SeparatorStyleProperty); }
            set { SetValue(SeparatorStyleProperty, value); }
        }
        #endregion

        #region MenuStyle
        /// <summary>
        /// Gets or sets the style of submenu.
        /// </summary>
        public Style MenuStyle
        {
            get { return (Style)GetValue(MenuStyleProperty); }
            set { SetValue(MenuStyleProperty, value); }
        }
        #endregion

        #region IsIndented
        /// <summary>
        /// Gets or sets a value indicating whether the item should be identated or not.
        /// </summary>
        public bool IsIndented
        {
            get { return (bool)GetValue(IsIndentedProperty); }
            set { SetValue(IsIndentedProperty, value); }
        }

        private void OnIsIndentedChanged()
        {
            ChangeVisualStateIndented(true);
        }

        #endregion

        #region IndentBackground
        /// <summary>
        /// Gets or sets the background of the identation part in the item.
        /// </summary>
        public Brush IndentBackground
        {
            get { return (Brush)GetValue(IndentBackgroundProperty); }
            set { SetValue(IndentBackgroundProperty, value); }
        }
        #endregion IndentBackground

        #region OpenIconTemplate

        /// <summary>
        /// Gets or sets the open icon template to use as open icon.
        /// </summary>
        public C1IconTemplate OpenIconTemplate
        {
            get { return (C1IconTemplate)GetValue(OpenIconTemplateProperty); }
            set { SetValue(OpenIconTemplateProperty, value); }
        }
        #endregion OpenIconTemplate

        #region ShowOpenIcon

        /// <summary>
        /// Gets or sets a value indicating whether submenu icon should be shown or not.
        /// </summary>
        public bool ShowOpenIcon
        {
            get { return (bool)GetValue(ShowOpenIconProperty); }
            set { SetValue(ShowOpenIconProperty, value); }
        }

        // OpenIconVisibility is derived, so a change to ShowOpenIcon has to be announced
        // explicitly.
        private void OnShowOpenIconChanged()
        {
            OnPropertyChanged(nameof(OpenIconVisibility));
        }

        #endregion

        #region HighlightedBackground

        /// <summary>
        /// Gets or sets the background of the item when highlighted.
        /// </summary>
        public Brush HighlightedBackground
        {
            get { return (Brush)GetValue(HighlightedBackgroundProperty); }
            set { SetValue(HighlightedBackgroundProperty, value); }
        }
        #endregion HighlightedBackground

        #region IsHighlightSupported

        /// <summary>
        /// Gets or sets a value indicating whether item should be highlighted or not.
        /// </summary>
        [DefaultValue(true)]
        public bool IsHighlightSupported
        {
            get { return (bool)GetValue(IsHighlightSupportedProperty); }
            set { SetValue(IsHighlightSupportedProperty, value); }
        }
        #endregion IsHighlightSupported

        #region OpenedBackground

        /// <summary>
        /// Gets or sets the background of item when submenu is open.
        /// </summary>
        public Brush OpenedBackground
        {
            get { return (Brush)GetValue(OpenedBackgroundProperty); }
            set { SetValue(OpenedBackgroundProperty, value); }
        }
        #endregion OpenedBackground

        #endregion

        #region ** visual state

        /// <summary>
        /// Changes the control's visual state.
        /// </summary>
        /// <param name="useTransitions">
        /// A value indicating whether to use transitions when updating the visual state.
        /// </param>
        protected void ChangeVisualStateOpened(bool useTransitions)
        {
            if (IsSubmenuOpenVisual)
                VisualStateManagerEx.GoToState(this, "Opened", useTransitions);
            else
                VisualStateManagerEx.GoToState(this, "Closed", useTransitions);
        }

        /// <summary>
        /// Changes the control's visual state.
        /// </summary>
        /// <param name="useTransitions">
        /// A value indicating whether to use transitions when updating the visual state.
        /// </param>
        protected void ChangeVisualStateHighlighted(bool useTransitions)
        {
            if (IsHighlighted)
                VisualStateManagerEx.GoToState(this, "Highlighted", useTransitions);
            else
                VisualStateManagerEx.GoToState(this, "NonHighlighted", useTransitions);
        }

        /// <summary>
        /// Changes the control's visual state.
        /// </summary>
        /// <param name="useTransitions">
        /// A value indicating whether to use transitions when updating the visual state.
        /// </param>
        protected void ChangeVisualStateIndented(bool useTransitions)
        {
            if (IsIndented)
                VisualStateManagerEx.GoToState(this, "Indented", useTransitions);
            else
                VisualStateManagerEx.GoToState(this, "NonIndented", useTransitions);
        }
        #endregion
    }
}
