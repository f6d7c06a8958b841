using System;
using System.Reflection;
using SmartAssembly.Attributes;


namespace System.Drawing
{
    [AttributeUsageAttribute(AttributeTargets.Assembly), DoNotObfuscateType]
    [global::System.Reflection.Obfuscation(Exclude = true)]
    class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
    {
    }
    [AttributeUsageAttribute(AttributeTargets.Assembly), DoNotObfuscateType]
    [global::System.Reflection.Obfuscation(Exclude = true)]
    class BitmapSuffixInSameAssemblyAttribute : Attribute
    {
    }
}
