using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Allowed only on methods, unlike the other three attributes here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class ReportExceptionAttribute : Attribute
    {
    }

    /// <summary>
    /// Allowed on classes, structs, constructors and methods; AttributeUsage leaves AllowMultiple
    /// false, so it can appear at most once per target.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class EncodeStringsAttribute : Attribute
    {
    }
}
