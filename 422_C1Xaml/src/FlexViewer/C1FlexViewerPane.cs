namespace C1.Xaml.FlexViewer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using C1.Xaml.Document;
    using Windows.Foundation;
    using Windows.Graphics.Display;
    using Windows.UI;
    using Windows.UI.Core;
    using Windows.UI.Popups;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Border = Windows.UI.Xaml.Controls.Border;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;
    using Windows.UI.Input;

    using WindowsPoint = global::Windows.Foundation.Point;

    [TemplatePart(Name = LayoutRootElementName, Type = typeof(Grid))]
    [TemplatePart(Name = ContentViewerElementName, Type = typeof(ScrollViewer))]
    [TemplatePart(Name = ContentImageElementName, Type = typeof(Image))]
    [TemplatePart(Name = PagesFlipViewElementName, Type = typeof(FlipView))]
    [TemplatePart(Name = SelStartPopupElementName, Type = typeof(Popup))]
    [TemplatePart(Name = SelStartGripperElementName, Type = typeof(SelectionGripper))]
    [TemplatePart(Name = SelEndPopupElementName, Type = typeof(Popup))]
    [TemplatePart(Name = SelEndGripperElementName, Type = typeof(SelectionGripper))]
    [TemplatePart(Name = ToolTipRootElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = ToolTipPopupElementName, Type = typeof(Popup))]
    [TemplatePart(Name = StatusBorderElementName, Type = typeof(Border))]
    [TemplatePart(Name = StatusTextElementName, Type = typeof(TextBlock))]
    public partial class C1FlexViewerPane : Control, INotifyPropertyChanged
    {
        #region Elements
        /// <summary>
        /// Each element field is paired with the name its template part must have. Renaming a
        /// constant changes which element the template has to provide.
        /// </summary>
        private Grid _layoutRoot;
        private const string LayoutRootElementName = "layoutRoot";

        private ScrollViewer _contentViewer;
        private const string ContentViewerElementName = "contentViewer";

        private Image _contentImage;
        private const string ContentImageElementName = "contentImage";

        private FlipView _pagesFlipView;
        private const string PagesFlipViewElementName = "pagesFlipView";

        private Popup _selStartPopup;
        private const string SelStartPopupElementName = "selectionStartPopup";
        private SelectionGripper _selStartGripper;
        private const string SelStartGripperElementName = "selectionStartGripper";

        private Popup _selEndPopup;
        private const string SelEndPopupElementName = "selectionEndPopup";
        private SelectionGripper _selEndGripper;
        private const string SelEndGripperElementName = "selectionEndGripper";

        private FrameworkElement _toolTipRoot;
        private const string ToolTipRootElementName = "toolTipRoot";
        private Popup _toolTipPopup;
        private const string ToolTipPopupElementName = "toolTipPopup";

        private Border _statusBorder;
        private const string StatusBorderElementName = "statusBorder";
        private TextBlock _statusText;
        private const string StatusTextElementName = "statusText";
        #endregion
        #region ...
        /// <summary>
        /// Both deltas are long, so they can be compared directly with the long tick value kept in
        /// _statusLastTick.
        /// </summary>
        private const long EmptyHideDelta = 8000000;
        private const long StatusHideDelta = 100000000;

        private PageSetHost _host;
        private DisplayInformation _displayInformation;
        private float _rppvp;

        private Command _printCommand;
        private Command _firstPageCommand;
        private Command _previousPageCommand;
        private Command _nextPageCommand;
        private Command _lastPageCommand;
        private Command _navigateBackwardCommand;
        private Command _navigateForwardCommand;
        private Command _selectAllCommand;
        private Command _deselectAllCommand;
        private Command _copyTextCommand;
        private Command _actualSizeCommand;
        private Command _pageWidthCommand;
        private Command _wholePageCommand;
        private Command _rotateClockwiseCommand;
        private Command _rotateCounterClockwiseCommand;
        private Command _onePageViewCommand;
        private Command _facingPagesCommand;
        private Command _twoPagesViewCommand;
        private Command _fourPagesViewCommand;
        private Command _eightPagesViewCommand;
        private Command _oneRowViewCommand;
        private Command _twoRowsViewCommand;
        private Command _threeRowsViewCommand;
        #endregion

        /// <summary>
        /// Constructing the pane must happen on a thread with a current view, because
        /// DisplayInformation.GetForCurrentView is bound to the calling view. The status timer is
        /// only created and wired here and is not started, so the status text is not refreshed
        /// until something starts it.
        /// </summary>
        public C1FlexViewerPane()
        {
            // The default style is looked up by this key, so the control template and every
            // template part listed above come from the style registered for C1FlexViewerPane. A
            // derived class that leaves the key unchanged still gets this template.
            DefaultStyleKey = typeof(C1FlexViewerPane);

            InitBaseInterface();

            _displayInformation = DisplayInformation.GetForCurrentView();
            // A DPI change raises this handler for the lifetime of the view, so the pane stays
            // subscribed as long as it keeps this DisplayInformation instance.
            _displayInformation.DpiChanged += OnDisplayInformationPropertyChanged;
            _statusTimer = new DispatcherTimer();
            // Status updates happen at most twice a second, so a status change can take up to
            // about half a second to appear.
            _statusTimer.Interval = TimeSpan.FromMilliseconds(500.0);
            _statusTimer.Tick += (sender, e) =>
            {
                UpdateStatusText();
            };
        }

        #region Busy
        private DispatcherTimer _statusTimer;
        private long _statusLastTick;
        private bool _emptyStatus;
        private bool _busy;
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        private bool _busySetting;
#endif
        private bool _longOperationCanceled;
        private bool _statusVisible;

        /// <summary>
        /// This property has no change callback, so BusyChanged is not raised by SetValue on this
        /// property itself.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty BusyProperty = DependencyProperty.Register("Busy", typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(false));
#else
        public static readonly DependencyProperty BusyProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool Busy
        {
            get { return (bool)GetValue(BusyProperty); }
            set { SetValue(BusyProperty, value); }
        }
#endif

        public event EventHandler BusyChanged;

        /// <summary>
        /// StatusTextChanged runs on every change of this property, including a change to null,
        /// which is also the default.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty StatusTextProperty = DependencyProperty.Register(
            "StatusText", typeof(string), typeof(C1FlexViewerPane), new PropertyMetadata(null, StatusTextChanged));
#else
        public static readonly DependencyProperty StatusTextProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }
#endif
        #endregion

        #region Chunking

        internal const int def_PageRefreshRate = 10;

        private BeldaTorSource _docSource;
        private long _docSourceID;
        private ObservableCollection<C1PageHolder> _pageHolders;
        /// <summary>
        /// This starting value must stay equal to def_PageRefreshRate and to the metadata default
        /// of PageRefreshRateProperty, or the field and the property disagree until the property is
        /// first changed.
        /// </summary>
        private int _pageRefreshRate = 10;

        private bool _initialized = false;
        
        private int _nextPageToLoad;
        /// <summary>
        /// The flag is volatile because it can be written and read on different threads, and each
        /// read must see the latest write without taking a lock.
        /// </summary>
        private volatile bool _regenerated;
        private bool _docSourceAttached;
        private bool _generating;
        private bool _asyncRendering;

        private bool _hasPages;
        private bool _hasWidePages;

        private bool _loadingPageSizeUpdated;
        private bool _paginated;
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        private bool _paginatedInternalChange;
#endif
        private bool _paginatedSet;
        private bool _paramsPrepared;
        private bool _paramsValidated;

#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        /// <summary>
        /// The literal 10 repeats def_PageRefreshRate, so changing one without the other gives two
        /// different defaults.
        /// </summary>
        public static readonly DependencyProperty PageRefreshRateProperty = 
            DependencyProperty.Register("PageRefreshRate", typeof(int), typeof(C1FlexViewerPane),
            new PropertyMetadata(10, PageRefreshRateChanged));
        public int PageRefreshRate
        {
            get { return (int)GetValue(PageRefreshRateProperty); }
            set { SetValue(PageRefreshRateProperty, value); }
        }

        /// <summary>
        /// UseAsyncRenderingChanged runs only when the value actually changes. The default is
        /// false.
        /// </summary>
        public static readonly DependencyProperty UseAsyncRenderingProperty = 
            DependencyProperty.Register("UseAsyncRendering", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(false, UseAsyncRenderingChanged));
        public bool UseAsyncRendering
        {
            get { return (bool)GetValue(UseAsyncRenderingProperty); }
            set { SetValue(UseAsyncRenderingProperty, value); }
        }

        /// <summary>
        /// DocumentSourcePropertyChanged runs whenever the source object changes, including when it
        /// is set to null.
        /// </summary>
        public static readonly DependencyProperty DocumentSourceProperty = 
            DependencyProperty.Register("DocumentSource", typeof(BeldaTorSource), typeof(C1FlexViewerPane),
            new PropertyMetadata(null, DocumentSourcePropertyChanged));
        public BeldaTorSource DocumentSource
        {
            get { return (BeldaTorSource)GetValue(DocumentSourceProperty); }
            set { SetValue(DocumentSourceProperty, value); }
        }

        /// <summary>
        /// PaginatedPropertyChanged runs on each change. The _paginatedInternalChange and
        /// _paginatedSet fields let the pane track whether a change came from itself or was set
        /// explicitly.
        /// </summary>
        public static readonly DependencyProperty PaginatedProperty = 
            DependencyProperty.Register("Paginated", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(false, PaginatedPropertyChanged));
        public bool Paginated
        {
            get { return (bool)GetValue(PaginatedProperty); }
            set { SetValue(PaginatedProperty, value); }
        }

        /// <summary>
        /// The property is read-only from outside because the wrapper has only a getter. Its value
        /// can be changed only through SetValue inside the class.
        /// </summary>
        public static readonly DependencyProperty HasParametersProperty = 
            DependencyProperty.Register("HasParameters", typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(false));
        /// <summary>
        /// Specifies whether the attached DocumentSource has report parameters. This is a readonly property.
        /// </summary>
        public bool HasParameters
        {
            get { return (bool)GetValue(HasParametersProperty); }
        }
#endif

        public event EventHandler<NeedParametersEventArgs> NeedParameters;

#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        /// <summary>
        /// HasPages has only a getter, so callers can observe it but only the pane can set it.
        /// </summary>
        public static readonly DependencyProperty HasPagesProperty = 
            DependencyProperty.Register("HasPages", typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(false));
        public bool HasPages
        {
            get { return (bool)GetValue(HasPagesProperty); }
        }

        /// <summary>
        /// This property is registered as public but wrapped as internal, so external code can
        /// reach it through the dependency property while the CLR property stays hidden.
        /// </summary>
        public static readonly DependencyProperty HasWidePagesProperty =
            DependencyProperty.Register("HasWidePages", typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(false));
        internal bool HasWidePages
        {
            get { return (bool)GetValue(HasWidePagesProperty); }
        }
#endif
        #endregion

        #region Show text cursor over text areas
        private static CoreCursor _handCursor;
        private static CoreCursor _textCursor;
        private CoreCursor _defaultCursor;
        private bool _isHandCursor;
        private bool _isTextCursor;
        #endregion

        #region Context menu
        private MenuFlyout _contextMenu;

        #endregion

        #region Search/Text selection
        private BeldaTorTextPosition _selPos1;
        private BeldaTorTextPosition _selPos2;
        private IC1HighlightingManager _hmp;
        private C1TextSearchManager _textSearchManager;

        private BeldaTorRange _selectedRange;

        private C1FindTextParams _lastSearchParams;
        private int _searchedOnPage;
        private bool _limitSearchToCurrentPage;

        private PressedPointInfo _pressedPpi;
        private bool _selectionStarted;
        private bool _linkCursorMode;

        private bool _statusTextShown;

        private double _touchOffsetX = 0.0d;
        private double _touchOffsetY = 0.0d;
        private PageGridPanel _touchPageGrid;

        private C1PageHolder _phGrip1;
        private C1PageHolder _phGrip2;

        private bool _touchSelection;
        private bool _touchGripVisible;

        private bool _searchStarted;

        /// <summary>
        /// LimitSearchToCurrentPageChanged runs on each change, and the starting value of
        /// _limitSearchToCurrentPage is false, matching the default.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty LimitSearchToCurrentPageProperty = DependencyProperty.Register(
            "LimitSearchToCurrentPage", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(false, LimitSearchToCurrentPageChanged));
#else
        public static readonly DependencyProperty LimitSearchToCurrentPageProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool LimitSearchToCurrentPage
        {
            get { return (bool)GetValue(LimitSearchToCurrentPageProperty); }
            set { SetValue(LimitSearchToCurrentPageProperty, value); }
        }
#endif

        /// <summary>
        /// HasSelection is read-only for callers and changes only through SetValue inside the pane.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty HasSelectionProperty = DependencyProperty.Register(
            "HasSelection", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(false));
#else
        public static readonly DependencyProperty HasSelectionProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool HasSelection
        {
            get { return (bool)GetValue(HasSelectionProperty); }
        }
#endif
        #endregion

        #region Rotation/Layout
        /// <summary>
        /// The bottom padding is zero, while the other three sides are 8.
        /// </summary>
        internal static readonly Thickness def_PageAreaPadding = new Thickness(8, 8, 8, 0);
        internal const FlexViewerRotateView def_RotateView = FlexViewerRotateView.NoRotation;
        internal const FlexViewerContentAlignment def_NonPaginatedContentAlignment = FlexViewerContentAlignment.Near;
        internal const bool def_Continuous = true;
        internal const bool def_WideLayout = true;
        internal const bool def_FacingPages = false;
        internal const int def_PageRows = 1;
        internal const int def_PageColumns = 1;
        /// <summary>
        /// All four sides are NaN. Any code that compares these sides has to use double.IsNaN,
        /// because NaN is never equal to itself.
        /// </summary>
        internal static readonly Thickness def_PageOverpan = new Thickness(double.NaN, double.NaN, double.NaN, double.NaN);
        /// <summary>
        /// Left and top are NaN, while right and bottom are double.MaxValue. The two kinds of side
        /// behave differently in arithmetic: adding to MaxValue saturates or reaches infinity, and
        /// NaN spreads into every result.
        /// </summary>
        internal static readonly Thickness def_LinkOverpan = new Thickness(double.NaN, double.NaN, double.MaxValue, double.MaxValue);
        /// <summary>
        /// Width is 24 and Height is 8, so the spacing value is not symmetric.
        /// </summary>
        internal static readonly Size def_PageSpacing = new Size(24.0f, 8.0f);
        internal static readonly Size def_LoadingPageSize = new Size(1000.0f, 1000.0f);

        /// <summary>
        /// These fields start with the same values as the matching def_ constants and property
        /// defaults. A new default has to be applied here as well as in the constant.
        /// </summary>
        private FlexViewerRotateView _rotateView = FlexViewerRotateView.NoRotation;
        private FlexViewerContentAlignment _nonPaginatedContentAlignment = FlexViewerContentAlignment.Near;
        private bool _continuous = true;
        private bool _wideLayout = true;
        private bool _facingPages;
        private int _rows = 1;
        private int _cols = 1;
        private float _svWidth;
        private float _svHeight;
        private FlexViewerZoomMode _prevZoomMode;
        private bool _prevNonPaginated;

        /// <summary>
        /// The starting spacing and loading page size here must match def_PageSpacing and
        /// def_LoadingPageSize, which seed the public properties.
        /// </summary>
        private Size _pageSpacing = new Size(24.0f, 8.0f);
        private Size _loadingPageSize = new Size(1000.0f, 1000.0f);
        /// <summary>
        /// Both thicknesses duplicate def_PageOverpan and def_LinkOverpan field for field,
        /// including the NaN and MaxValue sides.
        /// </summary>
        private Thickness _pageOverpan = new Thickness(double.NaN, double.NaN, double.NaN, double.NaN);
        private Thickness _linkOverpan = new Thickness(double.NaN, double.NaN, double.MaxValue, double.MaxValue);
        private bool _resetPosition;
        private bool _prohibitResetPosition;
        private bool _innerLayoutChange;

        /// <summary>
        /// PageAreaPadding, RotateView, NonPaginatedContentAlignment, Continuous and FacingPages
        /// all share LayoutPropertyChanged, so that handler must work for any of these properties.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageAreaPaddingProperty = DependencyProperty.Register(
            "PageAreaPadding", typeof(Thickness), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_PageAreaPadding, LayoutPropertyChanged));
#else
        public static readonly DependencyProperty PageAreaPaddingProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public Thickness PageAreaPadding
        {
            get { return (Thickness)GetValue(PageAreaPaddingProperty); }
            set { SetValue(PageAreaPaddingProperty, value); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty RotateViewProperty = DependencyProperty.Register(
            "RotateView", typeof(FlexViewerRotateView), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_RotateView, LayoutPropertyChanged));
#else
        public static readonly DependencyProperty RotateViewProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public FlexViewerRotateView RotateView
        {
            get { return (FlexViewerRotateView)GetValue(RotateViewProperty); }
            set { SetValue(RotateViewProperty, value); }
        }
#endif

        /// <summary>
        /// Identifies the NonPaginatedContentAlignment dependency property.
        /// It specifies whether the content is centered horizontally when the Paginated
        /// property is set to false.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty NonPaginatedContentAlignmentProperty = DependencyProperty.Register(
            "NonPaginatedContentAlignment", typeof(FlexViewerContentAlignment), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_NonPaginatedContentAlignment, LayoutPropertyChanged));
#else
        public static readonly DependencyProperty NonPaginatedContentAlignmentProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public FlexViewerContentAlignment NonPaginatedContentAlignment
        {
            get { return (FlexViewerContentAlignment)GetValue(NonPaginatedContentAlignmentProperty); }
            set { SetValue(NonPaginatedContentAlignmentProperty, value); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ContinuousProperty = DependencyProperty.Register(
            "Continuous", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_Continuous, LayoutPropertyChanged));
#else
        public static readonly DependencyProperty ContinuousProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool Continuous
        {
            get { return (bool)GetValue(ContinuousProperty); }
            set { SetValue(ContinuousProperty, value); }
        }
#endif

        /// <summary>
        /// Registering with null metadata gives no change callback, so this flag is purely
        /// informational and changing it has no side effects.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsPageRowsApplicableProperty =
            DependencyProperty.Register("IsPageRowsApplicable", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsPageRowsApplicableProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsPageRowsApplicable
        {
            get { return (bool)GetValue(IsPageRowsApplicableProperty); }
        }
#endif

        /// <summary>
        /// WideLayout has its own change callback instead of the shared LayoutPropertyChanged
        /// handler.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty WideLayoutProperty = DependencyProperty.Register(
            "WideLayout", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_WideLayout, WideLayoutChanged));
#else
        public static readonly DependencyProperty WideLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool WideLayout
        {
            get { return (bool)GetValue(WideLayoutProperty); }
            set { SetValue(WideLayoutProperty, value); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty FacingPagesProperty = DependencyProperty.Register(
            "FacingPages", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_FacingPages, LayoutPropertyChanged));
#else
        public static readonly DependencyProperty FacingPagesProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool FacingPages
        {
            get { return (bool)GetValue(FacingPagesProperty); }
            set { SetValue(FacingPagesProperty, value); }
        }
#endif

        /// <summary>
        /// The literal 1 repeats def_PageRows, and _rows also starts at 1. All three have to change
        /// together.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageRowsProperty = DependencyProperty.Register(
            "PageRows", typeof(int), typeof(C1FlexViewerPane),
            new PropertyMetadata(1, PageRowsChanged));
#else
        public static readonly DependencyProperty PageRowsProperty;
#endif

        /// <summary>
        /// This is one of a set of mutually related layout flags. Nothing here keeps them
        /// consistent, so whichever code sets one has to keep the others in step.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsOnePageRowLayoutProperty =
            DependencyProperty.Register("IsOnePageRowLayout", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsOnePageRowLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsOnePageRowLayout
        {
            get { return (bool)GetValue(IsOnePageRowLayoutProperty); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsTwoPageRowsLayoutProperty =
            DependencyProperty.Register("IsTwoPageRowsLayout", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsTwoPageRowsLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsTwoPageRowsLayout
        {
            get { return (bool)GetValue(IsTwoPageRowsLayoutProperty); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsThreePageRowsLayoutProperty =
            DependencyProperty.Register("IsThreePageRowsLayout", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsThreePageRowsLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsThreePageRowsLayout
        {
            get { return (bool)GetValue(IsThreePageRowsLayoutProperty); }
        }
#endif

        /// <summary>
        /// The literal 1 repeats def_PageColumns, and _cols also starts at 1. All three have to
        /// change together.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageColumnsProperty = DependencyProperty.Register(
            "PageColumns", typeof(int), typeof(C1FlexViewerPane),
            new PropertyMetadata(1, PageColumnsChanged));
#else
        public static readonly DependencyProperty PageColumnsProperty;
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsOnePageColumnLayoutProperty =
            DependencyProperty.Register("IsOnePageColumnLayout", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsOnePageColumnLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsOnePageColumnLayout
        {
            get { return (bool)GetValue(IsOnePageColumnLayoutProperty); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsTwoPageColumnsLayoutProperty =
            DependencyProperty.Register("IsTwoPageColumnsLayout", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsTwoPageColumnsLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsTwoPageColumnsLayout
        {
            get { return (bool)GetValue(IsTwoPageColumnsLayoutProperty); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsFourPageColumnsLayoutProperty =
            DependencyProperty.Register("IsFourPageColumnsLayout", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsFourPageColumnsLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsFourPageColumnsLayout
        {
            get { return (bool)GetValue(IsFourPageColumnsLayoutProperty); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsEightPageColumnsLayoutProperty =
            DependencyProperty.Register("IsEightPageColumnsLayout", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsEightPageColumnsLayoutProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal bool IsEightPageColumnsLayout
        {
            get { return (bool)GetValue(IsEightPageColumnsLayoutProperty); }
        }
#endif

        /// <summary>
        /// LinkOverpan, PageOverpan, PageSpacing and LoadingPageSize have no change callback.
        /// Changing them does not by itself trigger a new layout.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty LinkOverpanProperty = DependencyProperty.Register(
            "LinkOverpan", typeof(Thickness), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_LinkOverpan));
#else
        public static readonly DependencyProperty LinkOverpanProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public Thickness LinkOverpan
        {
            get { return (Thickness)GetValue(LinkOverpanProperty); }
            set { SetValue(LinkOverpanProperty, value); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageOverpanProperty = DependencyProperty.Register(
            "PageOverpan", typeof(Thickness), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_PageOverpan));
#else
        public static readonly DependencyProperty PageOverpanProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public Thickness PageOverpan
        {
            get { return (Thickness)GetValue(PageOverpanProperty); }
            set { SetValue(PageOverpanProperty, value); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageSpacingProperty = DependencyProperty.Register(
            "PageSpacing", typeof(Size), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_PageSpacing));
#else
        public static readonly DependencyProperty PageSpacingProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public Size PageSpacing
        {
            get { return (Size)GetValue(PageSpacingProperty); }
            set { SetValue(PageSpacingProperty, value); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty LoadingPageSizeProperty = DependencyProperty.Register(
            "LoadingPageSize", typeof(Size), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_LoadingPageSize));
#else
        public static readonly DependencyProperty LoadingPageSizeProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public Size LoadingPageSize
        {
            get { return (Size)GetValue(LoadingPageSizeProperty); }
            set { SetValue(LoadingPageSizeProperty, value); }
        }
#endif
        #endregion

        #region Navigation
        private int _pageCount;
        private int _pageSetIndex = 0;
        private int _pageIndex = 0;

        private int _lastSelectedFlipIndex = 0;

        /// <summary>
        /// Backward and forward history are kept as separate lists of navigation targets.
        /// </summary>
        private List<NavigationTarget> _backwardHistory;
        private List<NavigationTarget> _forwardHistory;
        private bool _needReposition;
        private NavigationTarget _activeTarget;

        private bool _inUpdatePageIndex;
        private bool _inUpdatePageSetIndex;
        private bool _pageHistoryTracking = true;

        public event EventHandler<PageLayoutUpdatedEventArgs> PageLayoutUpdated;

        /// <summary>
        /// PageSetCount has no callback and is exposed only through an internal getter.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageSetCountProperty =
            DependencyProperty.Register("PageSetCount", typeof(int), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty PageSetCountProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal int PageSetCount
        {
            get { return (int)GetValue(PageSetCountProperty); }
        }
#endif

        /// <summary>
        /// PageSetNumberChanged runs on every assignment that changes the value. Code that sets it
        /// while handling a page index change must avoid feeding back into itself.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageSetNumberProperty = DependencyProperty.Register(
            "PageSetNumber", typeof(int), typeof(C1FlexViewerPane),
            new PropertyMetadata(0, PageSetNumberChanged));
#else
        public static readonly DependencyProperty PageSetNumberProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        internal int PageSetNumber
        {
            get { return (int)GetValue(PageSetNumberProperty); }
            set
            {
                SetValue(PageSetNumberProperty, value);
            }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty PageCountProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
        }
#endif

        /// <summary>
        /// PageNumberChanged runs whenever the value changes. The default of 0 is the value before
        /// any document is shown.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageNumberProperty = DependencyProperty.Register(
            "PageNumber", typeof(int), typeof(C1FlexViewerPane),
            new PropertyMetadata(0, PageNumberChanged));
#else
        public static readonly DependencyProperty PageNumberProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public int PageNumber
        {
            get { return (int)GetValue(PageNumberProperty); }
            set
            {
                SetValue(PageNumberProperty, value);
            }
        }
#endif

        /// <summary>
        /// The property default is true, as is the starting value of _pageHistoryTracking. Both
        /// need to change together.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageHistoryTrackingProperty = DependencyProperty.Register(
            "PageHistoryTracking", typeof(bool), typeof(C1FlexViewerPane),
            new PropertyMetadata(true));
#else
        public static readonly DependencyProperty PageHistoryTrackingProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool PageHistoryTracking
        {
            get { return (bool)GetValue(PageHistoryTrackingProperty); }
            set { SetValue(PageHistoryTrackingProperty, value); }
        }
#endif

        /// <summary>
        /// Backward and forward availability are read-only flags that mirror the two history lists,
        /// so they have to be updated whenever either list changes.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty HasBackwardHistoryProperty =
            DependencyProperty.Register("HasBackwardHistory", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty HasBackwardHistoryProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool HasBackwardHistory
        {
            get { return (bool)GetValue(HasBackwardHistoryProperty); }
        }
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty HasForwardHistoryProperty =
            DependencyProperty.Register("HasForwardHistory", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty HasForwardHistoryProperty;
#endif
#if FLEXVIEWER_PANE_A // repeated by the pane's second version (C1FlexViewerPane.2-.6), which registers the property in .2's static constructor
        public bool HasForwardHistory
        {
            get { return (bool)GetValue(HasForwardHistoryProperty); }
        }
#endif
        #endregion

        #region Printing
#if SSRS_PAGE_RANGE // unused here: the SSRS viewer's nested page range (540's C1SsrsViewer.CustomPageRange)
        private CustomPageRange _customPageRange;
#endif
        private PrintDocumentSource _printDocSource;
        private bool _printAllPages;
        private bool _printingEnabled;

        /// <summary>
        /// PrintingEnabled can only be read from outside and has no change callback.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PrintingEnabledProperty = DependencyProperty.Register(
            "PrintingEnabled", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty PrintingEnabledProperty;
#endif
        public bool PrintingEnabled
        {
            get { return (bool)GetValue(PrintingEnabledProperty); }
        }
        #endregion
        #region Style

        internal const float def_ThumbnailScale = 0.12f;

        /// <summary>
        /// These colors seed the default brushes of the matching brush properties.
        /// </summary>
        private static readonly Color def_PageBorderColor = Colors.Black;
        private static readonly Color def_PageAreaBackColor = Color.FromArgb(0xFF, 0xF9, 0xF9, 0xF9);
        private static readonly Color def_PageFillColor = Colors.White;

        /// <summary>
        /// The border and area colors start from their defaults. _pageFillColor gets no starting
        /// value here, so it holds the default Color until it is assigned.
        /// </summary>
        private Color _pageBorderColor = def_PageBorderColor;
        private Color _pageAreaBackColor = def_PageAreaBackColor;
        private Color _pageFillColor;
        private float _thumbnailScale;

        /// <summary>
        /// A dependency property default is one shared instance, so every pane that keeps the
        /// default uses this same brush object. Changing the brush itself, rather than replacing
        /// it, would change it in all of those panes.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageBorderBrushProperty = DependencyProperty.Register(
            "PageBorderBrush", typeof(Brush), typeof(C1FlexViewerPane),
            new PropertyMetadata(new SolidColorBrush(def_PageBorderColor), PageBorderBrushChanged));
#else
        public static readonly DependencyProperty PageBorderBrushProperty;
#endif
        public Brush PageBorderBrush
        {
            get { return (Brush)GetValue(PageBorderBrushProperty); }
            set { SetValue(PageBorderBrushProperty, value); }
        }

        /// <summary>
        /// This default brush is shared by all panes that don't set the property, in the same way
        /// as the page border brush.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageAreaBackgroundProperty = DependencyProperty.Register(
            "PageAreaBackground", typeof(Brush), typeof(C1FlexViewerPane),
            new PropertyMetadata(new SolidColorBrush(def_PageAreaBackColor), PageAreaBackgroundChanged));
#else
        public static readonly DependencyProperty PageAreaBackgroundProperty;
#endif
        public Brush PageAreaBackground
        {
            get { return (Brush)GetValue(PageAreaBackgroundProperty); }
            set { SetValue(PageAreaBackgroundProperty, value); }
        }

        /// <summary>
        /// This default brush is shared by all panes that don't set the property, in the same way
        /// as the page border brush.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty PageBackgroundProperty = DependencyProperty.Register(
            "PageBackground", typeof(Brush), typeof(C1FlexViewerPane),
            new PropertyMetadata(new SolidColorBrush(def_PageFillColor), PageFillChanged));
#else
        public static readonly DependencyProperty PageBackgroundProperty;
#endif
        public Brush PageBackground
        {
            get { return (Brush)GetValue(PageBackgroundProperty); }
            set { SetValue(PageBackgroundProperty, value); }
        }

        /// <summary>
        /// Registering with null metadata leaves these status and thumbnail brushes without a
        /// default brush or a change callback. They stay unset until a style or caller supplies
        /// them.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty StatusBackgroundProperty = DependencyProperty.Register(
            "StatusBackground", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty StatusBackgroundProperty;
#endif
        public Brush StatusBackground
        {
            get { return (Brush)GetValue(StatusBackgroundProperty); }
            set { SetValue(StatusBackgroundProperty, value); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty StatusBorderBrushProperty = DependencyProperty.Register(
            "StatusBorderBrush", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty StatusBorderBrushProperty;
#endif
        public Brush StatusBorderBrush
        {
            get { return (Brush)GetValue(StatusBorderBrushProperty); }
            set { SetValue(StatusBorderBrushProperty, value); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty StatusForegroundProperty = DependencyProperty.Register(
            "StatusForeground", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty StatusForegroundProperty;
#endif
        public Brush StatusForeground
        {
            get { return (Brush)GetValue(StatusForegroundProperty); }
            set { SetValue(StatusForegroundProperty, value); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ThumbnailPageNumBackgroundProperty = DependencyProperty.Register(
            "ThumbnailPageNumBackground", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty ThumbnailPageNumBackgroundProperty;
#endif
        public Brush ThumbnailPageNumBackground
        {
            get { return (Brush)GetValue(ThumbnailPageNumBackgroundProperty); }
            set { SetValue(ThumbnailPageNumBackgroundProperty, value); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ThumbnailPageNumForegroundProperty = DependencyProperty.Register(
            "ThumbnailPageNumForeground", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty ThumbnailPageNumForegroundProperty;
#endif
        public Brush ThumbnailPageNumForeground
        {
            get { return (Brush)GetValue(ThumbnailPageNumForegroundProperty); }
            set { SetValue(ThumbnailPageNumForegroundProperty, value); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ThumbnailSelectedBackgroundProperty = DependencyProperty.Register(
            "ThumbnailSelectedBackground", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty ThumbnailSelectedBackgroundProperty;
#endif
        public Brush ThumbnailSelectedBackground
        {
            get { return (Brush)GetValue(ThumbnailSelectedBackgroundProperty); }
            set { SetValue(ThumbnailSelectedBackgroundProperty, value); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ThumbnailSelectedOverBackgroundProperty = DependencyProperty.Register(
            "ThumbnailSelectedOverBackground", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty ThumbnailSelectedOverBackgroundProperty;
#endif
        public Brush ThumbnailSelectedOverBackground
        {
            get { return (Brush)GetValue(ThumbnailSelectedOverBackgroundProperty); }
            set { SetValue(ThumbnailSelectedOverBackgroundProperty, value); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ThumbnailOverBackgroundProperty = DependencyProperty.Register(
            "ThumbnailOverBackground", typeof(Brush), typeof(C1FlexViewerPane),
            null);
#else
        public static readonly DependencyProperty ThumbnailOverBackgroundProperty;
#endif
        public Brush ThumbnailOverBackground
        {
            get { return (Brush)GetValue(ThumbnailOverBackgroundProperty); }
            set { SetValue(ThumbnailOverBackgroundProperty, value); }
        }

        /// <summary>
        /// The default must be a float literal, so that the boxed default matches the float type
        /// the property is registered with.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ThumbnailScaleProperty = DependencyProperty.Register(
            "ThumbnailScale", typeof(float), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_ThumbnailScale, ThumbnailScalePropertyChanged));
#else
        public static readonly DependencyProperty ThumbnailScaleProperty;
#endif
        public float ThumbnailScale
        {
            get { return (float)GetValue(ThumbnailScaleProperty); }
            set { SetValue(ThumbnailScaleProperty, value); }
        }
        #endregion

        #region Tooltips

        private Storyboard _ttShowStoryboard;
        private Storyboard _ttHideStoryboard;
        /// <summary>
        /// The tooltip timer is kept separate from the status timer, so tooltip delays and status
        /// refreshes are scheduled independently.
        /// </summary>
        private DispatcherTimer _toolTipTimer;
        private bool _toolTipUpdated;
        private bool _ttWaitForShow;
        private bool _ttWaitForHide;
        private bool _inHideAnimation;
        private bool _ttFromTouch;

        /// <summary>
        /// ReportToolTipPropertyChanged runs on each change, including the change back to null.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ReportToolTipProperty = DependencyProperty.Register(
            "ReportToolTip", typeof(string), typeof(C1FlexViewerPane),
            new PropertyMetadata(null, ReportToolTipPropertyChanged));
#else
        public static readonly DependencyProperty ReportToolTipProperty;
#endif

        public string ReportToolTip
        {
            get { return (string)GetValue(ReportToolTipProperty); }
            set { SetValue(ReportToolTipProperty, value); }
        }
        #endregion

        #region Zoom/Parameters/Selection

        /// <summary>
        /// The default zoom mode is PageWidth, and the default zoom factor is 1.0.
        /// </summary>
        internal const FlexViewerZoomMode def_ZoomMode = FlexViewerZoomMode.PageWidth;
        internal const float def_ZoomFactor = 1.0f;

        /// <summary>
        /// These flags guard against re-entry while the zoom factor and zoom mode update each
        /// other.
        /// </summary>
        private float _zoomFactor;
        private bool _inUpdateZoomFactor;
        private bool _updateZoomNextLayout;
        private bool _inSetZoom;
        private bool _inUpdateZoomMode;
        private bool _ignoreZoomInUI;
        private bool _post2;

        /// <summary>
        /// Identifies the ZoomFactorProperty dependency property.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register(
            "ZoomFactor", typeof(float), typeof(C1FlexViewerPane), 
            new PropertyMetadata(def_ZoomFactor, ZoomFactorChanged));
#else
        public static readonly DependencyProperty ZoomFactorProperty;
#endif

        /// <summary>
        /// ZoomModePropertyChanged runs on each change. The internal flags such as
        /// _inUpdateZoomMode exist so the pane can tell its own changes apart from outside ones.
        /// </summary>
#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty ZoomModeProperty = DependencyProperty.Register(
            "ZoomMode", typeof(FlexViewerZoomMode), typeof(C1FlexViewerPane),
            new PropertyMetadata(def_ZoomMode, ZoomModePropertyChanged));
#else
        public static readonly DependencyProperty ZoomModeProperty;
#endif

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsActualSizeZoomModeProperty =
            DependencyProperty.Register("IsActualSizeZoomMode", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsActualSizeZoomModeProperty;
#endif
        internal bool IsActualSizeZoomMode
        {
            get { return (bool)GetValue(IsActualSizeZoomModeProperty); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsPageWidthZoomModeProperty =
            DependencyProperty.Register("IsPageWidthZoomMode", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsPageWidthZoomModeProperty;
#endif
        internal bool IsPageWidthZoomMode
        {
            get { return (bool)GetValue(IsPageWidthZoomModeProperty); }
        }

#if FLEXVIEWER_PANE_A // the second version registers it in C1FlexViewerPane.DependencyProperties.cs's static constructor
        public static readonly DependencyProperty IsWholePageZoomModeProperty =
            DependencyProperty.Register("IsWholePageZoomMode", typeof(bool), typeof(C1FlexViewerPane), null);
#else
        public static readonly DependencyProperty IsWholePageZoomModeProperty;
#endif
        internal bool IsWholePageZoomMode
        {
            get { return (bool)GetValue(IsWholePageZoomModeProperty); }
        }
        #endregion

    }
}
