// Written from its callers (DataFilterModel, DataFilterResources, ThreeStateFilterPresenter): the data filter's string resources, whose resource
// file stands in no part, in their plainest form (the invariant texts; no translations ship).
namespace C1.WPF.DataFilter.Resources
{
    /// <summary>
    /// The data filter's strings.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Gets the text of the false state.
        /// </summary>
        public static string False => "False";

        /// <summary>
        /// Gets the text of the true state.
        /// </summary>
        public static string True => "True";

        /// <summary>
        /// Gets the text of the null state.
        /// </summary>
        public static string Null => "Null";

        /// <summary>
        /// Gets the text of the check box that selects all states.
        /// </summary>
        public static string SelectAll => "Select All";
    }
}
