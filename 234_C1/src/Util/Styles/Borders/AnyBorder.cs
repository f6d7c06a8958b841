using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Creates borders of a given style.
	/// </summary>
	internal class AnyBorder
	{
		/// <summary>
		/// Returns a border based on the given parameters.
		/// </summary>
		/// <param name="A_0">The 'BorderStyleEnum'.</param>
		/// <param name="A_1">The border color.</param>
		/// <param name="A_2">The bordder thickness.</param>
		/// <returns>A new 'Border' object.</returns>
		public static Border Create(BorderStyleEnum A_0, Color A_1, int A_2)
		{
			switch (A_0)
			{
				// NotSet is treated as None.
				case BorderStyleEnum.NotSet:
				case BorderStyleEnum.None:
					return new C1.Util.Styles.Borders.Border(BorderStyleEnum.None, A_1, A_2);
				case BorderStyleEnum.Empty:
					return new BorderEmpty(A_1, A_2);
				case BorderStyleEnum.Solid:
					return new C1.Util.Styles.Borders.Border(A_1, A_2);
				case BorderStyleEnum.Raised:
					return new BorderRaised(A_1, A_2);
				case BorderStyleEnum.Inset:
					return new BorderInset(A_1, A_2);
				case BorderStyleEnum.RaisedBevel:
					return new BorderRaisedBevel(A_1, A_2);
				case BorderStyleEnum.InsetBevel:
					return new BorderInsetBevel(A_1, A_2);
				case BorderStyleEnum.Groove:
					return new BorderGroove(A_1, A_2);
				case BorderStyleEnum.Fillet:
					return new BorderFillet(A_1, A_2);
				case BorderStyleEnum.Double:
					return new BorderDouble(A_1, A_2);
				case BorderStyleEnum.Dashed:
					return new BorderDashed(A_1, A_2);
				case BorderStyleEnum.Opaque:
					return new C1.Util.Styles.Borders.Border(BorderStyleEnum.Opaque, A_1, A_2);
				// Unknown styles fall back to a solid border.
				default:
					return new C1.Util.Styles.Borders.Border(A_1, A_2);
			}
		}

		/// <summary>
		/// Clones the border.
		/// </summary>
		/// <param name="A_0">The 'BorderStyleEnum'.</param>
		/// <param name="A_1">A 'Border' object to clone.</param>
		/// <returns></returns>
		public static Border Create(BorderStyleEnum A_0, Border A_1)
		{
			// Only the color, thickness and corner radii carry over to the new border. A compound
			// source contributes only what its Color and Thickness properties report.
			Border aBorder = Create(A_0, A_1.Color, A_1.Thickness);
			aBorder.Rad0 = A_1.Rad0;
			aBorder.Rad1 = A_1.Rad1;
			aBorder.Rad2 = A_1.Rad2;
			aBorder.Rad3 = A_1.Rad3;
			return aBorder;
		}

		/// <summary>
		/// Clones the border.
		/// </summary>
		/// <param name="A_0">The 'BorderStyleEnum'.</param>
		/// <param name="A_1">The border color.</param>
		/// <param name="A_2">The bordder thickness.</param>
		/// <returns>A new 'Border' object.</returns>
		/// <param name="A_3">The radius of the top-left corner.</param>
		/// <param name="A_4">The radius of the top-right corner.</param>
		/// <param name="A_5">The radius of the bottom-right corner.</param>
		/// <param name="A_6">The radius of the bottom-left corner.</param>
		public static Border Create(BorderStyleEnum A_0, Color A_1, int A_2, int A_3, int A_4, int A_5, int A_6)
		{
			Border aBorder = Create(A_0, A_1, A_2);
			aBorder.Rad0 = A_3;
			aBorder.Rad1 = A_4;
			aBorder.Rad2 = A_5;
			aBorder.Rad3 = A_6;
			return aBorder;
		}
	} // end of class AnyBorder
}
