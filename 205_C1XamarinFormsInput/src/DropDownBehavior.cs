namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// Specifies the mechanism how to show the drop-down content.
    /// </summary>
    public enum DropDownBehavior
    {
        /// <summary>
        /// Indicates that the drop-down content can only be shown by tapping the drop-down button.
        /// </summary>
        ButtonTap,
        /// <summary>
        /// Indicates that the drop-down content can be shown by tapping the header or the drop-down button.
        /// </summary>
        HeaderTap
    }
}
