using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.VisualStyles
{
	/// <summary>
	/// Draws the combo's text box border, drop-down button and arrow in the Office 2007 look of the
	/// chosen colour scheme. It stood in no part; written from its callers in ComboBoxContainer and C1Combo.
	/// </summary>
	internal class Office2007Renderer
	{
		private Office2007ColorScheme _scheme = Office2007ColorScheme.Blue;

		public Office2007ColorScheme ColorScheme
		{
			get { return _scheme; }
			set { _scheme = value; }
		}

		// the scheme's border, light and dark button colours
		private Color BorderColor
		{
			get
			{
				switch (_scheme)
				{
					case Office2007ColorScheme.Black: return Color.FromArgb(145, 145, 145);
					case Office2007ColorScheme.Silver: return Color.FromArgb(164, 169, 177);
					default: return Color.FromArgb(171, 193, 222);
				}
			}
		}

		private Color HotBorderColor
		{
			get { return Color.FromArgb(255, 189, 105); }
		}

		private void ButtonColors(BtnState state, out Color light, out Color dark)
		{
			switch (state)
			{
				case BtnState.Hover:
					light = Color.FromArgb(255, 251, 220); dark = Color.FromArgb(255, 215, 120); break;
				case BtnState.Pressed:
				case BtnState.DroppedDown:
				case BtnState.Checked:
					light = Color.FromArgb(252, 190, 120); dark = Color.FromArgb(250, 150, 70); break;
				case BtnState.Disabled:
					light = dark = SystemColors.Control; break;
				default:
					switch (_scheme)
					{
						case Office2007ColorScheme.Black:
							light = Color.FromArgb(240, 240, 240); dark = Color.FromArgb(200, 200, 200); break;
						case Office2007ColorScheme.Silver:
							light = Color.FromArgb(246, 247, 249); dark = Color.FromArgb(214, 218, 226); break;
						default:
							light = Color.FromArgb(227, 239, 255); dark = Color.FromArgb(175, 210, 255); break;
					}
					break;
			}
		}

		/// <summary>The text box's back colour in the given state.</summary>
		public Color GetTextBoxBackColor(TxtState state)
		{
			switch (state)
			{
				case TxtState.Disabled:
				case TxtState.Readonly:
					return SystemColors.Control;
				case TxtState.Active:
				case TxtState.Hover:
					return Color.White;
				default:
					return _scheme == Office2007ColorScheme.Blue ? Color.FromArgb(234, 242, 251) : Color.FromArgb(242, 242, 242);
			}
		}

		/// <summary>Draws the border of the combo's client rectangle.</summary>
		public void DrawComboBoxBorder(Graphics g, Rectangle rect, TxtState state)
		{
			using (Pen pen = new Pen(state == TxtState.Hover || state == TxtState.Active ? HotBorderColor : BorderColor))
				g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
		}

		/// <summary>Draws the drop-down button (background, border and arrow).</summary>
		public void DrawComboBoxButton(Graphics g, Rectangle rect, BtnState state)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;
			Color light, dark;
			ButtonColors(state, out light, out dark);
			using (LinearGradientBrush br = new LinearGradientBrush(rect, light, dark, LinearGradientMode.Vertical))
				g.FillRectangle(br, rect);
			using (Pen pen = new Pen(state == BtnState.InActive ? BorderColor : HotBorderColor))
				g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
			DrawButtonArrow(g, rect, true, state);
		}

		/// <summary>Draws the arrow of a button, pointing down or up, centred in rect.</summary>
		public void DrawButtonArrow(Graphics g, Rectangle rect, bool down, BtnState state)
		{
			int cx = rect.X + rect.Width / 2;
			int cy = rect.Y + rect.Height / 2;
			Point[] pts = down
				? new Point[] { new Point(cx - 3, cy - 1), new Point(cx + 4, cy - 1), new Point(cx, cy + 3) }
				: new Point[] { new Point(cx - 3, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 2) };
			Color c = state == BtnState.Disabled ? SystemColors.GrayText : Color.Black;
			using (SolidBrush br = new SolidBrush(c))
				g.FillPolygon(br, pts);
		}
	}
}
