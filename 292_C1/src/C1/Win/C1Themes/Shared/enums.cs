using System;
using System.Drawing.Design;

namespace C1.Win.C1Themes.Shared
{
	#region General

	/// <summary>
	/// Defines the horizontal alignment of a background image.
	/// </summary>
	internal enum AlignHorzEnum
	{
		/// <summary>
		/// Aligns the caption near the left edge with the picture starting at the left.
		/// </summary>
		General,
		/// <summary>
		/// The object is positioned against the boundary designated by the MinX value of its bounding rectangle.
		/// </summary>
		Near,
		/// <summary>
		/// The object is positioned to be centered between the boundaries of its bounding rectangle.
		/// </summary>
		Center,
		/// <summary>
		/// The object is positioned against the boundary designated by the MaxX value of its bounding rectangle.
		/// </summary>
		Far,
		/// <summary>
		/// The object is stretched evenly left and right to fill its bounding rectangle. (Not available for borders.)
		/// </summary>
		Justify
	}

	/// <summary>
	/// Defines the vertical alignment of a background image.
	/// </summary>
	internal enum AlignVertEnum
	{
		/// <summary>
		/// The object is positioned against the boundary designated by the MinY value of its bounding rectangle.
		/// </summary>
		Top,
		/// <summary>
		/// The object is positioned to be centered between the boundaries of its bounding rectangle.
		/// </summary>
		Center,
		/// <summary>
		/// The object is positioned against the boundary designated by the MaxY value of its bounding rectangle.
		/// </summary>
		Bottom
	}

	/// <summary>
	/// BackgroundPictureDrawMode enumeration describes draw mode for background picture.
	/// </summary>
	internal enum BackgroundPictureDrawModeEnum
	{
		/// <summary>
		/// The picture is centered.
		/// </summary>
		Center,
		/// <summary>
		/// Pictures that are too small to fill the area designated by the alignment parameters are stretched to fill the area. Pictures that are larger are clipped to fit the area.
		/// </summary>
		Stretch,
		/// <summary>
		/// Pictures that are too small to fill the area designated by the alignment parameters are replicated in the background to fill the area. Pictures that are larger are clipped to fit the area.
		/// </summary>
		Tile,
		Fill
	}
	#endregion

	#region Borders

	/// <summary>
	/// BorderType enumeration describes the border type.
	/// </summary>
	internal enum BorderType
	{
		/// <summary>
		/// No border.
		/// </summary>
		None,
		/// <summary>
		/// Single thin line.
		/// </summary>
		Flat,
		/// <summary>
		/// Raised border.
		/// </summary>
		Raised,
		/// <summary>
		/// Inset border.
		/// </summary>
		Inset,
		/// <summary>
		/// Groove border.
		/// </summary>
		Groove,
		/// <summary>
		/// Fillet border.
		/// </summary>
		Fillet,
		/// <summary>
		/// Raised bevel border.
		/// </summary>
		RaisedBevel,
		/// <summary>
		/// Inset bevel border.
		/// </summary>
		InsetBevel
	}

	/// <summary>
	/// Alignment enumeration describes the behavior of an object with respect to the range established 
	/// by its alignment context in its support for alignment properties.
	/// </summary>
	internal enum Alignment : byte
	{
		/// <summary>
		/// No alignment was specified.
		/// </summary>
		NotSet,
		/// <summary>
		/// The object is positioned against the left or top boundary of its bounding rectangle.
		/// </summary>
		Near,
		/// <summary>
		/// The object is positioned against the right or bottom boundary of its bounding rectangle.
		/// </summary>
		Far,
		/// <summary>
		/// The object is positioned to be centered between the left and right or top and bottom boundaries of its bounding rectangle.
		/// Cells in headers and group headers are aligned either vertically or horizontally but not both.
		/// </summary>
		Center,
		/// <summary>
		/// The object is stretched evenly from left to right or from top to bottom in order to fill its
		/// bounding rectangle; only left-right spread is available for borders. (Not available in the
		/// UI). 
		/// </summary>
		Spread
	}
	#endregion
}
