/*
 * Shows one shared tooltip window on behalf of whatever owner object calls Show. Show records the
 * owner and starts a static timer; the first tick measures, positions and displays the text and
 * re-arms the timer for 5000 ms, and the next tick hides the tip. The text, format, timer, owner
 * and window instance are static, so all callers share them. Repeated calls for the same owner do
 * nothing, and null, empty or "-" text hides the tip instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Util;

namespace C1.Win.CalviNix
{
	[System.ComponentModel.ToolboxItem( false )]
	[System.ComponentModel.DesignTimeVisible( false )]
	internal class TooltipWindow : Form
	{
		/// <summary>
		/// Set by StartTip before the timer is enabled; MeasureTip sizes the window from it and
		/// OnPaint draws it.
		/// </summary>
		private static string tipText;

		private const int MaxTipWidth = 250;
		private const int InitialDelay = 500;
		private const int ReshowDelay = 100;
		private const int AutoPopDelay = 5000;

		private const int TTS_ALWAYSTIP = 0x0001;
		private const int CS_SAVEBITS = 0x0800;
		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOMOVE = 0x0002;
		private const uint SWP_NOZORDER = 0x0004;
		private const uint SWP_NOACTIVATE = 0x0010;
		private const uint SWP_SHOWWINDOW = 0x0040;
		private const uint SWP_HIDEWINDOW = 0x0080;
		private const uint SWP_NOOWNERZORDER = 0x0200;

		static TooltipWindow()
		{
			tipText = string.Empty;
			tipFormat = (StringFormat)StringFormat.GenericDefault.Clone();
			// Hide suppresses the hotkey underline and removes the ampersand; the text stays
			// left-aligned, vertically centred and untrimmed.
			tipFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			tipFormat.Trimming = StringTrimming.None;
			tipFormat.Alignment = StringAlignment.Near;			
			tipFormat.LineAlignment = StringAlignment.Center;
		}
		private static System.Drawing.StringFormat tipFormat;
		private bool isShowing = false;

		public TooltipWindow() : base()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			this.Size = Size.Empty;
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;

			try
			{
				base.Font = DefaultFont;
			}
			catch
			{
				base.Font = DefaultFont;
			}

			this.BackColor = SystemColors.Info;
			this.ForeColor = SystemColors.InfoText;

			Size = Size.Empty;

			// The timer is static, so each window that is constructed adds its own Tick handler,
			// and Dispose removes it again.
			timer.Enabled = false;
			timer.Interval = 500;
			timer.Tick += new EventHandler(OnTimerTick);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				timer.Tick -= new EventHandler(OnTimerTick);
			}
			base.Dispose (disposing);
		}

		private static GuardedTimer timer = new GuardedTimer();
		private static System.Collections.ArrayList threads = new System.Collections.ArrayList();
		private static TooltipWindow instance = null;
		private static object tipOwner = null;

		public static void Show(object owner, string text)
		{
			// Hovering repeatedly over the same owner leaves a pending or visible tip alone
			// instead of restarting its delay.
			if (TipOwner != owner)
			{
				if (text != null && text.Length > 0 && text != "-")
				{					
					StartTip(text);	
					TipOwner = owner;
				}
				else
				{
					Hide();
				}
			}
		}

		public static new void Hide()
		{
			StopTip();
			TipOwner = null;
		}

        // The tip is showing for the specified object.
        public static object TipOwner
		{
			get { return tipOwner; }
			set { tipOwner = value; }
		}

		private static void StartTip(string text)
		{
			timer.Enabled = false;
			// When a tip is already visible, it is hidden and the next one appears after 100 ms
			// rather than 500 ms.
			if(instance != null && instance.isShowing)
			{
				StopTip();
				timer.Interval = 100;
			}
			else
			{
				timer.Interval = 500;
			}
			tipText = text;
			EnsureInstance();
			timer.Enabled = true;
		}

		private static void StopTip()
		{
			timer.Enabled = false;
			timer.Interval = 500;

			if(instance != null && instance.isShowing)
			{
				instance.HideTip();
			}
		}

		private static void EnsureInstance()
		{
			System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
			if (!threads.Contains(thread))
			{
				if (instance != null) 
				{
					StopTip();
					instance.Dispose();
					instance = null;
				}
				instance = new TooltipWindow();
			}			
		}

		private void DisplayTip()
		{
			MeasureTip(tipText);
			PositionTip();
			// The size was already applied by MeasureTip, so only position and visibility change
			// here, and the form is shown without taking activation.
			NativeMethods.SetWindowPos(this.Handle, new IntPtr((int)NativeMethods.ht.djt), Left, Top, Width, Height, SWP_NOSIZE|SWP_NOACTIVATE|SWP_SHOWWINDOW|SWP_NOOWNERZORDER);
			Invalidate( ClientRectangle );
			isShowing = true;
		}

		private void HideTip()
		{
			NativeMethods.SetWindowPos(instance.Handle, IntPtr.Zero, 0, 0, 0, 0, SWP_HIDEWINDOW|SWP_NOACTIVATE|SWP_NOZORDER|SWP_NOMOVE|SWP_NOSIZE);
			instance.isShowing = false;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams a = base.CreateParams;
				// The window is built from the system tooltip class, with the always-tip style and
				// the save-bits class style.
				a.ClassName = "tooltips_class32";
				a.Style = TTS_ALWAYSTIP;
				a.ClassStyle |= CS_SAVEBITS;
				a.ExStyle = 0;
				return a;
			}
		}

		protected override void WndProc(ref Message m)
		{
			int a = m.Msg;
			if(a==0x84) // WM_NCHITTEST
			{
				// Mouse input falls through to the window beneath, so the tip never becomes the
				// hover target itself.
				m.Result = (IntPtr)(-1); // HTTRANSPARENT
				return;
			}
			base.WndProc(ref m);			
		}

		private void MeasureTip(string text)
		{
			System.Drawing.Graphics a = this.CreateGraphics();
            
			// The text wraps at 250 px and each dimension gets 4 px of padding; for example, a
			// measured size of 120.6 x 15.4 gives a 125 x 19 window.
			System.Drawing.SizeF c = a.MeasureString(TooltipWindow.tipText, this.Font, 250, tipFormat);
			a.Dispose();
			Size d = new Size((int)Math.Round(c.Width) + 4, (int)Math.Round(c.Height) + 4);
			
			if(d != Size)
			{
				Size = d;
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint(e);

			System.Drawing.Rectangle a = e.ClipRectangle;
			// The width and height are reduced by one so that the rectangle's right and bottom
			// edges stay inside the clip area.
			a.Width -= 1;
			a.Height -= 1;
			e.Graphics.DrawRectangle(Pens.Black, a);
			a.Offset(2, 0);

			SolidBrush b = new SolidBrush(ForeColor);
            e.Graphics.DrawString(TooltipWindow.tipText, this.Font, (System.Drawing.Brush)b, (System.Drawing.RectangleF)a, TooltipWindow.tipFormat);
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// Ticks alternate between two actions. When hidden, the tip is displayed and a 5000 ms
			// auto-hide is armed. When showing, the tip is hidden and the interval is reset to 500
			// ms, but the timer stays off until StartTip runs again.
			timer.Enabled = false;

			if(!isShowing)
			{
				DisplayTip();
				timer.Interval = 5000;
				timer.Enabled = true;
			}
			else
			{
				HideTip();
				timer.Interval = 500;
			}
		}

		private void PositionTip()
		{
			System.Drawing.Point a = Cursor.Position;
			if(Cursor.Current != null)
			{
				// The tip is placed below the cursor by two thirds of the cursor height; for a 32
				// px cursor that is 21 px.
				a.Y += (Cursor.Current.Size.Height*2)/3;
			}
			System.Drawing.Rectangle f = Screen.GetWorkingArea(a);
			System.Drawing.Rectangle g = new System.Drawing.Rectangle(a, Size);

			// Make sure bounds of window are within the visible area of the working area.
			if(g.Top + Height > f.Bottom)
			{
				// For example, with the working area ending at 1040 and a height of 19, a tip
				// requested at y 1030 moves up to 1021.
				g.Location = new System.Drawing.Point(g.Left, f.Bottom-Height);
			}
			if(g.Left + Width > f.Right)
			{
				g.Location = new System.Drawing.Point(f.Right-Width, g.Top);
			}
			if(g.Left < f.Left)
			{
				g.Location = new System.Drawing.Point(f.Left, g.Top);
			}
			// The tip is pulled down only if it lies entirely above the working area.
			if(g.Bottom < f.Top)
			{
				g.Location = new System.Drawing.Point(g.Left, f.Top);
			}
			Location = g.Location;
		}

	}
}
