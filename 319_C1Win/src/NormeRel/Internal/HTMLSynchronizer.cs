/*
 * Keeps an XML document in step with the HTML document shown in a browser-based editor. The first
 * Synchronize gives every element under the body a fresh id and rebuilds the XML body from the
 * HTML body. The second handles one change notification: either an attribute change on a single
 * element, or a changed span bounded by two markup pointers. For a span, two SyncElement objects
 * locate the XML nodes at each border, and the HTML may be corrected and pasted back; the nodes
 * between the borders are then marked dirty, cleared, rebuilt from the HTML, and comment helper
 * nodes are removed last. Failed consistency checks raise SyncException through AssertResult, and
 * COM references taken along the way are released with Common.ReleaseComObject.
 */
using System;

using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Xhtml;
using XhtmlCommon = C1.Win.Xhtml.Common;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Provides functions for syncronization of Normerel
	/// </summary>
	internal class HTMLSynchronizer
	{
		#region Fields

		/// <summary>
		/// Editor that supplies the validator (id generator, schema lookups, HTML correction and
		/// conversion), block and paragraph tests, and the project, media and document paths.
		/// </summary>
		private NormeRel _editor;
		/// <summary>
		/// Produces an empty marker element of the form &lt;tag attr1=value1
		/// attr2=value2&gt;&lt;/tag&gt;; SyncNodes fills in the marker tag, "id" with the marker
		/// id, and "class" with the marker style. The values are inserted without quotes.
		/// </summary>
		private const String _commentHelperStringFormat = "<{0} {1}={2} {3}={4}></{0}>";
		/// <summary>
		/// Non-breaking space (code point 160), appended to XML paragraph nodes that would
		/// otherwise be empty while their HTML holds "&amp;nbsp;".
		/// </summary>
		private readonly char _nbsp = Char.ConvertFromUtf32(160).ToCharArray()[0];
		/// <summary>
		/// Cache of bookmark names. It is reset at the start of each SynchronizeCommentMarkers pass
		/// and filled lazily by IsBookmarkElementNameUnique, so uniqueness checks within one pass
		/// see earlier renames.
		/// </summary>
		private BookmarkElements _bookmarkElements = new BookmarkElements();
		/// <summary>
		/// Set by the change-notification Synchronize. SyncNodes, AttachEvents,
		/// SynchronizeCommentMarkers, CorrectDuplicateElementID and the bookmark lookup read
		/// _browser.Document, so they depend on that call having run first.
		/// </summary>
		private C1WebBrowserBase _browser;

		#endregion //Fields

		#region .ctor

		public HTMLSynchronizer(NormeRel editor)
		{
			_editor = editor;
		}

		#endregion //.ctor

		#region Public functions

		/// <summary>
		/// Synchronize the document with the xml
		/// </summary>
		/// <param name="browser"></param>
		/// <param name="xmlDocument"></param>
		public void Synchronize(C1WebBrowserBase browser, XmlDocument xmlDocument)
		{
			// Add the missing ids to the HTML document.
			IHTMLDocument2 htmlDocument = browser.Document;

			// Without a body (for example, a document that is not loaded yet), nothing is
			// synchronized.
			IHTMLElement htmlBodyElement = htmlDocument.body;
			if (htmlBodyElement == null)
				return;

			// Every element under the body gets a new id from the validator, replacing any
			// existing id. Matching HTML elements to XML elements relies on these ids.
			IHTMLElementCollection all = ((IHTMLElement)htmlBodyElement).all as IHTMLElementCollection;
			foreach (IHTMLElement element in all)
			{
				element.id = _editor.XMLValidator.GetNextID();
				Common.ReleaseComObject(element);
			}
			Common.ReleaseComObject(all);

			// Get Body
			XmlNodeList xmlBodyNode = xmlDocument.GetElementsByTagName("body");
			// Exactly one XML body is required; any other count raises SyncException.
			AssertResult(xmlBodyNode.Count == 1);
			if (xmlBodyNode.Count != 1)
				return;

			// The XML body's content is replaced by the converted HTML body. The document URL,
			// turned into a path, is the base for relative references.
			SetHTMLElementToXmlNode(htmlBodyElement, xmlBodyNode[0], XhtmlCommon.ConvertUriToPath(htmlDocument.url, false));
			Common.ReleaseComObject(htmlBodyElement);
		}

		/// <summary>
		/// Synchronize the document with the xml
		/// </summary>
		/// <param name="browser"></param>
		/// <param name="xmlDocument"></param>
		/// <param name="args"></param>
		/// <param name="isCorrected">true if the browser document was changed</param>
		public void Synchronize(C1WebBrowserBase browser, XmlDocument xmlDocument, NotifyChangeEventArgs args, out bool isCorrected)
		{
			// Stored for the helper methods that read _browser.Document; see the field.
			_browser = browser;
			IHTMLDocument2 htmlDocument = browser.Document;
			isCorrected = false;

			// An attribute change carries its element and is handled alone, without any pointer or
			// range work.
			if (args.HTMLElement != null)	// not in a structure, not constructed
			{
				SyncAttribute(htmlDocument, xmlDocument, args);
				return;
			}

			// Finds the SyncElements for the border offset
			SyncElement syncElement1 = null, syncElement2 = null;

			// Keeps the list from the last pass, because it is still needed after the loop for the
			// clean-up steps.
			List<DirtyNode> dirtyNodes = new List<DirtyNode>();

			// Runs at most twice. If the first pass corrects and re-pastes HTML, the elements
			// found earlier no longer describe the document, so the borders and dirty nodes are
			// found again on the changed markup. Without a correction, the loop stops after one
			// pass.
			for (int i = 0; i < 2; i++)
			{
				//fix markup pointers were disconnected of body subtree
				FixMarkupPointers(browser.Document, args);

				// Pointer1 marks the start border and Pointer2 the end border. The direction flag
				// makes FindSyncElement read the content after the start pointer and before the
				// end pointer.
				syncElement1 = FindSyncElement(browser, xmlDocument, args.Pointer1, true);
				syncElement2 = FindSyncElement(browser, xmlDocument, args.Pointer2, false);

				// Normalize widens both borders to neighbouring elements and resolves their XML
				// nodes; a border without an XML counterpart makes sync impossible.
				bool normalized = syncElement1.Normalize(syncElement2);
				AssertResult(normalized);

				if (!normalized)	// error into html
					throw new SyncException();

				// Dirty nodes are the XML nodes whose content or presence will be rebuilt from the
				// HTML between the two borders.
				dirtyNodes = GetDirtyNodes(syncElement1, syncElement2);

				if (i == 0)
				{
					// SyncText is called only when the notification allows the HTML document to be
					// changed (short-circuit); otherwise isCorrected stays false.
					isCorrected = (args.CanChangeHTMLDocument && SyncText(htmlDocument, xmlDocument, args, dirtyNodes));

					// Event handlers are attached on the first pass even when no correction
					// happened, so elements inserted by the edit are tracked.
					AttachEvents(htmlDocument, args);

					if (!isCorrected)
						break;
				}
			}

			// After a correction the HTML was re-pasted, so the caret is adjusted to the new
			// markup.
			if (isCorrected)
				args.Caret.CorrectCaret();

			// Non-comment dirty nodes are cleared or removed before the rebuild. Comment dirty
			// nodes, added by SyncNodes, are removed only after it, so the rebuild still finds
			// them while it runs.
			RemoveCommentElements(dirtyNodes, false);
			syncElement1.Synchronize(syncElement2, args.CanChangeHTMLDocument);
			RemoveCommentElements(dirtyNodes, true);

			// Releases the COM element references each border still holds.
			syncElement1.Dispose();
			syncElement2.Dispose();
		}

		#endregion //Public functions

		#region Private functions

		/// <summary>
		/// Synchronize the attribute for a specified HTML-element
		/// </summary>
		/// <param name="xmlDocument">XML-document for syncronization</param>
		/// <param name="args">HTML arguments</param>
		private void SyncAttribute(IHTMLDocument2 htmlDocument, XmlDocument xmlDocument, NotifyChangeEventArgs args)
		{
			// Guard for direct calls; Synchronize only routes here when an element is present.
			if (args.HTMLElement == null)
				return;

			String tagName = args.HTMLElement.tagName.ToLowerInvariant();

			// Changes to the id property are not copied for any tag other than html, head or body,
			// so the ids that link HTML to XML are not overwritten from the HTML side.
			if (!String.IsNullOrEmpty(args.PropertyName) &&
				args.PropertyName.ToLowerInvariant() == "id" &&
				tagName != "html" && tagName != "head" && tagName != "body")
				return;

			// For images, an inline width/height style is dropped when the matching attribute
			// exists, before the attributes are compared with the schema.
			if (tagName == "img")
				RemoveWidthAndHeightAttributeFromElementStyle(args.HTMLElement);

			XmlElement xmlElement = null;
			// The matching XML element is looked up for the changed HTML element; if none is
			// found, the change is ignored.
			Common.TryGetXmlElement(xmlDocument, out xmlElement, args.HTMLElement, false);

			if (xmlElement != null)
			{

				// Only the part of a dotted property name before the first dot is used. For
				// example, "style.color" yields the attribute "style", and "title" stays "title".
				int dotIndex = args.PropertyName.IndexOf(".");
				string attributeName = (dotIndex >= 0) ? args.PropertyName.Substring(0, dotIndex) : args.PropertyName;
				attributeName = attributeName.ToLowerInvariant();

				// The schema decides the outcome. An allowed attribute and value are copied to the
				// XML element; a disallowed one is removed from the HTML element, so both
				// documents end up without it.
				if (_editor.XMLValidator.GetSchemaElement(xmlElement.Name).CanContainAttribute(attributeName, Common.GetHTMLAttributeValue(args.HTMLElement, attributeName)))
					Common.CopyAttributesFromHTMLtoXml(args.HTMLElement, xmlElement, XhtmlCommon.ConvertUriToPath(htmlDocument.url, false), attributeName);
				else
					Common.RemoveHTMLAttribute(args.HTMLElement, attributeName);
			}
		}

		/// <summary>
		/// Moves the markup pointers that lie outside the body element to the bounds of the body
		/// </summary>
		/// <param name="htmlDocument">Html document</param>
		/// <param name="args"></param>
		private void FixMarkupPointers(IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args)
		{
			IHTMLElement htmlBody = htmlDocument.body;
			if (htmlBody == null)
				return;

			// A temporary pointer is placed just inside the body start, and any change pointer
			// left of it is moved there. The same pointer is then placed just inside the body end,
			// and any change pointer right of it is moved there, so both pointers lie within the
			// body content.
			IMarkupPointer bodyPointer;
			(htmlDocument as IMarkupServices).CreateMarkupPointer(out bodyPointer);
			if (bodyPointer == null)
				return;

			bodyPointer.MoveAdjacentToElement(htmlBody, ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
			bool isLeft;
			args.Pointer1.IsLeftOf(bodyPointer, out isLeft);
			if (isLeft)
				args.Pointer1.MoveToPointer(bodyPointer);
			args.Pointer2.IsLeftOf(bodyPointer, out isLeft);
			if (isLeft)
				args.Pointer2.MoveToPointer(bodyPointer);

			bodyPointer.MoveAdjacentToElement(htmlBody, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
			bool isRight;
			args.Pointer1.IsRightOf(bodyPointer, out isRight);
			if (isRight)
				args.Pointer1.MoveToPointer(bodyPointer);
			args.Pointer2.IsRightOf(bodyPointer, out isRight);
			if (isRight)
				args.Pointer2.MoveToPointer(bodyPointer);

			Common.ReleaseComObject(bodyPointer);
			Common.ReleaseComObject(htmlBody);
		}

		/// <summary>
		/// Collects every element in the range between the two change pointers and registers it
		/// with the browser's element event handler, releasing each reference afterwards.
		/// </summary>
		private void AttachEvents(IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args)
		{
			// The bug fix TFS 24267
			// We must attach the events for each item to track them

			// Get the range to found the inserted items
			IMarkupServices markupServices = htmlDocument as IMarkupServices;

			// Create a range for the current markups
			IHTMLTxtRange htmlRange = Common.CreateHTMLRange(htmlDocument);
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, htmlRange);

			foreach (IHTMLElement element in Common.GetRangeElements(_browser.Document, htmlRange))
			{
				_browser.AddElementEventHandler(element);
				Common.ReleaseComObject(element);
			}
		}

		/// <summary>
		/// Updates the htmldocument text according to the object and returns true if the text was corrected.
		/// </summary>
		/// <param name="htmlDocument"></param>
		/// <param name="xmlDocument"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		private bool SyncText(IHTMLDocument2 htmlDocument, XmlDocument xmlDocument, NotifyChangeEventArgs args, List<DirtyNode> dirtyNodes)
		{
			// Set from the validator's correction result, or forced for an empty table cell.
			bool isCorrection = false;

			// Get elements from the selection range and synchronize them with the xml document
			IHTMLTxtRange htmlRange = Common.CreateHTMLRange(htmlDocument);
			IMarkupServices markupServices = htmlDocument as IMarkupServices;
			// The range covers exactly the changed span between the two pointers.
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, htmlRange);

			// On paste, helper lines starting with "~" are removed before the range text is
			// examined.
			if (args.Paste)
				DeleteHelperTextInRange(htmlRange);

			// The range's HTML is captured before SyncNodes can paste markers into the document.
			String htmlRangeText = htmlRange.htmlText;

			// Check whether no plain text not in paragraph element
			IHTMLElement htmlRangeParentElement = htmlRange.parentElement();
			// Only the tag name is kept, because the parent element reference is released right
			// away.
			String htmlRangeParentElementTagName = htmlRangeParentElement.tagName.ToLowerInvariant();
			Common.ReleaseComObject(htmlRangeParentElement);

			// Runs before the early exit, so deleted comment markers are repaired even for
			// plain-text edits. Its result is not reported as a correction.
			SyncNodes(htmlDocument, xmlDocument, dirtyNodes);
			// Plain text (no tags) inside an element that may hold text, other than the body and
			// not a comment or marker element, needs no structural correction, so the method
			// returns false.
			if (!String.IsNullOrEmpty(htmlRangeText) && 
				!Common.TextContainsTags(htmlRangeText) &&
				_editor.ElementCanContainText(htmlRangeParentElementTagName) &&
				htmlRangeParentElementTagName != "body" && 
				!CommentSupport.IsCommentOrMarkerElement(htmlRangeParentElement))
			{
				Common.ReleaseComObject(htmlRange);
				return false;
			}

			// replace form start to end marker "<!--commentmarker...>" -> "<commentmarker...>"
			SynchronizeCommentMarkers(htmlRange, false, args.CopyExternalMedia);

			// Releases the change range; GetHTMLRange below builds a wider range from the
			// pointers.
			Common.ReleaseComObject(htmlRange);

			bool isRangeBody;
			String htmlRangeParentOuterHTML;
			// The wider range reaches the block-level roots of both pointers, possibly a whole
			// list or table cell. Its HTML is what the validator corrects.
			IHTMLTxtRange correctedRange = GetHTMLRange(htmlDocument, args, out isRangeBody, out htmlRangeParentOuterHTML);

			htmlRangeParentElement = correctedRange.parentElement();
			htmlRangeParentElementTagName = htmlRangeParentElement.tagName.ToLowerInvariant();
			Common.ReleaseComObject(htmlRangeParentElement);

			// A range whose parent is the body, a block container or a paragraph is treated as
			// body content. Its HTML is wrapped in a body tag so the validator corrects it as a
			// full body; for example, "<p>a</p>" becomes "<body><p>a</p></body>".
			if (!isRangeBody)
			{
				if (htmlRangeParentElementTagName == "body" ||
					_editor.IsBlockContainerElement(htmlRangeParentElementTagName) || _editor.IsParagraphElement(htmlRangeParentElementTagName))
				{
					// The bug fix TFS 13539
					isRangeBody = true;
					htmlRangeParentOuterHTML = "<body>" + htmlRangeParentOuterHTML + "</body>";
				}
			}

			// The validator returns the corrected markup and reports whether anything changed.
			String htmlOuterText = _editor.XMLValidator.CorrectHTMLString(htmlRangeParentOuterHTML, isRangeBody, out isCorrection);

			// Paste the corrected content into the html document
			htmlRangeParentElement = correctedRange.parentElement();
			// The bug fix TFS 24878
			if (htmlRangeParentElement is IHTMLTableCell && String.IsNullOrEmpty(htmlRangeParentOuterHTML) && String.IsNullOrEmpty(htmlRangeParentElement.innerHTML))
			{
				// An empty table cell gets an empty paragraph
				isCorrection = true;
				// An empty cell with empty range HTML gets a paragraph with a fresh id and a
				// non-breaking space. This forces a correction, so the cell never syncs as empty.
				htmlOuterText = String.Format("<p {0}=\"{1}\">&nbsp;</p>", Const.IDs.ID, _editor.XMLValidator.GetNextID());
			}
			Common.ReleaseComObject(htmlRangeParentElement);

			// Restore the caret and the selection after the modification of the document
			if (isCorrection)
			{
				// The change pointers are first moved to the corrected range's ends;
				// RestoreRangeByMarkers uses them after the paste to rebuild the selection.
				markupServices.MovePointersToRange(correctedRange, args.Pointer1, args.Pointer2);

				try
				{
					// The caret position is captured before the paste replaces the markup and is
					// restored right after it.
					CaretInfo ci = new CaretInfo(htmlDocument);
					correctedRange.pasteHTML(htmlOuterText);

					ci.RestoreCaret();
					// Restore the selection by the markers
					Common.RestoreRangeByMarkers(htmlDocument, correctedRange, args.Pointer1, args.Pointer2);
					// The second pass runs in comment direction: it fixes duplicate or missing ids
					// and image styles on the pasted elements but does not rename bookmarks.
					SynchronizeCommentMarkers(correctedRange, true, false);
				}
				catch
				{
					// Any failure while pasting or restoring the selection is reported as
					// SyncException, which aborts the sync.
					throw new SyncException();
				}
			}
			Common.ReleaseComObject(correctedRange);
			return isCorrection;
		}

		/// <summary>
		/// The bug fix TFS 160807
		/// Delete chars started with '~' in each line
		/// </summary>
		/// <param name="htmlRange"></param>
		private void DeleteHelperTextInRange(IHTMLTxtRange htmlRange)
		{
			String rangeText = htmlRange.text;
			if (String.IsNullOrEmpty(rangeText))
				return;
			// Acts only when the range text has a line starting with "~" and the clipboard text
			// has none; the clipboard check stops helper text from being removed when the
			// clipboard itself already had such lines.
			if ((rangeText.Contains("\r\n~")) && 
				!(Clipboard.GetText().Contains("\r\n~")))	// A case handled when user pasted text into the text box and copy it again
			{
				// The search range starts collapsed to the end of the pasted range. The loop stops
				// when no "~" is found or the match lies outside the pasted range.
				IHTMLTxtRange iterationRange = htmlRange.duplicate();
				iterationRange.collapse(false);
				bool flag = false;
				while (!flag)
				{
					if (!iterationRange.findText("~", 1, 1))
						break;
					if (!htmlRange.inRange(iterationRange))
						break;
					// The text from the found "~" to the range end shows whether later helper
					// lines remain. If none remain, this is the last one and the loop ends;
					// otherwise the search continues from the match.
					IHTMLTxtRange lineRange = iterationRange.duplicate();
					lineRange.setEndPoint("EndToEnd", htmlRange);
					rangeText = lineRange.text;
					if (!rangeText.Contains("\r\n~"))
						flag = true;
					else
						// Go to the next line
						iterationRange.collapse(true);
					Common.ReleaseComObject(lineRange);
				}

				// The found text is deleted by pasting empty HTML over it.
				if (flag)
					iterationRange.pasteHTML("");
				Common.ReleaseComObject(iterationRange);
			}
		}

		/// <summary>
		/// Replace markers in the range 
		/// and add ids for all bookmark elements
		/// </summary>
		/// <param name="htmlRange">Range of html elements</param>
		/// <param name="toComment">True - to comment view; false - to normal view</param>
		private void SynchronizeCommentMarkers(IHTMLTxtRange htmlRange, bool toComment, bool copyExternalMedia)
		{
			// The cache is cleared so uniqueness checks re-read the current document on first use
			// in this pass.
			_bookmarkElements.Reset();
			foreach (IHTMLElement element in Common.GetRangeElements(this._browser.Document, htmlRange))
			{
				// An element that CorrectDuplicateElementID removed (a comment marker with a
				// clashing id) is skipped.
				if (!CorrectDuplicateElementID(element))
				{
					// Bookmark names are made unique only when converting to normal view.
					if (!toComment)
					{
						// Ensure all "bookmark elements" a or c1bookmark haven't a the same name=
						if (String.Compare(element.tagName, "a", true) == 0 ||
							String.Compare(element.tagName, Const.CustomTags.C1Bookmark, true) == 0)
						{
							String nameAttribute = element.getAttribute("name", 0) as String;
							if (!String.IsNullOrEmpty(nameAttribute))
							{
								// The Bug fix TFS 11472. Test MP02038
								String uniqueNameAttribute = GetUniqueBookmarkNameAttribute(element, UniqueAttributeMode.Name, nameAttribute);
								if (uniqueNameAttribute != nameAttribute)
								{
									element.setAttribute("name", uniqueNameAttribute, 0);
									// Set the cached values
									_bookmarkElements.SetElement(element, uniqueNameAttribute);
								}
							}
						}
					}

					String elementTagName = element.tagName.ToLowerInvariant();
					// External images and objects are brought into the document's media folder
					// only when the notification asks for it.
					if (copyExternalMedia)
					{
						if (elementTagName == "img")
							UpdateBrowserImageElementPathValue(element);
						else if (elementTagName == "object")
							UpdateBrowserObjectElementPathValue(element);
					}
					// Remove size style for the img elements
					if (elementTagName == "img")
						RemoveWidthAndHeightAttributeFromElementStyle(element);
				}

				// Each element reference from the range is released, including ones that were
				// removed from the document.
				Common.ReleaseComObject(element);
			}
		}
		
		/// <summary>
		/// Corrects the dirty nodes according to the htmldocument.
		/// </summary>
		private bool SyncNodes(IHTMLDocument2 htmlDocument, XmlDocument xmlDocument, List<DirtyNode> dirtyNodes)
		{
			bool isCorrected = false;
			// Marker ids found in the dirty XML nodes and all their descendants, meaning the
			// markers that existed in the changed area before the edit.
			List<String> commentMarkerIDs = GetCommentMarkerIDs(dirtyNodes);
			if (commentMarkerIDs.Count > 0)
			{
				// Ids of the marker elements that are still present in the whole HTML body.
				IHTMLElementCollection htmlCommentMarkerElements = ((_browser.Document.body as IHTMLElement2).getElementsByTagName(Const.CustomTags.CommentMarker));
				List<string> htmlCommentMarkerIDs = new List<string>();
				foreach (IHTMLElement element in htmlCommentMarkerElements)
				{
					String id = element.id;
					if (XhtmlCommon.IsCommentMarkerElementID(id))
					{
						htmlCommentMarkerIDs.Add(id);
					}
				}

				StringBuilder startMarkers = new StringBuilder();
				StringBuilder endMarkers = new StringBuilder();

				// Markers present in the dirty XML but missing from the HTML were deleted by the
				// edit.
				List<String> markerIDsWithoutBounds = new List<String>();
				foreach (String commentMarkerID in commentMarkerIDs)
				{
					if (!htmlCommentMarkerIDs.Contains(commentMarkerID))
						markerIDsWithoutBounds.Add(commentMarkerID);
				}

				// The copy of the missing set decides each marker's fate. If a missing marker's
				// partner is also in the dirty XML but still present in the HTML, a helper marker
				// is re-inserted. If the partner is missing too, or is not in the dirty XML at
				// all, the whole comment is removed. For example, with start marker S and end
				// marker E both dirty and only S deleted, S is recreated; with both deleted, their
				// comment is removed.
				List<string> boundMarkerIDs = new List<string>(markerIDsWithoutBounds);
				List<string> removedCommentIDs = new List<string>();

				foreach (String markerID in markerIDsWithoutBounds)
				{
					String otherMarkerID = CommentSupport.GetOtherBoundMarkerID(markerID);
					if (commentMarkerIDs.Contains(otherMarkerID) && !boundMarkerIDs.Contains(otherMarkerID))
					{
						String helperCommentString = String.Format(_commentHelperStringFormat,
							Const.CustomTags.CommentMarker, "id", markerID, "class", Const.IDs.CommentMarkerStyle);
						// An end-marker id goes into the text pasted at the selection start; any
						// other marker id goes into the text pasted at the selection end.
						if (XhtmlCommon.IsCommentEndMarkerElementID(markerID))
							startMarkers.Append(helperCommentString);
						else
							endMarkers.Append(helperCommentString);
					}
					else
					{
						// Several markers can map to the same comment; each comment is queued
						// once.
						String commentID = XhtmlCommon.GetCommentIDByMarkerID(markerID);
						if (!removedCommentIDs.Contains(commentID))
							removedCommentIDs.Add(commentID);
					}
				}

				if (startMarkers.Length > 0 || endMarkers.Length > 0)
				{
					// Both insertions work on duplicates of the current selection, collapsed to
					// its start or its end.
					IHTMLTxtRange range = Common.GetSelection(htmlDocument);

					if (startMarkers.Length > 0)
					{
						IHTMLTxtRange selectionRange = range.duplicate();
						if (selectionRange != null)
						{
							selectionRange.collapse(true);
							selectionRange.pasteHTML(startMarkers.ToString());
							Common.ReleaseComObject(selectionRange);
							isCorrected = true;
						}
					}
					if (endMarkers.Length > 0)
					{
						IHTMLTxtRange selectionRange = range.duplicate();
						if (selectionRange != null)
						{
							selectionRange.collapse(false);
							selectionRange.pasteHTML(endMarkers.ToString());
							Common.ReleaseComObject(selectionRange);
							isCorrected = true;
						}
					}
				}

				if (removedCommentIDs.Count > 0)
				{
					foreach (string removedCommentID in removedCommentIDs)
					{
						// A removed comment's XML counterpart is queued with remove=true and
						// isComment=true, so it is deleted only after the rebuild.
						IHTMLElement commentElement = Common.GetHTMLElementByID(htmlDocument, removedCommentID);
						if (commentElement != null)
						{
							Common.RemoveHTMLElement(commentElement);
							Common.ReleaseComObject(commentElement);
							dirtyNodes.Add(new DirtyNode(XhtmlCommon.GetXmlElementById(xmlDocument, removedCommentID), true, true));
						}
					}
					{
						// The comment container is removed from both sides once it has no children
						// left.
						IHTMLElement commentContainer = Common.GetHTMLElementByID(htmlDocument, Const.IDs.CommentContainerID);
						if (commentContainer != null)
						{
							IHTMLElementCollection commentContainerChilds = commentContainer.children as IHTMLElementCollection;
							if (commentContainerChilds != null)
							{
								if (commentContainerChilds.length == 0)
								{
									Common.RemoveHTMLElement(commentContainer);
									dirtyNodes.Add(new DirtyNode(XhtmlCommon.GetXmlElementById(xmlDocument, Const.IDs.CommentContainerID), true, true));
								}
								Common.ReleaseComObject(commentContainerChilds);
							}
							Common.ReleaseComObject(commentContainer);
						}
						// Set whenever comment removal was attempted, even if no comment element
						// was found.
						isCorrected = true;
					}
				}
			}
			return isCorrected;
		}

		private List<String> GetCommentMarkerIDs(List<DirtyNode> dirtyNodes)
		{
			// Collects marker ids from each dirty node and, through the overload, from all of its
			// descendants.
			List<String> markerIDs = new List<string>();
			foreach (DirtyNode dirtyNode in dirtyNodes)
			{
				String id = XmlNodeHelper.GetXmlAttribute(dirtyNode.Node, "id");
				if (XhtmlCommon.IsCommentMarkerElementID(id))
					markerIDs.Add(id);
				markerIDs.AddRange(GetCommentMarkerIDs(dirtyNode.Node));
			}
			return markerIDs;
		}

		private List<String> GetCommentMarkerIDs(XmlNode xmlElement)
		{
			List<String> markerIDs = new List<string>();
			// Recursion is depth-first, so ids come back in document order.
			foreach (XmlNode node in xmlElement)
			{
				String id = XmlNodeHelper.GetXmlAttribute(node, "id");
				if (XhtmlCommon.IsCommentMarkerElementID(id))
					markerIDs.Add(id);
				markerIDs.AddRange(GetCommentMarkerIDs(node));
			}
			return markerIDs;
		}

		/// <summary>
		/// Return the unique bookmark element name
		/// </summary>
		/// <param name="element">Bookmark element to correct "a name"-attribute</param> 
		/// <param name="mode">Mode of the unique attribute</param>
		/// <param name="attrValue">The attribute Value</param>
		private String GetUniqueBookmarkNameAttribute(IHTMLElement element, UniqueAttributeMode mode, String attrValue)
		{
			// The name is split into a textual part and a numeric part, and the number is raised
			// until the cache reports the name free. For example, if "item2" splits into "item"
			// and 2 and is taken, "item3", then "item4", and so on are tried. UniqueAttributeMode
			// has only the Name case, so the loop checks bookmark names only.
			String uniqueValue = attrValue;
			String nameWithoutDigitals = attrValue;
			Int32 digitals = 0;

			Common.SplitValueToTextualAndNumericPart(ref nameWithoutDigitals, ref digitals);

			Boolean isUnique = false;
			while (!isUnique)
			{
				switch (mode)
				{
					case UniqueAttributeMode.Name:
						isUnique = IsBookmarkElementNameUnique(element, uniqueValue);
						break;
				}

				if (!isUnique)
					uniqueValue = nameWithoutDigitals + (++digitals);
			}

			return uniqueValue;
		}

		/// <summary>
		/// Gives the element a new id if it has none or its id is used by another element.
		/// A comment marker element with such an id is removed.
		/// </summary>
		/// <param name="element">Html element</param>
		/// <returns>True - if the element was removed</returns>
		private Boolean CorrectDuplicateElementID(IHTMLElement element)
		{
			Boolean isRemoved = false;
			String id = element.id;
			Boolean needsNewID = false;
			// An element without an id always gets a new one.
			if (String.IsNullOrEmpty(id))
			{
				needsNewID = true;
			}
			else
			{
				// Without IHTMLDocument3 no lookup is possible, and the element is left unchanged.
				IHTMLDocument3 htmlDocument = _browser.Document as IHTMLDocument3;
				if (htmlDocument == null)
					return false;

				// The element's own id is removed for a moment, so getElementById can only return
				// another element with the same id. The id is set back when no other element has
				// it.
				element.removeAttribute(Const.IDs.ID, 0);
				IHTMLElement otherElement = htmlDocument.getElementById(id);
				if (otherElement != null && otherElement != element)
				{
					needsNewID = true;
					Common.ReleaseComObject(otherElement);
				}
				else
					element.setAttribute(Const.IDs.ID, id, 0);
			}

			if (needsNewID)
			{
				// A comment marker with a clashing id is removed rather than renumbered, because
				// marker ids are tied to comment ids (see GetCommentIDByMarkerID). Other elements
				// get a fresh validator id.
				if (XhtmlCommon.IsCommentMarkerElementID(id))
				{
					Common.RemoveHTMLElement(element);
					isRemoved = true;
				}
				else
					element.setAttribute(Const.IDs.ID, _editor.XMLValidator.GetNextID(), 0);
			}
			return isRemoved;
		}

		/// <summary>
		/// Checks whether the bookmark element name is unique
		/// </summary>
		/// <param name="element">Bookmark element</param>
		/// <param name="name">Name</param>
		/// <returns>True - if the element name is unique</returns>
		private Boolean IsBookmarkElementNameUnique(IHTMLElement element, String name)
		{
			// The Bug fix TFS 11472. Test MP02038
			if (_bookmarkElements.NotInitialized())
			{
				// The cache is built once per pass: every "a" element and custom bookmark element
				// in the whole document is recorded with its lower-cased name. Elements without a
				// name are skipped by SetElement.
				_bookmarkElements.Initialize();
				IHTMLDocument3 htmlDocument = _browser.Document as IHTMLDocument3;
				// If the document or a tag collection is unavailable, every name counts as unique.
				if (htmlDocument == null)
					return true;

				for (Int32 i = 0; i < 2; i++)
				{
					IHTMLElementCollection elements = htmlDocument.getElementsByTagName((i == 0) ? "a" : Const.CustomTags.C1Bookmark) as IHTMLElementCollection;
					if (elements == null)
						return true;

					foreach (IHTMLElement elem in elements)
					{
						object attr = elem.getAttribute("name", 0);
						String currentName = ((attr != null) ? (String)attr : "").ToLowerInvariant();
						_bookmarkElements.SetElement(elem, currentName);
						Common.ReleaseComObject(elem);
					}
					Common.ReleaseComObject(elements);
				}
			}

			// The element is unique when the first cached entry with this name is the element
			// itself, or when no entry has this name.
			return _bookmarkElements.IsUnique(element, name);
		}

		/// <summary>
		/// Copy external (not resource.zip) media content to a resource document folder
		/// Notes: method makes sense only for the browser editor document(instance)
		/// </summary>
		/// <param name="browserImageElement">Browser image element</param>
		private void UpdateBrowserImageElementPathValue(IHTMLElement browserImageElement)
		{
			IHTMLImgElement browserImage = browserImageElement as IHTMLImgElement;
			if (browserImage == null)
				return;
			// The media helper returns a new local path when the source must be brought into the
			// document's media folder. Null leaves src as it is.
			String image = XhtmlCommon.GetLocalMediaPath(browserImage.src, _editor.ProjectPath, _editor.MediaPath, _editor.DocPath);
			if (image != null)
				browserImage.src = image;
		}

		/// <summary>
		/// Copy external (not resource.zip) media content to a resource document folder
		/// Notes: method makes sense only for the browser editor document(instance)
		/// </summary>
		/// <param name="browserObjectElement">Browser object element</param>
		private void UpdateBrowserObjectElementPathValue(IHTMLElement browserObjectElement)
		{
			// The range spans the object element including its own tags. The validator rewrites
			// that markup, and null means no change is pasted.
			IHTMLTxtRange range = Common.GetHTMLRangeByElement(browserObjectElement.document as IHTMLDocument2, browserObjectElement, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
			String correctedText = _editor.XMLValidator.CorrectObjectTag(range.htmlText);
			if (correctedText != null)
				range.pasteHTML(correctedText);
		}

		/// <summary>
		/// Removes inline width/height styles from the html element
		/// </summary>
		/// <param name="element"></param>
		private void RemoveWidthAndHeightAttributeFromElementStyle(IHTMLElement element)
		{
			IHTMLStyle style = element.style;
			if (style != null)
			{
				// A style dimension is removed only when the element also has the matching HTML
				// attribute and the style value is a positive integer or a non-empty string. For
				// example, <img width="10" style="width:20px"> loses the style width and keeps
				// width="10".
				String widthHTMLValue = Common.GetHTMLAttributeValue(element, "width", true);
				String heightHTMLValue = Common.GetHTMLAttributeValue(element, "height", true);

				Object style_width = style.width;
				Object style_height = style.height;

				if (!String.IsNullOrEmpty(widthHTMLValue) && style_width != null)
					if ((style_width is Int32 && (Int32)style_width > 0) ||
					    (style_width is String && (String)style_width != String.Empty))
					{
						style.removeAttribute("width", 0);
					}

				if (!String.IsNullOrEmpty(heightHTMLValue) && style_height != null)
					if ((style_height is Int32 && (Int32)style_height > 0) ||
					    (style_height is String && (String)style_height != String.Empty))
					{
						style.removeAttribute("height", 0);
					}

				Common.ReleaseComObject(style);
			}
		}

		/// <summary>
		/// Correct range to the root of comments if need and save the changes to the outerText
		/// </summary>
		/// <param name="htmlDocument">Html document</param>
		/// <param name="args"></param>
		/// <param name="isRangeBody"></param>
		/// <param name="htmlRangeParentOuterHTML"></param>
		/// <returns></returns>
		private IHTMLTxtRange GetHTMLRange(IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args,
			out bool isRangeBody, out String htmlRangeParentOuterHTML)
		{
			IHTMLElement scope1, scope2;
			String text = null;
			Int32 charCount = -1;
			MARKUP_CONTEXT_TYPE contextType;
			// Reads outward: the element left of Pointer1 and right of Pointer2, falling back to
			// each pointer's current scope when there is none.
			args.Pointer1.Left(false, out contextType, out scope1, ref charCount, out text);
			if (scope1 == null)
				args.Pointer1.CurrentScope(out scope1);

			String text2 = null;
			Int32 charCount2 = -1;
			MARKUP_CONTEXT_TYPE contextType2;
			args.Pointer2.Right(false, out contextType2, out scope2, ref charCount2, out text2);
			if (scope2 == null)
				args.Pointer2.CurrentScope(out scope2);

			IMarkupServices markupServices = htmlDocument as IMarkupServices;

			// In correction mode we need to get the root to the bookmark elements bound
			// Possible the bug fix for TFS 21703: there we must correct scope* to the markers
			IHTMLElement scope1Root = GetCommentRoot(_editor, scope1);
			IHTMLElement scope2Root = GetCommentRoot(_editor, scope2);

			IHTMLElement leftElement, rightElement;
			Common.GetNeighbourHTMLElements(scope1Root, scope2Root, out leftElement, out rightElement);

			// When a list item is involved, both ends become the parent of the left element, so
			// the whole list is corrected together.
			IHTMLElement listItem = GetListItem(leftElement, rightElement);
			// The part of the bug fix for TFS 25085, 27679
			if (listItem != null)
			{
				// Neighbour elements that are not the roots are released now; the roots are
				// released at the end.
				if (leftElement != scope1Root)
					Common.ReleaseComObject(leftElement);
				if (rightElement != scope2Root)
					Common.ReleaseComObject(rightElement);

				leftElement = listItem;
				rightElement = listItem;
			}

			IHTMLTxtRange htmlRange = Common.CreateHTMLRange(htmlDocument);
			IMarkupPointer markupPointer1;
			markupServices.CreateMarkupPointer(out markupPointer1);

			IMarkupPointer markupPointer2;
			markupServices.CreateMarkupPointer(out markupPointer2);

			// For the body, the range covers only its content; for other elements it includes the
			// elements' own tags.
			isRangeBody = (leftElement.tagName.ToLowerInvariant() == "body");
			if (isRangeBody)
			{
				markupPointer1.MoveAdjacentToElement(leftElement, ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
				markupPointer2.MoveAdjacentToElement(rightElement, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
			}
			else
			{
				markupPointer1.MoveAdjacentToElement(leftElement, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
				markupPointer2.MoveAdjacentToElement(rightElement, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
			}
			markupServices.MoveRangeToPointers(markupPointer1, markupPointer2, htmlRange);

			if (!isRangeBody)
			{
				// Non-body ranges may be reduced to the content of the table cell that encloses
				// the change.
				CorrectRangeToTableCell(htmlRange, htmlDocument, args);
			}

			// For the body, its outer HTML is what the validator corrects, and SyncText passes
			// isRangeBody on to it.
			htmlRangeParentOuterHTML = isRangeBody ? leftElement.outerHTML : htmlRange.htmlText;

			Common.ReleaseComObject(markupPointer1);
			Common.ReleaseComObject(markupPointer2);

			// Release com objects
			if (listItem != null)
			{
				Common.ReleaseComObject(listItem);
			}
			else
			{
				if (leftElement != scope1Root)
					Common.ReleaseComObject(leftElement);
				if (rightElement != scope2Root)
					Common.ReleaseComObject(rightElement);
			}

			if (scope1Root != scope1)
				Common.ReleaseComObject(scope1Root);

			if (scope2Root != scope2)
				Common.ReleaseComObject(scope2Root);

			Common.ReleaseComObject(scope1);
			Common.ReleaseComObject(scope2);

			return htmlRange;
		}

		/// <summary>
		/// Corrects the range to fit to its table cell.
		/// </summary>
		/// <param name="htmlRange"></param>
		/// <param name="htmlDocument"></param>
		/// <param name="args"></param>
		private void CorrectRangeToTableCell(IHTMLTxtRange htmlRange, IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args)
		{
			// Finds the nearest table cell that encloses the change pointers. If that cell's
			// content lies inside htmlRange, htmlRange shrinks to that content, so a correction
			// never spans beyond the cell. Without an enclosing cell, htmlRange is unchanged.
			IMarkupServices markupServices = htmlDocument as IMarkupServices;
			IHTMLTxtRange iterationRange = Common.CreateHTMLRange(htmlDocument);
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, iterationRange);

			IHTMLElement parent = iterationRange.parentElement();
			while (parent != null)
			{
				if (parent is IHTMLTableCell)
					break;

				IHTMLElement currentParent = parent;
				parent = parent.parentElement;
				Common.ReleaseComObject(currentParent);
			}

			if (parent != null)
			{
				IMarkupPointer leftPointer;
				markupServices.CreateMarkupPointer(out leftPointer);
				IMarkupPointer rightPointer;
				markupServices.CreateMarkupPointer(out rightPointer);
				leftPointer.MoveAdjacentToElement(parent, ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
				rightPointer.MoveAdjacentToElement(parent, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
				markupServices.MoveRangeToPointers(leftPointer, rightPointer, iterationRange);
				if (htmlRange.inRange(iterationRange))
					markupServices.MoveRangeToPointers(leftPointer, rightPointer, htmlRange);
				Common.ReleaseComObject(leftPointer);
				Common.ReleaseComObject(rightPointer);
				Common.ReleaseComObject(parent);
			}

			Common.ReleaseComObject(iterationRange);
		}

		private IHTMLElement GetListItem(IHTMLElement leftElement, IHTMLElement rightElement)
		{
			// A list item is found when the right element is an li or a comment, or when an li
			// appears among the siblings from the left element up to, but excluding, the right
			// element. The parent of the left element is then returned.
			Boolean isListItemFounded = rightElement.tagName.ToLowerInvariant() == "li" ||
				CommentSupport.IsComment(rightElement);
			if (!isListItemFounded)
			{
				IHTMLDOMNode leftNode = leftElement as IHTMLDOMNode;
				IHTMLDOMNode rightNode = rightElement as IHTMLDOMNode;

				while (leftNode != null && leftNode != rightNode)
				{
					IHTMLElement element = leftNode as IHTMLElement;
					if (element != null && element.tagName.ToLowerInvariant() == "li")
					{
						isListItemFounded = true;
						break;
					}

					IHTMLDOMNode node = leftNode.nextSibling;
					// Sibling references taken during the walk are released, but the caller's left
					// element is not.
					if (leftNode != leftElement)
						Common.ReleaseComObject(leftNode);
					leftNode = node;
				}

				if (leftNode != null && leftNode != leftElement)
					Common.ReleaseComObject(leftNode);
			}

			if (isListItemFounded)
			{
				return leftElement.parentElement;
			}
			return null;
		}

		private List<DirtyNode> GetDirtyNodes(SyncElement syncElement1, SyncElement syncElement2)
		{
			// Border nodes that replace content are emptied (remove=false). A single action stops
			// after the first border, because its replacement already covers the span.
			List<DirtyNode> result = new List<DirtyNode>();

			if (syncElement1.CreateMethod == CreateElementMethod.ReplaceContent)
				result.Add(new DirtyNode(syncElement1.XmlNodeInSync, false, false));

			if (syncElement1.IsSingleAction)
				return result;
			if (syncElement2.CreateMethod == CreateElementMethod.ReplaceContent)
				result.Add(new DirtyNode(syncElement2.XmlNodeInSync, false, false));

			Boolean _left_inside = syncElement1.CreateMethod == CreateElementMethod.LeftInside;
			Boolean _right_inside = syncElement2.CreateMethod == CreateElementMethod.RightInside;

			// The nodes between the borders are removed (remove=true). The walk starts at the left
			// node's first child for LeftInside, otherwise at its next sibling. It stops at the
			// right node or the node just after it, unless the right border is RightInside, in
			// which case it runs to the last sibling. For example, with siblings A, B, C, D, left
			// border A and right border D, the nodes B and C are queued.
			XmlNode node = GetNextNode(syncElement1.XmlNodeInSync, syncElement2.XmlNodeInSync, _left_inside, _right_inside);
			while (node != null)
			{
				XmlNode _next = GetNextNode(node, syncElement2.XmlNodeInSync, false, _right_inside);
				AssertResult(node.ParentNode != null);
				result.Add(new DirtyNode(node, true, false));
				node = _next;
			}

			return result;
		}

		/// <summary>
		/// The bug fix TFS 39266. After the synchronization with the html we remove all comment  made for comment sync (they may be invisible to the user)
		/// </summary>
		/// <param name="dirtyNodes"></param>
		/// <param name="comment">Remove comment nodes if true else remove all other nodes</param>
		private void RemoveCommentElements(List<DirtyNode> dirtyNodes, bool comment)
		{
			// Only entries whose IsComment equals the argument are handled. Remove deletes the
			// node; otherwise only its children are cleared.
			foreach (DirtyNode dirtyNode in dirtyNodes)
			{
				if (dirtyNode.IsComment == comment)
				{
					if (dirtyNode.Remove)
						XmlNodeHelper.RemoveNode(dirtyNode.Node);
					else
						dirtyNode.Node.InnerXml = String.Empty;
				}
			}
		}

		/// <summary>
		/// toLeft descends to the first child, otherwise the walk moves to the next sibling. With
		/// child set, the end check against node2 is skipped.
		/// </summary>
		private XmlNode GetNextNode(XmlNode node1, XmlNode node2, Boolean toLeft, Boolean child)
		{
			XmlNode node = null;
			if (toLeft)
				node = node1.FirstChild;
			else
				node = node1.NextSibling;

			if (node != null)
				if (child || NodeIsNotAChild(node, node2))
					return node;

			return null;
		}

		/// <summary>
		/// Returns false when node1 is node2 or immediately follows it, which is where
		/// GetDirtyNodes must stop.
		/// </summary>
		private Boolean NodeIsNotAChild(XmlNode node1, XmlNode node2)
		{
			if (node1 == node2)
				return false;
			if (node1.PreviousSibling == node2)
				return false;
			return true;
		}

		/// <summary>
		/// Find element
		/// </summary>
		/// <param name="browser"></param>
		/// <param name="xmlDocument"></param>
		/// <param name="markupPointer"></param>
		/// <param name="directionLeft"></param>
		/// <returns></returns>
		private SyncElement FindSyncElement(C1WebBrowserBase browser, XmlDocument xmlDocument, IMarkupPointer markupPointer, Boolean directionLeft)
		{
			String directionStr = null;
			Int32 i = -1;
			MARKUP_CONTEXT_TYPE contextType;
			IHTMLElement htmlElement = null;
			// directionLeft true reads the content to the right of the pointer, and false reads
			// the content to the left. A failing call raises SyncException through AssertResult.
			Int32 result = directionLeft ? markupPointer.Right(false, out contextType, out htmlElement, ref i, out directionStr) :
											   markupPointer.Left(false, out contextType, out htmlElement, ref i, out directionStr);
			AssertResult(result == 0);
			if (result != 0)
				return null;

			if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None || contextType == MARKUP_CONTEXT_TYPE.MARKUP_CONTEXT_TYPE_Max)
				return null;

			// In text, or when no element is adjacent, the border element is the pointer's current
			// container.
			if (htmlElement == null || contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
				markupPointer.CurrentScope(out htmlElement);

			// Text or a scope exit next to the pointer means the border lies inside an element's
			// content, so that element's content is replaced rather than siblings being added.
			Boolean isTextChanged = contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text ||
									contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope;

			AssertResult(htmlElement != null);
			if (htmlElement == null)
				return null;

			return new SyncElement(this, browser, xmlDocument, htmlElement, directionLeft, isTextChanged);
		}

		private IHTMLElement GetCommentRoot(NormeRel editor, IHTMLElement htmlElement)
		{
			IHTMLElement parentElement = htmlElement;
			String tagName = parentElement.tagName.ToLowerInvariant();
			// Walks up until a block or list-item tag is reached. Intermediate ancestors are
			// released, but the starting element stays owned by the caller.
			while (!editor.IsBlockElement(tagName) && !Common.ListItemXHTMLElements.Contains(tagName))
			{
				IHTMLElement _parent = parentElement.parentElement;

				if (parentElement != htmlElement)
					Common.ReleaseComObject(parentElement);

				parentElement = _parent;

				tagName = parentElement.tagName.ToLowerInvariant();
			}

			return parentElement;
		}

		/// <summary>
		/// Sets the content of node to the content of the html element. It preserves tables.
		/// </summary>
		public void SetHTMLElementToXmlNode(IHTMLElement element, XmlNode node, String url)
		{
			// Empty outer HTML leaves the node with no children. Otherwise the node's children are
			// replaced by the validator's conversion, with url as the base for relative
			// references.
			String htmlContent = element.outerHTML;

			if (String.IsNullOrEmpty(htmlContent))
			{
				node.InnerXml = String.Empty;
				return;
			}

			String xmlContent = _editor.XMLValidator.ConvertHTMLToXml(htmlContent, url);

			node.InnerXml = xmlContent;

			// Insert a non-breaking space in the empty p element
			if (String.IsNullOrEmpty(node.InnerText))
			{
				XHTMLSchema.Element schemaElement = _editor.XMLValidator.GetSchemaElement(node.Name);
				if (schemaElement != null && schemaElement.IsParagraphElement() && schemaElement.IsEmpty() == false) // bug fix for 31175
				{
					IHTMLDocument2 htmlDocument = element.document as IHTMLDocument2;
					IHTMLBodyElement htmlBodyElement = htmlDocument.body as IHTMLBodyElement;
					IHTMLTxtRange textRange = htmlBodyElement.createTextRange();
					textRange.moveToElementText(element);
					
					if ((textRange.htmlText??String.Empty).ToLowerInvariant().Contains("&nbsp;"))
					{
						Boolean toAppend = true;
						if (node.InnerXml != String.Empty)
						{
							// With markup present, the walk descends through a chain of single
							// children. The space is appended only to a childless inline element
							// that is not an object or object child. For example, <p><b></b></p>
							// receives it inside the b element, and an empty p receives it
							// directly.
							while (node != null && node.ChildNodes.Count == 1)
								node = node.FirstChild;
							// Now node is not a List and not an object ...
							toAppend = ((node != null) &&
							           (node.ChildNodes.Count == 0) &&
                                       _editor.XMLValidator.IsInlineElement(node.Name) &&
                                       !XmlNodeHelper.IsObjectTag(node.Name) && !XmlNodeHelper.IsObjectChildTag(node.Name));
						}
						if (toAppend)
							node.AppendChild(node.OwnerDocument.CreateTextNode(_nbsp.ToString()));
					}
					Common.ReleaseComObject(htmlDocument);
					Common.ReleaseComObject(htmlBodyElement);
					Common.ReleaseComObject(textRange);
				}
			}
		}

		/// <summary>
		/// Turns every failed check into SyncException, which aborts the current sync.
		/// </summary>
		private static void AssertResult(Boolean isCorrect)
		{
			if (!isCorrect)
				throw new SyncException();
		}

		private void ShowElementPosition(IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args)
		{
			// Diagnostic display: for an attribute change it shows the property and the element's
			// outer HTML.
			if (args.HTMLElement != null)
			{
				MessageBox.Show(String.Format("Property {0}\nElement: {1}", args.PropertyName, args.HTMLElement.outerHTML));
				return;
			}


			// Create a range for the current markups
			IMarkupServices markupServices = htmlDocument as IMarkupServices;
			IHTMLTxtRange htmlRange = (htmlDocument.body as IHTMLBodyElement).createTextRange();
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, htmlRange);

			// Otherwise it selects the change range and processes pending messages so the
			// selection is visible. It then shows the context type and element on both sides of
			// each pointer, followed by both pointer scopes.
			htmlRange.select();

			Application.DoEvents();

			String text = null;
			Int32 charCount = -1;

			String text1 = null;
			Int32 charCount1 = -1;

			String text2 = null;
			Int32 charCount2 = -1;

			String text3 = null;
			Int32 charCount3 = -1;

			MARKUP_CONTEXT_TYPE contextType, contextType1, contextType2, contextType3;
			IHTMLElement element1, element2, element3, element4;

			args.Pointer1.Right(false, out contextType, out element1, ref charCount, out text);
			args.Pointer1.Left(false, out contextType1, out element2, ref charCount1, out text1);
			args.Pointer2.Right(false, out contextType2, out element3, ref charCount2, out text2);
			args.Pointer2.Left(false, out contextType3, out element4, ref charCount3, out text3);

			String message = String.Format("ContextType1Right:{0}\tElement:{1}\n", contextType, (element1 != null ? element1.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)")) +
				  String.Format("ContextType2Left: {0}\tElement:{1}\n", contextType3, (element4 != null ? element4.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)")) + "\n" +
				  String.Format("ContextType1Left: {0}\tElement:{1}\n", contextType1, (element2 != null ? element2.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)")) +
				  String.Format("ContextType2Right:{0}\tElement:{1}\n", contextType2, (element3 != null ? element3.outerHTML.Replace("\n", "").Replace("\r", "") : "(null)"));
			IHTMLElement scope1, scope2;
			args.Pointer1.CurrentScope(out scope1);
			args.Pointer2.CurrentScope(out scope2);
			message += String.Format("Scope1: {0}\n", (scope1 != null ? scope1.outerHTML.Replace("\n", "").Replace("\r", "") : "(null"));
			message += String.Format("Scope2: {0}\n", (scope2 != null ? scope2.outerHTML.Replace("\n", "").Replace("\r", "") : "(null"));

			MessageBox.Show(message);
		}

		#endregion // Private functions

		#region Private SyncElement class

		/// <summary>
		/// Represents one border of a changed span: the HTML element at the border, the element it
		/// is synchronized against, the matching XML node, and the CreateElementMethod that says
		/// whether new XML nodes replace that node's content, go inside it, or go beside it.
		/// _toLeft is true for the start border. _single is set by Normalize when one content
		/// replacement covers both borders, which stops Synchronize after its first creation.
		/// </summary>
		private class SyncElement
		{
			private HTMLSynchronizer _parent;
			private C1WebBrowserBase _browser;
			private IHTMLElement _htmlElement;
			private IHTMLElement _htmlElementInSync;
			private IMarkupServices _htmlMarkup;
			private XmlDocument _xmlDocument;
			private XmlNode _xmlNode;
			private CreateElementMethod _createMethod;
			private Boolean _toLeft;
			private Boolean _isTextChanged;
			private Boolean _single = false;
			private String _htmlElementId;
			private String _baseUrl;
			
			public SyncElement(HTMLSynchronizer parent, C1WebBrowserBase browser, XmlDocument xmlDocument, IHTMLElement htmlElement,
							Boolean toLeft, Boolean isTextChanged)
			{
				_parent = parent;
				_browser = browser;
				_htmlMarkup = browser.Document as IMarkupServices;
				// The document URL, turned into a path, is the base for relative references when
				// HTML is converted to XML.
				String _documentUrl = ((IHTMLDocument2)_htmlMarkup).url;
				_baseUrl = XhtmlCommon.ConvertUriToPath(_documentUrl, false);
				_xmlDocument = xmlDocument;
				_htmlElement = htmlElement;
				_toLeft = toLeft;
				_isTextChanged = isTextChanged;
			}

			public Boolean Normalize(SyncElement element)
			{
				IHTMLElement htmlElement1, htmlElement2;
				// Both borders are widened to neighbouring elements. A border that moved now sits
				// inside content, so it is marked as text-changed.
				Common.GetNeighbourHTMLElements(_htmlElement, element.HTMLElement, out htmlElement1, out htmlElement2);

				if (_htmlElement != htmlElement1)
				{
					Common.ReleaseComObject(_htmlElement);
					_htmlElement = htmlElement1;
					_isTextChanged = true;
				}

				if (element.HTMLElement != htmlElement2)
				{
					Common.ReleaseComObject(element.HTMLElement);
					element.HTMLElement = htmlElement2;
					element.IsTextChanged = true;
				}
				// When both borders resolve to the same element with different flags, both flags
				// are cleared, so both borders decide their method from siblings.
				if (CompareByElements(element) == ElementComparePosition.Equal &&
					element.IsTextChanged != _isTextChanged)
				{
					_isTextChanged = false;
					element.IsTextChanged = false;
				}

				// Short-circuit: the other border is resolved only if this one succeeds.
				Boolean result = SetHTMLElementInSync() && element.SetHTMLElementInSync();

				// Merges the borders when one content replacement covers the span. In the Equal
				// case, this border keeps its own ReplaceContent or copies the other's. In the
				// Parent case, only this border's ReplaceContent makes the action single. In the
				// Child case, the other's ReplaceContent is copied in.
				switch (Common.CompareElements(_htmlMarkup, HTMLElementInSync, element.HTMLElementInSync))
				{
					case ElementComparePosition.Equal:
						if (_createMethod != CreateElementMethod.ReplaceContent)
						{
							if (element.CreateMethod == CreateElementMethod.ReplaceContent)
							{
								this._single = true;
								this.Assign(element);
							}
						}
						else
							this._single = true;
						break;

					case ElementComparePosition.Parent:
						if (_createMethod == CreateElementMethod.ReplaceContent)
							this._single = true;
						break;
					case ElementComparePosition.Child:
						if (element.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							this.Assign(element);
							this._single = true;
						}
						break;
				}

				return result;
			}

			#region Properties

			public IHTMLElement HTMLElement
			{
				get { return _htmlElement; }
				set { _htmlElement = value; }
			}

			public IHTMLElement HTMLElementInSync
			{
				// Falls back to the border element when no separate element was chosen.
				get { return _htmlElementInSync == null ? _htmlElement : _htmlElementInSync; }
			}

			public XmlNode XmlNodeInSync
			{
				get { return _xmlNode; }
			}

			public Boolean IsTextChanged
			{
				get { return _isTextChanged; }
				set { _isTextChanged = value; }
			}

			public Boolean IsSingleAction
			{
				get { return _single; }
			}

			public CreateElementMethod CreateMethod
			{
				get { return _createMethod; }
			}

			#endregion //Properties

			public ElementComparePosition CompareByElements(SyncElement syncElement)
			{
				return Common.CompareElements(_htmlMarkup, _htmlElement, syncElement.HTMLElement);
			}

			public ElementComparePosition CompareBySyncElements(SyncElement syncElement)
			{
				return Common.CompareElements(_htmlMarkup, this.HTMLElementInSync, syncElement.HTMLElementInSync);
			}

			/// <summary>
			/// Starts only when this border is still on its own side of the bound border. Each loop
			/// iteration creates or rewrites one XML node. Unless the action is single, CxS then
			/// moves to the next HTML element, copying text nodes on the way, and SxE checks that
			/// the bound has not been passed. The loop ends when CxS finds no further element or
			/// SxE fails.
			/// </summary>
			public void Synchronize(SyncElement boundElement, Boolean canChangeHTMLDocument)	// bound element
			{
				 if (!SxE((boundElement)))
					 return;

				AssertResult(_createMethod != CreateElementMethod.Undefined);

				Boolean correct = true;
				while (correct)
				{
					XmlNode xmlNode = _createMethod == CreateElementMethod.ReplaceContent
										? CreateFromReplaceContent(canChangeHTMLDocument)
										: CreateFromNeighbour(canChangeHTMLDocument);

					correct = !_single && (CxS(xmlNode) && SxE(boundElement));
				}
			}

			public void Dispose()
			{
				UnInitialize();
			}

			/// <summary>
			/// Releases its own references, then queries fresh interface references from the other
			/// element rather than sharing its fields, since UnInitialize on each object releases
			/// what that object holds.
			/// </summary>
			private void Assign(SyncElement element)
			{
				_createMethod = element._createMethod;

				UnInitialize();

				_htmlElement = element._htmlElement == null
							? null
							: Common.QueryInterface(element._htmlElement, typeof(IHTMLElement).GUID) as IHTMLElement;

				_htmlElementInSync = element._htmlElementInSync == null
							? null
							: Common.QueryInterface(element._htmlElementInSync, typeof(IHTMLElement).GUID) as IHTMLElement;
				_xmlNode = element._xmlNode;
			}

			private XmlNode CreateFromNeighbour(Boolean canChangeHTMLDocument)
			{
				XmlNode xmlNode = null;

				// Tag "!" is an HTML comment node; it becomes an XML comment with its delimiters
				// stripped. Any other element becomes an XML element in the document element's
				// namespace.
				if (_htmlElement.tagName == "!")
				{
					xmlNode = _xmlDocument.CreateComment((_htmlElement.innerHTML ?? String.Empty).Replace("<!--", String.Empty).Replace("-->",String.Empty));
				}
				else
				{
					xmlNode = _xmlDocument.CreateElement(_htmlElement.tagName.ToLowerInvariant(), _xmlDocument.DocumentElement.NamespaceURI);
				}
				XmlNode parentXmlNode = _xmlNode.ParentNode;
				AssertResult(parentXmlNode != null);
				// LeftInside prepends into the sync node, RightInside appends into it,
				// LeftNeighbour inserts after it, and RightNeighbour inserts before it. A parent
				// is required in all four cases.
				switch (_createMethod)
				{
					case CreateElementMethod.LeftInside:
						_xmlNode.PrependChild(xmlNode);
						break;
					case CreateElementMethod.RightInside:
						_xmlNode.AppendChild(xmlNode);
						break;
					case CreateElementMethod.LeftNeighbour:
						if (parentXmlNode != null)
							parentXmlNode.InsertAfter(xmlNode, _xmlNode);
						break;
					case CreateElementMethod.RightNeighbour:
						if (parentXmlNode != null)
							parentXmlNode.InsertBefore(xmlNode, _xmlNode);
						break;
				}

				// A new element receives its content and attributes from the HTML element.
				if (xmlNode is XmlElement)
				{
					_parent.SetHTMLElementToXmlNode(_htmlElement, xmlNode, _baseUrl);
					Common.CopyAttributesFromHTMLtoXml(_htmlElement, xmlNode as XmlElement, _baseUrl, null);
				}

				return xmlNode;
			}

			private XmlNode CreateFromReplaceContent(Boolean canChangeHTMLDocument)
			{
				// Rewrites the matched XML element's content from the in-sync HTML element; a
				// non-element node is returned untouched.
				if (_xmlNode is XmlElement)
				{
					_parent.SetHTMLElementToXmlNode(HTMLElementInSync, _xmlNode, _baseUrl);
				}
				return _xmlNode;
			}

			private Boolean SetHTMLElementInSync()
			{
				if (_htmlElement == null)
					return false;

				if (_htmlElementInSync != null)
				{
					Common.ReleaseComObject(_htmlElementInSync);
					_htmlElementInSync = null;
				}
				// Chooses the method. A text change means ReplaceContent on the border element
				// itself. Otherwise the code checks the sibling on the outward side: no sibling
				// selects the parent with LeftInside or RightInside; a non-element sibling selects
				// the parent with ReplaceContent; an element sibling is used as a neighbour. For
				// example, with _toLeft true and an element sibling, the method is RightNeighbour.
				_createMethod = CreateElementMethod.Undefined;

				XmlElement xmlNode = null;

				if (_isTextChanged)
				{
					_createMethod = CreateElementMethod.ReplaceContent;
				}
				else
				{
					IHTMLDOMNode htmlNode = _htmlElement as IHTMLDOMNode;

					IHTMLDOMNode htmlSiblingNode = (_toLeft) ? htmlNode.previousSibling : htmlNode.nextSibling;
					if (htmlSiblingNode == null || htmlSiblingNode.nodeType != NODE_TYPES.ELEMENT)
					{
						_htmlElementInSync = _htmlElement.parentElement;
						_createMethod = (htmlSiblingNode == null) ? (_toLeft ? CreateElementMethod.LeftInside : CreateElementMethod.RightInside)
								: CreateElementMethod.ReplaceContent;
					}
					else
					{
						_htmlElementInSync = htmlSiblingNode as IHTMLElement;
						_createMethod = _toLeft ? CreateElementMethod.RightNeighbour : CreateElementMethod.LeftNeighbour;
					}

					// A chosen element without an id cannot be matched to XML, so the whole body
					// is used with ReplaceContent instead.
					if (_htmlElementInSync != null && String.IsNullOrEmpty(_htmlElementInSync.id))
					{
						// Remove the boby element and replace the content.
						Common.ReleaseComObject(_htmlElementInSync);
						_htmlElementInSync = null;

						IHTMLDocument2 document = _htmlElement.document as IHTMLDocument2;
						if (document != null)
						{
							_htmlElementInSync = document.body;
							_createMethod = CreateElementMethod.ReplaceContent;
							Common.ReleaseComObject(document);
						}
					}
				}

				// get right xml node
				if (Common.TryGetXmlElement(_xmlDocument, out xmlNode, HTMLElementInSync))
				{
					_xmlNode = xmlNode;
					_htmlElementId = xmlNode.GetAttribute(Const.IDs.ID);
					return true;
				}
				
                AssertResult(false);
				return false;
			}

			private Boolean CxS(XmlNode xmlNode)
			{
				XmlNode node = xmlNode;

				IHTMLDOMNode htmlNode = _htmlElement as IHTMLDOMNode;
				Boolean flag = false;

				// Walks HTML siblings in the loop direction (next for the start border, previous
				// for the end border). Each text node becomes an XML text node placed after or
				// before the last inserted node, until the next element is reached. Each reference
				// is released as the walk leaves it, including the original border element.
				while (!flag)
				{
					IHTMLDOMNode nextHtmlNode = _toLeft ? htmlNode.nextSibling : htmlNode.previousSibling;
					Common.ReleaseComObject(htmlNode);
					htmlNode = nextHtmlNode;

					if (nextHtmlNode == null)
						break;

					if (nextHtmlNode.nodeType == NODE_TYPES.TEXT)
					{
						if (nextHtmlNode.nodeValue != null)
						{
							XmlNode newNode = _xmlDocument.CreateNode(XmlNodeType.Text, "text", String.Empty);
							newNode.Value = (String)nextHtmlNode.nodeValue;

							XmlNode parentXmlNode = node.ParentNode;
							AssertResult(parentXmlNode != null);

							if (_toLeft)
								parentXmlNode.InsertAfter(newNode, node);
							else
								parentXmlNode.InsertBefore(newNode, node);
							node = newNode;
						}
					}
					else
					{
						flag = true;
					}
				}

				// The next element becomes the new border, with a neighbour method relative to the
				// last inserted XML node.
				if (flag)
				{
					_htmlElement = htmlNode as IHTMLElement;
					if (_htmlElementInSync != null)
					{
						Common.ReleaseComObject(_htmlElementInSync);
						_htmlElementInSync = null;
					}
					_xmlNode = node;
					_createMethod = _toLeft ? CreateElementMethod.RightNeighbour : CreateElementMethod.LeftNeighbour;
					return true;
				}
				else
				{
					// With no element left, the border is cleared and false ends Synchronize's
					// loop.
					if (htmlNode != null)
						Common.ReleaseComObject(htmlNode);
					_htmlElement = null;
					_htmlElementInSync = null;
					return false;
				}
			}

			private Boolean SxE(SyncElement syncElement)
			{
				// Left lets only the start border continue, and Right lets only the end border
				// continue. Equal means the bound border has been reached; if the bound replaces
				// content, this border switches to the bound's node so the final pass rewrites it.
				// Any other result raises SyncException.
				switch (Common.CompareElements(_htmlMarkup, _htmlElement, syncElement.HTMLElement))
				{
					case ElementComparePosition.Left:
						return _toLeft;
					case ElementComparePosition.Equal:
						if (syncElement.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							_xmlNode = syncElement.XmlNodeInSync;
							_createMethod = CreateElementMethod.ReplaceContent;
						}
						return true;
					case ElementComparePosition.Right:
						return !_toLeft;
					default:
						AssertResult(false);
						return false;
				}
			}

			/// <summary>
			/// The fields are not set to null here; Assign overwrites them right after the release.
			/// </summary>
			private void UnInitialize()
			{
				if (_htmlElement != null)
					Common.ReleaseComObject(_htmlElement);
				if (_htmlElementInSync != null)
					Common.ReleaseComObject(_htmlElementInSync);
			}
		}

		#endregion //Private SyncElement class

		#region Private BookmarkElements class

		/// <summary>
		/// Bookmark name cache keyed by each element wrapper's hash code, with names stored in
		/// lower case. A null list means the cache has not been built in this pass.
		/// </summary>
		private class BookmarkElements
		{
			private class BookmarkElement
			{
				public Int32 HashCode;
				public String Name;

				public BookmarkElement(Int32 hashCode, String name)
				{
					HashCode = hashCode;
					Name = name;
				}
			}

			private List<BookmarkElement> _bookmarkElements;

			/// <summary>
			/// Reset the bookmaks cache names
			/// </summary>
			public void Reset()
			{
				_bookmarkElements = null;
			}

			/// <summary>
			/// Check whether it has been initialized
			/// </summary>
			/// <returns>True - the bookmaks cache has to be initialized</returns>
			public Boolean NotInitialized()
			{
				return _bookmarkElements == null;
			}

			/// <summary>
			/// Initialize the bookmaks cache
			/// </summary>
			public void Initialize()
			{
				_bookmarkElements = new List<BookmarkElement>();
			}

			/// <summary>
			/// Set an old bookmark element by a new name or add a new bookmark element to the cache
			/// </summary>
			/// <param name="element"></param>
			/// <param name="name"></param>
			public void SetElement(IHTMLElement element, String name)
			{
				// Empty names are not cached, and IsUnique treats them as unique.
				if (String.IsNullOrEmpty(name))
					return;

				name = name.ToLowerInvariant();

				if (_bookmarkElements == null)
					_bookmarkElements = new List<BookmarkElement>();

				// An existing entry with the same hash code is renamed; otherwise a new entry is
				// added.
				Int32 hashCode = element.GetHashCode();
				foreach (BookmarkElement bookmarkElement in _bookmarkElements)
				{
					if (bookmarkElement.HashCode == hashCode)
					{
						bookmarkElement.Name = name;
						return;
					}
				}

				_bookmarkElements.Add(new BookmarkElement(hashCode, name));
			}


			/// <summary>
			/// Checks whether a bookmark element has a unique name
			/// </summary>
			public Boolean IsUnique(IHTMLElement element, String name)
			{
				if (String.IsNullOrEmpty(name) || _bookmarkElements == null)
					return true;

				// Comparison is case-insensitive because both sides are lower-cased. For example,
				// if the cache holds element A as "intro", checking element B with "Intro" finds A
				// first and reports false.
				name = name.ToLowerInvariant();

				Int32 hashCode = element.GetHashCode();
				foreach (BookmarkElement bookmarkElement in _bookmarkElements)
				{
					if (bookmarkElement.Name == name)
					{
						return hashCode == bookmarkElement.HashCode;
					}
				}

				return true;
			}
		}

		#endregion //BookmarkElements class

		#region Private DirtyNode class

		/// <summary>
		/// A queued XML node: Remove deletes it, otherwise only its children are cleared. IsComment
		/// selects which RemoveCommentElements pass handles it.
		/// </summary>
		private class DirtyNode
		{
			public XmlNode Node;
			public Boolean Remove;
			public Boolean IsComment;
			public DirtyNode(XmlNode node, Boolean remove, Boolean isComment)
			{
				Node = node;
				Remove = remove;
				IsComment = isComment;
			}
		}

		#endregion //DirtyNode class

		#region Private Structures & Enumerations

		/// <summary>
		/// Modes of unique attributes
		/// </summary>
		private enum UniqueAttributeMode
		{
			/// <summary>
			/// The bookmark name
			/// </summary>
			Name
		}

		#endregion // Private Structures & Enumerations
	}
}
