using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to not remove (prune) a class, struct, enum or interface and all its members (methods, fields, etc).
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Interface )]
    internal sealed class DoNotPruneTypeAttribute : Attribute
    {
    }
#endif
}
