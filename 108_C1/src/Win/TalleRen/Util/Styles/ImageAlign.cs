namespace C1.Win.TalleRen.Util.Styles
{
	/// <summary>
	/// Where a style places its image in a cell: the style's "AlignImage" property (StyleContext reads it
	/// when it measures and draws a cell; ReportTextHelper maps a field's picture alignment to it).
	/// Written from those callers; the sizing modes (scale, stretch, tile, hide) are TextAlign's.
	/// </summary>
	internal enum ImageAlign
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
}
