/*
 * Turns a list of mask symbols into a row of literal and prompt tokens and applies text edits to
 * that row. UpdateMask builds the tokens, using the lazily filled prompt map to decide what each
 * prompt accepts and the context literal map to turn separators and the currency sign into culture
 * text. ProcessTextChange puts inserted or replacing symbols onto prompts, shifting existing
 * prompt values right or left when needed. It works inside an edit that is committed on success
 * and cancelled on failure. GetTextSymbols reads the row back as text, and changing Culture
 * rebuilds the literals while keeping the entered values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace C1.Xaml
{
	internal class TokenizedMask
	{
		#region Prompt symbol to matching regex pattern map
		/// <summary>
		/// Pairs a prompt's acceptance test with whether GetIsValid requires the prompt to be
		/// filled.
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

		private class PromptSymbolToMatchDelegateMap : Dictionary<string, PromptSymbolInfo>
		{
		}
		#endregion Prompt symbol to matching regex pattern map

		#region Context dependent literal to actual symbol delegate
		private class ContextDependentLiteralToActualSymbolDelegateMap : Dictionary<string, Func<string, TokenizedMask, string>>
		{
		}
		#endregion Context dependent literal to a actual symbol delegate

		#region Constants

		private const string DefaultPromptPresenter = "_";

		#endregion Constants

		#region Fields

		private readonly PromptSymbolToMatchDelegateMap _symbolToMatchDelegateMap = new PromptSymbolToMatchDelegateMap();
		/// <summary>
		/// Mask literals whose text depends on culture. For ":" the time is formatted as "hh:m" and
		/// the character at index 2 is taken. Because "hh" always gives two digits, that character
		/// is the culture's time separator, as in "09:5". The "/" entry does the same for the date
		/// separator with "dd/MM".
		/// </summary>
		private readonly ContextDependentLiteralToActualSymbolDelegateMap _contextLiteralToValueDelegateMap = new ContextDependentLiteralToActualSymbolDelegateMap()
			{
				{ ".", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencyDecimalSeparator },
				{ ",", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencyGroupSeparator },
				{ ":", (symbol, ownerMask) =>DateTime.Now.ToString("hh:m", ownerMask.Culture.DateTimeFormat)[2].ToString() },
				{ "/", (symbol, ownerMask) => DateTime.Now.ToString("dd/MM", ownerMask.Culture.DateTimeFormat)[2].ToString() },
				{ "$", (symbol, ownerMask) => ownerMask.Culture.NumberFormat.CurrencySymbol },
			};

		private readonly MaskTokenCollection _tokens = new MaskTokenCollection();
		
		private string _promptPresenter = DefaultPromptPresenter;
		/// <summary>
		/// Kept so UpdateCulture can rebuild the tokens from the same symbols.
		/// </summary>
		private IList<string> _maskSymbols = new List<string>();

		private CultureInfo _culture;

		#endregion Fields

		#region Properties

		private PromptSymbolToMatchDelegateMap SymbolToMatchDelegateMap
		{
			get
			{
				// Filled on first access only; each entry maps a prompt symbol to its test and
				// required flag.
				if (_symbolToMatchDelegateMap.Count == 0)
				{
					//Japanese
					_symbolToMatchDelegateMap.Add("Ｚ", new PromptSymbolInfo(s =>
						{
							if (string.IsNullOrEmpty(s))
								return false;

							// A full-width character passes only if no letter, digit, hex, symbol
							// or number check accepts it, and a half-width one only if it is
							// katakana.
							char c = s[0];
							if (CharHelper.IsFullWidth(c))
							{
								return !(CharHelper.IsLower(c) || CharHelper.IsUpper(c) || CharHelper.IsDigit(c) || IsBinary(c) || IsHex(c) || IsSymbol(c) || IsNumberSymbol(c));
							}
							else
							{
								return CharHelper.IsKatakana(c);
							}
						}, false));
					_symbolToMatchDelegateMap.Add("Ｊ", new PromptSymbolInfo(s => CharHelper.IsHiragana(s, 0), false));

					// full width numbers
					_symbolToMatchDelegateMap.Add("０", new PromptSymbolInfo(s => CharHelper.IsFullWidth(s, 0) && CharHelper.IsDigit(s, 0), true));
					// Optional variants such as this one also accept a space; the required
					// variants do not.
					_symbolToMatchDelegateMap.Add("９", new PromptSymbolInfo(s => (CharHelper.IsFullWidth(s, 0) && CharHelper.IsDigit(s, 0)) || s == " ", false));

					// On Windows Phone devices half-width digits are tested with char.IsDigit
					// alone, without the full-width exclusion.
					if (!PlatformIndependent.IsWindowsPhoneDevice)
					{
						// half width numbers
						_symbolToMatchDelegateMap.Add("0", new PromptSymbolInfo(s => !CharHelper.IsFullWidth(s, 0) && CharHelper.IsDigit(s, 0), true));
						_symbolToMatchDelegateMap.Add("9", new PromptSymbolInfo(s => (!CharHelper.IsFullWidth(s, 0) && CharHelper.IsDigit(s, 0)) || s == " ", false));
					}
					else
					{
						// half width numbers
						_symbolToMatchDelegateMap.Add("0", new PromptSymbolInfo(s => char.IsDigit(s, 0), true));
						_symbolToMatchDelegateMap.Add("9", new PromptSymbolInfo(s => char.IsDigit(s, 0) || s == " ", false));
					}

					// digits and signs
					_symbolToMatchDelegateMap.Add("#", new PromptSymbolInfo(s => char.IsDigit(s, 0) || s == " " || s == "+" || s == "-", false));

					// letters
					_symbolToMatchDelegateMap.Add("L", new PromptSymbolInfo(s => char.IsLetter(s, 0), true));
					_symbolToMatchDelegateMap.Add("?", new PromptSymbolInfo(s => char.IsLetter(s, 0) || s == " ", false));

					// input required alphanumeric character
					_symbolToMatchDelegateMap.Add("A", new PromptSymbolInfo(s => char.IsLetterOrDigit(s, 0), true));
					// input optional alphanumeric character
					_symbolToMatchDelegateMap.Add("a", new PromptSymbolInfo(s => char.IsLetterOrDigit(s, 0) || s == " ", false));

					// input required any character
					_symbolToMatchDelegateMap.Add("&", new PromptSymbolInfo(s => true, true));
					// "&" and "C" accept any symbol; only "&" must be filled for the mask to be
					// valid.
					_symbolToMatchDelegateMap.Add("C", new PromptSymbolInfo(s => true, false));
				}

				return _symbolToMatchDelegateMap;
			}
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for a symbol that is not a prompt.
		/// </summary>
		internal Func<string, bool> GetMatchPromptDelegate(string promptSymbol)
		{
			return SymbolToMatchDelegateMap[promptSymbol].MatchDelegate;
		}

		public CultureInfo Culture
		{
			get
			{
				// With no culture set, the current culture is read on every access.
				return _culture ?? CultureInfo.CurrentCulture;
			}
			set
			{
				// Tokens are rebuilt only when the culture actually changes.
				if (_culture != value)
				{
					_culture = value;
					UpdateCulture();
				}
			}
		}
		#endregion Properties

		#region API

		public bool IsPromptSymbol(string symbol)
		{
			return SymbolToMatchDelegateMap.ContainsKey(symbol);
		}

		public bool IsRequiredPromptSymbol(string symbol)
		{
			return SymbolToMatchDelegateMap[symbol].IsRequired;
		}

		public bool IsContextDependentLiteral(string symbol)
		{
			return _contextLiteralToValueDelegateMap.ContainsKey(symbol);
		}

		/// <summary>
		/// Symbols without an entry come back unchanged, so ordinary literals pass straight
		/// through.
		/// </summary>
		public string TranslateContextDependentLiteral(string symbol)
		{
			Func<string, TokenizedMask, string> @delegate;
			return _contextLiteralToValueDelegateMap.TryGetValue(symbol, out @delegate)
				? @delegate(symbol, this)
				: symbol;
		}

		/// <summary>
		/// "&lt;" and "&gt;" switch the following prompts to lower or upper case, and "|" ends the
		/// forced case.
		/// </summary>
		public bool IsControlSymbol(string symbol)
		{
			if (symbol == "<" || symbol == ">" || symbol == "|")
				return true;

			return false;
		}

		public bool IsCustomPromptMarker(string symbol)
		{
			return symbol == ";";
		}

		/// <summary>
		/// The character is first brought to half width, so full-width "１" counts as binary.
		/// </summary>
		private static bool IsBinary(char c)
		{
			c = CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : c;

			return c == '0' || c == '1';
		}

		private static bool IsHex(char c)
		{
			c = CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : c;
			
			return c == 'A' || c == 'B' || c == 'C' || c == 'D' || c == 'E' || c == 'F' ||
				   c == 'a' || c == 'b' || c == 'c' || c == 'd' || c == 'e' || c == 'f' ||
				   CharHelper.IsDigit(c);
		}

		private static bool IsSymbol(char c)
		{
			return char.IsSymbol(c) || char.IsPunctuation(c);
		}

		private static bool IsNumberSymbol(char c)
		{
			c = CharHelper.IsFullWidth(c) ? CharHelper.ToHalfWidth(c) : c;

			return CharHelper.IsDigit(c) || c == '+' || c == '-' || c == '$' || c == '%' || c == '\\' || c == ',' || c == '.';
		}

		public MaskTokenCollection Tokens
		{
			get { return _tokens; }
		}
		
		/// <summary>
		/// Rebuilds all tokens from the symbol list, optionally keeping the entered characters.
		/// Prompts pick up the case mode set by the last control symbol. A backslash makes the next
		/// symbol a literal taken as it stands, even a prompt or control symbol. Other literals are
		/// translated by culture and split into one LiteralToken per resulting symbol.
		/// </summary>
		public void UpdateMask(IList<string> maskSymbols, bool tryToKeepContent)
		{
			_maskSymbols = maskSymbols;
			IList<string> symbolsToApply = null;
			if (tryToKeepContent)
			{
				// Only filled prompt values are saved, so the old literals and presenters are not
				// fed back in.
				symbolsToApply = GetTextSymbols(MaskFormat.ExcludePromptAndLiterals);
			}
			Tokens.Clear();

			bool? isUpperCase = null;

			bool escapeSymbol = false;

			for (int i = 0; i < maskSymbols.Count; i++)
			{
				string symbol = maskSymbols[i];
				bool handled = true;

				if (!escapeSymbol)
				{
					if (IsPromptSymbol(symbol))
					{
						// create the prompt token for this symbol
						var token = new PromptToken(this, symbol, isUpperCase);
						Tokens.Add(token);
						// Prompt and control symbols are consumed here, so the literal branch
						// below skips them.
						handled = false;
					}
					else if (IsControlSymbol(symbol))
					{
						// process control symbols
						switch (symbol)
						{
							case "<":
								isUpperCase = false;
								break;
							case ">":
								isUpperCase = true;
								break;
							default:
								isUpperCase = null;
								break;
						}

						handled = false;
					}
					else if (IsCustomPromptMarker(symbol) && i == maskSymbols.Count - 2)
					{
						// custom prompt marker symbol, the second last in format string
						// the last symbol is custom prompt
						PromptPresenter = maskSymbols[i + 1];
						// Stopping here keeps the marker and the presenter symbol out of the
						// tokens.
						break;
					}
				}
				if (handled)
				{
					// The backslash itself makes no token; it only marks the next symbol.
					if (!escapeSymbol && symbol == "\\")
					{
						escapeSymbol = true;
					}
					else
					{
						// An escaped symbol skips translation; for example an escaped "$" stays
						// "$" instead of becoming the culture's currency symbol.
						IList<string> symbolList = CompositeTextUtils.ConvertToSymbolList(escapeSymbol ? symbol : TranslateContextDependentLiteral(symbol));

						for (int j = 0; j < symbolList.Count; j++)
						{
							var literalToken = new LiteralToken(this, symbolList[j]);
							Tokens.Add(literalToken);
						}
						escapeSymbol = false;
					}
				}
			}

			if (tryToKeepContent)
			{
				int dummy;
				// The saved values are inserted from the first token with nothing deleted, so they
				// fill the new prompts from left to right.
				ProcessTextChange(0, null, symbolsToApply, 0, false, out dummy);
			}
		}

		/// <summary>
		/// Applies an edit given in token positions: offset is where it starts, replaced and added
		/// symbols are written there, and deletedSymbolsCount more positions are removed. Returns
		/// false and sets cursorPosition to -1 if the edit cannot be done, in which case every
		/// token keeps its old value. Otherwise cursorPosition is the text length before the first
		/// untouched token.
		/// </summary>
		public bool ProcessTextChange(int offset,
			IList<string> replacedSymbols, IList<string> addedSymbols,
			int deletedSymbolsCount, bool emulateReplace, out int cursorPosition)
		{
			cursorPosition = -1;

			int addedSymbolsCount = addedSymbols != null ? addedSymbols.Count : 0;
			int replacedSymbolsCount = replacedSymbols != null ? replacedSymbols.Count : 0;
			int tokensCount = Tokens.Count;

			bool failed = false;

			// combine added and changed symbols
			IList<string> symbols = new List<string>(replacedSymbolsCount + addedSymbolsCount);
			if (replacedSymbolsCount > 0)
				((List<string>)symbols).AddRange(replacedSymbols);
			if (addedSymbolsCount > 0)
				((List<string>)symbols).AddRange(addedSymbols);

			int symbolCount = symbols.Count;

			// We want to try to perform insert with shift at least one time if there is no replaced symbol
			bool indentChange = !emulateReplace && replacedSymbolsCount <= 0;

			bool modified = false;
			// Set when a symbol is rejected before anything was written. The last rejection
			// decides, and a set flag fails the whole call.
			bool couldBeReplaced = false;

			// Every change below, including shifts, goes into proposed values, so CancelEdit in
			// finally can undo them all.
			BeginEdit();
			try
			{
				int tokenIdx = offset;
				int symbolIdx = 0;

				// Token span that is overwritten rather than inserted into.
				int deleteSymbolsWithReplaced = replacedSymbolsCount + deletedSymbolsCount;

				// continue only if we have symbols to process (add or input)
				if (symbolCount > 0)
				{
					// We want to try to perform insert with shift at least one time if there is no replaced symbol
					var keepIndentFalse = indentChange ? true : (bool?)null;
					// keepIndentFalse null means overwrite in place; true means insert, shifting
					// existing values on the first filled prompt hit; false means that shift is
					// done.
					while (symbolIdx < symbols.Count && !failed && tokenIdx < tokensCount)
					{
						string symbol = symbols[symbolIdx];
						MaskToken token = Tokens[tokenIdx];

						if (AutoConvert)
						{
							// Full-width input aimed at a "0" or "9" prompt is passed through
							// CharHelper.Convert first.
							if (CharHelper.IsFullWidth(symbol[0]) && (token.OriginalSymbol == "0" || token.OriginalSymbol == "9"))
								symbol = CharHelper.Convert(symbol, 0);
						}
						int persistentTokenIdx;
						switch (CanApplySymbolToTokenWithSkip(symbol, tokenIdx, out persistentTokenIdx))
						{
							// This result only comes back when no prompt lies to the right, so the
							// symbol is kept and the scan moves past the literal.
							case SymbolMatchResult.InvalidLiteral:
								tokenIdx++;
								break;
							// The rejected symbol is dropped and the scan goes on from the prompt
							// it was tried on.
							case SymbolMatchResult.InvalidPrompt:
								tokenIdx = persistentTokenIdx;
								couldBeReplaced = !modified;
								symbolIdx++;
								break;
							case SymbolMatchResult.MatchedPrompt:
								if (!keepIndentFalse.HasValue)
								{
									// A literal was skipped, so the scan only moves to that
									// prompt; the next pass matches it directly and writes the
									// value.
									if (persistentTokenIdx != tokenIdx)
									{
										tokenIdx = persistentTokenIdx;
									}
									else
									{
										((PromptToken)token).Value = symbol;
										modified = true;
										tokenIdx++;
										symbolIdx++;
									}
								}
								else
								{
									// We need to add or delete characters
									var token2 = (PromptToken)Tokens[persistentTokenIdx];

									// The target prompt is filled, so room is made once. Only the
									// symbols that fit the empty prompts left are kept, and the
									// values from this prompt on are shifted right by their count.
									// The call fails if no prompt is empty.
									if (!token2.IsEmpty && keepIndentFalse.Value)
									{
										keepIndentFalse = false;
										int blankTokensCount = CalcTrailingBlankTokens(persistentTokenIdx + 1);
										symbols = GetApplicableSymbolList(symbols, symbolIdx, persistentTokenIdx, blankTokensCount);
										symbolIdx = 0;
										failed = blankTokensCount == 0 || !ShiftSymbols(persistentTokenIdx, symbols.Count);
									}

									// After the shift the target prompt holds an old value, which
									// is overwritten here.
									token2.Value = symbol;

									modified = true;
									symbolIdx++;
									tokenIdx = persistentTokenIdx + 1;
								}
								break;
							case SymbolMatchResult.MatchedLiteral:
								symbolIdx++;
								tokenIdx++;
								break;
						}
						// Once the scan has moved past the replaced and deleted span, later
						// symbols are inserted. For example, with one replaced symbol and offset
						// 0, this switch happens when tokenIdx reaches 1.
						if (!emulateReplace && tokenIdx - offset >= deleteSymbolsWithReplaced && !keepIndentFalse.HasValue)
						{
							keepIndentFalse = true;
						}
					}
				}

				// Do shift only if changes could be done
				if (!failed || modified)
				{
					// Empty prompts count with the presenter's length, because their OutputSymbol
					// is the presenter.
					cursorPosition = GetTextLength(tokenIdx);

					// Positions of the span that no symbol reached; they still have to be removed.
					int symbolsLeft = deleteSymbolsWithReplaced - (tokenIdx - offset);

					// A pure insert or delete counts as a change even when no symbol was written,
					// so a plain deletion can succeed.
					modified |= replacedSymbolsCount == 0;

					if (symbolsLeft > 0 && modified)
					{
						int end = Math.Min(tokenIdx + symbolsLeft, tokensCount);

						// In replace mode the positions are blanked in place, and literals are
						// left as they are.
						if (emulateReplace)
						{
							for (int i = tokenIdx; i < end; i++)
							{
								if (!Tokens[i].IsLiteral)
									((PromptToken)Tokens[i]).ClearValue();
							}
						}
						else
						{
							//NOTE: the valid deleted symbols are just non-literal
							for (int i = tokenIdx; i < end; i++)
							{
								// Literals cannot be deleted, so each one in the span lowers the
								// count of values to pull left.
								if (Tokens[i].IsLiteral)
									symbolsLeft--;
							}

							// For example, deleting one prompt between literals pulls every later
							// prompt value one prompt to the left and empties the last prompt.
							failed = !ShiftSymbols(tokenIdx, -symbolsLeft);
						}
					}
				}

				failed = failed || couldBeReplaced;

				// An edit that changes nothing is also reported as failed and rolled back.
				failed = failed || !modified;
			}
			finally
			{
				// Runs even if an exception is thrown, so no token is left with an open edit.
				if (failed)
				{
					cursorPosition = -1;
					CancelEdit();
				}
				else
				{
					EndEdit();
				}
			}
			
			return !failed;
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
		/// Walks the tokens in order. Literals are included only with a literal format, and filled
		/// prompts always. Empty prompts are included only with a prompt format, written as the
		/// presenter or, with promptsAsSpaces, as a space.
		/// </summary>
		public IList<string> GetTextSymbols(MaskFormat maskFormat, bool promptsAsSpaces)
		{
			bool includePrompt = maskFormat == MaskFormat.IncludePrompt || maskFormat == MaskFormat.IncludePromptAndLiterals;
			bool includeLiteral = maskFormat == MaskFormat.IncludeLiterals || maskFormat == MaskFormat.IncludePromptAndLiterals;

			var result = new List<string>(Tokens.Count);

			for (int i = 0; i < Tokens.Count; i++)
			{
				bool include;
				bool promptIsEmpty = false;

				MaskToken token = Tokens[i];
				if (token.IsLiteral)
				{
					include = includeLiteral;
				}
				else
				{
					promptIsEmpty = ((PromptToken)token).IsEmpty;
					include = !promptIsEmpty || includePrompt;
				}

				if (include)
					result.Add(promptIsEmpty && promptsAsSpaces ? " " : token.OutputSymbol);
			}

			return result;
		}

		public bool IsEmpty
		{
			get { return Tokens.Count == 0; }
		}

		public string PromptPresenter
		{
			get { return _promptPresenter; }
			set
			{
				// Only the first symbol of the value is kept, and null or empty brings back "_".
				_promptPresenter = string.IsNullOrEmpty(value) ? DefaultPromptPresenter : CompositeTextUtils.ConvertToSymbolList(value)[0];
			}
		}

		/// <summary>
		/// Writing the matching symbol into a prompt clears it.
		/// </summary>
		public bool IsResetSymbol(string symbol)
		{
			return symbol == PromptPresenter;
		}

		public bool AutoConvert
		{
			get;
			set;
		}

		/// <summary>
		/// True unless a required prompt, such as "0", "L", "A" or "&amp;", is empty; optional
		/// prompts may stay empty.
		/// </summary>
		public bool GetIsValid()
		{
			for (int i = 0; i < Tokens.Count; i++)
			{
				var token = Tokens[i] as PromptToken;
				if (token != null)
				{
					if (token.IsEmpty && IsRequiredPromptSymbol(token.OriginalSymbol))
						return false;
				}
			}
			return true;
		}

		#endregion

		#region Helpers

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

		private enum SymbolMatchResult
		{
			MatchedPrompt,
			MatchedLiteral,
			InvalidPrompt,
			InvalidLiteral,
		}

		/// <summary>
		/// A token's own match decides Matched versus Invalid, and its kind decides Prompt versus
		/// Literal.
		/// </summary>
		private SymbolMatchResult CanApplySymbolToToken(string symbol, MaskToken token)
		{
			if (token.MatchSymbol(symbol))
			{
				return token.IsLiteral ? SymbolMatchResult.MatchedLiteral : SymbolMatchResult.MatchedPrompt;
			}

			return token.IsLiteral ? SymbolMatchResult.InvalidLiteral : SymbolMatchResult.InvalidPrompt;
		}

		/// <summary>
		/// Moves prompt values by shift prompts, skipping literals; positive moves right starting
		/// at offset, negative moves left into the prompts from offset on. A value that does not
		/// match its new prompt stops the move with false. The caller must then cancel the edit,
		/// because the values copied so far are not reverted here.
		/// </summary>
		private bool ShiftSymbols(int offset, int shift)
		{
			if (shift == 0)
				return true;

			if (shift > 0)
			{
				// "to" walks prompts from the right end and is read as the source; "from" is the
				// destination written to.
				int fromTokenIdx = Tokens.Count - 1;
				int toTokenIdx = fromTokenIdx + 1;
				int i;

				// check from right
				for (i = 0; i <= shift; i++)
				{
					// find next prompt from the current source position
					toTokenIdx = FindNextPrompt(toTokenIdx, false);
					if (toTokenIdx < 0)
						return false;
					// The first prompt found is the last one, which becomes the first destination.
					if (i == 0)
						fromTokenIdx = toTokenIdx;

					var toToken = (PromptToken)Tokens[toTokenIdx];
					if (i != shift)
					{
						// The last shift prompts must be empty and lie at or after offset, or
						// nothing would have room to move into. The prompt found when i equals
						// shift is the first source.
						if (!toToken.IsEmpty || toTokenIdx < offset)
							return false;
					}
				}

				// Copies from right to left, so each source is read before it is overwritten. For
				// example, with prompts "a","b" followed by three empty ones and a shift of 2, the
				// row becomes "a","b","a","b" and one empty prompt; the first two are then
				// overwritten by the insert.
				while (toTokenIdx >= offset)
				{
					var fromToken = (PromptToken)Tokens[fromTokenIdx];
					var toToken = (PromptToken)Tokens[toTokenIdx];

					if (!toToken.IsEmpty)
					{
						string symbol = toToken.Value;
						if (CanApplySymbolToToken(symbol, fromToken) == SymbolMatchResult.MatchedPrompt)
							fromToken.Value = symbol;
						else
							return false;
					}
					else
					{
						fromToken.ClearValue();
					}

					toTokenIdx = FindNextPrompt(toTokenIdx, false);
					fromTokenIdx = FindNextPrompt(fromTokenIdx, false);
				}
			}
			else
			{
				// Here "from" starts at the first prompt at or after offset and is the
				// destination; "to" ends shift prompts further right and is the source.
				shift = -shift;
				int fromTokenIdx = offset;
				int toTokenIdx = fromTokenIdx - 1;
				int i;

				// check from left
				for (i = 0; i < shift; i++)
				{
					// find next prompt from the current source position
					toTokenIdx = FindNextPrompt(toTokenIdx, true);
					// Fewer than shift prompts exist from offset on, so nothing can be removed.
					if (toTokenIdx < 0)
						return false;
					if (i == 0)
						fromTokenIdx = toTokenIdx;
				}
				// One more step puts the source on the first prompt after the ones being removed.
				toTokenIdx = FindNextPrompt(toTokenIdx, true);

				int tempToTokenIdx = toTokenIdx;

				for (int tempFromTokenIdx = fromTokenIdx; tempFromTokenIdx >= 0; tempFromTokenIdx = FindNextPrompt(tempFromTokenIdx, true))
				{
					var fromToken = (PromptToken)Tokens[tempFromTokenIdx];
					if (tempToTokenIdx >= 0)
					{
						var toToken = (PromptToken)Tokens[tempToTokenIdx];

						if (!toToken.IsEmpty)
						{
							string symbol = toToken.Value;
							if (CanApplySymbolToToken(symbol, fromToken) == SymbolMatchResult.MatchedPrompt)
								fromToken.Value = symbol;
							else
								return false;
						}
						else
						{
							fromToken.ClearValue();
						}

						tempToTokenIdx = FindNextPrompt(tempToTokenIdx, true);
					}
					else
					{
						// Once the sources run out, the remaining destinations are emptied; for
						// example "a","b","c","d" shifted by -1 from the first prompt becomes
						// "b","c","d" and one empty prompt.
						fromToken.ClearValue();
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Returns the nearest non-literal index strictly beyond offset, or -1 if none. toTheRight
		/// false scans toward index 0. Offset is clamped to -1 through Count first, so the scan
		/// starts inside the list or ends at once.
		/// </summary>
		private int FindNextPrompt(int offset, bool toTheRight)
		{
			int tokensCount = Tokens.Count;

			if (offset < -1)
				offset = -1;
			else if (offset > tokensCount)
				offset = tokensCount;

			int shift, end, start;
			if (toTheRight)
			{
				shift = 1;
				start = offset + 1;
				end = tokensCount;
			}
			else
			{
				shift = -1;
				start = offset - 1;
				end = -1;
			}

			for (int i = start; i != end; i += shift)
			{
				if (!Tokens[i].IsLiteral)
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Matches the symbol against the token at tokenIdx. If that token is a literal that does
		/// not match, it tries the first prompt to its right instead and reports that prompt's
		/// index through actualTokenIdx. So a typed "5" aimed at "(" in "(999)" goes to the first 9
		/// prompt.
		/// </summary>
		private SymbolMatchResult CanApplySymbolToTokenWithSkip(string symbol, int tokenIdx, out int actualTokenIdx)
		{
			var persistentToken = Tokens[tokenIdx];
			SymbolMatchResult matchingResult = CanApplySymbolToToken(symbol, persistentToken);

			actualTokenIdx = tokenIdx;

			//try to skip one symbol only
			if (matchingResult == SymbolMatchResult.InvalidLiteral)
			{
				int idx = FindNextPrompt(tokenIdx, true);
				if (idx >= 0)
				{
					matchingResult = CanApplySymbolToToken(symbol, Tokens[idx]);
					actualTokenIdx = idx;
				}
			}

			return matchingResult;
		}

		/// <summary>
		/// Keeps, in order, the symbols from symbolIdx on that would land on a literal or a prompt
		/// starting at tokenIdx, and stops once promptCount prompts are filled. Rejected symbols
		/// are dropped without advancing the token position.
		/// </summary>
		private IList<string> GetApplicableSymbolList(IList<string> symbols, int symbolIdx, int tokenIdx, int promptCount)
		{
			var result = new List<string>(symbols.Count);

			for (int i = symbolIdx, j = tokenIdx; i < symbols.Count && j < Tokens.Count && promptCount > 0; i++)
			{
				string symbol = symbols[i];

				int persistentTokenIdx;
				SymbolMatchResult matchingResult = CanApplySymbolToTokenWithSkip(symbol, j, out persistentTokenIdx);

				bool addSymbol = true;

				switch (matchingResult)
				{
					case SymbolMatchResult.MatchedPrompt:
						promptCount--;
						break;
					case SymbolMatchResult.MatchedLiteral:
						break;
					default:
						addSymbol = false;
						break;
				}

				if (addSymbol)
				{
					result.Add(symbol);
					j = persistentTokenIdx + 1;
				}
			}

			return result;
		}

		/// <summary>
		/// Counts every empty prompt from mostLeftIdx to the end, not only a contiguous run at the
		/// end.
		/// </summary>
		private int CalcTrailingBlankTokens(int mostLeftIdx)
		{
			int blankTokensCount = 0;
			for (int i = Math.Max(mostLeftIdx, 0), j = Tokens.Count - 1; j >= i; j--)
			{
				var token = Tokens[j] as PromptToken;
				if (token != null && token.IsEmpty)
					blankTokensCount++;
			}

			return blankTokensCount;
		}

		/// <summary>
		/// Sums the shown text of the first tokenCount tokens; an empty prompt adds the presenter's
		/// length.
		/// </summary>
		private int GetTextLength(int tokenCount)
		{
			int length = 0;
			for (int i = 0; i < tokenCount; i++)
				length += Tokens[i].OutputSymbol.Length;

			return length;
		}

		/// <summary>
		/// Only literals depend on culture, so a row with no literals is left alone. Otherwise the
		/// tokens are rebuilt from the stored symbols, and the filled values are copied back onto
		/// the new prompts by their order.
		/// </summary>
		private void UpdateCulture()
		{
			if (IsEmpty)
			{
				return;
			}

			var existingTokenIndexToMaskTokenMap = new List<PromptToken>(Tokens.Count);

			for (int tokensIdx = 0; tokensIdx < Tokens.Count; tokensIdx++)
			{
				var promptToken = Tokens[tokensIdx] as PromptToken;
				if (promptToken != null)
				{
					existingTokenIndexToMaskTokenMap.Add(promptToken);
				}
			}

			if (existingTokenIndexToMaskTokenMap.Count == Tokens.Count)
			{
				return;
			}

			// Passing false keeps UpdateMask from reapplying content, because the old prompt
			// objects saved above carry it.
			UpdateMask(_maskSymbols, false);

			for (int tokensIdx = 0, tokenMapIdx = 0; tokensIdx < Tokens.Count && tokenMapIdx < existingTokenIndexToMaskTokenMap.Count; tokensIdx++)
			{
				var promptToken = Tokens[tokensIdx] as PromptToken;
				if (promptToken != null)
				{
					var tokenMapToken = existingTokenIndexToMaskTokenMap[tokenMapIdx];
					// Empty old prompts are skipped, so the new prompt at that position stays
					// empty.
					if (!tokenMapToken.IsEmpty)
					{
						promptToken.Value = tokenMapToken.Value;
					}
					tokenMapIdx++;
				}
			}
		}

		#endregion Helpers
	}
}
