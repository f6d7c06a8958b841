/*
 * Draws a temporary resize bar over a form and turns a drag of that bar into new bounds for the
 * control it was attached to. Attach places the bar along one edge of the parent's client area,
 * adds it to the parent's form and captures the mouse. OnMouseMove then moves the bar along one
 * axis, clamped to intersectPanel with a 50-pixel margin. On mouse up, Hide records the bar's last
 * screen rectangle in sourcePanel and detaches the bar, and FinalizeAdorn turns that rectangle
 * into new bounds for ctrlTo, so Hide must run first.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix {
	/// <summary>
	/// Splitter bar dragged to resize an auto-hidden docking tab panel.
	/// </summary>
    internal partial class SplitterGrip : System.Windows.Forms.Control
	{
        /// <summary>
        /// ctrlTo, widthTo and regionTo hold the target of the current drag from Attach until
        /// FinalizeAdorn.
        /// </summary>
        private Control ctrlTo = null;
        private bool isHor = false;
        private int widthTo = SPLITTER_WIDTH;
        private C1DockingTab.SplitterEdge regionTo = C1DockingTab.SplitterEdge.Outside;
		/// <summary>
		/// Screen rectangle of the bar when it was last hidden; Empty means there is no drag to
		/// apply.
		/// </summary>
		private Rectangle sourcePanel = Rectangle.Empty;
		private Rectangle intersectPanel = Rectangle.Empty;
		const int INFRA_MARGIN_WIDTH = 50;
		const int SPLITTER_WIDTH = 3;
	
		public SplitterGrip()
		{
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            this.SetStyle(ControlStyles.Selectable, false);
			this.Bounds = Rectangle.Empty;
			this.BackColor = Color.Transparent;
			this.BackgroundImage = DockingTabRendererBase.ScrollRightBitmap;
            this.Visible = false;
		}

        public void Attach(Control parent, int width, C1DockingTab.SplitterEdge region)
		{
			// Hiding a bar that is still visible ends the previous drag without applying it.
			// Example: for a 200x300 client area, width 4 and the Right edge, the bar is
			// (196,0,4,300) in parent coordinates before conversion.
			if (this.Visible) 
			{
				this.Hide();
			}
			Form form = parent.FindForm();
           this.ctrlTo = parent;
            this.widthTo = width;
            this.regionTo = region;
			Rectangle rect = parent.ClientRectangle;
			switch (this.regionTo) 
			{
                case C1DockingTab.SplitterEdge.Left:
					rect = new Rectangle(rect.X, rect.Y, this.widthTo, rect.Height);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
					this.isHor = false;
					break;
                case C1DockingTab.SplitterEdge.Right:
					rect = new Rectangle(rect.Right - this.widthTo, rect.Y, this.widthTo, rect.Height);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
					this.isHor = false;
					break;
				case C1DockingTab.SplitterEdge.Top:
					rect = new Rectangle(rect.X, rect.Y, rect.Width, this.widthTo);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
					this.isHor = true;
					break;
				case C1DockingTab.SplitterEdge.Bottom:
					// Like the other edges, the Bottom edge places the bar inside the client area,
					// along its bottom.
					rect = new Rectangle(rect.X, rect.Bottom - this.widthTo, rect.Width, this.widthTo);
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
					this.isHor = true;
					break;
			}

			form.Controls.Add(this);
			// The rectangle goes through screen coordinates because the bar lives on the form, not
			// on the parent.
			rect = parent.RectangleToScreen(rect);
			this.Bounds = form.RectangleToClient(rect);
			this.Visible = true;
			this.BringToFront();
            this.SetSourcePane();
			// Mouse capture keeps the moves and the mouse up coming to the bar even when the
			// cursor leaves its bounds.
			this.Capture = true;
		}

		private void Hide() 
		{
			if (this.Visible) 
			{
				// The screen rectangle is read before Parent is cleared, because the conversion
				// needs the parent.
				this.sourcePanel = this.Parent.RectangleToScreen(this.Bounds);
				this.Capture = false;
				this.Visible = false;
				this.Parent = null;
				System.Windows.Forms.Cursor.Current = this.Cursor;
			} 
			else 
			{
				this.sourcePanel = Rectangle.Empty;
			}
		}

		private void FinalizeAdorn() 
		{
			if (this.sourcePanel == Rectangle.Empty) 
			{
				return;
			}
            // Keeps the control's edge opposite the dragged one fixed and moves the dragged edge
            // to the bar. For Left, control bounds spanning X 100 to 300 with the bar dropped at
            // left 150 give X 150 and width 150. The other coordinate and size come from the bar.
            Rectangle controlRect = this.ctrlTo.Bounds;
			Rectangle finalRect = this.ctrlTo.Parent.RectangleToClient(this.sourcePanel);
			switch (this.regionTo) 
			{
				case C1DockingTab.SplitterEdge.Left:
					finalRect = new Rectangle(finalRect.Left, finalRect.Top, controlRect.Right - finalRect.Left, finalRect.Height);
					break;
				case C1DockingTab.SplitterEdge.Right:
					finalRect = new Rectangle(controlRect.Left, finalRect.Top, finalRect.Right - controlRect.Left, finalRect.Height);
					break;
				case C1DockingTab.SplitterEdge.Top:
					finalRect = new Rectangle(finalRect.Left, finalRect.Top, finalRect.Width, controlRect.Bottom - finalRect.Top);
					break;
				case C1DockingTab.SplitterEdge.Bottom:
					finalRect = new Rectangle(finalRect.Left, controlRect.Top, finalRect.Width, finalRect.Bottom - controlRect.Top);
					break;
			}
			this.ctrlTo.Bounds = finalRect;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Zeroing the coordinate along the bar keeps the bar on its line: a horizontal bar
			// keeps its current X and follows only the mouse Y.
			Point pos = new Point(e.X, e.Y);
			if (this.isHor) 
			{
				pos.X = 0;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
			} 
			else 
			{
				pos.Y = 0;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
			}
			pos = this.Parent.PointToClient(this.PointToScreen(pos));
			int margin = SplitterGrip.INFRA_MARGIN_WIDTH;
			// Clamps to intersectPanel with a 50-pixel margin at each end. With Top 0 and Bottom
			// 400, a Y of 20 becomes 50 and a Y of 380 becomes 350.
			if (this.isHor) 
			{
				if (pos.Y < this.intersectPanel.Top + margin) 
				{
					pos.Y = this.intersectPanel.Top + margin;
				} 
				else if (pos.Y > this.intersectPanel.Bottom - margin) 
				{
					pos.Y = this.intersectPanel.Bottom - margin;
				}
			} 
			else 
			{
				if (pos.X < this.intersectPanel.Left + margin) 
				{
					pos.X = this.intersectPanel.Left + margin;
				} 
				else if (pos.X > this.intersectPanel.Right - margin) 
				{
					pos.X = this.intersectPanel.Right - margin;
				}
			}
			this.Location = pos;
			base.OnMouseMove (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.Hide();
			this.FinalizeAdorn();
			base.OnMouseUp (e);
		}
	}
}
