/*
 * Switches a rich-text editor between design, source and preview views while keeping one shared
 * XML document as the model. The Mode setter first saves the selection of the view being left.
 * CanChangeModeTo then commits edited source text back into the XML document and refuses the
 * switch if that text does not parse. LoadData renders the document into the target view, and
 * SetSelection restores the selection by mapping source-text offsets to XML nodes through the
 * _elements table. Save writes the content as XHTML with a doctype, or converts it to RTF.
 * HtmlTagContentReplacer refreshes an already loaded design document in place inside a single undo
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using System.ComponentModel.Design;
using C1.Win.NormeRel.Internal.HTML;
using System.Xml.Schema;
using C1.Win.NormeRel.Internal.Design;
using C1.Win.Util;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Holds the per-mode state. Dispose stops the source highlighter from listening for changes.
	/// </summary>
	internal class EditorModeSupport : IDisposable
	{
		public EditorModeSupport(NormeRel editor, EditorXmlDocument document)
		{
			_editor = editor;
			_document = document;
			_elements = new Dictionary<XmlNode, XmlNodeInfo>();
			// Current and previous mode both start as Design, so a first assignment of Design to
			// Mode does nothing.
			_mode = _prevMode = EditorMode.Design;
			_path = string.Empty;
			_loadHtml = false;
			_selectionRange = null;
			_selectionInfo = new XmlNodeInfo();
			_sourceHighlighter = new SourceHTMLHighlighter(editor);
			_sourceContentString = string.Empty;
			_sourceVersion = null;
			_changeSaveFormat = false;
		}

		protected NormeRel _editor;
		protected EditorMode _mode;
		protected string _path;
		protected Uri _uri;
		/// <summary>
		/// Hash of the source text taken when the source view was loaded. ChangeDocumentContent
		/// compares against it to decide whether the text must be parsed back into the document,
		/// and it is reset to zero after a commit.
		/// </summary>
		protected int _sourceContentHashCode;
		protected EditorXmlDocument _document;
		/// <summary>
		/// Maps XML nodes to their text offsets in the generated source view. SearchNodes reads it
		/// to turn source offsets into nodes, and it is cleared before source text is regenerated.
		/// </summary>
		protected Dictionary<XmlNode, XmlNodeInfo> _elements;
		/// <summary>
		/// Set when the design browser may lag behind the XML document. The next non-forced design
		/// load then patches the browser in place instead of leaving it unchanged.
		/// </summary>
		protected bool _loadHtml;
		protected Range _selectionRange;
		protected XmlNodeInfo _selectionInfo;
		/// <summary>
		/// True means word wrapping is off; EnableWordWrap inverts it.
		/// </summary>
		protected bool _noWrap;
		protected SourceHTMLHighlighter _sourceHighlighter;
		protected string _sourceContentString;
		private EditorMode _prevMode;
		/// <summary>
		/// Version name returned when source mode was entered. It is later passed as the undo
		/// transaction name for the in-place design refresh.
		/// </summary>
		private string _sourceVersion;
		/// <summary>
		/// Set by a save-as made in source mode, so the next design load fully reloads the browser
		/// with the new base URI.
		/// </summary>
		private bool _changeSaveFormat;
		/// <summary>
		/// Reentrancy guard: any assignment to Mode made while a switch is already running is
		/// ignored.
		/// </summary>
		private bool _changingModes;

		public void Dispose()
		{
			if(_sourceHighlighter != null)
				_sourceHighlighter.EndChangeListening();
		}

		#region Events
		/// <summary>
		/// Occurs before the mode will be changed.
		/// </summary>
		public event BeforeModeChangeEventHandler OnBeforeModeChanged;

		/// <summary>
		/// Occurs before the save method.
		/// </summary>
		public event CancelEventHandler OnBeforeSave;
		
		/// <summary>
		/// Occurs after document was saved.
		/// </summary>
		public event EventHandler OnSave;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the value, indicating the document path.
		/// </summary>
		public string Path { get { return _uri == null ? null : (_uri.IsFile ? _uri.LocalPath : _uri.ToString()); } }

		/// <summary>
		/// Gets or sets html encoded document URI.
		/// </summary>
		public Uri Uri
		{
			get { return _uri; }
			set { _uri = value; }
		}

		/// <summary>
		/// Gets or sets the value, indicating current editor mode.
		/// </summary>
		public EditorMode Mode
		{
			get 
			{ 
				return _mode; 
			}
			set
			{
				// Assigning the current mode, or assigning during a switch, is a no-op.
				if (_mode == value || _changingModes)
					return;

				_changingModes = true;
				try
				{
					// In the forms designer only the visible pane changes; no content is
					// converted, loaded or reselected.
					if (_editor.DesignMode)
					{
						_prevMode = _mode;
						_mode = value;
						SetBrowserVisibility(_mode);
						return;
					}

					// The outgoing view's selection must be captured before LoadData replaces the
					// content it points into.
					SaveSelection(_mode);

					// If leaving source mode fails to parse the text, CanChangeModeTo returns
					// false and the mode stays as it was.
					if (CanChangeModeTo(_mode, value))
					{
						_prevMode = _mode;
						_mode = value;
						SetBrowserVisibility(_mode);
						SetSelection(_mode);
						// After entering Design, the source offsets are reset to -1 once applied.
						// After entering Source, the design range is dropped, because the source
						// offsets now describe the selection.
						if (_mode == EditorMode.Design)
						{
							_selectionInfo.Start = _selectionInfo.End = -1;
							_editor.CommentSupport.RefreshSelection();
						}
						else if (_mode == EditorMode.Source)
							_selectionRange = null;
					}
				}
				finally
				{
					_changingModes = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether wrapping should be visible in the source editor
		/// </summary>
		public bool NoWrap
		{
			get { return _noWrap; }
			set 
			{
				if (_noWrap != value)
				{
					_noWrap = value;
					// NoWrap true turns the source editor's WordWrap off.
					EnableWordWrap(_noWrap);
				}
			}
		}
		#endregion

        /// <summary>
        /// Sets visibility of browsers in editor.
        /// </summary>
        /// <param name="mode">Editor mode.</param>
        public void SetBrowserVisibility(EditorMode mode)
        {
            // Exactly one of the three panes is visible for a given mode.
            _editor.Design.Visible = (mode == EditorMode.Design);
            _editor.SourceContainer.Visible = (mode == EditorMode.Source);
            _editor.Preview.Visible = (mode == EditorMode.Preview);
        }

        /// <summary>
        /// Setups document content according to mode.
        /// </summary>
        /// <param name="mode">Editor mode.</param>
        public void LoadData(EditorMode mode)
        {
            // A forced load, so the design browser is reloaded from the string rather than
            // patched.
            LoadData(mode, mode, true);
            // After loading Source or Preview, the design browser is flagged for an in-place
            // refresh the next time Design is entered.
            if(mode != EditorMode.Design)
                _loadHtml = true;
            if (mode == EditorMode.Source)
            {
                // This baseline hash lets a later switch out of source mode skip reparsing when
                // nothing was typed.
                _sourceContentHashCode = GetCurrentSourceContentString().GetHashCode();
                EnableWordWrap(_noWrap);
                // Listening is stopped and started again against the newly loaded source text.
                _sourceHighlighter.EndChangeListening();
                _sourceHighlighter.StartChangeListening();
            }
        }

		/// <summary>
		/// Performs saving.
		/// </summary>
		/// <returns>True if the document was just saved; otherwise, false.</returns>
		/// <param name="convertToUTF8">True if the content should be stored encoded by UTF-8, otherwise - false</param>
		/// <param name="format">Xhtml or RTF</param>
		public bool Save<T>(T obj, bool convertToUTF8, out Encoding encoding, DocumentFormat format)
		{
			// Encoding.Default is what the caller receives when a handler cancels the save.
			encoding = Encoding.Default;
            bool XHTML = format == DocumentFormat.XHTML;
            CancelEventArgs e = new CancelEventArgs();
			
			// Raise BeforeSave event
			if (OnBeforeSave != null)
				OnBeforeSave(this, e);

			if (e.Cancel)
				return false;

			// obj is either a file path or a Stream. A relative path is resolved against the
			// executable's location.
			bool isStringHtml = (obj is string);
		    string s = obj as string;
		    if (isStringHtml && Common.IsRelativePath(s))
		    {
		        s = Common.MakeAbsolutePath(Application.ExecutablePath, false, s);
		    }

			// Save-as is detected by comparing, ignoring case, the target's folder with the
			// current document path. For example, Path "C:\Docs" and target "c:\docs\b.html"
			// match, so this is not a save-as.
			bool isSaveAsAction = (isStringHtml && string.Compare(Path, System.IO.Path.GetDirectoryName(s), true) != 0);

            bool pathsFixed = false;
            XmlDocument fixedDocument = null;

            string content = string.Empty;
            // Outside source mode the XML document holds the content. When saving to a path, links
            // are first made relative to the new location.
            if (_mode != EditorMode.Source)
			{
				if (isStringHtml)
				{
					_editor.XMLValidator.ConvertPathsToRelative(_document.Document.DocumentElement, _editor.FileName ?? _editor.DocPath, s, ref pathsFixed);
				}
                content = GetDesignContentString();
				if (isSaveAsAction)
				{
					// The base URI moves to the new folder and the design view is reloaded so
					// relative links resolve from there. Comments are reloaded after the browser.
					Uri = Common.ConvertPathToUri(System.IO.Path.GetDirectoryName(s), Uri);
					_editor.Design.LoadFromString(_document.GetValue(false, true), Uri);
					_editor.CommentSupport.Reload();
				}
			}
			else
			{
                content = GetCurrentSourceContentString();
				if (isStringHtml)
				{
					bool requireMessageBox;
					// Fix returns a repaired document and reports whether the user must be asked
					// about validation problems.
					fixedDocument = _editor.XMLValidator.Fix(content, out requireMessageBox);

					DialogResult result = DialogResult.Yes;
					// Yes saves the repaired content, No saves the text as typed, and Cancel
					// aborts before anything is written.
					if (requireMessageBox)
						result = _editor.ShowMessageBox(StringResources.sPromptsToSaveChangesWithValidationErrors, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (result == DialogResult.Cancel)
						return false;

					if (result == DialogResult.Yes)
					{
						_editor.XMLValidator.ConvertPathsToRelative(fixedDocument.DocumentElement, _editor.FileName, s, ref pathsFixed);
						// pathsFixed is forced true so the repaired document replaces the source
						// text even when no link path changed.
						pathsFixed = true;
					}
				}

                if (isSaveAsAction)
                {
                    Uri = Common.ConvertPathToUri(System.IO.Path.GetDirectoryName(s), Uri);
                    // The design view is not reloaded here; the flag makes the next design load a
                    // full reload with the new URI.
                    _changeSaveFormat = true;
                }
					
                if (pathsFixed)
                {
                    // The source view is rebuilt from the repaired document, and the text is
                    // re-read so the file matches what the editor shows.
                    SetDocumentContent(fixedDocument);
                    content = GetCurrentSourceContentString();
                }
			}

            if (XHTML)
            {
                // UTF-8 is used when requested, with a BOM unless SaveWithoutBOM is set. Otherwise
                // the encoding is taken from the content text itself.
                encoding = convertToUTF8 ? new UTF8Encoding(!_editor.SaveWithoutBOM) : XHTMLUtils.GetEncodingFromText(content, _editor.SaveWithoutBOM);

                XmlTextWriter writer = (obj is string) ? new XmlTextWriter(s, encoding) :
				                           new XmlTextWriter(obj as Stream, encoding);

                writer.WriteStartDocument();
                // A carriage return separates the XML declaration, the doctype and the body.
                writer.WriteWhitespace("\r");

                // XhtmlType picks the XHTML 1.1 doctype; every other value gets XHTML 1.0
                // Transitional.
                if (_editor.XhtmlType == XhtmlType.Xhtml11)
                    writer.WriteDocType("html", "-//W3C//DTD XHTML 1.1//EN", @"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd", null);
                else
                    writer.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", @"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
                
                writer.WriteWhitespace("\r");
                // The content is already serialized markup, so it is written raw without escaping.
                writer.WriteRaw(content);
                writer.Flush();

                // Only a writer opened on a path is closed; a caller's stream is flushed but left
                // open.
                if (obj is string)
                    writer.Close();
            }
            else
            {
                // The RTF branch writes ASCII with no declaration or doctype.
                XmlTextWriter writer = (obj is string) ? new XmlTextWriter(s, Encoding.ASCII) :
                                           new XmlTextWriter(obj as Stream, Encoding.ASCII);
                var rtf = RtfConverter.ConvertToRTF(content);
                writer.WriteRaw(rtf);
                writer.Flush();

                if (obj is string)
                    writer.Close();
            }

			// Only the source editor has a modified flag to clear here.
			if (_mode == EditorMode.Source)
				_editor.Source.Modified = false;

			// Raise OnSave event
			if (OnSave != null)
				OnSave(this, EventArgs.Empty);

			return true;
		}

		/// <summary>
		/// Performs validation.
		/// </summary>
		/// <returns>True if the document is valid, otherwise - false.</returns>
		public bool Validate()
		{
			// Design and preview are always reported valid; only source text is checked.
			if (_mode != EditorMode.Source)
				return true;

			return _editor.Source.ValidateXml();
		}

		/// <summary>
		/// Performs fix action.
		/// </summary>
		public void Fix()
		{
			if (_mode != EditorMode.Source)
				return;

			// Passing null clears the displayed validation errors before the fix runs.
			_editor.ShowValidateErrors(null);

			string content = GetCurrentSourceContentString();

		    bool requireMessageBox;
			XmlDocument fixedDocument = _editor.XMLValidator.Fix(content, out requireMessageBox);

			// When Fix reports nothing that needs attention, the source text is left untouched.
			if (!requireMessageBox)
				return;

			// Replace content of the source editor
			SetDocumentContent(fixedDocument);
		}

		#region Document Saving and Loading
		private void SetDocumentContent(XmlDocument fixedDocument)
		{
			// The selection is saved before and restored after the reload, so the caret returns to
			// the same text offsets.
			SaveSelection(EditorMode.Source);

			string content = GetSourceHtmlString(fixedDocument, false);
			_elements.Clear();
			_editor.Source.Reload(content);
			EnableWordWrap(_noWrap);
			_sourceHighlighter.EndChangeListening();
			_sourceHighlighter.StartChangeListening();

			SetSelection(EditorMode.Source);
			_editor.Source.Focus();

		    // Replacing the source text counts as a document change and is reported to listeners.
		    _editor.RaiseOnChanged(new DocumentChangedEventArgs(true));
		}

		/// <summary>
		/// Renders the shared document into the view for renderMode. force requests a full reload
		/// of the design browser instead of an in-place patch.
		/// </summary>
		private void LoadData(EditorMode mode, EditorMode renderMode, bool force)
		{
			string content = string.Empty;
			Uri uri = null;
			C1WebBrowserBase browser = null;
			if (renderMode == EditorMode.Design)
			{
				browser = _editor.Design;
				content = _document.GetValue(false, true);
				uri = Uri;
			}
			else if (renderMode == EditorMode.Source)
			{
				_elements.Clear();
				// Records a document version before source editing. Its name is later used as the
				// undo transaction for the in-place design refresh.
				_sourceVersion = _document.SaveVersion(StringResources.sTransactionSourceModeChanges, true, false);
				// With saveFormat true, the builder receives the current design range and source
				// selection, and _elements gets the new offsets.
				_sourceContentString = GetSourceHtmlString(_document.Document, true);
				content = _sourceContentString;
				uri = null;
			}
			else if (renderMode == EditorMode.Preview)
			{
				browser = _editor.Preview;
				content = _document.GetValue(true, false);
				uri = Uri;
			}

			// Handlers may replace the HTML string, and the replaced string is what gets loaded.
			if (OnBeforeModeChanged != null)
			{
				BeforeModeChangeEventArgs e = new BeforeModeChangeEventArgs(renderMode, content);
				OnBeforeModeChanged(this, e);
				content = e.HtmlString;
			}

			// Preview content is converted only after the event, so handlers see the unconverted
			// markup.
			if (renderMode == EditorMode.Preview)
				content = _editor.XMLValidator.ConvertToHTML(content, false, false);

			if (renderMode == EditorMode.Design)
			{
				// A full reload happens when forced, after a save-as made in source mode, or when
				// the browser has no document yet.
				if (force || _changeSaveFormat || browser.Document == null)
				{
					_changeSaveFormat = false;
					browser.LoadFromString(content, uri);
				}
                else if (_loadHtml)
                {
                    try
                    {
                        // Change notifications stay locked for the whole patch and are unlocked in
                        // finally even if replacing throws.
                        browser.LockNotifyChanges();
                        HtmlTagContentReplacer replacer = new HtmlTagContentReplacer(browser, _sourceVersion, content);
                        replacer.Replace();
                        // Save versions and clean unused one
                        _document.SaveVersion(StringResources.sTransactionSourceModeChanges, false, true);
                        // A version is saved for the applied changes and unused versions are
                        // discarded after the patch.
                        _document.CleanUnusedVersions();
                        browser.RaiseOnDocumentContentReloaded();
                    }
                    finally
                    {
                        // The flag is cleared even on failure, so a failed patch is not retried on
                        // the next switch.
                        _loadHtml = false;
                        browser.UnlockNotifyChanges();
                    }
                }
				// Comments are reloaded after every design load, including when the browser
				// content was left as it was.
				_editor.CommentSupport.Reload();
			}
			else if (renderMode == EditorMode.Source)
				_editor.Source.LoadHtml(content);
			else
				browser.LoadFromString(content, uri);
		}

		private bool ChangeDocumentContent()
		{
			bool result = true;
			string content = GetCurrentSourceContentString();
			// The text is committed only when its hash differs from the baseline taken on entering
			// source mode.
			bool changed = (content.GetHashCode() != _sourceContentHashCode);
			if (changed)
			{
				// Offsets and the design range refer to the old document, so both are dropped
				// before reparsing.
				_selectionInfo.Start = _selectionInfo.End = -1;
				_selectionRange = null;
				_loadHtml = true;
				_sourceContentHashCode = 0;
				// The document stays locked while it is reloaded from text and its IDs are
				// reassigned.
				_document.Lock();
				// Extra whitespace is converted to non-breaking spaces. On a parse failure, the
				// errors are shown and false blocks the mode change.
				result = _editor.XMLValidator.LoadXmlDocument(_document.Document, content, false, true, ConvertExtraWhitespacesMode.ToNBSP);
				if (result)
					_editor.XMLValidator.SetIDs(_document.Document);
				else
					_editor.Source.UpdateErrors();
				_document.Unlock();
				_editor.RestrictMaxLength();
			}

			return result;
		}
		#endregion

		#region Changing Mode
		private bool CanChangeModeTo(EditorMode prevMode, EditorMode newMode)
		{
			// Leaving source mode commits the typed text first; a parse failure cancels the whole
			// switch.
			if (prevMode == EditorMode.Source && !ChangeDocumentContent())
				return false;

            // This load is not forced, so design is patched only when _loadHtml is set.
            LoadData(prevMode, newMode, false);
			if (newMode == EditorMode.Source)
			{
				_editor.ShowValidateErrors(null);
				_sourceContentHashCode = GetCurrentSourceContentString().GetHashCode();
				EnableWordWrap(_noWrap);
			}
			if (prevMode == EditorMode.Preview)
				_editor.Preview.LoadFromString(string.Empty, null);

			// The highlighter listens only while the source view is active.
			if (newMode == EditorMode.Source)
				_sourceHighlighter.StartChangeListening();
			else if (prevMode == EditorMode.Source)
				_sourceHighlighter.EndChangeListening();

			return true;
		}
		#endregion

		#region Saving and Restoring Selection

		private void SaveSelection(EditorMode mode)
		{
			if (mode == EditorMode.Design)
				_selectionRange = _editor.GetSelectionRange();
			else if (mode == EditorMode.Source)
				_selectionInfo = _editor.Source.GetTextSelection();
		}

		private void SetSelection(EditorMode mode)
		{
			if (mode == EditorMode.Design)
			{
				IHTMLDocument2 doc = null;
				if (_selectionInfo.IsValid)
				{
					XmlNode startNode = null;
					XmlNode endNode = null;
					long startInd = 0;
					long endInd = 0;
					// Each source offset is mapped to a node and an index within that node through
					// _elements.
					SearchNodes(_selectionInfo.Start, out startNode, out startInd);
					SearchNodes(_selectionInfo.End, out endNode, out endInd);

					if (startNode != null && endNode != null)
					{
						// A comment node cannot take a text pointer, so the caret goes to the
						// document's beginning instead.
						if (startNode.NodeType != XmlNodeType.Comment && endNode.NodeType != XmlNodeType.Comment)
						{
							C1TextPointer start = GetTextPointer(startNode, startInd);
							C1TextPointer end = GetEndPosition(endNode, endInd);
							if (start != null && end != null)
							{
								_selectionRange = new Range(_editor, start, end);
								_selectionRange.Select();
							}
						}
						else
						{
							doc = _editor.Design.Document;
							Common.GotoBeginning(doc);  
						}
					}
				}
				else
				{
					// Without source offsets, the saved design range is reselected; failing that,
					// the caret goes to the beginning.
					if (_selectionRange != null)
					{
						_selectionRange.Select();
					}
					else
					{
						doc = _editor.Design.Document;
						Common.GotoBeginning(doc);  
					}
				}
			}
			else if (mode == EditorMode.Source)
				_editor.Source.Select(_selectionInfo);
		}

		#endregion

		#region Content string Properties

		private string GetCurrentSourceContentString()
		{
			return _editor.Source.Html;
		}

		private string GetDesignContentString()
		{
			bool converted = false;
            _editor.Lock();
            try
            {
                // Empty paragraph tags are processed under the editor lock before serialization;
                // the converted flag is not used.
                _editor.XMLValidator.ProcessEmptyParagraphTags(_document.Document.DocumentElement, ref converted);
            }
            finally
            {
                _editor.Unlock();
            }
			
			// A throwaway dictionary keeps the source view's offsets in _elements untouched by
			// this serialization.
			var content =  GetSourceHtmlString(_document.Document, new Dictionary<XmlNode, XmlNodeInfo>(), false);
            return content;
		}

		private string GetSourceHtmlString(XmlDocument doc, bool saveFormat)
		{
			// Without a source browser, plain text is extracted directly, still passing _elements
			// to the builder.
			if (_editor.Source.WebBrowser == null)
				return GetSourceHtmlString(doc, _elements, false);

			SourceHTMLBuilder builder = new SourceHTMLBuilder(_editor);
			// The selection is handed to the builder only when saveFormat is set.
			return builder.Execute(doc, _elements, saveFormat ? _selectionRange : null, saveFormat ? _selectionInfo : null);
		}

		/// <summary>
		/// The builder produces markup, which is parsed again. The inner text of each body child is
		/// then joined with CRLF. For example, body children "A" and "B" give "A\r\nB", and
		/// non-breaking spaces become ordinary spaces.
		/// </summary>
		private string GetSourceHtmlString(XmlDocument doc, Dictionary<XmlNode, XmlNodeInfo> elements, bool addDoctype)
		{
			SourceHTMLBuilder builder = new SourceHTMLBuilder(_editor);
			string source = builder.Execute(doc, elements, null, null);
			XmlDocument xmlSource = new XmlDocument();
			xmlSource.PreserveWhitespace = true;
			_editor.XMLValidator.LoadXmlDocument(xmlSource, source, true, false, ConvertExtraWhitespacesMode.Allow, null, false);
			StringBuilder result = new StringBuilder();
			// The doctype line is prepended only when requested and present.
			if (addDoctype && xmlSource.DocumentType != null)
                result.AppendLine(xmlSource.DocumentType.OuterXml);

			XmlElement body = XmlNodeHelper.GetBodyElement(xmlSource);
			if (body != null)
			{
                foreach (XmlNode node in body.ChildNodes)
				{
					result.Append(node.InnerText);
                    if (node.NextSibling != null)
                        result.Append("\r\n");
				}
				result.Replace(Common.NBSP, " ");
			}

			return result.ToString();
		}
		#endregion

		#region Word Wrapping
		private void EnableWordWrap(bool value)
		{
			_editor.Source.WordWrap = !value;
		}
		#endregion

		#region Search Selection in XML
		/// <summary>
		/// A node without a parent yields null, and no selection is made. For a text node the
		/// pointer sits at the character offset, and the next sibling is supplied when the offset
		/// equals the text length. For any other node the pointer is built on the parent with the
		/// node's neighbours, the previous sibling falling back to the parent.
		/// </summary>
		private C1TextPointer GetTextPointer(XmlNode node, long index)
		{
			if (node == null || node.ParentNode == null)
				return null;

			if (node.NodeType == XmlNodeType.Text)
				return new C1TextPointer(_editor, node, (int)index, null, node.Value.Length == index ? node.NextSibling : null);

			return new C1TextPointer(_editor, node.ParentNode, 0, node.PreviousSibling ?? node.ParentNode, node);
		}

		/// <summary>
		/// This mirrors GetTextPointer for the end position. An offset of zero supplies the
		/// previous sibling, and a non-text node is passed with its next sibling, falling back to
		/// the parent.
		/// </summary>
		private C1TextPointer GetEndPosition(XmlNode node, long index)
		{
			if (node == null || node.ParentNode == null)
				return null;

			if (node.NodeType == XmlNodeType.Text)
				return new C1TextPointer(_editor, node, (int)index, index == 0 ? node.PreviousSibling : null, null); 

			return new C1TextPointer(_editor, node.ParentNode, 0, node, node.NextSibling ?? node.ParentNode);
		}

		/// <summary>
		/// A hit inside a closing tag picks the last text leaf with its index at the end. A hit
		/// inside an opening tag picks the first text leaf at index 0; both cases stop the search.
		/// Otherwise the smallest range containing the offset wins, and the text index is the
		/// offset minus the start, clamped to the text length. For example, start 120 and offset
		/// 125 give index 5.
		/// </summary>
		private void SearchNodes(long selection, out XmlNode node, out long ind)
		{
			node = null;
			ind = 0;
			long minLength = Int64.MaxValue;
			foreach (XmlNode resNode in _elements.Keys)
			{
				XmlNodeInfo resInfo = _elements[resNode];
				if (resInfo.InsideCloseTag(selection))
				{
					node = GetLeaf(resNode, false) ?? resNode;
					ind = node.NodeType == XmlNodeType.Text ? node.InnerText.Length : 0;
					break;
				}
				else if (resInfo.InsideOpenTag(selection))
				{
					node = GetLeaf(resNode, true) ?? resNode;
					ind = 0;
					break;
				}
				else if (resInfo.Contain(selection) && resInfo.Length < minLength)
				{
					minLength = resInfo.Length;
					node = resNode;
					if (resNode.NodeType == XmlNodeType.Text)
					{
						ind = selection - resInfo.Start;
						int length = node.InnerText.Length;
						if (ind > length)
							ind = length;
					}
					else
						ind = 0;
				}
			}

			// A result inside head or an object child is lifted out of it.
			node = GetClosestSubstitution(node);
		}

		/// <summary>
		/// Walks from the node up through its ancestors to the first one named head (any case) or
		/// recognised as an object child tag, and returns that one's parent. For example, a text
		/// node inside a title within head returns head's parent. If none matches, the node itself
		/// is returned.
		/// </summary>
		private XmlNode GetClosestSubstitution(XmlNode node)
		{
			XmlNode res = node;
			while(node != null)
			{
				if (string.Compare(node.Name, "head", true) == 0 || XmlNodeHelper.IsObjectChildTag(node.Name))
				{
					res = node.ParentNode;
					break;
				}
				node = node.ParentNode;
			}

			return res;
		}

		/// <summary>
		/// Scans children from the first or the last one, descending into any child except standard
		/// head elements. Returns the first text node found, or null, in which case callers fall
		/// back to the node itself.
		/// </summary>
		private XmlNode GetLeaf(XmlNode node, bool isFirst)
		{
			node = isFirst ? node.FirstChild : node.LastChild;
			while (node != null && node.NodeType != XmlNodeType.Text)
			{
				if (node.HasChildNodes && !Common.StandardHeadXHTMLElements.Contains(node.Name))
				{
					XmlNode foundLeaf = GetLeaf(node, isFirst);
					if (foundLeaf != null && foundLeaf.NodeType == XmlNodeType.Text)
					{
						node = foundLeaf;
						break;
					}
				}
				node = isFirst ? node.NextSibling : node.PreviousSibling;
			}

			return node;
		}
		#endregion

		#region HTML Replacer
		/// <summary>
		/// Refreshes the live design document from an XHTML string without navigating: head is
		/// rebuilt and body content is pasted.
		/// </summary>
		internal class HtmlTagContentReplacer
		{
			private C1WebBrowserBase _browser;
			private IHTMLDocument2 _doc;
			private string _transactionName;
			private string _css;
			private XmlDocument _xDoc;
			public HtmlTagContentReplacer(C1WebBrowserBase browser, string transactionName, string htmlString)
			{
				_browser = browser;
				_transactionName = transactionName;
				_doc = browser.Document;
				_css = browser.CSS;
				_xDoc = new XmlDocument();
				_xDoc.PreserveWhitespace = true;
				// LoadXml throws on malformed markup, before the browser is touched.
				_xDoc.LoadXml(htmlString);
			}

            public void Replace()
			{
				// The whole replacement is one undo step; EndTransaction runs in finally.
				_browser.Editor.HistoryDesign.StartTransaction(_transactionName);
				try
				{
					// Element actions are unregistered while nodes are rebuilt and registered
					// again afterwards.
					_browser.UnregisterElementActions();
					IHTMLElement html = (_doc as IHTMLDocument3).documentElement;
					IHTMLElementCollection htmlChildren = html.children as IHTMLElementCollection;
					foreach (IHTMLElement child in htmlChildren)
					{
                        // Update controls in <head> and those that eventually exists in <body>
						if (string.Compare(child.tagName, "head", true) == 0)
							FillHEAD(child);
						else if (string.Compare(child.tagName, "body", true) == 0)
							FillBODY(child);
					}
					_browser.RegisterElementActions();
				}
				finally
				{
					_browser.Editor.HistoryDesign.EndTransaction();
				}
			}
			
			// Fill <head></head> element
			private void FillHEAD(IHTMLElement element)
			{
				IHTMLDOMNode elmNode = element as IHTMLDOMNode;
                // 1. Remove all children
                IHTMLDOMChildrenCollection elmChildren = elmNode.childNodes;
				// Children are copied to a list first, because removing them while enumerating the
				// live collection would skip nodes.
				List<IHTMLDOMNode> oldChildren = new List<IHTMLDOMNode>();
				foreach (IHTMLDOMNode child in elmChildren)
					oldChildren.Add(child);
				foreach (IHTMLDOMNode child in oldChildren)
					elmNode.removeChild(child);

			    // 2. Add our internal styles which are required for DesignMode.
                AddStyleSheet(elmNode, Const.IDs.TableBordersStyleID, Const.Styles.TableBordersStyle);
                // The internal design-mode style sheets come before the document's own styles, and
                // the sheets added later follow them in the cascade.
                AddStyleSheet(elmNode, Const.IDs.FontStyleID, _browser.AppearanceCSS ?? string.Empty);
                AddStyleSheet(elmNode, Const.IDs.IframeBordersStyleID, Const.Styles.IframeBordersStyle);

				// 3. Fill with children that were saved from first load
                XmlNode head = XmlNodeHelper.GetHeadElement(_xDoc);
				if (head != null)
				{
					foreach (XmlNode child in head.ChildNodes)
					{
						if (child.NodeType == XmlNodeType.Element)
						{
							// Only element children are copied into head; text and comment nodes
							// are not.
							IHTMLElement node = _doc.createElement(child.Name);

					        foreach (XmlAttribute attr in child.Attributes)
							    node.setAttribute(attr.Name, attr.Value, 0);

							elmNode.appendChild(node as IHTMLDOMNode);
							
                            // Additional pocessing of <title> and <style>
                            if (string.Compare(child.Name, "style", true) == 0)
                            {
                                XmlAttribute type = child.Attributes["type"];
                                if (type != null && string.Compare(type.Value, "text/css", true) == 0)
                                {
                                    IHTMLStyleSheetsCollection styles = _doc.styleSheets as IHTMLStyleSheetsCollection;
                                    if (styles.length > 0)
                                    {
                                        // The sheet for the style element just appended is taken
                                        // as the last one in the collection.
                                        IHTMLStyleSheet style = Common.GetLastStyleSheet(styles);
                                        style.cssText = child.InnerText;
                                    }
                                }
                            }
                            else if (string.Compare(child.Name, "title", true) == 0)
							{
								node.innerText = child.InnerText;
							}
						}
					}

                    // The head element's id is carried over when present and not empty.
                    XmlAttribute idAttr = head.Attributes["id"];
                    if (idAttr != null && !string.IsNullOrEmpty(idAttr.Value))
                        element.id = idAttr.Value;
				}

                // 4. Add runtime style
                if (!string.IsNullOrEmpty(_css))
                    AddStyleSheet(elmNode, Const.IDs.RuntimeStyleID, _css);

                // 5. Add custom style for selection
                AddStyleSheet(elmNode, Const.IDs.CustomSelectionStyleID, string.Empty);
                // 6. Add custom style for hyperlink
                AddStyleSheet(elmNode, Const.IDs.CustomHyperlinkStyleID, Const.Styles.CustomHyperlinkStyle);
				
				// 7. Restyle Runtime Custom Tags
				_browser.RefreshStyleForCustomBookmarkTags();
			}

			// Refill <body></body> or other tag that is used as a source for XML body
			private void FillBODY(IHTMLElement element)
			{
				XmlElement body = XmlNodeHelper.GetBodyElement(_xDoc);
				if (body == null)
					return;

				// The range spans everything between body's opening and closing tags, and
				// pasteHTML replaces it. The COM range is released in finally.
				IHTMLTxtRange range = SelectTagContents(element);
    			try
				{
					range.pasteHTML(body.InnerXml);
				}
				finally
				{
					Common.ReleaseComObject(range);
					range = null;
				}

			    try
			    {
			        // If copying all attributes throws, only the id is applied.
			        Common.CopyAttributesFromXmlToHTML(body, element);
			    }
			    catch 
			    {
			        XmlAttribute idAttr = body.Attributes["id"];
			        if (idAttr != null && !string.IsNullOrEmpty(idAttr.Value))
			            element.id = idAttr.Value;
			    }
			}

			// Get IHTMLTxtRange object that contains tag contents
			private IHTMLTxtRange SelectTagContents(IHTMLElement element)
			{
				IHTMLTxtRange range = Common.CreateHTMLRange(_doc);
				IMarkupServices markupServices = _doc as IMarkupServices;
				IMarkupPointer before;
				markupServices.CreateMarkupPointer(out before);
				IMarkupPointer after;
				markupServices.CreateMarkupPointer(out after);

				try
				{
					// The pointers sit just after the opening tag and just before the closing tag,
					// so the tag itself stays outside the range. The pointers are released once
					// the range is positioned.
					before.MoveAdjacentToElement(element, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
					after.MoveAdjacentToElement(element, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
					markupServices.MoveRangeToPointers(before, after, range);

					return range;
				}
				finally
				{
					Common.ReleaseComObject(before);
					before = null;
					Common.ReleaseComObject(after);
					after = null;
				}
			}

			// Add style contents
			private void AddStyleSheet(IHTMLDOMNode parent, string id, string contents)
			{
				// The appended style element's sheet is obtained as the last sheet in the
				// collection before its CSS text is set. All COM references are released at the
				// end.
				IHTMLElement style = _doc.createElement("style");
				style.setAttribute("id", id, 0);
				style.setAttribute("type", "text/css", 0);
				IHTMLDOMNode styleNode = style as IHTMLDOMNode;
				parent.appendChild(styleNode);
				
				IHTMLStyleSheetsCollection styles = _doc.styleSheets as IHTMLStyleSheetsCollection;
				IHTMLStyleSheet cust = Common.GetLastStyleSheet(styles);
				cust.cssText = contents;

				Common.ReleaseComObject(style);
				Common.ReleaseComObject(styles);
				Common.ReleaseComObject(cust);
			}
		}
		#endregion
	}
}
