namespace C1.Win.C1List
{
	// Note: these values are serialized

	/// <summary>
	/// Specifies the editing style for the C1.Win.C1List.C1TrueDBDropdown control.
	/// </summary>
	public enum ComboStyleEnum
	{
		/// <summary>
		/// Specifies a drop-down combo box style. 
		/// </summary>
        DropdownCombo = 0,	// ComboBox with DropDownStyle = DropDown or DropDownList(!)
		/// <summary>
		/// 
		/// ComboStyleEnum.SimpleCombo  Specifies a simple combo box style.
		///</summary>
		SimpleCombo = 1,		// ListBox / equivalent border
		///<summary>
		/// 
		/// C1.Win.C1List.ComboStyleEnum.DropdownList Specifies a drop-down list box style. 
		///</summary>
        DropdownList = 2, // ComboBox with DropDownStyle = DropDownList(!)
		 
	};
}
