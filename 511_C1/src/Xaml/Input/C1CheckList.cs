using System;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Input
{
    /// <summary>
    /// Represents a control list lets the user select or unselect multiple items.
    /// </summary>
    [TemplatePart(Name = CaptionElementName, Type = typeof(CheckBox))]
    [TemplatePart(Name = ScrollViewerElementName, Type = typeof(ScrollViewer))]
    [TemplateVisualState(GroupName = "ShowCaptionStateStates", Name = "ShowEnableCaption")]
    [TemplateVisualState(GroupName = "ShowCaptionStateStates", Name = "ShowDisableCaption")]
    [TemplateVisualState(GroupName = "ShowCaptionStateStates", Name = "HideCaption")]
    [ContentProperty(Name = "Items")]
    public partial class C1CheckList : ListBox
    {
        #region ** fields

        internal bool _isLoaded;
        internal CheckBox _elementCaption;
        internal const string CaptionElementName = "Caption";
        internal ScrollViewer _elementScrollViewer;
        internal const string ScrollViewerElementName = "ScrollViewer";

        #endregion

        #region ** dependency properties
        /// <summary>
        /// Identifies the <see cref="CheckedMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckedMemberPathProperty = DependencyProperty.Register(
          "CheckedMemberPath", typeof(string), typeof(C1CheckList), new PropertyMetadata(null, OnCheckedMemberPathPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="DisabledMemberPath"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledMemberPathProperty = DependencyProperty.Register(
          "DisabledMemberPath", typeof(string), typeof(C1CheckList), new PropertyMetadata(null, OnDisabledMemberPathPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ShowCheckBoxes"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxesProperty = DependencyProperty.Register(
          "ShowCheckBoxes", typeof(bool), typeof(C1CheckList), null);

        /// <summary>
        /// Identifies the <see cref="ShowSelectAll"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSelectAllProperty = DependencyProperty.Register(
          "ShowSelectAll", typeof(bool), typeof(C1CheckList), new PropertyMetadata(false, OnShowSelectAllPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="CaptionStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionStyleProperty = DependencyProperty.Register(
          "CaptionStyle", typeof(Style), typeof(C1CheckList), null);

        /// <summary>
        /// Identifies the <see cref="SelectAllCaption"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectAllCaptionProperty = DependencyProperty.Register(
          "SelectAllCaption", typeof(string), typeof(C1CheckList), new PropertyMetadata(null, OnSelectAllCaptionPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="UnSelectAllCaption"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UnSelectAllCaptionProperty = DependencyProperty.Register(
          "UnSelectAllCaption", typeof(string), typeof(C1CheckList), new PropertyMetadata(null, OnUnSelectAllCaptionPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MaxSelectedItems"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty MaxSelectedItemsProperty = DependencyProperty.Register(
          "MaxSelectedItems", typeof(int), typeof(C1CheckList), new PropertyMetadata(-1, OnMaxSelectedItemsPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register(
          "SelectedBackground", typeof(Brush), typeof(C1CheckList), null);

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register(
          "MouseOverBrush", typeof(Brush), typeof(C1CheckList), null);
        #endregion

        #region ** dependency properties implementation
        /// <summary>
        /// Gets or sets a value that indicates the column or binding path that is checked.
        /// </summary>
        public string CheckedMemberPath
        {
            get { return (string)GetValue(CheckedMemberPathProperty); }
            set { SetValue(CheckedMemberPathProperty, value); }
        }

        private static void OnCheckedMemberPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1CheckList ctl = d as C1CheckList;
            string oldValue = (string)e.OldValue;
            ctl.OnCheckedMemberPathChanged(oldValue);
        }


        /// <summary>
        ///  Gets or sets a value that indicates the column or binding path that is disabled.
        /// </summary>
        public string DisabledMemberPath
        {
            get { return (string)GetValue(DisabledMemberPathProperty); }
            set { SetValue(DisabledMemberPathProperty, value); }
        }

        private static void OnDisabledMemberPathPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1CheckList ctl = d as C1CheckList;
            string oldValue = (string)e.OldValue;
            ctl.OnDisabledMemberPathChanged(oldValue);
        }


        /// <summary>
        /// Gets or sets a value that determines whether the check boxes are shown (<c>true</c>) or not (<c>false</c>).
        /// </summary>
        public bool ShowCheckBoxes
        {
            get { return (bool)GetValue(ShowCheckBoxesProperty); }
            set { SetValue(ShowCheckBoxesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to show "SelectAll" item or not.
        /// </summary>
        public bool ShowSelectAll
        {
            get { return (bool)GetValue(ShowSelectAllProperty); }
            set { SetValue(ShowSelectAllProperty, value); }
        }

        private static void OnShowSelectAllPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1CheckList ctl = d as C1CheckList;
            bool oldValue = (bool)e.OldValue;
            ctl.OnShowSelectAllChanged(oldValue);
            ctl.ChangeVisualStateShowCaptionState(true);
        }


        /// <summary>
        /// Gets or sets the style of SelectAll button that will be applied when ShowSelectAll property is true.
        /// </summary>
        public Style CaptionStyle
        {
            get { return (Style)GetValue(CaptionStyleProperty); }
            set { SetValue(CaptionStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the caption of SelectAll item.
        /// </summary>
        public string SelectAllCaption
        {
            get { return (string)GetValue(SelectAllCaptionProperty); }
            set { SetValue(SelectAllCaptionProperty, value); }
        }

        private static void OnSelectAllCaptionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1CheckList ctl = d as C1CheckList;
            string oldValue = (string)e.OldValue;
            ctl.OnSelectAllCaptionChanged(oldValue);
        }


        /// <summary>
        /// Gets or sets the caption of UnSelectAll item.
        /// </summary>
        public string UnSelectAllCaption
        {
            get { return (string)GetValue(UnSelectAllCaptionProperty); }
            set { SetValue(UnSelectAllCaptionProperty, value); }
        }

        private static void OnUnSelectAllCaptionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1CheckList ctl = d as C1CheckList;
            string oldValue = (string)e.OldValue;
            ctl.OnUnSelectAllCaptionChanged(oldValue);
        }


        /// <summary>
        /// Gets or sets a value that determines the maximum number of selectable items in the C1CheckList control.
        /// </summary>
        internal int MaxSelectedItems
        {
            get { return (int)GetValue(MaxSelectedItemsProperty); }
            set { SetValue(MaxSelectedItemsProperty, value); }
        }

        private static void OnMaxSelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1CheckList ctl = d as C1CheckList;
            int oldValue = (int)e.OldValue;
            ctl.OnMaxSelectedItemsChanged(oldValue);
        }


        /// <summary>
        /// Gets or sets the background color of the control when items are selected.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush that will replace the SelectedBrush when the mouse is over a control item.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        #endregion

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckList"/> class.
        /// </summary>
        public C1CheckList()
        {
            this.DefaultStyleKey = typeof(C1CheckList);
            SetCustomDefaultValues();
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Looks up the template parts and initializes them once the control template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Collects error text from every template part lookup; a non-empty result after both
            // lookups means the template is unusable.
            string tos = string.Empty;
            
            base.OnApplyTemplate();
            // Set before the parts are looked up so the caption state logic can see the control as
            // loaded, and cleared again below if any part fails.
            _isLoaded = true;

            _elementCaption = GetTemplateChild<CheckBox>(CaptionElementName, true, ref tos);
            if (_elementCaption != null)
            {
                InitializeCaptionPart();
            }
            
            _elementScrollViewer = GetTemplateChild<ScrollViewer>(ScrollViewerElementName, true, ref tos);
            if (_elementScrollViewer != null)
            {
                InitializeScrollViewerPart();
            }

            // Both parts are requested as required, so a missing or mistyped Caption or
            // ScrollViewer lands here.
            if (!string.IsNullOrEmpty(tos)) // template fails
            {
                _isLoaded = false;
                // With no template at all there is nothing to report, so the control stays
                // unloaded without throwing.
                if (Template == null)
                {
                    return;
                }
                // In the designer a broken template is tolerated so the design surface keeps
                // working; at run time it throws with the collected details.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1CheckList.\nDetails: {0}", tos));
                }
            }
            else
            {
                // Runs without transitions because this is the first state the caption takes, not
                // a change the user should see animated.
                ChangeVisualStateShowCaptionState(false);
                OnAfterApplyTemplate();
            }

        }

        /// <summary>
        /// Returns the named template part of the generic type T, or null if no part with the appropriate type is found.
        /// </summary>
        /// <typeparam name="T">The generic type.</typeparam>
        /// <param name="childName">The name of template part.</param>
        /// <param name="required">Determines if template part is required.</param>
        /// <param name="errors">Error info.</param>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject part = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part, required, ref errors);
            return part as T;
        }

        /// <summary>
        /// Returns a named resource of the generic type T from the resources of an element, or null if no matches are 
        /// found.
        /// </summary>
        /// <typeparam name="T">The generic type.</typeparam>
        /// <param name="root">The root element</param>
        /// <param name="resourceName">Resource's name.</param>
        /// <param name="required">Determines if template resource is required.</param>
        /// <param name="errors">Error info.</param>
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

        #endregion

        #region ** panel template dependency property callbacks

        private void OnShowSelectAllChanged(bool oldValue)
        {
            ChangeVisualStateShowCaptionState(true);
        }

        private void OnCheckedMemberPathChanged(string oldValue)
        {
            RefreshDataSource();
        }

        private void OnDisabledMemberPathChanged(string oldValue)
        {
            RefreshDataSource();
        }

        private void OnSelectAllCaptionChanged(string oldValue)
        {
            UpdateCaptionState();
        }

        private void OnUnSelectAllCaptionChanged(string oldValue)
        {
            UpdateCaptionState();
        }

        private void C1CheckList_CollectionChanged(Windows.Foundation.Collections.IObservableVector<object> sender, Windows.Foundation.Collections.IVectorChangedEventArgs e)
        {
            ChangeVisualStateShowCaptionState(true);
        }
        #endregion

        #region ** PrepareContainerForItemOverride & supports

        /// <summary>
        /// Prepares the specified container to display the specified item.
        /// </summary>
        /// <param name="element">The container element used to display the specified item</param>
        /// <param name="item">The item to display</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // The hard cast relies on GetContainerForItemOverride and
            // IsItemItsOwnContainerOverride only ever producing C1CheckListItem containers.
            C1CheckListItem cLItem = (C1CheckListItem)element;

            // Each container is bound to the list's own values so that later changes on the list
            // reach every item without walking the containers.
            cLItem.SetBinding(C1CheckListItem.HorizontalContentAlignmentProperty, new Binding().From<C1CheckList>(this, x => x.HorizontalContentAlignment));
            cLItem.SetBinding(C1CheckListItem.VerticalContentAlignmentProperty, new Binding().From<C1CheckList>(this, x => x.VerticalContentAlignment));
            cLItem.SetBinding(C1CheckListItem.ForegroundProperty, new Binding().From<C1CheckList>(this, x => x.Foreground));
            cLItem.SetBinding(C1CheckListItem.ShowCheckBoxProperty, new Binding().From<C1CheckList>(this, x => x.ShowCheckBoxes));
            cLItem.SetBinding(C1CheckListItem.MouseOverBrushProperty, new Binding().From<C1CheckList>(this, x => x.MouseOverBrush));
            cLItem.SetBinding(C1CheckListItem.SelectedBackgroundProperty, new Binding().From<C1CheckList>(this, x => x.SelectedBackground));
            // The member path bindings apply only to data-bound items without an ItemTemplate;
            // with a template, the template is expected to bind these itself.
            if (ItemsSource != null && this.ItemTemplate == null)
            {
                if (!string.IsNullOrEmpty(DisabledMemberPath))
                {
                    // The field at this path feeds IsEnabled directly, so a true value enables the
                    // item even though the property is called DisabledMemberPath.
                    Binding bindIsEnabled = new Binding { Path = new PropertyPath(DisabledMemberPath) };
                    cLItem.SetBinding(IsEnabledProperty, bindIsEnabled);
                }

                if (!string.IsNullOrEmpty(CheckedMemberPath))
                {
                    // Two-way so that ticking an item writes the checked state back to the data
                    // field.
                    Binding bindIsSelected = new Binding { Mode = BindingMode.TwoWay, Path = new PropertyPath(CheckedMemberPath) };
                    cLItem.SetBinding(C1CheckListItem.IsSelectedProperty, bindIsSelected);
                }
            }
        }

        private void OnMaxSelectedItemsChanged(int oldValue)
        {
            // A value of zero leaves the caption state unchanged; the default of -1 and positive
            // values refresh it.
            if (MaxSelectedItems != 0)
            {
                ChangeVisualStateShowCaptionState(true);
            }
        }

        /// <summary>
        /// Selects all items.
        /// </summary>
        public void SelectAll()
        {
            // In Single mode, or while the control is disabled, the call does nothing, so the
            // caption cannot select everything.
            if (CanSelectAll)
            {
                base.SelectAll();
            }
        }

        /// <summary>
        /// Unselects all items.
        /// </summary>
        public void UnselectAll()
        {
            // Single mode is cleared through SelectedItem, while the other modes clear the
            // SelectedItems collection; the null check covers a collection that is not available.
            if (SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Single)
            {
                SelectedItem = null;
            }
            else
            {
                SelectedItems?.Clear();
            }
        }
        #endregion

        #region ** private methods

        

        internal void ClearNavitationState()
        {
            if (_focusedItem != null)
            {
                _focusedItem.ChangeNavigationVisualState(false);
            }
        }

        internal void UpdateCaptionState()
        {
            if (_elementCaption != null)
            {
                // The caption shows UnSelectAllCaption only when every item is selected; an empty
                // list with nothing selected shows SelectAllCaption.
                int selectedItemsCount = SelectedItems != null ? SelectedItems.Count : 0;
                _elementCaption.Content = selectedItemsCount > 0 && selectedItemsCount.Equals(Items.Count) ? UnSelectAllCaption : SelectAllCaption;

                // Three-state result: unchecked when nothing is selected or the caption is
                // disabled, indeterminate (null) for a partial selection, and checked when all
                // items are selected. For example, 2 of 5 selected gives null, and 5 of 5 gives
                // true.
                if (_elementCaption.IsEnabled && selectedItemsCount > 0)
                {
                    if (selectedItemsCount != Items.Count)
                    {
                        _elementCaption.IsChecked = null;
                    }
                    else
                    {
                        _elementCaption.IsChecked = true;
                    }
                }
                else
                {
                    _elementCaption.IsChecked = false;
                }
            }
        }

        private void NavitionToFocusItem(C1CheckListItem navigationItem)
        {
            if (navigationItem != null)
            {
                if (_focusedItem != null)
                {
                    _focusedItem.ChangeNavigationVisualState(false);
                }

                // In Single and Extended modes, moving without Ctrl selects the target item;
                // holding Ctrl, or any move in Multiple mode, only marks it as the navigation
                // target and leaves selection to Enter.
                switch (SelectionMode)
                {
                    case Windows.UI.Xaml.Controls.SelectionMode.Single:
                    case Windows.UI.Xaml.Controls.SelectionMode.Extended:
                        {
                            if (KeyboardUtil.Ctrl)
                            {
                                navigationItem.ChangeNavigationVisualState(true);
                            }
                            else
                            {
                                navigationItem.IsSelected = true;
                            }
                        }
                        break;

                    case Windows.UI.Xaml.Controls.SelectionMode.Multiple:
                        {
                            navigationItem.ChangeNavigationVisualState(true);
                        }
                        break;
                }
                // Remembered so that the next move or Enter can clear this item's navigation mark.
                _focusedItem = navigationItem;
            }
        }

        private C1CheckListItem GetNavigationItem(int defaultNavigatedIndex)
        {
            // Prefers the element that already has logical focus; the index passed in is used only
            // when no item is focused.
            C1CheckListItem navigationItem = PlatformIndependent.C1GetLogicalFocusedElement(this) as C1CheckListItem;

            // A negative index, which End produces on an empty list, or an empty Items collection
            // returns null without touching any container.
            if (navigationItem == null && defaultNavigatedIndex >= 0 && Items.Count > 0)
            {
                // In Single mode the current selection is the starting point, and -1 clamps to 0.
                // ContainerFromIndex returns null for items that are not realized, and in that
                // case nothing is focused and null is returned.
                navigationItem = (C1CheckListItem)ItemContainerGenerator.ContainerFromIndex(
                  SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Single ? Math.Max(SelectedIndex, 0) : defaultNavigatedIndex);
                navigationItem?.Focus();
            }
            return navigationItem;
        }

        /// <summary>
        /// Resetting ItemsSource regenerates every container, so PrepareContainerForItemOverride
        /// binds the new member paths.
        /// </summary>
        private void RefreshDataSource()
        {
            object dataSource = ItemsSource;
            ItemsSource = null;
            ItemsSource = dataSource;
        }
        #endregion

        #region ** overidden methods
        /// <summary>
        /// Determines if the specified item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>true if the item is (or is eligible to be) its own container; otherwise, false.</returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1CheckListItem;
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>The element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1CheckListItem();
        }
        #endregion

        #region ** public
        /// <summary>
        /// Change Visual State of Caption based on the state of control.
        /// </summary>
        /// <param name="useTransitions"><c>true</c> if state changes use transitions otherwise <c>false</c>.</param>
        protected void ChangeVisualStateShowCaptionState(bool useTransitions)
        {
            if (ShowSelectAll)
            {
                // The caption is shown disabled in Single mode, and once loaded, it is also
                // disabled for an empty list or when a positive MaxSelectedItems below the item
                // count has nothing selected yet.
                if (SelectionMode == Windows.UI.Xaml.Controls.SelectionMode.Single ||
                    (_isLoaded && ((MaxSelectedItems > 0 && (MaxSelectedItems < Items.Count) && SelectedItems.Count == 0) || Items.Count == 0)))
                {
                    VisualStateHelper.GoToState(this, "ShowDisableCaption", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, "ShowEnableCaption", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "HideCaption", useTransitions);
            }
        }
        #endregion

        #region ** handlers, properties and properties
        private bool CanSelectAll
        {
            get
            {
                return SelectionMode != Windows.UI.Xaml.Controls.SelectionMode.Single && IsEnabled;
            }
        }

        private C1CheckListItem _focusedItem;

        #endregion

        #region ** event handlers

        private void CheckList_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            this.Focus();
        }

        private void Caption_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateCaptionState();
        }

        private void Caption_Click(object sender, RoutedEventArgs e)
        {
            // A null IsChecked, the indeterminate state, triggers neither action.
            if (_elementCaption.IsChecked.HasValue)
            {
                if (_elementCaption.IsChecked.Value)
                {
                    SelectAll();
                }
                else
                {
                    UnselectAll();
                }
            }
        }

        /// <summary>
        /// Marks every key as handled, including ones it ignores, so the base ListBox keyboard
        /// handling never runs.
        /// </summary>
        internal void CheckList_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                // Down and Up both fall back to index 0 when nothing is focused; the direction
                // only matters through which item holds focus.
                case Windows.System.VirtualKey.Down:
                case Windows.System.VirtualKey.PageDown:
                    NavitionToFocusItem(GetNavigationItem(0));
                    break;

                case Windows.System.VirtualKey.Up:
                case Windows.System.VirtualKey.PageUp:
                case Windows.System.VirtualKey.Home:
                    NavitionToFocusItem(GetNavigationItem(0));
                    break;

                case Windows.System.VirtualKey.End:
                    NavitionToFocusItem(GetNavigationItem(Items.Count - 1));
                    break;

                case Windows.System.VirtualKey.Enter:
                    // Enter only adds the focused item to the selection and never deselects it,
                    // then clears its navigation mark.
                    if (_focusedItem != null)
                    {
                        _focusedItem.ChangeNavigationVisualState(false);
                        if (!_focusedItem.IsSelected)
                        {
                            _focusedItem.IsSelected = true;
                        }
                    }
                    break;

                case Windows.System.VirtualKey.Left:
                case Windows.System.VirtualKey.Right:
                default: 
                    break;
            }
            e.Handled = true;
        }
        private void CheckList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // The caption's enabled state depends on the selection count only when a positive
            // maximum is set.
            if (MaxSelectedItems > 0)
            {
                ChangeVisualStateShowCaptionState(true);
            }
            UpdateCaptionState();
        }
        internal void SelectionModeChanged(DependencyObject sender, DependencyProperty dp)
        {
            ChangeVisualStateShowCaptionState(false);
        }
        #endregion

        #region ** initialize
        private void SetCustomDefaultValues()
        {
            // Runs from the constructor, so every instance goes through the license check before
            // its template is applied.
            C1.Util.Licensing.LicenseHelper.License(typeof(C1CheckList), this);
        }

        private void InitializeCaptionPart()
        {
             // Click is used rather than the Checked and Unchecked events, so the state changes
             // made by UpdateCaptionState in code do not trigger select or unselect.
             _elementCaption.Click += Caption_Click;

            // The caption's shown state depends on IsEnabled, so it is recomputed whenever that
            // changes.
            _elementCaption.IsEnabledChanged += Caption_IsEnabledChanged;
        }

        private void InitializeScrollViewerPart()
        {
            _elementScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            _elementScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
        #endregion
    }
}
