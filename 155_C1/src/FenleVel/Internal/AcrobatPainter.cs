/*
 * Paints flat versions of text boxes, combo boxes, buttons, check boxes and radio buttons on a GDI
 * device context, replacing the StandardPainter drawing methods. Each method chooses colors from
 * the ControlStateEnum flags it receives and falls back to system colors when a passed color is
 * empty. It draws the frame first, shrinks the bounds with Inflate, then draws the content inside.
 * The combo box arrow is drawn by the Win32 DrawFrameControl call.
 */
using System;
using C1.Util.Win;
using System.Drawing;
using System.Windows.Forms;

namespace C1.FenleVel.Internal
{
	internal class AcrobatPainter : StandardPainter
	{
		/// <summary>
		/// Arguments for DrawFrameControl in DrawComboBoxButton, combined by bitwise OR with the
		/// state bits from ControlStateToDFCS.
		/// </summary>
		const uint c_DFC_SCROLL = 3;
		const uint c_DFCS_SCROLLCOMBOBOX = 0x0005;
		const uint c_DFCS_FLAT = 0x4000;

		/// <summary>
		/// The editable content sits inside the one-pixel frame drawn by DrawTextBox, so OffsetRect
		/// gets a margin of 1 along with the zoom factor.
		/// </summary>
		public override Rectangle GetTextBoxContentAreaBounds(Rectangle bounds, double zoomFactor)
		{
			return OffsetRect(bounds, zoomFactor, 1);
		}

		protected override void DrawTextBox(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, bool borderVisible)
		{
			// With a border, Rectangle draws the WindowFrame outline and the fill in one call;
			// without one, only the fill is drawn. An empty backColor becomes Window in both
			// cases.
			if (borderVisible)
			{
				if (Utils.IsColorEmpty(backColor))
					dc.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.Window);
				else
					dc.Rectangle(bounds, SystemColors.WindowFrame, backColor);
			}
			else
			{
				if (Utils.IsColorEmpty(backColor))
					dc.FillRect(bounds, SystemColors.Window);
				else
					dc.FillRect(bounds, backColor);
			}
		}

		protected override void DrawComboBoxButton(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			Win32.RECT r = new Win32.RECT(bounds);
			Win32.DrawFrameControl(dc.Dc, ref r, c_DFC_SCROLL, c_DFCS_SCROLLCOMBOBOX | c_DFCS_FLAT | ControlStateToDFCS(state));
		}

		protected override void DrawComboBox(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor, Color foreColor, string s, Font f, Rectangle textBounds, bool drawText, bool borderVisible)
		{
			if (borderVisible)
			{
				if (Utils.IsColorEmpty(backColor))
					dc.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.Window);
				else
					dc.Rectangle(bounds, SystemColors.WindowFrame, backColor);
				// Keeps the focus fill and text inside the frame: a 100x20 box leaves 98x18.
				bounds.Inflate(-1, -1);
			}
			else
			{
				if (Utils.IsColorEmpty(backColor))
					dc.FillRect(bounds, SystemColors.Window);
				else
					dc.FillRect(bounds, backColor);
			}

			if (drawText)
			{
				// Disabled is tested first, so a state that is both Disabled and Focused keeps
				// GrayText, and textBounds is filled with the unchanged backColor. Only the
				// Focused branch switches to the Highlight fill.
				var btnBackColor = backColor;
				if ((state & ControlStateEnum.Disabled) != 0) { foreColor = SystemColors.GrayText; }
				else if ((state & ControlStateEnum.Focused) != 0)
				{
					foreColor = SystemColors.HighlightText;
					btnBackColor = SystemColors.Highlight;
				}
				else if (Utils.IsColorEmpty(foreColor)) { foreColor = SystemColors.WindowText; }

				if ((state & ControlStateEnum.Focused) != 0)
				{
					dc.FillRect(textBounds, btnBackColor);
					dc.DrawFocusRect(textBounds);
				}
				dc.DrawText(s, textBounds, f, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
			}
		}

		protected override void DrawButton(IntPtr handle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color backColor,
				Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			// A default button gets an extra outer frame, and the regular frame is drawn one pixel
			// inside it.
			if ((state & ControlStateEnum.Default) != 0)
			{
				dc.FrameRect(bounds, SystemColors.WindowFrame);
				bounds.Inflate(-1, -1);
			}

			if (Utils.IsColorEmpty(backColor))
				dc.Rectangle(bounds, SystemColors.WindowFrame, SystemColors.ButtonFace);
			else
				dc.Rectangle(bounds, SystemColors.WindowFrame, backColor);
			// The frame plus one pixel of padding: 75x23 becomes 71x19, or 69x17 for a default
			// button.
			bounds.Inflate(-2, -2);

			if ((state & ControlStateEnum.Focused) != 0) dc.DrawFocusRect(bounds);
			// The focus rectangle is already drawn, so Pushed shifts only the text one pixel down
			// and right.
			if ((state & ControlStateEnum.Pushed) != 0) bounds.Offset(1, 1);

			if (Utils.IsColorEmpty(foreColor)) foreColor = COLOR_BTNTEXT;

			if ((state & ControlStateEnum.Disabled) != 0)
			{
				dc.DrawDisabledText(s, bounds, f, TextFormatFlags.WordBreak | ContentAlignmentToDT(textAlign));
			}
			else
			{
				dc.DrawText(s, bounds, f, foreColor, TextFormatFlags.WordBreak | ContentAlignmentToDT(textAlign));
			}
		}

		protected override void DrawCheckBoxText(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			if ((state & ControlStateEnum.Disabled) != 0)
			{
				dc.DrawDisabledText(s, bounds, f, TextFormatFlags.WordBreak | ContentAlignmentToDT(textAlign));
			}
			else
			{
				if (Utils.IsColorEmpty(foreColor)) foreColor = COLOR_BTNTEXT;
				dc.DrawText(s, bounds, f, foreColor, TextFormatFlags.WordBreak | ContentAlignmentToDT(textAlign));
			}
		}

		protected override void DrawCheckBoxCheck(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			// The frame uses the outer pixel, and the fill and check mark use the inner area.
			dc.FrameRect(bounds, SystemColors.WindowFrame);
			bounds.Inflate(-1, -1);

			Color backColor, checkColor;
			// Branch order sets priority: Disabled, then Indeterminate, then Pushed. Indeterminate
			// draws the same mark as Checked, in ButtonShadow on ButtonHighlight.
			if ((state & ControlStateEnum.Disabled) != 0)
			{
				backColor = SystemColors.ButtonFace;
				checkColor = SystemColors.ButtonShadow;
			}
			else if ((state & ControlStateEnum.Indeterminate) != 0)
			{
				backColor = SystemColors.ButtonHighlight;
				checkColor = SystemColors.ButtonShadow;
			}
			else if ((state & ControlStateEnum.Pushed) != 0)
			{
				backColor = SystemColors.ButtonFace;
				checkColor = SystemColors.WindowText;
			}
			else
			{
				backColor = SystemColors.Window;
				checkColor = SystemColors.WindowText;
			}
			dc.FillRect(bounds, backColor);
			if ((state & ControlStateEnum.Checked) != 0 || (state & ControlStateEnum.Indeterminate) != 0)
				dc.DrawCheck(bounds, checkColor);
		}

		protected override void DrawRadioButtonText(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state, Color foreColor, string s, Font f, ContentAlignment textAlign)
		{
			if ((state & ControlStateEnum.Disabled) != 0)
				dc.DrawDisabledText(s, bounds, f, TextFormatFlags.WordBreak | ContentAlignmentToDT(textAlign));
			else
			{
				if (Utils.IsColorEmpty(foreColor)) foreColor = COLOR_BTNTEXT;
				dc.DrawText(s, bounds, f, foreColor, TextFormatFlags.WordBreak | ContentAlignmentToDT(textAlign));
			}
		}

		protected override void DrawRadioButtonCheck(IntPtr controlHandle, GraphicsUtils.GdiDc dc, Rectangle bounds, ControlStateEnum state)
		{
			// The circle is inset 1 pixel and the dot 3 more, so a 13x13 box gives an 11x11 circle
			// and a 5x5 dot.
			bounds.Inflate(-1, -1);
			Color backColor;
			if ((state & ControlStateEnum.Disabled) != 0)
			{
				backColor = SystemColors.ButtonFace;
			}
			else if ((state & ControlStateEnum.Pushed) != 0)
			{
				backColor = SystemColors.ButtonFace;
			}
			else
			{
				backColor = SystemColors.Window;
			}
			dc.Ellipse(bounds, SystemColors.WindowText, backColor);

			bounds.Inflate(-3, -3);
			if ((state & ControlStateEnum.Checked) != 0)
				dc.Ellipse(bounds, SystemColors.WindowText, SystemColors.WindowText);
		}
	}
}
