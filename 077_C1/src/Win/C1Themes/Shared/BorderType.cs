/*
 * Border kinds stored as int from None (0) to InsetBevel (7); the numbering differs from
 * Chart_BorderStyleEnum and Flex_BorderStyleEnum.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum BorderType : int
    {
        None = 0,
        Flat = 1,
        Raised = 2,
        Inset = 3,
        Groove = 4,
        Fillet = 5,
        RaisedBevel = 6,
        InsetBevel = 7,
    }
}
