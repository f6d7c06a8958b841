using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Represents a dashed border drawn with special pen style.
	/// </summary>
	internal class BorderDashed : BorderPen
	{
		/// <summary>
		/// Initializes a new instance of the 'BorderDashed' class.
		/// </summary>
		/// <param name="A_0">The 'System.Drawing.Color' to draw the border with.</param>
		/// <param name="A_1">The border thickness.</param>
		public BorderDashed(Color A_0, int A_1)
		{
			Pen aPen = new Pen(A_0, A_1);
			// The default style is dotted, even though the class and style are named Dashed.
			aPen.DashStyle = DashStyle.Dot;

			SetPen(aPen);

			m_BorderStyle = BorderStyleEnum.Dashed;
		}

		/// <summary>
		/// Initializes a new instance of the 'BorderDashed' class.
		/// </summary>
		/// <param name="A_0">The 'System.Drawing.Color' to draw the border with.</param>
		/// <param name="A_1">The border thickness.</param>
		/// <param name="A_2">The 'System.Drawing.Drawing2D.DashStyle' to use for the border.</param>
		public BorderDashed(Color A_0, int A_1, DashStyle A_2)
		{
			Pen aPen = new Pen(A_0, A_1);
			aPen.DashStyle = A_2;

			SetPen(aPen);

			m_BorderStyle = BorderStyleEnum.Dashed;
		}
	} // end of class BorderDashed
}
