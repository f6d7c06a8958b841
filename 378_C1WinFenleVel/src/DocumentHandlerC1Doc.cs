/*
 * Connects a C1PrintDocument to a preview pane. It listens to the document's page events and keeps
 * the pane's page list in step, one PreviewPageC1Doc per document page at the same index. It
 * converts positions and sizes between pane pixels and document render units. It places live input
 * controls over visible pages and routes Enter and Tab keys among them according to the document's
 * forms key settings. Input actions are queued, and a posted window message later triggers
 * ExecuteActions to run them. A subclass wraps a report: for reports with an Rdl2008 model it
 * writes page settings and margins into the report's page and re-renders the report instead of
 * reflowing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using C1.FenleVel;
using C1.Util.Win;
using C1.Win.FenleVel;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Handler for a C1PrintDocument and owner of the input-link collection. Its ICollectionOwner
    /// callbacks are empty, so it does not react to changes in that collection.
    /// </summary>
    internal class DocumentHandlerC1Doc : DocumentHandlerBase, C1.FenleVel.ICollectionOwner
    {
        /// <summary>
        /// The wrapped document. Disposing sets it to null, and later code tests for null to detect
        /// that state.
        /// </summary>
        private C1PrintDocument _doc;
        /// <summary>
        /// Links between input fragments on document pages and the Windows controls shown for them
        /// in the pane, created with this handler as owner.
        /// </summary>
        private RenderInputLinkCollection _inputLinks;
        /// <summary>
        /// Busy section held open on the pane while the document reports a busy state; null when
        /// none is open.
        /// </summary>
        private FenleVelPane.BusySection _paneBusySection = null;
        /// <summary>
        /// Starts true. GetPageMatrixSize clears it the first time a page's X/Y differs from its
        /// row-major position; nothing shown sets it back. TestPageAtMatrixPos chooses its search
        /// method by it.
        /// </summary>
        private bool _untamperedDoc = true;

        /// <summary>
        /// Subscribes to the document's page, busy and style events and to the pane's property
        /// changes. HandleLongOperation is virtual and read here during base construction, so an
        /// override must not depend on fields the subclass has not assigned yet.
        /// </summary>
        public DocumentHandlerC1Doc(FenleVelPane pane, C1PrintDocument doc)
            :
            base(pane)
        {
            _inputLinks = new RenderInputLinkCollection(this);
            _doc = doc;
            _doc.BusyStateChanged += new EventHandler(_doc_BusyStateChanged);
            _doc.PageAdded += new PageEventHandler(_pageAddedHandler);
            _doc.PageChanged += new PageEventHandler(_pageChangedHandler);
            _doc.PageDeleted += new PageEventHandler(_pageDeletedHandler);
            _doc.PagesClear += new EventHandler(_pagesClear);
            _doc.FormsStyleChanged += new EventHandler(_formsStyleChanged);
            if (HandleLongOperation)
            {
                _doc.LongOperation += new LongOperationEventHandler(_longOperationHandler);
            }
            _pane.PropertyChanged += new PropertyChangedEventHandler(_pane_PropertyChanged);
        }

        /// <summary>
        /// Undoes the constructor's subscriptions. Removing a freshly created delegate works
        /// because delegates compare equal by target and method. The busy section is released even
        /// when _doc is already null.
        /// </summary>
        protected override void Disposing()
        {
            if (_doc != null)
            {
                _inputLinks.Clear();
                _doc.BusyStateChanged -= new EventHandler(_doc_BusyStateChanged);
                _doc.PageAdded -= new PageEventHandler(_pageAddedHandler);
                _doc.PageChanged -= new PageEventHandler(_pageChangedHandler);
                _doc.PageDeleted -= new PageEventHandler(_pageDeletedHandler);
                _doc.PagesClear -= new EventHandler(_pagesClear);
                _doc.FormsStyleChanged -= new EventHandler(_formsStyleChanged);
                if (HandleLongOperation)
                {
                    _doc.LongOperation -= new LongOperationEventHandler(_longOperationHandler);
                }
                // Nulling _doc makes a second call skip the whole unsubscribe block.
                _doc = null;
                // Drops any queued actions, so a message already posted finds nothing to run.
                _userActions.Clear();
                if (_pane != null)
                {
                    _pane.PropertyChanged -= new PropertyChangedEventHandler(_pane_PropertyChanged);
                }
            }
            if (_paneBusySection != null)
            {
                _paneBusySection.Dispose();
                _paneBusySection = null;
            }
            base.Disposing();
        }

        /// <summary>
        /// Whether the document's LongOperation event is forwarded to the pane. It is read in both
        /// the constructor and Disposing, so it must return the same value both times or the
        /// subscribe and unsubscribe calls will not match.
        /// </summary>
        protected virtual bool HandleLongOperation
        {
            get { return true; }
        }

        /// <summary>
        /// Private message id in the WM_USER range, posted to the pane's window to signal that
        /// queued user actions are waiting.
        /// </summary>
        internal const int WM_EXECUTE_INPUT_ACTION = (int)Win32.WM_USER + 100;

        /// <summary>
        /// Pairs the kind of user action with the input object it applies to.
        /// </summary>
        internal struct UserAction
        {
            public UserActionEnum Action;
            public RenderInputBase RenderInput;

            public UserAction(UserActionEnum action, RenderInputBase renderInput)
            {
                Action = action;
                RenderInput = renderInput;
            }
        };
        /// <summary>
        /// FIFO queue of pending actions, filled by AddUserAction and drained by ExecuteActions.
        /// </summary>
        private List<UserAction> _userActions = new List<UserAction>();

        /// <summary>
        /// Queues the action and posts a message instead of running it immediately, so it runs
        /// later from the message loop. Each call posts one message. The first message handled runs
        /// everything queued, and later ones find the queue empty. Without a created pane handle no
        /// message is posted and the action just waits in the queue.
        /// </summary>
        internal void AddUserAction(UserActionEnum userAction, RenderInputBase renderInput)
        {
            _userActions.Add(new UserAction(userAction, renderInput));
            if (PreviewPane != null && PreviewPane.IsHandleCreated)
            {
                Win32.PostMessage(PreviewPane.Handle, WM_EXECUTE_INPUT_ACTION, IntPtr.Zero, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Takes items from the front so actions run in the order they were added. Each item is
        /// removed before it runs, so actions queued by a running action are appended and handled
        /// in the same loop.
        /// </summary>
        internal void ExecuteActions()
        {
            while (_userActions.Count > 0)
            {
                UserAction ua = _userActions[0];
                _userActions.RemoveAt(0);
                ExecuteAction(ua.Action, ua.RenderInput);
            }
            _userActions.Clear();
        }

        /// <summary>
        /// Opens a pane busy section when the document becomes busy and closes it when the state
        /// returns to None. No section is opened if the pane is already busy, so this handler never
        /// ends a busy state it did not start.
        /// </summary>
        private void _doc_BusyStateChanged(object sender, EventArgs e)
        {
            if (_pane != null)
            {
                if ((sender as C1PrintDocument).BusyState != BusyStateEnum.None)
                {
                    if (_paneBusySection == null && !_pane.Busy)
                    {
                        _paneBusySection = new FenleVelPane.BusySection(_pane);
                    }
                }
                else if (_paneBusySection != null)
                {
                    _paneBusySection.Dispose();
                    _paneBusySection = null;
                }
            }
        }

        /// <summary>
        /// Pushes the document's FormsStyle to every linked control implementing IScalableControl;
        /// other controls are left unchanged.
        /// </summary>
        private void _formsStyleChanged(object sender, EventArgs e)
        {
            foreach (RenderInputLink link in _inputLinks)
            {
                IScalableControl scalableControl = link.Control as IScalableControl;
                if (scalableControl != null)
                {
                    scalableControl.FormsStyle = _doc.FormsStyle;
                }
            }
        }

        /// <summary>
        /// Scrolling or zooming moves pages on screen, so linked controls must be repositioned and
        /// links on pages that left the view removed.
        /// </summary>
        void _pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PreviewScrollPosition":
                case "ZoomFactor":
                case "ZoomMode":
                    UpdateInputLinks();
                    break;
            }
        }

        /// <summary>
        /// Empties both the pane's page list and all input links inside one
        /// DocumentChangingSection.
        /// </summary>
        void _pagesClear(object sender, EventArgs e)
        {
            using (new DocumentChangingSection(this))
            {
                _pane.Pages.Clear();
                _inputLinks.Clear();
            }
        }

        /// <summary>
        /// Smoothing mode given to every new PreviewPageC1Doc: Default when the compatibility
        /// option asks for it, otherwise HighQuality.
        /// </summary>
        SmoothingMode _getSmoothingMode()
        {
            return this._pane.CompatibilityOptions.DefaultSmoothingMode ? SmoothingMode.Default : SmoothingMode.HighQuality;
        }

        /// <summary>
        /// Inserts at the document page's own index so that pane page i always shows document page
        /// i. UpdateInputLinks relies on this when it indexes _doc.Pages with pane page indexes.
        /// </summary>
        void _pageAddedHandler(object sender, PageEventArgs e)
        {
            using (new DocumentChangingSection(this))
            {
                _pane.Pages.Insert(e.Page.Index, new PreviewPageC1Doc(_doc, e.Page.Index, _getSmoothingMode()));
            }
        }

        /// <summary>
        /// Replaces the preview page at the same index, then repositions input controls, since the
        /// changed page may place its fragments differently.
        /// </summary>
        void _pageChangedHandler(object sender, PageEventArgs e)
        {
            using (new DocumentChangingSection(this))
            {
                _pane.Pages[e.Page.Index] = new PreviewPageC1Doc(_doc, e.Page.Index, _getSmoothingMode());
                UpdateInputLinks();
            }
        }

        /// <summary>
        /// Removes links on the page before the page itself, while the index still refers to the
        /// deleted page.
        /// </summary>
        void _pageDeletedHandler(object sender, PageEventArgs e)
        {
            using (new DocumentChangingSection(this))
            {
                _inputLinks.ClearOnPage(e.Page.Index);
                _pane.Pages.RemoveAt(e.Page.Index);
            }
        }

        /// <summary>
        /// Forwards document progress (fraction complete, cancellable flag) to the pane.
        /// </summary>
        void _longOperationHandler(object sender, LongOperationEventArgs e)
        {
            _pane.OnLongOperation(e.Complete, e.CanCancel);
        }

        public override object Document
        {
            get { return _doc; }
        }

        /// <summary>
        /// The getter returns null when the document, its layout or its page settings are missing.
        /// Otherwise it converts the document settings, using the pane's printer settings when a
        /// pane exists. The setter captures the old settings before assigning, because the getter
        /// reads the current layout. It reflows only when the document is reflowable and
        /// DocumentNeedsReflow reports that the change matters.
        /// </summary>
        public override PageSettings PageSettings
        {
            get
            {
                if (_doc == null || _doc.PageLayout == null || _doc.PageLayout.PageSettings == null)
                {
                    return null;
                }
                return _doc.PageLayout.PageSettings.ToPageSettings(_doc, _pane == null ? null : _pane.PrinterSettings);
            }
            set
            {
                PageSettings oldPageSettings = PageSettings;
                _doc.PageLayout.PageSettings.AssignFrom(value);
                if (Reflowable && DocumentNeedsReflow(oldPageSettings))
                {
                    _doc.Reflow();
                }
            }
        }

        /// <summary>
        /// Page settings can be changed only for a live, reflowable document.
        /// </summary>
        public override bool CanSetPageSettings
        {
            get { return _doc != null && Reflowable; }
        }

        /// <summary>
        /// Fills the pane with one preview page per document page inside a busy section. Progress
        /// is reported as n divided by the page count; with 4 pages the values are 0, 0.25, 0.5 and
        /// 0.75. Exceptions are passed to the pane's HandleException.
        /// </summary>
        public override void RefreshPreview()
        {
            if (_doc.Pages.Count == 0)
            {
                // In case of an empty document call Reflow() to generate the document
                _doc.Reflow();
                // For an empty document, Reflow generates the pages, and this method returns
                // without building preview pages itself.
                return;
            }

            using (new FenleVelPane.BusySection(_pane))
            {
                try
                {
                    _pane.Pages.BeginChanges();
                    // The loop re-reads _doc on every pass, so it stops if _doc becomes null
                    // meanwhile.
                    for (int n = 0; _doc != null && n < _doc.Pages.Count; n++)
                    {
                        _pane.Pages.Add(new PreviewPageC1Doc(_doc, n, _getSmoothingMode()));

                        _pane.OnLongOperation((double)n / _doc.Pages.Count, false);
                    }
                    _pane.Pages.EndChanges();
                }
                catch (Exception ex)
                {
                    _pane.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is (not DisableUserReflow and Reflowable) or
        /// HasGenerateDocumentHandler. A document with a generate handler counts as reflowable even
        /// when user reflow is disabled.
        /// </summary>
        public override bool Reflowable
        {
            get
            {
                return _doc == null ? false : !_doc.DisableUserReflow && _doc.Reflowable || _doc.HasGenerateDocumentHandler;
            }
        }

        /// <summary>
        /// Runs the reflow inside a DocumentChangingSection so the pane treats the page events it
        /// raises as one change. Nothing happens when the document is not reflowable.
        /// </summary>
        public override void Reflow()
        {
            // normally, this call should only be made if reflowable == true
            if (Reflowable)
            {
                using (new DocumentChangingSection(this))
                {
                    _doc.Reflow();
                }
            }
        }

        /// <summary>
        /// The value is in pane pixels and becomes inches by dividing by the pane DPI: horizontal
        /// margins use DpiX, vertical ones use DpiY. For example, 96 px at 96 DPI gives 1 inch. The
        /// method returns false without changes for a non-reflowable document; otherwise it reflows
        /// and returns true.
        /// </summary>
        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            if (!Reflowable)
            {
                return false;
            }

            using (new DocumentChangingSection(this))
            {
                switch (marginIndex)
                {
                    case MarginIndexEnum.Left:
                        _doc.PageLayout.PageSettings.LeftMargin = new Unit(value / _pane.DpiX, UnitTypeEnum.Inch);
                        break;

                    case MarginIndexEnum.Right:
                        _doc.PageLayout.PageSettings.RightMargin = new Unit(value / _pane.DpiX, UnitTypeEnum.Inch);
                        break;

                    case MarginIndexEnum.Top:
                        _doc.PageLayout.PageSettings.TopMargin = new Unit(value / _pane.DpiY, UnitTypeEnum.Inch);
                        break;

                    case MarginIndexEnum.Bottom:
                        _doc.PageLayout.PageSettings.BottomMargin = new Unit(value / _pane.DpiY, UnitTypeEnum.Inch);
                        break;
                }

                _doc.Reflow();
            }

            return true;
        }

        /// <summary>
        /// Gives the page size, content rectangle and header/footer heights in pixels at the pane's
        /// DPI. Header and footer heights are converted from render units with DpiY. A null
        /// document yields empty sizes and zero heights.
        /// </summary>
        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            if (_doc == null)
            {
                pageSize = Size.Empty;
                contentRectangle = RectangleF.Empty;
                headerHeight = footerHeight = 0;
            }
            else
            {
                ResolvedPage page = _doc.Pages[pageIdx].ResolvedPage;
                C1.FenleVel.PrintingUtil.LayoutPage(page, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY, out pageSize, out contentRectangle);
                headerHeight = (float)_doc.FromRU(page.Header.Bounds.Height, UnitTypeEnum.Pixel, _pane.DpiY);
                footerHeight = (float)_doc.FromRU(page.Footer.Bounds.Height, UnitTypeEnum.Pixel, _pane.DpiY);
            }
        }

        /// <summary>
        /// In Matrix layout, counts rows as runs of consecutive pages sharing a Y value, and the
        /// width as the longest run. Page Y values 0,0,1,1,1 give height 2 and width 3. Two runs
        /// with the same Y that are not adjacent count as separate rows. Pages whose X/Y differ
        /// from their computed (column, row) clear _untamperedDoc. For example, Y values 0,0,2 put
        /// the third page in row 1 while its Y is 2.
        /// </summary>
        public override Size GetPageMatrixSize()
        {
            if (_doc == null)
            {
                return Size.Empty;
            }

            if (_pane.PageLayout != PageLayoutEnum.Matrix)
            {
                return base.GetPageMatrixSize();
            }

            Size size = new Size(0, 0);
            // Starting at -1 makes the first page open a new row.
            int y = -1;
            int x = 0;
            foreach (C1Page page in _doc.Pages)
            {
                if (page.Y == y)
                {
                    ++x;
                }
                else
                {
                    x = 1;
                    y = page.Y;
                    ++size.Height;
                }
                size.Width = Math.Max(size.Width, x);

                if (_untamperedDoc && (page.Y != size.Height - 1 || page.X != x - 1))
                {
                    _untamperedDoc = false;
                }
            }

            return size;
        }

        /// <summary>
        /// Reports whether a page occupies the given matrix cell in Matrix layout. _untamperedDoc
        /// is updated only by GetPageMatrixSize, so until that has run the direct search below is
        /// used.
        /// </summary>
        public override bool TestPageAtMatrixPos(FenleVelPane pane, Point page, Size matrix)
        {
            if (_doc == null)
            {
                return false;
            }

            if (pane.PageLayout != PageLayoutEnum.Matrix)
            {
                return base.TestPageAtMatrixPos(pane, page, matrix);
            }

            int pcIdx;
            if (_untamperedDoc)
            {
                // When page coordinates equal matrix positions, every earlier row holds at least
                // one page, so a page in row r has an index of at least r. The search therefore
                // starts at page.Y.
                for (pcIdx = page.Y; pcIdx < _doc.Pages.Count; ++pcIdx)
                {
                    if (_doc.Pages[pcIdx].Y == page.Y && _doc.Pages[pcIdx].X == page.X)
                    {
                        return true;
                    }
                }
                return false;
            }

            // Rebuilds rows the same way GetPageMatrixSize does. Here x holds the last page Y
            // seen, y the row number and offs the column. The walk stops early once it passes the
            // target column or row.
            int x = -1;
            int y = -1;
            int offs = -1;
            foreach (C1Page page1 in _doc.Pages)
            {
                if (page1.Y == x)
                {
                    ++offs;
                }
                else
                {
                    offs = 0;
                    x = page1.Y;
                    ++y;
                }
                if (y == page.Y)
                {
                    if (offs == page.X)
                    {
                        return true;
                    }
                    if (offs > page.X)
                    {
                        return false;
                    }
                }
                else if (y > page.Y)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// The base class yields a pixel offset on the page. This converts it to document render
        /// units with the pane's DPI.
        /// </summary>
        public override bool ClientToDocument(Point pt, out int pageIdx, out PointD ptPage)
        {
            if (!base.ClientToDocument(pt, out pageIdx, out ptPage))
            {
                return false;
            }
            ptPage = new PointD(
                _doc.ToRU(ptPage.X, UnitTypeEnum.Pixel, _pane.DpiX),
                _doc.ToRU(ptPage.Y, UnitTypeEnum.Pixel, _pane.DpiY));
            return true;
        }

        /// <summary>
        /// The reverse of ClientToDocument: render units are converted to pixels at the pane's DPI
        /// before the base class maps them to client coordinates.
        /// </summary>
        public override bool DocumentToClient(int pageIdx, PointD ptPage, out Point pt)
        {
            return base.DocumentToClient(pageIdx,
                _doc.FromRU(ptPage, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY),
                out pt);
        }

        /// <summary>
        /// Converts the location's bounds with the screen DPI from GraphicsUtils rather than the
        /// pane's DPI.
        /// </summary>
        public override bool GetDocumentLocationInfo(IDocumentLocation documentLocation, out int pageIndex, out RectangleF pageRect)
        {
            pageIndex = documentLocation.PageIndex;
            pageRect = _doc.FromRU(documentLocation.Location, UnitTypeEnum.Pixel, GraphicsUtils.ScreenDpiX, GraphicsUtils.ScreenDpiY).ToRectangleF();
            return true;
        }

        /// <summary>
        /// Returns null for an unknown anchor. Otherwise it builds a new anchor info whose bounds
        /// are in pixels at the pane's DPI and tagged with UnitTypeEnum.Pixel.
        /// </summary>
        public override C1AnchorInfo FindAnchor(string anchorName)
        {
            C1AnchorInfo anchorInfo = _doc.FindAnchor(anchorName);
            if (anchorInfo == null)
            {
                return null;
            }
            return new C1AnchorInfo(anchorInfo.Anchor, new DocumentLocation(anchorInfo.DocumentLocation.PageNo,
                anchorInfo.DocumentLocation.PageIndex,
                _doc.FromRU(anchorInfo.DocumentLocation.Bounds, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY),
                UnitTypeEnum.Pixel, _pane.DpiX));
        }

        /// <summary>
        /// Returns the page's hyperlink collection, or null when the page has none.
        /// </summary>
        public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
        {
            C1HyperlinkInfoCollection coll = _doc.Pages[pageIdx].GetHyperlinks();
            if (coll == null)
            {
                return null;
            }
            foreach (C1HyperlinkInfo info in coll)
            {
                foreach (C1HyperlinkInfo.Area area in info.Areas)
                {
                    _doc.FromRU(area.Region, UnitTypeEnum.Pixel, _pane.DpiX, _pane.DpiY);
                }
            }
            return coll;
        }

        /// <summary>
        /// The visited-document history stores this document type; VisitedDocumentStorageC1Doc
        /// recreates it from the stream written by SaveDocumentToStream.
        /// </summary>
        protected override Type GetVisitedDocumentStorageType()
        {
            return typeof(VisitedDocumentStorageC1Doc);
        }

        protected override void SaveDocumentToStream(Stream stream)
        {
            _doc.Save(stream);
        }

        /// <summary>
        /// A non-empty document title replaces the caption and marks it as not automatic. An empty
        /// title leaves both arguments unchanged.
        /// </summary>
        public override void BuildVisitedDocumentCaption(ref string documentCaption, ref bool hasAutoDocumentCaption)
        {
            if (_doc.DocumentInfo.Title.Length > 0)
            {
                documentCaption = _doc.DocumentInfo.Title;
                hasAutoDocumentCaption = false;
            }
        }

        // doesn't check for input fragment, only adjusts bounds on existing
        // control
        void UpdateInputLink(RenderInputLink link, Rectangle rc)
        {
            // The area a control may occupy is the page body when ClipPage is set, otherwise the
            // whole page. The control rectangle is cut to that area in client coordinates. If the
            // area cannot be converted, the rectangle is used uncut.
            RectangleD rd;
            if (_doc.ClipPage)
            {
                rd = link.Page.ResolvedPage.Body.Bounds;
            }
            else
            {
                rd = new RectangleD(0, 0, link.Page.ResolvedPage.FullWidth, link.Page.ResolvedPage.FullHeight);
            }
            Rectangle prc = Rectangle.Empty;
            if (DocumentToClient(link.PageIndex, rd, out prc))
            {
                rc.Intersect(prc);
            }
            link.InitControl(_pane, rc);
        }

        /// <summary>
        /// Works in two passes with layout suspended so that many control moves cause one layout.
        /// The first pass keeps and repositions links on visible pages and disposes the rest. The
        /// second pass creates links for fragments on visible pages that have none yet. Tab indexes
        /// are renumbered at the end.
        /// </summary>
        void UpdateInputLinks()
        {
            // update existing input controls
            _pane.SuspendLayout();         // --- temporarily disable layout ----
            // Walks backwards so RemoveAt does not shift links that have not been visited yet.
            for (var i = _inputLinks.Count - 1; i >= 0; --i)
            {
                RenderInputLink link = _inputLinks[i];
                int pageIdx = link.PageIndex;
                // A link is kept only when it belongs to a page (index not -1), that page is at
                // least partly visible, and its bounds convert to client coordinates; otherwise
                // its control is disposed.
                if (pageIdx != -1 && _pane.GetPageVisibility(pageIdx) > 0)
                {
                    Rectangle rc = Rectangle.Empty;
                    if (DocumentToClient(pageIdx, link.InnerBoundsOnPage, out rc))
                    {
                        UpdateInputLink(link, rc);
                        continue;
                    }
                }
                link.Dispose();
                _inputLinks.RemoveAt(i);
            }

            // add new
            for (var i = 0; i < _pane.Pages.Count; ++i)
            {
                if (_pane.GetPageVisibility(i) <= 0)
                {
                    continue;
                }
                // Indexes document pages with the pane's page index, which relies on the two lists
                // staying in step.
                List<RenderInputFragment> rifs = _doc.Pages[i].GetInputFragments(false);
                foreach (RenderInputFragment rif in rifs)
                {
                    Rectangle rc = Rectangle.Empty;
                    // IndexByFragment skips fragments that already kept their link in the first
                    // pass, so no fragment gets two controls.
                    if (DocumentToClient(i, rif.InnerBoundsOnPage, out rc) &&
                        _inputLinks.IndexByFragment(rif) == -1)
                    {
                        RenderInputLink newLink = new RenderInputLink(rif);
                        UpdateInputLink(newLink, rc);
                        _inputLinks.Add(newLink);
                    }
                }
            }

            _inputLinks.UpdateTabIndex();
            _pane.ResumeLayout();       // ---- restore layout processing ---
        }

        /// <summary>
        /// When the pane itself is not focused, Enter is handled only if one of the linked input
        /// controls has focus. In Tab mode the key is rewritten to Tab and treated as a forward
        /// Tab. In accept-button mode the focused control's page button wins over the document's
        /// button. When the pane has focus, only the document's button applies. It returns false
        /// when nothing handled the key.
        /// </summary>
        internal override bool ProcessEnter(ref Keys keyData)
        {
            RenderInputLink link = null;
            if (!_pane.Focused)
            {
                link = _inputLinks.FocusedLink;
                if (link == null)
                {
                    return false;
                }
            }
            switch (_doc.FormsKeyActionEnter)
            {
                case FormsKeyActionEnterEnum.Tab:
                    keyData = Keys.Tab;
                    return ProcessTab(true);

                case FormsKeyActionEnterEnum.InvokeAcceptButton:
                    RenderInputButton but = null;
                    if (link != null)
                    {
                        but = link.Page.AcceptButton;
                    }
                    if (but == null)
                    {
                        but = _doc.AcceptButton;
                    }
                    if (but != null)
                    {
                        ExecuteAction(UserActionEnum.MouseClick, but);
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Moves focus out of the preview to the next or previous tab stop among the parent's
        /// controls, starting from the PrintPreviewControl if there is one, else from the pane.
        /// Wrapping is on and nested controls are skipped.
        /// </summary>
        void GotoNextControl(bool forward)
        {
            if (_pane == null) return;
            var ppc = _pane.PrintPreviewControl;

            Control c = ppc != null ? (Control)ppc : (Control)_pane;
            if (c.Parent == null) return;
            c.Parent.SelectNextControl(c, forward, true, false, true);
        }

        /// <summary>
        /// Starts from the ordinary tab order among the pane's child controls. FormsKeyActionTab
        /// then replaces that choice only when focus sits on the first or last fragment of a page
        /// or of the document. It returns false, leaving default handling, when no fragment is
        /// focused or no target is found.
        /// </summary>
        internal override bool ProcessTab(bool forward)
        {
            RenderInputFragment frFocused = _inputLinks.FocusedFragment;
            if (frFocused == null)
            {
                return false;
            }
            // Page and document boundary fragments are looked up once for the comparisons below.
            RenderInputFragment frFirstOnPage = _doc.FindInputFragment(frFocused.PageIndex, true);
            RenderInputFragment frLastOnPage = _doc.FindInputFragment(frFocused.PageIndex, false);
            RenderInputFragment frFirstInDoc = _doc.FindInputFragment(0, true);
            RenderInputFragment frLastInDoc = _doc.FindInputFragment(_doc.Pages.Count - 1, false);
            RenderInputFragment frNext = null;

            //=== controls => get next by rules ===
            Control c = _pane.GetNextControl(_inputLinks.FocusedLink.Control, forward);
            // frNext stays null when the next control is not one of the linked input controls.
            if (c != null)
            {
                RenderInputLink nl = _inputLinks.FindByControl(c);
                if (nl != null)
                {
                    frNext = nl.Fragment;
                }
            }
            switch (_doc.FormsKeyActionTab)
            {
                // None: at a page edge in the direction of travel, focus stays on the same
                // fragment.
                case FormsKeyActionTabEnum.None:
                    // keep repetitively focusing same input rendering objects
                    if (!forward && frFocused == frFirstOnPage)
                    {
                        frNext = frFocused;
                    }
                    else if (forward && frFocused == frLastOnPage)
                    {
                        frNext = frFocused;
                    }
                    break;

                // Rewind: focus cycles within the current page.
                case FormsKeyActionTabEnum.Rewind:
                    if (forward && frFocused == frLastOnPage)
                    {
                        // repeat accessing the first focusable object on current page
                        frNext = frFirstOnPage;
                    }
                    else if (!forward && frFocused == frFirstOnPage)
                    {
                        // repeat accessing the last focusable object on current page
                        frNext = frLastOnPage;
                    }
                    break;
                // NextControl: at a page edge, focus leaves the preview, and true is returned so
                // the key is not processed further.
                case FormsKeyActionTabEnum.NextControl:
                    if (forward && frFocused == frLastOnPage || !forward && frFocused == frFirstOnPage)
                    {
                        GotoNextControl(forward);
                        return true;            // make sure that focus isn't changed
                    }
                    break;

                // NextScreen: at a page edge, focus moves to the boundary fragment
                // FindInputFragment returns for the adjacent page. At either end of the document
                // it stays put.
                case FormsKeyActionTabEnum.NextScreen:
                    if (forward)
                    {
                        if (frFocused == frLastInDoc)
                        {
                            // keep showing last fragment
                            frNext = frFocused;
                        }
                        else if (frFocused == frLastOnPage)
                        {
                            frNext = _doc.FindInputFragment(frFocused.PageIndex + 1, true);
                        }
                    }
                    else
                    {
                        if (frFocused == frFirstInDoc)
                        {
                            // keep showing first fragment
                            frNext = frFocused;
                        }
                        else if (frFocused == frFirstOnPage)
                        {
                            frNext = _doc.FindInputFragment(frFocused.PageIndex - 1, false);
                        }
                    }
                    break;

                // Wrap: like NextScreen, but at the document's ends focus jumps to the opposite
                // end. For example, Tab on the last fragment in the document goes to the first.
                case FormsKeyActionTabEnum.Wrap:
                    if (forward)
                    {
                        if (frFocused == frLastInDoc)
                        {
                            // wrap around
                            frNext = frFirstInDoc;
                        }
                        else if (frFocused == frLastOnPage)
                        {
                            frNext = _doc.FindInputFragment(frFocused.PageIndex + 1, true);
                        }
                    }
                    else
                    {
                        if (frFocused == frFirstInDoc)
                        {
                            // wrap around
                            frNext = frLastInDoc;
                        }
                        else if (frFocused == frFirstOnPage)
                        {
                            frNext = _doc.FindInputFragment(frFocused.PageIndex - 1, false);
                        }
                    }
                    break;

                // Page: crosses to adjacent pages like NextScreen, but at the document's ends it
                // moves focus out of the preview instead.
                case FormsKeyActionTabEnum.Page:
                    if (forward)
                    {
                        if (frFocused == frLastInDoc)
                        {
                            GotoNextControl(forward);
                            return true;            // make sure that focus isn't changed 
                        }
                        else if (frFocused == frLastOnPage)
                        {
                            frNext = _doc.FindInputFragment(frFocused.PageIndex + 1, true);
                        }
                    }
                    else
                    {
                        if (frFocused == frFirstInDoc)
                        {
                            GotoNextControl(forward);
                            return true;            // make sure that focus isn't changed 
                        }
                        else if (frFocused == frFirstOnPage)
                        {
                            frNext = _doc.FindInputFragment(frFocused.PageIndex - 1, false);
                        }
                    }
                    break;
            }
            if (frNext != null)
            {
                SetFocus(frNext);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ignores null fragments and fragments from another document. If the fragment's page is
        /// not visible, the pane is scrolled to start at that page. Then the fragment's rectangle
        /// is brought into view, and its control is focused when a link for it exists.
        /// </summary>
        public void SetFocus(RenderInputFragment inputFragment)
        {
            if (inputFragment == null || inputFragment.Document != _doc)
            {
                return;
            }

            // Process pane here
            int pageIdx = inputFragment.PageIndex;
            if (_pane.GetPageVisibility(pageIdx) <= 0)
            {
                _pane.StartPageIdx = pageIdx;
            }

            Rectangle rc = Rectangle.Empty;
            if (DocumentToClient(pageIdx, inputFragment.InnerBoundsOnPage, out rc))
            {
                _pane.MakeClientVisible(rc);
                RenderInputLink link = _inputLinks.FindByFragment(inputFragment);
                if (link != null)
                {
                    link.Control.Focus();
                }
            }
        }

        /// <summary>
        /// Every input action matching the user action and having a handler raises the pane's forms
        /// event, and its handler runs unless that event cancels. Several matches each get their
        /// own event. When none match, the event is still raised once with a null action, and its
        /// cancel result is not used.
        /// </summary>
        public void ExecuteAction(UserActionEnum userAction, RenderInputBase ro)
        {
            bool cancel;
            bool executed = false;
            if (ro.HasInputActions)
            {
                foreach (InputAction ia in ro.InputActions)
                {
                    if (ia.UserAction == userAction && ia.ActionHandler != null)
                    {
                        executed = true;
                        _pane.OnFormsUserAction(ro, userAction, ia, out cancel);
                        if (!cancel)
                        {
                            _pane.DoDocumentAction(ia.ActionHandler);
                        }
                    }
                }
            }
            if (!executed)
            {
                _pane.OnFormsUserAction(ro, userAction, null, out cancel);
            }
        }

        #region ICollectionOwner Members
        /// <summary>
        /// Collection notifications are accepted and ignored.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }
        #endregion
    }

    /// <summary>
    /// Recreates a document for the visited-document history: the stream is passed both to
    /// NewC1PrintDocument and to Load on the resulting document.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class VisitedDocumentStorageC1Doc : VisitedDocumentStorage
    {
        protected override object CreateDocument(Stream stream)
        {
            var doc = FenleVelPane.NewC1PrintDocument(stream);
            doc.Load(stream);
            return doc;
        }
    }
}
namespace C1.Win.FenleVel
{
    /// <summary>
    /// Handler for a report: the base class manages the report's BeldaTorInternal document, while
    /// page settings and re-rendering go through the report. _rep2008 is null unless the report is
    /// an Rdl2008 report.
    /// </summary>
    internal class DocumentHandlerFendaRioReport : DocumentHandlerC1Doc
    {
        private C1.FendaRio.FendaRioReportBase _rep;
        private C1.FendaRio.Rdl2008.FendaRioReport _rep2008;

        public DocumentHandlerFendaRioReport(FenleVelPane pane, C1.FendaRio.FendaRioReportBase rep) :
            base(pane, rep.BeldaTorInternal)
        {
            _rep = rep;
            _rep2008 = rep as C1.FendaRio.Rdl2008.FendaRioReport;
            // Progress comes from the report's own LongOperation event; HandleLongOperation
            // returning false keeps the base from also subscribing to the inner document's event.
            _rep.LongOperation += new C1.FenleVel.LongOperationEventHandler(_rep_LongOperation);
        }

        /// <summary>
        /// Unsubscribes from the report before the base class releases the document.
        /// </summary>
        protected override void Disposing()
        {
            if (_rep != null)
            {
                _rep.LongOperation -= new C1.FenleVel.LongOperationEventHandler(_rep_LongOperation);
            }
            _rep = null;
            _rep2008 = null;
            base.Disposing();
        }

        protected override bool HandleLongOperation
        {
            get { return false; }
        }

        void _rep_LongOperation(object sender, C1.FenleVel.LongOperationEventArgs e)
        {
            _pane.OnLongOperation(e.Complete, e.CanCancel);
        }

        /// <summary>
        /// Always false, so each member below falls through to the _rep2008 check.
        /// </summary>
        private bool IsDocumentReflowable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Exposes the report itself rather than the inner print document.
        /// </summary>
        public override object Document
        {
            get
            {
                return _rep;
            }
        }

        /// <summary>
        /// For Rdl2008 reports, sets Landscape when the printable area's orientation differs from
        /// the report page's. For example, a printable area 850 wide by 1100 high with an 11 by 8.5
        /// inch report page makes Landscape true. It never sets Landscape to false.
        /// </summary>
        public override PageSettings PageSettings
        {
            get
            {
                if (IsDocumentReflowable)
                {
                    return base.PageSettings;
                }
                // 112727 - override PageSettings for TalleRen
                else if (_rep2008 != null)
                {
                    PageSettings ps = base.PageSettings;
                    if ((ps.PrintableArea.Width > ps.PrintableArea.Height) != (_rep2008.Page.PageWidth.ToInches() > _rep2008.Page.PageHeight.ToInches()))
                    {
                        ps.Landscape = true;
                    }
                    return ps;
                }
                return base.PageSettings;
            }

            // For Rdl2008 reports, copies the new size and margins into the report's page model
            // and re-renders. Other reports use the base behaviour.
            set
            {
                if (IsDocumentReflowable)
                {
                    base.PageSettings = value;
                }
                else if (_rep2008 != null)
                {
                    C1.FenleVel.C1PageSettings ps = new C1.FenleVel.C1PageSettings(value);
                    C1.FendaRio.Rdl2008.Page p = _rep2008.Page;
                    p.PageWidth = ps.Width;
                    p.PageHeight = ps.Height;
                    p.LeftMargin = ps.LeftMargin;
                    p.RightMargin = ps.RightMargin;
                    p.TopMargin = ps.TopMargin;
                    p.BottomMargin = ps.BottomMargin;
                    _rep.Render();
                }
                else
                {
                    base.PageSettings = value;
                }
            }
        }

        /// <summary>
        /// Page settings are editable only for Rdl2008 reports.
        /// </summary>
        public override bool CanSetPageSettings
        {
            get
            {
                return IsDocumentReflowable || null != _rep2008;
            }
        }

        /// <summary>
        /// Rdl2008 reports count as reflowable because their page model can be changed and
        /// re-rendered.
        /// </summary>
        public override bool Reflowable
        {
            get
            {
                return IsDocumentReflowable || _rep2008 != null;
            }
        }

        /// <summary>
        /// Each pixel margin is divided by the pane's DpiX to give inches, e.g. 48 px at 96 DPI is
        /// 0.5 inch. The report is then re-rendered inside a DocumentChangingSection. Reports
        /// without an Rdl2008 model return false unchanged.
        /// </summary>
        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            if (IsDocumentReflowable)
            {
                return base.SetPageMargin(marginIndex, value);
            }
            else if (_rep2008 != null)
            {
                using (new DocumentChangingSection(this))
                {
                    // update report model and re-render
                    switch (marginIndex)
                    {
                        case MarginIndexEnum.Left:
                            _rep2008.Page.LeftMargin = new C1.FendaRio.ReportSize(C1.FendaRio.ReportSizeType.Inches, value / _pane.DpiX);
                            break;

                        case MarginIndexEnum.Right:
                            _rep2008.Page.RightMargin = new C1.FendaRio.ReportSize(C1.FendaRio.ReportSizeType.Inches, value / _pane.DpiX);
                            break;

                        case MarginIndexEnum.Top:
                            _rep2008.Page.TopMargin = new C1.FendaRio.ReportSize(C1.FendaRio.ReportSizeType.Inches, value / _pane.DpiX);
                            break;

                        case MarginIndexEnum.Bottom:
                            _rep2008.Page.BottomMargin = new C1.FendaRio.ReportSize(C1.FendaRio.ReportSizeType.Inches, value / _pane.DpiX);
                            break;
                    }
                    _rep.Render();
                }
                return true;
            }
            return false;
        }

        public override void RefreshPreview()
        {
            // Render only while the report is still empty; after an error the page
            // collection is reset and rendering again would repeat the error messages.
            if (_rep.IsEmpty)
            {
                _rep.Render();
                return;
            }

            // A report that already has pages gets preview pages built from its inner document by
            // the base.
            base.RefreshPreview();
        }

        /// <summary>
        /// Reports are regenerated by rendering rather than by reflowing the inner document.
        /// </summary>
        public override void Reflow()
        {
            if (IsDocumentReflowable)
            {
                base.Reflow();
            }
            else
            {
                _rep.Render();
            }
        }
    }
}
