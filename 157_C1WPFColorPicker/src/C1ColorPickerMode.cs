// Joined into C1.WPF.ColorPicker from 165_C1WPFExtended/src/C1ColorPickerMode.cs (namespace C1.WPF.Extended, in
// C1.WPF.Extended.4, another assembly): the colour picker names it in its own namespace.
namespace C1.WPF.ColorPicker
{
    /// <summary>
    /// The color picker mode.
    /// </summary>
    public enum C1ColorPickerMode
    {
        /// <summary>
        /// The basic mode.
        /// </summary>
        Basic,

        /// <summary>
        /// The advanced mode.
        /// </summary>
        Advanced,

        /// <summary>
        /// Both modes are available.
        /// </summary>
        Both
    }
}
