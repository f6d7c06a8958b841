/*
 * Highlights HTML source that is typed into a browser document as plain text. It listens for
 * change notifications and grows a pair of markup pointers to cover every changed range. It
 * classifies each edit, then re-parses the covered text into tags, attributes and comments by
 * scanning indexes. It then wraps those pieces in span elements whose CSS class marks them valid
 * or invalid against the editor's schema, or unwraps highlight elements that no longer fit.
 * StartChangeListening must run before any notification is handled, because it creates the shared
 * pointers and ranges, and EndChangeListening releases them.
 */
using System;
using System.Text;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal.HTML;
using System.Collections.Generic;
using C1.Win.Xhtml.XHTMLSchema;
using XmlMarkupServices = C1.Win.NormeRel.Internal.HTML.IMarkupServices;
using MarkupPointer = C1.Win.NormeRel.Internal.HTML.IMarkupPointer;
using TextSelection = C1.Win.NormeRel.Internal.HTML.IHTMLTxtRange;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Highlights invalid tags in source mode.
	/// </summary>
	internal class SourceHTMLHighlighter
	{
		# region Fields

		/// <summary>
		/// Chosen by GetActionType from the change in paragraph count and the length of the latest
		/// changed text; only AddParagraph and PasteText change the path taken in OnNotifyChange.
		/// </summary>
		private enum ActionType
		{
			TypeText,
			DeleteText,
			PasteText,
			AddParagraph
		}

		private const string TAG_SPAN = "span";
		private const string TAG_P = "p";
		private const string TAG_FONT = "font";

		// main object of the highlighter
		private NormeRel _editor;
		// original WebBrowser control with edited document
		private C1WebBrowserBase _webBrowser;
		// other utilites
		private XmlMarkupServices _xmlMarkupServices;
		/// <summary>
		/// Created unpositioned by StartChangeListening; SetChangedSelection only ever moves the
		/// start leftward and the end rightward, so together they span every range notified since
		/// listening began.
		/// </summary>
		private MarkupPointer _startPointer;
		private MarkupPointer _endPointer;
		/// <summary>
		/// Spans the accumulated pointer bounds; its text is what gets re-parsed, and duplicates of
		/// it serve as the working range for highlighting.
		/// </summary>
		private TextSelection _textSelection;
		/// <summary>
		/// Covers only the range of the latest notification; GetActionType and
		/// ExpandChangedSelection read it.
		/// </summary>
		private TextSelection _changedTextSelection;

		/// <summary>
		/// Fragment position that the working range's collapsed start sits at; SelectContent moves
		/// by the difference to the next content, so it is reset to 0 whenever a fresh duplicate
		/// range is started.
		/// </summary>
		private int _offset;
		// a temporary response COM value for IMarkupServices interface
		private int _comResult;
		private ActionType _action;
		/// <summary>
		/// Count of body children taken when listening starts and after every notification,
		/// compared by GetActionType to detect an added paragraph.
		/// </summary>
		private int _paragraphCount;
		/// <summary>
		/// True while the handler is attached and the COM pointers and ranges are held; guards
		/// against attaching twice and releasing twice.
		/// </summary>
		private bool _erhc;

		#endregion //Fields

		#region Lifecycle

		/// <summary>
		/// Creates a new HTML highlighter.
		/// </summary>
		public SourceHTMLHighlighter(NormeRel editor)
		{
			// Only stores references; nothing is subscribed or created until StartChangeListening.
			_editor = editor;
			_webBrowser = editor.Source.WebBrowser;
			_xmlMarkupServices = null;
			_startPointer = null;
			_endPointer = null;
			_textSelection = null;
		}

		#endregion //Lifecycle

		#region Methods

		/// <summary>
		/// Start listening to HTML document changes in source mode.
		/// </summary>
		public void StartChangeListening()
		{
			if (_webBrowser == null)
				return;

			// A restart first detaches the handler and releases the old pointers and ranges, so
			// the handler is never attached twice.
			if (_erhc)
				EndChangeListening();

			_erhc = false;

			_webBrowser.OnNotifyChange += new NotifyChangeEventHandler(OnNotifyChange);

			// The document object is used directly as the markup services; both pointers start
			// unpositioned and get placed by the first SetChangedSelection.
			_xmlMarkupServices = _webBrowser.Document as XmlMarkupServices;
			_comResult = _xmlMarkupServices.CreateMarkupPointer(out _startPointer);
			_comResult = _xmlMarkupServices.CreateMarkupPointer(out _endPointer);

			IHTMLBodyElement body = _webBrowser.Document.body as IHTMLBodyElement;
			// Both ranges start on the body and are later repositioned with MoveRangeToPointers;
			// the body itself is only needed to create them.
			_textSelection = body.createTextRange();
			_changedTextSelection = body.createTextRange();
			_offset = 0;

			_paragraphCount = ParagraphCount;
			Common.ReleaseComObject(body);
			body = null;

			_erhc = true;
		}

		/// <summary>
		/// Stop listening to HTML document changes in source mode.
		/// </summary>
		public void EndChangeListening()
		{
			if (_webBrowser == null)
				return;

			if (!_erhc)
				return;

			// A new delegate instance still detaches the handler, because delegate equality
			// compares target and method.
			_webBrowser.OnNotifyChange -= new NotifyChangeEventHandler(OnNotifyChange);

			// This reference is the document itself, so it is only cleared, while the pointers and
			// ranges created from it are released.
			_xmlMarkupServices = null;
			if (_startPointer != null)
				Common.ReleaseComObject(_startPointer);
			_startPointer = null;

			if (_endPointer != null)
				Common.ReleaseComObject(_endPointer);
			_endPointer = null;

			if (_textSelection != null)
				Common.ReleaseComObject(_textSelection);
			_textSelection = null;

			if (_changedTextSelection != null)
				Common.ReleaseComObject(_changedTextSelection);
			_changedTextSelection = null;

			_erhc = false;
		}

		#endregion Methods

		#region Implementation

		/// <summary>
		/// Contains info about changed HTML piece of code.
		/// </summary>
		private abstract class HTMLContent
		{
			/// <summary>
			/// Owning highlighter, through which the subclasses reach the editor's schema validator
			/// and the ad hoc tag setting.
			/// </summary>
			protected SourceHTMLHighlighter _parent;
			/// <summary>
			/// Character index within the text the content was parsed from; for example, attribute
			/// positions are offsets in the enclosing fragment.
			/// </summary>
			private int _startPosition;
			private int _length;

			public HTMLContent(SourceHTMLHighlighter parent, string content, int startPosition)
			{
				_parent = parent;
				_startPosition = startPosition;
				// Null or empty content gets length 0, and SelectContent skips zero-length
				// contents.
				_length = !string.IsNullOrEmpty(content) ? content.Length : 0;
			}

			public int StartPosition
			{
				get
				{
					return _startPosition;
				}
			}

			public int Length
			{
				get
				{
					return _length;
				}
			}

			/// <summary>
			/// Separators TryParse splits tag text on; consecutive separators yield empty parts,
			/// each of which still advances the position by one.
			/// </summary>
			protected static char[] _whitespaces = new char[]
			{
				'\u0009',
				'\u0010',
				'\u0011',
				'\u0012',
				'\u0013',
				'\u0020',
				'\u0085',
				'\u00A0',
				'\u000D',
				'\u000A'
			};
		}

		/// <summary>
		/// Contains info about an html text.
		/// </summary>
		private class HTMLText : HTMLContent
		{
			private string _value;

			public HTMLText(SourceHTMLHighlighter parent, string content, int startPosition)
				: base(parent, content, startPosition)
			{
				// Null content becomes an empty string, so Value is never null.
				_value = content == null ? string.Empty : content;
			}

			public string Value
			{
				get
				{
					return _value;
				}
			}

			public bool IsEmpty
			{
				get
				{
					return string.IsNullOrEmpty(_value);
				}
			}
		}

		/// <summary>
		/// Contains info about an html attribute.
		/// </summary>
		private class HTMLAttribute : HTMLContent
		{
			/// <summary>
			/// Stripped from both ends of an attribute value before the schema checks it, so 'bold'
			/// is tested as bold.
			/// </summary>
			private static char[] _quotationMarks = new char[]
				{
					'\'',// u0027 
					'\"' // u0022 
				};

			private HTMLText _name;
			private HTMLText _value;
			private HTMLTag _owner;
			private bool _isValidName;
			private bool _isValidValue;

			public HTMLAttribute(SourceHTMLHighlighter parent, string content, int startPosition, HTMLTag owner)
				: base(parent, content, startPosition)
			{
				_owner = owner;
				// The name is everything before the first '=' and the value everything after it:
				// "a=b=c" gives name "a" and value "b=c". At StartPosition 5, "href='x'" gives
				// name at 5 and value "'x'" at 10.
				string[] splittedByEq = content.Split(new char[] { '=' });
				if (splittedByEq.Length == 1)
				{
					// Without '=' the whole token is the name, and the value is empty and placed
					// at the end of the name, so it is never highlighted.
					_name = new HTMLText(_parent, content, StartPosition);
					_value = new HTMLText(parent, string.Empty, StartPosition + _name.Length);
				}
				else
				{
					_name = new HTMLText(parent, splittedByEq[0], StartPosition);
					_value = new HTMLText(parent, content.Substring(_name.Length + 1), StartPosition + _name.Length + 1);
				}

				// verify name
				Element element = _parent._editor.XMLValidator.GetSchemaElement(_owner.Name);
				// Ad hoc means the owner is unknown to the schema while ad hoc tags are allowed,
				// or the schema element is itself marked ad hoc; since && binds tighter than ||,
				// the grouping is exactly that.
				bool isAdHoc = (element == null) && _parent._editor.AllowAdHocTags || (element != null) && element.IsAdHoc;
				// Outside ad hoc tags, a name is valid only when it is a key in the schema
				// element's attribute table.
				_isValidName = isAdHoc || ((element != null) && element.Attributes.ContainsKey(_name.Value));

				// verify value
				if (_isValidName)
				{
					C1.Win.Xhtml.XHTMLSchema.Attribute schemaAttribute = element != null ?
						element.Attributes[_name.Value] as C1.Win.Xhtml.XHTMLSchema.Attribute : null;
					// An invalid name leaves the value marked valid, so only the name gets
					// flagged.
					_isValidValue = isAdHoc || (schemaAttribute != null && schemaAttribute.IsValidValue(_value.Value.Trim(_quotationMarks)));
				}
				else
				{
					// name is incorrect
					_isValidValue = true;
				}
			}

			public HTMLText Name
			{
				get
				{
					return _name;
				}
			}

			public HTMLText Value
			{
				get
				{
					return _value;
				}
			}

			/// <summary>
			/// Maps validity to the CSS class constant that SelectContent writes on the wrapping
			/// span.
			/// </summary>
			public string NameClass
			{
				get
				{
					if (!IsValidName)
						return Const.SourceHighlightingSchema.InvalidAttrNameClass;
					return Const.SourceHighlightingSchema.ValidAttrNameClass;
				}
			}

			public string ValueClass
			{
				get
				{
					if (!IsValidValue)
						return Const.SourceHighlightingSchema.InvalidAttrValueClass;
					return Const.SourceHighlightingSchema.ValidAttrValueClass;
				}
			}

			private bool IsValidName
			{
				get
				{
					return _isValidName;
				}
			}

			private bool IsValidValue
			{
				get
				{
					return _isValidValue;
				}
			}
		}

		/// <summary>
		/// Contains info about an html tag.
		/// </summary>
		private class HTMLTag : HTMLContent
		{
			private string _name;
			private List<HTMLAttribute> _attributes;
			private bool _isValidStructure;
			private bool _isValidName;
			private bool _multiline;

			public HTMLTag(SourceHTMLHighlighter parent, string content, int startPosition)
				: base(parent, content, startPosition)
			{
				_attributes = new List<HTMLAttribute>();
				_name = null;
				// Only text that starts with '<' and ends with '>' is parsed; otherwise the name
				// stays null and the tag counts as valid.
				_isValidStructure = !string.IsNullOrEmpty(content) && content.StartsWith("<") && content.EndsWith(">");
				// OnNotifyChange turns "\r\n" into "\n" before parsing, so a '\n' test detects
				// every line break.
				_multiline = !string.IsNullOrEmpty(content) && content.Contains("\n");
				if (_isValidStructure)
				{
					TryParse(content);
				}
				if (!string.IsNullOrEmpty(_name))
				{
					Element element = _parent._editor.XMLValidator.GetSchemaElement(_name);
					// With ad hoc tags allowed, any name is valid; otherwise the schema must know
					// it. Closing tags are checked by their name without the '/'.
					_isValidName = _parent._editor.AllowAdHocTags || (element != null);
				}
				else
					_isValidName = true;
			}

			/// <summary>
			/// Trace for "&lt;a href='x' /&gt;": the inner text becomes "a href='x' ", which splits
			/// into "a", "href='x'" and "". Position starts at 1 to skip '&lt;', so "a" becomes the
			/// name and the attribute sits at offset 3 from the tag start.
			/// </summary>
			private void TryParse(string content)
			{
				//remove brackets
				string innerContent = content.Substring(1, content.Length - 2).TrimEnd();
				if (innerContent.EndsWith("/"))
					innerContent = innerContent.Remove(innerContent.Length - 1);
				string[] parts = innerContent.Split(_whitespaces);
				int startPosition = 1;
				for (int index = 0; index < parts.Length; index++)
				{
					string str = parts[index];
					if (string.IsNullOrEmpty(str))
					{
						// An empty part stands for one extra separator character.
						startPosition++;
						continue;
					}
					if (string.IsNullOrEmpty(_name))
						_name = str;
					else
					{
						_attributes.Add(new HTMLAttribute(_parent, str, StartPosition + startPosition, this));
					}
					startPosition += str.Length + 1;
				}

				// A leading '/' is dropped, so "</p>" is named "p" and validated like "<p>".
				if (!string.IsNullOrEmpty(_name) && _name.StartsWith("/"))
					_name = _name.Substring(1);
			}

			private bool IsValidName
			{
				get
				{
					return _isValidName;
				}
			}

			public string Name
			{
				get
				{
					return _name;
				}
			}

			public bool IsValidStructure
			{
				get
				{
					return _isValidStructure;
				}
			}

			public List<HTMLAttribute> Attributes
			{
				get
				{
					return _attributes;
				}
			}

			public string Class
			{
				get
				{
					if (!IsValidName)
						return Const.SourceHighlightingSchema.InvalidTagClass;
					return Const.SourceHighlightingSchema.ValidTagClass;
				}
			}

			public bool IsMultiline
			{
				get
				{
					return _multiline;
				}
			}
		}

		/// <summary>
		/// Contains info about an html comment.
		/// </summary>
		private class HTMLComment : HTMLContent
		{
			private bool _isValidStructure;
			public HTMLComment(SourceHTMLHighlighter parent, string content, int startPosition)
				: base(parent, content, startPosition)
			{
				// A comment is well formed only when it begins with "<!--" and ends with "-->".
				_isValidStructure = !string.IsNullOrEmpty(content) && content.StartsWith("<!--") && content.EndsWith("-->");
			}

			public bool IsValid
			{
				get
				{
					return _isValidStructure;
				}
			}

			public string Class
			{
				get
				{
					return Const.SourceHighlightingSchema.CommentClass;
				}
			}
		}

		/// <summary>
		/// Contains info about a changed html code fragment.
		/// </summary>
		private class HTMLFragment : HTMLContent
		{
			private List<HTMLTag> _tags;
			private List<HTMLComment> _comments;

			/// <summary>
			/// Both ends are inclusive: a comment at 4 with length 8 covers positions 4 through 11.
			/// </summary>
			private bool IsInComments(int position)
			{
				for (int i = 0; i < _comments.Count; i++)
				{
					if (_comments[i].StartPosition <= position && position <= _comments[i].StartPosition + _comments[i].Length - 1)
						return true;
				}
				return false;
			}

			/// <summary>
			/// Pairs each "&lt;!--" with the first "--&gt;" after it. For "x&lt;!--a--&gt;", start
			/// 1 and end 6 give the substring of length 6-1+3=8. The search resumes one character
			/// after the previous opening.
			/// </summary>
			private void AddComments(string content)
			{
				int commentStartPosition = 0;
				int commentEndPosition = -1;
				while (true)
				{
					commentStartPosition = content.IndexOf("<!--", commentStartPosition);
					commentEndPosition = content.IndexOf("-->", commentStartPosition + 1);
					if (commentStartPosition < 0 || commentEndPosition < 0)
						break;
					_comments.Add(new HTMLComment(_parent, content.Substring(commentStartPosition, commentEndPosition - commentStartPosition + 3), commentStartPosition));
					commentStartPosition++;
				}
			}

			/// <summary>
			/// Pairs each '&lt;' with the next '&gt;' and skips pairs with either end inside a
			/// comment. The inner loop moves the start to the last '&lt;' before that '&gt;': in
			/// "1&lt;2&lt;b&gt;" the pair (1,5) becomes "&lt;b&gt;" at 3. Scanning resumes after
			/// the '&gt;'.
			/// </summary>
			private void AddTags(string content)
			{
				int tagStartPosition = 0;
				int tagEndPosition = -1;
				while (true)
				{
					tagStartPosition = content.IndexOf('<', tagStartPosition);
					tagEndPosition = content.IndexOf('>', tagStartPosition + 1);
					if (tagStartPosition < 0 || tagEndPosition < 0)
						break;

					if (!IsInComments(tagStartPosition) && !IsInComments(tagEndPosition))
					{
						while (true)
						{
							int newStart = content.IndexOf('<', tagStartPosition + 1);
							if ((newStart != -1) && (newStart < tagEndPosition))
								tagStartPosition = newStart;
							else
								break;
						}
						_tags.Add(new HTMLTag(_parent, content.Substring(tagStartPosition, tagEndPosition - tagStartPosition + 1), tagStartPosition));
					}
					tagStartPosition = tagEndPosition + 1;
				}
			}

			/// <summary>
			/// Comments are collected before tags, because AddTags consults them to skip commented
			/// markup.
			/// </summary>
			public HTMLFragment(SourceHTMLHighlighter parent, string content, int startPosition)
				: base(parent, content, startPosition)
			{
				_tags = new List<HTMLTag>();
				_comments = new List<HTMLComment>();
				if (string.IsNullOrEmpty(content))
					return;

				AddComments(content);
				AddTags(content);
			}

			public List<HTMLTag> Tags
			{
				get
				{
					return _tags;
				}
			}

			public List<HTMLComment> Comments
			{
				get
				{
					return _comments;
				}
			}

		}

		/// <summary>
		/// Handles all the changes in source mode, such as typing, pasting, removing html elements.
		/// </summary>
		private void OnNotifyChange(object sender, NotifyChangeEventArgs e)
		{
			// Nothing is done unless the notification allows changing the document.
			if (!e.CanChangeHTMLDocument)
				return;

			IHTMLElement elem = null;

			try
			{
				// Grows the accumulated bounds first, then points the changed range at just this
				// notification's pointers.
				SetChangedSelection(e);
				_comResult = _xmlMarkupServices.MoveRangeToPointers(e.Pointer1, e.Pointer2, _changedTextSelection);

				// The action is classified before the finally block refreshes _paragraphCount, so
				// the comparison is against the count before this change.
				_action = GetActionType();
				// A new paragraph only gets the previous paragraph's indentation; no highlighting
				// pass follows.
				if (_action == ActionType.AddParagraph)
				{
					OnPasteTag(e);
					return;
				}
				if (_action == ActionType.PasteText)
				{
					ExpandChangedSelection();
				}

				// The element enclosing the end of the change decides whether an existing
				// highlight is redone locally; a true result ends the handling.
				_comResult = e.Pointer2.CurrentScope(out elem);
				if (CheckParentForErroneousTag(elem))
					return;

				// Takes the whole accumulated range, not just the latest change, and normalises
				// line breaks to '\n' so that each break is one index in the parsed string.
				string changedContent = _textSelection.text == null ? string.Empty : _textSelection.text.Replace("\r\n", "\n");
				if (!string.IsNullOrEmpty(changedContent))
				{
					HTMLFragment fragment = new HTMLFragment(this, changedContent, 0);

					// Tags are processed only when no new comment span was added.
					if (!ProcessComments(fragment))
					{
						ProcessSourceCode(fragment);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is shown to the user instead of escaping the event handler.
				_editor.ShowMessageBox(ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (elem != null)
					Common.ReleaseComObject(elem);
				elem = null;
				// Runs after every notification, including the early returns.
				_paragraphCount = ParagraphCount;
			}
		}

		/// <summary>
		/// Gets count of paragraphs at the current moment.
		/// </summary>
		private int ParagraphCount
		{
			get
			{
				// Counts all direct children of the body, not only paragraph elements.
				IHTMLElementCollection children = _webBrowser.Document.body.children as IHTMLElementCollection;
				int count = children.length;
				Common.ReleaseComObject(children);
				return count;
			}
		}

		/// <summary>
		/// Expands changed Text Selection.
		/// </summary>
		private void SetChangedSelection(NotifyChangeEventArgs args)
		{
			// Unpositioned pointers first go to Pointer1; then the start moves to whichever
			// notified pointer is further left and the end to whichever is further right. Bounds
			// [10,20] with a change [5,12] become [5,20].
			bool result;
			_comResult = _startPointer.IsPositioned(out result);
			if (!result)
				_comResult = _startPointer.MoveToPointer(args.Pointer1);

			_comResult = _endPointer.IsPositioned(out result);
			if (!result)
				_comResult = _endPointer.MoveToPointer(args.Pointer1);

			_startPointer.IsRightOf(args.Pointer1, out result);
			if (result)
				_comResult = _startPointer.MoveToPointer(args.Pointer1);
			_startPointer.IsRightOf(args.Pointer2, out result);
			if (result)
				_comResult = _startPointer.MoveToPointer(args.Pointer2);

			_endPointer.IsLeftOf(args.Pointer1, out result);
			if (result)
				_comResult = _endPointer.MoveToPointer(args.Pointer1);
			_endPointer.IsLeftOf(args.Pointer2, out result);
			if (result)
				_comResult = _endPointer.MoveToPointer(args.Pointer2);

			_comResult = _xmlMarkupServices.MoveRangeToPointers(_startPointer, _endPointer, _textSelection);
		}

		/// <summary>
		/// Expands the changed selection to the content of the element.
		/// </summary>
		private void OnPasteTag(IHTMLElement target)
		{
			// Temporary pointers just inside the element's boundaries are fed in as a synthetic
			// notification, so the accumulated bounds grow to cover the element's whole content.
			MarkupPointer startPointer;
			_comResult = _xmlMarkupServices.CreateMarkupPointer(out startPointer);
			MarkupPointer endPointer;
			_comResult = _xmlMarkupServices.CreateMarkupPointer(out endPointer);

			startPointer.MoveAdjacentToElement(target, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
			endPointer.MoveAdjacentToElement(target, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
			NotifyChangeEventArgs args = new NotifyChangeEventArgs(null, startPointer, endPointer, true, null, false, false, ChangeNotifyType.Generic);
			SetChangedSelection(args);
			Common.ReleaseComObject(startPointer);
			startPointer = null;
			Common.ReleaseComObject(endPointer);
			endPointer = null;
		}

		/// <summary>
		/// Repeats the leading spaces of the previous paragraph in the added paragraph.
		/// </summary>
		private void OnPasteTag(NotifyChangeEventArgs args)
		{
			// The element just left of Pointer2 is the new paragraph. The difference between the
			// previous sibling's text length with and without leading whitespace is the indent: "
			// foo" gives 6-3=3 spaces inserted and a caret moved by 3. With no previous sibling
			// the indent is 0.
			MARKUP_CONTEXT_TYPE type;
			IHTMLElement target;
			int posInContext = 0;
			string tagName;

			// tagName is reused below to hold the previous sibling's text.
			args.Pointer2.Left(false, out type, out target, ref posInContext, out tagName);

			if (target == null)
				return;

			IHTMLElement elementBefore = (target as IHTMLDOMNode).previousSibling as IHTMLElement;
			tagName = elementBefore != null ? elementBefore.innerText : "";

			int startLength = string.IsNullOrEmpty(tagName) ? 0 : tagName.Length;
			string tagNameTrimmed = string.IsNullOrEmpty(tagName) ? string.Empty : tagName.TrimStart();
			int trimmedLength = string.IsNullOrEmpty(tagNameTrimmed) ? 0 : tagNameTrimmed.Length;

			target.insertAdjacentText("afterBegin", new string(' ', startLength - trimmedLength));

			args.Caret.MoveOffset(startLength - trimmedLength);
		}

		/// <summary>
		/// Removes the highlighting element around the pasted text.
		/// </summary>
		private void ExpandChangedSelection()
		{
			// When the pasted text is only part of a span or font element, the bounds first grow
			// to its whole content, so that content is re-parsed once the element is removed.
			IHTMLElement parent = _changedTextSelection.parentElement();
			if (IsTag(parent, TAG_SPAN) || IsTag(parent, TAG_FONT))
			{
				if (parent.innerText != _changedTextSelection.text)
				{
					OnPasteTag(parent);
				}

				Unwrap(parent);
			}

			Common.ReleaseComObject(parent);
			parent = null;
		}

		/// <summary>
		/// Checks a parent or a parent's parent element of html source code for validity.
		/// </summary>
		private bool CheckParentForErroneousTag(IHTMLElement parent)
		{
			// A tag span is re-evaluated in place. An attribute span inside a tag span is removed
			// and the tag span is re-evaluated. A comment span is kept only while it still holds a
			// comment. A paragraph loses its direct font children, and a font element is removed.
			// True means the caller skips the full pass.
			bool result = false;

			if (IsClassOf(parent))
			{
				result = UnwrapIfClassOf(parent);
			}
			else if (IsClassNameOf(parent) || IsClassValueOf(parent))
			{
				IHTMLElement parentOfParent = parent.parentElement;
				if (parentOfParent != null)
				{
					if (IsClassOf(parentOfParent))
					{
						Unwrap(parent);

						result = UnwrapIfClassOf(parentOfParent);
					}
					Common.ReleaseComObject(parentOfParent);
				}
			}
			else if (IsClassOf(parent, Const.SourceHighlightingSchema.CommentClass))
			{
				result = ProcessCommentsForErroneous(parent);
			}
			else if (IsTag(parent, TAG_P))
			{
				ProcessChildElements(parent, TAG_FONT);
			}
			else if (IsTag(parent, TAG_FONT))
			{
				Unwrap(parent);
			}

			return result;
		}

		/// <summary>
		/// Removes html elements with comments if they are not valid comments.
		/// </summary>
		private bool ProcessCommentsForErroneous(IHTMLElement parent)
		{
			// Returns true, stopping further processing, while the text still contains a complete
			// comment; otherwise it grows the bounds, removes the span and returns false so
			// everything is re-parsed.
			bool result = true;
			HTMLFragment fragment = new HTMLFragment(this, parent.innerText, 0);
			if (fragment.Comments.Count == 0)
			{
				OnPasteTag(parent);
				Unwrap(parent);
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Processes a html fragment with tags.
		/// Wraps erroneous html in 'span' elements.
		/// Removes 'span' elements if they don't contain errors.
		/// </summary>
		private bool UnwrapIfClassOf(IHTMLElement parent)
		{
			// No tags: the span is removed and true is returned. Exactly one well-formed tag
			// covering the whole text: the span is kept, its class refreshed, its inner spans
			// removed and its attributes re-highlighted. A single partial tag: the span is removed
			// and false is returned. With two or more tags neither branch runs.
			bool result = false;

			HTMLFragment fragment = new HTMLFragment(this, parent.innerText, 0);
			if (fragment.Tags.Count == 0)
			{
				OnPasteTag(parent);
				ProcessChildElements(parent, TAG_SPAN);
				Unwrap(parent);
				result = true;
			}
			if (fragment.Tags.Count == 1)
			{
				HTMLTag tag = fragment.Tags[0];
				if (tag.IsValidStructure && (tag.Length == fragment.Length))
				{
					ProcessChildElements(parent, TAG_SPAN);
					parent.className = tag.Class;

					// Attribute positions are relative to the span's own text, so the range starts
					// at the span content and _offset restarts at 0.
					TextSelection range = _textSelection.duplicate();
					range.moveToElementText(parent);
					_offset = 0;
					result = DefineTag(range, tag);
					Common.ReleaseComObject(range);
					range = null;
				}
				else
				{
					OnPasteTag(parent);
					ProcessChildElements(parent, TAG_SPAN);
					Unwrap(parent);
					result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Calls 'Unwrap' method on all the child elements with provided tag.
		/// </summary>
		private bool ProcessChildElements(IHTMLElement parent, string parentClass)
		{
			// Removes only direct children whose tag name matches, keeping their content, and
			// reports whether any were removed.
			bool result = false;
			IHTMLElementCollection coll = parent.children as IHTMLElementCollection;
			foreach (IHTMLElement childNode in coll)
			{
				if (IsTag(childNode, parentClass))
				{
					Unwrap(childNode);
					result = true;
				}
				Common.ReleaseComObject(childNode);
			}
			Common.ReleaseComObject(coll);
			coll = null;

			return result;
		}

		/// <summary>
		/// Highlights the comments of a string of html code.
		/// </summary>
		private bool ProcessComments(HTMLFragment fragment)
		{
			// Returns true when at least one new comment span was inserted.
			bool result = false;
			TextSelection range = _textSelection.duplicate();
			_offset = 0;

			for (int i = 0; i < fragment.Comments.Count; i++)
			{
				HTMLComment comment = fragment.Comments[i];
				result |= SelectContent(range, comment, comment.Class);
			}

			Common.ReleaseComObject(range);
			return result;
		}

		/// <summary>
		/// Processes a string of html code and decides how it will be highlighted.
		/// </summary>
		private bool ProcessSourceCode(HTMLFragment fragment)
		{
			// A multiline tag gets no span of its own, only attribute highlighting; a single-line
			// tag has its attributes highlighted only when its own span was newly added.
			bool result = false;
			TextSelection range = _textSelection.duplicate();
			_offset = 0;

			for (int i = 0; i < fragment.Tags.Count; i++)
			{
				HTMLTag tag = fragment.Tags[i];

				if (tag.IsMultiline)
				{
					result = DefineTag(range, tag);
					continue;
				}

				if (SelectContent(range, tag, tag.Class))
				{
					result = true;
					DefineTag(range, tag);
				}
			}

			Common.ReleaseComObject(range);
			return result;
		}

		/// <summary>
		/// Defines how the attributes of a tag should be highlighted.
		/// </summary>
		private bool DefineTag(TextSelection range, HTMLTag tag)
		{
			// Name then value per attribute, in increasing position, as SelectContent's relative
			// moves expect.
			bool result = false;
			foreach (HTMLAttribute attribute in tag.Attributes)
			{
				result |= SelectContent(range, attribute.Name, attribute.NameClass);
				result |= SelectContent(range, attribute.Value, attribute.ValueClass);
			}
			return result;
		}

		/// <summary>
		/// Tries to add new highlight tag around a html fragment.
		/// </summary>
		private bool SelectContent(TextSelection range, HTMLContent html, string noteClass)
		{
			// Moves the collapsed range by the distance from _offset and then extends it by the
			// length: with _offset 0, content at 7 of length 3 selects characters 7 to 9 and sets
			// _offset to 7. The range is collapsed again so the next call measures from here.
			bool bChanged = false;
			if (html.Length > 0)
			{
				range.collapse(true);
				range.move("character", html.StartPosition - _offset);
				range.moveEnd("character", html.Length);
				_offset = html.StartPosition;
				IHTMLElement parent = range.parentElement();

				TextSelection selection = range.duplicate();
				range.collapse(true);

				// correct that selection is quoted by highlighting infrastructure
				if (noteClass == Const.SourceHighlightingSchema.ValidTagClass ||
					noteClass == Const.SourceHighlightingSchema.InvalidTagClass)
				{
					// Only tag spans have their bounds moved out of highlight spans at the edges.
					CorrectSelectionHighlight(selection);
				}

				// Skipped when the text is empty or already sits in an element with the same
				// class, so repeated passes don't nest identical spans.
				if (!string.IsNullOrEmpty(selection.text) && !IsClassOf(parent, noteClass))
				{
					string newContent = CorrectText(selection.htmlText);
					selection.pasteHTML(string.Format("<{2} class=\"{1}\">{0}</{2}>", newContent, noteClass, TAG_SPAN));
					bChanged = true;
				}

				Common.ReleaseComObject(selection);
				selection = null;
				Common.ReleaseComObject(parent);
				parent = null;
			}
			return bChanged;
		}

		/// <summary>
		/// Removes odd non-breaking spaces in string.
		/// </summary>
		private string CorrectText(string content)
		{
			// Walks right to left, and each space preceded by a space becomes &nbsp;: "a   b"
			// becomes "a &nbsp;&nbsp;b". Replacing at j leaves lower indexes unchanged.
			StringBuilder builder = new StringBuilder(content);
			// " &nbsp; &nbsp;" ---- > "&nbsp; &nbsp; "
			for (int j = builder.Length - 1; j > 0; j--)
			{
				if (builder[j] == ' ' && builder[j - 1] == ' ')
				{
					builder.Replace(" ", "&nbsp;", j, 1);
				}
			}

			builder.Replace("\r\n", "");// otherwise 'pasteHTML' command can lead to table appearance

			return builder.ToString();
		}

		/// <summary>
		/// Moves the selection bounds out of highlighting 'span' elements at its edges.
		/// </summary>
		private void CorrectSelectionHighlight(TextSelection range)
		{
			// If the start lies in a span at or before its content end, it moves past the span's
			// end. If the end lies in a span at or after its content start, it moves before the
			// span's beginning. If the end then falls left of the start, the range collapses to
			// the start.
			MarkupPointer ptrStart, ptrEnd, ptrTemp;
			IHTMLElement parent;
			bool checkStart = false;
			bool checkEnd = false;

			_comResult = _xmlMarkupServices.CreateMarkupPointer(out ptrStart);
			_comResult = _xmlMarkupServices.CreateMarkupPointer(out ptrEnd);
			_xmlMarkupServices.MovePointersToRange(range, ptrStart, ptrEnd);

			_comResult = _xmlMarkupServices.CreateMarkupPointer(out ptrTemp);

			//left correction
			_comResult = ptrStart.CurrentScope(out parent);
			if (IsTag(parent, TAG_SPAN))
			{
				ptrTemp.MoveAdjacentToElement(parent, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
				ptrStart.IsLeftOfOrEqualTo(ptrTemp, out checkStart);
				if (checkStart)
				{
					ptrStart.MoveAdjacentToElement(parent, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
				}
			}

			//right correction
			_comResult = ptrEnd.CurrentScope(out parent);
			if (IsTag(parent, TAG_SPAN))
			{
				ptrTemp.MoveAdjacentToElement(parent, _ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
				ptrEnd.IsRightOfOrEqualTo(ptrTemp, out checkEnd);
				if (checkEnd)
				{
					ptrEnd.MoveAdjacentToElement(parent, _ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
					bool inverted;
					ptrEnd.IsLeftOf(ptrStart, out inverted);
					if (inverted)
						_comResult = ptrEnd.MoveToPointer(ptrStart);
				}
			}

			// The range is rewritten only when a bound actually moved.
			if (checkStart || checkEnd)
			{
				_comResult = _xmlMarkupServices.MoveRangeToPointers(ptrStart, ptrEnd, range);
			}

			Common.ReleaseComObject(parent);
			parent = null;
			Common.ReleaseComObject(ptrStart);
			ptrStart = null;
			Common.ReleaseComObject(ptrEnd);
			ptrEnd = null;
			Common.ReleaseComObject(ptrTemp);
			ptrTemp = null;
		}

		/// <summary>
		/// Removes the html element and leaves its content.
		/// </summary>
		private void Unwrap(IHTMLElement parent)
		{
			IHTMLDOMNode node = parent as IHTMLDOMNode;
			if (node != null)
			{
				// removeNode(false) removes the element but keeps its children in place.
				node.removeNode(false);
			}
		}

		/// <summary>
		/// Verifies that the html element has provided class name.
		/// </summary>
		private bool IsClassOf(IHTMLElement element, string className)
		{
			// Class names are compared without regard to case.
			return string.Compare(element.className, className, true) == 0;
		}

		/// <summary>
		/// Verifies that the html element has provided tag.
		/// </summary>
		private bool IsTag(IHTMLElement element, string tagName)
		{
			return string.Compare(element.tagName, tagName, true) == 0;
		}

		/// <summary>
		/// Verifies what type of editing will occur: pasted content, removed content etc.
		/// </summary>
		private ActionType GetActionType()
		{
			// A rise of exactly one is an added paragraph; empty changed text or a drop is a
			// deletion. One character, or two whitespace-only characters, counts as typing.
			// Everything else, including a rise of two or more paragraphs with longer text, is a
			// paste.
			int pCountDiff = ParagraphCount - _paragraphCount;
			if (pCountDiff == 1)
			{// pasted paragraph
				return ActionType.AddParagraph;
			}
			else if (string.IsNullOrEmpty(_changedTextSelection.text) || pCountDiff < 0)
			{// deleted content
				return ActionType.DeleteText;
			}
			else if (_changedTextSelection.text.Length == 1)
			{// printed symbol
				return ActionType.TypeText;
			}
			else if (_changedTextSelection.text.Length == 2 && _changedTextSelection.text.Trim().Length == 0)
			{// pasted symbol
				return ActionType.TypeText;
			}

			// pasted content
			return ActionType.PasteText;
		}

		/// <summary>
		/// Returns 'true' if the html element has the class for a tag.
		/// </summary>
		private bool IsClassOf(IHTMLElement element)
		{
			// True for tag spans of either validity.
			return IsClassOf(element, Const.SourceHighlightingSchema.ValidTagClass) || IsClassOf(element, Const.SourceHighlightingSchema.InvalidTagClass);
		}

		/// <summary>
		/// Returns 'true' if the html element has the class name.
		/// </summary>
		private bool IsClassNameOf(IHTMLElement element)
		{
			return IsClassOf(element, Const.SourceHighlightingSchema.ValidAttrNameClass) || IsClassOf(element, Const.SourceHighlightingSchema.InvalidAttrNameClass);
		}

		/// <summary>
		/// Returns 'true' if the html element has the class value.
		/// </summary>
		private bool IsClassValueOf(IHTMLElement element)
		{
			return IsClassOf(element, Const.SourceHighlightingSchema.ValidAttrValueClass) || IsClassOf(element, Const.SourceHighlightingSchema.InvalidAttrValueClass);
		}

		#endregion Implementation
	}
}
