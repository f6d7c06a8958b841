/*
 * Marker attribute with no state and an empty constructor, allowed on constructors, methods,
 * classes and structs; warning 1591 is disabled around it.
 */
#pragma warning disable 1591
using System;
using System.Reflection;

namespace SmartAssembly.Attributes
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscate()]
    [global::System.AttributeUsage(AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Class|AttributeTargets.Struct)]
    internal sealed class ObfuscateControlFlowAttribute : global::System.Attribute
   {
       public ObfuscateControlFlowAttribute()
        {
        }
    }
}
#pragma warning restore 1591
