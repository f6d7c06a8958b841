/*
 * Subclasses the window behind FactWindow and runs each of its messages through the registered
 * IMessageProcessor objects before and after default handling. Setting FactWindow attaches a
 * WindowHook to that window's handle and records it in hooks, keyed by the window. Hooks of
 * earlier fact windows stay attached but pass their messages straight through. A hook removes
 * itself from hooks and releases its handle when its window gets WM.DESTROY. Dispose clears the
 * processors and the fact window, detaches and releases every hook, and empties the dictionary.
 */
using System;
using System.Collections.Generic;
using C1.Framework.Forms;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.GrapeCity.Framework.Input
{
	using IWin32Window = System.Windows.Forms.IWin32Window;

	public class WindowWrapper : IMessageWindow, IWin32Window, IDisposable
	{
		private class WindowHook : SubclassNativeWindow
		{
			private WindowWrapper owner;
			public WindowHook(WindowWrapper owner)
			{
				this.owner = owner;
			}
			protected override void WndProc(ref Message m)
			{
				// A hook detached by Dispose only forwards messages, and releases its handle when
				// the window is destroyed.
				if (owner == null)
				{
					if (m.Msg == WM.DESTROY)
					{
						ReleaseHandle();
					}

					GC.KeepAlive(this);

					base.WndProc(ref m);
					return;
				}

				if (m.Msg == WM.DESTROY)
				{
					GC.KeepAlive(this);
					base.WndProc(ref m);

					// Checked again because Dispose, which detaches the owner, may have run while
					// the message was being handled.
					if (owner == null)
					{
						ReleaseHandle();
						return;
					}

					// Finds the entry by handle rather than by key. The break right after Remove
					// stops iteration over the changed dictionary.
					foreach (IWin32Window win in owner.hooks.Keys)
					{
						if (win.Handle == Handle)
						{
							owner.hooks.Remove(win);
							break;
						}
					}

					ReleaseHandle();
				}
				else if (owner != null && owner.factWindow != null && owner.GetAssociatedWindowHandle() != Handle)
				{
					// Reached when this hook is not the one for the current fact window. For
					// example, after FactWindow moves from A to B, messages to A skip the
					// processors.
					GC.KeepAlive(this);
					base.WndProc(ref m);
				}
				else if (owner != null && !owner.PreProcessMessage(ref m))
				{
					// Runs only when no processor asked to stop. A stopped message gets neither
					// default handling nor post-processing.
					GC.KeepAlive(this);
					base.WndProc(ref m);

					if (owner != null)
					{
						owner.PostProcessMessage(ref m);
					}
				}
			}

			public void DetachOwner()
			{
				owner = null;
			}
		}

		IWin32Window factWindow; // (default == null)

		Dictionary<IWin32Window, WindowWrapper.WindowHook> hooks; // (default == null)

		List<IMessageProcessor> processors = new List<IMessageProcessor>();

		public WindowWrapper()
		{
			hooks = new Dictionary<IWin32Window, WindowWrapper.WindowHook>();
		}

		public IWin32Window FactWindow
		{
			get
			{
				return factWindow;
			}
			set
			{
				if (factWindow != value)
				{
					factWindow = value;
					// No hook is made when the window is already hooked or its handle is zero. In
					// that case GetAssociatedWindowHandle returns IntPtr.Zero.
					if (value != null && !hooks.ContainsKey(value))
					{
						IntPtr handle = GetHookHandle();
						if (handle != IntPtr.Zero)
						{
							WindowWrapper.WindowHook hook = new WindowWrapper.WindowHook(this);
							hook.AssignHandle(handle);
							hooks.Add(value, hook);
						}
					}
					OnFactWindowChanged(EventArgs.Empty);
				}
			}
		}

		public IntPtr GetAssociatedWindowHandle()
		{
			if (factWindow == null)
			{
				return IntPtr.Zero;
			}
			WindowWrapper.WindowHook hook = null;
			if (hooks.TryGetValue(factWindow, out hook))
			{
				return hook.Handle;
			}
			return IntPtr.Zero;
		}

		protected virtual IntPtr GetHookHandle()
		{
			if (factWindow != null)
			{
				return factWindow.Handle;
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

		public event System.EventHandler FactWindowChanged;

		#region IMessageWindow Members

		void IMessageWindow.AddMessageProcessor(IMessageProcessor processor)
		{
			this.processors.Add(processor);
		}

		void IMessageWindow.RemoveMessageProcessor(IMessageProcessor processor)
		{
			this.processors.Remove(processor);
		}

		#endregion

		#region IWin32Window Members

		IntPtr IWin32Window.Handle
		{
			get
			{
				if (factWindow != null)
				{
					return factWindow.Handle;
				}

				return IntPtr.Zero;
			}
		}

		#endregion

		/// <summary>
		/// メッセージの先行処理を行います。
		/// </summary>
		/// <param name="m">メッセージ情報。</param>
		/// <returns>メッセージ処理を打ち切る場合は true、それ以外の場合は false。</returns>
		protected virtual bool PreProcessMessage(ref Message m)
		{
			// Iterates a copy so processors can be added or removed during the calls. The first
			// processor that returns true ends the loop.
			foreach (IMessageProcessor processor in this.processors.ToArray())
			{
				if (processor.PreProcess(ref m))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// メッセージの後処理を行います。
		/// </summary>
		/// <param name="m">メッセージ情報。</param>
		protected virtual void PostProcessMessage(ref Message m)
		{
			foreach (IMessageProcessor processor in this.processors.ToArray())
			{
				processor.PostProcess(ref m);
			}
		}

		public void Dispose()
		{
			// Once the window and the hooks are cleared, a second call does nothing.
			if (this.factWindow != null || this.hooks.Count > 0)
			{
				this.processors.Clear();

				this.factWindow = null;
				
				foreach (KeyValuePair<IWin32Window, WindowWrapper.WindowHook> iter in hooks)
				{
					iter.Value.DetachOwner();
					iter.Value.ReleaseHandle();
				}

				hooks.Clear();
			}
		}
	}
}
