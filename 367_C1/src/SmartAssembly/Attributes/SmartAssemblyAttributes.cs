// Written from the callers: the two obfuscator markers this assembly's files use beside its own four
// (src/SmartAssembly/Attributes); they only mark, as their copies in 359 and 608 do.
using System;

namespace SmartAssembly.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class DoNotObfuscateAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateTypeAttribute : Attribute
    {
    }
}
