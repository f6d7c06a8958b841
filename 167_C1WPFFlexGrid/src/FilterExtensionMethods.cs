using System;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// The filter's extension methods (written from their callers, Condition and ValueFilter: only the member they call;
    /// the Silverlight grid's FilterExtensionMethods (304) holds the same test beside members that need its grid).
    /// </summary>
    public static class FilterExtensionMethods
    {
        /// <summary>
        /// Gets whether a value is an entity of a LightSwitch application (its type stands in the namespace
        /// LightSwitchApplication); the filter compares such values by their text.
        /// </summary>
        public static bool IsLightSwitchEntity(this object value)
        {
            return value != null && value.GetType().Namespace == "LightSwitchApplication";
        }
    }
}
