/*
 * Hooks the window of a C1TaskbarButton so that it is activated once its taskbar button exists,
 * and routes thumbnail toolbar clicks to its Thumbnail object.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.C1Win7Pack
{
	internal class TaskbarProxyWindow : NativeWindow
	{
		private C1TaskbarButton _manager;
		private bool _waitForAnyMessage;

		internal TaskbarProxyWindow(C1TaskbarButton manager)
		{
			_manager = manager;
		}

		internal void OnHandleAttached(bool waitForAnyMessage)
		{
			AssignHandle(_manager.WindowHandle);
			_waitForAnyMessage = waitForAnyMessage;
		}

		internal void OnHandleDetached()
		{
			_waitForAnyMessage = false;
			if (_manager.WindowHandle != IntPtr.Zero)
			{
				ReleaseHandle();
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// _waitForAnyMessage is cleared here, so only the first message triggers activation
			// through it; the message still goes on to normal processing.
			if (_waitForAnyMessage || m.Msg == Native.WM_TaskbarButtonCreated)
			{
				_waitForAnyMessage = false;
				_manager.Activate();
			}

			if (m.Msg == Native.WM_COMMAND &&
				ValidationHelper.HighWord(m.WParam) == Native.THBN_CLICKED)
			{
				_manager.Thumbnail.HandleButtonClick(ValidationHelper.LowWord(m.WParam));
				return;
			}

			base.WndProc(ref m);
		}
	}
}
