/*
 * Byte-backed text direction with the same three values as TextDirection.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TextDirectionEnum : byte
    {
        Normal = 0,
        Up = 1,
        Down = 2,
    }
}
