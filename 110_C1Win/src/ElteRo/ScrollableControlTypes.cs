// Written from their caller, ElteRo's ScrollableControl (110_C1Win/src/ElteRo/Util): its border styles and the
// theme painter it draws its buttons and headers with stand in no part. The painter draws through ControlPaint,
// which holds no theme handles, so Close has nothing to release.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.ElteRo
{
	/// <summary>The border a ScrollableControl draws around its client area.</summary>
	public enum BorderStyleEnum
	{
		None,
		FixedSingle,
		Fixed3D,
		Light3D,
	}

	/// <summary>Draws combo buttons, push buttons and headers for a control.</summary>
	internal class XpTheme
	{
		private Control _control;

		internal XpTheme(Control control)
		{
			_control = control;
		}

		internal void Close()
		{
		}

		internal void DrawComboButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			ControlPaint.DrawComboButton(g, rc, bs);
		}

		internal void DrawButton(Graphics g, Rectangle rc, ButtonState bs)
		{
			ControlPaint.DrawButton(g, rc, bs);
		}

		/// <summary>A header's background (the brush given, else the control colour; darker when selected) and its 3D border.</summary>
		internal void DrawHeader(Graphics g, Rectangle rc, Brush br, Border3DStyle bs, bool selected)
		{
			if (br != null)
				g.FillRectangle(br, rc);
			else
				g.FillRectangle(selected ? SystemBrushes.ControlDark : SystemBrushes.Control, rc);
			ControlPaint.DrawBorder3D(g, rc, bs);
		}
	}
}
