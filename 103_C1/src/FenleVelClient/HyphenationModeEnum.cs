/*
 * Defines the hyphenation mode choices; None is the first member, so it is the enum's default
 * (zero) value.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
#pragma warning disable 1591
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#pragma warning restore 1591
    internal enum HyphenationModeEnum
    {
        None,
        SplitWord
    }
}
