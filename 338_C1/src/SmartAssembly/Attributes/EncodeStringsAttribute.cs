using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to encode strings contained in a class, struct, constructor or method.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Constructor |
        AttributeTargets.Method )]
    internal sealed class EncodeStringsAttribute : Attribute
    {
    }
#endif
}
