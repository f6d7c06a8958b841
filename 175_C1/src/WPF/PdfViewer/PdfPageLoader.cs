/*
 * Loads PDF page elements a little at a time on the UI dispatcher, so the UI stays responsive
 * while pages are prepared. Two queues are kept: full page loads, which step each page through its
 * header, commands and annotations, and tile requests, which only mark a page as preparing before
 * they are dropped. Both queues pick the lowest-index page in the viewport first and otherwise the
 * most recently added one, and each pass reschedules itself through BeginInvoke while work
 * remains. PreparingPage is raised when a run of page loading starts, and PreparedPage is raised
 * once the full-load queue empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Windows;

namespace C1.WPF.PdfViewer
{
    internal class PdfPageLoader
    {
        /// <summary>
        /// Time budget for one Load pass; it is also handed to ContinueLoadingCommands, so a single
        /// step can run about this long on its own.
        /// </summary>
        const int MAX_MILLISECONDS_TO_RUN = 40;
        private Dispatcher _uiDispatcher;
        /// <summary>
        /// Takes a page index; when null, every page counts as visible.
        /// </summary>
        private Func<int, bool> _isPageInViewport;
        /// <summary>
        /// A page moves through these states in declaration order; Load advances one state per
        /// step.
        /// </summary>
        private enum PdfPageLoadingState
        {
            Header,
            Commands,
            Annotations,
            Done,
        }

        public event EventHandler<PreparingPageEventArgs> PreparingPage;
        private void OnPreparingPage(object sender, PreparingPageEventArgs e)
        {
            if (PreparingPage != null)
            {
                PreparingPage(this, e);
            }
        }
        public event EventHandler<PreparedPageEventArgs> PreparedPage;
        private void OnPreparedPage(object sender, PreparedPageEventArgs e)
        {
            if (PreparedPage != null)
            {
                PreparedPage(this, e);
            }
        }

        public PdfPageLoader(Func<int, bool> isPageInViewport)
        {
            _isPageInViewport = isPageInViewport;
        }

        /// <summary>
        /// While true, Load returns without rescheduling, so loading stops until Add or Continue is
        /// called again.
        /// </summary>
        public bool IsSuspended { get; set; }

        public void ContinueToLoadTileRequests()
        {
            if (_pendingRequests.Count > 0)
            {
                PlatformIndependent.BeginInvoke(_uiDispatcher, new Action(() => LoadTileReqeusts()));
            }
        }

        /// <summary>
        /// Schedules the next Load asynchronously rather than calling it, so other dispatcher work
        /// runs between time slices.
        /// </summary>
        public void Continue()
        {
            if (_pending.Count > 0)
            {
                PlatformIndependent.BeginInvoke(_uiDispatcher, new Action(() => Load()));
            }
            else //no more Commands
            {
                // PreparedPage is raised only if PreparingPage was raised first; clearing the flag
                // lets the next run raise PreparingPage again.
                if (HasStartedPreparing)
                {
                    OnPreparedPage(this, new PreparedPageEventArgs());
                    HasStartedPreparing = false;
                }
            }
        }

        List<ItemToLoad> _pending = new List<ItemToLoad>();
        List<TilePageToLoad> _pendingTiles = new List<TilePageToLoad>();
        List<TilePageToLoad> _pendingRequests = new List<TilePageToLoad>();
        private Dictionary<int, bool> _dicIsPrepared = new Dictionary<int, bool>();
        /// <summary>
        /// Per page index; flips to true the first time a tile request for that page is handled, so
        /// PreparingPage fires at most once per page on the tile path.
        /// </summary>
        private Dictionary<int, bool> _dicIsPreparing = new Dictionary<int, bool>();

        private bool HasStartedPreparing { get; set; }

        private class ItemToLoad
        {
            public PdfPageElement PageElement { get; set; }
            public PdfPageLoadingState State { get; set; }
        }

        private class TilePageToLoad
        {
            public int Row { get; set; }
            public int Column { get; set; }
            public double Zoom { get; set; }
            public double VerticalOffset { get; set; }
            public double HorizontalOffset { get; set; }
            public Range ImageRange { get; set; }

            public PdfPageElement PageElement { get; set; }
        }

        /// <summary>
        /// The newest request is inserted at the front, and a page element already queued is not
        /// queued twice.
        /// </summary>
        public void Add(PdfPageElement pageElement, double zoom, double verticalOffset, double horizontaolOffset)
        {
            if (_uiDispatcher == null)
            {
                _uiDispatcher = pageElement.Dispatcher;
            }

            var foundItem = _pendingRequests.Where(item => item.PageElement == pageElement);
            if (!foundItem.Any())
            {
                _pendingRequests.Insert(0, new TilePageToLoad { PageElement = pageElement, Zoom = zoom, VerticalOffset = verticalOffset, HorizontalOffset = horizontaolOffset });
            }

            // Only the first request for an index creates these entries, so later requests do not
            // reset the preparing flag; LoadTileReqeusts indexes them directly and relies on this.
            if (!_dicIsPrepared.ContainsKey(pageElement.Index))
            {
                _dicIsPrepared[pageElement.Index] = false;
                _dicIsPreparing[pageElement.Index] = false;
            }
            ContinueToLoadTileRequests();
        }
        public void Add(PdfPageElement pageElement)
        {
            if (_uiDispatcher == null)
            {
                _uiDispatcher = pageElement.Dispatcher;
            }

            // A page that is already loaded is not queued, but Continue still runs and may close
            // the current run.
            if (!pageElement.IsFullyLoaded)
            {
                var foundItem = _pending.Where(item => item.PageElement == pageElement);
                if (!foundItem.Any())
                {
                    _pending.Insert(0, new ItemToLoad { State = PdfPageLoadingState.Header, PageElement = pageElement });
                }
            }

            Continue();
        }

        public void LoadTileReqeusts()
        {
            // Example: requests inserted for pages 5, 2 and 9 sit as 9, 2, 5; if pages 2 and 5 are
            // visible, page 2 is chosen, and if none is visible, page 9 is.
            var itemsInView = _pendingRequests
               .Where(item => _isPageInViewport == null || _isPageInViewport(item.PageElement.Index))
               .OrderBy(item => item.PageElement.Index);
            var item0 = itemsInView.FirstOrDefault();
            if (item0 == null)
            {
                item0 = _pendingRequests.FirstOrDefault();
            }

            if (item0 != null)
            {
                if (!_dicIsPreparing[item0.PageElement.Index])
                {
                    OnPreparingPage(this, new PreparingPageEventArgs());
                    _dicIsPreparing[item0.PageElement.Index] = true;
                }
                // The request is removed from the queue, and this reschedules itself while any
                // request remains.
                _pendingRequests.Remove(item0);
                ContinueToLoadTileRequests();
            }
        }

        public void Load()
        {
            if (IsSuspended) { return; }

            var itemsInView = _pending
                .Where(item => _isPageInViewport == null || _isPageInViewport(item.PageElement.Index))
                .OrderBy(item => item.PageElement.Index);
            var item0 = itemsInView.FirstOrDefault();
            if (item0 == null)
            {
                item0 = _pending.FirstOrDefault();
            }

            if (item0 != null)
            {
                if (!HasStartedPreparing)
                {
                    OnPreparingPage(this, new PreparingPageEventArgs());
                    HasStartedPreparing = true;
                }
                DateTime start = DateTime.Now;
                while ((DateTime.Now - start).TotalMilliseconds < MAX_MILLISECONDS_TO_RUN)
                {
                    switch (item0.State)
                    {
                        case PdfPageLoadingState.Header:
                            item0.PageElement.LoadHeader();
                            item0.State = PdfPageLoadingState.Commands;
                            break;
                        case PdfPageLoadingState.Commands:
                            // Returns true only when all commands are loaded; otherwise the state
                            // stays Commands and loading resumes on the next step or pass.
                            if (item0.PageElement.ContinueLoadingCommands(TimeSpan.FromMilliseconds(MAX_MILLISECONDS_TO_RUN)))
                            {
                                item0.State = PdfPageLoadingState.Annotations;
                            }
                            break;
                        case PdfPageLoadingState.Annotations:
                            item0.PageElement.LoadAnnotations();
                            item0.State = PdfPageLoadingState.Done;
                            // The item leaves the queue and IsFullyLoaded is set, so a later Add
                            // for this page does not queue it again.
                            _pending.Remove(item0);
                            item0.PageElement.IsFullyLoaded = true;
                            item0.PageElement.FinishTextPage();
                            break;
                    }
                }
                Continue();
            }
        }
    }
}
