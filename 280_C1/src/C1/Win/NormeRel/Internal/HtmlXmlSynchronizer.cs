/*
 * Keeps an XmlDocument mirror of an MSHTML editing document in step with edits made in the
 * browser. ProcessBody seeds the mirror: it gives every body element a new id from XMLValidator.c,
 * then rebuilds the XML body from the HTML body through SetElementContent. SyncRange handles one
 * edit. An attribute edit goes to UpdateAttribute. Any other edit clamps the start and end markup
 * pointers into body and turns them into two SyncPosition objects that find the XML nodes at each
 * edge. The XML nodes between the edges are queued as PendingNode items, then removed or emptied
 * while fresh XML built from the HTML is inserted. In insert mode NormalizeRange may first rewrite
 * the edited block in the browser, and then the positions are computed again in a second pass.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security.Policy;

using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// One instance serves one editor. SyncRange stores the browser field, and FixElementId,
	/// IsNameAvailable, SyncCommentMarkers, FixElementsInRange and RefreshElements read it, so they
	/// depend on SyncRange having run first.
	/// </summary>
	internal class HtmlXmlSynchronizer
	{
		/// <summary>
		/// Format slots: {0} is the tag name used for both the open and close tag, and {1}={2} and
		/// {3}={4} are attribute pairs inserted exactly as given, without added quotes.
		/// SyncCommentMarkers fills it with the anchor tag, an id and the marker class.
		/// </summary>
		private const string MarkerTemplate = @"<{0} {1}={2} {3}={4}></{0}>";
		private NormeRel editor;
		/// <summary>
		/// Code point 160, the no-break space. SetElementContent appends it where the browser shows
		/// &amp;nbsp; but the converted XML has no text.
		/// </summary>
		private readonly char nonBreakingSpace = char.ConvertFromUtf32(160).ToCharArray()[0];
		/// <summary>
		/// Reset at every FixElementsInRange call and filled lazily by IsNameAvailable, so a name
		/// check sees the document's names plus any names assigned earlier in the same pass.
		/// </summary>
		private NameRegistry nameRegistry = new NameRegistry();
		private C1WebBrowserBase browser;
		/// <summary>
		/// MakeUniqueName asks IsNameAvailable only when it is given Unique.
		/// </summary>
		private enum NameCheckMode
		{
			Unique
		}

		public HtmlXmlSynchronizer(NormeRel editor)
		{
			this.editor = editor;
		}

		/// <summary>
		/// Returns with no change when the browser has no body. It throws HtmlEditException through
		/// Ensure unless the XML holds exactly one body element.
		/// </summary>
		public void ProcessBody(C1WebBrowserBase webBrowser, System.Xml.XmlDocument xmlDocument)
		{
			IHTMLDocument2 document = webBrowser.Document;

			IHTMLElement body = document.body;
			if (body == null)
			{
				return;
			}

			// body.all lists every descendant, not only direct children, so nested elements get
			// ids too. Any existing id is overwritten.
			IHTMLElementCollection elements = body.all as IHTMLElementCollection;
			foreach (IHTMLElement element in elements)
			{
				element.id = this.editor.XMLValidator.c();
				ComHelper.b(element);
			}
			ComHelper.b(elements);

			System.Xml.XmlNodeList bodies = xmlDocument.GetElementsByTagName("body");
			Ensure(bodies.Count == 1);
			if (bodies.Count != 1)
			{
				return;
			}

			// The value PathResolver.a derives from the document URL is the base URL for the
			// converter; UpdateAttribute and SyncPosition derive it the same way.
			this.SetElementContent(body, bodies[0], PathResolver.a(document.url, false));
			ComHelper.b(body);
		}

		/// <summary>
		/// Mirrors one edit described by args into the XML. When args.Element is set the edit is an
		/// attribute change and only UpdateAttribute runs. Otherwise pasted comes back true only
		/// when insert mode led NormalizeRange to paste validated HTML into the browser.
		/// </summary>
		public void SyncRange(C1WebBrowserBase webBrowser, System.Xml.XmlDocument xmlDocument, MarkupEditArgs args, out bool pasted)
		{
			this.browser = webBrowser;

			IHTMLDocument2 document = webBrowser.Document;

			pasted = false;
			if (args.Element != null)
			{
				this.UpdateAttribute(document, xmlDocument, args);
				return;
			}

			SyncPosition start = null;
			SyncPosition end = null;
			List<PendingNode> pending = new List<PendingNode>();

			// Pass 0 measures the range. If NormalizeRange pasted new HTML, the pointers now span
			// different elements, so pass 1 rebuilds both positions and the node list. Without a
			// paste the loop ends after pass 0.
			for (int pass = 0; pass <= 1; pass++)
			{
				this.ClampToBody(webBrowser.Document, args);
				start = this.CreatePosition(webBrowser, xmlDocument, args.StartPointer, true);
				end = this.CreatePosition(webBrowser, xmlDocument, args.EndPointer, false);
				bool valid = start.Reconcile(end);
				Ensure(valid);
				if (!valid)
				{
					throw new HtmlEditException();
				}
				// Final entries come from SyncCommentMarkers during pass 0. They are carried into
				// the rebuilt list so their removal is not lost when pass 1 recomputes the nodes
				// between the positions.
				List<PendingNode> finalNodes = pending.FindAll(delegate(PendingNode item) { return item.IsFinal; });
				pending = this.CollectNodesBetween(start, end);
				pending.AddRange(finalNodes);
				if (pass == 0)
				{
					pasted = args.InsertMode && this.NormalizeRange(document, xmlDocument, args, pending);
					this.RefreshElements(document, args);
					if (!pasted)
					{
						break;
					}
				}
			}

			if (pasted)
			{
				args.Owner.c();
			}

			// The order matters. Non-final entries are removed or emptied first, then the start
			// position inserts or updates XML nodes while walking toward end, and the final
			// entries are handled last. Both positions are released at the end.
			this.ApplyPendingNodes(pending, false);
			start.ApplyChanges(end, args.InsertMode);
			this.ApplyPendingNodes(pending, true);
			start.Release();
			end.Release();
		}

		/// <summary>
		/// Mirrors an attribute edit on args.Element into its XML element. A change to id is
		/// ignored except on html, head and body. An img first loses style sizes that duplicate its
		/// width or height attributes.
		/// </summary>
		private void UpdateAttribute(IHTMLDocument2 document, System.Xml.XmlDocument xmlDocument, MarkupEditArgs args)
		{
			if (args.Element == null)
			{
				return;
			}

			string tagName = args.Element.tagName.ToLowerInvariant();
			if (!string.IsNullOrEmpty(args.ElementName) && args.ElementName.ToLowerInvariant() == "id" && tagName != "html" && tagName != "head" && tagName != "body")
			{
				return;
			}
			if (tagName == "img")
			{
				this.RemoveDuplicateImageSize(args.Element);
			}

			System.Xml.XmlElement node = null;
			// Nothing happens when ComHelper.a finds no XML element for the HTML element.
			ComHelper.a(xmlDocument, out node, args.Element, false);
			if (node != null)
			{
				// The name is cut at the first dot, so an edit named "Style.width" is checked and
				// applied as "style". The element's rule from XMLValidator.a(node.Name) decides
				// whether ComHelper.a or ComHelper.c is called with that name.
				int dot = args.ElementName.IndexOf(@".");
				string attributeName = dot >= 0 ? args.ElementName.Substring(0, dot) : args.ElementName;
				attributeName = attributeName.ToLowerInvariant();
				if (this.editor.XMLValidator.a(node.Name).a(attributeName, ComHelper.a(args.Element, attributeName)))
				{
					ComHelper.a(args.Element, node, PathResolver.a(document.url, false), attributeName);
				}
				else
				{
					ComHelper.c(args.Element, attributeName);
				}
			}
		}

		/// <summary>
		/// Moves any pointer that lies outside body to the nearest edge of body's content.
		/// Adjacency 1 is just after body's start tag and 2 is just before its end tag. For
		/// example, a start pointer sitting in head ends up at the start of body content. A missing
		/// body or a failed pointer creation leaves args unchanged.
		/// </summary>
		private void ClampToBody(IHTMLDocument2 document, MarkupEditArgs args)
		{
			IHTMLElement body = document.body;
			if (body == null)
			{
				return;
			}

			IMarkupServices markupServices = document as IMarkupServices;
			IMarkupPointer pointer;
			markupServices.CreateMarkupPointer(out pointer);
			if (pointer == null)
			{
				return;
			}

			pointer.MoveAdjacentToElement(body, 1);
			bool isLeft;
			args.StartPointer.IsLeftOf(pointer, out isLeft);
			if (isLeft)
			{
				args.StartPointer.MoveToPointer(pointer);
			}
			args.EndPointer.IsLeftOf(pointer, out isLeft);
			if (isLeft)
			{
				args.EndPointer.MoveToPointer(pointer);
			}

			pointer.MoveAdjacentToElement(body, 2);
			bool isRight;
			args.StartPointer.IsRightOf(pointer, out isRight);
			if (isRight)
			{
				args.StartPointer.MoveToPointer(pointer);
			}
			args.EndPointer.IsRightOf(pointer, out isRight);
			if (isRight)
			{
				args.EndPointer.MoveToPointer(pointer);
			}

			ComHelper.b(pointer);
			ComHelper.b(body);
		}

		/// <summary>
		/// Returns whether the edited block was replaced in the browser by validated HTML. The
		/// range's elements get id and name fixes. GetBlockRange then widens the edit to whole
		/// blocks, XMLValidator.a validates that HTML, and a reported change is pasted back over
		/// the block.
		/// </summary>
		private bool NormalizeRange(IHTMLDocument2 document, System.Xml.XmlDocument xmlDocument, MarkupEditArgs args, List<PendingNode> pending)
		{
			bool pasted = false;

			IHTMLTxtRange range = ComHelper.d(document);
			IMarkupServices markupServices = document as IMarkupServices;
			markupServices.MoveRangeToPointers(args.StartPointer, args.EndPointer, range);
			// Only silent edits are checked for a stray tilde.
			if (args.IsSilent)
			{
				this.RemoveStrayTilde(range);
			}
			string rangeHtml = range.htmlText;
			IHTMLElement parent = range.parentElement();
			string parentTag = parent.tagName.ToLowerInvariant();
			bool isCommentPart = CommentDesigner.IsCommentPart(parent);
			ComHelper.b(parent);

			// This runs before the early return, so comment markers are kept in step even for
			// plain text edits. It may add final entries to pending.
			this.SyncCommentMarkers(document, xmlDocument, pending);

			// Non-empty range HTML that fails ComHelper.j, inside an element that can hold text,
			// is not body and is not part of a comment, needs no block rewrite; the method returns
			// false here.
			if (!string.IsNullOrEmpty(rangeHtml) && !ComHelper.j(rangeHtml) && this.editor.ElementCanContainText(parentTag) && parentTag != @"body" && !isCommentPart)
			{
				ComHelper.b(range);
				return false;
			}

			this.FixElementsInRange(range, false, args.IsNested);
			ComHelper.b(range);

			bool isBody;
			string blockHtml;
			IHTMLTxtRange blockRange = this.GetBlockRange(document, args, out isBody, out blockHtml);

			parent = blockRange.parentElement();
			parentTag = parent.tagName.ToLowerInvariant();
			ComHelper.b(parent);
			if (!isBody)
			{
				// A block whose parent is body, a block container or a paragraph is validated as
				// body content by wrapping it in a body element.
				if (parentTag == "body" || this.editor.IsBlockContainerElement(parentTag) || this.editor.IsParagraphElement(parentTag))
				{
					isBody = true;
					blockHtml = "<body>" + blockHtml + "</body>";
				}
			}
			string validHtml = this.editor.XMLValidator.a(blockHtml, isBody, out pasted);

			IHTMLElement blockParent = blockRange.parentElement();
			IHTMLTableCell cell = blockParent as IHTMLTableCell;

			// An emptied table cell gets a paragraph holding &nbsp; with a fresh id, and this
			// counts as a paste so the cell keeps editable content.
			if (cell != null && string.IsNullOrEmpty(blockHtml) && string.IsNullOrEmpty(blockParent.innerHTML))
			{
				pasted = true;
				validHtml = string.Format(@"<p {0}=""{1}"">&nbsp;</p>", XhtmlConstants.MarkupNames.IdAttribute, this.editor.XMLValidator.c());
			}

			ComHelper.b(blockParent);
			if (pasted)
			{
				// The edit pointers are moved onto the block before the paste. ComHelper.a is then
				// handed the range and both pointers, and the pasted elements go through
				// FixElementsInRange with names kept and no path resolution.
				markupServices.MovePointersToRange(blockRange, args.StartPointer, args.EndPointer);
				try
				{
					CaretTracker caret = new CaretTracker(document);
					blockRange.pasteHTML(validHtml);
					caret.EnsureCaretVisible();

					ComHelper.a(document, blockRange, args.StartPointer, args.EndPointer);
					this.FixElementsInRange(blockRange, true, false);
				}
				catch 
				{
					// Any failure while pasting surfaces as HtmlEditException, the type that
					// SyncRange and Ensure also throw.
					throw new HtmlEditException();
				}
			}
			ComHelper.b(blockRange);

			return pasted;
		}

		/// <summary>
		/// Deletes one '~' from the range when its text has a line break followed by '~' and the
		/// clipboard text does not, so a tilde line that is also on the clipboard is left alone.
		/// </summary>
		private void RemoveStrayTilde(IHTMLTxtRange range)
		{
			string text = range.text;
			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			if (text.Contains("\r\n~") && !Clipboard.GetText().Contains("\r\n~"))
			{
				// determine real end coordinates
				IHTMLTxtRange search = range.duplicate();
				// The search starts from the range end. For each '~' still inside the range, the
				// text from it to the range end is checked. The first '~' whose tail holds no line
				// break followed by '~' is deleted by pasting empty HTML. The loop stops when no
				// '~' is found or the match leaves the range.
				search.collapse(false);

				bool found = false;
				while (!found)
				{
					if (!search.findText("~", 1, 1) || !range.inRange(search))
					{
						break;
					}
					IHTMLTxtRange tail = search.duplicate();
					tail.setEndPoint(@"EndToEnd", range);
					text = tail.text;
					if (!text.Contains("\r\n~"))
					{
						found = true;
					}
					else
					{
						search.collapse(true);
					}
					ComHelper.b(tail);
				}

				if (found)
				{
					search.pasteHTML("");
				}
				ComHelper.b(search);
			}
		}

		/// <summary>
		/// Walks the elements ComHelper.a returns for the range. When FixElementId returns true,
		/// the element gets no more work. With keepNames false, named a and bookmark elements are
		/// given a name unique in the document. With resolvePaths true, img sources and object
		/// markup are rewritten. Every img that remains then loses style sizes duplicated by its
		/// attributes.
		/// </summary>
		private void FixElementsInRange(IHTMLTxtRange range, bool keepNames, bool resolvePaths)
		{
			// Clearing the registry makes the first name check of this call reload all names from
			// the document.
			this.nameRegistry.Reset();

			foreach (IHTMLElement element in ComHelper.a(this.browser.Document, range))
			{
				if (!this.FixElementId(element))
				{
					if (!keepNames)
					{
						if (string.Compare(element.tagName, @"a", true) == 0 || string.Compare(element.tagName, XhtmlConstants.CustomTagNames.BookmarkTag, true) == 0)
						{
							string name = element.getAttribute("name", 0) as string;
							if (!string.IsNullOrEmpty(name))
							{
								string uniqueName = this.MakeUniqueName(element, NameCheckMode.Unique, name);
								if (uniqueName != name)
								{
									element.setAttribute("name", uniqueName, 0);
									this.nameRegistry.Register(element, uniqueName);
								}
							}
						}
					}

					string tagName = element.tagName.ToLowerInvariant();
					if (resolvePaths)
					{
						if (tagName == @"img")
						{
							this.ResolveImageSource(element);
						}
						else if (tagName == @"object")
						{
							this.NormalizeObject(element);
						}
					}
					if (tagName == @"img")
					{
						this.RemoveDuplicateImageSize(element);
					}
				}
				ComHelper.b(element);
			}
		}

		/// <summary>
		/// Keeps comment marker anchors consistent after an edit that removes XML nodes. The
		/// removed ids are the marker ids found in the pending nodes. A removed id whose anchor is
		/// no longer in the page counts as missing. Example: if an edit removed both ids of a pair
		/// but only one anchor is gone, that anchor is recreated; if both anchors are gone, the
		/// comment itself is dropped. Returns whether anything was pasted or queued.
		/// </summary>
		private bool SyncCommentMarkers(IHTMLDocument2 document, System.Xml.XmlDocument xmlDocument, List<PendingNode> pending)
		{
			bool changed = false;

			List<string> removedIds = this.CollectMarkerIds(pending);

			if (removedIds.Count > 0)
			{
				IHTMLElementCollection anchors = (this.browser.Document.body as IHTMLElement2).getElementsByTagName(XhtmlConstants.CustomTagNames.AnchorTag);

				List<string> existingIds = new List<string>();
				foreach (object anchor in anchors)
				{
					string anchorId = ((IHTMLElement)anchor).id;
					if (PathResolver.d(anchorId))
					{
						existingIds.Add(anchorId);
					}
				}

				StringBuilder leadingMarkers = new StringBuilder();
				StringBuilder trailingMarkers = new StringBuilder();
				List<string> missingIds = new List<string>(); // List of IDs to be processed
				foreach (string removedId in removedIds)
				{
					if (!existingIds.Contains(removedId))
					{
						missingIds.Add(removedId);
					}
				}

				List<string> deletedIds = new List<string>(missingIds); // List of ID's to be deleted
				List<string> commentIds = new List<string>();
				foreach (string missingId in missingIds)
				{
					// A pair partner that was removed but whose anchor still exists gets a new
					// anchor for the missing id. It is pasted at the start of body when
					// PathResolver.b accepts the id, otherwise at the end.
					string pairId = CommentDesigner.SwapMarkerPrefix(missingId);
					if (removedIds.Contains(pairId) && !deletedIds.Contains(pairId))
					{
						string marker = string.Format(MarkerTemplate, XhtmlConstants.CustomTagNames.AnchorTag, @"id", missingId, @"class", XhtmlConstants.MarkupNames.MarkerClass);
						if (PathResolver.b(missingId))
						{
							leadingMarkers.Append(marker);
						}
						else
						{
							trailingMarkers.Append(marker);
						}
					}
					else
					{
						// Otherwise the id's comment, taken from PathResolver.a, is collected
						// once, even when both marker ids lead to it.
						string commentId = PathResolver.a(missingId);
						if (!commentIds.Contains(commentId))
						{
							commentIds.Add(commentId);
						}
					}
				}

				if (leadingMarkers.Length > 0 || trailingMarkers.Length > 0)
				{
					// Both pastes use duplicates of one range from ComHelper.e, collapsed to its
					// start or its end.
					IHTMLTxtRange bodyRange = ComHelper.e(document);
					if (leadingMarkers.Length > 0)
					{
						IHTMLTxtRange startRange = bodyRange.duplicate();
						if (startRange != null)
						{
							startRange.collapse(true);
							startRange.pasteHTML(leadingMarkers.ToString());
							ComHelper.b(startRange);
							changed = true;
						}
					}
					if (trailingMarkers.Length > 0)
					{
						IHTMLTxtRange endRange = bodyRange.duplicate();
						if (endRange != null)
						{
							endRange.collapse(false);
							endRange.pasteHTML(trailingMarkers.ToString());
							ComHelper.b(endRange);
							changed = true;
						}
					}
				}
		
				if (commentIds.Count > 0)
				{
					foreach (string commentId in commentIds)
					{
						IHTMLElement comment = ComHelper.a(document, commentId);
						if (comment != null)
						{
							ComHelper.c(comment);
							ComHelper.b(comment);
							// Each comment's XML node is queued as a final element entry, so it is
							// removed only after SyncPosition.ApplyChanges has run.
							pending.Add(new PendingNode(PathResolver.a(xmlDocument, commentId), true, true));
						}
					}

					IHTMLElement container = ComHelper.a(document, XhtmlConstants.MarkupNames.CommentContainer);
					if (container != null)
					{
						IHTMLElementCollection children = container.children as IHTMLElementCollection;
						if (children != null)
						{
							// The comment container is dropped too once it has no child elements
							// left.
							if (children.length == 0)
							{
								ComHelper.c(container);
								pending.Add(new PendingNode(PathResolver.a(xmlDocument, XhtmlConstants.MarkupNames.CommentContainer), true, true));
							}
							ComHelper.b(children);
						}
						ComHelper.b(container);
					}
					changed = true;
				}
			}
			return changed;
		}

		/// <summary>
		/// Gathers every id that PathResolver.d accepts, from each pending node and depth first
		/// from all of its descendants. Duplicates are not removed.
		/// </summary>
		private List<string> CollectMarkerIds(List<PendingNode> pending)
		{
			List<string> ids = new List<string>();
			foreach (PendingNode item in pending)
			{
				string id = XhtmlDomHelpers.GetAttributeValue(item.Node, "id");
				if (PathResolver.d(id))
				{
					ids.Add(id);
				}
				ids.AddRange(this.CollectMarkerIds(item.Node));
			}
			return ids;
		}

		/// <summary>
		/// Recurses through every child node in document order, adding the accepted ids of each
		/// child before those of its descendants.
		/// </summary>
		private List<string> CollectMarkerIds(System.Xml.XmlNode node)
		{
			List<string> ids = new List<string>();
			foreach (System.Xml.XmlNode child in node)
			{
				string id = XhtmlDomHelpers.GetAttributeValue(child, "id");
				if (PathResolver.d(id))
				{
					ids.Add(id);
				}
				ids.AddRange(this.CollectMarkerIds(child));
			}
			return ids;
		}

		/// <summary>
		/// ComHelper.a sets baseName and counter by reference. The first candidate is the name
		/// itself, so a free name comes back unchanged. After that, candidates are baseName
		/// followed by the growing counter. For example, with baseName "note" and counter 0, a
		/// taken name leads to "note1", then "note2", until IsNameAvailable accepts one.
		/// </summary>
		private string MakeUniqueName(IHTMLElement element, NameCheckMode mode, string name)
		{
			string candidate = name;
			string baseName = name;
			int counter = 0;
			ComHelper.a(ref baseName, ref counter);

			bool available = false;
			while (!available)
			{
				if (mode == NameCheckMode.Unique)
				{
					available = this.IsNameAvailable(element, candidate);
				}
				if (!available)
				{
					counter++;
					candidate = baseName + counter;
				}
			}

			return candidate;
		}

		/// <summary>
		/// Returns true only when the element was passed to ComHelper.c. That happens when its id
		/// is empty or duplicated and PathResolver.d accepts that id. In the other cases an empty
		/// or duplicated id is replaced by a fresh one from XMLValidator.c.
		/// </summary>
		private bool FixElementId(IHTMLElement element)
		{
			bool removed = false;

			string id = element.id;
			bool needsFix = false;
			if (string.IsNullOrEmpty(id))
			{
				needsFix = true;
			}
			else
			{
				IHTMLDocument3 document = this.browser.Document as IHTMLDocument3;
				if (document == null)
				{
					return false;
				}
				// temporarily remove the proprietary XML ID
				element.removeAttribute(XhtmlConstants.MarkupNames.IdAttribute, 0);

				// If the lookup returns a different element, the id is duplicated and is fixed
				// below with the attribute still removed. Otherwise the same id is written back.
				IHTMLElement other = document.getElementById(id);
				if (other != null && other != element)
				{
					needsFix = true;
					ComHelper.b(other);
				}
				else
				{
					element.setAttribute(XhtmlConstants.MarkupNames.IdAttribute, id, 0);
				}
			}

			if (needsFix)
			{
				if (PathResolver.d(id))
				{
					ComHelper.c(element);
					removed = true;
				}
				else
				{
					element.setAttribute(XhtmlConstants.MarkupNames.IdAttribute, this.editor.XMLValidator.c(), 0);
				}
			}

			return removed;
		}

		/// <summary>
		/// On the first call after NameRegistry.Reset, it registers the lowercased name of every a
		/// and bookmark element in the document. Later calls reuse that list, plus the names
		/// FixElementsInRange registers. A name counts as free when no entry has it or when the
		/// entry belongs to this element.
		/// </summary>
		private bool IsNameAvailable(IHTMLElement element, string name)
		{
			if (this.nameRegistry.IsInactive())
			{
				this.nameRegistry.Activate();

				IHTMLDocument3 document = this.browser.Document as IHTMLDocument3;
				if (document == null)
				{
					return true;
				}

				for (int pass = 0; pass < 2; pass++)
				{
					IHTMLElementCollection elements = document.getElementsByTagName((pass == 0 ? @"a" : XhtmlConstants.CustomTagNames.BookmarkTag)) as IHTMLElementCollection;
					if (elements == null)
					{
						return true;
					}

					foreach (IHTMLElement item in elements)
					{
						object value = item.getAttribute(@"name", 0);
						string itemName = (value != null ? (string)value : "").ToLowerInvariant();
						this.nameRegistry.Register(item, itemName);
						ComHelper.b(item);
					}
					ComHelper.b(elements);
				}
			}

			return this.nameRegistry.IsAvailable(element, name);
		}

		/// <summary>
		/// Rewrites src with PathResolver.a using the editor's project, media and document paths. A
		/// null result leaves src unchanged.
		/// </summary>
		private void ResolveImageSource(IHTMLElement element)
		{
			IHTMLImgElement image = element as IHTMLImgElement;
			if (image == null)
			{
				return;
			}
			string source = PathResolver.a(image.src, this.editor.ProjectPath, this.editor.MediaPath, this.editor.DocPath);
			if (source != null)
			{
				image.src = source;
			}
		}

		/// <summary>
		/// Takes the element's HTML from a range built by ComHelper.a with boundaries
		/// ElementBoundary.a and ElementBoundary.d. That HTML is replaced by XMLValidator.d's
		/// output unless the output is null.
		/// </summary>
		private void NormalizeObject(IHTMLElement element)
		{
			IHTMLTxtRange range = ComHelper.a(element.document as IHTMLDocument2, element, ElementBoundary.a, ElementBoundary.d);
			string html = this.editor.XMLValidator.d(range.htmlText);
			if (html != null)
			{
				range.pasteHTML(html);
			}
		}

		/// <summary>
		/// When a width attribute (read by ComHelper.a) is present and the inline style also sets a
		/// positive int or non-empty string width, the style width is removed. Height is handled
		/// the same way. Example: an img with width=100 and style width 50px keeps width=100 and
		/// loses the style width.
		/// </summary>
		private void RemoveDuplicateImageSize(IHTMLElement element)
		{
			IHTMLStyle style = element.style;
			if (style != null)
			{
				string widthAttribute = ComHelper.a(element, "width", true);
				string heightAttribute = ComHelper.a(element, "height", true);
				object width = style.width;
				object height = style.height;
				if (!string.IsNullOrEmpty(widthAttribute) && width != null)
				{
					if (((width is int) && (int)width > 0) || ((width is string) && (width as string) != ""))
					{
						style.removeAttribute("width", 0);
					}
				}
				if (!string.IsNullOrEmpty(heightAttribute) && height != null)
				{
					if (((height is int) && (int)height > 0) || ((height is string) && (height as string) != ""))
					{
						style.removeAttribute("height", 0);
					}
				}

				ComHelper.b(style);
			}
		}

		/// <summary>
		/// Calls browser.a for each element that ComHelper.a returns for the range between the edit
		/// pointers.
		/// </summary>
		private void RefreshElements(IHTMLDocument2 document, MarkupEditArgs args)
		{
			IHTMLDocument2 browserDocument = this.browser.Document;
			IMarkupServices markupServices = document as IMarkupServices;
			IHTMLTxtRange range = ComHelper.d(document);
			markupServices.MoveRangeToPointers(args.StartPointer, args.EndPointer, range);
			
			foreach (IHTMLElement element in ComHelper.a(browserDocument, range))
			{
				this.browser.a(element);
				ComHelper.b(element);
			}		
		}

		/// <summary>
		/// Widens the edit to whole blocks. For each pointer, the element on its outer side, or its
		/// scope when there is none, is raised to a block by GetBlockElement; ComHelper.a orders
		/// the two blocks as first and last. When GetListParent reports list items, their parent
		/// replaces both. The caller owns the returned range; every element gathered along the way
		/// goes to ComHelper.b, with checks so the same reference is not passed twice.
		/// </summary>
		private IHTMLTxtRange GetBlockRange(IHTMLDocument2 document, MarkupEditArgs args, out bool isBody, out string html)
		{
			MARKUP_CONTEXT_TYPE leftContext;
			string leftText = null;
			int leftLength = -1;
			IHTMLElement leftElement;
			args.StartPointer.Left(false, out leftContext, out leftElement, ref leftLength, out leftText);
			if (leftElement == null)
			{
				args.StartPointer.CurrentScope(out leftElement);
			}

			MARKUP_CONTEXT_TYPE rightContext;
			string rightText = null;
			int rightLength = -1;
			IHTMLElement rightElement;
			args.EndPointer.Right(false, out rightContext, out rightElement, ref rightLength, out rightText);
			if (rightElement == null)
			{
				args.EndPointer.CurrentScope(out rightElement);
			}

			IMarkupServices markupServices = document as IMarkupServices;
			IHTMLElement startBlock = this.GetBlockElement(this.editor, leftElement);
			IHTMLElement endBlock = this.GetBlockElement(this.editor, rightElement);

			IHTMLElement first, last;
			ComHelper.a(startBlock, endBlock, out first, out last);
			
			IHTMLElement listParent = this.GetListParent(first, last);
			if (listParent != null)
			{
				if (first != startBlock)
				{
					ComHelper.b(first);
				}
				if (last != endBlock)
				{
					ComHelper.b(last);
				}
				first = listParent;
				last = listParent;
			}

			IHTMLTxtRange range = ComHelper.d(document);
			IMarkupPointer startPointer;
			markupServices.CreateMarkupPointer(out startPointer);
			IMarkupPointer endPointer;
			markupServices.CreateMarkupPointer(out endPointer);

			// A body result selects only body's content (adjacency 1 to 2) and returns body's
			// outerHTML. Any other result spans from before first to after last (0 to 3) and
			// returns the range's htmlText.
			isBody = first.tagName.ToLowerInvariant() == @"body";
			startPointer.MoveAdjacentToElement(first, isBody ? 1 : 0);
			endPointer.MoveAdjacentToElement(last, isBody ? 2 : 3);

			markupServices.MoveRangeToPointers(startPointer, endPointer, range);

			// Check to consider additional cases of invalid MarkupPointers
			// positions, e.g. an invalid element cells traversing order (parented by body and not by table)
			if (!isBody)
			{
				ExpandToTableCell(range, document, args);
			}

			html = isBody ? first.outerHTML : range.htmlText;

			ComHelper.b(startPointer);
			ComHelper.b(endPointer);

			if (listParent != null)
			{
				ComHelper.b(listParent);
			}
			else
			{
				if (first != startBlock)
				{
					ComHelper.b(first);
				}
				if (last != endBlock)
				{
					ComHelper.b(last);
				}
			}
			if (startBlock != leftElement)
			{
				ComHelper.b(startBlock);
			}
			if (endBlock != rightElement)
			{
				ComHelper.b(endBlock);
			}
			ComHelper.b(leftElement);
			ComHelper.b(rightElement);

			return range;
		}

		/// <summary>
		/// Finds the nearest table cell enclosing the edit pointers. When that cell's content lies
		/// inside the block range, the block range is cut down to exactly the cell content
		/// (adjacency 1 to 2). With no enclosing cell the range is unchanged.
		/// </summary>
		private void ExpandToTableCell(IHTMLTxtRange range, IHTMLDocument2 document, MarkupEditArgs args)
		{
			IMarkupServices markupServices = document as IMarkupServices;

			IHTMLTxtRange editRange = ComHelper.d(document);
			markupServices.MoveRangeToPointers(args.StartPointer, args.EndPointer, editRange);
			IHTMLElement cell = editRange.parentElement();

			while (cell != null)
			{
				if (cell is IHTMLTableCell)
				{
					break;
				}
				IHTMLElement previous = cell;
				cell = cell.parentElement;
				ComHelper.b(previous);
			}
			
			if (cell != null)
			{
				IMarkupPointer cellStart;
				markupServices.CreateMarkupPointer(out cellStart);
				IMarkupPointer cellEnd;
				markupServices.CreateMarkupPointer(out cellEnd);

				cellStart.MoveAdjacentToElement(cell, 1);
				cellEnd.MoveAdjacentToElement(cell, 2);

				markupServices.MoveRangeToPointers(cellStart, cellEnd, editRange);
				if (range.inRange(editRange))
				{
					markupServices.MoveRangeToPointers(cellStart, cellEnd, range);
				}

				ComHelper.b(cellStart);
				ComHelper.b(cellEnd);
				ComHelper.b(cell);
			}

			ComHelper.b(editRange);
		}

		/// <summary>
		/// Returns first's parent when last is an li or a comment box, or when an li appears among
		/// the siblings from first up to, but not including, last. Otherwise it returns null. The
		/// walk follows nextSibling, so it finds only li elements that are siblings of first.
		/// </summary>
		private IHTMLElement GetListParent(IHTMLElement first, IHTMLElement last)
		{
			bool isList = last.tagName.ToLowerInvariant() == @"li" || CommentDesigner.IsCommentBox(last);

			if (!isList)
			{
				IHTMLDOMNode current = first as IHTMLDOMNode;
				{
					IHTMLDOMNode stop = last as IHTMLDOMNode;
					for (; current != null && current != stop; )
					{
						IHTMLElement currentElement = current as IHTMLElement;
						if (currentElement != null && currentElement.tagName.ToLowerInvariant() == @"li")
						{
							isList = true;
							break;
						}
						IHTMLDOMNode next = current.nextSibling;
						if (current != first)
						{
							ComHelper.b(current);
						}
						current = next;
					}
				}
				if (current != null && current != first)
				{
					ComHelper.b(current);
				}
			}
			if (isList)
			{
				return first.parentElement;
			}

			return null;
		}

		/// <summary>
		/// Builds the XML work list between the two positions. A position in mode e adds its own
		/// node as a non-element entry, which is emptied rather than removed. A completed start
		/// queues nothing more. Otherwise the walk starts at start's first child in mode a, or at
		/// its next sibling, and stops before end's node. In end mode b it takes every later
		/// sibling.
		/// </summary>
		private List<PendingNode> CollectNodesBetween(SyncPosition start, SyncPosition end)
		{
			List<PendingNode> pending = new List<PendingNode>();
			
			if (start.Mode == InsertMode.e)
			{
				pending.Add(new PendingNode(start.Node, false, false));
			}
			if (start.IsCompleted)
			{
				return pending;
			}

			if (end.Mode == InsertMode.e)
			{
				pending.Add(new PendingNode(end.Node, false, false));
			}

			bool fromFirstChild = start.Mode == InsertMode.a;
			bool includeAll = end.Mode == InsertMode.b;
			System.Xml.XmlNode current = this.GetNextNode(start.Node, end.Node, fromFirstChild, includeAll);
			while (current != null)
			{
				System.Xml.XmlNode next = this.GetNextNode(current, end.Node, false, includeAll);

				Ensure(current.ParentNode != null);
				pending.Add(new PendingNode(current, true, false));
				current = next;
			}

			return pending;
		}

		/// <summary>
		/// Handles only entries whose IsFinal matches the flag. Element entries are removed through
		/// XhtmlDomHelpers.RemoveNodeAndNormalize; the others stay in place with their content
		/// cleared.
		/// </summary>
		private void ApplyPendingNodes(List<PendingNode> pending, bool isFinal)
		{
			foreach (PendingNode item in pending)
			{
				if (item.IsFinal == isFinal)
				{
					if (item.IsElement)
					{
						XhtmlDomHelpers.RemoveNodeAndNormalize(item.Node);
					}
					else
					{
						item.Node.InnerXml = "";
					}
				}
			}
		}

		/// <summary>
		/// Steps to node's first child or to its next sibling. It returns null when there is none,
		/// or when IsBeforeEnd rejects the step and includeAll is false.
		/// </summary>
		private System.Xml.XmlNode GetNextNode(System.Xml.XmlNode node, System.Xml.XmlNode endNode, bool firstChild, bool includeAll)
		{
			System.Xml.XmlNode next = null;
			if (firstChild)
			{
				next = node.FirstChild;
			}
			else
			{
				next = node.NextSibling;
			}

			if (next != null)
			{
				if (includeAll || this.IsBeforeEnd(next, endNode))
				{
					return next;
				}
			}

			return null;
		}

		/// <summary>
		/// Rejects endNode itself and the sibling right after it. Example: with siblings A, B, C
		/// and endNode B, A passes while B and C fail.
		/// </summary>
		private bool IsBeforeEnd(System.Xml.XmlNode node, System.Xml.XmlNode endNode)
		{
			if (node == endNode)
			{
				return false;
			}

			if (node.PreviousSibling == endNode)
			{
				return false;
			}

			return true;
		}

    	/// <summary>
    	/// Looks across the pointer toward the inside of the range: rightward for start, leftward
    	/// for end. Text, or a missing element, falls back to the pointer's enclosing scope. The
    	/// position is locked when the neighbor is text or a scope exit, which makes Locate choose
    	/// mode e, so the enclosing node is updated instead of a new node being inserted beside it.
    	/// </summary>
    	private SyncPosition CreatePosition(C1WebBrowserBase webBrowser, System.Xml.XmlDocument xmlDocument, IMarkupPointer pointer, bool isStart)
		{
			MARKUP_CONTEXT_TYPE context;
			string text = null;
			int length = -1;
			IHTMLElement element = null;
			int result = isStart ? pointer.Right(false, out context, out element, ref length, out text) : pointer.Left(false, out context, out element, ref length, out text);

			Ensure(result == 0);
			if (result != 0)
			{
				return null;
			}

			if (context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_None || context == MARKUP_CONTEXT_TYPE.MARKUP_CONTEXT_TYPE_Max)
			{
				return null;
			}

			if (element == null || context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text)
			{
				pointer.CurrentScope(out element);
			}

			bool isLocked = context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_Text || context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_ExitScope;

			Ensure(element != null);
			if (element == null)
			{
				return null;
			}

			return new SyncPosition(this, webBrowser, xmlDocument, element, isStart, isLocked);
		}

		/// <summary>
		/// Climbs parents from element until the editor calls the tag a block element or
		/// ComHelper.p contains it. The starting element is never passed to ComHelper.b;
		/// intermediate ones are.
		/// </summary>
		private IHTMLElement GetBlockElement(NormeRel editor, IHTMLElement element)
		{
			IHTMLElement current = element;
			string tagName = current.tagName.ToLowerInvariant();

			while (!editor.IsBlockElement(tagName) && !ComHelper.p.Contains(tagName))
			{
				IHTMLElement parent = current.parentElement;
				if (current != element)
				{
					ComHelper.b(current);
				}
				current = parent;
				tagName = current.tagName.ToLowerInvariant();
			}
			return current;
		}

		/// <summary>
		/// Replaces node's content with the converter's XML for element's outerHTML; empty HTML
		/// just clears it. ProcessBody, InsertNode and UpdateNode all build XML through this
		/// method.
		/// </summary>
		public void SetElementContent(IHTMLElement element, System.Xml.XmlNode node, string baseUrl)
		{
			string outerHtml = element.outerHTML;
			if (string.IsNullOrEmpty(outerHtml))
			{
				node.InnerXml = "";
				return;
			}

			string xml = this.editor.XMLValidator.a(outerHtml, baseUrl);
			node.InnerXml = xml;

			// An element the browser shows as &nbsp; comes out of the conversion with no text. A
			// no-break space is appended to the innermost node of its single-child chain, unless
			// that node has children, is an inline object, or is a param or option. The name check
			// in XMLValidator.b must also pass.
			if (string.IsNullOrEmpty(node.InnerText))
			{
				ElementDefinitions.ElementInfo info = this.editor.XMLValidator.a(node.Name);
				if (info != null)
				{
					if (info.e() && !info.c())
					{
						IHTMLDocument2 document = element.document as IHTMLDocument2;
						IHTMLBodyElement body = document.body as IHTMLBodyElement;
						IHTMLTxtRange range = body.createTextRange();
						range.moveToElementText(element);

						if ((range.htmlText ?? string.Empty).ToLowerInvariant().Contains("&nbsp;"))
						{
							bool addSpace = true;
							if (!string.IsNullOrEmpty(node.InnerXml))
							{
								// The walk follows first children while a node has exactly one
								// child. Example: node to x to y, where y has no children, stops
								// at y, which then gets the space if the name checks pass.
								for (; node != null && node.ChildNodes.Count == 1; node = node.FirstChild)
								{
								}
								addSpace =  node != null && node.ChildNodes.Count == 0 
									&& this.editor.XMLValidator.b(node.Name)
									&& !XhtmlDomHelpers.IsInlineObjectName(node.Name)
									&& !XhtmlDomHelpers.IsParamOrOptionName(node.Name);
							}
							if (addSpace)
							{
								node.AppendChild(node.OwnerDocument.CreateTextNode(this.nonBreakingSpace.ToString()));
							}
						}
						ComHelper.b(document);
						ComHelper.b(body);
						ComHelper.b(range);
					}
				}
			}
		}

		/// <summary>
		/// Throws HtmlEditException when condition is false; it serves as the consistency check
		/// throughout this class.
		/// </summary>
		private static void Ensure(bool condition)
		{
			if (!condition)
			{
				throw new HtmlEditException();
			}
		}

		/// <summary>
		/// One edge of an edit range. It holds the HTML element at the edge, the XML node it maps
		/// to, and a mode that tells InsertNode where new XML goes relative to that node. Reconcile
		/// must run before Node, Mode or ApplyChanges are used, because Locate sets node and mode.
		/// Release passes element and anchorElement to ComHelper.b.
		/// </summary>
		private class SyncPosition
		{
			private HtmlXmlSynchronizer owner;
			private IHTMLElement element;
			/// <summary>
			/// When set, TargetElement returns it instead of element. Locate picks it as the
			/// sibling, parent or body whose XML node is the insertion point.
			/// </summary>
			private IHTMLElement anchorElement;
			private IMarkupServices markupServices;
			private System.Xml.XmlDocument xmlDocument;
			private System.Xml.XmlNode node;
			private C1WebBrowserBase browser;
			private InsertMode mode;
			private string baseUrl;
			private string xmlId;
			private bool isStart;
			/// <summary>
			/// Locked positions get mode e in Locate, so the node is updated in place.
			/// </summary>
			private bool isLocked;
			/// <summary>
			/// Once set, ApplyChanges stops after a single step.
			/// </summary>
			private bool isCompleted;

			public SyncPosition(HtmlXmlSynchronizer owner, C1WebBrowserBase browser, System.Xml.XmlDocument xmlDocument, IHTMLElement element, bool isStart, bool isLocked)
			{
				this.owner = owner;
				this.browser = browser;
				this.markupServices = browser.Document as IMarkupServices;
				IHTMLDocument2 document = this.markupServices as IHTMLDocument2;
				this.baseUrl = PathResolver.a(document.url, false);
				this.xmlDocument = xmlDocument;
				this.element = element;
				this.isStart = isStart;
				this.isLocked = isLocked;
			}

			/// <summary>
			/// ComHelper.a orders both elements as first and last, and any element replaced that
			/// way is locked. When the elements compare as a and only one side is locked, both
			/// sides are unlocked. The other side is located only if this one succeeds. Comparing
			/// the target elements can then let this position complete, copying other's state when
			/// only other is in mode e. Returns false only when a Locate met a null element.
			/// </summary>
			public bool Reconcile(SyncPosition other)
			{
				IHTMLElement first, last;
				ComHelper.a(this.element, other.Element, out first, out last);

				if (this.element != first)
				{
					ComHelper.b(this.element);
					this.element = first;
					this.isLocked = true;
				}

				if (other.Element != last)
				{
					ComHelper.b(other.Element);
					other.Element = last;
					other.IsLocked = true;
				}

				if (this.CompareElements(other) == CompareResult.a && other.IsLocked != this.isLocked)
				{
					this.isLocked = false;
					other.IsLocked = false;
				}

				bool located = this.Locate() && other.Locate();

				switch (ComHelper.a(this.markupServices, this.TargetElement, other.TargetElement))
				{
					case CompareResult.a:
						if (this.mode == InsertMode.e)
						{
							this.isCompleted = true;
						}
						else if (other.Mode == InsertMode.e)
						{
							this.isCompleted = true;
							this.CopyFrom(other);
						}
						break;
					case CompareResult.d:
						if (this.mode == InsertMode.e)
						{
							this.isCompleted = true;
						}
						break;
					case CompareResult.e:
						if (other.Mode == InsertMode.e)
						{
							this.CopyFrom(other);
							this.isCompleted = true;
						}
						break;
				}

				return located;
			}

			public IHTMLElement Element
			{
				get
				{
					return this.element;
				}
				set
				{
					this.element = value;
				}
			}

			public IHTMLElement TargetElement
			{
				get
				{
					if (this.anchorElement != null)
					{
						return this.anchorElement;
					}
					return this.element;
				}
			}

			public System.Xml.XmlNode Node
			{
				get
				{
					return this.node;
				}
			}

			public bool IsLocked
			{
				get
				{
					return this.isLocked;
				}
				set
				{
					this.isLocked = value;
				}
			}

			public bool IsCompleted
			{
				get
				{
					return this.isCompleted;
				}
			}

			public InsertMode Mode
			{
				get
				{
					return this.mode;
				}
			}

			public CompareResult CompareElements(SyncPosition other)
			{
				return ComHelper.a(this.markupServices, this.element, other.Element);
			}

			/// <summary>
			/// Same comparison as CompareElements, but on the target elements.
			/// </summary>
			public CompareResult CompareContent(SyncPosition other)
			{
				return ComHelper.a(this.markupServices, this.TargetElement, other.TargetElement);
			}

			/// <summary>
			/// Walks from this position toward end. Each step either updates the node (mode e) or
			/// inserts new XML for element, then AdvanceOverText copies text siblings and moves to
			/// the next element. The walk stops when the position is complete, when no element
			/// follows, or when CanAdvance refuses. Mode f is the value Locate starts from before
			/// choosing one, so Ensure rejects it here.
			/// </summary>
			public void ApplyChanges(SyncPosition end, bool insertMode)
			{
				if (!this.CanAdvance(end))
				{
					return;
				}
				Ensure(this.mode != InsertMode.f);

				bool done = false;
				while (!done)
				{
					System.Xml.XmlNode current = (this.mode == InsertMode.e ? this.UpdateNode(insertMode): this.InsertNode(insertMode));
					done = this.isCompleted || !this.AdvanceOverText(current) || !this.CanAdvance(end);
				}
			}

			public void Release()
			{
				this.ReleaseElements();
			}

			/// <summary>
			/// Replaces this position's mode, node and element references with other's. Its current
			/// elements go to ComHelper.b first, and other's elements are taken through ComHelper.a
			/// with the IHTMLElement interface id.
			/// </summary>
			private void CopyFrom(SyncPosition other)
			{
				this.mode = other.mode;

				this.ReleaseElements();

				this.element = other.element == null ? null : ComHelper.a(other.element, typeof(IHTMLElement).GUID) as IHTMLElement;
				this.anchorElement = other.anchorElement == null ? null : ComHelper.a(other.anchorElement, typeof(IHTMLElement).GUID) as IHTMLElement;

				this.node = other.node;
			}

			/// <summary>
			/// Creates an XML node for element and places it by mode: a prepends it into node, b
			/// appends it into node, c inserts it after node and d inserts it before node. Comments
			/// keep their text without the delimiters. Elements get lowercased names in the
			/// document element's namespace, and their content and attributes come from
			/// SetElementContent and ComHelper.a.
			/// </summary>
			private System.Xml.XmlNode InsertNode(bool insertMode)
			{
				System.Xml.XmlNode created = null;
				
				if (this.element.tagName == "!")
				{//its a comment node				
					string content = this.element.innerHTML ?? string.Empty;
					created = this.xmlDocument.CreateComment(content.Replace("<!--", "").Replace("-->", ""));
				}
				else
				{
					created = this.xmlDocument.CreateElement(this.element.tagName.ToLowerInvariant(), this.xmlDocument.DocumentElement.NamespaceURI);
				}
				System.Xml.XmlNode parent = this.node.ParentNode;
				Ensure(parent != null);
				switch (this.mode)
				{
					case InsertMode.a:
						this.node.PrependChild(created);
						break;
					case InsertMode.b:
						this.node.AppendChild(created);
						break;
					case InsertMode.c:
						{
							if (parent != null)
							{
								parent.InsertAfter(created, this.node);
							}
							break;
						}
					case InsertMode.d:
						{
							if (parent != null)
							{
								parent.InsertBefore(created, this.node);
							}
							break;
						}
				}

				if (created is System.Xml.XmlElement)
				{
					this.owner.SetElementContent(this.element, created, this.baseUrl);
					ComHelper.a(this.element, created as System.Xml.XmlElement, this.baseUrl, null);
				}

				return created;
			}

			/// <summary>
			/// Refreshes an existing XML element's content from TargetElement. Non-element nodes
			/// are returned untouched.
			/// </summary>
			private System.Xml.XmlNode UpdateNode(bool insertMode)
			{
				if (this.node is System.Xml.XmlElement)
				{
					this.owner.SetElementContent(this.TargetElement, this.node, this.baseUrl);
				}
				return this.node;
			}

			/// <summary>
			/// Chooses the XML node and mode for this edge. A locked position uses mode e.
			/// Otherwise it checks the outer neighbor (previous for start, next for end). An
			/// element neighbor becomes the anchor with mode c for start or d for end. No neighbor
			/// makes the parent the anchor with a or b. A non-element neighbor makes the parent the
			/// anchor in mode e. Example: a start element with no previous sibling prepends into
			/// its parent's XML node.
			/// </summary>
			private bool Locate()
			{
				// return false if invalid element (node has been removed)
				if (this.element == null)
				{
					return false;
				}

				if (this.anchorElement != null)
				{
					ComHelper.b(this.anchorElement);
					this.anchorElement = null;
				}

				this.mode = InsertMode.f;
				System.Xml.XmlElement xmlElement = null;

				if (this.isLocked)
				{
					this.mode = InsertMode.e;
				}
				else
				{
					IHTMLDOMNode domNode = this.element as IHTMLDOMNode;
					IHTMLDOMNode sibling = (this.isStart ? domNode.previousSibling : domNode.nextSibling);
					if (sibling == null || sibling.nodeType != NODE_TYPES.ELEMENT)
					{
						this.anchorElement = this.element.parentElement;
						
						this.mode = sibling == null ? (this.isStart ? InsertMode.a : InsertMode.b) : InsertMode.e;
					}
					else
					{
						this.anchorElement = sibling as IHTMLElement;
						this.mode = this.isStart ? InsertMode.c : InsertMode.d;
					}

					// An anchor without an id is replaced by body in mode e, so the whole body
					// node gets updated.
					if (this.anchorElement != null && string.IsNullOrEmpty(this.anchorElement.id))
					{
						ComHelper.b(this.anchorElement);
						this.anchorElement = null;
						IHTMLDocument2 document = this.element.document as IHTMLDocument2;
						if (document != null)
						{
							this.anchorElement = document.body;
							this.mode = InsertMode.e;
							ComHelper.b(document);
						}
					}
				}

				// A TargetElement with no matching XML element makes Ensure throw.
				if (ComHelper.a(this.xmlDocument, out xmlElement, this.TargetElement))
				{
					this.node = xmlElement;
					this.xmlId = xmlElement.GetAttribute(XhtmlConstants.MarkupNames.IdAttribute);
					return true;
				}

				Ensure(false);
				return false;
			}

			/// <summary>
			/// Walks inward from element: to the next sibling for start, to the previous one for
			/// end. Each text sibling is copied into XML beside the last written node, after it
			/// going forward and before it going backward, which keeps the text in order. At the
			/// first non-text sibling, that sibling becomes element and mode becomes c or d
			/// relative to the last written node. Returns false, with element and anchor cleared,
			/// when the siblings run out.
			/// </summary>
			private bool AdvanceOverText(System.Xml.XmlNode current)
			{
				System.Xml.XmlNode lastNode = current;
				
				IHTMLDOMNode domNode = this.element as IHTMLDOMNode;
		
				bool foundElement = false;
				while (!foundElement)
				{
					IHTMLDOMNode next = this.isStart ? domNode.nextSibling : domNode.previousSibling;
					ComHelper.b(domNode);
					domNode = next;
					if (next == null)
					{
						break;
					}
					if (next.nodeType == NODE_TYPES.TEXT)
					{
						if (next.nodeValue != null)
						{
							System.Xml.XmlNode textNode = this.xmlDocument.CreateNode(System.Xml.XmlNodeType.Text, "text", "");
							textNode.Value = (string)next.nodeValue;
							System.Xml.XmlNode parent = lastNode.ParentNode;
							Ensure(parent != null);
							if (this.isStart)
							{
								parent.InsertAfter(textNode, lastNode);
							}
							else
							{
								parent.InsertBefore(textNode, lastNode);
							}
							lastNode = textNode;
						}
					}
					else
					{
						foundElement = true;
					}
				}

				if (foundElement)
				{
					this.element = domNode as IHTMLElement;
					if (this.anchorElement != null)
					{
						ComHelper.b(this.anchorElement);
						this.anchorElement = null;
					}

					this.node = lastNode;
					this.mode = this.isStart ? InsertMode.c : InsertMode.d;
					return true;
				}

				if (domNode != null)
				{
					ComHelper.b(domNode);

				}
				this.element = null;
				this.anchorElement = null;
				return false;
			}

			/// <summary>
			/// Compares element with end's element through ComHelper.a. Result c lets only a start
			/// position continue and b only an end position. Result a means the two met; if end is
			/// in mode e, this position takes end's node in mode e so that the next step updates
			/// it. Any other result throws.
			/// </summary>
			private bool CanAdvance(SyncPosition end)
			{
				switch (ComHelper.a(this.markupServices, this.element, end.Element))
				{
					case CompareResult.c:
						return this.isStart;
					case CompareResult.a:
						if (end.Mode == InsertMode.e)
						{
							this.node = end.Node;
							this.mode = InsertMode.e;
						}
						return true;
					case CompareResult.b:
						return !this.isStart;
					default:
						Ensure(false);
						return false;
				}
			}

			private void ReleaseElements()
			{
				if (this.element != null)
				{
					ComHelper.b(this.element);
				}
				if (this.anchorElement != null)
				{
					ComHelper.b(this.anchorElement);
				}
			}
		}

		/// <summary>
		/// Records which element holds which lowercased name, keyed by element.GetHashCode(). A
		/// null list means inactive; Register creates the list on demand and Reset makes it
		/// inactive again. Register overwrites the name of an element already listed. IsAvailable
		/// answers from the first entry holding the name and is true for empty names. Example: with
		/// entry (h, "top"), IsAvailable for "TOP" is true for the element hashing to h and false
		/// for any other.
		/// </summary>
		private class NameRegistry
		{
			public void Reset()
			{
				this.entries = null;
			}

			public bool IsInactive()
			{
				return this.entries == null;
			}

			public void Activate()
			{
				this.entries = new List<NameEntry>();
			}

			public void Register(IHTMLElement element, string name)
			{
				if (string.IsNullOrEmpty(name))
				{
					return;
				}
				name = name.ToLowerInvariant();

				if (this.entries == null)
				{
					this.entries = new List<NameEntry>();
				}
				int hash = element.GetHashCode();
				foreach (NameEntry entry in this.entries)
				{
					if (entry.Hash == hash)
					{
						entry.Name = name;
						return;
					}
				}
				this.entries.Add(new NameEntry(hash, name));
			}

			public bool IsAvailable(IHTMLElement element, string name)
			{
				if (string.IsNullOrEmpty(name) || this.entries == null)
				{
					return true;
				}
				name = name.ToLowerInvariant();

				int hash = element.GetHashCode();
				foreach (NameEntry entry in this.entries)
				{
					if (entry.Name == name)
					{
						return hash == entry.Hash;
					}
				}

				return true;
			}

			private class NameEntry
			{
				public int Hash;
				public string Name;
				public NameEntry(int hash, string name)
				{
					this.Hash = hash;
					this.Name = name;
				}
			}

			private List<NameEntry> entries;
		}

		/// <summary>
		/// IsElement makes ApplyPendingNodes remove the node rather than empty it. IsFinal puts the
		/// entry in the round after SyncPosition.ApplyChanges and keeps it across SyncRange's
		/// second pass.
		/// </summary>
		private class PendingNode
		{
			public PendingNode(System.Xml.XmlNode node, bool isElement, bool isFinal)
			{
				this.Node = node;
				this.IsElement = isElement;
				this.IsFinal = isFinal;
			}
			public System.Xml.XmlNode Node;
			public bool IsElement;
			public bool IsFinal;
		}
	}
}
