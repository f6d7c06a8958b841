namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies the direction to display a drop-down window.
	/// </summary>
	internal enum DropDownDirection
	{
		/// <summary>
		/// Defines the DropDownDirection so that the drop-down window is displayed stretching on the upper left side of the control.
		/// </summary>
		AboveLeft,
		/// <summary>
		/// Defines the DropDownDirection so that the drop-down window is displayed stretching on the upper right side of the control.
		/// </summary>
		AboveRight,
		/// <summary>
		/// Defines the DropDownDirection so that the drop-down window is displayed stretching on the lower left side of the control.
		/// </summary>
		BelowLeft,
		/// <summary>
		/// Defines the DropDownDirection so that the drop-down window is displayed stretching on the lower right side of the control.
		/// </summary>
		BelowRight,
		/// <summary>
		/// Defines the DropDownDirection so that the drop-down window is displayed stretching to the left side of the control.
		/// </summary>
		Left,
		/// <summary>
		/// Defines the DropDownDirection so that the drop-down window is displayed stretching to the right side of the control.
		/// </summary>
		Right,
		/// <summary>
		/// Defines the DropDownDirection so that the direction is automatically determined based on the RightToLeft property of the control, DropDownControl.
		/// </summary>
		Default = 7
	}
	#endregion
}
