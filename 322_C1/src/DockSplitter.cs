/*
 * Temporary splitter bar for resizing a docked control by dragging one of its edges. Attach builds
 * a thin strip along the chosen edge of the target, places it on the form (or on the nearest
 * ContainerControl), computes the drag limits and captures the mouse. OnMouseMove slides the strip
 * along one axis inside those limits. OnMouseUp calls Detach, which records the strip's final
 * screen rectangle and removes it, and then Resize turns that rectangle into new bounds for the
 * target and for one neighbour that takes up the difference. Resize reads the rectangle that
 * Detach stores, so Detach must run first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking.Drawing;
using System.Security.Permissions;

internal class DockSplitter : Control
{
	/// <summary>
	/// Docked control being resized; Resize works in the client coordinates of its parent.
	/// </summary>
	private Control _control;
	/// <summary>
	/// True for Top and Bottom edges, where the strip moves vertically and uses the HSplit cursor.
	/// </summary>
	private bool _horizontal;
	private AnchorStyles _anchor;
	/// <summary>
	/// Thickness of the strip in pixels; the Right and Bottom branches of Resize also subtract it
	/// to find the strip's far edge.
	/// </summary>
	private int _areaSize = 3;
	/// <summary>
	/// Screen rectangle of the strip when Detach removed it; Empty means Resize has nothing to
	/// apply.
	/// </summary>
	private Rectangle _captureArea = Rectangle.Empty;
	/// <summary>
	/// Drag limits in the splitter parent's client coordinates, from ComputeDragBounds.
	/// </summary>
	private Rectangle _constraints = Rectangle.Empty;
	private bool _hideOnOutOfBounds = true;
	/// <summary>
	/// Backs Shown and mirrors the last value assigned to IsActive.
	/// </summary>
	private bool _persistent = true;

	/// <summary>
	/// Starts with empty bounds and hidden. It is not selectable, so it never takes focus, and it
	/// is painted over a pattern bitmap on a transparent background.
	/// </summary>
	public DockSplitter()
	{
		this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		this.SetStyle(ControlStyles.UserPaint, true);
		this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		this.SetStyle(ControlStyles.Selectable, false);

		this.Bounds = Rectangle.Empty;
		this.BackColor = Color.Transparent;
		this.BackgroundImage = DockingTabRenderer.TransparentPatternBitmap;
		this.IsActive = false;
	}

	/// <summary>
	/// Setting this value shows or hides the strip and also records the state in _persistent.
	/// </summary>
	public bool IsActive
	{
		get
		{
			return Visible;
		}
		set
		{
			Visible = value;
			_persistent = value;
		}
	}

	/// <summary>
	/// Reports the last value assigned through IsActive, unlike Visible, which WinForms also
	/// reports as false while a parent is hidden.
	/// </summary>
	internal bool Shown
	{
		get
		{
			return _persistent;
		}
	}

	/// <summary>
	/// A strip that is already shown is detached before it is attached again. The strip is laid
	/// along the given edge of the target, with a thickness of areaSize.
	/// </summary>
	public void Attach(Control targetControl, int areaSize, AnchorStyles anchor, bool changeCursor = true)
	{
		if (this.Shown)
			this.Detach();

		Form form = targetControl.FindForm();

		_control = targetControl;
		_areaSize = areaSize;
		_anchor = anchor;

		Rectangle rc = targetControl.ClientRectangle;
		Cursor cursor = Cursors.Default;

		switch (anchor)
		{
			// Example: a client area of 200x100 with areaSize 3 gives Left (0,0,3,100), and Right
			// gives (197,0,3,100).
			case AnchorStyles.Left:
				rc = new Rectangle(rc.X, rc.Y, _areaSize, rc.Height);
				cursor = Cursors.VSplit;
				_horizontal = false;
				break;
			case AnchorStyles.Right:
				rc = new Rectangle(rc.Right - _areaSize, rc.Y, _areaSize, rc.Height);
				cursor = Cursors.VSplit;
				_horizontal = false;
				break;
			case AnchorStyles.Top:
				rc = new Rectangle(rc.X, rc.Y, rc.Width, _areaSize);
				cursor = Cursors.HSplit;
				_horizontal = true;
				break;
			case AnchorStyles.Bottom:
				rc = new Rectangle(rc.X, rc.Bottom - _areaSize, rc.Width, _areaSize);
				cursor = Cursors.HSplit;
				_horizontal = true;
				break;
			// Top|Bottom keeps the whole client rectangle and the default cursor, and leaves
			// _horizontal unchanged.
			case AnchorStyles.Top | AnchorStyles.Bottom:
				break;
		}
		if (changeCursor)
			this.Cursor = cursor;

		// Converts rc from the target's client coordinates into the form's coordinates by adding
		// the Left and Top of every control up to the form. Example: a target at (10,20) inside a
		// panel at (5,5) shifts rc by (15,25).
		for (Control c = targetControl; c != form && c != null; c = c.Parent)
			rc.Offset(c.Left, c.Top);

		if (form != null)
			form.Controls.Add(this);
		else
		{
			// With no form, the strip goes into the nearest ContainerControl ancestor. If there is
			// none, the strip is given no parent.
			ContainerControl cc = null;
			for (Control c = targetControl.Parent; c != null; c = c.Parent)
			{
				ContainerControl cc2 = c as ContainerControl;
				if (cc2 != null)
				{
					cc = cc2;
					break;
				}
			}

			if (cc != null)
				cc.Controls.Add(this);
		}

		// Bounds and parent must be set before the two calls below, because both of them map
		// rectangles through this.Parent.
		this.Bounds = rc;
		this.IsActive = true;
		this.BringToFront();

		_constraints = this.ComputeDragBounds();
		_hideOnOutOfBounds = this.CanSnapToEdges();
		// Capturing the mouse sends moves and the button release to the strip even outside its
		// bounds, so OnMouseUp runs wherever the drag ends.
		this.Capture = true;
	}

	/// <summary>
	/// Every path returns false, so Attach always leaves _hideOnOutOfBounds false, and OnMouseMove
	/// then uses only its plain clamping branches.
	/// </summary>
	internal bool CanSnapToEdges()
	{
		Rectangle r = new Rectangle(); ;
		Rectangle parentRect = _control.Parent.ClientRectangle;
		parentRect = _control.Parent.RectangleToScreen(parentRect);
		parentRect = this.Parent.RectangleToClient(parentRect);
		Region r1 = new Region(parentRect);

		if (_control is CalviNixDock)
		{
			CalviNixDock dock = _control as CalviNixDock;
			foreach (Control c in dock.Controls)
			{
				C1DockingTab tab = c as C1DockingTab;
				if (tab != null && tab.IsLocked)
					continue;

				Rectangle rcDock = c.Bounds;
				rcDock = dock.RectangleToScreen(rcDock);
				rcDock = this.Parent.RectangleToClient(rcDock);
				if (dock.Horizontal)
				{
					rcDock = new Rectangle(parentRect.Left, rcDock.Top, parentRect.Width, rcDock.Height);
				}
				else
				{
					rcDock = new Rectangle(rcDock.Left, parentRect.Top, rcDock.Width, parentRect.Height);
				}

				r1.Exclude(rcDock);
			}
		}
		using (Graphics g = this.Parent.CreateGraphics())
		{
			RectangleF rf = r1.GetBounds(g);
			r = new Rectangle((int)rf.X, (int)rf.Y, (int)rf.Width, (int)rf.Height);
			if (_control is C1DockingTab)
			{
				foreach (Control c in _control.Parent.Controls)
				{
					if (c is C1DockingTab && c != _control)
					{
						switch (_anchor)
						{
							case AnchorStyles.Top | AnchorStyles.Bottom: continue;
							case AnchorStyles.Left:
								if (c.Bounds.Right == _control.Bounds.Left && r.Width > 20)
									r.Width -= 10;
								continue;
							case AnchorStyles.Right:
								if (c.Bounds.Left == _control.Bounds.Right && r.Width > 20)
								{
									r.Width -= 10;
									r.X = r.X + 10;
								}
								continue;
							case AnchorStyles.Top:
								if (c.Bounds.Bottom == _control.Bounds.Top && r.Height > 20)
									r.Height -= 10;
								continue;
							case AnchorStyles.Bottom:
								if (c.Bounds.Top == _control.Bounds.Bottom && r.Width > 20)
								{
									r.Height -= 10;
									r.Y = r.Y + 10;
								}
								continue;
						}
					}
				}

			}
		}
		return false;
	}

	/// <summary>
	/// Starts from the client area of the target's parent, mapped into the splitter parent's
	/// coordinates, and cuts out bands the strip must not enter. It returns the bounding box of
	/// what remains, so a band cut out of the middle does not narrow the result.
	/// </summary>
	internal Rectangle ComputeDragBounds()
	{
		Rectangle r = new Rectangle(); ;
		Rectangle parentRect = _control.Parent.ClientRectangle;
		parentRect = _control.Parent.RectangleToScreen(parentRect);
		parentRect = this.Parent.RectangleToClient(parentRect);
		Region r1 = new Region(parentRect);

		if (_control is CalviNixDock)
		{
			CalviNixDock dock = _control as CalviNixDock;
			// Each unlocked child removes a band the full width (or full height) of the parent at
			// its own position, so the strip cannot be dropped over it.
			foreach (Control c in dock.Controls)
			{
				C1DockingTab tab = c as C1DockingTab;
				if (tab == null || (!tab.IsLocked))
				{
					Rectangle rcDock = c.Bounds;
					rcDock = dock.RectangleToScreen(rcDock);
					rcDock = this.Parent.RectangleToClient(rcDock);
					if (dock.Horizontal)
					{
						rcDock = new Rectangle(parentRect.Left, rcDock.Top, parentRect.Width, rcDock.Height);
					}
					else
					{
						rcDock = new Rectangle(rcDock.Left, parentRect.Top, rcDock.Width, parentRect.Height);
					}

					r1.Exclude(rcDock);
				}
				if (tab != null && tab.IsLocked)
				{
					Rectangle rcDock = c.Bounds;
					rcDock = dock.RectangleToScreen(rcDock);
					rcDock = this.Parent.RectangleToClient(rcDock);
					// Each locked tab keeps at least the smaller of its own size and the dock's
					// default size. Example for a Top dock: with the tab's top at 40, a default
					// height of 150 and a tab height of 100, the band from the parent's top down
					// to 140 is excluded.
					if (dock.Dock == DockStyle.Top)
					{
						int cy = Math.Min(dock.GetDefaultSize().Height, c.Height);
						r1.Exclude(new Rectangle(parentRect.Left, parentRect.Top, parentRect.Width,
							rcDock.Top - parentRect.Top + cy));
					}
					else if (dock.Dock == DockStyle.Bottom)
					{
						int top = dock.Top + c.Bottom;
						int cy = Math.Min(dock.GetDefaultSize().Height, c.Height);
						int top2 = top - cy;
						r1.Exclude(new Rectangle(parentRect.Left, top2, parentRect.Width, parentRect.Height - top2));
					}
					else if (dock.Dock == DockStyle.Left)
					{
						int left = c.Left;
						int cx = Math.Min(dock.GetDefaultSize().Width, c.Width);
						int right2 = left + cx;
						r1.Exclude(new Rectangle(parentRect.Left, parentRect.Top, right2 - parentRect.Left, parentRect.Height));
					}
					else if (dock.Dock == DockStyle.Right)
					{
						int right = dock.Left + c.Right;
						int cx = Math.Min(dock.GetDefaultSize().Width, c.Width);
						int left2 = right - cx;
						r1.Exclude(new Rectangle(left2, parentRect.Top, parentRect.Width - left2, parentRect.Height));
					}
				}
			}
		}
		else if (_control is C1DockingTab && _control.Parent is CalviNixDock)
		{
			C1DockingTab tab = (C1DockingTab)_control;
			CalviNixDock dock = (CalviNixDock)_control.Parent;
			// Each control in the dock whose edge lines up with the dragged edge of the tab
			// excludes a band, sized by the smaller of its own extent and the dock's default size,
			// that the strip cannot cross.
			foreach (Control c in tab.Parent.Controls)
			{
				Rectangle rcDock = dock.RectangleToScreen(c.Bounds);
				rcDock = this.Parent.RectangleToClient(rcDock);
				if ((_anchor == AnchorStyles.Top && c.Bottom == tab.Top) ||
					(_anchor == AnchorStyles.Bottom && c.Bottom == tab.Bottom))
				{
					int cy = rcDock.Height;
					int cy2 = Math.Min(cy, dock.GetDefaultSize().Height);
					r1.Exclude(new Rectangle(parentRect.Left, parentRect.Top, parentRect.Width,
						c.Top + cy2));
				}
				if ((_anchor == AnchorStyles.Top && c.Top == tab.Top) ||
					(_anchor == AnchorStyles.Bottom && c.Top == tab.Bottom))
				{
					int cy = rcDock.Height;
					int cy2 = Math.Min(cy, dock.GetDefaultSize().Height);
					int top2 = rcDock.Bottom - cy2;
					r1.Exclude(new Rectangle(parentRect.Left, top2, parentRect.Width, parentRect.Bottom - rcDock.Bottom + cy2));
				}
				if ((_anchor == AnchorStyles.Left && c.Right == tab.Left) ||
					(_anchor == AnchorStyles.Right && c.Right == tab.Right))
				{
					int cx = rcDock.Width;
					int cx2 = Math.Min(cx, dock.GetDefaultSize().Width);
					r1.Exclude(new Rectangle(parentRect.Left, parentRect.Top, c.Left + cx2, parentRect.Height));
				}
				if ((_anchor == AnchorStyles.Left && c.Left == tab.Left) ||
					(_anchor == AnchorStyles.Right && c.Left == tab.Right))
				{
					int cx = rcDock.Width;
					int cx2 = Math.Min(cx, dock.GetDefaultSize().Width);
					int left2 = rcDock.Right - cx2;
					r1.Exclude(new Rectangle(left2, parentRect.Top, parentRect.Right - rcDock.Right + cx2, parentRect.Height));
				}
			}
		}
		// Region bounds are floating point, so the values are truncated to whole pixels.
		using (Graphics g = this.Parent.CreateGraphics())
		{
			RectangleF rf = r1.GetBounds(g);
			r = new Rectangle((int)rf.X, (int)rf.Y, (int)rf.Width, (int)rf.Height);
		}
		return r;
	}

	/// <summary>
	/// The strip's screen rectangle is recorded before it loses its parent, because
	/// RectangleToScreen needs the parent. When the strip is not shown, the stored area is cleared
	/// so that Resize does nothing.
	/// </summary>
	internal void Detach()
	{
		if (this.Shown)
		{
			_captureArea = this.Parent.RectangleToScreen(this.Bounds);
			this.Capture = false;
			this.IsActive = false;
			this.Parent = null;
			Cursor.Current = this.Cursor;
		}
		else
			_captureArea = Rectangle.Empty;
	}

	/// <summary>
	/// Minimum extent either side may keep: 10 pixels in general. For a CalviNixDock it is 0,
	/// unless the dock has width and holds exactly one C1DockingTab that has tabs.
	/// </summary>
	private int GetMinSize(Control pair)
	{
		int min = 10;
		if (pair is CalviNixDock)
		{
			min = 0;
			if (pair.Width > 0 && pair.Controls.Count == 1 && pair.Controls[0] is C1DockingTab && ((C1DockingTab)pair.Controls[0]).TabCount > 0)
				min = 10;
		}
		return min;
	}

	/// <summary>
	/// True for any control that is not a CalviNixDock, or for a dock whose size is greater than
	/// the threshold given (50 for widths and 30 for heights in Resize).
	/// </summary>
	private bool IsPairEmpty(Control pair, int value0, int value10)
	{
		return !(pair is CalviNixDock) || value0 > value10;
	}

	internal bool IsAttachedToTab
	{
		get { return _control is TabSlidePanel; }
	}

	/// <summary>
	/// Moves the dragged edge of the target to where the strip was released. The first adjacent
	/// dock or tab that passes IsPairEmpty becomes the pair, and the two split their combined size.
	/// Without a pair, the edge opposite the drag stays fixed.
	/// </summary>
	private void Resize()
	{
		if (_captureArea == Rectangle.Empty)
			return;

		Rectangle rcDock = _control.Bounds;
		Rectangle rcScreen = _control.Parent.RectangleToClient(_captureArea);
		Control pair = null;
		Rectangle rcPair = Rectangle.Empty;
		Rectangle rcPairResult = Rectangle.Empty;

		switch (_anchor)
		{
			case AnchorStyles.Left:
				foreach (Control c in _control.Parent.Controls)
				{
					if (c != _control)
					{
						if (c is CalviNixDock || c is C1DockingTab)
						{
							if (c.Bounds.Right == _control.Bounds.Left && this.IsPairEmpty(c, c.Bounds.Width, 50))
							{
								if (pair == null)
								{
									pair = c;
									rcPair = c.Bounds;
									// Left example: pair (0,0,100,300), target (100,0,150,300),
									// strip left at 130. The combined rectangle is (0,0,250,300),
									// dx is 130, the target becomes (130,0,120,300) and the pair
									// becomes (0,0,130,300).
									rcPairResult = new Rectangle(rcPair.X, rcPair.Top, rcPair.Width + rcDock.Width, rcScreen.Height);
								}
							}
						}
					}
				}
				if (pair != null)
				{
					// dx is the pair's new width. It is clamped so that the pair keeps its minimum
					// and the target keeps its own minimum.
					int dx = Math.Max((rcScreen.Left - rcPair.Left), this.GetMinSize(pair));
					dx = Math.Min((rcPairResult.Width - this.GetMinSize(_control)), dx);
					rcScreen = new Rectangle(rcPairResult.X + dx, rcPairResult.Y, rcPairResult.Width - dx, rcPairResult.Height);
					// A pair docked on the same side as the target takes the full combined height;
					// otherwise it keeps its own height.
					int dh = pair.Dock == _control.Dock ? rcPairResult.Height : pair.Height;
					rcPair = new Rectangle(rcPairResult.X, rcPairResult.Y, dx, dh);
				}
				else
					rcScreen = new Rectangle(rcScreen.Left, rcScreen.Top, rcDock.Right - rcScreen.Left, rcScreen.Height);

				break;
			case AnchorStyles.Right:
				foreach (Control c in _control.Parent.Controls)
				{
					if (c != _control)
					{
						if (c is CalviNixDock || c is C1DockingTab)
						{
							if (c.Bounds.Left == _control.Bounds.Right && this.IsPairEmpty(c, c.Bounds.Width, 50))
							{
								if (pair == null)
								{
									pair = c;
									rcPair = c.Bounds;
									rcPairResult = new Rectangle(rcDock.X, rcDock.Top, rcPair.Width + rcDock.Width, rcScreen.Height);
								}
							}
						}
					}
				}
				if (pair != null)
				{
					// The distance from the strip's far edge to the pair's far edge becomes the
					// pair's width. Example: combined (0,0,250,300), strip left 197, size 3: dx =
					// 250-197-3 = 50, so the target becomes 200 wide and the pair starts at 200.
					int dx = Math.Max(((rcPairResult.X + rcPairResult.Width) - rcScreen.Left - _areaSize), this.GetMinSize(pair));
					dx = Math.Min((rcPairResult.Width - this.GetMinSize(_control)), dx);
					rcScreen = new Rectangle(rcPairResult.X, rcPairResult.Top, rcPairResult.Width - dx, rcPairResult.Height);
					int cy = pair.Dock == _control.Dock ? rcPairResult.Height : pair.Height;
					rcPair = new Rectangle(rcScreen.Right, rcPairResult.Top, dx, cy);
				}
				else
					rcScreen = new Rectangle(rcDock.Left, rcScreen.Top, rcScreen.Right - rcDock.Left, rcScreen.Height);

				break;
			case AnchorStyles.Top:
				foreach (Control c in _control.Parent.Controls)
				{
					if (c != _control)
					{
						if (c is CalviNixDock || c is C1DockingTab)
						{
							if (c.Bounds.Bottom == _control.Bounds.Top && this.IsPairEmpty(c, c.Bounds.Height, 30))
							{
								if (pair == null)
								{
									pair = c;
									rcPair = c.Bounds;
									rcPairResult = new Rectangle(rcDock.X, rcPair.Y, rcScreen.Width, rcDock.Height + rcPair.Height);
								}
							}
						}
					}
				}
				if (pair != null)
				{
					int dy = Math.Max((rcScreen.Top - rcPairResult.Top), this.GetMinSize(pair));
					dy = Math.Min((rcPairResult.Height - this.GetMinSize(_control)), dy);
					rcScreen = new Rectangle(rcPairResult.X, rcPairResult.Top + dy, rcPairResult.Width, rcPairResult.Height - dy);
					int cx = pair.Dock == _control.Dock ? rcPairResult.Width : pair.Width;
					rcPair = new Rectangle(rcPairResult.X, rcPairResult.Y, cx, dy);
				}
				else
					rcScreen = new Rectangle(rcScreen.Left, rcScreen.Top, rcScreen.Width, rcDock.Bottom - rcScreen.Top);
				break;
			case AnchorStyles.Bottom:
				foreach (Control c in _control.Parent.Controls)
				{
					if (c != _control)
					{
						if (c is CalviNixDock || c is C1DockingTab)
						{
							if (c.Bounds.Top == _control.Bounds.Bottom && this.IsPairEmpty(c, c.Bounds.Height, 30))
							{
								if (pair == null)
								{
									pair = c;
									rcPair = c.Bounds;
									rcPairResult = new Rectangle(rcDock.X, rcDock.Y, rcScreen.Width, rcDock.Height + rcPair.Height);
								}
							}
						}
					}
				}
				if (pair != null)
				{
					int dy = Math.Max((rcPairResult.Y + rcPairResult.Height - rcScreen.Top - _areaSize), this.GetMinSize(pair));
					dy = Math.Min((rcPairResult.Height - this.GetMinSize(_control)), dy);
					rcScreen = new Rectangle(rcPairResult.X, rcPairResult.Top, rcPairResult.Width, rcPairResult.Height - dy);
					int cx = pair.Dock == _control.Dock ? rcPairResult.Width : pair.Width;
					rcPair = new Rectangle(rcPairResult.X, rcPairResult.Top + rcScreen.Height, cx, dy);
				}
				else
					rcScreen = new Rectangle(rcScreen.Left, rcDock.Top, rcScreen.Width, rcScreen.Bottom - rcDock.Top);
				break;
		}

		// Listeners can veto the resize. When RaiseResize returns false, no bounds are changed.
		if (!DockingManagerRegistry.GetManagersForControl(_control).RaiseResize(
			new ResizeEventArgs(_control, _anchor, rcScreen.Size, pair)))
			return;

		// Layout is suspended around both bounds assignments so that the parent does not re-layout
		// between them. Each SuspendParentLayout is paired with the matching ResumeParentLayout in
		// reverse order.
		_control.Parent.SuspendLayout();

		if (_control is C1DockingTab)
			((C1DockingTab)_control).SuspendParentLayout();
		_control.Bounds = rcScreen;

		if (pair != null)
		{
			if (pair is C1DockingTab)
				((C1DockingTab)pair).SuspendParentLayout();
			pair.Bounds = rcPair;
			if (pair is C1DockingTab)
				((C1DockingTab)pair).ResumeParentLayout();
		}

		if (_control is C1DockingTab)
			((C1DockingTab)_control).ResumeParentLayout();
		_control.Parent.ResumeLayout();
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		// Zeroes the coordinate along the strip so that only the axis across it follows the mouse.
		// The cursor is set on every move while the mouse is captured.
		Point p = new Point(e.X, e.Y);
		if (_horizontal)
		{
			p.X = 0;
			Cursor.Current = Cursors.HSplit;
		}
		else
		{
			p.Y = 0;
			Cursor.Current = Cursors.VSplit;
		}

		p = this.Parent.PointToClient(this.PointToScreen(p));
		// With size and size1 both 0, a position beyond a limit is set to that limit, and
		// positions between the limits pass through unchanged.
		int size = 0;
		int size1 = 0;

		if (_horizontal)
		{
			if (p.Y < _constraints.Top + size1 && _hideOnOutOfBounds)
				p.Y = _constraints.Top + (IsAttachedToTab ? size / 2 : 0);
			else if (p.Y < _constraints.Top + size)
				p.Y = _constraints.Top + size;
			else if (p.Y > _constraints.Bottom - size1 && _hideOnOutOfBounds)
				p.Y = _constraints.Bottom - Height - (IsAttachedToTab ? size / 2 : 0);
			else if (p.Y > _constraints.Bottom - size)
				p.Y = _constraints.Bottom - size;
		}
		else
		{
			if (p.X < _constraints.Left + size1 && _hideOnOutOfBounds)
				p.X = _constraints.Left + (IsAttachedToTab ? size / 2 : 0);
			else if (p.X < _constraints.Left + size)
				p.X = _constraints.Left + size;
			else if (p.X > _constraints.Right - size1 && _hideOnOutOfBounds)
				p.X = _constraints.Right - Width - (IsAttachedToTab ? size / 2 : 0);
			else if (p.X > _constraints.Right - size)
				p.X = _constraints.Right - size;
		}

		this.Location = p;
		base.OnMouseMove(e);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		// Detach must run first, because it stores the release rectangle that Resize reads.
		this.Detach();
		this.Resize();
		base.OnMouseUp(e);
	}
}
