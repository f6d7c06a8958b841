using System.Drawing;

using System.Windows.Forms;

using System.Collections.Generic;

using C1.Win.CalviNix;

/// <summary>
/// Members shared by container controls that the designer lays out, docks and scrolls.
/// </summary>
internal interface IDesignableContainer
{
    /// <summary>
    /// see <see cref="Control.AutoSize"/> for more information.
    /// </summary>
    bool AutoSize { get; set; }

    /// <summary>
    /// Current scroll offset of the container's content.
    /// </summary>
    int ScrollPosition { get; set; }

    Rectangle ClientBounds { get; }

    Size MinimumSize { get; set; }

    Control.ControlCollection ChildControls { get; }

    /// <summary>
    /// See <see cref="Control.DesignMode"/> for more information.
    /// </summary>
    bool DesignMode { get; }

    /// <summary>
    /// See <see cref="Control.Dock"/> for more information.
    /// </summary>
    DockStyle Dock { get; set; }

    /// <summary>
    /// DockingStyle and Docked are read-only here; only Dock can be set through this contract.
    /// </summary>
    DockingStyle DockingBehavior { get; }

    bool IsInitializing { get; }

    bool HasDockingTabs { get; }

    Control DragControl { get; set; }

    Point DragPoint { get; set; }

    bool IsResizingOrDocking { get; }

    Size Extent { get; set; }

    /// <summary>
    /// Controls currently docked inside the container.
    /// </summary>
    List<Control> DockedControls { get; }

    bool IsLocked { get; set; }

    /// <summary>
    /// Returns the form that hosts the container.
    /// </summary>
    Form GetOwnerForm();

    void RefreshLayout();
}
