using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to not seal a type (class, struct, enum or interface).
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Interface )]
    internal sealed class DoNotSealTypeAttribute : Attribute
    {
    }
#endif
}
