/*
 * Hosts an XHTML editor with Design, Source and Preview views, each backed by its own browser
 * control, over one XmlDocument kept in a DocumentStore. Loads run through LoadCore, which fills
 * the store and reactivates the current mode; saves go through EditorSession.SaveDocument. Browser
 * notifications funnel into OnInternalDocumentChanged or OnBrowserSelectionChanged, which mark the
 * document dirty, drop the cached selection ranges and rebuild Selection before raising public
 * events. Programmatic edits sit between BeginTransaction and CommitTransaction or
 * RollbackTransaction. ISupportInitialize defers Xml assignments until EndInit, and nested classes
 * handle clipboard HTML, key routing, head rebuilding and selection preservation.
 */
namespace C1.Win.NormeRel {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using System.Text;
    using C1.Win.NormeRel.Internal;
    using C1.Win.NormeRel.Internal.HTML;
    using C1.Win.NormeRel.Localization;
    using C1.Win.NormeRel.UICustomization;
    using C1.Win.NormeRel.Design;
    
    #region ** NormeRel
    /// <summary>
    /// Implements ISupportInitialize so values a designer assigns before EndInit are applied
    /// afterwards in a fixed order, and INotifyPropertyChanged so bindings see Text and Xml change
    /// after every document edit. The three browsers are children of this UserControl; the
    /// session's UpdatePaneVisibility decides which one shows for the current Mode.
    /// </summary>
    [ToolboxBitmap(typeof(NormeRel), "NormeRel.png")]
    [C1Description("NormeRel", "Provides XHTML content editor in both design and source code modes.")]
    [Designer(typeof(NormeRelDesigner))]
    [ToolboxItem(true)]
    [LicenseProvider]
    public class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
    {
        #region ** constants

        /// <summary>
        /// Base text for generated titles. DefaultTitleWithNumber appends a running counter, so the
        /// first new document is titled "Document Title 1" and each later request takes the next
        /// number.
        /// </summary>
        private const string DEFAULT_TITLE_NAME = "Document Title";
        /// <summary>
        /// Format string for a new document: {0} receives a numbered title, and the body holds a
        /// single paragraph containing a non-breaking space, so the body starts with one non-empty
        /// block.
        /// </summary>
        private const string DEFAULT_DOCUMENT_TEMPLATE = "<html><head><title>{0}</title></head><body><p>&nbsp;</p></body></html>";
        /// <summary>
        /// Win32 values used to simulate keyboard navigation: SendTabKey and the Ctrl+Tab branches
        /// of the edit designers build a WM_KEYDOWN for VK_TAB, and WndProc turns WM_SETFOCUS on
        /// this control into a Focus call that reaches the active browser.
        /// </summary>
        private const int WM_SETFOCUS = 7;
        private const int WM_KEYDOWN = 256;
        private const int VK_TAB = 9;
        /// <summary>
        /// VK_SHIFT and VK_CONTROL go into the lParam of the synthesized Tab message; SendTabKey
        /// uses VK_SHIFT to mark a Shift+Tab request.
        /// </summary>
        private const int VK_SHIFT = 16;
        private const int VK_CONTROL = 17;

        #endregion

        #region ** fields

        /// <summary>
        /// Current source kind, read by XhtmlProcessor through ProvideSourceKind. Changing it
        /// through SourceKind after a document has loaded re-applies document fixes, and Value0
        /// additionally normalizes the whole tree.
        /// </summary>
        private Toggle m_sourceKind = Toggle.Value1;
        /// <summary>
        /// When true, LoadCore inspects incoming non-RTF markup with ComHelper.DetectSourceKind and
        /// assigns SourceKind before the markup is loaded.
        /// </summary>
        private bool m_useCustomSource;
        /// <summary>
        /// Tag lists taken from DocumentElements. validTags is searched with List.BinarySearch in
        /// IsValidTag, so it has to stay sorted with the default string comparer or lookups miss.
        /// </summary>
        internal List<string> validTags;
        internal List<string> blockTags;
        internal List<string> inlineTags;
        /// <summary>
        /// While true, the Text setter ignores every assignment.
        /// </summary>
        internal bool m_loading;
        /// <summary>
        /// Owns the XmlDocument that is the model for every mode; loading, GetXml and the
        /// BeginUpdate/EndUpdate brackets all go through it.
        /// </summary>
        private DocumentStore m_documentStore;
        /// <summary>
        /// Binds the design browser to the store. Its state stack backs the transaction methods
        /// (PushState, Discard, HasHistory), and its DocumentChanged event feeds
        /// OnInternalDocumentChanged just as the browsers do.
        /// </summary>
        private DocumentSync m_documentSync;
        /// <summary>
        /// Schema and clean-up engine. Its Options object is m_processingOptions, whose delegates
        /// call back into this control for titles, paths, validity settings, block tags and source
        /// kind.
        /// </summary>
        private XhtmlProcessor m_xhtmlProcessor;
        /// <summary>
        /// Source-mode error highlighter; rebuilt by CreateTooltipController each time the source
        /// document finishes loading, and null until a source document exists.
        /// </summary>
        private HighlightTooltipController m_tooltipController;
        /// <summary>
        /// One undo history per mode, chosen by the History property. The preview history is built
        /// with a null browser, and ResetHistory clears only the design and source histories.
        /// </summary>
        private History m_history;
        private History m_historyPureSource;
        private History m_historyPreview;
        /// <summary>
        /// Raw XmlExtensions text, kept so the getter returns exactly what was assigned.
        /// </summary>
        private string m_xmlExtensions = "";
        /// <summary>
        /// Path of the file last loaded from or saved to disk. LoadCore clears it on every load,
        /// LoadFile and SaveToFile set it only on success, and DocumentTitleSource exposes it as
        /// the suggested save name.
        /// </summary>
        private string m_fileName;
        /// <summary>
        /// Set by the first successful load. Until then selection changes raise no public events
        /// and SourceKind changes skip the re-fix pass.
        /// </summary>
        private bool m_documentLoaded;
        /// <summary>
        /// Passed to the store on load and to the session on save, and read by the processor
        /// through ProvideEnsureValid. The constructor sets it to true.
        /// </summary>
        private bool m_ensureValid;
        /// <summary>
        /// Style sheet sources for the design and preview browsers: the *Remote fields hold a
        /// resolved file path or URL, the *Client fields style text read from a stream.
        /// ApplyStyleSheets uses the path when it is set and the text otherwise.
        /// </summary>
        private string m_cssDesignRemote;
        private string m_cssDesignClient;
        private string m_cssPreviewRemote;
        private string m_cssPreviewClient;
        /// <summary>
        /// False while the constructor builds the control and between BeginInit and EndInit. While
        /// false, the Xml setter only stores the value in m_pendingXml, the Text setter ignores
        /// input, and font, color and CSS changes are not pushed to the browsers.
        /// </summary>
        private bool m_complete;
        /// <summary>
        /// Stored in the form ComHelper.NormalizeDirectory gives by the ProjectPath and ProjectRoot
        /// setters, and handed to the processor by the Provide* callbacks.
        /// </summary>
        private string m_projectPath;
        private string m_projectRoot;
        /// <summary>
        /// Base for resolving relative links. Every LoadCore replaces it, falling back to the
        /// executable's directory when no URI is passed.
        /// </summary>
        private Uri m_baseUri;
        /// <summary>
        /// Session that owns the current Mode, pane visibility and the actual save path; its
        /// BeforeSave and Saved events are re-raised from this control.
        /// </summary>
        private EditorSession m_session;
        /// <summary>
        /// Edit designers attached to every newly loaded design document by
        /// OnDesignDocumentCompleted and detached in Dispose.
        /// </summary>
        private TableSelectionDesigner m_tableSelectionDesigner;
        private MediaResizeDesigner m_mediaResizeDesigner;
        /// <summary>
        /// Parses and pastes HTML clipboard and drag data for the design and source views.
        /// </summary>
        private ClipboardHandler m_clipboardHandler;
        /// <summary>
        /// Attached to the design browser after each successful load.
        /// </summary>
        private DocumentWatcher m_documentWatcher;
        /// <summary>
        /// Comment designer over the design browser and the processor; EnableComments reads and
        /// writes its CommentsEnabled flag, and HeadSynchronizer asks it to refresh highlights.
        /// </summary>
        private HtmlCommentDesigner m_commentDesigner;
        /// <summary>
        /// While true, UpdateSelection does nothing and OnBrowserSelectionChanged raises no events;
        /// ResumeSelectionEvents clears it and sends one synthetic selection change.
        /// </summary>
        private bool m_selectionEventsSuspended;
        /// <summary>
        /// Set by every document change notification and by the processor through SetDirtyFlag;
        /// cleared by loads and successful saves, including the serialization the Xml getter
        /// performs.
        /// </summary>
        private bool m_isDirty;
        /// <summary>
        /// Cached selection built from the design browser's native selection. Both caches are
        /// rebuilt lazily by GetSelectionRange and GetCurrentSelectionRange and dropped on every
        /// document change, selection change, mode assignment and drop.
        /// </summary>
        private C1TextRange m_textRange;
        private EditorSelectionRange m_selectionRange;
        /// <summary>
        /// Built-in menu used until a different ContextMenuStrip is assigned;
        /// m_contextMenuStripIsNotCustom becomes true once another menu, or null, has been set.
        /// </summary>
        private ContextMenuStrip m_contextMenu;
        private bool m_contextMenuStripIsNotCustom;
        private bool m_acceptsTab;
        private bool m_allowDrop;
        /// <summary>
        /// Created on first use by ShowDialog or ShowFindDialog; FindNext does nothing while it is
        /// null.
        /// </summary>
        private FindReplaceSupport m_findReplaceSupport;
        /// <summary>
        /// Public Selection wrapper; m_selectionNode is the node of the last range UpdateSelection
        /// saw and is reused by RefreshSelection.
        /// </summary>
        private Selection m_selection;
        private XmlNode m_selectionNode;
        /// <summary>
        /// Format dialog helper, created on first use by ShowDialog or ShowFormattingDialog.
        /// </summary>
        private FormattingSupport m_formattingSupport;
        /// <summary>
        /// Two dialog sets: m_customDialogs is the one callers fill through the CustomDialogs
        /// property, m_customDialogsDefault the built-in fallback. GetCustomDialog takes the
        /// caller's dialog when set, and ShowMessage reads m_customDialogs, so it has to exist
        /// before the first message.
        /// </summary>
        private CustomDialogs m_customDialogsDefault;
        private CustomDialogs m_customDialogs;
        /// <summary>
        /// Hidden browser created by GetPrintBrowser to print source text with wrapping turned on.
        /// </summary>
        private C1WebBrowserBase m_printBrowser;
        /// <summary>
        /// Mirrors SetFocusAfterLoading. When true, LoadCore places the caret in a leading table's
        /// first cell and OnFormActivated focuses the document once.
        /// </summary>
        private bool m_setFocusAfterLoading;
        /// <summary>
        /// Backing field of VelteNorEditorName; null means the built-in caption is used.
        /// </summary>
        private string m_editorName;
        /// <summary>
        /// Saves the selection before a transaction and restores it after commit.
        /// </summary>
        private FieldsetSelectionPreserver m_fieldsetPreserver;
        /// <summary>
        /// When false, shortcut keys are still consumed by the edit designers but run no command.
        /// </summary>
        private bool m_keyboardShortcutsEnabled;
        /// <summary>
        /// Whether the editor had focus when BeginTransaction ran; CommitTransaction refocuses only
        /// then.
        /// </summary>
        private bool m_transactionContextIsFocused;
        /// <summary>
        /// Next number appended to DefaultTitle. The constructor sets it to 1, the DefaultTitle
        /// setter resets it to 1 on change, and every read of DefaultTitleWithNumber raises it by
        /// one.
        /// </summary>
        private int m_defaultTitleCount;
        private string m_defaultTitle = DEFAULT_TITLE_NAME;
        /// <summary>
        /// Lazily built tag-name caches; UpdateXmlExtensions clears them so they are rebuilt from
        /// the new rules.
        /// </summary>
        private List<string> m_blockTagNames;
        private List<string> m_containerTagNames;
        /// <summary>
        /// Re-entry guard for OnBrowserFocusOut while it re-selects the browser selection.
        /// </summary>
        private bool m_restoringSelection;
        /// <summary>
        /// Backing field of ReadOnly, pushed to the design browser and the source editor on change.
        /// </summary>
        private bool m_readOnly;
        /// <summary>
        /// Character limit on Text. Every check is m_maxLength &gt; 0, so the default -1 and also 0
        /// mean no limit.
        /// </summary>
        private int m_maxLength = -1;
        /// <summary>
        /// Set while EnforceMaxLength truncates, so the change notification the truncation itself
        /// raises does not start another truncation.
        /// </summary>
        private bool m_truncating;
        /// <summary>
        /// Xml value assigned before initialization completed; EndInit loads it. Starts as an empty
        /// string.
        /// </summary>
        private string m_pendingXml = string.Empty;
        /// <summary>
        /// Last string the Xml setter loaded. LoadCore resets it to null, and the setter stores the
        /// value right after LoadXml returns.
        /// </summary>
        private string m_lastXmlValue;
        private bool m_isSourceChanged;
        /// <summary>
        /// OnFormActivated acts only once; it clears this after focusing the document.
        /// </summary>
        private bool m_focusOnActivate = true;
        /// <summary>
        /// Source view editor, created in the constructor rather than in InitializeComponent and
        /// placed in Panel1 of m_sourceContainer above the error list.
        /// </summary>
        private EditorBrowserBase m_browserPureSource;
        /// <summary>
        /// Form whose Activated event OnLoad subscribes at run time; Dispose unsubscribes it.
        /// </summary>
        private Form m_parentForm;
        private DesignEventHandler m_designEventHandler;
        /// <summary>
        /// Shared with the processor through XhtmlProcessor.Options; the constructor fills its
        /// callbacks.
        /// </summary>
        private ProcessingOptions m_processingOptions = new ProcessingOptions();
        /// <summary>
        /// True only inside Dispose(true). Focused, WndProc and OnEnter check it so focus handling
        /// does not touch browsers that are being torn down.
        /// </summary>
        private bool m_isDisposing;
        /// <summary>
        /// True while Focus moves focus, so the focus-out events that move causes are ignored by
        /// OnBrowserFocusOut.
        /// </summary>
        private bool m_isChangingFocus;
        /// <summary>
        /// Serializes add and remove of PropertyChangedCore.
        /// </summary>
        private object m_propertyChangedLock = new object();
        /// <summary>
        /// Designer component container, disposed with the control.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Split container for Source mode: source editor on top, error list below.
        /// </summary>
        private SplitContainer m_sourceContainer;
        private ErrorListView m_errorList = new ErrorListView();
        /// <summary>
        /// Design and preview browsers, created by InitializeComponent.
        /// </summary>
        private C1WebBrowserBase m_browser;
        private C1WebBrowserBase m_browserPreview;

        #endregion

        #region ** event handlers

        #region ** public events

        /// <summary>
        /// Raised by OnDocumentChanged after the Text and Xml property notifications and the
        /// max-length check; SetDocument raises it directly.
        /// </summary>
        [C1Category("Action")]
        [C1Description("NormeRel.DocumentChanged", "Occurs when any change has happened in the document.")]
        public event EventHandler DocumentChanged;

        /// <summary>
        /// Raised from OnBrowserSelectionChanged only once a document has loaded and while
        /// selection events are not suspended; RaiseSelectionChanged raises it through
        /// OnSelectionChanged.
        /// </summary>
        [C1Category("Action")]
        [C1Description("NormeRel.SelectionChanged", "Occurs when the current selection is changed.")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised by the Mode setter only when the session's mode differs after the assignment.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("NormeRel.ModeChanged", "Occurs when the Mode of the Editor is changed.")]
        public event EventHandler ModeChanged;

        /// <summary>
        /// Forwarded from the session by OnSessionBeforeModeChange, with the session as sender.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("NormeRel.BeforeModeChange", "Occurs when the Mode of the Editor is about to change.")]
        public event BeforeModeChangeEventHandler BeforeModeChange;

        /// <summary>
        /// Re-raised from the session's BeforeSave with the same CancelEventArgs, so a handler that
        /// sets Cancel is seen by the session.
        /// </summary>
        [C1Category("Action")]
        [C1Description("NormeRel.BeforeSave", "Occurs before the document is saved.")]
        public event CancelEventHandler BeforeSave;

        /// <summary>
        /// Re-raised from the session's Saved event.
        /// </summary>
        [C1Category("Action")]
        [C1Description("NormeRel.AfterSave", "Occurs after the document is saved.")]
        public event EventHandler AfterSave;

        /// <summary>
        /// Raised for browser events that carry a native event object, in every mode.
        /// </summary>
        [C1Category("Action")]
        [C1Description("NormeRel.HtmlEvent", "Occurs when an HTML event occurs in the browser.")]
        public event HtmlEventEventHandler HtmlEvent;
        #endregion

        #region ** internal events
        /// <summary>
        /// Raised after DocumentChanged with the original sender and FlagEventArgs passed to
        /// OnInternalDocumentChanged.
        /// </summary>
        internal event EventCallback DocumentChangedInternal;
        /// <summary>
        /// Raised by EditorEventHandlerBase before the find, replace and find-next shortcuts act; a
        /// handler that sets Cancel stops the action.
        /// </summary>
        internal event CancelEventHandler FindDialogOpening;
        internal event CancelEventHandler ReplaceDialogOpening;
        internal event CancelEventHandler FindNextRequested;
        /// <summary>
        /// Raised in CommitTransaction's finally block, after the browser is re-enabled and the
        /// selection restored.
        /// </summary>
        internal event EventHandler TransactionCommitNotice;
        /// <summary>
        /// Raised when any of the browsers reports a clipboard change.
        /// </summary>
        internal event EventHandler ClipboardContentChanged;
        /// <summary>
        /// Backing delegate for INotifyPropertyChanged.PropertyChanged, raised by
        /// NotifyPropertyChanged for Text and Xml.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChangedCore;

        /// <summary>
        /// Implemented explicitly, so the event is reached only through an INotifyPropertyChanged
        /// reference; add and remove each take m_propertyChangedLock.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                lock (m_propertyChangedLock)
                {
                    this.PropertyChangedCore += value;
                }
            }
            remove
            {
                lock (m_propertyChangedLock)
                {
                    this.PropertyChangedCore -= value;
                }
            }
        }

        #endregion

        #endregion

        #region ** constructors & destructor

        /// <summary>
        /// Creates a new instance of the <see cref="NormeRel"/> class.
        /// </summary>
        public NormeRel()
        {
            // Field defaults set before any child control exists; m_complete stays false until the
            // default document has loaded in the finally block below.
            m_ensureValid = true;
            m_documentLoaded = false;
            m_complete = false;
            base.BorderStyle = BorderStyle.Fixed3D;
            validTags = DocumentElements.ValidTags;
            blockTags = DocumentElements.BlockTags;
            inlineTags = DocumentElements.InlineTags;

            // Creates the split container, error list, design and preview browsers; everything
            // below refers to those fields, so this call has to come first.
            InitializeComponent();

            // The source editor is configured by hand and wired to the same handlers as the other
            // browsers, so selection, focus, drop, clipboard and mouse events behave alike in
            // every mode.
            m_browserPureSource = new SourceEditorBrowser();
            m_browserPureSource.Dock = DockStyle.Fill;
            m_browserPureSource.Location = new Point(0, 0);
            m_browserPureSource.MinimumSize = new Size(20, 20);
            m_browserPureSource.Name = "_browserSource";
            m_browserPureSource.Size = new Size(204, 185);
            m_browserPureSource.TabIndex = 0;
            m_browserPureSource.ShowToolbar = false;
            // Tells the source editor which editor owns it.
            m_browserPureSource.SetEditor(this);
            m_browserPureSource.SelectionModified += new HtmlEventEventHandler(this.OnBrowserSelectionChanged);
            m_browserPureSource.ContextMenuRequested += new EventHandler(this.OnBrowserContextMenu);
            m_browserPureSource.DocumentModified += new EventCallback(this.OnInternalDocumentChanged);
            m_browserPureSource.EditorFocusOut += new HtmlEventEventHandler(this.OnBrowserFocusOut);
            m_browserPureSource.EditorFocusIn += new HtmlEventEventHandler(this.OnBrowserFocusIn);
            // Each completed source document gets a fresh tooltip controller.
            m_browserPureSource.DocumentLoadCompleted += new EventHandler(this.OnSourceDocumentCompleted);
            m_browserPureSource.BeforeDropping += new BeforeDropEventHandler(this.OnBeforeDrop);
            m_browserPureSource.ClipboardModified += new EventHandler(this.OnBrowserClipboardChanged);
            m_browserPureSource.HtmlAction += new HtmlEventEventHandler(this.OnBrowserHtmlEvent);
            // Plain WinForms mouse events of the source editor are re-raised as this control's own
            // events through the OnSource* forwarders.
            m_browserPureSource.Click += new EventHandler(this.OnSourceClick);
            m_browserPureSource.DoubleClick += new EventHandler(this.OnSourceDoubleClick);
            m_browserPureSource.MouseClick += new MouseEventHandler(this.OnSourceMouseClick);
            m_browserPureSource.MouseDoubleClick += new MouseEventHandler(this.OnSourceMouseDoubleClick);
            m_browserPureSource.MouseDown += new MouseEventHandler(this.OnSourceMouseDown);
            m_browserPureSource.MouseUp += new MouseEventHandler(this.OnSourceMouseUp);
            m_browserPureSource.MouseMove += new MouseEventHandler(this.OnSourceMouseMove);
            m_browserPureSource.MouseEnter += new EventHandler(this.OnSourceMouseEnter);
            m_browserPureSource.MouseLeave += new EventHandler(this.OnSourceMouseLeave);
            m_browserPureSource.DragStarted += new global::DragEventHandler(this.OnBrowserDrag);
            // Panel1 holds the source editor; Panel2 holds the error list and stays collapsed
            // until ShowValidationErrors has errors to show.
            this.m_sourceContainer.Panel1.Controls.Add(this.m_browserPureSource);

            // Design and preview browsers learn their owner; Dispose sets it back to null.
            this.m_browser.OwnerEditor = this;
            this.m_browserPreview.OwnerEditor = this;

            // Design and preview selection changes go to OnBrowserSelectionChanged, which in
            // Preview only passes HTML events on.
            this.m_browser.SelectionChangeNotify += new HtmlEventEventHandler(this.OnBrowserSelectionChanged);
            this.m_browserPreview.SelectionChangeNotify += new HtmlEventEventHandler(this.OnBrowserSelectionChanged);

            // Order matters: DocumentSync and EditorSession both take the store, and from here on
            // the session holds Mode.
            m_documentStore = new DocumentStore(this);
            m_documentSync = new DocumentSync(this, m_browser, m_documentStore);
            m_session = new EditorSession(this, m_documentStore);
            m_session.BeforeModeChanged += new BeforeModeChangeEventHandler(this.OnSessionBeforeModeChange);
            // Session save events are re-raised through the overridable OnBeforeSave and
            // OnAfterSave.
            m_session.BeforeSave += new CancelEventHandler((object sender, CancelEventArgs e) => { OnBeforeSave(e); });
            m_session.Saved += new EventHandler((object sender, EventArgs e) => { OnAfterSave(e); });
            // The processor shares m_processingOptions, whose callbacks are filled further down;
            // until then the options carry no providers.
            m_xhtmlProcessor = new XhtmlProcessor("");
            m_xhtmlProcessor.Options = m_processingOptions;

            // Every browser's context-menu request ends in OnBrowserContextMenu.
            m_browser.ContextMenuNotify += new EventHandler(this.OnBrowserContextMenu);
            m_browserPreview.ContextMenuNotify += new EventHandler(this.OnBrowserContextMenu);
            // Only the design browser, the source editor and DocumentSync report document changes;
            // the preview browser has no DocumentChangeNotify subscription.
            m_browser.DocumentChangeNotify += new EventCallback(this.OnInternalDocumentChanged);
            // Focus notifications from all three views share the same handlers, so LostFocus and
            // editor activation work in every mode.
            m_browser.FocusOutNotify += new HtmlEventEventHandler(this.OnBrowserFocusOut);
            m_browserPreview.FocusOutNotify += new HtmlEventEventHandler(this.OnBrowserFocusOut);
            m_browser.FocusInNotify += new HtmlEventEventHandler(this.OnBrowserFocusIn);
            m_browserPreview.FocusInNotify += new HtmlEventEventHandler(this.OnBrowserFocusIn);
            m_documentSync.DocumentChanged += new EventCallback(this.OnInternalDocumentChanged);
            // Choosing an entry in the error list runs OnGotoError, which hands that error to the
            // source editor.
            m_errorList.GotoError += new GotoErrorEventHandler(this.OnGotoError);

            // Edit designers are only created here; OnDesignDocumentCompleted attaches them to
            // each design document as it finishes loading.
            m_designEventHandler = new DesignEventHandler(this);
            m_tableSelectionDesigner = new TableSelectionDesigner(this);
            m_mediaResizeDesigner = new MediaResizeDesigner(this);

            // The design history tracks m_browser, the source history the source editor's inner
            // browser, and the preview history has no browser.
            m_history = new History(this.m_browser);
            m_historyPureSource = new History(m_browserPureSource.Browser);
            m_historyPreview = new History(null);

            m_clipboardHandler = new ClipboardHandler(this);
            // Fixed style blocks for the design document; HeadSynchronizer writes the same
            // constants when it rebuilds the head.
            m_browser.HeaderStyleText = EditorConstants.TableStyles.HeaderStyle;
            m_browser.CellBorderStyleText = EditorConstants.TableStyles.CellBorderStyle;
            m_browser.IframeStyleText = EditorConstants.TableStyles.IframeStyle;
            // Body style starts empty; SetDefaultControlStyle fills it when Font, BackColor or
            // ForeColor differ from the defaults.
            m_browser.BodyStyleText = string.Empty;
            m_browserPreview.BodyStyleText = string.Empty;
            // Load-completed notifications attach the edit designers to each new document.
            m_browser.DocumentReadyNotify += new EventHandler(this.OnDesignDocumentCompleted);
            m_browserPreview.DocumentReadyNotify += new EventHandler(this.OnPreviewDocumentCompleted);
            // Only the design browser and the source editor take drops through OnBeforeDrop.
            m_browser.BeforeDropNotify += new BeforeDropEventHandler(this.OnBeforeDrop);
            // A design clipboard change triggers two handlers: OnDesignClipboardChanged, which may
            // append an empty table cell to the clipboard HTML, and the generic
            // ClipboardContentChanged notice.
            m_browser.ClipboardChangeNotify += new EventHandler(this.OnDesignClipboardChanged);
            m_browser.ClipboardChangeNotify += new EventHandler(this.OnBrowserClipboardChanged);
            m_browserPreview.ClipboardChangeNotify += new EventHandler(this.OnBrowserClipboardChanged);
            // Native HTML events from both browsers become HtmlEvent and the control's own mouse
            // events.
            m_browser.HtmlEventNotify += new HtmlEventEventHandler(this.OnBrowserHtmlEvent);
            m_browserPreview.HtmlEventNotify += new HtmlEventEventHandler(this.OnBrowserHtmlEvent);
            // Drag notifications are replayed as the control's own drag events.
            m_browser.DragNotify += new global::DragEventHandler(this.OnBrowserDrag);
            m_browserPreview.DragNotify += new global::DragEventHandler(this.OnBrowserDrag);

            // Only the design browser moves the cursor back after undo or redo.
            m_browser.RestoreCursorAfterUndoRedo = true;
            m_browserPreview.RestoreCursorAfterUndoRedo = false;

            m_isDirty = false;
            // Defaults that match the DefaultValue attributes of AcceptsTab and AllowDrop.
            m_acceptsTab = true;
            m_allowDrop = true;
            m_textRange = null;
            m_selectionRange = null;
            m_tooltipController = null;
            // Built-in context menu. The source editor gets it directly; the design and preview
            // browsers show whatever ContextMenuStrip returns through OnBrowserContextMenu.
            m_contextMenu = new EditorContextMenuStrip(this);
            m_browserPureSource.ContextMenuStrip = this.m_contextMenu;
            m_contextMenuStripIsNotCustom = false;

            // No style sheets until LoadDesignCSS or LoadPreviewCSS is called.
            m_cssDesignRemote = null;
            m_cssDesignClient = null;
            m_cssPreviewRemote = null;
            m_cssPreviewClient = null;

            // License check for this control type.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(NormeRel), this);

            // Callbacks the processor invokes on demand, so it always sees current values.
            // GetDefaultTitle is backed by DefaultTitleWithNumber, so each call consumes a title
            // number.
            m_processingOptions.GetDefaultTitle = new ProcessingOptions.StringProvider(this.ProvideDefaultTitle);
            m_processingOptions.GetProjectPath = new ProcessingOptions.StringProvider(this.ProvideProjectPath);
            m_processingOptions.GetBaseDirectory = new ProcessingOptions.StringProvider(this.ProvideBaseDirectory);
            m_processingOptions.GetProjectRoot = new ProcessingOptions.StringProvider(this.ProvideProjectRoot);
            m_processingOptions.GetDocumentFileName = new ProcessingOptions.StringProvider(this.ProvideDocumentFileName);
            m_processingOptions.GetEnsureValid = new ProcessingOptions.BoolProvider(this.ProvideEnsureValid);
            m_processingOptions.GetBlockTags = new ProcessingOptions.TagListProvider(this.GetBlockTagNames);
            m_processingOptions.GetSourceKind = new ProcessingOptions.SourceKindProvider(this.ProvideSourceKind);
            m_processingOptions.ShowMessage = new ProcessingOptions.MessageHandler(this.ShowMessage);
            m_processingOptions.SetDirty = new ProcessingOptions.DirtySetter(this.SetDirtyFlag);

            // Mode now goes through the session, which exists at this point, and raises
            // ModeChanged only if the mode actually changes.
            this.Mode = EditorMode.Design;
            this.WordWrap = true;
            // No document is loaded yet, so assigning the source kind runs no re-fix pass.
            this.SourceKind = Toggle.Value1;
            this.UseCustomSource = false;

            m_selection = new Selection(this);
            m_documentWatcher = new DocumentWatcher();
            // Shares the design browser and the processor with the rest of the control.
            m_commentDesigner = new HtmlCommentDesigner(this, m_browser, m_xhtmlProcessor);
            m_fieldsetPreserver = new FieldsetSelectionPreserver(this);
            m_keyboardShortcutsEnabled = true;
            // Must run before LoadDefaultDocument: ShowMessage, which the processor can call
            // through its options, dereferences m_customDialogs.
            this.CreateCustomDialogs();
            // Off during the default load so LoadCore does not move the caret into a table and the
            // browsers are not told to take focus after loading.
            this.SetFocusAfterLoading = false;
            // The default document below takes number 1, leaving the counter at 2.
            m_defaultTitleCount = 1;

            // The finally block marks the control complete and turns focus-after-load back on even
            // if the default load throws.
            try
            {
                this.LoadDefaultDocument();
            }
            finally
            {
                m_complete = true;
                this.SetFocusAfterLoading = true;
            }
        }
        #endregion
        #region ** Mirrored properties for excluding visibility

        /// <summary>
        /// Gets or sets a value indicating whether the container automatically enables automatic scrolling of child controls.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoScroll
        {
            // Hidden from the property grid and editor completion; behavior is the inherited one.
            get { return base.AutoScroll; }
            set { base.AutoScroll = value; }
        }

        /// <summary>
        /// Gets or sets the location of the auto-scroll position.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Point AutoScrollOffset
        {
            get { return base.AutoScrollOffset; }
            set { base.AutoScrollOffset = value; }
        }

        /// <summary>
        /// Gets or sets the size of the auto-scroll margin.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size AutoScrollMargin
        {
            get { return base.AutoScrollMargin; }
            // Declared without override or new, so it hides the inherited property: the throwing
            // setter runs only through a NormeRel-typed reference, while code holding a base-class
            // reference still reaches the inherited setter.
            set { throw (new NotSupportedException()); }
        }

        /// <summary>
        /// Gets or sets the minimum size of the auto-scroll.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size AutoScrollMinSize
        {
            // Hides the inherited member the same way as AutoScrollMargin; the throw applies only
            // through this type.
            get { return base.AutoScrollMinSize; }
            set { throw (new NotSupportedException()); }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the editor will expand and contract to fit the height of its content (currently not supported).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            // Setting AutoSize is silently ignored; since this is an override, that holds for
            // base-class references too.
            set { return; }
        }

        /// <summary>
        /// Gets or sets the automatic sizing behavior (not supported).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AutoSizeMode AutoSizeMode
        {
            get { return base.AutoSizeMode; }
            // Hides UserControl.AutoSizeMode; the throw is reached only through this type.
            set { throw (new NotSupportedException()); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the editor validates data.
        /// </summary>
        /// <returns>One of the <see cref="T:System.Windows.Forms.AutoValidate"></see> values. The default is <see cref="F:System.Windows.Forms.AutoValidate.Inherit"></see>.</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AutoValidate AutoValidate
        {
            get { return base.AutoValidate; }
            set { base.AutoValidate = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating the direction of user interface (UI) text. Right-to-left languages are not supported yet.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            // Right-to-left layout cannot be turned on: the assigned value is discarded.
            set { return; }
        }

        /// <summary>
        /// Gets or sets the image displayed as the background to the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            // Background images are refused with NotSupportedException, and the designer never
            // serializes this property.
            set { throw (new NotSupportedException()); }
        }

        /// <summary>
        /// Gets or sets the background image layout used for the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { throw (new NotSupportedException()); }
        }
        
        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            // Setting Cursor throws, while the getter still reports the inherited value.
            set { throw (new NotSupportedException()); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user interface is in the wait cursor mode (not supported).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            // Hides Control.UseWaitCursor; setting it through this type throws.
            set { throw (new NotSupportedException()); }
        }

        /// <summary>
        /// Occurs when the value of the <b>BackgroundImage</b> property changes (this and all the following property and events are not supported).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageChanged
        {
            // The accessors discard handlers, so subscribers to this event are never called.
            add { }
            remove { }
        }
        /// <summary>
        /// Occurs when the value of the <b>BackgroundImageLayout</b> property changes (not supported).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BackgroundImageLayoutChanged
        {
            // Handlers are dropped on subscription; the event never reaches them.
            add { }
            remove { }
        }
        /// <summary>
        /// Occurs when the mouse pointer hovers over the editor (not supported).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler MouseHover
        {
            // Subscribing does nothing, so hover handlers are never called.
            add { }
            remove { }
        }
        /// <summary>
        /// Occurs when the <b>Mouse.Capture</b> property value changes (not supported).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler MouseCaptureChanged
        {
            // Subscribing does nothing, so capture-change handlers are never called.
            add { }
            remove { }
        }

        #endregion
        #region ** BorderStyle implementation

        /// <summary>
        /// Gets or sets the border style for the editor control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("NormeRel.BorderStyle", "Indicates whether the editor should have a border.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(BorderStyle.Fixed3D)]
        public new BorderStyle BorderStyle
        {
            // Redeclared with new to attach designer attributes; the constructor sets Fixed3D to
            // match DefaultValue.
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        #endregion
        #region ** Mode implementation

        /// <summary>
        /// Gets or sets the Mode used by the editor.
        /// </summary>
        /// <remarks>
        /// Use this property to switch between the Design, Source and Preview modes. Default value is Design.
        /// </remarks>
        [Browsable(false)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.Mode", "Defines current editor view and behavior.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(EditorMode.Design)]
        public EditorMode Mode {
            // The session holds the mode; this property only forwards to it.
            get{ return m_session.Mode; }
            set{
                // The mode is compared after the assignment, so assigning the current mode, or a
                // change the session does not carry out, raises no ModeChanged.
                EditorMode lastMode = m_session.Mode;

                m_session.Mode = value;
                if (m_session.Mode != lastMode) {
                    this.OnModeChanged(EventArgs.Empty);
                }

                // The cached ranges describe the design browser's selection and are cleared on
                // every assignment, changed or not.
                m_textRange = null;
                m_selectionRange = null;
            }
        }
        #endregion
        #region ** WordWrap implementation

        /// <summary>
        /// Gets or sets a value indicating whether the editor automatically wraps words to the beginning of the next line when necessary.
        /// </summary>
        /// <value><b>true</b> if wrap; otherwise, <b>false</b>.</value>
        /// <remarks>
        /// This property affects the Source mode.
        /// </remarks>
        [Browsable(true)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.WordWrap", "Indicates whether the editor automatically wraps words to the beginning of the next line when necessary in the Source mode.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        public bool WordWrap {
            get {
                return !m_session.ReadOnly;
            }
            set {
                m_session.ReadOnly = !value;
            }
        }
        #endregion
        #region ** Focused implementation

        /// <summary>
        /// Gets a value indicating whether the control has input focus.
        /// </summary>
        /// <value>true if the control has focus; otherwise, false.</value>
        /// <returns>true if the control has focus; otherwise, false.</returns>
        public override bool Focused {
            // Reports the focus of the hosted browser for the current mode rather than of this
            // UserControl.
            get{
                // During Dispose the browsers are being disposed and nulled, so the inherited
                // answer is used.
                if (this.m_isDisposing)
                    return base.Focused;
                switch (this.Mode){
                    case EditorMode.Design:
                        return DesignBrowser.Focused;
                    case EditorMode.Source:
                        return SourceBrowserInstance.Focused;
                    case EditorMode.Preview:
                        return PreviewBrowserInstance.Focused;
                    default:
                        return false;
                }
            }
        }
        #endregion
        #region ** AcceptsTab implementation

        /// <summary>
        /// Gets or sets a value indicating whether pressing the TAB key in the editor types a TAB character instead of moving the focus to the next control in the tab order.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.AcceptsTab", "Gets or sets a value indicating whether pressing the TAB key in a control types a TAB character in the editor instead of moving the focus to the next control in the tab order.")]
        public bool AcceptsTab
        {
            // Read by the edit designers' TranslateAccelerator: when false, Tab and Shift+Tab are
            // replayed through SendTabKey as focus navigation instead of editing.
            get { return m_acceptsTab; }
            set { m_acceptsTab = value; }
        }

        #endregion
        #region ** AllowDrop implementation

        /// <summary>
        /// Gets or sets a value indicating whether the editor can accept data that the user drags onto it.
        /// </summary>
        /// <returns>
        /// true if drag-and-drop operations are allowed in the control; otherwise, false.
        /// </returns>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.AllowDrop", "Gets or sets a value indicating whether the editor can accept data that the user drags onto it.")]
        public override bool AllowDrop
        {
            // Kept in a field and pushed to the design browser and the source editor;
            // base.AllowDrop is never set and the preview browser is not updated.
            get { return this.m_allowDrop; }
            set
            {
                this.m_allowDrop = value;
                // The null checks let the setter run after Dispose has nulled the browsers.
                if (m_browser != null)
                {
                    m_browser.AllowDrop = m_allowDrop;
                }
                if (m_browserPureSource != null)
                {
                    m_browserPureSource.AllowDrop = m_allowDrop;
                }
            }
        }
        #endregion
        #region ** ContextMenuStrip implementation

        /// <summary>
        /// Gets or sets the shortcut menu associated with the editor.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Windows.Forms.ContextMenuStrip"></see> representing the shortcut menu for the editor.
        /// </returns>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // At design time the inherited property is returned unchanged.
                if (this.DesignMode)
                {
                    return base.ContextMenuStrip;
                }
                // At run time the built-in menu is returned until a different value has been
                // assigned.
                if (!this.m_contextMenuStripIsNotCustom)
                    return this.m_contextMenu; 
                else
                    return base.ContextMenuStrip;
            }
            set
            {
                // Any value other than the built-in menu, null included, counts as custom and is
                // stored in the base property, so assigning null leaves no menu at all. Assigning
                // the built-in menu back only clears the flag; the base property keeps its last
                // custom value, which the getter then ignores.
                this.m_contextMenuStripIsNotCustom = (value != m_contextMenu);
                if (this.m_contextMenuStripIsNotCustom)
                {
                    base.ContextMenuStrip = value;
                }
            }
        }
        #endregion
        #region ** DefaultTitle implementation

        /// <summary>
        /// Gets or sets string (followed by a number) used for the 'title' attribute of the document being edited if that attribute is not specified.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(DEFAULT_TITLE_NAME)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.DefaultTitle", "Gets or sets a string (followed by a number) used for the 'title' attribute of the loaded document if that attribute is not specified.")]
        public string DefaultTitle
        {
            get
            {
                return m_defaultTitle;
            }
            set
            {
                // A real change restarts numbering: after DefaultTitle becomes "Report" the next
                // generated title is "Report 1".
                if (m_defaultTitle != value)
                {
                    m_defaultTitle = value;
                    m_defaultTitleCount = 1;
                }
            }
        }
        #endregion
        #region ** ReadOnly implementation

        /// <summary>
        /// Indicates whether content in the editor is read-only.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.ReadOnly", "Gets or sets a value indicating whether content in the editor is read-only.")]
        public bool ReadOnly
        {
            get { return m_readOnly; }
            set
            {
                // Only the design browser and the source editor receive the flag; the preview
                // browser was created with Edit false in InitializeComponent.
                if (m_readOnly != value)
                {
                    m_readOnly = value;
                    m_browser.ReadOnly = m_readOnly;
                    m_browserPureSource.IsReadOnly = m_readOnly;
                }
            }
        }

        #endregion
        #region ** EnsureValid implementation

        internal bool EnsureValid
        {
            get { return m_ensureValid; }
            set { m_ensureValid = value; }
        }

        #endregion
        #region ** Document implementation

        /// <summary>
        /// Gets or sets the XML document bound to the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.Document", "Gets or sets the XML document bound to the NormeRel.")]
        public XmlDocument Document
        {
            // Returns the store's live model. Assigning null is ignored; any other document goes
            // through SetDocument, which reloads from its OuterXml and raises DocumentChanged.
            get { return m_documentStore.Document; }
            set
            {
                if (value != null)
                {
                    this.SetDocument(value);
                }
            }
        }
        #endregion
        #region ** BaseUri implementation
        /// <summary>
        /// Gets the base URI used to resolve relative paths in the document.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Uri BaseUri
        {
            // Set by every LoadCore: the caller's URI, the file's directory for LoadFile, or the
            // executable's directory.
            get { return m_baseUri; }
        }
        #endregion
        #region ** Xml implementation

        /// <summary>
        /// Gets or sets the current XML content of the editor.
        /// </summary>
        [Browsable(true)]
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n  <head>\r\n    <title>Document Title 1</title>\r\n    <meta http-equiv=\"X-UA-Compatible\" content=\"IE=8\" />\r\n    <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n  </head>\r\n  <body>\r\n    <p>&nbsp;</p>\r\n  </body>\r\n</html>")]
        [C1Category("Appearance")]
        [C1Description("NormeRel.Xml", "Gets or sets the current XML content of the editor.")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        public string Xml 
        {
            // Reading Xml serializes the document through SaveXml, which clears IsDirty on
            // success; when serialization fails the getter returns null.
            get { return SaveXml();}
            set
            {
                // Before EndInit only the last assigned value is kept, and EndInit loads it.
                if (!m_complete)
                {
                    m_pendingXml = value;
                    return;
                }

                // IsDirty has to be read before this.Xml below, because that getter clears the
                // dirty flag.
                bool isDirty = this.IsDirty;
                // Nothing happens when the value equals the current serialization. Otherwise it
                // loads if no value has come through this setter since the last load, if the
                // document was dirty, or if the value differs from the last one assigned. Example:
                // after Xml = A and an edit to B, assigning A again reloads because the document
                // is dirty; if something read Xml in between and so cleared the flag, the same
                // assignment is skipped because A equals the last value.
                if (!String.Equals(value, this.Xml))
                {
                    if (m_lastXmlValue == null || isDirty || !String.Equals(value, m_lastXmlValue))
                    {
                        LoadXml(value, null);
                        // Stored after LoadXml because LoadCore resets it to null.
                        m_lastXmlValue = value;
                    }
                }
            }
        }
        #endregion
        #region ** Text implementation

        /// <summary>
        /// Gets or sets the current text in the editor.
        /// </summary>
        [Browsable(true)]
        [Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        [C1Category("Appearance")]
        [C1Description("NormeRel.Text", "Gets or sets the current text in the editor.")]
        [DefaultValue("\uFFFD")]
        public override string Text
        {
            get
            {
                // Plain text is built by walking the body with AppendText. Example: a body of
                // <p>a</p><p>b</p>, with p listed in ValidTags, builds "a", a marker, "b", a
                // marker; the body step turns the markers into newlines giving "a\nb\n", and the
                // trailing newline is dropped here, returning "a\nb".
                XmlElement xmlElem = DomHelper.GetBody(Document);
                if (xmlElem != null)
                {
                    StringBuilder sb = new StringBuilder();
                    this.AppendText(sb, xmlElem);
                    if (sb.Length > 0 && sb[sb.Length - 1] == '\n')
                        sb.Remove(sb.Length - 1, 1);
                    return sb.ToString();
                }
                else
                    return string.Empty;
            }
            set 
            {
                // Ignored while loading, before initialization completes and outside Design; text
                // equal to the current Text is skipped too.
                if (m_loading || !m_complete) 
                    return;
                
                if (this.Mode == EditorMode.Design && !String.Equals(value, this.Text))
                {
                    XmlDocument xmlDoc = this.Document;
                    XmlElement xmlBody = DomHelper.GetBody(xmlDoc);
                    if (xmlBody != null)
                    {
                        string[] lines = (String.IsNullOrEmpty(value) ? string.Empty : value.Replace("\r\n", "\n")).Split(new char[] { '\r', '\n' });                        
                        this.BeginTransaction(LocalizedStrings.TransactionSetDocumentText);
                        try
                        {
                            for (int i = xmlBody.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                xmlBody.RemoveChild(xmlBody.ChildNodes[i]);
                            }
                            foreach (string line in lines)
                            {
                                XmlNode pNode = xmlDoc.CreateElement("p", xmlDoc.DocumentElement.NamespaceURI);
                                pNode.AppendChild(xmlDoc.CreateTextNode(!string.IsNullOrEmpty(line) ? line : ComHelper.NonBreakingSpace));
                                xmlBody.AppendChild(pNode);
                            }
                            this.CommitTransaction();
                        }
                        catch
                        {
                            this.RollbackTransaction();
                        }
                    }
                }
            }
        }
        #endregion
        #region ** IsDirty implementation

        /// <summary>
        /// Returns true, if document is dirty.
        /// False otherwise.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("NormeRel.IsDirty", "Returns true, if document is dirty; otherwise, False.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsDirty
        {
            get { return m_isDirty; }
        }
        #endregion
        #region ** MaxLength implementation

        /// <summary>
        /// Gets or sets the maximum number of characters the user can type or paste into the editor control.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(-1)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.MaxLength", "Gets or sets the maximum number of characters the user can type or paste into the editor control.")]
        public int MaxLength
        {
            get { return m_maxLength; }
            set
            {
                if (m_maxLength != value)
                {
                    m_maxLength = value;
                    this.UpdateMaxLength();
                    if (!this.IsDesignMode)
                    {
                        this.ResetHistory();
                    }
                }
            }
        }
        #endregion
        #region ** WebBrowser implementation

        /// <summary>
        /// Returns the ActiveX WebBrowser for the current Mode.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.WebBrowser", "Returns the ActiveX WebBrowser for current Mode.")]
        public object WebBrowser
        {
            get {
                C1WebBrowserBase browser = this.GetActiveBrowser();
                if (browser == null)
                {
                    return null;
                }
                return browser.GetActiveXObject();
            }
        }
        #endregion
        #region ** properties

        /// <summary>
        /// Indicates whether the editor turns Comments feature on or off.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("NormeRel.EnableComments", "Indicates whether the editor turns Comments feature on or off.")]
        [DefaultValue(false)]
        public bool EnableComments
        {
            get
            {
                return ElementMonitorInstance.CommentsEnabled;
            }
            set
            {
                ElementMonitorInstance.CommentsEnabled = value;
            }
        }

        /// <summary>
        /// Indicates whether the editor allows ad-hoc tags.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("NormeRel.AllowAdHocTags", "Indicates whether the editor allows ad-hoc tags.")]
        [DefaultValue(false)]
        public bool AllowAdHocTags
        {
            get { return m_xhtmlProcessor.AutoApplyCustomizations; }
            set { m_xhtmlProcessor.AutoApplyCustomizations = value; }
        }

        /// <summary>
        /// Specifies the IE rendering engine.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("NormeRel.RenderEngine", "Specifies the IE rendering engine.")]
        [DefaultValue(IERenderEngine.IE8)]
        public IERenderEngine RenderEngine
        {
            get { return this.AccessRenderEngine(null); }
            set { this.AccessRenderEngine(value); }
        }

        /// <summary>
        /// Contains information about custom elements and attributes that extend the standard XHTML DTD.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [C1Category("Behavior")]
        [C1Description("NormeRel.XmlExtensions", "Contains information about custom elements and attributes that extend the standard XHTML DTD.")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        public string XmlExtensions
        {
            get { return m_xmlExtensions; }
            set
            {
                m_xmlExtensions = value;
                m_xhtmlProcessor.SetCustomStyles(m_xmlExtensions);
            }
        }
        #endregion
        /// <summary>
        /// Returns the custom dialogs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomDialogs CustomDialogs
        {
            get { return m_customDialogs;}
        }
        /// <summary>
        /// Gets or sets a value indicating whether the editor processes shortcuts for basic editing operations.
        /// </summary> 
        /// <returns>
        /// true if the editor should process keyboard shortcuts; otherwise, false.
        /// </returns>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.KeyboardShortcutsEnabled", "Gets or sets a value indicating whether the editor processes shortcuts for basic editing operations.")]
        public bool KeyboardShortcutsEnabled
        {
            get
            {
                return m_keyboardShortcutsEnabled;
            }
            set
            {
                m_keyboardShortcutsEnabled = value;    
            }
        }

        /// <summary>
        /// Gets or sets the index of the first character of the selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionStart
        {
            get { return this.m_selection.StartOffset; }
            set { this.m_selection.StartOffset = value; }
        }
        /// <summary>
        /// Gets or sets the number of characters selected in the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectionLength
        {
            get { return m_selection.EndOffset; }
            set { m_selection.EndOffset = value; }
        }
        /// <summary>
        /// Gets a string that represents the currently selected text in the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SelectedText
        {
            get
            {
                C1TextRange selection = this.Selection;
                if (selection != null)
                {
                    return selection.Text;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the Selection object representing the current selection in content owned by the editor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selection Selection
        {
            get { return m_selection; }
        }

        /// <summary>
        /// Gets a value indicating whether you can cut content from the active page.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCut
        {
            get
            {
                if (this.Mode == EditorMode.Design)
                {
                    bool cut = DesignBrowser.IsCommandEnabled("cut");
                    if (!cut)
                    {
                        IHTMLElement focusedElem = ComHelper.GetSelectedProtectedElement(DesignBrowser.Document);
                        cut = focusedElem != null;
                        if (focusedElem != null)
                        {
                            ComHelper.ReleaseComObject(focusedElem);
                        }
                    }
                    return cut;
                }
                return this.Mode == EditorMode.Source && SourceBrowserInstance.CanCut;
            }
        }
        /// <summary>
        /// Gets a value indicating whether you can copy content from the active page.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCopy
        {
            get
            {
                if (this.Mode == EditorMode.Design)
                {
                    return DesignBrowser.IsCommandEnabled("copy") && !IsSelectionInEditableRegion(DesignBrowser.Document);
                }
                else if (this.Mode == EditorMode.Source)
                {
                    return SourceBrowserInstance.CanCopy;
                }
                return this.Mode == EditorMode.Preview && PreviewBrowserInstance.IsCommandEnabled("copy");
            }

        }

        /// <summary>
        /// Gets a value indicating whether you can paste content from the Clipboard.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanPaste
        {
            get
            {
                try
                {
                    if (this.Mode == EditorMode.Preview)
                        return false;
                    System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject(Clipboard.GetDataObject());
                    if(data == null)
                        return false;
                    if (this.ContainsSupportedFiles(data, this.Mode == EditorMode.Source))
                        return true; 
                    string[] formats = data.GetFormats();
                    foreach (string format in formats)
                    {
                        if (this.Mode == EditorMode.Design || this.Mode == EditorMode.Source)
                        {
                            if (format == DataFormats.Text || format == DataFormats.Html || format == "C1 D2HML" || format == "C1 D2HML Text")
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
                catch
                { 
                    return false; 
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether you can paste content from the Clipboard as text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanPasteAsText
        {
            get
            {
                try
                {
                    if (this.Mode == EditorMode.Preview)
                        return false;
                    System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject(Clipboard.GetDataObject());
                    if (data == null)
                        return false;
                    if (this.ContainsSupportedFiles(data, true))
                        return true; 
                    string[] formats = data.GetFormats();
                    foreach (string format in formats)
                    {
                        if (format == DataFormats.Text)
                        {
                            return true;
                        }                        
                        else if(format == "BelusDragDrop" && this.Mode == EditorMode.Design)
                        {
                            return true;
                        }                        
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether focus will be set to the control after the document is loaded.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("NormeRel.SetFocusAfterLoading", "Gets or sets a value indicating whether focus will be set to a control after the document is loaded.")]
        public bool SetFocusAfterLoading
        {
            get { return m_setFocusAfterLoading; }
            set
            {
                m_setFocusAfterLoading = value;
                m_browser.FocusAfterLoad = m_setFocusAfterLoading;
                m_browserPureSource.Interactive = m_setFocusAfterLoading;
                m_browserPreview.FocusAfterLoad = m_setFocusAfterLoading;
            }
        }

        /// <summary>
        /// Gets the undo/redo history of the current mode.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public History History
        {
            get
            {
                switch (m_session.Mode)
                {
                    case EditorMode.Design:
                        return m_history;
                    case EditorMode.Source:
                        return m_historyPureSource;
                    default:
                        return m_historyPreview;
                }
            }
        }

        #region ** setup methods

        /// <summary>
        /// Sets the design-mode style sheet for the editor from a file or URL.
        /// </summary>
        /// <param name="fileName">A file name or URL to be loaded as a style sheet.</param>
        /// <remarks>
        /// If you want to define default style for Design or Preview modes you should use this methods. 
        /// The style will be used every time when the document is loaded into the browser.
        /// </remarks>
        public void LoadDesignCSS(string fileName)
        {
            if (ComHelper.IsRelativePath(fileName))
            {
                fileName = DocumentElements.ResolvePath(Application.ExecutablePath, false, fileName);
            }

            m_cssDesignRemote = fileName;
            m_cssDesignClient = null;

            if (m_complete)
            {
                ApplyStyleSheet(m_browser, fileName, true, true);
            }
        }

        /// <summary>
        /// Sets the design-mode style sheet for the editor from the stream.
        /// </summary>
        /// <param name="stream">The stream to be loaded as a style sheet.</param>
        public void LoadDesignCSS(Stream stream)
        {
            using (StreamReader sr = new System.IO.StreamReader(stream))
            {
                m_cssDesignClient = sr.ReadToEnd();
            }

            m_cssDesignRemote = null;

            if (m_complete)
            {
                ApplyStyleSheet(m_browser, m_cssDesignClient, true, false);
            }
        }

        /// <summary>
        /// Sets the preview-mode style sheet for the editor from a file or URL.
        /// </summary>
        /// <param name="fileName">A file name or URL to be loaded as a style sheet.</param>
        public void LoadPreviewCSS(string fileName)
        {
            if (ComHelper.IsRelativePath(fileName))
            {
                fileName = DocumentElements.ResolvePath(Application.ExecutablePath, false, fileName);
            }

            m_cssPreviewRemote = fileName;

            if (m_complete)
            {
                ApplyStyleSheet(m_browserPreview, fileName, false, true);
            }
        }

        /// <summary>
        /// Sets the preview-mode style sheet for the editor from the stream.
        /// </summary>
        /// <param name="stream">The stream to be loaded as a style sheet.</param>
        public void LoadPreviewCSS(Stream stream)
        {
            using (StreamReader sr = new System.IO.StreamReader(stream))
            {
                m_cssPreviewClient = sr.ReadToEnd();
            }

            m_cssPreviewRemote = null;

            if (m_complete)
            {
                ApplyStyleSheet(m_browserPreview, m_cssPreviewClient, false, false);
            }
        }
        #endregion
        #region ** load & save methods

        /// <summary>
        /// Loads the contents of the editing area from a string.
        /// </summary>
        /// <param name="xml">String containing XML content to load into the editor.</param>
        /// <param name="baseUri">The <see cref="T:System.Uri"></see> that can be passed in order to resolve relative paths in xml.</param>
        public bool LoadXml(string xml, Uri baseUri)
        {
            return this.LoadCore(xml, baseUri, true, PersistenceFileTypeEnum.Xml);
        }

        /// <summary>
        /// Loads the contents of the editing area from a stream.
        /// </summary>
        /// <param name="stream">Stream containing XML content to load into the editor.</param>
        /// <param name="baseUri">The <see cref="T:System.Uri"></see> that can be passed in order to resolve relative paths in xml.</param>
        public bool LoadXml(Stream stream, Uri baseUri)
        {
            return this.LoadFromStream(stream, baseUri, PersistenceFileTypeEnum.Xml);
        }

        /// <summary>
        /// Loads the contents of the editing area from the file.
        /// </summary>
        /// <param name="fileName">A string containing the name of  file to load into the editor.</param>
        public bool LoadXml(string fileName)
        {
            return this.LoadFile(fileName, true, PersistenceFileTypeEnum.Xml);
        }

        /// <summary>
        /// Loads the contents of the editing area from a RTF stream.
        /// </summary>
        /// <param name="stream">Stream containing RTF content to load into the editor.</param>
        /// <param name="baseUri">The <see cref="T:System.Uri"></see> that can be passed in order to resolve relative paths in xml.</param>
        public bool LoadRtf(Stream stream, Uri baseUri)
        {
            return this.LoadFromStream(stream, baseUri, PersistenceFileTypeEnum.Rtf);
        }

        /// <summary>
        /// Loads the contents of the editing area from the RTF file.
        /// </summary>
        /// <param name="fileName">A string containing the name of RTF file to load into the editor.</param>
        public bool LoadRtf(string fileName)
        {
            return this.LoadFile(fileName, true, PersistenceFileTypeEnum.Rtf);
        }

        /// <summary>
        /// Saves the current xml-content of the editor into the file.
        /// </summary>
        /// <param name="fileName">The file to which to save the contents of the editor.</param>
        public bool SaveXml(string fileName)
        {
            return this.SaveToFile(fileName, PersistenceFileTypeEnum.Xml);
        }

        /// <summary>
        /// Saves the current xml-content of the editor into the stream.
        /// </summary>
        /// <param name="stream">The stream to which to save the contents of the editor.</param>
        public bool SaveXml(Stream stream)
        {
            return this.SaveToStream(stream, PersistenceFileTypeEnum.Xml);
        }

        /// <summary>
        /// Saves the current xml-content of the editor
        /// </summary> 
        /// <returns> A string value containing xml-representation of editor's content.</returns> 
        public string SaveXml()
        {
            MemoryStream stream = new MemoryStream();
            Encoding encoding;
            if (m_session.SaveDocument<Stream>(stream, this.m_ensureValid, out encoding, PersistenceFileTypeEnum.Xml))
            {
                m_isDirty = false;
            }
            else
            {
                return null;
            }
            List<byte> bytes = new List<byte>(stream.ToArray());
            if (encoding.EncodingName == Encoding.UTF8.EncodingName)
            {
                bytes.RemoveRange(0, 3);
            }
            return encoding.GetString(bytes.ToArray());
        }        

        /// <summary>
        /// Saves the current RTF-content of the editor into the file.
        /// </summary>
        /// <param name="fileName">The file to which to save the contents of the editor.</param>
        public bool SaveRtf(string fileName)
        {
            return this.SaveToFile(fileName, PersistenceFileTypeEnum.Rtf);
        }

        /// <summary>
        /// Saves the current RTF-content of the editor into the stream.
        /// </summary>
        /// <param name="stream">The stream to which to save the contents of the editor.</param>
        public bool SaveRtf(Stream stream)
        {
            return this.SaveToStream(stream, PersistenceFileTypeEnum.Rtf);
        }

        #endregion
        #region ** validation methods

        /// <summary>
        /// Validates the source of the document.
        /// </summary>
        public bool ValidateSource()
        {
            return m_session.CanClose();
        }

        /// <summary>
        /// Fixes the source of the document.
        /// </summary>
        public void FixSource()
        {
            m_session.RefreshFromSource();
        }

        #endregion
        #region ** designer transaction management methods

        /// <summary>
        /// Begins a transaction that groups document changes into a single undoable action.
        /// </summary>
        /// <param name="title">The title of the transaction.</param>
        public void BeginTransaction(string title)
        {
            m_transactionContextIsFocused = this.Focused;
            this.SetBrowserEnabled(false);
            try
            {
                m_fieldsetPreserver.Save();                
                m_documentSync.PushState(title);
            }
            catch
            {
                this.SetBrowserEnabled(true);
            }         
        }

        /// <summary>
        /// Commits the transaction opened with the BeginTransaction() method. 
        /// </summary>
        public void CommitTransaction()
        {            
            try
            {
                m_documentSync.Undo();      
            }
            finally
            {
                this.SetBrowserEnabled(true);
                m_fieldsetPreserver.Restore();
                if (m_transactionContextIsFocused)
                {
                    this.Focus();
                }
                if (this.TransactionCommitNotice != null)
                {
                    this.TransactionCommitNotice(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Rolls back the transaction opened with the BeginTransaction() method.
        /// </summary>
        public void RollbackTransaction()
        {            
            try
            {
                m_documentSync.Discard();
            }
            finally
            {
                this.SetBrowserEnabled(true);
                this.UpdateSelection(false);
            }
        }

        /// <summary>
        /// Returns true if a transaction is currently open.
        /// </summary>
        public bool HasOpenTransaction()
        {
            return m_documentSync.HasHistory();
        }

        #endregion
        #region ** editing methods

        /// <summary>
        /// Sets input focus to the editor.
        /// </summary>
        public new bool Focus()
        {
            this.BeginFocusChange();
            bool result = base.Focus();
            switch (this.Mode)
            {
                case EditorMode.Design:
                    DesignBrowser.Focus();
                    break;
                case EditorMode.Source:
                    SourceBrowserInstance.Focus();
                    break;
            }
            this.EndFocusChange();
            return result;
        }

        internal void BeginFocusChange()
        {
            m_isChangingFocus = true;
        }

        internal void EndFocusChange()
        {
            m_isChangingFocus = false;
        }

        internal void ClearPopupState()
        {
            m_setFocusAfterLoading = false;
        }

        /// <summary>
        /// Scrolls the current selection into view.
        /// </summary>
        public void ScrollIntoView()
        {
            IHTMLSelectionObject selection = null;
            if (this.Mode == EditorMode.Design)
            {
                selection = DesignBrowser.Document.selection as IHTMLSelectionObject;
            }
            else if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.RestoreSelection();
            }
            else if (this.Mode == EditorMode.Preview)
            {
                selection = PreviewBrowserInstance.Document.selection as IHTMLSelectionObject;
            }
            this.ScrollSelectionIntoView(selection);
        }

        /// <summary>
        /// Returns true if the specified dialog can be shown in the current state.
        /// </summary>
        public bool CanShowDialog(DialogType type)
        {
            switch (type)
            {
                case DialogType.NewTable:
                    return this.Mode == EditorMode.Design && !this.Selection.IsInDefinitionTerm && !this.Selection.CanIndent && (!this.Selection.IsTableSelectable || this.Selection.IsCellSelectable);
                case DialogType.Image:
                case DialogType.FlashMovie:
                    return this.Mode == EditorMode.Design && !this.Selection.CanIndent && (!this.Selection.IsTableSelectable || this.Selection.IsCellSelectable);
                case DialogType.Hyperlink:
                case DialogType.Bookmark:
                    return this.Mode == EditorMode.Design && this.Selection.IsInsideBlockElement;
                case DialogType.Find:
                case DialogType.Replace:
                    return !(this.Mode == EditorMode.Preview);
                case DialogType.Format:
                    return this.Mode == EditorMode.Design;
                case DialogType.PageSetup:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Shows the specified dialog.
        /// </summary>
        public void ShowDialog(DialogType type)
        {
            if (!CanShowDialog(type))
            {
                return;
            }
            switch (type)
            {
                default:
                    return;
                case DialogType.NewTable:
                    this.ShowNewElementDialog(ElementGroup.Table);
                    return;
                case DialogType.Image:
                    this.InsertElement(ElementGroup.Image);
                    return;
                case DialogType.FlashMovie:
                    this.InsertElement(ElementGroup.FlashMovie);
                    return;
                case DialogType.Hyperlink:
                    this.InsertElement(ElementGroup.Hyperlink);
                    return;
                case DialogType.Bookmark:
                    this.InsertElement(ElementGroup.Bookmark);
                    return;
                case DialogType.Find:
                case DialogType.Replace:
                    if (m_findReplaceSupport == null)
                    {
                        m_findReplaceSupport = new FindReplaceSupport(this);
                    }
                    m_findReplaceSupport.Show(type == DialogType.Find);
                    return;
                case DialogType.Format:
                    if (m_formattingSupport == null)
                    {
                        m_formattingSupport = new FormattingSupport(this);
                    }
                    m_formattingSupport.Show();
                    return;
                case DialogType.PageSetup:
                    this.ShowPageSetup();
                    return;
            }
        }

        /// <summary>
        /// Selects all content of the editor.
        /// </summary>
        public void SelectAll()
        {
            if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.ResetView();
                return;
            }
            this.SelectAllInBrowser();
        }

        /// <summary>
        /// Selects a range of text in the editor.
        /// </summary>
        public void Select(int start, int length)
        {
            if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.SelectRange(start, length);
                return;
            }
            this.SelectRange(start, length);
        }

        /// <summary>
        /// Creates a range covering the whole document body.
        /// </summary>
        public C1TextRange CreateRange()
        {
            C1TextRange range = new C1TextRange(this);
            range.AddSegment(new EditorSelectionRange(this));
            XmlNamespaceManager nsManager = new XmlNamespaceManager(Document.NameTable);
            nsManager.AddNamespace("xhtml", Document.DocumentElement.NamespaceURI);
            XmlNode body = Document.SelectSingleNode("//xhtml:body", nsManager);
            range[0].SelectNode(body);
            range.Normalize();
            return range;
        }

        /// <summary>
        /// Creates a range starting at the specified character and spanning the specified length.
        /// </summary>
        public C1TextRange CreateRange(int start, int length)
        {
            C1TextRange range = CreateRange();
            range.Start.Move(MoveUnit.Character, start);
            range.End.MoveTo(range.Start);
            range.End.Move(MoveUnit.Character, length);
            return range;
        }

        /// <summary>
        /// Creates a range covering the specified node.
        /// </summary>
        public C1TextRange CreateRange(XmlNode node)
        {
            C1TextRange range = new C1TextRange(this);
            range.AddSegment(new EditorSelectionRange(this));
            range.MoveTo(node);
            return range;
        }

        /// <summary>
        /// Creates a range between the specified pointers.
        /// </summary>
        public C1TextRange CreateRange(C1TextPointer start, C1TextPointer end)
        {
            C1TextRange range = new C1TextRange(this);
            range.AddSegment(new EditorSelectionRange(this, start, end));
            return range;
        }

        /// <summary>
        /// Returns the ActiveX instance of the design browser.
        /// </summary>
        public object GetActiveXInstance()
        {
            return (this.GetDesignControl() as C1WebBrowserBase).GetActiveXObject();
        }

        /// <summary>
        /// Prints the document.
        /// </summary>
        public void Print()
        {
            if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.Undo();
                return;
            }
            this.PrintDesignDocument();
        }

        /// <summary>
        /// Prints the document, optionally showing the printer selection dialog.
        /// </summary>
        public void Print(bool selectPrinter)
        {
            Print(selectPrinter, null);
        }

        /// <summary>
        /// Prints the document using the specified print template.
        /// </summary>
        public void Print(bool selectPrinter, string printTemplateFileName)
        {
            if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.ExecuteCommand(selectPrinter, printTemplateFileName);
                return;
            }
            this.PrintWithOptions(selectPrinter, printTemplateFileName);
        }

        /// <summary>
        /// Shows the print preview of the document.
        /// </summary>
        public void PrintPreview()
        {
            PrintPreview(null);
        }

        /// <summary>
        /// Shows the print preview of the document using the specified print template.
        /// </summary>
        public void PrintPreview(string printTemplateFileName)
        {
            if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.PasteHtml(printTemplateFileName);
                return;
            }
            this.ShowPrintPreview(printTemplateFileName);
        }

        /// <summary>
        /// Cuts the selection to the Clipboard.
        /// </summary>
        public void Cut()
        {
            this.ExecuteClipboardCommand("Cut");
        }

        /// <summary>
        /// Copies the selection to the Clipboard.
        /// </summary>
        public void Copy()
        {
            this.ExecuteClipboardCommand("Copy");
        }

        /// <summary>
        /// Pastes the Clipboard content.
        /// </summary>
        public void Paste()
        {
            this.ExecuteClipboardCommand("Paste");
        }

        /// <summary>
        /// Pastes the Clipboard content as text.
        /// </summary>
        public void PasteAsText()
        {
            this.ExecuteClipboardCommand("PasteAsText");
        }

        /// <summary>
        /// Pastes the Clipboard content with embedded images.
        /// </summary>
        public void PasteEmbeddedImages()
        {
            this.ExecuteClipboardCommand("PasteEmbeddedImages");
        }

        /// <summary>
        /// Undoes the last action.
        /// </summary>
        public void Undo()
        {
            History.Undo();
        }

        /// <summary>
        /// Redoes the last undone action.
        /// </summary>
        public void Redo()
        {
            History.Redo();
        }

        /// <summary>
        /// Returns true if the last action can be undone.
        /// </summary>
        public bool CanUndo()
        {
            return History.CanUndo;
        }

        /// <summary>
        /// Returns true if the last undone action can be redone.
        /// </summary>
        public bool CanRedo()
        {
            return History.CanRedo;
        }

        #endregion
        #region ** ISupportInitialize

        /// <summary>
        /// Signals the start of initialization.
        /// </summary>
        public void BeginInit()
        {
            m_complete = false;
        }


        /// <summary>
        /// Signals the end of initialization.
        /// </summary>
        public void EndInit()
        {
            this.SetDefaultControlStyle();
            LoadXml(m_pendingXml, null);
            this.ApplyStyleSheets();
            this.UpdateDefaultTitle();
            m_complete = true;
        }

        #endregion
        #region ** Additional methods

        /// <summary>
        /// Gets the default minimum size of the control.
        /// </summary>
        protected override Size DefaultMinimumSize
        {
            get { return new System.Drawing.Size(200, 200); }
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">The Windows Message to process.</param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SETFOCUS && !m_isDisposing)
            {
                Focus();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Raises the Enter event.
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            if (!m_isDisposing)
            {
                Focus();
            }
            base.OnEnter(e);
        }
        /// <summary>
        /// Releases the unmanaged resources used by the editor control and its child controls
        /// and optionally releases the managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.m_isDisposing = true;

                if (m_documentWatcher != null)
                {
                    m_documentWatcher.Dispose();
                    m_documentWatcher = null;
                }
                if (m_history != null)
                {
                    m_history.Dispose();
                    m_history = null;
                }
                if (m_historyPureSource != null)
                {
                    m_historyPureSource.Dispose();
                    m_historyPureSource = null;
                }
                if (m_historyPreview != null)
                {
                    m_historyPreview.Dispose();
                    m_historyPreview = null;
                }
                this.ReleaseCustomDialogs();

                if (m_browser != null)
                {
                    m_browser.OwnerEditor = null;
                    m_browser.SelectionChangeNotify -= new HtmlEventEventHandler(this.OnBrowserSelectionChanged);
                    m_browser.ContextMenuNotify -= new EventHandler(this.OnBrowserContextMenu);
                    m_browser.DocumentChangeNotify -= new EventCallback(this.OnInternalDocumentChanged);
                    m_browser.FocusOutNotify -= new HtmlEventEventHandler(this.OnBrowserFocusOut);
                    m_browser.FocusInNotify -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
                    m_browser.DocumentReadyNotify -= new EventHandler(this.OnDesignDocumentCompleted);
                    m_browser.BeforeDropNotify -= new BeforeDropEventHandler(this.OnBeforeDrop);
                    m_browser.ClipboardChangeNotify -= new EventHandler(this.OnDesignClipboardChanged);
                    m_browser.ClipboardChangeNotify -= new EventHandler(this.OnBrowserClipboardChanged);
                    m_browser.HtmlEventNotify -= new HtmlEventEventHandler(this.OnBrowserHtmlEvent);
                    m_browser.DragNotify -= new global::DragEventHandler(this.OnBrowserDrag);

                    IHTMLDocument2 browserDoc = m_browser.Document;
                    if (m_designEventHandler != null && browserDoc != null)
                    {
                        ComHelper.RemoveEditDesigner(browserDoc, m_designEventHandler);
                    }
                    if (m_tableSelectionDesigner != null && browserDoc != null)
                    {
                        ComHelper.RemoveEditDesigner(browserDoc, m_tableSelectionDesigner);
                    }
                    if (m_mediaResizeDesigner != null && browserDoc != null)
                    {
                        ComHelper.RemoveEditDesigner(browserDoc, m_mediaResizeDesigner);
                    }

                    m_browser.Parent = null;
                    m_browser.Dispose();
                    m_browser = null;
                }
                if (m_browserPreview != null)
                {
                    m_browserPreview.OwnerEditor = null;
                    m_browserPreview.ContextMenuNotify -= new EventHandler(this.OnBrowserContextMenu);
                    m_browserPreview.FocusOutNotify -= new HtmlEventEventHandler(this.OnBrowserFocusOut);
                    m_browserPreview.FocusInNotify -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
                    m_browserPreview.DocumentReadyNotify -= new EventHandler(this.OnPreviewDocumentCompleted);
                    m_browserPreview.ClipboardChangeNotify -= new EventHandler(this.OnBrowserClipboardChanged);
                    m_browserPreview.HtmlEventNotify -= new HtmlEventEventHandler(this.OnBrowserHtmlEvent);
                    m_browserPreview.DragNotify -= new global::DragEventHandler(this.OnBrowserDrag);
                    m_browserPreview.SelectionChangeNotify -= new HtmlEventEventHandler(this.OnBrowserSelectionChanged);

                    m_browserPreview.Parent = null;
                    m_browserPreview.Dispose();
                    m_browserPreview = null;
                }
                if (m_browserPureSource != null)
                {
                    m_browserPureSource.ContextMenuStrip = null;
                    m_browserPureSource.SelectionModified -= new HtmlEventEventHandler(this.OnBrowserSelectionChanged);
                    m_browserPureSource.ContextMenuRequested -= new EventHandler(this.OnBrowserContextMenu);
                    m_browserPureSource.DocumentModified -= new EventCallback(this.OnInternalDocumentChanged);
                    m_browserPureSource.EditorFocusOut -= new HtmlEventEventHandler(this.OnBrowserFocusOut);
                    m_browserPureSource.EditorFocusIn -= new HtmlEventEventHandler(this.OnBrowserFocusIn);
                    m_browserPureSource.DocumentLoadCompleted -= new EventHandler(this.OnSourceDocumentCompleted);
                    m_browserPureSource.BeforeDropping -= new BeforeDropEventHandler(this.OnBeforeDrop);
                    m_browserPureSource.ClipboardModified -= new EventHandler(this.OnBrowserClipboardChanged);
                    m_browserPureSource.HtmlAction -= new HtmlEventEventHandler(this.OnBrowserHtmlEvent);
                    m_browserPureSource.Click -= new EventHandler(this.OnSourceClick);
                    m_browserPureSource.DoubleClick -= new EventHandler(this.OnSourceDoubleClick);
                    m_browserPureSource.MouseClick -= new MouseEventHandler(this.OnSourceMouseClick);
                    m_browserPureSource.MouseDoubleClick -= new MouseEventHandler(this.OnSourceMouseDoubleClick);
                    m_browserPureSource.MouseDown -= new MouseEventHandler(this.OnSourceMouseDown);
                    m_browserPureSource.MouseUp -= new MouseEventHandler(this.OnSourceMouseUp);
                    m_browserPureSource.MouseMove -= new MouseEventHandler(this.OnSourceMouseMove);
                    m_browserPureSource.MouseEnter -= new EventHandler(this.OnSourceMouseEnter);
                    m_browserPureSource.MouseLeave -= new EventHandler(this.OnSourceMouseLeave);
                    m_browserPureSource.DragStarted -= new global::DragEventHandler(this.OnBrowserDrag);

                    m_browserPureSource.Parent = null;
                    m_browserPureSource.Dispose();
                    m_browserPureSource = null;
                }
                if (m_session != null)
                {
                    m_session.BeforeModeChanged -= new BeforeModeChangeEventHandler(this.OnSessionBeforeModeChange);
                    m_session.Dispose();
                    m_session = null;
                }
                if (m_xhtmlProcessor != null)
                {
                    m_xhtmlProcessor.Options = null;
                    m_xhtmlProcessor = null;
                }
                if (m_parentForm != null)
                {
                    m_parentForm.Activated -= new EventHandler(this.OnFormActivated);
                }
                m_designEventHandler = null;
                if (m_tableSelectionDesigner != null)
                {
                    m_tableSelectionDesigner.Dispose();
                    m_tableSelectionDesigner = null;
                }
                if (m_mediaResizeDesigner != null)
                {
                    m_mediaResizeDesigner.Dispose();
                    m_mediaResizeDesigner = null;
                }
                if (m_tooltipController != null)
                {
                    m_tooltipController.Dispose();
                    m_tooltipController = null;
                }
                if (m_findReplaceSupport != null)
                {
                    m_findReplaceSupport.Dispose();
                    m_findReplaceSupport = null;
                }
                if (m_documentSync != null)
                {
                    m_documentSync.DocumentChanged -= new EventCallback(this.OnInternalDocumentChanged);
                    m_documentSync.Dispose();
                    m_documentSync = null;
                }
                if (m_errorList != null)
                {
                    m_errorList.GotoError -= new GotoErrorEventHandler(this.OnGotoError);
                    m_errorList.Dispose();
                    m_errorList = null;
                }
                if (m_contextMenu != null) 
                {
                    m_contextMenu.Dispose();
                    m_contextMenu = null;
                }
                if (m_commentDesigner != null)
                {
                    m_commentDesigner.Dispose();
                    m_commentDesigner = null;
                }
                m_fieldsetPreserver = null;
                if(m_selection != null)
                {
                    m_selection.Dispose();
                    m_selection = null;
                }
                m_clipboardHandler = null;
                m_documentStore = null;
                if (m_sourceContainer != null)
                {
                    m_sourceContainer.Dispose();
                    m_sourceContainer = null;
                }
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            this.m_isDisposing = false;
        }
        #endregion
        #region ** events

        /// <summary>
        /// Raises the <b>BeforeSave</b> event.
        /// </summary>
        /// <remarks>
        /// Override this method to define your own handling logic.
        /// </remarks>
        protected virtual void OnBeforeSave(CancelEventArgs e)
        {
            if (this.BeforeSave != null)
                this.BeforeSave(this, e);
        }

        /// <summary>
        /// Raises the <b>AfterSave</b> event.
        /// </summary>
        /// <remarks>
        /// Override this method to define your own handling logic.
        /// </remarks>
        protected virtual void OnAfterSave(EventArgs e)
        {
            if (this.AfterSave != null)
                this.AfterSave(this, e);
        }

        /// <summary>
        /// Raises the <b>HtmlEvent</b> event.
        /// </summary>
        /// <remarks>
        /// Override this method to define your own handling logic.
        /// </remarks>
        protected virtual void OnHtmlEvent(HtmlEventEventArgs e)
        {
            if (this.HtmlEvent != null)
                this.HtmlEvent(this, e);
        }

        /// <summary>
        /// Raises the <b>DocumentChanged</b> event.
        /// </summary>
        /// <remarks>
        /// Override this method to define your own handling logic.
        /// </remarks>
        protected virtual void OnDocumentChanged(EventArgs e)
        {
            this.NotifyPropertyChanged("Text");
            this.NotifyPropertyChanged("Xml");
            this.EnforceMaxLength();
            if (DocumentChanged != null)
                DocumentChanged(this, e);
        }

        /// <summary>
        /// Raises the <b>SelectionChanged</b> event.
        /// </summary>
        /// <remarks>
        /// Override this method to define your own handling logic.
        /// </remarks>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Raises the <b>BeforeModeChange</b> event.
        /// </summary>
        /// <remarks>
        /// Override this method to define your own handling logic.
        /// </remarks>
        /// <param name="e">A BeforeModeChangeEventArgs containing the event data.</param>
        protected virtual void OnBeforeModeChange(BeforeModeChangeEventArgs e)
        {
            if (this.BeforeModeChange != null)
                this.BeforeModeChange(this, e);
        }

        /// <summary>
        /// Raises the ModeChanged event.
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected virtual void OnModeChanged(EventArgs e)
        {
            if (ModeChanged != null)
                ModeChanged(this, e);
        }
        #region ** event handlers
        /// <summary>
        /// Raises the Load event.
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            if (!IsDesignMode)
            {
                m_parentForm = this.FindForm();
                if (m_parentForm != null)
                {
                    m_parentForm.Activated += new EventHandler(this.OnFormActivated);
                }
            }

            m_session.UpdatePaneVisibility(this.Mode);
            base.OnLoad(e);
        }

        /// <summary>
        /// Raises the BackColorChanged event
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            if (m_complete)
            {
                SetDefaultControlStyle();
            }
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Raises the FontChanged event.
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            if (m_complete)
            {
                SetDefaultControlStyle();
            }
            base.OnFontChanged(e);
        }

        /// <summary>
        /// Raises the ForeColorChanged event.
        /// </summary>
        /// <param name="e">An EventArgs containing the event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            if (m_complete)
            {
                SetDefaultControlStyle();
            }
            base.OnForeColorChanged(e);
        }

        private void SetDefaultControlStyle()
        {
            var style = new StringBuilder();
            if (this.Font != Control.DefaultFont)
            {
                string fontSize = this.Font.SizeInPoints.ToString().Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator, ".");
                style.Append(string.Format("font-size:{0}pt;", fontSize));
                if (!String.IsNullOrEmpty(this.Font.FontFamily.Name))
                {
                    style.Append(string.Format("font-family:{0};", this.Font.FontFamily.Name.ToLowerInvariant()));
                }
                if (this.Font.Bold)
                {
                    style.Append("font-weight:bold;");
                }
                if (this.Font.Italic)
                {
                    style.Append("font-style:italic;");
                }
                if (this.Font.Underline && this.Font.Strikeout)
                {
                    style.Append("text-decoration:underline line-through;");
                }
                else if (this.Font.Underline)
                {
                    style.Append("text-decoration:underline;");
                }
                else if (this.Font.Strikeout)
                {
                    style.Append("text-decoration:line-through;");
                }

                m_browserPureSource.Font = this.Font;
            }

            if (this.BackColor != Control.DefaultBackColor)
            {
                if (this.BackColor.A < 255)
                    this.BackColor = Color.FromArgb(255, this.BackColor.R, this.BackColor.G, this.BackColor.B);
                style.Append(String.Format("background-color:{0};", StyleHelper.ToHtmlColor(this.BackColor)));
                m_browserPureSource.BackColor = this.BackColor;
            }
            if (this.ForeColor != Control.DefaultForeColor)
            {
                style.Append(String.Format("color:{0};", StyleHelper.ToHtmlColor(this.ForeColor)));
                m_browserPureSource.ForeColor = this.ForeColor;
            }

            string newStyleCSS = style.Length > 0 ? String.Format("body {{{0}}}", style.ToString()) : "";

            m_browser.BodyStyleText = newStyleCSS;
            m_browserPureSource.BaseUrl = newStyleCSS;
            m_browserPreview.BodyStyleText = newStyleCSS;
        }
        #endregion
        #endregion

        #region ** internal properties

        internal bool IsDesignMode
        {
            get { return this.DesignMode; }
        }

        internal Toggle SourceKind
        {
            get { return m_sourceKind; }
            set
            {
                if (value != m_sourceKind)
                {
                    Toggle oldValue = m_sourceKind;
                    m_sourceKind = value;
                    if (m_documentLoaded && m_xhtmlProcessor != null)
                    {
                        m_xhtmlProcessor.ResetSchema();
                        if (Document != null && Document.DocumentElement != null)
                        {
                            bool hasTransaction = HasOpenTransaction();
                            try
                            {
                                if (!hasTransaction)
                                {
                                    BeginTransaction(LocalizedStrings.TransactionApplyFormatting);
                                }
                                m_xhtmlProcessor.ApplyDocumentFixes(Document, false, m_sourceKind == Toggle.Value0);
                                if (m_sourceKind == Toggle.Value0)
                                {
                                    m_xhtmlProcessor.NormalizeNode(Document.DocumentElement);
                                }
                                if (!hasTransaction)
                                {
                                    CommitTransaction();
                                }
                            }
                            catch
                            {
                                if (!hasTransaction)
                                {
                                    RollbackTransaction();
                                }
                                m_sourceKind = oldValue;
                                m_xhtmlProcessor.ResetSchema();
                                throw;
                            }
                        }
                    }
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        internal bool UseCustomSource
        {
            get { return m_useCustomSource; }
            set { m_useCustomSource = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        internal string VelteNorEditorName
        {
            get { return m_editorName ?? "VelteNor Editor"; }
            set { m_editorName = value; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        [C1Category("Behavior")]
        [C1Description("NormeRel.ProjectPath", "Root path for the project.")]
        internal string ProjectPath
        {
            get { return m_projectPath; }
            set { m_projectPath = ComHelper.NormalizeDirectory(value); }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("")]
        internal string ProjectRoot
        {
            get { return m_projectRoot; }
            set { m_projectRoot = ComHelper.NormalizeDirectory(value); }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        internal DocumentWatcher DocumentWatcherInstance
        {
            get { return m_documentWatcher; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal CustomDialogs CustomDialogsInstance
        {
            get { return m_customDialogsDefault; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal C1WebBrowserBase DesignBrowser
        {
            get { return m_browser; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal SplitContainer SourceContainerInstance
        {
            get { return m_sourceContainer; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal ErrorListView SourcePanelInstance
        {
            get { return m_errorList; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal EditorBrowserBase SourceBrowserInstance
        {
            get { return m_browserPureSource; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal C1WebBrowserBase PreviewBrowserInstance
        {
            get { return m_browserPreview; }
        }

        internal History DesignHistory
        {
            get { return m_history; }
        }

        internal string BaseDirectory
        {
            get
            {
                return ComHelper.NormalizeDirectory(m_baseUri != null && m_baseUri.IsFile ? m_baseUri.LocalPath : Path.GetDirectoryName(Application.ExecutablePath));
            }
        }

        internal IHTMLDocument2 DesignDocument
        {
            get { return m_browser.Document; }
        }

        internal string DocumentTitleSource
        {
            get { return m_fileName; }
        }

        internal TableSelectionDesigner ContextMenuControllerInstance
        {
            get { return m_tableSelectionDesigner; }
        }

        internal string StyleSheetPath
        {
            get { return m_cssDesignRemote; }
        }

        internal string PreviewStyleSheetPath
        {
            get { return m_cssPreviewRemote; }
        }

        internal FieldsetSelectionPreserver FieldsetPreserverInstance
        {
            get { return m_fieldsetPreserver; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        internal bool IsSourceChanged
        {
            get { return m_isSourceChanged; }
            set { m_isSourceChanged = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal HtmlCommentDesigner ElementMonitorInstance
        {
            get { return m_commentDesigner; }
        }

        internal XhtmlProcessor DocumentProcessorInstance
        {
            get { return m_xhtmlProcessor; }
        }

        internal string DefaultTitleWithNumber
        {
            get
            {
                string title = string.Empty;
                if (!string.IsNullOrEmpty(m_defaultTitle))
                {
                    title = string.Format("{0} {1}", m_defaultTitle, m_defaultTitleCount);
                    m_defaultTitleCount++;
                }
                return title;
            }
        }

        #endregion

        #region ** internal methods

        internal static XmlDocument LoadDocument(string fileName)
        {
            return LoadDocument(fileName, null);
        }

        internal static XmlDocument LoadDocument(string fileName, string customStyles)
        {
            return LoadDocument(fileName, customStyles, true);
        }

        internal static XmlDocument LoadDocument(string fileName, string customStyles, bool fix)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(LocalizedStrings.FileNotFoundMessage, fileName);
            }
            string content;
            using (StreamReader reader = new StreamReader(fileName, XmlDocumentFile.DetectFileEncoding(fileName)))
            {
                content = reader.ReadToEnd();
            }
            XhtmlProcessor processor = new XhtmlProcessor("");
            if (!string.IsNullOrEmpty(customStyles))
            {
                processor.SetCustomStylesCore(customStyles, false);
            }
            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.XmlResolver = null;
            processor.SaveDocumentCore(document, content, true, false, Alignment2.Value1, fix);
            return document;
        }

        internal static void NormalizeDocument(XmlDocument document, string customStyles)
        {
            NormalizeDocument(document, customStyles, true);
        }

        internal static void NormalizeDocument(XmlDocument document, string customStyles, bool strict)
        {
            XhtmlProcessor processor = new XhtmlProcessor("");
            if (!string.IsNullOrEmpty(customStyles))
            {
                processor.SetCustomStylesCore(customStyles, strict);
            }
            processor.NormalizeNodeCore(document.DocumentElement, true, strict);
        }

        internal static bool IsKnownName(string name)
        {
            return ComHelper.KnownNames.BinarySearch(name) >= 0;
        }

        internal void SuspendSelectionEvents()
        {
            m_selectionEventsSuspended = true;
        }

        internal void ResumeSelectionEvents()
        {
            if (m_selectionEventsSuspended)
            {
                m_selectionEventsSuspended = false;
                this.OnBrowserSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
            }
        }

        internal void BeginDocumentUpdate()
        {
            m_documentStore.BeginUpdate();
        }

        internal void EndDocumentUpdate()
        {
            m_documentStore.EndUpdate();
        }

        internal bool PasteFromClipboard()
        {
            if (m_clipboardHandler.ReadClipboard())
            {
                if (m_clipboardHandler.NormalizeLinkedImage())
                {
                    return false;
                }
                return m_clipboardHandler.Paste();
            }
            return false;
        }

        internal void RaiseDocumentChanged(FlagEventArgs e)
        {
            this.OnInternalDocumentChanged(this, e);
        }

        internal void RaiseSelectionChanged(EventArgs e)
        {
            OnSelectionChanged(e);
        }

        internal void RefreshSelection()
        {
            m_selection.Initialize(m_selectionNode, this.GetSelectionRange());
        }

        internal DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return this.ShowMessage(null, text, buttons, icon);
        }

        internal DialogResult ShowMessage(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // A custom message box, when set, replaces the standard one; the caption is always
            // VelteNorEditorName.
            if (m_customDialogs.MessageBox != null)
            {
                return m_customDialogs.MessageBox.Show(owner, text, VelteNorEditorName, buttons, icon);
            }
            return MessageBox.Show(owner, text, VelteNorEditorName, buttons, icon);
        }

        internal void ShowValidationErrors(List<ValidateError> errors)
        {
            if (m_tooltipController == null)
            {
                this.CreateTooltipController();
            }
            if (m_tooltipController != null)
            {
                m_tooltipController.ClearTooltip();
            }
            if (errors != null && errors.Count > 0)
            {
                SourceContainerInstance.Panel2Collapsed = false;
                m_errorList.SetErrors(errors);
                if (m_tooltipController != null)
                {
                    m_tooltipController.ApplyHighlights(errors);
                }
            }
            else
            {
                SourceContainerInstance.Panel2Collapsed = true;
            }
        }

        internal bool LoadFromStream(Stream stream, Uri baseUri, PersistenceFileTypeEnum fileType)
        {
            string content = "";
            byte[] buffer = new byte[stream.Length];
            stream.Seek(0L, SeekOrigin.Begin);
            stream.Read(buffer, 0, buffer.Length);
            using (MemoryStream memoryStream = new MemoryStream(buffer, false))
            {
                using (StreamReader reader = new StreamReader(memoryStream))
                {
                    content = reader.ReadToEnd();
                }
            }
            return this.LoadCore(content, baseUri, true, fileType);
        }

        internal bool LoadCore(string xml, Uri baseUri, bool fix, PersistenceFileTypeEnum fileType)
        {
            m_isDirty = false;
            m_fileName = null;
            m_baseUri = baseUri ?? ComHelper.CreateUri(Path.GetDirectoryName(Application.ExecutablePath), null);
            if (fileType == PersistenceFileTypeEnum.Rtf)
            {
                xml = RtfConverter.RtfToHtml(xml);
            }
            else if (m_useCustomSource)
            {
                SourceKind = ComHelper.DetectSourceKind(xml, m_sourceKind);
            }
            bool loaded = m_documentStore.Load(xml, fix, m_ensureValid);
            if (loaded)
            {
                m_session.DocumentUri = m_baseUri;
                m_browser.ResetDocumentState();
                m_session.ActivateMode(this.Mode);
                this.UpdateMaxLength();
                this.ApplyStyleSheets();
                if (m_setFocusAfterLoading)
                {
                    this.SelectFirstTableCell();
                }
                m_documentWatcher.Attach(m_browser);
                m_documentLoaded = true;
                m_lastXmlValue = null;
            }
            return loaded;
        }

        internal bool SaveToFile(string fileName, PersistenceFileTypeEnum fileType)
        {
            Encoding encoding = null;
            bool saved = m_session.SaveDocument<string>(fileName, m_ensureValid, out encoding, fileType);
            if (saved)
            {
                m_isDirty = false;
                m_fileName = fileName;
            }
            return saved;
        }

        internal bool SaveToStream(Stream stream, PersistenceFileTypeEnum fileType)
        {
            Encoding encoding;
            bool saved = m_session.SaveDocument<Stream>(stream, m_ensureValid, out encoding, fileType);
            if (saved)
            {
                m_isDirty = false;
            }
            return saved;
        }

        internal void SynchronizeHead()
        {
            HeadSynchronizer synchronizer = new HeadSynchronizer(this);
            synchronizer.Synchronize();
        }

        internal bool LoadFile(string fileName, bool fix)
        {
            return this.LoadFile(fileName, fix, PersistenceFileTypeEnum.Xml);
        }

        internal bool LoadFile(string fileName, bool fix, PersistenceFileTypeEnum fileType)
        {
            if (ComHelper.IsRelativePath(fileName))
            {
                fileName = DocumentElements.ResolvePath(Application.ExecutablePath, false, fileName);
            }
            string content;
            using (StreamReader reader = new StreamReader(fileName, XmlDocumentFile.DetectFileEncoding(fileName)))
            {
                content = reader.ReadToEnd();
            }
            m_fileName = null;
            string directory = Path.GetDirectoryName(fileName);
            bool loaded = this.LoadCore(content, ComHelper.CreateUri(directory, null), fix, fileType);
            if (loaded)
            {
                m_fileName = fileName;
            }
            return loaded;
        }

        internal bool NewDocument()
        {
            bool result = false;
            try
            {
                if (this.ConfirmSaveChanges())
                {
                    result = LoadXml(this.GetDefaultDocumentXml(), null);
                }
                else
                {
                    Focus();
                }
            }
            catch
            {
            }
            return result;
        }

        internal bool OpenDocument()
        {
            bool result = false;
            try
            {
                if (this.ConfirmSaveChanges())
                {
                    string fileName = this.ShowOpenFileDialog();
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        result = this.LoadFile(fileName, true, ComHelper.GetFileFormat(fileName));
                    }
                }
                else
                {
                    Focus();
                }
            }
            catch
            {
            }
            return result;
        }

        internal bool SaveDocumentAs(string fileName)
        {
            bool result = false;
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = this.ShowSaveFileDialog();
            }
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    result = this.SaveToFile(fileName, ComHelper.GetFileFormat(fileName));
                }
                catch (Exception ex)
                {
                    this.ShowMessage(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return result;
        }

        internal bool SaveXmlTo(string fileName)
        {
            Encoding encoding = null;
            bool saved = m_session.SaveDocument<string>(fileName, m_ensureValid, out encoding, PersistenceFileTypeEnum.Xml);
            if (saved)
            {
                m_fileName = fileName;
            }
            return saved;
        }

        internal int GetCaretOffset()
        {
            return EditorSelectionRange.GetCaretOffset(m_browser.Document);
        }

        internal void SetCaretOffset(int offset)
        {
            EditorSelectionRange.SetCaretPosition(m_browser.Document, offset);
        }

        internal Control GetDesignControl()
        {
            return m_browser;
        }

        internal int GetSelectionLength()
        {
            return this.GetCurrentSelectionRange().Text.Length;
        }

        internal void SetSelectionLength(int length)
        {
            EditorSelectionRange.SelectLength(m_browser.Document, length);
        }

        internal string GetXml()
        {
            return m_documentStore.GetXml(true, false);
        }

        internal EditorSelectionRange GetCurrentSelectionRange()
        {
            EditorSelectionRange range = null;
            if (m_session.Mode == EditorMode.Design && m_documentStore != null && m_documentStore.Document != null && m_browser != null && m_browser.Document != null)
            {
                if (m_selectionRange == null)
                {
                    IHTMLDocument2 document = m_browser.Document;
                    m_selectionRange = EditorSelectionRange.FromIeSelection(this, document, m_documentStore.Document);
                }
                range = new EditorSelectionRange(this, new C1TextPointer(this, m_selectionRange.Start), new C1TextPointer(this, m_selectionRange.End));
                range.ExpandToWord();
            }
            return range;
        }

        internal C1TextRange GetSelectionRange()
        {
            return this.GetSelectionRange(false);
        }

        internal C1TextRange GetSelectionRange(bool fromCaret)
        {
            C1TextRange range = null;
            if (m_session.Mode == EditorMode.Design && m_documentStore != null && m_documentStore.Document != null && m_browser != null && m_browser.Document != null)
            {
                if (m_textRange == null)
                {
                    IHTMLDocument2 document = m_browser.Document;
                    m_textRange = C1TextRange.CreateFromSelection(this, document, m_documentStore.Document, fromCaret);
                }
                range = m_textRange.Clone();
            }
            return range;
        }

        internal void SelectRangeInBrowser(EditorSelectionRange range)
        {
            if (m_session.Mode != EditorMode.Design)
            {
                return;
            }
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }
            if (!range.IsValid)
            {
                throw new ArgumentException();
            }
            m_selectionRange = null;
            m_textRange = null;
            XmlElement element = range.Start.RightNode as XmlElement;
            if (range.Start != range.End && range.Start.RightNode == range.End.LeftNode && element != null)
            {
                IHTMLDocument3 document3 = m_browser.Document as IHTMLDocument3;
                IHTMLDocument2 document2 = document3 as IHTMLDocument2;
                IHTMLElement htmlElement = null;
                string name = element.Name;
                if (name == "html" || name == "head" || name == "body" || ComHelper.StructuralTags.Contains(name))
                {
                    htmlElement = document2.body;
                }
                else
                {
                    string id = element.GetAttribute(AttributeKeys.AttributeNames.Id);
                    htmlElement = document3.getElementById(id);
                }
                if (htmlElement != null)
                {
                    ComHelper.SelectElement(htmlElement);
                }
                ComHelper.ReleaseComObject(htmlElement);
                return;
            }
            IHTMLDocument2 document = m_browser.Document;
            IMarkupPointer startPointer = C1TextPointer.ToMarkupPointer(range.Start, (IHTMLDocument3)document);
            IMarkupPointer endPointer = C1TextPointer.ToMarkupPointer(range.End, (IHTMLDocument3)document);
            bool isEqual;
            startPointer.IsEqualTo(endPointer, out isEqual);
            if (isEqual)
            {
                ComHelper.SelectPointers(startPointer, startPointer, document);
                ComHelper.ScrollToPointer(startPointer, document);
                this.OnBrowserSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
            }
            else
            {
                ComHelper.SelectPointers(startPointer, endPointer, document);
            }
            ComHelper.ReleaseComObject(startPointer);
            ComHelper.ReleaseComObject(endPointer);
        }

        internal bool IsValidTag(string name)
        {
            return validTags.BinarySearch(name) >= 0;
        }

        internal bool IsContainerTag(string name)
        {
            EditorSchema.TagDefinition definition = DocumentProcessorInstance.GetElementRule(name);
            return definition != null && definition.IsContainer();
        }

        internal bool IsInlineTag(string name)
        {
            EditorSchema.TagDefinition definition = DocumentProcessorInstance.GetElementRule(name);
            return definition != null && definition.IsInline();
        }

        internal bool IsAttributeAllowed(string name, string attribute)
        {
            EditorSchema.TagDefinition definition = DocumentProcessorInstance.GetElementRule(name);
            return definition != null && definition.AllowsAttribute(attribute);
        }

        internal bool IsBlockTag(string name)
        {
            EditorSchema.TagDefinition definition = DocumentProcessorInstance.GetElementRule(name);
            return definition != null && (definition.Flags & 4ul) != 0ul;
        }

        internal List<string> GetBlockTagNames()
        {
            if (m_blockTagNames == null)
            {
                m_blockTagNames = new List<string>();
                foreach (EditorSchema.TagDefinition definition in DocumentProcessorInstance.GetElementRulesByFlags(4ul))
                {
                    m_blockTagNames.Add(definition.Name);
                }
            }
            List<string> result = new List<string>(m_blockTagNames);
            result.Remove("hr");
            return result;
        }

        internal List<string> GetContainerTagNames()
        {
            if (m_containerTagNames == null)
            {
                m_containerTagNames = new List<string>();
                foreach (EditorSchema.TagDefinition definition in DocumentProcessorInstance.GetElementRulesByFlags(16384ul))
                {
                    m_containerTagNames.Add(definition.Name);
                }
                m_containerTagNames.AddRange(new string[] { "li", "dd", "td", "th", "ins", "del" });
            }
            return new List<string>(m_containerTagNames);
        }

        internal bool IsLayoutTag(string name)
        {
            return m_xhtmlProcessor.HasLayoutFlag(name);
        }

        internal bool CanConvertDataObject(System.Windows.Forms.IDataObject data)
        {
            C1WebBrowserBase browser = this.Mode == EditorMode.Design ? m_browser : this.Mode == EditorMode.Preview ? m_browserPreview : m_browserPureSource.Browser;
            bool converted = false;
            if (browser != null)
            {
                return ComHelper.ConvertDataObject(data, this, browser.IsEditable ? ClipboardTarget.Editable : ClipboardTarget.ReadOnly, out converted, false) != null;
            }
            return false;
        }

        internal void UpdateXmlExtensions(string extensions)
        {
            m_blockTagNames = null;
            m_containerTagNames = null;
            m_xhtmlProcessor.SetCustomStyles(extensions);
        }

        internal void ActivateCurrentMode(EditorMode mode)
        {
            m_session.ActivateMode(this.Mode);
        }

        internal void SetDocument(XmlDocument document)
        {
            m_documentStore.SetDocument(document);
            LoadXml(document.OuterXml, null);
            if (DocumentChanged != null)
            {
                DocumentChanged(this, EventArgs.Empty);
            }
        }

        internal void SetDirtyFlag(bool dirty)
        {
            m_isDirty = dirty;
        }

        internal void MarkDocumentLoaded()
        {
            m_documentLoaded = true;
        }

        internal bool IsDocumentLoaded()
        {
            return m_documentLoaded;
        }

        internal void ReloadSourceBrowser()
        {
            m_browserPureSource.Validate();
        }

        internal bool IsSelectionInEditableRegion(IHTMLDocument2 document)
        {
            bool isEmpty = true;
            object selection = null;
            object rangeObject = null;
            try
            {
                selection = document.selection;
                if (selection != null)
                {
                    IHTMLSelectionObject2 selection2 = selection as IHTMLSelectionObject2;
                    if (selection2 != null)
                    {
                        rangeObject = selection2.createRangeCollection();
                        if (rangeObject != null)
                        {
                            IHTMLTxtRangeCollection ranges = rangeObject as IHTMLTxtRangeCollection;
                            if (ranges != null && ranges.length == 1)
                            {
                                foreach (object range in ranges)
                                {
                                    isEmpty = string.IsNullOrEmpty(((IHTMLTxtRange)range).htmlText);
                                }
                            }
                            else if (ranges == null && rangeObject is IHTMLControlRange)
                            {
                                isEmpty = false;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (selection != null)
                {
                    ComHelper.ReleaseComObject(selection);
                }
                if (rangeObject != null)
                {
                    ComHelper.ReleaseComObject(rangeObject);
                }
            }
            return isEmpty;
        }

        internal void InsertElement(ElementGroup group)
        {
            if (group == ElementGroup.Bookmark || group == ElementGroup.Hyperlink || group == ElementGroup.Image || group == ElementGroup.FlashMovie)
            {
                C1TextRange range = this.GetSelectionRange();
                range.Trim();
                range.Select();
                XmlNode node = range.FindNode(group);
                if (node != null)
                {
                    EditorSelectionRange nodeRange = new EditorSelectionRange(this);
                    nodeRange.SelectNode(node);
                    nodeRange.Refresh();
                    this.ShowElementDialog(group, node);
                    return;
                }
                this.ShowNewElementDialog(group);
            }
        }

        internal void ApplyElementCommand(ElementGroup group)
        {
            C1TextRange range = this.GetSelectionRange();
            switch (group)
            {
                case ElementGroup.Table:
                case ElementGroup.Cell:
                    break;
                default:
                    if (group != ElementGroup.Column && group != ElementGroup.Row)
                    {
                        range.Trim();
                        range.Select();
                    }
                    break;
            }
            XmlNode node = range.FindNode(group);
            if (node != null)
            {
                this.ShowElementDialog(group, node);
            }
        }

        internal void ShowElementDialog(ElementGroup group, XmlNode node)
        {
            if (node != null)
            {
                XHTMLItemBase item = this.CreateItem(group, false);
                object dialog = this.GetCustomDialog(group);
                this.HookItemEvents(true, item, group);
                item.EditItem(node, dialog);
                this.HookItemEvents(false, item, group);
                return;
            }
            this.ShowMessage(this.GetMissingElementMessage(group), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        internal bool ShowNewElementDialog(ElementGroup group)
        {
            XHTMLItemBase item = this.CreateItem(group, true);
            object dialog = this.GetCustomDialog(group);
            if (item == null)
            {
                return false;
            }
            return item.InsertItem(dialog);
        }

        internal void ShowFindDialog(bool find)
        {
            if (m_findReplaceSupport == null)
            {
                m_findReplaceSupport = new FindReplaceSupport(this);
            }
            m_findReplaceSupport.Show(find);
        }

        internal void ShowFormattingDialog()
        {
            if (m_formattingSupport == null)
            {
                m_formattingSupport = new FormattingSupport(this);
            }
            m_formattingSupport.Show();
        }

        internal void ApplyBlockFormat(TableCommand command)
        {
            C1TextRange range = this.GetSelectionRange();
            if (range == null || range.SegmentCount == 0)
            {
                return;
            }
            TableSelection tableSelection = new TableSelection(range);
            if (!tableSelection.CanExecute(command))
            {
                return;
            }
            m_selection.SelectionTracking = false;
            try
            {
                BeginTransaction(LocalizedStrings.TransactionChangeItem);
                try
                {
                    XmlNode node = null;
                    if (tableSelection.TryExecute(command, out node))
                    {
                        CommitTransaction();
                        if ((command == TableCommand.InsertColumnBefore || command == TableCommand.InsertColumnAfter || command == TableCommand.InsertRowAbove || command == TableCommand.InsertRowBelow) && range.SegmentCount == 1)
                        {
                            range.Select();
                        }
                        else if (command == TableCommand.MergeCells && node != null)
                        {
                            m_selection.SelectCell();
                        }
                        else if (node != null)
                        {
                            EditorSelectionRange nodeRange = new EditorSelectionRange(this);
                            nodeRange.SelectNode(node);
                            nodeRange.Collapse(true);
                            nodeRange.Refresh();
                        }
                        this.RefreshSelection();
                    }
                    else
                    {
                        RollbackTransaction();
                    }
                    return;
                }
                catch
                {
                    RollbackTransaction();
                    return;
                }
            }
            finally
            {
                m_selection.SelectionTracking = true;
            }
        }

        internal void AlignSelection(C1.Win.NormeRel.UICustomization.HorizontalAlignment horizontal, C1.Win.NormeRel.UICustomization.VerticalAlignment vertical)
        {
            m_selection.CollectBlockNodes();
            try
            {
                this.AlignTableCells(horizontal, vertical);
            }
            finally
            {
                m_selection.ApplyCollectedBlocks();
            }
        }

        internal void ResetHistory()
        {
            m_history.Reset();
            m_historyPureSource.Reset();
        }

        internal void ShowPageSetup()
        {
            if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.Reload();
                return;
            }
            this.PrintDocumentDialog();
        }

        internal void PrintDocumentDialog()
        {
            ComHelper.ExecCommand((IHTMLDocument2)this.GetActiveDocument(), StatusCode.Value2004, null, true);
        }

        internal object GetActiveDocument()
        {
            C1WebBrowserBase browser = null;
            if (this.Mode == EditorMode.Design)
            {
                browser = m_browser;
            }
            else if (this.Mode == EditorMode.Source)
            {
                if (WordWrap)
                {
                    browser = m_browserPureSource.Browser;
                }
                else
                {
                    browser = this.GetPrintBrowser();
                    browser.LoadFromString(m_browserPureSource.Browser.Document.body.parentElement.outerHTML, null);
                    (browser.Document.body as IHTMLBodyElement).noWrap = false;
                }
            }
            else if (this.Mode == EditorMode.Preview)
            {
                browser = m_browserPreview;
            }
            else
            {
                browser = m_browser;
            }
            return browser.Document;
        }

        internal void SendTabKey(bool shift)
        {
            IntPtr keyState = shift ? new IntPtr(VK_SHIFT) : IntPtr.Zero;
            Message msg = Message.Create(this.Handle, WM_KEYDOWN, new IntPtr(VK_TAB), keyState);
            this.PreProcessMessage(ref msg);
        }

        internal void InsertTabSpaces(C1WebBrowserBase browser, int count)
        {
            try
            {
                object selection = browser.Document != null ? browser.Document.selection : null;
                if (selection != null)
                {
                    IHTMLSelectionObject2 selection2 = selection as IHTMLSelectionObject2;
                    if (selection2 != null)
                    {
                        object rangeObject = selection2.createRangeCollection();
                        if (rangeObject != null)
                        {
                            IHTMLTxtRangeCollection ranges = rangeObject as IHTMLTxtRangeCollection;
                            if (ranges != null && ranges.length == 1)
                            {
                                foreach (IHTMLTxtRange range in ranges)
                                {
                                    range.pasteHTML(new string(ComHelper.NonBreakingSpace[0], count));
                                    ComHelper.ReleaseComObject(range);
                                    break;
                                }
                            }
                            ComHelper.ReleaseComObject(rangeObject);
                        }
                    }
                    ComHelper.ReleaseComObject(selection);
                }
            }
            catch
            {
            }
        }

        internal void UpdateMaxLength()
        {
            this.TruncateToMaxLength(false);
        }

        internal void SelectRange(int start, int length)
        {
            C1TextRange range = CreateRange();
            range.Move(start, length);
            range.Select();
        }

        internal void ScrollSelectionIntoView(IHTMLSelectionObject selection)
        {
            if (selection != null)
            {
                object range = selection.CreateRange();
                if (range is IHTMLTxtRange)
                {
                    (range as IHTMLTxtRange).scrollIntoView(true);
                }
                else if (range is IHTMLControlRange)
                {
                    (range as IHTMLControlRange).ScrollIntoView(true);
                }
                if (range != null)
                {
                    ComHelper.ReleaseComObject(range);
                }
                ComHelper.ReleaseComObject(selection);
            }
        }

        internal void SelectAllInBrowser()
        {
            C1WebBrowserBase browser = this.GetActiveBrowser();
            if (browser != null && browser.Document != null)
            {
                ComHelper.ExecCommand(browser.Document, StatusCode.Value31, null, true);
            }
        }

        internal void PrintDesignDocument()
        {
            ((IHTMLDocument2)this.GetActiveDocument()).execCommand("print", false, null);
        }

        internal void PrintWithOptions(bool selectPrinter, string printTemplateFileName)
        {
            ComHelper.ExecCommand((IHTMLDocument2)this.GetActiveDocument(), StatusCode.Value27, printTemplateFileName, selectPrinter);
        }

        internal void ShowPrintPreview(string printTemplateFileName)
        {
            ComHelper.ExecCommand((IHTMLDocument2)this.GetActiveDocument(), StatusCode.Value2003, printTemplateFileName, true);
        }

        #endregion

        #region ** private methods

        private void EnforceMaxLength()
        {
            if (m_maxLength > 0 && !m_truncating && this.Mode == EditorMode.Design)
            {
                m_truncating = true;
                try
                {
                    this.TruncateToMaxLength(true);
                }
                finally
                {
                    m_truncating = false;
                }
            }
        }

        private void TruncateToMaxLength(bool useTransaction)
        {
            if (!IsDesignMode && m_maxLength > 0 && Text.Length > m_maxLength)
            {
                EditorSelectionRange range = new EditorSelectionRange(this);
                range.SelectNode(DomHelper.GetBody(Document));
                range.Start.NormalizeRight(true);
                range.Start.Move(MoveUnit.Character, m_maxLength);
                XmlNode table = DomHelper.FindAncestor(range.Start.Node, new List<string>(new string[] { "table" }));
                if (table != null)
                {
                    C1TextPointer pointer = new C1TextPointer(this, table.ParentNode, 0, table.PreviousSibling ?? table.ParentNode, table);
                    pointer.TryMoveUnit(MoveUnit.Character, false);
                    range.Start.MoveTo(pointer);
                }
                if (useTransaction)
                {
                    BeginTransaction(EditorConstants.SpecialOperationClass.SpecialOperationName);
                    try
                    {
                        range.Text = "";
                        CommitTransaction();
                    }
                    catch
                    {
                        RollbackTransaction();
                    }
                }
                else
                {
                    range.Text = "";
                }
            }
        }

        private void UpdateDefaultTitle()
        {
            XmlElement titleElement = DomHelper.GetElement(Document, "title");
            if (titleElement == null)
            {
                return;
            }
            string title = titleElement.InnerText ?? string.Empty;
            if (title.EndsWith(" 1"))
            {
                title = title.Substring(0, title.Length - 2);
            }
            if (string.Equals(title, DefaultTitle))
            {
                return;
            }
            BeginTransaction(LocalizedStrings.TransactionDefaultName);
            try
            {
                titleElement.InnerText = DefaultTitleWithNumber;
                CommitTransaction();
                this.SetDirtyFlag(false);
                History.Reset();
            }
            catch
            {
                RollbackTransaction();
            }
        }

        private void CreateTooltipController()
        {
            if (m_tooltipController != null)
            {
                m_tooltipController.Dispose();
            }
            if (m_browserPureSource != null && m_browserPureSource.Browser != null && m_browserPureSource.Browser.Document != null)
            {
                m_tooltipController = new HighlightTooltipController(m_browserPureSource.Browser);
            }
        }

        private void ApplyStyleSheet(C1WebBrowserBase browser, string css, bool fixMargins, bool isFile)
        {
            if (string.IsNullOrEmpty(css))
            {
                browser.CSS = "";
                return;
            }
            if (string.IsNullOrEmpty(BaseDirectory))
            {
                return;
            }
            string styles = isFile ? m_xhtmlProcessor.Customization.ReadStyleSheetFile(css) : m_xhtmlProcessor.Customization.PrepareStyleSheet(css);
            browser.CSS = m_xhtmlProcessor.Customization.ApplyCustomizations(styles, CustomizationSettings.StyleTarget.Editor);
            if (fixMargins)
            {
                this.FixHtmlMargins(browser);
            }
        }

        private void FixHtmlMargins(C1WebBrowserBase browser)
        {
            try
            {
                IHTMLStyleSheet styleSheet = this.FindCustomStyleSheet(browser);
                if (styleSheet != null)
                {
                    IHTMLRuleStyle ruleStyle = this.FindHtmlRuleStyle(styleSheet);
                    if (ruleStyle != null)
                    {
                        string marginLeft = ruleStyle.marginLeft != null ? ruleStyle.marginLeft.ToString() : string.Empty;
                        if (!string.IsNullOrEmpty(marginLeft))
                        {
                            int unitLength = marginLeft.EndsWith("%") ? 1 : 2;
                            string number = marginLeft.Substring(0, marginLeft.Length - unitLength) ?? string.Empty;
                            if (!string.IsNullOrEmpty(number))
                            {
                                string separator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                string otherSeparator = separator == "." ? "," : ".";
                                number = number.Replace(otherSeparator, separator);
                                double value;
                                if (double.TryParse(number, out value) && value < 5d)
                                {
                                    ruleStyle.marginLeft = "5pt";
                                    ruleStyle.marginRight = "5pt";
                                }
                            }
                        }
                        ComHelper.ReleaseComObject(ruleStyle);
                    }
                    ComHelper.ReleaseComObject(styleSheet);
                }
            }
            catch
            {
            }
        }

        private IHTMLStyleSheet FindCustomStyleSheet(IHTMLStyleSheetsCollection styleSheets)
        {
            foreach (IHTMLStyleSheet styleSheet in styleSheets)
            {
                if (styleSheet.id == AttributeKeys.AttributeNames.CustomStyleId)
                {
                    return styleSheet;
                }
                ComHelper.ReleaseComObject(styleSheet);
            }
            return null;
        }

        private IHTMLStyleSheet FindCustomStyleSheet(C1WebBrowserBase browser)
        {
            IHTMLStyleSheetsCollection styleSheets = browser.Document.styleSheets as IHTMLStyleSheetsCollection;
            if (styleSheets == null)
            {
                return null;
            }
            IHTMLStyleSheet styleSheet = this.FindCustomStyleSheet(styleSheets);
            ComHelper.ReleaseComObject(styleSheets);
            return styleSheet;
        }

        private IHTMLRuleStyle FindHtmlRuleStyle(IHTMLStyleSheet styleSheet)
        {
            IHTMLRuleStyle ruleStyle = null;
            IHTMLStyleSheetRulesCollection rules = styleSheet.rules;
            if (rules != null)
            {
                for (int i = 0; i < rules.length; i++)
                {
                    IHTMLStyleSheetRule rule = rules.item(i) as IHTMLStyleSheetRule;
                    if (rule != null)
                    {
                        if (string.Equals(rule.selectorText, "html", StringComparison.OrdinalIgnoreCase))
                        {
                            ruleStyle = rule.style;
                            ComHelper.ReleaseComObject(rule);
                            break;
                        }
                        ComHelper.ReleaseComObject(rule);
                    }
                }
                ComHelper.ReleaseComObject(rules);
            }
            return ruleStyle;
        }

        private void ApplyStyleSheets()
        {
            this.ApplyStyleSheet(m_browserPreview, m_cssPreviewRemote ?? m_cssPreviewClient, false, m_cssPreviewRemote != null);
            this.ApplyStyleSheet(m_browser, m_cssDesignRemote ?? m_cssDesignClient, false, m_cssDesignRemote != null);
        }

        private void SelectFirstTableCell()
        {
            XmlNode body = DomHelper.GetBody(m_documentStore.Document);
            if (body != null)
            {
                XmlNode child = body.FirstChild;
                while (m_xhtmlProcessor != null && m_xhtmlProcessor.IsBlankText(child))
                {
                    child = child.NextSibling;
                }
                if (child != null && child.Name == "table")
                {
                    XhtmlProcessor.TableStructureFixer fixer = new XhtmlProcessor.TableStructureFixer(m_documentStore.Document);
                    XmlNode cell = fixer.FindFirstCell(child);
                    if (cell != null)
                    {
                        EditorSelectionRange range = new EditorSelectionRange(this);
                        range.SelectContents(cell);
                        range.Collapse(true);
                        range.Refresh();
                    }
                }
            }
        }

        private bool TryGetEmptyTableCell(out IHTMLElement cell)
        {
            cell = null;
            bool found = false;
            IHTMLSelectionObject2 selection = null;
            if (m_browser != null && m_browser.Document != null)
            {
                selection = m_browser.Document.selection as IHTMLSelectionObject2;
            }
            if (selection != null)
            {
                object rangeObject = selection.createRangeCollection();
                if (rangeObject != null)
                {
                    IHTMLTxtRangeCollection ranges = rangeObject as IHTMLTxtRangeCollection;
                    if (ranges != null && ranges.length == 1)
                    {
                        foreach (IHTMLTxtRange range in ranges)
                        {
                            IMarkupServices markupServices = m_browser.Document as IMarkupServices;
                            IMarkupPointer pointer;
                            markupServices.CreateMarkupPointer(out pointer);
                            markupServices.MovePointersToRange(range, null, pointer);
                            IHTMLElement scope;
                            pointer.CurrentScope(out scope);
                            if (scope is IHTMLTableCell && string.IsNullOrEmpty(scope.innerText))
                            {
                                cell = scope;
                                found = true;
                            }
                            else
                            {
                                ComHelper.ReleaseComObject(scope);
                            }
                            ComHelper.ReleaseComObject(range);
                            break;
                        }
                    }
                    ComHelper.ReleaseComObject(rangeObject);
                }
            }
            return found;
        }

        private void AlignTableCells(C1.Win.NormeRel.UICustomization.HorizontalAlignment horizontal, C1.Win.NormeRel.UICustomization.VerticalAlignment vertical)
        {
            C1TextRange range = this.GetSelectionRange();
            if (range == null || range.SegmentCount == 0)
            {
                return;
            }
            TableSelection tableSelection = new TableSelection(range);
            if (!tableSelection.IsActive())
            {
                return;
            }
            BeginTransaction(LocalizedStrings.TransactionChangeItem);
            try
            {
                XmlNode node = null;
                if (tableSelection.TrySetAlignment(horizontal, vertical, out node))
                {
                    CommitTransaction();
                    if (node != null)
                    {
                        EditorSelectionRange nodeRange = new EditorSelectionRange(this);
                        nodeRange.SelectNode(node);
                        nodeRange.Refresh();
                    }
                    else
                    {
                        m_selection.Initialize(m_selectionNode, this.GetSelectionRange());
                    }
                    this.RefreshSelection();
                }
                else
                {
                    RollbackTransaction();
                }
            }
            catch
            {
                RollbackTransaction();
            }
        }

        private void CreateCustomDialogs()
        {
            m_customDialogs = new CustomDialogs(false);
            m_customDialogsDefault = new CustomDialogs(true);
        }

        private void ReleaseCustomDialogs()
        {
            if (m_customDialogs != null)
            {
                m_customDialogs.Dispose();
            }
            if (m_customDialogsDefault != null)
            {
                m_customDialogsDefault.Dispose();
            }
            m_customDialogsDefault = null;
            m_customDialogs = null;
        }

        private void LoadDefaultDocument()
        {
            this.UpdateXmlExtensions("");
            LoadXml(this.GetDefaultDocumentXml(), null);
        }

        private string GetDefaultDocumentXml()
        {
            return string.Format(DEFAULT_DOCUMENT_TEMPLATE, DefaultTitleWithNumber);
        }

        private XHTMLItemBase CreateItem(ElementGroup group, bool isNew)
        {
            XHTMLItemBase item = null;
            if (group == ElementGroup.Table)
            {
                item = new XHTMLTableItem(this);
            }
            else if (group == ElementGroup.Row)
            {
                item = new XHTMLRowItem(this);
            }
            else if (group == ElementGroup.Cell)
            {
                item = new XHTMLCellItem(this);
            }
            else if (group == ElementGroup.Column)
            {
                item = new XHTMLColumnItem(this);
            }
            else if (group == ElementGroup.Image)
            {
                item = new XHTMLImageItem(this);
            }
            else if (group == ElementGroup.FlashMovie)
            {
                item = new XHTMLFlashMovieItem(this);
            }
            else if (group == ElementGroup.Link)
            {
                if (this.Selection.IsInNamedAnchor)
                {
                    item = new XHTMLBookmarkItem(this);
                }
                else
                {
                    item = new XHTMLHyperlinkItem(this);
                }
            }
            else if (group == ElementGroup.Bookmark)
            {
                item = new XHTMLBookmarkItem(this);
            }
            else if (group == ElementGroup.Hyperlink)
            {
                item = new XHTMLHyperlinkItem(this);
            }
            else
            {
                item = null;
            }
            if (item != null)
            {
                item.DocumentName = DocumentTitleSource;
            }
            if (isNew)
            {
                if (item is XHTMLBookmarkItem || item is XHTMLHyperlinkItem)
                {
                    C1TextRange range = this.GetSelectionRange();
                    range.Trim();
                    bool isRule = range.SegmentCount == 1 && range[0].IsHorizontalRule();
                    if (item is XHTMLBookmarkItem)
                    {
                        XHTMLBookmarkItem bookmarkItem = item as XHTMLBookmarkItem;
                        bookmarkItem.SetIsEmpty(range.IsEverySegmentFlagged | isRule);
                        bookmarkItem.SetText(ComHelper.GetItemText(range.Text, bookmarkItem.IsEmpty));
                    }
                    else
                    {
                        XHTMLHyperlinkItem hyperlinkItem = item as XHTMLHyperlinkItem;
                        hyperlinkItem.SetEmpty(range.IsEverySegmentFlagged | isRule);
                        hyperlinkItem.SetTextValue(ComHelper.GetItemText(range.Text, hyperlinkItem.IsEmpty));
                    }
                }
            }
            return item;
        }

        private object GetCustomDialog(ElementGroup group)
        {
            if (group == ElementGroup.Table)
            {
                return m_customDialogs.TableDialog ?? m_customDialogsDefault.TableDialog;
            }
            if (group == ElementGroup.Row)
            {
                return m_customDialogs.TableRowDialog ?? m_customDialogsDefault.TableRowDialog;
            }
            if (group == ElementGroup.Cell)
            {
                return m_customDialogs.TableCellDialog ?? m_customDialogsDefault.TableCellDialog;
            }
            if (group == ElementGroup.Column)
            {
                return m_customDialogs.TableColumnDialog ?? m_customDialogsDefault.TableColumnDialog;
            }
            if (group == ElementGroup.Image)
            {
                return m_customDialogs.ImageDialog ?? m_customDialogsDefault.ImageDialog;
            }
            if (group == ElementGroup.FlashMovie)
            {
                return m_customDialogs.FlashMovieDialog ?? m_customDialogsDefault.FlashMovieDialog;
            }
            if (group == ElementGroup.Link)
            {
                if (this.Selection.IsInNamedAnchor)
                {
                    return m_customDialogs.BookmarkDialog ?? m_customDialogsDefault.BookmarkDialog;
                }
                return m_customDialogs.HyperlinkDialog ?? m_customDialogsDefault.HyperlinkDialog;
            }
            if (group == ElementGroup.Hyperlink)
            {
                return m_customDialogs.HyperlinkDialog ?? m_customDialogsDefault.HyperlinkDialog;
            }
            if (group == ElementGroup.Bookmark)
            {
                return m_customDialogs.BookmarkDialog ?? m_customDialogsDefault.BookmarkDialog;
            }
            return null;
        }

        private string GetMissingElementMessage(ElementGroup group)
        {
            switch (group)
            {
                case ElementGroup.Table:
                    return LocalizedStrings.MissingTableMessage;
                case ElementGroup.Row:
                    return LocalizedStrings.MissingTableRowMessage;
                case ElementGroup.Cell:
                    return LocalizedStrings.MissingTableCellMessage;
                default:
                    return string.Empty;
            }
        }

        private void HookItemEvents(bool hook, XHTMLItemBase item, ElementGroup group)
        {
            if (hook)
            {
                item.ItemChanged += new EventHandler(this.OnItemChanged);
            }
            else
            {
                item.ItemChanged -= new EventHandler(this.OnItemChanged);
            }
            if (group >= ElementGroup.Table && group <= ElementGroup.Column)
            {
                if (hook)
                {
                    item.ItemChanged += new EventHandler(this.OnTableItemChanged);
                    return;
                }
                item.ItemChanged -= new EventHandler(this.OnTableItemChanged);
            }
        }

        private void OnItemChanged(object sender, EventArgs e)
        {
            this.RaiseDocumentChanged(new FlagEventArgs(false));
        }

        private void OnTableItemChanged(object sender, EventArgs e)
        {
            this.RefreshSelection();
        }

        private bool ContainsSupportedFiles(System.Windows.Forms.DataObject data, bool textOnly)
        {
            if (!data.ContainsFileDropList())
            {
                return false;
            }
            foreach (string file in data.GetFileDropList())
            {
                string extension = Path.GetExtension(file).ToLowerInvariant();
                bool isImage = extension == ".jpeg" || extension == ".jpg" || extension == ".png" || extension == ".bmp" || extension == ".tif" || extension == ".tiff" || extension == ".exf" || extension == ".exif" || extension == ".ico" || extension == ".wmf" || extension == ".emf" || extension == ".gif";
                bool isText = extension == ".txt";
                bool isMarkup = extension == ".htm" || extension == ".html" || extension == ".xml";
                if (isText | isMarkup || !textOnly & isImage)
                {
                    return true;
                }
            }
            return false;
        }

        private void ExecuteClipboardCommand(string command)
        {
            if (command == "Paste" || command == "PasteAsText" || command == "PasteEmbeddedImages")
            {
                if (this.Mode == EditorMode.Design || this.Mode == EditorMode.Source)
                {
                    ComHelper.PreparePaste(this, command == "PasteEmbeddedImages");
                }
            }
            if (this.Mode == EditorMode.Design)
            {
                IHTMLDocument2 document = DesignBrowser.Document;
                if (command == "Paste")
                {
                    if (!this.PasteFromClipboard())
                    {
                        DesignBrowser.ExecuteCommand(command);
                    }
                }
                else if (command == "Cut")
                {
                    IHTMLElement element = ComHelper.GetSelectedProtectedElement(document);
                    if (element == null)
                    {
                        DesignBrowser.ExecuteCommand(command);
                        return;
                    }
                    ComHelper.CutProtectedElement(document, element);
                    ComHelper.ReleaseComObject(element);
                }
                else
                {
                    DesignBrowser.ExecuteCommand(command);
                }
            }
            else if (this.Mode == EditorMode.Source)
            {
                SourceBrowserInstance.SetSourceText(command == "Paste" ? "PasteAsText" : command);
            }
            else if (this.Mode == EditorMode.Preview && command == "Copy")
            {
                PreviewBrowserInstance.ExecuteCommand(command);
            }
        }

        private void AppendText(StringBuilder sb, XmlNode node)
        {
            string name = node.Name.ToLowerInvariant();
            if (node.NodeType == XmlNodeType.Text)
            {
                sb.Append(node.Value);
            }
            else if (node.NodeType == XmlNodeType.Whitespace || node.NodeType == XmlNodeType.SignificantWhitespace)
            {
                sb.Append(" ");
            }
            else
            {
                if (DomHelper.IsHiddenElement(name) || name == "col" || name == "colgroup")
                {
                    return;
                }
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    this.AppendText(sb, node.ChildNodes[i]);
                }
                if (DomHelper.IsObjectElement(name, true))
                {
                    sb.Append('\u0001');
                }
                else if (name == "br")
                {
                    sb.Append('\n');
                }
                else if (sb.Length == 0 || sb[sb.Length - 1] != '\0')
                {
                    if (name != "body")
                    {
                        if (DocumentElements.ValidTags.Contains(name) || ComHelper.ListTags.Contains(name) || ComHelper.TableTags.Contains(name))
                        {
                            sb.Append('\0');
                        }
                    }
                }
            }
            if (name == "body")
            {
                sb.Replace('\0', '\n');
            }
        }

        private void UpdateSelection(bool fromCaret)
        {
            if (!m_selectionEventsSuspended && this.Mode == EditorMode.Design)
            {
                C1TextRange range = this.GetSelectionRange(fromCaret);
                if (range != null)
                {
                    m_selectionNode = range.Node;
                    m_selection.Initialize(m_selectionNode, range);
                }
            }
        }

        private void RestoreBrowserSelection(C1WebBrowserBase browser)
        {
            if (browser == null)
            {
                return;
            }
            try
            {
                object selectionObject = browser.Document != null ? browser.Document.selection : null;
                if (selectionObject != null)
                {
                    IHTMLSelectionObject selection = selectionObject as IHTMLSelectionObject;
                    if (selection != null)
                    {
                        object range = selection.CreateRange();
                        if (range != null)
                        {
                            if (range is IHTMLControlRange)
                            {
                                (range as IHTMLControlRange).Select();
                            }
                            else if (range is IHTMLTxtRange)
                            {
                                IHTMLSelectionObject2 selection2 = selection as IHTMLSelectionObject2;
                                if (selection2 != null)
                                {
                                    object rangeObject = selection2.createRangeCollection();
                                    if (rangeObject != null)
                                    {
                                        IHTMLTxtRangeCollection ranges = rangeObject as IHTMLTxtRangeCollection;
                                        if (ranges != null && ranges.length == 1)
                                        {
                                            (range as IHTMLTxtRange).select();
                                        }
                                        ComHelper.ReleaseComObject(rangeObject);
                                    }
                                }
                            }
                            ComHelper.ReleaseComObject(range);
                        }
                    }
                    ComHelper.ReleaseComObject(selectionObject);
                }
            }
            catch
            {
            }
        }

        private C1WebBrowserBase GetPrintBrowser()
        {
            if (m_printBrowser == null)
            {
                m_printBrowser = new C1WebBrowserBase();
                m_printBrowser.Name = "PrintBrowser";
                m_printBrowser.CSS = null;
                m_printBrowser.Dock = DockStyle.Fill;
                m_printBrowser.Edit = false;
                m_printBrowser.Mode = D2HWebBrowserModes.Default;
                m_printBrowser.SuppressAccessibility = true;
                m_printBrowser.Visible = false;
                this.Controls.Add(m_printBrowser);
            }
            return m_printBrowser;
        }

        private string ShowOpenFileDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = LocalizedStrings.DocumentFilesFilter;
                dialog.DefaultExt = "*.htm";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.FileName;
                }
            }
            return null;
        }

        private string ShowSaveFileDialog()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = LocalizedStrings.DocumentFilesFilter;
                dialog.DefaultExt = "*.htm";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.FileName;
                }
            }
            return null;
        }

        private bool ConfirmSaveChanges()
        {
            if (IsDirty)
            {
                switch (this.ShowMessage(LocalizedStrings.PromptsToSaveChangesMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        return this.SaveDocumentAs(DocumentTitleSource);
                    case DialogResult.No:
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }

        private IERenderEngine AccessRenderEngine(IERenderEngine? newValue)
        {
            IERenderEngine engine = IERenderEngine.IE8;
            string xml = m_documentStore.GetXml(true, false);
            int headEnd = xml.IndexOf("</head>");
            int position = xml.IndexOf("<head");
            if (headEnd < 0 || position < 0)
            {
                return engine;
            }
            while (position > 0 && position < headEnd)
            {
                int metaStart = xml.IndexOf("<meta", position);
                if (metaStart < 0)
                {
                    break;
                }
                int metaEnd = xml.IndexOf("/>", metaStart);
                if (xml.IndexOf("http-equiv=\"X-UA-Compatible\"", metaStart, metaEnd - metaStart) > 0)
                {
                    int contentStart = xml.IndexOf("content=\"", metaStart, metaEnd - metaStart) + 9;
                    int contentEnd = xml.IndexOf('"', contentStart);
                    if (contentStart == contentEnd)
                    {
                        engine = IERenderEngine.IE7;
                    }
                    else
                    {
                        string value = xml.Substring(contentStart, contentEnd - contentStart).Replace("=", "");
                        IERenderEngine parsed = engine;
                        if (Enum.TryParse<IERenderEngine>(value, out parsed))
                        {
                            engine = parsed;
                        }
                    }
                    if (newValue.HasValue && newValue.Value != engine)
                    {
                        string content = newValue.Value == IERenderEngine.IE7 ? string.Empty : newValue.ToString().Replace("IE", "IE=");
                        xml = xml.Substring(0, contentStart) + content + xml.Substring(contentEnd);
                        Xml = xml;
                    }
                    break;
                }
                position = metaEnd;
            }
            return engine;
        }

        private C1WebBrowserBase GetActiveBrowser()
        {
            switch (this.Mode)
            {
                case EditorMode.Design:
                    return DesignBrowser;
                case EditorMode.Source:
                    return SourceBrowserInstance.Browser;
                case EditorMode.Preview:
                    return PreviewBrowserInstance;
                default:
                    return null;
            }
        }

        private void SetBrowserEnabled(bool enabled)
        {
            C1WebBrowserBase browser = this.GetActiveBrowser();
            if (browser != null)
            {
                browser.Enabled = enabled;
            }
        }

        private string ProvideDefaultTitle()
        {
            return DefaultTitleWithNumber;
        }

        private string ProvideProjectPath()
        {
            return ProjectPath;
        }

        private string ProvideBaseDirectory()
        {
            return BaseDirectory;
        }

        private string ProvideProjectRoot()
        {
            return ProjectRoot;
        }

        private string ProvideDocumentFileName()
        {
            return DocumentTitleSource;
        }

        private bool ProvideEnsureValid()
        {
            return EnsureValid;
        }

        private Toggle ProvideSourceKind()
        {
            return SourceKind;
        }

        #endregion

        #region ** browser event handlers

        internal void OnInternalDocumentChanged(object sender, FlagEventArgs e)
        {
            m_isDirty = true;
            m_textRange = null;
            m_selectionRange = null;
            this.UpdateSelection(false);
            OnDocumentChanged(EventArgs.Empty);
            if (DocumentChangedInternal != null)
            {
                DocumentChangedInternal(sender, e);
            }
        }

        private void OnBrowserSelectionChanged(object sender, HtmlEventEventArgs e)
        {
            if (this.Mode == EditorMode.Preview)
            {
                if (e.HTMLEventObj != null)
                {
                    OnHtmlEvent(e);
                }
                return;
            }
            m_textRange = null;
            m_selectionRange = null;
            this.UpdateSelection(false);
            if (m_documentLoaded && !m_selectionEventsSuspended)
            {
                if (e.HTMLEventObj != null)
                {
                    OnHtmlEvent(e);
                }
                if (SelectionChanged != null)
                {
                    SelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        private void OnBrowserContextMenu(object sender, EventArgs e)
        {
            ContextMenuStrip menu = ContextMenuStrip;
            if (menu != null)
            {
                menu.Show(this, this.PointToClient(Control.MousePosition));
            }
        }

        private void OnSessionBeforeModeChange(object sender, BeforeModeChangeEventArgs e)
        {
            if (BeforeModeChange != null)
            {
                BeforeModeChange(sender, e);
            }
        }

        private void OnBrowserFocusOut(object sender, HtmlEventEventArgs e)
        {
            if (m_isChangingFocus)
            {
                return;
            }
            if (this.Mode != EditorMode.Preview)
            {
                if (m_restoringSelection)
                {
                    return;
                }
                m_restoringSelection = true;
                m_selectionEventsSuspended = true;
                try
                {
                    this.RestoreBrowserSelection(sender as C1WebBrowserBase);
                }
                finally
                {
                    m_selectionEventsSuspended = false;
                    m_restoringSelection = false;
                }
            }
            if (e.HTMLEventObj != null)
            {
                OnHtmlEvent(e);
            }
            if (this.Mode != EditorMode.Preview)
            {
                this.OnLostFocus(EventArgs.Empty);
            }
        }

        private void OnBrowserFocusIn(object sender, HtmlEventEventArgs e)
        {
            ComHelper.ActivateEditor(this);
            if (e.HTMLEventObj != null)
            {
                OnHtmlEvent(e);
            }
        }

        private void OnSourceDocumentCompleted(object sender, EventArgs e)
        {
            this.CreateTooltipController();
        }

        private void OnDesignDocumentCompleted(object sender, EventArgs e)
        {
            IHTMLDocument2 document = m_browser.Document;
            ComHelper.AddEditDesigner(document, m_designEventHandler);
            ComHelper.AddEditDesigner(document, m_tableSelectionDesigner);
            ComHelper.AddEditDesigner(document, m_mediaResizeDesigner);
        }

        private void OnPreviewDocumentCompleted(object sender, EventArgs e)
        {
            ComHelper.AddEditDesigner(m_browserPreview.Document, new PreviewEventHandler(this));
        }

        private void OnGotoError(object sender, GotoErrorEventArgs e)
        {
            if (e.Error != null)
            {
                SourceBrowserInstance.FixError(e.Error, m_tooltipController);
                m_browserPureSource.Focus();
            }
        }

        private void OnBeforeDrop(object sender, BeforeDropEventArgs e)
        {
            if (this.Mode == EditorMode.Design)
            {
                m_textRange = null;
                m_selectionRange = null;
                this.UpdateSelection(true);
            }
            if (m_clipboardHandler.ReadDataObject(e.Data))
            {
                if (this.Mode == EditorMode.Design)
                {
                    if (m_clipboardHandler.NormalizeLinkedImage())
                    {
                        e.Accept = false;
                        return;
                    }
                    e.Accept = m_clipboardHandler.Drop(e);
                    return;
                }
                if (this.Mode == EditorMode.Source)
                {
                    e.Accept = m_clipboardHandler.Drop(e);
                }
            }
        }

        private void OnDesignClipboardChanged(object sender, EventArgs e)
        {
            IHTMLElement cell = null;
            if (this.TryGetEmptyTableCell(out cell))
            {
                if (m_clipboardHandler.ReadClipboard())
                {
                    m_clipboardHandler.AppendElement(cell);
                }
                ComHelper.ReleaseComObject(cell);
            }
        }

        private void OnBrowserHtmlEvent(object sender, HtmlEventEventArgs e)
        {
            if (e.HTMLEventObj == null)
            {
                return;
            }
            OnHtmlEvent(e);
            if (e.Type == HtmlEventTypes.Click)
            {
                if (this.GetStyle(ControlStyles.StandardClick))
                {
                    this.OnClick(EventArgs.Empty);
                }
                this.OnMouseClick(this.CreateMouseEventArgs(e.HTMLEventObj));
                return;
            }
            if (e.Type == HtmlEventTypes.DoubleClick)
            {
                if (this.GetStyle(ControlStyles.StandardDoubleClick))
                {
                    this.OnDoubleClick(EventArgs.Empty);
                }
                this.OnMouseDoubleClick(this.CreateMouseEventArgs(e.HTMLEventObj));
                return;
            }
            if (e.Type == HtmlEventTypes.MouseDown)
            {
                this.OnMouseDown(this.CreateMouseEventArgs(e.HTMLEventObj));
                return;
            }
            if (e.Type == HtmlEventTypes.MouseUp)
            {
                this.OnMouseUp(this.CreateMouseEventArgs(e.HTMLEventObj));
                return;
            }
            if (e.Type == HtmlEventTypes.MouseMove)
            {
                this.OnMouseMove(this.CreateMouseEventArgs(e.HTMLEventObj));
                return;
            }
            if (e.Type == HtmlEventTypes.MouseOver && e.HTMLEventObj.FromElement == null)
            {
                this.OnMouseEnter(EventArgs.Empty);
                return;
            }
            if (e.Type == HtmlEventTypes.MouseOut && e.HTMLEventObj.ToElement == null)
            {
                this.OnMouseLeave(EventArgs.Empty);
            }
        }

        private MouseEventArgs CreateMouseEventArgs(IHTMLEventObj eventObj)
        {
            MouseButtons buttons = MouseButtons.None;
            if (eventObj.Button == 1 || eventObj.Button == 3 || eventObj.Button == 5 || eventObj.Button == 7)
            {
                buttons |= MouseButtons.Left;
            }
            if (eventObj.Button == 2 || eventObj.Button == 3 || eventObj.Button == 6 || eventObj.Button == 7)
            {
                buttons |= MouseButtons.Right;
            }
            if (eventObj.Button == 4 || eventObj.Button == 5 || eventObj.Button == 6 || eventObj.Button == 7)
            {
                buttons |= MouseButtons.Middle;
            }
            return new MouseEventArgs(buttons, 0, eventObj.ClientX, eventObj.ClientY, 0);
        }

        private void OnBrowserDrag(object sender, global::DragEventArgs e)
        {
            if (e.Kind == DragEventKind.Enter)
            {
                this.OnDragEnter(e.Args);
                return;
            }
            if (e.Kind == DragEventKind.Over)
            {
                this.OnDragOver(e.Args);
                return;
            }
            if (e.Kind == DragEventKind.Leave)
            {
                this.OnDragLeave(EventArgs.Empty);
                return;
            }
            if (e.Kind == DragEventKind.Drop)
            {
                this.OnDragDrop(e.Args);
            }
        }

        private void OnFormActivated(object sender, EventArgs e)
        {
            if (m_focusOnActivate && m_setFocusAfterLoading)
            {
                C1WebBrowserBase browser = null;
                if (this.Mode == EditorMode.Design)
                {
                    browser = DesignBrowser;
                }
                else if (this.Mode == EditorMode.Source)
                {
                    browser = SourceBrowserInstance.Browser;
                }
                if (browser != null && browser.Document != null)
                {
                    Form form = this.FindForm();
                    bool formHadFocus = form != null && form.ContainsFocus;
                    ComHelper.ScrollTo(browser.Document, 0, 0);
                    (browser.Document.body as IHTMLElement2).focus();
                    if (formHadFocus && !form.ContainsFocus)
                    {
                        form.BringToFront();
                    }
                }
                m_focusOnActivate = false;
            }
        }

        private void OnSourceClick(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void OnSourceDoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        private void OnSourceMouseClick(object sender, MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }

        private void OnSourceMouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        private void OnSourceMouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        private void OnSourceMouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        private void OnSourceMouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        private void OnSourceMouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        private void OnSourceMouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void OnBrowserClipboardChanged(object sender, EventArgs e)
        {
            if (ClipboardContentChanged != null)
            {
                ClipboardContentChanged(this, e);
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChangedCore != null)
            {
                PropertyChangedCore(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ** designer layout

        private void InitializeComponent()
        {
            m_sourceContainer = new SplitContainer();
            m_errorList = new ErrorListView();
            m_browser = new C1WebBrowserBase();
            m_browserPreview = new C1WebBrowserBase();
            this.SuspendLayout();
            m_sourceContainer.Dock = DockStyle.Fill;
            m_sourceContainer.Location = new Point(0, 0);
            m_sourceContainer.Name = "_sourceContainer";
            m_sourceContainer.Orientation = Orientation.Horizontal;
            m_sourceContainer.Panel2Collapsed = true;
            m_sourceContainer.Size = new Size(204, 100);
            m_sourceContainer.SplitterDistance = 203;
            m_sourceContainer.TabIndex = 0;
            m_sourceContainer.Visible = false;
            m_sourceContainer.Panel2.Controls.Add(m_errorList);
            m_browser.CSS = null;
            m_browser.Dock = DockStyle.Fill;
            m_browser.Edit = true;
            m_browser.Location = new Point(0, 0);
            m_browser.MinimumSize = new Size(20, 20);
            m_browser.Mode = D2HWebBrowserModes.ShowImages;
            m_browser.Name = "_browser";
            m_browser.ShowComments = true;
            m_browser.Size = new Size(204, 185);
            m_browser.SuppressAccessibility = true;
            m_browser.TabIndex = 0;
            m_browser.Visible = false;
            m_browserPreview.CSS = null;
            m_browserPreview.Dock = DockStyle.Fill;
            m_browserPreview.Edit = false;
            m_browserPreview.Location = new Point(0, 0);
            m_browserPreview.MinimumSize = new Size(20, 20);
            m_browserPreview.Mode = D2HWebBrowserModes.ShowAllMedia;
            m_browserPreview.Name = "_browserPreview";
            m_browserPreview.Size = new Size(204, 185);
            m_browserPreview.SuppressAccessibility = true;
            m_browserPreview.TabIndex = 2;
            m_errorList.Dock = DockStyle.Fill;
            m_errorList.Size = new Size(204, 185);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(m_browserPreview);
            this.Controls.Add(m_sourceContainer);
            this.Controls.Add(m_browser);
            this.Name = "NormeRel";
            this.Size = new Size(204, 185);
            this.ResumeLayout(false);
        }

        #endregion

        #region ** nested classes

        private class ClipboardHandler
        {
            private const string StartFragmentName = "StartFragment";
            private const string EndFragmentName = "EndFragment";
            private const string StartSelectionName = "StartSelection";
            private const string EndSelectionName = "EndSelection";
            private const string EndHtmlName = "EndHTML";
            private const string HtmlFragmentWrapper = "<root xmlns=\"http://www.w3.org/1999/xhtml\" xmlns:c1=\"http://schemas.editor-vendor.example\">{0:s}</root>";
            private const string OffsetFormat = "{0:s}:{1:000000000}";

            private static List<string> SimpleInlineTags = new List<string>(new string[] { "small", "big", "img" });

            private NormeRel m_editor;
            private StringBuilder m_buffer;
            private XmlDocument m_document;
            private XhtmlConverter m_converter;
            private List<string> m_inlineElements;
            private List<string> m_blockElements;
            private int m_startFragment;
            private int m_endFragment;
            private int m_startSelection;
            private int m_endSelection;
            private int m_endHtml;

            public ClipboardHandler(NormeRel editor)
            {
                m_editor = editor;
                m_buffer = new StringBuilder();
                m_document = new XmlDocument();
                m_converter = new XhtmlConverter(36);
                m_inlineElements = null;
                m_blockElements = null;
            }

            private bool IsHeaderComplete
            {
                get
                {
                    return m_startFragment != -1 && m_endFragment != -1 && m_startSelection != -1 && m_endSelection != -1 && m_endHtml != -1;
                }
            }

            private void ReadOffset(string line, string name, byte[] bytes, ref int offset)
            {
                if (line.StartsWith(name))
                {
                    string[] parts = line.Split(new char[] { ':' });
                    int byteOffset;
                    if (parts.Length == 2 && int.TryParse(parts[1], out byteOffset))
                    {
                        int length = bytes.GetLength(0);
                        if (byteOffset > length)
                        {
                            byteOffset = length;
                        }
                        string text = Encoding.UTF8.GetString(bytes, 0, byteOffset);
                        offset = text.Length;
                    }
                }
            }

            private bool HasHtmlFormat()
            {
                foreach (string format in Clipboard.GetDataObject().GetFormats())
                {
                    if (format == DataFormats.Html)
                    {
                        return true;
                    }
                }
                return false;
            }

            private void Reset()
            {
                m_startFragment = -1;
                m_endFragment = -1;
                m_startSelection = -1;
                m_endSelection = -1;
                m_endHtml = -1;
                m_buffer.Length = 0;
            }

            private List<string> InlineElements
            {
                get
                {
                    if (m_inlineElements == null)
                    {
                        m_inlineElements = this.GetCustomElements(CustomizationSettings.CustomizationScope.Inline);
                    }
                    return m_inlineElements;
                }
            }

            private List<string> BlockElements
            {
                get
                {
                    if (m_blockElements == null)
                    {
                        m_blockElements = this.GetCustomElements(CustomizationSettings.CustomizationScope.Block);
                    }
                    return m_blockElements;
                }
            }

            private List<string> GetCustomElements(CustomizationSettings.CustomizationScope scope)
            {
                List<string> result = new List<string>();
                CustomizationSettings settings = m_editor.DocumentProcessorInstance.Customization;
                if (settings.HasCustomElements())
                {
                    foreach (CustomizationSettings.CustomElementDef element in settings.CustomElements)
                    {
                        if (element.Scope == scope)
                        {
                            result.Add(element.Name);
                        }
                    }
                }
                return result;
            }

            private bool PasteIntoSelection(string html)
            {
                bool pasted = false;
                IHTMLSelectionObject2 selection = m_editor.DesignBrowser.Document.selection as IHTMLSelectionObject2;
                object rangeObject = selection.createRangeCollection();
                ComHelper.ReleaseComObject(selection);
                IHTMLTxtRangeCollection ranges = rangeObject as IHTMLTxtRangeCollection;
                if (ranges != null && ranges.length == 1)
                {
                    foreach (IHTMLTxtRange range in ranges)
                    {
                        range.pasteHTML(html);
                        ComHelper.ReleaseComObject(range);
                    }
                    pasted = true;
                }
                if (rangeObject != null)
                {
                    ComHelper.ReleaseComObject(rangeObject);
                }
                return pasted;
            }

            private bool DropHtml(string html, BeforeDropEventArgs e)
            {
                C1WebBrowserBase browser = m_editor.Mode == EditorMode.Design ? m_editor.DesignBrowser : m_editor.SourceBrowserInstance.Browser;
                if (browser == null)
                {
                    return true;
                }
                IHTMLElement body = browser.Document.body;
                IHTMLTxtRange range = (body as IHTMLBodyElement).createTextRange();
                int leftMargin = ParseInt((body as IHTMLBodyElement).leftMargin, 10);
                int topMargin = ParseInt((body as IHTMLBodyElement).topMargin, 15);
                ComHelper.ReleaseComObject(body);
                Point point = browser.PointToClient(new Point(e.DropPoint.X, e.DropPoint.Y));
                if (point.X < leftMargin)
                {
                    point.X = leftMargin;
                }
                if (point.Y < topMargin)
                {
                    point.Y = topMargin;
                }
                bool movedOutside = this.MoveRangeToPoint(browser.Document, range, point);
                // Images and custom inline elements dropped outside their target get a trailing
                // "&nbsp;", so the caret has text to sit after.
                bool isInline = html.StartsWith("<IMG", StringComparison.OrdinalIgnoreCase);
                foreach (string element in this.InlineElements)
                {
                    if (html.EndsWith(element + ">", StringComparison.OrdinalIgnoreCase))
                    {
                        isInline = true;
                        break;
                    }
                }
                uint effect = e.Effect;
                e.DropTarget.Drop(new System.Windows.Forms.DataObject(), e.KeyState, e.DropPoint, ref effect);
                e.Effect = effect;
                if (effect != 0u)
                {
                    range.pasteHTML(movedOutside & isInline ? html + "&nbsp;" : html);
                    range.select();
                }
                ComHelper.ReleaseComObject(range);
                return true;
            }

            private bool MoveRangeToPoint(IHTMLDocument2 document, IHTMLTxtRange range, Point point)
            {
                bool moved = false;
                try
                {
                    range.moveToPoint(point.X, point.Y);
                }
                catch
                {
                }
                IHTMLElement parent = range.parentElement();
                IHTMLElement element = document.elementFromPoint(point.X, point.Y);
                IMarkupServices markupServices = document as IMarkupServices;
                IMarkupPointer pointer;
                markupServices.CreateMarkupPointer(out pointer);
                if (parent != element)
                {
                    pointer.MoveAdjacentToElement(element, 2);
                    markupServices.MoveRangeToPointers(pointer, pointer, range);
                    moved = true;
                }
                else
                {
                    IMarkupPointer rangePointer;
                    markupServices.CreateMarkupPointer(out rangePointer);
                    pointer.MoveAdjacentToElement(element, 2);
                    markupServices.MovePointersToRange(range, null, rangePointer);
                    bool isRight;
                    rangePointer.IsRightOf(pointer, out isRight);
                    ComHelper.ReleaseComObject(rangePointer);
                    if (isRight)
                    {
                        markupServices.MoveRangeToPointers(pointer, pointer, range);
                        moved = true;
                    }
                }
                ComHelper.ReleaseComObject(parent);
                ComHelper.ReleaseComObject(element);
                ComHelper.ReleaseComObject(pointer);
                return moved;
            }

            private bool Parse(string html)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(html);
                using (StringReader reader = new StringReader(html))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null && !this.IsHeaderComplete)
                    {
                        this.ReadOffset(line, StartFragmentName, bytes, ref m_startFragment);
                        this.ReadOffset(line, EndFragmentName, bytes, ref m_endFragment);
                        this.ReadOffset(line, StartSelectionName, bytes, ref m_startSelection);
                        this.ReadOffset(line, EndSelectionName, bytes, ref m_endSelection);
                        this.ReadOffset(line, EndHtmlName, bytes, ref m_endHtml);
                    }
                }
                m_buffer.Append(html);
                return this.IsHeaderComplete;
            }

            private bool PasteFragment(BeforeDropEventArgs e)
            {
                if (!this.IsHeaderComplete)
                {
                    return false;
                }
                string html = m_buffer.ToString(m_startSelection, m_endSelection - m_startSelection);
                if (!html.Contains("<") || !html.Contains(">"))
                {
                    return false;
                }
                try
                {
                    string xml = string.Format(HtmlFragmentWrapper, m_converter.ConvertText(html));
                    m_document.LoadXml(xml);
                    if (this.IsSingleInlineElement() || this.ReplaceCustomBlocks(ref html))
                    {
                        return e != null ? this.DropHtml(html, e) : this.PasteIntoSelection(html);
                    }
                }
                catch
                {
                }
                return false;
            }

            private bool IsSingleInlineElement()
            {
                if (m_document.DocumentElement.ChildNodes.Count == 1)
                {
                    XmlNode node = m_document.DocumentElement.ChildNodes[0];
                    if (!string.IsNullOrEmpty(node.Prefix))
                    {
                        node.Prefix = string.Empty;
                    }
                    string name = node.Name.ToLowerInvariant();
                    return this.InlineElements.Contains(name) || SimpleInlineTags.Contains(name);
                }
                return false;
            }

            private bool ReplaceCustomBlocks(ref string html)
            {
                if (this.ContainsBlockElement(m_document.DocumentElement))
                {
                    StringBuilder sb = new StringBuilder(html);
                    foreach (string element in this.BlockElements)
                    {
                        string qualifiedName = AttributeKeys.NamespaceNames.Prefix + ":" + element;
                        string divStart = "<div " + AttributeKeys.ElementNames.CustomElement + "='" + element + "'";
                        string divEnd = "</div>";
                        sb.Replace("<" + qualifiedName + ">", divStart + ">");
                        sb.Replace("<" + qualifiedName + " ", divStart + " ");
                        sb.Replace("<" + qualifiedName + "\n", divStart + "\n");
                        sb.Replace("<" + qualifiedName + "\r", divStart + "\r");
                        sb.Replace("</" + qualifiedName + ">", divEnd);
                    }
                    html = sb.ToString();
                    return true;
                }
                return false;
            }

            private bool ContainsBlockElement(XmlNode node)
            {
                if (this.BlockElements.Contains(node.LocalName))
                {
                    return true;
                }
                foreach (XmlNode child in node)
                {
                    if (this.ContainsBlockElement(child))
                    {
                        return true;
                    }
                }
                return false;
            }

            public bool ReadClipboard()
            {
                this.Reset();
                if (!this.HasHtmlFormat())
                {
                    return false;
                }
                string html = Clipboard.GetData("C1 D2HML") as string ?? Clipboard.GetText(TextDataFormat.Html);
                return this.Parse(html);
            }

            public bool ReadDataObject(System.Windows.Forms.DataObject data)
            {
                this.Reset();
                if (data == null)
                {
                    return false;
                }
                List<string> formats = new List<string>(data.GetFormats());
                if (!(data.ContainsText(TextDataFormat.Html) || formats.Contains("C1 D2HML") || formats.Contains("C1 D2HML Text")))
                {
                    return false;
                }
                string html = string.Empty;
                if (m_editor.Mode == EditorMode.Design && formats.Contains("C1 D2HML"))
                {
                    html = data.GetData("C1 D2HML") as string ?? (string)data.GetData("C1 D2HML");
                }
                else
                {
                    if (m_editor.Mode == EditorMode.Source && formats.Contains("C1 D2HML Text"))
                    {
                        html = (string)data.GetData("C1 D2HML Text");
                        m_buffer.Append(html);
                        return !string.IsNullOrEmpty(html);
                    }
                    html = data.GetText(TextDataFormat.Html);
                }
                return !string.IsNullOrEmpty(html) && this.Parse(html);
            }

            public bool NormalizeLinkedImage()
            {
                if (!this.IsHeaderComplete)
                {
                    return false;
                }
                if (m_startFragment == m_startSelection && m_endFragment == m_endSelection)
                {
                    return false;
                }
                string html = m_buffer.ToString(m_startFragment, m_endFragment - m_startFragment);
                if (!html.StartsWith("<") || !html.EndsWith(">"))
                {
                    return false;
                }
                try
                {
                    string xml = string.Format(HtmlFragmentWrapper, m_converter.ConvertText(html));
                    m_document.LoadXml(xml);
                    XmlElement root = m_document.DocumentElement;
                    if (root.ChildNodes.Count == 1 && string.Compare(root.ChildNodes[0].Name, "a", true) == 0 && root.ChildNodes[0].ChildNodes.Count == 1 && DomHelper.IsImageElement(root.ChildNodes[0].ChildNodes[0].Name))
                    {
                        string oldStart = string.Format(OffsetFormat, StartSelectionName, m_startSelection);
                        string oldEnd = string.Format(OffsetFormat, EndSelectionName, m_endSelection);
                        string newStart = string.Format(OffsetFormat, StartSelectionName, m_startFragment);
                        string newEnd = string.Format(OffsetFormat, EndSelectionName, m_endFragment);
                        m_buffer.Replace(oldStart, newStart);
                        m_buffer.Replace(oldEnd, newEnd);
                        Clipboard.SetDataObject(new System.Windows.Forms.DataObject(DataFormats.Html, m_buffer.ToString()));
                        return true;
                    }
                }
                catch
                {
                }
                return false;
            }

            public void AppendElement(IHTMLElement element)
            {
                string html = element.outerHTML ?? string.Empty;
                // Each "&nbsp;" is replaced by a marker character, code point 1042, followed by a
                // literal non-breaking space. This changes the length used for the offset shifts
                // below.
                html = html.Replace("&nbsp;", char.ConvertFromUtf32(1042) + ComHelper.NonBreakingSpace);
                int length = html.Length;
                string oldEndFragment = string.Format(OffsetFormat, EndFragmentName, m_endFragment);
                string oldEndSelection = string.Format(OffsetFormat, EndSelectionName, m_endSelection);
                string oldEndHtml = string.Format(OffsetFormat, EndHtmlName, m_endHtml);
                string newEndFragment = string.Format(OffsetFormat, EndFragmentName, m_endFragment + length);
                string newEndSelection = string.Format(OffsetFormat, EndSelectionName, m_endSelection + length);
                string newEndHtml = string.Format(OffsetFormat, EndHtmlName, m_endHtml + length);
                m_buffer.Replace(oldEndFragment, newEndFragment);
                m_buffer.Replace(oldEndSelection, newEndSelection);
                m_buffer.Replace(oldEndHtml, newEndHtml);
                m_buffer.Insert(m_endSelection, html);
                Clipboard.SetDataObject(new System.Windows.Forms.DataObject(DataFormats.Html, m_buffer.ToString()));
            }

            public bool Paste()
            {
                return this.PasteFragment(null);
            }

            public bool Drop(BeforeDropEventArgs e)
            {
                if (m_editor.Mode == EditorMode.Design)
                {
                    return this.PasteFragment(e);
                }
                if (m_editor.Mode == EditorMode.Source)
                {
                    m_buffer.Replace("<", "&lt;");
                    m_buffer.Replace(">", "&gt;");
                    string html = m_buffer.ToString();
                    return this.DropHtml(html, e);
                }
                return false;
            }

            internal static int ParseInt(object value, int defaultValue)
            {
                if (value != null && value is string)
                {
                    int result = -1;
                    if (int.TryParse(value as string, out result))
                    {
                        defaultValue = result;
                    }
                }
                return defaultValue;
            }
        }

        private class ContextHitTester : IDisposable
        {
            private const int AdjacentBeforeBegin = 0;
            private const int AdjacentAfterEnd = 3;

            private IHTMLDocument2 m_document;
            private IHTMLEventObj m_event;
            private IMarkupServices m_markupServices;
            private IMarkupPointer m_hitStart;
            private IMarkupPointer m_hitEnd;
            private IMarkupPointer m_selectionStart;
            private IMarkupPointer m_selectionEnd;
            private IHTMLTxtRange m_hitRange;
            private IHTMLTxtRange m_cellRange;
            private IHTMLControlRange m_controlRange;
            private IHTMLSelectionObject m_selection;
            private IHTMLSelectionObject2 m_selection2;
            private int m_result;
            private bool m_isControl;
            private bool m_isCell;

            public ContextHitTester(IHTMLDocument2 document)
            {
                m_document = document;
                m_markupServices = m_document as IMarkupServices;
                m_result = m_markupServices.CreateMarkupPointer(out m_hitStart);
                m_result = m_markupServices.CreateMarkupPointer(out m_hitEnd);
                m_result = m_markupServices.CreateMarkupPointer(out m_selectionStart);
                m_result = m_markupServices.CreateMarkupPointer(out m_selectionEnd);
                m_hitRange = ComHelper.CreateTextRange(m_document);
                m_cellRange = ComHelper.CreateTextRange(m_document);
                m_controlRange = ComHelper.CreateControlRange(m_document);
                m_selection = m_document.selection as IHTMLSelectionObject;
                m_selection2 = m_selection as IHTMLSelectionObject2;
            }

            private bool IsInSelection(IMarkupPointer pointer)
            {
                bool afterStart;
                pointer.IsRightOfOrEqualTo(m_selectionStart, out afterStart);
                bool beforeEnd;
                pointer.IsLeftOfOrEqualTo(m_selectionEnd, out beforeEnd);
                return afterStart & beforeEnd;
            }

            private void PositionHitPointers()
            {
                if (m_isControl)
                {
                    m_result = m_hitStart.MoveAdjacentToElement(m_event.SrcElement, AdjacentBeforeBegin);
                    m_result = m_hitEnd.MoveAdjacentToElement(m_event.SrcElement, AdjacentAfterEnd);
                    return;
                }
                m_hitEnd.Unposition();
                m_hitRange.moveToPoint(m_event.ClientX, m_event.ClientY);
                m_result = m_markupServices.MovePointersToRange(m_hitRange, m_hitStart, null);
                if (m_isCell)
                {
                    m_cellRange.moveToElementText(m_event.SrcElement);
                }
            }

            private bool IsHitInSelection()
            {
                bool inSelection = false;
                if (string.Equals(m_selection.EventType, "Control", StringComparison.OrdinalIgnoreCase) || m_selection2 == null)
                {
                    object range = m_selection.CreateRange();
                    if (range is IHTMLControlRange)
                    {
                        inSelection = this.IsInControlRange(range as IHTMLControlRange);
                    }
                    else if (range is IHTMLTxtRange)
                    {
                        inSelection = this.IsInTextRange(range as IHTMLTxtRange);
                    }
                    if (range != null)
                    {
                        ComHelper.ReleaseComObject(range);
                    }
                }
                else
                {
                    IHTMLTxtRangeCollection ranges = m_selection2.createRangeCollection() as IHTMLTxtRangeCollection;
                    foreach (IHTMLTxtRange range in ranges)
                    {
                        inSelection = this.IsInTextRange(range);
                        ComHelper.ReleaseComObject(range);
                        if (inSelection)
                        {
                            break;
                        }
                    }
                    ComHelper.ReleaseComObject(ranges);
                }
                return inSelection;
            }

            private bool IsInControlRange(IHTMLControlRange range)
            {
                int length = range.Length;
                IHTMLElement first = range.Item(0);
                IHTMLElement last = range.Item(length - 1);
                m_result = m_selectionStart.MoveAdjacentToElement(first, AdjacentBeforeBegin);
                m_result = m_selectionEnd.MoveAdjacentToElement(last, AdjacentAfterEnd);
                ComHelper.ReleaseComObject(first);
                ComHelper.ReleaseComObject(last);
                bool inRange = this.IsInSelection(m_hitStart);
                if (m_isControl)
                {
                    inRange &= this.IsInSelection(m_hitEnd);
                }
                return inRange;
            }

            private bool IsInTextRange(IHTMLTxtRange range)
            {
                if (m_isCell)
                {
                    return range.inRange(m_cellRange);
                }
                m_result = m_markupServices.MovePointersToRange(range, m_selectionStart, m_selectionEnd);
                bool inRange = this.IsInSelection(m_hitStart);
                if (m_isControl)
                {
                    inRange &= this.IsInSelection(m_hitEnd);
                }
                return inRange;
            }

            public bool SelectAtHit(IHTMLEventObj eventObj)
            {
                m_event = eventObj;
                IHTMLElement element = m_event.SrcElement;
                m_isControl = element is IHTMLControlElement && (!(element is IHTMLTable) && !(element is IHTMLTableCell) && !(element.tagName.ToLowerInvariant() == "span"));
                m_isCell = element is IHTMLTableCell;
                this.PositionHitPointers();
                bool selectionChanged = !this.IsHitInSelection();
                if (selectionChanged)
                {
                    if (m_isControl)
                    {
                        m_controlRange.Add(element as IHTMLControlElement);
                        m_controlRange.Select();
                    }
                    else
                    {
                        m_hitRange.select();
                    }
                }
                ComHelper.ReleaseComObject(element);
                m_event = null;
                return selectionChanged;
            }

            public void Dispose()
            {
                ComHelper.ReleaseComObject(m_hitStart);
                ComHelper.ReleaseComObject(m_hitEnd);
                ComHelper.ReleaseComObject(m_selectionStart);
                ComHelper.ReleaseComObject(m_selectionEnd);
                ComHelper.ReleaseComObject(m_selection);
                ComHelper.ReleaseComObject(m_hitRange);
                ComHelper.ReleaseComObject(m_cellRange);
                ComHelper.ReleaseComObject(m_controlRange);
                m_document = null;
                m_markupServices = null;
            }
        }

        internal class EditorEventHandlerBase
        {
            protected const int KeyDownEventId = -602;
            protected const int KeyPressEventId = -603;
            protected const int KeyUpEventId = -604;
            protected const int MouseUpEventId = -607;

            protected NormeRel m_editor;
            public EditorEventHandlerBase(NormeRel editor)
            {
                m_editor = editor;
            }
            #region ** search commands by Ctrl-F & Ctrl~H

            public static void ShowFindDialog(NormeRel editor)
            {
                CancelEventArgs e = new CancelEventArgs(false);
                if (editor.FindDialogOpening != null)
                {
                    editor.FindDialogOpening(editor, e);
                }
                if (!e.Cancel)
                {
                    editor.ShowFindDialog(true);
                }
            }

            public static void ShowReplaceDialog(NormeRel editor)
            {
                CancelEventArgs e = new CancelEventArgs(false);
                if (editor.ReplaceDialogOpening != null)
                {
                    editor.ReplaceDialogOpening(editor, e);
                }
                if (!e.Cancel)
                {
                    editor.ShowFindDialog(false);
                }
            }

            public static void FindNext(NormeRel editor)
            {
                CancelEventArgs e = new CancelEventArgs(false);
                if (editor.FindNextRequested != null)
                {
                    editor.FindNextRequested(editor, e);
                }
                if (!e.Cancel)
                {
                    FindReplaceSupport findReplaceSupport = editor.m_findReplaceSupport;
                    if (findReplaceSupport != null && !String.IsNullOrEmpty(findReplaceSupport.SearchPattern))
                    {
                        findReplaceSupport.FindNext();
                    }
                }
            }

            protected int HandleKeyPress(int eventID, IHTMLEventObj evObj)
            {
                if (eventID == KeyPressEventId)
                {
                    KeyPressEventArgs e = new KeyPressEventArgs(GetChar(evObj));
                    m_editor.OnKeyPress(e);
                    if (e.Handled)
                        return 0;
                }
                return 1;
            }

            protected int HandlePostEvent(int eventID, IHTMLEventObj evObj)
            {
                return 1;
            }

            protected int HandleEditorNotify(int eventID, IHTMLEventObj evObj)
            {
                return 1;
            }

            protected int HandleKeyboard(int eventID, IHTMLEventObj evObj)
            {
                if (eventID == KeyDownEventId || eventID == KeyUpEventId)
                {
                    KeyEventArgs e = new KeyEventArgs(GetKeys(evObj));
                    if (eventID == KeyDownEventId)
                    {
                        m_editor.OnKeyDown(e);
                    }
                    else
                    {
                        m_editor.OnKeyUp(e);
                    }

                    if (e.Handled)
                        return 0;
                    if (evObj.CtrlKey && !evObj.ShiftKey && !evObj.AltKey && (eventID == KeyDownEventId) && (evObj.keyCode == 78 || evObj.keyCode == 79 || evObj.keyCode == 83 || evObj.keyCode == 80))
                    {
                        #region Ctrl + ...
                        if (m_editor.KeyboardShortcutsEnabled)
                        {
                            if (evObj.keyCode == 78)
                            {
                                m_editor.NewDocument();
                            }
                            else if (evObj.keyCode == 79)
                            {
                                m_editor.OpenDocument();
                            }
                            else if (evObj.keyCode == 83)
                            {
                                m_editor.SaveDocumentAs(m_editor.DocumentTitleSource);
                            }
                            else if (evObj.keyCode == 80)
                            {
                                m_editor.PrintPreview();
                            }
                        }
                        return 0;
                        #endregion
                    }
                }
                return 1;
            }

            public static Keys GetKeys(IHTMLEventObj evObj)
            {
                Keys key = (Keys)evObj.keyCode;
                if (evObj.AltKey)
                {
                    key = key | Keys.Alt;
                }
                if (evObj.ShiftKey)
                {
                    key = key | Keys.Shift;
                }
                if (evObj.CtrlKey)
                {
                    key = key | Keys.Control;
                }
                return key;
            }

            public static char GetChar(IHTMLEventObj evObj)
            {
                return (char)evObj.keyCode;
            }
            #endregion
        }

        internal class DesignEventHandler : EditorEventHandlerBase, IHTMLEditDesigner
        {            
            public DesignEventHandler(NormeRel editor)
                : base(editor)
            {
            }

            int IHTMLEditDesigner.PreHandleEvent(int eventID, IHTMLEventObj evObj)            
            {                              
                if (this.HandleKeyPress(eventID, evObj) == 0)
                    return 0;

                if (eventID == MouseUpEventId && evObj.Button == 2)
                {                    
                    try
                    {
                        using (ContextHitTester hitTester = new ContextHitTester(m_editor.DesignBrowser.Document))
                        {
                            if (hitTester.SelectAtHit(evObj))
                            {
                                m_editor.m_tableSelectionDesigner.Refresh();
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                return 1;
            }

            int IHTMLEditDesigner.PostHandleEvent(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandlePostEvent(eventID, evObj) == 0)
                    return 0;

                return 1;
            }

            int IHTMLEditDesigner.PostEditorEventNotify(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleEditorNotify(eventID, evObj) == 0)
                    return 0;

                return 1;
            }

            int IHTMLEditDesigner.TranslateAccelerator(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleKeyboard(eventID, evObj) == 0)
                    return 0;

                int ret = 1;

                bool blockDefaultCmd =
                    evObj.CtrlKey && !evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && (evObj.keyCode == (int)'I' || evObj.keyCode == (int)'B' || evObj.keyCode == (int)'K' || evObj.keyCode == (int)'M' || evObj.keyCode == (int)'F' || evObj.keyCode == (int)'H' || evObj.keyCode == (int)'U' || evObj.keyCode == (int)'L' || evObj.keyCode == (int)' ');
                bool bCtrlTab =
                    evObj.CtrlKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Tab;
                bool bShiftTab =
                    evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Tab;
                bool bTab =
                    !evObj.CtrlKey && !evObj.AltKey && !evObj.ShiftKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Tab;
                bool bFindNext =
                    !evObj.CtrlKey && !evObj.AltKey && !evObj.ShiftKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.F3;
                bool bCtrlV =
                    evObj.CtrlKey && !evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)'V';
                bool bCtrlVAlt = 
                    evObj.CtrlKey && !evObj.ShiftKey && evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)'V';
                bool bShiftIns =
                    evObj.ShiftKey && !evObj.CtrlKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Insert;
                bool bCtrlShiftIns = bCtrlV | bShiftIns | bCtrlVAlt;

                bool bCtrlX = evObj.CtrlKey && !evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)'X';
                bool bShiftDel = evObj.ShiftKey && !evObj.CtrlKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Delete;
                bool bCtrlShiftDel = bCtrlX | bShiftDel;

                if (blockDefaultCmd)
                {
                    ret = 0;
                    if (m_editor.KeyboardShortcutsEnabled)
                    {
                        if (evObj.keyCode == (int)'B')
                        {
                            this.InvokeApplyTag("strong");
                        }
                        else if (evObj.keyCode == (int)'I')
                        {
                            this.InvokeApplyTag("em");
                        }
                        else if (evObj.keyCode == (int)'F')
                        {
                            EditorEventHandlerBase.ShowFindDialog(m_editor);
                        }
                        else if (evObj.keyCode == (int)'H')
                        {
                            EditorEventHandlerBase.ShowReplaceDialog(m_editor);
                        }
                        else if (evObj.keyCode == (int)'U')
                        {
                            this.InvokeApplyStyle("text-decoration", "underline", C1StyleType.Character);
                        }
                        if (evObj.keyCode == (int)' ')
                        {
                            this.InvokeReset();
                        }
                    }
                }
                else if (bCtrlTab)
                {
                    ret = 0;
                    IntPtr lParam = evObj.ShiftKey ? new IntPtr(VK_CONTROL) : new IntPtr(VK_CONTROL);
                    Message msg = Message.Create(m_editor.Parent.Handle, WM_KEYDOWN, new IntPtr(VK_TAB), lParam);
                    m_editor.Parent.PreProcessMessage(ref msg);
                }
                else if (bFindNext)
                {
                    ret = 0;
                    if (m_editor.KeyboardShortcutsEnabled)
                    {
                        EditorEventHandlerBase.FindNext(m_editor);
                    }
                }
                else if (bCtrlShiftIns)
                {
                    ComHelper.PreparePaste(m_editor, bCtrlVAlt);
                    ret = !m_editor.PasteFromClipboard() ? 1 : 0;
                }
                else if (bCtrlShiftDel)
                {
                    ret = 1;
                    IHTMLDocument2 htmlDoc = m_editor.DesignBrowser.Document;
                    IHTMLElement focusedElem = ComHelper.GetSelectedProtectedElement(htmlDoc);
                    if (focusedElem != null)
                    {
                        ret = !ComHelper.CutProtectedElement(htmlDoc, focusedElem) ? 1 : 0;
                        ComHelper.ReleaseComObject(focusedElem);
                    }
                }
                else if (bTab)
                {
                    ret = 0;
                    if (m_editor.AcceptsTab)
                    {
                        if (!m_editor.Selection.IsTableSelectable && m_editor.Selection.IsEverySegmentFlagged)
                        {
                            m_editor.InsertTabSpaces(m_editor.DesignBrowser, 4);
                        }
                        else if (m_editor.Selection.List.CanExecute(List.Action.IncreaseLevel))
                        {
                            m_editor.Selection.List.Execute(List.Action.IncreaseLevel);
                        }
                        else if (m_editor.Selection.IsPlainSelection())
                        {
                            m_editor.Selection.InsertBlockquote();
                        }
                        else if (m_editor.Selection.IsTableSelectable)
                        {
                            m_editor.Selection.SelectNextNode();
                        }
                    }
                }
                else if (bShiftTab)
                {
                    ret = 0;
                    if (m_editor.AcceptsTab)
                    {
                        if (m_editor.Selection.List.CanExecute(List.Action.DecreaseLevel))
                        {
                            m_editor.Selection.List.Execute(List.Action.DecreaseLevel);
                        }
                        else if (m_editor.Selection.IsPlainSelection())
                        {
                            m_editor.Selection.RemoveBlockquote();
                        }
                        else if (m_editor.Selection.IsTableSelectable)
                        {
                            m_editor.Selection.SelectPreviousNode();
                        }
                    }
                }
                if ((bTab || bShiftTab) && (!m_editor.AcceptsTab))
                {
                    m_editor.SendTabKey(bShiftTab);
                    ret = 0;
                }                
                return ret;
            }

            private void InvokeApplyTag(string tagName)
            {
                C1TextRange range = m_editor.GetSelectionRange();
                if (range.IsTagApplied(tagName))
                {
                    range.RemoveTag(tagName);
                    return;
                }
                range.ApplyTag(tagName);
            }

            private void InvokeApplyStyle(string propertyName, string propertyValue, C1StyleType modificationLevel)
            {
                if (m_editor.SourceKind != Toggle.Value1)
                    return;
                C1TextRange range = m_editor.GetSelectionRange();
                bool undo = false;
                if (range.IsStyleApplied(propertyName))
                {
                    undo = String.Compare(range.GetStyleValue(propertyName, modificationLevel), propertyValue, true) == 0;
                }
                if (!undo)
                {
                    range.ApplyStyle(propertyName, propertyValue, modificationLevel);
                }
                else
                {
                    range.RemoveStyle(propertyName, null);
                }
            }

            private void InvokeReset()
            {
                m_editor.GetSelectionRange().ClearFormatting();
            }
        }

        internal class SourceEventHandler : EditorEventHandlerBase, IHTMLEditDesigner
        {
            private C1WebBrowserBase m_browser;
            public SourceEventHandler(NormeRel editor, C1WebBrowserBase browser)
                : base(editor)
            {
                m_browser = browser;
            }

            int IHTMLEditDesigner.PreHandleEvent(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleKeyPress(eventID, evObj) == 0)
                    return 0;
                return 1;
            }

            int IHTMLEditDesigner.PostHandleEvent(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandlePostEvent(eventID, evObj) == 0)
                    return 0;
                return 1;
            }

            int IHTMLEditDesigner.PostEditorEventNotify(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleEditorNotify(eventID, evObj) == 0)
                    return 0;
 
                return 1;
            }

            int IHTMLEditDesigner.TranslateAccelerator(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleKeyboard(eventID, evObj) == 0)
                    return 0;
                int ret = 1;
                int key = evObj.keyCode;
                bool blockDefaultCmd =
                    evObj.CtrlKey && !evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && (key == (int)'I' || key == (int)'B' || key == (int)'K' || key == (int)'M' || key == (int)'F' || key == (int)'H' || key == (int)'U' || key == (int)'L');
                bool bCtrlTab =
                    evObj.CtrlKey && !evObj.AltKey && evObj.EventType == "keydown" && key == (int)Keys.Tab;
                bool bShiftTab =
                    evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Tab;
                bool bTab =
                    !evObj.CtrlKey && !evObj.AltKey && !evObj.ShiftKey && evObj.EventType == "keydown" && key == (int)Keys.Tab;
                bool bFindNext =
                    !evObj.CtrlKey && !evObj.AltKey && !evObj.ShiftKey && evObj.EventType == "keydown" && key == (int)Keys.F3;
                bool bCtrlV =
                    evObj.CtrlKey && !evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && key == (int)'V';
                bool bCtrlVAlt =
                    evObj.CtrlKey && !evObj.ShiftKey && evObj.AltKey && evObj.EventType == "keydown" && key == (int)'V';
                bool bShiftIns =
                    evObj.ShiftKey && !evObj.CtrlKey && !evObj.AltKey && evObj.EventType == "keydown" && key == (int)Keys.Insert;
                bool bCtrlShiftIns = bCtrlV | bShiftIns | bCtrlVAlt;

                if (blockDefaultCmd)
                {
                    ret = 0;
                    if (m_editor.KeyboardShortcutsEnabled)
                    {
                        if (key == (int)'F')
                        {
                            EditorEventHandlerBase.ShowFindDialog(m_editor);
                        }
                        else if (evObj.keyCode == (int)'H')
                        {
                            EditorEventHandlerBase.ShowReplaceDialog(m_editor);
                        }
                    }    
                }
                else if (bCtrlTab)
                {
                    ret = 0;
                    IntPtr lParam = evObj.ShiftKey ? new IntPtr(VK_CONTROL) : new IntPtr(VK_CONTROL);
                    Message msg = Message.Create(m_editor.Parent.Handle, WM_KEYDOWN, new IntPtr(VK_TAB), lParam);
                    m_editor.Parent.PreProcessMessage(ref msg);
                }
                else if (bFindNext)
                {
                    ret = 0;
                    if (m_editor.KeyboardShortcutsEnabled)
                    {
                        EditorEventHandlerBase.FindNext(m_editor);
                    }
                }
                else if (bCtrlShiftIns)
                {
                    if (m_browser != null && m_browser.Document != null)
                    {
                        ComHelper.PreparePaste(m_editor, bCtrlVAlt);
                        string text = Clipboard.GetData("C1 D2HML Text") as string ?? Clipboard.GetText();
                        if (!String.IsNullOrEmpty(text))
                        {
                            ComHelper.ExecCommandText(m_browser.Document, StatusCode.Value26, text);
                        }
                        ret = 0;
                    }
                }
                else if (bTab)
                {
                    ret = 0;
                    if (m_editor.AcceptsTab)
                    {
                        m_editor.InsertTabSpaces(m_editor.SourceBrowserInstance.Browser, 2);
                    }
                }
                if (!m_editor.AcceptsTab && (bTab || bShiftTab))
                {
                    m_editor.SendTabKey(bShiftTab);
                    ret = 0;
                }
                return ret;
            }
        }

        private class PreviewEventHandler : EditorEventHandlerBase, IHTMLEditDesigner
        {
            public PreviewEventHandler(NormeRel editor)
                : base(editor)
            {
            }

            int IHTMLEditDesigner.PreHandleEvent(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleKeyPress(eventID, evObj) == 0)
                    return 0;

                return 1;
            }

            int IHTMLEditDesigner.PostHandleEvent(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandlePostEvent(eventID, evObj) == 0)
                    return 0;

                return 1;
            }

            int IHTMLEditDesigner.PostEditorEventNotify(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleEditorNotify(eventID, evObj) == 0)
                    return 0;
 
                return 1;
            }

            int IHTMLEditDesigner.TranslateAccelerator(int eventID, IHTMLEventObj evObj)
            {
                if (this.HandleKeyboard(eventID, evObj) == 0)
                    return 0;
                int ret = 1;
                bool blockDefaultCmd =
                    evObj.CtrlKey && !evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && (evObj.keyCode == (int)'I' || evObj.keyCode == (int)'B' || evObj.keyCode == (int)'K' || evObj.keyCode == (int)'M' || evObj.keyCode == (int)'F' || evObj.keyCode == (int)'L');
                bool bTab =
                    !evObj.CtrlKey && !evObj.AltKey && !evObj.ShiftKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Tab;
                bool bCtrlTab =
                    evObj.CtrlKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Tab;
                bool bShiftTab =
                    evObj.ShiftKey && !evObj.AltKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.Tab;
                bool bBack = evObj.keyCode == (int)Keys.Back;
                bool bRefresh =
                    !evObj.AltKey && !evObj.ShiftKey && evObj.EventType == "keydown" && evObj.keyCode == (int)Keys.F5;

                if (blockDefaultCmd | bCtrlTab)
                {
                    ret = 0;
                    if (evObj.keyCode == (int)Keys.Tab)
                    {
                        IntPtr lParam = evObj.ShiftKey ? new IntPtr(VK_CONTROL) : new IntPtr(VK_CONTROL);
                        Message msg = Message.Create(m_editor.Parent.Handle, WM_KEYDOWN, new IntPtr(VK_TAB), lParam);
                        m_editor.Parent.PreProcessMessage(ref msg);
                    }
                }
                else if (bBack | bRefresh)
                {
                    ret = 0;
                }
                if (!m_editor.AcceptsTab && (bTab || bShiftTab))
                {
                    m_editor.SendTabKey(bShiftTab);
                    ret = 0;
                }
                return ret;
            }
        }

        private class HeadSynchronizer
        {
            private NormeRel m_editor;
            private C1WebBrowserBase m_browser;
            private DocumentStore m_documentStore;

            public HeadSynchronizer(NormeRel editor)
            {
                m_editor = editor;
                m_browser = m_editor.DesignBrowser;
                m_documentStore = m_editor.m_documentStore;
            }

            public void Synchronize()
            {
                XmlNode head = this.CloneHead();
                if (head == null)
                {
                    return;
                }
                IHTMLElement headElement = this.FindHeadElement();
                if (headElement != null)
                {
                    m_browser.LockNotifyChanges();
                    try
                    {
                        this.ReplaceHead(headElement, head);
                    }
                    finally
                    {
                        m_browser.UnlockNotifyChanges();
                    }
                    ComHelper.ReleaseComObject(headElement);
                }
            }

            private XmlNode CloneHead()
            {
                XmlElement root = m_documentStore.Document.DocumentElement;
                if (string.Compare(root.Name, "html", true) != 0)
                {
                    return null;
                }
                XmlNamespaceManager nsManager = new XmlNamespaceManager(m_documentStore.Document.NameTable);
                nsManager.AddNamespace("xhtml", root.NamespaceURI);
                XmlNode head = root.SelectSingleNode("//xhtml:head", nsManager);
                if (head == null)
                {
                    return null;
                }
                m_documentStore.BeginUpdate();
                try
                {
                    XmlNode clone = head.CloneNode(true);
                    m_editor.DocumentProcessorInstance.CustomizeNode(clone);
                    return clone;
                }
                finally
                {
                    m_documentStore.EndUpdate();
                }
            }

            private IHTMLElement FindHeadElement()
            {
                if (m_browser.Document == null)
                {
                    return null;
                }
                IHTMLElement documentElement = (m_browser.Document as IHTMLDocument3).documentElement;
                IHTMLElementCollection children = documentElement.children as IHTMLElementCollection;
                try
                {
                    foreach (IHTMLElement child in children)
                    {
                        if (string.Compare(child.tagName, "head", true) == 0)
                        {
                            return child;
                        }
                        ComHelper.ReleaseComObject(child);
                    }
                    return null;
                }
                finally
                {
                    ComHelper.ReleaseComObject(documentElement);
                    ComHelper.ReleaseComObject(children);
                }
            }

            private void ReplaceHead(IHTMLElement headElement, XmlNode head)
            {
                IHTMLDocument2 document = m_browser.Document;
                IHTMLDOMNode headNode = headElement as IHTMLDOMNode;
                // Existing head children are removed before the editor's own style blocks are
                // added. The order of the AddStyleElement calls sets CSS precedence: table and
                // document styles first, then document head content, then custom, base and header
                // styles last.
                // The children are copied first: removing them shifts the live childNodes.
                List<IHTMLDOMNode> oldChildren = new List<IHTMLDOMNode>();
                foreach (IHTMLDOMNode child in headNode.childNodes)
                {
                    oldChildren.Add(child);
                }
                foreach (IHTMLDOMNode child in oldChildren)
                {
                    headNode.removeChild(child);
                }
                this.AddStyleElement(document, headNode, AttributeKeys.AttributeNames.TableBordersStyleId, EditorConstants.TableStyles.CellBorderStyle);
                this.AddStyleElement(document, headNode, AttributeKeys.AttributeNames.DocumentStyleId, m_browser.BodyStyleText ?? string.Empty);
                this.AddStyleElement(document, headNode, AttributeKeys.AttributeNames.IframeStyleId, EditorConstants.TableStyles.IframeStyle);
                foreach (XmlNode node in head)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        IHTMLElement element = document.createElement(node.Name);
                        foreach (XmlAttribute attribute in node.Attributes)
                        {
                            element.setAttribute(attribute.Name, attribute.Value, 0);
                        }
                        headNode.appendChild(element as IHTMLDOMNode);
                        if (string.Compare(node.Name, "style", true) == 0)
                        {
                            ComHelper.CreateStyleSheet(document.styleSheets as IHTMLStyleSheetsCollection).cssText = node.InnerText;
                        }
                        else if (string.Compare(node.Name, "title", true) == 0)
                        {
                            element.innerText = node.InnerText;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(m_browser.CSS))
                {
                    this.AddStyleElement(document, headNode, AttributeKeys.AttributeNames.CustomStyleId, m_browser.CSS);
                }
                this.AddStyleElement(document, headNode, AttributeKeys.AttributeNames.BaseStyleId, m_browser.BaseStyleText ?? string.Empty);
                this.AddStyleElement(document, headNode, AttributeKeys.AttributeNames.HeaderStyleId, EditorConstants.TableStyles.HeaderStyle);
                m_browser.RefreshStyles();
                m_editor.ElementMonitorInstance.RefreshHighlights();
            }

            private void AddStyleElement(IHTMLDocument2 document, IHTMLDOMNode headNode, string id, string css)
            {
                IHTMLElement styleElement = document.createElement("style");
                styleElement.setAttribute("id", id, 0);
                styleElement.setAttribute("type", "text/css", 0);
                IHTMLDOMNode styleNode = styleElement as IHTMLDOMNode;
                headNode.appendChild(styleNode);
                IHTMLStyleSheetsCollection styleSheets = document.styleSheets as IHTMLStyleSheetsCollection;
                IHTMLStyleSheet styleSheet = ComHelper.CreateStyleSheet(styleSheets);
                styleSheet.cssText = css;
                ComHelper.ReleaseComObject(styleElement);
                ComHelper.ReleaseComObject(styleSheets);
                ComHelper.ReleaseComObject(styleSheet);
            }
        }

        internal class FieldsetSelectionPreserver
        {
            private NormeRel m_editor;
            private SavedSelectionNodes m_saved;
            private int m_startOffset;
            private int m_endOffset;
            private bool m_useOffsets;

            public FieldsetSelectionPreserver(NormeRel editor)
            {
                m_editor = editor;
                m_saved = new SavedSelectionNodes();
            }

            private XmlNode FindNextTextNode(XmlNode node, XmlNode root)
            {
                XmlNode next = DomHelper.NextNode(node, root, true);
                while (next != null && (!DomHelper.IsTextNode(next) || m_editor.DocumentProcessorInstance.IsBlankText(next)))
                {
                    next = DomHelper.NextNode(next, root, true);
                }
                if (!DomHelper.IsTextNode(next))
                {
                    return null;
                }
                return next;
            }

            private XmlNode FindPreviousTextNode(XmlNode node, XmlNode root)
            {
                XmlNode previous = DomHelper.PreviousNode(node, root, true);
                while (previous != null && (!DomHelper.IsTextNode(previous) || m_editor.DocumentProcessorInstance.IsBlankText(previous)))
                {
                    previous = DomHelper.PreviousNode(previous, root, true);
                }
                if (!DomHelper.IsTextNode(previous))
                {
                    return null;
                }
                return previous;
            }

            private void SaveEmptyNode(XmlNode node)
            {
                XmlNode leaf = node;
                while (leaf != null && leaf.ChildNodes.Count > 0)
                {
                    leaf = leaf.FirstChild;
                }
                m_saved.Node = leaf;
                if (leaf != null && !DomHelper.IsTextNode(leaf))
                {
                    XmlNode body = DomHelper.GetBody(m_editor.Document);
                    m_saved.Previous = this.FindPreviousTextNode(leaf, body);
                    m_saved.Next = this.FindNextTextNode(leaf, body);
                }
            }

            private void RestoreEmptyNode()
            {
                C1TextPointer pointer = null;
                if (DomHelper.IsAttached(m_saved.Node))
                {
                    XmlNode node = m_saved.Node;
                    if (DomHelper.IsTextNode(node))
                    {
                        pointer = new C1TextPointer(m_editor, node, 0, (XmlNode)null, (XmlNode)null);
                    }
                    else if (!node.HasChildNodes)
                    {
                        pointer = new C1TextPointer(m_editor, node, 0, node, node);
                    }
                }
                else if (DomHelper.IsAttached(m_saved.Next))
                {
                    XmlNode body = DomHelper.GetBody(m_editor.Document);
                    XmlNode textNode = this.FindPreviousTextNode(m_saved.Next, body);
                    if (DomHelper.IsTextNode(textNode))
                    {
                        pointer = new C1TextPointer(m_editor, textNode, 0, (XmlNode)null, (XmlNode)null);
                    }
                }
                else if (DomHelper.IsAttached(m_saved.Previous))
                {
                    XmlNode body = DomHelper.GetBody(m_editor.Document);
                    XmlNode textNode = this.FindNextTextNode(m_saved.Previous, body);
                    if (DomHelper.IsTextNode(textNode))
                    {
                        pointer = new C1TextPointer(m_editor, textNode, 0, (XmlNode)null, (XmlNode)null);
                    }
                }
                else if (m_saved.Next == null && m_saved.Previous == null)
                {
                    XmlNode body = DomHelper.GetBody(m_editor.Document);
                    if (body != null && body.ChildNodes.Count == 1)
                    {
                        XmlNode leaf = body;
                        while (leaf != null && leaf.ChildNodes.Count > 0)
                        {
                            leaf = leaf.FirstChild;
                        }
                        if (DomHelper.IsTextNode(leaf))
                        {
                            pointer = new C1TextPointer(m_editor, leaf, 0, (XmlNode)null, (XmlNode)null);
                        }
                        else if (!leaf.HasChildNodes)
                        {
                            pointer = new C1TextPointer(m_editor, leaf, 0, leaf, leaf);
                        }
                    }
                }
                if (pointer != (C1TextPointer)null)
                {
                    EditorSelectionRange range = new EditorSelectionRange(m_editor, pointer, pointer);
                    range.Refresh();
                }
            }

            private void MeasureOffsets(C1TextRange range)
            {
                C1TextPointer pointer = new C1TextPointer(m_editor, range.Start);
                while (pointer.TryMoveUnit(MoveUnit.Character, false))
                {
                    m_startOffset++;
                }
                pointer = new C1TextPointer(m_editor, range.End);
                while (pointer.TryMoveUnit(MoveUnit.Character, true))
                {
                    m_endOffset++;
                }
            }

            private void RestoreOffsets()
            {
                EditorSelectionRange range = new EditorSelectionRange(m_editor);
                XmlNamespaceManager nsManager = new XmlNamespaceManager(m_editor.Document.NameTable);
                nsManager.AddNamespace("xhtml", m_editor.Document.DocumentElement.NamespaceURI);
                XmlNode body = m_editor.Document.SelectSingleNode("//xhtml:body", nsManager);
                range.SelectNode(body);
                range.ExpandToWord();
                range.Start.Move(MoveUnit.Character, m_startOffset);
                range.End.Move(MoveUnit.Character, -m_endOffset);
                range.Refresh();
            }

            public void Save()
            {
                m_saved.Clear();
                m_startOffset = 0;
                m_endOffset = 0;
                m_useOffsets = false;
                try
                {
                    C1TextRange range = m_editor.Selection;
                    m_saved.IsCollapsed = range != null && range.SegmentCount == 1 && range.Start == range.End && range.Start.Offset == 0;
                    if (m_saved.IsCollapsed)
                    {
                        this.SaveEmptyNode(range.Start.Node);
                    }
                    else
                    {
                        m_useOffsets = HasFieldsets;
                        if (m_useOffsets)
                        {
                            this.MeasureOffsets(range);
                        }
                    }
                }
                catch
                {
                    m_saved.Clear();
                    m_startOffset = -1;
                    m_endOffset = -1;
                }
            }

            public void Restore()
            {
                try
                {
                    if (m_saved.IsCollapsed)
                    {
                        this.RestoreEmptyNode();
                    }
                    else if (m_useOffsets)
                    {
                        this.RestoreOffsets();
                    }
                }
                catch
                {
                }
                finally
                {
                    m_saved.Clear();
                }
            }

            public bool HasFieldsets
            {
                get
                {
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(m_editor.Document.NameTable);
                    nsManager.AddNamespace("xhtml", m_editor.Document.DocumentElement.NamespaceURI);
                    return m_startOffset >= 0 && m_endOffset >= 0 && m_editor.Document.SelectNodes("//xhtml:fieldset", nsManager).Count > 0;
                }
            }

            private class SavedSelectionNodes
            {
                public XmlNode Node;
                public XmlNode Next;
                public XmlNode Previous;
                public bool IsCollapsed;

                public SavedSelectionNodes()
                {
                    this.Clear();
                }

                public void Clear()
                {
                    Node = null;
                    Next = null;
                    Previous = null;
                    IsCollapsed = false;
                }
            }
        }

        #endregion
    }
    #endregion
}
