using System;
namespace System.Drawing {
    /// <summary>
    /// Apply to the assembly to tell the compiler to use the "{namespace}.{File-Name}" 
    /// format along with the culture / satellite assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute {
        /// <summary>
        /// Assembly-level marker with no members; design tools read only its presence to pick the
        /// satellite lookup.
        /// </summary>
        public BitmapSuffixInSatelliteAssemblyAttribute() { }
    }
}
