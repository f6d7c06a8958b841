/*
 * Turns a form into a borderless popup that paints its own caption strip, black outline, optional
 * icon, title and a close box at the caption's right end. A subclass sets the caption and border
 * flags, then calls ApplyBorderlessLayout once its child controls exist, so that they are pushed
 * below the painted caption. OnMouseMove tracks whether the pointer is over the close box and
 * repaints only that box. A mouse release over the box raises Deactivate, which a subclass can
 * answer by closing.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace C1.Win.VeldeRix.Designer
{
	/// <summary>
	/// Form displaying borderless popup border with custom caption.
	/// </summary>
	internal class CaptionedForm : Form
	{
		#region Fields
		/// <summary>
		/// Caption strip height in pixels, shared by layout, painting and hit testing of the close
		/// box.
		/// </summary>
		private int _captionHeight = 17;
		private Size _buttonBoxSize = new Size(14, 14);
		/// <summary>
		/// True while the pointer is over the close box; only OnMouseMove changes it.
		/// </summary>
		private bool _hotTracking = false;
		private bool _showCaption;
		private bool _showBorder;
		#endregion

		#region Initialization and setting owner form
		public CaptionedForm() { }

		protected bool CaptionActive()
		{
			return _showCaption;
		}

		protected void SetCaptionActive(bool value)
		{
			_showCaption = value;
		}

		/// <summary>
		/// Hides Form.ShowIcon; the flag it reports decides whether OnPaint draws the icon and
		/// indents the title.
		/// </summary>
		protected new bool ShowIcon()
		{
			return _showBorder;
		}

		protected void SetShowIcon(bool value)
		{
			_showBorder = value;
		}

		/// <summary>
		/// If neither flag is set, the caption is forced on so something is painted. With the
		/// 17-pixel caption the form grows by 19 pixels and a child at (0, 0) moves to (1, 18).
		/// Each call shifts the children again, so call it once, after they are added.
		/// </summary>
		protected void ApplyBorderlessLayout()
		{
			if (!_showCaption && !_showBorder)
				_showCaption = true;
			this.FormBorderStyle = FormBorderStyle.None;
			Size = new System.Drawing.Size(Width, Height + _captionHeight + 2);
			foreach (Control ctl in this.Controls)
				ctl.Location = new Point(ctl.Location.X + (ctl.Location.X == 0 ? 1 : 0), ctl.Location.Y + _captionHeight + 1);
		}

		/// <summary>
		/// Removes every '&amp;' and keeps the part before the first ':', so "&amp;Back Color:"
		/// becomes "Back Color". A colon at index 0 is kept, and null leaves Text unchanged.
		/// </summary>
		protected void SetTitle(string text)
		{
			if (text != null)
			{
				string s = text.Replace("&", "");
				if (s.IndexOf(':') > 0)
				{
					this.Text = s.Substring(0, s.IndexOf(':'));
				}
				else
				{
					this.Text = s;
				}
			}
		}
		#endregion

		#region Painting
		/// <summary>
		/// For a form 200 pixels wide this gives a 14x14 box at (184, 1), centred vertically in the
		/// 17-pixel caption.
		/// </summary>
		private Rectangle ButtonBoxRect
		{
			get
			{
				return new Rectangle(
					new Point(Width - _buttonBoxSize.Width - 2, (_captionHeight - _buttonBoxSize.Height) / 2), _buttonBoxSize);
			}
		}

		/// <summary>
		/// Adds the same offset to each channel, clamped to 0..255, and keeps alpha; 40 percent
		/// adds 102, so a channel of 200 becomes 255.
		/// </summary>
		private Color ColorAdd(Color color, float percent)
		{
			int d = (int)(255 * percent / 100f);
			int r = Math.Min(255, Math.Max(0, color.R + d));
			int g = Math.Min(255, Math.Max(0, color.G + d));
			int b = Math.Min(255, Math.Max(0, color.B + d));
			return Color.FromArgb(color.A, r, g, b);
		}

		/// <summary>
		/// Draws an X as two diagonals of seven 2x1 dashes, inset 4 pixels, covering 8x7 pixels
		/// inside the box.
		/// </summary>
		private void DrawButtonPic(Graphics g, int x, int y, Brush brush)
		{
			x += 4;
			y += 4;
			for (int i = 0; i < 7; i++)
			{
				g.FillRectangle(brush, new Rectangle(x + i, y + i, 2, 1));
				g.FillRectangle(brush, new Rectangle(x + 6 - i, y + i, 2, 1));
			}
		}

		private void DrawInactiveButton(Graphics g)
		{
			RectangleF buttonRect = this.ButtonBoxRect;
			g.FillRectangle(SystemBrushes.ActiveCaption, buttonRect);
			g.DrawRectangle(SystemPens.ActiveCaption, buttonRect.X, buttonRect.Y, buttonRect.Width, buttonRect.Height);
			this.DrawButtonPic(g, (int)buttonRect.X, (int)buttonRect.Y, SystemBrushes.ActiveCaptionText);
		}

		private void DrawHotTrackButton(Graphics g)
		{
			RectangleF buttonRect = this.ButtonBoxRect;
			using (SolidBrush brush = new SolidBrush(ColorAdd(SystemColors.ActiveCaption, 40f)))
				g.FillRectangle(brush, buttonRect);
			g.DrawRectangle(SystemPens.ButtonFace, buttonRect.X, buttonRect.Y, buttonRect.Width, buttonRect.Height);
			this.DrawButtonPic(g, (int)buttonRect.X, (int)buttonRect.Y, SystemBrushes.ControlText);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_showCaption || _showBorder)
			{
				Graphics g = e.Graphics;
				// While hot, only the box is redrawn, because OnMouseMove invalidates just that
				// area; the rest of the caption keeps its earlier paint.
				if (!_hotTracking)
				{
					g.DrawRectangle(Pens.Black, new Rectangle(
						new Point(0), new Size(Width - 1, Height - 1)));
					g.FillRectangle(SystemBrushes.ActiveCaption, new Rectangle(new Point(0, 0), new Size(Width, _captionHeight)));
					if (this._showBorder)
						g.DrawIcon(Icon, new Rectangle(new Point(1, 1), new Size(20, 20)));

					if (Text != null && Text.Length > 0)
					{
						Font font = null;
						font = SystemFonts.CaptionFont;
						SizeF textSize = g.MeasureString(Text, font);
						// The title starts at 24 when the 20-pixel icon is drawn, else at 2, and
						// is centred vertically in the caption.
						PointF textPoint = new PointF(_showBorder ? 24 : 2, (_captionHeight - textSize.Height) / 2);
						g.DrawString(this.Text, font, SystemBrushes.ActiveCaptionText, textPoint);
					}
					DrawInactiveButton(g);
				}
				if (_hotTracking)
					DrawHotTrackButton(g);
			}
		}
		#endregion

		#region Mouse event handling
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_showCaption || _showBorder)
			{
				Rectangle bbr = ButtonBoxRect;
				if (bbr.Contains(new Point(e.X, e.Y)) != _hotTracking)
				{
					_hotTracking = !_hotTracking;
					// DrawRectangle covers one pixel past width and height, so the invalidated
					// area grows by one to repaint the whole outline.
					bbr = new Rectangle(bbr.Location, new Size(bbr.Width + 1, bbr.Height + 1));
					this.Invalidate(bbr);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_showCaption || _showBorder)
			{
				if (e.Clicks > 0)
				{
					// Refreshes the hot state for the release point before testing it.
					OnMouseMove(e);
					// Releasing over the close box raises Deactivate, which ColorPickerForm
					// handles by closing.
					if (_hotTracking)
						OnDeactivate(new EventArgs());
				}
			}
		}
		#endregion
	}
}
