namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the change of state of the button.
    /// </summary>
    public enum ButtonStateChange
    {
        /// <summary>
        /// The mouse button was released
        /// </summary>
        Released = 0,

        /// <summary>
        /// The mouse button was pressed
        /// </summary>
        Pressed = 1,

        /// <summary>
        /// The mouse entered the button area
        /// </summary>
        MouseEnter = 2,

        /// <summary>
        /// The mouse left the button area
        /// </summary>
        MouseLeave = 3,

        /// <summary>
        /// The button got the focus
        /// </summary>
        GotFocus = 4,

        /// <summary>
        /// The button lost the focus
        /// </summary>
        LostFocus = 5
    }
}
