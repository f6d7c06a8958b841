// Written from its callers (DataFilterModel, DataFilterResources): the data filter's string resources, whose resource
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
    }
}
