/*
 * Chart color palette choices stored as int. Standard is 0 and the zero default, the named
 * palettes follow from 1 to 21, and CopyCurrentToCustom (-2) and Custom (-1) lie below Standard,
 * outside that 0 to 21 run.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Chart_ColorGeneration : int
    {
        CopyCurrentToCustom = -2,
        Custom = -1,
        Standard = 0,
        Office = 1,
        GrayScale = 2,
        Apex = 3,
        Aspect = 4,
        Civic = 5,
        Concourse = 6,
        Equity = 7,
        Flow = 8,
        Foundry = 9,
        Median = 10,
        Metro = 11,
        Module = 12,
        Opulent = 13,
        Oriel = 14,
        Origin = 15,
        Paper = 16,
        Solstice = 17,
        Technic = 18,
        Trek = 19,
        Urban = 20,
        Verve = 21,
    }
}
