/*
 * Empty marker attribute for classes, structs, constructors and methods; only its presence carries
 * meaning.
 */
using System;

namespace SmartAssembly.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute 
    {}
}
