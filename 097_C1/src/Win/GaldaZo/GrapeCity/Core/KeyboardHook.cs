using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.GaldaZo.GrapeCity.Core
{
	/// <summary>Keyboard hook</summary>
	internal class KeyboardHook : LocalHookBase
	{
		/// <summary>KeyDown event</summary>
		public event KeyEventHandler KeyDown;

		/// <summary>KeyUp event</summary>
		public event KeyEventHandler KeyUp;

		/// <summary>
		/// Priority is keyed by the subscriber object, so one entry covers all of that object's
		/// handlers on both events. Objects without an entry run in the Medium pass.
		/// </summary>
		private Dictionary<object, HookPriority> dictionary = new Dictionary<object, HookPriority>();

		/// <summary>Create Keyboard hook</summary>
		public KeyboardHook() : base(HookType.Keyboard)
		{
		}

		/// <summary>List of subscribers of <see cref="KeyDown"/> event</summary>
		public ArrayList KeyDownTargetList
		{
			get
			{
				// Static handlers have no Target and are left out. Duplicate subscriptions appear
				// twice.
				ArrayList list = new ArrayList();
				if (KeyDown != null)
				{
					Delegate[] handlers = KeyDown.GetInvocationList();
					foreach (Delegate handler in handlers)
					{
						if (handler.Target != null)
						{
							list.Add(handler.Target);
						}
					}
				}
				return list;
			}
		}

		/// <summary>List of subscribers of <see cref="KeyUp"/> event</summary>
		public ArrayList KeyUpTargetList
		{
			get
			{
				ArrayList list = new ArrayList();
				if (KeyUp != null)
				{
					Delegate[] handlers = KeyUp.GetInvocationList();
					foreach (Delegate handler in handlers)
					{
						if (handler.Target != null)
						{
							list.Add(handler.Target);
						}
					}
				}
				return list;
			}
		}

		/// <summary>Change priority</summary>
		/// <param name="obj">The instance of <see cref="KeyUp"/> event subscriber</param>
		/// <param name="priority">New priority</param>
		public void SetPriority(object obj, HookPriority priority)
		{
			// A repeated call for the same object replaces its priority.
			dictionary[obj] = priority;
		}

		/// <summary>Perform hook procedure</summary>
		/// <param name="code">A hook code</param>
		/// <param name="wParam">The WPARAM value passed to the hooked procedure. Keyboard info</param>
		/// <param name="lParam">The LPARAM value passed to the hooked procedure. Plus/Minus info(MSB: Plus is 0, Minus is 1)</param>
		/// <returns>Return value</returns>
		protected override IntPtr CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
		{
			// Only HC_ACTION carries a keystroke. Other codes go straight to the next hook.
			if (code == (int)HookCode.Action)
			{
				// Get the recent status of ModifierKeys
				KeyEventArgs e = new KeyEventArgs((Keys)wParam | Control.ModifierKeys);

				// Plus(KeyDown)/ Minus(KeyUp) judgment
				if ((((IntPtr.Size == 4) ? lParam.ToInt32() : lParam.ToInt64()) & 0x80000000L) == 0)
				{
					// Fire KeyDown notification
					OnKeyDown(e);
				}
				else
				{
					// Fire KeyUp notification
					OnKeyUp(e);
				}

				// Judgment whether it should abandon the process
				if (e.Handled)
				{
					// It abandons the process
					return (IntPtr)1;
				}
			}
			// Next hook procedure call
			return base.CoreHookProc(code, wParam, lParam);
		}

		/// <summary>Fire KeyDown notification</summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			// Three passes over one snapshot of the invocation list: High, then Medium together
			// with unregistered and static handlers, then Low. The first handler that sets Handled
			// stops all later ones, and CoreHookProc then returns 1, so the key is not passed on.
			if (KeyDown != null)
			{
				Delegate[] handlers = KeyDown.GetInvocationList();
				// 1st event firing
				foreach (KeyEventHandler handler in handlers)
				{
					if ((handler.Target != null) && dictionary.ContainsKey(handler.Target) && dictionary[handler.Target] == HookPriority.High)
					{
						handler(this, e);
						if (e.Handled)
						{
							// Since 1st event firing was abandoned, not firing 2nd event and 3rd event
							return;
						}
					}
				}
				// 2nd event firing
				foreach (KeyEventHandler handler in handlers)
				{
					// The order of the tests matters. Static handlers are caught first, and the
					// dictionary is only indexed once ContainsKey has succeeded, so a missing key
					// never throws.
					if ((handler.Target == null) || (((handler.Target != null) && (dictionary.ContainsKey(handler.Target) == false)) || ((handler.Target != null) && (dictionary[handler.Target] == HookPriority.Medium))))
					{
						handler(this, e);
						if (e.Handled)
						{
							// Since 2nd event firing was abandoned, not firing 3rd event
							return;
						}
					}
				}
				// 3rd event firing
				foreach (KeyEventHandler handler in handlers)
				{
					if ((handler.Target != null) && dictionary.ContainsKey(handler.Target) && dictionary[handler.Target] == HookPriority.Low)
					{
						handler(this, e);
						if (e.Handled)
						{
							return;
						}
					}
				}
			}
		}

		/// <summary>Fire KeyUp notification</summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			// Same three-pass order and early stop as OnKeyDown, applied to key releases.
			if (KeyUp != null)
			{

				Delegate[] handlers = KeyUp.GetInvocationList();
				// 1st event firing
				foreach (KeyEventHandler handler in handlers)
				{
					if ((handler.Target != null) && dictionary.ContainsKey(handler.Target) && dictionary[handler.Target] == HookPriority.High)
					{
						handler(this, e);
						if (e.Handled)
						{
							// Since 1st event firing was abandoned, not firing 2nd event and 3rd event
							return;
						}
					}
				}
				// 2nd event firing
				foreach (KeyEventHandler handler in handlers)
				{
					if ((handler.Target == null) || (((handler.Target != null) && (dictionary.ContainsKey(handler.Target) == false)) || ((handler.Target != null) && (dictionary[handler.Target] == HookPriority.Medium))))
					{
						handler(this, e);
						if (e.Handled)
						{
							// Since 2nd event firing was abandoned, not firing 3rd event
							return;
						}
					}
				}
				// 3rd event firing
				foreach (KeyEventHandler handler in handlers)
				{
					if ((handler.Target != null) && dictionary.ContainsKey(handler.Target) && dictionary[handler.Target] == HookPriority.Low)
					{
						handler(this, e);
						if (e.Handled)
						{
							return;
						}
					}
				}
			}
		}

        public static string DataSlotName = "IM_KeyboardHook";

	}

	/// <summary>Priority of Hook(Used because Form and child control receive it with KeyDown event, but child controls need to control Form-specific shortcut) </summary>
	internal enum HookPriority
	{
		/// <summary>Receive it preferentially</summary>
		High = 0,

		/// <summary>Receive it next</summary>
		Medium = 1,

		/// <summary>Receive it finally</summary>
		Low = 2
	}
}
