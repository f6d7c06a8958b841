/*
 * Holds the user-facing messages and captions for the GaldaZo controls and their designer, grouped
 * by area: general errors, validation, formatting, focus, loading, type conversion and designer or
 * format captions. Every field but one constant gets its text by passing English text to
 * C1Localizer.GetString when the type is initialized. Because the fields are static readonly, each
 * localized value is fixed once the class is first used. Many messages carry composite-format
 * slots such as {0} that a caller fills before display, and embedded \n breaks split long messages
 * across lines.
 */
using System;
using System.Text;
using C1.Util.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Strings used in GaldaZo property grid.
	/// </summary>
	internal sealed class GaldaZoStrings
	{
		/// <summary>
		/// Unlike every other field, this const is not passed through the localizer, so its value
		/// stays the same in every culture and is copied into calling code at compile time.
		/// </summary>
		internal const string strC1DataNamespace = "C1.Data";

		//	GENERAL
		internal static readonly string errNoIGaldaZoControl = C1Localizer.GetString("The control must implement IGaldaZoControl interface.");
		/// <summary>
		/// Together with the next line, these set the rules for a placeholder collection: each
		/// placeholder char must be unique and none may be empty.
		/// </summary>
		internal static readonly string errDuplicatePlaceholder = C1Localizer.GetString("There are duplicate placeholders in the collection.");
		internal static readonly string errEmptyPlaceholder = C1Localizer.GetString("Placeholders with empty PlaceHolder char are not allowed.");
		/// <summary>
		/// {0} takes the offending placeholder character, which the message shows inside single
		/// quotes.
		/// </summary>
		internal static readonly string errReservedPlaceholder = C1Localizer.GetString("The placeholder '{0}' is reserved as a special character.");
		internal static readonly string errNonPrintablePromptChar = C1Localizer.GetString("PromptChar must be a printable character.");
		internal static readonly string errLookupCharsWanted = C1Localizer.GetString("Placeholders with empty LookupChars are not allowed.");
		/// <summary>
		/// Three slots are needed in order: {0} the input text, {1} the destination type and {2}
		/// the format. For example, "abc", Int32 and "N0" give a three-line message.
		/// </summary>
		internal static readonly string errParsingFormatTypeError = C1Localizer.GetString("Parsing error: Value \"{0}\" cannot be converted\nto the destination type {1}\nusing format \"{2}\".");
		internal static readonly string errEmptyItemSeparator = C1Localizer.GetString("Item separator cannot be an empty string.");
		internal static readonly string errValidatonErrorCaption = C1Localizer.GetString("GaldaZo Validation Error");
		/// <summary>
		/// Assigning Text is refused when the control is readonly, disabled or hidden, unless its
		/// Text property is detached.
		/// </summary>
		internal static readonly string errTextPropertyIsReadonly = C1Localizer.GetString("Can't assign text to readonly, disabled or hidden GaldaZo\ncontrol when its Text property is not detached.");
		internal static readonly string errValueOnErrorCaption = C1Localizer.GetString("GaldaZo Data Type Conversion Error");
		/// <summary>
		/// This message goes with the caption on the line above and also says what happens next:
		/// ErrorInfo.ValueOnError becomes DbNull.
		/// </summary>
		internal static readonly string errValueOnErrorSetToDbNull = C1Localizer.GetString("Unable to convert ValueOnError to the destination type.\nErrorInfo.ValueOnError will be set to DbNull.");
		internal static readonly string errPropertyNameNotFound = C1Localizer.GetString("Property {0} is not found in the control.");
		internal static readonly string errNavigatorErrorCaption = C1Localizer.GetString("C1DbNavigator");
		internal static readonly string errValueRejected = C1Localizer.GetString("Setting Value cancelled by the DataSource.");

		//VALIDATION
		internal static readonly string errEditMaskError = C1Localizer.GetString("\"{0}\" does not conform to the mask: \"{1}\".");
		/// <summary>
		/// {0} is the content and {1} the mask, the same order as errEditMaskError above.
		/// </summary>
		internal static readonly string errLongContentError = C1Localizer.GetString("The content \"{0}\" is too long for the mask: \"{1}\".");
		internal static readonly string errPreValidationError = C1Localizer.GetString("String rejected by validation before parsing.");
		internal static readonly string errExactListError = C1Localizer.GetString("String not found in the ExactList.");
		internal static readonly string errWildcardError = C1Localizer.GetString("String does not conform to specified Wildcard pattern(s).");
		internal static readonly string errRegularExpressionError = C1Localizer.GetString("String does not match the specified Regular expression.");
		internal static readonly string errParsingError = C1Localizer.GetString("The entered string cannot be parsed.");
		internal static readonly string errDbNullNotAllowed = C1Localizer.GetString("Null value is not allowed for this field.");
		internal static readonly string errPostValidationError = C1Localizer.GetString("Entered value rejected by validation after parsing.");
		/// <summary>
		/// Covers both failure cases, a value outside the range or one missing from the list of
		/// allowed values. The next message is for a value that is explicitly excluded.
		/// </summary>
		internal static readonly string errValuesIntervalsError = C1Localizer.GetString("The value is out of range or does not belong to the list of possible values.");
		internal static readonly string errForbiddenValue = C1Localizer.GetString("The value is not allowed, excluded from range.");
		/// <summary>
		/// {0} wraps the text of another message, so this one is a generic envelope.
		/// </summary>
		internal static readonly string errValidationError = C1Localizer.GetString("Error occurred: {0}");

		// FORMATTING
		internal static readonly string errInvalidRFormat = C1Localizer.GetString("Formats 'r' and 'R' are used with Single and Double types only.");
		/// <summary>
		/// Pairs with errInvalidRFormat above: hexadecimal formats are limited to integer numbers.
		/// </summary>
		internal static readonly string errInvalidXFormat = C1Localizer.GetString("Hexadecimal formats apply to integer numbers only.");
		internal static readonly string errFormattingError = C1Localizer.GetString("Unable to format value: \"{0}\".");
		
		// FORM GETFOCUS
		internal static readonly string errInvalidFocusControl = C1Localizer.GetString("Control does not belong to the form.");

		// load error
		internal static readonly string errClassNotFound = C1Localizer.GetString("Class {0} cannot be found.");
		/// <summary>
		/// {0} and {1} each appear twice, so the same two type arguments fill both sentences.
		/// </summary>
		internal static readonly string errDllDoubleLoading = C1Localizer.GetString("Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory).");
		internal static readonly string errTryToConvertNull = C1Localizer.GetString("Nothing (null) cannot be converted to any type.");

		// type conversions
		internal static readonly string errNoTypeConverter = C1Localizer.GetString("TypeConverter not found for the type \"{0}\".");
		/// <summary>
		/// The text speaks of an Increment being DbNull, whatever the field name suggests.
		/// </summary>
		internal static readonly string errNullArg = C1Localizer.GetString("Increment is DbNull.");
		internal static readonly string errNegativeMargin = C1Localizer.GetString("An attempt to assign negative value to a property of the Margins object.");
		internal static readonly string errInvalidMargin = C1Localizer.GetString("An attempt to assign a value to Margins object greater then size of textbox.");
		/// <summary>
		/// {0} is the rejected margin text. The expected order is left, right, top, bottom, for
		/// example "2, 2, 1, 1".
		/// </summary>
		internal static readonly string errWrongMargins = C1Localizer.GetString("Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\".");
		internal static readonly string errInvalidControl = C1Localizer.GetString("Used object is null or has invalid type. C1RadioGroup can contain only RadioButton controls.");
		internal static readonly string errMaxLengthExceeded = C1Localizer.GetString("Text length exceeds MaxLength.");
		/// <summary>
		/// {0} is the rejected date. Together with the next message, this states the same rule from
		/// both sides: MinDate must be less than or equal to MaxDate.
		/// </summary>
		internal static readonly string errWrongMinDate = C1Localizer.GetString("Value of {0} is not valid for MinDate. MinDate must be less than or equal to MaxDate.");
		internal static readonly string errWrongMaxDate = C1Localizer.GetString("Value of {0} is not valid for MaxDate. MaxDate must be greater than or equal to MinDate.");
		/// <summary>
		/// These three display labels are localized like the error messages, so lists show them in
		/// the current UI language.
		/// </summary>
		internal static readonly string strNoneText	= C1Localizer.GetString("(none)");
		internal static readonly string strCurrentCultureName = C1Localizer.GetString("(Current Culture)");
		internal static readonly string strInvariantCultureName = C1Localizer.GetString("(Invariant Culture)");

		internal static readonly string strCustomPlaceholderCaption = C1Localizer.GetString("'{0}'  Special Character");

		// Designer
		internal static readonly string strAboutVerbCaption = C1Localizer.GetString("About {0}...");

		// C1Placeholder
		internal static readonly string strEmptyPlaceholderName = C1Localizer.GetString("Empty");

		// Datamap editor
		internal static readonly string strValueCollectionEditor = C1Localizer.GetString("Value Collection Editor");

		// format error
		internal static readonly string strIncorrectFormat = C1Localizer.GetString("???");
		/// <summary>
		/// Yes/No and On/Off are kept as separate pairs so that each culture can supply its own
		/// words for each pair.
		/// </summary>
		internal static readonly string strFormatYesNo_Yes = C1Localizer.GetString("Yes");
		internal static readonly string strFormatYesNo_No = C1Localizer.GetString("No");
		internal static readonly string strFormatOnOff_On = C1Localizer.GetString("On");
		internal static readonly string strFormatOnOff_Off = C1Localizer.GetString("Off");
		// C1UIStrings
		internal static readonly string strUIStringDescription	= C1Localizer.GetString("Localizable interface string.");
		/// <summary>
		/// A general-purpose caption for error displays that have no more specific caption.
		/// </summary>
		internal static readonly string strError					= C1Localizer.GetString("Error");
	}
}
