using System;
using System.Diagnostics.CodeAnalysis;

namespace System
{
    /// <summary>
    /// Represents a non-existent value.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1067:OverrideMethodsOnComparableTypes")]
    internal sealed class DBNull
    {
        /// <summary>
        /// The constructor is private so that Value is the only instance and identity checks
        /// against it hold.
        /// </summary>
        DBNull()
        {
        }

        /// <summary>
        /// Gets a string representation.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets a string representation.
        /// </summary>
        /// <returns>The string representation.</returns>
        public string ToString(IFormatProvider provider)
        {
            return string.Empty;
        }

        /// <summary>
        /// A value that represents a non-existent value.
        /// </summary>
        public static readonly DBNull Value = new DBNull();
    }
}
