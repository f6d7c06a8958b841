/*
 * Keeps the open popup bar hosts in one shared stack, reached through Instance, along with the
 * current popup context and the time of the last push or pop. Push hides the tooltip if the cursor
 * moved. Pop clears the context when it removes the last entry and notifies the selected link's
 * command that its bar popped down.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using System.Collections;

using App.Util;


namespace C1.Win.CalviNix 
{
		internal class PopupStack
		{
			private static PopupStack m_insObject = new PopupStack();

			private C1Stack m_stack = new C1Stack();
			private ContextInfo m_contextInfo = null;
			/// <summary>
			/// Ticks from DateTime.Now, set by Touch on every push and pop and read through
			/// LastUpdateTicks.
			/// </summary>
			private long m_LastNavigateTime = 0;

			public static PopupStack Instance
			{
				get{return m_insObject;}
			}

			public ContextInfo Context
			{
				get{return m_contextInfo;}
				set{m_contextInfo = value;}
			}

			public IBarHost RootPopup
			{
				get
				{
					if(!m_stack.IsEmpty)
					{
						return m_stack[0] as IBarHost;
					}
					return null;
				}
			}

			public void Touch()
			{
				m_LastNavigateTime = DateTime.Now.Ticks;
			}

			public long LastUpdateTicks
			{
				get{return m_LastNavigateTime;}
			}

			public void Push(IBarHost popup)
			{
				
				if(CommandBarController.CursorMoved())
					TooltipWindow.Hide();
				m_stack.Push(popup);
				Touch();
			}

			public IBarHost Pop()
			{

				// This is checked before popping, so a count of 1 means this pop empties the
				// stack.
				if(m_stack.Count == 1)
					m_contextInfo = null;

				IBarHost popup = m_stack.Pop() as IBarHost;
				if(popup != null && popup.BarAddIn.SelectedLink != null)
					popup.BarAddIn.SelectedLink.Command.OnBarPopDown();

				Touch();
				return popup;
			}

			public IBarHost TopPopup
			{
				get
				{
					return m_stack.Top as IBarHost;
				}
			}

			public IEnumerator GetPopupEnumerator()
			{
				return m_stack.GetEnumerator();
			}

			public IBarHost this[int i] 
			{
				get
				{
					return m_stack[i] as IBarHost;
				}
			}

			public bool HasOpenDropDown
			{
				get
				{
					// This returns true at the first activating host, and an empty stack gives
					// false.
					foreach(IBarHost popup in m_stack)
					{
						if(popup.BarAddIn.IsActivating)
						{
							return true;
						}
					}
					return false;
				}
			}

			public int Count
			{
				get
				{
					return m_stack.Count;
				}
			}

			public bool IsEmpty
			{
				get
				{
					return m_stack.IsEmpty;
				}
			}

			public bool Contains2(object obj)
			{
				return m_stack.Contains(obj);
			}
		}
}
