using System;
using System.ComponentModel;

using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;

using C1.Xaml;
using C1.Xaml.Document;
using C1.Xaml.DxToolkit;

using C1ZipFile = C1.Zip.C1ZipFile;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// Represents a FlexViewer control.
    /// </summary>
    public partial class C1FlexViewerPane : Control, INotifyPropertyChanged
    {
        #region Statics

        static C1FlexViewerPane()
        {
            // All dependency properties are registered in the static constructor so the def_
            // defaults below can be assigned before the metadata that uses them.
            BusyProperty =
                DependencyProperty.Register(
                "Busy",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnBusyChanged)));

            StatusTextProperty =
                DependencyProperty.Register(
                "StatusText",
                typeof(string),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnStatusTextChanged)));

            PageRefreshRateProperty =
                DependencyProperty.Register(
                "PageRefreshRate",
                typeof(int),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(def_PageRefreshRate, new PropertyChangedCallback(OnPageRefreshRateChanged)));

            UseAsyncRenderingProperty =
                DependencyProperty.Register(
                "UseAsyncRendering",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnUseAsyncRenderingChanged)));

            DocumentSourceProperty =
                DependencyProperty.Register(
                "DocumentSource",
                typeof(C1.Xaml.Document.BeldaTorSource),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnDocumentSourceChanged)));

            PaginatedProperty =
                DependencyProperty.Register(
                "Paginated",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnPaginatedChanged)));

            HasParametersProperty =
                DependencyProperty.Register(
                "HasParameters",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnHasParametersChanged)));

            HasPagesProperty =
                DependencyProperty.Register(
                "HasPages",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnHasPagesChanged)));

            HasWidePagesProperty =
                DependencyProperty.Register(
                "HasWidePages",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnHasWidePagesChanged)));

            LimitSearchToCurrentPageProperty =
                DependencyProperty.Register(
                "LimitSearchToCurrentPage",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnLimitSearchToCurrentPage)));

            HasSelectionProperty =
                DependencyProperty.Register(
                "HasSelection",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnHasSelectionChanged)));

            // layout related properties:

            def_PageAreaPadding = new Thickness(14);

            // These defaults must be assigned before the PropertyMetadata that refers to them.
            // Moving a registration above its default would register a default-valued field
            // instead.
            def_PageOverpan = new Thickness(20);
            def_LinkOverpan = new Thickness(20);
            def_PageSpacing = new Size(12, 14);
            def_LoadingPageSize = new Size(816, 360);
            PageAreaPaddingProperty =
                DependencyProperty.Register(
                "PageAreaPadding",
                typeof(Thickness),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(def_PageAreaPadding, new PropertyChangedCallback(OnPageAreaPaddingChanged)));

            RotateViewProperty =
                DependencyProperty.Register(
                "RotateView",
                typeof(FlexViewerRotateView),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(FlexViewerRotateView.NoRotation, new PropertyChangedCallback(OnRotateViewChanged)));

            NonPaginatedContentAlignmentProperty =
                DependencyProperty.Register(
                "NonPaginatedContentAlignment",
                typeof(FlexViewerContentAlignment),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(FlexViewerContentAlignment.Near, new PropertyChangedCallback(OnNonPaginatedContentAlignmentChanged)));

            ContinuousProperty =
                DependencyProperty.Register(
                "Continuous",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnContinuousChanged)));

            // page setting related properties:

            IsPageRowsApplicableProperty =
                DependencyProperty.Register(
                "IsPageRowsApplicable",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false));

            WideLayoutProperty =
                DependencyProperty.Register(
                "WideLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnWideLayoutChanged)));

            FacingPagesProperty =
                DependencyProperty.Register(
                "FacingPages",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnFacingPagesChanged)));

            PageRowsProperty =
                DependencyProperty.Register(
                "PageRows",
                typeof(int),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(1, new PropertyChangedCallback(OnPageRowsChanged)));

            IsOnePageRowLayoutProperty =
                DependencyProperty.Register(
                "IsOnePageRowLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnIsOnePageRowLayoutChanged)));

            IsTwoPageRowsLayoutProperty =
                DependencyProperty.Register(
                "IsTwoPageRowsLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsTwoPageRowsLayoutChanged)));

            IsThreePageRowsLayoutProperty =
                DependencyProperty.Register(
                "IsThreePageRowsLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsThreePageRowsLayoutChanged)));

            PageColumnsProperty =
                DependencyProperty.Register(
                "PageColumns",
                typeof(int),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(1, new PropertyChangedCallback(OnPageColumnsChanged)));

            IsOnePageColumnLayoutProperty =
                DependencyProperty.Register(
                "IsOnePageColumnLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnIsOnePageColumnLayoutChanged)));

            IsTwoPageColumnsLayoutProperty =
                DependencyProperty.Register(
                "IsTwoPageColumnsLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsTwoPageColumnsLayoutChanged)));

            IsFourPageColumnsLayoutProperty =
                DependencyProperty.Register(
                "IsFourPageColumnsLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsFourPageColumnsLayoutChanged)));

            IsEightPageColumnsLayoutProperty =
                DependencyProperty.Register(
                "IsEightPageColumnsLayout",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsEightPageColumnsLayoutChanged)));

            LinkOverpanProperty =
                DependencyProperty.Register(
                "LinkOverpan",
                typeof(Thickness),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(def_LinkOverpan, new PropertyChangedCallback(OnLinkOverpanChanged)));

            PageOverpanProperty =
                DependencyProperty.Register(
                "PageOverpan",
                typeof(Thickness),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(def_PageOverpan, new PropertyChangedCallback(OnPageOverpanChanged)));

            PageSpacingProperty =
                DependencyProperty.Register(
                "PageSpacing",
                typeof(Size),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(def_PageSpacing, new PropertyChangedCallback(OnPageSpacingChanged)));

            LoadingPageSizeProperty =
                DependencyProperty.Register(
                "LoadingPageSize",
                typeof(Size),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(def_LoadingPageSize, new PropertyChangedCallback(OnLoadingPageSizeChanged)));

            PageSetCountProperty =
                DependencyProperty.Register(
                "PageSetCount",
                typeof(int),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(0, new PropertyChangedCallback(OnPageSetCountChanged)));

            PageSetNumberProperty =
                DependencyProperty.Register(
                "PageSetNumber",
                typeof(int),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(0, new PropertyChangedCallback(OnPageSetNumberChanged)));

            PageCountProperty =
                DependencyProperty.Register(
                "PageCount",
                typeof(int),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(0, new PropertyChangedCallback(OnPageCountChanged)));

            PageNumberProperty =
                DependencyProperty.Register(
                "PageNumber",
                typeof(int),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(0, new PropertyChangedCallback(OnPageNumberChanged)));

            PageHistoryTrackingProperty =
                DependencyProperty.Register(
                "PageHistoryTracking",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPageHistoryTrackingChanged)));

            HasBackwardHistoryProperty =
                DependencyProperty.Register(
                "HasBackwardHistory",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnHasBackwardHistoryChanged)));

            HasForwardHistoryProperty =
                DependencyProperty.Register(
                "HasForwardHistory",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnHasForwardHistoryChanged)));

            PrintingEnabledProperty =
                DependencyProperty.Register(
                "PrintingEnabled",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnPrintingEnabledChanged)));

            // color and style related properties:

            def_PageBorderColor = Colors.DarkGray;
            // The color defaults are set here, but the brush properties below register null. Code
            // that reads the brushes must fall back to these colors when no brush is set.
            def_PageAreaBackColor = Colors.LightGray;
            def_PageFillColor = Colors.White;

            PageBorderBrushProperty =
                DependencyProperty.Register(
                "PageBorderBrush",
                typeof(SolidColorBrush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPageBorderBrushChanged)));

            PageAreaBackgroundProperty =
                DependencyProperty.Register(
                "PageAreaBackground",
                typeof(SolidColorBrush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPageAreaBackgroundChanged)));

            PageBackgroundProperty =
                DependencyProperty.Register(
                "PageBackground",
                typeof(SolidColorBrush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPageBackgroundChanged)));

            StatusBackgroundProperty =
                DependencyProperty.Register(
                "StatusBackground",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnStatusBackgroundChanged)));

            StatusBorderBrushProperty =
                DependencyProperty.Register(
                "StatusBorderBrush",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnStatusBorderBrushChanged)));

            StatusForegroundProperty =
                DependencyProperty.Register(
                "StatusForeground",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnStatusForegroundChanged)));

            ThumbnailPageNumBackgroundProperty =
                DependencyProperty.Register(
                "ThumbnailPageNumBackground",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnThumbnailPageNumBackgroundChanged)));

            ThumbnailPageNumForegroundProperty =
                DependencyProperty.Register(
                "ThumbnailPageNumForeground",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnThumbnailPageNumForegroundChanged)));

            ThumbnailSelectedBackgroundProperty =
                DependencyProperty.Register(
                "ThumbnailSelectedBackground",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnThumbnailSelectedBackgroundChanged)));

            ThumbnailSelectedOverBackgroundProperty =
                DependencyProperty.Register(
                "ThumbnailSelectedOverBackground",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnThumbnailSelectedOverBackgroundChanged)));

            ThumbnailOverBackgroundProperty =
                DependencyProperty.Register(
                "ThumbnailOverBackground",
                typeof(Brush),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(null, new PropertyChangedCallback(OnThumbnailOverBackgroundChanged)));

            ThumbnailScaleProperty =
                DependencyProperty.Register(
                "ThumbnailScale",
                typeof(float),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(def_ThumbnailScale, new PropertyChangedCallback(OnThumbnailScaleChanged)));

            ReportToolTipProperty =
                DependencyProperty.Register(
                "ReportToolTip",
                typeof(string),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(string.Empty));

            ZoomFactorProperty =
                DependencyProperty.Register(
                "ZoomFactor",
                typeof(double),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(1.0, new PropertyChangedCallback(OnZoomFactorChanged)));

            ZoomModeProperty =
                DependencyProperty.Register(
                "ZoomMode",
                typeof(FlexViewerZoomMode),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(FlexViewerZoomMode.PageWidth, new PropertyChangedCallback(OnZoomModeChanged)));

            IsActualSizeZoomModeProperty =
                DependencyProperty.Register(
                "IsActualSizeZoomMode",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsActualSizeZoomModeChanged)));

            IsPageWidthZoomModeProperty =
                DependencyProperty.Register(
                "IsPageWidthZoomMode",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(true, new PropertyChangedCallback(OnIsPageWidthZoomModeChanged)));

            IsWholePageZoomModeProperty =
                DependencyProperty.Register(
                "IsWholePageZoomMode",
                typeof(bool),
                typeof(C1FlexViewerPane),
                new PropertyMetadata(false, new PropertyChangedCallback(OnIsWholePageZoomModeChanged)));

            // avoid linker removing types:
#if C1_XAML_BARCODE // 552 builds no C1BarCode control (only its encoders)
            typeof(C1.Xaml.BarCode.C1BarCode).GetType();
#endif
            // Referencing these types keeps them from being removed by the linker when only
            // reflection or XAML refers to them. The GetType results are discarded on purpose.
#if C1_XAML_BITMAP // the older namespace of C1Bitmap, in no part; the C1.Xaml.Imaging line below keeps the same class
            typeof(C1.Xaml.Bitmap.C1Bitmap).GetType();
#endif
#if C1_XAML_FLEXCHART // 391 builds no C1FlexChart control
            typeof(C1.Xaml.Chart.C1FlexChart).GetType();
#endif
            typeof(C1.Xaml.Excel.XLStyle).GetType();
            typeof(C1.Xaml.Imaging.C1Bitmap).GetType();
            typeof(C1.Xaml.Pdf.TorveRexDocument).GetType();
            typeof(C1.Xaml.Word.ElbeLioDocument).GetType();
            typeof(C1ZipFile).GetType();

            // Cursors are created once per type, after all properties are registered, and shared
            // by every pane instance.
            CreateCursors();
        }

        #endregion

        #region Public members

        /// <summary>
        /// Gets whether the <see cref="C1FlexViewerPane"/> object is currently busy preparing the next long operation.
        /// </summary>
        public bool Busy
        {
            get { return (bool)GetValue(BusyProperty); }
            // The setter is internal so external code cannot flip the busy state. Internal code
            // should go through BusyInternal to get the overlap check.
            internal set { SetValue(BusyProperty, value); }
        }
        private static void OnBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged("Busy");
        }
        internal bool BusyInternal
        {
            get
            {
                return _busy;
            }
            set
            {
                // Setting busy to true when it is already true, or while a set is still in
                // progress, throws FlexViewerPaneBusyException, so two long operations can never
                // overlap. Setting it to false never throws, even if the pane is not busy.
                if (value)
                {
                    if (_busy || _busySetting)
                        throw new FlexViewerPaneBusyException("C1FlexViewerPane is busy.");
                }
                // The _busySetting guard stays raised while the Busy dependency property is
                // written. A property-changed handler that tries to start another long operation
                // from inside that notification is therefore rejected instead of nesting. The
                // finally block lowers the guard even if a handler throws.
                _busySetting = true;
                try
                {
                    _busy = value;
                    // The cancel flag is cleared only when busy ends, so a cancel that arrives
                    // during an operation stays visible through LongOperationCanceled until that
                    // operation finishes.
                    if (!value)
                        _longOperationCanceled = false;
                    // The public Busy property is written last, after the internal state is
                    // consistent. Bound listeners that react to the change therefore see _busy and
                    // the cancel flag already updated.
                    Busy = value;
                }
                finally { _busySetting = false; }
            }
        }


        internal bool LongOperationCanceled
        {
            get { return _longOperationCanceled; }
        }

        internal void CancelLongOperation()
        {
            // A cancel request while the pane is idle is ignored. Otherwise a stale flag could
            // stay set and be seen by the next operation, since the flag is reset only when busy
            // is switched off.
            if (BusyInternal)
            {
                _longOperationCanceled = true;
                OnPropertyChanged("LongOperationCanceled");
            }
        }

        /// <summary>
        /// Gets the text of the status bar at the bottom of the viewer.
        /// </summary>
        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set { SetValue(StatusTextProperty, value); }
        }
        private static void OnStatusTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).UpdateStatusText();
        }
        private void UpdateStatusText()
        {
            // Every change, including a change to empty text, restarts the hide countdown measured
            // from this timestamp. The timer then compares against it rather than counting its own
            // ticks.
            _statusLastTick = DateTimeOffset.UtcNow.Ticks;
            // Empty or whitespace text does not hide the bar at once. The bar stays up until the
            // empty-status delay passes, which avoids flicker when a message is cleared and
            // quickly replaced.
            if (string.IsNullOrWhiteSpace(StatusText))
                _emptyStatus = true;
            else
            {
                _emptyStatus = false;
                // The timer and border are only touched when the bar is hidden. Further messages
                // while it is visible just refresh the text and the timestamp.
                if (!_statusVisible && _statusBorder != null)
                {
                    // The timer is created lazily on the first non-empty status and then reused.
                    // HideStatus only stops it, it never discards it.
                    if (_statusTimer == null)
                    {
                        _statusTimer = new DispatcherTimer();
                        // The 200 ms interval sets how finely hiding is checked. The bar can stay
                        // up to about 200 ms longer than the hide delta.
                        _statusTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                        _statusTimer.Tick += StatusTimer_Tick;
                    }
                    // _statusBorder comes from the template. Until it exists the bar is not
                    // shown.
                    _statusBorder.Visibility = Visibility.Visible;
                    _statusTimer.Start();
                    _statusVisible = true;
                }
            }
            OnPropertyChanged("StatusText");
        }
        private void StatusTimer_Tick(object sender, object e)
        {
            if (_statusVisible)
            {
                // Elapsed time is measured in 100 ns ticks since the last text change.
                // EmptyHideDelta is used when the text is blank and StatusHideDelta otherwise, so
                // the two cases can time out differently.
                if (DateTimeOffset.UtcNow.Ticks - _statusLastTick > (_emptyStatus ? EmptyHideDelta : StatusHideDelta))
                    HideStatus();
            }
        }
        private void HideStatus()
        {
            // The _statusVisible check makes HideStatus idempotent. It also stops recursion:
            // setting StatusText to empty re-enters UpdateStatusText, which only marks the status
            // empty because the bar is by then flagged hidden.
            if (_statusVisible)
            {
                // The timer is stopped first so no further tick runs against a collapsed bar. It
                // is restarted by the next non-empty status.
                _statusTimer.Stop();
                _statusBorder.Visibility = Visibility.Collapsed;
                _statusVisible = false;
                // Clearing the text last raises StatusText change notifications after visibility
                // is already false, so no new show cycle is triggered.
                StatusText = string.Empty;
            }
        }

        #endregion

        #region Internal members

        internal bool Initialized
        {
            get { return _initialized; }
        }

        internal float Rppvp
        {
            get { return _rppvp; }
        }

        internal PageSetHost Host
        {
            get { return _host; }
        }

        internal FlipView PagesFlipView
        {
            get { return _pagesFlipView; }
        }

        /// <summary>
        /// This stores the flip view index that was last selected. It is kept separately from
        /// SelectedIndex so that a change in the selection can be compared against the old one.
        /// </summary>
        internal int LastSelectedFlipIndex
        {
            get
            {
                return _lastSelectedFlipIndex;
            }
            set
            {
                _lastSelectedFlipIndex = value;
            }
        }

        /// <summary>
        /// This is a one-shot flag that other code sets and reads to decide whether the scroll
        /// position is reset when the view is rebuilt.
        /// </summary>
        internal bool ResetPosition
        {
            get { return _resetPosition; }
            set { _resetPosition = value; }
        }

        internal PageSetProvider CurrentProvider
        {
            get
            {
                // In continuous mode a single content provider serves all pages, so the flip view
                // selection is irrelevant.
                if (_continuous)
                    return _host.ContentProvider;
                // In paged mode the provider is picked by the flip view's selected index. Before
                // initialization, or with no selection (index -1), this returns null, and callers
                // must handle that.
                if (_initialized)
                {
                    int i = _pagesFlipView.SelectedIndex;
                    if (i >= 0)
                        return _host.Providers[i];
                }
                return null;
            }
        }

        internal event EventHandler<EventArgs> PreparePropertyValues;

        /// <summary>
        /// The event is copied into a null check, and a handler removed between the check and the
        /// call is still invoked; all calls run on the UI thread.
        /// </summary>
        private void OnPreparePropertyValues()
        {
            if (PreparePropertyValues != null)
                PreparePropertyValues(this, EventArgs.Empty);
        }

        /// <summary>
        /// This does nothing until _host exists, so it is safe to call before the template is
        /// applied.
        /// </summary>
        internal void InvalidateContent()
        {
            if (_host != null)
                _host.HandleStyleSetChanged(DxStyleChangeAction.Invalidate);
        }

        /// <summary>
        /// Frees device-specific resources (clears graphics caches) used by FlexViewer.
        /// </summary>
        /// <param name="discardDeviceResources">True to discard device resources without creating them again (useful for power saving); otherwise, false.</param>
        public void HandleSuspending(bool discardDeviceResources = false)
        {
            // This is a no-op before the host is created. With true, resources stay discarded
            // until HandleResuming is called with true.
            _host?.HandleSuspending(discardDeviceResources);
        }

        /// <summary>
        /// Recreates device-specific resources (clears graphics caches) used by FlexViewer.
        /// </summary>
        /// <param name="resumeDeviceResources">True to resume device resources creation (useful for power saving); otherwise, false if they were not discarded before.</param>
        public void HandleResuming(bool resumeDeviceResources = false)
        {
            // Pass true only if HandleSuspending discarded resources. Otherwise only the caches
            // are rebuilt.
            _host?.HandleResuming(resumeDeviceResources);
        }

        #endregion
    }
}
