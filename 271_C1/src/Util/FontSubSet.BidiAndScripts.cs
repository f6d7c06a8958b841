/*
 * Resolves bidirectional embedding levels for the code points in _codePoints, gives each one a
 * script, and then groups the code points into glyph records whose flags mark where shaping runs
 * must start. All methods share per-code-point arrays indexed from 0 to _cpCount, notably
 * _bdClasses, _bdLevels, _formats, _scCodes, _scTags and _cpFlags, and later passes read what
 * earlier ones wrote. ResolveParagraphLevels sets explicit levels and RemoveEmbeddingFormatting
 * drops the embedding controls. ResolveImplicitBidiLevels then splits the text into paragraphs and
 * isolating run sequences, rewrites their weak, bracket and neutral classes in place, and raises
 * their levels. The script methods fill, override and disambiguate script codes and turn them into
 * tags, and MapCodePointsToGlyphs uses the final levels, tags and formats to build the linked
 * glyph list and _clusterMap.
 */
using FT = C1.Util.FontSubSet;
using System;
using System.Collections.Generic;
using System.Drawing;
using Font = System.Drawing.Font;
using C1.Util;

namespace C1.Util
{
    public partial class FontSubSet
    {
        /// <summary>
        /// Walks the code points from startIndex up to endIndex and gives each one an explicit
        /// embedding level. It uses a stack of packed shorts: the bits under EmbeddingLevelMask
        /// hold the level, and the other bits carry a directional override or the isolate marker.
        /// Entry 0 holds the paragraph level, 1 for right-to-left and 0 otherwise, and stackCount
        /// never drops below 1, so a top entry always exists. Embedding and override controls, PDF
        /// and boundary neutrals get no level written here; every other class takes the level of
        /// the current top entry.
        /// </summary>
        private void ResolveParagraphLevels(int startIndex, int endIndex)
        {
            BidiClass[] bdClasses = _bdClasses;
            byte[] bdLevels = _bdLevels;
            short[] directionalStack = _directionalStack;
            // The two overflow counters record pushes refused at the depth limit, so that the
            // matching pops are absorbed without touching the stack; validIsolateCount counts
            // isolate entries actually on the stack, telling PDI whether there is anything to pop.
            int overflowIsolateCount = 0, overflowEmbeddingCount = 0, validIsolateCount = 0;
            int stackCount = 1;

            directionalStack[0] = _rightToLeft ? (short)1 : (short)0;

            for (int index = startIndex; index < endIndex; index++)
            {
                switch (bdClasses[index])
                {
                    #region Explicit Embedding

                    case BidiClass.RLE:
                        {
                            // Inside an overflowed isolate every embedding control is ignored, so
                            // the stack stays as the isolate initiator left it.
                            if (overflowIsolateCount != 0)
                                break;

                            int newLevel = (directionalStack[stackCount - 1] & EmbeddingLevelMask);
                            // Next odd level above the current one: level 0 gives (1 & ~1) + 1 =
                            // 1, level 1 gives (2 & ~1) + 1 = 3, and level 2 gives (3 & ~1) + 1 =
                            // 3.
                            newLevel = ((newLevel + 1) & ~1) + 1;
                            // Once one push has overflowed, no further push is accepted until the
                            // count drains, even if a later level would fit, so each following pop
                            // pairs with the push it belongs to.
                            if (newLevel <= MaxEmbeddingDepth && overflowEmbeddingCount == 0)
                            {
                                directionalStack[stackCount] = (short)newLevel;
                                stackCount++;
                            }
                            else
                            {
                                overflowEmbeddingCount++;
                            }

                            break;
                        }
                    case BidiClass.LRE:
                        {
                            if (overflowIsolateCount != 0)
                                break;

                            int newLevel = (directionalStack[stackCount - 1] & EmbeddingLevelMask);
                            // Next even level above the current one: level 0 gives 0 + 2 = 2,
                            // level 1 gives 0 + 2 = 2, and level 2 gives 4.
                            newLevel = (newLevel & ~1) + 2;
                            if (newLevel <= MaxEmbeddingDepth && overflowEmbeddingCount == 0)
                            {
                                directionalStack[stackCount] = (short)newLevel;
                                stackCount++;
                            }
                            else
                            {
                                overflowEmbeddingCount++;
                            }

                            break;
                        }
                    case BidiClass.RLO:
                        {
                            if (overflowIsolateCount != 0)
                                break;

                            int newLevel = (directionalStack[stackCount - 1] & EmbeddingLevelMask);
                            newLevel = ((newLevel + 1) & ~1) + 1;
                            if (newLevel <= MaxEmbeddingDepth && overflowEmbeddingCount == 0)
                            {
                                // Same level as RLE, but the override bit makes every later
                                // character under this entry take class R in the default case
                                // below.
                                directionalStack[stackCount] = (short)(newLevel | RTL_DirectionalOverride);
                                stackCount++;
                            }
                            else
                            {
                                overflowEmbeddingCount++;
                            }

                            break;
                        }
                    case BidiClass.LRO:
                        {
                            if (overflowIsolateCount != 0)
                                break;

                            int newLevel = (directionalStack[stackCount - 1] & EmbeddingLevelMask);
                            newLevel = (newLevel & ~1) + 2;
                            if (newLevel <= MaxEmbeddingDepth && overflowEmbeddingCount == 0)
                            {
                                // The LTR override bit forces later characters under this entry to
                                // class L.
                                directionalStack[stackCount] = (short)(newLevel | LTR_DirectionalOverride);
                                stackCount++;
                            }
                            else
                            {
                                overflowEmbeddingCount++;
                            }

                            break;
                        }

                    // Set this character and break
                    case BidiClass.RLI:
                    case BidiClass.LRI:
                    case BidiClass.FSI:
                        {
                            // The initiator itself belongs to the outer level, so it takes the
                            // current top entry's level and override before the new entry is
                            // pushed. Its original class is saved in isolateClass because the
                            // override switch just below may rewrite bdClasses[index].
                            BidiClass isolateClass = bdClasses[index];
                            int currentLevel = directionalStack[stackCount - 1];
                            switch (currentLevel & DirectionalOverrideMask)
                            {
                                case LTR_DirectionalOverride: bdClasses[index] = BidiClass.L; break;
                                case RTL_DirectionalOverride: bdClasses[index] = BidiClass.R; break;
                            }

                            currentLevel &= EmbeddingLevelMask;
                            bdLevels[index] = (byte)currentLevel;

                            int newLevel;
                            if (isolateClass == BidiClass.RLI)
                            {
                                newLevel = ((currentLevel + 1) & ~1) + 1;
                            }
                            else if (isolateClass == BidiClass.LRI)
                            {
                                newLevel = (currentLevel & ~1) + 2;
                            }
                            else
                            {
                                // Now we know if current level is even or odd, and up to FSIResolvedToRTL
                                // we can determine the direction of an isolated run from its content
                                if (FSIResolvedToRTL(index + 1, endIndex))
                                    newLevel = ((currentLevel + 1) & ~1) + 1;
                                else
                                    newLevel = (currentLevel & ~1) + 2;
                            }

                            // An isolate is refused if the depth limit is hit or if any isolate or
                            // embedding overflow is already pending. A refused isolate only
                            // increments overflowIsolateCount, which then makes every embedding
                            // control and PDF be ignored until its PDI arrives.
                            if (newLevel <= MaxEmbeddingDepth && overflowIsolateCount == 0 && overflowEmbeddingCount == 0)
                            {
                                validIsolateCount++;
                                // The IsolateStatus bit marks this entry so that PDI can find it
                                // and PDF refuses to pop it.
                                directionalStack[stackCount] = (short)(newLevel | IsolateStatus);
                                stackCount++;
                            }
                            else
                            {
                                overflowIsolateCount++;
                            }

                            break;
                        }
                    case BidiClass.PDI:
                        // A PDI first closes an overflowed isolate if one is open, and otherwise
                        // the innermost valid isolate; a PDI with neither open changes no state
                        // and just takes the current level.
                        if (overflowIsolateCount > 0)
                        {
                            overflowIsolateCount--;
                        }
                        else if (validIsolateCount > 0)
                        {
                            // Closing a valid isolate also discards any embedding overflow opened
                            // inside it.
                            overflowEmbeddingCount = 0;
                            // Pops every entry above the isolate entry and then the isolate entry
                            // itself. stackCount is decremented to the top index and lowered until
                            // it equals the index of the entry carrying IsolateStatus, which
                            // leaves that entry just beyond the new count. validIsolateCount > 0
                            // means such an entry is on the stack.
                            stackCount--;
                            while ((directionalStack[stackCount] & IsolateStatus) == 0)
                                stackCount--;
                            validIsolateCount--;
                        }

                        {
                            // After any pop, the PDI takes the level and override of the entry now
                            // on top, which is the level its matching initiator received.
                            int currentLevel = directionalStack[stackCount - 1];
                            bdLevels[index] = (byte)(currentLevel & EmbeddingLevelMask);
                            switch (currentLevel & DirectionalOverrideMask)
                            {
                                case LTR_DirectionalOverride: bdClasses[index] = BidiClass.L; break;
                                case RTL_DirectionalOverride: bdClasses[index] = BidiClass.R; break;
                            }
                        }
                        break;

                    case BidiClass.PDF:
                        {
                            if (overflowIsolateCount != 0)
                                break;

                            // A PDF first cancels a pending embedding overflow; only when none is
                            // pending does it pop, and it never pops an isolate entry or the
                            // paragraph entry at index 0.
                            if (overflowEmbeddingCount > 0)
                            {
                                overflowEmbeddingCount--;
                            }
                            else if (stackCount >= 2 && (directionalStack[stackCount - 1] & IsolateStatus) == 0)
                            {
                                stackCount--;
                            }

                            break;
                        }

                    #endregion Explicit Embedding

                    #region Tail

                    // Skip over boundary neutrals.
                    case BidiClass.BN:
                        // Boundary neutrals keep whatever level they already had;
                        // RemoveEmbeddingFormatting drops them together with the embedding
                        // controls.
                        break;

                    // Set this character.
                    case BidiClass.L:
                    case BidiClass.R:
                    default:
                        {
                            // Every remaining class, paragraph separators included, takes the top
                            // entry's level; an active override replaces the class with L or R, so
                            // overridden text is treated as strong by the later passes.
                            int currentLevel = directionalStack[stackCount - 1];
                            bdLevels[index] = (byte)(currentLevel & EmbeddingLevelMask);
                            switch (currentLevel & DirectionalOverrideMask)
                            {
                                case LTR_DirectionalOverride: bdClasses[index] = BidiClass.L; break;
                                case RTL_DirectionalOverride: bdClasses[index] = BidiClass.R; break;
                            }

                            break;
                        }

                        #endregion Tail
                }
            }
        }

        /// <summary>
        /// Decides an FSI's direction by scanning from just after it to endIndex for the first
        /// strong class outside nested isolates: R or AL means right-to-left and L means
        /// left-to-right. RLO and LRO count as strong here, and a PDI at nesting depth 0 ends the
        /// isolate and gives left-to-right. If the scan runs off the end with no strong class, the
        /// result is also left-to-right. Example: FSI ON LRI R PDI AL yields true, because the R
        /// sits inside the nested isolate and only the AL is seen.
        /// </summary>
        private bool FSIResolvedToRTL(int i, int endIndex)
        {
            BidiClass[] bdClasses = _bdClasses;

            int isolateCount = 0;
            for (; i < endIndex; i++)
            {
                BidiClass cl = bdClasses[i];

                if (isolateCount == 0)
                {
                    switch (cl)
                    {
                        case BidiClass.LRE:
                        case BidiClass.RLE:
                        case BidiClass.PDF:
                        case BidiClass.NSM: // non-spacing mark - treat as unknown (ON - other)
                        case BidiClass.ON:
                            continue;
                        case BidiClass.L:
                        case BidiClass.LRO:
                        case BidiClass.PDI:
                            return false;
                        case BidiClass.R:
                        case BidiClass.AL:
                        case BidiClass.RLO:
                            return true;
                        case BidiClass.LRI:
                        case BidiClass.RLI:
                        case BidiClass.FSI:
                            isolateCount++;
                            continue;
                        default:
                            continue;
                    }
                }
                else
                {
                    // Inside a nested isolate only isolate initiators and PDI matter; they keep
                    // the depth count so that the matching PDI brings the scan back to depth 0.
                    switch (cl)
                    {
                        case BidiClass.PDI:
                            isolateCount--;
                            break;
                        case BidiClass.LRI:
                        case BidiClass.RLI:
                        case BidiClass.FSI:
                            isolateCount++;
                            break;
                        default:
                            continue;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compacts the code point arrays in place, dropping RLE, LRE, RLO, LRO, PDF and BN.
        /// ResolveParagraphLevels wrote no level for these, so leaving them in would let their
        /// stale levels split level runs. src reads every entry and dest trails it, so kept entries
        /// keep their order and _cpCount ends as the kept count; slots beyond it are left as they
        /// were. Only code points, formats, classes and levels are moved, so any other
        /// per-code-point array lines up with the new indexes only if it is filled after this call.
        /// </summary>
        private void RemoveEmbeddingFormatting()
        {
            BidiClass[] bdClasses = _bdClasses;
            byte[] bdLevels = _bdLevels;
            int[] codePoints = _codePoints;
            TextFormat[] formats = _formats;

            int src = 0, dest = 0;
            for (; src < _cpCount; src++)
            {
                switch (bdClasses[src])
                {
                    case BidiClass.RLE:
                    case BidiClass.LRE:
                    case BidiClass.RLO:
                    case BidiClass.LRO:
                    case BidiClass.PDF:
                    case BidiClass.BN:
                        break;
                    default:
                        // The copy is skipped while nothing has been dropped yet, because src and
                        // dest are then the same slot.
                        if (src != dest)
                        {
                            codePoints[dest] = codePoints[src];
                            formats[dest] = formats[src];
                            bdClasses[dest] = bdClasses[src];
                            bdLevels[dest] = bdLevels[src];
                        }
                        dest++;
                        break;
                }
            }

            _cpCount = dest;
        }

        /// <summary>
        /// Splits the text at paragraph separators (class B) and resolves every isolating run
        /// sequence in each paragraph. The first sequence starts at the paragraph start. After
        /// that, each index still unmarked in _isolatingSequences starts another sequence, because
        /// ResolveIsolatingRunSequence marks every index it takes in. The separator itself lies
        /// outside every range and is never resolved. Example: with levels 0 0 1 1 0 and no
        /// isolates, the first call marks 0 and 1, index 2 starts a sequence taking 2 and 3, and
        /// index 4 starts a third.
        /// </summary>
        private void ResolveImplicitBidiLevels()
        {
            BidiClass[] bdClasses = _bdClasses;
            uint[] isolatingSequences = _isolatingSequences;

            // The membership bits are only ever set during the loop below, so they must start
            // clear; a stale bit would make a sequence be skipped.
            U.ClearBits(isolatingSequences, _cpCount);

            int index = 0;
            int previousIndex = 0;
            for (; index < _cpCount; index++)
            {
                BidiClass class1 = bdClasses[index];
                if (class1 == BidiClass.B)
                {
                    if (previousIndex < index)
                    {
                        ResolveIsolatingRunSequence(previousIndex, index);

                        for (int i = previousIndex + 1; i < index; i++)
                        {
                            if (!U.GetBit(isolatingSequences, i))
                            {
                                ResolveIsolatingRunSequence(i, index);
                            }
                        }
                    }

                    // The next paragraph begins right after the separator.
                    previousIndex = index + 1;
                }
            }

            // Text after the last separator, or all of it when there is none, forms a final
            // paragraph ending at _cpCount.
            if (previousIndex < index)
            {
                ResolveIsolatingRunSequence(previousIndex, index);

                for (int i = previousIndex + 1; i < index; i++)
                {
                    if (!U.GetBit(isolatingSequences, i))
                    {
                        ResolveIsolatingRunSequence(i, index);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves one isolating run sequence by applying, in order, the weak-type rules, paired
        /// brackets, neutrals and implicit levels of the Unicode Bidirectional Algorithm. The
        /// sequence is the level run starting at startIndex, plus the run that continues after the
        /// matching PDI of each isolate initiator in it; its indexes are marked in _activeSequence.
        /// Every later pass walks startIndex up to dirEnd but touches only marked indexes, which
        /// skips the content of isolates. Classes are rewritten in _bdClasses and levels are raised
        /// in _bdLevels at the end.
        /// </summary>
        private void ResolveIsolatingRunSequence(int startIndex, int paragraphEnd)
        {
            BidiClass[] bdClasses = _bdClasses;
            byte[] bdLevels = _bdLevels;
            uint[] isolatingSequences = _isolatingSequences;
            int dirEnd = paragraphEnd;
            uint[] activeSequence = _activeSequence;

            // Only marked indexes count as members in the passes below, so the bits for this range
            // must start clear.
            U.ClearBits(activeSequence, startIndex, dirEnd);

            BidiClass sosDir = BidiClass.L;
            int run0level = bdLevels[startIndex];
            // sos is the direction of the higher of this run's level and the level just before it,
            // or of the paragraph level at the start of the text. Example: run level 2 after level
            // 1 gives 2, which is even, so sos is L; run level 0 after level 1 gives 1, so sos is
            // R.
            int prevLevel = startIndex > 0 ? bdLevels[startIndex - 1] : _rightToLeft ? 1 : 0;
            if (((prevLevel > run0level ? prevLevel : run0level) & 1) != 0)
            {
                sosDir = BidiClass.R;
            }

            BidiClass eosDir = BidiClass.L;
            // Collects the members: collection stops at the first index whose level differs from
            // the run's, with dirEnd set there, or else runs to paragraphEnd.
            for (int index = startIndex, lastIndex = dirEnd - 1; index <= lastIndex; index++)
            {
                if (bdLevels[index] != run0level)
                {
                    dirEnd = index;
                    break;
                }

                U.SetBit(activeSequence, index);
                U.SetBit(isolatingSequences, index);

                BidiClass cl = bdClasses[index];
                if (cl == BidiClass.RLI || cl == BidiClass.LRI || cl == BidiClass.FSI)
                {
                    // An isolate initiator followed by a deeper level opens an isolate. dirEnd is
                    // first set just past the initiator, so the sequence ends there if no PDI at
                    // the run level follows. Otherwise the scan jumps to that PDI, marks it,
                    // restores dirEnd to paragraphEnd and goes on collecting after it. Example:
                    // levels 0 0 0 2 2 0 0 1 with an LRI at 2 and a PDI at 5 collect 0, 1, 2, 5
                    // and 6, and dirEnd becomes 7.
                    if (index < lastIndex && bdLevels[index + 1] > run0level)
                    {
                        dirEnd = index + 1;
                        do
                        {
                            index++;
                            if (bdClasses[index] == BidiClass.PDI && bdLevels[index] == run0level)
                            {
                                U.SetBit(activeSequence, index);
                                U.SetBit(isolatingSequences, index);
                                dirEnd = paragraphEnd;
                                break;
                            }
                        }
                        while (index < lastIndex);
                    }
                }
            }

            // eos uses the level at dirEnd, the first index past the sequence, or the paragraph
            // level if dirEnd is past the text; the higher of that level and the run level decides
            // the direction, as for sos.
            int nextLevel = dirEnd < _cpCount ? bdLevels[dirEnd] : _rightToLeft ? 1 : 0;
            if (((nextLevel > run0level ? nextLevel : run0level) & 1) != 0)
            {
                eosDir = BidiClass.R;
            }

            // First weak pass: a non-spacing mark takes the class of the previous member, or sos
            // at the start. Directly after an isolate initiator or PDI, the mark becomes ON
            // instead.
            BidiClass prevClass = sosDir;
            for (int index = startIndex; index < dirEnd; index++)
            {
                if (U.GetBit(activeSequence, index))
                {
                    BidiClass cl = bdClasses[index];
                    if (cl == BidiClass.NSM)
                    {
                        switch (prevClass)
                        {
                            case BidiClass.RLI:
                            case BidiClass.LRI:
                            case BidiClass.FSI:
                            case BidiClass.PDI:
                                cl = BidiClass.ON;
                                break;
                            default:
                                cl = prevClass;
                                break;
                        }
                        bdClasses[index] = cl;
                    }

                    prevClass = cl;

                    // A European number becomes an Arabic number when the nearest earlier member
                    // with a strong class is AL; an R or L found first leaves it EN. The backward
                    // walk sees marks already rewritten in this pass, so a mark following an AL
                    // counts as AL too.
                    if (cl == BidiClass.EN)
                    {
                        for (int i = index - 1; i >= startIndex; i--)
                        {
                            if (U.GetBit(activeSequence, i))
                            {
                                cl = bdClasses[i];
                                if (cl == BidiClass.R || cl == BidiClass.L)
                                    break;
                                if (cl == BidiClass.AL)
                                {
                                    bdClasses[index] = BidiClass.AN;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Second weak pass, with prevClass holding the already rewritten class of the previous
            // member. AL becomes R. A single ES between two ENs becomes EN, and a single CS
            // between two numbers of the same type takes that type. An ET run next to an EN
            // becomes EN, and any separator or terminator left over becomes ON.
            prevClass = sosDir;
            for (int index = startIndex; index < dirEnd; index++)
            {
                if (U.GetBit(activeSequence, index))
                {
                    BidiClass cl = bdClasses[index];
                    bool flag = false;
                    switch (cl)
                    {
                        case BidiClass.AL:
                            cl = BidiClass.R;
                            flag = true;
                            break;
                        case BidiClass.ES:
                            // Only the next member is checked, and the separator becomes EN just
                            // if that member is EN. Example: EN ES EN gives EN EN EN, while EN ES
                            // ES EN leaves both separators as ON.
                            if (prevClass == BidiClass.EN)
                            {
                                for (int i = index + 1; i < dirEnd; i++)
                                {
                                    if (U.GetBit(activeSequence, i))
                                    {
                                        if (bdClasses[i] != BidiClass.EN)
                                            break;
                                        cl = BidiClass.EN;
                                        flag = true;
                                        break;
                                    }
                                }
                            }

                            if (!flag)
                            {
                                cl = BidiClass.ON;
                                flag = true;
                            }

                            break;
                        case BidiClass.CS:
                            // prevClass may be EN or AN here, and the next member must have
                            // exactly the same class, so EN CS AN leaves the separator as ON.
                            if (prevClass == BidiClass.EN || prevClass == BidiClass.AN)
                            {
                                for (int i = index + 1; i < dirEnd; i++)
                                {
                                    if (U.GetBit(activeSequence, i))
                                    {
                                        if (bdClasses[i] != prevClass)
                                            break;
                                        cl = prevClass;
                                        flag = true;
                                        break;
                                    }
                                }
                            }

                            if (!flag)
                            {
                                cl = BidiClass.ON;
                                flag = true;
                            }

                            break;
                        case BidiClass.ET:
                            // An ET after an EN becomes EN, and this includes an ET that this pass
                            // has just turned into EN. Otherwise the forward scan skips further
                            // ETs and succeeds only if the first non-ET member is EN, so in ET ET
                            // EN both terminators become EN.
                            if (prevClass == BidiClass.EN)
                            {
                                cl = BidiClass.EN;
                                flag = true;
                            }
                            else
                            {
                                for (int i = index + 1; i < dirEnd; i++)
                                {
                                    if (U.GetBit(activeSequence, i))
                                    {
                                        BidiClass cl2 = bdClasses[i];
                                        if (cl2 == BidiClass.EN)
                                        {
                                            cl = BidiClass.EN;
                                            flag = true;
                                        }

                                        if (cl2 != BidiClass.ET)
                                            break;
                                    }
                                }
                            }

                            if (!flag)
                            {
                                cl = BidiClass.ON;
                                flag = true;
                            }

                            break;
                    }

                    // Only classes changed by the switch are written back, but prevClass always
                    // takes the new value so the next member sees it.
                    if (flag)
                    {
                        bdClasses[index] = cl;
                    }

                    prevClass = cl;
                }
            }

            // Third weak pass: an EN whose nearest earlier strong member is L becomes L, and sos
            // counts as that member when there is none. prevClass tracks only R and L, so numbers
            // and neutrals in between do not reset it.
            prevClass = sosDir;
            for (int index = startIndex; index < dirEnd; index++)
            {
                if (U.GetBit(activeSequence, index))
                {
                    BidiClass cl = bdClasses[index];
                    if (cl == BidiClass.R || cl == BidiClass.L)
                    {
                        prevClass = cl;
                    }
                    else if (cl == BidiClass.EN && prevClass == BidiClass.L)
                    {
                        bdClasses[index] = BidiClass.L;
                    }
                }
            }

            #region Resolve Paired Brackets

            // Bracket pairs are found among members only and sorted by opening position. When a
            // later pair looks back before its opening bracket, it therefore sees the classes
            // already given to earlier pairs.
            FillBracketList(startIndex, dirEnd);

            // opposite holds the class of the sequence's own embedding direction, R for an odd
            // level, and other holds the reverse direction; the bracket and neutral passes below
            // use both.
            BidiClass opposite = ((run0level & 1) != 0) ? BidiClass.R : BidiClass.L;
            BidiClass other = ((run0level & 1) == 0) ? BidiClass.R : BidiClass.L;

            for (int i = 0; i < _bracketList.Count; i++)
            {
                BracketListItem bracket = _bracketList[i];
                int o = bracket.OpeningBracketPos;
                int c = bracket.ClosingBracketPos;
                bool foundMatching = false;
                bool foundOther = false;
                // Numbers inside the pair count as R. A strong class matching the embedding
                // direction settles the pair at once; otherwise the loop records whether the
                // reverse direction appeared.
                for (int j = o + 1; j < c; j++)
                {
                    if (U.GetBit(activeSequence, j))
                    {
                        BidiClass cl2 = bdClasses[j];
                        if (cl2 == BidiClass.EN || cl2 == BidiClass.AN)
                            cl2 = BidiClass.R;

                        if (cl2 == opposite)
                        {
                            SetBracketClass(o, dirEnd, opposite);
                            SetBracketClass(c, dirEnd, opposite);
                            foundMatching = true;
                            break;
                        }

                        if (cl2 == other)
                            foundOther = true;
                    }
                }

                // A pair with no strong class inside is left for the neutral pass. A pair with
                // only the reverse direction inside takes the direction of the nearest strong
                // member before its opening bracket, or sos if there is none. Example: at level 0,
                // ( R ) after an R becomes R, but after an L it becomes L.
                if (foundMatching || !foundOther)
                    continue;
                else
                {
                    for (int j = o - 1; j >= startIndex; j--)
                    {
                        if (U.GetBit(activeSequence, j))
                        {
                            BidiClass cl2 = bdClasses[j];
                            if (cl2 == BidiClass.EN || cl2 == BidiClass.AN)
                                cl2 = BidiClass.R;
                            if (cl2 == other || cl2 == opposite)
                            {
                                SetBracketClass(o, dirEnd, cl2);
                                SetBracketClass(c, dirEnd, cl2);
                                foundMatching = true;
                                break;
                            }
                        }
                    }

                    if (!foundMatching)
                    {
                        SetBracketClass(o, dirEnd, sosDir);
                        SetBracketClass(c, dirEnd, sosDir);
                    }
                }
            }

            #endregion Resolve Paired Brackets

            // Neutral pass: each stretch of remaining neutral members takes the shared direction
            // of the strong members on both sides, with numbers counting as R, or the embedding
            // direction when the sides differ. sos serves as the left side at the start and eos as
            // the right side at the end. Example: at level 0, R ON ON AN gives R R R AN, while R
            // ON L gives R L L.
            prevClass = sosDir;
            for (int index = startIndex; index < dirEnd; index++)
            {
                if (U.GetBit(activeSequence, index))
                {
                    BidiClass cl = bdClasses[index];
                    if (cl == BidiClass.EN || cl == BidiClass.AN)
                        cl = BidiClass.R;

                    if (cl == BidiClass.R || cl == BidiClass.L)
                    {
                        prevClass = cl;
                        continue;
                    }

                    bool flag = false;
                    for (int j = index + 1; j < dirEnd; j++)
                    {
                        if (U.GetBit(activeSequence, j))
                        {
                            BidiClass cl2 = bdClasses[j];
                            if (cl2 == BidiClass.EN || cl2 == BidiClass.AN)
                                cl2 = BidiClass.R;

                            if (cl2 == BidiClass.R || cl2 == BidiClass.L)
                            {
                                if (cl2 != prevClass)
                                    prevClass = opposite;

                                // The members from index up to the strong one get prevClass. index
                                // then jumps to j, and the loop increment moves past that strong
                                // member, whose class is already held in prevClass.
                                for (int k = index; k < j; k++)
                                {
                                    if (U.GetBit(activeSequence, k))
                                    {
                                        bdClasses[k] = prevClass;
                                    }
                                }

                                prevClass = cl2;
                                flag = true;
                                index = j;
                                break;
                            }
                        }
                    }

                    // No strong member follows, so the neutrals up to the end of the range are
                    // compared against eos, and the outer loop ends because nothing is left to
                    // resolve.
                    if (!flag)
                    {
                        if (eosDir != prevClass)
                            prevClass = opposite;

                        for (int j = index; j < dirEnd; j++)
                        {
                            if (U.GetBit(activeSequence, j))
                            {
                                bdClasses[j] = prevClass;
                            }
                        }

                        break;
                    }
                }
            }

            // Implicit levels: at an even level R rises by 1 and numbers by 2, and at an odd level
            // L and numbers rise by 1. EN and AN classes are still present because the neutral
            // pass converted numbers to R only in locals. Example: EN at level 0 ends at 2, and L
            // at level 1 ends at 2.
            bool upgrade = (run0level & 1) == 0;
            for (int index = startIndex; index < dirEnd; index++)
            {
                if (U.GetBit(activeSequence, index))
                {
                    BidiClass cl = bdClasses[index];
                    if (upgrade)
                    {
                        if (cl == BidiClass.R)
                        {
                            bdLevels[index] = (byte)(bdLevels[index] + 1);
                        }
                        else if (cl == BidiClass.EN || cl == BidiClass.AN)
                        {
                            bdLevels[index] = (byte)(bdLevels[index] + 2);
                        }
                    }
                    else if (cl == BidiClass.L || cl == BidiClass.EN || cl == BidiClass.AN)
                    {
                        bdLevels[index] = (byte)(bdLevels[index] + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the class at pos and carries it to the members right after it whose code points are
        /// non-spacing marks, stopping at the first member that is not one. It tests the code point
        /// rather than the class because the first weak pass has already replaced the classes of
        /// marks. nextIndex bounds the walk.
        /// </summary>
        private void SetBracketClass(int pos, int nextIndex, BidiClass cl)
        {
            int[] codePoints = _codePoints;
            uint[] activeSequence = _activeSequence;
            BidiClass[] bdClasses = _bdClasses;

            bdClasses[pos] = cl;
            for (int index = pos + 1; index < nextIndex; index++)
            {
                if (U.GetBit(activeSequence, index))
                {
                    if (UCDTables.IsNSM(codePoints[index]))
                    {
                        bdClasses[index] = cl;
                        continue;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Finds bracket pairs among the members from startIndex to nextIndex using
        /// UCDTables.GetPairedBracket, which is positive for an opening bracket, giving the closing
        /// one it expects, and negative for a closing bracket. Each opener is pushed with its
        /// expected closer. A closer is matched against the stack from the top down, directly or
        /// through its canonical equivalent; a match pops the opener and everything above it, and
        /// an unmatched closer is ignored. An opener arriving when the stack is at
        /// MaxBracketStackDepth stops the scan, keeping only the pairs closed before it.
        /// </summary>
        private void FillBracketList(int startIndex, int nextIndex)
        {
            BracketStackItem[] stack = _bracketStack;
            List<BracketListItem> bracketList = _bracketList;
            uint[] activeSequence = _activeSequence;
            int[] codePoints = _codePoints;
            int stackCount = 0;

            bracketList.Clear();

            for (int index = startIndex; index < nextIndex; index++)
            {
                if (U.GetBit(activeSequence, index))
                {
                    int cp = codePoints[index];
                    int pairedBracket = UCDTables.GetPairedBracket(cp);
                    if (pairedBracket > 0)
                    {
                        // Opening bracket
                        if (stackCount == MaxBracketStackDepth)
                            break;

                        stack[stackCount] = new BracketStackItem
                        {
                            CodePoint = pairedBracket,
                            TextPos = index
                        };
                        stackCount++;
                    }
                    else if (pairedBracket < 0)
                    {
                        // Closing bracket
                        for (int s = stackCount - 1; s >= 0; s--)
                        {
                            BracketStackItem item = stack[s];
                            // Example: for ( [ ) the closer skips [ and matches (, and setting
                            // stackCount to that slot also discards the unclosed [.
                            if (item.CodePoint == cp || item.CodePoint == UCDTables.GetCanonicalBracketEquivalent(cp))
                            {
                                bracketList.Add(new BracketListItem
                                {
                                    OpeningBracketPos = item.TextPos,
                                    ClosingBracketPos = index
                                });

                                // Matched, remove up to this
                                stackCount = s;
                                break;
                            }
                        }
                    }
                }
            }

            // Pairs are recorded in closing order; opening positions are distinct, so the unstable
            // List.Sort still gives one fixed order.
            bracketList.Sort(CompareBrackedListItems);
        }

        /// <summary>
        /// The subtraction cannot overflow because both positions are non-negative array indexes.
        /// </summary>
        private static int CompareBrackedListItems(BracketListItem x, BracketListItem y)
        {
            return x.OpeningBracketPos - y.OpeningBracketPos;
        }

        /// <summary>
        /// Fills each code point's script code and script extension from UCDTables; the methods
        /// below overwrite codes in _scCodes but only read the extensions.
        /// </summary>
        private void InitScriptCodes()
        {
            ScriptCode[] scCodes = _scCodes;
            int[] codePoints = _codePoints;
            ScriptExtension[] scExts = _scExts;

            for (int len = _cpCount, i = 0; i < len; i++)
            {
                int cp = codePoints[i];
                scCodes[i] = UCDTables.GetScriptCode(cp);
                scExts[i] = UCDTables.GetScriptExtension(cp);
            }
        }

        /// <summary>
        /// Overrides the looked-up script code wherever the code point's format names a script
        /// other than DFLT. The tag-to-code conversion is cached and redone only when the tag
        /// differs from the last one converted, so long runs of one tag need one conversion.
        /// </summary>
        private void UpdateKnownScriptCodes()
        {
            int len = _cpCount;
            TextFormat[] formats = _formats;
            ScriptTag prevScTag = ScriptTag.Unknown;
            ScriptCode scCode = ScriptCode.Unknown;

            ScriptCode[] scCodes = _scCodes;
            for (int i = 0; i < len; i++)
            {
                ScriptTag scTag = formats[i].Script;
                if (scTag != ScriptTag.DFLT)
                {
                    if (scTag != prevScTag)
                    {
                        scCode = TextFormat.ScriptCodeFromTag(scTag);
                        prevScTag = scTag;
                    }
                    scCodes[i] = scCode;
                }
            }
        }

        /// <summary>
        /// Replaces each Inherited, Common or Unknown code in the first length entries of scCodes
        /// with a concrete script, one grapheme cluster at a time. The code chosen for a cluster's
        /// first code point is copied to the rest of the cluster. Candidates are tried in this
        /// order: a definite script later in the same cluster; the previous code point's resolved
        /// script, or a definite script ahead, within the same language and with no break
        /// opportunity between; the same two checks ignoring break opportunities; the code point's
        /// script extensions; and finally firstDefinite.
        /// </summary>
        private void ResolveAmbiguousScriptCodes(ScriptCode[] scCodes, int length)
        {
            CodePointFlags[] cpFlags = _cpFlags;
            int[] codePoints = _codePoints;
            ScriptExtension[] scExts = _scExts;
            TextFormat[] formats = _formats;

            int i = 0;
            ScriptCode firstDefinite = ScriptCode.Unknown;
            for (; i < length; i++)
            {
                ScriptCode sc = scCodes[i];
                if (sc != ScriptCode.Inherited && sc != ScriptCode.Common && sc != ScriptCode.Unknown)
                {
                    firstDefinite = sc;
                    break;
                }
            }

            // When no definite script appears at all, firstDefinite comes from the first code
            // point that has script extensions, preferring Hani, then Deva, then the first listed,
            // and it is Latn if no code point has any. hasDefiniteScript then stays false, which
            // turns off every forward search below, since none of them could succeed.
            bool hasDefiniteScript = true;
            if (firstDefinite == ScriptCode.Unknown)
            {
                hasDefiniteScript = false;

                // unknown script starts at index 0
                i = 0;
                for (; i < length; i++)
                {
                    ScriptCode[] extCodes = UCDTables.ExtensionToScriptCodes(scExts[i]);
                    if (extCodes != null)
                    {
                        if (IsAllowedScript(ScriptCode.Hani, extCodes))
                        {
                            firstDefinite = ScriptCode.Hani;
                            break;
                        }

                        if (IsAllowedScript(ScriptCode.Deva, extCodes))
                        {
                            firstDefinite = ScriptCode.Deva;
                            break;
                        }

                        firstDefinite = extCodes[0];
                        break;
                    }
                }

                if (firstDefinite == ScriptCode.Unknown)
                {
                    firstDefinite = ScriptCode.Latn;
                }
            }

            i = 0;
            while (i < length)
            {
                Language lang = formats[i].Language;
                ScriptCode scCode = scCodes[i];
                if (scCode == ScriptCode.Inherited || scCode == ScriptCode.Common || scCode == ScriptCode.Unknown)
                {
                    bool flag = false;

                    if (hasDefiniteScript)
                    {
                        for (int j = i + 1; j < length && ((cpFlags[j] & CodePointFlags.GraphemeStart) == 0); j++)
                        {
                            ScriptCode next = scCodes[j];
                            if (next != ScriptCode.Inherited && next != ScriptCode.Common && next != ScriptCode.Unknown)
                            {
                                scCode = next;
                                flag = true;
                                break;
                            }
                        }
                    }
                    if (!flag)
                    {
                        // scCodes[i - 1] has already been resolved by this loop, so a resolved
                        // script spreads forward through ambiguous code points. Example: a Common
                        // digit right after a Latn letter, with no break opportunity after the
                        // letter and the same language, becomes Latn.
                        if (i > 0 && ((cpFlags[i - 1] & CodePointFlags.BreakAfterMask) == 0) &&
                            formats[i - 1].Language == lang)
                        {
                            scCode = scCodes[i - 1];
                            flag = true;
                        }
                        else if (hasDefiniteScript)
                        {
                            // The walk stops before the first j that has a break opportunity after
                            // j - 1 or a different language, so the script is borrowed only from
                            // the same unbroken stretch.
                            for (int j = i + 1; j < length && ((cpFlags[j - 1] & CodePointFlags.BreakAfterMask) == 0) &&
                                formats[j].Language == lang; j++)
                            {
                                ScriptCode next = scCodes[j];
                                if (next != ScriptCode.Inherited && next != ScriptCode.Common && next != ScriptCode.Unknown)
                                {
                                    scCode = next;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!flag)
                    {
                        // Second round of the same checks without the break-opportunity condition,
                        // so only the language has to match.
                        if (i > 0 && formats[i - 1].Language == lang)
                        {
                            scCode = scCodes[i - 1];
                            flag = true;
                        }
                        else if (hasDefiniteScript)
                        {
                            for (int j = i + 1; j < length && formats[j].Language == lang; j++)
                            {
                                ScriptCode next = scCodes[j];
                                if (next != ScriptCode.Inherited && next != ScriptCode.Common && next != ScriptCode.Unknown)
                                {
                                    scCode = next;
                                    flag = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!flag)
                    {
                        // Last resort: the code point's own extensions, preferring Hani, then
                        // Deva, then the first listed; with no extensions it falls back to
                        // firstDefinite.
                        ScriptCode[] extCodes = UCDTables.ExtensionToScriptCodes(scExts[i]);
                        if (extCodes != null)
                        {
                            if (IsAllowedScript(ScriptCode.Hani, extCodes))
                            {
                                scCode = ScriptCode.Hani;
                            }
                            else if (IsAllowedScript(ScriptCode.Deva, extCodes))
                            {
                                scCode = ScriptCode.Deva;
                            }
                            else
                            {
                                scCode = extCodes[0];
                            }
                        }
                        else
                        {
                            scCode = firstDefinite;
                        }
                    }
                }

                scCodes[i] = scCode;

                // Code points after the cluster start take its script without being examined, so
                // each cluster ends up with a single script; the outer loop resumes at the next
                // grapheme start.
                for (i++; i < length && ((cpFlags[i] & CodePointFlags.GraphemeStart) == 0); i++)
                {
                    scCodes[i] = scCode;
                }
            }
        }

        /// <summary>
        /// Linear membership test; extCodes must not be null, and both callers check for null
        /// before calling.
        /// </summary>
        private static bool IsAllowedScript(ScriptCode sc, ScriptCode[] extCodes)
        {
            for (int i = 0; i < extCodes.Length; i++)
            {
                if (extCodes[i] == sc)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Converts each resolved script code into a script tag, passing _useOldScriptTags through
        /// to select which tag form is produced.
        /// </summary>
        private void ScriptCodesToTags()
        {
            ScriptTag[] scTags = _scTags;
            ScriptCode[] scCodes = _scCodes;

            int len = _cpCount;
            bool useOldTagSupplier = _useOldScriptTags;
            for (int i = 0; i < len; i++)
            {
                scTags[i] = TextFormat.ScriptTagFromCode(scCodes[i], useOldTagSupplier);
            }
        }

        /// <summary>
        /// Writes a format's explicit script tag, when it is not DFLT, over the converted one, so a
        /// script named in the format reaches the later lookups exactly as given.
        /// </summary>
        private void UpdateKnownScriptTags()
        {
            int len = _cpCount;
            TextFormat[] formats = _formats;
            ScriptTag[] scTags = _scTags;
            for (int i = 0; i < len; i++)
            {
                ScriptTag scTag = formats[i].Script;
                if (scTag != ScriptTag.DFLT)
                {
                    scTags[i] = scTag;
                }
            }
        }

        /// <summary>
        /// Builds one GlyphInfo per code point, except that a variation selector joins the glyph
        /// before it. Each glyph is stored in _clusterMap at its code point index and linked
        /// through PrevGlyph and NextGlyph, and _glyphCount ends as the number created. Flags mark
        /// where a new run, GSUB run or GPOS run starts and where GPOS context breaks, and a glyph
        /// starting a GSUB run carries its LangSysTable. Outside tab and inline-object data, code
        /// points within a grapheme cluster get the cluster start's format, level and tag written
        /// back into the arrays. Index 0 is read unchecked, so _cpCount must be at least 1.
        /// </summary>
        private void MapCodePointsToGlyphs()
        {
            TextFormat[] formats = _formats;
            int[] codePoints = _codePoints;
            ScriptTag[] scriptTags = _scTags;
            byte[] embeddingsLevels = _bdLevels;
            CodePointFlags[] cpFlags = _cpFlags;

            int cp = codePoints[0];
            CodePointFlags cpf = cpFlags[0];
            // Tabs and inline objects are not shaped: they get no LangSysTable and skip
            // UpdateGlyphClass.
            bool sidewaysData = (cpf & (CodePointFlags.Tabulation | CodePointFlags.InlineObject)) != 0;
            TextFormat format = formats[0];
            ScriptTag scTag = scriptTags[0];

            // GSub
            LangSysTable langSys = null;
            if (!sidewaysData)
            {
                langSys = GetGSubLangSys(format, scTag);
            }

            // The first glyph opens every kind of run and breaks GPOS context, since nothing
            // precedes it.
            GlyphInfo prevGlyph = new GlyphInfo
            {
                CodePointIndex = 0,
                BidiLevel = embeddingsLevels[0],
                Flags = GlyphFlags.ClusterStart
                    | GlyphFlags.RunStart
                    | GlyphFlags.GSubRunStart
                    | GlyphFlags.GPosRunStart
                    | GlyphFlags.BreakGPosContext,
                LangSys = langSys
            };

            if ((cpf & CodePointFlags.Tabulation) != 0)
            {
                // A tab is given the glyph index of the space character and flagged so that it has
                // no advance of its own.
                prevGlyph.GlyphIndex = GetMetrics(' ', _verticalDirection).Index;
                prevGlyph.Flags |= GlyphFlags.IsTab | GlyphFlags.NoAdvance;
            }

            byte bidiLevel = prevGlyph.BidiLevel;

            GlyphClassDef[] classDefs = _classDefs;
            GlyphInfo groupedGlyph = null;
            bool appliedGsub = false;
            if (!sidewaysData)
            {
                UpdateGlyphClass(classDefs, prevGlyph, this, cp, ref groupedGlyph, ref appliedGsub);
            }

            // forceBreakPos is read from the current code point but applied at the next one: a
            // mandatory break after a code point starts every kind of run at the following
            // grapheme.
            bool forceBreakPos = (cpf & CodePointFlags.BreakAfterMask) == CodePointFlags.MustBreak;
            // Tracks whether the current code point is drawn sideways; a change in this value
            // starts a new GSUB run.
            bool sideways = (cpf & CodePointFlags.SidewaysIfNotTransformed) == CodePointFlags.Sideways;

            _clusterMap[0] = prevGlyph;
            _glyphCount = 1;
            for (int i = 1; i < _cpCount; i++)
            {
                cp = codePoints[i];
                cpf = cpFlags[i];

                bool prevSideways = sidewaysData;
                sidewaysData = (cpf & (CodePointFlags.Tabulation | CodePointFlags.InlineObject)) != 0;

                // Variation selectors take the else branch and share the previous glyph, while
                // every other code point gets a new glyph.
                if (!IsVariationSelector(cp))
                {
                    bool nextRunForGSub = false;
                    bool nextRunForGPos = false;
                    bool breakGPosContext = false;
                    bool nextRun = false;

                    // Entering or leaving tab or inline-object data starts every kind of run and
                    // reloads the format. The LangSysTable is reloaded too when the new code point
                    // is ordinary text.
                    if (prevSideways | sidewaysData)
                    {
                        nextRunForGSub = true;
                        nextRunForGPos = true;
                        breakGPosContext = true;
                        nextRun = true;

                        format = formats[i];
                        langSys = null;
                        if (!sidewaysData)
                        {
                            classDefs = _classDefs;
                            scTag = scriptTags[i];
                            langSys = GetGSubLangSys(format, scTag);
                        }
                    }
                    else if ((cpf & CodePointFlags.GraphemeStart) == 0)
                    {   // inherit from previous code points
                        // Overwriting the level here means a code point inside a cluster never
                        // differs in level from the cluster start, so the level check below cannot
                        // split a cluster; the format and tag are unified in the same way.
                        formats[i] = format;
                        embeddingsLevels[i] = bidiLevel;
                        scriptTags[i] = scTag;
                    }
                    else
                    {   // new grapheme
                        TextFormat next = formats[i];
                        ScriptTag nextScTag = scriptTags[i];
                        // The LangSysTable is looked up again only if the script, font or language
                        // changed; other format differences keep the current one.
                        bool sameFormat = format == next;
                        if (!sameFormat || scTag != nextScTag)
                        {
                            LangSysTable nextLangSys = langSys;
                            if (scTag != nextScTag || format.Font != next.Font || format.Language != next.Language)
                            {
                                nextLangSys = GetGSubLangSys(next, nextScTag);
                            }

                            if (!sameFormat)
                            {
                                // A change of font, size, transverse offset or style breaks GPOS
                                // context, which further down also starts a new run, GSUB run and
                                // GPOS run.
                                breakGPosContext = (format.Font != next.Font
                                    || format.FontSize != next.FontSize
                                    || format.FontSizeInGraphicUnits != next.FontSizeInGraphicUnits
                                    || format.TransverseOffset != next.TransverseOffset
                                    || format.FontStyle != next.FontStyle);

                                // A change of decoration, colour or line gap needs a new run and a
                                // new GSUB run, but leaves GPOS context unbroken.
                                if (format.TextDecorations != next.TextDecorations
                                    || format.ForeColor != next.ForeColor
                                    || format.BackColor != next.BackColor
                                    || !format.SameLineGap(next.LineGap))
                                {
                                    nextRunForGSub = true;
                                    nextRun = true;
                                }
                            }

                            if (breakGPosContext)
                            {
                                langSys = nextLangSys;
                                nextRunForGSub = true;
                                nextRunForGPos = true;
                                nextRun = true;
                            }
                            else
                            {
                                // Without a context break, a different LangSysTable needs only a
                                // new GSUB run, while different font features need new GSUB and
                                // GPOS runs but no new run.
                                if (langSys != nextLangSys)
                                {
                                    langSys = nextLangSys;
                                    nextRunForGSub = true;
                                }

                                if (!FontFeature.SameFeatures(format.FontFeatures, next.FontFeatures))
                                {
                                    nextRunForGSub = true;
                                    nextRunForGPos = true;
                                }
                            }

                            format = next;

                            classDefs = _classDefs;
                            scTag = nextScTag;
                        }

                        // A mandatory break after the previous code point starts every kind of run
                        // at this grapheme.
                        if (forceBreakPos)
                        {
                            nextRunForGSub = true;
                            nextRunForGPos = true;
                            breakGPosContext = true;
                            nextRun = true;
                        }
                    }

                    GlyphInfo nextGlyph = new GlyphInfo
                    {
                        CodePointIndex = i,
                        BidiLevel = embeddingsLevels[i],
                        Flags = GlyphFlags.ClusterStart
                    };

                    if ((cpf & CodePointFlags.Tabulation) != 0)
                    {
                        nextGlyph.GlyphIndex = GetMetrics(' ', false).Index;
                        nextGlyph.Flags |= GlyphFlags.IsTab | GlyphFlags.NoAdvance;
                    }

                    forceBreakPos = (cpf & CodePointFlags.BreakAfterMask) == CodePointFlags.MustBreak;

                    bool nextSideways = (cpf & CodePointFlags.SidewaysIfNotTransformed) == CodePointFlags.Sideways;
                    if (sideways != nextSideways)
                    {
                        sideways = nextSideways;

                        nextRunForGSub = true;
                    }

                    // A change of bidi level starts every kind of run, so no run mixes levels.
                    if (bidiLevel != nextGlyph.BidiLevel)
                    {
                        bidiLevel = nextGlyph.BidiLevel;
                        nextRunForGSub = true;
                        nextRunForGPos = true;
                        breakGPosContext = true;
                        nextRun = true;
                    }

                    // When UpdateGlyphClass returns true and the glyph does not start a GSUB run,
                    // the glyph is linked to a base. The base is the previous glyph, or that
                    // glyph's own base if the previous one is a mark, so a chain of marks all
                    // point to the same base. UpdateGlyphClass is still called for a glyph that
                    // starts a GSUB run; only the linking is skipped.
                    if (!sidewaysData && UpdateGlyphClass(classDefs, nextGlyph, this, cp, ref groupedGlyph, ref appliedGsub)
                        && !nextRunForGSub)
                    {
                        if (prevGlyph.MarkClass)
                        {
                            nextGlyph.BaseGlyph = prevGlyph.BaseGlyph;
                        }
                        else
                        {
                            nextGlyph.BaseGlyph = prevGlyph;
                        }
                    }

                    // Only glyphs that start a GSUB run carry a LangSysTable; the others leave it
                    // unset.
                    if (nextRunForGSub)
                    {
                        nextGlyph.Flags |= GlyphFlags.GSubRunStart;
                        nextGlyph.LangSys = langSys;
                    }

                    if (nextRunForGPos)
                    {
                        nextGlyph.Flags |= GlyphFlags.GPosRunStart;
                    }

                    if (breakGPosContext)
                    {
                        nextGlyph.Flags |= GlyphFlags.BreakGPosContext;
                    }

                    if (nextRun)
                    {
                        nextGlyph.Flags |= GlyphFlags.RunStart;
                    }

                    // _clusterMap maps each code point index to its glyph; for a variation
                    // selector it holds the same glyph as the code point before it.
                    _clusterMap[i] = nextGlyph;
                    prevGlyph.NextGlyph = nextGlyph;
                    nextGlyph.PrevGlyph = prevGlyph;

                    prevGlyph = nextGlyph;
                    _glyphCount++;
                }
                else
                {   // continues previous cluster
                    // A glyph may absorb one variation selector; a second selector in a row raises
                    // FormatException.
                    if (prevGlyph.ExtraCodePointCount > 0)
                        throw new FormatException("Repeated variation selector");

                    prevGlyph.ExtraCodePointCount = 1; // our VS fonts have only one glyph per cluster
                    _clusterMap[i] = prevGlyph;

                    // The selector takes the cluster's format, level and tag, keeping the arrays
                    // consistent with the glyph it joined.
                    formats[i] = format;
                    embeddingsLevels[i] = bidiLevel;
                    scriptTags[i] = scTag;
                }
            }
        }

        /// <summary>
        /// Chooses the GSUB LangSysTable for a format and script tag. It searches for the script
        /// table whose tag equals scTag, setting a DFLT table aside only when it is the first
        /// entry. With no match the DFLT table is used, and with neither the result is null. Inside
        /// the chosen script it returns the language system whose tag matches the format's
        /// language, comparing both after a cast to short, or else the script's DefaultLangSys.
        /// </summary>
        private LangSysTable GetGSubLangSys(TextFormat format, ScriptTag scTag)
        {
            ScriptTable foundScript = null;
            ScriptTable defaultScript = null;

            ScriptTable[] gsubScripts = _gsubScripts;
            if (gsubScripts != null && gsubScripts.Length > 0)
            {
                int i = 0;
                // A DFLT table in any later position is compared like any other tag and matches
                // only when scTag is DFLT.
                if (gsubScripts[0].Tag == ScriptTag.DFLT)
                {   // skip 'DFLT' script, handle it below
                    defaultScript = gsubScripts[0];
                    i = 1;
                }

                for (; i < gsubScripts.Length; i++)
                {
                    ScriptTable s = gsubScripts[i];
                    if (s.Tag == scTag)
                    {
                        foundScript = s;
                        break;
                    }
                }
            }

            if (foundScript == null)
            {
                if (defaultScript == null)
                    return null;

                foundScript = defaultScript;
            }

            FontSubSet.Language lang = format.Language;
            LangSysTable rv = null;

            foreach (LangSysTable l in foundScript.LangSysList)
            {
                if ((short)l.Tag == (short)lang)
                {
                    rv = l;
                    break;
                }
            }

            return rv ?? foundScript.DefaultLangSys;
        }
    }
}
