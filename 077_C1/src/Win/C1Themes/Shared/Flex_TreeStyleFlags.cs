/*
 * Byte-backed tree styles whose values run 0 to 8 in sequence rather than as separate bits, so
 * Lines | Symbols yields 3, which is ButtonBar.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_TreeStyleFlags : byte
    {
        None = 0,
        Lines = 1,
        Symbols = 2,
        ButtonBar = 3,
        Leaf = 4,
        Complete = 5,
        Simple = 6,
        CompleteLeaf = 7,
        SimpleLeaf = 8
    }
}
