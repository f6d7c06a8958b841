/*
 * Collects the library's user-visible texts in a sealed class that cannot be instantiated. Error
 * and caption strings are read from the MiscStrings and DesignStrings resources into public static
 * readonly fields. Label tables pair an English default with its localized resource value. Flag
 * tables give each enum member a popup placement, a bool and a description. All readonly fields
 * are assigned by static initializers before the class is first used and cannot change afterwards.
 * The tables are two-dimensional arrays read by index, so their row and column order is part of
 * their contract.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using C1.Win.GaldaZo.Localization.Strings;
namespace C1.Win.GaldaZo {
	/// <summary>
	/// <para>Contains UI strings which may by localized or replaced with user-defined strings.</para>
	/// </summary>
	public sealed class GaldaZoStrings
	{
		/// <summary>
		/// An internal constant, so it is visible only inside this assembly and its value is copied
		/// into each use at compile time. Unlike the readonly fields below, it is not read from a
		/// resource, so it is the same in every culture.
		/// </summary>
		internal const string DataKey = "C1.Data";
		/// <summary>
		/// The doubled backslash is a C# escape, so the value holds one backslash between the two
		/// segments: BaseThemeProperties\ScrollBars. A verbatim literal such as @"..." would need
		/// only one. Like DataKey, it is a fixed constant that is never localized.
		/// </summary>
		internal const string ThemeScrollBarsPath = "BaseThemeProperties\\ScrollBars";
		/// <summary>
		/// With this private constructor as the only one, no code outside the class can create an
		/// instance. Together with sealed, this means every member is reached through the type
		/// name, for example GaldaZoStrings.errParsingError.
		/// </summary>
		private GaldaZoStrings()
		{
		}
		#region Nested Messages

		/// <summary>
		/// No IGaldaZoControl
		/// </summary>
		public static readonly string errNoIGaldaZoControl = MiscStrings.ErrNoIGaldaZoControl;
		/// <summary>
		/// Duplicate placeholder '{0}'
		/// </summary>
		public static readonly string errDuplicatePlaceholder = MiscStrings.ErrDuplicatePlaceholder;
		/// <summary>
		/// Empty character in placeholder value '{0}'
		/// </summary>
		public static readonly string errEmptyPlaceholder = MiscStrings.ErrEmptyPlaceholder;
		/// <summary>
		/// Reserved placeholder name '{0}'
		/// </summary>
		public static readonly string errReservedPlaceholder = MiscStrings.ErrReservedPlaceholder;
		/// <summary>
		/// Non printable character in a Mask
		/// </summary>
		public static readonly string errNonPrintablePromptChar = MiscStrings.ErrNonPrintablePromptChar;
		/// <summary>
		/// Lookup requires two chars
		/// </summary>
		public static readonly string errLookupCharsWanted = MiscStrings.ErrLookupCharsWanted;
		/// <summary>
		/// Error on applying FormatType
		/// </summary>
		public static readonly string errParsingFormatTypeError = MiscStrings.ErrParsingFormatTypeError;
		/// <summary>
		/// Item separator cannot be empty or null
		/// </summary>
		public static readonly string errEmptyItemSeparator = MiscStrings.ErrEmptyItemSeparator;
		/// <summary>
		/// Validation error
		/// </summary>
		public static readonly string errValidatonErrorCaption = MiscStrings.ErrValidatonErrorCaption;
		/// <summary>
		/// T:C1.Win.GaldaZo.C1EditPart" Text property is Read-Only, if UseKeyActions = False
		/// </summary>
		public static readonly string errTextPropertyIsReadonly = MiscStrings.ErrTextPropertyIsReadonly;
		/// <summary>
		/// Value on error
		/// </summary>
		public static readonly string errValueOnErrorCaption = MiscStrings.ErrValueOnErrorCaption;
		/// <summary>
		/// Null
		/// </summary>
		public static readonly string errValueOnErrorSetToDbNull = MiscStrings.ErrValueOnErrorSetToDbNull;
		/// <summary>
		/// Property name '{0}' not found for type '{1}'
		/// </summary>
		public static readonly string errPropertyNameNotFound = MiscStrings.ErrPropertyNameNotFound;
		/// <summary>
		/// Navigator operation error
		/// </summary>
		public static readonly string errNavigatorErrorCaption = MiscStrings.ErrNavigatorErrorCaption;
		/// <summary>
		/// Value rejected by event handler
		/// </summary>
		public static readonly string errValueRejected = MiscStrings.ErrValueRejected;
		/// <summary>
		/// Edit mask error
		/// </summary>
		public static readonly string errEditMaskError = MiscStrings.ErrEditMaskError;
		/// <summary>
		/// Square brackets in RegexpMask don't reflect RegExpMembers
		/// </summary>
		public static readonly string errRegexpMaskSquareBracketsError = MiscStrings.ErrRegexpMaskSquareBracketsError;
		/// <summary>
		/// Figure brackets in an RegexpMask don't match to wildcards' length values
		/// </summary>
		public static readonly string errRegexpMaskFigureBracketsError = MiscStrings.ErrRegexpMaskFigureBracketsError;
		/// <summary>
		/// Too long string
		/// </summary>
		public static readonly string errLongContentError = MiscStrings.ErrLongContentError;
		/// <summary>
		/// Incorrect input format
		/// </summary>
		public static readonly string errPreValidationError = MiscStrings.ErrPreValidationError;
		/// <summary>
		/// Missed in the available values list
		/// </summary>
		public static readonly string errExactListError = MiscStrings.ErrExactListError;
		/// <summary>
		/// Does not conform to a pattern
		/// </summary>
		public static readonly string errRegularExpressionError = MiscStrings.ErrRegularExpressionError;
		/// <summary>
		/// Incorrect input format
		/// </summary>
		public static readonly string errParsingError = MiscStrings.ErrParsingError;
		/// <summary>
		/// Empty value
		/// </summary>
		public static readonly string errDbNullNotAllowed = MiscStrings.ErrDbNullNotAllowed;
		/// <summary>
		/// Incorrect value
		/// </summary>
		public static readonly string errPostValidationError = MiscStrings.ErrPostValidationError;
		/// <summary>
		/// The value doesn't fit in the allowed interval
		/// </summary>
		public static readonly string errValuesIntervalsError = MiscStrings.ErrValuesIntervalsError;
		/// <summary>
		/// Forbidden value
		/// </summary>
		public static readonly string errForbiddenValue = MiscStrings.ErrForbiddenValue;
		/// <summary>
		/// Double validation error
		/// </summary>
		public static readonly string errValidationError = MiscStrings.ErrValidationError;
		/// <summary>
		/// There is no and X at the end of parsing/formatting  FormatType.Custom
		/// </summary>
		public static readonly string errInvalidRFormat = MiscStrings.ErrInvalidRFormat;
		/// <summary>
		/// Invalid charachter '{0}' in FormatType.Custom format string
		/// </summary>
		public static readonly string errInvalidXFormat = MiscStrings.ErrInvalidXFormat;
		/// <summary>
		/// Formatting error
		/// </summary>
		public static readonly string errFormattingError = MiscStrings.ErrFormattingError;
		/// <summary>
		/// FocusControlname property can not refer to '{0}'
		/// </summary>
		public static readonly string errInvalidFocusControl = MiscStrings.ErrInvalidFocusControl;
		/// <summary>
		/// Cannot find data type with qualified name '{0}'
		/// </summary>
		public static readonly string errClassNotFound = MiscStrings.ErrClassNotFound;
		/// <summary>
		/// Module '{0}' is referenced twice by different references
		/// </summary>
		public static readonly string errDllDoubleLoading = MiscStrings.ErrDllDoubleLoading;
		/// <summary>
		/// Failed to convert to specified type, since source value is Null
		/// </summary>
		public static readonly string errTryToConvertNull = MiscStrings.ErrTryToConvertNull;
		/// <summary>
		/// Failed to convert value to specified type
		/// </summary>
		public static readonly string errNoTypeConverter = MiscStrings.ErrNoTypeConverter;
		/// <summary>
		///  & alues of property 'Margins' cannot be null
		/// </summary>
		public static readonly string errNullArg = MiscStrings.ErrNullArg;
		/// <summary>
		///  & margins cannot be negative
		/// </summary>
		public static readonly string errNegativeMargin = MiscStrings.ErrNegativeMargin;
		/// <summary>
		///  & 'Left + Right' value maybe greater than Width of the control
		/// </summary>
		public static readonly string errInvalidMargin = MiscStrings.ErrInvalidMargin;
		/// <summary>
		///  & 'Top + Bottom' value maybe greater than Height of the control
		/// </summary>
		public static readonly string errWrongMargins = MiscStrings.ErrWrongMargins;
		/// <summary>
		///  & property 'Control' must be inherited from class C1.Win.GaldaZo.IGaldaZoControl
		/// </summary>
		public static readonly string errInvalidControl = MiscStrings.ErrInvalidControl;
		/// <summary>
		/// The value of 'MaxLength' property of TextBox ({0}) is not enough to display custom number format.
		/// Set 'MaxLength' value to {1}
		/// </summary>
		public static readonly string errMaxLengthExceeded = MiscStrings.ErrMaxLengthExceeded;
		/// <summary>
		/// The value of property 'MinDate' cannot be more than 31 dec 9999
		/// </summary>
		public static readonly string errWrongMinDate = MiscStrings.ErrWrongMinDate;
		/// <summary>
		/// The value of property 'MaxDate' cannot be less than 1 jan 0100
		/// </summary>
		public static readonly string errWrongMaxDate = MiscStrings.ErrWrongMaxDate;
		/// <summary>
		/// The value of property 'MaxDropDownItems' cannot be less than 1
		/// </summary>
		public static readonly string errWrongMaxDropDownItems = MiscStrings.ErrWrongMaxDropDownItems;
		/// <summary>
		/// Read from MiscStrings.StrNoneText, like the error fields above. Each public static
		/// readonly field here is assigned once by its initializer and keeps whatever the resource
		/// property returned then. Assigning it anywhere else fails to compile, except in a static
		/// constructor of this class. In this region only strAboutVerbCaption reads from
		/// Localization.DesignStrings; the rest read MiscStrings.
		/// </summary>
		public static readonly string strNoneText = MiscStrings.StrNoneText;
		/// <summary>
		/// [Current culture: {0}]
		/// </summary>
		public static readonly string strCurrentCultureName = MiscStrings.StrCurrentCultureName;
		/// <summary>
		/// [Invariant culture]
		/// </summary>
		public static readonly string strInvariantCultureName = MiscStrings.StrInvariantCultureName;
		/// <summary>
		/// User-defined placeholder
		/// </summary>
		public static readonly string strCustomPlaceholderCaption = MiscStrings.StrCustomPlaceholderCaption;
		/// <summary>
		/// &LAbout /all
		/// </summary>
		public static readonly string strAboutVerbCaption = Localization.DesignStrings.StrAboutVerbCaption;
		/// <summary>
		/// &emptyPlaceholderName
		/// </summary>
		public static readonly string strEmptyPlaceholderName = MiscStrings.StrEmptyPlaceholderName;
		/// <summary>
		/// &ValueCollectionEditor
		/// </summary>
		public static readonly string strValueCollectionEditor = MiscStrings.StrValueCollectionEditor;
		/// <summary>
		/// &IncorrectFormat
		/// </summary>
		public static readonly string strIncorrectFormat = MiscStrings.StrIncorrectFormat;
		/// <summary>
		/// &Format specifier for FormatType.YesNo FormatYesNo_Yes
		/// </summary>
		public static readonly string strFormatYesNo_Yes = MiscStrings.StrFormatYesNo_Yes;
		/// <summary>
		/// &Format specifier for FormatType.YesNo FormatYesNo_No
		/// </summary>
		public static readonly string strFormatYesNo_No = MiscStrings.StrFormatYesNo_No;
		/// <summary>
		/// &Format specifier for FormatType.OnOff FormatOnOff_On
		/// </summary>
		public static readonly string strFormatOnOff_On = MiscStrings.StrFormatOnOff_On;
		/// <summary>
		/// &Format specifier for FormatType.OnOff FormatOnOff_Off
		/// </summary>
		public static readonly string strFormatOnOff_Off = MiscStrings.StrFormatOnOff_Off;
		/// <summary>
		/// &UIStringDescription
		/// </summary>
		public static readonly string strUIStringDescription = MiscStrings.StrUIStringDescription;
		/// <summary>
		/// &Error
		/// </summary>
		public static readonly string strError = MiscStrings.StrError;
		#endregion

		#region Nested Navigator Strings

		/// <summary>
		/// Six rows, each pairing an English literal in column 0 with the NavigatorUIStrings
		/// resource value in column 1. For example, NavigatorLabels[1, 1] is the resource text
		/// paired with "of {0}". Both cells of a row should keep the same placeholders, so text
		/// formatted from either one takes the same argument. Inserting or reordering rows changes
		/// the index of every later row.
		/// </summary>
		internal static readonly string[,] NavigatorLabels = new string[,]
		{
			{ "Row:", NavigatorUIStrings.Row },
			{ "of {0}", NavigatorUIStrings.OfFmt },
			{ "(inactive)", NavigatorUIStrings.Inactive },
			{ "(empty)", NavigatorUIStrings.Empty },
			{ "Confirmation", NavigatorUIStrings.Confirmation },
			{ "Do you want to delete the row?", NavigatorUIStrings.ConfirmRowDelete }
		};

		#endregion

		#region Nested Navigator Button Strings

		/// <summary>
		/// Eleven rows, from First to Refresh, each pairing a NavigatorButtonEnum value with its
		/// NavigatorButtonToolTips text. The array is object[,], so column 0 holds boxed enum
		/// values. Matching a button must cast the cell or use Equals, because == on two object
		/// references compares identity, not the enum value. Tooltip cells must be cast back to
		/// string.
		/// </summary>
		internal static readonly object[,] NavigatorButtonTooltips = new object[,]
		{
			{ NavigatorButtonEnum.First, NavigatorButtonToolTips.First },
			{ NavigatorButtonEnum.Previous, NavigatorButtonToolTips.Previous },
			{ NavigatorButtonEnum.Next, NavigatorButtonToolTips.Next },
			{ NavigatorButtonEnum.Last, NavigatorButtonToolTips.Last},
			{ NavigatorButtonEnum.Add, NavigatorButtonToolTips.Add },
			{ NavigatorButtonEnum.Delete, NavigatorButtonToolTips.Delete },
			{ NavigatorButtonEnum.Edit, NavigatorButtonToolTips.Edit },
			{ NavigatorButtonEnum.Apply, NavigatorButtonToolTips.Apply },
			{ NavigatorButtonEnum.Cancel, NavigatorButtonToolTips.Cancel },
			{ NavigatorButtonEnum.Update, NavigatorButtonToolTips.Update },
			{ NavigatorButtonEnum.Refresh, NavigatorButtonToolTips.Refresh }
		};
		#endregion

		#region Nested Calculator Strings
		/// <summary>
		/// The ampersands mark Windows Forms mnemonics, so the letter after them becomes the access
		/// key when the text is shown in a menu or label. "M&amp;{0} = {1}" expects two format
		/// arguments and "Set M&amp;{0}" one. The localized cell in column 1 should keep the same
		/// number of placeholders, or formatting it with those arguments throws or drops a value.
		/// </summary>
		internal static readonly string[,] CalculatorLabels = new string[,] {
			{ "&Static Memory", CalculatorUIStrings.StaticMemory },
			{ "M&{0} = {1}", CalculatorUIStrings.MEqFmt },
			{ "(empty)", CalculatorUIStrings.Empty },
			{ "Set M&{0}", CalculatorUIStrings.SetMFmt },
			{ "&Clear All", CalculatorUIStrings.ClearAll }
		};
		#endregion

		#region Nested Calendar Strings
		/// <summary>
		/// Two rows, each pairing an English default with the CalendarUIStrings value. Both
		/// defaults carry an ampersand mnemonic, so "&amp;Today" gives T as the access key where
		/// the text is shown on a Windows Forms control.
		/// </summary>
		internal static readonly string[,] CalendarLabels = new string[,] {
			{ "&Today", CalendarUIStrings.Today },
			{ "&Clear", CalendarUIStrings.Clear }
		};
		#endregion

		#region Nested Description Strings
		/// <summary>
		/// Each row of this and the following description tables has four cells: an enum value, a
		/// PopupPlacement, a bool and a description string. In every table here, the bool is true
		/// only on the None row, and None is placed Below. Single flags are mostly Above, and
		/// combined values such as All are Left, here with string.Empty as text. Cells are boxed,
		/// so readers must cast: (bool)FormatInfoInheritTable[0, 2] is true, and row 7 is All.
		/// </summary>
		internal static readonly object[,] FormatInfoInheritTable = new object[,] {
			{ FormatInfoInheritFlags.None, PopupPlacement.Below, true, DescFlagsFormatInfoInherit.None },
			{ FormatInfoInheritFlags.CustomFormat, PopupPlacement.Above, false,DescFlagsFormatInfoInherit.CustomFormat },
			{ FormatInfoInheritFlags.EmptyAsNull, PopupPlacement.Above, false,DescFlagsFormatInfoInherit.EmptyAsNull },
			{ FormatInfoInheritFlags.FormatType, PopupPlacement.Above, false,DescFlagsFormatInfoInherit.FormatType },
			{ FormatInfoInheritFlags.NullText, PopupPlacement.Above, false,DescFlagsFormatInfoInherit.NullText },
			{ FormatInfoInheritFlags.TrimStart, PopupPlacement.Above, false,DescFlagsFormatInfoInherit.TrimStart },
			{ FormatInfoInheritFlags.TrimEnd, PopupPlacement.Above, false,DescFlagsFormatInfoInherit.TrimEnd },
			{ FormatInfoInheritFlags.All, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// Same four-column layout as FormatInfoInheritTable, but with ten rows. It adds
		/// CaseSensitive and ErrorMessage among the single flags. None is row 0 and All is row 9,
		/// so code that treats the last row as the combined value keeps working only while All
		/// stays at the end.
		/// </summary>
		internal static readonly object[,] ParseInfoInheritTable = new object[,] {
			{ ParseInfoInheritFlags.None, PopupPlacement.Below, true, DescFlagsParseInfoInherit.None },
			{ ParseInfoInheritFlags.CaseSensitive, PopupPlacement.Above, false,DescFlagsParseInfoInherit.CaseSensitive },
			{ ParseInfoInheritFlags.CustomFormat, PopupPlacement.Above, false,DescFlagsParseInfoInherit.CustomFormat },
			{ ParseInfoInheritFlags.EmptyAsNull, PopupPlacement.Above, false,DescFlagsParseInfoInherit.EmptyAsNull },
			{ ParseInfoInheritFlags.ErrorMessage, PopupPlacement.Above, false,DescFlagsParseInfoInherit.ErrorMessage },
			{ ParseInfoInheritFlags.FormatType, PopupPlacement.Above, false,DescFlagsParseInfoInherit.FormatType },
			{ ParseInfoInheritFlags.NullText, PopupPlacement.Above, false,DescFlagsParseInfoInherit.NullText },
			{ ParseInfoInheritFlags.TrimStart, PopupPlacement.Above, false,DescFlagsParseInfoInherit.TrimStart },
			{ ParseInfoInheritFlags.TrimEnd, PopupPlacement.Above, false,DescFlagsParseInfoInherit.TrimEnd },
			{ ParseInfoInheritFlags.All, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// Five rows: None, three single flags (CaseSensitive, EmptyAsNull, ErrorMessage), then All
		/// with Left placement and an empty description. Its row count differs from the other
		/// inherit tables, so code shared between them must use GetLength(0) rather than a fixed
		/// count.
		/// </summary>
		internal static readonly object[,] MaskInfoInheritTable = new object[,] {
			{ MaskInfoInheritFlags.None, PopupPlacement.Below, true, DescFlagsMaskInfoInherit.None },
			{ MaskInfoInheritFlags.CaseSensitive, PopupPlacement.Above, false,DescFlagsMaskInfoInherit.CaseSensitive },
			{ MaskInfoInheritFlags.EmptyAsNull, PopupPlacement.Above, false,DescFlagsMaskInfoInherit.EmptyAsNull },
			{ MaskInfoInheritFlags.ErrorMessage, PopupPlacement.Above, false,DescFlagsMaskInfoInherit.ErrorMessage },
			{ MaskInfoInheritFlags.All, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// Six rows in the shared layout. None comes first, followed by CaseSensitive,
		/// ErrorMessage, TrimStart and TrimEnd placed Above with descriptions, and All last with
		/// Left and string.Empty.
		/// </summary>
		internal static readonly object[,] PreValidationInheritTable = new object[,] {
			{ PreValidationInheritFlags.None, PopupPlacement.Below, true, DescFlagsPreValidationInherit.None },
			{ PreValidationInheritFlags.CaseSensitive, PopupPlacement.Above, false,DescFlagsPreValidationInherit.CaseSensitive },
			{ PreValidationInheritFlags.ErrorMessage, PopupPlacement.Above, false,DescFlagsPreValidationInherit.ErrorMessage },
			{ PreValidationInheritFlags.TrimStart, PopupPlacement.Above, false,DescFlagsPreValidationInherit.TrimStart },
			{ PreValidationInheritFlags.TrimEnd, PopupPlacement.Above, false,DescFlagsPreValidationInherit.TrimEnd },
			{ PreValidationInheritFlags.All, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// The shortest inherit table: four rows. Its only single flags are CaseSensitive and
		/// ErrorMessage, between None and the closing All row.
		/// </summary>
		internal static readonly object[,] PostValidationInheritTable = new object[,] {
			{ PostValidationInheritFlags.None, PopupPlacement.Below, true, DescFlagsPostValidationInherit.None },
			{ PostValidationInheritFlags.CaseSensitive, PopupPlacement.Above, false,DescFlagsPostValidationInherit.CaseSensitive },
			{ PostValidationInheritFlags.ErrorMessage, PopupPlacement.Above, false,DescFlagsPostValidationInherit.ErrorMessage },
			{ PostValidationInheritFlags.All, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// Rows 0 to 10, from None to AllowTrailingWhite, are the single styles, each with a
		/// DescFlagsNumberStyles description. Rows 11 to 16, Any through Number, are composite
		/// styles placed Left with an empty description. GetLength(0) is therefore 17. All
		/// composites follow the last single flag, so the first Left row, at index 11, marks where
		/// the single styles end.
		/// </summary>
		internal static readonly object[,] NumberStyleTable = new object[,] {
			{ NumberStyleFlags.None, PopupPlacement.Below, true, DescFlagsNumberStyles.None },
			{ NumberStyleFlags.AllowCurrencySymbol, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowCurrencySymbol },
			{ NumberStyleFlags.AllowDecimalPoint, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowDecimalPoint },
			{ NumberStyleFlags.AllowExponent, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowExponent },
			{ NumberStyleFlags.AllowHexSpecifier, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowHexSpecifier },
			{ NumberStyleFlags.AllowLeadingSign, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowLeadingSign },
			{ NumberStyleFlags.AllowLeadingWhite, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowLeadingWhite },
			{ NumberStyleFlags.AllowParentheses, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowParentheses },
			{ NumberStyleFlags.AllowThousands, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowThousands },
			{ NumberStyleFlags.AllowTrailingSign, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowTrailingSign },
			{ NumberStyleFlags.AllowTrailingWhite, PopupPlacement.Above, false,DescFlagsNumberStyles.AllowTrailingWhite },
			{ NumberStyleFlags.Any, PopupPlacement.Left, false, string.Empty },
			{ NumberStyleFlags.Currency, PopupPlacement.Left, false, string.Empty },
			{ NumberStyleFlags.Float, PopupPlacement.Left, false, string.Empty },
			{ NumberStyleFlags.HexNumber, PopupPlacement.Left, false, string.Empty },
			{ NumberStyleFlags.Integer, PopupPlacement.Left, false, string.Empty },
			{ NumberStyleFlags.Number, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// No combined row ends this table. After None come five styles, each placed Above with a
		/// DescFlagsDateTimeStyles description, for six rows in all. A reader that expects an All
		/// row at the end would find NoCurrentDateDefault there instead.
		/// </summary>
		internal static readonly object[,] DateTimeStyleTable = new object[,] {
			{ DateTimeStyleFlags.None, PopupPlacement.Below, true, DescFlagsDateTimeStyles.None },
			{ DateTimeStyleFlags.AllowInnerWhite, PopupPlacement.Above, false, DescFlagsDateTimeStyles.AllowInnerWhite },
			{ DateTimeStyleFlags.AllowLeadingWhite, PopupPlacement.Above, false, DescFlagsDateTimeStyles.AllowLeadingWhite },
			{ DateTimeStyleFlags.AllowTrailingWhite, PopupPlacement.Above, false, DescFlagsDateTimeStyles.AllowTrailingWhite },
			{ DateTimeStyleFlags.AllowWhiteSpaces, PopupPlacement.Above, false, DescFlagsDateTimeStyles.AllowWhiteSpaces },
			{ DateTimeStyleFlags.NoCurrentDateDefault, PopupPlacement.Above, false, DescFlagsDateTimeStyles.NoCurrentDateDefault }
		};
		/// <summary>
		/// Seven rows: None plus six options, all with descriptions and no combined row. As in
		/// every table here, the bool cell is true only for None, at index 0.
		/// </summary>
		internal static readonly object[,] RegexOptionTable = new object[,] {
			{ RegexOptionFlags.None, PopupPlacement.Below, true, DescFlagsRegexOptions.None },
			{ RegexOptionFlags.ECMAScript, PopupPlacement.Above, false, DescFlagsRegexOptions.ECMAScript },
			{ RegexOptionFlags.ExplicitCapture, PopupPlacement.Above, false, DescFlagsRegexOptions.ExplicitCapture },
			{ RegexOptionFlags.IgnorePatternWhitespace, PopupPlacement.Above, false, DescFlagsRegexOptions.IgnorePatternWhitespace },
			{ RegexOptionFlags.Multiline, PopupPlacement.Above, false, DescFlagsRegexOptions.Multiline },
			{ RegexOptionFlags.RightToLeft, PopupPlacement.Above, false, DescFlagsRegexOptions.RightToLeft },
			{ RegexOptionFlags.Singleline, PopupPlacement.Above, false, DescFlagsRegexOptions.Singleline }
		};
		/// <summary>
		/// Unlike the other tables, the descriptions here come from MiscStrings.GetString, called
		/// with the key "flagsNavigatorButtons", an index and an English text. The index runs from
		/// 0 to 11 in row order, so None uses 0 and Refresh uses 11. Each call keeps its written
		/// index, so inserting a row does not renumber the later ones. The Navigation and All rows
		/// make no call and carry string.Empty.
		/// </summary>
		internal static readonly object[,] NavigatorButtonFlagTable = new object[,] {
			{ NavigatorButtonFlags.None, PopupPlacement.Below, true, MiscStrings.GetString("flagsNavigatorButtons", 0, "No buttons.") },
			{ NavigatorButtonFlags.First, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 1, "\"First row\" button.") },
			{ NavigatorButtonFlags.Previous, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 2, "\"Previous row\" button.") },
			{ NavigatorButtonFlags.Next, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 3, "\"Next row\" button.") },
			{ NavigatorButtonFlags.Last, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 4, "\"Last row\" button.") },
			{ NavigatorButtonFlags.Add, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 5, "\"Add row\" button.") },
			{ NavigatorButtonFlags.Delete, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 6, "\"Delete row\" button.") },
			{ NavigatorButtonFlags.Edit, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 7, "\"Edit row\" button.") },
			{ NavigatorButtonFlags.Apply, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 8, "\"Apply\" button.") },
			{ NavigatorButtonFlags.Cancel, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 9, "\"Cancel\" button.")  },
			{ NavigatorButtonFlags.Update, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 10, "\"Update\" button.") },
			{ NavigatorButtonFlags.Refresh, PopupPlacement.Above, false, MiscStrings.GetString("flagsNavigatorButtons", 11, "\"Refresh\" button.") },
			{ NavigatorButtonFlags.Navigation, PopupPlacement.Left, false, string.Empty },
			{ NavigatorButtonFlags.All, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// Here all single buttons (UpDown, DropDown and Modal) are placed Below, the same as None,
		/// rather than Above as in most other tables. Only the final All row differs, with Left
		/// placement and an empty description.
		/// </summary>
		internal static readonly object[,] DropDownControlButtonTable = new object[,] {
			{ DropDownControlButtonFlags.None, PopupPlacement.Below, true, DescFlagsDropDownControlButtons.None },
			{ DropDownControlButtonFlags.UpDown, PopupPlacement.Below, false,DescFlagsDropDownControlButtons.UpDown },
			{ DropDownControlButtonFlags.DropDown, PopupPlacement.Below, false,DescFlagsDropDownControlButtons.DropDown },
			{ DropDownControlButtonFlags.Modal, PopupPlacement.Below, false,DescFlagsDropDownControlButtons.Modal },
			{ DropDownControlButtonFlags.All, PopupPlacement.Left, false, string.Empty }
		};
		/// <summary>
		/// This table has no combined row such as All at the end. Its nine rows are None followed
		/// by eight single options, each placed Above with a DescFlagsDropDownFormOptions
		/// description.
		/// </summary>
		internal static readonly object[,] DropDownFormOptionsTable = new object[,] {
			{ DropDownFormOptionsFlags.None, PopupPlacement.Below, true, DescFlagsDropDownFormOptions.None },
			{ DropDownFormOptionsFlags.AlwaysPostChanges, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.AlwaysPostChanges },
			{ DropDownFormOptionsFlags.AutoResize, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.AutoResize },
			{ DropDownFormOptionsFlags.FixedSize, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.FixedSize },
			{ DropDownFormOptionsFlags.FixedHeight, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.FixedHeight },
			{ DropDownFormOptionsFlags.FixedWidth, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.FixedWidth },
			{ DropDownFormOptionsFlags.Focusable, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.Focusable },
			{ DropDownFormOptionsFlags.NoCancelOnEscape, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.NoCancelOnEscape },
			{ DropDownFormOptionsFlags.NoPostOnEnter, PopupPlacement.Above, false, DescFlagsDropDownFormOptions.NoPostOnEnter }
		};
		/// <summary>
		/// The combined Standard and All rows are placed Left, like the composites in other tables.
		/// Unlike those, they carry descriptions from DescFlagsNumericInputKeys, so in this table a
		/// Left placement does not mean an empty description.
		/// </summary>
		internal static readonly object[,] NumericInputKeyTable = new object[,] {
			{ NumericInputKeyFlags.None, PopupPlacement.Below, true, DescFlagsNumericInputKeys.None },
			{ NumericInputKeyFlags.F2, PopupPlacement.Above, false, DescFlagsNumericInputKeys.F2 },
			{ NumericInputKeyFlags.F3, PopupPlacement.Above, false, DescFlagsNumericInputKeys.F3 },
			{ NumericInputKeyFlags.F4, PopupPlacement.Above, false, DescFlagsNumericInputKeys.F4 },
			{ NumericInputKeyFlags.F9, PopupPlacement.Above, false, DescFlagsNumericInputKeys.F9 },
			{ NumericInputKeyFlags.Minus, PopupPlacement.Above, false, DescFlagsNumericInputKeys.Minus },
			{ NumericInputKeyFlags.Plus, PopupPlacement.Above, false, DescFlagsNumericInputKeys.Plus },
			{ NumericInputKeyFlags.Decimal, PopupPlacement.Above, false, DescFlagsNumericInputKeys.Decimal },
			{ NumericInputKeyFlags.X, PopupPlacement.Above, false, DescFlagsNumericInputKeys.X },
			{ NumericInputKeyFlags.Standard, PopupPlacement.Left, false, DescFlagsNumericInputKeys.Standard },
			{ NumericInputKeyFlags.All, PopupPlacement.Left, false, DescFlagsNumericInputKeys.All }
		};
		#endregion
	}
}// Namespace
