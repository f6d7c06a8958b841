/*
 * Subclasses the window set as FactWindow so that its messages pass through registered processors
 * before and after default handling. Each window is hooked once, and its hook is kept in a
 * dictionary keyed by the window. Earlier hooks therefore stay installed, but only the current
 * window's hook forwards messages. WM_DESTROY removes and releases a hook, and Dispose detaches
 * and releases every remaining one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Framework.Forms;

namespace C1.Framework.Input
{
	internal class WindowWrapper : IMessageWindow, IDisposable
	{
		#region ** fields

		private class Hook : SubclassNativeWindow
		{
			private WindowWrapper _owner;

			public Hook(WindowWrapper owner)
			{
				_owner = owner;
			}

			protected override void WndProc(ref Message m)
			{
				if (this._owner == null)
				{
					if (m.Msg == NativeMethods.WM_DESTROY)
					{
						this.ReleaseHandle();
					}
					GC.KeepAlive(this);
					base.WndProc(ref m);
					return;
				}
				if (m.Msg == NativeMethods.WM_DESTROY)
				{
					GC.KeepAlive(this);
					base.WndProc(ref m);
					if (this._owner != null)
					{
						// Default handling runs first, then the dictionary entry whose window has
						// this hook's handle is removed; the loop breaks right after Remove, so
						// enumeration never continues over the changed dictionary.
						foreach (IWin32Window keyWindow in _owner._hooks.Keys)
						{
							if (keyWindow.Handle == this.Handle)
							{
								this._owner._hooks.Remove(keyWindow);
								break;
							}
						}
						this.ReleaseHandle();
					}
					else
					{
						this.ReleaseHandle();
					}
				}
				else if (this._owner != null && this._owner._window != null && (IntPtr)_owner.GetAssociatedWindowHandle() != this.Handle)
				{
					// This hook's handle differs from the current FactWindow's hook, so it sends
					// the message straight to default handling.
					GC.KeepAlive(this);
					base.WndProc(ref m);
				}
				else if (this._owner != null && !this._owner.PreProcessMessage(ref m))
				{
					// PreProcess returned false, so default handling and then PostProcess run; if
					// it returned true, the message never reaches the window.
					GC.KeepAlive(this);
					base.WndProc(ref m);
					if (this._owner != null)
					{
						this._owner.PostProcessMessage(ref m);
					}
				}
			}

			public void DetachOwner()
			{
				this._owner = null;
			}
		}

		private IWin32Window _window;
		private Dictionary<IWin32Window, Hook> _hooks;
		private List<IMessageProcessor> _stack = new List<IMessageProcessor>();
		#endregion ** fields

		#region ** ctor

		public WindowWrapper()
		{
			_hooks = new Dictionary<IWin32Window, Hook>();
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
				if (!object.ReferenceEquals(_window, value))
				{
					_window = value;

					if (value != null
						&& !_hooks.ContainsKey(value))
					{
						// Only a window not yet in the dictionary gets hooked, so switching back
						// to an earlier window reuses its existing hook.
						IntPtr handle = GetHookHandle();
						// A zero handle installs no hook, and GetAssociatedWindowHandle then
						// returns zero for this window.
						if (handle != IntPtr.Zero)
						{
							Hook hook = new Hook(this);
							hook.AssignHandle(handle);
							_hooks.Add(value, hook);
						}
					}

					OnFactWindowChanged(EventArgs.Empty);
				}
			}
		}

		public IntPtr GetAssociatedWindowHandle()
		{
			if (_window == null)
			{
				return IntPtr.Zero;
			}

			Hook hook = null;
			if (_hooks.TryGetValue(_window, out hook))
			{
				return hook.Handle;
			}
			return IntPtr.Zero;
		}

		protected virtual IntPtr GetHookHandle()
		{
			if (_window != null)
			{
				return _window.Handle;
			}
			return IntPtr.Zero;
		}

		protected virtual void OnFactWindowChanged(EventArgs e)
		{
			if (FactWindowChanged != null)
			{
				FactWindowChanged(this, e);
			}
		}

		#endregion ** object model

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

		IntPtr IWin32Window.Handle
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

		#region ** services


		protected virtual bool PreProcessMessage(ref Message m)
		{
			// Processors are copied to an array so that one may add or remove processors while a
			// message is being handled.
			IMessageProcessor[] stack = _stack.ToArray();
			foreach (IMessageProcessor processor in stack)
			{
				if (processor.PreProcess(ref m))
				{
					return true;
				}
			}
			return false;
		}

		protected virtual void PostProcessMessage(ref Message m)
		{
			IMessageProcessor[] stack = _stack.ToArray();
			foreach (IMessageProcessor processor in stack)
			{
				processor.PostProcess(ref m);
			}
		}

		#endregion ** services ;

		#region IDisposable Members

		public void Dispose()
		{
			if (_window != null || _hooks.Count > 0)
			{
				_stack.Clear();
				_window = null;
				// Each hook is detached from this wrapper before release, so it no longer calls
				// back into it.
				foreach (KeyValuePair<IWin32Window, Hook> pair in _hooks)
				{
					pair.Value.DetachOwner();
					pair.Value.ReleaseHandle();
				}

				_hooks.Clear();
			}
		}
		#endregion
	}
}
