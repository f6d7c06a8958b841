/*
 * Byte-backed border direction; the zero default is Both rather than a single direction.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_BorderDirEnum : byte
    {
        Both = 0,
        Horizontal = 1,
        Vertical = 2,
    }
}
