/*
 * Shows the items of a ChecklistFilter as a list of check boxes, with a search box and a tri-state
 * Select All box, and keeps those elements and the filter's items in step. The constructor hooks
 * Loaded and Unloaded, and OnApplyTemplate fetches the template parts. Either path runs
 * InitializeUI, which computes the Select All state, applies the label and subscribes to element
 * and filter events; FinalizeUI removes those subscriptions. A change to an item's Selected
 * recomputes a cached tri-state flag and refreshes the Select All box, while clicking that box
 * calls Filter.SelectAll or UnselectAll inside InternalUpdateModel so the resulting item events
 * are ignored. Typing in the search box hides realized containers that do not match, and size or
 * summary changes re-measure containers to set a shared item width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using C1.CodeGeneration;
using C1.WPF.Core;

using CoreThemeEx = C1.WPF.Core.ThemeEx;
using LicenseHelper = C1.Util.Licensing.LicenseHelper;
using DataFilterSelectionMode = C1.WPF.DataFilter.SelectionMode;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// InitializeUI and the event handlers use SearchBox and SelectAll without null checks, so the
    /// template must supply both.
    /// </summary>
    [C1ControlAttribute()]
    [C1TemplatePart(Name = "Items", Type = typeof(ItemsPresenter))]
    [C1TemplatePart(Name = "SearchBox", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "SelectAll", Type = typeof(CheckBox))]
    [TemplatePart(Name = "Items", Type = typeof(ItemsPresenter))]
    [TemplatePart(Name = "SearchBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "SelectAll", Type = typeof(CheckBox))]
    public class CheckListFilterPresenter : ItemsControl, ILocalizable, IFilterPresenter, IComponent, IDisposable
    {
        /// <summary>
        /// Set only while InternalUpdateModel runs its action. FilterItemPropertyChanged returns
        /// early while it is set, so the presenter's own bulk selection changes do not recompute
        /// the Select All flag one item at a time.
        /// </summary>
        private bool _internalUpdates;
        /// <summary>
        /// Cached Select All state: true when every item is selected, false when none is or the
        /// list is empty, and null when the list is mixed. It starts as null until
        /// InvalidateSelectAllFlag or TryChangeSelectAllState sets it.
        /// </summary>
        private bool? _selectAllFlag;
        /// <summary>
        /// The command is the property's default metadata value, so all presenters share one
        /// DelegateCommand instance, and its can-execute check always returns true. The
        /// CheckListItemChecked getter reads it back.
        /// </summary>
        internal static readonly DependencyProperty CheckListItemCheckedProperty = DependencyProperty.Register(nameof(CheckListItemChecked), typeof(ICommand), typeof(CheckListFilterPresenter),
            new PropertyMetadata(new DelegateCommand(item =>
            {
                // Assumes the command parameter is the item's CheckBox and that its DataContext is
                // a ChecklistItem. IsChecked.Value throws if the box is indeterminate.
                // applyFilter is true: a box the user toggles applies the filter (ChecklistItem.SetSelected takes no ignoreSelectAllLogic).
                var cbx = item as CheckBox;
                (cbx.DataContext as ChecklistItem).SetSelected(cbx.IsChecked.Value, true);
            }, o => true)));

        /// <summary>
        /// Gets or sets the checklist filter.
        /// </summary>
        [C1DependencyProperty]
        private ChecklistFilter _filter;

        /// <summary>
        /// Gets or sets the header content.
        /// </summary>
        [C1DependencyProperty]
        private object _headerContent;

        /// <summary>
        /// Gets or sets the header template.
        /// </summary>
        [C1DependencyProperty]
        private DataTemplate _headerTemplate;

        /// <summary>
        /// Gets or sets the padding of the items.
        /// </summary>
        [C1DependencyProperty]
        private Thickness _itemPadding = new Thickness(2);

        /// <summary>
        /// Gets or sets the margin of the items.
        /// </summary>
        [C1DependencyProperty]
        private Thickness _itemMargin = new Thickness(5);

        /// <summary>
        /// Gets or sets the item width.
        /// </summary>
        [C1DependencyProperty]
        private double _itemWidth;

        /// <summary>
        /// Gets or sets the Select All text.
        /// </summary>
        [C1DependencyProperty]
        private string _selectAll = "Select All";

        /// <summary>
        /// The registered defaults match the field initializers above (padding 2, margin 5, width
        /// 0, "Select All"). The change callbacks are empty, so setting these properties runs no
        /// logic in this class.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, ChecklistFilter>(nameof(Filter), null,
                onChanged: (c, o, n) =>
                {
                });

        public static readonly DependencyProperty HeaderContentProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, object>(nameof(HeaderContent), null,
                onChanged: (c, o, n) =>
                {
                });

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, DataTemplate>(nameof(HeaderTemplate), null,
                onChanged: (c, o, n) =>
                {
                });

        public static readonly DependencyProperty ItemPaddingProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, Thickness>(nameof(ItemPadding), new Thickness(2),
                onChanged: (c, o, n) =>
                {
                });

        public static readonly DependencyProperty ItemMarginProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, Thickness>(nameof(ItemMargin), new Thickness(5),
                onChanged: (c, o, n) =>
                {
                });

        /// <summary>
        /// A width of 0 (the default) or NaN lets an unforced CalculateColumns call measure the
        /// items; any other value is kept unless the call is forced.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, double>(nameof(ItemWidth), 0,
                onChanged: (c, o, n) =>
                {
                });

        public static readonly DependencyProperty SelectAllProperty =
            DependencyPropertyEx.Register<CheckListFilterPresenter, string>(nameof(SelectAll), "Select All",
                onChanged: (c, o, n) =>
                {
                });

        /// <summary>
        /// Assigned in OnApplyTemplate. Each is null if the template has no part of that name and
        /// type.
        /// </summary>
        private ItemsPresenter _elementItems;
        private TextBox _elementSearchBox;
        private CheckBox _elementSelectAll;

        /// <summary>
        /// Handles a Loaded that arrives without a new OnApplyTemplate, such as after Unloaded
        /// cleared IsUIInitialized. In that case the template part fields from the earlier
        /// OnApplyTemplate are reused.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!IsUIInitialized)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <summary>
        /// IsUIInitialized is cleared before FinalizeUI runs. UnsubscribeElementsEvents checks that
        /// flag, so it does nothing on this path, while the filter events are still removed.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (!IsUIInitialized)
                return;

            IsUIInitialized = false;
            FinalizeUI();
        }

        /// <summary>
        /// Exposes FinalizeUI through IFilterPresenter; unlike OnUnloaded and Dispose, it leaves
        /// IsUIInitialized unchanged.
        /// </summary>
        void IFilterPresenter.FinalizeUI()
        {
            FinalizeUI();
        }

        /// <summary>
        /// Handlers are attached to the items present in Filter.Items at call time.
        /// UnsubscribeFilterEvents walks the same collection, so it must see the same items for
        /// every item handler to be removed.
        /// </summary>
        private void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterAttachedStateChanged;
            Filter.SummaryValueChanged += FilterSummaryOnValueChanged;
            Filter.PropertyChanged += FilterPropertyChanged;

            foreach (ChecklistItem item in Filter.Items)
                item.PropertyChanged += FilterItemPropertyChanged;
        }

        private void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterAttachedStateChanged;
            Filter.SummaryValueChanged -= FilterSummaryOnValueChanged;
            Filter.PropertyChanged -= FilterPropertyChanged;

            foreach (ChecklistItem item in Filter.Items)
                item.PropertyChanged -= FilterItemPropertyChanged;
        }

        /// <summary>
        /// SizeChanged re-measures the columns on every resize. The two element handlers need the
        /// template parts to be assigned already.
        /// </summary>
        private void SubscribeElementsEvents()
        {
            _elementSearchBox.TextChanged += ElementSearchBoxOnTextChanged;
            _elementSelectAll.Click += ElementSelectAllOnClicked;

            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Detaches only while IsUIInitialized is true, which holds when Dispose and
        /// OnApplyTemplate call FinalizeUI.
        /// </summary>
        private void UnsubscribeElementsEvents()
        {
            if (IsUIInitialized)
            {
                _elementSearchBox.TextChanged -= ElementSearchBoxOnTextChanged;
                _elementSelectAll.Click -= ElementSelectAllOnClicked;

                SizeChanged -= OnSizeChanged;
            }
        }

        /// <summary>
        /// Wraps model changes made by the presenter itself, and the flag is cleared once the
        /// action returns. In a nested call, the inner call would clear the flag when its own
        /// action returns.
        /// </summary>
        private void InternalUpdateModel(Action action)
        {
            _internalUpdates = true;

            action.Invoke();

            _internalUpdates = false;
        }

        /// <summary>
        /// Recomputes the tri-state flag and reports whether it changed. The comparison is on
        /// bool?, so going from null to true or false counts as a change, and callers use the
        /// result to skip redundant updates of the check box.
        /// </summary>
        private bool InvalidateSelectAllFlag()
        {
            var prev = _selectAllFlag;
            _selectAllFlag = GetSelectAllFlagValueBasedOnFiltersModels();

            return prev != _selectAllFlag;
        }

        /// <summary>
        /// Despite the names, allSelected becomes true when any item is selected, and allUnselected
        /// when any item is not. The loop stops as soon as both have been seen. Example: [true,
        /// false, true] sets both at index 1 and returns null; [true, true] returns true; [false]
        /// or an empty list returns false.
        /// </summary>
        private bool? GetSelectAllFlagValueBasedOnFiltersModels()
        {
            bool allUnselected = false;
            bool allSelected = false;

            for (int i = 0; i < Filter.Items.Count && (!allSelected || !allUnselected); i++)
            {
                ChecklistItem item = Filter.Items[i];
                if (item.Selected)
                    allSelected = true;

                if (!item.Selected)
                    allUnselected = true;
            }

            return allUnselected && allSelected ? (bool?)null : allSelected;
        }

        /// <summary>
        /// The width is the widest desired width among realized ContentPresenter containers,
        /// measured with unlimited space, plus 10. Items with no container yet are skipped.
        /// Example: containers measuring 42 and 67 give an ItemWidth of 77, and with no realized
        /// containers it becomes 10.
        /// </summary>
        private void CalculateColumns(bool forced = false)
        {
            if (forced || double.IsNaN(ItemWidth) || ItemWidth == 0)
            {
                double dimension = 0;
                if (Filter.Items != null && Filter.Items.Count > 0)
                {
                    foreach (var item in Filter.Items)
                    {
                        if (ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter containerPresenter)
                        {
                            containerPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            dimension = containerPresenter.DesiredSize.Width > dimension ? containerPresenter.DesiredSize.Width : dimension;
                        }
                    }
                }

                ItemWidth = dimension + 10;
                InvalidateProperty(ItemWidthProperty);
            }
        }

        /// <summary>
        /// The box is shown only in Multiple selection mode with ShowSelectAll on, and it receives
        /// the cached flag, so null appears as the indeterminate state. While the box is hidden,
        /// its IsChecked is left as it was.
        /// </summary>
        private void UpdateSelectAllElement()
        {
            if (Filter.SelectionMode == DataFilterSelectionMode.Multiple && Filter.ShowSelectAll)
            {
                _elementSelectAll.IsChecked = _selectAllFlag;
                _elementSelectAll.Visibility = Visibility.Visible;
            }
            else
                _elementSelectAll.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fills the item's SummaryText from the filter's summary formatter. It runs when a
        /// container is prepared, and again for all items when the summary value changes.
        /// </summary>
        private void BindProperty(ChecklistItem item)
        {
            item.SummaryText = Filter.FilterSummary.GetText(item.SummaryValue);
        }

        /// <summary>
        /// Returns false without touching the model when the requested state equals the cached
        /// flag. Otherwise the flag is set first, then SelectAll or UnselectAll runs inside
        /// InternalUpdateModel, so the Selected notifications it raises do not recompute the flag.
        /// Example: with the flag null, a request for true sets the flag to true and runs
        /// SelectAll.
        /// </summary>
        private bool TryChangeSelectAllState(bool value)
        {
            if (_selectAllFlag == value)
                return false;

            _selectAllFlag = value;

            InternalUpdateModel(new Action(() =>
            {
                if (_selectAllFlag.Value)
                    Filter.SelectAll(true);
                else
                    Filter.UnselectAll(true);
            }));

            return true;
        }

        /// <summary>
        /// A label set on the filter takes precedence; if it is null, the localized resource string
        /// is used, replacing the "Select All" default.
        /// </summary>
        public void ImplementLocalization()
        {
            SelectAll = Filter.SelectAllLabel ?? global::C1.WPF.DataFilter.Resources.Resources.SelectAll;
        }

        /// <summary>
        /// A null IsChecked counts as false and leads to UnselectAll. When the state changed,
        /// UpdateSelectAllElement writes the cached flag back to the box.
        /// </summary>
        private void ElementSelectAllOnClicked(object sender, RoutedEventArgs e)
        {
            if (TryChangeSelectAllState(_elementSelectAll.IsChecked.GetValueOrDefault()))
                UpdateSelectAllElement();
        }

        /// <summary>
        /// Forced because after the first calculation ItemWidth already holds a measured value,
        /// which an unforced call would keep.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            CalculateColumns(forced: true);
        }

        /// <summary>
        /// Matches case-insensitively on substrings: both the display value and the search text are
        /// lower-cased in the current culture, so typing "ap" keeps "Apple" visible. Empty text
        /// shows everything. Items without a realized container are skipped, so their visibility is
        /// unchanged.
        /// </summary>
        private void ElementSearchBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (var item in Filter.Items)
            {
                var container = ItemContainerGenerator.ContainerFromItem(item) as ContentPresenter;
                if (container == null)
                    continue;

                var itemDisplayValue = item.DisplayValue.ToLower(System.Globalization.CultureInfo.CurrentCulture);

                container.Visibility = string.IsNullOrEmpty(_elementSearchBox.Text) || itemDisplayValue.Contains(_elementSearchBox.Text.ToLower())
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        private void FilterItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes made through InternalUpdateModel are ignored here, because
            // TryChangeSelectAllState has already set the flag.
            if (_internalUpdates)
                return;

            // Only Selected changes in Multiple mode count, and the box is refreshed only when the
            // recomputed flag actually changes.
            if (e.PropertyName == nameof(ChecklistItem.Selected) &&
                Filter.SelectionMode == DataFilterSelectionMode.Multiple && InvalidateSelectAllFlag())
            {
                UpdateSelectAllElement();
            }
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        private void FilterSummaryOnValueChanged(object sender, EventArgs e)
        {
            foreach (var item in Filter.Items)
            {
                BindProperty(item);
            }
            CalculateColumns(forced: true);
        }

        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        private void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Copies filter property changes onto the presenter and its parts; other property
            // names are ignored.
            switch (e.PropertyName)
            {
                case nameof(Filter.SelectAllLabel):
                    SelectAll = Filter.SelectAllLabel ?? global::C1.WPF.DataFilter.Resources.Resources.SelectAll;
                    break;
                case nameof(Filter.HeaderText):
                    HeaderContent = Filter.ActualHeaderText;
                    break;
                case nameof(Filter.ShowSearchBox):
                    _elementSearchBox.Visibility = Filter.ShowSearchBox ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case nameof(Filter.ShowSelectAll):
                    // The flag is brought up to date only when the box is being shown, and the
                    // visibility and state are then applied in either case.
                    if (Filter.ShowSelectAll)
                        InvalidateSelectAllFlag();

                    UpdateSelectAllElement();
                    break;
                case nameof(Filter.SelectionMode):
                    // Outside Multiple mode, FilterItemPropertyChanged does not update the flag,
                    // so it is recomputed when Multiple mode returns.
                    if (Filter.SelectionMode == DataFilterSelectionMode.Multiple)
                        InvalidateSelectAllFlag();

                    UpdateSelectAllElement();
                    break;
            }
        }

        /// <summary>
        /// On detach, every filter and item handler is removed, including this one; other states
        /// are ignored.
        /// </summary>
        private void FilterAttachedStateChanged(object sender, AttachedFilterState e)
        {
            if (e != AttachedFilterState.Detached)
                return;

            UnsubscribeFilterEvents();
        }

        internal ICommand CheckListItemChecked { get { return (ICommand)GetValue(CheckListItemCheckedProperty); } }

        /// <summary>
        /// Runs as each container is generated, so the item being prepared gets its summary text.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            BindProperty(item as ChecklistItem);
        }

        #region Lifetime

        /// <summary>
        /// True from initialization until teardown. OnApplyTemplate sets it before InitializeUI, so
        /// a later Loaded does not initialize a second time.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal CoreThemeEx Theme { get; set; }

        /// <summary>
        /// Creates an instance of CheckListFilterPresenter.
        /// </summary>
        public CheckListFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this); // Theme first!
            LicenseHelper.Validate(typeof(CheckListFilterPresenter), this);
            InitializeModel();
        }

        /// <summary>
        /// Points the default style key at this type, so the theme style keyed to
        /// CheckListFilterPresenter is applied.
        /// </summary>
        static CheckListFilterPresenter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckListFilterPresenter), new FrameworkPropertyMetadata(typeof(CheckListFilterPresenter)));
        }

        /// <summary>
        /// When the template is applied again, the old subscriptions are removed first while
        /// IsUIInitialized is still true, so element handlers come off the old parts before the new
        /// parts are fetched.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
                FinalizeUI();

            base.OnApplyTemplate();

            IsUIInitialized = true;

            _elementItems = GetTemplateChild("Items") as ItemsPresenter;
            _elementSearchBox = GetTemplateChild("SearchBox") as TextBox;
            _elementSelectAll = GetTemplateChild("SelectAll") as CheckBox;

            InitializeUI();
        }

        /// <summary>
        /// Gets a value indicating whether object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public event EventHandler Disposed;

        /// <inheritdoc />
        public void Dispose()
        {
            // UI
            if (IsUIInitialized)
            {
                // FinalizeUI runs before the flag is cleared, because UnsubscribeElementsEvents
                // checks it. The theme is then disposed and cleared, and Disposed is raised.
                FinalizeUI();
                IsUIInitialized = false;
            }
            Theme?.Dispose();
            Theme = null;

            // model
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

#pragma warning disable 67
        public ISite Site { get; set; }
#pragma warning restore 67

        #endregion Lifetime

        /// <summary>
        /// Only lifecycle hooks are attached here. Filter and element subscriptions wait for
        /// InitializeUI, by which point Filter and the template parts must be set.
        /// </summary>
        private void InitializeModel()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Requires Filter to be set and the template parts assigned. The flag is computed before
        /// UpdateSelectAllElement reads it, and filter events are subscribed last.
        /// </summary>
        private void InitializeUI()
        {
            if (Filter.SelectionMode == DataFilterSelectionMode.Multiple)
                InvalidateSelectAllFlag();

            ImplementLocalization();
            SubscribeElementsEvents();

            _elementSearchBox.Visibility = Filter.ShowSearchBox ? Visibility.Visible : Visibility.Collapsed;
            UpdateSelectAllElement();

            SubscribeFilterEvents();
        }

        private void FinalizeUI()
        {
            UnsubscribeElementsEvents();
            UnsubscribeFilterEvents();
        }

        /// <summary>
        /// InitializeUI and every handler read this directly, so it needs a value before the
        /// template is applied or the control loads. Its change callback is empty and does not
        /// subscribe to a newly assigned filter.
        /// </summary>
        public ChecklistFilter Filter
        {
            get { return (ChecklistFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public object HeaderContent
        {
            get { return (object)GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public Thickness ItemPadding
        {
            get { return (Thickness)GetValue(ItemPaddingProperty); }
            set { SetValue(ItemPaddingProperty, value); }
        }

        public Thickness ItemMargin
        {
            get { return (Thickness)GetValue(ItemMarginProperty); }
            set { SetValue(ItemMarginProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// Replaced by the filter's SelectAllLabel, or by the resource string, during
        /// initialization and whenever that label changes.
        /// </summary>
        public string SelectAll
        {
            get { return (string)GetValue(SelectAllProperty); }
            set { SetValue(SelectAllProperty, value); }
        }
    }
}
