/*
 * Declares a marker attribute that holds no data and can be applied only to an assembly.
 */
namespace System.Drawing
{
    using System;
    using System.Reflection;

    [System.Reflection.Obfuscation(Exclude=true), AttributeUsage(AttributeTargets.Assembly)]
    internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
    {
        /// <summary>
        /// Takes no arguments, so the attribute's mere presence is its only signal.
        /// </summary>
        public BitmapSuffixInSatelliteAssemblyAttribute()
        {
        }
    }
}
