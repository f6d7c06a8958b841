/*
 * Defines an empty attribute with no parameters that can only be applied to assemblies.
 */
using System;

namespace System.Drawing
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
    {
        public BitmapSuffixInSatelliteAssemblyAttribute()
        {
        }
    }
}
