namespace C1.Win.GaldaZo.GrapeCity.Framework.Input
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Provides a hook window to windows message.
	/// </summary>
	public class VirtualWindow : IMessageWindow, IWin32Window, IMessageFilter, IDisposable
	{
		/// <summary>
		/// The handle is read from this window on every message, so a window whose handle changes
		/// is still matched.
		/// </summary>
		private IWin32Window _factWindow;
		private List<IMessageProcessor> _processors = new List<IMessageProcessor>();
		
		/// <summary>
		/// Constructor
		/// </summary>
		public VirtualWindow()
		{
			// Registered for the whole application thread until Dispose; the filter sees every
			// posted message and keeps only those for FactWindow's handle.
			Application.AddMessageFilter(this);
		}

		/// <summary>
		/// Gets or sets hook target window.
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
					this.OnFactWindowChanged(EventArgs.Empty);
				}
			}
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

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			// With no FactWindow the handle is IntPtr.Zero, which is compared against each
			// message's HWnd.
			if (m.HWnd == ((IWin32Window)this).Handle)
			{
				foreach (IMessageProcessor pr in this._processors.ToArray())
				{
					// The first processor returning true consumes the message; later processors
					// and normal dispatch are skipped.
					if (pr.PreProcess(ref m)) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the message filter from the application.
		/// </summary>
		public void Dispose()
		{
			Application.RemoveMessageFilter(this);
		}
	}
}
