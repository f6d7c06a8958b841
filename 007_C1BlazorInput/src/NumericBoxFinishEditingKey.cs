namespace C1.Blazor.Input
{
    /// <summary>
    /// Defines the keys that can cause finish editing in a NumericBox.
    /// </summary>
    public enum NumericBoxFinishEditingKey
    {
        /// <summary>
        /// Finish editing on Enter key within the NumericBox.
        /// </summary>
        Enter,
    }
}
