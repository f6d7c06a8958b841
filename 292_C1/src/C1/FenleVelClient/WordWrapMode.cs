namespace C1.FenleVelClient
{
	/// <summary>
	///	The WordWrapMode enumeration describes the behavior of text in elements relative 
	///	to the right edge of the text element in which the text resides .
	/// </summary>
	internal enum WordWrapMode
	{
		/// <summary>
		/// Fixed width. Word wrap is On, word break is Off. Excess content is hidden.
		/// </summary>
		Normal,
		/// <summary>
		/// Variable width. Word wrap is On, word break is On. Excess content is hidden.
		/// </summary>
		BreakWord
	}
}
