/*
 * Splits CSS text into a TokenList of typed tokens that ends in one Eof token. Tokenize counts the
 * '}'-terminated parts found by SplitFromCss. Up to Capcity parts go straight to InternalTokenize;
 * larger input is regrouped by CombineCss into chunks that are tokenized in parallel tasks and
 * joined in order. InternalTokenize walks the text with Match, which tries the anchored regexes in
 * _tokenRecognizers in list order and keeps the first hit, and DecodeString unescapes quoted
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox.Documents
{
  internal static class CssTokenizer
  {
    #region ident
    #region expansions      
    /// <summary>
    /// These regex fragments are built from the CSS grammar lines in the comments. They are const
    /// fields, so declaration order does not matter: string_ uses stringchar, which is declared
    /// below it.
    /// </summary>
    const string nonascii = "[^\\0-\\177]";
    const string unicode = @"(\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)";
    //escape        {unicode}|\\[ -~{nonascii}]
    const string escape = @"(" + unicode + @"|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])";
    //nmstart       [_a-zA-Z]|{nonascii}|{escape}
    const string nmstart = @"(" + escape + @"|[_a-zA-Z]|" + nonascii + @")";
    //nmchar        [_a-z0-9-]|{nonascii}|{escape}
    const string nmchar = @"(" + escape + @"|[_a-zA-Z0-9-]|" + nonascii + @")";
    //num           ([0-9]+|[0-9]*\.[0-9]+)
    const string num = @"((\+|-)?([0-9]*\.[0-9]+|[0-9]+))";
    //string        \"({stringchar}|\')*\"|\'({stringchar}|\")*\'
    const string string_ = "(\"(" + stringchar + "|')*\"|'(" + stringchar + "|\")*')";

    //stringchar    {urlchar}|[ ]|\\{nl}
    const string stringchar = @"([^\n\r\f\\""']|\\(\n|\r\n|\r|\f)|" + escape + ")";
    //urlchar       [#9#33#35-126{nonascii}]|{escape}
    const string urlchar = @"(" + escape + @"|[\x09\x21\x23-\x26\x27-\x7E]|" + nonascii + @")";
    //wc            [#x20#x9#xD#xA#xC]
    const string wc = @"[ \t\r\n\f]";

    #endregion


    //ident [-]?{nmstart}{nmchar}*
    const string ident = @"(-?"+nmstart+nmchar+@"*)";

    //name {nmchar}+
    const string name = @"("+nmchar+@"+)";
    #endregion
    /// <summary>
    /// Order matters because Match returns the first recognizer that succeeds. Uri comes before
    /// Function so "url(" is not read as a Function, and Function comes before Ident so "rgb("
    /// becomes one Function token. Every pattern starts with \G, which anchors it at the index
    /// passed to Regex.Match. Char is the fallback for any single character except a quote, and
    /// only the Uri pattern has a five-second match timeout.
    /// </summary>
    static List<KeyValuePair<CssToken, Regex>> _tokenRecognizers = new List<KeyValuePair<CssToken, Regex>>(){            
      new KeyValuePair<CssToken, Regex>(CssToken.UnicodeRange, new Regex(@"\GU\+[0-9A-F]{1,6}(-[0-9A-F]{1,6})?")),
      
      new KeyValuePair<CssToken, Regex>(CssToken.Uri,
        //	url	{U}{R}{L}\({w}{string}{w}\)|{U}{R}{L}\({w}{url}{w}\)
        new Regex(@"\Gurl\(" + wc + @"*((" + string_ + @")|" + urlchar + @"*)" + wc + @"*\)", RegexOptions.None, TimeSpan.FromSeconds(5))),
        new KeyValuePair<CssToken, Regex>(CssToken.Function,new Regex(@"\G" + ident + @"\(")),
        new KeyValuePair<CssToken, Regex>(CssToken.Ident, new Regex(@"\G" + ident)),
        new KeyValuePair<CssToken, Regex>(CssToken.AtKeyword, new Regex(@"\G@" + ident)),
        new KeyValuePair<CssToken, Regex>(CssToken.String, new Regex(@"\G" + string_)),
       
        new KeyValuePair<CssToken, Regex>(CssToken.Hash, new Regex(@"\G#" + name)),
        new KeyValuePair<CssToken, Regex>(CssToken.Number, new Regex(@"\G" + num)),        
        //cdo			<!--
        new KeyValuePair<CssToken, Regex>(CssToken.Cdo, new Regex(@"\G<!--")),
        //cdc			-->
        new KeyValuePair<CssToken, Regex>(CssToken.Cdc, new Regex(@"\G-->")),
        //s				[ \t\r\n\f]+
        new KeyValuePair<CssToken, Regex>(CssToken.S, new Regex(@"\G" + wc + @"+")),		
        new KeyValuePair<CssToken, Regex>(CssToken.Comment, new Regex(@"\G/\*.*?\*/",RegexOptions.Singleline)),		
		
        new KeyValuePair<CssToken, Regex>(CssToken.Includes, new Regex(@"\G~=")),		 
		new KeyValuePair<CssToken,Regex>(CssToken.DashMatch,new Regex(@"\G\|=")),           
        new KeyValuePair<CssToken,Regex>(CssToken.PrefixMatch,new Regex(@"\G\^=")),
        new KeyValuePair<CssToken,Regex>(CssToken.SuffixMatch,new Regex(@"\G\$=")),
        new KeyValuePair<CssToken,Regex>(CssToken.SubstringMatch,new Regex(@"\G\*=")),
        new KeyValuePair<CssToken,Regex>(CssToken.Char,new Regex(@"\G[^'""]")),
        
      };

    /// <summary>
    /// A backslash before a line break is a line continuation, so DecodeString removes it.
    /// </summary>
    static Regex newlineEscape = new Regex(@"\G\\(\n|\r\n|\r)");
    /// <summary>
    /// An escape ends after six hex digits. With one to five digits it may be followed by one
    /// whitespace character, which is consumed as part of the escape. Both alternatives capture
    /// into the group num.
    /// </summary>
    static Regex hexaEscape = new Regex(@"\G\\((?<num>[0-9a-fA-F]{6})|(?<num>[0-9a-fA-F]{1,5})(\r\n|\n|\r|\t|\f| )?)");

    /// <summary>
    /// When the input has more than this many '}'-terminated parts, Tokenize splits it. It is also
    /// the number of parts per chunk in CombineCss.
    /// </summary>
    const int Capcity = 300;
    private static TokenList InternalTokenize(string value, bool ignoreComments=false)
    {
      // Null input yields a list that holds only Eof.
      if (value == null)
      {
        return new TokenList { new CssTokenValue(CssToken.Eof, "") };
      }
      TokenList list = new TokenList();
      int index = 0;
      while (index < value.Length)
      {
        CssTokenValue token = Match(value, index);

        // The loop stops when no recognizer matches, for example at a quote with no closing quote,
        // since Char excludes quotes. It also stops on an empty match, which would otherwise never
        // advance index. The remaining text is dropped, but Eof is still appended.
        if (token == null || token.Value.Length == 0)
        {
          break;
        }
        // The index advances by the raw matched length before DecodeString replaces Value, because
        // the decoded text can be shorter than its source.
        index += token.Value.Length;
        if (token.Token == CssToken.String)
        {
          token.Value = DecodeString(token.Value);
        }
        if (token.Token != CssToken.Comment || !ignoreComments)
        {
          list.Add(token);
        }
      }
      list.Add(new CssTokenValue(CssToken.Eof, ""));

      return list;
    }
    internal static TokenList Tokenize(string value, bool ignoreComments = false)
    {
      // A null value gives zero parts and takes this branch.
      if (SplitFromCss(value).Count<=Capcity)
      {
        return InternalTokenize(value, ignoreComments);
      }
      else
      {
        // Each part is tokenized on its own, so every part's list ends with its own Eof; those are
        // left out of the combined list, which ends with one final Eof. Text after the last '}' is
        // not in any part.
        List<string> cssList = CombineCss(SplitFromCss(value));
        TokenList combined = new TokenList();
        Task<TokenList>[] taskArray = new Task<TokenList>[cssList.Count];
        for (int i = 0; i < cssList.Count; i++)
        {
          string temp = cssList[i];
          // temp is a fresh variable on each iteration, so each lambda captures its own chunk.
          // Each chunk holds at most Capcity parts, so the recursive call goes straight to
          // InternalTokenize.
          taskArray[i] = Task<TokenList>.Factory.StartNew(() => Tokenize(temp, ignoreComments));
        }
        Task[] tasks = taskArray;
        Task.WaitAll(tasks);
        // Results are appended in taskArray order, so tokens keep their source order no matter
        // which task finishes first.
        foreach (Task<TokenList> task in taskArray)
        {
          combined.AddRange(task.Result);
        }
        combined.RemoveAll(t => t.Token == CssToken.Eof);
        combined.Add(new CssTokenValue(CssToken.Eof, ""));
        return combined;
      }
    }
    static  List<StringBuilder> SplitFromCss(string css)
    {
      List<StringBuilder> list = new List<StringBuilder>();
      if (css == null)
      {
        return list;
      }
      bool empty = true;
      bool comment = false;
      char quote = '\0';
      StringBuilder temp = null;
      for (int i = 0; i < css.Length; i++)
      {
        if (empty)
        {
          temp = new StringBuilder();
          empty = false;
        }
        temp.Append(css[i]);
        if (comment)
        {
          if (css[i] == '*' && i + 1 < css.Length && css[i + 1] == '/')
          {
            temp.Append(css[++i]);
            comment = false;
          }
        }
        else if (quote != '\0')
        {
          if (css[i] == '\\' && i + 1 < css.Length)
          {
            temp.Append(css[++i]);
          }
          else if (css[i] == quote || css[i] == '\n')
          {
            quote = '\0';
          }
        }
        else if (css[i] == '/' && i + 1 < css.Length && css[i + 1] == '*')
        {
          temp.Append(css[++i]);
          comment = true;
        }
        else if (css[i] == '"' || css[i] == '\'')
        {
          quote = css[i];
        }
        else if (css[i]=='}')
        {
       
          list.Add(temp);
          empty = true;
        }
      }
      return list;
    }
    /// <summary>
    /// Joins consecutive parts into strings of Capcity parts each, plus one shorter string for any
    /// remainder. With 650 parts, subGroup is 2 and the remainder is 50, giving strings of 300, 300
    /// and 50 parts.
    /// </summary>
    static List<string> CombineCss(List<StringBuilder> cssList)
    {
     
      List<string> strings= new List<string>();      
      int subGroup = cssList.Count / Capcity;      
      for (int i = 0; i < subGroup; i++)
      {
        StringBuilder tempsb = new StringBuilder();
        for (int j = 0; j < Capcity; j++)
        {
          tempsb.Append(cssList[i*Capcity+j]);       
        }
        strings.Add(tempsb.ToString());

      }
      var remainder= cssList.Count % Capcity;
      if (remainder!=0)
      {
        StringBuilder lastsb = new StringBuilder();
        for (int j = 0; j < remainder; j++)
        {
          lastsb.Append(cssList[subGroup*Capcity+j]);
        }
        strings.Add(lastsb.ToString());
      }
      return strings;
    }
    static CssTokenValue Match(string value, int index)
    {
      foreach (KeyValuePair<CssToken, Regex> recognizer in _tokenRecognizers)
      {
        // String is tried only when a quoted run appears somewhere at or after index. This
        // unanchored check does not require the quote to start at index.
        if (recognizer.Key == CssToken.String && 
          !new Regex("\".*\"|'.*'").Match(value, index).Success)
          continue;

        Match match;
        try
        {
          match = recognizer.Value.Match(value, index);
        }
        catch (RegexMatchTimeoutException te)
        {
          // A regex timeout is rethrown as InvalidOperationException, with a message formatted
          // from the input text.
          throw new InvalidOperationException(string.Format(C1_Silverlight_RichTextBox.CssTokenTimeout, value), te);
        }
        if (match.Success)
        {
          return new CssTokenValue(recognizer.Key, match.Value);
        }
      }
      // A null result tells InternalTokenize to stop.
      return null;
    }

    /// <summary>
    /// Removes the first and last characters as quotes, then drops line continuations, turns hex
    /// escapes into characters and drops the backslash of any other escape. For example, 'a\41 b'
    /// decodes to "aAb", because "\41 " with its trailing space is consumed as one escape.
    /// </summary>
    internal static string DecodeString(string str)
    {
      if (str == null || str.Length < 2)
      {
        return "";
      }
      str = str.Substring(1, str.Length - 2); // remove quotes
      StringBuilder b = new StringBuilder();
      for (int i = 0; i < str.Length; )
      {
        Match m = newlineEscape.Match(str, i);
        if (m.Success)
        {
          i += m.Length;
          continue;
        }

        m = hexaEscape.Match(str, i);
        if (m.Success)
        {
          uint c = uint.Parse(m.Groups["num"].Value, System.Globalization.NumberStyles.HexNumber,System.Globalization.CultureInfo.InvariantCulture);
          // Code points of 0xFFFF and above are not appended, but the escape is still consumed.
          if (c < 0xFFFF)
          {
            b.Append((char)c);
          }
          i += m.Length;
          continue;
        }
        // A lone backslash at the end of the string is dropped.
        if (str[i] == '\\')
        {
          i++;
          if (i >= str.Length)
          {
            break;
          }
        }
        b.Append(str[i]);
        i++;
      }
      return b.ToString();
    }
  }
}
