using System;
using System.Drawing.Design;

namespace C1.Win.C1Themes.Shared
{
	#region Chart
	/// <summary>
	/// A ColorGeneration enumeration determines color palette that used to color the series.
	/// </summary>
	internal enum Chart_ColorGeneration
	{
		/// <summary>
		/// Copies current palette to custom.
		/// </summary>
		CopyCurrentToCustom = -2, 
		/// <summary>
		/// Manually sets custom colors.
		/// </summary>
		Custom = -1,
		/// <summary>
		/// Standard color palette.
		/// </summary>
		Standard = 0,
		/// <summary>
		/// Sets Office color palette.
		/// </summary>
		Office = 1,
		/// <summary>
		/// Gray scale color palette.
		/// </summary>
		GrayScale = 2,
		/// <summary>
		/// Apex color palette.
		/// </summary>
		Apex = 3,
		/// <summary>
		/// Aspect color palette.
		/// </summary>
		Aspect = 4,
		/// <summary>
		/// Civic color palette.
		/// </summary>
		Civic = 5, 
		/// <summary>
		/// Concourse color palette.
		/// </summary>
		Concourse = 6, 
		/// <summary>
		/// Equity color palette.
		/// </summary>
		Equity = 7, 
		/// <summary>
		/// Flow color palette.
		/// </summary>
		Flow = 8,
		/// <summary>
		/// Foundry color palette.
		/// </summary>
		Foundry = 9, 
		/// <summary>
		/// Median color palette.
		/// </summary>
		Median = 10, 
		/// <summary>
		/// Metro color palette.
		/// </summary>
		Metro = 11, 
		/// <summary>
		/// Module color palette.
		/// </summary>
		Module = 12, 
		/// <summary>
		/// Opulent color palette.
		/// </summary>
		Opulent = 13, 
		/// <summary>
		/// Oriel color palette.
		/// </summary>
		Oriel = 14, 
		/// <summary>
		/// Origin color palette.
		/// </summary>
		Origin = 15,
		/// <summary>
		/// Paper color palette.
		/// </summary>
		Paper = 16, 
		/// <summary>
		/// Solstice color palette.
		/// </summary>
		Solstice = 17, 
		/// <summary>
		/// Technic color palette.
		/// </summary>
		Technic = 18, 
		/// <summary>
		/// Trek color palette.
		/// </summary>
		Trek = 19, 
		/// <summary>
		/// Urban color palette.
		/// </summary>
		Urban = 20, 
		/// <summary>
		/// Verve color palette.
		/// </summary>
		Verve = 21
	}

	/// <summary>
	/// A BackgroundGradient enumeration defines the gradient to be used as a color.
	/// </summary>
	internal enum BackgroundGradient
	{
		/// <summary>
		/// No gradient.
		/// </summary>
		None = 0,
		/// <summary>
		/// Uses gradient automatically provided for current course set.
		/// </summary>
		Automatic = 1,
		/// <summary>
		/// Silver gradient.
		/// </summary>
		Silver = 2,
		/// <summary>
		/// Blue gradient.
		/// </summary>
		Blue = 3,
		/// <summary>
		/// Gold gradient.
		/// </summary>
		Gold = 4,
		/// <summary>
		/// Olive gradient.
		/// </summary>
		Olive = 5,
		/// <summary>
		/// Vista gradient.
		/// </summary>
		Vista = 6
	}

	/// <summary>
	/// An AlignImage enumeration defines how an image on a control's surface is aligned and sized.
	/// </summary>
	internal enum Chart_AlignImageEnum
	{
		/// <summary>
		/// Hides the image.
		/// </summary>
		Hide = 0,
		/// <summary>
		/// Positions the image on the left side of the control.
		/// </summary>
		Left = 1,
		/// <summary>
		/// Positions the image on the right side of the control.
		/// </summary>
		Right = 2,
		/// <summary>
		/// Positions the image on the top side of the control.
		/// </summary>
		Top = 3,
		/// <summary>
		/// Positions the image on the bottom side of the control.
		/// </summary>
		Bottom = 4,
		/// <summary>
		/// Centers the image in the middle of the control.
		/// </summary>
		Center = 5,
		/// <summary>
		/// The background image is stretched to fit the control. Its aspect ratio is maintained.
		/// </summary>
		Scale = 6,
		/// <summary>
		/// The background image is stretched to fit the control. Its aspect ratio is not maintained.
		/// </summary>
		Stretch = 7,
		/// <summary>
		/// The background image is tiled to fit the container.
		/// </summary>
		Tile = 8
	}

	/// <summary>
	/// A BorderStyle enumeration specifies the appeareance of a tool window's border.
	/// </summary>
	internal enum Chart_BorderStyleEnum
	{
		/// <summary>
		/// Uses the AxisBorder property from the current course set.
		/// </summary>
		NotSet = 0,
		/// <summary>
		/// No border.
		/// </summary>
		None = 1,
		/// <summary>
		/// No border, but contents is transparent.
		/// </summary>
		Empty = 2,
		/// <summary>
		/// Solid border.
		/// </summary>
		Solid = 3,
		/// <summary>
		/// Raised border.
		/// </summary>
		Raised = 4,
		/// <summary>
		/// Inset border.
		/// </summary>
		Inset = 5,
		/// <summary>
		/// Raised edge with black outline.
		/// </summary>
		RaisedBevel = 6,
		/// <summary>
		/// Inset edge with black outline.
		/// </summary>
		InsetBevel = 7,
		/// <summary>
		/// Groove.
		/// </summary>
		Groove = 8,
		/// <summary>
		/// Fillet border.
		/// </summary>
		Fillet = 9,
		/// <summary>
		/// Double border.
		/// </summary>
		Double = 10,
		/// <summary>
		/// Dashed border.
		/// </summary>
		Dashed = 11,
		/// <summary>
		/// No border and contents is dislayed with alpha transparency (if supported).
		/// </summary>
		Opaque = 12
	}
	#endregion
}
