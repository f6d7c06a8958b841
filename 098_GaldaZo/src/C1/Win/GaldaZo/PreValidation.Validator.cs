using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Drawing.Design;
using System.Drawing.Printing;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The PreValidation class implements the 'pre-validation' mechanism that can be helpful,
	/// if in certain situation full validation is not possible.
	/// </summary>
	/// <remarks>
	/// The control marks an error in the appropriate event, if one is triggered (Changing or Validating),
	/// otherwise the error is signalled by the Validate method. Validation is aborted as soon as pattern
	/// match is found (and then the control signals success) or all possibilities are exhausted (and then
	/// the control signals the error).
	/// Unlike Validation, pre-validation doesn't change the text, except for this, it's very similar,
	/// even sharing properties and event arguments with ValidationRule.
	/// </remarks>
	[
	TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter)),
	]
	public class PreValidation : MarshalByRefObject, IDisposable, IValidatorProvider
	{
		#region DESIGN TIME support (inheritance), internals and contructor
		internal PreValidation(Control control, ValidationEventHandler preValidatingEventMethod,
			ValidationEventHandler validatedEventMethod)
		{
			// Only an InputControl supplies the culture, case and trim settings this class
			// inherits, so any other control is rejected before any field is set.
			if (!(control is InputControl))
				throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, nameof(control));
			m_InheritValidator = FlagsConverter.NewUpdateValidator(this, nameof(Inherit));
			m_RegexOptionsValidator = FlagsConverter.NewUpdateValidator(this, nameof(RegexOptions));
			// The collection receives the reserved wildcard characters "?#*\\" so that custom
			// placeholders cannot redefine them.
			m_PlaceholderCollection = new PlaceholderCollection(reservedCustomPlaceholders);
			m_Control = (InputControl)control;
			m_PreValidatingEvent = preValidatingEventMethod;
			m_ValidatedEvent = validatedEventMethod;
		}

		void IDisposable.Dispose()
		{
		}

		UpdateValidator IValidatorProvider.GetInheritValidator(string propertyName)
		{
			// Only these two property names have an update validator; any other name yields null.
			switch (propertyName)
			{
				case "Inherit":
					return m_InheritValidator;
				case "RegexOptions":
					return m_RegexOptionsValidator;
			}
			return null;
		}
		#endregion

		#region PreValidation Settings
		/// <summary>
		/// The affected validation method.
		/// </summary>
		[
		C1Description("PreValidation.Validation", "Validation method."),
		DefaultValue(PreValidationTypeEnum.ExactList),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public PreValidationTypeEnum Validation
		{
			get { return m_PreValidationType; }
			set { m_PreValidationType = value; }
		}

		/// <summary>
		/// Manages inheritance of the PreValidation properties from the host control properties.
		/// </summary>
		[
		C1Description("PreValidation.Inherit", "Manages inheritance of the PreValidation properties from the host control properties."),
		DefaultValue(PreValidationInheritFlags.All),
		ParenthesizePropertyName(true),
		RefreshProperties(RefreshProperties.All),
		Browsable(false),
		Localizable(true)
		]
		public PreValidationInheritFlags Inherit
		{
			get { return m_Inherit; }
			set
			{
				// The validator decides whether the new flags are applied; if it refuses, the
				// assignment is silently ignored.
				if (m_InheritValidator.ShouldSetValue(m_Inherit, value))
					m_Inherit = value;
			}
		}
		private PreValidationInheritFlags m_Inherit = PreValidationInheritFlags.All;

		/// <summary>
		/// Is the string comparison case-sensitive? Applies for all pre-validation types.
		/// </summary>
		[
		C1Description("PreValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool CaseSensitive
		{
			get
			{
				// While the inherit flag is set, the host control's value wins and the local field
				// is ignored.
				if ((m_Inherit & PreValidationInheritFlags.CaseSensitive) != 0)
					return m_Control.GaldaZoCaseSensitive;
				else
					return m_CaseSensitive;
			}
			set
			{
				m_CaseSensitive = value;
				// Setting a value explicitly clears the inherit flag, so later changes on the host
				// no longer reach this property.
				m_Inherit &= ~PreValidationInheritFlags.CaseSensitive;
			}
		}
		bool m_CaseSensitive = false;
		/// <summary>
		/// Do we need to serialize the CaseSensitive property?
		/// </summary>
		/// <returns>True, if the property should be serialized.</returns>
		protected bool ShouldSerializeCaseSensitive()
		{
			// The value is serialized only when it is no longer inherited and differs from the
			// host's value.
			return ((m_Inherit & PreValidationInheritFlags.CaseSensitive) == 0 &&
				(m_CaseSensitive != m_Control.GaldaZoCaseSensitive));
		}
		/// <summary>
		/// Resets the property to the defaults.
		/// </summary>
		protected void ResetCaseSensitive()
		{
			m_CaseSensitive = m_Control.GaldaZoCaseSensitive;
			// Resetting copies the host value first and then restores inheritance, so both paths
			// read the same value.
			m_Inherit |= PreValidationInheritFlags.CaseSensitive;
		}

		/// <summary>
		/// Error message shown in the standard message box and/or in the exception.
		/// </summary>
		[
		C1Description("PreValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public string ErrorMessage
		{
			get
			{
				if ((m_Inherit & PreValidationInheritFlags.ErrorMessage) != 0)
					return m_Control.GaldaZoErrorMessage;
				else
					return m_ErrorMessage;
			}
			set
			{
				// Null is stored as an empty string, so readers never have to check for null.
				m_ErrorMessage = (value != null) ? value : "";
				m_Inherit &= ~PreValidationInheritFlags.ErrorMessage;
			}
		}
		string m_ErrorMessage = "";
		/// <summary>
		/// Do we need to serialize the ErrorMessage property?
		/// </summary>
		/// <returns>True, if the property should be serialized.</returns>
		protected bool ShouldSerializeErrorMessage()
		{
			return ((m_Inherit & PreValidationInheritFlags.ErrorMessage) == 0 &&
				!StringHelper.IsEmpty(m_ErrorMessage));
		}
		/// <summary>
		/// Resets the property to the defaults.
		/// </summary>
		protected void ResetErrorMessage()
		{
			m_ErrorMessage = "";
			m_Inherit |= PreValidationInheritFlags.ErrorMessage;
		}

		/// <summary>
		/// Trim leading spaces before validation?
		/// </summary>
		[
		C1Description("PreValidation.TrimStart", "If True, leading spaces are removed before validation."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool TrimStart
		{
			get
			{
				if ((m_Inherit & PreValidationInheritFlags.TrimStart) != 0)
					return m_Control.GaldaZoTrimStart;
				else
					return m_TrimStart;
			}
			set
			{
				m_TrimStart = value;
				m_Inherit &= ~PreValidationInheritFlags.TrimStart;
				// Trimming changes what is displayed, so the host is asked to reformat right away.
				m_Control.C1Format();
			}
		}
		bool m_TrimStart = false;
		/// <summary>
		/// Do we need to serialize the TrimStart property?
		/// </summary>
		/// <returns>True, if the property should be serialized.</returns>
		protected bool ShouldSerializeTrimStart()
		{
			return ((m_Inherit & PreValidationInheritFlags.TrimStart) == 0 &&
				(m_TrimStart != m_Control.GaldaZoTrimStart));
		}
		/// <summary>
		/// Resets the property to the defaults.
		/// </summary>
		protected void ResetTrimStart()
		{
			m_TrimStart = m_Control.GaldaZoTrimStart;
			m_Inherit |= PreValidationInheritFlags.TrimStart;
		}

		/// <summary>
		/// Trim trailing spaces before validation?
		/// </summary>
		[
		C1Description("PreValidation.TrimEnd", "If True, trailing spaces are removed before validation."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public bool TrimEnd
		{
			get
			{
				if ((m_Inherit & PreValidationInheritFlags.TrimEnd) != 0)
					return m_Control.GaldaZoTrimEnd;
				else
					return m_TrimEnd;
			}
			set
			{
				m_TrimEnd = value;
				m_Inherit &= ~PreValidationInheritFlags.TrimEnd;
				m_Control.C1Format();
			}
		}
		bool m_TrimEnd = true;
		/// <summary>
		/// Do we need to serialize the TrimEnd property?
		/// </summary>
		/// <returns>True, if the property should be serialized.</returns>
		protected bool ShouldSerializeTrimEnd()
		{
			return ((m_Inherit & PreValidationInheritFlags.TrimEnd) == 0 &&
				(m_TrimEnd != m_Control.GaldaZoTrimEnd));
		}
		/// <summary>
		/// Resets the property to the defaults.
		/// </summary>
		protected void ResetTrimEnd()
		{
			m_TrimEnd = m_Control.GaldaZoTrimEnd;
			m_Inherit |= PreValidationInheritFlags.TrimEnd;
		}

		/// <summary>
		/// String containing the pattern used in pre-validation.
		/// </summary>
		[
		C1Description("PreValidation.PatternString", "String containing the validation pattern."),
		DefaultValue(""),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public string PatternString
		{
			get { return m_PatternString; }
			set { m_PatternString = (value != null) ? value : ""; }
		}
		string m_PatternString = "";

		/// <summary>
		/// String used as the items separator in PatternString.
		/// </summary>
		[
		C1Description("PreValidation.ItemSeparator", "String separating list items in PatternString."),
		DefaultValue("|"),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public string ItemSeparator
		{
			get { return m_ItemSeparator; }
			set
			{
				// An empty separator would make IndexOf match at the same position forever, so it
				// is refused.
				if (StringHelper.IsEmpty(value))
					throw new ArgumentException(GaldaZoStrings.errEmptyItemSeparator);
				m_ItemSeparator = value;
			}
		}
		string m_ItemSeparator = "|";

		/// <summary>
		/// User-defined wildcard characters
		/// </summary>
		[
		C1Description("PreValidation.CustomPlaceholders", "The collection of user-defined characters to use in a wildcard pattern."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public PlaceholderCollection CustomPlaceholders
		{
			get
			{
				return m_PlaceholderCollection;
			}
		}
		PlaceholderCollection m_PlaceholderCollection;
		/// <summary>
		/// Do we need to serialize the CustomPlaceholders property?
		/// </summary>
		/// <returns>True, if the property should be serialized.</returns>
		protected bool ShouldSerializeCustomPlaceholders()
		{
			return m_PlaceholderCollection.Count > 0;
		}
		/// <summary>
		/// Resets the property to the defaults.
		/// </summary>
		protected void ResetCustomPlaceholders()
		{
			m_PlaceholderCollection.Clear();
		}

		/// <summary>
		/// Affects regular expression matching.
		/// </summary>
		[
		C1Description("PreValidation.RegexOptions", "Settings affecting regular expression matching."),
		DefaultValue(RegexOptionFlags.None),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		public RegexOptionFlags RegexOptions
		{
			get { return m_RegexOptions; }
			set
			{
				if (m_RegexOptionsValidator.ShouldSetValue(m_RegexOptions, value))
					m_RegexOptions = value;
			}
		}
		private RegexOptionFlags m_RegexOptions = RegexOptionFlags.None;
		#endregion

		#region Pre-Validation Methods and Properties
		/// <summary>
		/// Resets all PreValidation properties to the defaults.
		/// </summary>
		public void Reset()
		{
			Inherit = PreValidationInheritFlags.All;
			m_PreValidationType = PreValidationTypeEnum.ExactList;
			m_PatternString = "";
			m_ItemSeparator = "|";
			m_TrimStart = false;
			m_TrimEnd = true;
			m_RegexOptions = RegexOptionFlags.None;
			m_PlaceholderCollection.Clear();
			m_ErrorMessage = "";
			m_CaseSensitive = false;
		}

		/// <summary>
		/// Tells whether the supplied text matches one of the values
		/// in PatternString (exact list - extended BNF grammar).
		/// </summary>
		/// <param name="text">The tested string.</param>
		/// <param name="errorInfo">The ErrorInfo instance used in exception, if provided
		/// (ErrorMessage isn't overwritten, if already set).</param>
		/// <returns>True, if match found.</returns>
		public bool MatchExactList(string text, ErrorInfo errorInfo)
		{
			// An empty pattern accepts any text.
			if (StringHelper.IsEmpty(m_PatternString))
				return true;

			ArrayList list = new ArrayList(16);

			// lets parse the pattern string
			int start = 0;
			int itemSeparatorLength = m_ItemSeparator.Length;
			int lengthLeft = m_PatternString.Length;
			// Starts as true so that a pattern ending exactly on a separator (for example "a|b|")
			// gets an extra empty item.
			bool endsWithSeparator = true;
			while (start != lengthLeft)
			{
				// Separators are found by plain substring search; backslash escapes are not
				// honoured in the exact list.
				int pos = m_PatternString.IndexOf(m_ItemSeparator, start);
				if (pos == -1)
				{
					list.Add(m_PatternString.Substring(start));
					endsWithSeparator = false;
					break;
				}

				list.Add(m_PatternString.Substring(start, pos - start));
				start = pos + itemSeparatorLength;
			}

			// a trailing separator is followed by an empty item...
			if (endsWithSeparator)
				list.Add("");

			// ...which matters only when the text is empty
			if (!StringHelper.IsEmpty(text))
			{
				// The comparison follows the control's culture; with case-insensitivity "abc"
				// equals "ABC".
				CompareOptions options = CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
				CompareInfo ci = m_Control.GaldaZoCurrentCulture.CompareInfo;
				foreach (string acceptedText in list)
					if (ci.Compare(text, acceptedText, options) == 0)
						return true;
			}
			else
				foreach (string acceptedText in list)
					if (StringHelper.IsEmpty(acceptedText))
						return true;

			// An error message already set by the caller is kept; the list error only fills in a
			// blank one.
			if (errorInfo != null && StringHelper.IsEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errExactListError;
			return false;
		}

		// reserved wildcard characters
		static readonly string reservedCustomPlaceholders = "?#*\\";

		/// <summary>
		/// Tells whether a text character satisfies a wildcard or custom-placeholder rule
		/// character. Literal characters return false.
		/// </summary>
		bool IsWild(char candidate, char rule, TextInfo ti)
		{
			// handle basic wildcards
			if (rule == '?' || rule == '*')
				return true;
			if (rule == '#')
				return char.IsDigit(candidate); // don't use IsNumber!
			// custom placeholders
			int dbgIdx = m_PlaceholderCollection.IndexOf(rule);
			if (dbgIdx >= 0)
			{
				CustomPlaceholder cp = m_PlaceholderCollection[dbgIdx];
				if (cp.CaseSensitive)
					return cp.Excluding ^ cp.LookupChars.IndexOf(candidate) != -1;
				else
				{
					// Without case sensitivity, both the upper- and lower-case forms are looked
					// up, so "a" matches lookup chars "A" or "a".
					int r = cp.LookupChars.IndexOf(ti.ToUpper(candidate));
					if (r == -1)
						r = cp.LookupChars.IndexOf(ti.ToLower(candidate));
					return cp.Excluding ^ r != -1;
				}
			}
			return false;
		}

		/// <summary>
		/// Tests whether a given text matches the single wildcard pattern.
		/// </summary>
		/// <param name="text">The tested string.</param>
		/// <param name="pattern">The pattern against which the text is tested.</param>
		/// <returns>True, if matches.</returns>
		public bool MatchWildcardPattern(string text, string pattern)
		{
			// An empty pattern matches everything, and null text is treated as empty.
			if (StringHelper.IsEmpty(pattern))
				return true;
			if (text == null)
				text = "";

			TextInfo ti = m_Control.GaldaZoCurrentCulture.TextInfo;

			// tokenize
			int patLen = pattern.Length;
			char[] rule = new char[patLen];
			char[] ruleU = new char[patLen];
			bool[] mandatory = new bool[patLen];
			bool[] optional = new bool[patLen];
			bool seenBackslash = false;

			int ruleLen = 0;
			for (int patPos = 0; patPos < patLen; patPos++)
			{
				// A backslash escapes the next character, making it a mandatory literal. The
				// backslash itself produces no rule entry, and "\\\\" yields a literal backslash.
				if (pattern[patPos] == '\\' && !seenBackslash)
					seenBackslash = true;
				else
				{
					char ch = pattern[patPos];
					rule[ruleLen] = ch;
					ruleU[ruleLen] = ti.ToUpper(ch);
					if (!seenBackslash)
					{
						if (ch != '*' && ch != '?' && ch != '#')
						{
							// process only character literals, not wildcards
							int dbgIdx = m_PlaceholderCollection.IndexOf(ch);
							// A plain literal is mandatory; a custom placeholder is not mandatory
							// and is optional only if its Optional flag is set.
							mandatory[ruleLen] = true;
							optional[ruleLen] = false;
							if (dbgIdx >= 0)
							{
								CustomPlaceholder dbgPH = m_PlaceholderCollection[dbgIdx];
								mandatory[ruleLen] = dbgPH == null;
								optional[ruleLen] = dbgPH != null && dbgPH.Optional;
							}
						}
						else
						{
							mandatory[ruleLen] = false;
							// "?" and "#" consume exactly one character, while "*" may also match
							// nothing.
							optional[ruleLen] = ch == '*';
						}
					}
					else
					{
						seenBackslash = false;
						mandatory[ruleLen] = true;
						optional[ruleLen] = false;
					}
					ruleLen++;
				}
			}

			// A pattern that is only a trailing backslash leaves no rules and matches anything.
			if (ruleLen == 0)
				return true;

			// the number of written chars may have changed due to omitting backslashes
			patLen = ruleLen;

			int textLen = text.Length;
			// find the position of last nonoptional sign in rule (>=0 if found)
			int rightBoundary = -1;
			// Every rule after rightBoundary is optional, so the match may end once the text has
			// reached or passed it.
			for (int i = patLen - 1; i >= 0; i--)
				if (!optional[i])
				{
					rightBoundary = i;
					break;
				}
			
			// handle the degenerate cases
			if (textLen == 0)
				return (rightBoundary == -1);

			// wire up the data structures for each of the specified character position
			int[][] isWild = new int[textLen][];
			int[][] nextByte = new int[textLen][];
			int[] isWildCount = new int[textLen];
			int[] currWild = new int[textLen];
			int[] lastRuleChar = new int[textLen];

			int i2;
			for (i2 = 0; i2 < textLen; i2++)
			{
				isWild[i2] = new int[patLen];
				nextByte[i2] = new int[patLen];
				currWild[i2] = -1;
			}

			int index = 0;
			string upperText = null;
			bool useUpperText = !this.CaseSensitive;
			if (useUpperText)
				upperText = ti.ToUpper(text);

			// run through the specified text
			while (true)
			{
				// -1 means this position has no candidate list yet, so one is built now.
				if (currWild[index] == -1)
				{
					char currChar = text[index];

					// determine the characters that are wild at this position to make sure
					// that we won't use the same character more than once in a row (aka X* doesn't
					// match the string XX as two separate X's.  We need to make sure X only matches
					// as X*.
					int searchBegin = 0;
					isWildCount[index] = 0;
					if (index > 0)
					{
						searchBegin = lastRuleChar[index - 1];
						// Matching restarts at the rule used for the previous character. That rule
						// is kept only if it is a non-mandatory "*" that can absorb more text;
						// otherwise the next rule is taken.
						if (rule[searchBegin] != '*' || mandatory[searchBegin])
							++searchBegin;
					}
					
					for (i2 = searchBegin; i2 < patLen; i2++)
					{
						int r = isWild[index][i2];
						if (r == 0)
						{
							if (mandatory[i2])
							{
								r = currChar == rule[i2] ||
									(useUpperText && (upperText[index] == ruleU[i2])) ? 1 : -1;
							}
							else
							{
								// wildcards and custom placeholders
								r = IsWild(currChar, rule[i2], ti) ? 1 : -1;
							}
							isWild[index][i2] = r;
						}

						if (r > 0)
						{
							nextByte[index][isWildCount[index]] = i2;
							isWildCount[index]++;
						}
						// A non-optional rule must be consumed here, so no rule beyond it can be a
						// candidate.
						if (!optional[i2])
							break;
					}
				}

				currWild[index]++;

				// Once every candidate is used up, this position is cleared and the search steps
				// back one character; if there is nowhere to go back to, the match fails.
				if (currWild[index] == isWildCount[index])
				{
					if (index == 0)
						return false;

					// no valid character found for this position; so back track.
					currWild[index] = -1;
					--index;
				}
				else
				{
					// valid character found at this location; now move on to next character of
					// text and rule.
					lastRuleChar[index] = nextByte[index][currWild[index]];
					if (index + 1 == textLen)
					{
						// The last text character matched, but if required rules remain after it
						// the loop tries the next candidate or backtracks.
						if (lastRuleChar[index] >= rightBoundary)
							break;
					}
					else
						++index;
				}
			}

			// found a valid rule that matches
			return true;
		}

		/// <summary>
		/// Tests whether a given text matches the complex wildcard pattern.
		/// </summary>
		/// <param name="text">The tested string.</param>
		/// <param name="errorInfo">The ErrorInfo instance used in exception, if provided
		/// (ErrorMessage isn't overwritten, if already set).</param>
		/// <returns>True, if the string matches.</returns>
		public bool MatchWildcardPatterns(string text, ErrorInfo errorInfo)
		{
			// The pattern is split on ItemSeparator, skipping any separator escaped with a
			// backslash. Each part is tested on its own, and the first match wins.
			if (StringHelper.IsEmpty(m_PatternString))
				return true;

			bool seenBackslash = false;
			int begin = 0;
			int patternLength = m_PatternString.Length;
			int itemSeparatorLength = m_ItemSeparator.Length;
			for (int iStr = 0; iStr < patternLength; iStr++)
			{
				if (!seenBackslash)
				{
					if (m_PatternString[iStr] == '\\')
						seenBackslash = true;
					else if ((patternLength - iStr >= itemSeparatorLength) &&
						String.CompareOrdinal(m_PatternString, iStr, m_ItemSeparator, 0,
						itemSeparatorLength) == 0)
					{
						// Empty parts, such as those from "a||b", are skipped rather than matching
						// everything.
						if (begin < iStr)
							// test only if substring is at least 1 char
							if (MatchWildcardPattern(text, m_PatternString.Substring(begin, iStr - begin)))
								return true;

						begin = iStr + itemSeparatorLength;
						iStr = begin - 1; // -1 because of iStr++ at the end of the loop
					}
				}
				else
					seenBackslash = false;
			}

			// A trailing lone backslash is dropped from the final part.
			if (seenBackslash)
				--patternLength; // Skip the backslash at the end of the string.

			if (begin < patternLength)
				// test only if substring is at least 1 char
				if (MatchWildcardPattern(text, m_PatternString.Substring(begin, patternLength - begin)))
					return true;

			if (errorInfo != null && StringHelper.IsEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = Localization.Strings.MiscStrings.ErrWildcardError;
			return false;
		}

		/// <summary>
		/// Tests whether a given text matches a complete regular expression definition in PatternString.
		/// </summary>
		/// <param name="text">The tested string.</param>
		/// <param name="errorInfo">The ErrorInfo instance used in exception, if provided
		/// (ErrorMessage isn't overwritten, if already set).</param>
		/// <returns>True, if the string matches.</returns>
		public bool MatchRegex(string text, ErrorInfo errorInfo)
		{
			if (StringHelper.IsEmpty(m_PatternString))
				return true;

			// The enum values are cast straight to the framework's RegexOptions, so their numeric
			// values must match.
			System.Text.RegularExpressions.RegexOptions options = (System.Text.RegularExpressions.RegexOptions)m_RegexOptions;
			if (!CaseSensitive)
				options |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;

			if ((m_RegexOptions & RegexOptionFlags.Multiline) == 0)
			{
				// IsMatch succeeds on any partial match; anchors in the pattern are needed to
				// match the whole text.
				return Regex.IsMatch(text, m_PatternString, options);
			}
			else
			{
				// because whole text cannot be checked using options.Multiline = true, we have to split
				// text into lines in Text, and then test each one individually. RegexOptions.Multiline
				// option doesn't treat \r\n separator as a single char, but Split catches the whole
				// separator.
				string[] list = Regex.Split(text, "\r\n");

				bool succeeded = true;
				for (int i = 0; i < list.Length; i++)
				{
					// construct the check
					Match match = Regex.Match(list[i], m_PatternString, options);
					succeeded = succeeded && match.Success;
					// stop at first fail
					if (!succeeded)
						break;
				}
				if (succeeded)
					return true;
			}

			if (errorInfo != null && StringHelper.IsEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errRegularExpressionError;
			return false;
		}

		/// <summary>
		/// Runs the pre-validation with the specified settings;
		/// </summary>
		/// <param name="text">The validated text</param>
		/// <param name="errorInfo">The ErrorInfo instance used in exception, if provided
		/// (ErrorMessage isn't overwritten, if already set).</param>
		/// <returns>True, if the validation succeeded.</returns>
		public bool Validate(string text, ErrorInfo errorInfo)
		{
			bool succeeded = false;

			// Trimming happens before dispatch, so every validation mode and both events see the
			// trimmed text.
			text = StringHelper.Trim(text, TrimStart, TrimEnd);
			
			switch (m_PreValidationType)
			{
				case PreValidationTypeEnum.ExactList:
					succeeded = MatchExactList(text, errorInfo);
					break;
				case PreValidationTypeEnum.PreValidatingEvent:
					PreValidationEventArgs ea = new PreValidationEventArgs(text, this, errorInfo);
					// The event handler decides the result. Its success also raises the validated
					// event, and the method returns here without reaching the common tail.
					m_PreValidatingEvent(ea);
					if (ea.Succeeded)
						m_ValidatedEvent(ea);
					else if (errorInfo != null && StringHelper.IsEmpty(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = GaldaZoStrings.errPreValidationError;
					return ea.Succeeded;
				case PreValidationTypeEnum.Wildcards:
					succeeded = MatchWildcardPatterns(text, errorInfo);
					break;
				case PreValidationTypeEnum.RegexPattern:
					succeeded = MatchRegex(text, errorInfo);
					break;
			}

			if (succeeded)
				m_ValidatedEvent(new PreValidationEventArgs(text, this, errorInfo));
			else if (errorInfo != null && StringHelper.IsEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = GaldaZoStrings.errPreValidationError;
			return succeeded;
		}
		#endregion

		#region Internal stuff
		/// <summary>
		/// Defaults to ExactList, the first enum value, matching the DefaultValue attribute and
		/// Reset.
		/// </summary>
		private PreValidationTypeEnum m_PreValidationType;

		private UpdateValidator m_InheritValidator;
		private UpdateValidator m_RegexOptionsValidator;

		private InputControl m_Control;
		private ValidationEventHandler m_PreValidatingEvent;
		private ValidationEventHandler m_ValidatedEvent;
		#endregion
	}
}
