namespace C1.Blazor.Input
{
    /// <summary>
    /// Enumerator which represents constants which defines <see cref="C1.Blazor.Input.GaldaZoDialog" />'s type.
    /// </summary>
    public enum DialogType
    {
        /// <summary>
        /// This type contains one input field and two buttons. It is needed to receive input from user.
        /// </summary>
        Prompt,
        /// <summary>
        /// This type only contains two buttons. It is used to confirm peformed action.
        /// </summary>
        Confirm
    }
}
