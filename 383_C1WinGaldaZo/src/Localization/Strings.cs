namespace C1.Win.GaldaZo.Localization
{
	using System;
	using System.Reflection;
	using System.Resources;
	using System.Globalization;
	using System.Runtime.CompilerServices;

	using C1.Win.Localization;

	/// <summary>
	/// Exposes properties which return globalized strings.
	/// </summary>
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	public static class Strings
	{
		/// <summary>
		/// This field holds whatever instance was last assigned through ResourceManager. Nothing in
		/// this class creates or loads it, so it stays null until a caller sets it.
		/// </summary>
		private static ResourceManager s_ResourceManager;

		///<summary>
		///Returns the cached ResourceManager instance used by this class.
		///</summary>
		public static ResourceManager ResourceManager { get { return s_ResourceManager; } set { s_ResourceManager = value; } }

		/// <summary>
		/// UI culture.
		/// </summary>
		public static CultureInfo UICulture { get { return CultureInfo.CurrentUICulture; } }

#pragma warning disable 1591

		/// <summary>
		/// Strings for misc.
		/// </summary>
		public static class MiscStrings
		{
			// ---------------------------------------------------------------
			public static string ArgumentMustBeC1SuperErrorProvider
			{
				// MethodInfo.GetCurrentMethod() here yields this property's getter, so the
				// property name is the lookup key. Renaming the property changes the key and
				// detaches any existing translation. The literal is the English text passed along
				// as the default.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Argument must be of C1SuperErrorProvider type."); }
			}

			// ---------------------------------------------------------------
			public static string NullParameter
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Parameter should not be null."); }
			}

			// ---------------------------------------------------------------
			public static string ErrNoIGaldaZoControl
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The control must implement IGaldaZoControl interface."); }
			}

			// ---------------------------------------------------------------
			public static string ErrDuplicatePlaceholder
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "There are duplicate placeholders in the collection."); }
			}

			// ---------------------------------------------------------------
			public static string ErrEmptyPlaceholder
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Placeholders with empty PlaceHolder char are not allowed."); }
			}

			// ---------------------------------------------------------------
			public static string ErrReservedPlaceholder
			{
				// This takes one format argument, the placeholder character. The argument slot
				// must stay in any translation, or String.Format will drop or misplace the value.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The placeholder '{0}' is reserved as a special character."); }
			}

			// ---------------------------------------------------------------
			public static string ErrNonPrintablePromptChar
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "PromptChar must be a printable character."); }
			}

			// ---------------------------------------------------------------
			public static string ErrLookupCharsWanted
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Placeholders with empty LookupChars are not allowed."); }
			}

			// ---------------------------------------------------------------
			public static string ErrParsingFormatTypeError
			{
				// The "\n" breaks lay the message out over three lines. Callers must supply three
				// format arguments, in the order: value, destination type, format.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Parsing error: Value \"{0}\" cannot be converted\nto the destination type {1}\nusing format \"{2}\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrEmptyItemSeparator
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Item separator cannot be an empty string."); }
			}

			// ---------------------------------------------------------------
			public static string ErrValidatonErrorCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Validation Error"); }
			}

			// ---------------------------------------------------------------
			public static string ErrTextPropertyIsReadonly
			{
				// The embedded "\n" splits the message over two lines when it is displayed.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot assign text to readonly, disabled or hidden GaldaZo\ncontrol when its Text property is not detached."); }
			}

			// ---------------------------------------------------------------
			public static string ErrValueOnErrorCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Data Type Conversion Error"); }
			}

			// ---------------------------------------------------------------
			public static string ErrValueOnErrorSetToDbNull
			{
				// The "\n" separates the reason from the consequence so they appear on two lines.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unable to convert ValueOnError to the destination type.\nErrorInfo.ValueOnError will be set to DbNull."); }
			}

			// ---------------------------------------------------------------
			public static string ErrPropertyNameNotFound
			{
				// {0} is the property name.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Property {0} is not found in the control."); }
			}

			// ---------------------------------------------------------------
			public static string ErrValueRejected
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Setting Value cancelled by the DataSource."); }
			}

			// ---------------------------------------------------------------
			public static string ErrNavigatorErrorCaption
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1DbNavigator"); }
			}
			
			// ---------------------------------------------------------------
			public static string ErrEditMaskError
			{
				// This takes two format arguments: {0} is the offending text and {1} is the mask.
				// A translation must keep both slots.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"{0}\" does not conform to the mask: \"{1}\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrRegexpMaskSquareBracketsError
			{
				// {0} is the format string being checked.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Format is not valid: incorrect square brackets sequence in \"{0}\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrRegexpMaskFigureBracketsError
			{
				// {0} is the format string being checked.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Format is not valid: incorrect figure brackets sequence in \"{0}\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrLongContentError
			{
				// {0} is the content and {1} is the mask. A translation must keep both slots.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The content \"{0}\" is too long for the mask: \"{1}\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrPreValidationError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "String rejected by validation before parsing."); }
			}

			// ---------------------------------------------------------------
			public static string ErrExactListError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "String not found in the ExactList."); }
			}

			// ---------------------------------------------------------------
			public static string ErrRegularExpressionError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "String does not match the specified Regular expression."); }
			}

			// ---------------------------------------------------------------
			public static string ErrParsingError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The entered string cannot be parsed."); }
			}

			// ---------------------------------------------------------------
			public static string ErrDbNullNotAllowed
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Null value is not allowed for this field."); }
			}

			// ---------------------------------------------------------------
			public static string ErrPostValidationError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Entered value rejected by validation after parsing."); }
			}

			// ---------------------------------------------------------------
			public static string ErrValuesIntervalsError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value is out of range or does not belong to the list of possible values."); }
			}

			// ---------------------------------------------------------------
			public static string ErrForbiddenValue
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value is not allowed, excluded from range."); }
			}

			// ---------------------------------------------------------------
			public static string ErrValidationError
			{
				// {0} receives the underlying error text.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Error occurred: {0}"); }
			}

			// ---------------------------------------------------------------
			public static string ErrInvalidRFormat
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Formats 'r' and 'R' are used with Single and Double types only."); }
			}

			// ---------------------------------------------------------------
			public static string ErrInvalidXFormat
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hexadecimal formats apply to integer numbers only."); }
			}

			// ---------------------------------------------------------------
			public static string ErrFormattingError
			{
				// {0} receives the value that could not be formatted.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unable to format value: \"{0}\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrInvalidFocusControl
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Control does not belong to the form."); }
			}

			// ---------------------------------------------------------------
			public static string ErrClassNotFound
			{
				// {0} is the class name.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Class {0} cannot be found."); }
			}

			// ---------------------------------------------------------------
			public static string ErrDllDoubleLoading
			{
				// {0} appears twice and {1} appears twice. Both are filled from the same two
				// arguments, so a translation may reorder them but must not add a third slot.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory)."); }
			}

			// ---------------------------------------------------------------
			public static string ErrTryToConvertNull
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Nothing (null) cannot be converted to any type."); }
			}

			// ---------------------------------------------------------------
			public static string ErrNoTypeConverter
			{
				// {0} is the type name.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "TypeConverter not found for the type \"{0}\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrNullArg
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Increment is DbNull."); }
			}

			// ---------------------------------------------------------------
			public static string ErrNegativeMargin
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "An attempt to assign negative value to a property of the Margins object."); }
			}

			// ---------------------------------------------------------------
			public static string ErrInvalidMargin
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "An attempt to assign a value to Margins object greater then size of textbox."); }
			}

			// ---------------------------------------------------------------
			public static string ErrWrongMargins
			{
				// {0} is the rejected margins text. The quoted "left, right, top, bottom" order is
				// shown to the user as the expected input layout.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\"."); }
			}

			// ---------------------------------------------------------------
			public static string ErrInvalidControl
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Used object is null or has invalid type. C1RadioGroup can contain only RadioButton controls."); }
			}

			// ---------------------------------------------------------------
			public static string ErrInvalidKeyType
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid key type"); }
			}

			// ---------------------------------------------------------------
			public static string ErrMaxLengthExceeded
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text length exceeds MaxLength."); }
			}

			// ---------------------------------------------------------------
			public static string ErrWrongMinDate
			{
				// {0} is the rejected date value.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value of {0} is not valid for MinDate. MinDate must be less than or equal to MaxDate."); }
			}

			// ---------------------------------------------------------------
			public static string ErrWrongMaxDate
			{
				// {0} is the rejected date value.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value of {0} is not valid for MaxDate. MaxDate must be greater than or equal to MinDate."); }
			}

			// ---------------------------------------------------------------
			public static string ErrWildcardError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Wildcard Error"); }
			}

			// ---------------------------------------------------------------
			public static string ErrKeyNotFound
			{
				// This ends with a colon because callers are expected to append the key after it.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Key not found:"); }
			}

			// ---------------------------------------------------------------
			public static string ErrKeyHasInvalidFormat
			{
				// This ends with a colon so the offending key can be appended.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Key has invalid format:"); }
			}

			// ---------------------------------------------------------------
			public static string ErrTooManyItems
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Values array contains too many items."); }
			}

			// ---------------------------------------------------------------
			public static string ErrInvalidFormatSavedUIStrings
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid format of saved UIStrings."); }
			}

			// ---------------------------------------------------------------
			public static string ErrWrongMaxDropDownItems
			{
				// {0} is the rejected value. The 0 to 100 bounds quoted here are only text and do
				// not enforce any range.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value of '{0}' is not valid for 'MaxDropDownItems'. 'MaxDropDownItems' should be between 0 and 100."); }
			}

			// ---------------------------------------------------------------
			public static string StrNoneText
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(none)"); }
			}

			// ---------------------------------------------------------------
			public static string StrCurrentCultureName
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(Current Culture)"); }
			}

			// ---------------------------------------------------------------
			public static string StrInvariantCultureName
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(Invariant Culture)"); }
			}

			// ---------------------------------------------------------------
			public static string StrCustomPlaceholderCaption
			{
				// {0} is the special character. The two spaces before "Special Character" are part
				// of the default text.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "'{0}'  Special Character"); }
			}

			// ---------------------------------------------------------------
			public static string StrEmptyPlaceholderName
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Empty"); }
			}

			// ---------------------------------------------------------------
			public static string StrValueCollectionEditor
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Value Collection Editor"); }
			}

			// ---------------------------------------------------------------
			public static string StrIncorrectFormat
			{
				// This is a fixed marker string used as display text for an incorrect format. It
				// has no format arguments.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "???"); }
			}

			// ---------------------------------------------------------------
			public static string StrFormatYesNo_Yes
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Yes"); }
			}

			// ---------------------------------------------------------------
			public static string StrFormatYesNo_No
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No"); }
			}

			// ---------------------------------------------------------------
			public static string StrFormatOnOff_On
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "On"); }
			}

			// ---------------------------------------------------------------
			public static string StrFormatOnOff_Off
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Off"); }
			}

			// ---------------------------------------------------------------
			public static string StrUIStringDescription
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Localizable interface string."); }
			}

			// ---------------------------------------------------------------
			public static string StrError
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Error"); }
			}

			// ---------------------------------------------------------------
			public static string GetString(string baseName, int index, string defaultValue)
			{
				// The resource name is built as "MiscStrings.{baseName}.{index}", so baseName
				// "Foo" with index 2 gives "MiscStrings.Foo.2". Existing resource entries depend
				// on this exact pattern and on the dot separators, so changing it would stop them
				// from matching.
				string resName = String.Format("MiscStrings.{0}.{1}", baseName, index);
				// This overload receives the type and the composed name directly, unlike the
				// properties, which pass their own accessor method. Indexed strings therefore need
				// no property of their own, and defaultValue is the text passed through when no
				// override is supplied.
				return StringsManager.GetCustomString(typeof(MiscStrings), resName, defaultValue);
			}
		}

		/// <summary>
		/// Strings for GaldaZo.NavigatorUIStrings.
		/// </summary>
		public static class NavigatorUIStrings
		{
			public static string Row                     // "Row:"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Row:"); }
			}

			/// <summary>
			/// {0} receives the total, giving for example "of 25" when there are 25 rows.
			/// </summary>
			public static string OfFmt                   // "of {0}"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "of {0}"); }
			}

			public static string Inactive                // "(inactive)"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(inactive)"); }
			}

			/// <summary>
			/// This has the same default as CalculatorUIStrings.Empty, but the two are keyed
			/// separately.
			/// </summary>
			public static string Empty                   // "(empty)"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(empty)"); }
			}

			public static string Confirmation            // "Confirmation"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Confirmation"); }
			}

			public static string ConfirmRowDelete        // "Do you want to delete the row?"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Do you want to delete the row?"); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.NavigatorButtonToolTips.
		/// </summary>
		public static class NavigatorButtonToolTips
		{
			public static string First                   // "First row"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "First row"); }
			}

			public static string Previous                // "Previous row"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Previous row"); }
			}

			public static string Next                    // "Next row"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Next row"); }
			}

			public static string Last                    // "Last row"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Last row"); }
			}

			public static string Add                     // "Add row"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add row"); }
			}

			public static string Delete                  // "Delete row"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete row"); }
			}

			public static string Edit                    // "Edit row"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit row"); }
			}

			public static string Apply                   // "Apply"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Apply"); }
			}

			public static string Cancel                  // "Cancel"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel"); }
			}

			public static string Update                  // "Update"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Update"); }
			}

			public static string Refresh                 // "Refresh"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Refresh"); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.CalculatorUIStrings.
		/// </summary>
		public static class CalculatorUIStrings
		{
			/// <summary>
			/// The "&amp;" makes "S" the access key. A translation can move the "&amp;" to pick
			/// another letter, but two items in the same menu should not share a key.
			/// </summary>
			public static string StaticMemory            // "&Static Memory"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Static Memory"); }
			}

			/// <summary>
			/// "&amp;" marks the next character as the menu mnemonic, which makes {0} the access
			/// key. With arguments 3 and 42 this produces "M&amp;3 = 42", where 3 is underlined. A
			/// translation should keep the "&amp;" directly before {0}.
			/// </summary>
			public static string MEqFmt                  // "M&{0} = {1}"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "M&{0} = {1}"); }
			}

			/// <summary>
			/// This has the same default as NavigatorUIStrings.Empty, but it is a separate key
			/// because the containing class differs. Each can be translated independently.
			/// </summary>
			public static string Empty                   // "(empty)"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(empty)"); }
			}

			/// <summary>
			/// The "&amp;" before {0} makes the slot number the access key, so "Set M&amp;2"
			/// underlines 2.
			/// </summary>
			public static string SetMFmt                 // "Set M&{0}"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Set M&{0}"); }
			}

			/// <summary>
			/// The "&amp;" makes "C" the access key.
			/// </summary>
			public static string ClearAll                // "&Clear All"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Clear All"); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.CalendarUIStrings.
		/// </summary>
		public static class CalendarUIStrings
		{
			/// <summary>
			/// The "&amp;" makes "T" the access key.
			/// </summary>
			public static string Today                   // "&Today"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Today"); }
			}

			/// <summary>
			/// The "&amp;" makes "C" the access key. It shares its text with
			/// CalculatorUIStrings.ClearAll only by coincidence, because each property is looked up
			/// by its own name.
			/// </summary>
			public static string Clear                   // "&Clear"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Clear"); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.ColorPickerUIStrings.
		/// </summary>
		public static class ColorPickerUIStrings
		{
			/// <summary>
			/// The property is named EmptyColor while the displayed default is "Auto". The key
			/// follows the property name, not the text.
			/// </summary>
			public static string EmptyColor              // "Auto"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Auto"); }
			}

			public static string TransparentColor        // "Transparent"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Transparent"); }
			}

			public static string PreviewControlInitial    // "Initial"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Initial"); }
			}

			public static string PreviewControlCurrent    // "Current"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Current"); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.FontPickerUIStrings.
		/// </summary>
		public static class FontPickerUIStrings
		{
			public static string RecentlyUsedFonts       // "Recently used fonts"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Recently used fonts"); }
			}

			public static string ThemeFonts              // "Theme fonts"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Theme fonts"); }
			}

			public static string AllFonts                // "All fonts"
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "All fonts"); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.FormatInfoInherit.
		/// </summary>
		public static class DescFlagsFormatInfoInherit
		{
			/// <summary>
			/// The per-flag descriptions below repeat across the DescFlags classes, but each is
			/// keyed by its own property. Editing one default does not change the others.
			/// </summary>
			public static string None                    // "Indicates that none of the properties are inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of the properties are inherited."); }
			}

			public static string CustomFormat            // "Indicates that CustomFormat property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that CustomFormat property is inherited."); }
			}

			public static string EmptyAsNull             // "Indicates that EmptyAsNull property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that EmptyAsNull property is inherited."); }
			}

			public static string FormatType              // "Indicates that FormatType property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that FormatType property is inherited."); }
			}

			public static string NullText                // "Indicates that NullText property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that NullText property is inherited."); }
			}

			public static string TrimStart               // "Indicates that TrimStart property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that TrimStart property is inherited."); }
			}

			public static string TrimEnd                 // "Indicates that TrimEnd property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that TrimEnd property is inherited."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.ParseInfoInherit.
		/// </summary>
		public static class DescFlagsParseInfoInherit
		{
			public static string None                    // "Indicates that none of the properties are inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of the properties are inherited."); }
			}

			public static string CaseSensitive           // "Indicates that CaseSensitive property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); }
			}

			public static string CustomFormat            // "Indicates that CustomFormat property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that CustomFormat property is inherited."); }
			}

			public static string EmptyAsNull             // "Indicates that EmptyAsNull property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that EmptyAsNull property is inherited."); }
			}

			public static string ErrorMessage            // "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); }
			}

			public static string FormatType              // "Indicates that FormatType property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that FormatType property is inherited."); }
			}

			public static string NullText                // "Indicates that NullText property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that NullText property is inherited."); }
			}

			public static string TrimStart               // "Indicates that TrimStart property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that TrimStart property is inherited."); }
			}

			public static string TrimEnd                 // "Indicates that TrimEnd property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that TrimEnd property is inherited."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.MaskInfoInherit.
		/// </summary>
		public static class DescFlagsMaskInfoInherit
		{
			public static string None                    // "Indicates that none of the properties are inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of the properties are inherited."); }
			}

			public static string CaseSensitive           // "Indicates that CaseSensitive property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); }
			}

			public static string EmptyAsNull             // "Indicates that EmptyAsNull property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that EmptyAsNull property is inherited."); }
			}

			public static string ErrorMessage            // "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.PreValidationInherit.
		/// </summary>
		public static class DescFlagsPreValidationInherit
		{
			public static string None                    // "Indicates that none of the properties are inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of the properties are inherited."); }
			}

			public static string CaseSensitive           // "Indicates that CaseSensitive property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); }
			}

			public static string ErrorMessage            // "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); }
			}

			public static string TrimStart               // "Indicates that TrimStart property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that TrimStart property is inherited."); }
			}

			public static string TrimEnd                 // "Indicates that TrimEnd property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that TrimEnd property is inherited."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.PostValidationInherit.
		/// </summary>
		public static class DescFlagsPostValidationInherit
		{
			public static string None                    // "Indicates that none of the properties are inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of the properties are inherited."); }
			}

			public static string CaseSensitive           // "Indicates that CaseSensitive property is inherited."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); }
			}

			public static string ErrorMessage            // "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.NumberStyles.
		/// </summary>
		public static class DescFlagsNumberStyles
		{
			/// <summary>
			/// Each property here carries the same name as a NumberStyles member and supplies its
			/// description text.
			/// </summary>
			public static string None                    // "Indicates that none of the bit styles are allowed."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of the bit styles are allowed."); }
			}

			public static string AllowCurrencySymbol     // "Indicates that the numeric string is parsed as currency if it contains a currency symbol."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string is parsed as currency if it contains a currency symbol."); }
			}

			public static string AllowDecimalPoint       // "Indicates that the numeric string can have a decimal point."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string can have a decimal point."); }
			}

			public static string AllowExponent           // "Indicates that the numeric string can be in exponential notation."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string can be in exponential notation."); }
			}

			public static string AllowHexSpecifier       // "Indicates that the numeric string can have hexadecimal digits A-F and a-f."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string can have hexadecimal digits A-F and a-f."); }
			}

			public static string AllowLeadingSign        // "Indicates that the numeric string can have a leading sign."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string can have a leading sign."); }
			}

			public static string AllowLeadingWhite       // "Indicates that a leading white-space character must be ignored during parsing."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that a leading white-space character must be ignored during parsing."); }
			}

			public static string AllowParentheses        // "Indicates that the numeric string can have one pair of parentheses enclosing the number."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string can have one pair of parentheses enclosing the number."); }
			}

			public static string AllowThousands          // "Indicates that the numeric string can have group separators."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string can have group separators."); }
			}

			public static string AllowTrailingSign       // "Indicates that the numeric string can have a trailing sign."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the numeric string can have a trailing sign."); }
			}

			public static string AllowTrailingWhite      // "Indicates that trailing white-space character must be ignored during parsing."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that trailing white-space character must be ignored during parsing."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.DateTimeStyles.
		/// </summary>
		public static class DescFlagsDateTimeStyles
		{
			/// <summary>
			/// Each property carries the same name as a DateTimeStyles member.
			/// </summary>
			public static string None                    // "Indicates that the default formatting options must be used."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the default formatting options must be used."); }
			}

			public static string AllowInnerWhite         // "Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); }
			}

			public static string AllowLeadingWhite       // "Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); }
			}

			public static string AllowTrailingWhite      // "Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); }
			}

			public static string AllowWhiteSpaces        // "Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); }
			}

			public static string NoCurrentDateDefault    // "Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and date = 1 is assumed. Otherwise, the current date is assumed."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and date = 1 is assumed. Otherwise, the current date is assumed."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.RegexOptions.
		/// </summary>
		public static class DescFlagsRegexOptions
		{
			/// <summary>
			/// Each property carries the same name as a RegexOptions member.
			/// </summary>
			public static string None                    // "Specifies that no options are set."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Specifies that no options are set."); }
			}

			public static string ECMAScript              // "Enables ECMAScript-compliant behavior for the expression."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enables ECMAScript-compliant behavior for the expression."); }
			}

			public static string ExplicitCapture         // "Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...)."
			{
				// The angle brackets and "(?:...)" are literal text in the description and not
				// format slots, so the string has no format arguments.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...)."); }
			}

			public static string IgnorePatternWhitespace // "Eliminates unescaped white space from the pattern and enables comments marked with #."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Eliminates unescaped white space from the pattern and enables comments marked with #."); }
			}

			public static string Multiline               // "Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string."); }
			}

			public static string RightToLeft             // "Specifies that the search will be from right to left instead of from left to right."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Specifies that the search will be from right to left instead of from left to right."); }
			}

			public static string Singleline              // "Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except \\n)."
			{
				// "\\n" in C# source yields a literal backslash followed by "n" in the text, not a
				// line break.
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except \\n)."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.NavigatorButtons.
		/// </summary>
		public static class DescFlagsNavigatorButtons
		{
			public static string None                    // "No buttons."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No buttons."); }
			}

			public static string First                   // "\"First row\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"First row\" button."); }
			}

			public static string Previous                // "\"Previous row\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Previous row\" button."); }
			}

			public static string Next                    // "\"Next row\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Next row\" button."); }
			}

			public static string Last                    // "\"Last row\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Last row\" button."); }
			}

			public static string Add                     // "\"Add row\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Add row\" button."); }
			}

			public static string Delete                  // "\"Delete row\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Delete row\" button."); }
			}

			public static string Edit                    // "\"Edit row\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Edit row\" button."); }
			}

			public static string Apply                   // "\"Apply\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Apply\" button."); }
			}

			public static string Cancel                  // "\"Cancel\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Cancel\" button."); }
			}

			public static string Update                  // "\"Update\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Update\" button."); }
			}

			public static string Refresh                 // "\"Refresh\" button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"Refresh\" button."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.DropDownControlButtons.
		/// </summary>
		public static class DescFlagsDropDownControlButtons
		{
			public static string None                    // "No buttons."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No buttons."); }
			}

			public static string UpDown                  // "Show up/down buttons."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show up/down buttons."); }
			}

			public static string DropDown                // "Show dropdown button."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show dropdown button."); }
			}

			public static string Modal                   // "Show button to start a modal dialog."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show button to start a modal dialog."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.DropDownFormOptions.
		/// </summary>
		public static class DescFlagsDropDownFormOptions
		{
			public static string None                    // "Indicates that none of the dropdown form options are selected."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of the dropdown form options are selected."); }
			}

			public static string AlwaysPostChanges       // "Determines when PostChanges event should occur."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Determines when PostChanges event should occur."); }
			}

			/// <summary>
			/// The default text is shown exactly as written here. Changing it changes only the
			/// English fallback.
			/// </summary>
			public static string AutoResize              // "Indicates that dropdown form will be automatically resized to fit OwnerControl rightEdge."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that dropdown form will be automatically resized to fit OwnerControl rightEdge."); }
			}

			public static string FixedSize               // "Indicates that dropdown form has constant size."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that dropdown form has constant size."); }
			}

			public static string FixedHeight             // "Indicates that dropdown form has constant heigth."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that dropdown form has constant heigth."); }
			}

			/// <summary>
			/// The default text says "rightEdge" where the property is FixedWidth. The key is the
			/// property name regardless of the wording.
			/// </summary>
			public static string FixedWidth              // "Indicates that dropdown form has constant rightEdge."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that dropdown form has constant rightEdge."); }
			}

			public static string Focusable               // "Indicates that dropdown form can get input focus."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that dropdown form can get input focus."); }
			}

			public static string NoCancelOnEscape        // "Indicates that dropdown form will not be cancelled when Escape is pressed."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that dropdown form will not be cancelled when Escape is pressed."); }
			}

			public static string NoPostOnEnter           // "Indicates that dropdown form will not be closed when Enter is pressed."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that dropdown form will not be closed when Enter is pressed."); }
			}
		}

		/// <summary>
		/// Strings for GaldaZo.DescFlags.NumericInputKeys.
		/// </summary>
		public static class DescFlagsNumericInputKeys
		{
			public static string None                    // "Indicates that none of special keys are used in the NumericInput mode."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that none of special keys are used in the NumericInput mode."); }
			}

			public static string F2                      // "Indicates that F2 enters negative infinity (-Infinity)."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that F2 enters negative infinity (-Infinity)."); }
			}

			public static string F3                      // "Indicates that F3 enters positive infinity (+Infinity)."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that F3 enters positive infinity (+Infinity)."); }
			}

			public static string F4                      // "Indicates that F4 enters the \"not a number\" value (NaN)."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that F4 enters the \"not a number\" value (NaN)."); }
			}

			public static string F9                      // "Indicates that F9 toggles the sign of the displayed number."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that F9 toggles the sign of the displayed number."); }
			}

			public static string Minus                   // "Indicates that '-' makes the displayed number negative."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that '-' makes the displayed number negative."); }
			}

			public static string Plus                    // "Indicates that '+' makes the displayed number positive."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that '+' makes the displayed number positive."); }
			}

			public static string Decimal                 // "Indicates that Decimal key enters a decimal separator regardless of culture settings."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that Decimal key enters a decimal separator regardless of culture settings."); }
			}

			public static string X                       // "Indicates that the X key starts entry of the exponent part in scientific-notation numbers."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates that the X key starts entry of the exponent part in scientific-notation numbers."); }
			}

			/// <summary>
			/// This text names the flags combined in Standard. It is descriptive only, and keeping
			/// it in step with the real value is a manual task.
			/// </summary>
			public static string Standard                // "A combination of the F9, Minus, Plus, Decimal, and X values."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A combination of the F9, Minus, Plus, Decimal, and X values."); }
			}

			/// <summary>
			/// This is descriptive text only and does not compute the combination.
			/// </summary>
			public static string All                     // "A combination of all enum values."
			{
				get { return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A combination of all enum values."); }
			}
		}

#pragma warning restore 1591
	}
}
