using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using C1.Framework.Platform;

namespace C1.Framework.Forms
{

	#region Local Hook (Hook of current thread)

	/// <summary>Base of local hook</summary>
	internal abstract class LocalHookBase : IDisposable
	{
		private HookType hookType;
		/// <summary>
		/// Held in a field so the delegate stays reachable while the native hook still calls it.
		/// Without this the delegate could be collected while the hook is live.
		/// </summary>
		private HookProc hookProc;
		private IntPtr handle = IntPtr.Zero;

		/// <summary>Create local hook</summary>
		/// <param name="hookType">Type of hook</param>
		public LocalHookBase(HookType hookType)
		{
			this.hookType = hookType;
			hookProc = new HookProc(CoreHookProc);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Destructor</summary>
		~LocalHookBase()
		{
			Dispose(false);
		}

		/// <summary>Unhook</summary>
		/// <param name="disposing">In case discarding resources explicitly, Pass true</param>
		protected virtual void Dispose(bool disposing)
		{
			// Guarded so that calling Dispose more than once, or disposing a hook that was never
			// installed, does nothing.
			if (this.Installed)
			{
				this.Uninstall();
			}
		}

		/// <summary>It tests whether hook was installed</summary>
		/// <returns>true: Installing, false: Not installing</returns>
		public bool Installed
		{
			get { return this.handle != IntPtr.Zero; }
		}

		/// <summary>Install hook</summary>
		public void Install()
		{
			// The hook is bound to the calling thread's id, so Install must run on the thread
			// whose input is wanted. On failure the handle stays zero and Installed stays false.
			this.handle = UnsafeNativeMethods.SetWindowsHookEx(this.hookType, this.hookProc, IntPtr.Zero, UnsafeNativeMethods.GetCurrentThreadId());
			if (this.handle == IntPtr.Zero)
			{
				throw new Win32Exception(Marshal.GetLastWin32Error(), "SetWindowsHookEx failed.");
			}
		}

		/// <summary>Uninstall hook</summary>
		public void Uninstall()
		{
			if (!this.Installed)
			{
				return;
			}

			// The handle is cleared right after unhooking so Installed reflects the state and a
			// repeat Uninstall returns early.
			UnsafeNativeMethods.UnhookWindowsHookEx(this.handle);
            this.handle = IntPtr.Zero;
		}

		/// <summary>Perform hook procedure</summary>
		/// <param name="code">A hook code</param>
		/// <param name="wParam">The WPARAM value passed to the hooked procedure</param>
		/// <param name="lParam">The LPARAM value passed to the hooked procedure</param>
		/// <returns>Return value is the return value of the <see cref="UnsafeNativeMethods.CallNextHookEx"/> function</returns>
		protected virtual int CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
		{
			return UnsafeNativeMethods.CallNextHookEx(this.handle, code, wParam, lParam);
		}
	}

	#endregion

}
