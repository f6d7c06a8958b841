using C1.Xaml;
using C1.Xaml.Document;
using C1.Xaml.Ssrs;
using PageLayout = C1.Xaml.Ssrs.PageLayout;
using C1.Silverlight.SsrsViewer.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.Graphics.Printing;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.SsrsViewer
{
	/// <summary>
	/// Represents a C1SsrsViewer control.
	/// </summary>
	public partial class C1SsrsViewer : Control, IC1HighlightingManager
	{
		#region ** Interactive control

		private void imagePage_Holding(object sender, HoldingRoutedEventArgs e)
		{
			// Tooltips come from hit-testing the continuous page only. Paginated and loading
			// states are ignored.
			if (e.PointerDeviceType == PointerDeviceType.Touch &&
				_pageIndex >= 0 && !IsLoading && !Paginated &&
				e.HoldingState == HoldingState.Started)
			{
				var pt = e.GetPosition(_imagePage);
				var hi = _page.HitTest(pt);
				if (hi != null)
				{
					string s = hi.ToolTip;
					if (!string.IsNullOrEmpty(s))
					{
						// The position is taken relative to _root because the popup offsets are
						// computed from _lastPoint.
						_lastPoint = e.GetPosition(_root);
						UpdateToolTip(s, true);	// show now
					}
				}
			}
		}

		private void imagePage_PointerExited(object sender, PointerRoutedEventArgs e)
		{
			SetDefaultCursor();
			// Touch tooltips survive the pointer leaving and rely on the timeout. A hover tooltip
			// hides as soon as the pointer leaves.
			if (!GetFlags(FLAG_TTFromTouch) && SetFlags(FLAG_ToolTipUpdated, false))	// has tooltip shown
			{
				HideToolTip();
			}
		}
		#endregion ** Interactive control

		#region ** ToolTip

		private void UpdateToolTip(string tooltip, bool fromTouch)
		{
			// While the flag is clear, no tooltip is shown or pending. Touch shows it at once.
			// Hover waits one second through the timer.
			if (!GetFlags(FLAG_ToolTipUpdated))	// not show yet
			{
				ReportToolTip = tooltip;	// update first

				SetFlags(FLAG_ToolTipUpdated, true);
				if (fromTouch)
				{
					ShowToolTip(true, true);	// show now
				}
				else
				{
					_toolTipTimer.Interval = new TimeSpan(0, 0, 1);	// wait for 1 second
					SetFlags(FLAG_TTWaitsForShow, true);
					_toolTipTimer.Start();
				}
			}
			else	// had tool tip
			{
				// Replacing the text of a visible tooltip closes the popup and reopens it, because
				// ShowToolTip only acts through IsOpen. A tooltip that is fading out is reshown
				// with animation. A steady one is reshown without animation.
				if (ReportToolTip != tooltip)
				{
					if (GetFlags(FLAG_TTWaitsForShow))	// wait for show
					{
						ReportToolTip = tooltip;	// update first
					}
					else
					{
						// Test FLAG_TTWaitsForHide first
						if (SetFlags(FLAG_TTWaitsForHide, false)) // wait for hide
						{
							// Hide then show (because ShowToolTip check IsOpen)
							_toolTipPopup.IsOpen = false;

							ReportToolTip = tooltip;	// update first
							ShowToolTip(false, false);
						}
						else if (_ttHideStoryboard.GetCurrentState() == ClockState.Active) // animate hiding
						{
							_ttHideStoryboard.Stop();

							// Hide then show (because ShowToolTip check IsOpen)
							_toolTipPopup.IsOpen = false;

							ReportToolTip = tooltip;	// update first
							ShowToolTip(true, false);
						}
					}
				}
			}
		}

		// Tick handler for showing/hiding
		private void ToolTipTimer_Tick(object sender, object e)
		{
			// The timer serves both the one-second show delay and the five-second hide timeout.
			// The flags decide which wait it is ending.
			if (SetFlags(FLAG_TTWaitsForShow, false)) // wait for show
			{
				ShowToolTip(true, false);
			}
			else if (GetFlags(FLAG_TTWaitsForHide))	// just test
			{
				HideToolTip();
			}
		}

		/// <summary>
		/// Every shown tooltip arms a five-second auto-hide. This applies to touch tooltips too,
		/// which are not hidden by PointerExited.
		/// </summary>
		private void ShowToolTip(bool animated, bool fromTouch)
		{
			// Stop _toolTipTimer first
			_toolTipTimer.Stop();

			// Update FLAG_TTFromTouch
			SetFlags(FLAG_TTFromTouch, fromTouch);

			// Show now
			if (animated)
			{
				_ttShowStoryboard.Begin();
			}
			else
			{
				// Avoid animation
				_toolTipRoot.Opacity = 1;
				_toolTipPopup.IsOpen = true;
			}

			// Tip timeout
			_toolTipTimer.Interval = new TimeSpan(0, 0, 5);
			SetFlags(FLAG_TTWaitsForHide, true);
			_toolTipTimer.Start();
		}

		/// <summary>
		/// A pending show is cancelled before it appears. Only a shown tooltip is faded out.
		/// </summary>
		private void HideToolTip()
		{
			SetFlags(FLAG_TTFromTouch, false);

			// Test FLAG_TTWaitsForShow first
			if (SetFlags(FLAG_TTWaitsForShow, false))
			{
				_toolTipTimer.Stop();
			}
			else if (SetFlags(FLAG_TTWaitsForHide, false))
			{
				// Stop _toolTipTimer first
				_toolTipTimer.Stop();

				// Start hiding
				if (_ttShowStoryboard.GetCurrentState() == ClockState.Active)
				{
					_ttShowStoryboard.Stop();
				}

				if (_ttHideStoryboard.GetCurrentState() != ClockState.Active)
				{
					_ttHideStoryboard.Begin();
				}
			}
		}

		private void ttHideStoryboard_Completed(object sender, object e)
		{
			// A new show may have started during the fade, so the popup and the text are kept in
			// that case.
			if (!GetFlags(FLAG_TTWaitsForShow))
			{
				_toolTipPopup.IsOpen = false;
				ReportToolTip = string.Empty;
			}
		}
		#endregion

		#region ** Parameters

		private void UpdateTools()
		{
			if (_optionsTool != null)
			{
				_optionsTool.Update();
			}
		}

		internal List<BaseParamSection> ReportParameters
		{
			get
			{
				return _params;
			}
		}
		#endregion

		#region ** report source

		private void DisposeSSRSReportSource()
		{
			var ssrsSource = _ssrsSource;
			if (ssrsSource != null)
			{
				// The search manager is tied to this source, so it is disposed together with it.
				_textSearchManager.Dispose();
				_textSearchManager = null;
				ssrsSource.SecurityError -= SSRS_SecurityError;
				ssrsSource.Dispose();
				_ssrsSource = null;
			}

			SetFlags(FLAG_DirtySource, false); // not change visibility
			SetFlags(FLAG_ParametersSet, false);
			// The PDF of the paginated view was the old report's.
			SetFlags(FLAG_DirtyPdf, true);
			StopTouchSelection();
			// -1 means no page is loaded. The pointer handlers check this before acting.
			_pageIndex = -1;
		}

		// Opens the report given by ReportServer/ReportPath or FullPath if no source is loaded yet
		private async void OpenInitialReport()
		{
			if (_ssrsSource != null || PlatformIndependent.IsInDesignMode(this))
			{
				return;
			}

			if (!string.IsNullOrEmpty(ReportServer) && !string.IsNullOrEmpty(ReportPath))
			{
				await Open(new SsrsNavigationTarget(new SSRSReportLocation(ReportServer, ReportPath)));
			}
			else if (!string.IsNullOrEmpty(FullPath))
			{
				// split the full path into the server address and the report path
				string path = FullPath.Trim();
				int idx = path.IndexOf("://");
				if (idx > 0 && idx < path.Length - 4)
				{
					idx = path.IndexOf('/', idx + 4);
					if (idx > 0 && idx < path.Length - 2)
					{
						idx = path.IndexOf('/', idx + 2);
						if (idx > 0 && idx < path.Length - 1)
						{
							await Open(new SsrsNavigationTarget(new SSRSReportLocation(path.Substring(0, idx), path.Substring(idx + 1))));
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens a report (the target a subreport event gives, or one saved by GetSsrsTarget).
		/// </summary>
		public async Task Open(SsrsNavigationTarget ssrsTarget)
		{
			// These checks are in old SSRS viewer
			if (Visibility != Visibility.Visible)
			{
				return;
			}

			if (ssrsTarget == null)
			{
				throw new ArgumentNullException("ssrsTarget");
			}

			// Open is not reentrant. A call made while a load is running throws instead of
			// queuing.
			if (IsLoading)
			{
				throw new LockRecursionException();
			}

			// redraw if parameters updated
			if (GetFlags(FLAG_ParametersSet) &&
				!GetFlags(FLAG_DirtySource) &&
				!Paginated &&
				BeldaTorLocation.Equals(ssrsTarget.Location, _lastLocation))
			{
				await NavigateTo(ssrsTarget);
				return;
			}

			// dispose resource first
			DisposeSSRSReportSource();

			var loc = ssrsTarget.Location;
			// _lastLocation keeps the requested location even when a ContextLocation is used to
			// load. CheckDirty later reopens from it.
			_lastLocation = loc;

			var ssrsSource = new C1SSRSDocumentSource();

			if (ssrsTarget.ContextLocation != null)
			{
				loc = ssrsTarget.ContextLocation;
				var context = new C1SSRSContext(ssrsTarget.ContextLocation);
				ssrsSource.SetContext(context);
			}
			else
			{
				ssrsSource.DocumentLocation = loc;
			}

			{
				ssrsSource.Paginated = false;
				_ssrsSource = ssrsSource;
				ssrsSource.SecurityError += SSRS_SecurityError;
				_textSearchManager = new C1TextSearchManager(ssrsSource);
			}

			ConnectionOptions csOptions = ssrsSource.ConnectionOptions;

			csOptions.Credential = _credential;
			csOptions.AuthenticationType = _authType;

			// update report properties
			ReportServer = _lastLocation.ReportServer;
			SSRSReportLocation ssrsLoc = _lastLocation as SSRSReportLocation;
			if (ssrsLoc != null)
			{
				ReportPath = ssrsLoc.ReportPath;
				FullPath = ssrsLoc.ToString();
			}
			else	// Navigation page may show HTML only
			{
				ReportPath = string.Empty;
				FullPath = string.Empty;
			}

			if (!string.IsNullOrEmpty(ssrsTarget.ReportTitle))
			{
				ReportTitle = ssrsTarget.ReportTitle;
			}
			else if (string.IsNullOrEmpty(ReportTitle))
			{
				// the toolbar always show ReportTitle if valid
				if (ssrsLoc != null)
				{
					string title = ssrsLoc.ReportPath;
					int idx = title.LastIndexOf('/');
					if (idx >= 0)
					{
						title = title.Substring(idx + 1);
					}
					ReportTitle = title;
				}
				if (string.IsNullOrEmpty(ReportTitle))
				{
					ReportTitle = C1_SsrsViewer.UntitledReportTitle;
				}
			}

			// prepare report parameters
			bool okParams = CreateParameters();
			SetFlags(FLAG_ParametersSet, okParams);

			if (_params.Count > 0)
			{
				ShowParams();
			}
			else
			{
				HideParams();
			}

			// Update settings
			PageSettings pageSettings = _pageSettings;
			// Detached while defaults are applied, so the server layout does not count as a user
			// change. Reattached below.
			pageSettings.PropertyChanged -= OnPageSettingsChanged;

			PageLayout pageLayout = ssrsSource.ReportSession.DefaultPageLayout;

			pageSettings.SetDefaultSize(pageLayout.PageWidth, pageLayout.PageHeight);

			// Get the closest paper size after update DefaultSize
			pageSettings.UpdateDefaultSizeIndex();

			// If MediaSizeIndex equals server-side size then UpdateDefaultSizeIndex does not update width and height
			PrintMediaSize mediaSize = pageSettings.MediaSize;
			// These two media sizes are rotated relative to their nominal shape, so the
			// orientation from the server page is inverted for them.
			bool isLandscape = pageLayout.PageWidth > pageLayout.PageHeight;
			if (mediaSize == PrintMediaSize.JapanYou6EnvelopeRotated || mediaSize == PrintMediaSize.JapanDoubleHagakiPostcard)
			{
				isLandscape = !isLandscape;
			}
			pageSettings.IsLandscape = isLandscape;

			pageSettings.TopMargin = pageLayout.MarginTop;
			pageSettings.BottomMargin = pageLayout.MarginBottom;
			pageSettings.LeftMargin = pageLayout.MarginLeft;
			pageSettings.RightMargin = pageLayout.MarginRight;

			// Columns, ColumnSpacing
			pageSettings.Columns = pageLayout.Columns;
			pageSettings.ColumnSpacing = pageLayout.ColumnSpacing;

			// Resume events
			pageSettings.PropertyChanged += OnPageSettingsChanged;
			pageSettings.ErrBits = 0;

			// Update values of print dialog
			_pageSettingsFlyout.InitValues();

			// Ensure renderer
			if (SetFlags(1u, true))
			{
				_renderer = new Renderer(this);
			}

			bool resetPagination = false;
			if (okParams)
			{
				// related with Paginated
				if (IsThumbnailsVisible && !GetFlags(FLAG_ThumbnailsView))
				{
					OnIsThumbnailsVisibleChanged();
					resetPagination = true;
				}

				if (Paginated && !GetFlags(FLAG_Paginated))
				{
					OnPaginatedChanged();
					resetPagination = true;
				}

				if (!Paginated)
				{
					// On failure, SetDirty clears IsLoading and marks the source dirty, and the
					// method returns before the tools are updated.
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

					// try go to page by ssrsTarget.HashParameters
					UpdateNavigationButtons();
					await NavigateTo(ssrsTarget);
				}
				else
				{
					// When a view toggle above already reset pagination, the paginated view is not
					// regenerated here.
					if (!resetPagination)
					{
						HideThumbnails(null);
						_pdfContainer.ItemsSource = null;

						_renderer.ClearPages();
						_pageIndex = -1;

						// If generating the paginated view fails, the viewer falls back to the
						// continuous view.
						if (!await GeneratePaginatedView())
						{
							Paginated = false;
						}
					}
				}
			}

			// init tools
			UpdateTools();
		}
		#endregion

		#region ** settings

		internal void OnPageSettingsChanged(object sender, PropertyChangedEventArgs e)
		{
			SetFlags(4u, true);
		}
		#endregion

		#region ** show param canvas

		/// <summary>
		/// The parameter panel is hidden and shown again so it is laid out for the new size.
		/// </summary>
		private void C1SsrsViewer_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (_ssrsSource != null && IsParamsVisible)
			{
				HideParams();
				ShowParams();
			}
		}
		#endregion ** show param canvas

		#region ** task

		internal void SetDirty(Exception ex)
		{
			IsLoading = false;

			SetFlags(FLAG_DirtySource, true);
		}

		// ensure action performed at the last does not conflict with dirty async action
		private async Task<bool> CheckDirty()
		{
			if (GetFlags(FLAG_DirtySource))
			{
				await Open(new SsrsNavigationTarget(_lastLocation));
			}
			return !GetFlags(FLAG_DirtySource);
		}

		#endregion ** task

		#region ** Cursor

		private void SetTextCursor()
		{
			if (SetFlags(FLAG_TextCursor, true))
			{
				CoreWindow window = Window.Current.CoreWindow;
				// _defaultCursor is captured only when switching from the system cursor, not when
				// switching between the hand and text cursors. This keeps the original cursor for
				// SetDefaultCursor to restore.
				if (!SetFlags(FLAG_HandCursor, false))
				{
					_defaultCursor = window.PointerCursor;
				}

				window.PointerCursor = _textCursor;
			}
		}

		private void SetHandCursor()
		{
			if (SetFlags(FLAG_HandCursor, true))
			{
				CoreWindow window = Window.Current.CoreWindow;
				if (!SetFlags(FLAG_TextCursor, false))
				{
					_defaultCursor = window.PointerCursor;
				}

				window.PointerCursor = _handCursor;
			}
		}

		private void SetDefaultCursor()
		{
			if (SetFlags(FLAG_TextCursor, false) || SetFlags(FLAG_HandCursor, false))
			{
				Window.Current.CoreWindow.PointerCursor = _defaultCursor;
			}
		}
		#endregion

		#region ** Event handling of rplContainer

		private void rplContainer_PointerReleased(object sender, PointerRoutedEventArgs e)
		{
			if (!e.Handled && _pageIndex >= 0 && !Paginated && !IsLoading)
			{
				PointerPoint pt = e.GetCurrentPoint(_rplContainer);
				if (e.Pointer.PointerDeviceType == PointerDeviceType.Mouse
					&& pt.Properties.IsLeftButtonPressed)
				{
					ClearSelection();
				}
			}
		}

		private void Container_Tapped(object sender, TappedRoutedEventArgs e)
		{
			if (!e.Handled && e.PointerDeviceType == PointerDeviceType.Touch)
			{
				ClearSelection();
			}
		}
        #endregion

        #region ** Event handling of ElementsContainer

        private void render_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            _lastMouseTick = DateTimeOffset.UtcNow.Ticks;
            PauseTouchSelection();

            if (_renderer != null)
            {
                float zoomFactor = _rplContainer.ZoomFactor;
                // Changes below about 1% are ignored, as are zooms the viewer applies itself, to
                // avoid redundant indicator updates.
                if (!GetFlags(FLAG_InternalZoom) && Math.Abs(zoomFactor - _renderer.DocPage.TempZoom) > 0.0099)
                {
                    _renderer.DocPage.TempZoom = zoomFactor;
                    UpdateZoomIndicator(zoomFactor);
                }

                // Render
                if (!e.IsIntermediate)
                {
                    // Touch selection resumes only when the final zoom matches the last tracked
                    // zoom.
                    bool zoomUnchanged = _renderer.DocPage.TempZoom == zoomFactor;

                    _renderer.DocPage.UpdateZoomFactor(zoomFactor);

                    if (zoomUnchanged)
                    {
                        ResumeTouchSelection();
                    }
                }
            }
        }
        #endregion ** Render control

        private void _toolTipRoot_LayoutUpdated(object s, RoutedEventArgs e)
        {
            double oldWidth = _toolTipRoot.ActualWidth;
            double oldHeight = _toolTipRoot.ActualHeight;

            _toolTipPopup.HorizontalOffset = _lastPoint.X - oldWidth / 2;
            // Centres the tooltip above the pointer. It is raised 50 px for touch so a finger does
            // not cover it, and 20 px for a mouse.
            _toolTipPopup.VerticalOffset = _lastPoint.Y - oldHeight - (GetFlags(FLAG_TTFromTouch) ? 50 : 20);
        }

        private void thumbTools_ItemClick(object s, ItemClickEventArgs e)
        {
            HideThumbnails(e.ClickedItem as PageModel);
        }

        private void root_KeyDown(object s, KeyRoutedEventArgs e)
        {
            if (e.Key == Windows.System.VirtualKey.Escape)
            {
                HideThumbnails(-1);
                e.Handled = true;
            }
        }

#if SSRS_VIEWER_OLD_PRINT // an older print source (a page-count event, the report's page count); .7's OnPrintTaskSourceRequested is built
        /// <summary>
        /// Builds a print source only when a source exists, a pending reload has succeeded and
        /// there is something to print. When these checks fail, SetSource is never called for this
        /// request.
        /// </summary>
        private async void reportView_PrintTaskSourceRequested(Windows.Graphics.Printing.PrintTaskSourceRequestedArgs requestArgs)
        {
            // CheckDirty runs first, so a source left dirty by a failed load is reopened before
            // printing.
            if (_ssrsSource != null && await CheckDirty()
                && (ReportPageCount > 0 || Paginated))
            {
                IsLoading = true;

                if (_printDocSource != null)
                {
                    _printDocSource.ClearPreviewTarget();
                }

                // Create a custom-paginated print source
                _printDocSource = new PrintDocumentSource();
                _printDocSource.PageCountChanged += printDocSource_PageCountChangedHandler;

                // Provide the print source
                requestArgs.SetSource(_printDocSource);
            }
        }
#endif

        private void PrintTask_Completed(Windows.Graphics.Printing.PrintTask sender, Windows.Graphics.Printing.PrintTaskCompletedEventArgs aa)
        {
            if (_printDocSource != null)
            {
                // Clean up
                _printDocSource.ClearPreviewTarget();
                _printDocSource = null;
            }
        }

		#region ** Inner helper class

		internal class CustomPageRange
		{
			public SortedSet<uint> PageMapping { get; private set; }

			public bool IsValid { get { return PageMapping != null; } }

			/// <summary>
			/// Parses a list such as "3-1, 5, 7-" with maxPageNumber 8 into {1,2,3,5,7,8}. A
			/// reversed range is swapped. An open start means 1 and an open end means
			/// maxPageNumber. Numbers above the maximum are clamped to it. Any token that is not a
			/// positive integer, including an empty string, leaves PageMapping null, so IsValid is
			/// false.
			/// </summary>
			public CustomPageRange(string str, uint maxPageNumber)
			{
				List<PageRange> parsedRanges = new List<PageRange>();

				// Duplicates from overlapping ranges collapse in the SortedSet, and pages always
				// come out in ascending order.
				string[] listRanges = str.Split(',');
				foreach (string ran in listRanges)
				{
					int sepIdx = ran.IndexOf('-');
					if (sepIdx == -1)
					{	// Single number
						uint val;
						if (!uint.TryParse(ran.Trim(), out val) || val <= 0)	// process such as 1.5 or 1A
						{
							return;
						}

						if (val > maxPageNumber)
						{
							val = maxPageNumber;
						}
						parsedRanges.Add(new PageRange(val, val));
					}
					else
					{	// Range
						string firstStr = ran.Substring(0, sepIdx).Trim();
						string lastStr = ran.Substring(sepIdx + 1).Trim();
						uint val1 = 1;
						if (firstStr.Length > 0)
						{
							if (!uint.TryParse(firstStr, out val1) || val1 <= 0)	// process such as 1.5 or 1A
							{
								return;
							}
							if (val1 > maxPageNumber)
							{
								val1 = maxPageNumber;
							}
						}

						uint val2 = maxPageNumber;
						if (lastStr.Length > 0)
						{
							if (!uint.TryParse(lastStr, out val2) || val2 <= 0)	// process such as 1.5 or 1A
							{
								return;
							}
							if (val2 > maxPageNumber)
							{
								val2 = maxPageNumber;
							}

							// The swap is only reached when an end number is given. With an open
							// end, val2 is maxPageNumber and val1 is already clamped to it.
							if (val2 < val1)
							{
								uint tmp = val2;
								val2 = val1;
								val1 = tmp;
							}
						}

						parsedRanges.Add(new PageRange(val1, val2));
					}
				}

				// PageMapping is assigned only here, after every token has parsed, so a failed
				// parse never leaves a partial mapping.
				if (parsedRanges.Count > 0)
				{
					SortedSet<uint> newPageMapping = new SortedSet<uint>();
					PageMapping = newPageMapping;

					foreach (PageRange pageRange in parsedRanges)
					{
						for (uint ele = pageRange.From; ele <= pageRange.To; ++ele)
						{
							newPageMapping.Add(ele);
						}
					}
				}
			}

			private struct PageRange
			{
				internal uint From;
				internal uint To;

				public PageRange(uint from, uint to)
				{
					From = from;
					To = to;
				}
			}
		}
		#endregion
	}
}
