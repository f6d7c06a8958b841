/*
 * Shows a ChecklistFilter as a WPF items control: a list of check boxes for the filter's items, a
 * search box that hides rows that don't match, and a select-all check box whose three-state value
 * follows the items' selection. Template parts are fetched in OnApplyTemplate, or picked up again
 * on Loaded when the template is already applied, and then InitializeUI subscribes to element and
 * filter events. FinalizeUI removes those subscriptions and runs on template reapply, Unloaded,
 * Dispose or through IFilterPresenter, with IsUIInitialized keeping subscribe and unsubscribe
 * paired. Bulk changes made from the select-all box run inside InternalUpdateModel, so the
 * per-item handler ignores the Selected notifications they cause.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.Util.Licensing;
using C1.WPF.DataFilter.Resources;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// InitializeUI uses the SearchBox and SelectAll parts directly, so a template reached through
    /// OnApplyTemplate has to supply both.
    /// </summary>
    [C1Control]
    [C1TemplatePart(Name = "Items", Type = typeof(ItemsPresenter))]
    [C1TemplatePart(Name = "SearchBox", Type = typeof(TextBox))]
    [C1TemplatePart(Name = "SelectAll", Type = typeof(CheckBox))]
    [TemplatePart(Name = "Items", Type = typeof(ItemsPresenter))]
    [TemplatePart(Name = "SearchBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "SelectAll", Type = typeof(CheckBox))]
    public class CheckListFilterPresenter : ItemsControl, ILocalizable, IFilterPresenter, IDisposable
    {
        #region Constructor & Destructor

        /// <summary>
        /// Template parts don't exist yet here, so the constructor only hooks Loaded and Unloaded,
        /// after the license check.
        /// </summary>
        public CheckListFilterPresenter()
        {
            LicenseHelper.Validate(typeof(CheckListFilterPresenter), this);
            InitializeModel();
        }

        /// <summary>
        /// With disposing false, Dispose only marks the instance disposed and leaves the handlers
        /// and element fields alone.
        /// </summary>
        ~CheckListFilterPresenter()
        {
            Dispose(false);
        }

        #endregion Constructor & Destructor

        #region Override Function

        /// <summary>
        /// When a previous template was wired, FinalizeUI first unhooks the handlers from the old
        /// elements, before the fields are overwritten; otherwise the old search box and check box
        /// would keep calling into this control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();

            // The flag is set before InitializeUI so that a later Unloaded or Dispose knows there
            // are subscriptions to remove.
            IsUIInitialized = true;

            // The "as" casts give null when a part is missing or has another type.
            _elementItems = GetTemplateChild("Items") as ItemsPresenter;
            _elementSearchBox = GetTemplateChild("SearchBox") as TextBox;
            _elementSelectAll = GetTemplateChild("SelectAll") as CheckBox;

            InitializeUI();
        }

        #endregion Override Function

        #region Private Field

        // Internal use
        private bool _internalUpdates;
        /// <summary>
        /// Cached select-all state: true when every item is selected, false when none is or the
        /// list is empty, null when the selection is mixed.
        /// </summary>
        private bool? _selectAllFlag;
        /// <summary>
        /// True between InitializeUI and the FinalizeUI that resets it; it stops OnLoaded from
        /// subscribing twice and lets OnUnloaded skip work when nothing is wired.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        #endregion Private Field

        #region Property
        #region Dependency Property

        public static readonly DependencyProperty FilterProperty;
        public static readonly DependencyProperty HeaderContentProperty;
        public static readonly DependencyProperty HeaderTemplateProperty;
        public static readonly DependencyProperty ItemPaddingProperty;
        public static readonly DependencyProperty ItemMarginProperty;
        public static readonly DependencyProperty ItemWidthProperty;
        public static readonly DependencyProperty SelectAllProperty;

        [C1DependencyProperty]
        private ChecklistFilter _filter;

        /// <summary>
        /// InitializeUI and every handler read this filter, so it must be set before the template
        /// is applied or the control loads.
        /// </summary>
        public ChecklistFilter Filter
        {
            get { return (ChecklistFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        [C1DependencyProperty]
        private Thickness _itemPadding = new Thickness(2);

        [C1DependencyProperty]
        private Thickness _itemMargin = new Thickness(5);

        [C1DependencyProperty]
        private object _headerContent;

        public object HeaderContent
        {
            get { return GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        [C1DependencyProperty]
        private DataTemplate _headerTemplate;
        /// <summary>
        /// The metadata default is one DelegateCommand shared by all instances. Its parameter must
        /// be a CheckBox whose DataContext is a ChecklistItem, and it calls IsChecked.Value, so the
        /// box must not be indeterminate when the command runs.
        /// </summary>
        internal static readonly DependencyProperty CheckListItemCheckedProperty =
            DependencyProperty.Register(nameof(CheckListItemChecked), typeof(ICommand), typeof(CheckListFilterPresenter),
                new PropertyMetadata(new DelegateCommand(item =>
                {
                    var checkBox = item as CheckBox;
                    ((checkBox.DataContext as ChecklistItem)).SetSelected(checkBox.IsChecked.Value, true);
                }, o => true)));

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        [C1DependencyProperty]
        private double _itemWidth;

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

        [C1DependencyProperty]
        private string _selectAll = "Select All";

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public string SelectAll
        {
            get { return (string)GetValue(SelectAllProperty); }
            set { SetValue(SelectAllProperty, value); }
        }

        internal ICommand CheckListItemChecked => (ICommand)GetValue(CheckListItemCheckedProperty);

        #endregion Dependency Property

        #endregion Property

        #region Event

        /// <summary>
        /// ApplyTemplate returns false when the visual tree already exists, so OnApplyTemplate
        /// won't run again after an Unloaded/Loaded cycle. UI setup is then redone here, and only
        /// if both parts were found earlier.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (IsUIInitialized)
            {
                return;
            }

            if ( ! ApplyTemplate() && _elementSearchBox != null && _elementSelectAll != null)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        /// <summary>
        /// Resetting the flag lets the next Loaded subscribe again; without the reset OnLoaded
        /// would return early and the handlers would stay removed.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if ( ! IsUIInitialized)
            {
                return;
            }

            FinalizeUI();

            IsUIInitialized = false;
        }

        /// <summary>
        /// This path leaves IsUIInitialized unchanged, so a later Unloaded or Dispose calls
        /// FinalizeUI again; removing a handler that isn't attached does nothing in C#.
        /// </summary>
        void IFilterPresenter.FinalizeUI()
        {
            FinalizeUI();
        }
        /// <summary>
        /// Only items already in Filter.Items at this point get the item handler.
        /// </summary>
        private void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterAttachedStateChanged;
            Filter.SummaryValueChanged += FilterSummaryOnValueChanged;
            Filter.PropertyChanged += FilterPropertyChanged;

            foreach (var filterItem in Filter.Items)
            {
                filterItem.PropertyChanged += FilterItemPropertyChanged;
            }
        }

        private void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterAttachedStateChanged;
            Filter.SummaryValueChanged -= FilterSummaryOnValueChanged;
            Filter.PropertyChanged -= FilterPropertyChanged;

            foreach (var filterItem in Filter.Items)
            {
                filterItem.PropertyChanged -= FilterItemPropertyChanged;
            }
        }

        private void SubscribeElementsEvents()
        {
            _elementSearchBox.TextChanged += ElementSearchBoxOnTextChanged;
            _elementSelectAll.Click += ElementSelectAllOnClicked;

            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// The element fields are set once the UI has been initialized, so the guard skips removal
        /// when nothing was hooked.
        /// </summary>
        private void UnsubscribeElementsEvents()
        {
            if ( ! IsUIInitialized)
            {
                return;
            }

            _elementSearchBox.TextChanged -= ElementSearchBoxOnTextChanged;
            _elementSelectAll.Click -= ElementSelectAllOnClicked;

            SizeChanged -= OnSizeChanged;
        }

        #endregion Event

        #region Controller
        /// <summary>
        /// While the action runs, FilterItemPropertyChanged returns at once, so a bulk select does
        /// not recompute the cached state for each item; the caller sets _selectAllFlag itself.
        /// </summary>
        private void InternalUpdateModel(Action action)
        {
            _internalUpdates = true;
            action();
            _internalUpdates = false;
        }

        private bool InvalidateSelectAllFlag()
        {
            var oldValue = _selectAllFlag;
            _selectAllFlag = GetSelectAllFlagValueBasedOnFiltersModels();
            return oldValue != _selectAllFlag;
        }

        /// <summary>
        /// The loop stops as soon as it has seen both a selected and an unselected item. For
        /// example, [true, false, true] stops after index 1 and gives null, [true, true] gives
        /// true, and an empty list gives false.
        /// </summary>
        private bool? GetSelectAllFlagValueBasedOnFiltersModels()
        {
            var existsSelected = false;
            var existsNotSelected = false;


            for (var index = 0; index < Filter.Items.Count && (!existsSelected || !existsNotSelected); index++)
            {
                var filterItem = Filter.Items[index];
                if (filterItem.Selected)
                {
                    existsSelected = true;
                }

                if ( ! filterItem.Selected)
                {
                    existsNotSelected = true;
                }
            }

            return existsSelected && existsNotSelected ? (bool?)null : existsSelected;
        }

        /// <summary>
        /// This runs when forced, or when ItemWidth is unset (NaN or 0), and gives every item the
        /// width of the widest one. Each generated container is measured with infinite space to get
        /// its natural width, and the maximum plus 10 becomes ItemWidth; widths 42 and 57 give 67.
        /// Items without a container are skipped, so with none generated the width becomes 10.
        /// </summary>
        private void CalculateColumns(bool forced = false)
        {
            if (forced || double.IsNaN(ItemWidth) || ItemWidth == 0)
            {
                var actualWidth = 0.0;

                if (Filter.Items != null && Filter.Items.Count > 0)
                {
                    foreach (var filterItem in Filter.Items)
                    {
                        if (!(ItemContainerGenerator.ContainerFromItem(filterItem) is ContentPresenter itemHolder)) continue;

                        itemHolder.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        actualWidth = itemHolder.DesiredSize.Width > actualWidth ? itemHolder.DesiredSize.Width : actualWidth;
                    }
                }

                ItemWidth = actualWidth + 10;

                InvalidateProperty(ItemWidthProperty);
            }
        }

        /// <summary>
        /// The box is shown only for multi-select filters with ShowSelectAll on. A null flag sets
        /// IsChecked to null, which shows the mixed state.
        /// </summary>
        private void UpdateSelectAllElement()
        {
            if (Filter.SelectionMode == ListSelectionMode.MultiSelect && Filter.ShowSelectAll)
            {
                _elementSelectAll.IsChecked = _selectAllFlag;
                _elementSelectAll.Visibility = Visibility.Visible;
            }
            else
            {
                _elementSelectAll.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Formats the item's SummaryValue through the filter's FilterSummary; it runs per
        /// container as items are generated, and for all items when the summary changes.
        /// </summary>
        private void BindProperty(ChecklistItem item)
        {
            item.SummaryText = Filter.FilterSummary.GetText(item.SummaryValue);
        }

        /// <summary>
        /// Returns false when the requested state equals the cached one, so a click that changes
        /// nothing causes no model work. Otherwise the flag is stored first and the whole list is
        /// selected or cleared in one internal update.
        /// </summary>
        private bool TryChangeSelectAllState(bool value)
        {
            if (_selectAllFlag == value)
            {
                return false;
            }

            _selectAllFlag = value;

            InternalUpdateModel(() =>
            {
                if (_selectAllFlag.Value)
                {
                    Filter.SelectAll(true);
                }
                else
                {
                    Filter.UnselectAll(true);
                }
            });
            return true;
        }

        /// <summary>
        /// Implements localization implicitly.
        /// </summary>
        public void ImplementLocalization()
        {
            // The filter's own label wins; the resource string is used only when SelectAllLabel is
            // null.
            SelectAll = Filter.SelectAllLabel ?? C1.WPF.DataFilter.Resources.Resources.SelectAll;
        }

        #endregion Controller

        #region Callback

        /// <summary>
        /// A null IsChecked after the click counts as unselect. After a real change the box is
        /// re-synced with the cached flag.
        /// </summary>
        private void ElementSelectAllOnClicked(object sender, RoutedEventArgs e)
        {
            if (TryChangeSelectAllState(_elementSelectAll.IsChecked ?? false))
            {
                UpdateSelectAllElement();
            }
        }

        /// <summary>
        /// A resize always re-measures, because forced bypasses the unset-width check.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            CalculateColumns(true);
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on DisplayValue, and empty text shows
        /// every row; "ap" keeps both "Apple" and "Grape". Only rows with generated containers are
        /// shown or hidden.
        /// </summary>
        private void ElementSearchBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (var item in Filter.Items)
            {
                if (ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter itemHolder)
                {
                    var itemName = item.DisplayValue.ToLower(CultureInfo.CurrentCulture);
                    itemHolder.Visibility = string.IsNullOrEmpty(_elementSearchBox.Text) || itemName.Contains(_elementSearchBox.Text.ToLower()) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so outside multi-select the flag isn't recomputed;
        /// switching SelectionMode back recomputes it. The box is refreshed only when the
        /// three-state value actually changed.
        /// </summary>
        private void FilterItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_internalUpdates) return;

            if (e.PropertyName == nameof(ChecklistItem.Selected) && (Filter.SelectionMode == ListSelectionMode.MultiSelect && InvalidateSelectAllFlag()))
            {
                UpdateSelectAllElement();
            }
        }

        /// <summary>
        /// Summary text changes width, so new texts are set first and then columns are re-measured.
        /// </summary>
        private void FilterSummaryOnValueChanged(object sender, EventArgs e)
        {
            BindItemProperty();
            CalculateColumns(true);
        }
        /// <summary>
        /// Keeps the presenter's label, header, search box and select-all box in step with the
        /// filter's properties.
        /// </summary>
        private void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Filter.SelectAllLabel):
                    SelectAll = Filter.SelectAllLabel ?? C1.WPF.DataFilter.Resources.Resources.SelectAll;
                    break;
                case nameof(Filter.HeaderText):
                    HeaderContent = Filter.ActualHeaderText;
                    break;
                case nameof(Filter.ShowSearchBox):
                    _elementSearchBox.Visibility = Filter.ShowSearchBox ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case nameof(Filter.ShowSelectAll):
                    // The flag is recomputed only when the box may become visible; otherwise
                    // UpdateSelectAllElement just collapses it.
                    if (Filter.ShowSelectAll)
                    {
                        InvalidateSelectAllFlag();
                    }
                    UpdateSelectAllElement();
                    break;
                case nameof(Filter.SelectionMode):
                    if (Filter.SelectionMode == ListSelectionMode.MultiSelect)
                    {
                        InvalidateSelectAllFlag();
                    }
                    UpdateSelectAllElement();
                    break;
            }
        }

        /// <summary>
        /// Once the filter is detached, only its events are dropped; the element handlers stay
        /// until FinalizeUI.
        /// </summary>
        private void FilterAttachedStateChanged(object sender, AttachedFilterState e)
        {
            if (e != AttachedFilterState.Detached) return;

            UnsubscribeFilterEvents();
        }

        #endregion Callback

        #region Helpers

        /// <summary>
        /// Fills in the summary text as each container is created, before it is displayed.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            BindProperty(item as ChecklistItem);
        }

        private void BindItemProperty()
        {
            foreach (var item in Filter.Items)
            {
                BindProperty(item);
            }
        }

        /// <summary>
        /// The defaults match the field initializers: padding 2, margin 5, label "Select All". An
        /// ItemWidth of 0 counts as unset for CalculateColumns. The DefaultStyleKey override makes
        /// WPF look up the theme style keyed by this type.
        /// </summary>
        static CheckListFilterPresenter()
        {
            FilterProperty = DependencyPropertyEx.Register<CheckListFilterPresenter, ChecklistFilter>(nameof(Filter),
                null,
                null,
                (c, o, n) =>
                {

                });

            HeaderContentProperty = DependencyPropertyEx.Register<CheckListFilterPresenter, object>(nameof(HeaderContent),
                null,
                null,
                (c, o, n) =>
                {

                });

            HeaderTemplateProperty = DependencyPropertyEx.Register<CheckListFilterPresenter, DataTemplate>(nameof(HeaderTemplate),
                null,
                null,
                (c, o, n) =>
                {

                });

            ItemPaddingProperty = DependencyPropertyEx.Register<CheckListFilterPresenter, Thickness>(nameof(ItemPadding),
                new Thickness(2),
                null,
                (c, o, n) =>
                {

                });

            ItemMarginProperty = DependencyPropertyEx.Register<CheckListFilterPresenter, Thickness>(nameof(ItemMargin),
                new Thickness(5),
                null,
                (c, o, n) =>
                {

                });

            ItemWidthProperty = DependencyPropertyEx.Register<CheckListFilterPresenter, double>(nameof(ItemWidth),
                0,
                null,
                (c, o, n) =>
                {

                });

            SelectAllProperty = DependencyPropertyEx.Register<CheckListFilterPresenter, string>(nameof(SelectAll),
                "Select All",
                null,
                (c, o, n) =>
                {

                });

            DefaultStyleKeyProperty.OverrideMetadata(typeof(CheckListFilterPresenter), new FrameworkPropertyMetadata(typeof(CheckListFilterPresenter)));
        }
        #endregion Helpers

        #region Dispose Flow

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Managed cleanup is done here, so the finalizer is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IsDisposed makes repeat calls do nothing; handlers are removed and element references
        /// dropped only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (IsUIInitialized)
                {
                    FinalizeUI();

                    IsUIInitialized = false;
                }

                _elementItems = null;
                _elementSearchBox = null;
                _elementSelectAll = null;
            }

            IsDisposed = true;
        }

        #endregion

        #region Initialize UI

        private void InitializeModel()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Order matters: the flag is computed before UpdateSelectAllElement reads it, and the
        /// label is set before the box is shown. Outside multi-select the flag stays as it was, but
        /// the box is collapsed anyway.
        /// </summary>
        private void InitializeUI()
        {
            if (Filter.SelectionMode == ListSelectionMode.MultiSelect)
            {
                InvalidateSelectAllFlag();
            }

            ImplementLocalization();

            SubscribeElementsEvents();


            _elementSearchBox.Visibility = Filter.ShowSearchBox ? Visibility.Visible : Visibility.Collapsed;

            UpdateSelectAllElement();

            SubscribeFilterEvents();
        }

        /// <summary>
        /// Element unsubscription is guarded by IsUIInitialized; the filter unsubscription that
        /// follows is not.
        /// </summary>
        private void FinalizeUI()
        {
            UnsubscribeElementsEvents();
            UnsubscribeFilterEvents();
        }
        #endregion Initialize UI

        #region Element

        private ItemsPresenter _elementItems;
        /// <summary>
        /// Null until a template supplies the part, and cleared again on Dispose.
        /// </summary>
        private TextBox _elementSearchBox;
        private CheckBox _elementSelectAll;

        #endregion Element
    }
}
