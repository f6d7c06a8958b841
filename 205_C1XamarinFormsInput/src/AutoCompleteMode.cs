using System;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// Specifies the auto complete mode.
    /// </summary>
    [Flags]
    public enum AutoCompleteMode
    {
        /// <summary>
        /// Indicates that auto complete mode should start with the same letters as the string in the text box.
        /// </summary>
        StartsWith = 1,
        /// <summary>
        /// Indicates that auto complete mode should contain the same substring as the string in the text box.
        /// </summary>
        Contains = 2,
        /// <summary>
        /// Indicates that auto complete mode should end with the same substring as the string in the text box.
        /// </summary>
        EndsWith = 4,
        /// <summary>
        /// Indicates that auto complete mode should match the substring with the same casing as the string in the text box.
        /// </summary>
        MatchCase = 8,
        /// <summary>
        /// Indicates that auto complete mode should match the substring with the same whole word as the string in the text box.
        /// </summary>
        MatchWholeWord = 16
    }
}
