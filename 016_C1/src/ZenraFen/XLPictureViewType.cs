namespace C1.ZenraFen
{
	/// <summary>
	/// Specifies whether the color of a picture needs to be changed.
	/// </summary>
	public enum XLPictureViewType 
	{
		/// <summary>
		/// The picture colors are unchanged.
		/// </summary>
		Auto = 0, 	
		/// <summary>
		/// The picture colors are changed to shades of gray.
		/// </summary>
		GrayScale, 	
		/// <summary>
		/// The picture colors are changed to black, white or shades of gray.
		/// </summary>
		BlackAndWhite			
	}
}
