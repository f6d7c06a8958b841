using System;

namespace C1.Win.XpThemes
{
    /// <summary>
    /// Flags that specifies the appearance state of a <see cref="XPTextBox"/>.
    /// </summary>
    /// <remarks>
    /// The <see cref="XPTextBox"/> can be in an appearance state based on a variety of factors,
    /// like requiring user attention, having the pointer over it, being focused or disabled, and so on.
    /// The <see cref="XPTextBox.State"/> passed to the <see cref="ThemePainter"/>'s draw methods indicate
    /// an appearance state from this enumeration, and the <see cref="ThemePainter"/> will pick the correct
    /// appearance for that <see cref="XPTextBox"/> state from the <see cref="ThemePainter"/>'s visual style.
    /// </remarks>
    internal enum ThemeStateEnum
    {
        /// <summary>
        /// The <see cref="XPTextBox"/> is in normal state and requires no special visual indications.
        /// </summary>
        Normal = 1,

        /// <summary>
        /// The button is under the pointer, whether dragged-over or not.
        /// </summary>
        Hot = 2,

        /// <summary>
        /// The button is pressed.
        /// </summary>
        Pressed = 3,

        /// <summary>
        /// The button is disabled.
        /// </summary>
        Disabled = 4,

        /// <summary>
        /// The button is in default state and is currently focused.
        /// </summary>
        Focused = 5
    }
}
