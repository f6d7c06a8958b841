using System;

namespace C1.FenleVel.DataBinding
{
    /// <summary>
    /// The data-binding helpers of the engine. Written from the engine's callers (members they call only).
    /// </summary>
    internal static partial class DatabindingUtils
    {
        /// <summary>
        /// True for a missing value of a report's data: null or a database null.
        /// </summary>
        public static bool IsNull(object v)
        {
            return v == null || v is DBNull;
        }
    }
}
