/*
 * Base for drag-feedback popups: a hidden, non-activating, topmost popup window that paints itself
 * with double buffering. Subclasses implement the abstract drag and update members, and OnPaint
 * draws the whole surface.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;

namespace C1.Win.RenvaLin
{
	public abstract class DragNotificationBase : Control
	{
		public DragNotificationBase()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			Visible = false;
		}

		/// <summary>
		/// Determines whether the user can drag items here to create new 
		/// predecessors (default is true).
		/// </summary>
		public virtual bool AllowLinkMode
		{
			get { return true; }
		}

		protected override CreateParams CreateParams 
		{ 
			[SecurityPermission(SecurityAction.LinkDemand)]
			get
			{ 
				CreateParams cp = base.CreateParams; 
				const int WS_EX_NOACTIVATE = 0x8000000;
				const int WS_EX_TOPMOST = 0x8;
				// The style is replaced, not combined, so the window is a pure popup. NOACTIVATE
				// keeps focus with the chart while dragging.
				const int WS_POPUP = -2147483648;
				const int CS_SAVEBITS = 0x800;
				cp.Style = WS_POPUP;
				cp.ExStyle = WS_EX_NOACTIVATE | WS_EX_TOPMOST;
				cp.ClassStyle = CS_SAVEBITS;
	
				return cp;
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// Reporting the erase as done avoids flicker, since painting covers the full client
			// area.
			if (m.Msg == 0x0014) // WM_ERASEBKGND
			{
				m.Result = new IntPtr(1);
			}
			else
				base.WndProc(ref m);
		}

		public abstract bool StartDrag(BaseTask task);
		public abstract void EndDrag(BaseTask task);
		public abstract void UpdatePercent(double p, DateTime finish);
		public abstract void UpdateDates(DateTime? start, DateTime? finish, double duration, DurationUnits units);
		public abstract Size GetSize();
	}
}
