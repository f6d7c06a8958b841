/*
 * Wraps a window handle as an IWin32Window so it can be passed where a Windows Forms owner window
 * is expected.
 */
using System;

namespace C1.Win.GaldaZo.GrapeCity.Framework.Input
{
	using IWin32Window = System.Windows.Forms.IWin32Window;
	using NativeWindow = System.Windows.Forms.NativeWindow;

		public class ImeHost : IWin32Window
		{
			private IntPtr handle;
			public ImeHost(IntPtr handle)
			{
				this.handle = handle;
			}

			/// <summary>
			/// A null window gives IntPtr.Zero. Otherwise the handle is read once here, so later
			/// handle changes are not seen.
			/// </summary>
			public ImeHost(NativeWindow window)
				: this(((window == null) ? (IntPtr.Zero) : (window.Handle)))
			{
			}

			#region IWin32Window メンバ
			public IntPtr Handle
			{
				get
				{
					return this.handle;
				}
			}
			#endregion
		}

}
