/*
 * Maps a BorderStyleEnum value to a concrete Border subclass built with the given color and
 * thickness. NewStyleFromOldStyle and the seven-argument Create both call the three-argument
 * Create first and only then set the four corner radii, so the radii must be assigned after
 * construction.
 */
using System;
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	public class AnyBorder
	{
		#region Factory functions
		public static Border Create(
			BorderStyleEnum style,
			Color color, int thickness)
		{
			// None and NotSet both yield a plain Border whose style is None. Solid and any
			// unlisted value yield the color-and-thickness Border constructor.
			switch (style)
			{
				case BorderStyleEnum.None:
				case BorderStyleEnum.NotSet:
					return new Border(BorderStyleEnum.None, color, thickness);
				case BorderStyleEnum.Empty:
					return new BorderEmpty(color, thickness);
				case BorderStyleEnum.Solid:
					return new Border(color, thickness);
				case BorderStyleEnum.Raised:
					return new BorderRaised(color, thickness);
				case BorderStyleEnum.Inset:
					return new BorderInset(color, thickness);
				case BorderStyleEnum.RaisedBevel:
					return new BorderRaisedBevel(color, thickness);
				case BorderStyleEnum.InsetBevel:
					return new BorderInsetBevel(color, thickness);
				case BorderStyleEnum.Groove:
					return new BorderGroove(color, thickness);
				case BorderStyleEnum.Fillet:
					return new BorderFillet(color, thickness);
				case BorderStyleEnum.Double:
					return new BorderDouble(color, thickness);
				case BorderStyleEnum.Dashed:
					return new BorderDashed(color, thickness);
				default:
					return new Border(color, thickness);
			}
		}

		public static Border NewStyleFromOldStyle(
			BorderStyleEnum bs, Border oldBorder)
		{
			// Only the style changes: color, thickness and the four radii are taken from
			// oldBorder, which is dereferenced and so must not be null.
			Border newBorder = AnyBorder.Create(bs, oldBorder.Color, oldBorder.Thickness);
			newBorder.BottomLeftRadius = oldBorder.BottomLeftRadius;
			newBorder.TopLeftRadius = oldBorder.TopLeftRadius;
			newBorder.TopRightRadius = oldBorder.TopRightRadius;
			newBorder.BottomRightRadius = oldBorder.BottomRightRadius;
			return newBorder;
		}

		public static Border Create(BorderStyleEnum style, Color color, int thickness,
			int rad0, int rad1, int rad2, int rad3)
		{
			Border b = AnyBorder.Create(style, color, thickness);
			// rad0 through rad3 set the bottom-left, top-left, top-right and bottom-right radii,
			// in that order.
			b.BottomLeftRadius = rad0; b.TopLeftRadius = rad1; b.TopRightRadius = rad2; b.BottomRightRadius = rad3;
			return b;
		}
		#endregion
	}
}
