/*
 * Carries the workspace in use before a change and the one replacing it to event handlers; the
 * constructor sets both, and private setters keep them fixed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.DataEngine;
using System.ComponentModel.Design;
namespace C1.FlexPivot
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class WorkspaceEventArgs : EventArgs
    {
        public WorkspaceEventArgs(Workspace oldWorkspace, Workspace newWorkspace)
        {
            OldWorkspace = oldWorkspace;
            NewWorkspace = newWorkspace;
        }

        public Workspace OldWorkspace { get; private set; }
        public Workspace NewWorkspace { get; private set; }
    }
}
