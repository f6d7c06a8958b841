/*
 * Declares three sealed marker attributes for classes, structs, constructors and methods. None
 * holds data or has behavior, so any effect comes only from a tool that reads them from metadata.
 */
using System;

namespace SmartAssembly.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    sealed class ObfuscateControlFlowAttribute : Attribute
    {
        public ObfuscateControlFlowAttribute()
            : base()
        {
        }
    }

    /// <summary>
    /// Opposite in name to the attribute above; nothing here stops both from being put on one
    /// target.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        public DoNotObfuscateControlFlowAttribute()
            : base()
        {
        }
    }    

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    sealed class EncodeStringsAttribute : Attribute
    {
        public EncodeStringsAttribute()
            : base()
        {
        }
    }

}
