/*
 * Byte-backed text direction, matching Flex_TextDirectionEnum value for value.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum TextDirection : byte
    {
        Normal = 0,
        Up = 1,
        Down = 2,
    }
}
