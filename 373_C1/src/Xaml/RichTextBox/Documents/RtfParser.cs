using System;
using System.Text;

namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Splits an RTF content into a series of <see cref="RtfToken"/> objects.
  /// </summary>
  internal class RtfParser
  {
    private string _rtf;
    private int _index;
    /// <summary>
    /// Counts open groups: '{' raises it and '}' lowers it, so it can go negative on unbalanced
    /// input.
    /// </summary>
    private int _level;

    /// <summary>
    /// Gets the RTF content.
    /// </summary>
    public string Rtf
    {
      get { return _rtf; }
    }

    /// <summary>
    /// Returns the index of the next character in the RTF content. 
    /// </summary>
    public int Index
    {
      get { return _index; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RtfParser"/> class.
    /// </summary>
    /// <param name="rtf">The RTF content.</param>
    public RtfParser(string rtf)
    {
      _rtf = rtf;
    }

    /// <summary>
    /// Retrieves the next token from the RTF content.
    /// </summary>
    /// <returns>The next <see cref="RtfToken"/> in the RTF content.</returns>
    public RtfToken GetToken()
    {
      // Line breaks, tabs and null characters between tokens are skipped, never returned as text.
      while (_index < _rtf.Length)
      {
        char c = _rtf[_index];
        switch (c)
        {
          case '\r':
          case '\n':
          case '\t':
          case '\0':
            _index++;
            break;
          case '{':
            _index++;
            _level++;
            return new RtfToken(RtfTokenType.GroupStart);
          case '}':
            _index++;
            _level--;
            return new RtfToken(RtfTokenType.GroupEnd);
          case '\\':
            return GetKeyword();
          default:
            return GetText();
        }
      }
      // Once the content is used up, every further call returns Eof.
      return new RtfToken(RtfTokenType.Eof);
    }

    /// <summary>
    /// Returns the next token in the RTF content without removing it.
    /// </summary>
    /// <returns>The next <see cref="RtfToken"/> in the RTF content.</returns>
    public RtfToken PeekToken()
    {
      // Peeking saves and restores both index and depth so GetToken's side effects are undone.
      int index = _index;
      int level = _level;

      RtfToken token = GetToken();

      _index = index;
      _level = level;
      return token;
    }

    /// <summary>
    /// Returns the current depth of the token stream.
    /// </summary>
    public int Level
    {
      get { return _level; }
    }

    /// <summary>
    /// Retrieves a keyword from the RTF content.
    /// </summary>
    /// <returns>The next <see cref="RtfToken"/> in the RTF content.</returns>
    private RtfToken GetKeyword()
    {
      RtfToken token;

      _index++;
      char c = _rtf[_index];

      // A keyword is a run of letters, and a leading '*' also opens one; for example "\fs24" gives
      // Value "fs" and Parameter 24.
      if (char.IsLetter(c) || c == '*')
      {
        int start = _index;

        _index++;

        while (_index < _rtf.Length && char.IsLetter(_rtf, _index))
          _index++;

        token = new RtfToken(RtfTokenType.Keyword, _rtf.Substring(start, _index - start));

        // Read the keyword parameter
        if (_index < _rtf.Length)
        {
          c = _rtf[_index];

          if (char.IsDigit(c) || c == '-')
          {
            token.HasParameter = true;
            start = _index;

            _index++;

            while (_index < _rtf.Length && char.IsDigit(_rtf, _index))
              _index++;

            // The parameter is digits with an optional leading minus, so "\li-360" gives -360.
            token.Parameter = int.Parse(_rtf.Substring(start, _index - start));

            if (_index - start == 5 && _rtf[_index] == '\n')
              _index++;
          }
        }

        // A single whitespace delimiter after a keyword is consumed and does not become text.
        if (_index < _rtf.Length && char.IsWhiteSpace(_rtf, _index))
          _index++;

        // The fallback character of \u follows its delimiter.
        if (token.Value == "u" && _index < _rtf.Length)
        {
          if (_rtf[_index] == '\\')
            GetToken();
          else
            _index++;
        }
      }
      else if (c == '\\' || c == '{' || c == '}')
      {
        // Escaped character
        _index++;
        token = new RtfToken(RtfTokenType.Text, c.ToString());
      }
      else
      {
        // Control char
        token = new RtfToken(RtfTokenType.Control, c.ToString());

        if (token.Value == "'")
        {
          // Two hex digits follow the apostrophe, so "\'e9" gives Parameter 233 while Value stays
          // "'".
          string hex = _rtf.Substring(_index + 1, 2);
          token.HasParameter = true;
          token.Parameter = Convert.ToInt32(hex, 16);
          _index += 3; // Skip apostrophe and hex value
        }
        else
        {
          _index++;
        }
      }

      return token;
    }

    /// <summary>
    /// Retrieves text from the RTF content.
    /// </summary>
    /// <returns>The next <see cref="RtfToken"/> in the RTF content.</returns>
    private RtfToken GetText()
    {
      StringBuilder text = new StringBuilder();
      while (_index < _rtf.Length)
      {
        char c = _rtf[_index];

        switch (c)
        {
          case '\\':
          case '}':
          case '{':
            // Text stops at a backslash or brace without consuming it, and line breaks inside text
            // are dropped.
            RtfToken result = new RtfToken(RtfTokenType.Text, text.ToString());
            text.Clear();
            return result;
          case '\r':
          case '\n':
            // Do nothing
            break;
          default:
            text.Append(c);
            break;
        }
        _index++;
      }
      return new RtfToken(RtfTokenType.Text, text.ToString());

    }
  }
}
