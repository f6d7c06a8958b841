/*
 * A temporary splitter bar that resizes docked panels by mouse drag. ShowSplitter places a thin
 * strip along one side of a linked control on the nearest form or container, captures the mouse
 * and precomputes the area the bar may move in. OnMouseMove slides it along one axis, clamped to
 * that area. OnMouseUp calls HideSplitter, which records the bar's final screen rectangle, then
 * ResizeLinked, which turns that rectangle into new bounds for the linked control and for one
 * neighbour sharing the dragged edge. All drag state lives in the private fields and is set again
 * by each ShowSplitter call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix
{
	internal class TabSplitter : Control
	{
		public TabSplitter()
		{
			// Double buffering with all painting in WM_PAINT keeps the bar from flickering while
			// it follows the mouse, and making it non-selectable keeps it from taking focus during
			// a drag.
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.Selectable, false);
			this.Bounds = Rectangle.Empty;
			this.BackColor = System.Drawing.Color.Transparent;
			this.BackgroundImage = DockingTabRenderer.s_splitterFrame;
			// This goes through the new Visible property, so _visible starts false in spite of its
			// field initializer.
			this.Visible = false;
		}

		/// <summary>
		/// Hides Control.Visible so that each assignment also records the requested state in
		/// _visible. base.Visible reads false while an ancestor is hidden, but ControlVisible
		/// reports what was last set here.
		/// </summary>
		public new bool Visible
		{
			get { return base.Visible; }
			set
			{
				base.Visible = value;
				_visible = value;
			}
		}

		internal bool ControlVisible
		{
			get { return _visible; }
		}

		/// <summary>
		/// Starts a drag. linked is the control being resized, width is the bar thickness and side
		/// is the edge of linked that the bar covers. Any drag already in progress is ended first,
		/// which also resets _result.
		/// </summary>
		public void ShowSplitter(Control linked, int width, AnchorStyles side, bool setCursor = true)
		{
			if (ControlVisible) 
				HideSplitter();

			Form frm = linked.FindForm();

			_linkedControl = linked;
			_width = width;
			_side = side;
			Rectangle cr = linked.ClientRectangle;

			Cursor cursor = Cursors.Default;
			// For example, Right with a 200x100 client area and width 3 gives the strip (197, 0,
			// 3, 100). Left and Right bars move horizontally (_horz false) and Top and Bottom bars
			// move vertically. Any other AnchorStyles value keeps the whole client rectangle, the
			// default cursor and the previous _horz.
			switch (side)
			{
				case AnchorStyles.Left:
					cr = new Rectangle(cr.X, cr.Y, _width, cr.Height);
					cursor = Cursors.VSplit;
					_horz = false;
					break;
				case AnchorStyles.Right:
					cr = new Rectangle(cr.Right - _width, cr.Y, _width, cr.Height);
					cursor = Cursors.VSplit;
					_horz = false;
					break;
				case AnchorStyles.Top:
					cr = new Rectangle(cr.X, cr.Y, cr.Width, _width);
					cursor = Cursors.HSplit;
					_horz = true;
					break;
				case AnchorStyles.Bottom:
					cr = new Rectangle(cr.X, cr.Bottom - _width, cr.Width, _width);
					cursor = Cursors.HSplit;
					_horz = true;
					break;
			}
			// When setCursor is false the bar keeps its existing Cursor, though OnMouseMove still
			// sets Cursor.Current on every move.
			if (setCursor)
				this.Cursor = cursor;

			//adjust bounds to parent
			for (Control current = linked; current != frm && current != null; current = current.Parent)
				cr.Offset(current.Left, current.Top);

			//add splitter to the tree
			if (frm != null)
			{
				// The loop above moved cr by the Left/Top of linked and of each ancestor below the
				// form, which puts it in the form's client coordinates.
				frm.Controls.Add(this);
			}
			else
			{
				//find first ContainerControl
				ContainerControl parent = null;
				// Without a form, the bar goes into the nearest ContainerControl ancestor, and it
				// stays unparented if there is none.
				for (Control current = linked.Parent; current != null; current = current.Parent)
				{
					if (current is ContainerControl)
					{
						parent = (ContainerControl)current;
						break;
					}
				}
				//add splitter to this ContainerControl
				if (parent != null)
					parent.Controls.Add(this);
			}

			//set bounds
			this.Bounds = cr;
			//show
			this.Visible = true;
			// Bringing the bar to the front puts it above sibling panels in the z-order, so it is
			// drawn and hit-tested on top of them.
			this.BringToFront();

			// Both values are computed once per drag, after the bar has a parent, because they
			// convert into Parent's client coordinates. OnMouseMove only reads them.
			_availableArea = CalcAvailableArea();
			_canDockFill = GetCanDockFill();
			// Mouse capture routes moves and the button release to this control even when the
			// pointer leaves its thin bounds, so OnMouseMove and OnMouseUp drive the whole drag.
			this.Capture = true;
		}

		internal bool GetCanDockFill()
		{
			Rectangle rect = new Rectangle();
			Rectangle pcr = _linkedControl.Parent.ClientRectangle;
			pcr = _linkedControl.Parent.RectangleToScreen(pcr);
			pcr = Parent.RectangleToClient(pcr);
			Region region = new Region(pcr);

			// Tab & Dock
			if (_linkedControl is CalviNixDock)
			{
				CalviNixDock dock = _linkedControl as CalviNixDock;
				foreach (Control c in dock.Controls)
				{
					C1DockingTab dt = c as C1DockingTab;
					if (dt == null || !dt.Locked)
					{
						Rectangle r = c.Bounds;
						r = dock.RectangleToScreen(r);
						r = Parent.RectangleToClient(r);
						if (dock.Horizontal)
							r = new Rectangle(pcr.Left, r.Top, pcr.Width, r.Height);
						else
							r = new Rectangle(r.Left, pcr.Top, r.Width, pcr.Height);
						region.Exclude(r);
					}
				}
			}

			using (Graphics g = Parent.CreateGraphics())
			{
				RectangleF bounds = region.GetBounds(g);
				rect = new Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);

				// DockStyle.Fill can be started only when linked control tab does't slide any more
				if (_linkedControl is C1DockingTab)
				{
					foreach (Control c in _linkedControl.Parent.Controls)
					{
						if (c is C1DockingTab && c != _linkedControl)
						{
							switch (_side)
							{
								case AnchorStyles.Left:
									if (c.Bounds.Right == _linkedControl.Bounds.Left)
										if (rect.Width > 20)
											rect.Width -= 10;
									break;
								case AnchorStyles.Right:
									if (c.Bounds.Left == _linkedControl.Bounds.Right)
										if (rect.Width > 20)
										{
											rect.Width -= 10;
											rect.X += 10;
										}
									break;
								case AnchorStyles.Top:
									if (c.Bounds.Bottom == _linkedControl.Bounds.Top)
										if (rect.Height > 20)
											rect.Height -= 10;
									break;
								case AnchorStyles.Bottom:
									if (c.Bounds.Top == _linkedControl.Bounds.Bottom)
										if (rect.Width > 20)
										{
											rect.Height -= 10;
											rect.Y += 10;
										}
									break;
							}
						}
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Returns the rectangle, in the bar's parent coordinates, where the bar may be placed. It
		/// starts from the linked control's parent client area, excludes strips that neighbouring
		/// panels must keep, and returns the bounding box of what is left, so a band excluded from
		/// the middle does not shrink the result.
		/// </summary>
		internal Rectangle CalcAvailableArea()
		{
			Rectangle rect = new Rectangle();
			Rectangle pcr = _linkedControl.Parent.ClientRectangle;
			pcr = _linkedControl.Parent.RectangleToScreen(pcr);
			pcr = Parent.RectangleToClient(pcr);
			Region region = new Region(pcr);

			// Tab & Dock
			if (_linkedControl is CalviNixDock)
			{
				CalviNixDock dock = _linkedControl as CalviNixDock;
				// A child that is not a locked docking tab removes a band across the whole parent:
				// full width for a horizontal dock or full height for a vertical one, covering the
				// child's own span.
				foreach (Control c in dock.Controls)
				{
					C1DockingTab dt = c as C1DockingTab;
					if (dt == null || !dt.Locked)
					{
						Rectangle r = c.Bounds;
						r = dock.RectangleToScreen(r);
						r = Parent.RectangleToClient(r);
						if (dock.Horizontal)
							r = new Rectangle(pcr.Left, r.Top, pcr.Width, r.Height);
						else
							r = new Rectangle(r.Left, pcr.Top, r.Width, pcr.Height);
						region.Exclude(r);
					}

					// A locked tab reserves its minimum docking size from the dock's docked edge.
					// For a Top dock with the tab at r.Top = 40, a minimum height of 25 and a tab
					// height of 60, everything from pcr.Top down to 65 is excluded.
					if (dt != null && dt.Locked)
					{
						Rectangle r = c.Bounds;
						r = dock.RectangleToScreen(r);
						r = Parent.RectangleToClient(r);

						if (dock.Dock == DockStyle.Top)
						{
							int height = Math.Min(dock.GetMinDockingTabSize().Height, c.Height);
							region.Exclude(new Rectangle(pcr.Left, pcr.Top, pcr.Width, r.Top - pcr.Top + height));
						}
						else if (dock.Dock == DockStyle.Bottom)
						{
							int bottom = dock.Top + c.Bottom;
							int height = Math.Min(dock.GetMinDockingTabSize().Height, c.Height);
							int top = bottom - height;
							region.Exclude(new Rectangle(pcr.Left, top, pcr.Width, pcr.Height - top));
						}
						else if (dock.Dock == DockStyle.Left)
						{
							int right = c.Left;
							int width = Math.Min(dock.GetMinDockingTabSize().Width, c.Width);
							int left = right + width;
							region.Exclude(new Rectangle(pcr.Left, pcr.Top, left - pcr.Left, pcr.Height));
						}
						else if (dock.Dock == DockStyle.Right)
						{
							int right = dock.Left + c.Right;
							int width = Math.Min(dock.GetMinDockingTabSize().Width, c.Width);
							int left = right - width;
							region.Exclude(new Rectangle(left, pcr.Top, pcr.Width - left, pcr.Height));
						}
					}
				}
			}
			// Tab & TabSlide
			else if (_linkedControl is C1DockingTab && _linkedControl.Parent is CalviNixDock)
			{
				C1DockingTab tab = (C1DockingTab)_linkedControl;
				CalviNixDock dock = (CalviNixDock)_linkedControl.Parent;
				// Each control in the dock, the tab itself included, whose edge meets the tab edge
				// under the bar keeps at least min(its own size, the dock's minimum tab size).
				// That minimum and everything beyond it toward the parent's edge are excluded.
				foreach (Control c in tab.Parent.Controls)
				{
					Rectangle r = dock.RectangleToScreen(c.Bounds);
					r = Parent.RectangleToClient(r);

					if (_side == AnchorStyles.Top && c.Bottom == tab.Top || _side == AnchorStyles.Bottom && c.Bottom == tab.Bottom)
					{
						int height = Math.Min(r.Height, dock.GetMinDockingTabSize().Height);
						region.Exclude(new Rectangle(pcr.Left, pcr.Top, pcr.Width, c.Top + height));
					}
					if (_side == AnchorStyles.Top && c.Top == tab.Top || _side == AnchorStyles.Bottom && c.Top == tab.Bottom)
					{
						int height = Math.Min(r.Height, dock.GetMinDockingTabSize().Height);
						region.Exclude(new Rectangle(pcr.Left, r.Bottom - height, pcr.Width, pcr.Bottom - r.Bottom + height));
					}
					if (_side == AnchorStyles.Left && c.Right == tab.Left || _side == AnchorStyles.Right && c.Right == tab.Right)
					{
						int width = Math.Min(r.Width, dock.GetMinDockingTabSize().Width);
						region.Exclude(new Rectangle(pcr.Left, pcr.Top, c.Left + width, pcr.Height));
					}
					if (_side == AnchorStyles.Left && c.Left == tab.Left || _side == AnchorStyles.Right && c.Left == tab.Right)
					{
						int width = Math.Min(r.Width, dock.GetMinDockingTabSize().Width);
						region.Exclude(new Rectangle(r.Right - width, pcr.Top, pcr.Right - r.Right + width, pcr.Height));
					}
				}
			}

			using (Graphics g = Parent.CreateGraphics())
			{
				RectangleF bounds = region.GetBounds(g);
				// Truncating the float bounds to int can lose a fractional pixel at the edges.
				rect = new Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height);
			}
			
			return rect;
		}

		internal void HideSplitter()
		{
			// The final bounds must be converted to screen coordinates before Parent is cleared,
			// because the conversion needs the parent. If the bar was not shown, _result becomes
			// Empty and ResizeLinked returns at once.
			if (ControlVisible)
			{
				// this is the last bounds in screen
				_result = Parent.RectangleToScreen(Bounds);

				//remove
				this.Capture = false;
				this.Visible = false;
				// Detaching from the parent removes the bar from the control tree until the next
				// ShowSplitter adds it again.
				this.Parent = null;

				// restore cursor
				Cursor.Current = Cursor;
			}
			else
			{
				_result = Rectangle.Empty;
			}
		}

		/// <summary>
		/// A linked control keeps at least 10 pixels. A CalviNixDock may shrink to 0 unless it has
		/// width and holds exactly one C1DockingTab with at least one tab page.
		/// </summary>
		private int GetMinLinkedSize(Control control)
		{
			int minSize = 10;
			if (control is CalviNixDock)
			{
				minSize = 0;
				if (control.Width > 0 && control.Controls.Count == 1 &&
					control.Controls[0] is C1DockingTab &&
					((C1DockingTab)control.Controls[0]).TabCount > 0)
				{
					minSize = 10;
				}
			}
			return minSize; 
		}

		/// <summary>
		/// Any neighbour that is not a CalviNixDock may give up space. A dock may give up space
		/// only when its size exceeds value, which callers pass as 50 for widths and 30 for
		/// heights.
		/// </summary>
		private bool CanUseControlSpace(Control c, int controlValue, int value)
		{
			return !(c is CalviNixDock) || (controlValue > value);
		}


		/// <summary>
		/// Read only by the edge clamping in OnMouseMove.
		/// </summary>
		internal bool IsTabSlideLinked
		{
			get { return this._linkedControl is TabSlide; }
		}
		/// <summary>
		/// Applies the finished drag. _result is converted into the linked control's parent
		/// coordinates, and the linked control is resized either alone or together with one
		/// opposite neighbour, with both sharing their combined span.
		/// </summary>
		void ResizeLinked()
		{
			if (_result == Rectangle.Empty)
				return;

			Rectangle current = _linkedControl.Bounds;
			Rectangle result = _linkedControl.Parent.RectangleToClient(_result);

			Control opposite = null;
			Rectangle oppositeOldBounds = Rectangle.Empty;
			Rectangle oppositeCombinedBounds = Rectangle.Empty;
			// For each side, only the first qualifying CalviNixDock or C1DockingTab sibling whose
			// edge touches the edge under the bar becomes the opposite, because later candidates
			// fail the opposite == null test.
			switch (_side)
			{
				case AnchorStyles.Left:
					foreach (Control control in _linkedControl.Parent.Controls)
					{
						if (control == _linkedControl)
							continue;

						if ((control is CalviNixDock || control is C1DockingTab) &&
							control.Bounds.Right == this._linkedControl.Bounds.Left && 
							CanUseControlSpace(control, control.Bounds.Width, 50) && 
							opposite == null)
						{
							opposite = control;
							oppositeOldBounds = control.Bounds;
							oppositeCombinedBounds = new Rectangle(oppositeOldBounds.X, oppositeOldBounds.Top,
								oppositeOldBounds.Width + current.Width, result.Height);
						}
					}
					if (opposite != null)
					{
						// The opposite gets the space up to the bar's left edge, clamped so that
						// each control keeps its minimum. Example: opposite X=0 W=100, linked
						// X=100 W=200 and bar dropped at 150 give a combined width of 300, so the
						// opposite gets width 150 and linked becomes (150, 150 wide).
						int width = Math.Max(result.Left - oppositeOldBounds.Left, GetMinLinkedSize(opposite));
						width = Math.Min(oppositeCombinedBounds.Width - GetMinLinkedSize(this._linkedControl), width);
						result = new Rectangle(oppositeCombinedBounds.X + width, oppositeCombinedBounds.Y, oppositeCombinedBounds.Width - width, oppositeCombinedBounds.Height);
						// When both controls share a Dock value, the opposite takes the combined
						// height. Otherwise it keeps its own height.
						int oheight = opposite.Dock == this._linkedControl.Dock ? oppositeCombinedBounds.Height : opposite.Height;
						oppositeOldBounds = new Rectangle(oppositeCombinedBounds.X, oppositeCombinedBounds.Y, width, oheight);
					}
					else
					{
						// With no opposite, only the edge under the bar moves and the linked
						// control's right edge stays fixed.
						result = new Rectangle(result.Left, result.Top, current.Right - result.Left, result.Height);
					}
					break;

				case AnchorStyles.Right:
					foreach (Control control in _linkedControl.Parent.Controls)
					{
						if (control == _linkedControl)
							continue;

						if ((control is CalviNixDock || control is C1DockingTab) &&
							control.Bounds.Left == this._linkedControl.Bounds.Right && 
							CanUseControlSpace(control, control.Bounds.Width, 50) && 
							opposite == null)
						{
							opposite = control;
							oppositeOldBounds = control.Bounds;
							oppositeCombinedBounds = new Rectangle(current.X, current.Top, 
								oppositeOldBounds.Width + current.Width, result.Height);
						}
					}
					if (opposite != null)
					{
						// The boundary is the bar's far edge, so _width is subtracted. Example:
						// linked X=0 W=200, opposite W=100 and bar at 147 with width 3 give the
						// opposite 300-147-3 = 150, leaving linked 150 wide.
						int width = Math.Max(oppositeCombinedBounds.X + oppositeCombinedBounds.Width - result.Left - _width, GetMinLinkedSize(opposite));
						width = Math.Min(oppositeCombinedBounds.Width - GetMinLinkedSize(this._linkedControl), width);
						result = new Rectangle(oppositeCombinedBounds.X, oppositeCombinedBounds.Top, oppositeCombinedBounds.Width - width, oppositeCombinedBounds.Height);
						int oheight = opposite.Dock == this._linkedControl.Dock ? oppositeCombinedBounds.Height : opposite.Height;
						oppositeOldBounds = new Rectangle(result.Right, oppositeCombinedBounds.Top, width, oheight);
					}
					else
					{
						result = new Rectangle(current.Left, result.Top, result.Right - current.Left, result.Height);
					}
					break;

				case AnchorStyles.Top:
					foreach (Control control in _linkedControl.Parent.Controls)
					{
						if (control == _linkedControl)
							continue;

						if ((control is CalviNixDock || control is C1DockingTab) &&
							control.Bounds.Bottom == this._linkedControl.Bounds.Top && 
							CanUseControlSpace(control, control.Bounds.Height, 30) && 
							opposite == null)
						{
							opposite = control;
							oppositeOldBounds = control.Bounds;
							oppositeCombinedBounds = new Rectangle(current.X, oppositeOldBounds.Top, 
								result.Width, current.Height + oppositeOldBounds.Height);
						}
					}
					if (opposite != null)
					{
						// This is the vertical form of the Left case: the opposite above gets the
						// height from its top down to the bar's top, within both minimums.
						int height = Math.Max(result.Top - oppositeCombinedBounds.Y, GetMinLinkedSize(opposite));
						height = Math.Min(oppositeCombinedBounds.Height - GetMinLinkedSize(this._linkedControl), height);
						result = new Rectangle(oppositeCombinedBounds.X, oppositeCombinedBounds.Top + height, oppositeCombinedBounds.Width, oppositeCombinedBounds.Height - height);
						int owidth = opposite.Dock == this._linkedControl.Dock ? oppositeCombinedBounds.Width : opposite.Width;
						oppositeOldBounds = new Rectangle(oppositeCombinedBounds.X, oppositeCombinedBounds.Y, owidth, height);
					}
					else
					{
						result = new Rectangle(result.Left, result.Top, result.Width, current.Bottom - result.Top);
					}
					break;

				case AnchorStyles.Bottom:
					foreach (Control control in _linkedControl.Parent.Controls)
					{
						if (control == _linkedControl)
							continue;

						if ((control is CalviNixDock || control is C1DockingTab) &&
							control.Bounds.Top == this._linkedControl.Bounds.Bottom && 
							CanUseControlSpace(control, control.Bounds.Height, 30) && 
							opposite == null)
						{
							opposite = control;
							oppositeOldBounds = control.Bounds;
							oppositeCombinedBounds = new Rectangle(current.X, current.Top, 
								result.Width, current.Height + oppositeOldBounds.Height);
						}
					}
					if (opposite != null)
					{
						// This is the vertical form of the Right case: the opposite below gets the
						// height from the bar's bottom edge to the end of the combined span.
						int height = Math.Max(oppositeCombinedBounds.Y + oppositeCombinedBounds.Height - result.Top - _width, GetMinLinkedSize(opposite));
						height = Math.Min(oppositeCombinedBounds.Height - GetMinLinkedSize(this._linkedControl), height);
						result = new Rectangle(oppositeCombinedBounds.X, oppositeCombinedBounds.Top, oppositeCombinedBounds.Width, oppositeCombinedBounds.Height - height);
						int owidth = opposite.Dock == this._linkedControl.Dock ? oppositeCombinedBounds.Width : opposite.Width;
						oppositeOldBounds = new Rectangle(oppositeCombinedBounds.X, oppositeCombinedBounds.Top + result.Height, owidth, height);
					}
					else
					{
						result = new Rectangle(result.Left, current.Top, result.Width, result.Bottom - current.Top);
					}
					break;
			}


			// The docking manager can veto the resize. When OnResize returns false, no bounds
			// change.
			if (!DockingManagers.For(this._linkedControl).OnResize(
				new ResizeEventArgs(this._linkedControl, _side, result.Size, opposite)))
				return;

			// Layout of the shared parent, and of each tab's parent through SuspendLayoutParent,
			// is suspended while both bounds change and resumed in reverse order, so a state with
			// only one control moved is never laid out.
			this._linkedControl.Parent.SuspendLayout();
			if (this._linkedControl is C1DockingTab)
				((C1DockingTab)this._linkedControl).SuspendLayoutParent();
			this._linkedControl.Bounds = result;
			if (opposite != null)
			{
				if (opposite is C1DockingTab)
					((C1DockingTab)opposite).SuspendLayoutParent();

				opposite.Bounds = oppositeOldBounds;

				if (opposite is C1DockingTab)
					((C1DockingTab)opposite).ResumeLayoutParent();
			}
			if (this._linkedControl is C1DockingTab)
				((C1DockingTab)this._linkedControl).ResumeLayoutParent();
			this._linkedControl.Parent.ResumeLayout();
		}

		/// <summary>
		/// Moves the bar along its single axis. The cross-axis coordinate is zeroed so that only
		/// the drag direction follows the mouse.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point target = new Point(e.X, e.Y);

			if (_horz)
			{
				target.X = 0;
				Cursor.Current = Cursors.HSplit;
			}
			else
			{
				target.Y = 0;
				Cursor.Current = Cursors.VSplit;
			}

			// The point is converted from the bar's own coordinates to its parent's, where
			// _availableArea is expressed.
			target = Parent.PointToClient(PointToScreen(target));

			int controlGap = 0;
			int dockFuse = 0;

			// With both offsets at zero, a point before the area snaps to its start. A point past
			// the end snaps to the end minus the bar's thickness when _canDockFill is set, and to
			// the end itself otherwise. Example: Top=10, Bottom=300, height 3 and mouse at 350
			// give 297 or 300.
			if (_horz)
			{
				if (target.Y < _availableArea.Top + dockFuse && _canDockFill)
					target.Y = _availableArea.Top + (IsTabSlideLinked ? controlGap / 2 : 0);
				else if (target.Y < _availableArea.Top + controlGap)
					target.Y = _availableArea.Top + controlGap;
				else if (target.Y > _availableArea.Bottom - dockFuse && _canDockFill)
					target.Y = _availableArea.Bottom - this.Height - (IsTabSlideLinked ? controlGap / 2 : 0);
				else if (target.Y > _availableArea.Bottom - controlGap)
					target.Y = _availableArea.Bottom - controlGap;
			}
			else
			{
				if (target.X < _availableArea.Left + dockFuse && _canDockFill)
					target.X = _availableArea.Left + (IsTabSlideLinked ? controlGap / 2 : 0);
				else if (target.X < _availableArea.Left + controlGap)
					target.X = _availableArea.Left + controlGap;
				else if (target.X > _availableArea.Right - dockFuse && _canDockFill)
					target.X = _availableArea.Right - this.Width - (IsTabSlideLinked ? controlGap / 2 : 0);
				else if (target.X > _availableArea.Right - controlGap)
					target.X = _availableArea.Right - controlGap;
			}
			this.Location = target;

			base.OnMouseMove(e);
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// HideSplitter must run first, because it sets the _result that ResizeLinked reads.
			HideSplitter();
			ResizeLinked();
			base.OnMouseUp(e);
		}

		private Control _linkedControl = null;
		private bool _horz = false;
		private AnchorStyles _side;
		/// <summary>
		/// The default of 3 holds only until ShowSplitter. The Right and Bottom cases use this
		/// value to put the boundary at the bar's far edge.
		/// </summary>
		private int _width = 3;
		/// <summary>
		/// Screen rectangle of the bar when it was last hidden, or Empty if it was not showing.
		/// </summary>
		private Rectangle _result = Rectangle.Empty;
		private Rectangle _availableArea = Rectangle.Empty;
		private bool _canDockFill = true;
		private bool _visible = true;
	}
}
