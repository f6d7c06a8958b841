/*
 * Turns a pattern string for an editing field into a tree of CharacterFilter objects. ParsePattern
 * first tries a two-character backslash form that names a single character class. If that fails,
 * it parses the string as a character subset built from lexicon matches. The subset parser feeds
 * characters, hyphens and nested filters into a CharSubsetBuilder, which groups them into single
 * characters, ranges and filters. An optional exclusion part is combined with the included part in
 * an IntersectFilter, and malformed input is reported with FormatException.
 */
using System;
using System.Collections;
using System.Text;
using C1.Framework.Text.Lexicons;
using C1.Win.GaldaZo.GrapeCity.Text.Filters;
using C1.Win.GaldaZo.GrapeCity.Resources;
using C1.Framework;

internal abstract class PatternParser
{
    // Parse pattern for editing field.
    public static CharacterFilter ParsePattern(string v)
    {
        // A null pattern is rejected before any lookup.
        if (v == null)
        {
            throw new System.FormatException(SR<Strings>.GetString("FormatException.ValueIsNotValid", new object[] { "Pattern", v }));
        }

        CharacterFilter filter = null;
        // Only exactly two characters with a leading backslash are tried as a class keyword; if
        // the second character names no class, the whole string is parsed as a subset instead.
        if (v.Length == 2 && v[0] == '\\')
        {
            filter = ParseJapaneseCharClassInPatternField(v[1]);
            if (filter != null)
            {
                return filter;
            }
        }

        filter = ParseCharSubsetInPatternField(v);
        if (filter != null)
        {
            return filter;
        }

        throw new System.FormatException(SR<Strings>.GetString("FormatException.ValueIsNotValid", new object[] { "Pattern", v }));
    }

    // Parse a character subset, optionally followed by an excluded subset.
    private static CharacterFilter ParseCharSubsetInPatternField(string v)
    {
        CharacterFilter[] includeFilters = null;
        CharacterFilter[] excludeFilters = null;
        // Records whether the exclusion split has been seen; a second split is a format error.
        bool hasExclusion = false;
        CharSubsetBuilder builder = new CharSubsetBuilder();
        // The keyword lexicon tokenizes the pattern, and each match's ID decides how the match
        // feeds the builder.
        Lexicon.MatchCollection matches = LexiconRegistry.KeywordLexicon.BuildMatches(v);
        builder.Begin();
        for (int i = 0; i < matches.Count; i++)
        {
            // An UnboundedToken match closes the include part: what was fed so far becomes
            // includeFilters, and the builder restarts for the exclude part.
            if (matches[i].ID == LexiconRegistry.LexiconTokens.UnboundedToken)
            {
                if (hasExclusion)
                {
                    throw new System.FormatException(SR<Strings>.GetString("FormatException.ValueIsNotValid", new object[] { "CharSubSet", v }));
                }
                hasExclusion = true;
                includeFilters = builder.Finish();
                builder.Begin();
            }
            else if (matches[i].ID == LexiconRegistry.LexiconTokens.RangeSeparatorToken)
            {
                builder.FeedHyphen();
            }
            else if (matches[i].ID == LexiconRegistry.LexiconTokens.TextToken)
            {
                // Text matches are fed one character at a time so the builder can pair characters
                // around hyphens into ranges.
                for (int j = 0; j < matches[i].Text.Length; j++)
                {
                    builder.FeedCharacter(matches[i].Text[j]);
                }
            }
            else if (matches[i].ID == LexiconRegistry.LexiconTokens.GroupOpenToken)
            {
                // A group's text is parsed recursively and added as one filter, so groups can
                // nest.
                CharacterFilter nestedFilter = ParseCharSubsetInPatternField(matches[i].Text);
                if (nestedFilter == null)
                {
                    throw new System.FormatException(SR<Strings>.GetString("FormatException.ValueIsNotValid", new object[] { "CharSubSet", v }));
                }
                builder.AddFilter(nestedFilter);
            }
            else if (matches[i].ID == LexiconRegistry.LexiconTokens.OptionalGroupToken)
            {
                // The first character of the match text is looked up as a character class keyword.
                CharacterFilter classFilter = ParseJapaneseCharClassInPatternField(matches[i].Text[0]);
                builder.AddFilter(classFilter);
            }
            else
            {
                throw new System.FormatException(SR<Strings>.GetString("FormatException.ValueIsNotValid", new object[] { "CharSubSet", v }));
            }
        }

        // Without an exclusion the result wraps a single union; if nothing was fed, Finish returns
        // null and CreateUnionFilter supplies its default union.
        if (!hasExclusion)
        {
            includeFilters = builder.Finish();
            return new IntersectFilter(new CharacterFilter[] { CreateUnionFilter(includeFilters) });
        }

        // The exclude union is flipped to Include = false and intersected with the include union.
        // Example: when the exclusion token comes first, includeFilters is null, so the include
        // side is the default full-width and half-width union, from which the excluded part is
        // removed.
        excludeFilters = builder.Finish();
        CharacterFilter includeFilter = CreateUnionFilter(includeFilters);
        CharacterFilter excludeFilter = CreateUnionFilter(excludeFilters);
        excludeFilter.Include = false;
        return new IntersectFilter(new CharacterFilter[] { includeFilter, excludeFilter });
    }

    // Without explicit filters, any full-width or half-width character is allowed.
    private static UnionFilter CreateUnionFilter(CharacterFilter[] filters)
    {
        if (filters != null)
        {
            return new UnionFilter(filters);
        }
        return new UnionFilter(new CharacterFilter[] { new FullWidthFilter(), new HalfWidthFilter() });
    }

    // Parse a single character class keyword.
    private static CharacterFilter ParseJapaneseCharClassInPatternField(char ch)
    {
        // Each keyword character maps to a fixed filter. Three of the kana keywords combine their
        // kana filter with UpperKanaFilter in an IntersectFilter.
        if (ch == LexiconRegistry.LexiconTokens.UpperK)
        {
            return new HalfWidthKatakanaFilter();
        }
        if (ch == LexiconRegistry.LexiconTokens.UpperH)
        {
            return new HalfWidthFilter();
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperK)
        {
            return new FullWidthKatakanaFilter();
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperJ)
        {
            return new HiraganaFilter();
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperT)
        {
            return new SurrogatePairFilter();
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperZ)
        {
            return new FullWidthFilter();
        }
        if (ch == LexiconRegistry.LexiconTokens.UpperN)
        {
            return new IntersectFilter(new CharacterFilter[] { new HalfWidthKatakanaFilter(), new UpperKanaFilter() });
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperN)
        {
            return new IntersectFilter(new CharacterFilter[] { new FullWidthKatakanaFilter(), new UpperKanaFilter() });
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperG)
        {
            return new IntersectFilter(new CharacterFilter[] { new HiraganaFilter(), new UpperKanaFilter() });
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperM)
        {
            return new KanaConverterBase() { Format = LexiconRegistry.LexiconTokens.FullWidthUpperM.ToString() };
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperI)
        {
            return new KanaConverterBase() { Format = LexiconRegistry.LexiconTokens.FullWidthUpperI.ToString() };
        }
        if (ch == LexiconRegistry.LexiconTokens.FullWidthUpperV)
        {
            return new FormatFilter() { Format = LexiconRegistry.LexiconTokens.FullWidthUpperV.ToString() };
        }
        // Null means the character is not a class keyword, and ParsePattern then tries subset
        // parsing.
        return null;
    }

    protected PatternParser()
    {
    }

    /// <summary>
    /// Collects one part of a subset between Begin and Finish. A character waits in charBuffer,
    /// with hasFilterBefore set, until the next input shows whether it starts a range or stands
    /// alone. Single characters go into charCache; ranges and added filters go into filterList.
    /// </summary>
    private class CharSubsetBuilder
    {
        private ArrayList filterList;
        private StringBuilder charCache;
        /// <summary>
        /// True between Begin and Finish; calls to FeedHyphen, FeedCharacter and AddFilter are
        /// ignored while it is false.
        /// </summary>
        private bool initFlag;
        private char charBuffer;
        private bool hasFilterBefore;
        private bool feedHyphenFlag;

        public void Begin()
        {
            // A Begin call made while already begun keeps the current state, so pending input is
            // not discarded.
            if (this.initFlag)
            {
                return;
            }
            this.filterList = new ArrayList();
            this.charCache = new StringBuilder();
            this.hasFilterBefore = false;
            this.feedHyphenFlag = false;
            this.initFlag = true;
        }

        public void FeedHyphen()
        {
            if (!this.initFlag)
            {
                return;
            }
            // A hyphen needs a pending character before it and may not follow another hyphen; both
            // cases throw.
            if (!this.hasFilterBefore)
            {
                throw new System.FormatException("CharSubsetParsingHelper.FeedHyphen");
            }
            if (!this.feedHyphenFlag)
            {
                this.feedHyphenFlag = true;
            }
            else
            {
                throw new System.FormatException("CharSubsetParsingHelper.FeedHyphen");
            }
        }

        /// <summary>
        /// Example for "a-c": 'a' is buffered, FeedHyphen sets the flag, and 'c' creates
        /// RangeFilter('a', 'c'); "c-a" yields the same range because the bounds are ordered. For
        /// "ab", 'b' flushes 'a' into the cache and is buffered itself.
        /// </summary>
        public void FeedCharacter(char ch)
        {
            if (!this.initFlag)
            {
                return;
            }
            if (!this.hasFilterBefore)
            {
                // First, keep it, do not handle immediately.
                // If next feed is character, it's single character.
                // else, setup range filter.
                this.charBuffer = ch;
                this.hasFilterBefore = true;
            }
            else
            {
                if (!this.feedHyphenFlag)
                {
                    // Operate if cache has char.
                    this.ProcessCharacterCache();
                    this.charBuffer = ch;
                    this.hasFilterBefore = true;
                }
                else
                {
                    // Create next range filter.
                    this.filterList.Add(this.charBuffer < ch ? new RangeFilter(this.charBuffer, ch) : new RangeFilter(ch, this.charBuffer));
                    this.feedHyphenFlag = false;
                    this.hasFilterBefore = false;
                }
            }
        }

        /// <summary>
        /// Moves the buffered character into the cache. If a hyphen is still pending, the character
        /// is cached and then FormatException is thrown, so "a-" at the end or before a filter is
        /// rejected.
        /// </summary>
        private void ProcessCharacterCache()
        {
            if (!this.hasFilterBefore)
            {
                return;
            }

            AddCharToCache(this.charBuffer);
            this.hasFilterBefore = false;

            if (this.feedHyphenFlag)
            {
                throw new System.FormatException("CharSubsetParsingHelper.ProcessCharacterCache");
            }
        }

        /// <summary>
        /// Duplicates are skipped, so feeding "aba" ends with the cache "ab".
        /// </summary>
        private void AddCharToCache(char ch)
        {
            for (int i = 0; i < this.charCache.Length; i++)
            {
                if (this.charCache[i] == ch)
                {
                    return;
                }
            }
            this.charCache.Append(ch);
        }

        public void AddFilter(CharacterFilter filt)
        {
            if (!this.initFlag)
            {
                return;
            }
            // A pending character is flushed as a single character, so it cannot start a range
            // across the added filter.
            this.ProcessCharacterCache();
            this.filterList.Add(filt);
        }

        /// <summary>
        /// Flushes the pending character and adds all cached single characters as one
        /// LimitedFilter. Clears every field so the next Begin starts fresh, and returns null
        /// rather than an empty array when nothing was collected.
        /// </summary>
        public CharacterFilter[] Finish()
        {
            if (!this.initFlag)
            {
                return null;
            }
            this.initFlag = false;
            this.ProcessCharacterCache();
            if (this.charCache.Length != 0)
            {
                filterList.Add(new LimitedFilter(this.charCache.ToString(), string.Empty));
            }
            CharacterFilter[] result = (CharacterFilter[])filterList.ToArray(typeof(CharacterFilter));
            filterList = null;
            this.charCache = null;
            this.initFlag = false;
            this.charBuffer = '\0';
            this.hasFilterBefore = false;
            this.feedHyphenFlag = false;

            if (result.Length != 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
