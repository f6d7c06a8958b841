using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

// Scans HTML text in forward only mode
internal class HtmlTokenizer
{
    // currently viewed tag and its text 
    // "m_text" contains the content in this sense:
    //    <node-tag attribs>m_text</node-text>

    private string m_htmlText;
    private string m_tag;// tag/node
    private string m_text;		// node's text
    private int m_position;
    private Hashtable m_attributes;
    static Regex attsCmd;
    static Regex whitespaceRe;

    static HtmlTokenizer()
    {
        // Splits "name rest" into the name and the attribute text. A tag with no whitespace does
        // not match and is used whole.
        attsCmd = new Regex(@"(\S+)\s+(.*)$"
            , RegexOptions.Compiled | RegexOptions.Singleline);

        // Whitespace runs collapse to one space in normal text. This set leaves out non-breaking
        // spaces.
        whitespaceRe = new Regex(@"[ \f\n\r\t\v]+"
            , RegexOptions.Compiled | RegexOptions.Singleline);
    }

    public HtmlTokenizer(String htmlText)
    {
        m_htmlText = htmlText;
        m_position = 0;
        m_attributes = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
        m_tag = string.Empty;
    }

    // Finds the next tag or text and set up the appropriate properties: 
    // --> for tags set up m_tag to a the tag-string
    // --> for text set m_tag to string.Empty
    public bool ReadToken()
    {
        m_text = string.Empty;
        m_tag = string.Empty;
        this.m_attributes.Clear();

        if (m_position >= m_htmlText.Length)
        {
            // int.MaxValue marks the end; IsAtEnd tests for exactly this value.
            m_position = int.MaxValue;
            return false;
        }

        if (m_htmlText[m_position] == '<')
        {
            // if we have a comment, we need to look for a double-dash end marker
            int index;
            // Comments end at "-->", not at the first '>', so a '>' inside a comment does not end
            // it.
            bool isComment =
                (m_position + 3 < m_htmlText.Length)
                && (m_htmlText.Substring(m_position + 1, 3) == "!--");
            if (isComment)
                index = m_htmlText.IndexOf("-->", m_position + 1) + 2;
            else
                index = IndexOf(m_htmlText, '>', m_position + 1);

            // An unclosed '<' is treated as text up to the next '<'.
            if (index > m_position)
            {
                string t = m_htmlText.Substring(m_position + 1, index - m_position - 1);

                // Removes the leading "!--" and trailing "--", so "<!--ab-->" gives the text "ab".
                // The tag then becomes "!--".
                if (isComment && t.Length >= 5)	// '!--' plus the closing '--'
                {
                    string text = t.Substring(3, t.Length - 5);
                    MTextContents(text);
                    t = "!--";
                }

                MTag(t);
                m_position = index + 1;
                return true;
            }
        }

        int end = m_htmlText.IndexOf('<', m_position + 1);
        if (end < 0)
            end = m_htmlText.Length;

        MTextContents(m_htmlText.Substring(m_position, end - m_position));
        m_position = end;

        // An empty text run is skipped by reading the next token.
        return (this.m_text.Length != 0) || this.ReadToken();

    }

    public string Tag
    {
        get
        {
            return m_tag;
        }
    }

    public Hashtable Attributes
    {
        get
        {
            return this.m_attributes;
        }
    }

    public string Text
    {
        get
        {
            return this.m_text;
        }
    }

    // current position
    public int Position
    {
        get
        {
            return this.m_position;
        }
    }

    public bool IsAtEnd()
    {
        return (m_position == int.MaxValue);
    }

    // skip past the end tag of the current tag, used when ignoring content
    public bool SkipToEndTag()
    {
        return this.SkipPast(null);
    }

    // skip until we find an end tag, used when ignoring content
    public bool SkipPast(string str)
    {
        if (str == null)
            str = string.Format("</{0}>", Tag);

        int i = str.Length;
        for (int j = m_position; j < this.m_htmlText.Length; j++)
        {
            // A case-insensitive match, placing the position just after the end string. If it is
            // not found the position does not move.
            if (string.Compare(str, 0, this.m_htmlText, j, i, true) == 0)
            {
                this.m_position = j + i;
                return true;
            }
        }

        return false;
    }

    // returns true if some breaking whitespace was skipped
    public bool SkipWhitespace()
    {
        bool modified = false;
        while (m_position < m_htmlText.Length)
        {
            char ch = m_htmlText[m_position];
            if (!char.IsWhiteSpace(ch))
                break;
            // Non-breaking spaces are skipped but do not count as a break.
            modified |= ((ch != '\u00A0') &&	// no break space
                (ch != '\u202F'));		// narrow no break space

            m_position++;
        }
        return modified;
    }

    public string DecodeText(bool preformatted)
    {
        string str = string.Empty;
        if (this.m_text.Length > 0)
        {
            str = this.m_text;
            if (!preformatted)
            {
                str = whitespaceRe.Replace(str, " ");
            }
            else
            {
                str = ExpandTabs(str, 8);
            }
            str = PathUtil.m_a(str);
        }
        return str;
    }

    private string ExpandTabs(string text, int tabSize)
    {
        if (text.IndexOf('\t') > -1)
        {
            text = PathUtil.m_a(text);
            StringBuilder builder = new StringBuilder();
            int column = 0;
            foreach (char ch in text)
            {
                switch (ch)
                {
                    case '\t':
                        {
                            builder.Append(' ');
                            column++;
                            // Pads to the next multiple of tabSize. For example, "ab\t" at width 8
                            // becomes "ab" plus 6 spaces.
                            for (; (column % tabSize) != 0; column++)
                            {
                                builder.Append(' ');
                            }
                            continue;
                        }
                    case '\n':
                    case '\r':
                        {
                            builder.Append(ch);
                            column = 0;
                            continue;
                        }
                }
                builder.Append(ch);
                column++;
            }
            text = builder.ToString();
        }
        return text;
    }

    // Sets the m_text member
    private void MTextContents(String text)
    {
        m_text = text;
    }

    // Sets the m_tag and the m_attributes member:
    private void MTag(String tag)
    {
        // Get the structure of the tag node, 
        // i.e. the name followed by the attibutes
        this.m_attributes.Clear();
        m_tag = string.Empty;
        if (tag.Length > 0)
        {
            Match m = attsCmd.Match(tag);
            // Names are lowercased and a self-closing '/' is removed, so "<br/>" gives "br".
            m_tag = (m.Success) ? m.Groups[1].Value.ToLower() : tag.ToLower().TrimEnd('/');
            if (m.Success && m.Groups.Count > 2)
            {
                string tagAttribs = m.Groups[2].Value.Trim();
                // Split the tag structure into key-value pairs
                // and store them in the m_attributes hashlist
                MtagAtsPairSplit(tagAttribs);
            }
        }
    }

    /// <summary>
    /// Finds tq outside quotes, so a '&gt;' inside an attribute value does not end the tag.
    /// </summary>
    static private int IndexOf(string str, char tq, int pos)
    {
        // scan atts sequentialy, note quote state
        bool singleOpen = false, doubleOpen = false;
        for (int i = pos; i < str.Length; i++)
        {
            char c = str[i];
            if (c == tq)
            {
                if (!singleOpen && !doubleOpen)
                    return i;
            }
            else if (c == '\'' && !doubleOpen)
                singleOpen = !singleOpen;
            else if (c == '"' && !singleOpen)
                doubleOpen = !doubleOpen;
        }

        return -1;
    }

    private void MtagAtsPairSplit(String tagAttribs)
    {
        char[] ws = new char[4] { ' ', '\t', '\n', '\r' };
        char[] wseq = new char[5] { ' ', '\t', '\n', '\r', '=' };

        int i = 0;
        while (i < tagAttribs.Length)
        {
            // skip whitespace
            for (; i < tagAttribs.Length - 1 && char.IsWhiteSpace(tagAttribs, i); i++)
                ;

            // scan name of attribute
            int i2 = tagAttribs.IndexOfAny(wseq, i);
            if (i2 < 0)
                i2 = tagAttribs.Length;
            string name = tagAttribs.Substring(i, i2 - i);
            // Removes a self-closing '/' stuck to the name or value, as in <img src=a.png/>.
            name = name.TrimEnd('/');
            i = i2;

            // skip whitespace
            for (; i < tagAttribs.Length - 1 && char.IsWhiteSpace(tagAttribs, i); i++)
                ;

            // scan value of attribute
            string value = null;
            if (i < tagAttribs.Length && tagAttribs[i] == '=')
            {
                i++;

                // skip whitespace
                for (; i < tagAttribs.Length - 1 && char.IsWhiteSpace(tagAttribs, i); i++)
                    ;

                if (i < tagAttribs.Length)
                {
                    char c = tagAttribs[i];
                    if (c == '\'' || c == '\"')
                    {
                        // quoted attribute
                        i2 = tagAttribs.IndexOf(c, i + 1);
                        if (i2 < 0)
                            i2 = tagAttribs.Length;
                        value = tagAttribs.Substring(i + 1, i2 - i - 1);
                    }
                    else
                    {
                        // unquoted attribute                        
                        i2 = tagAttribs.IndexOfAny(ws, i + 1);
                        if (i2 < 0)
                            i2 = tagAttribs.Length;
                        value = tagAttribs.Substring(i, i2 - i);
                    }
                    value = value.TrimEnd('/');
                    // Moves past the closing quote or the separating whitespace.
                    i = i2 + 1;
                }
            }

            // add key/value to hashtable
            this.m_attributes[name] = value;
        }
    }
}
