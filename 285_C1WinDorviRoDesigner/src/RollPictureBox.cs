/*
 * Picture box that rolls between a full (Max) rectangle and a small captioned (Min) rectangle,
 * toggled by a button in its top-right corner. Mouse events work out whether the pointer is
 * outside, inside or over that button and repaint when this changes. Painting draws the image, or
 * a border with MinText, and then the button. A click on the button, or anywhere while minimized,
 * moves the control to the other stored rectangle, swaps the border style and raises RollChanged.
 * ScaleCore keeps both stored rectangles in step with form scaling.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.DorviRo.Designer
{
	internal class RollPictureBox : PictureBox
	{
		/// <summary>
		/// An empty rectangle means not yet known; rolling fills the one being left from the
		/// current bounds, but only moves if the target one is set.
		/// </summary>
		private Rectangle m_max = Rectangle.Empty;
		private Rectangle m_min = Rectangle.Empty;
		private State m_state = State.Max;
		private Position m_pos;
		private bool m_rollEnabled = true;
		/// <summary>
		/// Border style to restore on rolling up; while minimized the base style is forced to
		/// FixedSingle.
		/// </summary>
		private BorderStyle m_bs;
		private string m_mintxt;

		public event EventHandler RollChanged;

		private enum State
		{
			Min,
			Max
		}

		private enum Position
		{
			Out,
			In,
			InRollButton
		}

		public RollPictureBox()
		{
		}

		public string MinText
		{
			get { return m_mintxt; }
			set { m_mintxt = value; }
		}

		public Rectangle MaxRectangle
		{
			get { return m_max; }
			set { m_max = value; }
		}

		public Rectangle MinRectangle
		{
			get { return m_min; }
			set { m_min = value; }
		}

		public bool RollEnabled
		{
			get { return m_rollEnabled; }
			set { m_rollEnabled = value; }
		}

		/// <summary>
		/// While minimized, reads and writes touch only the saved style, so the forced single
		/// border stays until rolling up.
		/// </summary>
		public new BorderStyle BorderStyle
		{
			get
			{
				if (m_state == State.Max)
					return base.BorderStyle;
				else
					return m_bs;
			}
			set
			{
				m_bs = value;
				if (m_state == State.Max)
					base.BorderStyle = value;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!m_rollEnabled)
			{
				base.OnPaint(e);
				return;
			}
			
			// Draw border.
			if (m_state == State.Min)
			{
				// When minimized, a solid control-text border is drawn instead of the normal image
				// paint.
				ControlPaint.DrawBorder(e.Graphics, Bounds,
					SystemColors.ControlText, ButtonBorderStyle.Solid);
			}
			else
			{
				base.OnPaint(e);
			}

			Rectangle rc = ClientRectangle;
			// Used to highlight transparent Min images so that
			// the user knows what is being changed when editing.
			if (m_state == State.Min && m_pos != Position.Out)
			{
				e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, rc);
			}

			// The button shows while the pointer is inside, and always when minimized.
			if (m_pos != Position.Out || m_state == State.Min)
			{
				Rectangle rcButton = Rectangle.Empty;

				// When maximized the button is 16x16 with a down arrow; when minimized it spans
				// the minimized height less one, with an up arrow.
				if (m_state == State.Max)
					rcButton = new Rectangle(rc.Right - 16, 0, 16, 16);
				else
					rcButton = new Rectangle(rc.Right - 16, 0, 16, MinRectangle.Height - 1);

				ScrollButton type = (m_state == State.Max) ? ScrollButton.Down : ScrollButton.Up;

				// Drawn pushed while the left button is held over it and checked while merely
				// hovered.
				if (m_pos == Position.InRollButton)
				{
					if ((Control.MouseButtons & MouseButtons.Left) != 0)
						ControlPaint.DrawScrollButton(e.Graphics,
							rcButton, type, ButtonState.Flat | ButtonState.Pushed);
					else
						ControlPaint.DrawScrollButton(e.Graphics,
							rcButton, type, ButtonState.Checked | ButtonState.Flat);
				}
				else
					ControlPaint.DrawScrollButton(e.Graphics,
						rcButton, type, ButtonState.Flat);
			}

			if (m_state == State.Min)
			{
				StringFormat f = new StringFormat();
				f.Alignment = StringAlignment.Center;
				f.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(m_mintxt, Control.DefaultFont, SystemBrushes.ControlText, rc, f);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			UpdatePosition();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (m_pos == Position.InRollButton)
			{
				Invalidate();
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			UpdatePosition();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			UpdatePosition();
		}

		/// <summary>
		/// When the current location differs from the stored primary rectangle, the current bounds
		/// replace primary, and secondary is bottom-aligned inside them with the current left and
		/// width and its height scaled by the same ratio. E.g. primary height 100, now 150,
		/// secondary height 20: ratio 1.5, so secondary becomes 30 high.
		/// </summary>
		private void ScaleRects(ref Rectangle primary, ref Rectangle secondary)
		{
			if (!primary.IsEmpty && primary.Location != Location && primary.Height > 0)
			{
				RectangleF f = new RectangleF(Left, Top, Width, Height);
				// Ratio of new size to original size of primary.
				float ratio = (float)Height / (float)primary.Height;
				// Scale the secondary rect by same ratio.
				float secondaryScaledHeight = ratio * secondary.Height;
				primary = Rectangle.Round(f);
				f.Y = f.Bottom - secondaryScaledHeight;
				f.Height = secondaryScaledHeight;
				secondary = Rectangle.Round(f);
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// When maximized only the roll button toggles; when minimized a click anywhere rolls
			// up. Other clicks fall through to the normal Click.
			if (m_rollEnabled &&
				(m_pos == Position.InRollButton || m_state == State.Min))
			{
				if (ScaleChildren)
				{
					if (m_state == State.Min)
						ScaleRects(ref m_min, ref m_max);
					else
						ScaleRects(ref m_max, ref m_min);
				}

				if (m_state == State.Min)
					RollUp();
				else
					RollDown();
				OnRollChanged();
			}
			else
				base.OnClick(e);
		}

		protected void RollUp()
		{
			// Rolling up needs a known Max rectangle; the Min rectangle is taken from the current
			// bounds if it was never set.
			if (m_state == State.Min && !m_max.IsEmpty)
			{
				if (m_min.IsEmpty)
					m_min = new Rectangle(Location, Size);

				base.BorderStyle = m_bs;

				Location = m_max.Location;
				Size = m_max.Size;

				m_state = State.Max;

				UpdatePosition();
				Invalidate();
			}
		}

		protected void RollDown()
		{
			if (m_state == State.Max && !m_min.IsEmpty)
			{
				if (m_max.IsEmpty)
					m_max = new Rectangle(Location, Size);

				// Saves the current border so RollUp can restore it, then forces a single border
				// for the minimized look.
				m_bs = base.BorderStyle;
				base.BorderStyle = BorderStyle.FixedSingle;

				Location = m_min.Location;
				Size = m_min.Size;

				m_state = State.Min;

				UpdatePosition();
				Invalidate();
			}
		}

		protected virtual void OnRollChanged()
		{
			if (RollChanged != null)
				RollChanged(this, EventArgs.Empty);
		}

		private void UpdatePosition()
		{
			Position pos = GetPosition();
			// Repaints only on a change of zone, so steady movement inside one zone causes no
			// repaint.
			if (pos != m_pos)
			{
				m_pos = pos;
				Invalidate();
			}
		}

		private Position GetPosition()
		{
			Point pos = Control.MousePosition;
			pos = PointToClient(pos);
			Rectangle rc = ClientRectangle;
			if (rc.Contains(pos)) 
			{
				// The hit area is always the 16x16 corner, even when minimized where the drawn
				// button is taller.
				Rectangle rcButton = new Rectangle(rc.Right - 16, 0, 16, 16);
				if (rcButton.Contains(pos))
					return Position.InRollButton;
				else
					return Position.In;
			}
			return Position.Out;
		}

        /// <summary>
        /// Every coordinate and size of both stored rectangles is multiplied and rounded, e.g. sx
        /// 1.25 turns X 8 and width 100 into 10 and 125.
        /// </summary>
        protected override void ScaleCore(float sx, float sy)
        {
            base.ScaleCore(sx, sy);
            m_min.X = (int)Math.Round(sx * m_min.X); m_min.Width = (int)Math.Round(sx * m_min.Width);
            m_min.Y = (int)Math.Round(sy * m_min.Y); m_min.Height = (int)Math.Round(sy * m_min.Height);
            m_max.X = (int)Math.Round(sx * m_max.X); m_max.Width = (int)Math.Round(sx * m_max.Width); 
            m_max.Y = (int)Math.Round(sy * m_max.Y); m_max.Height = (int)Math.Round(sy * m_max.Height);
        }
	}
}
