/*
 * Tracks solution and project events to keep the task provider and per-project hierarchy listeners
 * in step. Opening a project creates a HieararchyEventsListener for its hierarchy; closing one
 * drops that project's tasks and its listener; closing the solution stops background work and
 * empties the task list. Subscription happens in the constructor and ends in Unadvise, which also
 * unadvises every hierarchy listener still held.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;

namespace C1.MellaTro
{
    internal class SolutionEventsListener : IVsSolutionEvents
    {
        private IServiceProvider _provider;
        private uint _cookie;
        /// <summary>
        /// Keyed by the hierarchy object; an entry lives from the project's open until its close or
        /// Unadvise.
        /// </summary>
        private Dictionary<IVsHierarchy, HieararchyEventsListener> _hierListeners = new Dictionary<IVsHierarchy, HieararchyEventsListener>();
        
        public SolutionEventsListener(IServiceProvider provider)
        {
            _provider = provider;
            IVsSolution solution = _provider.GetService(typeof(SVsSolution)) as IVsSolution;
            solution.AdviseSolutionEvents(this, out _cookie);
        }

        public void Unadvise()
        {
            try
            {
                if (_cookie != 0)
                {
                    IVsSolution solution = _provider.GetService(typeof(SVsSolution)) as IVsSolution;
                    if (solution != null)
                        solution.UnadviseSolutionEvents(_cookie);
                }

                // Each hierarchy listener is unsubscribed before the map is cleared and dropped.
                foreach (KeyValuePair<IVsHierarchy, HieararchyEventsListener> kvp in _hierListeners)
                    kvp.Value.Unadvise();
                _hierListeners.Clear();
            }
            finally
            {
                _cookie = 0;
                _provider = null;
                _hierListeners = null;
            }
        }

        #region IVsSolutionEvents Members

        int IVsSolutionEvents.OnAfterCloseSolution(object pUnkReserved)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnAfterLoadProject(IVsHierarchy pStubHierarchy, IVsHierarchy pRealHierarchy)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnAfterOpenProject(IVsHierarchy pHierarchy, int fAdded)
        {
            // Dictionary.Add throws ArgumentException if this hierarchy is already present, so a
            // hierarchy has to be closed before it is opened again.
            _hierListeners.Add(pHierarchy, new HieararchyEventsListener(pHierarchy));
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnAfterOpenSolution(object pUnkReserved, int fNewSolution)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnBeforeCloseProject(IVsHierarchy pHierarchy, int fRemoved)
        {
            TaskProvider tp = Helper.TaskProvider;
            string projectName = DocHelper.GetProjectName(pHierarchy);
            // Looping over the key array taken up front lets tasks be removed inside the loop;
            // project names compare ordinally and case-sensitively, and RefreshTimeout runs at
            // most once however many tasks are removed.
            string[] keys = tp.Tasks.GetAllKeys();
            int len = keys.Length;
            if (len > 0)
            {
                bool shouldRefreshTimeout = false;
                for (int i = 0; i < len; i++)
                {
                    string key = keys[i];
                    if (string.Equals(tp.Tasks[key].ProjectName, projectName))
                    {
                        tp.Tasks.Remove(key);
                        shouldRefreshTimeout = true;
                    }
                }
                if (shouldRefreshTimeout)
                    Helper.TaskProvider.RefreshTimeout();
            }

            if (_hierListeners.ContainsKey(pHierarchy))
            {
                _hierListeners[pHierarchy].Unadvise();
                _hierListeners.Remove(pHierarchy);
            }

            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnBeforeCloseSolution(object pUnkReserved)
        {
            // Background checking and marker work stop before the tasks are cleared and refreshed,
            // and the tool window is rebound last, once the list is empty.
            Helper.BackgroundChecker.Stop(false);
            Helper.MarkerProvider.Stop(true);
            Helper.TaskProvider.Tasks.Clear();
            Helper.TaskProvider.Refresh();
            C1ToolWindowPane.BindToTaskIfVisible(CommandSource.TaskList);
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnBeforeUnloadProject(IVsHierarchy pRealHierarchy, IVsHierarchy pStubHierarchy)
        {
            return VSConstants.S_OK;
        }

        int IVsSolutionEvents.OnQueryCloseProject(IVsHierarchy pHierarchy, int fRemoving, ref int pfCancel)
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

        #endregion IVsSolutionEvents Members
    }
}
