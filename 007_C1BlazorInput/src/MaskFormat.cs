namespace C1.Blazor.Input
{
    /// <summary>
    /// The numeric values are explicit, so reordering members keeps stored values the same.
    /// </summary>
    public enum MaskFormat
    {
      /// <summary>
        /// Includes prompts, but removes literals from the Value.
        /// </summary>
        IncludePrompt = 0,
        /// <summary>
        /// Removes prompts but includes literals in the value.
        /// </summary>
        IncludeLiterals = 1,
        /// <summary>
        /// Includes both prompts and literals in the value (the text shown in the control).
        /// </summary>
        IncludePromptAndLiterals = 2,
        /// <summary>
        /// Excludes both prompts and literals from the value. This is the standard value.
        /// </summary>
        ExcludePromptAndLiterals = 3
    }
}
