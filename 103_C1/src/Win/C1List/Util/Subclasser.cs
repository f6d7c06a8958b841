using System;	
using System.Windows.Forms;

namespace C1.Win.C1List.Util
{
	using Win = C1.Util.Win32;

	internal interface IMsgHandler
	{
		/// <summary>
		/// Called to filter out a message
		/// </summary>
		/// <param name="m">A Message, passed by reference, that represents the window message to process.</param>
		/// <returns>true if the message should be filtered; otherwise, false.</returns>
		bool PrefilterMsg(ref Message m);
  		void HandleMsg(ref Message m);
	}

	// <summary>
	// Subclasser
	// </summary>
	internal class Subclasser : NativeWindow, IDisposable
	{

		private IMsgHandler	_msgHandler = null;

		// Window which is currently subclassed.
		private IntPtr _hWnd = IntPtr.Zero;

		public Subclasser()
		{
		}

		public void Dispose()
		{
			_msgHandler = null;
			_hWnd = IntPtr.Zero;
			ReleaseHandle ();
		}

		public void Subclass(IntPtr hwnd, IMsgHandler handler)
		{
			// Asking for the window already held does nothing, so the same handle is never
			// assigned twice.
			if (hwnd == this.Handle)
				return;

			_msgHandler = handler;
			_hWnd = hwnd;
			AssignHandle(hwnd);
		}


		public void UnSubclass()
		{
			_msgHandler = null;
			_hWnd = IntPtr.Zero;
			// ReleaseHandle gives the window back its original window procedure.
			ReleaseHandle ();
		}

		public IntPtr GetSafeHwnd()
		{
			if (_hWnd != IntPtr.Zero && Win.IsWindow(_hWnd))
			{
				return _hWnd;
			}
			return IntPtr.Zero;
		}

		protected override void WndProc(ref Message m)
		{
			if (_msgHandler != null) 
			{
				switch(m.Msg)
				{
					case (int) C1.Util.Win32.WM.WM_LBUTTONUP:
						// The capture change that follows a button release is skipped once, so the
						// handler does not see capture lost after a normal click. The flag is
						// static and so is shared by every subclasser.
						bIgnoreCaptureChange = true;
						break;
					case (int)C1.Util.Win32.WM.WM_CAPTURECHANGED:
						if (bIgnoreCaptureChange)
						{
							bIgnoreCaptureChange = false;
							return;
						}
						break;
				}
				if (!_msgHandler.PrefilterMsg(ref m))
				{
					// The control's own handling runs first, then HandleMsg sees the message after
					// the control has acted on it.
					BaseHandler(ref m);
				}
				// Ok to referance again _msgHandler, because _msgHandler can changes its value
				if (_msgHandler != null)
				{
					_msgHandler.HandleMsg(ref m);
				}
			}
		}


		public void BaseHandler(ref Message m)
		{
			base.WndProc (ref m);
		}

		private static bool bIgnoreCaptureChange = false;
	}
}
