/*
 * Hosts an HTML editing browser inside a UserControl and serves as its COM site: client site, UI
 * handler, dirty-range change sink, document event sink, service provider, edit host and
 * drop-target interceptor. Content arrives through LoadFromString or Navigate. Both first set up
 * the site on a blank page. LoadFromString then pumps Windows messages until
 * OnDocumentReadyStateChanged marks the document complete, wires change tracking, injects the
 * stored style sheets and raises OnDocumentLoaded. Edits come in as dirty-range notifications and
 * become OnNotifyChange and OnChanged events, tagged as paste, cut or drop by flags that
 * clipboard-viewer messages, the before-cut/copy/paste handlers and the drop path set and clear. A
 * nesting counter suppresses these notifications while the control alters the document itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Internal;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal {
/// <summary>
/// Browser control.
/// </summary>
[ToolboxItem(false), ComVisible(true)]
public class C1WebBrowserBase : UserControl, HTML.IOleClientSite, HTML.IDocHostUIHandler, 
	HTML.IHTMLChangeSink, HTML.HTMLDocumentEvents2, HTML.IServiceProvider, HTML.IHTMLEditHost, HTML.IDropTarget {
	#region fields
	/// <summary>
	/// Milliseconds LoadFromString waits for completion before it shows the wait cursor on the
	/// hosted browser.
	/// </summary>
	private const int TimeoutToUseWaitCursor = 500;
	/// <summary>
	/// Milliseconds after which LoadFromString stops waiting for an interactive document to reach
	/// complete and treats it as loaded.
	/// </summary>
	private const int TimeoutToForcefulCompletion = 3000;

	/// <summary>
	/// Hosted browser control; the document object, the ready state and the OCX are all read from
	/// it.
	/// </summary>
	private WebBrowserHost _browser;
	private System.ComponentModel.IContainer components;
	private NormeRel _editor;
	/// <summary>
	/// Current document, replaced each time a load reaches completion; the previous wrapper is
	/// released first, and the last one is released in Dispose.
	/// </summary>
	private HTML.IHTMLDocument2 _document;
	/// <summary>
	/// Markup services, container and the two pointers that receive the dirty range are created per
	/// document by CreateChangeNotifier and released by DestroyTextPointers.
	/// </summary>
	private HTML.IMarkupServices _markupServices;
	private HTML.IMarkupContainer2 _markupContainer;
	private HTML.IMarkupPointer _dirtyPointerStart;
	private HTML.IMarkupPointer _dirtyPointerEnd;
	private D2HWebBrowserModes _mode;
	/// <summary>
	/// Receiver for property-change and before-cut/copy/paste events; it is created once and
	/// reconnected to each new document.
	/// </summary>
	private HTML.EventReceiverHTMLDocument _hiddenEventReceiver;
	/// <summary>
	/// The document's own drop target, captured in GetDropTarget; each drag call is forwarded to it
	/// after listeners have run.
	/// </summary>
	private HTML.IDropTarget _doc2dropTargetInterceptor;
	/// <summary>
	/// Copy of the dragged data made in DragEnter and reused for DragOver and Drop instead of the
	/// object passed to those calls.
	/// </summary>
	private System.Windows.Forms.DataObject _clonedDataObject;
	/// <summary>
	/// Download-control bits computed by UpdateMode and returned through the download-control
	/// ambient property.
	/// </summary>
	private int _dlControl;
	/// <summary>
	/// Cookie from RegisterForDirtyRange; DestroyTextPointers only unregisters when it is non-zero.
	/// </summary>
	private uint _changeCookie;
	private int _webBrowserCookie;
	private bool _edit;
	private bool _readOnly;
	private bool _initialized;
	private bool _suppressAccessibility;
	private bool _documentIsComplete;
	private bool _documentIsInteractive;
	/// <summary>
	/// Set when LoadFromString times out on an interactive document, so completion is accepted
	/// without the complete ready state.
	/// </summary>
	private bool _forcefulCompletion;
	/// <summary>
	/// Nesting count of LockNotifyChanges; while above zero, property-change and selection-change
	/// handling is skipped. FireOnNotifyChange also raises it while its own handlers run.
	/// </summary>
	private int _notChanged;
	/// <summary>
	/// Set between BeginUndoRedoAction and EndUndoRedoAction so that individual edits do not raise
	/// OnChanged; the end call raises it once.
	/// </summary>
	private bool _inUndoRedoAction;
	private string _undoRedoDescription;
	private bool _allowDrop;
	private bool _showComments;
	private string _docType;
	private string _initialCSS;
	/// <summary>
	/// Depth of FireOnNotifyChange calls in progress; selection changes are ignored and OnChanged
	/// is deferred while it is above zero.
	/// </summary>
	private int _editOrExecCommandLevel;
	private bool _checkChangesAtSelectionChanged;
	private bool _restoreCursorAfterUndoRedo;
	/// <summary>
	/// Caret snapshot taken by BeginUndoRedoAction when RestoreCursorAfterUndoRedo is set, and
	/// consumed by EndUndoRedoAction.
	/// </summary>
	private SelectionCursorState _caretHolder;
	private bool _focusedInternaly;
	private bool _isTextOnlyBrowser;
	/// <summary>
	/// Passed to change handlers as part of the initial-edit flag. Clipboard changes not caused by
	/// this control's cut or copy set it, and so do drags that began outside this document. It is
	/// cleared after each change notification.
	/// </summary>
	private bool _isInitialEditingAct;
	private bool _needRestoreElementFormatAfterPaste;
	/// <summary>
	/// Set by ondragstart so that DragEnter can tell a drag from inside the document from one from
	/// outside.
	/// </summary>
	private bool _isDragStart;
	/// <summary>
	/// Set by the before-cut and before-copy handlers and reset by the next clipboard-change
	/// message.
	/// </summary>
	private bool _isCut;
	/// <summary>
	/// Set before a paste; it makes GetUserAct report Paste and is cleared after the next change
	/// notification.
	/// </summary>
	private bool _isPaste;
	/// <summary>
	/// Set just before a drop is forwarded to the document; cleared after the next change
	/// notification.
	/// </summary>
	private bool _isDrop;
	/// <summary>
	/// While true, the before-cut/copy/paste handlers ignore their events. It is set around command
	/// queries and around the body focus after loading.
	/// </summary>
	private bool _settingCnaExecCommand;
	/// <summary>
	/// Next window in the clipboard viewer chain, as returned by SetClipboardViewer; it is updated
	/// when the chain changes.
	/// </summary>
	private IntPtr hwndChain;
	private bool _setFocusAfterLoading;
	private bool _needToRestoreElementSelection;
	/// <summary>
	/// Guards Drop against re-entry while a drop is being handled.
	/// </summary>
	private bool _dropping;
	/// <summary>
	/// Sheet texts kept so that they can be re-applied to each newly loaded document; an empty
	/// value gives an empty sheet, not a missing one.
	/// </summary>
	private string _customSelectionCSS = string.Empty;
	private string _customHyperlinkCSS = string.Empty;
	private string _tableBordersCSS = string.Empty;
	private string _iframeBordersCSS = string.Empty;
	private string _appearanceCSS = string.Empty;
	#endregion

	#region events
	/// <summary>
	/// Raised by FireOnNotifyChange with the dirty range and edit flags, and by OnPropertyChange
	/// with the source element and property name.
	/// </summary>
	internal event NotifyChangeHandler OnNotifyChange;
	internal event HtmlEventEventHandler OnSelectionChanged;
	internal event EventHandler OnShowContextMenu;
	/// <summary>
	/// Both change events are raised by OnDocumentChanged, the internal one first.
	/// </summary>
	internal event C1.Win.NormeRel.ChangedEventHandler OnChangedInt;
	internal event C1.Win.NormeRel.ChangedEventHandler OnChanged;
	internal event EventHandler OnDocumentLoaded;
	internal event HtmlEventEventHandler OnFocusOut;
	internal event HtmlEventEventHandler OnFocusIn;
	/// <summary>
	/// Lets a handler take over a drop; when the handler reports it handled, the document's own
	/// drop is skipped.
	/// </summary>
	internal event BeforeDropHandler OnBeforeDrop;
	internal event EventHandler OnDocumentContentReloaded;
	internal event NotifyChangeHandler OnNotifyExternalChange;
	internal event EventHandler OnClipboardChanged;
	/// <summary>
	/// Carries each document event that has no dedicated event, tagged with its type.
	/// </summary>
	internal event HtmlEventEventHandler OnGenericHTMLEvent;
	internal event DragEventHandler OnDragEvent;
	#endregion

	/// <summary>
	/// Defaults: drops allowed, an empty doc type, change checks on selection change, format
	/// restore after paste, and focusing the body after each load.
	/// </summary>
	internal C1WebBrowserBase() {
		InitializeComponent();
		_allowDrop = true;
		_docType = "";
		_checkChangesAtSelectionChanged = true;
		_needRestoreElementFormatAfterPaste = true;
		_setFocusAfterLoading = true;
	}

	#region public properties
	/// <summary>
	/// Gets or sets a value that determines whether the browser actially
	/// creates an HTML document.
	/// </summary>
	[Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public bool Edit {
		// Read by the browser through the user-mode ambient property, which reports the inverse of
		// this value.
		get { return _edit; }
		set { _edit = value; }
	}
	/// <summary>
	/// Gets or sets a value that determines whether the browser control and its
	/// subcontrols and/or child windows can be modified.
	/// </summary>
	[Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public bool ReadOnly {
		get {
			return _readOnly;
		}
		set {
			_readOnly = value;
			// Applied to the live body at once. Before a document exists, the call returns early,
			// and OnDocumentReadyStateChanged applies the flag after loading.
			if (!DesignMode) UpdateContentEditableAndEditableAtTableElem();
		}
	}
	/// <summary>
	/// Gets or sets a value that determines whether accessibility
	/// options are suppressed.
	/// </summary>
	[Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public bool SuppressAccessibility {
		get {
			return _suppressAccessibility;
		}
		set {
			// Consulted by GetOptionKeyPath when the browser asks for its option key.
			_suppressAccessibility = value;
		}
	}
	/// <summary>
	/// Gets or sets the html download modes for the browser.
	/// </summary>
	[Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public D2HWebBrowserModes Mode {
		get {
			return _mode;
		}
		set {
			_mode = value;
			// UpdateMode recomputes the download-control bits that the ambient handler returns.
			UpdateMode();
		}
	}
	/// <summary>
	/// Gets or sets a value that determines whether drop is allowed.
	/// </summary>
	[Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public override bool AllowDrop {
		get {
			return _allowDrop;
		}
		set {
			// Checked by DragEnter; when false, every drag is refused with a zero effect.
			_allowDrop = value;
		}
	}
	/// <summary>
	/// Gets or sets a value that determines whether comments are shown in UI.
	/// </summary>
	[Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public bool ShowComments {
		get {
			return _showComments;
		}
		set {
			// Chooses which comment style sheet is injected after each load; the setter does not
			// change a document that is already loaded.
			_showComments = value;
		}
	}
	/// <summary>
	/// Gets or sets the current document type.
	/// </summary>
	[Browsable(true), System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	public string DocType {
		get {
			return _docType;
		}
		set {
			// Passed to PathResolver.FromXHTML by LoadFromString.
			_docType = value;
		}
	}
	/// <summary>
	/// Loads the contents from the given Html string.
	/// </summary>
	/// <param name="html">Html content to load.</param>
	/// <param name="uri">SidePath.</param>
	/// <returns>True if load succeeds, otherwise false.</returns>
	public bool LoadFromString(string html, Uri uri) {
		// Sets up the site on first use, and again when the current document object cannot be
		// loaded through a moniker.
		if (!_initialized ||
			!(_browser.GetDocumentObject() is HTML.IPersistMoniker)) StartDocument();
		html = PathResolver.FromXHTML(html, _docType);
		// Prefixes the markup with the character that Encoding.Unicode decodes from these two
		// bytes before handing it to the document source.
		html = System.Text.Encoding.Unicode.GetString(new byte[] { 0xFF, 0xFE }) + html;
		HTML.IPersistMoniker persistMoniker = _browser.GetDocumentObject() as HTML.IPersistMoniker;
		if (persistMoniker == null) return false;
		System.Runtime.InteropServices.ComTypes.IBindCtx bindCtx = null;
		// Load needs a bind context; if none is produced, the method returns false before any load
		// state is reset.
		HTML.NativeMethods.CreateBindCtx(0, out bindCtx);
		if (bindCtx == null) return false;
		HTML.HtmlDocumentSource urlMk = new HTML.HtmlDocumentSource();
		string strUrl = null;
		if (uri == null) strUrl = ShellFileHelper.NormalizeUriPath(Application.ExecutablePath);
		else {
			strUrl = uri.ToString();
			if (strUrl[strUrl.Length - 1] != '/') strUrl = strUrl + "/";
		}
		urlMk.InitWithContent(html, strUrl);
		// Clears the completion flags, detaches the event receiver and drops the old document's
		// dirty-range objects before loading; completion handling rebuilds them for the new
		// document.
		ResetLoadState();
		DisconnectDocumentEvents();
		DestroyTextPointers();
		persistMoniker.Load(1, urlMk, bindCtx, 0);
		try {
			int ticks = Environment.TickCount;
			// Pumps messages until OnDocumentReadyStateChanged marks completion. After 500 ms the
			// wait cursor shows. Once the document is interactive and more than 3000 ms have
			// passed, completion is forced; a page stuck at interactive at 3100 ms is treated as
			// loaded on that pass.
			while (!_documentIsComplete) {
				System.Threading.Thread.Sleep(1);
				Application.DoEvents();
				int time = Environment.TickCount - ticks;
				if (time > TimeoutToUseWaitCursor)
					_browser.UseWaitCursor = true;
				if (_documentIsInteractive && time > TimeoutToForcefulCompletion) {
					_forcefulCompletion = true;
					OnDocumentReadyStateChanged();
				}
			}
		} finally {
			// Restores the normal cursor even when message pumping throws.
			_browser.UseWaitCursor = false;
		}
		// The moniker wrapper is released only after the load has completed.
		ComHelper.ReleaseComObject(persistMoniker);
		return true;
	}
	/// <summary>
	/// Navigates to the given url.
	/// </summary>
	/// <param name="url">Url to navigate.</param>
	public void Navigate(string url) {
		// Navigation also needs the site that StartDocument sets up.
		if (!_initialized) StartDocument();
		_browser.Navigate(url);
	}

	/// <summary>
	/// Transfers focus to the browser control.
	/// </summary>
	/// <returns>True if the input focus request was successful, or false if the input focus request failed.</returns>
	public new bool Focus() {
		// The result reflects only the UserControl's own focus. The hosted browser and the body
		// element are focused afterwards, and a failing body focus is ignored.
		bool result = base.Focus();
		_browser.Focus();
		if (Document != null) {
			IHTMLElement body = Document.body;
			if (body != null) {
				HTML.IHTMLElement2 body2 = body as HTML.IHTMLElement2;
				if (body2 != null) try {
					body2.focus();
				} catch { }
				ComHelper.ReleaseComObject(body);
			}
		}
		return result;
	}

	/// <summary>
	/// Gets a value indicating whether the control has input focus.
	/// </summary>
	/// <returns>true if the control has focus; otherwise, false.</returns>
	public override bool Focused {
		get {
			// Follows the document's focusin and focusout events rather than window focus.
			return _focusedInternaly;
		}
	}

	/// <summary>
	/// Gets the DOM document of the browser control. IHTMLDocument2.
	/// </summary>
	public IHTMLDocument2 Document {
		get {
			// Null until StartDocument has succeeded and the current load has completed, even when
			// _document already holds an object.
			if (!_initialized || !_documentIsComplete) return null;
			return _document;
		}
	}
	#endregion

	/// <summary>
	/// Locks nest: only the first lock unregisters the dirty-range sink, and only the matching last
	/// unlock registers it again. For example, two locks and then one unlock leave the count at 1
	/// and the sink still unregistered; the second unlock re-registers it with a fresh cookie.
	/// Calls must be paired.
	/// </summary>
	public void LockNotifyChanges() {
		_notChanged++;
		if (_notChanged == 1 && _markupContainer != null)
			_markupContainer.UnRegisterForDirtyRange(_changeCookie);
	}
	public void UnlockNotifyChanges() {
		_notChanged--;
		if (_notChanged == 0 && _markupContainer != null)
			_markupContainer.RegisterForDirtyRange(this, out _changeCookie);
	}
	/// <summary>
	/// Opens a grouped undo or redo. Edits inside the group do not raise OnChanged, and change
	/// notifications carry the description. When caret restoring is on, the caret is captured here
	/// as a character offset.
	/// </summary>
	public void BeginUndoRedoAction(string sourceActionChangeDescription) {
		_inUndoRedoAction = true;
		_undoRedoDescription = sourceActionChangeDescription;
		if (RestoreCursorAfterUndoRedo) {
			_caretHolder = new SelectionCursorState(Document);
			_caretHolder.CaptureSelection();
		}
	}
	/// <summary>
	/// Restores and releases the captured caret if one exists, then raises OnChanged once. Its flag
	/// is true when a non-null description was passed to BeginUndoRedoAction.
	/// </summary>
	public void EndUndoRedoAction() {
		_inUndoRedoAction = false;
		bool hasUndoRedoDescription = _undoRedoDescription != null;
		_undoRedoDescription = null;
		if (RestoreCursorAfterUndoRedo && _caretHolder != null) {
			_caretHolder.RestoreSelection();
			_caretHolder.Dispose();
			_caretHolder = null;
		}
		OnDocumentChanged(hasUndoRedoDescription);
	}
	public bool RestoreCursorAfterUndoRedo {
		get {
			return _restoreCursorAfterUndoRedo;
		}
		set {
			_restoreCursorAfterUndoRedo = value;
		}
	}
	public string CSS {
		get {
			return _initialCSS;
		}
		// A null or empty value removes the runtime sheet, an unchanged value does nothing, and
		// any other value replaces the sheet text. When the value changes, the bookmark and
		// hyperlink sheet derived from all sheets is rebuilt.
		set {
			if (string.IsNullOrEmpty(value)) {
				_initialCSS = "";
				RemoveStyleSheet(XhtmlConstants.MarkupNames.RuntimeStyleName);
				RefreshSelectionCss();
			} else if (_initialCSS != value) {
				_initialCSS = value;
				SetStyleSheet(XhtmlConstants.MarkupNames.RuntimeStyleName, _initialCSS);
				RefreshSelectionCss();
			}
		}
	}
	internal NormeRel Editor {
		get { return _editor; }
		set { _editor = value; }
	}
	#region internal properties
	internal string CustomSelectionCSS
    {
        get
        {
			return _customSelectionCSS;
        }
        set
        {
            // Null is stored as empty. When first created, the sheet is appended at the end of the
            // head.
            _customSelectionCSS= value??string.Empty;
            SetStyleSheet(XhtmlConstants.MarkupNames.CustomSelectionStyle,_customSelectionCSS);
        }
    }
    internal string CustomHyperlinkCSS
    {
        get
        {
			return _customHyperlinkCSS;
        }
        set
        {
            _customHyperlinkCSS = value ?? string.Empty;
            SetStyleSheet(XhtmlConstants.MarkupNames.CustomHyperlinkStyle, _customHyperlinkCSS);
        }
    }
    internal string TableBordersCSS
    {
        get
        {
			return _tableBordersCSS;
        }
        set
        {
            _tableBordersCSS= value??string.Empty;
			// When first created, this sheet is inserted ahead of existing head content, unlike
			// the custom selection and hyperlink sheets, which are appended.
			SetStyleSheetCore(XhtmlConstants.MarkupNames.TableBordersStyle,_tableBordersCSS,false);
        }
    }
    internal string IframeBordersCSS
    {
        get
        {
			return _iframeBordersCSS;
        }
        set
        {
            _iframeBordersCSS = value ?? string.Empty;
			// Null is stored as empty and the sheet is placed ahead of existing head content when
			// created.
			SetStyleSheetCore(XhtmlConstants.MarkupNames.IframeBordersStyle,_iframeBordersCSS,false);
        }
    }
    internal string AppearanceCSS
    {
        get
        {
            return _appearanceCSS;
        }
        set
        {
            _appearanceCSS = value ?? string.Empty;
            // Null is stored as empty; this sheet, too, is placed ahead of existing head content
            // when created.
            SetStyleSheetCore(XhtmlConstants.MarkupNames.FontStyleName, _appearanceCSS, false);
        }
    }

    /// <summary>
    /// Called before each load so that LoadFromString waits for a fresh completion.
    /// </summary>
    internal void ResetLoadState() {
        _documentIsComplete = false;
        _documentIsInteractive = false;
        _forcefulCompletion = false;
    }
	/// <summary>
	/// Linear search by id; returns null when no sheet matches.
	/// </summary>
	private IHTMLStyleSheet GetIHTMLStyleSheet(IHTMLStyleSheetsCollection IStyleSheets, string id) {
		foreach (IHTMLStyleSheet styleSheet in IStyleSheets) {
			if (styleSheet.id == id) return styleSheet;
		}
		return null;
	}
	/// <summary>
	/// Compares the id attribute's value as text among direct children only; returns null when none
	/// matches.
	/// </summary>
	private HTML.IHTMLDOMNode GetChildNodeById(HTML.IHTMLDOMNode parent, string id) {
		foreach (HTML.IHTMLDOMNode node in parent.childNodes) {
			HTML.IHTMLDOMAttribute padr2 = node.attributes != null ? node.attributes.item("id") as HTML.IHTMLDOMAttribute : null;
			if (padr2 != null && padr2.nodeValue != null && padr2.nodeValue.ToString() == id)
				return node;
		}
		return null;
	}
	/// <summary>
	/// Scans the root element's children for a head tag, ignoring case; returns null when there is
	/// no document or no head.
	/// </summary>
	private HTML.IHTMLDOMNode GetDocumentHeadNode() {
		if (_browser.GetDocumentObject() == null)
			return null;
		foreach (HTML.IHTMLElement element in (_browser.GetDocumentObject() as HTML.IHTMLDocument3).documentElement.children as HTML.IHTMLElementCollection) {
			if (string.Compare(element.tagName, "head", true) == 0)
				return element as HTML.IHTMLDOMNode;
		}
		return null;
	}
	internal void RemoveStyleSheet(string id) {
		if (_browser.GetDocumentObject() == null)
			return;
		// Runs under a notification lock so that the removal is not reported as a user edit.
		LockNotifyChanges();
		try {
			HTML.IHTMLDOMNode head = GetDocumentHeadNode();
			HTML.IHTMLDOMNode style = GetChildNodeById(head, id);
			if (head != null && style != null) {
				head.removeChild(style);
				style = null;
			}
		} finally {
			UnlockNotifyChanges();
		}
	}
	internal void SetStyleSheet(string id, string csstext) {
		SetStyleSheetCore(id, csstext, true);
	}
	/// <summary>
	/// Reuses a sheet with the same id, otherwise creates a style element in the head. A new
	/// element is first appended; when append is false, it is then moved before the head's original
	/// first child, so later sheets with equally specific rules override it. The lock is taken only
	/// when none is held. When there is no head and no existing sheet, nothing is written.
	/// </summary>
	internal void SetStyleSheetCore(string id, string csstext, bool append) {
		if (_browser.GetDocumentObject() == null)
			return;
		bool alreadyLocked = _notChanged > 0;
		if (!alreadyLocked) LockNotifyChanges();
		try {
			HTML.IHTMLDocument2 document = _browser.GetDocumentObject() as HTML.IHTMLDocument2;
			IHTMLStyleSheetsCollection IStyleSheets = document.styleSheets as IHTMLStyleSheetsCollection;
			IHTMLStyleSheet style = GetIHTMLStyleSheet(IStyleSheets, id);
			IHTMLDOMNode head = GetDocumentHeadNode();
			if (head != null && style == null) {
				IHTMLElement new_element = document.createElement("style");
				new_element.setAttribute("id", id, 0);
				new_element.setAttribute("type", "text/css", 0);
        HTML.IHTMLDOMNode element = new_element as HTML.IHTMLDOMNode;
				HTML.IHTMLDOMNode firstNode = head.firstChild;
				head.appendChild(element);
				// The sheet object is taken from the collection right after the append, before any
				// move.
				style = ComHelper.Last(IStyleSheets);
				if (!append && firstNode != null)  head.insertBefore(element, firstNode);
			}
			if (style != null)
				style.cssText = csstext ?? string.Empty;
		} finally {
			if (!alreadyLocked) UnlockNotifyChanges();
		}
	}
	/// <summary>
	/// In read-only mode, contenteditable and the marker attribute on the body are both set to
	/// false. When leaving read-only mode, both are removed only if the marker is present, so a
	/// body this method never marked keeps its own contenteditable. The work runs under a
	/// notification lock.
	/// </summary>
	private void UpdateContentEditableAndEditableAtTableElem() {
		if (_browser.GetDocumentObject() == null)
			return;
		LockNotifyChanges();
		try {
			IHTMLElement body = (_browser.GetDocumentObject() as HTML.IHTMLDocument2).body;
      if (body != null) {
        if (_readOnly) {
          ComHelper.SetAttribute(body, "contenteditable", "false");
          ComHelper.SetAttribute(body, EditorConstants.ContentEditableNames.ContentEditableClass, "false");
        } else if (ComHelper.HasAttribute(body, EditorConstants.ContentEditableNames.ContentEditableClass)) {
          ComHelper.RemoveAttribute(body, "contenteditable");
          ComHelper.RemoveAttribute(body, EditorConstants.ContentEditableNames.ContentEditableClass);
        }
        ComHelper.ReleaseComObject(body);
      }
		} finally {
			UnlockNotifyChanges();
		}
	}
	#endregion
	#region internal
	/// <summary>
	/// When true, a selection change that finds a pending dirty range is reported as a change.
	/// </summary>
	internal bool CheckChangesAtSelectionChanged {
		get {
			return _checkChangesAtSelectionChanged;
		}
		set {
			_checkChangesAtSelectionChanged = value;
		}
	}

	internal bool IsTextOnlyBrowser {
		get {
			return _isTextOnlyBrowser;
		}
		set {
			_isTextOnlyBrowser = value;
		}
	}

	/// <summary>
	/// The receiver and its four handlers are created once. Later calls only disconnect it from the
	/// previous document and connect it to the current _document.
	/// </summary>
	internal void ConnectDocumentEvents() {
		if (_hiddenEventReceiver == null) {
			_hiddenEventReceiver = new HTML.EventReceiverHTMLDocument();
			_hiddenEventReceiver.OnPropertyChange += new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnPropertyChange);
			_hiddenEventReceiver.OnBeforeCut += new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnBeforeCut);
			_hiddenEventReceiver.OnBeforeCopy += new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnBeforeCopy);
			_hiddenEventReceiver.OnBeforePaste += new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnBeforePaste);
		} else _hiddenEventReceiver.Disconnect();
		_hiddenEventReceiver.Connect(_document);
	}
	internal void DisconnectDocumentEvents() {
		if (_hiddenEventReceiver != null) _hiddenEventReceiver.Disconnect();
	}
	internal void RegisterElement(IHTMLElement element) {
		RegisterElementTree(element, false);
	}
	/// <summary>
	/// With recursive set, each descendant listed by element.all is hooked as well, and each child
	/// wrapper is released after it is added.
	/// </summary>
	internal void RegisterElementTree(IHTMLElement element, bool recursive) {
		_hiddenEventReceiver.Add(element);
		if (recursive) {
			foreach (HTML.IHTMLElement childElement in element.all as HTML.IHTMLElementCollection) {
				_hiddenEventReceiver.Add(childElement);
				ComHelper.ReleaseComObject(childElement);
			}
		}
	}
	internal void UnregisterElement(IHTMLElement element) {
		UnregisterElementTree(element, false);
	}
	/// <summary>
	/// Mirrors RegisterElementTree, disconnecting the element and, when recursive, each of its
	/// descendants.
	/// </summary>
	internal void UnregisterElementTree(IHTMLElement element, bool recursive) {
		_hiddenEventReceiver.DisconnectElement(element);
		if (recursive) {
			foreach (HTML.IHTMLElement childElement in element.all as HTML.IHTMLElementCollection) {
				_hiddenEventReceiver.DisconnectElement(childElement);
				ComHelper.ReleaseComObject(childElement);
			}
		}
	}
	/// <summary>
	/// The flag makes the before-cut/copy/paste handlers ignore events raised during the query. Any
	/// exception counts as disabled, and so does a missing document.
	/// </summary>
	internal bool QueryCommandEnabled(string command) {
		if (_document != null) {
			_settingCnaExecCommand = true;
			try { return _document.queryCommandEnabled(command); } catch { return false; } finally { _settingCnaExecCommand = false; }
		}
		return false;
	}
	internal void RaiseDocumentContentReloaded() {
		if (OnDocumentContentReloaded != null) 
			OnDocumentContentReloaded(this, EventArgs.Empty);
	}
	internal void RaiseNotifyExternalChange(IMarkupPointer pointerStart, IMarkupPointer pointerEnd) {
		if (OnNotifyExternalChange != null) 
			OnNotifyExternalChange(
				this,
				new MarkupEditArgs(pointerStart, pointerEnd));
	}
	internal object GetOcxObject() {
		return _browser.GetOcx();
	}
	internal bool SetFocusAfterLoading{ 
		get {
			return _setFocusAfterLoading;
		}
		set{
			_setFocusAfterLoading = value;
		}
	}

	internal bool NeedToRestoreElementSelection {
		get {
			return _needToRestoreElementSelection;
		}
		set {
			_needToRestoreElementSelection = value;
		}
	}

	/// <summary>
	/// PasteAsText and Paste write a document property instead of calling execCommand, after
	/// marking the next change as a paste. PasteAsText doubles each CRLF first, so "a\r\nb" becomes
	/// "a\r\n\r\nb"; a null clipboard text makes it do nothing. Cut and Copy set the cut flag
	/// before execCommand. Any other command goes straight to execCommand. Nothing runs without a
	/// document.
	/// </summary>
	internal void ExecuteCommand(string cmdGuid)
	{
		if(_document!=null)
		{
			if(cmdGuid=="PasteAsText")
			{
				string clipboardText = Clipboard.GetText();
				if(clipboardText!=null)
				{
					clipboardText = clipboardText.Replace("\r\n", "\r\n\r\n");
					this.OnBeforePaste(null);
					ComHelper.SetProperty(_document, HTML.ResourceId.V26, clipboardText);
					return;
				}
			}
			else if(cmdGuid=="Paste")
			{
				this.OnBeforePaste(null);
				ComHelper.SetProperty(_document, HTML.ResourceId.V26, null);
				return;
			}
			else
			{
				if(cmdGuid=="Cut") this.OnBeforeCut(null);
				else if(cmdGuid=="Copy") this.OnBeforeCopy(null);
				_document.execCommand(cmdGuid, false, null);
			}
		}
	}

	/// <summary>
	/// Rebuilds the sheet that copies anchor rules onto the prefixed bookmark and hyperlink tags;
	/// it is called after load and after each CSS change.
	/// </summary>
	internal void RefreshSelectionCss()
	{
		if(_browser.GetDocumentObject()==null)return;
		string css = GetLinksCSS();
		SetStyleSheet(XhtmlConstants.MarkupNames.CustomBookmarkTagsStyle, css);
	}
	/// <summary>
	/// Walks every rule of every sheet except the three generated ones. It splits each rule's
	/// lowercased selector list on commas and keeps only rules with at least one anchor selector,
	/// emitting the converted selectors followed by the rule's CSS text. For "A.ext, p { color:red
	/// }", only a.ext survives; it yields bookmark and hyperlink tag selectors ending in .ext, with
	/// the same declarations.
	/// </summary>
	private string GetLinksCSS() {
		StringBuilder sb = new StringBuilder();
		IHTMLStyleSheetsCollection IStyleSheets = _document.styleSheets as IHTMLStyleSheetsCollection;
		for (int s = 0; s < IStyleSheets.length; s++) {
			IHTMLStyleSheet IStyleSheet = ComHelper.GetItem(IStyleSheets, s);
			if (IStyleSheet != null && string.Compare(IStyleSheet.id, XhtmlConstants.MarkupNames.CustomBookmarkTagsStyle, true) != 0 
				&& string.Compare(IStyleSheet.id, XhtmlConstants.MarkupNames.CustomSelectionStyle, true) != 0 
				&& string.Compare(IStyleSheet.id, XhtmlConstants.MarkupNames.CustomHyperlinkStyle, true) != 0) {
				IHTMLStyleSheetRulesCollection IStyleSheetRules = IStyleSheet.rules;
				for (int r = 0; r < IStyleSheetRules.length; r++) {
					object o = IStyleSheetRules.item(r);
					IHTMLStyleSheetRule IStyleSheetRule = o as IHTMLStyleSheetRule;
					string[] selectors = (IStyleSheetRule.selectorText??string.Empty).ToLowerInvariant().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					StringBuilder ssb = new StringBuilder();
					foreach (string selector in selectors)
						ConvertSelector(selector.Trim(), ssb);
					if (ssb.Length > 0 && IStyleSheetRule.style != null)
						sb.Append(ssb).Append("{ ").Append(IStyleSheetRule.style.cssText).Append(" } ");
					ComHelper.ReleaseComObject(IStyleSheetRule);
				}
				ComHelper.ReleaseComObject(IStyleSheetRules);
				ComHelper.ReleaseComObject(IStyleSheet);
			}
		}
		ComHelper.ReleaseComObject(IStyleSheets);
		return sb.ToString();
	}
	/// <summary>
	/// Accepts only a, a.class and a#id; selectors such as abbr or a:hover add nothing. The leading
	/// a is dropped and the remainder is appended to both the bookmark and the hyperlink tag names
	/// after the namespace prefix. The prefix's colon is escaped with a backslash so that CSS reads
	/// it as part of the tag name.
	/// </summary>
	private void ConvertSelector(string selector, StringBuilder sb)
	{
		if (string.Equals(selector, "a") || selector.StartsWith("a.") || selector.StartsWith("a#")) selector = selector.Remove(0, 1);
		else return;
		if (sb.Length > 0) sb.Append(", ");
		sb.Append(XhtmlConstants.XmlNamespaces.C1Prefix + "\\:");
		sb.Append(XhtmlConstants.CustomTagNames.BookmarkTag + (selector.Length > 0 ? selector : ""));
		sb.Append(", ");
		sb.Append(XhtmlConstants.XmlNamespaces.C1Prefix + "\\:");
		sb.Append(XhtmlConstants.CustomTagNames.HyperlinkTag + (selector.Length > 0 ? selector : ""));
	}
	#endregion
	#region protected
	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);
		// Joins the clipboard viewer chain so that this control receives clipboard-change
		// messages; the returned handle is the next viewer, and those messages must be passed on
		// to it.
		hwndChain = HTML.NativeMethods.SetClipboardViewer(this.Handle);		
	}
	protected override void OnHandleDestroyed(EventArgs e)
	{
		// Leaves the chain before the handle is destroyed, so that the chain links past this
		// window.
		HTML.NativeMethods.ChangeClipboardChain(this.Handle, hwndChain);
		base.OnHandleDestroyed(e);
	}
	protected override void WndProc(ref Message m)
	{
		switch (m.Msg)
		{
			// A clipboard change after this control's own cut or copy clears the initial-edit and
			// format-restore flags and raises OnClipboardChanged. Any other change sets both flags
			// and raises nothing. The cut flag is reset either way, and the message is passed to
			// the next viewer.
			case Win32.WM_DRAWCLIPBOARD:
				_isInitialEditingAct = _needRestoreElementFormatAfterPaste = !_isCut;
				_isCut = false;
				if (!_isInitialEditingAct)
				{
					if (OnClipboardChanged != null) this.OnClipboardChanged(this, EventArgs.Empty);
				}
				HTML.NativeMethods.SendMessage(hwndChain, m.Msg, m.WParam, m.LParam);
				break;
			// When the viewer after this one leaves, its successor becomes the next viewer;
			// otherwise the notice is passed along the chain.
			case Win32.WM_CHANGECBCHAIN:
				if (m.WParam == hwndChain) hwndChain = m.LParam; 
				else HTML.NativeMethods.SendMessage(hwndChain, m.Msg, m.WParam, m.LParam);
				break;

			default:
				base.WndProc(ref m);
				break;
		}
	}
	/// <summary>
	/// Unhooks the receiver's handlers before disposing it. It then drops the dirty-range objects
	/// and the event connection, and releases the drop target and the document, ignoring release
	/// failures.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing) {
			if (_hiddenEventReceiver != null) {
				_hiddenEventReceiver.OnPropertyChange -= new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnPropertyChange);
				_hiddenEventReceiver.OnBeforeCut -= new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnBeforeCut);
				_hiddenEventReceiver.OnBeforeCopy -= new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnBeforeCopy);
				_hiddenEventReceiver.OnBeforePaste -= new HTML.EventReceiverHTMLDocument.OnDocumentEventHandler(OnBeforePaste);
				((IDisposable)_hiddenEventReceiver).Dispose();
			}
			DestroyTextPointers();
			ReleaseChangeNotifier();
			try {
				if (_doc2dropTargetInterceptor != null) ComHelper.ReleaseComObject(_doc2dropTargetInterceptor);
				if (_document != null) ComHelper.ReleaseComObject(_document);
			} catch { }
			_hiddenEventReceiver = null;
			_document = null;
			_editor = null;
		}
		if (disposing && (components != null)) components.Dispose();
		base.Dispose(disposing);
	}
	#endregion
	#region private
	/// <summary>
	/// Makes this object the browser's client site, loads a blank page and pumps messages until it
	/// completes, then connects the document event sink. Any exception is swallowed and leaves
	/// _initialized false, so the next LoadFromString or Navigate tries again.
	/// </summary>
	private void StartDocument() {
      try {
        (_browser.GetOcx() as HTML.IOleObject).SetClientSite(this);
        _browser.Navigate("about:blank");
        while (_browser.GetReadyState() != tagREADYSTATE.READYSTATE_COMPLETE) {
          System.Threading.Thread.Sleep(1);
          Application.DoEvents();
        }
        SubscribeToBrowserEvents();
        _initialized = true;
      } catch { }
	}
	/// <summary>
	/// Called from the readystatechange event and from the forced path in LoadFromString; it is
	/// ignored before setup and after completion. The interactive flag it records lets
	/// LoadFromString start its forced-completion timeout.
	/// </summary>
	private void OnDocumentReadyStateChanged() {
		if (!_initialized) return;
		if (_documentIsComplete) return;
		_documentIsInteractive = _browser.GetReadyState() == tagREADYSTATE.READYSTATE_INTERACTIVE;
		// Both the browser's and the document's ready states must report complete; a forced
		// completion skips both checks.
		if (_forcefulCompletion || _browser.GetReadyState() == tagREADYSTATE.READYSTATE_COMPLETE) {
			if (_document != null) ComHelper.ReleaseComObject(_document);
			_document = _browser.GetDocumentObject() as HTML.IHTMLDocument2;
      if (_forcefulCompletion || _document.readyState == "complete") {
        // Completion is set first because the Document property, used below, returns null until it
        // is set.
        _documentIsComplete = true;
        SubscribeToHTMLEvents();
        // Re-applies each stored sheet to the new document. The last three are placed ahead of
        // existing head content when they are created.
        SetStyleSheet(XhtmlConstants.MarkupNames.RuntimeStyleName, _initialCSS);
        SetStyleSheet(XhtmlConstants.MarkupNames.CustomSelectionStyle, _customSelectionCSS);
        SetStyleSheet(XhtmlConstants.MarkupNames.CustomHyperlinkStyle, _customHyperlinkCSS);
        SetStyleSheetCore(XhtmlConstants.MarkupNames.TableBordersStyle, _tableBordersCSS, false);
        SetStyleSheetCore(XhtmlConstants.MarkupNames.IframeBordersStyle, _iframeBordersCSS, false);
        SetStyleSheetCore(XhtmlConstants.MarkupNames.FontStyleName, _appearanceCSS, false);
        // With comments shown, the active comment sheet is used and the selected-comment sheet is
        // created empty; otherwise the plain comment sheet is used.
        if (ShowComments) {
          SetStyleSheet(XhtmlConstants.MarkupNames.CommentStyle, _editor.CommentSupport.ActiveStyleSheet());
          SetStyleSheet(XhtmlConstants.MarkupNames.SelectedCommentStyle, "");
        } else SetStyleSheet(XhtmlConstants.MarkupNames.CommentStyle, _editor.CommentSupport.StyleSheet());
        RefreshSelectionCss();
        UpdateContentEditableAndEditableAtTableElem();
        // Puts the caret at the start and focuses the body while the before-cut/copy/paste
        // handlers are muted. If the form held focus before and has lost it now, the form is
        // brought to the front.
        if (_setFocusAfterLoading) {
          Form form = FindForm();
          bool ff = form != null && form.ContainsFocus;
          ComHelper.SetSelectionRange(Document, 0, 0);
          try {
            _settingCnaExecCommand = true;
            (Document.body as HTML.IHTMLElement2).focus();
          } finally {
            _settingCnaExecCommand = false;
          }
          if (ff && !form.ContainsFocus) form.BringToFront();
        }
        if (OnDocumentLoaded != null) OnDocumentLoaded(this, EventArgs.Empty);
      }
		}
	}
	public void ExecClick() {
		OnClick(EventArgs.Empty);
	}
	/// <summary>
	/// Registers for dirty ranges and document events, and raises an initial selection change with
	/// no event object. It also sets two document properties, the first of which is true unless
	/// this is a text-only browser.
	/// </summary>
	private void SubscribeToHTMLEvents() {
		CreateChangeNotifier();
		ConnectDocumentEvents();
		if (OnSelectionChanged != null) OnSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
		ComHelper.SetProperty(_document, HTML.ResourceId.V2400, !IsTextOnlyBrowser, false);
		ComHelper.SetProperty(_document, HTML.ResourceId.V2398, false);
	}
    
	/// <summary>
	/// Connects this object as a sink to the document's connection point for this interface id and
	/// stores the cookie.
	/// </summary>
	private void SubscribeToBrowserEvents()	{
		System.Guid guid = new System.Guid("3050f613-98b5-11cf-bb82-00aa00bdce0b");
		System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP;
		(_browser.GetDocumentObject() as System.Runtime.InteropServices.ComTypes.IConnectionPointContainer).
			FindConnectionPoint(ref guid, out pCP);
		pCP.Advise(this, out _webBrowserCookie);
	}
	#region notificattions
	/// <summary>
	/// Both pointers are created once per document and filled by GetAndClearDirtyRange before each
	/// notification.
	/// </summary>
	private void CreateChangeNotifier() {
		_markupServices = _document as HTML.IMarkupServices;
		_markupServices.CreateMarkupPointer(out _dirtyPointerStart);
		_markupServices.CreateMarkupPointer(out _dirtyPointerEnd);
		_markupContainer = ComHelper.QueryInterface(_document, typeof(HTML.IMarkupContainer2).GUID) as HTML.IMarkupContainer2;
		_markupContainer.RegisterForDirtyRange(this, out _changeCookie);
	}
	#endregion
	private void OnPropertyChange(HTML.IHTMLEventObj evt) {
		// Ignored before completion or while locked. It raises OnNotifyChange with the element and
		// the property name, then OnChanged unless an undo or redo is in progress.
		if (!_documentIsComplete || _notChanged > 0) return;
		if (OnNotifyChange != null) {
			HTML.IHTMLEventObj2 _evt2 = evt as HTML.IHTMLEventObj2;
			OnNotifyChange(this, new MarkupEditArgs(evt.SrcElement, _evt2.propertyName));
		}
		if (!_inUndoRedoAction) OnDocumentChanged(false);
	}
	private void OnBeforeCut(HTML.IHTMLEventObj evt)
	{
		// Ignored while a command query or the load-time focus runs; otherwise the next clipboard
		// change is marked as caused by this control.
		if(_settingCnaExecCommand) return;
		_isCut = true;
	}
	private void OnBeforeCopy(HTML.IHTMLEventObj evt)
	{
		if(_settingCnaExecCommand) return;
		// Copy sets the same flag as cut.
		_isCut = true;
	}
	private void OnBeforePaste(HTML.IHTMLEventObj evt)
	{
		// Marks the next change as a paste until FireOnNotifyChange clears the flag.
		if(_settingCnaExecCommand) return;
		_isPaste = true;
	}
	/// <summary>
	/// The markup services object is the same runtime wrapper as _document, so it is only dropped,
	/// not released. Unregistration failures are ignored.
	/// </summary>
	private void DestroyTextPointers() {
		if (_dirtyPointerStart != null) {
			ComHelper.ReleaseComObject(_dirtyPointerStart);
			_dirtyPointerStart = null;
		}
		if (_dirtyPointerEnd != null) {
			ComHelper.ReleaseComObject(_dirtyPointerEnd);
			_dirtyPointerEnd = null;
		}
		if (_markupContainer != null) {
			if (_changeCookie != 0) try {
#pragma warning disable vssdk020
					_markupContainer.UnRegisterForDirtyRange(_changeCookie);
#pragma warning restore vssdk020
					_changeCookie = 0;
				} catch { }
			ComHelper.ReleaseComObject(_markupContainer);
			_markupContainer = null;
		}
		if (_markupServices != null) {
			_markupServices = null;
		}
	}
	private void ReleaseChangeNotifier() {
		try {
			// The cookie is cleared even when the call throws, so it is not tried twice.
			if (_document != null && _webBrowserCookie!=0) {
				(_document as IOleObject).Unadvise((uint)_webBrowserCookie);
				_webBrowserCookie = 0;
			}
		} catch {
			_webBrowserCookie = 0;
		}
	}
	/// <summary>
	/// Default gives 0; ShowImages gives 0x10|0x1000 = 0x1010; ShowAllMedia gives 0x70;
	/// DownloadOnly gives 0x1F80. Any other value keeps the previous bits.
	/// </summary>
	private void UpdateMode()
	{
		switch(_mode)
		{
			case D2HWebBrowserModes.Default:
				_dlControl=0;
				break;
			case D2HWebBrowserModes.DownloadOnly:
				_dlControl=DownloadControlFlag.DLCTL_NO_SCRIPTS | 
					DownloadControlFlag.DLCTL_NO_JAVA | 
					DownloadControlFlag.DLCTL_NO_RUNACTIVEXCTLS | 
					DownloadControlFlag.DLCTL_NO_DLACTIVEXCTLS | 
					DownloadControlFlag.DLCTL_DOWNLOADONLY | 
					DownloadControlFlag.DLCTL_NO_FRAMEDOWNLOAD;
				break;
			case D2HWebBrowserModes.ShowImages:
				_dlControl=DownloadControlFlag.DLCTL_DLIMAGES | 
					DownloadControlFlag.DLCTL_NO_FRAMEDOWNLOAD;
				break;
			case D2HWebBrowserModes.ShowAllMedia:
				_dlControl=DownloadControlFlag.DLCTL_DLIMAGES | 
					DownloadControlFlag.DLCTL_VIDEOS | 
					DownloadControlFlag.DLCTL_BGSOUNDS;
				break;
		}
	}
	/// <summary>
	/// Moves the pending dirty range into the two pointers and clears it; returns true when both
	/// pointers ended up positioned.
	/// </summary>
	private bool CheckNotChanged() {
		_markupContainer.GetAndClearDirtyRange(_changeCookie, _dirtyPointerStart, _dirtyPointerEnd);
		bool started, ended;
		_dirtyPointerStart.IsPositioned(out started);
		_dirtyPointerEnd.IsPositioned(out ended);
		return started & ended;
	}

	/// <summary>
	/// Re-entry is blocked by the lock count, which stays raised while handlers run. The
	/// dirty-range sink is also unregistered meanwhile, so the handlers' own edits are not reported
	/// back.
	/// </summary>
	private void FireOnNotifyChange() {
		if (_notChanged > 0) return;
		try {
			_notChanged++;
			_editOrExecCommandLevel++;
			if (OnNotifyChange != null) {
				CaretTracker range = null;
				try {
					range = new CaretTracker(_document);
					_markupContainer.UnRegisterForDirtyRange(_changeCookie);
					// After a SnapRect resize has rebuilt an element, the element found in the
					// dirty range is selected again before listeners run.
					if (_needToRestoreElementSelection) {
						_needToRestoreElementSelection = false;
						IHTMLElement element = ComHelper.GetElement(_document, _dirtyPointerStart, _dirtyPointerEnd);
						if (element != null) {
							ComHelper.SetSelectionTo(element);
							ComHelper.ReleaseComObject(element);
						}
					}
					// Args carry the caret tracker, the range, whether this is a plain edit rather
					// than an undo or redo, the undo/redo description, the initial-edit or
					// paste-restore flag, the paste flag and the user action.
					OnNotifyChange(this, new MarkupEditArgs(range, _dirtyPointerStart, _dirtyPointerEnd, !_inUndoRedoAction, _undoRedoDescription, _isInitialEditingAct || (_isPaste && _needRestoreElementFormatAfterPaste), _isPaste, GetUserAct()));
					_isInitialEditingAct = false;
					_isPaste = false;
					_isDrop = false;
				} finally {
					try {
						// Re-registration happens even when a handler throws; a failed
						// registration is ignored.
						_markupContainer.RegisterForDirtyRange(this, out _changeCookie);
					} catch { }
					_notChanged--;
					if (range != null) range.Dispose();
				}
			} else _notChanged--;
			// Pumps messages until either the browser or the document reports complete.
			Application.DoEvents();
			while (_browser.GetReadyState() != tagREADYSTATE.READYSTATE_COMPLETE &&
				_document.readyState != "complete") {
				System.Threading.Thread.Sleep(1);
				Application.DoEvents();
			}
		} finally { _editOrExecCommandLevel--; }
		// Only the outermost call, outside any undo or redo, raises OnChanged.
		if (!_inUndoRedoAction && _editOrExecCommandLevel == 0)
			OnDocumentChanged(_undoRedoDescription != null);
	}
	private EditOperation GetUserAct() {
		// Priority is paste, then cut, then drop; the cut flag stays set until the next clipboard
		// message.
		if (_isPaste) return EditOperation.Paste;
		if (_isCut) return EditOperation.Cut;
		if (_isDrop) return EditOperation.Drop;
		return EditOperation.Undefined;
	}
	private void OnDocumentChanged(bool hasDescription) {
		if (OnChangedInt != null) OnChangedInt(this, new FlagEventArgs(hasDescription));
		if (OnChanged != null) OnChanged(this, new FlagEventArgs(hasDescription));
	}
	/// <summary>
	/// Ambient properties the browser reads through this object's dispatch interface: download
	/// control returns the UpdateMode bits, and user mode is the inverse of Edit.
	/// </summary>
	[DispId(DispIds.DISPID_AMBIENT_DLCONTROL)]
	public int Idispatch_Invoke_Handler_DL_Control()
	{
		return _dlControl;
	}
	[DispId(DispIds.DISPID_AMBIENT_USERMODE)]
	public bool Idispatch_Invoke_Handler_Usermode()
	{
		return !_edit;
	}
	#region plumbings IOleClientSite
	/// <summary>
	/// Minimal client site: of its methods, only ShowObject reports success.
	/// </summary>
	int HTML.IOleClientSite.SaveObject()
	{
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IOleClientSite.GetMoniker(uint dwAssign, uint dwWhichMoniker, out System.Runtime.InteropServices.ComTypes.IMoniker ppmk)
	{
		ppmk = null;
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IOleClientSite.GetContainer(out HTML.IOleContainer ppContainer)
	{
		ppContainer = null;
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IOleClientSite.ShowObject()
	{
		return HRESULT.S_OK;
	}
	int HTML.IOleClientSite.OnShowWindow(bool fShow)
	{
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IOleClientSite.RequestNewObjectLayout()
	{
		return HRESULT.E_NOTIMPL;
	}
	#endregion
	#region plumbings IDocHostUIHandler
	int HTML.IDocHostUIHandler.ShowContextMenu(uint dwID, ref HTML.tagPOINT pt, object pcmdtReserved, object pdispReserved)
	{
		try {
			// Returning S_OK tells the browser the host handled the menu, so the browser's own
			// menu is not shown; handler exceptions are ignored.
			if (OnShowContextMenu != null) OnShowContextMenu(this, EventArgs.Empty);
		} catch { }
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.GetHostInfo(ref HTML.DOCHOSTUIINFO info)
	{
		// Disables script while inactive and removes the outer 3D border.
		info.dwFlags = DocHostFlag.DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE | 
			DocHostFlag.DOCHOSTUIFLAG_NO3DOUTERBORDER;
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.ShowUI(int dwID, HTML.IOleInPlaceActiveObject activeObject, HTML.IOleCommandTarget commandTarget, HTML.IOleInPlaceFrame frame, HTML.IOleInPlaceUIWindow doc)
	{
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.HideUI()
	{
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.UpdateUI()
	{
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.EnableModeless(bool fEnable)
	{
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.OnDocWindowActivate(bool fActivate)
	{
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IDocHostUIHandler.OnFrameWindowActivate(bool fActivate)
	{
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IDocHostUIHandler.ResizeBorder(ref HTML.tagRECT rect, HTML.IOleInPlaceUIWindow doc, bool fFrameWindow)
	{
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IDocHostUIHandler.TranslateAccelerator(ref HTML.tagMSG msg, ref System.Guid group, uint nCmdID)
	{
		// S_FALSE leaves every keystroke to the browser.
		return HRESULT.S_FALSE;
	}
	int HTML.IDocHostUIHandler.GetOptionKeyPath(out string pbstrKey, uint dw)
	{
		// With accessibility suppressed, a fixed key path is returned instead of null.
		pbstrKey = _suppressAccessibility ? "_D2H_NonExistentKey" : null;
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.GetDropTarget(HTML.IDropTarget pDropTarget, out HTML.IDropTarget ppDropTarget)
	{
		// Keeps the document's own drop target and returns this object in its place, so every drag
		// passes through the IDropTarget methods below first.
		if (_doc2dropTargetInterceptor != null) ComHelper.ReleaseComObject(_doc2dropTargetInterceptor);
		_doc2dropTargetInterceptor = pDropTarget;
		ppDropTarget = this;
		return HRESULT.S_OK;
	}
	int HTML.IDocHostUIHandler.GetExternal(out object ppDispatch)
	{
		ppDispatch = null;
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IDocHostUIHandler.TranslateUrl(uint dwTranslate, string strURLIn, out string pstrURLOut)
	{
		pstrURLOut = null;
		return HRESULT.E_NOTIMPL;
	}
	int HTML.IDocHostUIHandler.FilterDataObject(System.Runtime.InteropServices.ComTypes.IDataObject pDO, out System.Runtime.InteropServices.ComTypes.IDataObject ppDORet)
	{
		ppDORet = null;
		return HRESULT.E_NOTIMPL;
	}
	#endregion
	#region IDropTarget
	int HTML.IDropTarget.DragEnter(System.Runtime.InteropServices.ComTypes.IDataObject pDataObj, uint grfKeyState, HTML.tagPOINT pt, ref uint pdwEffect) {
		// Refuses with a zero effect when drops are off. A drag that did not begin in this
		// document counts as an initial editing act.
		if (!_allowDrop) {
			pdwEffect = 0;
			return HRESULT.E_FAIL;
		}
		_isInitialEditingAct = !_isDragStart;
		_isDragStart = false;
		bool createdByControl = false;
		// The data is cloned, in plain-text form for a text-only browser. Listeners and the
		// document see that copy, not the original, and a failed clone refuses the drag.
		_clonedDataObject = ComHelper.CloneDataObject(pDataObj, _editor, _isTextOnlyBrowser ? BrowserMode.PlainText : BrowserMode.None, out createdByControl);
		if (_clonedDataObject != null) {
			if (OnDragEvent != null) {
				DragNotifyArgs args = new DragNotifyArgs(DragEventKind.Enter, _clonedDataObject, grfKeyState, pt, pdwEffect);
				OnDragEvent(this, args);
				// A listener may replace the effect before the call is forwarded to the document.
				pdwEffect = (uint)args.Args().Effect;
			}
			return _doc2dropTargetInterceptor.DragEnter(_clonedDataObject, grfKeyState, pt, ref pdwEffect);
		} else {
			pdwEffect = 0;
			return HRESULT.E_FAIL;
		}
	}
	int HTML.IDropTarget.DragOver(uint grfKeyState, HTML.tagPOINT pt, ref uint pdwEffect) {
		// Listeners may change the effect on every move before it is forwarded.
		if (OnDragEvent != null) {
			DragNotifyArgs args = new DragNotifyArgs(DragEventKind.Over, _clonedDataObject, grfKeyState, pt, pdwEffect);
			OnDragEvent(this, args);
			pdwEffect = (uint)args.Args().Effect;
		}
		return _doc2dropTargetInterceptor.DragOver(grfKeyState, pt, ref pdwEffect);
	}
	int HTML.IDropTarget.DragLeave() {
		// Listeners receive an empty notice before the leave is forwarded.
		if (OnDragEvent != null) OnDragEvent(this, new DragNotifyArgs());
		return _doc2dropTargetInterceptor.DragLeave();
	}
	int HTML.IDropTarget.Drop(System.Runtime.InteropServices.ComTypes.IDataObject pDataObj, uint grfKeyState, HTML.tagPOINT pt, ref uint pdwEffect) {
		// Re-entry returns S_OK at once and does nothing.
		if (_dropping) return HRESULT.S_OK;
		_dropping = true;
		try {
			// A before-drop handler that reports handled ends the drop with its effect, and the
			// document never sees it. Exceptions from that handler fall through to the normal
			// path.
			if (OnBeforeDrop != null) {
				try {
					DropContext args = new DropContext(_clonedDataObject, _doc2dropTargetInterceptor, grfKeyState, pt, pdwEffect);
					OnBeforeDrop(this, args);
					if (args.Handled()) {
						pdwEffect = args.Effect();
						return HRESULT.S_OK;
					}
				} catch { }
			}
			if (OnDragEvent != null) {
				DragNotifyArgs args = new DragNotifyArgs(DragEventKind.Drop, _clonedDataObject, grfKeyState, pt, pdwEffect);
				OnDragEvent(this, args);
				pdwEffect = (uint)args.Args().Effect;
			}
			// Marks the resulting change as a drop, then forwards the cloned data rather than the
			// object passed in.
			_isDrop = true;
			return _doc2dropTargetInterceptor.Drop(_clonedDataObject, grfKeyState, pt, ref pdwEffect);
		} finally { _dropping = false; }		
	}
	#endregion
	#region plumbings IHTMLChangeSink
	void HTML.IHTMLChangeSink.Notify()
	{
		// Called by the markup container when the registered range becomes dirty; the range is
		// copied into the pointers and reported.
		_markupContainer.GetAndClearDirtyRange(_changeCookie, _dirtyPointerStart, _dirtyPointerEnd);
		FireOnNotifyChange();
	}
	#endregion
	#region plumbings HTMLDocumentEvents2
	/// <summary>
	/// Each document event below is forwarded as OnGenericHTMLEvent with its type; the boolean
	/// handlers return true, so the browser's default action still runs.
	/// </summary>
	bool HTML.HTMLDocumentEvents2.onhelp(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Help));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.onclick(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Click));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.ondblclick(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DoubleClick));
		return true;
	}
	void HTML.HTMLDocumentEvents2.onkeydown(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyDown));
	}
	void HTML.HTMLDocumentEvents2.onkeyup(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyUp));
	}
	bool HTML.HTMLDocumentEvents2.onkeypress(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyPress));
		return true;
	}
	void HTML.HTMLDocumentEvents2.onmousedown(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseDown));
	}
	void HTML.HTMLDocumentEvents2.onmousemove(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseMove));
	}
	void HTML.HTMLDocumentEvents2.onmouseup(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseUp));
	}
	void HTML.HTMLDocumentEvents2.onmouseout(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseOut));
		// Also raises the control's MouseLeave whenever the document reports a mouse-out.
		base.OnMouseLeave(EventArgs.Empty);
	}
	void HTML.HTMLDocumentEvents2.onmouseover(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseOver));
	}
	void HTML.HTMLDocumentEvents2.onreadystatechange(HTML.IHTMLEventObj pEvtObj) {
		// Completion handling runs before listeners see the ready-state event.
		OnDocumentReadyStateChanged();
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ReadyState));
	}
	bool HTML.HTMLDocumentEvents2.onbeforeupdate(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeUpdate));
		return true;
	}
	void HTML.HTMLDocumentEvents2.onafterupdate(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.AfterUpdate));
	}
	bool HTML.HTMLDocumentEvents2.onrowexit(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowExit));
		return true;
	}
	void HTML.HTMLDocumentEvents2.onrowenter(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowEnter));
	}
	bool HTML.HTMLDocumentEvents2.ondragstart(HTML.IHTMLEventObj pEvtObj) {
		// Lets the next DragEnter know that the drag began inside this document.
		_isDragStart = true;
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DragStart));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.onselectstart(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.SelectStart));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.onerrorupdate(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ErrorUpdate));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.oncontextmenu(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ContextMenu));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.onstop(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Stop));
		return true;
	}
	void HTML.HTMLDocumentEvents2.onrowsdelete(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowsDelete));
	}
	void HTML.HTMLDocumentEvents2.onrowsinserted(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowInserted));
	}
	void HTML.HTMLDocumentEvents2.oncellchange(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.CellChange));
	}
	void HTML.HTMLDocumentEvents2.onpropertychange(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.PropertyChange));
	}
	void HTML.HTMLDocumentEvents2.ondatasetchanged(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DatasetChanged));
	}
	void HTML.HTMLDocumentEvents2.ondataavailable(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DataAvailable));
	}
	void HTML.HTMLDocumentEvents2.ondatasetcomplete(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DatasetComplete));
	}
	void HTML.HTMLDocumentEvents2.onbeforeeditfocus(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeEditFocus));
	}
	
	void HTML.HTMLDocumentEvents2.onselectionchange(HTML.IHTMLEventObj pEvtObj)
	{
		// Ignored while locked, during an undo or redo, inside a change notification, and until
		// both the browser and the document report complete. With change checks on, a pending
		// dirty range is reported as a change instead of a selection change.
		if (_notChanged > 0 || _inUndoRedoAction || _editOrExecCommandLevel > 0) return;
		if (_browser.GetReadyState()==tagREADYSTATE.READYSTATE_COMPLETE && _document.readyState == "complete") {
			if (_checkChangesAtSelectionChanged && CheckNotChanged()) {
				FireOnNotifyChange();
			} else if (OnSelectionChanged != null) 
				OnSelectionChanged(
					this,
					new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.SelectionChange));
		}
	}
	bool HTML.HTMLDocumentEvents2.oncontrolselect(HTML.IHTMLEventObj pEvtObj) {
		// In design mode, a control selection on part of a comment removes that comment and
		// cancels the selection, and no generic event is raised for it.
		if (pEvtObj.SrcElement != null && _editor.Mode == NormeRelMode.DesignMode && CommentDesigner.IsCommentPart(pEvtObj.SrcElement)) {
			_editor.CommentSupport.RemoveCommentElement(pEvtObj.SrcElement);
			return false;
		} else 
      if (OnGenericHTMLEvent != null) 
          OnGenericHTMLEvent(
          this,
          new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ControlSelect));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.onmousewheel(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseWheel));
		return true;
	}
	void HTML.HTMLDocumentEvents2.onfocusin(HTML.IHTMLEventObj pEvtObj) {
		// Feeds the Focused property before listeners run.
		_focusedInternaly = true;
		if (OnFocusIn != null) 
			OnFocusIn(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.FocusIn));
	}
	void HTML.HTMLDocumentEvents2.onfocusout(HTML.IHTMLEventObj pEvtObj) {
		_focusedInternaly = false;
		if (OnFocusOut != null) 
			OnFocusOut(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.FocusOut));
	}
	void HTML.HTMLDocumentEvents2.onactivate(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Activate));
	}
	void HTML.HTMLDocumentEvents2.ondeactivate(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Deactivate));
	}
	bool HTML.HTMLDocumentEvents2.onbeforeactivate(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeActivate));
		return true;
	}
	bool HTML.HTMLDocumentEvents2.onbeforedeactivate(HTML.IHTMLEventObj pEvtObj) {
		if (OnGenericHTMLEvent != null) 
			OnGenericHTMLEvent(
				this,
				new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeDeactivate));
		return true;
	}
	#endregion
	/// <summary>
	/// Applies a resize as width and height attributes; for example, Left 10 and Right 110 give
	/// width 100. Tables get width only. Object and iframe elements also lose their inline width
	/// and height and are rebuilt by rewriting their outer HTML, which loses the selection, so the
	/// flag asks the next change notification to select the element again. Any failure returns
	/// S_FALSE.
	/// </summary>
	int HTML.IHTMLEditHost.SnapRect(HTML.IHTMLElement pIElement, ref HTML.tagRECT prcNew, int eHandle) {
		try {
			pIElement.setAttribute("width", prcNew.Right - prcNew.Left, 0);
			if (!(pIElement is HTML.IHTMLTable))
				pIElement.setAttribute("height", prcNew.Bottom - prcNew.Top, 0);
			if (pIElement.tagName.ToLowerInvariant() == "object" || pIElement.tagName.ToLowerInvariant() == "iframe") {
				pIElement.style.removeAttribute("width", 0);
				pIElement.style.removeAttribute("height", 0);
				pIElement.outerHTML = pIElement.outerHTML;
				_needToRestoreElementSelection = true;
			}
			return HRESULT.S_OK;
		} catch { return HRESULT.S_FALSE; }
	}
	/// <summary>
	/// Hands out the edit-host interface for a single service and interface pair. It returns 0 only
	/// when a pointer was produced, otherwise a failure code with a null pointer.
	/// </summary>
	int HTML.IServiceProvider.QueryService(ref System.Guid sid, ref System.Guid iid, out IntPtr service) {
		if (sid == HTML.ServiceGuids.IID_IServiceProvider && iid == HTML.ServiceGuids.IID_IHTMLEditHost) {
			service = Marshal.GetComInterfaceForObject(this, typeof(HTML.IHTMLEditHost));
		} else {
			service = IntPtr.Zero;
		}
		return service != IntPtr.Zero ? 0 : unchecked((int)0x80004002);
	}
	/// <summary>
	/// Creates the hosted browser docked to fill the control and restores its state from resources.
	/// </summary>
	private void InitializeComponent() {
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1WebBrowserBase));
		this._browser = new WebBrowserHost();
		((System.ComponentModel.ISupportInitialize)(this._browser)).BeginInit();
		this.SuspendLayout();
		this._browser.Dock = DockStyle.Fill;
		this._browser.Enabled = true;
		this._browser.Location = new System.Drawing.Point(0, 0);
		this._browser.OcxState = ((AxHost.State)(resources.GetObject("_browser.OcxState")));
		this._browser.Size = new System.Drawing.Size(150, 150);
		this._browser.TabIndex = 0;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(this._browser);
		this.Name = "D2HWebBrowser";
		((System.ComponentModel.ISupportInitialize)(this._browser)).EndInit();
		this.ResumeLayout(false);
	}
	#endregion

	#region native constants
	/// <summary>
	/// Result codes returned to the browser from the site interfaces.
	/// </summary>
	private static class HRESULT {
		public const int S_OK = 0;
		public const int S_FALSE = 1;
		public const int E_NOTIMPL = unchecked((int)0x80004001);
		public const int E_FAIL = unchecked((int)0x80004005);
	}
	/// <summary>
	/// Clipboard viewer messages handled in WndProc.
	/// </summary>
	private static class Win32 {
		public const int WM_DRAWCLIPBOARD = 0x0308;
		public const int WM_CHANGECBCHAIN = 0x030D;
	}
	/// <summary>
	/// Dispatch ids of the two ambient property handlers.
	/// </summary>
	private static class DispIds {
		public const int DISPID_AMBIENT_DLCONTROL = -5512;
		public const int DISPID_AMBIENT_USERMODE = -709;
	}
	/// <summary>
	/// Download-control bits combined by UpdateMode.
	/// </summary>
	private static class DownloadControlFlag {
		public const int DLCTL_DLIMAGES = 0x10;
		public const int DLCTL_VIDEOS = 0x20;
		public const int DLCTL_BGSOUNDS = 0x40;
		public const int DLCTL_NO_SCRIPTS = 0x80;
		public const int DLCTL_NO_JAVA = 0x100;
		public const int DLCTL_NO_RUNACTIVEXCTLS = 0x200;
		public const int DLCTL_NO_DLACTIVEXCTLS = 0x400;
		public const int DLCTL_DOWNLOADONLY = 0x800;
		public const int DLCTL_NO_FRAMEDOWNLOAD = 0x1000;
	}
	private static class DocHostFlag {
		public const uint DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE = 0x10;
		public const uint DOCHOSTUIFLAG_NO3DOUTERBORDER = 0x200000;
	}
	#endregion

	/// <summary>
	/// Remembers the caret position as a character offset so it can be restored
	/// after an undo or redo action.
	/// </summary>
	private class SelectionCursorState : System.IDisposable {
		private HTML.IMarkupPointer _start;
		private HTML.IMarkupPointer _end;
		private HTML.IHTMLDocument2 _document;
		/// <summary>
		/// Stays -1 until a capture succeeds; RestoreSelection does nothing while it is negative.
		/// </summary>
		private int _offset = -1;

		public SelectionCursorState(HTML.IHTMLDocument2 document) {
			_document = document;
		}
		/// <summary>
		/// Only a segment-list selection is captured, and only from its first segment. The
		/// segment's ends are kept as clinging pointers, and the start is turned into a character
		/// count from the beginning of the body.
		/// </summary>
		public void CaptureSelection() {
			HTML.IHTMLSelectionObject selection = _document.selection as HTML.IHTMLSelectionObject;
			if (selection == null) return;
			try {
				object selectedRange = selection.CreateRange();
				if (selectedRange is HTML.ISegmentList) {
					HTML.IMarkupServices markupServices = _document as HTML.IMarkupServices;
					markupServices.CreateMarkupPointer(out _start);
					markupServices.CreateMarkupPointer(out _end);
					HTML.ISegmentListIterator iterator;
					(selectedRange as HTML.ISegmentList).CreateIterator(out iterator);
					iterator.First();
					HTML.ISegment segment;
					iterator.Current(out segment);
					segment.GetPointers(_start, _end);
					_start.SetCling(true);
					_end.SetCling(true);
					HTML.IHTMLBodyElement body = _document.body as HTML.IHTMLBodyElement;
					HTML.IHTMLTxtRange textRange = body.createTextRange();
					markupServices.MoveRangeToPointers(_start, _end, textRange);
					HTML.IHTMLTxtRange selectionCopy = textRange.duplicate();
					// moveStart returns the negative distance moved, so negating it gives the
					// offset; moving forward by that amount puts the start back.
					_offset = -textRange.moveStart("character", -int.MaxValue);
					textRange.moveStart("character", _offset);
					// The probe moves 0 characters back only when the forward move found nothing,
					// which happens when the selection already ends at the document end. If the
					// round trip landed before the original start in that case, the offset grows
					// by one. If it landed after, the offset shrinks by one while it is above
					// zero. For example, offset 5 landing short at the document end becomes 6.
					HTML.IHTMLTxtRange probe = selectionCopy.duplicate();
					int movedForward = probe.moveEnd("character", int.MaxValue);
					int movedBack = probe.moveEnd("character", -movedForward);
					int comparison = textRange.compareEndPoints("StartToStart", selectionCopy);
					if (comparison == -1 && movedBack == 0) _offset++;
					else if (comparison == 1 && _offset > 0) _offset--;
					ComHelper.ReleaseComObject(body);
					ComHelper.ReleaseComObject(textRange);
					ComHelper.ReleaseComObject(selectionCopy);
					ComHelper.ReleaseComObject(probe);
					ComHelper.ReleaseComObject(iterator);
					ComHelper.ReleaseComObject(segment);
				}
				if (selectedRange != null) ComHelper.ReleaseComObject(selectedRange);
			} catch { }
		}
		/// <summary>
		/// Returns early when either pointer is still positioned, so the offset is applied only
		/// when both have lost their place. It then collapses a body range at that character offset
		/// and selects it, placing the caret; failures are ignored.
		/// </summary>
		public void RestoreSelection() {
			if (_offset < 0 || _start == null || _end == null) return;
			bool startPositioned = false;
			_start.IsPositioned(out startPositioned);
			bool endPositioned = false;
			_end.IsPositioned(out endPositioned);
			if (startPositioned | endPositioned) return;
			try {
				HTML.IHTMLBodyElement body = _document.body as HTML.IHTMLBodyElement;
				HTML.IHTMLTxtRange textRange = body.createTextRange();
				textRange.moveStart("character", _offset);
				textRange.collapse(true);
				textRange.select();
				ComHelper.ReleaseComObject(textRange);
				ComHelper.ReleaseComObject(body);
			} catch { }
		}
		/// <summary>
		/// Releases both pointers; the document is not released because it is owned by the browser
		/// control.
		/// </summary>
		public void Dispose() {
			if (_start != null) ComHelper.ReleaseComObject(_start);
			if (_end != null) ComHelper.ReleaseComObject(_end);
			_document = null;
		}
	}
}
}
