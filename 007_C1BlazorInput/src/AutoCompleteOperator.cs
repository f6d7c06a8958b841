namespace C1.Blazor.Input
{
    /// <summary>
    /// Specifies the type of filtering performed by <see cref="AutoComplete" /> while searching for matches.
    /// </summary>
    public enum AutoCompleteOperator
    {
        /// <summary>
        /// The list items displayed in the drop-down box contain characters in the order that is defined by the filter string.
        /// Even if the beginning, middle, or end of the item text matches the filter string, the item still appears in the drop-down list.
        /// However, matches that appear at the beginning of the item text are appear at the top of the list.
        /// </summary>
        Contains,
    }
}
