using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.Xhtml;
using C1.Win.Localization;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.UICustomization;
using System.Runtime.InteropServices;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Permissions;
using Const = C1.Win.NormeRel.Internal.Const;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// A specialized editor control that allows users to easily write, format and edit XHTML content in the Design, Source or Preview modes.
	/// </summary>
	[ToolboxBitmap(typeof(NormeRel),"NormeRel.png")]
	[ToolboxItem(true),
	Designer("C1.Win.NormeRel.Design.NormeRelDesigner, C1.Win.NormeRel.4.Design"),
	LicenseProvider,
	C1Description(typeof(Strings), "NormeRel", "Provides XHTML content editor in both design and source code modes.")]
	public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
	{
		#region Constants

		/// <summary>
		/// Default XHTML template for the appearance of the new document created by editor.
		/// You can create a custom appearance using this HTML code as the standard for custom XHTML or HTML templates.
		/// </summary>
		const string NewDocumentHTML = "<html>" +
									   "<head>" +
									   "<title>{0}</title>" +
									   "</head>" +
									   "<body>" +
									   "<p>" +
									   "&nbsp;" +
									   "</p>" +
									   "</body>" +
									   "</html>";


		#endregion

        #region Event-related definitions

        /// <summary>
        /// Occurs when the document content has changed.
        /// </summary>
        /// <remarks>
        /// The <b>DocumentChanged</b> event occurs when any change is performed on the document, such as adding or
        /// deleting the elements, changing the attributes or text, etc.
        /// </remarks>
        [C1Category(typeof(Strings), "Action"),
		C1Description(typeof(Strings), "NormeRel.DocumentChanged", "Occurs when any change has happened in the document.")]
		public event EventHandler DocumentChanged;

		/// <summary>
		/// Occurs when the selected content in the editor changes.
		/// </summary>
		[C1Category(typeof(Strings), "Action"),
		C1Description(typeof(Strings), "NormeRel.SelectionChanged", "Occurs when the current selection is changed.")]
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Occurs when the Mode property of the editor has been changed.
		/// </summary>
		[C1Category(typeof(Strings), "Property Changed"),
		C1Description(typeof(Strings), "NormeRel.ModeChanged", "Occurs when the Mode of the Editor is changed.")]
		public event EventHandler ModeChanged;

        /// <summary>
        /// Occurs before  editor Mode (Design/Source/Preview) is changed.
        /// This event is raised before Mode value is changed.
        /// </summary>
        [C1Category(typeof(Strings), "Property Changed"),
        C1Description(typeof(Strings), "NormeRel.BeforeModeChange", "Occurs when the Mode of the Editor is about to change.")]
        public event BeforeModeChangeEventHandler BeforeModeChange;

		/// <summary>
		/// Occurs before editor's content is saved
		/// </summary>
		[C1Category(typeof(Strings), "Action"),
		C1Description(typeof(Strings), "NormeRel.BeforeSave", "Occurs before the document is saved.")]
		public event System.ComponentModel.CancelEventHandler BeforeSave;

		/// <summary>
		/// Occurs after editor's content is saved
		/// </summary>
		[C1Category(typeof(Strings), "Action"),
		C1Description(typeof(Strings), "NormeRel.AfterSave", "Occurs after the document is saved.")]
		public event EventHandler AfterSave;

        /// <summary>
        /// Occurs when an HTML event occurs in the browser.
        /// </summary>
        /// <remarks>
        /// Handle the <b>HTMLEvent</b> to handle the generic HTML event in the embedded web browser.
        /// The DOM event can be any that is valid for the body element of the document
        /// loaded in the browser.
        /// </remarks>
        [C1Category(typeof(Strings), "Action"),
        C1Description(typeof(Strings), "NormeRel.HtmlEvent", "Occurs when an HTML event occurs in the browser.")]
        public event HtmlEventEventHandler HtmlEvent;

		#region non public events

		internal event DocumentChangedEventHandler DocumentChangedInt;
		internal event System.ComponentModel.CancelEventHandler FindDialogShowing;
		internal event System.ComponentModel.CancelEventHandler ReplaceDialogShowing;
		internal event System.ComponentModel.CancelEventHandler FindNextExecuting;
		internal event EventHandler TransactionCommitted;

		#endregion
		#endregion

		#region Private methods

		/// <summary>
		/// Static constructor
		/// </summary>
		static NormeRel()
		{
			// Runs once per AppDomain. It wraps whatever provider is currently registered for
			// object, so descriptors for every type are routed through DynamizentaToerProvider,
			// not only this control's.
			TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
		}

		/// <summary>
		/// Matches the Transitional DOCTYPE in _defaultXml. The constructor sets XhtmlType to the
		/// same value again through the property.
		/// </summary>
		private C1.Win.Xhtml.XhtmlType _xhtmlType = XhtmlType.Transitional;
		string _customizationXMLString = "";
		bool _convertToUTF8;

		string _projectPath;
		string _mediaPath;
		Uri _baseUri = null;

		// If the field is set to -1, the length of the document can be any
		// otherwise, the length of the document cannot be greater than this value.
		private int _maxLength = -1;

		// This field specifies the default title used when a new document
		// is created (e.g. "New Document 1/2/3...")
		private string _defaultTitle = "Document Title";

		string _designerXml = string.Empty;
		bool _firstActivated = true;

		EditorSink _editorSink = new EditorSink();

		EditorModeSupport _modeSupport;

		// Used by all editor operations
		object _objectLock = new object();

		/// <summary>
		/// Its OnGotoError event is wired in the constructor.
		/// </summary>
		private ValidateErrorGrid _validateErrorGrid = new ValidateErrorGrid();

		#endregion

		#region Private data members

		private bool _autoDetectXhtmlType;

		internal System.Collections.Generic.List<string> BlockXHTMLElements;
		internal System.Collections.Generic.List<string> InlineXHTMLElements;
		internal System.Collections.Generic.List<string> EmptyXHTMLElements;

        /// <summary>
        /// This flag is currently used in databinding mode only (when the NormeRel is embedded into another editor, like TalleRen.Designer)
        /// The Visual Studio performs changing of several ControlDesginer settings just after initiaization, that may cause problems (e.g. focus issues).
        /// If this flag is set to true, the control will not perfom any potentially dangerous actions.
        /// In such case the application itself must ensure that the Control state is correct)
        /// </summary>
        internal bool InitializationByDesigner;



		// dictionary of non-empty HTML elements - make copies of tags here, because Load(Xml) 
		// method must not be affected with user tags changes in EmptyXhmlElements collections.
		private static readonly List<string> NonEmptyHtmlElements = new List<string>(new string[] { "code", "em", "strong", "table" });

		private EditorXmlDocument _editorXmlDocument;
		private Synchronizer _synchronizer;
		private XmlValidator _xmlValidator;
		private ValidateErrorMarkup _validateErrorMarkup;
		private History _historyDesign;
		private History _historySource;
		private History _historyEmpty;

		// this fields holds the name of openened file
		private string _fileName = null;
		// This field contains the info whether editor has already loaded specific XML
		private bool _loaded = false;

		// CSS file paths set by user of editor
		private string _designCSS;
		// this holds cached content of the _designCSS file
		string _designCSSValue = null;
		// CSS file paths set by user of editor
		private string _previewCSS;
		// this holds cached content of the _previewCSS file
		string _previewCSSValue = null;

		/// <summary>
		/// Initially the variable is set to False because we do not
		/// know which mode the document has been opened in. It will be set to
		/// a proper value after first activation.
		/// </summary>
		bool _initialized = false;

		// These classes handles various aspects of HTML content.
		// We're using HTML wrappers, which are auxiliary classes allow
		// to deal with particular HTML object in easy and standardized way
		private HTMLTableBehaviours _tableBehaviours;
		private HTMLMediaBehaviours _mediaBehaviours;
		private CustomClipboardProcessor _clipboardProcessor;
		private EditingGlyphSupport _editorGlyphSupport;
		private CommentSupport _commentSupport;

		/// <summary>
		/// This flag is used to avoid handling selection
		/// changed during initializing.
		/// </summary>
		bool _lockSelectionChanged = false;

		/// <summary>
		/// Indicates whether the document has been modified
		/// but not saved.
		/// </summary>
		bool _isDirty;

		// used for cache - to avoid a lot of tmp requests for a current selection range
		private C1TextRange _cachedSelectionRanges = null;
		/// <summary>
		/// Cleared together with _cachedSelectionRanges whenever Mode is set.
		/// </summary>
		private Range _cachedSelectionRange = null;

        // context menu for NormeRel
        private ContextMenuStrip _contextMenuStrip;
        /// <summary>
        /// Decides whether the ContextMenuStrip getter returns the base value or the built-in menu.
        /// </summary>
        private bool _isCustomContextMenuUsed;

        // Determines whether user can put tab in source editor
        private bool _acceptsTab;
        // Determines whether the control accepts a drop
        private bool _allowDrop;

		private FindReplaceSupport _findReplaceSupport;

		private Selection _selection;

		// current scope for XML parsing
		private XmlNode _currentScope = null;

		// A section for temporary objects.
		private FormattingSupport _formattingSupport; // this object contains some methods used by format dialogs

		private C1.Win.NormeRel.UICustomization.CustomDialogs _standardDialogs;
		private C1.Win.NormeRel.UICustomization.CustomDialogs _customDialogs;
		// browserPrint used to print selection 
		// - the WebBrowser.ExecWB(OLECMDID_PRINT) method is not available if editing in progress
		private C1WebBrowserBase _browserPrint;

        // flag used to prevent text range collapsing in design mode due to setting focus programmatically (e.g. in FirstActivation).
        private bool _setFocusAfterLoading = false;

		private string _applicationName;

		private XmlSelectionKeeper _selectionKeeper;

		// This flag specifies whether all keyboard shortcuts are enabled
		private bool _keyboardShortcutsEnabled;

		// focused flag value before commit transaction
		private bool _focusedBeforeTransaction;

		int _documentCounter;

		private List<string> _paragraphElements;

		private List<string> _elementsWithMixedContent;

		private bool _focusOutHandlerLocked;
		private bool _readOnly;
		private bool _lockMaxLengthRestriction;
		private string _oldXml;
		private bool _saveWithoutBOM;
		private SourceEditor _browserSource;
		private Form _form;
		private DesignModeHotKeyInterceptor _designModeHotKeyInterceptor;
		private bool _disposing;
		private bool _settingFocus;
		private System.ComponentModel.IContainer components;
		private SplitContainer _sourceContainer;
		private C1WebBrowserBase _browser;
		private C1WebBrowserBase _browserPreview;

		// String Constants

		/// <summary>
		/// Specifies an empty string of default NormeRel document. 
		/// Used instead of the query for the new line creation.
		/// </summary>
		private const char _tempNewLine = '\0';

		/// <summary>
		/// A non-breaking space, the same character that &amp;nbsp; produces in the templates.
		/// </summary>
		private const string _defaultText = "\u00A0";

		/// <summary>
		/// Its title "Document Title 1" is the default title followed by counter value 1.
		/// </summary>
		private const string _defaultXml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r" +
			"<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r" +
			"<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n" +
			"  <head>\r\n" +
			"    <title>Document Title 1</title>\r\n" +
			"    <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />\r\n" +
			"  </head>\r\n" +
			"  <body>\r\n" +
			"    <p>&nbsp;</p>\r\n" +
			"  </body>\r\n" +
			"</html>";
        #endregion

		#region Initialize

		/// <summary>
		/// Creates a new instance of <see cref="NormeRel"/>.
		/// </summary>
		public NormeRel() 
		{
			// UTF-8 conversion is on by default. The sink reports it through GetConvertToUTF8.
			_convertToUTF8 = true;
			_loaded = false;

			_initialized = false;

			this.BorderStyle = BorderStyle.Fixed3D;
			// These three lists start out as the standard XHTML element sets from Common.
			BlockXHTMLElements = C1.Win.Xhtml.Common.StandardBlockXHTMLElements;
			InlineXHTMLElements = C1.Win.Xhtml.Common.StandardInlineXHTMLElements;
			EmptyXHTMLElements = C1.Win.Xhtml.Common.StandardEmptyXHTMLElements;

			// This call initializes _browser and _browserPreview browsers.
			InitializeComponent();

			// Initailize _browserSourse
			_browserSource = new SourceEditorBrowser();

			// Dock is Fill, so the location and size set here are replaced once the editor is
			// added to the panel.
			this._browserSource.Dock = DockStyle.Fill;
			this._browserSource.Location = new System.Drawing.Point(0, 0);
			this._browserSource.MinimumSize = new System.Drawing.Size(20, 20);
			this._browserSource.Name = "_browserSource";
			this._browserSource.Size = new System.Drawing.Size(204, 185);
			this._browserSource.TabIndex = 0;

			// File drops are disabled on the source editor, independently of AllowDrop.
			_browserSource.AllowDropFiles = false;

			// Initialised before any handler is attached, so events raised during initialisation
			// reach no handler here.
			_browserSource.Initialze(this);

			// Attach handlers of the source editor events
			_browserSource.SelectionChanged += OnHTMLSelectionChanged;
			_browserSource.ShowContextMenu += OnBrowserShowContextMenu;
			_browserSource.DocumentChanged += OnChanged;
			_browserSource.FocusOut += OnBrowserFocusOut;
			_browserSource.FocusIn += OnBrowserFocusIn;
			_browserSource.DocumentLoaded += OnSourceModeDocumentLoaded;
			_browserSource.BeforeDrop += OnBrowserBeforeDrop;
			_browserSource.ClipboardChanged += OnClipboardChanged;
			_browserSource.HtmlEvent += OnBrowserHTMLEvent;
			// mouse events
			_browserSource.Click += _browserSource_Click;
			_browserSource.DoubleClick += _browserSource_DoubleClick;
			_browserSource.MouseClick += _browserSource_MouseClick;
			_browserSource.MouseDoubleClick += _browserSource_MouseDoubleClick;
			_browserSource.MouseDown += _browserSource_MouseDown;
			_browserSource.MouseUp += _browserSource_MouseUp;
			_browserSource.MouseMove += _browserSource_MouseMove;
			_browserSource.MouseEnter += _browserSource_MouseEnter;
			_browserSource.MouseLeave += _browserSource_MouseLeave;
			_browserSource.Drag += OnBrowserDragEvent;

			// dynamically add the NEW/INITIALIZED browser into splitter panel
			_sourceContainer.Panel1.Controls.Add(_browserSource);

			// define handlers for events in de browsers
			_browser.Editor = this;
			// Both browsers need the owning editor before any of their events are handled.
			_browserPreview.Editor = this;

			_browser.OnSelectionChanged += OnHTMLSelectionChanged;
			_browserPreview.OnSelectionChanged += OnHTMLSelectionChanged;

			// Must exist before the synchronizer and mode support below, which both take it.
			this._editorXmlDocument = new EditorXmlDocument(this);

			// initialize the appropriate synchronizer
			_synchronizer = new Synchronizer(this, _browser, _editorXmlDocument);

			// Created before any Mode or WordWrap access, because both properties delegate to
			// _modeSupport.
			_modeSupport = new EditorModeSupport(this, _editorXmlDocument);

            _modeSupport.OnBeforeModeChanged += OnBeforeEditorModeChange;
			// These delegates are not stored, so they cannot be unsubscribed from _modeSupport
			// later.
			_modeSupport.OnBeforeSave += delegate(object sender, CancelEventArgs e)
			{
				OnBeforeSave(e);
			};

			_modeSupport.OnSave += delegate(object sender, EventArgs e)
				{
					OnAfterSave(e);
				};

			//
			// Prepare wrappers and dependent objects
			//

			_xmlValidator = new XmlValidator("");

			// The sink is attached before CommentSupport receives this validator.
			_xmlValidator.EditorSink = _editorSink;

            //
            // Attach context menu to the browser
            //

            _browser.OnShowContextMenu += OnBrowserShowContextMenu;
            _browserPreview.OnShowContextMenu += OnBrowserShowContextMenu;
            // Attach events
			_browser.OnChanged += OnChanged;
			_browser.OnFocusOut += OnBrowserFocusOut;
			_browserPreview.OnFocusOut += OnBrowserFocusOut;
			_browser.OnFocusIn += OnBrowserFocusIn;
			// browserPreview receives some actions even when it is not visible. 
			_browserPreview.OnFocusIn += OnBrowserFocusIn;

			// Changes reported by the synchronizer go through the same OnChanged handler as edits
			// in the browsers.
			_synchronizer.OnXmlDocumentChanged += OnChanged;

			_validateErrorGrid.OnGotoError += _validateErrorGrid_OnGotoError;

			this._designModeHotKeyInterceptor = new DesignModeHotKeyInterceptor(this);

			this._tableBehaviours = new HTMLTableBehaviours(this);
			this._mediaBehaviours = new HTMLMediaBehaviours(this);

			// History requires WebBrowser member
			// that is created on InitializeComponent method call.

			// We cannot call it earlier because
			// members are not yet initialized and we need them to initialize the History member
			// that uses WebBrowser object for undo/redo actions.

			// Notice that History member has to be initialized after InitializeComponent method call.

			_historyDesign = new History(_browser);
			// The source history works on the source editor's own WebBrowser, not on _browser.
			// _historyEmpty has no browser at all.
			_historySource = new History(_browserSource.WebBrowser);
			_historyEmpty = new History(null);

			this._clipboardProcessor = new CustomClipboardProcessor(this);

			// Initialize document body attributes
			_browser.CustomHyperlinkCSS = Const.Styles.CustomHyperlinkStyle;

			_browser.TableBordersCSS = Const.Styles.TableBordersStyle;
			_browser.IframeBordersCSS = Const.Styles.IframeBordersStyle;
			// Both browsers start with no appearance CSS of their own.
			_browser.AppearanceCSS = string.Empty;
			_browserPreview.AppearanceCSS = string.Empty;

			//
			// Events fired after page fully loaded.
			//
			_browser.OnDocumentLoaded += OnDesignModeDocumentLoaded;
			_browserPreview.OnDocumentLoaded += OnPreviewModeDocumentLoaded;


			_browser.OnBeforeDrop += OnBrowserBeforeDrop;

			// The design browser has two clipboard handlers. OnDesignBrowserClipboardChanged runs
			// first because delegates are invoked in subscription order; OnClipboardChanged runs
			// second.
			_browser.OnClipboardChanged += OnDesignBrowserClipboardChanged;

			_browser.OnClipboardChanged += OnClipboardChanged;
			_browserPreview.OnClipboardChanged += OnClipboardChanged;

			_browser.OnGenericHTMLEvent += OnBrowserHTMLEvent;
			_browserPreview.OnGenericHTMLEvent += OnBrowserHTMLEvent;

			_browser.OnDragEvent += OnBrowserDragEvent;
			_browserPreview.OnDragEvent += OnBrowserDragEvent;

			// Cursor restoring after undo/redo is enabled only for the design browser.
			_browser.RestoreCursorAfterUndoRedo = true;
			_browserPreview.RestoreCursorAfterUndoRedo = false;

			_isDirty = false;

			_acceptsTab = true;

			_allowDrop = true;

			_cachedSelectionRanges = null;

			_cachedSelectionRange = null;

			_validateErrorMarkup = null;

			_contextMenuStrip = new EditorContextMenuStrip(this);
			// The built-in menu is assigned directly to the source editor. The design and preview
			// browsers reach it through OnShowContextMenu.
			_browserSource.ContextMenuStrip = _contextMenuStrip;
			_isCustomContextMenuUsed = false;

			_designCSS = null;
			_designCSSValue = null;
			_previewCSS = null;
			_previewCSSValue = null;

			// Runs before the sink callbacks and the initial Mode are set. An exception here
			// aborts construction.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(NormeRel), this);

			// Sink Get* and Set* methods.

			_editorSink.GetDocumentTitleCB = new EditorSink.GetStringDelegate(GetDocumentTitie);
			_editorSink.GetProjectPathCB = new EditorSink.GetStringDelegate(GetProjectPath);
			_editorSink.GetDocPathCB = new EditorSink.GetStringDelegate(GetPath);
			_editorSink.GetMediaPathCB = new EditorSink.GetStringDelegate(GetMediaPath);
			_editorSink.GetFileNameCB = new EditorSink.GetStringDelegate(GetFileName);
			_editorSink.GetConvertToUTF8CB = new EditorSink.GetBoolDelegate(GetConvertToUTF8);
			_editorSink.GetParagraphElementsCB = new EditorSink.GetStringListDelegate(GetParagraphElements);
			_editorSink.GetXhtmlTypeCB = new EditorSink.XhtmlTypeDelegate(GetXhtmlType);
			_editorSink.ShowMessageBoxCB = new EditorSink.ShowMessageBoxDelegate(ShowMessageBox);
			_editorSink.SetDirtyCB = new EditorSink.SetDirtyDelegate(SetDirty);

			// Goes through the Mode setter, so the selection caches are cleared too. This happens
			// before _selection is created below.
			Mode = EditorMode.Design;
			WordWrap = true;
			XhtmlType = Xhtml.XhtmlType.Transitional;
			// Off by default, so the type set just above is used as given.
			AutoDetectXhtmlType = false;

			_selection = new Selection(this);
			_editorGlyphSupport = new EditingGlyphSupport();
			_commentSupport = new CommentSupport(this, _browser, this._xmlValidator);

			_selectionKeeper = new XmlSelectionKeeper(this);

			// default value for this property is "True"
			this._keyboardShortcutsEnabled = true;
			// init dialogs objects
			InitDialogs();

			// Kept false while InitDocument loads, so the first load does not move focus. The
			// finally block turns it on even if loading throws.
			SetFocusAfterLoading = false;
			
			// Starts at 1 before InitDocument, which matches "Document Title 1" in _defaultXml.
			this._documentCounter = 1;

			try
			{
				// If this throws, the exception still propagates after the finally block runs, so
				// construction fails with _initialized already set.
				InitDocument();
			}
			finally
			{
				// _initialized flag has to be set to true
				// even in case of problems, otherwise
				// we could not use Editor while local files
				// were missing.

				_initialized = true;
				// Set even when loading failed, so later loads may take focus.
				SetFocusAfterLoading = true;
			}
        }
        #endregion

        #region Properties

        #region Unsupported

        /// <exclude />

        /// <summary>
		/// Indicates whether scroll bars appear in the control.
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}

		/// <exclude />

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Point AutoScrollOffset
		{
			get
			{
				return base.AutoScrollOffset;
			}
			set
			{
				base.AutoScrollOffset = value;
			}
		}

		/// <exclude />

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Size AutoScrollMargin
		{
			get
			{
				return base.AutoScrollMargin;
			}
			// The getter still returns the base value; only assignment is rejected.
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <exclude />

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Size AutoScrollMinSize
		{
			get
			{
				return base.AutoScrollMinSize;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <exclude/>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			// Assignment is silently ignored rather than rejected, unlike the setters that throw.
			set
			{
			}
		}

		/// <exclude/>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AutoSizeMode AutoSizeMode
		{
			get
			{
				return base.AutoSizeMode;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <exclude />

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override AutoValidate AutoValidate
		{
			get
			{
				return base.AutoValidate;
			}
			set
			{
				base.AutoValidate = value;
			}
		}

		/// <exclude />
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			// Assignment is silently ignored; the getter keeps returning the base value.
			set
			{
			}
		}


		/// <exclude />

		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <exclude />

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <exclude />

		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <exclude />

		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool UseWaitCursor
		{
			get
			{
				return base.UseWaitCursor;
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		/// <exclude />

		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public new event EventHandler BackgroundImageChanged
		{
			// Handlers are discarded, so subscribers to this event are never called.
			add { }
			remove { }
		}
		/// <exclude />

		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public new event EventHandler BackgroundImageLayoutChanged
		{
			add { }
			remove { }
		}
		/// <exclude />

		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public new event EventHandler MouseHover
		{
			add { }
			remove { }
		}
		/// <exclude />

		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public new event EventHandler MouseCaptureChanged
		{
			add { }
			remove { }
		}
		#endregion

		#region  Visual appearance

		/// <summary>
		/// Indicates whether the editor should have a border.
		/// </summary>
		[DefaultValue(BorderStyle.Fixed3D),
		C1Category(typeof(Strings), "Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		C1Description(typeof(Strings), "NormeRel.BorderStyle", "Indicates whether the editor should have a border.")]
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				base.BorderStyle = value;
			}
		}
		#endregion

		#region  Editor behaviour

		/// <summary>
		/// Defines current editor view and behavior.
		/// </summary>
		/// <value>Enum that defines behabior of _the NormeRel.</value>
		/// 
		/// <remarks>
		/// The mode defines the view of NormeRel (Design/Source) and different visual
		/// stuff around it.
		/// </remarks>
		[Browsable(false),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.Mode", "Defines current editor view and behavior."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(EditorMode.Design)]

		public EditorMode Mode
		{
			get	
			{
				return _modeSupport.Mode;
			}
            set
            {
                // The new mode is read back from _modeSupport rather than compared with value. If
                // _modeSupport does not apply the change, ModeChanged is not raised.
                var oldMode = _modeSupport.Mode;

                _modeSupport.Mode = value;
                if (_modeSupport.Mode != oldMode) 
                {
                    OnModeChanged(EventArgs.Empty);
                }

                // cached selection range must be cleared in case, when user wants to insert an element in one mode 
                // (where the cache will be set) and to select this element in another mode
                _cachedSelectionRanges = null;
                // Both caches are cleared on every set, even when the mode did not change.
                _cachedSelectionRange = null;
            }
		}

		/// <summary>
		/// Indicates whether the editor automatically wraps words to the beginning of
        /// the next line when necessary in the Source mode.
		/// </summary>
		[Browsable(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.WordWrap", "Indicates whether the editor automatically wraps words to the beginning of the next line when necessary in the Source mode."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(true)]
		public bool WordWrap
		{
			get
			{
				// Stored inverted: WordWrap true means NoWrap false.
				return !_modeSupport.NoWrap;
			}
			set
			{
				_modeSupport.NoWrap = !value;
			}
		}

		/// <exclude />
		/// <summary>
		/// Gets a value indicating whether the editor control has input focus.
		/// </summary>
		/// <returns>true if the control has focus; otherwise, false.
		///</returns>
		public override bool Focused
		{
			get
			{
				// While _disposing is set, the mode browsers are not queried and the plain control
				// focus is reported.
				if (this._disposing)
					return base.Focused;

				switch (Mode)
				{
					case EditorMode.Design:
						return Design.Focused;

					case EditorMode.Source:
						return Source.Focused;

					case EditorMode.Preview:
						return Preview.Focused;

					default:
						// Any mode outside the three known ones reports no focus.
						return false;
				}
			}
		}



		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether pressing the TAB key in a
		/// control types a TAB character in the editor instead of moving the focus to
		/// the next control in the tab order. 
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.AcceptsTab", "Gets or sets a value indicating whether pressing the TAB key in a control types a TAB character in the editor instead of moving the focus to the next control in the tab order.")]
		public bool AcceptsTab
		{
			get
			{
				return _acceptsTab;
			}
			set
			{
				_acceptsTab = value;
			}

		}

		/// <summary>
		/// Gets or sets a value indicating whether the editor can accept 
		/// data that the user drags onto it. 
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(true),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.AllowDrop", "Gets or sets a value indicating whether the editor can accept data that the user drags onto it.")]
		public override bool AllowDrop
		{
			get
			{
				return _allowDrop;
			}
			set
			{
				_allowDrop = value;
                // Either browser may still be null when this runs. The constructor sets _allowDrop
                // directly without pushing it to the browsers, so they keep their own setting
                // until this setter is called.
                if (_browser != null)
                {
                    _browser.AllowDrop = _allowDrop;
                }
                if (_browserSource != null)
                {
                    _browserSource.AllowDrop = _allowDrop;
                }
				
			}
		}

		/// <summary>
		/// Gets or sets context menu strip which is currently used for the editor.
		/// If null, the the context menu concrete implementation provided by this editor is used.
		/// </summary>
		public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip
		{
			// getter
			get
			{
				// At design time only the base value is returned, so the built-in
				// _contextMenuStrip is never exposed there.
				if (base.DesignMode)
				{
					return base.ContextMenuStrip;
				}
				return (_isCustomContextMenuUsed) ? base.ContextMenuStrip : _contextMenuStrip;
			}
			// setter
			set
			{
				// Any value other than the built-in menu, including null, is stored on the base
				// and then returned by the getter. Assigning the built-in menu back only clears
				// the flag and leaves base.ContextMenuStrip as it was.
				_isCustomContextMenuUsed = value != _contextMenuStrip;
				if (_isCustomContextMenuUsed)
				{
					base.ContextMenuStrip = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string (followed by a number) used for the 'title' 
		/// attribute of the loaded document if that attribute is not specified.
		/// </summary>
		/// <remarks>
		/// If the loaded document has not defined a tile attribute, the title contained
		/// in this property will be used instead, ending with a number, which is the order of the
		/// loaded document (e.g. "Title 2" will be applied to the second
		/// document loaded whose title attribute is not specified).
		/// The number is unique within the editor application.
		/// By default, the title is "Document Title".
		/// </remarks>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue("Document Title"),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.DefaultTitle", "Gets or sets a string (followed by a number) used for the 'title' attribute of the loaded document if that attribute is not specified.")]
		public string DefaultTitle
		{
			get
			{
				return _defaultTitle;
			}
			set
			{
				// The counter restarts only when the title actually changes. For example, with
				// "Doc" already used up to "Doc 3", setting "Report" makes the next untitled
				// document "Report 1". Assigning "Doc" again while it is current keeps the count.
				if (_defaultTitle != value)
				{
					_defaultTitle = value;
					// The next untitled document is numbered from 1 again under the new title.
					_documentCounter = 1;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether content in the editor is read-only.
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(false),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.ReadOnly", "Gets or sets a value indicating whether content in the editor is read-only.")]
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				// Only the design and source browsers receive the flag; _browserPreview is left
				// unchanged.
				if (_readOnly != value)
				{
					_readOnly = value;
					// The browsers already hold the new value once _readOnly is updated, so both
					// stay in step.
					_browser.ReadOnly = _readOnly;
					_browserSource.ReadOnly = _readOnly;
				}
			}
		}

		internal bool ConvertToUTF8
		{
			get
			{
				return _convertToUTF8;
			}
			set
			{
				_convertToUTF8 = value;
			}
		}

		/// <summary>
		/// Gets or sets the XML document bound to the NormeRel.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.Document", "Gets or sets the XML document bound to the NormeRel.")]
		public System.Xml.XmlDocument Document
		{
			get
			{
				return _editorXmlDocument.Document;
			}
			set
			{
				// Assigning null is ignored, and the current document stays loaded.
				if (value != null)
				{
					SetDocument(value);
				}
			}
		}
		#endregion
	}
}
