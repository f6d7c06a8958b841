using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Sizer
{
    /// <summary>
	/// The <see cref="C1.Win.C1Sizer.ImageAlignment"/> enumeration contains values that specify how an image is
	/// aligned with respect to panel control of <see cref="Hider"/>.
	/// </summary>
	public enum ImageAlignment : byte
	{
		/// <summary>
		/// The image is aligned to the left in the upper corner of
		/// panel control.
		/// </summary>
		LeftTop = 0,

		/// <summary>
		/// The image is aligned in the center horizontally and to the top vertically in the panel control.
		/// </summary>
		CenterTop = 1,

		/// <summary>
		/// The image is aligned to the right horizontally and to the top vertically in the panel control.
		/// </summary>
		RightTop = 2,

		/// <summary>
		/// The image is aligned to the left horizontally and in the center vertically of the panel control.
		/// </summary>
		LeftCenter = 3,

		/// <summary>
		/// The image is aligned in the center horizontally and in the center vertically of the panel control.
		/// </summary>
		CenterCenter = 4,

		/// <summary>
		/// The image is aligned to the right horizontally and in the center vertically of the panel control.
		/// </summary>
		RightCenter = 5,

		/// <summary>
		/// The image is aligned to the left horizontally and to the bottom vertically of the panel control.
		/// </summary>
		LeftBottom = 6,

		/// <summary>
		/// The image is aligned in the center horizontally and to the bottom vertically of the panel control.
		/// </summary>
		CenterBottom = 7,

		/// <summary>
		/// The image is aligned to the right horizontally and to the bottom vertically of the panel control.
		/// </summary>
		RightBottom = 8,
	};

	/// <summary>
	/// The <see cref="C1.Win.C1Sizer.GradientMode"/> enumeration contains values that specify different gradient mode.
	/// </summary>
	public enum GradientMode : byte
	{
		/// <summary>
		/// The panel control does not contain any gradient.
		/// </summary>
		None = 0,

		/// <summary>
		/// Gradient with transition within panel control specifies horizontal gradient.
		/// </summary>
		Horizontal = 1,

		/// <summary>
		/// Gradient with transition within panel control specifies vertical gradient.
		/// </summary>
		Vertical = 2,

		/// <summary>
		/// Gradient with transition within panel control specifies diagonal down gradient.
		/// </summary>
		DiagonalDown = 3,

		/// <summary>
		/// Gradient with transition within panel control specifies diagonal up gradient.
		/// </summary>
		DiagonalUp = 4,

		/// <summary>
		/// Gradient with transition within panel control specifies radial gradient.
		/// </summary>
		Radial = 5,
	};

    /// <summary>
	/// The <see cref="C1.Win.C1Sizer.ImageScaling"/> enumeration contain values that specify how a picture is scaled within panel control.
	/// </summary>
	public enum ImageScaling : byte
	{
		/// <summary>
		/// The picture is clipped within panel control.
		/// </summary>
		Clip = 0,

		/// <summary>
		/// The picture is stretched within panel control.
		/// </summary>
		Stretch = 1,

		/// <summary>
		/// The picture is scaled within panel control.
		/// </summary>
		Scale = 2,

		/// <summary>
		/// The picture is tiled within panel control.
		/// </summary>
		Tile = 3,

		/// <summary>
		/// The picture is tiled and stretched horizontally and vertically within panel control.
		/// </summary>
		TileStretch = 4,

		/// <summary>
		/// The picture is tiled and stretched horizontally within panel control.
		/// </summary>
		TileStretchHorizontal = 5,

		/// <summary>
		/// The picture is tiled and stretched vertically within panel control.
		/// </summary>
		TileStretchVertical = 6,

		/// <summary>
		/// The picture is hidden within panel control.
		/// </summary>
		Hide = 7,
	};
}
