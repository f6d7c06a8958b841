namespace C1.Win.FenleVel
{
	#region Using directives

	using System;
	using System.ComponentModel;
#if !NOEVENTLOG
	using C1.Util.Win;
#endif
	using System.Drawing;
	using System.Windows.Forms;

	using C1.FenleVel;
	using C1.FenleVel.Localization;
	using C1.Util.Licensing;
	using C1.Win.FenleVel.Design;
	using C1.Win.C1Themes.Shared;

	#endregion

    public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1WmComponentChanged, IC1ThemeControl
	{
		#region Internal and private
        internal void SaveCurrentVisitedDocument()
		{
			if (_currentVisitedDocument == null || _currentVisitedDocument.Storage != null || _docHandler == null ||
				_docHandler is DocumentHandlerEmpty)
				return;
			_currentVisitedDocument.Storage = _docHandler.CreateVisitedDocumentStorage();
		}
		
		
		internal void AddVisitedDocument(HistorySavedActionsEnum userAction)
		{
            if (RplMode)
				return;

			if(IsDesignMode)
				return;

			if (_historyLockCount > 0)
				return;

			if (_docHandler == null || _docHandler is DocumentHandlerEmpty ||
				(HistoryOptions.SavedActions & userAction) == 0)
				_currentVisitedDocument = null;
			else
				_currentVisitedDocument = CreateAndAddVisitedDocument(userAction);

			if (_currentVisitedDocument == null)
			{
				_lastRejectedDocumentAction = userAction;
				for (int i = ViewHistory.Count - 1; i >= 0; i--)
				{
					if (ViewHistory[i].VisitedDocument == null)
						ViewHistory.RemoveAt(i);
				}
                AddViewStateToHistory(userAction, Strings.History.DocumentOpenNoCaption, ViewState.CreateFromPreviewPane(this));
			}
			else
			{
				_lastRejectedDocumentAction = HistorySavedActionsEnum.None;
                AddCurrentViewStateToHistory(userAction, String.Format(Strings.History.DocumentOpen, _currentVisitedDocument.GetFullDocumentCaption()), true);
			}

			OnPropertyChanged("CurrentVisitedDocument");
		}

		internal void HistoryOptionsSavedActionsChanged(HistorySavedActionsEnum oldValue, HistorySavedActionsEnum newValue)
		{
			if (_currentVisitedDocument == null && (newValue & _lastRejectedDocumentAction) != 0)
			{
				_currentVisitedDocument = CreateAndAddVisitedDocument(HistorySavedActionsEnum.DocumentOpen);

				if (_currentVisitedDocument != null)
				{
					foreach (ViewHistoryItem item in _viewHistory)
						item.VisitedDocument = _currentVisitedDocument;
				}

				OnPropertyChanged("CurrentVisitedDocument");
			}

			if ((newValue & _lastRejectedUserAction) != 0)
				AddCurrentViewStateToHistory(_lastRejectedUserAction, _lastRejectedHistoryItemCaption, false);
		}
		#endregion

		#region Internal unnamed document purposes
		internal int UnnamedDocumentNo
		{
			get
			{
				return _unnamedDocumentNo;
			}
			set
			{
				_unnamedDocumentNo = value;
			}
		}
		#endregion

		#region Operations with history

		public ViewHistoryItem AddViewStateToHistory(HistorySavedActionsEnum userAction, string historyItemCaption, ViewState viewState)
		{
            if (RplMode)
				return null;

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

			for (int i = CurrentHistoryEntryIndex, count = ViewHistory.Count; count > i + 1; count--)
				ViewHistory.RemoveAt(count - 1);

			while (ViewHistory.Count >= HistoryOptions.MaxHistoryLength)
				ViewHistory.RemoveAt(0);

			_currentHistoryEntry = item;
			_viewHistory.Add(item);
			OnPropertyChanged("CurrentHistoryEntry");
			_lastRejectedUserAction = HistorySavedActionsEnum.None;
			_lastRejectedHistoryItemCaption = null;
			return item;
		}

		public ViewHistoryItem AddCurrentViewStateToHistory(HistorySavedActionsEnum userAction, string historyItemCaption, bool force)
		{
			if (RplMode)
				return null;

			if (IsDesignMode)
				return null;

			if (_historyLockCount > 0 || _docHandler == null || _docHandler is DocumentHandlerEmpty)
				return null;

			if ((HistoryOptions.SavedActions & userAction) == 0)
			{
				_lastRejectedUserAction = userAction;
				_lastRejectedHistoryItemCaption = historyItemCaption;
				return null;
			}

			ViewState viewState = ViewState.CreateFromPreviewPane(this);

			if (!force && CurrentHistoryEntry != null && CurrentHistoryEntry.ViewState == viewState)
				return null;

			return AddViewStateToHistory(userAction, historyItemCaption, viewState);
		}

		public void LockHistory()
		{
			++_historyLockCount;
		}

		public void UnlockHistory(HistorySavedActionsEnum userAction, string historyItemCaption)
		{
			if (_historyLockCount > 0)
				--_historyLockCount;
			AddCurrentViewStateToHistory(userAction, historyItemCaption, false);
		}

		public void HistoryForward()
		{
            if (RplMode)
				RplNavigateForward();
			else if (CurrentHistoryEntryIndex < ViewHistory.Count - 1)
				++CurrentHistoryEntryIndex;
		}

		public void HistoryBack()
		{
            if (RplMode)
				RplNavigateBackward();
			else if (CurrentHistoryEntryIndex > 0)
				--CurrentHistoryEntryIndex;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHistoryLocked
		{
			get
			{
				return _historyLockCount > 0;
			}
		}

		[Browsable(true)]
		[C1Category("Preview")]
		[C1Description("FenleVelPane.HistoryOptions", "Gets the HistoryOptions object determining how history is saved for the current FenleVelPane.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HistoryOptions HistoryOptions
		{
			get
			{
				return _historyOptions;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VisitedDocumentCollection VisitedDocuments
		{
			get
			{
				return _visitedDocuments;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ViewHistoryItemCollection ViewHistory
		{
			get
			{
				return _viewHistory;
			}
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentVisitedDocumentIndex
		{
			get
			{
				if (_currentVisitedDocument != null)
					return _currentVisitedDocument.Index;
				return -1;
			}
			set
			{
				if (RplMode)
					return;

				if (value >= _visitedDocuments.Count || value < -1)
					throw new ArgumentException();
				if (value == -1)
				{
					CurrentVisitedDocument = null;
				}
				else
				{
					CurrentVisitedDocument = _visitedDocuments[value];
				}
			}
		}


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
				if (RplMode)
					return;

				if (_currentHistoryEntry == value)
					return;
				if (value == null || value.Pane != this)
					throw new ArgumentException();

				using (LayoutSection l = new LayoutSection(this, HistorySavedActionsEnum.None))
				{
					if (value.VisitedDocument != null)
						SetCurrentVisitedDocument(value.VisitedDocument, false);
					value.ViewState.CopyToPreviewPane(this);
				}

				++_inPageLayout;
				try
				{
					PreviewScrollPosition = value.ViewState.PreviewScrollPosition;
				}
				finally
				{
					--_inPageLayout;
				}

				_currentHistoryEntry = value;
				OnPropertyChanged("CurrentHistoryEntry");
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrentHistoryEntryIndex
		{
			get
			{
				if (_currentHistoryEntry != null)
					return _currentHistoryEntry.Index;
				return -1;
			}
			set
			{
				if (RplMode)
					return;

				if (value >= _viewHistory.Count || value < 0)
					throw new ArgumentException();

				CurrentHistoryEntry = _viewHistory[value];
				OnPropertyChanged("CurrentHistoryEntryIndex");
			}
		}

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

		#region ICollectionOwner implementation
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
		#region Hyperlinks support
		void ChangeHyperlinkState(C1HyperlinkInfo hyperlinkInfo, C1HyperlinkStateEnum newState)
		{
			if (hyperlinkInfo.State == newState)
				return;
			hyperlinkInfo.State = newState;
			foreach (C1HyperlinkInfo.Area area in hyperlinkInfo.Areas)
			{
				if (area.PageIndex < Pages.Count)
				{
					Pages[area.PageIndex].RefreshImage();
					Invalidate();
				}
			}
		}
		internal bool GotoAnchor(string anchorName, bool updateCurrentHistoryEntry)
		{
			C1AnchorInfo info = _docHandler.FindAnchor(anchorName);
			if (info == null)
				return false;
			Point pointClient;
			if (!DocumentToClient(info.PageIndex, info.Point.ToPointF(), out pointClient))
				return false;

			if (updateCurrentHistoryEntry && CurrentHistoryEntry != null)
			{
				// no history update
				LockHistory();
				MakeClientVisible(pointClient);
				UnlockHistory(HistorySavedActionsEnum.None, null);
				CurrentHistoryEntry.ViewState = ViewState.CreateFromPreviewPane(this);
			}
			else
			{
				// update history
				LockHistory();
				MakeClientVisible(pointClient);
				UnlockHistory(HistorySavedActionsEnum.HyperlinkJump, String.Format(Strings.History.HyperlinkJump, anchorName));
			}
			return true;
		}
		internal void DoLinkJump(C1LinkTarget linkTarget, C1Hyperlink hyperlink)
		{
			C1LinkTargetExternalAnchor targetExternalAnchor = linkTarget as C1LinkTargetExternalAnchor;
			if (targetExternalAnchor != null)
			{
				string fileName = targetExternalAnchor.DocumentFileName;
				string anchorName = targetExternalAnchor.AnchorName;

				if (fileName.Length == 0)
					return;

				C1PrintDocument newDocument = null;
				try
				{
					newDocument = NewC1PrintDocument(fileName);
					newDocument.Load(fileName);
				}
				catch
				{
					newDocument = null;
				}

				if (newDocument != null)
				{
					this.Document = newDocument;
					this.GotoAnchor(anchorName, true);
				}
			}
			else
			{
				C1LinkTargetAnchor targetAnchor = linkTarget as C1LinkTargetAnchor;
				if (targetAnchor != null)
				{
					GotoAnchor(targetAnchor.AnchorName);
				}
				else
				{
					C1LinkTargetFile targetFile = linkTarget as C1LinkTargetFile;
					if (targetFile != null)
					{
#pragma warning disable 0618
						Win32.ShellExecute(IntPtr.Zero, targetFile.Command, targetFile.FileName, targetFile.Parameters, targetFile.Directory, 10);
#pragma warning restore 0618
					}
					else
					{
						C1LinkTargetUser targetUser = linkTarget as C1LinkTargetUser;
						if (targetUser != null)
						{
							OnUserHyperlinkJump(hyperlink);
						}
						else
						{
							C1LinkTargetPage targetPage = linkTarget as C1LinkTargetPage;
							if (targetPage != null)
							{
								switch (targetPage.PageJumpType)
								{
									case PageJumpTypeEnum.FirstPage:
										StartPageIdx = 0;
										return;
									case PageJumpTypeEnum.LastPage:
										StartPageIdx = Pages.Count-1;
										return;
									case PageJumpTypeEnum.NextPage:
										StartPageIdx++;
										return;
									case PageJumpTypeEnum.PreviousPage:
										StartPageIdx--;
										return;
									case PageJumpTypeEnum.PageNumber:
										StartPageIdx = targetPage.PageNo-1;
										return;
									case PageJumpTypeEnum.RelativePage:
										StartPageIdx += targetPage.PageNo;
										return;
								}
							}
							else
							{
								C1LinkTargetDocumentLocation targetLocation = linkTarget as C1LinkTargetDocumentLocation;
								if (targetLocation != null)
								{
								    GotoDocumentLocation(targetLocation.DocumentLocation, hyperlink == null ? String.Empty : hyperlink.StatusText);
								}
							}
						}
					}
				}
			}
		}
		#endregion
		#region Hyperlinks coordinates conversion

		public C1HyperlinkInfo FindHyperlink(Point ptClient)
		{
			PointF ptDoc;
			int pageIndex;
			if (!ClientToDocument(ptClient, out pageIndex, out ptDoc))
				return null;
			PreviewPageBase page = Pages[pageIndex];
			if (page.HyperlinksMap == null)
				page.HyperlinksMap = _docHandler.GetPageHyperlinksMap(pageIndex);
			if (page.HyperlinksMap != null)
				return page.HyperlinksMap.FindHyperlink(pageIndex, (PointD)ptDoc);
			return null;
		}
		#endregion

		#region GotoDocumentLocation

		public void GotoDocumentLocation(IDocumentLocation documentLocation)
		{
			GotoDocumentLocation(documentLocation, null);
		}

		public void GotoDocumentLocation(IDocumentLocation documentLocation, String historyItemCaption)
		{
			int pageIndex;
			RectangleF rcDocument;
			if (_docHandler.GetDocumentLocationInfo(documentLocation, out pageIndex, out rcDocument))
			{
				Rectangle rcClient;
				if (DocumentToClient(pageIndex, rcDocument, out rcClient))
				{
					if (String.IsNullOrEmpty(historyItemCaption))
						historyItemCaption = string.Format(C1.FenleVel.Localization.Strings.DocumentLocation.Page, documentLocation.PageNo);

					LockHistory();
					MakeClientVisible(rcClient);
					UnlockHistory(HistorySavedActionsEnum.HyperlinkJump, String.Format(Strings.History.HyperlinkJump, historyItemCaption));
				}
			}
		}
		#endregion

		#region Navigation and selection
		public bool GotoAnchor(string anchorName)
		{
			return GotoAnchor(anchorName, false);
		}
		#endregion
		#region Hyperlinks support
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

		/// <summary>
		/// Perform actions on mouse leave event (_hyperlinkInfoUnderMouse may be null).
		/// Raise HyperlinkMouseLeave event (by calling OnHyperlinkMouseLeave()).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void OnMouseLeave(EventArgs e)
		{
			if (_hyperlinkInfoUnderMouse != null)
			{
				OnHyperlinkMouseLeave(_hyperlinkInfoUnderMouse);
				_hyperlinkInfoUnderMouse = null;
				StatusText = string.Empty;
			}

			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Called when jump to user-defined hyperlink occurs.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnUserHyperlinkJump(C1Hyperlink hyperlink)
		{
			if(_userHyperlinkJump != null)
				_userHyperlinkJump(this, new HyperlinkEventArgs(hyperlink));
		}

		/// <summary>
		/// Called when the mouse enters a link when document has finished laying out.
		/// Should do changes in hyperlink state, call _hyperlinkMouseEnter.
		/// </summary>
		/// <param name="hyperlinkInfo">C1HyperlinkInfo instance (must not be null).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseEnter(C1HyperlinkInfo hyperlinkInfo)
		{
			if(_mouseOpInProgress == MouseOpEnum.Nothing || _mouseOpInProgress == MouseOpEnum.Select)
				ChangeHyperlinkState(hyperlinkInfo, hyperlinkInfo.State | C1HyperlinkStateEnum.MouseOver);
			if(_hyperlinkMouseEnter != null)
				_hyperlinkMouseEnter(this, new HyperlinkEventArgs(hyperlinkInfo.Hyperlink));
		}

		/// <summary>
		/// Called when the mouse leaves a link when document has finished laying out.
		/// Should do changes in hyperlink state,
		/// call _hyperlinkMouseLeave.
		/// </summary>
		/// <param name="hyperlinkInfo">C1HyperlinkInfo instance (must not be null).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseLeave(C1HyperlinkInfo hyperlinkInfo)
		{
			ChangeHyperlinkState(hyperlinkInfo, hyperlinkInfo.State & ~(C1HyperlinkStateEnum.MouseOver | C1HyperlinkStateEnum.Pressed));
			if(_hyperlinkMouseLeave != null)
				_hyperlinkMouseLeave(this, new HyperlinkEventArgs(hyperlinkInfo.Hyperlink));
		}

		/// <summary>
		/// Called when user clicked a hyperlink.
		/// Should call _hyperlinkJump;
		/// if the action is not canceled, should call DoHyperlinkJump.
		/// </summary>
		/// <param name="hyperlinkInfo">C1HyperlinkInfo instance corresponding to the hyperlink being jumped to (must not be null).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkJump(C1HyperlinkInfo hyperlinkInfo)
		{
			if(_hyperlinkJump != null)
			{
				HyperlinkJumpEventArgs e = new HyperlinkJumpEventArgs(hyperlinkInfo.Hyperlink);
				_hyperlinkJump(this, e);
				if(e.Cancel)
					return;
			}

			DoHyperlinkJump(hyperlinkInfo);
		}

		/// <summary>
		/// Called when the mouse is pressed over a hyperlink when document has finished laying out.
		/// Should do changes in hyperlink state, call _hyperlinkMouseDown.
		/// </summary>
		/// <param name="e">MouseEventArgs instance.</param>
		/// <param name="hyperlinkInfo">C1HyperlinkInfo instance over which the mouse was pressed (must not be null).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseDown(MouseEventArgs e, C1HyperlinkInfo hyperlinkInfo)
		{
			if(_mouseOpInProgress == MouseOpEnum.Nothing || _mouseOpInProgress == MouseOpEnum.Select)
				ChangeHyperlinkState(hyperlinkInfo, hyperlinkInfo.State | C1HyperlinkStateEnum.Pressed);
			if(_hyperlinkMouseDown != null)
				_hyperlinkMouseDown(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
		}

		/// <summary>
		/// Called when the mouse is released over a hyperlink when document has finished laying out.
		/// Should call _hyperlinkMouseUp.
		/// </summary>
		/// <param name="e">MouseEventArgs instance.</param>
		/// <param name="hyperlinkInfo">C1HyperlinkInfo instance over which the mouse was released (must not be null).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseUp(MouseEventArgs e, C1HyperlinkInfo hyperlinkInfo)
		{
			if(_hyperlinkMouseUp != null)
				_hyperlinkMouseUp(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
		}

		/// <summary>
		/// Called when the mouse is moved over a hyperlink when document has finished laying out.
		/// Should call _hyperlinkMouseMove.
		/// </summary>
		/// <param name="e">MouseEventArgs instance.</param>
		/// <param name="hyperlinkInfo">C1HyperlinkInfo instance over which the mouse was moved (must not be null).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnHyperlinkMouseMove(MouseEventArgs e, C1HyperlinkInfo hyperlinkInfo)
		{
			if(_hyperlinkMouseMove != null)
				_hyperlinkMouseMove(this, new HyperlinkMouseEventArgs(e, hyperlinkInfo.Hyperlink));
		}

		void DoHyperlinkMouseMove(MouseEventArgs e, bool move)
		{
			if (_inHyperlinkMouseUp)
				return;

			C1HyperlinkInfo hyperlinkInfoNew = FindHyperlink(new Point(e.X, e.Y));
			if (_hyperlinkInfoUnderMouse == null && hyperlinkInfoNew == null)
				return;

			if (_hyperlinkInfoUnderMouse != null && hyperlinkInfoNew != null && _hyperlinkInfoUnderMouse == hyperlinkInfoNew)
			{
				if (move)
					OnHyperlinkMouseMove(e, _hyperlinkInfoUnderMouse);
				return;
			}

			if (_hyperlinkInfoUnderMouse != null)
				OnHyperlinkMouseLeave(_hyperlinkInfoUnderMouse);

			_hyperlinkInfoUnderMouse = hyperlinkInfoNew;
			if (_hyperlinkInfoUnderMouse != null)
			{
				OnHyperlinkMouseEnter(_hyperlinkInfoUnderMouse);

				if (_hyperlinkInfoUnderMouse != null)
					StatusText = _hyperlinkInfoUnderMouse.StatusText;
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
			bool retval = false;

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
					ChangeHyperlinkState(_hyperlinkInfoUnderMouse, _hyperlinkInfoUnderMouse.State & ~(C1HyperlinkStateEnum.Pressed));

				OnHyperlinkMouseUp(e, _hyperlinkInfoUnderMouse);
				if (_hyperlinkInfoDown != null && _hyperlinkInfoUnderMouse != null &&
					_hyperlinkInfoDown == _hyperlinkInfoUnderMouse &&
					Math.Abs(_hyperlinkMouseDownPos.X - e.X) <= 1 && Math.Abs(_hyperlinkMouseDownPos.Y - e.Y) <= 1)
				{
					// jump
					C1HyperlinkInfo hyperlinkInfo = _hyperlinkInfoUnderMouse;
					// set _hyperlinkInfoUnderMouse to null while jump is performed to avoid
					// handling MouseLeave event on launching an external file, which causes
					// the mouse to be reset and next MouseOver to be raised
					_hyperlinkInfoUnderMouse = null;
					_hyperlinkInfoDown = null;

					OnHyperlinkJump(hyperlinkInfo);

					// perform actions that are executed in different events
					_hyperlinkInfoUnderMouse = FindHyperlink(new Point(e.X, e.Y));
					if (_hyperlinkInfoUnderMouse != null)
					{
						ChangeHyperlinkState(_hyperlinkInfoUnderMouse, _hyperlinkInfoUnderMouse.State | C1HyperlinkStateEnum.MouseOver);
						StatusText = _hyperlinkInfoUnderMouse.StatusText;
					}
					else
					{
						StatusText = string.Empty;
					}

					_hyperlinkInfoDown = null;

					retval = true;
				}
				_hyperlinkMouseDownPos = Point.Empty;

				return retval;
			}
			finally
			{
				_inHyperlinkMouseUp = false;
			}
		}


		void DoHyperlinkJump(C1HyperlinkInfo hyperlinkInfo)
		{
			ChangeHyperlinkState(hyperlinkInfo, (hyperlinkInfo.State | C1HyperlinkStateEnum.Visited) & ~(C1HyperlinkStateEnum.MouseOver | C1HyperlinkStateEnum.Pressed));
			DoLinkJump(hyperlinkInfo.LinkTarget, hyperlinkInfo.Hyperlink);
		}

		#endregion
		#region Key handling support
		/// <summary>
		/// Gets a KeyMapStack object for handling keyboard events.
		/// </summary>
		[Browsable(false)]
		public KeyMapStack KeyMapStack
		{
			get
			{
				return _keyMaps;
			}
		}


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
				if (_keyMaps != null)
					_keyMaps = null;
			}
		}
		#endregion
    }
}
