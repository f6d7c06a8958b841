namespace C1.Win.NormeRel.Internal
{
    using C1.Win.Xhtml;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using C1.Win.NormeRel.Internal.HTML;

    /// <summary>
    /// Handlers application for working with highlighted HTML.
    /// </summary>
    internal class SourceHTMLHighlighter
    {
        #region : Private classes

        /// <summary>
        /// Parameters action with highlighted HTML.
        /// </summary>
        private enum ActionType
        {
            /// <summary>
            /// Typed some text.
            /// </summary>
            /// 
            TypeText,
            /// <summary>
            /// Selecte and delete text.
            /// </summary>
            DeleteText,
            /// <summary>
            /// Selecte and paste text.
            /// </summary>
            PasteText,
            /// <summary>
            /// New paragraph added.
            /// </summary>
            AddParagraph,
        }

        /// <summary>
        /// Base class for HTML content class
        /// </summary>
        private abstract class HTMLContent
        {
            /// <summary>
            /// The list most common white space symbols
            /// </summary>
            protected static char[] _whitespaces = new char[] { '\x0009', '\x0010', '\x0011', '\x0012', '\x0013', '\x0020', '\x0085', '\x00A0', '\x000D', '\x000A' };
            /// <summary>
            /// SourceHTMLHighlighter object
            /// </summary>
            protected SourceHTMLHighlighter _parent;
            private int _startPosition;
            private int _length;

            /// <summary>
            /// Creates an instance of <see cref="HTMLContent"/> based on the specified content value.
            /// </summary>
            /// <param name="parent">Parent SourceHTMLHighlighter object</param>
            /// <param name="content">Content value</param>
            /// <param name="startPosition">Content start position</param>
            public HTMLContent(SourceHTMLHighlighter parent, string content, int startPosition)
            {
                _parent = parent;
                _startPosition = startPosition;
                _length = string.IsNullOrEmpty(content) ? 0 : content.Length;
            }
            /// <summary>
            /// Content item start position in html document
            /// </summary>
            public int StartPosition
            {
                get { return _startPosition; }
            }
            /// <summary>
            /// Content item length
            /// </summary>
            public int Length
            {
                get { return _length; }
            }
        }

        /// <summary>
        /// Represents the object model for html text.
        /// </summary>
        private class HTMLText : HTMLContent
        {
            private string _value;

            /// <summary>
            /// Creates an instance of <see cref="HTMLText"/> based on the specified content value.
            /// </summary>
            /// <param name="parent">Parent SourceHTMLHighlighter object</param>
            /// <param name="content">Text value</param>
            /// <param name="startPosition">Text start position</param>
            public HTMLText(SourceHTMLHighlighter parent, string content, int startPosition)
                : base(parent, content, startPosition)
            {
                _value = (content == null) ? string.Empty : content;
            }
            /// <summary>
            /// String value of html text
            /// </summary>
            public string Value
            {
                get { return _value; }
            }
            /// <summary>
            /// Check html text for empty
            /// </summary>
            public bool IsEmpty
            {
                get { return string.IsNullOrEmpty(_value); }
            }
        }

        /// <summary>
        /// Represents the object model for html attribute. (name and value)
        /// </summary>
        private class HTMLAttribute : HTMLContent
        {
            private HTMLText _name;
            private HTMLText _value;
            private HTMLTag _owner;
            private bool _isValidName;
            private bool _isValidValue;

            /// <summary>
            /// Creates an instance of <see cref="HTMLAttribute"/> based on the specified content value.
            /// </summary>
            /// <param name="parent">Parent SourceHTMLHighlighter object</param>
            /// <param name="content">Attribute value</param>
            /// <param name="startPosition">Attribute start position</param>
            /// <param name="owner">HTMLTag object</param>
            public HTMLAttribute(SourceHTMLHighlighter parent, string content, int startPosition, HTMLTag owner)
                : base(parent, content, startPosition)
            {
                _owner = owner;
                // Only the first '=' separates name from value; the value is taken as the rest of
                // the content, so "a=b=c" has name "a" and value "b=c".
                string[] parts = content.Split(new char[] { '=' });
                if (parts.Length == 1)
                {
                    _name = new HTMLText(_parent, content, StartPosition);
                    // With no '=' the value is empty and sits right after the name, so
                    // HighlightValue skips it because its length is zero.
                    _value = new HTMLText(parent, string.Empty, StartPosition + _name.Length);
                }
                else{
                    _name = new HTMLText(parent, parts[0], StartPosition);
                    // The value starts one past the '=', e.g. "id='x'" at 10 gives a name at 10
                    // and the value "'x'" at 13.
                    _value = new HTMLText(parent, content.Substring(_name.Length + 1), StartPosition + _name.Length + 1);
                }
                XHTMLSchema.Element elementSchema = _parent._editor.XMLValidator.GetSchemaElement(_owner.Name);
                // Ad hoc content is accepted either when the schema has no element and the editor
                // allows ad hoc tags, or when the schema element itself is marked ad hoc.
                bool allowAdHoc = (elementSchema == null && _parent._editor.AllowAdHocTags) || (elementSchema != null && elementSchema.IsAdHoc);
                _isValidName = allowAdHoc || (elementSchema != null && elementSchema.Attributes.ContainsKey(_name.Value));
                // An unknown attribute name is already marked invalid, so its value is not judged
                // and counts as valid.
                if (_isValidName)
                {
                    XHTMLSchema.Attribute attributeSchema = (elementSchema != null) ? elementSchema.Attributes[_name.Value] as XHTMLSchema.Attribute : null;
                    // Quotes are trimmed before the schema check, so 'x' and "x" are checked as
                    // the bare x.
                    _isValidValue = allowAdHoc || (attributeSchema != null && attributeSchema.IsValidValue(_value.Value.Trim(trimAttributeValues)));
                }
                else
                    _isValidValue = true;
            }
            /// <summary>
            /// The HTML attribute name
            /// </summary>
            public HTMLText Name
            {
                get { return _name; }
            }
            /// <summary>
            /// The HTML attribute value
            /// </summary>
            public HTMLText Value
            {
                get { return _value; }
            }
            /// <summary>
            /// The HTML attribute name Css style class name
            /// </summary>
            public string NameClass
            {
                get { return (IsValidName) ? Const.SourceHighlightingSchema.ValidAttrNameClass : Const.SourceHighlightingSchema.InvalidAttrNameClass; }
            }
            /// <summary>
            /// The HTML attribute value Css style class name
            /// </summary>
            public string ValueClass
            {
                get { return (IsValidValue) ? Const.SourceHighlightingSchema.ValidAttrValueClass : Const.SourceHighlightingSchema.InvalidAttrValueClass; }
            }
            /// <summary>
            /// Check is valid HTML attribute name
            /// </summary>
            private bool IsValidName
            {
                get { return _isValidName; }
            }
            /// <summary>
            /// Check is valid HTML attribute value
            /// </summary>
            private bool IsValidValue
            {
                get { return _isValidValue; }
            }
            // The list characters trims from an attribute value 
            private static char[] trimAttributeValues = new char[] { '\'', '"' };
        }

        /// <summary>
        /// Represents the object model for HTML Tag.
        /// </summary>
        private class HTMLTag : HTMLContent
        {
            private string _name;
            private List<HTMLAttribute> _attributes;
            private bool _isValidStructure;
            private bool _isValidName;
            private bool _isMultiline;

            /// <summary>
            /// Creates an instance of <see cref="HTMLTag"/> based on the specified content value.
            /// </summary>
            /// <param name="parent">Parent SourceHTMLHighlighter object</param>
            /// <param name="content">Tag value</param>
            /// <param name="startPosition">Tag start position</param>
            public HTMLTag(SourceHTMLHighlighter parent, string content, int startPosition)
                : base(parent, content, startPosition)
            {
                _attributes = new List<HTMLAttribute>();
                _name = null;
                // Only text that starts with '<' and ends with '>' is parsed; otherwise the name
                // stays null and the tag counts as a valid name.
                _isValidStructure = !string.IsNullOrEmpty(content) && content.StartsWith("<") && content.EndsWith(">");
                // Multiline tags do not get a tag span of their own (see HighlightTag), because
                // the line break would be removed from the pasted HTML.
                _isMultiline = !string.IsNullOrEmpty(content) && content.Contains("\n");
                if (_isValidStructure)
                    Parse(content);
                if (!string.IsNullOrEmpty(_name))
                {
                    XHTMLSchema.Element elementSchema = _parent._editor.XMLValidator.GetSchemaElement(_name);
                    _isValidName = _parent._editor.AllowAdHocTags || elementSchema != null;
                }
                else
                    _isValidName = true;
            }
            /// <summary>
            /// Parse a tag string to tag name and attributes collection
            /// </summary>
            /// <param name="content">Tag string</param>
            private void Parse(string content)
            {
                string[] parts;
                int pos;
                string tmpStr;
                // The result is the inner text without the angle brackets and without trailing
                // whitespace, e.g. "<br />" gives "br /" and then "br ".
                tmpStr = content.Substring(1, content.Length - 2).TrimEnd();
                if (tmpStr.EndsWith("/"))
                    tmpStr = tmpStr.Remove(tmpStr.Length - 1); // remove last slash simbol if tag is empty
                // An empty part means one skipped whitespace character, so pos stays in step with
                // the original text.
                parts = SplitOutsideQuotes(tmpStr);
                // pos starts at 1 to skip the '<', so attribute positions are absolute in the
                // fragment.
                pos = 1;
                for (int i = 0; i < parts.Length; i++)
                {
                    if (string.IsNullOrEmpty(parts[i]))
                        pos += 1;
                    else
                    {
                        if (string.IsNullOrEmpty(_name))
                            _name = parts[i];
                        else
                            _attributes.Add(new HTMLAttribute(_parent, parts[i], StartPosition + pos, this));
                        // The +1 accounts for the single separator that follows each part; runs of
                        // whitespace are covered by the empty-part branch.
                        pos += parts[i].Length + 1;
                    }
                }
                // The slash of a closing tag is dropped only after attribute positions are
                // counted, so "</p>" is looked up as "p" while offsets still include the slash.
                if (!string.IsNullOrEmpty(_name) && _name.StartsWith("/"))
                    _name = _name.Substring(1);
            }
            /// <summary>
            /// Split a string at whitespace characters that are not inside quotes
            /// </summary>
            /// <param name="text">Source string</param>
            /// <returns>Parts, one more than the number of separators</returns>
            private static string[] SplitOutsideQuotes(string text)
            {
                List<string> result = new List<string>();
                StringBuilder part = new StringBuilder();
                char quote = '\0';
                foreach (char c in text)
                {
                    if (quote == '\0' && Array.IndexOf(HTMLContent._whitespaces, c) >= 0)
                    {
                        result.Add(part.ToString());
                        part.Length = 0;
                        continue;
                    }
                    if (quote == '\0' && (c == '"' || c == '\''))
                        quote = c;
                    else if (c == quote)
                        quote = '\0';
                    part.Append(c);
                }
                result.Add(part.ToString());
                return result.ToArray();
            }
            /// <summary>
            /// Check the html tag for valid name
            /// </summary>
            private bool IsValidName
            {
                get { return _isValidName; }
            }
            /// <summary>
            /// Html tag name
            /// </summary>
            public string Name
            {
                get { return _name; }
            }
            /// <summary>
            /// Check the html tag for valid structure
            /// </summary>
            public bool IsValidStructure
            {
                get { return _isValidStructure; }
            }
            /// <summary>
            /// Colection of the all attributes of tag
            /// </summary>
            public List<HTMLAttribute> Attributes
            {
                get { return _attributes; }
            }
            /// <summary>
            /// Css style class for the tag depending on the validity of name
            /// </summary>
            public string Class
            {
                get { return (IsValidName) ? Const.SourceHighlightingSchema.ValidTagClass : Const.SourceHighlightingSchema.InvalidTagClass; }
            }
            /// <summary>
            /// Check the html tag for multi lines
            /// </summary>
            public bool IsMultiline
            {
                get { return _isMultiline; }
            }
        }

        /// <summary>
        /// Represents the object model for Comment.
        /// </summary>
        private class HTMLComment : HTMLContent
        {
            private bool _isValid;

            /// <summary>
            /// Creates an instance of <see cref="HTMLComment"/> based on the specified content value.
            /// </summary>
            /// <param name="parent">Parent SourceHTMLHighlighter object</param>
            /// <param name="content">Comment value</param>
            /// <param name="startPosition">Comment start position</param>
            public HTMLComment(SourceHTMLHighlighter parent, string content, int startPosition)
                : base(parent, content, startPosition)
            {
                _isValid = !string.IsNullOrEmpty(content) && content.StartsWith("<!--") && content.EndsWith("-->");
            }
            /// <summary>
            /// Is valid comment depending on first and last characters
            /// </summary>
            public bool IsValid
            {
                get { return _isValid; }
            }
            /// <summary>
            /// Css style class for comment
            /// </summary>
            public string Class
            {
                get { return Const.SourceHighlightingSchema.CommentClass; }
            }
        }

        /// <summary>
        /// Represents the object model for HTML Fragment as a list of HTMLTag objects.
        /// </summary>
        private class HTMLFragment : HTMLContent
        {
            private List<HTMLTag> _tags;
            private List<HTMLComment> _comments;

            /// <summary>
            /// Check position in comment
            /// </summary>
            /// <param name="position">Position</param>
            /// <returns>True if position in comment content</returns>
            private bool InComments(int position)
            {
                for (int i = 0; i < _comments.Count; i++)
                {
                    // Start and end are both inclusive; the last character of a comment is at
                    // StartPosition + Length - 1.
                    if (_comments[i].StartPosition <= position && position <= (_comments[i].StartPosition + _comments[i].Length - 1))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Parse a fragment content string for the comment items
            /// </summary>
            /// <param name="content">Content string</param>
            private void FillComments(string content)
            {
                int curPos = 0;
                int nextPos = -1;
                while (true)
                {
                    curPos = content.IndexOf("<!--", curPos);
                    // The search for "-->" starts after "<!--" begins, so "<!-->" can end with its
                    // own dashes.
                    nextPos = content.IndexOf("-->", curPos + 1);
                    if (curPos < 0 || nextPos < 0)
                        break;
                    _comments.Add(new HTMLComment(_parent, content.Substring(curPos, nextPos - curPos + 3), curPos));
                    // The search moves only one character ahead, not past "-->", so a later "<!--"
                    // inside the same comment adds an overlapping comment.
                    curPos += 1;
                }
            }

            /// <summary>
            /// Parse a fragment content string for the tag items
            /// </summary>
            /// <param name="content">Content string</param>
            private void FillTags(string content)
            {
                int curPos = 0;
                int nextPos = -1;
                while (true)
                {
                    curPos = content.IndexOf('<', curPos);
                    nextPos = content.IndexOf('>', curPos + 1);
                    if (curPos < 0 || nextPos < 0)
                        break;
                    // A '<' or '>' inside a comment does not delimit a tag, so the pair is
                    // skipped.
                    if (!InComments(curPos) && !InComments(nextPos))
                    {
                        // The tag is narrowed to the last '<' before the '>', so "a < b <i>"
                        // yields "<i>" rather than "< b <i>".
                        while (true)
                        {
                            int temp = content.IndexOf('<', curPos + 1);
                            if (temp == -1 || temp >= nextPos)
                                break;
                            curPos = temp;
                        }
                        _tags.Add(new HTMLTag(_parent, content.Substring(curPos, nextPos - curPos + 1), curPos));
                    }
                    // Scanning continues after the '>' so tags never overlap.
                    curPos = nextPos + 1;
                }
            }

            /// <summary>
            /// Creates an instance of a <see cref="HTMLFragment"/> based on the specified content value.
            /// </summary>
            /// <param name="parent">Parent SourceHTMLHighlighter object</param>
            /// <param name="content">Fragment value</param>
            /// <param name="startPosition">Fragment start position</param>
            public HTMLFragment(SourceHTMLHighlighter parent, string content, int startPosition)
                : base(parent, content, startPosition)
            {
                _tags = new List<HTMLTag>();
                _comments = new List<HTMLComment>();
                // With empty content both lists stay empty and are never null.
                if (string.IsNullOrEmpty(content))
                    return;
                // Comments must be collected before tags, because FillTags uses them to skip
                // markup inside comments.
                FillComments(content);
                FillTags(content);
            }
            /// <summary>
            /// Tag colection of the fragment
            /// </summary>
            public List<HTMLTag> Tags
            {
                get { return _tags; }
            }
            /// <summary>
            /// Comment colection of the fragment
            /// </summary>
            public List<HTMLComment> Comments
            {
                get { return _comments; }
            }
        }
        #endregion

        #region : Constants

        private const string _span = "span";
        private const string _p = "p";
        private const string _font = "font";
        #endregion

        #region : Ctor

        /// <summary>
        /// Creates an instance of a <see cref="C1.Win.NormeRel.Internal.SourceHTMLHighlighter"/> based on the specified <see cref="NormeRel"/> object.
        /// </summary>
        /// <param name="editor">NormeRel object where the highlighter will work.</param>
        public SourceHTMLHighlighter(NormeRel editor)
        {
            _editor = editor;
            _browser = editor.Source.WebBrowser;
            _markupServices = null;
            _startPointer = null;
            _endPointer = null;
            _totalChanges = null;
        }
        #endregion

        #region : Fields

        private NormeRel _editor;
        private C1WebBrowserBase _browser;
        private IMarkupServices _markupServices;
        private IMarkupPointer _startPointer;
        private IMarkupPointer _endPointer;
        private IHTMLTxtRange _totalChanges;
        private IHTMLTxtRange _currentChange;
        private int _currentPosition;
        private int _hResult;
        private ActionType _action;
        private int _paragraphCount;
        private bool _isListening;
        #endregion

        #region : Public members

        /// <summary>
        /// Start process of listening html changes
        /// </summary>
        public void StartChangeListening()
        {
            if (_browser == null)
                return;

            // Restarting releases the old pointers and ranges and removes the handler, so it is
            // never attached twice.
            if (_isListening)
                EndChangeListening();

            _isListening = false;
            _browser.OnNotifyChange += new NotifyChangeEventHandler(_browser_OnNotifyChange);

            _markupServices = _browser.Document as IMarkupServices;
            _hResult = _markupServices.CreateMarkupPointer(out _startPointer);
            _hResult = _markupServices.CreateMarkupPointer(out _endPointer);

            IHTMLBodyElement bodyElement = _browser.Document.body as IHTMLBodyElement;
            _totalChanges = bodyElement.createTextRange();
            _currentChange = bodyElement.createTextRange();
            _currentPosition = 0;
            // This is the baseline for GetCurrentAction, which reads a growth of exactly one
            // top-level element as a new paragraph.
            _paragraphCount = ParagraphCount;
            Common.ReleaseComObject(bodyElement); bodyElement = null;
            _isListening = true;
        }


        /// <summary>
        /// End process of listening html changes
        /// </summary>
        public void EndChangeListening()
        {
            if (_browser == null)
                return;
            if (!_isListening)
                return;
            _browser.OnNotifyChange -= new NotifyChangeEventHandler(_browser_OnNotifyChange);
            _markupServices = null;
            if (_startPointer != null)
                Common.ReleaseComObject(_startPointer);
            _startPointer = null;
            if (_endPointer != null)
                Common.ReleaseComObject(_endPointer);
            _endPointer = null;
            if (_totalChanges != null)
                Common.ReleaseComObject(_totalChanges);
            _totalChanges = null;
            if (_currentChange != null)
                Common.ReleaseComObject(_currentChange);
            _currentChange = null;
            _isListening = false;
        }
        #endregion

        #region : Handlers

        /// <summary>
        /// Handles changes of html document content
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">NotifyChangeEventArgs object with information about html changes</param>
        private void _browser_OnNotifyChange(object sender, NotifyChangeEventArgs e)
        {
            if (!e.CanChangeHTMLDocument)
                return;

            IHTMLElement el = null;
            try
            {
                // The total range only grows across notifications, from the leftmost to the
                // rightmost changed point, until listening restarts.
                SetTotalChanges(e);
                _markupServices.MoveRangeToPointers(e.Pointer1, e.Pointer2, _currentChange);

                _action = GetCurrentAction();

                // A new paragraph is only re-indented and not highlighted.
                if (_action == ActionType.AddParagraph)
                {
                    ProcessAddParagraph(e);
                    return;
                }
                if (_action == ActionType.PasteText)
                {
                    ProcessPasteAction();
                }
                _hResult = e.Pointer2.CurrentScope(out el);
                // When the edit falls inside an existing highlight span, that span is handled
                // directly and the full fragment pass may be skipped.
                if (ProcessChangedElement(el))
                    return;

                // CRLF is reduced to LF so that character offsets match the moves of the text
                // range.
                string content = _totalChanges.text == null ? string.Empty : _totalChanges.text.Replace("\r\n", "\n");
                if (!string.IsNullOrEmpty(content))
                {
                    HTMLFragment fragment = new HTMLFragment(this, content, 0);
                    // When any comment is highlighted, tags in the same pass are left alone so
                    // that tags inside the new comment span are not coloured.
                    if (HighlightCommentary(fragment))
                        return;
                    HighlightTag(fragment);
                }
            }
            catch (Exception exc)
            {
                _editor.ShowMessageBox(exc.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (el != null) Common.ReleaseComObject(el); el = null;
                // The count is refreshed even after a failure, so the next notification compares
                // with the current state.
                _paragraphCount = ParagraphCount;
            }
        }
        #endregion

        #region : Private membres
        // Count of top level elements in body
        private int ParagraphCount
        {
            get
            {
                IHTMLElementCollection childrens = _browser.Document.body.children as IHTMLElementCollection;
                int result = childrens.length;
                Common.ReleaseComObject(childrens); childrens = null;
                return result;
            }
        }

        /// <summary>
        /// Widening _totalChanges range by NotifyChangeEventArgs object.
        /// </summary>
        /// <param name="e">NotifyChangeEventArgs objects</param>
        private void SetTotalChanges(NotifyChangeEventArgs e)
        {
            bool isPositioned;
            // Pointers not yet positioned are first placed on the change start so that the
            // comparisons below are meaningful.
            _hResult = _startPointer.IsPositioned(out isPositioned);
            if (!isPositioned)
                _hResult = _startPointer.MoveToPointer(e.Pointer1);
            _hResult = _endPointer.IsPositioned(out isPositioned);
            if (!isPositioned)
                _hResult = _endPointer.MoveToPointer(e.Pointer1);
            // IsRightOf and IsLeftOf widen the range: start moves left to the leftmost of the two
            // change pointers and end moves right to the rightmost.
            _startPointer.IsRightOf(e.Pointer1, out isPositioned);
            if (isPositioned)
                _hResult = _startPointer.MoveToPointer(e.Pointer1);
            _startPointer.IsRightOf(e.Pointer2, out isPositioned);
            if (isPositioned)
                _hResult = _startPointer.MoveToPointer(e.Pointer2);
            _endPointer.IsLeftOf(e.Pointer1, out isPositioned);
            if (isPositioned)
                _hResult = _endPointer.MoveToPointer(e.Pointer1);
            _endPointer.IsLeftOf(e.Pointer2, out isPositioned);
            if (isPositioned)
                _hResult = _endPointer.MoveToPointer(e.Pointer2);

            _hResult = _markupServices.MoveRangeToPointers(_startPointer, _endPointer, _totalChanges);
        }

        /// <summary>
        /// Widening _totalChanges range by IHTMLElement element.
        /// </summary>
        /// <param name="element">IHTMLElement object</param>
        private void ExtendTotalChangesByElement(IHTMLElement element)
        {
            IMarkupPointer start;
            _hResult = _markupServices.CreateMarkupPointer(out start);
            IMarkupPointer end;
            _hResult = _markupServices.CreateMarkupPointer(out end);
            // AfterBegin and BeforeEnd cover only the element's content, not its own tags.
            start.MoveAdjacentToElement(element, (uint)_ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
            end.MoveAdjacentToElement(element, (uint)_ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
            NotifyChangeEventArgs tArg = new NotifyChangeEventArgs(null, start, end, true, null, false, false, ChangeNotifyType.Generic);
            SetTotalChanges(tArg);
            Common.ReleaseComObject(start);
            start = null;
            Common.ReleaseComObject(end);
            end = null;
        }

        /// <summary>
        /// Highlight comments 
        /// </summary>
        /// <param name="fragment">HTMLFragment object with comments</param>
        /// <returns>true if highlighting has been performed or false otherwise</returns>
        private bool HighlightCommentary(HTMLFragment fragment)
        {
            bool result = false;
            IHTMLTxtRange range = _totalChanges.duplicate();
            // Each highlight pass resets the running offset, because HighlightValue moves the
            // range relative to the previous item.
            _currentPosition = 0;
            // Comments are in ascending start order, which the relative moves in HighlightValue
            // need.
            for (int i = 0; i < fragment.Comments.Count; i++)
                result |= HighlightValue(range, fragment.Comments[i], fragment.Comments[i].Class);
            Common.ReleaseComObject(range);
            return result;
        }

        /// <summary>
        /// Highlight tag and his attributes 
        /// </summary>
        /// <param name="fragment"></param>
        /// <returns>true if highlighting has been performed or false otherwise</returns>
        private bool HighlightTag(HTMLFragment fragment)
        {
            bool result = false;
            IHTMLTxtRange range = _totalChanges.duplicate();
            _currentPosition = 0;
            for (int i = 0; i < fragment.Tags.Count; i++)
            {
                HTMLTag tag = fragment.Tags[i];
                // multiline tag doesn't highlight
                if (tag.IsMultiline)
                    result = HighlightAttributes(range, tag);
                else
                {
                    // Attributes are coloured only when the tag span was newly created, which
                    // avoids repeating work on already highlighted tags.
                    if (HighlightValue(range, tag, tag.Class))
                    {
                        result = true;
                        HighlightAttributes(range, tag);
                    }
                }
            }
            Common.ReleaseComObject(range);
            return result;
        }

        /// <summary>
        /// Fix position after change document
        /// </summary>
        /// <param name="e">NotifyChangeEventArgs object with information about html changes</param>
        private void ProcessAddParagraph(NotifyChangeEventArgs e)
        {
            MARKUP_CONTEXT_TYPE context;
            IHTMLElement el;
            int offset = 0;
            string text;
            e.Pointer2.Left(false, out context, out el, ref offset, out text);
            if (el == null)
                return;
            IHTMLElement previousSibling = (el as IHTMLDOMNode).previousSibling as IHTMLElement;
            // The new paragraph copies the leading whitespace of the previous sibling, e.g. "
            // foo" gives 7 - 3 = 4 spaces.
            text = (previousSibling != null) ? previousSibling.innerText : "";

            int position = (string.IsNullOrEmpty(text)) ? 0 : text.Length;
            string trimmedElement = (string.IsNullOrEmpty(text)) ? string.Empty : text.TrimStart();
            int trimmedPosition = (string.IsNullOrEmpty(trimmedElement)) ? 0 : trimmedElement.Length;
            el.insertAdjacentText("afterBegin", new String(' ', position - trimmedPosition));
            // The caret moves past the spaces just inserted so typing continues after the indent.
            e.Caret.MoveOffset(position - trimmedPosition);
        }

        /// <summary>
        /// Correct empty String bug in IE During Paste operation execute
        /// </summary>
        private void ProcessPasteAction()
        {
            IHTMLElement parentCpan = _currentChange.parentElement();
            if (IsElementType(parentCpan, _span) || IsElementType(parentCpan, _font))
            {
                // When the span holds more than the pasted text, the total range is widened to the
                // whole element so its remaining text is parsed again.
                if (parentCpan.innerText != _currentChange.text)
                    ExtendTotalChangesByElement(parentCpan);
                // removeNode(false) unwraps the element, keeping its text and dropping the
                // formatting it carries.
                RemoveElement(parentCpan);
            }
            Common.ReleaseComObject(parentCpan);
            parentCpan = null;
        }

        /// <summary>
        /// Process changes relates with a single element
        /// </summary>
        /// <param name="el">Changed element</param>
        /// <returns>true if no reason to proceed, false otherwise</returns>
        private bool ProcessChangedElement(IHTMLElement el)
        {
            bool result = false;
            if (IsTag(el))
            {
                result = ProcessTagElement(el);
            }
            else if (IsAttrName(el) || IsAttrValue(el))
            {
                // Editing an attribute span drops that span and re-checks the whole tag that
                // contains it.
                IHTMLElement parent = el.parentElement;
                if (parent != null)
                {
                    if (IsTag(parent))
                    {
                        RemoveElement(el);
                        result = ProcessTagElement(parent);
                    }
                    Common.ReleaseComObject(parent);
                }
            }
            else if (IsElementClass(el, Const.SourceHighlightingSchema.CommentClass))
                result = ProcessCommentElement(el);
            else if (IsElementType(el, _p))
                RemoveChild(el, _font);
            else if (IsElementType(el, _font))
                RemoveElement(el);
            return result;
        }

        /// <summary>
        /// Check comment for valid and remove an invalid html element
        /// </summary>
        /// <param name="el">IHTMLElement object with comment</param>
        /// <returns>true if no reason to proceed, false otherwise</returns>
        private bool ProcessCommentElement(IHTMLElement el)
        {
            bool result = true;
            // A comment span whose text no longer forms a complete comment is unwrapped so that
            // its text is highlighted again.
            HTMLFragment fragment = new HTMLFragment(this, el.innerText, 0);
            if (fragment.Comments.Count == 0)
            {
                ExtendTotalChangesByElement(el);
                RemoveElement(el);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Check tag for valid structure and remove invalid html element 
        /// </summary>
        /// <param name="el">IHTMLElement object with tag structure</param>
        /// <returns>true if no reason to proceed, false otherwise</returns>
        private bool ProcessTagElement(IHTMLElement el)
        {
            bool result = false;
            HTMLFragment fragment = new HTMLFragment(this, el.innerText, 0);
            // A tag span that no longer holds a tag is unwrapped, and true stops further
            // processing.
            if (fragment.Tags.Count == 0)
            {
                ExtendTotalChangesByElement(el);
                RemoveChild(el, _span);
                RemoveElement(el);
                result = true;
            }
            else if (fragment.Tags.Count == 1)
            {
                HTMLTag tag = fragment.Tags[0];
                // The span keeps its identity only when it holds exactly one well-formed tag
                // spanning its whole text; the class is then updated to match the tag's validity.
                if (tag.IsValidStructure && tag.Length == fragment.Length)
                {
                    RemoveChild(el, _span);
                    el.className = tag.Class;
                    IHTMLTxtRange range = _totalChanges.duplicate();
                    range.moveToElementText(el);
                    _currentPosition = 0;
                    result = HighlightAttributes(range, tag);
                    Common.ReleaseComObject(range);
                    range = null;
                }
                else
                {
                    ExtendTotalChangesByElement(el);
                    RemoveChild(el, _span);
                    RemoveElement(el);
                    result = false;
                }
            }
            // When a span holds two or more tags, nothing is done and false lets the full pass
            // run.
            return result;
        }

        /// <summary>
        /// Highlight a tag attributes
        /// </summary>
        /// <param name="range">IHTMLTxtRange object</param>
        /// <param name="tag"></param>
        /// <returns>true if highlighting has been performed or false otherwise</returns>
        private bool HighlightAttributes(IHTMLTxtRange range, HTMLTag tag)
        {
            bool result = false;
            for (int i = 0; i < tag.Attributes.Count; i++)
            {
                result |= HighlightValue(range, tag.Attributes[i].Name, tag.Attributes[i].NameClass);
                result |= HighlightValue(range, tag.Attributes[i].Value, tag.Attributes[i].ValueClass);
            }
            return result;
        }

        /// <summary>
        /// Highlight HTMLContent-dependent text
        /// </summary>
        /// <param name="baseRange">IHTMLTxtRange object</param>
        /// <param name="value">Text object</param>
        /// <param name="className">html class</param>
        /// <returns>true if highlighting has been performed or false otherwise</returns>
        private bool HighlightValue(IHTMLTxtRange baseRange, HTMLContent value, string className)
        {
            bool result = false;
            if (value.Length > 0)
            {
                // Moves are relative to the previous item's start, so items must come in ascending
                // StartPosition order, e.g. item at 12 after one at 5 moves 7 characters.
                baseRange.collapse(true);
                baseRange.move("character", value.StartPosition - _currentPosition);
                baseRange.moveEnd("character", value.Length);
                _currentPosition = value.StartPosition;
                IHTMLElement curParent = baseRange.parentElement();
                IHTMLTxtRange range = baseRange.duplicate();
                baseRange.collapse(true);
                // A new tag range may end at the edge of an existing span; the range is trimmed so
                // spans are not nested.
                if (className == Const.SourceHighlightingSchema.ValidTagClass || className == Const.SourceHighlightingSchema.InvalidTagClass)
                    CorrectRange(range);
                // Text already inside a span of the same class is not wrapped again, which keeps
                // repeated notifications from nesting spans.
                if (!string.IsNullOrEmpty(range.text) && !IsElementClass(curParent, className))
                {
                    string htmlText = PrepareHtml(range.htmlText);
                    // The format produces <span class="cls">text</span>.
                    range.pasteHTML(string.Format("<{2} class=\"{1}\">{0}</{2}>", htmlText, className, _span));
                    result = true;
                }
                Common.ReleaseComObject(range);
                range = null;
                Common.ReleaseComObject(curParent);
                curParent = null;
            }
            return result;
        }

        /// <summary>
        /// Replace "  " symbols to "& nbsp;" and remove symbols that create new rows
        /// </summary>
        /// <param name="html">Html string</param>
        /// <returns>Result html string</returns>
        private string PrepareHtml(string html)
        {
            StringBuilder value = new StringBuilder(html);
            // The loop runs backwards so the Replace calls do not shift characters still to be
            // checked; the first space of each run stays, e.g. "a   b" becomes "a &nbsp;&nbsp;b".
            for (int i = value.Length - 1; i > 0; i--)
                if (value[i] == ' ' && value[i - 1] == ' ')
                    value.Replace(" ", "&nbsp;", i, 1);
            // Line breaks are removed so that the single-line span stays on one line.
            value.Replace("\r\n", "");
            return value.ToString();
        }

        /// <summary>
        /// Change range ends ro not included in the  two IHTMLElement objects that has type "span"
        /// </summary>
        /// <param name="range">IHTMLTxtRange object</param>
        private void CorrectRange(IHTMLTxtRange range)
        {
            IMarkupPointer startPointer, endPointer, buffPointer;
            IHTMLElement el;
            bool isInsideStart = false;
            bool isInsideEnd = false;
            _hResult = _markupServices.CreateMarkupPointer(out startPointer);
            _hResult = _markupServices.CreateMarkupPointer(out endPointer);
            _markupServices.MovePointersToRange(range, startPointer, endPointer);
            _hResult = _markupServices.CreateMarkupPointer(out buffPointer);
            _hResult = startPointer.CurrentScope(out el);
            if (IsElementType(el, _span))
            {
                buffPointer.MoveAdjacentToElement(el, (uint)_ELEMENT_ADJACENCY.ELEM_ADJ_BeforeEnd);
                // A start inside a span moves out past the span's end.
                startPointer.IsLeftOfOrEqualTo(buffPointer, out isInsideStart);
                if (isInsideStart)
                    startPointer.MoveAdjacentToElement(el, (uint)_ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);
            }
            _hResult = endPointer.CurrentScope(out el);
            if (IsElementType(el, _span))
            {
                buffPointer.MoveAdjacentToElement(el, (uint)_ELEMENT_ADJACENCY.ELEM_ADJ_AfterBegin);
                // An end inside a span moves out before the span's beginning.
                endPointer.IsRightOfOrEqualTo(buffPointer, out isInsideEnd);
                if (isInsideEnd)
                {
                    endPointer.MoveAdjacentToElement(el, (uint)_ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
                    // When the start was moved out of the same span the range would be inverted.
                    bool inverted;
                    endPointer.IsLeftOf(startPointer, out inverted);
                    if (inverted)
                        _hResult = endPointer.MoveToPointer(startPointer);
                }
            }
            if (isInsideStart || isInsideEnd)
                _markupServices.MoveRangeToPointers(startPointer, endPointer, range);
            Common.ReleaseComObject(el);
            el = null;
            Common.ReleaseComObject(startPointer);
            startPointer = null;
            Common.ReleaseComObject(endPointer);
            endPointer = null;
            Common.ReleaseComObject(buffPointer);
            buffPointer = null;
        }

        /// <summary>
        /// Remove IHTMLElement from IHTMLElementCollection.
        /// </summary>
        /// <param name="element">Remove IHTMLElement object</param>
        private void RemoveElement(IHTMLElement element)
        {
            IHTMLDOMNode removableElement = element as IHTMLDOMNode;
            if (removableElement != null)
                removableElement.removeNode(false);
            return;
        }

        /// <summary>
        /// Remove child elements in a specific tag
        /// </summary>
        /// <param name="parent">parent element</param>
        /// <param name="typeName">A tag of the removable elements</param>
        /// <returns>true if the children were removed, otherwise false</returns>
        private bool RemoveChild(IHTMLElement parent, string typeName)
        {
            bool result = false;
            IHTMLElementCollection children = parent.children as IHTMLElementCollection;
            // The children are copied first: removing a node shifts the live collection.
            List<IHTMLElement> elements = new List<IHTMLElement>();
            foreach (IHTMLElement el in children)
                elements.Add(el);
            foreach (IHTMLElement el in elements)
            {
                if (IsElementType(el, typeName))
                {
                    RemoveElement(el);
                    result = true;
                }
                Common.ReleaseComObject(el);
            }
            Common.ReleaseComObject(children); children = null;
            return result;
        }
        #endregion
        #region : Чекеры

        /// <summary>
        /// Check if class collection contains the specific class name
        /// </summary>
        /// <param name="element">IHTMLElement element to check</param>
        /// <param name="className">Name of the class in the tag class list</param>
        /// <returns>true if the class exists in the class collection, false otherwise</returns>
        private bool IsElementClass(IHTMLElement element, string className)
        {
            // The comparison ignores case; an element with several classes matches only when
            // className is exactly the given name.
            return string.Compare(element.className, className, true) == 0;
        }
        /// <summary>
        /// Check for the type of element
        /// </summary>
        /// <param name="element">IHTMLElement to check</param>
        /// <param name="typeName">The type to check</param>
        /// <returns>true if if IHTMLElement is of the specified type, otherwise false</returns>
        private bool IsElementType(IHTMLElement element, string typeName)
        {
            return string.Compare(element.tagName, typeName, true) == 0;
        }
        /// <summary>
        /// Check parameters action with highlighted HTML
        /// </summary>
        /// <returns>Flag start new paragraph</returns>
        private ActionType GetCurrentAction()
        {
            // A drop in count is treated as deletion even when text was inserted.
            int paragraph = ParagraphCount - _paragraphCount;
            if (paragraph == 1)
                return ActionType.AddParagraph;
            if (string.IsNullOrEmpty(_currentChange.text) || paragraph < 0)
                return ActionType.DeleteText;
            if (_currentChange.text.Length == 1)
                return ActionType.TypeText;
            // Two whitespace characters, such as a CRLF pair, count as typing rather than pasting.
            if (_currentChange.text.Length == 2 && _currentChange.text.Trim().Length == 0)
                return ActionType.TypeText;
            return ActionType.PasteText;
        }

        /// <summary>
        /// Check element for is a tag type
        /// </summary>
        /// <param name="el">IHTMLElement object</param>
        /// <returns>true if IHTMLElement is a tag type, otherwise false</returns>
        private bool IsTag(IHTMLElement el)
        {
            return (IsElementClass(el, Const.SourceHighlightingSchema.ValidTagClass) || IsElementClass(el, Const.SourceHighlightingSchema.InvalidTagClass));
        }

        /// <summary>
        /// Check element for is a attribute name type
        /// </summary>
        /// <param name="el">IHTMLElement object</param>
        /// <returns>true if IHTMLElement is a attribute name type, otherwise false</returns>
        private bool IsAttrName(IHTMLElement el)
        {
            return (IsElementClass(el, Const.SourceHighlightingSchema.ValidAttrNameClass) || IsElementClass(el, Const.SourceHighlightingSchema.InvalidAttrNameClass));
        }

        /// <summary>
        /// Check element for is a attribute value type
        /// </summary>
        /// <param name="el">IHTMLElement object</param>
        /// <returns>true if IHTMLElement is a attribute value type, otherwise false</returns>
        private bool IsAttrValue(IHTMLElement el)
        {
            return (IsElementClass(el, Const.SourceHighlightingSchema.ValidAttrValueClass) || IsElementClass(el, Const.SourceHighlightingSchema.InvalidAttrValueClass));
        }
        #endregion
    }
}
