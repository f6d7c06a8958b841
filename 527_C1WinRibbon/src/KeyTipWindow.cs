/*
 * Draws one key tip label as a topmost, non-activating popup window that the mouse passes through.
 * PrepareTip binds the window to an owner, sizes it from the text and places it where the owner
 * chooses near the element's screen bounds. ShowNoActivate then displays it without taking focus.
 * Under the Aero theme the window is layered, and disabled tips are dimmed through alpha.
 * Otherwise disabled tips are painted with disabled colors and a border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
	internal class KeyTipWindow : Control
	{
		private readonly IKeyTipControl _keyTipControl;
		/// <summary>
		/// Set by the CreateParams getter when the handle is created. CreateGraphics in PrepareTip
		/// creates the handle, so the flag is current by the time PrepareTip reads it.
		/// </summary>
		private bool _layered;

		public KeyTipWindow(IKeyTipControl keyTipControl)
		{
			_keyTipControl = keyTipControl;
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.UserPaint, true);
			Font = SystemFonts.MessageBoxFont;
		}

		internal IKeyTipOwner Owner { get; private set; }
		internal string KeyTip { get; private set; }
		internal bool KeyTipEnabled { get; private set; }

		internal bool PrepareTip(IKeyTipOwner owner, string keyTip, bool enabled)
		{
			Owner = owner;
			KeyTip = keyTip;
			KeyTipEnabled = enabled;

			Size size = Size.Empty;
			using (Graphics g = CreateGraphics())
			{
				size = TextRenderer.MeasureText(g, KeyTip, Font, new Size(int.MaxValue, 0), TextFormatFlags.Default);
				var sampleHeight = TextRenderer.MeasureText(g, "O", Font, new Size(int.MaxValue, 0), TextFormatFlags.Default);
				if(size.Width < sampleHeight.Width)
					size.Width = sampleHeight.Width;
				if (size.Height < sampleHeight.Height)
					size.Height = sampleHeight.Height;
			}

			if (_layered)
			{
				Win32.SetLayeredWindowAttributes(Handle,
					-65281,
					enabled ? (byte)255 : (byte)117,
					3);

				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			}
			
			size.Width += 1;
			size.Height += 2;

			Element element = (Element)Owner;
			XView elementHost = (XView)element.HostControl;
			// With no host control, the tip cannot be placed. The false result keeps the caller
			// from counting this window.
			if (elementHost == null)
				return false;

			Rectangle r = elementHost.GetBounds(element);
			r = elementHost.RectangleToScreen(r);
			// The owner chooses the location from the tip size and the element's screen rectangle.
			Location = Owner.GetLocation(size, r);
			ClientSize = size;
			
			return true;
		}

		internal void ShowNoActivate()
		{
			// The window is shown without activation, then SetWindowPos reapplies its current
			// bounds.
			Win32.ShowWindow(Handle, 4);	// SW_SHOWNOACTIVATE
			Win32.SetWindowPos(Handle, new System.IntPtr(-1),
				Left, Top, Width, Height, 531u);
		}

		#region Control overrides

		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style = unchecked((int)0x80000000);	// WS_POPUP
				cp.ExStyle = 0x08000088;	// WS_EX_TOPMOST | WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE

				if (FormUtil.IsAeroTheme)
				{
					// Enable transparency effect
					cp.ExStyle |= 0x00080000;	// WS_EX_LAYERED
					_layered = true;
				}
				return cp;
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref Message m)
		{
			// Mouse input passes to the window underneath, so tips never take clicks.
			if (m.Msg == 0x84)	// WM_NCHITTEST
				m.Result = (IntPtr)(-1);	// HTTRANSPARENT
			else
				base.WndProc(ref m);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rc = ClientRectangle;
			Color fcolor;
			Graphics g = e.Graphics;
			RibbonStyle style = _keyTipControl.RibbonStyle;

			// Layered windows always use the normal colors, because their disabled state comes
			// from the alpha set in PrepareTip.
			if (KeyTipEnabled || _layered)
			{
				fcolor = style.ColorSet[StyleColor.KeyTipText];
				g.Clear(Util.MakeOpaque(style.ColorSet[StyleColor.KeyTipBackground]));
			}
			else
			{
				fcolor = style.ColorSet[StyleColor.BoxDisabledText];
				g.Clear(style.ColorSet[StyleColor.BoxDisabledBackground]);
				using (Pen pen = new Pen(style.ColorSet[StyleColor.BoxDisabledBorder]))
					g.DrawRectangle(pen, new Rectangle(rc.X, rc.Y, rc.Width - 1, rc.Height - 1));
			}

			// The text is moved in by one pixel and centered horizontally.
			rc = new Rectangle(rc.X + 1, rc.Y + 1, rc.Width - 1, rc.Height - 1);
			TextRenderer.DrawText(e.Graphics, KeyTip, Font, rc, fcolor, TextFormatFlags.HorizontalCenter);
		}
		#endregion
	}
}
