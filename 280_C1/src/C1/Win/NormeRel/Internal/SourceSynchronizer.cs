using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;
using EditorMarkers = C1.Win.NormeRel.Internal.EditorConstants.EditorMarkers;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Keeps the highlight spans of the markup source view current. Each insert notification widens
	/// a tracked range, parses its text and wraps tags, attributes and comments in spans carrying
	/// CSS classes.
	/// </summary>
	internal class SourceSynchronizer
	{
		private const string SpanTagName = "span";
		private const string ParagraphTagName = "p";
		private const string FontTagName = "font";
		private const int AdjacencyBeforeBegin = 0;
		private const int AdjacencyAfterBegin = 1;
		private const int AdjacencyBeforeEnd = 2;
		private const int AdjacencyAfterEnd = 3;
		private NormeRel editor;
		private C1WebBrowserBase browser;
		private IMarkupServices markupServices;
		private IMarkupPointer startPointer;
		private IMarkupPointer endPointer;
		private IHTMLTxtRange textRange;
		private IHTMLTxtRange changedRange;
		/// <summary>
		/// Character index in the parsed text where the shared range was last collapsed.
		/// ApplyClassesToNWS moves relative to it, so it must be reset to 0 whenever a fresh
		/// duplicate of textRange or an element range is used.
		/// </summary>
		private int lastOffset;
		private int hResult;
		private ChangeKind changeKind;
		/// <summary>
		/// Body child count after the previous notification. A rise of exactly one marks an element
		/// insertion.
		/// </summary>
		private int childCount;
		private bool isAttached;

		#region Constructor [public]

		public SourceSynchronizer(NormeRel editor)
		{
			this.editor = editor;
			browser = editor.Source.WebBrowser;
			markupServices = null;
			startPointer = null;
			endPointer = null;
			textRange = null;
		}

		#endregion

		#region Attach / Detach [public]

		public void Attach()
		{
			if (browser == null) return;
			// Detaching first keeps the handler from being subscribed twice and drops the pointers
			// and ranges of the previous document.
			if (isAttached) Detach();

			isAttached = false;

			browser.OnNotifyChange += new NotifyChangeHandler(OnNotifyChange);
			markupServices = browser.Document as IMarkupServices;
			hResult = markupServices.CreateMarkupPointer(out startPointer);
			hResult = markupServices.CreateMarkupPointer(out endPointer);

			IHTMLBodyElement body = browser.Document.body as IHTMLBodyElement;
			textRange = body.createTextRange();
			changedRange = body.createTextRange();
			lastOffset = 0;
			// Baseline for the first notification, which would otherwise be measured against zero
			// children.
			childCount = TraceAllChildrens();
			ComHelper.b(body); body = null;
			isAttached = true;
		}

		public void Detach()
		{
			if (browser == null) return;
			if (!isAttached) return;
			// A new delegate instance removes the subscription because delegates compare by target
			// and method.
			browser.OnNotifyChange -= new NotifyChangeHandler(OnNotifyChange);
			markupServices = null;
			// Only the release call is guarded; each field is cleared either way.
			if (startPointer != null) ComHelper.b(startPointer); startPointer = null;
			if (endPointer != null) ComHelper.b(endPointer); endPointer = null;
			if (textRange != null) ComHelper.b(textRange); textRange = null;
			if (changedRange != null) ComHelper.b(changedRange); changedRange = null;
			isAttached = false;
		}

		#endregion

		#region OnNotifyChange [private]

		/// <summary>
		/// WebBrowser OnNotifyChange event handler
		/// </summary>
		/// <param name="sender">WebBrowser</param>
		/// <param name="notifyData">Notify data</param>
		/// <remarks>
		/// With OnNotifyChange we track the HTML changes done by user/code.
		/// Proper CSS classes are applied to tags affected with a change.
		/// </remarks>
		private void OnNotifyChange(object sender, MarkupEditArgs notifyData)
		{
			// Only insert-mode notifications are processed.
			if (!notifyData.InsertMode) return;
			IHTMLElement element = null;

			try
			{
				// Widens the persistent textRange to the union of all changes so far; changedRange
				// covers only this change.
				PrepareBrowserRange(notifyData);
				markupServices.MoveRangeToPointers(notifyData.StartPointer, notifyData.EndPointer, changedRange);

				#region determine type of action

				// Must run before the finally block refreshes childCount, because it compares
				// against the count from the previous notification.
				changeKind = GetChangedElementPart();

				#endregion
				#region element inserted

				if (changeKind == ChangeKind.Element)
				{
					// An inserted element gets no highlighting here; the finally block still
					// refreshes childCount.
					LeftWardWhiteSpaceTrace(notifyData);
					return;
				}

				#endregion

				#region text changed

				if (changeKind == ChangeKind.Text)
				{
					// Typed text inside a highlight span or font element unwraps that element so
					// the text is parsed again.
					TraceBrokenHtmlElements();
				}

				// determine exact tag, which is under the pointer
				hResult = notifyData.EndPointer.CurrentScope(out element);

				#region highlight changed markup

				// A refreshed tag span or an intact comment span needs no reparse of the whole
				// range.
				if (ExcludeFromProcessingTags(element)) return;

				// CRLF becomes one character, so each line break adds 1, not 2, to every later
				// StartIndex. A null text counts as empty.
				string s = (textRange.text == null) ? string.Empty : textRange.text.Replace("\r\n", "\n");
				if (!string.IsNullOrEmpty(s))
				{
					#region parse affected tags and apply classes

					//parse HTML
					MarkupDocument code = new MarkupDocument(this, s, 0);

					//apply classes to comments
					if (HighlightComments(code)) return;

					//apply classes to tags
					HighlightTags(code);

					#endregion
				}

				#endregion
				#endregion
			}
			catch (Exception exc)
			{
				// Any failure is shown to the user instead of escaping into the browser's change
				// event.
				editor.ShowMessageBox(exc.Message, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Hand);
			}
			finally
			{
				if (element != null) ComHelper.b(element); element = null;
				// Runs on every path, including the early returns, so the next notification
				// compares against the current child count.
				childCount = TraceAllChildrens();
			}
		}

		#endregion

		#region TraceAllChildrens [private]

		/// <summary>
		/// Gets the number of the body's child elements.
		/// </summary>
		private int TraceAllChildrens()
		{
			// Counts direct children of body only, so nested insertions do not change it.
			IHTMLElementCollection collection = browser.Document.body.children as IHTMLElementCollection;
			int length = collection.length;
			ComHelper.b(collection); collection = null;
			return length;
		}

		#endregion

		#region PrepareBrowserRange [private]

		/// <summary>
		/// Expands text range with the browser pointers in the case if there are any positions outside of the range.
		/// </summary>
		/// <param name="notifyData">Notification arguments.</param>
		private void PrepareBrowserRange(MarkupEditArgs notifyData)
		{
			// The tracked pointers persist between calls, so the range only grows. Start moves
			// left when the change begins before it, and end moves right when the change ends
			// after it. Example: a tracked range of 10..20 and a change at 5..8 give 5..20; a
			// change at 15..25 gives 10..25.
			bool positioned;
			hResult = startPointer.IsPositioned(out positioned);
			// A pointer not yet positioned starts at the change start; both do on the first call.
			if (!positioned) hResult = startPointer.MoveToPointer(notifyData.StartPointer);
			hResult = endPointer.IsPositioned(out positioned);
			if (!positioned) hResult = endPointer.MoveToPointer(notifyData.StartPointer);
			startPointer.IsRightOf(notifyData.StartPointer, out positioned);
			if (positioned) hResult = startPointer.MoveToPointer(notifyData.StartPointer);
			startPointer.IsRightOf(notifyData.EndPointer, out positioned);
			if (positioned) hResult = startPointer.MoveToPointer(notifyData.EndPointer);
			endPointer.IsLeftOf(notifyData.StartPointer, out positioned);
			if (positioned) hResult = endPointer.MoveToPointer(notifyData.StartPointer);
			endPointer.IsLeftOf(notifyData.EndPointer, out positioned);
			if (positioned) hResult = endPointer.MoveToPointer(notifyData.EndPointer);
			hResult = markupServices.MoveRangeToPointers(startPointer, endPointer, textRange);
		}

		/// <summary>
		/// Expands the browser range so that it covers the content of the element.
		/// </summary>
		/// <param name="element">Element whose content is added to the range.</param>
		private void ExpandToElement(IHTMLElement element)
		{
			// The pointers sit just inside the element's start and end tags, so the range gains
			// its content. Callers widen before unwrapping, while the element is still in the
			// tree.
			IMarkupPointer ep;
			hResult = markupServices.CreateMarkupPointer(out ep);
			IMarkupPointer ep2;
			hResult = markupServices.CreateMarkupPointer(out ep2);

			ep.MoveAdjacentToElement(element, AdjacencyAfterBegin);
			ep2.MoveAdjacentToElement(element, AdjacencyBeforeEnd);
			// PrepareBrowserRange reads only the start and end pointers of these arguments.
			MarkupEditArgs range = new MarkupEditArgs(null, ep, ep2, true, null, false, false, EditOperation.None);
			PrepareBrowserRange(range);
			ComHelper.b(ep); ep = null;
			ComHelper.b(ep2); ep2 = null;
		}

		#endregion

		#region GetChangedElementPart [private]

		/// <summary>
		/// Gets the kind of the change.
		/// </summary>
		/// <returns>Enum value that represents the kind of the change</returns>
		private ChangeKind GetChangedElementPart()
		{
			// Example: 5 body children before and 6 now give 1, an element insertion. 4 now gives
			// -1, which reads as Empty.
			int noresultLength = TraceAllChildrens() - childCount;
			if (noresultLength == 1)
				return ChangeKind.Element;

			string s = changedRange.text;
			if (string.IsNullOrEmpty(s) | noresultLength < 0) return ChangeKind.Empty;
			// Any single character, letter or not, counts as Whitespace, so only longer changes
			// unwrap a broken span in OnNotifyChange.
			if (s.Length == 1) return ChangeKind.Whitespace;
			// Two-character changes that trim to nothing, such as a line break pair, also count as
			// Whitespace.
			if (s.Length == 2 && s.Trim().Length == 0) return ChangeKind.Whitespace;
			return ChangeKind.Text;
		}

		#endregion

		#region Exclude special tags [private]

		/// <summary>
		/// Refreshes highlight spans of a tag, an attribute or a comment if the changed element is one of them.
		/// </summary>
		/// <param name="element">IHTMLElement</param>
		/// <returns>True if no further processing is needed, false otherwise.</returns>
		private bool ExcludeFromProcessingTags(IHTMLElement element)
		{
			// Returns true only when RefreshTagSpan reports a refresh or a comment span still
			// holds a whole comment.
			bool result = false;
			if (IsTagSpan(element))
				result = RefreshTagSpan(element);
			else if (IsAttributeNameSpan(element) || IsAttributeValueSpan(element))
			{
				IHTMLElement parentElement = element.parentElement;
				if (parentElement != null)
				{
					if (IsTagSpan(parentElement))
					{
						// The attribute span is unwrapped before its parent tag span is reparsed,
						// so the attribute is highlighted afresh.
						RemoveNonWhiteSpace(element);
						result = RefreshTagSpan(parentElement);
					}
					ComHelper.b(parentElement); parentElement = null;
				}
			}
			else if (HasClass(element, EditorMarkers.CommentAttribute))
			{
				result = CheckComment(element);
			}
			else if (IsTag(element, ParagraphTagName))
			{
				// Font children of a paragraph are unwrapped, keeping their text.
				RemoveChildTags(element, FontTagName);
			}
			else if (IsTag(element, FontTagName))
			{
				RemoveNonWhiteSpace(element);
			}
			return result;
		}

		#endregion

		#region CheckComment [private]

		/// <summary>
		/// Checks HTML comment element.
		/// </summary>
		/// <param name="element">Element that represents comment</param>
		/// <returns>false if comment was removed, true - otherwise</returns>
		private bool CheckComment(IHTMLElement element)
		{
			bool result = true;
			MarkupDocument code = new MarkupDocument(this, element.innerText, 0);

			// If the span's text no longer holds a complete comment, the range widens over it and
			// the span is unwrapped. False lets the caller reparse.
			if (code.Comments.Count == 0)
			{
				ExpandToElement(element);
				RemoveNonWhiteSpace(element);
				result = false;
			}

			return result;
		}

		#endregion

		#region RefreshTagSpan [private]

		/// <summary>
		/// Refreshes the highlight span of a tag.
		/// </summary>
		/// <param name="element">Element that represents the tag span</param>
		/// <returns>
		/// <para>true - if the span was removed or its attributes were highlighted again;</para>
		/// <para>false - otherwise.</para>
		/// </returns>
		private bool RefreshTagSpan(IHTMLElement element)
		{
			bool result = false;
			MarkupDocument code = new MarkupDocument(this, element.innerText, 0);

			// No tag remains in the span, so it and its nested spans are unwrapped.
			if (code.Tags.Count == 0)
			{
				ExpandToElement(element);
				RemoveChildTags(element, SpanTagName);
				RemoveNonWhiteSpace(element);
				result = true;
			}
			else if (code.Tags.Count == 1)
			{
				MarkupTag tag = code.Tags[0];
				// Exactly one tag with no other characters qualifies, e.g. the text "<b>" but not
				// "x<b>". The span is kept, its class reset from validation, and only its
				// attributes highlighted again.
				if (tag.IsTag && tag.Length == code.Length)
				{
					RemoveChildTags(element, SpanTagName);
					element.className = tag.ClassName;
					IHTMLTxtRange ep = textRange.duplicate();
					ep.moveToElementText(element);
					// The element range starts at offset 0 of the tag text, matching the tag's
					// StartIndex of 0.
					lastOffset = 0;
					result = ApplyClassesToAttributes(ep, tag);
					ComHelper.b(ep); ep = null;
				}
				else
				{
					// With characters around the tag, the span is unwrapped and false lets the
					// caller reparse the widened range.
					ExpandToElement(element);
					RemoveChildTags(element, SpanTagName);
					RemoveNonWhiteSpace(element);
					result = false;
				}
			}

			// With two or more tags nothing changes here and false is returned.
			return result;
		}

		#endregion

		#region Highlighting [private]

		/// <summary>
		/// Applies the comment class to the comments within the changed range.
		/// </summary>
		/// <param name="code">Parsed markup</param>
		/// <returns>true if a class was applied, false otherwise.</returns>
		private bool HighlightComments(MarkupDocument code)
		{
			bool result = false;

			// temporary mark pointer.
			IHTMLTxtRange ep = textRange.duplicate();
			lastOffset = 0;
			// Comments arrive in ascending StartIndex order, which the relative moves in
			// ApplyClassesToNWS require.
			for (int i = 0; i < code.Comments.Count; i++)
			{
				result |= ApplyClassesToNWS(ep, code.Comments[i], code.Comments[i].CommentClass);
			}

			ComHelper.b(ep); ep = null;
			return result;
		}

		/// <summary>
		/// Applies tag and attribute classes to the tags within the changed range.
		/// </summary>
		/// <param name="code">Parsed markup</param>
		/// <returns>true if a class was applied, false otherwise.</returns>
		private bool HighlightTags(MarkupDocument code)
		{
			bool result = false;
			IHTMLTxtRange ep = textRange.duplicate();
			lastOffset = 0;
			for (int i = 0; i < code.Tags.Count; i++)
			{
				MarkupTag tag = code.Tags[i];
				// A multiline tag is not wrapped in a tag span; only its attributes are.
				if (tag.IsMultiline)
				{
					result = ApplyClassesToAttributes(ep, tag);
				}
				else if (ApplyClassesToNWS(ep, tag, tag.ClassName))
				{
					result = true;
					// Attributes follow their tag in the text, so the shared range keeps moving
					// forward.
					ApplyClassesToAttributes(ep, tag);
				}
			}
			ComHelper.b(ep); ep = null;
			return result;
		}

		/// <summary>
		/// Applies name and value classes to the attributes of a tag.
		/// </summary>
		/// <param name="ep">Text range where we move our token trace</param>
		/// <param name="tag">Tag</param>
		/// <returns>true if a class was applied, false otherwise.</returns>
		private bool ApplyClassesToAttributes(IHTMLTxtRange ep, MarkupTag tag)
		{
			bool result = false;
			for (int i = 0; i < tag.Attributes.Count; i++)
			{
				result |= ApplyClassesToNWS(ep, tag.Attributes[i].Name, tag.Attributes[i].NameClass);
				result |= ApplyClassesToNWS(ep, tag.Attributes[i].Value, tag.Attributes[i].ValueClass);
			}
			return result;
		}

		/// <summary>
		/// Wraps a markup part in a span with the passed CSS class unless it already has it.
		/// </summary>
		/// <param name="ep">Text range where we move our token trace</param>
		/// <param name="item">Markup part</param>
		/// <param name="elementClass">CSS class to apply</param>
		/// <returns>true if the class was applied, false otherwise.</returns>
		private bool ApplyClassesToNWS(IHTMLTxtRange ep, MarkupPart item, string elementClass)
		{
			bool result = false;
			// Empty parts, such as the value of an attribute without '=', are skipped and leave
			// lastOffset unchanged.
			if (item.Length > 0)
			{
				ep.collapse(true);
				// The range was collapsed at the previous part's start, so it moves by the
				// difference. Example: lastOffset 4 and StartIndex 10 move 6 characters, then the
				// end extends by Length.
				ep.move("character", item.StartIndex - lastOffset);
				ep.moveEnd("character", item.Length);
				lastOffset = item.StartIndex;

				IHTMLElement element = ep.parentElement();

				IHTMLTxtRange ep1 = ep.duplicate();
				// Collapsing ep at the part's start keeps it in place for the next relative move,
				// whatever is pasted into ep1.
				ep.collapse(true);

				if (elementClass == EditorMarkers.TagAttribute || elementClass == EditorMarkers.TagInverseAttribute)
				{
					// Tag spans are placed outside any span enclosing the range boundaries.
					MoveRangeOutOfSpans(ep1);
				}

				// element is the container of the range before any move out of spans. A container
				// already carrying the class is not wrapped again, so reprocessing does not nest
				// identical spans.
				if (!string.IsNullOrEmpty(ep1.text) && !HasClass(element, elementClass))
				{
					string htmlText = RemoveRedundentSpaces(ep1.htmlText);
					// Produces <span class="name">html</span>.
					ep1.pasteHTML(string.Format("<{2} class=\"{1}\">{0}</{2}>", htmlText, elementClass, SpanTagName));
					result = true;
				}
				ComHelper.b(ep1); ep1 = null;
				ComHelper.b(element); element = null;
			}
			return result;
		}

		private string RemoveRedundentSpaces(string sourceText)
		{
			//replace multiple spaces
			System.Text.StringBuilder text = new System.Text.StringBuilder(sourceText);
			// Scans right to left because a replacement at i lengthens the text only after i, so
			// lower indices stay valid. In a run of spaces the first is kept and the rest become
			// &nbsp;. For example, "a   b" becomes "a &nbsp;&nbsp;b", so the run survives HTML
			// whitespace collapsing.
			for (int i = text.Length - 1; i > 0; i--)
			{
				if (((text[i] == ' ') && (text[i - 1] == ' ')))
				{
					text.Replace(" ", "&nbsp;", i, 1);
				}
			}
			text.Replace("\r\n", "");
			return text.ToString();
		}

		/// <summary>
		/// Inserts leading spaces of the previous sibling's text into the element left of the change.
		/// </summary>
		/// <param name="notifyData">Notification arguments</param>
		private void LeftWardWhiteSpaceTrace(MarkupEditArgs notifyData)
		{
			MARKUP_CONTEXT_TYPE leftType;
			IHTMLElement lftElement;
			int charsCount = 0;
			string lftValue;

			// Left with false inspects the content left of the end pointer without moving it.
			notifyData.EndPointer.Left(false, out leftType, out lftElement, ref charsCount, out lftValue);

			if (lftElement == null) return;

			// previousSibling may be a text node or absent. Either gives an empty value and
			// inserts no spaces.
			IHTMLElement lftElementSibling = (lftElement as IHTMLDOMNode).previousSibling as IHTMLElement;
			lftValue = lftElementSibling != null ? lftElementSibling.innerText : "";

			int length = string.IsNullOrEmpty(lftValue) ? 0 : lftValue.Length;
			string newlftValue = string.IsNullOrEmpty(lftValue) ? string.Empty : lftValue.TrimStart();
			int newLength = string.IsNullOrEmpty(newlftValue) ? 0 : newlftValue.Length;

			// Copies the sibling's leading whitespace as spaces. Example: the sibling text "
			// abc" has length 6 and trimmed length 3, so 3 spaces are inserted and the owner's
			// offset adjusts by 3.
			lftElement.insertAdjacentText("afterBegin", new string(' ', length - newLength));
			notifyData.Owner.AdjustOffset(length - newLength);
		}

		/// <summary>
		/// Removes a span or font element around changed text.
		/// </summary>
		private void TraceBrokenHtmlElements()
		{
			// determine start of the element.
			IHTMLElement element = changedRange.parentElement();

			if (IsTag(element, SpanTagName) || IsTag(element, FontTagName))
			{
				// When the element holds more than the changed text, the range widens over all of
				// it, so the text losing its span is highlighted again.
				if (element.innerText != changedRange.text)
				{
					ExpandToElement(element);
				}
				RemoveNonWhiteSpace(element);
			}
			ComHelper.b(element); element = null;
		}

		/// <summary>
		/// Moves the range boundaries out of the enclosing spans.
		/// </summary>
		/// <param name="dataRange">Text range</param>
		private void MoveRangeOutOfSpans(IHTMLTxtRange dataRange)
		{
			IMarkupPointer start, end, marker;
			IHTMLElement scope;
			bool startMoved = false;
			bool endMoved = false;
			hResult = markupServices.CreateMarkupPointer(out start);
			hResult = markupServices.CreateMarkupPointer(out end);
			markupServices.MovePointersToRange(dataRange, start, end);
			hResult = markupServices.CreateMarkupPointer(out marker);

			// CurrentScope gives the innermost element containing the pointer; only a span scope
			// can move a boundary.
			hResult = start.CurrentScope(out scope);
			if (IsTag(scope, SpanTagName))
			{
				marker.MoveAdjacentToElement(scope, AdjacencyBeforeEnd);
				start.IsLeftOfOrEqualTo(marker, out startMoved);
				if (startMoved)
				{
					start.MoveAdjacentToElement(scope, AdjacencyAfterEnd);
				}
			}

			hResult = end.CurrentScope(out scope);
			if (IsTag(scope, SpanTagName))
			{
				marker.MoveAdjacentToElement(scope, AdjacencyAfterBegin);
				end.IsRightOfOrEqualTo(marker, out endMoved);
				if (endMoved)
				{
					end.MoveAdjacentToElement(scope, AdjacencyBeforeBegin);
				}
			}

			// The range is rebuilt from the pointers only when a boundary moved.
			if (startMoved | endMoved)
			{
				markupServices.MoveRangeToPointers(start, end, dataRange);
			}
			ComHelper.b(scope); scope = null;
			ComHelper.b(start); start = null;
			ComHelper.b(end); end = null;
			ComHelper.b(marker); marker = null;
		}

		/// <summary>
		/// Remove element from it's parent, keeping its children.
		/// </summary>
		/// <param name="element">Element that will be removed</param>
		private void RemoveNonWhiteSpace(IHTMLElement element)
		{
			IHTMLDOMNode sted = element as IHTMLDOMNode;

			if (sted != null)
			{
				// removeNode(false) removes the element and leaves its children in its place. An
				// element that is not a DOM node is left alone.
				sted.removeNode(false);
			}
		}

		/// <summary>
		/// Removes the child elements with the passed tag name, keeping their content.
		/// </summary>
		/// <param name="element">Parent element</param>
		/// <param name="tagName">Tag name of the children to remove</param>
		/// <returns>true if a child was removed, false otherwise</returns>
		private bool RemoveChildTags(IHTMLElement element, string tagName)
		{
			bool result = false;
			// Only direct children are examined; deeper matches stay.
			IHTMLElementCollection collection = element.children as IHTMLElementCollection;
			List<IHTMLElement> children = new List<IHTMLElement>();
			foreach (IHTMLElement child in collection) children.Add(child);
			foreach (IHTMLElement child in children)
			{
				if (IsTag(child, tagName))
				{
					RemoveNonWhiteSpace(child); result = true;
				}
				ComHelper.b(child);
			}
			ComHelper.b(collection); collection = null;

			return result;
		}

		/// <summary>
		/// Checks whether the element has the passed class.
		/// </summary>
		/// <param name="element">Element for comparing</param>
		/// <param name="className">Class name</param>
		/// <returns>true if the element has the class, false otherwise</returns>
		private bool HasClass(IHTMLElement element, string className)
		{
			// Case-insensitive match on the whole className, so an element with the classes "a b"
			// does not match "a".
			return string.Compare(element.className, className, true) == 0;
		}

		/// <summary>
		/// Checks whether the element has the passed tag name.
		/// </summary>
		/// <param name="element">Element for comparing</param>
		/// <param name="name">Tag name</param>
		/// <returns>true if the element has the tag name, false otherwise</returns>
		private bool IsTag(IHTMLElement element, string name)
		{
			// Case-insensitive because tagName comes back upper-case in HTML documents.
			return string.Compare(element.tagName, name, true) == 0;
		}

		#endregion

		#region Highlight span checks [private]

		/// <summary>
		/// Determines whether the element is a tag highlight span.
		/// </summary>
		/// <param name="element">Element for processing</param>
		/// <returns>true if the element is a tag span, false otherwise</returns>
		private bool IsTagSpan(IHTMLElement element)
		{
			// Each highlight kind has a valid class and an inverse class for markup that fails
			// validation.
			return HasClass(element, EditorMarkers.TagAttribute) || HasClass(element, EditorMarkers.TagInverseAttribute);
		}

		/// <summary>
		/// Determines whether the element is an attribute name highlight span.
		/// </summary>
		/// <param name="element">Element for processing</param>
		/// <returns>true if the element is an attribute name span, false otherwise</returns>
		private bool IsAttributeNameSpan(IHTMLElement element)
		{
			return HasClass(element, EditorMarkers.AttributeNameAttribute) || HasClass(element, EditorMarkers.AttributeNameInverseAttribute);
		}

		/// <summary>
		/// Determines whether the element is an attribute value highlight span.
		/// </summary>
		/// <param name="element">Element for processing</param>
		/// <returns>true if the element is an attribute value span, false otherwise</returns>
		private bool IsAttributeValueSpan(IHTMLElement element)
		{
			return HasClass(element, EditorMarkers.AttributeValueAttribute) || HasClass(element, EditorMarkers.AttributeValueInverseAttribute);
		}

		#endregion

		#region Markup classes [private]

		/// <summary>
		/// Part of the markup text at a position.
		/// </summary>
		private abstract class MarkupPart
		{
			protected SourceSynchronizer owner;
			private int startIndex;
			private int length;

			/// <summary>
			/// StartIndex is a character position within the parsed text. Null or empty content
			/// gives Length 0.
			/// </summary>
			public MarkupPart(SourceSynchronizer parent, string content, int value)
			{
				owner = parent;
				startIndex = value;
				length = !string.IsNullOrEmpty(content) ? content.Length : 0;
			}

			public int StartIndex
			{
				get { return startIndex; }
			}

			public int Length
			{
				get { return length; }
			}

			/// <summary>
			/// Separators that split a tag's text into its name and attributes.
			/// </summary>
			protected static char[] WhitespaceChars = new char[]
			{
				'\t',
				'\x0010', '\x0011', '\x0012', '\x0013',
				' ',
				'\x0085', '\x00a0',
				'\r',
				'\n' };
		}

		/// <summary>
		/// Plain text part of the markup.
		/// </summary>
		private class MarkupText : MarkupPart
		{
			public MarkupText(SourceSynchronizer parent, string content, int value) : base(parent, content, value)
			{
				// Value is never null.
				initialValue = content ?? string.Empty;
			}

			private string initialValue;
			public string Value
			{
				get { return initialValue; }
			}

			public bool IsEmpty
			{
				get { return string.IsNullOrEmpty(initialValue); }
			}
		}

		/// <summary>
		/// Attribute of a tag.
		/// </summary>
		private class HTMLAttribute : MarkupPart
		{
			private MarkupText name;
			private MarkupText value;
			private MarkupTag ownerTag;
			private bool isValidName;
			private bool isValidValue;

			public HTMLAttribute(SourceSynchronizer parent, string content, int startPosition, MarkupTag owner) : base(parent, content, startPosition)
			{
				this.ownerTag = owner;
				// Only the first '=' separates name and value; later ones stay in the value.
				// Example: href="a=b" at StartIndex s gives the name href at s and the quoted
				// value at s+5.
				string[] names = content.Split('=');
				if (names.Length == 1)
				{
					name = new MarkupText(this.owner, content, this.StartIndex);
					value = new MarkupText(parent, string.Empty, this.StartIndex + name.Length);
				}
				else
				{
					name = new MarkupText(parent, names[0], this.StartIndex);
					value = new MarkupText(parent, content.Substring(name.Length + 1), this.StartIndex + name.Length + 1);
				}

				ElementDefinitions.ElementInfo tagInfo = this.owner.editor.XMLValidator.a(this.ownerTag.Name);
				// Any name and value pass when the tag has no element info and ad-hoc tags are
				// allowed, or when its element info preserves content.
				bool anything = tagInfo == null && this.owner.editor.AllowAdHocTags || tagInfo != null && tagInfo.PreserveContent;

				this.isValidName = anything || tagInfo != null && tagInfo.Attributes.ContainsKey(this.name.Value);

				if (this.isValidName)
				{
					ElementDefinitions.Attribute a = tagInfo != null ? tagInfo.Attributes[this.name.Value] as ElementDefinitions.Attribute : null;

					// Quotes are trimmed before validation, so 'left' is checked as left.
					this.isValidValue = anything || (a != null && a.IsValidValue(this.value.Value.Trim(QuoteChars)));
				}
				else
				{
					// An invalid name leaves the value marked valid, so only the name gets the
					// inverse class.
					isValidValue = true;
				}
			}

			public MarkupText Name
			{
				get { return name; }
			}

			public MarkupText Value
			{
				get { return value; }
			}

			public string NameClass
			{
				get { return this.IsValidName ? EditorMarkers.AttributeNameAttribute : EditorMarkers.AttributeNameInverseAttribute; }
			}

			public string ValueClass
			{
				get { return this.IsValidValue ? EditorMarkers.AttributeValueAttribute : EditorMarkers.AttributeValueInverseAttribute; }
			}

			private bool IsValidName
			{
				get { return isValidName; }
			}

			private bool IsValidValue
			{
				get { return isValidValue; }
			}

			private static char[] QuoteChars = new char[] { '\'', '"' };
		}

		/// <summary>
		/// Tag of the markup.
		/// </summary>
		private class MarkupTag : MarkupPart
		{
			private string name;
			private List<HTMLAttribute> attributes;
			private bool isTag;
			private bool isKnown;
			private bool isMultiline;

			public MarkupTag(SourceSynchronizer parent, string content, int startPosition) : base(parent, content, startPosition)
			{
				this.attributes = new List<HTMLAttribute>();
				this.name = null;
				// Only text starting with '<' and ending with '>' counts as a tag and has its
				// attributes parsed.
				this.isTag = !string.IsNullOrEmpty(content) && content.StartsWith("<") && content.EndsWith(">");
				this.isMultiline = !string.IsNullOrEmpty(content) && content.Contains("\n");

				if (this.isTag)
				{
					this.ParseAttributes(content);
				}

				// A tag without a name counts as known. A named one is known when ad-hoc tags are
				// allowed or element info is found for it.
				if (!string.IsNullOrEmpty(name))
				{
					ElementDefinitions.ElementInfo tagInfo = owner.editor.XMLValidator.a(name);

					this.isKnown = owner.editor.AllowAdHocTags || tagInfo != null;
				}
				else
				{
					this.isKnown = true;
				}
			}

			/// <summary>
			/// Parses the attributes.
			/// </summary>
			/// <param name="content">The content.</param>
			private void ParseAttributes(string content)
			{
				// Drops '<' and '>' and the trailing '/' of a self-closing tag.
				string s = content.Substring(1, content.Length - 2).TrimEnd();
				if (s.EndsWith("/"))
				{
					s = s.Remove(s.Length - 1);
				}
				string[] atribs = s.Split(MarkupPart.WhitespaceChars);
				// j is the offset of the current piece from the tag start, beginning at 1 past
				// '<'. Each empty piece from adjacent separators adds 1. Example: "<a  href=x>"
				// splits into "a", "", "href=x", giving the attribute offset 4.
				int j = 1;
				for (int i = 0; i < atribs.Length; i++)
				{
					string attr = atribs[i];
					if (string.IsNullOrEmpty(attr))
					{
						j++;
					}
					else
					{
						if (string.IsNullOrEmpty(name))
						{
							//set name
							name = attr;
						}
						else
						{
							// additional attributes
							this.attributes.Add(new HTMLAttribute(owner, attr, this.StartIndex + j, this));
						}
						j += attr.Length + 1;
					}
				}
				// A closing tag's name loses its '/', so "</p>" is named p.
				if (!string.IsNullOrEmpty(name) && name.StartsWith("/"))
					name = name.Substring(1);
			}

			private bool IsKnown
			{
				get { return this.isKnown; }
			}

			public string Name
			{
				get { return this.name; }
			}

			public bool IsTag
			{
				get { return this.isTag; }
			}

			public List<HTMLAttribute> Attributes
			{
				get { return this.attributes; }
			}

			/// <summary>
			/// Style name for this tag, depending on whether the tag is known.
			/// </summary>
			public string ClassName
			{
				get
				{
					if (!this.IsKnown)
					{
						return EditorMarkers.TagInverseAttribute;
					}
					return EditorMarkers.TagAttribute;
				}
			}

			public bool IsMultiline
			{
				get { return this.isMultiline; }
			}
		}

		/// <summary>
		/// Comment of the markup.
		/// </summary>
		private class MarkupComment : MarkupPart
		{
			private bool isComment;

			public MarkupComment(SourceSynchronizer owner, string s, int index)
				: base(owner, s, index)
			{
				// True only for text that begins with "<!--" and ends with "-->".
				this.isComment = !string.IsNullOrEmpty(s) && s.StartsWith("<!--") && s.EndsWith("-->");
			}

			public bool IsComment
			{
				get { return this.isComment; }
			}

			public string CommentClass
			{
				get { return EditorMarkers.CommentAttribute; }
			}
		}

		/// <summary>
		/// Represents parsed html code
		/// </summary>
		private class MarkupDocument : MarkupPart
		{
			private List<MarkupTag> tags;
			private List<MarkupComment> comments;

			public MarkupDocument(SourceSynchronizer parent, string content, int offset)
				: base(parent, content, offset)
			{
				this.tags = new List<MarkupTag>();
				this.comments = new List<MarkupComment>();

				if (string.IsNullOrEmpty(content)) return;
				// Comments are found first so FindElements can skip angle brackets inside them.
				FindInvisibleComments(content);
				FindElements(content);
			}

			private bool IsInvisibleComment(int index)
			{
				for (int i = 0; i < this.comments.Count; i++)
				{
					if (this.comments[i].StartIndex <= index && index <= this.comments[i].StartIndex + this.comments[i].Length - 1)
						return true;
				}
				return false;
			}

			private void FindInvisibleComments(string content)
			{
				int start = 0;
				while (true)
				{
					// Each "<!--" pairs with the first "-->" after it. start advances by only 1,
					// so a "<!--" inside a comment yields a second, overlapping entry sharing that
					// end.
					start = content.IndexOf("<!--", start);
					int end = content.IndexOf("-->", start + 1);
					if (start < 0 || end < 0) break;
					this.comments.Add(new MarkupComment(owner, content.Substring(start, end - start + 3), start));
					start++;
				}
			}

			private void FindElements(string content)
			{
				int start = 0;
				while (true)
				{
					start = content.IndexOf('<', start);
					int end = content.IndexOf('>', start + 1);
					if (start < 0 || end < 0) break;
					// A pair with either bracket inside a comment is skipped.
					if (!this.IsInvisibleComment(start) && !this.IsInvisibleComment(end))
					{
						while (true)
						{
							// start moves to the last '<' before the '>', so "a < b <i>" yields
							// "<i>" rather than "< b <i>".
							int newStart = content.IndexOf('<', start + 1);
							if (newStart == -1 || newStart >= end) break;
							start = newStart;
						}
						this.tags.Add(new MarkupTag(owner, content.Substring(start, end - start + 1), start));
					}
					start = end + 1;
				}
			}

			/// <summary>
			/// Gets collection of tags.
			/// </summary>
			public List<MarkupTag> Tags
			{
				get { return this.tags; }
			}

			/// <summary>
			/// Gets collection of comments.
			/// </summary>
			public List<MarkupComment> Comments
			{
				get { return this.comments; }
			}
		}

		#endregion

		#region Enums [private]

		/// <summary>
		/// Empty also covers changes that removed body children.
		/// </summary>
		private enum ChangeKind { Whitespace, Empty, Text, Element };

		#endregion
	}
}
