/*
 * Declares a marker attribute without data, allowed once on a property or field and hidden from
 * editor browsing lists.
 */
using System;
using System.ComponentModel;

namespace Reporting.Serialization.Pairs
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    sealed class OptionalMarkerAttribute : Attribute
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public OptionalMarkerAttribute()
            : base()
        {
        }
    }
}
