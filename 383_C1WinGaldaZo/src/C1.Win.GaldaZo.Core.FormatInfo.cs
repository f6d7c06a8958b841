using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	#region FormatInfo

	#region FormatInfoInheritFlags enum declaration

	/// <summary>
	/// Specifies which properties of the parent object are to be inherited by a FormatInfo object.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(FormatInfoInheritConverter))]
	public enum FormatInfoInheritFlags
	{
		/// <summary>
		/// Specifies that no properties will be inherited. 
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies that the FormatType property will be inherited.
		/// </summary>
		FormatType = 2,
		/// <summary>
		/// Specifies that the CustomFormat property will be inherited.
		/// </summary>
		CustomFormat = 4,
		/// <summary>
		/// Specifies that the NullText property will be inherited.
		/// </summary>
		NullText = 8,
		/// <summary>
		/// Specifies that the EmptyAsNull property will be inherited.
		/// </summary>
		EmptyAsNull = 16,
		/// <summary>
		/// Specifies that the TrimStart property will be inherited.
		/// </summary>
		TrimStart = 64,
		/// <summary>
		/// Specifies that the TrimEnd property will be inherited.
		/// </summary>
		TrimEnd = 128,
		/// <summary>
		/// Specifies that the CalendarType property will be inherited.
		/// </summary>
		CalendarType = 256,
		/// <summary>
		/// Specifies that all properties will be inherited.
		/// </summary>
		All = None | FormatType | CustomFormat | NullText | EmptyAsNull | TrimStart | TrimEnd | CalendarType
	}
	#endregion

	#region FormatTargetEnum enum definition
#pragma warning restore 1591
	/// <summary>
	/// Specifies the target process to use when an object is formatted.
	/// </summary>
	public enum FormatTargetEnum
	{
		/// <summary>
		/// Use when the object is formatted to display actual data.
		/// </summary>
		ForDisplay,
		/// <summary>
		/// Use when the object is formatted to edit.
		/// </summary>
		ForEdit
	}
#pragma warning disable 1591
	#endregion

	#region FormatTypeEnum enum definition

	/// <summary>
	/// Specifies the format type of the editor control uses.
	/// </summary>
	public enum FormatTypeEnum
	{
		/// <summary>
		/// Uses the default format.
		/// </summary>
		DefaultFormat,
		/// <summary>
		/// Uses custom format.
		/// </summary>
		UseEvent,
		/// <summary>
		/// Uses the format specified by the CustomFormat property.
		/// </summary>
		CustomFormat,
		/// <summary>
		/// Display the value by using 'g' format.
		/// </summary>
		GeneralNumber,
		/// <summary>
		/// Display the value as a currency value.
		/// </summary>
		Currency,
		/// <summary>
		/// Display the value in fixed point ( ###.## ) format.
		/// </summary>
		FixedPoint,
		/// <summary>
		/// Display the value in standard format ( 9,999.99 ).
		/// </summary>
		StandardNumber,
		/// <summary>
		/// Display the value as a percent value.
		/// </summary>
		Percent,
		/// <summary>
		/// Display the value in exponential display of an IEEE float.
		/// </summary>
		Scientific,
		/// <summary>
		/// Display the value in exponential display of an IEEE float formatted to indicate best least significant digit significance.
		/// </summary>
		RoundTrip,
		/// <summary>
		/// Display the value as a Integer.
		/// </summary>
		Integer,
		/// <summary>
		/// Display the value in hexdecimal format.
		/// </summary>
		Hexadecimal,
		/// <summary>
		/// Display the value as 'Yes/No'. If the value is 0, display "No" otherwise "Yes".
		/// </summary>
		YesNo,
		/// <summary>
		/// Display the value as 'True/False'. If the value is 0, display "False" otherwise "True".
		/// </summary>
		TrueFalse,
		/// <summary>
		/// Display the value as 'On/Off'. If the value is 0, display "Off" otherwise "On".
		/// </summary>
		OnOff,
		/// <summary>
		/// Display the value as a DateTime.
		/// </summary>
		GeneralDate,
		/// <summary>
		/// Display the DateTime value using the long date format for your culture.
		/// </summary>
		LongDate,
		/// <summary>
		/// Display the DateTime value using the medium date format for your culture.
		/// </summary>
		MediumDate,
		/// <summary>
		/// Display the DateTime value using the short date format for your culture.
		/// </summary>
		ShortDate,
		/// <summary>
		/// Display the DateTime value using the long time format for your culture.
		/// </summary>
		LongTime,
		/// <summary>
		/// Display the DateTime value using the medium time format for your culture.
		/// </summary>
		MediumTime,
		/// <summary>
		/// Display the DateTime value using the short time format for your culture.
		/// </summary>
		ShortTime,
		/// <summary>
		///  Display the DateTime value using the long date format and the short time format for your culture.
		/// </summary>
		LongDateShortTime,
		/// <summary>
		/// Display the DateTime value using the long date format and the long time format for your culture.
		/// </summary>
		LongDateLongTime,
		/// <summary>
		/// Display the DateTime value using the short date format and the short time format for your culture.
		/// </summary>
		ShortDateShortTime,
		/// <summary>
		/// Display the DateTime value using the short date format and the long time format for your culture.
		/// </summary>
		ShortDateLongTime,
		/// <summary>
		/// Display the DateTime value in the month and day format for your culture.
		/// </summary>
		MonthAndDay,
		/// <summary>
		/// Display the DateTime value using the long date and long time standard format appended with the GMT.
		/// </summary>
		DateAndTimeGMT,
		/// <summary>
		/// Display the DateTime value using the ISO 8601 standard format: 2008-12-25T11:10:54
		/// </summary>
		DateTimeSortable,
		/// <summary>
		/// Display the DateTime value using the ISO 8601 standard format: 2008-12-25T11:10:54
		/// </summary>
		GMTSortable,
		/// <summary>
		/// Display the DateTime value using the long date and long time standard format appended with the GMT.
		/// </summary>
		LongDateTimeGMT,
		/// <summary>
		/// Display the DateTime value using the long date format and the year and month format for your culture.
		/// </summary>
		YearAndMonth
	}
	#endregion

	#region FormatErrorEvent stuff

	/// <summary>
	/// Represents the method that will handle the FormatError event of the source object.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A FormatErrorEventArgs that contains the event data.</param>
	public delegate void FormatErrorEventHandler(object sender, FormatErrorEventArgs e);
	#endregion

	#region Format event

	/// <summary>
	/// Format event handler, matching the sender and args shape of FormatErrorEventHandler.
	/// FormatInfoInheritFlags above leaves out 1 and 32 because CaseSensitive and ErrorMessage do
	/// not apply to formatting. Its remaining bits are the same numbers as PropertyInheritFlags, so
	/// a value converts to that enum by a plain cast. All is the OR of every listed flag; None adds
	/// nothing to it.
	/// </summary>
	public delegate void FormatEventHandler(object sender, FormatEventArgs e);
	#endregion

	#endregion
}
