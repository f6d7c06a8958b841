/*
 * Declares an empty assembly-level attribute that carries no data of its own.
 */
using System;

namespace System.Drawing
{
    [AttributeUsage(AttributeTargets.Assembly)]
    [App.Attributes.ClassOnly]
    class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
    {
    }
}
