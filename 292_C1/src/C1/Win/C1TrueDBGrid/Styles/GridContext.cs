// Written from its caller (130's border classes, Borders.cs: BorderBase.GetContentRectangle): the style context's
// margin helper, as 131's newer StyleContext.InnerRect does it.
using System.Drawing;
using System.Drawing.Printing;

namespace C1.Win.C1TrueDBGrid.Styles
{
	internal class GridContext
	{
		/// <summary>
		/// The rectangle inside the given margins.
		/// </summary>
		internal static Rectangle cap(Rectangle rect, Margins m)
		{
			rect.X += m.Left;
			rect.Y += m.Top;
			rect.Width -= m.Left + m.Right;
			rect.Height -= m.Top + m.Bottom;
			return rect;
		}
	}
}
