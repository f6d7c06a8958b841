namespace C1.Win.C1List
{                     
	/// <summary>
	/// Scalable is 0 and so is the default; Exact and NumberOfColumns constrain the size in
	/// different ways.
	/// </summary>
	public enum SizeModeEnum
	{
		/// <summary>
		/// The C1.Win.C1List.C1TrueDBGrid control size is determined entirely by the user.
		///</summary>
        Scalable = 0,
		/// <summary>
		/// The C1.Win.C1List.C1TrueDBGrid control size is fixed by its parent form.
		///</summary>
		Exact = 1,
		/// <summary>
		/// The C1.Win.C1List.C1TrueDBGrid control fixes the number of columns, allowing row count to vary.
		///</summary>
		NumberOfColumns = 2,
	};
}
