using C1.Xaml;
using C1.Xaml.Document;
using C1.Xaml.ImportServices;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Windows.Data.Pdf;
using Windows.Graphics.Printing;
using Windows.Graphics.Printing.OptionDetails;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.SsrsViewer
{
    public partial class C1SsrsViewer : Control, IC1HighlightingManager
    {
        /// <summary>
        /// If parameter pane hidden, create panel and show it.
        /// </summary>
        public void ShowParams()
        {
            // If the show animation is already running, the call is ignored. The panel is not
            // re-measured and the storyboard does not restart mid-slide.
            if (_showParamStoryboard.GetCurrentState() == ClockState.Active)
            {
                //already showing
                return;
            }
            // The panel is made visible and laid out before it is measured. While it is collapsed,
            // ActualWidth would be 0, and the animation targets would then be 0.
            _parametersControl.Height = _root.ActualHeight;
            _parametersControl.Visibility = Visibility.Visible;
            _parametersControl.UpdateLayout();
            double width = _parametersControl.ActualWidth;
            // The panel starts fully off-screen to the left at its own width, so the slide-in
            // begins from hidden.
            Canvas.SetLeft(_parametersControl, -width);
            // A running hide animation is stopped first, so the two storyboards never drive the
            // same properties at once.
            if (_hideParamStoryboard.GetCurrentState() == ClockState.Active)
            {
                _hideParamStoryboard.Stop();
            }

            foreach (var t in _showParamStoryboard.Children)
            {
                var da = t as DoubleAnimation;
                if (da != null)
                {
                    var targetName = da.GetValue(Storyboard.TargetNameProperty);
                    // The canvas animation slides in by the panel width, and every other animation
                    // returns to 0. For a panel 320 wide, the canvas goes to 320 and the panel
                    // goes to 0.
                    if (ParamCanvasElementName.Equals(targetName))
                    {
                        da.To = width;
                    }
                    else
                    {
                        da.To = 0;
                    }
                }
            }
            _showParamStoryboard.Begin();
            IsParamsVisible = true;
        }

        /// <summary>
        /// If parameter panel shown, hide it.
        /// </summary>
        public void HideParams()
        {
            // A repeated hide while the hide animation is running is ignored.
            if (_hideParamStoryboard.GetCurrentState() == ClockState.Active)
            {
                //already hiding
                return;
            }
            // A running show animation is stopped, so the hide starts from the current position
            // without the two competing.
            if (_showParamStoryboard.GetCurrentState() == ClockState.Active)
            {
                _showParamStoryboard.Stop();
            }

            foreach (var t in _hideParamStoryboard.Children)
            {
                var da = t as DoubleAnimation;
                if (da != null)
                {
                    var targetName = da.GetValue(Storyboard.TargetNameProperty);
                    // This mirrors ShowParams. The canvas returns to 0, and other targets move to
                    // minus the panel width, which puts them off-screen.
                    if (ParamCanvasElementName.Equals(targetName))
                    {
                        da.To = 0;
                    }
                    else
                    {
                        da.To = -_parametersControl.ActualWidth;
                    }
                }
            }
            _hideParamStoryboard.Begin();
            IsParamsVisible = false;
            // The options tool is refreshed after IsParamsVisible is cleared, so it reflects the
            // hidden state.
            _optionsTool.Update();
        }

        /// <summary>
        /// Gets or sets a value indicating whether report is presented in a RDL or PDF format.
        /// </summary>
        public bool Paginated
        {
            get { return (bool)GetValue(PaginatedProperty); }
            set { SetValue(PaginatedProperty, value); }
        }

        private static void OnPaginatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1SsrsViewer)d).OnPaginatedChanged();
        }

        async void OnPaginatedChanged()
        {
            await SetPaginated(Paginated);
        }

#if SSRS_VIEWER_A // the first version's SetPaginated (waits on a pending load); .7's is built
        /// <summary>
        /// Serializes layout switches. While one load is running, later calls only record the
        /// latest requested value in _pendingPaginated and wait on _pendingPaginatedCall. When the
        /// running load ends, the last requested value is applied once, so rapid toggles never
        /// start overlapping loads.
        /// </summary>
        internal async Task SetPaginated(bool paginated)
        {
            if (_ssrsSource == null)
            {
                return;
            }

            //if busy loading a report, store call and wait
            if (_pendingPaginatedCall != null)
            {
                // Only the most recent request matters. Toggling true, false, true while busy
                // leaves _pendingPaginated at true.
                if (paginated != _pendingPaginated)
                {
                    //if new call is different from last call, store it as pending
                    _pendingPaginated = paginated;
                }
                //if had a pending call but is not different don't do it again - just await
                await _pendingPaginatedCall;
                //if pending call is different from the one we awaited, finish with that value
                if (paginated != _pendingPaginated)
                {
                    // The value changed while this caller waited, so it re-enters with the newer
                    // value. If a load is still running, that call waits again instead of starting
                    // a second load.
                    await SetPaginated(_pendingPaginated);
                }
                return;
            }
            if (paginated)
            {
                // Pages of the previous PDF print document are disposed before a paginated reload,
                // so stale pages are not kept alive during the reload.
                ClearPdfDocument();
            }

            IsLoading = true;
            // This is recorded before the load starts, so calls that arrive meanwhile can compare
            // against it and overwrite it.
            _pendingPaginated = paginated;
            var tcs = new TaskCompletionSource<bool>();
            // The field is published before the await. Reentrant calls made during LoadReport see
            // a non-null task and queue instead of loading.
            _pendingPaginatedCall = tcs.Task;
            await LoadReport(tcs);

            // The field is cleared only after the load finishes. From then on, a new call starts
            // its own load instead of waiting.
            _pendingPaginatedCall = null;
            IsLoading = false;

            // if report format changed while loading, apply change
            if (_pendingPaginated != paginated)
            {
                await SetPaginated(_pendingPaginated);
            }
        }
#endif

        /// <summary>
        /// Gets or sets a value indicating whether thumbnails are shown as main content.
        /// </summary>
        public bool IsThumbnailsVisible
        {
            get { return (bool)GetValue(IsThumbnailsVisibleProperty); }
            set { SetValue(IsThumbnailsVisibleProperty, value); }
        }

        private static void OnIsThumbnailsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1SsrsViewer)d).OnIsThumbnailsVisibleChanged();
        }

#if SSRS_VIEWER_A // the first version's thumbnails switch; the built viewer's is .7's OnThumbnailsVisibleChanged (Written)
        async void OnIsThumbnailsVisibleChanged()
        {
            if (IsThumbnailsVisible)
            {
                await ShowThumnails();
            }
            else
            {
                HideThumbnails();
            }
        }
#endif

#if SSRS_VIEWER_A // the first version's ShowThumnails; .7's is built
        /// <summary>
        /// This does nothing when the thumbnails flag is already set. That stops the
        /// IsThumbnailsVisible assignment below from re-entering through the change callback.
        /// </summary>
        internal async Task ShowThumnails()
        {
            if (GetFlags(FLAG_ThumbnailsView))
            {
                return;
            }
            // The flag is set before IsThumbnailsVisible. The property change raises
            // OnIsThumbnailsVisibleChanged again, and that call then returns at the flag check.
            SetFlags(FLAG_ThumbnailsView);
            IsThumbnailsVisible = true;

            UpdateOptionsVisibility();
            UpdateNavigationButtons();

            _pdfContainer.Visibility = Visibility.Collapsed;
            _thumbnailsContainer.Visibility = Visibility.Visible;

            // Thumbnails are added only after the thumbnail container is visible.
            await _renderer.AddPagesToThumbnails();
        }

#endif
        /// <summary>
        /// pageIndex is -1 to use the page selected in the page container. Otherwise it is clamped
        /// to the range 0 to Count-1. With 5 pages, 7 becomes 4 and -1 without a selection becomes
        /// 0.
        /// </summary>
        internal void HideThumbnails(int pageIndex = -1)
        {
            if (!GetFlags(FLAG_ThumbnailsView))
            {
                return;
            }
            PageModel p = null;
            // The page container's selection is used only when no explicit index was given.
            if (pageIndex < 0 && _pdfContainer != null)
            {
                p = _pdfContainer.SelectedItem as PageModel;
            }

            int pc = _renderer.Pages.Count;
            if (p == null && pc > 0)
            {
                //if selected item not set, force it to page in view or first page
                if (pageIndex < 0)
                {
                    pageIndex = 0;
                }
                else if (pageIndex >= pc)
                {
                    pageIndex = pc - 1;
                }
                p = _renderer.Pages[pageIndex];
            }
            HideThumbnails(p);
        }

        private void HideThumbnails(PageModel p)
        {
            // SetFlags returns false when the flag was already cleared. That blocks re-entry from
            // the IsThumbnailsVisible change raised just below.
            if (!SetFlags(FLAG_ThumbnailsView, false))
            {
                return;
            }
            IsThumbnailsVisible = false;

            if (p != null)
            {
                UpdatePageNumber(p.Index);
            }
            UpdateOptionsVisibility();
            UpdateNavigationButtons();

            _thumbnailsContainer.Visibility = Visibility.Collapsed;
            _pdfContainer.Visibility = Visibility.Visible;

            if (p != null)
            {
                _thumbnailsContainer.SelectedItem = p;
                // Touch animations are turned off only for the jump to the selected page, so
                // leaving thumbnails does not animate through the intermediate pages. They are
                // then turned back on for normal navigation.
                _pdfContainer.UseTouchAnimationsForAllNavigation = false;
                _pdfContainer.SelectedIndex = p.Index;
                _pdfContainer.UseTouchAnimationsForAllNavigation = true;

                // The container is null when the page item is not realized yet. In that case,
                // restoring the zoom is skipped.
                var container = _pdfContainer.ContainerFromItem(p);
                if (container != null)
                {
                    // The default zoom is applied to the ScrollViewer, and the page model is
                    // updated to match, so the zoom indicator and the view agree.
                    float zoom = GetDefaultZoomFactor(p);
                    var sv = VTreeHelper.GetChildOfType(container, typeof(ScrollViewer)) as ScrollViewer;
                    if (sv != null)
                    {
                        RestoreDefaultView(sv, zoom);
                        p.UpdateZoomFactor(zoom);
                    }
                }
            }
        }

        #region print

#if SSRS_VIEWER_C // the third version's print task (its command stream and paginator); .8's CreatePrintTask is built
        /// <summary>
        /// Creates a <see cref="PrintTask"/> for this control.
        /// </summary>
        /// <remarks>
        /// Create a task to contain the desired contents.
        /// No other tasks should generally be created when calling this method.
        /// </remarks>
        /// <param name="args">Args for this print request.</param>
        /// <returns>A print task to pass to other functions.</returns>
        public async Task<PrintTask> CreatePrintTaskAsync(PrintTaskRequestedEventArgs args)
        {
            // Paginated is captured at the time the task is created. The source callback runs
            // later and must use the mode the task was created for.
            var paginated = Paginated;
            var task = args.Request.CreatePrintTask("C1 SSRS Viewer", e =>
            {
                if (paginated)
                {
                    // In paginated mode, the print document comes from the command stream,
                    // whatever the state of the PDF.
                    e.SetSource(_print.GetCommandStream());

                    return;
                }

                // The PDF print document is not ready yet. A deferral is taken and stored so the
                // source can be supplied once the document exists.
                if (_pdfPrintDoc == null)
                {
                    _sourceDeferral = e.GetDeferral();
                    return;
                }

                e.SetSource(_paginator);
            });
            if (task == null)
            {
                return null;
            }

            // Option-change handling is attached only in paginated mode. Only then does the
            // command stream source depend on the printer options.
            if (paginated)
            {
                var opt = PrintTaskOptionDetails.GetFromPrintTaskOptions(task.Options);
                opt.OptionChanged += optionDetails_OptionChanged;
            }

            return task;
        }
#endif

        internal PdfDocument PdfPrintDoc
        {
            get
            {
                return _pdfPrintDoc;
            }
            set
            {
                _pdfPrintDoc = value;
            }
        }

        private void ClearPdfDocument()
        {
            if (_pdfPrintDoc == null)
            {
                return;
            }

            // Each page from GetPage is disposed before the document reference is dropped. The
            // loop bound is read once into i.
            for (uint i = _pdfPrintDoc.PageCount, j = 0; j < i ; j++)
            {
                _pdfPrintDoc.GetPage(j).Dispose();
            }
            _pdfPrintDoc = null;
        }

#if SSRS_VIEWER_C // the third version's paginated view (an importer's PDF, page models over its bytes); the built viewer's is .8's GenerateAndLoadPdfPrintDoc (Written)
        /// <summary>
        /// Returns false when the report source is not an IRpt, when no PDF can be produced, or
        /// when the importer is not loaded. The view is reset only after a PDF was produced.
        /// </summary>
        private async Task<bool> GeneratePaginatedView()
        {
            var reportImporter = ReportSource as IRpt;
            if (reportImporter == null)
            {
                return false;
            }
            // The PDF is generated first. If that fails, the current view is left untouched.
            var result = await GeneratePdfPrintDoc();
            if (result == null) return false;


            // The previous PDF print document is disposed, and the print button is hidden until
            // the new document is installed below.
            ClearPdfDocument();
            _printBtn.Visibility = Visibility.Collapsed;
            if (result == null || !reportImporter.IsLoaded)
            {
                return false;
            }
            _renderer?.Reset();
            _print.ResetState();

            DocumentView = null;
            DocumentSource = null;
            _findInfoElement.Visibility = Visibility.Collapsed;
            _sourceDeferral = null;
            IsThumbnailsVisible = false;
            if (_cp != null)
            {
                _cp.ItemsSource = null;
                _cp = null;
            }
            if (_imageElement != null)
            {
                _imageElement.Source = null;
            }
            if (_thumbnailsContainer != null)
            {
                _thumbnailsContainer.ItemsSource = null;
            }
            if (_pdfContainer != null)
            {
                _pdfContainer.ItemsSource = null;
            }

            // The importer's current page is read before the reset state is rebuilt, so the user's
            // position survives the switch.
            int page = reportImporter.CurrentPage;
            SetFlags(FLAG_PaginatedView);
            _pdfPrintDoc = result;
            _printBtn.Visibility = Visibility.Visible;
            PageCount = (int)result.PageCount;
            // The last page is loaded and then the saved page is loaded again. This leaves the
            // importer positioned on the saved page.
            reportImporter.LoadPage(PageCount);
            reportImporter.LoadPage(page);
            PageModel item = null;
            if (PageCount > 0)
            {
                // Only the first page model gets the PDF bytes provider. Pages 2 to N reference
                // the first item as their parent and receive null for the text and the provider.
                item = new PageModel(null, 1, 1, PageCount, string.Empty, GetPdfBytes);
                _renderer.Pages.Add(item);

                for (int i = 2 ; i <= PageCount ; i++)
                {
                    _renderer.Pages.Add(new PageModel(item, i, 1, PageCount, null, null));
                }
            }
            // The saved page is clamped into 1 to PageCount. A page past the end becomes the last
            // page, and 0 becomes 1 when any pages exist.
            if (page > PageCount)
            {
                page = PageCount;
            }
            CurrentPage = page;
            if (CurrentPage < 1 && PageCount >= 1)
            {
                CurrentPage = 1;
            }
            UpdateOptionsVisibility();

            UpdateCurrentPageInternal();

            ReportModified = false;

            // The info label is rewritten only when it matches _timeRegex, so a label without a
            // timestamp is left alone.
            Match m = _timeRegex.Match(_infoLabel.Text);
            if (m.Success)
            {
                try
                {
                    // The culture comes from the first of these that exists: this header, a
                    // descendant page header, the previously stored culture, or the current
                    // culture. The first culture chosen is kept in _prefCulture for later calls.
                    CultureInfo ci;
                    if (Header != null)
                    {
                        ci = Header.Culture;
                    }
                    else
                    {
                        var pd = new PageDescendants(this);
                        if (pd.Header != null)
                        {
                            ci = pd.Header.Culture;
                        }
                        else if (_prefCulture != null)
                        {
                            ci = _prefCulture;
                        }
                        else
                        {
                            ci = CultureInfo.CurrentCulture;
                        }
                    }
                    if (_prefCulture == null)
                    {
                        _prefCulture = ci;
                    }
                    _infoLabel.Text = string.Format(ci, C1Localizer.GetString("Info_Processed"), DateTime.Now);
                }
                catch { }
            }

            return true;

        }
#endif

#if SSRS_VIEWER_C // the third version's PDF (its importer's bytes); .8's GeneratePdfPrintDoc is built
        /// <summary>
        /// Returns null when the source is not an IRpt or when no bytes can be obtained. Otherwise
        /// the PDF bytes are loaded from memory as a PdfDocument.
        /// </summary>
        internal async Task<PdfDocument> GeneratePdfPrintDoc()
        {
            var imp = ReportSource as IRpt;
            if (imp == null)
            {
                return null;
            }
            // The importer's bytes are tried first, then GetPdfBytes, which can fetch them from
            // the server, and then the importer again, since the fetch may have filled it.
            byte[] bytes = await imp.GetPdfBytes();
            if (bytes == null)
            {
                bytes = await GetPdfBytes();
                if (bytes == null)
                {
                    bytes = await imp.GetPdfBytes();
                    if (bytes == null)
                    {
                        return null;
                    }
                }
            }
            if (bytes != null)
            {
                using (var ms = new MemoryStream(bytes))
                {
                    var ras = ms.AsRandomAccessStream();
                    return await PdfDocument.LoadFromStreamAsync(ras);
                }
            }
            return null;
        }
#endif

#if SSRS_VIEWER_C // the third version's PDF bytes (a multipart decoder, the server version); .8's GetPdfBytes is built
        /// <summary>
        /// The importer's cached bytes are returned when they exist. Otherwise the report is
        /// requested as PDF from the server in one of two ways, depending on ReportServerVersion.
        /// </summary>
        private async Task<byte[]> GetPdfBytes()
        {
            byte[] bytes;
            var pi = ReportSource as IRpt;
            if (pi != null)
            {
                bytes = await pi.GetPdfBytes();
                if (bytes != null)
                {
                    return bytes;
                }
            }
            var decoder = new MultipartDecoderPDF();
            int pageNumber = 0;
            string format = "PDF";
            string reportPath = ReportPath;
            string dvp = DocumentMapId;
            ReportServerVersion rrsv = ReportServerVersion;
            // For this server version the PDF is fetched directly with format, page and zoom
            // arguments. The current parameter list is preferred, with the stored _paramList as
            // the fallback.
            if (rrsv == ReportServerVersion.SSRS2014_2016_Native)
            {
                var prms = GetParamList();
                bytes = await decoder.GetPDFBytes(ReportServer, null, new Dictionary<string, string>
                {
                   { "rs:Format",format},
                   { "PageNumber",pageNumber.ToString()},
                   { "rs:Zoom","100"}
            }, null, reportPath, prms ?? _paramList);
                return bytes;
            }
            // The render URL carries the report path. Document map options are added only when a
            // map id is set, and report parameters are appended after that.
            string silverlightTestingUri = $"{ReportServer}/Pages/ReportViewer.aspx?{reportPath}&rs:Command=Render";
            if (!string.IsNullOrEmpty(dvp))
            {
                silverlightTestingUri += "&rc:DocMap=true";
                silverlightTestingUri += "&rc:DocMapID=" + dvp;
            }
            var prms2 = GetParamList();
            if (prms2 == null)
            {
                prms2 = _paramList;
            }
            if (prms2 != null)
            {
                AppendReportParams(ref silverlightTestingUri, prms2);
            }
            try
            {
                decoder.DocumentResultUpdated = ExportedToPDFReceived;
                decoder.ExportToPdf = true;
                decoder.Paginated = false;//only used to control getting richedittemplate and setting DocumentView
                // pageNumber is 0 here, so the last argument is always false.
                await decoder.GetReportDocumentRDL(this, silverlightTestingUri, reportPath, format, pageNumber,
                    DocResultState.None, pageNumber > 0 ? Paginated : false);
                return decoder.PdfDocument;
            }
            catch (Exception ex)
            {
                // Errors are logged and null is returned, so callers fall back or give up without
                // an exception.
                Bus.LogPanel?.LogException(ex);
            }
            return null;
        }
#endif

        internal bool PrintAllPages
        {
            get
            {
                return _printAllPages;
            }
        }

        internal CustomPageRange PageRange
        {
            get
            {
                return _customPageRange;
            }
        }
        #endregion

        #region search/select text

        IList<C1FragmentHighlight> IC1HighlightingManager.GetFragmentHighlight(RenderTextFragment fragment)
        {
            // Returns null when there is neither a selection nor any search hit. A fragment
            // without highlights then allocates nothing.
            if (_selectedRange == null && (_textSearchManager == null || !_textSearchManager.HasFoundPositions()))
            {
                return null;
            }

            List<C1FragmentHighlight> lh = new List<C1FragmentHighlight>();

            if (_textSearchManager != null)
            {
                // Search hits are added before the selection highlight, so the selection comes
                // later in the list.
                _textSearchManager.GetFragmentHighligh(lh, fragment, _findMatchHighlight, _activeFindMatchHighlight);
            }

            if (_selectedRange != null)
            {
                C1TextBlockRange selectedFragment = _selectedRange.GetFragmentRange(fragment);
                if (selectedFragment != null)
                {
                    lh.Add(new C1FragmentHighlight(selectedFragment, _selectionHighlight));
                }
            }

            return lh;
        }


        /// <summary>
        /// Gets selected text of the document.
        /// </summary>
        /// <returns>String with the selected text.</returns>
        public string GetSelectedText()
        {
            // Returns an empty string, not null, when no report is loaded or nothing is selected.
            if (_ssrsSource == null || _selectedRange == null)
            {
                return string.Empty;
            }
                
            return _selectedRange.GetText();
        }

        /// <summary>
        /// Get or set the selected range.
        /// </summary>
        internal BeldaTorRange SelectedRange
        {
            get
            {
                return _selectedRange;
            }
            set
            {
                _selectedRange = value;
            }
        }

        /// <summary>
        /// Gets the text search manager.
        /// </summary>
        /// <returns>The text search manager.</returns>
        internal C1TextSearchManager TextSearchManager
        {
            get
            {
                return _textSearchManager;
            }
        }

        internal void InvalidateDocPage()
        {
            if (_renderer != null)
            {
                _renderer.DocPage.InvalidateImageSource();
            }
        }
        #endregion

        /// <summary>
        /// Registers the dependency properties and class-level command bindings. Navigation
        /// commands have a CanExecute check, and the other commands always run through OnCommand.
        /// </summary>
        static C1SsrsViewer()
        {
#if SSRS_VIEWER_A // the properties C1SsrsViewer.cs registers with their initializers (a second registration of a name throws)
            FullPathProperty = DependencyProperty.Register(
                nameof(FullPath),
                typeof(string), typeof(C1SsrsViewer),
                new PropertyMetadata(string.Empty));

            ReportServerProperty = DependencyProperty.Register(
                nameof(ReportServer),
                typeof(string), typeof(C1SsrsViewer),
                new PropertyMetadata(string.Empty));

            ReportPathProperty = DependencyProperty.Register(
                nameof(ReportPath),
                typeof(string), typeof(C1SsrsViewer),
                new PropertyMetadata(string.Empty));

            ReportTitleProperty = DependencyProperty.Register(
                nameof(ReportTitle),
                typeof(string), typeof(C1SsrsViewer),
                new PropertyMetadata(string.Empty, OnReportTitleChanged));

            ShowNavigationButtonsProperty = DependencyProperty.Register(
                nameof(ShowNavigationButtons),
                typeof(ShowNavigationButtons), typeof(C1SsrsViewer),
                new PropertyMetadata(SsrsViewer.ShowNavigationButtons.Default, OnShowNavigationButtonsChanged));

            ShowOptionsProperty = DependencyProperty.Register(
                nameof(ShowOptions),
                typeof(bool), typeof(C1SsrsViewer),
                new PropertyMetadata(true, OnShowOptionsChanged));

            IsPrintingEnabledProperty = DependencyProperty.Register(
                nameof(IsPrintingEnabled),
                typeof(bool), typeof(C1SsrsViewer),
                new PropertyMetadata(true, OnIsPrintingEnabledChanged));

            IsSavingEnabledProperty = DependencyProperty.Register(
                nameof(IsSavingEnabled),
                typeof(bool), typeof(C1SsrsViewer),
                new PropertyMetadata(true));

            PageCountProperty = DependencyProperty.Register(
                nameof(PageCount),
                typeof(int), typeof(C1SsrsViewer),
                new PropertyMetadata(0));

            CurrentPageProperty = DependencyProperty.Register(
                nameof(CurrentPage),
                typeof(int), typeof(C1SsrsViewer),
                new PropertyMetadata(0));

            AccentBrushProperty = DependencyProperty.Register(
                nameof(AccentBrush),
                typeof(Brush), typeof(C1SsrsViewer),
                new PropertyMetadata(null));

            ParametersBackgroundProperty = DependencyProperty.Register(
                nameof(ParametersBackground),
                typeof(Brush), typeof(C1SsrsViewer),
                new PropertyMetadata(null));

            SettingsFlyoutHeaderForegroundProperty = DependencyProperty.Register(
                nameof(SettingsFlyoutHeaderForeground),
                typeof(Brush), typeof(C1SsrsViewer),
                new PropertyMetadata(null, OnSettingsFlyoutHeaderForegroundChanged));

            SettingsFlyoutHeaderBackgroundProperty = DependencyProperty.Register(
                nameof(SettingsFlyoutHeaderBackground),
                typeof(Brush), typeof(C1SsrsViewer),
                new PropertyMetadata(null, OnSettingsFlyoutHeaderBackgroundChanged));

            SettingsFlyoutForegroundProperty = DependencyProperty.Register(
                nameof(SettingsFlyoutForeground),
                typeof(Brush), typeof(C1SsrsViewer),
                new PropertyMetadata(null, OnSettingsFlyoutForegroundChanged));

            SettingsFlyoutBackgroundProperty = DependencyProperty.Register(
                nameof(SettingsFlyoutBackground),
                typeof(Brush), typeof(C1SsrsViewer),
                new PropertyMetadata(null, OnSettingsFlyoutBackgroundChanged));

            PageTemplateProperty = DependencyProperty.Register(
                nameof(PageTemplate),
                typeof(DataTemplate), typeof(C1SsrsViewer),
                new PropertyMetadata(null));

            ThumbnailTemplateProperty = DependencyProperty.Register(
                nameof(ThumbnailTemplate),
                typeof(DataTemplate), typeof(C1SsrsViewer),
                new PropertyMetadata(null));

            IsLoadingProperty = DependencyProperty.Register(
                nameof(IsLoading),
                typeof(bool), typeof(C1SsrsViewer),
                new PropertyMetadata(false, OnIsLoadingChanged));

            ReportToolTipProperty = DependencyProperty.Register(
                nameof(ReportToolTip),
                typeof(string), typeof(C1SsrsViewer),
                new PropertyMetadata(string.Empty));

            ZoomTextProperty = DependencyProperty.Register(
                nameof(ZoomText),
                typeof(string), typeof(C1SsrsViewer),
                new PropertyMetadata("100%"));
#endif

            PaginatedProperty = DependencyProperty.Register(
                nameof(Paginated),
                typeof(bool), typeof(C1SsrsViewer),
                new PropertyMetadata(false, OnPaginatedChanged));

            IsThumbnailsVisibleProperty = DependencyProperty.Register(
                nameof(IsThumbnailsVisible),
                typeof(bool), typeof(C1SsrsViewer),
                new PropertyMetadata(false, OnIsThumbnailsVisibleChanged));

            FirstPageCommand = new CalviNix(
                "FirstPage",
                typeof(C1SsrsViewer));

            NextPageCommand = new CalviNix(
                "NextPage",
                typeof(C1SsrsViewer));

            PreviousPageCommand = new CalviNix(
                "PreviousPage",
                typeof(C1SsrsViewer));

            LastPageCommand = new CalviNix(
                "LastPage",
                typeof(C1SsrsViewer));

            RefreshCommand = new CalviNix(
                "Refresh",
                typeof(C1SsrsViewer));

            PrintCommand = new CalviNix(
                "Print",
                typeof(C1SsrsViewer));

            SaveAsCommand = new CalviNix(
                "SaveAs",
                typeof(C1SsrsViewer));

            ZoomInCommand = new CalviNix(
                "ZoomIn",
                typeof(C1SsrsViewer));

            ZoomOutCommand = new CalviNix(
                "ZoomOut",
                typeof(C1SsrsViewer));

#if SSRS_VIEWER_C // the third version's navigation handler (its report source's pages); the built viewer's is .8's OnPreviousNextPageCommand
            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.LastPageCommand,
                    OnNavigationCommand,
                    OnCanExecuteNavigationCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.NextPageCommand,
                    OnNavigationCommand,
                    OnCanExecuteNavigationCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.PreviousPageCommand,
                    OnNavigationCommand,
                    OnCanExecuteNavigationCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.FirstPageCommand,
                    OnNavigationCommand,
                    OnCanExecuteNavigationCommand));
#else
            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.LastPageCommand,
                    OnPreviousNextPageCommand,
                    OnCanExecuteNavigationCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.NextPageCommand,
                    OnPreviousNextPageCommand,
                    OnCanExecuteNavigationCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.PreviousPageCommand,
                    OnPreviousNextPageCommand,
                    OnCanExecuteNavigationCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.FirstPageCommand,
                    OnPreviousNextPageCommand,
                    OnCanExecuteNavigationCommand));
#endif

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.RefreshCommand,
                    OnCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.PrintCommand,
                    OnCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.SaveAsCommand,
                    OnCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.ZoomInCommand,
                    OnCommand));

            CommandManager.RegisterClassCommandBinding(typeof(C1SsrsViewer),
                new CommandBinding(C1SsrsViewer.ZoomOutCommand,
                    OnCommand));
        }

#if SSRS_VIEWER_A // the first version's command handler (a zoom indicator's zoom, LoadReport); .8's OnCommand is built
        private static async void OnCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The sender may be the viewer itself or an element inside its template. In the second
            // case, the viewer is found by walking up the visual tree.
            var viewer = sender is C1SsrsViewer ?
                sender as C1SsrsViewer :
                VTreeHelper.GetParentOfType(sender as DependencyObject,
                typeof(C1SsrsViewer)) as C1SsrsViewer;
            if (viewer == null)
            {
                return;
            }
            if (e.Command == C1SsrsViewer.PrintCommand)
            {
                await viewer.ShowPrintUI();
                return;
            }
            if (e.Command == C1SsrsViewer.SaveAsCommand)
            {
                await viewer.SaveReportAs();
                return;
            }
            // Zoom in is not followed by else, so the next chain is still tested. Print and SaveAs
            // return early instead.
            if (e.Command == C1SsrsViewer.ZoomInCommand)
            {
                viewer.ZoomIndicator.ZoomIn();
            }
            if (e.Command == C1SsrsViewer.ZoomOutCommand)
            {
                viewer.ZoomIndicator.ZoomOut();
            }
            else if (e.Command == C1SsrsViewer.RefreshCommand)
            {
                await viewer.LoadReport();
            }
        }
#endif

        private static void OnCanExecuteNavigationCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            var viewer = sender is C1SsrsViewer ?
                sender as C1SsrsViewer :
                VTreeHelper.GetParentOfType(sender as DependencyObject,
                typeof(C1SsrsViewer)) as C1SsrsViewer;
            if (viewer == null)
            {
                return;
            }
            if (e.Command == C1SsrsViewer.NextPageCommand ||
                e.Command == C1SsrsViewer.LastPageCommand)
            {
                // Next and Last are enabled below PageCount, and First and Previous above page 1.
                // With no pages, where CurrentPage and PageCount are 0, all four are disabled.
                e.CanExecute = viewer.CurrentPage < viewer.PageCount;
            }
            else
            {
                e.CanExecute = viewer.CurrentPage > 1;
            }
        }

#if SSRS_VIEWER_C // the third version's navigation command (its report source's pages)
        private static async void OnNavigationCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var viewer = sender is C1SsrsViewer ?
                sender as C1SsrsViewer :
                VTreeHelper.GetParentOfType(sender as DependencyObject,
                typeof(C1SsrsViewer)) as C1SsrsViewer;
            if (viewer == null)
            {
                return;
            }
            // In paginated mode, navigation is handled locally and the method returns. Otherwise
            // the page is requested through LoadPageAsync.
            if (viewer.Paginated)
            {
                if (e.Command == C1SsrsViewer.FirstPageCommand)
                {
                    viewer.FirstPage();
                }
                if (e.Command == C1SsrsViewer.NextPageCommand)
                {
                    viewer.NextPage();
                }
                else if (e.Command == C1SsrsViewer.PreviousPageCommand)
                {
                    viewer.PreviousPage();
                }
                else if (e.Command == C1SsrsViewer.LastPageCommand)
                {
                    viewer.LastPage();
                }
                return;
            }

            var rpt = viewer.ReportSource as IRpt;
            if (rpt == null)
            {
                return;
            }

            if (e.Command == C1SsrsViewer.NextPageCommand ||
                e.Command == C1SsrsViewer.LastPageCommand)
            {
                // Next is capped at PageCount. On page 5 of 5 it loads 5 again.
                int lastPage = viewer.PageCount;
                int p;
                if (e.Command == C1SsrsViewer.LastPageCommand)
                {
                    p = lastPage;
                }
                else
                {
                    p = viewer.CurrentPage + 1;
                    if (p > lastPage)
                    {
                        p = lastPage;
                    }
                }
                await viewer.LoadPageAsync(p);
            }
            else if (e.Command == C1SsrsViewer.PreviousPageCommand ||
                e.Command == C1SsrsViewer.FirstPageCommand)
            {
                int p;
                if (e.Command == C1SsrsViewer.FirstPageCommand)
                {
                    p = 1;
                }
                else
                {
                    // Previous is floored at 1. On page 1 it loads page 1 again.
                    p = viewer.CurrentPage - 1;
                    if (p < 1)
                    {
                        p = 1;
                    }
                }
                await viewer.LoadPageAsync(p);
            }
        }
#endif

        internal bool IsParamsVisible
        {
            get;
            set;
        }
    }
}
