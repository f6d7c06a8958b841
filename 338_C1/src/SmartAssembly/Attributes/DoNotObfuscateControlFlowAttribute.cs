using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to not obfuscate the control flow of a method, constructor, class or struct.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Constructor |
        AttributeTargets.Method )]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
    }
#endif
}
