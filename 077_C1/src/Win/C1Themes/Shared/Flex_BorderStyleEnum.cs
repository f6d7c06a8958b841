/*
 * Byte-backed border styles from 0 to 7; unlike BorderType, Double is 2 here and Raised is 3.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Flex_BorderStyleEnum : byte
    {
        None = 0,
        Flat = 1,
        Double = 2,
        Raised = 3,
        Inset = 4,
        Groove = 5,
        Fillet = 6,
        Dotted = 7,
    }
}
