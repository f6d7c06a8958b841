namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Contract a host control fulfils so shared formatting, parsing, masking and validation code
	/// can read its settings and drive its text. Each getter returns the effective value, already
	/// resolved from any inheritance.
	/// </summary>
	internal interface IGaldaZoControl
	{
		/// <summary>
		/// Gets the maximum length of editable characters.
		/// </summary>
		/// <returns>The maximum length of editable characters, -1 if not limited.</returns>
		int GetMaxLength();

		/// <summary>
		/// Gets the culture to use.
		/// </summary>
		/// <returns>The culture to use.</returns>
		System.Globalization.CultureInfo GetCultureInfo();

		/// <summary>
		/// Gets the calendar type to use.
		/// </summary>
		/// <returns>The calendar type to use.</returns>
		CalendarType GetCalendarType();

		/// <summary>
		/// Gets the calendar to use for editing.
		/// </summary>
		/// <returns>The calendar to use for editing.</returns>
		System.Globalization.Calendar GetEditCalendar();

		/// <summary>
		/// Gets the calendar for display.
		/// </summary>
		/// <returns>The calendar to use for display.</returns>
		System.Globalization.Calendar GetDisplayCalendar();

		/// <summary>
		/// Gets whether the parsing and searching is case sensitive.
		/// </summary>
		/// <returns>Whether the parsing and searching is case sensitive.</returns>
		bool GetCaseSensitive();

		/// <summary>
		/// Gets whether to copy with literals.
		/// </summary>
		/// <returns>Whether include literals or not.</returns>
		bool GetCopyWithLiterals();

		/// <summary>
		/// Gets the format type to use.
		/// </summary>
		/// <returns>The format type to use.</returns>
		FormatTypeEnum GetFormatType();

		/// <summary>
		/// Gets the type restriction to use.
		/// </summary>
		/// <returns>The type restriction to use.</returns>
		TypeRestrictionEnum GetTypeRestriction();

		/// <summary>
		/// Gets the custom display format.
		/// </summary>
		/// <returns>The custom display format.</returns>
		string GetCustomFormat();

		/// <summary>
		/// Gets the null text.
		/// </summary>
		/// <returns>The null text.</returns>
		string GetNullText();

		/// <summary>
		/// Gets whether empty text is interpreted as a null value.
		/// </summary>
		/// <returns>Whether empty text is interpreted as a null value.</returns>
		bool GetEmptyAsNull();

		/// <summary>
		/// Gets the error message.
		/// </summary>
		/// <returns>The error message.</returns>
		string GetErrorMessage();

		/// <summary>
		/// Gets whether to trim the start of the input.
		/// </summary>
		/// <returns>Whether to trim the start of the input.</returns>
		bool GetTrimStart();

		/// <summary>
		/// Gets whether to trim the end of the input.
		/// </summary>
		/// <returns>Whether to trim the end of the input.</returns>
		bool GetTrimEnd();

		/// <summary>
		/// Gets the selected edit mask information.
		/// </summary>
		/// <returns>The MaskInfo object that represents the selected edit mask.</returns>
		MaskInfo GetMaskInfo();

		/// <summary>
		/// Determines whether EditMaskData serialization should be performed.
		/// </summary>
		/// <returns>true to perform serialization; otherwise, false.</returns>
		bool IsEditMaskSerialized();

		/// <summary>
		/// The type the stored value is converted to and from when text is parsed or formatted.
		/// </summary>
		System.Type GetDataType();

		/// <summary>
		/// GetText returns the raw control text. SetText can replace it without raising TextChanged
		/// when the caller will signal the change itself.
		/// </summary>
		string GetText();
		void SetText(string text, bool raiseTextChanged = true);
		/// <summary>
		/// Writes the text through an internal path, kept apart from SetText so that callers can
		/// choose which route they use.
		/// </summary>
		void InternalSetText(string text);

		/// <summary>
		/// Selection is measured in characters from the start of the text, matching the start and
		/// length passed to Select.
		/// </summary>
		int GetSelStart();
		int GetSelLength();
		void Select(int start, int length);
		void SelectAll();

		/// <summary>
		/// Notifies the host after the stored value changes, so it can refresh whatever depends on
		/// that value.
		/// </summary>
		void StoredValueChanged();

		/// <summary>
		/// IsErrorState lets callers check the error state without reaching through the
		/// ErrorProvider.
		/// </summary>
		System.Windows.Forms.ErrorProvider GetErrorProvider();
		bool IsErrorState();

		/// <summary>
		/// With postpone set, focus moves later rather than during the current call, which matters
		/// when a key or validation handler is still running.
		/// </summary>
		void TabToNextControl(bool forward, bool postpone);
		void Update();
	}
}
