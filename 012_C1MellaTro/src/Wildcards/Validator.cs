/*
 * Matches text against wildcard patterns, compiling each distinct pattern string once into a
 * Wildcard and caching it in a static dictionary. Patterns that compile to plain literals, '?' and
 * '*' go to a character-by-character matcher over the rebuilt pattern string. All others go to a
 * matcher that resets the compiled quantificators, then steps through them and backtracks on
 * rejection.
 */
using System.Collections.Generic;

namespace C1.MellaTro.Wildcards
{
    //----------------------------------------------------------
    internal static class Validator
    {
        static Dictionary<string, Wildcard> _compiledWildcards = new Dictionary<string, Wildcard>(32);

        //----------------------------------------------------------
        public static bool Validate(string text, string wildcard)
        {
            Wildcard w;
            if (!_compiledWildcards.TryGetValue(wildcard, out w))
            {
                // A malformed pattern throws WildcardFormatException from the constructor before
                // Add runs, so nothing is cached and the same pattern throws again on the next
                // call.
                w = new Wildcard(wildcard);
                _compiledWildcards.Add(wildcard, w);
            }

            if (w.IsSimple) return ValidateWildcardSimple(text, w.OriginalWildcard);
            else return ValidateWildcardEx(text, w);
        }

        //----------------------------------------------------------
        public static bool ValidateWildcardEx(string text, Wildcard wildcard)
        {
            // Quantificators hold matching state and a cached Wildcard is reused across calls, so
            // that state is cleared before each run.
            wildcard.ResetState();

            int pointer1 = 0;
            int pointer2 = 0;

            var len1 = text.Length;
            var len2 = wildcard.Count;

            CharInfo[] infos = new CharInfo[len1];
            // Empty text matches only when the pattern is empty or the optional tail starts at
            // index 0. For example, one quantificator with Min 0 and a nonzero Max gives index 0
            // and so true, while a single literal gives int.MaxValue and a count of 1, so it
            // fails.
            if (len1 == 0)
                return pointer2 >= wildcard.LastObligatoryQuantificator || pointer2 == len2;

            while (true)
            {
                // The CharInfo for each text position is built lazily and kept, so backtracking to
                // an earlier position reuses it.
                var elem1_info = infos[pointer1];
                if (elem1_info == null)
                {
                    char ch = text[pointer1];
                    infos[pointer1] = elem1_info = new CharInfo(ch, CharHelper.GetCharCategory(ch));
                }

                var q = wildcard[pointer2];

                switch (q.Test(elem1_info, pointer1))
                {
                    // Reaching the trailing run of greedy quantificators accepts whatever text
                    // remains.
                    case TestResult.AcceptedSkip:
                        pointer2++;
                        if (pointer2 >= wildcard.LastGreedQuantificator)
                            return true;
                        break;
                    // When the text runs out, the match holds only if every quantificator left is
                    // optional or none remain.
                    case TestResult.AcceptedSwallow:
                        pointer2++;
                        if (pointer2 >= wildcard.LastGreedQuantificator)
                            return true;
                        pointer1++;
                        if (pointer1 == len1)
                            return pointer2 >= wildcard.LastObligatoryQuantificator || pointer2 == len2;
                        break;
                    case TestResult.RejectedSwallow:
                        pointer1++;
                        if (pointer1 == len1)
                            return false;
                        break;
                    // The current quantificator is reset and the previous one becomes current,
                    // with text resuming at the position its GetBacktracePos returns.
                    case TestResult.Rejected:
                        if (pointer2 == 0)
                            return false;
                        q.ResetState();
                        pointer2--;
                        pointer1 = wildcard[pointer2].GetBacktracePos();
                        if (pointer1 == len1)
                            return false;
                        break;
                }

                // Keeps pointer2 a valid index: with the pattern used up but text left, the last
                // quantificator is tested again.
                if (pointer2 == len2)
                    pointer2--;
            }
        }

        //----------------------------------------------------------
        public static bool ValidateWildcardSimple(string text, string wildcard)
        {
            int wlen = wildcard.Length;
            int tlen = text.Length;

            int w = 0;
            int i = 0;
            // j is the pattern index just after the most recent '*', or -1 until one is seen.
            int j = -1;
            char wch;
            bool cmp_result = false;

            while (w < wlen)
            {
                wch = wildcard[w];
                if (wch == '*')
                {
                    if (w + 1 == wlen) return true;
                    w = (j = w + 1);
                    continue;
                }
                if (i >= tlen) return false;

                cmp_result = (wch == '?' || wch == text[i]);
                // The last pattern char must meet the last text char, so "ab" against "abc" fails
                // here and falls back to the last star, if any.
                if (w + 1 == wlen && i + 1 < tlen) cmp_result = false;

                if (cmp_result)
                {
                    w++;
                    i++;
                }
                else
                {
                    if (j > -1)
                    {
                        // Backtrack: the star absorbs one more char. For example, '*b' on "ab":
                        // 'b' against 'a' fails with w equal to j equal to 1, so i becomes 1, and
                        // then 'b' matches.
                        i = i + 1 - (w - j);
                        w = j;
                        continue;
                    }
                    return false;
                }
            }

            return cmp_result;
        }
    }
}
