namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies the style of a combo box item.
	/// </summary>
	public enum InputComboBoxStyle
	{
		/// <summary>
		/// The text portion is editable.
		/// </summary>
		DropDown = 0,
		/// <summary>
		/// The text portion is not editable.
		/// </summary>
		DropDownList = 1
	}
}
