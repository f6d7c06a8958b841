namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the border style of a control.
	/// </summary>
	// Note: these values are serialized
	public enum BorderTypeEnum
	{
		/// <summary>
		/// Implements no border.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		None = 0,
		/// <summary>
		/// Implements flat border style.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		Flat = 1,		// flat
		/// <summary>
		/// Implements raised border style.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		Raised = 2,	
		/// <summary>
		/// Implements inset border style.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		Inset = 3,
		/// <summary>
		/// Implements groove border style.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		Groove = 4,
		/// <summary>
		/// Implements fillet border style.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		Fillet = 5,
		/// <summary>
		/// Implements raisedBevel border style.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		RaisedBevel = 6,
		/// <summary>
		/// Implements insetBevel border style.
		///<seealso cref="C1.Win.C1List.C1TrueDBDropdown.BorderType"/>
		/// </summary>
		InsetBevel = 7,
	};
}
