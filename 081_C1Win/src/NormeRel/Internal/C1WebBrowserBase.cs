/*
 * Hosts the MSHTML WebBrowser ActiveX control as an HTML editing surface, serving as its client
 * site, UI handler, edit host, service provider, drop target, document event sink and markup
 * change sink. LoadFromString or Navigate first calls Initialize, which installs this object as
 * client site and connects document events. From then on, onreadystatechange drives
 * CheckReadyState, which captures the document, injects the editor style sheets and registers for
 * dirty-range notifications. Edits arrive through IHTMLChangeSink.Notify or selection changes and
 * pass through ProcessChanges to OnNotifyChange, then OnChangedInt and OnChanged. The counter
 * _lockNotifyChanges suspends that path while the control edits the document itself. Flags set by
 * cut, copy, paste, drag and clipboard messages classify each change by kind and as internal or
 * external.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using WinApis = C1.Win.NormeRel.Internal.HTML.WinApis;
using Iid_Clsids = C1.Win.NormeRel.Internal.HTML.Iid_Clsids;
using MSHTML_COMMAND_IDS = C1.Win.NormeRel.Internal.HTML.MSHTML_COMMAND_IDS;
using IServiceProvider = C1.Win.NormeRel.Internal.HTML.IServiceProvider;
using IMarkupContainer2 = C1.Win.NormeRel.Internal.HTML.IMarkupContainer2;
using IHTMLSelectionObject = C1.Win.NormeRel.Internal.HTML.IHTMLSelectionObject;
using IhtmlElement = C1.Win.NormeRel.Internal.HTML.IHTMLElement;
using IHTMLElement2 = C1.Win.NormeRel.Internal.HTML.IHTMLElement2;
using IhtmlBodyElement = C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement;
using EventReceiverHTMLDocument = C1.Win.NormeRel.Internal.HTML.EventReceiverHTMLDocument;
using IMarkupServices = C1.Win.NormeRel.Internal.HTML.IMarkupServices;
using IMarkupPointer = C1.Win.NormeRel.Internal.HTML.IMarkupPointer;
using IhtmlTxtRange = C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
using IConnectionPointContainer = System.Runtime.InteropServices.ComTypes.IConnectionPointContainer;
using IConnectionPoint = System.Runtime.InteropServices.ComTypes.IConnectionPoint;
using IMoniker = System.Runtime.InteropServices.ComTypes.IMoniker;
using IBindCtx = System.Runtime.InteropServices.ComTypes.IBindCtx;
using tagPOINT = C1.Win.NormeRel.Internal.HTML.tagPOINT;
using IOleCommandTarget = C1.Win.NormeRel.Internal.HTML.IOleCommandTarget;
using IOleInPlaceActiveObject = C1.Win.NormeRel.Internal.HTML.IOleInPlaceActiveObject;
using IOleInPlaceFrame = C1.Win.NormeRel.Internal.HTML.IOleInPlaceFrame;
using IOleInPlaceUIWindow = C1.Win.NormeRel.Internal.HTML.IOleInPlaceUIWindow;
using tagRECT = C1.Win.NormeRel.Internal.HTML.tagRECT;
using tagMSG = C1.Win.NormeRel.Internal.HTML.tagMSG;
using IDropTarget = C1.Win.NormeRel.Internal.HTML.IDropTarget;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using DOCHOSTUIINFO = C1.Win.NormeRel.Internal.HTML.DOCHOSTUIINFO;
using IHTMLDocument2 = C1.Win.NormeRel.Internal.HTML.IHTMLDocument2;
using IHTMLStyleSheetsCollection = C1.Win.NormeRel.Internal.HTML.IHTMLStyleSheetsCollection;
using IHTMLStyleSheetRulesCollection = C1.Win.NormeRel.Internal.HTML.IHTMLStyleSheetRulesCollection;
using IHTMLStyleSheetRule = C1.Win.NormeRel.Internal.HTML.IHTMLStyleSheetRule;
using IHTMLStyleSheet = C1.Win.NormeRel.Internal.HTML.IHTMLStyleSheet;
using IHTMLDocument3 = C1.Win.NormeRel.Internal.HTML.IHTMLDocument3;
using IHTMLTable = C1.Win.NormeRel.Internal.HTML.IHTMLTable;
using IOleObject = C1.Win.NormeRel.Internal.HTML.IOleObject;
using IPersistMoniker = C1.Win.NormeRel.Internal.HTML.IPersistMoniker;
using IOleClientSite = C1.Win.NormeRel.Internal.HTML.IOleClientSite;
using IDocHostUIHandler = C1.Win.NormeRel.Internal.HTML.IDocHostUIHandler;
using IHTMLChangeSink = C1.Win.NormeRel.Internal.HTML.IHTMLChangeSink;
using Cursors = System.Windows.Forms.Cursors;
using IOleContainer = C1.Win.NormeRel.Internal.HTML.IOleContainer;
using IHTMLDOMNode = C1.Win.NormeRel.Internal.HTML.IHTMLDOMNode;
using IHTMLDOMAttribute = C1.Win.NormeRel.Internal.HTML.IHTMLDOMAttribute;
using IHTMLElementCollection = C1.Win.NormeRel.Internal.HTML.IHTMLElementCollection;
using IHTMLBodyElement = C1.Win.NormeRel.Internal.HTML.IHTMLBodyElement;
using IHTMLEventObj = C1.Win.NormeRel.Internal.HTML.IHTMLEventObj;
using IHTMLEventObj2 = C1.Win.NormeRel.Internal.HTML.IHTMLEventObj2;
using IHTMLEditHost = C1.Win.NormeRel.Internal.HTML.IHTMLEditHost;
using HTMLDataObjectMode = C1.Win.NormeRel.Internal.HTMLDataObjectMode;
using LoadHTMLMoniker = C1.Win.NormeRel.Internal.HTML.LoadHTMLMoniker;
using ISegmentList = C1.Win.NormeRel.Internal.HTML.ISegmentList;
using ISegmentListIterator = C1.Win.NormeRel.Internal.HTML.ISegmentListIterator;
using ISegment = C1.Win.NormeRel.Internal.HTML.ISegment;
using IHTMLTxtRange = C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;
using ComponentModel = System.ComponentModel;
using System.Text;
using HTMLDocumentEvents2 = C1.Win.NormeRel.Internal.HTML.HTMLDocumentEvents2;
using System.Drawing;
using System.Linq;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// ComVisible lets MSHTML call the COM interfaces implemented here. Initialize passes the
	/// control itself as client site, and ConnectEvents and RegisterForDirtyChange pass it as a
	/// sink.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[ComponentModel.ToolboxItem(false)]
	public class C1WebBrowserBase : UserControl, IOleClientSite, IDocHostUIHandler, IHTMLChangeSink, HTMLDocumentEvents2, IServiceProvider, IHTMLEditHost, IDropTarget
	{
		#region members

		/// <summary>
		/// The owning editor. CheckReadyState dereferences its CommentSupport on every completed
		/// load, and DragEnter and oncontrolselect use it too, so it has to be set before a
		/// document finishes loading.
		/// </summary>
		private NormeRel _editor;

		/// <summary>
		/// The loaded document. CheckReadyState releases and replaces it each time a load
		/// completes, and the public Document property hides it until loading has finished.
		/// </summary>
		private IHTMLDocument2 _document;
		private IMarkupServices _markupServices;
		private IMarkupContainer2 _markupContainer2;
		/// <summary>
		/// Two markup pointers reused by every GetAndClearDirtyRange call to receive the start and
		/// end of the changed region. RegisterForDirtyChange creates them and
		/// UnregisterForDirtyChange releases them.
		/// </summary>
		private IMarkupPointer _dirtyRangePointer1;
		private IMarkupPointer _dirtyRangePointer2;

		private D2HWebBrowserModes _mode;

		private EventReceiverHTMLDocument _eventReceiver = null;
		/// <summary>
		/// MSHTML's own drop target, captured in GetDropTarget. Every IDropTarget call on this
		/// control ends by forwarding to it.
		/// </summary>
		private IDropTarget _originalDropTarget;

		/// <summary>
		/// The converted data object built in DragEnter. DragOver, the drag event arguments and
		/// Drop reuse it.
		/// </summary>
		private DataObject _savedDataObject = null;
		/// <summary>
		/// The value returned to MSHTML by the ambient download-control handler. InitFlags sets it
		/// from Mode.
		/// </summary>
		private int _flags = 0;
		/// <summary>
		/// Cookies for the dirty-range registration and for the document event connection. Zero
		/// means not registered.
		/// </summary>
		private uint _dirtyChangeCookie = 0;
		private int _eventsCookie = 0;

		private bool _edit = false;
		private bool _readOnly = false;
		private bool _initialized = false;
		private bool _suppressAccessibility;
		private bool _isLoaded;
		private bool _isInteractive;
		private bool _isCompleted;
		/// <summary>
		/// Nesting counter. While it is above zero, property-change and selection events are
		/// ignored. The dirty-range registration is dropped on the first lock and restored when the
		/// count returns to zero.
		/// </summary>
		private int _lockNotifyChanges = 0;
		/// <summary>
		/// Set between BeginUndoRedoAction and EndUndoRedoAction. A non-null
		/// _sourceActionChangeDescription travels with the change notifications and later marks the
		/// head as changed.
		/// </summary>
		private bool _isUndoRedoAction;
		private string _sourceActionChangeDescription;

		private bool _allowDrop = true;
		private bool _showComments = false;

		private string _docType = "";
		private string _css;

		/// <summary>
		/// Depth of ProcessChanges calls in progress. Message pumping inside that method can
		/// re-enter it, and only the call that brings this back to zero raises change events.
		/// </summary>
		private int _notifyCount = 0;
		private bool _checkChangesAtSelectionChanged = true;
		private bool _restoreCursorAfterUndoRedo = false;
		private C1WebBrowserBase.UndoRedoCursorKeeper _undoRedoCursorKeeper;
		private bool _focused;
		private bool _isTextOnlyBrowser = false;

		/// <summary>
		/// True when the pending change came from outside this control, such as a drag from another
		/// window or a clipboard update not preceded by a cut or copy here.
		/// </summary>
		private bool _isExternalSourceOfChange = false;

		/// <summary>
		/// Tells whether the clipboard's current content came from outside this control. A paste
		/// counts as external only when this is true. It starts true, so a paste before any cut or
		/// copy here counts as external.
		/// </summary>
		private bool _isExternalClibboardContent = true;

		/// <summary>
		/// Set in ondragstart so the next DragEnter knows the drag began inside this document.
		/// </summary>
		private bool _dragStart = false;
		/// <summary>
		/// Set by before-cut and before-copy. The next WM_DRAWCLIPBOARD consumes it to decide
		/// whether the clipboard update came from here.
		/// </summary>
		private bool _beforeClipboardChange = false;
		/// <summary>
		/// _beforePaste and _beforeDrop mark the kind of the next change for GetNotifyType.
		/// ProcessChanges clears both after reporting it.
		/// </summary>
		private bool _beforePaste = false;
		private bool _beforeDrop = false;
		/// <summary>
		/// While true, the before-cut, before-copy and before-paste handlers ignore the events
		/// raised by the control's own calls.
		/// </summary>
		private bool _lockDocumentEvents = false;

		private string _customSelectionCSS = string.Empty;
		private string _customHyperlinkCSS = string.Empty;
		private string _tableBordersCSS = string.Empty;
		private string _iframeBordersCSS = string.Empty;
		private string _fontCSS = string.Empty;

		/// <summary>
		/// The next window in the clipboard viewer chain, returned by SetClipboardViewer. Clipboard
		/// messages are passed on to it.
		/// </summary>
		private IntPtr _clipboardViewerNext;

		private bool _setFocusAfterLoading = true;
		/// <summary>
		/// Set by SnapRect after it rebuilds an element, so the next ProcessChanges reselects the
		/// element found in the dirty range.
		/// </summary>
		private bool _needToRestoreElementSelection = false;
		/// <summary>
		/// Guards Drop against re-entrant calls while a drop is being forwarded.
		/// </summary>
		private bool _lockDrop = false;

		private System.ComponentModel.IContainer components;
		private AxWebBrowser _browser;
		#endregion

		internal event NotifyChangeEventHandler OnNotifyChange;
		internal event HtmlEventEventHandler OnSelectionChanged;
		internal event System.EventHandler OnShowContextMenu;
		internal event DocumentChangedEventHandler OnChangedInt;
		internal event DocumentChangedEventHandler OnChanged;
		internal event System.EventHandler OnDocumentLoaded;
		internal event HtmlEventEventHandler OnFocusOut;
		internal event HtmlEventEventHandler OnFocusIn;
		internal event NotifyDropEventHandler OnBeforeDrop;
		internal event System.EventHandler OnDocumentContentReloaded;
		internal event NotifyChangeEventHandler OnNotifyExternalChange;
		internal event System.EventHandler OnClipboardChanged;
		internal event HtmlEventEventHandler OnGenericHTMLEvent;
		internal event NotifyDragEventHandler OnDragEvent;

		/// <summary>
		///  Initializes a new instance of the <see cref="C1WebBrowserBase"/> class.
		/// </summary>
		internal C1WebBrowserBase()
			: base()
		{
			// Builds the ActiveX child first. The assignments below restate the field defaults.
			this.InitializeComponent();

			this._document = null;
			this._dirtyRangePointer1 = null;
			this._dirtyRangePointer2 = null;
			this._markupContainer2 = null;
			this._markupServices = null;

			this._eventReceiver = null;

			this._flags = 0;

			this._eventsCookie = 0;

			this._edit = false;
			this._readOnly = false;
			this._initialized = false;
			this._lockNotifyChanges = 0;
			this._isUndoRedoAction = false;
			this._allowDrop = true;
			this._showComments = false;
			this._docType = "";
			this._notifyCount = 0;
			this._checkChangesAtSelectionChanged = true;
			this._undoRedoCursorKeeper = null;
			this._restoreCursorAfterUndoRedo = false;
			this._sourceActionChangeDescription = null;
			this._isTextOnlyBrowser = false;

			this._dragStart = false;
			this._beforeClipboardChange = false;
			this._beforePaste = false;
			this._beforeDrop = false;

			this._isExternalSourceOfChange = false;
			this._isExternalClibboardContent = true;
			this._lockDocumentEvents = false;
			this._setFocusAfterLoading = true;
			_needToRestoreElementSelection = false;
			_lockDrop = false;
		}

		#region public

		/// <summary>
		/// Gets or sets Edit property for client site. This is completely internal property.
		/// </summary>
		[ComponentModel.Browsable(true)]
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Visible)]
		public bool Edit
		{
			// Read by the ambient user-mode handler, which reports the negation, so true makes the
			// control report user mode as off.
			get { return _edit; }
			set { _edit = value; }
		}

		[ComponentModel.Browsable(true)]
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Visible)]
		public bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				// Outside the designer this is applied to the current body at once.
				// CheckReadyState applies it again after every load, so setting it before loading
				// also takes effect.
				_readOnly = value;
				if (!this.DesignMode)
				{
					SetReadOnlyState();
				}
			}
		}

		/// <summary>
		/// Gets or sets SuppressAccessibility property. Set it to <b>True</b> before document loading to suppress accessibility features for document.
		/// </summary>
		[ComponentModel.Browsable(true)]
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Visible)]
		public bool SuppressAccessibility
		{
			get { return _suppressAccessibility; }
			set { _suppressAccessibility = value; }
		}

		/// <summary>
		/// Gets or sets working mode.
		/// </summary>
		[ComponentModel.Browsable(true)]
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Visible)]
		public D2HWebBrowserModes Mode
		{
			get { return this._mode; }
			set
			{
				// Recomputes _flags at once. MSHTML reads that value through the ambient
				// download-control handler.
				this._mode = value;
				this.InitFlags();
			}
		}

		/// <inheritdoc/>
		[ComponentModel.Browsable(true)]
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Visible)]
		public override bool AllowDrop
		{
			get
			{
				// Kept apart from the base property. DragEnter reads it and refuses every drop
				// when it is false.
				return this._allowDrop;
			}
			set
			{
				this._allowDrop = value;
			}
		}

		[ComponentModel.Browsable(true)]
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Visible)]
		public bool ShowComments
		{
			// Read only when a load completes, to choose which comment style sheet CheckReadyState
			// injects. Changing it later does not restyle the current document.
			get { return this._showComments; }
			set { this._showComments = value; }
		}

		/// <summary>
		/// Gets or sets DTD media type for document to show.
		/// </summary>
		[ComponentModel.Browsable(true)]
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Visible)]
		public string DocType
		{
			// Applied by LoadFromString through ReplaceDocType. Navigate does not use it.
			get { return _docType; }
			set { _docType = value; }
		}

		/// <summary>
		/// Loads a document from the given string and associates URI to given URI.
		/// </summary>
		/// <param name="html">Document HTML code.</param>
		/// <param name="uri">Base URI for the document. Pass null to use the application's path as base URI.</param>
		public bool LoadFromString(string html, Uri uri)
		{
			// Initializes on first use, and again whenever the current browser document cannot be
			// loaded through a moniker.
			if ((!_initialized) || (!(this._browser.Document is IPersistMoniker)))
			{
				Initialize();
			}

			html = C1.Win.Xhtml.Common.ReplaceDocType(html, _docType);

			// {0xFF, 0xFE} this is the BOM marker so the stream sequence is recognized as "unicode"
			html = Encoding.Unicode.GetString(new byte[] { 0xFF, 0xFE }) + html;

			// The HTML and base URI go into a LoadHTMLMoniker, which is passed to
			// IPersistMoniker.Load below with a fresh bind context. A missing interface or context
			// makes the method return false without loading.
			IPersistMoniker persistMoniker = this._browser.Document as IPersistMoniker;
			if (persistMoniker == null) return false;

			IBindCtx pbc = null;
			WinApis.CreateBindCtx(0, out pbc);
			if (pbc == null) return false;

			LoadHTMLMoniker pMk = new LoadHTMLMoniker();

			string uri1 = string.Empty;
			if (uri == null)
			{
				uri1 = FileWorks.GetUriFromPath(Application.ExecutablePath);
			}
			else
			{
				uri1 = uri.ToString();
				//Fix bug in MSHTML: all relative refs will be added starting from last "\" character,
				//so last character should be "\" or "/"
				if (uri1[uri1.Length - 1] != '/')
				{
					uri1 = uri1 + "/";
				}
			}

			pMk.InitLoader(html, uri1);
			// Clears the load flags so the wait loop below waits for this load and not the
			// previous one. Element events and dirty-range tracking are detached before the old
			// document goes away.
			this.ResetFlags();

			//old document is released at this time, unregister action on elements of old document
			this.UnregisterElementActions();
			//old document is released at this time, unregister for dirty change of old document
			this.UnregisterForDirtyChange();

			// Starts the load. Completion is detected when onreadystatechange calls
			// CheckReadyState, which sets _isLoaded.
			persistMoniker.Load(1, pMk, pbc, 0);

			try
			{
				//wait while page is loading
				int tStart = Environment.TickCount;
				// Pumps messages so readiness events can arrive on this thread. Example: after 500
				// ms the wait cursor shows. After 3000 ms in the interactive state the load is
				// forced complete, and CheckReadyState then sets _isLoaded, ending the loop.
				while (!this._isLoaded)
				{
					Thread.Sleep(1);
					Application.DoEvents();
					int span = Environment.TickCount - tStart;
					if (span > 500)
					{
						this._browser.UseWaitCursor = true;
					}
					if (this._isInteractive && span > 3000)
					{
						//complete document, even its readiness is not accomplished
						this._isCompleted = true;
						this.CheckReadyState();
					}
				}
			}
			finally
			{
				this._browser.UseWaitCursor = false;
			}
			Common.ReleaseComObject(persistMoniker);
			return true;
		}

		/// <summary>
		/// Navigates to the given URL.
		/// </summary>
		public void Navigate(string url)
		{
			// Unlike LoadFromString this returns without waiting. CheckReadyState runs from
			// onreadystatechange once the page is ready.
			if (!this._initialized)
			{
				Initialize();
			}
			this._browser.Navigate(url);
		}

		/// <summary>
		/// Sets input focus to the browser.
		/// </summary>
		public new bool Focus()
		{
			// Focuses the UserControl, then the ActiveX child, then the document body so the caret
			// becomes active. The result reflects only the first step, and errors from focusing
			// the body are ignored.
			bool result = base.Focus();
			this._browser.Focus();
			if (Document != null)
			{
				IhtmlElement body = Document.body;
				if (body != null)
				{
					IHTMLElement2 element = body as IHTMLElement2;
					if (element != null)
					{
						try
						{
							element.focus();
						}
						catch
						{
						}
					}
					Common.ReleaseComObject(body);
				}
			}
			return result;
		}

		/// <summary>Indicates whether the control has input focus.</summary>
		public override bool Focused
		{
			get
			{
				// Tracks the document's onfocusin and onfocusout events rather than window focus.
				return _focused;
			}
		}

		/// <summary>
		/// Gets current document - read only.
		/// </summary>
		public IHTMLDocument2 Document
		{
			get
			{
				// Returns null until Initialize has succeeded and CheckReadyState has marked the
				// document loaded, so callers can test it for a usable document.
				if ((!_initialized) || (!_isLoaded))
				{
					return null;
				}
				return _document;
			}
		}

		/// <summary>
		/// Locks processing of on-change events.
		/// </summary>
		public void LockNotifyChanges()
		{
			// Only the first lock unregisters; nested locks only count. Example: Lock, Lock,
			// Unlock, Unlock unregisters once and re-registers once.
			this._lockNotifyChanges++;
			if (this._lockNotifyChanges == 1 && this._markupContainer2 != null)
			{
				//no need to track changes until processing ends
				this._markupContainer2.UnRegisterForDirtyRange(this._dirtyChangeCookie);
			}
		}

		/// <summary>
		/// Unlocks processing of on-change events and flushes accumulated changes if any.
		/// </summary>
		public void UnlockNotifyChanges()
		{
			// Calls must pair with LockNotifyChanges. Registration comes back only when the count
			// reaches exactly zero, and the new cookie replaces the old one.
			this._lockNotifyChanges--; //we lock notifications permanently during undo-redo
			if (this._lockNotifyChanges == 0 && this._markupContainer2 != null)
			{
				this._markupContainer2.RegisterForDirtyRange(this, out this._dirtyChangeCookie);
			}
		}

		/// <summary>
		/// Locks processing of on-change events and show that document is being changed by undo-redo action.
		/// </summary>
		public void BeginUndoRedoAction(string sourceActionChangeDescription)
		{
			// While this flag is set, property changes and ProcessChanges raise no change events
			// and selection changes are ignored. ProcessChanges still raises OnNotifyChange,
			// passing !_isUndoRedoAction as false. EndUndoRedoAction then raises the change events
			// once.
			this._isUndoRedoAction = true;
			this._sourceActionChangeDescription = sourceActionChangeDescription;

			// The caret is recorded before the document changes so EndUndoRedoAction can put it
			// back.
			if (this._restoreCursorAfterUndoRedo)
			{
				// Document is null before a load. StoreCursor then stores nothing.
				this._undoRedoCursorKeeper = new C1WebBrowserBase.UndoRedoCursorKeeper(Document);
				this._undoRedoCursorKeeper.StoreCursor();
			}
		}

		/// <summary>
		/// Unlocks processing of on-change events and shows that document changing is over.
		/// </summary>
		public void EndUndoRedoAction()
		{
			this._isUndoRedoAction = false;
			// Example: BeginUndoRedoAction("x") leads to headIsChanged being true here.
			// BeginUndoRedoAction(null) leads to false.
			bool headIsChanged = this._sourceActionChangeDescription != null;
			this._sourceActionChangeDescription = null;

			// The caret is restored before the change events so their handlers already see the
			// restored selection.
			if (this._restoreCursorAfterUndoRedo && _undoRedoCursorKeeper != null)
			{
				this._undoRedoCursorKeeper.RestoreCursor();
				this._undoRedoCursorKeeper.Dispose();
				this._undoRedoCursorKeeper = null;
			}

			this.RaiseChangeEvents(headIsChanged);
		}

		/// <summary>
		/// Set it to true to restore cursor position after undo/redo actions.
		/// </summary>
		public bool RestoreCursorAfterUndoRedo
		{
			get
			{
				return this._restoreCursorAfterUndoRedo;
			}
			set
			{
				this._restoreCursorAfterUndoRedo = value;
			}
		}

		public string CSS
		{
			get { return _css; }
			set
			{
				// Null or empty removes the runtime style element. A different value adds or
				// updates it, and an unchanged non-empty value does nothing. Both changing
				// branches rebuild the bookmark-tag sheet, whose rules are copied from every other
				// sheet, this one included.
				if (string.IsNullOrEmpty(value))
				{
					_css = "";
					this.RemoveStyle(C1.Win.Xhtml.Const.IDs.RuntimeStyleID);
					this.RefreshStyleForCustomBookmarkTags();
				}
				else if (_css != value)
				{
					_css = value;
					this.AddStyle(C1.Win.Xhtml.Const.IDs.RuntimeStyleID, _css);
					this.RefreshStyleForCustomBookmarkTags();
				}
			}
		}

		#endregion

		#region internal

		internal NormeRel Editor
		{
			get
			{
				return this._editor;
			}
			set
			{
				this._editor = value;
			}
		}

		internal string CustomSelectionCSS
		{
			get { return _customSelectionCSS; }
			set
			{
				// Null is stored as empty. The element is appended at the end of head, so it
				// follows the document's own sheets in the cascade. CheckReadyState reapplies it
				// after each load.
				_customSelectionCSS = value ?? string.Empty;
				AddStyle(C1.Win.Xhtml.Const.IDs.CustomSelectionStyleID, _customSelectionCSS);
			}
		}

		internal string CustomHyperlinkCSS
		{
			get { return _customHyperlinkCSS; }
			set
			{
				_customHyperlinkCSS = value ?? string.Empty;
				AddStyle(C1.Win.Xhtml.Const.IDs.CustomHyperlinkStyleID, _customHyperlinkCSS);
			}
		}

		internal string TableBordersCSS
		{
			get { return _tableBordersCSS; }
			set
			{
				// Inserted at the start of head (append false), so the document's later sheets win
				// over it at equal specificity. CheckReadyState reapplies it after each load.
				_tableBordersCSS = value ?? string.Empty;
				AddStyle(C1.Win.Xhtml.Const.IDs.TableBordersStyleID, _tableBordersCSS, false);
			}
		}

		internal string IframeBordersCSS
		{
			get { return _iframeBordersCSS; }
			set
			{
				// Same placement and reload behaviour as TableBordersCSS.
				_iframeBordersCSS = value ?? string.Empty;
				AddStyle(C1.Win.Xhtml.Const.IDs.IframeBordersStyleID, _iframeBordersCSS, false);
			}
		}

		internal string AppearanceCSS
		{
			get { return _fontCSS; }
			set
			{
				// Same placement and reload behaviour as TableBordersCSS, under the font style id.
				_fontCSS = value ?? string.Empty;
				AddStyle(C1.Win.Xhtml.Const.IDs.FontStyleID, _fontCSS, false);
			}
		}


		/// <summary>
		/// Marks that no document is loaded. Document then returns null until CheckReadyState
		/// completes a load.
		/// </summary>
		internal void ResetFlags()
		{
			this._isLoaded = false;
			this._isInteractive = false;
			this._isCompleted = false;
		}

		/// <summary>
		/// Returns the first parsed sheet whose id equals styleID exactly, or null when there is
		/// none.
		/// </summary>
		private IHTMLStyleSheet GetEditorCSSStyle(IHTMLStyleSheetsCollection styleSheets, string styleID)
		{
			foreach (IHTMLStyleSheet styleSheet in styleSheets)
			{
				if (styleSheet.id == styleID)
				{
					return styleSheet;
				}
			}
			return null;
		}

		//retrieve editor's defined style
		private IHTMLDOMNode GetEditorCSSStyle(IHTMLDOMNode head, string styleID)
		{
			foreach (IHTMLDOMNode node in head.childNodes)
			{
				IHTMLDOMAttribute tempAttr = (node.attributes != null) ? node.attributes.item("id") as IHTMLDOMAttribute : null;
				if ((tempAttr != null) && (tempAttr.nodeValue != null) && (tempAttr.nodeValue.ToString() == styleID))
				{
					return node;
				}
			}
			return null;
		}

		private IHTMLDOMNode GetHeadNode()
		{
			// Walks the direct children of the root element and returns the first one whose tag is
			// head, compared case-insensitively. Returns null if there is none or no document.
			if (this._browser.Document == null) return null;

			foreach (IhtmlElement child in (IHTMLElementCollection)(((IHTMLDocument3)(this._browser.Document)).documentElement.children))
			{
				if (string.Compare(child.tagName, "head", true) == 0)
				{
					return child as IHTMLDOMNode;
				}
			}
			return null;
		}

		internal void RemoveStyle(string styleID)
		{
			if (this._browser.Document == null) return;

			// Locked so that removing the element produces no dirty-range notification.
			this.LockNotifyChanges();
			try
			{
				IHTMLDOMNode head = this.GetHeadNode();
				IHTMLDOMNode customStyle = this.GetEditorCSSStyle(head, styleID);
				if ((head != null) && (customStyle != null))
				{
					head.removeChild(customStyle);
					customStyle = null;
				}
			}
			finally
			{
				this.UnlockNotifyChanges();
			}
		}

		/// <summary>
		/// Add a stylesheet in the html page.
		/// </summary>
		/// <param name="styleID">String reference identifies as a style tag id.</param>
		/// <param name="cssText">Css contents.</param>
		/// <remarks>
		/// If style doesn't exist it will be added otherwise its content will be updated.
		/// </remarks>
		internal void AddStyle(string styleID, string cssText)
		{
			AddStyle(styleID, cssText, true);
		}

		/// <summary>
		/// Creates the style element on first use and afterwards only replaces its text. Example:
		/// with append false and head holding a title, the element is appended, its sheet read as
		/// the last one, and the node is then moved before the title. With an empty head,
		/// firstChild is null and the element stays appended.
		/// </summary>
		internal void AddStyle(string styleID, string cssText, bool append)
		{
			if (this._browser.Document == null) return;

			// Takes a lock only when none is held, so the insertion and text change here never
			// produce a dirty-range notification.
			bool alreadyLocked = this._lockNotifyChanges > 0;
			if (!alreadyLocked) this.LockNotifyChanges();

			try
			{
				IHTMLDocument2 doc = this._browser.Document as IHTMLDocument2;
				//"styleSheets" forces recalculation of the current styles.
				IHTMLStyleSheetsCollection sheets = doc.styleSheets as IHTMLStyleSheetsCollection;
				IHTMLStyleSheet customStyle = this.GetEditorCSSStyle(sheets, styleID);
				IHTMLDOMNode head = this.GetHeadNode();
				if ((head != null) && (customStyle == null))
				{
					IhtmlElement styleNode = doc.createElement("style");
					styleNode.setAttribute("id", styleID, 0);
					styleNode.setAttribute("type", "text/css", 0);
					IHTMLDOMNode styleDOM = styleNode as IHTMLDOMNode;
					IHTMLDOMNode firstChild = head.firstChild;

					head.appendChild(styleDOM);
					// The just-appended element supplies the last sheet in the collection, so the
					// sheet is read before the node is moved.
					customStyle = Common.GetLastStyleSheet(sheets);

					if (!append && firstChild != null)
					{
						head.insertBefore(styleDOM, firstChild);
					}
				}
				// Without a head no element is created, and customStyle stays null unless a sheet
				// with this id already existed.
				if (customStyle != null)
				{
					//If user's code in Text mode or Code view dialog contains error that leads to "loss" of head tag,
					//then exception will be raised.
					customStyle.cssText = (cssText != null) ? cssText : string.Empty;
				}
			}
			finally
			{
				if (!alreadyLocked) this.UnlockNotifyChanges();
			}
		}

		private void SetReadOnlyState()
		{
			// Read-only writes contenteditable false plus a marker attribute. Clearing read-only
			// removes both only when the marker is present, so a contenteditable value the
			// document set itself, without the marker, survives.
			if (this._browser.Document == null) return;

			this.LockNotifyChanges();
			try
			{
				IhtmlElement body = ((IHTMLDocument2)this._browser.Document).body;
				if (body != null)
				{
					if (this._readOnly)
					{
						Common.SetHTMLAttribute(body, "contenteditable", "false");
						Common.SetHTMLAttribute(body, Const.CustomAttributes.C1ContentEditable, "false");
					}
					else if (Common.HasHTMLAttribute(body, Const.CustomAttributes.C1ContentEditable))
					{
						Common.RemoveHTMLAttribute(body, "contenteditable");
						Common.RemoveHTMLAttribute(body, Const.CustomAttributes.C1ContentEditable);
					}
					Common.ReleaseComObject(body);
				}
			}
			finally
			{
				this.UnlockNotifyChanges();
			}
		}

		internal bool CheckChangesAtSelectionChanged
		{
			get
			{
				return this._checkChangesAtSelectionChanged;
			}
			set
			{
				this._checkChangesAtSelectionChanged = value;
			}
		}

		internal bool IsTextOnlyBrowser
		{
			get
			{
				return this._isTextOnlyBrowser;
			}
			set
			{
				this._isTextOnlyBrowser = value;
			}
		}

		/// <summary>
		/// Handlers are subscribed once, when the receiver is created. Later calls detach it from
		/// the old document and attach it to the current _document, so every load has to call this
		/// after _document is replaced, as PerformOnReadyActions does.
		/// </summary>
		internal void RegisterElementActions()
		{
			if (this._eventReceiver == null)
			{
				this._eventReceiver = new EventReceiverHTMLDocument();
				this._eventReceiver.OnPropertyChange += EventReceiverOnPropertyChange;
				this._eventReceiver.OnBeforeCut += EventReceiverOnBeforeCut;
				this._eventReceiver.OnBeforeCopy += EventReceiverOnBeforeCopy;
				this._eventReceiver.OnBeforePaste += EventReceiverOnBeforePaste;
			}
			else
			{
				this._eventReceiver.Disconnect();
			}
			this._eventReceiver.Connect(this._document);
		}

		/// <summary>
		/// Keeps the receiver and its handlers for reuse; only the connection is dropped.
		/// </summary>
		internal void UnregisterElementActions()
		{
			if (this._eventReceiver != null)
			{
				this._eventReceiver.Disconnect();
			}
		}

		internal void AddElementEventHandler(IhtmlElement element)
		{
			AddElementEventHandler(element, false);
		}

		/// <summary>
		/// Requires RegisterElementActions to have created the receiver. With children, every
		/// descendant in element.all is added as well, and each descendant wrapper is released
		/// after adding.
		/// </summary>
		internal void AddElementEventHandler(IhtmlElement element, bool withChildren)
		{
			this._eventReceiver.Add(element);
			if (withChildren)
			{
				foreach (IhtmlElement childElement in (IHTMLElementCollection)element.all)
				{
					this._eventReceiver.Add(childElement);
					Common.ReleaseComObject(childElement);
				}
			}
		}

		internal void RemoveElementEventHandler(IhtmlElement element)
		{
			RemoveElementEventHandler(element, false);
		}

		/// <summary>
		/// Mirror of AddElementEventHandler: detaches the element and, if asked, each descendant,
		/// releasing each descendant wrapper.
		/// </summary>
		internal void RemoveElementEventHandler(IhtmlElement element, bool withChildren)
		{
			this._eventReceiver.DisconnectElement(element);
			if (withChildren)
			{
				foreach (IhtmlElement childElement in (IHTMLElementCollection)element.all)
				{
					this._eventReceiver.DisconnectElement(childElement);
					Common.ReleaseComObject(childElement);
				}
			}
		}

		/// <summary>
		/// Querying can raise before-cut, before-copy or before-paste events. Locking document
		/// events keeps those from setting the clipboard and paste flags. Any exception reads as
		/// disabled.
		/// </summary>
		internal bool CommandEnabled(string commandName)
		{
			if (this._document != null)
			{
				this._lockDocumentEvents = true;
				try
				{
					return this._document.queryCommandEnabled(commandName);
				}
				catch
				{
					return false;
				}
				finally
				{
					this._lockDocumentEvents = false;
				}
			}
			return false;
		}

		internal void RaiseOnDocumentContentReloaded()
		{
			if (this.OnDocumentContentReloaded != null)
			{
				this.OnDocumentContentReloaded(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Lets other code report a change it made itself, so OnNotifyExternalChange listeners
		/// receive the range between the two pointers.
		/// </summary>
		internal void RaiseOnNotifyExternalChange(IMarkupPointer pointer1, IMarkupPointer pointer2)
		{
			if (this.OnNotifyExternalChange != null)
			{
				this.OnNotifyExternalChange(this, new NotifyChangeEventArgs(pointer1, pointer2));
			}
		}

		internal object GetActiveXBrowser()
		{
			return this._browser.GetOcx();
		}

		internal bool SetFocusAfterLoading
		{
			get
			{
				return _setFocusAfterLoading;
			}
			set
			{
				_setFocusAfterLoading = value;
			}
		}

		internal bool NeedToRestoreElementSelection
		{
			get
			{
				return _needToRestoreElementSelection;
			}
			set
			{
				_needToRestoreElementSelection = value;
			}
		}

		/// <summary>
		/// Routes an editing command to MSHTML and first sets the flags that classify the change it
		/// will cause. Paste commands use the paste command id, and other names go to execCommand
		/// unchanged. Without a document nothing happens.
		/// </summary>
		internal void ExecuteCommand(string command)
		{
			if (this._document != null)
			{
				// Example: clipboard text one\r\ntwo is pasted as one\r\n\r\ntwo, so each line
				// break becomes two. A null result from the clipboard skips the paste.
				if (command == "PasteAsText")
				{
					string text = System.Windows.Forms.Clipboard.GetText();
					if (text != null)
					{
						text = text.Replace("\r\n", "\r\n\r\n");
						// Calls the paste handler directly so the resulting change is classified
						// as a paste, the same as a user paste.
						EventReceiverOnBeforePaste(null);
						Common.ExecuteCommand(this._document, MSHTML_COMMAND_IDS.IDM_PASTE, text);
					}
				}
				else if (command == "Paste")
				{
					EventReceiverOnBeforePaste(null);
					Common.ExecuteCommand(this._document, MSHTML_COMMAND_IDS.IDM_PASTE, null);
				}
				else
				{
					// Cut and copy mark the next clipboard update as coming from this control, so
					// WM_DRAWCLIPBOARD does not treat it as external.
					if (command == "Cut")
					{
						EventReceiverOnBeforeCut(null);
					}
					else if(command == "Copy")
					{
						EventReceiverOnBeforeCopy(null);
					}
					this._document.execCommand(command, false, null);
				}
			}
		}

		/// <summary>
		/// Rebuilds the bookmark-tag sheet from all current rules, so it has to run after other
		/// sheets change, as the CSS setter and CheckReadyState do.
		/// </summary>
		internal void RefreshStyleForCustomBookmarkTags()
		{
			if (this._browser.Document == null) return;
			string cssText = GetCssTextForCustomBookmarkTags();
			AddStyle(C1.Win.Xhtml.Const.IDs.StyleForCustomBookmarkTagsID, cssText);
		}

		/// <summary>
		/// Collects rules written for a elements and repeats their declarations for the custom
		/// bookmark and hyperlink tags. Its own sheet and the selection and hyperlink sheets are
		/// skipped, with ids compared case-insensitively, so generated rules are not copied again.
		/// </summary>
		private string GetCssTextForCustomBookmarkTags()
		{
			StringBuilder sb = new StringBuilder();
			IHTMLStyleSheetsCollection sheets = _document.styleSheets as IHTMLStyleSheetsCollection;
			for (int i = 0; i < sheets.length; i++)
			{
				IHTMLStyleSheet styleSheet = Common.GetStyleSheet(sheets, i);
				if ((styleSheet != null)
					&& (string.Compare(styleSheet.id, C1.Win.Xhtml.Const.IDs.StyleForCustomBookmarkTagsID, true) != 0
					&& (string.Compare(styleSheet.id, C1.Win.Xhtml.Const.IDs.CustomSelectionStyleID, true) != 0)
					&& (string.Compare(styleSheet.id, C1.Win.Xhtml.Const.IDs.CustomHyperlinkStyleID, true) != 0)))
				{
					IHTMLStyleSheetRulesCollection rules = styleSheet.rules;
					for (int j = 0; j < rules.length; j++)
					{
						IHTMLStyleSheetRule styleRule = (IHTMLStyleSheetRule)rules.item((object)j);
						// Selectors are lower-cased and split on commas, and each part is trimmed
						// before matching.
						string[] selectors = (styleRule.selectorText ?? string.Empty).ToLowerInvariant().Split(new string [] { ","}, StringSplitOptions.RemoveEmptyEntries);
						System.Text.StringBuilder newSelectors = new System.Text.StringBuilder();
						foreach (string selector in selectors)
						{
							AddCustomBookmarkTagSelectorsIfNeeded(selector.Trim(), newSelectors);
						}
						// A rule contributes only when at least one of its selectors matched. Its
						// declaration text is copied unchanged into one block for all new
						// selectors.
						if ((newSelectors.Length > 0) && (styleRule.style != null))
						{
							sb.Append(newSelectors).Append("{ ").Append(styleRule.style.cssText).Append(" } ");
						}
						Common.ReleaseComObject(styleRule);
					}
					Common.ReleaseComObject(rules);
					Common.ReleaseComObject(styleSheet);
				}
			}
			Common.ReleaseComObject(sheets);
			return sb.ToString();
		}

		/// <summary>
		/// Accepts only the selector a or selectors starting with a. or a#, so a:hover and abbr are
		/// skipped. Example: a.note loses its leading a to become .note, and yields
		/// prefix\:bookmark.note, prefix\:hyperlink.note, where the backslash escapes the namespace
		/// colon in CSS.
		/// </summary>
		void AddCustomBookmarkTagSelectorsIfNeeded(string sourceSelector, StringBuilder targetSelectors)
		{
			if (string.Equals(sourceSelector, "a") || sourceSelector.StartsWith("a.") || sourceSelector.StartsWith("a#"))
			{
				sourceSelector = sourceSelector.Remove(0, 1);
			}
			else
			{
				return;
			}
			// Separates this pair from any pair appended earlier for the same rule.
			if (targetSelectors.Length > 0)
			{
				targetSelectors.Append(", ");
			}
			targetSelectors.Append(C1.Win.Xhtml.Const.Namespaces.C1Prefix).Append("\\:");
			targetSelectors.Append(C1.Win.Xhtml.Const.CustomTags.C1Bookmark).Append((sourceSelector.Length > 0) ? sourceSelector : "");
			targetSelectors.Append(", ");
			targetSelectors.Append(C1.Win.Xhtml.Const.Namespaces.C1Prefix).Append("\\:");
			targetSelectors.Append(C1.Win.Xhtml.Const.CustomTags.C1Hyperlink).Append((sourceSelector.Length > 0) ? sourceSelector : "");
		}

		#endregion

		#region protected

		/// <inheritdoc/>
		protected override void OnHandleCreated(System.EventArgs e)
		{
			// Joins the clipboard viewer chain so WM_DRAWCLIPBOARD reaches this window on each
			// clipboard change. The returned next viewer is kept for forwarding.
			base.OnHandleCreated(e);
			this._clipboardViewerNext = WinApis.SetClipboardViewer(this.Handle);
		}

		/// <inheritdoc/>
		protected override void OnHandleDestroyed(System.EventArgs e)
		{
			// Leaves the chain before the handle disappears, passing the next viewer so the chain
			// is relinked.
			WinApis.ChangeClipboardChain(this.Handle, this._clipboardViewerNext);
			base.OnHandleDestroyed(e);
		}

		/// <inheritdoc/>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// Example: after Copy here, _beforeClipboardChange is true, so the update counts
				// as internal and OnClipboardChanged fires. A copy in another program leaves it
				// false, which marks both the change and the clipboard content as external.
				// Forwarding keeps later viewers informed.
				case 776: //WndMsg.WM_DRAWCLIPBOARD
					this._isExternalSourceOfChange = _isExternalClibboardContent = !this._beforeClipboardChange;
					this._beforeClipboardChange = false;
					if (!this._isExternalSourceOfChange && OnClipboardChanged != null)
					{
						OnClipboardChanged(this, System.EventArgs.Empty);
					}
					WinApis.SendMessage(this._clipboardViewerNext, m.Msg, m.WParam, m.LParam);
					break;
				// If the window leaving the chain is our next viewer, link to its successor;
				// otherwise pass the message down the chain.
				case 781: //WndMsg.WM_CHANGECBCHAIN
					if (m.WParam == this._clipboardViewerNext)
					{
						this._clipboardViewerNext = m.LParam;
					}
					else
					{
						WinApis.SendMessage(this._clipboardViewerNext, m.Msg, m.WParam, m.LParam);
					}
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			// Tears down in dependency order: cursor keeper pointers, receiver handlers and
			// connection, dirty-range registration, document events, then the COM references, and
			// finally the ActiveX control.
			if (disposing)
			{
				//detach handlers and release all underlying ActiveX elements
				//and things like that in here

				//this is very important, so we dispose the object first!
				if (this._undoRedoCursorKeeper != null)
				{
					this._undoRedoCursorKeeper.Dispose();
				}

				if (this._eventReceiver != null)
				{
					this._eventReceiver.OnPropertyChange -= EventReceiverOnPropertyChange;
					this._eventReceiver.OnBeforeCut -= EventReceiverOnBeforeCut;
					this._eventReceiver.OnBeforeCopy -= EventReceiverOnBeforeCopy;
					this._eventReceiver.OnBeforePaste -= EventReceiverOnBeforePaste;
					((IDisposable)this._eventReceiver).Dispose();
				}
				// Uses _markupContainer2 and the pointers, which are released here before the
				// document.
				this.UnregisterForDirtyChange();

				// Has to run before _document is released below, since it unadvises through the
				// document.
				this.DisconnectEvents();

				try
				{
					//dispose our own stuff, not transferred in ActiveX control.
					if (this._originalDropTarget != null)
					{
						Common.ReleaseComObject(this._originalDropTarget);
					}
					if (this._document != null)
					{
						Common.ReleaseComObject(this._document);
					}
				}
				catch
				{
				}

				if (this._browser != null)
				{
					this._browser.Dispose();
					this._browser = null;
				}

				this._originalDropTarget = null;
				this._eventReceiver = null;
				this._document = null;
				this._editor = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region private

		/// <summary>
		/// Making this control the client site lets MSHTML call the host interfaces implemented
		/// below. The blank page supplies a document to connect events to, and the loop pumps
		/// messages until it is ready. On any exception _initialized stays false, so the next
		/// LoadFromString or Navigate tries again.
		/// </summary>
		private void Initialize()
		{
			try
			{
				((IOleObject)this._browser.GetOcx()).SetClientSite(this);
				this._browser.Navigate("about:blank");
				while (this._browser.ReadyState != tagREADYSTATE.READYSTATE_COMPLETE)
				{
					Thread.Sleep(1);
					Application.DoEvents();
				}
				this.ConnectEvents();
				this._initialized = true;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs on each ready-state change and from the LoadFromString timeout. Once _isLoaded is
		/// set it does nothing until ResetFlags clears it.
		/// </summary>
		private void CheckReadyState()
		{
			if (!this._initialized) return;
			if (this._isLoaded) return;

			// Records interactivity for LoadFromString, whose timeout forces completion only when
			// this is true.
			this._isInteractive = this._browser.ReadyState == tagREADYSTATE.READYSTATE_INTERACTIVE;

			if (this._isCompleted || this._browser.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE)
			{
				// Releases the previous document wrapper before taking the current one.
				if (this._document != null)
				{
					Common.ReleaseComObject(this._document);
				}

				this._document = (IHTMLDocument2)this._browser.Document;

				// A forced completion skips the document's own readyState check.
				if (this._isCompleted || (this._document.readyState == "complete"))
				{
					this._isLoaded = true;

					// Registration comes first. The AddStyle calls below lock notifications, so
					// their insertions are not reported as edits.
					this.PerformOnReadyActions();

					// Reapplies every stored style sheet to the new document, so values set before
					// loading take effect here.
					AddStyle(C1.Win.Xhtml.Const.IDs.RuntimeStyleID, _css);
					AddStyle(C1.Win.Xhtml.Const.IDs.CustomSelectionStyleID, _customSelectionCSS);
					AddStyle(C1.Win.Xhtml.Const.IDs.CustomHyperlinkStyleID, _customHyperlinkCSS);
					AddStyle(C1.Win.Xhtml.Const.IDs.TableBordersStyleID, _tableBordersCSS, false);
					AddStyle(C1.Win.Xhtml.Const.IDs.IframeBordersStyleID, _iframeBordersCSS, false);
					AddStyle(C1.Win.Xhtml.Const.IDs.FontStyleID, _fontCSS, false);

					// The comment sheets come from _editor, which must be set by now.
					if (this.ShowComments)
					{
						AddStyle(C1.Win.Xhtml.Const.IDs.CommentStyleSheet, _editor.CommentSupport.CSS);
						AddStyle(C1.Win.Xhtml.Const.IDs.SelectedCommentStyleSheet, "");
					}
					else
					{
						AddStyle(C1.Win.Xhtml.Const.IDs.CommentStyleSheet, _editor.CommentSupport.CSSNoComments);
					}
					this.RefreshStyleForCustomBookmarkTags();
					this.SetReadOnlyState();

					// Puts the caret at the start and focuses the body with document events
					// locked. If the form had focus before and focusing the browser moved it away,
					// the form is brought to the front.
					if (this._setFocusAfterLoading)
					{
						Form parentForm = this.FindForm();
						bool wasActivated = (parentForm != null) && parentForm.ContainsFocus;
						Common.SetSelection(this.Document, 0, 0);
						try
						{
							this._lockDocumentEvents = true;
							((IHTMLElement2)this.Document.body).focus();
						}
						finally
						{
							this._lockDocumentEvents = false;
						}
						if (wasActivated && !parentForm.ContainsFocus)
						{
							parentForm.BringToFront();
						}
					}

					if (this.OnDocumentLoaded != null)
					{
						this.OnDocumentLoaded(this, System.EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Raises the control's Click event on demand.
		/// </summary>
		public void ExecClick()
		{
			this.OnClick(System.EventArgs.Empty);
		}

		/// <summary>
		/// Registers dirty-range tracking and element events for the new document, then raises a
		/// SelectionChanged with a null event object so listeners refresh. The auto-URL-detect
		/// command gets !_isTextOnlyBrowser and live resize gets false.
		/// </summary>
		private void PerformOnReadyActions()
		{
			this.RegisterForDirtyChange(); //after all modifications!
			this.RegisterElementActions(); //after all modifications!

			if (this.OnSelectionChanged != null)
			{
				this.OnSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
			}

			IHTMLDocument2 doc = this._document;
			Common.ExecuteCommand(doc, MSHTML_COMMAND_IDS.IDM_AUTOURLDETECT_MODE, !this._isTextOnlyBrowser, false);
			Common.ExecuteCommand(doc, MSHTML_COMMAND_IDS.IDM_LIVERESIZE, false);
		}

		/// <summary>
		/// Advises this control on the document connection point named by the GUID, so MSHTML calls
		/// the HTMLDocumentEvents2 members below. The cookie is kept for DisconnectEvents.
		/// </summary>
		private void ConnectEvents()
		{
			System.Guid guid = new Guid("3050f613-98b5-11cf-bb82-00aa00bdce0b");
			IConnectionPoint cnPoint;
			IConnectionPointContainer cnContainer = this._browser.Document as IConnectionPointContainer;
			cnContainer.FindConnectionPoint(ref guid, out cnPoint);
			cnPoint.Advise(this, out this._eventsCookie);
		}

		/// <summary>
		/// The markup services and container come from the loaded _document. The two pointers
		/// receive each dirty range, and the cookie identifies the registration both for
		/// unregistering and for GetAndClearDirtyRange.
		/// </summary>
		private void RegisterForDirtyChange()
		{
			this._markupServices = this._document as IMarkupServices;
			this._markupServices.CreateMarkupPointer(out this._dirtyRangePointer1);
			this._markupServices.CreateMarkupPointer(out this._dirtyRangePointer2);
			this._markupContainer2 = Common.QueryInterface(
				this._document,
				typeof(IMarkupContainer2).GUID
				) as IMarkupContainer2;

			this._markupContainer2.RegisterForDirtyRange(this, out this._dirtyChangeCookie);
		}

		/// <summary>
		/// Applies the new size of the element being resized.
		/// </summary>
		/// <param name="pIElement">The element that is setting it's rect.</param>
		/// <param name="prcNew">Pixel coordinates for new size of the element.</param>
		/// <param name="eHandle">The handle being used to size the element in the editor. (Note that position is changed also.)</param>
		/// <returns>
		/// It returns S_OK if the host prefers a rect different from that specified.  This is used to help round off mouse movement on screen, etc. 
		/// It returns S_FALSE otherwise.  In this case the editor uses the passed in rect.
		/// </returns>
		int IHTMLEditHost.SnapRect(IhtmlElement pIElement, ref tagRECT prcNew, int eHandle)
		{
			try
			{
				// Example: a rectangle from 10 to 210 horizontally sets width to 200.
				pIElement.setAttribute("width", prcNew.Right - prcNew.Left, 0);
				if ((pIElement as IHTMLTable) == null)
				{
					pIElement.setAttribute("height", prcNew.Bottom - prcNew.Top, 0);
				}
				if ((pIElement.tagName.ToLowerInvariant() == "object") || (pIElement.tagName.ToLowerInvariant() == "iframe"))
				{
					pIElement.style.removeAttribute("width", 0);
					pIElement.style.removeAttribute("height", 0);

					pIElement.outerHTML = pIElement.outerHTML;
					_needToRestoreElementSelection = true;
				}
				return 0;
			}
			catch
			{
				return 1;
			}
		}

		/// <summary>
		/// Ignored until loaded and while locked. Listeners get the source element and property
		/// name, then change events follow unless an undo or redo is in progress.
		/// </summary>
		private void EventReceiverOnPropertyChange(IHTMLEventObj pEvtObj)
		{
			if (!this._isLoaded || this._lockNotifyChanges > 0) return;
			if (this.OnNotifyChange != null)
			{
				IHTMLEventObj2 eventObj2 = (IHTMLEventObj2)pEvtObj;
				OnNotifyChange(this,
					new NotifyChangeEventArgs(pEvtObj.SrcElement, eventObj2.propertyName));
			}
			if (!this._isUndoRedoAction)
			{
				this.RaiseChangeEvents(false);
			}
		}

		/// <summary>
		/// Cut and copy both mark the next clipboard update as coming from this control. They are
		/// ignored while the control itself queries commands.
		/// </summary>
		private void EventReceiverOnBeforeCut(IHTMLEventObj pEvtObj)
		{
			if (this._lockDocumentEvents) return;
			this._beforeClipboardChange = true;
		}

		private void EventReceiverOnBeforeCopy(IHTMLEventObj pEvtObj)
		{
			if (this._lockDocumentEvents) return;
			this._beforeClipboardChange = true;
		}

		/// <summary>
		/// Marks the next change as a paste for ProcessChanges and GetNotifyType.
		/// </summary>
		private void EventReceiverOnBeforePaste(IHTMLEventObj pEvtObj)
		{
			if (this._lockDocumentEvents) return;
			this._beforePaste = true;
		}

		/// <summary>
		/// Every step checks for null first, so a second call finds nothing left to release.
		/// </summary>
		private void UnregisterForDirtyChange()
		{
			if (this._dirtyRangePointer1 != null)
			{
				Common.ReleaseComObject(this._dirtyRangePointer1);
				this._dirtyRangePointer1 = null;
			}
			if (this._dirtyRangePointer2 != null)
			{
				Common.ReleaseComObject(this._dirtyRangePointer2);
				this._dirtyRangePointer2 = null;
			}
			if (this._markupContainer2 != null)
			{
				if (this._dirtyChangeCookie != 0)
				{
					try
					{
						this._markupContainer2.UnRegisterForDirtyRange(this._dirtyChangeCookie);
						this._dirtyChangeCookie = 0;
					}
					catch
					{
					}
				}
				Common.ReleaseComObject(this._markupContainer2);
				this._markupContainer2 = null;
			}
			// The markup services reference is the document under another interface, so it is only
			// dropped. _document is released elsewhere.
			if (this._markupServices != null)
			{
				this._markupServices = null;
			}
		}

		/// <summary>
		/// Unadvises through the document with the stored cookie. The cookie is cleared even when
		/// that call throws, so it is not tried again.
		/// </summary>
		private void DisconnectEvents()
		{
			try
			{
				if ((this._document != null) && (this._eventsCookie != 0))
				{
					((IOleObject)this._document).Unadvise((uint)this._eventsCookie);
					this._eventsCookie = 0;
				}
			}
			catch
			{
				this._eventsCookie = 0;
			}
		}

		/// <summary>
		/// Maps each mode to the value MSHTML receives from the download-control handler. A mode
		/// not listed leaves _flags as it was.
		/// </summary>
		private void InitFlags()
		{
			switch (this._mode)
			{
				case D2HWebBrowserModes.Default:
					this._flags = 0;
					break;
				case D2HWebBrowserModes.DownloadOnly:
					this._flags = 0x1F80;
					break;
				case D2HWebBrowserModes.ShowImages:
					this._flags = 0x1010;
					break;
				case D2HWebBrowserModes.ShowAllMedia:
					this._flags = 0x70;
					break;
			}
		}

		/// <summary>
		/// Fetching the dirty range also clears it, so later checks see only newer changes. Returns
		/// true only when both pointers got a position, meaning a range was recorded since the last
		/// fetch.
		/// </summary>
		private bool HasChanges()
		{
			//ignore the result of this methods call
			this._markupContainer2.GetAndClearDirtyRange(this._dirtyChangeCookie, this._dirtyRangePointer1, this._dirtyRangePointer2);

			bool isSet;
			this._dirtyRangePointer1.IsPositioned(out isSet);
			bool isSet2;
			this._dirtyRangePointer2.IsPositioned(out isSet2);
			return isSet && isSet2;
		}

		/// <summary>
		/// Does nothing while locked. It locks by raising the counter directly, pauses the
		/// registration itself while listeners run, and re-registers in finally so changes made by
		/// listeners are not reported back.
		/// </summary>
		private void ProcessChanges()
		{
			if (this._lockNotifyChanges > 0) return;
			try
			{
				//lock notifications, because we will do some changes!
				this._lockNotifyChanges++; /*lock post-changes notifications*/
				// _notifyCount stays raised through the message pumping below, which can re-enter
				// this method through Notify or selection changes. Only the call that brings it
				// back to zero raises change events.
				this._notifyCount++;

				if (this.OnNotifyChange != null)
				{
					CaretInfo currentPosition = null;
					try
					{
						// Captures the caret before any listener moves it. It is passed in the
						// event arguments and disposed in finally.
						currentPosition = new CaretInfo(this._document);

						//safe to pause for a while
						this._markupContainer2.UnRegisterForDirtyRange(this._dirtyChangeCookie);

						// Set by SnapRect after rebuilding an object or iframe. The element lying
						// between the dirty pointers is selected again.
						if (_needToRestoreElementSelection)
						{
							_needToRestoreElementSelection = false;
							IhtmlElement element = Common.GetElementByPointers(_document, _dirtyRangePointer1, _dirtyRangePointer2);
							if (element != null)
							{
								Common.SelectHtmlElement(element);
								Common.ReleaseComObject(element);
							}
						}

						// Example: a Paste of content copied in another program gives external
						// true, paste true and type Paste. A drag inside this document gives
						// external false and, with no pending cut or copy, type Drop.
						this.OnNotifyChange(
							this,
							new NotifyChangeEventArgs(
								currentPosition, this._dirtyRangePointer1, this._dirtyRangePointer2,
								!this._isUndoRedoAction,
								this._sourceActionChangeDescription,
								this._isExternalSourceOfChange || (this._beforePaste && this._isExternalClibboardContent),
								this._beforePaste,
								this.GetNotifyType()));
						// The per-change flags are cleared once reported. _beforeClipboardChange
						// is left for WM_DRAWCLIPBOARD to clear.
						this._isExternalSourceOfChange = false;
						this._beforePaste = false;
						this._beforeDrop = false;
					}
					finally
					{
						try
						{
							// Re-registration errors are swallowed so the counter and caret
							// cleanup below still run.
							this._markupContainer2.RegisterForDirtyRange(this, out this._dirtyChangeCookie);
						}
						catch
						{
						}
						this._lockNotifyChanges--;
						if (currentPosition != null) currentPosition.Dispose();
					}
				}
				else
					this._lockNotifyChanges--;

				// Pumps messages until the browser or the document reports complete, so the
				// document has settled before change events go out.
				Application.DoEvents();
				while ((this._browser.ReadyState != tagREADYSTATE.READYSTATE_COMPLETE) &&
					(this._document.readyState != "complete"))
				{
					Thread.Sleep(1);
					Application.DoEvents();
				}
			}
			finally
			{
				this._notifyCount--;
			}

			// Only the outermost call raises change events, and not during an undo or redo;
			// EndUndoRedoAction raises them then.
			if (!this._isUndoRedoAction && (this._notifyCount == 0))
			{
				this.RaiseChangeEvents(this._sourceActionChangeDescription != null);
			}
		}

		/// <summary>
		/// Priority is paste, then clipboard change, then drop. Copy sets the same flag as cut, so
		/// a change after a copy is also reported as Cut.
		/// </summary>
		private ChangeNotifyType GetNotifyType()
		{
			if (this._beforePaste)
			{
				return ChangeNotifyType.Paste;
			}
			else if (this._beforeClipboardChange)
			{
				return ChangeNotifyType.Cut;
			}
			else if (this._beforeDrop)
			{
				return ChangeNotifyType.Drop;
			}
			else
			{
				return ChangeNotifyType.Generic;
			}
		}

		/// <summary>
		/// OnChangedInt always runs before OnChanged, each with its own argument object.
		/// </summary>
		private void RaiseChangeEvents(bool headIsChanged)
		{
			if (this.OnChangedInt != null)
			{
				this.OnChangedInt(this, new DocumentChangedEventArgs(headIsChanged));
			}

			if (this.OnChanged != null)
			{
				this.OnChanged(this, new DocumentChangedEventArgs(headIsChanged));
			}
		}

		/// <summary>
		/// MSHTML reads this ambient property through IDispatch with this dispatch id. The value is
		/// _flags as set by InitFlags from Mode.
		/// </summary>
		[DispId(-5512)]
		public int Idispatch_Invoke_Handler_DL_Control()
		{
			return _flags;
		}

		/// <summary>
		/// Ambient property read by MSHTML with this dispatch id. It returns the negation of Edit.
		/// </summary>
		[DispId(-709)]
		public bool Idispatch_Invoke_Handler_Usermode()
		{
			return !_edit;
		}

		#endregion

		#region system interface implementation

		/// <summary>
		/// Of the client site calls, only ShowObject succeeds; the rest report not implemented.
		/// </summary>
		int IOleClientSite.SaveObject()
		{
			return -2147467263; // E_NOTIMPL
		}

		int IOleClientSite.GetMoniker(UInt32 dwAssign, UInt32 dwWhichMoniker, out IMoniker ppmk)
		{
			ppmk = null;
			return -2147467263; // E_NOTIMPL
		}

		int IOleClientSite.GetContainer(out IOleContainer ppContainer)
		{
			ppContainer = null;
			return -2147467263; // E_NOTIMPL
		}

		int IOleClientSite.ShowObject()
		{
			return 0; // S_OK
		}

		int IOleClientSite.OnShowWindow(bool fShow)
		{
			return -2147467263; // E_NOTIMPL
		}

		int IOleClientSite.RequestNewObjectLayout()
		{
			return -2147467263; // E_NOTIMPL
		}

		/// <summary>
		/// Returning S_OK tells MSHTML the host handled the menu, so its own menu is not shown.
		/// Handler exceptions are swallowed so the result stays S_OK.
		/// </summary>
		int IDocHostUIHandler.ShowContextMenu(uint dwID, ref tagPOINT pt, object pcmdtReserved, object pdispReserved)
		{
			try
			{
				if (OnShowContextMenu != null)
				{
					OnShowContextMenu(this, System.EventArgs.Empty);
				}
			}
			catch
			{
			}
			return 0; // S_OK
		}

		int IDocHostUIHandler.GetHostInfo(ref DOCHOSTUIINFO info)
		{
			// The host flags are fixed and do not depend on Mode or Edit.
			info.dwFlags = 0x200010;
			return 0; // S_OK
		}

		int IDocHostUIHandler.ShowUI(int dwID, IOleInPlaceActiveObject activeObject, IOleCommandTarget commandTarget, IOleInPlaceFrame frame, IOleInPlaceUIWindow doc)
		{
			return 0; // S_OK - indicate that we did show our own user interface.
		}

		int IDocHostUIHandler.HideUI()
		{
			return 0; // S_OK
		}

		int IDocHostUIHandler.UpdateUI()
		{
			return 0; // S_OK
		}

		int IDocHostUIHandler.EnableModeless(bool fEnable)
		{
			// Can be called with TRUE or FALSE.
			return 0; // S_OK
		}

		int IDocHostUIHandler.OnDocWindowActivate(bool fActivate)
		{
			return -2147467263; // E_NOTIMPL
		}

		int IDocHostUIHandler.OnFrameWindowActivate(bool fActivate)
		{
			return -2147467263; // E_NOTIMPL
		}

		int IDocHostUIHandler.ResizeBorder(ref tagRECT rect, IOleInPlaceUIWindow doc, bool fFrameWindow)
		{
			return -2147467263; // E_NOTIMPL
		}

		int IDocHostUIHandler.TranslateAccelerator(ref tagMSG msg, ref Guid group, uint nCmdID)
		{
			// S_FALSE leaves keystroke handling to MSHTML.
			return 1; // S_FALSE
		}

		int IDocHostUIHandler.GetOptionKeyPath(out string pbstrKey, uint dw)
		{
			// With SuppressAccessibility on, MSHTML is given this key name for its options. Null
			// leaves its default options.
			pbstrKey = _suppressAccessibility ? @"_D2H_NonExistentKey" : null;
			return 0; // S_OK
		}

		int IDocHostUIHandler.GetDropTarget(IDropTarget pDropTarget, out IDropTarget ppDropTarget)
		{
			// If a target was captured earlier it is released. The new one is kept for forwarding,
			// and this control is returned so every drag call passes through it first.
			if (this._originalDropTarget != null)
			{
				Common.ReleaseComObject(this._originalDropTarget);
			}

			this._originalDropTarget = pDropTarget;
			ppDropTarget = this;

			return 0; // S_OK
		}

		int IDocHostUIHandler.GetExternal(out object ppDispatch)
		{
			ppDispatch = null;
			return -2147467263; // E_NOTIMPL
		}

		int IDocHostUIHandler.TranslateUrl(uint dwTranslate, string strURLIn, out string pstrURLOut)
		{
			pstrURLOut = null;
			return -2147467263; // E_NOTIMPL
		}

		int IDocHostUIHandler.FilterDataObject(IDataObject pDO, out IDataObject ppDORet)
		{
			ppDORet = null;
			return -2147467263; // E_NOTIMPL
		}

		/// <summary>
		/// Refuses everything when AllowDrop is false. A drag is external unless ondragstart in
		/// this document set _dragStart just before, and the flag is consumed here.
		/// </summary>
		int IDropTarget.DragEnter(IDataObject pDataObj, UInt32 grfKeyState, tagPOINT pt, ref UInt32 pdwEffect)
		{
			if (!this._allowDrop) // Do not allow drop at all.
			{
				pdwEffect = 0;  // DROPEFFECT_NONE
				return -2147467259; // E_UNEXPECTED
			}

			this._isExternalSourceOfChange = !this._dragStart;
			this._dragStart = false;

			bool isExternalClibboardContent = false;
			// The incoming data is converted to HTML or text form and stored, because Drop has to
			// use this object and not the one it receives. If conversion yields nothing, the drag
			// is refused.
			this._savedDataObject = Common.GetHTMLDataObject(pDataObj, this._editor, this._isTextOnlyBrowser ? HTMLDataObjectMode.Text : HTMLDataObjectMode.HTML, out isExternalClibboardContent);

			if (this._savedDataObject != null)
			{
				if (OnDragEvent != null)
				{
					// Listeners may change the effect, and MSHTML's target sees the changed value.
					NotifyDragEventArgs args = new NotifyDragEventArgs(DragStates.Enter, _savedDataObject, grfKeyState, pt, pdwEffect);
					OnDragEvent(this, args);
					pdwEffect = (uint)args.Args.Effect;
				}
				return this._originalDropTarget.DragEnter(this._savedDataObject, grfKeyState, pt, ref pdwEffect);
			}

			pdwEffect = 0;  // DROPEFFECT_NONE
			return -2147467259; // E_UNEXPECTED
		}

		int IDropTarget.DragOver(UInt32 grfKeyState, tagPOINT pt, ref UInt32 pdwEffect)
		{
			// Uses the data object saved by DragEnter. The listeners' effect replaces the proposed
			// one before forwarding.
			if (OnDragEvent != null)
			{
				NotifyDragEventArgs args = new NotifyDragEventArgs(DragStates.Over, _savedDataObject, grfKeyState, pt, pdwEffect);
				OnDragEvent(this, args);
				pdwEffect = (uint)args.Args.Effect;
			}
			return this._originalDropTarget.DragOver(grfKeyState, pt, ref pdwEffect);
		}

		int IDropTarget.DragLeave()
		{
			if (OnDragEvent != null)
			{
				// Leave is reported with default arguments.
				OnDragEvent(this, new NotifyDragEventArgs());
			}
			return this._originalDropTarget.DragLeave();
		}

		int IDropTarget.Drop(IDataObject pDataObj, UInt32 grfKeyState, tagPOINT pt, ref UInt32 pdwEffect)
		{
			// pDataObj is always out of scope, so use this._savedDataObject everywhere!

			if (_lockDrop) return 0;
			// While this flag is set, a nested Drop returns S_OK at once without forwarding. The
			// finally clears it.
			_lockDrop = true;

			try
			{
				if (OnBeforeDrop != null)
				{
					try
					{
						NotifyDropEventArgs dropEventArgs = new NotifyDropEventArgs(
							this._savedDataObject,
							this._originalDropTarget, grfKeyState, pt, pdwEffect);

						// A listener can cancel the drop and choose the reported effect, and then
						// nothing is forwarded. A listener exception is ignored and the drop goes
						// on.
						this.OnBeforeDrop(this, dropEventArgs);
						if (dropEventArgs.Canceled)
						{
							pdwEffect = dropEventArgs.PdwEffect;
							return 0; // S_OK
						}
					}
					catch
					{
					}
				}

				if (OnDragEvent != null)
				{
					NotifyDragEventArgs args = new NotifyDragEventArgs(DragStates.Drop, _savedDataObject, grfKeyState, pt, pdwEffect);
					OnDragEvent(this, args);
					pdwEffect = (uint)args.Args.Effect;
				}

				// Marks the resulting change as a drop for GetNotifyType.
				this._beforeDrop = true;
				return this._originalDropTarget.Drop(this._savedDataObject, grfKeyState, pt, ref pdwEffect);
			}
			finally
			{
				_lockDrop = false;
			}
		}

		/// <summary>
		/// Called by MSHTML while the dirty-range registration is active. The range is fetched into
		/// the shared pointers, which ProcessChanges then passes to listeners.
		/// </summary>
		void IHTMLChangeSink.Notify()
		{
			this._markupContainer2.GetAndClearDirtyRange(this._dirtyChangeCookie, this._dirtyRangePointer1, this._dirtyRangePointer2);
			this.ProcessChanges();
		}

		/// <summary>
		/// Each document event is forwarded to OnGenericHTMLEvent with its type. Handlers that
		/// return a value return true, leaving the event uncancelled.
		/// </summary>
		bool HTMLDocumentEvents2.onhelp(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Help));
			}
			return true;
		}

		bool HTMLDocumentEvents2.onclick(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Click));
			}
			return true;
		}

		bool HTMLDocumentEvents2.ondblclick(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DoubleClick));
			}
			return true;
		}

		void HTMLDocumentEvents2.onkeydown(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyDown));
			}
		}

		void HTMLDocumentEvents2.onkeyup(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyUp));
			}
		}

		bool HTMLDocumentEvents2.onkeypress(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyPress));
			}
			return true;
		}

		void HTMLDocumentEvents2.onmousedown(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseDown));
			}
		}

		void HTMLDocumentEvents2.onmousemove(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseMove));
			}
		}

		void HTMLDocumentEvents2.onmouseup(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseUp));
			}
		}

		void HTMLDocumentEvents2.onmouseout(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseOut));
			}
			// Also raises the control's MouseLeave for every mouseout the document reports.
			this.OnMouseLeave(System.EventArgs.Empty);
		}

		void HTMLDocumentEvents2.onmouseover(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseOver));
			}
		}

		void HTMLDocumentEvents2.onreadystatechange(IHTMLEventObj pEvtObj)
		{
			// Readiness is checked before listeners run, so a completed load is already set up
			// when they see the event.
			this.CheckReadyState();
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ReadyState));
			}
		}

		bool HTMLDocumentEvents2.onbeforeupdate(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeUpdate));
			}
			return true;
		}

		void HTMLDocumentEvents2.onafterupdate(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.AfterUpdate));
			}
		}

		bool HTMLDocumentEvents2.onrowexit(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowExit));
			}
			return true;
		}

		void HTMLDocumentEvents2.onrowenter(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowEnter));
			}
		}

		bool HTMLDocumentEvents2.ondragstart(IHTMLEventObj pEvtObj)
		{
			// Marks that the drag started in this document, so DragEnter treats it as internal.
			this._dragStart = true;

			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DragStart));
			}
			return true;
		}

		bool HTMLDocumentEvents2.onselectstart(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.SelectStart));
			}
			return true;
		}

		bool HTMLDocumentEvents2.onerrorupdate(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ErrorUpdate));
			}
			return true;
		}

		bool HTMLDocumentEvents2.oncontextmenu(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ContextMenu));
			}
			return true;
		}

		bool HTMLDocumentEvents2.onstop(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Stop));
			}
			return true;
		}

		void HTMLDocumentEvents2.onrowsdelete(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowsDelete));
			}
		}

		void HTMLDocumentEvents2.onrowsinserted(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowInserted));
			}
		}

		void HTMLDocumentEvents2.oncellchange(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.CellChange));
			}
		}

		void HTMLDocumentEvents2.onpropertychange(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.PropertyChange));
			}
		}

		void HTMLDocumentEvents2.ondatasetchanged(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DatasetChanged));
			}
		}

		void HTMLDocumentEvents2.ondataavailable(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DataAvailable));
			}
		}

		void HTMLDocumentEvents2.ondatasetcomplete(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DatasetComplete));
			}
		}

		void HTMLDocumentEvents2.onbeforeeditfocus(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeEditFocus));
			}
		}

		void HTMLDocumentEvents2.onselectionchange(IHTMLEventObj pEvtObj)
		{
			// Ignored during locks, during an undo or redo, and while changes are being processed.
			if ((this._lockNotifyChanges > 0) || this._isUndoRedoAction || (this._notifyCount > 0))
			{
				return;
			}
			// Acts only once both the browser and the document report complete. With
			// CheckChangesAtSelectionChanged on, pending edits are processed first and the
			// selection event is skipped for this call. HasChanges clears the range as it checks.
			if ((this._browser.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE) &&
				(this._document.readyState == "complete"))
			{
				if (this._checkChangesAtSelectionChanged && this.HasChanges())
				{
					ProcessChanges();
					return;
				}

				if (this.OnSelectionChanged != null)
				{
					this.OnSelectionChanged(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.SelectionChange));
				}
			}
		}

		bool HTMLDocumentEvents2.oncontrolselect(IHTMLEventObj pEvtObj)
		{
			// In design mode, a click on a comment or its marker opens it for editing and returns
			// false, cancelling the control selection. This needs _editor to be set.
			if ((pEvtObj.SrcElement != null) && (this._editor.Mode == EditorMode.Design)
				&& CommentSupport.IsCommentOrMarkerElement(pEvtObj.SrcElement))
			{
				this._editor.CommentSupport.Edit(pEvtObj.SrcElement);
				return false;
			}

			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ControlSelect));
			}
			return true;
		}

		bool HTMLDocumentEvents2.onmousewheel(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseWheel));
			}
			return true;
		}

		void HTMLDocumentEvents2.onfocusin(IHTMLEventObj pEvtObj)
		{
			// Keeps the value returned by Focused.
			this._focused = true;

			if (this.OnFocusIn != null)
			{
				this.OnFocusIn(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.FocusIn));
			}
		}

		void HTMLDocumentEvents2.onfocusout(IHTMLEventObj pEvtObj)
		{
			// Clears the value returned by Focused.
			this._focused = false;

			if (this.OnFocusOut != null)
			{
				this.OnFocusOut(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.FocusOut));
			}
		}

		void HTMLDocumentEvents2.onactivate(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Activate));
			}
		}

		void HTMLDocumentEvents2.ondeactivate(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Deactivate));
			}
		}

		bool HTMLDocumentEvents2.onbeforeactivate(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeActivate));
			}
			return true;
		}

		bool HTMLDocumentEvents2.onbeforedeactivate(IHTMLEventObj pEvtObj)
		{
			if (this.OnGenericHTMLEvent != null)
			{
				OnGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeDeactivate));
			}
			return true;
		}

		int IServiceProvider.QueryService(ref System.Guid sid, ref System.Guid iid, out IntPtr service)
		{
			// Only the edit host service is offered, which is how MSHTML reaches SnapRect. The
			// returned pointer carries a reference from GetComInterfaceForObject that the caller
			// owns.
			if ((sid == Iid_Clsids.SID_SHTMLEditHost) && (iid == Iid_Clsids.IID_IHTMLEditHost)) // SID_ == IID_
			{
				service = Marshal.GetComInterfaceForObject(this, typeof(IHTMLEditHost));
			}
			else
			{
				service = IntPtr.Zero;
			}

			// S_OK if interface is found and assigned.  E_NOINTERFACE if the interface wasn't supported.
			if (service != IntPtr.Zero)
			{
				return (0);
			}
			else
			{
				return (-2147467262);
			}
		}

		#endregion
		#region auto generated code

		/// <summary>
		/// Designer setup: the ActiveX control fills the UserControl and takes its saved state from
		/// the resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1WebBrowserBase));
			this._browser = new AxWebBrowser();
			this._browser.BeginInit();
			this.SuspendLayout();
			// 
			// _browser
			// 
			this._browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this._browser.Enabled = true;
			this._browser.Location = new System.Drawing.Point(0, 0);
			this._browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_browser.OcxState")));
			this._browser.Size = new System.Drawing.Size(150, 150);
			this._browser.TabIndex = 0;
			// 
			// C1WebBrowser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._browser);
			this.Name = "D2HWebBrowser";
			this._browser.EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Remembers the caret as a character offset from the start of the body plus two clinging
		/// markup pointers. After an undo or redo, it puts the caret back at that offset if the
		/// pointers lost their place.
		/// </summary>
		private class UndoRedoCursorKeeper : IDisposable
		{
			private IMarkupPointer _startPointer;
			private IMarkupPointer _endPointer;
			private IHTMLDocument2 _htmlDocument;
			/// <summary>
			/// -1 means nothing was stored, and RestoreCursor then does nothing.
			/// </summary>
			private int _startPosition = -1;

			public UndoRedoCursorKeeper(IHTMLDocument2 htmlDocument)
			{
				this._htmlDocument = htmlDocument;
			}

			public void StoreCursor()
			{
				// A null document, as before a load, stores nothing.
				if (this._htmlDocument == null) return;
				IHTMLSelectionObject curSel = this._htmlDocument.selection as IHTMLSelectionObject;
				if (curSel != null)
				{
					try
					{
						//get the selection range
						object curRange = (object)curSel.CreateRange();
						// Only selections exposing a segment list are handled, and only the
						// boundaries of the first segment are taken.
						if (curRange is ISegmentList)
						{
							IMarkupServices markupSvc = (IMarkupServices)(object)this._htmlDocument;
							markupSvc.CreateMarkupPointer(out this._startPointer);
							markupSvc.CreateMarkupPointer(out this._endPointer);
							ISegmentListIterator segListIterator;
							(curRange as ISegmentList).CreateIterator(out segListIterator);
							segListIterator.First();
							ISegment segment;
							segListIterator.Current(out segment);
							segment.GetPointers(this._startPointer, this._endPointer);
							// With cling set, the pointers stay with the markup they sit in, so
							// RestoreCursor can tell whether that markup survived.
							this._startPointer.SetCling(true);
							this._endPointer.SetCling(true);

							IhtmlBodyElement body = this._htmlDocument.body as IhtmlBodyElement;
							IhtmlTxtRange tr = body.createTextRange();
							markupSvc.MoveRangeToPointers(this._startPointer, this._endPointer, tr);

							IhtmlTxtRange tr1 = tr.duplicate();
							// Moving the start back as far as possible returns a negative count.
							// Example: with the selection 12 characters into the text it returns
							// -12, so the offset is 12, and moving forward 12 brings tr back.
							this._startPosition = -tr.moveStart("character", -int.MaxValue);
							tr.moveStart("character", this._startPosition);

							// Corrects the round trip by one character. If tr landed before the
							// original start and tr2 did not move, for instance because the
							// selection already ended at the end of the text, the offset grows by
							// one. If tr landed after it, the offset shrinks by one, but not below
							// zero.
							IhtmlTxtRange tr2 = tr1.duplicate();
							int movedEnd = tr2.moveEnd("character", int.MaxValue);
							int movedStart = tr2.moveEnd("character", -movedEnd);
							int compared = tr.compareEndPoints("StartToStart", tr1);
							if ((compared == -1) && (movedStart == 0))
							{
								this._startPosition++;
							}
							else if ((compared == 1) && (this._startPosition > 0))
							{
								this._startPosition--;
							}
							Common.ReleaseComObject(body);
							Common.ReleaseComObject(tr);
							Common.ReleaseComObject(tr1);
							Common.ReleaseComObject(tr2);
							Common.ReleaseComObject(segListIterator);
							Common.ReleaseComObject(segment);
						}
						if (curRange != null)
						{
							Common.ReleaseComObject(curRange);
						}
					}
					catch
					{
						//skip all exceptions
					}
				}
			}

			public void RestoreCursor()
			{
				// Needs a stored offset and both pointers. If either pointer is still positioned,
				// the caret stays where the undo or redo left it.
				if ((this._startPosition < 0) || (this._startPointer == null) || (this._endPointer == null)) return;
				bool isSet = false;
				this._startPointer.IsPositioned(out isSet);
				bool isSet2 = false;
				this._endPointer.IsPositioned(out isSet2);
				if (isSet | isSet2) return;
				try
				{
					IhtmlBodyElement body = this._htmlDocument.body as IhtmlBodyElement;
					IhtmlTxtRange tr = body.createTextRange();
					// Moves a body range to the stored offset, collapses it and selects it, which
					// places the caret there.
					tr.moveStart("character", this._startPosition);
					tr.collapse(true);
					tr.select();
					Common.ReleaseComObject(tr);
					Common.ReleaseComObject(body);
				}
				catch
				{
					//skip all errors related to this action
				}
			}

			/// <summary>
			/// Releases the pointers. The document reference is only dropped, since the outer
			/// control releases it.
			/// </summary>
			public void Dispose()
			{
				if (this._startPointer != null)
				{
					Common.ReleaseComObject(this._startPointer);
				}
				if (this._endPointer != null)
				{
					Common.ReleaseComObject(this._endPointer);
				}
				this._htmlDocument = null;
			}
		}
	}
}
