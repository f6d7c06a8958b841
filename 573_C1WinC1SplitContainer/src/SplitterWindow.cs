/*
 * Shows a solid-colored, semi-transparent popup window that starts hidden and is never selectable
 * or activated.
 */
using C1.Win.C1SplitContainer.Localization;
using C1.Util.Win;
using System;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.C1SplitContainer
{
	internal class SplitterWindow : Control
	{
		private Color _color;
		private byte _alpha;

		public SplitterWindow(Color color, double opacity)
		{
			_color = color;
			// An opacity of 0.5 gives Math.Round(127.5) = 128, and 1.0 gives 255; this becomes the
			// layered-window alpha.
			_alpha = (byte)Math.Round(opacity * 255);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			Visible = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(_color);
		}

		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand)]
			get
			{
				var createParams = base.CreateParams;
				createParams.Style = unchecked((int)0x80000000); // WS_POPUP
				createParams.ExStyle = 0x08080008; // NOACTIVATE | LAYERED (to allow transparency) | TOPMOST
				createParams.ClassStyle = 0x800; // CS_SAVEBITS
				return createParams;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Layered attributes need a window handle, so they are applied here rather than in the
			// constructor.
			Win32.SetLayeredWindowAttributes(Handle, 0, _alpha, Win32.LWA_ALPHA);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			if (m.Msg != Win32.WM.ERASEBKGND)
			{
				base.WndProc(ref m);
				return;
			}
			// Reporting the background as erased skips the default erase, so OnPaint's single
			// Clear is the only drawing.
			m.Result = new IntPtr(1);
		}
	}
}
