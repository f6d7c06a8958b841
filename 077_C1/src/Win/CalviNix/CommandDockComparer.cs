/*
 * Wraps a CalviNixDock together with its position among its parent's child controls, and gives an
 * ordering for sorting docks.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    class CommandDockComparer : IComparable
    {
        public CalviNixDock CommandDock;
        public int ChildIndex;

        public CommandDockComparer(CalviNixDock dockControl)
        {
            CommandDock = dockControl;
            // The dock must already have a parent. The index is read once here, so later
            // reordering of the parent's controls is not reflected.
            ChildIndex = dockControl.Parent.Controls.GetChildIndex(dockControl);
        }

        /// <summary>
        /// The result is decided by ContainerStyle: a Panel-style dock sorts before any dock with
        /// another style. When the styles match, a non-horizontal dock sorts before a horizontal
        /// one. Two docks that agree on both compare as equal.
        /// </summary>
        int IComparable.CompareTo(object dockControl)
        {
            int returnValue = 0;

            CommandDockComparer dockControlInfo = dockControl as CommandDockComparer;
            if (this.CommandDock.Dock == DockStyle.Fill)
                returnValue = 1;
            else if (dockControlInfo.CommandDock.Dock == DockStyle.Fill)
                returnValue = -1;

            if (this.CommandDock.ContainerStyle == dockControlInfo.CommandDock.ContainerStyle)
                returnValue = 0;
            else if (this.CommandDock.ContainerStyle == C1ContainerStyle.Panel)
                returnValue = -1;
            else
                returnValue = 1;

            if (returnValue == 0)
            {
                if (this.CommandDock.Horizontal && !dockControlInfo.CommandDock.Horizontal)
                    returnValue = 1;
                else if (!this.CommandDock.Horizontal && dockControlInfo.CommandDock.Horizontal)
                    returnValue = -1;
            }
            return returnValue;
        }
    }
}
