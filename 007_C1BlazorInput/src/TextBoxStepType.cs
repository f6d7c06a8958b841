namespace C1.Blazor.Input
{
    /// <summary>
    /// Specifies type of <see cref="TextBoxStep" />.
    /// </summary>
    public enum TextBoxStepType
    {
        /// <summary>
        /// Step where user can input any value.
        /// </summary>
        Any,
        /// <summary>
        /// Represents specific number step.
        /// </summary>
        Number
    }
}
