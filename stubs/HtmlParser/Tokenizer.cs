// Stand-in for the HTML parser library whose interfaces (nu.validator.htmlparser: TokenHandler, Attributes,
// UTF16Buffer...) the rich text box carries in 373_C1/src/nu, and whose tokenizer and tree builder stand in no part
// and no served package. Written from its callers (HtmlDocumentBuilder.Parse and its overrides): a small working
// HTML tokenizer. It takes the input as it comes, and at eof splits it into doctype, comments, start and end tags
// with their attributes, and text, with character references decoded and line ends made LF. The contents of
// script, style, textarea, title and xmp are read as text up to their end tag.
using System;
using System.Net;
using System.Text;
using nu.validator.htmlparser.common;

namespace nu.validator.htmlparser.impl
{
  internal sealed class ElementName
  {
    public readonly string name;

    public ElementName(string name)
    {
      this.name = name;
    }
  }

  internal class ParseException : Exception
  {
    public ParseException(string message) : base(message) { }
  }

  internal class Tokenizer
  {
    private static readonly string[] rawTextElements = { "script", "style", "textarea", "title", "xmp" };
    private readonly TokenHandler tokenHandler;
    private readonly StringBuilder input = new StringBuilder();

    public Tokenizer(TokenHandler tokenHandler)
    {
      this.tokenHandler = tokenHandler;
    }

    public void start()
    {
      input.Clear();
      tokenHandler.startTokenization(this);
    }

    /// <summary>
    /// Takes the buffer's characters; returns true when the last one is a CR, so that the caller skips a LF after it.
    /// </summary>
    public bool tokenizeBuffer(UTF16Buffer buffer)
    {
      var buf = buffer.getBuffer();
      var end = buffer.getEnd();
      input.Append(buf, buffer.getStart(), end - buffer.getStart());
      buffer.setStart(end);
      return end > 0 && buf[end - 1] == '\r';
    }

    public void eof()
    {
      var text = input.ToString().Replace("\r\n", "\n").Replace('\r', '\n');
      input.Clear();
      var pos = 0;
      var textStart = 0;
      while (pos < text.Length)
      {
        if (text[pos] != '<' || pos + 1 >= text.Length)
        {
          pos++;
          continue;
        }
        var next = text[pos + 1];
        var isStart = char.IsLetter(next);
        var isEnd = next == '/' && pos + 2 < text.Length && char.IsLetter(text[pos + 2]);
        if (!isStart && !isEnd && next != '!' && next != '?')
        {
          pos++;
          continue;
        }
        EmitText(text, textStart, pos);
        if (next == '!' && string.CompareOrdinal(text, pos, "<!--", 0, 4) == 0)
        {
          var close = text.IndexOf("-->", pos + 4, StringComparison.Ordinal);
          var stop = close < 0 ? text.Length : close;
          if (tokenHandler.wantsComments())
          {
            var chars = text.ToCharArray(pos + 4, stop - pos - 4);
            tokenHandler.comment(chars, 0, chars.Length);
          }
          pos = close < 0 ? text.Length : close + 3;
        }
        else if (next == '!' || next == '?')
        {
          var close = text.IndexOf('>', pos);
          var stop = close < 0 ? text.Length : close;
          var body = text.Substring(pos + 2, stop - pos - 2).Trim();
          if (body.StartsWith("DOCTYPE", StringComparison.OrdinalIgnoreCase))
          {
            var name = body.Substring(7).Trim().Split(' ')[0].ToLowerInvariant();
            tokenHandler.doctype(name, null, null, false);
          }
          pos = close < 0 ? text.Length : close + 1;
        }
        else if (isEnd)
        {
          var nameEnd = ReadName(text, pos + 2);
          var name = text.Substring(pos + 2, nameEnd - pos - 2).ToLowerInvariant();
          var close = text.IndexOf('>', nameEnd);
          pos = close < 0 ? text.Length : close + 1;
          tokenHandler.endTag(new ElementName(name));
        }
        else
        {
          pos = ReadStartTag(text, pos + 1);
        }
        textStart = pos;
      }
      EmitText(text, textStart, text.Length);
      tokenHandler.eof();
    }

    public void end()
    {
      tokenHandler.endTokenization();
    }

    private static int ReadName(string text, int pos)
    {
      while (pos < text.Length && !char.IsWhiteSpace(text[pos]) && text[pos] != '/' && text[pos] != '>')
      {
        pos++;
      }
      return pos;
    }

    // Reads a start tag from its name on; returns the position after it (and after a raw text element's content).
    private int ReadStartTag(string text, int pos)
    {
      var nameEnd = ReadName(text, pos);
      var name = text.Substring(pos, nameEnd - pos).ToLowerInvariant();
      var attributes = new HtmlAttributes();
      var selfClosing = false;
      pos = nameEnd;
      while (pos < text.Length && text[pos] != '>')
      {
        var c = text[pos];
        if (char.IsWhiteSpace(c))
        {
          pos++;
          continue;
        }
        if (c == '/')
        {
          selfClosing = pos + 1 < text.Length && text[pos + 1] == '>';
          pos++;
          continue;
        }
        var attrStart = pos;
        while (pos < text.Length && !char.IsWhiteSpace(text[pos]) && text[pos] != '=' && text[pos] != '>' &&
          !(text[pos] == '/' && pos + 1 < text.Length && text[pos + 1] == '>'))
        {
          pos++;
        }
        var attrName = text.Substring(attrStart, pos - attrStart).ToLowerInvariant();
        while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        var value = "";
        if (pos < text.Length && text[pos] == '=')
        {
          pos++;
          while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
          if (pos < text.Length && (text[pos] == '"' || text[pos] == '\''))
          {
            var close = text.IndexOf(text[pos], pos + 1);
            var stop = close < 0 ? text.Length : close;
            value = text.Substring(pos + 1, stop - pos - 1);
            pos = close < 0 ? text.Length : close + 1;
          }
          else
          {
            var valueStart = pos;
            while (pos < text.Length && !char.IsWhiteSpace(text[pos]) && text[pos] != '>') pos++;
            value = text.Substring(valueStart, pos - valueStart);
          }
        }
        if (attrName.Length > 0 && attributes.getIndex(attrName) < 0)
        {
          attributes.addAttribute(attrName, WebUtility.HtmlDecode(value));
        }
      }
      pos = Math.Min(pos + 1, text.Length);
      tokenHandler.startTag(new ElementName(name), attributes, selfClosing);
      if (!selfClosing && Array.IndexOf(rawTextElements, name) >= 0)
      {
        var close = text.IndexOf("</" + name, pos, StringComparison.OrdinalIgnoreCase);
        var stop = close < 0 ? text.Length : close;
        if (stop > pos)
        {
          var content = text.Substring(pos, stop - pos);
          if (name == "textarea" || name == "title")
          {
            content = WebUtility.HtmlDecode(content);
          }
          var chars = content.ToCharArray();
          tokenHandler.characters(chars, 0, chars.Length);
        }
        pos = stop;
      }
      return pos;
    }

    private void EmitText(string text, int start, int end)
    {
      if (end > start)
      {
        var chars = WebUtility.HtmlDecode(text.Substring(start, end - start)).ToCharArray();
        tokenHandler.characters(chars, 0, chars.Length);
      }
    }
  }
}
