/*
 * Declares an empty marker attribute that can only be applied to assemblies.
 */
namespace System.Drawing
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
    {
    }
}
