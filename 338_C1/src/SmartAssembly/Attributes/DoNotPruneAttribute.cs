using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to not prune a class, struct, enum, interface, method, constructor, field, property, event or parameter.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Assembly |
        AttributeTargets.Module |
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Constructor |
        AttributeTargets.Method |
        AttributeTargets.Property |
        AttributeTargets.Field |
        AttributeTargets.Event |
        AttributeTargets.Interface |
        AttributeTargets.Parameter |
        AttributeTargets.Delegate )]
    internal sealed class DoNotPruneAttribute : Attribute
    {
    }
#endif
}
