/*
 * Holds localized text for the editor controls as static members of a sealed class that cannot be
 * instantiated, because its only constructor is private. The public error and misc fields copy
 * their values from MiscStrings, and one from DesignStrings, when the class is first initialized,
 * so each field keeps whatever its source returned at that moment. The internal two-dimensional
 * tables pair lookup keys with localized text. The string tables pair an English literal with its
 * translation. Each row of a flag table holds a flag value, a FlagsItem placement, a bool and a
 * description.
 */
using System;
using System.Resources;
using System.Security;
using System.Windows.Forms;

using static C1.Win.GaldaZo.Localization.Strings;

namespace C1.Win.GaldaZo {
	/// <summary>
	/// Provides localization for GaldaZo.
	/// </summary>
	public sealed class GaldaZoStrings {
		/// <summary>
		/// Because this is a const, its value is copied into each place that uses it at compile
		/// time rather than read at run time. Changing it therefore takes effect only where code is
		/// recompiled, which for an internal member means this assembly. It holds a dotted,
		/// namespace-style name with no trailing dot, so a caller that builds a full type name from
		/// it has to add the separator itself.
		/// </summary>
		internal const string strC1DataNamespace = "C1.Data";
		/// <summary>
		/// The doubled backslash is a C# escape, so the runtime string has one backslash between
		/// its two segments, BaseThemeProperties and ScrollBars. A verbatim literal written with a
		/// single backslash would give the same value. A single backslash in this regular literal
		/// would instead start an escape sequence, and \S is not a valid one, so the line would
		/// fail to compile.
		/// </summary>
		internal const string themeScrollbarPath = "BaseThemeProperties\\ScrollBars";

		//------------------------------------------------------------------
		// constructor
		//------------------------------------------------------------------
		
		private GaldaZoStrings() : base() {
		}

		//------------------------------------------------------------------
		// errors
		//------------------------------------------------------------------

		/// <summary>Error on attaching control to class.</summary>
		public static readonly string errNoIGaldaZoControl = MiscStrings.ErrNoIGaldaZoControl;

		/// <summary>Error when duplicate placeholder name.</summary>
		public static readonly string errDuplicatePlaceholder = MiscStrings.ErrDuplicatePlaceholder;

		/// <summary>Error when placeholder name is empty string.</summary>
		public static readonly string errEmptyPlaceholder = MiscStrings.ErrEmptyPlaceholder;

		/// <summary>Error when we try to create placeholder with reserved name.</summary>
		public static readonly string errReservedPlaceholder = MiscStrings.ErrReservedPlaceholder;

		/// <summary>Error when specified char for PromptCharacter property is non-printable.</summary>
		public static readonly string errNonPrintablePromptChar = MiscStrings.ErrNonPrintablePromptChar;

		/// <summary>Error when specified char for the PromptCharacter property intersects with the literal characters from the MaskProvider.Mask.</summary>
		public static readonly string errLookupCharsWanted = MiscStrings.ErrLookupCharsWanted;

		/// <summary>Error when specified type format doesn't contain the TypeLetter member.</summary>
		public static readonly string errParsingFormatTypeError = MiscStrings.ErrParsingFormatTypeError;

		/// <summary>Error when EditorMaskProvider doesn't contain any allowed values in his list.</summary>
		public static readonly string errEmptyItemSeparator = MiscStrings.ErrEmptyItemSeparator;

		/// <summary>Event error caption strings.</summary>
		public static readonly string errValidatonErrorCaption = MiscStrings.ErrValidatonErrorCaption;

		/// <summary>Error when try to set the read-only C1NavigatorEditor.Text property.</summary>
		public static readonly string errTextPropertyIsReadonly = MiscStrings.ErrTextPropertyIsReadonly;

		/// <summary>C1NavigatorEditor ConvertNullToDbValue event error caption strings.</summary>
		public static readonly string errValueOnErrorCaption = MiscStrings.ErrValueOnErrorCaption;

		/// <summary>C1NavigatorEditor ConvertNullToDbValue event error caption strings.</summary>
		public static readonly string errValueOnErrorSetToDbNull = MiscStrings.ErrValueOnErrorSetToDbNull;

		/// <summary>C1NavigatorEditor Source or DataField property error caption strings.</summary>
		public static readonly string errPropertyNameNotFound = MiscStrings.ErrPropertyNameNotFound;

		/// <summary>C1NavigatorEditor {First, Last, Next, Previous...} events error caption strings.</summary>
		public static readonly string errNavigatorErrorCaption = MiscStrings.ErrNavigatorErrorCaption;

		/// <summary>C1NavigatorEditor value rejected error caption</summary>
		public static readonly string errValueRejected = MiscStrings.ErrValueRejected;

		/// <summary>C1NavigatorEditor, "Error in the editing mask" string.</summary>
		public static readonly string errEditMaskError = MiscStrings.ErrEditMaskError;

		/// <summary>C1NavigatorEditor, RegExp attribute, "Regexp mask: ']' expected" (for the ']' char). Done as placeholder because can't pass the ']' in it.</summary>
		public static readonly string errRegexpMaskSquareBracketsError = MiscStrings.ErrRegexpMaskSquareBracketsError;

		/// <summary>C1NavigatorEditor, RegExp attribute, "Regexp mask: '}' expected" (for the '}' char). Done as placeholder because can't pass the '}' in it.</summary>
		public static readonly string errRegexpMaskFigureBracketsError = MiscStrings.ErrRegexpMaskFigureBracketsError;

		/// <summary>C1NavigatorEditor, error on long content failure.</summary>
		public static readonly string errLongContentError = MiscStrings.ErrLongContentError;

		/// <summary>Pre-validation text.</summary>
		public static readonly string errPreValidationError = MiscStrings.ErrPreValidationError;

		/// <summary>Exact list validation text.</summary>
		public static readonly string errExactListError = MiscStrings.ErrExactListError;

		/// <summary>Regular Expression error message.</summary>
		public static readonly string errRegularExpressionError = MiscStrings.ErrRegularExpressionError;

		/// <summary>Parsing error message.</summary>
		public static readonly string errParsingError = MiscStrings.ErrParsingError;

		/// <summary>DBNull not allowed error message.</summary>
		public static readonly string errDbNullNotAllowed = MiscStrings.ErrDbNullNotAllowed;

		/// <summary>Post-validation text.</summary>
		public static readonly string errPostValidationError = MiscStrings.ErrPostValidationError;

		/// <summary>Values intervals error text.</summary>
		public static readonly string errValuesIntervalsError = MiscStrings.ErrValuesIntervalsError;

		/// <summary>Forbidden value error text.</summary>
		public static readonly string errForbiddenValue = MiscStrings.ErrForbiddenValue;

		/// <summary>Validation error text.</summary>
		public static readonly string errValidationError = MiscStrings.ErrValidationError;

		/// <summary>"Invalid Regular Expression.".</summary>
		public static readonly string errInvalidRFormat = MiscStrings.ErrInvalidRFormat;

		/// <summary>"Invalid {n} format.".</summary>
		public static readonly string errInvalidXFormat = MiscStrings.ErrInvalidXFormat;

		/// <summary>"Error while formatting.".</summary>
		public static readonly string errFormattingError = MiscStrings.ErrFormattingError;

		/// <summary>"Invalid control.".</summary>
		public static readonly string errInvalidFocusControl = MiscStrings.ErrInvalidFocusControl;

		/// <summary>"Customization Error".</summary>
		public static readonly string errClassNotFound = MiscStrings.ErrClassNotFound;

		/// <summary>"Customization of this control has been performed already. Unable to continue.".</summary>
		public static readonly string errDllDoubleLoading = MiscStrings.ErrDllDoubleLoading;

		/// <summary>"Can't convert null to ...".</summary>
		public static readonly string errTryToConvertNull = MiscStrings.ErrTryToConvertNull;

		/// <summary>"No type converter for ...".</summary>
		public static readonly string errNoTypeConverter = MiscStrings.ErrNoTypeConverter;

		/// <summary>"Null argument".</summary>
		public static readonly string errNullArg = MiscStrings.ErrNullArg;

		/// <summary>"negative margin".</summary>
		public static readonly string errNegativeMargin = MiscStrings.ErrNegativeMargin;

		/// <summary>"margin is more than 65535 chars".</summary>
		public static readonly string errInvalidMargin = MiscStrings.ErrInvalidMargin;

		/// <summary>"left margin greater, than right one".</summary>
		public static readonly string errWrongMargins = MiscStrings.ErrWrongMargins;

		/// <summary>"invalid control".</summary>
		public static readonly string errInvalidControl = MiscStrings.ErrInvalidControl;

		/// <summary>"zero or more characters may be typed".</summary>
		public static readonly string errMaxLengthExceeded = MiscStrings.ErrMaxLengthExceeded;

		/// <summary>"greater MinDate".</summary>
		public static readonly string errWrongMinDate = MiscStrings.ErrWrongMinDate;

		/// <summary>"less MaxDate".</summary>
		public static readonly string errWrongMaxDate = MiscStrings.ErrWrongMaxDate;

		/// <summary>"greater 0".</summary>
		public static readonly string errWrongMaxDropDownItems = MiscStrings.ErrWrongMaxDropDownItems;

		//------------------------------------------------------------------
		// misc strings
		//------------------------------------------------------------------

		/// <summary>"(None)" string.</summary>
		public static readonly string strNoneText = MiscStrings.StrNoneText;

		/// <summary>"(Current Culture)".</summary>
		public static readonly string strCurrentCultureName = MiscStrings.StrCurrentCultureName;

		/// <summary>"(Invariant Culture)".</summary>
		public static readonly string strInvariantCultureName = MiscStrings.StrInvariantCultureName;

		/// <summary>"Placeholder customizing".</summary>
		public static readonly string strCustomPlaceholderCaption = MiscStrings.StrCustomPlaceholderCaption;

		/// <summary>"About.".</summary>
		public static readonly string strAboutVerbCaption = Localization.DesignStrings.StrAboutVerbCaption;

		/// <summary>"(Other)".</summary>
		public static readonly string strEmptyPlaceholderName = MiscStrings.StrEmptyPlaceholderName;

		/// <summary>"ValueCollectionEditor".</summary>
		public static readonly string strValueCollectionEditor = MiscStrings.StrValueCollectionEditor;

		/// <summary>"Incorrect format".</summary>
		public static readonly string strIncorrectFormat = MiscStrings.StrIncorrectFormat;

		/// <summary>"Yes".</summary>
		public static readonly string strFormatYesNo_Yes = MiscStrings.StrFormatYesNo_Yes;

		/// <summary>"No".</summary>
		public static readonly string strFormatYesNo_No = MiscStrings.StrFormatYesNo_No;

		/// <summary>"On".</summary>
		public static readonly string strFormatOnOff_On = MiscStrings.StrFormatOnOff_On;

		/// <summary>"Off".</summary>
		public static readonly string strFormatOnOff_Off = MiscStrings.StrFormatOnOff_Off;

		/// <summary>UIStringDescription text.</summary>
		public static readonly string strUIStringDescription = MiscStrings.StrUIStringDescription;

		/// <summary>"Error" scring for event's errors.</summary>
		public static readonly string strError = MiscStrings.StrError;

		//------------------------------------------------------------------
		// NavigatorUIStrings
		//------------------------------------------------------------------

		//! [DYNSTRINGS]

		internal static readonly string[,] NavigatorUIStrings = new string[,] {

		//! NavigatorUIStrings.Row
		{ "Row:", Localization.Strings.NavigatorUIStrings.Row },

		//! NavigatorUIStrings.OfFmt
		{ "of {0}", Localization.Strings.NavigatorUIStrings.OfFmt },

		//! NavigatorUIStrings.Inactive
		{ "(inactive)", Localization.Strings.NavigatorUIStrings.Inactive },

		//! NavigatorUIStrings.Empty
		{ "(empty)", Localization.Strings.NavigatorUIStrings.Empty },

		//! NavigatorUIStrings.Confirmation
		{ "Confirmation", Localization.Strings.NavigatorUIStrings.Confirmation },

		//! NavigatorUIStrings.ConfirmRowDelete
		{ "Do you want to delete the row?", Localization.Strings.NavigatorUIStrings.ConfirmRowDelete },

		};

		/// <summary>
		/// Unlike the string tables, the first column here holds NavigatorButtonEnum values, one
		/// row for each of the eleven buttons from First to Refresh, each paired with its localized
		/// tooltip. Because the array is object[,], every enum value is boxed when stored. Code
		/// that looks up a row must compare with Equals or cast the cell back to
		/// NavigatorButtonEnum, because == between two object references compares identity and is
		/// false for separately boxed copies of the same button. Reading column 1 likewise needs a
		/// cast to string.
		/// </summary>
		internal static readonly object[,] NavigatorButtonToolTips = new object[,] {

		//! NavigatorButtonToolTips.First
		{ NavigatorButtonEnum.First, Localization.Strings.NavigatorButtonToolTips.First },

		//! NavigatorButtonToolTips.Previous
		{ NavigatorButtonEnum.Previous, Localization.Strings.NavigatorButtonToolTips.Previous },

		//! NavigatorButtonToolTips.Next
		{ NavigatorButtonEnum.Next, Localization.Strings.NavigatorButtonToolTips.Next },

		//! NavigatorButtonToolTips.Last
		{ NavigatorButtonEnum.Last, Localization.Strings.NavigatorButtonToolTips.Last },

		//! NavigatorButtonToolTips.Add
		{ NavigatorButtonEnum.Add, Localization.Strings.NavigatorButtonToolTips.Add },

		//! NavigatorButtonToolTips.Delete
		{ NavigatorButtonEnum.Delete, Localization.Strings.NavigatorButtonToolTips.Delete },

		//! NavigatorButtonToolTips.Edit
		{ NavigatorButtonEnum.Edit, Localization.Strings.NavigatorButtonToolTips.Edit },

		//! NavigatorButtonToolTips.Apply
		{ NavigatorButtonEnum.Apply, Localization.Strings.NavigatorButtonToolTips.Apply },

		//! NavigatorButtonToolTips.Cancel
		{ NavigatorButtonEnum.Cancel, Localization.Strings.NavigatorButtonToolTips.Cancel },

		//! NavigatorButtonToolTips.Update
		{ NavigatorButtonEnum.Update, Localization.Strings.NavigatorButtonToolTips.Update },

		//! NavigatorButtonToolTips.Refresh
		{ NavigatorButtonEnum.Refresh, Localization.Strings.NavigatorButtonToolTips.Refresh },

		};

		//------------------------------------------------------------------
		// NavigatorButtonTooltips (button, tooltip), as 098_GaldaZo's copy of this class holds them
		//------------------------------------------------------------------

		internal static readonly object[,] NavigatorButtonTooltips = new object[,] {
			{ NavigatorButtonEnum.First, Localization.Strings.NavigatorButtonToolTips.First },
			{ NavigatorButtonEnum.Previous, Localization.Strings.NavigatorButtonToolTips.Previous },
			{ NavigatorButtonEnum.Next, Localization.Strings.NavigatorButtonToolTips.Next },
			{ NavigatorButtonEnum.Last, Localization.Strings.NavigatorButtonToolTips.Last },
			{ NavigatorButtonEnum.Add, Localization.Strings.NavigatorButtonToolTips.Add },
			{ NavigatorButtonEnum.Delete, Localization.Strings.NavigatorButtonToolTips.Delete },
			{ NavigatorButtonEnum.Edit, Localization.Strings.NavigatorButtonToolTips.Edit },
			{ NavigatorButtonEnum.Apply, Localization.Strings.NavigatorButtonToolTips.Apply },
			{ NavigatorButtonEnum.Cancel, Localization.Strings.NavigatorButtonToolTips.Cancel },
			{ NavigatorButtonEnum.Update, Localization.Strings.NavigatorButtonToolTips.Update },
			{ NavigatorButtonEnum.Refresh, Localization.Strings.NavigatorButtonToolTips.Refresh }
		};

		//------------------------------------------------------------------
		// CalculatorUIStrings
		//------------------------------------------------------------------

		internal static readonly string[,] CalculatorUIStrings = new string[,] {

		//! CalculatorUIStrings.StaticMemory
		{ "&Static Memory", Localization.Strings.CalculatorUIStrings.StaticMemory },

		//! CalculatorUIStrings.MEqFmt
		{ "M&{0} = {1}", Localization.Strings.CalculatorUIStrings.MEqFmt },

		//! CalculatorUIStrings.Empty
		{ "(empty)", Localization.Strings.CalculatorUIStrings.Empty },

		//! CalculatorUIStrings.SetMFmt
		{ "Set M&{0}", Localization.Strings.CalculatorUIStrings.SetMFmt },

		//! CalculatorUIStrings.ClearAll
		{ "&Clear All", Localization.Strings.CalculatorUIStrings.ClearAll },

		};

		//------------------------------------------------------------------
		// CalendarUIStrings
		//------------------------------------------------------------------

		internal static readonly string[,] CalendarUIStrings = new string[,] {

		//! CalendarUIStrings.Today
		{ "&Today", Localization.Strings.CalendarUIStrings.Today },

		//! CalendarUIStrings.Clear
		{ "&Clear", Localization.Strings.CalendarUIStrings.Clear },
		};

		//------------------------------------------------------------------
		// Design-Time
		//------------------------------------------------------------------

		internal static readonly object[,] flagsFormatInfoInherit = new object[,] {

		//! DescFlagsFormatInfoInherit.None
		{ FormatInfoInheritFlags.None, FlagsItem.Everywhere, true, DescFlagsFormatInfoInherit.None },

		//! DescFlagsFormatInfoInherit.CustomFormat
		{ FormatInfoInheritFlags.CustomFormat, FlagsItem.ExpandableList, false, DescFlagsFormatInfoInherit.CustomFormat },

		//! DescFlagsFormatInfoInherit.EmptyAsNull
		{ FormatInfoInheritFlags.EmptyAsNull, FlagsItem.ExpandableList, false, DescFlagsFormatInfoInherit.EmptyAsNull },

		//! DescFlagsFormatInfoInherit.FormatType
		{ FormatInfoInheritFlags.FormatType, FlagsItem.ExpandableList, false, DescFlagsFormatInfoInherit.FormatType },

		//! DescFlagsFormatInfoInherit.NullText
		{ FormatInfoInheritFlags.NullText, FlagsItem.ExpandableList, false, DescFlagsFormatInfoInherit.NullText },

		//! DescFlagsFormatInfoInherit.TrimStart
		{ FormatInfoInheritFlags.TrimStart, FlagsItem.ExpandableList, false, DescFlagsFormatInfoInherit.TrimStart },

		//! DescFlagsFormatInfoInherit.TrimEnd
		{ FormatInfoInheritFlags.TrimEnd, FlagsItem.ExpandableList, false, DescFlagsFormatInfoInherit.TrimEnd },

		//! DescFlagsFormatInfoInherit.All
		{ FormatInfoInheritFlags.All, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// Rows keep the four-cell shape of the format-info table above: the flag, its FlagsItem
		/// placement, a bool that is true only on the None row, and a localized description. This
		/// table has ten rows, adding CaseSensitive and ErrorMessage to the format set. The All row
		/// is marked DropDownList and carries an empty description instead of a localized one.
		/// Every row of a rectangular C# array must have the same length, so a new flag has to
		/// supply all four cells or the initializer will not compile.
		/// </summary>
		internal static readonly object[,] flagsParseInfoInherit = new object[,] {

		//! DescFlagsParseInfoInherit.None
		{ ParseInfoInheritFlags.None, FlagsItem.Everywhere, true, DescFlagsParseInfoInherit.None },

		//! DescFlagsParseInfoInherit.CaseSensitive
		{ ParseInfoInheritFlags.CaseSensitive, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.CaseSensitive },

		//! DescFlagsParseInfoInherit.CustomFormat
		{ ParseInfoInheritFlags.CustomFormat, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.CustomFormat },

		//! DescFlagsParseInfoInherit.EmptyAsNull
		{ ParseInfoInheritFlags.EmptyAsNull, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.EmptyAsNull },

		//! DescFlagsParseInfoInherit.ErrorMessage
		{ ParseInfoInheritFlags.ErrorMessage, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.ErrorMessage },

		//! DescFlagsParseInfoInherit.FormatType
		{ ParseInfoInheritFlags.FormatType, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.FormatType },

		//! DescFlagsParseInfoInherit.NullText
		{ ParseInfoInheritFlags.NullText, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.NullText },

		//! DescFlagsParseInfoInherit.TrimStart
		{ ParseInfoInheritFlags.TrimStart, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.TrimStart },

		//! DescFlagsParseInfoInherit.TrimEnd
		{ ParseInfoInheritFlags.TrimEnd, FlagsItem.ExpandableList, false, DescFlagsParseInfoInherit.TrimEnd },

		//! DescFlagsParseInfoInherit.All
		{ ParseInfoInheritFlags.All, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// A smaller table with the same layout and five rows. None comes first with its bool set,
		/// then CaseSensitive, EmptyAsNull and ErrorMessage as ExpandableList items, then All as
		/// the only DropDownList row, with an empty description. Column 1 holds the placement and
		/// column 3 the description, and both come back as object, so a reader casts them. The flag
		/// values are MaskInfoInheritFlags, so a row here cannot be compared with a same-named row
		/// from the parse or format tables.
		/// </summary>
		internal static readonly object[,] flagsMaskInfoInherit = new object[,] {

		//! DescFlagsMaskInfoInherit.None
		{ MaskInfoInheritFlags.None, FlagsItem.Everywhere, true, DescFlagsMaskInfoInherit.None },

		//! DescFlagsMaskInfoInherit.CaseSensitive
		{ MaskInfoInheritFlags.CaseSensitive, FlagsItem.ExpandableList, false, DescFlagsMaskInfoInherit.CaseSensitive },

		//! DescFlagsMaskInfoInherit.EmptyAsNull
		{ MaskInfoInheritFlags.EmptyAsNull, FlagsItem.ExpandableList, false, DescFlagsMaskInfoInherit.EmptyAsNull },

		//! DescFlagsMaskInfoInherit.ErrorMessage
		{ MaskInfoInheritFlags.ErrorMessage, FlagsItem.ExpandableList, false, DescFlagsMaskInfoInherit.ErrorMessage },

		//! DescFlagsMaskInfoInherit.All
		{ MaskInfoInheritFlags.All, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// Six rows: None, then CaseSensitive, ErrorMessage, TrimStart and TrimEnd as
		/// ExpandableList items, then All as DropDownList with an empty description. It has
		/// TrimStart and TrimEnd, which the post-validation table below lacks, and no EmptyAsNull,
		/// which the mask table has. As in the other inherit tables, None is row 0 and All is the
		/// last row. A new flag would go between them to keep the layout every sibling table uses.
		/// </summary>
		internal static readonly object[,] flagsPreValidationInherit = new object[,] {

		//! DescFlagsPreValidationInherit.None
		{ PreValidationInheritFlags.None, FlagsItem.Everywhere, true, DescFlagsPreValidationInherit.None },

		//! DescFlagsPreValidationInherit.CaseSensitive
		{ PreValidationInheritFlags.CaseSensitive, FlagsItem.ExpandableList, false, DescFlagsPreValidationInherit.CaseSensitive },

		//! DescFlagsPreValidationInherit.ErrorMessage
		{ PreValidationInheritFlags.ErrorMessage, FlagsItem.ExpandableList, false, DescFlagsPreValidationInherit.ErrorMessage },

		//! DescFlagsPreValidationInherit.TrimStart
		{ PreValidationInheritFlags.TrimStart, FlagsItem.ExpandableList, false, DescFlagsPreValidationInherit.TrimStart },

		//! DescFlagsPreValidationInherit.TrimEnd
		{ PreValidationInheritFlags.TrimEnd, FlagsItem.ExpandableList, false, DescFlagsPreValidationInherit.TrimEnd },

		//! DescFlagsPreValidationInherit.All
		{ PreValidationInheritFlags.All, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// The smallest inherit table, with four rows: None with its bool set, then CaseSensitive
		/// and ErrorMessage as ExpandableList items, then All as DropDownList with an empty
		/// description. Here GetLength(0) returns 4 and GetLength(1) returns 4, the same column
		/// count as every other flag table in the class. Code that walks any of these tables by
		/// column index can therefore read columns 0 to 3 in each of them.
		/// </summary>
		internal static readonly object[,] flagsPostValidationInherit = new object[,] {

		//! DescFlagsPostValidationInherit.None
		{ PostValidationInheritFlags.None, FlagsItem.Everywhere, true, DescFlagsPostValidationInherit.None },

		//! DescFlagsPostValidationInherit.CaseSensitive
		{ PostValidationInheritFlags.CaseSensitive, FlagsItem.ExpandableList, false, DescFlagsPostValidationInherit.CaseSensitive },

		//! DescFlagsPostValidationInherit.ErrorMessage
		{ PostValidationInheritFlags.ErrorMessage, FlagsItem.ExpandableList, false, DescFlagsPostValidationInherit.ErrorMessage },

		//! DescFlagsPostValidationInherit.All
		{ PostValidationInheritFlags.All, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// The largest flag table, with seventeen rows. After None come ten single Allow flags as
		/// ExpandableList items, from AllowCurrencySymbol to AllowTrailingWhite. Six combined
		/// styles follow: Any, Currency, Float, HexNumber, Integer and Number, all marked
		/// DropDownList and all with empty descriptions. The single flags are grouped before the
		/// combined ones. Counting rows whose column 1 is FlagsItem.DropDownList gives six here,
		/// against one in each inherit table above.
		/// </summary>
		internal static readonly object[,] flagsNumberStyles = new object[,] {

		//! DescFlagsNumberStyles.None
		{ NumberStyleFlags.None, FlagsItem.Everywhere, true, DescFlagsNumberStyles.None },

		//! DescFlagsNumberStyles.AllowCurrencySymbol
		{ NumberStyleFlags.AllowCurrencySymbol, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowCurrencySymbol },

		//! DescFlagsNumberStyles.AllowDecimalPoint
		{ NumberStyleFlags.AllowDecimalPoint, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowDecimalPoint },

		//! DescFlagsNumberStyles.AllowExponent
		{ NumberStyleFlags.AllowExponent, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowExponent },

		//! DescFlagsNumberStyles.AllowHexSpecifier
		{ NumberStyleFlags.AllowHexSpecifier, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowHexSpecifier },

		//! DescFlagsNumberStyles.AllowLeadingSign
		{ NumberStyleFlags.AllowLeadingSign, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowLeadingSign },

		//! DescFlagsNumberStyles.AllowLeadingWhite
		{ NumberStyleFlags.AllowLeadingWhite, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowLeadingWhite },

		//! DescFlagsNumberStyles.AllowParentheses
		{ NumberStyleFlags.AllowParentheses, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowParentheses },

		//! DescFlagsNumberStyles.AllowThousands
		{ NumberStyleFlags.AllowThousands, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowThousands },

		//! DescFlagsNumberStyles.AllowTrailingSign
		{ NumberStyleFlags.AllowTrailingSign, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowTrailingSign },

		//! DescFlagsNumberStyles.AllowTrailingWhite
		{ NumberStyleFlags.AllowTrailingWhite, FlagsItem.ExpandableList, false, DescFlagsNumberStyles.AllowTrailingWhite },

		//! DescFlagsNumberStyles.Any
		{ NumberStyleFlags.Any, FlagsItem.DropDownList, false, "" },

		//! DescFlagsNumberStyles.Currency
		{ NumberStyleFlags.Currency, FlagsItem.DropDownList, false, "" },

		//! DescFlagsNumberStyles.Float
		{ NumberStyleFlags.Float, FlagsItem.DropDownList, false, "" },

		//! DescFlagsNumberStyles.HexNumber
		{ NumberStyleFlags.HexNumber, FlagsItem.DropDownList, false, "" },

		//! DescFlagsNumberStyles.Integer
		{ NumberStyleFlags.Integer, FlagsItem.DropDownList, false, "" },

		//! DescFlagsNumberStyles.Number
		{ NumberStyleFlags.Number, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// Six rows: None, then AllowInnerWhite, AllowLeadingWhite, AllowTrailingWhite,
		/// AllowWhiteSpaces and NoCurrentDateDefault, each an ExpandableList item with a localized
		/// description. No row here is marked DropDownList and there is no All entry. Unlike the
		/// tables above, nothing here has an empty description, so every row from 0 to 5 yields
		/// text when column 3 is cast to string.
		/// </summary>
		internal static readonly object[,] flagsDateTimeStyles = new object[,] {

		//! DescFlagsDateTimeStyles.None
		{ DateTimeStyleFlags.None, FlagsItem.Everywhere, true, DescFlagsDateTimeStyles.None },

		//! DescFlagsDateTimeStyles.AllowInnerWhite
		{ DateTimeStyleFlags.AllowInnerWhite, FlagsItem.ExpandableList, false, DescFlagsDateTimeStyles.AllowInnerWhite },

		//! DescFlagsDateTimeStyles.AllowLeadingWhite
		{ DateTimeStyleFlags.AllowLeadingWhite, FlagsItem.ExpandableList, false, DescFlagsDateTimeStyles.AllowLeadingWhite },

		//! DescFlagsDateTimeStyles.AllowTrailingWhite
		{ DateTimeStyleFlags.AllowTrailingWhite, FlagsItem.ExpandableList, false, DescFlagsDateTimeStyles.AllowTrailingWhite },

		//! DescFlagsDateTimeStyles.AllowWhiteSpaces
		{ DateTimeStyleFlags.AllowWhiteSpaces, FlagsItem.ExpandableList, false, DescFlagsDateTimeStyles.AllowWhiteSpaces },

		//! DescFlagsDateTimeStyles.NoCurrentDateDefault
		{ DateTimeStyleFlags.NoCurrentDateDefault, FlagsItem.ExpandableList, false, DescFlagsDateTimeStyles.NoCurrentDateDefault },

		};

		/// <summary>
		/// Seven rows: None, then six options as ExpandableList items, from ECMAScript to
		/// Singleline, each with its own localized description. Like the date-time table, it has no
		/// DropDownList row and no combined All entry. The flags come from RegexOptionFlags, so any
		/// mapping to other option types happens outside this table.
		/// </summary>
		internal static readonly object[,] flagsRegexOptions = new object[,] {

		//! DescFlagsRegexOptions.None
		{ RegexOptionFlags.None, FlagsItem.Everywhere, true, DescFlagsRegexOptions.None },

		//! DescFlagsRegexOptions.ECMAScript
		{ RegexOptionFlags.ECMAScript, FlagsItem.ExpandableList, false, DescFlagsRegexOptions.ECMAScript },

		//! DescFlagsRegexOptions.ExplicitCapture
		{ RegexOptionFlags.ExplicitCapture, FlagsItem.ExpandableList, false, DescFlagsRegexOptions.ExplicitCapture },

		//! DescFlagsRegexOptions.IgnorePatternWhitespace
		{ RegexOptionFlags.IgnorePatternWhitespace, FlagsItem.ExpandableList, false, DescFlagsRegexOptions.IgnorePatternWhitespace },

		//! DescFlagsRegexOptions.Multiline
		{ RegexOptionFlags.Multiline, FlagsItem.ExpandableList, false, DescFlagsRegexOptions.Multiline },

		//! DescFlagsRegexOptions.RightToLeft
		{ RegexOptionFlags.RightToLeft, FlagsItem.ExpandableList, false, DescFlagsRegexOptions.RightToLeft },

		//! DescFlagsRegexOptions.Singleline
		{ RegexOptionFlags.Singleline, FlagsItem.ExpandableList, false, DescFlagsRegexOptions.Singleline },

		};

		/// <summary>
		/// Here the descriptions come from MiscStrings.GetString calls rather than generated string
		/// members. Each call passes the section name "flagsNavigatorButtons", an index and English
		/// text. For rows 0 to 11 the index equals the row position; Delete, for example, is row 6
		/// and passes 6. The twelve calls run once, when the class is first initialized. Navigation
		/// and All, rows 12 and 13, make no call and get empty descriptions. Inserting a button
		/// mid-table means renumbering the later indexes to keep that correspondence.
		/// </summary>
		internal static readonly object[,] flagsNavigatorButtons = new object[,] {

		//! DescFlagsNavigatorButtons.None
		{ NavigatorButtonFlags.None, FlagsItem.Everywhere, true, MiscStrings.GetString("flagsNavigatorButtons", 0, "No buttons.") },

		//! DescFlagsNavigatorButtons.First
		{ NavigatorButtonFlags.First, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 1, "\"First row\" button.") },

		//! DescFlagsNavigatorButtons.Previous
		{ NavigatorButtonFlags.Previous, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 2, "\"Previous row\" button.") },

		//! DescFlagsNavigatorButtons.Next
		{ NavigatorButtonFlags.Next, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 3, "\"Next row\" button.") },

		//! DescFlagsNavigatorButtons.Last
		{ NavigatorButtonFlags.Last, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 4, "\"Last row\" button.") },

		//! DescFlagsNavigatorButtons.Add
		{ NavigatorButtonFlags.Add, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 5, "\"Add row\" button.") },

		//! DescFlagsNavigatorButtons.Delete
		{ NavigatorButtonFlags.Delete, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 6, "\"Delete row\" button.") },

		//! DescFlagsNavigatorButtons.Edit
		{ NavigatorButtonFlags.Edit, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 7, "\"Edit row\" button.") },

		//! DescFlagsNavigatorButtons.Apply
		{ NavigatorButtonFlags.Apply, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 8, "\"Apply\" button.") },

		//! DescFlagsNavigatorButtons.Cancel
		{ NavigatorButtonFlags.Cancel, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 9, "\"Cancel\" button.") },

		//! DescFlagsNavigatorButtons.Update
		{ NavigatorButtonFlags.Update, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 10, "\"Update\" button.") },

		//! DescFlagsNavigatorButtons.Refresh
		{ NavigatorButtonFlags.Refresh, FlagsItem.ExpandableList, false, MiscStrings.GetString("flagsNavigatorButtons", 11, "\"Refresh\" button.") },

		//! DescFlagsNavigatorButtons.Navigation
		{ NavigatorButtonFlags.Navigation, FlagsItem.DropDownList, false, "" },

		//! DescFlagsNavigatorButtons.All
		{ NavigatorButtonFlags.All, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// Five rows. UpDown, DropDown and Modal use FlagsItem.Everywhere, the same placement the
		/// None row has, rather than ExpandableList as single flags do in the other tables. So in
		/// this table no row is ExpandableList, and All is the only DropDownList row, with an empty
		/// description. The None row is still the only one whose bool cell is true.
		/// </summary>
		internal static readonly object[,] flagsDropDownControlButtons = new object[,] {

		//! DescFlagsDropDownControlButtons.None
		{ DropDownControlButtonFlags.None, FlagsItem.Everywhere, true, DescFlagsDropDownControlButtons.None },

		//! DescFlagsDropDownControlButtons.UpDown
		{ DropDownControlButtonFlags.UpDown, FlagsItem.Everywhere, false, DescFlagsDropDownControlButtons.UpDown },

		//! DescFlagsDropDownControlButtons.DropDown
		{ DropDownControlButtonFlags.DropDown, FlagsItem.Everywhere, false, DescFlagsDropDownControlButtons.DropDown },

		//! DescFlagsDropDownControlButtons.Modal
		{ DropDownControlButtonFlags.Modal, FlagsItem.Everywhere, false, DescFlagsDropDownControlButtons.Modal },

		//! DescFlagsDropDownControlButtons.All
		{ DropDownControlButtonFlags.All, FlagsItem.DropDownList, false, "" },

		};

		/// <summary>
		/// Nine rows: None with its bool set, then eight options as ExpandableList items, from
		/// AlwaysPostChanges to NoPostOnEnter, each with a localized description. There is no
		/// combined All row and no DropDownList row here, so this table, like the date-time and
		/// regex tables, offers no single entry that selects every option at once.
		/// </summary>
		internal static readonly object[,] flagsDropDownFormOptions = new object[,] {

		//! DescFlagsDropDownFormOptions.None
		{ DropDownFormOptionsFlags.None, FlagsItem.Everywhere, true, DescFlagsDropDownFormOptions.None },

		//! DescFlagsDropDownFormOptions.AlwaysPostChanges
		{ DropDownFormOptionsFlags.AlwaysPostChanges, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.AlwaysPostChanges },

		//! DescFlagsDropDownFormOptions.AutoResize
		{ DropDownFormOptionsFlags.AutoResize, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.AutoResize },

		//! DescFlagsDropDownFormOptions.FixedSize
		{ DropDownFormOptionsFlags.FixedSize, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.FixedSize },

		//! DescFlagsDropDownFormOptions.FixedHeight
		{ DropDownFormOptionsFlags.FixedHeight, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.FixedHeight },

		//! DescFlagsDropDownFormOptions.FixedWidth
		{ DropDownFormOptionsFlags.FixedWidth, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.FixedWidth },

		//! DescFlagsDropDownFormOptions.Focusable
		{ DropDownFormOptionsFlags.Focusable, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.Focusable },

		//! DescFlagsDropDownFormOptions.NoCancelOnEscape
		{ DropDownFormOptionsFlags.NoCancelOnEscape, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.NoCancelOnEscape },

		//! DescFlagsDropDownFormOptions.NoPostOnEnter
		{ DropDownFormOptionsFlags.NoPostOnEnter, FlagsItem.ExpandableList, false, DescFlagsDropDownFormOptions.NoPostOnEnter },

		};

		/// <summary>
		/// Eleven rows: None, then eight single keys as ExpandableList items, F2, F3, F4, F9,
		/// Minus, Plus, Decimal and X, then Standard and All as DropDownList rows. Unlike the
		/// combined rows in the other tables, Standard and All carry localized descriptions instead
		/// of empty strings, so every row here has text in column 3.
		/// </summary>
		internal static readonly object[,] flagsNumericInputKeys = new object[,] {

		//! DescFlagsNumericInputKeys.None
		{ NumericInputKeyFlags.None, FlagsItem.Everywhere, true, DescFlagsNumericInputKeys.None },

		//! DescFlagsNumericInputKeys.F2
		{ NumericInputKeyFlags.F2, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.F2 },

		//! DescFlagsNumericInputKeys.F3
		{ NumericInputKeyFlags.F3, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.F3 },

		//! DescFlagsNumericInputKeys.F4
		{ NumericInputKeyFlags.F4, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.F4 },

		//! DescFlagsNumericInputKeys.F9
		{ NumericInputKeyFlags.F9, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.F9 },

		//! DescFlagsNumericInputKeys.Minus
		{ NumericInputKeyFlags.Minus, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.Minus },

		//! DescFlagsNumericInputKeys.Plus
		{ NumericInputKeyFlags.Plus, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.Plus },

		//! DescFlagsNumericInputKeys.Decimal
		{ NumericInputKeyFlags.Decimal, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.Decimal },

		//! DescFlagsNumericInputKeys.X
		{ NumericInputKeyFlags.X, FlagsItem.ExpandableList, false, DescFlagsNumericInputKeys.X },

		//! DescFlagsNumericInputKeys.Standard
		{ NumericInputKeyFlags.Standard, FlagsItem.DropDownList, false, DescFlagsNumericInputKeys.Standard },

		//! DescFlagsNumericInputKeys.All
		{ NumericInputKeyFlags.All, FlagsItem.DropDownList, false, DescFlagsNumericInputKeys.All },

		};

		//! [DYNSTRINGS]
    }
}
