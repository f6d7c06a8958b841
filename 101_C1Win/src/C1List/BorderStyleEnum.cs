namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the border style of the control.
	/// </summary>
	internal enum BorderStyleEnum
	{
		/// <summary>No Border.</summary>
		None=0,

		/// <summary>Fixed border.</summary>
		Fixed=1
	}
}
