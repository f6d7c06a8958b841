/*
 * Draws text boxes with a one-pixel frame whose color follows the control state, and offsets the
 * content area by the same one pixel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;

namespace C1.FenleVel.Internal
{
	internal class InfoPathPainter : WinXpPainter
	{
		public const int c_TextBoxContentAreaMargin = 1;

		#region Public Methods

		public override Rectangle GetTextBoxContentAreaBounds(Rectangle bounds, double zoomFactor)
		{
			return OffsetRect(bounds, zoomFactor, c_TextBoxContentAreaMargin);
		}

		#endregion Public Methods

		#region Private Methods

		protected override void DrawTextBox(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, bool borderVisible)
		{
			if (Utils.IsColorEmpty(backColor)) backColor = SystemColors.Window;
			if (borderVisible)
			{
				Color borderColor;
				// Priority is Disabled, then Focused, then Hot. Disabled also replaces any passed
				// backColor with ButtonFace. The fill is drawn after the one-pixel shrink, so it
				// does not cover the frame.
				if ((state & ControlStateEnum.Disabled) != 0) { borderColor = SystemColors.ControlLight; backColor = SystemColors.ButtonFace; }
				else if ((state & ControlStateEnum.Focused) != 0) borderColor = SystemColors.ActiveCaption;
				else if ((state & ControlStateEnum.Hot) != 0) borderColor = ControlPaint.Dark(SystemColors.ActiveCaption);
				else borderColor = SystemColors.ControlLight;

				dc.DrawFrameRectangle(bounds, borderColor);
				bounds.Inflate(-1, -1);
			}
			dc.FillRect(bounds, backColor);
		}

		#endregion Private Methods
	}
}
