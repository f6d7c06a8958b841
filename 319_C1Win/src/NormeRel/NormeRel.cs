/*
 * Builds a WYSIWYG XHTML editor control that hosts three browser surfaces: a design browser, a
 * preview browser, and a source editor docked into the first panel of a split container. The
 * constructor creates the shared EditorXmlDocument and passes it to the Synchronizer and the mode
 * support. It routes the events of all three surfaces into one set of handlers on this control. It
 * gives each editing surface its own undo History, and it fills an EditorSink with delegates so
 * the validator can ask the control for titles, paths and settings on demand. It then loads the
 * initial document through InitDocument and marks the instance initialized even if that load
 * throws. The designer-facing overrides at the end keep auto-scroll and auto-size members out of
 * the property grid and IntelliSense, and some of them reject or ignore assignments.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;

using System.Resources;

using C1.Util.Licensing;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.UICustomization;
using C1.Win.Xhtml;
using C1.Win.Localization;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Represents the method that handles an HTML event.
	/// </summary>
	public delegate void HtmlEventEventHandler(object sender, HtmlEventEventArgs e);

	/// <summary>
	/// Represents the method that handles the <see cref="NormeRel.BeforeModeChange"/> event.
	/// </summary>
	public delegate void BeforeModeChangeEventHandler(object sender, BeforeModeChangeEventArgs e);


	/// <summary>
	///
	///		<para>The <b>NormeRel</b> control provides WYSIWYG functionality and allows the user to create well-formed complex XHMTL documents.</para>
	///
	///		<para> The control consists of WYSIWYG editing mode, preview mode and Source mode.</para>
	///
	///		<para> The NormeRel control works on the basis of Microsoft Web Browser control.</para>
	///
	///	</summary>
	[System.ComponentModel.LicenseProvider]
	[System.ComponentModel.ToolboxItem(true)]
	[Designer(typeof(C1.Win.NormeRel.Design.NormeRelDesigner))]
	[ToolboxBitmap(typeof(NormeRel),"NormeRel.png")]
	[C1Description(typeof(Strings), "NormeRel", "Provides XHTML content editor in both design and source code modes.")]
	public partial class NormeRel : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize, INotifyPropertyChanged
	{
		/// <summary>
		/// Starts as Transitional, matching the value the constructor assigns again through the
		/// XhtmlType property.
		/// </summary>
		private XhtmlType _XhtmlType = XhtmlType.Transitional;
		private bool _focusEnabled = true;
		private List<string> _paragraphElements;
		private List<string> _blockElements;
		/// <summary>
		/// Format string whose single placeholder {0} receives the page title, so
		/// string.Format(PAGE_TEMPLATE, "A") yields a page titled A whose body has one paragraph
		/// holding an entity-encoded non-breaking space.
		/// </summary>
		private const string PAGE_TEMPLATE = "<html><head><title>{0}</title></head><body><p>&nbsp;</p></body></html>";
		private string _sourceText = "";
		/// <summary>
		/// Both constants denote U+00A0, the non-breaking space; the char suits per-character
		/// comparisons and the string suits Replace or concatenation.
		/// </summary>
		private const char NBSP = '\u00A0';
		private const string NBSP_STRING = "\x00A0";
		/// <summary>
		/// These three lists are taken from the shared Common.Standard* lists in the constructor,
		/// so they start with the standard XHTML block, inline and empty element names.
		/// </summary>
		internal List<string> BlockXHTMLElements;
		internal List<string> InlineXHTMLElements;
		internal List<string> EmptyXHTMLElements;
		private bool _isInitializing;
		internal bool InitializationByDesigner;
		/// <summary>
		/// Skeleton for a new document: XML declaration, XHTML 1.0 Transitional doctype, an html
		/// root in the XHTML namespace, a head with title and UTF-8 content-type meta, and a body
		/// with one paragraph holding a non-breaking space so the body is never empty.
		/// </summary>
		private const string DEFAULT_NEW_DOC_XHTML =
			"<?xml version=\"1.0\" encoding=\"utf-8\"?>\r" +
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
		/// <summary>
		/// The single document model for the control; the constructor passes this same instance to
		/// the Synchronizer and to EditorModeSupport, so both see the same content.
		/// </summary>
		private EditorXmlDocument _xmlDocument;
		private Synchronizer _synchronizer;
		/// <summary>
		/// Occurs when any change has happened in the document.
		/// </summary>
		[C1Category(typeof(Strings), "Action")]
		[C1Description(typeof(Strings), "NormeRel.DocumentChanged", "Occurs when any change has happened in the document.")]
		public event EventHandler DocumentChanged;

		private XmlValidator _validator;
		private ValidateErrorMarkup _validateErrorMarkup;
		/// <summary>
		/// One undo History per editing surface: design is bound to _wbDesign and source to the
		/// source editor's WebBrowser, while _emptyHistory is built with a null browser.
		/// </summary>
		private History _designHistory;
		private History _sourceHistory;
		private History _emptyHistory;

		/// <summary>
		/// Occurs when the current selection is changed.
		/// </summary>
		[C1Category(typeof(Strings), "Action")]
		[C1Description(typeof(Strings), "NormeRel.SelectionChanged", "Occurs when the current selection is changed.")]
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Occurs when the Mode of the Editor is changed.
		/// </summary>
		[C1Category(typeof(Strings), "Property Changed")]
		[C1Description(typeof(Strings), "NormeRel.ModeChanged", "Occurs when the Mode of the Editor is changed.")]
		public event EventHandler ModeChanged;

		/// <summary>
		/// Occurs when the Mode of the Editor is about to change.
		/// </summary>
		[C1Category(typeof(Strings), "Property Changed")]
		[C1Description(typeof(Strings), "NormeRel.BeforeModeChange", "Occurs when the Mode of the Editor is about to change.")]
		public event BeforeModeChangeEventHandler BeforeModeChange;

		/// <summary>
		/// Occurs before the document is saved.
		/// </summary>
		[C1Category(typeof(Strings), "Action")]
		[C1Description(typeof(Strings), "NormeRel.BeforeSave", "Occurs before the document is saved.")]
		public event System.ComponentModel.CancelEventHandler BeforeSave;

		/// <summary>
		/// Occurs after the document is saved.
		/// </summary>
		[C1Category(typeof(Strings), "Action")]
		[C1Description(typeof(Strings), "NormeRel.AfterSave", "Occurs after the document is saved.")]
		public event EventHandler AfterSave;

		/// <summary>
		/// Occurs when an HTML event occurs in the browser.
		/// </summary>
		[C1Category(typeof(Strings), "Action")]
		[C1Description(typeof(Strings), "NormeRel.HtmlEvent", "Occurs when an HTML event occurs in the browser.")]
		public event HtmlEventEventHandler HtmlEvent;

		internal event DocumentChangedEventHandler DocumentChangedInt;

		private string _documentXhtml;
		private bool _isLoaded;
		private bool _validationEnabled;
		private string _basePath;
		private string _documentPath;
		private string _designPath;
		private string _filePath;
		private bool _initialized;
		private string _uiMediaPath;
		private string _docMediaPath;
		private Uri _baseUri;

		/// <summary>
		/// Created at field initialization so the constructor can subscribe to its OnGotoError
		/// before any document is loaded.
		/// </summary>
		private ValidateErrorGrid _validateErrorGrid = new ValidateErrorGrid();
		private string _documentTitle = "Document Title";

		private int _errorIndex = -1;
		private string _fileName = string.Empty;

		private EditorModeSupport _modeSupport;

		/// <summary>See <see cref="DesignModeHotKeyInterceptor"/></summary>
		private DesignModeHotKeyInterceptor _hotKeyInterceptor;

		internal event System.ComponentModel.CancelEventHandler FindDialogShowing;

		internal event System.ComponentModel.CancelEventHandler ReplaceDialogShowing;

		internal event System.ComponentModel.CancelEventHandler FindNextExecuting;

		private HTMLTableBehaviours _tableBehaviours;

		private HTMLMediaBehaviours _mediaBehaviours;

		internal event System.EventHandler TransactionCommitted;

		private CustomClipboardProcessor _clipboardProcessor;

		private EditingGlyphSupport _glyphSupport;

		private CommentSupport _commentSupport;

		private bool _isSwitchingMode = false;
		private bool _isModified = false;

		private C1TextRange _textRange = null;

		private Range _range = null;

		private System.Windows.Forms.ContextMenuStrip _contextMenu = null;


		private bool _showLogicalErrors;

		private bool _historyEnabled = true;

		private FindReplaceSupport _findReplaceSupport;

		private Selection _selection;

		#region fields
		private bool _autoValidate = true;
		#endregion


		/// <summary>History of last XHTML source, that had been Applyied while Source Mode</summary>
		private System.Xml.XmlNode _lastAppliedXhtml = null;

		private FormattingSupport _formattingSupport;

		private CustomDialogs _customDialogs;

		private CustomDialogs _defaultDialogs;

		/// <summary>Wrapper class that allows implementations of browser API</summary>
		private C1.Win.NormeRel.Internal.C1WebBrowserBase _browserWrapper;

		private bool _sourceModified;
		/// <summary> Stores source code while leaving or switching to source mode.</summary>
		private string _sourceCode = null;
		private XmlSelectionKeeper _selectionKeeper;

		#region fields
		private bool _allowInsertHtml;

		/// <summary>
		/// Need to prevent backup session restoration.
		/// </summary>
		private bool _preventBackupRestore = false;

		/// <summary>The indent size of source code in Source Editor mode.</summary>
		private int _indentSize;
		#endregion

		private bool _isSaving;

		private bool _isLoading;

		private bool _edgeInstalled;

		private string _mediaPath;

		private bool _convertToUtf8;

		private SourceEditor _browserSource;

		private Form _parentForm;

		/// <summary>
		/// Created inline so it already exists when the constructor gives it to the validator and
		/// fills in its callback delegates.
		/// </summary>
		private EditorSink _editorSink = new EditorSink();

		private bool _wordWrap;

		private bool _isDisposing;

		private EventHandler _loadedHandler;

		private PropertyChangedEventHandler _propertyChanged;

		private object _syncRoot = new object();

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.SplitContainer _splitContainer;

		private C1WebBrowserBase _wbDesign;

		private C1WebBrowserBase _wbPreview;

		/// <summary>
		/// Creates instance of <see cref="NormeRel"/> with defalut settings.
		/// </summary>
		public NormeRel()
		{
			// Validation starts enabled and the control starts neither loaded nor initialized;
			// _initialized only becomes true in the finally block at the end of the constructor.
			this._validationEnabled = true;
			this._isLoaded = false;
			this._initialized = false;
			base.BorderStyle = BorderStyle.Fixed3D;

			#region XHTML definition

			// The element lists come from the standard Common definitions before
			// InitializeComponent runs, so they are already set before the browsers or helpers are
			// created.
			this.BlockXHTMLElements = Common.StandardBlockXHTMLElements;

			this.InlineXHTMLElements = Common.StandardInlineXHTMLElements;

			this.EmptyXHTMLElements = Common.StandardEmptyXHTMLElements;
			#endregion


			// Required for Windows.Forms Class Composition Designer support
			this.InitializeComponent();
			// Show _browserSource via Panel
			this._browserSource = new SourceEditorBrowser();
			this._browserSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this._browserSource.Location = new System.Drawing.Point(0, 0);
			this._browserSource.MinimumSize = new System.Drawing.Size(20, 20);
			this._browserSource.Name = "_browserSource";
			this._browserSource.Size = new System.Drawing.Size(204, 185);
			this._browserSource.TabIndex = 0;
			this._browserSource.AllowDropFiles = false;
			this._browserSource.Initialze(this);
			// The source editor's selection, change, focus, context-menu, clipboard, drop, drag
			// and HTML events go to the same handlers the design and preview browsers use, so
			// those handlers have to tell the surfaces apart through sender when it matters.
			this._browserSource.SelectionChanged += new HtmlEventEventHandler(this.OnHTMLSelectionChanged);
			this._browserSource.ShowContextMenu += new EventHandler(this.OnBrowserShowContextMenu);
			this._browserSource.DocumentChanged += new DocumentChangedEventHandler(this.OnChanged);
			this._browserSource.FocusOut += new HtmlEventEventHandler(this.OnBrowserFocusOut);
			this._browserSource.FocusIn += new HtmlEventEventHandler(this.OnBrowserFocusIn);
			this._browserSource.DocumentLoaded += new EventHandler(this.OnSourceModeDocumentLoaded);
			this._browserSource.BeforeDrop += new NotifyDropEventHandler(OnBrowserBeforeDrop);
			this._browserSource.ClipboardChanged += new EventHandler(this.OnClipboardChanged);
			this._browserSource.HtmlEvent += new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
			this._browserSource.Click += new EventHandler(this._browserSource_Click);
			this._browserSource.DoubleClick += new EventHandler(this._browserSource_DoubleClick);
			this._browserSource.MouseClick += new MouseEventHandler(this._browserSource_MouseClick);
			this._browserSource.MouseDoubleClick += new MouseEventHandler(this._browserSource_MouseDoubleClick);
			this._browserSource.MouseDown += new MouseEventHandler(this._browserSource_MouseDown);
			this._browserSource.MouseUp += new MouseEventHandler(this._browserSource_MouseUp);
			this._browserSource.MouseMove += new MouseEventHandler(this._browserSource_MouseMove);
			this._browserSource.MouseEnter += new EventHandler(this._browserSource_MouseEnter);
			this._browserSource.MouseLeave += new EventHandler(this._browserSource_MouseLeave);
			this._browserSource.Drag += new NotifyDragEventHandler(this.OnBrowserDragEvent);
			// _splitContainer, _wbDesign and _wbPreview have no initializer in this class but are
			// dereferenced from here on, so the InitializeComponent call above has to run before
			// these lines.
			this._splitContainer.Panel1.Controls.Add(this._browserSource);
			// Both browsers get a back-reference to this control before any of their events are
			// wired.
			this._wbDesign.Editor = this;
			this._wbPreview.Editor = this;
			this._wbDesign.OnSelectionChanged += new HtmlEventEventHandler(this.OnHTMLSelectionChanged);
			this._wbPreview.OnSelectionChanged += new HtmlEventEventHandler(this.OnHTMLSelectionChanged);
			// Create instance of <see cref="EditorXmlDocument"/> wrapper-class.
			this._xmlDocument = new EditorXmlDocument(this);
			// _xmlDocument has to exist before this line, because the Synchronizer and
			// EditorModeSupport both take it as a constructor argument.
			this._synchronizer = new Synchronizer(this, this._wbDesign, this._xmlDocument);
			this._modeSupport = new EditorModeSupport(this,this._xmlDocument);
			this._modeSupport.OnBeforeModeChanged += OnBeforeEditorModeChange;
			// The lambdas pass the same CancelEventArgs instance on to OnBeforeSave, so a Cancel
			// set during that call is visible to EditorModeSupport when the call returns.
			this._modeSupport.OnBeforeSave += (object sender,System.ComponentModel.CancelEventArgs e) => this.OnBeforeSave(e);
			this._modeSupport.OnSave += (object sender, EventArgs e) => OnAfterSave(e);
			// The validator is created with an empty string and then connected to the shared sink;
			// it must exist before CommentSupport is constructed, since that helper receives it.
			this._validator = new XmlValidator("");
			this._validator.EditorSink = this._editorSink;
			this._wbDesign.OnShowContextMenu += new EventHandler(this.OnBrowserShowContextMenu);
			this._wbPreview.OnShowContextMenu += new EventHandler(this.OnBrowserShowContextMenu);
			// OnChanged receives change notifications from three sources: the source editor, the
			// design browser, and the Synchronizer's XML-document changes.
			this._wbDesign.OnChanged += new DocumentChangedEventHandler(this.OnChanged);
			this._wbDesign.OnFocusOut += new HtmlEventEventHandler(this.OnBrowserFocusOut);
			this._wbPreview.OnFocusOut += new HtmlEventEventHandler(this.OnBrowserFocusOut);
			this._wbDesign.OnFocusIn += new HtmlEventEventHandler(this.OnBrowserFocusIn);
			this._wbPreview.OnFocusIn += new HtmlEventEventHandler(this.OnBrowserFocusIn);
			this._synchronizer.OnXmlDocumentChanged += new DocumentChangedEventHandler(this.OnChanged);
			this._validateErrorGrid.OnGotoError += new GotoErrorEventHandler(this._validateErrorGrid_OnGotoError);
			this._hotKeyInterceptor = new DesignModeHotKeyInterceptor(this);
			this._tableBehaviours = new HTMLTableBehaviours(this);
			this._mediaBehaviours = new HTMLMediaBehaviours(this);
			// The source history needs _browserSource.WebBrowser, so it can only be built after
			// the source editor was created and initialized above.
			this._designHistory = new History(this._wbDesign);
			this._sourceHistory = new History(this._browserSource.WebBrowser);
			this._emptyHistory = new History(null);
			this._clipboardProcessor = new NormeRel.CustomClipboardProcessor(this);
			this._wbDesign.CustomHyperlinkCSS = Const.Styles.CustomHyperlinkStyle;
			this._wbDesign.TableBordersCSS = Const.Styles.TableBordersStyle;
			this._wbDesign.IframeBordersCSS = Const.Styles.IframeBordersStyle;
			this._wbDesign.AppearanceCSS = string.Empty;
			this._wbPreview.AppearanceCSS = string.Empty;
			this._wbDesign.OnDocumentLoaded += new EventHandler(this.OnDesignModeDocumentLoaded);
			this._wbPreview.OnDocumentLoaded += new EventHandler(this.OnPreviewModeDocumentLoaded);
			this._wbDesign.OnBeforeDrop += new NotifyDropEventHandler(OnBrowserBeforeDrop);
			// The design browser's clipboard event has two subscribers and a multicast delegate
			// invokes them in subscription order, so OnDesignBrowserClipboardChanged always runs
			// before OnClipboardChanged for that browser.
			this._wbDesign.OnClipboardChanged += new EventHandler(this.OnDesignBrowserClipboardChanged);
			this._wbDesign.OnClipboardChanged += new EventHandler(this.OnClipboardChanged);
			this._wbPreview.OnClipboardChanged += new EventHandler(this.OnClipboardChanged);
			this._wbDesign.OnGenericHTMLEvent += new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
			this._wbPreview.OnGenericHTMLEvent += new HtmlEventEventHandler(this.OnBrowserHTMLEvent);
			this._wbDesign.OnDragEvent += new NotifyDragEventHandler(this.OnBrowserDragEvent);
			this._wbPreview.OnDragEvent += new NotifyDragEventHandler(this.OnBrowserDragEvent);
			// Only the design browser restores the caret after undo or redo; preview has this
			// turned off.
			this._wbDesign.RestoreCursorAfterUndoRedo = true;
			this._wbPreview.RestoreCursorAfterUndoRedo = false;
			this._isModified = false;
			this._historyEnabled = true;
			this._autoValidate = true;
			this._textRange = null;
			this._range = null;
			this._validateErrorMarkup = null;
			// The context menu is attached directly only to the source editor; the two browsers
			// instead raise OnShowContextMenu, which is handled by OnBrowserShowContextMenu.
			this._contextMenu = new EditorContextMenuStrip(this);
			this._browserSource.ContextMenuStrip = this._contextMenu;
			this._showLogicalErrors = false;
			// A null base, document, design or file path means the path has not been set yet.
			this._basePath = null;
			this._documentPath = null;
			this._designPath = null;
			this._filePath = null;
			ProviderInfo.Validate(typeof(NormeRel), this);
			// The sink stores delegates bound to this instance rather than values, so the
			// validator and any other sink user always read the current title, paths, media path,
			// file name, UTF-8 flag, paragraph elements and XHTML type when they call back.
			this._editorSink.GetDocumentTitleCB = new EditorSink.GetStringDelegate(this.GetDocumentTitie);
			this._editorSink.GetProjectPathCB = new EditorSink.GetStringDelegate(this.GetProjectPath);
			this._editorSink.GetDocPathCB = new EditorSink.GetStringDelegate(this.GetPath);
			this._editorSink.GetMediaPathCB = new EditorSink.GetStringDelegate(this.GetMediaPath);
			this._editorSink.GetFileNameCB = new EditorSink.GetStringDelegate(this.GetFileName);
			this._editorSink.GetConvertToUTF8CB = new EditorSink.GetBoolDelegate(this.GetConvertToUTF8);
			this._editorSink.GetParagraphElementsCB = new EditorSink.GetStringListDelegate(this.GetParagraphElements);
			this._editorSink.GetXhtmlTypeCB = new EditorSink.XhtmlTypeDelegate(this.GetXhtmlType);
			this._editorSink.ShowMessageBoxCB = new EditorSink.ShowMessageBoxDelegate(this.ShowMessageBox);
			this._editorSink.SetDirtyCB = new EditorSink.SetDirtyDelegate(this.SetDirty);
			// Mode, WordWrap, XhtmlType and AutoDetectXhtmlType are set through their property
			// setters, after the sink callbacks are in place.
			this.Mode = EditorMode.Design;
			this.WordWrap = true;
			this.XhtmlType = XhtmlType.Transitional;
			this.AutoDetectXhtmlType = false;
			// Selection, glyph, comment and selection-keeper helpers are created after the
			// starting mode and XHTML type are set; CommentSupport reuses the design browser and
			// the validator created above.
			this._selection = new Selection(this);
			this._glyphSupport = new EditingGlyphSupport();
			this._commentSupport = new CommentSupport(this, this._wbDesign, this._validator);
			this._selectionKeeper = new XmlSelectionKeeper(this);
			this._allowInsertHtml = true;
			this.InitDialogs();
			// SetFocusAfterLoading is false only while InitDocument runs; the finally block
			// switches it back on.
			this.SetFocusAfterLoading = false;
			this._indentSize = 1;
			// The finally block runs whether or not InitDocument throws, so the control always
			// ends up marked initialized with focus-after-loading enabled, even when the first
			// load fails.
			try
			{
				this.InitDocument();
			}
			finally
			{
				// see SetFocusAfterLoading.
				this._initialized = true;
				this.SetFocusAfterLoading = true;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override bool AutoScroll
		{
			get
			{
				// The getter and setter only pass through to the base; the override exists only so
				// the attributes can hide the member from the property grid and IntelliSense.
				return base.AutoScroll;
			}
			set
			{
				base.AutoScroll = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Point AutoScrollOffset
		{
			get
			{
				// Pure pass-through to the base; only the attributes on the property differ from
				// it.
				return base.AutoScrollOffset;
			}
			set
			{
				base.AutoScrollOffset = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size AutoScrollMargin
		{
			get
			{
				// Reads still report the base margin, and the Hidden serialization attribute keeps
				// the designer from writing a value that the setter would reject.
				return base.AutoScrollMargin;
			}
			// Any assignment through a NormeRel reference throws. This property hides the base
			// member instead of overriding it, so code holding a ScrollableControl reference still
			// reaches the base setter.
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size AutoScrollMinSize
		{
			get
			{
				// Reads return the base value, but any assignment through a NormeRel reference
				// throws NotSupportedException, the same way AutoScrollMargin does.
				return base.AutoScrollMinSize;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize
		{
			get
			{
				// The getter returns the base value, and the empty setter discards every
				// assignment without an error, so AutoSize keeps whatever value the base already
				// holds.
				return base.AutoSize;
			}
			set
			{
			}
		}
	}
}
