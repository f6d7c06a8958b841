/*
 * Byte-backed text effects; Flat (0) is the default-initialized value.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextEffectEnum : byte
    {
        Flat = 0,
        Raised = 1,
        Inset = 2,
    }
}
