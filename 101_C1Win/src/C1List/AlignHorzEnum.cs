namespace C1.Win.C1List
{
	// values are serialized
	/// <summary>
	/// Specifies the horizontal alignment of an object.
	/// </summary>
	public enum AlignHorzEnum
	{
		///<summary>
		/// Alignment of text to left, numbers to right.
		///</summary>
		General = 0,			// left for text, right for numbers
		///<summary>
		/// 
		/// AlignHorzEnum.Near  Allows the text to be aligned near its position.
		/// C1.Win.C1List.C1DisplayColumn.AlignHorz property.
		///</summary>
		Near = 1,				// left aligned
		///<summary>
		/// C1.Win.C1List.AlignHorzEnum.Center  Allows the text to be aligned in the center of its position.
		/// C1.Win.C1List.C1DisplayColumn.AlignHorz property.
		///</summary>
		Center = 2,				// centered
		///<summary>
		///C1.Win.C1List.AlignHorzEnum.Far  Allows the text to be aligned far from the center of its position.
		///C1.Win.C1List.C1DisplayColumn.AlignHorz property.
		///</summary>
		Far = 3,				// right aligned
		/// <summary>
		/// 
		/// AlignHorzEnum.Justify  Allows the text to be aligned by justifing.
		/// C1.Win.C1List.C1DisplayColumn.AlignHorz property.
		///</summary>
		Justify = 4,			// justify
	};
}
