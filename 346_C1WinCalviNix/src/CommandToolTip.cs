/*
 * Shows one shared, borderless tooltip window near the cursor, wrapping its text to a fixed width.
 * Callers pass a cookie with the text: ShowTooltipWindow ignores repeat calls for the same cookie
 * and treats null, empty or "-" text as a hide request. SetToolTip stores the caption in a static
 * field and arms the shared timer. The first tick measures, positions and shows the window, then
 * rearms the timer for the auto-pop delay, and the next tick hides it. The timer, caption and
 * cookie are static and shared by every instance.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Security.Permissions;
using C1.Util.Win;


namespace C1.Win.CalviNix
{
	// ToolTip window implementation. Why not using standard ToolTip classes?
	// Since we must have ability to display button captions that require reflow.
	
	// All this class operations must be thread-safe
	// since it can be called from many threads
	internal class CommandToolTip : Form
	{
		private delegate void VoidDelegate();
		/// <summary>
		/// Layout width passed to MeasureString, so longer captions wrap onto more lines instead of
		/// widening the window.
		/// </summary>
		private const int _maxWidth = 250;
		private static readonly StringFormat s_captionFormat;
		/// <summary>
		/// Timer intervals: the wait before a first show, a shorter wait when a visible tip is
		/// replaced, and how long a shown tip stays up.
		/// </summary>
		private const int _initialDelay = 500;
		private const int _reshowDelay = 100;
		private const int _autopopDelay = 5000;
		private static string _caption = string.Empty;
		private static C1Timer _timer = new C1Timer();
		private static CommandToolTip s_tooltip = new CommandToolTip();
		/// <summary>
		/// Compared by reference in ShowTooltipWindow to tell whether the caller's text is already
		/// pending or shown.
		/// </summary>
		private static object _cookie = null;
		private static object checkThreadObj = new object();
		/// <summary>
		/// Decides whether the next timer tick shows or hides the window.
		/// </summary>
		private bool _visible;

		static CommandToolTip()
		{
			s_captionFormat = StringFormat.GenericDefault.Clone() as StringFormat;
			// Hide keeps '&' mnemonic markers from being drawn or underlined in captions.
			s_captionFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			s_captionFormat.Trimming = StringTrimming.None;
			s_captionFormat.Alignment = StringAlignment.Near;
			s_captionFormat.LineAlignment = StringAlignment.Center;
		}

		public CommandToolTip()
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
				Win32.NONCLIENTMETRICS ncm;
				ncm = new Win32.NONCLIENTMETRICS();
				ncm.cbSize = (uint)Marshal.SizeOf(ncm);
				// Takes the system status-bar font when the metrics call succeeds; any failure or
				// exception falls back to DefaultFont.
				if (Win32.SystemParametersInfo(Win32.SPI_GETNONCLIENTMETRICS, 0, ref ncm, 0))
				{
					Font = Font.FromLogFont(ncm.lfStatusFont);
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

			// The timer is static, so each constructed instance adds its own Tick handler to it.
			_timer.Enabled = false;
			_timer.Interval = _initialDelay;
			_timer.Tick += new EventHandler(TimerTick);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches from the static timer so a disposed form is no longer ticked or
				// referenced by it.
				_timer.Tick -= new EventHandler(TimerTick);
			}

			base.Dispose(disposing);
		}


		public static void ShowTooltipWindow(object cookie, string text)
		{
			// A call with the current cookie is a no-op, so repeated hover calls do not restart
			// the delay.
			if (CommandToolTip.Cookie != cookie)
			{
				if (text != null && text.Length > 0 && text != "-")
				{
					SetToolTip(text);
					CommandToolTip.Cookie = cookie;
				}
				else
				{
					HideTooltipWindow();
				}
			}
		}

		public static void HideTooltipWindow()
		{
			ClearToolTip();
			Cookie = null;
		}

		public static object Cookie
		{
			get { return _cookie; }
			set { _cookie = value; }
		}

		private static void SetToolTip(string text)
		{
			_timer.Enabled = false;

			// Replacing a visible tip hides it and uses the shorter reshow delay, so moving
			// between buttons swaps text quickly.
			if (s_tooltip != null && s_tooltip._visible)
			{
				ClearToolTip();
				_timer.Interval = _reshowDelay;
			}
			else
			{
				_timer.Interval = _initialDelay;
			}
	
			_caption = text;
			CheckThread();
										
			_timer.Enabled = true;
		}

		private static void ClearToolTip()
		{
			_timer.Enabled = false;
			_timer.Interval = _initialDelay;

			if (s_tooltip != null && s_tooltip._visible)
			{
				s_tooltip.HideToolTip();
			}
		}

		private static void CheckThread()
		{
		}

		private void ShowToolTip()
		{
			// Marshals to the thread that owns the window handle before touching the window.
			if (InvokeRequired)
			{
				Invoke(new VoidDelegate(ShowToolTip), null);
			}
			else
			{
				MeasureTextAndSize(_caption);
				CalcLocation();
				// Size is already set by MeasureTextAndSize; the window becomes topmost and is
				// shown without taking focus.
				Win32.SetWindowPos(
					this.Handle,
					new IntPtr((int)Win32.SWP_HWND.HWND_TOPMOST),
					Left, Top,
					Width, Height,
					Win32.SWP.SWP_NOSIZE |
					Win32.SWP.SWP_SHOWWINDOW |
					Win32.SWP.SWP_NOACTIVATE |
					Win32.SWP.SWP_NOOWNERZORDER
				);

				Invalidate(this.ClientRectangle);

				_visible = true;
			}
		}
		private void HideToolTip()
		{
			if (InvokeRequired)
			{
				Invoke(new VoidDelegate(HideToolTip), null);
			}
			else
			{
				Win32.SetWindowPos(
					s_tooltip.Handle,
					IntPtr.Zero,
					Left,
					Top,
					Width,
					Height,
					Win32.SWP.SWP_NOSIZE |
					Win32.SWP.SWP_NOMOVE |
					Win32.SWP.SWP_HIDEWINDOW |
					Win32.SWP.SWP_NOACTIVATE |
					Win32.SWP.SWP_NOZORDER
					);

				s_tooltip._visible = false;
			}

		}


		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ClassName = Win32.STANDARD_CLASSES.TOOLTIPS_CLASS;
				cp.Style = 1;
				cp.ClassStyle |= Win32.CS.CS_SAVEBITS;
				cp.ExStyle = 0; // 0: no WS_EX_NOACTIVATE
				return cp;
			}
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == Win32.WM.WM_NCHITTEST)
			{
				// Mouse messages pass to the window underneath, so the tip never intercepts
				// hovering or clicks.
				m.Result = new IntPtr(Win32.HTTRANSPARENT);
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		private void MeasureTextAndSize(string text)
		{
			Graphics gr = CreateGraphics();
			SizeF sz = gr.MeasureString(_caption, Font, _maxWidth, s_captionFormat);
			gr.Dispose();
			// Adds 4 pixels of padding: a measured 120.4 x 15.6 becomes 124 x 20.
			Size newsize = new Size((int)Math.Round(sz.Width) + 4, (int)Math.Round(sz.Height) + 4);
			if (newsize != Size)
				Size = newsize;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			Rectangle rcw = e.ClipRectangle;
			// Shrinks by one pixel because DrawRectangle covers width + 1 pixels; the text is then
			// shifted 2 pixels right.
			rcw.Width -= 1;
			rcw.Height -= 1;
			e.Graphics.DrawRectangle(Pens.Black, rcw);

			rcw.Offset(2, 0);
			using (SolidBrush br = new SolidBrush(ForeColor))
				e.Graphics.DrawString(_caption, Font, br, rcw, s_captionFormat);
		}

		private void TimerTick(object sender, EventArgs e)
		{
			_timer.Enabled = false;

			// Ticks alternate: a hidden tip is shown and the auto-pop delay armed; a visible tip
			// is hidden and the timer left off.
			if (!_visible)
			{
				ShowToolTip();
				_timer.Interval = _autopopDelay;
				_timer.Enabled = true;
			}
			else
			{
				HideToolTip();
				_timer.Interval = _initialDelay;
			}
		}

		private void CalcLocation()
		{
			Point mouse = Cursor.Position;
			// Moves the tip below the pointer by two thirds of the cursor height, e.g. 21 pixels
			// for a 32-pixel cursor.
			if (Cursor.Current != null)
				mouse.Y += Cursor.Current.Size.Height * 2 / 3;

			// Clamps the tip into the working area of the screen under the adjusted point, fixing
			// bottom and right before left.
			Rectangle rcw = Screen.GetWorkingArea(mouse);
			Rectangle rcClip = new Rectangle(mouse, Size);
			// fit bottom
			if (rcClip.Top + Height > rcw.Bottom)
				rcClip.Location = new Point(rcClip.Left, rcw.Bottom - Height);
			// fit right
			if (rcClip.Left + Width > rcw.Right)
				rcClip.Location = new Point(rcw.Right - Width, rcClip.Top);
			// fit left
			if (rcClip.Left < rcw.Left)
				rcClip.Location = new Point(rcw.Left, rcClip.Top);
			// fit top
			if (rcClip.Bottom < rcw.Top)
				rcClip.Location = new Point(rcClip.Left, rcw.Top);

			Location = rcClip.Location;
		}

	} //end of class CommandToolTip

} //end of namespace C1.Win.CalviNix
