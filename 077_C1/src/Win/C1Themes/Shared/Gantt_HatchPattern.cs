/*
 * Fill patterns for Gantt bars stored as int. Empty (0) is the default, SolidBrush and Gradient
 * are 1 and 2, and the pattern fills follow from Percent25 (3) to ZigZag (14).
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_HatchPattern : int
    {
        Empty = 0,
        SolidBrush = 1,
        Gradient = 2,
        Percent25 = 3,
        Percent50 = 4,
        Percent70 = 5,
        ForwardDiagonal = 6,
        BackwardDiagonal = 7,
        DiagonalCross = 8,
        Vertical = 9,
        Horizontal = 10,
        NarrowVertical = 11,
        NarrowHorizontal = 12,
        Confetti = 13,
        ZigZag = 14,
    }
}
