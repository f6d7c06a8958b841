using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Form that can draw its own caption bar with a close icon.
	/// </summary>
	internal class CaptionedForm: System.Windows.Forms.Form
	{
		#region Constructors
		/// <summary>
		/// Constructs new support window.
		/// </summary>
		public CaptionedForm()
		{
		}

		#endregion

		#region Captioning
		private int captionHeight = SystemInformation.CaptionHeight;
		private Size iconSize = new Size(16, 16);

		private Rectangle CloseIconRect
		{
			get
			{
				// The close icon is right-aligned with a 2-pixel margin and centred vertically in
				// the caption bar.
				Point p = new Point(this.Width - iconSize.Width - 2, (captionHeight - iconSize.Height) / 2);
				return new Rectangle(p, iconSize);
			}
		}

		protected bool isPopupWindow = false;
		protected bool isPopupControl = false;


		protected bool GetUseCaptionBar(){ return isPopupWindow; }

		protected void SetUseCaptionBar(bool b){ isPopupWindow = b; }

		protected bool GetShowIcon(){ return isPopupControl; }

		protected void SetShowIcon(bool b){ isPopupControl = b; }

		/// <summary>
		/// Lighten or darken a specified color.
		/// </summary>
		/// <param name="color">The color to adjust. </param>
		/// <param name="percent">The percentage by which to lighten or dar</param>
		/// <remarks>Value parameter specifies the percentage by which the color is lightened or darkened.
		/// If value is negative, the color is darkened.</remarks>
		private Color Adjust(Color color, float percent)
		{
			// The percentage is a fraction of the full 0-255 range, so 40 adds 102 to each
			// channel, which is then clamped to 255; alpha is kept.
			int offset = (int)(255 * percent / 100);
			int red = Math.Min(255, Math.Max(0, color.R + offset));
			int grn = Math.Min(255, Math.Max(0, color.G + offset));
			int blu = Math.Min(255, Math.Max(0, color.B + offset));

			return Color.FromArgb(color.A, red, grn, blu);
		}

		private void DrawCloseIcon(Graphics g, int x, int y, Brush brush)
		{
			x += 4; // icon form 9.0 in version is 16x16px. We must remove border and work with 8x8.
			y += 4; // get indent from rectangle start position.
			// Seven steps of 2x1 pixel blocks along both diagonals draw an X about 8 pixels
			// square, inset 4 pixels into the icon rectangle.
			for (int z=0; z<7; z+=1)
			{
				g.FillRectangle(brush, new Rectangle(x+z, y+z, 2, 1));
				g.FillRectangle(brush, new Rectangle(x+6-z, y+z, 2, 1));
			}
		}

		private void DrawCloseIcon(Graphics g)
		{
			Rectangle p = CloseIconRect;
			g.FillRectangle(SystemBrushes.ActiveCaption, p);
			using (Pen bp = new Pen(SystemColors.ActiveCaption))
				g.DrawRectangle(bp, p);
			
			DrawCloseIcon(g, p.X, p.Y, SystemBrushes.ActiveCaptionText);
		}

		private void DrawCloseIconHover(Graphics g)
		{
			Rectangle p = CloseIconRect;
			using (SolidBrush sb = new SolidBrush(Adjust(SystemColors.ActiveCaption, 40)))
				g.FillRectangle(sb, p);

			using (Pen bp = new Pen(SystemColors.Control))
				g.DrawRectangle(bp, p);

			DrawCloseIcon(g, p.X, p.Y, SystemBrushes.ControlText);
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (isPopupWindow || isPopupControl)
			{
				Graphics g = e.Graphics;
				// While hovering, only the icon area is repainted, because OnMouseMove invalidates
				// just that rectangle.
				if (hover == false)
				{
					// draw border
					g.DrawRectangle(Pens.Black,
						new Rectangle(new Point(0, 0), new Size(Width - 1, Height - 1)));
					// draw background
					g.FillRectangle(SystemBrushes.ActiveCaption,
						new Rectangle(new Point(0, 0), new Size(Width, captionHeight)));

					if (this.isPopupControl)
						g.DrawIcon(this.Icon, new Rectangle(new Point(1, 1), new Size(20, 20)));

					// draw caption
					if (Text != null && Text.Length > 0)
					{
						Font boldFont = null;
						// The bold font is created on every paint and disposed once the text is
						// drawn.
						boldFont = new Font(Font, FontStyle.Bold);
						SizeF textSize = g.MeasureString(this.Text, boldFont);
						PointF p = new PointF(
							isPopupControl ? 24 : 2,
							(captionHeight - textSize.Height) / 2);

						g.DrawString(this.Text, boldFont, SystemBrushes.ActiveCaptionText, p);
						// cleanup
						boldFont.Dispose();
					}
					DrawCloseIcon(g);
				}
				if (hover == true)
				{
					DrawCloseIconHover(g);
				}
			}
		}
		#endregion

		bool hover = false;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (isPopupWindow || isPopupControl)
			{
				Rectangle iconRect = CloseIconRect;
				bool iconHover = iconRect.Contains(new Point(e.X, e.Y));
				if (iconHover != hover)
				{
					hover = !hover;
					// The rectangle is grown by one pixel because DrawRectangle paints one pixel
					// past its width and height.
					iconRect = new Rectangle(iconRect.Location, new Size(iconRect.Width + 1, iconRect.Height + 1));
					this.Invalidate(iconRect);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if (isPopupWindow || isPopupControl)
			{
				if(e.Clicks>0)
				{
					// We must update hover'ing state
					OnMouseMove(e);
					if (hover == true)
					{
						// Clicking the icon goes through the deactivate path, so a DropDownForm
						// closes under the same CanClose rule.
						OnDeactivate(new EventArgs());
					}
				}
			}
		}

		#region Internal members

		/// <summary>
		/// Switches the window to its own caption bar and moves the controls below it.
		/// </summary>
		protected void ApplyCaptionLayout()
		{
			if (!isPopupControl)
				isPopupWindow = true;

			this.FormBorderStyle = FormBorderStyle.None;
			// The height grows by the caption bar, a 2-pixel border and a line of text; the width
			// is unchanged.
			this.Size = new Size(
				Width, Height + captionHeight + 2 + FontHeight);
			foreach (Control c in Controls)
			{
				// Controls at the left edge move right by one pixel so the drawn black border is
				// not covered.
				int t = (c.Location.X == 0) ? 1 : 0;
				c.Location = new Point(
					c.Location.X + t, c.Location.Y + captionHeight + 1);
			}
		}

		/// <summary>
		/// Sets modal window caption.
		/// </summary>
		/// <param name="text">Caption text.</param>
		protected void SetCaptionText(string text)
		{
			if (text != null)
			{
				string tmpText = text.Replace("&", "");
				// Only a colon after the first character truncates the text; a leading colon is
				// kept.
				if (tmpText.IndexOf(':') > 0)
				{
					this.Text = tmpText.Substring(0, tmpText.IndexOf(':'));
				}
				else
				{
					this.Text = tmpText;
				}
			}
		}
		#endregion		
	}
}
