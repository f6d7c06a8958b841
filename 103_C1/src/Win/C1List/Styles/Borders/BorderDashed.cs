/*
 * Pen-drawn border that is dotted by default or uses the given DashStyle, and SetPen turns the pen
 * width into equal insets.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1List.Styles.Borders
{
	/// <summary>
	/// Summary description for BorderDashed.
	/// </summary>
	/// 
	[CLSCompliant(false)] 
	internal class BorderDashed : BorderPen
	{
		public BorderDashed(Color color, int thickness)
		{
			Pen pen = new Pen(color, thickness);

			pen.DashStyle = DashStyle.Dot;
			SetPen(pen);
		}

		public BorderDashed(Color color, int thickness, DashStyle style)
		{
			Pen pen = new Pen(color, thickness);

			pen.DashStyle = style;
			SetPen(pen);
		}
	}
}
