using System;

namespace C1.iOS.Core
{
    /// <summary>
    /// Apply this custom attribute to serve as license.
    /// </summary>
#pragma warning disable 1591 // disables "Missing XML comment for publicly visible type or member"
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    internal sealed class C1LicensedControlAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the C1LicensedControlAttribute class.
        /// </summary>
        public C1LicensedControlAttribute()
        {
        }
    }
}
#pragma warning restore 1591
