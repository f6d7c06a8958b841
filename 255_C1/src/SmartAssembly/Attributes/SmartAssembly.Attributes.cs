/*
 * Declares a set of sealed internal marker attributes that hold no fields and run no logic. They
 * differ only in their names and in the targets their AttributeUsage allows, so any effect depends
 * on code that reads them from metadata. Two of them take a string in the constructor and discard
 * it. No AttributeUsage here sets AllowMultiple or Inherited, so the defaults apply: at most one
 * of each attribute per target, and inherited by derived classes.
 */
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Accepts assemblies, modules, types, methods, fields and delegates, but not constructors,
    /// properties, events or parameters; DoNotPruneAttribute below is the only one that also allows
    /// those.
    /// </summary>
    [AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : System.Attribute
    {
        public DoNotObfuscateAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : System.Attribute
    {
        public DoNotObfuscateTypeAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    internal sealed class DoNotPruneAttribute : System.Attribute
    {
        public DoNotPruneAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotPruneTypeAttribute : System.Attribute
    {
        public DoNotPruneTypeAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotSealTypeAttribute : System.Attribute
    {
        public DoNotSealTypeAttribute ()
        {
        }
    }

    /// <summary>
    /// Methods are the only valid target, the narrowest set in this group.
    /// </summary>
    [AttributeUsage (AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : System.Attribute
    {
        public ReportExceptionAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : System.Attribute
    {
        public ObfuscateControlFlowAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : System.Attribute
    {
        public DoNotObfuscateControlFlowAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    internal sealed class ObfuscateToAttribute : System.Attribute
    {
        /// <summary>
        /// newName is accepted but not stored. Its value remains only as a recorded constructor
        /// argument, which CustomAttributeData can read.
        /// </summary>
        public ObfuscateToAttribute (string newName)
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class ObfuscateNamespaceToAttribute : System.Attribute
    {
        public ObfuscateNamespaceToAttribute (string newName)
        {
        }
    }

    /// <summary>
    /// Unlike EncodeStringsAttribute below, this one can also be applied at assembly or module
    /// level.
    /// </summary>
    [AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotEncodeStringsAttribute : System.Attribute
    {
        public DoNotEncodeStringsAttribute ()
        {
        }
    }

    [AttributeUsage (AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : System.Attribute
    {
        public EncodeStringsAttribute ()
        {
        }
    }

    /// <summary>
    /// Allows exactly the same targets as DoNotEncodeStringsAttribute.
    /// </summary>
    [AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : System.Attribute
    {
        public ExcludeFromMemberRefsProxyAttribute ()
        {
        }
    }
}
