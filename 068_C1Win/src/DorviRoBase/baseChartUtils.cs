// Written from its callers (no part holds it): the chart's small helpers that the symbol drawer (050's
// baseSymbolDraw) and the designer's drop-down forms (285's ListButton, 070's BorderPickerForm) call; only those
// members.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRoBase
{
	internal static class baseChartUtils
	{
		// a coordinate to whole pixels, as the borders' asInt does
		internal static int AsInt(float fval)
		{
			return (int)fval;
		}

		internal static int AsInt(double fval)
		{
			return (int)fval;
		}

		/// <summary>
		/// Places a drop-down form under its owner control, left edges aligned, and keeps it on the owner's screen:
		/// where there is no room below it opens above the owner, and it is moved left off the right edge.
		/// </summary>
		internal static void PlaceForm(Control owner, Form frm)
		{
			Rectangle ownerRect = owner.RectangleToScreen(owner.ClientRectangle);
			Rectangle screen = Screen.FromControl(owner).WorkingArea;
			int x = ownerRect.Left;
			int y = ownerRect.Bottom;
			if (y + frm.Height > screen.Bottom && ownerRect.Top - frm.Height >= screen.Top)
				y = ownerRect.Top - frm.Height;
			if (x + frm.Width > screen.Right)
				x = screen.Right - frm.Width;
			if (x < screen.Left)
				x = screen.Left;
			frm.StartPosition = FormStartPosition.Manual;
			frm.Location = new Point(x, y);
		}
	}
}
