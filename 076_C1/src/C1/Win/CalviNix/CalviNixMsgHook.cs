using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace C1.Win.CalviNix
{
		public class CalviNixMsgHook:LocalWindowsHook
		{
			
				// Records MSG structure
				[StructLayout(LayoutKind.Sequential)]
				internal struct HookMessageData
				{
					public IntPtr Hwnd;
				public int Message;
				public IntPtr WParam;
				public IntPtr LParam;
				public uint Time;
				public ScreenPoint Point;
			}

			// Records coordinate system structure
			[StructLayout(LayoutKind.Sequential)]
			internal struct ScreenPoint 
			{
				public int X;
				public int Y;
			}
	
			internal enum MessageAction
			{
				Pass = 0,
				Consume = 1,
			}
				
			// Hook process function, this function has principal call ComandBars similar message hooking function
			public int CalviNixMsgHookProc(int code, IntPtr wParam, IntPtr lParam)
			{

				// If `code` is less than zero, then the hook procedure must pass the hook notification directly to the other hooking procedures
				// using the CallNextHookEx function, and must return the value returned by CallNextHookEx.
				//
				if (code < 0)
				{
					return CallNextHookEx(m_hhook, code, wParam, lParam);
				}

				//
				// `lParam` - for the `WH_GETMESSAGE` hook, this `lParam` points to `MSG` storing the message informaiton
				//
				// `wParam` - specifies whether the message has been removed from the queue.
				// Only messages that have been removed from the queue are processed here.
				if ((MessageAction)(int)wParam == MessageAction.Consume)
				{
					HookMessageData msg = (HookMessageData)Marshal.PtrToStructure(lParam, typeof(HookMessageData));
					Message ms = Message.Create(msg.Hwnd, msg.Message, msg.WParam, msg.LParam);

					if(CalviNix.CalviNixHolder.HandleMessage(ref ms))
					{
						// Zeroing the message number leaves a null message that the window
						// procedure ignores, so a message the command holder handled is swallowed
						// rather than delivered.
						msg.Message = 0;
						msg.LParam  = IntPtr.Zero;
						msg.WParam  = IntPtr.Zero;

						// The changed copy must be written back through lParam, otherwise the
						// edits stay local and the message goes out unchanged.
						Marshal.StructureToPtr(msg, lParam, true);

					}
				}
				// The chain is always continued, also for swallowed messages, so other hooks on
				// the thread still run.
				return CallNextHookEx(m_hhook, code, wParam, lParam); 
			}
			
			public CalviNixMsgHook() : base(HookType.WH_GETMESSAGE, null)
			{
				// The delegate is kept in a field so that it lives as long as the hook and is not
				// collected while native code still calls it.
				this.FilterFunc = new HookProc(this.CalviNixMsgHookProc);
			}
		}
}
