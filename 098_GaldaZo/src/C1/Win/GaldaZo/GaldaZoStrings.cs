using C1.Win.GaldaZo.Localization.Strings;
using MiscStrings = C1.Win.GaldaZo.Localization.Strings.MiscStrings;

namespace C1.Win.GaldaZo {
	/// <summary>
	/// Provides access to the current UI strings that used for the error displaying.
	/// </summary>
	public sealed class  GaldaZoStrings
	{
		/// <summary>
		/// Resource string.
		/// </summary>
		internal const string DataKey = "C1.Data";
		
		/// <summary>
		/// Resource string.
		/// </summary>
		internal const string ScrollBarThemePath = @"BaseThemeProperties\ScrollBars";

		/// <summary>
		/// The private constructor blocks instances, so the class serves only as a holder for its
		/// static fields and constants. Each public field is read once, during type initialization,
		/// from the localization resources. A culture change made after that point is not seen,
		/// because the field keeps the string it was given at first access. Code that needs to
		/// follow a culture switch at runtime has to read the MiscStrings property directly and not
		/// go through these fields.
		/// </summary>
		private GaldaZoStrings() {}

		/// <summary>
		/// Represents the string resources: "Property {0} is not found". 
		/// </summary>
		public static readonly string errNoIGaldaZoControl = MiscStrings.ErrNoIGaldaZoControl;
		/// <summary>
		/// Represents the string resources: "Duplicated placeholder {0}". 
		/// </summary>
		public static readonly string errDuplicatePlaceholder = MiscStrings.ErrDuplicatePlaceholder;
		/// <summary>
		/// Represents the string resources: "Placeholder should have non empty name". 
		/// </summary>
		public static readonly string errEmptyPlaceholder = MiscStrings.ErrEmptyPlaceholder;
		/// <summary>
		/// Represents the string resources: "Placeholder {0} is internal one for the edit control. Please select another placeholder character, because {0} will be in using in future versions.". 
		/// </summary>
		public static readonly string errReservedPlaceholder = MiscStrings.ErrReservedPlaceholder;
		/// <summary>
		/// Represents the string resources: "PromptChar {0} is not printable character". 
		/// </summary>
		public static readonly string errNonPrintablePromptChar = MiscStrings.ErrNonPrintablePromptChar;
		/// <summary>
		/// Represents the string resources: "Lookup chars is not {0}".
		/// </summary>
		public static readonly string errLookupCharsWanted = MiscStrings.ErrLookupCharsWanted;
		/// <summary>
		/// Represents the string resources: "Can't parse format attribute because type {0} is incorrect".
		/// </summary>
		public static readonly string errParsingFormatTypeError = MiscStrings.ErrParsingFormatTypeError;
		/// <summary>
		/// Represents the string resources: "No empty strings in format attributes".
		/// </summary>
		public static readonly string errEmptyItemSeparator = MiscStrings.ErrEmptyItemSeparator;
		/// <summary>
		/// Represents the string resources: "Validation Error". 
		/// </summary>
		public static readonly string errValidatonErrorCaption = MiscStrings.ErrValidatonErrorCaption;
		/// <summary>
		/// Represents the string resources: "Text property is readonly". 
		/// </summary>
		public static readonly string errTextPropertyIsReadonly = MiscStrings.ErrTextPropertyIsReadonly;
		/// <summary>
		/// Represents the string resources: "Value On Error". 
		/// </summary>
		public static readonly string errValueOnErrorCaption = MiscStrings.ErrValueOnErrorCaption;
        /// <summary>
        /// Represents the string resources: "Errors: DBNull value is not supported". 
        /// </summary>
        public static readonly string errValueOnErrorSetToDbNull = MiscStrings.ErrValueOnErrorSetToDbNull;
        /// <summary>
		/// Represents the string resources: "Data context doesn't support properties with name {0}". 
		/// </summary>
		public static readonly string errPropertyNameNotFound = MiscStrings.ErrPropertyNameNotFound;
		/// <summary>
		/// Represents the string resources: "Navigator Error". 
		/// </summary>
		public static readonly string errNavigatorErrorCaption = MiscStrings.ErrNavigatorErrorCaption;
		/// <summary>
		/// Represents the string resources: "Value rejected". 
		/// </summary>
		public static readonly string errValueRejected = MiscStrings.ErrValueRejected;
		/// <summary>
		/// Represents the string resources: "Edit mask error: {0}". 
		/// </summary>
		public static readonly string errEditMaskError = MiscStrings.ErrEditMaskError;
		/// <summary>
		/// Represents the string resources: "RegexpMask requires pairs of square brackets that enclose regular expressions". 
		/// </summary>
		public static readonly string errRegexpMaskSquareBracketsError = MiscStrings.ErrRegexpMaskSquareBracketsError;
		/// <summary>
		/// Represents the string resources: "RegexpMask requires pairs of figure brackets that enclose numbers". 
		/// </summary>
		public static readonly string errRegexpMaskFigureBracketsError = MiscStrings.ErrRegexpMaskFigureBracketsError;
		/// <summary>
		/// Represents the string resources: "Input string {0} exceeds the maximum length". 
		/// </summary>
		public static readonly string errLongContentError = MiscStrings.ErrLongContentError;
		/// <summary>
		/// Represents the string resources: "Input string doesn't match regular expression or exact list". 
		/// </summary>
		public static readonly string errPreValidationError = MiscStrings.ErrPreValidationError;
		/// <summary>
		/// Represents the string resources: "Can't parse '{0}'. Doesn't match exact list". 
		/// </summary>
		public static readonly string errExactListError = MiscStrings.ErrExactListError;
		/// <summary>
		/// Represents the string resources: "Can't parse '{0}'. It doesn't match the regular expression". 
		/// </summary>
		public static readonly string errRegularExpressionError = MiscStrings.ErrRegularExpressionError;
		/// <summary>
		/// Represents the string resources: "{0}". 
		/// </summary>
		public static readonly string errParsingError = MiscStrings.ErrParsingError;
		/// <summary>
		/// Represents the string resources: "Value is DBNull". 
		/// </summary>
		public static readonly string errDbNullNotAllowed = MiscStrings.ErrDbNullNotAllowed;
		/// <summary>
		/// Represents the string resources: "Value does not fall within the expected range". 
		/// </summary>
		public static readonly string errPostValidationError = MiscStrings.ErrPostValidationError;
		/// <summary>
		/// Represents the string resources: "Input value doesn't fall in intervals {0}". 
		/// </summary>
		public static readonly string errValuesIntervalsError = MiscStrings.ErrValuesIntervalsError;
		/// <summary>
		/// Represents the string resources: "Value is Forbidden". 
		/// </summary>
		public static readonly string errForbiddenValue = MiscStrings.ErrForbiddenValue;
		/// <summary>
		/// Represents the string resources: "Input value doesn't fall in expected range". 
		/// </summary>
		public static readonly string errValidationError = MiscStrings.ErrValidationError;
		/// <summary>
		/// Represents the string resources: "PromptChar cannot be a space character.". 
		/// </summary>
		public static readonly string errInvalidRFormat = MiscStrings.ErrInvalidRFormat;
		/// <summary>
		/// Represents the string resources: "Exceeded mask literal limit allowed". 
		/// </summary>
		public static readonly string errInvalidXFormat = MiscStrings.ErrInvalidXFormat;
		/// <summary>
		/// Represents the string resources: "Input string can't be formatted". 
		/// </summary>
		public static readonly string errFormattingError = MiscStrings.ErrFormattingError;
		/// <summary>
		/// Represents the string resources: "AllowFocusControl property is not set or it is set incorrectly". 
		/// </summary>
		public static readonly string errInvalidFocusControl = MiscStrings.ErrInvalidFocusControl;
		/// <summary>
		/// Represents the string resources: "Specified class wasn't found". 
		/// </summary>
		public static readonly string errClassNotFound = MiscStrings.ErrClassNotFound;
		/// <summary>
		/// Represents the string resources: "Second attempt to load assembly {0}". 
		/// </summary>
		public static readonly string errDllDoubleLoading = MiscStrings.ErrDllDoubleLoading;
		/// <summary>
		/// Represents the string resources: "Attempt to convert null value to string". 
		/// </summary>
		public static readonly string errTryToConvertNull = MiscStrings.ErrTryToConvertNull;
		/// <summary>
		/// Represents the string resources: "Type convertor for {0} isn't found". 
		/// </summary>
		public static readonly string errNoTypeConverter = MiscStrings.ErrNoTypeConverter;
		/// <summary>
		/// Represents the string resources: "Argument has NULL value ({0})". 
		/// </summary>
		public static readonly string errNullArg = MiscStrings.ErrNullArg;
		/// <summary>
		/// Represents the string resources: "Margin has negative value". 
		/// </summary>
		public static readonly string errNegativeMargin = MiscStrings.ErrNegativeMargin;
		/// <summary>
		/// Represents the string resources: "Margin values out of range". 
		/// </summary>
		public static readonly string errInvalidMargin = MiscStrings.ErrInvalidMargin;
		/// <summary>
		/// Represents the string resources: "Margin's dimensions is too big for the control". 
		/// </summary>
		public static readonly string errWrongMargins = MiscStrings.ErrWrongMargins;
		/// <summary>
		/// Represents the string resources: "It is an error input control". 
		/// </summary>
		public static readonly string errInvalidControl = MiscStrings.ErrInvalidControl;
		/// <summary>
		/// Represents the string resources: "Input string exceeds the maximum limit allowed". 
		/// </summary>
		public static readonly string errMaxLengthExceeded = MiscStrings.ErrMaxLengthExceeded;
		/// <summary>
		/// Represents the string resources: "Value of MinDate property can't exceed 31.12.9998 00:00:00". 
		/// </summary>
		public static readonly string errWrongMinDate = MiscStrings.ErrWrongMinDate;
		/// <summary>
		/// Represents the string resources: "Value of MaxDate property can't exceed 31.12.9999 23:59:59". 
		/// </summary>
		public static readonly string errWrongMaxDate = MiscStrings.ErrWrongMaxDate;
		/// <summary>
		/// errWrongMaxDropDownItems.
		/// </summary>
		public static readonly string errWrongMaxDropDownItems = MiscStrings.ErrWrongMaxDropDownItems;
		/// <summary>
		/// Represents the string resources: "(None)". 
		/// </summary>
		public static readonly string strNoneText = MiscStrings.StrNoneText;
		/// <summary>
		/// Represents the string resources: "(current)". 
		/// </summary>
		public static readonly string strCurrentCultureName = MiscStrings.StrCurrentCultureName;
		/// <summary>
		/// Represents the string resources: "(invariant)". 
		/// </summary>
		public static readonly string strInvariantCultureName = MiscStrings.StrInvariantCultureName;
		/// <summary>
		/// Represents the string resources: "Custom".
		/// </summary>
		public static readonly string strCustomPlaceholderCaption = MiscStrings.StrCustomPlaceholderCaption;
		/// <summary>
		/// Represents the string resources: "About GaldaZo...". 
		/// </summary>
		public static readonly string strAboutVerbCaption = Localization.DesignStrings.StrAboutVerbCaption;
		/// <summary>
		/// Represents the string resources: "Empty". 
		/// </summary>
		public static readonly string strEmptyPlaceholderName = MiscStrings.StrEmptyPlaceholderName;
		/// <summary>
		/// Represents the string resources: "Members".
		/// </summary>
		public static readonly string strValueCollectionEditor = MiscStrings.StrValueCollectionEditor;
		/// <summary>
		/// Represents the string resources: "Incorrect format"
		/// </summary>
		public static readonly string strIncorrectFormat = MiscStrings.StrIncorrectFormat;
		/// <summary>
		/// Represents the string resources: "Yes"
		/// </summary>
		public static readonly string strFormatYesNo_Yes = MiscStrings.StrFormatYesNo_Yes;
		/// <summary>
		/// Represents the string resources: "No"
		/// </summary>
		public static readonly string strFormatYesNo_No = MiscStrings.StrFormatYesNo_No;
		/// <summary>
		/// Represents the string resources: "On"
		/// </summary>
		public static readonly string strFormatOnOff_On = MiscStrings.StrFormatOnOff_On;
		/// <summary>
		/// Represents the string resources: "Off"
		/// </summary>
		public static readonly string strFormatOnOff_Off = MiscStrings.StrFormatOnOff_Off;
		/// <summary>
		/// Represents the string resources: "Strings of input controls UI".
		/// </summary>
		public static readonly string strUIStringDescription = MiscStrings.StrUIStringDescription;
		/// <summary>
		/// Represents the string resources: "Error".
		/// </summary>
		public static readonly string strError = MiscStrings.StrError;
		/// <summary>
		/// Represents the strings for NavigatorUIStrings class.
		/// </summary>
		internal static readonly string[,] NavigatorTexts = new string[,] 
			{
				{ "Row:", NavigatorUIStrings.Row },
				{ "of {0}", NavigatorUIStrings.OfFmt },
				{ "(inactive)", NavigatorUIStrings.Inactive },
				{ "(empty)", NavigatorUIStrings.Empty },
				{ "Confirmation", NavigatorUIStrings.Confirmation },
				{ "Do you want to delete the row?", NavigatorUIStrings.ConfirmRowDelete }
			};

		/// <summary>
		/// Represents the localized strings for NavigatorButtons items (id, text).
		/// </summary>
		internal static readonly object[,] NavigatorButtonTooltips =
			{
				{ NavigatorButtonEnum.First, NavigatorButtonToolTips.First },
				{ NavigatorButtonEnum.Previous, NavigatorButtonToolTips.Previous },
				{ NavigatorButtonEnum.Next, NavigatorButtonToolTips.Next },
				{ NavigatorButtonEnum.Last, NavigatorButtonToolTips.Last },
				{ NavigatorButtonEnum.Add, NavigatorButtonToolTips.Add },
				{ NavigatorButtonEnum.Delete, NavigatorButtonToolTips.Delete },
				{ NavigatorButtonEnum.Edit, NavigatorButtonToolTips.Edit },
				{ NavigatorButtonEnum.Apply, NavigatorButtonToolTips.Apply },
				{ NavigatorButtonEnum.Cancel, NavigatorButtonToolTips.Cancel },
				{ NavigatorButtonEnum.Update, NavigatorButtonToolTips.Update },
				{ NavigatorButtonEnum.Refresh, NavigatorButtonToolTips.Refresh }
			};

		/// <summary>
		/// Represents the localized strings for Calculator UI.
		/// </summary>
		internal static readonly string[,] CalculatorLabels = 
			{
				{ "&Static Memory", CalculatorUIStrings.StaticMemory },
				{ "M&{0} = {1}", CalculatorUIStrings.MEqFmt },
				{ "(empty)", CalculatorUIStrings.Empty },
				{ "Set M&{0}", CalculatorUIStrings.SetMFmt },
				{ "&Clear All", CalculatorUIStrings.ClearAll }
			};

		/// <summary>
		/// Represents the localized strings for Calendar UI.
		/// </summary>
		internal static readonly string[,] CalendarLabels = 
			{
				{ "&Today", CalendarUIStrings.Today },
				{ "&Clear", CalendarUIStrings.Clear }
			};

		/// <summary>
		/// Represents the localized strings for FormatInfoInheritFlags enumeration.
		/// </summary>
		internal static readonly object[,] FormatInfoInheritFlagDescriptions = 
			{
				{ FormatInfoInheritFlags.None, InheritMarker.TFlags, true, DescFlagsFormatInfoInherit.None },
				{ FormatInfoInheritFlags.CustomFormat, InheritMarker.TFlag, false, DescFlagsFormatInfoInherit.CustomFormat },
				{ FormatInfoInheritFlags.EmptyAsNull, InheritMarker.TFlag, false, DescFlagsFormatInfoInherit.EmptyAsNull },
				{ FormatInfoInheritFlags.FormatType, InheritMarker.TFlag, false, DescFlagsFormatInfoInherit.FormatType },
				{ FormatInfoInheritFlags.NullText, InheritMarker.TFlag, false, DescFlagsFormatInfoInherit.NullText },
				{ FormatInfoInheritFlags.TrimStart, InheritMarker.TFlag, false, DescFlagsFormatInfoInherit.TrimStart },
				{ FormatInfoInheritFlags.TrimEnd, InheritMarker.TFlag, false, DescFlagsFormatInfoInherit.TrimEnd },
				{ FormatInfoInheritFlags.All, InheritMarker.TSum, false, "" }
			};

		/// <summary>
		/// Represents the localized strings for ParseInfoInheritFlags enumeration.
		/// </summary>
		internal static readonly object[,] ParseInfoInheritFlagDescriptions = 
			{
				{ ParseInfoInheritFlags.None, InheritMarker.TFlags, true, DescFlagsParseInfoInherit.None },
				{ ParseInfoInheritFlags.CaseSensitive, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.CaseSensitive },
				{ ParseInfoInheritFlags.CustomFormat, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.CustomFormat },
				{ ParseInfoInheritFlags.EmptyAsNull, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.EmptyAsNull },
				{ ParseInfoInheritFlags.ErrorMessage, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.ErrorMessage },
				{ ParseInfoInheritFlags.FormatType, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.FormatType },
				{ ParseInfoInheritFlags.NullText, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.NullText },
				{ ParseInfoInheritFlags.TrimStart, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.TrimStart },
				{ ParseInfoInheritFlags.TrimEnd, InheritMarker.TFlag, false, DescFlagsParseInfoInherit.TrimEnd },
				{ ParseInfoInheritFlags.All, InheritMarker.TSum, false, "" }
			};

		/// <summary>
		/// Represents the localized strings for MaskInfoInheritFlags enumeration.
		/// </summary>
		internal static readonly object[,] MaskInfoInheritFlagDescriptions = 
			{
				{ MaskInfoInheritFlags.None, InheritMarker.TFlags, true, DescFlagsMaskInfoInherit.None },
				{ MaskInfoInheritFlags.CaseSensitive, InheritMarker.TFlag, false, DescFlagsMaskInfoInherit.CaseSensitive },
				{ MaskInfoInheritFlags.EmptyAsNull, InheritMarker.TFlag, false, DescFlagsMaskInfoInherit.EmptyAsNull },
				{ MaskInfoInheritFlags.ErrorMessage, InheritMarker.TFlag, false, DescFlagsMaskInfoInherit.ErrorMessage },
				{ MaskInfoInheritFlags.All, InheritMarker.TSum, false, "" }
			};

		/// <summary>
		/// Represents the localized strings for PreValidationInheritFlags enumeration.
		/// </summary>
		internal static readonly object[,] PreValidationInheritFlagDescriptions = 
			{
				{ PreValidationInheritFlags.None, InheritMarker.TFlags, true, DescFlagsPreValidationInherit.None },
				{ PreValidationInheritFlags.CaseSensitive, InheritMarker.TFlag, false, DescFlagsPreValidationInherit.CaseSensitive },
				{ PreValidationInheritFlags.ErrorMessage, InheritMarker.TFlag, false, DescFlagsPreValidationInherit.ErrorMessage },
				{ PreValidationInheritFlags.TrimStart, InheritMarker.TFlag, false, DescFlagsPreValidationInherit.TrimStart },
				{ PreValidationInheritFlags.TrimEnd, InheritMarker.TFlag, false, DescFlagsPreValidationInherit.TrimEnd },
				{ PreValidationInheritFlags.All, InheritMarker.TSum, false, "" }
			};

		/// <summary>
		/// Represents the localized strings for PostValidationInheritFlags enumeration.
		/// </summary>
		internal static readonly object[,] PostValidationInheritFlagDescriptions = 
			{
				{ PostValidationInheritFlags.None, InheritMarker.TFlags, true, DescFlagsPostValidationInherit.None },
				{ PostValidationInheritFlags.CaseSensitive, InheritMarker.TFlag, false, DescFlagsPostValidationInherit.CaseSensitive },
				{ PostValidationInheritFlags.ErrorMessage, InheritMarker.TFlag, false, DescFlagsPostValidationInherit.ErrorMessage },
				{ PostValidationInheritFlags.All, InheritMarker.TSum, false, "" }
			};

		/// <summary>
		/// Represents the localized strings for NumberStyleFlags enumeration.
		/// </summary>
		internal static readonly object[,] NumberStyleFlagDescriptions = 
			{
				{ NumberStyleFlags.None, InheritMarker.TFlags, true, DescFlagsNumberStyles.None },
				{ NumberStyleFlags.AllowCurrencySymbol, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowCurrencySymbol },
				{ NumberStyleFlags.AllowDecimalPoint, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowDecimalPoint },
				{ NumberStyleFlags.AllowExponent, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowExponent },
				{ NumberStyleFlags.AllowHexSpecifier, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowHexSpecifier },
				{ NumberStyleFlags.AllowLeadingSign, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowLeadingSign },
				{ NumberStyleFlags.AllowLeadingWhite, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowLeadingWhite },
				{ NumberStyleFlags.AllowParentheses, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowParentheses },
				{ NumberStyleFlags.AllowThousands, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowThousands },
				{ NumberStyleFlags.AllowTrailingSign, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowTrailingSign },
				{ NumberStyleFlags.AllowTrailingWhite, InheritMarker.TFlag, false, DescFlagsNumberStyles.AllowTrailingWhite },
				{ NumberStyleFlags.Any, InheritMarker.TSum, false, "" },
				{ NumberStyleFlags.Currency, InheritMarker.TSum, false, "" },
				{ NumberStyleFlags.Float, InheritMarker.TSum, false, "" },
				{ NumberStyleFlags.HexNumber, InheritMarker.TSum, false, "" },
				{ NumberStyleFlags.Integer, InheritMarker.TSum, false, "" },
				{ NumberStyleFlags.Number, InheritMarker.TSum, false, "" }
			};

		/// <summary>
		/// Represents the localized string for DateTimeStyleFlags enumeration.
		/// </summary>
		internal static readonly object[,] DateTimeStyleFlagDescriptions = 
			{
				{ DateTimeStyleFlags.None, InheritMarker.TFlags, true, DescFlagsDateTimeStyles.None },
				{ DateTimeStyleFlags.AllowInnerWhite, InheritMarker.TFlag, false, DescFlagsDateTimeStyles.AllowInnerWhite },
				{ DateTimeStyleFlags.AllowLeadingWhite, InheritMarker.TFlag, false, DescFlagsDateTimeStyles.AllowLeadingWhite },
				{ DateTimeStyleFlags.AllowTrailingWhite, InheritMarker.TFlag, false, DescFlagsDateTimeStyles.AllowTrailingWhite },
				{ DateTimeStyleFlags.AllowWhiteSpaces, InheritMarker.TFlag, false, DescFlagsDateTimeStyles.AllowWhiteSpaces },
				{ DateTimeStyleFlags.NoCurrentDateDefault, InheritMarker.TFlag, false, DescFlagsDateTimeStyles.NoCurrentDateDefault }
			};

		/// <summary>
		/// Represents the localized string for RegexOptionFlags enumeration.
		/// </summary>
		internal static readonly object[,] RegexOptionFlagDescriptions = 
			{
				{ RegexOptionFlags.None, InheritMarker.TFlags, true, DescFlagsRegexOptions.None },
				{ RegexOptionFlags.ECMAScript, InheritMarker.TFlag, false, DescFlagsRegexOptions.ECMAScript },
				{ RegexOptionFlags.ExplicitCapture, InheritMarker.TFlag, false, DescFlagsRegexOptions.ExplicitCapture },
				{ RegexOptionFlags.IgnorePatternWhitespace, InheritMarker.TFlag, false, DescFlagsRegexOptions.IgnorePatternWhitespace },
				{ RegexOptionFlags.Multiline, InheritMarker.TFlag, false, DescFlagsRegexOptions.Multiline },
				{ RegexOptionFlags.RightToLeft, InheritMarker.TFlag, false, DescFlagsRegexOptions.RightToLeft },
				{ RegexOptionFlags.Singleline, InheritMarker.TFlag, false, DescFlagsRegexOptions.Singleline }
			};

		/// <summary>
		/// Represents the localized strings for NavigatorButtonFlags enumeration.
		/// </summary>
		internal static readonly object[,] NavigatorButtonFlagDescriptions =
			{
				{ NavigatorButtonFlags.None, InheritMarker.TFlags, true, MiscStrings.GetString("flagsNavigatorButtons", 0, "No buttons.") },
				{ NavigatorButtonFlags.First, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 1, "\"First row\" button.") },
				{ NavigatorButtonFlags.Previous, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 2, "\"Previous row\" button.") },
				{ NavigatorButtonFlags.Next, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 3, "\"Next row\" button.") },
				{ NavigatorButtonFlags.Last, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 4, "\"Last row\" button.") },
				{ NavigatorButtonFlags.Add, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 5, "\"Add row\" button.") },
				{ NavigatorButtonFlags.Delete, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 6, "\"Delete row\" button.") },
				{ NavigatorButtonFlags.Edit, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 7, "\"Edit row\" button.") },
				{ NavigatorButtonFlags.Apply, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 8, "\"Apply\" button.") },
				{ NavigatorButtonFlags.Cancel, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 9, "\"Cancel\" button.") },
				{ NavigatorButtonFlags.Update, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 10, "\"Update\" button.") },
				{ NavigatorButtonFlags.Refresh, InheritMarker.TFlag, false, MiscStrings.GetString("flagsNavigatorButtons", 11, "\"Refresh\" button.") },
				{ NavigatorButtonFlags.Navigation, InheritMarker.TSum, false, "" },
				{ NavigatorButtonFlags.All, InheritMarker.TSum, false, "" }
			};

		/// <summary>
		/// Represents the localized strings for DropDownControlButtonFlags enumeration.
		/// </summary>
		internal static readonly object[,] DropDownControlButtonFlagDescriptions =
			{
				{ DropDownControlButtonFlags.None, InheritMarker.TFlags, true, DescFlagsDropDownControlButtons.None },
				{ DropDownControlButtonFlags.UpDown, InheritMarker.TFlags, false, DescFlagsDropDownControlButtons.UpDown },
				{ DropDownControlButtonFlags.DropDown, InheritMarker.TFlags, false, DescFlagsDropDownControlButtons.DropDown },
				{ DropDownControlButtonFlags.Modal, InheritMarker.TFlags, false, DescFlagsDropDownControlButtons.Modal },
				{ DropDownControlButtonFlags.All, InheritMarker.TSum, false, "" }
			};
		/// <summary>
		/// Represents the localized strings for DropDownFormOptionsFlags enumeration.
		/// </summary>
		internal static readonly object[,] DropDownFormOptionsFlagDescriptions = 
			{
				{ DropDownFormOptionsFlags.None, InheritMarker.TFlags, true, DescFlagsDropDownFormOptions.None },
				{ DropDownFormOptionsFlags.AlwaysPostChanges, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.AlwaysPostChanges },
				{ DropDownFormOptionsFlags.AutoResize, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.AutoResize },
				{ DropDownFormOptionsFlags.FixedSize, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.FixedSize },
				{ DropDownFormOptionsFlags.FixedHeight, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.FixedHeight },
				{ DropDownFormOptionsFlags.FixedWidth, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.FixedWidth },
				{ DropDownFormOptionsFlags.Focusable, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.Focusable },
				{ DropDownFormOptionsFlags.NoCancelOnEscape, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.NoCancelOnEscape },
				{ DropDownFormOptionsFlags.NoPostOnEnter, InheritMarker.TFlag, false, DescFlagsDropDownFormOptions.NoPostOnEnter }
			};
		/// <summary>
		/// Represents the localized strings for NumericInputKeyFlags enumeration.
		/// </summary>
		internal static readonly object[,] NumericInputKeyFlagDescriptions = 
			{
				{ NumericInputKeyFlags.None, InheritMarker.TFlags, true, DescFlagsNumericInputKeys.None },
				{ NumericInputKeyFlags.F2, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.F2 },
				{ NumericInputKeyFlags.F3, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.F3 },
				{ NumericInputKeyFlags.F4, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.F4 },
				{ NumericInputKeyFlags.F9, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.F9 },
				{ NumericInputKeyFlags.Minus, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.Minus },
				{ NumericInputKeyFlags.Plus, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.Plus },
				{ NumericInputKeyFlags.Decimal, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.Decimal },
				{ NumericInputKeyFlags.X, InheritMarker.TFlag, false, DescFlagsNumericInputKeys.X },
				{ NumericInputKeyFlags.Standard, InheritMarker.TSum, false, DescFlagsNumericInputKeys.Standard },
				{ NumericInputKeyFlags.All, InheritMarker.TSum, false, DescFlagsNumericInputKeys.All }
			};
	}
}
