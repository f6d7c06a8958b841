namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies the vertical alignment of an object.
	/// </summary>
	public enum AlignVertEnum
	{
		/// <summary>
		///  Align the text by the top edge of its column.
		/// <seealso cref="C1.Win.C1List.C1DisplayColumn.AlignVert"/>
		/// <seealso cref="C1.Win.C1List.C1TrueDBGrid.HeadingStyle"/> 
		/// <seealso cref="C1.Win.C1List.C1TrueDBGrid.FooterStyle"/> 
		///</summary>
		Top = 0,		
		/// <summary>
		///  Align the text by the center of its column.
		/// <seealso cref="C1.Win.C1List.C1DisplayColumn.AlignVert"/> 
		///<seealso cref="C1.Win.C1List.C1TrueDBGrid.HeadingStyle"/> 
		/// <seealso cref="C1.Win.C1List.C1TrueDBGrid.FooterStyle"/> 
		///</summary>
		Center = 1,
		/// <summary>
		/// Align the text by the bottom of its column.
		/// <seealso cref="C1.Win.C1List.C1DisplayColumn.AlignVert"/> 
		/// <seealso cref="C1.Win.C1List.C1TrueDBGrid.HeadingStyle"/> 
		/// <seealso cref="C1.Win.C1List.C1TrueDBGrid.FooterStyle"/> 
		/// </summary>
		Bottom = 2,	
	};
}
