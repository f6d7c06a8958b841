using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Util.Win;
using C1.Win.CalviNix;
using C1.Win.C1SuperTooltip;

/// <summary>
/// A lightweight tool tip window shown near the mouse pointer. When the source
/// has a SuperTooltip attached, the tool tip is shown by that SuperTooltip instead.
/// Supports multiline tool tips (if needed).
/// </summary>
internal class TooltipForm : Form
{
	#region Constants

	/// <summary>
	/// Upper bound in pixels on the width used for measuring; text longer than this wraps onto more
	/// lines instead of widening the window.
	/// </summary>
	private const int MinWidth = 250;
	/// <summary>
	/// Delay before the first tip appears, and the value the timer goes back to after every hide.
	/// </summary>
	private const int ShowDelayDefault = 500;
	/// <summary>
	/// Shorter delay used when a tip is already up, so moving from one item to the next swaps the
	/// text quickly.
	/// </summary>
	private const int ShowDelay = 100;
	/// <summary>
	/// Time a shown tip stays visible before the same timer hides it.
	/// </summary>
	private const int ClosingDelay = 5000;

	// SWP_NOSIZE | SWP_NOACTIVATE | SWP_SHOWWINDOW | SWP_NOOWNERZORDER
	private const uint ShowWindowFlags = 0x0251;
	// SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_HIDEWINDOW
	private const uint HideWindowFlags = 0x0097;

	private const int WM_NCHITTEST = 0x84;

	#endregion

	#region Fields

	private static string _text = string.Empty;
	private static StringFormat _stringFormat;
	/// <summary>
	/// A single timer and a single form are shared by every caller; the timer alternates between
	/// the show delay and the closing delay.
	/// </summary>
	private static GuardedTimer _timer = new GuardedTimer();
	private static TooltipForm _tip = new TooltipForm();
	private static object _tag = null;
	/// <summary>
	/// True while the window is on screen; OnTick uses it to decide whether the next tick shows or
	/// hides.
	/// </summary>
	private bool ready;
	private static object _syncRoot = new object();

	/// <summary>
	/// Callback used to marshal showing and hiding to the UI thread.
	/// </summary>
	private delegate void RefreshCallback();

	#endregion

	#region Constructor, destructor

	/// <summary>
	/// Initializes the static members of the TooltipForm class
	/// </summary>
	static TooltipForm()
	{
		// Cloned so the shared GenericDefault instance is never modified by the settings below.
		_stringFormat = (StringFormat)StringFormat.GenericDefault.Clone();

		// Ampersands are drawn as text rather than turned into underlined hotkeys.
		_stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
		_stringFormat.Trimming = StringTrimming.None;
		_stringFormat.Alignment = StringAlignment.Near;
		_stringFormat.LineAlignment = StringAlignment.Center;
	}

	/// <summary>
	/// Constructs an instance of the TooltipForm class
	/// </summary>
	public TooltipForm()
	{
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		SetStyle(ControlStyles.UserPaint, true);
		SetStyle(ControlStyles.AllPaintingInWmPaint, true);

		Size = Size.Empty;
		FormBorderStyle = FormBorderStyle.None;
		StartPosition = FormStartPosition.Manual;

		ShowInTaskbar = false;

		try
		{
			Win32.NONCLIENTMETRICS ftData = new Win32.NONCLIENTMETRICS();
			// SystemParametersInfo requires cbSize to match the structure size or the call fails.
			ftData.cbSize = (uint)Marshal.SizeOf(ftData);

			bool bSuccess = Win32.SystemParametersInfo(
				Win32.SPI_GETNONCLIENTMETRICS, 0, ref ftData, 0);

			if(bSuccess)
			{
				// The status bar font from the system metrics matches what native tooltips use.
				Font = Font.FromLogFont(ftData.lfStatusFont);
			}
			else
			{
				Font = DefaultFont;
			}
		}
		catch
		{
			Font = DefaultFont;
		}

		BackColor = SystemColors.Info;
		ForeColor = SystemColors.InfoText;

		Size = Size.Empty;

		_timer.Enabled = false;
		_timer.Interval = ShowDelayDefault;
		// Every instance attaches to the one static timer, so Dispose must detach this handler or
		// it keeps the form reachable.
		_timer.Tick += new EventHandler(OnTick);
	}

	/// <summary>
	/// Releases the unmanaged resources
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			_timer.Tick -= new EventHandler(OnTick);
		}

		base.Dispose(disposing);
	}
	#endregion

	#region Public methods

	/// <summary>
	/// Shows a tooltip.
	/// </summary>
	/// <param name="source">Object to show tooltip.</param>
	/// <param name="tag">Tag object to check.</param>
	/// <param name="text">Text to show.</param>
	public static void ShowTooltip(ISupportSuperTooltip source, object tag, string text)
	{
		// The same tag as the one already shown is ignored, so repeated mouse moves over one item
		// do not restart the delay.
		if (_tag == tag)
		{
			return;
		}

		// A SuperTooltip takes over only when a hosting control can be found; otherwise the plain
		// tip is used.
		if (source?.SuperTooltip != null)
		{
			Control ctl = GetControl(source);
			if (ctl != null)
			{
				Point pt = GetPoint();
				// SuperTooltip.Show needs client coordinates, but GetPoint returns screen
				// coordinates.
				source.SuperTooltip.Show(text, ctl, ctl.PointToClient(pt));
				_tag = tag;
				return;
			}
		}

		// Null, empty and "-" all count as no tooltip and hide any current one.
		if (text != null && text.Length > 0 && text != "-")
		{
			Show(text);
			_tag = tag;
		}
		else
		{
			HideTooltip((ISupportSuperTooltip)null);
		}
	}

	/// <summary>
	/// Hides tooltip.
	/// </summary>
	/// <param name="source">Object to hide tooltip.</param>
	public static void HideTooltip(ISupportSuperTooltip source )
	{
		if (source?.SuperTooltip != null)
		{
			source.SuperTooltip.Hide();
		}
		else
		{
			CancelAndHide();
		}
		// Clearing the tag lets the next ShowTooltip for the same item show again.
		_tag = null;
	}

	#endregion

	#region Public properties

	/// <summary>
	/// The object the tooltip is currently shown for.
	/// </summary>
	public static object ActiveOwner
	{
		get
		{
			return _tag;
		}
		set
		{
			_tag = value;
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Shows the specified text and cancels any previously scheduled
	/// showing or hiding. 
	/// </summary>
	/// <param name="text">Text</param>
	private static void Show(string text)
	{
		_timer.Enabled = false;
		// When a tip is visible it is hidden first and the short delay is used, so the new text
		// appears almost at once.
		if(_tip != null && _tip.ready)
		{
			CancelAndHide();
			_timer.Interval = ShowDelay;
		}
		else
		{
			_timer.Interval = ShowDelayDefault;
		}
		_text = text;
		Measure();

		// The window is not shown here; the next timer tick shows it.
		_timer.Enabled = true;
	}

	/// <summary>
	/// Hides tooltip
	/// </summary>
	private static void CancelAndHide()
	{
		_timer.Enabled = false;
		_timer.Interval = ShowDelayDefault;
		if(_tip != null && _tip.ready)
		{
			_tip.HideWindow();
		}
	}

	private static void Measure()
	{
	}

	/// <summary>
	/// Makes a tool tip visible.
	/// </summary>
	private void ShowWindow()
	{
		if(InvokeRequired)
		{
			// The timer may fire off the UI thread; window calls must run on the thread that owns
			// the handle.
			Invoke(new RefreshCallback(ShowWindow), (object[])null);
			return;
		}

		AdjustSize(_text);
		AdjustLocation();

		// Shown topmost without activation, so keyboard focus stays with the application window.
		Win32.SetWindowPos(
			Handle, 
			new IntPtr((int)Win32.SWP_HWND.HWND_TOPMOST), 
			Left, 
			Top, 
			Width, 
			Height, 
			ShowWindowFlags);

		Invalidate(ClientRectangle);
		// Set only after the window is on screen, so OnTick's next tick hides it.
		ready = true;
	}

	/// <summary>
	/// Makes tool tip invisible.
	/// </summary>
	private void HideWindow()
	{
		if(InvokeRequired)
		{
			Invoke(new RefreshCallback(HideWindow), (object[])null);
			return;
		}

		Win32.SetWindowPos(
			_tip.Handle, 
			IntPtr.Zero, 
			Left, 
			Top, 
			Width, 
			Height, 
			HideWindowFlags);

		// Cleared through _tip because the method may be reached through the shared instance.
		_tip.ready = false;
	}

	#endregion

	#region Event handlers, override

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams result = base.CreateParams;
			// The native tooltip window class gives the look and behaviour of a system tooltip
			// window.
			result.ClassName = "tooltips_class32";
			result.Style = 1;
			result.ClassStyle |= 0x800;
			result.ExStyle = 0; // No TOPMOST! This will cause us to move with the window.

			return result;
		}
	} // property CreateParams

	protected override void WndProc(ref Message m)
	{
		if(m.Msg == WM_NCHITTEST)
		{
			// Returning HTTRANSPARENT passes mouse input to the window underneath, so the tip
			// never steals hover or clicks.
			m.Result = new IntPtr(-1); // HTTRANSPARENT
			return;
		}

		base.WndProc (ref m);
	}

	private void AdjustSize(string text)
	{
		Graphics g = CreateGraphics();
            
		// Measured against _text, not the argument, so the size always matches the text that
		// OnPaint draws.
		SizeF sizeD = g.MeasureString(_text, Font, MinWidth, _stringFormat);
		g.Dispose();
		// for some reason height is not always enough
		Size size = 
			new Size((int)Math.Round(sizeD.Width) + 4, (int)Math.Round(sizeD.Height) + 4);

		// Setting the size only when it changes avoids an extra resize and repaint.
		if(size != Size)
		{
			Size = size;
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);

		Rectangle r = e.ClipRectangle;

		// DrawRectangle draws one pixel beyond the width and height, so shrinking keeps the border
		// inside the window.
		r.Width -= 1;
		r.Height -= 1;
		e.Graphics.DrawRectangle(Pens.Black, r);

		// Leaves a 2-pixel left margin so the text does not touch the border.
		r.Offset(2, 0);
			
		using(Brush br = new SolidBrush(ForeColor))
		{
			e.Graphics.DrawString(_text, Font, br, r, _stringFormat);
		}
	}

	private void OnTick(object sender, EventArgs e)
	{
		// Stopped first so a slow show or hide cannot overlap another tick.
		_timer.Enabled = false;

		if(!ready)
		{
			ShowWindow();
			// Restarts the timer with the closing delay so the tip hides itself after about 5
			// seconds.
			_timer.Interval = ClosingDelay;
			_timer.Enabled = true;
		}
		else
		{
			HideWindow();
			// The timer stays off after a hide; only a new Show starts it again.
			_timer.Interval = ShowDelayDefault;
		}
	}

	#endregion

	#region Helpers

	/// <summary>
	/// Changes to window location so that it is visible within the current screen
	/// </summary>
	private void AdjustLocation()
	{
		Point pt = GetPoint();

		Rectangle wa = Screen.GetWorkingArea(pt);
		Rectangle r = new Rectangle(pt, Size);

		// Each edge is clamped in turn. For example, with a 100-pixel-tall tip and a working area
		// bottom of 1040, a pointer at Y 1000 moves the tip up to Y 940.
		if(r.Top + Height > wa.Bottom) r.Location = new Point(r.Left, wa.Bottom - Height);
		if(r.Left + Width > wa.Right) r.Location = new Point(wa.Right - Width, r.Top);
		if(r.Left < wa.Left) r.Location = new Point(wa.Left, r.Top);
		if(r.Bottom < wa.Top) r.Location = new Point(r.Left, wa.Top);

		Location = r.Location;
	}

	/// <summary>
	/// Returns the location of the mouse with some corrections
	/// </summary>
	/// <returns>Location</returns>
	private static Point GetPoint()
	{
		Point pt = Cursor.Position;

		// Cursor.Current can be null when no cursor is set; the point is then the raw pointer
		// position.
		if (Cursor.Current != null)
		{
			// 2/3 of the cursor height seems to be its "optical center"
			pt.Y = pt.Y + (Cursor.Current.Size.Height * 2 / 3);
		}

		return pt;
	}

	/// <summary>
	/// Gets Control for the link.
	/// </summary>
	/// <param name="source">Link to get Control.</param>
	/// <returns>Link's Control</returns>
	private static Control GetControl(ISupportSuperTooltip source)
	{
		Control ctl = source as Control;
		if (ctl != null) return ctl;

		IBarInternal bar = source as IBarInternal;
		if (bar != null)
		{
			// Walks up the parent bars and stops at the first one that is a Control; returns null
			// if none is.
			while (bar.ParentBar != null)
			{
				bar = bar.ParentBar;
				ctl = bar as Control;
				if (ctl != null)
					return ctl;
			}
		}
		return null;
	}

	#endregion
}
