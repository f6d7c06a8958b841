/*
 * Colors HTML source text in the editor's source browser while the user types. Tags, attribute
 * names, attribute values and comments are wrapped in span elements that carry CSS classes, and
 * outdated wrappers are removed. Attach subscribes to browser command events and creates the
 * markup pointers and text ranges, and Detach releases them. On each event, OnCommandExecuted
 * widens the tracked span to cover the edit, classifies the change by comparing body child counts,
 * and then does one of three things: it indents a new paragraph, re-checks the highlighted element
 * around the caret, or reparses the span's text with ParsedText and wraps each token through
 * HighlightToken. Token offsets are relative to the parsed text. HighlightToken steps forward from
 * rangeOffset, so each pass must visit tokens in ascending Start order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

internal class StyleApplier
{
	private NormeRel editor;
	private C1WebBrowserBase browser;
	private IMarkupServices markupServices;
	/// <summary>
	/// startPointer and endPointer mark the union of every span edited since Attach. UpdateRange
	/// only moves start left and end right, so the span never shrinks while attached.
	/// </summary>
	private IMarkupPointer startPointer;
	private IMarkupPointer endPointer;
	private IHTMLTxtRange textRange;
	private IHTMLTxtRange changedRange;
	/// <summary>
	/// Start of the last token highlighted in the current pass. It is reset to 0 before each pass
	/// because HighlightToken moves relative to it.
	/// </summary>
	private int rangeOffset;
	private int hr;
	private ChangeKind changeKind;
	/// <summary>
	/// Body child count after the previous event. GetChangeKind compares against it to spot a newly
	/// created paragraph.
	/// </summary>
	private int childCount;
	private bool attached;
	private const string SpanTag = "span";
	private const string ParagraphTag = "p";
	private const string FontTag = "font";

	public StyleApplier(NormeRel editor)
	{
		this.editor = editor;
		browser = editor.SourceBrowserInstance.m;
		markupServices = null;
		startPointer = null;
		endPointer = null;
		textRange = null;
	}

	public void Attach()
	{
		if (browser == null)
		{
			return;
		}
		// Re-attaching detaches first, so the handler is not subscribed twice and the old COM
		// references are released.
		if (attached == true)
		{
			this.Detach();
		}

		attached = false;
		browser.a += OnCommandExecuted;
		markupServices = browser.Document as IMarkupServices;
		hr = markupServices.CreateMarkupPointer(out startPointer);
		hr = markupServices.CreateMarkupPointer(out endPointer);
		IHTMLBodyElement body = browser.Document.body as IHTMLBodyElement;
		textRange = body.createTextRange();
		changedRange = body.createTextRange();
		rangeOffset = 0;
		// Sets the baseline body child count for the first GetChangeKind call.
		childCount = BodyChildCount;
		ComHelper.ac(body);
		body = null;
		attached = true;
	}

	public void Detach()
	{
		if (browser == null)
		{
			return;
		}
		if (attached == false)
		{
			return;
		}
		// Each COM object is passed to ComHelper.ac and then nulled. The handler is removed first,
		// so no event sees half-released fields.
		browser.a -= OnCommandExecuted;
		markupServices = null;
		if (startPointer != null)
		{
			ComHelper.ac(startPointer);
		}
		startPointer = null;
		if (endPointer != null)
		{
			ComHelper.ac(endPointer);
		}
		endPointer = null;
		if (textRange != null)
		{
			ComHelper.ac(textRange);
		}
		textRange = null;
		if (changedRange != null)
		{
			ComHelper.ac(changedRange);
		}
		changedRange = null;
		attached = false;
	}

	private void OnCommandExecuted(object sender, CommandEventArgs args)
	{
		// Events whose args.p is false are ignored.
		if (args.p == false)
		{
			return;
		}

		IHTMLElement scope = null;
		try
		{
			this.UpdateRange(args);
			markupServices.MoveRangeToPointers(args.l, args.m, changedRange);
			changeKind = this.GetChangeKind();
			if (changeKind == ChangeKind.None && args.k.g(0) == 0)
			{
				return;
			}
			// A newly added body child only gets its leading spaces copied from the previous
			// paragraph. No highlighting runs for this event.
			if (changeKind == ChangeKind.Inserted)
			{
				this.IndentNewParagraph(args);
				return;
			}
			// For larger edits, the span or font enclosing the changed text is unwrapped first, so
			// the text can be colored again.
			if (changeKind == ChangeKind.Mixed)
			{
				this.UnwrapChangedElement();
			}
			hr = args.m.CurrentScope(out scope);

			// When the element at the caret was reprocessed, the full reparse of the tracked span
			// is skipped.
			if (this.ProcessScope(scope))
			{
				CommitChange(args);
				return;
			}

			// CRLF becomes LF, so each line break counts as one character in the token offsets.
			string text = textRange.text == null ? string.Empty : textRange.text.Replace("\r\n", "\n");
			if (!string.IsNullOrEmpty(text))
			{
				ParsedText parsed = new ParsedText(this, text, 0);
				// Because || short-circuits, tags are highlighted only when no comment span was
				// added in this pass.
				if (this.HighlightComments(parsed) || this.HighlightTags(parsed))
				{
					CommitChange(args);
				}
			}
			return;
		}
		catch (Exception ex)
		{
			// Any exception is shown in a message box and not rethrown.
			editor.s(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		finally
		{
			if (scope != null)
			{
				ComHelper.ac(scope);
			}

			scope = null;
			// Refreshed in finally, so the next event compares against the body as it is now,
			// whichever branch returned.
			childCount = BodyChildCount;
		}
	}

	private int BodyChildCount
	{
		get
		{
			IHTMLElementCollection children = browser.Document.body.children as IHTMLElementCollection;
			int count = children.length;
			ComHelper.ac(children);
			children = null;
			return count;
		}
	}

	private void UpdateRange(CommandEventArgs args)
	{
		bool result;
		// A pointer that is not yet positioned starts at args.l. It then moves left to the smaller
		// of args.l and args.m, and the end moves right to the larger. For example, a tracked span
		// 10..20 plus an edit at 25..27 becomes 10..27.
		hr = startPointer.IsPositioned(out result);
		if (!result)
		{
			hr = startPointer.MoveToPointer(args.l);
		}

		hr = endPointer.IsPositioned(out result);
		if (!result)
		{
			hr = endPointer.MoveToPointer(args.l);
		}

		startPointer.IsRightOf(args.l, out result);
		if (result)
		{
			hr = startPointer.MoveToPointer(args.l);
		}

		startPointer.IsRightOf(args.m, out result);
		if (result)
		{
			hr = startPointer.MoveToPointer(args.m);
		}

		endPointer.IsLeftOf(args.l, out result);
		if (result)
		{
			hr = endPointer.MoveToPointer(args.l);
		}

		endPointer.IsLeftOf(args.m, out result);
		if (result)
		{
			hr = endPointer.MoveToPointer(args.m);
		}

		hr = markupServices.MoveRangeToPointers(startPointer, endPointer, textRange);
	}

	/// <summary>
	/// Widens the tracked span to cover the element's inner content, so that text is reparsed after
	/// the element is unwrapped. The temporary pointers are released before returning.
	/// </summary>
	private void RefreshElement(IHTMLElement element)
	{
		IMarkupPointer start;
		hr = markupServices.CreateMarkupPointer(out start);
		IMarkupPointer end;
		hr = markupServices.CreateMarkupPointer(out end);
		start.MoveAdjacentToElement(element, 1); /* AFTER_BEGIN */
		end.MoveAdjacentToElement(element, 2); /* BEFORE_END */
		CommandEventArgs args = new CommandEventArgs(null, start, end, true, null, false, false, RangeOptions.a);
		this.UpdateRange(args);
		ComHelper.ac(start);
		start = null;
		ComHelper.ac(end);
		end = null;
	}

	private bool HighlightComments(ParsedText parsed)
	{
		bool changed = false;
		// Each pass works on a duplicate of textRange, so textRange itself keeps the whole tracked
		// span.
		IHTMLTxtRange range = textRange.duplicate();
		rangeOffset = 0;
		for (int i = 0; i < parsed.Comments.Count; i++)
		{
			changed |= HighlightToken(range, parsed.Comments[i], parsed.Comments[i].CommentClass);
		}

		ComHelper.ac(range);
		return changed;
	}

	private bool HighlightTags(ParsedText parsed)
	{
		bool changed = false;
		IHTMLTxtRange range = textRange.duplicate();
		rangeOffset = 0;
		for (int i = 0; i < parsed.Tags.Count; i++)
		{
			TagToken tag = parsed.Tags[i];
			// For a tag whose text spans lines (TagToken.Length is the multiline flag), only its
			// attributes are colored. For other tags, the attributes are colored only when a new
			// tag span was added.
			if (tag.Length)
			{
				changed = HighlightAttributes(range, tag);
			}
			else if (HighlightToken(range, tag, tag.Start))
			{
				changed = true;
				HighlightAttributes(range, tag);
			}
		}

		ComHelper.ac(range);
		return changed;
	}

	private void IndentNewParagraph(CommandEventArgs args)
	{
		MARKUP_CONTEXT_TYPE context;
		IHTMLElement element;
		int count = 0;
		string text;
		// Finds the element just left of the caret, which is the new paragraph, and reads its
		// previous sibling's text.
		args.m.Left(false, out context, out element, ref count, out text);
		if (element == null)
		{
			return;
		}

		IHTMLElement previous = (element as IHTMLDOMNode).previousSibling as IHTMLElement;
		text = previous != null ? previous.innerText : "";
		int length = string.IsNullOrEmpty(text) ? 0 : text.Length;
		string trimmed = string.IsNullOrEmpty(text) ? string.Empty : text.TrimStart();
		int trimmedLength = string.IsNullOrEmpty(trimmed) ? 0 : trimmed.Length;
		// Copies the previous paragraph's indentation as spaces. For a previous text of "    <b>",
		// the length is 7 and the trimmed length is 3, so four spaces are inserted and args.k.g
		// receives 4.
		element.insertAdjacentText("afterBegin", new string(' ', length - trimmedLength));
		args.k.g(length - trimmedLength);
	}

	private void UnwrapChangedElement()
	{
		IHTMLElement element = changedRange.parentElement();
		if (this.HasTag(element, StyleApplier.SpanTag) || this.HasTag(element, StyleApplier.FontTag))
		{
			// If the element holds more text than the changed range, the tracked span is widened
			// first, so all of its text is reparsed after unwrapping.
			if (element.innerText != changedRange.text)
			{
				this.RefreshElement(element);
			}

			this.RemoveElement(element);
		}
		ComHelper.ac(element);
		element = null;
	}

	private bool ProcessScope(IHTMLElement element)
	{
		bool changed = false;
		if (this.IsTagElement(element))
		{
			changed = this.ProcessTag(element);
		}
		else if (this.IsAttributeNameElement(element) || this.IsAttributeValueElement(element))
		{
			// An attribute span is unwrapped and its parent tag span is re-checked as a whole.
			IHTMLElement parent = element.parentElement;
			if (parent != null)
			{
				if (this.IsTagElement(parent))
				{
					this.RemoveElement(element);
					changed = this.ProcessTag(parent);
				}
				ComHelper.ac(parent);
			}
		}
		else if (this.HasClass(element, EditorConstants.MarkupStrings.CommentClass))
		{
			changed = this.ProcessComment(element);
		}
		else if (this.HasTag(element, StyleApplier.ParagraphTag))
		{
			// Inside a paragraph, only direct font children are unwrapped, and changed stays
			// false, so the caller goes on to the full reparse.
			this.RemoveChildren(element, StyleApplier.FontTag);
		}
		else if (this.HasTag(element, StyleApplier.FontTag))
		{
			this.RemoveElement(element);
		}
		return changed;
	}

	private bool ProcessComment(IHTMLElement element)
	{
		// When the text no longer holds a complete "<!--...-->", the span is unwrapped and false
		// is returned, so the caller reparses the tracked span.
		bool changed = true;
		ParsedText parsed = new ParsedText(this, element.innerText, 0);
		if (parsed.Comments.Count == 0)
		{
			this.RefreshElement(element);
			this.RemoveElement(element);
			changed = false;
		}
		return changed;
	}

	private bool ProcessTag(IHTMLElement element)
	{
		bool changed = false;
		ParsedText parsed = new ParsedText(this, element.innerText, 0);
		// When no tag remains, the span and its child spans are unwrapped. It returns true, so the
		// caller commits and skips the reparse.
		if (parsed.Tags.Count == 0)
		{
			this.RefreshElement(element);
			this.RemoveChildren(element, StyleApplier.SpanTag);
			this.RemoveElement(element);
			changed = true;
		}
		else if (parsed.Tags.Count == 1)
		{
			TagToken tag = parsed.Tags[0];
			// The cast reaches the base character count, because TagToken hides Length with a
			// bool. The span is kept only when one well-formed tag covers all of its text. Its
			// class is then reset and its attributes are recolored inside the element.
			if (tag.IsWellFormed == true && ((Token)tag).Length == parsed.Length)
			{
				this.RemoveChildren(element, StyleApplier.SpanTag);
				element.className = tag.Start;
				IHTMLTxtRange range = textRange.duplicate();
				range.moveToElementText(element);
				rangeOffset = 0;
				changed = this.HighlightAttributes(range, tag);
				ComHelper.ac(range);
				range = null;
			}
			else
			{
				// In every other case the wrapper is removed and false makes the caller reparse
				// the wider span.
				this.RefreshElement(element);
				this.RemoveChildren(element, StyleApplier.SpanTag);
				this.RemoveElement(element);
				changed = false;
			}
		}
		return changed;
	}

	private bool HighlightAttributes(IHTMLTxtRange range, TagToken tag)
	{
		bool changed = false;
		for (int i = 0; i < tag.Attributes.Count; i++)
		{
			// The name is handled before the value for each attribute, which keeps the offsets
			// ascending as HighlightToken requires.
			changed |= HighlightToken(range, tag.Attributes[i].Name, tag.Attributes[i].OpenMarkup);
			changed |= HighlightToken(range, tag.Attributes[i].Value, tag.Attributes[i].CloseMarkup);
		}
		return changed;
	}

	private bool HighlightToken(IHTMLTxtRange range, Token token, string cssClass)
	{
		bool changed = false;
		if (token.Length > 0)
		{
			range.collapse(true);
			// The collapsed range moves forward by the distance from the previous token. For
			// example, if the last token started at 5 and this one starts at 12, it moves 7
			// characters and then extends over token.Length.
			range.move("character", token.Start - rangeOffset);
			range.moveEnd("character", token.Length);
			rangeOffset = token.Start;
			IHTMLElement parent = range.parentElement();
			IHTMLTxtRange tokenRange = range.duplicate();
			range.collapse(true);
			// Tag spans must not swallow attribute spans already inside them, so the range is
			// first trimmed by ExcludeSpans.
			if (cssClass == EditorConstants.MarkupStrings.TagClass || cssClass == EditorConstants.MarkupStrings.TagInvClass)
			{
				this.ExcludeSpans(tokenRange);
			}
			// When the parent already has this class, nothing is wrapped, so repeated passes do
			// not nest identical spans.
			if (!string.IsNullOrEmpty(tokenRange.text) && !this.HasClass(parent, cssClass))
			{
				string html = this.EncodeSpaces(tokenRange.htmlText);
				tokenRange.pasteHTML(string.Format("<{2} class=\"{1}\">{0}</{2}>", html, cssClass, StyleApplier.SpanTag));
				changed = true;
			}
			ComHelper.ac(tokenRange);
			tokenRange = null;
			ComHelper.ac(parent);
			parent = null;
		}
		return changed;
	}

	private string EncodeSpaces(string html)
	{
		StringBuilder builder = new StringBuilder(html);
		// Scanning from the end keeps earlier indices valid while spaces are replaced. Each space
		// that follows a space becomes a non-breaking space, so "a   b" becomes "a &nbsp;&nbsp;b"
		// and the run is not collapsed when pasted as HTML.
		for (int i = builder.Length - 1; i > 0; i--)
		{
			if (builder[i] == ' ' && builder[i - 1] == ' ')
			{
				builder.Replace(" ", "&nbsp;", i, 1);
			}
		}
		builder.Replace("\r\n", "");
		return builder.ToString();
	}

	private void ExcludeSpans(IHTMLTxtRange range)
	{
		IMarkupPointer start, end, probe;
		IHTMLElement scope;
		bool beforeStart = false;
		bool afterEnd = false;
		hr = markupServices.CreateMarkupPointer(out start);
		hr = markupServices.CreateMarkupPointer(out end);
		markupServices.MovePointersToRange(range, start, end);
		hr = markupServices.CreateMarkupPointer(out probe);
		hr = start.CurrentScope(out scope);
		// If the range starts inside a span, its start moves to just after that span's end.
		if (this.HasTag(scope, StyleApplier.SpanTag))
		{
			probe.MoveAdjacentToElement(scope, 2); /* BEFORE_END */
			start.IsLeftOfOrEqualTo(probe, out beforeStart);
			if (beforeStart)
			{
				start.MoveAdjacentToElement(scope, 3); /* AFTER_END */
			}
		}
		hr = end.CurrentScope(out scope);
		if (this.HasTag(scope, StyleApplier.SpanTag))
		{
			probe.MoveAdjacentToElement(scope, 3); /* AFTER_END */
			start.IsRightOfOrEqualTo(probe, out afterEnd);
			if (afterEnd)
			{
				end.MoveAdjacentToElement(scope, 0); /* BEFORE_BEGIN */
			}
		}
		if (beforeStart | afterEnd)
		{
			markupServices.MoveRangeToPointers(start, end, range);
		}
		ComHelper.ac(scope);
		scope = null;
		ComHelper.ac(start);
		start = null;
		ComHelper.ac(end);
		end = null;
		ComHelper.ac(probe);
		probe = null;
	}

	private void RemoveElement(IHTMLElement element)
	{
		IHTMLDOMNode node = element as IHTMLDOMNode;
		if (node != null)
		{
			// removeNode(false) removes only the element and leaves its children in place, so the
			// text stays.
			node.removeNode(false);
		}
	}

	private bool RemoveChildren(IHTMLElement element, string tagName)
	{
		bool removed = false;
		IHTMLElementCollection children = element.children as IHTMLElementCollection;
		// Only direct children are examined. Nested elements with the tag are left alone.
		foreach (IHTMLElement child in children)
		{
			if (this.HasTag(child, tagName))
			{
				this.RemoveElement(child);
				removed = true;
			}
			ComHelper.ac(child);
		}
		ComHelper.ac(children);
		children = null;
		return removed;
	}

	private bool HasClass(IHTMLElement element, string className)
	{
		// Class and tag comparisons ignore case.
		return string.Compare(element.className, className, true) == 0;
	}

	private bool HasTag(IHTMLElement element, string tagName)
	{
		return string.Compare(element.tagName, tagName, true) == 0;
	}

	private ChangeKind GetChangeKind()
	{
		// Exactly one more body child means Inserted. Fewer children or empty changed text means
		// None. One character, or two whitespace characters such as a line break, means
		// Whitespace. Anything else is Mixed.
		int added = BodyChildCount - childCount;
		if (added == 1)
		{
			return ChangeKind.Inserted;
		}

		if (string.IsNullOrEmpty(changedRange.text) || added < 0)
		{
			return ChangeKind.None;
		}

		if (changedRange.text.Length == 1)
		{
			return ChangeKind.Whitespace;
		}

		if (changedRange.text.Length == 2 && changedRange.text.Trim().Length == 0)
		{
			return ChangeKind.Whitespace;
		}

		return ChangeKind.Mixed;
	}

	private bool IsTagElement(IHTMLElement element)
	{
		return this.HasClass(element, EditorConstants.MarkupStrings.TagClass) || this.HasClass(element, EditorConstants.MarkupStrings.TagInvClass);
	}

	private bool IsAttributeNameElement(IHTMLElement element)
	{
		return this.HasClass(element, EditorConstants.MarkupStrings.AttrNameClass) || this.HasClass(element, EditorConstants.MarkupStrings.AttrNameInvClass);
	}

	private bool IsAttributeValueElement(IHTMLElement element)
	{
		return this.HasClass(element, EditorConstants.MarkupStrings.AttrValueClass) || this.HasClass(element, EditorConstants.MarkupStrings.AttrValueInvClass);
	}

	private void CommitChange(CommandEventArgs args)
	{
		// args.k.f() is called only after a Whitespace or None change.
		if (changeKind == ChangeKind.Whitespace || changeKind == ChangeKind.None)
		{
			args.k.f();
		}
	}

	private enum ChangeKind
	{
		Whitespace = 0,
		None = 1,
		Mixed = 2,
		Inserted = 3,
	}

	/// <summary>
	/// Base for the parsed pieces of source text. Start is the offset in the text that was parsed,
	/// and Length is its character count, which is 0 for null text.
	/// </summary>
	private abstract class Token
	{
		protected StyleApplier owner;
		private int start;
		private int length;
		public Token(StyleApplier applier, string text, int offset)
		{
			owner = applier;
			this.start = offset;

			this.length = !string.IsNullOrEmpty(text) ? text.Length : 0;
		}

		public int Start
		{
			get
			{
				return start;
			}
		}

		public int Length
		{
			get
			{
				return length;
			}
		}

		protected static char[] WhitespaceChars = new char[] { '\t', '\x10', '\x11', '\x12', '\x13', ' ', '\x85', '\xA0', '\r', '\n' };
	}

	private class TextToken : Token
	{
		public TextToken(StyleApplier applier, string text, int offset) : base(applier, text, offset)
		{
			// Null text becomes empty, so Text is never null.
			this.text = text ?? string.Empty;
		}

		public string Text
		{
			get
			{
				return text;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return string.IsNullOrEmpty(text);
			}
		}

		private string text;
	}

	private class AttributeToken : Token
	{
		public AttributeToken(StyleApplier applier, string text, int offset, TagToken tag)
			: base(applier, text, offset)
		{
			parentTag = tag;
			// Splits at the first '='. "a=b=c" gives name "a" and value "b=c", and the value's
			// offset is just past the '='. For "href='x'" at offset 7, the name covers 7..10 and
			// the value starts at 12.
			string[] parts = text.Split('=');
			if (parts.Length == 1)
			{
				name = new TextToken(owner, text, Start);
				value = new TextToken(applier, string.Empty, Start + name.Length);
			}
			else
			{
				name = new TextToken(applier, parts[0], Start);
				value = new TextToken(applier, text.Substring(name.Length + 1), Start + name.Length + 1);
			}
			EditorSchema.TagDefinition definition = owner.editor.DocumentProcessorInstance.am(parentTag.TagName);
			// Ad hoc attributes are allowed when the tag has no schema entry and AllowAdHocTags is
			// set, or when the tag definition's cwn is set. Otherwise the name must be in
			// definition.cwl.
			bool adHoc = definition == null && owner.editor.AllowAdHocTags || definition != null && definition.cwn;
			isKnown = adHoc || definition != null && definition.cwl.ContainsKey(name.Text);
			if (isKnown)
			{
				EditorSchema.AttributeDefinition attribute = definition != null ? definition.cwl[name.Text] as EditorSchema.AttributeDefinition : null;
				// The value is checked with quotes trimmed. An unknown name leaves isValid true,
				// so only the name gets the invalid class.
				isValid = adHoc || attribute != null && attribute.a(value.Text.Trim(QuoteChars));
			}
			else
			{
				isValid = true;
			}
		}

		public TextToken Name
		{
			get
			{
				return name;
			}
		}

		public TextToken Value
		{
			get
			{
				return value;
			}
		}

		public string OpenMarkup
		{
			get
			{
				if (IsKnown == false)
				{
					return EditorConstants.MarkupStrings.AttrNameInvClass;
				}
				return EditorConstants.MarkupStrings.AttrNameClass;
			}
		}

		public string CloseMarkup
		{
			get
			{
				if (IsValid == false)
				{
					return EditorConstants.MarkupStrings.AttrValueInvClass;
				}
				return EditorConstants.MarkupStrings.AttrValueClass;
			}
		}

		private bool IsKnown
		{
			get
			{
				return isKnown;
			}
		}

		private bool IsValid
		{
			get
			{
				return isValid;
			}
		}

		private TextToken name;
		private TextToken value;
		private TagToken parentTag;
		private bool isKnown;
		private bool isValid;
		private static char[] QuoteChars = new char[] { '\'', '"' };
	}

	private class TagToken : Token
	{
		public TagToken(StyleApplier applier, string text, int offset)
			: base(applier, text, offset)
		{
			attributes = new List<AttributeToken>();
			tagName = null;
			// Well-formed means the text starts with '<' and ends with '>'. Only well-formed text
			// is split into a name and attributes.
			isWellFormed = !string.IsNullOrEmpty(text) && text.StartsWith("<") && text.EndsWith(">");
			isMultiline = !string.IsNullOrEmpty(text) && text.Contains("\n");
			if (isWellFormed == true)
			{
				this.Parse(text);
			}

			if (!string.IsNullOrEmpty(tagName))
			{
				EditorSchema.TagDefinition definition = owner.editor.DocumentProcessorInstance.am(tagName);
				isKnown = owner.editor.AllowAdHocTags || definition != null;
			}
			else
			{
				// Without a name, isKnown is true, so a malformed tag still gets the normal tag
				// class.
				isKnown = true;
			}
		}

		private bool IsKnown
		{
			get
			{
				return isKnown;
			}
		}

		public string TagName
		{
			get
			{
				return tagName;
			}
		}

		public bool IsWellFormed
		{
			get
			{
				return isWellFormed;
			}
		}

		public List<AttributeToken> Attributes
		{
			get
			{
				return attributes;
			}
		}

		/// <summary>
		/// Hides the base Start and returns the CSS class to use. The numeric offset is reached
		/// through base.Start or by casting to Token.
		/// </summary>
		public new string Start
		{
			get
			{
				if (this.IsKnown == false)
				{
					return EditorConstants.MarkupStrings.TagInvClass;
				}
				return EditorConstants.MarkupStrings.TagClass;
			}
		}

		public new bool Length
		{
			get
			{
				return isMultiline;
			}
		}

		private void Parse(string text)
		{
			// The brackets and a trailing '/' are dropped. Position starts at 1 to count the '<',
			// and each empty word from repeated separators advances it by one. For "<a href=x>" at
			// offset 0, "a" is the name and "href=x" gets offset 3.
			string content = text.Substring(1, text.Length - 2).TrimEnd();
			if (content.EndsWith("/") == true)
			{
				content = content.Remove(content.Length - 1);
			}
			string[] words = content.Split(Token.WhitespaceChars);
			int position = 1;
			for (int i = 0; i < words.Length; i++)
			{
				string word = words[i];
				if (string.IsNullOrEmpty(word))
				{
					position++;
					continue;
				}

				if (string.IsNullOrEmpty(this.tagName))
				{
					// First word is the tag name
					this.tagName = word;
				}
				else
				{
					// Other words are attributes
					attributes.Add(new AttributeToken(owner, word, base.Start + position, this));
				}
				position += word.Length + 1;
			}
			if (!string.IsNullOrEmpty(tagName) && tagName.StartsWith("/"))
			{
				// For closing tags, the schema lookup uses the name without its '/', so "</p>" is
				// looked up as "p".
				tagName = tagName.Substring(1);
			}
		}

		private string tagName;
		private List<AttributeToken> attributes;
		private bool isWellFormed;
		private bool isKnown;
		private bool isMultiline;
	}

	private class CommentToken : Token
	{
		public CommentToken(StyleApplier applier, string text, int offset)
			: base(applier, text, offset)
		{
			isComment = !string.IsNullOrEmpty(text) && text.StartsWith("<!--") && text.EndsWith("-->");
		}

		public bool IsComment
		{
			get
			{
				return isComment;
			}
		}

		public string CommentClass
		{
			get
			{
				return EditorConstants.MarkupStrings.CommentClass;
			}
		}

		private bool isComment;
	}

	private class ParsedText : Token
	{
		public ParsedText(StyleApplier applier, string text, int offset)
			: base(applier, text, offset)
		{
			tags = new List<TagToken>();
			comments = new List<CommentToken>();
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			// Comments are parsed first, so ParseTags can skip '<' and '>' that lie inside them.
			this.ParseComments(text);
			this.ParseTags(text);
		}

		public List<TagToken> Tags
		{
			get
			{
				return tags;
			}
		}

		public List<CommentToken> Comments
		{
			get
			{
				return comments;
			}
		}

		private bool IsInComment(int index)
		{
			for (int i = 0; i < comments.Count; i++)
			{
				// Both ends of the range are inclusive.
				if (comments[i].Start <= index && index <= comments[i].Start + comments[i].Length - 1)
				{
					return true;
				}
			}
			return false;
		}

		private void ParseComments(string text)
		{
			int start = 0;
			int end = -1;
			while (true)
			{
				start = text.IndexOf("<!--", start);
				end = text.IndexOf("-->", start + 1);
				if (start < 0 || end < 0)
				{
					break;
				}
				comments.Add(new CommentToken(owner, text.Substring(start, end - start + 3), start));
				// The search resumes one character after the last opener. An opener with no later
				// "-->" ends the scan.
				start++;
			}
		}

		private void ParseTags(string text)
		{
			int start = 0;
			int end = -1;
			while (true)
			{
				start = text.IndexOf('<', start);
				end = text.IndexOf('>', start + 1);
				if (start < 0 || end < 0)
				{
					break;
				}

				if (!this.IsInComment(start) && !this.IsInComment(end))
				{
					// When several '<' come before the next '>', the last one is taken. "x<y <b>"
					// yields the tag "<b>" at offset 4.
					while (true)
					{
						int next = text.IndexOf('<', start + 1);
						if (next == -1 || next >= end)
						{
							break;
						}
						start = next;
					}
					tags.Add(new TagToken(owner, text.Substring(start, end - start + 1), start));
				}
				start = end + 1;
			}
		}

		private List<TagToken> tags;
		private List<CommentToken> comments;
	}
}
