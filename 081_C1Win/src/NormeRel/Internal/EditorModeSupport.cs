/*
 * Switches an editor between Design, Source and Preview views, moving the edited XML document into
 * each view and reading Source edits back into it. Setting Mode stores the old view's selection
 * and calls OnChangeMode. OnChangeMode first parses the source text back into the document when
 * leaving Source, and stops if that fails. LoadDataToBrowser then renders the new view: Design is
 * either reloaded or has its head and body rewritten in place by HtmlTagContentReplacer inside one
 * undo transaction. _nodesInfo maps each XML node to its character range in the source text, so a
 * selection can cross between Source and Design. Save writes the current content as XHTML with a
 * doctype, or as RTF.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using HTML = C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	#region EditorModeSupport

	internal class EditorModeSupport : IDisposable
	{
		#region Class HtmlTagContentReplacer

		/// <summary>
		/// Rebuilds the head and body of a design document that is already loaded, instead of
		/// reloading it, so the whole change forms one history transaction named by the caller.
		/// </summary>
		internal class HtmlTagContentReplacer
		{
			private C1WebBrowserBase	_browser;
			private HTML.IHTMLDocument2 _htmlDocument;

			private string				_transactionName;
			private string				_cssString;
			private XmlDocument			_xmlDocument;

			/// <summary>
			/// The XML is parsed here, with whitespace preserved, so malformed input throws before
			/// Replace touches the browser; the browser's runtime CSS is captured at this point
			/// too.
			/// </summary>
			public HtmlTagContentReplacer(C1WebBrowserBase browser, string transactionName, string htmlString)
			{
				_browser			= browser;
				_htmlDocument		= browser.Document;

				_transactionName	= transactionName;
				_cssString			= browser.CSS;
				_xmlDocument		= new XmlDocument();
				_xmlDocument.PreserveWhitespace = true;
				_xmlDocument.LoadXml(htmlString);
			}
			public void Replace()
			{
				// The transaction is ended in the finally block, so it is closed even when a
				// replacement step throws.
				_browser.Editor.HistoryDesign.StartTransaction(_transactionName);
				try
				{
					// Element actions stay unregistered while head and body elements are removed
					// and recreated, and are registered again after both are done.
					_browser.UnregisterElementActions();
					HTML.IHTMLDocument3			doc = _htmlDocument as HTML.IHTMLDocument3;
					// Only direct children of the root element are examined; head and body are
					// matched ignoring case, and any other child is left untouched.
					HTML.IHTMLElementCollection	children = doc.documentElement.children as HTML.IHTMLElementCollection;

					foreach (HTML.IHTMLElement el in children)
					{
						if (string.Compare(el.tagName, "head", true) == 0)
							ReplaceHead(el);
						else if (string.Compare(el.tagName, "body", true) == 0)
							ReplaceBody(el);
					}
					_browser.RegisterElementActions();
				}
				finally
				{
					_browser.Editor.HistoryDesign.EndTransaction();
				}
			}
			private void ReplaceHead(HTML.IHTMLElement head)
			{
				HTML.IHTMLDOMNode htmlHead = head as HTML.IHTMLDOMNode;
				// The live childNodes collection is copied first, because removing nodes while
				// enumerating it would skip nodes.
				List<HTML.IHTMLDOMNode> oldChildren = new List<HTML.IHTMLDOMNode>();
				foreach (HTML.IHTMLDOMNode node in htmlHead.childNodes)
					oldChildren.Add(node);
				foreach (HTML.IHTMLDOMNode node in oldChildren)
					htmlHead.removeChild(node);

				// Style order is fixed: table borders, appearance font and iframe borders come
				// before the document's own head elements; runtime, selection and hyperlink styles
				// come after. By the CSS cascade, later sheets win at equal specificity.
				AddStyle(htmlHead, C1.Win.Xhtml.Const.IDs.TableBordersStyleID, Const.Styles.TableBordersStyle);
				AddStyle(htmlHead, C1.Win.Xhtml.Const.IDs.FontStyleID, _browser.AppearanceCSS ?? string.Empty);
				AddStyle(htmlHead, C1.Win.Xhtml.Const.IDs.IframeBordersStyleID, Const.Styles.IframeBordersStyle);

				System.Xml.XmlNode headNode = XmlNodeHelper.GetHeadElement(_xmlDocument);
				if (headNode != null)
				{
					foreach (XmlNode child in headNode.ChildNodes)
					{
						if (child.NodeType == XmlNodeType.Element)
						{
							// Each head element is recreated from its tag name and attributes.
							// Only style (as CSS text) and title (as inner text) also get their
							// content.
							HTML.IHTMLElement element = _htmlDocument.createElement(child.Name);
							foreach (XmlAttribute attr in child.Attributes)
								element.setAttribute(attr.Name, attr.Value, 0);
							htmlHead.appendChild(element as HTML.IHTMLDOMNode);

							if (string.Compare(child.Name, "style", true) == 0)
							{
								XmlAttribute attr = child.Attributes["type"];
								if (attr != null && string.Compare(attr.Value, "text/css", true) == 0)
								{
									HTML.IHTMLStyleSheetsCollection	styleSheets = _htmlDocument.styleSheets as HTML.IHTMLStyleSheetsCollection;
									// The style element just appended is expected to be the last
									// stylesheet, so its CSS is set through GetLastStyleSheet.
									// This is done only for type text/css, and only when the
									// collection is not empty.
									if (styleSheets.length > 0)
										Common.GetLastStyleSheet(styleSheets).cssText = child.InnerText;
								}
							}
							else if (string.Compare(child.Name, "title", true) == 0)
								element.innerText = child.InnerText;
						}
					}
					XmlAttribute idAttr = headNode.Attributes["id"];
					// The head id is copied only when the XML gives a non-empty value.
					if (idAttr != null && !string.IsNullOrEmpty(idAttr.Value))
						head.id = idAttr.Value;
				}
				// The runtime style is added only if the browser had CSS when this object was
				// built; the selection style is added with empty text.
				if (!string.IsNullOrEmpty(_cssString))
					AddStyle(htmlHead, C1.Win.Xhtml.Const.IDs.RuntimeStyleID, _cssString);
				AddStyle(htmlHead, C1.Win.Xhtml.Const.IDs.CustomSelectionStyleID, string.Empty);
				AddStyle(htmlHead, C1.Win.Xhtml.Const.IDs.CustomHyperlinkStyleID, Const.Styles.CustomHyperlinkStyle);
				_browser.RefreshStyleForCustomBookmarkTags();
			}
			private void ReplaceBody(HTML.IHTMLElement body)
			{
				// Without a body in the XML, the design body is left unchanged.
				XmlElement bodyNode = XmlNodeHelper.GetBodyElement(_xmlDocument);
				if (bodyNode == null)
					return;

				HTML.IHTMLTxtRange range = CreateBodyRange(body);
				try
				{
					// Pasting into a range that covers only the body's inside replaces its content
					// but keeps the body element itself. The range is released in finally even if
					// the paste throws.
					range.pasteHTML(bodyNode.InnerXml);
				}
				finally
				{
					Common.ReleaseComObject(range);
					range = null;
				}

				try
				{
					// If copying all attributes throws, only the id is carried over.
					Common.CopyAttributesFromXmlToHTML(bodyNode, body);
				}
				catch
				{
					XmlAttribute idAttr = bodyNode.Attributes["id"];
					if (idAttr != null && !string.IsNullOrEmpty(idAttr.Value))
						body.id = idAttr.Value;
				}
			}
			/// <summary>
			/// Places two markup pointers just after the body's start tag and just before its end
			/// tag, then moves a new text range onto them. Only the pointers are released here; the
			/// returned range belongs to the caller, and ReplaceBody releases it.
			/// </summary>
			private HTML.IHTMLTxtRange CreateBodyRange(HTML.IHTMLElement body)
			{
				HTML.IHTMLTxtRange		result = Common.CreateHTMLRange(_htmlDocument);
				HTML.IMarkupServices	markup = _htmlDocument as HTML.IMarkupServices;
				HTML.IMarkupPointer		startPointer;
				HTML.IMarkupPointer		endPointer;

				markup.CreateMarkupPointer(out startPointer);
				markup.CreateMarkupPointer(out endPointer);

				try
				{
					startPointer.MoveAdjacentToElement(body, C1.Win.NormeRel.Internal.HTML.PointerAdjacency.POINTER_ADJACENCY_AfterBegin);
					endPointer.MoveAdjacentToElement(body, C1.Win.NormeRel.Internal.HTML.PointerAdjacency.POINTER_ADJACENCY_BeforeEnd);
					markup.MoveRangeToPointers(startPointer, endPointer, result);

					return result;
				}
				finally
				{
					Common.ReleaseComObject(startPointer);
					startPointer = null;
					Common.ReleaseComObject(endPointer);
					endPointer = null;
				}
			}
			/// <summary>
			/// Appends an empty style element with the given id and type, then sets its CSS through
			/// the last stylesheet. The element, collection and sheet references are released; the
			/// head node stays the caller's.
			/// </summary>
			private void AddStyle(HTML.IHTMLDOMNode head, string id, string css)
			{
				HTML.IHTMLElement element = _htmlDocument.createElement("style");
				element.setAttribute("id", id, 0);
				element.setAttribute("type", "text/css", 0);
				HTML.IHTMLDOMNode node = element as HTML.IHTMLDOMNode;
				head.appendChild(node);
				HTML.IHTMLStyleSheetsCollection styleSheets = _htmlDocument.styleSheets as HTML.IHTMLStyleSheetsCollection;
				HTML.IHTMLStyleSheet sheet = Common.GetLastStyleSheet(styleSheets);
				sheet.cssText = css;
				Common.ReleaseComObject(element);
				Common.ReleaseComObject(styleSheets);
				Common.ReleaseComObject(sheet);
			}
		}
		#endregion

		#region Events

		public event BeforeModeChangeEventHandler OnBeforeModeChanged;
		public event CancelEventHandler OnBeforeSave;
		public event EventHandler OnSave;

		#endregion

		#region Fields

		private NormeRel											_editor;
		private EditorMode											_mode;
		private string												_path;
		private Uri													_uri;
		/// <summary>
		/// Hash of the source text taken when the Source view is filled; ReadDataFromSource
		/// compares against it to detect edits.
		/// </summary>
		private int													_sourceHtmlHash;
		private EditorXmlDocument									_document;		// edited document
		/// <summary>
		/// Filled while building the source text and read by FindPointerInfo to turn a character
		/// position into a node.
		/// </summary>
		private Dictionary<XmlNode, XmlNodeInfo>					_nodesInfo;		// information about positions of xml nodes in html source
		/// <summary>
		/// Set when a non-Design view is loaded or source edits are read back; the next non-forced
		/// Design load then rewrites head and body in place.
		/// </summary>
		private bool												_designRequiredReload;
		private Range												_designSelection;
		private XmlNodeInfo											_sourceSelection;
		private bool												_noWrap;
		private SourceHTMLHighlighter								_highlighter;
		private string												_sourceHtml;
		private EditorMode											_prevMode;
		/// <summary>
		/// Version name saved on entering Source; it names the replacer's history transaction when
		/// returning to Design.
		/// </summary>
		private string												_transactionName;
		/// <summary>
		/// Set by a Source-mode save to another directory; it forces the next Design load to be a
		/// full reload.
		/// </summary>
		private bool												_pathChanged = false;

		/// <summary>
		/// Blocks reentrant Mode changes while a switch is in progress.
		/// </summary>
		private bool												_lockChangeMode;

		#endregion

		#region Constructors

		public EditorModeSupport(NormeRel editor, EditorXmlDocument document)
		{
			_editor					= editor;
			_document				= document;

			_nodesInfo				= new Dictionary<XmlNode, XmlNodeInfo>();
			_prevMode				= EditorMode.Design;
			_mode					= EditorMode.Design;
			_path					= string.Empty;
			_designRequiredReload	= false;
			_designSelection		= null;
			_sourceSelection		= new XmlNodeInfo();
			_highlighter			= new SourceHTMLHighlighter(editor);
			_sourceHtml				= string.Empty;
			_transactionName		= null;
		}

		#endregion Constructors

		#region IDisposable

		/// <summary>
		/// Only stops the highlighter's change listening.
		/// </summary>
		public void Dispose()
		{
			if (_highlighter != null)
				_highlighter.EndChangeListening();
		}

		#endregion IDisposable
		
		#region Properties

		public string Path
		{
			get { return _uri == null ? string.Empty : _uri.IsFile ? _uri.LocalPath : _uri.ToString();}
		}

		public Uri Uri
		{
			get { return _uri; }
			set { _uri = value; }
		}

		public EditorMode Mode
		{
			get
			{
				return _mode;
			}
			set
			{
				// Setting the same mode, or setting it during a switch, does nothing.
				if (_mode != value && !_lockChangeMode)
				{
					_lockChangeMode = true;
					try
					{
						// At design time only visibility changes; no content is moved between
						// views.
						if (_editor.DesignMode)
							// Design Mode
						{
							_prevMode = _mode;
							_mode = value;
							SetBrowserVisibility(_mode);
						}
						else
							// Run time
						{
							// The old view's selection is stored first. If OnChangeMode returns
							// false, as when source text fails to parse, the mode and views stay
							// as they were.
							StoreCurrentSelection(_mode);
							if (OnChangeMode(_mode, value))
							{
								_prevMode = _mode;
								_mode = value;
								SetBrowserVisibility(_mode);
								RestoreSelection(_mode);
								if (_mode == EditorMode.Design)
								{
									// RestoreSelection has already used the source selection, so
									// it is marked invalid (-1). Entering Source drops the design
									// selection instead.
									_sourceSelection.Start	= _sourceSelection.End	= -1;
									_editor.CommentSupport.RefreshSelection();
								}
								else if (_mode == EditorMode.Source)
								{
									_designSelection = null;
								}	
							}
						}
					}
					finally
					{
						_lockChangeMode = false;
					}
				}
			}
		}

		/// <summary>
		/// http://support.microsoft.com/kb/555557/en-us
		/// </summary>
		public bool NoWrap
		{
			get {return _noWrap;}
			set 
			{
				if (_noWrap != value)
				{
					_noWrap = value;
					// Word wrap is the inverse of NoWrap and is pushed to the source view only on
					// a change.
					SetNoWrap(_noWrap);
				}
			}
		}

		#endregion

		#region Methods

		public void SetBrowserVisibility(EditorMode mode)
		{
			// Exactly one of the three views is visible.
			_editor.Design.Visible			= (mode == EditorMode.Design);
			_editor.SourceContainer.Visible	= (mode == EditorMode.Source);
			_editor.Preview.Visible			= (mode == EditorMode.Preview);
		}

		public void LoadData(EditorMode mode)
		{
			// Always a full, forced load. Any non-Design load flags Design for reload. For Source,
			// the hash baseline is taken and the highlighter is stopped before it is started, so
			// it is not listening twice.
			LoadDataToBrowser(mode, mode, true);
			if (mode != EditorMode.Design)
				_designRequiredReload = true;
			if (mode == EditorMode.Source)
			{
				_sourceHtmlHash = GetSourceHtml().GetHashCode();
				SetNoWrap(_noWrap);
				_highlighter.EndChangeListening();
				_highlighter.StartChangeListening();
			}
		}

		/// <summary>
		/// obj is either a file path string or a Stream. Returns false when a subscriber cancels or
		/// the user cancels the validation prompt.
		/// </summary>
		public bool Save<T>(T obj, bool convertToUTF8, out Encoding encoding, DocumentFormat format)
		{
			encoding = Encoding.Default;

			bool isXHTML	= format == DocumentFormat.XHTML;
			// ask subscribers to validate before save
			CancelEventArgs e = new CancelEventArgs();
			if (OnBeforeSave != null)
				OnBeforeSave(this, e);
			if (e.Cancel)
				return false;

			bool isStringObj = obj is string; 
			// make path absolute
			string filePath = obj as string;

			// A relative path is resolved against the executable's location.
			if (isStringObj && Common.IsRelativePath(filePath))
				filePath = C1.Win.Xhtml.Common.MakeAbsolutePath(Application.ExecutablePath, false, filePath);

			// True only for a path target whose directory differs, ignoring case, from the current
			// Path.
			bool pathChanged = isStringObj && string.Compare(Path, System.IO.Path.GetDirectoryName(filePath), true) != 0;
			bool convertedToRelative = false;
			System.Xml.XmlDocument xmlDoc = null;

			string html = string.Empty;
			if (_mode != EditorMode.Source)
			{
				// Document paths are made relative to the target file before the text is produced.
				// After a directory change, Uri moves and Design reloads so relative resources
				// resolve from the new place.
				if (isStringObj)
					_editor.XMLValidator.ConvertPathsToRelative(_document.Document.DocumentElement, _editor.FileName ?? _editor.DocPath, filePath, ref convertedToRelative);
				html = GetDesignHtml();
				if (pathChanged)
				{
					Uri = Common.ConvertPathToUri(System.IO.Path.GetDirectoryName(filePath), Uri);
					_editor.Design.LoadFromString(_document.GetValue(false, true), Uri);
					_editor.CommentSupport.Reload();
				}
			}
			else
			{
				html = GetSourceHtml();
				if (isStringObj)
				{
					bool hasWarnings;
					// Source text is run through the fixer. Warnings prompt Yes/No/Cancel: Yes
					// makes paths relative and forces a reload of the source view from the fixed
					// document; No saves the text as typed.
					xmlDoc = _editor.XMLValidator.Fix(html, out hasWarnings);
					DialogResult result = DialogResult.Yes;
					if (hasWarnings)
						result = _editor.ShowMessageBox(StringResources.sPromptsToSaveChangesWithValidationErrors, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (result == DialogResult.Cancel)
						return false;
					if (result == DialogResult.Yes)
					{
						_editor.XMLValidator.ConvertPathsToRelative(xmlDoc.DocumentElement, _editor.FileName, filePath, ref convertedToRelative);
						convertedToRelative = true;
					}
				}
				if (pathChanged)
				{
					Uri = Common.ConvertPathToUri(System.IO.Path.GetDirectoryName(filePath), Uri);
					_pathChanged = true;
				}
				if (convertedToRelative)
				{
					ReloadSourceBrowser(xmlDoc);
					// After reloading, the text is read again so the file matches what the source
					// view shows.
					html = GetSourceHtml();
				}
			}

			if (isXHTML)
			{
				// With UTF-8 conversion, a BOM is written unless SaveWithoutBOM; otherwise the
				// encoding is taken from the text itself.
				encoding = convertToUTF8 ? new UTF8Encoding(!_editor.SaveWithoutBOM) : XHTMLUtils.GetEncodingFromText(html, _editor.SaveWithoutBOM);
				XmlTextWriter writer = (isStringObj ? new XmlTextWriter(filePath, encoding) : new XmlTextWriter(obj as Stream, encoding));
				writer.WriteStartDocument();
				writer.WriteWhitespace("\r");
				if (_editor.XhtmlType == XhtmlType.Transitional)
				writer.WriteDocType("html", 
									"-//W3C//DTD XHTML 1.0 Transitional//EN",
									"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"
									, null);
				else
				{
					writer.WriteDocType("html", 
						"-//W3C//DTD XHTML 1.1//EN",
						"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd"
						, null);
				}
				writer.WriteWhitespace("\r");
				writer.WriteRaw(html);
				writer.Flush();
				// Only a writer opened on a file path is closed; a caller's stream is flushed and
				// left open.
				if (isStringObj)
					writer.Close();
			}
			else
			{
				// The non-XHTML format writes RTF converted from the HTML using ASCII; the
				// encoding output then stays Encoding.Default.
				XmlTextWriter writer = (isStringObj ? new XmlTextWriter(filePath, Encoding.ASCII) : new XmlTextWriter(obj as Stream, Encoding.ASCII));

				string result = RtfConverter.ConvertToRTF(html);
				writer.WriteRaw(result);
				writer.Flush();
				if (isStringObj)
					writer.Close();
			}

			// The source modified flag is cleared only after a successful write, then subscribers
			// are told.
			if (_mode == EditorMode.Source)
				_editor.Source.Modified = false;
			if (OnSave != null)
				OnSave(this, EventArgs.Empty);
			return true;
		}

		public bool Validate()
		{
			// Only Source mode checks XML; the other modes report valid.
			return _mode != EditorMode.Source ? true : _editor.Source.ValidateXml();
		}

		public void Fix()
		{
			if (_mode != EditorMode.Source)
				return;
			_editor.ShowValidateErrors(null);
			string html = GetSourceHtml();
			bool hasWarnings;
			// The source view is reloaded only when the fixer reported warnings; otherwise the
			// text stays as it is.
			XmlDocument xmlDoc = _editor.XMLValidator.Fix(html, out hasWarnings);
			if (!hasWarnings)
				return;
			ReloadSourceBrowser(xmlDoc);
		}

		#endregion Methods

		#region Private stuff

		private void ReloadSourceBrowser(XmlDocument xmlDocument)
		{
			// The selection is kept as character positions across the reload, and a changed event
			// is raised afterwards.
			StoreCurrentSelection(EditorMode.Source);
			string html	= GetHtmlForSourceEditor(xmlDocument, false);
			_nodesInfo.Clear();
			_editor.Source.Reload(html);
			SetNoWrap(_noWrap);
			_highlighter.EndChangeListening();
			_highlighter.StartChangeListening();
			RestoreSelection(EditorMode.Source);
			_editor.Source.Focus();
			_editor.RaiseOnChanged(new DocumentChangedEventArgs(true));
		}

		#region Load data to browser

		private void LoadDataToBrowser(EditorMode currentMode, EditorMode newMode, bool force)
		{
			string			html		= string.Empty;
			Uri				docUri		= null;
			C1WebBrowserBase browser	= null;

			if (newMode == EditorMode.Design)
			{
				browser = _editor.Design;
				// Design and Preview request different GetValue flags; Preview is converted to
				// HTML only after subscribers have seen it.
				html	= _document.GetValue(false, true);
				docUri	= Uri;
			}
			else if (newMode == EditorMode.Source)
			{
				_nodesInfo.Clear();
				// Saves a version on entering Source and keeps its name for the transaction used
				// when returning to Design.
				_transactionName	= _document.SaveVersion(StringResources.sTransactionSourceModeChanges, true, false);
				_sourceHtml			= GetHtmlForSourceEditor(_document.Document, true);
				html				= _sourceHtml;
				docUri				= null;
			}
			else if (newMode == EditorMode.Preview)
			{
				browser = _editor.Preview;
				html	= _document.GetValue(true, false);
				docUri	= Uri;
			}
			// for comments
			if (OnBeforeModeChanged != null)
			{
				BeforeModeChangeEventArgs args = new BeforeModeChangeEventArgs(newMode, html);
				OnBeforeModeChanged(this, args);
				// Subscribers may replace the HTML; the replaced text is what gets loaded.
				html = args.HtmlString;
			}

			if (newMode == EditorMode.Preview)
				html = _editor.XMLValidator.ConvertToHTML(html, false, false);

			if (newMode == EditorMode.Design)
			{
				// A full load happens when forced, after a path change, or when no document exists
				// yet. Otherwise content is rewritten in place only when flagged, and is left as
				// it is when not flagged.
				if (force || _pathChanged || browser.Document == null)
				{
					_pathChanged = false;
					browser.LoadFromString(html, docUri);
				}
				else
				{
					if (_designRequiredReload)
					{
						try
						{
							browser.LockNotifyChanges();
							HtmlTagContentReplacer replacer	= new HtmlTagContentReplacer(browser, _transactionName, html);
							replacer.Replace();
							// Change notifications stay locked during the rewrite. In finally, the
							// flag is cleared and notifications are unlocked even if the rewrite
							// throws.
							_document.SaveVersion(StringResources.sTransactionSourceModeChanges, false, true); // eliminates redundant versions
							_document.CleanUnusedVersions();
							browser.RaiseOnDocumentContentReloaded();
						}
						finally
						{
							_designRequiredReload = false;
							browser.UnlockNotifyChanges();
						}
					}
				} 
				// Comments are reloaded after every Design load, whether it was a full load, a
				// rewrite or neither.
				_editor.CommentSupport.Reload();
			}
			else if (newMode == EditorMode.Source)
				_editor.Source.LoadHtml(html);
			else
				browser.LoadFromString(html, docUri);
		}

		#endregion Load data to browser

		#region Read data from source

		private bool ReadDataFromSource()
		{
			bool successfulLoad = true;
			string html	= GetSourceHtml();
			// Equal hashes count as unchanged text, and no parse happens then. On a change, both
			// selections are reset because old positions no longer match the text.
			if (html.GetHashCode() != _sourceHtmlHash)
			{
				_sourceSelection.Start = _sourceSelection.End = -1;
				_designSelection = null;
				_designRequiredReload = true;
				_sourceHtmlHash = 0;
				_document.Lock();
				// The document stays locked while it is refilled. A failed parse marks errors in
				// the source view and returns false, which aborts the mode change.
				successfulLoad = _editor.XMLValidator.LoadXmlDocument(_document.Document, html, false, true, ConvertExtraWhitespacesMode.ToNBSP);
				if (!successfulLoad)
				{
					// we should "mark" error nodes
					_editor.Source.UpdateErrors();
				} 
				else
					_editor.XMLValidator.SetIDs(_document.Document);
				_document.Unlock();
				_editor.RestrictMaxLength();
			}
			return successfulLoad;
		}

		#endregion Read data from source

		#region OnChangeMode

		private bool OnChangeMode(EditorMode currentMode, EditorMode newMode)
		{
			// Source is read back before anything else, so a parse failure leaves every view
			// untouched.
			if (currentMode == EditorMode.Source)
			{
				bool res = ReadDataFromSource();
				if (!res)
					return false;
			}

			LoadDataToBrowser(currentMode, newMode, false);

			if (newMode == EditorMode.Source)
			{
				_editor.ShowValidateErrors(null);
				// The new source text becomes the baseline for detecting edits on the way out.
				_sourceHtmlHash = GetSourceHtml().GetHashCode();
				SetNoWrap(_noWrap);
			}
			if (currentMode == EditorMode.Preview)
				_editor.Preview.LoadFromString(string.Empty, null);
			if (newMode == EditorMode.Source)
				_highlighter.StartChangeListening();
			else if (currentMode == EditorMode.Source)
				_highlighter.EndChangeListening();

			return true;
		}

		#endregion OnChangeMode

		#region Selection stuff

		/// <summary>
		/// Remembers current selection for sourceEditor and for designEditor
		/// </summary>
		/// <param name="mode"></param>
		private void StoreCurrentSelection(EditorMode mode)
		{
			// Preview keeps no selection.
			if (mode == EditorMode.Design)
				_designSelection = _editor.GetSelectionRange();
			else if (mode == EditorMode.Source)
				_sourceSelection = _editor.Source.GetTextSelection();
		}

		/// <summary>
		/// Restores selection after change mode
		/// </summary>
		/// <param name="mode"></param>
		private void RestoreSelection(EditorMode mode)
		{
			if (mode == EditorMode.Design)
			{
				// Coming from Source, the start and end character positions are mapped to nodes
				// and offsets. If either node is missing, nothing is selected; a comment node at
				// either end moves the caret to the document start instead.
				if (_sourceSelection.IsValid)			// Source -> Design
				{
					XmlNode start = null;
					XmlNode end = null;
					long startOffset = 0;
					long endOffset = 0;

					FindPointerInfo(_sourceSelection.Start, out start, out startOffset);
					FindPointerInfo(_sourceSelection.End, out end, out endOffset);

					if (start != null && end != null)
					{
						if (start.NodeType != XmlNodeType.Comment && end.NodeType != XmlNodeType.Comment)
						{
							C1TextPointer startPointer = GetStartMarkupPointer(start, startOffset);
							C1TextPointer endPointer = GetEndMarkupPointer(end, endOffset);

							if (startPointer != null && endPointer != null)
							{
								_designSelection = new Range(_editor, startPointer, endPointer);
								_designSelection.Select();
							}
						}
						else
							Common.GotoBeginning(_editor.Design.Document);
					}
				}
				else
				{
					// Within Design, the stored range is reselected, or the caret goes to the
					// start when none was stored.
					if (_designSelection != null)		// Design -> Design
						_designSelection.Select();
					else
						Common.GotoBeginning(_editor.Design.Document);
				}
			}
			else if (mode == EditorMode.Source)
			{
				_editor.Source.Select(_sourceSelection);
			}
		}

		#endregion Selection stuff

		#region GetHTML

		private string GetSourceHtml()
		{
			return _editor.Source.Html;
		}

		private string GetDesignHtml()
		{
			bool needReload = false;
			// Empty paragraph handling runs under the editor lock. A throwaway map is used
			// afterwards so _nodesInfo is not disturbed.
			_editor.Lock();
			try
			{
				_editor.XMLValidator.ProcessEmptyParagraphTags(_document.Document.DocumentElement, ref needReload);
			}
			finally
			{
				_editor.Unlock();
			}
			return GetHtml(_document.Document, new Dictionary<XmlNode, XmlNodeInfo>(), false);
		}

		private string GetHtmlForSourceEditor(XmlDocument document, bool considerSelection)
		{
			// Without a source web browser, plain text is produced; otherwise the builder also
			// receives both selections when asked.
			if (_editor.Source.WebBrowser == null)
				return GetHtml(document, _nodesInfo, false);

			SourceHTMLBuilder builder = new SourceHTMLBuilder(_editor);
			return builder.Execute(document, _nodesInfo, (considerSelection ? _designSelection : null), (considerSelection ? _sourceSelection : null));
		}

		private string GetHtml(XmlDocument document, Dictionary<XmlNode, XmlNodeInfo> nodesInfo, bool includeDtd)
		{
			// NOTE 'includeDTD' is not used in code (always false)
			SourceHTMLBuilder builder = new SourceHTMLBuilder(_editor);
			string source = builder.Execute(document, nodesInfo, null, null);
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			// The builder output is parsed again, and the text of the body's children gives the
			// source. Children are joined with CRLF and non-breaking spaces become spaces, e.g.
			// two children "a" and "b" give "a\r\nb".
			_editor.XMLValidator.LoadXmlDocument(doc, source, true, false, ConvertExtraWhitespacesMode.Allow, false);
			StringBuilder result = new StringBuilder();
			if (includeDtd && doc.DocumentType != null)
				result.AppendLine(doc.DocumentType.OuterXml);
			XmlNode bodyNode = XmlNodeHelper.GetBodyElement(doc);
			if (bodyNode != null)
			{
				foreach (XmlNode node in bodyNode.ChildNodes)
				{
					result.Append(node.InnerText);
					if (node.NextSibling != null)
						result.Append("\r\n");
				}
				result.Replace(Common.NBSP, " ");
			}
			return result.ToString();
		}

		#endregion GetHTML

		#region SetNoWrap

		private void SetNoWrap(bool noWrap)
		{
			_editor.Source.WordWrap = !noWrap;
		}

		#endregion SetNoWrap

		#region MarkupPointer stuff

		private C1TextPointer GetStartMarkupPointer(XmlNode node, long offset)
		{
			if (node == null || node.ParentNode == null)
				return null;
			if (node.NodeType == XmlNodeType.Text)
				return new C1TextPointer(_editor, node, (int)offset, null, node.Value.Length == offset ? node.NextSibling : null);
			return new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
		}

		private C1TextPointer GetEndMarkupPointer(XmlNode node, long offset)
		{
			if (node == null || node.ParentNode == null)
				return null;
			if (node.NodeType == XmlNodeType.Text)
				return new C1TextPointer(_editor, node, (int)offset, offset == 0 ? node.PreviousSibling : null, null);
			return new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
		}

		private void FindPointerInfo(long pos, out XmlNode node, out long offset)
		{
			node = null;
			offset = 0;
			long minLength = long.MaxValue;
			// Landing in a close tag gives the last text descendant at its end; landing in an open
			// tag gives the first text descendant at 0. Either one stops the scan. Otherwise the
			// smallest containing range, the innermost node, wins.
			foreach (XmlNode key in _nodesInfo.Keys)
			{
				XmlNodeInfo info = _nodesInfo[key];
				if (info.InsideCloseTag(pos))
				{
					node = GetTextChild(key, false) ?? key;
					offset = node.NodeType == XmlNodeType.Text ? node.InnerText.Length : 0;
					break;
				}
				else if (info.InsideOpenTag(pos))
				{
					node = GetTextChild(key, true) ?? key;
					offset = 0;
					break;
				}
				else if (info.Contain(pos) && info.Length < minLength)
				{
					minLength = info.Length;
					node = key;
					if (key.NodeType == XmlNodeType.Text)
					{
						// The offset is relative to the node's start and clamped to the text
						// length, e.g. Start 120 and pos 125 gives 5, or 3 for a three-character
						// text.
						offset = pos - info.Start;
						int length = node.InnerText.Length;
						if (offset > length)
							offset = length;
					}
					else
						offset = 0;
				}
			}

			node = CorrectNode(node);
		}

		private XmlNode CorrectNode(XmlNode node)
		{
			XmlNode result = node;
			while (node != null)
			{
				// The first ancestor-or-self that is head or an object child tag is replaced by
				// its parent, e.g. text in title inside head maps to head's parent. Null and other
				// nodes are returned unchanged.
				if (string.Compare(node.Name, "head", true) == 0 || XmlNodeHelper.IsObjectChildTag(node.Name))
				{
					result = node.ParentNode;
					break;
				}
				node = node.ParentNode; 
			}
			return result;
		}

		private XmlNode GetTextChild(XmlNode node, bool first)
		{
			// Depth-first search from the first or last end for a text node, skipping the contents
			// of standard head elements. Returns a text node, or null when none is found.
			node = (first ? node.FirstChild : node.LastChild);
			while (node != null && node.NodeType != XmlNodeType.Text)
			{
				if (node.HasChildNodes && !Common.StandardHeadXHTMLElements.Contains(node.Name))
				{
					XmlNode child = GetTextChild(node, first);
					if (child != null && child.NodeType == XmlNodeType.Text)
					{
						node = child;
						break;
					}
				}
				node = first ? node.NextSibling : node.PreviousSibling;
			}
			return node;
		}

		#endregion MarkupPointer stiff
		#endregion Private stuff
	}

	#endregion EditorModeSupport
}
