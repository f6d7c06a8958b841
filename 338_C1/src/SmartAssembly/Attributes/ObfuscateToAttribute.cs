using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to obfuscate a type (class, struct, enum or interface), field or method to a specified name.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Enum |
        AttributeTargets.Method |
        AttributeTargets.Field |
        AttributeTargets.Interface )]
    internal sealed class ObfuscateToAttribute : Attribute
    {
        public ObfuscateToAttribute( string newName )
        {
        }
    } 
#endif
}
