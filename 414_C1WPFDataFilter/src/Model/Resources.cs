// Written from its callers (DataFilterModel, DataFilterResources, ThreeStateFilterPresenter, ConditionalFilterItemPresenter, which
// names its operation menu's items by the operations' names): the data filter's string resources, whose resource
// file stands in no part, in their plainest form (the invariant texts; no translations ship).
namespace C1.WPF.DataFilter.Resources
{
    /// <summary>
    /// The data filter's strings.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Gets or sets the culture the strings are asked for (only the invariant texts ship).
        /// </summary>
        public static System.Globalization.CultureInfo Culture { get; set; }

        // the conditional filter's operations, by their FilterOperation names
        public static string Equal => "Equals";
        public static string NotEqual => "Does not equal";
        public static string GreaterThan => "Is greater than";
        public static string GreaterThanOrEqual => "Is greater than or equal to";
        public static string LessThan => "Is less than";
        public static string LessThanOrEqual => "Is less than or equal to";
        public static string EqualText => "Equals";
        public static string NotEqualText => "Does not equal";
        public static string Contains => "Contains";
        public static string StartsWith => "Begins with";
        public static string EndsWith => "Ends with";
        public static string IsOneOf => "Is one of";
        public static string StringNotEqual => "Does not equal";
        public static string StringContains => "Contains";
        public static string StringStartsWith => "Begins with";
        public static string StringEndsWith => "Ends with";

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
