using ApplyTemplateHelper = C1.Xaml.ApplyTemplateHelper;
using C1.Xaml.Document;
using C1.Xaml.Ssrs;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Net;
using System.Linq;
using Windows.Foundation;
using System.Globalization;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Core;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Popups;
using Windows.UI.Input.Inking;
using Windows.System;
using Windows.Storage.Pickers;
using Windows.UI.Xaml.Media.Animation;
using C1.Xaml.ImportServices;

namespace C1.Xaml.SsrsViewer
{
	/// <summary>
	/// Represents the SSRS viewer XAML based control.
	/// </summary>
	public partial class C1SsrsViewer : Control, IC1HighlightingManager
	{
		/// <summary>
		/// Called when template is applied.  See: <see cref="FrameworkElement.OnApplyTemplate"/>.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			var errors = String.Empty;

			base.OnApplyTemplate();
			_root = GetTemplateChild<Panel>(LayoutRootElementName, true, ref errors);
			_navigationTool = GetTemplateChild<NavigationTool>(NavigationToolElementName, true, ref errors);
			_pageTool = GetTemplateChild<PageTool>(PageToolElementName, true, ref errors);
            _rplContainer = GetTemplateChild<ScrollViewer>(RplContainerElementName, true, ref errors);
			_pdfContainer = GetTemplateChild<FlipView>(PdfContainerElementName, true, ref errors);
			_imagePage = GetTemplateChild<Image>(ImagePageElementName, true, ref errors);
			_optionsTool = GetTemplateChild<OptionsTool>(OptionsToolElementName, true, ref errors);
			_paramCanvas = GetTemplateChild<Canvas>(ParamCanvasElementName, true, ref errors);
			_parametersControl = GetTemplateChild<ReportParametersControl>(ParametersControlElementName, true, ref errors);
			_thumbnailsContainer = GetTemplateChild<GridView>(ThumbnailsContainerElementName, true, ref errors);
			_selStartPopup = GetTemplateChild<Popup>(SelStartPopupElementName, true, ref errors);
			_selStartGripper = GetTemplateChild<SelectionGripper>(SelStartGripperElementName, true, ref errors);
			_selEndPopup = GetTemplateChild<Popup>(SelEndPopupElementName, true, ref errors);
			_selEndGripper = GetTemplateChild<SelectionGripper>(SelEndGripperElementName, true, ref errors);
			_toolTipRoot = GetTemplateChild<FrameworkElement>(ToolTipRootElementName, true, ref errors);
			_toolTipPopup = GetTemplateChild<Popup>(ToolTipPopupElementName, true, ref errors);
            _zoomIndicator = GetTemplateChild<FrameworkElement>(ZoomIndicatorElementName, true, ref errors);
            _zoomTool = GetTemplateChild<ZoomTool>(ZoomToolElementName, true, ref errors);
			// Template part errors are collected for all parts and reported together; in design
			// mode or with no template the method quietly returns, leaving the parts unwired.
			if (!String.IsNullOrEmpty(errors))
			{
				if (Template != null && !PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1SsrsViewer.\nDetails: {0}", errors));
				}
				return;
			}
            _navigationTool.Viewer = this;
			_pageTool.Viewer = this;
			_optionsTool.Viewer = this;
			_parametersControl.Viewer = this;
			_selStartGripper.Viewer = this;
			_selStartGripper.IsSelStart = true;
			_selEndGripper.Viewer = this;
			_selEndGripper.IsSelStart = false;
			_zoomTool.Viewer = this;

			_rplContainer.LayoutUpdated += _rplContainer_LayoutUpdated;
			_rplContainer.PointerPressed += (sender, e) =>
			{
				// Clear the selection only on a left mouse press in the non-paginated view after a
				// page is shown and loading has finished; touch clears on tap instead.
				if (!e.Handled && _pageIndex >= 0 && !Paginated && !IsLoading)
				{
					var ptrPoint = e.GetCurrentPoint(_rplContainer);

					if (e.Pointer.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Mouse && ptrPoint.Properties.IsLeftButtonPressed)
					{
						ClearSelection();
					}
				}
			};
			_rplContainer.Tapped += (sender, e) =>
			{
				if (!e.Handled && e.PointerDeviceType == Windows.Devices.Input.PointerDeviceType.Touch)
				{
					ClearSelection();
				}
			};
			_rplContainer.ViewChanged += (sender, e) =>
			{
				// Any scroll or zoom counts as recent pointer activity, and touch selection is
				// paused so the grippers do not track a moving page.
				_lastMouseTick = DateTimeOffset.UtcNow.Ticks;
				PauseTouchSelection();

                if (_renderer != null)
                {
                    float zoom = _rplContainer.ZoomFactor;

                    // A zoom that differs from TempZoom by more than about 0.01 counts as a user
                    // pinch or scroll zoom; changes made while FLAG_InternalZoom is set are
                    // skipped so the viewer's own zooming does not feed back into the indicator.
                    if (!GetFlags(FLAG_InternalZoom) && Math.Abs(zoom - _renderer.DocPage.TempZoom) > 0.0099)
                    {
                        _renderer.DocPage.TempZoom = zoom;
                        UpdateZoomIndicator(zoom);
                    }
                        
					// Intermediate events fire throughout a manipulation; the page zoom is only
					// committed on the final one.
					if (!e.IsIntermediate)
					{
						// Compare before UpdateZoomFactor: if the temporary zoom already matches
						// the final zoom, selection was paused by this view change and can resume
						// once the page zoom is committed.
						bool touchSelectionPaused = _renderer.DocPage.TempZoom == zoom;
						_renderer.DocPage.UpdateZoomFactor(zoom);
						if (touchSelectionPaused)
						{
							ResumeTouchSelection();
						}
					}
				}
			};

			_pdfContainer.SelectionChanged += _pdfContainer_SelectionChanged;
			_imagePage.PointerMoved += imagePage_PointerMoved;
			_imagePage.PointerPressed += imagePage_PointerPressed;
#if SSRS_VIEWER_A // the first version's handlers (.4)
			_imagePage.PointerReleased += imagePage_PointerReleased;
#else
			_imagePage.PointerReleased += PdfContainer_PointerPressed;
#endif
			_imagePage.PointerExited += imagePage_PointerExited;
#if SSRS_VIEWER_A
			_imagePage.Tapped += imagePage_Tapped;
#else
			_imagePage.Tapped += PdfContainer_Tapped;
#endif
			_imagePage.Holding += imagePage_Holding;

			_ttShowStoryboard = (Storyboard)_toolTipRoot.Resources["FadeInStoryboard"];
			_ttHideStoryboard = (Storyboard)_toolTipRoot.Resources["FadeOutStoryboard"];
			_ttHideStoryboard.Completed += ttHideStoryboard_Completed;

			_showParamStoryboard = (Storyboard)_paramCanvas.Resources["ShowParamsStoryboard"];
			_hideParamStoryboard = (Storyboard)_paramCanvas.Resources["HideParamsStoryboard"];

			_toolTipRoot.Loaded += (s, e) =>
			{
				double width = _toolTipRoot.ActualWidth;
				double height = _toolTipRoot.ActualHeight;
				_toolTipPopup.HorizontalOffset = _lastPoint.X - width / 2;
				// The tooltip is centred over the last pointer point and placed higher for touch,
				// so a finger does not cover it.
				_toolTipPopup.VerticalOffset = _lastPoint.Y - height - (GetFlags(FLAG_TTFromTouch) ? 50 : 20);
			};
			_thumbnailsContainer.ItemClick += (s, e) =>
			{
				HideThumbnails(e.ClickedItem as PageModel);
			};
			_thumbnailsContainer.KeyDown += (s, e) =>
			{
				if (e.Key == VirtualKey.Escape)
				{
					// An index of -1 closes the thumbnails without navigating.
					HideThumbnails(-1);
					e.Handled = true;
				}
			};

			UpdateOptionsVisibility();
			UpdateTools();
		}
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T: class
		{
			var child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}


		/// <summary>
		/// Gets the instance of <see cref="C1SSRSDocumentSource"/> used as a data source of C1SSRSDocumentViewer control.
		/// </summary>
		public C1SSRSDocumentSource SsrsDocumentSource { get { return _ssrsSource; } }

		/// <summary>
		/// Gets an instance of <see cref="PageSettings"/> representing page settings. 
		/// </summary>
		public PageSettings PageSettings { get { return _pageSettings; } }

		/// <summary>
		/// Gets an instance of <see cref="PageSettingsFlyout"/>.
		/// </summary>
		public PageSettingsFlyout PageSettingsFlyout { get { return _pageSettingsFlyout; } }

		/// <summary>
		/// Trims memory cache to free unnecessary resources.
		/// </summary>
		public void HandleSuspending()
		{
			// Only the renderer's memory cache is trimmed; nothing happens before a document is
			// rendered.
			if (_renderer != null)
				_renderer.Trim();
		}
		/// <summary>
		/// Gets or sets the <see cref="NetworkCredential"/> used to request resources from SSRS server.
		/// </summary>
		public NetworkCredential Credential
		{
			get { return _credential; }
			set
			{
				_credential = value;
				// The source may not exist yet; Open copies the stored credential and
				// authentication type to it before each load.
				if (_ssrsSource != null)
				{
					_ssrsSource.Credential = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the authentication method to be used to logon to the report server. 
		/// </summary>
		public AuthenticationType AuthenticationType 
		{ 
			get { return _authType; }
			set
			{
				_authType = value;
				if (_ssrsSource != null)
				{
					_ssrsSource.ConnectionOptions.AuthenticationType = _authType;
				}
			}
		}

		/// <summary>
		/// Occurs when network credentials have to be provided to access the report server or particular report.
		/// </summary>
		public event SecurityErrorEventHandler SecurityError;

		private void SSRS_SecurityError(object sender, SecurityErrorEventArgs e)
		{
			if (SecurityError != null)
				SecurityError(this, e);
		}

        /// <summary>
        /// Saves navigation target location, which can be used later for <see cref="Open(SsrsNavigationTarget)"/> method to navigate to saved position. 
        /// </summary>
        /// <returns><see cref="SsrsNavigationTarget"/> instance that represents the current position in the SSRS viewer, or null if report view loading is not done yet.</returns>
        public SsrsNavigationTarget GetSsrsTarget(bool withSessionID = true)
        {
            // Stays null when there is no document source.
            SsrsNavigationTarget target = null;
            if (_ssrsSource != null)
            {
                target = new SsrsNavigationTarget(_lastLocation);
                if (withSessionID)
                {
                    var context = _ssrsSource.GetContext() as C1SSRSContext;
                    if (context != null)
                    {
                        // The session context location is kept so Open can resume the same server
                        // session instead of executing the report again.
                        target.ContextLocation = context.Location; // cache session id
                    }
                }
                target.ReportTitle = _reportTitle;
                // Page, zoom and scroll offsets are recorded only for a non-paginated view that
                // has a shown page; otherwise the target holds just the location, title and
                // optional session.
                if (GetFlags(FLAG_ParametersSet) && _pageIndex >= 0 && !Paginated)
                {
                    target.PageIndex = _pageIndex;
                    target.Zoom = _rplContainer.ZoomFactor;
                    target.OffsetX = _rplContainer.HorizontalOffset;
                    target.OffsetY = _rplContainer.VerticalOffset;
                }
            }
            return target;
        }

#if SSRS_VIEWER_A // the first version's Loaded handler (images reloaded); the built viewer opens its initial report on Loaded (C1SsrsViewer.Core.cs)
        private async void C1SsrsViewer_Loaded(object sender, RoutedEventArgs e)
        {
			if(PlatformIndependent.IsInDesignMode(this))
				return;
            await ReloadImages();
        }
#endif

#if SSRS_VIEWER_A // the first version's Open (a parameter service, a page cache); .5's Open is built

        /// <summary>
        /// Opens a report.
        /// </summary>
        /// <remarks>If the report has parameters that needs some user input, the viewer will automatically ask user
        ///     to provide all required parameters before execution of the report.
        /// </remarks>
        /// <param name="ssrsTarget">The SsrsNavigationTarget instance that represents the report to open.</param>
        public async Task Open(SsrsNavigationTarget ssrsTarget)
        {
            // Reset position, parameter state and text search first, so GetSsrsTarget and
            // navigation do not report the previous report while the new one loads.
            _pageIndex = -1;
            SetFlags(FLAG_ParametersSet, false);
            ResetTextSearch(false);

            _lastLocation = ssrsTarget.Location;
            _ssrsSource.ConnectionOptions.AuthenticationType = _authType;
            _ssrsSource.Credential = _credential;

            _reportTitle = _ssrsSource.ReportTitle = ssrsTarget.ReportTitle;
            if (String.IsNullOrEmpty(ssrsTarget.ContextLocation))
			{
                _ssrsSource.Location = ssrsTarget.Location;
				UpdateTitle();
			}
            else
            {
				// A saved session context exists, so the report is restored against that session
				// instead of being reopened by location.
				ClearEverything();

				string[] urls = new string[] { ssrsTarget.Location, ssrsTarget.ContextLocation };
				_ssrsServer = GetSsrsServer(urls);

				ParametersInformation pinfo = await GetParametersInfo();

				// When parameters are loaded and none need user input, the saved session is reused
				// and rendered directly; otherwise the parameter panel is shown and rendering
				// waits for input.
				if (pinfo.IsLoaded && !pinfo.AreParametersVisible)
				{ // No need in parameters, simply display document 
					// Query parameters may carry page margin settings, so they are applied before
					// the parameters control and the context are built.
					for (int i = 0; i < pinfo.QueryParameters.Count; i++)
					{
						PageSettings.SetMargin(pinfo.QueryParameters[i]);
					}
					_parametersControl.LoadParameters(pinfo);

					IReportParameter[] prms = GetReportParameters(pinfo.QueryParameters, ssrsTarget.HasOverrides ? ssrsTarget.ParameterOverrides : null);
					// ContextLocation holds the session location as saved by GetSsrsTarget, so it
					// is used as the session location directly.
					C1SSRSContext cc = new C1SSRSContext(ssrsTarget.Location, ssrsTarget.ContextLocation, prms);
					ApplyContext(cc);
					UpdateTitle();
					SetFlags(FLAG_ParametersSet, true);
					await RenderDocument(ssrsTarget, false, false, true);
				}
				else
				{
					InitializeParametersControl(pinfo, ssrsTarget.HasOverrides ? ssrsTarget.ParameterOverrides : null);
					UpdateOptionsVisibility();
				}
            }
        }
#endif

#if SSRS_VIEWER_A // the first version's page navigation over another document source (IsActive, RenderPage); the built viewer's goes through .6's GoTo*Page (Written)
		/// <summary>
		/// Navigates to the first page of the report.
		/// </summary>
		public async Task FirstPage()
        {
            // Navigation needs an active source, or parameters that are already set for a restored
            // session.
            if (SsrsDocumentSource != null && (SsrsDocumentSource.IsActive || GetFlags(FLAG_ParametersSet)))
            {
                if (_pageIndex != 0)
                {
                    bool paused = PauseTouchSelection();
                    // Touch selection is resumed only when navigation fails; a successful
                    // navigation leaves it paused.
                    if (!await NavigateTo(0) && paused) ResumeTouchSelection();
                }
            }
        }
        /// <summary>
        /// Navigates to the last page.
        /// </summary>
        public async Task LastPage()
        {
            if (SsrsDocumentSource != null && (SsrsDocumentSource.IsActive || GetFlags(FLAG_ParametersSet)))
            {
                // PageCount of 0 means the count is not known yet, so last-page navigation is
                // skipped.
                if (_pageIndex + 1 != SsrsDocumentSource.PageCount && SsrsDocumentSource.PageCount > 0)
                {
                    bool paused = PauseTouchSelection();
                    if (!await NavigateTo(SsrsDocumentSource.PageCount - 1) && paused) ResumeTouchSelection();
                }
            }
        }
        /// <summary>
        /// Navigates to the previous page.
        /// </summary>
        public async Task PreviousPage()
        {
            if (SsrsDocumentSource != null && (SsrsDocumentSource.IsActive || GetFlags(FLAG_ParametersSet)))
            {
                if (_pageIndex > 0)
                {
                    bool paused = PauseTouchSelection();
                    if (!await NavigateTo(_pageIndex - 1) && paused) ResumeTouchSelection();
                }
            }
        }
        /// <summary>
        /// Navigates to the next page.
        /// </summary>
        public async Task NextPage()
        {
            if (SsrsDocumentSource != null && (SsrsDocumentSource.IsActive || GetFlags(FLAG_ParametersSet)))
            {
                if (_pageIndex + 1 < SsrsDocumentSource.PageCount)
                {
                    bool paused = PauseTouchSelection();
                    if (!await NavigateTo(_pageIndex + 1) && paused)
                        ResumeTouchSelection();
                }
            }
        }
        /// <summary>
        /// Navigates to the page with specified index.
        /// </summary>
        /// <param name="pageIndex">Page index to jump to.</param>
        public async Task<bool> NavigateTo(int pageIndex)
        {
            if (SsrsDocumentSource != null && (SsrsDocumentSource.IsActive || GetFlags(FLAG_ParametersSet)))
            {
				var target = GetSsrsTarget(false);
                // When a table of contents is used or the view is paginated, the whole document is
                // re-rendered at the target page; otherwise only the requested page is fetched and
                // replaced.
                if (PageSettings.Toc != PageToc.Disabled || Paginated)
                {
                    target.PageIndex = pageIndex;
					return await RenderDocument(target);
                }
                else
                {
                    bool toCache = true;
					var doc = await _ssrsSource.RenderPage(pageIndex);
					// A null page means the render failed or was not available; callers resume
					// touch selection on false.
					if (doc == null)
						return false;

					await CreatePageFromDocument(
						doc,
						pageIndex,
						target.Anchor,
						_lastLocation,
						PageSettings.LoadPageMargins(),
						false,
						toCache);

					UpdatePageTool();
					UpdateOverviewItem(pageIndex);
                }
            }
            return true;
        }
#endif
        /// <summary>
        /// Zooms in document preview.
        /// </summary>
		public Task ZoomIn()
		{
			return ZoomInOut(true);
		}
		/// <summary>
		/// Zooms out document preview.
		/// </summary>
		public Task ZoomOut()
        {
			return ZoomInOut(false);
        }

#if SSRS_VIEWER_A // the first version's zoom (the renderer's ChangeZoom); .6's ZoomInOut is built
		private async Task ZoomInOut(bool zoomIn)
        {
            if (SsrsDocumentSource != null && (SsrsDocumentSource.IsActive || GetFlags(FLAG_ParametersSet)))
            {
                if (Paginated)
                {
                    var pm = _pdfContainer.SelectedItem as PageModel;
                    if (pm != null)
                    {
                        var cp = _pdfContainer.ContainerFromItem(pm);
                        var scroller = VTreeHelper.GetChildOfType(cp, typeof(ScrollViewer)) as ScrollViewer;
                        if (scroller != null)
                        {
                            // In the paginated view each page has its own ScrollViewer, so zoom is
                            // changed in steps of 0.1 on the one holding the selected page.
                            scroller.ChangeView(null, null, scroller.ZoomFactor + (zoomIn ? 0.1f : -0.1f));
                        }
                    }
                }
                else if (!Paginated)
                {
					// Snapping to exactly 100% goes through RefreshView rather than ChangeZoom, so
					// page-width fitting is re-evaluated; any other target zoom changes the
					// renderer's temporary zoom by 0.1 directly.
					if (GetActiveScrollViewer() is { } scroller &&
						Math.Abs(scroller.ZoomFactor + (zoomIn ? 0.1f : -0.1f) - 1) < .01f)
					{
						await RefreshView(); // User presumably wants to change zoom - check if sizing to page width is necessary again
					}
					else
					{
						var tempScaleFactor = _renderer.DocPage.TempZoom + (zoomIn ? 0.1f : -0.1f);
						_renderer.ChangeZoom(tempScaleFactor);
					}
                }
            }
        }
#endif

		private ScrollViewer GetActiveScrollViewer()
		{
			if (!Paginated)
            {
                return _rplContainer;
            }
            else
            {
                var pm = _pdfContainer.SelectedItem as PageModel;
                if (pm != null)
                {
                    var cp = _pdfContainer.ContainerFromItem(pm);
                    if (cp != null)
                    {
                        return VTreeHelper.GetChildOfType(cp, typeof(ScrollViewer)) as ScrollViewer;
                    }
                }
            }

			return null;
        }

#if SSRS_VIEWER_A // the first version's refresh (a table of contents, virtualization); the built viewer's is in Written
        /// <summary>
        /// Executes current document once more. Use this method after
        /// changing some options which might affect report rendering.
        /// </summary>
        public async Task RefreshView()
        {
            // Re-rendering applies only to the visible virtualized paginated view.
            if (Paginated && PageSettings.EnableVirtualization && _pdfContainer.Visibility == Windows.UI.Xaml.Visibility.Visible)
            {
                await ReRender();
            }

            // The page tool is not rebuilt for VirtualWrap.
            if (PageSettings.Toc != PageToc.VirtualWrap) // no need in vitual wrap
			{
                InitPageTool(_ssrsSource.PageCount, PageSettings.Toc);
                UpdatePageTool();
            }
            
            if ((!Paginated || !PageSettings.EnableVirtualization) && _renderer != null)
                _renderer.DocPage.FitToWidthWhenVisible = PageSettings.ColumnsWidth == PageColumnsWidth.ActualWidth;

            if (_rplContainer.Visibility == Windows.UI.Xaml.Visibility.Visible)
            {
                await RenderDocument(GetSsrsTarget(false));
            }

            HideImageContextMenu();
        }
#endif
    }
}
