// Written from its callers: what the SSRS viewer's own files (C1SsrsViewer.cs, .5 to .11, the version built on 446's
// SSRS document source) call and no part holds. The constructor: the parameter sections, outline, page settings and
// their flyout, the highlights of found text and of the selection, the cursors, the timers .4 and .5 tick (tool tip,
// zoom indicator, zoom tool) and the handlers .5 holds for Loaded (OpenInitialReport) and SizeChanged. And the names
// under which the tools, the commands and .5 to .11 call the viewer's work, each done by the member of this version
// that does it (the first version's members of these names, .2 to .4, are under #if SSRS_VIEWER_A): the page
// navigation (.6's GoTo*Page), the thumbnails switch (.7), the paginated view (.8's GenerateAndLoadPdfPrintDoc), the
// parameters panel's Apply (.9's RenderReport), the page settings' OK (.9's RefreshPdfView), the refresh command
// (.6's OnParametersSetAsync), the save command (.10's ExportAsync), a bookmark (.10's ShowBookmark), the parameters'
// refresh by name (SsrsParameter.cs, through .9's UpdateParameters), and the IsSavingEnabled callback.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
    public partial class C1SsrsViewer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1SsrsViewer"/> control.
        /// </summary>
        public C1SsrsViewer()
        {
            DefaultStyleKey = typeof(C1SsrsViewer);

            // -1: no page shown yet (the pointer handlers and GetSsrsTarget check it).
            _pageIndex = -1;
            _params = new List<BaseParamSection>();
            _bookmarks = new ObservableCollection<BookmarkModel>();
            // The flyout's editors read the viewer's page settings as they are made.
            _pageSettings = new PageSettings();
            _pageSettingsFlyout = new PageSettingsFlyout(this);
            _printAllPages = true;
            _printingEnabled = true;

            _findMatchHighlight = new C1HighlightAttrs { BackColor = Color.FromArgb(0x80, 0xFF, 0xFF, 0x00) };
            _activeFindMatchHighlight = new C1HighlightAttrs { BackColor = Color.FromArgb(0x80, 0xFF, 0x96, 0x32) };
            _selectionHighlight = new C1HighlightAttrs { BackColor = Color.FromArgb(0x60, 0x33, 0x99, 0xFF) };

            _handCursor = new CoreCursor(CoreCursorType.Hand, 0);
            _textCursor = new CoreCursor(CoreCursorType.IBeam, 0);

            // The tool tip's delays are set when it is shown or hidden (UpdateToolTip, ShowToolTip); the zoom
            // indicator and the zoom tool are checked a few times a second against their hide delays.
            _toolTipTimer = new DispatcherTimer();
            _toolTipTimer.Tick += ToolTipTimer_Tick;
            _zoomIndicatorTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
            _zoomIndicatorTimer.Tick += _zoomIndicatorTimer_Tick;
            _mouseTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(200) };
            _mouseTimer.Tick += MouseTimer_Tick;

            Loaded += (s, e) => OpenInitialReport();
            SizeChanged += C1SsrsViewer_SizeChanged;
        }

        #region page navigation

        /// <summary>
        /// Navigates to the first page of the report.
        /// </summary>
        public Task FirstPage()
        {
            return GoToFirstPage();
        }

        /// <summary>
        /// Navigates to the last page of the report.
        /// </summary>
        public Task LastPage()
        {
            return GoToLastPage();
        }

        /// <summary>
        /// Navigates to the previous page of the report.
        /// </summary>
        public Task PreviousPage()
        {
            return GoToPreviousPage();
        }

        /// <summary>
        /// Navigates to the next page of the report.
        /// </summary>
        public Task NextPage()
        {
            return GoToNextPage();
        }

        #endregion

        // IsThumbnailsVisible changed, or a view switch waits for the parameters (.5's Open, .9's RenderReport).
        void OnIsThumbnailsVisibleChanged()
        {
            OnThumbnailsVisibleChanged();
        }

        // The report as PDF pages in the flip view (.5, .6, .7, .9).
        private Task<bool> GeneratePaginatedView()
        {
            return GenerateAndLoadPdfPrintDoc();
        }

        /// <summary>
        /// Executes the current document once more, keeping the page shown. Use this method after changing some
        /// options which might affect report rendering.
        /// </summary>
        public Task RefreshView()
        {
            // Nothing to execute before a report is opened.
            if (_ssrsSource == null)
                return Task.CompletedTask;
            return OnParametersSetAsync();
        }

        // The parameters panel's Apply button: the values are checked, sent to the server, and the report rendered.
        internal Task ApplyParameters()
        {
            return RenderReport();
        }

        // The page settings flyout's OK button: the flyout closes and the paginated view is made again with the new
        // paper, margins and columns (in the continuous view the next PDF, printed or saved, takes them).
        internal async Task ApplyPageSettings()
        {
            _pageSettingsFlyout.Hide();
            await RefreshPdfView();
        }

        // The save command and the options tool's save button: nothing while saving is not allowed.
        internal Task ShowExportUI()
        {
            if (!IsSavingEnabled)
                return Task.CompletedTask;
            return ExportAsync();
        }

        // A link or outline entry to a place in this report (.11's OpenLinkTarget).
        private Task NavigateToBookmark(C1LinkTargetBase linkTarget)
        {
            return ShowBookmark(linkTarget);
        }

        // IsSavingEnabled changed: the options tool's save button is shown only while saving is allowed.
        private static void FileSavingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var tool = ((C1SsrsViewer)d)._optionsTool;
            if (tool != null && tool._btnSave != null)
                tool._btnSave.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The parameter named changed (a query parameter others' values may depend on): its section's value goes to
        /// the server with the others', and every section shows the values the server sends back. Nothing happens
        /// when no section shows a parameter of that name.
        /// </summary>
        internal async Task RefreshParameters(string name)
        {
            foreach (var section in _params)
            {
                if (string.Equals(section.Parameter.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    await UpdateParameters(section);
                    return;
                }
            }
        }
    }
}
