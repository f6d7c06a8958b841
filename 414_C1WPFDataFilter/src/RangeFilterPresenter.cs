using System;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.Input;
using System.ComponentModel;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a filter presenter with <see cref="HeaderContent"/>, <see cref="C1.WPF.Input.C1RangeSlider"/> and editors for 
    /// <see cref="RangeFilter.Lower"/> and <see cref="RangeFilter.Upper"/>.
    /// </summary>
    [C1ControlAttribute]
    [C1TemplatePart(Name = "From", Type = typeof(System.Windows.Controls.TextBlock))]
    [C1TemplatePart(Name = "To", Type = typeof(System.Windows.Controls.TextBlock))]
    [C1TemplatePart(Name = "LowerEditorPresenter", Type = typeof(System.Windows.Controls.ContentPresenter))]
    [C1TemplatePart(Name = "UpperEditorPresenter", Type = typeof(System.Windows.Controls.ContentPresenter))]
    [C1TemplatePart(Name = "Slider", Type = typeof(C1.WPF.Input.C1RangeSlider))]
    [System.Windows.TemplatePart(Name = "From", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "To", Type = typeof(System.Windows.Controls.TextBlock))]
    [System.Windows.TemplatePart(Name = "LowerEditorPresenter", Type = typeof(System.Windows.Controls.ContentPresenter))]
    [System.Windows.TemplatePart(Name = "UpperEditorPresenter", Type = typeof(System.Windows.Controls.ContentPresenter))]
    [System.Windows.TemplatePart(Name = "Slider", Type = typeof(C1.WPF.Input.C1RangeSlider))]
    public abstract class RangeFilterPresenter : Control, IDependencyObject, IFilterPresenter
    {
        #region Fields

        internal bool _updating;
        /// <summary>
        /// Filled by LoadEditors and null until a matching editor is found.
        /// </summary>
        protected Control _lowerEditor;
        protected Control _upperEditor;

        /// <summary>
        /// Set after the first Loaded and cleared on Unloaded, so repeated Loaded events without an
        /// Unloaded between them subscribe only once.
        /// </summary>
        private bool _initialized;

        #endregion

        #region DependencyProperties
        [C1DependencyProperty]
        private Filter _filter;

        /// <summary>
        /// Gets or sets the <see cref="Filter"/> that the presenter represents.
        /// </summary>
        public Filter Filter
        {
            get { return (Filter)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        [C1DependencyProperty]
        private object _headerContent;

        /// <summary>
        /// Gets or sets a content of the <see cref="RangeFilterPresenter"/> header.
        /// </summary>
        public object HeaderContent
        {
            get { return GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }
        [C1DependencyProperty]
        private DataTemplate _headerTemplate;

        /// <summary>
        /// Gets or sets a data template used to present the <see cref="RangeFilterPresenter"/> header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }
        [C1DependencyProperty]
        private object _lowerEditorContent;

        /// <summary>
        /// Gets or sets the content that should be copied into a first value editor. 
        /// </summary>
        /// <remarks>
        /// Can be set for both equal and different filter's value editors at once 
        /// by setting the <see cref="LowerEditorContent"/> only.
        /// </remarks>
        public object LowerEditorContent
        {
            get { return GetValue(LowerEditorContentProperty); }
            set { SetValue(LowerEditorContentProperty, value); }
        }
        [C1DependencyProperty]
        private object _upperEditorContent;

        /// <summary>
        /// Gets or sets the content that should be copied into a second value editor. 
        /// </summary>
        /// <remarks>
        /// Value of the <see cref="UpperEditorContent"/> can not be set by setting the <see cref="LowerEditorContent"/> only.
        /// </remarks>
        public object UpperEditorContent
        {
            get { return GetValue(UpperEditorContentProperty); }
            set { SetValue(UpperEditorContentProperty, value); }
        }
        [C1DependencyProperty]
        private DataTemplate _lowerEditorTemplate;

        /// <summary>
        /// Gets or sets the template that should be copied into first value editors.
        /// </summary>
        /// <remarks>
        /// Can be set for both equal and different filter's value editors at once 
        /// by setting the <see cref="LowerEditorTemplate"/> only.
        /// </remarks>
        public DataTemplate LowerEditorTemplate
        {
            get { return (DataTemplate)GetValue(LowerEditorTemplateProperty); }
            set { SetValue(LowerEditorTemplateProperty, value); }
        }
        [C1DependencyProperty]
        private DataTemplate _upperEditorTemplate;

        /// <summary>
        /// Gets or sets the template that should be copied into second value editors.
        /// </summary>
        /// <remarks>
        /// Value of the <see cref="UpperEditorTemplate"/> can not be set by setting the <see cref="LowerEditorTemplate"/> only.
        /// </remarks>
        public DataTemplate UpperEditorTemplate
        {
            get { return (DataTemplate)GetValue(UpperEditorTemplateProperty); }
            set { SetValue(UpperEditorTemplateProperty, value); }
        }
        [C1DependencyProperty]
        private string _from;

        /// <summary>
        /// Gets or sets the text belongs to the lower editor
        /// </summary>
        public string From
        {
            get { return (string)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }
        [C1DependencyProperty]
        private string _to;

        /// <summary>
        /// Gets or sets the text belongs to the upper editor
        /// </summary>
        public string To
        {
            get { return (string)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }
        #endregion

        #region Elements

        private System.Windows.Controls.TextBlock _elementFrom;
        private System.Windows.Controls.TextBlock _elementTo;
        private System.Windows.Controls.ContentPresenter _elementLowerEditorPresenter;
        private System.Windows.Controls.ContentPresenter _elementUpperEditorPresenter;
        private C1RangeSlider _elementSlider;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeFilterPresenter"/> class.
        /// </summary>
        public RangeFilterPresenter()
        {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(RangeFilterPresenter),this);
            InitializeModel();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Overrides <see cref="Control.OnApplyTemplate" />.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Detaches handlers from the old template's parts before the fields are overwritten
            // below.
            if (IsUIInitialized)
                FinalizeUI();

            base.OnApplyTemplate();

            // Set before InitializeUI so OnLoaded does not subscribe again.
            IsUIInitialized = true;

            // A missing or mistyped part leaves its field null. Slider users, LoadEditors and
            // SetEditorsVisibility dereference these without checks, so a custom template must
            // supply all five.
            _elementFrom = GetTemplateChild("From") as System.Windows.Controls.TextBlock;
            _elementTo = GetTemplateChild("To") as System.Windows.Controls.TextBlock;
            _elementLowerEditorPresenter = GetTemplateChild("LowerEditorPresenter") as System.Windows.Controls.ContentPresenter;
            _elementUpperEditorPresenter = GetTemplateChild("UpperEditorPresenter") as System.Windows.Controls.ContentPresenter;
            _elementSlider = GetTemplateChild("Slider") as C1.WPF.Input.C1RangeSlider;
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
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }

            Theme?.Dispose();
            Theme = null;

            IsDisposed = true;
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion

        #region Public and internal static fields

        public static readonly DependencyProperty FilterProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, Filter>(nameof(Filter), null, null, (c, o, n) => { }, false);
        public static readonly DependencyProperty HeaderContentProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, object>(nameof(HeaderContent), null, null, (c, o, n) => { }, false);
        public static readonly DependencyProperty HeaderTemplateProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, DataTemplate>(nameof(HeaderTemplate), null, null, (c, o, n) => { }, false);
        /// <summary>
        /// Identifies the <see cref="LowerEditorContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LowerEditorContentProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, object>(nameof(LowerEditorContent), null, null, (c, o, n) => { }, false);
        /// <summary>
        /// Identifies the <see cref="UpperEditorContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UpperEditorContentProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, object>(nameof(UpperEditorContent), null, null, (c, o, n) => { }, false);
        /// <summary>
        /// Identifies the <see cref="LowerEditorTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LowerEditorTemplateProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, DataTemplate>(nameof(LowerEditorTemplate), null, null, (c, o, n) => { }, false);
        /// <summary>
        /// Identifies the <see cref="UpperEditorTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UpperEditorTemplateProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, DataTemplate>(nameof(UpperEditorTemplate), null, null, (c, o, n) => { }, false);
        public static readonly DependencyProperty FromProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, string>(nameof(From), null, null, (c, o, n) => { }, false);
        public static readonly DependencyProperty ToProperty =
        DependencyPropertyEx.Register<RangeFilterPresenter, string>(nameof(To), null, null, (c, o, n) => { }, false);
        #endregion

        #region Private and internal dynamic fields and properties

        /// <summary>
        /// Null until OnApplyTemplate finds the "Slider" part, so derived classes should read it
        /// only after the template is applied.
        /// </summary>
        protected C1RangeSlider Slider
        {
            get
            {
                return _elementSlider;
            }
        }

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion

        #region Internal and protected methods

        /// <summary>
        /// Without this override the Control default style is used and none of the named parts are
        /// found.
        /// </summary>
        static RangeFilterPresenter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RangeFilterPresenter), new FrameworkPropertyMetadata(typeof(RangeFilterPresenter)));
        }

        #endregion

        #region Private methods

        private void InitializeModel()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Filter must be set by now, because SubscribeFilterEvents reads it without a null check.
        /// </summary>
        private void InitializeUI()
        {
            SubscribeElementsEvents();
            SubscribeFilterEvents();
        }

        private void FinalizeUI()
        {
            UnsubscribeElementsEvents();
            UnsubscribeFilterEvents();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_initialized)
                return;

            if (!IsUIInitialized)
            {
                IsUIInitialized = true;
                InitializeUI();
            }

            _initialized = true;
        }

        /// <summary>
        /// Runs FinalizeUI without checking IsUIInitialized, so UnsubscribeElementsEvents and
        /// UnsubscribeFilterEvents overrides can run when nothing was subscribed. Both flags are
        /// reset so the next Loaded wires everything again.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            FinalizeUI();
            IsUIInitialized = false;
            _initialized = false;
        }

        /// <summary>
        /// Hooks for derived classes to attach handlers to template parts or editors. InitializeUI
        /// calls this before subscribing to the filter, and FinalizeUI calls the matching
        /// unsubscribe in the same order.
        /// </summary>
        protected virtual void SubscribeElementsEvents() { }

        protected virtual void UnsubscribeElementsEvents() { }

        void IFilterPresenter.FinalizeUI()
        {
            FinalizeUI();
        }

        /// <summary>
        /// An override that skips the base call loses the HeaderText and EditorsType handling in
        /// FilterOnPropertyChanged.
        /// </summary>
        protected virtual void SubscribeFilterEvents()
        {
            Filter.AttachedStateChanged += FilterOnAttachedStateChanged;
            Filter.PropertyChanged += FilterOnPropertyChanged;
        }

        protected virtual void UnsubscribeFilterEvents()
        {
            Filter.AttachedStateChanged -= FilterOnAttachedStateChanged;
            Filter.PropertyChanged -= FilterOnPropertyChanged;
        }

        /// <summary>
        /// Overrides should call the base method to keep the header and editor type in step with
        /// the filter.
        /// </summary>
        protected virtual void FilterOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Filter.HeaderText):
                    HeaderContent = Filter.ActualHeaderText;
                    break;

                case nameof(Filter.EditorsType):
                    UpdateEditorsType();
                    break;
            }
        }

        /// <summary>
        /// On detach only the filter subscriptions are dropped. Element handlers stay until
        /// Unloaded or Dispose, and FinalizeUI later calls UnsubscribeFilterEvents again.
        /// </summary>
        protected virtual void FilterOnAttachedStateChanged(object sender, AttachedFilterState e)
        {
            if (e != AttachedFilterState.Detached)
                return;

            UnsubscribeFilterEvents();
        }

        /// <summary>
        /// Called each time the filter reports an EditorsType change. The base implementation does
        /// nothing.
        /// </summary>
        protected  virtual void UpdateEditorsType()
        {

        }

        /// <summary>
        /// Each editor is looked up once and then cached. A later call with a different type does
        /// not replace a cached editor. ApplyTemplate makes the presenter build its content so the
        /// child exists before the search. If no Control of the type is found, the field stays null
        /// and the next call searches again. Both presenter parts must exist.
        /// </summary>
        protected void LoadEditors(Type type)
        {
            if (_lowerEditor == null)
            {
                _elementLowerEditorPresenter.ApplyTemplate();
                _lowerEditor = _elementLowerEditorPresenter.GetChildOfType(type) as Control;
            }

            if (_upperEditor == null)
            {
                _elementUpperEditorPresenter.ApplyTemplate();
                _upperEditor = _elementUpperEditorPresenter.GetChildOfType(type) as Control;
            }
        }

        /// <summary>
        /// Both presenters and the From and To labels switch together. The slider keeps its own
        /// visibility.
        /// </summary>
        protected void SetEditorsVisibility(Visibility vis)
        {
            _elementUpperEditorPresenter.Visibility = vis;
            _elementLowerEditorPresenter.Visibility = vis;
            _elementFrom.Visibility = vis;
            _elementTo.Visibility = vis;
        }

        #endregion
    }
}
