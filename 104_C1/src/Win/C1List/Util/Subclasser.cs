/*
 * Hooks an existing window by handle and passes its messages to an IMsgHandler: PrefilterMsg
 * returning true suppresses the default processing, and HandleMsg sees the message afterwards.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// Summary description for Subclasser.
	/// </summary>
	internal class Subclasser : NativeWindow, IDisposable
	{
		IntPtr hWndSubclass = IntPtr.Zero;
		/// <summary>
		/// Static, so a button-up seen by one instance also arms the check in every other.
		/// </summary>
		static bool m_fLButtonUp = false;

		IMsgHandler m_pWndHandler = null;

		public Subclasser() {}

		public void Dispose()
		{
			m_pWndHandler = null;
			hWndSubclass = IntPtr.Zero;
			ReleaseHandle();
		}

		public void Subclass(IntPtr hwnd, IMsgHandler handler)
		{
			if (Handle == hwnd)
				return;

			m_pWndHandler = handler;
			hWndSubclass = hwnd;
			AssignHandle(hwnd);
		}

		public void UnSubclass()
		{
			m_pWndHandler = null;
			hWndSubclass = IntPtr.Zero;
			ReleaseHandle();
		}

		public IntPtr GetSafeHwnd()
		{
			if (hWndSubclass != IntPtr.Zero && C1.Util.Win.Win32.IsWindow(hWndSubclass))
				return hWndSubclass;
			return IntPtr.Zero;
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (m_pWndHandler != (IMsgHandler) null)
			{
				// Watch for WM_LBUTTONUP and 
				// WM_CAPTURECHANGED after WM_LBUTTONUP.
				if (m.Msg == 0x0202) m_fLButtonUp = true;
				// The matching message is dropped completely: neither default processing nor the
				// handler sees it.
				if (m.Msg == 0x0215 && m_fLButtonUp)
				{
					m_fLButtonUp = false;
					return;
				}

				if (!m_pWndHandler.PrefilterMsg(ref m))
					BaseHandler(ref m);

				// Checked again because the default processing may have unhooked this instance and
				// cleared the handler.
				if (m_pWndHandler != (IMsgHandler) null)
					m_pWndHandler.HandleMsg(ref m);
			}
		}

		public void BaseHandler(ref Message m)
		{
			base.WndProc(ref m);
		}
	}
}
