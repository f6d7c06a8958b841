/*
 * Declares a data-free attribute, allowed once on a field or property and hidden from editor
 * browsing, so only its presence matters.
 */
using System;
using System.ComponentModel;

namespace Reporting.Serialization.Pairs
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    sealed class SecondaryMarkerAttribute : Attribute
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SecondaryMarkerAttribute()
            : base()
        {
        }
    }
}
