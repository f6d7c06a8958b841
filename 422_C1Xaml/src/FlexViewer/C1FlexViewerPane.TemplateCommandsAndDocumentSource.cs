using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.System;
using Windows.UI.Xaml.Media;
using System.Windows.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Border = Windows.UI.Xaml.Controls.Border;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices.WindowsRuntime;

using C1.Xaml.Document;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// Represents a visual container that provides tools for viewing documents.
    /// </summary>
    [TemplatePart(Name = "layoutRoot", Type = typeof(Grid))]
    [TemplatePart(Name = "contentViewer", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "contentImage", Type = typeof(Image))]
    [TemplatePart(Name = "pagesFlipView", Type = typeof(FlipView))]
    [TemplatePart(Name = "selectionStartPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "selectionStartGripper", Type = typeof(SelectionGripper))]
    [TemplatePart(Name = "selectionEndPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "selectionEndGripper", Type = typeof(SelectionGripper))]
    [TemplatePart(Name = "toolTipRoot", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "toolTipPopup", Type = typeof(Popup))]
    [TemplatePart(Name = "statusBorder", Type = typeof(Border))]
    [TemplatePart(Name = "statusText", Type = typeof(TextBlock))]
    public partial class C1FlexViewerPane : Control, INotifyPropertyChanged
    {
        #region ** fields
        private bool _paginatedInternalChange;
        private bool _busySetting;
        #endregion

        #region ** members
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // All missing template parts are collected first, so one exception lists every one of
            // them.
            string errors = string.Empty;
            base.OnApplyTemplate();
            _layoutRoot = GetTemplateChild<Grid>(LayoutRootElementName, true, ref errors);
            _contentViewer = GetTemplateChild<ScrollViewer>(ContentViewerElementName, true, ref errors);
            _contentImage = GetTemplateChild<Image>(ContentImageElementName, true, ref errors);
            _pagesFlipView = GetTemplateChild<FlipView>(PagesFlipViewElementName, true, ref errors);
            _selStartPopup = GetTemplateChild<Popup>(SelStartPopupElementName, true, ref errors);
            _selStartGripper = GetTemplateChild<SelectionGripper>(SelStartGripperElementName, true, ref errors);
            _selEndPopup = GetTemplateChild<Popup>(SelEndPopupElementName, true, ref errors);
            _selEndGripper = GetTemplateChild<SelectionGripper>(SelEndGripperElementName, true, ref errors);
            _toolTipRoot = GetTemplateChild<FrameworkElement>(ToolTipRootElementName, true, ref errors);
            _toolTipPopup = GetTemplateChild<Popup>(ToolTipPopupElementName, true, ref errors);
            _statusBorder = GetTemplateChild<Border>(StatusBorderElementName, true, ref errors);
            _statusText = GetTemplateChild<TextBlock>(StatusTextElementName, true, ref errors);
            if (!string.IsNullOrEmpty(errors))
            {
                // With no template, or in the designer, the pane stays inert instead of throwing.
                // The early return keeps the code below from using parts that are null.
                if (Template != null && !EnvInfo.IsDesignMode)
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1FlexViewerPane.\nDetails: {0}", errors));
                return;
            }
            // The tool tip root must define both storyboards in its resources. A missing key
            // throws here.
            _ttShowStoryboard = (Storyboard)_toolTipRoot.Resources["showToolTipStoryboard"];
            _ttHideStoryboard = (Storyboard)_toolTipRoot.Resources["hideToolTipStoryboard"];
            _statusBorder.SetBinding(Border.BorderBrushProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("StatusBorderBrush"),
                Mode = BindingMode.OneWay
            });
            _statusBorder.SetBinding(Border.BackgroundProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("StatusBackground"),
                Mode = BindingMode.OneWay
            });
            _statusText.SetBinding(TextBlock.ForegroundProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("StatusForeground"),
                Mode = BindingMode.OneWay
            });
            _statusText.SetBinding(TextBlock.TextProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath("StatusText"),
                Mode = BindingMode.OneWay
            });
            // Both grippers point back to the pane. IsSelStart tells the start gripper from the
            // end gripper.
            _selStartGripper.Pane = this;
            _selStartGripper.IsSelStart = true;
            _selEndGripper.Pane = this;
            _selEndGripper.IsSelStart = false;
            OnPreparePropertyValues();

            InitScrollViewer();
            InitFlipView();

            // The scroll viewer is used for continuous layout and the flip view for page-by-page
            // layout. Only one of them is visible.
            if (!_continuous)
            {
                _contentViewer.Visibility = Visibility.Collapsed;
                _pagesFlipView.Visibility = Visibility.Visible;
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject templatedParent = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templatedParent, required, ref errors);
            return templatedParent as T;
        }

        /// <summary>
        /// Initialization runs from both Loaded and LayoutUpdated, because the template may not be
        /// applied yet when Loaded fires. The _initialized flag makes the repeat calls do nothing.
        /// </summary>
        private void C1FlexViewerPane_Loaded(object sender, RoutedEventArgs e)
        {
            PrepareAfterApplyTemplate();
        }

        private void C1FlexViewerPane_LayoutUpdated(object sender, object e)
        {
            if (PrepareAfterApplyTemplate())
            {
                // A zoom update requested before any page existed is held until pages arrive, then
                // run once.
                if (_updateZoomNextLayout)
                {
                    if (_hasPages)
                    {
                        _updateZoomNextLayout = false;
                        UpdateCustomZoomFactor(CurrentProvider);
                    }
                }
            }
        }

        /// <summary>
        /// Does the one-time setup that needs the applied template and the current view, then
        /// attaches a source that was assigned earlier. Returns whether setup has been done.
        /// </summary>
        private bool PrepareAfterApplyTemplate()
        {
            if (_contentViewer != null && !_initialized && !EnvInfo.IsDesignMode)
            {
                _displayInformation = DisplayInformation.GetForCurrentView();
                _displayInformation.DpiChanged += DisplayInformation_DpiChanged;
                _rppvp = (float)_displayInformation.RawPixelsPerViewPixel;
                _host = new PageSetHost(this, new FlexViewerPaneDxProxy(this));
                CreateContinuousLayout();
                _pagesFlipView.ItemsSource = _host.Providers;
                InitToolTip();
                _initialized = true;
                if (_docSource != null)
                    InitDocumentSource();
            }
            return _initialized;
        }

        /// <summary>
        /// Keeps the raw pixel ratio current and marks styles dirty, so pages are drawn again at
        /// the new DPI.
        /// </summary>
        private void DisplayInformation_DpiChanged(DisplayInformation sender, object args)
        {
            _rppvp = (float)_displayInformation.RawPixelsPerViewPixel;
            _host.HandleStyleSetChanged(DxToolkit.DxStyleChangeAction.SetDirty);
        }
        #endregion

        #region ** commanding
        /// <summary>
        /// Gets the print command. Initialized after template was applied.
        /// </summary>
        public ICommand PrintCommand
        {
            get { return _printCommand; }
        }
        /// <summary>
        /// Gets the first page command. Initialized after template was applied.
        /// </summary>
        public ICommand FirstPageCommand
        {
            get { return _firstPageCommand; }
        }
        /// <summary>
        /// Gets the previous page command. Initialized after template was applied.
        /// </summary>
        public ICommand PreviousPageCommand
        {
            get { return _previousPageCommand; }
        }
        /// <summary>
        /// Gets the next page command. Initialized after template was applied.
        /// </summary>
        public ICommand NextPageCommand
        {
            get { return _nextPageCommand; }
        }
        /// <summary>
        /// Gets the last page command. Initialized after template was applied.
        /// </summary>
        public ICommand LastPageCommand
        {
            get { return _lastPageCommand; }
        }
        /// <summary>
        /// Gets the navigate backward command. Initialized after template was applied.
        /// </summary>
        public ICommand NavigateBackwardCommand
        {
            get { return _navigateBackwardCommand; }
        }
        /// <summary>
        /// Gets the navigate forward command. Initialized after template was applied.
        /// </summary>
        public ICommand NavigateForwardCommand
        {
            get { return _navigateForwardCommand; }
        }
        /// <summary>
        /// Gets the select all command. Initialized after template was applied.
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return _selectAllCommand; }
        }
        /// <summary>
        /// Gets the deselect all command. Initialized after template was applied.
        /// </summary>
        public ICommand DeselectAllCommand
        {
            get { return _deselectAllCommand; }
        }
        /// <summary>
        /// Gets the copy text command. Initialized after template was applied.
        /// </summary>
        public ICommand CopyTextCommand
        {
            get { return _copyTextCommand; }
        }
        /// <summary>
        /// Gets the actual size command. Initialized after template was applied.
        /// </summary>
        public ICommand ActualSizeCommand
        {
            get { return _actualSizeCommand; }
        }
        /// <summary>
        /// Gets the page width command. Initialized after template was applied.
        /// </summary>
        public ICommand PageWidthCommand
        {
            get { return _pageWidthCommand; }
        }
        /// <summary>
        /// Gets the whole page command. Initialized after template was applied.
        /// </summary>
        public ICommand WholePageCommand
        {
            get { return _wholePageCommand; }
        }
        /// <summary>
        /// Gets the rotate clockwise command. Initialized after template was applied.
        /// </summary>
        public ICommand RotateClockwiseCommand
        {
            get { return _rotateClockwiseCommand; }
        }
        /// <summary>
        /// Gets the rotate counter clockwise command. Initialized after template was applied.
        /// </summary>
        public ICommand RotateCounterClockwiseCommand
        {
            get { return _rotateCounterClockwiseCommand; }
        }
        /// <summary>
        /// Gets the one page view command. Initialized after template was applied.
        /// </summary>
        public ICommand OnePageViewCommand
        {
            get { return _onePageViewCommand; }
        }
        /// <summary>
        /// Gets the facing pages command. Initialized after template was applied.
        /// </summary>
        public ICommand FacingPagesCommand
        {
            get { return _facingPagesCommand; }
        }
        /// <summary>
        /// Gets the two pages view command. Initialized after template was applied.
        /// </summary>
        public ICommand TwoPagesViewCommand
        {
            get { return _twoPagesViewCommand; }
        }
        /// <summary>
        /// Gets the four pages view command. Initialized after template was applied.
        /// </summary>
        public ICommand FourPagesViewCommand
        {
            get { return _fourPagesViewCommand; }
        }
        /// <summary>
        /// Gets the eight pages view command. Initialized after template was applied.
        /// </summary>
        public ICommand EightPagesViewCommand
        {
            get { return _eightPagesViewCommand; }
        }
        /// <summary>
        /// Gets the one row view command. Initialized after template was applied.
        /// </summary>
        public ICommand OneRowViewCommand
        {
            get { return _oneRowViewCommand; }
        }
        /// <summary>
        /// Gets the two rows view command. Initialized after template was applied.
        /// </summary>
        public ICommand TwoRowsViewCommand
        {
            get { return _twoRowsViewCommand; }
        }
        /// <summary>
        /// Gets the three rows view command. Initialized after template was applied.
        /// </summary>
        public ICommand ThreeRowsViewCommand
        {
            get { return _threeRowsViewCommand; }
        }
        /// <summary>
        /// Updates all commands.
        /// </summary>
        public void UpdateAllCommands()
        {
            UpdatePrintCommands();
            UpdatePageCommands();
            UpdateNavigationCommands();
            UpdateSelectionCommands();
            UpdateLayoutCommands();
            UpdateRowViewCommands();
        }
        private void UpdatePrintCommands()
        {
            _printCommand.OnCanExecuteChanged();
        }
        private void UpdatePageCommands()
        {
            _firstPageCommand.OnCanExecuteChanged();
            _previousPageCommand.OnCanExecuteChanged();
            _nextPageCommand.OnCanExecuteChanged();
            _lastPageCommand.OnCanExecuteChanged();
        }
        private void UpdateNavigationCommands()
        {
            _navigateBackwardCommand.OnCanExecuteChanged();
            _navigateForwardCommand.OnCanExecuteChanged();
        }
        private void UpdateSelectionCommands()
        {
            _selectAllCommand.OnCanExecuteChanged();
            _deselectAllCommand.OnCanExecuteChanged();
            _copyTextCommand.OnCanExecuteChanged();
        }
        private void UpdateLayoutCommands()
        {
            _actualSizeCommand.OnCanExecuteChanged();
            _pageWidthCommand.OnCanExecuteChanged();
            _wholePageCommand.OnCanExecuteChanged();
            _rotateClockwiseCommand.OnCanExecuteChanged();
            _rotateCounterClockwiseCommand.OnCanExecuteChanged();
            _onePageViewCommand.OnCanExecuteChanged();
            _facingPagesCommand.OnCanExecuteChanged();
            _twoPagesViewCommand.OnCanExecuteChanged();
            _fourPagesViewCommand.OnCanExecuteChanged();
            _eightPagesViewCommand.OnCanExecuteChanged();
        }
        private void UpdateRowViewCommands()
        {
            _oneRowViewCommand.OnCanExecuteChanged();
            _twoRowsViewCommand.OnCanExecuteChanged();
            _threeRowsViewCommand.OnCanExecuteChanged();
        }
        private void InitCommands()
        {
            // The document stream is built on a worker thread to keep the UI responsive.
            // BusyInternal is cleared in finally, so a failed print does not leave the pane busy.
            _printCommand = new Command(async p =>
            {
                if (PrintingEnabled)
                {
                    BeldaTorSource docSource = DocumentSourceForPrinting;
                    if (docSource != null)
                    {
                        Stream stream = null;
                        if (EnvInfo.IsDevicePrintingSupportedWinRT)
                        {
                            BusyInternal = true;
                            try
                            {
                                stream = await Task.Run(() =>
                                {
                                    return CreateDocumentStreamWinRT(docSource);
                                });
                                if (stream != null)
                                {
                                    bool success = await PrintHelperWinRT.PrintDocument(stream, _docSource.DocumentName);
                                    // A false result from the print helper is reported to the user
                                    // as no printers being available.
                                    if (!success)
                                        success = await InvokeShowInfoMessageAsync("No printers available.", "Printing Error");
                                }
                            } finally
                            {
                                BusyInternal = false;
                            }
                        }
                    }
                }
            }, p => PrintingEnabled && _hasPages && _paginated);
            // Page numbers start at 1. The previous and next commands stay disabled at the ends,
            // so PageNumber stays between 1 and PageCount.
            _firstPageCommand = new Command(p => PageNumber = 1, p => PageNumber > 1);
            _previousPageCommand = new Command(p => PageNumber -= 1, p => PageNumber > 1);
            _nextPageCommand = new Command(p => PageNumber += 1, p => PageNumber < PageCount);
            _lastPageCommand = new Command(p => PageNumber = PageCount, p => PageNumber < PageCount);
            _navigateBackwardCommand = new Command(p => NavigateBackward(), p => HasBackwardHistoryInternal);
            _navigateForwardCommand = new Command(p => NavigateForward(), p => HasForwardHistoryInternal);
            // Text selection in paginated mode is allowed only when the source supports it.
            _selectAllCommand = new Command(p => SelectAll(), p => _hasPages && (!_paginated || DocumentSource.Features.SupportsTextSelectionInPaginatedMode));
            _deselectAllCommand = new Command(p => ClearSelection(), p => HasSelectionInternal);
            _copyTextCommand = new Command(p => CopySelectionToClipboard(), p => HasSelectionInternal);
            _actualSizeCommand = new Command(p => ZoomMode = FlexViewerZoomMode.ActualSize, p => _hasPages);
            _pageWidthCommand = new Command(p => ZoomMode = FlexViewerZoomMode.PageWidth, p => _hasPages);
            _wholePageCommand = new Command(p => ZoomMode = FlexViewerZoomMode.WholePage, p => _hasPages && _paginated);
            _rotateClockwiseCommand = new Command(p =>
                {
                    // Clockwise order is NoRotation, Rotation90Clockwise, Rotation180,
                    // Rotation90CounterClockwise, then back to NoRotation.
                    switch (_rotateView)
                    {
                        case FlexViewerRotateView.NoRotation:
                            RotateView = FlexViewerRotateView.Rotation90Clockwise;
                            break;
                        case FlexViewerRotateView.Rotation90Clockwise:
                            RotateView = FlexViewerRotateView.Rotation180;
                            break;
                        case FlexViewerRotateView.Rotation90CounterClockwise:
                            RotateView = FlexViewerRotateView.NoRotation;
                            break;
                        case FlexViewerRotateView.Rotation180:
                            RotateView = FlexViewerRotateView.Rotation90CounterClockwise;
                            break;
                    }
                }, p => _hasPages && _paginated);
            _rotateCounterClockwiseCommand = new Command(p =>
                {
                    // This walks the same cycle as the clockwise command, in reverse.
                    switch (_rotateView)
                    {
                        case FlexViewerRotateView.NoRotation:
                            RotateView = FlexViewerRotateView.Rotation90CounterClockwise;
                            break;
                        case FlexViewerRotateView.Rotation90Clockwise:
                            RotateView = FlexViewerRotateView.NoRotation;
                            break;
                        case FlexViewerRotateView.Rotation90CounterClockwise:
                            RotateView = FlexViewerRotateView.Rotation180;
                            break;
                        case FlexViewerRotateView.Rotation180:
                            RotateView = FlexViewerRotateView.Rotation90Clockwise;
                            break;
                    }
                }, p => _hasPages && _paginated);
            // Choosing a number of columns turns facing pages off, so the column count takes
            // effect.
            _onePageViewCommand = new Command(p =>
                {
                    PageColumns = 1;
                    FacingPages = false;
                }, p => _hasPages && _paginated);
            _facingPagesCommand = new Command(p => FacingPages = true, p => _hasPages && _paginated);
            _twoPagesViewCommand = new Command(p =>
                {
                    PageColumns = 2;
                    FacingPages = false;
                }, p => _hasPages && _paginated);
            _fourPagesViewCommand = new Command(p =>
                {
                    PageColumns = 4;
                    FacingPages = false;
                }, p => _hasPages && _paginated);
            _eightPagesViewCommand = new Command(p =>
                {
                    PageColumns = 8;
                    FacingPages = false;
                }, p => _hasPages && _paginated);
            // Row counts apply only to page-by-page layout, not to continuous layout.
            _oneRowViewCommand = new Command(p=> PageRows = 1, p => _hasPages && !_continuous);
            _twoRowsViewCommand = new Command(p => PageRows = 2, p => _hasPages && !_continuous);
            _threeRowsViewCommand = new Command(p => PageRows = 3, p => _hasPages && !_continuous);
        }
        #endregion

        #region ** properties
        #if FLEXVIEWER_PANE_C // a third version of the pane registers it where declared; .2's static constructor registers it (a second registration throws)
        public static readonly DependencyProperty PageRefreshRateProperty = DependencyProperty
            .Register(nameof(PageRefreshRate), typeof(int), typeof(C1FlexViewerPane), new PropertyMetadata(0, OnPageRefreshRateChanged));
        #else
        public static readonly DependencyProperty PageRefreshRateProperty;
        #endif
        public int PageRefreshRate
        {
            get { return (int)GetValue(PageRefreshRateProperty); }
            set { SetValue(PageRefreshRateProperty, value); }
        }
        private static void OnPageRefreshRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).PageRefreshRateInternal = (int)e.NewValue;
        }
        /// <summary>
        /// Values below 1 are stored as 1. For example, 0 or -5 gives 1.
        /// </summary>
        internal int PageRefreshRateInternal
        {
            get { return _pageRefreshRate; }
            set
            {
                _pageRefreshRate = Math.Max(1, value);
                OnPropertyChanged(nameof(PageRefreshRate));
            }
        }

        #if FLEXVIEWER_PANE_C // a third version of the pane registers it where declared; .2's static constructor registers it (a second registration throws)
        public static readonly DependencyProperty UseAsyncRenderingProperty = DependencyProperty
            .Register(nameof(UseAsyncRendering), typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(true, OnUseAsyncRenderingChanged));
        #else
        public static readonly DependencyProperty UseAsyncRenderingProperty;
        #endif
        public bool UseAsyncRendering
        {
            get { return (bool)GetValue(UseAsyncRenderingProperty); }
            set { SetValue(UseAsyncRenderingProperty, value); }
        }
        private static void OnUseAsyncRenderingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).UseAsyncRenderingInternal = (bool)e.NewValue;
        }
        internal bool UseAsyncRenderingInternal
        {
            get { return _asyncRendering; }
            set
            {
                _asyncRendering = value;
                OnPropertyChanged(nameof(UseAsyncRendering));
            }
        }

        #if FLEXVIEWER_PANE_C // a third version of the pane registers it where declared; .2's static constructor registers it (a second registration throws)
        public static readonly DependencyProperty DocumentSourceProperty = DependencyProperty
            .Register(nameof(DocumentSource), typeof(C1.Xaml.Document.BeldaTorSource), typeof(C1FlexViewerPane), new PropertyMetadata(null, OnDocumentSourceChanged));
        #else
        public static readonly DependencyProperty DocumentSourceProperty;
        #endif
        public BeldaTorSource DocumentSource
        {
            get { return (BeldaTorSource)GetValue(DocumentSourceProperty); }
            set { SetValue(DocumentSourceProperty, value); }
        }
        private static void OnDocumentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).DocumentSourceInternal = (C1.Xaml.Document.BeldaTorSource)e.NewValue;
        }
        /// <summary>
        /// Reassigning the same source still reloads it when the source is Dirty. History and
        /// position are reset, and the old source is detached before the field changes, because
        /// DetachDocumentSource works on _docSource.
        /// </summary>
        internal BeldaTorSource DocumentSourceInternal
        {
            get { return _docSource; }
            set
            {
                if (_docSource != value || (value != null && value.Dirty))
                {
                    ClearHistory();
                    ScheduleResetPosition();
                    DetachDocumentSource();
                    _docSource = value;
                    _activeTarget = null;
                    // Before the template is ready, the source is only stored.
                    // PrepareAfterApplyTemplate attaches it later.
                    if (value != null && _initialized && !EnvInfo.IsDesignMode)
                        InitDocumentSource();
                    OnPropertyChanged("DocumentSource");
                }
            }
        }

        #if FLEXVIEWER_PANE_C // a third version of the pane registers it where declared; .2's static constructor registers it (a second registration throws)
        public static readonly DependencyProperty PaginatedProperty = DependencyProperty
            .Register(nameof(Paginated), typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(true, OnPaginatedChanged));
        #else
        public static readonly DependencyProperty PaginatedProperty;
        #endif
        public bool Paginated
        {
            get { return (bool)GetValue(PaginatedProperty); }
            set { SetValue(PaginatedProperty, value); }
        }
        private static void OnPaginatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).SetPaginated((bool)e.NewValue);
        }
        /// <summary>
        /// Keeps the pane's paginated mode and the document source's mode in step. Non-paginated
        /// content cannot be shown page by page, so turning pagination off outside continuous mode
        /// also switches Continuous on.
        /// </summary>
        private void SetPaginated(bool value)
        {
            _paginated = value;
            if (!_continuous)
            {
                if (!value)
                {
                    // Suppresses the position reset that changing Continuous would otherwise
                    // schedule, so the change of mode keeps the current position.
                    _prohibitResetPosition = true;
                    Continuous = true;
                    _prohibitResetPosition = false;
                }
            }
            else
            {
                // In continuous mode with pages already shown, the layout changes under the
                // reader, so the position is reset on the next update.
                if (_hasPages)
                    _resetPosition = true;
            }
            // An internal change only mirrors the source's state into the property. Returning here
            // keeps that value from being pushed back to the source.
            if (_paginatedInternalChange)
                return;
            // With no template, no source or in design mode the request cannot be applied yet.
            // _paginatedSet records it, and InitDocumentSource applies it later.
            if (!_initialized || _docSource == null || EnvInfo.IsDesignMode)
            {
                _paginatedSet = true;
                return;
            }
            _paginatedSet = false;
            if (_docSource.Paginated != _paginated)
            {
                // A mode the source does not support is refused. The property reverts to the
                // source's current mode without pushing it back.
                if ((_paginated && !_docSource.Features.SupportsPaginated) ||
                    (!_paginated && !_docSource.Features.SupportsNonPaginated))
                {
                    PaginatedInternal = _docSource.Paginated;
                    return;
                }
                // An idle source is switched and regenerated at once. A busy one has its operation
                // cancelled, and the request stays pending in _paginatedSet.
                if (!_docSource.IsBusy)
                {
                    _docSource.Paginated = _paginated;
                    HandlePaginatedChanged();
                    DoGenerate();
                }
                else
                {
                    _paginatedSet = true;
                    CancelLongOperation();
                    if (_docSource.IsAsyncOperationActive())
                        _docSource.CancelAsync();
                }
            }
        }
        /// <summary>
        /// Sets Paginated without sending the value to the document source. The previous flag is
        /// restored rather than cleared, so nested calls stay correct.
        /// </summary>
        internal bool PaginatedInternal
        {
            get { return _paginated; }
            set
            {
                bool oldFlag = _paginatedInternalChange;
                _paginatedInternalChange = true;
                Paginated = value;
                _paginatedInternalChange = oldFlag;
            }
        }

        #if FLEXVIEWER_PANE_C // a third version of the pane registers it where declared; .2's static constructor registers it (a second registration throws)
        public static readonly DependencyProperty HasParametersProperty = DependencyProperty
            .Register(nameof(HasParameters), typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(false, OnHasParametersChanged));
        #else
        public static readonly DependencyProperty HasParametersProperty;
        #endif
        public bool HasParameters
        {
            get { return (bool)GetValue(HasParametersProperty); }
            internal set { SetValue(HasParametersProperty, value); }
        }
        private static void OnHasParametersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged("HasParameters");
        }

        #if FLEXVIEWER_PANE_C // a third version of the pane registers it where declared; .2's static constructor registers it (a second registration throws)
        public static readonly DependencyProperty HasPagesProperty = DependencyProperty
            .Register(nameof(HasPages), typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(false, OnHasPagesChanged));
        #else
        public static readonly DependencyProperty HasPagesProperty;
        #endif
        public bool HasPages
        {
            get { return (bool)GetValue(HasPagesProperty); }
            internal set { SetValue(HasPagesProperty, value); }
        }
        private static void OnHasPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged("HasPages");
        }
        internal bool HasPagesInternal
        {
            get { return _hasPages; }
        }

        #if FLEXVIEWER_PANE_C // a third version of the pane registers it where declared; .2's static constructor registers it (a second registration throws)
        public static readonly DependencyProperty HasWidePagesProperty = DependencyProperty
            .Register(nameof(HasWidePages), typeof(bool), typeof(C1FlexViewerPane), new PropertyMetadata(false, OnHasWidePagesChanged));
        #else
        public static readonly DependencyProperty HasWidePagesProperty;
        #endif
        public bool HasWidePages
        {
            get { return (bool)GetValue(HasWidePagesProperty); }
            internal set { SetValue(HasWidePagesProperty, value); }
        }
        private static void OnHasWidePagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1FlexViewerPane)d).OnPropertyChanged("HasWidePages");
        }
        internal bool HasWidePagesInternal
        {
            get { return _hasWidePages; }
            set { _hasWidePages = value; HasWidePages = value; }
        }

        internal bool Generating
        {
            get { return _generating; }
        }

        internal bool LoadingPageSizeUpdated
        {
            get { return _loadingPageSizeUpdated; }
            set { _loadingPageSizeUpdated = value; }
        }

        internal ObservableCollection<C1PageHolder> PageHolders
        {
            get { return _pageHolders; }
        }

        internal bool ParametersValidated
        {
            get { return _paramsValidated; }
            set { _paramsValidated = value; }
        }
        #endregion

        #region ** document source
        /// <summary>
        /// Unhooks the current source. The spin loop blocks the calling thread until the source's
        /// async operation has stopped, so no work from it runs after its handlers are removed.
        /// </summary>
        internal void DetachDocumentSource()
        {
            if (_docSourceAttached)
            {
                if (_docSource.IsBusy)
                {
                    CancelLongOperation();
                    if (_docSource.IsAsyncOperationActive())
                    {
                        _docSource.CancelAsync();
                        while (_docSource.IsAsyncOperationActive())
                            Task.Yield();
                    }
                }
                BusyInternal = false;
                _generating = false;
                DoneSearchManager();
                // Changes the id on every detach, so anything tagged with the old id can be told
                // apart from work for the next source.
                Interlocked.Increment(ref _docSourceID);
                _docSource.PageCountChanged -= DocSource_PageCountChanged;
                _docSource.PagesLoaded -= DocSource_PagesLoaded;
                _docSource.BusyStateChanged -= DocSource_BusyStateChanged;
                _docSource.LongOperation -= DocSource_LongOperation;
                _docSource.GenerateCompleted -= DocSource_GenerateCompleted;
                _docSource.ExecuteActionCompleted -= DocSource_ExecuteActionCompleted;
                _docSource.ExportCompleted -= DocSource_ExportCompleted;
                HasParameters = false;
                _docSourceAttached = false;
                // Pages are cleared last, after the events are unhooked, so no handler can add
                // pages from the old source.
                ClearPages();
            }
        }

        /// <summary>
        /// Hooks the source and reconciles its paginated mode with the pane's. Does nothing if a
        /// source is already attached. Needs _host, so it only runs after PrepareAfterApplyTemplate
        /// has set _initialized.
        /// </summary>
        internal void InitDocumentSource()
        {
            if (!_docSourceAttached)
            {
                _paramsPrepared = false;
                _paramsValidated = false;
                // The holder collection is created once and shared with the host. Later sources
                // reuse it.
                if (_pageHolders == null)
                {
                    _pageHolders = new ObservableCollection<C1PageHolder>();
                    _host.PageHolders = _pageHolders;
                }
                _docSource.PageCountChanged += DocSource_PageCountChanged;
                _docSource.PagesLoaded += DocSource_PagesLoaded;
                _docSource.BusyStateChanged += DocSource_BusyStateChanged;
                _docSource.LongOperation += DocSource_LongOperation;
                _docSource.GenerateCompleted += DocSource_GenerateCompleted;
                _docSource.ExecuteActionCompleted += DocSource_ExecuteActionCompleted;
                _docSource.ExportCompleted += DocSource_ExportCompleted;
                InitSearchManager();
                _docSourceAttached = true;
                // When the modes already match, any pending request is dropped. Otherwise, with no
                // pending request, the pane takes the source's mode.
                if (_docSource.Paginated == _paginated)
                {
                    _paginatedSet = false;
                    PaginatedInternal = _paginated;
                }
                else if (!_paginatedSet)
                {
                    PaginatedInternal = _docSource.Paginated;
                    HandlePaginatedChanged();
                }
                // The source is already generating, so the pane shows the pages produced so far
                // instead of starting a new run.
                if (_docSource.IsBusy)
                {
                    _generating = true;
                    if (!_busySetting)
                        BusyInternal = true;
                    // A pending request cannot be applied while the source is busy unless the
                    // source supports the requested mode. In that case the pane falls back to the
                    // source's mode.
                    if (!_paginatedSet ||
                        (_paginated && !_docSource.Features.SupportsPaginated) || (!_paginated && !_docSource.Features.SupportsNonPaginated))
                    {
                        _paginatedSet = false;
                        PaginatedInternal = _docSource.Paginated;
                        if (_docSource.PageCount > 0)
                            FillPages();
                    }
                }
                else
                {
                    // Applies a paginated change requested before the source was attached, unless
                    // the source does not support that mode.
                    if (_paginatedSet)
                    {
                        _paginatedSet = false;
                        if ((_paginated && !_docSource.Features.SupportsPaginated) ||
                            (!_paginated && !_docSource.Features.SupportsNonPaginated))
                        {
                            PaginatedInternal = _docSource.Paginated;
                        }
                        else
                        {
                            HandlePaginatedChanged();
                            _docSource.Paginated = _paginated;
                        }
                    }
                    PrepareParameters();
                    // Generation waits until the parameters are valid. A source with no pages or a
                    // dirty one is regenerated. Otherwise its existing pages are shown.
                    if (_paramsValidated)
                    {
                        if (_docSource.PageCount == 0 || _docSource.Dirty)
                            DoGenerate();
                        else
                            FillPages();
                    }
                }
            }
        }
        #endregion
    }
}
