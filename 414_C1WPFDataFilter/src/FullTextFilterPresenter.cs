/*
 * Shows a full-text filter as a search box plus match-case and whole-word check boxes, and keeps
 * those controls and the FullTextFilter in step in both directions. User edits in the template
 * parts are written into the filter, and each one schedules a delayed apply that runs one at a
 * time. Filter property changes are pushed back into the parts and the header. InitializeUI
 * attaches the handlers, either from OnApplyTemplate or from Loaded. FinalizeUI detaches them on
 * Unloaded, on Dispose or when the template is applied again, and IsUIInitialized records which of
 * these states holds. Filter must be set and all three template parts present before the UI is
 * initialized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Presents a <see cref="FullTextFilter"/> with <see cref="HeaderContent"/> and a <see cref="CheckBox"/> for 
    /// <see cref="MatchCase"/> and <see cref="MatchWholeWord"/>.
    /// </summary>
    [C1ControlAttribute]
    [C1TemplatePart(Name = "ChkBoxMatchCase", Type = typeof(System.Windows.Controls.CheckBox))]
    [C1TemplatePart(Name = "ChkBoxMatchWholeWord", Type = typeof(System.Windows.Controls.CheckBox))]
    [C1TemplatePart(Name = "TxtSearchBox", Type = typeof(System.Windows.Controls.TextBox))]
    [System.Windows.TemplatePart(Name = "ChkBoxMatchCase", Type = typeof(System.Windows.Controls.CheckBox))]
    [System.Windows.TemplatePart(Name = "ChkBoxMatchWholeWord", Type = typeof(System.Windows.Controls.CheckBox))]
    [System.Windows.TemplatePart(Name = "TxtSearchBox", Type = typeof(System.Windows.Controls.TextBox))]
    public class FullTextFilterPresenter : C1View, IFilterPresenter
    {
        #region Fields

        /// <summary>
        /// Has a single slot, so only one ApplyFilterWithDelay call at a time runs its text check
        /// and applies the filter; calls whose delays end together wait here in turn.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        #endregion

        #region DependencyProperties
        [C1DependencyProperty]
        private FullTextFilter _filter;

        /// <summary>
        /// Gets or sets the <see cref="FullTextFilter"/> that the presenter represents.
        /// </summary>
        public FullTextFilter Filter
        {
            get { return (FullTextFilter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        [C1DependencyProperty]
        private object _headerContent;

        /// <summary>
        /// Gets or sets a content of the <see cref="FullTextFilterPresenter"/> header.
        /// </summary>
        public object HeaderContent
        {
            get { return GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }
        /// <summary>
        /// Backs the search box text: InitializeUI binds TextBox.Text to this property, while
        /// Filter.Text is written separately from the TextChanged handler.
        /// </summary>
        [C1DependencyProperty]
        private string _text;

        /// <summary>
        /// Gets or sets the string representation of the <see cref="FullTextFilterPresenter"/> data.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Bound to the match-case check box's IsChecked; Filter.MatchCase itself is written in the
        /// Click handler, not through this property.
        /// </summary>
        [C1DependencyProperty]
        private bool _matchCase;

        /// <summary>
        /// Gets or sets a value that indicates if the case-sensitivity is enabled.
        /// </summary>
        public bool MatchCase
        {
            get { return (bool)GetValue(MatchCaseProperty); }
            set { SetValue(MatchCaseProperty, value); }
        }
        [C1DependencyProperty]
        private bool _matchWholeWord;

        /// <summary>
        /// Gets or sets a value that indicates if the searching should be processed by the whole word.
        /// </summary>
        public bool MatchWholeWord
        {
            get { return (bool)GetValue(MatchWholeWordProperty); }
            set { SetValue(MatchWholeWordProperty, value); }
        }
        #endregion

        #region Elements

        /// <summary>
        /// Template parts found by name in OnApplyTemplate; each is null when the template lacks a
        /// part of that name and type, and InitializeUI and FinalizeUI use them without null
        /// checks.
        /// </summary>
        private System.Windows.Controls.CheckBox _elementChkBoxMatchCase;
        private System.Windows.Controls.CheckBox _elementChkBoxMatchWholeWord;
        private System.Windows.Controls.TextBox _elementTxtSearchBox;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="FullTextFilterPresenter"/> class.
        /// </summary>
        public FullTextFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(FullTextFilterPresenter),this);
            // Only hooks Loaded and Unloaded here; element and filter handlers are attached later,
            // once the template is applied or the control loads.
            InitializeModel();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Overrides <see cref="Control.OnApplyTemplate" />.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // A repeated template application would otherwise leave handlers on the previous
            // template's parts and subscribe to the filter a second time, so they are removed
            // while the old element references are still held.
            if (IsUIInitialized)
                FinalizeUI();

            base.OnApplyTemplate();

            // Set before InitializeUI so the Loaded event that follows sees the UI as ready and
            // does not subscribe a second time.
            IsUIInitialized = true;

            _elementChkBoxMatchCase = GetTemplateChild("ChkBoxMatchCase") as System.Windows.Controls.CheckBox;
            _elementChkBoxMatchWholeWord = GetTemplateChild("ChkBoxMatchWholeWord") as System.Windows.Controls.CheckBox;
            _elementTxtSearchBox = GetTemplateChild("TxtSearchBox") as System.Windows.Controls.TextBox;

            InitializeUI();
        }

        /// <inheritdoc/>
        public bool IsDisposed { get; private set; }

        /// <inheritdoc/>
        public event EventHandler Disposed;

        /// <inheritdoc />
        public ISite Site { get; set; }

        /// <inheritdoc />
        public void Dispose()
        {
            // FinalizeUI detaches element handlers only while the flag is still true, so it must
            // run before the flag is cleared.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }
            base.Dispose();

            Theme?.Dispose();
            Theme = null;

            // IsDisposed and the Disposed event come last, after all teardown has finished.
            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region Public and internal static fields

        /// <summary>
        /// Registered with no-op change callbacks, so setting any of these properties runs no
        /// presenter logic by itself; Filter is read when the UI initializes and inside each
        /// handler.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
        DependencyPropertyEx.Register<FullTextFilterPresenter, FullTextFilter>(nameof(Filter), null, null, (c, o, n) => { }, false);
        public static readonly DependencyProperty HeaderContentProperty =
        DependencyPropertyEx.Register<FullTextFilterPresenter, object>(nameof(HeaderContent), null, null, (c, o, n) => { }, false);
        /// <summary>
        /// Identifies the <see cref="FullTextFilterPresenter.Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
        DependencyPropertyEx.Register<FullTextFilterPresenter, string>(nameof(Text), null, null, (c, o, n) => { }, false);
        /// <summary>
        /// Identifies the <see cref="FullTextFilterPresenter.MatchCase"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MatchCaseProperty =
        DependencyPropertyEx.Register<FullTextFilterPresenter, bool>(nameof(MatchCase), false, null, (c, o, n) => { }, false);
        /// <summary>
        /// Identifies the <see cref="FullTextFilterPresenter.MatchWholeWord"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MatchWholeWordProperty =
        DependencyPropertyEx.Register<FullTextFilterPresenter, bool>(nameof(MatchWholeWord), false, null, (c, o, n) => { }, false);
        #endregion

        #region Private and internal dynamic fields and properties

        /// <summary>
        /// True while handlers on the template parts and on Filter are attached; it prevents double
        /// subscription across OnApplyTemplate, Loaded and Unloaded.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion

        #region Internal and protected methods

        static FullTextFilterPresenter()
        {
            // Makes the control use the default style keyed by its own type, which supplies the
            // template containing the named parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FullTextFilterPresenter), new FrameworkPropertyMetadata(typeof(FullTextFilterPresenter)));
        }

        #endregion

        #region Private methods

        private void InitializeModel()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void InitializeUI()
        {
            SubscribeFilterEvents();

            // Initial visibility comes from the filter; FilterOnPropertyChanged updates it later
            // when ShowMatchCase or ShowMatchWholeWord changes.
            _elementChkBoxMatchCase.Visibility = Filter.ShowMatchCase ? Visibility.Visible : Visibility.Collapsed;
            // With BindingMode.Default, IsChecked and TextBox.Text use WPF's two-way default, so
            // the parts and this presenter's MatchCase, MatchWholeWord and Text follow each other.
            BindingEx.SetBinding(_elementChkBoxMatchCase, ToggleButton.IsCheckedProperty, this, nameof(MatchCase), BindingMode.Default, null, true);

            _elementChkBoxMatchWholeWord.Visibility = Filter.ShowMatchWholeWord ? Visibility.Visible : Visibility.Collapsed;
            BindingEx.SetBinding(_elementChkBoxMatchWholeWord, ToggleButton.IsCheckedProperty, this, nameof(MatchWholeWord), BindingMode.Default, null, true);

            BindingEx.SetBinding(_elementTxtSearchBox, System.Windows.Controls.TextBox.TextProperty, this, nameof(Text), BindingMode.Default, null, true);

            // User actions reach the filter only through these handlers; each writes one filter
            // property and then schedules an apply.
            _elementChkBoxMatchCase.Click += ElementChkBoxMatchCaseOnClick;
            _elementChkBoxMatchWholeWord.Click += ElementChkBoxMatchWholeWordOnClick;
            _elementTxtSearchBox.TextChanged += ElementTxtSearchBoxOnTextChanged;
        }

        private void FinalizeUI()
        {
            // Filter events are removed in every case, but element handlers only while the UI is
            // marked initialized.
            UnsubscribeFilterEvents();

            if (IsUIInitialized)
            {
                _elementChkBoxMatchCase.Click -= ElementChkBoxMatchCaseOnClick;
                _elementChkBoxMatchWholeWord.Click -= ElementChkBoxMatchWholeWordOnClick;
                _elementTxtSearchBox.TextChanged -= ElementTxtSearchBoxOnTextChanged;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Covers a load that is not preceded by a fresh template application, such as a reload
            // after Unloaded cleared the flag.
            if (!IsUIInitialized)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (!IsUIInitialized)
                return;

            // Finalize first and clear the flag afterwards, for the same reason as in Dispose.
            FinalizeUI();
            IsUIInitialized = false;
        }

        /// <summary>
        /// Tears down subscriptions without clearing IsUIInitialized, so a later Loaded will not
        /// subscribe again.
        /// </summary>
        void IFilterPresenter.FinalizeUI()
        {
            FinalizeUI();
        }

        private void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterOnAttachedStateChanged;
            Filter.PropertyChanged += FilterOnPropertyChanged;
        }

        private void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterOnAttachedStateChanged;
            Filter.PropertyChanged -= FilterOnPropertyChanged;
        }

        private void ElementChkBoxMatchWholeWordOnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable and only an explicit true counts, so an indeterminate box sets
            // MatchWholeWord to false.
            Filter.MatchWholeWord = _elementChkBoxMatchWholeWord.IsChecked == true;
            _ = ApplyFilterWithDelay();
        }

        private void ElementChkBoxMatchCaseOnClick(object sender, RoutedEventArgs e)
        {
            Filter.MatchCase = _elementChkBoxMatchCase.IsChecked == true;
            _ = ApplyFilterWithDelay();
        }

        private void ElementTxtSearchBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            Filter.Text = _elementTxtSearchBox.Text;
            _ = ApplyFilterWithDelay();
        }

        private void FilterOnAttachedStateChanged(object sender, AttachedFilterState e)
        {
            // Only detaching matters here; the presenter stops listening so the filter no longer
            // holds its handlers.
            if (e != AttachedFilterState.Detached)
                return;

            UnsubscribeFilterEvents();
        }

        private void FilterOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Filter.HeaderText):
                    HeaderContent = Filter.ActualHeaderText;
                    break;

                case nameof(Filter.Text):
                    // Setting the text box's Text raises TextChanged when the value differs, which
                    // writes back to Filter.Text and schedules another apply; setting IsChecked
                    // below does not raise Click.
                    _elementTxtSearchBox.Text = Filter.Text;
                    break;

                case nameof(Filter.MatchWholeWord):
                    _elementChkBoxMatchWholeWord.IsChecked = Filter.MatchWholeWord;
                    break;

                case nameof(Filter.MatchCase):
                    _elementChkBoxMatchCase.IsChecked = Filter.MatchCase;
                    break;

                case nameof(Filter.ShowMatchCase):
                    _elementChkBoxMatchCase.Visibility = Filter.ShowMatchCase ? Visibility.Visible : Visibility.Collapsed;
                    break;

                case nameof(Filter.ShowMatchWholeWord):
                    _elementChkBoxMatchWholeWord.Visibility = Filter.ShowMatchWholeWord ? Visibility.Visible : Visibility.Collapsed;
                    break;
            }
        }

        internal async Task ApplyFilterWithDelay()
        {
            try
            {
                // The filter and its text are captured before the delay, so the later comparison
                // can detect edits made while waiting.
                var filter = Filter;
                var filterString = filter.Text;
                // Delay is read from the filter on each call, so a change to it affects only calls
                // started afterwards.
                await Task.Delay(filter.Delay);
                await _semaphore.WaitAsync();

                // Typing "a" then "ab" within the delay starts two calls; the first wakes, sees
                // Text is "ab" rather than "a", and returns, so only the second applies. The
                // finally block still releases the semaphore.
                if (filterString != filter.Text)
                {
                    return;
                }

                await FilterBy(filter, filterString);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        internal async Task FilterBy(FullTextFilter filter, string filterText)
        {
            // filterText is not used; the filter applies from its own current state with true
            // passed to ApplyFilter, and the method completes synchronously.
            filter.ApplyFilter(true);
        }
        #endregion

    }
}
