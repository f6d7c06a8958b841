/*
 * Embeds an ActiveX web browser in a WinForms control and acts as its OLE client site, UI handler,
 * drop target, service provider and edit host, so the browser's HTML document can be loaded,
 * edited and observed. LoadFromString and Navigate first build a blank frame. Readiness is then
 * detected through onreadystatechange, which calls UpdateHTMLDocument to capture the document,
 * create markup pointers, register for dirty ranges and reapply every stored style sheet. Edits
 * arrive through IHTMLChangeSink.Notify, onselectionchange or property-change handlers and pass
 * through EvokeDocumentChangeBody and UpdateHTMLDocNoLock to the NotifyChange and Changed events.
 * A nesting counter set by LockNotifyChanges silences all of this. Clipboard-chain and drag/drop
 * flags record whether a change was a paste, cut or drop.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using C1.Win.NormeRel.Internal.HTML;
using C1Const = C1.Win.Xhtml.Const;
using IDropTarget = C1.Win.NormeRel.Internal.HTML.IDropTarget;
using IServiceProvider = C1.Win.NormeRel.Internal.HTML.IServiceProvider;
using IDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;
using IMoniker = System.Runtime.InteropServices.ComTypes.IMoniker;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Hosting control for the browser. It is COM-visible so the browser can call its interface
    /// implementations and query ambient properties through IDispatch. It stays out of the toolbox
    /// and is driven by the editor held in m_editor.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(true)]
    public class C1WebBrowserBase :
        UserControl,
        IOleClientSite,
        IDocHostUIHandler,
        IHTMLChangeSink,
        HTMLDocumentEvents2,
        IServiceProvider,
        IHTMLEditHost,
        IDropTarget
    {
        /// <summary>
        /// HRESULT returned from IDropTarget.DragEnter when a drag is refused, either because
        /// dropping is off or because the data could not be converted.
        /// </summary>
        private const int E_FAIL = unchecked((int)0x80004005);

        #region Event handler's backing fields
        /// <summary>
        /// Backing delegates for the events below. The events are raised by reading these fields
        /// directly, so each may be null when nobody subscribed, and every raise checks for null
        /// first. Raised by onpropertychange_handler with element and property name, and by
        /// EvokeDocumentChangeBody with caret and dirty-range pointers.
        /// </summary>
        private NotifyChangeEventHandler onNotifyChange;
        /// <summary>
        /// Raised by UpdateDocument with a null event object after each load, and by
        /// onselectionchange when no pending edit is found.
        /// </summary>
        private HtmlEventEventHandler onSelectionChanged;
        private EventHandler onShowContextMenu;
        /// <summary>
        /// Raised by UpdateHTMLDocNoLock just before onChanged, with the same flag.
        /// </summary>
        private DocumentChangedEventHandler onChangedInt;
        private DocumentChangedEventHandler onChanged;
        /// <summary>
        /// Raised once at the end of a completed load in UpdateHTMLDocument, after styles,
        /// read-only state and focus are applied.
        /// </summary>
        private EventHandler onDocumentLoaded;
        private HtmlEventEventHandler onFocusOut;
        private HtmlEventEventHandler onFocusIn;
        /// <summary>
        /// Raised at the start of Drop. A handler can cancel the drop and choose the drop effect
        /// that is reported back.
        /// </summary>
        private NotifyDropEventHandler onBeforeDrop;
        private EventHandler onDocumentContentReloaded;
        private NotifyChangeEventHandler onNotifyExternalChange;
        /// <summary>
        /// Raised from WndProc on WM_DRAWCLIPBOARD only when the new clipboard content followed a
        /// cut or copy in this document.
        /// </summary>
        private EventHandler onClipboardChanged;
        /// <summary>
        /// Receives most document events that have no dedicated event, tagged with an
        /// HtmlEventTypes value.
        /// </summary>
        private HtmlEventEventHandler onGenericHTMLEvent;
        /// <summary>
        /// Raised for the enter, over, leave and drop stages. Handlers may change the drag effect
        /// before it is forwarded to the browser's own drop target.
        /// </summary>
        private NotifyDragEventHandler onDragEvent;
        #endregion

        #region Fields
        /// <summary>
        /// Supplies CommentSupport and Mode. UpdateHTMLDocument, oncontrolselect and DragEnter
        /// dereference it, so it must be set before a document finishes loading.
        /// </summary>
        private NormeRel m_editor;
        /// <summary>
        /// Captured only when a load completes. The previous instance is released before it is
        /// replaced.
        /// </summary>
        private IHTMLDocument2 m_iHTMLDocument;
        /// <summary>
        /// Taken from the current document in UpdateAdvice. CleanupDocumentFrame only drops the
        /// reference without releasing it.
        /// </summary>
        private IMarkupServices m_iMarkupServices;
        private IMarkupContainer2 m_iMarkupContainer;
        /// <summary>
        /// m_mpBegin and m_mpEnd receive the bounds of the changed region from
        /// GetAndClearDirtyRange and are passed to NotifyChange subscribers. UpdateAdvice recreates
        /// them for each document, and CleanupDocumentFrame releases them.
        /// </summary>
        private IMarkupPointer m_mpBegin;
        private IMarkupPointer m_mpEnd;
        private D2HWebBrowserModes m_mode;
        /// <summary>
        /// Created once and then reconnected to each new document by RegisterElementActions, so its
        /// four handlers are subscribed only once.
        /// </summary>
        private EventReceiverHTMLDocument m_eventReceiver;
        /// <summary>
        /// The browser's own drop target, received in GetDropTarget. Every drag call that reaches
        /// this control is forwarded to it.
        /// </summary>
        private IDropTarget m_iDropTarget;
        /// <summary>
        /// Data object converted in DragEnter. DragOver and Drop reuse it instead of the object the
        /// system passes in.
        /// </summary>
        private DataObject m_inputDataObject;
        /// <summary>
        /// Download-control bit flags handed to the browser through the ambient DLCONTROL dispid.
        /// UpdateDownloadLevel derives them from m_mode.
        /// </summary>
        private int m_dlControl;
        /// <summary>
        /// Cookie of the dirty-range registration. It is replaced by every RegisterForDirtyRange
        /// call, and 0 means none is held.
        /// </summary>
        private uint m_markupContainerCookie;
        /// <summary>
        /// Cookie from advising the property-notify sink. 0 means no advice is held.
        /// </summary>
        private int m_cookiePropNotifySink;
        private bool m_editable;
        private bool m_readOnly;
        /// <summary>
        /// Set only when CreateDocumentFrame finishes without an exception. Document stays null
        /// until it is true.
        /// </summary>
        private bool m_frameCreated;
        private bool m_noAccessibility;
        /// <summary>
        /// m_documentLoaded ends LoadFromString's wait loop. m_tempDocumentLoaded records that the
        /// browser reached the interactive state. m_forceCompleteState lets UpdateHTMLDocument
        /// accept the document without the complete state.
        /// </summary>
        private bool m_documentLoaded;
        private bool m_tempDocumentLoaded;
        private bool m_forceCompleteState;
        /// <summary>
        /// Nesting depth of LockNotifyChanges. While it is above zero, the dirty-range registration
        /// is dropped and change and selection handlers return early.
        /// </summary>
        private int m_lockNotifyChangesCount;
        /// <summary>
        /// True between BeginUndoRedoAction and EndUndoRedoAction. It stops per-edit Changed events
        /// and selection events, and it is passed inverted to NotifyChangeEventArgs.
        /// </summary>
        private bool m_onUndoRedo;
        private string m_undoRedoChangeDescription;
        private bool m_allowDrop;
        private bool m_showComments;
        private string m_docType;
        private string m_cssText;
        /// <summary>
        /// Number of EvokeDocumentChangeBody calls currently running, including calls re-entered
        /// while DoEvents pumps messages. Only the outermost call, when the count returns to 0,
        /// raises the Changed events.
        /// </summary>
        private int m_notifyChangesCount;
        /// <summary>
        /// When true, onselectionchange first looks for a pending dirty range and reports it as an
        /// edit.
        /// </summary>
        private bool m_isSelectionChanged;
        private bool m_restoreCursorAfterUndoRedo;
        private UndoRedoCursorKeeper m_undoRedoCursorKeeper;
        private bool m_hasInnerControlFocus;
        private bool m_isTextOnlyBrowser;
        /// <summary>
        /// True when the current clipboard content or drag did not start in this document.
        /// WM_DRAWCLIPBOARD and DragEnter set it, and EvokeDocumentChangeBody reads it and clears
        /// it.
        /// </summary>
        private bool m_controlStarted;
        /// <summary>
        /// Set together with m_controlStarted on every clipboard update. It starts as true.
        /// </summary>
        private bool m_pasteMode;
        /// <summary>
        /// Set by ondragstart in this document and consumed by the next DragEnter, so a drag that
        /// starts here gives m_controlStarted false.
        /// </summary>
        private bool m_icEnter;
        /// <summary>
        /// Per-change origin flags. GetChangeType reads them in the order paste, cut, drop, and
        /// EvokeDocumentChangeBody clears paste and drop after notifying.
        /// </summary>
        private bool m_onCutLastTime;
        private bool m_onPasteLastTime;
        private bool m_onDropLastTime;
        /// <summary>
        /// True while this code itself runs queryCommandEnabled or focuses the body. The
        /// before-cut, before-copy and before-paste handlers ignore events fired during that time.
        /// </summary>
        private bool m_execCommandCallNow;
        /// <summary>
        /// Next window in the clipboard-viewer chain. Messages are forwarded to it, and it is
        /// updated when the chain changes.
        /// </summary>
        private IntPtr m_nextClipboardViewer;
        private bool focusAfterLoading;
        /// <summary>
        /// Set by SnapRect after an element's outerHTML is rewritten. The next notifying
        /// EvokeDocumentChangeBody reselects the element between the dirty pointers.
        /// </summary>
        private bool restoreSelectedElementSelection;
        /// <summary>
        /// Guards Drop against re-entry while a drop is still being processed.
        /// </summary>
        private bool m_dropInProgress;
        private IContainer components;
        private AxWebBrowser browser;

        /// <summary>
        /// These strings are kept so they can be applied again to every newly loaded document. A
        /// null setter value becomes an empty string.
        /// </summary>
        private string customSelectionCSS = string.Empty;
        private string customHyperlinkCSS = string.Empty;
        private string tableBordersCSS = string.Empty;
        private string iframeBordersCSS = string.Empty;
        private string appearanceCSS = string.Empty;
        #endregion

        #region Event handler's events
        /// <summary>
        /// Each accessor updates the delegate without a lock. It combines or removes against a
        /// snapshot and publishes the result with Interlocked.CompareExchange. If another thread
        /// changed the field in the meantime, the returned value differs from the snapshot and the
        /// loop retries on that newer list. The other events below use the same pattern.
        /// </summary>
        internal event NotifyChangeEventHandler OnNotifyChange
        {
            add
            {
                NotifyChangeEventHandler handler;
                NotifyChangeEventHandler curValue = onNotifyChange;
                do
                {
                    handler = curValue;
                    NotifyChangeEventHandler newValue = (NotifyChangeEventHandler)Delegate.Combine(handler, value);
                    // CompareExchange writes newValue only if the field still equals handler, and
                    // it returns the value it found. A mismatch means the write was skipped.
                    curValue = Interlocked.CompareExchange(ref onNotifyChange, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                NotifyChangeEventHandler handler;
                NotifyChangeEventHandler curValue = onNotifyChange;
                do
                {
                    handler = curValue;
                    NotifyChangeEventHandler newValue = (NotifyChangeEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onNotifyChange, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event HtmlEventEventHandler OnSelectionChanged
        {
            add
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onSelectionChanged;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onSelectionChanged, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onSelectionChanged;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onSelectionChanged, newValue, handler);
                } while (curValue != handler);
            }
        }

        /// <summary>
        /// Raised from IDocHostUIHandler.ShowContextMenu. Exceptions thrown by handlers are
        /// swallowed there.
        /// </summary>
        internal event EventHandler OnShowContextMenu
        {
            add
            {
                EventHandler handler;
                EventHandler curValue = onShowContextMenu;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onShowContextMenu, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler curValue = onShowContextMenu;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onShowContextMenu, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event DocumentChangedEventHandler OnChangedInt
        {
            add
            {
                DocumentChangedEventHandler handler;
                DocumentChangedEventHandler curValue = onChangedInt;
                do
                {
                    handler = curValue;
                    DocumentChangedEventHandler newValue = (DocumentChangedEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onChangedInt, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                DocumentChangedEventHandler handler;
                DocumentChangedEventHandler curValue = onChangedInt;
                do
                {
                    handler = curValue;
                    DocumentChangedEventHandler newValue = (DocumentChangedEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onChangedInt, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event DocumentChangedEventHandler OnChanged
        {
            add
            {
                DocumentChangedEventHandler handler;
                DocumentChangedEventHandler curValue = onChanged;
                do
                {
                    handler = curValue;
                    DocumentChangedEventHandler newValue = (DocumentChangedEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onChanged, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                DocumentChangedEventHandler handler;
                DocumentChangedEventHandler curValue = onChanged;
                do
                {
                    handler = curValue;
                    DocumentChangedEventHandler newValue = (DocumentChangedEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onChanged, newValue, handler);
                } while (curValue != handler);
            }
        }

        /// <summary>
        /// Subscribers are notified after the document is fully wired, so Document is already
        /// non-null when they run.
        /// </summary>
        internal event EventHandler OnDocumentLoaded
        {
            add
            {
                EventHandler handler;
                EventHandler curValue = onDocumentLoaded;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onDocumentLoaded, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler curValue = onDocumentLoaded;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onDocumentLoaded, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event HtmlEventEventHandler OnFocusOut
        {
            add
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onFocusOut;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onFocusOut, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onFocusOut;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onFocusOut, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event HtmlEventEventHandler OnFocusIn
        {
            add
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onFocusIn;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onFocusIn, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onFocusIn;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onFocusIn, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event NotifyDropEventHandler OnBeforeDrop
        {
            add
            {
                NotifyDropEventHandler handler;
                NotifyDropEventHandler curValue = onBeforeDrop;
                do
                {
                    handler = curValue;
                    NotifyDropEventHandler newValue = (NotifyDropEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onBeforeDrop, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                NotifyDropEventHandler handler;
                NotifyDropEventHandler curValue = onBeforeDrop;
                do
                {
                    handler = curValue;
                    NotifyDropEventHandler newValue = (NotifyDropEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onBeforeDrop, newValue, handler);
                } while (curValue != handler);
            }
        }

        /// <summary>
        /// Raised only through RaiseOnDocumentContentReloaded.
        /// </summary>
        internal event EventHandler OnDocumentContentReloaded
        {
            add
            {
                EventHandler handler;
                EventHandler curValue = onDocumentContentReloaded;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onDocumentContentReloaded, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler curValue = onDocumentContentReloaded;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onDocumentContentReloaded, newValue, handler);
                } while (curValue != handler);
            }
        }
        /// <summary>
        /// Raised only through RaiseOnNotifyExternalChange, with two markup pointers supplied by
        /// the caller.
        /// </summary>
        internal event NotifyChangeEventHandler OnNotifyExternalChange
        {
            add
            {
                NotifyChangeEventHandler handler;
                NotifyChangeEventHandler curValue = onNotifyExternalChange;
                do
                {
                    handler = curValue;
                    NotifyChangeEventHandler newValue = (NotifyChangeEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onNotifyExternalChange, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                NotifyChangeEventHandler handler;
                NotifyChangeEventHandler curValue = onNotifyExternalChange;
                do
                {
                    handler = curValue;
                    NotifyChangeEventHandler newValue = (NotifyChangeEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onNotifyExternalChange, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event EventHandler OnClipboardChanged
        {
            add
            {
                EventHandler handler;
                EventHandler curValue = onClipboardChanged;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onClipboardChanged, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler curValue = onClipboardChanged;
                do
                {
                    handler = curValue;
                    EventHandler newValue = (EventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onClipboardChanged, newValue, handler);
                } while (curValue != handler);
            }
        }

        internal event HtmlEventEventHandler OnGenericHTMLEvent
        {
            add
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onGenericHTMLEvent;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onGenericHTMLEvent, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                HtmlEventEventHandler handler;
                HtmlEventEventHandler curValue = onGenericHTMLEvent;
                do
                {
                    handler = curValue;
                    HtmlEventEventHandler newValue = (HtmlEventEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onGenericHTMLEvent, newValue, handler);
                } while (curValue != handler);
            }
        }
        internal event NotifyDragEventHandler OnDragEvent
        {
            add
            {
                NotifyDragEventHandler handler;
                NotifyDragEventHandler curValue = onDragEvent;
                do
                {
                    handler = curValue;
                    NotifyDragEventHandler newValue = (NotifyDragEventHandler)Delegate.Combine(handler, value);
                    curValue = Interlocked.CompareExchange(ref onDragEvent, newValue, handler);
                } while (curValue != handler);
            }

            remove
            {
                NotifyDragEventHandler handler;
                NotifyDragEventHandler curValue = onDragEvent;
                do
                {
                    handler = curValue;
                    NotifyDragEventHandler newValue = (NotifyDragEventHandler)Delegate.Remove(handler, value);
                    curValue = Interlocked.CompareExchange(ref onDragEvent, newValue, handler);
                } while (curValue != handler);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent runs first, so the browser exists before any field is used.
        /// Dropping, paste mode, selection-change checks and focus-after-load start enabled, and
        /// all document state starts empty.
        /// </summary>
        internal C1WebBrowserBase()
        {
            InitializeComponent();
            m_iHTMLDocument = null;
            m_mpBegin = null;
            m_mpEnd = null;
            m_iMarkupContainer = null;
            m_iMarkupServices = null;
            m_eventReceiver = null;
            m_dlControl = 0;
            m_cookiePropNotifySink = 0;
            m_editable = false;
            m_readOnly = false;
            m_frameCreated = false;
            m_lockNotifyChangesCount = 0;
            m_onUndoRedo = false;
            m_allowDrop = true;
            m_showComments = false;
            m_docType = "";
            m_notifyChangesCount = 0;
            m_isSelectionChanged = true;
            m_undoRedoCursorKeeper = null;
            m_restoreCursorAfterUndoRedo = false;
            m_undoRedoChangeDescription = null;
            m_isTextOnlyBrowser = false;
            m_icEnter = false;
            m_onCutLastTime = false;
            m_onPasteLastTime = false;
            m_onDropLastTime = false;
            m_controlStarted = false;
            m_pasteMode = true;
            m_execCommandCallNow = false;
            focusAfterLoading = true;
            restoreSelectedElementSelection = false;
            m_dropInProgress = false;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Only stored. The browser reads it through Idispatch_Invoke_Handler_Usermode, which
        /// reports user mode as the inverse of this value.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool Edit
        {
            get { return m_editable; }
            set { m_editable = value; }
        }

        /// <summary>
        /// Applied at once outside design mode. UpdateReadOnly does nothing without a document, and
        /// UpdateHTMLDocument calls it again after each load, so a value set before loading still
        /// takes effect.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ReadOnly
        {
            get { return m_readOnly; }
            set
            {
                m_readOnly = value;
                if (!DesignMode)
                    UpdateReadOnly();
            }
        }

        /// <summary>
        /// Read by GetOptionKeyPath when the browser asks for its option key path.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool SuppressAccessibility
        {
            get { return m_noAccessibility; }
            set { m_noAccessibility = value; }
        }

        /// <summary>
        /// Each set recomputes m_dlControl through UpdateDownloadLevel.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public D2HWebBrowserModes Mode
        {
            get { return m_mode; }
            set
            {
                m_mode = value;
                UpdateDownloadLevel();
            }
        }

        /// <summary>
        /// Uses this class's own field instead of the base property. IDropTarget.DragEnter rejects
        /// every drag while it is false.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AllowDrop
        {
            get { return m_allowDrop; }
            set { m_allowDrop = value; }
        }

        /// <summary>
        /// Read only inside UpdateHTMLDocument to choose the comment style sheet, so a change shows
        /// on the next completed load.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowComments
        {
            get { return m_showComments; }
            set { m_showComments = value; }
        }

        /// <summary>
        /// Substituted into the markup by LoadFromString before loading.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string DocType
        {
            get
            {
                return m_docType;
            }
            set
            {
                m_docType = value;
            }
        }

        /// <summary>
        /// Loads content from html string
        /// </summary>
        /// <param name="html">The HTML string</param>
        /// <param name="uri">Url to resolve relative links and resources like images</param>
        /// <returns></returns>
        public bool LoadFromString(string html, Uri uri)
        {
            // Builds a fresh frame when none exists or when the current document cannot load from
            // a moniker. The cast below needs IPersistMoniker.
            if (!m_frameCreated || !(browser.Document is IPersistMoniker))
                CreateDocumentFrame();

            html = C1.Win.Xhtml.Common.ReplaceDocType(html, m_docType);

            // Puts a fixed prefix, decoded from two bytes with Encoding.Unicode, in front of the
            // markup before it goes to the moniker.
            html = Encoding.Unicode.GetString(new byte[] { 0xFF, 0xFE }) + html;
            IPersistMoniker oPM = browser.Document as IPersistMoniker;
            // Both early returns leave the previous document and load flags untouched.
            if (oPM == null)
                return false;
            System.Runtime.InteropServices.ComTypes.IBindCtx oBC = null;
            WinApis.CreateBindCtx(0, out oBC);
            if (oBC == null)
                return false;


            // Create moniker with custom data
            LoadHTMLMoniker oMK = new LoadHTMLMoniker();
            string strBase = null;
            if (uri == null)
            {
                strBase = FileWorks.GetUriFromPath(System.Windows.Forms.Application.ExecutablePath);
            }
            else
            {
                strBase = uri.ToString();
                if (strBase[strBase.Length - 1] != '/')
                    strBase = strBase + '/';
            }
            oMK.InitLoader(html, strBase);

            // Clearing the load flags before Load makes the wait loop below wait for the new
            // document. Without it, a flag left over from the previous load would end the loop at
            // once.
            ResetFlags();
            // Prevent internal .NET WebBrowser handler from processing IPM's events
            UnregisterElementActions();
            // Releases markup pointers and the dirty-range registration tied to the old document
            // before it is replaced.
            CleanupDocumentFrame();
            oPM.Load(1, oMK, oBC, 0);
            try
            {
                int start = Environment.TickCount;
                // Pumps messages so readiness events reach onreadystatechange, which sets
                // m_documentLoaded. After 500 ms the wait cursor is shown. After 3000 ms, if the
                // interactive state was seen, UpdateHTMLDocument is forced to accept the document.
                // For example, at 3200 ms with m_tempDocumentLoaded true, m_forceCompleteState
                // becomes true and the next UpdateHTMLDocument sets m_documentLoaded, so the loop
                // exits.
                while (!m_documentLoaded)
                {
                    Thread.Sleep(1);
                    Application.DoEvents();
                    int total = Environment.TickCount - start;
                    if (total > 500)
                        browser.UseWaitCursor = true;
                    if (m_tempDocumentLoaded && total > 3000)
                    {
                        m_forceCompleteState = true;
                        UpdateHTMLDocument();
                    }
                }
            }
            finally
            {
                // The wait cursor is reset in finally, so it is cleared even if a handler run
                // during DoEvents throws.
                browser.UseWaitCursor = false;
            }
            Common.ReleaseComObject(oPM);
            return true;
        }

        /// <summary>
        /// Returns right after starting navigation. Readiness arrives later through
        /// onreadystatechange.
        /// </summary>
        public void Navigate(string url)
        {
            if (!m_frameCreated)
                CreateDocumentFrame();
            browser.Navigate(url);
        }

        /// <summary>
        /// Focuses the user control, then the browser control, then the document body, so the caret
        /// lands inside the document. A failure to focus the body is ignored, and the body
        /// reference is released either way.
        /// </summary>
        public new bool Focus()
        {
            bool res = base.Focus();
            browser.Focus();
            if (Document != null)
            {
                IHTMLElement body = Document.body;
                if (body != null)
                {
                    IHTMLElement2 he2 = body as IHTMLElement2;
                    if (he2 != null)
                    {
                        try
                        {
                            he2.focus();
                        }
                        catch
                        {
                        }
                    }
                    Common.ReleaseComObject(body);
                }
            }
            return res;
        }

        /// <summary>
        /// Reports focus inside the document as tracked by onfocusin and onfocusout, not the focus
        /// of this window.
        /// </summary>
        public override bool Focused
        {
            get { return m_hasInnerControlFocus; }
        }

        /// <summary>
        /// Null until a frame exists and a load has completed, so callers never receive a
        /// half-loaded document.
        /// </summary>
        public IHTMLDocument2 Document
        {
            get { return m_frameCreated && m_documentLoaded ? m_iHTMLDocument : null; }
        }

        /// <summary>
        /// Only the first lock, when the count goes from 0 to 1, drops the dirty-range
        /// registration. For example, Lock, Lock, Unlock leaves the count at 1 and still
        /// unregistered. Every call must be paired with UnlockNotifyChanges.
        /// </summary>
        public void LockNotifyChanges()
        {
            ++m_lockNotifyChangesCount;
            if (m_lockNotifyChangesCount == 1 && m_iMarkupContainer != null)
                m_iMarkupContainer.UnRegisterForDirtyRange(m_markupContainerCookie);
        }

        /// <summary>
        /// The last unlock registers again and stores a new cookie. With no markup container, only
        /// the counter changes.
        /// </summary>
        public void UnlockNotifyChanges()
        {
            --m_lockNotifyChangesCount;
            if (m_lockNotifyChangesCount == 0 && m_iMarkupContainer != null)
                m_iMarkupContainer.RegisterForDirtyRange(this, out m_markupContainerCookie);
        }

        /// <summary>
        /// Marks an undo/redo in progress and keeps its description for NotifyChangeEventArgs. When
        /// cursor restoring is enabled, it also records the current caret as a character offset.
        /// </summary>
        public void BeginUndoRedoAction(string sourceActionChangeDescription)
        {
            m_onUndoRedo = true;
            m_undoRedoChangeDescription = sourceActionChangeDescription;
            if (m_restoreCursorAfterUndoRedo)
            {
                // The keeper reads the selection from Document, which is the currently loaded
                // document.
                m_undoRedoCursorKeeper = new UndoRedoCursorKeeper(Document);
                m_undoRedoCursorKeeper.StoreCursor();
            }
        }

        public void EndUndoRedoAction()
        {
            m_onUndoRedo = false;
            // A non-null description becomes the flag passed to the Changed events. It is read
            // before the field is cleared.
            bool evocationNeeded = m_undoRedoChangeDescription != null;
            m_undoRedoChangeDescription = null;
            if (m_restoreCursorAfterUndoRedo)
            {
                if (m_undoRedoCursorKeeper != null)
                {
                    m_undoRedoCursorKeeper.RestoreCursor();
                    m_undoRedoCursorKeeper.Dispose();
                    m_undoRedoCursorKeeper = null;
                }
            }
            // Raises the Changed events once for the whole undo/redo. onpropertychange_handler and
            // EvokeDocumentChangeBody skip raising them while m_onUndoRedo is set.
            UpdateHTMLDocNoLock(evocationNeeded);
        }

        /// <summary>
        /// Remembers the caret as a character count from the start of the body, which survives
        /// undo/redo rebuilding the markup. The two markup pointers are kept only to detect whether
        /// the original position still exists.
        /// </summary>
        private class UndoRedoCursorKeeper : IDisposable
        {
            private IHTMLDocument2 htmlDocument;
            private IMarkupPointer ptrBegin; //zero-gravity ptr
            private IMarkupPointer ptrEnd; //zero-gravity ptr
            /// <summary>
            /// -1 means StoreCursor did not record a position. RestoreCursor then does nothing.
            /// </summary>
            private int offset = -1;

            public UndoRedoCursorKeeper(IHTMLDocument2 htmlDocument)
            {
                this.htmlDocument = htmlDocument;
            }

            /// <summary>
            /// Works only when the selection range is a segment list, and uses its first segment.
            /// Any COM failure is swallowed and leaves the keeper partly filled, which
            /// RestoreCursor tolerates.
            /// </summary>
            public void StoreCursor()
            {
                IHTMLSelectionObject sel = htmlDocument.selection as IHTMLSelectionObject;
                if (sel == null)
                    return;

                try
                {
                    object obRange = sel.CreateRange();
                    if (obRange is ISegmentList)
                    {
                        IMarkupServices ms = (object)htmlDocument as IMarkupServices;
                        ms.CreateMarkupPointer(out ptrBegin);
                        ms.CreateMarkupPointer(out ptrEnd);

                        ISegmentListIterator iter;
                        (obRange as ISegmentList).CreateIterator(out iter);
                        iter.First();
                        ISegment pSegment;
                        iter.Current(out pSegment);
                        pSegment.GetPointers(ptrBegin, ptrEnd);

                        ptrBegin.SetCling(true); //zero-gravity right 
                        ptrEnd.SetCling(true);   //zero-gravity right

                        IHTMLBodyElement elBody = (object)htmlDocument.body as IHTMLBodyElement;
                        IHTMLTxtRange txtRange = elBody.createTextRange();

                        // Converts the segment's pointers into a text range, so character-based
                        // moves can measure the offset.
                        ms.MoveRangeToPointers(ptrBegin, ptrEnd, txtRange);

                        IHTMLTxtRange rangeEndDuplicate = txtRange.duplicate();

                        // Moving the start back by the largest count stops at the document start
                        // and returns the negative number of characters moved. For example, a
                        // caret 42 characters in returns -42, so offset is 42. The next line moves
                        // the start forward again by the same amount.
                        offset = -txtRange.moveStart("character", -int.MaxValue);
                        txtRange.moveStart("character", offset);

                        //special handling for caret position
                        IHTMLTxtRange rangeCaretDuplicate = rangeEndDuplicate.duplicate();
                        // len is how far the end can still move forward. eqLen is 0 exactly when
                        // len was 0, meaning the end was already at the end of the body.
                        int len = rangeCaretDuplicate.moveEnd("character", int.MaxValue);
                        int eqLen = rangeCaretDuplicate.moveEnd("character", -len);

                        // Compares the re-advanced start with the original range start. A
                        // difference of one position is corrected: if the start is behind while
                        // the end is at the body end, offset goes up by one, and if it is ahead
                        // and offset is positive, offset goes down by one.
                        int startComparison = txtRange.compareEndPoints("StartToStart", rangeEndDuplicate);

                        if (startComparison == -1 && eqLen == 0)
                            ++offset;
                        else if (startComparison == +1 && offset > 0)
                            --offset;

                        // Only the temporary ranges and iterators are released here. ptrBegin and
                        // ptrEnd stay alive for RestoreCursor and are released in Dispose.
                        Common.ReleaseComObject(elBody);
                        Common.ReleaseComObject(txtRange);
                        Common.ReleaseComObject(rangeEndDuplicate);
                        Common.ReleaseComObject(rangeCaretDuplicate);
                        Common.ReleaseComObject(iter);
                        Common.ReleaseComObject(pSegment);
                    }
                    if (obRange != null)
                        Common.ReleaseComObject(obRange);
                }
                catch
                {
                }
            }

            /// <summary>
            /// Restores only when neither stored pointer is still positioned, that is, when the
            /// markup they pointed into no longer holds them. Otherwise the editor's own caret is
            /// left as it is.
            /// </summary>
            public void RestoreCursor()
            {
                if (offset < 0 || ptrBegin == null || ptrEnd == null) // posittion was not saved on StoreCursor()
                    return;

                bool posBegin = false;
                ptrBegin.IsPositioned(out posBegin);

                bool posEnd = false;
                ptrEnd.IsPositioned(out posEnd);

                if (posBegin || posEnd)
                    return;

                try
                {
                    IHTMLBodyElement elBody = (object)htmlDocument.body as IHTMLBodyElement;
                    IHTMLTxtRange txtRange = elBody.createTextRange();

                    //moved markup pointer position to the selection start
                    txtRange.moveStart("character", offset);
                    // Collapsing to the start turns the range into a caret, and select makes it
                    // the document's selection.
                    txtRange.collapse(true);
                    txtRange.select();

                    Common.ReleaseComObject(txtRange);
                    Common.ReleaseComObject(elBody);
                }
                catch
                {
                }
            }

            #region IDisposable Members

            /// <summary>
            /// Releases both pointers and drops the document. The keeper is not used again after
            /// this.
            /// </summary>
            public void Dispose()
            {
                if (ptrBegin != null)
                    Common.ReleaseComObject(ptrBegin);
                if (ptrEnd != null)
                    Common.ReleaseComObject(ptrEnd);
                htmlDocument = null;
            }

            #endregion
        }

        /// <summary>
        /// Read by BeginUndoRedoAction and EndUndoRedoAction to decide whether the caret is saved
        /// and restored.
        /// </summary>
        public bool RestoreCursorAfterUndoRedo
        {
            get { return m_restoreCursorAfterUndoRedo; }
            set { m_restoreCursorAfterUndoRedo = value; }
        }

        /// <summary>
        /// Returns null until first set. Null or empty removes the runtime style element. Any other
        /// value is applied only when it differs, so setting the same text twice does nothing the
        /// second time. Both paths rebuild the bookmark-tag style, because that style copies rules
        /// from all sheets, including this one.
        /// </summary>
        public string CSS
        {
            get { return m_cssText; }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    m_cssText = "";
                    RemoveStyle(C1Const.IDs.RuntimeStyleID);
                    RefreshStyleForCustomBookmarkTags();
                    return;
                }
                if (m_cssText != value)
                {
                    m_cssText = value;
                    AddStyle(C1Const.IDs.RuntimeStyleID, m_cssText);
                    RefreshStyleForCustomBookmarkTags();
                }
            }
        }
        #endregion

        #region Internal methods, properties, and fields
        internal NormeRel Editor
        {
            get { return m_editor; }
            set { m_editor = value; }
        }
        /// <summary>
        /// Applied immediately when a document exists, and applied again by UpdateHTMLDocument
        /// after every load.
        /// </summary>
        internal string CustomSelectionCSS
        {
            get { return customSelectionCSS; }
            set
            {
                customSelectionCSS = value ?? String.Empty;
                AddStyle(C1Const.IDs.CustomSelectionStyleID, customSelectionCSS);
            }
        }
        internal string CustomHyperlinkCSS
        {
            get { return customHyperlinkCSS; }
            set
            {
                customHyperlinkCSS = value ?? String.Empty;
                AddStyle(C1Const.IDs.CustomHyperlinkStyleID, customHyperlinkCSS);
            }
        }
        /// <summary>
        /// TableBordersCSS, IframeBordersCSS and AppearanceCSS pass append false. Their style
        /// elements go to the front of the head, so later sheets with equal specificity override
        /// them.
        /// </summary>
        internal string TableBordersCSS
        {
            get { return tableBordersCSS; }
            set
            {
                tableBordersCSS = value ?? String.Empty;
                AddStyle(C1Const.IDs.TableBordersStyleID, tableBordersCSS, false);
            }
        }
        internal string IframeBordersCSS
        {
            get { return iframeBordersCSS; }
            set
            {
                iframeBordersCSS = value ?? String.Empty;
                AddStyle(C1Const.IDs.IframeBordersStyleID, iframeBordersCSS, false);
            }
        }
        internal string AppearanceCSS
        {
            get { return appearanceCSS; }
            set
            {
                appearanceCSS = value ?? String.Empty;
                AddStyle(C1Const.IDs.FontStyleID, appearanceCSS, false);
            }
        }

        /// <summary>
        /// Clears all three load flags. LoadFromString calls it before each load, so its wait loop
        /// and UpdateHTMLDocument start over.
        /// </summary>
        internal void ResetFlags()
        {
            m_documentLoaded = false;
            m_tempDocumentLoaded = false;
            m_forceCompleteState = false;
        }

        /// <summary>
        /// Linear search by id. It returns the first sheet whose id matches exactly, or null.
        /// </summary>
        IHTMLStyleSheet FindStyleSheet(IHTMLStyleSheetsCollection styleSheets, string id)
        {
            foreach (IHTMLStyleSheet _sheet in styleSheets)
            {
                if (_sheet.id == id)
                    return _sheet;
            }
            return null;
        }

        /// <summary>
        /// Searches only direct children, not deeper descendants. Nodes without an attributes
        /// collection or an id value are skipped.
        /// </summary>
        IHTMLDOMNode FindChildNode(IHTMLDOMNode parentNode, string id)
        {
            foreach (IHTMLDOMNode _childItem in parentNode.childNodes)
            {
                IHTMLDOMAttribute _idNode = _childItem.attributes != null ?
                    _childItem.attributes.item("id") as IHTMLDOMAttribute : null;
                if (_idNode != null && _idNode.nodeValue != null &&
                    _idNode.nodeValue.ToString() == id)
                    return _childItem;
            }
            return null;
        }

        /// <summary>
        /// Scans the root element's children for a head tag, comparing without regard to case. It
        /// returns null when there is no document or no head.
        /// </summary>
        IHTMLDOMNode FindHeadNode()
        {
            if (browser.Document == null)
                return null;
            foreach (IHTMLElement he in (browser.Document as IHTMLDocument3).documentElement.children as IHTMLElementCollection)
            {
                if (String.Compare(he.tagName, "head", true) == 0)
                    return he as IHTMLDOMNode;
            }
            return null;
        }

        /// <summary>
        /// Locks notifications so removing a style element is not reported as an edit. The unlock
        /// in finally restores the dirty-range registration even if the DOM call throws.
        /// </summary>
        internal void RemoveStyle(string styleID)
        {
            if (browser.Document == null)
                return;
            LockNotifyChanges();
            try
            {
                IHTMLDOMNode headNode = FindHeadNode();
                IHTMLDOMNode headChild = FindChildNode(headNode, styleID);
                if (headNode != null && headChild != null)
                {
                    headNode.removeChild(headChild);
                    headChild = null;
                }
            }
            finally
            {
                UnlockNotifyChanges();
            }
        }

        /// <summary>
        /// Appends the style element at the end of the head.
        /// </summary>
        internal void AddStyle(string styleID, string cssText)
        {
            AddStyle(styleID, cssText, true);
        }

        /// <summary>
        /// Takes a notification lock only when none is held, and releases it in finally only in
        /// that case. With no document it does nothing.
        /// </summary>
        internal void AddStyle(string styleID, string cssText, bool append)
        {
            if (browser.Document == null)
                return;
            bool lockExisted = m_lockNotifyChangesCount > 0;
            if (!lockExisted)
                LockNotifyChanges();
            try
            {
                {
                    IHTMLDocument2 doc = browser.Document as IHTMLDocument2;
                    IHTMLStyleSheetsCollection contentSheets =
                           doc.styleSheets as IHTMLStyleSheetsCollection;
                    // Reuses an existing sheet with this id. A new style element is created only
                    // when none exists and a head is found. With no head and no sheet, nothing is
                    // written.
                    IHTMLStyleSheet styleSheet = FindStyleSheet(contentSheets, styleID);
                    IHTMLDOMNode headNode = FindHeadNode();
                    if (headNode != null && styleSheet == null)
                    {
                        IHTMLElement ssh = doc.createElement("style");
                        ssh.setAttribute("id", styleID, 0);
                        ssh.setAttribute("type", "text/css", 0);
                        IHTMLDOMNode shNode = (object)ssh as IHTMLDOMNode;
                        IHTMLDOMNode firstChild = headNode.firstChild;
                        // The element is appended before it is moved, so GetLastStyleSheet picks
                        // it up as the newest sheet. Only afterwards is it placed in front of the
                        // original first child of head.
                        headNode.appendChild(shNode);
                        styleSheet = Common.GetLastStyleSheet(contentSheets);
                        // how put at start of children
                        if (!append && firstChild != null)
                            headNode.insertBefore(shNode, firstChild);
                    }
                    // Null text is written as empty, which empties the sheet but keeps its
                    // element.
                    if (styleSheet != null)
                        styleSheet.cssText = cssText ?? String.Empty;
                }
            }
            finally
            {
                if (!lockExisted)
                    UnlockNotifyChanges();
            }
        }

        /// <summary>
        /// Making the body read-only also sets a custom marker attribute. When read-only is turned
        /// off, contenteditable is removed only if that marker is present, so only the change made
        /// here is undone. The whole change runs under a notification lock.
        /// </summary>
        private void UpdateReadOnly()
        {
            if (browser.Document == null)
                return;
            LockNotifyChanges();
            try
            {
                IHTMLElement body = (browser.Document as IHTMLDocument2).body;
                if (body != null)
                {
                    if (m_readOnly)
                    {
                        Common.SetHTMLAttribute(body, "contenteditable", "false");
                        Common.SetHTMLAttribute(body, Const.CustomAttributes.C1ContentEditable, "false");
                    }
                    else
                    {
                        if (Common.HasHTMLAttribute(body, Const.CustomAttributes.C1ContentEditable))
                        {
                            Common.RemoveHTMLAttribute(body, "contenteditable");
                            Common.RemoveHTMLAttribute(body, Const.CustomAttributes.C1ContentEditable);
                        }
                    }
                    Common.ReleaseComObject(body);
                }
            }
            finally
            {
                UnlockNotifyChanges();
            }
        }

        /// <summary>
        /// Gates the dirty-range check in onselectionchange.
        /// </summary>
        internal bool CheckChangesAtSelectionChanged
        {
            get { return m_isSelectionChanged; }
            set { m_isSelectionChanged = value; }
        }

        /// <summary>
        /// When true, URL auto-detection is switched off after load and dragged data is converted
        /// for a text-only editor.
        /// </summary>
        internal bool IsTextOnlyBrowser
        {
            get { return m_isTextOnlyBrowser; }
            set { m_isTextOnlyBrowser = value; }
        }

        /// <summary>
        /// The first call creates the receiver and subscribes its four handlers. Later calls only
        /// disconnect it from the previous document. Every call then connects it to
        /// m_iHTMLDocument, so that field must already be set.
        /// </summary>
        internal void RegisterElementActions()
        {
            if (m_eventReceiver == null)
            {
                m_eventReceiver = new EventReceiverHTMLDocument();
                m_eventReceiver.OnPropertyChange += new EventReceiverHTMLDocument.OnDocumentEventHandler(onpropertychange_handler);
                m_eventReceiver.OnBeforeCut += new EventReceiverHTMLDocument.OnDocumentEventHandler(onbeforecut_handler);
                m_eventReceiver.OnBeforeCopy += new EventReceiverHTMLDocument.OnDocumentEventHandler(onbeforecopy_handler);
                m_eventReceiver.OnBeforePaste += new EventReceiverHTMLDocument.OnDocumentEventHandler(onbeforepaste_handler);
            }
            else
                m_eventReceiver.Disconnect();
            m_eventReceiver.Connect(m_iHTMLDocument);
        }

        /// <summary>
        /// Disconnects but keeps the receiver for reuse. It does nothing if none was created.
        /// </summary>
        internal void UnregisterElementActions()
        {
            if (m_eventReceiver != null)
                m_eventReceiver.Disconnect();
        }

        internal void AddElementEventHandler(IHTMLElement element)
        {
            AddElementEventHandler(element, false);
        }

        /// <summary>
        /// Needs RegisterElementActions to have run, because it uses m_eventReceiver directly. With
        /// withChildren set, it also adds every descendant listed in element.all and releases each
        /// wrapper after adding it.
        /// </summary>
        internal void AddElementEventHandler(IHTMLElement element, bool withChildren)
        {
            m_eventReceiver.Add(element);
            if (withChildren)
            {
                foreach (IHTMLElement allElements in element.all as IHTMLElementCollection)
                {
                    m_eventReceiver.Add(allElements);
                    Common.ReleaseComObject(allElements);
                }
            }
        }

        internal void RemoveElementEventHandler(IHTMLElement element)
        {
            RemoveElementEventHandler(element, false);
        }

        /// <summary>
        /// Mirror of AddElementEventHandler, with the same need for an existing receiver.
        /// </summary>
        internal void RemoveElementEventHandler(IHTMLElement element, bool withChildren)
        {
            m_eventReceiver.DisconnectElement(element);
            if (withChildren)
            {
                foreach (IHTMLElement allElements in element.all as IHTMLElementCollection)
                {
                    m_eventReceiver.DisconnectElement(allElements);
                    Common.ReleaseComObject(allElements);
                }
            }
        }

        /// <summary>
        /// The flag keeps the before-cut, before-copy and before-paste handlers from reacting to
        /// events the query may fire. Any COM failure, or having no document, yields false.
        /// </summary>
        internal bool CommandEnabled(string commandName)
        {
            if (m_iHTMLDocument != null)
            {
                m_execCommandCallNow = true;
                try
                {
                    return m_iHTMLDocument.queryCommandEnabled(commandName);
                }
                catch
                {
                    return false;
                }
                finally
                {
                    m_execCommandCallNow = false;
                }
            }
            return false;
        }

        internal void RaiseOnDocumentContentReloaded()
        {
            if (onDocumentContentReloaded != null)
                onDocumentContentReloaded(this, EventArgs.Empty);
        }

        internal void RaiseOnNotifyExternalChange(IMarkupPointer pointer1, IMarkupPointer pointer2)
        {
            if (onNotifyExternalChange != null)
                onNotifyExternalChange(this, new NotifyChangeEventArgs(pointer1, pointer2));
        }

        /// <summary>
        /// Returns the underlying ActiveX object of the hosted browser control.
        /// </summary>
        internal object GetActiveXBrowser()
        {
            return browser.GetOcx();
        }

        /// <summary>
        /// Read by UpdateHTMLDocument to decide whether the caret is moved to the start and the
        /// body focused after each load.
        /// </summary>
        internal bool SetFocusAfterLoading
        {
            get { return focusAfterLoading; }
            set { focusAfterLoading = value; }
        }

        internal bool NeedToRestoreElementSelection
        {
            get { return restoreSelectedElementSelection; }
            set { restoreSelectedElementSelection = value; }
        }

        /// <summary>
        /// Does nothing without a document. Paste goes through IDM_PASTE instead of execCommand.
        /// For PasteAsText, every CRLF in the clipboard text is doubled, so "a\r\nb" becomes
        /// "a\r\n\r\nb", and the text is passed as the paste argument. Cut, Copy and both paste
        /// paths call the matching before-handler first, so the change is classified correctly.
        /// </summary>
        internal void ExecuteCommand(string command)
        {
            if (m_iHTMLDocument != null)
            {
                if (command == "PasteAsText")
                {
                    String text = System.Windows.Forms.Clipboard.GetText();
                    if (text != null)
                    {
                        // Unlike CommandEnabled, m_execCommandCallNow is false here, so the
                        // handler call below does set the paste flag.
                        text = text.Replace("\r\n", "\r\n\r\n");
                        onbeforepaste_handler(null);
                        Common.ExecuteCommand(m_iHTMLDocument, MSHTML_COMMAND_IDS.IDM_PASTE, text);
                        return;
                    }
                }
                else
                {
                    if (command == "Paste")
                    {
                        //don't use m_iHTMLDocument.execCommand here
                        onbeforepaste_handler(null);
                        Common.ExecuteCommand(m_iHTMLDocument, MSHTML_COMMAND_IDS.IDM_PASTE, null);
                        return;
                    }
                    if (command == "Cut")
                        onbeforecut_handler(null);
                    else if (command == "Copy")
                        onbeforecopy_handler(null);
                    m_iHTMLDocument.execCommand(command, false, null);
                }
            }
        }

        /// <summary>
        /// Writes a sheet that copies every anchor rule onto the custom bookmark and hyperlink
        /// tags, under its own id. It does nothing without a document.
        /// </summary>
        internal void RefreshStyleForCustomBookmarkTags()
        {
            if (browser.Document == null)
                return;
            string htmlStyles = GetStyleSelectors();
            AddStyle(C1Const.IDs.StyleForCustomBookmarkTagsID, htmlStyles);
        }

        /// <summary>
        /// Collects rules from every sheet except the bookmark, selection and hyperlink sheets.
        /// Excluding its own output keeps earlier copies from being copied again. Each selector
        /// list is lowercased and split on commas. Only anchor selectors are mapped, and each
        /// mapped group is emitted as "selectors{ declarations } ".
        /// </summary>
        private string GetStyleSelectors()
        {
            StringBuilder styleSelectorsPrefix = new StringBuilder();
            IHTMLStyleSheetsCollection styleSheets = m_iHTMLDocument.styleSheets as IHTMLStyleSheetsCollection;
            for (int i = 0; i < styleSheets.length; i++)
            {

                IHTMLStyleSheet styleSheet = Common.GetStyleSheet(styleSheets, i);
                if (styleSheet != null &&
                    string.Compare(styleSheet.id, C1Const.IDs.StyleForCustomBookmarkTagsID, true) != 0 &&
                    string.Compare(styleSheet.id, C1Const.IDs.CustomSelectionStyleID, true) != 0 &&
                    string.Compare(styleSheet.id, C1Const.IDs.CustomHyperlinkStyleID, true) != 0)
                {
                    IHTMLStyleSheetRulesCollection styleSheetRules = styleSheet.rules;
                    for (int j = 0; j < styleSheetRules.length; j++)
                    {
                        IHTMLStyleSheetRule rule = styleSheetRules.item(j) as IHTMLStyleSheetRule;
                        string cssCode = rule.selectorText != null ? rule.selectorText.ToLowerInvariant() : string.Empty;

                        string[] cssSelectors = cssCode.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        StringBuilder cssSelector = new StringBuilder();
                        foreach (string item in cssSelectors)
                            AddCSSSelector(item.Trim(), cssSelector);

                        // Rules with no anchor selector, or with no style, add nothing.
                        if (cssSelector.Length > 0 && rule.style != null)
                            styleSelectorsPrefix.Append(cssSelector).Append("{ ").Append(rule.style.cssText).Append(" } ");
                        Common.ReleaseComObject(rule);
                    }
                    Common.ReleaseComObject(styleSheetRules);
                    Common.ReleaseComObject(styleSheet);
                }
            }
            Common.ReleaseComObject(styleSheets);

            return styleSelectorsPrefix.ToString();
        }

        /// <summary>
        /// Accepts only a bare "a", "a." plus a class, or "a#" plus an id. Anything else is
        /// skipped, including "a:hover" and "p a". The leading "a" is dropped and the rest is
        /// attached to both custom tags, with the colon escaped as "\:" because the tags carry a
        /// namespace prefix. For example, "a.note" yields the bookmark tag plus ".note" and the
        /// hyperlink tag plus ".note".
        /// </summary>
        private void AddCSSSelector(string item, StringBuilder cssSelector)
        {
            // a and a.  and a#
            if (string.Equals(item, "a") || item.StartsWith("a.") || item.StartsWith("a#"))
                item = item.Remove(0, 1);
            else
                return;

            if (cssSelector.Length > 0)
                cssSelector.Append(", ");
            cssSelector.Append(C1Const.Namespaces.C1Prefix).Append("\\:");
            cssSelector.Append(C1Const.CustomTags.C1Bookmark).Append(item.Length > 0 ? item : "");
            cssSelector.Append(", ");
            cssSelector.Append(C1Const.Namespaces.C1Prefix).Append("\\:");
            cssSelector.Append(C1Const.CustomTags.C1Hyperlink).Append(item.Length > 0 ? item : "");
        }

        #region Clipboard support
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Joins the clipboard-viewer chain once a window handle exists, remembering the next
            // viewer to forward messages to.
            m_nextClipboardViewer = WinApis.SetClipboardViewer(Handle);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Leaves the chain before the handle disappears, linking the previous viewer to the
            // next one.
            WinApis.ChangeClipboardChain(Handle, m_nextClipboardViewer);
            base.OnHandleDestroyed(e);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WinApis.WM_DRAWCLIPBOARD:
                    // Both flags become true unless this document's cut or copy produced the new
                    // content. The cut flag is cleared, so it applies to only one clipboard
                    // update. Only content produced here raises onClipboardChanged.
                    m_controlStarted = m_pasteMode = !m_onCutLastTime;
                    m_onCutLastTime = false;

                    if (!m_controlStarted && onClipboardChanged != null)
                        onClipboardChanged(this, EventArgs.Empty);

                    // Pass the WM_DRAWCLIPBOARD message on to next window in chain.
                    WinApis.SendMessage(m_nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    break;

                case WinApis.WM_CHANGECBCHAIN:
                    // When the next viewer leaves, its successor from LParam becomes the new next
                    // viewer. Otherwise the message is passed on. Neither clipboard message
                    // reaches the base WndProc.
                    if (m.WParam == m_nextClipboardViewer)
                        m_nextClipboardViewer = m.LParam;
                    else
                    {
                        // Pass the WM_CHANGECBCHAIN message on to the next viewer.
                        WinApis.SendMessage(m_nextClipboardViewer, m.Msg, m.WParam, m.LParam);
                    }
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #endregion

        #region Disposal
        /// <summary>
        /// Order matters. Unadvising uses m_iHTMLDocument, so it runs before the document is
        /// released, and handlers are removed before the receiver is disposed. COM release failures
        /// are ignored so the browser control is still disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_undoRedoCursorKeeper != null)
                    m_undoRedoCursorKeeper.Dispose();

                if (m_eventReceiver != null)
                {
                    m_eventReceiver.OnPropertyChange -= new EventReceiverHTMLDocument.OnDocumentEventHandler(onpropertychange_handler);
                    m_eventReceiver.OnBeforeCut -= new EventReceiverHTMLDocument.OnDocumentEventHandler(onbeforecut_handler);
                    m_eventReceiver.OnBeforeCopy -= new EventReceiverHTMLDocument.OnDocumentEventHandler(onbeforecopy_handler);
                    m_eventReceiver.OnBeforePaste -= new EventReceiverHTMLDocument.OnDocumentEventHandler(onbeforepaste_handler);
                    ((IDisposable)m_eventReceiver).Dispose();
                }

                CleanupDocumentFrame();
                UnadviseIPropertyNotifySink();
                try
                {
                    if (m_iDropTarget != null)
                        Common.ReleaseComObject(m_iDropTarget);
                    if (m_iHTMLDocument != null)
                        Common.ReleaseComObject(m_iHTMLDocument);
                }
                catch
                {
                }

                if (browser != null)
                {
                    browser.Dispose();
                    browser = null;
                }

                m_iDropTarget = null;
                m_eventReceiver = null;
                m_iHTMLDocument = null;
                m_editor = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Installs this object as the browser's client site, which is how the browser finds the UI
        /// handler, drop target and ambient properties. It then loads a blank page, pumps messages
        /// until it is complete and advises the property sink. Any exception is swallowed and
        /// leaves m_frameCreated false, so the next load tries again.
        /// </summary>
        private void CreateDocumentFrame()
        {
            try
            {
                (browser.GetOcx() as IOleObject).SetClientSite(this);
                browser.Navigate("about:blank");
                while (browser.ReadyState != tagREADYSTATE.READYSTATE_COMPLETE)
                {
                    Thread.Sleep(1);
                    Application.DoEvents();
                }
                AdviseIPropertyNotifySink();
                m_frameCreated = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called from onreadystatechange and from LoadFromString's fallback. It does nothing
        /// before a frame exists or after a load is already complete.
        /// </summary>
        private void UpdateHTMLDocument()
        {
            if (!m_frameCreated)
                return;
            if (m_documentLoaded)
                return;

            // Recorded on every call, so LoadFromString can tell the browser reached interactive
            // before it forces completion.
            m_tempDocumentLoaded = browser.ReadyState == tagREADYSTATE.READYSTATE_INTERACTIVE;
            if (m_forceCompleteState || // after LoadFromString for slower PC
                browser.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE)
            {
                if (m_iHTMLDocument != null)
                    Common.ReleaseComObject(m_iHTMLDocument);
                m_iHTMLDocument = browser.Document as IHTMLDocument2;
                // The document's own readyState must also be complete unless completion is being
                // forced.
                if (m_forceCompleteState || m_iHTMLDocument.readyState == "complete")
                {
                    m_documentLoaded = true;
                    // UpdateDocument must run before the styles are applied, because it sets up
                    // the markup container and event receiver for the new document.
                    UpdateDocument();
                    // CSS may be set before document creation, in this case default CSS will be replaced with setting CSS in loaded document
                    AddStyle(C1Const.IDs.RuntimeStyleID, m_cssText);
                    AddStyle(C1Const.IDs.CustomSelectionStyleID, customSelectionCSS);
                    AddStyle(C1Const.IDs.CustomHyperlinkStyleID, customHyperlinkCSS);
                    AddStyle(C1Const.IDs.TableBordersStyleID, tableBordersCSS, false);
                    AddStyle(C1Const.IDs.IframeBordersStyleID, this.iframeBordersCSS, false);
                    AddStyle(C1Const.IDs.FontStyleID, appearanceCSS, false);
                    if (ShowComments)
                    {
                        // With comments shown, an empty selected-comment sheet is also created so
                        // it exists under its id. Without comments, the no-comments CSS replaces
                        // the comment sheet.
                        AddStyle(C1Const.IDs.CommentStyleSheet, m_editor.CommentSupport.CSS);
                        AddStyle(C1Const.IDs.SelectedCommentStyleSheet, "");
                    }
                    else
                        AddStyle(C1Const.IDs.CommentStyleSheet, m_editor.CommentSupport.CSSNoComments);
                    // Runs after all other sheets are in place, because it copies anchor rules
                    // from them.
                    RefreshStyleForCustomBookmarkTags();
                    UpdateReadOnly();
                    if (focusAfterLoading)
                    {
                        // Focus is checked first so that, if moving the caret pulls focus out of
                        // the form, the form can be brought to the front.
                        System.Windows.Forms.Form topForm = FindForm();
                        bool hasFocus = topForm != null ? topForm.ContainsFocus : false;
                        // Collapses the selection to the start of the document. The body is then
                        // focused with m_execCommandCallNow set, so the before-event handlers
                        // ignore it.
                        Common.SetSelection(Document, 0, 0); // don't use m_iHTMLDocument, document always change while editing
                        try
                        {
                            m_execCommandCallNow = true;
                            ((Document.body as IHTMLElement2) as IHTMLElement2).focus();
                        }
                        finally
                        {
                            m_execCommandCallNow = false;
                        }
                        if (hasFocus && !topForm.ContainsFocus)
                        {
                            topForm.BringToFront();
                        }
                    }
                    if (onDocumentLoaded != null)
                        onDocumentLoaded(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raises this control's Click event.
        /// </summary>
        public void ExecClick()
        {
            OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Markup pointers and the dirty-range registration are created before the event receiver
        /// is connected. A selection-change event with no event object announces the new document.
        /// Auto URL detection is then set to the inverse of IsTextOnlyBrowser, and live resize is
        /// switched off.
        /// </summary>
        private void UpdateDocument()
        {
            UpdateAdvice();
            RegisterElementActions();
            if (onSelectionChanged != null)
                onSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
            IHTMLDocument2 doc = m_iHTMLDocument;
            Common.ExecuteCommand(doc, MSHTML_COMMAND_IDS.IDM_AUTOURLDETECT_MODE, !IsTextOnlyBrowser, false);
            Common.ExecuteCommand(doc, MSHTML_COMMAND_IDS.IDM_LIVERESIZE, false);
        }

        /// <summary>
        /// Looks up the connection point for the fixed GUID on the current browser document and
        /// advises this object. The cookie is kept for UnadviseIPropertyNotifySink.
        /// </summary>
        private void AdviseIPropertyNotifySink()
        {
            Guid guidPropNotifySink =
                new Guid("3050f613-98b5-11cf-bb82-00aa00bdce0b");
            System.Runtime.InteropServices.ComTypes.IConnectionPoint icp;
            (browser.Document as System.Runtime.InteropServices.ComTypes.IConnectionPointContainer).FindConnectionPoint(
                   ref guidPropNotifySink, out icp);
            icp.Advise(this, out m_cookiePropNotifySink);
        }

        /// <summary>
        /// Creates two fresh markup pointers on the new document. It then registers this object as
        /// the change sink of its markup container, so IHTMLChangeSink.Notify is called when markup
        /// changes.
        /// </summary>
        private void UpdateAdvice()
        {
            m_iMarkupServices = m_iHTMLDocument as IMarkupServices;
            m_iMarkupServices.CreateMarkupPointer(out m_mpBegin);
            m_iMarkupServices.CreateMarkupPointer(out m_mpEnd);

            m_iMarkupContainer =
                   Common.QueryInterface(m_iHTMLDocument,
                   typeof(IMarkupContainer2).GUID) as IMarkupContainer2;
            m_iMarkupContainer.RegisterForDirtyRange(this, out m_markupContainerCookie);
        }

        /// <summary>
        /// Ignored before load and while locked. Subscribers get the source element and property
        /// name. Outside undo/redo, the Changed events are raised with false.
        /// </summary>
        private void onpropertychange_handler(IHTMLEventObj e)
        {
            if (!m_documentLoaded || m_lockNotifyChangesCount > 0)
                return;
            if (onNotifyChange != null)
            {
                IHTMLEventObj2 obj2 = e as IHTMLEventObj2;
                onNotifyChange(this, new NotifyChangeEventArgs(e.SrcElement, obj2.propertyName));
            }
            if (!m_onUndoRedo)
                UpdateHTMLDocNoLock(false);
        }

        /// <summary>
        /// Cut and copy set the same flag. The next WM_DRAWCLIPBOARD reads it to tell that this
        /// document produced the clipboard content, and GetChangeType reads it too.
        /// </summary>
        private void onbeforecut_handler(IHTMLEventObj e)
        {
            if (m_execCommandCallNow)
                return;
            m_onCutLastTime = true;
        }

        private void onbeforecopy_handler(IHTMLEventObj e)
        {
            if (m_execCommandCallNow)
                return;
            m_onCutLastTime = true;
        }

        /// <summary>
        /// Marks the next reported change as a paste, unless this code is currently running its own
        /// command.
        /// </summary>
        private void onbeforepaste_handler(IHTMLEventObj e)
        {
            if (m_execCommandCallNow)
                return;
            m_onPasteLastTime = true;
        }

        /// <summary>
        /// Releases the markup pointers and container and unregisters the dirty range when a cookie
        /// is held. A failed unregister is ignored and leaves its cookie in place. Every field is
        /// nulled, so UpdateAdvice can rebuild them for the next document.
        /// </summary>
        private void CleanupDocumentFrame()
        {
            if (m_mpBegin != null)
            {
                Common.ReleaseComObject(m_mpBegin);
                m_mpBegin = null;
            }
            if (m_mpEnd != null)
            {
                Common.ReleaseComObject(m_mpEnd);
                m_mpEnd = null;
            }
            if (m_iMarkupContainer != null)
            {
                if (m_markupContainerCookie != 0)
                {
                    try
                    {
                        m_iMarkupContainer.UnRegisterForDirtyRange(m_markupContainerCookie);
                        m_markupContainerCookie = 0;
                    }
                    catch
                    {
                    }
                }
                Common.ReleaseComObject(m_iMarkupContainer);
                m_iMarkupContainer = null;
            }
            // m_iMarkupServices may reference to one of the previous documents
            if (m_iMarkupServices != null)
                m_iMarkupServices = null;
        }

        /// <summary>
        /// The cookie is reset to 0 whether Unadvise succeeds or throws, so it is never attempted
        /// twice.
        /// </summary>
        private void UnadviseIPropertyNotifySink()
        {
            try
            {
                if (m_iHTMLDocument != null && m_cookiePropNotifySink != 0)
                {
                    (m_iHTMLDocument as IOleObject).Unadvise((uint)m_cookiePropNotifySink);
                    m_cookiePropNotifySink = 0;
                }
            }
            catch
            {
                m_cookiePropNotifySink = 0; // just ignore
            }
        }

        /// <summary>
        /// With the existing flag values, DownloadOnly gives 0x1F80, ShowImages gives 0x1010 and
        /// ShowAllMedia gives 0x0070. An unknown mode leaves the current value unchanged.
        /// </summary>
        private void UpdateDownloadLevel()
        {
            switch (m_mode)
            {
                case D2HWebBrowserModes.Default:
                    m_dlControl = 0;
                    break;

                case D2HWebBrowserModes.DownloadOnly:
                    // DLCTL_NO_SCRIPTS|DLCTL_NO_JAVA|DLCTL_NO_RUNACTIVEXCTLS|DLCTL_NO_DLACTIVEXCTLS|DLCTL_DOWNLOADONLY|DLCTL_NO_FRAMEDOWNLOAD
                    m_dlControl = 0x0080 | 0x0100 | 0x0200 | 0x0400 | 0x0800 | 0x1000;
                    break;

                case D2HWebBrowserModes.ShowImages:
                    // DLCTL_DLIMAGES|DLCTL_NO_FRAMEDOWNLOAD
                    m_dlControl = 0x0010 | 0x1000;
                    break;

                case D2HWebBrowserModes.ShowAllMedia:
                    // DLCTL_DLIMAGES|DLCTL_VIDEOS|DLCTL_BGSOUNDS
                    m_dlControl = 0x0010 | 0x0020 | 0x0040;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Pulls the pending dirty range into m_mpBegin and m_mpEnd and clears it. It returns true
        /// only when both pointers are positioned, meaning markup changed since the last clear.
        /// </summary>
        private bool ChangeRangeDirection()
        {
            m_iMarkupContainer.GetAndClearDirtyRange(
                   m_markupContainerCookie, m_mpBegin, m_mpEnd);
            bool beginPositioned;
            m_mpBegin.IsPositioned(out beginPositioned);
            bool endPositioned;
            m_mpEnd.IsPositioned(out endPositioned);
            return beginPositioned && endPositioned;
        }

        /// <summary>
        /// Central change notifier. It returns at once while locked. Otherwise it holds one lock
        /// level itself, so edits made by subscribers do not re-enter. It then pumps messages until
        /// the document settles, and only the outermost call, with the count back at 0 and outside
        /// undo/redo, raises the Changed events. For example, a call re-entered during DoEvents
        /// brings the count to 2, and only the outer call reaches 0 and raises.
        /// </summary>
        private void EvokeDocumentChangeBody()
        {
            if (m_lockNotifyChangesCount > 0)
                return;
            try
            {
                // prevent recursion calls
                ++m_lockNotifyChangesCount;
                m_notifyChangesCount = m_notifyChangesCount + 1;
                if (onNotifyChange != null)
                {
                    CaretInfo ci = null;
                    try
                    {
                        // Captures caret information for the arguments. The dirty range is then
                        // dropped while subscribers run, so their own edits are not queued as a
                        // new change.
                        ci = new CaretInfo(m_iHTMLDocument);
                        m_iMarkupContainer.UnRegisterForDirtyRange(m_markupContainerCookie);
                        if (restoreSelectedElementSelection)
                        {
                            restoreSelectedElementSelection = false;
                            // After SnapRect replaced an element, the element between the dirty
                            // pointers is selected again.
                            IHTMLElement elSelected = Common.GetElementByPointers(m_iHTMLDocument, m_mpBegin, m_mpEnd);
                            if (elSelected != null)
                            {
                                Common.SelectHtmlElement(elSelected);
                                Common.ReleaseComObject(elSelected);
                            }
                        }

                        // The flags for content from outside, paste origin and change type are
                        // read here. Paste and drop are then cleared for the next change.
                        // m_controlStarted is cleared too.
                        onNotifyChange(this,
                            new NotifyChangeEventArgs(ci, m_mpBegin, m_mpEnd, !m_onUndoRedo, m_undoRedoChangeDescription, m_controlStarted || (m_onPasteLastTime && m_pasteMode), m_onPasteLastTime, GetChangeType()));
                        m_controlStarted = false;
                        m_onPasteLastTime = false;
                        m_onDropLastTime = false;
                    }
                    finally
                    {
                        try
                        {
                            // Always registers again with a new cookie, even if a subscriber
                            // threw. The lock level taken above is released in the same finally.
                            m_iMarkupContainer.RegisterForDirtyRange(this, out m_markupContainerCookie);
                        }
                        catch
                        {
                        }
                        --m_lockNotifyChangesCount;
                        if (ci != null)
                            ci.Dispose();
                    }
                }
                else
                    --m_lockNotifyChangesCount;
                // Lets images and frames that load after the DOM finish. The loop ends as soon as
                // either the browser or the document reports complete.
                Application.DoEvents();
                // For images and frame which are loaded after DOM create event
                while (browser.ReadyState != tagREADYSTATE.READYSTATE_COMPLETE &&
                    m_iHTMLDocument.readyState != "complete")
                {
                    Thread.Sleep(1);
                    Application.DoEvents();
                }
            }
            finally
            {
                m_notifyChangesCount = m_notifyChangesCount - 1;
            }
            if (!m_onUndoRedo && m_notifyChangesCount == 0)
            {
                UpdateHTMLDocNoLock(m_undoRedoChangeDescription != null);
            }
        }

        /// <summary>
        /// Paste wins over cut, and cut wins over drop. If none of the flags is set, the change is
        /// Generic.
        /// </summary>
        private ChangeNotifyType GetChangeType()
        {
            if (m_onPasteLastTime)
                return ChangeNotifyType.Paste;
            if (m_onCutLastTime)
                return ChangeNotifyType.Cut;
            if (m_onDropLastTime)
                return ChangeNotifyType.Drop;
            return ChangeNotifyType.Generic;
        }

        /// <summary>
        /// onChangedInt always fires before onChanged, each with its own event-arguments object
        /// carrying the same flag.
        /// </summary>
        private void UpdateHTMLDocNoLock(bool addOnEditorQueueToIgnore)
        {
            if (onChangedInt != null)
                onChangedInt(this, new DocumentChangedEventArgs(addOnEditorQueueToIgnore));
            if (onChanged != null)
                onChanged(this, new DocumentChangedEventArgs(addOnEditorQueueToIgnore));
        }
        #endregion

        #region Browser disp-events
        /// <summary>
        /// The browser queries ambient properties by dispid through this object's IDispatch, so
        /// these two methods must keep their DispId attributes. This one returns the flags from
        /// UpdateDownloadLevel.
        /// </summary>
        [DispId(C1.Win.NormeRel.Internal.HTML.DISPID.DISPID_AMBIENT_DLCONTROL)]
        public int Idispatch_Invoke_Handler_DL_Control()
        {
            return m_dlControl;
        }

        [DispId(C1.Win.NormeRel.Internal.HTML.DISPID.DISPID_AMBIENT_USERMODE)]
        public bool Idispatch_Invoke_Handler_Usermode()
        {
            // Reports user mode as true when Edit is false.
            return !m_editable;
        }
        #endregion

        #region IOleClientSite
        /// <summary>
        /// Minimal client site. Only ShowObject reports success, and the other members answer
        /// E_NOTIMPL.
        /// </summary>
        int IOleClientSite.SaveObject()
        {
            return WinApis.E_NOTIMPL;
        }

        int IOleClientSite.GetMoniker(uint dwAssign, uint dwWhichMoniker,
            out IMoniker ppmk)
        {
            ppmk = null;
            return WinApis.E_NOTIMPL;
        }

        int IOleClientSite.GetContainer(out IOleContainer ppContainer)
        {
            ppContainer = null;
            return WinApis.E_NOTIMPL;
        }

        int IOleClientSite.ShowObject()
        {
            return WinApis.S_OK;
        }

        int IOleClientSite.OnShowWindow(bool fShow)
        {
            return WinApis.E_NOTIMPL;
        }

        int IOleClientSite.RequestNewObjectLayout()
        {
            return WinApis.E_NOTIMPL;
        }
        #endregion

        #region IDocHostUIHandler
        /// <summary>
        /// Returning S_OK tells the browser the host handled the menu, so the browser shows none of
        /// its own. The event is only a notification.
        /// </summary>
        int IDocHostUIHandler.ShowContextMenu(uint dwID, ref tagPOINT pt,
            object pcmdtReserved, object pdispReserved)
        {
            try
            {
                if (onShowContextMenu != null)
                    onShowContextMenu(this, EventArgs.Empty);
            }
            catch
            {
            }
            return WinApis.S_OK;
        }

        int IDocHostUIHandler.GetHostInfo(ref DOCHOSTUIINFO info)
        {
            // DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE | DOCHOSTUIFLAG_NO3DOUTERBORDER
            info.dwFlags = 0x00200010;
            return WinApis.S_OK;
        }

        int IDocHostUIHandler.ShowUI(int dwID, IOleInPlaceActiveObject activeObject,
            IOleCommandTarget commandTarget, IOleInPlaceFrame frame,
            IOleInPlaceUIWindow doc)
        {
            return WinApis.S_OK;
        }

        int IDocHostUIHandler.HideUI()
        {
            return WinApis.S_OK;
        }

        int IDocHostUIHandler.UpdateUI()
        {
            return WinApis.S_OK;
        }

        int IDocHostUIHandler.EnableModeless(bool fEnable)
        {
            return WinApis.S_OK;
        }

        int IDocHostUIHandler.OnDocWindowActivate(bool fActivate)
        {
            return WinApis.E_NOTIMPL;
        }

        int IDocHostUIHandler.OnFrameWindowActivate(bool fActivate)
        {
            return WinApis.E_NOTIMPL;
        }

        int IDocHostUIHandler.ResizeBorder(ref tagRECT rect,
            IOleInPlaceUIWindow doc, bool fFrameWindow)
        {
            return WinApis.E_NOTIMPL;
        }

        /// <summary>
        /// S_FALSE leaves every keystroke to the browser's normal handling.
        /// </summary>
        int IDocHostUIHandler.TranslateAccelerator(ref tagMSG msg, ref Guid group,
            uint nCmdID)
        {
            return WinApis.S_FALSE;
        }

        int IDocHostUIHandler.GetOptionKeyPath(out string pbstrKey,
            uint dw)
        {
            // When accessibility is suppressed, the browser is pointed at an option key path under
            // this fixed name. Otherwise no path is returned.
            pbstrKey = m_noAccessibility ? "_D2H_NonExistentKey" : null;
            return WinApis.S_OK;
        }

        /// <summary>
        /// Keeps the browser's own drop target, releasing any earlier one, and hands back this
        /// object. Every drag call therefore passes through this class before it is forwarded.
        /// </summary>
        int IDocHostUIHandler.GetDropTarget(IDropTarget pDropTarget,
            out IDropTarget ppDropTarget)
        {
            if (m_iDropTarget != null)
                Common.ReleaseComObject(m_iDropTarget);
            m_iDropTarget = pDropTarget;
            ppDropTarget = this;
            return WinApis.S_OK;
        }

        int IDocHostUIHandler.GetExternal(out object ppDispatch)
        {
            ppDispatch = null;
            return WinApis.E_NOTIMPL;
        }

        int IDocHostUIHandler.TranslateUrl(uint dwTranslate,
            string strURLIn, out string pstrURLOut)
        {
            pstrURLOut = null;
            return WinApis.E_NOTIMPL;
        }

        int IDocHostUIHandler.FilterDataObject(IDataObject pDO,
            out IDataObject ppDORet)
        {
            ppDORet = null;
            return WinApis.E_NOTIMPL;
        }
        #endregion

        #region IDropTarget
        int IDropTarget.DragEnter(IDataObject pDataObj, uint grfKeyState,
            tagPOINT pt, ref uint pdwEffect)
        {
            // Refusing here with E_FAIL means this drag is not accepted.
            if (!m_allowDrop)
            {
                pdwEffect = (uint)DragDropEffects.None;
                return E_FAIL;
            }

            // m_controlStarted becomes true unless ondragstart fired in this document, and the
            // internal-drag marker is consumed.
            m_controlStarted = !m_icEnter;
            m_icEnter = false;

            bool select = false;
            // The incoming data is converted according to IsTextOnlyBrowser. A null result refuses
            // the drag. The converted object, not the original, goes to the browser.
            m_inputDataObject = Common.GetHTMLDataObject(pDataObj, m_editor, m_isTextOnlyBrowser ? HTMLDataObjectMode.ForTextOnlyEditor : HTMLDataObjectMode.Generic, out select);

            if (m_inputDataObject != null)
            {
                if (onDragEvent != null)
                {
                    NotifyDragEventArgs eEnter = new NotifyDragEventArgs(DragStates.Enter, m_inputDataObject, grfKeyState, pt, pdwEffect);
                    onDragEvent(this, eEnter);
                    pdwEffect = (uint)eEnter.Args.Effect;
                }
                return m_iDropTarget.DragEnter(m_inputDataObject, grfKeyState, pt, ref pdwEffect);
            }
            else
            {
                pdwEffect = (uint)DragDropEffects.None;
                return E_FAIL;
            }
        }

        /// <summary>
        /// Uses the object converted in DragEnter, and lets subscribers adjust the effect before
        /// forwarding.
        /// </summary>
        int IDropTarget.DragOver(uint grfKeyState, tagPOINT pt,
            ref uint pdwEffect)
        {
            if (onDragEvent != null)
            {
                NotifyDragEventArgs e = new NotifyDragEventArgs(DragStates.Over, m_inputDataObject, grfKeyState, pt, pdwEffect);
                onDragEvent(this, e);
                pdwEffect = (uint)e.Args.Effect;
            }
            return m_iDropTarget.DragOver(grfKeyState, pt, ref pdwEffect);
        }

        int IDropTarget.DragLeave()
        {
            // The leave stage uses default event arguments, because no data or position is
            // involved.
            if (onDragEvent != null)
                onDragEvent(this, new NotifyDragEventArgs());
            return m_iDropTarget.DragLeave();
        }

        int IDropTarget.Drop(IDataObject pDataObj, uint grfKeyState,
            tagPOINT pt, ref uint pdwEffect)
        {
            // A nested Drop returns success without doing anything. The flag is cleared in finally
            // however the drop ends.
            if (m_dropInProgress)
                return WinApis.S_OK;
            m_dropInProgress = true;
            try
            {
                if (onBeforeDrop != null)
                {
                    try
                    {
                        // A subscriber can cancel, and its chosen effect is then returned without
                        // forwarding. An exception from a subscriber is ignored, and the drop
                        // continues.
                        NotifyDropEventArgs ye = new NotifyDropEventArgs(m_inputDataObject, m_iDropTarget,
                           grfKeyState, pt, pdwEffect);
                        onBeforeDrop(this, ye);
                        if (ye.Canceled)
                        {
                            pdwEffect = ye.PdwEffect;
                            return WinApis.S_OK;
                        }
                    }
                    catch
                    {
                    }
                }

                if (onDragEvent != null)
                {
                    NotifyDragEventArgs e = new NotifyDragEventArgs(DragStates.Drop, m_inputDataObject, grfKeyState, pt, pdwEffect);
                    onDragEvent(this, e);
                    pdwEffect = (uint)e.Args.Effect;
                }
                // Marks the next reported change as a drop for GetChangeType.
                m_onDropLastTime = true;
                return m_iDropTarget.Drop(m_inputDataObject, grfKeyState, pt, ref pdwEffect);
            }
            finally
            {
                m_dropInProgress = false;
            }
        }
        #endregion

        #region HTML document events
        // document's or body's onchange
        void IHTMLChangeSink.Notify()
        {
            // The pending dirty range is read and cleared before notifying, so the event arguments
            // carry its bounds and the next notification starts empty.
            m_iMarkupContainer.GetAndClearDirtyRange(
                    m_markupContainerCookie, m_mpBegin, m_mpEnd);
            EvokeDocumentChangeBody();
        }

        /// <summary>
        /// These handlers forward the event to onGenericHTMLEvent with its type. The bool-returning
        /// ones return true, which lets the browser's default action proceed.
        /// </summary>
        bool HTMLDocumentEvents2.onhelp(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Help));
            return true;
        }

        bool HTMLDocumentEvents2.onclick(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Click));
            return true;
        }

        bool HTMLDocumentEvents2.ondblclick(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DoubleClick));
            return true;
        }

        void HTMLDocumentEvents2.onkeydown(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyDown));
        }

        void HTMLDocumentEvents2.onkeyup(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyUp));
        }

        bool HTMLDocumentEvents2.onkeypress(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.KeyPress));
            return true;
        }

        void HTMLDocumentEvents2.onmousedown(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseDown));
        }

        void HTMLDocumentEvents2.onmousemove(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseMove));
        }

        void HTMLDocumentEvents2.onmouseup(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseUp));
        }

        void HTMLDocumentEvents2.onmouseout(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseOut));
            // Also raises this control's MouseLeave, since the pointer leaves the document.
            OnMouseLeave(EventArgs.Empty);
        }

        void HTMLDocumentEvents2.onmouseover(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseOver));
        }

        void HTMLDocumentEvents2.onreadystatechange(IHTMLEventObj pEvtObj)
        {
            // Load completion is checked before the event is forwarded, so subscribers see the
            // updated Document.
            UpdateHTMLDocument();
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ReadyState));
        }

        bool HTMLDocumentEvents2.onbeforeupdate(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeUpdate));
            return true;
        }

        void HTMLDocumentEvents2.onafterupdate(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.AfterUpdate));
        }

        bool HTMLDocumentEvents2.onrowexit(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowExit));
            return true;
        }

        void HTMLDocumentEvents2.onrowenter(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowEnter));
        }

        bool HTMLDocumentEvents2.ondragstart(IHTMLEventObj pEvtObj)
        {
            // Lets the next DragEnter know the drag started inside this document.
            this.m_icEnter = true;
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DragStart));
            return true;
        }

        bool HTMLDocumentEvents2.onselectstart(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.SelectStart));
            return true;
        }

        bool HTMLDocumentEvents2.onerrorupdate(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ErrorUpdate));
            return true;
        }

        bool HTMLDocumentEvents2.oncontextmenu(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ContextMenu));
            return true; // return false disables context menu
        }

        bool HTMLDocumentEvents2.onstop(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Stop));
            return true;
        }

        void HTMLDocumentEvents2.onrowsdelete(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowsDelete));
        }

        void HTMLDocumentEvents2.onrowsinserted(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.RowInserted));
        }

        void HTMLDocumentEvents2.oncellchange(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.CellChange));
        }

        void HTMLDocumentEvents2.onpropertychange(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.PropertyChange));
        }

        void HTMLDocumentEvents2.ondatasetchanged(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DatasetChanged));
        }

        void HTMLDocumentEvents2.ondataavailable(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DataAvailable));
        }

        void HTMLDocumentEvents2.ondatasetcomplete(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.DatasetComplete));
        }

        void HTMLDocumentEvents2.onbeforeeditfocus(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeEditFocus));
        }

        void HTMLDocumentEvents2.onselectionchange(IHTMLEventObj pEvtObj)
        {
            // Ignored while locked, during undo/redo and while a change notification is running.
            // Otherwise the selection event would fire for changes this class makes itself.
            if (m_lockNotifyChangesCount > 0 || m_onUndoRedo || m_notifyChangesCount > 0)
                return;
            if (browser.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE &&
                m_iHTMLDocument.readyState == "complete")
            {
                // When enabled, a pending dirty range is reported as an edit instead of a
                // selection change, and the selection event is skipped.
                if (m_isSelectionChanged)
                {
                    if (ChangeRangeDirection())
                    {
                        EvokeDocumentChangeBody();
                        return;
                    }
                }
                if (onSelectionChanged != null)
                    onSelectionChanged(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.SelectionChange));
            }
        }

        bool HTMLDocumentEvents2.oncontrolselect(IHTMLEventObj pEvtObj)
        {
            // In design mode, choosing a comment or marker element opens the comment editor.
            // Returning false prevents the element from being selected as a control.
            if (pEvtObj.SrcElement != null && m_editor.Mode == EditorManagingMode.Design
                && CommentSupport.IsCommentOrMarkerElement(pEvtObj.SrcElement))
            {
                m_editor.CommentSupport.Edit(pEvtObj.SrcElement);
                return false;
            }

            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.ControlSelect));
            return true;
        }

        bool HTMLDocumentEvents2.onmousewheel(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.MouseWheel));
            return true;
        }

        void HTMLDocumentEvents2.onfocusin(IHTMLEventObj pEvtObj)
        {
            // Tracks focus inside the document for the Focused property.
            this.m_hasInnerControlFocus = true;
            if (onFocusIn != null)
                onFocusIn(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.FocusIn));
        }

        void HTMLDocumentEvents2.onfocusout(IHTMLEventObj pEvtObj)
        {
            this.m_hasInnerControlFocus = false;
            if (onFocusOut != null)
                onFocusOut(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.FocusOut));
        }

        void HTMLDocumentEvents2.onactivate(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Activate));
        }

        void HTMLDocumentEvents2.ondeactivate(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.Deactivate));
        }

        bool HTMLDocumentEvents2.onbeforeactivate(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeActivate));
            return true;
        }

        bool HTMLDocumentEvents2.onbeforedeactivate(IHTMLEventObj pEvtObj)
        {
            if (onGenericHTMLEvent != null)
                onGenericHTMLEvent(this, new HtmlEventEventArgs(pEvtObj, HtmlEventTypes.BeforeDeactivate));
            return true;
        }
        #endregion

        #region IHTMLEditHost
        /// <summary>
        /// Called by the browser while an element is being resized. The new width, and the height
        /// for anything but a table, are written as attributes. For object and iframe elements,
        /// inline sizes are removed and the element is rebuilt from its own outerHTML. The flag
        /// makes the next change notification select it again. Any failure returns S_FALSE.
        /// </summary>
        int IHTMLEditHost.SnapRect(IHTMLElement pIElement,
            ref tagRECT prcNew, int eHandle)
        {
            try
            {
                pIElement.setAttribute("width", prcNew.Right - prcNew.Left, 0);
                if (!(pIElement is IHTMLTable))
                    pIElement.setAttribute("height", prcNew.Bottom - prcNew.Top, 0);

                if (pIElement.tagName.ToLowerInvariant() == "object" || pIElement.tagName.ToLowerInvariant() == "iframe")
                {
                    pIElement.style.removeAttribute("width", 0);
                    pIElement.style.removeAttribute("height", 0);
                    pIElement.outerHTML = pIElement.outerHTML;
                    restoreSelectedElementSelection = true;
                }
                return WinApis.S_OK;
            }
            catch
            {
                return WinApis.S_FALSE;
            }
        }
        #endregion

        #region IServiceProvider
        /// <summary>
        /// Offers only the edit-host service, which is how the browser finds SnapRect. Any other
        /// service or interface request gets E_NOINTERFACE.
        /// </summary>
        int IServiceProvider.QueryService(ref Guid sid, ref Guid iid,
            out IntPtr service)
        {
            if (sid == Iid_Clsids.SID_SHTMLEditHost && // service id
            iid == Iid_Clsids.IID_IHTMLEditHost) // interface id
                service = Marshal.GetComInterfaceForObject(this, typeof(IHTMLEditHost));
            else
                service = IntPtr.Zero;
            if (service != IntPtr.Zero)
                return WinApis.S_OK;
            return WinApis.E_NOINTERFACE;
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1WebBrowserBase));
            this.browser = new AxWebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.browser)).BeginInit();
            this.SuspendLayout();
            // 
            // browser
            // 
            this.browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browser.Enabled = true;
            this.browser.Location = new System.Drawing.Point(0, 0);
            this.browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_browser.OcxState")));
            this.browser.Size = new System.Drawing.Size(150, 150);
            this.browser.TabIndex = 0;
            // 
            // D2HWebBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.browser);
            this.Name = "D2HWebBrowser";
            ((System.ComponentModel.ISupportInitialize)(this.browser)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
