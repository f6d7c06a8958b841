/*
 * Byte-backed focus rectangle styles from None (0) to Inset (5), None being the default.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_FocusRectEnum : byte
    {
        None = 0,
        Light = 1,
        Heavy = 2,
        Solid = 3,
        Raised = 4,
        Inset = 5,
    }
}
