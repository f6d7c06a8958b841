/*
 * Vertical alignment choices stored as int; a default-initialized value is Top (0).
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum AlignVertEnum : int
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
    }
}
