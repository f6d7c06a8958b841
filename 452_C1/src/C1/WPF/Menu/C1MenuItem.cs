/*
 * A WPF menu item control that can hold nested items in a popup submenu, act as a checkable or
 * radio-grouped entry, invoke an ICommand, and show an icon and hot key text. Its state lives in
 * dependency properties registered in the static constructor, and their change callbacks drive
 * template parts that are fetched in OnApplyTemplate; the IsUIInitialized flag keeps most UI work
 * from running before a template exists. Opening and closing go through OnSubmenuOpening and
 * OnSubmenuClosing, which raise cancellable events, notify the root Menu and then set
 * IsSubmenuOpen, whose callback shows or hides the popup and raises the opened or closed events.
 * Mouse, tap and access-key input reach MenuBehavior and OnClick, which raises Click, notifies the
 * menu and runs the command. Command availability and IsEnabled both end in ToggleIsEnabled, which
 * sets hit testing and the Normal or Disabled visual state.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF.Input;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.Util.Licensing;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Describes a nested item within a <see cref="C1MenuItem"/> or a <see cref="C1Menu"/>.
    /// </summary>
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
    [StyleTypedProperty(Property = "OpenIconStyle", StyleTargetType = typeof(ContentControl))]
    [StyleTypedProperty(Property = "PopupStyle", StyleTargetType = typeof(C1Border))]
    [StyleTypedProperty(Property = "SeparatorStyle", StyleTargetType = typeof(C1MenuSeparator))]
    [StyleTypedProperty(Property = "MenuStyle", StyleTargetType = typeof(C1MenuList))]
    public class C1MenuItem : C1HierarchicalPresenter, INotifyPropertyChanged, IComponent, IDisposable
    {
        #region static initialize

        [C1DependencyProperty]
        private TextAlignment _textAlignment;
        [C1DependencyProperty]
        private TextDecorationCollection _textDecorations;
        [C1DependencyProperty]
        private TextWrapping _textWrapping;
        [C1DependencyProperty]
        private object _icon;
        [C1DependencyProperty]
        private C1IconTemplate _iconTemplate;
        [C1DependencyProperty]
        private bool _isSubmenuOpen;
        [C1DependencyProperty]
        private bool _isSubmenuOpenVisual;
        [C1DependencyProperty]
        private bool _isCheckable;
        [C1DependencyProperty]
        private bool _isChecked;
        // OnChangedNeedsValues is set only on the three fields whose registered callbacks pass old
        // and new values on (IsHighlighted, GroupName and Command).
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private bool _isHighlighted;
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private string _groupName;
        // The initializer matches the registered default of PositiveInfinity, which puts no cap on
        // the submenu height.
        [C1DependencyProperty]
        private double _subMenuMaxHeight = double.PositiveInfinity;
        [C1DependencyProperty(OnChangedNeedsValues = true)]
        private ICommand _command;
        [C1DependencyProperty]
        private object _commandParameter;
        // Marked obsolete as an error, so any code that uses it fails to compile; the static
        // constructor registers the matching property with a string literal for its name.
        [C1DependencyProperty]
        [Obsolete("Use HotKey instead.", true)]
        private string _inputGestureText;
        [C1DependencyProperty]
        private string _hotKey;
        [C1DependencyProperty]
        private Style _openIconStyle;
        [C1DependencyProperty]
        private Style _popupStyle;
        [C1DependencyProperty]
        private Style _separatorStyle;
        [C1DependencyProperty]
        private Style _menuStyle;
        [C1DependencyProperty]
        private bool _isIndented;
        [C1DependencyProperty]
        private Brush _indentBackground;
        [C1DependencyProperty]
        private C1IconTemplate _openIconTemplate;
        [C1DependencyProperty]
        private bool _showOpenIcon = true;
        [C1DependencyProperty]
        private Brush _highlightedBackground;
        [DefaultValue(true)]
        [C1DependencyProperty]
        private bool _isHighlightSupported = true;
        [C1DependencyProperty]
        private Brush _openedBackground;

        // Registers every dependency property with its default value and a change callback; an
        // empty lambda means the value only feeds bindings or the template, with no code reacting
        // here. All identifiers are assigned before any instance exists, because the static
        // constructor runs before the first construction.
        static C1MenuItem()
        {
            // register all properties
            TextAlignmentProperty = DependencyPropertyEx.Register<C1MenuItem, TextAlignment>(nameof(TextAlignment), TextAlignment.Left, null,
                (C1MenuItem c, TextAlignment o, TextAlignment n) => { });
            TextDecorationsProperty = DependencyPropertyEx.Register<C1MenuItem, TextDecorationCollection>(nameof(TextDecorations), null, null,
                (C1MenuItem c, TextDecorationCollection o, TextDecorationCollection n) => { });
            TextWrappingProperty = DependencyPropertyEx.Register<C1MenuItem, TextWrapping>(nameof(TextWrapping), TextWrapping.NoWrap, null,
                (C1MenuItem c, TextWrapping o, TextWrapping n) => { });
            IconProperty = DependencyPropertyEx.Register<C1MenuItem, object>(nameof(Icon), null, null,
                (C1MenuItem c, object o, object n) => { c.OnIconChanged(); });
            IconTemplateProperty = DependencyPropertyEx.Register<C1MenuItem, C1IconTemplate>(nameof(IconTemplate), null, null,
                (C1MenuItem c, C1IconTemplate o, C1IconTemplate n) => { });
            // Opening and closing the popup is driven entirely from this callback, so setting
            // IsSubmenuOpen directly skips the cancellable Opening and Closing events that
            // OnSubmenuOpening and OnSubmenuClosing raise.
            IsSubmenuOpenProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsSubmenuOpen), false, null,
                (C1MenuItem c, bool o, bool n) => { c.OnIsSubmenuOpenChanged(); });
            IsSubmenuOpenVisualProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsSubmenuOpenVisual), false, null,
                (C1MenuItem c, bool o, bool n) => { });
            IsCheckableProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsCheckable), false, null,
                (C1MenuItem c, bool o, bool n) => { });
            // Check changes also push group updates to the root list, so checking one item can
            // affect others that share its GroupName.
            IsCheckedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsChecked), false, null,
                (C1MenuItem c, bool o, bool n) => { c.OnIsCheckedChanged(); });
            // The old value is passed on so that only a false-to-true change registers the item as
            // the menu's highlighted item.
            IsHighlightedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsHighlighted), false, null,
                (C1MenuItem c, bool o, bool n) => { c.OnIsHighlightedChanged(o, n); });
            GroupNameProperty = DependencyPropertyEx.Register<C1MenuItem, string>(nameof(GroupName), null, null,
                (C1MenuItem c, string o, string n) => { c.OnGroupNameChanged(o, n); });
            SubMenuMaxHeightProperty = DependencyPropertyEx.Register<C1MenuItem, double>(nameof(SubMenuMaxHeight), double.PositiveInfinity, null,
                (C1MenuItem c, double o, double n) => { });
            CommandProperty = DependencyPropertyEx.Register<C1MenuItem, ICommand>(nameof(Command), null, null,
                (C1MenuItem c, ICommand o, ICommand n) => { c.OnCommandChanged(o, n); });
            CommandParameterProperty = DependencyPropertyEx.Register<C1MenuItem, object>(nameof(CommandParameter), null, null,
                (C1MenuItem c, object o, object n) => { c.OnCommandParameterChanged(); });
            // Registered by a string literal instead of nameof, unlike the other properties.
            InputGestureTextProperty = DependencyPropertyEx.Register<C1MenuItem, string>("InputGestureText", null, null,
                (C1MenuItem c, string o, string n) => { });
            HotKeyProperty = DependencyPropertyEx.Register<C1MenuItem, string>(nameof(HotKey), null, null,
                (C1MenuItem c, string o, string n) => { c.OnHotKeyChanged(); });
            OpenIconStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(OpenIconStyle), null, null,
                (C1MenuItem c, Style o, Style n) => { });
            PopupStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(PopupStyle), null, null,
                (C1MenuItem c, Style o, Style n) => { });
            SeparatorStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(SeparatorStyle), null, null,
                (C1MenuItem c, Style o, Style n) => { });
            MenuStyleProperty = DependencyPropertyEx.Register<C1MenuItem, Style>(nameof(MenuStyle), null, null,
                (C1MenuItem c, Style o, Style n) => { });
            IsIndentedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsIndented), false, null,
                (C1MenuItem c, bool o, bool n) => { c.OnIsIndentedChanged(); });
            IndentBackgroundProperty = DependencyPropertyEx.Register<C1MenuItem, Brush>(nameof(IndentBackground), null, null,
                (C1MenuItem c, Brush o, Brush n) => { });
            OpenIconTemplateProperty = DependencyPropertyEx.Register<C1MenuItem, C1IconTemplate>(nameof(OpenIconTemplate), null, null,
                (C1MenuItem c, C1IconTemplate o, C1IconTemplate n) => { });
            // Defaults to true, so items with children show the open arrow unless this is turned
            // off.
            ShowOpenIconProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(ShowOpenIcon), true, null,
                (C1MenuItem c, bool o, bool n) => { c.OnShowOpenIconChanged(); });
            HighlightedBackgroundProperty = DependencyPropertyEx.Register<C1MenuItem, Brush>(nameof(HighlightedBackground), null, null,
                (C1MenuItem c, Brush o, Brush n) => { });
            // Registered default of true matches the DefaultValue attribute on the property.
            IsHighlightSupportedProperty = DependencyPropertyEx.Register<C1MenuItem, bool>(nameof(IsHighlightSupported), true, null,
                (C1MenuItem c, bool o, bool n) => { });
            OpenedBackgroundProperty = DependencyPropertyEx.Register<C1MenuItem, Brush>(nameof(OpenedBackground), null, null,
                (C1MenuItem c, Brush o, Brush n) => { });

            // Overrides the default style key so WPF looks up the theme style keyed by this exact
            // type rather than the base presenter's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MenuItem), new FrameworkPropertyMetadata(typeof(C1MenuItem)));

            // Runs after registration so the class-wide access key handler is attached once for
            // the type.
            InitializeStatic();
        }

        #endregion

        #region Fields

        // Snapshot of IsEnabled taken at the end of InitializeUI.
        private bool _isEnabled;
        // Template parts assigned in OnApplyTemplate through GetTemplateChild with as-casts, so
        // each stays null before a template is applied or when the template has no part with that
        // name and type.
        private C1MenuList _elementMenuList;
        private Grid _elementHeaderPanel;
        private ContentControl _elementOpenIcon;
        private ContentControl _elementMenuIcon;
        private C1CheckBox _elementCheckIcon;
        private C1Popup _elementSubItemsPopup;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// Gets or sets the horizontal alignment of text content.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TextAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty;

        /// <summary>
        /// Gets or sets the text decorations to apply to the header content.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TextDecorations"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty;

        /// <summary>
        /// Gets or sets a value that determines how a text string wraps within the content area of a menu item.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TextWrapping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty;

        /// <summary>
        /// Gets or sets the icon for the menu item.
        /// </summary>
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty;

        // Only Icon changes reach UpdateIcon; an IconTemplate change alone is picked up on the
        // next Icon change or template application.
        private void OnIconChanged()
        {
            UpdateIcon();
        }

        /// <summary>
        /// Gets or sets the template of the icon.
        /// </summary>
        public C1IconTemplate IconTemplate
        {
            get { return (C1IconTemplate)GetValue(IconTemplateProperty); }
            set { SetValue(IconTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconTemplateProperty;

        /// <summary>
        /// Gets or sets a value that determines whether the submenu of the current <see cref="C1MenuItem"/> is open.
        /// </summary>
        public bool IsSubmenuOpen
        {
            get { return (bool)GetValue(IsSubmenuOpenProperty); }
            set { SetValue(IsSubmenuOpenProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsSubmenuOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubmenuOpenProperty;

        // Does nothing before the template is applied; InitializeUI replays this method when
        // IsSubmenuOpen is already true at that point, so a value set early still takes effect.
        private void OnIsSubmenuOpenChanged()
        {
            if (IsUIInitialized)
            {
                // The visual flag needs both an open request and child items: an item with zero
                // children set open gets false here, stays in the Closed state, and Open still
                // collapses its siblings but shows no popup.
                IsSubmenuOpenVisual = IsSubmenuOpen && HasContent;
                if (IsSubmenuOpen)
                {
                    // The popup is opened before SubmenuOpened is raised, so handlers see the
                    // submenu already shown.
                    Open();
                    OnSubmenuOpened(new SourcedEventArgs { Source = this });
                }
                else
                {
                    Close();
                    OnSubmenuClosed(new SourcedEventArgs { Source = this });
                }
                // Runs after IsSubmenuOpenVisual is recomputed above, so the visual state matches
                // the new value.
                ChangeVisualStateOpened(true);
            }
        }

        /// <summary>
        /// Gets the value that determines whether the menu item is open.
        /// </summary>
        public bool IsSubmenuOpenVisual
        {
            get { return (bool)GetValue(IsSubmenuOpenVisualProperty); }
            set { SetValue(IsSubmenuOpenVisualProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsSubmenuOpenVisual"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubmenuOpenVisualProperty;

        /// <summary>
        /// Gets or sets a value that determines whether the current <see cref="C1MenuItem"/> is checkable.
        /// </summary>
        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsCheckable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckableProperty;

        /// <summary>
        /// Gets or sets a value that determines whether the current <see cref="C1MenuItem"/> is checked.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty;

        // The check box part and the Checked or Unchecked events are handled only when the item is
        // checkable and the template supplied a CheckIcon; the group update below runs in every
        // case.
        private void OnIsCheckedChanged()
        {
            if (IsCheckable && _elementCheckIcon != null)
            {
                _elementCheckIcon.IsChecked = IsChecked;
                var args = new SourcedEventArgs { Source = this };
                // The comparison with true is on a plain bool, so it has the same effect as
                // testing IsChecked alone.
                if (IsChecked == true)
                {
                    OnChecked(args);
                }
                else
                {
                    OnUnchecked(args);
                }
            }

            // RootPresenter comes from the base presenter; when it is not a C1MenuList, for
            // example before the item is attached, no group recalculation happens.
            C1MenuList rootPresenter = RootPresenter as C1MenuList;
            if (rootPresenter != null)
            {
                rootPresenter.UpdateGroupChecks(this);
            }
        }

        /// <summary>
        /// Gets or sets whether the item is highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsHighlighted"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty;

        // Ignored until the template is applied; InitializeUI replays it for an item that was
        // highlighted earlier.
        private void OnIsHighlightedChanged(bool oldValue, bool newValue)
        {
            if (IsUIInitialized)
            {
                // Only the false-to-true edge sets Menu.HighlightedItem; turning the highlight off
                // leaves whatever the menu holds unchanged.
                if (!oldValue && IsHighlighted)
                {
                    Menu.HighlightedItem = this;
                }
                // With highlighting unsupported, the Highlighted property still changes but the
                // visual state stays where it was.
                if (IsHighlightSupported)
                {
                    ChangeVisualStateHighlighted(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the radio button group that the <see cref="C1MenuItem"/> below to.
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="GroupName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty;

        // Changes made before the template exists are not pushed here; OnItemsChanged on the
        // parent registers each added item under its current group name instead.
        private void OnGroupNameChanged(string oldValue, string newValue)
        {
            if (IsUIInitialized)
            {
                UpdateGroupChecks(oldValue, newValue);
            }
        }

        /// <summary>
        /// Gets or sets the maximum height of the popup.
        /// </summary>
        public double SubMenuMaxHeight
        {
            get { return (double)GetValue(SubMenuMaxHeightProperty); }
            set { SetValue(SubMenuMaxHeightProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SubMenuMaxHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubMenuMaxHeightProperty;

        /// <summary>
        /// Gets or sets the command associated to menu item.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty;

        // Moves the CanExecuteChanged subscription from the old command to the new one, so only
        // the current command can refresh the enabled state.
        private void OnCommandChanged(ICommand oldValue, ICommand newValue)
        {
            if (oldValue != null)
            { oldValue.CanExecuteChanged -= RefreshCommandCanExecute; }
            if (Command != null)
            { Command.CanExecuteChanged += RefreshCommandCanExecute; }
            // Recomputes the enabled state at once, because the new command (or none) may differ
            // in CanExecute from the previous one.
            RefreshCommandCanExecute(this, EventArgs.Empty);

            // The command text fills the header only while Header is null, so a header set
            // explicitly is never replaced; a command that is not a RoutedUICommand leaves the
            // header alone.
            if (Header == null && Command is RoutedUICommand)
            {
                Header = ((RoutedUICommand)Command).Text;
            }
        }

        /// <summary>
        /// Gets or sets the command parameter associated to menu item.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="CommandParameter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty;

        // CanExecute takes the parameter, so a new parameter can enable or disable the item
        // without any command event.
        private void OnCommandParameterChanged()
        {
            RefreshCommandCanExecute(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the key stroke description of command.
        /// </summary>
        [Obsolete("Use HotKey instead.", true)]
        public string InputGestureText
        {
            get { return (string)GetValue(InputGestureTextProperty); }
            set { SetValue(InputGestureTextProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="InputGestureText"/> dependency property.
        /// </summary>
        [Obsolete]
        public static readonly DependencyProperty InputGestureTextProperty;

        /// <summary>
        /// Gets or sets the key stroke description of command.
        /// </summary>
        public string HotKey
        {
            get { return (string)GetValue(HotKeyProperty); }
            set { SetValue(HotKeyProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HotKey"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HotKeyProperty;

        private void OnHotKeyChanged()
        {
            UpdateHotKeyVisibility();
        }

        // HotKeyVisibility is a plain CLR property, so bindings learn of the change only through
        // the PropertyChanged event raised here.
        private void UpdateHotKeyVisibility()
        {
            // Null, empty and whitespace-only keys all collapse the hot key text, so a key of " "
            // is hidden just like null.
            HotKeyVisibility = string.IsNullOrWhiteSpace(HotKey) ? Visibility.Collapsed : Visibility.Visible;
            OnPropertyChanged(nameof(HotKeyVisibility));
        }

        /// <summary>
        /// Gets the visibility state of <see cref="HotKey"/>.
        /// </summary>
        public Visibility HotKeyVisibility { get; private set; } = Visibility.Collapsed;

        /// <summary>
        /// Gets or sets the style for ContentControl of OpenIcon.
        /// </summary>
        public Style OpenIconStyle
        {
            get { return (Style)GetValue(OpenIconStyleProperty); }
            set { SetValue(OpenIconStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="OpenIconStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconStyleProperty;

        /// <summary>
        /// Gets or sets the style for <see cref="C1Popup"/> of submenu.
        /// </summary>
        public Style PopupStyle
        {
            get { return (Style)GetValue(PopupStyleProperty); }
            set { SetValue(PopupStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PopupStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PopupStyleProperty;

        /// <summary>
        /// Gets or sets the style for menu item separator.
        /// </summary>
        public Style SeparatorStyle
        {
            get { return (Style)GetValue(SeparatorStyleProperty); }
            set { SetValue(SeparatorStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SeparatorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeparatorStyleProperty;

        /// <summary>
        /// Gets or sets the style for the submenu list.
        /// </summary>
        public Style MenuStyle
        {
            get { return (Style)GetValue(MenuStyleProperty); }
            set { SetValue(MenuStyleProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MenuStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MenuStyleProperty;

        /// <summary>
        /// Gets or set the value that determines whether the item is indented.
        /// </summary>
        public bool IsIndented
        {
            get { return (bool)GetValue(IsIndentedProperty); }
            set { SetValue(IsIndentedProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsIndented"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsIndentedProperty;

        private void OnIsIndentedChanged()
        {
            ChangeVisualStateIndented(true);
        }

        /// <summary>
        /// Gets or sets the background of MenuItem that is indented.
        /// </summary>
        public Brush IndentBackground
        {
            get { return (Brush)GetValue(IndentBackgroundProperty); }
            set { SetValue(IndentBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IndentBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IndentBackgroundProperty;

        /// <summary>
        /// Gets or sets the template used to display the icon of sub-menu item.
        /// </summary>
        public C1IconTemplate OpenIconTemplate
        {
            get { return (C1IconTemplate)GetValue(OpenIconTemplateProperty); }
            set { SetValue(OpenIconTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="OpenIconTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenIconTemplateProperty;

        /// <summary>
        /// Gets or sets whether the open icon of the sub-menu is shown.
        /// </summary>
        public bool ShowOpenIcon
        {
            get { return (bool)GetValue(ShowOpenIconProperty); }
            set { SetValue(ShowOpenIconProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowOpenIcon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowOpenIconProperty;

        // OpenIconVisibility is computed from ShowOpenIcon and HasContent, so it has to be
        // announced through INotifyPropertyChanged whenever either input changes.
        private void OnShowOpenIconChanged()
        {
            OnPropertyChanged("OpenIconVisibility");
        }

        /// <summary>
        /// Gets or sets the highlighted background color.
        /// </summary>
        public Brush HighlightedBackground
        {
            get { return (Brush)GetValue(HighlightedBackgroundProperty); }
            set { SetValue(HighlightedBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="HighlightedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightedBackgroundProperty;

        /// <summary>
        /// Gets or sets whether the component support highlighting.
        /// </summary>
        [DefaultValue(true)]
        public bool IsHighlightSupported
        {
            get { return (bool)GetValue(IsHighlightSupportedProperty); }
            set { SetValue(IsHighlightSupportedProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="IsHighlightSupported"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHighlightSupportedProperty;

        /// <summary>
        /// Gets or sets the background color of the item when menu is opened.
        /// </summary>
        public Brush OpenedBackground
        {
            get { return (Brush)GetValue(OpenedBackgroundProperty); }
            set { SetValue(OpenedBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="OpenedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty;

        #endregion Dependency Properties

        #region Object Model

        /// <summary>
        /// Occurs when the user clicks a <see cref="C1MenuItem"/> control.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// Occurs when a <see cref="C1MenuItem"/> is opened.
        /// </summary>
        public event EventHandler<SourcedEventArgs> SubmenuOpened;

        /// <summary>
        /// Occurs when a <see cref="C1MenuItem"/> is closed.
        /// </summary>
        public event EventHandler<SourcedEventArgs> SubmenuClosed;

        /// <summary>
        /// Occurs before a <see cref="C1MenuItem"/> is opened.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> SubmenuOpening;

        /// <summary>
        /// Occurs before a <see cref="C1MenuItem"/> is closed.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> SubmenuClosing;

        /// <summary>
        /// Occurs when a <see cref="C1MenuItem"/> is checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Checked;

        /// <summary>
        /// Occurs when a <see cref="C1MenuItem"/> is unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Unchecked;

        /// <summary>
        /// Raises the <see cref="SubmenuOpened"/> event.
        /// </summary>
        /// <param name="e">Event data</param>
        protected virtual void OnSubmenuOpened(SourcedEventArgs e)
        {
            // Local handlers run first, then the root menu is notified; Menu walks up through
            // MenuList, so MenuList has to be assigned by this point.
            if (SubmenuOpened != null)
            {
                SubmenuOpened(this, e);
            }
            Menu.OnItemOpened(e);
        }

        /// <summary>
        /// Raises the <see cref="SubmenuClosed"/> event.
        /// </summary>
        /// <param name="e">Event data</param>
        protected virtual void OnSubmenuClosed(SourcedEventArgs e)
        {
            if (SubmenuClosed != null)
            {
                SubmenuClosed(this, e);
            }
            Menu.OnItemClosed(e);
        }
        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">Event data</param>
        protected virtual void OnClick(SourcedEventArgs e)
        {
            // Handlers see the click before any command runs, and IsChecked has already been
            // toggled by the callers that flip it.
            if (Click != null)
            {
                Click(this, e);
            }
            Menu.OnItemClick(e);
            // CanExecute is checked again at click time with the current parameter, so a command
            // that became unavailable after the last refresh does not run.
            if (Command != null && IsEnabled && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Raises the <see cref="SubmenuClosing"/> event.
        /// </summary>
        /// <param name="e">Event data</param>
        protected internal virtual void OnSubmenuClosing(CancelSourceEventArgs e)
        {
            // Only an open item takes part; closing an item that is already closed does nothing
            // and leaves e untouched.
            if (IsSubmenuOpen)
            {
                bool cancel = false;
                // Each child container is asked to close first, recursively down the tree;
                // children that do not cancel close immediately even if a sibling cancels.
                foreach (var item in MenuItems)
                {
                    var args = new CancelSourceEventArgs() { Source = item, Cancel = false };
                    item.OnSubmenuClosing(args);
                    cancel |= args.Cancel;
                }
                // Overwrites whatever Cancel the caller passed with the children's combined
                // result: with three children and one cancelling, e.Cancel becomes true, and the
                // handlers below may still set it back to false.
                e.Cancel = cancel;
                if (SubmenuClosing != null)
                {
                    SubmenuClosing(this, e);
                }
                Menu.OnItemClosing(e);
                // Setting IsSubmenuOpen to false runs its callback, which closes the popup and
                // raises SubmenuClosed.
                if (!e.Cancel)
                { IsSubmenuOpen = false; }
            }
        }
        /// <summary>
        /// Raises the <see cref="SubmenuOpening"/> event.
        /// </summary>
        /// <param name="e">Event data</param>
        protected internal virtual void OnSubmenuOpening(CancelSourceEventArgs e)
        {
            // Only a closed item takes part; e.Cancel is not reset, so a caller that passes Cancel
            // true prevents the open unless a handler clears it.
            if (!IsSubmenuOpen)
            {
                SubmenuOpening?.Invoke(this, e);
                Menu.OnItemOpening(e);
                // The property callback does the actual opening, so Open runs only after handlers
                // and the menu have had a chance to cancel.
                if (!e.Cancel)
                { IsSubmenuOpen = true; }
            }
        }

        /// <summary>
        /// Raises the <see cref="Checked"/> event.
        /// </summary>
        /// <param name="e">Event data</param>
        protected virtual void OnChecked(SourcedEventArgs e)
        {
            // Both Checked and Unchecked notify the root menu after local handlers.
            if (Checked != null)
            {
                Checked(this, e);
            }
            Menu.OnItemChecked(e);
        }

        /// <summary>
        /// Raises the <see cref="Unchecked"/> event.
        /// </summary>
        /// <param name="e">Event data</param>
        protected virtual void OnUnchecked(SourcedEventArgs e)
        {
            if (Unchecked != null)
            {
                Unchecked(this, e);
            }
            Menu.OnItemUnchecked(e);
        }
        #endregion Object Model

        #region Private region
        // Does nothing until the template supplies a MenuIcon; the part is shown when either Icon
        // or IconTemplate is set, and both values are copied across even when null.
        private void UpdateIcon()
        {
            if (_elementMenuIcon != null)
            {
                _elementMenuIcon.Visibility = Icon != null || IconTemplate != null ? Visibility.Visible : Visibility.Collapsed;
                _elementMenuIcon.Content = Icon;
                _elementMenuIcon.ContentTemplate = IconTemplate;
            }
        }

        // Without a behavior object the hover is ignored entirely, including the highlight update.
        protected internal virtual void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (MenuBehavior == null)
            {
                return;
            }
            MenuBehavior.OnMouseEnter(sender, e);
            // Highlight follows IsMouseOver read after the behavior has handled the event, rather
            // than simply being set true.
            IsHighlighted = IsMouseOver;
        }
        protected internal virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (MenuBehavior == null)
            {
                return;
            }
            MenuBehavior.OnMouseLeave(sender, e);
            IsHighlighted = IsMouseOver;
        }

        // Marks the right-button press handled so it stops bubbling to ancestor elements after the
        // base handling.
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            e.Handled = true;
        }
        // Expects MenuBehavior to be assigned, since it is called without a null check.
        internal virtual void OnMouseClick(object sender, MouseEventArgs e)
        {
            if (IsCheckable)
            {
                // Toggled before Click is raised, so Click handlers and the command already see
                // the new IsChecked value.
                IsChecked = !IsChecked;
            }
            MenuBehavior.OnMouseClick(sender, e);
            // Keyboard focus goes to the root menu list rather than to this item.
            Keyboard.Focus(Menu);
            OnClick(new SourcedEventArgs { Source = this });
        }

        #endregion Private region

        /// <summary>
        /// C1MenuItem local Theme.
        /// </summary>
        internal ThemeEx Theme { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuItem"/> class.
        /// </summary>
        public C1MenuItem()
        {
            // Theme context and license validation happen before the model hooks, so both are in
            // place before Loaded can fire.
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1MenuItem), this);
            InitializeModel();
        }

        #region Private

        // Set true in OnApplyTemplate and false in Dispose; property callbacks that touch template
        // parts or the popup check it first.
        private bool IsUIInitialized
        {
            get;
            set;
        }

        // Not assigned in this class; mouse enter and leave, clicks, access keys and HandleKey all
        // delegate to it.
        internal C1MenuItemBehavior MenuBehavior
        {
            get;
            set;
        }


        // Group membership is moved from the old name to the new one before checks are
        // recalculated for this item.
        internal void UpdateGroupChecks(string oldGroup, string newGroup)
        {
            Menu.MoveToGroupName(oldGroup, newGroup, this);
            Menu.UpdateGroupChecks(this);
        }

        private void RefreshCommandCanExecute(object sender, EventArgs e)
        {
            RefreshCommandIsEnableProperty();
        }

        // Combines IsEnabled with the command: IsEnabled true and Command null gives enabled,
        // while a command whose CanExecute returns false disables the item even though IsEnabled
        // stays true.
        private void RefreshCommandIsEnableProperty()
        {
            if (IsEnabled)
            {
                // CanExecute is evaluated with the current CommandParameter.
                bool isEnabled = Command == null || (Command.CanExecute(CommandParameter));
                ToggleIsEnabled(isEnabled);
            }
            else
            {
                ToggleIsEnabled(false);
            }
        }

        // Only hit testing and the Normal or Disabled visual state change; the IsEnabled property
        // itself is left as it is.
        private void ToggleIsEnabled(bool isEnabled)
        {
            if (isEnabled)
            {
                if (_elementHeaderPanel != null)
                {
                    _elementHeaderPanel.IsHitTestVisible = true;
                }
                IsHitTestVisible = true;

                VisualStateManagerEx.GoToState(this, "Normal", true);
            }
            else
            {
                if (_elementHeaderPanel != null)
                {
                    _elementHeaderPanel.IsHitTestVisible = false;
                }
                IsHitTestVisible = false;

                VisualStateManagerEx.GoToState(this, "Disabled", true);
            }
        }

        #endregion

        #region Overrides

        // A unique access key match acts like a mouse click: it toggles a checkable item, notifies
        // the behavior and raises Click.
        protected override void OnAccessKey(AccessKeyEventArgs e)
        {
            if (!e.IsMultiple)
            {
                if (IsCheckable)
                {
                    IsChecked = !IsChecked;
                }
                // The behavior gets null sender and event data here, since no mouse event exists
                // for an access key.
                MenuBehavior.OnMouseClick(null, null);
                OnClick(new SourcedEventArgs { Source = this });
            }
            else
            {
                // When several elements share the key, handling is left to the base class.
                base.OnAccessKey(e);
            }
        }

        #region Cache
        // Builds a new list on each access by mapping every entry in Items to its container, so
        // callers get a snapshot and repeated access repeats the scan.
        internal IList<C1MenuItem> MenuItems
        {
            get
            {
                IList<C1MenuItem> result = new List<C1MenuItem>();
                foreach (object item in Items)
                {
                    // Entries whose container is not a C1MenuItem, such as separators, are left
                    // out of the list.
                    C1MenuItem menuItem = GetContainer(item) as C1MenuItem;
                    if (menuItem != null)
                    { result.Add(menuItem); }
                }
                return result;
            }
        }

        #endregion Cache

        #endregion

        #region Accessibility Accessors

        /// <summary>
        /// Gets the menu that contains this item.
        /// </summary>
        public C1MenuList Menu
        {
            // Climbs through each list's ParentMenuItem until it reaches a list without a parent
            // item: a third-level item goes to its second-level parent, then to the first-level
            // item, whose MenuList is returned.
            get
            {
                if (MenuList.ParentMenuItem != null)
                {
                    return MenuList.ParentMenuItem.Menu;
                }
                else
                {
                    return MenuList;
                }
            }
        }

        /// <summary>
        ///  Gets the container list that holds this menu item. Null if the item is at the first level of a menu.
        /// </summary>
        public C1MenuList MenuList
        {
            get;
            internal set;
        }
        /// <summary>
        /// Gets the level of the item.
        /// </summary>
        public int Level
        {
            // Uses the assigned MenuList first, then a parent presenter that is a C1MenuList.
            get
            {
                if (MenuList != null)
                {
                    return MenuList.Level;
                }
                else if (ParentPresenter is C1MenuList)
                {
                    return ((C1MenuList)ParentPresenter).Level;
                }
                else
                {
                    // -1 means the item is in neither kind of list.
                    return -1;
                }
            }
        }

        /// <summary>
        /// Gets the parent item if the item is at second level or lower of the menu.
        /// </summary>
        public C1MenuItem ParentItem
        {
            // Follows the same two sources as Level, returning the item that owns the containing
            // list, or null when there is none.
            get
            {
                if (MenuList != null)
                {
                    return MenuList?.ParentMenuItem;
                }
                else if (ParentPresenter is C1MenuList)
                {
                    return ((C1MenuList)ParentPresenter).ParentMenuItem;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the position amongst its parent's children. Starting from zero.
        /// </summary>
        public int Index
        {
            get
            {
                // Position among the containers that share this item's parent, as returned by
                // GetParentContainers.
                return GetParentContainers<C1MenuItem>().IndexOf(this);
            }
        }

        internal C1MenuItem FirstLevelMenu
        {
            get { return GetFirstLevelMenu(this); }
        }

        // Recurses up through ParentItem until it finds a level-0 item; it returns null when the
        // chain ends before reaching level 0.
        private C1MenuItem GetFirstLevelMenu(C1MenuItem currentItem)
        {
            if (currentItem == null || currentItem.Level == 0)
            {
                return currentItem;
            }
            else
            {
                return GetFirstLevelMenu(currentItem.ParentItem);
            }
        }
        #endregion

        #region MenuItem
        // Returns whichever item the behavior selects for the key.
        internal C1MenuItem HandleKey(Key e)
        {
            return MenuBehavior.HandleKey(e);
        }

        // Needs the HeaderPanel part, because it is used without a null check.
        internal Rect Bounds
        {
            get
            {
                FrameworkElement parent = Menu;
                // The header panel's origin is transformed into the root menu's coordinates and
                // combined with its actual size, so the rectangle is relative to the Menu and not
                // to the window.
                return new Rect(_elementHeaderPanel.C1TransformToVisual(parent).Transform(new Point(0, 0)).X,
                    _elementHeaderPanel.C1TransformToVisual(parent).Transform(new Point(0, 0)).Y,
                    _elementHeaderPanel.ActualWidth, _elementHeaderPanel.ActualHeight);
            }
        }

        // Runs from the IsSubmenuOpen callback when the value becomes true.
        private void Open()
        {
            // Closes sibling submenus first, through the cancellable path, so only one branch at
            // this level stays open.
            CollapseSibling();
            if (HasContent)
            {
                if (ParentItem != null)
                {
                    // Asks the parent item to open; since OnSubmenuOpening does nothing for an
                    // item that is already open, this only reopens an ancestor that had closed.
                    ParentItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = ParentItem, Cancel = false });
                }

                // Auto-close areas are shown only for items that have children.
                Menu.ShowAutoCloseAreas();
                if (IsUIInitialized)
                {
                    // Skips items whose popup is already showing, so the transform and highlight
                    // are not applied again.
                    if (!_elementSubItemsPopup.IsOpen)
                    {
                        ShowSubItems();
                        // highlighted whenever dropdown menu is open
                        IsHighlighted = true;
                    }
                }
            }
        }

        // Also called from the popup's LayoutUpdated handler while it is open, so the offset is
        // reapplied after layout changes.
        internal void ShowSubItems()
        {
            if (!Menu.DetectBoundaries && Menu.Orientation == Orientation.Vertical)
            {
                // For a vertical menu without boundary detection the popup is moved right by the
                // item's width and up by its height, so a 120 by 24 item gives an offset of (120,
                // -24).
                _elementSubItemsPopup.RenderTransform = new TranslateTransform() { X = ActualWidth, Y = -ActualHeight };
            }
            _elementSubItemsPopup.IsOpen = true;
        }

        // Runs from the IsSubmenuOpen callback when the value becomes false.
        private void Close()
        {
            foreach (var item in MenuItems)
            {
                item.IsHighlighted = false;
            }
            // The popup is touched only when it can exist, that is when the item has children and
            // the template has been applied.
            if (HasContent && IsUIInitialized)
            {
                _elementSubItemsPopup.IsOpen = false;
            }
            // Auto-close areas are hidden even when no popup was open.
            Menu.HideAutoCloseAreas();
        }

        /// <summary>
        /// Close any popup in sibling of current item, including sibling of ancestor item.
        /// </summary>
        internal void CollapseSibling()
        {
            // Every container that shares this item's parent, except the item itself, is asked to
            // close through OnSubmenuClosing, which also closes their own descendants first.
            foreach (var parent in GetParentContainers<C1MenuItem>())
            {
                if (parent != this)
                {
                    parent.OnSubmenuClosing(new CancelSourceEventArgs() { Source = parent, Cancel = false });
                }
            }
        }
        #endregion

        #region Indicating Properties

        /// <summary>
        /// Gets a value that indicates whether this item has child items.
        /// </summary>
        public virtual bool HasContent
        {
            get
            {
                return HasItems;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the open icon is visible.
        /// </summary>
        public Visibility OpenIconVisibility
        {
            // Visible only when the item has children and ShowOpenIcon is true; for example, an
            // item with children and ShowOpenIcon false collapses the arrow.
            get { return HasContent && ShowOpenIcon ? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion

        #region Events
        // Any change to Items can change HasContent, so OpenIconVisibility is announced before the
        // new items are processed.
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("OpenIconVisibility");
            // A Reset carries no NewItems, so the whole current Items collection is treated as new
            // in that case.
            IList newItems =
                e.Action == NotifyCollectionChangedAction.Reset ?
                this.Items : e.NewItems;

            // The new items are captured before the base call, and each one is processed only
            // after the base class has handled the change.
            base.OnItemsChanged(e);
            if (newItems != null && !ViewEx.IsDesignTime(this))
            {
                // RootPresenter can be null or something other than a C1MenuList, for example
                // before the item is attached; group registration is then skipped.
                C1MenuList menuList = RootPresenter as C1MenuList;
                // initialize presenter
                foreach (object item in newItems)
                {
                    C1HierarchicalPresenter presenter = item as C1HierarchicalPresenter;
                    // Only items that are presenters themselves are initialized with this item as
                    // parent; plain data items are passed over.
                    if (presenter != null)
                        presenter.InitializePresenter(null, this);
                    // initialize for check
                    C1MenuItem menuItem = item as C1MenuItem;
                    if (menuItem != null)
                    {
                        if (menuList != null)
                        {
                            // Passing the same name as both old and new registers the item under
                            // its current group, and checks are recalculated right away.
                            menuList.MoveToGroupName(menuItem.GroupName, menuItem.GroupName, menuItem);
                            menuList.UpdateGroupChecks(menuItem);
                            // Descendants added together with the item are registered too, so a
                            // whole subtree added at once joins its groups.
                            foreach (var sub in menuItem.ToList<C1MenuItem>())
                            {
                                menuList.MoveToGroupName(sub.GroupName, sub.GroupName, sub);
                                menuList.UpdateGroupChecks(sub);
                            }
                        }
                    }
                }
            }
        }
        #endregion Events

        public override void OnApplyTemplate()
        {
            // On a second template application the old MenuIcon content is cleared first, so an
            // element-valued Icon is detached from the old part before InitializeUI places it in
            // the new one.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            // The flag is set before the parts are fetched and InitializeUI runs, so
            // InitializeUI's flag-gated replay block runs on every template application.
            IsUIInitialized = true;

            // Each part may be null if the template lacks it; code that reads a part checks for
            // null only in some places.
            _elementMenuList = GetTemplateChild("MenuList") as C1MenuList;
            _elementHeaderPanel = GetTemplateChild("HeaderPanel") as Grid;
            _elementOpenIcon = GetTemplateChild("OpenIcon") as ContentControl;
            _elementMenuIcon = GetTemplateChild("MenuIcon") as ContentControl;
            _elementCheckIcon = GetTemplateChild("CheckIcon") as C1CheckBox;
            _elementSubItemsPopup = GetTemplateChild("SubItemsPopup") as C1Popup;

            // The initial states are applied without transitions so the item does not animate on
            // first display.
            ChangeVisualStateOpened(false);
            ChangeVisualStateHighlighted(false);
            ChangeVisualStateIndented(false);
            InitializeUI();
        }

        // Class-wide handler for access key presses that decides whether the press should be
        // scoped to this item's children.
        private static void OnAccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            C1MenuItem item = sender as C1MenuItem;
            bool handlingRequired = false;
            // With no target yet, the item claims the key only while the mouse is free or captured
            // by a menu item.
            if (e.Target == null)
            {
                // The press is taken over only when it came from this item itself and its submenu
                // is open.
                if (Mouse.Captured == null || Mouse.Captured is C1MenuItem)
                {
                    e.Target = item;
                    //Only handle access key request when submenu of current item is open.
                    if (e.OriginalSource == item && item.IsSubmenuOpen)
                    {
                        handlingRequired = true;
                    }
                }
                else
                {
                    // Another element holds mouse capture, so the access key press is consumed
                    // here.
                    e.Handled = true;
                }
            }
            else if (e.Scope == null)
            {
                // A target that is a different menu item means the key should be resolved inside
                // this item's scope.
                if (e.Target != item && e.Target is C1MenuItem)
                {
                    handlingRequired = true;
                }
                else
                {
                    // Walks up the visual tree from the source; reaching this item first ends the
                    // search without handling, while finding a container owned by this item
                    // triggers scoping.
                    DependencyObject element = e.Source as DependencyObject;
                    while (element != null)
                    {
                        if (element == item)
                            break;

                        UIElement rootItem = element as UIElement;
                        // ItemsControlFromItemContainer returns the items control that generated
                        // the element, so a match means the source lies inside one of this item's
                        // containers.
                        if (rootItem != null && ItemsControl.ItemsControlFromItemContainer(rootItem) == item)
                        {
                            handlingRequired = true;
                            break;
                        }
                        element = VisualTreeHelper.GetParent(element);
                    }
                }
            }
            // Scoping the press to this item, marking it handled and focusing the item limits
            // further access key lookup to the item's children.
            if (handlingRequired)
            {
                e.Scope = item;
                e.Handled = true;
                Keyboard.Focus(item);
            }
        }

        #region ** initializing

        private static void InitializeStatic()
        {
            // One class handler for the type, so every instance gets access key scoping without
            // per-instance subscriptions.
            EventManager.RegisterClassHandler(typeof(C1MenuItem), AccessKeyManager.AccessKeyPressedEvent, new AccessKeyPressedEventHandler(OnAccessKeyPressed));
        }

        private void InitializeModel()
        {
            // Menu items are taken out of the Tab order; keyboard movement goes through the menu
            // instead.
            IsTabStop = false;
            // The enabled state is recomputed on each Loaded, because the command's CanExecute may
            // give a different result once the item is in the tree.
            Loaded += (sender, e) =>
            {
                RefreshCommandIsEnableProperty();
            };
        }

        // Wires the nested menu list and the header panel to this item after the template parts
        // have been fetched.
        private void InitializeUI()
        {
            if (_elementMenuList != null)
            {
                // Setting ParentMenuItem is what lets items inside the submenu resolve Menu, Level
                // and ParentItem up through this item.
                _elementMenuList.ParentMenuItem = this;
                BindingEx.SetBinding(_elementMenuList, C1MenuList.PopupStyleProperty, this, nameof(PopupStyle), BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, StyleProperty, this, nameof(MenuStyle), BindingMode.Default, null, false);
                // MenuStyle feeds both the list's own Style and its SubMenuStyle.
                BindingEx.SetBinding(_elementMenuList, C1MenuList.SubMenuStyleProperty, this, nameof(MenuStyle), BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.SeparatorStyleProperty, this, nameof(SeparatorStyle), BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.OpenIconStyleProperty, this, nameof(OpenIconStyle), BindingMode.Default, null, false);
                BindingEx.SetBinding(_elementMenuList, C1MenuList.OpenIconTemplateProperty, this, nameof(OpenIconTemplate), BindingMode.Default, null, false);
                // The submenu list shows this item's Items collection as its ItemsSource, so both
                // controls display the same items.
                BindingEx.SetBinding(_elementMenuList, ItemsControl.ItemsSourceProperty, this, nameof(Items), BindingMode.Default, null, true);
                BindingEx.SetBinding(_elementMenuList, C1ItemsControl.ItemTemplateProperty, this, nameof(ItemTemplate), BindingMode.Default, null, false);
                _elementMenuList.ItemConverter = ItemConverter;
            }

            // The HeaderPanel part is required from here on, since it is subscribed to without a
            // null check; the handlers are added each time a template is applied.
            _elementHeaderPanel.MouseEnter += OnMouseEnter;
            _elementHeaderPanel.MouseLeave += OnMouseLeave;

            // Acts on the press rather than the release, marks it handled, and forwards it as a
            // click; the original event data is passed on only when it is a MouseEventArgs,
            // otherwise null.
            new C1TapHelper(_elementHeaderPanel, false, true, true).Tapped += (s, e) =>
            {
                if (e.IsDown)
                {
                    e.Handled = true;
                    OnMouseClick(s, e.OriginalEventArgs as MouseEventArgs);
                }
            };
            #region Popup

            // Any exception while configuring the popup, such as a missing SubItemsPopup or an
            // unresolved Menu, is swallowed, leaving the popup unconfigured instead of failing
            // template application.
            try
            {
                _elementSubItemsPopup.AutoClose = Menu.AutoClose;
                _elementSubItemsPopup.CloseOnWindowChanged = Menu.AutoClose;

                _elementSubItemsPopup.PlacementTarget = this;
                _elementSubItemsPopup.CheckBorders = Menu.DetectBoundaries;
                if (Menu.DetectBoundaries)
                {
                    // The delegate queries the list's preferred locations each time the popup
                    // asks, not once at setup.
                    _elementSubItemsPopup.GetLocations = () => { return MenuList.GetPreferedLocations(); };
                }

                // Reapplies ShowSubItems after each layout pass while the submenu is open, so the
                // offset keeps up with size changes.
                _elementSubItemsPopup.LayoutUpdated += (s, e) =>
                {
                    if (_elementSubItemsPopup.IsOpen && IsSubmenuOpen && HasContent && !ViewEx.IsDesignTime(this))
                    {
                        ShowSubItems();
                    }
                };

                // When the popup closes by itself, for example through auto-close, IsSubmenuOpen
                // is brought back to false, which runs Close and raises SubmenuClosed; when the
                // property was already false the condition stops a second close.
                _elementSubItemsPopup.Closed += (s, e) =>
                {
                    if (IsSubmenuOpen && HasContent && !ViewEx.IsDesignTime(this))
                    {
                        IsSubmenuOpen = false;
                    }
                };
            }
            catch
            {

            }
            #endregion Popup

            // OnApplyTemplate sets the flag before calling this method, so this block replays
            // state that was set before the template existed.
            if (IsUIInitialized)
            {
                if (_elementOpenIcon != null)
                {
                    // The open arrow is built from OpenIconTemplate; with no template the content
                    // is null.
                    _elementOpenIcon.Content = OpenIconTemplate?.CreateIcon();
                }

                if (_elementCheckIcon != null)
                {
                    _elementCheckIcon.Visibility = IsCheckable ? Visibility.Visible : Visibility.Collapsed;
                    _elementCheckIcon.IsChecked = IsChecked;
                }

                // Replays an open request made before the template existed, which opens the popup
                // and raises SubmenuOpened.
                if (IsSubmenuOpen)
                {
                    OnIsSubmenuOpenChanged();
                }
                if (IsHighlighted)
                {
                    // Passing the negation as the old value makes the callback see a false-to-true
                    // change, so the item becomes the menu's HighlightedItem.
                    OnIsHighlightedChanged(!IsHighlighted, IsHighlighted);
                }
                // IsEnabled is captured after the replayed state above.
                _isEnabled = IsEnabled;
            }
            UpdateIcon();
        }

        private void FinalizeUI()
        {
            // Only the icon content is released; the other parts and the event subscriptions are
            // left as they are.
            if (_elementMenuIcon != null)
            {
                _elementMenuIcon.Content = null;
            }
        }
        #endregion ** initializing

        #region ** Command and event

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // A change to IsEnabled is applied straight to hit testing and the visual state
            // without consulting the command's CanExecute; properties are matched by name.
            if (e.Property.Name == "IsEnabled")
            {
                ToggleIsEnabled(IsEnabled);
            }
        }

        #endregion ** Command and event

        #region ** Disposing

        /// <summary>
        /// Gets a value indicating whether object has been already disposed.
        /// </summary>
        /// <returns>True if the object has been disposed; otherwise, false.</returns>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the System.ComponentModel.ISite of the System.ComponentModel.IComponent.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// Occurs when the System.ComponentModel.IComponent is disposed by a call to the Dispose() method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Raises the <see cref="Disposed"/> event.
        /// </summary>
        public void Dispose()
        {
            // Template cleanup and the flag reset come first, so property callbacks that run
            // during or after base disposal skip template work.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            // The theme context is disposed after the base object and then dropped, and IsDisposed
            // is set before Disposed is raised.
            base.Dispose();

            if (Theme != null)
            {
                Theme.Dispose();
            }
            Theme = null;
            IsDisposed = true;

            // Subscribers receive a new empty EventArgs.
            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }
        #endregion ** Disposing

        #region ** ChangeVisualState

        /// <summary>
        /// Changes to the Opened/Closed state.
        /// </summary>
        /// <param name="useTransitions">True to use a state transition to animate the transition to the new state.</param>
        protected void ChangeVisualStateOpened(bool useTransitions)
        {
            // Uses IsSubmenuOpenVisual rather than IsSubmenuOpen, so an open item without children
            // still shows Closed.
            if (IsSubmenuOpenVisual)
            {
                VisualStateManagerEx.GoToState(this, "Opened", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Closed", useTransitions);
            }
        }

        /// <summary>
        /// Changes to the Highligted/NonHighlighted state.
        /// </summary>
        /// <param name="useTransitions">True to use a state transition to animate the transition to the new state.</param>
        protected void ChangeVisualStateHighlighted(bool useTransitions)
        {
            // Called from OnApplyTemplate and from the highlight callback, the latter only when
            // IsHighlightSupported is true.
            if (IsHighlighted)
            {
                VisualStateManagerEx.GoToState(this, "Highlighted", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "NonHighlighted", useTransitions);
            }
        }
        /// <summary>
        /// Changes to the Indented/NonIndented state.
        /// </summary>
        /// <param name="useTransitions">True to use a state transition to animate the transition to the new state.</param>
        protected void ChangeVisualStateIndented(bool useTransitions)
        {
            // Called from the IsIndented callback, which, unlike the open and highlight callbacks,
            // does not wait for the template.
            if (IsIndented)
            {
                VisualStateManagerEx.GoToState(this, "Indented", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "NonIndented", useTransitions);
            }
        }
        #endregion

        #region INotifyPropertyChanged

        // Used for the computed CLR properties HotKeyVisibility and OpenIconVisibility, which
        // dependency property notifications do not cover.
        public event PropertyChangedEventHandler PropertyChanged;

        // Overloads the dependency property OnPropertyChanged; CallerMemberName supplies the
        // calling member's name only when no name is passed, and the callers here pass names
        // explicitly.
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
