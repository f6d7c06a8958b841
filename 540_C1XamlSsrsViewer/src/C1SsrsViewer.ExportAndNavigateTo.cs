/*
 * Exports the loaded report to a file the user picks, and moves the viewer to a page, navigation
 * target or bookmark. ExportAsync offers the source's export providers as file types, writes PDF
 * through GetPdfBytes or any other format through the matching provider's exporter, and appends
 * ".zip" to the name when the exporter reports multi-file output. ShowPage is the shared
 * navigation path: NavigateTo and ShowBookmark call it first and then record a scroll goal through
 * flags. Export and page loading both set IsLoading, and ExportAsync and ShowPage do nothing while
 * report parameters are unset or a load is running.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using C1.Silverlight.SsrsViewer.Resources;
using C1.Xaml.Document;
using C1.Xaml.Document.Export;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Provider;

namespace C1.Xaml.SsrsViewer
{
    public partial class C1SsrsViewer 
            : Windows.UI.Xaml.Controls.Control, IC1HighlightingManager
    {
        private async Task ExportAsync()
        {
            if (!GetFlags(FLAG_ParametersSet) || IsLoading)
            {
                return;
            }

            var savePicker = new FileSavePicker();
            savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;

            var providers = ((BeldaTorSource)_ssrsSource).SupportedExportProviders;
            foreach (var provider in providers)
            {
                // Each provider becomes one file type choice with a single extension, so the
                // extension of the picked file later selects the provider.
                savePicker.FileTypeChoices.Add(provider.FormatName, new List<string> { "." + provider.DefaultExtension });
            }

            var documentName = ((BeldaTorSource)_ssrsSource).DocumentName;
            if (!string.IsNullOrEmpty(documentName))
            {
                // Slashes, backslashes, colons, dots and quotes become underscores, so
                // "Sales/Q1.rdl" suggests "Sales_Q1_rdl".
                savePicker.SuggestedFileName = Regex.Replace(documentName, "[/:\\\\\\.\"]", "_");
            }
            else
            {
                savePicker.SuggestedFileName = ReportTitle;
            }

            var file = await savePicker.PickSaveFileAsync();
            // A cancelled picker yields null, and nothing is written or deleted.
            if (file == null)
            {
                return;
            }

            IsLoading = true;
            var saved = false;
            var multiFile = false;
            // Updates to the file are deferred until CompleteUpdatesAsync in the finally block,
            // which also clears IsLoading even when an export throws.
            CachedFileManager.DeferUpdates(file);
            FileUpdateStatus status;
            try
            {

            // FileType keeps its leading dot, so ".pdf" becomes "pdf" for comparison with
            // DefaultExtension.
            var ext = file.FileType.Substring(1);
            if (ext == "pdf")
            {
                await ExportToPdf(file);
                saved = true;
            }
            else
            {
                // The first provider with a matching extension is used; if none matches, saved
                // stays false and the file is deleted below.
                foreach (var provider in providers)
                {
                    if (ext == provider.DefaultExtension)
                    {
                        multiFile = await ExportToFile(file, provider);
                        saved = true;
                        break;
                    }
                }
            }

            }
            finally
            {
            status = await CachedFileManager.CompleteUpdatesAsync(file);
            IsLoading = false;
            }

            if (saved && status == FileUpdateStatus.Complete)
            {
                if (multiFile)
                {
                    var fileName = file.Path;
                    // Only the part after the last backslash is kept: "C:\Docs\Report.html" is
                    // renamed to "Report.html.zip", with a unique name generated on collision.
                    var index = fileName.LastIndexOf('\\');
                    if (index >= 0)
                    {
                        fileName = fileName.Substring(index + 1) + ".zip";
                        await file.RenameAsync(fileName, NameCollisionOption.GenerateUniqueName);
                    }
                }
                RaiseFileSavedNotification(C1_SsrsViewer.FileSavedHeader, file.Path);
            }

            if (!saved)
            {
                await file.DeleteAsync(StorageDeleteOption.PermanentDelete);
            }
        }

        private async Task ExportToPdf(StorageFile file)
        {
            var bytes = await GetPdfBytes();
            // A null or empty PDF result leaves the picked file without content.
            if (bytes != null && bytes.Length > 0)
            {
                await FileIO.WriteBytesAsync(file, bytes);
            }
        }

        private async Task<bool> ExportToFile(StorageFile file, ExportProvider ep)
        {
            bool multiFile;
            // The source writes into the exporter's StorageFile; MultiFile is read before the
            // exporter is disposed and tells the caller to add ".zip".
            using (var exporter = ep.NewExporter())
            {
                exporter.StorageFile = file;
                await _ssrsSource.ExportAsync(exporter);
                multiFile = exporter.MultiFile;
            }
            return multiFile;
        }

        public async Task NavigateTo(SsrsNavigationTarget target)
        {
            // Passing true for trueIfSamePage lets a target on the current page still apply its
            // offsets and zoom.
            if (await ShowPage(target.PageIndex, true, false))
            {
                _targetOffsetX = target.OffsetX;
                _targetOffsetY = target.OffsetY;
                _targetZoom = target.Zoom;
                // The offsets and zoom are only stored here; the flag asks later scrolling code to
                // apply them.
                SetFlags(FLAG_ScrollToOffset, true);
            }
        }


        public async Task<bool> ShowPage(int pageIndex, bool trueIfSamePage = false, bool scrollToPageStart = false)
        {
            if (GetFlags(FLAG_ParametersSet) && !IsLoading)
            {
                if (!await CheckDirty())
                {
                    return false;
                }

                // With no pages there is nothing to show, so the call fails.
                var pageCount = PageCountInternal;
                if (pageCount == 0)
                {
                    return false;
                }

                HideThumbnails(null);
                // The index is clamped: with 10 pages, -3 becomes 0 and 12 becomes 9.
                if (pageIndex < 0)
                {
                    pageIndex = 0;
                }
                if (pageIndex >= pageCount)
                {
                    pageIndex = pageCount - 1;
                }
                // The current page is not reloaded; the caller's flag decides whether this counts
                // as success.
                if (pageIndex == _pageIndex)
                {
                    return trueIfSamePage;
                }

                StopTouchSelection();
                UpdatePageNumber(pageIndex);

                if (Paginated)
                {
                    // FLAG_InShowPage is set only around the SelectedIndex assignment, marking
                    // that change as coming from ShowPage.
                    SetFlags(FLAG_InShowPage, true);
                    _pdfContainer.SelectedIndex = pageIndex;
                    SetFlags(FLAG_InShowPage, false);
                    _page = null;
                }
                else
                {
                    IsLoading = true;

                    C1Page page = null;
                    try
                    {
                        // On failure SetDirty records the exception and the old _pageIndex is
                        // kept, because it is assigned only after the fetch succeeds.
                        page = await ((BeldaTorSource)_ssrsSource).GetPageAsync(pageIndex);
                    }
                    catch (Exception ex)
                    {
                        SetDirty(ex);
                        return false;
                    }
                    IsLoading = false;

                    _pageIndex = pageIndex;
                    if (_renderer != null)
                    {
                        var docPage = _renderer.DocPage;
                        // The page is rendered at the container's current zoom factor, and the
                        // image is sized to the rendered page.
                        docPage.UpdatePage(page, _rplContainer.ZoomFactor);
                        _imagePage.Source = docPage.ImageSource;
                        _imagePage.Width = docPage.PageWidth;
                        _imagePage.Height = docPage.PageHeight;
                    }
                    _page = page;

                    if (scrollToPageStart)
                    {
                        // Scrolls to the top-left without animation.
                        _rplContainer.ChangeView(0.0, 0.0, null, true);
                    }
                }
                return true;
            }

            return false;
        }

        public async Task ShowBookmark(C1LinkTargetBase linkTarget)
        {
            IsLoading = true;
            try
            {
                var position = await ((BeldaTorSource)_ssrsSource).GetBookmarkPositionAsync(linkTarget);

                // IsLoading is cleared before ShowPage, which refuses to run while a load is in
                // progress.
                IsLoading = false;
                if (position != null)
                {
                    var shown = await ShowPage(position.PageIndex, true, false);
                    if (shown)
                    {
                        // A bookmark away from the page origin is stored for later scrolling via
                        // the flag; one at the origin scrolls to the top-left at once.
                        _bookmarkPoint = PointFromUnits(position.PageBounds.X, position.PageBounds.Y);
                        if (_bookmarkPoint.X > 0 || _bookmarkPoint.Y > 0)
                        {
                            SetFlags(8u, true);
                        }
                        else
                        {
                            _rplContainer.ChangeView(0.0, 0.0, null, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the bookmark lookup or from ShowPage are passed to SetDirty
                // instead of propagating.
                SetDirty(ex);
            }
        }
    }
}
