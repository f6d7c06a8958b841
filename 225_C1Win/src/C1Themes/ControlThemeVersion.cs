using System.Windows.Forms;

#pragma warning disable 1591  // no xmldoc required for internal classes

namespace C1.Win.C1Themes
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ControlThemeVersion
    {
        // Format version should be specified when a new control has been introduced
        // or when file format has changed.
        // Format = <version> <assembly version>

        public static readonly string Min = "1.0 4.5.20133.12";
        public static readonly string Current = "1.1 4.5.20141.20";
    }
}
