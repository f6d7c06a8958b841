/*
 * Extracts spell-check words from HTML or ASP.NET markup by walking it one character at a time,
 * with flags for tags, quoted values, HTML comments and server-side comments. Text outside tags
 * becomes words; inside a tag only the quoted values of listed attributes do. A script block is
 * passed whole to a C#-syntax or VB code parser chosen from its type attribute, and the returned
 * ranges are shifted back into this text's positions. The code parsers are created on first use
 * and copy this parser's settings at that moment.
 */
using System;
using System.Text.RegularExpressions;
using C1.MellaTro.Settings;

namespace C1.MellaTro
{
    internal class HtmlParser : BaseCustomParser
    {
        /// <summary>
        /// Toggled by double quotes inside a tag; while set, '&lt;' and '&gt;' neither open nor
        /// close tags.
        /// </summary>
        private bool _inString;
        /// <summary>
        /// Set at any '&lt;' that does not open a script block or comment, and cleared at the next
        /// '&gt;' outside a quoted value.
        /// </summary>
        private bool _inTag;
        /// <summary>
        /// Whether the quoted value being read belongs to a listed attribute; recomputed at each
        /// '=' inside a tag.
        /// </summary>
        private bool _checkAttribute;
        /// <summary>
        /// Set by the comment opener and cleared by its closer; while set, quotes do not toggle
        /// _inString.
        /// </summary>
        private bool _inHtmlComment;
        private bool _inServerSideComment;
        private ScriptBlockCodeSettings _scriptBlockSettings;

        private CsCodeParser _csCodeParser;
        /// <summary>
        /// JavaScript blocks are parsed with the C# marker set, in an instance kept apart from
        /// _csCodeParser.
        /// </summary>
        private CsCodeParser _jsCodeParser;
        private VbCodeParser _vbCodeParser;
        
        /// <summary>
        /// Compiled on first use; group 1 is the text after "text/" in the type attribute, so
        /// type="text/javascript" yields javascript.
        /// </summary>
        private Regex _scriptBlockType = null;

        private string[] _checkAttributes;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="aborter">callback that aborts the parsing</param>
        /// <param name="attributesToCheck">names of the attributes whose values are spell checked</param>
        /// <param name="scriptBlockSettings">settings for parsing of blocks of scripting code</param>
        public HtmlParser(Aborter aborter, string[] attributesToCheck, ScriptBlockCodeSettings scriptBlockSettings)
            : base(aborter)
        {
            _scriptBlockSettings = scriptBlockSettings;
            // A null list becomes an empty array, so the loop run at each '=' needs no null check.
            _checkAttributes = attributesToCheck ?? new string[0];
        }

        public override int AdvanceCursor(int i)
        {
            int originalI = i;
            // The base step jumps over an HTML entity; if it moved the cursor, this character is
            // done.
            if ((i = base.AdvanceCursor(i)) != originalI)
            {
                return i;
            }

            string s = _text;
            char ch = s[i];

            if (!_inString && ch == '<')
            {
                // StringAt compares without regard to case, so an uppercase <SCRIPT tag also
                // matches.
                if (StringAt(i, "<script"))
                {
                    
                    // If no closing tag follows, the block is not treated as script, and the '<'
                    // falls through to the comment and tag checks.
                    int endScript = s.IndexOf("</script>", i, StringComparison.InvariantCultureIgnoreCase);
                    
                    if (endScript > -1)
                    {
                        // i + 7 skips the seven characters of "<script". The first '>' after them
                        // ends the opening tag; it lies past endScript only when the opening tag
                        // has no '>' before "</script>", and then the block is skipped unparsed.
                        int scriptTag = s.IndexOf('>', i + 7);
                        if (scriptTag < endScript)
                        {

                            // With ScriptType.None nothing is parsed, but the block is still
                            // jumped over, so script text is never read as page words.
                            if (_scriptBlockSettings.ScriptsToCheck != ScriptType.None)
                            {
                                if (_scriptBlockType == null)
                                    _scriptBlockType = new Regex(".*type\\s*=\\s*[\"']text/(\\S+)[\"'].*", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

                                string content = string.Empty;

                                // Everything between "<script" and its '>', e.g. `
                                // type="text/vbscript"`, which yields vbscript and selects the VB
                                // parser.
                                string attribStr = s.Substring(i + 7, scriptTag - (i + 7));
                                Match tbMatch = _scriptBlockType.Match(attribStr);
                                if (tbMatch.Success)
                                    content = tbMatch.Groups[1].Value;

                                BaseCodeCustomParser parser = null;
                                // The subtype is lowercased before matching; an unknown type such
                                // as css leaves parser null, and the block is skipped.
                                switch (content.ToLower())
                                {
                                    case "ecmascript":
                                    case "jscript":
                                    case "javascript":
                                    // No type attribute leaves content empty, and an untyped
                                    // script counts as JavaScript.
                                    case "":
                                        if ((_scriptBlockSettings.ScriptsToCheck & ScriptType.JavaScript) != 0)
                                        {
                                            parser = JsCodeParser;
                                        }
                                        break;
                                    case "vb":
                                    case "vbscript":
                                        if ((_scriptBlockSettings.ScriptsToCheck & ScriptType.VB) != 0)
                                        {
                                            parser = VbCodeParser;
                                        }
                                        break;
                                    case "c#":
                                        if ((_scriptBlockSettings.ScriptsToCheck & ScriptType.CSharp) != 0)
                                        {
                                            parser = CsCodeParser;
                                        }
                                        break;

                                }

                                if (parser != null)
                                {
                                    // Steps past the '>' so the substring holds only the script
                                    // body: for "<script>x</script>" at offset 0, scriptTag goes
                                    // from 7 to 8, endScript is 9, and the body is "x".
                                    scriptTag++;
                                    var content2Parse = s.Substring(scriptTag, endScript - scriptTag);
                                    // BuildCheckRanges calls Initialize, starts a new list and
                                    // reports starts relative to the body, so each start is offset
                                    // by scriptTag while the Duplicate flag is carried over.
                                    foreach (var item in parser.BuildCheckRanges(content2Parse))
                                    {
                                        var range = new C1.Win.LandeRoChecker.CharRange(item.Text, item.Start + scriptTag, item.Duplicate);
                                        _list.Add(range);
                                    }
                                }
                            }


                        }
                        // endScript + 8 is the '>' of the nine-character "</script>"; the caller's
                        // loop increment then moves past it.
                        return (endScript + 8);
                    }
                }
                // Returning i + 3 leaves the cursor on the last character of the four-character
                // opener.
                if (StringAt(i, "<!--"))
                {
                    _inHtmlComment = true;
                    return i + 3;
                }
                else if (StringAt(i, "<%--"))
                {
                    _inServerSideComment = true;
                    return i + 3;
                }
                // Any other '<', including closing tags and "<%" directives, opens a tag.
                _inTag = true;
                _checkDuplicates = false;
                return i;
            }
            else if (_inHtmlComment && StringAt(i, "-->"))
            {
                // The closer is tested before the '>' branch, so the '>' of "-->" is consumed here
                // and does not touch _inTag.
                _inHtmlComment = false;
                return i + 2;
            }
            else if (_inServerSideComment && StringAt(i, "--%>"))
            {
                _inServerSideComment = false;
                return i + 3;
            }
            else if (!_inString && ch == '>')
            {
                // A '>' inside a quoted value does not reach this branch and does not end the tag.
                _inTag = false;
                _checkDuplicates = false;
                return i;
            }
            else if (_inTag && !_inHtmlComment && !_inServerSideComment && ch == '\"')
            {
                // Quotes toggle the string state only inside tags.
                _inString = !_inString;
                _checkDuplicates = false;
                return i;
            }
            // At '=' inside a tag, the code scans back over spaces to the attribute name, then to
            // its first character. For `<img alt = "x">` the first loop stops on 't' and the
            // second on 'a'.
            if (_inTag && ch == '=')  // get the attribute
            {
                int start = i;
                // The "> 0" bound stops the scan at index 1, so index 0 is never examined.
                while (--start > 0 && !char.IsLetterOrDigit(_text, start))
                {
                    // nothing to do
                }
                while (start > 1 && char.IsLetterOrDigit(_text, start - 1))
                {
                    start--;
                }

                // Reset first, so a value is checked only when this attribute, not an earlier one,
                // is listed. StringAt compares only the listed name's length, so a listed name
                // also matches any attribute that begins with it.
                _checkAttribute = false;
                foreach (string attr in _checkAttributes)
                    if (StringAt(start, attr))
                    {
                        _checkAttribute = true;
                        break;
                    }
            }
            // Tag names, attribute names and unquoted values are never turned into words.
            if (_inTag && !_inString)
            {
                return i;
            }
            else if (_inTag && _inString && !_checkAttribute)
            {
                // Quoted values of attributes not in the list are skipped as well.
                return i;
            }

            // Reached for text outside tags and for quoted values of listed attributes.
            if (char.IsLetterOrDigit(_text, i))
            {
                C1.Win.LandeRoChecker.CharRange rg = GetRangeAt(i);
                if (AddRangeToList(rg))
                {
                    // After each word the flag is set, so the next word is compared with this one
                    // for a repeat unless a non-space character or a line break clears it first.
                    _checkDuplicates = true;
                    return i + rg.Length - 1;
                }
            }
            else if (!char.IsWhiteSpace(ch) || ch == '\r' || ch == '\n')
            {
                _checkDuplicates = false;
            }

            return i;

        }

        public override string FilterWord(string word)
        {
            // uppercase xhtml is a part of license text
            if (word == "XHTML")
                return null;
            return base.FilterWord(word);
        }



        /// <summary>
        /// Built once and reused for every C# block; reassigning this parser's settings afterwards
        /// does not reach it.
        /// </summary>
        private CsCodeParser CsCodeParser
        {
            get 
            {
                if (_csCodeParser == null)
                {
                    _csCodeParser = new CsCodeParser(_aborter);
                    SetParserSettings(_csCodeParser);
                }
                return _csCodeParser; 
            }
        }

        /// <summary>
        /// Same lazy pattern as CsCodeParser, with its own instance, so JavaScript blocks keep
        /// separate parse state.
        /// </summary>
        private CsCodeParser JsCodeParser
        {
            get
            {
                if (_jsCodeParser == null)
                {
                    _jsCodeParser = new CsCodeParser(_aborter);
                    SetParserSettings(_jsCodeParser);
                }
                return _jsCodeParser;
            }
        }

        private VbCodeParser VbCodeParser
        {
            get
            {
                if (_vbCodeParser == null)
                {
                    _vbCodeParser = new VbCodeParser(_aborter);
                    SetParserSettings(_vbCodeParser);
                }
                return _vbCodeParser;
            }
        }

        /// <summary>
        /// Clears the markup flags at the start of each BuildCheckRanges run. It does not call
        /// base.Initialize, which is empty in BaseCustomParser.
        /// </summary>
        public override void Initialize()
        {
            _inString = false;
            _inTag = false;
            _checkAttribute = false;
            _checkDuplicates = false;
            _inHtmlComment = false;
            _inServerSideComment = false;
        }

        /// <summary>
        /// Copies the word-splitting options and wildcards, and maps the script-block flags for
        /// comments and strings onto the code parser. XML-only mode is off, so every comment kind
        /// is checked when comments are enabled.
        /// </summary>
        private void SetParserSettings(BaseCodeCustomParser parser)
        {
            parser.BreakMixedCase = BreakMixedCase;
            parser.BreakUnderscores = BreakUnderscores;
            parser.Wildcards = Wildcards;
            parser.CheckComments = (_scriptBlockSettings.CodeElements & SimplifiedCodeElements.Comments) != 0;
            parser.CheckStrings = (_scriptBlockSettings.CodeElements & SimplifiedCodeElements.Strings) != 0;
            parser.CheckXmlOnly = false;
        }

    }

}
