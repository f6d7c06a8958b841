/*
 * A panel that shows a preview of a document, with a context menu, page geometry queries and a
 * history of visited documents and view states. _initContextMenu creates every menu item once and
 * keeps it in _contextMenuItems, and _contextMenuStrip_Opening refills the strip from that
 * dictionary each time it opens, based on the mouse mode, the selection, the zoom limits and the
 * integrator's available actions. GetPageBody, GetPageMargins and GetPageGaps turn the page layout
 * from _docHandler and the _pageDescs grid into rectangles. AddVisitedDocument and
 * SetCurrentVisitedDocument share _currentVisitedDocument, _viewHistory and the _lastRejected*
 * fields. HistoryOptionsSavedActionsChanged reads those fields to replay a document or history
 * action that was refused earlier under narrower options.
 */
namespace C1.Win.FenleVel
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using System.ComponentModel.Design;
	using System.Drawing.Printing;
	using System.Reflection;
	using System.Collections.Generic;
	using System.IO;
	using C1.FenleVel;
	using C1.Win.FenleVel.Design;
	using C1.FenleVel.Localization;

	/// <summary>
	/// Represents the barebones control showing the preview of the associated document. To add functionality, other FenleVel components can be connected to this control.
	/// </summary>
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1RuntimeSupport, IC1LibrarySupport
	{
		#region Constants

		private const int
			c_MinMouseOffset = 1,

		
		c_scrollx = 4,
			c_scrolly = 10;

		private const double c_minZoomForRulers = 0.05;
		private const int c_rulerMouseSensitivity = 6;
		private const int c_mouseMarkerRadius = 12;

		#endregion
		#region private data

		// Context menu
		private Dictionary<CtxtMenuItemIds, ToolStripItem> _contextMenuItems;
		private bool _inOnSizeChanged;

		/// <summary>
		/// Creates the ten menu items once and stores them in the dictionary under their
		/// CtxtMenuItemIds key, without adding them to the strip. Each click handler calls a pane
		/// action directly. The strip is then created, assigned to the base property and hooked to
		/// Opening, which decides which of the stored items appear.
		/// </summary>
		private void _initContextMenu()
		{
			_contextMenuItems = new Dictionary<CtxtMenuItemIds, ToolStripItem>();
			ToolStripItem mi;
			// Each of the three tool items only changes MouseMode; its check mark is not set here
			// but by the Opening handler.
			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.SelectTool,
				FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.SelectTextTool),
				delegate(object o, EventArgs ea)
				{
					this.MouseMode = MouseModeEnum.Select;
				});
			mi.Tag = ContextMenuTags.SelectTool;
			_contextMenuItems.Add(CtxtMenuItemIds.SelectTool, mi);
				
			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.HandTool, 
				FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.HandTool),
				delegate(object o, EventArgs ea)
				{
					this.MouseMode = MouseModeEnum.Hand;
				});
			mi.Tag = ContextMenuTags.HandTool;
			_contextMenuItems.Add(CtxtMenuItemIds.HandTool, mi);
				
			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomTool, 
				FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.ZoomInTool),
				delegate(object o, EventArgs ea)
				{
					this.MouseMode = MouseModeEnum.Zoom;
				});
			mi.Tag = ContextMenuTags.ZoomTool;
			_contextMenuItems.Add(CtxtMenuItemIds.ZoomTool, mi);

			// Copy, Select All and Deselect All have no image; their enabled state comes from
			// HasSelection and Document when the menu opens.
			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Copy, null,
				delegate(object o, EventArgs ea)
				{
					CopySelectionToClipboard();
				});
			mi.Tag = ContextMenuTags.Copy;
			_contextMenuItems.Add(CtxtMenuItemIds.Copy, mi);

			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.SelectAll, null,
				delegate(object o, EventArgs ea)
				{
					SelectAll();
				});
			mi.Tag = ContextMenuTags.SelectAll;
			_contextMenuItems.Add(CtxtMenuItemIds.SelectAll, mi);

			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.DeselectAll, null,
				delegate(object o, EventArgs ea)
				{
					SelectionClear();
				});
			mi.Tag = ContextMenuTags.DeselectAll;
			_contextMenuItems.Add(CtxtMenuItemIds.DeselectAll, mi);

			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Print,
				FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.Print),
				delegate(object o, EventArgs ea)
				{
					this.Print();
				});
			mi.Tag = ContextMenuTags.Print;
			_contextMenuItems.Add(CtxtMenuItemIds.Print, mi);
				
			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.Find,
				FenleVelAction.GetImage(ImageSetEnum.XP, FenleVelActionEnum.Find),
				delegate(object o, EventArgs ea)
				{
					doFind();
				});
			mi.Tag = ContextMenuTags.Find;
			_contextMenuItems.Add(CtxtMenuItemIds.Find, mi);
				
			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomIn,
				null, delegate(object o, EventArgs ea)
				{
					doZoom(true);
				});
			mi.Tag = ContextMenuTags.ZoomIn;
			_contextMenuItems.Add(CtxtMenuItemIds.ZoomIn, mi);
				
			mi = new ToolStripMenuItem(Strings.PreviewPane.ContextMenu.ZoomOut,
				null, delegate(object o, EventArgs ea)
				{
					doZoom(false);
				});
			mi.Tag = ContextMenuTags.ZoomOut;
			_contextMenuItems.Add(CtxtMenuItemIds.ZoomOut, mi);

			// The strip starts empty and the same item instances are added to it again on every
			// opening, so their handlers and tags stay attached.
			_contextMenuStrip = new ContextMenuStrip();
			base.ContextMenuStrip = _contextMenuStrip;
			_contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this._contextMenuStrip_Opening);
		}

		/// <summary>
		/// Does nothing when there is no integrator or it has no search panel; this matches the
		/// condition that enables the Find item.
		/// </summary>
		private void doFind()
		{
			if (ToolsIntegrator != null && ToolsIntegrator.PreviewTextSearchPanel != null)
			{
				ToolsIntegrator.PreviewTextSearchPanel.DesiredVisible = true;
				ToolsIntegrator.PreviewTextSearchPanel.SearchTextBox.Focus();
			}
		}

		/// <summary>
		/// Anchors the zoom at the point where the context menu appeared. The strip's Left and Top
		/// are in screen coordinates and are converted to client coordinates, then passed on as a
		/// zero-size rectangle with the zoom direction. Example: a menu at screen (500, 300) over a
		/// pane whose client origin is at screen (100, 50) gives the rectangle (400, 250, 0, 0).
		/// </summary>
		private void doZoom(bool zoomIn)
		{
			Point	ctxtMenuLocation = new Point(_contextMenuStrip.Left, _contextMenuStrip.Top);
			Rectangle	point = new Rectangle(PointToClient(ctxtMenuLocation), Size.Empty);
			_zoomToRect(point, zoomIn);
		}
		
		/// <summary>
		/// Clears and rebuilds the strip on every opening, so the items always reflect the current
		/// state; the event is cancelled at the end if nothing was added.
		/// </summary>
		private void _contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_contextMenuStrip.Items.Clear();

			// While a mouse operation is in progress the strip stays empty, and the final Cancel
			// check stops it from showing.
			if (_mouseOpInProgress != MouseOpEnum.None)
				return;		// leave the context menu empty

			// check the current mouse tool
			foreach(ToolStripItem mi in _contextMenuItems.Values)
			{
				// Resets the enabled and checked state of every stored item, so values from an
				// earlier opening do not carry over.
				mi.Enabled = true;
				if (mi is ToolStripMenuItem)
					((ToolStripMenuItem)mi).Checked = false;
			}
			// At most one tool item is checked; any other MouseMode value leaves none checked.
			switch(this.MouseMode)
			{
				case MouseModeEnum.Hand:
					((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.HandTool]).Checked = true;
					break;
				case MouseModeEnum.Select:
					((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.SelectTool]).Checked = true;
					break;
				case MouseModeEnum.Zoom:
					((ToolStripMenuItem)_contextMenuItems[CtxtMenuItemIds.ZoomTool]).Checked = true;
					break;
			}

			// check the enabled state of the context menu items
			_contextMenuItems[CtxtMenuItemIds.Copy].Enabled = this.HasSelection;
			// Select All and Print need a document, Copy and Deselect All need a selection, and
			// Find needs the integrator's search panel.
			_contextMenuItems[CtxtMenuItemIds.SelectAll].Enabled = (this.Document != null);
			_contextMenuItems[CtxtMenuItemIds.DeselectAll].Enabled = this.HasSelection;
			_contextMenuItems[CtxtMenuItemIds.Find].Enabled = ToolsIntegrator != null && ToolsIntegrator.PreviewTextSearchPanel != null;
			_contextMenuItems[CtxtMenuItemIds.Print].Enabled = (this.Document != null);
			// Zoom In is disabled once ZoomFactor reaches MaxZoomFactor, and Zoom Out once it
			// reaches MinZoomFactor. For example, ZoomFactor 10 with MaxZoomFactor 10 disables
			// Zoom In.
			_contextMenuItems[CtxtMenuItemIds.ZoomIn].Enabled = ZoomFactor < MaxZoomFactor;
			_contextMenuItems[CtxtMenuItemIds.ZoomOut].Enabled = ZoomFactor > MinZoomFactor;

			// build the context menu
			FenleVelActionFlags	avail = (ToolsIntegrator == null) ? FenleVelActionFlags.All : ToolsIntegrator.AvailablePreviewActions;
			// With no integrator, avail is FenleVelActionFlags.All, so every group is offered.
			// Only the Default context adds items; the ruler and margin contexts leave the strip
			// empty, so the menu is cancelled in those contexts.
			switch(_ctxtMenuContext)
			{
				case CtxtMenuContext.Default:
					if ((avail & FenleVelActionFlags.HandTool) != 0)
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.HandTool]);

					if ((avail & FenleVelActionFlags.SelectTextTool) != 0)
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.SelectTool]);

					if ((avail & FenleVelActionFlags.ZoomInTool) != 0)
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomTool]);

					// A separator follows the tool group only when at least one tool was added, so
					// the menu never starts with a separator.
					if (_contextMenuStrip.Items.Count > 0)
						_contextMenuStrip.Items.Add(new ToolStripSeparator());

					// The clipboard items are controlled by the SelectTextTool flag rather than a
					// flag of their own, and they always add a separator after themselves.
					if ((avail & FenleVelActionFlags.SelectTextTool) != 0)
					{
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Copy]);
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.SelectAll]);
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.DeselectAll]);
						_contextMenuStrip.Items.Add(new ToolStripSeparator());
					}

					// nCnt records the item count before the zoom items, so a separator is added
					// only when at least one zoom item followed.
					int nCnt = _contextMenuStrip.Items.Count;
					if ((avail & FenleVelActionFlags.ZoomIn) != 0)
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomIn]);
					
					if ((avail & FenleVelActionFlags.ZoomOut) != 0)
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.ZoomOut]);
					
					if (_contextMenuStrip.Items.Count > nCnt)
						_contextMenuStrip.Items.Add(new ToolStripSeparator());

					if ((avail & FenleVelActionFlags.Find) != 0)
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Find]);

					if ((avail & FenleVelActionFlags.Print) != 0)
						_contextMenuStrip.Items.Add(_contextMenuItems[CtxtMenuItemIds.Print]);
					break;
				case CtxtMenuContext.RulerHorz:
					break;
				case CtxtMenuContext.RulerVert:
					break;
				case CtxtMenuContext.MarginHorz:
					break;
				case CtxtMenuContext.MarginVert:
					break;
				case CtxtMenuContext.MarginAll:
					break;
			}
			
			// empty context menu: don't display it at all
			e.Cancel = (_contextMenuStrip.Items.Count == 0);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// In design mode this returns null when the property still holds the pane's own strip, so
		/// only a strip assigned by the user is reported. Outside design mode, and for any other
		/// strip, the base value is returned.
		/// </summary>
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				if (IsDesignMode && base.ContextMenuStrip == _contextMenuStrip)
					return null;
				return base.ContextMenuStrip;
			}
			set { base.ContextMenuStrip = value; }
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		protected override void DefWndProc(ref Message m)
		{
			// Message 0x500 goes to the design-message handler with the designer host service and
			// is not passed to the base; every other message takes the default path.
			if (m.Msg == 0x500)
				DesignMessages.Handle_C1WM_COMPONENTCHANGED(GetService(typeof(IDesignerHost)), this);
			else
				base.DefWndProc(ref m);
		}
		#endregion

		#region Mouse handlers
		/// <summary>
		/// The vertical ruler is tested first: a point inside it is judged only by its Y
		/// coordinate, and the horizontal ruler is not checked. The result is true only when a
		/// margin resizer can be built at that coordinate.
		/// </summary>
		internal bool MarginResizeHitTest(Point clientPtr)
		{
			Rectangle vertRulerRect = this.VertPageRulerRectangle;
			if (vertRulerRect.Contains(clientPtr))
				return _makeVertMarginResizer(clientPtr.Y) != null;
			Rectangle horzRulerRect = this.HorzPageRulerRectangle;
			if (horzRulerRect.Contains(clientPtr))
				return _makeHorzMarginResizer(clientPtr.X) != null;
			return false;
		}
		#endregion
		#region Internal Interface
		internal MouseOpEnum MouseOpInProgress
		{
			get {return _mouseOpInProgress;}
		}

		internal PageDesc PageDescOfVisiblePage(int pageIdx)
		{
			return _pageDescOfVisiblePage(pageIdx);
		}

		internal PointF DocumentToClient(PageDesc pageDesc, PointF ptPage)
		{
			return _documentToClient(pageDesc, ptPage);
		}

		/// <summary>
		/// Maps the top-left and bottom-right corners separately and rebuilds the rectangle from
		/// the four edges.
		/// </summary>
		internal RectangleF DocumentToClient(PageDesc pageDesc, RectangleF rcPage)
		{
			PointF tl = _documentToClient(pageDesc, rcPage.Location);
			PointF br = _documentToClient(pageDesc, new PointF(rcPage.Right, rcPage.Bottom));
			return RectangleF.FromLTRB(tl.X, tl.Y, br.X, br.Y);
		}

		/// <summary>
		/// Returns the paper rectangle with the header removed from the top and the footer from the
		/// bottom. Example: paper Y 50 and height 700, with a 20 header and a 30 footer, give Y 70
		/// and height 650.
		/// </summary>
		internal void GetPageBody(int pageIdx, out RectangleF bounds)
		{
			SizeF	sz;
			RectangleF rcPaper;
			float hdrSz, ftrSz;
			_docHandler.GetPageLayout(pageIdx, out sz, out rcPaper, out hdrSz, out ftrSz);

			bounds = rcPaper;
			bounds.Y += hdrSz;
			bounds.Height -= hdrSz + ftrSz;
		}

		/// <summary>
		/// Left and right strips run from the page edge to the paper edge. When horizontal margins
		/// are hidden they span only the body between header and footer; otherwise they cover the
		/// full page height. The top strip runs from the page top to the end of the header, and the
		/// bottom strip from the start of the footer to the page bottom. Example: page 850x1100,
		/// paper (75, 100, 700, 900), header 20, footer 30, not hiding: left (0, 0, 75, 1100),
		/// right (775, 0, 75, 1100), top (75, 0, 700, 120), bottom (75, 970, 700, 130).
		/// </summary>
		internal void GetPageMargins(int pageIdx, out RectangleF left, out RectangleF top, out RectangleF right, out RectangleF bottom)
		{
			SizeF		sz;
			RectangleF	rcPaper;
			float		hdrSz, ftrSz;
			_docHandler.GetPageLayout(pageIdx, out sz, out rcPaper, out hdrSz, out ftrSz);
			if (_hidingHorzMargins)
				left = new RectangleF(0, rcPaper.Top + hdrSz, rcPaper.Left, rcPaper.Height - hdrSz - ftrSz);
			else
				left = new RectangleF(0, 0, rcPaper.Left, sz.Height);
			right = new RectangleF(rcPaper.Right, left.Y, sz.Width - rcPaper.Right, left.Height);

			top = new RectangleF(rcPaper.Left, 0, rcPaper.Width, rcPaper.Top + hdrSz);
			bottom = new RectangleF(rcPaper.Left, rcPaper.Bottom - ftrSz, rcPaper.Width, sz.Height - rcPaper.Bottom + ftrSz);
		}

		/// <summary>
		/// Finds the empty bands between page rows and between page columns, in client coordinates
		/// and clipped to PreviewRectangle. Each row or column is represented by its first non-null
		/// page, and the walk stops at the first row or column that has none. With vertical true,
		/// the result is the grid of cells where the row bands and column bands cross; otherwise it
		/// is the row bands themselves.
		/// </summary>
		internal Rectangle[] GetPageGaps(bool vertical)
		{
			List<Rectangle>	vertGaps = new List<Rectangle>();
			List<Rectangle>	horzGaps = new List<Rectangle>();
			Rectangle	previewRect = this.PreviewRectangle;

			// visRowCount is an exclusive end index, clamped to the rows of _pageDescs. Example:
			// row index 3, 4 visible rows and 5 rows in the grid give 7, clamped to 5, so rows 3
			// and 4 are walked.
			int visRowCount = _visibleRowIdx + _visibleRowCount;
			if (visRowCount > _pageDescs.GetLength(0))
				visRowCount = _pageDescs.GetLength(0);
			int visColCount = _pageDescs.GetLength(1);
			
			// The band above the first row starts at the scroll offset only when the grid is shown
			// from its first row; otherwise it starts at 0.
			float csy = (_visibleRowIdx == 0) ? -_pagesOffset.Y : 0;
			for (int rowIdx = _visibleRowIdx; rowIdx < visRowCount; rowIdx++)
			{
				PageDesc pg = null;
				for (int colIdx = 0; colIdx < visColCount; colIdx++)
				{
					pg = _pageDescs[rowIdx, colIdx];
					if (pg != null)
						break;
				}
				if (pg == null)
					break;

				// The huge X origin and width make each band span the whole width before clipping.
				// After the last row, a band from its bottom downward is added as well.
				_addGap(vertGaps, this._pageViewToClient(new RectangleF(-int.MaxValue / 2, csy, int.MaxValue, pg.PreviewRect.Top - csy)), previewRect);
				csy = pg.PreviewRect.Bottom;
				if (rowIdx + 1 == visRowCount)
					_addGap(vertGaps, this._pageViewToClient(new RectangleF(-int.MaxValue / 2, pg.PreviewRect.Bottom, int.MaxValue, int.MaxValue)), previewRect);
			}

			float csx = -_pagesOffset.X;
			for (int colIdx = 0; colIdx < visColCount; colIdx++)
			{
				PageDesc pg = null;
				for (int rowIdx = 0; rowIdx < visRowCount; rowIdx++)
				{
					pg = _pageDescs[rowIdx, colIdx];
					if (pg != null)
						break;
				}
				if (pg == null)
					break;

				// Columns are scanned across all visible rows from row 0, and a final band to the
				// right of the last column is added the same way.
				_addGap(horzGaps, this._pageViewToClient(new RectangleF(csx, -int.MaxValue / 2, pg.PreviewRect.Left - csx, int.MaxValue)), previewRect);
				csx = pg.PreviewRect.Right;
				if (colIdx + 1 == visColCount)
					_addGap(horzGaps, this._pageViewToClient(new RectangleF(csx, -int.MaxValue / 2, int.MaxValue, int.MaxValue)), previewRect);
			}

			for (int i = 0; i < vertGaps.Count; i++)
				vertGaps[i] = Rectangle.Intersect(vertGaps[i], previewRect);
			for (int j = 0; j < horzGaps.Count; j++)
				horzGaps[j] = Rectangle.Intersect(horzGaps[j], previewRect);

			if (vertical)
			{
				List<Rectangle>	gaps = new List<Rectangle>();
				// Each cell takes its X position and width from a column band and starts at the
				// bottom of a row band. It ends at the top of the next row band, or takes the
				// column band's height after the last row band.
				for (int i = 0; i < vertGaps.Count; i++)
					for (int j = 0; j < horzGaps.Count; j++)
						gaps.Add(new Rectangle(horzGaps[j].Left, vertGaps[i].Bottom,
												horzGaps[j].Width,
												(i + 1 < vertGaps.Count) ? (vertGaps[i + 1].Top - vertGaps[i].Bottom) : horzGaps[j].Height));
				return gaps.ToArray();
			}
			else
				return vertGaps.ToArray();
		}
		/// <summary>
		/// Rectangle.Intersect returns Rectangle.Empty when there is no overlap, so bands that lie
		/// completely outside the client area are dropped.
		/// </summary>
		private void _addGap(List<Rectangle> gaps, Rectangle gap, Rectangle client)
		{
			Rectangle r = Rectangle.Intersect(gap, client);
			if (r != Rectangle.Empty)
				gaps.Add(r);
		}
		#endregion	//Internal Interface

		#region History
		/// <summary>
		/// While this count is above zero, AddVisitedDocument records nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int _historyLockCount = 0;

		/// <summary>
		/// For a first document or a DocumentOpen action, the caption comes from the
		/// unnamed-document template and counter, and the document handler may replace it and clear
		/// the auto-caption flag. Otherwise the current caption is reused. If the adding event
		/// cancels, null is returned and nothing is stored, although the counter has still
		/// advanced.
		/// </summary>
		private VisitedDocument CreateAndAddVisitedDocument(HistorySavedActionsEnum userAction)
		{
			bool hasAutoDocumentCaption = true;
			string caption;

			if (_currentVisitedDocument == null || ((userAction & HistorySavedActionsEnum.DocumentOpen) != 0))
			{
				caption = string.Format(Strings.History.UnnamedDocumentCaption, _unnamedDocumentNo++);
				_docHandler.BuildVisitedDocumentCaption(ref caption, ref hasAutoDocumentCaption);
			}
			else
				caption = _currentVisitedDocument.DocumentCaption;

			VisitedDocument visitedDocument = new VisitedDocument();
			visitedDocument.DocumentCaption = caption;
			visitedDocument.HasAutoDocumentCaption = hasAutoDocumentCaption;
			visitedDocument.UserAction = userAction;

			if (OnVisitedDocumentAdding(visitedDocument))
			{
				// Removes the oldest entries from the front until there is room. Example: with
				// MaxVisitedDocuments 3 and three entries, index 0 is removed and the new entry
				// brings the count back to 3.
				while (_visitedDocuments.Count >= HistoryOptions.MaxVisitedDocuments)
					_visitedDocuments.RemoveAt(0);

				_visitedDocuments.Add(visitedDocument);
			}
			else
				visitedDocument = null;

			return visitedDocument;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private HistoryOptions _historyOptions;

		[EditorBrowsable(EditorBrowsableState.Never)] 
		private ViewHistoryItemCollection _viewHistory;

		[EditorBrowsable(EditorBrowsableState.Never)] 
		private VisitedDocumentCollection _visitedDocuments;

		[EditorBrowsable(EditorBrowsableState.Never)] 
		private VisitedDocument _currentVisitedDocument;

		[EditorBrowsable(EditorBrowsableState.Never)] 
		private ViewHistoryItem _currentHistoryEntry;

		/// <summary>
		/// Does nothing when the document is already current, and throws when it belongs to another
		/// pane. The outgoing document's storage is saved before the switch, and the switch runs
		/// inside a LayoutSection; the property change is raised only after that section ends.
		/// </summary>
		internal void SetCurrentVisitedDocument(VisitedDocument value, bool goTop)
		{
			if (_currentVisitedDocument == value)
				return;
			if (value != null && value.Pane != this)
				throw new ArgumentException();

			using (new LayoutSection(this, HistorySavedActionsEnum.None))
			{
				SaveCurrentVisitedDocument();
				if (value == null)
				{
					SetDocument(null);
					_currentVisitedDocument = null;
					_currentHistoryEntry = null;
				}
				else
				{
					// The document is rebuilt from its storage, and the first history item
					// pointing at it becomes current. A new DocumentOpen entry is added instead
					// when no such item exists, or when goTop is set and the stored scroll
					// position is 1 or more on either axis. Example: a stored scroll of (0.4, 0)
					// reuses the item, while (0, 12) with goTop adds a new entry.
					SetDocument(value.Storage.CreateDocument());
					_currentVisitedDocument = value;

					ViewHistoryItem	visitedInHistory = null;
					foreach(ViewHistoryItem hitem in _viewHistory)
						if (hitem.VisitedDocument == _currentVisitedDocument)
						{
							visitedInHistory = hitem;
							break;
						}

					if (visitedInHistory == null || (goTop && (Math.Abs(visitedInHistory.ViewState.PreviewScrollPosition.X) >= 1 || Math.Abs(visitedInHistory.ViewState.PreviewScrollPosition.Y) >= 1)))
						this.AddCurrentViewStateToHistory(HistorySavedActionsEnum.DocumentOpen, string.Format(Strings.History.DocumentOpen, value.GetFullDocumentCaption()), true);
					else
						_currentHistoryEntry = visitedInHistory;
				}
			}

			OnPropertyChanged("CurrentVisitedDocument");
		}

		/// <summary>
		/// Creates the storage only once per visited document. It is skipped when storage already
		/// exists, when there is no handler, or when the handler is DocumentHandlerEmpty.
		/// </summary>
		internal void SaveCurrentVisitedDocument()
		{
			if (_currentVisitedDocument == null || _currentVisitedDocument.Storage != null || _docHandler == null || _docHandler is DocumentHandlerEmpty)
				return;
			_currentVisitedDocument.Storage = _docHandler.CreateVisitedDocumentStorage();
		}

		/// <summary>
		/// Records nothing in design mode or while history is locked. Without a real document, or
		/// when SavedActions excludes the action, no visited document is made. In that case the
		/// action is remembered for HistoryOptionsSavedActionsChanged, history items without a
		/// visited document are removed, and a view state with the no-caption text is added.
		/// </summary>
		internal void AddVisitedDocument(HistorySavedActionsEnum userAction)
		{
			if (IsDesignMode)
				return;

			if (_historyLockCount > 0)
				return;

			if (_docHandler == null || _docHandler is DocumentHandlerEmpty || (this.HistoryOptions.SavedActions & userAction) == 0)
				_currentVisitedDocument = null;
			else
				_currentVisitedDocument = CreateAndAddVisitedDocument(userAction);
			
			if (_currentVisitedDocument == null)
			{
				_lastRejectedDocumentAction = userAction;

				//document not created => remove its entries from view history:
				for (int i = _viewHistory.Count - 1; i >= 0; i--)
					if (_viewHistory[i].VisitedDocument == null)
						_viewHistory.RemoveAt(i);

				AddViewStateToHistory(userAction, Strings.History.DocumentOpenNoCaption, ViewState.CreateFromPreviewPane(this));
			}
			else
			{
				// Clears the rejected document action, since a visited document now exists for it.
				_lastRejectedDocumentAction = HistorySavedActionsEnum.None;
				AddCurrentViewStateToHistory(userAction, string.Format(Strings.History.DocumentOpen, _currentVisitedDocument.GetFullDocumentCaption()), true);
			}

			OnPropertyChanged("CurrentVisitedDocument");
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private VisitedDocumentAddingEventHandler _visitedDocumentAdding;

		/// <summary>
		/// Returns true when no handler is attached; otherwise returns false when the handler sets
		/// Cancel.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool OnVisitedDocumentAdding(VisitedDocument visitedDocument)
		{
			if (_visitedDocumentAdding == null)
				return true;
			VisitedDocumentAddingEventArgs ea = new VisitedDocumentAddingEventArgs(visitedDocument);
			_visitedDocumentAdding(this, ea);
			return !ea.Cancel;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private SaveVisitedDocumentEventHandler _saveVisitedDocument;

		/// <summary>
		/// Throws when no handler is attached; the handler can replace userData through the event
		/// args, and the new value is written back to the caller.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnSaveVisitedDocument(ref object userData)
		{
			if (_saveVisitedDocument == null)
				throw new WinPreviewException(Strings.PreviewPane.SaveVisitedDocEventNotDefined);
			SaveVisitedDocumentEventArgs ea = new SaveVisitedDocumentEventArgs(userData);
			_saveVisitedDocument(this, ea);
			userData = ea.UserData;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private LoadVisitedDocumentEventHandler _loadVisitedDocument;

		/// <summary>
		/// Like the save path, this requires a handler and returns the document the handler placed
		/// in the args.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnLoadVisitedDocument(object userData, ref object document)
		{
			if (_loadVisitedDocument == null)
				throw new WinPreviewException(Strings.PreviewPane.LoadVisitedDocEventNotDefined);
			LoadVisitedDocumentEventArgs ea = new LoadVisitedDocumentEventArgs(userData);
			_loadVisitedDocument(this, ea);
			document = ea.Document;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private HistoryItemAddingEventHandler _historyItemAdding;

		/// <summary>
		/// Returns true when no handler is attached; otherwise returns false when the handler sets
		/// Cancel.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool OnHistoryItemAdding(ViewHistoryItem historyItem)
		{
			if (_historyItemAdding == null)
				return true;
			HistoryItemAddingEventArgs ea = new HistoryItemAddingEventArgs(historyItem);
			_historyItemAdding(this, ea);
			return !ea.Cancel;
		}

		/// <summary>
		/// The last refused user action, document action and caption are kept so
		/// HistoryOptionsSavedActionsChanged can replay them once the saved actions include them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HistorySavedActionsEnum _lastRejectedUserAction;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HistorySavedActionsEnum _lastRejectedDocumentAction;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string _lastRejectedHistoryItemCaption;

		internal int UnnamedDocumentNo
		{
			get { return _unnamedDocumentNo; }
			set { _unnamedDocumentNo = value; }
		}

		/// <summary>
		/// If there is no current visited document and the new options now cover the last refused
		/// document action, one is created as DocumentOpen and attached to every existing history
		/// item. Independently, the last refused user action is added to history again with its
		/// caption when the new options include it.
		/// </summary>
		internal void HistoryOptionsSavedActionsChanged(HistorySavedActionsEnum oldValue, HistorySavedActionsEnum newValue)
		{
			//create visited document if lacks it and there is an action matching the user action:
			if (_currentVisitedDocument == null && 
				(newValue & _lastRejectedDocumentAction) != 0)
			{
				_currentVisitedDocument = CreateAndAddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);

				//assign current visited document to the history items:
				if (_currentVisitedDocument != null)
					foreach (ViewHistoryItem item in _viewHistory)
						item.VisitedDocument = _currentVisitedDocument;

				OnPropertyChanged("CurrentVisitedDocument");
			}

			if ((newValue & _lastRejectedUserAction) != 0)
				AddCurrentViewStateToHistory(_lastRejectedUserAction, _lastRejectedHistoryItemCaption, false);
		}

		#endregion	//History

		#region Links
		private C1HyperlinkInfo _hyperlinkInfoUnderMouse;
		private C1HyperlinkInfo _hyperlinkInfoDown;
		private Point _hyperlinkMouseDownPos = Point.Empty;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private HyperlinkEventHandler _hyperlinkMouseLeave;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HyperlinkEventHandler _hyperlinkMouseEnter;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HyperlinkJumpEventHandler _hyperlinkJump;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HyperlinkMouseEventHandler _hyperlinkMouseDown;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HyperlinkMouseEventHandler _hyperlinkMouseUp;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HyperlinkMouseEventHandler _hyperlinkMouseMove;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private HyperlinkEventHandler _userHyperlinkJump;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _inHyperlinkMouseUp = false;
		#endregion	//Links

		#region Keymaps
		[EditorBrowsable(EditorBrowsableState.Never)]
		private KeyMapStack _keyMaps;
		#endregion	//Keymaps

		#region FormsUserAction
		[EditorBrowsable(EditorBrowsableState.Never)]
		private FormsUserActionEventHandler _formsUserAction;
		#endregion	//FormsUserAction

		#region Actions
		[EditorBrowsable(EditorBrowsableState.Never)]
		private DocumentActionEventHandler _documentAction;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private DesignEventHandler _design;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private PreviewPrintEventHandler _previewPrint;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private UserActionEventHandler _userAction;

		#endregion	//Actions

		Assembly _callingAssembly;
		IContainer components = null;
		bool _internalPagesChange = false;
		bool _detachingDocument = false;

		PreviewPages _pages;
		bool _busy = false;
		bool _busySetting = false;

		int _inPageLayout = 0;
		/// <summary>
		/// First visible row index and visible row count in the _pageDescs grid; GetPageGaps walks
		/// rows from the first index up to their sum.
		/// </summary>
		int _visibleRowIdx = 0;
		int _visibleRowCount = 0;

		/// <summary>
		/// Any value other than None makes the context menu open empty.
		/// </summary>
		MouseOpEnum _mouseOpInProgress = MouseOpEnum.None;
		CursorOpEnum _possibleCursorOp = CursorOpEnum.MagnifyPlus;
		bool _inCursorGet = false;

		PreviewToolTip _toolTip = null;
		int _scrollingToPageIdx = -1;
		int _scrollingToolTipWidth = 0;

		bool _mouseOpAltMode = false;

		bool _mouseTimerBlock = false;

		WorldDirectionFlags _panWorldDir = WorldDirectionFlags.None;

		HideMarginsFlags _hideMarginsState;
		PreviewSelection _selection = null;
		Pen	_previewOutlinePen;
		Pen	_previewShadowPen;
		Pen _pageOutlinePen;
		Font	_rulersFont;

		MarginResizer _marginResizer = null;
		
		PrinterSettings _printerSettings;
		bool _pagesFitPaper = true;
		int[] _maxPreviewWidths;
		bool _allPagesSameSize = true;

		FenleVelFileActions	_previewFileActions;

		/// <summary>
		/// Only Default produces menu items; the ruler and margin contexts yield an empty,
		/// cancelled menu.
		/// </summary>
		CtxtMenuContext _ctxtMenuContext = CtxtMenuContext.Default;

		private const double def_zoomFactor = 1;
		internal const double def_minZoomFactor = 0.05;
		internal const double def_maxZoomFactor = 10;

		internal const bool def_continuous = true;
		internal const PageLayoutEnum def_pageLayout = PageLayoutEnum.Normal;
		internal const ZoomModeEnum def_zoomMode = ZoomModeEnum.WholePage;
		internal const bool def_trackMousePosition = false;
		internal const int def_rows = 1;
		internal const int def_cols = 1;
		private const int def_startPageIdx = 0;

		internal const MouseModeEnum def_mouseMode = MouseModeEnum.Hand;
		internal const HideMarginsFlags def_hideMargins = HideMarginsFlags.All;
		internal const HideMarginsFlags def_hideMarginsState = HideMarginsFlags.None;
		internal const ShowRulersFlags def_showRulers = ShowRulersFlags.All;
		internal const bool def_showPrintableArea = true;
		internal const bool def_showPageOutline = true;

		internal const bool def_printingLayout = false;

		internal const bool def_handleKeyboard = true;

		PageLayoutEnum _pageLayout = def_pageLayout;
		bool _trackMousePosition = def_trackMousePosition;
		int _startPageIdx = def_startPageIdx;
		bool _printingLayout = def_printingLayout;

		#region zoom core
		float [] _zoomSteps = def_zoomSteps;
		#endregion	//zoom core

		FenleVelToolsIntegrator _toolsIntegrator = null;
		bool _useReversibleDraw = false;
		Util.RubberPainter _rubberPainter = null;

		ContextMenuStrip _contextMenuStrip;

		#region context menu
		/// <summary>
		/// Keys of _contextMenuItems. Count comes after the ten item ids and is not added as a key
		/// by _initContextMenu.
		/// </summary>
		internal enum CtxtMenuItemIds
		{
			SelectTool,
			HandTool,
			ZoomTool,
			Copy,
			SelectAll,
			DeselectAll,
			Print,
			Find,
			ZoomIn,
			ZoomOut,

			Count
		}

		#endregion
	}
}
