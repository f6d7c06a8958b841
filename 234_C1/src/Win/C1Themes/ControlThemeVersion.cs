/*
 * Holds two fixed version strings as static read-only fields, a minimum one and a current one.
 */
namespace C1.Win.C1Themes
{
    [SmartAssembly.Attributes.DoNotObfuscate()]
    internal class ControlThemeVersion
    {
        public ControlThemeVersion()
        {
        }
        public static readonly string Min = "1.1.1 2.0.20141.30";
        public static readonly string Current = "1.1 2.0.20141.30";
    }
}
