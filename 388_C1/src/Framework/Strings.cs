#pragma warning disable 1591
using C1.Win.SuperTooltip;

namespace C1.Framework
{
    /// <summary>
    /// Provides arguments for the <see cref="C1SuperLabel.LinkClicked"/> event.
    /// </summary>
	internal delegate void C1SuperLabelLinkClickedEventHandler(object sender, C1SuperLabelLinkClickedEventArgs e);
}

namespace C1.Framework.Html
{
	/// <summary>
	/// Specifies the style used to format a bullet, if any used by the ListItem.
	/// </summary>
	internal enum BulletStyle : int
	{
		/// <summary>
		/// NotSet is zero, so an unset field means no bullet style was chosen.
		/// </summary>
		NotSet = 0,
		Numbered = 1,
		LowerAlpha = 2,
		UpperAlpha = 3,
		LowerRoman = 4,
		UpperRoman = 5,
		Disc = 6,
		Circle = 7,
		Square = 8,
		CustomImage = 9,
	}

	/// <summary>
	/// Values are explicit and not in declaration order; Pixel is 1 and there is no zero member, so
	/// a default UnitType names no unit.
	/// </summary>
	internal enum UnitType
	{
		Cm = 6,		
		Em = 8,
		Ex = 9,
		Inch = 4,
		Mm = 5,
		Percentage = 7,
		Pica = 3,
		Pixel = 1,
		Point = 2, 
	}
}
