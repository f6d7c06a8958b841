// Written from its caller (TrueType.SetFirstCode, which combines the high byte of a symbolic font's first code with a
// shown byte): the first character code that a cmap subtable (C1.Font's CMap, 176_C1) maps to a glyph.
using C1.Font.OpenType;

namespace C1.Xaml.PdfViewer
{
    internal static class CMapExtensions
    {
        extension(CMap cmap)
        {
            /// <summary>The lowest 16-bit code with a glyph; NotSupportedException when the subtable maps none.</summary>
            public ushort FirstCode
            {
                get
                {
                    for (uint code = 0; code <= 0xFFFF; code++)
                        if (cmap.GetGlyphId(code) != 0)
                            return (ushort)code;
                    throw new System.NotSupportedException("the cmap maps no code");
                }
            }
        }
    }
}
