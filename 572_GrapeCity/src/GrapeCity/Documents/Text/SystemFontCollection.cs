/*
 * Wraps the font list passed in as a read-only collection and answers lookups on it by full name,
 * family name, typographic family, file name and path. It also keeps three mutable side lists:
 * fallback fonts, fallback family names and Eudc fonts. One ReaderWriterLockSlim guards those side
 * lists: every mutator takes the write lock, and the getters return array copies under the read
 * lock. Family-name lookups share a lazily filled cache, guarded by Monitor on the same lock
 * object. ChooseFallbackFont scans the explicit fallback fonts, then resolves each fallback family
 * through FindFamilyName, and keeps the candidate with the lowest U.CalcFontDiffIndex result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Text
{
    internal class SystemFontCollection : ReadOnlyCollection<Font>, IFontCollection
    {
        /// <summary>
        /// Guards _fallbackFonts, _fallbackFontFamilies and _eudcFonts. Under NoRecursion a thread
        /// holding the read lock must not enter it again. The family cache is instead locked with
        /// Monitor on this same object, which is a separate mechanism, so it can be taken while the
        /// read lock is held.
        /// </summary>
        private readonly ReaderWriterLockSlim _rwLock;
        /// <summary>
        /// Maps a requested family name to every font in the collection that MatchFontFamilyName
        /// accepts, in collection order; misses are stored too, as an empty array. Keys use the
        /// dictionary's default case-sensitive comparer, so requests that differ only in case get
        /// separate entries. Entries are added and never removed.
        /// </summary>
        private readonly Dictionary<string, Font[]> _lookup;
        /// <summary>
        /// Created on the first AppendFallbackFonts call and null until then; the getters treat
        /// null as empty.
        /// </summary>
        private List<Font> _fallbackFonts;
        /// <summary>
        /// The caller's list is stored as given, not copied. It must be non-null, because every
        /// method dereferences it without a check.
        /// </summary>
        private readonly List<string> _fallbackFontFamilies;
        /// <summary>
        /// Same lazy creation and null handling as _fallbackFonts.
        /// </summary>
        private List<Font> _eudcFonts;

        /// <summary>
        /// list must be a List&lt;Font&gt;, because every lookup casts Items, the wrapped list,
        /// back to that type.
        /// </summary>
        internal SystemFontCollection(IList<Font> list, List<string> fallbackFontFamilies) : base(list)
        {
            _rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
            _fallbackFontFamilies = fallbackFontFamilies;
            _lookup = new Dictionary<string, Font[]>();
        }

        public static bool NoSystemFonts { get; set; }

        public Font DefaultFont { get; set; }

        /// <summary>
        /// Returns a snapshot copy, so the caller can iterate while other threads modify the list;
        /// before any append it returns the shared empty array.
        /// </summary>
        public Font[] GetFallbackFonts()
        {
            _rwLock.EnterReadLock();
            try
            {
                return _fallbackFonts?.ToArray() ?? FontCollection.EmptyFontArr;
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Appends in argument order, skipping nulls and fonts already present by reference. Count
        /// is reread for each font, so duplicates inside one call are caught too. Example: with [A]
        /// present, the call (B, null, A, B) leaves [A, B].
        /// </summary>
        public void AppendFallbackFonts(params Font[] fonts)
        {
            if (fonts == null || fonts.Length <= 0) return;
            _rwLock.EnterWriteLock();
            try
            {
                List<Font> fallbackFonts = _fallbackFonts;
                if (fallbackFonts == null)
                {
                    fallbackFonts = new List<Font>();
                    _fallbackFonts = fallbackFonts;
                }

                for (int i = 0; i < fonts.Length; i++)
                {
                    Font font = fonts[i];
                    if (font != null)
                    {
                        int count = fallbackFonts.Count;
                        bool exists = false;
                        for (int j = 0; j < count; j++)
                        {
                            if (ReferenceEquals(fallbackFonts[j], font))
                            {
                                exists = true;
                                break;
                            }
                        }

                        if (!exists)
                        {
                            fallbackFonts.Add(font);
                        }
                    }
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes every entry that is reference-equal to any argument and ignores arguments that
        /// are not present; while the list is still null this does nothing.
        /// </summary>
        public void RemoveFallbackFonts(params Font[] fonts)
        {
            if (fonts == null) return;
            int fontCount = fonts.Length;
            if (fontCount == 0) return;
            _rwLock.EnterWriteLock();
            try
            {
                List<Font> fallbackFonts = _fallbackFonts;
                if (fallbackFonts != null)
                {
                    // Walks from the end so that RemoveAt(i) only shifts entries already visited;
                    // a forward loop would skip the element after each removal.
                    for (int i = fallbackFonts.Count - 1; i >= 0; i--)
                    {
                        Font font = fallbackFonts[i];
                        for (int j = 0; j < fontCount; j++)
                        {
                            if (ReferenceEquals(fonts[j], font))
                            {
                                fallbackFonts.RemoveAt(i);
                                break;
                            }
                        }
                    }    
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Empties the list but keeps the instance, so a later append reuses it.
        /// </summary>
        public void ClearFallbackFonts()
        {
            _rwLock.EnterWriteLock();
            try
            {
                _fallbackFonts?.Clear();
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns a copy taken under the read lock, like GetFallbackFonts.
        /// </summary>
        public string[] GetFallbackFontFamilies()
        {
            _rwLock.EnterReadLock();
            try
            {
                return _fallbackFontFamilies.ToArray();
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Same de-duplication as AppendFallbackFonts, but by name, compared as case-insensitive
        /// ordinal. Null or empty names are skipped and the first spelling added is kept. Example:
        /// ["Alpha"] plus ("ALPHA", "Beta") gives ["Alpha", "Beta"].
        /// </summary>
        public void AppendFallbackFontFamilies(params string[] fontFamilyNames)
        {
            if (fontFamilyNames == null || fontFamilyNames.Length <= 0) return;
            _rwLock.EnterWriteLock();
            try
            {
                List<string> fallbackFontFamilies = _fallbackFontFamilies;
                for (int i = 0; i < fontFamilyNames.Length; i++)
                {
                    string fontFamilyName = fontFamilyNames[i];
                    if (!String.IsNullOrEmpty(fontFamilyName))
                    {
                        int count = fallbackFontFamilies.Count;
                        bool exists = false;
                        for (int j = 0; j < count; j++)
                        {
                            if (String.Compare(fallbackFontFamilies[j], fontFamilyName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                exists = true;
                                break;
                            }
                        }

                        if (!exists)
                        {
                            fallbackFontFamilies.Add(fontFamilyName);
                        }
                    }
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes names that match any argument case-insensitively, walking backwards for the same
        /// reason as RemoveFallbackFonts.
        /// </summary>
        public void RemoveFallbackFontFamilies(params string[] fontFamilyNames)
        {
            if (fontFamilyNames == null) return;
            int fontFamilyNameCount = fontFamilyNames.Length;
            if (fontFamilyNameCount == 0) return;
            _rwLock.EnterWriteLock();
            try
            {
                List<string> fallbackFontFamilies = _fallbackFontFamilies;
                for (int i = fallbackFontFamilies.Count - 1; i >= 0; i--)
                {
                    string familyName = fallbackFontFamilies[i];
                    for (int j = 0; j < fontFamilyNameCount; j++)
                    {
                        if (String.Compare(fontFamilyNames[j], familyName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            fallbackFontFamilies.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        public void ClearFallbackFontFamilies()
        {
            _rwLock.EnterWriteLock();
            try
            {
                _fallbackFontFamilies.Clear();
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The Eudc methods below mirror the fallback-font ones: lazy list creation,
        /// reference-based de-duplication, backward removal and copies returned under the read
        /// lock.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Font[] GetEudcFonts()
        {
            _rwLock.EnterReadLock();
            try
            {
                return _eudcFonts?.ToArray() ?? FontCollection.EmptyFontArr;
            }
            finally
            {
                _rwLock.ExitReadLock();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AppendEudcFonts(params Font[] fonts)
        {
            if (fonts == null || fonts.Length <= 0) return;
            _rwLock.EnterWriteLock();
            try
            {
                List<Font> eudcFonts = _eudcFonts;
                if (eudcFonts == null)
                {
                    eudcFonts = new List<Font>();
                    _eudcFonts = eudcFonts;
                }

                for (int i = 0; i < fonts.Length; i++)
                {
                    Font font = fonts[i];
                    if (font != null)
                    {
                        int count = eudcFonts.Count;
                        bool exists = false;
                        for (int j = 0; j < count; j++)
                        {
                            if (ReferenceEquals(eudcFonts[j], font))
                            {
                                exists = true;
                                break;
                            }
                        }

                        if (!exists)
                        {
                            eudcFonts.Add(font);
                        }
                    }
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveEudcFonts(params Font[] fonts)
        {
            if (fonts == null) return;
            int fontCount = fonts.Length;
            if (fontCount == 0) return;
            _rwLock.EnterWriteLock();
            try
            {
                List<Font> eudcFonts = _eudcFonts;
                if (eudcFonts != null)
                {
                    for (int i = eudcFonts.Count - 1; i >= 0; i--)
                    {
                        Font font = eudcFonts[i];
                        for (int j = 0; j < fontCount; j++)
                        {
                            if (ReferenceEquals(fonts[j], font))
                            {
                                eudcFonts.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ClearEudcFonts()
        {
            _rwLock.EnterWriteLock();
            try
            {
                _eudcFonts?.Clear();
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }
        
        /// <summary>
        /// Scans linearly in collection order, comparing FullFontName as case-insensitive ordinal.
        /// Returns the first match, or null for a null, empty or unmatched name; the _lookup cache
        /// is not used.
        /// </summary>
        public Font FindFullName(string fullFontName)
        {
            if (!String.IsNullOrEmpty(fullFontName))
            {
                var list = (List<Font>)Items;
                for (int count = list.Count, i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if (String.Compare(font.FullFontName, fullFontName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return font;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Both names must be non-empty. A font matches only if its full name matches (ordinal,
        /// ignoring case) and Font.EqualFileName accepts the file name under the current UI
        /// culture's CompareInfo, which is fetched once before the loop.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Font FindFullName(string fullFontName, string fontFileName)
        {
            if (!String.IsNullOrEmpty(fullFontName) && !String.IsNullOrEmpty(fontFileName))
            {
                var list = (List<Font>)Items;
                int count = list.Count;
                CompareInfo compareInfo = CultureInfo.CurrentUICulture.CompareInfo;
                for (int i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if ((String.Compare(font.FullFontName, fullFontName, StringComparison.OrdinalIgnoreCase) == 0) &&
                        font.EqualFileName(fontFileName, compareInfo))
                    {
                        return font;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the family to its cached fonts, then picks a face by style. The first font
        /// whose Flags, masked to the bold and italic bits, equal the requested style is returned
        /// at once. Otherwise the first font of each other style is remembered (bi holds Bold-only,
        /// i Italic-only, none neither, others BoldItalic), and a substitute is chosen by the rules
        /// at the end.
        /// </summary>
        public Font FindFamilyName(string fontFamilyName, bool bold = false, bool italic = false)
        {
            if (String.IsNullOrEmpty(fontFamilyName)) return null;
            Font[] fonts;
            // Takes Monitor on the lock object, not the read lock, so ChooseFallbackFont can call
            // this while it holds the read lock without a recursion error.
            lock (_rwLock)
            {
                // On a miss, scans the whole collection once and caches the result, an empty array
                // included, so a later request for an unknown family does not rescan.
                if (!_lookup.TryGetValue(fontFamilyName, out fonts))
                {
                    var list = (List<Font>)Items;
                    List<Font> lis = null;
                    for (int j = 0; j < list.Count; j++)
                    {
                        Font font = list[j];
                        if (font.MatchFontFamilyName(fontFamilyName))
                        {
                            if (lis == null) lis = new List<Font>();
                            lis.Add(font);
                        }
                    }
                    fonts = lis?.ToArray() ?? FontCollection.EmptyFontArr;
                    _lookup.Add(fontFamilyName, fonts);
                }
            }

            if (fonts.Length == 0) return null;
            FontFlags style = FontFlags.None;
            if (bold) style |= FontFlags.Bold;
            if (italic) style |= FontFlags.Italic;

            Font none = null;
            Font bi = null;
            Font i = null;
            Font others = null;
            for (int count = fonts.Length, k = 0; k < count; k++)
            {
                Font font = fonts[k];
                // Masking drops any other flag bits, so only bold and italic decide the match.
                FontFlags fs = font.Flags & FontFlags.BoldItalic;
                if (fs == style) return font;
                switch (fs)
                {
                    case FontFlags.None:
                        if (none == null) none = font;
                        break;
                    case FontFlags.Bold:
                        if (bi == null) bi = font;
                        break;
                    case FontFlags.Italic:
                        if (i == null) i = font;
                        break;
                    case FontFlags.BoldItalic:
                        if (others == null) others = font;
                        break;
                }
            }

            // Substitution order per request. Bold-italic: Bold, then Italic, then regular. Bold:
            // regular, then BoldItalic, then Italic. Italic: regular, then BoldItalic, then Bold.
            // Regular: regular, Italic, Bold, then BoldItalic. Example: a family with only Regular
            // and Italic returns Regular when asked for bold, and Italic when asked for
            // bold-italic.
            if (bold & italic) return bi ?? i ?? none;
            if (bold) return none ?? others ?? i;
            if (italic) return none ?? others ?? bi;
            return none ?? i ?? bi ?? others;
        }

        /// <summary>
        /// Tries each non-empty name in order against the shared cache, using the single-name
        /// overload's style rules. An exact style match in any name returns at once, but
        /// substitutes keep the first font seen across all names. Example: names (P, Q) with bold
        /// requested, where P has only Regular. If Q has Bold, Q's Bold is returned; if Q has only
        /// Italic, P's Regular is returned.
        /// </summary>
        public Font FindFamilyName(string[] fontFamilyNames, bool bold = false, bool italic = false)
        {
            if (fontFamilyNames == null || fontFamilyNames.Length == 0) return null;
            FontFlags style = FontFlags.None;
            if (bold) style |= FontFlags.Bold;
            if (italic) style |= FontFlags.Italic;

            Font none = null;
            Font bi = null;
            Font i = null;
            Font others = null;
            // Held for the whole loop, including style selection, because the cache may be filled
            // for several names.
            lock (_rwLock)
            {
                var list = (List<Font>)Items;
                // One scratch list serves every name and is cleared after each copy, so one name's
                // fonts do not leak into the next. That is also why the Count check below, and not
                // only the null check, detects a family with no fonts.
                List<Font> lis = null;
                int listCount = list.Count;
                for (int arrCount = fontFamilyNames.Length, k = 0; k < arrCount; k++)
                {
                    string fontFamilyName = fontFamilyNames[k];
                    if (!String.IsNullOrEmpty(fontFamilyName))
                    {
                        Font[] fonts;
                        if (!_lookup.TryGetValue(fontFamilyName, out fonts))
                        {
                            for (int j = 0; j < listCount; j++)
                            {
                                Font font = list[j];
                                if (font.MatchFontFamilyName(fontFamilyName))
                                {
                                    if (lis == null) lis = new List<Font>();
                                    lis.Add(font);
                                }
                            }
                            if (lis == null || lis.Count == 0)
                            {
                                fonts = FontCollection.EmptyFontArr;
                            }
                            else
                            {
                                fonts = lis.ToArray();
                                lis.Clear();
                            }
                            _lookup.Add(fontFamilyName, fonts);
                        }

                        for (int j = 0; j < fonts.Length; j++)
                        {
                            Font font = fonts[j];
                            FontFlags fs = font.Flags & FontFlags.BoldItalic;
                            if (fs == style) return font;
                            switch (fs)
                            {
                                case FontFlags.None:
                                    if (none == null) none = font;
                                    break;
                                case FontFlags.Bold:
                                    if (bi == null) bi = font;
                                    break;
                                case FontFlags.Italic:
                                    if (i == null) i = font;
                                    break;
                                case FontFlags.BoldItalic:
                                    if (others == null) others = font;
                                    break;
                            }
                        }
                    }
                }
            }

            // Same substitution order as the single-name overload.
            if (bold & italic) return bi ?? i ?? none;
            if (bold) return none ?? others ?? i;
            if (italic) return none ?? others ?? bi;
            return none ?? i ?? bi ?? others;
        }

        /// <summary>
        /// Returns the first font, in collection order, whose file name Font.EqualFileName accepts
        /// under the current UI culture, or null.
        /// </summary>
        public Font FindFileName(string fontFileName)
        {
            if (!String.IsNullOrEmpty(fontFileName))
            {
                var list = (List<Font>)Items;
                int count = list.Count;
                CompareInfo compareInfo = CultureInfo.CurrentUICulture.CompareInfo;
                for (int i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if (font.EqualFileName(fontFileName, compareInfo))
                    {
                        return font;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares paths with the current UI culture's rules, ignoring case, rather than the
        /// ordinal comparison used for names.
        /// </summary>
        public Font FindFontPath(string fontPath)
        {
            if (!String.IsNullOrEmpty(fontPath))
            {
                var list = (List<Font>)Items;
                int count = list.Count;
                CompareInfo compareInfo = CultureInfo.CurrentUICulture.CompareInfo;
                for (int i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if (compareInfo.Compare(font.FontPath, fontPath, CompareOptions.IgnoreCase) == 0)
                    {
                        return font;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches only the Eudc list, under the read lock; for a null or empty path no lock is
        /// taken.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Font FindEudcByFontPath(string eudcFontPath)
        {
            if (!String.IsNullOrEmpty(eudcFontPath))
            {
                CompareInfo compareInfo = CultureInfo.CurrentUICulture.CompareInfo;
                _rwLock.EnterReadLock();
                try
                {
                    List<Font> eudcFonts = _eudcFonts;
                    if (eudcFonts != null)
                    {
                        for (int count = eudcFonts.Count, i = 0; i < count; i++)
                        {
                            Font font = eudcFonts[i];
                            if (compareInfo.Compare(font.FontPath, eudcFontPath, CompareOptions.IgnoreCase) == 0)
                            {
                                return font;
                            }
                        }
                    }
                }
                finally
                {
                    _rwLock.ExitReadLock();
                }
            }
            return null;
        }

        /// <summary>
        /// Overload that allocates the result list.
        /// </summary>
        public List<Font> SelectByFullName(string fullFontName)
        {
            List<Font> res = new List<Font>();
            SelectByFullName(fullFontName, res);
            return res;
        }

        /// <summary>
        /// Clears res first, so a reused list never keeps stale results, and an empty name leaves
        /// it empty. Matches are added in collection order.
        /// </summary>
        public void SelectByFullName(string fullFontName, List<Font> res)
        {
            res.Clear();
            if (!String.IsNullOrEmpty(fullFontName))
            {
                var list = (List<Font>)Items;
                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if (String.Compare(font.FullFontName, fullFontName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        res.Add(font);
                    }
                }
            }
        }

        public List<Font> SelectByFamilyName(string fontFamilyName)
        {
            List<Font> res = new List<Font>();
            SelectByFamilyName(fontFamilyName, res);
            return res;
        }

        /// <summary>
        /// On a cache miss, res is filled during the same scan that builds the cache entry, and the
        /// method returns. On a hit, the cached array is copied into res. Either way res holds the
        /// family's fonts in collection order.
        /// </summary>
        public void SelectByFamilyName(string fontFamilyName, List<Font> res)
        {
            res.Clear();
            if (!String.IsNullOrEmpty(fontFamilyName))
            {
                lock (_rwLock)
                {
                    if (!_lookup.TryGetValue(fontFamilyName, out var fonts))
                    {
                        var list = (List<Font>)Items;
                        List<Font> lis = null;
                        for (int i = 0; i < list.Count; i++)
                        {
                            Font font = list[i];
                            if (font.MatchFontFamilyName(fontFamilyName))
                            {
                                if (lis == null) lis = new List<Font>();
                                lis.Add(font);
                                res.Add(font);
                            }
                        }
                        fonts = lis?.ToArray() ?? FontCollection.EmptyFontArr;
                        _lookup.Add(fontFamilyName, fonts);
                        return;
                    }
                    for (int i = 0; i < fonts.Length; i++) res.Add(fonts[i]);
                }
            }
        }

        public List<Font> SelectByTypographicFamilyName(string typographicFamilyName)
        {
            List<Font> res = new List<Font>();
            SelectByTypographicFamilyName(typographicFamilyName, res);
            return res;
        }

        /// <summary>
        /// Compares TypographicFamilyName directly, as ordinal ignoring case, without
        /// MatchFontFamilyName or the cache.
        /// </summary>
        public void SelectByTypographicFamilyName(string typographicFamilyName, List<Font> res)
        {
            res.Clear();
            if (!String.IsNullOrEmpty(typographicFamilyName))
            {
                var list = (List<Font>)Items;
                int count = list.Count;
                for (int i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if (String.Compare(font.TypographicFamilyName, typographicFamilyName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        res.Add(font);
                    }
                }
            }
        }

        public List<Font> SelectByFileName(string fontFileName)
        {
            List<Font> res = new List<Font>();
            SelectByFileName(fontFileName, res);
            return res;
        }

        /// <summary>
        /// Collects every font that Font.EqualFileName accepts, where FindFileName stops at the
        /// first.
        /// </summary>
        public void SelectByFileName(string fontFileName, List<Font> res)
        {
            res.Clear();
            if (!String.IsNullOrEmpty(fontFileName))
            {
                var list = (List<Font>)Items;
                int count = list.Count;
                CompareInfo compareInfo = CultureInfo.CurrentUICulture.CompareInfo;
                for (int i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if (font.EqualFileName(fontFileName, compareInfo))
                    {
                        res.Add(font);
                    }
                }
            }
        }
        public List<Font> SelectByFontPath(string fontPath)
        {
            List<Font> res = new List<Font>();
            SelectByFontPath(fontPath, res);
            return res;
        }

        /// <summary>
        /// Uses the same culture-aware, case-insensitive path comparison as FindFontPath, but
        /// collects all matches.
        /// </summary>
        public void SelectByFontPath(string fontPath, List<Font> res)
        {
            res.Clear();
            if (!String.IsNullOrEmpty(fontPath))
            {
                var list = (List<Font>)Items;
                int count = list.Count;
                CompareInfo compareInfo = CultureInfo.CurrentUICulture.CompareInfo;
                for (int i = 0; i < count; i++)
                {
                    Font font = list[i];
                    if (compareInfo.Compare(font.FontPath, fontPath, CompareOptions.IgnoreCase) == 0)
                    {
                        res.Add(font);
                    }
                }
            } 
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Font> SelectEudcByFontPath(string eudcFontPath)
        {
            List<Font> res = new List<Font>();
            SelectEudcByFontPath(eudcFontPath, res);
            return res;
        }

        /// <summary>
        /// Clears res, then collects the matching Eudc fonts under the read lock.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SelectEudcByFontPath(string eudcFontPath, List<Font> res)
        {
            res.Clear();
            if (!String.IsNullOrEmpty(eudcFontPath))
            {
                CompareInfo compareInfo = CultureInfo.CurrentUICulture.CompareInfo;
                _rwLock.EnterReadLock();
                try
                {
                    List<Font> eudcFonts = _eudcFonts;
                    if (eudcFonts != null)
                    {

                        for (int count = eudcFonts.Count, i = 0; i < count; i++)
                        {
                            Font font = eudcFonts[i];
                            if (compareInfo.Compare(font.FontPath, eudcFontPath, CompareOptions.IgnoreCase) == 0)
                            {
                                res.Add(font);
                            }
                        }
                    }
                }
                finally
                {
                    _rwLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Picks a font for codePoint. Explicit fallback fonts are tried first, then each fallback
        /// family resolved by FindFamilyName with the requested style. A candidate qualifies if it
        /// holds the code point and, when embeddable is set, CanEmbed. Failing that, if allowEudc
        /// is set, the font of the link from ChooseEudcFontLink is used. Each qualifying font is
        /// scored by U.CalcFontDiffIndex and the lowest score wins; returns null when nothing
        /// qualifies.
        /// </summary>
        public Font ChooseFallbackFont(
            int codePoint, Font baseFont,
            bool bold, bool italic, bool vertical = false, bool embeddable = false, bool allowEudc = false)
        {
            Font fallback = null;
            _rwLock.EnterReadLock();
            try
            {
                List<Font> fallbacks = _fallbackFonts;
                // Starts at int.MaxValue, so any lower score replaces it. The strict comparison
                // keeps the earlier font on ties, so explicit fallback fonts beat family fonts at
                // equal scores. Example: if fallback font A scores 5 and family font B scores 3, B
                // is returned; if both score 3, A is returned.
                int minDiffIndex = int.MaxValue;
                if (fallbacks != null)
                {
                    for (int count = fallbacks.Count, i = 0; i < count; i++)
                    {
                        Font candidate = fallbacks[i];
                        Font f = null;
                        if ((candidate.CanEmbed || !embeddable) && candidate.ContainsCodePoint(codePoint))
                        {
                            f = candidate;
                        }
                        else if (allowEudc)
                        {
                            // Reached only when the candidate itself fails the coverage or
                            // embedding test; the link's font is what gets scored, not the
                            // candidate.
                            FontLink fontLink = candidate.ChooseEudcFontLink(codePoint, embeddable);
                            if (fontLink != null)
                            {
                                f = fontLink.Font;
                            }
                        }

                        if (f != null)
                        {
                            int index = U.CalcFontDiffIndex(baseFont, f, bold, italic, vertical, false);
                            if (index < minDiffIndex)
                            {
                                fallback = f;
                                minDiffIndex = index;
                            }
                        }
                    }
                }

                List<string> fallbackFamilies = _fallbackFontFamilies;
                for (int i = 0; i < fallbackFamilies.Count; i++)
                {
                    // Resolves the family with the requested style first, so only that one face is
                    // tested for the code point.
                    Font candidate = FindFamilyName(fallbackFamilies[i], bold, italic);
                    if (candidate != null)
                    {
                        Font f = null;
                        if ((candidate.CanEmbed || !embeddable) && candidate.ContainsCodePoint(codePoint))
                        {
                            f = candidate;
                        }
                        else if (allowEudc)
                        {
                            FontLink fontLink = candidate.ChooseEudcFontLink(codePoint, embeddable);
                            if (fontLink != null)
                            {
                                f = fontLink.Font;
                            }
                        }

                        if (f != null)
                        {
                            int index = U.CalcFontDiffIndex(baseFont, f, bold, italic, vertical, false);
                            if (index < minDiffIndex)
                            {
                                fallback = f;
                                minDiffIndex = index;
                            }
                        }
                    }
                }
            }
            finally
            {
                _rwLock.ExitReadLock();
            }

            return fallback;
        }

        /// <summary>
        /// A candidate qualifies only if it passes the embedding check and holds every code point
        /// in cps from firstIndex to lastIndex inclusive. There is no Eudc path here, and the last
        /// argument to U.CalcFontDiffIndex is true. If firstIndex exceeds lastIndex the coverage
        /// loop does not run, so every font passing the embedding check qualifies.
        /// </summary>
        internal Font ChooseFallbackFont(
            int[] cps, int firstIndex, int lastIndex, Font baseFont,
            bool bold, bool italic, bool vertical = false, bool embeddable = false)
        {
            Font fallback = null;
            _rwLock.EnterReadLock();
            try
            {
                List<Font> fallbacks = _fallbackFonts;
                int minDiffIndex = int.MaxValue;
                if (fallbacks != null)
                {
                    for (int count = fallbacks.Count, i = 0; i < count; i++)
                    {
                        Font candidate = fallbacks[i];
                        Font f = null;
                        if (candidate.CanEmbed || !embeddable)
                        {
                            // Checks from the last index down and stops at the first missing code
                            // point; setting candidate to null marks the failure, so f stays null.
                            for (int j = lastIndex; j >= firstIndex; j--)
                            {
                                if (!candidate.ContainsCodePoint(cps[j]))
                                {
                                    candidate = null;
                                    break;
                                }
                            }
                            f = candidate;
                        }

                        if (f != null)
                        {
                            int index = U.CalcFontDiffIndex(baseFont, f, bold, italic, vertical, true);
                            if (index < minDiffIndex)
                            {
                                fallback = f;
                                minDiffIndex = index;
                            }
                        }
                    }
                }

                // Same family pass as the single code-point overload, but it requires the whole
                // range to be covered.
                List<string> fallbackFamilies = _fallbackFontFamilies;
                for (int i = 0; i < fallbackFamilies.Count; i++)
                {
                    Font candidate = FindFamilyName(fallbackFamilies[i], bold, italic);
                    if (candidate != null)
                    {
                        Font f = null;
                        if (candidate.CanEmbed || !embeddable)
                        {
                            for (int j = lastIndex; j >= firstIndex; j--)
                            {
                                if (!candidate.ContainsCodePoint(cps[j]))
                                {
                                    candidate = null;
                                    break;
                                }
                            }
                            f = candidate;
                        }

                        if (f != null)
                        {
                            int index = U.CalcFontDiffIndex(baseFont, f, bold, italic, vertical, true);
                            if (index < minDiffIndex)
                            {
                                fallback = f;
                                minDiffIndex = index;
                            }
                        }
                    }
                }
            }
            finally
            {
                _rwLock.ExitReadLock();
            }

            return fallback;
        }

    }
}
