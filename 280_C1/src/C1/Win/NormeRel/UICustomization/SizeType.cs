namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Specifies units to measure element width and height in.
	/// </summary>
	public enum SizeType
    {
		/// <summary>
		/// Pixel
		/// </summary>
		Pixel,
		/// <summary>
		/// Percent
		/// </summary>
        Percent,
    }
}
