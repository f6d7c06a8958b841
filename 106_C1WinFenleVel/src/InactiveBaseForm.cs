/*
 * Keeps a popup form from taking activation while its owner's form still looks active. Show
 * displays the window without activating it. WndProc refuses activation by mouse click and, on
 * WM_ACTIVATE, sends the owner's form, or its MDI parent, a non-client activate message.
 */
using System;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.FenleVel
{
	internal class InactiveBaseForm : Form
	{
		private Control _owner;

		// constructor
		public InactiveBaseForm()
		{
			this._owner = null;
		}

		public InactiveBaseForm(Control owner)
		{
			this._owner = owner;
		}
		
		// overridden methods
		public void Show()
		{
			// Hides Form.Show rather than overriding it, so a call made through a Form reference
			// runs the base version.
			Win32.ShowWindow(this.Handle, Win32.SW_SHOWNOACTIVATE);
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// workaround to allow owner form getting
				// correct activation states
				case Win32.WM_ACTIVATE:
					Form owner =
						(this._owner == null) ? null : this._owner.FindForm();
					if (owner != null)
					{
						// A nonzero masked wParam makes the owner, or its MDI parent, redraw its
						// frame as active.
						if (((int)m.WParam & 0x1111) != 0)
						{
							if (owner.IsMdiChild && owner.MdiParent != null)
								Win32.SendMessage(owner.MdiParent.Handle,
									Win32.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
							else
								Win32.SendMessage(owner.Handle,
									Win32.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
						}
						else
						{
							if (owner.IsMdiChild && owner.MdiParent != null)
							{
								// WM_NCLBUTTONDOWN
								Win32.SendMessage(owner.MdiParent.Handle, 0xA1,
									(IntPtr)1, IntPtr.Zero);
								return;
							}
						}
					}
					base.WndProc(ref m);
					break;
				// WM_MOUSEACTIVATE: do not activate on mouse click
				case 0x21:
					// MA_NOACTIVATE
					m.Result = (IntPtr)3;
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

	}
}
