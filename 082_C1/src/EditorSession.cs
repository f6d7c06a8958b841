/*
 * Keeps one HTML document in step across a design browser, an editable source text pane and a
 * preview browser, and saves it as XHTML or RTF. Setting Mode first stores the selection of the
 * pane being left. SetViewMode then reparses edited source and refuses to leave Source if that
 * fails. TransferContent renders the DocumentStore content for the target pane, and the stored
 * selection is mapped back. While source is rendered, the exporter gets a dictionary from XML
 * nodes to text ranges, so that source offsets can later become design text pointers. When only
 * source edits must reach a design browser that is already loaded, the nested synchronizer
 * rewrites its head and body in place instead of reloading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal class EditorSession : IDisposable
{
	private NormeRel _owner;
	private StyleApplier _styleApplier;

	private EditorMode _mode;
	private string _originalSource;

	private Uri _fileUri;
	/// <summary>
	/// Hash of the source text taken on entering Source; UpdateSegments compares it with the
	/// current text and reparses only when the two differ.
	/// </summary>
	private int _sourceHash;
	private DocumentStore _htmlContentManager;

	// Dictonary contains mapping of html nodes tree into design region
	private Dictionary<XmlNode, CaretPosition> _designToSourceMapping;

	/// <summary>
	/// Set when the source pane holds content newer than the design browser. The next switch to
	/// Design without a forced reload then runs the in-place synchronizer; TransferContent clears
	/// the flag in a finally block.
	/// </summary>
	private bool _synzentaToContent;
	/// <summary>
	/// Selections saved from the pane being left. The source one uses -1 for both ends to mean no
	/// selection.
	/// </summary>
	private EditorSelectionRange _lastDesignSelection;
	private CaretPosition _lastSourceSelection;

	private EditorMode _oldMode;

	/// <summary>
	/// Head content captured from the DocumentStore on entering Source, later handed to
	/// HtmlDocumentSynchronizer as its history tag.
	/// </summary>
	private string _cssStyles;
	private string _generatedSource;
	private bool _readOnly;
	/// <summary>
	/// Set by a source-mode save to a new location so that the next transfer to Design reloads the
	/// browser fully rather than synchronizing.
	/// </summary>
	private bool _reloadXmlDocument;

	/// <summary>
	/// Re-entrancy guard: any Mode assignment made while a switch is in progress (for example from
	/// an event handler) is ignored.
	/// </summary>
	private bool _internalChangeMode;

	#region events

	/// <summary>
	/// Occurs before the current Mode is changed.
	/// </summary>
	public event BeforeModeChangeEventHandler BeforeModeChanged;

	/// <summary>
	/// Occurs before a document is saved.
	/// </summary>
	public event CancelEventHandler BeforeSave;

	/// <summary>
	/// Occurs when a document is saved.
	/// </summary>
	public event EventHandler Saved;
	#endregion events

	public EditorSession(NormeRel owner, DocumentStore contentManager)
	{
		_owner = owner;
		_htmlContentManager = contentManager;
		_designToSourceMapping = new Dictionary<XmlNode, CaretPosition>();

		_oldMode = EditorMode.Design;
		_mode = EditorMode.Design;

		_originalSource = string.Empty;
		_synzentaToContent = false;

		_lastDesignSelection = null;
		_lastSourceSelection = new CaretPosition();

		_styleApplier = new StyleApplier(owner);
		_generatedSource = string.Empty;

		_cssStyles = null;
		_reloadXmlDocument = false;
	}

	#region IDisposable Members

	/// <summary>
	/// Only the style applier is released; the owner and the content manager are not disposed here.
	/// </summary>
	public void Dispose()
	{
		if (_styleApplier != null)
		{
			_styleApplier.Detach();
		}
	}

	#endregion IDisposable Members

	/// <summary>
	/// Local file path for file URIs, the full URI text for other schemes, and null when no URI has
	/// been set.
	/// </summary>
	public string DisplayPath
	{
		get
		{
			if (_fileUri != null && _fileUri.IsFile)
			{
				return _fileUri.LocalPath;
			}
			else
			{
				return _fileUri == null ? null : _fileUri.ToString();
			}
		}
	}

	public Uri DocumentUri
	{
		get { return _fileUri; }
		set { _fileUri = value; }
	}

	/// <summary>
	/// Gets or sets the current mode.
	/// </summary>
	public EditorMode Mode
	{
		get { return _mode; }
		set
		{
			// A switch to the current mode does nothing, so selections are not saved or restored
			// needlessly.
			if (_mode != value && !_internalChangeMode)
			{
				_internalChangeMode = true;
				try
				{
					if (_owner.IsDesignMode)
					{
						// design time: only switch the visible pane
						_oldMode = _mode;
						_mode = value;
						this.UpdatePaneVisibility(_mode);
					}
					else
					{
						// save data into internal structures
						this.PreserveContentAccoriding2Mode(_mode);

						//change mode and restore data
						if (this.SetViewMode(_mode, value))
						{
							_oldMode = _mode;
							_mode = value;

							this.UpdatePaneVisibility(_mode);
							this.RestoreContentAccoriding2Mode(_mode);

							// The clears run after RestoreContentAccoriding2Mode, which still
							// needs the saved selection of the pane that was left.
							if (_mode == EditorMode.Design)
							{
								_lastSourceSelection.Start = _lastSourceSelection.End = -1;
								_owner.ElementMonitorInstance.Reset();
							}
							else if (_mode == EditorMode.Source)
							{
								_lastDesignSelection = null;
							}
						}
					}
				}
				finally
				{
					_internalChangeMode = false;
				}
			}
		}
	}

	/// <summary>
	/// Define is Editor in read only mode or no.
	/// </summary>
	public bool ReadOnly
	{
		get
		{
			return _readOnly;
		}
		set
		{
			// Only the source pane's AllowEdit is affected; it is applied again on every entry
			// into Source because the source control may have been refilled.
			if (_readOnly != value)
			{
				_readOnly = value;
				this.SetTextBoxReadOnly(_readOnly);
			}
		}
	}

	/// <summary>
	/// Exactly one of the three panes is visible for any of the three modes.
	/// </summary>
	public void UpdatePaneVisibility(EditorMode mode)
	{
		_owner.DesignBrowser.Visible = (mode == EditorMode.Design);
		_owner.SourceContainerInstance.Visible = (mode == EditorMode.Source);
		_owner.PreviewBrowserInstance.Visible = (mode == EditorMode.Preview);
	}

	/// <summary>
	/// Loads the given mode from scratch (reload true) instead of switching from another mode. For
	/// Source it also records the hash and re-attaches the style applier; detaching first keeps it
	/// from being attached twice.
	/// </summary>
	public void ActivateMode(EditorMode mode)
	{
		this.TransferContent(mode, mode, true);
		if (mode != EditorMode.Design)
		{
			// Content shown outside Design is treated as newer, so a later switch to Design
			// synchronizes unless a reload is forced.
			_synzentaToContent = true;
		}

		if (mode == EditorMode.Source)
		{
			_sourceHash = SourceString.GetHashCode();

			this.SetTextBoxReadOnly(_readOnly);

			_styleApplier.Detach();
			_styleApplier.Attach();
		}
	}

	/// <summary>
	/// saveDest is either a file path (string) or a Stream. A relative path is resolved against the
	/// executable location. Returns false when a BeforeSave handler cancels or when the user
	/// cancels the validation prompt. encoding stays Encoding.Default for RTF.
	/// </summary>
	public bool SaveDocument<T>(T saveDest, bool forceUtf8, out System.Text.Encoding encoding, SaveType type)
	{
		encoding = System.Text.Encoding.Default;
		bool isHtml = type == SaveType.Html;

		CancelEventArgs cancel = new CancelEventArgs();
		if (BeforeSave != null)
		{
			BeforeSave(this, cancel);
		}
		if (cancel.Cancel)
		{
			return false;
		}

		bool isStringType = saveDest is string;
		string fileName = saveDest as string;
		if (isStringType && ComHelper.IsRelativePath(fileName))
		{
			fileName = DocumentElements.GetAbsolutePath(Application.ExecutablePath, false, fileName);
		}

		// The DisplayPath is compared with the directory of the target, ignoring case, to decide
		// whether the document moves to a new location.
		bool isNewDoc = isStringType && string.Compare(this.DisplayPath, Path.GetDirectoryName(fileName), true) != 0;

		bool wasLinediff = false;
		XmlDocument doc = null;
		string resultContent = string.Empty;
		if (_mode != EditorMode.Source) {
			if (isStringType)
			{
				// Links in the design DOM are rewritten relative to the target file before the
				// content is generated, so the saved markup points to the right resources.
				_owner.DocumentProcessorInstance.UpdateRelativeLinks(
					_htmlContentManager.HtmlDocument.DocumentElement,
					_owner.DocumentTitleSource ?? _owner.BaseDirectory,
					fileName, ref wasLinediff);
			}

			resultContent = this.GetGeneratedContent();

			if (isNewDoc)
			{
				this.DocumentUri = ComHelper.GetFileUri(Path.GetDirectoryName(fileName), this.DocumentUri);

				// After the document URI moves, the design browser is reloaded so that relative
				// resources resolve against the new base.
				this._owner.DesignBrowser.LoadFromString(_htmlContentManager.GetDocumentContent(false, true), DocumentUri);
				_owner.ElementMonitorInstance.Update();
			}
		} else {
			// in source mode need to work with source item
			resultContent = this.SourceString;

			if (isStringType)
			{
				bool sourceChanged;
				// sourceChanged reports that parsing altered the typed source. The user then
				// chooses: Yes saves the corrected, relinked markup, No saves the text as typed,
				// and Cancel aborts the save.
				doc = _owner.DocumentProcessorInstance.LoadSourceDocument(resultContent, out sourceChanged);
				DialogResult dlgResult = DialogResult.Yes;
				if (sourceChanged)
				{
					dlgResult = _owner.ShowMessage(LocalizedStrings.PromptsToSaveChangesWithValidationErrorsMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				}

				if (dlgResult == DialogResult.Cancel)
				{
					return false;
				}

				if (dlgResult == DialogResult.Yes)
				{
					_owner.DocumentProcessorInstance.UpdateRelativeLinks(
						doc.DocumentElement, _owner.DocumentTitleSource,
						fileName, ref wasLinediff);

					// Forced to true so that the source pane is regenerated from the parsed
					// document even when no link was rewritten.
					wasLinediff = true;
				}
			}

			if (isNewDoc)
			{
				DocumentUri = ComHelper.GetFileUri(Path.GetDirectoryName(fileName), DocumentUri);

				// The design browser is not touched in Source; the next switch to Design will
				// reload it fully instead.
				this._reloadXmlDocument = true;
			}

			if (wasLinediff)
			{
				this.UpdateSourceRelatedInfo(doc);

				// new resultContent need to be generated
				resultContent = this.SourceString;
			}
		}

		if (isHtml)
		{// save as XHTML

			// configure encoding
			encoding = forceUtf8 ? new UTF8Encoding(!_owner.IsSourceChanged) : XmlDocumentFile.DetectMarkupEncodingWithUtf8Option(resultContent, _owner.IsSourceChanged);

			// Output is the XML declaration, a carriage return, an XHTML 1.1 or 1.0 Transitional
			// doctype chosen by SourceKind, another carriage return, then the content written raw
			// without escaping.
			XmlTextWriter xmlTextWriter = isStringType ? new XmlTextWriter(fileName, encoding) : new XmlTextWriter(saveDest as Stream, encoding);
			xmlTextWriter.WriteStartDocument();

			xmlTextWriter.WriteWhitespace("\r");
			if (_owner.SourceKind == XhtmlKind.Xhtml11)
			{
				xmlTextWriter.WriteDocType("html", "-//W3C//DTD XHTML 1.1//EN", "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd", null);
			}
			else
			{
				xmlTextWriter.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
			}

			xmlTextWriter.WriteWhitespace("\r");

			xmlTextWriter.WriteRaw(resultContent);
			xmlTextWriter.Flush();

			// Only a writer that opened the file itself is closed; a caller's stream is only
			// flushed and stays open.
			if (isStringType)
			{
				xmlTextWriter.Close();
			}
		}
		else
		{
			// save as RTF
			XmlTextWriter writer = isStringType ? new XmlTextWriter(fileName, System.Text.Encoding.ASCII) : new XmlTextWriter(saveDest as Stream, System.Text.Encoding.ASCII);

			// RTF output is written as ASCII with no declaration or doctype.
			string s = RtfConverter.HtmlToRtf(resultContent);

			writer.WriteRaw(s);
			writer.Flush();

			if (isStringType)
			{
				writer.Close();
			}
		}

		if (_mode == EditorMode.Source)
		{
			_owner.SourceBrowserInstance.IsTextModified = false;
		}
		if (Saved != null)
		{
			Saved(this, EventArgs.Empty);
		}
		return true;
	}

	public bool CanClose()
	{
		if (_mode != EditorMode.Source)
		{
			return true;
		}
		// Only Source mode can hold unsaved text edits, so in other modes closing is always
		// allowed.
		return _owner.SourceBrowserInstance.SaveChanges();
	}

	/// <summary>
	/// Reparses the source pane and, only when the parser reports that it changed the text,
	/// replaces the pane's text with markup regenerated from the parsed document.
	/// </summary>
	public void RefreshFromSource()
	{
		if (_mode != EditorMode.Source)
		{
			return;
		}

		_owner.SetInternalSelection(null);

		string sourceStr = this.SourceString;

		bool changed;
		XmlDocument htmlDoc = _owner.DocumentProcessorInstance.LoadSourceDocument(sourceStr, out changed);
		if (!changed)
		{
			return;
		}

		this.UpdateSourceRelatedInfo(htmlDoc);
	}

	/// <summary>
	/// Stores the source selection and renders the document to text. It then refreshes the pane's
	/// text, edit flag and style applier, restores the selection, and tells the owner that the
	/// document was reloaded.
	/// </summary>
	private void UpdateSourceRelatedInfo(XmlDocument document)
	{
		this.PreserveContentAccoriding2Mode(EditorMode.Source);

		string sourceStr = this.GetGeneratedContentForDestinationMode(document, false);

		_designToSourceMapping.Clear();
		_owner.SourceBrowserInstance.UpdateSourceText(sourceStr);

		this.SetTextBoxReadOnly(_readOnly);

		_styleApplier.Detach();
		_styleApplier.Attach();
		this.RestoreContentAccoriding2Mode(EditorMode.Source);

		_owner.SourceBrowserInstance.Focus();
		_owner.SetInternalDocReload(new FlagEventArgs(true));
	}

	#region mode switching
	/// <summary>
	/// Saves the selection of the given pane. Preview has no selection to save.
	/// </summary>
	private void PreserveContentAccoriding2Mode(EditorMode mode)
	{
		switch (mode)
		{
			case EditorMode.Design:
				_lastDesignSelection = _owner.GetSelectionPositions();
				break;
			case EditorMode.Source:
				_lastSourceSelection = _owner.SourceBrowserInstance.GetSelectionPositions();
				break;
		}
	}

	// Do data transfer in dependency from modes
	private void TransferContent(EditorMode srcMode, EditorMode dstMode, bool reload)
	{
		// srcMode is not read; only the destination decides what is rendered.
		string sourceStr = string.Empty;
		Uri baseUrl = null;
		C1WebBrowserBase browser = null;

		// obtain target mode data
		switch (dstMode)
		{
			case EditorMode.Design:
				browser = _owner.DesignBrowser;
				sourceStr = _htmlContentManager.GetDocumentContent(false, true);
				baseUrl = this.DocumentUri;
				break;
			case EditorMode.Source:
				// The node-to-text map is rebuilt while the source is rendered; it must match the
				// text now shown, or source offsets would map to the wrong nodes.
				_designToSourceMapping.Clear();

				_cssStyles = _htmlContentManager.GetHeadXmlDesignContent(LocalizedStrings.TransactionSourceModeChanges, true, false);

				// generate converting dictionary
				_generatedSource = this.GetGeneratedContentForDestinationMode(_htmlContentManager.HtmlDocument, true);
				sourceStr = _generatedSource;
				baseUrl = null;
				break;
			case EditorMode.Preview:
				browser = _owner.PreviewBrowserInstance;
				sourceStr = _htmlContentManager.GetDocumentContent(true, false);
				baseUrl = this.DocumentUri;
				break;
		}
		if (this.BeforeModeChanged != null)
		{
			BeforeModeChangeEventArgs args = new BeforeModeChangeEventArgs(dstMode, sourceStr);
			this.BeforeModeChanged(this, args);
			// Handlers may replace the string that is about to be shown; media-query filtering for
			// Preview runs after them.
			sourceStr = args.HtmlString;
		}
		if (dstMode == EditorMode.Preview)
		{
			sourceStr = _owner.DocumentProcessorInstance.FilterMediaQueries(sourceStr, false, false);
		}

		if (dstMode == EditorMode.Design)
		{
			// A full reload happens when forced, after a save to a new location, or when the
			// browser has no document yet. Otherwise, edits made in source are merged in place,
			// and with neither case the design browser keeps its current DOM.
			if (reload || _reloadXmlDocument || browser.Document == null)
			{
				_reloadXmlDocument = false;
				browser.LoadFromString(sourceStr, baseUrl);
			}
			else if (_synzentaToContent)
			{
				try
				{
					browser.LockNotifyChanges();
					HtmlDocumentSynchronizer synchronizer = new HtmlDocumentSynchronizer(browser, _cssStyles, sourceStr);
					synchronizer.Apply();

					_htmlContentManager.GetHeadXmlDesignContent(LocalizedStrings.TransactionSourceModeChanges, false, true);
					_htmlContentManager.AnalyzeContent();

					browser.ApplyChanges();
				}
				finally
				{
					_synzentaToContent = false;
					browser.UnlockNotifyChanges();
				}
			}
			_owner.ElementMonitorInstance.Update();
		} else if (dstMode == EditorMode.Source)
		{
			_owner.SourceBrowserInstance.SetSourceContent(sourceStr);
		}
		else {
			browser.LoadFromString(sourceStr, baseUrl);
		}
	}

	/// <summary>
	/// Returns true when the source text is unchanged (same hash) or parsed successfully. On a
	/// parse failure, syntax errors are marked and false is returned, which keeps the editor in
	/// Source.
	/// </summary>
	private bool UpdateSegments()
	{
		bool result = true;
		string sourceString = this.SourceString;
		if (sourceString.GetHashCode() != _sourceHash)
		{
			_lastSourceSelection.Start = _lastSourceSelection.End = -1;
			_lastDesignSelection = null;
			_synzentaToContent = true;

			// Zeroing the hash means the next comparison treats the text as changed until entering
			// Source records a new hash.
			_sourceHash = 0;

			_htmlContentManager.RecreateXmlDocument();

			result = _owner.DocumentProcessorInstance.SetHtmlDocumentContent(
				_htmlContentManager.HtmlDocument, sourceString, false, true, Alignment2.Value2);
			if (result)
			{
				_owner.DocumentProcessorInstance.SaveOriginalContent(_htmlContentManager.HtmlDocument);
			}
			else
			{
				_owner.SourceBrowserInstance.MarkSyntaxErrors();
			}

			// These two calls run whether parsing succeeded or not.
			_htmlContentManager.StoreBodyXmlStyles();
			_owner.UpdateMaxLength();
		}
		return result;
	}

	// if all done is ok then return true
	// if some chanages was not able to be parsed then return false
	private bool SetViewMode(EditorMode oldMode, EditorMode newMode)
	{
		// Edited source must parse before any other pane is shown; other modes switch
		// unconditionally.
		if (oldMode == EditorMode.Source && !this.UpdateSegments())
		{
			return false;
		}

		this.TransferContent(oldMode, newMode, false);

		if (newMode == EditorMode.Source)
		{
			_owner.SetInternalSelection(null);
			_sourceHash = this.SourceString.GetHashCode();

			this.SetTextBoxReadOnly(_readOnly);
		}
		if (oldMode == EditorMode.Preview)
		{
			// cleanup preview - set empty document
			_owner.PreviewBrowserInstance.LoadFromString(string.Empty, null);
		}

		if (newMode == EditorMode.Source)
		{
			_styleApplier.Attach();
		}
		else if (oldMode == EditorMode.Source) {
			_styleApplier.Detach();
		}

		return true;
	}

	private void RestoreContentAccoriding2Mode(EditorMode mode)
	{
		switch (mode)
		{
			case EditorMode.Design:
				// When coming from Source with a selection, both ends are mapped to XML nodes and
				// then to design pointers. A comment at either end selects the whole design
				// document instead; if no node is found, nothing is selected.
				if (_lastSourceSelection.IsSet) {
					XmlNode nodeStart = null;
					XmlNode nodeEnd = null;
					long offsetStart = 0;
					long offsetEnd = 0;

					this.GetNodeFromPos(_lastSourceSelection.Start, out nodeStart, out offsetStart);
					this.GetNodeFromPos(_lastSourceSelection.End, out nodeEnd, out offsetEnd);

					if (nodeStart != null && nodeEnd != null)
					{
						if (nodeStart.NodeType != XmlNodeType.Comment && nodeEnd.NodeType != XmlNodeType.Comment) {
							C1TextPointer startPointer = this.ConvertSourceNodeToDesignPointer(nodeStart, offsetStart);
							C1TextPointer endPointer = this.ConvertSourceNodeToDesignEndPointer(nodeEnd, offsetEnd);

							if (startPointer != null && endPointer != null) {
								_lastDesignSelection = new EditorSelectionRange(_owner, startPointer, endPointer);

								_lastDesignSelection.Refresh();
							}
						}
						else
						{
							ComHelper.SelectAllHtmlDocument(_owner.DesignBrowser.Document);
						}
					}
				}
				else {
					// Without a mapped source selection, the saved design selection is reapplied;
					// if there is none, the whole document is selected.
					if (_lastDesignSelection != null)
					{
						_lastDesignSelection.Refresh();
					}
					else {
						ComHelper.SelectAllHtmlDocument(_owner.DesignBrowser.Document);
					}
				}
				break;

			case EditorMode.Source:
				_owner.SourceBrowserInstance.LoadSelectionPositions(_lastSourceSelection);
				break;

			// nothing to select
			case EditorMode.Preview:
			default:
				break;
		}
	}

	#endregion mode switching

	private string SourceString
	{
		get { return _owner.SourceBrowserInstance.SourceString; }
	}

	/// <summary>
	/// Pulls the design browser edits into the XML document between Wait and Idle, then renders it
	/// as text. A throwaway map is used so that _designToSourceMapping stays untouched.
	/// </summary>
	private string GetGeneratedContent()
	{
		bool changed = false;
		_owner.Wait();
		try
		{
			_owner.DocumentProcessorInstance.SyncWithHtmlDocument(_htmlContentManager.HtmlDocument.DocumentElement, ref changed);
		}
		finally
		{
			_owner.Idle();
		}

		return this.Document2String(_htmlContentManager.HtmlDocument, new Dictionary<XmlNode, CaretPosition>(), false);
	}

	/// <summary>
	/// Without a source control the document falls back to plain text. Otherwise the exporter fills
	/// _designToSourceMapping and, when asked, carries the saved selections into the rendered text.
	/// </summary>
	private string GetGeneratedContentForDestinationMode(XmlDocument document, bool preserveSelection)
	{
		if (_owner.SourceBrowserInstance.SourceControl == null)
		{
			return this.Document2String(document, _designToSourceMapping, false);
		}

		HtmlExporter exporter = new HtmlExporter(_owner);
		return exporter.Render(
			document,
			_designToSourceMapping,
			preserveSelection ? _lastDesignSelection : null,
			preserveSelection ? _lastSourceSelection : null);
	}

	/// <summary>
	/// Renders the document to markup, reparses it into a fresh whitespace-preserving XmlDocument,
	/// and builds text from the body's child nodes. Their InnerText values are joined with CRLF,
	/// and non-breaking spaces become ordinary spaces. Callers in this file pass false for
	/// packTagsContent, so no doctype line is added.
	/// </summary>
	private string Document2String(XmlDocument document, Dictionary<XmlNode, CaretPosition> map, bool packTagsContent)
	{
		HtmlExporter doc = new HtmlExporter(_owner);
		string inputContent = doc.Render(document, map, null, null);

		XmlDocument convolutedDoc = new XmlDocument();
		convolutedDoc.PreserveWhitespace = true;
		_owner.DocumentProcessorInstance.LoadHtmlDocumentContent(convolutedDoc, inputContent, true, false, Alignment2.Value0, false);

		StringBuilder body = new StringBuilder();
		if (packTagsContent && convolutedDoc.DocumentType != null)
		{
			body.AppendLine(convolutedDoc.DocumentType.OuterXml);
		}

		XmlElement htmlNode = DomHelper.GetHtmlBody(convolutedDoc);
		if (htmlNode != null)
		{
			foreach (XmlNode node in htmlNode.ChildNodes)
			{
				string content = node.OuterXml;

				// br tags would vanish in InnerText, so in preformatted content they become
				// newlines first. For example, "<pre>a<br/>b</pre>" yields "a\nb". An inline style
				// such as "white-space: pre-wrap" also matches the check below.
				if (ContainsTag(content, "style") || ContainsTag(content, "pre"))
				{
					node.InnerXml = ReplaceBreakTags(node.InnerXml);
				}
				else
				{
					string style = node.Attributes?.GetNamedItem("style")?.Value?.ToLowerInvariant();
					if (!string.IsNullOrEmpty(style) && style.Contains("white-space:") && style.Contains("pre"))
					{
						node.InnerXml = ReplaceBreakTags(node.InnerXml);
					}
				}

				body.Append(node.InnerText);
				if (node.NextSibling != null)
				{
					body.Append("\r\n");
				}
			}
			body.Replace(ComHelper.NonBreakingSpace, " ");
		}
		return body.ToString();
	}

	#region Mode Management Internal Routines

	private void SetTextBoxReadOnly(bool val)
	{
		_owner.SourceBrowserInstance.AllowEdit = !val;
	}

	/// <summary>
	/// Start pointer from a source node. For a text node, the offset is kept, and when it sits at
	/// the very end (offset 3 in "abc") the next sibling is passed along. For any other node, the
	/// pointer is placed in the parent, between the previous sibling (or the parent) and the node.
	/// </summary>
	private C1TextPointer ConvertSourceNodeToDesignPointer(XmlNode node, long offset)
	{
		if (node == null || node.ParentNode == null)
		{
			return null;
		}

		if (node.NodeType == XmlNodeType.Text)
		{
			return new C1TextPointer(_owner, node, (int)offset, null,
				(node.Value.Length == offset) ? node.NextSibling : null);
		}
		else
		{
			return new C1TextPointer(_owner, node.ParentNode, 0,
				node.PreviousSibling ?? node.ParentNode, node);
		}
	}

	/// <summary>
	/// Mirror of the start conversion: a text offset of 0 passes the previous sibling, and an
	/// element is bracketed by itself and its next sibling (or the parent).
	/// </summary>
	private C1TextPointer ConvertSourceNodeToDesignEndPointer(XmlNode node, long offset)
	{
		if (node == null || node.ParentNode == null)
		{
			return null;
		}

		if (node.NodeType == XmlNodeType.Text)
		{
			return new C1TextPointer(_owner, node, (int)offset,
				offset == 0 ? node.PreviousSibling : null, null);
		}
		else
		{
			return new C1TextPointer(_owner, node.ParentNode, 0,
				node, node.NextSibling ?? node.ParentNode);
		}
	}

	/// <summary>
	/// Finds the node for a source offset from the map. The first entry in enumeration order where
	/// the offset is involved takes the last text descendant with its full length as the offset. An
	/// entry where it is start-involved takes the first text descendant with offset 0. Among
	/// middle-involved entries, the one with the smallest OuterStart wins, with a text offset of
	/// nSrcPos minus Start capped at the text length (Start 10, position 14, length 3 gives 3).
	/// </summary>
	private void GetNodeFromPos(long nSrcPos, out XmlNode pNode, out long offset)
	{
		pNode = null;
		offset = 0;
		long minStartPosition = long.MaxValue;
		foreach (XmlNode node in _designToSourceMapping.Keys)
		{
			CaretPosition pos = _designToSourceMapping[node];
			if (pos.IsInvolved(nSrcPos))
			{
				pNode = this.GetFirstNonEmptyNode(node, false) ?? node;
				offset = (pNode.NodeType == XmlNodeType.Text) ? pNode.InnerText.Length : 0;
				break;
			} else if (pos.IsStartInvolved(nSrcPos))
			{
				pNode = this.GetFirstNonEmptyNode(node, true) ?? node;
				offset = 0;
				break;
			} else if (pos.IsMiddleInvolved(nSrcPos) && pos.OuterStart < minStartPosition)
			{
				minStartPosition = pos.OuterStart;
				pNode = node;
				if (node.NodeType == XmlNodeType.Text)
				{
					offset = nSrcPos - pos.Start;
					int len = pNode.InnerText.Length;
					if (offset > len)
					{
						offset = len;
					}
				}
				else
				{
					offset = 0;
				}
			}
		}
		// The chosen node is replaced by the parent of its nearest head or block ancestor (the
		// node itself counts). A null node stays null, and a node with no such ancestor is kept.
		pNode = this.GetFirstTemplateNode(pNode);
	}

	private XmlNode GetFirstTemplateNode(XmlNode srcNode)
	{
		XmlNode node = srcNode;
		XmlNode result = node;
		while (node != null)
		{
			if (String.Compare(node.Name, "head", true) == 0 || DomHelper.IsBlock(node.Name))
			{
				result = node.ParentNode;
				break;
			}
			node = node.ParentNode;
		}

		return result;
	}

	/// <summary>
	/// Walks children from the first or the last, descending into elements that have children
	/// unless their name is in DefaultContainerTags. Returns the first text node found, or null
	/// when there is none; callers then fall back to the node itself.
	/// </summary>
	private XmlNode GetFirstNonEmptyNode(XmlNode node, bool firstNode)
	{
		node = firstNode ? node.FirstChild : node.LastChild;

		while (node != null && node.NodeType != XmlNodeType.Text)
		{
			if (node.HasChildNodes && !ComHelper.DefaultContainerTags.Contains(node.Name))
			{
				XmlNode child = this.GetFirstNonEmptyNode(node, firstNode);
				if (child != null && child.NodeType == XmlNodeType.Text)
				{
					node = child;
					break;
				}
			}

			node = firstNode ? node.NextSibling : node.PreviousSibling;
		}
		return node;
	}

	#endregion Mode Management Internal Routines

	#region temp methods

	/// <summary>
	/// Finds "&lt;tagname" case-insensitively from sta, but only when the next character is a
	/// space, '/' or '&gt;'. So "&lt;br/&gt;" matches, while for "&lt;bdo" searched as "b" the
	/// search retries one character later. Returns -1 when no match is found.
	/// </summary>
	internal static int FindTagIndex(string xmlStr, int sta, string tagname)
	{
		sta = xmlStr.IndexOf("<" + tagname, sta, StringComparison.OrdinalIgnoreCase);
		if (sta < 0)
		{
			return sta;
		}
		if (" />".IndexOf(xmlStr[sta + tagname.Length + 1]) < 0)
		{
			sta = FindTagIndex(xmlStr, sta + 1, tagname);
		}
		return sta;
	}

	internal static string ReplaceBreakTags(string srcString)
	{
		int k;
		// Each br tag, up to its closing '>', is replaced by a single "\n", so "a<br />b" becomes
		// "a\nb"; the next search starts just after the newline.
		for (k = FindTagIndex(srcString, 0, "br"); k > -1; k = FindTagIndex(srcString, k + 1, "br"))
		{
			int indexOfLineBrakeExFin = srcString.IndexOf('>', k);
			srcString = srcString.Substring(0, k) + "\n" + srcString.Substring(indexOfLineBrakeExFin + 1);
		}
		return srcString;
	}

	internal static bool ContainsTag(string srcString, string tagname)
	{
		return (FindTagIndex(srcString, 0, tagname) > -1);
	}

	/// <summary>
	/// Merges source-mode markup into the live design document without reloading it. The
	/// constructor parses the source as XML, and Apply rewrites the head and body between DoWrite
	/// and DoneWrite with the history tag set.
	/// </summary>
	internal class HtmlDocumentSynchronizer
	{
		private IHTMLDocument2 _doc;
		private C1WebBrowserBase _browser;
		private XmlDocument _sourceDoc;
		private string _css;
		private string _styles;

		public HtmlDocumentSynchronizer(C1WebBrowserBase browser, string styles, string sourceContent)
		{
			_browser = browser;
			_styles = styles;
			_doc = browser.Document;
			_css = browser.CSS;

			_sourceDoc = new XmlDocument();
			_sourceDoc.PreserveWhitespace = true;
			_sourceDoc.LoadXml(sourceContent);
		}

		public void Apply()
		{
			_browser.Editor.DesignHistory.SetActiveTag(_styles);
			try
			{
				_browser.DoWrite();
				// Only the top-level children of the html element are visited; head and body are
				// matched by tag name, ignoring case.
				foreach (IHTMLElement el in (_doc as IHTMLDocument3).documentElement.children as IHTMLElementCollection)
				{
					if (String.Compare(el.tagName, "head", true) == 0)
					{
						this.UpdateHtmlHead(el);
					}
					else if (String.Compare(el.tagName, "body", true) == 0)
					{
						this.UpdateHtmlBody(el);
					}
				}
				_browser.DoneWrite();
			}
			finally
			{
				_browser.Editor.DesignHistory.ClearActiveTag();
			}
		}

		private void UpdateHtmlHead(IHTMLElement head)
		{
			IHTMLDOMNode nodeHead = head as IHTMLDOMNode;

			// Every head child is removed, then the editor's internal style blocks are re-added
			// around the source head children; their order matters for the cascade.
			// The children are copied first: removing them shifts the live childNodes.
			List<IHTMLDOMNode> oldChildren = new List<IHTMLDOMNode>();
			foreach (IHTMLDOMNode node in nodeHead.childNodes)
			{
				oldChildren.Add(node);
			}
			foreach (IHTMLDOMNode node in oldChildren)
			{
				nodeHead.removeChild(node);
			}

			// These editor style blocks go in before the source head children; the CSS, Html and
			// HeadHighlighter blocks follow them.
			this.InsertOrUpdateStyleTag(nodeHead, AttributeNames.VirtualSelection, TableStyles.CellBorderStyle);
			this.InsertOrUpdateStyleTag(nodeHead, AttributeNames.Changes, _browser.ActiveTag ?? string.Empty);
			this.InsertOrUpdateStyleTag(nodeHead, AttributeNames.DownloadableFont, TableStyles.IframeStyle);

			XmlNode xhtmlheadNode = DomHelper.GetHtmlHead(_sourceDoc);
			if (xhtmlheadNode != null)
			{
				foreach (XmlNode node in xhtmlheadNode.ChildNodes)
				{
					// Only element children are copied; their attributes go onto the new element.
					// Text/css style content is written through the stylesheet that
					// ComHelper.GetStyleSheet returns, and a title keeps its text; other node
					// types are dropped.
					if (node.NodeType == XmlNodeType.Element)
					{
						IHTMLElement editorNode = _doc.createElement(node.Name);
						foreach (XmlAttribute attr in node.Attributes)
						{
							editorNode.setAttribute(attr.Name, attr.Value, 0);
						}
						nodeHead.appendChild(editorNode as IHTMLDOMNode);
						if (String.Compare(node.Name, "style", true) == 0)
						{
							XmlAttribute typeAttr = node.Attributes["type"];
							if (typeAttr != null && String.Compare(typeAttr.Value, "text/css", true) == 0)
							{
								IHTMLStyleSheetsCollection sheets = _doc.styleSheets as IHTMLStyleSheetsCollection;
								if (sheets.length > 0)
								{
									ComHelper.GetStyleSheet(sheets).cssText = node.InnerText;
								}
							}
						} else if (String.Compare(node.Name, "title", true) == 0) {
							editorNode.innerText = node.InnerText;
						}
					}
				}

				// check may be id had been set
				XmlAttribute idAttr = xhtmlheadNode.Attributes["id"];
				if (idAttr != null && !String.IsNullOrEmpty(idAttr.Value))
				{
					head.id = idAttr.Value;
				}
			}

			if (!String.IsNullOrEmpty(_css))
			{
				this.InsertOrUpdateStyleTag(nodeHead, AttributeNames.Css, _css);
			}

			this.InsertOrUpdateStyleTag(nodeHead, AttributeNames.Html, String.Empty);

			this.InsertOrUpdateStyleTag(nodeHead, AttributeNames.HeadHighlighter, TableStyles.HeaderStyle);

			_browser.DrainWriteQueue();
		}

		private void UpdateHtmlBody(IHTMLElement body)
		{
			XmlElement sourceBody = DomHelper.GetHtmlBody(_sourceDoc);
			if (sourceBody == null)
			{
				return;
			}

			// The range spans from just inside the body start to just before its end, so pasting
			// replaces the whole body content but keeps the body element itself.
			IHTMLTxtRange range = GetBodyRange(body);
			try
			{
				range.pasteHTML(sourceBody.InnerXml);
			}
			finally
			{
				ComHelper.ReleaseComObjRef(range);
				range = null;
			}
			try
			{
				ComHelper.CopyAttributes(sourceBody, body);
			}
			catch
			{
				XmlAttribute idAttr = sourceBody.Attributes["id"];
				if (idAttr != null && !String.IsNullOrEmpty(idAttr.Value))
				{
					body.id = idAttr.Value;
				}
			}
		}

		/// <summary>
		/// The two markup pointers are released here; the returned range belongs to the caller,
		/// which releases it.
		/// </summary>
		private IHTMLTxtRange GetBodyRange(IHTMLElement body)
		{
			IHTMLTxtRange range = ComHelper.LoadIHTMLTxtRangeInstance(_doc);

			IMarkupServices markupS = _doc as IMarkupServices;
			IMarkupPointer startPointer;
			markupS.CreateMarkupPointer(out startPointer);
			IMarkupPointer endPointer;
			markupS.CreateMarkupPointer(out endPointer);
			try
			{
				startPointer.MoveAdjacentToElement(body, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
				endPointer.MoveAdjacentToElement(body, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
				markupS.MoveRangeToPointers(startPointer, endPointer, range);

				return range;
			}
			finally
			{
				ComHelper.ReleaseComObjRef(startPointer);
				startPointer = null;
				ComHelper.ReleaseComObjRef(endPointer);
				endPointer = null;
			}
		}

		/// <summary>
		/// Always creates and appends a new style element with the given id and type text/css, then
		/// writes vsStyle as cssText to the sheet that ComHelper.GetStyleSheet picks. The COM
		/// references taken here are released before returning.
		/// </summary>
		private void InsertOrUpdateStyleTag(IHTMLDOMNode parent, string tagId, string vsStyle)
		{
			IHTMLElement el = _doc.createElement("style");
			el.setAttribute("id", tagId, 0);
			el.setAttribute("type", "text/css", 0);

			IHTMLDOMNode node = el as IHTMLDOMNode;
			parent.appendChild(node);

			IHTMLStyleSheetsCollection sheets = _doc.styleSheets as IHTMLStyleSheetsCollection;

			IHTMLStyleSheet style = ComHelper.GetStyleSheet(sheets);
			style.cssText = vsStyle;

			ComHelper.ReleaseComObjRef(el);
			ComHelper.ReleaseComObjRef(sheets);
			ComHelper.ReleaseComObjRef(style);
		}
	}
	#endregion temp methods
}
