/*
 * Declares an empty, parameterless attribute that can be applied only to assemblies.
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
