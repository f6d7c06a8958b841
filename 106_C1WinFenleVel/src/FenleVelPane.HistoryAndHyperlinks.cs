using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using System.Security.Permissions;

using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.Win.FenleVel.Design;
using C1.Util.Licensing;
using C1.Util.Win;
using C1.Util.Localization;

namespace C1.Win.FenleVel
{
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1RuntimeSupport, IC1LibrarySupport
	{
		#region public members

		#region History handling

		#region public

		/// <summary>Adds the given view state to the history, regardless of whether it is already the current view state.</summary>
		public ViewHistoryItem AddViewStateToHistory(HistorySavedActionsEnum userAction, string historyItemCaption, ViewState viewState)
		{
			ViewHistoryItem item = new ViewHistoryItem();
			item.ViewState = viewState;
			item.UserAction = userAction;
			item.VisitedDocument = CurrentVisitedDocument;
			item.Caption = historyItemCaption;
			if (!OnHistoryItemAdding(item))
			{
				_lastRejectedUserAction = userAction;
				_lastRejectedHistoryItemCaption = historyItemCaption;
				return null;
			}
			for (int current = CurrentHistoryEntryIndex, i = ViewHistory.Count - 1; i > current; i--)
				ViewHistory.RemoveAt(i);
			while (ViewHistory.Count >= HistoryOptions.MaxHistoryLength)
				ViewHistory.RemoveAt(0);
			_currentHistoryEntry = item;
			_viewHistory.Add(item);
			OnPropertyChanged("CurrentHistoryEntry");
			_lastRejectedUserAction = HistorySavedActionsEnum.None;
			_lastRejectedHistoryItemCaption = null;
			return item;
		}
		/// <summary>Creates a new history item with the current view state. If <code>userAction</code> is not one of <code>HistoryOptions.SavedActions</code>, nothing is done; unless forced, nothing is done either when the view state equals the current history item's.</summary>
		public ViewHistoryItem AddCurrentViewStateToHistory(HistorySavedActionsEnum userAction, string historyItemCaption, bool force)
		{
			if (IsDesignMode)
				return null;
			if (_historyLockCount > 0 || _docHandler == null || _docHandler is DocumentHandlerEmpty)
				return null;
			if ((HistoryOptions.SavedActions & userAction) == HistorySavedActionsEnum.None)
			{
				_lastRejectedUserAction = userAction;
				_lastRejectedHistoryItemCaption = historyItemCaption;
				return null;
			}
			ViewState viewState = ViewState.CreateFromPreviewPane(this);
			if (!force)
			{
				if (CurrentHistoryEntry != null && CurrentHistoryEntry.ViewState == viewState)
					return null;
			}
			return AddViewStateToHistory(userAction, historyItemCaption, viewState);
		}

		/// <summary>Lock the history, so that no history items are added.</summary>
		/// <remarks>Affects both auto-added history items and explicitly added items.</remarks>
		public void LockHistory()
		{
			_historyLockCount++;
		}
		/// <summary>Unlock the history after previous use of <code>LockHistory</code>.</summary>
		/// <param name="userAction">The action by which to decide whether to save the current view state.</param>
		public void UnlockHistory(HistorySavedActionsEnum userAction, string historyItemCaption)
		{
			if (_historyLockCount > 0)
				_historyLockCount--;
			AddCurrentViewStateToHistory(userAction, historyItemCaption, false);
		}

		/// <summary>Move forward one history item.</summary>
		public void HistoryForward()
		{
			if (CurrentHistoryEntryIndex < ViewHistory.Count - 1)
				CurrentHistoryEntryIndex++;
		}
		/// <summary>Move back one history item.</summary>
		public void HistoryBack()
		{
			if (CurrentHistoryEntryIndex > 0)
				CurrentHistoryEntryIndex--;
		}
		#endregion

		#region properties

		/// <summary>Gets a value indicating whether the history is temporarily locked.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHistoryLocked
		{
			get
			{
				return _historyLockCount > 0;
			}
		}
		/// <summary>Gets the HistoryOptions object determining how history is saved for the current FenleVelPane.</summary>
		[Browsable(true)]
		[C1Category(typeof(Strings), "Preview")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description(typeof(Strings), "FenleVelPane.HistoryOptions", "Gets the HistoryOptions object determining how history is saved for the current FenleVelPane.")]
		public HistoryOptions HistoryOptions
		{
			get
			{
				return _historyOptions;
			}
		}

		/// <summary>Gets the collection of visited documents.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public VisitedDocumentCollection VisitedDocuments
		{
			get
			{
				return _visitedDocuments;
			}
		}
		/// <summary>Gets the collection of history items.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ViewHistoryItemCollection ViewHistory
		{
			get
			{
				return _viewHistory;
			}
		}

		/// <summary>Gets/sets the index of the currently visited document.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentVisitedDocumentIndex
		{
			get
			{
				return _currentVisitedDocument != null ? _currentVisitedDocument.Index : -1;
			}
			set
			{
				if (value >= _visitedDocuments.Count || value < -1)
					throw new ArgumentException();
				if (value == -1)
				{
					CurrentVisitedDocument = null;
					return;
				}
				CurrentVisitedDocument = _visitedDocuments[value];
			}
		}
		/// <summary>Gets/sets the currently visited document.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VisitedDocument CurrentVisitedDocument
		{
			get
			{
				return _currentVisitedDocument;
			}
			set
			{
				SetCurrentVisitedDocument(value, true);
			}
		}
		/// <summary>Gets/sets the current history item.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ViewHistoryItem CurrentHistoryEntry
		{
			get
			{
				return _currentHistoryEntry;
			}
			set
			{
				if (_currentHistoryEntry == value)
					return;
				if (value == null || value.Pane != this)
					throw new ArgumentException();
				using (new LayoutSection(this, HistorySavedActionsEnum.None))
				{
					if (value.VisitedDocument != null)
						SetCurrentVisitedDocument(value.VisitedDocument, false);
					value.ViewState.CopyToPreviewPane(this);
				}
				_inPageLayout++;
				try
				{
					PreviewScrollPosition = value.ViewState.PreviewScrollPosition;
				}
				finally
				{
					_inPageLayout--;
				}
				_currentHistoryEntry = value;
				OnPropertyChanged("CurrentHistoryEntry");
			}
		}
		/// <summary>Gets or sets the index of the current history item.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int CurrentHistoryEntryIndex
		{
			get
			{
				return _currentHistoryEntry != null ? _currentHistoryEntry.Index : -1;
			}
			set
			{
				if (value >= _viewHistory.Count || value < 0)
					throw new ArgumentException();
				CurrentHistoryEntry = _viewHistory[value];
				OnPropertyChanged("CurrentHistoryEntryIndex");
			}
		}
		#endregion

		#endregion

		#region Visited documents

		/// <summary>Fired before a visited document is added to the *VisitedDocuments* collection.</summary>
		public event VisitedDocumentAddingEventHandler VisitedDocumentAdding
		{
			add
			{
				_visitedDocumentAdding += value;
			}
			remove
			{
				_visitedDocumentAdding -= value;
			}
		}

		/// <summary>Event raised when a document is closed, to store the document's data.</summary>
		public event SaveVisitedDocumentEventHandler SaveVisitedDocument
		{
			add
			{
				_saveVisitedDocument += value;
			}
			remove
			{
				_saveVisitedDocument -= value;
			}
		}
		/// <summary>Event raised when a document is opened, to restore the document's data.</summary>
		public event LoadVisitedDocumentEventHandler LoadVisitedDocument
		{
			add
			{
				_loadVisitedDocument += value;
			}
			remove
			{
				_loadVisitedDocument -= value;
			}
		}

		#endregion

		#region History items

		/// <summary>Fired before a history item is added to the ViewHistory collection.</summary>
		public event HistoryItemAddingEventHandler HistoryItemAdding
		{
			add
			{
				_historyItemAdding += value;
			}
			remove
			{
				_historyItemAdding -= value;
			}
		}

		#endregion

		#region Collections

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

		#region Hyperlinks

		void ChangeHyperlinkState(C1HyperlinkInfo hyperlinkInfo, C1HyperlinkStateEnum newState)
		{
			// Redraw hyperlink
			if (hyperlinkInfo.Hyperlink.State == newState)
				return;
			hyperlinkInfo.Hyperlink.State = newState;
			// invalidate used area
			foreach (C1HyperlinkInfo.Area area in hyperlinkInfo.Areas)
			{
				if (area.PageIndex < Pages.Count)
				{
					Pages[area.PageIndex].RefreshImage();
					Invalidate();
				}
			}
		}

		void DoHyperlinkMouseMove(MouseEventArgs e, bool move)
		{
			if (_inHyperlinkMouseUp)
				return;
			C1HyperlinkInfo hyperlinkInfoNew = FindHyperlink(new Point(e.X, e.Y));
			if (_hyperlinkInfoUnderMouse == null && hyperlinkInfoNew == null)
				return;
			if (_hyperlinkInfoUnderMouse != null && hyperlinkInfoNew != null)
			{
				if (_hyperlinkInfoUnderMouse.Hyperlink == hyperlinkInfoNew.Hyperlink)
				{
					if (move)
						OnHyperlinkMouseMove(e, _hyperlinkInfoUnderMouse);
					return;
				}
			}
			// hyper link changed
			if (_hyperlinkInfoUnderMouse != null)
				OnHyperlinkMouseLeave(_hyperlinkInfoUnderMouse);
			_hyperlinkInfoUnderMouse = hyperlinkInfoNew;
			if (_hyperlinkInfoUnderMouse != null)
			{
				OnHyperlinkMouseEnter(_hyperlinkInfoUnderMouse);
				if (_hyperlinkInfoUnderMouse != null && _hyperlinkInfoUnderMouse.Hyperlink != null)
					StatusText = _hyperlinkInfoUnderMouse.Hyperlink.StatusText;
				else
					StatusText = string.Empty;
			}
			else
				StatusText = string.Empty;
		}

		void DoHyperlinkMouseDown(MouseEventArgs e)
		{
			if (_inHyperlinkMouseUp)
				return;

			DoHyperlinkMouseMove(e, false);
			_hyperlinkMouseDownPos = new Point(e.X, e.Y);
			_hyperlinkInfoDown = _hyperlinkInfoUnderMouse;
			if (_hyperlinkInfoDown != null)
				OnHyperlinkMouseDown(e, _hyperlinkInfoDown);
		}

		bool DoHyperlinkMouseUp(MouseEventArgs e)
		{
			if (_inHyperlinkMouseUp)
				return false;
			try
			{
				_inHyperlinkMouseUp = true;

				DoHyperlinkMouseMove(e, false);
				if (_hyperlinkInfoUnderMouse == null)
					return false;
				_finishMouseOp(true);
				if (_hyperlinkInfoUnderMouse != null)
					ChangeHyperlinkState(_hyperlinkInfoUnderMouse, _hyperlinkInfoUnderMouse.Hyperlink.State & ~C1HyperlinkStateEnum.MouseDown);
				bool ret = false;
				OnHyperlinkMouseUp(e, _hyperlinkInfoUnderMouse);
				if (_hyperlinkInfoDown != null && _hyperlinkInfoDown.Hyperlink == _hyperlinkInfoUnderMouse.Hyperlink && Math.Abs(_hyperlinkMouseDownPos.X - e.X) <= 1 && Math.Abs(_hyperlinkMouseDownPos.Y - e.Y) <= 1)
				{
					C1HyperlinkInfo hyperInfoOld = _hyperlinkInfoUnderMouse;
					_hyperlinkInfoUnderMouse = null;
					_hyperlinkInfoDown = null;
					OnHyperlinkJump(hyperInfoOld);
					// after jump - hyperlink info changed - now define current hyperlink
					_hyperlinkInfoUnderMouse = FindHyperlink(new Point(e.X, e.Y));
					if (_hyperlinkInfoUnderMouse != null && _hyperlinkInfoUnderMouse.Hyperlink != null)
					{
						ChangeHyperlinkState(_hyperlinkInfoUnderMouse, _hyperlinkInfoUnderMouse.Hyperlink.State | C1HyperlinkStateEnum.PreviewCursor);
						StatusText = _hyperlinkInfoUnderMouse.Hyperlink.StatusText;
					}
					else
						StatusText = string.Empty;
					_hyperlinkInfoDown = null;
					ret = true;
				}
				_hyperlinkMouseDownPos = Point.Empty;
				return ret;
			}
			finally
			{
				_inHyperlinkMouseUp = false;
			}
		}

		void DoHyperlinkJump(C1HyperlinkInfo hyperlinkInfo)
		{
			ChangeHyperlinkState(hyperlinkInfo, (hyperlinkInfo.Hyperlink.State | C1HyperlinkStateEnum.Visited) & ~(C1HyperlinkStateEnum.PreviewCursor | C1HyperlinkStateEnum.MouseDown));
			DoLinkJump(hyperlinkInfo.Hyperlink.LinkTarget, hyperlinkInfo.Hyperlink);
		}

		/// <summary>Raises the MouseLeave event, leaving the hyperlink under the mouse if there is one.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnMouseLeave(EventArgs e)
		{
			if (_hyperlinkInfoUnderMouse != null)
			{
				OnHyperlinkMouseLeave(_hyperlinkInfoUnderMouse);
			}
			_hyperlinkInfoUnderMouse = null;
			StatusText = string.Empty;
			base.OnMouseLeave(e);
		}

		/// <summary>Fires the UserHyperlinkJump event.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnUserHyperlinkJump(C1Hyperlink hyperlink)
		{
			if (_userHyperlinkJump != null)
				_userHyperlinkJump(this, new HyperlinkEventArgs(hyperlink));
		}

		/// <summary>Event raised when the mouse enters a hyperlink.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseEnter(C1HyperlinkInfo hyperlinkInfo)
		{
			if (_mouseOpInProgress == MouseOpEnum.None || _mouseOpInProgress == MouseOpEnum.Select)
				ChangeHyperlinkState(hyperlinkInfo, hyperlinkInfo.Hyperlink.State | C1HyperlinkStateEnum.PreviewCursor);
			if (_hyperlinkMouseEnter != null)
				_hyperlinkMouseEnter(this, new HyperlinkEventArgs(hyperlinkInfo.Hyperlink));
		}
		/// <summary>Event raised when the mouse leaves a hyperlink.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseLeave(C1HyperlinkInfo hyperlinkInfo)
		{
			ChangeHyperlinkState(hyperlinkInfo, hyperlinkInfo.Hyperlink.State & ~(C1HyperlinkStateEnum.PreviewCursor | C1HyperlinkStateEnum.MouseDown));
			if (_hyperlinkMouseLeave != null)
				_hyperlinkMouseLeave(this, new HyperlinkEventArgs(hyperlinkInfo.Hyperlink));
		}
		/// <summary>Event raised when a hyperlink is clicked.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkJump(C1HyperlinkInfo hyperlinkInfo)
		{
			if (_hyperlinkJump != null)
			{
				HyperlinkJumpEventArgs E = new HyperlinkJumpEventArgs(hyperlinkInfo.Hyperlink);
				_hyperlinkJump(this, E);
				if (E.Cancel)
					return;
			}
			DoHyperlinkJump(hyperlinkInfo);
		}
		/// <summary>Event raised when a mouse button is pressed while a hyperlink is under the cursor.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseDown(MouseEventArgs e, C1HyperlinkInfo hyperlinkInfo)
		{
			if (_mouseOpInProgress == MouseOpEnum.None || _mouseOpInProgress == MouseOpEnum.Select)
				ChangeHyperlinkState(hyperlinkInfo, hyperlinkInfo.Hyperlink.State | C1HyperlinkStateEnum.MouseDown);
			if (_hyperlinkMouseDown != null)
				_hyperlinkMouseDown(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
		}

		/// <summary>Event raised when a mouse button is released while a hyperlink is under the cursor.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseUp(MouseEventArgs e, C1HyperlinkInfo hyperlinkInfo)
		{
			if (_hyperlinkMouseUp != null)
				_hyperlinkMouseUp(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
		}

		/// <summary>Event raised when the mouse pointer is moved while above a hyperlink.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseMove(MouseEventArgs e, C1HyperlinkInfo hyperlinkInfo)
		{
			if (_hyperlinkMouseMove != null)
				_hyperlinkMouseMove(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
		}
		internal bool GotoAnchor(string anchorName, bool updateCurrentHistoryEntry)
		{
			// Moves current view to a bookmark of a document.
			C1AnchorInfo anchorInfo = _docHandler.FindAnchor(anchorName);
			if (anchorInfo == null)
				return false;
			Point pt;
			if (!DocumentToClient(anchorInfo.PageIndex, anchorInfo.Point.ToPointF(), out pt))
				return false;

			// Update current history - we have not really jumped anywhere - this is rather zooming...
			if (updateCurrentHistoryEntry && CurrentHistoryEntry != null)
			{
				LockHistory();
				MakeClientVisible(pt);
				UnlockHistory(HistorySavedActionsEnum.None, null);
				CurrentHistoryEntry.ViewState = ViewState.CreateFromPreviewPane(this);
			}
			else
			{
				// otherwise we've jumped via hyperlink
				LockHistory();
				MakeClientVisible(pt);
				UnlockHistory(HistorySavedActionsEnum.HyperlinkJump, string.Format(Strings.History.HyperlinkJump, anchorName));
			}
			return true;
		}
		internal void DoLinkJump(C1LinkTarget linkTarget, C1Hyperlink hyperlink)
		{
			if (linkTarget is C1LinkTargetExternalAnchor)
			{
				string docFileName = ((C1LinkTargetExternalAnchor)linkTarget).DocumentFileName;
				string anchorName = ((C1LinkTargetExternalAnchor)linkTarget).AnchorName;
				if (docFileName.Length == 0)
					return;
				C1PrintDocument doc = null;
				try
				{
					doc = NewC1PrintDocument(docFileName);
					doc.Load(docFileName);
				}
				catch
				{
					doc = null;
				}
				if (doc != null)
				{
					// With GotoAnchor the history will be updated
					// no need to invalidate
					Document = doc;
					GotoAnchor(anchorName, true);
				}
			}
			else if (linkTarget is C1LinkTargetAnchor)
			{
				GotoAnchor(((C1LinkTargetAnchor)linkTarget).AnchorName);
			}
			else if (linkTarget is C1LinkTargetFile)
			{
				C1LinkTargetFile targetFile = (C1LinkTargetFile)linkTarget;
				C1.Util.Win.Win32.ShellExecute(
					IntPtr.Zero,
					targetFile.Command,
					targetFile.FileName,
					targetFile.Parameters,
					targetFile.Directory,
					c_scrolly
					);
			}
			else if (linkTarget is C1LinkTargetUser)
			{
				OnUserHyperlinkJump(hyperlink);
			}
			else if (linkTarget is C1LinkTargetPage)
			{
				C1LinkTargetPage linkTargetPage = (C1LinkTargetPage)linkTarget;
				switch (linkTargetPage.PageJumpType)
				{
					case PageJumpTypeEnum.Specific:
						StartPageIdx = linkTargetPage.PageNo - 1;
						break;
					case PageJumpTypeEnum.First:
						StartPageIdx = 0;
						break;
					case PageJumpTypeEnum.Last:
						StartPageIdx = Pages.Count - 1;
						break;
					case PageJumpTypeEnum.Next:
						StartPageIdx++;
						break;
					case PageJumpTypeEnum.Previous:
						StartPageIdx--;
						break;
					case PageJumpTypeEnum.PlusDelta:
						StartPageIdx += linkTargetPage.PageNo;
						break;
				}
			}
			else if (linkTarget is C1LinkTargetDocumentLocation)
			{
				C1LinkTargetDocumentLocation locTarget = (C1LinkTargetDocumentLocation)linkTarget;
				GotoDocumentLocation(locTarget.DocumentLocation);
			}
		}

		/// <summary>Finds the hyperlink with a given point in control coordinates.</summary>
		/// <param name="ptClient">The point in control coordinates.</param>
		/// <returns>A C1HyperlinkInfo object if there is a hyperlink at the given location; <see langword="null"/> otherwise.</returns>
		public C1HyperlinkInfo FindHyperlink(Point ptClient)
		{
			PointF ptDoc;
			int pageIdx;
			if (!ClientToDocument(ptClient, out pageIdx, out ptDoc))
				return null;
			PreviewPageBase page = (PreviewPageBase)Pages[pageIdx];
			if (page.HyperlinksMap == null)
				page.HyperlinksMap = _docHandler.GetPageHyperlinksMap(pageIdx);
			if (page.HyperlinksMap != null)
				return page.HyperlinksMap.FindHyperlink(pageIdx, (PointD)ptDoc);
			return null;
		}
		/// <summary>Moves current view to a document location.</summary>
		/// <param name="documentLocation">A document location object.</param>
		public void GotoDocumentLocation(IDocumentLocation documentLocation)
		{
			DocumentHandlerC1Doc docHandler = _docHandler as DocumentHandlerC1Doc;
			if (docHandler != null)
			{
				int pageIndex;
				RectangleF rectDoc;
				if (docHandler.GetDocumentLocationInfo(documentLocation, out pageIndex, out rectDoc))
				{
					Rectangle rectClient;
					if (DocumentToClient(pageIndex, rectDoc, out rectClient))
					{
						LockHistory();
						MakeClientVisible(rectClient);
						UnlockHistory(HistorySavedActionsEnum.HyperlinkJump, string.Format(Strings.History.HyperlinkJump, documentLocation.Description));
					}
				}
			}
		}
		/// <summary>Moves current view to a bookmark in the C1PrintDocument.</summary>
		/// <param name="anchorName">Bookmark name.</param>
		/// <returns><see langword="true"/> if the specified bookmark exists and the view is moved to it.</returns>
		public bool GotoAnchor(string anchorName)
		{
			return GotoAnchor(anchorName, false/* do not update current history entry */);
		}

		#endregion

		#region Events

		/// <summary>Event triggered when the mouse leave area with a hyperlink.</summary>
		public event HyperlinkEventHandler HyperlinkMouseLeave
		{
			add
			{
				_hyperlinkMouseLeave += value;
			}
			remove
			{
				_hyperlinkMouseLeave -= value;
			}
		}
		/// <summary>Event triggered when the mouse enter area with a hyperlink.</summary>
		public event HyperlinkEventHandler HyperlinkMouseEnter
		{
			add
			{
				_hyperlinkMouseEnter += value;
			}
			remove
			{
				_hyperlinkMouseEnter -= value;
			}
		}
		/// <summary>Event triggered when the user click (mouse down + mouse up) in a hyperlink.</summary>
		public event HyperlinkJumpEventHandler HyperlinkJump
		{
			add
			{
				_hyperlinkJump += value;
			}
			remove
			{
				_hyperlinkJump -= value;
			}
		}
		/// <summary>Event triggered when the mouse is down over hyperlink.</summary>
		public event HyperlinkMouseEventHandler HyperlinkMouseDown
		{
			add
			{
				_hyperlinkMouseDown += value;
			}
			remove
			{
				_hyperlinkMouseDown -= value;
			}
		}
		/// <summary>Event triggered when the mouse is up over hyperlink.</summary>
		public event HyperlinkMouseEventHandler HyperlinkMouseUp
		{
			add
			{
				_hyperlinkMouseUp += value;
			}
			remove
			{
				_hyperlinkMouseUp -= value;
			}
		}
		/// <summary>Event triggered when the mouse is moved over hyperlink.</summary>
		public event HyperlinkMouseEventHandler HyperlinkMouseMove
		{
			add
			{
				_hyperlinkMouseMove += value;
			}
			remove
			{
				_hyperlinkMouseMove -= value;
			}
		}
		/// <summary>Event triggered when the user hyperlink target is selected.<para/>
		/// The default behavior is not really defined - the user should perform
		/// all appropriate actions.</summary>
		public event HyperlinkEventHandler UserHyperlinkJump
		{
			add
			{
				_userHyperlinkJump += value;
			}
			remove
			{
				_userHyperlinkJump -= value;
			}
		}

		#endregion
		#endregion

		#region Key handling

		#region public stuff

		/// <summary>Gets the key mapping stack, active when <code>HandleKeyboard</code> is <see langword="true"/> and Focused.</summary>
		[Browsable(false)]
		public KeyMapStack KeyMapStack
		{
			get { return _keyMaps; }
		}
		#endregion

		#region hidden stuff

		void _initKeyHandlers()
		{
			if (HandleKeyboard)
			{
				if (_keyMaps == null)
					_keyMaps = new KeyMapStack();
				else
					_keyMaps.Clear();
				_keyMaps.Push(_makeDefaultKeyMap());
			}
			else
			{
				// clearing _keyMaps might break external references
				if (_keyMaps != null)
					_keyMaps = null;
			}
		}

		KeyMap _makeDefaultKeyMap()
		{
			KeyMap keyMap = new KeyMap();
			// scroll keys (not CTRL)
			keyMap.AddHandler(Keys.Escape, new KeyMap.DoAction(DoEscape));
			keyMap.AddHandler(Keys.Home, new KeyMap.DoAction(DoScrollTop));
			keyMap.AddHandler(Keys.End, new KeyMap.DoAction(DoScrollBottom));
			keyMap.AddHandler(Keys.PageUp, new KeyMap.DoAction(DoScrollPageUp));
			keyMap.AddHandler(Keys.PageDown, new KeyMap.DoAction(DoScrollPageDown));
			keyMap.AddHandler(Keys.Up, new KeyMap.DoAction(DoScrollUp));
			keyMap.AddHandler(Keys.Down, new KeyMap.DoAction(DoScrollDown));
			keyMap.AddHandler(Keys.Shift | Keys.Up, new KeyMap.DoAction(DoScrollUp));
			keyMap.AddHandler(Keys.Shift | Keys.Down, new KeyMap.DoAction(DoScrollDown));
			keyMap.AddHandler(Keys.Shift | Keys.Left, new KeyMap.DoAction(DoScrollLeft));
			keyMap.AddHandler(Keys.Shift | Keys.Right, new KeyMap.DoAction(DoScrollRight));
			keyMap.AddHandler(Keys.Left, new KeyMap.DoAction(DoGoPreviousPage));
			keyMap.AddHandler(Keys.Right, new KeyMap.DoAction(DoGoNextPage));
			// ctrl keys (CTRL)
			keyMap.AddHandler(Keys.A | Keys.Control, new KeyMap.DoAction(DoSelectAll));
			keyMap.AddHandler(Keys.C | Keys.Control, new KeyMap.DoAction(DoCopySelection));
			keyMap.AddHandler(Keys.Insert | Keys.Control, new KeyMap.DoAction(DoCopySelection));
			// zoom keys
			keyMap.AddHandler(Keys.Add | Keys.Control, new KeyMap.DoAction(DoZoomIn));
			keyMap.AddHandler(Keys.Subtract | Keys.Control, new KeyMap.DoAction(DoZoomOut));
			// history keys (ALT)
			keyMap.AddHandler(Keys.Left | Keys.Alt, new KeyMap.DoAction(DoGoHistoryBack));
			keyMap.AddHandler(Keys.BrowserBack, new KeyMap.DoAction(DoGoHistoryBack));
			keyMap.AddHandler(Keys.Right | Keys.Alt, new KeyMap.DoAction(DoGoHistoryForward));
			keyMap.AddHandler(Keys.BrowserForward, new KeyMap.DoAction(DoGoHistoryForward));
			return keyMap;
		}

		/// <summary>Perform the Escape action.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoEscape()
		{
			SelectionClear();
			MouseMode = MouseModeEnum.Hand;
			return true;
		}

		/// <summary>Scroll to the first page.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollTop()
		{
			_setScrollPosition(int.MaxValue, int.MaxValue);
			return true;
		}

		/// <summary>Scroll to the last page.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollBottom()
		{
			_setScrollPosition(int.MinValue, int.MinValue);
			return true;
		}

		/// <summary>Scroll up one visible page height.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollPageUp()
		{
			_setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y + (float)(PreviewRectangle.Height / ZoomFactor));
			return true;
		}

		/// <summary>Scroll down one visible page height.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollPageDown()
		{
			_setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y - (float)(PreviewRectangle.Height / ZoomFactor));
			return true;
		}

		/// <summary>Scroll up one line.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollUp()
		{
			_setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y + _vscrollbar.SmallChange);
			return true;
		}

		/// <summary>Scroll down one line.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollDown()
		{
			_setScrollPosition(PreviewScrollPosition.X, PreviewScrollPosition.Y - _vscrollbar.SmallChange);
			return true;
		}

		/// <summary>Scroll left one line.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollLeft()
		{
			_setScrollPosition(PreviewScrollPosition.X + _hscrollbar.SmallChange, PreviewScrollPosition.Y);
			return true;
		}

		/// <summary>Scroll right one line.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoScrollRight()
		{
			_setScrollPosition(PreviewScrollPosition.X - _hscrollbar.SmallChange, PreviewScrollPosition.Y);
			return true;
		}

		/// <summary>Move to previous page.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoGoPreviousPage()
		{
			StartPageIdx--;
			return true;
		}

		/// <summary>Move to next page.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoGoNextPage()
		{
			StartPageIdx++;
			return true;
		}

		/// <summary>Perform select-all action.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoSelectAll()
		{
			SelectAll();
			return true;
		}

		/// <summary>Perform the DoCopySelection action.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoCopySelection()
		{
			CopySelectionToClipboard();
			return true;
		}

		/// <summary>Zoom in one step.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoZoomIn()
		{
			if (!BusyInternal)
				ZoomFactor = _nextZoomFactor(true);
			return true;
		}

		/// <summary>Zoom out one step.</summary>
		/// <returns><see langword="true"/> (always).</returns>
		public bool DoZoomOut()
		{
			if (!BusyInternal)
				ZoomFactor = _nextZoomFactor(false);
			return true;
		}
		#endregion
		#endregion
	}
}
