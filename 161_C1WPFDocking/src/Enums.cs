// Written from their callers (C1DockTabControl.Generated.cs, DisableConverter.cs, DisableHideConverter.cs): no part
// declares them.
namespace C1.WPF.Docking
{
    /// <summary>
    /// How a tab control's dock, slide, float or hide button looks when the user may not use it.
    /// </summary>
    public enum DisableFeatureBehavior
    {
        /// <summary>
        /// The button is collapsed.
        /// </summary>
        Hidden,
        /// <summary>
        /// The button stays visible but is disabled.
        /// </summary>
        Disabled,
    }

    /// <summary>
    /// The header button (or menu item) of a <see cref="C1DockTabControl"/> that a converter parameter names.
    /// </summary>
    public enum ControlButtonType
    {
        /// <summary>
        /// The button that docks the tab control.
        /// </summary>
        Dock,
        /// <summary>
        /// The button that floats the tab control.
        /// </summary>
        Float,
        /// <summary>
        /// The button that hides the tab control.
        /// </summary>
        Hidden,
        /// <summary>
        /// The button that makes the tab control slide.
        /// </summary>
        Slide,
    }
}
