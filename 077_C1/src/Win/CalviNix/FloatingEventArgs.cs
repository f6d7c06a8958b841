/*
 * Carries the docking tab and an optional page for a cancelable floating operation, and resolves
 * which page is meant when none was given.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.CalviNix.Docking;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Provides data for the <see cref="C1DockingTab.Floating"/> event. 
    /// </summary>
    public class FloatingEventArgs : CancelEventArgs
    {
        private readonly C1DockingTab _dockingTab;
        private readonly C1DockingTabPage _dockingTabPage;

        /// <summary>
        /// Either argument may be null; the DockingTabPage getter handles both cases.
        /// </summary>
        internal FloatingEventArgs(C1DockingTab dockingTab, C1DockingTabPage dockingTabPage)
        {
            _dockingTab = dockingTab;
            _dockingTabPage = dockingTabPage;
        }
        /// <summary>
        /// Gets the <see cref="C1.Win.CalviNix.C1DockingTab"/> object.
        /// </summary>
        public C1DockingTab DockingTab
        {
            get
            {
                return _dockingTab;
            }
        }
        /// <summary>
        /// Gets the <see cref="C1.Win.CalviNix.C1DockingTabPage"/> object.
        /// </summary>
        public C1DockingTabPage DockingTabPage
        {
            get
            {
                // An explicit page wins. Without one, a tab with exactly one page yields that
                // page, and any other page count yields SelectedTab. With no tab, the result is
                // null. The as cast also gives null when the page found is not a C1DockingTabPage.
                if (_dockingTabPage != null)
                {
                    return _dockingTabPage;
                }
                else
                {
                    if (_dockingTab != null)
                    {
                        if (_dockingTab.TabPages.Count == 1)
                        {
                            return _dockingTab.TabPages[0] as C1DockingTabPage;
                        }
                        else
                        {
                            return _dockingTab.SelectedTab as C1DockingTabPage;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
    }
}
