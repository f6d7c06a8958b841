using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

namespace C1.Framework.Forms
{

	/// <summary>Keyboard hook</summary>
	internal class KeyboardHook : LocalHookBase
	{
		/// <summary>KeyDown event</summary>
		public event KeyEventHandler KeyDown;

		/// <summary>KeyUp event</summary>
		public event KeyEventHandler KeyUp;

		/// <summary>
		/// Priority is keyed by the subscriber object rather than by the handler, so one entry
		/// applies to all of that object's KeyDown and KeyUp handlers. Entries are never removed
		/// here, so the keys stay referenced for the hook's lifetime.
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
				// Static handlers have no Target and are left out. An object that subscribed twice
				// appears twice.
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
			// Setting the priority again for the same object overwrites it. Objects never given a
			// priority run in the Medium pass.
			this.dictionary[obj] = priority;
		}

		/// <summary>Perform hook procedure</summary>
		/// <param name="code">A hook code</param>
		/// <param name="wParam">The WPARAM value passed to the hooked procedure. Keyboard info</param>
		/// <param name="lParam">The LPARAM value passed to the hooked procedure. Plus/Minus info(MSB: Plus is 0, Minus is 1)</param>
		/// <returns>Return value</returns>
		protected override int CoreHookProc(int code, IntPtr wParam, IntPtr lParam)
		{
			// Only HC_ACTION carries a real keystroke. Every other code is passed straight on to
			// the next hook.
			if (code == (int)HookCode.Action)
			{
				// Get the recent status of ModifierKeys
				KeyEventArgs e = new KeyEventArgs((Keys)wParam | Control.ModifierKeys);

				// Plus(KeyDown)/ Minus(KeyUp) judgment
				if ((lParam.ToInt64() & 0x80000000) == 0)
				{
					// Fire KeyDown notification
					this.OnKeyDown(e);
				}
				else
				{
					// Fire KeyUp notification
					this.OnKeyUp(e);
				}

				// Judgment whether it should abandon the process
				if (e.Handled)
				{
					// It abandons the process
					return 1;
				}
			}
			// Next hook procedure call
			return base.CoreHookProc(code, wParam, lParam);
		}

		/// <summary>Fire KeyDown notification</summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			// Handlers run in three passes over one snapshot of the invocation list: High, then
			// Medium together with unregistered and static handlers, then Low. Within a pass they
			// run in subscription order. Once any handler sets Handled, no further handler runs,
			// and CoreHookProc returns 1 so the key goes no further.
			if (this.KeyDown != null)
			{
				Delegate[] handlers = this.KeyDown.GetInvocationList();
				// 1st event firing
				foreach (KeyEventHandler handler in handlers)
				{
					if ((handler.Target != null) && this.dictionary.ContainsKey(handler.Target) && this.dictionary[handler.Target] == HookPriority.High)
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
					// The first test catches static handlers before the dictionary is indexed. For
					// a target with no entry, ContainsKey fails and the lookup is never reached,
					// so no KeyNotFoundException is thrown.
					if ((handler.Target == null) || ((handler.Target != null && !this.dictionary.ContainsKey(handler.Target)) || (handler.Target != null && this.dictionary[handler.Target] == HookPriority.Medium)))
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
					if ((handler.Target != null) && this.dictionary.ContainsKey(handler.Target) && this.dictionary[handler.Target] == HookPriority.Low)
					{
						handler(this, e);
						if (e.Handled)
						{
							return;
						}
					}
				}
			}
			return;
		}

		/// <summary>Fire KeyUp notification</summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			// Same three-pass order and early stop as OnKeyDown, applied to key releases.
			if (this.KeyUp != null)
			{

				Delegate[] handlers = this.KeyUp.GetInvocationList();
				// 1st event firing
				foreach (KeyEventHandler handler in handlers)
				{
					if ((handler.Target != null) && this.dictionary.ContainsKey(handler.Target) && this.dictionary[handler.Target] == HookPriority.High)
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
					if ((handler.Target == null) || ((handler.Target != null && !this.dictionary.ContainsKey(handler.Target)) || (handler.Target != null && this.dictionary[handler.Target] == HookPriority.Medium)))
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
					if ((handler.Target != null) && this.dictionary.ContainsKey(handler.Target) && this.dictionary[handler.Target] == HookPriority.Low)
					{
						handler(this, e);
						if (e.Handled)
						{
							return;
						}
					}
				}
			}
			return;
		}

        public static string DataSlotName = "KeyboardHook";

	}
}
