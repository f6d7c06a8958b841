/*
 * Follows solution and project lifetime: each opened project gets a HierarchyEventSink kept in
 * monitors, and closing a project drops both its sink and the task entries of its files. Closing
 * the solution stops background checking, clears every tracked file and resets the tool window
 * result. Disconnect unadvises solution events and every sink.
 */
namespace C1.MellaTro
{
	using System;
	using System.Collections.Generic;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell.Interop;

	internal class SolutionListener : IVsSolutionEvents
	{
		private IServiceProvider serviceProvider;
		private uint priority;
		/// <summary>
		/// One event sink per open project hierarchy, added on open and unadvised on close or
		/// Disconnect.
		/// </summary>
		private Dictionary<IVsHierarchy, HierarchyEventSink> monitors = new Dictionary<IVsHierarchy, HierarchyEventSink>();

		public SolutionListener(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
			((IVsSolution)serviceProvider.GetService(typeof(SVsSolution))).AdviseSolutionEvents(this, out this.priority);
		}

		public void Disconnect()
		{
			try
			{
				if (this.priority != 0)
				{
					IVsSolution service = this.serviceProvider.GetService(typeof(SVsSolution)) as IVsSolution;
					if (service != null)
					{
						service.UnadviseSolutionEvents(this.priority);
					}
				}
				foreach (var m in this.monitors)
					m.Value.Unadvise();
				this.monitors.Clear();
			}
			finally
			{
				this.priority = 0;
				this.serviceProvider = null;
				this.monitors = null;
			}
		}

		int IVsSolutionEvents.OnAfterCloseSolution(object pUnkReserved)
		{
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy)
		{
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnAfterOpenProject(IVsHierarchy vsHierarchy, int isAdded)
		{
			// Dictionary.Add requires that the hierarchy is not already a key; opening the same
			// hierarchy twice without a close in between throws.
			this.monitors.Add(vsHierarchy, new HierarchyEventSink(vsHierarchy));
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnAfterOpenSolution(object pUnkReserved, int isAdded)
		{
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnBeforeCloseProject(IVsHierarchy vsHierarchy, int fRemoved)
		{
			var p = PackageServices.GetSpellCheckManager();

			// release the items corresponding to the closing project
			string projectName = DocumentTableHelper.GetProject(vsHierarchy);
			// Keys are copied first, so deleting entries inside the loop does not disturb the
			// iteration.
			string[] keys = p.FileTasks().GetKeys();
			int setCount = keys.Length;
			if (setCount > 0)
			{
				bool somethingHasBeenDeleted = false;
				for (int i = 0; i < setCount; i++)
				{
					var key = keys[i];
					// Project names compare case-sensitively and ordinally.
					if (string.Equals(p.FileTasks().GetItem(key).GetProjectName(), projectName))
					{
						p.FileTasks().DeleteItem(key);
						somethingHasBeenDeleted = true;
					}
				}
				// A refresh is scheduled only when at least one entry went away.
				if (somethingHasBeenDeleted)
					PackageServices.GetSpellCheckManager().ScheduleRefresh();
			}

			if (monitors.ContainsKey(vsHierarchy))
			{
				// release the project
				monitors[vsHierarchy].Unadvise();
				monitors.Remove(vsHierarchy);
			}
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnBeforeCloseSolution(object pUnkReserved)
		{
			// Stops background work first, then resets suppression, empties the task list,
			// refreshes the shown tasks and sets the tool window to no result.
			PackageServices.GetSuspender().Stop(false);
			PackageServices.GetSuppressionState().Reset(true);
			PackageServices.GetSpellCheckManager().FileTasks().Clear();
			PackageServices.GetSpellCheckManager().RefreshTasks2();
			SpellToolWindow.ShowResult(SpellCheckResult.None);
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy)
		{
			// Fires before a project is unloaded in a solution through IVsSolution.
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnQueryCloseProject(IVsHierarchy vsHierarchy, int fRemoving, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnQueryCloseSolution(object pUnkReserved, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}

		int IVsSolutionEvents.OnQueryUnloadProject(IVsHierarchy pRealHierarchy, ref int pfCancel)
		{
			return VSConstants.S_OK;
		}
	}
}
