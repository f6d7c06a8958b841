namespace C1.Win.TalleRen.Util
{
	/// <summary>
	/// Enumerated constants to control picture alignment.
	/// </summary>
	public enum PictureAlignEnum {
		 /// <summary>
		 /// The first nine values pair a horizontal and a vertical position; later values size or
		 /// repeat the picture.
		 /// </summary>
		 LeftTop,
		 CenterTop,
		 RightTop,
		 LeftBottom,
		 CenterBottom,
		 RightBottom,
		 LeftMiddle,
		 CenterMiddle,
		 RightMiddle,
		 Clip,
		 Zoom,
		 Stretch,
		 Tile
	}
}
