/*
 * Parses a list of mask symbols into literal and prompt tokens and applies text edits to them the
 * way a masked text box does. UpdateMask builds the tokens, handling case-forcing controls,
 * backslash escapes, culture-dependent literals and an optional custom prompt presenter.
 * ProcessTextChange places inserted, replaced or deleted symbols onto prompt slots, skipping
 * literals and shifting existing prompt values left or right when needed. Each change runs inside
 * an edit transaction opened on all tokens, so a failed placement or shift is rolled back and
 * reported as false. GetTextSymbols, GetIsValid and GetTextLength read the state back for display,
 * validation and cursor placement.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace C1.WPF
{
    internal class TokenizedMask
    {
        // Holds masking rules for text-entry prompt symbols
        private class PromptSymbolInfo
        {
            private readonly Func<string, bool> _matchDelegate;
            private readonly bool _isRequired;

            public PromptSymbolInfo(Func<string, bool> matchDelegate, bool isRequired)
            {
                _matchDelegate = matchDelegate;
                _isRequired = isRequired;
            }

            public Func<string, bool> MatchDelegate
            {
                get { return _matchDelegate; }
            }

            public bool IsRequired
            {
                get { return _isRequired; }
            }
        }

        // ReSharper disable InconsistentNaming
        private class PromptSymbolToMatchDelegateMap : Dictionary<string, PromptSymbolInfo>
        // ReSharper restore InconsistentNaming
        {
            public PromptSymbolToMatchDelegateMap()
            {}
        }

        // ReSharper disable InconsistentNaming
        private class ContextDependentLiteralToActualSymbolDelegateMap : Dictionary<string, Func<string, TokenizedMask, string>>
        // ReSharper restore InconsistentNaming
        {
            public ContextDependentLiteralToActualSymbolDelegateMap()
            {}
        }

        /// <summary>
        /// Outcome of offering one symbol to one token: matched or rejected, by a prompt or by a
        /// literal; ProcessTextChange and GetApplicableSymbolList branch on these.
        /// </summary>
        private enum SymbolMatchResult
        {
            MatchedPrompt,
            MatchedLiteral,
            InvalidPrompt,
            InvalidLiteral
        }

        /// <summary>
        /// Filled on first access. 0/9 take a digit, # a digit, + or -, L/? a letter, A/a a letter
        /// or digit, and &amp;/C any symbol. The first of each pair is required, which makes
        /// GetIsValid fail while that slot is empty.
        /// </summary>
        private TokenizedMask.PromptSymbolToMatchDelegateMap SymbolToMatchDelegateMap
        {
            get
            {
                if (_symbolToMatchDelegateMap.Count == 0)
                {
                    _symbolToMatchDelegateMap.Add("0", new PromptSymbolInfo(s => char.IsDigit(s, 0), true));
                    _symbolToMatchDelegateMap.Add("9", new PromptSymbolInfo(s => char.IsDigit(s, 0), false));
                    _symbolToMatchDelegateMap.Add("#", new PromptSymbolInfo(s => char.IsDigit(s, 0) || s == "+" || s == "-", false));
                    _symbolToMatchDelegateMap.Add("L", new PromptSymbolInfo(s => char.IsLetter(s, 0), true));
                    _symbolToMatchDelegateMap.Add("?", new PromptSymbolInfo(s => char.IsLetter(s, 0), false));
                    _symbolToMatchDelegateMap.Add("A", new PromptSymbolInfo(s => char.IsLetterOrDigit(s, 0), true));
                    _symbolToMatchDelegateMap.Add("a", new PromptSymbolInfo(s => char.IsLetterOrDigit(s, 0), false));
                    _symbolToMatchDelegateMap.Add("&", new PromptSymbolInfo(s => true, true));
                    _symbolToMatchDelegateMap.Add("C", new PromptSymbolInfo(s => true, false));
                }
                return _symbolToMatchDelegateMap;
            }
        }

        private readonly TokenizedMask.PromptSymbolToMatchDelegateMap _symbolToMatchDelegateMap = new TokenizedMask.PromptSymbolToMatchDelegateMap();
        private const string DefaultPromptPresenter = "_";

        /// <summary>
        /// Mask literals replaced at build time by the current culture's separators or currency
        /// symbol; a translation of several symbols becomes several literal tokens, and a backslash
        /// before one of these keys keeps it as typed.
        /// </summary>
        private readonly ContextDependentLiteralToActualSymbolDelegateMap _contextLiteralToValueDelegateMap = new ContextDependentLiteralToActualSymbolDelegateMap
            {
                { ".", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencyDecimalSeparator },
                { ",", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencyGroupSeparator },
                { ":", (symbol, ownerMask) => ownerMask.Culture.DateTimeFormat.TimeSeparator },
                { "/", (symbol, ownerMask) => ownerMask.Culture.DateTimeFormat.DateSeparator },
                { "$", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencySymbol }
            };

        private readonly MaskTokenCollection _tokens = new MaskTokenCollection();
        private string _promptPresenter = DefaultPromptPresenter;

        private CultureInfo _culture = null;

        /// <summary>
        /// Kept so UpdateCulture can rebuild the tokens from the same mask after a culture change.
        /// </summary>
        private IList<string> _maskSymbols = new List<string>();

        /// <summary>
        /// Falls back to CurrentCulture while unset; assigning a different instance rebuilds the
        /// literals through UpdateCulture.
        /// </summary>
        public CultureInfo Culture
        {
            get { return _culture ?? CultureInfo.CurrentCulture; }
            set
            {
                if (_culture != value)
                {
                    _culture = value;
                    UpdateCulture();
                }
            }
        }

        public MaskTokenCollection Tokens
        {
            get { return _tokens; }
        }

        public string PromptPresenter
        {
            get { return _promptPresenter; }
            set
            { 
                // Null or empty restores the default "_"; otherwise only the first entry of
                // CompositeTextUtils.ConvertToSymbolList(value) is kept.
                _promptPresenter = string.IsNullOrEmpty(value) ? DefaultPromptPresenter : CompositeTextUtils.ConvertToSymbolList(value)[0];
            }
        }

        public bool IsEmpty
        {
            get { return Tokens.Count == 0; }
        }

        public bool IsPromptSymbol(string symbol)
        {
            return SymbolToMatchDelegateMap.ContainsKey(symbol);
        }

        /// <summary>
        /// Only valid for symbols that IsPromptSymbol accepts; the dictionary indexer throws
        /// KeyNotFoundException for any other key.
        /// </summary>
        public bool IsRequiredPromptSymbol(string symbol)
        {
            return SymbolToMatchDelegateMap[symbol].IsRequired;
        }

        public bool IsContextDependentLiteral(string symbol)
        {
            return _contextLiteralToValueDelegateMap.ContainsKey(symbol);
        }

        public string TranslateContextDependentLiteral(string symbol)
        {
            Func<string, TokenizedMask, string> translator;
            // Symbols without a culture rule pass through unchanged.
            return _contextLiteralToValueDelegateMap.TryGetValue(symbol, out translator) ? translator(symbol, this) : symbol;
        }

        public bool IsControlSymbol(string symbol)
        {
            switch (symbol)
            {
                case "<":
                case ">":
                case "|":
                return true;
            }
            return false;
        }

        public bool IsCustomPromptMarker(string symbol)
        {
            return symbol == ";";
        }

        /// <summary>
        /// Typing the presenter or a space into a prompt slot clears it rather than storing a
        /// value.
        /// </summary>
        public bool IsResetSymbol(string symbol)
        {
            return symbol == PromptPresenter || symbol == " ";
        }

        /// <summary>
        /// Rebuilds every token from maskSymbols. With tryToKeepContent, the filled prompt values
        /// are captured first (no literals, no empty slots) and replayed from offset 0, so they
        /// flow into the new prompt slots where their match delegates allow.
        /// </summary>
        public void UpdateMask(IList<string> maskSymbols, bool tryToKeepContent)
        {
            _maskSymbols = maskSymbols;

            IList<string> textSymbols = null;
            if (tryToKeepContent)
                textSymbols = GetTextSymbols(MaskFormat.ExcludePromptAndLiterals);

            Tokens.Clear();

            // Null means no forcing, false follows "<" (lower case) and true follows ">" (upper
            // case), while "|" turns forcing off. Each prompt token takes the value that is
            // current when it is created.
            bool? caseForce = null;
            // Set by a backslash; the next symbol then becomes a literal as is, even if it is a
            // prompt, control or culture symbol.
            bool literalModeFlag = false;
            for (int i = 0; i < maskSymbols.Count; i++)
            {
                string currSymbol = maskSymbols[i];

                bool creatingLiteralToken = true;
                if (!literalModeFlag)
                {
                    if (IsPromptSymbol(currSymbol))
                    {
                        PromptToken promptToken = new PromptToken(this, currSymbol, caseForce);
                        Tokens.Add(promptToken);

                        creatingLiteralToken = false;
                    }
                    else if (IsControlSymbol(currSymbol))
                    {
                        switch (currSymbol)
                        {
                            case "<":
                            caseForce = false;
                            break;
                            case ">":
                            caseForce = true;
                            break;
                            default:
                            Debug.Assert(currSymbol == "|");
                            caseForce = null;
                            break;
                        }

                        creatingLiteralToken = false;
                    }
                    else if (IsCustomPromptMarker(currSymbol) && i == maskSymbols.Count - 2)
                    {
                        // A ";" counts as the presenter marker only as the second-to-last symbol,
                        // e.g. mask "000;*" gives three prompts shown as "*". The loop stops here,
                        // so the presenter adds no token; anywhere else ";" falls through to a
                        // literal.
                        PromptPresenter = maskSymbols[i + 1];
                        break;
                    }
                }

                if (creatingLiteralToken)
                {
                    // A trailing backslash with nothing after it produces no token; a doubled
                    // backslash becomes one literal backslash.
                    if (!literalModeFlag && currSymbol == "\\")
                        literalModeFlag = true;
                    else
                    {
                        string sourceSymbols = literalModeFlag ? currSymbol : TranslateContextDependentLiteral(currSymbol);
                        IList<string> sourceSymbolList = CompositeTextUtils.ConvertToSymbolList(sourceSymbols);

                        for (int k = 0; k < sourceSymbolList.Count; k++)
                        {
                            LiteralToken literalToken = new LiteralToken(this, sourceSymbolList[k]);
                            Tokens.Add(literalToken);
                        }

                        literalModeFlag = false;
                    }
                }
            }

            if (tryToKeepContent)
            {
                int cursorPosition;
                // Replays the captured symbols as a pure insertion (no replaced symbols, no
                // deletion), which runs ProcessTextChange in shift mode.
                ProcessTextChange(0, null, textSymbols, 0, false, out cursorPosition);
            }
        }

        /// <summary>
        /// offset is a token index. replacedSymbols then addedSymbols are placed from there, and
        /// the replaced count plus deletedSymbolsCount sets how many tokens the change covers.
        /// Returns true when the change is committed; cursorPosition is then the character length
        /// of the text before the token where processing stopped, and -1 on rollback.
        /// </summary>
        public bool ProcessTextChange(int offset, IList<string> replacedSymbols, IList<string> addedSymbols, int deletedSymbolsCount, bool emulateReplace, out int cursorPosition)
        {
            cursorPosition = -1;

            int addLength = addedSymbols != null ? addedSymbols.Count : 0;
            Debug.Assert(addLength <= 0 || deletedSymbolsCount <= 0);

            var replaceLength = replacedSymbols != null ? replacedSymbols.Count : 0;
            int maskLength = Tokens.Count;
            var applicableAllSymbolsFlag = false;

            //merge symbols
            var mergedSymbols = new List<string>(replaceLength + addLength);
            if (replaceLength > 0)
                mergedSymbols.AddRange(replacedSymbols);
            if (addLength > 0)
                mergedSymbols.AddRange(addedSymbols);
            IList<string> srcSymbols = mergedSymbols;
            int srcLen = srcSymbols.Count;

            // emulateReplace starts in overwrite mode even without replaced symbols, and blanks
            // rather than removes the rest of the covered range.
            bool hasApplicableSymbol = emulateReplace;

            // Opens the transaction on every token; from here Value writes only change proposed
            // values until EndEdit or CancelEdit in the finally block.
            BeginEdit();
            try
            {
                int currOffset = offset;
                int symIdx = 0;
                // Number of tokens from offset that the change overwrites or removes.
                int insertCount = replaceLength + deletedSymbolsCount;
                bool fAppliedAnything = false;

                if (srcLen > 0) 
                {
                    // true (shift mode) for a pure insertion, so typed symbols push existing
                    // values right; null (overwrite mode) when replacing or emulating replace;
                    // false once the single allowed shift has been done.
                    bool? fShiftSymbols = !((replaceLength > 0) || hasApplicableSymbol) ? true : (bool?)null;
                    while (symIdx < srcSymbols.Count && !applicableAllSymbolsFlag && currOffset < maskLength)
                    {
                        var currSymbol = srcSymbols.ElementAt(symIdx);

                        var tokenIdx = currOffset; 

                        int actualTokenIdx;
                        // If tokenIdx is a literal that rejects the symbol, the next prompt to its
                        // right is tried and actualTokenIdx points there.
                        var matchResult = CanApplySymbolToTokenWithSkip(currSymbol, tokenIdx, out actualTokenIdx);

                        switch (matchResult)
                        {
                            // No prompt remains to the right, so the literal is passed over and
                            // the same symbol is tried on the next token.
                            case SymbolMatchResult.InvalidLiteral://skip
                                ++currOffset;
                                break;
                            // The symbol fits no slot: it is dropped and scanning resumes at the
                            // prompt that rejected it.
                            case SymbolMatchResult.InvalidPrompt:
                                currOffset = actualTokenIdx;
                                ++symIdx;
                                break;
                            case SymbolMatchResult.MatchedPrompt: 

                                if (!fShiftSymbols.HasValue)
                                {//insert/replace/add
                                    var currToken = (PromptToken)Tokens[actualTokenIdx];

                                    // When a literal was skipped, this pass only moves currOffset
                                    // to the prompt; the next pass writes there with tokenIdx
                                    // equal to actualTokenIdx.
                                    if (actualTokenIdx == tokenIdx)
                                    {
                                        currToken.Value = currSymbol;
                                        fAppliedAnything = true;

                                        ++currOffset;
                                        ++symIdx;
                                    }
                                    else
                                        currOffset = actualTokenIdx;
                                }
                                else
                                {//shift/delete
                                    var currToken = (PromptToken)Tokens[actualTokenIdx];
                                    
                                    // The first time an insertion lands on a filled slot, room is
                                    // made once. The remaining symbols are cut to what the empty
                                    // prompt slots after it can hold, and the values from this
                                    // slot on move right by that count. With no empty slot after
                                    // it, or a failed shift, the change is marked for rollback.
                                    if (!currToken.IsEmpty && fShiftSymbols.Value)
                                    {
                                        fShiftSymbols = false;

                                        var trailingBlankTokensCount = CalcTrailingBlankTokens(actualTokenIdx + 1);
                                        srcSymbols = GetApplicableSymbolList(srcSymbols, symIdx, actualTokenIdx, trailingBlankTokensCount);
                                        symIdx = 0;

                                        // E.g. tokens 1,2,-,_,_ (prompts at 0,1,3,4) with "9"
                                        // inserted at 0: there are two empty slots,
                                        // ShiftSymbols(0, 1) gives 1,1,-,2,_, then slot 0 gets 9,
                                        // giving 9,1,-,2,_.
                                        applicableAllSymbolsFlag = (trailingBlankTokensCount == 0) || !ShiftSymbols(actualTokenIdx, srcSymbols.Count);
                                    }

                                    currToken.Value = currSymbol;
                                    fAppliedAnything = true;

                                    ++symIdx;
                                    currOffset = actualTokenIdx + 1;
                                }
                                break;
                            // A typed symbol equal to the literal is consumed by it, e.g. typing
                            // "-" over a "-" literal.
                            case SymbolMatchResult.MatchedLiteral: 
                                ++symIdx;
                                ++currOffset;
                                break;
                            default:
                                Debug.Assert(false);
                                break;
                        }

                        // Once overwriting has covered insertCount tokens, further symbols switch
                        // to shift mode, so text longer than the range it replaces is inserted
                        // instead of overwriting slots past it.
                        if (!emulateReplace && currOffset - offset >= insertCount && !fShiftSymbols.HasValue)
                        {//replace
                            fShiftSymbols = true;
                        }

                    }
                }

                if (!applicableAllSymbolsFlag)
                {
                    // Converts the token index where processing stopped into a character position,
                    // since an output symbol can be longer than one character.
                    cursorPosition = GetTextLength(currOffset);

                    // Covered tokens that no symbol reached; negative when more tokens were
                    // written than were covered.
                    var deleteCount = insertCount - (currOffset - offset);

                    // Pure insertions and deletions count as applied; a replace that placed
                    // nothing is rolled back instead of deleting the range.
                    fAppliedAnything |= (replaceLength == 0);
                    if (deleteCount > 0 && fAppliedAnything)
                    {
                        var end = Math.Min(currOffset + deleteCount, maskLength);

                        // Emulated replace only blanks the remaining covered prompts and keeps
                        // every other value in place.
                        if (emulateReplace)
                        {
                            for (int i = currOffset; i < end; i++)
                            {
                                if (!Tokens[i].IsLiteral)
                                    ((PromptToken) Tokens[i]).ClearValue();
                            }
                        }
                        else
                        {
                            // Literals in the range are not removed, so only prompt slots count
                            // toward the left shift. E.g. deleting one symbol at 0 from 1,2,-,3,4
                            // gives 2,3,-,4,_.
                            for (int i = currOffset; i < end; i++)
                            {
                                if (Tokens[i].IsLiteral)
                                    --deleteCount;
                            }
                            applicableAllSymbolsFlag = !ShiftSymbols(currOffset, -deleteCount);
                        }
                    }
                }

                // Nothing placed by a replace also means rollback.
                applicableAllSymbolsFlag |= !fAppliedAnything;
            }
            finally
            {
                // Rollback leaves every committed value as it was before the call.
                if (applicableAllSymbolsFlag)
                {
                    cursorPosition = -1;
                    CancelEdit();
                }
                else
                    EndEdit();
            }

            return !applicableAllSymbolsFlag;
        }

        public IList<string> GetTextSymbols()
        {
            return GetTextSymbols(MaskFormat.IncludePromptAndLiterals, false);
        }

        public IList<string> GetTextSymbols(MaskFormat maskFormat)
        {
            return GetTextSymbols(maskFormat, false);
        }

        /// <summary>
        /// Filled prompts are always included. IncludePromptAndLiterals adds literals and empty
        /// prompts, IncludeLiterals adds literals only, IncludePrompt adds empty prompts only, and
        /// other formats give just the filled values. Empty prompts read as the presenter, or as a
        /// space with promptsAsSpaces.
        /// </summary>
        public IList<string> GetTextSymbols(MaskFormat maskFormat, bool promptsAsSpaces)
        {
            bool includePrankAndLiterals = maskFormat == MaskFormat.IncludePromptAndLiterals;
            bool includeLiterals = maskFormat == MaskFormat.IncludeLiterals;

            bool includeLiterasl = includeLiterals || includePrankAndLiterals;
            bool includePrompts = maskFormat == MaskFormat.IncludePrompt || includePrankAndLiterals;
            var symbols = new List<string>(Tokens.Count);
            for (int i = 0; i < Tokens.Count; i++)
            {
                bool includeToken;
                bool isEmptyPatternSymbol = false;
                var token = Tokens[i];
                if (token.IsLiteral)
                {
                    includeToken = includeLiterasl;
                }
                else
                {
                    isEmptyPatternSymbol = ((PromptToken)token).IsEmpty;
                    includeToken = (!isEmptyPatternSymbol || includePrompts);
                }

                if (includeToken)
                    symbols.Add(isEmptyPatternSymbol && promptsAsSpaces ? " " : token.OutputSymbol);
            }

            return symbols;
        }

        /// <summary>
        /// Returns false at the first empty required prompt slot; empty optional slots and literals
        /// do not fail it.
        /// </summary>
        public bool GetIsValid()
        {
            for (int i = 0; i < Tokens.Count; i++)
            {
                var patternToken = Tokens[i] as PromptToken;
                if (patternToken != null && patternToken.IsEmpty && IsRequiredPromptSymbol(patternToken.OriginalSymbol))
                    return false;
            }

            return true;
        }

        internal Func<string, bool> GetMatchPromptDelegate(string promptSymbol)
        {
            return SymbolToMatchDelegateMap[promptSymbol].MatchDelegate;
        }

        private void BeginEdit()
        {
            foreach (var ownerMask in Tokens)
                ownerMask.BeginEdit();
        }

        private void EndEdit()
        {
            foreach (var ownerMask in Tokens)
                ownerMask.EndEdit();
        }

        private void CancelEdit()
        {
            foreach (var ownerMask in Tokens)
                ownerMask.CancelEdit();
        }

        /// <summary>
        /// Lets the token decide the match, and reports the outcome together with whether the token
        /// is a literal.
        /// </summary>
        private SymbolMatchResult CanApplySymbolToToken(string symbol, MaskToken token)
        {
            if (token.MatchSymbol(symbol))
                return token.IsLiteral ? SymbolMatchResult.MatchedLiteral : SymbolMatchResult.MatchedPrompt;
            return token.IsLiteral ? SymbolMatchResult.InvalidLiteral : SymbolMatchResult.InvalidPrompt;
        }

        /// <summary>
        /// Moves prompt values by shift prompt slots, skipping literals, and returns false when the
        /// move cannot be made, which makes the caller roll back. A positive shift pushes values at
        /// or after offset toward the end; a negative one pulls later values left onto the slots
        /// starting at offset and blanks the freed slots at the end.
        /// </summary>
        private bool ShiftSymbols(int offset, int shift)
        {
            if (shift == 0)
                return true;

            bool ret;
            if (shift > 0)
            {//[offset, end of the mask);
                // Walks shift+1 prompts leftward from the end: the first shift of them must be
                // empty and not before offset, and the last one holds the first value to move.
                var toApplyTokenIdx = Tokens.Count - 1;
                int tokenIdx = toApplyTokenIdx + 1;
                for(int i = 0; i <= shift; i++)
                {
                    tokenIdx = FindNextPrompt(tokenIdx, false);
                    if (tokenIdx < 0)
                    {
                        ret = false;
                        return ret;
                    }

                    if (i == 0)
                        toApplyTokenIdx = tokenIdx;

                    var token = (PromptToken)Tokens[tokenIdx];
                    if (i != shift && (!token.IsEmpty || tokenIdx < offset))
                    {
                        ret = false;
                        return ret;
                    }
                }

                var currTokenIdx = tokenIdx;
                var trgTokenIdx = toApplyTokenIdx;
                // Copies each value from its source slot to the slot shift prompts to its right,
                // working leftward so nothing is overwritten before it is read. A value the
                // target's delegate rejects, e.g. a letter moving onto a digit-only slot, fails
                // the shift.
                while(currTokenIdx >= offset)
                {
                    var trgToken = (PromptToken)Tokens[trgTokenIdx];
                    var currToken = (PromptToken)Tokens[currTokenIdx];
                    if (currToken.IsEmpty)
                        trgToken.ClearValue();
                    else
                    {
                        var symbolToApply = currToken.Value;
                        if (CanApplySymbolToToken(symbolToApply, trgToken) == SymbolMatchResult.MatchedPrompt)
                            trgToken.Value = symbolToApply;
                        else
                        {
                            ret = false;
                            return ret;
                        }
                    }

                    trgTokenIdx = FindNextPrompt(trgTokenIdx, false);
                    currTokenIdx = FindNextPrompt(currTokenIdx, false);
                }
            }
            else
            {//(0, offset)
                // Finds the first shift prompts from offset, whose values are dropped.
                // currTokenIdx is the first of them, and tokenIdx ends on the prompt after them,
                // which becomes the first source, or -1 when none remains.
                shift = -shift;
                var currTokenIdx = offset;
                var tokenIdx = currTokenIdx - 1;
                for (int i = 0; i < shift; i++)
                {
                    tokenIdx = FindNextPrompt(tokenIdx, true);
                    if (tokenIdx < 0)
                    {//out of mask
                        ret = false;
                        return ret;
                    }

                    if (i == 0)
                        currTokenIdx = tokenIdx;

                    var token = (PromptToken) Tokens[tokenIdx];
                }
                tokenIdx = FindNextPrompt(tokenIdx, true);

                var inTokenIdx = tokenIdx;
                var toTokenIdx = currTokenIdx;

                // Copies values leftward slot by slot; once the sources run out, the remaining
                // target slots are cleared.
                while (toTokenIdx >= 0)
                {
                    var toToken = (PromptToken)Tokens[toTokenIdx];
                    if (inTokenIdx < 0)
                        toToken.ClearValue();
                    else
                    {
                        var inToken = (PromptToken)Tokens[inTokenIdx];
                        if (inToken.IsEmpty)
                            toToken.ClearValue();
                        else
                        {
                            var symbolToApply = inToken.Value;
                            if (CanApplySymbolToToken(symbolToApply, toToken) == SymbolMatchResult.MatchedPrompt)
                                toToken.Value = symbolToApply;
                            else
                            {
                                ret = false;
                                return ret;
                            }
                        }
                        inTokenIdx = FindNextPrompt(inTokenIdx, true);
                    }

                    toTokenIdx = FindNextPrompt(toTokenIdx, true);
                }
            }

            return true;
        }

        /// <summary>
        /// Scans from the slot next to offset, excluding offset itself: upward when toTheRight is
        /// true, downward otherwise. Returns -1 if no prompt is found. offset is clamped to [-1,
        /// Tokens.Count], so -1 or Count starts a scan from either end.
        /// </summary>
        private int FindNextPrompt(int offset, bool toTheRight)
        {
            var maskLength = Tokens.Count;
            if (offset < -1)
                offset = -1;
            else if(offset > maskLength)
                offset = maskLength; 

            int step, limit, startTokenIdx;
            if (toTheRight)
            {
                step = 1;
                startTokenIdx = offset + 1;
                limit = maskLength;
            }
            else 
            {
                step = -1;
                startTokenIdx = offset - 1;
                limit = -1;
            }

            for (int i = startTokenIdx; i != limit; i += step)
            {
                if (!Tokens[i].IsLiteral)
                    return i;
            }
            return -1;
        }

        private SymbolMatchResult CanApplySymbolToTokenWithSkip(string symbol, int tokenIdx, out int actualTokenIdx)
        {
            var currToken = Tokens[tokenIdx];
            SymbolMatchResult retVal = CanApplySymbolToToken(symbol, currToken);
            actualTokenIdx = tokenIdx;
            if (retVal == SymbolMatchResult.InvalidLiteral)
            {
                var rightPrompt = FindNextPrompt(tokenIdx, true);
                if (rightPrompt >= 0)
                {
                    retVal = CanApplySymbolToToken(symbol, Tokens[rightPrompt]);
                    actualTokenIdx = rightPrompt;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Dry-runs placement from tokenIdx, keeping symbols that land on a prompt or equal a
        /// literal and dropping rejected ones. Stops once promptCount prompts are filled, so the
        /// result fits the empty slots available for a shift.
        /// </summary>
        private IList<string> GetApplicableSymbolList(IList<string> symbols, int symbolIdx, int tokenIdx, int promptCount)
        {
            var retVal = new List<string>(symbols.Count);

            for (int j = symbolIdx, i = tokenIdx; j < symbols.Count && i < Tokens.Count && promptCount > 0; j++)
            {
                var currSymbol = symbols[j];

                int actualTokenIdx;
                var matchResult = CanApplySymbolToTokenWithSkip(currSymbol, i, out actualTokenIdx);

                bool addSymbol = true;
                switch (matchResult)
                {
                    case SymbolMatchResult.MatchedPrompt:
                    --promptCount;
                    break;
                    case SymbolMatchResult.MatchedLiteral:
                    break;
                    default:
                    addSymbol = false;
                    break;
                }

                if (addSymbol)
                {
                    retVal.Add(currSymbol);
                    i = actualTokenIdx + 1;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Counts every empty prompt at or after mostLeftIdx, not only a contiguous run at the end.
        /// </summary>
        private int CalcTrailingBlankTokens(int mostLeftIdx)
        {
            var count = 0;
            for (int i = Math.Max(mostLeftIdx, 0); i <= (Tokens.Count - 1); i++)
            {
                var patternToken = Tokens[i] as PromptToken;
                if (patternToken != null && patternToken.IsEmpty)
                    ++count;
            }
            return count;
        }

        private int GetTextLength(int tokenCount)
        {
            int length = 0;
            for (int i = 0; i < tokenCount; i++)
                length += Tokens[i].OutputSymbol.Length;

            return length;
        }

        /// <summary>
        /// A mask with no literals is left as is. Otherwise the tokens are rebuilt from
        /// _maskSymbols, and the committed prompt values are copied back in order. Culture does not
        /// change which symbols are prompts, so each value returns to its slot and is stored again
        /// under the new culture's case rules.
        /// </summary>
        private void UpdateCulture()
        {
            if (IsEmpty)
                return;

            CultureInfo newCulture = Culture;

            var oldPromptTokens = new List<PromptToken>(Tokens.Count);
            for (int i = 0; i < Tokens.Count; i++)
            { 
                var patternToken = Tokens[i] as PromptToken;
                if (patternToken != null)
                    oldPromptTokens.Add(patternToken);
            }

            if (oldPromptTokens.Count == Tokens.Count)
                return;

            UpdateMask(_maskSymbols, false);

            for (int i = 0, j = 0; i < Tokens.Count && j < oldPromptTokens.Count; i++)
            {
                var currPromptToken = Tokens[i] as PromptToken;
                if (currPromptToken != null)
                {
                    var oldPromptToken = oldPromptTokens[j];
                    if (!oldPromptToken.IsEmpty)
                        currPromptToken.Value = oldPromptToken.Value;
                    ++j;
                }
            }
        }
    }
}
