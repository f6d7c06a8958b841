using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix;

/// <summary>
/// Borderless floating window that hosts one control at Controls[0], drawing a border and caption
/// around it. Its owner form is the one passed in, and it hides or shows itself on a 100 ms timer.
/// </summary>
internal class DockHost : Form
{
	internal enum DragMode
	{
		Uninitialized = 0,
		Idle = 1,
		Moving = 2,
		ResizeLeft = 3,
		ResizeTop = 4,
		ResizeRight = 5,
		ResizeBottom = 6,
	}
	private Form _form;
	internal CalviNixDock commandDock;
	const int WM_ACTIVATE = 0x0006;	// Message Code
	const int WM_MOUSEACTIVATE = 0x0021;	// Message Code
	const int WM_NCACTIVATE = 0x0086;	// Message Code
	const int MA_NOACTIVATE = 3;
	const int InSize = 2;
	DragMode _st = DragMode.Uninitialized;
	/// <summary>
	/// Re-entrancy counter. While it is above zero, OnLayout returns at once and OnPaint draws
	/// nothing.
	/// </summary>
	int _stopLayout;
	GuardedTimer _timer;
	Size _sizeFloat; 
	private static StringFormat _stringFormat; // format mode for back label
	static DockHost()
	{
		_stringFormat = StringFormat.GenericDefault.Clone() as StringFormat;
		_stringFormat.HotkeyPrefix = HotkeyPrefix.Hide;
		_stringFormat.Trimming = StringTrimming.EllipsisCharacter;
		_stringFormat.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
		_stringFormat.Alignment = StringAlignment.Near;
		_stringFormat.LineAlignment = StringAlignment.Center;
	}
	Rectangle _rcBtn = Rectangle.Empty; // the rectangle of the caption
	Rectangle _rcTop = Rectangle.Empty; // the rectangle of the border at the left area
	Rectangle _rcLeft = Rectangle.Empty; // the rectangle of the border at the top area
	Rectangle _rcBottom = Rectangle.Empty; // the rectangle of the border at the bottom area
	Rectangle _rcRight = Rectangle.Empty; // the rectangle of the border at the right area
	int _captionHeight = DefaultCaptionHeight; // the height of the caption
	int _borderSize = DefaultBorderWidth; // the border width
	Point _hookPoint = Point.Empty; // where is the cursor within the form ?
	const int DefaultCaptionHeight = 8;
	const int DefaultBorderWidth = 3;

	#region Constructor/Destructor

	// The constructor of FloatingForm
	public DockHost(Form form, Point location, CalviNixDock cmd)
	{
		// Initialize The Window Styles
		SetStyle(
			ControlStyles.OptimizedDoubleBuffer | 
			ControlStyles.UserPaint | 
			ControlStyles.AllPaintingInWmPaint |
			ControlStyles.SupportsTransparentBackColor, true);

		commandDock = cmd;

		// Initialize the general settings of the window 
		Size = Size.Empty;
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		ShowInTaskbar = false;

		this.BackColor = cmd.BackColor;
		Location = location;
		_form = form;
		// to avoid that the form window will be behind the form which float on
		_form.AddOwnedForm(this);
	
		_st = DragMode.Idle;

		if ( _timer == null )
		{
			_timer = new GuardedTimer();
			// Visibility is polled rather than event driven, so a focus change shows or hides the
			// window within about 100 ms.
			_timer.Interval = 100;
			_timer.Tick += new EventHandler(OnHideTimer);
			_timer.Start();
		}
	}

	// Destroy The FloatingForm
	protected override void Dispose(bool disposing)
	{
		// The timer is stopped only while _form is set. After that WndProc uses default handling
		// and OnHideTimer does nothing.
		if (_form != null)
		{
			_timer.Stop();

			_form = null;
		}

		base.Dispose(disposing);
	}

	#endregion

	#region Public method

	/// <summary>
	/// Does not set _hookPoint. After EndDrag it is Empty, so unless OnMouseDown recorded a grab
	/// point, the window's top-left corner tracks the cursor.
	/// </summary>
	public void BeginMove()
	{
		_st = DragMode.Moving;
		Capture = true;
		Cursor = System.Windows.Forms.Cursors.SizeAll;
	}

	public void EndDrag()
	{
		if (_st != DragMode.Idle)
		{
			_st = DragMode.Idle;
			_hookPoint = Point.Empty;
			Cursor = System.Windows.Forms.Cursors.Default;
			Capture = false;
		}
	}
	#endregion

	#region Properties
	public new Form ParentForm
	{
		get
		{
			return _form;
		}
	}

	public CalviNixDock CommandDock
	{
		get
		{
			return commandDock;
		}
	}

	public Rectangle GetInnerRectangle()
	{
		return new Rectangle(0, 0, ClientRectangle.Width - _borderSize, ClientRectangle.Height-_borderSize);
	}
	#endregion

	private bool _notContainsActiveForm = true;

	/// <summary>
	/// When false, focus in the owner or its owned forms no longer keeps the window visible. Only
	/// parent-form focus, an open customizer, a floating form or FloatHide.Never can still show it.
	/// </summary>
	public void SetAutoHideEnabled(bool contains)
	{
		_notContainsActiveForm = contains;
	}

	/// <summary>
	/// Stops the timer that hides and shows the window with its owner (before the window is given up).
	/// </summary>
	internal void StopTimers()
	{
		if (_timer != null)
			_timer.Stop();
	}

	/// <summary>
	/// Keeps the window above all windows (a floating toolbar restored from a saved layout).
	/// </summary>
	internal void EnablePermanentTopMost()
	{
		TopMost = true;
	}

	/// <summary>
	/// Lets the window go back to staying above its owner only.
	/// </summary>
	internal void OnShownNotTopMost()
	{
		TopMost = false;
	}

	/// <summary>
	/// The floating bar turned horizontal or vertical: the window is laid out for it again.
	/// </summary>
	internal void OnHorizontalPropertyChanged(bool horizontal)
	{
		PerformLayout();
	}

	/// <summary>
	/// Lays the window out again and repaints it.
	/// </summary>
	internal void UpdateLayout()
	{
		PerformLayout();
		Invalidate();
	}

	#region Internal	
	public void ShowWithoutActivate()
	{
		try
		{
			// Shows the window without taking activation from the owner. Any exception from the
			// call is ignored.
			Win32.ShowWindow(Handle, 4/*SW_SHOWNOACTIVATE*/);
		}
		catch{}

		// Leaving Uninitialized stops OnLayout from resetting the size to empty.
		if ( _st == DragMode.Uninitialized )
			_st = DragMode.Idle;
	}

	#endregion

	#region Override methods

	protected override void OnLayout(LayoutEventArgs levent)
	{
		// Setting Size below raises another layout, which this guard swallows.
		if ( _stopLayout > 0 )
			return;
		_stopLayout ++;
		if ( Controls.Count >= 1 )
		{
			Control c = Controls[0];
		
			// calculate caption height
			using ( Graphics g = Graphics.FromHwnd(IntPtr.Zero) )
			{
				// Measured on the screen device context with a 2048 px cap and the no-wrap format,
				// so the caption height follows one line of the form's font.
				SizeF size = g.MeasureString(c.Text, Font, 2048, _stringFormat);
				_AdjustCaption(size, g);
			}

			if ( _st == DragMode.Uninitialized )
			{
				Size = Size.Empty;
			}

			// Places the child inside the border, below the caption. With the default border of 3
			// and a 17 px caption, it sits at (3, 20).
			c.Location = new Point(_borderSize, _borderSize+_captionHeight);

			if ( _sizeFloat == Size.Empty )
				_GetFloatingSize();
			// _sizeFloat is reset to Empty after use, so every layout pass recomputes the window
			// size from the child.
			if ( Size != _sizeFloat )
			{
				Size = _sizeFloat;
				Invalidate();
			}

			_sizeFloat = Size.Empty;
			
		}
		// initialize the rectangles of the caption and the borders
		_rcBtn		= new Rectangle(_borderSize, _borderSize, Width-_borderSize*2, _captionHeight);
		// _rcTop is the left strip (border width, full height) and _rcLeft is the top strip. Mouse
		// handling maps them to ResizeLeft and ResizeTop.
		_rcTop		= new Rectangle(0, 0, _borderSize, Bounds.Height);
		_rcLeft		= new Rectangle(0, 0, Bounds.Width, _borderSize);
		_rcRight	= new Rectangle(Bounds.Width-_borderSize, 0, _borderSize, Bounds.Height);
		_rcBottom	= new Rectangle(0, Bounds.Height-_borderSize, Bounds.Width, _borderSize);
		
		_stopLayout --;
	}

	// get size of floating
	private void _GetFloatingSize()
	{
		if ( Controls.Count == 0 )
		{
			_sizeFloat = Size.Empty;
			return;
		}
		else
		{
			// The child's layout may trigger this form's layout, which is suppressed here.
			_stopLayout++;
			Controls[0].PerformLayout();
			_stopLayout--;
			_sizeFloat = Controls[0].Size;
			// Example: a 100x24 child with border 3 and caption 17 gives a 106x47 window.
			_sizeFloat.Width += _borderSize*2;
			_sizeFloat.Height += _captionHeight+_borderSize*2;
		}
	}

	protected override void WndProc(ref Message m)
	{
		if (_form == null)
		{
			base.WndProc(ref m);
			return;
		}

		switch (m.Msg)
		{
			case WM_ACTIVATE:
				if (m.HWnd == Handle)
				{
					m.Result = (IntPtr)MA_NOACTIVATE;
					// When the masked wParam is nonzero, the owner (or its MDI parent) gets
					// WM_NCACTIVATE so its title bar stays painted active. The message then skips
					// base handling.
					if (((int)m.WParam & 0x1111) != 0)
					{
						// keep the caption of the owner window active
						if (_form.IsMdiChild && _form.MdiParent != null)
							Win32.SendMessage(_form.MdiParent.Handle, WM_NCACTIVATE, 1, 0);
						else
							Win32.SendMessage(_form.Handle, WM_NCACTIVATE, 1, 0);
						return;
					}
				}
				break;
			case WM_MOUSEACTIVATE:
				if (m.HWnd == Handle)
				{
					// Clicking this window never takes activation from the owner.
					m.Result = (IntPtr)MA_NOACTIVATE;
					return;
				}
				break;
		}
		base.WndProc(ref m);
	}

	// Internal
	// the event of OnHideTimer---go on Hide or Show window
	void OnHideTimer(object sender, EventArgs e)
	{
		if (_form == null)
			return;

		// Visible while the owner or this window holds focus, unless the owner is minimized or
		// auto-hide is disabled.
		bool bActivate = _notContainsActiveForm && (_form.ContainsFocus || ContainsFocus) && _form.WindowState != FormWindowState.Minimized;

		// Keep connection with child window 
		if (!bActivate && OwnedForms.Length > 0)
		{
			for (int i = 0; i < OwnedForms.Length; i++)
				if (OwnedForms[i].ContainsFocus)
				{
					bActivate = _notContainsActiveForm;
					break;
				}
		}

		// check if the parent form is active
		if (!bActivate && _form.Parent != null && !(_form.Parent is MdiClient) && _form.Parent.FindForm() != null)
		{
			 bActivate = _form.Parent.FindForm().ContainsFocus;
		}

		// check customizer open
		if (!bActivate)
			bActivate = ContainsOpenCustomizer();

		// check floating form active
		if (!bActivate)
		{
			FloatingDockForm activeForm = Form.ActiveForm as FloatingDockForm;
			if (activeForm != null && activeForm.ContainsFocus
			    && activeForm.Owner == _form && activeForm.DockHost == commandDock)
			{
				bActivate = true;
			}
		}

		// check force show the floater
		if (!bActivate && commandDock?.FloatHide == FloatHide.Never)
			bActivate = true;

		// Hide or Show is called only when the state actually changes, not on every tick.
		if(this.Visible)
		{
			if(!bActivate)
				Hide();
		}
		else if(bActivate)
		{
			ShowWithoutActivate();
		}
	}

	private bool ContainsOpenCustomizer()
	{
		if(_form == null)
			return false;

		foreach (Form f in _form.OwnedForms)
		{
			if (f is C1CustomizerForm)
				return true;
		}
		return false;
	}

	protected override void OnControlAdded(ControlEventArgs e)
	{
		// Layout is suppressed while the child is added or removed. Sizes are computed on the next
		// layout pass.
		_stopLayout++;
		base.OnControlAdded (e);
		_stopLayout--;
	}

	protected override void OnControlRemoved(ControlEventArgs e)
	{
		_stopLayout++;
		base.OnControlRemoved (e);
		_stopLayout--;
	}

	// Draw the border and the caption
	protected override void OnPaint(PaintEventArgs e)
	{
		// Nothing is drawn during layout, without a child, or when the child is not a C1ToolBar.
		if ( _stopLayout > 0 || Controls.Count == 0 )
			return;
		base.OnPaint(e);
		C1ToolBar bar = Controls[0] as C1ToolBar;
		if (bar == null)
			return;
		// The pen is one pixel narrower than the border, so the default border of 3 gives a pen
		// width of 2.
		int borderSize = _borderSize - 1;

		// draw ToolWindow's border
		using (Pen p = new Pen(System.Drawing.SystemColors.ControlDarkDark, borderSize))
		{
			e.Graphics.DrawRectangle(p, borderSize - 1, borderSize - 1, this.Width - borderSize,
				this.Height - borderSize);
		}

		using (Pen p = new Pen(System.Drawing.SystemColors.ControlDarkDark))
		{
			e.Graphics.DrawLine(p, _borderSize - 2, _borderSize - 1, _borderSize - 1, _borderSize - 1);
			e.Graphics.DrawLine(p, this.Width - _borderSize, _borderSize - 1, this.Width - _borderSize + 1,
				_borderSize - 1);
			e.Graphics.DrawLine(p, this.Width - _borderSize, this.Height - _borderSize,
				this.Width - _borderSize + 1, this.Height - _borderSize);
			e.Graphics.DrawLine(p, _borderSize - 2, this.Height - _borderSize, _borderSize - 1,
				this.Height - _borderSize);
		}

		// draw tool window's caption

		Rectangle bkRt = new Rectangle(_borderSize, _borderSize, Width - _borderSize * 2, _captionHeight);
		
		bool done = false;
		if (bar != null)
		{
			// A DrawFloatingCaption handler can set Done to take over drawing. Otherwise the
			// default fill is used, with text inset 2 px on each side.
			DrawFloatingCaptionEventArgs args = new DrawFloatingCaptionEventArgs(e.Graphics, bkRt, done);
			bar.RaiseDrawFloatingCaption(args);
			done = args.Done;
		}

		if(!done)
		{
			e.Graphics.FillRectangle(SystemBrushes.InactiveCaption, bkRt);
			bkRt = new Rectangle(bkRt.Left + 2, bkRt.Top, bkRt.Width-4, bkRt.Height);
			using (SolidBrush sldb = new SolidBrush(System.Drawing.SystemColors.InactiveCaptionText))
			{
				e.Graphics.DrawString(bar.Text, Font, sldb, bkRt, _stringFormat);
			}
		}
	}

	
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove (e);

		switch(_st)
		{
			// Over the boundary of the form
			case DragMode.Idle:
				{
					if ( _rcTop.Contains(e.X, e.Y) )
						Cursor = System.Windows.Forms.Cursors.SizeWE;
					else if ( _rcLeft.Contains(e.X, e.Y))
						Cursor = System.Windows.Forms.Cursors.SizeNS;
					else if ( _rcRight.Contains(e.X, e.Y))
						Cursor = System.Windows.Forms.Cursors.SizeWE;
					else if ( _rcBottom.Contains(e.X, e.Y))
						Cursor = System.Windows.Forms.Cursors.SizeNS;
					else
						Cursor = System.Windows.Forms.Cursors.Default;
				}
				break;
				// just Move the window (position)			
			case DragMode.Moving:
				{
					System.Drawing.Point pt = PointToScreen(new System.Drawing.Point(e.X, e.Y));
					// when moving window at first time, we should calculate in advance ( dock mode);
					if (  commandDock != null && Controls.Count > 0)
					{
						Control ctl = Controls[0] as Control;
						// Docking can move the child to another parent, and then this window must
						// stop moving.
						commandDock.DockOrFloatChild(ctl, pt);
						if ( ctl.Parent != this )
							return;
					}

					// Keeps the grab offset. A grab at (10,5) with the cursor at screen (300,200)
					// gives Location (290,195).
					pt.Offset(-_hookPoint.X,-_hookPoint.Y);
					Location = pt;
				}	
				break;
				// resize the window
			default:	// left, top, right, bottom
				{
					_ReSizeWindow(e);
				}
				break;
		}
	}

	// Internal:resize the window
	private void _ReSizeWindow(MouseEventArgs e)
	{
		System.Drawing.Point pt;
		pt = PointToScreen(new System.Drawing.Point(e.X, e.Y));
		Rectangle rc = Bounds;			
		int adj = 0; // get the position adjust
		switch(_st)
		{
			case DragMode.ResizeLeft:
				{
					// Width and height change in opposite directions by the same amount, because
					// the toolbar rewraps. A 20 px drag outward gives width +20 and height -20,
					// which is then remeasured.
					adj = Left - pt.X;
					rc = new Rectangle(pt.X, Top, Width+adj, Height-adj);
				}
				break;
			case DragMode.ResizeTop:
				{
					adj = Top - pt.Y;
					rc = new Rectangle(Left, pt.Y, Width-adj, Height+adj);
				}
				break;
			case DragMode.ResizeRight:
				{
					adj = pt.X-Right;
					rc.Size = new Size(Width+adj, Height-adj);
				}
				break;
			case DragMode.ResizeBottom:
				{
					adj = pt.Y - Bottom;
					rc.Size = new Size(Width-adj, Height+adj);
				}
				break;
		}
		C1ToolBar bar = Controls[0] as C1ToolBar;
		// Only a change of at least MinButtonSize in either dimension is acted on.
		if ( bar != null && _isChange(rc, bar.MinButtonSize))
		{
			Rectangle rcSave = rc;
			Rectangle rcAdj = _CalculateNewSize(rc, bar.MinButtonSize); // create adjust rectangle
			// get the correct size of the floating window
			Size size = ((ToolBarAddIn)((IBarInternal)bar).BarAddIn).MeasureHorizontal(rcAdj);
			size.Width+=_borderSize*2; 
			size.Height+=_captionHeight+_borderSize*2;
			
			rc.Size = size; // adjust the size of equalling that of floating before
			
			// adjust position	
			switch(_st)
			{
				case DragMode.ResizeLeft:
					{
						// Left and top drags keep the opposite edge fixed.
						rc.X = rcSave.Right-rc.Width;
						break;
					}
				case DragMode.ResizeTop:
					{
						rc.Y = rcSave.Bottom-rc.Height;
						break;
					}
			}
			// Checked again so that a measured size close to the current one leaves the bounds
			// untouched.
			if ( _isChange(rc, bar.MinButtonSize))
			{
				Bounds = rc;
				Invalidate();
			}
		}
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown (e);
		if ( e.Button == MouseButtons.Left )
		{
			if ( _rcBtn.Contains(e.X, e.Y))
			{
				BeginMove();
			}
			else if ( _rcTop.Contains(e.X, e.Y) )
			{
				_st = DragMode.ResizeLeft;
				Capture = true; // Start Hook The Mouse
				Cursor = System.Windows.Forms.Cursors.SizeWE;
			}
			else if ( _rcLeft.Contains(e.X, e.Y) )
			{
				_st = DragMode.ResizeTop;
				Capture = true; // Start Hook The Mouse
				Cursor = System.Windows.Forms.Cursors.SizeNS;
			}
			else if ( _rcRight.Contains(e.X, e.Y) )
			{
				_st = DragMode.ResizeRight;
				Capture = true; // Start Hook The Mouse
				Cursor = System.Windows.Forms.Cursors.SizeWE;
			}
			else if ( _rcBottom.Contains(e.X, e.Y) )
			{
				_st = DragMode.ResizeBottom;
				Capture = true; // Start Hook The Mouse
				Cursor = System.Windows.Forms.Cursors.SizeNS;
			}
			// Recorded on every left press. Moving uses it as the grab offset.
			_hookPoint = new Point(e.X, e.Y);
		}
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		EndDrag();
		base.OnMouseUp (e);
	}
	#endregion

	#region Helper Functions
	private bool _isChange(Rectangle rc, int min)
	{
		// Identical bounds never count. With min 23, a width change of 20 alone is ignored.
		if ( rc == Bounds )
			return false;
		else if ( System.Math.Abs(rc.Width-Bounds.Width) >= min )
			return true;
		else if ( System.Math.Abs(rc.Height-Bounds.Height) >= min ) 
			return true;
		return false;
	}
	
	private void _AdjustCaption(SizeF size, Graphics g)
	{
		// Adds 4 px padding. MeasureFloatingCaption handlers may replace the height.
		_captionHeight = (int)size.Height + 4;
		C1ToolBar bar = Controls[0] as C1ToolBar;
		if ( bar != null )
		{
			int nHeight = _captionHeight;
			MeasureFloatingCaptionEventArgs args = new MeasureFloatingCaptionEventArgs(g, nHeight);
			bar.RaiseMeasureFloatingCaption(args);
			_captionHeight = args.Height;
		}
	}

	private Rectangle _CalculateNewSize(Rectangle rc, int minLimit)
	{
		Rectangle rcPane = rc;
		rcPane.Width -= _borderSize * 2;
		rcPane.Height -= _captionHeight + _borderSize * 2;

		// check if it's too less to use  
		if (rcPane.Width <= minLimit)
			rcPane.Width = Bounds.Width;
		if (rcPane.Height <= minLimit)
			rcPane.Height = Bounds.Height;		
		rcPane.Location = new Point(0, 0);
		
		// return the calculated new size
		return rcPane;			
	}
	#endregion
}
