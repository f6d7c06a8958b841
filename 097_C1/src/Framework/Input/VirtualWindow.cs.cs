/*
 * Sends application-wide messages addressed to one chosen window through a list of processors,
 * without subclassing that window. The constructor registers the instance as an application
 * message filter and Dispose unregisters it. The filter compares each message's target handle with
 * the current FactWindow handle. It then offers each matching message to the processors in the
 * order they were added, stopping at the first that claims it, which keeps that message from being
 * dispatched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Framework.Input
{
	internal class VirtualWindow : IMessageWindow, IMessageFilter, IDisposable
	{
		#region ** fields

		private IWin32Window _window;
		private List<IMessageProcessor> _stack = new List<IMessageProcessor>();
		#endregion ** fields

		#region ** ctor

		public VirtualWindow()
		{
			Application.AddMessageFilter(this);
		}
		#endregion

		#region ** events

		public event EventHandler FactWindowChanged;
		#endregion ** events ;

		#region ** object model

		/// <summary>
		/// Gets/sets the actual window.
		/// </summary>
		public IWin32Window FactWindow
		{
			get { return _window; }
			set
			{
				// Because the comparison is by reference, assigning the same instance again raises
				// no event.
				if (!object.ReferenceEquals(_window, value))
				{
					_window = value;
					OnFactWindowChanged(EventArgs.Empty);
				}
			}
		}

		protected virtual void OnFactWindowChanged(EventArgs e)
		{
			if (FactWindowChanged != null)
			{
				FactWindowChanged(this, e);
			}
		}
		#endregion ** object model ;

		#region IMessageWindow Members

		void IMessageWindow.AddMessageProcessor(IMessageProcessor processor)
		{
			_stack.Add(processor);
		}

		void IMessageWindow.RemoveMessageProcessor(IMessageProcessor processor)
		{
			_stack.Remove(processor);
		}

		#endregion

		#region IWin32Window Members

		IntPtr System.Windows.Forms.IWin32Window.Handle
		{
			get
			{
				if (_window != null)
				{
					return _window.Handle;
				}
				return IntPtr.Zero;
			}
		}

		#endregion

		#region IMessageFilter Members

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// With no FactWindow the handle is zero, so only messages whose target handle is zero
			// reach the processors.
			if (m.HWnd == ((IWin32Window)this).Handle)
			{
				foreach (IMessageProcessor item in _stack)
				{
					if (item.PreProcess(ref m))
					{
						return true;
					}
				}
			}
			return false;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Application.RemoveMessageFilter(this);
		}

		#endregion
	}
}
