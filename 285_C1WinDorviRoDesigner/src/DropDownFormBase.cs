/*
 * Form that paints its own caption bar, with an optional icon, a title and a close box, for use as
 * a drop-down. A subclass adds its controls, sets CloserVisible or IconVisible, calls SetCaption,
 * then calls AdjustDropDownControls to grow the form and push the controls below the caption.
 * Mouse moves track whether the pointer is over the close box and repaint only that box when this
 * changes. A click on the box raises OnDeactivate, which a subclass can treat as a request to
 * close.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.DorviRo.Designer
{
    /// <summary>
    /// <see cref="Form"/> which is ok to display as a drop-down control.
    /// </summary>
    internal class DropDownFormBase : Form
    {
		private bool _closeButtonHasMouse = false;
		private bool _withCloser = false;
		private bool _withIcon = false;

		/// <summary>
		/// Caption bar height in pixels; the close box is 14x14.
		/// </summary>
		private int _captionHeight = 17;
		private Size _bsz = new Size(14, 14);

		#region PanelForm properties
		
		protected bool CloserVisible
		{
			get { return _withCloser; }
			set { _withCloser = value; }
		}

		protected bool IconVisible
		{
			get { return _withIcon; }
			set { _withIcon = value; }
		}

		protected void AdjustDropDownControls()
		{
			// With neither flag set the closer is switched on, so the caption is always painted
			// and the mouse code is always active.
			if (!_withIcon && !_withCloser)
				_withCloser = true;

			FormBorderStyle = FormBorderStyle.None;
			// add to the size to accomodate caption
			this.Size = new Size(this.Width, this.Height + _captionHeight + 2);
			// move down just-added controls
			foreach(Control c in this.Controls)
			{
				int x = ((c.Location.X == 0) ? 1 : 0); // move slightly to right if touching the left border
				// Each control moves down by the caption height plus one, and the form grows by
				// the same amount, so this runs once after the controls are added; a second call
				// would shift everything again.
				c.Location = new Point(c.Location.X + x, c.Location.Y + _captionHeight + 1);
			}
		}

		protected void SetCaption(string caption)
		{
			if (caption != null)
			{
				// Mnemonic ampersands are dropped and text from the first colon on is cut, so
				// "&Line color:" becomes "Line color"; a colon at position 0 is kept.
				string strCaption = caption.Replace("&", "");
				if (strCaption.IndexOf(':') > 0)
				{
					this.Text = strCaption.Substring(0, strCaption.IndexOf(':'));
				}
				else
				{
					this.Text = strCaption;
				}
			}
		}
		#endregion

		#region paint code for PanelForm
		/// <summary>
		/// Close box at the right edge, vertically centred in the caption: on a form 200 wide it
		/// sits at (184, 1) with size 14x14.
		/// </summary>
		private Rectangle _headerRect
		{
			get 
			{
				return new Rectangle(
					new Point(Width - _bsz.Width - 2, (_captionHeight - _bsz.Height)/2), 
					_bsz);
			}
		}

		private Color HiliteColor(Color color, float percent)
		{
			// Adds the same offset to R, G and B, clamped to 0..255, and keeps alpha; 40 percent
			// gives 102, so (10, 36, 106) becomes (112, 138, 208).
			int c = (int)(255f * percent/100f);
			int a = color.A;
			int r = Math.Min(255, Math.Max(0, color.R + c));
			int g = Math.Min(255, Math.Max(0, color.G + c));
			int b = Math.Min(255, Math.Max(0, color.B + c));
			return Color.FromArgb(a, r, g, b);
		}

		/// <summary>
		/// Draw diagonal lines as an X
		/// </summary>
		private void DrawCross(Graphics graphics, int x, int y, Brush brush)
		{
			// Insets 4 px, then 7 rows of 2x1 dots on both diagonals form an X 8 px wide and 7
			// tall.
			x += 4; y += 4;
			for (int i = 0; i < 7; i++)
			{
				graphics.FillRectangle(brush, x + i, y + i, 2, 1);
				graphics.FillRectangle(brush, x + 6 - i, y + i, 2, 1);
			}
		}
		
		/// <summary>
		/// Draw button at top of form
		/// </summary>
		private void DrawCloseNormal(Graphics g)
		{
			Rectangle rc = _headerRect;
			g.FillRectangle(SystemBrushes.ActiveCaption, rc);
			g.DrawRectangle(SystemPens.ActiveCaption, rc);
			DrawCross(g, rc.X, rc.Y, SystemBrushes.ActiveCaptionText);
		}

		/// <summary>
		/// Draw button at top of form if mouse over
		/// </summary>
		private void DrawCloseOver(Graphics g)
		{
			Rectangle rc = _headerRect;
			using (SolidBrush br = new SolidBrush(HiliteColor(SystemColors.ActiveCaption, 40f)))
			{
				g.FillRectangle(br, rc);
			}
			g.DrawRectangle(SystemPens.ButtonFace, rc);
			DrawCross(g, rc.X, rc.Y, SystemBrushes.ControlText);
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_withCloser || _withIcon)
			{
				Graphics g = e.Graphics;

				// While hovered, only the close box is drawn, because OnMouseMove invalidates just
				// that area; the rest of the caption keeps its earlier paint.
				if (!_closeButtonHasMouse)
				{
					// caption area
					g.DrawRectangle(Pens.Black, new Rectangle(new Point(0), new Size(Width - 1, Height - 1)));
					g.FillRectangle(SystemBrushes.ActiveCaption, new Rectangle(new Point(0), new Size(Width, _captionHeight)));
					if (_withIcon)
					{
						g.DrawIcon(Icon, new Rectangle(new Point(1, 1), new Size(20, 20)));
					}
					if (Text != null && Text.Length > 0)
					{
						Font f = null;
						f = SystemFonts.CaptionFont;
						SizeF sz = g.MeasureString(Text, f);
						// The title starts at x 24 when the icon is shown, else at 2, and is
						// centred vertically in the caption.
						g.DrawString(Text, 
							f, 
							SystemBrushes.ActiveCaptionText, 
							new PointF((_withIcon) ? 24 : 2, (_captionHeight - sz.Height) / 2));
					}
					// close button
					DrawCloseNormal(g);
				}
			
				if (_closeButtonHasMouse)
				{
					DrawCloseOver(g);
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (_withCloser || _withIcon)
			{
				Rectangle rc = _headerRect;
				// Repaints only when the hover state flips, not on every move.
				if (rc.Contains(new Point(e.X, e.Y)) != _closeButtonHasMouse)
				{
					_closeButtonHasMouse = !_closeButtonHasMouse;

					// Mark area as dirty, forcing a paint event. Otherwise remaining area won't be repainted.
					rc = new Rectangle(rc.Location, new Size(rc.Width + 1, rc.Height + 1));
					// The area grows by one pixel because DrawRectangle paints the right and
					// bottom edges one pixel outside the rectangle.
					Invalidate(rc);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_withCloser || _withIcon)
			{
				if (e.Clicks > 0)
				{
					// Refreshes the hover state for the release point before testing it, in case
					// no move event arrived there.
					OnMouseMove(e);
					if (_closeButtonHasMouse)
					{
						// A click on the close box goes through the deactivation path; PanelForm
						// closes itself in its override.
						OnDeactivate(new EventArgs());
					}
				}
			}
		}
    }
}
