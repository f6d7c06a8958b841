/*
 * Holds two fixed version strings, Min and Current, as public static read-only fields of an
 * internal class that has no other members.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ControlThemeVersion
    {
        public ControlThemeVersion()
        {
        }

        public static readonly string Min = "1.0 4.0.20133.12";
        public static readonly string Current = "1.1 4.0.20141.20";
    }
}
