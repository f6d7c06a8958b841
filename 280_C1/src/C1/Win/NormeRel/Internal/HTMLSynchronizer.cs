/*
 * Keeps an XmlDocument in step with the HTML document shown in an editor browser. The two-argument
 * Synchronize gives every body element a fresh ID and maps the whole body onto the XML body node.
 * The notification overload either syncs one changed attribute, or turns the two notification
 * pointers into a left and a right SyncElement, marks the XML between them dirty, may paste
 * validated HTML and rebuild the boundaries once, then empties the dirty XML and copies the HTML
 * between the boundaries back in. That overload stores the browser in currentBrowser, which the
 * helpers it calls read. Any failed check throws SyncException through AssertTrue.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using System.Xml;
using System.Windows.Forms;
using System.Text;

namespace C1.Win.NormeRel.Internal
{
	internal class HTMLSynchronizer
	{
		/// <summary>
		/// Placeholder {0} is the tag name and appears twice so the closing tag matches; attribute
		/// values are inserted unquoted. CreateComments fills it with the comment marker tag, an id
		/// and the marker style class.
		/// </summary>
		private const string bookmarkElementTemplate = "<{0} {1}={2} {3}={4}></{0}>"; // <p id=id1 class=cls></p>

		/// <summary>
		/// Has a single member; CorrectUniqueElementAttribute switches on it to choose the
		/// uniqueness test.
		/// </summary>
		private enum UniqueAttributeMode { Name }

		private NormeRel editor;
		/// <summary>
		/// Set only by the notification overload of Synchronize, so ApplyHTMLToToolbarElements,
		/// AddElementEventHandler, IsAttributeValueUnique, CreateComments and
		/// AttachHTMLDocumentEventHandlers depend on that overload having run first.
		/// </summary>
		private C1WebBrowserBase currentBrowser;
		/// <summary>
		/// Cache of bookmark names; it is reset at the start of each ApplyHTMLToToolbarElements
		/// pass and filled lazily on the first uniqueness check of that pass.
		/// </summary>
		private BookmarkElements bookmarkElements = new BookmarkElements();

		public HTMLSynchronizer(NormeRel editor)
		{
			this.editor = editor;
		}

		/// <summary>
		/// Full sync: existing IDs are overwritten, not kept, so every element under the body gets
		/// a new ID from the validator before the body is mapped.
		/// </summary>
		public void Synchronize(C1WebBrowserBase browser, XmlDocument xmlDocument)
		{
			IHTMLDocument2 htmlDocument = browser.Document;
			IHTMLElement bodyElement = htmlDocument.body;
			if (bodyElement == null)
			{
				return;
			}

			IHTMLElementCollection allElements = bodyElement.all as IHTMLElementCollection;
			foreach (IHTMLElement element in allElements)
			{
				element.id = editor.XMLValidator.GetNextID();
				Common.ReleaseComObject(element);
			}
			Common.ReleaseComObject(allElements);

			XmlNodeList bodyNodes = xmlDocument.GetElementsByTagName("body");
			// AssertTrue throws SyncException unless the XML holds exactly one body element.
			AssertTrue(bodyNodes.Count == 1);
			if (bodyNodes.Count != 1)
			{
				return;
			}

			// The document URL is turned into a file path so the validator can resolve relative
			// references while filling the XML body.
			editor.XMLValidator.SetHTMLElementToXmlNode(bodyElement, bodyNodes[0], Common.ConvertUriToPath(htmlDocument.url, false));
			Common.ReleaseComObject(bodyElement);
		}

		/// <summary>
		/// Incremental sync for one change notification; isCorrected reports whether the HTML was
		/// rewritten with validated markup, in which case the caret is corrected afterwards.
		/// </summary>
		public void Synchronize(C1WebBrowserBase browser, XmlDocument xmlDocument, NotifyChangeEventArgs args, out Boolean isCorrected)
		{
			currentBrowser = browser;
			IHTMLDocument2 htmlDocument = browser.Document;
			isCorrected = false;
			// A notification that names an element is an attribute change and needs no tree walk.
			if (args.HTMLElement != null)
			{
				SyncProperty(htmlDocument, xmlDocument, args);
				return;
			}

			SyncElement boundElement = null;
			SyncElement element = null;
			List<DirtyNode> dirtyNodes = new List<DirtyNode>();

			// after application of notification range to DOM tree range boundaries can be moved
			// so catch sync exception and try to change range limits once
			int synchronizeIteration = 0;
			// Runs at most twice. The first pass may paste corrected HTML, which moves the range;
			// the second pass then rebuilds the boundaries and dirty nodes against the changed DOM
			// and never corrects again.
			for (; synchronizeIteration <= 1; synchronizeIteration++)
			{
				// Clamps both pointers inside the body before they are used to find boundary
				// elements.
				CorrectNotificationRange(browser.Document, args);

				// The left boundary looks at what lies right of Pointer1 and the right boundary at
				// what lies left of Pointer2, so both face into the changed range.
				element = CreateSyncTreeElement(browser, xmlDocument, args.Pointer1, true);
				boundElement = CreateSyncTreeElement(browser, xmlDocument, args.Pointer2, false);
				
				Boolean success = element.Normalize(boundElement);
				AssertTrue(success);
				if (!success)
				{
					throw new SyncException();
				}

				dirtyNodes = GetDirtyNodes(element, boundElement);
				if (synchronizeIteration == 0)
				{
					// With CanChangeHTMLDocument false the HTML is never rewritten, so a single
					// pass is enough.
					isCorrected = args.CanChangeHTMLDocument ? CorrectHTMLDocumentAfterNotify(htmlDocument, xmlDocument, args, dirtyNodes) : false;
					AttachHTMLDocumentEventHandlers(htmlDocument, args);
					if (!isCorrected)
					{
						break;
					}
				}
			}
			if (isCorrected)
			{
				args.Caret.CorrectCaret();
			}

			// Order matters: non-comment dirty nodes (emptied boundary anchors and removed
			// siblings) are cleared before the sync rebuilds that XML, while comment nodes queued
			// by CreateComments are removed only after it.
			RemoveDirtyComments(dirtyNodes, false);
			element.Synchronize(boundElement, args.CanChangeHTMLDocument);
			RemoveDirtyComments(dirtyNodes, true);

			// Dispose releases the COM references each SyncElement holds.
			element.Dispose();
			boundElement.Dispose();
		}

		private void SyncProperty(IHTMLDocument2 htmlDocument, XmlDocument xmlDocument, NotifyChangeEventArgs args)
		{
			if (args.HTMLElement == null)
			{
				return;
			}

			// Property changes to id are ignored except on html, head and body.
			string tagName = args.HTMLElement.tagName.ToLowerInvariant();
			if (!String.IsNullOrEmpty(args.PropertyName) && args.PropertyName.ToLowerInvariant() == "id" && tagName != "html" && tagName != "head" && tagName != "body")
			{
				return;
			}

			if (tagName == "img")
			{
				CorrectImageSize(args.HTMLElement);
			}

			XmlElement element = null;
			Common.TryGetXmlElement(xmlDocument, out element, args.HTMLElement, false);
			if (element != null)
			{
				// A sub-property such as "style.width" is cut back to its attribute "style" before
				// the schema check.
				Int32 i = args.PropertyName.IndexOf(".");
				string propName = i >= 0 ? args.PropertyName.Substring(0, i) : args.PropertyName;
				propName = propName.ToLowerInvariant();

				XHTMLSchema.Element schemaElement = editor.XMLValidator.GetSchemaElement(element.Name);
				// If the schema allows the attribute with its current HTML value it is copied into
				// the XML; otherwise it is removed from the HTML, so the two stay equal either
				// way.
				if (schemaElement.CanContainAttribute(propName, Common.GetHTMLAttributeValue(args.HTMLElement, propName)))
				{
					Common.CopyAttributesFromHTMLtoXml(args.HTMLElement, element, Common.ConvertUriToPath(htmlDocument.url, false), propName);
				}
				else
				{
					Common.RemoveHTMLAttribute(args.HTMLElement, propName);
				}
			}
		}

		/// <summary>
		/// Keeps both notification pointers inside the body content: a pointer left of the spot
		/// just after the body start tag (adjacency 1) is moved to that spot, and one right of the
		/// spot just before the body end tag (adjacency 2) is moved back to it.
		/// </summary>
		private void CorrectNotificationRange(IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args)
		{
			IHTMLElement bodyElement = htmlDocument.body;
			if (bodyElement == null)
			{
				return;
			}

			IMarkupServices markupServices_2 = htmlDocument as IMarkupServices;
			IMarkupPointer pointer2 = null;
			markupServices_2.CreateMarkupPointer(out pointer2);
			if (pointer2 == null)
			{
				return;
			}
			pointer2.MoveAdjacentToElement(bodyElement, 1);
			Boolean isLeftOf = false;
			args.Pointer1.IsLeftOf(pointer2, out isLeftOf);
			if (isLeftOf)
			{
				args.Pointer1.MoveToPointer(pointer2);
			}
			args.Pointer2.IsLeftOf(pointer2, out isLeftOf);
			if (isLeftOf)
			{
				args.Pointer2.MoveToPointer(pointer2);
			}

			pointer2.MoveAdjacentToElement(bodyElement, 2);
			Boolean isRightOf = false;
			args.Pointer1.IsRightOf(pointer2, out isRightOf);
			if (isRightOf)
			{
				args.Pointer1.MoveToPointer(pointer2);
			}
			args.Pointer2.IsRightOf(pointer2, out isRightOf);
			if (isRightOf)
			{
				args.Pointer2.MoveToPointer(pointer2);
			}
			Common.ReleaseComObject(pointer2);
			Common.ReleaseComObject(bodyElement);
		}

		/// <summary>
		/// Validates the HTML around the notification range and pastes a corrected version when the
		/// validator changes it. Returns true only when new HTML was pasted; the caller then
		/// rebuilds its sync boundaries.
		/// </summary>
		private Boolean CorrectHTMLDocumentAfterNotify(IHTMLDocument2 htmlDocument, XmlDocument xmlDocument, NotifyChangeEventArgs args, List<DirtyNode> dirtyNodes)
		{
			Boolean isCorrected = false;
			IHTMLTxtRange range1 = Common.CreateHTMLRange(htmlDocument);
			IMarkupServices markupServices = htmlDocument as IMarkupServices;
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, range1);

			if (args.Paste)
			{
				ApplyRangeProperties(range1);
			}

			// The range markup, parent tag and comment status are read before CreateComments,
			// which can paste or remove elements and move the range.
			String range1HTML = range1.htmlText;
			IHTMLElement rangeElement1 = range1.parentElement();
			String tagName = rangeElement1.tagName.ToLowerInvariant();
			Boolean isCommentOrMarker = CommentSupport.IsCommentOrMarkerElement(rangeElement1);
			Common.ReleaseComObject(rangeElement1);

			CreateComments(htmlDocument, xmlDocument, dirtyNodes);

			// Plain text typed into a text-capable element other than body or a comment needs no
			// structural check, so nothing is corrected. Example: typing "abc" inside a p gives
			// range HTML "abc" with no tags and returns false here.
			if (!String.IsNullOrEmpty(range1HTML) && !Common.TextContainsTags(range1HTML) && editor.ElementCanContainText(tagName) && tagName != "body" && !isCommentOrMarker)
			{
				Common.ReleaseComObject(range1);
				return false;
			}

			// Shallow pass: fixes IDs, makes pasted bookmark names unique and optionally localizes
			// media for every element in the notification range.
			ApplyHTMLToToolbarElements(range1, false, args.CopyExternalMedia);

			Common.ReleaseComObject(range1);

			Boolean isAllNeighboursBlock;
			String containerHTML;
			// The range is widened to whole block-level neighbours so the validator sees complete
			// elements rather than fragments.
			IHTMLTxtRange range2 = GetExpandedHTMLRange(htmlDocument, args, out isAllNeighboursBlock, out containerHTML);

			IHTMLElement rangeElement2 = range2.parentElement();
			tagName = rangeElement2.tagName.ToLowerInvariant();
			Common.ReleaseComObject(rangeElement2);

			if (!isAllNeighboursBlock)
			{
				if (tagName == "body" || editor.IsBlockContainerElement(tagName) || editor.IsParagraphElement(tagName))
				{
					// rangeElement is a container element of text containers or it is a text container itself in which
					// case all parents of range elements and range elements are not block
					// example:		<div><p>te^xt</p>^<p>text1</p>text2</div>
					// example2:	<body><p>te^xt</p>^<p>te^xt1</p></body>
					isAllNeighboursBlock = true;
					// Wrapping in body makes the string shaped like the case where the range is
					// the body itself, which is what isAllNeighboursBlock tells the validator.
					containerHTML = "<body>" + containerHTML + "</body>";
				}
			}
			
			String correctedHTML = editor.XMLValidator.CorrectHTMLString(containerHTML, isAllNeighboursBlock, out isCorrected);

			IHTMLElement rangeElement3 = range2.parentElement();
			// An empty table cell is always given a paragraph holding a non-breaking space with a
			// new ID, so the cell is never left without content.
			if (rangeElement3 is IHTMLTableCell && String.IsNullOrEmpty(containerHTML) && String.IsNullOrEmpty(rangeElement3.innerHTML))
			{
				isCorrected = true;
				correctedHTML = "<p " + Const.IDs.ID + "=\"" + editor.XMLValidator.GetNextID() + "\">&nbsp;</p>";
			}
			Common.ReleaseComObject(rangeElement3);

			if (isCorrected)
			{
				// The notification pointers are moved to the expanded range before pasting;
				// RestoreRangeByMarkers then uses them, and the second pass of Synchronize builds
				// its boundaries from these widened pointers.
				markupServices.MovePointersToRange(range2, args.Pointer1, args.Pointer2);

				try
				{
					CaretInfo caretInfo = new CaretInfo(htmlDocument);
					range2.pasteHTML(correctedHTML);
					caretInfo.RestoreCaret();

					Common.RestoreRangeByMarkers(htmlDocument, range2, args.Pointer1, args.Pointer2);

					// Deep pass over the pasted content: only IDs are checked; bookmark renaming
					// and media copying are skipped.
					ApplyHTMLToToolbarElements(range2, true, false);
				}
				catch
				{
					// Any failure while pasting or restoring is reported to the caller as
					// SyncException.
					throw new SyncException();
				}
			}

			Common.ReleaseComObject(range2);
			return isCorrected;
		}

		/// <summary>
		/// After a paste, if the range text contains a line break followed by "~" but the clipboard
		/// text does not, one tilde that the clipboard did not supply is deleted from the pasted
		/// range.
		/// </summary>
		private void ApplyRangeProperties(IHTMLTxtRange range)
		{
			String rangeText = range.text;
			if (String.IsNullOrEmpty(rangeText))
			{
				return;
			}

			if (rangeText.Contains("\r\n~"))
			{
				String clipboardText = Clipboard.GetText();
				if (!clipboardText.Contains("\r\n~"))
				{
					IHTMLTxtRange range2 = range.duplicate();
					range2.collapse(false);

					Boolean success = false;
					// Each found "~" inside the range is tested by taking the text from it to the
					// range end; the first match whose tail no longer contains a line break
					// followed by "~" is accepted, otherwise the search moves on from the start of
					// that match.
					while (!success)
					{
						if (!range2.findText("~", 1, 1) || !range.inRange(range2))
						{
							break;
						}

						IHTMLTxtRange range3 = range2.duplicate();
						range3.setEndPoint("EndToEnd", range);
						rangeText = range3.text;
						if (!rangeText.Contains("\r\n~"))
						{
							success = true;
						}
						else
						{
							range2.collapse(true);
						}
						Common.ReleaseComObject(range3);
					}
					if (success)
					{
						// range2 covers the accepted tilde, so pasting an empty string deletes it.
						range2.pasteHTML("");
					}
					Common.ReleaseComObject(range2);
				}
			}
		}

		/// <summary>
		/// Visits every element in the range. Elements that AddElementEventHandler removes are
		/// skipped; the others may get a unique bookmark name (shallow pass only), localized media
		/// (when copyExternalMedia is set) and a corrected image size.
		/// </summary>
		private void ApplyHTMLToToolbarElements(IHTMLTxtRange range, Boolean isDeep, Boolean copyExternalMedia)
		{
			// Clearing the cache makes the next uniqueness check rebuild the name list from the
			// current DOM.
			bookmarkElements.Reset();
			IHTMLDocument2 htmlDocument = currentBrowser.Document;
			IHTMLElement[] elements = Common.GetRangeElements(htmlDocument, range);
			foreach (IHTMLElement element in elements)
			{
				Boolean exists = AddElementEventHandler(element);
				if (!exists)
				{
					if (!isDeep)
					{
						if (String.Compare(element.tagName, "a", true) == 0 || String.Compare(element.tagName, Const.CustomTags.C1Bookmark, true) == 0)
						{
							Object attribute = element.getAttribute("name", 0);
							String name = attribute == null ? "" : attribute as String;
							if (!String.IsNullOrEmpty(name))
							{
								String uniqueName = CorrectUniqueElementAttribute(element, UniqueAttributeMode.Name, name);
								if (uniqueName != name)
								{
									element.setAttribute("name", uniqueName, 0);
									// The new name is recorded so a later element in the same pass
									// cannot take it too.
									bookmarkElements.SetElement(element, uniqueName);
								}
							}
						}
					}

					String tagName = element.tagName.ToLowerInvariant();
					if (copyExternalMedia)
					{
						if (tagName == "img")
						{
							RestoreObjectPath(element);
						}
						else if (tagName == "object")
						{
							RestoreObjectTag(element);
						}
					}

					if (tagName == "img")
					{
						CorrectImageSize(element);
					}
				}
				Common.ReleaseComObject(element);
			}
		}

		/// <summary>
		/// Marker IDs found in the dirty XML but absent from the HTML are markers lost by the edit.
		/// A lost marker whose partner is also in the dirty XML and still in the HTML is pasted
		/// back at the selection; otherwise its whole comment is removed from the HTML and its XML
		/// queued for removal. Returns true when anything was pasted or removed.
		/// </summary>
		private Boolean CreateComments(IHTMLDocument2 htmlDocument, XmlDocument xmlDocument, List<DirtyNode> dirtyNodes)
		{
			Boolean isCreated = false;
			List<String> xmlMarkerIDs = GetMarkerIDs(dirtyNodes);

			if (xmlMarkerIDs.Count > 0)
			{
				IHTMLElement2 bodyElement = currentBrowser.Document.body as IHTMLElement2;
				IHTMLElementCollection markers = bodyElement.getElementsByTagName(Const.CustomTags.CommentMarker);
				List<String> htmlMarkerIDs = new List<String>();

				foreach (IHTMLElement marker in markers)
				{
					String id = marker.id;
					if (CommentSupport.IsMarkerElementID(id))
					{
						htmlMarkerIDs.Add(id);
					}
				}

				StringBuilder leftMarkersHTML = new StringBuilder();
				StringBuilder rightMarkersHTML = new StringBuilder();
				List<String> usedMarkerIDs = new List<String>();
				foreach (String notMarkerID in xmlMarkerIDs)
				{
					if (! htmlMarkerIDs.Contains(notMarkerID))
					{
						usedMarkerIDs.Add(notMarkerID);
					}
				}
				// This copy is never modified, so the test below amounts to: the partner marker is
				// in the dirty XML and is not itself lost.
				List<String> unusedMarkerIDs = new List<String>(usedMarkerIDs);


				List<String> brokenCommentIDs = new List<String>();

				foreach (String xmlMarkerID in usedMarkerIDs)
				{
					String otherBoundMarkerID = CommentSupport.GetOtherBoundMarkerID(xmlMarkerID);
					if (xmlMarkerIDs.Contains(otherBoundMarkerID) && !unusedMarkerIDs.Contains(otherBoundMarkerID))
					{
						String markerElementHTML = String.Format(bookmarkElementTemplate, Const.CustomTags.CommentMarker, "id", xmlMarkerID, "class", Const.IDs.CommentMarkerStyle);
						// Lost end markers are pasted at the start of the selection and lost start
						// markers at its end.
						if (CommentSupport.IsEndMarkerElementID(xmlMarkerID))
						{
							leftMarkersHTML.Append(markerElementHTML);
						}
						else
						{
							rightMarkersHTML.Append(markerElementHTML);
						}
					}
					else
					{
						// comment contains only one marker
						// remove comment with this marker
						String commentID = CommentSupport.GetCommentIDByMarkerID(xmlMarkerID);
						if (!brokenCommentIDs.Contains(commentID))
						{
							brokenCommentIDs.Add(commentID);
						}
					}
				}
				if (leftMarkersHTML.Length > 0 || rightMarkersHTML.Length > 0)
				{
					IHTMLTxtRange selection = Common.GetSelection(htmlDocument);
					if (leftMarkersHTML.Length > 0)
					{
						IHTMLTxtRange leftMarkersRange = selection.duplicate();
						if (leftMarkersRange != null)
						{
							leftMarkersRange.collapse(true);
							leftMarkersRange.pasteHTML(leftMarkersHTML.ToString());
							Common.ReleaseComObject(leftMarkersRange);
							isCreated = true;
						}
					}
					if (rightMarkersHTML.Length > 0)
					{
						IHTMLTxtRange rightMarkersRange = selection.duplicate();
						if (rightMarkersRange != null)
						{
							rightMarkersRange.collapse(false);
							rightMarkersRange.pasteHTML(rightMarkersHTML.ToString());
							Common.ReleaseComObject(rightMarkersRange);
							isCreated = true;
						}
					}
				}

				if (brokenCommentIDs.Count > 0)
				{
					foreach (String brokenCommentID in brokenCommentIDs)
					{
						IHTMLElement commentElement = Common.GetHTMLElementByID(htmlDocument, brokenCommentID);
						if (commentElement != null)
						{
							Common.RemoveHTMLElement(commentElement);
							Common.ReleaseComObject(commentElement);

							// Queued with IsComment true, so RemoveDirtyComments deletes this XML
							// only after the main sync has run.
							dirtyNodes.Add(new DirtyNode(Common.GetXmlElementById(xmlDocument, brokenCommentID), true, true));
						}
					}
					
					IHTMLElement commentContainerElement = Common.GetHTMLElementByID(htmlDocument, Const.IDs.CommentContainerID);
					if (commentContainerElement != null)
					{
						IHTMLElementCollection children = commentContainerElement.children as IHTMLElementCollection;
						if (children != null)
						{
							// A comment container left with no children is removed from both sides
							// as well.
							if (children.length == 0)
							{
								Common.RemoveHTMLElement(commentContainerElement);
								dirtyNodes.Add(new DirtyNode(Common.GetXmlElementById(xmlDocument, Const.IDs.CommentContainerID), true, true));
							}
							Common.ReleaseComObject(children);
						}
						Common.ReleaseComObject(commentContainerElement);
					}
					isCreated = true;
				}
			}

			return isCreated;
		}

		/// <summary>
		/// Gathers marker IDs of each dirty node and all of its descendants, depth first.
		/// </summary>
		private List<String> GetMarkerIDs(List<DirtyNode> dirtyNodes)
		{
			List<String> markers = new List<String>();
			foreach (DirtyNode dirtyNode in dirtyNodes)
			{
				String id = XmlNodeHelper.GetXmlAttribute(dirtyNode.Node, "id");
				if (CommentSupport.IsMarkerElementID(id))
				{
					markers.Add(id);
				}
				markers.AddRange(GetMarkerIDsOfXmlNode(dirtyNode.Node));
			}
			return markers;
		}

		private List<String> GetMarkerIDsOfXmlNode(XmlNode xmlNode)
		{
			List<String> markers = new List<String>();

			foreach (XmlNode node in xmlNode)
			{
				String id = XmlNodeHelper.GetXmlAttribute(node, "id");
				if (CommentSupport.IsMarkerElementID(id))
				{
					markers.Add(id);
				}
				markers.AddRange(GetMarkerIDsOfXmlNode(node));
			}
			return markers;
		}

		/// <summary>
		/// Appends an increasing number to the textual part until the value is unique. Example: if
		/// the split gives "sec" and 0, the candidates tried are "sec", "sec1", "sec2" and so on.
		/// </summary>
		private String CorrectUniqueElementAttribute(IHTMLElement element, UniqueAttributeMode attributeMode, String value)
		{
			String uniqueValue = value;
			
			String nameIn = value;
			Int32 numberIn = 0;
			Common.SplitValueToTextualAndNumericPart(ref nameIn, ref numberIn);
			Boolean found = false;
			while (! found)
			{
				switch (attributeMode)
				{
					case UniqueAttributeMode.Name:
						found = IsAttributeValueUnique(element, uniqueValue);
						break;
				}

				if (!found)
				{
					numberIn++;
					uniqueValue = nameIn + numberIn.ToString();
				}
			}
			return uniqueValue;
		}

		/// <summary>
		/// Validates the element's ID despite the method name. An empty ID or one shared with
		/// another element is bad: a bad marker ID removes the element and returns true, any other
		/// bad ID is replaced with a new one. Returns false in every other case.
		/// </summary>
		private Boolean AddElementEventHandler(IHTMLElement element)
		{
			Boolean exist = false;
			String id = element.id;
			Boolean badId = false;
			if (String.IsNullOrEmpty(id))
			{
				badId = true;
			}
			else
			{
				IHTMLDocument3 htmlDocument = currentBrowser.Document as IHTMLDocument3;
				if (htmlDocument == null)
				{
					return false;
				}
				// The ID is removed first so getElementById can only find a different element
				// carrying the same ID; if none is found it is set back.
				element.removeAttribute(Const.IDs.ID, 0);
				IHTMLElement existentElement = htmlDocument.getElementById(id);
				if (existentElement != null && existentElement != element)
				{
					badId = true;
					Common.ReleaseComObject(existentElement);
				}
				else
				{
					element.setAttribute(Const.IDs.ID, id, 0);
				}
			}
			if (badId)
			{
				if (CommentSupport.IsMarkerElementID(id))
				{
					Common.RemoveHTMLElement(element);
					exist = true;
				}
				else
				{
					element.setAttribute(Const.IDs.ID, editor.XMLValidator.GetNextID(), 0);
				}
			}
			return exist;
		}

		/// <summary>
		/// On the first call after a reset, records the lowercased name of every a and bookmark
		/// element in the document; uniqueness is then judged against that cache.
		/// </summary>
		private Boolean IsAttributeValueUnique(IHTMLElement element, String name)
		{
			if (bookmarkElements.NotInitialized())
			{
				// collect names of all bookmarks
				bookmarkElements.Initialize();
				IHTMLDocument3 htmlDocument = currentBrowser.Document as IHTMLDocument3;
				if (htmlDocument == null)
				{
					return true;
				}

				for (Int32 tagNameIndex = 0; tagNameIndex < 2; tagNameIndex++)
				{
					IHTMLElementCollection elements = htmlDocument.getElementsByTagName(tagNameIndex == 0 ? "a" : Const.CustomTags.C1Bookmark) as IHTMLElementCollection;
					if (elements == null)
					{
						return true;
					}
					foreach (IHTMLElement e in elements)
					{
						Object attribute = e.getAttribute("name", 0);
						String existingName = (attribute == null ? "" : (String)attribute).ToLowerInvariant();
						bookmarkElements.SetElement(e, existingName);
						Common.ReleaseComObject(e);
					}
					Common.ReleaseComObject(elements);
				}
			}
			return bookmarkElements.IsUnique(element, name);
		}

		/// <summary>
		/// List of name entries keyed by element hash code; it stays null until Initialize or
		/// SetElement creates it.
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

			private List<BookmarkElement> elements;

			public void Reset()
			{
				elements = null;
			}

			public Boolean NotInitialized()
			{
				return elements == null;
			}

			public void Initialize()
			{
				elements = new List<BookmarkElement>();
			}

			/// <summary>
			/// Empty names are ignored. Names are stored lowercased; an element already present has
			/// its name replaced rather than getting a second entry.
			/// </summary>
			public void SetElement(IHTMLElement element, String name)
			{
				if (String.IsNullOrEmpty(name))
				{
					return;
				}
				name = name.ToLowerInvariant();
				if (elements == null)
				{
					elements = new List<BookmarkElement>();
				}
				Int32 hashCode = element.GetHashCode();

				foreach (BookmarkElement bookmarkElement in elements)
				{
					if (bookmarkElement.HashCode == hashCode)
					{
						bookmarkElement.Name = name;
						return;
					}
				}
				elements.Add(new BookmarkElement(hashCode, name));
			}

			/// <summary>
			/// Case-insensitive: the first entry with this name decides, and the name counts as
			/// unique only if that entry belongs to the same element. Example: with cache
			/// {(h1,"top")}, "Top" is unique for h1 and not for h2.
			/// </summary>
			public Boolean IsUnique(IHTMLElement element, String name)
			{
				if (String.IsNullOrEmpty(name) || elements == null)
				{
					return true;
				}
				name = name.ToLowerInvariant();
				Int32 hashCode = element.GetHashCode();

				foreach (BookmarkElement bookmarkElement in elements)
				{
					if (bookmarkElement.Name == name)
					{
						return hashCode == bookmarkElement.HashCode;
					}
				}   
				return true;
			}
		}

		/// <summary>
		/// For each of width and height, when the value read through GetHTMLAttributeValue is
		/// non-empty and the inline style holds a positive number or non-empty string, that
		/// dimension is removed from the inline style.
		/// </summary>
		private void CorrectImageSize(IHTMLElement element)
		{
			IHTMLStyle style = element.style;
			if (style != null)
			{
				String styleWidth = Common.GetHTMLAttributeValue(element, "width", true);
				String styleHeight = Common.GetHTMLAttributeValue(element, "height", true);
				Object width = style.width;
				Object height = style.height;

				if (!String.IsNullOrEmpty(styleWidth) && width != null)
				{
					if ((width is Int32 && (Int32)width > 0) || (width is String && width as String != ""))
					{
						style.removeAttribute("width", 0);
					}
				}
				if (!String.IsNullOrEmpty(styleHeight) && height != null)
				{
					if ((height is Int32 && (Int32)height > 0) || (height is String && height as String != ""))
					{
						style.removeAttribute("height", 0);
					}
				}
				Common.ReleaseComObject(style);
			}
		}

		private void RestoreObjectPath(IHTMLElement element)
		{
			IHTMLImgElement imgElement = element as IHTMLImgElement;
			if (imgElement == null)
			{
				return;
			}
			// The src is replaced only when Common finds a local media path for it.
			String path = Common.GetLocalMediaPath(imgElement.src, editor.ProjectPath, editor.MediaPath, editor.DocPath);
			if (path != null)
			{
				imgElement.src = path;
			}
		}

		private void RestoreObjectTag(IHTMLElement element)
		{
			// The range spans the object element including its own tags, so pasting replaces the
			// whole element with the validator's version; a null result leaves it unchanged.
			IHTMLTxtRange objectRange = Common.GetHTMLRangeByElement(element.document as IHTMLDocument2, element, ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin, ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
			String objectHTML = editor.XMLValidator.CorrectObjectTag(objectRange.htmlText);
			if (objectHTML != null)
			{
				objectRange.pasteHTML(objectHTML);
			}
		}

		/// <summary>
		/// Registers the browser's element event handlers for every element in the notification
		/// range.
		/// </summary>
		private void AttachHTMLDocumentEventHandlers(IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args)
		{
			IHTMLDocument2 browserHtmlDocument = currentBrowser.Document;
			IHTMLTxtRange range = Common.CreateHTMLRange(htmlDocument);
			IMarkupServices markupServices = htmlDocument as IMarkupServices;
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, range);
			IHTMLElement[] elements = Common.GetRangeElements(browserHtmlDocument, range);
			foreach (IHTMLElement element in elements)
			{
				currentBrowser.AddElementEventHandler(element);
				Common.ReleaseComObject(element);
			}
		}

		/// <summary>
		/// Builds the range handed to the validator: starting from the elements just outside the
		/// two pointers, it climbs to their block elements and neighbours, widens to a shared
		/// parent when a list item or comment would be split, and returns either the body content
		/// or the neighbours with their own tags.
		/// </summary>
		private IHTMLTxtRange GetExpandedHTMLRange(IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args, out Boolean isAllNeighboursBlock, out String elementHTML)
		{
			String cxtLeftChars = null;
			Int32 chars = -1;
			IHTMLElement element = null;
			MARKUP_CONTEXT_TYPE type;
			args.Pointer1.Left(false, out type, out element, ref chars, out cxtLeftChars);
			if (element == null)
			{
				args.Pointer1.CurrentScope(out element);
			}

			String cxtRightChars = null;
			Int32 chars2 = -1;
			IHTMLElement element2 = null;
			MARKUP_CONTEXT_TYPE type2;
			args.Pointer2.Right(false, out type2, out element2, ref chars2, out cxtRightChars);
			if (element2 == null)
			{
				args.Pointer2.CurrentScope(out element2);
			}

			IMarkupServices markupServices = htmlDocument as IMarkupServices;
			IHTMLElement blockElement = Common.GetHTMLBlockElement(editor, element);
			IHTMLElement blockElement2 = Common.GetHTMLBlockElement(editor, element2);

			IHTMLElement neighbourElement = null;
			IHTMLElement neighbourElement2 = null;
			Common.GetNeighbourHTMLElements(blockElement, blockElement2, out neighbourElement, out neighbourElement2);

			// correct elements if range of toolbar HTML is broken
			IHTMLElement sharedParentElement = CheckBrokenElements(neighbourElement, neighbourElement2);
			// The neighbours are released only when they are distinct objects from the block
			// elements, which are released separately below, so no reference is released twice.
			if (sharedParentElement != null)
			{
				if (neighbourElement != blockElement)
				{
					Common.ReleaseComObject(neighbourElement);
				}
				if (neighbourElement2 != blockElement2)
				{
					Common.ReleaseComObject(neighbourElement2);
				}
				neighbourElement = sharedParentElement;
				neighbourElement2 = sharedParentElement;
			}

			IHTMLTxtRange range = Common.CreateHTMLRange(htmlDocument);
			IMarkupPointer pointer1 = null;
			markupServices.CreateMarkupPointer(out pointer1);
			IMarkupPointer pointer2 = null;
			markupServices.CreateMarkupPointer(out pointer2);
			// Only the left neighbour decides this. For body the range spans its content (after
			// begin to before end) and the HTML is body's outerHTML; otherwise the range spans
			// both neighbours including their tags (before begin to after end).
			isAllNeighboursBlock = (neighbourElement.tagName.ToLowerInvariant() == "body");

			pointer1.MoveAdjacentToElement(neighbourElement, (isAllNeighboursBlock ? 1 : 0));
			pointer2.MoveAdjacentToElement(neighbourElement2, (isAllNeighboursBlock ? 2 : 3));
			markupServices.MoveRangeToPointers(pointer1, pointer2, range);

			if (!isAllNeighboursBlock)
			{
				ApplyHTMLToToolbarElements(range, htmlDocument, args);
			}
			elementHTML = isAllNeighboursBlock ? neighbourElement.outerHTML : range.htmlText;

			Common.ReleaseComObject(pointer1);
			Common.ReleaseComObject(pointer2);
			if (sharedParentElement != null)
			{
				Common.ReleaseComObject(sharedParentElement);
			}
			else
			{
				if (neighbourElement != blockElement)
				{
					Common.ReleaseComObject(neighbourElement);
				}
				if (neighbourElement2 != blockElement2)
				{
					Common.ReleaseComObject(neighbourElement2);
				}
			}
			if (blockElement != element)
			{
				Common.ReleaseComObject(blockElement);
			}
			if (blockElement2 != element2)
			{
				Common.ReleaseComObject(blockElement2);
			}
			Common.ReleaseComObject(element);
			Common.ReleaseComObject(element2);
			return range;
		}

		/// <summary>
		/// Despite its name, adjusts the range for tables: when the expanded range contains the
		/// whole content of the nearest table cell around the notification range, it is narrowed to
		/// exactly that content so it no longer includes the cell's own tags.
		/// </summary>
		private void ApplyHTMLToToolbarElements(IHTMLTxtRange range, IHTMLDocument2 htmlDocument, NotifyChangeEventArgs args)
		{
			IMarkupServices markupServices = htmlDocument as IMarkupServices;
			IHTMLTxtRange range1 = Common.CreateHTMLRange(htmlDocument);
			markupServices.MoveRangeToPointers(args.Pointer1, args.Pointer2, range1);
			IHTMLElement rangeParent = range1.parentElement();
			// Climbs from the range parent to the nearest table cell, releasing each element
			// passed; rangeParent ends as null when there is no cell.
			while (rangeParent != null)
			{
				if (rangeParent is IHTMLTableCell)
				{
					break;
				}
				IHTMLElement tmp = rangeParent;
				rangeParent = rangeParent.parentElement;
				Common.ReleaseComObject(tmp);
			}
			if (rangeParent != null)
			{
				IMarkupPointer pointer1 = null;
				markupServices.CreateMarkupPointer(out pointer1);
				IMarkupPointer pointer2 = null;
				markupServices.CreateMarkupPointer(out pointer2);

				pointer1.MoveAdjacentToElement(rangeParent, 1);
				pointer2.MoveAdjacentToElement(rangeParent, 2);
				markupServices.MoveRangeToPointers(pointer1, pointer2, range1);
				if (range.inRange(range1))
				{
					markupServices.MoveRangeToPointers(pointer1, pointer2, range);
				}
				Common.ReleaseComObject(pointer1);
				Common.ReleaseComObject(pointer2);
				Common.ReleaseComObject(rangeParent);
			}
			Common.ReleaseComObject(range1);
		}

		/// <summary>
		/// If elements are broken returns node which contains elements else returns null.
		/// </summary>
		private IHTMLElement CheckBrokenElements(IHTMLElement element1, IHTMLElement element2)
		{
			Boolean isBrokenChild = element2.tagName.ToLowerInvariant() == "li" || CommentSupport.IsComment(element2);

			if (!isBrokenChild)
			{
				IHTMLDOMNode leftElement = element1 as IHTMLDOMNode;
				IHTMLDOMNode rightElement = element2 as IHTMLDOMNode;

				while (leftElement != null)
				{
					if (leftElement == rightElement)
					{
						break;
					}
					IHTMLElement nextElement = leftElement as IHTMLElement;
					if (nextElement != null && nextElement.tagName.ToLowerInvariant() == "li")
					{
						isBrokenChild = true;
						break;
					}
					IHTMLDOMNode tmpElement = leftElement.nextSibling;

					if (leftElement != element1)
					{
						Common.ReleaseComObject(leftElement);
					}
					leftElement = tmpElement;
				}

				if (leftElement != null && leftElement != element1)
				{
					Common.ReleaseComObject(leftElement);
				}
			}

			if (isBrokenChild)
			{
				return element1.parentElement;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Finds the element at one side of a pointer: toLeft looks right of the pointer, otherwise
		/// left. Text or an exit-scope context means the pointer is inside an element whose content
		/// changed, so isTextChanged is set and, for text, the enclosing scope element is used.
		/// Returns null on a failed or empty context.
		/// </summary>
		private SyncElement CreateSyncTreeElement(C1WebBrowserBase browser, XmlDocument xmlDocument, IMarkupPointer pointer, Boolean toLeft)
		{
			String contextChars = null;
			Int32 chars = -1;
			MARKUP_CONTEXT_TYPE contextType;
			IHTMLElement element = null;
			Int32 result = toLeft
				? pointer.Right(false, out contextType, out element, ref chars, out contextChars)
				: pointer.Left(false, out contextType, out element, ref chars, out contextChars);
			AssertTrue(result == 0);
			if (result != 0)
			{
				return null;
			}

			if (contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None || contextType == MARKUP_CONTEXT_TYPE.MARKUP_CONTEXT_TYPE_Max)
			{
				return null;
			}

			if (element == null || contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
			{
				pointer.CurrentScope(out element);
			}

			Boolean isTextChanged = contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text || contextType == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope;
			AssertTrue(element != null);
			if (element == null)
			{
				return null;
			}

			return new SyncElement(this, browser, xmlDocument, element, toLeft, isTextChanged);
		}

		/// <summary>
		/// One end of the changed region. htmlElement is the boundary element, syncHtmlElement an
		/// existing element used as anchor, syncXmlNode the anchor's XML node, and createMethod how
		/// new XML is placed relative to it. toLeft marks the left boundary.
		/// </summary>
		private class SyncElement
		{
			private HTMLSynchronizer parent;
			private IHTMLElement htmlElement;
			private IHTMLElement syncHtmlElement;
			private IMarkupServices markupServices;
			private XmlDocument xmlDocument;
			private XmlNode syncXmlNode;
			private C1WebBrowserBase browser;
			private CreateElementMethod createMethod;
			private String documentPath;
			private String xmlNodeID;
			private Boolean toLeft;
			private Boolean isTextChanged;
			private Boolean isSingleAction;

			public SyncElement(HTMLSynchronizer parent, C1WebBrowserBase browser, XmlDocument xmlDocument, IHTMLElement htmlElement, Boolean toLeft, Boolean isTextChanged)
			{
				this.parent = parent;
				this.browser = browser;
				markupServices = browser.Document as IMarkupServices;
				IHTMLDocument2 htmlDocument = markupServices as IHTMLDocument2;
				documentPath = Common.ConvertUriToPath(htmlDocument.url, false);
				this.xmlDocument = xmlDocument;
				this.htmlElement = htmlElement;
				this.toLeft = toLeft;
				this.isTextChanged = isTextChanged;
			}

			/// <summary>
			/// Replaces both boundary elements with their neighbour-normalized forms, marking any
			/// replaced side as text-changed. When both land on the same element with differing
			/// flags, both flags are cleared. Then both sides choose anchors, and if one
			/// replace-content step already covers the change, isSingleAction is set.
			/// </summary>
			public Boolean Normalize(SyncElement element)
			{
				IHTMLElement normElement = null;
				IHTMLElement normElement2 = null;
				Common.GetNeighbourHTMLElements(htmlElement, element.HTMLElement, out normElement, out normElement2);
				if (htmlElement != normElement)
				{
					Common.ReleaseComObject(htmlElement);
					htmlElement = normElement;
					isTextChanged = true;
				}
				if (element.HTMLElement != normElement2)
				{
					Common.ReleaseComObject(element.HTMLElement);
					element.HTMLElement = normElement2;
					element.IsTextChanged = true;
				}

				if (CompareByElements(element) == ElementComparePosition.Equal)
				{
					if (element.IsTextChanged != isTextChanged)
					{
						isTextChanged = false;
						element.IsTextChanged = false;
					}
				}
				// Short-circuits: if this side cannot be prepared, the other side is not prepared
				// either.
				Boolean success = PrepareNode() && element.PrepareNode();

				ElementComparePosition compareResult = Common.CompareElements(markupServices, HTMLElementInSync, element.HTMLElementInSync);
				switch (compareResult)
				{
					case ElementComparePosition.Equal:
						if (createMethod == CreateElementMethod.ReplaceContent)
						{
							isSingleAction = true;
						}
						else if (element.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							isSingleAction = true;
							// The other side's anchor and method are copied, so this side's single
							// replace covers the whole change.
							PrepareNode(element);
						}
						break;
					case ElementComparePosition.Parent:
						if (createMethod == CreateElementMethod.ReplaceContent)
						{
							isSingleAction = true;
						}
						break;
					case ElementComparePosition.Child:
						if (element.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							PrepareNode(element);
							isSingleAction = true;
						}
						break;
				}
				return success;
			}


			public IHTMLElement HTMLElement
			{
				get { return htmlElement; }
				set { htmlElement = value; }
			}

			/// <summary>
			/// The anchor when one was chosen, otherwise the boundary element itself.
			/// </summary>
			public IHTMLElement HTMLElementInSync
			{
				get
				{
					if (syncHtmlElement != null)
					{
						return syncHtmlElement;
					}
					return htmlElement;
				}
			}

			public XmlNode XmlNodeInSync
			{
				get { return syncXmlNode; }
			}

			public Boolean IsTextChanged
			{
				get { return isTextChanged; }
				set { isTextChanged = value; }
			}

			/// <returns>true if no need to continue sync operation</returns>
			public Boolean IsSingleAction
			{
				get { return isSingleAction; }
			}

			public CreateElementMethod CreateMethod
			{
				get { return createMethod; }
			}

			public ElementComparePosition CompareByElements(SyncElement syncElement)
			{
				return Common.CompareElements(markupServices, htmlElement, syncElement.HTMLElement);
			}

			public ElementComparePosition CompareBySyncElements(SyncElement syncElement)
			{
				return Common.CompareElements(markupServices, HTMLElementInSync, syncElement.HTMLElementInSync);
			}

			/// <summary>
			/// Copies HTML into XML starting at this boundary. Each step either refreshes the
			/// anchor's content or creates a node for the current element; the loop then walks to
			/// the next sibling element, copying text between, and stops at a single action, at the
			/// end of the siblings or past the right boundary.
			/// </summary>
			public void Synchronize(SyncElement boundElement, Boolean canChangeHTMLDocument)
			{
				Boolean boundSuccess = PrepareBoundNode(boundElement);
				if (!boundSuccess)
				{
					return;
				}

				AssertTrue(createMethod != CreateElementMethod.Undefined);
				XmlNode nextNode = null;
				do
				{
					nextNode = (createMethod == CreateElementMethod.ReplaceContent)
						? CopyElementContentToNode(canChangeHTMLDocument)
						: CopyElementToNode(canChangeHTMLDocument);

				} while (!isSingleAction && PrepareBoundNode(nextNode) && PrepareBoundNode(boundElement));
			}

			public void Dispose()
			{
				ReleaseObjects();
			}

			/// <summary>
			/// Takes the other side's state. QueryInterface gives this object its own COM
			/// references, so disposing both sides does not release the same reference twice.
			/// </summary>
			private void PrepareNode(SyncElement element)
			{
				createMethod = element.createMethod;

				ReleaseObjects();

				htmlElement = element.htmlElement == null ? null : Common.QueryInterface(element.htmlElement, typeof(IHTMLElement).GUID) as IHTMLElement;
				syncHtmlElement = element.syncHtmlElement == null ? null : Common.QueryInterface(element.syncHtmlElement, typeof(IHTMLElement).GUID) as IHTMLElement;
				syncXmlNode = element.syncXmlNode;
			}

			/// <summary>
			/// Creates an XML node for the current element: an HTML comment becomes an XML comment
			/// with its delimiters stripped, anything else an element in the document element's
			/// namespace. LeftInside prepends and RightInside appends to the anchor node;
			/// LeftNeighbour inserts after it and RightNeighbour before it. The new node becomes
			/// the anchor for the next step.
			/// </summary>
			private XmlNode CopyElementToNode(Boolean canChangeHTMLDocument)
			{
				XmlNode xmlNode = null;
				
				if (htmlElement.tagName == "!")
				{
					// for comments
					xmlNode = xmlDocument.CreateComment((htmlElement.innerHTML ?? string.Empty).Replace("<!--", "").Replace("-->", ""));
				}
				else
				{
					xmlNode = xmlDocument.CreateElement(htmlElement.tagName.ToLowerInvariant(), xmlDocument.DocumentElement.NamespaceURI);
				}

				XmlNode parentNode = syncXmlNode.ParentNode;
				AssertTrue(parentNode != null);

				switch (createMethod)
				{
					case CreateElementMethod.LeftInside:
						syncXmlNode.PrependChild(xmlNode);
						break;
					case CreateElementMethod.RightInside:
						syncXmlNode.AppendChild(xmlNode);
						break;
					case CreateElementMethod.LeftNeighbour:
						if (parentNode != null)
						{
							parentNode.InsertAfter(xmlNode, syncXmlNode);
						}
						break;
					case CreateElementMethod.RightNeighbour:
						if (parentNode != null)
						{
							parentNode.InsertBefore(xmlNode, syncXmlNode);
						}
						break;
				} 

				if (xmlNode is XmlElement)
				{
					parent.editor.XMLValidator.SetHTMLElementToXmlNode(htmlElement, xmlNode, documentPath);
					Common.CopyAttributesFromHTMLtoXml(htmlElement, xmlNode as XmlElement, documentPath, null);
				}
				return xmlNode;
			}

			/// <summary>
			/// Does not create a node; the anchor element and its existing XML node go through
			/// SetHTMLElementToXmlNode, the same call the full sync uses for the body, and that
			/// node is returned as the next anchor.
			/// </summary>
			private XmlNode CopyElementContentToNode(Boolean canChangeHTMLDocument)
			{
				XmlNode xmlNode = null;
				if (syncXmlNode is XmlElement)
				{
					parent.editor.XMLValidator.SetHTMLElementToXmlNode(HTMLElementInSync, syncXmlNode, documentPath);
				}
				xmlNode = syncXmlNode;
				return xmlNode;
			}

			/// <summary>
			/// Chooses anchor and method. Changed text replaces the element's own content.
			/// Otherwise the outward sibling is used: none gives the parent with Left/RightInside,
			/// a non-element gives the parent with ReplaceContent, an element gives a neighbour
			/// method. An anchor with no ID falls back to body with ReplaceContent. Fails when the
			/// anchor has no XML element.
			/// </summary>
			private Boolean PrepareNode()
			{
				if (htmlElement == null)
				{
					return false;
				}
				if (syncHtmlElement != null)
				{
					Common.ReleaseComObject(syncHtmlElement);
					syncHtmlElement = null;
				}

				createMethod = CreateElementMethod.Undefined;

				XmlElement xmlNode = null;
				if (isTextChanged)
				{
					createMethod = CreateElementMethod.ReplaceContent;
				}
				else
				{
					IHTMLDOMNode domNode = htmlElement as IHTMLDOMNode;
					IHTMLDOMNode newDomNode = toLeft ? domNode.previousSibling : domNode.nextSibling;

					if (newDomNode == null || (newDomNode.nodeType != NODE_TYPES.ELEMENT))
					{
						syncHtmlElement = htmlElement.parentElement;
						createMethod = newDomNode == null ? (toLeft ? CreateElementMethod.LeftInside : CreateElementMethod.RightInside) : CreateElementMethod.ReplaceContent;
					}
					else
					{
						syncHtmlElement = newDomNode as IHTMLElement;
						createMethod = toLeft ? CreateElementMethod.RightNeighbour : CreateElementMethod.LeftNeighbour;
					}

					if (syncHtmlElement != null && String.IsNullOrEmpty(syncHtmlElement.id))
					{
						Common.ReleaseComObject(syncHtmlElement);
						syncHtmlElement = null;
						IHTMLDocument2 htmlDocument = htmlElement.document as IHTMLDocument2;
						if (htmlDocument != null)
						{
							syncHtmlElement = htmlDocument.body;
							createMethod = CreateElementMethod.ReplaceContent;
							Common.ReleaseComObject(htmlDocument);
						}
					}
				}

				if (Common.TryGetXmlElement(xmlDocument, out xmlNode, HTMLElementInSync))
				{
					syncXmlNode = xmlNode;

					xmlNodeID = xmlNode.GetAttribute(Const.IDs.ID);
					return true;
				}
				else
				{
					AssertTrue(false);
				}
				return false;
			}

			/// <summary>
			/// Walks siblings away from the current element, inserting an XML text node for each
			/// HTML text node next to the last inserted node. The first non-text sibling becomes
			/// the current element with node as its anchor; running out of siblings clears the
			/// element and returns false.
			/// </summary>
			private Boolean PrepareBoundNode(XmlNode xmlNode)
			{
				XmlNode node = xmlNode;
				IHTMLDOMNode domNode = htmlElement as IHTMLDOMNode;
				Boolean stop = false;
				while (!stop)
				{
					IHTMLDOMNode newDomNode = (toLeft) ? domNode.nextSibling : domNode.previousSibling;
					// The starting node is released as the walk leaves it, which also releases the
					// reference held in htmlElement.
					Common.ReleaseComObject(domNode);
					domNode = newDomNode;

					if (newDomNode == null)
					{
						break;
					}

					if (newDomNode.nodeType == NODE_TYPES.TEXT)
					{
						if (newDomNode.nodeValue != null)
						{
							XmlNode textNode = xmlDocument.CreateNode(XmlNodeType.Text, "text", "");
							textNode.Value = (String)newDomNode.nodeValue;

							XmlNode parentNode = node.ParentNode;
							AssertTrue(parentNode != null);

							if (toLeft)
							{
								parentNode.InsertAfter(textNode, node);
							}
							else
							{
								parentNode.InsertBefore(textNode, node);
							}
							node = textNode;
						}
					}
					else
					{
						stop = true;
					}
				}

				if (stop)
				{
					htmlElement = domNode as IHTMLElement;
					if (syncHtmlElement != null)
					{
						Common.ReleaseComObject(syncHtmlElement);
						syncHtmlElement = null;
					}
					syncXmlNode = node;
					createMethod = toLeft ? CreateElementMethod.RightNeighbour : CreateElementMethod.LeftNeighbour;
					return true;
				}
				else if (domNode != null)
				{
					Common.ReleaseComObject(domNode);
				}
				htmlElement = null;
				syncHtmlElement = null;
				return false;
			}

			/// <summary>
			/// Decides whether the walk may continue given where the current element lies relative
			/// to the other boundary. On Equal with the other side replacing content, its anchor
			/// and method are adopted so the final step fills that content. Any other position
			/// throws.
			/// </summary>
			private Boolean PrepareBoundNode(SyncElement syncElement)
			{
				ElementComparePosition compareResult = Common.CompareElements(markupServices, htmlElement, syncElement.HTMLElement);
				switch (compareResult)
				{
					case ElementComparePosition.Left:
						return toLeft;		// opened tag and unclosed tag

					case ElementComparePosition.Equal:
						if (syncElement.CreateMethod == CreateElementMethod.ReplaceContent)
						{
							syncXmlNode = syncElement.XmlNodeInSync;
							createMethod = CreateElementMethod.ReplaceContent;
						}
						return true;

					case ElementComparePosition.Right:
						return !toLeft;		// closed tag and unopened tag

					default:
						AssertTrue(false);
						break;
				}
				return false;
			}

			private void ReleaseObjects()
			{
				if (htmlElement != null)
				{
					Common.ReleaseComObject(htmlElement);
				}
				if (syncHtmlElement != null)
				{
					Common.ReleaseComObject(syncHtmlElement);
				}
			}
		}

		/// <summary>
		/// Throws rather than asserting, so every failed check aborts the sync with SyncException.
		/// </summary>
		private static void AssertTrue(Boolean success)
		{
			if (!success)
			{
				throw new SyncException();
			}
		}

		/// <summary>
		/// Handles only the nodes whose IsComment equals mustRemoveComment; Remove deletes a node,
		/// otherwise its children are cleared.
		/// </summary>
		private void RemoveDirtyComments(List<DirtyNode> dirtyNodes, Boolean mustRemoveComment)
		{
			foreach (DirtyNode commentContent in dirtyNodes)
			{
				if (commentContent.IsComment == mustRemoveComment)
				{
					if (commentContent.Remove)
					{
						XmlNodeHelper.RemoveNode(commentContent.Node);
					}
					else
					{
						commentContent.Node.InnerXml = "";		// clear body of comment element
					}
				}
			}
		}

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

		/// <summary>
		/// Boundary anchors that replace content are queued to be emptied; unless one action covers
		/// everything, XML siblings between the two anchors are queued for removal. Example:
		/// siblings A B C D with anchors A and D queue B and C. Removal is deferred so the walk is
		/// not disturbed.
		/// </summary>
		private List<DirtyNode> GetDirtyNodes(SyncElement element1, SyncElement element2)
		{
			List<DirtyNode> dirtyNodes = new List<DirtyNode>();
			if (element1.CreateMethod == CreateElementMethod.ReplaceContent)
			{
				dirtyNodes.Add(new DirtyNode(element1.XmlNodeInSync, false, false));
			}
			if (element1.IsSingleAction)
			{
				return dirtyNodes;
			}
			if (element2.CreateMethod == CreateElementMethod.ReplaceContent)
			{
				dirtyNodes.Add(new DirtyNode(element2.XmlNodeInSync, false, false));
			}

			Boolean isLeftInside = element1.CreateMethod == CreateElementMethod.LeftInside;
			Boolean isRightInside = element2.CreateMethod == CreateElementMethod.RightInside;

			// With LeftInside the walk starts at the anchor's first child; with RightInside every
			// following sibling is taken up to the end of the parent.
			XmlNode node = GetNextNodeToClear(element1.XmlNodeInSync, element2.XmlNodeInSync, isLeftInside, isRightInside);
			while (node != null)
			{
				XmlNode nextNode = GetNextNodeToClear(node, element2.XmlNodeInSync, false, isRightInside);
				XmlNode parentNode = node.ParentNode;
				AssertTrue(parentNode != null);

				dirtyNodes.Add(new DirtyNode(node, true, false));
				node = nextNode;
			}
			return dirtyNodes;
		}

		private XmlNode GetNextNodeToClear(XmlNode node, XmlNode ancestorAndLeftBoundNode, Boolean left, Boolean right)
		{
			XmlNode result = null;
			if (left)
			{
				result = node.FirstChild;
			}
			else
			{
				result = node.NextSibling;
			}
			if (result != null)
			{
				if (right || IsNextClearNode(result, ancestorAndLeftBoundNode))
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Stops at the right anchor itself, or at the node after it when the walk started on the
		/// right anchor.
		/// </summary>
		private Boolean IsNextClearNode(XmlNode node, XmlNode ancestorAndLeftBoundNode)
		{
			if (node == ancestorAndLeftBoundNode)
			{
				return false;
			}

			if (node.PreviousSibling == ancestorAndLeftBoundNode)
			{
				return false;
			}

			return true;
		}
	}
}
