namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies the autocompletion mode.
	/// </summary>
	public enum InputAutoCompleteMode 
	{
		/// <summary>
		/// Autocompletion is disabled.
		/// </summary>
		None = 0,
		/// <summary>
		/// Autocomplete suggestions are displayed in a drop-down list. The drop-down list is always visible when the Suggest mode is used.
		/// </summary>
		Suggest = 1,
		/// <summary>
		/// The remainder of the value is completed with the closest matching item.
		/// </summary>
		Append = 2,
	}

	/// <summary>
	/// Specifies the date format.
	/// </summary>
	public enum InputDateFormat 
	{
		/// <summary>
		/// Dates are formatted according to the pattern set in Short date format of the user's Control Panel Regional Settings.
		/// </summary>
		ShortDate = 0,
		/// <summary>
		/// Dates are formatted according to the pattern set in Long date format of the user's Control Panel Regional Settings.
		/// </summary>
		LongDate = 1,
		/// <summary>
		/// Dates are shown in Month/day format.
		/// </summary>
		MonthDay = 2,
		/// <summary>
		/// Dates are shown in Year/Month format.
		/// </summary>
		YearMonth = 3,
		/// <summary>
		/// Dates are displayed according to the pattern specified in the <b>DateFormat</b> property.
		/// </summary>
		Custom = 4
	}

	/// <summary>
	/// Indicates the type of the element.
	/// </summary>
	public enum InputElementType
	{
		/// <summary>
		/// Indicates the content area of the control.
		/// </summary>
		ContentElement = 0,
		/// <summary>
		/// Indicates the ToolTip, if used.
		/// </summary>
		ToolTippedElement = 1,
		/// <summary>
		/// Indicates the entire control, outside elements (such as ToolTip) included.
		/// </summary>
		WholeComponent = 2,
	}
	
	/// <summary>
	/// Specifies the number format.
	/// </summary>
	public enum InputNumberFormat 
	{
		/// <summary>
		/// Represents a currency value.
		/// </summary>
		Currency = 0,
		/// <summary>
		/// Represents a decimal value.
		/// </summary>
		Decimal = 1,
		/// <summary>
		/// Represents a value in scientific (exponential) notation.
		/// </summary>
		Scientific = 2,
		/// <summary>
		/// Represents a fixed-point number.
		/// </summary>
		FixedPoint = 3,
		/// <summary>
		/// Represents the most compact representation of a number scalar type: either fixed-point or scientific, depending on what is more appropriate.
		/// </summary>
		General = 4,
		/// <summary>
		/// Represents a value displayed with thousands separators.
		/// </summary>
		Number = 5,
		/// <summary>
		/// Represents a percentage value greater than or equal to 0.
		/// </summary>
		Percent = 6,
		/// <summary>
		/// Represents a hexadecimal value.
		/// </summary>
		Hexadecimal = 7,
		/// <summary>
		/// Represents a format specified by the <b>Format</b> property.
		/// </summary>
		Custom = 8
	}

	/// <summary>
	/// Specifies the time format.
	/// </summary>
	public enum InputTimeFormat
	{
		/// <summary>
		/// Times are formatted according to the pattern set by the Short Time Format option in the Control Panel's Regional Settings.
		/// </summary>
		ShortTime = 0,
		/// <summary>
		/// Times are formatted according to the pattern set in Long Time format of the user's Control Panel Regional Settings.
		/// </summary>
		LongTime = 1,
		/// <summary>
		/// Times are displayed according to the pattern specified in the <b>TimeFormat</b> property.
		/// </summary>
		Custom = 2
	}
}
