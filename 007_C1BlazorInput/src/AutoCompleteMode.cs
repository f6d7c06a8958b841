using System;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Specifies how items are matched against the filter string.
    /// </summary>
    [Flags]
    public enum AutoCompleteMode
    {
        /// <summary>
        /// The items displayed in the drop-down list are all of the items whose beginning of the item text matches the filter string.
        /// </summary>
        StartsWith = 1 << 0,
        /// <summary>
        /// The items displayed in the drop-down list are all of the items that contain the specified filter string, regardless of whether the filter string appears at
        /// the beginning, middle, or end of the item text.
        /// </summary>
        Contains = 1 << 1,
        /// <summary>
        /// The items displayed in the drop-down list are all of the items whose end of the item text matches the filter string.
        /// </summary>
        EndsWith = 1 << 2,
        /// <summary>
        /// The <see cref="AutoCompleteMode.StartsWith"/> filter is case-sensitive.
        /// </summary>
        MatchCase = 1 << 3,
        /// <summary>
        /// The <see cref="AutoCompleteMode.StartsWith"/> filter must match all the words in the filter string, although those words don't have to be contiguous.
        /// </summary>
        MatchWholeWord = 1 << 4
    }
}
