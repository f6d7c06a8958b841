namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies whether multiple rows or cells may be selected.
	/// </summary>
	internal enum MultiSelectEnum
	{
		/// <summary>None.</summary>
		None = 0,

		/// <summary>Simple.</summary>
		Simple = 1,

		/// <summary>Extended.</summary>
		Extended = 2,

		/// <summary>CheckBox.</summary>
		CheckBox = 3
	}
}
