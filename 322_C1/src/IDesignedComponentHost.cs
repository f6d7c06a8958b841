using System.ComponentModel;

using System.Windows.Forms;

using System.ComponentModel.Design;

/// <summary>
/// Provides the logical parent control and the designed component.
/// </summary>
internal interface IDesignedComponentHost
{
    /// <summary>
    /// Gets the logical parent control.
    /// </summary>
    Control LogicalParent { get; }

    /// <summary>
    /// Gets the designed component.
    /// </summary>
    IComponent DesignedComponent { get; }
}
