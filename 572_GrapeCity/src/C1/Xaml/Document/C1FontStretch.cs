using System.ComponentModel;

namespace C1.Xaml.Document
{
    // Written from its callers (IC1TextFormat.FontStretch, IC1TextRange.DWFontStretch, C1TextFormat): a font's
    // stretch, with DirectWrite's values (Undefined 0, Normal 5).
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum C1FontStretch
    {
        Undefined = 0,
        UltraCondensed = 1,
        ExtraCondensed = 2,
        Condensed = 3,
        SemiCondensed = 4,
        Normal = 5,
        SemiExpanded = 6,
        Expanded = 7,
        ExtraExpanded = 8,
        UltraExpanded = 9,
    }
}
