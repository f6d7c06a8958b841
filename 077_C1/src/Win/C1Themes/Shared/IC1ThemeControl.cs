/*
 * Lets a control receive a theme change, with the theme passed as an untyped object.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal interface IC1ThemeControl
    {
        void ThemeChanged(object theme);
    }
}
