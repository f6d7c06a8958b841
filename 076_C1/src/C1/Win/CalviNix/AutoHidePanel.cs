/*
 * Hosts the content of an auto-hidden docking tab in a panel that slides in and out from the edge
 * its CommandDock is docked to, and closes itself when the mouse wanders away. ShowPanel and
 * HidePanel animate with AnimateWindow, hiding visible labels during the animation and restoring
 * them afterwards; ShowAndWatch and HideQuietly switch visibility without animation. The
 * adornerInvalidating flag is the shared shown state: IsShown reports it, and Close checks it
 * before asking the owner tab to change visibility. While the panel is shown, a half-second timer
 * polls the mouse. WndProc records which splitter edge is under the cursor so that a press there
 * hands resizing to the shared drag controller.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using App.Util;

namespace C1.Win.CalviNix 
{
	/// <summary>
	/// Panel that slides an auto-hidden docking tab in and out of view.
	/// </summary>
	internal class AutoHidePanel : System.Windows.Forms.Panel
	{
		#region AutoHidePanel Fields

		/// <summary>
		/// Win32 AnimateWindow flags: the HOR/VER bits choose slide direction, HIDE or ACTIVATE
		/// choose whether the window disappears or appears, and SLIDE asks for a slide rather than
		/// a roll.
		/// </summary>
		private const uint AW_HOR_POSITIVE = 0x00000001;
		private const uint AW_HOR_NEGATIVE = 0x00000002;
		private const uint AW_VER_POSITIVE = 0x00000004;
		private const uint AW_VER_NEGATIVE = 0x00000008;
		private const uint AW_HIDE = 0x00010000;
		private const uint AW_ACTIVATE = 0x00020000;
		private const uint AW_SLIDE = 0x00040000;
		
		private C1DockingTab _tabPage;
		private GuardedTimer timer;
		/// <summary>
		/// Doubles as the shown flag: ShowPanel and ShowAndWatch set it true, HidePanel and
		/// HideQuietly set it false, and IsShown and Close read it.
		/// </summary>
		private bool adornerInvalidating = false;
		/// <summary>
		/// Maps each label hidden for an animation to its prior visibility; it is cleared before
		/// every fill, so Hashtable.Add never meets a key twice.
		/// </summary>
		private Hashtable labelVisibilityState = new Hashtable();
		/// <summary>
		/// Splitter edge under the cursor as found by the last WM_NCHITTEST; it is Outside when the
		/// cursor is not on the resize band.
		/// </summary>
		private C1DockingTab.SplitterEdge adornRegion = C1DockingTab.SplitterEdge.Outside;

		#endregion // AutoHidePanel Fields

		#region AutoHidePanel

		/// <summary>
		/// The panel starts at zero size and cannot be selected, so it takes no tab stop; the timer
		/// is created here but only started by ShowPanel, ShowAndWatch or OnMouseLeave.
		/// </summary>
		public AutoHidePanel(C1DockingTab owner) 
		{
			this.SetStyle(ControlStyles.Selectable, false);

			this.TabStop = false;

			this._tabPage = owner;
			this.Size = new System.Drawing.Size(0, 0);

			this.timer = new GuardedTimer();
			// OnTimerTick runs every 500 ms while the timer is started and decides whether the
			// mouse has left.
			this.timer.Interval = 500;
			this.timer.Tick += new EventHandler(this.OnTimerTick);
		}

		#endregion // AutoHidePanel
		
		#region Properties

		/// <summary>
		/// Gets the command dock that contains the owner tab.
		/// </summary>
        public CalviNixDock CommandDock
        {
            // Null when the owner tab is not parented to a CalviNixDock; the switches on
            // CommandDock.Dock in this class would then throw.
            get { return _tabPage.Parent as CalviNixDock;}
        }

		#endregion // Properties

		#region PositionWindow

		/// <summary>
		/// Makes the panel visible, then moves and sizes its window in one native call with no
		/// z-order handle, saving the shown flag before the call and putting it back afterwards.
		/// For a child window SetWindowPos takes the position in the parent's client coordinates.
		/// </summary>
		public void PositionWindow(Point topLeft, Size size) {
			this.Visible = true;
			// The flag is raised for the SetWindowPos call and put back to its earlier value afterwards.
			bool wasShown = this.adornerInvalidating;
			this.adornerInvalidating = true;
			NativeMethods.SetWindowPos(this.Handle, IntPtr.Zero, 
				               topLeft.X, topLeft.Y, size.Width, size.Height, 0x0080);
			this.adornerInvalidating = wasShown;
		}

        #endregion // PositionWindow

        #region DisplayRectangle

		public override System.Drawing.Rectangle DisplayRectangle 
		{
			get 
			{
				// Shrinks the base area by a 2-pixel skip in both directions and removes the
				// splitter band on the side away from the dock edge. With a 200x300 base at (0,0)
				// and SplitterWidth 4: a Left dock gives (0,2,194,298), a Right dock gives
				// (6,2,194,298) and a Bottom dock gives (2,6,198,294).
				System.Drawing.Rectangle rect = base.DisplayRectangle;
				int splitterThickness = _tabPage.SplitterWidth;
                int splitterSkip = 2;

				rect.Width -= splitterSkip;
				rect.Height -= splitterSkip;
                
				switch (this.CommandDock.Dock)
				{
                    case DockStyle.Left:
						rect.Y += splitterSkip;
						rect.Width -= splitterThickness;
						break;
					case DockStyle.Right:
						rect.Y += splitterSkip;
						rect.X += splitterThickness + splitterSkip;
						rect.Width -= splitterThickness;
						break;
					case DockStyle.Top:
					// Fill is handled the same as Top everywhere in this class.
					case DockStyle.Fill:
						rect.X += splitterSkip;
						rect.Height -= splitterThickness;
						break;
					case DockStyle.Bottom:
						rect.Y += splitterThickness + splitterSkip;
						rect.X += splitterSkip;
						rect.Height -= splitterThickness;
						break;
				}

				return rect;
			}
		}

		#endregion // DisplayRectangle

        #region IsShown

        public bool IsShown
        {
            get {return adornerInvalidating;}
        }

        #endregion // IsShown

		#region ShowPanel

        public void ShowPanel() 
		{
			// The panel slides in away from its docked edge: a Left dock animates left to right
			// and a Bottom dock bottom to top. HidePanel uses the opposite bit for each case, so
			// the panel retreats toward the same edge.
			uint flags = AW_SLIDE | AW_ACTIVATE;
			switch (this.CommandDock.Dock)
			{
				case DockStyle.Left:
					flags |= AW_HOR_POSITIVE;
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					flags |= AW_VER_POSITIVE;
					break;
				case DockStyle.Right:
					flags |= AW_HOR_NEGATIVE;
					break;
				case DockStyle.Bottom:
					flags |= AW_VER_NEGATIVE;
					break;
			}
			// Labels are hidden for the 200 ms animation and restored right after it; clearing the
			// map first keeps labels recorded by an earlier run from being restored again.
			labelVisibilityState.Clear();
			this.HideInactiveContainers(this);
			NativeMethods.AnimateWindow(this.Handle, 200, flags);
			this.RestoreInactiveContainers();
			// The shown flag is raised only after the animation ends; the timer then starts
			// watching the mouse.
			this.adornerInvalidating = true;
			this.Visible = true;
			this.Invalidate(true);
			this.timer.Start();
		}
		#endregion ShowPanel

		#region HidePanel

		public void HidePanel() 
		{
			// Mouse polling stops before hiding begins.
			this.timer.Stop();
			uint flags = AW_SLIDE | AW_HIDE;
			switch (this.CommandDock.Dock)
			{
				case DockStyle.Left:
					flags |= AW_HOR_NEGATIVE;
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					flags |= AW_VER_NEGATIVE;
					break;
				case DockStyle.Right:
					flags |= AW_HOR_POSITIVE;
					break;
				case DockStyle.Bottom:
					flags |= AW_VER_POSITIVE;
					break;
			}
			labelVisibilityState.Clear();
			this.HideInactiveContainers(this);
			NativeMethods.AnimateWindow(this.Handle, 200, flags);
			this.RestoreInactiveContainers();
			this.adornerInvalidating = false;
			this.Visible = false;
		}

		#endregion // HidePanel

        #region ShowAndWatch

        /// <summary>
        /// Shows the panel and starts the mouse watch with no animation and no label handling.
        /// </summary>
        public void ShowAndWatch()
        {
            this.Visible = true;
            this.adornerInvalidating = true;
            this.timer.Start();
        }

        #endregion // ShowAndWatch

        #region HideQuietly

        /// <summary>
        /// Hides the panel without animation and without stopping the timer. If the mouse is
        /// outside, the next tick's Close only stops the timer, because the shown flag is already
        /// false.
        /// </summary>
        public void HideQuietly()
        {
            this.Visible = false;
            this.adornerInvalidating = false;
        }

        #endregion // HideQuietly

		#region ProcessCmdKey
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) 
		{
			// Ctrl+Tab moves the owner tab's selection forward and Ctrl+Shift+Tab moves it
			// backward; returning true stops the key here. Other keys get the base handling.
			bool forward = keyData == (Keys.Control | Keys.Tab);
			bool backward = keyData == (Keys.Control | Keys.Shift | Keys.Tab);
			if (forward || backward) 
			{
				this._tabPage.MoveSelectionByKey(forward);
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		#endregion // ProcessCmdKey

        #region OnTimerTick

        private void OnTimerTick(object sender, EventArgs e)
		{
			// While focus is inside the panel, polling stops and the panel stays open while the
			// user works in it; OnLeave closes it once focus goes.
			if (this.Disposing || this.ContainsFocus) 
			{
				this.timer.Stop();
				return;
			}
			// While a splitter drag started by ShowSplitter is pending and the left button is
			// held, the panel stays open even when the cursor is outside it.
			if (C1DockingTab.UndockPending && Control.MouseButtons == MouseButtons.Left) 
			{
				return;
			}
			// check whether the mouse is outside the panel and the hovered tab
			Point pos = Control.MousePosition;
			// Hides only when the cursor is outside both the panel's client area and the hovered
			// tab's bounds, each tested in its own client coordinates, so moving from the tab onto
			// the panel keeps it open.
			bool hide = !this.ClientRectangle.Contains(this.PointToClient(pos)) && !this._tabPage.HoverTabBounds.Contains(this._tabPage.PointToClient(pos));
			
			if (hide) 
			{
				this.Close(false);
			}
		}

        #endregion // OnTimerTick


        #region OnPaint

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
			// Draws the edge that faces the content area: for Left and Top/Fill, a border-pen line
			// and an outer black line; for Right and Bottom, a single white line one pixel in.
			Rectangle rect = this.ClientRectangle;
			if (rect.IsEmpty) 
			{
				return;
			}
			switch (this.CommandDock.Dock)
			{
                case DockStyle.Left:
					e.Graphics.DrawLine(this._tabPage.Renderer.BorderPen, rect.Width - 2, rect.Top, rect.Width - 2, rect.Height);
					e.Graphics.DrawLine(Pens.Black, rect.Width - 1, rect.Top, rect.Width - 1, rect.Height);
					break;
				case DockStyle.Right:
					e.Graphics.DrawLine(Pens.White, rect.Left + 1, rect.Top, rect.Left + 1, rect.Height);
					break;
				case DockStyle.Top:
				case DockStyle.Fill:
					e.Graphics.DrawLine(this._tabPage.Renderer.BorderPen, rect.Left, rect.Height - 2, rect.Width, rect.Height - 2);
					e.Graphics.DrawLine(Pens.Black, rect.Left, rect.Height - 1, rect.Width, rect.Height - 1);
					break;
				case DockStyle.Bottom:
					e.Graphics.DrawLine(Pens.White, rect.Left, rect.Top + 1, rect.Width, rect.Top + 1);
					break;
			}
        }

        #endregion // OnPaint

        #region WndProc

        protected override void WndProc(ref Message m)
		{
			// The hit-test result comes from the base handler; this code only records which
			// splitter band holds the cursor. LParam carries screen X in the low word and Y in the
			// high word, and the short casts keep negative coordinates on monitors left of or
			// above the primary one.
			const int WM_NCHITTEST = 0x84;
			if (m.Msg == WM_NCHITTEST) 
			{
				base.WndProc(ref m);
				Point pos = this.PointToClient(new Point((short)((int)m.LParam & 0xFFFF), (short)((int)m.LParam >> 16)));
				Rectangle rect = this.ClientRectangle;
				int splitter = _tabPage.SplitterWidth;
				this.adornRegion = C1DockingTab.SplitterEdge.Outside;
				// Each band is inclusive at both ends, so it is SplitterWidth + 1 pixels wide.
				// With client width 200 and SplitterWidth 4 on a Left dock, X from 196 through 200
				// marks the Right edge.
				switch (this.CommandDock.Dock)
				{
                    case DockStyle.Left:
						if (pos.X >= rect.Right - splitter && pos.X <= rect.Right)
						{
							this.adornRegion = C1DockingTab.SplitterEdge.Right;
						}
						break;
					case DockStyle.Top:
					case DockStyle.Fill:
						if (pos.Y >= rect.Bottom - splitter && pos.Y <= rect.Bottom)
						{
							this.adornRegion = C1DockingTab.SplitterEdge.Bottom;
						}
						break;
					case DockStyle.Right:
						if (pos.X >= rect.Left && pos.X <= rect.Left + splitter)
						{
							this.adornRegion = C1DockingTab.SplitterEdge.Left;
						}
						break;
					case DockStyle.Bottom:
						if (pos.Y >= rect.Top && pos.Y <= rect.Top + splitter)
						{
							this.adornRegion = C1DockingTab.SplitterEdge.Top;
						}
						break;
				}
				return;
			}
			base.WndProc (ref m);
		}
		#endregion // WndProc

		#region OnResize
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Re-lays out and repaints the first child, if there is one, so the content follows
			// the new size.
			if (this.Controls.Count > 0) 
			{
				this.PerformLayout();
				this.Controls[0].Invalidate();
			}
		}
		#endregion // OnResize

		#region Dispose
        protected override void Dispose(bool disposing)
        {
			// The timer stops before the base disposal runs.
			this.timer.Stop();
            base.Dispose(disposing);
        }
        #endregion // Dispose

        #region OnLeave

        /// <summary>
        /// Losing focus closes the panel with ifMouseMoved false.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
			this.Close(false);
            base.OnLeave (e);
        }

        #endregion // OnLeave

        #region Close
		
		/// <summary>
		/// Stops polling in every case. It asks the owner tab to change auto-hide visibility only
		/// when the panel is shown and not disposing, so repeated calls after hiding do nothing
		/// more. ifMouseMoved is passed through unchanged: true from OnCloseRequested, false from
		/// the timer and from OnLeave.
		/// </summary>
		internal void Close(bool ifMouseMoved)
		{
			this.timer.Stop();
            if (!this.Disposing && this.adornerInvalidating) 
			{
				this._tabPage.SetAutoHideVisibility(true, ifMouseMoved);
			}
		}

		public void OnCloseRequested(object sender, EventArgs e) 
		{
			this.Close(true);
		}

        #endregion // Close

        #region OnMouseDown

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown (e);
			// adornRegion comes from the last WM_NCHITTEST, so a press on a splitter band starts a
			// resize.
			if (this.adornRegion != C1DockingTab.SplitterEdge.Outside) 
			{
				this.ShowSplitter();
			}
		}

        #endregion // OnMouseDown

        #region OnMouseMove

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove (e);
            
				// The cursor follows the band found by the last hit test: VSplit for the left and
				// right bands, HSplit for the top and bottom bands.
				switch (this.adornRegion)
				{
					case C1DockingTab.SplitterEdge.Left:
					case C1DockingTab.SplitterEdge.Right:
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.VSplit;
						break;
					case C1DockingTab.SplitterEdge.Top:
					case C1DockingTab.SplitterEdge.Bottom:
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.HSplit;
						break;
					default:
						System.Windows.Forms.Cursor.Current = this.Cursor;
						break;
				}
        }

        #endregion // OnMouseMove

        #region OnMouseLeave

        protected override void OnMouseLeave(EventArgs e)
        {
            // Restarts polling when focus is inside the panel, and resets any splitter cursor set
            // during a hover.
            if (this.ContainsFocus) 
			{
				this.timer.Start();
			}
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			base.OnMouseLeave (e);
		}

        #endregion // OnMouseLeave
		
		#region ShowSplitter 

		private void ShowSplitter() 
		{
			// Sets the static UndockPending flag, which OnTimerTick checks to keep the panel open
			// during the drag. It then attaches the shared drag controller along the recorded
			// edge.
			C1DockingTab.UndockPending = true;
			C1DockingTab.dockDragController.Attach(this, this._tabPage.SplitterWidth, this.adornRegion);
		}

		#endregion // ShowSplitter 

		#region HideInactiveContainers

		private void HideInactiveContainers(Control control) 
		{
			// Walks the control tree depth first and skips pages whose TabVisible is false. Each
			// visible label is recorded as true and then hidden; labels are never descended into,
			// and only controls that have children are recursed.
			if (control is C1DockingTabPage && !((C1DockingTabPage)control).TabVisible) 
			{
				return;
			}
			for (int i = 0; i < control.Controls.Count; i++) 
			{
				Control ctrl = control.Controls[i];
                if (ctrl is System.Windows.Forms.Label && ctrl.Visible)
                {
					this.labelVisibilityState.Add(ctrl, ctrl.Visible);
					ctrl.Visible = false;
				} 
				else if (ctrl.Controls.Count > 0) 
				{
					this.HideInactiveContainers(ctrl);
				}
			}
		}

		#endregion HideInactiveContainers

		#region RestoreInactiveContainers

		private void RestoreInactiveContainers() 
		{
			// Sets each recorded label back to its stored visibility, which is true for every
			// entry HideInactiveContainers adds.
			foreach (DictionaryEntry entry in this.labelVisibilityState) 
			{
				((Control)entry.Key).Visible = (bool)entry.Value;
			}
		}

		#endregion RestoreInactiveContainers
    }
}
