using System.Windows;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Contains extensions for the <see cref="GridDetailVisibilityMode"/>.
    /// </summary>
    internal static class GridDetailVisibilityModeEx
    {
        /// <summary>
        /// If true, <see cref="GridDetailRow"/> action has a single mode.
        /// </summary>
        public static bool IsSingle(this GridDetailVisibilityMode mode)
        {
            // since we have only two modes, other cases assume other one.
            return !IsMultiple(mode);
        }

        /// <summary>
        /// If true, <see cref="GridDetailRow"/> action has multiple mode.
        /// </summary>
        public static bool IsMultiple(this GridDetailVisibilityMode mode)
        {
            // Tests the flag bits rather than equality, so a mode that combines ExpandMultiple
            // with other flags such as Selection still counts as multiple.
            return (mode & GridDetailVisibilityMode.ExpandMultiple) == GridDetailVisibilityMode.ExpandMultiple;
        }

        /// <summary>
        /// If true, <see cref="GridDetailRow"/> show detail if it's selected.
        /// </summary>
        public static bool UseSelection(this GridDetailVisibilityMode mode)
        {
            // Selection is checked as its own bit, independent of the single or multiple choice,
            // so both flags can be set together.
            return (mode & GridDetailVisibilityMode.Selection) == GridDetailVisibilityMode.Selection;
        }
    }
}
