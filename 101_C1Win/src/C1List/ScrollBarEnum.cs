namespace C1.Win.C1List
{
	// Note: these values are serialized
	public enum ScrollBarEnum
	{
		/// <summary>
		/// The values start at 1; 0 is not defined and is not a valid member.
		/// </summary>
		Horizontal = 1,
		Vertical = 2,
		
	};
}
