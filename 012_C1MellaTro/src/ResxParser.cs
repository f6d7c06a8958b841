/*
 * Extracts words from .resx XML, reading only the text between <value> and </value>. A data entry
 * whose opening tag mentions Image or base64, or a resheader naming resmimetype, is jumped over to
 * its closing tag, so encoded content never yields words. One flag tracks whether the cursor is
 * inside a value, and Initialize resets it before each parse.
 */
using System;
using C1.Win.LandeRoChecker;
using C1.MellaTro.Settings;

namespace C1.MellaTro
{
    internal class ResxParser : BaseCustomParser
    {
        private bool _parsingValueTag;
        
        public ResxParser(Aborter aborter)
            : base(aborter)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _parsingValueTag = false;
        }

        public override int AdvanceCursor(int i)
        {
            int origI = i;
            if ((i = base.AdvanceCursor(i)) != origI)
            {
                return i;
            }



            string s = _text;
            char ch = s[i];

            if (!_parsingValueTag && StringAt(i, "<data "))
            {
                int j = s.IndexOf('>', i);
                if (j > -1)
                {
                    // The search covers only the opening tag, from i up to its '>', ignoring case.
                    // Returning j - 1 lands just before "</data>", so the closing tag is then met
                    // outside a value.
                    if (s.IndexOf("Image", i, j - i, StringComparison.InvariantCultureIgnoreCase) > -1
                        || s.IndexOf("base64", i, j - i, StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        j = s.IndexOf("</data>", i);
                        if (j > -1)
                        {
                            return j - 1;
                        }
                    }
                }
            }
            if (!_parsingValueTag && StringAt(i, "<resheader"))
            {
                int j = s.IndexOf('>', i);
                // name is matched ignoring case, but resmimetype is matched with exact case.
                if (j > -1 && s.IndexOf("name", i, j - i, StringComparison.InvariantCultureIgnoreCase) > -1 && s.IndexOf("resmimetype", i, j - i, StringComparison.InvariantCulture) > -1)
                {
                    j = s.IndexOf("</resheader>", i);
                    if (j > -1)
                    {
                        return j - 1;
                    }
                }
            }
            if (!_parsingValueTag && StringAt(i, "<value>"))
            {
                _checkDuplicates = false;
                _parsingValueTag = true;
                // i + 6 is the '>' of the seven-character "<value>".
                return i + 6;
            }
            else if (_parsingValueTag && StringAt(i, "</value>"))
            {
                _parsingValueTag = false;
                // i + 7 is the '>' of the eight-character "</value>".
                return i + 7;
            }
            // Outside a value, every other character, including element names and attributes, is
            // passed over.
            if (!_parsingValueTag)
                return i;

            // A word may begin on '&' or ';' here, because GetRangeAt moves forward to the first
            // letter or digit before building the range.
            if (IsWordCharacter(i))
            {
                C1.Win.LandeRoChecker.CharRange rg = GetRangeAt(i);
                if (AddRangeToList(rg))
                {
                    _checkDuplicates = true;
                    return rg.End - 1;
                }
            }

            return i;
        }

        public override string FilterWord(string word)
        {
            // resx word is a part of license text
            if (word == "resx")
                return null;
            if (word.IndexOf("&amp;") > -1)
            {
                // Drops escaped ampersands, e.g. "Save&amp;Exit" becomes "SaveExit".
                word = word.Replace("&amp;",string.Empty);
            }
            return base.FilterWord(word);
        }

        public override bool IsWordCharacter(int pos)
        {
            char ch = _text[pos];
            // Replaces the base rule entirely: apostrophes, underscores and URL characters no
            // longer extend a word, while '&' and ';' do.
            return char.IsLetterOrDigit(ch) || "&;".IndexOf(ch) > -1;
        }
    }
}
