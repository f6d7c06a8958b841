using System;

namespace C1.BarCode.SmartAssembly.Attributes
{
    /// <summary>
    /// Marks a type that obfuscation and optimization processes should leave unchanged.
    /// </summary>
    internal class DoNotObfuscateTypeAttribute : Attribute
    {
    }
}
