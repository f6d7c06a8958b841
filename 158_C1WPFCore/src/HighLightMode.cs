/*
 * Chooses which matches get highlighted: all of them, only the first, or only the last.
 */
namespace C1.WPF.Core
{
    internal enum HighLightMode
    {
        HighLightAll,
        HighLightFirst,
        HighLightLast
    }
}
