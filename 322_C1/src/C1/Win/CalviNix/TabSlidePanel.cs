using System;
using System.Collections;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	// This is the sliding panel when auto-hide is enabled.
	internal class TabSlidePanel : Panel, IDockSlideHost
	{
		private int animationDisableCount;
		private C1DockingTab dockingTab;
		private Timer pollTimer;
		private bool isShown;
		private Hashtable savedVisibility = new Hashtable();
		private AnchorStyles resizeEdge; // None = not currently resizing
		private Control previousParent;

		bool IDockSlideHost.AllowsAutoHide
		{
			get
			{
				return true;
			}
		}

		CalviNixDock IDockSlideHost.DockHost
		{
			get
			{
				return this.CommandDock;
			}
		}

		public TabSlidePanel(C1DockingTab a)
		{
			this.SetStyle(ControlStyles.Selectable, false);
			TabStop = false;
			dockingTab = a;
			this.Size = new Size(0, 0);
			pollTimer = new Timer();
			pollTimer.Interval = 500;
			pollTimer.Tick += OnPollTimerTick;
			dockingTab.VisibleChanged += OnDockingTabVisibleChanged;
		}

		// Hide the slide panel if the tab is no longer visible.
		private void OnDockingTabVisibleChanged(object a, EventArgs b)
		{
			if (!dockingTab.Visible)
				RequestHide(true);
		}

		public CalviNixDock CommandDock
		{
			get
			{
				return dockingTab.Parent as CalviNixDock;
			}
		}

		internal C1DockingTabPage GetTabPage()
		{
			if (this.Controls.Count != 0)
				return this.Controls[0] as C1DockingTabPage;
			else
				return null;
		}

		public void PlaceWindow(Point a, Size b)
		{
			this.Visible = true;
			isShown = true;
			// Positions and sizes the window while leaving it hidden, so a later AnimateWindow
			// call starts from these bounds; isShown is only true for the duration of the call.
			Win32.SetWindowPos(this.Handle, IntPtr.Zero, a.X, a.Y, b.Width, b.Height, 0x0080u); // SWP_HIDEWINDOW
			isShown = false;
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle r = base.DisplayRectangle;
				// a tab outside a dock slides nothing (Mono lays the panel out as the tab makes it, before it has a parent)
				if (this.CommandDock == null)
					return r;
				// The splitter strip is taken from the side facing the content, and a 2-pixel
				// border from each edge. For example, with a 200x300 Left panel and splitter width
				// 4: X=2, Y=2, Width=200-2-4-2=192, Height=300-2-2=296.
				int splitterWidth = dockingTab.SplitterWidth;
				int borderWidth = 2;						// Border width
				r.Width -= borderWidth;
				r.Height -= borderWidth;
				// Fill is treated like Top, here and in the animation and hit-test code.
				switch (this.CommandDock.Dock)
				{
					case DockStyle.Left:
						r.Y += borderWidth;
						r.Width -= splitterWidth + borderWidth;
						r.X += borderWidth;
						r.Height -= borderWidth;
						break;
					case DockStyle.Right:
						r.Y += borderWidth;
						r.X += splitterWidth + borderWidth;
						r.Width -= splitterWidth + borderWidth;
						r.Height -= borderWidth;
						break;
					case DockStyle.Fill:
					case DockStyle.Top:
						r.X += borderWidth;
						r.Y += borderWidth;
						r.Width -= borderWidth;
						r.Height -= splitterWidth + borderWidth;
						break;
					case DockStyle.Bottom:
						r.Y += splitterWidth + borderWidth;
						r.X += borderWidth;
						r.Width -= borderWidth;
						r.Height -= splitterWidth + borderWidth;
						break;
				}
				return r;
			}
		}

		public bool IsShown
		{
			get
			{
				return isShown;
			}
		}

		public void AnimateShow()
		{
			// Ensure correct swipe direction is used.
			uint dwFlags = Win32.AW_SLIDE | Win32.AW_ACTIVATE;
			// The panel slides away from the edge it is docked to when shown, and toward it when
			// hidden.
			switch (this.CommandDock.Dock)
			{
				case DockStyle.Left:
					dwFlags |= Win32.AW_HOR_POSITIVE;
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					dwFlags |= Win32.AW_VER_POSITIVE;
					break;
				case DockStyle.Right:
					dwFlags |= Win32.AW_HOR_NEGATIVE;
					break;
				case DockStyle.Bottom:
					dwFlags |= Win32.AW_VER_NEGATIVE;
					break;
			}

			// HideLabels adds each label as a new key, so the table must be empty first or a
			// second pass would throw on a duplicate key.
			savedVisibility.Clear();
			HideLabels(this);
			
			// AnimateWindow blocks for the given milliseconds; labels stay hidden until it returns
			// and are then restored.
			Win32.AnimateWindow(this.Handle, 200, dwFlags);
			RestoreLabels();
			isShown = true;
			this.Visible = true;
			// Clear any rendering artifacts that may have been introduced here.
			this.Invalidate(true);
			pollTimer.Start();
		}

		public void AnimateHide()
		{
			// Hiding can be requested during teardown; without a parent or dock there is no
			// direction to slide in.
			if (this.Disposing || this.Parent == null || this.CommandDock == null) return;

			pollTimer.Stop();
			uint dwFlags = Win32.AW_SLIDE | Win32.AW_HIDE;
			
			// Ensure correct swipe direction is used.
			switch (this.CommandDock.Dock)
			{
				case DockStyle.Left:
					dwFlags |= Win32.AW_HOR_NEGATIVE;
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					dwFlags |= Win32.AW_VER_NEGATIVE;
					break;
				case DockStyle.Right:
					dwFlags |= Win32.AW_HOR_POSITIVE;
					break;
				case DockStyle.Bottom:
					dwFlags |= Win32.AW_VER_POSITIVE;
					break;
			}

			savedVisibility.Clear();
			HideLabels(this);

			// With the Aero theme, use a faster animation and repaint the parent to clear any window artifacts.
			if (ThemeHelper.IsThemed && ThemeHelper.IsAeroTheme())
			{
				Win32.AnimateWindow(this.Handle, 100, dwFlags);
				this.Parent.Refresh(); // Force a complete parent form draw to clear any window artifacts.
			}
			else
				Win32.AnimateWindow(this.Handle, 200, dwFlags);

			RestoreLabels();
			isShown = false;
			this.Visible = false;
		}

		public void ShowPanel()
		{
			this.Visible = true;
			isShown = true;
			pollTimer.Start();
		}

		public void HidePanel()
		{
			this.Visible = false;
			isShown = false;
		}

		public void CollapseIfIdle()
		{
			// Collapsing to an empty size is skipped while any Suspend is outstanding.
			if (animationDisableCount == 0)
				this.Size = Size.Empty;
		}

		public void Suspend()
		{
			animationDisableCount ++;
		}

		public void Resume()
		{
			// Calls must pair with Suspend; the panel only collapses when the last one is
			// released, and an unmatched Resume is clamped back to zero.
			if (--animationDisableCount == 0)
				CollapseIfIdle();
			else
				if (animationDisableCount < 0) animationDisableCount = 0;
		}

		protected override bool ProcessCmdKey(ref Message a, Keys b)
		{
			// Ctrl+Tab and Ctrl+Shift+Tab move the selection between the tabs.
			bool fg = b == (Keys.Control | Keys.Tab);
			// Plain Ctrl+Tab moves forward and Ctrl+Shift+Tab moves back; both are consumed here
			// so they never reach the base handler.
			bool fh = b == (Keys.Shift | Keys.Control | Keys.Tab);
			if (fg || fh)
			{
				dockingTab.MoveSelection(fg);
				return true;
			}

			return base.ProcessCmdKey(ref a, b);
		}

		private void OnPollTimerTick(object a, EventArgs b)
		{
			// Stopping while the panel has focus leaves it open until focus leaves; OnLeave and
			// OnMouseLeave start the timer again.
			if (this.Disposing || this.ContainsFocus || this.IsDisposed)
			{
				pollTimer.Stop();
				return;
			}

			// In this case, user is selecting a different tab in the tab strip or dragging
			if (C1DockingTab.GlobalFlag && Control.MouseButtons == MouseButtons.Left) return;

			Point mPos = Control.MousePosition;
			if (IsRibbonFocused()) return;

			// Hide the panel once the mouse has left both the panel and its tab button.
			if (!this.ClientRectangle.Contains(this.PointToClient(mPos)) &&
				!dockingTab.ActiveSlideButtonBounds.Contains(dockingTab.PointToClient(mPos)))
				RequestHide(false);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Rectangle bounds = this.ClientRectangle;
			if (bounds.IsEmpty || dockingTab == null || dockingTab.Parent == null)
				return;

			dockingTab.TabRenderer.DrawTabSlide(dockingTab, e.Graphics, bounds, this.CommandDock.Dock);
		}

		protected override void WndProc(ref Message a)
		{
			// Messages only get default handling once the tab is detached or disposed, because the
			// code below reads CommandDock.Dock.
			if (dockingTab == null || dockingTab.Parent == null)
			{
				base.WndProc(ref a);
				return;
			}

			// Implment resizable slide panel by listening to hit-tests on the panel.
			if (a.Msg == Win32.WM_NCHITTEST)
			{
				// The base hit-test result is kept unchanged; the edge is only recorded here and
				// acted on in OnMouseDown and OnMouseMove.
				base.WndProc(ref a);

				// Determine if cursor is residing on the slide panel resizable boundary.
				Point mPos = this.PointToClient(C1DockingTab.GetPointFromLParam(a.LParam));
				Rectangle bounds = this.ClientRectangle;
				int splitterWidth = dockingTab.SplitterWidth;
				// Reset on every hit-test so the edge only stays set while the cursor is inside
				// the splitter strip of the side facing the content.
				resizeEdge = AnchorStyles.None;
				switch (this.CommandDock.Dock)
				{
					case DockStyle.Left:
						if (mPos.X >= (bounds.Right - splitterWidth) && mPos.X <= bounds.Right)
							resizeEdge = AnchorStyles.Right;
						break;
					case DockStyle.Fill:
					case DockStyle.Top:
						if (mPos.Y >= (bounds.Bottom - splitterWidth) && mPos.Y <= bounds.Bottom)
							resizeEdge = AnchorStyles.Bottom;
						break;
					case DockStyle.Right:
						if (mPos.X >= bounds.Left && mPos.X <= (bounds.Left + splitterWidth))
							resizeEdge = AnchorStyles.Left;
						break;
					case DockStyle.Bottom:
						if (mPos.Y >= bounds.Top && mPos.Y <= (bounds.Top + splitterWidth))
							resizeEdge = AnchorStyles.Top;
						break;
				}
			}
			else
				base.WndProc(ref a);
		}

		protected override void OnResize(System.EventArgs a)
		{
			base.OnResize(a);

			// When panel resizes, we must invalidate its 1st docking tab page, which will invalidate the actual tab contents.
			// This is needed in case its client area is revealed and needs redrawing.
			if (this.Controls.Count > 0)
			{
				this.PerformLayout();
				this.Controls[0].Invalidate();
			}
		}

		protected override void Dispose(bool a)
		{
			// The tick handler is unhooked before base disposal so a pending tick does not run
			// against a disposing control.
			if (pollTimer != null)
				pollTimer.Tick -= OnPollTimerTick;

			if (this.Parent != null)
				this.Parent.SizeChanged -= OnParentSizeChanged;

			base.Dispose(a);

			if (pollTimer != null)
				pollTimer.Stop();

			if (a)
			{
				if (pollTimer != null)
				{
					pollTimer.Dispose();
					pollTimer = null;
				}
				if (dockingTab != null)
				{
					dockingTab.VisibleChanged -= OnDockingTabVisibleChanged;
					dockingTab = null;
				}
			}
		}

		// Ensure that if slide panel does not contain focus on leave, we start this timer, else it
		// wouldn't hide again.
		protected override void OnLeave(EventArgs e)
		{
			pollTimer.Start();
			base.OnLeave(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			// The size handler is moved from the old parent to the new one so a resized parent
			// closes the panel without leaving a stale subscription.
			if (previousParent != null)
				previousParent.SizeChanged -= OnParentSizeChanged;
			if (this.Parent != null)
				this.Parent.SizeChanged += OnParentSizeChanged;
			previousParent = this.Parent;
		}

		internal void RequestHide (bool a)
		{
			// With false the hide is skipped unless the selected page validates; with true it is
			// forced.
			if (this.Disposing || dockingTab == null || (!a && !dockingTab.ValidateSelectedPage())) return;

			if (pollTimer != null) pollTimer.Stop();
			// Only a panel that is currently shown clears the tab selection; the second argument
			// passes the force flag along.
			if (!this.Disposing && isShown) dockingTab.ClearSelection(true, a);
		}

		private void OnParentSizeChanged (object a, EventArgs b)
		{
			RequestHide(true);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// Invoke sliding panel resize if enabled
			if (resizeEdge != AnchorStyles.None)
				BeginResize();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Change cursor to indicate that the slide panel can be resized
			switch (resizeEdge)
			{
				case AnchorStyles.Bottom:
				case AnchorStyles.Top:
					Cursor.Current = Cursors.HSplit;
					break;
				case AnchorStyles.Right:
				case AnchorStyles.Left:
					Cursor.Current = Cursors.VSplit;
					break;
				default:
					Cursor.Current = this.Cursor;
					break;
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// Restarts polling only while focus stays inside the panel, because the tick handler
			// stops as long as it has focus.
			if (this.ContainsFocus)
				pollTimer.Start();
			Cursor.Current = Cursors.Default;
			base.OnMouseLeave(e);
		}

		// This will start the resize operation handled in C1DockingTab, passing this panel as the one to resize.
		private void BeginResize()
		{
			C1DockingTab.GlobalFlag = true;
			C1DockingTab.CurrentThreadSplitter.Attach(this, dockingTab.SplitterWidth, resizeEdge, true);
		}

		// Disables animation of any windowless labels, which have the nasty effect of rendering the control's ancestor background image.
		private void HideLabels(Control a)
		{
			// Skip invisible docking tabs and their children.
			if (a is C1DockingTabPage && ((C1DockingTabPage)a).TabVisible == false)
				return;

			// A visible label is hidden and recorded and its own children are not walked; other
			// containers are searched recursively.
			for (int i = 0; i < a.Controls.Count; i ++)
			{
				Control c = a.Controls[i];
				if (c is Label && c.Visible)
				{
					savedVisibility.Add(c, c.Visible);
					c.Visible = false;					
				}
				else if (c.Controls.Count > 0)
					HideLabels(c);
			}
		}

		// Restores visiiblity.
		private void RestoreLabels()
		{
			foreach (DictionaryEntry dep in savedVisibility)
			{
				((Control)dep.Key).Visible = (bool)dep.Value;
			}
		}

		// Checks whether a ribbon on the containing control has focus, or is there while nothing else has focus.

		const string ms_ribbon = "C1Ribbon";

		private bool IsRibbonFocused ()
		{
			Control parent = this;
			do
			{
				parent = parent.Parent;
			} while (parent != null && !(parent is IContainerControl));
			if (parent == null)
				return false;
			Control ic = parent;

			bool hasR = false, hasOther = false;
			// Only direct children of the nearest IContainerControl ancestor are checked. A ribbon
			// counts as focused when it holds focus, or when it is present and no other child
			// does.
			foreach (Control c in ic.Controls)
			{
				// Matched by type name text, so any type whose name contains this string counts.
				if (c.GetType().Name.Contains(ms_ribbon))
				{
					if (c.ContainsFocus) return true;
					hasR = true;
				}
				else
				{
					if (c.ContainsFocus) hasOther = true;
				}
			}
			if (hasR && !hasOther) return true;

			return false;
		}
	}
}
