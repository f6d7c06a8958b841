/*
 * Connects the report viewer's page display to scrolling, zooming and pointer input. PagePresenter
 * finds its nearest ScrollViewer ancestor and passes that viewer's view and data-context changes
 * on to the C1SsrsViewer named by its PageModel. ScrollViewer_ViewChanged then switches to
 * thumbnails or records the zoom. Pointer presses and taps are hit-tested against the current page
 * and lead either to OpenLinkTarget or to ExecuteCustomAction. A custom action clears _pageIndex
 * and sets IsLoading while it runs, so both input handlers ignore input until the page is shown
 * again.
 */
using System;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using PointerEventArgs = Windows.UI.Xaml.Input.PointerRoutedEventArgs;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Represents a control displaying a report given its location and parameters.
    /// </summary>
    public partial class C1SsrsViewer : Control, IC1HighlightingManager
    {
        #region Media properties

        /// <summary>
        /// Below 81% of the page's default zoom the viewer shows thumbnails instead of the page.
        /// For example, with a default of 1.0 the threshold is 0.81, so a zoom of 0.8 shows
        /// thumbnails and 0.85 stays in page view.
        /// </summary>
        internal async void ScrollViewer_ViewChanged(ScrollViewer sender, ScrollViewerViewChangedEventArgs e)
        {
            var now = DateTimeOffset.UtcNow;
            // The timestamp is stored before the early returns, so every view change counts as
            // recent activity, even an ignored one.
            _lastMouseTick = now.Ticks;

            if (sender == null || _renderer == null)
                return;

            var pageModel = sender.DataContext as PageModel;
            if (pageModel == null)
                return;

            var actualZoomFactor = sender.ZoomFactor;
            if (actualZoomFactor < GetDefaultZoomFactor(pageModel) * 0.81)
                await ShowThumnails();
            else
            {
                // Skipped during internal zooming, and also when the zoom differs from TempZoom by
                // less than about 0.01. For example, TempZoom 1.00 and zoom 1.005 leaves the
                // indicator alone, while 1.02 updates it.
                if (!GetFlags(FLAG_InternalZoom)
                    && Math.Abs(actualZoomFactor - pageModel.TempZoom) > 0.0099)
                    UpdateZoomIndicator(actualZoomFactor);

                // Intermediate events arrive while a gesture is still running, so the zoom is
                // stored on the page model only once the view settles.
                if (!e.IsIntermediate)
                    pageModel.UpdateZoomFactor(actualZoomFactor);
            }
        }

		#endregion

		#region Hyperlink support
		/// <summary>
		/// Remembers the shown page, runs the action against the SSRS source, then marks the PDF
		/// dirty and shows the same page again. If the action throws, the exception goes to
		/// SetDirty and the page is not shown again.
		/// </summary>
		internal async Task ExecuteCustomAction(CustomAction action)
		{
			SetDefaultCursor();
			var pageIndex = _pageIndex;
			// With _pageIndex at -1, PdfContainer_PointerPressed and PdfContainer_Tapped ignore
			// input while the action runs, since both require _pageIndex >= 0.
			_pageIndex = -1;
			IsLoading = true;
			try
			{
				await _ssrsSource.ExecuteCustomActionAsync(action);
			}
			catch (Exception ex)
			{
				SetDirty(ex);
				return;
			}
			IsLoading = false;
			// The dirty PDF flag is set before ShowPage, so the page is rendered from the updated
			// report.
			SetFlags(FLAG_DirtyPdf, true);
			await ShowPage(pageIndex, true, false);
		}

		/// <summary>
		/// A file target is opened directly. A target with an SSRS location raises the
		/// open-subreport event instead of navigating here. A plain bookmark navigates inside the
		/// current document only when the target has no document location.
		/// </summary>
		internal async Task OpenLinkTarget(C1LinkTargetBase linkTarget)
        {
            SetDefaultCursor();

            if (linkTarget is C1LinkTargetFile localFile)
            {
                localFile.Open();
                return;
            }

            var target = linkTarget as C1LinkTarget;
			// Link targets that are neither file targets nor C1LinkTarget are ignored.
			if (target == null)
				return;

			var ssrsLocation = linkTarget.DocumentLocation as SSRSReportLocationBase;
            if (ssrsLocation != null)
            {
                SsrsNavigationTarget ssrsTarget;
                if (ssrsLocation is SSRSDrillthroughReportLocation)
                {
                    ssrsTarget = new SsrsNavigationTarget(ssrsLocation);
                    // A drillthrough opens a separate report, so it gets no page index or
                    // position, only a title made of the current title plus a suffix.
                    ssrsTarget.ReportTitle = ReportTitle + global::C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.DrillThroughDetails;
                }
                else
                {
                    var pos = _ssrsSource.GetLinkTargetPosition(linkTarget);
                    // The link's page bounds are in document units and are converted to a point
                    // for the navigation target.
                    var position = PointFromUnits(pos.PageBounds.X, pos.PageBounds.Y);
                    ssrsTarget = new SsrsNavigationTarget(
                        ssrsLocation, pos.PageIndex, position);
                }
                RaiseOpenSubreport(ssrsTarget);
                return;
            }

            if (linkTarget.DocumentLocation == null && !string.IsNullOrEmpty(target.Bookmark))
                await NavigateToBookmark(linkTarget);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns true when the source is not dirty. If it is dirty and a target exists, the
        /// container and renderer are cleared and the report is reopened. The flag is then read
        /// again, because Open can leave it set.
        /// </summary>
        private async Task<bool> PrepareRendering()
        {
            var dirty = GetFlags(FLAG_DirtySource);
            if (dirty)
            {
                var target = GetSsrsTarget(false);
                if (target != null)
                {
                    _pdfContainer.ItemsSource = null;
                    _renderer.ClearPages();
                    await Open(target);
                    dirty = GetFlags(FLAG_DirtySource);
                }
            }

            return !dirty;
        }
        
        #endregion

        /// <summary>
        /// Acts only when a page is shown, nothing is loading and Paginated is false. With a mouse,
        /// the link or action runs only if this hit test falls in the same area as the stored
        /// _pressedHti.
        /// </summary>
        private async void PdfContainer_PointerPressed(object sender, PointerEventArgs e)
        {
            if (_pageIndex >= 0 && !IsLoading && !Paginated)
            {
                var currentPoint = e.GetCurrentPoint(_imagePage);
                if (currentPoint.PointerDevice.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Touch)
                {
                    if (GetFlags(FLAG_TTFromTouch) && SetFlags(FLAG_ToolTipUpdated, false))
                        HideToolTip();
                }
                else if (currentPoint.PointerDevice.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse)
                {
                    if (_selectionMode)
                        _selectionMode = false;
                    else if (_pressedHti != null)
                    {
                        var hti = _pressedHti;
                        var ht = _page.HitTest(currentPoint.Position);
                        // _pressedHti is cleared before any await, so one stored hit is used at
                        // most once.
                        _pressedHti = null;

                        if (ht != null && ht.IsSameArea(hti))
                        {
                            if (ht.Hyperlink != null)
                                await OpenLinkTarget(ht.Hyperlink.LinkTarget);
                            else
                            {
                                var action = _ssrsSource.GetHitTestAction(ht);
                                if (action != null)
                                    await ExecuteCustomAction(action);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles touch only. A hyperlink comes first, then a custom action; otherwise a tap on
        /// text selects the word there and a tap elsewhere clears the selection.
        /// </summary>
        private async void PdfContainer_Tapped(object sender, TappedRoutedEventArgs e)
        {
            if (e.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Touch && _pageIndex >= 0 && !IsLoading && !Paginated)
            {
                var point = e.GetPosition(_imagePage);
                var ht = _page.HitTest(point);
                if (ht != null)
                {
                    if (ht.Hyperlink != null)
                        await OpenLinkTarget(ht.Hyperlink.LinkTarget);
                    else
                    {
                        var action = _ssrsSource.GetHitTestAction(ht);
                        if (action != null)
                            await ExecuteCustomAction(action);
                        else
                        {
                            if (ht.IsInsideText)
                            {
                                _selectedRange = _ssrsSource.GetWordDocumentRange(ht.TextPosition);
                                InvalidateDocPage();
                                // Touch selection starts only when UpdateGripperPositions reports
                                // success.
                                if (UpdateGripperPositions())
                                    StartTouchSelection();
                            }
                            else
                                ClearSelection();
                        }
                    }
                    // Marked handled only when the hit test found something, so taps on empty
                    // space keep bubbling.
                    e.Handled = true;
                }
            }
        }
	}

    /// <summary>
    /// Represents a control that displays a <see cref="ContentControl"/> in Page Mode.
    /// </summary>
    public class PagePresenter : ContentControl
    {
        /// <summary>
        /// Cached ancestor ScrollViewer; its events are subscribed once, when it is first found.
        /// </summary>
        private ScrollViewer _scrollViewer;

        public PagePresenter()
        {
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Reading ScrollViewer finds and subscribes the ancestor; the viewer is then told
            // about the current data context.
            if (ScrollViewer != null)
            {
                _scrollViewer_DataContextChanged(_scrollViewer, null);
            }
        }

        /// <summary>
        /// Walks up the visual tree on first access. If no ScrollViewer is found, it returns null
        /// and searches again on the next access.
        /// </summary>
        private ScrollViewer ScrollViewer
        {
            get
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = VTreeHelper.GetParentOfType(this, typeof(ScrollViewer)) as ScrollViewer;
                    if (_scrollViewer != null)
                    {
                        _scrollViewer.DataContextChanged += new TypedEventHandler<FrameworkElement, DataContextChangedEventArgs>(_scrollViewer_DataContextChanged);
                        _scrollViewer.ViewChanged += new EventHandler<ScrollViewerViewChangedEventArgs>(_scrollViewer_ViewChanged);
                    }
                }
                return _scrollViewer;
            }
        }

        private void _scrollViewer_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            // Uses this presenter's DataContext, not the scroll viewer's, to find the viewer to
            // notify.
            var pageModel = DataContext as PageModel;
            if (pageModel != null && pageModel.Viewer != null)
                pageModel.Viewer.ScrollViewer_ViewChanged(_scrollViewer, e);
        }

        private void _scrollViewer_DataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {
			var pageModel = DataContext as PageModel;
            if (pageModel != null && pageModel.Viewer != null)
				pageModel.Viewer.ScrollViewer_DataContextChanged(_scrollViewer);
        }
        
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // When content is removed, the events are unsubscribed and the cache is dropped, so
            // the next content finds and subscribes its ancestor again through the ScrollViewer
            // getter.
            if (newContent == null && _scrollViewer != null)
            {
                _scrollViewer.DataContextChanged -= _scrollViewer_DataContextChanged;
                _scrollViewer.ViewChanged -= _scrollViewer_ViewChanged;
                _scrollViewer = null;
            }

            if (newContent != null && ScrollViewer != null)
            {
                _scrollViewer_DataContextChanged(_scrollViewer, null);
            }
        }
    }
}
