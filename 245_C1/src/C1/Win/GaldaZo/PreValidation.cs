/*
 * Checks a host control's input text against a pattern chosen by Validation: an exact list of
 * items, one or more wildcard patterns, a regular expression, or a caller-supplied handler.
 * Validate trims the text first, dispatches to MatchExactList, MatchWildcardPatterns (which splits
 * the list and calls MatchWildcardPattern per item) or MatchRegex, then calls the result handler
 * on success. Several properties can take their value from the host control while their bit in the
 * Inherit flags is set. Setting such a property stores it locally and clears that bit, and the
 * matching Reset method sets the bit again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using System.Globalization;
using System.Text.RegularExpressions;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Pre-validation of GaldaZoMask control.
	/// </summary>
	[TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public class PreValidation : MarshalByRefObject, IDisposable, IComparerProvider
	{
		//
		// Constructor
		//
		internal PreValidation(Control control, PreValidationHandler requestHandler, PreValidationHandler resultHandler)
		{
			// Only hosts that implement IInputBehavior are accepted, because every inherited
			// property and the culture used for comparisons are read through that interface.
			if (!(control is IInputBehavior))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
			// These two comparers gate later assignments to Inherit and RegexOptions, and
			// GetComparer hands them out by property name.
			m_ufInheritValidator = FlagsConverter.NewUpdateValidator(this, m_strInherit);
			m_roufValidator = FlagsConverter.NewUpdateValidator(this, m_strRegexOptions);
			// The collection gets the characters the wildcard syntax reserves, which a
			// user-defined placeholder presumably may not reuse.
			m_phcPlaceholders = new PlaceholderCollection(s_strPlaceholderChars);
			m_galdaZoControl = (IInputBehavior)control;
			m_evtPreValidatingEvent = requestHandler;
			m_evtValidatedEvent = resultHandler;
		}

		//
		// IDisposable interface.
		//

		void IDisposable.Dispose()
		{
		}

		//
		// Validators.
		//

		IValueComparer IComparerProvider.GetComparer(string propertyName)
		{
			// Returns the comparer for Inherit or RegexOptions, and null for any other property
			// name.
			switch (propertyName)
			{
				case m_strInherit: return m_ufInheritValidator;
				case m_strRegexOptions: return m_roufValidator;
			}
			return null;
		}

		//
		// Public Properties (sorted by A-Z)
		//

        /// <summary>
        /// <para>Is used to determine the validation method.</para>
        /// </summary>
        [C1Description("PreValidation.Validation", "Validation method.")]
		[DefaultValueAttribute(PreValidationTypeEnum.ExactList)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public PreValidationTypeEnum Validation
		{
			get
			{
				return m_enmValidationType;
			}
			set
			{
				m_enmValidationType = value;
			}
		}

        /// <summary>
        /// <para>Specifies the control's properties to be inherited from the host control's properties.</para>
        /// </summary>
        [C1Description("PreValidation.Inherit", "Manages inheritance of the PreValidation properties from the host control properties.")]
		[DefaultValue(PreValidationInheritFlags.All)]
		[ParenthesizePropertyName(true)]
		[RefreshProperties(RefreshProperties.All)]
		[Browsable(false)]
		[Localizable(true)] 
		public PreValidationInheritFlags Inherit
		{
			get
			{
				return m_inhInheritTraits;
			}
			set
			{
				// When the validator's Compare reports false, the new flags are discarded and the
				// old ones stay.
				if (!m_ufInheritValidator.Compare(m_inhInheritTraits, value))
					return;
				m_inhInheritTraits = value;
			}
		}

        /// <summary>
        /// <para>Indicates whether string comparisons are case-sensitive.</para>
        /// </summary>
        [C1Description("PreValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public bool CaseSensitive
		{
			get
			{
				// While this property is inherited, the stored field is ignored and the value
				// comes from the host control.
				if ((m_inhInheritTraits & PreValidationInheritFlags.CaseSensitive) != 0)
					return m_galdaZoControl.IsReadOnlyMode();
				return m_blnCaseSensitive;
			}
			set
			{
				m_blnCaseSensitive = value;
				// An explicit assignment ends inheritance for this property, so later reads return
				// the stored value.
				m_inhInheritTraits &= ~PreValidationInheritFlags.CaseSensitive;
			}
		}
		protected bool ShouldSerializeCaseSensitive()
		{
			if ((m_inhInheritTraits & PreValidationInheritFlags.CaseSensitive) != 0)
				return false;
			// When inheritance is off, the value is saved only if it differs from what the host
			// would supply.
			return m_blnCaseSensitive != m_galdaZoControl.IsReadOnlyMode();
		}
		protected void ResetCaseSensitive()
		{
			// Reset copies the host's current value into the field and turns inheritance back on.
			m_blnCaseSensitive = m_galdaZoControl.IsReadOnlyMode();
			m_inhInheritTraits |= PreValidationInheritFlags.CaseSensitive;
		}
		
        /// <summary>
        /// <para>Message used by class members to customize the validation error message.</para>
        /// </summary>
        [C1Description("PreValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public string ErrorMessage
		{
			get
			{
				// While inherited, the message text is supplied by the host control instead of the
				// stored string.
				if ((m_inhInheritTraits & PreValidationInheritFlags.ErrorMessage) != 0)
					return m_galdaZoControl.GetNullText();
				return m_strErrorMessage;
			}
			set
			{
				// Null is stored as an empty string, so the field never holds null.
				m_strErrorMessage = value != null ? value : "";
				m_inhInheritTraits &= ~PreValidationInheritFlags.ErrorMessage;
			}
		}
		protected bool ShouldSerializeErrorMessage()
		{
			if ((m_inhInheritTraits & PreValidationInheritFlags.ErrorMessage) != 0)
				return false;
			// When inheritance is off, a non-empty local message is the only case that needs
			// serializing.
			return !TextHelper.IsNullOrEmptyString(m_strErrorMessage);
		}
		protected void ResetErrorMessage()
		{
			m_strErrorMessage = "";
			m_inhInheritTraits |= PreValidationInheritFlags.ErrorMessage;
		}
		
        /// <summary>
        /// <para>Whether to ignore leading spaces in the input string during validation.</para>
        /// </summary>
        [C1Description("PreValidation.TrimStart", "If True, leading spaces are removed before validation.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public bool TrimStart
		{
			get
			{
				if ((m_inhInheritTraits & PreValidationInheritFlags.TrimStart) != 0)
					return m_galdaZoControl.IsMultiline();
				return m_blnTrimStart;
			}
			set
			{
				m_blnTrimStart = value;
				m_inhInheritTraits &= ~PreValidationInheritFlags.TrimStart;
				// Changing trimming changes what Validate sees, so the host is asked to validate
				// again right away.
				m_galdaZoControl.Validate();
			}
		}
		protected bool ShouldSerializeTrimStart()
		{
			if ((m_inhInheritTraits & PreValidationInheritFlags.TrimStart) != 0)
				return false;
			// This follows the same rule as the other inheritable flags: save it only when it
			// differs from the host-derived value.
			return m_blnTrimStart != m_galdaZoControl.IsMultiline();
		}
		protected void ResetTrimStart()
		{
			m_blnTrimStart = m_galdaZoControl.IsMultiline();
			m_inhInheritTraits |= PreValidationInheritFlags.TrimStart;
		}
		
        /// <summary>
        /// <para>Whether to ignore trailing spaces in the input string during validation.</para>
        /// </summary>
        [C1Description("PreValidation.TrimEnd", "If True, trailing spaces are removed before validation.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public bool TrimEnd
		{
			get
			{
				if ((m_inhInheritTraits & PreValidationInheritFlags.TrimEnd) != 0)
					return m_galdaZoControl.IsSelectable();
				return m_blnTrimEnd;
			}
			set
			{
				m_blnTrimEnd = value;
				m_inhInheritTraits &= ~PreValidationInheritFlags.TrimEnd;
				m_galdaZoControl.Validate();
			}
		}
		protected bool ShouldSerializeTrimEnd()
		{
			if ((m_inhInheritTraits & PreValidationInheritFlags.TrimEnd) != 0)
				return false;
			return m_blnTrimEnd != m_galdaZoControl.IsSelectable();
		}
		protected void ResetTrimEnd()
		{
			m_blnTrimEnd = m_galdaZoControl.IsSelectable();
			m_inhInheritTraits |= PreValidationInheritFlags.TrimEnd;
		}

        /// <summary>
        /// <para>Gets or sets the string the GaldaZoMask uses to validate the current input.</para>
        /// </summary>
        [C1Description("PreValidation.PatternString", "String containing the validation pattern.")]
        [DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public string PatternString
		{
			get
			{
				return m_strPatternString;
			}
			set
			{
				// Null is normalized to an empty string, and every Match method treats an empty
				// pattern as matching anything.
				m_strPatternString = value != null ? value : "";
			}
		}
		
        /// <summary>
        /// <para>Gets or sets the string to interpret the PatternString property as the list (or enumeration) of validation patterns separated by separator string.</para>
        /// </summary>
        [C1Description("PreValidation.ItemSeparator", "String separating list items in PatternString.")]
        [DefaultValue("|")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public string ItemSeparator
		{
			get
			{
				return m_strItemSeparator;
			}
			set
			{
				// A non-empty separator is required by the splitting loops, because with an empty
				// one IndexOf returns curPos each time and curPos would never advance.
				if (TextHelper.IsNullOrEmptyString(value)) 
					throw new ArgumentException(GaldaZoStrings.errEmptyItemSeparator);
				m_strItemSeparator = value;
			}
		}
		
        /// <summary>
        /// <para>Gets the collection of user-defined characters to use in a wildcard pattern.</para>
        /// </summary>
        [C1Description("PreValidation.CustomPlaceholders", "The collection of user-defined characters to use in a wildcard pattern.")]
        [RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)] 
		public PlaceholderCollection CustomPlaceholders
		{
			get
			{
				return m_phcPlaceholders;
			}
		}
		protected bool ShouldSerializeCustomPlaceholders()
		{
			// The placeholders are saved only when at least one has been defined.
			return (m_phcPlaceholders.Count > 0);
		}
		protected void ResetCustomPlaceholders() 
		{
			m_phcPlaceholders.Clear();
		}
		
        /// <summary>
        /// <para>Gets or sets the options for the regular expression matching.</para>
        /// </summary>
        [C1Description("PreValidation.RegexOptions", "Settings affecting regular expression matching.")]
		[DefaultValue(RegexOptionFlags.None)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)] 
		public RegexOptionFlags RegexOptions 
		{
			get
			{
				return m_aunRegexOptionFlags;
			}
			set
			{
				if (!m_roufValidator.Compare(m_aunRegexOptionFlags, value)) 
					return;
				m_aunRegexOptionFlags = value;
			}
		}
		//
		// Public functions (sorted by A-Z)
		//

        /// <summary>
        /// Resets the PreValidation object to it's default state.
        /// </summary>
        public void Reset()
		{
			// Inherit is assigned through its property, so it passes the validator. The rest are
			// written to fields directly, which skips the host Validate call the TrimStart and
			// TrimEnd setters make.
			Inherit				= PreValidationInheritFlags.All;
			m_enmValidationType	= PreValidationTypeEnum.ExactList;
			m_strPatternString	= "";
			m_strItemSeparator	= "|";
			m_blnTrimStart		= false;
			m_blnTrimEnd		= true;
			m_aunRegexOptionFlags = RegexOptionFlags.None;
			m_phcPlaceholders.Clear();
			m_strErrorMessage	= "";
			m_blnCaseSensitive	= false;
		}

		/// <summary>
		/// Determines whether the input string is matched by one of the patterns in PatternString.
		/// </summary>
		/// <param name="text">Input string.</param>
		/// <param name="errorInfo">Structure with the error message.</param>
		/// <returns></returns>
		public bool MatchExactList(string text, ErrorInfo errorInfo)
		{
			// An empty pattern accepts any input.
			if (TextHelper.IsNullOrEmptyString(m_strPatternString)) return true;
			ArrayList items = new ArrayList(16);
			int curPos = 0;
			int separatorLength = m_strItemSeparator.Length;
			int patternLength = m_strPatternString.Length;
			// This splits PatternString on the separator. For example, "a||b" with "|" yields "a",
			// "", "b".
			while (curPos != patternLength)
			{
				int separatorIndex = m_strPatternString.IndexOf(m_strItemSeparator, curPos);
				if (separatorIndex == - 1)
				{ 
					items.Add(m_strPatternString.Substring(curPos));
					break;
				}
				items.Add(m_strPatternString.Substring(curPos, separatorIndex - curPos));
				curPos = separatorIndex + separatorLength;
			}
			// A trailing separator leaves curPos at the end, so an empty item is added. For "a|"
			// the items are "a" and "", and empty input is then accepted.
			if (curPos == patternLength)
				items.Add("");

			// Non-empty text is compared with each item using the host culture's CompareInfo,
			// ignoring case unless CaseSensitive is true.
			if (!TextHelper.IsNullOrEmptyString(text))
			{
				CompareOptions compareOptions = CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
				CompareInfo compareInfo = m_galdaZoControl.GetCulture().CompareInfo;
				foreach (String item in items)
				{
					if (compareInfo.Compare(text, item, compareOptions) == 0)
						return true;
				}
			}
			else
			{
				// Empty text matches only if the list contains an empty item.
				foreach (String item in items)
				{
					if (TextHelper.IsNullOrEmptyString(item))
						return true;
				}
			}

			// A message is filled in only when errorInfo has none yet, so an earlier or more
			// specific message is kept.
			if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errExactListError;
			return false;
		}

		private bool MatchWildcardPlace(char text, char pattern, TextInfo ti)
		{
			// '?' and '*' accept any single character, and '#' accepts a digit. Any other
			// character is looked up as a custom placeholder.
			if (pattern == '?' || pattern == '*')
				return true;
			if (pattern == '#')
				return Char.IsDigit(text);
			int index = m_phcPlaceholders.IndexOf(pattern);
			if (index >= 0) 
			{
				CustomPlaceholder placeholderInfo = m_phcPlaceholders[index];
				// In case-sensitive mode the character must appear as is in LookupChars. XOR with
				// Excluding turns "found" into "allowed" or "forbidden".
				if (placeholderInfo.CaseSensitive)
					return placeholderInfo.Excluding ^ !(placeholderInfo.LookupChars.IndexOf(text) == -1);
				// In case-insensitive mode the upper-case form is tried first, then the lower-case
				// form, so LookupChars may list either case.
				int chNO = placeholderInfo.LookupChars.IndexOf(ti.ToUpper(text));
				if (chNO == -1)
					chNO = placeholderInfo.LookupChars.IndexOf(ti.ToLower(text));
				// An unknown placeholder falls through and never matches.
				return placeholderInfo.Excluding ^ !(chNO == -1);
			}
			return false;
		}

		/// <summary>
		/// Determines whether the input string is matched by the wildcard pattern.
		/// </summary>
		/// <param name="text">Input string.</param>
		/// <param name="pattern">Wildcard pattern.</param>
		/// <returns></returns>
		public bool MatchWildcardPattern(string text, string pattern)
		{
			// An empty pattern matches everything, and null text is treated as empty.
			if (TextHelper.IsNullOrEmptyString(pattern)) return true;
			if (text == null) text = "";

			TextInfo ti = m_galdaZoControl.GetCulture().TextInfo;
			int nWildcardCount	= pattern.Length;
			char[] pats			= new char[nWildcardCount];
			char[] patsU		= new char[nWildcardCount];
			bool[] obligatory	= new Boolean[nWildcardCount];
			bool[] star			= new Boolean[nWildcardCount];
			bool escape = false;
			int nWC, nWildcardToCheckCount;
			// This compiles the pattern into parallel arrays. pats and patsU hold the character
			// and its upper-case form. obligatory marks literals that must match exactly. star
			// marks positions that may be skipped. A backslash is dropped and makes the next
			// character a literal.
			for (nWC = 0, nWildcardToCheckCount = 0; nWC < nWildcardCount; nWC ++)
			{
				// The check on escape makes "\\\\" produce one literal backslash instead of two
				// escapes.
				if (pattern[nWC] == '\\' && !escape)
				{
					escape = true;
					continue;
				}
				char ch = pattern[nWC];
				pats[nWildcardToCheckCount] = ch;
				patsU[nWildcardToCheckCount] = ti.ToUpper(ch);
				// An escaped character, even '*', is an obligatory literal.
				if (escape)
				{
					escape = false;
					obligatory[nWildcardToCheckCount] = true;
					star[nWildcardToCheckCount] = false;
				}
				else
				{
					switch (ch)
					{
						case '*':
						case '?':
						case '#':
							// Wildcards go through MatchWildcardPlace, and only '*' is skippable.
							obligatory[nWildcardToCheckCount] = false;
							star[nWildcardToCheckCount] = ch == '*';
							break;
						default:
							// A character that is neither a wildcard nor a custom placeholder is
							// an obligatory literal. An Optional custom placeholder becomes
							// skippable but still consumes at most one character, because the lo
							// advance below only stays put on an unescaped '*'.
							int index = m_phcPlaceholders.IndexOf(ch);
							obligatory[nWildcardToCheckCount] = true;
							star[nWildcardToCheckCount] = false;
							if (index >= 0)
							{
								CustomPlaceholder placeholderInfo;
								placeholderInfo = m_phcPlaceholders[index];
								obligatory[nWildcardToCheckCount] = placeholderInfo == null;
								star[nWildcardToCheckCount] = placeholderInfo != null && placeholderInfo.Optional;
							}
							break;
					}
				}
				nWildcardToCheckCount ++;
			}
			// A pattern made only of one trailing backslash has nothing to check and matches.
			if (nWildcardToCheckCount == 0) 
				return true;
			nWildcardCount = nWildcardToCheckCount;
			int nTextLength = text.Length;
			int nWildcardLast = -1;
			// nWildcardLast is the last position that cannot be skipped. Text matches only if its
			// last character lands on or after it.
			for (nWC = nWildcardCount - 1; nWC >= 0; nWC--)
			{
				if (!star[nWC]) 
				{
					nWildcardLast = nWC; 
					break; 
				}
			}
			// Empty text matches only when every pattern position is skippable, for example "*".
			if (nTextLength == 0) 
				return nWildcardLast == -1;

			// This is a backtracking search over text positions. For each text character, posN
			// lists the pattern positions it can match, and posSE caches the match tests as 0
			// unknown, 1 yes, -1 no.
			int[][]	posSE	= new int[nTextLength][];	// possible results of star[i] matching
			int[][]	posN	= new int[nTextLength][];	// possible results of non-star[i] matching
			int[]	countN	= new int[nTextLength];		// number of items in posN
			int[]	indexN	= new int[nTextLength];		// current indexes in posN
			int[]	valueN	= new int[nTextLength];		// values returned by GetFirstIndex

			for (nWC = 0; nWC < nTextLength; nWC ++)
			{
				posSE[nWC]	= new int[nWildcardCount];
				posN[nWC]	= new int[nWildcardCount];

				indexN[nWC] = -1;
			}

			int sIndex = 0;
			string uTextPre = null;
			// Case-insensitive literal tests compare the upper-cased text against patsU.
			bool UseToUpperPattern = !CaseSensitive;
			if (UseToUpperPattern) 
				uTextPre = ti.ToUpper(text);

			while (true)
			{
				// A fresh text position builds its candidate list. A position reached again by
				// backtracking reuses the list it already has.
				if (indexN[sIndex] == -1)
				{
					//GetFirstIndex;
					char ch = text[sIndex];
					int lo = 0;
					countN[sIndex] = 0;
					
					// The search resumes at the previous character's pattern position. It stays
					// there for an unescaped '*', which can absorb more characters, and otherwise
					// moves one position on.
					if (sIndex > 0)
					{
						lo = valueN[sIndex - 1];
						if (pats[lo] != '*' || obligatory[lo]) lo ++;
					}
					
					// Candidates are gathered across consecutive skippable positions until the
					// first non-skippable one. For "a*b", a character after 'a' checks positions 1
					// ('*') and 2 ('b').
					for (nWC = lo; nWC < nWildcardCount; nWC ++)
					{
						int res = posSE[sIndex][nWC];
						// Each test is computed once per text and pattern position and then reused
						// after backtracking.
						if (res == 0)
						{
							if (!obligatory[nWC])
								res = MatchWildcardPlace(ch, pats[nWC], ti) ? 1 : -1;
							else 
								res = ch == pats[nWC] || UseToUpperPattern && uTextPre[sIndex] == patsU[nWC] ? 1 : -1;
							posSE[sIndex][nWC] = res;
						}
						if (res > 0)
						{
							posN[sIndex][countN[sIndex]] = nWC;
							countN[sIndex] ++;
						}
						// A non-skippable position has to be consumed here, so later positions
						// cannot be candidates.
						if (!star[nWC]) 
							break;
					}
				} // GetFirstIndex;
	
				// This moves to the next candidate. When they are exhausted, the search backtracks
				// one character, or fails at the first character.
				indexN[sIndex] ++;
				// Clearing indexN to -1 makes the list rebuild if this position is reached again
				// from a different predecessor.
				if (indexN[sIndex] == countN[sIndex])
				{
					if (sIndex == 0) 
						return false;
					indexN[sIndex] = -1;
					sIndex --;
					continue;
				}

				// For "a*b" and "axb", the last character first takes '*' (position 1), which is
				// below nWildcardLast=2. The loop then retries the same character with 'b'
				// (position 2) and succeeds.
				valueN[sIndex] = posN[sIndex][indexN[sIndex]];
				// checking the ending
				if (sIndex + 1 == nTextLength && valueN[sIndex] >= nWildcardLast)
					return true;

				// At the last character sIndex stays put, so the next pass tries that character's
				// next candidate.
				if (sIndex + 1 != nTextLength)
					sIndex ++;
			}
		}

		/// <summary>
		/// Determines whether the input string is matched by the wildcard patterns.
		/// </summary>
		/// <param name="text">Input string.</param>
		/// <param name="errorInfo">Structure with the error message.</param>
		/// <returns></returns>
		public bool MatchWildcardPatterns(string text, ErrorInfo errorInfo)
		{
			// The list is split on the separator except where a backslash escapes the character.
			// For example, "a\|b|c" yields "a\|b" and "c", and the first pattern that matches
			// wins.
			if (TextHelper.IsNullOrEmptyString(m_strPatternString)) return true;			
			bool escape = false;
			int previous = 0;
			int patternLength  = m_strPatternString.Length;
			int itemSeparatorLength = m_strItemSeparator.Length;
			// Empty items between adjacent separators are skipped rather than tested.
			for (int i = 0; i < patternLength; i++)
			{
				if (!escape)
				{
					if (m_strPatternString[i] == '\\') 
						escape = true;
					else if (patternLength - i >= itemSeparatorLength && String.CompareOrdinal(m_strPatternString, i, m_strItemSeparator, 0, itemSeparatorLength) == 0) 
					{
						// After a match, i jumps past the separator, and the loop's i++ lands
						// exactly on the next item's first character.
						if (previous < i && MatchWildcardPattern(text, m_strPatternString.Substring(previous, i - previous)))
							return true;
						previous = i + itemSeparatorLength;
						i = previous - 1;
					}
				}
				else escape = false;
			}
			// A dangling final backslash escapes nothing and is excluded from the last item.
			if (escape)
				patternLength--;
			if ((previous < patternLength) && MatchWildcardPattern(text, m_strPatternString.Substring(previous, patternLength - previous)))
				return true;
			if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = Localization.Strings.MiscStrings.ErrWildcardError;
			return false;
		}
		
		/// <summary>
		/// Determines whether the input string is the specified regular expression.
		/// </summary>
		/// <param name="text">Input string.</param>
		/// <param name="errorInfo">Structure with the error message.</param>
		/// <returns></returns>
		public bool MatchRegex(string text, ErrorInfo errorInfo)
		{
			if (TextHelper.IsNullOrEmptyString(m_strPatternString)) return true;
			System.Text.RegularExpressions.RegexOptions options = (System.Text.RegularExpressions.RegexOptions)m_aunRegexOptionFlags;
			// Unless CaseSensitive is true, IgnoreCase is added on top of the configured flags,
			// which are cast bit for bit to RegexOptions.
			if (!CaseSensitive)
				options |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
			// Without the Multiline flag the pattern may match anywhere in the whole text. With
			// it, the text is split on CRLF and every line must match.
			if ((m_aunRegexOptionFlags & RegexOptionFlags.Multiline) == 0)
				return Regex.IsMatch(text, m_strPatternString, options);
			else
			{
				// Only "\r\n" separates lines here, so a bare "\n" stays inside one line.
				String[] split = Regex.Split(text, "\r\n");
				bool result = true;
				for (int i = 0; i < split.Length; i ++) 
				{
					Match m = Regex.Match(split[i], m_strPatternString, options);
					result = result && m.Success;
					if (!result)
						break;
				}
				if (result)
					return true;
			}
			// The regex-specific message is set only if errorInfo has no message yet.
			if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errRegularExpressionError;
			return false;
		}

		/// <summary>
		/// Determines whether the input string is matched based on validation method.
		/// </summary>
		/// <param name="text">Input string.</param>
		/// <param name="errorInfo">Structure with the error message.</param>
		/// <returns></returns>
		public bool Validate(string text, ErrorInfo errorInfo)
		{
			bool result = false;
			// Trimming happens before any matching, so list items and patterns are compared with
			// the trimmed text.
			text = TextHelper.TrimString(text, TrimStart, TrimEnd);
			switch (m_enmValidationType) 
			{
				case PreValidationTypeEnum.ExactList:
					result = MatchExactList(text, errorInfo);
					break;
				// This branch returns on its own. The request handler decides via Succeeded, and
				// the result handler is called only when it succeeded.
				case PreValidationTypeEnum.PreValidatingEvent:
					PreValidationEventArgs e = new PreValidationEventArgs(text, this, errorInfo);
					m_evtPreValidatingEvent(e);
					if (e.Succeeded) 
						m_evtValidatedEvent(e);
					else if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = GaldaZoStrings.errPreValidationError;
					return e.Succeeded;
				case PreValidationTypeEnum.Wildcards:
					result = MatchWildcardPatterns(text, errorInfo);
					break;
				case PreValidationTypeEnum.RegexPattern:
					result = MatchRegex(text, errorInfo);
					break;
			}
			// A Match method that failed has already put its specific message in errorInfo, so the
			// generic message here only fills an empty slot.
			if (result) 
				m_evtValidatedEvent(new PreValidationEventArgs(text, this, errorInfo));
			else if (errorInfo != null && TextHelper.IsNullOrEmptyString(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errPreValidationError;
            return result;
        }

		//
		// Static readonly fields.
		//

		// Characters reserved by the wildcard syntax.
		private static readonly string s_strPlaceholderChars = "?#*\\";

		//
		// Private fields.
		//

		// Validator of the Inherit property.
		private IValueComparer m_ufInheritValidator;
		// Validator of the RegexOptions property.
		private IValueComparer m_roufValidator;
		// Host control.
		private IInputBehavior m_galdaZoControl;
		// Handler performing the custom pre-validation.
		private PreValidationHandler m_evtPreValidatingEvent;
		// Handler called after successful pre-validation.
		private PreValidationHandler m_evtValidatedEvent;
		// Properties inherited from the host control.
		private PreValidationInheritFlags m_inhInheritTraits = PreValidationInheritFlags.All;
		// Validation type.
		private PreValidationTypeEnum m_enmValidationType = PreValidationTypeEnum.ExactList;
		// Whether to trim leading spaces;
		private bool m_blnTrimStart = false;
		// Whether to trim trailing spaces;
		private bool m_blnTrimEnd = true;
		// String with pre-validation pattern.
		private string m_strPatternString = "";
		// String to separate list items in PatternString.
		private string m_strItemSeparator = "|";
		// Regular expression options.
		private RegexOptionFlags m_aunRegexOptionFlags = RegexOptionFlags.None;
		// Collection with user-defined placeholders.
		private PlaceholderCollection m_phcPlaceholders;
		// Error message string.
		private string m_strErrorMessage = "";
		// Case-sensitive or not.
		private bool m_blnCaseSensitive = false;

		//
		// Constants.
		//

		private const string m_strInherit = "Inherit";
		private const string m_strRegexOptions = "RegexOptions";
	}
}
