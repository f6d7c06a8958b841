/*
 * Shows a pager over any IEnumerable source. It counts the source's items into TotalCount and
 * moves CurrentIndex one position per counted item, using commands, arrow keys or a page number
 * typed into a templated TextBox. Changes to Source, to the collection, to CurrentIndex or to the
 * template all end in RaisePageChanged, which rewrites the page text and suffix and recomputes the
 * CanMove flags. Those flags drive the Enabled/Disabled visual state groups through their change
 * callbacks. Every move first raises CurrentIndexChanging so a handler can cancel it, and only
 * then sets CurrentIndex, which raises CurrentIndexChanged after the flags are up to date.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using C1.Silverlight.InputPanel.Resources;
using C1.Util.Licensing;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.InputPanel
{
    /// <summary>
    /// Represents a DataPager control that enables users to navigate through the records, page by page.
    /// </summary>
    [TemplatePart(Name = CurrentPageElementName, Type = typeof(TextBox))]
    [TemplatePart(Name = SuffixElementName, Type = typeof(TextBlock))]
    [TemplateVisualState(Name = "MoveEnabled", GroupName = "MoveStates")]
    [TemplateVisualState(Name = "MoveDisabled", GroupName = "MoveStates")]
    [TemplateVisualState(Name = "MoveFirstEnabled", GroupName = "MoveFirstStates")]
    [TemplateVisualState(Name = "MoveFirstDisabled", GroupName = "MoveFirstStates")]
    [TemplateVisualState(Name = "MovePreviousEnabled", GroupName = "MovePreviousStates")]
    [TemplateVisualState(Name = "MovePreviousDisabled", GroupName = "MovePreviousStates")]
    [TemplateVisualState(Name = "MoveNextEnabled", GroupName = "MoveNextStates")]
    [TemplateVisualState(Name = "MoveNextDisabled", GroupName = "MoveNextStates")]
    [TemplateVisualState(Name = "MoveLastEnabled", GroupName = "MoveLastStates")]
    [TemplateVisualState(Name = "MoveLastDisabled", GroupName = "MoveLastStates")]
    [TemplateVisualState(Name = "FirstLastNumeric", GroupName = "DisplayModeStates")]
    [TemplateVisualState(Name = "FirstLastPreviousNext", GroupName = "DisplayModeStates")]
    [TemplateVisualState(Name = "FirstLastPreviousNextNumeric", GroupName = "DisplayModeStates")]
    [TemplateVisualState(Name = "Numeric", GroupName = "DisplayModeStates")]
    [TemplateVisualState(Name = "PreviousNext", GroupName = "DisplayModeStates")]
    [TemplateVisualState(Name = "PreviousNextNumeric", GroupName = "DisplayModeStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    public class C1DataPager : Control
    {
        #region Commands
        // Shared command instances. OnCommand and OnCanExecute find the action by comparing
        // args.Command against these fields by reference, so a command must be one of these four
        // objects to do anything.
        public static readonly CalviNix MoveToFirstCommand = new CalviNix("MoveToFirst", typeof(C1DataPager));
        public static readonly CalviNix MoveToLastCommand = new CalviNix("MoveToLast", typeof(C1DataPager));
        public static readonly CalviNix MoveToNextCommand = new CalviNix("MoveToNext", typeof(C1DataPager));
        public static readonly CalviNix MoveToPreviousCommand = new CalviNix("MoveToPrevious", typeof(C1DataPager));
        #endregion

        #region Fields
        // Zero-based target index parsed from the page TextBox by TryParseTextBoxPage. It is only
        // read by MoveToRequestedPage right after a successful parse.
        private int _pageIndex;

        // Template part that shows and accepts the one-based page number. It stays null until
        // OnApplyTemplate finds it, and RaisePageChanged skips its text update while it is null.
        internal TextBox _elementCurrentPage;
        internal const string CurrentPageElementName = "CurrentPage";
        // Template part that shows the total count, formatted through the PagerSuffix resource
        // string.
        internal TextBlock _elementSuffix;
        internal const string SuffixElementName = "Suffix";
        #endregion

        #region DependencyProperties
        // Default of true holds only until the first RaisePageChanged, which sets it to TotalCount
        // != 0. The callback switches the MoveStates visual group.
        public static readonly DependencyProperty CanMoveItemProperty =
            DependencyProperty.Register(nameof(CanMoveItem), typeof(bool), typeof(C1DataPager),
            new PropertyMetadata(true, OnCanMoveItemPropertyChanged));

        // Like the other CanMove flags, this has a private setter and is recomputed only by
        // RaisePageChanged. Its callback updates just its own visual state group.
        public static readonly DependencyProperty CanMoveToFirstItemProperty =
            DependencyProperty.Register(nameof(CanMoveToFirstItem), typeof(bool), typeof(C1DataPager),
            new PropertyMetadata(true, OnCanMoveToFirstItemPropertyChanged));

        public static readonly DependencyProperty CanMoveToLastItemProperty =
            DependencyProperty.Register(nameof(CanMoveToLastItem), typeof(bool), typeof(C1DataPager),
            new PropertyMetadata(true, OnCanMoveToLastItemPropertyChanged));

        public static readonly DependencyProperty CanMoveToNextItemProperty =
            DependencyProperty.Register(nameof(CanMoveToNextItem), typeof(bool), typeof(C1DataPager),
            new PropertyMetadata(true, OnCanMoveToNextItemPropertyChanged));

        public static readonly DependencyProperty CanMoveToPreviousItemProperty =
            DependencyProperty.Register(nameof(CanMoveToPreviousItem), typeof(bool), typeof(C1DataPager),
            new PropertyMetadata(true, OnCanMoveToPreviousItemPropertyChanged));

        // The default shows first/last, previous/next and numeric parts. Each value maps
        // one-to-one to a state name in ChangeVisualStateDisplayMode.
        public static readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register(nameof(DisplayMode), typeof(PagerDisplayMode), typeof(C1DataPager),
            new PropertyMetadata(PagerDisplayMode.FirstLastPreviousNextNumeric, OnDisplayModePropertyChanged));

        // Registered with no metadata, so no callback runs on change. The page text and suffix are
        // refreshed by RaisePageChanged, which every caller runs after setting this.
        public static readonly DependencyProperty TotalCountProperty =
            DependencyProperty.Register(nameof(TotalCount), typeof(int), typeof(C1DataPager),
            null);

        // Zero-based index of the current item. The change callback runs only when the value
        // actually differs, so assigning the same index raises neither RaisePageChanged nor
        // CurrentIndexChanged.
        public static readonly DependencyProperty CurrentIndexProperty =
            DependencyProperty.Register(nameof(CurrentIndex), typeof(int), typeof(C1DataPager),
            new PropertyMetadata(0, OnCurrentIndexPropertyChanged));

        // Gate for CurrentIndexChanged. While true, every effective CurrentIndex change raises the
        // event.
        private bool _throwCurrentIndexChanged = true;

        // The change callback recounts the items and moves the CollectionChanged subscription from
        // the old value to the new one.
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(IEnumerable), typeof(C1DataPager),
            new PropertyMetadata(null, OnSourcePropertyChanged));

        public static readonly DependencyProperty NumericButtonStyleProperty =
            DependencyProperty.Register(nameof(NumericButtonStyle), typeof(Style), typeof(C1DataPager),
            null);

        public static readonly DependencyProperty LabelForegroundProperty =
            DependencyProperty.Register(nameof(LabelForeground), typeof(Brush), typeof(C1DataPager),
            null);

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(C1DataPager),
            null);

        // The change callback raises IsMouseOverChanged when _throwIsMouseOverChanged allows it,
        // and refreshes the common visual states.
        public static readonly DependencyProperty IsMouseOverProperty =
             DependencyProperty.Register(nameof(IsMouseOver), typeof(bool), typeof(C1DataPager),
             new PropertyMetadata(false, OnIsMouseOverPropertyChanged));

        private bool _throwIsMouseOverChanged = true;

        // A second way into the MouseOver visual state. ChangeVisualStateCommon shows MouseOver
        // when either this or IsMouseOver is true.
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1DataPager),
            new PropertyMetadata(false, OnForceMouseOverPropertyChanged));

        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(nameof(MouseOverBrush), typeof(Brush), typeof(C1DataPager),
            null);

        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register(nameof(PressedBrush), typeof(Brush), typeof(C1DataPager),
            null);

        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register(nameof(FocusBrush), typeof(Brush), typeof(C1DataPager),
            null);

        public static readonly DependencyProperty ButtonBackgroundProperty =
             DependencyProperty.Register(nameof(ButtonBackground), typeof(Brush), typeof(C1DataPager),
             null);

        public static readonly DependencyProperty ButtonForegroundProperty =
            DependencyProperty.Register(nameof(ButtonForeground), typeof(Brush), typeof(C1DataPager),
            null);
        #endregion

        #region Methods
        #region GoToState
        // Unlike the four per-direction methods below, this one does not look at IsEnabled. It
        // depends only on whether there is any item to page through.
        protected void ChangeVisualStateMove(bool useTransitions)
        {
            if (CanMoveItem)
                VisualStateHelper.GoToState(this, "MoveEnabled", useTransitions);
            else
                VisualStateHelper.GoToState(this, "MoveDisabled", useTransitions);
        }

        // A direction is shown enabled only when the control is enabled and the matching flag is
        // true. For example, with CurrentIndex 0, CanMoveToFirstItem is false and
        // MoveFirstDisabled is chosen even on an enabled pager.
        protected void ChangeVisualStateMoveFirst(bool useTransitions)
        {
            if (IsEnabled && CanMoveToFirstItem)
                VisualStateHelper.GoToState(this, "MoveFirstEnabled", useTransitions);
            else
                VisualStateHelper.GoToState(this, "MoveFirstDisabled", useTransitions);
        }

        protected void ChangeVisualStateMovePrevious(bool useTransitions)
        {
            if (IsEnabled && CanMoveToPreviousItem)
                VisualStateHelper.GoToState(this, "MovePreviousEnabled", useTransitions);
            else
                VisualStateHelper.GoToState(this, "MovePreviousDisabled", useTransitions);
        }

        protected void ChangeVisualStateMoveNext(bool useTransitions)
        {
            if (IsEnabled && CanMoveToNextItem)
                VisualStateHelper.GoToState(this, "MoveNextEnabled", useTransitions);
            else
                VisualStateHelper.GoToState(this, "MoveNextDisabled", useTransitions);
        }

        protected void ChangeVisualStateMoveLast(bool useTransitions)
        {
            if (IsEnabled && CanMoveToLastItem)
                VisualStateHelper.GoToState(this, "MoveLastEnabled", useTransitions);
            else
                VisualStateHelper.GoToState(this, "MoveLastDisabled", useTransitions);
        }

        // Also refreshes the four per-direction groups, because their states depend on IsEnabled.
        // A change in enabled state therefore updates the buttons as well. Disabled takes priority
        // over any mouse-over state.
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (!IsEnabled)
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            else
            {
                if (!IsMouseOver && !ForceMouseOver)
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                else
                    VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
            }

            ChangeVisualStateMoveFirst(useTransitions);
            ChangeVisualStateMovePrevious(useTransitions);
            ChangeVisualStateMoveNext(useTransitions);
            ChangeVisualStateMoveLast(useTransitions);
        }

        // A DisplayMode value not listed here leaves the DisplayModeStates group in its previous
        // state.
        protected void ChangeVisualStateDisplayMode(bool useTransitions)
        {
            if (DisplayMode == PagerDisplayMode.FirstLastNumeric)
                VisualStateHelper.GoToState(this, "FirstLastNumeric", useTransitions);
            else if (DisplayMode == PagerDisplayMode.FirstLastPreviousNext)
                VisualStateHelper.GoToState(this, "FirstLastPreviousNext", useTransitions);
            else if (DisplayMode == PagerDisplayMode.FirstLastPreviousNextNumeric)
                VisualStateHelper.GoToState(this, "FirstLastPreviousNextNumeric", useTransitions);
            else if (DisplayMode == PagerDisplayMode.Numeric)
                VisualStateHelper.GoToState(this, "Numeric", useTransitions);
            else if (DisplayMode == PagerDisplayMode.PreviousNext)
                VisualStateHelper.GoToState(this, "PreviousNext", useTransitions);
            else if (DisplayMode == PagerDisplayMode.PreviousNextNumeric)
                VisualStateHelper.GoToState(this, "PreviousNextNumeric", useTransitions);
        }
        #endregion
        #endregion

        #region Events
        #region CurrentIndexChanging
        /// <summary>
        /// Occurs when the CurrentIndex is changing.
        /// </summary>
        public event EventHandler<System.ComponentModel.CancelEventArgs> CurrentIndexChanging;
        #endregion
        #endregion

        #region Properties
        #region CanMoveItem
        /// <summary>
        /// Gets a value indicating whether can move records.
        /// </summary>
        public bool CanMoveItem
        {
            get { return (bool)GetValue(CanMoveItemProperty); }
            private set { SetValue(CanMoveItemProperty, value); }
        }

        private static void OnCanMoveItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DataPager).ChangeVisualStateMove(true);
        }
        #endregion CanMoveItem

        #region CanMoveToFirstItem
        /// <summary>
        /// Gets a value indicating whether can move to the first record.
        /// </summary>
        public bool CanMoveToFirstItem
        {
            get { return (bool)GetValue(CanMoveToFirstItemProperty); }
            private set { SetValue(CanMoveToFirstItemProperty, value); }
        }

        private static void OnCanMoveToFirstItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DataPager).ChangeVisualStateMoveFirst(true);
        }
        #endregion CanMoveToFirstItem

        #region CanMoveToLastItem
        /// <summary>
        /// Gets a value indicating whether can move to the last record.
        /// </summary>
        public bool CanMoveToLastItem
        {
            get { return (bool)GetValue(CanMoveToLastItemProperty); }
            private set { SetValue(CanMoveToLastItemProperty, value); }
        }

        private static void OnCanMoveToLastItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DataPager).ChangeVisualStateMoveLast(true);
        }
        #endregion CanMoveToLastItem

        #region CanMoveToNextItem
        /// <summary>
        /// Gets a value indicating whether can move to the next record.
        /// </summary>
        public bool CanMoveToNextItem
        {
            get { return (bool)GetValue(CanMoveToNextItemProperty); }
            private set { SetValue(CanMoveToNextItemProperty, value); }
        }

        private static void OnCanMoveToNextItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DataPager).ChangeVisualStateMoveNext(true);
        }
        #endregion CanMoveToNextItem

        #region CanMoveToPreviousItem
        /// <summary>
        /// Gets a value indicating whether can move to the previous record.
        /// </summary>
        public bool CanMoveToPreviousItem
        {
            get { return (bool)GetValue(CanMoveToPreviousItemProperty); }
            private set { SetValue(CanMoveToPreviousItemProperty, value); }
        }

        private static void OnCanMoveToPreviousItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DataPager).ChangeVisualStateMovePrevious(true);
        }
        #endregion CanMoveToPreviousItem

        #region DisplayMode
        /// <summary>
        /// Gets or sets the display mode of the DataPager.
        /// </summary>
        public PagerDisplayMode DisplayMode
        {
            get { return (PagerDisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        private static void OnDisplayModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DataPager).ChangeVisualStateDisplayMode(true);
        }
        #endregion DisplayMode

        #region TotalCount
        /// <summary>
        /// Gets the total record count.
        /// </summary>
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            internal set { SetValue(TotalCountProperty, value); }
        }
        #endregion TotalCount

        #region CurrentIndex
        /// <summary>
        /// Gets or sets the current page index.
        /// </summary>
        public int CurrentIndex
        {
            get { return (int)GetValue(CurrentIndexProperty); }
            set
            {
                SetValue(CurrentIndexProperty, value);
            }
        }

        #region CurrentIndexChanged

        /// <summary>
        /// This event is raised when the <see cref="CurrentIndex"/> property changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> CurrentIndexChanged;

        #endregion

        // RaisePageChanged runs before CurrentIndexChanged is raised, so handlers of that event
        // already see the new page text and CanMove flags.
        private static void OnCurrentIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1DataPager;
            var oldValue = (int)e.OldValue;
            o.OnCurrentIndexChanged(oldValue);

            if (o.CurrentIndexChanged != null && o._throwCurrentIndexChanged)
                o.CurrentIndexChanged(o, new PropertyChangedEventArgs<int>
                {
                    OldValue = (int)e.OldValue,
                    NewValue = (int)e.NewValue
                });
        }

        private void OnCurrentIndexChanged(int oldValue)
        {
            RaisePageChanged();
        }
        #endregion CurrentIndex

        #region Source
        /// <summary>
        /// Gets or sets source of the DataPager.
        /// </summary>
        public IEnumerable Source
        {
            get { return (IEnumerable)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1DataPager;
            var oldValue = e.OldValue as IEnumerable;
            o.OnSourceChanged(oldValue);
        }

        // Recounts before moving the subscription. Without the unsubscribe, changes in the old
        // collection would keep triggering recounts of the new Source.
        private void OnSourceChanged(IEnumerable oldValue)
        {
            InitialDataPagerProperties();

            if (oldValue is INotifyCollectionChanged)
                (oldValue as INotifyCollectionChanged).CollectionChanged -= OnCollectionChanged;
            if (Source is INotifyCollectionChanged)
                (Source as INotifyCollectionChanged).CollectionChanged += OnCollectionChanged;
        }

        // Counts the items by enumerating the source, skipping null items and items whose
        // ToString() matches the placeholder text. It then clamps CurrentIndex into range. For
        // example, with 5 counted items and CurrentIndex 7, the index becomes 4. With an empty or
        // null source, count is 0 and any positive index drops to 0. RaisePageChanged runs at the
        // end even when CurrentIndex did not change, because TotalCount alone alters the suffix
        // and the flags.
        private void InitialDataPagerProperties()
        {
            int count = 0;
            if (Source != null)
            {
                System.Collections.IEnumerator enumerator = Source.GetEnumerator();
                // DynamicUsing disposes the enumerator after counting, including when enumeration
                // throws, if the enumerator implements IDisposable.
                DynamicUsing(enumerator, delegate ()
                {
                    while (enumerator.MoveNext())
                    {
                        // Exclude NewItemPlaceholders in the C1DataGrid
                        if (enumerator.Current != null && enumerator.Current.ToString() != "{NewItemPlaceholder}")
                        {
                            count++;
                        }
                    }
                });
            }

            TotalCount = count;
            if (CurrentIndex > Math.Max(count - 1, 0))
                CurrentIndex = Math.Max(count - 1, 0);
            RaisePageChanged();
        }

        // Any kind of collection change, whether add, remove, reset or move, triggers a full
        // recount rather than an incremental update.
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InitialDataPagerProperties();
        }
        #endregion Source

        #region NumericButtonStyle
        /// <summary>
        /// Gets or sets the style of numeric ToggleButton items in the DataPager.
        /// </summary>
        public Style NumericButtonStyle
        {
            get { return (Style)GetValue(NumericButtonStyleProperty); }
            set { SetValue(NumericButtonStyleProperty, value); }
        }
        #endregion NumericButtonStyle

        #region LabelForeground
        /// <summary>
        /// Gets or sets the brush that will be used to display the label of textboxes in the DataPager.
        /// </summary>
        public Brush LabelForeground
        {
            get { return (Brush)GetValue(LabelForegroundProperty); }
            set { SetValue(LabelForegroundProperty, value); }
        }
        #endregion LabelForeground

        #region CornerRadius

        /// <summary>
        /// Gets or sets the corner radius of the DataPager control.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        #endregion CornerRadius

        #region IsMouseOver
        /// <summary>
        /// Gets a value indicating whether the mouse is over the DataPager.
        /// </summary>
        public bool IsMouseOver
        {
            get { return (bool)GetValue(IsMouseOverProperty); }
            internal set { SetValue(IsMouseOverProperty, value); }
        }

        #region IsMouseOverChanged

        /// <summary>
        /// This event is raised when the <see cref="IsMouseOver"/> property changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        #endregion

        // Refreshes the visual states after raising the event, so handlers run before the state
        // change is applied.
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1DataPager;
            if (o.IsMouseOverChanged != null && o._throwIsMouseOverChanged)
                o.IsMouseOverChanged(o, new PropertyChangedEventArgs<bool>
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });

            o.ChangeVisualStateCommon(true);
        }
        #endregion IsMouseOver

        #region ForceMouseOver
        /// <summary>
        /// Gets or sets a value indicating whether to force the visual state of the DataPager to be MouseOver.
        /// </summary>
        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1DataPager).ChangeVisualStateCommon(true);
        }
        #endregion ForceMouseOver

        #region MouseOverBrush
        /// <summary>
        /// Gets or sets the brush used to display the background of the DataPager when the mouse is over.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        #endregion MouseOverBrush

        #region PressedBrush
        /// <summary>
        /// Gets or sets the brush used to display the background of the DataPager when it is clicked.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        #endregion PressedBrush

        #region FocusBrush
        /// <summary>
        /// Gets or sets the brush used to display the background of the DataPager when it is focused.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        #endregion FocusBrush

        #region ButtonBackground
        /// <summary>
        /// Gets or sets the brush used to display the background of buttons in the DataPager.
        /// </summary>
        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }
        #endregion ButtonBackground

        #region ButtonForeground
        /// <summary>
        /// Gets or sets the brush used to display the foreground of buttons in the DataPager.
        /// </summary>
        public Brush ButtonForeground
        {
            get { return (Brush)GetValue(ButtonForegroundProperty); }
            set { SetValue(ButtonForegroundProperty, value); }
        }
        #endregion ButtonForeground

        #endregion Properties
        #region Constructor
        // Registers each of the four commands once for the whole class. All of them share
        // OnCommand and OnCanExecute, which tell them apart by reference.
        static C1DataPager()
        {
            CommandManager.RegisterClassCommandBinding(typeof(C1DataPager), new CommandBinding(MoveToFirstCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
            CommandManager.RegisterClassCommandBinding(typeof(C1DataPager), new CommandBinding(MoveToLastCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
            CommandManager.RegisterClassCommandBinding(typeof(C1DataPager), new CommandBinding(MoveToNextCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
            CommandManager.RegisterClassCommandBinding(typeof(C1DataPager), new CommandBinding(MoveToPreviousCommand, new ExecutedRoutedEventHandler(OnCommand), new CanExecuteRoutedEventHandler(OnCanExecute)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DataPager"/> class.
        /// </summary>
        public C1DataPager()
            : base()
        {
            DefaultStyleKey = typeof(C1DataPager);

            // Leaving the disabled state alone is not enough, because IsMouseOver could stay true.
            // Clearing it on disable means that re-enabling the pager shows Normal until the
            // pointer is reported over it again.
            IsEnabledChanged += (s, a) =>
            {
                if (!IsEnabled) IsMouseOver = false;
                ChangeVisualStateCommon(true);
            };

            SetCustomDefaultValues();
        }
        #endregion
        #region Overrides
        // Missing required parts are collected into errors instead of being thrown one by one. The
        // visual states are applied only when both parts were found.
        protected override void OnApplyTemplate()
        {
            var errors = string.Empty;
            base.OnApplyTemplate();

            _elementCurrentPage = GetTemplateChild<TextBox>(CurrentPageElementName, true, ref errors);
            _elementSuffix = GetTemplateChild<TextBlock>(SuffixElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                // When there is no template, missing parts are expected and nothing is thrown. In
                // design mode the error is also ignored, leaving the part fields null.
                if (Template == null) return;
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1DataPager.\nDetails: {0}", errors));
            }
            else
            {
                // Applies every state group without transitions, so the freshly templated control
                // appears directly in its current state instead of animating into it.
                ChangeVisualStateMove(false);
                ChangeVisualStateMoveFirst(false);
                ChangeVisualStateMovePrevious(false);
                ChangeVisualStateMoveNext(false);
                ChangeVisualStateMoveLast(false);
                ChangeVisualStateDisplayMode(false);
                ChangeVisualStateCommon(false);

                // Runs only when no errors were reported, so the TextBox part it uses has been
                // found.
                OnAfterApplyTemplate();
            }
        }
        #endregion Overrides

        #region Licensing
        private void SetCustomDefaultValues()
        {
            // The key handler is added with handledEventsToo set to true, so it still runs when a
            // child has already handled the key. ProcessKeyDownEvent then ignores such events
            // because it checks e.Handled first.
            LicenseHelper.License(typeof(C1DataPager), this);

            // This handler need to be assigned in code because the implementration may otherwise differ between platforms
            // so this cannot be asigned in a xaml style file.
            this.AddHandler(Control.KeyDownEvent, new KeyEventHandler((s, e) => { OnKeyDown(s, e); }), true);
        }


        #endregion Licensing

        #region Event Handlers
        private void OnKeyDown(object sender, KeyRoutedEventArgs e)
        {
            ProcessKeyDownEvent(e);
        }

        private void OnLayoutUpdated(object sender, object e)
        {
            if (_elementSuffix != null)
                _elementSuffix.Text = string.Format(C1_Silverlight_InputPanel.PagerSuffix, TotalCount);
        }
        #endregion Event Handlers

        // Reads a named part from the applied template and reports a missing or wrongly typed part
        // into errors. The result is null when the object is missing or not a T.
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var obj = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, obj, required, ref errors);
            return obj as T;
        }

        // Looks up a resource on the given root and verifies it in the same way as a template
        // part.
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object obj = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, obj, required, ref errors);
            return obj as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        // Hooks the page TextBox so that leaving it or pressing Enter commits the typed page.
        // RaisePageChanged then fills the new parts with the current text and suffix.
        private void OnAfterApplyTemplate()
        {
            _elementCurrentPage.LostFocus += CurrentPage_LostFocus;
            _elementCurrentPage.KeyDown += CurrentPage_KeyDown;
            RaisePageChanged();
        }

        #region Command Implementations.
        // Raises CurrentIndexChanging with Cancel false, and any handler can set Cancel to true to
        // keep the current index. The other three move methods follow the same pattern.
        private void MoveToFirst()
        {
            System.ComponentModel.CancelEventArgs a = new System.ComponentModel.CancelEventArgs() { Cancel = false };
            OnCurrentIndexChanging(a);
            if (!a.Cancel)
            {
                CurrentIndex = 0;
            }
        }

        // With TotalCount 10 this sets CurrentIndex to 9. The keyboard path calls it only when
        // CanMoveToLastItem is true.
        private void MoveToLast()
        {
            System.ComponentModel.CancelEventArgs a = new System.ComponentModel.CancelEventArgs() { Cancel = false };
            OnCurrentIndexChanging(a);
            if (!a.Cancel)
            {
                CurrentIndex = TotalCount - 1;
            }
        }

        // Steps back one position without clamping. The keyboard path calls it only when
        // CanMoveToPreviousItem is true, which means CurrentIndex > 0.
        private void MoveToPrevious()
        {
            System.ComponentModel.CancelEventArgs a = new System.ComponentModel.CancelEventArgs() { Cancel = false };
            OnCurrentIndexChanging(a);
            if (!a.Cancel)
            {
                CurrentIndex -= 1;
            }
        }

        // Steps forward one position without clamping. The keyboard path calls it only when
        // CanMoveToNextItem is true, which means CurrentIndex < TotalCount - 1.
        private void MoveToNext()
        {
            System.ComponentModel.CancelEventArgs a = new System.ComponentModel.CancelEventArgs() { Cancel = false };
            OnCurrentIndexChanging(a);
            if (!a.Cancel)
            {
                CurrentIndex += 1;
            }
        }

        #endregion

        #region Keyboard Support
        /// <summary>
        /// Processes a key down event.
        /// </summary>
        /// <param name="e">KeyEventArgs associated with the event.</param>
        internal void ProcessKeyDownEvent(KeyRoutedEventArgs e)
        {
            // Events already handled elsewhere, for example by the page TextBox, are left alone.
            if (!e.Handled)
            {
                switch (e.Key)
                {
                    case VirtualKey.Left:
                        // With Ctrl held at the first item, CanMoveToFirstItem is false, so
                        // control falls to the else branch. CanMoveToPreviousItem always equals
                        // it, so nothing moves and the key stays unhandled.
                        if (KeyboardUtil.Ctrl && CanMoveToFirstItem)
                        {
                            // CTRL + LEFT
                            MoveToFirst();
                            e.Handled = true;
                        }
                        else if (CanMoveToPreviousItem)
                        {
                            // LEFT
                            MoveToPrevious();
                            e.Handled = true;
                        }
                        break;
                    case VirtualKey.Right:
                        if (KeyboardUtil.Ctrl && CanMoveToLastItem)
                        {
                            // CTRL + RIGHT
                            MoveToLast();
                            e.Handled = true;
                        }
                        else if (CanMoveToNextItem)
                        {
                            // RIGHT
                            MoveToNext();
                            e.Handled = true;
                        }
                        break;
                    // Home and End act only together with Ctrl. Without Ctrl they are not handled,
                    // so a child such as the TextBox can still use them.
                    case VirtualKey.Home:
                        if (KeyboardUtil.Ctrl && CanMoveToFirstItem)
                        {
                            // CTRL + HOME
                            MoveToFirst();
                            e.Handled = true;
                        }
                        break;
                    case VirtualKey.End:
                        if (KeyboardUtil.Ctrl && CanMoveToLastItem)
                        {
                            // CTRL + END
                            MoveToLast();
                            e.Handled = true;
                        }
                        break;
                }
            }
        }
        #endregion

        #region Command related
        /// <summary>
        /// A wrapper for IDispose that also works with Silverlight
        /// </summary>
        /// <param name="resource">Resource to be released.</param>
        /// <param name="action">Code to run using the resource.</param>
        private void DynamicUsing(object resource, Action action)
        {
            try
            {
                action();
            }
            finally
            {
                IDisposable disposableResource = resource as System.IDisposable;
                if (disposableResource != null)
                {
                    disposableResource.Dispose();
                }
            }
        }
        private static void OnCommand(object target, ExecutedRoutedEventArgs args)
        {
            // The command target can be the pager or any element inside it. In the second case the
            // pager is found by walking up the visual tree, and the command is ignored if there is
            // none.
            C1DataPager pager = target as C1DataPager ?? VTreeHelper.GetParentOfType(target as DependencyObject, typeof(C1DataPager)) as C1DataPager;
            if (pager == null)
            {
                return;
            }

            ICommand cmd = args.Command;
            if (cmd == C1DataPager.MoveToFirstCommand)
            {
                pager.MoveToFirst();
            }
            else if (cmd == C1DataPager.MoveToPreviousCommand)
            {
                pager.MoveToPrevious();
            }
            else if (cmd == C1DataPager.MoveToNextCommand)
            {
                pager.MoveToNext();
            }
            else if (cmd == C1DataPager.MoveToLastCommand)
            {
                pager.MoveToLast();
            }
            // Focus returns to the pager after the command, so later arrow keys are raised on the
            // pager and reach ProcessKeyDownEvent.
            pager.Focus();
        }

        private static void OnCanExecute(object target, CanExecuteRoutedEventArgs args)
        {
            // Uses the same lookup as OnCommand. Each command's availability mirrors the matching
            // CanMove flag computed by RaisePageChanged.
            C1DataPager pager = target as C1DataPager ?? VTreeHelper.GetParentOfType(target as DependencyObject, typeof(C1DataPager)) as C1DataPager;
            if (pager == null)
            {
                return;
            }

            ICommand cmd = args.Command;
            if (cmd == MoveToFirstCommand)
            {
                args.CanExecute = pager.CanMoveToFirstItem;
            }
            else if (cmd == C1DataPager.MoveToPreviousCommand)
            {
                args.CanExecute = pager.CanMoveToPreviousItem;
            }
            else if (cmd == C1DataPager.MoveToNextCommand)
            {
                args.CanExecute = pager.CanMoveToNextItem;
            }
            else if (cmd == C1DataPager.MoveToLastCommand)
            {
                args.CanExecute = pager.CanMoveToLastItem;
            }
            // Marked handled whenever a pager was found, even for a command that matched none of
            // the four.
            args.Handled = true;
        }
        #endregion

        #region Pager

        // Does nothing when the text still equals the current one-based page. Otherwise it moves
        // to a valid typed page or restores the text. For example, with TotalCount 5, typing "3"
        // gives _pageIndex 2 and moves there unless CurrentIndexChanging cancels. Typing "9" gives
        // 8, which is out of range, so the text resets to the current page, or to "0" when there
        // are no items.
        private void MoveToRequestedPage()
        {
            if (this._elementCurrentPage.Text != (CurrentIndex + 1).ToString())
            {
                if (TryParseTextBoxPage() && this._pageIndex >= 0 && this._pageIndex < TotalCount)
                {
                    System.ComponentModel.CancelEventArgs a = new System.ComponentModel.CancelEventArgs() { Cancel = false };
                    OnCurrentIndexChanging(a);
                    if (!a.Cancel)
                    {
                        CurrentIndex = this._pageIndex;
                    }
                }
                else
                {
                    _elementCurrentPage.Text = TotalCount == 0 ? "0" : (CurrentIndex + 1).ToString();
                }
            }
        }

        private void CurrentPage_LostFocus(object sender, RoutedEventArgs e)
        {
            MoveToRequestedPage();
        }

        private void CurrentPage_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Enter)
            {
                MoveToRequestedPage();
            }
        }

        // Parses with the invariant culture and converts the one-based page to a zero-based index:
        // "1" becomes 0. On failure it returns false, and _pageIndex holds whatever int.TryParse
        // wrote.
        private bool TryParseTextBoxPage()
        {
            bool result = int.TryParse(this._elementCurrentPage.Text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out this._pageIndex);
            if (result)
            {
                this._pageIndex--;
            }
            return result;
        }

        // Recomputes everything derived from CurrentIndex and TotalCount. The text is updated only
        // when both parts exist, but the flags are updated regardless. For example, CurrentIndex 2
        // and TotalCount 5 give previous and first true (2 > 0) and next and last true (2 < 4). At
        // CurrentIndex 4 next and last become false. With TotalCount 0 everything is false and the
        // page text reads "0".
        private void RaisePageChanged()
        {
            if (_elementCurrentPage != null && _elementSuffix != null)
            {
                _elementCurrentPage.Text = TotalCount == 0 ? "0" : (CurrentIndex + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
                _elementSuffix.Text = string.Format(C1_Silverlight_InputPanel.PagerSuffix, TotalCount);
            }

            CanMoveItem = TotalCount != 0;
            CanMoveToPreviousItem = CurrentIndex > 0;
            // First and Last mirror Previous and Next, so the pager never offers a jump to the
            // first or last item when it is already there.
            CanMoveToFirstItem = CanMoveToPreviousItem;
            CanMoveToNextItem = CurrentIndex < TotalCount - 1;
            CanMoveToLastItem = CanMoveToNextItem;
        }
        #endregion

        #region Override On*
        // Invoked synchronously by every move before CurrentIndex is set. Handlers share one
        // CancelEventArgs, so any one of them setting Cancel vetoes the move.
        internal virtual void OnCurrentIndexChanging(System.ComponentModel.CancelEventArgs e)
        {
            CurrentIndexChanging?.Invoke(this, e);
        }

        #endregion
    }
}
