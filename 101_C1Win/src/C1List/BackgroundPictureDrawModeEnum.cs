namespace C1.Win.C1List
{
	/// <summary>
	/// Specifies how the background picture has to be drawn on the control.
	/// </summary>
	public enum BackgroundPictureDrawModeEnum
	{
		/// <summary>
		/// 
		/// C1.Win.C1List.BackgroundPictureDrawModeEnum.Center  The background picture displayed in the center of the control.
		///</summary>
		Center = 5,

		/// <summary>
		/// C1.Win.C1List.BackgroundPictureDrawModeEnum.Tile  The background picture displayed as a tile in the control.
		/// </summary>
		Tile = 8,

		/// <summary>
		///  The background picture displayed as stretched in the control.
		/// </summary>
		Stretch = 7,
	};
}
