using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using App.Util;

namespace C1.Win.CalviNix
{
	[System.ComponentModel.ToolboxItem( false )]
	[System.ComponentModel.DesignTimeVisible( false )]
	internal partial class FloatingTabForm : Form
	{
		private const int SW_SHOWNOACTIVATE = 4;

		private C1DockingTab tab = null;
		private C1DockingTab targetTab = null;
		private C1DockingTab creatorTab = null;
		private CalviNixDock ownerDock = null;
		private CalviNixDock targetDock = null;
		private bool dragging = false;
		private Point dragStart = Point.Empty;
		private Point dragOffset = Point.Empty;
		private Point lastPoint = Point.Empty;
		private Region currentRegion = new Region();
		private bool movingAway = false;
		private int savedWidth = 0;
		private int savedHeight = 0;
		private Form ownerForm = null;
		private bool dragPending = false;
		private bool resizeOnCreate = true;
		private bool allowFloat = true;
		private GuardedTimer focusTimer = null;
        /// <summary>
        /// Outline drawing mode, shared by every floating form. Setting it also picks the stroke
        /// width: 3 pixels for Reversible and 4 for the other modes.
        /// </summary>
        private static OutlineModeEnum outlineMode = OutlineModeEnum.Reversible;
		internal static OutlineModeEnum OutlineMode
		{
			get { return outlineMode; }
            set 
			{ 
				outlineMode = value;

				if ( outlineMode == OutlineModeEnum.Reversible )
					outlineWidth = 3;
				else
					outlineWidth = 4;
			}
		}
		
		private static int outlineWidth = 3;
		private Point[] outlinePoints = null;
		private Point[] cornerPoints = new Point[8];
		private Point[] edgePoints = new Point[4];

		/// <summary>
		/// Drag-proxy constructor. The tab is not reparented here, and savedWidth and savedHeight
		/// stay 0 until a resize records them.
		/// </summary>
		public FloatingTabForm(C1DockingTab o, CalviNixDock masterDock, C1DockingTab creator)
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;

			this.BackgroundImage = DockingTabRendererBase.ScrollLeftBitmap;

			// Creator of clone...
			creatorTab = creator;

			// Tab from which the clone was cloned.
			tab = o;
			tab.TextChanged += new EventHandler(OnTabTextChanged);
			this.Text = tab.Text;

			// Don't allow the form to be small enough to look weird, and definitely don't allow zero sizing.
			this.MinimumSize = (Size) new Size(50, 50);

			// Set form properties based on clone properties.
			if(!tab.CanCloseTabs)
			{
				this.ControlBox = false;
			}

			// Set master dock.
			SetMasterDock(masterDock);

			// Create callback for events.
			CreateFocusTimer(false);
		}

		/// <summary>
		/// The 100 ms focus poll shows or hides this window to follow the owner form's focus. Only
		/// the floating constructor starts it at once. A drag proxy starts it when it becomes a
		/// real window in CompleteDrop.
		/// </summary>
		private void CreateFocusTimer(bool start)
		{
			focusTimer = new GuardedTimer();
			focusTimer.Interval = 100;
			focusTimer.Tick += new EventHandler(OnFocusTimerTick);

			if (start)
				focusTimer.Start();
		}
		
		/// <summary>
		/// Floating constructor. The tab's current size is saved before its Dock is cleared, so the
		/// window opens at the size the tab had while docked.
		/// </summary>
		public FloatingTabForm(C1DockingTab o, Point p, CalviNixDock masterDock)
		{
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;

			// Minimum size of tabs...
			this.MinimumSize = (Size) new Size(50, 50);
			
			// Tab that is being cloned from...
			tab = o;
			tab.TextChanged += new EventHandler(OnTabTextChanged);
			this.Text = tab.Text;

			// Parent, width and height of tab...
			Control oldParent = tab.Parent;
			savedWidth = tab.Width;
			savedHeight = tab.Height;

			// Set connector dock to none to get right size...
			tab.Dock = DockStyle.None;

			// Resize self
			System.Drawing.Size size = new System.Drawing.Size(savedWidth, savedHeight);
			ClientSize = size;

			// Parent tab and this form back and forth...
			Controls.Add(tab);
			tab.Dock = DockStyle.Fill;

			// If an old parent exists, dispose of it...
			if((oldParent is FloatingTabForm)||(oldParent is BorderlessForm))
			{
				oldParent.Dispose();
			}

			// Set our location based on received values...
			Bounds = new Rectangle(p, new System.Drawing.Size(savedWidth, savedHeight));

			// Per tab clone settings.
			if(!tab.CanCloseTabs)
			{
				this.ControlBox = false;
			}

			// Set master dock.
			SetMasterDock(masterDock);

			// Create callback for events.
			CreateFocusTimer(true);

			// Make sure it doesn't jump after created...
			resizeOnCreate = false;
		}

		/// <summary>
		/// Prefers the form that contains the given dock. If there is none, or a call throws, falls
		/// back to the first CalviNixDock found on the active form. The window becomes an owned
		/// form of whichever form is used.
		/// </summary>
		private void SetMasterDock(CalviNixDock dock)
		{
			// Save clone's master dock
			ownerDock = null;
			
            if (dock != null)
			{
				try
				{
                    ownerForm = ((Control)dock).FindForm();
					ownerForm.AddOwnedForm(this);
					ownerDock = dock;
				}
                catch
                {
				}
			}
			
            if (ownerDock == null)
			{
                Form f = Form.ActiveForm;
				// Assumes Form.ActiveForm is not null whenever the fallback is reached.
				C1Stack docks = CalviNixDock.JU(f, typeof(CalviNixDock));
				if (docks.Count > 0)
				{
                    ownerDock = docks[0] as CalviNixDock;
					ownerForm  = f;
					f.AddOwnedForm(this);
				}
			}

			// Set our parent form without focus.
			if (ownerForm != null)
				ownerForm.ActiveControl = null;

			// If our master parent exists, add us to his stack...
			if (ownerDock != null)
			{
				allowFloat = ownerDock.AllowFloat;
				BackColor = ((Control)ownerDock).BackColor;
				ownerDock.KH(this);
			}
		}

        // The dock we are an instance of.
        public CalviNixDock CurrentDock
		{
			get { return ownerDock; }
		}

		public void ShowNoActivate()
		{
			try
			{
				// Show without activating.
				NativeMethods.ShowWindow(this.Handle, SW_SHOWNOACTIVATE);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Clears the dock reference only on floating forms owned by the currently active form.
		/// Forms owned by other forms keep it.
		/// </summary>
		public static void ClearDockReferences(CalviNixDock dock)
		{
            Form f = Form.ActiveForm;
			
			if (f != null)
			{
				foreach (Form ff in f.OwnedForms)
				{
					if (ff is FloatingTabForm && ((FloatingTabForm)ff).ownerDock == dock)
					{
						((FloatingTabForm)ff).ownerDock = null;
					}
				}
			}
		}

		/// <summary>
		/// Only a form that still holds its tab returns that tab, hidden, to the original dock. A
		/// form whose tab was re-docked or merged has no controls left, so it skips this step.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Clean up clone.
				if (focusTimer != null)
				{
					focusTimer.Stop();
				}

				// Dispose of this, since it was never re-docked.
				if(Controls.Count > 0)
				{
					tab.TextChanged -= new EventHandler(OnTabTextChanged);

					if (ownerDock != null)
					{
						ownerDock.KI(this);
					}

					// Return the tab, hidden, to the original dock.
					if (!tab.IsDetachedCopy && ownerDock != null)
					{
						tab.Visible = false;
						ownerDock.Controls.Add(tab);
					}

					// Clean up.
					Controls.Clear();
					ownerDock = null;
					ownerForm = null;
				}
			}

			base.Dispose(disposing);
		}
		
		/// <summary>
		/// A drag proxy gets its initial region once the handle exists, because UpdateOutlineRegion
		/// needs CreateGraphics.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();

			if (resizeOnCreate)
			{
				// First creation, re-size window appropriately.
				UpdateOutlineRegion(savedWidth, savedHeight, false);
			}
		}

		/// <summary>
		/// A left press outside the client area, on the frame or caption, arms a drag that starts
		/// on the next mouse move.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			// User E is left mouse down.
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// If mouse doesn't lay in the client region...
				// That is, it's not even on the tab...
				if (!ClientRectangle.Contains(e.X, e.Y))
				{
					dragPending = true;
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The first move after the press spawns a drag-proxy clone and hands the event to it.
			// This form's own drag fields stay unused.
			if(dragPending)
			{
				dragPending = false;

				FloatingTabForm clone = new FloatingTabForm(tab, ownerDock, Controls[0] as C1DockingTab);
				clone.X2(e); 

				return;
			}

			Point pt = PointToScreen(new Point(e.X, e.Y));
			
			// Check if the tab is being dragged...
			if (dragging)
			{
				// Find which way we're moving...
				movingAway = SquaredDistance(pt, dragStart) >= SquaredDistance(lastPoint, dragStart);
				lastPoint = pt;

				// If no drop target applies, the outline follows the pointer at the tab's saved
				// size, meaning the tab would float.
				if (ownerDock == null || !UpdateDropTarget(pt))
				{
					// Show window.
					targetDock = null;
					targetTab = null;
					ShowOutline(pt.X - dragOffset.X, pt.Y - dragOffset.Y, savedWidth, savedHeight, false);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			dragPending = false;

			// Check if the tab is being dragged...
			if (dragging)
			{
				dragging = false;

				// Initiate tab dock...
				Point pt = PointToScreen(new Point(e.X, e.Y));
				// Converts the pointer to the window's top-left corner, which is where a floated
				// window will be placed.
				pt.Offset(-dragOffset.X, -dragOffset.Y);
				// The outline must be erased before the drop, because the reversible XOR lines
				// would otherwise stay on screen.
				EndOutline();
				Capture = false;
				CompleteDrop(pt);
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);

			if(!dragging)
			{
				// If we do not have a resize rect, set saved size to real size.
				savedWidth = Width;
				savedHeight = Height;
			}
		}

		protected override void WndProc(ref Message msg)
		{
			switch (msg.Msg)
			{
				// A context menu is passed on only when it was raised from a child window. One
				// raised on this window itself is swallowed.
				case 0x7B: // WM_CONTEXTMENU
                    {
						if (msg.HWnd != msg.WParam)
						{
							base.WndProc(ref msg);
						}
						return;
                    }
				// HTCAPTION (2) becomes HTCLIENT (1), so caption drags reach OnMouseDown and start
				// a tab drag instead of a native window move.
				case 0x84: // WM_NCHITTEST
                    {
						// Treat hits on the caption as hits on the client area.
						base.WndProc(ref msg);
						if ((int)(msg.Result) == 2)
						{
							msg.Result = (IntPtr)1;
						}
						return;
					}
			}

			base.WndProc(ref msg);
		}

		/// <summary>
		/// Closing asks each page in turn and stops at the first page that cancels, so the later
		/// pages are never asked.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if(tab.Parent == this)
			{
				// Must cancel if can't be closed.
				if (!tab.CanCloseTabs)
				{
					e.Cancel = true;
				}
				else
				{
					// Signal all pages being closed, cancelling if cancel given
					foreach (C1DockingTabPage p in tab.TabPages)
					{
             e.Cancel = tab.OnTabPageClosing(new TabPageCancelEventArgs(p));
						if (e.Cancel)
						{
							break;
						}
					}
				}
			}

			base.OnClosing (e);
		}

		/// <summary>
		/// Pages of a nested copy are registered back with the root tab before the closed event is
		/// raised for each one.
		/// </summary>
		protected override void OnClosed(System.EventArgs e)
		{
			if((tab.Parent == this)&&(tab != tab.RootTab))
			{
				// Signal all pages being closed.
				foreach (C1DockingTabPage p in tab.TabPages)
				{
          tab.RootTab.RegisterPage(p);
          tab.OnTabPageClosed(new TabPageEventArgs(p));
				}
			}
			
			base.OnClosed(e);
		}

		/// <summary>
		/// There are three outcomes. With a target dock the tab is docked into it. With a target
		/// tab the pages are merged into it. Otherwise the tab floats, or is restored when floating
		/// is not allowed.
		/// </summary>
		private void CompleteDrop(Point location)
		{
			// If the clone window belongs to a single page tab window that was nested in a master 
			// dock, and that master dock has a target master, create tabs for them all.
			if (targetDock != null)
			{
				// Find if the mouse is floating over a dock.
				// Check if the connector dock is the old one or if it's a different one...
				if (targetDock != tab.Parent)
				{
					targetDock.SuspendLayout();
					tab.SuspendLayout();

					// Set connector dock to none to get right size...
					tab.Dock = DockStyle.None;

					// Reparent the connector dock to the target parent...
					// Save old dock parent.
					Rectangle bounds = new Rectangle(targetDock.PointToClient(Location), ClientSize);
					// The new bounds are clamped so the tab never starts at a negative position
					// inside the dock.
					if (bounds.Left < 0)
					{
						bounds.X = 0;
					}
					if (bounds.Top < 0)
					{
						bounds.Y = 0;
					}

					Control p = tab.Parent;
					// Reparent this tab page to the selected master dock
					targetDock.Controls.Add(tab);
					// Reset 
					tab.Bounds = bounds;

					// Reset this tab's caption and close-button state
					tab.TabPages.SI(tab.ShowCaption);
					tab.TabPages.SJ(tab.CanCloseTabs);
					
					// Set our auto-hiding appropriately, since some changes may have been made during runtime on the clone 
					if (tab.CanAutoHide)
					{
						tab.TabPages.SH(0);
					}

					tab.ResumeLayout();
					targetDock.K2(tab, tab.Location);

					targetDock.ResumeLayout();

					// If this is native to a cloned dock, which now is empty, destroy it...
					if((p is FloatingTabForm)||(p is BorderlessForm))
					{
						p.Dispose();
					}
				}

				// Give our connector dock focus...
				tab.Focus();

				// The proxy is disposed after the tab has moved out of it, so Dispose finds no
				// controls and does not return the tab.
				Dispose();
			}
			else if(targetTab != null)
			{
				Control p = tab.Parent;
				CalviNixDock x = tab.ParentCommandDock;

				// Suspend layout.
				tab.Parent.SuspendLayout();
				targetTab.Parent.SuspendLayout();

				targetTab.BeginUpdate();

				// Native dock does not exist, reconstruct it...
				if (!targetTab.Visible && targetTab.Parent is CalviNixDock)
				{
					// Create dock not, and dock to master dock.
					targetDock = targetTab.Parent as CalviNixDock;
					targetTab.Visible = true;
					targetDock.K2(targetTab, new Point(0, 0));
				}

				// Copy all tab pages out of this parent into the receiving tab.
				// First make sure current tab has the same image list.
				// If not, we must assign corresponding images.
				if (targetTab.ImageList == null)
				{
					targetTab.ImageList = tab.ImageList;
				}

				// Copy all tab pages into the new tab control.
				int selIndex = -1;
				// Pages are moved from last to first so that RemoveAt keeps the lower indices
				// valid. selIndex records the first page moved, which is the last source page.
				for (int i = tab.TabPages.Count-1; i >= 0; i--)
				{
					C1DockingTabPage tp = tab.TabPages[i];

					// Fix image...
					if (targetTab.ImageList != tab.ImageList)
					{
						if (tp.ImageIndex >= 0)
						{
							Image img = tab.ImageList.Images[tp.ImageIndex];
							tp.ImageIndex = -1;
							tp.Image = img;
						}
					}

					tab.TabPages.RemoveAt(i);
					targetTab.TabPages.Add(tp);

					if (selIndex == -1) 
					{ 
						selIndex = targetTab.TabPages.Count - 1;
					}
				}
				tab.Parent.ResumeLayout();

				// Get rid of unwanted tab.
				if (x != null && !tab.IsDetachedCopy)
				{
					x.SuspendLayout();
					// Parent this tab page to its original dock
					x.Controls.Add(tab);
					// Hide it...
					tab.Visible = false;
					x.ResumeLayout();
				}
				else
				{
					tab.Dispose();
				}

				// Get rid of unwanted dock...
				if ((p is FloatingTabForm)||(p is BorderlessForm))
				{
					p.Dispose();
				}

				targetTab.TabPages.SI(targetTab.ShowCaption);
				targetTab.EndUpdate();
				targetTab.Parent.ResumeLayout();

				// Fit tab to screen if it needs to...
				if ((targetTab.IsDockedInCommandDock)&&(targetTab.Parent.Controls.Count == 1))
				{
                    targetTab.Size = targetTab.Parent.ClientSize;
				}

				targetTab.SelectedIndex = selIndex;

				// Give new tab focus
				targetTab.Focus();
				targetTab.ScrollToSelectedTab();

				Dispose();
			}
			else
			{
				// If this form doesn't want to be detached when over a native dock control, prevent it...
				if(!allowFloat)
				{
					// Reset to our old parent -- it must have been an inner tab...
					if (tab.IsDetachedCopy)
					{
						targetTab = creatorTab.RootTab;
						targetDock = null;
						CompleteDrop(location);
					}
					else
					{
						// Activate the page if this wasn't a nested window (because it will get the focus).
						if (tab.SelectedTab != null)
						{
							tab.FocusSelectedTab(false);
						}
						else
						{
							// No selected tab; must set focus manually.
							tab.Focus();
						}
						Dispose();
					}
					return;
				}

				// If the form hasn't changed parents, ignore...
				SuspendLayout();
				// If the tab is already hosted here, the drop only moves this window and nothing
				// is reparented.
				if(tab.Parent != this)
				{
					// Resize immediately...
					resizeOnCreate = false;

					Control p = tab.Parent;

					// Set connector dock to none to get right size...
					tab.Dock = DockStyle.None;

					// If a new form is needed, change border style.
					if (FormBorderStyle == FormBorderStyle.None)
					{
						// Changing the border style would resize the window, so the size is saved
						// and restored around the change.
						System.Drawing.Size bSave = Size;
						FormBorderStyle = FormBorderStyle.SizableToolWindow;
						this.Size = bSave;

						if(focusTimer != null)
						{
							focusTimer.Start();
						}
					}

					ResetRegion();

					// Note nested tab must use its existing window size...
					if ((p is FloatingTabForm)||(p is BorderlessForm))
					{
						Bounds = new Rectangle(location, new System.Drawing.Size(savedWidth, savedHeight));
					}
					// Else choose something arbitrarily...
					else
					{
						Location = location;
						ClientSize = new System.Drawing.Size(savedWidth, savedHeight);

						// Give next-to-last dock focus
						p.Focus();
					}

					// Parent connector tab to ourselves
					Controls.Add(tab);
					tab.Dock = DockStyle.Fill;

					// Relayout to new dimensions in case something wacky happened with HScroll/VScroll
					tab.Refresh();

					// Show window.
					ShowNoActivate();

					// Destroy empty clone...
					if ((p is FloatingTabForm)||(p is BorderlessForm))
					{
						p.Dispose();
					}

                    if(tab.SelectedTab == null )
                        tab.SelectedIndex = 0;
					// Give our connector dock focus...
					tab.Focus();
				}
				ResumeLayout();
			}
		}
		
		/// <summary>
		/// While dragging, the region is the outline frame only. It is built from the XS points,
		/// inset by half the stroke width. Otherwise the region is the full rectangle. The region
		/// is replaced only when it changes, and an equal new one is disposed.
		/// </summary>
		private void UpdateOutlineRegion(int width, int height, bool ixCorner)
		{
			Region newRegion;

	        if (dragging)
			{
				// Create new region from this outline window.
				Point[] outline = XS(outlineWidth/2, outlineWidth/2, width-outlineWidth, height-outlineWidth, ixCorner);
				newRegion = new Region();
				newRegion.MakeEmpty();
				for(int i = 0; i < outline.Length-1; i++)
				{
					newRegion.Union(GetEdgeRectangle(outline[i], outline[i+1]));
				}
				newRegion.Union(GetEdgeRectangle(outline[outline.Length-1], outline[0]));
			}
			// Else, create outline window region of this outline window.
			else
			{
				newRegion = new Region(new Rectangle(0, 0, width, height));
			}

			// Handle form region setting.
			using (Graphics g = CreateGraphics())
			{
				if (!newRegion.Equals(currentRegion, g))
				{
					currentRegion = newRegion;
					Region = newRegion;
				}
				else
				{
					newRegion.Dispose();
				}
			}
		}

		/// <summary>
		/// Searches the owner dock's form first, then its owned floating forms that hold one
		/// control. A point with no owner form yields null.
		/// </summary>
		private C1DockingTab FindTabAt(Point point)
		{
            Form f = null;

			// Fetch our active form...
			if (ownerDock != null)
			{
				f = ((Control)ownerDock).FindForm();
			}

			// Return null;
			if (f == null)
			{
				return null;
			}

			// Check if the point lie within our form window bounding region...
			Control found = FindDockingTab(f, point);

			if (found != null)
			{
				return found as C1DockingTab;
			}

			// Check if the point lies within one of our owner window bounding regions...
            foreach (Form fowned in f.OwnedForms)
			{
				if ((fowned is FloatingTabForm)&&(fowned.Controls.Count==1))
				{
					found = FindDockingTab(fowned, point);
					if (found != null)
					{
						return found as C1DockingTab;
					}
				}
			}

			// Return null;
			return null;
		}

		/// <summary>
		/// Only the first visible child under the point is examined. The search recurses into it
		/// and never tries its siblings, and MDI clients are skipped.
		/// </summary>
		private Control FindDockingTab(Control parent, Point point)
		{
            Point pt = parent.PointToClient(point);

			// Find an ownable docking tab control
            foreach (Control et in parent.Controls)
			{
				if (et.Visible)
				{
					// Do not own this if its not visible...
                    if (et.Bounds.Contains(pt))
					{
						// No major dock found.
						// Find an owner from this form.
						if (et is C1DockingTab)
						{
                            C1DockingTab bt = (C1DockingTab)et;

							// We cannot own the docking tab if it is our parent...
							// or if it is being owned...
							if ((bt != tab)&&((bt.Floating)||(bt.IsDockedInCommandDock))&&(bt.IsPinned))
							{
								return et;
							}
						}
						
						// Failed to find, find on child?
						if ((!(et is MdiClient))&&(et.Controls.Count > 0))
						{
							// Check its child (recursive)
							return FindDockingTab(et, point);
						}
					}
				}
			}

			return null;
		}

		private bool IsFartherThan(Point p1, Point p2, int distance)
		{
			return (Math.Abs(p1.X - p2.X) + Math.Abs(p1.Y - p2.Y)) > distance;
		}

		private int SquaredDistance(Point p1, Point p2)
		{
			return (int)(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
		}

		private void OnTabTextChanged(object sender, EventArgs e)
		{
			// Set up our own caption.
			this.Text = tab.Text;
		}

		private void ResetRegion()
		{
			Region = new Region();
		}

		private bool UpdateDropTarget(Point point)
		{			
			C1DockingTab tabAtPoint = FindTabAt(point);
			int width, height;
			Point pt, pc;
			C1DockingTabPage tpSel;

			if (tabAtPoint != null)
			{
				// The tab at the location
				width = tabAtPoint.Width;
				height = tabAtPoint.Height;
				pt = tabAtPoint.Parent.PointToScreen(tabAtPoint.Location);
				pc = tabAtPoint.PointToClient(point);

				tpSel = tabAtPoint.SelectedTab;
				// Over a caption, the tab strip or any floating tab, the drop merges pages.
				// Elsewhere over a docked tab it splits into half of that tab.
				if (tpSel != null && tpSel.CaptionRectangle.Contains(tpSel.PointToClient(point))
					|| tabAtPoint.TabStripBounds.Contains(pc) || tabAtPoint.Floating)
				{
					// Get parent tab, and point to tab to nest within...
					targetDock = null;
					targetTab = tabAtPoint;

					// Float window.
					ShowOutline(pt.X, pt.Y, width, height, true);
					return true;
				}
				else
				{
					NestInto(tabAtPoint, point);
					return true;
				}
			}
			else
			{
				if(ownerDock == null)
				{
					SetMasterDock(null);
				}
				if(ownerDock == null)
				{
					return false;
				}

				// The dock at the location...
				CalviNixDock dock = ownerDock.K7(point, tab) as CalviNixDock;
				if (dock != null)
				{
					// Set up floating parameters...
					if((dock != tab.Parent)||(!movingAway))
					{
						// Save the dock...
						targetDock = dock;
						targetTab = null;
						C1DockingTab hiddenTab = null;

						// If there are nested tabs, set things up accordingly...
						if (dock.Controls.Count > 0)
						{
							foreach (Control ef in dock.Controls)
							{
								if(ef is C1DockingTab)
								{
									if(((C1DockingTab)ef).IsPinned)
									{
										// Floating window attaches to the tab which was the last
										// to be active.
										if (ef.Visible)
										{
											NestInto((C1DockingTab)ef, point);
											return true;
										}
										else
										{
											// Save the first non-nested window we find...
											hiddenTab = ef as C1DockingTab;
										}
									}
								}
							}
						}
						// An empty or thin dock is widened to the smaller side of the tab along
						// its open direction, so the outline stays visible.
						int size = Math.Min(tab.Width, tab.Height);

						// Old drawing parameters...
						width = dock.Width;
						height = dock.Height;

						if ((height == 0)||(targetDock.Horizontal && dock.Height < size))
						{
							height = size;
						}
						if ((width == 0) || (!(targetDock.Horizontal) && dock.Width < size))
						{
							width = size;
						}

						// Formulate our new parameters...
						pt = dock.Parent.PointToScreen(dock.Location);
						// Bottom and right docks grow inward, so the outline is moved back by its
						// own size.
						if(dock.Dock == DockStyle.Bottom)
						{
							pt.Y -= height;
						}
						else if(dock.Dock == DockStyle.Right)
						{
							pt.X -= width;
						}
						// If we should be attached to a tab, handle that as well...
						if(hiddenTab != null)
						{
							targetDock = null;
							targetTab = hiddenTab;
						}
						ShowOutline(pt.X, pt.Y, width, height, false);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Splits the target tab in half. The split is side by side when the tab is in a top or
		/// bottom dock, otherwise top and bottom. The half under the pointer is chosen; for
		/// example, a 300-pixel-wide tab with the pointer at x=200 gives the right half starting at
		/// +150.
		/// </summary>
		private void NestInto(C1DockingTab nestTab, Point point)
		{
			// Get our parent, and point to tab to nest within...

			// Saves us some headaches...
			int width = nestTab.Width;
			int height = nestTab.Height;

			// Formulate our new parameters...
			Point pt = nestTab.Parent.PointToScreen(nestTab.Location);

			// Get nest point...
			Point pc = nestTab.PointToClient(point);

			// Get docking/nesting direction.
			bool ixVert = false;
			if (nestTab.IsDockedInCommandDock)
			{
				if ((nestTab.Parent.Dock == DockStyle.Top)
					||(nestTab.Parent.Dock == DockStyle.Bottom))
				{
					ixVert = true;
				}
			}

			// Nesting the control halfway...
			if(ixVert)
			{
				width /= 2;
				if(pc.X > width)
				{
					pt.X += width;
				}
			}
			else
			{
				height /= 2;
				if(pc.Y > height)
				{
					pt.Y += height;
				}
			}

			// Save our outline window parent for docking.
			targetDock = nestTab.Parent as CalviNixDock;

			// Save our outline window nested tab for docking.
			targetTab = nestTab;

			// Show window.
			ShowOutline(pt.X, pt.Y, width, height, false);
		}

		/// <summary>
		/// Keeps this window visible only while the owner form, this window, a floating form
		/// sharing the same root tab, or a non-MDI parent form has focus.
		/// </summary>
		private void OnFocusTimerTick(object sender, EventArgs e)
		{
			// This should not get hit if the main form is non-existent...
			if (ownerForm == null)
			{
				return;
			}

			// If the form doesn't have focus...
            bool f = ownerForm.ContainsFocus || ContainsFocus;
			if (!f)
			{
				// If the form's nested tabs don't have focus...
                FloatingTabForm cdf = Form.ActiveForm as FloatingTabForm;
				if ((cdf != null) && (cdf.ContainsFocus) && (cdf.tab.RootTab == tab.RootTab))
					f = true;
			}
			if (!f && ownerForm.Parent != null && !(ownerForm.Parent is MdiClient))
			{
				f = ownerForm.Parent.FindForm().ContainsFocus;
			}

			// Set the parent form's visibility depending on its focus
			if (Visible)
			{
				if (!f)
				{
					Hide();
				}
			}
			else
			{
				if (f)
				{
					ShowNoActivate();
				}
			}
		}

		/// <summary>
		/// Modes other than Transparent and Reversible draw nothing.
		/// </summary>
		private void ShowOutline(int x, int y, int width, int height, bool ixCorner)
		{
			switch (outlineMode)
			{
				case OutlineModeEnum.Transparent:
					MoveTransparentOutline(x, y, width, height, ixCorner);
					break;
				case OutlineModeEnum.Reversible:
					MoveReversibleOutline(x, y, width, height, ixCorner);
					break;
			}
		}

		private void BeginOutline()
		{
			switch (outlineMode)
			{
				case OutlineModeEnum.Transparent:
					BeginTransparentOutline();
					break;
				case OutlineModeEnum.Reversible:
					BeginReversibleOutline();
					break;
			}
		}

		private void EndOutline()
		{
			switch (outlineMode)
			{
				case OutlineModeEnum.Transparent:
					EndTransparentOutline();
					break;
				case OutlineModeEnum.Reversible:
					EndReversibleOutline();
					break;
			}
		}

		private void BeginTransparentOutline()
		{
			TransparencyKey = DockingTabRendererBase.ShadowColor;
			AllowTransparency = true;

			ShowNoActivate();
		}

		private void EndTransparentOutline()
		{
			TransparencyKey = Color.Empty;
			AllowTransparency = false;
		}
		
		private void MoveTransparentOutline(int x, int y, int wid, int hei, bool ixCorner)
		{
			Bounds = new Rectangle(x, y, wid, hei);
			UpdateOutlineRegion(wid, hei, ixCorner);
		}
		
		private void BeginReversibleOutline()
		{
			outlinePoints = null;
		}

		private void EndReversibleOutline()
		{
			if (outlinePoints != null)
			{
				DrawReversibleOutline();
			}
			outlinePoints = null;
		}
		
		private void MoveReversibleOutline(int x, int y, int wid, int hei, bool ixCorner)
		{
			Bounds = new Rectangle(x, y, wid, hei);

			if (outlinePoints != null)
			{
				DrawReversibleOutline();
			}
			outlinePoints = XS(x, y, wid, hei, ixCorner);
			DrawReversibleOutline();
		}

		/// <summary>
		/// The line is drawn outlineWidth times, one pixel apart and centered on the edge. Drawing
		/// the same edge again erases it, because ControlPaint.DrawReversibleLine inverts pixels.
		/// This is why MoveReversibleOutline redraws the old points before drawing the new ones.
		/// </summary>
		private void DrawReversibleEdge(Point p1, Point p2)
		{
			Color c = Color.FromArgb(232, 232, 232);

			if (p1.Y == p2.Y)
			{
				p1.Y = p2.Y = p1.Y - (outlineWidth/2);

				for (int nLineLoop = 0; nLineLoop < outlineWidth; nLineLoop++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, c);
					p1.Offset(0, 1);
					p2.Offset(0, 1);
				}
			}
			else
			{
				p1.X = p2.X = p1.X - (outlineWidth/2);

				for (int nLineLoop = 0; nLineLoop < outlineWidth; nLineLoop++)
				{
					ControlPaint.DrawReversibleLine(p1, p2, c);
					p1.Offset(1, 0);
					p2.Offset(1, 0);
				}
			}
		}

		private void DrawReversibleOutline()
		{
			for(int i = 0; i < outlinePoints.Length-1; i++)
			{
				DrawReversibleEdge(outlinePoints[i], outlinePoints[i+1]);
			}
			DrawReversibleEdge(outlinePoints[outlinePoints.Length-1], outlinePoints[0]);
		}

		/// <summary>
		/// Returns a band of thickness 2*(outlineWidth/2) around one edge, which is 2 pixels for a
		/// width of 3 and 4 for a width of 4. Every edge must be horizontal or vertical.
		/// </summary>
		private static Rectangle GetEdgeRectangle(Point p1, Point p2)
		{
			int extra = outlineWidth/2;
			Rectangle ret = Rectangle.Empty;
			if (p1.Y == p2.Y)
			{
				ret.X = Math.Min(p1.X, p2.X) - extra;
				ret.Y = p1.Y - extra;
				ret.Width = Math.Abs(p2.X - p1.X) + extra * 2;
				ret.Height = extra * 2;
			}
			else
			{
				ret.X = p1.X - extra;
				ret.Y = Math.Min(p1.Y, p2.Y) - extra;
				ret.Width = extra * 2;
				ret.Height = Math.Abs(p2.Y - p1.Y) + extra * 2;
			}
			return ret;
		}
	}
}
