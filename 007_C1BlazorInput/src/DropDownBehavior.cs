namespace C1.Blazor.Input
{
    /// <summary>
    /// Enumerator which represents widget drop-down behaviors.
    /// </summary>
    public enum DropDownBehavior
    {
        /// <summary>
        /// Drop-down opens/closes when the user taps the drop-down button.
        /// </summary>
        ButtonTap,
        /// <summary>
        /// Drop-down opens/closes when the user taps the header.
        /// </summary>
        HeaderTap
    }
}
