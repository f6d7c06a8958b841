/*
 * Turns a BorderStyleEnum value into a border object of the matching kind, built with the given
 * color and thickness. CopyBorder and CreateRadiusBorder call CreateBorder and then set the four
 * corner radii Rad0 to Rad3, either taken from an existing border or passed in.
 */
using System;

namespace C1.Util.Styles.Borders {
	internal class AnyBorder {
		public static Border CreateBorder(BorderStyleEnum BorderStyle,System.Drawing.Color BorderColor,int BorderThick) {
			switch (BorderStyle) {
				// NotSet and None both give a plain Border tagged None, so an unset style is
				// stored as None.
				case BorderStyleEnum.NotSet:
				case BorderStyleEnum.None:
					return new Border(BorderStyleEnum.None,BorderColor,BorderThick);
				case BorderStyleEnum.Empty:
					return new BorderEmpty(BorderColor,BorderThick);
				case BorderStyleEnum.Solid:
					return new Border(BorderColor,BorderThick);
				case BorderStyleEnum.Raised:
					return new BorderRaised(BorderColor,BorderThick);
				case BorderStyleEnum.Inset:
					return new BorderInset(BorderColor,BorderThick);
				case BorderStyleEnum.RaisedBevel:
					return new BorderRaisedBevel(BorderColor,BorderThick);
				case BorderStyleEnum.InsetBevel:
					return new BorderInsetBevel(BorderColor,BorderThick);
				case BorderStyleEnum.Groove:
					return new BorderGroove(BorderColor,BorderThick);
				case BorderStyleEnum.Fillet:
					return new BorderFillet(BorderColor,BorderThick);
				case BorderStyleEnum.Double:
					return new BorderDouble(BorderColor,BorderThick);
				case BorderStyleEnum.Dashed:
					return new BorderDashed(BorderColor,BorderThick);
				case BorderStyleEnum.Opaque:
					return new Border(BorderStyleEnum.Opaque,BorderColor,BorderThick);
			}
			// Any enum value without a case falls back to the same Border that Solid produces.
			return new Border(BorderColor,BorderThick);
		}
		public static Border CopyBorder(BorderStyleEnum BorderStyle,Border oldBorder) {
			// Only the color, the thickness and the four radii carry over from the old border;
			// everything else comes from the new style.
			Border br = CreateBorder(BorderStyle,oldBorder.Color,oldBorder.Thickness);
			br.Rad0 = oldBorder.Rad0;
			br.Rad1 = oldBorder.Rad1;
			br.Rad2 = oldBorder.Rad2;
			br.Rad3 = oldBorder.Rad3;
			return br;
		}
		public static Border CreateRadiusBorder(BorderStyleEnum BorderStyle,System.Drawing.Color BorderColor,int BorderThick, int r0,int r1,int r2,int r3) {
			Border br=CreateBorder(BorderStyle,BorderColor,BorderThick);
			br.Rad0=r0;
			br.Rad1=r1;
			br.Rad2=r2;
			br.Rad3=r3;
			return br;
		}
	}
}
