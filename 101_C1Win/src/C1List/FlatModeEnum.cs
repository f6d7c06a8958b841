namespace C1.Win.C1List
{
	// Note: these values are serialized
	/// <summary>
	/// Specifies the flat mode of a control.
	/// </summary>
	public enum FlatModeEnum
	{
		/// <summary>
		/// Implements standard mode.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.FlatMode"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatField"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatStyle"/>
		/// </summary>
		Standard = 0,	// non-flat mode is Standard
		/// <summary>
		/// Implements flat mode.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.FlatMode"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatField"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatStyle"/>
		/// </summary> 
		Flat = 1,		// Flat
		/// <summary>
		/// Implements popup mode.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.FlatMode"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatField"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatStyle"/>
		/// </summary>	
		Popup = 2,	
		/// <summary>
		/// Implements system mode.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.FlatMode"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatField"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.FlatStyle"/>
		/// </summary>		
		System = 3
	};
}
