/*
 * Switches an editor among Design, Source and Preview views and writes the document out as XHTML
 * or RTF. A mode change goes through the CurrentMode setter. PrepareForLeaving saves the old
 * view's selection. BeforeLeave pushes edited source text back into the model's XmlDocument and
 * loads the new view through SetMode. BeforeEnter then restores a matching selection, using
 * nodesMap to map XML nodes to character ranges in the source text. The source hash and the
 * contentOwnerChanged and doNotPrepareDesignHtml flags decide whether the design browser is
 * reloaded, patched in place by HtmlDocumentUpdater, or left as it is. SaveDocument exports from
 * whichever view is active, validates first and raises Saving and Saved around the write.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using Presentation.Win.Xhtml;
using C1.Win.NormeRel.Internal.HTML;
using System.Web;

#endregion

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Switches the editor between design, source and preview views and saves the document.
	/// </summary>
	internal class EditorModeManager : IDisposable
	{
		#region private fields

		private NormeRel editor;
		private EditorMode currentMode;
		private string rawHtml;
		private Uri currentUri;
		/// <summary>
		/// Hash of the source text taken on entering Source view. UpdateByXmlDocument compares the
		/// current text against it to skip reparsing, and sets it to 0 once a change has been
		/// applied.
		/// </summary>
		private int sourceHashCode;
		private DocumentManager model;
		/// <summary>
		/// Filled by HtmlExporter.Export while the source text is built. Maps each XML node to its
		/// character range in that text, so GetNodeAndShift can turn a source offset back into a
		/// node.
		/// </summary>
		private Dictionary<XmlNode, RangePair> nodesMap;
		/// <summary>
		/// Set when source edits were pushed into the model, or when the first view is not Design.
		/// It makes SetMode patch the design browser on the next return to Design, and SetMode
		/// clears it after the patch.
		/// </summary>
		private bool contentOwnerChanged;
		/// <summary>
		/// Selection saved when leaving Design. It is reused on return unless source edits or a
		/// Source selection replace it.
		/// </summary>
		private TextRangeStyler designSelection;
		/// <summary>
		/// Selection saved when leaving Source. Start and End set to -1 mean there is nothing to
		/// map back into Design.
		/// </summary>
		private RangePair sourceSelection;

		private bool wordWrap;
		private SourceSynchronizer designSourceBinder;
		private string designHtml;
		/// <summary>
		/// Set to the mode being left on each switch.
		/// </summary>
		private EditorMode defaultMode;
		/// <summary>
		/// Snapshot string from model.CreateSnapshot, taken on entering Source. HtmlDocumentUpdater
		/// opens the design history step with it.
		/// </summary>
		private string headHtml;
		/// <summary>
		/// Set when a save from Source view moves the document to another folder. It forces the
		/// next entry into Design to reload the browser fully, so links resolve against the new
		/// location.
		/// </summary>
		private bool doNotPrepareDesignHtml;
		/// <summary>
		/// Reentrancy guard: an assignment to CurrentMode while a switch is running is ignored.
		/// </summary>
		private bool changingMode;

		#endregion

		#region ctor, dtor

		/// <summary>
		/// Initializes a new instance of the EditorModeManager class.
		/// </summary>
		/// <param name="editor"></param>
		/// <param name="model"></param>
		public EditorModeManager(NormeRel editor, DocumentManager model)
		{
			this.editor = editor;
			this.model = model;
			this.nodesMap = new Dictionary<XmlNode, RangePair>();
			this.defaultMode = this.currentMode = EditorMode.Design;
			this.currentMode = EditorMode.Design;
			this.rawHtml = string.Empty;
			this.sourceHashCode = 0;
			this.contentOwnerChanged = false;
			this.designSelection = null;
			this.sourceSelection = new RangePair();
			// Keeps the source view in step with the design document. It is refreshed on entering
			// Source and reset on leaving it or on Dispose.
			this.designSourceBinder = new SourceSynchronizer(editor);
			this.designHtml = string.Empty;
			this.headHtml = null;
			this.doNotPrepareDesignHtml = false;
		}

		/// <summary>
		/// Releases all resources used by EditorModeManager.
		/// </summary>
		public void Dispose()
		{
			// Only the synchronizer is reset here; the editor and model passed to the constructor
			// are left untouched.
			if (this.designSourceBinder != null)
			{
				this.designSourceBinder.Reset();
			}
		}

		#endregion

		#region public events

		/// <summary>
		/// Occurs before the HTML of the new mode is loaded. You can use this event for changing that HTML.
		/// </summary>
		public event BeforeModeChangeEventHandler BeforeModeChange;

		/// <summary>
		/// Occurs before the document is saved. Setting Cancel stops saving.
		/// </summary>
		public event CancelEventHandler Saving;

		/// <summary>
		/// Occurs after the document has been successfully saved.
		/// </summary>
		public event EventHandler Saved;

		#endregion

		#region implementation for internal properties

		public string DocumentLocation
		{
			get
			{
				return this.currentUri == null ? string.Empty : this.currentUri.IsFile ? this.currentUri.LocalPath : currentUri.ToString();
			}
		}

		public Uri DocumentUri
		{
			get
			{
				return currentUri;
			}
			set
			{
				currentUri = value;
			}
		}

		public EditorMode CurrentMode
		{
			get
			{
				return currentMode;
			}
			// In the form designer (editor.DesignMode) only visibility changes. At run time the
			// steps run in order: save the old selection, commit and load through BeforeLeave,
			// show the new view, then restore the selection. If BeforeLeave returns false because
			// the source text did not validate, the mode and the visible view stay as they were.
			set
			{
				if (currentMode != value && !this.changingMode)
				{
					this.changingMode = true;
					try
					{
						if (editor.DesignMode)
						{
							this.defaultMode = currentMode;

							currentMode = value;
							this.ShowActiveView(currentMode);
						}
						else
						{
							this.PrepareForLeaving(this.currentMode);
							if (this.BeforeLeave(this.currentMode, value))
							{
								this.defaultMode = this.currentMode;

								currentMode = value;
								this.ShowActiveView(currentMode);
								this.BeforeEnter(this.currentMode);

								// Entering Design drops the source selection and clears comments.
								// Entering Source drops the design selection, so neither is
								// reapplied on a later switch.
								if (this.currentMode == EditorMode.Design)
								{
									this.sourceSelection.Start = this.sourceSelection.End = -1L;
									this.editor.CommentSupport.ClearComments();
								}
								else if (this.currentMode == EditorMode.Source)
								{
									this.designSelection = null;
								}
							}
						}
					}
					finally
					{
						this.changingMode = false;
					}
				}
			}
		}

		public bool WordWrap
		{
			get
			{
				return this.wordWrap;
			}
			// Applied only when the value changes. Paths that load new text into the source
			// control reapply it themselves.
			set
			{
				if (this.wordWrap != value)
				{
					this.wordWrap = value;
					this.ApplyWordWrap(this.wordWrap);
				}
			}
		}

		#endregion

		#region Interface for the editor

		/// <summary>
		/// Makes the control for the given mode visible and hides the other two.
		/// </summary>
		public void ShowActiveView(EditorMode mode)
		{
			editor.Design.Visible = mode == EditorMode.Design;
			editor.SourceContainer.Visible = mode == EditorMode.Source;
			editor.Preview.Visible = mode == EditorMode.Preview;
		}

		/// <summary>
		/// Loads the starting view. forceApply makes SetMode load Design fully instead of patching
		/// it. A non-Design start sets contentOwnerChanged, so the first switch to Design patches
		/// the browser from the model. A Source start also records the hash baseline and restarts
		/// the synchronizer.
		/// </summary>
		public void InitializeMode(EditorMode mode)
		{
			this.SetMode(mode, mode, true);

			if (mode != EditorMode.Design)
				contentOwnerChanged = true;

			if (mode == EditorMode.Source)
			{
				this.sourceHashCode = this.GetSource().GetHashCode();
				this.ApplyWordWrap(this.wordWrap);
				this.designSourceBinder.Reset();
				this.designSourceBinder.Refresh();
			}
		}

		/// <summary>
		/// dest is a file path string or a Stream. Returns false if a Saving handler cancels or the
		/// user cancels the validation prompt. encoding stays Encoding.Default unless the XHTML
		/// branch sets it.
		/// </summary>
		public bool SaveDocument<T>(T dest, bool utf8, out Encoding encoding, DocumentFormat type)
		{
			encoding = Encoding.Default;
			bool isXhtmlType = type == DocumentFormat.Xhtml;

			// call "before save" event
			CancelEventArgs cea = new CancelEventArgs();
			if (Saving != null) Saving(this, cea);

			if (cea.Cancel) return false;

			bool isFile = (object)dest is string;
			string path = (object)dest as string;

			// A relative path is resolved against the application's executable path, so
			// "out\doc.htm" lands beside the program.
			if (isFile && ComHelper.IsRelative(path))
			{
				path = PathResolver.ResolveUrl(Application.ExecutablePath, false, path);
			}

			// if the target folder differs, the document location must follow it
			// to be able to resolve the relative links.
			bool updateCurrentUri = isFile && 
				(string.Compare(this.DocumentLocation, Path.GetDirectoryName(path), true) != 0);

			bool documentChanged = false;
			XmlDocument doc = null;
			string contentOwner = string.Empty;

			// now get html source as a string
			if (this.currentMode != EditorMode.Source)
			{
				// validate useless design attributes
				if (isFile)
				{
					editor.XMLValidator.ValidateOnSaving(this.model.Document.DocumentElement,
						editor.FileName ?? editor.DocPath,
						path, ref documentChanged);
				}

				contentOwner = this.GetDesignSourceContentOwner();

				// Saving to another folder rebases the document Uri and reloads Design from the
				// model, so images and links resolve relative to the new location.
				if (updateCurrentUri)
				{
					// update the document with new paths for images etc.
					this.DocumentUri = ComHelper.CombinePathes(Path.GetDirectoryName(path), this.DocumentUri);
					editor.Design.LoadFromString(this.model.GetMarkup(false, true), this.DocumentUri);

					editor.CommentSupport.RefreshCommentBalloonsPosition();
				}
			}
			else
			{
				// In Source view the text in the source control is saved, not the model.
				contentOwner = this.GetSource();

				// validate contents
				if (isFile)
				{
					bool sourceChanged;
					doc = editor.XMLValidator.ValidateSource(contentOwner, out sourceChanged);
					DialogResult dr = DialogResult.Yes;

					// If validation changed the text, the user chooses. Cancel aborts the save.
					// Yes takes the corrected document and reloads it into the source view. No
					// saves the text as typed. dr starts as Yes, so source that validates
					// unchanged also takes the Yes branch.
					if (sourceChanged)
					{
						dr = editor.ShowMessageBox(StringResources.ValidateSavingMessage, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					}

					if (dr == DialogResult.Cancel)
					{
						return false;
					}
					else if (dr == DialogResult.Yes)
					{
						editor.XMLValidator.ValidateOnSaving(doc.DocumentElement, editor.FileName, path, ref documentChanged);
						documentChanged = true;
					}
				}

				if (updateCurrentUri)
				{
					this.DocumentUri = ComHelper.CombinePathes(Path.GetDirectoryName(path), this.DocumentUri);
					// The design browser is not reloaded while Source is shown. The flag defers a
					// full reload to the next entry into Design.
					this.doNotPrepareDesignHtml = true;
				}

				if (documentChanged)
				{
					this.ReloadXmlDocument(doc);
					// The text is read again after the reload, so the corrected version is what
					// gets written.
					contentOwner = this.GetSource();
				}
			}

			// Output order: XML declaration, CR, a DOCTYPE chosen by editor.XhtmlType (XHTML 1.1
			// or 1.0 Transitional), CR, then the markup written raw. The encoding is UTF-8, with a
			// BOM unless SaveWithoutBOM is set, or else the one detected from the markup's meta
			// tag.
			if (isXhtmlType)
			{
				string xhtmlDocType = "html";
				string xhtmlPublicPath = null;
				string xhtmlPublicIdentifier = null;

				if (editor.XhtmlType == XhtmlType.Xhtml1_1)
				{
					xhtmlPublicPath = @"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd";
					xhtmlPublicIdentifier = @"-//W3C//DTD XHTML 1.1//EN";
				}
				else
				{
					xhtmlPublicPath = @"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd";
					xhtmlPublicIdentifier = @"-//W3C//DTD XHTML 1.0 Transitional//EN";
				}

				encoding = utf8 ? new UTF8Encoding(!editor.SaveWithoutBOM) : XmlFileHelper.DetectHtmlEncodingFromMeta(contentOwner, editor.SaveWithoutBOM);
				// write xhtml 
				XmlTextWriter writer = isFile ? 
					new XmlTextWriter(path, encoding) :
					new XmlTextWriter((object)dest as Stream, encoding);

				writer.WriteStartDocument();
				writer.WriteWhitespace("\r");
				writer.WriteDocType(xhtmlDocType, xhtmlPublicIdentifier, xhtmlPublicPath, null);
				writer.WriteWhitespace("\r");
				writer.WriteRaw(contentOwner);
				writer.Flush();
				// Only a writer on a file is closed. A writer on a stream is just flushed, so the
				// caller's stream stays open.
				if (isFile) writer.Close();
			}
			else
			{
				// Any format other than XHTML is converted to RTF and written as ASCII.
				XmlTextWriter writer = isFile ? new XmlTextWriter(path, Encoding.ASCII) : new XmlTextWriter((object)dest as Stream, Encoding.ASCII);

				string rtf = RtfConverter.ConvertToRTF(contentOwner);
				writer.WriteRaw(rtf);
				writer.Flush();
				if (isFile) writer.Close();
			}

			// Only Source view has a modified flag to reset here. Saved is raised only after the
			// write completes.
			if (this.currentMode == EditorMode.Source)
			{
				editor.Source.Modified = false;
			}
			// call "after save" event
			if (Saved != null) Saved(this, EventArgs.Empty);
			return true;
		}

		public bool ValidateCurrentSource()
		{
			// Returns true outside Source view, since only the source text can be malformed.
			if (this.currentMode != EditorMode.Source) return true;

			return editor.Source.ValidateXml();
		}

		/// <summary>
		/// Clears the error display, then validates the source text. The text is replaced only if
		/// the validator corrected it.
		/// </summary>
		public void ValidateAndApplySource()
		{
			if (this.currentMode != EditorMode.Source) return;

			editor.ShowValidateErrors(null);

			string source = this.GetSource();
			bool sourceChanged;
			XmlDocument doc = editor.XMLValidator.ValidateSource(source, out sourceChanged);

			if (sourceChanged) this.ReloadXmlDocument(doc);
		}

		#endregion

		#region helper methods

		/// <summary>
		/// Saves the source selection before the text is replaced. It then rebuilds the text from
		/// the document, reapplies word wrap and resyncs the synchronizer. Finally it restores the
		/// selection through BeforeEnter and raises a change notification.
		/// </summary>
		private void ReloadXmlDocument(XmlDocument document)
		{
			this.PrepareForLeaving(EditorMode.Source);

			// now get html source as a string
			string html = this.GetHtml(document, false);

			this.nodesMap.Clear();
			editor.Source.Reload(html);

			this.ApplyWordWrap(this.wordWrap);

			this.designSourceBinder.Reset();
			this.designSourceBinder.Refresh();

			this.BeforeEnter(EditorMode.Source);
			editor.Source.Focus();

			editor.RaiseOnChanged(new FlagEventArgs(true));
		}

		/// <summary>
		/// Builds the new view's content. Design gets the model markup. Source gets text exported
		/// through GetHtml, which also refills nodesMap, after a head snapshot is taken. Preview
		/// gets preview markup. BeforeModeChange handlers may replace the content before it is
		/// loaded.
		/// </summary>
		private void SetMode(EditorMode oldMode, EditorMode newMode, bool forceApply)
		{
			string newContent = string.Empty;
			Uri curUri = null;
			C1WebBrowserBase browser = null;

			if (newMode == EditorMode.Design)
			{
				browser = editor.Design;
				newContent = this.model.GetMarkup(false, true);
				curUri = this.DocumentUri;
			}
			else if (newMode == EditorMode.Source)
			{
				this.nodesMap.Clear();
				this.headHtml = model.CreateSnapshot(StringResources.DesignHeadTitle, true, false);
				designHtml = this.GetHtml(this.model.Document, true);

				newContent = designHtml;
				curUri = null;
			}
			else if (newMode == EditorMode.Preview)
			{
				browser = editor.Preview;
				newContent = this.model.GetMarkup(true, false);
				curUri = this.DocumentUri;
			}

			// call "mode switch" event
			if (this.BeforeModeChange != null)
			{
				BeforeModeChangeEventArgs e = new BeforeModeChangeEventArgs(newMode, newContent);
				this.BeforeModeChange(this, e);
				newContent = e.HtmlString;
			}

			if (newMode == EditorMode.Preview)
			{
				// Preview content goes through the validator after the event, so handler changes
				// are processed too.
				newContent = editor.XMLValidator.GetHtml(newContent, false, false);
			}

			if (newMode == EditorMode.Design)
			{
				// A full load happens when forced, after a save moved the document, or when the
				// browser has no document yet. Otherwise the current document is patched in place
				// only if source edits were committed, with change notifications locked, and then
				// a fresh snapshot replaces the old ones. If nothing changed, the browser is kept
				// as it is.
				if (forceApply || this.doNotPrepareDesignHtml || browser.Document == null)
				{
					this.doNotPrepareDesignHtml = false;

					browser.LoadFromString(newContent, curUri);
				}
				else
				{
					if (this.contentOwnerChanged)
					{
						try
						{
							browser.LockNotifyChanges();

							HtmlDocumentUpdater du = new HtmlDocumentUpdater(browser, this.headHtml, newContent);
							du.Apply();

							this.model.CreateSnapshot(StringResources.DesignHeadTitle, false, true);
							this.model.PurgeSnapshots();

							browser.SynhronizeDocument();
						}
						finally
						{
							// The flag is cleared and notifications unlocked even if the patch
							// throws.
							this.contentOwnerChanged = false;
							browser.UnlockNotifyChanges();
						}
					}
				}

				this.editor.CommentSupport.RefreshCommentBalloonsPosition();
			}
			else if (newMode == EditorMode.Source)
			{
				editor.Source.LoadHtml(newContent);
			}
			else
			{
				browser.LoadFromString(newContent, curUri);
			}
		}

		/// <summary>
		/// Pushes the source text into the model. If the hash matches the baseline, nothing happens
		/// and the result is true. Otherwise both selections are dropped, contentOwnerChanged is
		/// set, and the text is validated into model.Document while model notifications are
		/// suppressed. On success the content is validated too. On failure the errors are shown in
		/// the source control and false is returned, which blocks the mode switch.
		/// </summary>
		private bool UpdateByXmlDocument()
		{
			bool res = true;
			string source = this.GetSource();

			// do not update source if it's unchanged 
			if (source.GetHashCode() != this.sourceHashCode)
			{
				this.sourceSelection.Start = this.sourceSelection.End = -1L;
				this.designSelection = null;

				this.contentOwnerChanged = true;
				this.sourceHashCode = 0;

				this.model.BeginSuppress();
				res = editor.XMLValidator.ValidateSource(this.model.Document, source, false, true,
					WriteMode.V2);
				if (res)
				{
					editor.XMLValidator.ValidateContent(this.model.Document);
				}
				else
				{
					editor.Source.UpdateErrors();
				}

				this.model.EndSuppress();

				editor.RestrictMaxLength();
			}
			return res;
		}

		/// <summary>
		/// Source must be committed first, so SetMode exports from the updated model. Entering
		/// Source shows validation errors and records the new hash baseline. Leaving Preview blanks
		/// it. The synchronizer is refreshed on entering Source and reset on leaving it.
		/// </summary>
		private bool BeforeLeave(EditorMode prevMode, EditorMode newMode)
		{
			if (prevMode == EditorMode.Source)
			{
				if (!this.UpdateByXmlDocument()) return false;
			}

			this.SetMode(prevMode, newMode, false);

			if (newMode == EditorMode.Source)
			{
				// insert errors 
				editor.ShowValidateErrors(null);
				this.sourceHashCode = this.GetSource().GetHashCode();
				this.ApplyWordWrap(this.wordWrap);
			}

			if (prevMode == EditorMode.Preview)
			{
				// navigate to a blank page to avoid images flashing in Preview
				editor.Preview.LoadFromString(string.Empty, null);
			}

			if (newMode == EditorMode.Source)
			{
				this.designSourceBinder.Refresh();
			}
			else if (prevMode == EditorMode.Source)
			{
				this.designSourceBinder.Reset();
			}

			return true;
		}

		private void PrepareForLeaving(EditorMode leavingMode)
		{
			// Preview has no selection to keep.
			switch (leavingMode)
			{
				case EditorMode.Design:
					this.designSelection = editor.GetSelectionRange();
					break;
				case EditorMode.Source:
					this.sourceSelection = editor.Source.GetTextSelection();
					break;
			}
		}

		private void BeforeEnter(EditorMode newMode)
		{
			// A valid source selection has both ends mapped through nodesMap to a node and an
			// offset, then converted to text pointers and selected in Design. An end inside an XML
			// comment collapses the selection, and an unmapped end leaves it unchanged. With no
			// valid source selection, the saved design selection is reselected, or the selection
			// is collapsed if there is none.
			switch (newMode)  
			{
				case EditorMode.Design:
					if (this.sourceSelection.IsValid) // the sourceSelection can be a text or an element node
					{
						XmlNode startNode = null;
						XmlNode endNode = null;
						long shiftStart = 0;
						long shiftEnd = 0;

						this.GetNodeAndShift(this.sourceSelection.Start, out startNode, out shiftStart);
						this.GetNodeAndShift(this.sourceSelection.End, out endNode, out shiftEnd);


						if (startNode != null && endNode != null)
						{
							if (startNode.NodeType != XmlNodeType.Comment && endNode.NodeType != XmlNodeType.Comment)
							{
								C1TextPointer start = this.GetTextPointerStart(startNode, shiftStart);
								C1TextPointer end = this.GetTextPointerEnd(endNode, shiftEnd);

								if(start != null && end != null)
								{
									this.designSelection = new TextRangeStyler(editor, start, end);
									this.designSelection.SelectInEditor();
								}
							}
							else
							{
								ComHelper.CollapseSelection(editor.Design.Document);
							}	
						}
					}
					else
					{
						if (this.designSelection != null)
						{
							this.designSelection.SelectInEditor();
						}
						else
						{
							ComHelper.CollapseSelection(editor.Design.Document);
						}
					}
					break;
				case EditorMode.Source:
					editor.Source.Select(this.sourceSelection);
					break;
			}
		}

		private string GetSource()
		{
			return editor.Source.Html;
		}

		/// <summary>
		/// Strips design attributes from the model while the editor is locked, then exports with a
		/// throwaway map, so nodesMap keeps the ranges of the text shown in Source.
		/// </summary>
		private string GetDesignSourceContentOwner()
		{
			bool changed = false;
			editor.Lock();
			try
			{
				editor.XMLValidator.RemoveDesignAttributes(this.model.Document.DocumentElement, ref changed);
			}
			finally
			{
				editor.Unlock();
			}
			return this.GetHtml(this.model.Document, new Dictionary<XmlNode, RangePair>(), false);
		}

		/// <summary>
		/// When the source control has no WebBrowser, it falls back to the plain-text overload.
		/// Otherwise it returns HtmlExporter output and fills nodesMap. The saved selections are
		/// passed only when forXhtmlDoc is true.
		/// </summary>
		private string GetHtml(XmlDocument document, bool forXhtmlDoc)
		{
			if (editor.Source.WebBrowser == null)
			{
				return this.GetHtml(document, nodesMap, false);
			}

			HtmlExporter writer = new HtmlExporter(editor);
			return writer.Export(document, nodesMap, forXhtmlDoc ? this.designSelection : null, forXhtmlDoc ? this.sourceSelection : null);
		}

		/// <summary>
		/// Builds plain text. It exports, reparses with whitespace kept, then joins the InnerText
		/// of each body child with CRLF and turns nbsp into spaces. For example, a body of
		/// &lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;/p&gt; gives "a\r\nb". The DOCTYPE is put first only
		/// when forXhtmlDoc is true and one is present.
		/// </summary>
		private string GetHtml(XmlDocument document, Dictionary<XmlNode, RangePair> nodesMap, bool forXhtmlDoc)
		{
			HtmlExporter writer = new HtmlExporter(editor);
			string source = writer.Export(document, nodesMap, null, null);

			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			editor.XMLValidator.ValidateXmlString(doc, source, true, false, WriteMode.V0, false);

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if (forXhtmlDoc && doc.DocumentType != null)
			{
				sb.AppendLine(doc.DocumentType.OuterXml);
			}

			XmlElement bodyElement = XhtmlDomHelpers.GetBody(doc);
			if (bodyElement != null)
			{
				foreach (XmlNode node in bodyElement.ChildNodes)
				{
					sb.Append(node.InnerText);
					if (node.NextSibling != null)
					{
						sb.Append("\r\n");
					}
				}
				sb.Replace(ComHelper.nbsp, " ");
			}
			return sb.ToString();
		}

		private void ApplyWordWrap(bool wordWrap)
		{
			editor.Source.WordWrap = !wordWrap;
		}

		/// <summary>
		/// Returns null for a missing or parentless node. For a text node the pointer sits at the
		/// offset, and at the end of the text the next sibling is passed as the last argument. For
		/// an element the pointer is built on the parent, with the previous sibling (or the parent)
		/// and the element as neighbours.
		/// </summary>
		private C1TextPointer GetTextPointerStart(XmlNode node, long offset)
		{
			if (node == null || node.ParentNode == null) return null;

			if (node.NodeType == XmlNodeType.Text)
			{
				return new C1TextPointer(editor, node, (int)offset, null, (node.Value.Length == offset) ? node.NextSibling : null);
			}
			else
			{
				return new C1TextPointer(editor, node.ParentNode, 0, (node.PreviousSibling != null) ? node.PreviousSibling : node.ParentNode, node);
			}
		}

		/// <summary>
		/// Mirror of GetTextPointerStart. At offset 0 a text node passes its previous sibling. An
		/// element passes itself and its next sibling, or the parent if it has none.
		/// </summary>
		private C1TextPointer GetTextPointerEnd(XmlNode node, long offset)
		{
			if (node == null || node.ParentNode == null) return null;

			if (node.NodeType == XmlNodeType.Text)
			{
				return new C1TextPointer(editor, node, (int)offset, (offset == 0) ? node.PreviousSibling : null, null);
			}
			else
			{
				return new C1TextPointer(editor, node.ParentNode, 0, node, (node.NextSibling != null) ? node.NextSibling : node.ParentNode);
			}
		}

		/// <summary>
		/// Scans nodesMap for the node at a source offset. A hit in an entry's trailing range gives
		/// the last text node inside it, with the shift at its end. A hit in a leading range gives
		/// the first text node, with shift 0. Either hit ends the scan. Otherwise the smallest
		/// enclosing range wins, and for text the shift is offset minus Start, capped at the text
		/// length. For example, Start 100, offset 107 and text "hello" give 7, capped to 5.
		/// </summary>
		private void GetNodeAndShift(long rowOffset, out XmlNode node, out long shift)
		{
			node = null;
			shift = 0;
			long minShift = long.MaxValue;
			foreach (XmlNode currentNode in nodesMap.Keys)
			{
				RangePair selRange = nodesMap[currentNode];
				bool withInRange = selRange.IsInTrailingRange(rowOffset);
				if (withInRange)
				{
					node = this.GetNodeContainer(currentNode, false);
					if (node == null) node = currentNode;
					shift = (node.NodeType == XmlNodeType.Text) ? node.InnerText.Length : 0;
					break;
				}
				else if (selRange.IsInLeadingRange(rowOffset))
				{
					node = this.GetNodeContainer(currentNode, true);
					if (node == null) node = currentNode;
					shift = 0;
					break;
				}
				else if (selRange.IsInRange(rowOffset) && selRange.Length < minShift)
				{
					minShift = selRange.Length;
					node = currentNode;
					if (currentNode.NodeType == XmlNodeType.Text)
					{
						shift = rowOffset - selRange.Start;
						long innerTextLength = node.InnerText.Length;

						if (shift > innerTextLength)
						{
							shift = innerTextLength;
						}
					}
					else
					{
						shift = 0;
					}
				}
			}
			// Moves a node inside head, param or option up to that element's parent.
			node = this.GetDesignSourceContentOwner(node);
		}

		/// <summary>
		/// Walks up from node. The first ancestor named head (case-insensitive) or a param/option
		/// name yields that ancestor's parent. Otherwise the node itself is returned, and null
		/// gives null.
		/// </summary>
		private XmlNode GetDesignSourceContentOwner(XmlNode node)
		{
			XmlNode result = node;
			while (node != null)
			{
				if (string.Compare(node.Name, "head", true) == 0 || XhtmlDomHelpers.IsParamOrOptionName(node.Name))
				{
					result = node.ParentNode;
					break;
				}
				node = node.ParentNode;
			}
			return result;
		}

		/// <summary>
		/// Depth-first search for the first (isFirst) or last text node under node, starting from
		/// that end. It does not descend into restricted names and returns null if no text node is
		/// found. For &lt;b&gt;&lt;i&gt;x&lt;/i&gt;y&lt;/b&gt; it finds "x" with isFirst true and
		/// "y" with false.
		/// </summary>
		private XmlNode GetNodeContainer(XmlNode node, bool isFirst)
		{
			node = isFirst ? node.FirstChild : node.LastChild;
			while (node != null && node.NodeType != XmlNodeType.Text)
			{
				if (node.HasChildNodes && !ComHelper.restrictedNames.Contains(node.Name))
				{
					XmlNode subNode = this.GetNodeContainer(node, isFirst);
					if (subNode != null && subNode.NodeType == XmlNodeType.Text)
					{
						node = subNode;
						break;
					}
				}
				XmlNode nextNode = isFirst ? node.NextSibling : node.PreviousSibling;
				node = nextNode;
			}
			return node;
		}

		#endregion

        #region HtmlDocumentUpdater
        /// <summary>
        /// Patches the live browser document from an XHTML string instead of reloading it. The
        /// content must be well-formed XML, because LoadXml throws otherwise. Runtime CSS is read
        /// once, at construction.
        /// </summary>
        internal class HtmlDocumentUpdater
        {
            C1WebBrowserBase browser;
            IHTMLDocument2 document;
            string headHtml;
            string css;
            XmlDocument xmlDoc;

            #region ctor, dtor

            public HtmlDocumentUpdater(C1WebBrowserBase browser, string headHtml, string content)
            {
                this.browser = browser;
                this.headHtml = headHtml;
                this.document = browser.Document;
                this.css = browser.CSS;
                
                // Load to our DOM
                this.xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.LoadXml(content);
            }

            #endregion

            /// <summary>
            /// The whole patch is one design history step, opened with the head snapshot. The head
            /// is rebuilt and the body content replaced. The history step is closed in finally.
            /// </summary>
            public void Apply()
            {
                browser.Editor.HistoryDesign.Begin(this.headHtml);
                try
                {
                    browser.BeginUpdate();

                    foreach (IHTMLElement element in ((IHTMLDocument3)document).documentElement.children as IHTMLElementCollection)
                    {
                        if (string.Compare(element.tagName, "head", true) == 0)
                        {
                            this.ProcessHead(element);
                        }
                        else if (string.Compare(element.tagName, "body", true) == 0)
                        {
                            this.ProcessBody(element);
                        }
                    }

                    browser.EndUpdate();
                }
                finally
                {
                    browser.Editor.HistoryDesign.End();
                }
            }

            /// <summary>
            /// Children are copied into a list before removal, because the live childNodes
            /// collection changes while nodes are removed. The head is then rebuilt in order:
            /// editor styles, copies of the XML head elements, the head id, runtime CSS, selection
            /// and hyperlink styles. On equal specificity, later style blocks override earlier
            /// ones.
            /// </summary>
            void ProcessHead(IHTMLElement element)
            {
                IHTMLDOMNode elementNode = element as IHTMLDOMNode;

                List<IHTMLDOMNode> oldChildren = new List<IHTMLDOMNode>();
                foreach (IHTMLDOMNode child in elementNode.childNodes)
                {
                    oldChildren.Add(child);
                }
                foreach (IHTMLDOMNode child in oldChildren)
                {
                    elementNode.removeChild(child);
                }

                AddHeadStyle(elementNode, XhtmlConstants.MarkupNames.TableBordersStyle, EditorConstants.EditorCssRules.TableCellBorderStyle);

                AddHeadStyle(elementNode, XhtmlConstants.MarkupNames.FontStyleName, browser.AppearanceCSS ?? String.Empty);

                AddHeadStyle(elementNode, XhtmlConstants.MarkupNames.IframeBordersStyle, EditorConstants.EditorCssRules.IframeStyle);

                // Append raw Head
                XmlNode xmlHead = XhtmlDomHelpers.GetHead(this.xmlDoc);
                if (xmlHead != null)
                {
                    foreach (XmlNode headChild in xmlHead.ChildNodes)
                    {
                        if (headChild.NodeType == XmlNodeType.Element)
                        {
                            IHTMLElement headElement = this.document.createElement(headChild.Name);

                            // Attributes are copied one by one. Style and title text are set
                            // separately below, because only the element is created here.
                            foreach (XmlAttribute attr in headChild.Attributes)
                            {
                                headElement.setAttribute(attr.Name, attr.Value, 0);
                            }
                            elementNode.appendChild(headElement as IHTMLDOMNode);

                            if (string.Compare(headChild.Name, "style", true) == 0)
                            {
                                XmlAttribute xmlType = headChild.Attributes["type"];
                                if (xmlType != null && string.Compare(xmlType.Value, "text/css", true) == 0)
                                {
                                    IHTMLStyleSheetsCollection sheets = document.styleSheets as IHTMLStyleSheetsCollection;
                                    if (sheets.length > 0)
                                    {
                                        ComHelper.GetItem(sheets).cssText = headChild.InnerText;
                                    }
                                }
                            }
                            else if (string.Compare(headChild.Name, "title", true) == 0)
                            {
                                headElement.innerText = headChild.InnerText;
                            }
                        }
                    }
                    // restore ID
                    {
                        XmlAttribute attr = xmlHead.Attributes["id"];
                        if (attr != null && !string.IsNullOrEmpty(attr.Value))
                        {
                            element.id = attr.Value;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(this.css))
                {
                    AddHeadStyle(elementNode, XhtmlConstants.MarkupNames.RuntimeStyleName, this.css);
                }

                AddHeadStyle(elementNode, XhtmlConstants.MarkupNames.CustomSelectionStyle, String.Empty);

                AddHeadStyle(elementNode, XhtmlConstants.MarkupNames.CustomHyperlinkStyle, EditorConstants.EditorCssRules.HyperlinkStyle);

                browser.ApplyStyles();
            }

            /// <summary>
            /// Does nothing if the XML has no body. Otherwise the body's inner XML is pasted over
            /// the element's content through a text range, which is released in finally. Body
            /// attributes are then moved across, and if that throws only the id is restored.
            /// </summary>
            void ProcessBody(IHTMLElement element)
            {
                XmlElement xmlBody = XhtmlDomHelpers.GetBody(this.xmlDoc);
                if (xmlBody == null)
                {
                    return;
                }

                IHTMLTxtRange range = GetElementTextRange(element);
                try
                {
                    range.pasteHTML(xmlBody.InnerXml);
                }
                finally
                {
                    ComHelper.Release(range);
                    range = null;
                }

                try
                {
                    ComHelper.MoveAttributes(xmlBody, element);
                }
                catch
                {
                    // restore ID
                    XmlAttribute attr = xmlBody.Attributes["id"];
                    if (attr != null && !string.IsNullOrEmpty(attr.Value))
                    {
                        element.id = attr.Value;
                    }
                }
            }

            #region helper methods

            /// <summary>
            /// Returns a range spanning the element's content, from just after its start tag to
            /// just before its end tag. Both markup pointers are released in any case. The returned
            /// range is released by the caller.
            /// </summary>
            private IHTMLTxtRange GetElementTextRange(IHTMLElement selectedElement)
            {
                IHTMLTxtRange range = ComHelper.GetJustTextRange(document);

                // find inner text limits
                IMarkupServices markupServices = document as IMarkupServices;
                IMarkupPointer startLimit;
                markupServices.CreateMarkupPointer(out startLimit);
                IMarkupPointer endLimit;
                markupServices.CreateMarkupPointer(out endLimit);
                try
                {
                    startLimit.MoveAdjacentToElement(selectedElement, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
                    endLimit.MoveAdjacentToElement(selectedElement, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
                    markupServices.MoveRangeToPointers(startLimit, endLimit, range);
                    return range;
                }
                finally
                {
                    ComHelper.Release(startLimit);
                    startLimit = null;
                    ComHelper.Release(endLimit);
                    endLimit = null;
                }
            }

            /// <summary>
            /// Appends a style element carrying the given id and type text/css, then sets a
            /// stylesheet's cssText to content. An empty string adds an empty block. The COM
            /// objects used are released afterwards.
            /// </summary>
            private void AddHeadStyle(IHTMLDOMNode headElement, string id, string content)
            {
                IHTMLElement style = document.createElement("style");
                style.setAttribute("id", id, 0);
                style.setAttribute("type", "text/css", 0);

                IHTMLDOMNode node = style as IHTMLDOMNode;
                headElement.appendChild(node);

                IHTMLStyleSheetsCollection sheets = document.styleSheets as IHTMLStyleSheetsCollection;
                IHTMLStyleSheet sheet = ComHelper.GetItem(sheets);
                sheet.cssText = content;
                ComHelper.Release(style);
                ComHelper.Release(sheets);
                ComHelper.Release(sheet);
            }

            #endregion
        }
        #endregion
    }
}
