/*
 * Attaches to a native window and routes its messages through an IMsgHandler. The handler may
 * prefilter a message to skip default processing, and then sees it again afterwards. Subclass must
 * attach a handle before any messages flow.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.C1List.Util
{
	internal class Subclasser : NativeWindow, IDisposable
	{
		private IMsgHandler _msgHandler;
		private IntPtr _hWnd = IntPtr.Zero;
		
		
		public Subclasser()
		{
		}

		#region IDisposable Members
		public void Dispose() {
			_msgHandler = null;
			_hWnd = IntPtr.Zero;
		}
		#endregion

		public void Subclass(IntPtr hwnd, IMsgHandler handler) {
			// Subclassing the window already attached is ignored and keeps the current handler.
			if (hwnd == Handle)
				return;

			_msgHandler = handler;
			_hWnd = hwnd;

			AssignHandle(hwnd);

		}
		
		public void UnSubclass() {
			_msgHandler = null;
			_hWnd = IntPtr.Zero;

			this.ReleaseHandle();
		}

		public IntPtr GetSafeHwnd() {
			if (_hWnd != IntPtr.Zero && C1.Util.Win32.IsWindow(_hWnd))
				return _hWnd;
			
			return IntPtr.Zero;
		}

		/// <summary>
		/// Static, so a button release on any subclassed window swallows the next capture-change
		/// message, whichever instance receives it.
		/// </summary>
		static private bool bIgnoreCaptureChange = false;
		
		protected override void WndProc(ref Message m) {
			if (_msgHandler != null) {
				if (C1.Util.Win32.WM.LBUTTONUP == m.Msg) {
					bIgnoreCaptureChange = true;
				}

				if (C1.Util.Win32.WM.CAPTURECHANGED == m.Msg &&
					bIgnoreCaptureChange) {
					bIgnoreCaptureChange = false;
					
					return;
				}
					
				// A true return skips default processing; HandleMsg still runs afterwards.
				if (!_msgHandler.PrefilterMsg(ref m)) {
					BaseHandler(ref m);
				}

				// Checked again because the handler can be cleared during the calls above, for
				// example by UnSubclass.
				if (_msgHandler != null)
					_msgHandler.HandleMsg(ref m);
			} else {
				BaseHandler(ref m);
			}
		}

		public void BaseHandler(ref Message m) {
			base.WndProc(ref m);
		}
	}
}
