#pragma warning disable 1591
using System;
using System.Reflection;

namespace SmartAssembly.Attributes
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscate]
    [global::System.AttributeUsage(AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Class|AttributeTargets.Struct)]
    internal sealed class DoNotObfuscateControlFlowAttribute : global::System.Attribute
   {
       public DoNotObfuscateControlFlowAttribute()
        {
        }

    }
}
#pragma warning restore 1591
