using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.WPF
{
    /// <summary>
    /// Represents a selectable item inside a <see cref="C1Menu"/>.
    /// </summary> 
    [TemplatePart(Name = HeaderPanelElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ExpandIconElementName, Type = typeof(Shape))]
    [TemplatePart(Name = MenuIconElementName, Type = typeof(ContentControl))]
    [TemplatePart(Name = CheckIconElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = SubItemsPopupElementName, Type = typeof(Popup))]
    [TemplatePart(Name = SubItemsPresenterElementName, Type = typeof(ItemsPresenter))]
    [TemplatePart(Name = HExpandIconElementName, Type = typeof(Shape))]
    [TemplatePart(Name = VExpandIconElementName, Type = typeof(Shape))]

    [TemplateVisualState(Name = "Opened", GroupName = "OpenedStates")]
    [TemplateVisualState(Name = "Closed", GroupName = "OpenedStates")]

    [TemplateVisualState(Name = "Highlighted", GroupName = "HighlightedStates")]
    [TemplateVisualState(Name = "NonHighlighted", GroupName = "HighlightedStates")]
    public class C1MenuItem : C1HierarchicalPresenter
    {
        internal static readonly DependencyProperty IsFirstLevelProperty =
            DependencyProperty.Register("IsFirstLevel", typeof(bool), typeof(C1MenuItem),
                new UIPropertyMetadata(false));

        internal bool _isLoaded = false;

        internal Grid _elementHeaderPanel;
        internal const string HeaderPanelElementName = "HeaderPanel";

        internal Shape _elementExpandIcon;
        internal const string ExpandIconElementName = "ExpandIcon";

        internal ContentControl _elementMenuIcon;
        internal const string MenuIconElementName = "MenuIcon";

        internal FrameworkElement _elementCheckIcon;
        internal const string CheckIconElementName = "CheckIcon";

        internal Popup _elementSubItemsPopup;
        internal const string SubItemsPopupElementName = "SubItemsPopup";

        internal ItemsPresenter _elementSubItemsPresenter;
        internal const string SubItemsPresenterElementName = "SubItemsPresenter";

        internal Shape _elementHExpandIcon;
        internal const string HExpandIconElementName = "HExpandIcon";

        internal Shape _elementVExpandIcon;
        internal const string VExpandIconElementName = "VExpandIcon";

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.TextAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.TextDecorations"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyProperty.Register("TextDecorations", typeof(TextDecorationCollection), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.TextWrapping"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.Icon"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(object), typeof(C1MenuItem),
                new PropertyMetadata(OnIconPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.IsSubmenuOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSubmenuOpenProperty =
            DependencyProperty.Register("IsSubmenuOpen", typeof(bool), typeof(C1MenuItem),
                new PropertyMetadata(OnIsSubmenuOpenPropertyChanged));

        // no need to make the property public
        internal static readonly DependencyProperty IsSubmenuOpenVisualProperty =
            DependencyProperty.Register("IsSubmenuOpenVisual", typeof(bool), typeof(C1MenuItem),
                new PropertyMetadata(OnIsSubmenuOpenVisualPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.IsCheckable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckableProperty =
            DependencyProperty.Register("IsCheckable", typeof(bool), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.IsChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(C1MenuItem),
                new PropertyMetadata(OnIsCheckedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.IsHighlighted"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(C1MenuItem),
                new PropertyMetadata(OnIsHighlightedPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="GroupName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty =
            DependencyProperty.Register("GroupName", typeof(string), typeof(C1MenuItem),
                new PropertyMetadata(OnGroupNamePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SubMenuMaxHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SubMenuMaxHeightProperty =
            DependencyProperty.Register("SubMenuMaxHeight", typeof(double), typeof(C1MenuItem),
                new PropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(C1MenuItem),
                new PropertyMetadata(OnCommandPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.CommandParameter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(C1MenuItem),
                new PropertyMetadata(OnCommandParameterPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.InputGestureText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InputGestureTextProperty =
            DependencyProperty.Register("InputGestureText", typeof(string), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1MenuItem.FocusCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1MenuItem),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the <see cref="P:C1MenuItem.DisabledCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1MenuItem),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.HighlightedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightedBackgroundProperty =
            DependencyProperty.Register("HighlightedBackground", typeof(Brush), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.OpenedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpenedBackgroundProperty =
            DependencyProperty.Register("OpenedBackground", typeof(Brush), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.HeaderBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Identifies the <see cref="P:C1.Wpf.C1MenuItem.HeaderForeground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1MenuItem),
                null);

        /// <summary>
        /// Moves the control to the opened or closed visual state.
        /// </summary>
        /// <param name="useTransitions">Whether to use transitions.</param>
        protected void ChangeVisualStateOpened(bool useTransitions)
        {
            if (IsSubmenuOpenVisual)
            {
                VisualStateHelper.GoToState(this, "Opened", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Closed", useTransitions);
            }
        }

        /// <summary>
        /// Moves the control to the highlighted or non-highlighted visual state.
        /// </summary>
        /// <param name="useTransitions">Whether to use transitions.</param>
        protected void ChangeVisualStateHighlighted(bool useTransitions)
        {
            if (IsHighlighted)
            {
                VisualStateHelper.GoToState(this, "Highlighted", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "NonHighlighted", useTransitions);
            }
        }

        /// <summary>
        /// Occurs when this <see cref="C1MenuItem"/> is clicked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Click;

        /// <summary>
        /// Occurs when this <see cref="C1MenuItem"/> is opened, after the <see cref="P:System.Windows.Controls.Primitives.Popup.IsOpen"/> property is changed to true.
        /// </summary>
        public event EventHandler<SourcedEventArgs> SubmenuOpened;

        /// <summary>
        /// Occurs when this <see cref="C1MenuItem"/> is closed, after the <see cref="P:System.Windows.Controls.Primitives.Popup.IsOpen"/> property is changed to false.
        /// </summary>
        public event EventHandler<SourcedEventArgs> SubmenuClosed;

        /// <summary>
        /// Occurs when this <see cref="C1MenuItem"/> opens.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> SubmenuOpening;

        /// <summary>
        /// Occurs when this <see cref="C1MenuItem"/> closes.
        /// </summary>
        public event EventHandler<CancelSourceEventArgs> SubmenuClosing;

        /// <summary>
        /// Occurs when this <see cref="C1MenuItem"/> gets checked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Checked;

        /// <summary>
        /// Occurs when this <see cref="C1MenuItem"/> gets unchecked.
        /// </summary>
        public event EventHandler<SourcedEventArgs> Unchecked;

        /// <summary>
        /// Raises the <see cref="SubmenuOpened"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SourcedEventArgs"/> object that contains the event data.</param>
        protected virtual void OnSubmenuOpened(SourcedEventArgs e)
        {
            if (SubmenuOpened != null) SubmenuOpened(this, e);
            Menu.OnItemOpened(e);
        }

        /// <summary>
        /// Raises the <see cref="SubmenuClosed"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SourcedEventArgs"/> object that contains the event data.</param>
        protected virtual void OnSubmenuClosed(SourcedEventArgs e)
        {
            if (SubmenuClosed != null) SubmenuClosed(this, e);
            Menu.OnItemClosed(e);
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SourcedEventArgs"/> object that contains the event data.</param>
        protected virtual void OnClick(SourcedEventArgs e)
        {
            if (Click != null) Click(this, e);
            Menu.OnItemClick(e);

            // The command runs only after the Click handlers and the menu notification, and only
            // when the item is enabled and CanExecute returns true for the current parameter.
            if (Command != null && IsEnabled)
            {
                if (Command.CanExecute(CommandParameter))
                {
                    Command.Execute(CommandParameter);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="SubmenuClosing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SourcedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnSubmenuClosing(CancelSourceEventArgs e)
        {
            // Closing cascades depth-first: every child is asked to close first. If any child
            // cancels, this item starts with Cancel = true, though its own handlers and the menu
            // may still reset it.
            if (IsSubmenuOpen)
            {
                bool childCanceling = false;
                foreach (C1MenuItem menuItem in MenuItems)
                {
                    CancelSourceEventArgs childArgs = new CancelSourceEventArgs() { Source = menuItem, Cancel = false };
                    menuItem.OnSubmenuClosing(childArgs);
                    // The OR continues across all children, so every child still gets its closing
                    // call even after one has cancelled.
                    childCanceling = childCanceling || childArgs.Cancel;
                }

                e.Cancel = childCanceling;

                if (SubmenuClosing != null)
                {
                    SubmenuClosing(this, e);
                }

                Menu.OnItemClosing(e);

                if (!e.Cancel)
                {
                    // Setting this to false triggers OnIsSubmenuOpenChanged, which closes the
                    // popup and raises SubmenuClosed.
                    IsSubmenuOpen = false;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="SubmenuOpening"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SourcedEventArgs"/> object that contains the event data.</param>
        protected internal virtual void OnSubmenuOpening(CancelSourceEventArgs e)
        {
            // Opening an item that is already open raises no events, and closing a closed item is
            // likewise a no-op, so repeated requests are safe to send.
            if (!IsSubmenuOpen)
            {
                if (SubmenuOpening != null)
                {
                    SubmenuOpening(this, e);
                }

                Menu.OnItemOpening(e);

                if (!e.Cancel)
                {
                    // Setting this to true triggers OnIsSubmenuOpenChanged, which calls Open and
                    // raises SubmenuOpened.
                    IsSubmenuOpen = true;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Checked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SourcedEventArgs"/> object that contains the event data.</param>
        protected virtual void OnChecked(SourcedEventArgs e)
        {
            if (Checked != null) Checked(this, e);
            Menu.OnItemChecked(e);
        }

        /// <summary>
        /// Raises the <see cref="Unchecked"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SourcedEventArgs"/> object that contains the event data.</param>
        protected virtual void OnUnchecked(SourcedEventArgs e)
        {
            if (Unchecked != null) Unchecked(this, e);
            Menu.OnItemUnchecked(e);
        }

        private void InitializeMenuIconPart()
        {
            _elementMenuIcon.Content = Icon;
        }

        private void OnIconChanged(object oldValue)
        {
            if (_elementMenuIcon != null) _elementMenuIcon.Content = Icon;
        }

        private void OnAfterApplyTemplate()
        {
            if (_templateLoadedProperly)
            {
                if (_elementExpandIcon != null)
                {
                    _elementExpandIcon.Visibility = HasItems ? Visibility.Visible : Visibility.Collapsed;
                }

                if (_elementCheckIcon != null)
                {
                    _elementCheckIcon.Visibility = IsCheckable && IsChecked ? Visibility.Visible : Visibility.Collapsed;
                }

                // An IsSubmenuOpen value set before the template existed was ignored by
                // OnIsSubmenuOpenChanged, since _isLoaded was false; replaying it here opens the
                // popup now that it exists.
                if (IsSubmenuOpen)
                {
                    OnIsSubmenuOpenChanged(false);
                }

                if (IsHighlighted)
                {
                    OnIsHighlightedChanged(false);
                }

                // Captures the enabled state the item had when its template loaded, so
                // SetIsEnableFromMenu can restore it after the parent menu is re-enabled.
                _isEnabled = IsEnabled;
            }
        }

        /// <summary>
        /// Disabling stores the item's own IsEnabled first, so re-enabling the parent restores that
        /// value instead of forcing true. Two disables in a row would store false and lose the
        /// earlier value.
        /// </summary>
        internal void SetIsEnableFromMenu(bool isParentEnabled)
        {
            if (isParentEnabled)
            {
                IsEnabled = _isEnabled;
            }
            else
            {
                _isEnabled = IsEnabled;
                IsEnabled = false;
            }
        }

        internal C1MenuItemBehavior MenuBehavior { get; set; }

        /// <summary>
        /// Performs actions for the <see cref="E:System.Windows.UIElement.MouseEnter"/> event passing on the provided event parameters.
        /// </summary>
        /// <param name="sender">The object where the handler is attached.</param>
        /// <param name="e">The event data for the event.</param>
        protected internal virtual void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // With no behavior assigned, hover does nothing and the highlight is left unchanged.
            if (MenuBehavior == null) return;
            MenuBehavior.OnMouseEnter(sender, e);
            // Highlight follows the real mouse-over state after the behavior runs, which may
            // differ from the event that arrived.
            IsHighlighted = IsMouseOver;
        }

        /// <summary>
        /// Performs actions for the <see cref="E:System.Windows.UIElement.MouseLeave"/> event passing on the provided event parameters.
        /// </summary>
        /// <param name="sender">The object where the handler is attached.</param>
        /// <param name="e">The event data for the event.</param>
        protected internal virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (MenuBehavior == null) return;
            MenuBehavior.OnMouseLeave(sender, e);
            IsHighlighted = IsMouseOver;
        }

        /// <summary>
        /// Performs actions for the <see cref="E:System.Windows.UIElement.MouseRightButtonDown"/> event passing on the provided event parameters.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> object that contains the event data.</param>
        protected override void OnMouseRightButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking right-button presses as handled keeps them from bubbling up to the parent
            // items or the menu.
            base.OnMouseRightButtonDown(e);
            e.Handled = true;
        }

        /// <summary>
        /// Performs actions for the <see cref="E:System.Windows.UIElement.MouseLeftButtonDown"/> routed event passing on the provided event parameters.
        /// </summary>
        /// <param name="sender">The object where the handler is attached.</param>
        /// <param name="e">The event data for the event.</param>
        protected internal virtual void OnMouseClick(object sender, MouseEventArgs e)
        {
            // The check state is toggled before the Click event is raised, so click handlers
            // already see the new IsChecked value.
            if (IsCheckable)
            {
                IsChecked = !IsChecked;
            }

            MenuBehavior.OnMouseClick(sender, e);
            // Focus returns to the owning menu, not this item, so keyboard navigation keeps going
            // through the menu after a click.
            Keyboard.Focus(Menu);

            SourcedEventArgs args = new SourcedEventArgs();
            args.Source = this;
            OnClick(args);
        }

        private void OnIsHighlightedChanged(bool oldValue)
        {
            // Only a transition from false to true makes this item the menu's highlighted item;
            // unhighlighting leaves HighlightedItem as it is.
            if (_isLoaded)
            {
                if (!oldValue && IsHighlighted)
                {
                    Menu.HighlightedItem = this;
                }
            }
        }

        private void OnIsSubmenuOpenChanged(bool oldValue)
        {
            if (_isLoaded)
            {
                // An item without sub-items never shows the opened visual or forced mouse-over,
                // even while IsSubmenuOpen is true.
                IsSubmenuOpenVisual = ForceMouseOver = IsSubmenuOpen && HasItems;
                if (IsSubmenuOpen)
                {
                    Open();
                    SourcedEventArgs args = new SourcedEventArgs();
                    args.Source = this;
                    OnSubmenuOpened(args);
                }
                else
                {
                    Close();
                    SourcedEventArgs args = new SourcedEventArgs();
                    args.Source = this;
                    OnSubmenuClosed(args);
                }
            }
        }

        private void OnIsCheckedChanged(bool oldValue)
        {
            // Checked and Unchecked are only raised when a check icon part exists, so an item
            // without that part changes IsChecked silently.
            if (IsCheckable && _elementCheckIcon != null)
            {
                if (IsChecked)
                {
                    _elementCheckIcon.Visibility = Visibility.Visible;
                    OnChecked(new SourcedEventArgs() {Source = this});
                }
                else
                {
                    _elementCheckIcon.Visibility = Visibility.Collapsed;
                    OnUnchecked(new SourcedEventArgs() { Source = this });
                }
            }

            // Group updates run even when the item is not checkable or has no check icon, so
            // changing IsChecked in code still updates the rest of its group.
            C1Menu menu = RootPresenter as C1Menu;
            if (menu != null)
            {
                menu.UpdateGroupChecks(this);
            }
        }

        private void OnGroupNameChanged(string oldGroup)
        {
            if (_isLoaded)
            {
                UpdateGroupChecks(oldGroup, GroupName);
            }
        }

        internal void UpdateGroupChecks(string oldGroup, string newGroup)
        {
            Menu.MoveToGroupName(oldGroup, newGroup, this);
            Menu.UpdateGroupChecks(this);
        }

        private void OnCommandChanged(ICommand oldValue)
        {
            if (oldValue != null)
            {
                // The handler is detached from the old command first, so a replaced command no
                // longer refreshes this item.
                oldValue.CanExecuteChanged -= new EventHandler(RefreshCommandCanExecute);
            }
            if (Command != null)
            {
                Command.CanExecuteChanged += new EventHandler(RefreshCommandCanExecute);
            }
            RefreshCommandCanExecute(this, EventArgs.Empty);

            // A RoutedUICommand gives its text as the header only while no header is set; a header
            // set explicitly always wins.
            if ((Header == null) && (Command is RoutedUICommand))
            {
                Header = ((RoutedUICommand)Command).Text;
            }
        }

        private void OnCommandParameterChanged(object oldValue)
        {
            RefreshCommandCanExecute(this, EventArgs.Empty);
        }

        private void RefreshCommandCanExecute(object sender, EventArgs e)
        {
            RefreshCommandIsEnableProperty();
        }

        /// <summary>
        /// An enabled item whose command cannot execute stops hit testing on its header and shows
        /// the Disabled state, while IsEnabled itself stays true.
        /// </summary>
        private void RefreshCommandIsEnableProperty()
        {
            if (IsEnabled)
            {
                var enabled = Command == null || Command.CanExecute(CommandParameter);
                if (enabled)
                {
                    if (_elementHeaderPanel != null)
                    {
                        _elementHeaderPanel.IsHitTestVisible = true;
                    }

                    VisualStateHelper.GoToState(this, "Normal", true);
                }
                else
                {
                    if (_elementHeaderPanel != null)
                    {
                        _elementHeaderPanel.IsHitTestVisible = false;
                    }

                    VisualStateHelper.GoToState(this, "Disabled", true);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", true);
            }
        }

        internal C1MenuItem HandleKey(Key e)
        {
            return MenuBehavior.HandleKey(e);
        }

        private void SetCustomDefaultValues()
        {
            IsTabStop = false;

            // General Fix to this structure related your Containers: Menu, Toolbar, MenuItems
            // In case of MenuItem.IsEnable = False; this item should do not be interacted
            Loaded += (sender, e) => RefreshCommandIsEnableProperty();
        }

        private void InitializeHeaderPanelPart()
        {
            // Hover and click are wired to the header panel only, so pointer activity over the
            // open popup does not count as this item.
            _elementHeaderPanel.MouseEnter += new MouseEventHandler(OnMouseEnter);
            _elementHeaderPanel.MouseLeave += new MouseEventHandler(OnMouseLeave);

            C1TapHelper tapHelper = new C1TapHelper(_elementHeaderPanel, false);
            tapHelper.Tapped += (s, e) => OnMouseClick(s, e.OriginalEventArgs as MouseEventArgs);
        }

        private void InitializeSubItemsPopupPart()
        {
            try
            {
                // Any failure while wiring up the popup, including the Menu getter throwing before
                // the item is attached, is swallowed so that template application can go on.
                if (Menu.DetectBoundaries) MenuBehavior.MakeRelative(_elementSubItemsPopup);

                _elementSubItemsPopup.LayoutUpdated += (s, e) =>
                {
                    // Each layout pass of an open popup calls ShowSubItems again, so the placement
                    // follows any change in size.
                    if (IsSubmenuOpen && HasItems && !PlatformIndependent.IsInDesignMode(this))
                    {
                        MenuBehavior.ShowSubItems();
                    }
                };
            }
            catch
            {
            }
        }

        static C1MenuItem()
        {
            // Override the default Style
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
              typeof(C1MenuItem), new FrameworkPropertyMetadata(typeof(C1MenuItem)));

            // Custom AccessKeyPressed handler
            EventManager.RegisterClassHandler(
                typeof(C1MenuItem),
                AccessKeyManager.AccessKeyPressedEvent,
                new AccessKeyPressedEventHandler(OnAccessKeyPressed));
        }

        private static void OnAccessKeyPressed(object sender, AccessKeyPressedEventArgs e)
        {
            C1MenuItem item = sender as C1MenuItem;

            bool opened = false;

            // No target yet: this item claims the access key unless the mouse is captured by
            // something that is not a C1MenuItem, in which case the key is swallowed.
            if (e.Target == null)
            {
                // Perform the navigation only if Mouse isn't captured or it captured to the MenuItem element
                if (Mouse.Captured == null || Mouse.Captured is C1MenuItem)
                {
                    e.Target = item;
                    // If the Header of this MenuItem is pressed and the popup is opened, close it
                    if (e.OriginalSource == item && item.IsSubmenuOpen)
                    {
                        opened = true;
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
            else if (e.Scope == null)
            {
                // A target is already set and no scope is set: this item becomes the scope when
                // the target is another menu item, or when the source lies inside one of this
                // item's containers. That keeps the access key within the open submenu.
                if (e.Target != item && e.Target is C1MenuItem)
                {
                    opened = true;
                }
                else
                {
                    // The walk up from the event source stops at this item, so only elements
                    // between the source and this item are tested as its item containers.
                    for (DependencyObject o = e.Source as DependencyObject; o != null; o = VisualTreeHelper.GetParent(o))
                    {
                        if (o == item)
                            break;

                        UIElement uie = o as UIElement;
                        if (uie != null)
                        {
                            if (ItemsControl.ItemsControlFromItemContainer(uie) == item)
                            {
                                opened = true;
                                break;
                            }
                        }
                    }
                }
            }

            if (opened)
            {
                e.Scope = item;
                e.Handled = true;
                Keyboard.Focus(item);
            }
        }

        /// <summary>
        /// Performs actions for the <see cref="E:System.Windows.Controls.Control.AccessKey"/> event.
        /// </summary>
        /// <param name="e">The event data that is supplied along with routed event system processing.</param>
        protected override void OnAccessKey(AccessKeyEventArgs e)
        {
            // When one access key matches several items, the base class handles it and moves focus
            // between them instead of clicking any of them.
            if (!e.IsMultiple)
            {
                if (IsCheckable)
                {
                    IsChecked = !IsChecked;
                }

                // Both arguments are null here, so the behavior's click handling must not depend
                // on a sender or mouse event data.
                MenuBehavior.OnMouseClick(null, null);

                SourcedEventArgs args = new SourcedEventArgs();
                args.Source = this;
                OnClick(args);
            }
            else
            {
                base.OnAccessKey(e);
            }
        }

        internal System.Windows.Rect Bounds
        {
            get
            {
                FrameworkElement c = Menu;
                // The rectangle is in the owning menu's coordinates and covers only the header
                // panel, not the popup.
                Point p = _elementHeaderPanel.C1TransformToVisual(c).Transform(new Point(0d, 0d));
                Rect bounds = new Rect(p.X, p.Y, _elementHeaderPanel.ActualWidth, _elementHeaderPanel.ActualHeight);
                return bounds;
            }
        }

        /// <summary>
        /// Siblings are asked to close before this submenu shows, so only one branch per level
        /// stays open; a sibling that cancels stays open too.
        /// </summary>
        private void Open()
        {
            CollapseSibling();
            if (HasItems)
            {
                // This makes sure the parent is open as well, so opening a deep item
                // programmatically opens its whole ancestor chain. ParentItem throws if the item
                // is not yet attached to a presenter.
                if (ParentItem != null)
                {
                    ParentItem.OnSubmenuOpening(new CancelSourceEventArgs() { Source = ParentItem, Cancel = false });
                }

                Menu.ShowAutoCloseAreas();

                // The popup is only shown when it is not already open, so a repeated open request
                // does not reposition it.
                if (_isLoaded && !_elementSubItemsPopup.IsOpen)
                {
                    MenuBehavior.ShowSubItems();
                }
            }
        }

        private void Close()
        {
            // Un-highlighting the children when closing means no hover state is left behind the
            // next time the submenu opens.
            foreach (C1MenuItem childItem in MenuItems)
            {
                childItem.IsHighlighted = false;
            }

            if (HasItems && _isLoaded)
            {
                _elementSubItemsPopup.IsOpen = false;
            }

            Menu.HideAutoCloseAreas();
        }

        internal void CollapseSibling()
        {
            foreach (C1MenuItem sibling in this.GetParentContainers<C1MenuItem>())
            {
                if (sibling != this)
                    sibling.OnSubmenuClosing(new CancelSourceEventArgs() { Source = sibling, Cancel = false });
            }
        }

        /// <summary>
        /// Determines if the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>true if the item is (or is eligible to be) its own container; otherwise, false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1MenuItem || item is C1Separator;
        }

        /// <summary>
        /// Prepares the specified element to display the specified item.
        /// </summary>
        /// <param name="element">The element that is used to display the given item.</param>
        /// <param name="item">The item to display.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            C1MenuItem menuItem = element as C1MenuItem;
            if (menuItem != null && !PlatformIndependent.IsInDesignMode(this))
            {
                // Every generated child is marked as not first level, and GetFirstLevelMenu relies
                // on this to stop at the top of the menu.
                menuItem.IsFirstLevel = false;

                // The menu's NonFirstLevelStyle replaces a missing style. It also replaces a style
                // that came from elsewhere when the item has no local style and the menu sets
                // NonFirstLevelStyle locally.
                if (menuItem.Style == null && Menu.NonFirstLevelStyle != null)
                {
                    menuItem.Style = Menu.NonFirstLevelStyle;
                }
                else if ((menuItem.ReadLocalValue(FrameworkElement.StyleProperty) == DependencyProperty.UnsetValue)
                    && (!(Menu.ReadLocalValue(C1Menu.NonFirstLevelStyleProperty) == DependencyProperty.UnsetValue)))
                {
                    menuItem.Style = Menu.NonFirstLevelStyle;
                }

                base.PrepareContainerForItemOverride(element, item);

                // A child inherits a context-menu behavior from its parent; otherwise it gets the
                // regular non-first-level behavior.
                if (MenuBehavior is C1ContextMenuItemBehavior)
                {
                    menuItem.MenuBehavior = new C1ContextMenuItemBehavior(menuItem);
                }
                else
                {
                    menuItem.MenuBehavior = new C1MenuItemNonFirstLevel(menuItem);
                }

                menuItem.SetBinding(C1MenuItem.FontFamilyProperty, this, m => m.FontFamily);
                menuItem.SetBinding(C1MenuItem.FontSizeProperty, this, m => m.FontSize);
                menuItem.SetBinding(C1MenuItem.FontStretchProperty, this, m => m.FontStretch);
                menuItem.SetBinding(C1MenuItem.FontStyleProperty, this, m => m.FontStyle);
                menuItem.SetBinding(C1MenuItem.FontWeightProperty, this, m => m.FontWeight);
                menuItem.SetBinding(C1MenuItem.BackgroundProperty, this, m => m.Background);
                menuItem.SetBinding(C1MenuItem.ForegroundProperty, this, m => m.Foreground);
                // Child header brushes are bound to the parent's Background and Foreground, not to
                // the parent's header brushes.
                menuItem.SetBinding(C1MenuItem.HeaderBackgroundProperty, this, m => m.Background);
                menuItem.SetBinding(C1MenuItem.HeaderForegroundProperty, this, m => m.Foreground);
                menuItem.SetBinding(C1MenuItem.BorderBrushProperty, this, m => m.BorderBrush);
                menuItem.SetBinding(C1MenuItem.OpacityProperty, this, m => m.Opacity);
                menuItem.SetBinding(C1MenuItem.HighlightedBackgroundProperty, this, m => m.HighlightedBackground);
                menuItem.SetBinding(C1MenuItem.OpenedBackgroundProperty, this, m => m.OpenedBackground);
                menuItem.SetBinding(C1MenuItem.SubMenuMaxHeightProperty, this, m => m.SubMenuMaxHeight);
                menuItem.SetBinding(C1MenuItem.IsEnabledProperty, this, m => m.IsEnabled);
                // particular case
                menuItem.UpdateGroupChecks(string.Empty, menuItem.GroupName);
            }
            C1Separator separator = item as C1Separator;
            if (separator != null)
            {
                separator.Orientation = Orientation.Horizontal;
                separator.Style = Menu.SeparatorStyle;
                separator.SetBinding(C1MenuItem.BackgroundProperty, this, m => m.Background);
            }
        }

        /// <summary>
        /// Returns a value that indicates whether the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <returns>The created container element.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1MenuItem();
        }

        /// <summary>
        /// Undoes the effects of the PrepareContainerForItemOverride method.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item.</param>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            C1MenuItem menuItem = element as C1MenuItem;
            if (menuItem != null && !PlatformIndependent.IsInDesignMode(this))
            {
                // Unregistering from the group reverses the registration made in
                // PrepareContainerForItemOverride.
                menuItem.UpdateGroupChecks(menuItem.GroupName, string.Empty);
            }
        }

        /// <summary>
        /// Called when the <see cref="P:System.Windows.Controls.ItemsControl.Items"/> property changes.
        /// </summary>
        /// <param name="e">Information about the change.</param>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // On Reset, NewItems is null, so the whole Items collection is walked instead. It is
            // read before the base call, so it holds the items from before base handling runs.
            IList changedSubItems = e.Action != NotifyCollectionChangedAction.Reset ? e.NewItems : Items;
            base.OnItemsChanged(e);
            if (changedSubItems != null && !PlatformIndependent.IsInDesignMode(this))
            {
                C1Menu menu = RootPresenter as C1Menu;
                foreach (object item in changedSubItems)
                {
                    C1HierarchicalPresenter hp = item as C1HierarchicalPresenter;
                    if (hp != null)
                    {
                        hp.InitializePresenter(null, this);
                    }

                    C1MenuItem mi = item as C1MenuItem;
                    if (mi != null && menu != null)
                    {
                        // Passing the same group as both old and new registers the item under its
                        // current group.
                        menu.MoveToGroupName(mi.GroupName, mi.GroupName, mi);

                        menu.UpdateGroupChecks(mi);

                        // Sub-items are registered here too, so group checks cover items whose
                        // containers were built before this item joined a menu.
                        foreach (C1MenuItem subItem in mi.ToList<C1MenuItem>())
                        {
                            menu.MoveToGroupName(subItem.GroupName, subItem.GroupName, subItem);
                            menu.UpdateGroupChecks(subItem);
                        }
                        
                    }
                }
            }
        }

        private bool _isEnabled = true;

        /// <summary>
        /// Gets the index of this <see cref="C1MenuItem"/> in the parent items collection.
        /// </summary>
        public int Index
        {
            get { return this.GetParentContainers<C1MenuItem>().IndexOf(this); }
        }

        /// <summary>
        /// Gets the parent <see cref="C1MenuItem"/>.
        /// </summary>
        public C1MenuItem ParentItem
        {
            // Throws until the item has been attached to a presenter; it returns null when the
            // parent presenter is not a C1MenuItem.
            get 
            {
                if (ParentPresenter != null)
                {
                    return ParentPresenter as C1MenuItem;
                }

                throw new InvalidOperationException("C1MenuItem must be initialized in order to perform this action");
            }
        }

        /// <summary>
        /// Gets the parent <see cref="C1MenuItem"/>.
        /// </summary>
        [Obsolete("The Parent property overload is obsolete, use the ParentItem property instead.")]
        public C1MenuItem Parent
        {
            get { return ParentItem; }
        }

        internal C1MenuItem FirstLevelMenu
        {
            get
            {
                return GetFirstLevelMenu(this);
            }
        }

        /// <summary>
        /// This recurses through ParentItem until it finds a first-level item. An item with no
        /// first-level ancestor ends with ParentItem throwing or returning null.
        /// </summary>
        private C1MenuItem GetFirstLevelMenu(C1MenuItem currentItem)
        {
            if (currentItem.IsFirstLevel) return currentItem;
            return GetFirstLevelMenu(currentItem.ParentItem);
        }

        /// <summary>
        /// Gets the owner <see cref="C1Menu"/>.
        /// </summary>
        public C1Menu Menu
        {
            // Throws unless the item is attached beneath a C1Menu, so every event that forwards to
            // Menu needs the item attached to one.
            get 
            {
                if (RootPresenter != null)
                {
                    if (RootPresenter is C1Menu)
                    {
                        return (C1Menu)RootPresenter;
                    }

                    throw new InvalidOperationException("C1MenuItem must be child of a C1Menu control");
                }

                throw new InvalidOperationException("C1MenuItem must be initialized in order to perform this action");
            }
        }

        internal bool _templateLoadedProperly = false;

        /// <summary>
        /// A new list is built on every access, with only item containers that are C1MenuItem.
        /// Separators and items whose containers are not generated are skipped.
        /// </summary>
        internal IList<C1MenuItem> MenuItems
        {
            get
            {
                IList<C1MenuItem> items = new List<C1MenuItem>();
                foreach (object o in Items)
                {
                    C1MenuItem subMenuItem = GetContainer(o) as C1MenuItem;
                    if (subMenuItem != null)
                    {
                        items.Add(subMenuItem);
                    }
                }

                return items;
            }
        }

        private void OnBeforeApplyTemplate()
        {
            if (_elementMenuIcon != null) _elementMenuIcon.Content = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MenuItem"/> class.
        /// </summary>
        public C1MenuItem()
        {
            // Visual states are set again on Loaded without transitions, because states set during
            // template application may not stick before the item is in the tree.
            Loaded += (a, b) => { ChangeVisualStateOpened(false); ChangeVisualStateHighlighted(false); };

            SetCustomDefaultValues();
        }

        /// <summary>
        /// Builds the visual tree for the <see cref="C1MenuItem"/> when a new template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The old icon content is detached before the new template is applied, so the same
            // Icon object is never the content of two ContentControls at once.
            OnBeforeApplyTemplate();

            // Used to retrieve details about any missing template children.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // _isLoaded is set before the parts are looked up so that handlers wired up during
            // part initialization already see the item as loaded; it is cleared again below if any
            // required part is missing.
            _isLoaded = true;

            _elementHeaderPanel = this.GetTemplateChild<Grid>(HeaderPanelElementName, true, ref errors);
            if (_elementHeaderPanel != null) InitializeHeaderPanelPart();

            _elementExpandIcon = this.GetTemplateChild<Shape>(ExpandIconElementName, false, ref errors);

            _elementMenuIcon = this.GetTemplateChild<ContentControl>(MenuIconElementName, false, ref errors);
            if (_elementMenuIcon != null) InitializeMenuIconPart();

            _elementCheckIcon = this.GetTemplateChild<FrameworkElement>(CheckIconElementName, false, ref errors);

            _elementSubItemsPopup = this.GetTemplateChild<Popup>(SubItemsPopupElementName, true, ref errors);
            if (_elementSubItemsPopup != null) InitializeSubItemsPopupPart();

            _elementSubItemsPresenter = this.GetTemplateChild<ItemsPresenter>(SubItemsPresenterElementName, true, ref errors);

            _elementHExpandIcon = this.GetTemplateChild<Shape>(HExpandIconElementName, false, ref errors);

            _elementVExpandIcon = this.GetTemplateChild<Shape>(VExpandIconElementName, false, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                // Clearing both flags keeps the open, highlight and group handlers, which check
                // _isLoaded, away from parts that may be null.
                _templateLoadedProperly = false;
                _isLoaded = false;

                // With no template at all there is nothing to report, so the item stays unloaded
                // and silently inert instead of throwing.
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    // Outside design mode a template that lacks a required part is fatal; the
                    // message lists every missing part gathered in errors, not just the first one
                    // found.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1MenuItem.\nDetails: {0}", errors));
                }
            }
            else
            {
                _templateLoadedProperly = true;
                ChangeVisualStateOpened(false);
                ChangeVisualStateHighlighted(false);
                // This must run after _templateLoadedProperly is set, because OnAfterApplyTemplate
                // does nothing while that flag is false.
                OnAfterApplyTemplate();
            }
        }

        #region // GUI-Helpers

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        private static void OnIconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            object oldValue = (object)e.OldValue;
            menuItem.OnIconChanged(oldValue);
        }

        private static void OnIsSubmenuOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            bool oldValue = (bool)e.OldValue;
            menuItem.OnIsSubmenuOpenChanged(oldValue);
        }

        private static void OnIsSubmenuOpenVisualPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            menuItem.ChangeVisualStateOpened(true);
        }

        private static void OnIsCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            bool oldValue = (bool)e.OldValue;
            menuItem.OnIsCheckedChanged(oldValue);
        }

        private static void OnIsHighlightedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            bool oldValue = (bool)e.OldValue;
            menuItem.OnIsHighlightedChanged(oldValue);
            menuItem.ChangeVisualStateHighlighted(true);
        }

        private static void OnGroupNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            string oldValue = (string)e.OldValue;
            menuItem.OnGroupNameChanged(oldValue);
        }

        private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            ICommand oldValue = (ICommand)e.OldValue;
            menuItem.OnCommandChanged(oldValue);
        }

        private static void OnCommandParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MenuItem menuItem = d as C1MenuItem;
            Debug.Assert(menuItem != null);
            object oldValue = (object)e.OldValue;
            menuItem.OnCommandParameterChanged(oldValue);
        }
        #endregion

        #region // COMMON PROPERTIES

        /// <summary>
        /// Gets whether this <see cref="C1MenuItem"/> belongs to the first level of the menu.
        /// </summary>
        public bool IsFirstLevel
        {
            get { return (bool)GetValue(IsFirstLevelProperty); }
            internal set { SetValue(IsFirstLevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the text content.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text decoration that is applied to the text displayed in this <see cref="C1MenuItem"/>.
        /// </summary>
        public System.Windows.TextDecorationCollection TextDecorations
        {
            get { return (System.Windows.TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the line-breaking behavior.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets a collection of controls associated with this item.
        /// </summary>
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the submenu of this <see cref="C1MenuItem"/> is open.
        /// </summary>
        public bool IsSubmenuOpen
        {
            get { return (bool)GetValue(IsSubmenuOpenProperty); }
            set { SetValue(IsSubmenuOpenProperty, value); }
        }

        // no need to make the property public
        internal bool IsSubmenuOpenVisual
        {
            get { return (bool)GetValue(IsSubmenuOpenVisualProperty); }
            set { SetValue(IsSubmenuOpenVisualProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the submenu of this <see cref="C1MenuItem"/> could be checked.
        /// </summary>
        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the this <see cref="C1MenuItem"/> is checked.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether this <see cref="C1MenuItem"/> is highlighted.
        /// </summary>
        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the group name for this <see cref="C1MenuItem"/>.
        /// </summary>
        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum height of the submenu drop-down list that opens up on clicking of a C1MenuItem.
        /// </summary>
        public double SubMenuMaxHeight
        {
            get { return (double)GetValue(SubMenuMaxHeightProperty); }
            set { SetValue(SubMenuMaxHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command that is executed when the <see cref="E:C1.Wpf.C1MenuItem.Click"/> event occurs.
        /// </summary>
        public System.Windows.Input.ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the parameter to pass to the <see cref="P:C1.Wpf.C1MenuItem.Command"/> property of a <see cref="C1.WPF.C1MenuItem"/>.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text gesture that is associated with a command, such as Ctrl+C for a Copy command.
        /// </summary>
        public string InputGestureText
        {
            get { return (string)GetValue(InputGestureTextProperty); }
            set { SetValue(InputGestureTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating if components (icons, backgrounds...) 
        /// involved in displaying focus cues are visible. 
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating if components (icons, backgrounds...) 
        /// involved in displaying disabled cues are visible.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that describes the background color of a <see cref="C1MenuItem"/> when <see cref="P:C1.Wpf.C1MenuItem.IsHighlighted"/> property is true.
        /// </summary>
        public System.Windows.Media.Brush HighlightedBackground
        {
            get { return (Brush)GetValue(HighlightedBackgroundProperty); }
            set { SetValue(HighlightedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that describes the background color of a <see cref="C1MenuItem"/> when <see cref="P:C1.Wpf.C1MenuItem.IsSubmenuOpen"/> property is true.
        /// </summary>
        public System.Windows.Media.Brush OpenedBackground
        {
            get { return (Brush)GetValue(OpenedBackgroundProperty); }
            set { SetValue(OpenedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that describes the background color of the Header area.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that describes the foreground color of the Header area.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }
        #endregion
    }
}
