using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to not encode strings contained in a class, struct, constructor or method.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Assembly |
        AttributeTargets.Module |
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Constructor |
        AttributeTargets.Method )]
    internal sealed class DoNotEncodeStringsAttribute : Attribute
    {
    }
#endif
}
