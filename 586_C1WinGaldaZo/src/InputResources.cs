/*
 * Stores message text, UI labels and flag-description tables in static read-only fields of a class
 * that is never instantiated. A static constructor fills every field once. Each English text goes
 * through LocalizationProvider.ef, and the field keeps the result. Two-column tables pair a fixed
 * key with an ef result; the key is the English literal itself or an enum value. Four-column
 * tables list each flag value with an N member, a bool that is true only on row 0, and a
 * description. The runtime runs the static constructor before the first read of any static field
 * other than the constant, so no caller sees one of these fields unset.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Design;
using C1.Util.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Sealed, with only a private constructor, so no instance or subclass can exist and all access
	/// goes through the static members.
	/// </summary>
	internal sealed class InputResources
	{
		/// <summary>
		/// A compile-time constant, so its text is copied into every use at build time. Reading it
		/// does not run the static constructor, and it is not set there.
		/// </summary>
		internal const string DataPrefix = "C1.Data";

		/// <summary>
		/// Static readonly fields can be written only in an initializer or in the static
		/// constructor, so a new message needs a declaration here and an assignment below. If the
		/// assignment is missing, the field stays null.
		/// </summary>
		internal static readonly string ControlInterfaceMessage;
		/// <summary>
		/// Has no format placeholders, so callers can show it as is.
		/// </summary>
		internal static readonly string DuplicatePlaceholderMessage;
		/// <summary>
		/// Its text names the PlaceHolder char, and EmptyLookupCharsMessage covers the LookupChars
		/// side of the same kind of check.
		/// </summary>
		internal static readonly string EmptyPlaceholderCharMessage;

		/// <summary>
		/// The English text has one placeholder, {0}, for the offending placeholder character, so
		/// formatting it needs at least one argument.
		/// </summary>
		internal static readonly string ReservedPlaceholderMessage;
		/// <summary>
		/// Has no placeholders, so formatting it with String.Format is not needed.
		/// </summary>
		internal static readonly string PromptCharMessage;
		/// <summary>
		/// Pairs with EmptyPlaceholderCharMessage; both reject a placeholder whose defining
		/// characters are empty.
		/// </summary>
		internal static readonly string EmptyLookupCharsMessage;
		/// <summary>
		/// The English text has three placeholders and two line breaks: {0} is the value, {1} the
		/// destination type and {2} the format. String.Format with fewer than three arguments
		/// throws FormatException.
		/// </summary>
		internal static readonly string ParseErrorMessage;

		/// <summary>
		/// Has no placeholders; the text states that the separator may not be the empty string.
		/// </summary>
		internal static readonly string EmptySeparatorMessage;

		/// <summary>
		/// A short title rather than a sentence, kept apart from the message fields that carry the
		/// body text.
		/// </summary>
		internal static readonly string ValidationErrorCaption;
		/// <summary>
		/// Spans two lines through an embedded line break and has no placeholders.
		/// </summary>
		internal static readonly string ReadOnlyTextMessage;

		/// <summary>
		/// Another title-style string, worded for data type conversion rather than validation.
		/// </summary>
		internal static readonly string DataTypeErrorCaption;
		/// <summary>
		/// Two lines with no placeholders. The second line states that ErrorInfo.ValueOnError
		/// becomes DbNull when the conversion fails.
		/// </summary>
		internal static readonly string ValueOnErrorMessage;
		/// <summary>
		/// {0} takes the property name, for example "Property Foo is not found in the control."
		/// with the argument "Foo".
		/// </summary>
		internal static readonly string PropertyNotFoundMessage;

		/// <summary>
		/// Holds the ef result for a fixed name string with no placeholders.
		/// </summary>
		internal static readonly string NavigatorCaption;

		/// <summary>
		/// Has no placeholders; the text reports that the data source cancelled the value
		/// assignment.
		/// </summary>
		internal static readonly string SourceCancelledMessage;

		/// <summary>
		/// {0} takes the content and {1} the mask, each shown inside double quotes.
		/// </summary>
		internal static readonly string MaskMismatchMessage;
		/// <summary>
		/// Uses the same two arguments in the same order as MaskMismatchMessage, so both can be
		/// formatted from one pair of values.
		/// </summary>
		internal static readonly string MaskTooLongMessage;

		/// <summary>
		/// This and the three fields after it carry no placeholders and each names one kind of
		/// string rejection: before parsing, ExactList, wildcard and regular expression.
		/// </summary>
		internal static readonly string PreParseRejectedMessage;
		internal static readonly string ExactListMissingMessage;
		internal static readonly string WildcardMismatchMessage;
		internal static readonly string RegexMismatchMessage;

		/// <summary>
		/// A general parse failure with no placeholders. ParseErrorMessage is the variant that
		/// names the value, type and format.
		/// </summary>
		internal static readonly string CannotParseMessage;

		/// <summary>
		/// Has no placeholders; the text rejects a null value for the field.
		/// </summary>
		internal static readonly string NullNotAllowedMessage;
		/// <summary>
		/// The after-parsing counterpart of PreParseRejectedMessage; neither has placeholders.
		/// </summary>
		internal static readonly string PostParseRejectedMessage;

		/// <summary>
		/// One text covers both a value outside a range and a value missing from a list of allowed
		/// values.
		/// </summary>
		internal static readonly string OutOfRangeMessage;
		/// <summary>
		/// Covers a value that falls inside an excluded range, as opposed to outside the allowed
		/// one.
		/// </summary>
		internal static readonly string ExcludedRangeMessage;

		/// <summary>
		/// {0} takes the error detail, so "Error occurred: {0}" with "timeout" reads "Error
		/// occurred: timeout".
		/// </summary>
		internal static readonly string ErrorOccurredMessage;

		/// <summary>
		/// Has no placeholders; the text limits the 'r' and 'R' formats to Single and Double.
		/// </summary>
		internal static readonly string SingleDoubleFormatMessage;
		/// <summary>
		/// Has no placeholders; the text limits hexadecimal formats to integer types.
		/// </summary>
		internal static readonly string HexFormatMessage;

		/// <summary>
		/// {0} takes the value that could not be formatted and is shown inside double quotes.
		/// </summary>
		internal static readonly string FormatFailedMessage;

		/// <summary>
		/// Has no placeholders.
		/// </summary>
		internal static readonly string NotInFormMessage;
		/// <summary>
		/// {0} takes the class name.
		/// </summary>
		internal static readonly string ClassNotFoundMessage;
		/// <summary>
		/// {0} and {1} each appear twice in the English text. String.Format accepts a repeated
		/// index, so two arguments fill all four spots.
		/// </summary>
		internal static readonly string CastErrorMessage;
		/// <summary>
		/// Has no placeholders.
		/// </summary>
		internal static readonly string NullConversionMessage;
		/// <summary>
		/// {0} takes the type name, shown inside double quotes.
		/// </summary>
		internal static readonly string TypeConverterMessage;
		/// <summary>
		/// Has no placeholders; the text names DbNull as the rejected increment.
		/// </summary>
		internal static readonly string IncrementNullMessage;

		/// <summary>
		/// This and MarginTooLargeMessage cover the two bounds of a margin value: below zero and
		/// larger than the textbox.
		/// </summary>
		internal static readonly string NegativeMarginMessage;
		internal static readonly string MarginTooLargeMessage;
		
		/// <summary>
		/// {0} takes the rejected margins text. The message spells out the expected order as "left,
		/// right, top, bottom".
		/// </summary>
		internal static readonly string WrongMarginsMessage;

		/// <summary>
		/// The three fields starting here each hold a label whose English text is wrapped in
		/// parentheses.
		/// </summary>
		internal static readonly string NoneText;
		internal static readonly string CurrentCultureText;
		internal static readonly string InvariantCultureText;

		/// <summary>
		/// {0} takes the character, and the English text has two spaces between the quoted
		/// character and the words.
		/// </summary>
		internal static readonly string SpecialCharacterText;
		/// <summary>
		/// {0} takes the name to show after "About", so "About {0}..." with "Editor" reads "About
		/// Editor...".
		/// </summary>
		internal static readonly string AboutFormatText;
		/// <summary>
		/// Assigned through a local in the static constructor; the stored value is the same as a
		/// direct assignment.
		/// </summary>
		internal static readonly string EmptyText;
		/// <summary>
		/// Has no placeholders.
		/// </summary>
		internal static readonly string ValueCollectionEditorTitle;
		/// <summary>
		/// Its English text is three question marks.
		/// </summary>
		internal static readonly string UnknownText;
		/// <summary>
		/// This and the next three fields are plain single-word labels with no placeholders.
		/// </summary>
		internal static readonly string YesText;
		internal static readonly string NoText;
		internal static readonly string OnText;
		internal static readonly string OffText;
		/// <summary>
		/// Has no placeholders.
		/// </summary>
		internal static readonly string LocalizableInterfaceText;
		/// <summary>
		/// A one-word label, kept apart from the longer ErrorOccurredMessage.
		/// </summary>
		internal static readonly string ErrorText;		
		/// <summary>
		/// Six rows and two columns. Column 0 keeps the English literal exactly as written, and
		/// column 1 holds the ef result for that same literal, so each row pairs a fixed key with
		/// its display text.
		/// </summary>
		internal static readonly string[,] NavigatorLabels;



		/// <summary>
		/// Eleven rows and two columns. Column 0 holds a boxed NavigatorButtonEnum value rather
		/// than text, so a match against it needs Equals; == on object compares references.
		/// </summary>
		internal static readonly object[,] NavigatorButtonTexts;


		/// <summary>
		/// Five rows laid out like NavigatorLabels: the English literal in column 0 and its ef
		/// result in column 1.
		/// </summary>
		internal static readonly string[,] MemoryLabels;


		/// <summary>
		/// Two rows with the same literal and ef-result layout as NavigatorLabels.
		/// </summary>
		internal static readonly string[,] CalendarButtonLabels;

		/// <summary>
		/// Each four-column table below uses the same layout: column 0 the flag value, column 1 an
		/// N member, column 2 a bool and column 3 the description. This one has eight rows.
		/// </summary>
		internal static readonly object[,] FormatInfoInheritTable;

		/// <summary>
		/// Ten rows. Compared with FormatInfoInheritTable, it adds CaseSensitive and ErrorMessage
		/// and does not list any flag that table lacks.
		/// </summary>
		internal static readonly object[,] ParseInfoInheritTable;
		/// <summary>
		/// Six rows: None, four single flags and All.
		/// </summary>
		internal static readonly object[,] MaskInfoInheritTable;
		/// <summary>
		/// Six rows, including TrimStart and TrimEnd, which the post-validation table does not
		/// have.
		/// </summary>
		internal static readonly object[,] PreValidationInheritTable;
		/// <summary>
		/// Four rows, the shortest of the four-column tables.
		/// </summary>
		internal static readonly object[,] PostValidationInheritTable;
		/// <summary>
		/// Seventeen rows: None, ten single styles and six combined styles.
		/// </summary>
		internal static readonly object[,] NumberStyleTable;
		/// <summary>
		/// Six rows and no combined row.
		/// </summary>
		internal static readonly object[,] DateTimeStyleTable;
		/// <summary>
		/// Seven rows and no combined row.
		/// </summary>
		internal static readonly object[,] RegexOptionTable;
		/// <summary>
		/// Fourteen rows: None, eleven buttons and two combined rows.
		/// </summary>
		internal static readonly object[,] NavigatorButtonFlagsTable;
		/// <summary>
		/// Five rows: None, three single options and All.
		/// </summary>
		internal static readonly object[,] DropDownButtonFlagsTable;
		/// <summary>
		/// Nine rows, with None and eight single options but no combined row.
		/// </summary>
		internal static readonly object[,] DropDownFormOptionsTable;
		/// <summary>
		/// Eleven rows: None, eight single keys and two combined rows.
		/// </summary>
		internal static readonly object[,] NumericInputKeyTable;

		/// <summary>
		/// Private and empty, so no code outside the class can create an instance, and nothing
		/// inside does.
		/// </summary>
		private InputResources()
		{
		}

		/// <summary>
		/// Runs once per application domain, before the first read of any static readonly field.
		/// Every array is created before its cells are written, and each dimension must match the
		/// rows filled in. An index past the bound throws IndexOutOfRangeException here. If
		/// anything throws, the runtime raises TypeInitializationException on that access and on
		/// every later one, so the whole class becomes unusable.
		/// </summary>
		static InputResources()
		{
			#region Error messages
			// Has no placeholders; the text requires the IGaldaZoControl interface.
			ControlInterfaceMessage = LocalizationProvider.ef("The control must implement IGaldaZoControl interface.");

			//RepeatedPlaceHolders
			DuplicatePlaceholderMessage = LocalizationProvider.ef("There are duplicate placeholders in the collection.");

			//EmptyPlaceHolderChar
			EmptyPlaceholderCharMessage = LocalizationProvider.ef("Placeholders with empty PlaceHolder char are not allowed.");

			//ReservedCharacters
			ReservedPlaceholderMessage = LocalizationProvider.ef("The placeholder '{0}' is reserved as a special character.");

			//PromptCharMustBePrintable
			PromptCharMessage = LocalizationProvider.ef("PromptChar must be a printable character.");

			//EmptyLookupChar
			EmptyLookupCharsMessage = LocalizationProvider.ef("Placeholders with empty LookupChars are not allowed.");

			//ParseFailed
			ParseErrorMessage = LocalizationProvider.ef("Parsing error: Value \"{0}\" cannot be converted\nto the destination type {1}\nusing format \"{2}\".");

			//ItemSeparatorCannotBeEmptyString
			EmptySeparatorMessage = LocalizationProvider.ef("Item separator cannot be an empty string.");

			//sMessageTitle
			ValidationErrorCaption = LocalizationProvider.ef("GaldaZo Validation Error");

			//TextIsReadonly
			ReadOnlyTextMessage = LocalizationProvider.ef("Can't assign text to readonly, disabled or hidden GaldaZo\ncontrol when its Text property is not detached.");

			//sParseingErrorTitle
			DataTypeErrorCaption = LocalizationProvider.ef("GaldaZo Data Type Conversion Error");

			//ValueOnError
			ValueOnErrorMessage = LocalizationProvider.ef("Unable to convert ValueOnError to the destination type.\nErrorInfo.ValueOnError will be set to DbNull.");

			//PropertyNotFound
			PropertyNotFoundMessage = LocalizationProvider.ef("Property {0} is not found in the control.");


			//navigator text
			NavigatorCaption = LocalizationProvider.ef("C1DbNavigator");

			//value setting cancelled
			SourceCancelledMessage = LocalizationProvider.ef("Setting Value cancelled by the DataSource.");

			//do not conforms to the mask
			MaskMismatchMessage = LocalizationProvider.ef("\"{0}\" does not conform to the mask: \"{1}\".");

			//the content is too long
			MaskTooLongMessage = LocalizationProvider.ef("The content \"{0}\" is too long for the mask: \"{1}\".");

			//"String rejected by validation before parsing."
			PreParseRejectedMessage = LocalizationProvider.ef("String rejected by validation before parsing.");

			//"String not found in the ExactList."
			ExactListMissingMessage = LocalizationProvider.ef("String not found in the ExactList.");

			//"String does not conform to specified Wildcard pattern(s)."
			WildcardMismatchMessage = LocalizationProvider.ef("String does not conform to specified Wildcard pattern(s).");

			//"String does not match the specified Regular expression."
			RegexMismatchMessage = LocalizationProvider.ef("String does not match the specified Regular expression.");

			//"The entered string cannot be parsed."
			CannotParseMessage = LocalizationProvider.ef("The entered string cannot be parsed.");
			
			//"Null value is not allowed for this field."
			NullNotAllowedMessage = LocalizationProvider.ef("Null value is not allowed for this field.");
			
			//"Entered value rejected by validation after parsing."
			PostParseRejectedMessage = LocalizationProvider.ef("Entered value rejected by validation after parsing.");
			
			// One of the few assignments with no restated-text comment above it. The text has no
			// placeholders.
			OutOfRangeMessage = LocalizationProvider.ef("The value is out of range or does not belong to the list of possible values.");
			
			// "The value is not allowed, excluded from range."
			ExcludedRangeMessage = LocalizationProvider.ef("The value is not allowed, excluded from range.");
			
			// Its single placeholder {0} receives whatever detail text the caller passes in.
			ErrorOccurredMessage = LocalizationProvider.ef("Error occurred: {0}");
			
			//"Formats 'r' and 'R' are used with Single and Double types only."
			SingleDoubleFormatMessage = LocalizationProvider.ef("Formats 'r' and 'R' are used with Single and Double types only.");
			
			//"Hexadecimal formats apply to integer numbers only."
			HexFormatMessage = LocalizationProvider.ef("Hexadecimal formats apply to integer numbers only.");
			
			//"Unable to format value: \"{0}\"."
			FormatFailedMessage = LocalizationProvider.ef("Unable to format value: \"{0}\".");
			
			// "Control does not belong to the form."
			NotInFormMessage = LocalizationProvider.ef("Control does not belong to the form.");
			
			// "Class {0} cannot be found."
			ClassNotFoundMessage = LocalizationProvider.ef("Class {0} cannot be found.");
			
			// "Cannot cast type {0} to {1}. If {0} is derived from {1}, ..."
			CastErrorMessage = LocalizationProvider.ef("Cannot cast type {0} to {1}. If {0} is derived from {1}, the error can be caused by multiple copies of the assembly loaded in memory (for example, this can happen if the assembly is present both in the GAC and in the project bin directory).");
			
			// "Nothing (null) cannot be converted to any type."
			NullConversionMessage = LocalizationProvider.ef("Nothing (null) cannot be converted to any type.");
			
			// "TypeConverter not found for the type \"{0}\"."
			TypeConverterMessage = LocalizationProvider.ef("TypeConverter not found for the type \"{0}\".");
			
			// "Increment is DbNull."
			IncrementNullMessage = LocalizationProvider.ef("Increment is DbNull.");

			// "An attempt to assign negative value to a property of the Margins object."
			NegativeMarginMessage = LocalizationProvider.ef("An attempt to assign negative value to a property of the Margins object.");

			// "An attempt to assign a value to Margins object greater then size of textbox."
			MarginTooLargeMessage = LocalizationProvider.ef("An attempt to assign a value to Margins object greater then size of textbox.");

			// "Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\"."
			WrongMarginsMessage = LocalizationProvider.ef("Wrong margins: \"{0}\". They should be specified in the format: \"left, right, top, bottom\".");
			#endregion

			#region UI strings

			// "(none)"
			NoneText = LocalizationProvider.ef("(none)");
			// "(Current Culture)")
			CurrentCultureText = LocalizationProvider.ef("(Current Culture)");
			
			// "(Invariant Culture)")
			InvariantCultureText = LocalizationProvider.ef("(Invariant Culture)");

			// "'{0}'  Special Character"
			SpecialCharacterText = LocalizationProvider.ef("'{0}'  Special Character");

			// "About {0}..."
			AboutFormatText = LocalizationProvider.ef("About {0}...");

			// The ef result goes into the local s first and is then copied to EmptyText; nothing
			// else reads s.
			string s = LocalizationProvider.ef("Empty");
			EmptyText = s;

			// "Value Collection Editor"
			ValueCollectionEditorTitle = LocalizationProvider.ef("Value Collection Editor");

			// "???"
			UnknownText = LocalizationProvider.ef("???");

			// "Yes"
			YesText = LocalizationProvider.ef("Yes");

			// "No"
			NoText = LocalizationProvider.ef("No");

			// "On"
			OnText = LocalizationProvider.ef("On");

			// "Off"
			OffText = LocalizationProvider.ef("Off");

			// "Localizable interface string."
			LocalizableInterfaceText = LocalizationProvider.ef("Localizable interface string.");

			// "Error"
			ErrorText = LocalizationProvider.ef("Error");
			
			// C1DbNavigator strings
			NavigatorLabels = new string[6,2];
			// Row 0's key is "Row:" in column 0, while column 1 holds the ef result for the same
			// text. Renaming the literal in only one column breaks the pairing between them.
			NavigatorLabels[0,0] = "Row:"; NavigatorLabels[0,1] = LocalizationProvider.ef("Row:");
			// {0} is left for the caller, so the ef result formatted with 25 gives "of 25" if the
			// placeholder survives in the text.
			NavigatorLabels[1,0] = "of {0}"; NavigatorLabels[1,1] = LocalizationProvider.ef("of {0}");
			// The literal sits in parentheses like the "(none)" label, marking a state rather than
			// a value.
			NavigatorLabels[2,0] = "(inactive)"; NavigatorLabels[2,1] = LocalizationProvider.ef("(inactive)");
			// "(empty)" also appears as row 2 of MemoryLabels. Each table keeps its own copy, so
			// changing one does not change the other.
			NavigatorLabels[3,0] = "(empty)"; NavigatorLabels[3,1] = LocalizationProvider.ef("(empty)");
			// Rows 4 and 5 form a pair: a caption word in row 4 and a yes-or-no question in row 5.
			NavigatorLabels[4,0] = "Confirmation"; NavigatorLabels[4,1] = LocalizationProvider.ef("Confirmation");
			// The question ends with a question mark and has no placeholders, so it does not name
			// the row being deleted.
			NavigatorLabels[5,0] = "Do you want to delete the row?"; NavigatorLabels[5,1] = LocalizationProvider.ef("Do you want to delete the row?");

			// sub-descriptions DbNavigatorButtons
			NavigatorButtonTexts = new object[11,2];
			// Row 0 pairs NavigatorButtonEnum.First with its ef result. The rows follow the order
			// First, Previous, Next, Last, Add, Delete, Edit, Apply, Cancel, Update and Refresh.
			NavigatorButtonTexts[0,0] = NavigatorButtonEnum.First; NavigatorButtonTexts[0,1] = LocalizationProvider.ef("First row");
			// The button name in column 0 and the two-word text in column 1 share the same leading
			// word.
			NavigatorButtonTexts[1,0] = NavigatorButtonEnum.Previous; NavigatorButtonTexts[1,1] = LocalizationProvider.ef("Previous row");
			NavigatorButtonTexts[2,0] = NavigatorButtonEnum.Next; NavigatorButtonTexts[2,1] = LocalizationProvider.ef("Next row");
			NavigatorButtonTexts[3,0] = NavigatorButtonEnum.Last; NavigatorButtonTexts[3,1] = LocalizationProvider.ef("Last row");
			// The four row-editing buttons, Add, Delete, Edit and Apply, occupy rows 4 to 7.
			NavigatorButtonTexts[4,0] = NavigatorButtonEnum.Add; NavigatorButtonTexts[4,1] = LocalizationProvider.ef("Add row");
			// The text is "Delete row". The confirmation question that goes with deletion is in
			// NavigatorLabels row 5, not here.
			NavigatorButtonTexts[5,0] = NavigatorButtonEnum.Delete; NavigatorButtonTexts[5,1] = LocalizationProvider.ef("Delete row");
			NavigatorButtonTexts[6,0] = NavigatorButtonEnum.Edit; NavigatorButtonTexts[6,1] = LocalizationProvider.ef("Edit row");
			// From this row on, the texts are single words with no "row" suffix.
			NavigatorButtonTexts[7,0] = NavigatorButtonEnum.Apply; NavigatorButtonTexts[7,1] = LocalizationProvider.ef("Apply");
			NavigatorButtonTexts[8,0] = NavigatorButtonEnum.Cancel; NavigatorButtonTexts[8,1] = LocalizationProvider.ef("Cancel");
			NavigatorButtonTexts[9,0] = NavigatorButtonEnum.Update; NavigatorButtonTexts[9,1] = LocalizationProvider.ef("Update");
			// Row 10 is the last index of the new object[11,2]. An extra button needs a larger
			// first dimension.
			NavigatorButtonTexts[10,0] = NavigatorButtonEnum.Refresh; NavigatorButtonTexts[10,1] = LocalizationProvider.ef("Refresh");

			// Each '&' marks the next character as the WinForms access key, so "&Static Memory"
			// shows S underlined and responds to Alt+S.
			MemoryLabels = new string[5,2];
			// Column 0 keeps the ampersand too, so a key lookup must include it.
			MemoryLabels[0,0] = "&Static Memory"; MemoryLabels[0,1] = LocalizationProvider.ef("&Static Memory");
			// Two arguments: {0} follows the '&', so formatting with 3 and 12.5 gives "M&3 =
			// 12.5", and 3 becomes the access key.
			MemoryLabels[1,0] = "M&{0} = {1}"; MemoryLabels[1,1] = LocalizationProvider.ef("M&{0} = {1}");
			// Same "(empty)" literal as NavigatorLabels row 3, stored separately in this table.
			MemoryLabels[2,0] = "(empty)"; MemoryLabels[2,1] = LocalizationProvider.ef("(empty)");
			// {0} again follows the '&', so "Set M&3" makes 3 the access key.
			MemoryLabels[3,0] = "Set M&{0}"; MemoryLabels[3,1] = LocalizationProvider.ef("Set M&{0}");
			// Its access key C is also used by "&Clear" in CalendarButtonLabels. The two labels
			// are in separate tables.
			MemoryLabels[4,0] = "&Clear All"; MemoryLabels[4,1] = LocalizationProvider.ef("&Clear All");


			// Two rows with access keys T and C through '&'.
			CalendarButtonLabels = new string[2,2];
			// "&Today" is shown as Today with T underlined.
			CalendarButtonLabels[0,0] = "&Today"; CalendarButtonLabels[0,1] = LocalizationProvider.ef("&Today");
			// Row 1 is the last index of new string[2,2].
			CalendarButtonLabels[1,0] = "&Clear"; CalendarButtonLabels[1,1] = LocalizationProvider.ef("&Clear");

			
			// FormatInfoInheritFlags
			FormatInfoInheritTable = new object[8,4];
			// Row 0 is the only row whose column 2 is true, and it uses N.JE. All twelve
			// four-column tables follow this pattern.
			FormatInfoInheritTable[0,0] = FormatInfoInheritFlags.None; FormatInfoInheritTable[0,1] = N.JE; FormatInfoInheritTable[0,2] = true; FormatInfoInheritTable[0,3] = LocalizationProvider.ef("Indicates that none of the properties are inherited.");
			// Single-property rows use N.JF and false in column 2, with a description that names
			// the one property they cover.
			FormatInfoInheritTable[1,0] = FormatInfoInheritFlags.CustomFormat; FormatInfoInheritTable[1,1] = N.JF; FormatInfoInheritTable[1,2] = false; FormatInfoInheritTable[1,3] = LocalizationProvider.ef("Indicates that CustomFormat property is inherited.");
			FormatInfoInheritTable[2,0] = FormatInfoInheritFlags.EmptyAsNull; FormatInfoInheritTable[2,1] = N.JF; FormatInfoInheritTable[2,2] = false; FormatInfoInheritTable[2,3] = LocalizationProvider.ef("Indicates that EmptyAsNull property is inherited.");
			// The FormatType row sits between EmptyAsNull and NullText, following the alphabetical
			// run from CustomFormat to TrimEnd.
			FormatInfoInheritTable[3,0] = FormatInfoInheritFlags.FormatType; FormatInfoInheritTable[3,1] = N.JF; FormatInfoInheritTable[3,2] = false; FormatInfoInheritTable[3,3] = LocalizationProvider.ef("Indicates that FormatType property is inherited.");
			FormatInfoInheritTable[4,0] = FormatInfoInheritFlags.NullText; FormatInfoInheritTable[4,1] = N.JF; FormatInfoInheritTable[4,2] = false; FormatInfoInheritTable[4,3] = LocalizationProvider.ef("Indicates that NullText property is inherited.");
			FormatInfoInheritTable[5,0] = FormatInfoInheritFlags.TrimStart; FormatInfoInheritTable[5,1] = N.JF; FormatInfoInheritTable[5,2] = false; FormatInfoInheritTable[5,3] = LocalizationProvider.ef("Indicates that TrimStart property is inherited.");
			FormatInfoInheritTable[6,0] = FormatInfoInheritFlags.TrimEnd; FormatInfoInheritTable[6,1] = N.JF; FormatInfoInheritTable[6,2] = false; FormatInfoInheritTable[6,3] = LocalizationProvider.ef("Indicates that TrimEnd property is inherited.");
			// The combined All row uses N.JG and stores the literal "" in column 3 without calling
			// ef.
			FormatInfoInheritTable[7,0] = FormatInfoInheritFlags.All; FormatInfoInheritTable[7,1] = N.JG; FormatInfoInheritTable[7,2] = false; FormatInfoInheritTable[7,3] = "";

			// ParseInfoInheritFlags
			ParseInfoInheritTable = new object[10,4];
			// Ten rows in the same layout: None, eight single properties and All.
			ParseInfoInheritTable[0,0] = ParseInfoInheritFlags.None; ParseInfoInheritTable[0,1] = N.JE; ParseInfoInheritTable[0,2] = true; ParseInfoInheritTable[0,3] = LocalizationProvider.ef("Indicates that none of the properties are inherited.");
			// CaseSensitive is the first property here and does not appear in
			// FormatInfoInheritTable.
			ParseInfoInheritTable[1,0] = ParseInfoInheritFlags.CaseSensitive; ParseInfoInheritTable[1,1] = N.JF; ParseInfoInheritTable[1,2] = false; ParseInfoInheritTable[1,3] = LocalizationProvider.ef("Indicates that CaseSensitive property is inherited.");
			ParseInfoInheritTable[2,0] = ParseInfoInheritFlags.CustomFormat; ParseInfoInheritTable[2,1] = N.JF; ParseInfoInheritTable[2,2] = false; ParseInfoInheritTable[2,3] = LocalizationProvider.ef("Indicates that CustomFormat property is inherited.");
			ParseInfoInheritTable[3,0] = ParseInfoInheritFlags.EmptyAsNull; ParseInfoInheritTable[3,1] = N.JF; ParseInfoInheritTable[3,2] = false; ParseInfoInheritTable[3,3] = LocalizationProvider.ef("Indicates that EmptyAsNull property is inherited.");
			// This description adds the source property, ErrorInfo.ErrorMessage, to the usual
			// wording.
			ParseInfoInheritTable[4,0] = ParseInfoInheritFlags.ErrorMessage; ParseInfoInheritTable[4,1] = N.JF; ParseInfoInheritTable[4,2] = false; ParseInfoInheritTable[4,3] = LocalizationProvider.ef("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.");
			ParseInfoInheritTable[5,0] = ParseInfoInheritFlags.FormatType; ParseInfoInheritTable[5,1] = N.JF; ParseInfoInheritTable[5,2] = false; ParseInfoInheritTable[5,3] = LocalizationProvider.ef("Indicates that FormatType property is inherited.");
			ParseInfoInheritTable[6,0] = ParseInfoInheritFlags.NullText; ParseInfoInheritTable[6,1] = N.JF; ParseInfoInheritTable[6,2] = false; ParseInfoInheritTable[6,3] = LocalizationProvider.ef("Indicates that NullText property is inherited.");
			ParseInfoInheritTable[7,0] = ParseInfoInheritFlags.TrimStart; ParseInfoInheritTable[7,1] = N.JF; ParseInfoInheritTable[7,2] = false; ParseInfoInheritTable[7,3] = LocalizationProvider.ef("Indicates that TrimStart property is inherited.");
			ParseInfoInheritTable[8,0] = ParseInfoInheritFlags.TrimEnd; ParseInfoInheritTable[8,1] = N.JF; ParseInfoInheritTable[8,2] = false; ParseInfoInheritTable[8,3] = LocalizationProvider.ef("Indicates that TrimEnd property is inherited.");
			// Row 9 is the last index of new object[10,4], and the row is marked combined with
			// N.JG and an empty description.
			ParseInfoInheritTable[9,0] = ParseInfoInheritFlags.All; ParseInfoInheritTable[9,1] = N.JG; ParseInfoInheritTable[9,2] = false; ParseInfoInheritTable[9,3] = "";
			

			// MaskInfoInheritFlags
			MaskInfoInheritTable = new object[6,4];
			// Same None-row pattern: N.JE, true, and an ef-passed description.
			MaskInfoInheritTable[0,0] = MaskInfoInheritFlags.None; MaskInfoInheritTable[0,1] = N.JE; MaskInfoInheritTable[0,2] = true; MaskInfoInheritTable[0,3] = LocalizationProvider.ef("Indicates that none of the properties are inherited.");
			MaskInfoInheritTable[1,0] = MaskInfoInheritFlags.CaseSensitive; MaskInfoInheritTable[1,1] = N.JF; MaskInfoInheritTable[1,2] = false; MaskInfoInheritTable[1,3] = LocalizationProvider.ef("Indicates that CaseSensitive property is inherited.");
			// CopyWithLiterals appears only in this table.
			MaskInfoInheritTable[2,0] = MaskInfoInheritFlags.CopyWithLiterals; MaskInfoInheritTable[2,1] = N.JF; MaskInfoInheritTable[2,2] = false; MaskInfoInheritTable[2,3] = LocalizationProvider.ef("Indicates that CopyWithLiterals property is inherited.");
			MaskInfoInheritTable[3,0] = MaskInfoInheritFlags.EmptyAsNull; MaskInfoInheritTable[3,1] = N.JF; MaskInfoInheritTable[3,2] = false; MaskInfoInheritTable[3,3] = LocalizationProvider.ef("Indicates that EmptyAsNull property is inherited.");
			// The same ErrorInfo.ErrorMessage wording as the parse and validation tables, passed
			// through ef separately.
			MaskInfoInheritTable[4,0] = MaskInfoInheritFlags.ErrorMessage; MaskInfoInheritTable[4,1] = N.JF; MaskInfoInheritTable[4,2] = false; MaskInfoInheritTable[4,3] = LocalizationProvider.ef("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.");
			// Row 5 closes the six-row array with the All row.
			MaskInfoInheritTable[5,0] = MaskInfoInheritFlags.All; MaskInfoInheritTable[5,1] = N.JG; MaskInfoInheritTable[5,2] = false; MaskInfoInheritTable[5,3] = "";
			
			// PreValidationInheritFlags
			PreValidationInheritTable = new object[6,4];
			// Pre-validation keeps TrimStart and TrimEnd, unlike the post-validation table below.
			PreValidationInheritTable[0,0] = PreValidationInheritFlags.None; PreValidationInheritTable[0,1] = N.JE; PreValidationInheritTable[0,2] = true; PreValidationInheritTable[0,3] = LocalizationProvider.ef("Indicates that none of the properties are inherited.");
			PreValidationInheritTable[1,0] = PreValidationInheritFlags.CaseSensitive; PreValidationInheritTable[1,1] = N.JF; PreValidationInheritTable[1,2] = false; PreValidationInheritTable[1,3] = LocalizationProvider.ef("Indicates that CaseSensitive property is inherited.");
			// Same ErrorInfo.ErrorMessage description as in the other tables.
			PreValidationInheritTable[2,0] = PreValidationInheritFlags.ErrorMessage; PreValidationInheritTable[2,1] = N.JF; PreValidationInheritTable[2,2] = false; PreValidationInheritTable[2,3] = LocalizationProvider.ef("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.");
			PreValidationInheritTable[3,0] = PreValidationInheritFlags.TrimStart; PreValidationInheritTable[3,1] = N.JF; PreValidationInheritTable[3,2] = false; PreValidationInheritTable[3,3] = LocalizationProvider.ef("Indicates that TrimStart property is inherited.");
			PreValidationInheritTable[4,0] = PreValidationInheritFlags.TrimEnd; PreValidationInheritTable[4,1] = N.JF; PreValidationInheritTable[4,2] = false; PreValidationInheritTable[4,3] = LocalizationProvider.ef("Indicates that TrimEnd property is inherited.");
			// Row 5 is the All row: N.JG, false and "".
			PreValidationInheritTable[5,0] = PreValidationInheritFlags.All; PreValidationInheritTable[5,1] = N.JG; PreValidationInheritTable[5,2] = false; PreValidationInheritTable[5,3] = "";

			// PostValidationInheritFlags
			PostValidationInheritTable = new object[4,4];
			// Four rows: None, CaseSensitive, ErrorMessage and All.
			PostValidationInheritTable[0,0] = PostValidationInheritFlags.None; PostValidationInheritTable[0,1] = N.JE; PostValidationInheritTable[0,2] = true; PostValidationInheritTable[0,3] = LocalizationProvider.ef("Indicates that none of the properties are inherited.");
			PostValidationInheritTable[1,0] = PostValidationInheritFlags.CaseSensitive; PostValidationInheritTable[1,1] = N.JF; PostValidationInheritTable[1,2] = false; PostValidationInheritTable[1,3] = LocalizationProvider.ef("Indicates that CaseSensitive property is inherited.");
			// Same ErrorInfo.ErrorMessage wording as in the other tables.
			PostValidationInheritTable[2,0] = PostValidationInheritFlags.ErrorMessage; PostValidationInheritTable[2,1] = N.JF; PostValidationInheritTable[2,2] = false; PostValidationInheritTable[2,3] = LocalizationProvider.ef("Indicates that ErrorMessage property is inherited from ErrorInfo.ErrorMessage property.");
			// Row 3 is the last index of new object[4,4].
			PostValidationInheritTable[3,0] = PostValidationInheritFlags.All; PostValidationInheritTable[3,1] = N.JG; PostValidationInheritTable[3,2] = false; PostValidationInheritTable[3,3] = "";
		        
			// NumberStyleFlags
			NumberStyleTable = new object[17,4];
			// The None description speaks of bit styles, not properties, but the row uses the same
			// N.JE and true values.
			NumberStyleTable[0,0] = NumberStyleFlags.None; NumberStyleTable[0,1] = N.JE; NumberStyleTable[0,2] = true; NumberStyleTable[0,3] = LocalizationProvider.ef("Indicates that none of the bit styles are allowed.");
			// Rows 1 to 10 are single styles with N.JF and false.
			NumberStyleTable[1,0] = NumberStyleFlags.AllowCurrencySymbol; NumberStyleTable[1,1] = N.JF; NumberStyleTable[1,2] = false; NumberStyleTable[1,3] = LocalizationProvider.ef("Indicates that the numeric string is parsed as currency if it contains a currency symbol.");
			NumberStyleTable[2,0] = NumberStyleFlags.AllowDecimalPoint; NumberStyleTable[2,1] = N.JF; NumberStyleTable[2,2] = false; NumberStyleTable[2,3] = LocalizationProvider.ef("Indicates that the numeric string can have a decimal point.");
			NumberStyleTable[3,0] = NumberStyleFlags.AllowExponent; NumberStyleTable[3,1] = N.JF; NumberStyleTable[3,2] = false; NumberStyleTable[3,3] = LocalizationProvider.ef("Indicates that the numeric string can be in exponential notation.");
			// The description allows hexadecimal digits in both cases, A-F and a-f.
			NumberStyleTable[4,0] = NumberStyleFlags.AllowHexSpecifier; NumberStyleTable[4,1] = N.JF; NumberStyleTable[4,2] = false; NumberStyleTable[4,3] = LocalizationProvider.ef("Indicates that the numeric string can have hexadecimal digits A-F and a-f.");
			NumberStyleTable[5,0] = NumberStyleFlags.AllowLeadingSign; NumberStyleTable[5,1] = N.JF; NumberStyleTable[5,2] = false; NumberStyleTable[5,3] = LocalizationProvider.ef("Indicates that the numeric string can have a leading sign.");
			// Leading white space is ignored rather than rejected. Trailing white space is handled
			// by row 10.
			NumberStyleTable[6,0] = NumberStyleFlags.AllowLeadingWhite; NumberStyleTable[6,1] = N.JF; NumberStyleTable[6,2] = false; NumberStyleTable[6,3] = LocalizationProvider.ef("Indicates that a leading white-space character must be ignored during parsing.");
			// Allows one pair of parentheses around the number.
			NumberStyleTable[7,0] = NumberStyleFlags.AllowParentheses; NumberStyleTable[7,1] = N.JF; NumberStyleTable[7,2] = false; NumberStyleTable[7,3] = LocalizationProvider.ef("Indicates that the numeric string can have one pair of parentheses enclosing the number.");
			NumberStyleTable[8,0] = NumberStyleFlags.AllowThousands; NumberStyleTable[8,1] = N.JF; NumberStyleTable[8,2] = false; NumberStyleTable[8,3] = LocalizationProvider.ef("Indicates that the numeric string can have group separators.");
			NumberStyleTable[9,0] = NumberStyleFlags.AllowTrailingSign; NumberStyleTable[9,1] = N.JF; NumberStyleTable[9,2] = false; NumberStyleTable[9,3] = LocalizationProvider.ef("Indicates that the numeric string can have a trailing sign.");
			NumberStyleTable[10,0] = NumberStyleFlags.AllowTrailingWhite; NumberStyleTable[10,1] = N.JF; NumberStyleTable[10,2] = false; NumberStyleTable[10,3] = LocalizationProvider.ef("Indicates that trailing white-space character must be ignored during parsing.");
			// Rows 11 to 16 are combined styles. Each uses N.JG and stores the literal "" without
			// calling ef.
			NumberStyleTable[11,0] = NumberStyleFlags.Any; NumberStyleTable[11,1] = N.JG; NumberStyleTable[11,2] = false; NumberStyleTable[11,3] = "";
			NumberStyleTable[12,0] = NumberStyleFlags.Currency; NumberStyleTable[12,1] = N.JG; NumberStyleTable[12,2] = false; NumberStyleTable[12,3] = "";
			NumberStyleTable[13,0] = NumberStyleFlags.Float; NumberStyleTable[13,1] = N.JG; NumberStyleTable[13,2] = false; NumberStyleTable[13,3] = "";
			NumberStyleTable[14,0] = NumberStyleFlags.HexNumber; NumberStyleTable[14,1] = N.JG; NumberStyleTable[14,2] = false; NumberStyleTable[14,3] = "";
			NumberStyleTable[15,0] = NumberStyleFlags.Integer; NumberStyleTable[15,1] = N.JG; NumberStyleTable[15,2] = false; NumberStyleTable[15,3] = "";
			// Row 16 is the last index of new object[17,4]. Adding a style needs the first
			// dimension raised.
			NumberStyleTable[16,0] = NumberStyleFlags.Number; NumberStyleTable[16,1] = N.JG; NumberStyleTable[16,2] = false; NumberStyleTable[16,3] = "";

			// DateTimeStyleFlags
			DateTimeStyleTable = new object[6,4];
			// Row 0 marks None as the default style, with true in column 2.
			DateTimeStyleTable[0,0] = DateTimeStyleFlags.None; DateTimeStyleTable[0,1] = N.JE; DateTimeStyleTable[0,2] = true; DateTimeStyleTable[0,3] = LocalizationProvider.ef("Indicates that the default formatting options must be used.");
			// AllowInnerWhite, AllowLeadingWhite and AllowTrailingWhite each cover one position in
			// the string. AllowWhiteSpaces covers white space anywhere.
			DateTimeStyleTable[1,0] = DateTimeStyleFlags.AllowInnerWhite; DateTimeStyleTable[1,1] = N.JF; DateTimeStyleTable[1,2] = false; DateTimeStyleTable[1,3] = LocalizationProvider.ef("Indicates that extra white space characters in the middle of the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.");
			DateTimeStyleTable[2,0] = DateTimeStyleFlags.AllowLeadingWhite; DateTimeStyleTable[2,1] = N.JF; DateTimeStyleTable[2,2] = false; DateTimeStyleTable[2,3] = LocalizationProvider.ef("Indicates that leading white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.");
			DateTimeStyleTable[3,0] = DateTimeStyleFlags.AllowTrailingWhite; DateTimeStyleTable[3,1] = N.JF; DateTimeStyleTable[3,2] = false; DateTimeStyleTable[3,3] = LocalizationProvider.ef("Indicates that trailing white space characters must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.");
			// The text for AllowWhiteSpaces applies to the whole string, while the three rows
			// above each cover one position.
			DateTimeStyleTable[4,0] = DateTimeStyleFlags.AllowWhiteSpaces; DateTimeStyleTable[4,1] = N.JF; DateTimeStyleTable[4,2] = false; DateTimeStyleTable[4,3] = LocalizationProvider.ef("Indicates that extra white space characters anywhere in the string must be ignored during parsing, except if those white space characters occur in the DateTimeFormatInfo format patterns.");
			// The description gives the assumed date for a time-only string as year 1, month 1,
			// day 1.
			DateTimeStyleTable[5,0] = DateTimeStyleFlags.NoCurrentDateDefault; DateTimeStyleTable[5,1] = N.JF; DateTimeStyleTable[5,2] = false; DateTimeStyleTable[5,3] = LocalizationProvider.ef("Indicates that, if the parsed string contains only the time and not the date, the date with year = 1, month = 1, and day = 1 is assumed. Otherwise, the current date is assumed.");

			// RegexOptionFlags
			RegexOptionTable = new object[7,4];  
			// Seven rows, all single options apart from None, so no row uses N.JG.
			RegexOptionTable[0,0] = RegexOptionFlags.None; RegexOptionTable[0,1] = N.JE; RegexOptionTable[0,2] = true; RegexOptionTable[0,3] = LocalizationProvider.ef("Specifies that no options are set.");
			// Rows 1 to 6 list the options alphabetically from ECMAScript to Singleline.
			RegexOptionTable[1,0] = RegexOptionFlags.ECMAScript; RegexOptionTable[1,1] = N.JF; RegexOptionTable[1,2] = false; RegexOptionTable[1,3] = LocalizationProvider.ef("Enables ECMAScript-compliant behavior for the expression.");
			// The description contains the literal text "(?<name>...)" and "(?:...)", which are
			// plain characters inside a string here.
			RegexOptionTable[2,0] = RegexOptionFlags.ExplicitCapture; RegexOptionTable[2,1] = N.JF; RegexOptionTable[2,2] = false; RegexOptionTable[2,3] = LocalizationProvider.ef("Specifies that the only valid captures are explicitly named or numbered groups of the form (?<name>...). This allows parentheses to act as noncapturing groups without the syntactic clumsiness of (?:...).");
			RegexOptionTable[3,0] = RegexOptionFlags.IgnorePatternWhitespace; RegexOptionTable[3,1] = N.JF; RegexOptionTable[3,2] = false; RegexOptionTable[3,3] = LocalizationProvider.ef("Eliminates unescaped white space from the pattern and enables comments marked with #.");
			// Multiline changes what ^ and $ match, while Singleline in row 6 changes what the dot
			// matches.
			RegexOptionTable[4,0] = RegexOptionFlags.Multiline; RegexOptionTable[4,1] = N.JF; RegexOptionTable[4,2] = false; RegexOptionTable[4,3] = LocalizationProvider.ef("Multiline mode. Changes the meaning of ^ and $ so they match at the beginning and end, respectively, of any line, and not just the beginning and end of the entire string.");
			RegexOptionTable[5,0] = RegexOptionFlags.RightToLeft; RegexOptionTable[5,1] = N.JF; RegexOptionTable[5,2] = false; RegexOptionTable[5,3] = LocalizationProvider.ef("Specifies that the search will be from right to left instead of from left to right.");
			// The C# escape \\ stores one backslash followed by n, so this text shows the
			// characters \n rather than a line break.
			RegexOptionTable[6,0] = RegexOptionFlags.Singleline; RegexOptionTable[6,1] = N.JF; RegexOptionTable[6,2] = false; RegexOptionTable[6,3] = LocalizationProvider.ef("Specifies single-line mode. Changes the meaning of the dot (.) so it matches every character (instead of every character except\\n).");

			// NavigatorButtonFlags
			NavigatorButtonFlagsTable = new object[14,4];
			// Row 0 is "No buttons" with N.JE and true.
			NavigatorButtonFlagsTable[0,0] = NavigatorButtonFlags.None; NavigatorButtonFlagsTable[0,1] = N.JE; NavigatorButtonFlagsTable[0,2] = true; NavigatorButtonFlagsTable[0,3] = LocalizationProvider.ef("No buttons.");
			// Rows 1 to 11 list the same eleven buttons, in the same order, as
			// NavigatorButtonTexts rows 0 to 10, so index i there matches index i + 1 here.
			NavigatorButtonFlagsTable[1,0] = NavigatorButtonFlags.First; NavigatorButtonFlagsTable[1,1] = N.JF; NavigatorButtonFlagsTable[1,2] = false; NavigatorButtonFlagsTable[1,3] = LocalizationProvider.ef("\"First row\" button.");
			NavigatorButtonFlagsTable[2,0] = NavigatorButtonFlags.Previous; NavigatorButtonFlagsTable[2,1] = N.JF; NavigatorButtonFlagsTable[2,2] = false; NavigatorButtonFlagsTable[2,3] = LocalizationProvider.ef("\"Previous row\" button.");
			NavigatorButtonFlagsTable[3,0] = NavigatorButtonFlags.Next; NavigatorButtonFlagsTable[3,1] = N.JF; NavigatorButtonFlagsTable[3,2] = false; NavigatorButtonFlagsTable[3,3] = LocalizationProvider.ef("\"Next row\" button.");
			NavigatorButtonFlagsTable[4,0] = NavigatorButtonFlags.Last; NavigatorButtonFlagsTable[4,1] = N.JF; NavigatorButtonFlagsTable[4,2] = false; NavigatorButtonFlagsTable[4,3] = LocalizationProvider.ef("\"Last row\" button.");
			// The Add row begins the run of row-editing buttons, which runs through Apply in row
			// 8.
			NavigatorButtonFlagsTable[5,0] = NavigatorButtonFlags.Add; NavigatorButtonFlagsTable[5,1] = N.JF; NavigatorButtonFlagsTable[5,2] = false; NavigatorButtonFlagsTable[5,3] = LocalizationProvider.ef("\"Add row\" button.");
			NavigatorButtonFlagsTable[6,0] = NavigatorButtonFlags.Delete; NavigatorButtonFlagsTable[6,1] = N.JF; NavigatorButtonFlagsTable[6,2] = false; NavigatorButtonFlagsTable[6,3] = LocalizationProvider.ef("\"Delete row\" button.");
			NavigatorButtonFlagsTable[7,0] = NavigatorButtonFlags.Edit; NavigatorButtonFlagsTable[7,1] = N.JF; NavigatorButtonFlagsTable[7,2] = false; NavigatorButtonFlagsTable[7,3] = LocalizationProvider.ef("\"Edit row\" button.");
			NavigatorButtonFlagsTable[8,0] = NavigatorButtonFlags.Apply; NavigatorButtonFlagsTable[8,1] = N.JF; NavigatorButtonFlagsTable[8,2] = false; NavigatorButtonFlagsTable[8,3] = LocalizationProvider.ef("\"Apply\" button.");
			NavigatorButtonFlagsTable[9,0] = NavigatorButtonFlags.Cancel; NavigatorButtonFlagsTable[9,1] = N.JF; NavigatorButtonFlagsTable[9,2] = false; NavigatorButtonFlagsTable[9,3] = LocalizationProvider.ef("\"Cancel\" button.");
			NavigatorButtonFlagsTable[10,0] = NavigatorButtonFlags.Update; NavigatorButtonFlagsTable[10,1] = N.JF; NavigatorButtonFlagsTable[10,2] = false; NavigatorButtonFlagsTable[10,3] = LocalizationProvider.ef("\"Update\" button.");
			// Refresh is the last single button. Its description is a quoted button name, like
			// those of the rows above.
			NavigatorButtonFlagsTable[11,0] = NavigatorButtonFlags.Refresh; NavigatorButtonFlagsTable[11,1] = N.JF; NavigatorButtonFlagsTable[11,2] = false; NavigatorButtonFlagsTable[11,3] = LocalizationProvider.ef("\"Refresh\" button.");
			// Navigation is a combined row, with N.JG and an empty description, like All below.
			NavigatorButtonFlagsTable[12,0] = NavigatorButtonFlags.Navigation; NavigatorButtonFlagsTable[12,1] = N.JG; NavigatorButtonFlagsTable[12,2] = false; NavigatorButtonFlagsTable[12,3] = "";
			// Row 13 is the last index of new object[14,4].
			NavigatorButtonFlagsTable[13,0] = NavigatorButtonFlags.All; NavigatorButtonFlagsTable[13,1] = N.JG; NavigatorButtonFlagsTable[13,2] = false; NavigatorButtonFlagsTable[13,3] = "";
			
			// DropDownControlButtonFlags
			DropDownButtonFlagsTable = new object[5,4];
			// Row 0 is "No buttons", with true in column 2.
			DropDownButtonFlagsTable[0,0] = DropDownControlButtonFlags.None; DropDownButtonFlagsTable[0,1] = N.JE; DropDownButtonFlagsTable[0,2] = true; DropDownButtonFlagsTable[0,3] = LocalizationProvider.ef("No buttons.");	
			// Rows 1 to 3 each describe one kind of button: up/down, dropdown and modal dialog.
			DropDownButtonFlagsTable[1,0] = DropDownControlButtonFlags.UpDown; DropDownButtonFlagsTable[1,1] = N.JE; DropDownButtonFlagsTable[1,2] = false; DropDownButtonFlagsTable[1,3] = LocalizationProvider.ef("Show up/down buttons.");	
			DropDownButtonFlagsTable[2,0] = DropDownControlButtonFlags.DropDown; DropDownButtonFlagsTable[2,1] = N.JE; DropDownButtonFlagsTable[2,2] = false; DropDownButtonFlagsTable[2,3] = LocalizationProvider.ef("Show dropdown button.");	
			// The Modal row describes a button that starts a modal dialog.
			DropDownButtonFlagsTable[3,0] = DropDownControlButtonFlags.Modal; DropDownButtonFlagsTable[3,1] = N.JE; DropDownButtonFlagsTable[3,2] = false; DropDownButtonFlagsTable[3,3] = LocalizationProvider.ef("Show button to start a modal dialog.");
			// All is the only combined row here and uses N.JG with "".
			DropDownButtonFlagsTable[4,0] = DropDownControlButtonFlags.All; DropDownButtonFlagsTable[4,1] = N.JG; DropDownButtonFlagsTable[4,2] = false; DropDownButtonFlagsTable[4,3] = "";		
			
			// DropDownFormOptionsFlags
			DropDownFormOptionsTable = new object[9,4];

			// Row 0 is the None row with true in column 2. No row in this table uses N.JG.
			DropDownFormOptionsTable[0,0] = DropDownFormOptionsFlags.None; DropDownFormOptionsTable[0,1] = N.JE; DropDownFormOptionsTable[0,2] = true; DropDownFormOptionsTable[0,3] = LocalizationProvider.ef("Indicates that none of the dropdown form options are selected.");
			// The description says this option governs when the PostChanges event occurs.
			DropDownFormOptionsTable[1,0] = DropDownFormOptionsFlags.AlwaysPostChanges; DropDownFormOptionsTable[1,1] = N.JF; DropDownFormOptionsTable[1,2] = false; DropDownFormOptionsTable[1,3] = LocalizationProvider.ef("Determines when PostChanges event should occur.");
			// AutoResize ties the form width to OwnerControl width.
			DropDownFormOptionsTable[2,0] = DropDownFormOptionsFlags.AutoResize; DropDownFormOptionsTable[2,1] = N.JF; DropDownFormOptionsTable[2,2] = false; DropDownFormOptionsTable[2,3] = LocalizationProvider.ef("Indicates that dropdown form will be automatically resized to fit OwnerControl width.");
			// FixedSize, FixedHeight and FixedWidth appear in rows 3 to 5, in that order.
			DropDownFormOptionsTable[3,0] = DropDownFormOptionsFlags.FixedSize; DropDownFormOptionsTable[3,1] = N.JF; DropDownFormOptionsTable[3,2] = false; DropDownFormOptionsTable[3,3] = LocalizationProvider.ef("Indicates that dropdown form has constant size.");
			// The English description spells height as "heigth".
			DropDownFormOptionsTable[4,0] = DropDownFormOptionsFlags.FixedHeight; DropDownFormOptionsTable[4,1] = N.JF; DropDownFormOptionsTable[4,2] = false; DropDownFormOptionsTable[4,3] = LocalizationProvider.ef("Indicates that dropdown form has constant heigth.");
			DropDownFormOptionsTable[5,0] = DropDownFormOptionsFlags.FixedWidth; DropDownFormOptionsTable[5,1] = N.JF; DropDownFormOptionsTable[5,2] = false; DropDownFormOptionsTable[5,3] = LocalizationProvider.ef("Indicates that dropdown form has constant width.");
			// Focusable lets the dropdown form take input focus.
			DropDownFormOptionsTable[6,0] = DropDownFormOptionsFlags.Focusable; DropDownFormOptionsTable[6,1] = N.JF; DropDownFormOptionsTable[6,2] = false; DropDownFormOptionsTable[6,3] = LocalizationProvider.ef("Indicates that dropdown form can get input focus.");
			// NoCancelOnEscape and NoPostOnEnter in row 8 each turn off one key's default action.
			DropDownFormOptionsTable[7,0] = DropDownFormOptionsFlags.NoCancelOnEscape; DropDownFormOptionsTable[7,1] = N.JF; DropDownFormOptionsTable[7,2] = false; DropDownFormOptionsTable[7,3] = LocalizationProvider.ef("Indicates that dropdown form will not be cancelled when Escape is pressed.");
			// Row 8 is the last index of new object[9,4].
			DropDownFormOptionsTable[8,0] = DropDownFormOptionsFlags.NoPostOnEnter; DropDownFormOptionsTable[8,1] = N.JF; DropDownFormOptionsTable[8,2] = false; DropDownFormOptionsTable[8,3] = LocalizationProvider.ef("Indicates that dropdown form will not be closed when Enter is pressed.");


			// NumericInputKeyFlags
			NumericInputKeyTable = new object[11,4];

			// Row 0 is None with N.JE and true. Rows 1 to 8 each tie one key to one action.
			NumericInputKeyTable[0,0] = NumericInputKeyFlags.None; NumericInputKeyTable[0,1] = N.JE; NumericInputKeyTable[0,2] = true; NumericInputKeyTable[0,3] = LocalizationProvider.ef("Indicates that none of special keys are used in the NumericInput mode.");
			// F2, F3 and F4 enter the special values -Infinity, +Infinity and NaN.
			NumericInputKeyTable[1,0] = NumericInputKeyFlags.F2; NumericInputKeyTable[1,1] = N.JF; NumericInputKeyTable[1,2] = false; NumericInputKeyTable[1,3] = LocalizationProvider.ef("Indicates that F2 enters negative infinity (-Infinity).");
			NumericInputKeyTable[2,0] = NumericInputKeyFlags.F3; NumericInputKeyTable[2,1] = N.JF; NumericInputKeyTable[2,2] = false; NumericInputKeyTable[2,3] = LocalizationProvider.ef("Indicates that F3 enters positive infinity (+Infinity).");
		    NumericInputKeyTable[3,0] = NumericInputKeyFlags.F4; NumericInputKeyTable[3,1] = N.JF; NumericInputKeyTable[3,2] = false; NumericInputKeyTable[3,3] = LocalizationProvider.ef("Indicates that F4 enters the \"not a number\" value (NaN).");
			// F9 toggles the sign, while Minus and Plus in rows 5 and 6 set it in one direction.
			NumericInputKeyTable[4,0] = NumericInputKeyFlags.F9; NumericInputKeyTable[4,1] = N.JF; NumericInputKeyTable[4,2] = false; NumericInputKeyTable[4,3] = LocalizationProvider.ef("Indicates that F9 toggles the sign of the displayed number.");
			NumericInputKeyTable[5,0] = NumericInputKeyFlags.Minus; NumericInputKeyTable[5,1] = N.JF; NumericInputKeyTable[5,2] = false; NumericInputKeyTable[5,3] = LocalizationProvider.ef("Indicates that '-' makes the displayed number negative.");
			NumericInputKeyTable[6,0] = NumericInputKeyFlags.Plus; NumericInputKeyTable[6,1] = N.JF; NumericInputKeyTable[6,2] = false; NumericInputKeyTable[6,3] = LocalizationProvider.ef("Indicates that '+' makes the displayed number positive.");
			// The Decimal key enters a decimal separator whatever the culture settings.
			NumericInputKeyTable[7,0] = NumericInputKeyFlags.Decimal; NumericInputKeyTable[7,1] = N.JF; NumericInputKeyTable[7,2] = false; NumericInputKeyTable[7,3] = LocalizationProvider.ef("Indicates that Decimal key enters a decimal separator regardless of culture settings.");
			// X starts the exponent part of a number in scientific notation.
			NumericInputKeyTable[8,0] = NumericInputKeyFlags.X; NumericInputKeyTable[8,1] = N.JF; NumericInputKeyTable[8,2] = false; NumericInputKeyTable[8,3] = LocalizationProvider.ef("Indicates that the X key starts entry of the exponent part in scientific-notation numbers.");
			// Standard and All are combined rows with N.JG. Their empty description goes through
			// ef instead of being stored as the literal, as the other tables do.
			NumericInputKeyTable[9,0] = NumericInputKeyFlags.Standard; NumericInputKeyTable[9,1] = N.JG; NumericInputKeyTable[9,2] = false; NumericInputKeyTable[9,3] = LocalizationProvider.ef("");
			// Row 10 is the last index of new object[11,4].
			NumericInputKeyTable[10,0] = NumericInputKeyFlags.All; NumericInputKeyTable[10,1] = N.JG; NumericInputKeyTable[10,2] = false; NumericInputKeyTable[10,3] = LocalizationProvider.ef("");
			#endregion
		}
	}
}
