/*
 * Exposes a FontSubSet's style, names, embedding bits and metrics scaled to a 1000-unit em. It
 * also applies OpenType GPOS cursive, mark and contextual positioning to a doubly linked list of
 * GlyphInfo nodes, and ranks other FontSubSet instances as substitutes for a piece of text. Each
 * shaping method takes the glyph being processed and a lookup, walks PrevGlyph or NextGlyph past
 * glyphs that CheckLookupFlags rejects, and writes XPlacement, YPlacement and GlyphAdvance on the
 * nodes in place. Each returns the node from which processing resumes, and the contextual methods
 * also run nested lookups from _gposLookups through ApplyGPosLookup. Substitute ranking adds
 * GetDiffPanoseIndex, the candidate's _familyClass for right-to-left text and a penalty for
 * uncovered characters, and the lowest total wins.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace C1.Util
{
    public partial class FontSubSet
    {
        #region GetSubSet interface

        /// <summary>
        /// Only the font's Name, Bold and Italic reach the key; its size and other style flags such
        /// as underline or strikeout do not take part.
        /// </summary>
        public static FontSubSet GetFontSubSet(System.Drawing.Font font)
        {
            return GetFontSubSet(new FontKey(font.Name, font.Bold, font.Italic));
        }

        /// <summary>
        /// Builds the same kind of FontKey from explicit values; both overloads pass it on to the
        /// GetFontSubSet(FontKey) overload.
        /// </summary>
        public static FontSubSet GetFontSubSet(string fontName, bool bold, bool italic)
        {
            return GetFontSubSet(new FontKey(fontName, bold, italic));
        }

        #endregion

        /// <summary>
        /// FontName, FontStyle, FontBold and FontItalic all read through _fontKey, so assigning
        /// FontKey changes what all four report.
        /// </summary>
        public string FontName
        {
            get { return _fontKey.Name; }
        }

        public System.Drawing.FontStyle FontStyle
        {
            get { return _fontKey.Style; }
        }

        public bool FontBold
        {
            get
            {
                return _fontKey.Bold;
            }
        }

        public bool FontItalic
        {
            get
            {
                return _fontKey.Italic;
            }
        }

        public string FontFileName
        {
            get
            {
                return _fontFileName;
            }
        }

        public string FontFamilyName
        {
            get
            {
                return _fontFamilyName;
            }
        }

        public string BaseFont2Name
        {
            get
            {
                return _baseFont2Name;
            }
        }

        public int FamilyClass
        {
            get { return _familyClass; }
        }

        /// <summary>
        /// The setter replaces the key only; fields such as _fontFileName, the metrics and the cmap
        /// tables keep their current values.
        /// </summary>
        public FontKey FontKey
        {
            get { return _fontKey; }
            set { _fontKey = value; }
        }


        /// <summary>
        /// Reads _style as bit flags: the bit with value 1 is tested here and the bit with value 2
        /// by CoreFontItalic, independently of the bold and italic values held in the FontKey.
        /// </summary>
        public bool CoreFontBold
        {
            get
            {
                return (_style & 1) != 0;
            }
        }

        public bool CoreFontItalic
        {
            get
            {
                return (_style & 2) != 0;
            }
        }

        public bool CanEmbed
        {
            get
            {
                return true;
            }
        }

        public bool MustRestrict
        {
            get
            {
                return (_fsType & 4) != 0;
            }
        }

        public bool MustObfuscate
        {
            get
            {
                return (_fsType & 0x30c) != 0;
            }
        }

        public bool CanSubset
        {
            get
            {
                return (_fsType & 0x100) == 0;
            }
        }

        /// <summary>
        /// True when neither _cmap_1_0 nor _cmap_3_1 is loaded; GetFontDifference and
        /// GetAlternativeFont return early for such a font.
        /// </summary>
        public bool IsInvalid
        {
            get
            {
                return _cmap_1_0 == null && _cmap_3_1 == null;
            }
        }

        public bool IsFixedPitch
        {
            get
            {
                return _isFixedPitch;
            }
        }

        /// <summary>
        /// True only when a PANOSE array is present and its second byte equals 11.
        /// </summary>
        public bool IsSansSerif
        {
            get
            {
                return _panose != null && _panose.Length > 0 && _panose[1] == 11;
            }
        }        

        public bool IsFontSpecific
        {
            get
            {
                return _isFontSpecific;
            }
        }     

        public bool LocaShortTable
        {
            get
            {
                return _locaShortTable;
            }
        }

        public int NumberOfMetrics
        {
            get {return _numberOfHMetrics;}
        }

        public byte[] Panose
        {
            get { return _panose; }
        }

        public float ItalicAngle
        {
            get { return _italicAngle; }
        }

        public int FirstChar
        {
            get { return _firstCharIndex; }
        }

        public int LastChar
        {
            get { return _lastCharIndex; }
        }

        /// <summary>
        /// Converts design units to a 1000-unit em. Math.Round uses its default rounding, which
        /// sends halves to the even neighbour. For example, _ascent 1854 with _unitsPerEm 2048
        /// gives 1854000 / 2048 = 905.27, so 905. The metric getters below use the same scaling.
        /// </summary>
        public int Ascent
        {
            get { return (int)Math.Round(_ascent * 1000d / _unitsPerEm); }
        }

        public int Descent
        {
            get { return (int)Math.Round(_descent * 1000d / _unitsPerEm); }
        }

        /// <summary>
        /// Adds the two values after each has been rounded, so the result can differ by one from
        /// scaling _ascent + _descent in one step. With 1854 and 434 at 2048 units it is 905 + 212
        /// = 1117.
        /// </summary>
        public int Height
        {
            get { return Ascent + Descent; }
        }

        public int ExternalLeading
        {
            get { return (int)Math.Round(_lineGap * 1000d / _unitsPerEm); }
        }

        public int InternalLeading
        {
            // Gives the amount by which ascent plus descent exceeds one em. For example, 1854 +
            // 434 - 2048 = 240 design units at 2048 per em gives 117.19, rounded to 117. A font
            // whose ascent and descent sum to less than one em yields a negative value.
            get { return (int)Math.Round((_ascent + _descent - _unitsPerEm) * 1000d / _unitsPerEm); }
        }

        public int AveCharWidth
        {
            get { return (int)Math.Round(_avgCharWidth * 1000d / _unitsPerEm); }
        }

        public int CapHeight
        {
            get { return (int)Math.Round(_sCapHeight * 1000d / _unitsPerEm); }
        }

        public int XHeight
        {
            get { return (int)Math.Round(_sxHeight * 1000d / _unitsPerEm); }
        }

        /// <summary>
        /// Each bounding-box getter scales one stored bounding-box field with the same 1000 /
        /// _unitsPerEm factor and rounding as the metrics above.
        /// </summary>
        public int LeftBBox
        {
            get { return (int)Math.Round(_xLeftBBox * 1000d / _unitsPerEm); }
        }

        public int TopBBox
        {
            get { return (int)Math.Round(_yBottomBBox * 1000d / _unitsPerEm); }
        }

        public int RightBBox
        {
            get { return (int)Math.Round(_xRightBBox * 1000d / _unitsPerEm); }
        }

        public int BottomBBox
        {
            get { return (int)Math.Round(_yTopBBox * 1000d / _unitsPerEm); }
        }

        #region Font shaping

        /// <summary>
        /// Joins the current glyph's entry anchor to the exit anchor of the nearest earlier glyph
        /// that CheckLookupFlags accepts. It uses the first cursive subtable that covers the
        /// current glyph and has an entry anchor for it. If that subtable gives the earlier glyph
        /// no exit anchor, every cursive subtable in the lookup is searched for one. When none is
        /// found, or the backward walk meets null or a BreakGPosContext glyph, nothing changes. It
        /// always returns the glyph after the one passed in.
        /// </summary>
        private GlyphInfo ApplyCursiveAttachment(GlyphInfo gi, GPosLookup lookup)
        {
            // giStartPos keeps the glyph being positioned while gi walks backwards. giRet is fixed
            // before the walk, so the return value never depends on it.
            GlyphInfo giStartPos = gi, giRet = gi.NextGlyph;
            for (int i = 0; i < lookup.Positionings.Count; i++)
            {
                var pos = lookup.Positionings[i] as CursiveAttachmentPositioningFormat1;
                if (pos == null)
                    continue;
                // A subtable that does not cover the glyph, or gives it no entry anchor, is passed
                // over before any backward walk happens. So gi only moves inside the subtable that
                // is used.
                int coverageIndex = pos.Coverage.IndexOf(giStartPos.GlyphIndex);
                if (coverageIndex < 0)
                    continue;
                AnchorTable entryAnchor = pos.EntryAnchors[coverageIndex];
                if (entryAnchor == null)
                    continue;
                AnchorTable exitAnchor = null;
                // BreakGPosContext is tested on each glyph before stepping past it, starting with
                // the current glyph. A glyph carrying that flag therefore never attaches to
                // anything before it.
                do
                {
                    if (gi.BreakGPosContext)
                        return giRet;
                    gi = gi.PrevGlyph;
                    if (gi == null)
                        return giRet;
                } while (!CheckLookupFlags(gi, lookup));
                // The earlier glyph's exit anchor is tried first in the same subtable that
                // supplied the entry anchor.
                coverageIndex = pos.Coverage.IndexOf(gi.GlyphIndex);
                if (coverageIndex >= 0)
                    exitAnchor = pos.ExitAnchors[coverageIndex];
                if (exitAnchor == null)
                {
                    // Falls back to any cursive subtable that covers the earlier glyph with a
                    // non-null exit anchor. The first such subtable found wins.
                    for (int j = 0; j < lookup.Positionings.Count; j++)
                    {
                        var pos2 = lookup.Positionings[j] as CursiveAttachmentPositioningFormat1;
                        if (pos2 == null)
                            continue;
                        coverageIndex = pos2.Coverage.IndexOf(gi.GlyphIndex);
                        if (coverageIndex >= 0)
                        {
                            exitAnchor = pos2.ExitAnchors[coverageIndex];
                            if (exitAnchor != null)
                                break;
                        }
                    }
                    if (exitAnchor == null)
                        return giRet;
                }
                // FirstCursive records the first glyph of a cursive chain. The earlier glyph
                // becomes its own root if it has none, and the current glyph inherits that root,
                // so glyphs joined one after another carry the same root.
                GlyphInfo giLast = gi;
                GlyphInfo giInherit = giLast.FirstCursive;
                if (giInherit == null)
                {
                    giLast.FirstCursive = giLast;
                    giInherit = giLast;
                }
                giStartPos.FirstCursive = giInherit;
                if (!giLast.Vertical)
                {
                    int delta;
                    // Left-to-right example: the earlier glyph has XPlacement 0, exit anchor X 500
                    // and advance 600; the current glyph has XPlacement 0 and entry anchor X 50.
                    // Then d1 = 500, d2 = 650 and delta = -150, so the current glyph's advance and
                    // XPlacement both drop by 150.
                    if (!giLast.RightToLeft)
                    {
                        int d1 = giLast.XPlacement + exitAnchor.XCoordinate;
                        int d2 = giStartPos.XPlacement + entryAnchor.XCoordinate + giLast.GlyphAdvance;
                        delta = d1 - d2;
                        giStartPos.GlyphAdvance += delta;
                        giStartPos.XPlacement += delta;
                    }
                    else
                    {
                        int d1 = giLast.XPlacement + exitAnchor.XCoordinate;
                        int d2 = giStartPos.XPlacement + entryAnchor.XCoordinate - giStartPos.GlyphAdvance;
                        delta = d1 - d2;
                        giStartPos.GlyphAdvance -= delta;
                    }
                    // The current YPlacement grows by the gap between the two anchor heights, each
                    // measured with its glyph's existing YPlacement. This puts both anchors on the
                    // same height.
                    int yIntersect1 = giLast.YPlacement + exitAnchor.YCoordinate;
                    int yIntersect2 = giStartPos.YPlacement + entryAnchor.YCoordinate;
                    giStartPos.YPlacement += yIntersect1 - yIntersect2;
                    // Unless the lookup and the glyph are both right-to-left and a vertical offset
                    // remains, processing stops here after the first subtable that attached.
                    if (!lookup.RightToLeft || !giStartPos.RightToLeft || giStartPos.YPlacement == 0)
                        break;
                    // For right-to-left chains the offset is moved off the current glyph: its
                    // YPlacement is reset to 0 and the negated offset is added to each earlier
                    // glyph back to and including giInherit. For example, an offset of 30 leaves
                    // this glyph at 0 and subtracts 30 from every earlier glyph's YPlacement in
                    // the chain.
                    int d3 = -giStartPos.YPlacement;
                    giStartPos.YPlacement = 0;
                    do
                    {
                        giStartPos = giStartPos.PrevGlyph;
                        giStartPos.YPlacement += d3;
                    } while (giStartPos != giInherit);
                    break;
                }
                // Vertical text swaps the roles: the advance is adjusted by the gap between the
                // anchors' Y coordinates, and XPlacement moves so that the anchors' X coordinates
                // coincide.
                int d4 = giLast.YPlacement + exitAnchor.YCoordinate;
                int d5 = giStartPos.YPlacement + entryAnchor.YCoordinate - giStartPos.GlyphAdvance;
                giStartPos.GlyphAdvance -= d4 - d5;
                int d6 = giLast.XPlacement + exitAnchor.XCoordinate;
                int d7 = giStartPos.XPlacement + entryAnchor.XCoordinate;
                giStartPos.XPlacement += d6 - d7;
                break;
            }
            return giRet;
        }

        /// <summary>
        /// Attaches the current glyph as a mark to the nearest earlier base. The backward search
        /// skips glyphs that CheckLookupFlags rejects, marks (MarkClass), glyphs that already have
        /// a BaseGlyph, and ligature components other than the first. It gives up at a GPosRunStart
        /// glyph or the start of the list. Subtables that do not cover the base, or lack an anchor
        /// for the mark's class, are skipped; the first successful AlignAnchorPoints ends the loop.
        /// The next glyph is returned in every case.
        /// </summary>
        private GlyphInfo ApplyMarkToBaseAttachment(GlyphInfo gi, GPosLookup lookup)
        {
            GlyphInfo giStartPos = gi, giRet = gi.NextGlyph;
            bool found = false;
            for (int i = 0; i < lookup.Positionings.Count; i++)
            {
                var pos = lookup.Positionings[i] as MarkToBaseAttachmentPositioningFormat1;
                if (pos == null)
                    continue;
                int markIndex = pos.MarkCoverage.IndexOf(giStartPos.GlyphIndex);
                if (markIndex < 0)
                    continue;
                // found makes the backward search run once, at the first subtable whose mark
                // coverage holds the current glyph. gi then stays on that base for all later
                // subtables.
                if (!found)
                {
                    //find base
                    do
                    {
                        // GPosRunStart is tested before stepping back, so a mark can attach to the
                        // first glyph of a run but never to a glyph before it.
                        if (gi.GPosRunStart)
                            return giRet;
                        gi = gi.PrevGlyph;
                        if (gi == null)
                            return giRet;
                    } while (!CheckLookupFlags(gi, lookup) || gi.MarkClass || gi.BaseGlyph != null || gi.LigatureComponentIndex != 0);
                    found = true;
                }
                int baseIndex = pos.BaseCoverage.IndexOf(gi.GlyphIndex);
                if (baseIndex < 0)
                    continue;
                // A false result means this subtable has no anchor for the mark's class on that
                // base, so the next subtable is tried against the same pair.
                if (!AlignAnchorPoints(gi, giStartPos, pos.BaseAnchors, pos.MarkArray, baseIndex, markIndex))
                    continue;
                break;
            }
            return giRet;
        }

        /// <summary>
        /// Works like the mark-to-base case, but the backward search accepts any ligature
        /// component. The anchor comes from one component of the matching LigatureAttach. ligGlyph
        /// holds the glyph index of the glyph found, and each later subtable looks that same index
        /// up in its LigatureCoverage.
        /// </summary>
        private GlyphInfo ApplyMarkToLigatureAttachment(GlyphInfo gi, GPosLookup lookup)
        {
            GlyphInfo giStartPos = gi, giRet = gi.NextGlyph;
            ushort ligGlyph = 0;
            bool found = false;
            for (int i = 0; i < lookup.Positionings.Count; i++)
            {
                var pos = lookup.Positionings[i] as MarkToLigatureAttachmentPositioningFormat1;
                if (pos == null)
                    continue;
                int markIndex = pos.MarkCoverage.IndexOf(giStartPos.GlyphIndex);
                if (markIndex < 0)
                    continue;
                if (!found)
                {
                    do
                    {
                        if (gi.GPosRunStart)
                            return giRet;
                        gi = gi.PrevGlyph;
                        if (gi == null)
                            return giRet;
                    } while (!CheckLookupFlags(gi, lookup) || gi.MarkClass || gi.BaseGlyph != null);

                    ligGlyph = gi.GlyphIndex;
                    found = true;
                }
                int ligIndex = pos.LigatureCoverage.IndexOf(ligGlyph);
                if (ligIndex < 0)
                    continue;
                LigatureAttach ligAttach = pos.LigatureAttaches[ligIndex];
                int compCount = ligAttach.ComponentCount;
                if (compCount <= 0)
                    continue;
                // The mark goes on the last component, unless the mark itself records this same
                // ligature glyph in LigatureGlyphIndex. In that case its LigatureComponentIndex is
                // used, capped at the last component: with 3 components, a recorded 1 picks anchor
                // set 1 and a recorded 5 picks 2. A ligGlyph of 0 is never matched against the
                // mark's record.
                int compIndex = compCount - 1;
                if (ligGlyph == giStartPos.LigatureGlyphIndex && ligGlyph != 0)
                    compIndex = Math.Min(compIndex, giStartPos.LigatureComponentIndex);
                if (!AlignAnchorPoints(gi, giStartPos, ligAttach.ComponentAnchors, pos.MarkArray, compIndex, markIndex))
                    continue;
                break;
            }
            return giRet;
        }

        /// <summary>
        /// Attaches the current mark (mark1) to the nearest earlier glyph that CheckLookupFlags
        /// accepts; unlike the base and ligature cases, marks are not skipped. That glyph must
        /// share the current glyph's BaseGlyph. When the current glyph records a nonzero
        /// LigatureGlyphIndex, it must also have the same LigatureComponentIndex; otherwise the
        /// method returns without changes. Positioning uses AlignAnchorPointsMarkToMark with
        /// Mark2Anchors, indexed by the earlier glyph's Mark2Coverage index.
        /// </summary>
        private GlyphInfo ApplyMarkToMarkAttachment(GlyphInfo gi, GPosLookup lookup)
        {
            GlyphInfo giStartPos = gi, giRet = gi.NextGlyph;
            // pom and ligGlyph are read before gi moves, so they describe the mark being
            // positioned.
            GlyphInfo pom = gi.BaseGlyph;
            ushort ligGlyph = gi.LigatureGlyphIndex;
            bool foundBase = false;
            for (int i = 0; i < lookup.Positionings.Count; i++)
            {
                var pos = lookup.Positionings[i] as MarkToMarkAttachmentPositioningFormat1;
                if (pos == null)
                    continue;
                int markIndex = pos.Mark1Coverage.IndexOf(giStartPos.GlyphIndex);
                if (markIndex < 0)
                    continue;
                if (!foundBase)
                {
                    do
                    {
                        if (gi.GPosRunStart)
                            return giRet;
                        gi = gi.PrevGlyph;
                        if (gi == null)
                            return giRet;
                    } while (!CheckLookupFlags(gi, lookup));

                    // BaseGlyph is compared by reference, so two glyphs that both have a null
                    // BaseGlyph also pass this test.
                    if (gi.BaseGlyph != pom || (ligGlyph != 0 && giStartPos.LigatureComponentIndex != gi.LigatureComponentIndex))
                        return giRet;

                    foundBase = true;
                }
                int baseIndex = pos.Mark2Coverage.IndexOf(gi.GlyphIndex);
                if (baseIndex < 0)
                    continue;
                if (!AlignAnchorPointsMarkToMark(gi, giStartPos, pos.Mark2Anchors, pos.Mark1Array, baseIndex, markIndex))
                    continue;
                break;
            }
            return giRet;
        }

        /// <summary>
        /// Handles contextual positioning formats 1 to 3. The first subtable whose input sequence
        /// matches from the current glyph supplies its PosLookups, each of which is then applied at
        /// its SequenceIndex within the match. Input glyphs after the first are found by stepping
        /// forward past glyphs that CheckLookupFlags rejects; a null glyph or one marked
        /// GPosRunStart makes the match fail. On a match the return value is the glyph after the
        /// last input, otherwise the next glyph.
        /// </summary>
        private GlyphInfo ApplyGPosContextual(GlyphInfo gi, GPosLookup lookup)
        {
            GlyphInfo giFirst = gi, giRet = gi.NextGlyph;
            PosLookup[] posLookups = null;

            for (int j = 0; j < lookup.Positionings.Count; j++)
            {
                Positioning pos = lookup.Positionings[j];
                if (pos.PosFormat == 1)
                {
                    var posFmt = (ContextualPositioningFormat1)pos;
                    int index = posFmt.Coverage.IndexOf(giFirst.GlyphIndex);
                    if (index < 0)
                        continue;
                    // Format 1 rules compare glyph indices. Inputs[0] stands for the first glyph,
                    // which the coverage has already matched, so comparison starts at index 1 and
                    // a one-entry rule matches the first glyph alone.
                    PosRule[] rules = posFmt.PosRuleSets[index];
                    bool match = false;
                    for (int k = 0; k < rules.Length; k++)
                    {
                        gi = giFirst.NextGlyph;
                        PosRule r = rules[k];
                        ushort[] seq = r.Inputs;
                        match = true;
                        for (int m = 1; m < seq.Length; ++m)
                        {
                            while (true)
                            {
                                // The input run stops at GPosRunStart, not at BreakGPosContext, so
                                // glyphs beyond a run boundary are never taken as input.
                                if (gi == null || gi.GPosRunStart)
                                {
                                    match = false;
                                    break;
                                }
                                else if (!CheckLookupFlags(gi, lookup))
                                {
                                    gi = gi.NextGlyph;
                                    continue;
                                }
                                else
                                    break;
                            }
                            if (!match)
                                break;
                            if (gi.GlyphIndex != seq[m])
                            {
                                match = false;
                                break;
                            }
                            gi = gi.NextGlyph;
                        }
                        if (match)
                        {
                            // giRet moves to the glyph after the last matched input; it can be
                            // null at the end of the list.
                            giRet = gi;
                            posLookups = r.PosLookups;
                            break;
                        }
                    }
                    if (match)
                        break;
                }
                else if (pos.PosFormat == 2)
                {
                    ushort glyph = giFirst.GlyphIndex;
                    var posFmt = (ContextualPositioningFormat2)pos;
                    if (!posFmt.Coverage.Contains(glyph))
                        continue;
                    ClassTable cd = posFmt.ClassDef;
                    // Classes come from ClassDef in two steps, GetIndex then GetClass, and a glyph
                    // absent from the table (negative index) counts as class 0. The first glyph's
                    // class selects the rule set in PosClassSets.
                    int startGlyphClass = cd.GetIndex(glyph);
                    startGlyphClass = startGlyphClass < 0 ? 0 : cd.GetClass(startGlyphClass);
                    PosClassRule[] rules = posFmt.PosClassSets[startGlyphClass];
                    bool match = false;
                    for (int k = 0; k < rules.Length; k++)
                    {
                        gi = giFirst.NextGlyph;
                        PosClassRule r = rules[k];
                        ushort[] seq = r.InputClasses;
                        match = true;
                        for (int m = 1; m < seq.Length; ++m)
                        {
                            while (true)
                            {
                                if (gi == null || gi.GPosRunStart)
                                {
                                    match = false;
                                    break;
                                }
                                else if (!CheckLookupFlags(gi, lookup))
                                {
                                    gi = gi.NextGlyph;
                                    continue;
                                }
                                else
                                    break;
                            }
                            if (!match)
                                break;
                            // Every later input glyph is classified with the same ClassDef as the
                            // first.
                            int idx = cd.GetIndex(gi.GlyphIndex);
                            idx = idx < 0 ? 0 : cd.GetClass(idx);
                            if (idx != seq[m])
                            {
                                match = false;
                                break;
                            }
                            gi = gi.NextGlyph;
                        }
                        if (match)
                        {
                            giRet = gi;
                            posLookups = r.PosLookups;
                            break;
                        }
                    }
                    if (match)
                        break;
                }
                else if (pos.PosFormat == 3)
                {
                    var posFmt = (ContextualPositioningFormat3)pos;
                    CoverageTable[] seq = posFmt.Coverages;
                    // Format 3 has one coverage table per input position. An empty array never
                    // matches, and position 0 must contain the first glyph.
                    if (seq.Length == 0)
                        continue;
                    if (!seq[0].Contains(giFirst.GlyphIndex))
                        continue;
                    gi = giFirst.NextGlyph;
                    bool matchSeq = true;
                    for (int k = 1; k < seq.Length; ++k)
                    {
                        while (true)
                        {
                            if (gi == null || gi.GPosRunStart)
                            {
                                matchSeq = false;
                                break;
                            }
                            else if (!CheckLookupFlags(gi, lookup))
                            {
                                gi = gi.NextGlyph;
                                continue;
                            }
                            else
                                break;
                        }
                        if (!matchSeq)
                            break;
                        if (!seq[k].Contains(gi.GlyphIndex))
                        {
                            matchSeq = false;
                            break;
                        }
                        gi = gi.NextGlyph;
                    }
                    if (matchSeq)
                    {
                        giRet = gi;
                        posLookups = posFmt.PosLookups;
                        break;
                    }
                }
            }
            // Nested lookups run after matching, in the order listed. Each starts at giFirst and
            // steps forward SequenceIndex times, skipping glyphs the outer lookup's flags reject.
            // For example, SequenceIndex 2 with one skipped mark in between lands on the fourth
            // node, counting giFirst as the first. ApplyGPosLookup's result is ignored, and giRet
            // still sets where processing resumes.
            if (posLookups != null)
            {
                for (int i = 0; i < posLookups.Length; i++)
                {
                    PosLookup pl = posLookups[i];
                    GlyphInfo gi0 = giFirst;
                    for (int k = 0; k < pl.SequenceIndex; ++k)
                    {
                        gi0 = gi0.NextGlyph;
                        while (!CheckLookupFlags(gi0, lookup))
                            gi0 = gi0.NextGlyph;
                    }
                    ApplyGPosLookup(gi0, _gposLookups[pl.LookupListIndex]);
                }
            }
            return giRet;
        }

        /// <summary>
        /// Chaining version of the contextual method: besides the input sequence, a rule must match
        /// lookahead glyphs after the input and backtrack glyphs before the first glyph. Input
        /// matching stops at GPosRunStart, lookahead at BreakGPosContext, and backtrack walks
        /// PrevGlyph from giFirst. The matched rule's PosLookups are applied as in
        /// ApplyGPosContextual. The return value is the glyph after the input, not after the
        /// lookahead, so lookahead glyphs are left for their own turn.
        /// </summary>
        private GlyphInfo ApplyGPosChainingContextual(GlyphInfo gi, GPosLookup lookup)
        {
            GlyphInfo giFirst = gi, giRet = gi.NextGlyph;
            PosLookup[] posLookups = null;

            for (int j = 0; j < lookup.Positionings.Count; j++)
            {
                Positioning pos = lookup.Positionings[j];
                if (pos.PosFormat == 1)
                {
                    var posFmt = (ChainingContextualPositioningFormat1)pos;
                    int index = posFmt.Coverage.IndexOf(giFirst.GlyphIndex);
                    if (index < 0)
                        continue;
                    ChainPosRule[] rules = posFmt.ChainPosSets[index];
                    bool match = false;
                    for (int k = 0; k < rules.Length; k++)
                    {
                        gi = giFirst.NextGlyph;
                        ChainPosRule r = rules[k];
                        ushort[] seq = r.Inputs;
                        match = true;
                        for (int m = 1; m < seq.Length; ++m)
                        {
                            while (true)
                            {
                                if (gi == null || gi.GPosRunStart)
                                {
                                    match = false;
                                    break;
                                }
                                else if (!CheckLookupFlags(gi, lookup))
                                {
                                    gi = gi.NextGlyph;
                                    continue;
                                }
                                else
                                    break;
                            }
                            if (!match)
                                break;
                            if (gi.GlyphIndex != seq[m])
                            {
                                match = false;
                                break;
                            }
                            gi = gi.NextGlyph;
                        }
                        // A failed input check moves on to the next rule. Lookahead matching
                        // starts at the glyph right after the input, and gi1 keeps that glyph as
                        // the return value.
                        if (!match)
                            continue;
                        GlyphInfo gi1 = gi;
                        seq = r.Lookaheads;
                        for (int m = 0; m < seq.Length; ++m)
                        {
                            while (true)
                            {
                                if (gi == null || gi.BreakGPosContext)
                                {
                                    match = false;
                                    break;
                                }
                                else if (!CheckLookupFlags(gi, lookup))
                                {
                                    gi = gi.NextGlyph;
                                    continue;
                                }
                                else
                                    break;
                            }
                            if (!match)
                                break;
                            if (gi.GlyphIndex != seq[m])
                            {
                                match = false;
                                break;
                            }
                            gi = gi.NextGlyph;
                        }
                        if (!match)
                            continue;
                        // If the first glyph itself carries BreakGPosContext there is no backtrack
                        // context. Any rule with backtrack entries then fails, while a rule with
                        // none still matches.
                        if (!giFirst.BreakGPosContext)
                            gi = giFirst.PrevGlyph;
                        else
                            gi = null;
                        seq = r.Backtracks;
                        for (int m = 0; m < seq.Length; ++m)
                        {
                            // A glyph the lookup flags accept is compared even if it carries
                            // BreakGPosContext, but the walk stops after it; a skipped glyph
                            // carrying that flag makes the match fail. Backtracks[0] is compared
                            // with the nearest earlier glyph, Backtracks[1] with the one before
                            // it, and so on.
                            while (true)
                            {
                                if (gi == null)
                                {
                                    match = false;
                                    break;
                                }
                                if (CheckLookupFlags(gi, lookup))
                                    break;
                                if (gi.BreakGPosContext)
                                {
                                    match = false;
                                    break;
                                }
                                gi = gi.PrevGlyph;
                            }
                            if (!match)
                                break;

                            if (gi.GlyphIndex != seq[m])
                            {
                                match = false;
                                break;
                            }
                            if (!gi.BreakGPosContext)
                                gi = gi.PrevGlyph;
                            else
                                gi = null;
                        }
                        if (match)
                        {
                            giRet = gi1;
                            posLookups = r.PosLookups;
                            break;
                        }
                    }
                    if (match)
                        break;
                }
                else if (pos.PosFormat == 2)
                {
                    ushort glyph = giFirst.GlyphIndex;
                    var posFmt = (ChainingContextualPositioningFormat2)pos;
                    if (!posFmt.Coverage.Contains(glyph))
                        continue;
                    // The variable named backtrackClassDef holds InputClassDef. It classifies the
                    // first glyph and the input glyphs, while lookahead and backtrack glyphs use
                    // LookaheadClassDef and BacktrackClassDef. A glyph absent from any of these
                    // tables counts as class 0. startGlyphClass is reused below as a scratch class
                    // value.
                    ClassTable backtrackClassDef = posFmt.InputClassDef;
                    int startGlyphClass = backtrackClassDef.GetIndex(glyph);
                    startGlyphClass = startGlyphClass < 0 ? 0 : backtrackClassDef.GetClass(startGlyphClass);
                    ChainPosClassRule[] rules = posFmt.ChainPosSets[startGlyphClass];
                    bool match = false;
                    for (int k = 0; k < rules.Length; k++)
                    {
                        gi = giFirst.NextGlyph;
                        ChainPosClassRule r = rules[k];
                        ushort[] seq = r.InputClasses;
                        match = true;
                        for (int m = 1; m < seq.Length; ++m)
                        {
                            while (true)
                            {
                                if (gi == null || gi.GPosRunStart)
                                {
                                    match = false;
                                    break;
                                }
                                else if (!CheckLookupFlags(gi, lookup))
                                {
                                    gi = gi.NextGlyph;
                                    continue;
                                }
                                else
                                    break;
                            }
                            if (!match)
                                break;

                            int idx = backtrackClassDef.GetIndex(gi.GlyphIndex);
                            startGlyphClass = idx < 0 ? 0 : backtrackClassDef.GetClass(idx);
                            if (startGlyphClass != seq[m])
                            {
                                match = false;
                                break;
                            }
                            gi = gi.NextGlyph;
                        }
                        if (match)
                        {
                            // The class lookahead and backtrack checks only run after the input
                            // classes match. gi1 marks the glyph after the input, which becomes
                            // the return value.
                            GlyphInfo gi1 = gi;
                            seq = r.LookaheadClasses;
                            for (int m = 0; m < seq.Length; ++m)
                            {
                                while (true)
                                {
                                    if (gi == null || gi.BreakGPosContext)
                                    {
                                        match = false;
                                        break;
                                    }
                                    else if (!CheckLookupFlags(gi, lookup))
                                    {
                                        gi = gi.NextGlyph;
                                        continue;
                                    }
                                    else
                                        break;
                                }
                                if (!match)
                                    break;
                                int idx = posFmt.LookaheadClassDef.GetIndex(gi.GlyphIndex);
                                startGlyphClass = idx < 0 ? 0 : posFmt.LookaheadClassDef.GetClass(idx);
                                if (startGlyphClass != seq[m])
                                {
                                    match = false;
                                    break;
                                }
                                gi = gi.NextGlyph;
                            }
                            if (match)
                            {
                                if (!giFirst.BreakGPosContext)
                                    gi = giFirst.PrevGlyph;
                                else
                                    gi = null;
                                seq = r.BacktrackClasses;
                                for (int m = 0; m < seq.Length; ++m)
                                {
                                    while (true)
                                    {
                                        if (gi == null)
                                        {
                                            match = false;
                                            break;
                                        }
                                        if (CheckLookupFlags(gi, lookup))
                                            break;
                                        if (gi.BreakGPosContext)
                                        {
                                            match = false;
                                            break;
                                        }
                                        else
                                            gi = gi.PrevGlyph;
                                    }
                                    if (!match)
                                        break;

                                    int idx = posFmt.BacktrackClassDef.GetIndex(gi.GlyphIndex);
                                    startGlyphClass = idx < 0 ? 0 : posFmt.BacktrackClassDef.GetClass(idx);
                                    if (startGlyphClass != seq[m])
                                    {
                                        match = false;
                                        break;
                                    }
                                    if (!gi.BreakGPosContext)
                                        gi = gi.PrevGlyph;
                                    else
                                        gi = null;
                                }
                                if (match)
                                {
                                    giRet = gi1;
                                    posLookups = r.PosLookups;
                                    break;
                                }
                            }
                        }
                    }
                    if (match)
                        break;
                }
                else if (pos.PosFormat == 3)
                {
                    // Format 3 uses three coverage arrays: input (seq), backtrack (br) and
                    // lookahead (la), and each position matches when its coverage contains the
                    // glyph. The loop counters are j2 and j3 because j is already taken by the
                    // subtable loop.
                    var posFmt = (ChainingContextualPositioningFormat3)pos;
                    CoverageTable[] seq = posFmt.InputCoverages;
                    CoverageTable[] br = posFmt.BacktrackCoverages;
                    CoverageTable[] la = posFmt.LookaheadCoverages;
                    if (seq.Length == 0)
                        continue;
                    if (!seq[0].Contains(giFirst.GlyphIndex))
                        continue;

                    gi = giFirst.NextGlyph;
                    bool matchSeq = true;
                    for (int j2 = 1; j2 < seq.Length; ++j2)
                    {
                        while (true)
                        {
                            if (gi == null || gi.GPosRunStart)
                            {
                                matchSeq = false;
                                break;
                            }
                            else if (!CheckLookupFlags(gi, lookup))
                            {
                                gi = gi.NextGlyph;
                                continue;
                            }
                            else
                                break;
                        }
                        if (!matchSeq)
                            break;
                        if (!seq[j2].Contains(gi.GlyphIndex))
                        {
                            matchSeq = false;
                            break;
                        }
                        gi = gi.NextGlyph;
                    }
                    if (!matchSeq)
                        continue;
                    GlyphInfo gi1 = gi;
                    for (int j3 = 0; j3 < la.Length; ++j3)
                    {
                        while (true)
                        {
                            if (gi == null || gi.BreakGPosContext)
                            {
                                matchSeq = false;
                                break;
                            }
                            else if (!CheckLookupFlags(gi, lookup))
                            {
                                gi = gi.NextGlyph;
                                continue;
                            }
                            else
                                break;
                        }
                        if (!matchSeq)
                            break;
                        if (!la[j3].Contains(gi.GlyphIndex))
                        {
                            matchSeq = false;
                            break;
                        }
                        gi = gi.NextGlyph;
                    }
                    if (!matchSeq)
                        continue;
                    // The backtrack walk follows the same rules as in format 1: br[0] is the
                    // nearest earlier accepted glyph, and BreakGPosContext ends the walk.
                    if (!giFirst.BreakGPosContext)
                        gi = giFirst.PrevGlyph;
                    else
                        gi = null;
                    for (int j2 = 0; j2 < br.Length; ++j2)
                    {
                        while (true)
                        {
                            if (gi == null)
                            {
                                matchSeq = false;
                                break;
                            }
                            if (CheckLookupFlags(gi, lookup))
                                break;
                            if (gi.BreakGPosContext)
                            {
                                matchSeq = false;
                                break;
                            }
                            else
                                gi = gi.PrevGlyph;
                        }
                        if (!matchSeq)
                            break;

                        if (!br[j2].Contains(gi.GlyphIndex))
                        {
                            matchSeq = false;
                            break;
                        }
                        if (!gi.BreakGPosContext)
                            gi = gi.PrevGlyph;
                        else
                            gi = null;
                    }
                    if (matchSeq)
                    {
                        giRet = gi1;
                        posLookups = posFmt.PosLookups;
                        break;
                    }
                }
            }
            // Nested lookups are applied exactly as in ApplyGPosContextual. SequenceIndex counts
            // from giFirst, so backtrack glyphs are never targeted.
            if (posLookups != null)
            {
                for (int i = 0; i < posLookups.Length; i++)
                {
                    PosLookup pl = posLookups[i];
                    GlyphInfo gi0 = giFirst;
                    for (int k = 0; k < pl.SequenceIndex; ++k)
                    {
                        gi0 = gi0.NextGlyph;
                        while (!CheckLookupFlags(gi0, lookup))
                            gi0 = gi0.NextGlyph;
                    }
                    ApplyGPosLookup(gi0, _gposLookups[pl.LookupListIndex]);
                }
            }
            return giRet;
        }

        /// <summary>
        /// Places giTo, the mark, so that its mark anchor lands on anchor baseIndex of giFrom for
        /// the mark's class. It returns false and leaves both glyphs untouched when that anchor is
        /// missing, and callers then try their next subtable. The new XPlacement and YPlacement
        /// replace the old ones, although d2 and d4 already include giTo's previous placement. On
        /// success the mark's GlyphAdvance and GlyphAdvanceDelta become 0, so it adds no width.
        /// </summary>
        private bool AlignAnchorPoints(GlyphInfo giFrom, GlyphInfo giTo, AnchorTable[][] anchors,
            MarkArray markArray, int baseIndex, int markIndex)
        {
            // The mark's class picks the column of the base anchor matrix, and baseIndex, a
            // coverage or component index, picks the row.
            int cla = markArray.Classes[markIndex];
            AnchorTable markAnchor = markArray.Anchors[markIndex];
            AnchorTable baseAnchor = anchors[baseIndex][cla];
            if (baseAnchor == null)
                return false;

            int d1, d2, d3, d4;

            d1 = giFrom.XPlacement + baseAnchor.XCoordinate;
            d2 = giTo.XPlacement + markAnchor.XCoordinate;
            d3 = giFrom.YPlacement + baseAnchor.YCoordinate;
            d4 = giTo.YPlacement + markAnchor.YCoordinate;

            // Vertical marks take the plain difference between the base point and the mark point
            // on both axes.
            if (giTo.Vertical)
            {
                giTo.XPlacement = d1 - d2;
                giTo.YPlacement = d3 - d4;
            }
            else
            {
                // Right-to-left takes the X offset the other way round, mark point minus base
                // point, and subtracts giFrom's GlyphAdvanceDelta instead of a base advance. With
                // the anchors of the left-to-right example below and a delta of 0, this gives 100
                // - 300 = -200.
                if (giTo.RightToLeft)
                {
                    //To make down stroke and right adjacent to each other.
                    giTo.XPlacement = d2 - d1 - giFrom.GlyphAdvanceDelta;
                    giTo.YPlacement = d3 - d4;
                }
                else
                {
                    // giBase prefers the mark's own BaseGlyph, then giFrom's, then giFrom itself.
                    // Example: base XPlacement 0 with anchor X 300, mark XPlacement 0 with anchor
                    // X 100, and an advance of 600 on giBase give 300 - 100 - 600 = -400, pulling
                    // the mark back across the base's advance.
                    GlyphInfo giBase = giTo.BaseGlyph ?? giFrom.BaseGlyph ?? giFrom;
                    giTo.XPlacement = d1 - d2 - giBase.GlyphAdvance;
                    giTo.YPlacement = d3 - d4;
                }
            }
            giTo.GlyphAdvance = 0;
            giTo.GlyphAdvanceDelta = 0;
            return true;
        }

        /// <summary>
        /// Uses the same anchor lookup and false-on-missing rule as AlignAnchorPoints. Vertical
        /// marks and left-to-right horizontal marks take the plain anchor difference with no
        /// advance subtracted. Only right-to-left horizontal marks use the reversed difference
        /// minus giFrom's GlyphAdvanceDelta.
        /// </summary>
        private bool AlignAnchorPointsMarkToMark(GlyphInfo giFrom, GlyphInfo giTo, AnchorTable[][] anchors,
            MarkArray markArray, int baseIndex, int markIndex)
        {
            int cla = markArray.Classes[markIndex];
            AnchorTable markAnchor = markArray.Anchors[markIndex];
            AnchorTable baseAnchor = anchors[baseIndex][cla];
            if (baseAnchor == null)
                return false;

            int d1, d2, d3, d4;

            d1 = giFrom.XPlacement + baseAnchor.XCoordinate;
            d2 = giTo.XPlacement + markAnchor.XCoordinate;
            d3 = giFrom.YPlacement + baseAnchor.YCoordinate;
            d4 = giTo.YPlacement + markAnchor.YCoordinate;


            if (giTo.Vertical || !giTo.RightToLeft)
            {
                giTo.XPlacement = d1 - d2;
                giTo.YPlacement = d3 - d4;
            }
            else
            {
                //To make down stroke and right adjacent to each other.
                giTo.XPlacement = d2 - d1 - giFrom.GlyphAdvanceDelta;
                giTo.YPlacement = d3 - d4;
            }

            giTo.GlyphAdvance = 0;
            giTo.GlyphAdvanceDelta = 0;
            return true;
        }

        #endregion

        /// <summary>
        /// Scores fss as a substitute for this font on text, lower meaning closer, with the same
        /// formula GetAlternativeFont applies to each candidate. panoseIndex is -1 and
        /// supportedGlyphCount 0 when either font is invalid, text is null or empty, or the two
        /// fonts differ in fixed pitch. panoseIndex is also -1 when fss.GetCountMetrics returns
        /// zero or less.
        /// </summary>
        public void GetFontDifference(string text, FontSubSet fss, out int panoseIndex, out int supportedGlyphCount)
        {
            if (IsInvalid || fss.IsInvalid || string.IsNullOrEmpty(text) || IsFixedPitch != fss.IsFixedPitch)
            {
                panoseIndex = -1;
                supportedGlyphCount = 0;
                return;
            }

            supportedGlyphCount = fss.GetCountMetrics(text);

            if (supportedGlyphCount <= 0)
            {
                panoseIndex = -1;
                return;
            }

            // The score is the PANOSE distance, plus fss._familyClass when
            // FontShaping.IsRightToLeft reports right-to-left text, plus IsolateStatus scaled by
            // (text.Length - supportedGlyphCount) / text.Length in integer arithmetic. With 10
            // characters and 8 supported, the last term is IsolateStatus * 2 / 10, rounded down.
            panoseIndex = GetDiffPanoseIndex(fss);
            if (FontShaping.IsRightToLeft(text))
                panoseIndex += fss._familyClass;

            panoseIndex += (text.Length - supportedGlyphCount) * IsolateStatus / text.Length;
        }

        /// <summary>
        /// Picks from substitutions the candidate with the lowest score, keeping the earliest on
        /// ties and stopping at a score of 0. Returns null when this font is invalid, text is null
        /// or empty, or no candidate gets a positive count from GetCountMetrics. The fixed-pitch
        /// test only applies once a best exists, so the first supporting candidate is accepted even
        /// with a different pitch. It can then only be replaced by a candidate whose pitch matches
        /// this font's.
        /// </summary>
        public FontSubSet GetAlternativeFont(string text, IEnumerable<FontSubSet> substitutions)
        {
            if (IsInvalid)
                return null;

            if (string.IsNullOrEmpty(text))
                return null;

            bool isRightToLeft = FontShaping.IsRightToLeft(text);

            int minDiff = int.MaxValue;
            FontSubSet best = null;

            foreach (var fss in substitutions)
            {
                int supportedCount = fss.GetCountMetrics(text);
                if (supportedCount <= 0)
                    continue;
                if (best != null && IsFixedPitch != fss.IsFixedPitch)
                    continue;
                int diffPanoseIndex = GetDiffPanoseIndex(fss);
                if (isRightToLeft)
                    diffPanoseIndex += fss._familyClass;
                diffPanoseIndex += (text.Length - supportedCount) * IsolateStatus / text.Length;
                // Strict less-than keeps the earlier of two equal scores.
                if (diffPanoseIndex >= minDiff)
                    continue;
                minDiff = diffPanoseIndex;
                best = fss;
                if (minDiff == 0)
                    break;
            }

            return best;
        }

        /// <summary>
        /// Sums the absolute byte differences between the two PANOSE arrays, with the first byte
        /// weighted 256; for example, [2,11] against [3,15] gives 256 + 4 = 260. Returns 0, the
        /// same as for identical arrays, when either array is missing or this array is shorter than
        /// fss's.
        /// </summary>
        public int GetDiffPanoseIndex(FontSubSet fss)
        {
            int PanoseIndex = 0;
            if (_panose != null && fss._panose != null && _panose.Length >= fss._panose.Length)
            {
                for (int i = 0; i < _panose.Length; i++)
                {
                    if (i == 0)
                        PanoseIndex += Math.Abs(_panose[i] - fss._panose[i]) * 256;
                    else
                        PanoseIndex += Math.Abs(_panose[i] - fss._panose[i]);
                }
            }
            return PanoseIndex;
        }


    }
}
