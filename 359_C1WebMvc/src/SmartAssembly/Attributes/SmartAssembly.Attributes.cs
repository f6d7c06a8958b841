/*
 * Declares internal, sealed, empty marker attributes with no fields and no behaviour of their own.
 * Each one's AttributeUsage limits where it may be applied, and each is itself marked with one of
 * the type-level markers declared here. The two that take a newName string accept it and discard
 * it, so reflection can recover the attribute but not the string.
 */
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Allowed on assemblies, modules, types, methods, properties, fields and delegates, but not on
    /// constructors, events or parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    [DoNotObfuscateType]
    internal sealed class DoNotObfuscateAttribute : Attribute
    {
    }

    /// <summary>
    /// The type-level variants allow only classes, structs, enums and interfaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    [DoNotObfuscateType]
    internal sealed class DoNotObfuscateTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// The broadest usage in this file: it also allows constructors, events and parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    [DoNotObfuscateType]
    internal sealed class DoNotPruneAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    [DoNotObfuscateType]
    internal sealed class DoNotPruneTypeAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    [DoNotObfuscateType]
    internal sealed class DoNotSealTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Allowed on methods only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class ReportExceptionAttribute : Attribute
    {
    }

    /// <summary>
    /// This attribute and the one after it share the same usage: classes, structs, constructors and
    /// methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    [DoNotObfuscateType]
    internal sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// The constructor stores nothing, so newName is lost once the attribute is built.
        /// </summary>
        public ObfuscateToAttribute(string newName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    [DoNotObfuscateType]
    internal sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        public ObfuscateNamespaceToAttribute(string newName)
        {
        }
    }

    /// <summary>
    /// One of the few markers allowed at assembly or module level as well as on types, constructors
    /// and methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class DoNotEncodeStringsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class EncodeStringsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
    }
}
