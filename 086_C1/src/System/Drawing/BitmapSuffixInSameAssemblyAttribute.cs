/*
 * Declares an empty attribute that carries no data and can be applied only to assemblies.
 */
namespace System.Drawing
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class BitmapSuffixInSameAssemblyAttribute: Attribute
    {
        public BitmapSuffixInSameAssemblyAttribute(){}
    }
}
