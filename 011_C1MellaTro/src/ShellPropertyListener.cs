/*
 * Waits for the shell to leave its zombie state, then hands the DTE object to every registered
 * DteReadyHandler and stops listening.
 */
namespace C1.MellaTro
{
	using System;
	using EnvDTE;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell.Interop;

	internal class ShellPropertyListener : IVsShellPropertyEvents
	{
		private IServiceProvider serviceProvider;
		private uint priority;
		private DteReadyHandler handler;
		public ShellPropertyListener(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
			IVsShell service = this.serviceProvider.GetService(typeof(SVsShell)) as IVsShell;
			if (service != null)
			{
				service.AdviseShellPropertyChanges(this, out this.priority);
			}
		}

		/// <summary>
		/// Handlers added after the zombie state has ended are never called.
		/// </summary>
		public void AddDteReadyHandler(DteReadyHandler value)
		{
			this.handler += value;
		}

		public void RemoveDteReadyHandler(DteReadyHandler value)
		{
			this.handler -= value;
		}

		public void Disconnect()
		{
			try
			{
				if (this.priority != 0)
				{
					IVsShell service = this.serviceProvider.GetService(typeof(SVsShell)) as IVsShell;
					if (service != null)
					{
						service.UnadviseShellPropertyChanges(this.priority);
					}
				}
			}
			finally
			{
				this.priority = 0;
				this.serviceProvider = null;
			}
		}

		int IVsShellPropertyEvents.OnShellPropertyChange(int propid, object var)
		{
			// A false zombie value means the shell has finished starting; handlers run only if the
			// DTE service is available, and the listener disconnects afterwards either way, so
			// this fires at most once.
			if (propid == (int)__VSSPROPID.VSSPROPID_Zombie)
			{
				if ((bool)var == false)
				{
					var dte = serviceProvider.GetService(typeof(DTE)) as DTE;
					if (dte != null && handler != null)
						handler(dte);
					Disconnect();
				}
			}
			return VSConstants.S_OK;
		}
	}
}
