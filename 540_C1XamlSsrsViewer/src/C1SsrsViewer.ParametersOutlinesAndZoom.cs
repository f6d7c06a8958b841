using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.System;
using Windows.UI.Text;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Graphics.Imaging;
using Windows.ApplicationModel.DataTransfer;
using C1.Xaml.Document;
using C1.Xaml.Document.Export;

namespace C1.Xaml.SsrsViewer
{
	/// <summary>
	/// Represents a control that displays reports produced by SQL Reporting Services.
	/// </summary>
    public partial class C1SsrsViewer : Control, IC1HighlightingManager
	{
        #region Parameters

        /// <summary>
        /// This rebuilds the parameter panel from scratch: old sections are cleared before new ones
        /// are created, so indexes restart at zero. It returns false when the source already
        /// reports validation errors, and true otherwise, even when no visible parameters exist.
        /// </summary>
        private bool CreateParameters()
        {
            _parametersControl.ClearParameters();
            _params.Clear();
            bool noValueParams = true;
            var errors = _ssrsSource.ValidateParameters();
            if (errors != null && errors.Count > 0)
            {
                noValueParams = false;
            }
            if (_ssrsSource.Parameters.ContainsVisibleParameters())
            {
                BaseParamSection i;
                // The section type comes from the parameter's shape. Multi-value comes first, then
                // a list of allowed values, then the data type. A data type with no case here
                // leaves i null, and that parameter gets no section.
                foreach (var p in _ssrsSource.Parameters)
                {
                    if (!p.Hidden)
                    {
                        i = null;
                        if (p.MultiValue)
                        {
                            if (p.AllowedValues != null)
                            {
                                i = new CheckListParamSection();
                            }
                            else
                            {
                                i = new MultiValueParamSection();
                            }
                        }
                        else if (p.AllowedValues != null)
                        {
                            i = new ComboParamSection();
                        }
                        else
                        {
                            switch (p.DataType)
                            {
                                case ParameterType.Boolean:
                                    i = new BooleanParamSection();
                                    break;
                                case ParameterType.DateTime:
                                    i = new DateTimeParamSection();
                                    break;
                                case ParameterType.Time:
                                    i = new TimeParamSection();
                                    break;
                                case ParameterType.Float:
                                    i = new FloatParamSection();
                                    break;
                                case ParameterType.Integer:
                                    i = new IntegerParamSection();
                                    break;
                                case ParameterType.String:
                                    i = new StringParamSection();
                                    break;
                            }
                        }
                        if (i != null)
                        {
                            i.Parameter = p;
                            i.Viewer = this;
                            // The index is the section's position in _params, which holds visible
                            // parameters only. It can therefore differ from the parameter's own
                            // Index, which is why UpdateParameters falls back to a search.
                            i.Index = _params.Count;
                            _params.Add(i);
                            // The container must exist before the parameter's current value is
                            // copied into it.
                            i.CreateContainer();
                            i.CopyValueToSection();
                        }
                    }
                }
                _parametersControl.AddParameters(_params);
            }
            return noValueParams;
        }

#if SSRS_VIEWER_A // the first version's parameter refresh and apply (cascading sections, deferred loading, change tokens); .9's UpdateParameters is built, and the parameters are applied through .9's RenderReport (Written)
        internal async Task<bool> UpdateParameters(BaseParamSection section)
        {
            System.Diagnostics.Debug.Assert(GetFlags(FLAG_ParametersSet));
            int errCount = 0;
            section.ResetErrorMessage();
            section.CopyValueFromSection();
            // Cascading only repeats the refresh when the edited section is the last one in the
            // list. For any other section a single server round-trip is enough.
            bool aLast = section == _params[_params.Count - 1];
            int i;
            // Each pass asks the server to refresh the parameters, then reloads every visible
            // section from the result. A refresh can change dependent values, so errors are
            // recounted from zero on every pass.
            do
            {
                await _ssrsSource.UpdateParameters();
                errCount = 0;
                foreach (var p in _ssrsSource.Parameters)
                {
                    if (p.Hidden) continue;
                    // This uses the parameter's own index as the first guess for its section. It
                    // only falls back to a linear search when the section at that slot belongs to
                    // another parameter.
                    i = p.Index;
                    BaseParamSection s = i < _params.Count ? _params[i] : null;
                    if (s == null || s.Parameter != p)
                    {
                        for (i = 0; i < _params.Count; ++i)
                        {
                            s = _params[i];
                            if (s.Parameter == p)
                            {
                                break;
                            }
                        }
                    }
                    // If the search finds no section for this parameter, i ends equal to
                    // _params.Count and the parameter is skipped.
                    if (i < _params.Count)
                    {
                        s.HandleParameters();
                        if (s.HasError)
                        {
                            ++errCount;
                        }
                    }
                }
            } while (aLast && section.Cascaded);
            // The result is true only when the final pass left no visible section with an error.
            return errCount == 0;
        }

        internal async Task ApplyParameters()
        {
            System.Diagnostics.Debug.Assert(GetFlags(FLAG_ParametersSet));
            IsBusy = true;
            _ssrsSource.DeferredLoading = false;
            Dictionary<string, object> _oldValues = null;
            bool bChanged = false;
            foreach (var p in _ssrsSource.Parameters)
            {
                if (p.Changed)
                {
                    bChanged = true;
                    break;
                }
            }
            // Section values are pushed to the source only when some parameter is marked changed.
            // The values from before the push are kept so the real effect can be compared
            // afterwards.
            if (bChanged)
            {
                _oldValues = _ssrsSource.GetAllParameterValues();
                foreach (var i in _params)
                {
                    i.CopyValueFromSection();
                }
                await _ssrsSource.UpdateParameters();
            }
            // The report position is remembered only if parameters are still marked changed after
            // the server update.
            _ssrsSource.DeferredPaginated = true;
            bool bChanged2 = false;
            foreach (var p in _ssrsSource.Parameters)
            {
                if (p.Changed)
                {
                    bChanged2 = true;
                    break;
                }
            }
            if (bChanged2)
            {
                RememberReportPosition();
            }
            // With no snapshot to compare, a re-render is assumed. It is likewise assumed when the
            // number of values differs.
            bool bChanged3 = true;
            if (_oldValues != null)
            {
                Dictionary<string, object> _newValues = _ssrsSource.GetAllParameterValues();
                if (_oldValues.Count == _newValues.Count)
                {
                    bChanged3 = false;
                    foreach (KeyValuePair<string, object> pair in _oldValues)
                    {
                        // Two empty values count as equal even if they are different empty
                        // representations. For example, null against an empty value does not force
                        // a re-render.
                        if ((IsEmptyValue(pair.Value) && IsEmptyValue(_newValues[pair.Key])) || Equals(pair.Value, _newValues[pair.Key]))
                        {
                            continue;
                        }
                        bChanged3 = true;
                        break;
                    }
                }
            }
            if (bChanged3)
            {
                UpdateLayout();
                ResetChangeTokens();
                // Change tokens and the loaded-segment count are reset before the first page is
                // requested, so rendering starts from a fresh state.
                _segmentLoaded = 0;
                // The page load starts before the parameter panel is collapsed in paginated mode,
                // and is awaited afterwards. The panel therefore hides while the load is still
                // running.
                var t2 = ShowPageInternal(-1);
                if (this.Paginated)
                {
                    _parametersControl.Visibility = Visibility.Collapsed;
                }
                await t2;
            }
        }
#endif

        #endregion

#if SSRS_VIEWER_A // the first version's export (an export generator, a progress popup); .10's ExportAsync, ExportToPdf and ExportToFile are built
        internal async Task ShowExportUI()
        {
            // Export is offered only after the current page has rendered successfully.
            bool aOk = await _renderer.Pages[_pageIndex].RenderDocumentAsync();
            if (!aOk)
                return;
            FileSavePicker picker = new FileSavePicker();
            picker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
            picker.FileTypeChoices.Add("Adobe PDF - Portable Document Format (.pdf)", new string[] { ".pdf" });
            picker.FileTypeChoices.Add("Comma Separated Values - (.csv)", new string[] { ".csv" });
            picker.FileTypeChoices.Add("Microsoft Excel (.xlsx)", new string[] { ".xlsx" });
            picker.FileTypeChoices.Add("Microsoft Word (.docx)", new string[] { ".docx" });
            picker.FileTypeChoices.Add("Rich Text Format (.rtf)", new string[] { ".rtf" });
            picker.FileTypeChoices.Add("Web Archive Format (.mht)", new string[] { ".mht" });
            picker.FileTypeChoices.Add("Word Data (.xml)", new string[] { ".xml" });
            picker.DefaultFileExtension = ".pdf";
            picker.SuggestedFileName = "output";
            StorageFile file = await picker.PickSaveFileAsync();
            if (file == null)
                return;
            int pageIndex;
            C1.Xaml.Document.BeldaTorSource aSource;
            // The extension decides the export path. Only .xml and .xlsx in non-paginated mode use
            // a separate source built from format-specific device info, and they export from the
            // current page. Paginated mode exports the whole source, with page index -1.
            string aExt = file.FileType.ToLower();
            if (aExt == ".xml" ||
                aExt == ".xlsx")
            {
                if (_paginated)
                {
                    aSource = _ssrsSource;
                    pageIndex = -1;
                }
                else
                {
                    Dictionary<string, string> aDeviceInfo;
                    aOk = _ssrsSource.ExportGenerator.GetExportDeviceInfo(aExt == ".xlsx" ? ExportFormat.Excel : ExportFormat.XML, out aDeviceInfo);
                    aSource = new C1.Xaml.Document.C1SSRSDocumentSource
                    {
                        Renderer = new DocumentHtmlRenderer()
                        {
                            ExportGenerator = new C1.Xaml.Document.Ssrs.Restful.SsrsExportReportGenerator
                            {
                                ExportSource = _ssrsSource.ExportGenerator.ExportSource,
                                DeviceInfo = aDeviceInfo
                            }
                        }
                    };
                    pageIndex = _pageIndex;
                }
            }
            else
            {
                aSource = _ssrsSource;
                pageIndex = _pageIndex;
            }
            // The lower-cased file type is passed as the format key, so the user's choice in the
            // picker selects the exporter.
            await ExportToFile(file, new C1.Xaml.Document.Export.ExportProvider(file.FileType.ToLower(), aSource, pageIndex));
        }

        private async Task ExportToPdf(StorageFile file)
        {
            // The page tool is hidden while the export runs, and its earlier visibility is
            // restored afterwards. The exporting flag frames the whole operation, including the
            // result dialog.
            SetFlags(FLAG_Exporting, true);
            Visibility visibility = _pageTool.GetVisibility;
            _pageTool.SetVisibility(Windows.UI.Xaml.Visibility.Collapsed);
            DocumentHtmlRenderer docRenderer = new DocumentHtmlRenderer()
            {
                Paginated = this.Paginated,
                ExportGenerator = new C1.Xaml.Document.Ssrs.Restful.SsrsExportReportGenerator
                {
                    BaseDownloader = this.Connection,
                    ExportSource = _ssrsSource.ExportGenerator.ExportSource,
                }
            };
            var aProvider = new C1.Xaml.Document.Export.ExportProvider(file.FileType.ToLower(), _ssrsSource, _pageIndex) { RenderOptions = docRenderer };
            bool aResult = await ExportToFile(file, aProvider);
            if (aResult)
            {
                await new Windows.UI.Popups.MessageDialog(C1Localizer.GetString("SSRSVIEWER_EXPORT_SUCCESSFUL")).ShowAsync();
            }
            else
            {
                await new Windows.UI.Popups.MessageDialog(C1Localizer.GetString("SSRSVIEWER_EXPORT_FAILURE")).ShowAsync();
            }
            _pageTool.SetVisibility(visibility);
            SetFlags(FLAG_Exporting, false);
        }

        /// <summary>
        /// This returns true only when the export completes and its content has been written to the
        /// file. The finally block always closes the modal popup and detaches provider events,
        /// including on exceptions, which still propagate to the caller.
        /// </summary>
        private async Task<bool> ExportToFile(StorageFile file, C1.Xaml.Document.Export.ExportProvider ep)
        {
            try
            {
                DocumentExportProgressEventArgs aEventArgs = new DocumentExportProgressEventArgs(file.Name);
                aEventArgs.DefaultMessage = "Exporting...";
                aEventArgs.Message = aEventArgs.DefaultMessage;
                _exportProgress.Data = aEventArgs;
                _popup.ShowModal(Visibility.Visible);
                // The cancel flag is reset before each run so that a cancel from an earlier export
                // does not stop this one.
                _cancelExport = false;

                ep.ReportRenderCompleted += (s, e)
                    => ProcessExporting(aEventArgs, e);
                var task = ep.ExportAsync();
                if (await task)
                {
                    await ep.Content.WriteToStorageFileAsync(file);
                    return true;
                }
            }
            finally
            {
                _popup.ShowModal(Visibility.Collapsed);
                ep.ClearEvents();
            }
            return false;
        }
#endif

#if SSRS_VIEWER_A // the first version's navigation by link and bookmark (the source's navigation targets, page indexes); .10's NavigateTo and ShowBookmark are built
        internal async Task NavigateTo(SsrsNavigationTarget target)
        {
            Uri aUri;
            // A target that is not absolute is resolved against the report name of the current
            // page. Navigation is abandoned when there is no valid current page or the page has no
            // report name.
            bool aIsAbsolute = Uri.TryCreate(target.Target, UriKind.Absolute, out aUri);
            if (!aIsAbsolute)
            {
                if (_pageIndex < 0 || _pageIndex >= _renderer.Pages.Count) return;
                string aReport = _renderer.Pages[_pageIndex].ReportName;
                if (aReport == null) return;
                Uri aBaseUri = new Uri(aReport);
                Uri.TryCreate(aBaseUri, target.Target, out aUri);
            }
            if (_ssrsSource != null)
            {
                SsrsNavigationTarget aTarget = await _ssrsSource.GetNavigationTarget(aUri);
                await ApplyNavigationTarget(aTarget);
            }
        }

        private async Task NavigateToBookmark(C1.Xaml.Document.C1LinkTargetBase linkTarget)
        {
            // The bookmark point is stored only when the page was shown and the target has a
            // usable location. Flag 8 makes the next layout pass scroll to that point. The layout
            // pass is then forced, so the scroll happens now rather than on some later layout.
            if (await ShowPage(((C1.Xaml.Document.BeldaTorSource)_ssrsSource).GetPageIndex(linkTarget)))
            {
                if (linkTarget != null && IsValidPoint(linkTarget.TargetLocation))
                {
                    _bookmarkPoint = this.PointFromUnits(linkTarget.TargetLocation.X, linkTarget.TargetLocation.Y);
                    SetFlags(8u, true);
                }
                _rplContainer.UpdateLayout();
                _rplContainer_LayoutUpdated(null, null);
            }
        }
#endif

#if SSRS_VIEWER_A // the first version's ShowPage (a page label, a pending show); .10's is built
        /// <summary>
        /// This returns false when a show is already in progress or the index is out of range.
        /// While loading, the current page and the selection state are reset, and the page is shown
        /// only once parameters are set.
        /// </summary>
        internal async Task<bool> ShowPage(int pageIndex, bool trueIfSamePage = true, bool scrollToPageStart = false)
        {
            if (_processShowPage)
            {
                return false;
            }
            if (IsLoading)
            {
                _pageIndex = -1;
                _pressedHti = null;
                _selectedRange = null;
                StopTouchSelection();
                SetFlags(FLAG_InShowPage, false);
                SetFlags(FLAG_ScrollToFixOffset, false);
                if (GetFlags(FLAG_ParametersSet))
                {
                    await ShowPageInternal(pageIndex);
                    UpdatePageTool();
                }
            }
            else
            {
                if (trueIfSamePage)
                {
                    SetFlags(FLAG_InShowPage, false);
                }
                if (pageIndex < 0 || pageIndex >= _renderer.Pages.Count)
                {
                    return false;
                }
                var tile = Windows.ApplicationModel.Resources.ResourceLoader.GetForCurrentView().GetString("UIPaginationTile");
                // Out-of-range indexes return before this point, so the page label always shows a
                // valid 1-based number. For example, index 0 displays as page 1.
                _prevPageIndex = pageIndex;
                ctlTxtPageNumber.Text = string.Format(tile, pageIndex + 1);
            }
            // Changing SelectedIndex raises _pdfContainer_SelectionChanged, which resets the zoom.
            // With thumbnails visible, the layout is forced so the item container exists
            // immediately.
            if (pageIndex != _pageIndex)
            {
                if (IsThumbnailsVisible)
                {
                    _pdfContainer.SelectedIndex = pageIndex;
                    _pdfContainer.UpdateLayout();
                }
                else
                {
                    _pdfContainer.SelectedIndex = pageIndex;
                }
            }
            return true;
        }
#endif

        /// <summary>
        /// This gives the zoom that fits the whole page into the viewer, beside the parameter
        /// panel, with an 8-pixel margin. Take a viewer area of 800x600 (ratio 1.33) and a page of
        /// 816x1056 (ratio 0.77): the area is relatively wider, so height limits the fit, and
        /// 600/1056 gives about 0.57. If either size is 1 or less (not yet laid out), it returns 1.
        /// </summary>
        internal float GetDefaultZoomFactor(PageModel p)
        {
            var actWidth = _root.ActualWidth - _paramCanvas.ActualWidth - 8;
            var actHeight = _root.ActualHeight - 8;
            if (actWidth > 1 && actHeight > 1 && p.PageWidth > 1 && p.PageHeight > 1)
            {
                return (float)(actWidth / actHeight < p.PageWidth / p.PageHeight ? actWidth / p.PageWidth : actHeight / p.PageHeight);
            }
            return 1f;
        }

        internal void RestoreDefaultView(ScrollViewer scrollViewer, float zoomFactor = 1)
        {
            // The internal-zoom flag marks this view change as programmatic. ChangeView is called
            // with animation disabled.
            SetFlags(FLAG_InternalZoom, true);
            scrollViewer.ChangeView(0, 0, zoomFactor, true);
            SetFlags(FLAG_InternalZoom, false);
        }

        internal void ScrollViewer_DataContextChanged(ScrollViewer sender)
        {
            if (sender != null && this.GetFlags(FLAG_ParametersSet))
            {
                PageModel page = sender.DataContext as PageModel;
                if (page != null)
                {
                    // A page with no image yet takes its zoom from UpdatePdfPage; otherwise the
                    // fit-to-view zoom is used.
                    var zoomFactor = page.ImageSource == null ? page.UpdatePdfPage() : this.GetDefaultZoomFactor(page);
                    RestoreDefaultView(sender, zoomFactor);
                }
            }
        }

        private void _pdfContainer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // On leaving a page, the previous page's scroll viewer is reset to its fit zoom, so
            // returning to that page shows it whole. The page number is not updated during
            // ShowPage, which sets the label itself.
            int index = _pageIndex;
            _pageIndex = _pdfContainer.SelectedIndex;
            if (index != _pageIndex)
            {
                if (this.GetFlags(FLAG_ParametersSet))
                {
                    if (index >= 0 && index < _renderer.Pages.Count)
                    {
                        var p = _renderer.Pages[index];
                        var container = _pdfContainer.ContainerFromIndex(index);
                        if (container != null)
                        {
                            var zoomFactor = this.GetDefaultZoomFactor(p);
                            var scrollViewer = VTreeHelper.GetChildOfType(container, typeof(ScrollViewer)) as ScrollViewer;
                            if (scrollViewer != null)
                            {
                                RestoreDefaultView(scrollViewer, zoomFactor);
                                p.UpdateZoomFactor(zoomFactor);
                            }
                        }
                    }
                    if (!this.GetFlags(FLAG_InShowPage))
                    {
                        UpdatePageNumber(_pageIndex);
                    }
                }
            }
        }

        #region Outlines

        internal ObservableCollection<BookmarkModel> Bookmarks
        {
            get { return _bookmarks; }
        }

        /// <summary>
        /// The outline tree is flattened depth-first into one list, and each entry records its
        /// depth. Roots are level 0 and each child level adds one.
        /// </summary>
        private void UpdateOutlines()
        {
            _bookmarks.Clear();
            foreach (var node in _ssrsSource.Document.Outlines)
            {
                _bookmarks.Add(new BookmarkModel(this, node, 0));
                AddChildren(node, 0);
            }
        }

        private void AddChildren(OutlineNode oParentNode, int level)
        {
            if (oParentNode.HasChildren)
            {
                level++;
                foreach (var node in oParentNode.Children)
                {
                    _bookmarks.Add(new BookmarkModel(this, node, level));
                    AddChildren(node, level);
                }
            }
        }

        #endregion

        /// <summary>
        /// Document coordinates are in the document's measurement units and are converted to
        /// device-independent pixels for the visual tree. No conversion is done when the units are
        /// already Dip.
        /// </summary>
        internal Point PointFromUnits(double x, double y)
        {
            var units = _ssrsSource.Document.MeasurementUnits;
            if (units != UnitTypeEnum.Dip)
            {
                x = Unit.Convert(x, units, UnitTypeEnum.Dip);
                y = Unit.Convert(y, units, UnitTypeEnum.Dip);
            }
            return new Point(x, y);
        }

        #region Thumbnails

#if SSRS_VIEWER_A // the first version's page view handler (segments rendered on demand); .11's is built
        internal async void ScrollViewer_ViewChanged(ScrollViewer sender, ScrollViewerViewChangedEventArgs e)
        {
            if (GetFlags(FLAG_ParametersSet))
            {
                PageModel page = sender.DataContext as PageModel;
                if (page != null)
                {
                    // Only a finished view change re-renders or switches to the most visible page.
                    // Intermediate changes just track the zoom.
                    if (!e.IsIntermediate)
                    {
                        bool otherPage;
                        int aIdx = GetMostVisibleIdx((ScrollViewer)sender, out otherPage);
                        if (otherPage)
                        {
                            await ShowPageInternal(aIdx);
                        }
                        else
                        {
                            await page.RenderDocumentAsync();
                        }
                        _renderer.UpdateSelection();
                        RefreshPage();
                    }
                    else
                    {
                        page.CurrentZoomFactor = sender.ZoomFactor;
                        // Zooming out to the minimum snaps the view back to zoom 1 at the top-left
                        // corner.
                        if (sender.ZoomFactor <= sender.MinZoomFactor)
                        {
                            RestoreDefaultView(sender);
                        }
                    }
                }
            }
        }
#endif

        #endregion

        #region Zoom Indicator

        private void HideZoomIndicator()
        {
            if (SetFlags(FLAG_ZoomIndicator, false))
            {
                _zoomIndicatorTimer.Stop();
                _zoomIndicator.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                UpdatePageNumber(_pageIndex);
            }
        }

        private void _zoomIndicatorTimer_Tick(object sender, object e)
        {
            if (GetFlags(FLAG_ZoomIndicator))
            {
                // Times are compared in DateTime ticks (100 ns each), so ZoomTextHideDelta is in
                // ticks. Touch-selection grippers are hidden while the zoom indicator shows, and
                // they come back when it hides.
                long aNow = (long)DateTime.UtcNow.Ticks;
                if (aNow - _lastZoomTick > ZoomTextHideDelta)
                {
                    HideZoomIndicator();
                    ResumeTouchSelection();
                }
            }
        }

        private void UpdateZoomIndicator(float zoomFactor)
        {
            if (!IsThumbnailsVisible)
            {
                // Each zoom update restarts the hide delay. The timer is started only when the
                // indicator goes from hidden to shown.
                _lastZoomTick = (long)DateTime.UtcNow.Ticks;
                if (SetFlags(FLAG_ZoomIndicator, true))
                {
                    _zoomIndicatorTimer.Start();
                    _zoomIndicator.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    UpdatePageNumber(_pageIndex);
                }
                // The zoom is rounded to the nearest whole percent. For example, 1.234 gives 123.4
                // + 0.5 = 123.9, which shows as 123%.
                ZoomText = ((int)(zoomFactor * 100f + 0.5f)).ToString() + "%";
            }
        }

        #endregion

        #region Zoom Tool Visibility

        private void MouseTimer_Tick(object sender, object e)
        {
            if (GetFlags(FLAG_ZoomVisible))
            {
                if (!GetFlags(FLAG_MouseOnZoom))
                {
                    long aNow = (long)DateTime.UtcNow.Ticks;
                    if (aNow - _lastMouseTick > MouseHideDelta)
                    {
                        _mouseTimer.Stop();
                        _zoomTool.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
                        SetFlags(FLAG_ZoomVisible, false);
                    }
                }
            }
        }

        /// <summary>
        /// Any pointer event resets the hide delay, but only a mouse shows the zoom tool. The tool
        /// stays up while the pointer is strictly inside its bounds.
        /// </summary>
        private void CheckZoomVisible(PointerRoutedEventArgs e)
        {
            _lastMouseTick = (long)DateTime.UtcNow.Ticks;
            if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
            {
                bool aResult = false;
                if (!IsThumbnailsVisible)
                {
                    if (SetFlags(FLAG_ZoomVisible, true))
                    {
                        _mouseTimer.Start();
                        _zoomTool.Visibility = Windows.UI.Xaml.Visibility.Visible;
                    }
                    var point = e.GetCurrentPoint(_zoomTool).Position;
                    if (point.X > 0 && point.Y > 0 && point.X < _zoomTool.ActualWidth && point.Y < _zoomTool.ActualHeight)
                    {
                        aResult = true;
                    }
                }
                SetFlags(FLAG_MouseOnZoom, aResult);
            }
        }

        protected override void OnPointerMoved(PointerRoutedEventArgs e)
        {
            base.OnPointerMoved(e);
            CheckZoomVisible(e);
        }

        protected override void OnPointerPressed(PointerRoutedEventArgs e)
        {
            base.OnPointerPressed(e);
            CheckZoomVisible(e);
        }

        protected override void OnPointerReleased(PointerRoutedEventArgs e)
        {
            base.OnPointerReleased(e);
            CheckZoomVisible(e);
        }

        #endregion

        #region Touch Selection

        internal void SelectionGripperMoved(SelectionGripper gripper)
        {
            if (GetFlags(FLAG_TouchSelection))
            {
                var popup = gripper.IsSelStart ? _selStartPopup : _selEndPopup;
                // The 10 + 2 and 2 offsets undo those applied in UpdateGripperPositions, mapping
                // the gripper back to the text line it marks. Subtracting _lineHalf moves the hit
                // point up into the line.
                var x = popup.HorizontalOffset + 10 + 2;
                var y = popup.VerticalOffset + 2 - _lineHalf;
                var t = this.TransformToVisual(_imagePage);
                var xy = t.TransformPoint(new Point(x, y));
                var pos = _page.HitTest(xy).TextPosition;
                if (pos != null)
                {
                    if (gripper.IsSelStart)
                    {
                        _selPos1 = pos;
                    }
                    else
                    {
                        _selPos2 = pos;
                    }
                    // The range is rebuilt from both ends, so either gripper can be dragged past
                    // the other.
                    _selectedRange = _ssrsSource.GetDocumentRange(_selPos1, _selPos2);
                    InvalidateDocPage();
                }
            }
        }

        internal bool UpdateGripperPositions()
        {
            // Both ends are cleared first. Without a complete range, touch selection stops and
            // false is returned.
            _selPos1 = null;
            _selPos2 = null;
            if (_ssrsSource != null)
            {
                var range = _selectedRange;
                if (range != null)
                {
                    range.GetPositions(out _selPos1, out _selPos2);
                }
            }
            if (_selPos1 == null || _selPos2 == null)
            {
                StopTouchSelection();
                return false;
            }
            var rc1 = _selPos1.GetVisualPosition();
            var rc2 = _selPos2.GetVisualPosition();
            // This is one third of the mean of the two line heights. For example, heights of 12
            // and 12 give 4.
            _lineHalf = (rc1.Height + rc2.Height) / 6;
            var t = _imagePage.TransformToVisual(this);
            var xy = t.TransformPoint(new Point(rc1.Left, rc1.Bottom));
            _selStartPopup.HorizontalOffset = xy.X - 10 - 2;
            _selStartPopup.VerticalOffset = xy.Y - 2;
            xy = t.TransformPoint(new Point(rc2.Right, rc2.Bottom));
            _selEndPopup.HorizontalOffset = xy.X - 10 - 2;
            _selEndPopup.VerticalOffset = xy.Y - 2;
            return true;
        }

        private void StartTouchSelection()
        {
            if (SetFlags(FLAG_TouchSelection, true))
            {
                // A gripper is opened only when its anchor point lies strictly inside the visible
                // report area.
                _selStartPopup.IsOpen = CheckPopupPosition(_selStartPopup);
                _selEndPopup.IsOpen = CheckPopupPosition(_selEndPopup);
                SetFlags(FLAG_TouchGripVisible, true);
            }
        }

        private void StopTouchSelection()
        {
            if (SetFlags(FLAG_TouchSelection, false))
            {
                _selStartPopup.IsOpen = false;
                _selEndPopup.IsOpen = false;
                SetFlags(FLAG_TouchGripVisible, false);
            }
        }

        private bool CheckPopupPosition(Popup gripperPopup)
        {
            var x = gripperPopup.HorizontalOffset + 10 + 2;
            // _lineHalf is in page units, so it is scaled by the current zoom before being
            // compared with screen positions.
            var y = (gripperPopup.VerticalOffset - _lineHalf * _rplContainer.ZoomFactor) + 2;
            var t = _rplContainer.TransformToVisual(this);
            var xy = t.TransformPoint(new Point(x, y));
            return xy.X > 0 && xy.Y > 0 && xy.X < _rplContainer.ActualWidth && xy.Y < _rplContainer.ActualHeight;
        }

        /// <summary>
        /// Pausing hides the grippers but keeps selection mode. Resume recomputes their positions,
        /// since the view may have moved meanwhile.
        /// </summary>
        internal void PauseTouchSelection()
        {
            if (GetFlags(FLAG_TouchSelection))
            {
                if (SetFlags(FLAG_TouchGripVisible, false))
                {
                    _selStartPopup.IsOpen = false;
                    _selEndPopup.IsOpen = false;
                }
            }
        }

        internal void ResumeTouchSelection()
        {
            if (GetFlags(FLAG_TouchSelection) && UpdateGripperPositions())
            {
                if (SetFlags(FLAG_TouchGripVisible, true))
                {
                    _selStartPopup.IsOpen = CheckPopupPosition(_selStartPopup);
                    _selEndPopup.IsOpen = CheckPopupPosition(_selEndPopup);
                }
            }
        }

        #endregion

        internal void ClearSelection()
        {
            StopTouchSelection();
            var ssrsSource = _ssrsSource;
            if (ssrsSource != null && _selectedRange != null)
            {
                _selectedRange = null;
                InvalidateDocPage();
            }
        }

        #region Pointer Events

        private void imagePage_PointerMoved(object sender, PointerRoutedEventArgs e)
        {
            bool bShowHand = false;
            bool bShowText = false;
            string strTip = null;

            // Mouse hit-testing is done only on a shown, loaded, non-paginated page. With the
            // right button held, the cursor and tooltip are left unchanged.
            if (_pageIndex >= 0 && !this.IsLoading && !this.Paginated)
            {
                var ptr = e.GetCurrentPoint(_imagePage);
                if (ptr.PointerDevice.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
                {
                    if (ptr.Properties.IsRightButtonPressed)
                    {
                        return;
                    }
                    var pt = ptr.Position;
                    var hti = _page.HitTest(pt);
                    if (ptr.Properties.IsLeftButtonPressed)
                    {
                        if (!_selectionMode && hti != null && _pressedHti != null && hti.TextPosition != null && _pressedHti.TextPosition != null)
                        {
                            var point = _pressedPoint;
                            // A drag becomes a text selection only after moving more than 2 pixels
                            // on either axis from the press point, and only when both the press
                            // and the current point are on text.
                            if (Math.Abs(pt.X - point.X) > 2 || Math.Abs(pt.Y - point.Y) > 2)
                            {
                                _selectionMode = true;
                            }
                        }

                        if (_selectionMode && _renderer != null)
                        {
                            // Dragging off text clears the selection instead of keeping the last
                            // range.
                            if (hti == null || hti.TextPosition == null)
                            {
                                _selectedRange = null;
                            }
                            else
                            {
                                _selectedRange = _ssrsSource.GetDocumentRange(_pressedHti.TextPosition, hti.TextPosition);
                            }
                            InvalidateDocPage();
                        }
                        return;
                    }
                    strTip = hti.ToolTip;
                    if (!string.IsNullOrEmpty(strTip))
                    {
                        _lastPoint = e.GetCurrentPoint(_root).Position;
                        UpdateToolTip(strTip, false);
                    }
                    bShowHand = (hti.Hyperlink != null || _ssrsSource.GetHitTestAction(hti) != null);
                    if (bShowHand)
                    {
                        this.SetHandCursor();
                    }
                    else if (hti.IsInsideText)
                    {
                        bShowText = true;
                        this.SetTextCursor();
                    }
                }
            }
            if (!bShowHand && !bShowText)
            {
                SetDefaultCursor();
            }
            // The tooltip is hidden only when nothing is pointed at, it was not opened by touch,
            // and it was showing.
            if (string.IsNullOrEmpty(strTip) && !GetFlags(FLAG_TTFromTouch) && SetFlags(FLAG_ToolTipUpdated, false))
            {
                HideToolTip();
            }
        }

        private void imagePage_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            if (_pageIndex >= 0 && !this.IsLoading && !this.Paginated)
            {
                var ptr = e.GetCurrentPoint(_imagePage);
                if (ptr.PointerDevice.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse && ptr.Properties.IsLeftButtonPressed)
                {
                    if (SetFlags(FLAG_ToolTipUpdated, false))
                    {
                        HideToolTip();
                    }
                    var prev = _pressedPoint;
                    _pressedPoint = ptr.Position;
                    _pressedHti = _page.HitTest(_pressedPoint);
                    var timestamp = ptr.Timestamp;
                    // The pointer timestamp is in microseconds, so dividing by 1000 compares
                    // milliseconds with DoubleClickTime. A double-click selects a word only when
                    // both clicks land within 2 pixels of each other on text. A single click
                    // clears any selection.
                    if ((timestamp - LastClickTime) / 1000 <= DoubleClickTime)
                    {
                        if (_pressedHti.IsInsideText && Math.Abs(_pressedPoint.X - prev.X) <= 2 && Math.Abs(_pressedPoint.Y - prev.Y) <= 2)
                        {
                            _selectedRange = _ssrsSource.GetWordDocumentRange(_pressedHti.TextPosition);
                            InvalidateDocPage();
                        }
                    }
                    else
                    {
                        ClearSelection();
                    }
                    // The click time is always recorded, and selection mode is reset so the next
                    // move decides afresh.
                    LastClickTime = timestamp;
                    _selectionMode = false;
                    e.Handled = true;
                    return;
                }
            }
        }

#if SSRS_VIEWER_A // the first version's link clicks and taps (the source's link targets by name); .11's PdfContainer_PointerPressed and PdfContainer_Tapped are built
        private async void imagePage_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            if (_pageIndex >= 0 && !this.IsLoading && !this.Paginated)
            {
                var ptr = e.GetCurrentPoint(_imagePage);
                if (ptr.PointerDevice.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
                {
                    var point = ptr.Position;
                    var hti = _page.HitTest(point);
                    // The release that ends a drag selection is consumed and triggers nothing
                    // else.
                    if (_selectionMode)
                    {
                        e.Handled = true;
                    }
                    else if (hti != null)
                    {
                        C1.Xaml.Document.C1Hyperlink hyperlink;
                        if ((hyperlink = (hti.Hyperlink as C1.Xaml.Document.C1Hyperlink)) != null)
                        {
                            if (!string.IsNullOrEmpty(hyperlink.LinkTarget))
                            {
                                await OpenLinkTarget(await ((C1.Xaml.Document.BeldaTorSource)_ssrsSource).GetLinkTarget(hyperlink.LinkTarget));
                                e.Handled = true;
                            }
                            else if (hyperlink.LinkTargets.Count >= 1)
                            {
                                await OpenLinkTarget(await ((C1.Xaml.Document.BeldaTorSource)_ssrsSource).GetLinkTarget(hyperlink.LinkTargets[0].Name));
                                e.Handled = true;
                            }
                            // Setting hti to null after a hyperlink or custom action stops the
                            // later steps from also opening the link or selecting a word.
                            hti = null;
                        }
                        C1.Xaml.Document.CustomAction aAction;
                        if ((aAction = _ssrsSource.GetHitTestAction(hti)) != null)
                        {
                            await ExecuteCustomAction(aAction);
                            e.Handled = true;
                            hti = null;
                        }
                        if (hti != null && hti.IsInsideText)
                        {
                            int aKind = hti.RawKind;
                            // Only raw kinds 1 and 2 open the hyperlink's link directly.
                            if (aKind == 1 || aKind == 2)
                            {
                                C1.Xaml.Document.C1Hyperlink hl = hti.Hyperlink as C1.Xaml.Document.C1Hyperlink;
                                if (hl != null)
                                {
                                    this.OpenLink(hl.Link, hl.LinkTargetWindow);
                                    e.Handled = true;
                                }
                            }
                        }
                        // The current index is refreshed from the container, since an awaited
                        // navigation above may have changed the page.
                        _pageIndex = _pdfContainer.SelectedIndex;
                        if (hti != null && hti.IsInsideText)
                        {
                            _selectedRange = _ssrsSource.GetWordDocumentRange(hti.TextPosition);
                            InvalidateDocPage();
                        }
                        else
                        {
                            ClearSelection();
                        }
                    }
                    else
                    {
                        ClearSelection();
                    }
                }
            }
        }

        private void imagePage_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (_pageIndex >= 0 && !this.IsLoading && !this.Paginated)
            {
                var pt = e.GetPosition(_imagePage);
                var hti = _page.HitTest(pt);
                if (hti != null)
                {
                    // With a selection active, a tap only clears it, and the tap is handled only
                    // when it lands on text. Otherwise the tap shows that point's tooltip, marked
                    // as touch-originated.
                    if (_selectedRange != null)
                    {
                        ClearSelection();
                        if (hti.TextPosition != null)
                        {
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        _lastPoint = e.GetPosition(_root);
                        UpdateToolTip(hti.ToolTip, true);
                    }
                }
            }
        }
#endif

        #endregion

        private void _rplContainer_LayoutUpdated(object sender, object e)
        {
            var zoom = _rplContainer.ZoomFactor;
            // Flag 8 takes priority over the offset scroll. The bookmark scroll leaves a 20-unit
            // margin, clamped at 0, and is scaled by the zoom: a bookmark at (100, 50) at zoom 2
            // scrolls to (160, 60).
            if (SetFlags(8u, false))
            {
                var x = Math.Max(0, _bookmarkPoint.X - 20);
                var y = Math.Max(0, _bookmarkPoint.Y - 20);
                _rplContainer.ChangeView(x * zoom, y * zoom, null, false);
            }
            else if (SetFlags(FLAG_ScrollToOffset, false))
            {
                // The saved offset was taken at _targetZoom, so it is rescaled by the ratio of
                // zooms. For example, offset 300 saved at zoom 1 becomes 600 at zoom 2.
                _rplContainer.ChangeView(_targetOffsetX * zoom / _targetZoom, _targetOffsetY * zoom / _targetZoom, null, true);
            }
        }

#if SSRS_VIEWER_A // the first version's custom actions (bookmark and drill-through targets from the source); .11's ExecuteCustomAction is built
        private async Task ExecuteCustomAction(C1.Xaml.Document.CustomAction action)
        {
            if (action.Type == CustomActionType.Bookmark)
            {
                // A Bookmark action asks the source for its target, while BookmarkRDL looks it up
                // by name. Both navigate only when a target or name is present.
                var aTarget = await ((C1.Xaml.Document.C1SSRSDocumentSource)_ssrsSource).GetBookmarkTarget(action.SsrsCseURI);
                if (aTarget != null)
                {
                    await NavigateToBookmark(aTarget);
                }
            }
            else if (action.Type == CustomActionType.BookmarkRDL)
            {
                if (!string.IsNullOrEmpty(action.SsrsCseURI))
                {
                    await NavigateToBookmark(((C1.Xaml.Document.C1SSRSDocumentSource)_ssrsSource).GetTargetByName(action.SsrsCseURI));
                }
            }
            else if (action.Type == CustomActionType.DrillThrough)
            {
                var aTarget = await ((C1.Xaml.Document.C1SSRSDocumentSource)_ssrsSource).GetReportTarget(action.SsrsCseURI);
                if (aTarget != null)
                {
                    await ApplyNavigationTarget(aTarget);
                }
            }
            else if (action.Type == CustomActionType.Hyperlink)
            {
                var link = action.SsrsCseURI;
                try
                {
                    if (!string.IsNullOrEmpty(link))
                    {
                        Uri u;
                        // Only absolute links are launched. Any exception from parsing or
                        // launching is swallowed, so a bad link does nothing.
                        if (Uri.TryCreate(link, UriKind.Absolute, out u))
                        {
                            await Windows.System.Launcher.LaunchUriAsync(u);
                        }
                    }
                }
                catch
                {
                }
            }
        }
#endif
	}
}
