/*
 * Empty internal assembly-level marker in the System.Drawing namespace; only code that looks it up
 * by type gives it meaning.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Drawing
{
    [AttributeUsage(AttributeTargets.Assembly)]
    [System.Reflection.Obfuscation(Exclude = true,
        ApplyToMembers = true)] 
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class BitmapSuffixInSameAssemblyAttribute : Attribute
    {
    }
}
