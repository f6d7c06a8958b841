/*
 * Keeps one shared stack of open command bars, reached through Current(), together with a context
 * object and a tick stamp. Push and Pop update the stamp on every call and notify accessibility
 * clients, sending main-menu start or end events for a C1MainMenu and popup events for any other
 * bar. The remaining members only read the stack.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections;
using System.Reflection;

using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
	#region MenuStack
	[DefaultMember("Item")]
	internal class ComponentRegistry
	{
		public ComponentRegistry()
		{
		}
		private C1Stack stack = new C1Stack();
		private ContextInfo context;
		long stamp;
      
		internal static ComponentRegistry Current()
		{
			return current;
		}

		internal ContextInfo GetContext()
		{
			return context;
		}

		internal void SetContext(ContextInfo value)
		{
			context = value;
		}

		internal ICommandBarHost RootBar()
		{
			if (!stack.IsEmpty)
			{
				// Returns the element at index 0 of the stack, or null when nothing has been
				// pushed.
				return stack[0] as ICommandBarHost;
			}
			return null;
		}

		internal void StampNow()
		{
			stamp = DateTime.Now.Ticks;
		}

		internal long LastStamp()
		{
			return stamp;
		}

		/// <summary>
		/// Created once when the type initializes, so Current() always returns this same instance.
		/// </summary>
		static ComponentRegistry current = new ComponentRegistry();

		internal void Push(ICommandBarHost bar)
		{
			if (CommandBarBase.HasCursorMoved())
			{
				ScreenUpdater.g();
			}
			stack.Push(bar);
			StampNow();
			Control.ControlAccessibleObject accessible = AccessibilityHelper.GetBarAccessibleParent(bar) as Control.ControlAccessibleObject;
			if (accessible != null)
			{
				accessible.NotifyClients((bar is C1MainMenu) ? AccessibleEvents.SystemMenuStart : AccessibleEvents.SystemMenuPopupStart);
			}
		}
		
		internal ICommandBarHost Pop()
		{
			// The context is cleared only when the bar being popped is the last one on the stack,
			// so popping a nested bar keeps it.
			if (stack.Count == 1)
			{
				context = null;
			}
           
			ICommandBarHost bar = stack.Pop() as ICommandBarHost;
			if (bar != null)
			{
				// Before the stamp and the notification, the popped bar's current link, if there
				// is one, gets OnBarPopDown on its command.
				if (bar.ad().CurrentLink() != null)
				{
					bar.ad().CurrentLink().Command.OnBarPopDown();
				}
			}
			StampNow();
			Control.ControlAccessibleObject accessible = AccessibilityHelper.GetBarAccessibleParent(bar) as Control.ControlAccessibleObject;
			if (accessible != null)
			{
				accessible.NotifyClients((bar is C1MainMenu) ? AccessibleEvents.SystemMenuEnd : AccessibleEvents.SystemMenuPopupEnd);
			}
			return bar;
		}

		internal ICommandBarHost TopBar()
		{
			return stack.Top as ICommandBarHost;
		}

		internal IEnumerator Enumerate()
		{
			return stack.GetEnumerator();
		}
		internal ICommandBarHost ItemAt(int index)
		{
			return stack[index] as ICommandBarHost;
		}
		internal bool HasActiveBar()
		{
			foreach(ICommandBarHost pItem in stack)
			{
				if (pItem.ad().IsNavigating())
				{
					return true;
				}
			}

			return false;
		}
		internal int Depth()
		{
			return stack.Count;
		}

		internal bool IsEmpty()
		{
			return stack.IsEmpty;
		}
		internal bool Contains(object item)
		{
			return stack.Contains(item);
		}
	}
	#endregion
}
