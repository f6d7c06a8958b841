/*
 * Supplies every user-visible text of this library, including error messages, navigator,
 * calculator, calendar and picker captions, and descriptions of flag values, as static read-only
 * string properties grouped into nested static classes. Each getter passes two things to
 * StringsManager.GetString: its own accessor's MethodBase, from MethodBase.GetCurrentMethod(), and
 * an English default text. It returns whatever StringsManager gives back. Nothing is cached here,
 * so every read of a property calls StringsManager again. The only state in the class is a
 * settable ResourceManager reference, plus a UICulture property that reads the live thread
 * culture. Texts that contain {0}, {1} or {2} are composite format strings, and callers must pass
 * them through string.Format with that many arguments.
 */
namespace C1.Win.GaldaZo.Localization
{
	using System;
	using System.Resources;
	using System.Globalization;
	using System.Reflection;
	using C1.Win.Localization;

	/// <summary>
	/// Static container that cannot be instantiated. The nested classes give the properties their
	/// declaring types, so two getters with the same name in different nested classes are different
	/// methods with different MethodBase values.
	/// </summary>
	public static class Strings
	{
		/// <summary>
		/// Process-wide backing store for the ResourceManager property. It stays null until
		/// something assigns it, and within this class only the ResourceManager property reads or
		/// writes it.
		/// </summary>
		private static ResourceManager s_ResourceManager;
		/// <summary>
		/// The setter takes any value, including null, with no check and no locking. Because the
		/// field is static, one assignment is seen by every caller in the AppDomain.
		/// </summary>
		public static ResourceManager ResourceManager { get { return s_ResourceManager; } set { s_ResourceManager = value; } }
		/// <summary>
		/// Nothing is stored: each read returns CultureInfo.CurrentUICulture for the calling thread
		/// at that moment. Two threads with different UI cultures can therefore get different
		/// results, and changing the thread's UI culture changes later reads.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture { get { return System.Globalization.CultureInfo.CurrentUICulture; } }

		/// <summary>
		/// Error messages, designer captions and a few general UI words. Every property is get-only
		/// and rebuilds its text on each access through StringsManager, passing its own getter so
		/// that each entry is told apart by method identity rather than by a string key.
		/// </summary>
		public static class MiscStrings
		{
			// Strings for the C1SuperErrorProvider
			public static string ArgumentMustBeC1SuperErrorProvider { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Argument must be of C1SuperErrorProvider type."); } }

			// Strings for the GaldaZoPanel
			public static string ErrNoIGaldaZoControl { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The control must implement IGaldaZoControl interface."); } }
			/// <summary>
			/// Has no format item, so it can be shown as returned.
			/// </summary>
			public static string ErrDuplicatePlaceholder { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "There are duplicate placeholders in the collection."); } }
			/// <summary>
			/// Has no format item. "PlaceHolder" inside the text is literal wording and is not
			/// substituted.
			/// </summary>
			public static string ErrEmptyPlaceholder { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Placeholders with empty PlaceHolder char are not allowed."); } }
			/// <summary>
			/// One format item. For example, string.Format with the default text and the argument
			/// '#' yields "The placeholder '#' is reserved as a special character."
			/// </summary>
			public static string ErrReservedPlaceholder { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The placeholder '{0}' is reserved as a special character."); } }
			/// <summary>
			/// Has no format item; the rule it states, that the prompt character must be printable,
			/// is not checked here.
			/// </summary>
			public static string ErrNonPrintablePromptChar { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "PromptChar must be a printable character."); } }
			/// <summary>
			/// Has no format item. The text only describes the rejected case; no check is made in
			/// this class.
			/// </summary>
			public static string ErrLookupCharsWanted { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Placeholders with empty LookupChars are not allowed."); } }

			/// <summary>
			/// Takes three arguments: the value, the destination type and the format. The embedded
			/// \n characters make real line breaks. For example, arguments "abc", Int32 and "N2"
			/// give three lines: the parsing error for "abc", "to the destination type Int32", and
			/// "using format "N2".".
			/// </summary>
			public static string ErrParsingFormatTypeError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Parsing error: Value \"{0}\" cannot be converted\nto the destination type {1}\nusing format \"{2}\"."); } }

			/// <summary>
			/// Plain message with no arguments.
			/// </summary>
			public static string ErrEmptyItemSeparator { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Item separator cannot be an empty string."); } }

			/// <summary>
			/// Caption-length text with no format item, suited to a dialog title rather than a
			/// message body.
			/// </summary>
			public static string ErrValidatonErrorCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Validation Error"); } }
			/// <summary>
			/// The single \n splits the default text into two lines, breaking after "GaldaZo". It
			/// has no format item.
			/// </summary>
			public static string ErrTextPropertyIsReadonly { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot assign text to readonly, disabled or hidden GaldaZo\ncontrol when its Text property is not detached."); } }
			/// <summary>
			/// Caption text with no format item.
			/// </summary>
			public static string ErrValueOnErrorCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Data Type Conversion Error"); } }
			/// <summary>
			/// Contains one \n, so the default renders as two sentences on separate lines. It has
			/// no format item.
			/// </summary>
			public static string ErrValueOnErrorSetToDbNull { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unable to convert ValueOnError to the destination type.\nErrorInfo.ValueOnError will be set to DbNull."); } }
			/// <summary>
			/// One format item, {0}, for the property name that was looked up.
			/// </summary>
			public static string ErrPropertyNameNotFound { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property {0} is not found in the control."); } }

			/// <summary>
			/// Has no format item, so no argument is substituted into it.
			/// </summary>
			public static string ErrValueRejected { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Setting Value cancelled by the DataSource."); } }

			// Strings for the GaldaZo Navigator
			public static string ErrNavigatorErrorCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1DbNavigator"); } }

			// Strings for the GaldaZo Itself
			public static string ErrEditMaskError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"{0}\" does not conform to the mask: \"{1}\"."); } }
			/// <summary>
			/// {0} receives the format text that failed the square-bracket check.
			/// </summary>
			public static string ErrRegexpMaskSquareBracketsError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Format is not valid: incorrect square brackets sequence in \"{0}\"."); } }
			/// <summary>
			/// Same shape as the square-bracket message: one argument, the offending format text.
			/// </summary>
			public static string ErrRegexpMaskFigureBracketsError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Format is not valid: incorrect figure brackets sequence in \"{0}\"."); } }
			/// <summary>
			/// Two arguments, in order: the content ({0}) and then the mask ({1}). Swapping them
			/// swaps their places in the sentence.
			/// </summary>
			public static string ErrLongContentError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The content \"{0}\" is too long for the mask: \"{1}\"."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrPreValidationError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "String rejected by validation before parsing."); } }
			/// <summary>
			/// Has no format item; it names ExactList only as literal text.
			/// </summary>
			public static string ErrExactListError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "String not found in the ExactList."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrRegularExpressionError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "String does not match the specified Regular expression."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrParsingError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The entered string cannot be parsed."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrDbNullNotAllowed { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Null value is not allowed for this field."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrPostValidationError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Entered value rejected by validation after parsing."); } }
			/// <summary>
			/// Has no format item; it covers both the out-of-range case and the not-in-list case in
			/// one sentence.
			/// </summary>
			public static string ErrValuesIntervalsError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value is out of range or does not belong to the list of possible values."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrForbiddenValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value is not allowed, excluded from range."); } }
			/// <summary>
			/// Wraps another message: the single {0} receives the inner error text, for example
			/// "Error occurred: Text length exceeds MaxLength."
			/// </summary>
			public static string ErrValidationError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error occurred: {0}"); } }
			/// <summary>
			/// Has no format item; the 'r' and 'R' letters are literal text.
			/// </summary>
			public static string ErrInvalidRFormat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Formats 'r' and 'R' are used with Single and Double types only."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrInvalidXFormat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hexadecimal formats apply to integer numbers only."); } }
			/// <summary>
			/// One argument, the value that could not be formatted, placed inside quotes.
			/// </summary>
			public static string ErrFormattingError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unable to format value: \"{0}\"."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrInvalidFocusControl { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Control does not belong to the form."); } }
			/// <summary>
			/// One argument, the class name.
			/// </summary>
			public static string ErrClassNotFound { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Class {0} cannot be found."); } }

			/// <summary>
			/// {0} appears twice and {1} twice. string.Format fills every occurrence of an index
			/// with the same argument, so only two arguments are needed. For example, A and B give
			/// "Cannot cast type A to B. If A is derived from B, ...".
			/// </summary>
			public static string ErrDllDoubleLoading { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory)."); } }

			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrTryToConvertNull { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Nothing (null) cannot be converted to any type."); } }
			/// <summary>
			/// One argument, the type name, shown inside quotes.
			/// </summary>
			public static string ErrNoTypeConverter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "TypeConverter not found for the type \"{0}\"."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrNullArg { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Increment is DbNull."); } }

			// Margins strings ( C1BaseTextBox property Margin)
			public static string ErrNegativeMargin { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "An attempt to assign negative value to a property of the Margins object."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrInvalidMargin { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "An attempt to assign a value to Margins object greater then size of textbox."); } }
			/// <summary>
			/// {0} receives the margins text as given. The expected form, four comma-separated
			/// values, is stated only in the text and is not parsed here.
			/// </summary>
			public static string ErrWrongMargins { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\"."); } }

			// C1RadioGroup property Buttons
			public static string ErrInvalidControl { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Used object is null or has invalid type. C1RadioGroup can contain only RadioButton controls."); } }

			// C1KeyActionCollection
			public static string ErrInvalidKeyType { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid key type"); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrMaxLengthExceeded { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Text length exceeds MaxLength."); } }
			/// <summary>
			/// {0} is the rejected MinDate value. The ordering rule against MaxDate is only
			/// described in the text, not enforced here.
			/// </summary>
			public static string ErrWrongMinDate { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of {0} is not valid for MinDate. MinDate must be less than or equal to MaxDate."); } }
			/// <summary>
			/// Counterpart of ErrWrongMinDate; {0} is the rejected MaxDate value.
			/// </summary>
			public static string ErrWrongMaxDate { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of {0} is not valid for MaxDate. MaxDate must be greater than or equal to MinDate."); } }

			// C1DbCombo
			public static string ErrWildcardError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Wildcard Error"); } }
			/// <summary>
			/// Ends with a colon and has no format item. Passing it to string.Format with a key
			/// argument would leave the key out of the result.
			/// </summary>
			public static string ErrKeyNotFound { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Key not found:"); } }
			/// <summary>
			/// Like ErrKeyNotFound, it ends with a colon and has no format item for the key.
			/// </summary>
			public static string ErrKeyHasInvalidFormat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Key has invalid format:"); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrTooManyItems { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Values array contains too many items."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string ErrInvalidFormatSavedUIStrings { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid format of saved UIStrings."); } }
			/// <summary>
			/// {0} is the rejected value, shown in single quotes. The range of 0 to 100 appears
			/// only in the text; no bound is checked here.
			/// </summary>
			public static string ErrWrongMaxDropDownItems { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value of '{0}' is not valid for 'MaxDropDownItems'. 'MaxDropDownItems' should be between 0 and 100."); } }
			
			/// <summary>
			/// Display text for an absent choice, in parentheses and with no format item.
			/// </summary>
			public static string StrNoneText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(none)"); } }

			// GaldaZo Designer Strings
			public static string StrCurrentCultureName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Current Culture)"); } }
			/// <summary>
			/// Parenthesized label, presumably paired with StrCurrentCultureName; it has no format
			/// item.
			/// </summary>
			public static string StrInvariantCultureName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Invariant Culture)"); } }
			/// <summary>
			/// One argument, the special character, which is quoted inside the caption.
			/// </summary>
			public static string StrCustomPlaceholderCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "'{0}'  Special Character"); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string StrEmptyPlaceholderName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Empty"); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string StrValueCollectionEditor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value Collection Editor"); } }
			/// <summary>
			/// The default is three question marks and has no format item.
			/// </summary>
			public static string StrIncorrectFormat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "???"); } }
			/// <summary>
			/// StrFormatYesNo_Yes and StrFormatYesNo_No form a pair. Each is fetched on its own, so
			/// one can be replaced without the other.
			/// </summary>
			public static string StrFormatYesNo_Yes { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Yes"); } }
			public static string StrFormatYesNo_No { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No"); } }
			/// <summary>
			/// The On and Off pair works the same way as the Yes and No pair above it.
			/// </summary>
			public static string StrFormatOnOff_On { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "On"); } }
			public static string StrFormatOnOff_Off { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Off"); } }

			// GaldaZo Designer
			public static string StrUIStringDescription { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Localizable interface string."); } }
			/// <summary>
			/// Generic "Error" word with no format item.
			/// </summary>
			public static string StrError { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error"); } }

			/// <summary>
			/// Builds a key instead of using the getter's MethodBase. With baseName "Items" and
			/// index 3 the key is "MiscStrings.Items.3", passed together with typeof(MiscStrings)
			/// and defaultValue. A null baseName is formatted as an empty string, which gives
			/// "MiscStrings..3". The index is formatted with the current culture.
			/// </summary>
			public static string GetString(string baseName, int index, string defaultValue) { return StringsManager.GetCustomString(typeof(MiscStrings), string.Format("MiscStrings.{0}.{1}", baseName, index), defaultValue); }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string NullParameter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Parameter should not be null."); } }

			// GaldaZoPanel
			public static string ExpectedComboElementList { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "ComboElementList is expected for ComboItemsPanel."); } }
		}

		/// <summary>
		/// Texts for the record navigator's labels and its delete-confirmation prompt.
		/// </summary>
		public static class NavigatorUIStrings
		{
			/// <summary>
			/// The default ends with a colon and carries no row number; OfFmt supplies the count.
			/// </summary>
			public static string Row { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Row:"); } }
			/// <summary>
			/// One argument, the total. For example, 25 gives "of 25".
			/// </summary>
			public static string OfFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "of {0}"); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string Inactive { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(inactive)"); } }
			/// <summary>
			/// Same default text as CalculatorUIStrings.Empty, but a different getter with a
			/// different declaring type, so each is passed to StringsManager as its own entry.
			/// </summary>
			public static string Empty { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(empty)"); } }
			/// <summary>
			/// Caption text, with no format item.
			/// </summary>
			public static string Confirmation { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Confirmation"); } }
			/// <summary>
			/// A question with no format item; it names no row.
			/// </summary>
			public static string ConfirmRowDelete { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Do you want to delete the row?"); } }
		}

		/// <summary>
		/// Tooltip texts for the navigator buttons. The member names repeat those in
		/// DescFlagsNavigatorButtons, but the declaring class differs, so tooltip and description
		/// are separate entries.
		/// </summary>
		public static class NavigatorButtonToolTips
		{
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string First { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "First row"); } }
			public static string Previous { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Previous row"); } }
			public static string Next { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Next row"); } }
			public static string Last { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Last row"); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string Add { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add row"); } }
			public static string Delete { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete row"); } }
			public static string Edit { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit row"); } }
			/// <summary>
			/// Unlike the row buttons above, Apply, Cancel, Update and Refresh do not include the
			/// word "row".
			/// </summary>
			public static string Apply { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply"); } }
			public static string Cancel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cancel"); } }
			public static string Update { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Update"); } }
			public static string Refresh { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Refresh"); } }
		}

		/// <summary>
		/// Menu texts for the calculator's memory commands. In Windows Forms menu text, &amp; marks
		/// the next character as the access key and is not shown.
		/// </summary>
		public static class CalculatorUIStrings
		{
			/// <summary>
			/// The &amp; before S makes S the access key of this item.
			/// </summary>
			public static string StaticMemory { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Static Memory"); } }
			/// <summary>
			/// Two arguments: the memory slot ({0}) and its value ({1}). For example, 1 and 42 give
			/// "M&amp;1 = 42", displayed as "M1 = 42" with 1 as the access key.
			/// </summary>
			public static string MEqFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "M&{0} = {1}"); } }
			/// <summary>
			/// Same default text as NavigatorUIStrings.Empty, but it is fetched through its own
			/// getter.
			/// </summary>
			public static string Empty { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(empty)"); } }
			/// <summary>
			/// One argument, the memory slot. The &amp; places the access key on the substituted
			/// slot text.
			/// </summary>
			public static string SetMFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Set M&{0}"); } }
			/// <summary>
			/// The &amp; makes C the access key of this item.
			/// </summary>
			public static string ClearAll { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Clear All"); } }
		}

		/// <summary>
		/// Button captions for the calendar. Each &amp; marks the access-key letter.
		/// </summary>
		public static class CalendarUIStrings
		{
			/// <summary>
			/// T is the access key.
			/// </summary>
			public static string Today { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Today"); } }
			/// <summary>
			/// C is the access key.
			/// </summary>
			public static string Clear { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "&Clear"); } }
		}

		/// <summary>
		/// Labels for the colour picker's special entries and its before-and-after preview.
		/// </summary>
		public static class ColorPickerUIStrings
		{
			/// <summary>
			/// The default text is "Auto", although the property is named EmptyColor.
			/// </summary>
			public static string EmptyColor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto"); } }
			public static string TransparentColor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Transparent"); } }
			/// <summary>
			/// Initial and Current label the two halves of the preview and carry no format item.
			/// </summary>
			public static string PreviewControlInitial { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Initial"); } }
			public static string PreviewControlCurrent { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Current"); } }
		}

		/// <summary>
		/// Section headings for the font picker list.
		/// </summary>
		public static class FontPickerUIStrings
		{
			public static string RecentlyUsedFonts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Recently used fonts"); } }
			public static string ThemeFonts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Theme fonts"); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string AllFonts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All fonts"); } }
		}

		/// <summary>
		/// Descriptions for each inheritance flag of the format settings. Each text names the
		/// property it refers to, matching the member name, and None covers the case where no flags
		/// are set.
		/// </summary>
		public static class DescFlagsFormatInfoInherit
		{
			/// <summary>
			/// The same sentence appears under None in the other inheritance classes, but each is a
			/// separate getter.
			/// </summary>
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of the properties are inherited."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string CustomFormat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that CustomFormat property is inherited."); } }
			public static string EmptyAsNull { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that EmptyAsNull property is inherited."); } }
			public static string FormatType { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that FormatType property is inherited."); } }
			public static string NullText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that NullText property is inherited."); } }
			/// <summary>
			/// TrimStart and TrimEnd are described separately.
			/// </summary>
			public static string TrimStart { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that TrimStart property is inherited."); } }
			public static string TrimEnd { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that TrimEnd property is inherited."); } }
		}

		/// <summary>
		/// Parse-settings counterpart of DescFlagsFormatInfoInherit. It adds CaseSensitive and
		/// ErrorMessage to the shared members.
		/// </summary>
		public static class DescFlagsParseInfoInherit
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of the properties are inherited."); } }
			public static string CaseSensitive { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); } }
			public static string CustomFormat { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that CustomFormat property is inherited."); } }
			public static string EmptyAsNull { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that EmptyAsNull property is inherited."); } }
			/// <summary>
			/// The only text here naming an explicit source, ErrorInfo.ErrorMessage, for the
			/// inherited value.
			/// </summary>
			public static string ErrorMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); } }
			public static string FormatType { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that FormatType property is inherited."); } }
			public static string NullText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that NullText property is inherited."); } }
			public static string TrimStart { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that TrimStart property is inherited."); } }
			public static string TrimEnd { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that TrimEnd property is inherited."); } }
		}

		/// <summary>
		/// Mask-settings descriptions, limited to four members: None, CaseSensitive, EmptyAsNull
		/// and ErrorMessage.
		/// </summary>
		public static class DescFlagsMaskInfoInherit
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of the properties are inherited."); } }
			public static string CaseSensitive { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); } }
			public static string EmptyAsNull { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that EmptyAsNull property is inherited."); } }
			/// <summary>
			/// Same wording as the ErrorMessage entries in the parse and validation classes.
			/// </summary>
			public static string ErrorMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); } }
		}

		/// <summary>
		/// Pre-validation descriptions, with five members: None, CaseSensitive, ErrorMessage,
		/// TrimStart and TrimEnd.
		/// </summary>
		public static class DescFlagsPreValidationInherit
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of the properties are inherited."); } }
			public static string CaseSensitive { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); } }
			public static string ErrorMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); } }
			public static string TrimStart { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that TrimStart property is inherited."); } }
			public static string TrimEnd { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that TrimEnd property is inherited."); } }
		}

		/// <summary>
		/// Post-validation descriptions, limited to None, CaseSensitive and ErrorMessage.
		/// </summary>
		public static class DescFlagsPostValidationInherit
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of the properties are inherited."); } }
			public static string CaseSensitive { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that CaseSensitive property is inherited."); } }
			public static string ErrorMessage { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property."); } }
		}

		/// <summary>
		/// Descriptions whose names match individual members of System.Globalization.NumberStyles.
		/// Composite values such as Integer, Float or Any have no entry here.
		/// </summary>
		public static class DescFlagsNumberStyles
		{
			/// <summary>
			/// Describes the value with no style bits set.
			/// </summary>
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of the bit styles are allowed."); } }
			public static string AllowCurrencySymbol { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string is parsed as currency if it contains a currency symbol."); } }
			public static string AllowDecimalPoint { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string can have a decimal point."); } }
			public static string AllowExponent { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string can be in exponential notation."); } }
			/// <summary>
			/// Has no format item; the A-F and a-f ranges are literal text.
			/// </summary>
			public static string AllowHexSpecifier { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string can have hexadecimal digits A-F and a-f."); } }
			public static string AllowLeadingSign { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string can have a leading sign."); } }
			public static string AllowLeadingWhite { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that a leading white-space character must be ignored during parsing."); } }
			/// <summary>
			/// Allows exactly one pair of parentheses, as stated in the text.
			/// </summary>
			public static string AllowParentheses { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string can have one pair of parentheses enclosing the number."); } }
			public static string AllowThousands { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string can have group separators."); } }
			public static string AllowTrailingSign { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the numeric string can have a trailing sign."); } }
			/// <summary>
			/// Paired with AllowLeadingWhite for the other end of the string.
			/// </summary>
			public static string AllowTrailingWhite { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that trailing white-space character must be ignored during parsing."); } }
		}

		/// <summary>
		/// Six descriptions whose names match System.Globalization.DateTimeStyles members.
		/// </summary>
		public static class DescFlagsDateTimeStyles
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the default formatting options must be used."); } }
			/// <summary>
			/// The exception about DateTimeFormatInfo patterns is repeated in each whitespace
			/// entry.
			/// </summary>
			public static string AllowInnerWhite { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); } }
			public static string AllowLeadingWhite { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); } }
			public static string AllowTrailingWhite { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); } }
			public static string AllowWhiteSpaces { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns."); } }
			/// <summary>
			/// Describes the year 1, month 1, day 1 default used when a time-only string is parsed.
			/// </summary>
			public static string NoCurrentDateDefault { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and date = 1 is assumed. Otherwise, the current date is assumed."); } }
		}

		/// <summary>
		/// Seven descriptions whose names match System.Text.RegularExpressions.RegexOptions
		/// members, from None through Singleline.
		/// </summary>
		public static class DescFlagsRegexOptions
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Specifies that no options are set."); } }
			public static string ECMAScript { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Enables ECMAScript-compliant behavior for the expression."); } }
			/// <summary>
			/// The (?&lt;name&gt;...) and (?:...) sequences are literal text, not format items,
			/// because they contain no braces.
			/// </summary>
			public static string ExplicitCapture { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...)."); } }
			public static string IgnorePatternWhitespace { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Eliminates unescaped white space from the pattern and enables comments marked with #."); } }
			public static string Multiline { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string."); } }
			public static string RightToLeft { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Specifies that the search will be from right to left instead of from left to right."); } }
			/// <summary>
			/// "\\n" in this literal produces a backslash followed by n, so the text shows "\n"
			/// literally instead of breaking the line as in ErrParsingFormatTypeError.
			/// </summary>
			public static string Singleline { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except \\n)."); } }
		}

		/// <summary>
		/// Descriptions for the navigator button flags. Each text quotes the button caption with
		/// escaped double quotes.
		/// </summary>
		public static class DescFlagsNavigatorButtons
		{
			/// <summary>
			/// Describes the empty selection of buttons.
			/// </summary>
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No buttons."); } }
			public static string First { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"First row\" button."); } }
			public static string Previous { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Previous row\" button."); } }
			public static string Next { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Next row\" button."); } }
			public static string Last { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Last row\" button."); } }
			/// <summary>
			/// The escaped quotes appear as ordinary double quotes in the returned text.
			/// </summary>
			public static string Add { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Add row\" button."); } }
			public static string Delete { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Delete row\" button."); } }
			public static string Edit { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Edit row\" button."); } }
			public static string Apply { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Apply\" button."); } }
			public static string Cancel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Cancel\" button."); } }
			public static string Update { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Update\" button."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string Refresh { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"Refresh\" button."); } }
		}

		/// <summary>
		/// Descriptions for the dropdown control's button flags.
		/// </summary>
		public static class DescFlagsDropDownControlButtons
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No buttons."); } }
			public static string UpDown { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show up/down buttons."); } }
			public static string DropDown { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show dropdown button."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string Modal { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show button to start a modal dialog."); } }
		}

		/// <summary>
		/// Descriptions for the dropdown form option flags, from None through NoPostOnEnter.
		/// </summary>
		public static class DescFlagsDropDownFormOptions
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of the dropdown form options are selected."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string AlwaysPostChanges { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Determines when PostChanges event should occur."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string AutoResize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that dropdown form will be automatically resized to fit OwnerControl rightEdge."); } }
			public static string FixedSize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that dropdown form has constant size."); } }
			public static string FixedHeight { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that dropdown form has constant heigth."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string FixedWidth { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that dropdown form has constant rightEdge."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string Focusable { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that dropdown form can get input focus."); } }
			public static string NoCancelOnEscape { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that dropdown form will not be cancelled when Escape is pressed."); } }
			/// <summary>
			/// Counterpart of NoCancelOnEscape, for the Enter key.
			/// </summary>
			public static string NoPostOnEnter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that dropdown form will not be closed when Enter is pressed."); } }
		}

		/// <summary>
		/// Descriptions for the special keys used in numeric input mode.
		/// </summary>
		public static class DescFlagsNumericInputKeys
		{
			public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that none of special keys are used in the NumericInput mode."); } }
			/// <summary>
			/// F2, F3 and F4 map to -Infinity, +Infinity and NaN respectively in these texts.
			/// </summary>
			public static string F2 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that F2 enters negative infinity (-Infinity)."); } }
			public static string F3 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that F3 enters positive infinity (+Infinity)."); } }
			public static string F4 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that F4 enters the \"not a number\" value (NaN)."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string F9 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that F9 toggles the sign of the displayed number."); } }
			public static string Minus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that '-' makes the displayed number negative."); } }
			public static string Plus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that '+' makes the displayed number positive."); } }
			/// <summary>
			/// Has no format item.
			/// </summary>
			public static string Decimal { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that Decimal key enters a decimal separator regardless of culture settings."); } }
			public static string X { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Indicates that the X key starts entry of the exponent part in scientific-notation numbers."); } }
			/// <summary>
			/// The combination of F9, Minus, Plus, Decimal and X is stated only in this text;
			/// nothing in this class computes it.
			/// </summary>
			public static string Standard { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A combination of the F9, Minus, Plus, Decimal, and X values."); } }
			/// <summary>
			/// Like Standard, this text describes a combined value without computing it.
			/// </summary>
			public static string All { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A combination of all enum values."); } }
		}
	}
}
