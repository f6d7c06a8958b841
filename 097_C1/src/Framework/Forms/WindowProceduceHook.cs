using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace C1.Framework.Forms
{

	/// <summary>CallWindowProc(Unicode)(#560) hook</summary>
	internal class WindowProceduceHook : LocalHookBase
	{
		/// <summary>PreProcessMessage event</summary>
		public event PreProcessMessage PreProcessMessage;

		/// <summary>WindowProceduce hook</summary>
		public WindowProceduceHook()
			: base(HookType.CallWindowProcedure)
		{
		}

		/// <summary>Perform hook procedure</summary>
		/// <param name="code">A hook code</param>
		/// <param name="wParam">The WPARAM value passed to the hooked procedure</param>
		/// <param name="lParam">The LPARAM value passed to the hooked procedure</param>
		/// <returns>Return value</returns>
		protected override int CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
		{
			// Only HC_ACTION is examined. Other codes go straight to the next hook.
			if (code == (int)HookCode.Action)
			{
				// lParam points to a CWPSTRUCT. The struct below declares its fields in the same
				// order: lParam, wParam, message, hwnd.
				CallWndProc data = (CallWndProc)Marshal.PtrToStructure(lParam, typeof(CallWndProc));
				Message m = new Message();
				m.HWnd = data.hwnd;
				m.WParam = data.wParam;
				m.LParam = data.lParam;
				m.Msg = data.message;

				// When a handler claims the message, the hook returns 1 without calling the next
				// hook procedure.
				if (this.OnPreProcessMessage(ref m))
				{
					return 1;
				}
			}
			// Next hook procedure call
			return base.CoreHookProc(code, wParam, lParam);
		}

		/// <summary>Fire PreProcessMessage notification</summary>
		/// <param name="m">Message</param>
		/// <returns>true: Abandon the process, false: Not Abandoning</returns>
		protected virtual bool OnPreProcessMessage(ref Message m)
		{
			if (this.PreProcessMessage != null)
			{
				// Fire event procedures in order of priority order
				Delegate[] handlers = this.PreProcessMessage.GetInvocationList();
				// Iterates backwards, so the most recently subscribed handler sees the message
				// first. The first one to return true stops the rest.
				for (int i = handlers.Length - 1; i >= 0; i--)
				{
					PreProcessMessage handler = handlers[i] as PreProcessMessage;
					// Every handler in the list has type PreProcessMessage, because the event only
					// accepts that type, so the cast never yields null here.
					if (handler(ref m))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>CallWindowProc structure(Unicode)(#560)</summary>
		private struct CallWndProc
		{
			/// <summary>lParam</summary>
			public IntPtr lParam;
			/// <summary>wParam</summary>
			public IntPtr wParam;
			/// <summary>message</summary>
			public int message;
			/// <summary>hwnd</summary>
			public IntPtr hwnd;
		}
	}
}
