using System;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using C1.Xaml.Document;


namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Represents a viewer for obtaining reports from SQL Server Reporting Services.
    /// </summary>
    public partial class C1SsrsViewer : Control, IC1HighlightingManager
    {
        /// <summary>
        /// Page navigation does nothing while thumbnails are visible.
        /// </summary>
        async private Task GoToFirstPage()
        {
            if (!IsThumbnailsVisible)
            {
                await ShowPage(0, false, true);
            }
        }

        async private Task GoToLastPage()
        {
            if (!IsThumbnailsVisible)
            {
                await ShowPage(PageCountInternal - 1, false, true);
            }
        }

        async private Task GoToPreviousPage()
        {
            if (!IsThumbnailsVisible)
            {
                await ShowPage(_pageIndex - 1, false, true);
            }
        }

        async private Task GoToNextPage()
        {
            if (!IsThumbnailsVisible)
            {
                await ShowPage(_pageIndex + 1, false, true);
            }
        }

        /// <summary>
        /// Returns false without navigating while a report is loading.
        /// </summary>
        async private Task<bool> GoToPage(int pageIndex)
        {
            if (IsLoading)
            {
                return false;
            }
            return await ShowPage(pageIndex, true, false);
        }

#if SSRS_VIEWER_PRIVATE_ZOOM // private repeats of .2's public ZoomIn and ZoomOut (which the zoom tool calls; both call ZoomInOut)
        async private Task ZoomIn()
        {
            await ZoomInOut(true);
        }

        async private Task ZoomOut()
        {
            await ZoomInOut(false);
        }
#endif

        async private Task ZoomInOut(bool zoomIn)
        {
            if (IsLoading || IsThumbnailsVisible)
            {
                return;
            }
            // Zooming is skipped when CheckDirty returns false.
            if (!await CheckDirty())
            {
                return;
            }

            if (_pageIndex >= 0 && GetFlags(FLAG_ParametersSet))
            {
                ScrollViewer scrollViewer = GetActiveScrollViewer();
                if (scrollViewer != null)
                {
                    // Touch selection is paused around the view change and resumed right after it.
                    PauseTouchSelection();
                    float oldZoom = scrollViewer.ZoomFactor;
                    // Each step scales the zoom by 1.25 (in) or 0.8 (out), clamped to the viewer's
                    // zoom limits; from 1.0, one zoom in gives 1.25 and one zoom out gives 0.8.
                    float newZoom = Math.Min(Math.Max(zoomIn ? oldZoom / 0.8f : oldZoom * 0.8f, scrollViewer.MinZoomFactor), scrollViewer.MaxZoomFactor);
                    // Offsets scale by the same ratio so the visible content stays anchored to the
                    // top-left corner; an offset of 100 at zoom 1.0 becomes 125 at 1.25.
                    double horizontalOffset = scrollViewer.HorizontalOffset * newZoom / oldZoom;
                    double verticalOffset = scrollViewer.VerticalOffset * newZoom / oldZoom;
                    scrollViewer.ChangeView(horizontalOffset, verticalOffset, newZoom);
                    ResumeTouchSelection();
                }
            }
        }

        async private Task OnParametersSetAsync()
        {
            // A regeneration request that arrives while loading cancels the active operation
            // instead of starting another, and the new parameters are not applied by this call.
            if (IsLoading || _ssrsSource.BusyState == BeldaTorSourceBusyState.Generating)
            {
                if (_ssrsSource != null && _ssrsSource.IsAsyncOperationActive())
                {
                    _ssrsSource.CancelAsync();
                }
                return;
            }

            StopTouchSelection();
            HideThumbnails(null);

            if (GetFlags(FLAG_ParametersSet))
            {
                SetFlags(FLAG_DirtyPdf, true);
                // A dirty source goes through CheckDirty, which takes over the reload, so pages
                // are not cleared here.
                if (GetFlags(FLAG_DirtySource))
                {
                    await CheckDirty();
                    return;
                }

                // The current page is remembered before clearing so that the regenerated report
                // reopens on the same page.
                int oldPageIndex = _pageIndex;

                _pdfContainer.ItemsSource = null;
                _renderer.ClearPages();
                _pageIndex = -1;

                if (Paginated)
                {
                    // async task
                    await GeneratePaginatedView();
                }
                else
                {
                    // async task
                    IsLoading = true;
                    try
                    {
                        await _ssrsSource.GenerateAsync();
                    }
                    catch (Exception ex)
                    {
                        // On failure the method returns before resetting IsLoading, leaving
                        // SetDirty to handle the error state.
                        SetDirty(ex);
                        return;
                    }
                    UpdateOutlines();
                    IsLoading = false;

                    UpdateNavigationButtons();

                    // async task
                    await ShowPage(oldPageIndex, true, false);
                }
            }
        }

        async private void OnPaginatedChangedAsync(bool paginated)
        {
            await SetPaginated(Paginated);
        }
    }
}
