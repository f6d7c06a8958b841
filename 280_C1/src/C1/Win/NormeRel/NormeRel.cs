/*
 * A Windows Forms HTML editor control built around three editing surfaces: an HtmlSourceEditor
 * created in code and docked into the first panel of a SplitContainer, plus the designBrowser and
 * previewBrowser designer fields. The constructor routes the change, selection, focus, drag,
 * clipboard and generic HTML events of all three into one shared set of handlers, so callers see a
 * single stream of notifications. It also builds the helper objects and one undo History per
 * surface, then fills a ConversionSettings object whose callbacks let the XhtmlProcessor ask the
 * editor for titles, paths and options. Public and internal events keep their subscribers in
 * private delegate fields through explicit add and remove accessors. Finally, the constructor
 * applies the initial mode and runs InitDocument. Several inherited layout properties are hidden
 * from the designer and either pass straight through, ignore assigned values or throw on set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using Presentation.Win.Xhtml;
using C1.Win.NormeRel.Internal;
using C1.Util.Licensing;
using C1.Win.NormeRel.Design;
using C1.Win.NormeRel.UICustomization;
using C1.Win.Localization;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Represents the component with powerful HTML editing abilities and extensive editing functionalities 
    /// like visual and source editing, find and replace text, HTML formatting, validation, inserting and editing
    /// HTML elements, clients images, bulleted and numbered lists and so on.
    /// </summary>
    [ToolboxBitmap(typeof(NormeRel), "NormeRel.png")]
    [ToolboxItem(true)]
    [Designer(typeof(NormeRelDesigner))]
    [LicenseProvider()]
    public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// Occurs when any change has happened in the document.
        /// </summary>
        [C1Category(typeof(Strings), "Action")]
        [C1Description(typeof(Strings), "NormeRel.DocumentChanged", "Occurs when any change has happened in the document.")]
        public event EventHandler DocumentChanged
        {
            // Explicit accessors keep subscribers in the private documentChanged field instead of
            // a compiler-generated backing field; += on a null delegate starts a new invocation
            // list, and -= with a handler that was never added leaves the list unchanged.
            add { documentChanged += value; }
            remove { documentChanged -= value; }
        }

        /// <summary>
        /// Occurs when the current selection is changed.
        /// </summary>
        [C1Category(typeof(Strings), "Action")]
        [C1Description(typeof(Strings), "NormeRel.SelectionChanged", "Occurs when the current selection is changed.")]
        public event EventHandler SelectionChanged
        {
            // Selection changes from the source editor and from both browsers are all routed to
            // OnHTMLSelectionChanged in the constructor, so this single event covers every editing
            // surface.
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }

        /// <summary>
        /// Occurs when the Mode of the Editor is changed.
        /// </summary>
        [C1Category(typeof(Strings), "Property Changed")]
        [C1Description(typeof(Strings), "NormeRel.ModeChanged", "Occurs when the Mode of the Editor is changed.")]
        public event EventHandler ModeChanged
        {
            // Subscribers are combined into the private modeChanged delegate, which stays null
            // until the first handler is added.
            add { modeChanged += value; }
            remove { modeChanged -= value; }
        }

        /// <summary>
        /// Occurs when the Mode of the Editor is about to change.
        /// </summary>
        [C1Category(typeof(Strings), "Property Changed")]
        [C1Description(typeof(Strings), "NormeRel.BeforeModeChange", "Occurs when the Mode of the Editor is about to change.")]
        public event BeforeModeChangeEventHandler BeforeModeChange
        {
            // The constructor registers OnBeforeEditorModeChange with the mode manager, so a
            // pending switch reported by modeSwitcher reaches the editor through that handler.
            add { beforeModeChange += value; }
            remove { beforeModeChange -= value; }
        }

        /// <summary>
        /// Occurs before the document is saved.
        /// </summary>
        [C1Category(typeof(Strings), "Action")]
        [C1Description(typeof(Strings), "NormeRel.BeforeSave", "Occurs before the document is saved.")]
        public event CancelEventHandler BeforeSave
        {
            // The mode manager's Saving notification is forwarded through OnBeforeSave with the
            // same CancelEventArgs object, so a subscriber that sets Cancel changes the args
            // instance the mode manager passed in.
            add { beforeSave += value; }
            remove { beforeSave -= value; }
        }

        /// <summary>
        /// Occurs after the document is saved.
        /// </summary>
        [C1Category(typeof(Strings), "Action")]
        [C1Description(typeof(Strings), "NormeRel.AfterSave", "Occurs after the document is saved.")]
        public event EventHandler AfterSave
        {
            // The mode manager's Saved notification is forwarded through OnAfterSave, discarding
            // the original sender and keeping only the event args.
            add { afterSave += value; }
            remove { afterSave -= value; }
        }

        /// <summary>
        /// Occurs when an HTML event occurs in the browser.
        /// </summary>
        [C1Category(typeof(Strings), "Action")]
        [C1Description(typeof(Strings), "NormeRel.HtmlEvent", "Occurs when an HTML event occurs in the browser.")]
        public event HtmlEventEventHandler HtmlEvent
        {
            // Generic HTML events from the source editor (HtmlEvent) and from both browsers
            // (OnGenericHTMLEvent) all go to OnBrowserHTMLEvent, so one subscription here sees
            // events from every surface.
            add { htmlEvent += value; }
            remove { htmlEvent -= value; }
        }

        /// <summary>
        /// Internal counterpart to DocumentChanged that uses ChangedEventHandler, the same delegate
        /// type the source editor, the design browser and editorCommands use for the change
        /// notifications wired to OnChanged.
        /// </summary>
        internal event ChangedEventHandler DocumentChangedInt
        {
            add { documentChangedInt += value; }
            remove { documentChangedInt -= value; }
        }

        /// <summary>
        /// Internal cancelable hook around showing the find dialog; since it is internal, only code
        /// in this assembly can subscribe and set Cancel.
        /// </summary>
        internal event System.ComponentModel.CancelEventHandler FindDialogShowing
        {
            add { findDialogShowing += value; }
            remove { findDialogShowing -= value; }
        }

        /// <summary>
        /// Internal cancelable hook around showing the replace dialog, stored in
        /// replaceDialogShowing.
        /// </summary>
        internal event System.ComponentModel.CancelEventHandler ReplaceDialogShowing
        {
            add { replaceDialogShowing += value; }
            remove { replaceDialogShowing -= value; }
        }

        /// <summary>
        /// Internal cancelable hook around executing a find-next step, stored in findNextExecuting.
        /// </summary>
        internal event System.ComponentModel.CancelEventHandler FindNextExecuting
        {
            add { findNextExecuting += value; }
            remove { findNextExecuting -= value; }
        }

        /// <summary>
        /// Internal notification stored in transactionCommitted; like the other internal events, it
        /// cannot be reached from outside the assembly.
        /// </summary>
        internal event EventHandler TransactionCommitted
        {
            add { transactionCommitted += value; }
            remove { transactionCommitted -= value; }
        }
        #endregion

        #region Fields

        #region Event handlers
            /// <summary>
            /// Backing delegates for the events declared above; each stays null until its first
            /// subscriber is added.
            /// </summary>
            private EventHandler documentChanged;
            private EventHandler selectionChanged;
            private EventHandler modeChanged;
            private BeforeModeChangeEventHandler beforeModeChange;
            private System.ComponentModel.CancelEventHandler beforeSave;
            private EventHandler afterSave;
            private HtmlEventEventHandler htmlEvent;
            private ChangedEventHandler documentChangedInt;
            private System.ComponentModel.CancelEventHandler findDialogShowing;
            private System.ComponentModel.CancelEventHandler replaceDialogShowing;
            private System.ComponentModel.CancelEventHandler findNextExecuting;
            private EventHandler transactionCommitted;
        #endregion

        #region Document defaults
            /// <summary>
            /// Format string with a {0} placeholder for the page title; its body holds a single
            /// paragraph containing &amp;nbsp; rather than being empty.
            /// </summary>
            private const string EmptyPageTemplate = "<html><head><title>{0}</title></head><body><p>&nbsp;</p></body></html>";
            private const char NullChar = '\0';
            /// <summary>
            /// U+00A0 is the character that the &amp;nbsp; entity in both templates stands for.
            /// </summary>
            private const string NonBreakingSpace = "\u00A0";
            /// <summary>
            /// XHTML 1.0 Transitional skeleton with a UTF-8 content-type meta tag and the same
            /// single &amp;nbsp; paragraph body; the first two line breaks are a lone \r, while the
            /// rest are \r\n.
            /// </summary>
            private const string DefaultDocumentTemplate = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n  <head>\r\n    <title>Document Title 1</title>\r\n    <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n  </head>\r\n  <body>\r\n    <p>&nbsp;</p>\r\n  </body>\r\n</html>";
            /// <summary>
            /// Starts at ReadMode.V1, the same value the constructor later assigns through the
            /// XhtmlType property.
            /// </summary>
            private ReadMode defaultXhtmlType = ReadMode.V1;
            private bool isLoaded;
            /// <summary>
            /// The three whitelists are assigned from PathResolver in the constructor before
            /// InitializeComponent runs; they are internal so other classes in the assembly can
            /// read them.
            /// </summary>
            internal List<String> elementWhitelist;
            internal List<String> attributeWhitelist;
            internal List<String> styleWhitelist;
            internal bool isRestoring;
        #endregion

        #region Helpers
            /// <summary>
            /// One DocumentManager instance is passed to both EditorCommands and EditorModeManager,
            /// so both work against the same shared object.
            /// </summary>
            private DocumentManager errorGrid;
            private EditorCommands editorCommands;
            private XhtmlProcessor xhtmlConverter;
            private WebBrowserHighlighter currentFormatter;
        #endregion

        #region field for History
            /// <summary>
            /// Separate undo histories: one bound to the design browser, one to the source editor's
            /// WebBrowser, and a fallback created with a null browser.
            /// </summary>
            private Internal.History designHistory;
            private Internal.History sourceHistory;
            private Internal.History fallbackHistory;
        #endregion

        #region Document state
            /// <summary>
            /// Starts as an empty string rather than null, so reads before the first assignment get
            /// "".
            /// </summary>
            private string pendingText = "";
            private string previousText;
            private bool wasModeSwitching;
            private bool focusEnabled;
            private string cachedPath;
            private string cachedProjectPath;
            private string cachedMediaPath;
            private string cachedFileName;
            private bool isReady;
            private string cachedTitle;
            private string cachedLocation;
            private System.Uri baseUri;
        #endregion

        #region Designers
            /// <summary>
            /// Designer helpers; modeSwitcher, commandRouter, toolbarHandler, shortcutHandler,
            /// formatCache and pageRenderer are created in the constructor, and each one except
            /// formatCache is given this editor.
            /// </summary>
            private EditorModeManager modeSwitcher;
            private HtmlTableEditDesigner commandRouter;
            private MediaResizeDesigner toolbarHandler;
            private ClipboardHtmlHandler shortcutHandler;
            private GlyphTagManager formatCache;
            private CommentDesigner pageRenderer;
            private bool isUpdatingSelection;
            private bool isDesignLoaded;
            private C1TextRange currentRange;
            private TextRangeStyler currentDialog;
            /// <summary>
            /// Created in the constructor as an EditorContextMenuStrip and attached to the source
            /// editor's ContextMenuStrip.
            /// </summary>
            private System.Windows.Forms.ContextMenuStrip editorContextMenu;
            private bool isSaving;
            private bool isRefreshEnabled;
            private bool isToolbarVisible;
        #endregion

        #region Dialogs
            /// <summary>
            /// Dialog and selection helpers; selectionState is created in the constructor, and
            /// InitDialogs is called afterwards.
            /// </summary>
            private FindReplaceSupport findReplace;
            private Selection selectionState;
            private System.Xml.XmlNode currentNode;
            private FormattingSupport formattingService;
            private CustomDialogs primaryDialogs;
            private CustomDialogs secondaryDialogs;
        #endregion

            /// <summary>
            /// Internal so that other classes in the assembly can read the browser reference.
            /// </summary>
            internal C1WebBrowserBase internalBrowser;
            private bool isBrowserReady;
            private string pendingHtml;
            private FieldsetSelection statusBarBuilder;
            private bool isInitialLoad;
            private bool isSourceView;
            /// <summary>
            /// Set to 1 in the constructor immediately before InitDocument runs.
            /// </summary>
            private int initPhase;
            private string defaultTitle = "Document Title";
            private List<string> customTags;
            private List<string> customAttributes;
            private bool isDirty;
            private bool isLoading;
            /// <summary>
            /// Starts at -1 rather than 0, a value that no zero-based index can take.
            /// </summary>
            private int lastErrorIndex = -1;
            private bool isModified;
            private string statusText = string.Empty;
            private string searchText;
            private bool isHtmlLoaded;
            /// <summary>
            /// The only selection flag here that starts as true.
            /// </summary>
            private bool isSelectionEnabled = true;

            /// <summary>
            /// The instance of the SourceEditor
            /// </summary>
            private SourceEditor browserSource;

            private Form parentForm;
            private DesignEventHandler scriptBridge;
            /// <summary>
            /// Created at field initialization, so it already exists when the constructor hands it
            /// to the converter as Options and then fills in its callbacks.
            /// </summary>
            private ConversionSettings xhtmlCallbacks = new ConversionSettings();
            private bool isDocumentOpen;
            private EventHandler onLoadHandler;
            private PropertyChangedEventHandler propertyChangedHandler;
            /// <summary>
            /// Dedicated lock object, created once per instance at field initialization.
            /// </summary>
            private object syncLock = new object();

        #region Designer fields
            private IContainer components;
            private SplitContainer splitContainer;
            /// <summary>
            /// Constructed at field initialization, before the constructor body runs, so the
            /// constructor can call ErrorActivated on it.
            /// </summary>
            private ErrorListView errorSink = new ErrorListView();
            private C1WebBrowserBase designBrowser;
            private C1WebBrowserBase previewBrowser;
        #endregion
        #endregion

        #region .ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="NormeRel"/> class.
        /// </summary>
        public NormeRel()
        {
            // Initial flags; isReady stays false until the finally block after InitDocument, so it
            // is false throughout construction.
            focusEnabled = true;
            wasModeSwitching = false;
            isReady = false;
            base.BorderStyle = BorderStyle.Fixed3D;

            // Whitelists are assigned first, before InitializeComponent and before any editing
            // surface exists.
            elementWhitelist = PathResolver.ElementWhitelist;
            attributeWhitelist = PathResolver.AttributeWhitelist;
            styleWhitelist = PathResolver.StyleWhitelist;

            // Runs before the code below that uses the designer fields splitContainer,
            // designBrowser and previewBrowser.
            InitializeComponent();
            // The source editor is built in code rather than by the designer: docked to fill, with
            // a 20×20 minimum size, file drops disabled, and Initialze called with this editor.
            this.browserSource = new HtmlSourceEditor();
            this.browserSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browserSource.Location = new System.Drawing.Point(0, 0);
            this.browserSource.MinimumSize = new System.Drawing.Size(20, 20);
            this.browserSource.Name = "_browserSource";
            this.browserSource.Size = new System.Drawing.Size(204, 185);
            this.browserSource.TabIndex = 0;
            this.browserSource.AllowDropFiles = false;
            this.browserSource.Initialze(this);
            // Source editor events go to the same handlers as the browser events, so selection,
            // change, focus, drop, clipboard and HTML events are handled identically for every
            // surface.
            this.browserSource.SelectionChanged += new HtmlEventEventHandler(OnHTMLSelectionChanged);
            this.browserSource.ShowContextMenu += new EventHandler(OnBrowserShowContextMenu);
            this.browserSource.DocumentChanged += new ChangedEventHandler(OnChanged);
            this.browserSource.FocusOut += new HtmlEventEventHandler(OnBrowserFocusOut);
            this.browserSource.FocusIn += new HtmlEventEventHandler(OnBrowserFocusIn);
            this.browserSource.DocumentLoaded += new EventHandler(OnSourceModeDocumentLoaded);
            this.browserSource.BeforeDrop += new BeforeDropHandler(OnBrowserBeforeDrop);
            this.browserSource.ClipboardChanged += new EventHandler(OnClipboardChanged);
            this.browserSource.HtmlEvent +=new HtmlEventEventHandler(OnBrowserHTMLEvent);
            // Click and mouse events from the source editor are forwarded to the _browserSource_*
            // handlers.
            this.browserSource.Click += new EventHandler(this._browserSource_Click);
            this.browserSource.DoubleClick += new EventHandler(this._browserSource_DoubleClick);
            this.browserSource.MouseClick += new System.Windows.Forms.MouseEventHandler(this._browserSource_MouseClick);
            this.browserSource.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._browserSource_MouseDoubleClick);
            this.browserSource.MouseDown += new System.Windows.Forms.MouseEventHandler(this._browserSource_MouseDown);
            this.browserSource.MouseUp += new System.Windows.Forms.MouseEventHandler(this._browserSource_MouseUp);
            this.browserSource.MouseMove += new System.Windows.Forms.MouseEventHandler(this._browserSource_MouseMove);
            this.browserSource.MouseEnter += new System.EventHandler(this._browserSource_MouseEnter);
            this.browserSource.MouseLeave += new System.EventHandler(this._browserSource_MouseLeave);
            this.browserSource.Drag +=new Internal.DragEventHandler(OnBrowserDragEvent);

            // The source editor lives in Panel1 of the split container and fills it because its
            // Dock is Fill.
            splitContainer.Panel1.Controls.Add(browserSource);

            // Gives each browser a back-reference to this editor.
            designBrowser.Editor = this;
            previewBrowser.Editor = this;

            designBrowser.OnSelectionChanged += new HtmlEventEventHandler(OnHTMLSelectionChanged);
            previewBrowser.OnSelectionChanged += new HtmlEventEventHandler(OnHTMLSelectionChanged);

            // errorGrid must be created first, because EditorCommands and EditorModeManager both
            // take it as an argument and would otherwise receive null.
            errorGrid = new DocumentManager(this);
            editorCommands = new EditorCommands(this, designBrowser, errorGrid);

            modeSwitcher = new EditorModeManager(this, errorGrid);
            // The anonymous delegates drop the mode manager's sender and pass only the event args
            // on to OnBeforeSave and OnAfterSave, so the editor's own raise methods decide the
            // sender.
            modeSwitcher.AddBeforeModeChange(new BeforeModeChangeEventHandler(OnBeforeEditorModeChange));
            modeSwitcher.AddSaving(new System.ComponentModel.CancelEventHandler( delegate(object sender, CancelEventArgs e){ OnBeforeSave(e); } ));
            modeSwitcher.AddSaved(new EventHandler( delegate(object sender, EventArgs e){ OnAfterSave(e); } ));

            // The converter takes xhtmlCallbacks as its Options; the callbacks on that object are
            // only assigned further down.
            xhtmlConverter = new XhtmlProcessor();
            xhtmlConverter.Options = xhtmlCallbacks;

            designBrowser.OnShowContextMenu += new EventHandler(OnBrowserShowContextMenu);
            previewBrowser.OnShowContextMenu += new EventHandler(OnBrowserShowContextMenu);
            
            // Change notifications from the design browser and from editorCommands both go to
            // OnChanged, joining those from the source editor.
            designBrowser.OnChanged += new ChangedEventHandler(OnChanged);

            designBrowser.OnFocusOut += new HtmlEventEventHandler(OnBrowserFocusOut);
            previewBrowser.OnFocusOut += new HtmlEventEventHandler(OnBrowserFocusOut);

            designBrowser.OnFocusIn += new HtmlEventEventHandler(OnBrowserFocusIn);
            previewBrowser.OnFocusIn += new HtmlEventEventHandler(OnBrowserFocusIn);

            editorCommands.AddDocumentChanged(new ChangedEventHandler(OnChanged));

            // Activating an entry in the error list calls _validateErrorGrid_OnGotoError.
            errorSink.ErrorActivated(new ErrorActivatedEventHandler(_validateErrorGrid_OnGotoError));

            scriptBridge = new DesignEventHandler(this);
            commandRouter = new HtmlTableEditDesigner(this);
            toolbarHandler = new MediaResizeDesigner(this);

            // Each History is tied to the browser whose edits it records, and fallbackHistory has
            // none.
            this.designHistory = new Internal.History(this.designBrowser);
            this.sourceHistory = new Internal.History(browserSource.WebBrowser);
            this.fallbackHistory = new Internal.History(null);

            this.shortcutHandler = new ClipboardHtmlHandler(this);

            // Hyperlink, table-cell border and iframe CSS come from EditorConstants and are set
            // only on the design browser; both browsers get an empty AppearanceCSS.
            designBrowser.CustomHyperlinkCSS = EditorConstants.EditorCssRules.HyperlinkStyle;
            designBrowser.TableBordersCSS = EditorConstants.EditorCssRules.TableCellBorderStyle;
            designBrowser.IframeBordersCSS = EditorConstants.EditorCssRules.IframeStyle;
            designBrowser.AppearanceCSS = string.Empty;
            previewBrowser.AppearanceCSS = string.Empty;

            // Each surface has its own document-loaded handler (design, preview, and source at the
            // top of the constructor) so that loading can be finished per mode.
            designBrowser.OnDocumentLoaded += new EventHandler(OnDesignModeDocumentLoaded);
            previewBrowser.OnDocumentLoaded += new EventHandler(OnPreviewModeDocumentLoaded);

            designBrowser.OnBeforeDrop += new BeforeDropHandler(OnBrowserBeforeDrop);

            // The design browser's clipboard change has two subscribers; for a normal multicast
            // delegate, OnDesignBrowserClipboardChanged runs before OnClipboardChanged because it
            // was added first.
            designBrowser.OnClipboardChanged += new EventHandler(OnDesignBrowserClipboardChanged);
            designBrowser.OnClipboardChanged += new EventHandler(OnClipboardChanged);
            previewBrowser.OnClipboardChanged += new EventHandler(OnClipboardChanged);

            designBrowser.OnGenericHTMLEvent += new HtmlEventEventHandler(OnBrowserHTMLEvent);
            previewBrowser.OnGenericHTMLEvent += new HtmlEventEventHandler(OnBrowserHTMLEvent);

            designBrowser.OnDragEvent += new Internal.DragEventHandler(OnBrowserDragEvent);
            previewBrowser.OnDragEvent += new Internal.DragEventHandler(OnBrowserDragEvent);

            // Only the design browser restores the cursor after undo or redo; the preview browser
            // does not.
            designBrowser.RestoreCursorAfterUndoRedo = true;
            previewBrowser.RestoreCursorAfterUndoRedo = false;

            isDesignLoaded = false;
            isRefreshEnabled = true;
            isToolbarVisible = true;

            currentRange = null;
            currentDialog = null;
            currentFormatter = null;

            // The same context menu instance is attached to the source editor, and
            // OnBrowserShowContextMenu handles the browsers' context-menu requests.
            editorContextMenu = new EditorContextMenuStrip(this);
            browserSource.ContextMenuStrip = editorContextMenu;

            isSaving = false;

            cachedPath = null;
            cachedProjectPath = null;
            cachedMediaPath = null;
            cachedFileName = null;

            // Validation runs after the surfaces and helpers are built and before the conversion
            // callbacks, the mode and the document are set up.
            LicenseValidator.Validate(typeof(NormeRel), this);

            // These callbacks let the converter ask the editor for the document title, the
            // project, media and file paths, the file name, UTF-8 conversion and paragraph
            // elements.
            xhtmlCallbacks.GetDocumentTitle = new ConversionSettings.GetStringCallback(GetDocumentTitie);
            xhtmlCallbacks.GetProjectPath = new ConversionSettings.GetStringCallback(GetProjectPath);
            xhtmlCallbacks.GetPath = new ConversionSettings.GetStringCallback(GetPath);
            xhtmlCallbacks.GetMediaPath = new ConversionSettings.GetStringCallback(GetMediaPath);
            xhtmlCallbacks.GetFileName = new ConversionSettings.GetStringCallback(GetFileName);
            xhtmlCallbacks.GetConvertToUTF8 = new ConversionSettings.GetBoolCallback(GetConvertToUTF8);
            xhtmlCallbacks.GetParagraphElements = new ConversionSettings.ParagraphElementsCallback(GetParagraphElements);

            // These cover the XHTML type, message boxes and marking the document dirty, so the
            // converter works through the editor instead of holding those values itself.
            xhtmlCallbacks.GetXhtmlType = new ConversionSettings.GetXhtmlTypeCallback(GetXhtmlType);
            xhtmlCallbacks.ShowMessageBox = new ConversionSettings.MessageBoxCallback(ShowMessageBox);
            xhtmlCallbacks.SetDirty = new ConversionSettings.SetDirtyCallback(SetDirty);

            // Initial mode, word wrap and XHTML settings are applied through the public properties
            // only after every helper and callback above exists.
            Mode = EditorMode.Design;
            WordWrap = true;
            XhtmlType = ReadMode.V1;
            AutoDetectXhtmlType = false;

            selectionState = new Selection(this);

            // formatCache needs no editor reference, while pageRenderer receives the design
            // browser and the converter created earlier.
            formatCache = new GlyphTagManager();
            pageRenderer = new CommentDesigner(this, designBrowser, xhtmlConverter);
            statusBarBuilder = new FieldsetSelection(this);

            // Marks that the first document load has not yet happened.
            isInitialLoad = true;

            InitDialogs();

            // Focus-after-loading is switched off while InitDocument runs and switched back on in
            // the finally block.
            SetFocusAfterLoading = false;

            initPhase = 1;

            // The finally block sets isReady and restores SetFocusAfterLoading even if
            // InitDocument throws; the exception still propagates out of the constructor.
            try
            {
                InitDocument();
            }
            finally
            {
                isReady = true;
                SetFocusAfterLoading = true;
            }
        }
        #endregion

#region Hidden properties
        /// <summary>
        /// Gets or sets a value indicating whether the NativeInterface should use 
        /// the auto scroll inside the Html code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool AutoScroll
        {
            // Hidden from the property grid and IntelliSense, but reads and writes still pass
            // straight through to the base class.
            get
            {
                return base.AutoScroll;
            }
            set
            {
                base.AutoScroll = value;
            }
        }

        /// <summary>
        /// Gets or sets size of the auto-scroll margin.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.Drawing.Size" />
        /// that represents the size, in pixels, of the auto-scroll margin.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size AutoScrollMargin
        {
            // Reads pass through, but any assignment throws NotSupportedException; Hidden
            // serialization keeps the designer from writing it into generated code.
            get { return base.AutoScrollMargin; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets or sets the size of the auto-scroll minimum.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="T:System.Drawing.Size" />
        /// that represents the minimum size, in pixels, of the auto-scroll.</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        //throws exception
        public new Size AutoScrollMinSize
        {
            // Same pattern as AutoScrollMargin: reading works, and every set throws
            // NotSupportedException.
            get { return base.AutoScrollMinSize; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the scroll offset >-coordinates.
        /// </summary>
        /// <returns>The scroll offset in <-coordinates.</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Point AutoScrollOffset
        {
            // Hidden from browsing but otherwise passes straight through to the base value.
            get { return base.AutoScrollOffset; }
            set { base.AutoScrollOffset = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Control should automatically resize to fit its contents.
        /// </summary>
        /// <value></value>
        /// <returns><see cref="T:System.Boolean"/>. not used.
        /// </returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool AutoSize
        {
            // The setter discards the value, so the getter keeps returning whatever the base class
            // already holds.
            set{}
            get { return base.AutoSize;}
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Control automatically resizes to fit its contents.
        /// </summary>
        /// <value></value>
        /// <returns>Not used.
        /// </returns>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new AutoSizeMode AutoSizeMode
        {
            // Reading returns the base value; every assignment throws NotSupportedException.
            set { throw new NotSupportedException(); }
            get { return base.AutoSizeMode; }
        }

        /// <summary>
        /// Gets or sets whether to flow from right to left for locales using right-to-left fonts.
        /// </summary>
        /// <value></value>
        /// <returns>Not used.
        /// </returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override RightToLeft RightToLeft
        {
            // The setter ignores assigned values, so the base RightToLeft value never changes
            // through this property.
            get { return base.RightToLeft; }
            set { }
        }

        /// <summary>
        /// Gets or sets the AutoValidate mode for the control. Not used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AutoValidate AutoValidate
        {
            // Hidden from the property grid, but still stored and read through the base class.
            get { return base.AutoValidate; }
            set { base.AutoValidate = value; }
        }

        /// <summary>
        /// Specifies the background image of the control. Not used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            // Reading returns the base image; any assignment throws NotSupportedException.
            get{ return base.BackgroundImage;}
            set { throw new NotSupportedException(); }
        }

    #endregion
    }
}
