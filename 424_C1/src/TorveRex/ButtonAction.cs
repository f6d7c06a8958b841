namespace C1.TorveRex
{
    /// <summary>
    /// Specifies the action or actions that should be performed when a Button is pressed.
    /// </summary>
    public enum ButtonAction
    {
        /// <summary>
        /// Call a menu item
        /// </summary>
        CallMenu = 0,

        /// <summary>
        /// Open the Url in a browser
        /// </summary>
        OpenUrl = 1,

        /// <summary>
        /// Open the associated file (the default Acrobat behavior)
        /// </summary>
        OpenFile = 2,

        /// <summary>
        /// Go to a specified page in the current document
        /// </summary>
        GotoPage = 3,

        /// <summary>
        /// Clear form fields
        /// </summary>
        ClearFields = 4,

        /// <summary>
        /// Show a form field.
        /// </summary>
        ShowField = 5,

        /// <summary>
        /// Hide a form field.
        /// </summary>
        HideField = 6
    }
}
