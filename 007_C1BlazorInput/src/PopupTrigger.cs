namespace C1.Blazor.Input
{
    /// <summary>
    /// Enumerator which represents available trigger settings for <see cref="C1Popup" />.
    /// </summary>
    public enum PopupTrigger
    {
        /// <summary>
        /// popup is never shown. You have to call SetVisibility for setting otherwise.
        /// </summary>
        None = 7,
        /// <summary>
        /// Popup is shown when owner is clicked.
        /// </summary>
        ClickOwner = 1,
        /// <summary>
        /// Popup is shown when popup is clicked.
        /// </summary>
        ClickPopup = 2,
        /// <summary>
        /// Popup is shown when parent or popup is clicked.
        /// </summary>
        Click = 3,
        /// <summary>
        /// Popup is hidden when owner loses focus.
        /// </summary>
        BlurOwner = 4,
        /// <summary>
        /// Popup is hidden when popup loses focus.
        /// </summary>
        BlurPopup = 5,
        /// <summary>
        /// Popup is hidden when parent or popup loses focus.
        /// </summary>
        Blur = 6,
        /// <summary>
        /// Popup is hidden when cursor leaves the popup.
        /// </summary>
        Leave = 8,
        /// <summary>
        /// Popup is shown when cursor enters the owner.
        /// </summary>
        HoverOwner = 9
    }
}
