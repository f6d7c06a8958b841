namespace C1.Win.GaldaZo.GrapeCity.Framework.Input
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Ime host infomation for VirtualWindow.
	/// </summary>
	public class ImeHost : IWin32Window
	{
		/// <summary>
		/// The handle is captured once and never refreshed if the window is recreated.
		/// </summary>
		private IntPtr _handle;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="handle">Window Handle.</param>
		public ImeHost(IntPtr handle)
		{
			this._handle = handle;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="window">NativeWindow.</param>
		public ImeHost(NativeWindow window)
			: this(window == null ? IntPtr.Zero : window.Handle)
		{
		}

		/// <summary>
		/// Gets window handle.
		/// </summary>
		public IntPtr Handle
		{
			get
			{
				return _handle;
			}
		}
	}
}
