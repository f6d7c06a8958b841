/*
 * The members that layout code needs from a dock-like control: sizes, the client area, child
 * controls, dock settings, and state flags for initializing, design mode and resizing. It also
 * tracks the control being moved and its location. Band1Controls lists the controls in the first
 * band, UpdateZOrder reorders them, and MovingToProperDock flags that a control is being moved to
 * its proper dock.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    internal interface ILayoutable
    {
        bool AutoSize { get; set; }

        int BandWidth { get; set; }

        Rectangle ClientRectangle { get; }

        Size ClientSize { get; set; }

        Control.ControlCollection Controls { get; }

        bool DesignMode { get; }

        DockStyle Dock { get; set; }

        DockingStyle DockingStyle { get; }

        bool Initializing { get; }

        bool IsDockingTabDock { get; }

        Control MovedControl { get; set; }

        Point MovedControlLocation { get; set; }

        bool Resizing { get; }

        Size Size { get; set; }

        System.Collections.Generic.List<Control> Band1Controls { get; }

        bool MovingToProperDock { get; set; }

        Form FindForm();

        void UpdateZOrder();
    }
}
