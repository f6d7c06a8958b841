/*
 * Line styles stored as int, with None (0) as the default-initialized value.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum LineStyle : int
    {
        None = 0,
        Single = 1,
        Double = 2,
        Raised = 3,
        Inset = 4,
    }
}
