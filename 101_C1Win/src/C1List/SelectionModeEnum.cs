namespace C1.Win.C1List
{
	/// <summary>
	/// None is 0, so the zero default disables selection. CheckBox is the only mode that selects
	/// and deselects through row selectors.
	/// </summary>
	public enum SelectionModeEnum
	{
		/// <summary>
		/// Specifies that row selections are to be disabled.
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies that only one row may be selected at a time.
		/// </summary>
		One = 1,
		/// <summary>
		/// Multiple rows may be selected by mouse down and/or arrow keys.
		/// </summary>
		MultiSimple = 2,
		/// <summary>
		/// Multiple rows may be selected by shift key and mouse or by arrow key.
		/// </summary>
		MultiExtended = 3,
		/// <summary>
		/// Multiple rows may be selected and deselected using row selectors.
		/// </summary>
		CheckBox = 4,
	};
}
