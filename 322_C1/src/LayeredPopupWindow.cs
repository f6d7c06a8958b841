/*
 * Shows a borderless, non-activating popup with per-pixel alpha. A subclass paints its content in
 * OnPaint and receives mouse input through the abstract On* hooks. Construction subscribes to an
 * application-wide message filter, hooks the owner form's events, and creates and shows the
 * window; Close undoes those steps. While CloseOnOutsideClick is set, a mouse-down on another
 * window closes the popup, as does the owner being deactivated, losing focus, resized or moved.
 * Otherwise, a moved owner drags the popup by the same offset.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using C1.Util.Win;
using System.ComponentModel;

/// <summary>
/// NativeWindow designed for usage with C1RadialMenu control.
/// </summary>
internal abstract class LayeredPopupWindow : System.Windows.Forms.NativeWindow
{
    #region Fields
    private Form _form;
    private bool _hooked;
    /// <summary>
    /// Screen bounds of the popup; Redraw uses both the position and the size, so this decides
    /// where the window appears.
    /// </summary>
    private Rectangle _rect;
    /// <summary>
    /// Last owner location seen, used to turn owner moves into an offset.
    /// </summary>
    private Point _parentLocation;
    private static MessageFilter _filter;
	/// <summary>
	/// True while a WM_MOUSELEAVE request is pending, so TrackMouseEvent is called once per hover
	/// rather than on every move.
	/// </summary>
	private bool _trackInitiated = false;

	#region Events

	public EventHandler Closed;
    public CancelEventHandler Closing;

    #endregion

    #endregion

    #region Win32 constants
    private const int WS_POPUP = unchecked((int)0x80000000);
    private const int WS_EX_TOPMOST = 0x00000008;
    private const int WS_EX_TOOLWINDOW = 0x00000080;
    private const int WS_EX_LAYERED = 0x00080000;
    private const int WS_EX_NOACTIVATE = 0x08000000;

    private const int SW_HIDE = 0;
    private const int SW_SHOWNOACTIVATE = 4;

    private const int WM_ERASEBKGND = 0x0014;
    private const int WM_MOUSEACTIVATE = 0x0021;
    private const int WM_NCLBUTTONDOWN = 0x00A1;
    private const int WM_NCRBUTTONDOWN = 0x00A4;
    private const int WM_NCMBUTTONDOWN = 0x00A7;
    private const int WM_MOUSEMOVE = 0x0200;
    private const int WM_LBUTTONDOWN = 0x0201;
    private const int WM_LBUTTONUP = 0x0202;
    private const int WM_RBUTTONDOWN = 0x0204;
    private const int WM_MBUTTONDOWN = 0x0207;
    private const int WM_MOUSELEAVE = 0x02A3;

    private const int MA_NOACTIVATE = 3;
    private const int TME_LEAVE = 2;

    private const int AC_SRC_OVER = 0;
    private const int AC_SRC_ALPHA = 1;
    private const int ULW_ALPHA = 2;
    #endregion

    #region Ctor \ Dtor
	/// <summary>
	/// Creating an instance forces MessageFilter's static constructor to run, which registers the
	/// filter with Application before the first popup is constructed.
	/// </summary>
	static LayeredPopupWindow()
    {
        _filter = new MessageFilter();
    }

    public LayeredPopupWindow(Form form, Rectangle rect, bool hooked)
    {
        _hooked = hooked;
        _form = form;

        // MessageReceived is static, so every open popup receives every filtered message; Close
        // removes this handler so the static delegate stops referencing the popup.
        MessageFilter.MessageReceived += new EventHandler<MessageFilter.MessageFilterEventArgs>(MessageFilter_OnFilter);

        _rect = rect;
        
        CreateParams cp = new CreateParams();

        if (_form != null)
        {
            // For a WS_POPUP window the parent handle becomes the owner, so the popup stays above
            // the form and is hidden when the form is minimized.
            cp.Parent = _form.Handle;
            this._parentLocation = _form.Location;
        }

        // Runs after _form is set, because HookForm does nothing without an owner.
        HookForm();

        cp.X = _rect.X;
        cp.Y = _rect.Y;
        cp.Width = _rect.Width;
        cp.Height = _rect.Height;
        cp.Style = WS_POPUP;

        // Layered lets UpdateLayeredWindow supply per-pixel alpha, no-activate keeps focus on the
        // owner, and the tool-window style keeps the popup off the taskbar. Topmost is chosen only
        // here, so a later change to CloseOnOutsideClick does not alter it.
        cp.ExStyle = WS_EX_NOACTIVATE | 
            WS_EX_LAYERED | (_hooked ? WS_EX_TOPMOST : 0) | WS_EX_TOOLWINDOW;

        base.CreateHandle(cp);
        // The window is shown without activation; nothing is visible until a Redraw call supplies
        // content.
        Win32.ShowWindow(this.Handle, SW_SHOWNOACTIVATE);
    }

    public void Close()
    {
        CancelEventArgs args = new CancelEventArgs();
        if(Closing != null)
            Closing(this, args);

        // A Closing subscriber that sets Cancel stops the teardown, and the popup stays open and
        // hooked.
        if(args.Cancel)
            return;

        MessageFilter.MessageReceived -= new EventHandler<MessageFilter.MessageFilterEventArgs>(MessageFilter_OnFilter);
        UnhookForm();
        // Cleared only after UnhookForm, which needs Owner to find the events to detach.
        _form = null;

        Win32.ShowWindow(this.Handle, SW_HIDE);
        DestroyHandle();

        if (Closed != null)
            Closed(this, EventArgs.Empty);
    }

    #endregion

    #region Properties

    public Form Owner
    {
        get { return _form; }
        private set { _form = value; }
    }

    /// <summary>
    /// MessageFilter_OnFilter and HandleFormEvents read this on every call, so a change takes
    /// effect immediately for closing.
    /// </summary>
    public bool CloseOnOutsideClick
    {
        get { return _hooked; }
        set { _hooked = value; }
    }

    /// <summary>
    /// Setting this only stores the bounds; the window moves or resizes on the next Redraw.
    /// </summary>
    protected Rectangle WindowBounds
    {
        get { return _rect; }
        set { _rect = value; }
    }

    private Point ParentLocation
    {
        get { return _parentLocation; }
        set { _parentLocation = value; }
    }

    #endregion

    #region MessageFilter
    class MessageFilter : IMessageFilter
    {
        private static MessageFilter _filter = new MessageFilter();

        public class MessageFilterEventArgs : EventArgs
        {
            private Message _msg;
			private bool _processed;

            public Message Message
            {
                get { return _msg; }
                set { _msg = value; }
            }

            public bool Handled
            {
                get { return _processed; }
                set { _processed = value; }
            }
        }

        public static EventHandler<MessageFilterEventArgs> MessageReceived;

        static MessageFilter()
        {
            Application.AddMessageFilter(_filter);
        }

        #region IMessageFilter Members

        /// <summary>
        /// Returning true would stop the message from being dispatched. Handled is reset for each
        /// message, and with several subscribers the value left by the last one wins.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            try
            {
                if (MessageReceived != null)
                {
                    MessageFilterEventArgs args = new MessageFilterEventArgs();
                    args.Message = m;
                    args.Handled = false;
                    MessageReceived(this, args);
                    return args.Handled;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions from handlers go to the application's thread-exception handling, and
                // the message is still dispatched.
                Application.OnThreadException(ex);
                return false;
            }
        }

        #endregion
    }
    #endregion

    #region Events and event handlers
    private void MessageFilter_OnFilter(object sender, MessageFilter.MessageFilterEventArgs e)
    {
        // The click is never consumed, so it still reaches its target after the popup closes.
        e.Handled = false;
        if (!this._hooked)
            return;

        switch (e.Message.Msg)
        {
            case WM_NCLBUTTONDOWN:
            case WM_NCRBUTTONDOWN:
            case WM_NCMBUTTONDOWN:
            case WM_LBUTTONDOWN:
            case WM_RBUTTONDOWN:
            case WM_MBUTTONDOWN:
                // Hit-tests the cursor's screen position instead of using the message's target
                // window, so a mouse-down in any other window of this message loop closes the
                // popup.
                Win32.POINT pt = new Win32.POINT();
                pt.x = System.Windows.Forms.Cursor.Position.X;
                pt.y = System.Windows.Forms.Cursor.Position.Y;

                IntPtr hwnd = Win32.WindowFromPoint(pt);

                if (this.Handle != hwnd)
                    this.Close();
                break;
        }
    }

    void HandleFormClosed(object sender, EventArgs e)
    {
        HandleFormEvents(CloseTrigger.Closed);
    }

    void HandleFormResized(object sender, EventArgs e)
    {
        HandleFormEvents(CloseTrigger.SizeChanged);
        
    }

    void Form_LocationChanged(object sender, EventArgs e)
    {
        HandleFormEvents(CloseTrigger.LocationChanged);
    }

    void HandleFormDeactivated(object sender, EventArgs e)
    {
        HandleFormEvents(CloseTrigger.Deactivated);
    }

    void HandleLostFocus(object sender, EventArgs e)
    {
        HandleFormEvents(CloseTrigger.LostFocus);
    }

    enum CloseTrigger
    {
        Closed = 0,
        Deactivated = 1,
        LostFocus = 2,
        SizeChanged = 3,
        LocationChanged = 4
    }


    private void HookForm()
    {
        if (Owner == null)
            return;

        Owner.Closed += new EventHandler(HandleFormClosed);
        Owner.SizeChanged += new EventHandler(HandleFormResized);
        Owner.LocationChanged += new EventHandler(Form_LocationChanged);
        Owner.Deactivate += new EventHandler(HandleFormDeactivated);
        Owner.LostFocus += new EventHandler(HandleLostFocus);

        // The parent form's Deactivate goes through the same conditional close as the owner's.
        if (Owner.ParentForm != null)
            Owner.ParentForm.Deactivate += new EventHandler(HandleFormDeactivated);
    }
    private void UnhookForm()
    {
        if (Owner == null)
            return;

        Owner.Closed -= new EventHandler(HandleFormClosed);
        Owner.SizeChanged -= new EventHandler(HandleFormResized);
        Owner.LocationChanged -= new EventHandler(Form_LocationChanged);
        Owner.Deactivate -= new EventHandler(HandleFormDeactivated);
        Owner.LostFocus -= new EventHandler(HandleLostFocus);

        if (Owner.ParentForm != null)
            Owner.ParentForm.Deactivate -= new EventHandler(HandleFormDeactivated);
    }

    /// <summary>
    /// When the owner closes, the popup always closes. Deactivation, focus loss and resizing close
    /// it only when CloseOnOutsideClick is true. A move closes it in that case and otherwise drags
    /// the popup along.
    /// </summary>
    private void HandleFormEvents(CloseTrigger ev)
    {
        switch (ev)
        {
            case CloseTrigger.Closed:
                this.Close();
                break;
            case CloseTrigger.Deactivated:
            case CloseTrigger.LostFocus:
            case CloseTrigger.SizeChanged:
                if (this.CloseOnOutsideClick)
                    this.Close();
                break;
            case CloseTrigger.LocationChanged:
                if (this.CloseOnOutsideClick)
                {
                    this.Close();
                    break;
                }
                Form_LocationChanged();
                break;
        }

    }
	/// <summary>
	/// Shifts the popup by how far the owner moved since the last seen location. For example, a
	/// move from (100,100) to (130,90) gives dx=30 and dy=-10, and storing the new location makes
	/// the next move relative to this one.
	/// </summary>
	void Form_LocationChanged()
	{
		if (this._form == null)
			return;

		int dx = this._form.Location.X - _parentLocation.X;
		int dy = this._form.Location.Y - _parentLocation.Y;

		_parentLocation = this._form.Location;

		MoveBy(dx, dy);
	}
	#endregion

	#region Protected routine
	/// <summary>
	/// Offsets the stored bounds, lets Redraw place the window there, and then calls OnMoved with
	/// the same offset.
	/// </summary>
	public void MoveBy(int dx, int dy)
    {
        Rectangle orgRect = _rect;
        orgRect.Offset(dx, dy);
        _rect = orgRect;

        Redraw(null);
        OnMoved(dx, dy);
    }

    /// <summary>
    /// Each call paints a fresh 32-bit ARGB bitmap, sized like the window and anti-aliased, through
    /// the subclass. UpdateLayeredWindow then replaces the window image and moves and sizes the
    /// window to WindowBounds in one call. If WindowBounds has zero width or height, the Bitmap
    /// constructor throws.
    /// </summary>
    public void Redraw(object internalImage = null)
    {
        Bitmap bm = new Bitmap(_rect.Width, _rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        Graphics gf = Graphics.FromImage(bm);
        gf.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            
        OnPaint(gf, internalImage);

        IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
        IntPtr memDc = Win32.CreateCompatibleDC(screenDc);
        IntPtr hBitmap = bm.GetHbitmap(Color.FromArgb(0));
        IntPtr oldBitmap = Win32.SelectObject(memDc, hBitmap);
        
        Win32.SIZE size = new Win32.SIZE();
        size.cx = _rect.Width;
        size.cy = _rect.Height;
        Win32.POINT pointSource = new Win32.POINT();
        pointSource.x = _rect.Left;
        pointSource.y = _rect.Top;
        Win32.POINT topPos = new Win32.POINT();

        topPos.x = 0;
        topPos.y = 0;
        Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
        blend.BlendOp = AC_SRC_OVER;
        blend.BlendFlags = 0;
        blend.SourceConstantAlpha = 255; // 0 - fully transparent, 255 - fully opaque
        blend.AlphaFormat = AC_SRC_ALPHA; // use source alpha

        // With ULW_ALPHA and AC_SRC_ALPHA each pixel's alpha is used for blending; pointSource is
        // the screen position and topPos the origin within the memory bitmap.
        Win32.UpdateLayeredWindow(this.Handle, screenDc, ref pointSource, ref size, memDc, ref topPos, 0, ref blend, ULW_ALPHA);
        // The old bitmap is selected back before the HBITMAP and memory DC are deleted, and the
        // screen DC is released, so each redraw frees the GDI objects it created.
        Win32.SelectObject(memDc, oldBitmap);
        Win32.ReleaseDC(IntPtr.Zero, screenDc);
        Win32.DeleteObject(hBitmap);
        Win32.DeleteDC(memDc);

        bm.Dispose();
        gf.Dispose();

    }
    #endregion

    protected override void WndProc(ref Message m)
    {
        switch(m.Msg)
        {
            case WM_MOUSEACTIVATE:
                // Clicking must not activate the popup, since that would deactivate the owner and,
                // with CloseOnOutsideClick, close the popup.
                m.Result = (IntPtr)MA_NOACTIVATE;
                break;
			case WM_MOUSEMOVE:
				if (_trackInitiated == false)
				{
					// TrackMouseEvent delivers only one WM_MOUSELEAVE, so tracking is re-armed on
					// the first move after each leave.
					Win32.TRACKMOUSEEVENT tme = new Win32.TRACKMOUSEEVENT();
					tme.cbSize = Marshal.SizeOf(typeof(Win32.TRACKMOUSEEVENT));
					tme.dwFlags = TME_LEAVE;
					tme.hwndTrack = Handle;
					tme.dwHoverTime = 300;
					Win32.TrackMouseEvent(ref tme);

					_trackInitiated = true;
				}
				// The hooks receive screen coordinates from Cursor.Position, not client
				// coordinates from the message; the button handlers below do the same.
				OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, Cursor.Position.X, Cursor.Position.Y, 0));
				break;
			case WM_MOUSELEAVE:
				_trackInitiated = false;
				OnMouseLeave(EventArgs.Empty);
				break;
			case WM_LBUTTONDOWN:
                OnLeftButtonDown(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
                break;
            case WM_LBUTTONUP:
                OnLeftButtonUp(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
                m.Result = System.IntPtr.Zero;
                break;
            // The background erase is swallowed; the visible image comes only from Redraw.
            case WM_ERASEBKGND:
                break; 
            default:
                base.WndProc(ref m);
                break;
        }
    }

	#region Abstract routines
	/// <summary>
	/// Called after the window has already been redrawn at its new position.
	/// </summary>
	protected abstract void OnMoved(int dx, int dy);

	protected abstract void OnPaint(Graphics gr, object internalImage = null);

	protected abstract void OnLeftButtonDown(MouseEventArgs ea);
	protected abstract void OnLeftButtonUp(MouseEventArgs ea);
	protected abstract void OnMouseMove(MouseEventArgs ea);
	protected abstract void OnMouseLeave(EventArgs ea);
	#endregion
}
