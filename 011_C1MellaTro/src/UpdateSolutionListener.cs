/*
 * Watches solution builds. When one finishes, it passes the registered BuildDoneHandler delegates
 * the build manager's busy flags, whether the build succeeded, and whether the selected project's
 * active configuration looks like Debug or Release. Other build events are acknowledged with S_OK.
 */
namespace C1.MellaTro
{
	using System;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell.Interop;

	internal class UpdateSolutionListener : IVsUpdateSolutionEvents
	{
		private uint priority;
		private IVsSolutionBuildManager3 solutionBuildManager;
		private IServiceProvider serviceProvider = null;

		public UpdateSolutionListener(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;

			// The service is requested as IVsSolutionBuildManager3, needed for
			// QueryBuildManagerBusyEx, and cast back to IVsSolutionBuildManager to subscribe;
			// without the newer interface no events are received.
			this.solutionBuildManager = serviceProvider.GetService(typeof(SVsSolutionBuildManager)) as IVsSolutionBuildManager3;
			if (solutionBuildManager != null)
			{
				((IVsSolutionBuildManager)solutionBuildManager).AdviseUpdateSolutionEvents(this, out this.priority);
			}
		}

		public void AddBuildDoneHandler(BuildDoneHandler value)
		{
			this.handler += value;
		}

		public void RemoveBuildDoneHandler(BuildDoneHandler value)
		{
			this.handler -= value;
		}

		public void Disconnect()
		{
			try
			{
				// Skips unadvising when construction never subscribed.
				if (this.solutionBuildManager != null && this.priority != 0)
				{
					((IVsSolutionBuildManager)this.solutionBuildManager).UnadviseUpdateSolutionEvents(this.priority);
				}
			}
			finally
			{
				this.priority = 0;
				this.solutionBuildManager = null;
				this.serviceProvider = null;
			}
		}

		int IVsUpdateSolutionEvents.OnActiveProjectCfgChange(IVsHierarchy pIVsHierarchy)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_Begin(ref int pfCancelUpdate)
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_Cancel()
		{
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_Done(int fSucceeded, int fModified, int fCancelCommand)
		{
			uint buildManagerStatus;
			// The busy status comes back as a raw uint and is reinterpreted as update flags for
			// the handlers.
			this.solutionBuildManager.QueryBuildManagerBusyEx(out buildManagerStatus);
			VSSOLNBUILDUPDATEFLAGS updateFlags = (VSSOLNBUILDUPDATEFLAGS)buildManagerStatus;
			if (handler != null)
				handler(updateFlags, (fSucceeded == 1), ThreadSafeGetBuildType());
			return VSConstants.S_OK;
		}

		int IVsUpdateSolutionEvents.UpdateSolution_StartUpdate(ref int pfCancelUpdate)
		{
			return VSConstants.S_OK;
		}

		/// <summary>
		/// Reads the selected hierarchy and the display name of its active configuration; any
		/// missing step leaves Unknown. Debug|Any CPU gives Debug, Release|x86 gives Release2,
		/// Staging gives Unknown.
		/// </summary>
		private BuildConfiguration ThreadSafeGetBuildType()
		{
			var result = BuildConfiguration.Unknown;
			IVsMonitorSelection selectionMonitor = PackageServices.GetService2(typeof(IVsMonitorSelection)) as IVsMonitorSelection;
			IntPtr ppHier = IntPtr.Zero;
			uint itemid;
			IVsMultiItemSelect ppMIS;
			IntPtr ppSC = IntPtr.Zero;

			if (selectionMonitor != null
				&& selectionMonitor.GetCurrentSelection(out ppHier, out itemid, out ppMIS, out ppSC) == VSConstants.S_OK
				&& ppHier != IntPtr.Zero)
			{
				IVsHierarchy hier = null;
				try { hier = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(ppHier) as IVsHierarchy; }
				finally { System.Runtime.InteropServices.Marshal.Release(ppHier); }
				if (hier != null)
				{

					IVsProjectCfg[] projCfgs = new IVsProjectCfg[1];
					string displayName;
					if (((IVsSolutionBuildManager)solutionBuildManager).FindActiveProjectCfg(IntPtr.Zero, IntPtr.Zero, hier, projCfgs) == VSConstants.S_OK
						&& projCfgs[0] != null && projCfgs[0].get_DisplayName(out displayName) == VSConstants.S_OK
						&& !string.IsNullOrEmpty(displayName))
					{
						// Debug is tested first, so a name containing both words counts as Debug.
						if (displayName.IndexOf("debug", StringComparison.OrdinalIgnoreCase) > -1)
							result = BuildConfiguration.Debug;
						else if (displayName.IndexOf("release", StringComparison.OrdinalIgnoreCase) > -1)
							result = BuildConfiguration.Release2;
					}
				}
			}

			return result;
		}

		private BuildDoneHandler handler;
	}
}
