/*
 * Holds fixed row, width and limit constants and maps a GlyphSize to a size: Medium gives 14,
 * Large gives 20, and any other value gives 9.
 */
using C1.Win.DataFilter;

internal static class GlyphLayout
{
    internal const int DefaultRowHeight = 18;
    internal const int CompactRowHeight = 16;
    internal const int MinimumItemWidth = 11;
    internal const long LargeLimit = 2000000;

    internal static int GetGlyphSize(GlyphSize size)
    {
        switch (size)
        {                
            case GlyphSize.Medium:
                return 14;
            case GlyphSize.Large:
                return 20;
        }
        return 9;
    }
}
