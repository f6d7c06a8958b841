/*
 * Provides the header element that C1TabControl shows for each tab. It mirrors selection, pin
 * mode, tab-strip placement, enabled state and mouse-over into visual states. Selection changes
 * are pushed into the parent's SelectedIndex, arrow, Home and End keys are turned into moves by
 * display rank, and dragging a header hit-tests the items under the pointer to reorder them,
 * either in the bound source list or through the parent's VirtualMove. Private shadow properties
 * bound to the item's own Style, ContentTemplate, IsEnabled and Visibility tell the parent when
 * these change. Pinning moves the item to the edge of the pinned block and then adjusts the
 * selected index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Globalization;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    /// <summary>
    /// Represents a C1Tab header.
    /// </summary>
    [TemplatePart(Name = "CloseButton", Type = typeof(Button))]
    [TemplatePart(Name = "HeaderPresenter", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PinButton", Type = typeof(Button))]
    [TemplatePart(Name = "UnpinButton", Type = typeof(Button))]
    [TemplatePart(Name = "StackPanelPinButtons", Type = typeof(FrameworkElement))]
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "LeftTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "TopTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "RightTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "BottomTabStripPlacement", GroupName = "TabStripPlacementStates")]
    [TemplateVisualState(Name = "Pinned", GroupName = "PinModeStates")]
    [TemplateVisualState(Name = "Unpinned", GroupName = "PinModeStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    public class C1TabItem : ContentControl
    {
        #region automation

        /// <summary>
        /// Cached peer, built at most once per item; later calls return the same instance.
        /// </summary>
        private AutomationPeer _peer;
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                // The factory is given the parent tab control, so the peer can relate this header
                // to its owner; when it yields null, the base peer is used instead.
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TabItem), TabControlParent);
            }
            return _peer != null ? _peer : base.OnCreateAutomationPeer();
        }
        #endregion

        #region Visual state management
        /// <summary>
        /// Only PinMode.Pinned maps to "Pinned"; every other value goes to "Unpinned".
        /// </summary>
        protected void ChangeVisualStatePinMode(bool useTransitions)
        {
            if (ActualPinMode == PinMode.Pinned)
            {
                VisualStateHelper.GoToState(this, "Pinned", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unpinned", useTransitions);
            }
        }

        /// <summary>
        /// Disabled takes precedence over hover. ForceMouseOver lets the parent show the hover look
        /// while the pointer is elsewhere.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                if (IsMouseOver || ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }
        #endregion

        public C1TabItem() : base()
        {
            // On Loaded, states are applied without transitions, so the initial look appears at
            // once instead of animating in.
            Loaded += (a, b) =>
            {
                ChangeVisualStatePinMode(false);
                ChangeVisualStateCommon(false);
            };
            // Enabling or disabling at run time is animated, unlike the initial state set on
            // Loaded.
            IsEnabledChanged += (s, a) =>
                {
                    ChangeVisualStateCommon(true);
                };
            // Reset default values.
            SetCustomDefaultValues();
        }

        /// <summary>
        /// The getter reports the root's real Visibility and returns true before a template exists.
        /// The setter stores the wish in _rootIsVisible, so OnBeforeApplyTemplate can apply it to a
        /// root that is created later.
        /// </summary>
        internal bool RootIsVisible
        {
            get
            {
                bool ret = true;
                if (_rootElement != null)
                {
                    ret = _rootElement.Visibility == Visibility.Visible;
                }
                return ret;
            }
            set
            {
                _rootIsVisible = value;
                if (_rootElement != null)
                {
                    _rootElement.Visibility = _rootIsVisible ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The parent presents the selected item's content itself, so it must rebuild that
        /// presentation whenever this item's Content changes.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (TabControlParent != null) TabControlParent.UpdateSelectedContent();
        }

        // We need the _rootElement so that the LayoutTransformerControl Wrapper may shift 
        //  the visibility state from the containing element without interrupting the animation 
        //  running in the child control and changing the control's opacity to __0__ when the animation 
        //  is completed.
        private FrameworkElement _rootElement;
        /// <summary>
        /// Executes logic before template is applied.
        /// </summary>
        private void OnBeforeApplyTemplate()
        {
            // Clears the old presenter's Content first, so a UIElement header is let go by the old
            // template before the new presenter is given the same object.
            if (_elementHeaderPresenter != null) _elementHeaderPresenter.Content = null;
            // The first visual child of the templated control is taken as the root. It is null
            // until a template has produced children, and the visibility stored earlier is
            // replayed onto it.
            _rootElement = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
            if (_rootElement != null) _rootElement.Visibility = _rootIsVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal 
        ///  processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In 
        ///  simplest terms, this means the method is called just before a UI element displays in an 
        ///  application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Runs before base.OnApplyTemplate, while the old parts are still referenced.
            OnBeforeApplyTemplate();
            // Collects the messages from every VerifyTemplateChild call below. A non-empty result
            // decides between throwing and finishing the setup.
            string errors = string.Empty;
            base.OnApplyTemplate();
            // Set optimistically here and cleared again below when any lookup reported an error.
            _isLoaded = true;
            _elementCloseButton = GetTemplateChild<Button>(CloseButtonElementName, false, ref errors);
            _elementHeaderPresenter = GetTemplateChild<ContentPresenter>(HeaderPresenterElementName, false, ref errors);
            if (_elementHeaderPresenter != null)
                InitializeHeaderPresenterPart();
            _elementPinButton = GetTemplateChild<Button>(PinButtonElementName, false, ref errors);
            if (_elementPinButton != null)
                InitializePinButtonPart();
            _elementUnpinButton = GetTemplateChild<Button>(UnpinButtonElementName, false, ref errors);
            if (_elementUnpinButton != null)
                InitializeUnpinButtonPart();
            _elementStackPanelPinButtons = GetTemplateChild<FrameworkElement>(StackPanelPinButtonsElementName, false, ref errors);
            if (_elementStackPanelPinButtons != null)
                InitializeStackPanelPinButtonsPart();
            // if there are any errors, try again in OnLoaded
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    // No Template set, no point for us to worried about template parts.
                    return;
                }
                // In a designer, template errors are swallowed so the design surface keeps
                // rendering. At run time they throw with the collected details.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TabItem.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Runs only when every lookup succeeded: initial states without animation, then
                // the close-button wiring in OnAfterApplyTemplate.
                ChangeVisualStatePinMode(false);
                ChangeVisualStateCommon(false);
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks up a named template part and lets ApplyTemplateHelper record any problem in
        /// errors. It returns the part cast to T, which is null when the part is absent or of
        /// another type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }
        /// <summary>
        /// Same check as the part lookup, but reads an entry from the root element's resource
        /// dictionary.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }
        /// <summary>
        /// Storyboard shortcut for the generic resource lookup.
        /// </summary>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #region Header

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TabItem.Header"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(C1TabItem),
                new PropertyMetadata((s, e) =>
                {
                    // Pushes the new header into the presenter. It also moves logical parenthood
                    // from the old value to the new one, so a header element takes part in this
                    // item's logical tree.
                    var tab = (C1TabItem)s;
                    if (tab._elementHeaderPresenter != null) tab._elementHeaderPresenter.Content = tab.Header;
                    // Both calls take the raw values, so an old value of null or a new value of
                    // null is passed through as it is.
                    tab.RemoveLogicalChild(e.OldValue);
                    tab.AddLogicalChild(e.NewValue);
                }));

        /// <summary>
        /// Gets or sets the content to be displayed on the tab item.
        /// </summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TabItem.HeaderTemplateSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateSelectorProperty =
            DependencyProperty.Register("HeaderTemplateSelector", typeof(DataTemplateSelector), typeof(C1TabItem), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the selector to use.
        /// </summary>
        public DataTemplateSelector HeaderTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(HeaderTemplateSelectorProperty); }
            set { SetValue(HeaderTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="P:C1.WPF.C1TabItem.HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(C1TabItem), new PropertyMetadata((s, e) =>
            {
                // Forwards to the virtual hook, which does nothing in this class.
                var tab = (C1TabItem)s;
                tab.OnHeaderTemplatePropertyChanged();
            }));

        /// <summary>
        /// Gets or sets the data template to be applied to the header of the tab item.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Extension point for derived types that need to react to a new header template; empty
        /// here.
        /// </summary>
        [DoNotObfuscate]
        internal virtual void OnHeaderTemplatePropertyChanged()
        {
        }
        #endregion

        #region IsSelected

        /// <summary>
        /// Is DependencyProperty backed value of IsSelected property
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(C1TabItem), new PropertyMetadata(OnIsSelectedChanged));

        /// <summary>
        /// Sets three state groups without transitions. The placement state name is built from the
        /// Dock value, so Dock.Top gives "TopTabStripPlacement". The pin state name is built the
        /// same way, so PinMode.Pinned gives "PinnedPinMode".
        /// </summary>
        [DoNotObfuscate]
        internal virtual void UpdateVisualState()
        {
            if (IsSelected)
            {
                VisualStateManager.GoToState(this, "Selected", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "Unselected", false);
            }
            VisualStateManager.GoToState(this, ActualTabStripPlacement.ToString() + "TabStripPlacement", false);
            VisualStateManager.GoToState(this, ActualPinMode.ToString() + "PinMode", false);
        }

        /// <summary>
        /// Desired root visibility, kept so it survives until a template supplies _rootElement.
        /// </summary>
        private bool _rootIsVisible = true;
        /// <summary>
        /// True only after a template application in which every part lookup succeeded.
        /// </summary>
        internal bool _isLoaded;
        /// <summary>
        /// Cached template parts, refreshed on each OnApplyTemplate. Each stays null when the
        /// template does not provide it, and every user of these fields checks for null first.
        /// </summary>
        internal Button _elementCloseButton;
        internal const string CloseButtonElementName = "CloseButton";
        internal ContentPresenter _elementHeaderPresenter;
        internal const string HeaderPresenterElementName = "HeaderPresenter";
        internal Button _elementPinButton;
        internal const string PinButtonElementName = "PinButton";
        internal Button _elementUnpinButton;
        internal const string UnpinButtonElementName = "UnpinButton";
        internal FrameworkElement _elementStackPanelPinButtons;
        internal const string StackPanelPinButtonsElementName = "StackPanelPinButtons";

        /// <summary>
        /// Returns the logical Parent when it is a C1TabControl, as when the item is added directly
        /// to the control. Otherwise it returns the explicitly assigned field, which is null until
        /// something sets it.
        /// </summary>
        internal C1TabControl TabControlParent
        {
            get
            {
                if (this.Parent is C1TabControl) return this.Parent as C1TabControl;
                else return _tabControlParent;
            }
            set
            {
                _tabControlParent = value;
            }
        }

        /// <summary>
        /// Cleared whenever this item's Style changes; see the StyleShadow callback below.
        /// </summary>
        internal bool IsStyleSetByTabControl = false;
        private C1TabControl _tabControlParent;

        /// <summary>
        /// Gets or sets a value that indicates whether the tab page is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Runs OnSelected or OnUnselected to keep the parent in step. It then makes only the
        /// selected header a tab stop, so keyboard focus enters the strip at the selected tab, and
        /// refreshes the visual states.
        /// </summary>
        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (C1TabItem)d;
            System.Diagnostics.Debug.Assert(item != null, "TabItem should not be null!");
            var isSelected = (bool)e.NewValue;
            var routedEventArgs = new RoutedEventArgs();
            if (isSelected)
            {
                // OnSelected may set IsSelected back to false, which re-enters this callback with
                // false before this call returns.
                item.OnSelected(routedEventArgs);
            }
            else
            {
                item.OnUnselected(routedEventArgs);
            }
            item.IsTabStop = isSelected;
            item.UpdateVisualState();
        }

        /// <summary>
        /// Occurs when a <see cref="T:C1.WPF.C1TabItem"/> instance is selected by 
        /// user interaction from the user interface. 
        /// </summary>
        protected virtual void OnSelected(RoutedEventArgs e)
        {
            // Selection is revoked at once. That re-enters OnIsSelectedChanged with false and runs
            // OnUnselected.
            if (!IsReallySelectable)
            {
                IsSelected = false;
            }
            else
            {
                if (this.TabControlParent != null)
                {
                    // Syncs the parent by translating this item into its index.
                    this.TabControlParent.SelectedIndex = this.TabControlParent.IndexFromTabItem(this);
                }
            }
        }

        /// <summary>
        /// Returns false when IsSelectable is off or the item is not Visible, and true when there
        /// is no parent. With a parent, an enabled parent plus a disabled item gives false, unless
        /// the item's IsEnabled value comes from coercion. Example: parent enabled and IsEnabled
        /// set to false locally gives false; a disabled parent always gives true here.
        /// </summary>
        internal bool IsReallySelectable
        {
            get
            {
                if (!this.IsSelectable) return false;
                else if (Visibility != Visibility.Visible) return false;
                else if (TabControlParent == null) return true;
                else
                {
                    bool p_IsEnabled = this.IsEnabled;
                    if (this.TabControlParent.IsEnabled && !p_IsEnabled)
                    {
                        p_IsEnabled = DependencyPropertyHelper.GetValueSource(this, IsEnabledProperty).IsCoerced;
                    }
                    if (this.TabControlParent.IsEnabled && !p_IsEnabled) return false;
                    else return true;
                }
            }
        }

        /// <summary>
        /// Unselects a <see cref="T:C1.WPF.C1TabItem"/>. 
        /// </summary>
        protected virtual void OnUnselected(RoutedEventArgs e)
        {
            // Clears the parent's selection only when this item is the one selected, so
            // unselecting a stale item cannot wipe another item's selection.
            if (this.TabControlParent != null && this.TabControlParent.SelectedItem == this)
            {
                this.TabControlParent.SelectedIndex = -1;
            }
        }

        #region Keyboard

        /// <summary>
        /// Called before the System.Windows.UIElement.KeyDown event occurs.
        /// </summary>
        /// <param name="e">
        /// The data for the event.
        /// </param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Base handling runs first. Navigation happens only when nothing handled the key, a
            // parent exists and this header itself has focus.
            base.OnKeyDown(e);

            if ((e.Handled == false) && (this.TabControlParent != null)
                && IsFocused)
            {
                KeyBoardNavigate(e);
            }
        }

        // Handle key events 
        internal void KeyBoardNavigate(KeyEventArgs e)
        {
            // Navigation works in rank space, the display order kept by the parent's Ranking, not
            // in raw item indexes.
            object newItem = null;
            int direction = 0;
            // Rank of this item, used as the starting point for the arrow keys.
            int selectedRank = this.TabControlParent.Ranking.RankFromIndex(this.TabControlParent.IndexFromTabItem(this));

            switch (e.Key)
            {
                case Key.Right:
                case Key.Down:
                    direction = 1;
                    break;
                case Key.Left:
                case Key.Up:
                    direction = -1;
                    break;
                // Home starts the forward search one before the first rank, and End starts the
                // backward search one past the last. Example: with 4 ranked items, End gives
                // selectedRank 4 and direction -1.
                case Key.Home:
                    direction = 1;
                    selectedRank = -1;
                    break;
                case Key.End:
                    direction = -1;
                    selectedRank = this.TabControlParent.Ranking.RankedCount;
                    break;
                // Any other key returns without touching e, so it stays unhandled for other
                // handlers.
                default:
                    return;
            }

            // When the search finds nothing, or finds the tab that is already selected, the key is
            // left unhandled.
            newItem = this.TabControlParent.FindNextItem(selectedRank, direction);
            if ((newItem != null) && (newItem != this.TabControlParent.SelectedItem))
            {
                e.Handled = true;

                // Get the item at that position
                int newIndex = this.TabControlParent.IndexFromTabItem(newItem as C1TabItem);
                // An index outside the Items range, such as -1 for a result that is not found,
                // skips the selection change while the key stays handled.
                if ((newIndex >= 0)
                    && (newIndex < this.TabControlParent.Items.Count))
                {
                    // Selection goes through the Items entry, which may be a data object. The
                    // focus target is then resolved back to its container through TabItemFromItem.
                    this.TabControlParent.SelectedItem = this.TabControlParent.Items[newIndex];
                    C1TabItem newTab = this.TabControlParent.TabItemFromItem(newItem);
                    if (newTab != null) newTab.Focus();
                }
            }
        }
        #endregion

        /// <summary>
        /// Occurs when <see cref="IsReallySelectable"/> is changed.
        /// </summary>
        private void OnIsReallySelectableChanged()
        {
            // Runs when IsEnabled or Visibility changes. The parent re-evaluates its selection,
            // and the overflow menu entry at this item's rank is shown or hidden to match.
            C1TabControl tc = TabControlParent;
            if (tc != null)
            {
                tc.UpdateSelection();
                if (tc._elementMenu != null)
                {
                    int rank = tc.Ranking.RankFromIndex(tc.IndexFromTabItem(this));
                    // A rank of -1 or one beyond the menu's item count is skipped.
                    if (rank != -1 && rank < tc._elementMenu.Items.Count) (tc._elementMenu.Items[rank] as C1MenuItem).Visibility = IsReallySelectable.ToVisibility();
                }
            }
        }
        #endregion

        static C1TabItem()
        {
            // Points the default style key at this type, so the theme style for C1TabItem is
            // picked up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TabItem), new FrameworkPropertyMetadata(typeof(C1TabItem)));
        }

        private void InitializeHeaderPresenterPart()
        {
            // The header may have been set before the template existed, so it is copied in when
            // the presenter appears.
            _elementHeaderPresenter.Content = Header;
        }

        private void SetCustomDefaultValues()
        {
            // Each shadow property is bound to this item's own property, so its change callback
            // fires on every change of Style, ContentTemplate, IsEnabled or Visibility. The
            // metadata of those properties is never overridden.
            SetBinding(StyleShadowProperty, new Binding().From(this, x => x.Style, null));
            SetBinding(ContentTemplateShadowProperty, new Binding().From(this, x => x.ContentTemplate, null));
            SetBinding(IsEnabledShadowProperty, new Binding().From(this, x => x.IsEnabled, null));
            SetBinding(VisibilityShadowProperty, new Binding().From(this, x => x.Visibility, null));
            // The drag helper's DragStarted, DragDelta and DragCompleted events drive header
            // reordering through the handlers below.
            C1DragHelper g_helper = new C1DragHelper(this, C1DragHelperMode.TranslateXY, 1, false, true, false, false);
            g_helper.DragStarted += new EventHandler<C1DragStartedEventArgs>(C1TabItem_DragStarted);
            g_helper.DragDelta += new EventHandler<C1DragDeltaEventArgs>(C1TabItem_DragDelta);
            g_helper.DragCompleted += new EventHandler<C1DragCompletedEventArgs>(C1TabItem_DragCompleted);
        }
        /// <summary>
        /// True from a DragStarted whose pointer was over this header until DragCompleted.
        /// </summary>
        private bool dragHeader = false;
        /// <summary>
        /// When false, the next ActualPinMode change skips the move logic and only resets the flag
        /// to true. It is set on a container that receives its pin mode from another item's move.
        /// </summary>
        private bool _updatePinModeVisaul = true;
        /// <summary>
        /// Releasing capture also raises LostMouseCapture, whose handler unhooks these capture-time
        /// handlers.
        /// </summary>
        internal void C1TabItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ReleaseMouseCapture();
        }
        /// <summary>
        /// Pinned items never reorder. Every element under the pointer goes to Reorder, which
        /// ignores anything that is not a sibling, unpinned C1TabItem.
        /// </summary>
        internal void C1TabItem_MouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(null);
            C1TabControl tabcontrol = TabControlParent;
            if (tabcontrol == null || ActualPinMode == PinMode.Pinned) return;
            foreach (UIElement ui in UIElementEx.HitTestProjectionWorkaround(tabcontrol, point))
            {
                Reorder(ui, e);
            }
        }
        /// <summary>
        /// Unhooks the three capture handlers, so they act only during one capture session.
        /// </summary>
        internal void C1TabItem_LostMouseCapture(object sender, MouseEventArgs e)
        {
            this.MouseMove -= C1TabItem_MouseMove;
            this.LostMouseCapture -= C1TabItem_LostMouseCapture;
            this.MouseLeftButtonUp -= C1TabItem_MouseLeftButtonUp;
        }
        // if mouse captured, reordering other headers should be triggered by mouse drag only
        private void C1TabItem_DragStarted(object sender, C1DragStartedEventArgs e)
        {
            // With CanUserReorder off, dragHeader stays false and DragDelta does nothing.
            if (!TabControlParent.CanUserReorder) return;

            // The drag counts as a header drag when this item is the topmost hit or one of its
            // visual ancestors, so a drag started on a child of the header also counts.
            List<UIElement> underCursor = UnderMouse(e).ToList();
            foreach (UIElement ui in underCursor)
            {
                if (this == ui)
                {
                    dragHeader = true;
                    break;
                }
            }
        }
        private void C1TabItem_DragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Same reorder pass as MouseMove, but only during a header drag. It hands the original
            // mouse arguments on to Reorder.
            if (!dragHeader) return;
            Point point = e.GetPosition(null);
            C1TabControl tabcontrol = TabControlParent;
            if (tabcontrol == null || ActualPinMode == PinMode.Pinned) return;
            foreach (UIElement ui in UIElementEx.HitTestProjectionWorkaround(tabcontrol, point))
            {
                Reorder(ui, (MouseEventArgs)e.OriginalEventArgs);
            }
        }
        private void C1TabItem_DragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            // Resets dragHeader, so the next drag must again start over this header.
            if (dragHeader) dragHeader = false;
        }
        /// <summary>
        /// Finds the visual root above the tab control and hit-tests at the pointer position
        /// relative to it. It yields the topmost hit element and then each visual ancestor up to
        /// the root, and nothing when the hit test finds no element.
        /// </summary>
        private IEnumerable<UIElement> UnderMouse(C1DragEventArgs e)
        {
            // find topmost UIElement under mouse
            UIElement root = null;
            C1TabControl tabcontrol = TabControlParent;
            if (root == null)
            {
                DependencyObject ret = tabcontrol, cur = tabcontrol;
                // The loop ends with ret on the last non-null ancestor, which is the top of the
                // visual tree.
                for (; cur != null; cur = VisualTreeHelper.GetParent(cur)) ret = cur;
                root = ret as UIElement;
            }
            Point point = e.GetPosition(root);
            UIElement topmost = UIElementEx.HitTestProjectionWorkaround(tabcontrol, point).FirstOrDefault();
            if (topmost == null) yield break;

            // now gather up relevant ancestors
            UIElement element = topmost;
            do
            {
                yield return element;
                element = VisualTreeHelper.GetParent(element) as UIElement;
            } while (element != null);
        }
        /// <summary>
        /// Refreshes the visual states and close-button visibility. A close click asks the parent
        /// to close this item by its index, then moves focus to the parent, except in a designer.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            UpdateVisualState();
            UpdateCloseButton();
            if (_elementCloseButton != null)
            {
                // Each template application produces a new button instance, and the handler is
                // attached to that instance.
                _elementCloseButton.Click += (s, a) =>
                {
                    C1TabControl tc = TabControlParent;
                    if (tc != null)
                    {
                        tc.OnTabItemClosing(tc.IndexFromTabItem(this));
                        if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                        {
                            tc.Focus();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Decides from the pointer position over another header where this item should move, and
        /// performs the move. It returns early for anything other than an unpinned C1TabItem of the
        /// same parent.
        /// </summary>
        [DoNotObfuscate]
        internal void Reorder(UIElement element, MouseEventArgs e)
        {
            C1TabItem tabitem = element as C1TabItem;
            C1TabControl tabcontrol = TabControlParent;
            if (tabcontrol == null) return;
            if (tabitem == null) return;
            if (tabitem == this) return;
            if (!(tabitem.TabControlParent == tabcontrol)) return;
            if (tabitem.ActualPinMode == PinMode.Pinned) return;
            System.Collections.IList source = tabcontrol.SourceList();
            // When the opposite orientation is Vertical, heights and the Y coordinate are
            // compared; otherwise widths and X.
            Orientation opposite = this.ActualTabStripPlacement.GetOrientation().Opposite();
            // Pointer position measured inside the header being hovered, not inside the dragged
            // one.
            var ptRelMouse = e.GetPosition(tabitem);
            var thissize = this.ActualSize();
            var itemsize = tabitem.ActualSize();
            // if behind SelectedContent, this.ActualSize() == 0. This probably means trying to calculate a new position should be avoided.
            if (thissize.Width == 0 && thissize.Height == 0) return;
            // otherwise, calculate index at which this should be moved
            int oldIndex = tabcontrol.IndexFromTabItem(this);
            // The Items entry for this item: the item itself when added directly, or its data
            // object when the control is bound.
            object self = tabcontrol.Items[oldIndex];
            int thattabindex = tabcontrol.IndexFromTabItem(tabitem);
            double acs = thissize.Width;
            double bs = itemsize.Width;
            double hit = ptRelMouse.X;
            if (opposite == Orientation.Vertical)
            {
                acs = thissize.Height;
                bs = itemsize.Height;
                hit = ptRelMouse.Y;
            }
            // Moving forward, the item stays one before the target while acs < bs - hit; moving
            // backward, it goes one after the target once acs <= hit. Example with acs 50 and bs
            // 80: forward from 1 onto 2 with hit 20 gives 1, no net move, while hit 40 gives 2.
            // Backward from 3 onto 2 with hit 60 gives 3, while hit 30 gives 2.
            int newTabIndex = thattabindex;
            if (oldIndex < thattabindex)
            {
                if (acs < bs - hit)
                {
                    newTabIndex = thattabindex - 1;
                }
            }
            else
            {
                if (acs <= hit)
                {
                    newTabIndex = thattabindex + 1;
                }
            }
            // and reorder accordingly
            if (source == null) // if itemssource=null, move only IndexesRanking of tabitems
            {
                // Without an ItemsSource only the display ranking changes. The panel is
                // re-measured and the menu rebuilt to match.
                tabcontrol.VirtualMove(oldIndex, newTabIndex);
                tabcontrol._elementTabPanel.InvalidateMeasure();
                tabcontrol.UpdateMenuItems();
            }
            else
            {
                // if drag operation ends here after dragging remove and insert allow it to reevaluate the mouse position
                if (self != this)
                {
                    // Capture passes from this container to the tab control before the entry is
                    // removed and reinserted.
                    this.ReleaseMouseCapture();
                    UIElementEx.TryCaptureMouse(tabcontrol);
                }
                // The flag is raised only for the span of the remove and insert, and lowered once
                // the new selection is set.
                tabcontrol.reordering = true;
                source.Remove(self);
                if (self != this)
                {
                    tabcontrol.IndexToRecapture = newTabIndex;
                }
                source.Insert(newTabIndex, self);
                // The moved entry becomes the selection at its new index.
                tabcontrol.SelectedIndex = newTabIndex;
                tabcontrol.reordering = false;
            }
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Selection happens only for a really selectable item with a parent, and only when the
            // event is still unhandled. The event counts as handled only if Focus succeeds.
            base.OnMouseLeftButtonDown(e);
            if (!IsReallySelectable)
                return;
            if (TabControlParent == null)
                return;
            if (e.Handled) return;

            this.IsSelected = true;
            this.IsTabStop = true;

            e.Handled = this.Focus();
        }

        /// <summary>
        /// Without a parent, placement falls back to Dock.Left for visual-state naming and for
        /// reorder orientation.
        /// </summary>
        private Dock ActualTabStripPlacement
        {
            get
            {
                return TabControlParent != null ? TabControlParent.ActualTabStripPlacement : Dock.Left;
            }
        }

        #region CanUserClose

        /// <summary>
        /// Identifies the CanUserClose DependencyProperty
        /// </summary>
        public static readonly DependencyProperty CanUserCloseProperty = DependencyProperty.Register(
            "CanUserClose", typeof(bool), typeof(C1TabItem), new PropertyMetadata(true, OnCanUserClosePropertyChanged));

        /// <summary>
        /// Only the current value matters; the old value is ignored.
        /// </summary>
        private void OnCanUserCloseChanged(bool oldValue)
        {
            UpdateCloseButton();
        }

        /// <summary>
        /// Shows the close button only when the parent's TabItemClose is InEachTab and CanUserClose
        /// is true. Without a parent the button is left as it is.
        /// </summary>
        internal void UpdateCloseButton()
        {
            if (TabControlParent == null) return;
            if (_elementCloseButton != null)
            {
                if (TabControlParent.TabItemClose == C1TabItemCloseOptions.InEachTab && CanUserClose)
                {
                    _elementCloseButton.Visibility = Visibility.Visible;
                }
                else
                {
                    _elementCloseButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not C1TabItem can be closed using close button.
        /// </summary>
        public bool CanUserClose
        {
            get { return (bool)GetValue(CanUserCloseProperty); }
            set { SetValue(CanUserCloseProperty, value); }
        }

        /// <summary>
        /// Static callback that forwards to the instance method.
        /// </summary>
        private static void OnCanUserClosePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1TabItem = d as C1TabItem;
            System.Diagnostics.Debug.Assert(c1TabItem != null);
            var oldValue = (bool)e.OldValue;
            c1TabItem.OnCanUserCloseChanged(oldValue);
        }
        #endregion

        /// <summary>
        /// Removes the element from its ItemsControl parent and keeps climbing while each emptied
        /// parent has no items left and no Name. Example: the only entry of an unnamed submenu is
        /// removed, and then the submenu itself is removed from its own parent.
        /// </summary>
        private static void Orphan(FrameworkElement element)
        {
            while (true)
            {
                var parent = element.Parent as ItemsControl;
                if (parent == null) return;

                // remove from parent
                parent.Items.Remove(element);

                // stop if parent still has children
                if (parent.Items.Count > 0 || parent.Name.Length > 0) return;

                // parent is empty and unnamed, look at grandparent
                element = parent;
            }
        }

        /// <summary>
        /// Identifies the C1TabItem.IsSelectable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectableProperty = DependencyProperty.Register(
            "IsSelectable", typeof(bool), typeof(C1TabItem), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether this item can be selected.
        /// </summary>
        public bool IsSelectable
        {
            get { return (bool)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        #region PinMode

        /// <summary>
        /// A click pins the item. The ActualPinMode change callback then moves it to the end of the
        /// pinned block.
        /// </summary>
        private void InitializePinButtonPart()
        {
            _elementPinButton.Click += (a, b) =>
            {
                ActualPinMode = PinMode.Pinned;
            };
        }
        /// <summary>
        /// A click unpins the item, moving it out of the pinned block through the same callback.
        /// </summary>
        private void InitializeUnpinButtonPart()
        {
            _elementUnpinButton.Click += (a, b) =>
            {
                ActualPinMode = PinMode.Unpinned;
            };
        }
        
        /// <summary>
        /// Identifies the ActualPinMode DependencyProperty.
        /// </summary>
        internal static readonly DependencyProperty ActualPinModeProperty = DependencyProperty.Register(
            "ActualPinMode", typeof(PinMode), typeof(C1TabItem), new PropertyMetadata(PinMode.Unpinned, OnActualPinModePropertyChanged));

        /// <summary>
        /// Moves the item to the boundary of the pinned block. Pinning targets PinnedItemsCount,
        /// the first slot after the block; unpinning targets PinnedItemsCount - 1, the block's last
        /// slot. Example: two pinned items at 0 and 1 and pinning item 4 give pinIdx 2; unpinning
        /// item 0 with two pinned gives pinIdx 1.
        /// </summary>
        private void OnActualPinModeChanged(PinMode oldValue)
        {
            // Reached on a container that received its mode from another item's move; only the
            // flag is reset.
            if (!_updatePinModeVisaul)
            {
                _updatePinModeVisaul = true;
            }
            else
            {
                UpdateVisualState();
                // Marks the parent as busy with a pin change until one of the exits below clears
                // it.
                TabControlParent.IsPinnedChanging = true;
                C1TabControl tc = TabControlParent;
                int idx = tc.IndexFromTabItem(this);
                int cidx = tc.SelectedIndex;
                int pinIdx = -1;
                if (ActualPinMode == PinMode.Pinned)
                {
                    pinIdx = tc.PinnedItemsCount;
                }
                else
                {
                    pinIdx = tc.PinnedItemsCount - 1;
                }
                // If ItemsSource == null, and current item is not dependency object,
                // It can't show in UI, that case is same as ItemsSource != null.
                bool liveShapingDupEntry = false;
                object self = tc.Items[idx];
                // If ItemsSource != null.
                System.Collections.IList source = tc.SourceList();
                // If ItemsSource implement ICollectionView.
                System.ComponentModel.ICollectionView view = System.Windows.Data.CollectionViewSource.GetDefaultView(source);
                // A sorted view would undo the move, so the item reverts to Unpinned and the
                // method exits. If that assignment changes the value, it re-enters this method,
                // and the sort check stops that inner call too.
                if (view != null)
                {
                    // If ItemsSource has sortDescriptions, try to resolve this later
                    if (view.SortDescriptions != null && view.SortDescriptions.Count > 0)
                    {
                        ActualPinMode = PinMode.Unpinned;
                        tc.IsPinnedChanging = false;
                        return;
                    }
                }
                // True only without an ItemsSource when the Items entry is not this element. Then
                // pinIdx is treated as a rank and turned into an index, and the move is done
                // through VirtualMove.
                liveShapingDupEntry = source == null && !(self == this);

                if (liveShapingDupEntry) pinIdx = tc.Ranking.IndexFromRank(pinIdx);
                if (idx != pinIdx)
                {
                    if (liveShapingDupEntry)
                    {
                        tc.VirtualMove(idx, pinIdx);
                        tc._elementTabPanel.InvalidateMeasure();
                        tc.UpdateMenuItems();
                    }
                    else if (self == this)
                    {
                        // If itemsSource == null and this is UIElement.
                        tc.Items.Remove(this);
                        // A directly added element is moved inside Items itself.
                        tc.Items.Insert(pinIdx, this);
                    }
                    else
                    {
                        // A bound item is moved in the source list. Its container at pinIdx may be
                        // a different instance whose mode differs, so the mode is copied with
                        // _updatePinModeVisaul false to avoid a second move.
                        object removeItem = source[idx];
                        source.RemoveAt(idx);
                        source.Insert(pinIdx, removeItem);
                        C1TabItem ti = tc.TabItemFromIndex(pinIdx);
                        if (ti.ActualPinMode != ActualPinMode)
                        {
                            ti._updatePinModeVisaul = false;
                            ti.ActualPinMode = ActualPinMode;
                        }
                    }
                }
                // Recounts the pinned block after the move, so the next pin or unpin targets the
                // right slot.
                tc.UpdatePinnedItemsCount();

                if (!liveShapingDupEntry)
                {
                    // Keeps the same tab selected across the move. The moved item's selection
                    // follows it; moving forward shifts a selection in (idx, pinIdx] back by one,
                    // and moving backward shifts one in [pinIdx, idx) forward by one. Example: idx
                    // 4, pinIdx 2, cidx 3 gives 4.
                    int newTabIdx = cidx;
                    if (idx == cidx)
                    {
                        newTabIdx = pinIdx;
                    }
                    else if (pinIdx > idx)
                    {
                        if (cidx <= pinIdx)
                        {
                            if (cidx > idx) newTabIdx = cidx - 1;
                        }
                    }
                    else if (idx > pinIdx)
                    {
                        if (cidx >= pinIdx)
                        {
                            if (cidx <= idx) newTabIdx = cidx + 1;
                        }
                    }
                    tc.SelectedIndex = newTabIdx;

                    // The selected entry may be a data object, so its container is looked up
                    // before focusing.
                    if (tc.SelectedItem != null)
                    {
                        C1TabItem ti = null;
                        if (tc.SelectedItem is C1TabItem) ti = tc.SelectedItem as C1TabItem;
                        else ti = tc.TabItemFromItem(tc.SelectedItem);
                        ti?.Focus();
                    }
                    // The busy flag is cleared before the selection-changed notification, which is
                    // raised only when the index actually changed.
                    tc.IsPinnedChanging = false;
                    if (newTabIdx != cidx)
                    {
                        tc.OnSelectionChanged(idx);
                    }
                }
                else
                {
                    // A ranking-only move leaves SelectedIndex as it is.
                    tc.IsPinnedChanging = false;
                }
            }
        }
        private void InitializeStackPanelPinButtonsPart()
        {
            UpdateStackPanelPinButtonsVisibility();
        }

        /// <summary>
        /// Shows the pin buttons panel only when CanUserPin is true. Without a parent, the panel is
        /// left as it is.
        /// </summary>
        internal void UpdateStackPanelPinButtonsVisibility()
        {
            if (TabControlParent == null) return;
            if (_elementStackPanelPinButtons != null)
            {
                if (CanUserPin)
                {
                    _elementStackPanelPinButtons.Visibility = Visibility.Visible;
                }
                else
                {
                    _elementStackPanelPinButtons.Visibility = Visibility.Collapsed;
                }
            }
        }
        internal PinMode ActualPinMode
        {
            get { return (PinMode)GetValue(ActualPinModeProperty); }
            set { SetValue(ActualPinModeProperty, value); }
        }

        /// <summary>
        /// The move logic runs first; the animated pin state is applied after it.
        /// </summary>
        private static void OnActualPinModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1TabItem = d as C1TabItem;
            System.Diagnostics.Debug.Assert(c1TabItem != null);
            var oldValue = (PinMode)e.OldValue;
            c1TabItem.OnActualPinModeChanged(oldValue);
            c1TabItem.ChangeVisualStatePinMode(true);
        }


        /// <summary>
        /// Identifies the CanUserPin DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty CanUserPinProperty = DependencyProperty.Register(
            "CanUserPin", typeof(bool), typeof(C1TabItem), new PropertyMetadata(false, OnCanUserPinPropertyChanged));

        /// <summary>
        /// Only visibility of the pin buttons depends on this value; the old value is ignored.
        /// </summary>
        private void OnCanUserPinChanged(bool oldValue)
        {
            UpdateStackPanelPinButtonsVisibility();
        }

        /// <summary>
        /// Gets or sets whether or not C1TabItem can be pinned using pin/unpin button.
        /// </summary>
        public bool CanUserPin
        {
            get { return (bool)GetValue(CanUserPinProperty); }
            set { SetValue(CanUserPinProperty, value); }
        }

        private static void OnCanUserPinPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1TabItem = d as C1TabItem;
            System.Diagnostics.Debug.Assert(c1TabItem != null);
            var oldValue = (bool)e.OldValue;
            c1TabItem.OnCanUserPinChanged(oldValue);
        }
        #endregion

        /// <summary>
        /// Identifies the UnselectedContentMode dependency property.
        /// </summary>
        public static readonly DependencyProperty UnselectedContentModeProperty = DependencyProperty.Register(
            "UnselectedContentMode", typeof(UnselectedContentMode), typeof(C1TabItem), new PropertyMetadata(C1.WPF.UnselectedContentMode.Default));

        /// <summary>
        /// Determine whether the content of the unselected items should be created.
        /// Ignored if ItemsControl.ItemsSource is set.
        /// </summary>
        public UnselectedContentMode UnselectedContentMode
        {
            get { return (UnselectedContentMode)GetValue(UnselectedContentModeProperty); }
            set { SetValue(UnselectedContentModeProperty, value); }
        }

        #region Custom events
        /// <summary>
        /// Occurs when IsMouseOver property state changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;
        #endregion

        /// <summary>
        /// Raises IsMouseOverChanged with the old and new values while _throwIsMouseOverChanged
        /// allows it. The common visual state is refreshed in every case.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tabItem = d as C1TabItem;
            System.Diagnostics.Debug.Assert(tabItem != null);
            if (tabItem.IsMouseOverChanged != null && tabItem._throwIsMouseOverChanged)
            {
                tabItem.IsMouseOverChanged(tabItem, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            }
            tabItem.ChangeVisualStateCommon(true);
        }
        /// <summary>
        /// Gate for raising IsMouseOverChanged.
        /// </summary>
        private bool _throwIsMouseOverChanged = true;

        #region ForceMouseOver

        /// <summary>
        /// Identifies the ForceMouseOver DependencyProperty.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register(
            "ForceMouseOver", typeof(bool), typeof(C1TabItem), new PropertyMetadata(OnForceMouseOverPropertyChanged));

        /// <summary>
        /// Internal switch that makes ChangeVisualStateCommon show MouseOver regardless of the real
        /// pointer position.
        /// </summary>
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c1TabItem = d as C1TabItem;
            System.Diagnostics.Debug.Assert(c1TabItem != null);
            c1TabItem.ChangeVisualStateCommon(true);
        }
        #endregion

        #region MouseOverBrush

        /// <summary>
        /// Identifies the MouseOverBrush DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
            "MouseOverBrush", typeof(Brush), typeof(C1TabItem), null);

        /// <summary>
        /// Gets or sets the brush used to paint the tab item when mouse hovers over it.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        #endregion

        #region PressedBrush

        /// <summary>
        /// Identifies the PressedBrush DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register(
            "PressedBrush", typeof(Brush), typeof(C1TabItem), null);

        /// <summary>
        /// Gets or sets the brush used to paint the tab item when it is pressed.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        #endregion

        #region SelectedBackground

        /// <summary>
        /// Identifies the SelectedBackground DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register(
            "SelectedBackground", typeof(Brush), typeof(C1TabItem), null);

        /// <summary>
        /// Gets or sets the background brush to use when a tab item is selected.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
        #endregion

        #region TabShape

        /// <summary>
        /// Identifies the TabShape DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty TabShapeProperty = DependencyProperty.Register(
            "TabShape", typeof(C1TabItemShape), typeof(C1TabItem), null);

        /// <summary>
        /// Gets or sets tab item shape of the item.
        /// When TabShape is set to default, C1TabControl's TabShape property is used.
        /// </summary>
        public C1TabItemShape TabShape
        {
            get { return (C1TabItemShape)GetValue(TabShapeProperty); }
            set { SetValue(TabShapeProperty, value); }
        }
        #endregion

        /// <summary>
        /// Any Style change, including one made by the parent, clears IsStyleSetByTabControl. The
        /// parent then reapplies its item style and re-binds the properties it shares with the
        /// item.
        /// </summary>
        private static readonly DependencyProperty StyleShadowProperty = DependencyProperty.Register("StyleShadow", typeof(Style), typeof(C1TabItem), new PropertyMetadata((s, e) =>
        {
            C1TabItem tabitem = (C1TabItem)s;
            tabitem.IsStyleSetByTabControl = false;
            C1TabControl tabcontrol = tabitem.TabControlParent;
            if (tabcontrol == null) return;
            tabcontrol.SetItemStyle(tabitem);
            tabcontrol.BindInheritedProperties(tabitem);
    }));

        /// <summary>
        /// A new ContentTemplate means the parent's separately presented selected content must be
        /// rebuilt.
        /// </summary>
        private static readonly DependencyProperty ContentTemplateShadowProperty = DependencyProperty.Register("ContentTemplateShadow", typeof(DataTemplate), typeof(C1TabItem), new PropertyMetadata((s, e) =>
            {
                C1TabItem tabitem = (C1TabItem)s;
                if (tabitem.TabControlParent != null) tabitem.TabControlParent.UpdateSelectedContent();
            }));

        /// <summary>
        /// IsEnabled feeds IsReallySelectable, so its changes re-run the selectability handling.
        /// </summary>
        private static readonly DependencyProperty IsEnabledShadowProperty = DependencyProperty.Register("IsEnabledShadow", typeof(bool), typeof(C1TabItem), new PropertyMetadata((s, e) =>
            {
                C1TabItem tabitem = (C1TabItem)s;
                tabitem.OnIsReallySelectableChanged();
            }));
        /// <summary>
        /// Visibility feeds IsReallySelectable in the same way as IsEnabled.
        /// </summary>
        private static readonly DependencyProperty VisibilityShadowProperty = DependencyProperty.Register("VisibilityShadow", typeof(Visibility), typeof(C1TabItem), new PropertyMetadata((s, e) =>
            {
                C1TabItem tabitem = (C1TabItem)s;
                tabitem.OnIsReallySelectableChanged();
            }));

        /// <summary>
        /// IsMouseOver is inherited from UIElement, so its changes are caught here and routed to
        /// the same handler used for the event and the hover state.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == UIElement.IsMouseOverProperty)
                OnIsMouseOverPropertyChanged(this, e);
        }
    }
}
