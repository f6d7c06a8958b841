/*
 * Parses mask symbols into an ordered list of literal and prompt tokens, then applies text edits
 * to them. UpdateMask turns known prompt symbols into PromptTokens and uses "<", ">" and "|" to
 * set their case mode. A backslash escapes, a final ";" pair sets the presenter, and every other
 * symbol becomes a culture-translated literal. ProcessTextChange opens an edit on all tokens,
 * matches incoming symbols while skipping literals, shifts prompt values to insert or close gaps,
 * then commits or cancels the whole edit. A Culture change re-parses the saved mask and restores
 * prompt values by position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Core;

namespace C1.UWP.Input
{
    /// <summary>
    /// Parses text with mask format and allows to work with the result tokens.
    /// </summary>
    internal class TokenizedMask
    {

        #region Public fields

        /// <summary>
        /// Gets the tokens that were parsed from mask string.
        /// </summary>
        public MaskTokenCollection Tokens
        {
            // The same collection instance is returned for the mask's lifetime; UpdateMask clears
            // and refills it, so holders of it see rebuilt tokens.
            get
            {
                return _tokens;
            }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        public CultureInfo Culture 
        {
            get 
            {
                // With no culture set, each read falls back to CultureInfo.CurrentCulture, so
                // context literals follow the thread culture at the time the mask is parsed.
                return _culture ?? CultureInfo.CurrentCulture;
            }
            set
            {
                // The mask is rebuilt only on an actual change; UpdateCulture re-translates the
                // culture-dependent literals and carries prompt values over.
                if (_culture != value)
                {
                    _culture = value;
                    UpdateCulture();
                }
            }
        }

        /// <summary>
        /// Gets or sets the char that will be shown for each empty prompt.
        /// </summary>
        public string PromptPresenter
        {
            get
            {
                return _promptPresenter;
            }
            set
            {
                // Null or empty restores "_". Otherwise only the first element of the list from
                // CompositeTextUtils.ConvertToSymbolList is kept. The presenter is both what an
                // empty prompt shows and the reset symbol that clears a prompt.
                _promptPresenter = string.IsNullOrEmpty(value) ? DefaultPromptPresenter : CompositeTextUtils.ConvertToSymbolList(value)[0];
            }
        }

        /// <summary>
        /// Gets a value indicating whether the mask is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Tokens.Count == 0;
            }
        }

        #endregion Public fields

        #region Public methods

        /// <summary>
        /// Determines whether specified symbol is a prompt symbol.
        /// </summary>
        /// <param name="symbol">Symbol to check.</param>
        /// <returns>True if the symbol is a prompt; otherwise, false.</returns>
        public bool IsPromptSymbol(string symbol)
        {
            return _symbolToMatchDelegateMap.ContainsKey(symbol);
        }

        /// <summary>
        /// Determines whether specified symbol is a required prompt symbol.
        /// </summary>
        /// <param name="symbol">Symbol to check.</param>
        /// <returns>True if the symbol is a required prompt; otherwise, false.</returns>
        public bool IsRequiredPromptSymbol(string symbol)
        {
            // Uses the dictionary indexer, so callers must first check IsPromptSymbol; any other
            // symbol throws KeyNotFoundException.
            return _symbolToMatchDelegateMap[symbol].IsRequired;
        }

        /// <summary>
        /// Determines whether the specified symbol is a context-dependent symbol.
        /// </summary>
        /// <param name="symbol">Symbol to check.</param>
        /// <returns>True if symbol is a context-dependent symbol; otherwise, false.</returns>
        public bool IsContextDependentLiteral(string symbol)
        {
            return _contextLiteralToValueDelegateMap.ContainsKey(symbol);
        }

        /// <summary>
        /// Translates the given context-dependent symbol to the actual context-independent one.
        /// </summary>
        /// <param name="symbol">Context-dependent symbol.</param>
        /// <returns>The actual context-independent symbol that corresponds to the given symbol.</returns>
        public string TranslateContextDependentLiteral(string symbol)
        {
            Func<string, TokenizedMask, string> translator;
            // Unknown symbols pass through unchanged; a known one is resolved against this mask's
            // Culture at call time.
            if (_contextLiteralToValueDelegateMap.TryGetValue(symbol, out translator))
                return translator(symbol, this);
            return symbol;
        }

        /// <summary>
        /// Determines whether specified symbol is a control symbol.
        /// </summary>
        /// <param name="symbol">Symbol to check.</param>
        /// <returns>True if the symbol is a control symbol; otherwise, false.</returns>
        public bool IsControlSymbol(string symbol)
        {
            return symbol == "<" || symbol == ">" || symbol == "|";
        }

        /// <summary>
        /// Determines whether specified symbol is a custom prompt marker
        /// </summary>
        /// <param name="symbol">Symbol to check.</param>
        /// <returns>True if the symbol is a marker; otherwise, false.</returns>
        public bool IsCustomPromptMarker(string symbol)
        {
            return symbol == ";";
        }

        /// <summary>
        /// Determines whether a specified symbol is a prompt presenter ('_' by default or as set in mask).
        /// </summary>
        /// <param name="symbol">Symbol to check.</param>
        /// <returns>True if the symbol is a prompt presenter; otherwise, false.</returns>
        public bool IsResetSymbol(string symbol)
        {
            // The comparison uses the current presenter, so changing PromptPresenter changes which
            // typed symbol clears a prompt.
            return symbol == PromptPresenter;
        }

        /// <summary>
        /// Updates the mask to depict the specified symbols.
        /// </summary>
        /// <param name="maskSymbols">Symbols to show in mask.</param>
        /// <param name="tryToKeepContent">A value that indicates whether to update content according to mask.</param>
        public void UpdateMask(IList<string> maskSymbols, bool tryToKeepContent)
        {
            // Stored so that UpdateCulture can re-parse the same symbols later.
            _maskSymbols = maskSymbols;
            IList<string> content = null;
            // Captured before Tokens.Clear: ExcludePromptAndLiterals yields only filled prompt
            // values, in order, which are re-applied from position 0 after the rebuild.
            if (tryToKeepContent)
                content = GetTextSymbols(MaskFormat.ExcludePromptAndLiterals);

            Tokens.Clear();
            // Case mode given to each following prompt: null keeps input as typed, false
            // lowercases, true uppercases.
            bool? isPromptSymbolUppercase = null;
            bool escaped = false;
            for (int i = 0; i < maskSymbols.Count; ++i)
            {
                var symbol = maskSymbols[i];
                var symbolIsLiteral = true;
                // An escaped symbol skips every special check below and always becomes a literal,
                // with no culture translation.
                if (!escaped)
                {
                    if (IsPromptSymbol(symbol))
                    {
                        PromptToken promptToken = new PromptToken(this, symbol, isPromptSymbolUppercase);
                        Tokens.Add(promptToken);
                        symbolIsLiteral = false;
                        continue;
                    }
                    else if (IsControlSymbol(symbol))
                    {
                        // Control symbols produce no token. Example: ">LL<L" gives two uppercasing
                        // prompts followed by one lowercasing prompt.
                        switch (symbol)
                        {
                            case "<":
                                isPromptSymbolUppercase = false;
                                break;
                            case ">":
                                isPromptSymbolUppercase = true;
                                break;
                            default:
                                isPromptSymbolUppercase = null;
                                break;
                        }

                        symbolIsLiteral = false;
                        continue;
                    }
                    else if (IsCustomPromptMarker(symbol) && i == (maskSymbols.Count - 2))
                    {
                        PromptPresenter = maskSymbols[i + 1];
                        break;
                    }
                }

                if (symbolIsLiteral)
                {
                    // An unescaped backslash produces no token and marks the next symbol as
                    // literal, so a backslash followed by "0" yields a literal "0" instead of a
                    // prompt.
                    if (!escaped && symbol == "\\")
                    {
                        escaped = true;
                        continue;
                    }

                    // Translation can return more than one symbol, for example a multi-character
                    // currency symbol for "$". One literal token is added per element of the split
                    // list.
                    var symbolList = CompositeTextUtils.ConvertToSymbolList(escaped ? symbol : TranslateContextDependentLiteral(symbol));
                    for (var j = 0; j < symbolList.Count; ++j)
                    {
                        var literalToken = new LiteralToken(this, symbolList[j]);
                        Tokens.Add(literalToken);
                    }

                    escaped = false;
                }
            }

            if (tryToKeepContent)
            {
                int pos;
                // Re-applies the saved values as an insertion at token 0 and discards the caret
                // result; values that fail the rules of the new prompts are skipped.
                ProcessTextChange(0, null, content, 0, false, out pos);
            }
        }

        /// <summary>
        /// Processes the specified change as a text change.
        /// </summary>
        /// <param name="offset">A zero-based index of the first symbol that was added or removed.</param>
        /// <param name="replacedSymbols">Symbols that were replaced.</param>
        /// <param name="addedSymbols">Symbols that were added.</param>
        /// <param name="deletedSymbolsCount">Number of symbols that were removed.</param>
        /// <param name="emulateReplace">Indicates whether to use replacement algorithm for deleted symbols.</param>
        /// <param name="cursorPosition">Output. A new position of carret, or -1 if the change was not applied.</param>
        /// <returns>True if the change was applied; otherwise, false.</returns>
        public bool ProcessTextChange(int offset, IList<string> replacedSymbols, IList<string> addedSymbols, int deletedSymbolsCount, bool emulateReplace, out int cursorPosition)
        {
            // -1 marks failure; finally restores it whenever the change is cancelled.
            cursorPosition = -1;

            int addedCount = addedSymbols != null ? addedSymbols.Count : 0;
            int replacedCount = replacedSymbols != null ? replacedSymbols.Count : 0;
            int maskLength = Tokens.Count;

            bool cancelChange = false;

            // Replaced symbols come first and added ones after them, so both are matched as one
            // run starting at offset.
            IList<string> symbols = new List<string>(replacedCount + addedCount);
            if (replacedCount > 0)
                ((List<string>)symbols).AddRange(replacedSymbols);
            if (addedCount > 0)
                ((List<string>)symbols).AddRange(addedSymbols);

            int symbolsCount = symbols.Count;

            bool doEmulateReplace = emulateReplace;
            // Puts every token in edit mode. All writes below go to proposed values, so CancelEdit
            // in finally discards them and a failed shift leaves the committed text untouched.
            BeginEdit();

            try
            {
                int tokenIdx = offset;
                int symbolIdx = 0;
                // Number of tokens from offset that the change covers; the part of this span the
                // input does not reach is deleted afterwards.
                int changeBoundary = replacedCount + deletedSymbolsCount;
                bool valueChanged = false;
                if (symbolsCount > 0)
                {
                    // null means overwrite in place (a replacement or emulateReplace). true means
                    // insert mode, which shifts existing values right on the first collision with
                    // a filled prompt. false records that this shift has already happened.
                    bool? canEmulateReplace = (replacedCount > 0 || doEmulateReplace) ? null : (bool?)true;
                    while (!cancelChange && symbolIdx < symbols.Count && tokenIdx < maskLength)
                    {
                        var symbol = symbols[symbolIdx];
                        var token = Tokens[tokenIdx];
                        int tempTokenIdx;
                        // Because of skipping, InvalidLiteral comes back only when no prompt lies
                        // to the right; the symbol is kept and the walk moves past literals until
                        // the mask ends.
                        switch (CanApplySymbolToTokenWithSkip(symbol, tokenIdx, out tempTokenIdx))
                        {
                            case SymbolMatchResult.InvalidLiteral:
                                ++tokenIdx;
                                break;
                            // The symbol fails the next prompt's rule and is dropped; tokenIdx
                            // moves onto that prompt, past any skipped literals, so the following
                            // symbol tries the same prompt.
                            case SymbolMatchResult.InvalidPrompt:
                                tokenIdx = tempTokenIdx;
                                ++symbolIdx;
                                break;
                            case SymbolMatchResult.MatchedPrompt:
                                {
                                    if (canEmulateReplace == null)
                                    {
                                        // If literals had to be skipped, only advance to the
                                        // prompt and retry the same symbol on the next pass, so
                                        // the boundary check below can switch to insert mode
                                        // first.
                                        if (tempTokenIdx != tokenIdx)
                                            tokenIdx = tempTokenIdx;
                                        else
                                        {
                                            ((PromptToken)token).Value = symbol;
                                            valueChanged = true;
                                            ++tokenIdx;
                                            ++symbolIdx;
                                        }
                                    }
                                    else
                                    {
                                        var actualToken = (PromptToken)Tokens[tempTokenIdx];
                                        // First collision with a filled prompt in insert mode. The
                                        // remaining symbols are trimmed to what the empty prompts
                                        // from here on can hold, and existing values shift right
                                        // by the number kept. The change is cancelled if no prompt
                                        // is empty or the shift fails.
                                        if (!actualToken.IsEmpty && canEmulateReplace.Value)
                                        {
                                            canEmulateReplace = false;
                                            var blanks = CalcTrailingBlankTokens(tempTokenIdx + 1);
                                            symbols = GetApplicableSymbolList(symbols, symbolIdx, tempTokenIdx, blanks);
                                            // From here symbols is the trimmed list; when any
                                            // empty prompt exists, its first element is the
                                            // current symbol.
                                            symbolIdx = 0;
                                            cancelChange = (blanks == 0 || !ShiftSymbols(tempTokenIdx, symbols.Count));
                                        }
                                        actualToken.Value = symbol;
                                        valueChanged = true;
                                        ++symbolIdx;
                                        tokenIdx = tempTokenIdx + 1;
                                    }
                                    break;
                                }
                            // The typed symbol equals the literal, e.g. typing "-" over a "-"
                            // separator, so both indexes advance without changing any value.
                            case SymbolMatchResult.MatchedLiteral:
                                ++symbolIdx;
                                ++tokenIdx;
                                break;
                        }

                        // Outside emulateReplace, once the walk passes the replaced or deleted
                        // span, any remaining input switches from overwriting to inserting.
                        if (!doEmulateReplace && tokenIdx - offset >= changeBoundary && canEmulateReplace == null)
                            canEmulateReplace = true;
                    }
                }

                if (!cancelChange)
                {
                    // The caret is measured in characters: the summed OutputSymbol lengths of all
                    // tokens before tokenIdx, so an empty prompt counts as the presenter's length.
                    cursorPosition = GetTextLength(tokenIdx);
                    // Part of the covered span the input did not reach; deleting 3 symbols with
                    // nothing added leaves deleteCount at 3.
                    var deleteCount = changeBoundary - (tokenIdx - offset);
                    // A change with nothing replaced counts as a change even if no value was
                    // written, so a pure deletion is not cancelled below.
                    valueChanged |= replacedCount == 0;
                    if (deleteCount > 0 && valueChanged)
                    {
                        var deleteBoundary = Math.Min(tokenIdx + deleteCount, maskLength);
                        // In replace mode, prompts in the deleted span are only emptied and no
                        // value moves.
                        if (emulateReplace)
                        {
                            for (var i = tokenIdx; i < deleteBoundary; ++i)
                            {
                                if (!Tokens[i].IsLiteral)
                                    ((PromptToken)Tokens[i]).ClearValue();
                            }
                        }
                        else
                        {
                            // Literals in the span cannot be removed, so only prompts count toward
                            // the left shift. Example: mask "00-00" holding "12-34", offset 1,
                            // three deleted symbols. The span holds one literal, so values shift
                            // left by 2 and the text becomes "14-__".
                            for (var i = tokenIdx; i < deleteBoundary; ++i)
                            {
                                if (Tokens[i].IsLiteral)
                                    --deleteCount;
                            }

                            cancelChange = !ShiftSymbols(tokenIdx, -deleteCount);
                        }
                    }
                }

                // An edit that changed no prompt value is reported as not applied.
                cancelChange |= !valueChanged;
            }
            finally
            {
                // Every path leaves edit mode: a cancelled change drops all proposed values, any
                // other commits them to each token.
                if (cancelChange)
                {
                    cursorPosition = -1;
                    CancelEdit();
                }
                else
                    EndEdit();
            }

            return !cancelChange;
        }

        /// <summary>
        /// Returns a new collection that contains all the prompts and literals, formatted with <see cref="MaskFormat.IncludePromptAndLiterals"/>.
        /// </summary>
        /// <returns>A new collection that contains all the prompts and literals, formatted with <see cref="MaskFormat.IncludePromptAndLiterals"/>.</returns>
        public IList<string> GetTextSymbols()
        {
            return GetTextSymbols(MaskFormat.IncludePromptAndLiterals, false);
        }

        /// <summary>
        /// Returns a new collection that contains all the prompts and literals, formatted according with the specified format.
        /// </summary>
        /// <param name="maskFormat">Format of the mask to take into account.</param>
        /// <returns>A new collection that contains all the prompts and literals, formatted according with the specified format.</returns>
        public IList<string> GetTextSymbols(MaskFormat maskFormat)
        {
            return GetTextSymbols(maskFormat, false);
        }

        /// <summary>
        /// Returns a new collection that contains all the prompts and literals, formatted according with the specified format.
        /// </summary>
        /// <param name="maskFormat">Format of the mask to take into account.</param>
        /// <param name="promptsAsSpaces">Whether prompts should be represented by a whitespace.</param>
        /// <returns>A new collection that contains all the prompts and literals, formatted according with the specified format.</returns>
        public IList<string> GetTextSymbols(MaskFormat maskFormat, bool promptsAsSpaces)
        {
            // Filled prompts are always included. Empty prompts are included only with
            // IncludePromptOnly or IncludePromptAndLiterals, and literals only with
            // IncludeLiterals or IncludePromptAndLiterals.
            var includePrompts = maskFormat == MaskFormat.IncludePromptOnly || maskFormat == MaskFormat.IncludePromptAndLiterals;
            var includeLiterals = maskFormat == MaskFormat.IncludeLiterals || maskFormat == MaskFormat.IncludePromptAndLiterals;
            var count = Tokens.Count;
            List<string> result = new List<string>(count);
            for (int i = 0; i < count; ++i)
            {
                bool required;
                bool isEmpty = false;
                MaskToken token = Tokens[i];
                if (token.IsLiteral)
                    required = includeLiterals;
                else
                {
                    isEmpty = ((PromptToken)token).IsEmpty;
                    required = !isEmpty || includePrompts;
                }

                if (required)
                    result.Add(isEmpty && promptsAsSpaces ? " " : token.OutputSymbol);
            }

            return result;
        }

        /// <summary>
        /// Determines whether current mask is valid, i.e. all the required prompts are set.
        /// </summary>
        /// <returns>True if the mask is valid; otherwise, false.</returns>
        public bool GetIsValid()
        {
            // Returns false on the first empty prompt whose symbol is required ("0", "L", "A" or
            // "&"); optional prompts may stay empty.
            for (int i = 0; i < Tokens.Count; i++)
            {
                PromptToken promptToken = Tokens[i] as PromptToken;
                if (promptToken != null && promptToken.IsEmpty && IsRequiredPromptSymbol(promptToken.OriginalSymbol))
                    return false;
            }

            return true;
        }

        #endregion Public methods

        #region Non-public

        internal Func<string, bool> GetMatchPromptDelegate(string promptSymbol)
        {
            // The indexer throws KeyNotFoundException for a non-prompt symbol; UpdateMask creates
            // PromptTokens only for symbols IsPromptSymbol accepts.
            return _symbolToMatchDelegateMap[promptSymbol].MatchDelegate;
        }

        /// <summary>
        /// Full-width characters are first folded to half-width, so a full-width "1" also counts.
        /// This helper and the next three serve only the "Ｚ" prompt rule.
        /// </summary>
        private static bool IsBinary(char c)
        {
            c = CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : c;
            return c == '0' || c == '1';
        }

        private static bool IsHex(char c)
        {
            c = CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : c;
            return (c >= 'A' && c <= 'F') || (c >= 'a' && c <= 'f') || CharHelper.IsDigit(c);
        }

        private static bool IsSymbol(char c)
        {
            return Char.IsSymbol(c) || Char.IsPunctuation(c);
        }

        private static bool IsNumberSymbol(char c)
        {
            c = CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : c;
            return CharHelper.IsDigit(c) || c == '+' || c == '-' || c == '$' || c == '%' || c == '\\' || c == ',' || c == '.';
        }

        /// <summary>
        /// Applies to every token; since MaskToken ignores a nested BeginEdit, calling this while
        /// an edit is already open changes nothing.
        /// </summary>
        private void BeginEdit()
        {
            foreach (var token in Tokens)
                token.BeginEdit();
        }

        private void EndEdit()
        {
            foreach (var token in Tokens)
                token.EndEdit();
        }
        
        private void CancelEdit()
        {
            foreach (var token in Tokens)
                token.CancelEdit();
        }

        /// <summary>
        /// Combines the token's own match rule and its kind into one of the four outcomes.
        /// </summary>
        private SymbolMatchResult CanApplySymbolToToken(string symbol, MaskToken token)
        {
            if (token.MatchSymbol(symbol))
                return token.IsLiteral ? SymbolMatchResult.MatchedLiteral : SymbolMatchResult.MatchedPrompt;

            return token.IsLiteral ? SymbolMatchResult.InvalidLiteral : SymbolMatchResult.InvalidPrompt;
        }

        /// <summary>
        /// Moves prompt values across prompts only, skipping literals. A positive shift moves
        /// values at or after offset toward the end; a negative one pulls later values back to
        /// offset. Returns false when there are too few prompts, when the end prompts that would be
        /// overwritten are filled, or when a moved value fails its new prompt's rule. Values moved
        /// before a failure stay proposed until the caller cancels.
        /// </summary>
        private bool ShiftSymbols(int offset, int shift)
        {
            if (shift == 0)
                return true;

            if (shift > 0)
            {
                int inSymIdx = Tokens.Count - 1;
                int outSymIdx = inSymIdx + 1;
                PromptToken inSym;
                // Walks left from the end over shift+1 prompts. The last shift of them must be
                // empty and at or after offset, and the final prompt reached is the last value to
                // move. Example: with shift 1 and an empty last prompt, the second-to-last prompt
                // is the first source.
                for (int i = 0; i <= shift; ++i)
                {
                    outSymIdx = FindNextPrompt(outSymIdx, false);
                    if (outSymIdx < 0) return false;
                    if (i == 0)
                        inSymIdx = outSymIdx;
                    inSym = (PromptToken)Tokens[outSymIdx];
                    if (i != shift && (!inSym.IsEmpty || outSymIdx < offset))
                        return false;
                }

                // Each source is copied into the prompt one step to its right, both moving
                // leftward until the source passes offset; an empty source empties its
                // destination.
                while (outSymIdx >= offset)
                {
                    PromptToken sym_in = (PromptToken)Tokens[inSymIdx];
                    PromptToken sym_out = (PromptToken)Tokens[outSymIdx];
                    if (sym_out.IsEmpty)
                        sym_in.ClearValue();
                    else
                    {
                        var symbol = sym_out.Value;
                        if (CanApplySymbolToToken(symbol, sym_in) == SymbolMatchResult.MatchedPrompt)
                            sym_in.Value = symbol;
                        else
                            return false;
                    }
                    outSymIdx = FindNextPrompt(outSymIdx, false);
                    inSymIdx = FindNextPrompt(inSymIdx, false);
                }
            }
            else
            {
                // The first prompt at or after offset is the first destination, and the source
                // starts shift prompts further right. Fewer than shift prompts from offset makes
                // the shift fail.
                shift = -shift;
                int inSymIdx = offset;
                int outSymIdx = inSymIdx - 1;

                for (int i = 0; i < shift; ++i)
                {
                    outSymIdx = FindNextPrompt(outSymIdx, true);
                    if (outSymIdx < 0)
                        return false;

                    if (i == 0)
                        inSymIdx = outSymIdx;

                    PromptToken inSym = (PromptToken)Tokens[outSymIdx];
                }

                outSymIdx = FindNextPrompt(outSymIdx, true);
                int tempInIdx = outSymIdx;

                // Destinations are filled left to right; once the sources run out (tempInIdx is
                // -1), the remaining prompts are cleared.
                while (inSymIdx >= 0)
                {
                    var inSym = (PromptToken)Tokens[inSymIdx];
                    if (tempInIdx < 0)
                        inSym.ClearValue();
                    else
                    {
                        var outSym = (PromptToken)Tokens[tempInIdx];
                        if (outSym.IsEmpty)
                            inSym.ClearValue();
                        else
                        {
                            var symbol = outSym.Value;
                            if (CanApplySymbolToToken(symbol, inSym) == SymbolMatchResult.MatchedPrompt)
                                inSym.Value = symbol;
                            else
                                return false;
                        }

                        tempInIdx = FindNextPrompt(tempInIdx, true);
                    }

                    inSymIdx = FindNextPrompt(inSymIdx, true);
                }
            }

            return true;
        }

        private int FindNextPrompt(int offset, bool toTheRight)
        {
            int count = Tokens.Count;
            // Clamping to [-1, count] lets callers pass -1 or count, so the scan begins at the
            // first or last token; the start index itself is never examined.
            if (offset < -1)
                offset = -1;
            else if (offset > count)
                offset = count;

            int step, offsetBoundary, idx;
            // When toTheRight is false, the scan runs toward index 0.
            if (toTheRight)
            {
                step = 1;
                idx = offset + 1;
                offsetBoundary = count;
            }
            else
            {
                step = -1;
                idx = offset - 1;
                offsetBoundary = -1;
            }

            for (var i = idx; i != offsetBoundary; i += step)
            {
                if (!Tokens[i].IsLiteral)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// If the token at tokenIdx is a literal that doesn't match, the result is taken again
        /// against the next prompt to the right and actualTokenIdx points there. A matching literal
        /// or any prompt is judged where it stands. Example: typing "5" at the "-" of "00-00" gives
        /// MatchedPrompt at index 3.
        /// </summary>
        private SymbolMatchResult CanApplySymbolToTokenWithSkip(string symbol, int tokenIdx, out int actualTokenIdx)
        {
            var token = Tokens[tokenIdx];
            var result = CanApplySymbolToToken(symbol, token);
            actualTokenIdx = tokenIdx;
            if (result == SymbolMatchResult.InvalidLiteral)
            {
                var skippedTokenIdx = FindNextPrompt(tokenIdx, true);
                if (skippedTokenIdx >= 0)
                {
                    result = CanApplySymbolToToken(symbol, Tokens[skippedTokenIdx]);
                    actualTokenIdx = skippedTokenIdx;
                }
            }

            return result;
        }

        /// <summary>
        /// From symbolIdx on, keeps each symbol that matches a prompt or literal, with the same
        /// literal skipping. Symbols that don't match are dropped without advancing. Stops after
        /// promptCount prompt matches or at the end of the mask.
        /// </summary>
        private IList<string> GetApplicableSymbolList(IList<string> symbols, int symbolIdx, int tokenIdx, int promptCount)
        {
            List<string> result = new List<string>(symbols.Count);
            for (var i = symbolIdx; i < symbols.Count && tokenIdx < Tokens.Count && promptCount > 0; ++i)
            {
                var symbol = symbols[i];
                int actualTokenIdx;
                var matchResult = CanApplySymbolToTokenWithSkip(symbol, tokenIdx, out actualTokenIdx);
                if (matchResult == SymbolMatchResult.MatchedPrompt)
                {
                    --promptCount;
                    result.Add(symbol);
                    tokenIdx = actualTokenIdx + 1;
                }
                else if (matchResult == SymbolMatchResult.MatchedLiteral)
                {
                    result.Add(symbol);
                    tokenIdx = actualTokenIdx + 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts every empty prompt from mostLeftIdx to the end, not only a contiguous run at the
        /// end; a negative start is clamped to 0.
        /// </summary>
        private int CalcTrailingBlankTokens(int mostLeftIdx)
        {
            var result = 0;
            for (var i = Tokens.Count - 1; i >= Math.Max(mostLeftIdx, 0); --i)
            {
                var promptToken = Tokens[i] as PromptToken;
                if (promptToken != null && promptToken.IsEmpty)
                    ++result;
            }

            return result;
        }

        private int GetTextLength(int tokenCount)
        {
            var result = 0;
            for (var i = 0; i < tokenCount; ++i)
            {
                result += Tokens[i].OutputSymbol.Length;
            }
            
            return result;
        }

        #region Texify mask by culture
        
        /// <summary>
        /// A mask whose tokens are all prompts has no literal to re-translate, so it returns early.
        /// </summary>
        private void UpdateCulture()
        {
            if (IsEmpty)
                return;

            List<PromptToken> promptTokens = new List<PromptToken>(Tokens.Count);
            for (var i = 0; i < Tokens.Count; ++i)
            {
                var promptToken = Tokens[i] as PromptToken;
                if (promptToken != null)
                    promptTokens.Add(promptToken);
            }

            if (promptTokens.Count == Tokens.Count)
                return;

            // Re-parses with the new Culture. Prompt symbols don't depend on culture, so old and
            // new prompts pair up by order and each filled value is written back. These writes
            // happen outside an edit, so they take effect at once.
            UpdateMask(_maskSymbols, false);
            for (int i = 0, j = 0; i < Tokens.Count && j < promptTokens.Count; i++)
            {
                PromptToken promptToken = Tokens[i] as PromptToken;
                if (promptToken != null)
                {
                    var oldPromptToken = promptTokens[j];
                    if (!oldPromptToken.IsEmpty)
                        promptToken.Value = oldPromptToken.Value;
                    ++j;
                }
            }
        }

        #endregion Texify mask by culture

        #endregion Non-public

        #region Service types
        /// <summary>
        /// Outcome of testing one symbol against one token: the kind of token and whether its rule
        /// accepted the symbol.
        /// </summary>
        private enum SymbolMatchResult
        {
            MatchedPrompt,
            MatchedLiteral,
            InvalidPrompt,
            InvalidLiteral
        }
        #endregion Service types

        #region Constructors
        public TokenizedMask()
        {
            PromptSymbolToMatchDelegateMap symbolToMatchDelegateMap = new PromptSymbolToMatchDelegateMap();
            // Each rule tests the first character of the input symbol, and the bool marks the
            // prompts GetIsValid requires. "9", "#", "?", "a", "C" and the two full-width prompts
            // are optional.
            symbolToMatchDelegateMap.Add("0", new PromptSymbolInfo(s => Char.IsDigit(s, 0), true));
            symbolToMatchDelegateMap.Add("9", new PromptSymbolInfo(s => Char.IsDigit(s, 0), false));
            symbolToMatchDelegateMap.Add("#", new PromptSymbolInfo(s => Char.IsDigit(s, 0) || (s == "+" || s == "-"), false));
            // Only ASCII letters pass "L", "?" and the letter part of "A", while "a" takes any
            // character Char.IsLetterOrDigit accepts.
            symbolToMatchDelegateMap.Add("L", new PromptSymbolInfo(s => s[0] >= 'A' && s[0] <= 'Z' || s[0] >= 'a' && s[0] <= 'z', true));
            symbolToMatchDelegateMap.Add("?", new PromptSymbolInfo(s => s[0] >= 'A' && s[0] <= 'Z' || s[0] >= 'a' && s[0] <= 'z', false));
            symbolToMatchDelegateMap.Add("A", new PromptSymbolInfo(s => Char.IsDigit(s, 0) || s[0] >= 'A' && s[0] <= 'Z' || s[0] >= 'a' && s[0] <= 'z', true));
            symbolToMatchDelegateMap.Add("a", new PromptSymbolInfo(s => Char.IsLetterOrDigit(s, 0), false));
            symbolToMatchDelegateMap.Add("&", new PromptSymbolInfo(s => true, true));
            //Zenkaku mask
            symbolToMatchDelegateMap.Add("Ｚ", new PromptSymbolInfo(s =>
            {
                // For "Ｚ", a null or empty input fails. A character CharHelper reports as
                // full-width passes only when none of the letter, digit, binary, hex, symbol or
                // number-symbol checks holds. Any other character passes only if
                // CharHelper.IsKatakana accepts it.
                if (string.IsNullOrEmpty(s))
                    return false;

                char c = s[0];
                if (CharHelper.IsFullWidth(c))
                {
                    if (CharHelper.IsLower(c) || CharHelper.IsUpper(c) || CharHelper.IsDigit(c) || IsBinary(c) || IsHex(c) || IsSymbol(c) || IsNumberSymbol(c))
                        return false;
                    else
                        return true;
                }

                return CharHelper.IsKatakana(c);
            }, false));
            //Japanese mask
            symbolToMatchDelegateMap.Add("Ｊ", new PromptSymbolInfo(s => CharHelper.IsHiragana(s, 0), false));

            symbolToMatchDelegateMap.Add("C", new PromptSymbolInfo(s => true, false));

            _symbolToMatchDelegateMap = symbolToMatchDelegateMap;

            ContextDependentLiteralToActualSymbolDelegateMap literalToValueDelegateMap = new ContextDependentLiteralToActualSymbolDelegateMap();
            // These literals take the culture's value when the mask is parsed: the currency
            // decimal separator, group separator and currency symbol from NumberFormat.
            literalToValueDelegateMap.Add(".", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencyDecimalSeparator);
            literalToValueDelegateMap.Add(",", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencyGroupSeparator);
            // "hh" always gives two digits, so index 2 of the formatted time is the first
            // character of the culture's time separator; "/" reads the date separator the same way
            // from "dd/MM".
            literalToValueDelegateMap.Add(":", (symbol, ownerMask) => DateTime.Now.ToString("hh:m", ownerMask.Culture.DateTimeFormat)[2].ToString());
            literalToValueDelegateMap.Add("/", (symbol, ownerMask) => DateTime.Now.ToString("dd/MM", ownerMask.Culture.DateTimeFormat)[2].ToString());
            literalToValueDelegateMap.Add("$", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencySymbol);

            _contextLiteralToValueDelegateMap = literalToValueDelegateMap;

            _tokens = new MaskTokenCollection();
            // The mask starts with no tokens and the "_" presenter until UpdateMask is called.
            _promptPresenter = DefaultPromptPresenter;

            _maskSymbols = new List<string>();
        }

        /// <summary>
        /// Pairs a prompt symbol's match rule with whether GetIsValid treats it as required.
        /// </summary>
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

        private class PromptSymbolToMatchDelegateMap : Dictionary<string, PromptSymbolInfo> { }

        private class ContextDependentLiteralToActualSymbolDelegateMap : Dictionary<string, Func<string, TokenizedMask, string>> { }

        private readonly PromptSymbolToMatchDelegateMap _symbolToMatchDelegateMap;
        private readonly ContextDependentLiteralToActualSymbolDelegateMap _contextLiteralToValueDelegateMap;
        #endregion Constructors

        #region Members
        private const string DefaultPromptPresenter = "_";

        private readonly MaskTokenCollection _tokens;
        private string _promptPresenter;
        private CultureInfo _culture;
        /// <summary>
        /// The last mask passed to UpdateMask, kept so UpdateCulture can re-parse it.
        /// </summary>
        private IList<string> _maskSymbols;
        #endregion Members
    }
}
