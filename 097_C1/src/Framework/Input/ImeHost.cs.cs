/*
 * Wraps a raw window handle as an IWin32Window; the NativeWindow constructor uses a zero handle
 * when given null.
 */
using System;
using System.Windows.Forms;

namespace C1.Framework.Input
{
	internal class ImeHost : IWin32Window
	{
		private IntPtr _handle;

		public ImeHost(IntPtr handle)
		{
			_handle = handle;
		}

		public ImeHost(NativeWindow window)
			: this(window == null ? IntPtr.Zero : window.Handle)
		{
		}

		#region IWin32Window Members

		public IntPtr Handle
		{
			get { return _handle; }
		}

		#endregion
	}
}
