using System.Drawing;
using System.Drawing.Design;	// ImageEditor
using System.ComponentModel;	// standard property infrastructure
using System.Xml.Serialization;

namespace C1.Framework
{
#pragma warning disable 1591

	/// <summary>
	/// Stored as a byte; NotSet is zero, so a default value means no alignment was chosen.
	/// </summary>
	internal enum Alignment :
		byte
	{
		NotSet = 0,
		Near = 1,
		Far = 2,
		Center = 3,
		Spread = 4
	}

    /// <summary>
    /// Automatic is distinct from the named colour schemes; only the names are defined here.
    /// </summary>
    internal enum BackgroundGradient
    {
        None,
        Automatic,	
        Silver,
        Blue,
        Gold,
        Olive,
        Vista
    }

    /// <summary>
    /// TileStretch pairs tiling in one direction with stretching in the other, as in ImageScaling.
    /// </summary>
    internal enum BackgroundImageLayout
    {
        None,
        Tile,
        Center,
        Stretch,
        Zoom,
        TileStretch
    }

	internal enum AutoSizeElement
	{
		None,
		Width,
		Height,
		Both
	}

	/// <summary>
	/// Members keep their implicit order starting at zero, so inserting one shifts the values of
	/// all later members.
	/// </summary>
	internal enum ScaleMode
	{
		ActualSize,
		ScaleToPageWidth,
		ScaleToPageSize,
		FlowToPageWidth
	}

	/// <summary>
	/// This enum defines how an individual image (header, label & footer) is to be
	/// aligned within another image (header, label & footer) or label.
	/// </summary>
	internal enum ImageAlignment :
		byte
	{
		/// <summary>
		/// Aligned left and at top.
		/// </summary>
		LeftTop      =0,
		/// <summary>
		/// Aligned @ center and top.
		/// </summary>
		CenterTop    =1,
		/// <summary>
		/// Aligned @ right and top.
		/// </summary>
		RightTop     =2,
		/// <summary>
		/// Aligned @ left and center.
		/// </summary>
		LeftCenter   =3,
		/// <summary>
		/// Aligned @ center and centered.
		/// </summary>
		CenterCenter =4,
		/// <summary>
		/// Aligned @ right and centered.
		/// </summary>
		RightCenter  =5,
		/// <summary>
		/// Aligned @ left and bottom.
		/// </summary>
		LeftBottom   =6,
		/// <summary>
		/// Aligned @ center and bottom.
		/// </summary>
		CenterBottom =7,
		/// <summary>
		/// Aligned @ right and bottom.
		/// </summary>
		RightBottom  =8,
	};
	
	/// <summary>
	/// This enum defines how an individual image (header, label & footer) is to be
	/// scaled within another image (header, label & footer) or label.
	/// </summary>
	internal enum ImageScaling :
		byte
	{
		/// <summary>
		/// Display the image actually, clipping (or cropping) it as necessary.
		/// </summary>
		Clip,
		/// <summary>
		/// Stretch the image, distorting it as necessary, to fill the host image's bounds.
		/// </summary>
		Stretch,
		/// <summary>
		/// Scale the image, preserving its aspect, to fit the host image's bounds, maximally.
		/// </summary>
		Scale,
		/// <summary>
		/// Tile the image, horizontally and vertically, to fill the the host image's bounds.
		/// </summary>
		Tile,
		/// <summary>
		/// Tile &amp; Stretch: tile the image horizontally, Stretching it vertically, to fit the host image's bounds maximally.
		/// </summary>
		TileStretch,
		/// <summary>
		/// Tile &amp; Stretch: tile the image horizontally, Stretching it vertically, to fit the host image's bounds horizontally.
		/// </summary>
		TileStretchHorizontal,
		/// <summary>
		/// Tile &amp; Stretch: tile the image vertically, Stretching it horizontally, to fit the host image's bounds vertically.
		/// </summary>
		TileStretchVertical,
		/// <summary>
		/// Hide the image - don't display it.
		/// </summary>
		Hide
	};


	/// <summary>
	/// This enum defines the vertical and horizontal layout directions for an image
	/// or string.
	/// </summary>
	internal enum TextDirection :
		byte
	{
		/// <summary>
		/// Layout the source either vertically or horizontally (Default orientation).
		/// </summary>
		Normal	= 0,
		/// <summary>
		/// Layout the source vertically, from bottom to top.
		/// </summary>
		Up		= 1,
		/// <summary>
		/// Layout the source vertically, from top to bottom.
		/// </summary>
		Down	= 2,
	};


	/// <summary>
	/// Defines how a background color fills a gradient.
	/// </summary>
	internal enum GradientMode :
		byte
	{
		/// <summary>
		/// Fill Color with a solid (non-gradient) fill.
		/// </summary>
		None			= 0,
		/// <summary>
		/// Fill Color form left to right horizontally.
		/// </summary>
		Horizontal		= 1,
		/// <summary>
		/// Fill Color from top to bottom vertically.
		/// </summary>
		Vertical		= 2,
		/// <summary>
		/// Fill Color diagonally from left-top to right-bottom.
		/// </summary>
		DiagonalDown	= 3,
		/// <summary>
		/// Fill Color diagonally from left-bottom to right-top.
		/// </summary>
		DiagonalUp		= 4,
		/// <summary>
        /// Fill Color radially, from the edge(s) of the element to a point at its center.
		/// </summary>
		Radial			= 5,
	}
#pragma warning restore 1591
}
