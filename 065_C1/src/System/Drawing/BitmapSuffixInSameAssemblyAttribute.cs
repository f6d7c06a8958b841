using System;
namespace System.Drawing {
    /// <summary>
    /// Apply to the assembly to tell the compiler to use the "{namespace}.{File-Name}" format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class BitmapSuffixInSameAssemblyAttribute : Attribute {
        /// <summary>
        /// Applied only as an assembly-level marker; it has no members, so its presence alone
        /// carries the meaning.
        /// </summary>
        public BitmapSuffixInSameAssemblyAttribute() { }
    }
}
