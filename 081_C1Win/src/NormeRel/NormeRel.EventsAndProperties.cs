/*
 * Implements the editor control's teardown, its event raisers, its properties and its load and
 * save paths over three views: a design browser, a source editor and a preview browser. Text from
 * a file, a stream or a string goes through _editorXmlDocument. On success, the mode-support
 * object loads it into the view for the current mode. Saving goes back out through the same mode
 * support, which reports success and updates the dirty flag and the file name. Dispose detaches
 * event handlers and edit designers before it disposes the views and helpers. Font and colour
 * changes become one CSS body rule shared by all three views.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;

using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using C1.Win.Util;
using C1.Win.Localization;
using Common = C1.Win.NormeRel.Internal.Common;
using StringResources = C1.Win.NormeRel.Internal.StringResources;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Defines Id of switching of the editor's mode control
	/// </summary>
	internal enum ModeSwitchingId
	{
		/// <summary>
		/// Design
		/// </summary>
		Design,
		/// <summary>
		/// Source
		/// </summary>
		Source,
		/// <summary>
		/// Preview
		/// </summary>
		Preview,
		/// <summary>
		/// Undefined
		/// </summary>
		Undefined,
	}
	/// <summary>
	/// Provides XHTML content editor in both design and source code modes.
	/// </summary>
	public partial class NormeRel : UserControl, ISupportInitialize, INotifyPropertyChanged
	{
		#region " Releasing resources "

		/// <summary>
		/// Releases the unmanaged resources used by this component and its child components and optionally releases the managed
		/// resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged
		/// resources </param>
		protected override void Dispose(bool disposing)
		{
			// The _disposing flag stays true for the whole teardown and is cleared only after
			// base.Dispose returns, so code reached by callbacks during disposal can check it.
			// Each field is nulled after disposal, so a repeated Dispose call skips the parts
			// already released.
			if (disposing)
			{
				_disposing = true;
					
				// Dispose the EditingGlyphSupport instance
				if (this._editorGlyphSupport != null)
				{
					this._editorGlyphSupport.Dispose();
					this._editorGlyphSupport = null; 
				}

				// Dispose the History instances
				if (this._historyDesign != null)
				{
					this._historyDesign.Dispose();
					this._historyDesign = null; 
				}
				if (this._historySource != null)
				{
					this._historySource.Dispose();
					this._historySource = null; 
				}
				if (this._historyEmpty != null)
				{
					this._historyEmpty.Dispose();
					this._historyEmpty = null; 
				}

				// release all dialogs
				ReleaseDialogs();

				// unsubscribe from events of the mshtml.WebBrowser instances
				if (this._browser != null)
				{
					// Handlers are detached before the browser is disposed, so events fired during
					// its teardown no longer reach this control. The design browser carries two
					// clipboard handlers, and both are removed.
					this._browser.Editor = null;
					this._browser.OnSelectionChanged -= new HtmlEventEventHandler(OnHTMLSelectionChanged);
					this._browser.OnShowContextMenu -= new EventHandler(OnBrowserShowContextMenu);
					this._browser.OnChanged -= new DocumentChangedEventHandler(OnChanged);
					this._browser.OnFocusOut -= new HtmlEventEventHandler(OnBrowserFocusOut);
					this._browser.OnFocusIn -= new HtmlEventEventHandler(OnBrowserFocusIn);
					this._browser.OnDocumentLoaded -= new EventHandler(OnDesignModeDocumentLoaded);
					this._browser.OnBeforeDrop -= new NotifyDropEventHandler(OnBrowserBeforeDrop);
					this._browser.OnClipboardChanged -= new EventHandler(OnDesignBrowserClipboardChanged);
					this._browser.OnClipboardChanged -= new EventHandler(OnClipboardChanged);
					this._browser.OnGenericHTMLEvent -= new HtmlEventEventHandler(OnBrowserHTMLEvent);
					this._browser.OnDragEvent -= new NotifyDragEventHandler(OnBrowserDragEvent);

                    // check if document is disposed.
				    IHTMLDocument2 doc = this._browser.Document;

					// Edit designers are removed while the document still exists, which is why
					// this happens before the browser is disposed. A null document leaves nothing
					// to detach from. The behaviour objects themselves are disposed further down,
					// after all the views are gone.
					if (this._designModeHotKeyInterceptor != null && doc != null)
                    {
						Common.RemoveDesigner((IHTMLDocument2)doc, (IHTMLEditDesigner)this._designModeHotKeyInterceptor);
					}
					if (this._tableBehaviours != null && doc != null)
                    {
						Common.RemoveDesigner((IHTMLDocument2)doc, (IHTMLEditDesigner)this._tableBehaviours);
					}
					if (this._mediaBehaviours != null && doc != null)
					{
						Common.RemoveDesigner((IHTMLDocument2)doc, (IHTMLEditDesigner)this._mediaBehaviours);
					}

					// Parent is cleared before Dispose, so the browser leaves this control's child
					// collection first.
					this._browser.Parent = null;
					this._browser.Dispose();
					this._browser = null;
				}
				if (this._browserPreview != null)
				{
					// Unlike the design view, no edit designers are removed from the preview
					// document. Only the handlers listed here are detached.
					this._browserPreview.Editor = null;
					this._browserPreview.OnShowContextMenu -= new EventHandler(OnBrowserShowContextMenu);
					this._browserPreview.OnFocusOut -= new HtmlEventEventHandler(OnBrowserFocusOut);
					this._browserPreview.OnFocusIn -= new HtmlEventEventHandler(OnBrowserFocusIn);
					this._browserPreview.OnDocumentLoaded -= new EventHandler(OnPreviewModeDocumentLoaded);
					this._browserPreview.OnClipboardChanged -= new EventHandler(OnClipboardChanged);
					this._browserPreview.OnGenericHTMLEvent -= new HtmlEventEventHandler(OnBrowserHTMLEvent);
					this._browserPreview.OnDragEvent -= new NotifyDragEventHandler(OnBrowserDragEvent);
					this._browserPreview.OnSelectionChanged -= new HtmlEventEventHandler(OnHTMLSelectionChanged);

					this._browserPreview.Parent = null;
					this._browserPreview.Dispose();
					this._browserPreview = null;
				}
				if (this._browserSource != null)
				{
					// The source editor exposes its events under different names. It also has
					// click and mouse handlers wired to this control, and each of them is removed
					// before disposal.
					this._browserSource.ContextMenuStrip = null;
					this._browserSource.SelectionChanged -= new HtmlEventEventHandler(OnHTMLSelectionChanged);
					this._browserSource.ShowContextMenu -= new EventHandler(OnBrowserShowContextMenu);
					this._browserSource.DocumentChanged -= new DocumentChangedEventHandler(OnChanged);
					this._browserSource.FocusOut -= new HtmlEventEventHandler(OnBrowserFocusOut);
					this._browserSource.FocusIn -= new HtmlEventEventHandler(OnBrowserFocusIn);
					this._browserSource.DocumentLoaded -= new EventHandler(OnSourceModeDocumentLoaded);
					this._browserSource.BeforeDrop -= new NotifyDropEventHandler(OnBrowserBeforeDrop);
					this._browserSource.ClipboardChanged -= new EventHandler(OnClipboardChanged);
					this._browserSource.HtmlEvent -= new HtmlEventEventHandler(OnBrowserHTMLEvent);
					this._browserSource.Click -= new EventHandler(_browserSource_Click);
					this._browserSource.DoubleClick -= new EventHandler(_browserSource_DoubleClick);
					this._browserSource.MouseClick -= new MouseEventHandler(_browserSource_MouseClick);
					this._browserSource.MouseDoubleClick -= new MouseEventHandler(_browserSource_MouseDoubleClick);
					this._browserSource.MouseDown -= new MouseEventHandler(_browserSource_MouseDown);
					this._browserSource.MouseUp -= new MouseEventHandler(_browserSource_MouseUp);
					this._browserSource.MouseMove -= new MouseEventHandler(_browserSource_MouseMove);
					this._browserSource.MouseEnter -= new EventHandler(_browserSource_MouseEnter);
					this._browserSource.MouseLeave -= new EventHandler(_browserSource_MouseLeave);
					this._browserSource.Drag -= new NotifyDragEventHandler(OnBrowserDragEvent);

					this._browserSource.Parent = null;
					this._browserSource.Dispose();
					this._browserSource = null;
				}

				if (this._modeSupport != null)
				{
					this._modeSupport.OnBeforeModeChanged -= new BeforeModeChangeEventHandler(OnBeforeEditorModeChange);
					this._modeSupport.Dispose();
					this._modeSupport = null;
				}

				if (_xmlValidator != null)
				{
					// Clearing the sink drops the validator's reference back to this editor.
					_xmlValidator.EditorSink = null;
					_xmlValidator = null;
				}
				if (this._form != null)
				{
					// Detaches the Activated handler that OnLoad attached. The form itself is not
					// disposed here.
					this._form.Activated -= new EventHandler(OnActivated);
				}
				this._designModeHotKeyInterceptor = null;
				if (this._tableBehaviours != null)
				{
					this._tableBehaviours.Dispose();
					this._tableBehaviours = null; 
				}
				if (this._mediaBehaviours != null)
				{
					this._mediaBehaviours.Dispose();
					this._mediaBehaviours = null;
				}
				if (_validateErrorMarkup != null)
				{
					_validateErrorMarkup.Dispose();
					_validateErrorMarkup = null;
				}
				if (_findReplaceSupport != null)
				{
					_findReplaceSupport.Dispose();
					_findReplaceSupport = null;
				}
				if (_synchronizer != null)
				{
					_synchronizer.OnXmlDocumentChanged -= new DocumentChangedEventHandler(this.OnChanged);
					_synchronizer.Dispose();
					_synchronizer = null;
				}
				if (_validateErrorGrid != null)
				{
					_validateErrorGrid.OnGotoError -= new GotoErrorEventHandler(this._validateErrorGrid_OnGotoError);
					_validateErrorGrid.Dispose();
					_validateErrorGrid = null;
				}
				if (_contextMenuStrip != null)
				{
					_contextMenuStrip.Dispose();
					_contextMenuStrip = null;
				}
				if (_commentSupport != null)
				{
					_commentSupport.Dispose();
					_commentSupport = null;
				}
				_selectionKeeper = null;
				if (_modeSupport != null)
				{
					_modeSupport.Dispose();
					_modeSupport = null;
				}
				if (_selection != null)
				{
					_selection.Dispose();
					_selection = null;
				}
				_clipboardProcessor = null;

				_editorXmlDocument = null;
 
				if (_sourceContainer != null)
				{
					_sourceContainer.Dispose();
					_sourceContainer = null;
				}
			}
			// The components container holds designer-created components. It is disposed only on
			// the managed path, after the editor's own parts.
			if( disposing )
			{
				if( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			// Reset after base.Dispose, so the flag covers only the duration of this call.
			_disposing = false;
		}
		#endregion

		#region " Events "

		/// <summary>
		/// Occours when document is saved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforeSave(CancelEventArgs e)
		{
			if (BeforeSave != null)
				BeforeSave(this, e);
		}
		/// <summary>
		/// Occours when document is saved.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterSave(EventArgs e)
		{
			if (AfterSave != null)
				AfterSave(this, e);
		}
		/// <summary>
		/// Protected Overridable OnHtmlEvent.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnHtmlEvent(HtmlEventEventArgs e)
		{
			if (HtmlEvent != null)
				HtmlEvent(this, e);
		}
		/// <summary>
		/// Protected Overridable OnDocumentChanged.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnDocumentChanged(EventArgs e)
		{
			// Bindings on Text and Xml are notified first, then the length limit is enforced. Only
			// after that do DocumentChanged subscribers run, so they see the restricted document.
			this.NotifyPropertyChanged("Text");
			this.NotifyPropertyChanged("Xml");
			RestrictMaxLengthWhenDocumentChanged();
			if (DocumentChanged != null)
				DocumentChanged(this, e);
		}
		/// <summary>
		/// Protected Overridable OnSelectionChanged.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}
		/// <summary>
		/// Enables you to execute internal logic before switching mode
		/// </summary>
		/// <param name="e">BeforeModeChangeEventArgs</param>
		protected virtual void OnBeforeModeChange(BeforeModeChangeEventArgs e)
		{
			if (BeforeModeChange != null)
				BeforeModeChange(this, e);
		}
		/// <summary>
		/// Occurs when mode has changed
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnModeChanged(EventArgs e)
		{
			if (ModeChanged != null)
				ModeChanged(this, e);
		}
		protected override void OnLoad(EventArgs e)
		{
			// The owning form is looked up only at run time, and in the designer no Activated
			// handler is attached. Browser visibility is set for the current mode before
			// base.OnLoad raises Load.
			if (!this.DesignMode)
			{
				this._form = this.FindForm();
				if (this._form != null)
				{
					this._form.Activated += new EventHandler(OnActivated);
				}
			}
			this._modeSupport.SetBrowserVisibility(this.Mode);
			base.OnLoad (e);
		}
		protected override void OnBackColorChanged(EventArgs e)
		{
			// Appearance is pushed to the browsers only once _initialized is set, so changes made
			// before that are not applied here.
			if (this._initialized)
				ApplyAppearance();
			base.OnBackColorChanged (e);
		}
		protected override void OnFontChanged(EventArgs e)
		{
			if (this._initialized)
				ApplyAppearance();
			base.OnFontChanged (e);
		}
		protected override void OnForeColorChanged(EventArgs e)
		{
			if (this._initialized)
				ApplyAppearance();
			base.OnForeColorChanged (e);
		}

		private void ApplyAppearance()
		{
			// Builds one CSS declaration block from the properties that differ from the control
			// defaults and hands the same body rule to all three views. Example: a bold 12 pt
			// Arial font with default colours yields body
			// {font-size:12pt;font-family:arial;font-weight:bold;}. When nothing differs, the rule
			// is an empty string, which replaces any earlier rule.
			StringBuilder sb = new StringBuilder();
			if (this.Font != DefaultFont)
			{
				// CSS needs a dot as the decimal separator. The current culture's currency decimal
				// separator is replaced, so "9,75" under a culture using a comma becomes "9.75".
				string points = this.Font.SizeInPoints.ToString().Replace(System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator, @".");
				sb.Append(string.Format("font-size:{0}pt;", points));

				if (!string.IsNullOrEmpty (this.Font.FontFamily.Name))
					sb.Append(string.Format("font-family:{0};", this.Font.FontFamily.Name.ToLowerInvariant()));

				if (this.Font.Bold)
					sb.Append("font-weight:bold;");

				if (this.Font.Italic)
					sb.Append("font-style:italic;");

				// Underline and strikeout share one text-decoration declaration, since a second
				// declaration of the same property would override the first.
				if (this.Font.Underline &&  this.Font.Strikeout)
					sb.Append(string.Format("text-decoration:underline line-through;"));
				else if (this.Font.Underline)
					sb.Append(string.Format("text-decoration:underline;"));
				else if (this.Font.Strikeout)
					sb.Append(string.Format("text-decoration:line-through;"));

				// The source editor gets the Font object itself rather than CSS.
				this._browserSource.Font = this.Font;
			}

			if (this.BackColor != DefaultBackColor)
			{
				// A translucent back colour is replaced by its opaque form. Assigning BackColor
				// raises OnBackColorChanged, which re-enters this method with the opaque colour
				// before this outer call continues.
				if (this.BackColor.A < 255)
					this.BackColor = Color.FromArgb(255, this.BackColor.R, this.BackColor.G, this.BackColor.B);
				sb.Append(string.Format("background-color:{0};", ValuesConverter.ToCSSString(this.BackColor)));
				this._browserSource.BackColor = this.BackColor;
			}
			if (this.ForeColor != DefaultForeColor)
			{
				sb.Append(string.Format("color:{0};", ValuesConverter.ToCSSString(this.ForeColor)));
				this._browserSource.ForeColor = this.ForeColor; 
			}

			string surround = sb.Length > 0 ? string.Format("body {{{0}}}", sb.ToString()) : "";
			this._browser.AppearanceCSS = surround;
			this._browserSource.AppearanceCSS = surround;
			this._browserPreview.AppearanceCSS = surround;
		}



		#endregion

		#region " Properties "

		/// <summary>
		/// Gets whether the control is in design mode.
		/// </summary>
		internal new bool DesignMode
		{
			get
			{
				// Hides Component.DesignMode with an internal property that returns the same
				// value.
				return base.DesignMode;
			}
		}

		/// <summary>
		/// xHTML type used for interpretation of the loaded document.
		/// </summary>
		/// <remarks>
		/// If regular xhtml type is set then validation will occur against xhtml schema. If loosely xhtml type is set then
		/// validation will occur against special loose xhtml schema. In loosely mode more markup tags are allowed.
		/// </remarks>
		internal C1.Win.Xhtml.XhtmlType XhtmlType
		{
			get
			{
				return _xhtmlType;
			}
			set
			{
				// Only a real change does any work. Revalidation runs only after a document has
				// been loaded and a validator exists; otherwise the new type is just stored.
				if (value != _xhtmlType)
				{
					XhtmlType oldXhtmlType = _xhtmlType;
					_xhtmlType = value;
					if (_loaded && _xmlValidator != null)
					{
						_xmlValidator.ResetSchema();
						// check if we can apply new schema
						if (Document != null)
						{
							if (Document.DocumentElement != null)
							{
								// If the caller already has an open transaction, the corrections
								// join it and the caller commits or rolls back. Otherwise this
								// setter opens and closes its own transaction.
								bool cancelTransaction = HasOpenTransaction();
								try
								{
									if (!cancelTransaction)
										BeginTransaction(StringResources.sTransactionApplyFormatting);
									_xmlValidator.CorrectAttributes(Document, false, _xhtmlType == Xhtml.XhtmlType.Strict);
									// The Strict type additionally checks the whole tree from the
									// root element, after the attributes have been corrected.
									if (_xhtmlType == Xhtml.XhtmlType.Strict)
									{
										_xmlValidator.CheckNode(Document.DocumentElement);
									}
									if (!cancelTransaction)
										CommitTransaction();
								}
								catch
								{
									// On any failure, an own transaction is rolled back, the old
									// type and schema are restored and the exception is rethrown,
									// so a failed switch leaves the previous type in place.
									if (!cancelTransaction)
										RollbackTransaction();
									_xhtmlType = oldXhtmlType;
									_xmlValidator.ResetSchema();
									throw;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Automatically identifies using of loosely xhtml type inside the loaded document (if value set to 'true').
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(false)]
		internal bool AutoDetectXhtmlType
		{
			get
			{
				return _autoDetectXhtmlType;
			}
			set
			{
				_autoDetectXhtmlType = value;
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal string ApplicationName 
		{
			get
			{
				// A null value falls back to a built-in default. ShowMessageBox uses this name as
				// the message box caption.
				return _applicationName ?? "VelteNor Editor";
			}
			set
			{
				_applicationName = value;
			}
		}

		/// <summary>
		/// Path to the project root (i.e. location of project files like style sheet, HTML, images, etc).
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(""),
		C1Category(typeof(Strings), "Behavior"),
		C1Description(typeof(Strings), "NormeRel.ProjectPath", "Root path for the project.")]
		internal string ProjectPath
		{
			get
			{
				return _projectPath;
			}
			set
			{
				// The getter returns the value normalized by AddBackSlashIfNeeded, not the raw
				// assigned string.
				_projectPath = Common.AddBackSlashIfNeeded(value);
			}
		}
		/// <summary>
		/// Path where media files are located.
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue("")]
		internal string MediaPath
		{
			get
			{
				return _mediaPath;
			}
			set
			{
				// Normalized the same way as ProjectPath.
				_mediaPath = Common.AddBackSlashIfNeeded(value);
			}
		}
		/// <summary>
		/// Gets the object which allows to customize appearance
		/// and behaviour of the editor UI.
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal EditingGlyphSupport Glyphs
		{
			get
			{
				return this._editorGlyphSupport;
			}
		}
		/// <summary>
		/// Gets the undo/redo history of the current mode.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.NormeRel.Internal.History History
		{
			get
			{
				// Design and Source modes each keep their own undo history. Preview and any other
				// mode get _historyEmpty, which is separate from both.
				switch (_modeSupport.Mode)
				{
					case EditorMode.Design:
						return this._historyDesign;
					case EditorMode.Source:
						return this._historySource;
					default:
						return this._historyEmpty;
				}
			}
		}
		/// <summary>
		/// Gets the object which allows to access the custom dialogs.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal UICustomization.CustomDialogs StandardDialogs
		{
			get
			{
				return this._standardDialogs;
			}
		}
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1WebBrowserBase Design
		{
			get
			{
				return this._browser;
			}
		}
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal SplitContainer SourceContainer
		{
			get
			{
				return this._sourceContainer;
			}
		}
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal ValidateErrorGrid ValidateErrorGrid
		{
			get
			{
				return this._validateErrorGrid;
			}
		}
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal SourceEditor Source
		{
			get
			{
				return this._browserSource;
			}
		}
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1WebBrowserBase Preview
		{
			get
			{
				return this._browserPreview;
			}
		}
		internal C1.Win.NormeRel.Internal.History HistoryDesign
		{
			get
			{
				return this._historyDesign;
			}
		}
		internal string DocPath
		{
			get
			{
				// Only a file base URI contributes its local path. A null or non-file URI falls
				// back to the directory of the running executable, and either result passes
				// through AddBackSlashIfNeeded.
				return Common.AddBackSlashIfNeeded(_baseUri != null && _baseUri.IsFile ? _baseUri.LocalPath : Path.GetDirectoryName(Application.ExecutablePath));
			}
		}
		internal IHTMLDocument2 HtmlDocument
		{
			get
			{
				return this._browser.Document;
			}
		}
		internal string FileName
		{
			get{return _fileName;}
		}
		internal HTMLTableBehaviours TableBehaviours
		{
			get{return _tableBehaviours;}
		}
		internal string DesignCSS
		{
			get{return _designCSS;}
		}
		internal string PreviewCSS
		{
			get{return _previewCSS;}
		}
		internal XmlSelectionKeeper SelectionKeeper
		{
			get{return _selectionKeeper;}
		}
		/// <summary>
		/// Gets or sets whether the document is saved without a byte order mark (false by default).
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		DefaultValue(false)]
		internal bool SaveWithoutBOM
		{
			get{return _saveWithoutBOM;}
			set{_saveWithoutBOM = value;}
		}
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal CommentSupport CommentSupport
		{
			get{return _commentSupport;}
		}
		#endregion

		#region " Common use methods"

		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName)
		{
			return LoadHtmlFileToXmlDocument(fileName, null);
		}
		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName, string customization)
		{
			return LoadHtmlFileToXmlDocument(fileName, customization, true);
		}
		internal static XmlDocument LoadHtmlFileToXmlDocument(string fileName, string customization, bool strict)
		{
			// This static helper needs no editor instance. It reads the file with the encoding
			// from XHTMLUtils.GetEncoding, builds a fresh validator and parses the text into a new
			// XmlDocument. A missing file throws FileNotFoundException before anything is read.
			if (!File.Exists (fileName))
			{
				throw new FileNotFoundException (StringResources.sExceptionFileNotFound, fileName);
			}

			string source;
			using (StreamReader reader = new StreamReader (fileName, XHTMLUtils.GetEncoding(fileName)))
			{
				source = reader.ReadToEnd ();
			}

			XmlValidator validator = new XmlValidator("");
			if (!string.IsNullOrEmpty (customization))
			{
				// Customization is loaded with false here regardless of strict; strict reaches
				// only LoadXmlDocument.
				validator.LoadCustomization (customization, false);
			}

			XmlDocument document = new XmlDocument ();
			// Whitespace is preserved while parsing, and a null XmlResolver keeps the parser from
			// fetching external resources such as DTDs.
			document.PreserveWhitespace = true;
			document.XmlResolver = null;

			// Extra whitespace is handled by the validator in Remove mode, not by the parser.
			validator.LoadXmlDocument (document, source, true, false, ConvertExtraWhitespacesMode.Remove, strict);

			return document;
		}

		internal static void CheckAndFixXmlDocument(XmlDocument document, string customization)
		{
			CheckAndFixXmlDocument(document, customization, true);
		}
		internal static void CheckAndFixXmlDocument(XmlDocument document, string customization, bool strict)
		{
			XmlValidator validator = new XmlValidator("");
			if (!string.IsNullOrEmpty (customization))
			{
				// Unlike LoadHtmlFileToXmlDocument, the strict flag goes to LoadCustomization as
				// well as to CheckNode.
				validator.LoadCustomization (customization, strict);
			}

			validator.CheckNode (document.DocumentElement, true, strict);
		}

		internal static bool IsStandardXHTMLElement(string name)
		{
			// List.BinarySearch returns a non-negative index only on a match, and it is reliable
			// only if StandardElements is sorted with the same default comparer.
			return Common.StandardElements.BinarySearch(name) >= 0;
		}

		internal void LockSelectionChanged()
		{
			// A single bool, not a counter, so several Lock calls are undone by one Unlock.
			this._lockSelectionChanged = true;
		}
		internal void UnlockSelectionChanged()
		{
			// On unlock, one synthetic SelectionChange with a null element is raised so listeners
			// catch up. Unlocking when not locked raises nothing.
			if (this._lockSelectionChanged)
			{
				this._lockSelectionChanged = false;
				this.OnHTMLSelectionChanged(this, new HtmlEventEventArgs(null, HtmlEventTypes.SelectionChange));
			}
		}
		internal void Lock()
		{
			_editorXmlDocument.Lock();
		}

		internal void Unlock()
		{
			_editorXmlDocument.Unlock();
		}

		/// <summary>
		/// Gets the XMLValidator instance cryting all the details
		/// about the xhtml schema the editor instance operates with.
		/// </summary>
		internal XmlValidator XMLValidator
		{
			get
			{
				return _xmlValidator;
			}
		}

		internal bool PreProcessClipboardPaste()
		{
			// Returns true only when the clipboard loads, the selection is not extended from a
			// media element to an anchor, and PasteCustomTags reports true. A successful extension
			// returns false at once.
			if(_clipboardProcessor.LoadClipboard())
			{
				if(_clipboardProcessor.ExtendSelectionFromMediaToAnchor())
				{
					return false;
				}

				return _clipboardProcessor.PasteCustomTags();
			}

			return false;
		}

		internal void RaiseOnChanged(DocumentChangedEventArgs e)
		{
			OnChanged(this, e);
		}

		internal void RaiseOnSelectionChanged(EventArgs e)
		{
			OnSelectionChanged(e);
		}

		internal void ReloadSelection()
		{
			// Rebuilds the selection object from the current scope and the browser's present
			// selection ranges.
			_selection.Reload(_currentScope, GetSelectionRanges());
		}

		internal DialogResult ShowMessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return ShowMessageBox(null, text, buttons, icon);
		}

		internal DialogResult ShowMessageBox(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// A custom MessageBox from _customDialogs takes precedence over the standard one. Both
			// use ApplicationName as the caption.
			if (_customDialogs.MessageBox != null)
			{
				return _customDialogs.MessageBox.Show(owner, text, ApplicationName, buttons, icon);
			}
			else
			{
				return MessageBox.Show(owner, text, ApplicationName, buttons, icon);
			}
		}

        internal void ShowValidateErrors(List<ValidateError> errors)
        {
            // The error markup is created on first use. If creation leaves it null, only the grid
            // and the panel are updated.
            if (_validateErrorMarkup == null)
            {
                InitValidateErrorMarkup();
            }
            if (_validateErrorMarkup != null)
            {
                // Old markers are cleared on every call, so a null or empty list removes all
                // markers and collapses the error panel.
                _validateErrorMarkup.ClearAll();
            }
            if (errors != null && errors.Count > 0)
            {
                this.SourceContainer.Panel2Collapsed = false;
                _validateErrorGrid.Fill(errors);
                if (_validateErrorMarkup != null)
                {
                    _validateErrorMarkup.SetMarkers(errors);
                }
            }
            else
            {
                this.SourceContainer.Panel2Collapsed = true;
            }
        }

        /// <summary>
        /// Reads the document text from the stream and loads it into the editor.
        /// </summary>
        /// <param name="stream">Stream holding the document</param>
        /// <param name="baseUri">Base URI of the document</param>
        /// <param name="format">Format of the document</param>
        /// <returns>true on success</returns>
        internal bool LoadDocument(Stream stream, Uri baseUri, DocumentFormat format)
        {
            // the file content is loaded into string and serves as base for document editing.
            string sourceFileData = "";
            // The whole stream is read from its start into one buffer, so it must support Length
            // and Seek, and its size must fit in an int. The StreamReader detects a byte order
            // mark and otherwise decodes as UTF-8.
            byte[] bytes = new byte[(int)stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(bytes, 0, bytes.Length);
            using (MemoryStream ms = new MemoryStream(bytes, false))
            {
                using (StreamReader sr = new StreamReader(ms))
                {
                    sourceFileData = sr.ReadToEnd();
                }
            }

            string path = baseUri != null ? baseUri.AbsolutePath : Path.GetDirectoryName(Application.ExecutablePath);
            // Stream loads always use autoFix true. A null baseUri is replaced by the executable
            // directory in the string overload.
            return LoadDocument(sourceFileData, baseUri, true, format);
        }

        /// <summary>
        /// Loads the xml passed as string value into the editor.
        /// </summary>
        /// <param name="xml">XML document</param>
        /// <param name="autoFix">Needed auto fixing or not (default is true)</param>
        /// <returns>True if loading was successful</returns>
        internal bool LoadDocument(string xml, Uri uri, bool autoFix, DocumentFormat format)
        {
            // The dirty flag and the file name are reset before loading, so they stay cleared even
            // when the load fails. File-based callers set _fileName again only after success.
            _isDirty = false;
            _fileName = null;
            _baseUri = uri;
            if (_baseUri == null)
            {
                string path = Path.GetDirectoryName(Application.ExecutablePath);
                _baseUri = Common.ConvertPathToUri(path, null);                
            }
            // RTF input is converted to XHTML first, and type auto-detection runs only for non-RTF
            // input. Setting XhtmlType goes through the property, so its revalidation rules apply.
            if (format == DocumentFormat.RTF)
            {
                xml = RtfConverter.ConvertToXHTML(xml);
            }
            else
            {
                if (_autoDetectXhtmlType)
                    XhtmlType = Common.DetectXhtmlType(xml, _xhtmlType);
            }

            // On failure nothing below runs: the mode support is not refreshed and _loaded keeps
            // its old value.
            bool res = _editorXmlDocument.Load(xml, autoFix, _convertToUTF8);
            if (res)
            {
                // The base URI is handed to the mode support before the current mode's view is
                // loaded. Then the length limit, the CSS and the cursor are applied. Setting
                // _loaded here enables the revalidation in the XhtmlType setter.
                this._modeSupport.Uri = this._baseUri;

                _browser.ResetFlags();
                _modeSupport.LoadData(Mode);
                RestrictMaxLength();
                RefreshCSS();
                if (_setFocusAfterLoading)
                {
                    CorrectCursor();
                }
                _editorGlyphSupport.LoadBrowser(this._browser);
                _loaded = true;
                _oldXml = null;

            }
            return res;
        }

        /// <summary>
        /// Saves current XML to file with specified name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        internal bool SaveDocument(string fileName, DocumentFormat format)
        {
            Encoding encoding = null;
            // The encoding reported by Save is not used. On success the document is marked clean
            // and the name is kept for later saves.
            bool success = _modeSupport.Save(fileName, _convertToUTF8, out encoding, format);
            if (success)
            {
                _isDirty = false;
                _fileName = fileName;
            }
            return success;
        }

        /// <summary>
        /// Saves current XML to stream
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        internal bool SaveDocument(Stream stream, DocumentFormat format)
        {
            Encoding encoding = null;
            bool success = _modeSupport.Save(stream, _convertToUTF8, out encoding, format);
            if (success)
            {
                // A stream has no file name, so only the dirty flag is cleared.
                _isDirty = false;
            }
            return success;
        }


        internal void RefreshAllDesignCSS()
        {
            // Delegates the refresh of the head content to a HeadTagContentReplacer bound to this
            // editor.
            HeadTagContentReplacer replacer = new HeadTagContentReplacer(this);
            replacer.Execute();
        }


        /// <summary>
        /// Loads XML content from specified file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="autoFix"></param>
        /// <returns></returns>
        internal bool LoadXml(string fileName, bool autoFix)
        {
            return LoadDocument(fileName, autoFix, DocumentFormat.XHTML);
        }

        /// <summary>
        /// Loads XML content from specified file.
        /// </summary>
        /// <returns></returns>
        internal bool LoadDocument(string fileName, bool autoFix, DocumentFormat format)
        {
            // A relative name is resolved against the executable path. The text is decoded with
            // the encoding from XHTMLUtils.GetEncoding, and the file's folder becomes the base
            // URI.
            if (Common.IsRelativePath(fileName))
            {
                fileName = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, fileName);
            }
            string sourceFileData;
            using (StreamReader reader = new StreamReader(fileName, XHTMLUtils.GetEncoding(fileName)))
            {
                sourceFileData = reader.ReadToEnd();
            }
            // _fileName is set only after a successful load; the string overload clears it as
            // well.
            _fileName = null;
            string dir = Path.GetDirectoryName(fileName);
            bool res = LoadDocument(sourceFileData, Common.ConvertPathToUri(dir, null), autoFix, format);
            if (res)
            {
                _fileName = fileName;
            }
            return res;
        }

        internal bool NewDocument()
        {
            bool result = false;
            // Any exception is swallowed and reported as false. When PromptUserToSaveChanges
            // returns false, nothing is loaded and focus returns to the control.
            try
            {
                if (PromptUserToSaveChanges())
                    result = LoadXml(GetNewDocumentHTML(), (Uri)null);
                else
                    Focus();
            }
            catch { }
            return result;
        }

        internal bool OpenDocument()
        {
            bool result = false;
            try
            {
                if (PromptUserToSaveChanges())
                {
                    string fileName = GetFileNameToOpenDocument();
                    // A null or empty name from GetFileNameToOpenDocument leaves the current
                    // document in place and returns false.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        result = LoadDocument(fileName, true, Common.GetDocumentFormat(fileName));
                    }
                }
                else
                {
                    Focus();
                }
            }
            catch { }
            return result;
        }

        internal bool SaveDocument(string fileName)
        {
            bool result = false;
            // An empty name triggers GetFileNameToSaveDocument. If that also yields no name,
            // nothing is saved and false is returned.
            if (string.IsNullOrEmpty(fileName))
                fileName = GetFileNameToSaveDocument();
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    // The format is chosen from the file name. An exception is shown to the user,
                    // and false is returned.
                    result = SaveDocument(fileName, Common.GetDocumentFormat(fileName));
                }
                catch (Exception ex)
                {
                    ShowMessageBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return result;
        }

        internal bool SaveAs(string fileName)
        {
            Encoding encoding = null;
            // Always saves as XHTML, whatever the extension. Unlike SaveDocument, it leaves
            // _isDirty unchanged.
            bool success = _modeSupport.Save(fileName, _convertToUTF8, out encoding, DocumentFormat.XHTML);
            if (success)
            {
                _fileName = fileName;
            }
            return success;
        }

        internal int GetSelectionStart()
        {
            // Selection offsets are read and written on the design browser's document only,
            // whatever the current mode.
            return Range.GetSelectionStart(_browser.Document);
        }

        internal void SetSelectionStart(int value)
        {
            Range.SetSelectionStart(_browser.Document, value);
        }

        internal Control GetBrowserControl()
        {
            return _browser;
        }

        internal int GetSelectionLength()
        {
            return GetSelectionRange().Text.Length;
        }

        internal void SetSelectionLength(int value)
        {
            Range.SetSelectionLength(_browser.Document, value);
        }

        /// <summary>
        /// Gets the value of this editor instance.
        /// </summary>
        /// <remarks>
        /// Gets the value of this editor. This function does not load anything to the editor.
        /// </remarks>
        /// <returns>Current value of the editor</returns>
        internal string GetValue()
        {
            return _editorXmlDocument.GetValue(true, false);
        }

		#endregion" Methods"
	}
}
