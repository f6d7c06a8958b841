using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using C1.Win.GaldaZo.GrapeCity.Platform;

namespace C1.Win.GaldaZo.GrapeCity.Core
{

	#region Local Hook (Hook of current thread)

	/// <summary>Base of local hook</summary>
	internal abstract class LocalHookBase : IDisposable
	{
		private HookType hookType;
		/// <summary>
		/// Held in a field so the delegate stays reachable while the native hook still calls it. A
		/// delegate passed only as a call argument could be collected, and the next keystroke would
		/// then call into freed code.
		/// </summary>
		private HookProc hookProc;
		private IntPtr handle = IntPtr.Zero;

		/// <summary>Create local hook</summary>
		/// <param name="hookType">Type of hook</param>
		public LocalHookBase(HookType hookType)
		{
			this.hookType = hookType;
			// Created once per instance, so every Install passes the same delegate that the field
			// keeps alive.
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
			// The finalizer path still unhooks, so a hook that is never disposed is removed when
			// the object is collected rather than left in the thread's hook chain.
			Dispose(false);
		}

		/// <summary>Unhook</summary>
		/// <param name="disposing">In case discarding resources explicitly, Pass true</param>
		protected virtual void Dispose(bool disposing)
		{
			// Guarded so that calling Dispose more than once, or disposing a hook that was never
			// installed, does nothing.
			if (Installed)
			{
				Uninstall();
			}
		}

		/// <summary>It tests whether hook was installed</summary>
		/// <returns>true: Installing, false: Not installing</returns>
		public bool Installed
		{
			get { return handle != IntPtr.Zero; }
		}

		/// <summary>Install hook</summary>
		public void Install()
		{
			// The hook is bound to the calling thread's id, so only messages on that thread reach
			// CoreHookProc, and Install must run on the UI thread being watched.
			handle = UnsafeNativeMethods.SetWindowsHookEx(hookType, hookProc, IntPtr.Zero, UnsafeNativeMethods.GetCurrentThreadId());
			// A zero handle leaves Installed false, so a failed Install can be retried after the
			// exception.
			if (handle == IntPtr.Zero)
			{
				throw new Win32Exception(Marshal.GetLastWin32Error(), "SetWindowsHookEx failed.");
			}
		}

		/// <summary>Uninstall hook</summary>
		public void Uninstall()
		{
			if (!Installed)
			{
				return;
			}

			UnsafeNativeMethods.UnhookWindowsHookEx(handle);
			// Cleared so that Installed turns false and a later Uninstall or Dispose does not
			// unhook twice.
			handle = IntPtr.Zero;
		}

		/// <summary>Perform hook procedure</summary>
		/// <param name="code">A hook code</param>
		/// <param name="wParam">The WPARAM value passed to the hooked procedure</param>
		/// <param name="lParam">The LPARAM value passed to the hooked procedure</param>
		/// <returns>Return value is the return value of the <see cref="UnsafeNativeMethods.CallNextHookEx"/> function</returns>
		protected virtual IntPtr CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
		{
			// Passes the event on to the next hook in the chain. Overrides that return early skip
			// this call and stop the event.
			return UnsafeNativeMethods.CallNextHookEx(handle, code, wParam, lParam);
		}
	}

	#endregion
}
