// The preview's view history and visited documents: the members of the preview pane (the original's FenleVelPane,
// in no part) that 107's history files call, written on the control this part builds from those callers
// (Backward.cs: C1ViewHistoryItem.DoStep; C1ViewHistory.cs; C1VisitedDocument(s).cs: Activate, SaveState;
// BackStorage.cs: the saved states of a document and of image pages), with the history rules of the report engine's
// later pane (378's FenleVelPane: an action is kept only when HistoryOptions.SavedActions holds it, a new item drops
// the items after the current one and the oldest past MaxHistoryLength, an equal view is not kept twice unless forced).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using C1.C1PrintDocument;

namespace C1.Win.C1PrintPreview
{
	public partial class C1PrintPreview
	{
		private HistoryOptions _historyOptions;
		private C1ViewHistory _history;
		private C1VisitedDocuments _visitedDocuments;
		private PreviewPageCollection _pages;
		private C1DocEngine _docEngine;
		private PrintDocument _printDocument;
		private string _fileName;
		// >0 while a view is restored or set by another action: no history item is made for it
		private int _historyLock;
		private int _unnamedDocumentNo = 1;
		// a document set while initializing, recorded by EndInit
		private bool _openPending;
		/// <summary>Set when a document is shown; cleared when the visited documents are all removed.</summary>
		internal bool isPreviewStarted;

		/// <summary>Raised after Back or Forward (or a visited document's activation) restored a view.</summary>
		public event EventHandler ViewHistoryStep;
		/// <summary>Raised when the visited documents or the history items change.</summary>
		public event EventHandler VisitedDocumentsChanged;
		/// <summary>Raised before a view is kept in the history; a handler may cancel it.</summary>
		public event HistoryItemAddingEventHandler HistoryItemAdding;
		/// <summary>Raised before a document is kept among the visited documents; a handler may cancel it.</summary>
		public event VisitedDocumentAddingEventHandler VisitedDocumentAdding;

		/// <summary>Which actions the history keeps, how many items and documents, and how documents are stored.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PrintPreview.Util.Localization.C1Description("Specifies the preview history options.")]
		public HistoryOptions HistoryOptions
		{
			get
			{
				if (_historyOptions == null)
					_historyOptions = new HistoryOptions();
				return _historyOptions;
			}
		}

		/// <summary>The views kept, oldest first.</summary>
		[Browsable(false)]
		public C1ViewHistory History
		{
			get
			{
				if (_history == null)
					_history = new C1ViewHistory(this);
				return _history;
			}
		}

		/// <summary>The documents shown before, which Back and Forward bring back.</summary>
		[Browsable(false)]
		public C1VisitedDocuments VisitedDocuments
		{
			get
			{
				if (_visitedDocuments == null)
					_visitedDocuments = new C1VisitedDocuments(this);
				return _visitedDocuments;
			}
		}

		/// <summary>The visited document shown (null when the document shown is not kept).</summary>
		[Browsable(false)]
		public C1VisitedDocument CurrentVisitedDocument
		{
			get
			{
				int i = VisitedDocuments.CurrentIndex;
				return i >= 0 && i < VisitedDocuments.Count ? VisitedDocuments[i] : null;
			}
		}

		/// <summary>Whether documents are kept among the visited documents (SavedActions holds DocumentOpen).</summary>
		internal bool CurrentDocumentSavedInHistory
		{
			get { return (HistoryOptions.SavedActions & HistorySavedActionsEnum.DocumentOpen) != 0; }
		}

		/// <summary>The image pages shown when no document is (a visited document's saved pages read back).</summary>
		[Browsable(false)]
		public PreviewPageCollection Pages
		{
			get
			{
				if (_pages == null)
					_pages = new PreviewPageCollection(this);
				return _pages;
			}
		}

		/// <summary>The print document shown, set without a history item (a visited document's state sets it back).</summary>
		internal C1.C1PrintDocument.C1PrintDocument C1PrintDocument
		{
			get { return _document; }
			set
			{
				_document = value;
				_startPage = 0;
				_found = null;
				// the shown document's engine; none when it is cleared (a visited document's activation then clears a
				// new engine of its own, not the engine of the document it saved)
				_docEngine = value != null ? value.DocEngine : null;
				UpdatePreview();
			}
		}

		/// <summary>A plain PrintDocument shown instead of a print document (none here: only cleared).</summary>
		[Browsable(false)]
		public PrintDocument PrintDocument
		{
			get { return _printDocument; }
			set { _printDocument = value; }
		}

		/// <summary>The file the document shown was read from (null: a document made in code).</summary>
		[Browsable(false)]
		public string FileName
		{
			get { return _fileName; }
		}

		/// <summary>The engine of the document shown (null before one is asked for).</summary>
		[Browsable(false)]
		public C1DocEngine C1DocEngine
		{
			get { return _docEngine; }
		}

		/// <summary>The engine of the document shown; a new one when there is none and create is true.</summary>
		internal C1DocEngine GetDocEngine(bool create)
		{
			if (_docEngine == null && create)
				_docEngine = new C1DocEngine();
			return _docEngine;
		}

		/// <summary>Hands out the content shown (the document, or the image pages) for a visited document to keep.</summary>
		internal void UnKeepImage(out object image)
		{
			if (_document != null)
				image = _document;
			else
				image = new ArrayList(Pages);
		}

		/// <summary>Shows again the content that UnKeepImage handed out.</summary>
		internal void KeepImage(object image)
		{
			C1.C1PrintDocument.C1PrintDocument document = image as C1.C1PrintDocument.C1PrintDocument;
			if (document != null)
			{
				C1PrintDocument = document;
				return;
			}
			Pages.Clear();
			if (image is ArrayList)
				foreach (PreviewPage page in (ArrayList)image)
					Pages.DoAddPage(page.PageImage, page.HasHyperlinksInfo ? page.PageHyperlinks : null);
		}

		/// <summary>
		/// The view shown: its page, zoom and scroll position. Setting it restores that view without a history item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1ViewState CurrentViewState
		{
			get
			{
				Point p = AutoScrollPosition;
				return new C1ViewState(_startPage, 1, 1, (float)_zoomFactor, _zoomMode, new Point(-p.X, -p.Y));
			}
			set
			{
				_historyLock++;
				try
				{
					if (value.ZoomMode == ZoomModeEnum.Custom)
						_zoomFactor = Math.Max(MinZoom, Math.Min(value.ZoomFactor, MaxZoom));
					_zoomMode = value.ZoomMode;
					_startPage = Math.Max(0, Math.Min(value.PageIndex, PageCount - 1));
					UpdatePreview();
					AutoScrollPosition = value.TopLeft;
				}
				finally
				{
					_historyLock--;
				}
			}
		}

		/// <summary>Whether Back has an earlier view to return to.</summary>
		[Browsable(false)]
		public bool CanGoBack
		{
			get { return History.CurrentIndex > 0; }
		}

		/// <summary>Whether Forward has a later view to return to.</summary>
		[Browsable(false)]
		public bool CanGoForward
		{
			get { return History.CurrentIndex >= 0 && History.CurrentIndex < History.Count - 1; }
		}

		/// <summary>Returns to the view kept before the current one (of its document); false when there is none.</summary>
		public bool GoBack()
		{
			if (!CanGoBack)
				return false;
			History[History.CurrentIndex - 1].DoStep();
			return true;
		}

		/// <summary>Returns to the view kept after the current one (of its document); false when there is none.</summary>
		public bool GoForward()
		{
			if (!CanGoForward)
				return false;
			History[History.CurrentIndex + 1].DoStep();
			return true;
		}

		internal void OnViewHistoryStep(EventArgs e)
		{
			Invalidate();
			if (ViewHistoryStep != null)
				ViewHistoryStep(this, e);
		}

		internal void OnVisitedDocumentsChanged(EventArgs e)
		{
			if (VisitedDocumentsChanged != null)
				VisitedDocumentsChanged(this, e);
		}

		/// <summary>
		/// Keeps the view shown as a history item of the action, when SavedActions holds the action: the items after
		/// the current one are dropped, and the oldest while the history is at MaxHistoryLength. A view equal to the
		/// current item's is not kept again unless force is true. Returns the item kept, or null.
		/// </summary>
		internal C1ViewHistoryItem SaveViewState(HistorySavedActionsEnum action, Point scrollPosition, C1Anchor anchor, bool force)
		{
			if (_historyLock > 0 || _inInit > 0 || DesignMode || PageCount == 0)
				return null;
			if ((HistoryOptions.SavedActions & action) == 0)
				return null;
			C1ViewState state = new C1ViewState(_startPage, 1, 1, (float)_zoomFactor, _zoomMode,
				new Point(-scrollPosition.X, -scrollPosition.Y));
			int current = History.CurrentIndex;
			if (!force && current >= 0 && state.Equals(History[current].ViewState)
				&& History[current].VisitedDocument == CurrentVisitedDocument)
				return null;

			C1ViewHistoryItem item = new C1ViewHistoryItem(History);
			item.ViewState = state;
			item.UserAction = action;
			item.Anchor = anchor;
			item.Document = CurrentVisitedDocument;
			item.Caption = PrintPreview.Util.Localization.C1Localizer.GetString(ActionCaption(action));
			HistoryItemAddingEventArgs e = new HistoryItemAddingEventArgs(item);
			if (HistoryItemAdding != null)
				HistoryItemAdding(this, e);
			if (e.Cancel)
				return null;

			if (current + 1 < History.Count)
				History.RemoveItemRange(current + 1, History.Count - current - 1);
			while (History.Count > 0 && History.Count >= HistoryOptions.MaxHistoryLength)
				History.RemoveItemAt(0);
			History.AddItem(item);
			History.CurrentIndex = item.Index;
			OnVisitedDocumentsChanged(EventArgs.Empty);
			return item;
		}

		private static string ActionCaption(HistorySavedActionsEnum action)
		{
			switch (action)
			{
				case HistorySavedActionsEnum.StartPageChange: return "Change of start page.";
				case HistorySavedActionsEnum.HyperlinkJump: return "Hyperlink jump.";
				case HistorySavedActionsEnum.Zoom: return "Zoom.";
				case HistorySavedActionsEnum.Scroll: return "Scroll.";
				case HistorySavedActionsEnum.TextSearch: return "Text search.";
				default: return "Open document.";
			}
		}

		/// <summary>
		/// Shows a new document: the document shown before is saved (when documents are kept), the new one becomes a
		/// visited document (as SavedActions and the VisitedDocumentAdding handlers allow; the oldest goes past
		/// MaxVisitedDocuments), and its first view is kept.
		/// </summary>
		private void OpenDocument(C1.C1PrintDocument.C1PrintDocument document)
		{
			if (CurrentDocumentSavedInHistory && CurrentVisitedDocument != null)
				CurrentVisitedDocument.SaveState();
			Pages.Clear();
			_fileName = null;
			C1PrintDocument = document;
			_openPending = document != null && _inInit > 0;
			if (document == null || _inInit > 0 || DesignMode)
				return;
			RecordOpen();
		}

		// keeps the document shown as a visited document and its first view (deferred while initializing)
		private void RecordOpen()
		{
			_openPending = false;
			isPreviewStarted = true;
			AddVisitedDocument();
			SaveViewState(HistorySavedActionsEnum.DocumentOpen, AutoScrollPosition, null, true);
		}

		private void AddVisitedDocument()
		{
			VisitedDocuments.CurrentIndex = -1;
			if (!CurrentDocumentSavedInHistory)
				return;
			C1VisitedDocument visited = new C1VisitedDocument(VisitedDocuments);
			visited.State = NewDocumentState();
			string name = _docEngine != null ? _docEngine.Name : null;
			visited.HasAutoName = string.IsNullOrEmpty(name);
			visited.DocumentCaption = visited.HasAutoName
				? PrintPreview.Util.Localization.C1Localizer.GetString("Document") + " " + _unnamedDocumentNo++ : name;
			VisitedDocumentAddingEventArgs e = new VisitedDocumentAddingEventArgs(visited);
			if (VisitedDocumentAdding != null)
				VisitedDocumentAdding(this, e);
			if (e.Cancel)
				return;
			// the oldest documents go (with their history items); the current item keeps its place
			C1ViewHistoryItem current = History.CurrentIndex >= 0 ? History[History.CurrentIndex] : null;
			while (VisitedDocuments.Count >= HistoryOptions.MaxVisitedDocuments)
				VisitedDocuments.RemoveDocumentAt(0);
			if (current != null && current.Index >= 0)
				History.CurrentIndex = current.Index;
			VisitedDocuments.AddDocument(visited);
			VisitedDocuments.CurrentIndex = visited.Index;
			OnVisitedDocumentsChanged(EventArgs.Empty);
		}

		/// <summary>
		/// How the shown content is kept while another document is shown: a print document is kept as the object
		/// itself (ObjectDocumentState); image pages are written as page streams, into memory or into a temporary file
		/// as HistoryOptions.VisitedDocumentStorage says (a user storage keeps the objects).
		/// </summary>
		private DocumentStateBase NewDocumentState()
		{
			if (_document != null)
				return new ObjectDocumentState(this);
			switch (HistoryOptions.VisitedDocumentStorage)
			{
				case VisitedDocumentStorageEnum.File: return new FilePageState(this);
				case VisitedDocumentStorageEnum.Memory: return new MemoryPageState(this);
				default: return new ObjectDocumentState(this);
			}
		}
	}

	/// <summary>
	/// The preview's image pages (written from their callers: the saved page streams of BackStorage.cs and a visited
	/// document's activation, which adds pages between BeginAddPage and EndAddPage).
	/// </summary>
	public class PreviewPageCollection : CollectionBase
	{
		private readonly C1PrintPreview _preview;
		private int _adding;

		internal PreviewPageCollection(C1PrintPreview preview)
		{
			_preview = preview;
		}

		public PreviewPage this[int index]
		{
			get { return (PreviewPage)InnerList[index]; }
		}

		/// <summary>Starts adding pages: the preview is not redrawn until EndAddPage.</summary>
		internal void BeginAddPage()
		{
			_adding++;
		}

		internal void EndAddPage()
		{
			if (_adding > 0 && --_adding == 0)
				_preview.Invalidate();
		}

		/// <summary>Adds a page of the image with its hyperlinks read before (null: read from a metafile when asked).</summary>
		internal PreviewPage DoAddPage(Image image, HyperlinkCollection hyperlinks)
		{
			PreviewPage page = hyperlinks != null ? new PreviewPage(image, hyperlinks) : new PreviewPage(image);
			InnerList.Add(page);
			if (_adding == 0)
				_preview.Invalidate();
			return page;
		}
	}
}
