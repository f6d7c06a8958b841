namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Specifies the unit used to measure text length.
	/// </summary>
	public enum LengthUnit
	{
		/// <summary>
		/// Length is counted in characters.
		/// </summary>
		Char = 0,
		/// <summary>
		/// Length is counted in bytes.
		/// </summary>
		Byte = 1
	}

	/// <summary>
	/// Horizontal is 0, so the default is a horizontal preview.
	/// </summary>
	internal enum PreviewOrientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	/// <summary>
	/// Specifies what the range slider moves on scrolling.
	/// </summary>
	public enum RangeSliderScrollBehavior
	{
		/// <summary>
		/// Nothing is moved.
		/// </summary>
		None = 0,
		/// <summary>
		/// A thumb is moved.
		/// </summary>
		Thumb = 1,
		/// <summary>
		/// The whole range is moved.
		/// </summary>
		Range = 2
	}

	/// <summary>
	/// Specifies the type of a regular expression mask.
	/// </summary>
	public enum RegexpMaskType
	{
		/// <summary>
		/// A regular expression mask.
		/// </summary>
		RegexpMask = 0,
		/// <summary>
		/// A regular expression edit mask.
		/// </summary>
		C1RegexpEditMask = 1
	}

	/// <summary>
	/// Specifies when the literals of an edit mask are shown.
	/// </summary>
	public enum ShowLiteralsEnum
	{
		/// <summary>
		/// Literals are always shown.
		/// </summary>
		ShowAlways = 0,
		/// <summary>
		/// Literals are entered freely.
		/// </summary>
		FreeFormatEntry = 1,
		/// <summary>
		/// Literals are shown when the next field is started.
		/// </summary>
		WhenNextStarted = 2,
		/// <summary>
		/// Literals are shown when the previous field is filled.
		/// </summary>
		WhenPrevFilled = 3
	}

	/// <summary>
	/// Specifies the restriction on the data type.
	/// </summary>
	public enum TypeRestrictionEnum
	{
		/// <summary>
		/// Any type.
		/// </summary>
		AnyType = 0,
		/// <summary>
		/// Numbers only.
		/// </summary>
		Numbers = 1,
		/// <summary>
		/// Date and time only.
		/// </summary>
		DateTime = 2
	}

	/// <summary>
	/// Specifies the layout of the up and down buttons.
	/// </summary>
	public enum UpDownButtonAlignment
	{
		/// <summary>
		/// The default layout.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Up button on the left, down button on the right.
		/// </summary>
		UpLeftDownRight = 1,
		/// <summary>
		/// Up button on the right, down button on the left.
		/// </summary>
		UpRightDownLeft = 2
	}

	/// <summary>
	/// Specifies when the value changed event fires.
	/// </summary>
	public enum ValueChangedBehaviorEnum
	{
		/// <summary>
		/// The default behavior.
		/// </summary>
		Default = 0,
		/// <summary>
		/// The event fires on any change.
		/// </summary>
		FireOnAnyChange = 1
	}

	/// <summary>
	/// Specifies the vertical alignment.
	/// </summary>
	public enum VerticalAlignEnum
	{
		/// <summary>
		/// Align to the top.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Align to the middle.
		/// </summary>
		Middle = 1,
		/// <summary>
		/// Align to the bottom.
		/// </summary>
		Bottom = 2
	}

	/// <summary>
	/// Represents the method that handles an event with a nullable date and time.
	/// </summary>
	public delegate void NullableDateTimeEventHandler(object sender, NullableDateTimeEventArgs e);

	/// <summary>
	/// Represents the method that handles an event of a user interface string item.
	/// </summary>
	public delegate void UIStringsItemEventHandler(object sender, UIStringsItemEventArgs e);

	/// <summary>
	/// Represents the method that handles a click on an up or down button.
	/// </summary>
	public delegate void UpDownButtonClickEventHandler(object sender, UpDownButtonClickEventArgs e);

	/// <summary>
	/// Represents the method that handles a validation error.
	/// </summary>
	public delegate void ValidationErrorEventHandler(object sender, ValidationErrorEventArgs e);
}
