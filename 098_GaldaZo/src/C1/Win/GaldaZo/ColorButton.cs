/*
 * Paints a button whose face is either a solid fill of CustomColor or, when that color is empty or
 * transparent, a small swatch followed by a caption. A ButtonState flags field records mouse-over
 * and focus. The mouse enter and leave overrides set and clear the mouse-over bit, and IsChecked
 * toggles the focus bit. Every real change to the state or the color invalidates the control, so
 * OnPaint redraws from the current flags. It picks border colors by priority: disabled first, then
 * mouse-over, then focused.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class ColorButton : Button
	{
		private static readonly Color FocusedBorderColorLow = Color.FromArgb(197, 197, 197);
		private static readonly Color FocusedBorderColorTop = Color.FromArgb(239, 72, 16);
		private static readonly Color FocusedBorderColorBottom = Color.FromArgb(255, 226, 148);
		private static readonly Color MouseOverBorderColorTop = Color.FromArgb(242, 148, 54);
		private static readonly Color MouseOverBorderColorBottom = Color.FromArgb(255, 226, 148);
		private static readonly Color DisabledBorderColorTop = SystemColors.ControlDark;
		private static readonly Color DisabledBorderColorBottom = SystemColors.ControlLight;
		private const int colorBoxSize = 14;
		private const int padding = 4;
		//
		private ButtonState _state;
		private Color _bgColor;
		/// <summary>
		/// Setting the same color again skips the repaint. An empty or transparent value switches
		/// painting to the swatch-and-caption layout.
		/// </summary>
		internal Color CustomColor
		{
			get { return _bgColor; }
			set
			{
				if (_bgColor == value) return;
				_bgColor = value;
				//
				Invalidate();
			}
		}
		internal ButtonState State
		{
			get { return _state; }
			set
			{
				if (_state == value) return;
				_state = value;
				//
				Invalidate();
			}
		}
		/// <summary>
		/// Checked is stored as the Focused bit of State, so a checked button gets the focused
		/// border colors unless the mouse is over it.
		/// </summary>
		internal bool IsChecked
		{
			get { return (_state & ButtonState.Focused) != 0 ? true : false; }
			set { if (value) State |= ButtonState.Focused; else State &= ~ButtonState.Focused; }
		}
		//
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The default outer border is black for the swatch layout and light gray for a solid
			// fill. With no second color, only this single one-pixel border is drawn.
			Color colorLowBorder = this.CustomColor == Color.Empty || this.CustomColor == Color.Transparent ? Color.Black : FocusedBorderColorLow;
			Color colorTopBorder = Color.Empty;
			Color textColor = this.ForeColor;
			if (!this.Enabled)
			{
				colorLowBorder = DisabledBorderColorTop;
				colorTopBorder = DisabledBorderColorBottom;
				textColor = SystemColors.GrayText;
			}
			else if ((this._state & ButtonState.MouseOver) != 0)
			{
				colorLowBorder = MouseOverBorderColorTop;
				colorTopBorder = MouseOverBorderColorBottom;
			}
			else if ((this._state & ButtonState.Focused) != 0)
			{
				colorLowBorder = FocusedBorderColorTop;
				colorTopBorder = FocusedBorderColorBottom;
			}
			//
			Rectangle r = this.ClientRectangle;
			Rectangle inner = r;
			using (Pen pen = new Pen(colorLowBorder))
			{
				pe.Graphics.DrawRectangle(pen, inner.X, inner.Y, inner.Width - 1, inner.Height - 1);
			}
			// Each drawn border shrinks the inner area by one pixel per side, so two borders on a
			// 40x22 button leave a 36x18 fill area.
			inner.Inflate(-1, -1);
			if (colorTopBorder != Color.Empty)
			{
				using (Pen pen = new Pen(colorTopBorder))
				{
					pe.Graphics.DrawRectangle(pen, inner.X, inner.Y, inner.Width - 1, inner.Height - 1);
				}
				inner.Inflate(-1, -1);
			}
			if (this.CustomColor == Color.Transparent || this.CustomColor == Color.Empty)
			{
				Rectangle colorBox = new Rectangle();
				// The swatch is centered vertically: for a 22-pixel-high button its top is (22 -
				// 14) / 2 = 4, and the caption starts at 4 + 14 + 4 = 22.
				colorBox.Y = r.Top + (r.Height - ColorButton.colorBoxSize) / 2;
				colorBox.Height = ColorButton.colorBoxSize;
				colorBox.X = r.Left + ColorButton.padding;
				colorBox.Width = ColorButton.colorBoxSize;
				Rectangle textRect = new Rectangle();
				textRect.X = colorBox.Right + ColorButton.padding;
				textRect.Y = inner.Y;
				textRect.Width = inner.Right - colorBox.Right - ColorButton.padding;
				textRect.Height = inner.Height;
				// An empty or transparent BackColor is replaced by the parent's background so the
				// fill stays opaque.
				if (this.BackColor == Color.Transparent || this.BackColor.IsEmpty)
				{
					using (SolidBrush brush = new SolidBrush(this.Parent.BackColor))
						pe.Graphics.FillRectangle(brush, inner);
				}
				else
				{
					using (SolidBrush brush = new SolidBrush(this.BackColor))
						pe.Graphics.FillRectangle(brush, inner);
				}
				BorderMetrics.DrawColorBox(pe.Graphics, this.CustomColor, true, colorBox);
				string text = this.Text;
				// With no Text, the caption falls back to a transparent or automatic label
				// matching the color.
				if (String.IsNullOrEmpty(text))
				{
					if (this.CustomColor == Color.Transparent) text = StringHelper.Transparent;
					else if (this.CustomColor.IsEmpty) text = StringHelper.AutomaticColor;
				}
				TextRenderer.DrawText(pe.Graphics, text, this.Font, textRect, textColor, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
			}
			else
				using (SolidBrush brush = new SolidBrush(this._bgColor))
					pe.Graphics.FillRectangle(brush, inner);
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			this.State |= ButtonState.MouseOver;
			base.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			this.State &= ~ButtonState.MouseOver;
			base.OnMouseLeave(e);
		}
	}
}
