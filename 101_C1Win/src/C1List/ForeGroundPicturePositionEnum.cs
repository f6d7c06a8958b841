namespace C1.Win.C1List
{
	// Note: these values are serialized
	public enum ForeGroundPicturePositionEnum
	{
		/// <summary>
		/// Near.
		/// </summary>
		Near = 0,
		/// <summary>
		/// Far.
		/// </summary>
		Far = 1,
		/// <summary>
		/// Left of text.
		/// </summary>
		LeftOfText = 2,
		/// <summary>
		///Right of text.
		/// </summary>
		RightOfText = 3,
		/// <summary>
		/// Top of text.
		/// </summary>
		TopOfText = 4,
		/// <summary>
		/// Bottom of text.
		/// </summary>
		BottomOfText = 5,
		/// <summary>
		/// Picture only.
		/// </summary>
		PictureOnly = 6,
		/// <summary>
		/// Text only.
		/// </summary>
		TextOnly = 7,
	};
}
