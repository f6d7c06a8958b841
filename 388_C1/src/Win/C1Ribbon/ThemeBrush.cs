namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents solid color brushes associated with the command's current Office theme.
	/// </summary>
#pragma warning disable 1591
	internal enum ThemeBrush
	{
		/// <summary>
		/// Values are implicit, so reordering changes every later member's number.
		/// </summary>
		DefaultInner,
		DefaultOuter,
		DefaultTextBox,
		Disabled,
		GroupLabel,
		TextArea,
		TextAreaDisabled,
		TextAreaHot
	}
#pragma warning restore
}
