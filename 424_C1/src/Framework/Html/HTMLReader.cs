using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;

namespace C1.Framework.Html
{
    internal class HtmlReader
    {
        private string _html;
        private string _tag;
        private string _text;
        private int _position;
        private Hashtable _atts;

        //regex to parse tag name
        private static Regex _rxTag = new Regex(@"(\S+)\s+(.*)$", RegexOptions.Compiled | RegexOptions.Singleline);
        // regex to remove extra whitespace from Text strings
        private static Regex _rxWhiteSpace = new Regex(@"\s+", RegexOptions.Compiled | RegexOptions.Singleline);
        // regexes for attribute parsing
        private static Regex[] _rxAtt;

        // static constructor initializes array of attribute-matching regexes
        static HtmlReader()
        {
            // The three patterns cover unquoted, single-quoted and double-quoted values.
            // ParseAttributes does not use them.
            string[] rx = new string[]
            {
                @"(\S+)\s*=\s*([^'"" ]+)",
                @"(\S+)\s*=\s*'([^']*)'",
                @"(\S+)\s*=\s*\""([^""]*)\""",
            };

            _rxAtt = new Regex[rx.Length];
            for (int i = 0; i < rx.Length; i++)
                _rxAtt[i] = new Regex(rx[i], RegexOptions.Compiled);
        }

        // constructor
        public HtmlReader(string htmlString)
        {
            _html = htmlString;
            _position = 0;
            // Attribute names are looked up without regard to case.
            _atts = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            ParseTag(string.Empty);
        }

        // **** Public Methods

        // read next tag
        public bool Read()
        {
            // clear properties
            _text = string.Empty;
            ParseTag(string.Empty);

            // end of document?
            if (_position >= _html.Length)
            {
                // Setting int.MaxValue here is how EndOfFile detects the end. Position keeps that
                // value afterward.
                _position = int.MaxValue;
                return false;
            }

            // not on tag? read text as an element
            int posEnd; // position of end of current element
            if (_html[_position] == '<')
            {
                // look for end of element
                bool isComment = _position + 3 < _html.Length && _html.Substring(_position + 1, 3) == "!--";
                if (isComment)
                {
                    // An unterminated comment gives IndexOf = -1 and so posEnd = 1. That is not
                    // past _position unless _position is 0, so the "<" falls through to the text
                    // path.
                    posEnd = _html.IndexOf("-->", _position + 1) + 2;
                }
                else
                {
                    // A '>' inside quoted attribute values does not end the tag.
                    posEnd = IndexOfUnquoted(_html, '>', _position + 1);
                }
                if (posEnd > _position)
                {
                    // found end of element, get tag
                    string tag = _html.Substring(_position + 1, posEnd - _position - 1);
                    // The tag here holds "!--body--". For example, "!--hi--" has length 7, so
                    // Substring(3, 2) gives "hi".
                    if (isComment && tag.Length >= 5)
                    {
                        string text = tag.Substring(3, tag.Length - 5);
                        SetText(text);
                        tag = "!--";
                    }
                    ParseTag(tag);

                    // new character position just past tag end
                    _position = posEnd + 1;
                    return true;
                }
            }

            // read until next tag or end of file
            posEnd = _html.IndexOf('<', _position + 1);
            if (posEnd < 0)
                posEnd = _html.Length;
            SetText(_html.Substring(_position, posEnd - _position));
            _position = posEnd;

            // empty string? just keep reading
            return _text.Length != 0 || Read();
        }

        // **** Public Properties

        public string Tag
        {
            get { return _tag; }
        }
        public Hashtable Attributes
        {
            get { return _atts; }
        }
        public string Text
        {
            get { return _text; }
        }
        public int Position
        {
            get { return _position; }
        }

        public bool EndOfFile()
        {
            return _position == int.MaxValue;
        }

        // **** Skip until a </tag>

        public bool SkipTag()
        {
            return SkipTag(null);
        }
        public bool SkipTag(string endTag)
        {
            // build end tag if (*p isn't one)
            if (endTag == null)
                endTag = string.Format("</{0}>", this.Tag);

            // search the tag
            int len = endTag.Length;
            for (int i = _position; i < _html.Length; i++)
            {
                // The match ignores case, so "</B>" ends a "b" tag.
                if (string.Compare(endTag, 0, _html, i, len, true) == 0)
                {
                    _position = i + len;
                    return true;
                }
            }

            // not found
            return false;
        }

        // **** Utilities

        public void SkipWhitespace()
        {
            while (_position < _html.Length && char.IsWhiteSpace(_html, _position))
                _position++;
        }
        public string DecodeText(bool preFormatted)
        {
            string s = string.Empty;
            if (_text.Length > 0)
            {
                s = _text;
                // Outside pre-formatted text, each whitespace run collapses to one space.
                // Pre-formatted text keeps its layout, with tabs expanded to 8-column stops.
                if (!preFormatted)
                {
                    s = _rxWhiteSpace.Replace(s, " ");
                }
                else
                {
                    s = ExpandTabs(s, 8);
                }
                s = HttpUtility.HtmlDecode(s);
            }
            return s;
        }
        private string ExpandTabs(string text, int spacing)
        {
            if (text.IndexOf('\t') > -1)
            {
                // Entities are decoded before column counting so that "&amp;" counts as one
                // column. DecodeText then decodes a second time.
                text = HttpUtility.HtmlDecode(text);
                StringBuilder sb = new StringBuilder();
                int pos = 0;
                foreach (char c in text)
                {
                    switch (c)
                    {
                        case '\t':
                            sb.Append(' ');
                            pos++;
                            while ((pos % spacing) != 0) { sb.Append(' '); pos++; };
                            break;
                        case '\n':
                        case '\r':
                            sb.Append(c);
                            pos = 0;
                            break;
                        default:
                            sb.Append(c);
                            pos++;
                            break;
                    }
                }
                text = sb.ToString();
            }
            return text;
        }

        // **** Private Methods

        // set text
        void SetText(string value)
        {
            _text = value;
        }

        // parse tag into tag name and attribute list collection
        void ParseTag(string tag)
        {
            _tag = string.Empty;
            _atts.Clear();
            if (tag.Length > 0)
            {
                // parse into tag name and attributes
                Match m = _rxTag.Match(tag);
                // With no attributes the regex fails, so the whole tag is used, and a self-closing
                // slash such as "br/" is trimmed.
                _tag = m.Success ? m.Groups[1].Value.ToLower() : tag.ToLower().TrimEnd('/');

                // parse attributes
                if (m.Success && m.Groups.Count > 2)
                {
                    string s = m.Groups[2].Value.Trim();
                    ParseAttributes(s);
                }
            }
        }

        // return index of character within string, but ignore characters in quotes
        static int IndexOfUnquoted(string str, char chrFind, int start)
        {
            bool inSglQuote = false;
            bool inDblQuote = false;
            for (int i = start; i < str.Length; i++)
            {
                if (str[i] == chrFind)
                {
                    if (!inSglQuote && !inDblQuote)
                        return i;
                }
                else if (str[i] == '\'' && !inDblQuote)
                {
                    // An apostrophe inside double quotes does not toggle the single-quote state.
                    inSglQuote = !inSglQuote;
                }
                else if (str[i] == '"')
                {
                    inDblQuote = !inDblQuote;
                }
            }
            return -1;
        }
        static int IndexOfUnquoted(string str, char chrFind)
        {
            return IndexOfUnquoted(str, chrFind, 0);
        }

        // parse attributes into Attributes hashtable
        void ParseAttributes(string body)
        {
            // loop cursor through attribute string
            char[] ws = new char[] { ' ', '\t', '\n', '\r' };
            char[] wsOrEquals = new char[] { ' ', '\t', '\n', '\r', '=' };
            int ch = 0;
            while (ch < body.Length)
            {
                // find next name-value pair
                // NOTE: this allows attributes with no name or no value…
                while (ch < body.Length - 1 && char.IsWhiteSpace(body, ch))
                    ch++;
                int end = body.IndexOfAny(wsOrEquals, ch);
                if (end < 0)
                    end = body.Length;
                string name = body.Substring(ch, end - ch);
                name = name.TrimEnd('/');
                ch = end;

                // skip whitespace
                while (ch < body.Length - 1 && char.IsWhiteSpace(body, ch))
                    ch++;

                // get value starting from next position
                string value = null;
                if (ch < body.Length && body[ch] == '=')
                {
                    // skip equals sign
                    ch++;
                    while (ch < body.Length - 1 && char.IsWhiteSpace(body, ch))
                        ch++;

                    // get value
                    if (ch < body.Length)
                    {
                        char quoteChar = body[ch];
                        if (quoteChar == '\'' || quoteChar == '"')
                        {
                            // starts with quote so ends with quote
                            end = body.IndexOf(quoteChar, ch + 1);
                            if (end < 0)
                                end = body.Length;
                            value = body.Substring(ch + 1, end - ch - 1);
                        }
                        else
                        {
                            // no quotes, just get first whitespace or end of tag
                            end = body.IndexOfAny(ws, ch + 1);
                            if (end < 0)
                                end = body.Length;
                            value = body.Substring(ch, end - ch);
                        }

                        // trailing slash? remove it
                        value = value.TrimEnd('/');

                        // go beyond quotes, if any
                        ch = end + 1;
                    }

                }

                // add name/value pair to table
                _atts[name] = value;
            }
        }
    }
}
