using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using static C1.Win.GaldaZo.Localization.Strings;
using System.Text.RegularExpressions;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents the pre-validation options of a masked edit control.
	/// </summary>
	[TypeConverter(typeof(GenericInheritConverter))]
	public class PreValidation : MarshalByRefObject, IDisposable, IFlagsUpdateValidatorHost
	{
		private PreValidationTypeEnum _validationType = PreValidationTypeEnum.ExactList;
		/// <summary>
		/// Null is stored as an empty string by the setter, so the validators can treat this field
		/// as never null.
		/// </summary>
		private string _patternString = "";
		/// <summary>
		/// The setter rejects an empty separator, so this field is never empty; the list splitters
		/// rely on that to make progress on every loop pass.
		/// </summary>
		private string _separator = "|";
		private PreValidationInheritFlags _inherit = PreValidationInheritFlags.All;
		private bool _trimStart = false;
		private bool _trimEnd = true;
		private RegexOptionFlags _regexOptions = RegexOptionFlags.None;

		private IFlagsUpdateValidator _inheritValidator;
		private IFlagsUpdateValidator _regexOptionsValidator;
		private IGaldaZoControl _control;
		private bool _caseSensitive;
		private string _errorMessage = "";

		private PreValidationDelegate _validatingDelegate;
		private PreValidationDelegate _validatedDelegate;
		private PlaceholderCollection _placeholders;

		/// <summary>
		/// Built-in wildcard characters passed to the placeholder collection; '\\' escapes the next
		/// pattern character so it is matched literally.
		/// </summary>
		private static readonly string placeholderChars = "?#*\\";

		internal PreValidation(Control control, PreValidationDelegate validatingDelegate, PreValidationDelegate validatedDelegate)
		{
			// Every inherited property reads its value back through IGaldaZoControl, so a control
			// that does not implement it is refused here.
			if (! (control is IGaldaZoControl))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");

			// Both flag properties route their setters through these validators, so they must
			// exist before any property is assigned.
			_inheritValidator =
				FlagsConverter.NewUpdateValidator(this, "Inherit");

			_regexOptionsValidator =
				FlagsConverter.NewUpdateValidator(this, "RegexOptions");

			_placeholders = new PlaceholderCollection(placeholderChars);

			_control = (IGaldaZoControl) control;
			_validatingDelegate = validatingDelegate;
			_validatedDelegate = validatedDelegate;
		}

		#region ** IDisposable interface implementation

		void IDisposable.Dispose()
		{
		}
	
		#endregion

		#region IFlagsUpdateValidatorHost implementation

		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string propertyName)
		{
			switch (propertyName)
			{
				case "Inherit":
					return _inheritValidator;
				case "RegexOptions":
					return _regexOptionsValidator;
				default:
					return null;
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the pre-validation method or type.
		/// </summary>
		[Localizable(true)]
		[C1Description("PreValidation.Validation", "Validation method.")]
		[DefaultValue(PreValidationTypeEnum.ExactList)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public PreValidationTypeEnum Validation
		{
			get { return _validationType;  }
			set	{ _validationType = value; }
		}

		/// <summary>
		/// Manages inheritance of the <see cref="PreValidation"/> properties from the host control properties.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Localizable(true)]
		[Browsable(false)]
		[DefaultValue(PreValidationInheritFlags.All)]
		[C1Description("PreValidation.Inherit", "Manages inheritance of the PreValidation properties from the host control properties.")]
		[ParenthesizePropertyName(true)]
		public PreValidationInheritFlags Inherit
		{
			get { return _inherit; }
			set
			{
				// The validator decides whether the new flag combination is accepted; if it
				// declines, the old value is kept.
				if (_inheritValidator.NeedsUpdate(_inherit, value))
					_inherit = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the match (comparison) between strings is case-sensitive or not.
		/// </summary>
		[C1Description("PreValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool CaseSensitive
		{
			// With the CaseSensitive flag set, the host control's setting wins and the local field
			// is ignored.
			get { return (_inherit & PreValidationInheritFlags.CaseSensitive) != 0 ? _control.GetCaseSensitive() : _caseSensitive; }
			set
			{
				_caseSensitive = value;
				// Assigning a value detaches this property from the host, so the assigned value
				// takes effect from now on.
				_inherit &= ~PreValidationInheritFlags.CaseSensitive;
			}
		}

		/// <summary>
		/// We need this method to return true if CaseSensitive is not inherited from the host control
		/// and has a non-default value.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeCaseSensitive()
		{
			// Only a detached value that differs from the host's is written out; a detached value
			// equal to the host's is dropped when saved.
			return (_inherit & PreValidationInheritFlags.CaseSensitive) == 0 && _caseSensitive != _control.GetCaseSensitive();
		}

		protected void ResetCaseSensitive()
		{
			// The host's current value is copied in before inheritance is switched back on.
			_caseSensitive = _control.GetCaseSensitive();
			_inherit |= PreValidationInheritFlags.CaseSensitive;
		}

		/// <summary>
		/// Gets or sets a message that describes validation errors. This overrides the default validation error message.
		/// Used in the message box and in the exception (if any).
		/// </summary>
		[Localizable(true)]
		[C1Description("PreValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string ErrorMessage
		{
			get  { return (_inherit & PreValidationInheritFlags.ErrorMessage) != 0 ? _control.GetErrorMessage() : _errorMessage; }
			set	
			{
				// Null is stored as an empty string, so ShouldSerializeErrorMessage sees it as
				// nothing to save.
				_errorMessage = value != null ? value : "";
				_inherit &= ~PreValidationInheritFlags.ErrorMessage;
			}
		}

		/// <summary>
		/// Same as ShouldSerializeCaseSensitive but for ErrorMessage property.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeErrorMessage()
		{
			return (_inherit & PreValidationInheritFlags.ErrorMessage) == 0 && ! Util.IsStringEmpty(_errorMessage);
		}

		protected void ResetErrorMessage()
		{
			_errorMessage = "";
			_inherit |= PreValidationInheritFlags.ErrorMessage;
		}

		/// <summary>
		/// Gets or sets a value indicating whether leading spaces should be trimmed prior to validation.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		[C1Description("PreValidation.TrimStart", "If True, leading spaces are removed before validation.")]
		public bool TrimStart
		{
			get { return (_inherit & PreValidationInheritFlags.TrimStart) != 0 ? _control.GetTrimStart() : _trimStart; }
			set
			{
				_trimStart = value;
				_inherit &= ~PreValidationInheritFlags.TrimStart;
				// The control is updated because the trim settings change how its text is
				// processed.
				_control.Update();
			}
		}

		/// <summary>
		/// Same as ShouldSerializeCaseSensitive but for TrimStart property.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeTrimStart()
		{
			return (_inherit & PreValidationInheritFlags.TrimStart) == 0 && _trimStart != _control.GetTrimStart();
		}

		protected void ResetTrimStart()
		{
			_trimStart = _control.GetTrimStart();
			_inherit |= PreValidationInheritFlags.TrimStart;
		}

		/// <summary>
		/// Gets or sets a value indicating whether trailing spaces should be trimmed prior to validation.
		/// </summary>
		[C1Description("PreValidation.TrimEnd", "If True, trailing spaces are removed before validation.")]
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool TrimEnd	  
		{
			get { return (_inherit & PreValidationInheritFlags.TrimEnd) != 0 ? _control.GetTrimEnd() : _trimEnd; }
			set
			{
				_trimEnd = value;
				_inherit &= ~PreValidationInheritFlags.TrimEnd;
				_control.Update();
			}
		}

		/// <summary>
		/// Same as ShouldSerializeCaseSensitive but for TrimEnd property.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeTrimEnd()
		{
			return (_inherit & PreValidationInheritFlags.TrimEnd) == 0 && _trimEnd != _control.GetTrimEnd();
		}

		protected void ResetTrimEnd()
		{
			_trimEnd = _control.GetTrimEnd();
			_inherit |= PreValidationInheritFlags.TrimEnd;
		}

		/// <summary>
		/// Gets or sets a string that represents the pre-validation pattern.
		/// Depending on the validation type, it is either a (case insensitive) list of exact allowed strings (ExactList); or
		/// a list of allowed wildcards (WildCards, see the <see cref="CustomPlaceholders"/> property); or
		/// a .Net regular expression (see the <see cref="RegexOptions"/>, and the .Net Framework documentation for more information).
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		[C1Description("PreValidation.PatternString", "String containing the validation pattern.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string PatternString
		{
			get { return _patternString; }
			set { _patternString = value != null ? value : ""; }
		}

		/// <summary>
		/// Gets or sets a string separating items in the <see cref="PatternString"/>. Used when <see cref="Validation"/> is set to ExactList.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		[C1Description("PreValidation.ItemSeparator", "String separating list items in PatternString.")]
		[DefaultValue("|")]
		public string ItemSeparator
		{
			get { return _separator; }
			set
			{
				// An empty separator would keep the splitting loops from advancing, so it is
				// refused.
				if (Util.IsStringEmpty(value))
					throw new ArgumentException(GaldaZoStrings.errEmptyItemSeparator);

				_separator = value;
			}
		}

		/// <summary>
		/// Holds user-defined custom placeholder characters, used in wildcards expression to mask a character in text.
		/// </summary>
		[C1Description("PreValidation.CustomPlaceholders", "The collection of user-defined characters to use in a wildcard pattern.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public PlaceholderCollection CustomPlaceholders
		{
			get { return _placeholders; }
		}

		protected bool ShouldSerializeCustomPlaceholders()
		{
			return _placeholders.Count > 0;
		}

		protected void ResetCustomPlaceholders()
		{
			_placeholders.Clear();
		}
		
		/// <summary>
		/// Gets or sets the options (flags) for regular expressions matching (used in pre-validations).
		/// </summary>
		[Localizable(true)]
		[DefaultValue(RegexOptionFlags.None)]
		[C1Description("PreValidation.RegexOptions", "Settings affecting regular expression matching.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public RegexOptionFlags RegexOptions
		{
			get { return _regexOptions; }
			set 
			{ 
				if (_regexOptionsValidator.NeedsUpdate(_regexOptions, value))
					_regexOptions = value;
			}
		}

		/// <summary>
		/// Resets the pre-validation properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Goes through the property so the Inherit validator sees the change; the remaining
			// fields are written directly, bypassing their setters and the control update they
			// would trigger.
			this.Inherit = PreValidationInheritFlags.All;
			this._validationType = PreValidationTypeEnum.ExactList;
			this._patternString = "";
			this._separator = "|";
			this._trimStart = false;
			this._trimEnd = true;
			this._regexOptions = RegexOptionFlags.None;
			_placeholders.Clear();
			_errorMessage = "";
			// The case flag is cleared here, not copied from the host; with Inherit set to All,
			// the host's value is used anyway.
			_caseSensitive = false;
		}

		/// <summary>
		/// Checks if the passed text matches an exact list of patterns; updates the ErrorInfo.ErrorMessage if
		/// errorInfo.ErrorMessage is empty.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="errorInfo">Object that provides an ErrorMessage property for error reporting.</param>
		/// <returns>True if a match is found.</returns>
		public bool MatchExactList(string text, ErrorInfo errorInfo)
		{
			// An empty pattern allows any text.
			if (Util.IsStringEmpty(_patternString))
				return true;

			ArrayList arrayList = new ArrayList(16);

			// build a list of items from Pattern

			int startIndex = 0;
			int separatorLength = _separator.Length;
			int patternLength = _patternString.Length;

			// Splits on the literal separator with no escape handling. With "a||b" and "|" the
			// items are "a", "" and "b".
			while (startIndex != patternLength)
			{
				int i = _patternString.IndexOf(_separator, startIndex);
				if (i == -1)
				{
					arrayList.Add(_patternString.Substring(startIndex));
					break;
				}
				else
				{
					arrayList.Add(_patternString.Substring(startIndex, i - startIndex));
					// Landing exactly on the end means the pattern ended with a separator; the
					// check after the loop adds the trailing empty item for that case.
					startIndex = i + separatorLength;
				}
			}
			// Add an empty item at the end
			// if the Pattern string is ending with a separator
			if (startIndex == patternLength)
				arrayList.Add("");

			// text cannot be null here, PreValidationTypeEnum.ExactList is default and if _patternString is not null
			// then the text must not be null
			if (! Util.IsStringEmpty(text))
			{
				// Comparison follows the control's culture, so IgnoreCase applies that culture's
				// casing rules.
				CompareOptions compareOptions = CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
				CompareInfo compareInfo = _control.GetCultureInfo().CompareInfo;
				foreach (string item in arrayList)
					if (compareInfo.Compare(text, item, compareOptions) == 0)
						return true;
			}
			else
			{
				// Empty or null text matches only an empty item, such as one produced by "a||b" or
				// a trailing separator.
				foreach (string item in arrayList)
					if (Util.IsStringEmpty(item))
						return true;
			}
				
			// A message the caller has already set is never overwritten.
			if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errExactListError;

			return false;
		}

		/// <summary>
		/// Compares a char to a single pattern matching char, which can be a placeholder.
		/// </summary>
		/// <param name="ch"></param>
		/// <param name="matchCh"></param>
		/// <param name="textInfo"></param>
		/// <returns></returns>
		private bool MatchChar(char ch, char matchCh, TextInfo textInfo)
		{
			// '?' and '*' accept any character; '*' differs only in being optional, which is
			// handled by the caller.
			if (matchCh == '?' || matchCh == '*')
				return true;

			if (matchCh == '#')
				return Char.IsDigit(ch);

			// Any other character counts only if it is a custom placeholder; otherwise this never
			// matches.
			int i = _placeholders.IndexOf(matchCh);
			if (i >= 0)
			{
				CustomPlaceholder placeholder = _placeholders[i];
				if (placeholder.CaseSensitive)
				{
					if (! placeholder.Excluding)
						return placeholder.LookupChars.IndexOf(ch) != -1;
					else // (placeholder.Excluding)
						return placeholder.LookupChars.IndexOf(ch) == -1;
				}
				else
				{
					// case-insensitive
					int j = placeholder.LookupChars.IndexOf(textInfo.ToUpper(ch));
					if (j == -1)
						j = placeholder.LookupChars.IndexOf(textInfo.ToLower(ch));

					if (! placeholder.Excluding)
					{
						return j != -1;
					}
					else // (placeholder.Excluding)
					{
						return j == -1;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks if the passed text matches one wildcard pattern,
		/// <seealso cref="CustomPlaceholder"/>.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="pattern"></param>
		/// <returns></returns>
		public bool MatchWildcardPattern(string text, string pattern)
		{
			// An empty pattern matches any text, including empty or null text.
			if (Util.IsStringEmpty(pattern))
				return true;
			if (text == null)
				text = "";

			TextInfo textInfo = _control.GetCultureInfo().TextInfo;
			int patternLength = pattern.Length;
			char[] patterns = new char[patternLength];		// original wildcarded chars
			char[] patternsUpper = new char[patternLength];	// upper cased chars
			bool[] mustMatch = new bool[patternLength];		// they must match a char or be a placeholder
			bool[] optional = new bool[patternLength];		// they can be optional

			// For speedup we will convert the '\' sequences only once

			bool escaped = false;
			int destIndex;
			int srcIndex = 0;
			for (destIndex = 0; srcIndex < patternLength; srcIndex++)
			{
				// First pass: escapes are removed, so "\\*" becomes a literal '*' that must match
				// exactly. A trailing lone backslash adds nothing.
				if (pattern[srcIndex] == '\\' && ! escaped)
				{
					escaped = true;
					continue;
				}

				char p = pattern[srcIndex];
				patterns[destIndex] = p;
				patternsUpper[destIndex] = textInfo.ToUpper(p);

				if (! escaped)
				{
					switch (p)
					{
						case '*':
						case '?':
						case '#':
							// these are wildcards, not placeholders
							// they don't have to match a char
							mustMatch[destIndex] = false;
							// Only '*' may match zero characters; '?' and '#' each consume exactly
							// one.
							optional[destIndex] = p == '*';
							break;
						
						default:
							int i = _placeholders.IndexOf(p);

							mustMatch[destIndex] = true;
							optional[destIndex] = false;
								
							if (i >= 0)
							{
								CustomPlaceholder customPlaceholder = _placeholders[i];
								// A custom placeholder is checked with MatchChar; any other
								// character must match literally.
								mustMatch[destIndex] = customPlaceholder == null;
								optional[destIndex] = customPlaceholder != null && customPlaceholder.Optional;
							}
							break;
					}
				}
				else
				{
					escaped = false;

					mustMatch[destIndex] = true;
					optional[destIndex] = false;
				}

				destIndex++;
			}
			// A pattern made of nothing but escape backslashes is treated as empty and matches
			// everything.
			if (destIndex == 0)
				return true;

			// From here on, only the unescaped length is used.
			patternLength = destIndex;

			// determine where the last pattern char is
			int textLength = text.Length;
			// endpoint is the last pattern position that cannot be skipped; -1 means every
			// position is optional.
			int endpoint = -1;

			for (srcIndex = patternLength - 1; srcIndex >= 0; srcIndex--)
			{
				if (! optional[srcIndex])
				{
					endpoint = srcIndex;
					break;
				}
			}

			// now we have arrays of optional and non-optional characters
			// (including wildcards)
			if (textLength <= 0)
				return endpoint == -1;

			// We now have:
			// * an array of wildcarded characters; can be '*', '?' or a character
			// * the length of wildcards
			// * an array of string text upper chars
			// * an array of control characters upper chars
			// * an array of boolean values: if a wildcard must match any character
			// * an array of boolean values: if a wildcard is optional (i.e. '*')

			int[][] matches = new int[textLength][];
			// Backtracking state for each text character: the cached match results (0 = not yet
			// tested, 1 = match, -1 = no match), the candidate pattern positions, how many there
			// are, which one is being tried, and the one last chosen.
			int[][] sol = new int[textLength][];
			int[] maxMatches = new int[textLength];
			int[] solIndex = new int[textLength];
			int[] lastSol = new int[textLength];
			for (srcIndex = 0; srcIndex < textLength; srcIndex++)
			{
				matches[srcIndex] = new int[patternLength];
				sol[srcIndex] = new int[patternLength];
				solIndex[srcIndex] = -1;
			}

			int matchIndex = 0;
			string upperText = null;
			// Used only for literal characters; placeholders use their own CaseSensitive setting
			// in MatchChar.
			bool caseInsensitive = ! CaseSensitive;
			if (caseInsensitive)
				upperText = textInfo.ToUpper(text);

			while(true)
			{
				// A value of -1 means the candidates for this text position have not been computed
				// yet since the search last arrived here.
				if (solIndex[matchIndex] == -1)
				{
					// curl through the pattern looking for matches (wildcards);
					// store index of matches in solutions
					// store index of wildcards that can be skipped
					// keep the wildcard index (looping upwards)
					char textChar = text[matchIndex];
					int wildMin = 0;
					maxMatches[matchIndex] = 0;

					if (matchIndex > 0)
					{
						// Starts from the pattern position the previous character used. A '*' may
						// absorb this character as well, so the search does not move past it; any
						// other position moves one step forward.
						wildMin = lastSol[matchIndex - 1];
						// do not advance if it is not optional
						// this particular solution must have started
						// at an optional wildcard
						if (patterns[wildMin] != '*' || mustMatch[wildMin])
							wildMin++;
					}

					for (srcIndex = wildMin; srcIndex < patternLength; srcIndex++)
					{
						int m = matches[matchIndex][srcIndex];
						if (m == 0)
						{
							if (! mustMatch[srcIndex])
							{
								// cache the match value
								m = MatchChar(textChar, patterns[srcIndex], textInfo) ? 1 : -1;
							}
							else
								// this is not a placeholder
								m = textChar == patterns[srcIndex] || (caseInsensitive && upperText[matchIndex] == patternsUpper[srcIndex]) ? 1 : -1;

							// cache the match value
							matches[matchIndex][srcIndex] = m;
						}
						if (m > 0)
						{
							sol[matchIndex][maxMatches[matchIndex]] = srcIndex;
							maxMatches[matchIndex]++;
						}
						// The scan stops at the first position that cannot be skipped, so
						// candidates are that position and any optional ones before it.
						if (! optional[srcIndex])
							break;
					}
				}

				solIndex[matchIndex]++;
				// if we reached the end, start over with the previous match
				// if previous match set is depleted, then give up
				if (solIndex[matchIndex] == maxMatches[matchIndex])
				{
					// Running out of candidates for the first character means no alignment exists.
					if (matchIndex == 0)
						return false;
					
					// Clearing the state forces the candidates to be recomputed if the search
					// comes back here from an earlier position.
					solIndex[matchIndex] = -1;
					matchIndex--;
					continue;
				}

				// proceed with next match, if possible
				lastSol[matchIndex] = sol[matchIndex][solIndex[matchIndex]];

				// we are done if we generated enough matches or
				// if we cannot skip anymore wildcards from the end
				if (matchIndex + 1 == textLength)
				{
					// Success needs the last character to land at or after the final required
					// position. If it does not, the loop tries the next candidate. For "a?" with
					// text "a", position 0 < endpoint 1, so the match fails.
					if (lastSol[matchIndex] >= endpoint)
						break;
				}
				else
					matchIndex++;
			}
			return true;
		}

		/// <summary>
		/// Checks if the passed text matches at least one wildcard pattern,
		/// <seealso cref="CustomPlaceholder"/>; updates the ErrorInfo.ErrorMessage if 
		/// errorInfo.ErrorMessage is empty.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="errorInfo">Object that provides an ErrorMessage property for error reporting.</param>
		/// <returns>True if a match is found.</returns>
		public bool MatchWildcardPatterns(string text, ErrorInfo errorInfo)
		{
			if (Util.IsStringEmpty(_patternString))
				return true;

			bool escaped = false;
			int last_wildcards_pos = 0;
			int patternStringLength = _patternString.Length;
			int sepLength = _separator.Length;

			for (int srcIndex = 0; srcIndex < patternStringLength; srcIndex++)
			{
				if (! escaped)
				{
					if (_patternString[srcIndex] == '\\')
					{
						escaped = true;
					}
					else if (patternStringLength - srcIndex >= sepLength &&
						string.CompareOrdinal(_patternString, srcIndex, _separator, 0, sepLength) == 0)
					{
						// we got a separator, process substring
						if (last_wildcards_pos < srcIndex &&
							MatchWildcardPattern(text, _patternString.Substring(last_wildcards_pos, srcIndex - last_wildcards_pos)))
							return true;

						last_wildcards_pos = srcIndex + sepLength;
						// -1 is because a for loop will skip to next char
						srcIndex = last_wildcards_pos - 1;
					}
				}
				else
				{
					escaped = false;
				}
			}

			// A trailing lone backslash is dropped from the last item.
			if (escaped)
				patternStringLength--;

			if (last_wildcards_pos < patternStringLength &&
				MatchWildcardPattern(text, _patternString.Substring(last_wildcards_pos, patternStringLength - last_wildcards_pos)))
				return true;

			if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = MiscStrings.ErrWildcardError;

			return false;
		}

		/// <summary>
		/// Checks if the passed text matches at least one .Net regular expression.
		/// <seealso cref="CustomPlaceholder"/>; updates the ErrorInfo.ErrorMessage if errorInfo.ErrorMessage is empty.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="errorInfo">Object that provides an ErrorMessage property for error reporting.</param>
		/// <returns>True if a match is found.</returns>
		public bool MatchRegex(string text, ErrorInfo errorInfo)
		{
			if (Util.IsStringEmpty(_patternString))
				return true;

			// RegexOptionFlags is cast straight to the framework enum, so its values are assumed
			// to line up with it.
			System.Text.RegularExpressions.RegexOptions regOptions =
				(System.Text.RegularExpressions.RegexOptions) _regexOptions;

			if (! CaseSensitive)
				regOptions |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;

			// Without Multiline, the regex is matched once anywhere in the whole text; unless the
			// pattern is anchored, a partial match is enough.
			if ((_regexOptions & RegexOptionFlags.Multiline) == 0)
			{
				return Regex.IsMatch(text, _patternString, regOptions);
			}
			else
			{
				// With Multiline, every CRLF-separated line must match on its own; lines split
				// only by "\n" stay together.
				string[] lines = Regex.Split(text, "\r\n");
				bool result = true;
				// if at least one line doesn't match then immediately we return false
				for (int i = 0; i < lines.Length; i++)
				{
					Match m = Regex.Match(lines[i], _patternString, regOptions);
					result &= m.Success;
					if (!result)
						break;
				}
				if (result)
					return true;
			}

			if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errRegularExpressionError;

			return false;
		}

		/// <summary>
		/// Validates a string using the current pre-validation criteria.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="errorInfo">Object that provides an ErrorMessage property for error reporting.</param>
		/// <returns>True if the validation passed (text has no errors).</returns>
		public bool Validate(string text, ErrorInfo errorInfo)
		{
			bool result = false;
			// Trimming is applied first, so every validator and both delegates see the trimmed
			// text.
			text = Util.TrimSpaces(text, TrimStart, TrimEnd);

			switch (_validationType)
			{
				case PreValidationTypeEnum.ExactList:
					result = this.MatchExactList(text, errorInfo);
					break;

				case PreValidationTypeEnum.PreValidatingEvent:
					PreValidationEventArgs e = new PreValidationEventArgs(text, this, errorInfo);
					// The event decides the outcome by itself; the validated delegate runs only
					// when e.Succeeded is true.
					_validatingDelegate(e);
					if (e.Succeeded)
						_validatedDelegate(e);
					else if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = GaldaZoStrings.errPreValidationError;
					return e.Succeeded;

				case PreValidationTypeEnum.Wildcards:
					result = this.MatchWildcardPatterns(text, errorInfo);
					break;

				case PreValidationTypeEnum.RegexPattern:
					result = this.MatchRegex(text, errorInfo);
					break;
			}

			// The validated delegate receives the trimmed text, not the original.
			if (result)
				_validatedDelegate(new PreValidationEventArgs(text, this, errorInfo));
			else if (errorInfo != null && Util.IsStringEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errPreValidationError;
			return result;
		}
	}

	/// <summary>
	/// Provides methods to assist with elementary date and day-month-year comparison operations.
	/// </summary>
	internal static class DateTimeCultureHelper
	{
		/// <summary>
		/// Returns a date which is equal to (year, month, 1).
		/// </summary>
		/// <param name="date"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static DateTime GetFirstDayOfMonth(DateTime date, Calendar calendar)
		{
			// Steps back to day 1 of the month according to the given calendar. For day 17, it
			// adds -16 days.
			return date.AddDays(-GetDay(date, calendar) + 1);
		}

		/// <summary>
		/// Returns a month number (1 to 12) for the <paramref name="calendar"/> from <paramref name="date"/>.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static int GetMonth(DateTime date, Calendar calendar)
		{
			return calendar.GetMonth(date);
		}

		/// <summary>
		/// Returns a year number (1 to 9998) for the <paramref name="calendar"/>.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static int GetYear(DateTime date, Calendar calendar)
		{
			return calendar.GetYear(date);
		}

		/// <summary>
		/// Returns a day number (1 to 31) for the <paramref name="calendar"/> from <paramref name="date"/>.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static int GetDay(DateTime date, Calendar calendar)
		{
			return calendar.GetDayOfMonth(date);
		}

		public static string GetMonthName(DateTime date, Calendar calendar, CultureInfo culture)
		{
			return GetMonthName(GetMonth(date, calendar), calendar, culture);
		}

		public static string GetMonthName(int value, Calendar calendar, CultureInfo culture)
		{
			string calendarName = calendar.GetType().Name;
			// The English Hijri month names are used only when the UI language is English, the
			// value is from 1 to 12, and the calendar is one of these two; otherwise the culture's
			// own names apply.
			if (calendarName == "UmAlQuraCalendar" || calendarName == "HijriCalendar")
				if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en")
					if (value >= 1 && value <= 12)
						return ArabicShortNames[value - 1];

			return culture.DateTimeFormat.GetMonthName(value);
		}

		/// <summary>
		/// The trailing empty entry gives a 13th slot, but indexes above 11 are never read because
		/// of the range check.
		/// </summary>
		static readonly string[] ArabicShortNames = { "Muharram", "Safar", "Rabi I", "Rabi II", "Jumada I", "Jumada II",
			"Rajab", "Shaban", "Ramadan", "Shawwal", "Zulkadah", "Zulhijjah", "" };

		/// <summary>
		/// Compares 2 dates using the Day and Month and Year fields. Assumes that the dates are valid
		/// (day of month in the range for the specified month). The Time fields of the DateTime
		/// value are not significant.
		/// </summary>
		/// <param name="t1"></param>
		/// <param name="t2"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static bool CompareDayMonthYear(DateTime t1, DateTime t2, Calendar calendar)
		{
			// Each part is read from the calendar, so dates are compared in that calendar's day,
			// month and year, not the Gregorian ones.
			return GetDay(t1, calendar) == GetDay(t2, calendar) &&
				GetMonth(t1, calendar) == GetMonth(t2, calendar) &&
				GetYear(t1, calendar) == GetYear(t2, calendar);
		}

		/// <summary>
		/// The same as <see cref="CompareDayMonthYear"/> but ignores the Year part of dates.
		/// </summary>
		/// <param name="t1"></param>
		/// <param name="t2"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static bool CompareDayMonth(DateTime t1, DateTime t2, Calendar calendar)
		{
			return GetDay(t1, calendar) == GetDay(t2, calendar) &&
				GetMonth(t1, calendar) == GetMonth(t2, calendar);
		}

		/// <summary>
		/// The same as <see cref="CompareDayMonthYear"/> but compares only the Day part of dates.
		/// </summary>
		/// <param name="t1"></param>
		/// <param name="t2"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static bool CompareDay(DateTime t1, DateTime t2, Calendar calendar)
		{
			return GetDay(t1, calendar) == GetDay(t2, calendar);
		}

		/// <summary>
		/// Adds or subtracts a number of days to the specified date using the calendar.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="value"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static DateTime AddDays(DateTime date, int value, Calendar calendar)
		{
			return calendar.AddDays(date, value);
		}

		/// <summary>
		/// Adds or subtracts a number of months to the specified date. The day of month
		/// fields are based on the calendar.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="value"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static DateTime AddMonths(DateTime date, int value, Calendar calendar)
		{
			return calendar.AddMonths(date, value);
		}

		/// <summary>
		/// Adds or subtracts a number of years to the specified date. The day of month
		/// fields are based on the calendar.
		/// </summary>
		/// <param name="date"></param>
		/// <param name="value"></param>
		/// <param name="calendar"></param>
		/// <returns></returns>
		public static DateTime AddYears(DateTime date, int value, Calendar calendar)
		{
			return calendar.AddYears(date, value);
		}

		public static string TranslateNumbersToNative(string value)
		{
			string[] native = CultureInfo.CurrentUICulture.NumberFormat.NativeDigits;
			// Each ASCII digit is replaced by the UI culture's native digit at the same index;
			// other characters stay as they are.
			for (int i = 0; i <= 9; i++)
			{
				value = value.Replace(i.ToString(), native[i]);
			}
			return value;
		}
	}

	/// <summary>
	/// Contains the event data for the "value changed" events that require nullable values.
	/// </summary>
	public class NullableDateTimeEventArgs : EventArgs
	{
		private DateTime _date;
		private bool _dateIsNull;

		internal NullableDateTimeEventArgs(DateTime date, bool dateIsNull)
		{
			_date = date;
			_dateIsNull = dateIsNull;
		}

		/// <summary>
		/// Gets a DateTime value that is associated with the event.
		/// </summary>
		public DateTime Date
		{
			get	{ return _date; }
		}

		/// <summary>
		/// Gets a Boolean value indicating whether the date doesn't have a valid value.
		/// If true, with specific notation and syntax (e.g. the usage of Nullable types), the date should not
		/// be used as valid value through the event arguments would indicate it.
		/// </summary>
		public bool DateIsNull
		{
			get	{ return _dateIsNull; }
		}
	}

	/// <summary>
	/// Contains the event data for the CultureInfoSetup event.
	/// </summary>
	public class CultureInfoSetupEventArgs : EventArgs
	{
		private CultureInfo _cultureInfo;

		internal CultureInfoSetupEventArgs(CultureInfo cultureInfo)
		{
			_cultureInfo = cultureInfo;
		}

		/// <summary>
		/// Gets the <see cref="T:System.Globalization.CultureInfo"/> value associated with the event.
		/// </summary>
		public CultureInfo CultureInfo
		{
			get	{ return _cultureInfo; }
		}
	}
}
