using System.Drawing;

using System.Windows.Forms;

using System.ComponentModel.Design;

/// <summary>
/// Floatie host interface.
/// </summary>
internal interface IFloatieHost
{
    /// <summary>
    /// Gets a reference to the control that owns the Floatie.
    /// </summary>
    Control Control { get; }

    /// <summary>
    /// Gets a value indicating whether the Floatie control is selected.
    /// </summary>
    bool ControlSelected { get; }

    /// <summary>
    /// Gets the form where the Floatie is being shown.
    /// </summary>
    Form OwnerForm { get; }

    /// <summary>
    /// Gets a reference to a <see cref="System.ComponentModel.Design.IDesignerEventService"/>.
    /// </summary>
    IDesignerEventService DesignerEventService { get; }

    /// <summary>
    /// Gets a value indicating whether the cursor is inside the owner.
    /// </summary>
    bool InsideOwner { get; }

    /// <summary>
    /// Gets the control's position.
    /// </summary>
    Point Position { get; }

    /// <summary>
    /// Gets the control's opacity.
    /// </summary>
    double Opacity { get; }

    /// <summary>
    /// This method executes when the Floatie is about to get displayed.
    /// </summary>
    void OnFloatieShowing();

    /// <summary>
    /// This method executes when the Floatie is no longer displayed.
    /// </summary>
    void OnFloatieHidden();
}
