#pragma warning disable 1591

using System;
using System.Reflection;
 
namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Stateless marker for constructors, methods, classes and structs; it carries no data, only
    /// its placement.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscate]
    [global::System.AttributeUsage(AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Class|AttributeTargets.Struct)]
    internal sealed class EncodeStringsAttribute : global::System.Attribute
   {
       public EncodeStringsAttribute()
        {
        }

    }
}
#pragma warning restore 1591
