/*
 * Defines an assembly-level attribute with no members or state. It acts only as a marker applied
 * to an assembly.
 */
namespace System.Drawing
{
    using SmartAssembly.Attributes;
    using System;

    [AttributeUsage(AttributeTargets.Assembly), DoNotObfuscateType]
    internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
    {
        public BitmapSuffixInSatelliteAssemblyAttribute()
        {
        }
    }
}
