using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to not obfuscate a field, method or class.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Assembly |
        AttributeTargets.Module |
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Method |
        AttributeTargets.Field |
        AttributeTargets.Interface |
        AttributeTargets.Delegate )]
    internal sealed class DoNotObfuscateAttribute : Attribute
    {
    }
#endif
}
