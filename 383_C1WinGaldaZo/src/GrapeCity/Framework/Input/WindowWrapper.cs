namespace C1.Win.GaldaZo.GrapeCity.Framework.Input
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using C1.Framework.Forms;

	/// <summary>
	/// Hook the messages of anothor window.
	/// </summary>
	public class WindowWrapper : IMessageWindow, IWin32Window, IDisposable
	{
		private IWin32Window _factWindow;
		/// <summary>
		/// One hook per window ever assigned; earlier hooks stay attached after FactWindow changes
		/// until the window is destroyed or this wrapper is disposed.
		/// </summary>
		private Dictionary<IWin32Window, Hook> _hookDictionary;
		private List<IMessageProcessor> _processors = new List<IMessageProcessor>();

		/// <summary>
		/// Constructor
		/// </summary>
		public WindowWrapper()
		{
			_hookDictionary = new Dictionary<IWin32Window, Hook>();
		}

		/// <summary>
		/// Gets or sets a Windows <see cref="IWin32Window"/> object which handle messages.
		/// </summary>
		public IWin32Window FactWindow
		{
			get
			{
				return this._factWindow;
			}

			set
			{
				if (this._factWindow != value)
				{
					this._factWindow = value;
					// Assigning a window already in the dictionary reuses its existing hook
					// instead of subclassing it twice.
					if (value != null && _hookDictionary.ContainsKey(value) == false)
					{
						IntPtr handle = this.GetHookHandle();
						// A zero handle means no window to subclass yet, so no hook is made and no
						// messages are seen for this window.
						if (handle != IntPtr.Zero)
						{
							Hook hook = new Hook(this);
							hook.AssignHandle(handle);
							_hookDictionary.Add(value, hook);
						}
					}
					this.OnFactWindowChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Get the associated window handle.
		/// </summary>
		/// <returns>The window handle.</returns>
		public IntPtr GetAssociatedWindowHandle()
		{
			if (this._factWindow == null) return IntPtr.Zero;
			Hook wp;
			if (this._hookDictionary.TryGetValue(this._factWindow, out wp))
			{
				return wp.Handle;
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Gets Hook handle.
		/// </summary>
		/// <returns>Hook handle.</returns>
		protected virtual IntPtr GetHookHandle()
		{
			if (this._factWindow != null) return this._factWindow.Handle;
			return IntPtr.Zero;
		}

		/// <summary>
		/// Occurs when the fact window has changed.
		/// </summary>
		protected virtual void OnFactWindowChanged(EventArgs e)
		{
			if (FactWindowChanged != null)
				FactWindowChanged(this, e);
		}

		/// <summary>
		/// Occurs when the fact window has changed.
		/// </summary>
		public event EventHandler FactWindowChanged;

		void IMessageWindow.AddMessageProcessor(IMessageProcessor processor)
		{
			this._processors.Add(processor);
		}

		void IMessageWindow.RemoveMessageProcessor(IMessageProcessor processor)
		{
			this._processors.Remove(processor);
		}

		IntPtr IWin32Window.Handle
		{
			get
			{
				if (this._factWindow != null) return this._factWindow.Handle;
				return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Pre-processes a Windows message.
		/// </summary>
		/// <param name="m">The message to be processed.</param>
		/// <returns>true if the message was processed; otherwise, false.</returns>
		protected virtual bool PreProcessMessage(ref Message m)
		{
			// Iterating a copy lets a processor add or remove processors while a message is being
			// handled.
			foreach (IMessageProcessor pr in this._processors.ToArray())
			{
				if (pr.PreProcess(ref m)) return true;
			}
			return false;
		}

		/// <summary>
		/// Post-processes a Windows message.
		/// </summary>
		/// <param name="m">The message to be processed.</param>
		protected virtual void PostProcessMessage(ref Message m)
		{
			foreach (IMessageProcessor pr in this._processors.ToArray())
			{
				pr.PostProcess(ref m);
			}
		}

		/// <summary>
		/// Reease the resource the object has been used.
		/// </summary>
		public void Dispose()
		{
			// Once the window and the hooks are cleared, a second call does nothing.
			if (this._factWindow != null || this._hookDictionary.Count > 0)
			{
				this._processors.Clear();
				this._factWindow = null;
				foreach (KeyValuePair<IWin32Window, Hook> hook in this._hookDictionary)
				{
					// The owner is detached first so any message arriving before release passes
					// straight to the default procedure.
					hook.Value.DetachOwner();
					hook.Value.ReleaseHandle();
				}
				this._hookDictionary.Clear();
			}
		}

		/// <summary>
		/// SubclassWindow that provides access to a 
		/// low-level message without inheriting from <see cref="NativeWindow"/>.
		/// </summary>
		private class Hook : SubclassNativeWindow
		{
			private WindowWrapper _owner;

			public Hook(WindowWrapper owner)
			{
				this._owner = owner;
			}

			/// <summary>
			/// Invokes the default window procedure associated with this window.
			/// </summary>
			/// <param name="m">The Message to process.</param>
			protected override void WndProc(ref Message m)
			{
				// A detached hook only forwards messages, and drops the subclass when its window
				// is destroyed.
				if (this._owner == null)
				{
					if (m.Msg == 0x0002/*WM_DESTROY*/)
					{
						this.ReleaseHandle();
					}
					GC.KeepAlive(this);
					base.WndProc(ref m);
					return;
				}

				if (m.Msg == 0x0002/*WM_DESTROY*/)
				{
					// Default handling runs before the hook drops itself so the window finishes
					// destroying normally.
					GC.KeepAlive(this);
					base.WndProc(ref m);
					if (this._owner == null)
					{
						this.ReleaseHandle();
						return;
					}
					// The loop breaks right after Remove, since changing the dictionary while
					// enumerating it would throw on the next step.
					foreach (IWin32Window iwin in this._owner._hookDictionary.Keys)
					{
						if (iwin.Handle == this.Handle)
						{
							_owner._hookDictionary.Remove(iwin);
							break;
						}
					}
					this.ReleaseHandle();
					return;
				}

				// Hooks for windows that are no longer FactWindow forward messages untouched.
				if (this._owner != null
					&& this._owner._factWindow != null
					&& this._owner.GetAssociatedWindowHandle() != this.Handle)
				{
					GC.KeepAlive(this);
					base.WndProc(ref m);
					return;
				}
				// When a processor consumes the message, neither default handling nor
				// post-processing runs.
				if (this._owner != null && !_owner.PreProcessMessage(ref m))
				{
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
	}
}
