using System;
using C1.Win.LandeRoChecker;
using C1.MellaTro.Settings;

namespace C1.MellaTro
{
    /// <summary>
    /// Every word is checked; only entities and switched-off regions are skipped.
    /// </summary>
    internal class PlainTextParser : BaseCustomParser
    {
        public PlainTextParser(Aborter aborter) 
            : base(aborter)
        {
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
            bool addedWord = false;

            // if we have a character to evaluate that's part of a word, see how long this word is
            // because we also add the skipped-over chars to the ignore list, we don't evaluate each character in the word
            if (Char.IsLetterOrDigit(ch))
            {
                CharRange rg = GetRangeAt(i);
                if (AddRangeToList(rg))
                {
                    // Moves to the word's last character so the caller continues after it.
                    i += rg.Length - 1;
                    _checkDuplicates = false;
                    if (i + 1 < s.Length)
                    {
                        char next = s[i + 1];
                        // Repeats count only with spaces between them on the same line.
                        _checkDuplicates = char.IsWhiteSpace(next) && next != '\r' && next != '\n';
                    }

                    addedWord = true;
                }
            }
            if (!addedWord)
            {
                char curr = s[i];
                if (!char.IsWhiteSpace(curr) || curr == '\r' || curr == '\n')
                {
                    _checkDuplicates = false;
                }
            }

            return i;

        }

    }
}
