namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// The various modes to open/arrange the drop-down area in the <see cref="ComboBox"/>.
    /// </summary>
    public enum DropDownMode
    {
        /// <summary>
        /// Indicates that the drop-down area should follow the default logic.
        /// </summary>
        Default,
        /// <summary>
        /// Indicates that the drop-down area should be arranged in a popup covering the full screen.
        /// </summary>
        FullScreen,
        /// <summary>
        /// Indicates that the drop-down area should be arranged in a popup and is trying first above the
        /// header area and else below the content. This is the standard popup mode used by desktop
        /// platforms.
        /// </summary>
        AboveOrBelow,
        /// <summary>
        /// Indicates that the drop-down area should be arranged in a popup, but trying first below the header
        /// area and else above the content.
        /// </summary>
        BelowOrAbove,
        /// <summary>
        /// Indicates that the drop-down area should be opened always above the header area, in a popup of
        /// the drop-down content's height. If not enough space is available, then the control's entire space is used for the popup.
        /// </summary>
        ForceAbove,
        /// <summary>
        /// Indicates that the drop-down area should be opened always below the header area, in a popup of
        /// the drop-down content's height. If not enough space is available, then the control's entire space is used for the popup.
        /// </summary>
        ForceBelow
    }
}
