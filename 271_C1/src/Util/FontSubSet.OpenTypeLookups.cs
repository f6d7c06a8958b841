/*
 * Holds the in-memory model of OpenType GSUB and GPOS lookup data for the font subsetter. Lookup
 * decodes the lookup flag word, and its two subclasses collect the subtables: GSubLookup gathers
 * Substitution objects and GPosLookup gathers Positioning objects. Each subtable constructor
 * stamps its lookup type and format number, and some derived constructors overwrite what their
 * base set. Coverage and class tables map glyph IDs to indices, either from a plain list or from
 * glyph ranges. The static Read helpers parse a sub-table at an absolute stream offset and then
 * put the reader back where the caller left it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Util
{
    // GSUB 1.0: https://www.microsoft.com/typography/otspec150/gsub.htm
    // OPENTYPE SPEC

    /// <summary>
    /// SubSet font class
    /// </summary>
    public partial class FontSubSet
    {
        #region Lookup

        private partial class SubCoverageRule
        {
            /// <summary>
            /// Lookups to run once the input sequence matches; set only through the three-argument
            /// constructor that SubChainedCoverageRule chains to.
            /// </summary>
            public RuleLookup [] Lookups { get; private set; }
            /// <summary>
            /// Number of glyphs in the input sequence the rule matches; the private setter means it
            /// can only be given at construction.
            /// </summary>
            public int InputSequenceLength { get; private set; }
            /// <summary>
            /// Input coverage tables, one per input position, so a glyph matches position i when
            /// Coverages[i] contains it.
            /// </summary>
            public CoverageTable [] Coverages { get; private set; }
        }

        /// <summary>
        /// Glyph-ID rule extended with backtrack and lookahead context. The parameterless internal
        /// constructor leaves both arrays null until the parser assigns them through the public
        /// setters.
        /// </summary>
        private class SubChainedGlyphRule : SubGlyphRule, IChainedRule
        {
            internal SubChainedGlyphRule() { }

            /// <summary>
            /// Glyph IDs that must come before the input sequence; stays null if never assigned.
            /// </summary>
            public ushort[] Backtrack { get; set; }
            /// <summary>
            /// Glyph IDs that must follow the input sequence; stays null if never assigned.
            /// </summary>
            public ushort[] Lookahead { get; set; }
        }

        /// <summary>
        /// Class-based counterpart of SubChainedGlyphRule, where the backtrack and lookahead
        /// entries are class values rather than glyph IDs.
        /// </summary>
        private class SubChainedClassRule : SubClassRule, IChainedRule
        {
            internal SubChainedClassRule() { }

            /// <summary>
            /// Class values for the glyphs before the input; assigned after construction.
            /// </summary>
            public ushort[] Backtrack { get; set; }
            public ushort[] Lookahead { get; set; }
        }

        /// <summary>
        /// Coverage-based chained rule that tests each context position with its own coverage table
        /// instead of a glyph or class value.
        /// </summary>
        private class SubChainedCoverageRule : SubCoverageRule
        {
            /// <summary>
            /// The input data goes to the base constructor; the two context arrays are set
            /// separately afterwards through their public setters.
            /// </summary>
            internal SubChainedCoverageRule(RuleLookup[] lookups, int inputSequenceLength, CoverageTable[] coverages)
                : base(lookups, inputSequenceLength, coverages)
            {
            }

            /// <summary>
            /// Coverage tables tested against the glyphs before the input, one per position.
            /// </summary>
            public CoverageTable[] BacktrackCoverages { get; set; }
            public CoverageTable[] LookaheadCoverages { get; set; }
        }

        /// <summary>
        /// Shared base for GSUB and GPOS lookups that exposes the lookup flag word as named
        /// booleans.
        /// </summary>
        private abstract class Lookup
        {
            /// <summary>
            /// The constants below are single bits of the low byte of Flags; each boolean property
            /// tests one of them.
            /// </summary>
            private const int FLAG_RightToLeft = 0x0001;
            private const int FLAG_IgnoreBaseGlyphs = 0x0002;
            private const int FLAG_IgnoreLigatures = 0x0004;
            private const int FLAG_IgnoreMarks = 0x0008;
            private const int FLAG_UseMarkFilteringSet = 0x0010;

            /// <summary>
            /// Protected so that only the subclass constructors store the raw flag word.
            /// </summary>
            protected ushort Flags { get; set; }

            public bool RightToLeft { get { return (Flags & FLAG_RightToLeft) != 0; } }
            public bool IgnoreBaseGlyphs { get { return (Flags & FLAG_IgnoreBaseGlyphs) != 0; } }
            public bool IgnoreLigatures { get { return (Flags & FLAG_IgnoreLigatures) != 0; } }
            public bool IgnoreMarks { get { return (Flags & FLAG_IgnoreMarks) != 0; } }
            public bool UseMarkFilteringSet { get { return (Flags & FLAG_UseMarkFilteringSet) != 0; } }
            /// <summary>
            /// The high byte of Flags, taken with a shift; for Flags 0x0308 this gives 3, and
            /// IgnoreMarks is also true because bit 0x0008 is set.
            /// </summary>
            public int MarkAttachmentType { get { return Flags >> 8; } }
            /// <summary>
            /// Not set by any constructor here, so it stays 0 unless assigned; under OpenType it
            /// only matters when UseMarkFilteringSet is true.
            /// </summary>
            public ushort MarkFilteringSet { get; set; }
        }

        /// <summary>
        /// Groups the rules that start from one covered glyph or one class in contextual lookups.
        /// </summary>
        private class SubRuleSet
        {
            internal SubRuleSet(SubGlyphRule[] rules, bool homogeneity = false)
            {
                Rules = rules;

                if (homogeneity)
                {
                    Type t = null;
                    for (var k = 1; k < Rules.Length; k++)
                    {
                        if (rules[k] != null)
                        {
                            if (t == null) t = rules[k].GetType();
                        }
                    }
                }
            }

            /// <summary>
            /// Holds the array passed to the constructor itself, so later changes to that array
            /// show through here.
            /// </summary>
            public SubGlyphRule[] Rules { get; private set; }
        }

        #endregion Lookup

        #region OpenTypeSpec

        /// <summary>
        /// One contiguous run of glyph IDs from First to Last inclusive. Index is added by the
        /// range tables' lookup methods when they compute a glyph's result.
        /// </summary>
        private struct GlyphRange
        {
            public ushort First;
            public ushort Last;
            public ushort Index;
            /// <summary>
            /// ushort operands are promoted to int, so a range of 0..65535 gives 65536 without
            /// wrapping; a range of 10..12 gives 3.
            /// </summary>
            public int Count { get { return Last - First + 1; } }
        }

        #region GSUB - GlyphSubstitution

        /// <summary>
        /// A GSUB lookup: a lookup type, the flag word, and its subtables in the order they were
        /// added.
        /// </summary>
        private class GSubLookup : Lookup
        {
            public GSubLookup(GSubLookupType type, ushort flags)
            {
                Type = type;
                Flags = flags;
                // Starts empty so callers can append subtables without a null check.
                Substitutions = new List<Substitution>();
            }

            public GSubLookupType Type { get; private set; }
            public List<Substitution> Substitutions { get; private set; }
        }

        /// <summary>
        /// Base of every GSUB subtable. Type and SubstFormat have protected setters and are filled
        /// in by the derived constructors.
        /// </summary>
        private abstract class Substitution
        {
            /// <summary>
            /// Derived constructors run after their base, so a subclass can replace the type its
            /// base assigned, as the chained and reverse-chained classes do.
            /// </summary>
            public GSubLookupType Type { get; protected set; }
            public int SubstFormat { get; protected set; }
        }

        #region Single

        /// <summary>
        /// Single substitution shares one coverage table and stamps the Single type for both of its
        /// formats.
        /// </summary>
        private abstract class SingleSubstitution : Substitution
        {
            public SingleSubstitution(CoverageTable coverage)
            {
                Type = GSubLookupType.Single;
                Coverage = coverage;
            }

            public CoverageTable Coverage { get; protected set; }
        }

        /// <summary>
        /// Format 1: under OpenType, each covered glyph becomes itself plus Delta.
        /// </summary>
        private class SingleSubstitution1 : SingleSubstitution
        {
            /// <summary>
            /// The delta is signed; for example, glyph 100 with a Delta of -3 maps to 97.
            /// </summary>
            public SingleSubstitution1(CoverageTable coverage, short delta)
                : base(coverage)
            {
                Delta = delta;
                SubstFormat = 1;
            }

            public short Delta { get; private set; }
        }

        /// <summary>
        /// Format 2: under OpenType, Glyphs holds one substitute per coverage index, so the covered
        /// glyph at coverage index 2 becomes Glyphs[2].
        /// </summary>
        private class SingleSubstitution2 : SingleSubstitution
        {
            public SingleSubstitution2(CoverageTable coverage, ushort[] glyphs)
                : base(coverage)
            {
                Glyphs = glyphs;
                SubstFormat = 2;
            }

            public ushort[] Glyphs { get; private set; }
        }

        #endregion Single

        #region Multiple

        /// <summary>
        /// Multiple substitution, where one covered glyph is replaced by a sequence of glyphs.
        /// </summary>
        private class MultipleSubstitution : Substitution
        {
            public MultipleSubstitution(CoverageTable coverage, List<ushort[]> sequences)
            {
                Type = GSubLookupType.Multiple;
                Coverage = coverage;
                SubstFormat = 1;
                // Copies the caller's list into a new one, but the ushort[] entries are shared
                // references; a null sequences argument makes AddRange throw
                // ArgumentNullException.
                Sequences = new List<ushort[]>();
                Sequences.AddRange(sequences);
            }

            public CoverageTable Coverage { get; private set; }
            public List<ushort[]> Sequences { get; private set; }
        }

        /// <summary>
        /// Alternate substitution, where each array lists the glyphs that may replace one covered
        /// glyph.
        /// </summary>
        private class AlternateSubstitution : Substitution
        {
            public AlternateSubstitution(CoverageTable coverage, List<ushort[]> sequences)
            {
                Type = GSubLookupType.Alternate;
                Coverage = coverage;
                SubstFormat = 1;
                // Gets the same new-list copy as MultipleSubstitution, so later changes to the
                // caller's list do not affect Sequences.
                Sequences = new List<ushort[]>();
                Sequences.AddRange(sequences);
            }

            public CoverageTable Coverage { get; private set; }
            public List<ushort[]> Sequences { get; private set; }
        }

        #endregion Multiple

        #region Ligature

        /// <summary>
        /// One ligature entry: the glyphs it consumes and the single glyph that replaces them.
        /// </summary>
        public class Ligature
        {
            internal Ligature() { }

            /// <summary>
            /// All the consumed glyphs in order, including the first glyph, which Read receives
            /// from its caller rather than reading it.
            /// </summary>
            public ushort[] Components { get; private set; }

            public ushort LigGlyph { get; private set; }

            /// <summary>
            /// Reads a ligature table at the absolute stream offset. The caller supplies
            /// firstCompID, usually the covered glyph that selected this ligature set.
            /// </summary>
            internal static Ligature Read(long offset, BinaryReader br, ushort firstCompID)
            {
                // Saves the caller's position so the read can seek freely and still leave the
                // stream unchanged.
                long pos = br.BaseStream.Position;
                br.BaseStream.Position = offset;
                try
                {
                    var ligGlyph = br.ReadUInt16();
                    // The stored count includes the first component. The table holds only
                    // compCount - 1 glyph IDs after the count.
                    int compCount = br.ReadUInt16();
                    var components = new ushort[compCount];
                    // Expects compCount to be at least 1; a count of zero creates an empty array,
                    // and this assignment throws.
                    components[0] = firstCompID;

                    // Starts at 1 because slot 0 is already filled. A count of 3 reads two more
                    // glyph IDs into slots 1 and 2.
                    for (int k = 1; k < compCount; k++)
                        components[k] = br.ReadUInt16();

                    return new Ligature
                    {
                        Components = components,
                        LigGlyph = ligGlyph,
                    };
                }
                finally
                {
                    // Runs in finally, so the position is restored even when a read past the end
                    // of the stream throws.
                    br.BaseStream.Position = pos;
                }
            }
        }

        /// <summary>
        /// Ligature substitution; each Sequences entry is the set of ligatures tried for one
        /// covered first glyph.
        /// </summary>
        private class LigatureSubstitution : Substitution
        {
            public LigatureSubstitution(CoverageTable coverage, List<Ligature []> sequences)
            {
                Type = GSubLookupType.Ligature;
                Coverage = coverage;
                SubstFormat = 1;
                // Copies the list but keeps references to the Ligature[] arrays; null input throws
                // from AddRange.
                Sequences = new List<Ligature[]>();
                Sequences.AddRange(sequences);
            }

            public CoverageTable Coverage { get; protected set; }
            public List<Ligature[]> Sequences { get; protected set; }
        }

        #endregion Ligature

        #region ContextualSubstitution

        /// <summary>
        /// Base for contextual subtables that are keyed by a single coverage table. It stamps the
        /// Contextual type, which chained subclasses overwrite.
        /// </summary>
        private abstract class ContextualSubstitution : Substitution
        {
            public ContextualSubstitution(CoverageTable coverage)
            {
                Type = GSubLookupType.Contextual;
                Coverage = coverage;
            }

            public CoverageTable Coverage { get; protected set; }
        }

        /// <summary>
        /// Format 1: one rule set per covered first glyph, looked up by the glyph's coverage index.
        /// </summary>
        private class ContextualSubstitution1 : ContextualSubstitution
        {
            public ContextualSubstitution1(CoverageTable coverage, SubRuleSet[] ruleSets)
                : base(coverage)
            {
                RuleSets = ruleSets;
                SubstFormat = 1;
            }

            public SubRuleSet [] RuleSets { get; private set; }
        }

        /// <summary>
        /// Format 2: the rule sets are reached through the class CTDef gives the first glyph, and
        /// the coverage only decides whether the glyph is a candidate at all.
        /// </summary>
        private class ContextualSubstitution2 : ContextualSubstitution
        {
            public ContextualSubstitution2(CoverageTable coverage, SubRuleSet[] ruleSets, ClassTable ctdef)
                : base(coverage)
            {
                ClassSets = ruleSets;
                CTDef = ctdef;
                SubstFormat = 2;
            }

            public SubRuleSet[] ClassSets { get; private set; }
            public ClassTable CTDef { get; private set; }
        }

        /// <summary>
        /// Format 3 derives from Substitution directly because it uses one coverage table per input
        /// position, not a single leading coverage.
        /// </summary>
        private class ContextualSubstitution3 : Substitution
        {
            public ContextualSubstitution3(CoverageTable[] coverages, RuleLookup[] lookups)
            {
                Type = GSubLookupType.Contextual;
                Coverages = coverages;
                Lookups = lookups;
                SubstFormat = 3;
            }

            /// <summary>
            /// One coverage per input position; the sequence length equals Coverages.Length.
            /// </summary>
            public CoverageTable[] Coverages { get; private set; }
            /// <summary>
            /// Lookups to apply once every position matches.
            /// </summary>
            public RuleLookup[] Lookups { get; private set; }
        }

        #endregion ContextualSubstitution

        #region ChainingContextualSubstitution

        /// <summary>
        /// Reuses ContextualSubstitution for its single coverage table.
        /// </summary>
        private class ChainedContextualSubstitution1 : ContextualSubstitution
        {
            public ChainedContextualSubstitution1(CoverageTable coverage, SubRuleSet[] ruleSets)
                : base(coverage)
            {
                // The base constructor has already set Contextual; this overwrite must come after
                // it so the object reports ChainedContextual.
                Type = GSubLookupType.ChainedContextual;
                RuleSets = ruleSets;
                SubstFormat = 1;
            }

            /// <summary>
            /// Rule sets indexed by the coverage index of the first input glyph; the chained rules
            /// inside hold their own backtrack and lookahead.
            /// </summary>
            public SubRuleSet [] RuleSets { get; private set; }
        }

        /// <summary>
        /// Inherits RuleSets and Coverage from format 1 and adds three class tables, one each for
        /// backtrack, input and lookahead.
        /// </summary>
        private class ChainedContextualSubstitution2 : ChainedContextualSubstitution1
        {
            public ChainedContextualSubstitution2(CoverageTable coverage, SubRuleSet[] ruleSets, ClassTable backtrack, ClassTable input, ClassTable lookahead)
                : base(coverage, ruleSets)
            {
                Backtrack = backtrack;
                Input = input;
                Lookahead = lookahead;
                // The base constructor stored format 1; this replaces it with 2.
                SubstFormat = 2;
            }

            public ClassTable Backtrack { get; private set; }
            public ClassTable Input { get; private set; }
            public ClassTable Lookahead { get; private set; }
        }

        /// <summary>
        /// Coverage-based chained context that stands directly on Substitution, because there is no
        /// single leading coverage.
        /// </summary>
        private class ChainedContextualSubstitution3 : Substitution
        {
            public ChainedContextualSubstitution3(CoverageTable[] backtrack, CoverageTable[] input, CoverageTable[] lookahead,
                                            RuleLookup[] lookups)
            {
                Type = GSubLookupType.ChainedContextual;
                Backtrack = backtrack;
                Input = input;
                Lookahead = lookahead;
                Lookups = lookups;
                SubstFormat = 3;
            }

            /// <summary>
            /// One coverage per backtrack position; an empty array means no preceding context is
            /// required.
            /// </summary>
            public CoverageTable[] Backtrack { get; private set; }
            public CoverageTable[] Input { get; private set; }
            public CoverageTable[] Lookahead { get; private set; }
            public RuleLookup[] Lookups { get; private set; }
        }

        /// <summary>
        /// Reuses SingleSubstitution2 for the coverage and the substitute glyph array, and adds
        /// backtrack and lookahead coverage arrays.
        /// </summary>
        private class ReverseChainingContextSingleSubstitution : SingleSubstitution2
        {
            public ReverseChainingContextSingleSubstitution(CoverageTable coverage, ushort[] glyphs, CoverageTable[] backtrack,
                                                            CoverageTable[] lookahead)
                : base(coverage, glyphs)
            {
                // The constructor chain has set Single and format 2 by this point; both are
                // replaced here so the object reports the reverse-chained type with format 1.
                Type = GSubLookupType.ReverseChainedSingle;
                Backtrack = backtrack;
                Lookahead = lookahead;
                SubstFormat = 1;
            }

            public CoverageTable[] Backtrack { get; private set; }
            public CoverageTable[] Lookahead { get; private set; }
        }

        #endregion ChainingContextualSubstitution

        #endregion GSUB - GlyphSubstitution

        #region CoverageTable

        // abstract class!
        private abstract class CoverageTable
        {
            /// <summary>
            /// Number of glyphs covered; each index from 0 to Count - 1 maps to one glyph through
            /// GetGlyph.
            /// </summary>
            public abstract int Count { get; }
            public abstract ushort GetGlyph(int index);
            /// <summary>
            /// Returns the coverage index of a glyph, or -1 when the glyph is not covered; Contains
            /// relies on that sign.
            /// </summary>
            public abstract int IndexOf(ushort glyph);
            public bool Contains(ushort glyph)
            {
                return IndexOf(glyph) >= 0;
            }
        }

        /// <summary>
        /// List-backed coverage, where a glyph's coverage index is its position in the order the
        /// glyphs were added.
        /// </summary>
        private class MappedCoverageTable : CoverageTable
        {
            List<ushort> _list = new List<ushort>();

            public override int Count
            {
                get { return _list.Count; }
            }

            /// <summary>
            /// Keeps duplicates, and it does not sort the list.
            /// </summary>
            public void Add(ushort glyph)
            {
                _list.Add(glyph);
            }

            public override ushort GetGlyph(int index)
            {
                return _list[index];
            }

            /// <summary>
            /// A linear scan, so the first occurrence of a duplicated glyph is the index returned.
            /// </summary>
            public override int IndexOf(ushort glyph)
            {
                for (int k = 0; k < _list.Count; k++)
                {
                    if (_list[k] == glyph)
                        return k;
                }

                return -1;
            }
        }

        /// <summary>
        /// Coverage built from glyph ranges, with each range's Index holding the coverage index of
        /// its First glyph.
        /// </summary>
        private class RangeCoverageTable : CoverageTable
        {
            List<GlyphRange> _list = new List<GlyphRange>();

            /// <summary>
            /// Recomputed on every call by adding up the size of each range.
            /// </summary>
            public override int Count
            {
                get
                {
                    int n = 0;
                    for (int k = 0; k < _list.Count; k++)
                    {
                        n += _list[k].Count;
                    }
                    return n;
                }
            }

            public GlyphRange GetRange(int index)
            {
                return _list[index];
            }

            /// <summary>
            /// An inverted range is silently dropped, so Count and the lookups never see it.
            /// </summary>
            public void Add(ushort first, ushort last, ushort index)
            {
                if (last >= first)
                    _list.Add(new GlyphRange
                    {
                        First = first,
                        Last = last,
                        Index = index
                    });
            }

            /// <summary>
            /// Works by walking the ranges in insertion order and ignores Index. With ranges 10..12
            /// and 20..21, index 3 lands in the second range and returns 20.
            /// </summary>
            public override ushort GetGlyph(int index)
            {
                var n = 0;
                for (int k = 0; k < _list.Count; k++)
                {
                    var count = _list[k].Last - _list[k].First + 1;
                    if (index >= n && index < n + count)
                        return (ushort)(_list[k].First + index - n);

                    n += count;
                }

                // An index past the last range gives glyph 0 rather than an exception.
                return 0;
            }

            /// <summary>
            /// Returns the first range containing the glyph, as Index plus the offset inside the
            /// range. With the range 20..21 at Index 3, glyph 21 gives 4.
            /// </summary>
            public override int IndexOf(ushort glyph)
            {
                for (int k = 0; k < _list.Count; k++)
                {
                    if (_list[k].First <= glyph && _list[k].Last >= glyph)
                        return _list[k].Index + (glyph - _list[k].First);
                }

                return -1;
            }
        }

        #endregion CoverageTable

        #region ClassTable

        /// <summary>
        /// Maps glyphs to class values, either from a list or from glyph ranges.
        /// </summary>
        private abstract class ClassTable
        {
            public abstract int Count { get; }
            public abstract ushort GetClass(int index);
            public abstract int GetIndex(ushort glyph);
        }

        /// <summary>
        /// A list-backed class table in which a glyph's result is its position in the list.
        /// </summary>
        private class MappedClassTable : ClassTable
        {
            List<ushort> _list = new List<ushort>();

            public override int Count
            {
                get { return _list.Count; }
            }

            public void Add(ushort glyph)
            {
                _list.Add(glyph);
            }

            public override ushort GetClass(int index)
            {
                return _list[index];
            }

            /// <summary>
            /// A linear scan that returns the list position of the first match, or -1 when the
            /// glyph is not listed.
            /// </summary>
            public override int GetIndex(ushort glyph)
            {
                for (int k = 0; k < _list.Count; k++)
                {
                    if (_list[k] == glyph)
                        return k;
                }

                return -1;
            }
        }

        /// <summary>
        /// A range-backed class table with the same range bookkeeping as RangeCoverageTable.
        /// </summary>
        private class RangeClassTable : ClassTable
        {
            List<GlyphRange> _list = new List<GlyphRange>();

            public override int Count
            {
                get
                {
                    int n = 0;
                    for (int k = 0; k < _list.Count; k++)
                    {
                        n += _list[k].Count;
                    }
                    return n;
                }
            }

            public GlyphRange GetRange(int index)
            {
                return _list[index];
            }

            /// <summary>
            /// Ranges with last below first are ignored, the same as in RangeCoverageTable.Add.
            /// </summary>
            public void Add(ushort first, ushort last, ushort index)
            {
                if (last >= first)
                    _list.Add(new GlyphRange
                    {
                        First = first,
                        Last = last,
                        Index = index
                    });
            }

            /// <summary>
            /// Finds the range by running position, like RangeCoverageTable.GetGlyph, but adds that
            /// range's Index to the glyph it finds. With range 5..6 at Index 2, position 1 gives 6
            /// + 2 = 8.
            /// </summary>
            public override ushort GetClass(int index)
            {
                var n = 0;
                for (int k = 0; k < _list.Count; k++)
                {
                    var count = _list[k].Last - _list[k].First + 1;
                    if (index >= n && index < n + count)
                        return (ushort)(_list[k].First + index - n + _list[k].Index);

                    n += count;
                }

                // Positions past the end give 0.
                return 0;
            }

            /// <summary>
            /// Returns Index plus the glyph's offset inside the first range that contains it, or -1
            /// when no range does.
            /// </summary>
            public override int GetIndex(ushort glyph)
            {
                for (int k = 0; k < _list.Count; k++)
                {
                    if (_list[k].First <= glyph && _list[k].Last >= glyph)
                        return _list[k].Index + (glyph - _list[k].First);
                }

                return -1;
            }
        }

        #endregion ClassTable
        #region GPOS - GlyphPositionning
        #region ValueRecord

        /// <summary>
        /// Placement and advance adjustments for one glyph, stored as signed 16-bit design units
        /// and fixed at construction.
        /// </summary>
        public class ValueRecord
        {
            internal ValueRecord(short xPlacement, short xAdvance, short yPlacement, short yAdvance)
            {
                XPlacement = xPlacement;
                XAdvance = xAdvance;
                YPlacement = yPlacement;
                YAdvance = yAdvance;
            }

            public short XPlacement { get; private set; }

            public short XAdvance { get; private set; }

            public short YPlacement { get; private set; }

            public short YAdvance { get; private set; }
        }

        #endregion ValueRecord

        #region Lookup

        /// <summary>
        /// Pairs a position in the input sequence with an index into the lookup list, for
        /// contextual positioning.
        /// </summary>
        private struct PosLookup
        {
            /// <summary>
            /// Chaining to this() zero-initialises the struct, which C# requires before a
            /// constructor can assign auto-properties.
            /// </summary>
            internal PosLookup(int sequenceIndex, int lookupListIndex) : this() { SequenceIndex = sequenceIndex; LookupListIndex = lookupListIndex; }
            public int SequenceIndex { get; private set; }
            public int LookupListIndex { get; private set; }

            /// <summary>
            /// Reads two consecutive ushorts at the current position, sequence index first, and
            /// advances the reader by four bytes without restoring it.
            /// </summary>
            internal static PosLookup Read(BinaryReader br)
            {
                return new PosLookup
                {
                    SequenceIndex = br.ReadUInt16(),
                    LookupListIndex = br.ReadUInt16(),
                };
            }
        }

        /// <summary>
        /// A GPOS lookup: a lookup type, the flag word, and its Positioning subtables in the order
        /// they were added.
        /// </summary>
        private class GPosLookup : Lookup
        {
            public GPosLookup(GPosLookupType type, ushort flags)
            {
                Type = type;
                Flags = flags;
                Positionings = new List<Positioning>();
            }

            public GPosLookupType Type { get; private set; }
            public List<Positioning> Positionings { get; private set; }
        }

        #endregion Lookup

        #region Positioning

        // abstract class!
        private abstract class Positioning
        {
            /// <summary>
            /// Set by the abstract per-type constructors below, which pass the format number up
            /// along with it.
            /// </summary>
            public GPosLookupType Type { get; protected set; }
            public int PosFormat { get; protected set; }
        }

        #region SingleAdjustment

        // abstract class!
        private abstract class SingleAdjustmentPositioning : Positioning
        {
            /// <summary>
            /// Sets the SingleAdjustment type; the format number comes from whichever subclass is
            /// calling.
            /// </summary>
            internal SingleAdjustmentPositioning(int posFormat)
            {
                Type = GPosLookupType.SingleAdjustment;
                PosFormat = posFormat;
            }
        }

        /// <summary>
        /// Format 1 applies one ValueRecord to every covered glyph.
        /// </summary>
        private class SingleAdjustmentPositioningFormat1 : SingleAdjustmentPositioning
        {
            internal SingleAdjustmentPositioningFormat1(CoverageTable coverage, ValueRecord valueRecord)
                : base(1)
            {
                Coverage = coverage;
                ValueRecord = valueRecord;
            }

            public CoverageTable Coverage { get; private set; }
            public ValueRecord ValueRecord { get; private set; }
        }

        /// <summary>
        /// Format 2 keeps one ValueRecord per coverage index, so under OpenType the glyph at
        /// coverage index i uses ValueRecords[i].
        /// </summary>
        private class SingleAdjustmentPositioningFormat2 : SingleAdjustmentPositioning
        {
            internal SingleAdjustmentPositioningFormat2(CoverageTable coverage, ValueRecord[] valueRecords)
                : base(2)
            {
                Coverage = coverage;
                ValueRecords = valueRecords;
            }

            public CoverageTable Coverage { get; private set; }
            public ValueRecord[] ValueRecords { get; private set; }
        }

        #endregion SingleAdjustment

        #region PairAdjustment

        // abstract class!
        private abstract class PairAdjustmentPositioning : Positioning
        {
            internal PairAdjustmentPositioning(int posFormat)
            {
                Type = GPosLookupType.PairAdjustment;
                PosFormat = posFormat;
            }

            /// <summary>
            /// Reads a PairSet at an absolute offset and returns one GlyphValuePair per record, in
            /// stored order.
            /// </summary>
            public static GlyphValuePair[] ReadPairSet(long offset, BinaryReader br, int valueFormat1, int valueFormat2)
            {
                // Saves the caller's position, which the finally block restores.
                long pos = br.BaseStream.Position;
                br.BaseStream.Position = offset;
                try
                {
                    // A count of zero gives an empty array and no further reads.
                    int pairValueCount = br.ReadUInt16();
                    GlyphValuePair[] pairValues = new GlyphValuePair[pairValueCount];
                    for (int k = 0; k < pairValueCount; k++)
                    {
                        // Each record is stored as the second glyph, then the first glyph's value,
                        // then the second glyph's value, each read with its own value format.
                        ushort secondGlyph = br.ReadUInt16();
                        ValueRecord value1 = ReadValueRecord(br, valueFormat1);
                        ValueRecord value2 = ReadValueRecord(br, valueFormat2);
                        pairValues[k] = new GlyphValuePair(value1, value2, secondGlyph);
                    }

                    return pairValues;
                }
                finally
                {
                    // Restores the position even if a read throws.
                    br.BaseStream.Position = pos;
                }
            }
        }

        /// <summary>
        /// Format 1: PairSets[i] holds the pairs for the first glyph at coverage index i, and the
        /// second glyph is found by its SecondGlyph.
        /// </summary>
        private class PairAdjustmentPositioningFormat1 : PairAdjustmentPositioning
        {
            internal PairAdjustmentPositioningFormat1(CoverageTable coverage, GlyphValuePair[][] pairSets)
                : base(1)
            {
                Coverage = coverage;
                PairSets = pairSets;
            }

            public CoverageTable Coverage { get; private set; }
            public GlyphValuePair[][] PairSets { get; private set; }
        }

        /// <summary>
        /// Format 2: both glyphs are mapped to classes, and under OpenType
        /// ClassRecords[class1][class2] gives the pair's adjustments.
        /// </summary>
        private class PairAdjustmentPositioningFormat2 : PairAdjustmentPositioning
        {
            internal PairAdjustmentPositioningFormat2(CoverageTable coverage, ClassTable cd1, ClassTable cd2, int c1count, int c2count, ValuePair[][] classRecords)
                : base(2)
            {
                Coverage = coverage;
                ClassDef1 = cd1;
                ClassDef2 = cd2;
                Class1Count = c1count;
                Class2Count = c2count;
                ClassRecords = classRecords;
            }

            public CoverageTable Coverage { get; private set; }
            public ClassTable ClassDef1 { get; private set; }
            public ClassTable ClassDef2 { get; private set; }
            /// <summary>
            /// Row count of ClassRecords; for example, 3 first classes by 4 second classes makes a
            /// 3×4 table.
            /// </summary>
            public int Class1Count { get; private set; }
            public int Class2Count { get; private set; }
            public ValuePair[][] ClassRecords { get; private set; }
        }

        /// <summary>
        /// Adjustments for the first and second glyph of a pair; either record may be whatever
        /// ReadValueRecord returned for its format.
        /// </summary>
        public class ValuePair
        {
            internal ValuePair(ValueRecord value1, ValueRecord value2) { Value1 = value1; Value2 = value2; }

            public ValueRecord Value1 { get; private set; }

            public ValueRecord Value2 { get; private set; }
        }

        /// <summary>
        /// A pair record that also carries the second glyph's ID, used by format 1 pair sets.
        /// </summary>
        public class GlyphValuePair : ValuePair
        {
            internal GlyphValuePair(ValueRecord value1, ValueRecord value2, ushort secondGlyph)
                : base(value1, value2)
            {
                SecondGlyph = secondGlyph;
            }

            public ushort SecondGlyph { get; private set; }
        }

        #endregion PairAdjustment

        #region CursiveAttachment

        // abstract class!
        private abstract class CursiveAttachmentPositioning : Positioning
        {
            /// <summary>
            /// Sets the CursiveAttachment type and the format number for its subclass.
            /// </summary>
            internal CursiveAttachmentPositioning(int posFormat)
            {
                Type = GPosLookupType.CursiveAttachment;
                PosFormat = posFormat;
            }
        }

        /// <summary>
        /// Entry and exit anchors per covered glyph, held in arrays parallel to the coverage
        /// indices.
        /// </summary>
        private class CursiveAttachmentPositioningFormat1 : CursiveAttachmentPositioning
        {
            internal CursiveAttachmentPositioningFormat1(CoverageTable coverage, AnchorTable[] entryAnchors, AnchorTable[] exitAnchors)
                : base(1)
            {
                Coverage = coverage;
                EntryAnchors = entryAnchors;
                ExitAnchors = exitAnchors;
            }

            public CoverageTable Coverage { get; private set; }
            public AnchorTable[] EntryAnchors { get; private set; }
            public AnchorTable[] ExitAnchors { get; private set; }
        }

        /// <summary>
        /// An attachment point in design units. The 16-bit inputs are widened to int properties.
        /// </summary>
        public class AnchorTable
        {
            internal AnchorTable(short x, short y)
            {
                XCoordinate = x;
                YCoordinate = y;
            }

            public int XCoordinate { get; private set; }

            public int YCoordinate { get; private set; }

            /// <summary>
            /// -1 marks an anchor that has no contour point index; AnchorTableAP overrides this.
            /// </summary>
            public virtual int AnchorPoint { get { return -1; } }
        }

        /// <summary>
        /// An anchor that also names a contour point, returned by AnchorPoint instead of -1.
        /// </summary>
        public class AnchorTableAP : AnchorTable
        {
            int _anchorPoint;
            internal AnchorTableAP(short x, short y, int anchorPoint) : base(x, y) { _anchorPoint = anchorPoint; }
            public override int AnchorPoint { get { return _anchorPoint; } }
        }

        #endregion CursiveAttachment

        #region MarkToBaseAttachment

        // abstract class!
        private abstract class MarkToBaseAttachmentPositioning : Positioning
        {
            /// <summary>
            /// Sets the MarkToBaseAttachment type and the format number for its subclass.
            /// </summary>
            internal MarkToBaseAttachmentPositioning(int posFormat)
            {
                Type = GPosLookupType.MarkToBaseAttachment;
                PosFormat = posFormat;
            }
        }

        /// <summary>
        /// Attaches marks to base glyphs, with each mark's class selecting which base anchor to
        /// use.
        /// </summary>
        private class MarkToBaseAttachmentPositioningFormat1 : MarkToBaseAttachmentPositioning
        {
            internal MarkToBaseAttachmentPositioningFormat1(CoverageTable markCoverage, CoverageTable baseCoverage,
                                                            int classCount, MarkArray markArray, AnchorTable[][] baseAnchors)
                : base(1)
            {
                MarkCoverage = markCoverage;
                BaseCoverage = baseCoverage;
                ClassCount = classCount;
                MarkArray = markArray;
                BaseAnchors = baseAnchors;
            }

            public CoverageTable MarkCoverage { get; private set; }
            public CoverageTable BaseCoverage { get; private set; }
            public int ClassCount { get; private set; }
            public MarkArray MarkArray { get; private set; }
            /// <summary>
            /// Under OpenType this is indexed by base coverage index, then by mark class, so each
            /// row has ClassCount entries.
            /// </summary>
            public AnchorTable[][] BaseAnchors { get; private set; }
        }

        /// <summary>
        /// Holds each mark's class and anchor, both indexed by the mark's coverage index.
        /// </summary>
        public class MarkArray
        {
            internal MarkArray() { }

            public ushort[] Classes { get; private set; }
            public AnchorTable[] Anchors { get; private set; }

            /// <summary>
            /// Reads a MarkArray at an absolute offset and restores the caller's position
            /// afterwards.
            /// </summary>
            internal static MarkArray Read(long offset, BinaryReader br)
            {
                long pos = br.BaseStream.Position;
                br.BaseStream.Position = offset;
                try
                {
                    // Both arrays are sized from one count so that they stay parallel.
                    int markCount = br.ReadUInt16();
                    var classes = new ushort[markCount];
                    var anchors = new AnchorTable[markCount];
                    for (int k = 0; k < markCount; k++)
                    {
                        classes[k] = br.ReadUInt16();
                        // Anchor offsets are relative to the start of the MarkArray. The class is
                        // read before the offset because the operands are evaluated left to right.
                        anchors[k] = ReadAnchorTable(offset + br.ReadUInt16(), br);
                    }

                    return new MarkArray
                    {
                        Anchors = anchors,
                        Classes = classes,
                    };
                }
                finally
                {
                    br.BaseStream.Position = pos;
                }
            }
        }

        #endregion MarkToBaseAttachment

        #region MarkToLigatureAttachment

        // abstract class!
        private abstract class MarkToLigatureAttachmentPositioning : Positioning
        {
            /// <summary>
            /// Sets the MarkToLigatureAttachment type and the format number for its subclass.
            /// </summary>
            internal MarkToLigatureAttachmentPositioning(int posFormat)
            {
                Type = GPosLookupType.MarkToLigatureAttachment;
                PosFormat = posFormat;
            }
        }

        /// <summary>
        /// Attaches marks to individual components of a ligature glyph.
        /// </summary>
        private class MarkToLigatureAttachmentPositioningFormat1 : MarkToLigatureAttachmentPositioning
        {
            internal MarkToLigatureAttachmentPositioningFormat1(CoverageTable markCoverage, CoverageTable ligatureCoverage,
                                                                int classCount, MarkArray markArray, LigatureAttach[] ligatureAttaches)
                : base(1)
            {
                MarkCoverage = markCoverage;
                LigatureCoverage = ligatureCoverage;
                ClassCount = classCount;
                MarkArray = markArray;
                LigatureAttaches = ligatureAttaches;
            }

            public CoverageTable MarkCoverage { get; private set; }
            public CoverageTable LigatureCoverage { get; private set; }
            public int ClassCount { get; private set; }
            public MarkArray MarkArray { get; private set; }
            /// <summary>
            /// One entry per ligature coverage index, giving anchors per component and per mark
            /// class.
            /// </summary>
            public LigatureAttach[] LigatureAttaches { get; private set; }
        }

        /// <summary>
        /// Anchors for one ligature: rows are components and columns are mark classes.
        /// </summary>
        public class LigatureAttach
        {
            internal LigatureAttach(int componentCount, AnchorTable[][] componentAnchors)
            {
                ComponentCount = componentCount;
                ComponentAnchors = componentAnchors;
            }

            public int ComponentCount { get; private set; }
            public AnchorTable[][] ComponentAnchors { get; private set; }

            /// <summary>
            /// Reads a LigatureAttach table at an absolute offset. classCount must match the mark
            /// class count, because it fixes how many offsets each component row holds.
            /// </summary>
            public static LigatureAttach Read(long offset, BinaryReader br, int classCount)
            {
                long pos = br.BaseStream.Position;
                br.BaseStream.Position = offset;
                try
                {
                    int componentCount = br.ReadUInt16();
                    var componentAnchors = new AnchorTable[componentCount][];
                    for (int k = 0; k < componentCount; k++)
                    {
                        // Each row always has classCount slots, even when some of them end up
                        // null.
                        var anchorTables = new AnchorTable[classCount];
                        componentAnchors[k] = anchorTables;
                        // For 2 components and 3 classes, this reads 6 offsets in row order.
                        for (int m = 0; m < classCount; m++)
                        {
                            int anchorOffset = br.ReadUInt16();
                            // A zero offset means that component has no anchor for that class, so
                            // the slot stays null.
                            if (anchorOffset != 0)
                                anchorTables[m] = ReadAnchorTable(offset + anchorOffset, br);
                        }
                    }

                    return new LigatureAttach(componentCount, componentAnchors);
                }
                finally
                {
                    br.BaseStream.Position = pos;
                }
            }
        }

        #endregion MarkToLigatureAttachment

        #region MarkToMarkAttachment

        // abstract class!
        private abstract class MarkToMarkAttachmentPositioning : Positioning
        {
            /// <summary>
            /// Sets the MarkToMarkAttachment type and the format number for its subclass.
            /// </summary>
            internal MarkToMarkAttachmentPositioning(int posFormat)
            {
                Type = GPosLookupType.MarkToMarkAttachment;
                PosFormat = posFormat;
            }
        }

        /// <summary>
        /// Attaches one mark (mark1) to a preceding mark (mark2) in the same way mark-to-base
        /// works.
        /// </summary>
        private class MarkToMarkAttachmentPositioningFormat1 : MarkToMarkAttachmentPositioning
        {
            internal MarkToMarkAttachmentPositioningFormat1(CoverageTable mark1Coverage, CoverageTable mark2Coverage,
                                                            int classCount, MarkArray mark1Array, AnchorTable[][] mark2Anchors)
                : base(1)
            {
                Mark1Coverage = mark1Coverage;
                Mark2Coverage = mark2Coverage;
                ClassCount = classCount;
                Mark1Array = mark1Array;
                Mark2Anchors = mark2Anchors;
            }

            public CoverageTable Mark1Coverage { get; private set; }
            public CoverageTable Mark2Coverage { get; private set; }
            public int ClassCount { get; private set; }
            public MarkArray Mark1Array { get; private set; }
            /// <summary>
            /// Indexed by mark2 coverage index, then by mark1 class.
            /// </summary>
            public AnchorTable[][] Mark2Anchors { get; private set; }
        }

        #endregion MarkToMarkAttachment

        #region ContextualPositioning

        // abstract class!
        private abstract class ContextualPositioning : Positioning
        {
            /// <summary>
            /// Sets the Contextual positioning type and the format number for its subclass.
            /// </summary>
            internal ContextualPositioning(int posFormat)
            {
                Type = GPosLookupType.Contextual;
                PosFormat = posFormat;
            }
        }

        /// <summary>
        /// Format 1: PosRuleSets[i] holds the rules for the first glyph at coverage index i.
        /// </summary>
        private class ContextualPositioningFormat1 : ContextualPositioning
        {
            internal ContextualPositioningFormat1(CoverageTable coverage, PosRule[][] posRuleSets)
                : base(1)
            {
                Coverage = coverage;
                PosRuleSets = posRuleSets;
            }

            public CoverageTable Coverage { get; private set; }
            public PosRule[][] PosRuleSets { get; private set; }
        }

        /// <summary>
        /// Format 2: PosClassSets is reached through the first glyph's class in ClassDef, and the
        /// coverage only decides whether the glyph is a candidate.
        /// </summary>
        private class ContextualPositioningFormat2 : ContextualPositioning
        {
            internal ContextualPositioningFormat2(CoverageTable coverage, PosClassRule[][] posClassSets, ClassTable classDef)
                : base(2)
            {
                Coverage = coverage;
                PosClassSets = posClassSets;
                ClassDef = classDef;
            }

            public CoverageTable Coverage { get; private set; }
            public PosClassRule[][] PosClassSets { get; private set; }
            public ClassTable ClassDef { get; private set; }
        }

        /// <summary>
        /// Format 3: one coverage per input position, plus the lookups to run at the matched
        /// positions.
        /// </summary>
        private class ContextualPositioningFormat3 : ContextualPositioning
        {
            internal ContextualPositioningFormat3(CoverageTable[] coverages, PosLookup[] posLookups)
                : base(3)
            {
                Coverages = coverages;
                PosLookups = posLookups;
            }

            public CoverageTable[] Coverages { get; private set; }

            /// <summary>
            /// Each PosLookup names a position inside the matched sequence and the lookup to apply
            /// there.
            /// </summary>
            public PosLookup[] PosLookups { get; private set; }
        }

        #endregion ContextualPositioning

        #endregion Positioning

        #endregion GPOS - GlyphPositioning

        #endregion OpenTypeSpec
    }
}
