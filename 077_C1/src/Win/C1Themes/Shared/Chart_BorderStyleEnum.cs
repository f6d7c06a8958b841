/*
 * Chart border styles stored as int; NotSet (0) is separate from None (1), so a
 * default-initialized value is NotSet, not None.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_BorderStyleEnum : int
    {
        NotSet = 0,
        None = 1,
        Empty = 2,
        Solid = 3,
        Raised = 4,
        Inset = 5,
        RaisedBevel = 6,
        InsetBevel = 7,
        Groove = 8,
        Fillet = 9,
        Double = 10,
        Dashed = 11,
        Opaque = 12,
    }
}
