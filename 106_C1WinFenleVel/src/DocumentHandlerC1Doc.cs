/*
 * Connects a C1PrintDocument to a FenleVelPane so the pane can preview it. Handlers on the
 * document's page events keep the pane's Pages list matched to the document's pages, index for
 * index, and a busy section is held on the pane while the document is not idle. Input fragments on
 * visible pages get overlay controls (RenderInputLink) placed in client coordinates. These are
 * repositioned on scroll, zoom and page changes, and driven by Enter and Tab handling that follows
 * the document's forms settings. User actions can be queued, with a window message posted to the
 * pane, and then run in order by ExecuteActions.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;

using C1.FenleVel;
using C1.Util.Win;

namespace C1.Win.FenleVel
{
	#region DocumentHandlerC1Doc class

	/// <summary>
	/// Holds the document, subscribes to its events in the constructor, and unsubscribes in
	/// Disposing. After disposal _doc is null, so the members that check it return empty results.
	/// </summary>
	internal class DocumentHandlerC1Doc : DocumentHandlerBase, ICollectionOwner
	{
		/// <summary>
		/// Equals 0x0400 + 100 = 0x464; AddUserAction posts it to the preview pane's window to
		/// signal that user actions are queued.
		/// </summary>
		internal const int WM_EXECUTE_INPUT_ACTION = 0x0400 /* WM_USER */ + 100;

		#region ** fields

		private C1PrintDocument _doc;
		/// <summary>
		/// Starts true and is cleared by GetPageMatrixSize as soon as a page's X/Y differ from the
		/// column/row counted in page order; nothing here sets it back to true.
		/// </summary>
		private bool _untamperedDoc = true;

		/// <summary>
		/// Overlay controls for input fragments of visible pages; UpdateInputLinks adds,
		/// repositions and disposes them.
		/// </summary>
		private RenderInputLinkCollection _inputLinks;
		/// <summary>
		/// FIFO queue filled by AddUserAction and drained by ExecuteActions.
		/// </summary>
		List<UserAction> _userActions = new List<UserAction>();

		/// <summary>
		/// Non-null only while this handler has put the pane into a busy state for a non-idle
		/// document.
		/// </summary>
		private FenleVelPane.BusySection _paneBusySection;

		#endregion

		#region ** ctor

		public DocumentHandlerC1Doc(FenleVelPane pane, C1PrintDocument doc)
			: base(pane)
		{
			_inputLinks = new RenderInputLinkCollection(this);

			_doc = doc;
			_doc.BusyStateChanged += new EventHandler(_doc_BusyStateChanged);
			_doc.PageAdded += new PageEventHandler(_pageAddedHandler);
			_doc.PageChanged += new PageEventHandler(_pageChangedHandler);
			_doc.PageDeleted += new PageEventHandler(_pageDeletedHandler);
			_doc.PagesClear += new EventHandler(_pagesClear);
			_doc.LongOperation += new C1.FenleVel.LongOperationEventHandler(_longOperationHandler);
			_doc.FormsStyleChanged += new EventHandler(_formsStyleChanged);

			_pane.PropertyChanged += new PropertyChangedEventHandler(_pane_PropertyChanged);
		}

		#endregion

		#region ** internal

		/// <summary>
		/// The action is always queued, but the message is posted only when the pane's window
		/// exists; otherwise it waits until ExecuteActions is called.
		/// </summary>
		internal void AddUserAction(UserActionEnum userAction, RenderInputBase renderInput)
		{
			_userActions.Add(new UserAction(userAction, renderInput));
			if (PreviewPane != null && PreviewPane.IsHandleCreated)
			{
				Win32.PostMessage(PreviewPane.Handle, WM_EXECUTE_INPUT_ACTION, IntPtr.Zero, IntPtr.Zero);
			}
		}

		internal void ExecuteActions()
		{
			// Each item is removed before it runs, and Count is checked again on every pass.
			// Actions queued while another executes are therefore run by the same loop, in order.
			while (_userActions.Count > 0)
			{
				UserAction ua = _userActions[0];
				_userActions.RemoveAt(0);
				ExecuteAction(ua.Action, ua.RenderInput);
			}
			_userActions.Clear();
		}

		#endregion

		#region ** _doc events

		private void _doc_BusyStateChanged(object sender, EventArgs e)
		{
			if (_pane == null)
				return;

			// Idle closes the section this handler opened. A non-idle state opens one only if none
			// is held and the pane is not already busy.
			if (_doc.BusyState == BusyStateEnum.Idle)
			{
				if (_paneBusySection != null)
				{
					_paneBusySection.Dispose();
					_paneBusySection = null;
				}
			}
			else
			{
				if (_paneBusySection == null && !_pane.Busy)
					_paneBusySection = new FenleVelPane.BusySection(_pane);
			}
		}

		/// <summary>
		/// Only controls that implement IScalableControl receive the document's new FormsStyle;
		/// other controls are left unchanged.
		/// </summary>
		private void _formsStyleChanged(object sender, EventArgs e)
		{
			foreach (RenderInputLink inputLink in _inputLinks)
			{
				IScalableControl sc = inputLink.Control as IScalableControl;
				if (sc != null)
					sc.FormsStyle = _doc.FormsStyle;
			}
		}

		#endregion

		#region ** _pane events

		/// <summary>
		/// Scrolling and zoom move pages on screen, so overlay controls must be repositioned,
		/// clipped or dropped.
		/// </summary>
		private void _pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "PreviewScrollPosition" ||
				e.PropertyName == "ZoomFactor" ||
				e.PropertyName == "ZoomMode")
			{
				UpdateInputLinks();
			}
		}

		#endregion

		/// <summary>
		/// Removing with a new delegate instance works because delegates compare equal by target
		/// and method. The busy section is released even if _doc was already null.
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
				_doc.LongOperation -= new C1.FenleVel.LongOperationEventHandler(_longOperationHandler);
				_doc.FormsStyleChanged -= new EventHandler(_formsStyleChanged);
				_doc = null;

				_userActions.Clear();

				if (_pane != null) _pane.PropertyChanged -= new PropertyChangedEventHandler(_pane_PropertyChanged);
			}
			if (_paneBusySection != null)
			{
				_paneBusySection.Dispose();
				_paneBusySection = null;
			}

			base.Disposing();
		}

		#region ** C1PrintDocument -> PreviewPane notifications

		private void _pagesClear(object sender, EventArgs e)
		{
			// Pane pages and input links are cleared together within one DocumentChangingSection.
			using (DocumentChangingSection changingSection = new DocumentChangingSection(this))
			{
				_pane.Pages.Clear();
				_inputLinks.Clear();
			}
		}

		/// <summary>
		/// DefaultSmoothingMode set in CompatibilityOptions selects Default; otherwise HighQuality
		/// is used.
		/// </summary>
		private System.Drawing.Drawing2D.SmoothingMode _getSmoothingMode()
		{
			return _pane.CompatibilityOptions.DefaultSmoothingMode ? System.Drawing.Drawing2D.SmoothingMode.Default : System.Drawing.Drawing2D.SmoothingMode.HighQuality;
		}

		private void _pageAddedHandler(object sender, PageEventArgs e)
		{
			using (DocumentChangingSection changingSection = new DocumentChangingSection(this))
			{
				// Inserting at the document page's own index keeps _pane.Pages[i] paired with
				// _doc.Pages[i].
				_pane.Pages.Insert(e.Page.Index, new PreviewPageC1Doc(_doc, e.Page.Index, _getSmoothingMode()));
			}
		}

		private void _pageChangedHandler(object sender, PageEventArgs e)
		{
			using (DocumentChangingSection changingSection = new DocumentChangingSection(this))
			{
				_pane.Pages[e.Page.Index] = new PreviewPageC1Doc(_doc, e.Page.Index, _getSmoothingMode());
				// The replaced page may have new input fragments or bounds, so the overlay links
				// are rebuilt.
				UpdateInputLinks();
			}
		}

		private void _pageDeletedHandler(object sender, PageEventArgs e)
		{
			using (DocumentChangingSection changingSection = new DocumentChangingSection(this))
			{
				// Links are dropped while the index still names the deleted page, before the
				// pane's pages shift down.
				_inputLinks.ClearOnPage(e.Page.Index);
				_pane.Pages.RemoveAt(e.Page.Index);
			}
		}

		private void _longOperationHandler(object sender, C1.FenleVel.LongOperationEventArgs e)
		{
			_pane.OnLongOperation(e.Complete, e.CanCancel);
		}

		#endregion

		#region ** PreviewDocumentHandlerBase overrides

		public override object Document
		{
			get { return _doc; }
		}

		/// <summary>
		/// The getter converts the document's page settings against the pane's printer settings
		/// when a pane exists, and returns null if any link in the chain is missing.
		/// </summary>
		public override PageSettings PageSettings
		{
			get
			{
				if (_doc == null || _doc.PageLayout == null || _doc.PageLayout.PageSettings == null)	
					return null;
				return _doc.PageLayout.PageSettings.ToPageSettings(_doc, _pane == null ? null : _pane.PrinterSettings);
			}
			set
			{
				// The old settings are read first because AssignFrom overwrites the document's
				// settings in place. DocumentNeedsReflow compares against them.
				PageSettings oldPageSettings = PageSettings;
				_doc.PageLayout.PageSettings.AssignFrom(value);

				if (Reflowable && DocumentNeedsReflow(oldPageSettings))
				{
					_doc.Reflow();
				}
			}
		}

		public override bool CanSetPageSettings
		{
			get
			{
				return _doc != null && Reflowable;
			}
		}

		/// <summary>
		/// An empty document is reflowed instead of listed. Otherwise a preview page is added for
		/// each document page inside one Begin/EndChanges batch. Progress is reported as i/Count;
		/// for 4 pages that is 0, 0.25, 0.5 and 0.75.
		/// </summary>
		public override void RefreshPreview()
		{
			if (_doc.Pages.Count == 0)
			{
				_doc.Reflow();
				return;
			}

			_pane.Pages.BeginChanges();
			for (int i = 0; i < _doc.Pages.Count; ++i)
			{
				_pane.Pages.Add(new PreviewPageC1Doc(_doc, i, _getSmoothingMode()));
				_pane.OnLongOperation((double)i / _doc.Pages.Count, false);
			}
			_pane.Pages.EndChanges();
		}

		/// <summary>
		/// With DisableUserReflow set, reflow is allowed only if the document has a
		/// generate-document handler; a null document is never reflowable.
		/// </summary>
		public override bool Reflowable
		{
			get
			{
				if (_doc == null)
				{
					return false;
				}
				if (_doc.DisableUserReflow)
				{
					return _doc.HasGenerateDocumentHandler;
				}
				return true;
			}
		}
		public override void Reflow()
		{
			if (Reflowable)
			{
				using (DocumentChangingSection changingSection = new DocumentChangingSection(this))
				{
					_doc.Reflow();
				}
			}
		}

		/// <summary>
		/// value is in pane pixels and is turned into inches using the DPI of its axis, so 96 px at
		/// 96 DPI gives a 1-inch margin. A margin index not matched below still causes a reflow and
		/// returns true.
		/// </summary>
		public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
		{
			if (!Reflowable)
				return false;

			using (DocumentChangingSection changingSection = new DocumentChangingSection(this))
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
		/// Page size and content rectangle come out in points at the pane's DPI. Header and footer
		/// heights are converted from document resolved units the same way.
		/// </summary>
		public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle,
			out float headerHeight, out float footerHeight)
		{
			if (_doc == null)
			{
				pageSize = Size.Empty;
				contentRectangle = RectangleF.Empty;
				headerHeight = footerHeight = 0;
				return;
			}

			C1.FenleVel.ResolvedPage page = _doc.Pages[pageIdx].ResolvedPage;
			PrintingUtil.LayoutPage(page, UnitTypeEnum.Point, _pane.DpiX, _pane.DpiY,
				out pageSize, out contentRectangle);
			headerHeight = (float)_doc.FromRU(page.Header.Bounds.Height, UnitTypeEnum.Point, _pane.DpiY);
			footerHeight = (float)_doc.FromRU(page.Footer.Bounds.Height, UnitTypeEnum.Point, _pane.DpiY);
		}

		/// <summary>
		/// In Normal layout, consecutive pages with the same Y form one row. Height counts row
		/// changes and Width is the longest row. For pages with Y 0,0,1 the result is 2×2.
		/// </summary>
		public override Size GetPageMatrixSize()
		{
			if (_doc == null)
				return Size.Empty;

			if (_pane.PageLayout != PageLayoutEnum.Normal)
				return base.GetPageMatrixSize();

			Size pageMatrixSize = new Size(0, 0);

			int lastY = -1;
			int col = 0;
			foreach (C1Page p in _doc.Pages)
			{
				if (p.Y == lastY)
				{
					++col;
				}
				else
				{
					col = 1;
					lastY = p.Y;
					++pageMatrixSize.Height;
				}
				pageMatrixSize.Width = Math.Max(pageMatrixSize.Width, col);

				// The document stays untampered only if each page sits at exactly the row and
				// column its position in order implies. Y values 0 then 5 still count as two rows,
				// but clear the flag because 5 ≠ 1.
				if (_untamperedDoc && (p.Y != pageMatrixSize.Height - 1 || p.X != col - 1))
					_untamperedDoc = false;
			}

			return pageMatrixSize;
		}

		public override bool TestPageAtMatrixPos(FenleVelPane pane, Point page, Size matrix)
		{
			if (_doc == null)
				return false;

			if (pane.PageLayout != PageLayoutEnum.Normal)
				return base.TestPageAtMatrixPos(pane, page, matrix);

			int i;
			// When untampered, each row holds at least one page, so a page in row r has an index
			// of at least r. The scan can therefore start at page.Y.
			if (_untamperedDoc)
			{
				for (i = page.Y; i < _doc.Pages.Count; ++i)
					if (_doc.Pages[i].Y == page.Y && _doc.Pages[i].X == page.X) return true;
				return false;
			}

			// Otherwise rows and columns are recounted the same way GetPageMatrixSize does. The
			// scan stops early once it passes the target column in the target row, or passes the
			// target row.
			int lastY = -1;
			int lastRow = -1;
			int lastCol = -1;
			foreach (C1Page p in _doc.Pages)
			{
				if (p.Y == lastY)
				{
					++lastCol;
				}
				else
				{
					lastCol = 0;
					lastY = p.Y;
					++lastRow;
				}

				if (lastRow == page.Y)
				{
					if (lastCol == page.X)
						return true;
					if (lastCol > page.X)
						return false;
				}
				else if (lastRow > page.Y)
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// The base gives a page point in points; it is converted to the document's resolved units.
		/// DocumentToClient does the reverse before calling the base.
		/// </summary>
		public override bool ClientToDocument(Point pt, out int pageIdx, out PointD ptPage)
		{
			if (!base.ClientToDocument(pt, out pageIdx, out ptPage))
				return false;
	
			ptPage = new PointD(_doc.ToRU(ptPage.X, UnitTypeEnum.Point, _pane.DpiX),
				_doc.ToRU(ptPage.Y, UnitTypeEnum.Point, _pane.DpiY));
			return true;
		}

		public override bool DocumentToClient(int pageIdx, PointD ptPage, out Point pt)
		{
			return base.DocumentToClient(pageIdx, _doc.FromRU(ptPage, UnitTypeEnum.Point, _pane.DpiX, _pane.DpiY), out pt);
		}

		/// <summary>
		/// Uses screen DPI rather than the pane's DPI and always reports success.
		/// </summary>
		public bool GetDocumentLocationInfo(IDocumentLocation documentLocation, out int pageIndex, out RectangleF pageRect)
		{
			pageIndex = documentLocation.Page.Index;
			pageRect = _doc.FromRU(documentLocation.Location, UnitTypeEnum.Point, GraphicsUtils.ScreenDpiX,
				GraphicsUtils.ScreenDpiY).ToRectangleF();
			return true;
		}

		/// <summary>
		/// The anchor's point is converted from resolved units to points on the returned object
		/// itself; an unknown name returns null.
		/// </summary>
		public override C1AnchorInfo FindAnchor(string anchorName)
		{
			C1AnchorInfo res = _doc.FindAnchor(anchorName);
			if(res == null)
			{
				return null;
			}
			res.Point = _doc.FromRU(res.Point, UnitTypeEnum.Point, _pane.DpiX, _pane.DpiY);
			return res;
		}

		public override C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIdx)
		{
			C1HyperlinkInfoCollection map = _doc.Pages[pageIdx].GetHyperlinks();

			if (map != null)
			{
				foreach (C1HyperlinkInfo hi in map)
				{
					foreach (C1HyperlinkInfo.Area area in hi.Areas)
						_doc.FromRU(area.Region, UnitTypeEnum.Point, _pane.DpiX, _pane.DpiY);
				}
			}

			return map;
		}

		/// <summary>
		/// Back/forward history stores this document type and restores it through
		/// VisitedDocumentStorageC1Doc, which loads the saved stream.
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
		/// Only a non-empty document title replaces the caption and clears the auto-caption flag;
		/// otherwise the caller's values are kept.
		/// </summary>
		public override void BuildVisitedDocumentCaption(ref string documentCaption, ref bool hasAutoDocumentCaption)
		{
			if (_doc.DocumentInfo.Title.Length > 0)
			{
				documentCaption = _doc.DocumentInfo.Title;
				hasAutoDocumentCaption = false;
			}
		}

		#endregion

		#region ** input controls & widgets

		/// <summary>
		/// The control rectangle is clipped to the page body when ClipPage is set, and to the full
		/// page otherwise. If that area cannot be mapped to client coordinates, the rectangle is
		/// left unclipped.
		/// </summary>
		private void UpdateInputLink(RenderInputLink link, Rectangle rc)
		{
			RectangleD pageMarginRect;
			if (_doc.ClipPage)
				pageMarginRect = link.Page.ResolvedPage.Body.Bounds;
			else
				pageMarginRect = new RectangleD(0, 0, link.Page.ResolvedPage.FullWidth, link.Page.ResolvedPage.FullHeight);

			Rectangle rcClip = Rectangle.Empty;
			if (DocumentToClient(link.PageIndex, pageMarginRect, ref rcClip))
				rc.Intersect(rcClip);
			link.InitControl(_pane, rc);
		}

		/// <summary>
		/// Runs in two passes with layout suspended. First, existing links are walked backwards, so
		/// RemoveAt does not skip items, and links on hidden or unmappable pages are disposed. Then
		/// links are created for fragments of visible pages that have none yet. IndexByFragment
		/// prevents duplicates.
		/// </summary>
		private void UpdateInputLinks()
		{
			_pane.SuspendLayout();
			for (int i = _inputLinks.Count - 1; i >= 0; --i)
			{
				RenderInputLink link = _inputLinks[i];
				int pageIdx = link.PageIndex;
				if (pageIdx != -1 && _pane.GetPageVisibility(pageIdx) > 0)
				{
					Rectangle rc = Rectangle.Empty;
					if (DocumentToClient(pageIdx, link.InnerBoundsOnPage, ref rc))
					{
						UpdateInputLink(link, rc);
						continue;
					}
				}
				link.Dispose();
				_inputLinks.RemoveAt(i);
			}
			for (int i = 0; i < _pane.Pages.Count; ++i)
			{
				if (_pane.GetPageVisibility(i) > 0)
				{
					C1Page page = _doc.Pages[i];
					foreach (RenderInputFragment inputFragment in page.GetInputFragments(false))
					{
						Rectangle rc = Rectangle.Empty;
						if(DocumentToClient(i, inputFragment.InnerBoundsOnPage, ref rc) && 
							-1 == _inputLinks.IndexByFragment(inputFragment))
						{
							RenderInputLink link = new RenderInputLink(inputFragment);
							UpdateInputLink(link, rc);
							_inputLinks.Add(link);
						}
					}
				}
			}
			// Tab order is renumbered after the link set changes, so Tab follows the final
			// collection.
			_inputLinks.UpdateTabIndex();
			_pane.ResumeLayout();
		}

		#endregion

		#region ** keyboard navigation

		/// <summary>
		/// When the pane itself is not focused, an input control must have focus, or Enter is not
		/// handled. PerformAccept prefers the focused control's page AcceptButton over the
		/// document's and sends it a MouseClick.
		/// </summary>
		internal override bool ProcessEnter(ref Keys keyData)
		{
			RenderInputLink cur = null;
			if (!_pane.Focused)
			{
				cur = _inputLinks.FocusedLink;
				if (null == cur) return false;
			}
			switch (_doc.FormsKeyActionEnter)
			{
				case FormsKeyActionEnterEnum.ShiftFocus:
					keyData = Keys.Tab;
					return ProcessTab(true);
				case FormsKeyActionEnterEnum.PerformAccept:
					RenderInputButton rout = null;
					if (cur != null)
						rout = cur.Page.AcceptButton;
					if (rout == null) rout = _doc.AcceptButton;
					if (rout != null)
					{
						ExecuteAction(UserActionEnum.MouseClick, rout);
						return true;
					}
					return false;
				case FormsKeyActionEnterEnum.DoNothing:
				default:
					return false;
			}
		}

		/// <summary>
		/// Leaves the preview by asking the parent to select the next tab stop after the preview
		/// control, or after the pane when there is none. Wrapping is allowed.
		/// </summary>
		private void GotoNextControl(bool forward)
		{
			if (_pane == null)
				return;

			C1PrintPreviewControl ppp = _pane.PrintPreviewControl;
			Control ctlCurrent = (ppp != null) ? ppp : (Control)_pane;
			if (ctlCurrent.Parent == null)
				return;

			ctlCurrent.Parent.SelectNextControl(ctlCurrent, forward, true, false, true);
		}

		/// <summary>
		/// The fragment after the focused one in the pane's tab order is the default target. The
		/// FormsKeyActionTab mode then overrides it at page or document edges. Cycle keeps focus on
		/// the edge fragment, StayOnPage wraps within the page, and DoNothing leaves the preview.
		/// The IncludeInDocument modes cross to the adjacent page, and at the document ends they
		/// stop, wrap, or leave the preview.
		/// </summary>
		internal override bool ProcessTab(bool forward)
		{
			RenderInputFragment curFragment = _inputLinks.FocusedFragment;
			if (null == curFragment)
				return false;

			RenderInputFragment firstOnPage = _doc.FindInputFragment(curFragment.PageIndex, true);
			RenderInputFragment lastOnPage = _doc.FindInputFragment(curFragment.PageIndex, false);
			RenderInputFragment firstOnDoc = _doc.FindInputFragment(0, true);
			RenderInputFragment lastOnDoc = _doc.FindInputFragment(_doc.Pages.Count - 1, false);
			RenderInputFragment nextFragment = null;

			Control next = _pane.GetNextControl(_inputLinks.FocusedLink.Control, forward);
			if (next != null)
			{
				RenderInputLink link = _inputLinks.FindByControl(next);
				if (link != null)
					nextFragment = link.Fragment;
			}

			switch (_doc.FormsKeyActionTab)
			{
				case FormsKeyActionTabEnum.Cycle:
					if (!forward && curFragment == firstOnPage)
						nextFragment = curFragment;
					else if (forward && curFragment == lastOnPage)
						nextFragment = curFragment;
					break;
				case FormsKeyActionTabEnum.StayOnPage:
					if (forward && curFragment == lastOnPage)
						nextFragment = firstOnPage;
					else if (!forward && curFragment == firstOnPage)
						nextFragment = lastOnPage;
					break;
				case FormsKeyActionTabEnum.DoNothing:
					if (forward && curFragment == lastOnPage || !forward && curFragment == firstOnPage)
					{
						GotoNextControl(forward);
						return true;
					}
					break;
				case FormsKeyActionTabEnum.IncludeInDocument:
					if (forward)
					{
						if (curFragment == lastOnDoc)
							nextFragment = curFragment;
						else if (curFragment == lastOnPage)
							nextFragment = _doc.FindInputFragment(curFragment.PageIndex + 1, true);
					}
					else
					{
						if (curFragment == firstOnDoc)
							nextFragment = curFragment;
						else if (curFragment == firstOnPage)
							nextFragment = _doc.FindInputFragment(curFragment.PageIndex - 1, false);
					}
					break;
				case FormsKeyActionTabEnum.IncludeInDocumentWithWrap:
					if (forward)
					{
						if (curFragment == lastOnDoc)
							nextFragment = firstOnDoc;
						else if (curFragment == lastOnPage)
							nextFragment = _doc.FindInputFragment(curFragment.PageIndex + 1, true);
					}
					else
					{
						if (curFragment == firstOnDoc)
							nextFragment = lastOnDoc;
						else if (curFragment == firstOnPage)
							nextFragment = _doc.FindInputFragment(curFragment.PageIndex - 1, false);
					}
					break;
				case FormsKeyActionTabEnum.InludeInDocumentWithFocusShifting:
					if ((forward && curFragment == lastOnDoc) || (!forward && curFragment == firstOnDoc))
					{
						GotoNextControl(forward);
						return true;
					}
					if (forward && curFragment != lastOnDoc && curFragment == lastOnPage)
						nextFragment = _doc.FindInputFragment(curFragment.PageIndex + 1, true);
					else if (!forward && curFragment != firstOnDoc && curFragment == firstOnPage)
						nextFragment = _doc.FindInputFragment(curFragment.PageIndex - 1, false);
					break;
			}

			if (null != nextFragment)
			{
				SetFocus(nextFragment);
				return true;
			}

			// Returning false leaves the Tab key to normal handling.
			return false;
		}

		/// <summary>
		/// Fragments of another document are ignored. A page that is not visible is scrolled to
		/// first, and focus moves only if a link already exists for the fragment.
		/// </summary>
		public void SetFocus(RenderInputFragment inputFragment)
		{
			if (null == inputFragment || inputFragment.Document != _doc)
				return;

			int pageIdx = inputFragment.PageIndex;
			if (_pane.GetPageVisibility(pageIdx) <= 0)
				_pane.StartPageIdx = pageIdx;

			Rectangle rc = Rectangle.Empty;
			if (DocumentToClient(pageIdx, inputFragment.InnerBoundsOnPage, ref rc))
			{
				_pane.MakeClientVisible(rc);
				RenderInputLink link = _inputLinks.FindByFragment(inputFragment);
				if (link != null)
					link.Control.Focus();
			}
		}

		/// <summary>
		/// Every matching input action that has a handler raises the cancellable forms event and,
		/// if not cancelled, runs its handler. When none match, the event is still raised with a
		/// null action.
		/// </summary>
		public void ExecuteAction(UserActionEnum userAction, RenderInputBase ro)
		{
			bool canceled;
			bool bFired = false;
			if (ro.HasInputActions)
			{
				foreach (InputAction act in ro.InputActions)
				{
					if (act.UserAction == userAction && act.ActionHandler != null)
					{
						bFired = true;
						_pane.OnFormsUserAction(ro, userAction, act, out canceled);
						if (!canceled)
							_pane.DoDocumentAction(act.ActionHandler);
					}
				}
			}
			if (!bFired)
				_pane.OnFormsUserAction(ro, userAction, null, out canceled);
		}

		#endregion

		/// <summary>
		/// Queue entry pairing a user action with the input element it applies to.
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
		}

		#region ## ICollectionOwner members

		/// <summary>
		/// The handler takes no part in changes to _inputLinks; each owner callback is empty.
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

	#endregion
}
