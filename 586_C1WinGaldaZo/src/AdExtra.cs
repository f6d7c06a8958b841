/*
 * PreValidation checks a text value against a pattern for a host EditableControl, using an exact
 * list, wildcard patterns, a regular expression or a caller-supplied validating delegate. Validate
 * trims the text, picks the matcher from Validation, and calls the validated delegate on success.
 * On failure it writes a message into ErrorInfo only when none is set yet. CaseSensitive,
 * ErrorMessage, TrimStart and TrimEnd come from the host control while their Inherit flag is set,
 * and from local fields otherwise. Wildcard patterns may use user-defined placeholder characters,
 * each a CustomPlaceholder held in a PlaceholderCollection that checks every item added through
 * Add, Insert or the IList path.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.Text;
	using System.Collections;
	using System.Runtime.Serialization;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.Globalization;
	using System.ComponentModel;
	using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
	using System.Drawing.Design;
	using System.Security.Permissions;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.Versioning;
	using System.Security;
    using Microsoft.Win32;
	using C1.Util;
	using C1.Util.Localization;

	[TypeConverter(typeof(C1.Win.GaldaZo.Design.GenericInheritConverter))]
	public partial class PreValidation  : MarshalByRefObject, IDisposable, C1.Util.Design.IValidatorProvider
	{
		/// <summary>
		/// Host control, cast in the constructor; it supplies the inherited property values and the
		/// culture used by MatchExactList.
		/// </summary>
		EditableControl ame;
		/// <summary>
		/// Called only when Validation is PreValidatingEvent; it decides success through the event
		/// args' Succeeded.
		/// </summary>
		PreValidationHandler validatingDelegate;
		/// <summary>
		/// Called after every successful validation, with the trimmed text.
		/// </summary>
		PreValidationHandler validatedDelegate;
		PreValidationTypeEnum validationType = PreValidationTypeEnum.ExactList;
		string patternString = "";
		/// <summary>
		/// Never null or empty, because the ItemSeparator setter throws on such values.
		/// </summary>
		string itemSeparator = "|";
		/// <summary>
		/// All by default, so every inheritable property reads the host control until its flag is
		/// cleared.
		/// </summary>
		PreValidationInheritFlags inherit = PreValidationInheritFlags.All;
		bool trimStart = false;
		/// <summary>
		/// Defaults to true, which is why ShouldSerializeTrimEnd persists only a false value.
		/// </summary>
		bool trimEnd = true;
		private PlaceholderCollection placeholders;
		/// <summary>
		/// Handed out by GetValidatorFor and used by the Inherit setter to accept or refuse a flag
		/// change.
		/// </summary>
		private C1.Util.Design.UpdateValidator inheritValidator = null; 
		private RegexOptionFlags regexOptions = RegexOptionFlags.None;
		private C1.Util.Design.UpdateValidator regexOptionsValidator = null; 
		string errorMessage = "";
		bool caseSensitive = false;
		/// <summary>
		/// Characters a custom placeholder may not use: the built-in wildcards ?, # and * and the
		/// backslash escape.
		/// </summary>
		static readonly string reservedChars = "?#*\\";

        internal PreValidation(Control control, PreValidationHandler validatingDelegate, PreValidationHandler validatedDelegate)
		{
			// Any control that is not an EditableControl is refused before any state is built.
			if (!(control is EditableControl))
				throw new ArgumentException(InputResources.ControlInterfaceMessage, "control");

			inheritValidator = C1.Util.Design.FlagsConverter.NewUpdateValidator(this, "Inherit");
			regexOptionsValidator = C1.Util.Design.FlagsConverter.NewUpdateValidator(this, "RegexOptions");

			// The reserved characters are passed in so CheckItemBeforeAdding can refuse them as
			// placeholders.
			placeholders = new PlaceholderCollection(reservedChars);
			placeholders.Changed += new EventHandler(PlaceholderCollectionChanged);
			ame = (EditableControl)control;
            this.validatingDelegate = validatingDelegate;
			this.validatedDelegate = validatedDelegate;
		}

		void IDisposable.Dispose()
		{
		}

		/// <summary>
		/// Returns the flag validator for "Inherit" or "RegexOptions", and null for any other
		/// property name.
		/// </summary>
		C1.Util.Design.UpdateValidator C1.Util.Design.IValidatorProvider.GetValidatorFor(string propertyName)
		{
			switch(propertyName)
			{
				case "Inherit": return this.inheritValidator;
				case "RegexOptions": return this.regexOptionsValidator;
			}
			return null;
		}

		[RefreshProperties(RefreshProperties.Repaint),
		 DefaultValue(PreValidationTypeEnum.ExactList),
		 Localization("PreValidation.Validation", "Validation method.")
		]
		[Localizable(true)]
		public PreValidationTypeEnum Validation
		{
			get
			{
				return validationType;
			}
			set
			{
				validationType = value;
			}
		}
 
		[RefreshProperties(RefreshProperties.All),
		DefaultValue(PreValidationInheritFlags.All),
		Localization("PreValidation.Inherit", "Manages inheritance of the PreValidation properties from the host control properties."),
		Localizable(true),
		ParenthesizePropertyName(true)
		]
		public PreValidationInheritFlags Inherit
		{
			get
			{
				return inherit;
			}
			set
			{
				// A change the validator refuses is dropped silently and the old flags stay.
				if (inheritValidator.IsValid(inherit, value))
					inherit = value;
			}
		}

		[Localization("PreValidation.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False."),
        Localizable(true)]
		public bool CaseSensitive
		{
			get
			{
				// The setter always stores the local field, even while inherited, so the stored
				// value takes effect once the CaseSensitive flag is cleared.
				if ((inherit & PreValidationInheritFlags.CaseSensitive) != 0)
					return ame.GetCaseSensitive();
				else
					return caseSensitive;
			}
			set
			{
				caseSensitive = value;
			}
		}

		protected bool ShouldSerializeCaseSensitive()
		{
			// Persisted only when not inherited and different from the false default.
			return (inherit & PreValidationInheritFlags.CaseSensitive) == 0 && caseSensitive == true;
		}

		[Localization("PreValidation.ErrorMessage", "Error message shown in the standard message box and/or in the exception."),
         Localizable(true)]
		public string ErrorMessage
		{
			get
			{
				if ((inherit & PreValidationInheritFlags.ErrorMessage) != 0)
					return ame.GetErrorMessage();
				else
					return errorMessage;
			}
			set
			{
				// Null is stored as an empty string.
				errorMessage = (value == null) ? "" : value;
			}
		}

		protected bool ShouldSerializeErrorMessage()
		{
			// Persisted only when the local message is in effect and not empty.
			return (inherit & PreValidationInheritFlags.ErrorMessage) == 0 && !InternalUtils.IsNullOrEmpty(errorMessage);
		}

		[Localizable(true),
		 Localization("PreValidation.TrimStart", "If True, leading spaces are removed before validation.")
		]
		public bool TrimStart
		{
			get
			{
				if ((inherit & PreValidationInheritFlags.TrimStart) != 0)
					return ame.GetTrimStart();
				else
					return trimStart;
			}
			set
			{
				trimStart = value;
				// The host is notified only when the local value is the one in effect, because an
				// inherited value ignores this field.
				if ((inherit & PreValidationInheritFlags.TrimStart) == 0)
					ame.RemoveIfEmptyText();
			}
		}

		protected bool ShouldSerializeTrimStart()
		{
			return (inherit & PreValidationInheritFlags.TrimStart) == 0 && trimStart == true;
		}

		[Localizable(true),
		Localization("PreValidation.TrimEnd", "If True, trailing spaces are removed before validation.")
		]
		public bool TrimEnd
		{
			get
			{
				if ((inherit & PreValidationInheritFlags.TrimEnd) != 0)
					return ame.GetTrimEnd();
				else
					return trimEnd;
			}
			set
			{
				trimEnd = value;
				if ((inherit & PreValidationInheritFlags.TrimEnd) == 0)
					ame.RemoveIfEmptyText();
			}
		}

		protected bool ShouldSerializeTrimEnd()
		{
			// Persisted only when not inherited and different from the true default.
			return (inherit & PreValidationInheritFlags.TrimEnd) == 0 && trimEnd == false;
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true),
		Localization("PreValidation.PatternString", "String containing the validation pattern."),
		DefaultValue("")]
		public string PatternString
		{
			get
			{
				return patternString;
			}
			set
			{
				// Null becomes an empty string, and an empty pattern makes all three matchers
				// accept any text.
				patternString = (value == null) ? "" : value;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue("|"),
         Localization("PreValidation.ItemSeparator", "String separating list items in PatternString."),
         Localizable(true)]
		public string ItemSeparator
		{
			get
			{
				return itemSeparator;
			}
			set
			{
				// An empty separator would never advance the split loop in MatchExactList, because
				// IndexOf of an empty string returns its start index.
				if (InternalUtils.IsNullOrEmpty(value))
					throw new ArgumentException(InputResources.EmptySeparatorMessage); 
				itemSeparator = value;
			}
		}

		[Localization("PreValidation.CustomPlaceholders", "The collection of user-defined characters to use in a wildcard pattern."),
        RefreshProperties(RefreshProperties.Repaint),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Localizable(true)]
		public PlaceholderCollection CustomPlaceholders
		{
			get
			{
				return placeholders;
			}
		}

		protected bool ShouldSerializeCustomPlaceholders()
		{
			// Persisted only when at least one placeholder exists.
			return placeholders.Count > 0;
		}

		[RefreshProperties(RefreshProperties.Repaint),
         Localization("PreValidation.RegexOptions", "Settings affecting regular expression matching."),
		DefaultValue(RegexOptionFlags.None),
         Localizable(true)]
		public RegexOptionFlags RegexOptions
		{
			get
			{
				return regexOptions;
			}
			set
			{
				// A change the validator refuses is dropped silently.
				if (regexOptionsValidator.IsValid(regexOptions, value))
					regexOptions = value;
			}
		}

		/// <summary>
		/// Splits PatternString on ItemSeparator and accepts the text if it equals any item. For
		/// example, "a||b|" gives the items "a", "", "b" and a trailing "", so an empty text is
		/// accepted. An empty PatternString accepts everything.
		/// </summary>
		public bool MatchExactList(string text, ErrorInfo errorInfo)
		{
			if (InternalUtils.IsNullOrEmpty(patternString))
				return true;

			ArrayList aText2 = new ArrayList(16);
			int cp1 = 0;
			// Length of the separator, used to step past each separator that is found.
			int cp2 = itemSeparator.Length;
			int len = patternString.Length;
			while (cp1 != len)
			{
				int curPos = patternString.IndexOf(itemSeparator, cp1);

				if (curPos == -1)
				{
					aText2.Add(patternString.Substring(cp1));
					break;
				}
				aText2.Add(patternString.Substring(cp1, curPos - cp1));
				cp1 = curPos + cp2;
			}
			if (cp1 == len)
				aText2.Add(""); // patternString ends with ItemSeparator, so the empty text is allowed

			// Null or empty text passes only when the pattern holds an empty item, which comes
			// from a leading, doubled or trailing separator.
			if (InternalUtils.IsNullOrEmpty(text))
			{
				foreach(string el in aText2)
					if (InternalUtils.IsNullOrEmpty(el))
						return true;
			}
			else
			{
				CompareOptions compOpts = CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
				// The comparison follows the host's mask culture and ignores case unless
				// CaseSensitive is in effect.
				CompareInfo ci = ame.GetMaskCultureInfo().CompareInfo;
				foreach(string el in aText2)
					if (ci.Compare(text, el, compOpts) == 0)
						return true;
			}
            // A message already present in errorInfo is kept, and this one is written only into an
            // empty slot.
            if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = InputResources.ExactListMissingMessage; 

			return false;
		}

		/// <summary>
		/// Tests one text character against one pattern character. ? and * match anything, #
		/// matches a character for which char.IsDigit is true, and a custom placeholder looks up
		/// LookupChars, with Excluding flipping the result by XOR. Any other pattern character
		/// returns false.
		/// </summary>
		bool MatchSinglePlaceholder(char origChar, char maskChar, TextInfo ti)	
		{
			if (maskChar == '?' || maskChar == '*')
				return true;

			if (maskChar == '#')
				return char.IsDigit(origChar);

			int idx = placeholders.IndexOf(maskChar);
			if (idx >= 0)
			{
				CustomPlaceholder cph = placeholders[idx];
				if (cph.CaseSensitive) // Perform case-sensitive search
					return cph.Excluding ^ (cph.LookupChars.IndexOf(origChar) != -1);
				
				// Without case sensitivity, the upper-case form is tried first and then the
				// lower-case form. For example, LookupChars "abc" and text 'B' miss on 'B', find
				// 'b' at index 1, and match.
				int len = cph.LookupChars.IndexOf(ti.ToUpper(origChar));
				if (len == -1)
					len = cph.LookupChars.IndexOf(ti.ToLower(origChar));

				return cph.Excluding ^ (len != -1);
			}
			return false;
		}

		/// <summary>
		/// Splits PatternString on every separator not preceded by a backslash and accepts the text
		/// as soon as MatchWildcardPattern accepts one non-empty piece. Escape backslashes stay
		/// inside the pieces that are passed on.
		/// </summary>
		public bool MatchWildcardPatterns(string text, ErrorInfo errorInfo)
		{
			if (InternalUtils.IsNullOrEmpty(patternString))
				return true;

			bool useNext = false;
			int cp = 0;
			int len = patternString.Length;
			int olen = itemSeparator.Length;

			for(int i = 0; i < len; i++)
			{
				if (!useNext)
				{
					// A backslash makes the next character skip the separator test, so "\|" stays
					// part of the current piece.
					if (patternString[i] == '\\')
						useNext = true;
					else
					{
						// The length check keeps the ordinal compare from reading past the end of
						// the pattern.
						if (len - i >= olen && string.CompareOrdinal(patternString, i, itemSeparator, 0, olen) == 0)
						{
							// Empty pieces, such as the one between "||", are skipped rather than
							// matched.
							if (cp < i)
								if (MatchWildcardPattern(text, patternString.Substring(cp, i - cp)))
									return true;
							cp = i + olen;
							// The loop's i++ then lands on the first character after the
							// separator. For example, in "a#|b?" a separator found at 2 sets cp to
							// 3 and i to 2.
							i = cp - 1;
						}
					}
				}
				else
					useNext = false;
			}

			// A lone trailing backslash is dropped from the last piece, so "ab\" yields the piece
			// "ab".
			if (useNext)
				len--;
			if (cp < len)
				if (MatchWildcardPattern(text, patternString.Substring(cp, len - cp)))
					return true;

			if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = InputResources.WildcardMismatchMessage;
			
			return false;
		}

		/// <summary>
		/// RegexOptionFlags is cast numerically to System RegexOptions, and IgnoreCase is added
		/// unless CaseSensitive is in effect. With the Multiline flag, the text is split on "\r\n"
		/// and every line must match. For example, "12\r\nab" against "^\d+$" fails on "ab".
		/// </summary>
		public bool MatchRegex(string text, ErrorInfo errorInfo)
		{
			if (InternalUtils.IsNullOrEmpty(patternString))
				return true;

            System.Text.RegularExpressions.RegexOptions nativeRxOpts = (System.Text.RegularExpressions.RegexOptions)regexOptions;
			if (!CaseSensitive)
                nativeRxOpts |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;

			// Regex.IsMatch matches anywhere in the text unless the pattern is anchored. This path
			// sets no regex-specific message, so Validate falls back to PreParseRejectedMessage.
			if ((regexOptions & RegexOptionFlags.Multiline) == 0)
                return System.Text.RegularExpressions.Regex.IsMatch(text, patternString, nativeRxOpts);

			// Lines separated by a bare "\n" are not split and are matched as a single line.
			string[] arr = System.Text.RegularExpressions.Regex.Split(text, "\r\n");
			bool mchd = true;
			for(int i = 0; i < arr.Length; i++)
			{
                System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(arr[i], patternString, nativeRxOpts);
				mchd = mchd && m.Success;
				// Stops at the first line that fails.
				if (!mchd)
					break;
			}
			if (mchd)
				return true;

			if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = InputResources.RegexMismatchMessage;
			
            return false;
		}

		public bool Validate(string text, ErrorInfo errorInfo)
		{
			bool ret = false;
			// The trim settings may come from the host through Inherit.
			text = InternalUtils.TrimText(text, TrimStart, TrimEnd);

			switch(validationType)
			{
				case PreValidationTypeEnum.ExactList:
					ret = MatchExactList(text, errorInfo);
					break;
				case PreValidationTypeEnum.PreValidatingEvent:

					// The event args carry errorInfo, so the handler can write its own message
					// before the default one is considered.
					PreValidationEventArgs e = new PreValidationEventArgs(text, this, errorInfo);
                    validatingDelegate(e);

					if (e.Succeeded)
						validatedDelegate(e);
					else if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
						errorInfo.ErrorMessage = InputResources.PreParseRejectedMessage;
					// Returning here keeps the shared tail from calling validatedDelegate a second
					// time.
					return e.Succeeded;
				case PreValidationTypeEnum.Wildcards:
					ret = MatchWildcardPatterns(text, errorInfo);
					break;
				case PreValidationTypeEnum.RegexPattern:
					ret = MatchRegex(text, errorInfo);
					break;
			}
			// An enum value outside the four cases leaves ret false, so the text is rejected.
			if (ret)
				validatedDelegate(new PreValidationEventArgs(text, this, errorInfo));
			else if (errorInfo != null && InternalUtils.IsNullOrEmpty(errorInfo.ErrorMessage))
				errorInfo.ErrorMessage = InputResources.PreParseRejectedMessage;
			return ret;
		}

        void PlaceholderCollectionChanged(object sender, EventArgs e)
        {
        }
	}	// -----------------------------------


	/// <summary>
	/// Holds one user-defined wildcard character with its lookup characters, optional flag, case
	/// sensitivity and Excluding flag. Serialization writes named entries that the protected
	/// constructor reads back, so the keys in the two methods must stay in step.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(Design.CustomPlaceholderConverter))]
	public class CustomPlaceholder : ICloneable, ISerializable
	{
		/// <summary>
		/// The null character marks a placeholder with no character assigned.
		/// </summary>
		internal const char NullChar = (char)0;
		internal const char SpaceChar = ' ';

		char c = NullChar;
		bool opt = false;
		string s;
		bool sens = false;
		bool excl = false;
		#region ISerializable Members

        public CustomPlaceholder()
        {
        }
        public CustomPlaceholder(char placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
        {
            c = placeholder;
            opt = optionalPlace;
            s = lookupChars;
            sens = caseSensitive;
            excl = excluding;
        }

        public CustomPlaceholder(int placeholder, bool optionalPlace, string lookupChars, bool caseSensitive, bool excluding)
        {
            c = (char)placeholder;
            opt = optionalPlace;
            s = lookupChars;
            sens = caseSensitive;
            excl = excluding;
        }

        /// <summary>
        /// Deserialization constructor; each key must match a name written by GetObjectData.
        /// </summary>
        protected CustomPlaceholder(SerializationInfo info, StreamingContext context)
		{
			c   = info.GetChar("Placeholder");
            opt = info.GetBoolean("Optional");
			s   = info.GetString("LookupChars");
			sens= info.GetBoolean("CaseSensitive");
			excl= info.GetBoolean("Excluding");
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Placeholder", c);
            info.AddValue("Optional", opt);
			info.AddValue("LookupChars", s);
			info.AddValue("CaseSensitive", sens);
			info.AddValue("Excluding", excl);
		}

		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return new CustomPlaceholder(c, opt, s, sens, excl);
		}

		#endregion

		[Localization("CustomPlaceholder.Placeholder", "The special character used as a user-defined placeholder.")]
		public char Placeholder
		{
			get
			{
				return c;
			}
			set
			{
				c = value;
			}
		}

		[Localization("CustomPlaceholder.Optional", "True if character is optional and can be omitted."),
        DefaultValue(false)]
		public bool Optional
		{
			get
			{
				return opt;
			}
			set
			{
				opt = value;
			}
		}

		[Localization("CustomPlaceholder.LookupChars", "The list (string) of characters matching the placeholder (see also Excluding).")]
		public string LookupChars
		{
			get
			{
                return s;
			}
			set
			{
				s = value;
			}
		}

		[Localization("CustomPlaceholder.CaseSensitive", "True if string comparison is case-sensitive; otherwise, False."),
        DefaultValue(false)]
		public bool CaseSensitive
		{
			get
			{
				return sens;
			}
			set
			{
				sens = value;
			}
		}

		[Localization("CustomPlaceholder.Excluding", "Specifies whether the LookupChars are interpreted as allowed or disallowed characters."),
        DefaultValue(false)]
		public bool Excluding
		{
			get
			{
				return excl;
			}
			set
			{
				excl = value;
			}
		}

		/// <summary>
		/// True for the null character or a space, the two values CheckItemBeforeAdding treats as
		/// no placeholder.
		/// </summary>
		internal bool IsUnassigned
		{
			get
			{
				return (c == NullChar || c == SpaceChar);
			}
		}
	} // class


	/// <summary>
	/// A list of CustomPlaceholder items that raises Changed after Add, Insert, AddRange,
	/// Remove(char) and OnInsert. The typed Add and Insert check the item and then write to
	/// InnerList, which skips the CollectionBase hooks. Inserts through the IList interface reach
	/// OnInsert instead.
	/// </summary>
	[ListBindable(false), Editor(typeof(Design.PlaceholderCollectionEditor), typeof(UITypeEditor))] 
	public class PlaceholderCollection : CollectionBase
	{
		private string reservedChars;
		private EventHandler eventHandler;
		public event EventHandler Changed 
		{
			// Synchronized accessors lock the instance while the handler list is combined or
			// removed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				eventHandler = (EventHandler) Delegate.Combine(eventHandler, value);
			}
            [MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				eventHandler = (EventHandler) Delegate.Remove(eventHandler, value);
			}
		}
		internal PlaceholderCollection(string reservedChars)
		{
			this.reservedChars = reservedChars;
		}

		public CustomPlaceholder this[int index] 
		{
			get
			{
				return (CustomPlaceholder)List[index];
			}
		}

		public void AddRange(CustomPlaceholder[] arItems)
		{
			// Unlike Add, the items go in without CheckItemBeforeAdding, and Changed fires once
			// for the whole batch.
			InnerList.AddRange(arItems);
			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// A space is replaced by the null character and accepted with no further checks. A null
		/// character throws ArgumentException. Otherwise the checks run in order: a reserved
		/// character, then a duplicate, then empty LookupChars, each throwing.
		/// </summary>
		public void CheckItemBeforeAdding(CustomPlaceholder cph)
		{
            if (cph.Placeholder == CustomPlaceholder.SpaceChar)
            {
                cph.Placeholder = CustomPlaceholder.NullChar;
                return;
            }
            if (cph.Placeholder != CustomPlaceholder.NullChar)
            {
                if (reservedChars.IndexOf(cph.Placeholder) != -1)
                    throw new ArgumentException(string.Format(LocalizationProvider.DefCult, InputResources.ReservedPlaceholderMessage, cph.Placeholder));
                if (Contains(cph.Placeholder))
                    throw new Exception(InputResources.DuplicatePlaceholderMessage);
                if (InternalUtils.IsNullOrEmpty(cph.LookupChars))
                    throw new Exception(InputResources.EmptyLookupCharsMessage);
            }
            else
                throw new ArgumentException(InputResources.EmptyPlaceholderCharMessage);
		}

		public void Add(CustomPlaceholder cph)
		{
			CheckItemBeforeAdding(cph);
			InnerList.Add(cph);
			OnChanged(EventArgs.Empty);
		}

		public void Insert(int index, CustomPlaceholder cph)
		{
			CheckItemBeforeAdding(cph);
			InnerList.Insert(index, cph);
			OnChanged(EventArgs.Empty);
		}

		protected override void OnInsert(int index, Object value)
		{
			// CollectionBase calls OnInsert before storing the item, so a throw from the check
			// stops the insertion.
			base.OnInsert(index, value);
			CheckItemBeforeAdding((CustomPlaceholder)value);
			OnChanged(EventArgs.Empty);
		}

		public bool Contains(char placeholder)
		{
			foreach (CustomPlaceholder item in InnerList) 
				if (item.Placeholder == placeholder) 
					return true;
			return false;
		}

		/// <summary>
		/// Returns the index of the first item with this character, or -1; MatchSinglePlaceholder
		/// relies on the -1 case to fall through to false.
		/// </summary>
		public int IndexOf(char placeholder)
		{
			for (int i = 0; i < InnerList.Count; i++)
				if (((CustomPlaceholder)InnerList[i]).Placeholder == placeholder) 
					return i;
			return -1;
		}

		/// <summary>
		/// Removes only the first match, and raises Changed only when something was removed.
		/// </summary>
		public void Remove(char placeholder)
		{
			for (int i = 0; i < InnerList.Count; i++)
				if (((CustomPlaceholder)InnerList[i]).Placeholder == placeholder) 
				{
					InnerList.RemoveAt(i);
					OnChanged(EventArgs.Empty);
					return;
				}
		}

		public void CopyTo(CustomPlaceholder[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}
		/// <summary>
		/// Returns null when no item uses the character.
		/// </summary>
		public CustomPlaceholder GetItem(char placeholder)
		{
			foreach (CustomPlaceholder cs in InnerList) 
				if (cs.Placeholder == placeholder) 
					return cs;
			return null;
		}
		protected void OnChanged(EventArgs e)
		{
			if (eventHandler != null)
				eventHandler(this, e);
		}
	} // class
}
