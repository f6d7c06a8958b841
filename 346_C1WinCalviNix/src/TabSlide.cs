/*
 * A panel that slides a docking tab page into view from the edge where the owner's dock sits, and
 * hides it when the mouse moves away. The owner positions the hidden window with Prepare, then
 * shows it with SlideShowAnimate or SlideShow, which start a half-second timer. Each tick checks
 * focus and mouse position and may call SlideClose, which hands the actual hiding back to the
 * owner's SlideHide. Visible labels are hidden while AnimateWindow runs and restored afterwards. A
 * mouse press on the splitter strip, found by hit testing, starts a resize drag, while resizing
 * the parent or hiding the owner forces a close.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Slide show panel
	/// </summary>
	internal class TabSlide : Panel, IDocking
	{
		private C1DockingTab _owner;
		private Timer _mousetimer;
		/// <summary>
		/// Slide state kept apart from Visible; Prepare sets it true only for the duration of its
		/// SetWindowPos call.
		/// </summary>
		private bool _isVisible = false;
		/// <summary>
		/// Edge of the splitter strip under the mouse, set during WM_NCHITTEST; None means the
		/// mouse is off the strip and a mouse press does not start a resize.
		/// </summary>
		private AnchorStyles _direction = AnchorStyles.None;
		/// <summary>
		/// Remembered so the SizeChanged handler can be removed from the previous parent when the
		/// panel is reparented.
		/// </summary>
		private Control _oldParent = null;

		#region IDocking Members

		bool IDocking.Docking
		{
			get {return true;}
		}

		CalviNixDock IDocking.MasterDock
		{
			get {return MasterDock;}
		}

		#endregion

		/// <summary>
		/// Maps each label hidden by SaveLabels to its earlier Visible value, so RestoreLabels can
		/// put it back.
		/// </summary>
		Hashtable _labels = new Hashtable();

		public TabSlide(C1DockingTab owner)
		{
			SetStyle(ControlStyles.Selectable, false);
			this.TabStop = false;
			_owner = owner;
			Size = new Size(0, 0);
			_mousetimer = new Timer();
			_mousetimer.Interval = 500;
			_mousetimer.Tick += new EventHandler(_mousetimer_Tick);
			_owner.VisibleChanged += new EventHandler(_owner_VisibleChanged);
		}

		private void _owner_VisibleChanged(object sender, EventArgs e)
		{
			// Hiding the owner closes the panel with force, skipping page validation.
			if(!_owner.Visible)
				SlideClose(true);
		}

		public CalviNixDock MasterDock
		{
			// Null when the owner's parent is not a CalviNixDock; DisplayRectangle and
			// SlideShowAnimate read its Dock without a check.
			get {return (_owner.Parent as CalviNixDock);}
		}

		internal C1DockingTabPage GetPage()
		{
			if (this.Controls.Count != 0)
				return this.Controls[0] as C1DockingTabPage;
			return null;
		}

		public void Prepare(Point l, Size s)
		{
			// Setting Visible first lets the handle be used, then SWP_HIDEWINDOW moves, sizes and
			// hides the window in one call, ready for the slide animation.
			Visible = true;
			_isVisible = true;
			C1.Util.Win.Win32.SetWindowPos(Handle, IntPtr.Zero, l.X, l.Y, s.Width, s.Height, C1.Util.Win.Win32.SWP_HIDEWINDOW);
			_isVisible = false;
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				// Trims a 2 px raised border, plus the splitter width on the edge facing the
				// content. For a Left dock with a 200x300 base rectangle at 0,0 and a splitter of
				// 4: X=0, Y=2, width 200-2-4=194, height 298.
				Rectangle drect = base.DisplayRectangle;
				int swidth = _owner.SplitterWidth;
				int rd = 2; //raised decorator
				drect.Width -= rd;
				drect.Height -= rd;
				switch(MasterDock.Dock)
				{
					case DockStyle.Left: drect.Y += rd; drect.Width -= swidth; break;
					case DockStyle.Right: drect.Y += rd; drect.X += swidth + rd; drect.Width -= swidth; break;
					case DockStyle.Top: case DockStyle.Fill: drect.X += rd; drect.Height -= swidth; break;
					case DockStyle.Bottom: drect.Y += swidth + rd; drect.X += rd; drect.Height -= swidth; break;
				}
				return drect;
			}
		}

		public bool IsVisible
		{
			get {return _isVisible;}
		}

		public void SlideShowAnimate()
		{
			// The slide runs away from the docked edge, so a Left dock slides left to right.
			uint animateFlag = Win32.AW_ACTIVATE | Win32.AW_SLIDE;
			switch(MasterDock.Dock)
			{
				case DockStyle.Left: animateFlag |= Win32.AW_HOR_POSITIVE; break;
				case DockStyle.Top: case DockStyle.Fill: animateFlag |= Win32.AW_VER_POSITIVE; break;
				case DockStyle.Right: animateFlag |= Win32.AW_HOR_NEGATIVE; break;
				case DockStyle.Bottom: animateFlag |= Win32.AW_VER_NEGATIVE; break;
			}
			// Labels are hidden for the length of the animation and restored straight after it.
			_labels.Clear();
			SaveLabels(this);
			Win32.AnimateWindow(Handle, 200, animateFlag);
			RestoreLabels();
			_isVisible = true;
			Visible = true;
			Invalidate(true);
			_mousetimer.Start();
		}

		/// <summary>
		/// Hides the panel with a slide animation.
		/// </summary>
		public void SlideHideAnimate()
		{
			// The hide animation is skipped when the panel is being disposed, has no parent, or
			// its owner is not in a CalviNixDock.
			if(this.Disposing || this.Parent == null || MasterDock == null)
				return;

			_mousetimer.Stop();
			uint animateFlag = Win32.AW_SLIDE | Win32.AW_HIDE;
			switch(MasterDock.Dock)
			{
				case DockStyle.Left: animateFlag |= Win32.AW_HOR_NEGATIVE; break;
				case DockStyle.Top: case DockStyle.Fill: animateFlag |= Win32.AW_VER_NEGATIVE; break;
				case DockStyle.Right: animateFlag |= Win32.AW_HOR_POSITIVE; break;
				case DockStyle.Bottom: animateFlag |= Win32.AW_VER_POSITIVE; break;
			}
			_labels.Clear();
			SaveLabels(this);
			if (XPTheme.Available)
			{
				StringBuilder sb = new StringBuilder(512);
				XPTheme.GetCurrentThemeName(sb, sb.Capacity, null, 0, null, 0);
				string theme = System.IO.Path.GetFileName(sb.ToString());
				// Under the aero theme the hide animation is shortened to 100 ms and the parent is
				// repainted after it.
				if (String.Equals("aero.msstyles", theme, StringComparison.OrdinalIgnoreCase))
				{
					Win32.AnimateWindow(Handle, 100, animateFlag);
					Parent.Refresh();
				}
				else
					Win32.AnimateWindow(Handle, 200, animateFlag);
			}
			else
				Win32.AnimateWindow(Handle, 200, animateFlag);
			RestoreLabels();
			_isVisible = false;
			Visible = false;
		}

		public void SlideShow()
		{
			Visible = true;
			_isVisible = true;
			_mousetimer.Start();
		}

		public void SlideHide()
		{
			Visible = false;
			_isVisible = false;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// LButton|Back has the same value as Keys.Tab, so these match Ctrl+Tab (next) and
			// Ctrl+Shift+Tab (previous).
			bool isNext = (keyData == (Keys.LButton | Keys.Back | Keys.Control));
			bool isPrev = (keyData == (Keys.LButton | Keys.Back | Keys.Shift | Keys.Control));
			if (isNext || isPrev)
			{
				_owner.OnCtrlTabKey(isNext);
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		private void _mousetimer_Tick(object sender, EventArgs e)
		{
			// The timer stops while the panel holds focus; OnLeave and OnMouseLeave start it
			// again.
			if(this.Disposing || this.ContainsFocus || this.IsDisposed)
			{
				_mousetimer.Stop();
				return;
			}

			// While a splitter drag is in progress with the left button down, the panel stays
			// open.
			if(C1DockingTab.Resizing && Control.MouseButtons == MouseButtons.Left)
				return;

			Point mp = Control.MousePosition;
			if (IsRibbonFocused())
				return;

			// The panel closes only when the mouse is outside both its client area and the owner's
			// active slide button, and closing still depends on the page validating.
			if(!this.ClientRectangle.Contains(this.PointToClient(mp))
				&& !_owner.ActiveSlideButton.Contains(_owner.PointToClient(mp)))
			{
				SlideClose(false);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			Rectangle rect = ClientRectangle;
			if(rect.IsEmpty || _owner == null || _owner.Parent == null)
				return;
			_owner.Renderer.DrawTabSlide(_owner, e.Graphics, rect, MasterDock.Dock);}

		protected override void WndProc(ref Message m)
		{
			if(_owner == null || _owner.Parent == null)
			{
				base.WndProc (ref m);
				return;
			}

			if(m.Msg == Win32.WM_NCHITTEST)
			{
				// The base result is computed first and kept; the code below only records which
				// splitter edge the point is on. For a Left dock 200 wide with splitter 4, X from
				// 196 to 200 gives Right.
				base.WndProc (ref m);
				Point mp = this.PointToClient(MessageHandler.PointFromDword(m.LParam));
				Rectangle rect = ClientRectangle;
				int swidth = _owner.SplitterWidth;
				_direction = AnchorStyles.None;
				switch(MasterDock.Dock)
				{
					case DockStyle.Left: 
						if(mp.X >= rect.Right - swidth && mp.X <= rect.Right)
						{
							_direction = AnchorStyles.Right;
							return;
						}
						break;
					case DockStyle.Top: case DockStyle.Fill:
						if(mp.Y >= rect.Bottom - swidth && mp.Y <= rect.Bottom)
						{
							_direction = AnchorStyles.Bottom;
							return;
						}
						break;
					case DockStyle.Right: 
						if(mp.X >= rect.Left && mp.X <= rect.Left + swidth)
						{
							_direction = AnchorStyles.Left;
							return;
						}
						break;
					case DockStyle.Bottom: 
						if(mp.Y >= rect.Top && mp.Y <= rect.Top + swidth)
						{
							_direction = AnchorStyles.Top;
							return;
						}
						break;
				}
				return;
			}
			base.WndProc (ref m);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			if(Controls.Count > 0)
			{
				PerformLayout();
				Controls[0].Invalidate();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Both handlers are removed before base.Dispose so that no tick or resize can reach a
			// panel that is being disposed.
			if(_mousetimer != null)
				_mousetimer.Tick -= new EventHandler(_mousetimer_Tick);
			if(Parent != null)
				Parent.SizeChanged -= new EventHandler(ParentFormResize);
			base.Dispose (disposing);
			if(_mousetimer != null)
				_mousetimer.Stop();
			if(disposing)
			{
				if(_mousetimer != null)
				{
					_mousetimer.Dispose();
					_mousetimer = null;
				}
				if(_owner != null)
				{
					_owner.VisibleChanged -= new EventHandler(_owner_VisibleChanged);
					_owner = null;
				}
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			this._mousetimer.Start ();
			base.OnLeave (e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			// Moves the SizeChanged subscription from the old parent to the new one, so only the
			// current parent's resize closes the panel.
			if(_oldParent != null)
				_oldParent.SizeChanged -= new EventHandler(ParentFormResize);
			if(Parent != null)
				Parent.SizeChanged += new EventHandler(ParentFormResize);
			_oldParent = Parent;
		}

		/// <summary>
		/// Without force, the close is abandoned when the owner's active page fails validation. The
		/// owner is asked to hide the panel only while it is slid open.
		/// </summary>
		internal void SlideClose(bool force)
		{
			if(this.Disposing)
				return;
			if (!force && !_owner.ValidateActivePage())
				return;
			_mousetimer.Stop();
			if(!this.Disposing && _isVisible)
				_owner.SlideHide(true, force);
		}

		private void ParentFormResize(object sender, EventArgs e)
		{
			SlideClose(true);
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// A press on the splitter strip starts the resize drag.
			if(_direction != AnchorStyles.None)
				StartResizing();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			switch(_direction)
			{
				// A horizontal splitter cursor for the top and bottom edges, a vertical one for
				// the side edges.
				case AnchorStyles.Bottom: case AnchorStyles.Top:
					Cursor.Current = Cursors.HSplit;
					break;
				case AnchorStyles.Left: case AnchorStyles.Right:
					Cursor.Current = Cursors.VSplit;
					break;
				default:
					Cursor.Current = this.Cursor;
					break;
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// The timer is restarted only when focus is inside the panel, since a tick stops it
			// while the panel holds focus.
			if(this.ContainsFocus)
				_mousetimer.Start();
			Cursor.Current = Cursors.Default;
			base.OnMouseLeave(e);
		}

		private void StartResizing()
		{
			// Resizing is shared static state that the timer tick reads to keep the panel open
			// during the drag.
			C1DockingTab.Resizing = true;
			C1DockingTab.TabSplitter.ShowSplitter(this, _owner.SplitterWidth, _direction, true);
		}

		private void SaveLabels(Control container)
		{
			// Pages whose tab is hidden are skipped along with all their children.
			if(container is C1DockingTabPage && ((C1DockingTabPage)container).TabVisible == false)
				return;

			for(int i=0;i<container.Controls.Count;i++)
			{
				Control ctl = container.Controls[i];
				
				// Only visible labels are recorded and hidden; other controls that have children
				// are searched recursively.
				if(ctl is Label && ctl.Visible )
				{
					this._labels.Add (ctl, ctl.Visible );
					ctl.Visible = false;
				}
				else if(ctl.Controls.Count > 0)
					SaveLabels(ctl);
			}
		}
		
		private void RestoreLabels()
		{
			foreach(DictionaryEntry de in _labels)
				((Control)de.Key).Visible = (bool)de.Value;
		}

        private bool IsRibbonFocused ()
        {
            // Keeps the panel open when a control in the nearest container, whose type name
            // contains C1Ribbon, holds focus. It is also kept open when such a control exists and
            // no other child of that container holds focus.
            Control p = this;
            // get nearest container control (form or user control):
            do { p = p.Parent; } while (p != null && !(p is IContainerControl));
            if (p == null) return false;
            Control pp = p as Control;
            bool ribbon = false, other = false;
            foreach (Control c in pp.Controls)
            {
                string n = c.GetType().Name;
                if (n.Contains("C1Ribbon"))
                {
                    if (c.ContainsFocus) 
                        return true;
                    ribbon = true;
                }
                else if (c.ContainsFocus)
                    other = true;
            }
            if(ribbon && !other)
                return true;
            return false;
        }

    }
}
