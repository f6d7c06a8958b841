/*
 * Switches the viewer between a paginated view and a continuous view, shows a thumbnail grid of
 * the paginated pages, and supplies a print source for the print system. SetPaginated clears the
 * renderer's pages and then takes one of three paths: it reopens a dirty source, builds the
 * paginated view, or regenerates the source and shows its first page in _rplContainer. Showing
 * thumbnails calls SetPaginated(true) first, because the grid is bound to the renderer's Pages. A
 * print request is answered on the UI dispatcher under a deferral and reuses the cached PDF unless
 * it is marked dirty or missing.
 */
using System;
using System.Threading.Tasks;
using Windows.Data.Pdf;
using Windows.Graphics.Printing;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
    public partial class C1SsrsViewer : Control, IC1HighlightingManager
    {
        #region Paginated

        internal async Task SetPaginated(bool paginated)
        {
            if (_pdfContainer == null || _ssrsSource == null || !GetFlags(FLAG_ParametersSet))
                return;

            // While loading, the request is undone by putting the Paginated property back to the
            // stored flag.
            if (IsLoading)
            {
                Paginated = GetFlags(FLAG_Paginated);
                return;
            }

            // Returns unless SetFlags reports a change, so asking for the current mode does
            // nothing.
            if (!SetFlags(FLAG_Paginated, paginated))
                return;

            // Thumbnails show paginated pages, so leaving pagination hides them.
            if (IsThumbnailsVisible && !paginated)
                HideThumbnails((PageModel)null);

            StopTouchSelection();
            Paginated = paginated;
            UpdateTools();

            if (!paginated && _pageIndex > 0)
            {
                // The jump back to page 0 is made with animations off and FLAG_InShowPage set, and
                // both are restored afterwards.
                SetFlags(FLAG_InShowPage, true);
                _pdfContainer.UseTouchAnimationsForAllNavigation = false;
                _pdfContainer.SelectedIndex = 0;
                _pdfContainer.UseTouchAnimationsForAllNavigation = true;
                SetFlags(FLAG_InShowPage, false);
            }

            // The target is taken from _lastLocation before the pages are cleared and _pageIndex
            // is reset to -1.
            var target = new SsrsNavigationTarget(_lastLocation);
            _pdfContainer.ItemsSource = null;
            _renderer.ClearPages();
            _pageIndex = -1;

            // A dirty source is reopened at the captured target instead of rebuilding the view
            // here.
            if (GetFlags(FLAG_DirtySource))
            {
                await Open(target);
                return;
            }

            if (paginated)
            {
                // If the paginated view can't be built, the property goes back to false.
                if (!await GeneratePaginatedView())
                {
                    Paginated = false;
                    return;
                }
                SetDefaultCursor();
                return;
            }

            // On failure the method returns with IsLoading still true and passes the exception to
            // SetDirty.
            IsLoading = true;
            try
            {
                await _ssrsSource.GenerateAsync();
            }
            catch (Exception ex)
            {
                SetDirty(ex);
                return;
            }

            UpdateOutlines();
            IsLoading = false;
            _pdfContainer.Visibility = Visibility.Collapsed;
            _rplContainer.Visibility = Visibility.Visible;
            UpdateNavigationButtons();
            // The default view is restored at scale 1 only when ShowPage reports success.
            if (await ShowPage(0, true, false))
                RestoreDefaultView(_rplContainer, 1f);
        }

        #endregion

        #region Thumbnails

        private async void OnThumbnailsVisibleChanged()
        {
            if (_thumbnailsContainer == null || _ssrsSource == null || !GetFlags(FLAG_ParametersSet))
                return;

            bool visible = IsThumbnailsVisible;
            // Returns when the thumbnails flag already matches the property.
            if (GetFlags(FLAG_ThumbnailsView) == visible)
                return;

            if (visible)
            {
                await SetPaginated(true);
                await ShowThumnails();
            }
            else
            {
                HideThumbnails(-1);
            }
        }

        private async Task ShowThumnails()
        {
            if (_thumbnailsContainer == null || !GetFlags(FLAG_ParametersSet))
                return;

            // Thumbnails need a clean source and a finished paginated view.
            if (!await CheckDirty() || !Paginated || IsLoading)
                return;

            if (!SetFlags(FLAG_ThumbnailsView, true))
                return;

            StopTouchSelection();
            IsThumbnailsVisible = true;
            HideZoomIndicator();
            HideParams();
            _pageTool.Visibility = Visibility.Collapsed;
            UpdateOptionsVisibility();
            UpdateNavigationButtons();
            _zoomTool.Visibility = Visibility.Collapsed;
            SetFlags(FLAG_ZoomVisible, false);
            _pdfContainer.Visibility = Visibility.Collapsed;
            _thumbnailsContainer.Visibility = Visibility.Visible;
            _thumbnailsContainer.ItemsSource = _renderer.Pages;

            int index = _pageIndex;
            // With no valid current page, for example -1 right after SetPaginated, the grid shows
            // without a selection.
            if (index < 0 || index >= _renderer.Pages.Count)
                return;

            PageModel page = _renderer.Pages[index];
            _thumbnailsContainer.SelectedItem = page;
            // At low priority the grid can lay out first; the loop polls every 500 ms until the
            // item container for the index exists, then focuses it.
            await Dispatcher.RunAsync(CoreDispatcherPriority.Low, async () =>
            {
                _thumbnailsContainer.ScrollIntoView(page);
                GridViewItem item = null;
                while (item == null)
                {
                    await Task.Delay(500);
                    item = _thumbnailsContainer.ContainerFromIndex(index) as GridViewItem;
                }
                item.Focus(FocusState.Programmatic);
            });
        }

        #endregion

        #region Printing

        private async void OnPrintTaskSourceRequested(PrintTaskSourceRequestedArgs requestArgs)
        {
            var deferral = requestArgs.GetDeferral();
            await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, async () =>
            {
                // A new PrintDocumentSource is built for each request.
                _printDocSource = new PrintDocumentSource(_renderer);
                PdfDocument pdfDoc = null;
                // The PDF is regenerated if the dirty flag was set, which this call clears, or if
                // none is cached.
                if (SetFlags(FLAG_DirtyPdf, false) || _pdfPrintDoc == null)
                {
                    try
                    {
                        pdfDoc = await GeneratePdfPrintDoc();
                    }
                    catch (Exception)
                    {
                        // The PDF stays marked dirty and the request ends without a source.
                        SetFlags(FLAG_DirtyPdf, true);
                        deferral.Complete();
                        return;
                    }
                }

                if (pdfDoc != null)
                {
                    // The previous document is cleared before the new one replaces it.
                    ClearPdfDocument();
                    _pdfPrintDoc = pdfDoc;
                }

                // The source is set only when a PDF exists; the deferral is completed on every
                // path.
                if (_pdfPrintDoc != null)
                    requestArgs.SetSource(_printDocSource);

                deferral.Complete();
            });
        }

        #endregion
    }
}
