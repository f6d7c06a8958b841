/*
 * Listens for the end of solution updates and raises BuildDone with the kind of update that ran,
 * whether it succeeded, and whether the selected project's active configuration looks like debug
 * or release. The manager is kept as IVsSolutionBuildManager3 for its busy-flags query and cast
 * back to IVsSolutionBuildManager for subscribing and for the configuration lookup. Only
 * UpdateSolution_Done does work; the other callbacks just return S_OK.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.InteropServices;

namespace C1.MellaTro
{
    internal class SolutionBuildEventsListener: IVsUpdateSolutionEvents
    {
        public event SolutionBuildEventHandler BuildDone
        {
            add { _buildDone += value; }
            remove { _buildDone -= value; }
        }

        private uint _cookie;
        private IVsSolutionBuildManager3 _manager;
        private IServiceProvider _provider;
        private SolutionBuildEventHandler _buildDone;

        public SolutionBuildEventsListener(IServiceProvider provider)
        {
            _provider = provider;
            // If the service does not expose IVsSolutionBuildManager3, _manager is null, nothing
            // is subscribed, and Unadvise skips the unsubscribe.
            _manager = _provider.GetService(typeof(SVsSolutionBuildManager)) as IVsSolutionBuildManager3;
            if (_manager != null)
                ((IVsSolutionBuildManager)_manager).AdviseUpdateSolutionEvents(this, out _cookie);
        }

        public void Unadvise()
        {
            try
            {
                if (_manager != null && _cookie != 0)
                    ((IVsSolutionBuildManager)_manager).UnadviseUpdateSolutionEvents(_cookie);
            }
            finally
            {
                _cookie = 0;
                _manager = null;
                _provider = null;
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
            uint flags;
            // The busy flags are passed on as VSSOLNBUILDUPDATEFLAGS so handlers can tell which
            // kind of update ran, while fSucceeded is reduced to a bool.
            _manager.QueryBuildManagerBusyEx(out flags);
            VSSOLNBUILDUPDATEFLAGS f = (VSSOLNBUILDUPDATEFLAGS)flags;

            if (_buildDone != null)
                _buildDone(f, fSucceeded == 1, GetBuildConfigTarget());

            return VSConstants.S_OK;
        }

        int IVsUpdateSolutionEvents.UpdateSolution_StartUpdate(ref int pfCancelUpdate)
        {
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Reads the configuration of whatever project is selected in the shell when the update
        /// ends. Returns Unknown when nothing is selected, the selection is not a hierarchy, or no
        /// active configuration or display name is found. Needs Helper.ServiceProvider to be set,
        /// since Helper.GetService throws otherwise.
        /// </summary>
        private BuildConfigTarget GetBuildConfigTarget()
        {
            BuildConfigTarget target = BuildConfigTarget.Unknown;
            IVsMonitorSelection monitor = Helper.GetService(typeof(IVsMonitorSelection)) as IVsMonitorSelection;
            if (monitor != null)
            {
                IntPtr hierarchyPtr;
                uint itemId;
                IVsMultiItemSelect ms;
                IntPtr selectionContainer;
                if (monitor.GetCurrentSelection(out hierarchyPtr, out itemId, out ms, out selectionContainer) == VSConstants.S_OK)
                {
                    if (hierarchyPtr != IntPtr.Zero)
                    {
                        IVsHierarchy hier = null;

                        try
                        {
                            hier = Marshal.GetObjectForIUnknown(hierarchyPtr) as IVsHierarchy;
                        }
                        finally
                        {
                            // The hierarchy pointer comes back with a reference added, so it is
                            // released whether or not the conversion succeeds.
                            Marshal.Release(hierarchyPtr);
                        }

                        if (hier != null)
                        {
                            IVsProjectCfg[] cfg = new IVsProjectCfg[1];
                            string nodeConfigName;
                            if (((IVsSolutionBuildManager)_manager).FindActiveProjectCfg(IntPtr.Zero, IntPtr.Zero, hier, cfg) == VSConstants.S_OK && cfg[0] != null)
                            {
                                if (cfg[0].get_DisplayName(out nodeConfigName) == VSConstants.S_OK && !string.IsNullOrEmpty(nodeConfigName))
                                {
                                    // A case-insensitive substring test: Debug|Any CPU gives
                                    // Debug, Release|x86 gives Release, a name containing both
                                    // gives Debug because it is tested first, and Staging stays
                                    // Unknown.
                                    if (nodeConfigName.IndexOf("debug", StringComparison.OrdinalIgnoreCase) > -1)
                                        target = BuildConfigTarget.Debug;
                                    else if (nodeConfigName.IndexOf("release", StringComparison.OrdinalIgnoreCase) > -1)
                                        target = BuildConfigTarget.Release;
                                }

                            }
                        }

                    }
                }
            }

            return target;
        }
    }
}
