/*
 * Byte-backed text and image display choices; None is 4, so the zero default is TextOnly.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_DisplayEnum : byte
    {
        TextOnly = 0,
        ImageOnly = 1,
        Overlay = 2,
        Stack = 3,
        None = 4,
    }
}
