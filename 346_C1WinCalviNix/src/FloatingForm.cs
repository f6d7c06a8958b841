/*
 * Hosts one child control in a borderless window owned by a master form, and paints a caption
 * strip and thin borders around it for a toolbar child. A left press on the caption or a border
 * sets a state that later mouse moves act on. Moving passes the control and cursor point to the
 * dock, which may take the control away. Sizing re-measures a toolbar child and snaps the form to
 * the result. Layout sizes the form to its child and rebuilds the hit rectangles, and a polling
 * timer hides or shows the form as focus moves between the master and related windows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class FloatingForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Form _masterForm;
		internal CalviNixDock _commandDock;
		private Rectangle _caption = Rectangle.Empty;
		private Rectangle _borderLeft = Rectangle.Empty;
		private Rectangle _borderTop = Rectangle.Empty;
		private Rectangle _borderRight = Rectangle.Empty;
		private Rectangle _borderBottom = Rectangle.Empty;
		/// <summary>
		/// Recomputed by SetCaptionHeight on each layout that has a child; 8 holds only until the
		/// first such layout.
		/// </summary>
		private int _captionHeight = 8;
		private int _borderWidth = 3;
		private const int _captionPadding = 2;
		/// <summary>
		/// Point within the form where the left button went down; a move subtracts it so the
		/// grabbed point stays under the cursor.
		/// </summary>
		private Point _captureOffset = Point.Empty;
		/// <summary>
		/// Size set ahead of the next layout; empty means OnLayout computes it from the child, and
		/// OnLayout resets it to empty after use.
		/// </summary>
		private Size _desiredSize = Size.Empty;

		internal enum State
		{
			Initializing,
			None,
			Moving,
			SizingLeft,
			SizingTop,
			SizingRight,
			SizingBottom
		}

		private State _state = State.None;
		/// <summary>
		/// Re-entry counter: while above zero, OnLayout and OnPaint return at once; raised around
		/// child layout and around control add and remove.
		/// </summary>
		private int _updatingLayout = 0;
		private C1Timer _timer;
		/// <summary>
		/// Set through OnContentSetVisible; when false, the first two timer checks fail, and only
		/// the parent form, customizer or tab dragger checks can keep the form shown.
		/// </summary>
		private bool _contentVisible = true;

		public FloatingForm(System.Windows.Forms.Form masterForm, Point pscreen, CalviNixDock commandDock)
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			_commandDock = commandDock;

			// Starts empty; the first layout with a child gives the form its real size.
			this.Size = Size.Empty;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			BackColor = commandDock.BackColor;
			Location = pscreen;

			this._masterForm = masterForm;
			// Being owned keeps the form above the master and lists it in the master's OwnedForms.
			_masterForm.AddOwnedForm(this);

			_state = State.None;

			// Polls focus so the form's visibility follows the master; see _timerEventHandler.
			_timer = new C1Timer();
			_timer.Interval = 100;
			_timer.Tick += new EventHandler(_timerEventHandler);
			_timer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			// Guarded on _masterForm so the timer is stopped once; a null master afterwards makes
			// WndProc and the timer handler pass through.
			if (_masterForm != null)
			{
				_timer.Stop();
				_masterForm = null;
			}
			base.Dispose(disposing);
		}

		public void StartMouseMove()
		{
			_state = State.Moving;
			// Capture keeps mouse messages coming to this form while the cursor is outside it
			// during the drag.
			Capture = true;
			Cursor = Cursors.SizeAll;
		}

		public void StopMouseOp()
		{
			// Does nothing when no operation is active, so OnMouseUp can call it after a plain
			// click.
			if (_state != State.None)
			{
				_state = State.None;
				_captureOffset = Point.Empty;
				Cursor = Cursors.Default;
				Capture = false;
			}
		}

		public System.Windows.Forms.Form MasterForm
		{
			get { return _masterForm; }
		}

		public CalviNixDock MasterDock
		{
			get { return _commandDock; }
		}

		public Rectangle FloatClientRect()
		{
			// Client area less one border width on each axis, at the origin; a 200 by 60 client
			// gives 0, 0, 197, 57.
			return new Rectangle(0, 0, ClientRectangle.Width - _borderWidth, ClientRectangle.Height - _borderWidth);
		}

		public void OnContentSetVisible(bool value)
		{
			_contentVisible = value;
		}

		/// <summary>
		/// Hides Form.Show so the window appears without taking activation from the master; a
		/// failing native call is ignored.
		/// </summary>
		public new void Show()
		{
			try
			{
				// SW_SHOWNOACTIVATE
				Win32.ShowWindow(Handle, 4);
			}
			catch { }

			// Leaves an Initializing state once the window has been shown.
			if (_state == State.Initializing)
				_state = State.None;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// Returns during re-entrant layout, such as the layout raised by setting Size below or
			// by CalcDesiredSize.
			if (_updatingLayout > 0)
				return;

			_updatingLayout++;

			if (this.Controls.Count >= 1)
			{
				System.Windows.Forms.Control c = this.Controls[0];
				// Measures the child's text on a screen device context with the shared caption
				// format, limited to 2048 pixels wide, to size the caption strip.
				Graphics hwg = Graphics.FromHwnd(IntPtr.Zero);
				SizeF sz = hwg.MeasureString(c.Text,
					Font,
					2048,
					s_captionFormat);
				SetCaptionHeight(sz, hwg);
				hwg.Dispose();

				if (_state == State.Initializing)
					Size = Size.Empty;
				// Places the child inside the left border and below the caption.
				c.Location = new Point(_borderWidth, _borderWidth + _captionHeight);

				// A size set beforehand wins; otherwise the child's own size plus the frame is
				// used, and the field is then cleared so the next layout recomputes.
				if (_desiredSize == Size.Empty)
					CalcDesiredSize();

				if (Size != _desiredSize)
				{
					Size = _desiredSize;
					this.Invalidate();
				}
				_desiredSize = Size.Empty;
			}

			// Hit rectangles for the mouse handlers, rebuilt from the current size; borders
			// overlap at the corners, where left and top are tested before right and bottom.
			_caption = new Rectangle(
				_borderWidth,
				_borderWidth,
				this.Width - _borderWidth * 2,
				_captionHeight);
			_borderLeft = new Rectangle(0, 0, _borderWidth, Bounds.Height);
			_borderTop = new Rectangle(0, 0, Bounds.Width, _borderWidth);
			_borderRight = new Rectangle(Bounds.Width - _borderWidth, 0, _borderWidth, Bounds.Height);
			_borderBottom = new Rectangle(0, Bounds.Height - _borderWidth, Bounds.Width, _borderWidth);

			_updatingLayout--;
		}

		private void CalcDesiredSize()
		{
			if (this.Controls.Count == 0)
			{
				_desiredSize = Size.Empty;
				return;
			}

			// Lays out the child first so its Size is current; the raised counter makes layout
			// events reaching this form meanwhile return early.
			_updatingLayout++;
			this.Controls[0].PerformLayout();
			_updatingLayout--;

			// A 100 by 24 child with a caption of 17 and borders of 3 gives 106 by 47.
			_desiredSize = this.Controls[0].Size;
			_desiredSize.Width += _borderWidth * 2;
			_desiredSize.Height += _captionHeight + _borderWidth * 2;
		}

		/// <summary>
		/// True when any form owned by the master is a customizer, which keeps the floating form
		/// shown while that customizer is open.
		/// </summary>
		private bool ActiveCustomizer()
		{
			if (_masterForm == null)
				return false;
			foreach (Form fr in _masterForm.OwnedForms)
			{
				if (fr is C1CustomizerForm)
					return true;
			}
			return false;
		}

		protected override void WndProc(ref Message m)
		{
			// After Dispose there is no master, so every message goes straight to the base
			// handler.
			if (_masterForm == null)
			{
				base.WndProc (ref m);
				return;
			}
			switch (m.Msg)
			{
				case 0x0006: // WM_ACTIVATE
					{
						if (m.HWnd == this.Handle)
						{
							m.Result = (IntPtr)3;
							// When the tested activation bits are set, the master, or its MDI
							// parent for an MDI child, is sent WM_NCACTIVATE with wParam 1 so its
							// frame stays drawn as active, instead of default activation.
							if (((int)m.WParam & 0x1111) != 0)
							{
								// WM_NCACTIVATE
								if (_masterForm.IsMdiChild && _masterForm.MdiParent != null)
									Win32.SendMessage(_masterForm.MdiParent.Handle, 0x0086, 1, 0);
								else
									Win32.SendMessage(_masterForm.Handle, 0x0086, 1, 0);
							}
							else
								base.WndProc(ref m);
						}
						else
							base.WndProc(ref m);
					}
					break;
				case 0x0021: // WM_MOUSEACTIVATE
					{
						// Clicks on this window do not activate it, so the master stays the active
						// form.
						if (m.HWnd == this.Handle)
						{
							// MA_NOACTIVATE
							m.Result = (IntPtr)3;
						}
						else
							base.WndProc(ref m);
					}
					break;
				default:
					base.WndProc (ref m);
					break;
			}
		}

		/// <summary>
		/// Tries the checks below in order until one succeeds, then hides or shows the form only
		/// when its visibility must change.
		/// </summary>
		private void _timerEventHandler(System.Object sender, System.EventArgs e)
		{
			if (_masterForm == null)
				return;

			// First check: content visible, master not minimized, and focus in the master or in
			// this form.
			bool isCurrentActive = _contentVisible && (_masterForm.ContainsFocus || this.ContainsFocus)
				&& _masterForm.WindowState != FormWindowState.Minimized;
			// Focus in a form owned by this one also counts, still gated by content visibility.
			if (!isCurrentActive && OwnedForms.Length > 0)
			{
				for (int i = 0; i < OwnedForms.Length; i++)
				{
					if (this.OwnedForms[i].ContainsFocus)
					{
						isCurrentActive = _contentVisible;
						break;
					}
				}
			}
			// For a master hosted inside another control that is not an MDI client, focus anywhere
			// in the enclosing form counts; this and the later checks ignore content visibility.
			if (!isCurrentActive && _masterForm.Parent != null && !(_masterForm.Parent is MdiClient)
				&& _masterForm.Parent.FindForm() != null)
			{
				isCurrentActive = _masterForm.Parent.FindForm().ContainsFocus;
			}
			if (!isCurrentActive)
			{
				isCurrentActive = ActiveCustomizer();
			}
			if (!isCurrentActive)
			{
				// A tab being dragged that belongs to the same master and dock also keeps the form
				// shown.
				DockingTabDragger dragger = Form.ActiveForm as DockingTabDragger;
				if (dragger != null && dragger.ContainsFocus
					&& dragger.Owner == _masterForm && dragger.MasterDock == _commandDock)
					isCurrentActive = true;
			}

			if (this.Visible)
			{
				if (!isCurrentActive)
				{
					this.Hide();
				}
			}
			else
			{
				if (isCurrentActive)
				{
					// Calls the non-activating Show above, not Form.Show.
					Show();
				}
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			// The raised counter makes OnLayout and OnPaint return while the base handler runs.
			_updatingLayout++;
			base.OnControlAdded (e);
			_updatingLayout--;
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			_updatingLayout++;
			base.OnControlRemoved (e);
			_updatingLayout--;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is drawn during layout or without a child, and the frame and caption are
			// drawn only for a toolbar child.
			if (_updatingLayout > 0 || this.Controls.Count == 0)
				return;

			base.OnPaint (e);

			C1ToolBar tb = this.Controls[0] as C1ToolBar;
			if (tb == null)
				return;

			// Frame pen is one pixel thinner than the border: 2 pixels for the default width of 3.
			int h = _borderWidth - 1;
			using (Pen p = new Pen(SystemColors.ControlDarkDark, h))
			{
				e.Graphics.DrawRectangle (p,
					h - 1, h - 1,
					this.Width - h, this.Height - h);
			}

			// Short dark strokes near the four corners, at the inner edge of the top and bottom
			// borders.
			using (Pen p = new Pen(SystemColors.ControlDarkDark))
			{
				e.Graphics.DrawLine(p, 
					_borderWidth - 2, _borderWidth - 1,
					_borderWidth - 1, _borderWidth - 1);
				e.Graphics.DrawLine(p, 
					this.Width - _borderWidth, _borderWidth - 1,
					this.Width - _borderWidth + 1, _borderWidth - 1);
				e.Graphics.DrawLine(p, 
					this.Width - _borderWidth, this.Height - _borderWidth,
					this.Width - _borderWidth + 1, this.Height - _borderWidth);
				e.Graphics.DrawLine(p,
					_borderWidth - 2, this.Height - _borderWidth,
					_borderWidth - 1, this.Height - _borderWidth);
			}

			Rectangle caption = new Rectangle(
				_borderWidth,
				_borderWidth,
				this.Width - _borderWidth * 2,
				_captionHeight);
			bool done = false;
			if (tb != null)
			{
				// The toolbar may paint the caption itself and set Done; otherwise the default
				// caption follows.
				DrawFloatingCaptionEventArgs eb = new DrawFloatingCaptionEventArgs (e.Graphics, caption, done);
				tb.CallDrawFloatingCaption (eb);
				done = eb.Done;
			}

			// Default caption: inactive-caption fill, with the toolbar text inset 2 pixels from
			// each side in the shared caption format.
			if (!done)
			{
				e.Graphics.FillRectangle(
					SystemBrushes.InactiveCaption, caption);

				caption = new Rectangle (
					caption.Left + 2, caption.Top,
					caption.Width - 4, caption.Height);
				using (SolidBrush brush = new SolidBrush(
					SystemColors.InactiveCaptionText))
				{
					e.Graphics.DrawString(tb.Text, Font, brush, caption, s_captionFormat);
				}
			}
		}

		/// <summary>
		/// Shared by OnLayout for measuring and OnPaint for drawing, so the measured caption height
		/// matches the drawn text.
		/// </summary>
		private static StringFormat s_captionFormat;

		static FloatingForm()
		{
			// Cloned so the shared generic format is untouched; mnemonic ampersands are not drawn,
			// and long text stays on one line, ends in an ellipsis and is vertically centered.
			s_captionFormat = (StringFormat)StringFormat.GenericDefault.Clone();
			s_captionFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			s_captionFormat.Trimming = StringTrimming.EllipsisCharacter;
			s_captionFormat.FormatFlags |=
				StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
			s_captionFormat.Alignment = StringAlignment.Near;
			s_captionFormat.LineAlignment = StringAlignment.Center;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			switch (_state)
			{
				// With no operation active, only the cursor changes to show which border is under
				// the pointer.
				case State.None:
					if (_borderLeft.Contains(e.X, e.Y))
						Cursor = Cursors.SizeWE;
					else if (_borderTop.Contains (e.X, e.Y))
						Cursor = Cursors.SizeNS;
					else if (_borderRight.Contains (e.X, e.Y))
						Cursor = Cursors.SizeWE;
					else if (_borderBottom.Contains (e.X, e.Y))
						Cursor = Cursors.SizeNS;
					else
						Cursor = Cursors.Default;
					break;
				case State.Moving:
					Point np = PointToScreen (new Point (e.X, e.Y));
					// The dock gets each cursor point and may move the control elsewhere; once the
					// control's parent is no longer this form, the move stops.
					if (_commandDock != null && this.Controls.Count > 0)
					{
						Control ctrl = this.Controls[0];
						_commandDock.DockOrFloatChild(ctrl, np);
						if (!ReferenceEquals(ctrl.Parent, this))
							return;
					}
					// Grabbed at 40, 5 with the cursor at screen 500, 300, the form goes to 460,
					// 295.
					np.Offset (-_captureOffset.X, -_captureOffset.Y);
					Location = np;
					break;
				default:
					OnMouseSize (e);
					break;
			}
		}

		/// <summary>
		/// Builds trial bounds from the cursor for the active border, moving one edge and trading
		/// the same amount between width and height. For a toolbar child, the bar then measures
		/// itself in that space, and the result applies only if it differs from the current bounds
		/// by at least the minimum button size.
		/// </summary>
		private void OnMouseSize (MouseEventArgs e)
		{
			Point screenPt = PointToScreen (new Point (e.X, e.Y));
			Rectangle changed = this.Bounds;
			int diff = 0;
			switch (_state)
			{
				case State.SizingLeft:
					diff = this.Left - screenPt.X;
					changed = new Rectangle (
						screenPt.X,
						this.Top,
						this.Width + diff,
						this.Height - diff);
					break;
				case State.SizingTop:
					diff = this.Top - screenPt.Y;
					changed = new Rectangle (
						this.Left,
						screenPt.Y,
						this.Width - diff,
						this.Height + diff);
					break;
				case State.SizingRight:
					// With Right at 300 and the cursor at 320, diff is 20: width grows by 20 and
					// height shrinks by 20.
					diff = screenPt.X - this.Right;
					changed.Size = new Size (
						this.Width + diff,
						this.Height - diff);
					break;
				case State.SizingBottom:
					diff = screenPt.Y - this.Bottom;
					changed.Size = new Size (
						this.Width - diff,
						this.Height + diff);
					break;
			}

			C1ToolBar tb = this.Controls[0] as C1ToolBar;
			// Drags smaller than the minimum button size on both axes leave the form unchanged.
			if (tb != null
				&& SizeDiff (changed, tb.MinButtonSize))
			{
				Rectangle old = changed;
				Rectangle avail = CalcAvailRect (changed, tb.MinButtonSize);
				Size desired = ((ToolBarAddIn)((IBarInternal)tb).BarAddIn).MeasureBar (avail);
				// MeasureBar returns the bar's own size, so the caption and borders are added
				// back.
				desired.Width += _borderWidth * 2;
				desired.Height += _captionHeight + _borderWidth * 2;
				changed.Size = desired;
				switch (_state)
				{
					case State.SizingLeft:
						// Left and top sizing keep the opposite edge in place, so only the dragged
						// side moves.
						changed.X = old.Right - changed.Width;
						break;
					case State.SizingTop:
						changed.Y = old.Bottom - changed.Height;
						break;
				}
				// Checked again because the measured size may land back near the current bounds.
				if (SizeDiff (changed, tb.MinButtonSize))
				{
					this.Bounds = changed;
					this.Invalidate();
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			if (e.Button == MouseButtons.Left)
			{
				// The caption is tested before the borders; a press elsewhere leaves the state at
				// None.
				if (_caption.Contains(e.X, e.Y))
					StartMouseMove();
				else if (_borderLeft.Contains (e.X, e.Y))
				{
					_state = State.SizingLeft;
					Capture = true;
					Cursor = Cursors.SizeWE;
				}
				else if (_borderTop.Contains (e.X, e.Y))
				{
					_state = State.SizingTop;
					Capture = true;
					Cursor = Cursors.SizeNS;
				}
				else if (_borderRight.Contains (e.X, e.Y))
				{
					_state = State.SizingRight;
					Capture = true;
					Cursor = Cursors.SizeWE;
				}
				else if (_borderBottom.Contains (e.X, e.Y))
				{
					_state = State.SizingBottom;
					Capture = true;
					Cursor = Cursors.SizeNS;
				}
				// Recorded for any left press, though only a caption move reads it.
				_captureOffset = new Point(e.X, e.Y);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Ends any move or resize before the base handler raises MouseUp.
			StopMouseOp();
			base.OnMouseUp (e);
		}

		/// <summary>
		/// True when newrect differs from the current bounds by at least diff in width or height;
		/// with bounds 200 by 50, a 205 by 50 rect and diff 8 gives false.
		/// </summary>
		private bool SizeDiff (Rectangle newrect, int diff)
		{
			if (newrect != this.Bounds)
			{
				if (Math.Abs (newrect.Width - this.Bounds.Width) >= diff ||
					Math.Abs (newrect.Height - this.Bounds.Height) >= diff)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called from OnLayout only when a child exists; text height 13.6 truncates to 13 and adds
		/// 2 padding above and below for 17, which a toolbar child may replace through its measure
		/// event.
		/// </summary>
		private void SetCaptionHeight (SizeF s, Graphics g)
		{
			_captionHeight = (int)s.Height + _captionPadding * 2;
			C1ToolBar tb = this.Controls[0] as C1ToolBar;
			if (tb != null)
			{
				int h = _captionHeight;
				MeasureFloatingCaptionEventArgs eb
					= new MeasureFloatingCaptionEventArgs (g, h);
				tb.CallMeasureFloatingCaption (eb);

				_captionHeight = eb.Height;
			}
		}

		/// <summary>
		/// Space left for the bar inside trial bounds, placed at the origin; 150 by 60 with caption
		/// 17 and borders 3 gives 144 by 37. An axis at or below mins falls back to the full
		/// current bounds on that axis.
		/// </summary>
		private Rectangle CalcAvailRect (Rectangle changed, int mins)
		{
			Rectangle avail = changed;
			avail.Width -= _borderWidth * 2;
			avail.Height -= _captionHeight + _borderWidth * 2;
			if (avail.Width <= mins)
				avail.Width = this.Bounds.Width;
			if (avail.Height <= mins)
				avail.Height = this.Bounds.Height;
			avail.Location = new Point (0, 0);
			return avail;
		}
	}
}
